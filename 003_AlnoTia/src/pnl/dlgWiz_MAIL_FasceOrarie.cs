using System.Data;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Finestra di dettaglio delle fasce orarie di esclusione di un destinatario mail (pnlSetup):
	/// ospita pnlWiz_MAIL_FasceOrarie e ne restituisce il risultato.
	/// </summary>
	public class dlgWiz_MAIL_FasceOrarie : System.Windows.Forms.Form
	{
		private AlnoTia.pnl.pnlWiz_MAIL_FasceOrarie pnlConfig;

		public dlgWiz_MAIL_FasceOrarie()
		{
			this.pnlConfig = new AlnoTia.pnl.pnlWiz_MAIL_FasceOrarie();
			this.pnlConfig.Dock = DockStyle.Fill;
			this.pnlConfig.Chiudi += new AlnoTia.pnl.wt_panel.ChiudiEvent(this.pnlConfig_Chiudi);
			this.ClientSize = this.pnlConfig.Size;
			this.Controls.Add(this.pnlConfig);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		public DataRow Destinatario
		{
			set { this.pnlConfig.Destinatario = value; }
		}

		public DataTable FasceOrarie
		{
			set { this.pnlConfig.FasceOrarie = value; }
		}

		public bool SettaPanel()
		{
			return this.pnlConfig.SettaPanel();
		}

		private void pnlConfig_Chiudi()
		{
			// Prima di Close, così ShowDialog restituisce il risultato del pannello.
			this.DialogResult = this.pnlConfig.Risultato;
			this.Close();
		}
	}
}
