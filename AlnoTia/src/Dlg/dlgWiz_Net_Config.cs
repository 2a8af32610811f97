/*
 * Hosts a network configuration wizard panel that fills the whole form. The constructor hands the
 * panel its node data, connection string, language and timeout. When the panel raises Chiudi, the
 * dialog takes the panel's Risultato as its own DialogResult and closes, so a ShowDialog caller
 * receives the panel's outcome.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using DBLibrary.Connessione;
using PeltaDex;

namespace AlnoTia.Dlg
{
	public class dlgWiz_Net_Config : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private AlnoTia.pnl.pnlNet_wizConfig pnlConfig;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlConfig = new AlnoTia.pnl.pnlNet_wizConfig();
			this.SuspendLayout();
			// 
			// pnlConfig
			// 
			this.pnlConfig.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.pnlConfig.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlConfig.Location = new System.Drawing.Point(0, 0);
			this.pnlConfig.Modificato = false;
			this.pnlConfig.Name = "pnlConfig";
			this.pnlConfig.Size = new System.Drawing.Size(836, 602);
			this.pnlConfig.TabIndex = 0;
			this.pnlConfig.Tipo = "";
			this.pnlConfig.Chiudi += new AlnoTia.pnl.wt_panel.ChiudiEvent(this.pnlTPC_wizConfig1_Chiudi);
			// 
			// dlgWiz_Net_Config
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(836, 602);
			this.ControlBox = false;
			this.Controls.Add(this.pnlConfig);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "dlgWiz_Net_Config";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "(...)";
			this.ResumeLayout(false);

		}
		#endregion

		public dlgWiz_Net_Config(Guid sID, string sNomeNodo, DBConnection conn, string sLingua, int iTimeout)
		{
			InitializeComponent();
			// The cast throws InvalidCastException unless conn is a WTConnection. A null conn
			// fails when connectionString is read.
			this.pnlConfig.SettaPanel(sID, sNomeNodo, ((WTConnection)conn).connectionString, sLingua, iTimeout);
			this.Text = MDIMainForm.resourceMan.getString("pnlNodo_TAB_ReteStrumenti", "Rete Strumenti");
		}

		private void pnlTPC_wizConfig1_Chiudi()
		{
			// DialogResult is set before Close so the modal caller sees the panel's result rather
			// than the default.
			this.DialogResult = this.pnlConfig.Risultato;
			this.Close();
		}
	}
}
