namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello dello strumento in Error Mode: come pnlNoLink, con il proprio tipo e la propria scritta.
	/// </summary>
	public class pnlErrorMode : pnlNoLink
	{
		public pnlErrorMode()
		{
			this.Tipo = "ERRORMODE";
			this.Controls["ultraLabel1"].Text = "ERROR MODE";
		}
	}
}
