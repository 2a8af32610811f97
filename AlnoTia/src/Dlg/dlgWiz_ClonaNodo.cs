/*
 * Dialog that hosts pnlWiz_ClonaNodo, the wizard that clones a node; like the other wizard dialogs it closes
 * with the panel's result when the panel asks to close (dlgWiz_Pannello).
 */
using DBLibrary.Connessione;

namespace AlnoTia.Dlg
{
	public class dlgWiz_ClonaNodo : dlgWiz_Pannello
	{
		public dlgWiz_ClonaNodo(DBConnection conn, string sLingua) : this(new AlnoTia.pnl.pnlWiz_ClonaNodo(), conn, sLingua) { }

		private dlgWiz_ClonaNodo(AlnoTia.pnl.pnlWiz_ClonaNodo pnl, DBConnection conn, string sLingua) : base(pnl, () => pnl.Risultato)
		{
			pnl.SettaPanel(conn, sLingua);
			this.Text = MDIMainForm.resourceMan.getString("dlgWiz_ClonaNodo_Caption", "Clona Nodo");
		}
	}
}
