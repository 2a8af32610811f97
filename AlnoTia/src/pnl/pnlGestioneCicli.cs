/*
 * A cycle-management screen that switches between a list panel and a detail panel, driven by a
 * four-value state field. The host sets a DBConnection through Connessione and then calls Accedi,
 * which loads the list and shows it. The toolbar labels' click handlers pass that connection to
 * the child controls, call their operations and move the state. After each state change,
 * SettaComandi shows the toolbar labels that fit the new state. The child controls do the loading,
 * editing, saving and deleting; this class only routes commands and decides which panel and
 * buttons are visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DBLibrary.Connessione;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlGestioneCicli.
	/// </summary>
	public class pnlGestioneCicli : AlnoTia.pnl.wt_panel
	{
		/// <summary>
		/// Stays null until the Connessione setter runs. Accedi and lblNuovo_Click hand it to the
		/// children as it is, null included.
		/// </summary>
		DBLibrary.Connessione.DBConnection _conn;

		/// <summary>
		/// The values start at 1, so default(0) is not a valid state. This is why _statoCorrente is
		/// given an explicit initial value.
		/// </summary>
		enum StatoGestioneCicli
		{
			Elenco=1,
			NuovoCiclo,
			LeggiCiclo,
			ModificaCiclo
		}

		private System.Windows.Forms.Panel pnlElenco;
		private AlnoTia.pnl.pnlCiclo_Elenco wt_Elenco;

		private System.Windows.Forms.Panel pnlDettaglio;
		private AlnoTia.pnl.pnlCiclo_Dettaglio wt_Dettaglio;
		private System.Windows.Forms.ToolTip toolTipPanel;
		private System.Windows.Forms.Panel pnlTabs;
		private Infragistics.Win.Misc.UltraLabel wt_Caption;
		private Infragistics.Win.Misc.UltraLabel lblSave;
		private Infragistics.Win.Misc.UltraLabel lblElimina;
		private Infragistics.Win.Misc.UltraLabel lblUndo;
		private Infragistics.Win.Misc.UltraLabel lblEsci;
		private Infragistics.Win.Misc.UltraLabel lblModify;
		private Infragistics.Win.Misc.UltraLabel lblNuovo;
		private Infragistics.Win.Misc.UltraLabel lblAccedi;

		/// <summary>
		/// SettaComandi is not called from the constructor, so the designer's Visible flags decide
		/// the toolbar until Accedi first runs and applies this Elenco state.
		/// </summary>
		private StatoGestioneCicli _statoCorrente=StatoGestioneCicli.Elenco;
		private System.ComponentModel.IContainer components;

		public pnlGestioneCicli()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Only components created on this container, such as toolTipPanel, are released
				// here, and only when disposing is true.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlGestioneCicli));
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			this.pnlElenco = new System.Windows.Forms.Panel();
			this.wt_Elenco = new AlnoTia.pnl.pnlCiclo_Elenco();
			this.pnlDettaglio = new System.Windows.Forms.Panel();
			this.wt_Dettaglio = new AlnoTia.pnl.pnlCiclo_Dettaglio();
			this.toolTipPanel = new System.Windows.Forms.ToolTip(this.components);
			this.pnlTabs = new System.Windows.Forms.Panel();
			this.lblAccedi = new Infragistics.Win.Misc.UltraLabel();
			this.lblModify = new Infragistics.Win.Misc.UltraLabel();
			this.lblSave = new Infragistics.Win.Misc.UltraLabel();
			this.lblNuovo = new Infragistics.Win.Misc.UltraLabel();
			this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
			this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Caption = new Infragistics.Win.Misc.UltraLabel();
			this.lblElimina = new Infragistics.Win.Misc.UltraLabel();
			this.pnlElenco.SuspendLayout();
			this.pnlDettaglio.SuspendLayout();
			this.pnlTabs.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlElenco
			// 
			this.pnlElenco.Controls.Add(this.wt_Elenco);
			this.pnlElenco.Location = new System.Drawing.Point(38, 74);
			this.pnlElenco.Name = "pnlElenco";
			this.pnlElenco.Size = new System.Drawing.Size(200, 100);
			this.pnlElenco.TabIndex = 42;
			this.pnlElenco.Visible = false;
			// 
			// wt_Elenco
			// 
			this.wt_Elenco.BackColor = System.Drawing.SystemColors.ControlLight;
			this.wt_Elenco.Connessione = null;
			this.wt_Elenco.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Elenco.ForeColor = System.Drawing.SystemColors.ControlText;
			this.wt_Elenco.Location = new System.Drawing.Point(0, 0);
			this.wt_Elenco.Modificato = false;
			this.wt_Elenco.Name = "wt_Elenco";
			this.wt_Elenco.Size = new System.Drawing.Size(200, 100);
			this.wt_Elenco.TabIndex = 0;
			this.wt_Elenco.Tipo = "";
			// 
			// pnlDettaglio
			// 
			this.pnlDettaglio.Controls.Add(this.wt_Dettaglio);
			this.pnlDettaglio.Location = new System.Drawing.Point(208, 78);
			this.pnlDettaglio.Name = "pnlDettaglio";
			this.pnlDettaglio.Size = new System.Drawing.Size(711, 234);
			this.pnlDettaglio.TabIndex = 44;
			this.pnlDettaglio.Visible = false;
			// 
			// wt_Dettaglio
			// 
			this.wt_Dettaglio.BackColor = System.Drawing.SystemColors.ControlLight;
			this.wt_Dettaglio.Connessione = null;
			this.wt_Dettaglio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Dettaglio.IDCiclo = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.wt_Dettaglio.Location = new System.Drawing.Point(0, 0);
			this.wt_Dettaglio.Modificato = false;
			this.wt_Dettaglio.Name = "wt_Dettaglio";
			this.wt_Dettaglio.ReadOnly = false;
			this.wt_Dettaglio.Size = new System.Drawing.Size(711, 234);
			this.wt_Dettaglio.TabIndex = 45;
			this.wt_Dettaglio.Tipo = "";
			// 
			// pnlTabs
			// 
			this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlTabs.Controls.Add(this.lblAccedi);
			this.pnlTabs.Controls.Add(this.lblModify);
			this.pnlTabs.Controls.Add(this.lblSave);
			this.pnlTabs.Controls.Add(this.lblNuovo);
			this.pnlTabs.Controls.Add(this.lblUndo);
			this.pnlTabs.Controls.Add(this.lblEsci);
			this.pnlTabs.Controls.Add(this.wt_Caption);
			this.pnlTabs.Controls.Add(this.lblElimina);
			this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTabs.Location = new System.Drawing.Point(0, 0);
			this.pnlTabs.Name = "pnlTabs";
			this.pnlTabs.Size = new System.Drawing.Size(1027, 30);
			this.pnlTabs.TabIndex = 41;
			// 
			// lblAccedi
			// 
			this.lblAccedi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
			this.lblAccedi.Appearance = appearance16;
			this.lblAccedi.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
			this.lblAccedi.HotTrackAppearance = appearance17;
			this.lblAccedi.ImageSize = new System.Drawing.Size(33, 26);
			this.lblAccedi.Location = new System.Drawing.Point(953, 2);
			this.lblAccedi.Name = "lblAccedi";
			this.lblAccedi.Size = new System.Drawing.Size(36, 26);
			this.lblAccedi.TabIndex = 95;
			this.lblAccedi.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblAccedi.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblAccedi.Click += new System.EventHandler(this.lblAccedi_Click);
			// 
			// lblModify
			// 
			this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
			this.lblModify.Appearance = appearance18;
			this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance19.Image = ((object)(resources.GetObject("appearance19.Image")));
			this.lblModify.HotTrackAppearance = appearance19;
			this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
			this.lblModify.Location = new System.Drawing.Point(953, 2);
			this.lblModify.Name = "lblModify";
			this.lblModify.Size = new System.Drawing.Size(36, 26);
			this.lblModify.TabIndex = 96;
			this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
			// 
			// lblSave
			// 
			this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
			this.lblSave.Appearance = appearance20;
			this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
			this.lblSave.HotTrackAppearance = appearance21;
			this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
			this.lblSave.Location = new System.Drawing.Point(953, 2);
			this.lblSave.Name = "lblSave";
			this.lblSave.Size = new System.Drawing.Size(36, 26);
			this.lblSave.TabIndex = 42;
			this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblSave.Visible = false;
			this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
			// 
			// lblNuovo
			// 
			this.lblNuovo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance22.Image = ((object)(resources.GetObject("appearance22.Image")));
			this.lblNuovo.Appearance = appearance22;
			this.lblNuovo.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
			this.lblNuovo.HotTrackAppearance = appearance23;
			this.lblNuovo.ImageSize = new System.Drawing.Size(33, 26);
			this.lblNuovo.Location = new System.Drawing.Point(914, 2);
			this.lblNuovo.Name = "lblNuovo";
			this.lblNuovo.Size = new System.Drawing.Size(36, 26);
			this.lblNuovo.TabIndex = 40;
			this.lblNuovo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblNuovo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblNuovo.Visible = false;
			this.lblNuovo.Click += new System.EventHandler(this.lblNuovo_Click);
			// 
			// lblUndo
			// 
			this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance24.Image = ((object)(resources.GetObject("appearance24.Image")));
			this.lblUndo.Appearance = appearance24;
			this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
			this.lblUndo.HotTrackAppearance = appearance25;
			this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
			this.lblUndo.Location = new System.Drawing.Point(914, 2);
			this.lblUndo.Name = "lblUndo";
			this.lblUndo.Size = new System.Drawing.Size(36, 26);
			this.lblUndo.TabIndex = 40;
			this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblUndo.Visible = false;
			this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
			// 
			// lblEsci
			// 
			this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
			this.lblEsci.Appearance = appearance26;
			this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
			this.lblEsci.HotTrackAppearance = appearance27;
			this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
			this.lblEsci.Location = new System.Drawing.Point(991, 2);
			this.lblEsci.Name = "lblEsci";
			this.lblEsci.Size = new System.Drawing.Size(33, 26);
			this.lblEsci.TabIndex = 39;
			this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// wt_Caption
			// 
			this.wt_Caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance28.ForeColor = System.Drawing.Color.White;
			appearance28.TextVAlignAsString = "Middle";
			this.wt_Caption.Appearance = appearance28;
			this.wt_Caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Caption.Location = new System.Drawing.Point(6, 4);
			this.wt_Caption.Name = "wt_Caption";
			this.wt_Caption.Size = new System.Drawing.Size(845, 22);
			this.wt_Caption.TabIndex = 25;
			this.wt_Caption.Text = "... Gestione Cicli ....";
			this.wt_Caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// lblElimina
			// 
			this.lblElimina.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
			this.lblElimina.Appearance = appearance29;
			this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance30.Image = ((object)(resources.GetObject("appearance30.Image")));
			this.lblElimina.HotTrackAppearance = appearance30;
			this.lblElimina.ImageSize = new System.Drawing.Size(33, 26);
			this.lblElimina.Location = new System.Drawing.Point(877, 2);
			this.lblElimina.Name = "lblElimina";
			this.lblElimina.Size = new System.Drawing.Size(36, 26);
			this.lblElimina.TabIndex = 41;
			this.lblElimina.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblElimina.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblElimina.Visible = false;
			this.lblElimina.Click += new System.EventHandler(this.lblElimina_Click);
			// 
			// pnlGestioneCicli
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.Controls.Add(this.pnlDettaglio);
			this.Controls.Add(this.pnlElenco);
			this.Controls.Add(this.pnlTabs);
			this.Name = "pnlGestioneCicli";
			this.Size = new System.Drawing.Size(1027, 450);
			this.pnlElenco.ResumeLayout(false);
			this.pnlDettaglio.ResumeLayout(false);
			this.pnlTabs.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Proprietà


		public DBLibrary.Connessione.DBConnection Connessione
		{
			set{_conn=value;}
			get{return _conn;}
		}

		/// <summary>
		/// This always returns true. Both panels are hidden while the list reloads, and the list is
		/// made visible only after the toolbar and captions are set.
		/// </summary>
		public bool Accedi()
		{
			bool risultato=true;
			this.pnlDettaglio.Visible =false;
			this.pnlElenco.Visible =false;

			// The list is given the current connection on every call, so a connection replaced
			// through Connessione reaches it on the next Accedi.
			this.wt_Elenco.Connessione=_conn;
			wt_Elenco.CaricaElenco(false);
			// Docking to Fill replaces the designer's fixed location and size, so the list covers
			// the area below the docked toolbar.
			this.pnlElenco.Dock=DockStyle.Fill;

			_statoCorrente=StatoGestioneCicli.Elenco;
			SettaComandi();

			// Reloads the tooltips and the caption from resources on every call. The caption text
			// also serves as the title of the warning in lblAccedi_Click.
			SettaPanel();

			this.pnlElenco.Visible =true;
			return risultato;
		}
		#endregion

		#region Gestione Comandi

		/// <summary>
		/// Both panels are hidden before the detail is reset. The detail is shown only once it
		/// holds the new empty cycle and the toolbar matches NuovoCiclo.
		/// </summary>
		private void lblNuovo_Click(object sender, System.EventArgs e)
		{
			this.pnlDettaglio.Visible =false;
			this.pnlElenco.Visible =false;

			// Unlike lblAccedi_Click, this path always reassigns the connection before calling
			// Nuovo.
			this.wt_Dettaglio.Connessione=_conn;
			wt_Dettaglio.Nuovo();
			this.pnlDettaglio.Dock=DockStyle.Fill;

			_statoCorrente=StatoGestioneCicli.NuovoCiclo;
			SettaComandi();


			this.pnlDettaglio.Visible =true;

		}

		/// <summary>
		/// Guid.Empty means no row is selected in the list. In that case the user gets a warning
		/// and the state stays Elenco.
		/// </summary>
		private void lblAccedi_Click(object sender, System.EventArgs e)
		{
			// CompareTo returns 0 only for equal Guids, so this branch runs only when some cycle
			// id other than Guid.Empty is selected.
			if(wt_Elenco.CicloSelezionato.CompareTo(Guid.Empty)!=0)
			{
				// The selected id is copied into the detail before its Accedi call runs, so that
				// call already sees the chosen cycle.
				wt_Dettaglio.IDCiclo=wt_Elenco.CicloSelezionato;
				// The connection is passed only the first time. Later opens reuse whatever the
				// detail already holds.
				if (wt_Dettaglio.Connessione==null) wt_Dettaglio.Connessione=_conn;
				
				wt_Dettaglio.Accedi();

				// The detail is made visible before the list is hidden, and both happen before the
				// toolbar switches to LeggiCiclo.
				this.pnlDettaglio.Dock=DockStyle.Fill;
				this.pnlDettaglio.Visible =true;
				this.pnlElenco.Visible =false;

				_statoCorrente=StatoGestioneCicli.LeggiCiclo;
				SettaComandi();
			}
			else
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlGestioneCicli_SelezionaCiclo","Attenzione: occorre selezionare il ciclo da aprire!"), this.wt_Caption.Text,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// The state changes only when the detail agrees to enter edit mode. On false the toolbar
		/// stays as it is.
		/// </summary>
		private void lblModify_Click(object sender, System.EventArgs e)
		{
			if(wt_Dettaglio.Modifica())
			{
				_statoCorrente=StatoGestioneCicli.ModificaCiclo;
				SettaComandi();
			}
		}

		/// <summary>
		/// Exiting while creating or editing asks only when the detail reports changes. Answering
		/// Yes does not save: it shows a reminder and returns, so the user must press Save and then
		/// exit again. Answering No closes the panel and the pending changes are not saved here.
		/// </summary>
		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			// Only NuovoCiclo and ModificaCiclo can hold pending edits. From Elenco or LeggiCiclo,
			// ChiudiPanel runs without any question.
			if(_statoCorrente==StatoGestioneCicli.ModificaCiclo || _statoCorrente==StatoGestioneCicli.NuovoCiclo)
			{
				if(Verifica())
				{
					if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlGestioneCicli_SaveQuestion","Attenzione: vuoi salvare l'informazione?"), "",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
					{
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlGestioneCicli_SaveInfo","Attenzione: prima di continuare effettuare l'operazione di salvataggio"), "",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
					this.ChiudiPanel();
				}
				else
				{
					this.ChiudiPanel();
				}
			}
			else
			{
				this.ChiudiPanel();
			}
		}

		/// <summary>
		/// After a successful undo the cycle is shown read-only again, whether it was new or being
		/// edited.
		/// </summary>
		private void lblUndo_Click(object sender, System.EventArgs e)
		{
			// When Undo returns false, the state and the toolbar stay as they are, and Save and
			// Undo remain visible.
			if(wt_Dettaglio.Undo())
			{
				_statoCorrente=StatoGestioneCicli.LeggiCiclo;
				SettaComandi();
			}
		}

		/// <summary>
		/// A successful delete goes back through Accedi. That reloads the list and returns to the
		/// Elenco state, so the deleted cycle no longer appears as open.
		/// </summary>
		private void lblElimina_Click(object sender, System.EventArgs e)
		{
			// When Elimina returns false, nothing here changes, and the screen stays in
			// ModificaCiclo with the same buttons.
			if(wt_Dettaglio.Elimina())
			{
				Accedi();
			}
		}

		/// <summary>
		/// Saving leaves the state unchanged, so Save and Undo stay visible after it.
		/// </summary>
		private void lblSave_Click(object sender, System.EventArgs e)
		{
			// No state change follows. After a new cycle is saved, the screen stays in NuovoCiclo,
			// and Elimina stays hidden because SettaComandi shows it only in ModificaCiclo.
			wt_Dettaglio.Salva();
		}

		#endregion

		#region Gestione Pannello

		/// <summary>
		/// In this class only Accedi calls it, so the tooltips stay unset and the caption keeps its
		/// designer text until the first Accedi.
		/// </summary>
		private void SettaPanel()
		{
			toolTipPanel.SetToolTip(this.lblAccedi, MDIMainForm.resourceMan.getString("ToolTip_Accedi","Accedi"));
			toolTipPanel.SetToolTip(this.lblElimina, MDIMainForm.resourceMan.getString("ToolTip_Elimina","Elimina"));
			toolTipPanel.SetToolTip(this.lblEsci, MDIMainForm.resourceMan.getString("ToolTip_Esci","Esci"));
			toolTipPanel.SetToolTip(this.lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica","Modifica"));
			toolTipPanel.SetToolTip(this.lblNuovo, MDIMainForm.resourceMan.getString("ToolTip_Nuovo","Nuovo"));
			toolTipPanel.SetToolTip(this.lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva","Salva"));
			toolTipPanel.SetToolTip(this.lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla","Annulla"));
			this.wt_Caption.Text=MDIMainForm.resourceMan.getString("pnlGestioneCicli_Titolo","Gestione cicli ... ");
		}

		#endregion

		#region Gestione Comandi

		/// <summary>
		/// Save, Accedi and Modify sit at the same spot (953,2), and Nuovo and Undo share (914,2).
		/// Each state must make at most one button of each group visible, or they would overlap.
		/// Keep this in mind when adding a state or a button.
		/// </summary>
		private void SettaComandi()
		{
			// Worked case: in LeggiCiclo, Modify is the only label shown at (953,2) and nothing is
			// shown at (914,2). In NuovoCiclo, Save and Undo fill those two spots. Esci is visible
			// in every state. No default branch exists, so a value outside the four states leaves
			// every label as it was.
			switch(_statoCorrente)
			{
				case StatoGestioneCicli.Elenco:
					this.lblAccedi.Visible=true;
					this.lblElimina.Visible=false;
					this.lblEsci.Visible=true;
					this.lblModify.Visible=false;
					this.lblNuovo.Visible=true;
					this.lblSave.Visible=false;
					this.lblUndo.Visible=false;
					break;
				case StatoGestioneCicli.LeggiCiclo:
					this.lblAccedi.Visible=false;
					this.lblElimina.Visible=false;
					this.lblEsci.Visible=true;
					this.lblModify.Visible=true;
					this.lblNuovo.Visible=false;
					this.lblSave.Visible=false;
					this.lblUndo.Visible=false;
					break;
				case StatoGestioneCicli.ModificaCiclo:
					this.lblAccedi.Visible=false;
					this.lblElimina.Visible=true;
					this.lblEsci.Visible=true;
					this.lblModify.Visible=false;
					this.lblNuovo.Visible=false;
					this.lblSave.Visible=true;
					this.lblUndo.Visible=true;
					break;
				case StatoGestioneCicli.NuovoCiclo:
					this.lblAccedi.Visible=false;
					this.lblElimina.Visible=false;
					this.lblEsci.Visible=true;
					this.lblModify.Visible=false;
					this.lblNuovo.Visible=false;
					this.lblSave.Visible=true;
					this.lblUndo.Visible=true;
					break;
			}
		}


		#endregion


		/// <summary>
		/// Unsaved changes are judged only by the detail's Modificato flag. Edits in the list are
		/// not considered.
		/// </summary>
		private bool Verifica()
		{
			// Only lblEsci_Click uses this, and only in NuovoCiclo or ModificaCiclo, to decide
			// whether to ask before closing.
			return wt_Dettaglio.Modificato;
		}
	}
}
