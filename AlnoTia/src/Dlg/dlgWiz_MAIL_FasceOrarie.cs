/*
 * Dialog that hosts pnlWiz_MAIL_FasceOrarie, the excluded time bands of a mail recipient (pnlSetup);
 * like the other wizard dialogs it closes with the panel's result when the panel asks to close
 * (dlgWiz_Pannello).
 */
using System.Data;

namespace AlnoTia.Dlg
{
	public class dlgWiz_MAIL_FasceOrarie : dlgWiz_Pannello
	{
		private readonly AlnoTia.pnl.pnlWiz_MAIL_FasceOrarie pnlConfig;

		public dlgWiz_MAIL_FasceOrarie() : this(new AlnoTia.pnl.pnlWiz_MAIL_FasceOrarie())
		{
		}

		private dlgWiz_MAIL_FasceOrarie(AlnoTia.pnl.pnlWiz_MAIL_FasceOrarie pnl) : base(pnl, () => pnl.Risultato)
		{
			pnlConfig = pnl;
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
	}
}
