/*
 * Shows and edits the one scheduled cycle record of a single device: which cycle runs, when it is
 * planned, whether it repeats and its start phase, plus the read-only status of the current phase.
 * A caller sets Connessione and IDStrumento and then calls CaricaCiclo, which fills the cycle
 * list, reads the device's row through _dtDispositivo and leaves the panel read-only. Modify
 * unlocks the inputs through Modifica, and Save inserts or updates the row through SalvaCiclo, or
 * closes the cycle through ChiudiCiclo, before reloading. Stop and Delete remove the cycle through
 * EliminaCiclo. Saves, deletes and stops are reported through OnAggiornaCiclo, while
 * HoControlloCiclo and CicloBloccato drive a warning label and can veto checking the started box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using AlnoTia.Dlg;

namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Ciclo : wt_panel
	{
		#region Internal Variables
		/// <summary>
		/// Connection given through Connessione. CaricaCiclo loads nothing while it is null, and
		/// the combo lists and the info dialog are built on it.
		/// </summary>
		private DBLibrary.Connessione.DBConnection _conn = null;
		/// <summary>
		/// Device data object created by the first Connessione set. The save, delete and stop
		/// handlers call it without a null check, so Connessione must be set before they run.
		/// </summary>
		private DBLibrary.Dati.dtDispositivo _dtDispositivo = null;
		/// <summary>
		/// True when the last CaricaCiclo found no cycle row for the device. lblSave_Click then
		/// takes the insert path.
		/// </summary>
		private bool _bNew = false;
		/// <summary>
		/// Started state as of the last load or successful save. CicloAttivo returns it and
		/// OnAggiornaCiclo sends it.
		/// </summary>
		private bool _bAvviato = false;
		/// <summary>
		/// Set through HoControlloCiclo. It decides whether the warning label is shown and whether
		/// CicloBloccato updates its text.
		/// </summary>
		private bool _bHoControlloCiclo = false;
		/// <summary>
		/// While true, wt_Avviato_BeforeCheckStateChanged refuses to check the started box.
		/// </summary>
		private bool _bCicloBloccato = false;
		private System.Windows.Forms.Panel pnlTabs;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Durata;
		private AlnoTia.ctrl.wt_ComboAttribute wt_Ciclo;
		private AlnoTia.ctrl.wt_lbl lblCiclo;
		private System.Windows.Forms.Panel pnlCiclo;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Fase;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Residuo;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_DescriFase;
		private AlnoTia.ctrl.wt_CheckAttribute wt_Avviato;
		private AlnoTia.ctrl.wt_CheckAttribute wt_ciclico;
		private Infragistics.Win.Misc.UltraLabel lblAvvisoCiclo;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private AlnoTia.ctrl.wt_lbl lblCiclico;
		private AlnoTia.ctrl.wt_lbl lblResiduo;
		private AlnoTia.ctrl.wt_lbl lblDurata;
		private AlnoTia.ctrl.wt_lbl lblFineFase;
		private AlnoTia.ctrl.wt_lbl lblInizioFase;
		private AlnoTia.ctrl.wt_lbl lblFase;
		private AlnoTia.ctrl.wt_lbl lblDataPianificazione;
		private AlnoTia.ctrl.wt_lbl lblAvviato;
		private AlnoTia.ctrl.wt_lbl lblDescriFase;
		private Infragistics.Win.Misc.UltraLabel lblElimina;
		private Infragistics.Win.Misc.UltraLabel lblModify;
		private Infragistics.Win.Misc.UltraLabel lblUndo;
		private Infragistics.Win.Misc.UltraLabel lblSave;
		private Infragistics.Win.Misc.UltraLabel lblAccedi;
        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit wt_DataInizio;
		private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit wt_DataFine;
		private Infragistics.Win.Misc.UltraLabel lblStop;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_DataPianificazione;
		/// <summary>
		/// Windows Forms timer with a 100 000 ms interval. Its tick handler only switches it off
		/// again.
		/// </summary>
		private System.Windows.Forms.Timer timerUpdate;
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Signature for OnAggiornaCiclo: the device id and whether its cycle is now started.
		/// Delete and Stop always pass false, and Save passes _bAvviato.
		/// </summary>
		public delegate void AggiornaCiclo(Guid IDDisp, bool bAvviato);
		public event AggiornaCiclo OnAggiornaCiclo;
		/// <summary>
		/// Connection string taken from _conn. It stays empty when the connection is null, and it
		/// is what _dtDispositivo is built or re-pointed with.
		/// </summary>
		private string _sConn = string.Empty;
		private ctrl.wt_lbl wt_lblFaseIniziale;
		private ctrl.wt_ComboAttribute wt_FaseIniziale;
		/// <summary>
		/// Device id from IDStrumento. While it is Guid.Empty, Modifica, Save, Stop and Delete
		/// return without acting and CaricaCiclo loads nothing.
		/// </summary>
		private Guid _ID = Guid.Empty;
		#region Constructors
		public pnlStrumento_Ciclo()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
			// The started box maps its checked state to "S", matching the AVVIATO column.
			wt_Avviato.TRUEValue = "S";
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Disposing the designer container also frees the labels, the tooltip manager and the
		/// timer, because each was created with this.components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code


		/// <summary>
		/// Lays out a top bar holding the Stop, Modify, Undo, Save and Delete buttons, and below it
		/// a filled area of label and value rows. Undo and Save sit at the same spots as Stop and
		/// Modify and start hidden, so Modifica and SolaLettura swap the two pairs by visibility.
		/// The status fields start disabled and read-only, and only the cycle combo's ValueChanged
		/// handler and the started box's veto handler are wired to data logic.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStrumento_Ciclo));
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.lblStop = new Infragistics.Win.Misc.UltraLabel();
            this.lblModify = new Infragistics.Win.Misc.UltraLabel();
            this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
            this.lblSave = new Infragistics.Win.Misc.UltraLabel();
            this.lblElimina = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCiclo = new System.Windows.Forms.Panel();
            this.wt_DataPianificazione = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_DataFine = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.wt_DataInizio = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.lblAccedi = new Infragistics.Win.Misc.UltraLabel();
            this.lblCiclico = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblResiduo = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblDurata = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblFineFase = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblInizioFase = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblDescriFase = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblFase = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblDataPianificazione = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblAvviato = new AlnoTia.ctrl.wt_lbl(this.components);
            this.wt_lblFaseIniziale = new AlnoTia.ctrl.wt_lbl(this.components);
            this.lblCiclo = new AlnoTia.ctrl.wt_lbl(this.components);
            this.wt_DescriFase = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_ciclico = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Fase = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Residuo = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Durata = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Avviato = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_FaseIniziale = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_Ciclo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.lblAvvisoCiclo = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.pnlTabs.SuspendLayout();
            this.pnlCiclo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_DataPianificazione)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_FaseIniziale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Ciclo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.lblStop);
            this.pnlTabs.Controls.Add(this.lblModify);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Controls.Add(this.lblSave);
            this.pnlTabs.Controls.Add(this.lblElimina);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(578, 30);
            this.pnlTabs.TabIndex = 30;
            // 
            // lblStop
            // 
            this.lblStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.lblStop.Appearance = appearance27;
            this.lblStop.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance28.Image = ((object)(resources.GetObject("appearance28.Image")));
            this.lblStop.HotTrackAppearance = appearance28;
            this.lblStop.ImageSize = new System.Drawing.Size(33, 26);
            this.lblStop.Location = new System.Drawing.Point(499, 1);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(36, 26);
            this.lblStop.TabIndex = 34;
            this.lblStop.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblStop.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblStop.Click += new System.EventHandler(this.lblStop_Click);
            // 
            // lblModify
            // 
            this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
            this.lblModify.Appearance = appearance29;
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance30.Image = ((object)(resources.GetObject("appearance30.Image")));
            this.lblModify.HotTrackAppearance = appearance30;
            this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
            this.lblModify.Location = new System.Drawing.Point(538, 1);
            this.lblModify.Name = "lblModify";
            this.lblModify.Size = new System.Drawing.Size(36, 26);
            this.lblModify.TabIndex = 34;
            this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance31.Image = ((object)(resources.GetObject("appearance31.Image")));
            this.lblUndo.Appearance = appearance31;
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance32.Image = ((object)(resources.GetObject("appearance32.Image")));
            this.lblUndo.HotTrackAppearance = appearance32;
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
            // lblSave
            // 
            this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance33.Image = ((object)(resources.GetObject("appearance33.Image")));
            this.lblSave.Appearance = appearance33;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance34.Image = ((object)(resources.GetObject("appearance34.Image")));
            this.lblSave.HotTrackAppearance = appearance34;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(538, 1);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 34;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblElimina
            // 
            this.lblElimina.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance35.Image = ((object)(resources.GetObject("appearance35.Image")));
            this.lblElimina.Appearance = appearance35;
            this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance36.Image = ((object)(resources.GetObject("appearance36.Image")));
            this.lblElimina.HotTrackAppearance = appearance36;
            this.lblElimina.ImageSize = new System.Drawing.Size(33, 26);
            this.lblElimina.Location = new System.Drawing.Point(460, 1);
            this.lblElimina.Name = "lblElimina";
            this.lblElimina.Size = new System.Drawing.Size(36, 26);
            this.lblElimina.TabIndex = 34;
            this.lblElimina.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblElimina.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblElimina.Visible = false;
            this.lblElimina.Click += new System.EventHandler(this.lblElimina_Click);
            // 
            // pnlCiclo
            // 
            this.pnlCiclo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.pnlCiclo.Controls.Add(this.wt_DataPianificazione);
            this.pnlCiclo.Controls.Add(this.wt_DataFine);
            this.pnlCiclo.Controls.Add(this.wt_DataInizio);
            this.pnlCiclo.Controls.Add(this.lblAccedi);
            this.pnlCiclo.Controls.Add(this.lblCiclico);
            this.pnlCiclo.Controls.Add(this.lblResiduo);
            this.pnlCiclo.Controls.Add(this.lblDurata);
            this.pnlCiclo.Controls.Add(this.lblFineFase);
            this.pnlCiclo.Controls.Add(this.lblInizioFase);
            this.pnlCiclo.Controls.Add(this.lblDescriFase);
            this.pnlCiclo.Controls.Add(this.lblFase);
            this.pnlCiclo.Controls.Add(this.lblDataPianificazione);
            this.pnlCiclo.Controls.Add(this.lblAvviato);
            this.pnlCiclo.Controls.Add(this.wt_lblFaseIniziale);
            this.pnlCiclo.Controls.Add(this.lblCiclo);
            this.pnlCiclo.Controls.Add(this.wt_DescriFase);
            this.pnlCiclo.Controls.Add(this.wt_ciclico);
            this.pnlCiclo.Controls.Add(this.wt_Fase);
            this.pnlCiclo.Controls.Add(this.wt_Residuo);
            this.pnlCiclo.Controls.Add(this.wt_Durata);
            this.pnlCiclo.Controls.Add(this.wt_Avviato);
            this.pnlCiclo.Controls.Add(this.wt_FaseIniziale);
            this.pnlCiclo.Controls.Add(this.wt_Ciclo);
            this.pnlCiclo.Controls.Add(this.lblAvvisoCiclo);
            this.pnlCiclo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCiclo.Location = new System.Drawing.Point(0, 30);
            this.pnlCiclo.Name = "pnlCiclo";
            this.pnlCiclo.Size = new System.Drawing.Size(578, 504);
            this.pnlCiclo.TabIndex = 31;
            // 
            // wt_DataPianificazione
            // 
            this.wt_DataPianificazione.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.wt_DataPianificazione.Location = new System.Drawing.Point(162, 65);
            this.wt_DataPianificazione.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
            this.wt_DataPianificazione.Name = "wt_DataPianificazione";
            this.wt_DataPianificazione.Size = new System.Drawing.Size(158, 19);
            this.wt_DataPianificazione.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.wt_DataPianificazione.SpinWrap = true;
            this.wt_DataPianificazione.TabIndex = 96;
            this.wt_DataPianificazione.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_DataPianificazione.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // wt_DataFine
            // 
            this.wt_DataFine.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.DateTime;
            this.wt_DataFine.Enabled = false;
            this.wt_DataFine.Location = new System.Drawing.Point(162, 176);
            this.wt_DataFine.Name = "wt_DataFine";
            this.wt_DataFine.ReadOnly = true;
            this.wt_DataFine.Size = new System.Drawing.Size(158, 20);
            this.wt_DataFine.TabIndex = 95;
            this.wt_DataFine.Text = "// .";
            this.wt_DataFine.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // wt_DataInizio
            // 
            this.wt_DataInizio.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.DateTime;
            this.wt_DataInizio.Enabled = false;
            this.wt_DataInizio.Location = new System.Drawing.Point(162, 148);
            this.wt_DataInizio.Name = "wt_DataInizio";
            this.wt_DataInizio.ReadOnly = true;
            this.wt_DataInizio.Size = new System.Drawing.Size(158, 20);
            this.wt_DataInizio.TabIndex = 95;
            this.wt_DataInizio.Text = "// .";
            this.wt_DataInizio.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblAccedi
            // 
            this.lblAccedi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance37.Image = ((object)(resources.GetObject("appearance37.Image")));
            this.lblAccedi.Appearance = appearance37;
            this.lblAccedi.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance38.Image = ((object)(resources.GetObject("appearance38.Image")));
            this.lblAccedi.HotTrackAppearance = appearance38;
            this.lblAccedi.ImageSize = new System.Drawing.Size(33, 26);
            this.lblAccedi.Location = new System.Drawing.Point(538, 5);
            this.lblAccedi.Name = "lblAccedi";
            this.lblAccedi.Size = new System.Drawing.Size(36, 26);
            this.lblAccedi.TabIndex = 94;
            this.lblAccedi.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblAccedi.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAccedi.Click += new System.EventHandler(this.lblAccedi_Click);
            // 
            // lblCiclico
            // 
            appearance39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance39.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance39.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance39.TextHAlignAsString = "Right";
            appearance39.TextVAlignAsString = "Middle";
            this.lblCiclico.Appearance = appearance39;
            this.lblCiclico.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblCiclico.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblCiclico.Location = new System.Drawing.Point(8, 260);
            this.lblCiclico.Name = "lblCiclico";
            this.lblCiclico.Padding = new System.Drawing.Size(4, 0);
            this.lblCiclico.Size = new System.Drawing.Size(146, 21);
            this.lblCiclico.TabIndex = 93;
            this.lblCiclico.Text = "Ciclico";
            // 
            // lblResiduo
            // 
            appearance40.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance40.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance40.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance40.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance40.TextHAlignAsString = "Right";
            appearance40.TextVAlignAsString = "Middle";
            this.lblResiduo.Appearance = appearance40;
            this.lblResiduo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblResiduo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblResiduo.Location = new System.Drawing.Point(8, 232);
            this.lblResiduo.Name = "lblResiduo";
            this.lblResiduo.Padding = new System.Drawing.Size(4, 0);
            this.lblResiduo.Size = new System.Drawing.Size(146, 21);
            this.lblResiduo.TabIndex = 93;
            this.lblResiduo.Text = "Tempo residuo (min)";
            // 
            // lblDurata
            // 
            appearance41.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance41.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance41.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance41.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance41.TextHAlignAsString = "Right";
            appearance41.TextVAlignAsString = "Middle";
            this.lblDurata.Appearance = appearance41;
            this.lblDurata.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblDurata.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblDurata.Location = new System.Drawing.Point(8, 204);
            this.lblDurata.Name = "lblDurata";
            this.lblDurata.Padding = new System.Drawing.Size(4, 0);
            this.lblDurata.Size = new System.Drawing.Size(146, 21);
            this.lblDurata.TabIndex = 93;
            this.lblDurata.Text = "Durata (min)";
            // 
            // lblFineFase
            // 
            appearance42.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance42.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance42.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance42.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance42.TextHAlignAsString = "Right";
            appearance42.TextVAlignAsString = "Middle";
            this.lblFineFase.Appearance = appearance42;
            this.lblFineFase.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblFineFase.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblFineFase.Location = new System.Drawing.Point(8, 176);
            this.lblFineFase.Name = "lblFineFase";
            this.lblFineFase.Padding = new System.Drawing.Size(4, 0);
            this.lblFineFase.Size = new System.Drawing.Size(146, 21);
            this.lblFineFase.TabIndex = 93;
            this.lblFineFase.Text = "Termine previsto";
            // 
            // lblInizioFase
            // 
            appearance43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance43.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance43.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance43.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance43.TextHAlignAsString = "Right";
            appearance43.TextVAlignAsString = "Middle";
            this.lblInizioFase.Appearance = appearance43;
            this.lblInizioFase.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblInizioFase.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblInizioFase.Location = new System.Drawing.Point(8, 148);
            this.lblInizioFase.Name = "lblInizioFase";
            this.lblInizioFase.Padding = new System.Drawing.Size(4, 0);
            this.lblInizioFase.Size = new System.Drawing.Size(146, 21);
            this.lblInizioFase.TabIndex = 93;
            this.lblInizioFase.Text = "Iniziata";
            // 
            // lblDescriFase
            // 
            appearance44.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance44.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance44.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance44.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance44.TextHAlignAsString = "Right";
            appearance44.TextVAlignAsString = "Middle";
            this.lblDescriFase.Appearance = appearance44;
            this.lblDescriFase.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblDescriFase.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblDescriFase.Location = new System.Drawing.Point(8, 120);
            this.lblDescriFase.Name = "lblDescriFase";
            this.lblDescriFase.Padding = new System.Drawing.Size(4, 0);
            this.lblDescriFase.Size = new System.Drawing.Size(146, 21);
            this.lblDescriFase.TabIndex = 93;
            this.lblDescriFase.Text = "Descrizione";
            // 
            // lblFase
            // 
            appearance45.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance45.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance45.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance45.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance45.TextHAlignAsString = "Right";
            appearance45.TextVAlignAsString = "Middle";
            this.lblFase.Appearance = appearance45;
            this.lblFase.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblFase.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblFase.Location = new System.Drawing.Point(8, 92);
            this.lblFase.Name = "lblFase";
            this.lblFase.Padding = new System.Drawing.Size(4, 0);
            this.lblFase.Size = new System.Drawing.Size(146, 21);
            this.lblFase.TabIndex = 93;
            this.lblFase.Text = "Fase in corso";
            // 
            // lblDataPianificazione
            // 
            appearance46.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance46.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance46.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance46.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance46.TextHAlignAsString = "Right";
            appearance46.TextVAlignAsString = "Middle";
            this.lblDataPianificazione.Appearance = appearance46;
            this.lblDataPianificazione.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblDataPianificazione.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblDataPianificazione.Location = new System.Drawing.Point(8, 64);
            this.lblDataPianificazione.Name = "lblDataPianificazione";
            this.lblDataPianificazione.Padding = new System.Drawing.Size(4, 0);
            this.lblDataPianificazione.Size = new System.Drawing.Size(146, 21);
            this.lblDataPianificazione.TabIndex = 93;
            this.lblDataPianificazione.Text = "Pianificato il";
            // 
            // lblAvviato
            // 
            appearance47.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance47.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance47.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance47.TextHAlignAsString = "Right";
            appearance47.TextVAlignAsString = "Middle";
            this.lblAvviato.Appearance = appearance47;
            this.lblAvviato.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblAvviato.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblAvviato.Location = new System.Drawing.Point(8, 36);
            this.lblAvviato.Name = "lblAvviato";
            this.lblAvviato.Padding = new System.Drawing.Size(4, 0);
            this.lblAvviato.Size = new System.Drawing.Size(146, 21);
            this.lblAvviato.TabIndex = 93;
            this.lblAvviato.Text = "Avviato";
            // 
            // wt_lblFaseIniziale
            // 
            appearance48.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance48.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance48.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance48.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance48.TextHAlignAsString = "Right";
            appearance48.TextVAlignAsString = "Middle";
            this.wt_lblFaseIniziale.Appearance = appearance48;
            this.wt_lblFaseIniziale.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.wt_lblFaseIniziale.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.wt_lblFaseIniziale.Location = new System.Drawing.Point(8, 288);
            this.wt_lblFaseIniziale.Name = "wt_lblFaseIniziale";
            this.wt_lblFaseIniziale.Padding = new System.Drawing.Size(4, 0);
            this.wt_lblFaseIniziale.Size = new System.Drawing.Size(146, 21);
            this.wt_lblFaseIniziale.TabIndex = 93;
            this.wt_lblFaseIniziale.Text = "Fase Iniziale";
            // 
            // lblCiclo
            // 
            appearance49.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance49.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance49.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance49.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance49.TextHAlignAsString = "Right";
            appearance49.TextVAlignAsString = "Middle";
            this.lblCiclo.Appearance = appearance49;
            this.lblCiclo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblCiclo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblCiclo.Location = new System.Drawing.Point(8, 8);
            this.lblCiclo.Name = "lblCiclo";
            this.lblCiclo.Padding = new System.Drawing.Size(4, 0);
            this.lblCiclo.Size = new System.Drawing.Size(146, 21);
            this.lblCiclo.TabIndex = 93;
            this.lblCiclo.Text = "Ciclo";
            // 
            // wt_DescriFase
            // 
            this.wt_DescriFase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_DescriFase.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_DescriFase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_DescriFase.BackColorTxt = System.Drawing.Color.White;
            this.wt_DescriFase.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_DescriFase.Editable = false;
            this.wt_DescriFase.EditLock = true;
            this.wt_DescriFase.Enabled = false;
            this.wt_DescriFase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_DescriFase.Location = new System.Drawing.Point(162, 120);
            this.wt_DescriFase.MaxLength = 32;
            this.wt_DescriFase.MultilineText = false;
            this.wt_DescriFase.Name = "wt_DescriFase";
            this.wt_DescriFase.PasswordChar = '\0';
            this.wt_DescriFase.Required = false;
            this.wt_DescriFase.Size = new System.Drawing.Size(408, 21);
            this.wt_DescriFase.StringValue = "0";
            this.wt_DescriFase.TabIndex = 91;
            this.wt_DescriFase.TextWidth = 407;
            this.wt_DescriFase.Value = "0";
            // 
            // wt_ciclico
            // 
            this.wt_ciclico.BackColor = System.Drawing.Color.Transparent;
            this.wt_ciclico.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_ciclico.CheckValue = "False";
            this.wt_ciclico.Location = new System.Drawing.Point(162, 260);
            this.wt_ciclico.Name = "wt_ciclico";
            this.wt_ciclico.Size = new System.Drawing.Size(16, 20);
            this.wt_ciclico.TabIndex = 89;
            this.wt_ciclico.TRUEValue = "";
            this.wt_ciclico.Value = false;
            // 
            // wt_Fase
            // 
            this.wt_Fase.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Fase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Fase.BackColorTxt = System.Drawing.Color.White;
            this.wt_Fase.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Fase.Editable = false;
            this.wt_Fase.EditLock = true;
            this.wt_Fase.Enabled = false;
            this.wt_Fase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Fase.Location = new System.Drawing.Point(162, 92);
            this.wt_Fase.MaxLength = 32;
            this.wt_Fase.MultilineText = false;
            this.wt_Fase.Name = "wt_Fase";
            this.wt_Fase.PasswordChar = '\0';
            this.wt_Fase.Required = false;
            this.wt_Fase.Size = new System.Drawing.Size(158, 21);
            this.wt_Fase.StringValue = "0";
            this.wt_Fase.TabIndex = 86;
            this.wt_Fase.TextWidth = 157;
            this.wt_Fase.Value = "0";
            // 
            // wt_Residuo
            // 
            this.wt_Residuo.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Residuo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Residuo.BackColorTxt = System.Drawing.Color.White;
            this.wt_Residuo.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Residuo.Editable = false;
            this.wt_Residuo.EditLock = true;
            this.wt_Residuo.Enabled = false;
            this.wt_Residuo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Residuo.Location = new System.Drawing.Point(162, 232);
            this.wt_Residuo.MaxLength = 32;
            this.wt_Residuo.MultilineText = false;
            this.wt_Residuo.Name = "wt_Residuo";
            this.wt_Residuo.PasswordChar = '\0';
            this.wt_Residuo.Required = false;
            this.wt_Residuo.Size = new System.Drawing.Size(158, 21);
            this.wt_Residuo.StringValue = "0";
            this.wt_Residuo.TabIndex = 87;
            this.wt_Residuo.TextWidth = 157;
            this.wt_Residuo.Value = "0";
            // 
            // wt_Durata
            // 
            this.wt_Durata.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Durata.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Durata.BackColorTxt = System.Drawing.Color.White;
            this.wt_Durata.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Durata.Editable = false;
            this.wt_Durata.EditLock = true;
            this.wt_Durata.Enabled = false;
            this.wt_Durata.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Durata.Location = new System.Drawing.Point(162, 204);
            this.wt_Durata.MaxLength = 32;
            this.wt_Durata.MultilineText = false;
            this.wt_Durata.Name = "wt_Durata";
            this.wt_Durata.PasswordChar = '\0';
            this.wt_Durata.Required = false;
            this.wt_Durata.Size = new System.Drawing.Size(158, 21);
            this.wt_Durata.StringValue = "0";
            this.wt_Durata.TabIndex = 85;
            this.wt_Durata.TextWidth = 157;
            this.wt_Durata.Value = "0";
            // 
            // wt_Avviato
            // 
            this.wt_Avviato.BackColor = System.Drawing.Color.Transparent;
            this.wt_Avviato.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Avviato.CheckValue = "False";
            this.wt_Avviato.Enabled = false;
            this.wt_Avviato.Location = new System.Drawing.Point(162, 36);
            this.wt_Avviato.Name = "wt_Avviato";
            this.wt_Avviato.Size = new System.Drawing.Size(16, 20);
            this.wt_Avviato.TabIndex = 81;
            this.wt_Avviato.TRUEValue = "";
            this.wt_Avviato.Value = false;
            this.wt_Avviato.BeforeCheckStateChanged += new Infragistics.Win.CheckEditor.BeforeCheckStateChangedHandler(this.wt_Avviato_BeforeCheckStateChanged);
            // 
            // wt_FaseIniziale
            // 
            this.wt_FaseIniziale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance50.BackColor = System.Drawing.Color.LightYellow;
            this.wt_FaseIniziale.Appearance = appearance50;
            this.wt_FaseIniziale.BackColor = System.Drawing.Color.LightYellow;
            this.wt_FaseIniziale.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.wt_FaseIniziale.Editable = true;
            this.wt_FaseIniziale.EditLock = false;
            this.wt_FaseIniziale.Location = new System.Drawing.Point(162, 288);
            this.wt_FaseIniziale.Name = "wt_FaseIniziale";
            this.wt_FaseIniziale.Required = true;
            this.wt_FaseIniziale.SelectedValue = ((object)(resources.GetObject("wt_FaseIniziale.SelectedValue")));
            this.wt_FaseIniziale.Size = new System.Drawing.Size(372, 21);
            this.wt_FaseIniziale.TabIndex = 79;
            // 
            // wt_Ciclo
            // 
            this.wt_Ciclo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance51.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Ciclo.Appearance = appearance51;
            this.wt_Ciclo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Ciclo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.wt_Ciclo.Editable = true;
            this.wt_Ciclo.EditLock = false;
            this.wt_Ciclo.Location = new System.Drawing.Point(162, 8);
            this.wt_Ciclo.Name = "wt_Ciclo";
            this.wt_Ciclo.Required = true;
            this.wt_Ciclo.SelectedValue = ((object)(resources.GetObject("wt_Ciclo.SelectedValue")));
            this.wt_Ciclo.Size = new System.Drawing.Size(372, 21);
            this.wt_Ciclo.TabIndex = 79;
            this.wt_Ciclo.ValueChanged += new System.EventHandler(this.wt_Ciclo_ValueChanged);
            // 
            // lblAvvisoCiclo
            // 
            this.lblAvvisoCiclo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance52.TextHAlignAsString = "Left";
            appearance52.TextVAlignAsString = "Middle";
            this.lblAvvisoCiclo.Appearance = appearance52;
            this.lblAvvisoCiclo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAvvisoCiclo.Location = new System.Drawing.Point(186, 30);
            this.lblAvvisoCiclo.Name = "lblAvvisoCiclo";
            this.lblAvvisoCiclo.Size = new System.Drawing.Size(384, 34);
            this.lblAvvisoCiclo.TabIndex = 80;
            this.lblAvvisoCiclo.Text = "Avviato";
            this.lblAvvisoCiclo.Visible = false;
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 100000;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // pnlStrumento_Ciclo
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlCiclo);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlStrumento_Ciclo";
            this.Size = new System.Drawing.Size(578, 534);
            this.pnlTabs.ResumeLayout(false);
            this.pnlCiclo.ResumeLayout(false);
            this.pnlCiclo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_DataPianificazione)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_FaseIniziale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Ciclo)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Private Functions
		/// <summary>
		/// Re-reads every caption and tooltip from MDIMainForm.resourceMan, passing a resource key
		/// and a default text to each call. CaricaCiclo runs it on every reload, so a culture
		/// change shows on the next reload.
		/// </summary>
		private void SettaPanel()
        {
            #region Titoli delle Finestre
            ((Control)this.lblAvviato).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_Avviato", "Avviato");
            ((Control)this.lblCiclico).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_Ciclico", "Ciclico");
            ((Control)this.lblCiclo).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_Ciclo", "Ciclo");
            ((Control)this.lblDataPianificazione).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_DataPian", "Pianificato il");
            ((Control)this.lblFase).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_Fase", "Fase in corso");
            ((Control)this.lblDescriFase).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_DescriFase", "Descrizione");
            ((Control)this.lblInizioFase).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_InizioFase", "Iniziata");
            ((Control)this.lblFineFase).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_FineFase", "Termine previsto");
            ((Control)this.lblDurata).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_DurataFase", "Durata (min)");
            ((Control)this.lblResiduo).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_ResiduoFase", "Tempo residuo (min)");
            ((Control)this.wt_lblFaseIniziale).Text = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_FaseIniziale", "Fase iniziale");
            #region Etichette dei Tasti
            // Each button gets its own UltraToolTipInfo registered on toolTipPanel. Registering
            // again on a later reload replaces the earlier tooltip for that control.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo10 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Elimina", "Elimina")
            };
            toolTipPanel.SetUltraToolTip(lblElimina, ultraToolTipInfo10);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo11 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica")
            };
            toolTipPanel.SetUltraToolTip(lblModify, ultraToolTipInfo11);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo12 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva")
            };
            toolTipPanel.SetUltraToolTip(lblSave, ultraToolTipInfo12);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo13 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla")
            };
            toolTipPanel.SetUltraToolTip(lblUndo, ultraToolTipInfo13);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo14 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_StopCiclo", "Ferma il ciclo")
            };
            toolTipPanel.SetUltraToolTip(lblStop, ultraToolTipInfo14);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo15 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo
            {
                ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Accedi", "Accedi")
            };
            toolTipPanel.SetUltraToolTip(lblAccedi, ultraToolTipInfo15);
            #endregion
            #endregion
        }
		/// <summary>
		/// Rebuilds the cycle list on every load. The cycles object uses the current culture name
		/// in upper case as its language, and the combo binds IDCICLO as value and NOME as the
		/// shown text.
		/// </summary>
		private void CaricaCombo()
		{
			DBLibrary.Dati.dtCicli cmbDt = new DBLibrary.Dati.dtCicli(_conn);
			cmbDt.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
			wt_Ciclo.ValueMember = "IDCICLO".ToUpper();
			wt_Ciclo.DisplayMember = "NOME".ToUpper();
			// Without a device id the combo is emptied, so no cycle can be chosen.
			if(_ID != Guid.Empty)
			{
				// The list is the one DaiElencoCicli returns for this device id.
				wt_Ciclo.DataSource = cmbDt.DaiElencoCicli(_ID,true);
			}
			else
			{
				wt_Ciclo.DataSource = null;
			}
		}


		/// <summary>
		/// A started cycle can only have its repeat flag changed. Cycle, date and start phase stay
		/// locked, and Delete is hidden.
		/// </summary>
		public void Modifica()
		{
			// With no device there is nothing to edit, so the buttons also stay as they are.
			if(_ID == Guid.Empty)
				return;
			
			if(wt_Avviato.Checked == true)
			{
				wt_ciclico.Enabled = true;
			}
			else
			{
				wt_Ciclo.Enabled = true;
				wt_DataPianificazione.Enabled = true;
				wt_ciclico.Enabled = true;
				wt_FaseIniziale.Enabled = true;
				
			}
			// Undo and Save take the places of Stop and Modify, so only the edit actions are
			// offered until the edit ends.
			lblUndo.Visible = true;
			lblSave.Visible = true;
			lblModify.Visible = false;
			lblElimina.Visible = !wt_Avviato.Checked;
			lblStop.Visible = false;



		}

		/// <summary>
		/// Locks all inputs and shows the Modify and Stop buttons. CaricaCiclo relies on lblSave
		/// being hidden here before it will reload.
		/// </summary>
		public void SolaLettura()
		{
			wt_Ciclo.Enabled = false;
			wt_DataPianificazione.Enabled = false;
			wt_ciclico.Enabled = false;
			wt_FaseIniziale.Enabled = false;
			lblUndo.Visible = false;
			lblSave.Visible = false;
			lblModify.Visible = true;
			lblElimina.Visible = false;
			// Stop is shown even when no cycle exists. CaricaCiclo sets whether it is enabled from
			// the started box.
			lblStop.Visible = true;


		}

		/// <summary>
		/// Only the label text and colour change here. Whether the label is visible is set by
		/// HoControlloCiclo.
		/// </summary>
		public void VisualizzaAvvisoCiclo(bool bCicloBloccato)
		{
			string sText;
			// The two resource keys share the same default text, so the two messages differ only
			// when the resources give them different texts.
			if(bCicloBloccato)
			{
				sText = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_CicloBloccato", "ATTENZIONE: prima di avviare un ciclo automatico è necessario impostare il parametro Aut=1 direttamente sullo strumento");
			}
			else
			{
				sText = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_CicloBloccabile", "ATTENZIONE: prima di avviare un ciclo automatico è necessario impostare il parametro Aut=1 direttamente sullo strumento");
			}
			lblAvvisoCiclo.Text = sText;
			// Red marks a cycle the device is blocking now. Black is the advisory shown when it
			// could be blocked.
			this.lblAvvisoCiclo.Appearance.ForeColor = bCicloBloccato == true ? System.Drawing.Color.Red : System.Drawing.Color.Black;
		}
		#endregion

	}

	#region Events
	public partial class pnlStrumento_Ciclo : wt_panel
	{
		#region Internal Events
		/// <summary>
		/// SolaLettura runs first to hide Save, so the CaricaCiclo that follows is not skipped and
		/// the unsaved input is replaced by the stored row.
		/// </summary>
		private void lblUndo_Click(object sender, System.EventArgs e)
		{
			SolaLettura();
			CaricaCiclo();
		}

		/// <summary>
		/// Deletes the cycle row without asking, unlike Stop. Listeners learn the device is no
		/// longer started, and the panel reloads, which then finds no row and switches to the
		/// new-cycle state.
		/// </summary>
		private void lblElimina_Click(object sender, System.EventArgs e)
		{
			if(_ID != Guid.Empty)
				if(_dtDispositivo.EliminaCiclo(_ID))
				{
					if (this.OnAggiornaCiclo != null) this.OnAggiornaCiclo.Invoke(_ID, false);
					SolaLettura();
					CaricaCiclo();
				}
		}

		private void lblModify_Click(object sender, System.EventArgs e)
		{
			Modifica();
		}

		/// <summary>
		/// Saving has three outcomes: inserting a row when none exists, updating the existing row,
		/// or closing the cycle when the date or cycle is missing. Every successful path shows a
		/// confirmation, records the started state, locks the panel and reloads.
		/// </summary>
		private void lblSave_Click(object sender, EventArgs e)
		{
			if (_ID == Guid.Empty)
				return;

			// A cycle is required. A cycle without a planned date is rejected too, so the close
			// branch further down is reached only when the date holds DBNull rather than null.
			if (wt_Ciclo.SelectedValue == DBNull.Value)
			{
				string msg = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_NoCiclo", "ATTENZIONE: non è stato specificato il ciclo richiesto.");
				MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else if (wt_Ciclo.SelectedValue != DBNull.Value && (wt_DataPianificazione.Value == null))
			{
                string msg = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo_NoPian",
                    "ATTENZIONE: non è stato specificato il ciclo richiesto.");
				MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// _bNew comes from CaricaCiclo finding no row. DaiCicloDettagliato(Guid.Empty) is used
			// here only to get an empty table with the right columns to add the new row to.
			if(_bNew)
			{
				// New rows are always written not started, at phase 0, with no duration and no
				// time left.
				System.Data.DataTable dt = _dtDispositivo.DaiCicloDettagliato(Guid.Empty);

				System.Data.DataRow dr = dt.NewRow();
				dr["IDDISPOSITIVO"] = _ID;
				dr["CICLICO"] = wt_ciclico.Checked ? "S" : "N";
				dr["DATAPIANIFICAZIONE"] = wt_DataPianificazione.Value;
				dr["IDCICLO"] = wt_Ciclo.SelectedValue;
				dr["AVVIATO"] = "N";
				dr["DURATA"] = DBNull.Value;
				dr["FASE"] = 0;
				dr["RESIDUO"] = DBNull.Value;
                dr["FASE_INIZIALE"] = wt_FaseIniziale.SelectedValue;
				dt.Rows.Add(dr);

				if (_dtDispositivo.SalvaCiclo())
				{
                    string msg = MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito.");
                    MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.None);

					// The timer is switched on only after the insert has succeeded.
					timerUpdate.Enabled = true;
					_bAvviato = wt_Avviato.Checked;
					_bNew = false;
					SolaLettura();
					CaricaCiclo();
				}
			}
			else
			{
				// The row is read again here instead of reusing the one from the last load, so the
				// update works on what is stored now.
				System.Data.DataTable dt = _dtDispositivo.DaiCicloDettagliato(_ID);
				bool bSaved = false;
                System.Data.DataRow dr;
                if (dt.Rows.Count > 0)
				{
					dr = dt.Rows[0];
					dr["CICLICO"] = wt_ciclico.Checked ? "S" : "N";
					dr["DATAPIANIFICAZIONE"] = wt_DataPianificazione.Value;
					dr["IDCICLO"] = wt_Ciclo.SelectedValue;
                    dr["FASE_INIZIALE"] = wt_FaseIniziale.SelectedValue;
					// Saving with no planned date or no cycle closes the running cycle through
					// ChiudiCiclo rather than updating the row, and it clears every status field
					// on screen.
					if(wt_DataPianificazione.Value == DBNull.Value || wt_Ciclo.SelectedIndex == -1)
					{
						wt_Avviato.Checked = false;
						wt_Residuo.Value = DBNull.Value;
						wt_DataPianificazione.Value = DBNull.Value;
						wt_Fase.Value = DBNull.Value;
						wt_Durata.Value = DBNull.Value;
						wt_DescriFase.Value = DBNull.Value;
						wt_DataInizio.Value = DBNull.Value;
						wt_DataFine.Value = DBNull.Value;
						wt_Residuo.Value = DBNull.Value;
						bSaved = _dtDispositivo.ChiudiCiclo(_ID);
						if(bSaved)
						{
							timerUpdate.Enabled = false;
							_dtDispositivo.DaiCicloDettagliato(_ID);
						}
					}
					else
					{
						// AVVIATO is written only on this path. New rows always start as "N", so a
						// cycle is marked started only by editing an existing row.
						dr["AVVIATO"] = wt_Avviato.Checked ? "S" : "N";
						bSaved = _dtDispositivo.SalvaCiclo();
						// The timer runs only when the update succeeded.
						timerUpdate.Enabled = bSaved;
					}

				}
				else
				{
					// This path builds a row the same way as the _bNew path above.
					dr = dt.NewRow();
					dr["IDDISPOSITIVO"] = _ID;
					dr["CICLICO"] = wt_ciclico.Checked ? "S" : "N";
					dr["DATAPIANIFICAZIONE"] = wt_DataPianificazione.Value;
					dr["IDCICLO"] = wt_Ciclo.SelectedValue;
					dr["AVVIATO"] = "N";
					dr["DURATA"] = DBNull.Value;
					dr["FASE"] = 0;
					dr["RESIDUO"] = DBNull.Value;
					dr["FASE_INIZIALE"] = wt_FaseIniziale.SelectedValue;
					dt.Rows.Add(dr);
					bSaved = _dtDispositivo.SalvaCiclo();
					timerUpdate.Enabled = bSaved;
				}
				// All three non-new paths meet here. A failed save shows no message and leaves the
				// panel in edit mode with the user's input kept.
				if(bSaved)
				{
                    string msg = MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito.");
                    MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.None);
					_bAvviato = wt_Avviato.Checked;
					SolaLettura();
					CaricaCiclo();
				}
			}

			// Listeners are notified even when a save failed. In that case _bAvviato still holds
			// its value from before the save.
			if (this.OnAggiornaCiclo != null) this.OnAggiornaCiclo.Invoke(_ID, _bAvviato);
		}

		#endregion
	}
	#endregion

	#region Properties
	public partial class pnlStrumento_Ciclo : wt_panel
	{
		#region External Properties

		/// <summary>
		/// Returns the connection object as given. The connection string is kept apart in _sConn.
		/// </summary>
		public DBLibrary.Connessione.DBConnection Connessione
		{
			set
			{
				_conn = value;
				_sConn = string.Empty;
				if (value != null)
				{
					_sConn = value.connectionString;
				}
				// The device table object is created once and then only re-pointed, so rows it has
				// loaded survive a connection change. A null connection gives an empty connection
				// string.
				if (_dtDispositivo == null)
					_dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
				else
					_dtDispositivo.ConnectionString = _sConn;
			}
			get
			{
				return _conn;
			}
		}
		/// <summary>
		/// Setting the id does not reload anything. CaricaCiclo must be called afterwards to show
		/// the new device's cycle.
		/// </summary>
		public Guid IDStrumento
		{
			set
			{
				_ID = value;
			}
			get
			{
				return _ID;
			}
		}


		/// <summary>
		/// Read-only view of _bAvviato. It changes only when a load or a successful save runs.
		/// </summary>
		public bool CicloAttivo
		{
			get
			{
				return _bAvviato;
			}
		}

		public bool HoControlloCiclo
		{
			get
			{
				return _bHoControlloCiclo;
			}
			set
			{
				_bHoControlloCiclo = value;
				// The warning label shows only for devices with cycle control. CicloBloccato
				// refreshes its text only while this flag is set, so set this flag first.
				lblAvvisoCiclo.Visible = _bHoControlloCiclo;
			}
		}

		/// <summary>
		/// Storing the value always takes effect for the started-box veto, even when the warning
		/// label is not updated.
		/// </summary>
		public bool CicloBloccato
		{
			get
			{
				return _bCicloBloccato;
			}
			set
			{
				_bCicloBloccato = value;
				if(_bHoControlloCiclo)
					VisualizzaAvvisoCiclo(_bCicloBloccato);
			}
		}

		/// <summary>
		/// True means the button bar is visible. Setting it false hides the bar and so removes
		/// every edit, save, stop and delete action.
		/// </summary>
		public bool OnlyRead
		{
			get
			{
				return pnlTabs.Visible;
			}
			set
			{
				pnlTabs.Visible = value;
			}

		}

		/// <summary>
		/// Reloads the cycle row for this device and shows it read-only. No row means a new cycle
		/// (_bNew). Missing connection or id leaves the panel read-only with no Modify button.
		/// </summary>
		public void CaricaCiclo()
		{
			// While an edit is open (Save is visible), a reload would overwrite the user's unsaved
			// input, so it returns here. lblUndo_Click and the other callers run SolaLettura first
			// so that the reload goes ahead.
			if (lblSave.Visible)
				return;

			// The language is refreshed before the read below so that cycle and phase texts follow
			// the current culture.
			if (_dtDispositivo != null)
				_dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
			SettaPanel();
			// Both a connection and a device id are needed. Otherwise the else branch leaves the
			// panel locked with nothing to edit.
			if(_conn != null && _ID != Guid.Empty)
			{
				CaricaCombo();
				System.Data.DataTable dt = _dtDispositivo.DaiCicloDettagliato(_ID);
				// No row means the device has no cycle, so the fields are reset to their empty
				// defaults and Save will insert.
				if(dt.Rows.Count == 0)
				{
					wt_Avviato.Checked = false;
					wt_ciclico.Checked = false;
					wt_Ciclo.SelectedValue = DBNull.Value;
					wt_DataPianificazione.Value = DBNull.Value;
					// Phase and the minute fields show 0 here, matching the FASE value a new row
					// is saved with.
					wt_Fase.Value = 0;
					wt_DescriFase.Value = DBNull.Value;
					wt_DataInizio.Value = DBNull.Value;
					wt_DataFine.Value = DBNull.Value;
					wt_Durata.Value = 0;
					wt_Residuo.Value = 0;
                    wt_FaseIniziale.SelectedValue = DBNull.Value;

					_bNew = true;
					timerUpdate.Enabled = false;
				}
				else
				{
					System.Data.DataRow dr = dt.Rows[0];
					// Only the exact text "S" counts as set, and any other stored value shows as
					// unchecked.
					wt_Avviato.Checked = dr["AVVIATO"].ToString() == "S";
					wt_ciclico.Checked = dr["CICLICO"].ToString() == "S";
					// The combo is already filled from CaricaCombo, so a new cycle id is pushed in
					// only when it differs from the current one. Passing through Guid.Empty first
					// makes sure ValueChanged fires and the start phase list is reloaded.
					if(wt_Ciclo.SelectedValue == DBNull.Value)
					{
						// Clearing the text before setting the id keeps the combo from holding a
						// stale typed value.
						wt_Ciclo.StringValue = string.Empty;
						wt_Ciclo.SelectedValue = (Guid)dr["IDCICLO"];
					}
					else
					{
						// Both sides are cast to Guid, so the combo's value member and the IDCICLO
						// column must hold Guid values.
						if((Guid)wt_Ciclo.SelectedValue != (Guid)dr["IDCICLO"])
						{
							wt_Ciclo.SelectedValue = Guid.Empty;
							wt_Ciclo.SelectedValue = (Guid)dr["IDCICLO"];
						}
					}
                    // A null start phase is shown as Guid.Empty, which matches no item in the
                    // list.
                    wt_FaseIniziale.SelectedValue = dr["FASE_INIZIALE"] == DBNull.Value ? Guid.Empty : (Guid)dr["FASE_INIZIALE"];
					if(dr["DATAPIANIFICAZIONE"] == DBNull.Value)
						wt_DataPianificazione.Value = DBNull.Value;
					else
						wt_DataPianificazione.Value = (DateTime)dr["DATAPIANIFICAZIONE"];
					// FASE must hold a number. int.Parse throws on an empty or non-numeric value.
					wt_Fase.Value = int.Parse(dr["FASE"].ToString());
					if(dr["DESCRI"] == DBNull.Value)
						wt_DescriFase.Value = DBNull.Value;
					else
						wt_DescriFase.Value = dr["DESCRI"].ToString();
					if(dr["DATA_INIZIO_FASE"] == DBNull.Value)
						wt_DataInizio.Value = DBNull.Value;
					else
						wt_DataInizio.Value = (DateTime)dr["DATA_INIZIO_FASE"];
					if(dr["DATA_FINE_FASE"] == DBNull.Value)
						wt_DataFine.Value = DBNull.Value;
					else
						wt_DataFine.Value = (DateTime)dr["DATA_FINE_FASE"];
					if(dr["DURATA"] == DBNull.Value)
						wt_Durata.Value = DBNull.Value;
					else
						wt_Durata.Value = int.Parse(dr["DURATA"].ToString());
					// Minutes left are blanked when the phase has no start time or no planned end
					// time.
					if(dr["DATA_INIZIO_FASE"] == DBNull.Value || dr["DATA_FINE_FASE"] == DBNull.Value)
						wt_Residuo.Value = DBNull.Value;
					else
					{
						// Minutes left run from the phase's planned end to now, so an overdue
						// phase gives a negative number. Example: 1 day, 2 hours and 5 minutes
						// left gives 5 + 120 + 1440 = 1565.
						TimeSpan ts = (DateTime)wt_DataFine.Value - DateTime.Now;
						wt_Residuo.Value = ts.Minutes + (ts.Hours * 60) + (ts.Days * 60 * 24);
					}
					timerUpdate.Enabled = true;
					_bNew = false;
				}
				// Stop can be pressed only for a started cycle, even though SolaLettura makes it
				// visible in every case.
				lblStop.Enabled = wt_Avviato.Checked;
				_bAvviato = wt_Avviato.Checked;
				// The inherited modified flag is cleared because the fields now match storage.
				Modificato = false;
				SolaLettura();
			}
			else

			{
				// With no connection or no device, the fields keep whatever they last showed.
				Modificato = false;
				SolaLettura();
				lblModify.Visible = false;
			}

			
		}

		#endregion
	}
	#endregion

	public partial class pnlStrumento_Ciclo : wt_panel
	{
		private void timerUpdate_Tick(object sender, System.EventArgs e)
		{
			// The timer only turns itself off on the first tick (every 100 s), so enabling it does
			// not refresh the data.
			timerUpdate.Enabled = false;
		}

		private void wt_Avviato_BeforeCheckStateChanged(object sender, CancelEventArgs e)
		{
			// Checking the started box is blocked while the device blocks the cycle. Unchecking
			// stays allowed.
			if (_bCicloBloccato && !wt_Avviato.Checked)
			{
				string sMessage = MDIMainForm.resourceMan.getString("pnlStrumento_Ciclo.CicloBloccato", "ATTENZIONE: prima di avviare un ciclo automatico è necessario impostare il parametro Aut=1 direttamente sullo strumento");
				System.Windows.Forms.MessageBox.Show(sMessage);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Opens the cycle information dialog for the selected cycle as a modal window, and the
		/// using block disposes it once it is closed. Nothing happens while no cycle is selected.
		/// </summary>
		private void lblAccedi_Click(object sender, System.EventArgs e)
		{
			if (wt_Ciclo.SelectedValue != DBNull.Value)
			{
				using (dlgInfoCiclo form = new dlgInfoCiclo())
				{
					form.Accedi((System.Guid)wt_Ciclo.SelectedValue, _conn);
					form.ShowDialog();
				}
			}

		}

		/// <summary>
		/// Asks for a Yes/No confirmation and then runs the same steps as Delete: removing the row,
		/// notifying listeners with false and reloading.
		/// </summary>
		private void lblStop_Click(object sender, System.EventArgs e)
		{

			if (_ID == Guid.Empty)
				return;

			string sMessage = MDIMainForm.resourceMan.getString("pnlCiclo_FermoCiclo", "Si desidera fermare il ciclo?");
			if (System.Windows.Forms.MessageBox.Show(sMessage, "", System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				if (_dtDispositivo.EliminaCiclo(_ID))
				{
					if (this.OnAggiornaCiclo != null) this.OnAggiornaCiclo.Invoke(_ID, false);
					SolaLettura();
					CaricaCiclo();
				}
			}


		}

		private void wt_Ciclo_ValueChanged(object sender, EventArgs e)
		{
			// The start phase list follows the selected cycle. The selection is always cleared
			// afterwards, so a caller must set the start phase after the cycle, as CaricaciClo
			// does.
			if (wt_Ciclo.SelectedValue.ToString() != string.Empty)
			{
        // Phases are bound with DESCRI as the shown text and IDFASE as the value, so the start
        // phase saved in FASE_INIZIALE is a phase id.
        wt_FaseIniziale.DisplayMember = "DESCRI".ToUpper();
        wt_FaseIniziale.ValueMember = "IDFASE".ToUpper();
        // leggo la lista delle fasi
				DBLibrary.Dati.dtCicli cicli = new DBLibrary.Dati.dtCicli(_conn);
        // SelectedValue must be a Guid in string form, or the Guid constructor throws.
        if (cicli.CaricaCiclo(new System.Guid(wt_Ciclo.SelectedValue.ToString())))
        {
          // The phase list is the FASI table from the loaded cycle's detail set. If loading fails
          // the list is emptied.
          wt_FaseIniziale.DataSource = cicli.Dettaglio.Tables["FASI"];
        }
        else 
        {
          wt_FaseIniziale.DataSource = null;
        }
			}
      wt_FaseIniziale.SelectedIndex = -1;
		}
	}
}
