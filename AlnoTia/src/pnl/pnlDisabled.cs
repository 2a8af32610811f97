namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello dello strumento disabilitato: come pnlNoLink, con il proprio tipo e la propria scritta.
	/// </summary>
	public class pnlDisabled : pnlNoLink
	{
		public pnlDisabled()
		{
			this.Tipo = "DISABLED";
			this.Controls["ultraLabel1"].Text = "DISABILITATO";
		}
	}
}
