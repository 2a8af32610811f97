namespace AlnoTia.ctrl
{
	/// <summary>
	/// Etichetta dei pannelli (pnlStrumento_Ciclo, pnlStrumento_DataOra): una UltraLabel creata
	/// nel contenitore dei componenti del pannello.
	/// </summary>
	public class wt_lbl : Infragistics.Win.Misc.UltraLabel
	{
		/// <summary>
		/// Il contenitore prende in carico l'etichetta e la rilascia con il pannello.
		/// </summary>
		public wt_lbl(System.ComponentModel.IContainer container)
		{
			container.Add(this);
		}
	}
}
