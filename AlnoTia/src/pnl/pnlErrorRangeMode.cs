namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello dello strumento con misura fuori range (Error Range Mode): come pnlNoLink, con il proprio tipo e la propria scritta.
	/// </summary>
	public class pnlErrorRangeMode : pnlNoLink
	{
		public pnlErrorRangeMode()
		{
			this.Tipo = "ERRORRANGEMODE";
			this.Controls["ultraLabel1"].Text = "ERROR RANGE";
		}
	}
}
