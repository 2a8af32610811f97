/*
 * Shows one cycle read-only in a fixed-size dialog. A header bar holds a caption and a close
 * label, and a detail panel fills the rest of the form. Callers pass the cycle ID and a database
 * connection to Accedi, which sets up and loads the panel, copies its description into the window
 * title and caption, then locks it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DBLibrary.Connessione;
using Infragistics.Win.Misc;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Descrizione di riepilogo per dlgInfoCiclo.
	/// </summary>
	public class dlgInfoCiclo : System.Windows.Forms.Form
	{
        /// <summary>
        /// Detail panel that loads the cycle; its connection stays null until Accedi assigns one.
        /// </summary>
        private AlnoTia.pnl.pnlCiclo_Dettaglio wt_Ciclo;
        private System.Windows.Forms.Panel pnlTabs;
        private Infragistics.Win.Misc.UltraLabel wt_Caption;
        private System.Windows.Forms.Panel wt_pnlDettaglio;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgInfoCiclo()
		{
			//
			// Necessario per il supporto di Progettazione di Windows Form
			//
			InitializeComponent();
		}

		/// <summary>
		/// Pulire le risorse in uso.
		/// </summary>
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

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInfoCiclo));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.pnlTabs = new System.Windows.Forms.Panel();
			this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Caption = new Infragistics.Win.Misc.UltraLabel();
			this.wt_pnlDettaglio = new System.Windows.Forms.Panel();
			this.wt_Ciclo = new AlnoTia.pnl.pnlCiclo_Dettaglio();
			this.pnlTabs.SuspendLayout();
			this.wt_pnlDettaglio.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTabs
			// 
			this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
			this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlTabs.Controls.Add(this.lblEsci);
			this.pnlTabs.Controls.Add(this.wt_Caption);
			this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTabs.Location = new System.Drawing.Point(0, 0);
			this.pnlTabs.Name = "pnlTabs";
			this.pnlTabs.Size = new System.Drawing.Size(788, 30);
			this.pnlTabs.TabIndex = 42;
			// 
			// lblEsci
			// 
			this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.lblEsci.Appearance = appearance1;
			this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			this.lblEsci.HotTrackAppearance = appearance2;
			this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
			this.lblEsci.Location = new System.Drawing.Point(750, 2);
			this.lblEsci.Name = "lblEsci";
			this.lblEsci.Size = new System.Drawing.Size(33, 26);
			this.lblEsci.TabIndex = 40;
			this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// wt_Caption
			// 
			this.wt_Caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.TextVAlignAsString = "Middle";
			this.wt_Caption.Appearance = appearance4;
			this.wt_Caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Caption.Location = new System.Drawing.Point(6, 4);
			this.wt_Caption.Name = "wt_Caption";
			this.wt_Caption.Size = new System.Drawing.Size(626, 22);
			this.wt_Caption.TabIndex = 25;
			this.wt_Caption.Text = "... Gestione Cicli ....";
			this.wt_Caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// wt_pnlDettaglio
			// 
			this.wt_pnlDettaglio.Controls.Add(this.wt_Ciclo);
			this.wt_pnlDettaglio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_pnlDettaglio.Location = new System.Drawing.Point(0, 30);
			this.wt_pnlDettaglio.Name = "wt_pnlDettaglio";
			this.wt_pnlDettaglio.Size = new System.Drawing.Size(788, 416);
			this.wt_pnlDettaglio.TabIndex = 43;
			// 
			// wt_Ciclo
			// 
			this.wt_Ciclo.BackColor = System.Drawing.SystemColors.ControlLight;
			this.wt_Ciclo.Connessione = null;
			this.wt_Ciclo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Ciclo.IDCiclo = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.wt_Ciclo.Location = new System.Drawing.Point(0, 0);
			this.wt_Ciclo.Modificato = false;
			this.wt_Ciclo.Name = "wt_Ciclo";
			this.wt_Ciclo.ReadOnly = false;
			this.wt_Ciclo.Size = new System.Drawing.Size(788, 416);
			this.wt_Ciclo.TabIndex = 0;
			this.wt_Ciclo.Tipo = "";
			// 
			// dlgInfoCiclo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(788, 446);
			this.Controls.Add(this.wt_pnlDettaglio);
			this.Controls.Add(this.pnlTabs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInfoCiclo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.pnlTabs.ResumeLayout(false);
			this.wt_pnlDettaglio.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        private void lblEsci_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    
		/// <summary>
		/// Carico il Ciclo e lo mostro in sola lettura
		/// </summary>
		/// <param name="IDCiclo">ID del Ciclo</param>
		/// <param name="conn">Connessione al database</param>
		public void Accedi (System.Guid IDCiclo, DBConnection conn)
        {
			// Imposto le Proprieta del Dettaglio
			wt_Ciclo.IDCiclo = IDCiclo;
			wt_Ciclo.Connessione = conn;
			wt_Ciclo.Accedi();
            // Description is read after the panel's Accedi call, so title and caption show the
            // loaded cycle.
            this.Text = wt_Ciclo.Descrizione;
            wt_Caption.Text = wt_Ciclo.Descrizione;
            // The designer leaves ReadOnly false, so only this line makes the dialog read-only.
            wt_Ciclo.ReadOnly = true;
		}
	};
};
