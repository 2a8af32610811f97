/*
 * Dialog that hosts pnlTPC_wizConfig, the Total Panel Control configuration. It closes on the
 * panel's Chiudi event and returns the panel's result (OK when the configuration was saved).
 * Ospita lays out a wizard panel in its dialog the same way for dlgWiz_ClonaNodo.
 */
using System.Drawing;
using System.Windows.Forms;
using DBLibrary.Connessione;

namespace AlnoTia.Dlg
{
	public class dlgWiz_TPC_Config : System.Windows.Forms.Form
	{
		private AlnoTia.pnl.pnlTPC_wizConfig pnlConfig = new AlnoTia.pnl.pnlTPC_wizConfig();

		public dlgWiz_TPC_Config(DBConnection conn, string sLingua)
		{
			Ospita(this, pnlConfig, "dlgWiz_TPC_Config_Caption", "Configurazione Total Panel Control");
			this.pnlConfig.Chiudi += new AlnoTia.pnl.wt_panel.ChiudiEvent(this.pnlConfig_Chiudi);
			this.pnlConfig.SettaPanel(conn, sLingua);
		}

		private void pnlConfig_Chiudi()
		{
			this.DialogResult = pnlConfig.Risultato;
			Close();
		}

		internal static void Ospita(Form dlg, AlnoTia.pnl.wt_panel pnl, string sCaptionKey, string sCaption)
		{
			pnl.Dock = DockStyle.Fill;
			dlg.ClientSize = new Size(903, 602);
			dlg.Controls.Add(pnl);
			dlg.ControlBox = false;
			dlg.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			dlg.ShowIcon = false;
			dlg.ShowInTaskbar = false;
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.Text = MDIMainForm.resourceMan.getString(sCaptionKey, sCaption);
		}
	}
}
