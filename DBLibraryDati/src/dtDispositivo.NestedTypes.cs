/*
 * Defines device clone modes numbered from 1: refresh 1, log 2, singlerefresh 3, and the variable
 * types, whose values are the characters stored in TIPO.
 */
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	public partial class dtDispositivo
	{
		public partial class InfoNewInstrument
		{
			public InfoNewInstrument ()
			{
			}
		}

		public enum CLONE_TYPE
		{
			refresh = 1,
			log,
			singlerefresh
		}

		/// <summary>
		/// Tipo delle variabili (colonna TIPO dei dettagli): il valore e' il carattere salvato.
		/// </summary>
		public enum TIPO_VARIABILE
		{
			MISURA = 'M',
			PARAMETRO = 'P',
			ALLARME = 'A',
			DI = 'I',
			DO = 'O'
		}
	}
}
