using System.Data;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Finestra di scelta dei dispositivi associati a un destinatario delle mail HACCP (pnlSetup):
	/// ospita pnlWiz_HACCPMAIL_Device e ne restituisce il risultato.
	/// </summary>
	public class dlgWiz_HACCPMAIL_Device : System.Windows.Forms.Form
	{
		private AlnoTia.pnl.pnlWiz_HACCPMAIL_Device pnlConfig;

		public dlgWiz_HACCPMAIL_Device()
		{
			this.pnlConfig = new AlnoTia.pnl.pnlWiz_HACCPMAIL_Device();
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

		public DataTable DispositiviAssociati
		{
			set { this.pnlConfig.DispositiviAssociati = value; }
		}

		public DataTable ElencoDispositivi
		{
			set { this.pnlConfig.ElencoDispositivi = value; }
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
