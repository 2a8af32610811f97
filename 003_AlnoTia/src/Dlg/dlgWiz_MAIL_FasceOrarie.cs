using System.Data;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Finestra di dettaglio delle fasce orarie di esclusione di un destinatario mail (pnlSetup):
	/// ospita pnlWiz_MAIL_FasceOrarie.
	/// </summary>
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
