/*
 * Holds a shared integer constant for database code, read through the class name.
 */
namespace DBLibrary.Connessione
{
	/// <summary>
	/// Descrizione di WTCostanti.
	/// </summary>
	public class WTCostanti
	{
		// Costanti del database.
		public const int DB_MAXNR_ATTEMPTS = 30; // Numero massimo di tentativi durante gli aggiornamenti.

		public WTCostanti()
		{
		}
	}
}
