/*
 * Dialog that hosts pnlTPC_wizConfig, the Total Panel Control configuration (OK when saved); like the other wizard dialogs it closes
 * with the panel's result when the panel asks to close (dlgWiz_Pannello).
 */
using DBLibrary.Connessione;

namespace AlnoTia.Dlg
{
	public class dlgWiz_TPC_Config : dlgWiz_Pannello
	{
		public dlgWiz_TPC_Config(DBConnection conn, string sLingua) : this(new AlnoTia.pnl.pnlTPC_wizConfig(), conn, sLingua) { }

		private dlgWiz_TPC_Config(AlnoTia.pnl.pnlTPC_wizConfig pnl, DBConnection conn, string sLingua) : base(pnl, () => pnl.Risultato)
		{
			pnl.SettaPanel(conn, sLingua);
			this.Text = MDIMainForm.resourceMan.getString("dlgWiz_TPC_Config_Caption", "Configurazione Total Panel Control");
		}
	}
}
