/*
 * Shows one configuration panel that fills the dialog and returns the panel's result. The
 * constructor passes the connection, language and map id to the panel. The panel's close event
 * then closes the dialog; with the control box hidden, closing is normally driven from the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using DBLibrary.Connessione;
using System.Drawing.Drawing2D;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Summary description for dlgWiz_Sinottico_Config.
	/// </summary>
	public class dlgWiz_Sinottico_Config : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private AlnoTia.pnl.pnlSinottico_wizConfig pnlConfig;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlConfig = new AlnoTia.pnl.pnlSinottico_wizConfig();
			this.SuspendLayout();
			// 
			// pnlConfig
			// 
			this.pnlConfig.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.pnlConfig.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlConfig.IDMap = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.pnlConfig.Location = new System.Drawing.Point(0, 0);
			this.pnlConfig.Modificato = false;
			this.pnlConfig.Name = "pnlConfig";
			this.pnlConfig.Size = new System.Drawing.Size(903, 602);
			this.pnlConfig.TabIndex = 0;
			this.pnlConfig.Tipo = "";
			this.pnlConfig.Chiudi += new AlnoTia.pnl.wt_panel.ChiudiEvent(this.pnlTPC_wizConfig1_Chiudi);
			// 
			// dlgWiz_Sinottico_Config
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(903, 602);
			this.ControlBox = false;
			this.Controls.Add(this.pnlConfig);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "dlgWiz_Sinottico_Config";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "(...)";
			this.ResumeLayout(false);

		}
		#endregion

		public dlgWiz_Sinottico_Config(DBConnection conn, string sLingua, System.Guid idmap)
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates pnlConfig; calling it earlier would
			// hit a null field.
			pnlConfig.SettaPanel(conn, sLingua, idmap);
			this.Text = MDIMainForm.resourceMan.getString("dlgWiz_Sinottico_Config_Caption", "Configurazione Sinottico");
		}

		private void pnlTPC_wizConfig1_Chiudi()
		{
			// Copying the panel's result before Close lets a ShowDialog caller read the panel's
			// outcome as the dialog's return value.
			this.DialogResult = pnlConfig.Risultato;
			Close();
		}

	}
}
