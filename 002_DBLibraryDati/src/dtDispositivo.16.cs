/*
 * Defines device clone modes numbered from 1: refresh 1, log 2, singlerefresh 3.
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
	}
}
