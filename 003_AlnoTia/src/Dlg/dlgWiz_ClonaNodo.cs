/*
 * Dialog that hosts pnlWiz_ClonaNodo, the wizard that clones a node. It closes on the panel's
 * Chiudi event and returns the panel's result.
 */
using System.Windows.Forms;
using DBLibrary.Connessione;

namespace AlnoTia.Dlg
{
	public class dlgWiz_ClonaNodo : System.Windows.Forms.Form
	{
		private AlnoTia.pnl.pnlWiz_ClonaNodo pnlConfig = new AlnoTia.pnl.pnlWiz_ClonaNodo();

		public dlgWiz_ClonaNodo(DBConnection conn, string sLingua)
		{
			dlgWiz_TPC_Config.Ospita(this, pnlConfig, "dlgWiz_ClonaNodo_Caption", "Clona Nodo");
			this.pnlConfig.Chiudi += delegate { this.DialogResult = pnlConfig.Risultato; Close(); };
			this.pnlConfig.SettaPanel(conn, sLingua);
		}
	}
}
