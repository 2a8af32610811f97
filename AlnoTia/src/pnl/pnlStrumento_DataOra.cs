/*
 * Panel that reads and writes an instrument's date and time as five separate variables: year,
 * month, day, hour and minute. Clicking modify loads the five variable IDs from the database into
 * _htVar and raises InvioComando with the read command ID. Saving writes the edited date into
 * those same _htVar entries and raises InvioComando with the write command ID. Progress and
 * results come back through the public StatoAvanzamentoComando and AggiornaVariabili. While the
 * progress overlay is visible it also acts as the busy flag that blocks a second command.
 */
using System;
using DBLibrary.Dati;
using static BLLibrary.Strumenti;
using System.Collections;
using System.Data;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlStrumento_DataOra.
	/// </summary>
	public class pnlStrumento_DataOra : wt_panel
	{
		#region Members

		private System.Windows.Forms.Panel pnlTabs;
		private System.Windows.Forms.Panel pnlCiclo;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		private AlnoTia.ctrl.wt_lbl lblDataPianificazione;
		private Infragistics.Win.Misc.UltraLabel lblModify;
		private Infragistics.Win.Misc.UltraLabel lblUndo;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_DataOra;
		private Infragistics.Win.Misc.UltraLabel btnComando;
		private System.Windows.Forms.Panel pnlAvanzamentoComandi;
		private Infragistics.Win.Misc.UltraLabel btnExit;
		private System.Windows.Forms.PictureBox pictSend;
		private System.Windows.Forms.PictureBox pictNO;
		private System.Windows.Forms.PictureBox pictOK;
		private Infragistics.Win.Misc.UltraLabel lblAvanzamentoComando;
		/// <summary>
		/// Hides the progress overlay 3000 ms after a successful command. It is enabled only in the
		/// ADC_STATE_COMMAND_DONE branch.
		/// </summary>
		private System.Windows.Forms.Timer tmrCloseCmd;

		/// <summary>
		/// Raised with a command ID, a tipoApp that this panel always passes as empty, and the
		/// shared _htVar table.
		/// </summary>
		public delegate void InviaEvent(string idCmd, string tipoApp, Hashtable var);
		public event InviaEvent InvioComando;

		/// <summary>
		/// Type codes passed to GetVariabili and stored in Variabile.Tipo. Each one identifies one
		/// date/time component.
		/// </summary>
		const string ORA = "o";
		const string MINUTI = "s";
		const string GIORNO = "G";
		const string MESE = "M";
		const string ANNO = "A";

		private string _sConnString = string.Empty;
		private Guid _ID = Guid.Empty;
		private string _idCMDRead = string.Empty;
		private string _idCMDImp = string.Empty;

		/// <summary>
		/// Keyed by the variable's IDVAR Guid, with a Variabile as each value. The load, save and
		/// read-back steps all share this one table.
		/// </summary>
		private Hashtable _htVar = new Hashtable();

		private System.ComponentModel.IContainer components;
		#endregion Members
 
		#region Construction

		// Constructor
		public pnlStrumento_DataOra()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// Return resources in 'Dispose'
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Construction

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStrumento_DataOra));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			this.pnlTabs = new System.Windows.Forms.Panel();
			this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
			this.lblModify = new Infragistics.Win.Misc.UltraLabel();
			this.btnComando = new Infragistics.Win.Misc.UltraLabel();
			this.pnlCiclo = new System.Windows.Forms.Panel();
			this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
			this.btnExit = new Infragistics.Win.Misc.UltraLabel();
			this.pictSend = new System.Windows.Forms.PictureBox();
			this.pictNO = new System.Windows.Forms.PictureBox();
			this.pictOK = new System.Windows.Forms.PictureBox();
			this.lblAvanzamentoComando = new Infragistics.Win.Misc.UltraLabel();
			this.wt_DataOra = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.lblDataPianificazione = new AlnoTia.ctrl.wt_lbl(this.components);
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.tmrCloseCmd = new System.Windows.Forms.Timer(this.components);
			this.pnlTabs.SuspendLayout();
			this.pnlCiclo.SuspendLayout();
			this.pnlAvanzamentoComandi.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictNO)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_DataOra)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlTabs
			// 
			this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlTabs.Controls.Add(this.lblUndo);
			this.pnlTabs.Controls.Add(this.btnComando);
			this.pnlTabs.Controls.Add(this.lblModify);
			this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTabs.Location = new System.Drawing.Point(0, 0);
			this.pnlTabs.Name = "pnlTabs";
			this.pnlTabs.Size = new System.Drawing.Size(578, 30);
			this.pnlTabs.TabIndex = 30;
			// 
			// lblUndo
			// 
			this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.lblUndo.Appearance = appearance1;
			this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			this.lblUndo.HotTrackAppearance = appearance2;
			this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
			this.lblUndo.Location = new System.Drawing.Point(499, 1);
			this.lblUndo.Name = "lblUndo";
			this.lblUndo.Size = new System.Drawing.Size(36, 26);
			this.lblUndo.TabIndex = 34;
			this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblUndo.Visible = false;
			this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
			// 
			// lblModify
			// 
			this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			this.lblModify.Appearance = appearance5;
			this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.lblModify.HotTrackAppearance = appearance6;
			this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
			this.lblModify.Location = new System.Drawing.Point(538, 1);
			this.lblModify.Name = "lblModify";
			this.lblModify.Size = new System.Drawing.Size(36, 26);
			this.lblModify.TabIndex = 34;
			this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
			// 
			// btnComando
			// 
			this.btnComando.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			this.btnComando.Appearance = appearance3;
			this.btnComando.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.btnComando.HotTrackAppearance = appearance4;
			this.btnComando.ImageSize = new System.Drawing.Size(33, 26);
			this.btnComando.Location = new System.Drawing.Point(538, 1);
			this.btnComando.Name = "btnComando";
			this.btnComando.Size = new System.Drawing.Size(33, 26);
			this.btnComando.TabIndex = 97;
			this.btnComando.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.btnComando.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnComando.Visible = false;
			this.btnComando.Click += new System.EventHandler(this.btnComando_Click);
			// 
			// pnlCiclo
			// 
			this.pnlCiclo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.pnlCiclo.Controls.Add(this.pnlAvanzamentoComandi);
			this.pnlCiclo.Controls.Add(this.wt_DataOra);
			this.pnlCiclo.Controls.Add(this.lblDataPianificazione);
			this.pnlCiclo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCiclo.Location = new System.Drawing.Point(0, 30);
			this.pnlCiclo.Name = "pnlCiclo";
			this.pnlCiclo.Size = new System.Drawing.Size(578, 504);
			this.pnlCiclo.TabIndex = 31;
			// 
			// pnlAvanzamentoComandi
			// 
			this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlAvanzamentoComandi.Controls.Add(this.btnExit);
			this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
			this.pnlAvanzamentoComandi.Controls.Add(this.pictNO);
			this.pnlAvanzamentoComandi.Controls.Add(this.pictOK);
			this.pnlAvanzamentoComandi.Controls.Add(this.lblAvanzamentoComando);
			this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(125, 201);
			this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
			this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
			this.pnlAvanzamentoComandi.TabIndex = 98;
			this.pnlAvanzamentoComandi.Visible = false;
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			this.btnExit.Appearance = appearance7;
			this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
			this.btnExit.HotTrackAppearance = appearance8;
			this.btnExit.ImageSize = new System.Drawing.Size(33, 26);
			this.btnExit.Location = new System.Drawing.Point(294, 0);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(33, 26);
			this.btnExit.TabIndex = 33;
			this.btnExit.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.btnExit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.btnExit.Visible = false;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// pictSend
			// 
			this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
			this.pictSend.Location = new System.Drawing.Point(72, 0);
			this.pictSend.Name = "pictSend";
			this.pictSend.Size = new System.Drawing.Size(180, 74);
			this.pictSend.TabIndex = 35;
			this.pictSend.TabStop = false;
			// 
			// pictNO
			// 
			this.pictNO.Image = ((System.Drawing.Image)(resources.GetObject("pictNO.Image")));
			this.pictNO.Location = new System.Drawing.Point(72, 0);
			this.pictNO.Name = "pictNO";
			this.pictNO.Size = new System.Drawing.Size(180, 74);
			this.pictNO.TabIndex = 35;
			this.pictNO.TabStop = false;
			this.pictNO.Visible = false;
			// 
			// pictOK
			// 
			this.pictOK.Image = ((System.Drawing.Image)(resources.GetObject("pictOK.Image")));
			this.pictOK.Location = new System.Drawing.Point(72, 0);
			this.pictOK.Name = "pictOK";
			this.pictOK.Size = new System.Drawing.Size(180, 74);
			this.pictOK.TabIndex = 35;
			this.pictOK.TabStop = false;
			this.pictOK.Visible = false;
			// 
			// lblAvanzamentoComando
			// 
			appearance10.FontData.Name = "Mangal";
			appearance10.ForeColor = System.Drawing.Color.White;
			appearance10.TextHAlignAsString = "Center";
			appearance10.TextVAlignAsString = "Middle";
			this.lblAvanzamentoComando.Appearance = appearance10;
			this.lblAvanzamentoComando.Location = new System.Drawing.Point(4, 78);
			this.lblAvanzamentoComando.Name = "lblAvanzamentoComando";
			this.lblAvanzamentoComando.Size = new System.Drawing.Size(316, 16);
			this.lblAvanzamentoComando.TabIndex = 0;
			// 
			// wt_DataOra
			// 
			this.wt_DataOra.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.wt_DataOra.Enabled = false;
			this.wt_DataOra.Location = new System.Drawing.Point(162, 11);
			this.wt_DataOra.MaskInput = "{LOC}dd/mm/yyyy hh:mm tt";
			this.wt_DataOra.Name = "wt_DataOra";
			this.wt_DataOra.Size = new System.Drawing.Size(158, 19);
			this.wt_DataOra.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
			this.wt_DataOra.SpinWrap = true;
			this.wt_DataOra.TabIndex = 96;
			this.wt_DataOra.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_DataOra.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
			this.wt_DataOra.Value = null;
			// 
			// lblDataPianificazione
			// 
			appearance13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance13.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance13.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance13.TextHAlignAsString = "Right";
			appearance13.TextVAlignAsString = "Middle";
			this.lblDataPianificazione.Appearance = appearance13;
			this.lblDataPianificazione.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblDataPianificazione.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblDataPianificazione.Location = new System.Drawing.Point(8, 10);
			this.lblDataPianificazione.Name = "lblDataPianificazione";
			this.lblDataPianificazione.Padding = new System.Drawing.Size(4, 0);
			this.lblDataPianificazione.Size = new System.Drawing.Size(146, 21);
			this.lblDataPianificazione.TabIndex = 93;
			this.lblDataPianificazione.Text = "Pianificato il";
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.WindowsXP;
			// 
			// tmrCloseCmd
			// 
			this.tmrCloseCmd.Interval = 3000;
			this.tmrCloseCmd.Tick += new System.EventHandler(this.tmrCloseCmd_Tick);
			// 
			// pnlStrumento_DataOra
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.pnlCiclo);
			this.Controls.Add(this.pnlTabs);
			this.Name = "pnlStrumento_DataOra";
			this.Size = new System.Drawing.Size(578, 534);
			this.pnlTabs.ResumeLayout(false);
			this.pnlCiclo.ResumeLayout(false);
			this.pnlCiclo.PerformLayout();
			this.pnlAvanzamentoComandi.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictNO)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_DataOra)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Metodi Privati

		/// <summary>
		/// Scans _htVar for the first entry of the given type and returns its Valore as an int. It
		/// returns -1 when the type is absent or the conversion throws.
		/// </summary>
		private int DaiValoreVariabile(string sTipoVariabile)
		{
			int iReturn = -1;
			try
			{
				IDictionaryEnumerator myEnum = _htVar.GetEnumerator();

				while (myEnum.MoveNext())
				{
					Variabile oVar = myEnum.Value as Variabile;

					if (oVar.Tipo == sTipoVariabile)
					{
						iReturn = Convert.ToInt32(oVar.Valore);
						break;
					}
				}
			}
			catch
			{
				iReturn = -1;
			}
			return iReturn;
		}

		/// <summary>
		/// Finds the entry of the given type in _htVar and overwrites its Valore in place. Types
		/// that are not in the table are skipped silently.
		/// </summary>
		private int SettaValoreVariabile(string sTipoVariabile, Decimal val)
		{
			int iReturn = -1;
			try
			{
				IDictionaryEnumerator myEnum = _htVar.GetEnumerator();

				while (myEnum.MoveNext())
				{
					Variabile oVar = myEnum.Value as Variabile;

					if (oVar.Tipo == sTipoVariabile)
					{
						// The year is stored as an offset from 2000, so 2024 is saved as 24;
						// AggiornaVariabili adds the 2000 back. btnComando rejects years below
						// 2000, so the offset is never negative.
						if(oVar.Tipo == "A")
							oVar.Valore = val - 2000;
                        else
                            oVar.Valore = val;
                        
						_htVar[oVar.ID] = oVar;
						break;
					}
				}
			}
			catch
			{
				iReturn = -1;
			}
			return iReturn;
		}
		/// <summary>
		/// Resets the visible state: it localizes the label and tooltips and clears the editor. It
		/// does not change the edit mode.
		/// </summary>
		private void SettaPanel()
		{
			lblDataPianificazione.Text = MDIMainForm.resourceMan.getString("pnlStrumentoo_DataOraLabel", "Data e Ora Strumento");

			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
			toolInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica");
			toolTipPanel.SetUltraToolTip(this.lblModify, toolInfo);

			toolInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
			toolInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva");
			toolTipPanel.SetUltraToolTip(this.btnComando, toolInfo);

			toolInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
			toolInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla");
			toolTipPanel.SetUltraToolTip(this.lblUndo, toolInfo);

			wt_DataOra.Value = null;
		}

		/// <summary>
		/// Edit mode: the date editor is enabled and save/undo replace the modify button.
		/// SolaLettura is its exact inverse.
		/// </summary>
		public void Modifica()
		{
			wt_DataOra.Enabled = true;
			lblUndo.Visible = true;
			btnComando.Visible = true;
			lblModify.Visible = false;
		}
		public void SolaLettura()
		{
			wt_DataOra.Enabled = false;
			lblUndo.Visible = false;
			btnComando.Visible = false;
			lblModify.Visible = true;
		}
		#endregion Metodi Privati

		#region Eventi


		/// <summary>
		/// Discards edits by returning to read-only and blanking the date. _htVar keeps its loaded
		/// IDs.
		/// </summary>
		private void lblUndo_Click(object sender, EventArgs e)
		{
			SolaLettura();
			wt_DataOra.Value = null;
		}

		private void lblModify_Click(object sender, EventArgs e)
		{
			// With no connection string the click does nothing.
			if (_sConnString != null && _sConnString != string.Empty)
			{
				DBLibrary.Connessione.DBConnection conn = new DBLibrary.Connessione.DBConnection(_sConnString);
				DBLibrary.Dati.dtVariabili oDT = new DBLibrary.Dati.dtVariabili(conn);

				// Cleared first so that a repeated click can reload without duplicate-key errors
				// from Hashtable.Add. If two types share one IDVAR, Add still throws.
				_htVar.Clear();

				DataTable dt = oDT.GetVariabili(MINUTI);
				// A type counts only if exactly one row comes back. Zero or several rows leave it
				// out, and then no command is sent.
				if (dt.Rows.Count == 1)
				{
					Variabile oVar = new Variabile();
					oVar.Tipo = MINUTI;
					oVar.ID = (Guid)dt.Rows[0]["IDVAR"];
					_htVar.Add(oVar.ID, oVar);
				}
				dt = oDT.GetVariabili(ORA);
				if (dt.Rows.Count == 1)
				{
					Variabile oVar = new Variabile();
					oVar.Tipo = ORA;
					oVar.ID = (Guid)dt.Rows[0]["IDVAR"];
					_htVar.Add(oVar.ID, oVar);
				}

				dt = oDT.GetVariabili(GIORNO);
				if (dt.Rows.Count == 1)
				{
					Variabile oVar = new Variabile();
					oVar.Tipo = GIORNO;
					oVar.ID = (Guid)dt.Rows[0]["IDVAR"];
					_htVar.Add(oVar.ID, oVar);
				}
				dt = oDT.GetVariabili(MESE);
				if (dt.Rows.Count == 1)
				{
					Variabile oVar = new Variabile();
					oVar.Tipo = MESE;
					oVar.ID = (Guid)dt.Rows[0]["IDVAR"];
					_htVar.Add(oVar.ID, oVar);
				}
				dt = oDT.GetVariabili(ANNO);
				if (dt.Rows.Count == 1)
				{
					Variabile oVar = new Variabile();
					oVar.Tipo = ANNO;
					oVar.ID = (Guid)dt.Rows[0]["IDVAR"];
					_htVar.Add(oVar.ID, oVar);
				}

				// The read command goes out only when all five components were found. Otherwise
				// the click ends with no message.
				if (_htVar.Count == 5)
				{
					if (!ComandoInInvio)
					{
						if (InvioComando != null)
						{
							StatoAvanzamentoComando(Costanti.STATO_INVIO.INIZIO);
							// Uses the read command ID. The values are expected back through
							// AggiornaVariabili.
							InvioComando(_idCMDRead, string.Empty, _htVar);
						}
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
			}
		}

		private void btnComando_Click(object sender, EventArgs e)
		{
			// A null or non-date editor value ends the save silently.
			if (!(wt_DataOra.Value is DateTime))
				return;
			DateTime dtore = (DateTime)wt_DataOra.Value;

			// Years below 2000 are refused because the year is sent as an offset from 2000.
			if(dtore.Year < 2000)
			{
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlStrumentoo_DataOraWarning", "Incorrect setting (minimum year 2000)"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}
			if (!ComandoInInvio)
			{
				if (InvioComando != null)
				{
					// These writes only update entries that an earlier modify click loaded into
					// _htVar.
					SettaValoreVariabile(ANNO, ((DateTime)wt_DataOra.Value).Year);
					SettaValoreVariabile(MESE, ((DateTime)wt_DataOra.Value).Month);
					SettaValoreVariabile(GIORNO, ((DateTime)wt_DataOra.Value).Day);
					SettaValoreVariabile(ORA, ((DateTime)wt_DataOra.Value).Hour);
					SettaValoreVariabile(MINUTI, ((DateTime)wt_DataOra.Value).Minute);

					StatoAvanzamentoComando(Costanti.STATO_INVIO.INIZIO);
					// Sends the same table with the write command ID.
					InvioComando(_idCMDImp, string.Empty, _htVar);
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		#endregion Eventi

		#region Proprieta

		public string ConnectionString
		{
			get { return _sConnString; }
			set { _sConnString = value; }
		}
		public Guid IDStrumento
		{
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// The overlay's visibility is the busy flag. It is cleared by the timer after success, by
		/// btnExit after an error, or by an unlisted state.
		/// </summary>
		public bool ComandoInInvio
		{
			get { return this.pnlAvanzamentoComandi.Visible; }
		}

		public string CMDRead
		{
			get { return _idCMDRead; }
			set { _idCMDRead = value; }
		}

		public string CMDImp
		{
			get { return _idCMDImp; }
			set { _idCMDImp = value; }
		}
		/// <summary>
		/// Shows (true) or hides (false) the whole toolbar, with the modify, save and undo buttons together.
		/// </summary>
		public bool OnlyRead
		{
			get { return pnlTabs.Visible; }
			set { pnlTabs.Visible = value; }
		}
		#endregion Proprieta

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.pnlAvanzamentoComandi.Visible = false;
		}

		public void ResettaImpostazioni()
		{
			SettaPanel();
		}

		/// <summary>
		/// Drives the progress overlay. INIZIO shows it; the intermediate states only change its
		/// text.
		/// </summary>
		public void StatoAvanzamentoComando(Costanti.STATO_INVIO stato)
		{
			switch (stato)
			{
				case Costanti.STATO_INVIO.INIZIO:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AvvioComando", "Avvio Comando");
					pictSend.Visible = true;
					pictOK.Visible = false;
					pictNO.Visible = false;
					pnlAvanzamentoComandi.Visible = true;
					btnExit.Visible = false;

					break;
				case Costanti.STATO_INVIO.ATTENDI_RISORSE:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AttendiRisorse", "Attendi Risorse");
					break;
				case Costanti.STATO_INVIO.INVIO_COMANDO:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_InvioComando", "Invio comando");
					break;
				case Costanti.STATO_INVIO.ATTENDI_RISPOSTA:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AttendiRisposta", "Attendi risposta");
					break;
				case Costanti.STATO_INVIO.REINVIO_COMANDO:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ReinviaComando", "Reinvio comando"); break;
				// On success the OK image is shown and the timer is started to close the overlay
				// automatically.
				case Costanti.STATO_INVIO.ADC_STATE_COMMAND_DONE:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ChiudiPositivamente", "Comando inviato correttamente");
					pictSend.Visible = false;
					pictOK.Visible = true;
					pictNO.Visible = false;
					tmrCloseCmd.Enabled = true;
					break;
				// On error the overlay stays open until the user clicks btnExit, which appears
				// only here.
				case Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR:
					lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ChiudiNegativamente", "Comando non inviato");
					pictSend.Visible = false;
					pictOK.Visible = false;
					pictNO.Visible = true;
					btnExit.Visible = true;
					break;
				// Any other state hides the overlay at once, which also clears ComandoInInvio.
				default:

					pnlAvanzamentoComandi.Visible = false;
					break;
			}
		}

		/// <summary>
		/// Checks only the count of the argument; the five values themselves are read from _htVar
		/// through DaiValoreVariabile.
		/// </summary>
		public void AggiornaVariabili(System.Collections.Hashtable htVar)
		{
			if (htVar.Count == 5)
			{
				// A stored year of 24 gives 2024. A missing month yields -1, which makes the
				// DateTime constructor throw.
				int ivA = 2000 + DaiValoreVariabile(ANNO);
				int ivM = DaiValoreVariabile(MESE);
				int ivG = DaiValoreVariabile(GIORNO);
				int ivO = DaiValoreVariabile(ORA);
				int ivS = DaiValoreVariabile(MINUTI);

				try
				{
					// Impossible combinations such as day 31 in month 2 also throw here. The catch
					// then resets the panel instead of showing a partial date.
					DateTime dt = new DateTime(ivA, ivM, ivG, ivO, ivS, 0);
					wt_DataOra.Value = dt;
					// A successful read leaves the panel in edit mode with the instrument's
					// current date and time loaded.
					Modifica();
				}
				catch
				{
					ResettaImpostazioni();
				}
			}
			else
			{
				ResettaImpostazioni();
			}
		}

		/// <summary>
		/// Fires once: it hides the overlay and disables itself until the next successful command.
		/// </summary>
		private void tmrCloseCmd_Tick(object sender, System.EventArgs e)
		{
			pnlAvanzamentoComandi.Visible = false;
			tmrCloseCmd.Enabled = false;
		}
	}
}
