/*
 * Caches a user table from dtUser.DaiElenco and maps a user ID to column 1 of its row. decodeUser
 * reloads the full list once on a miss and returns "?" unless exactly one row matches.
 */
using System;
using System.Data;

namespace AlnoTia.Utilities
{
	public class clsUsers
	{
		private DataTable _dtUsers;
		private DBLibrary.Connessione.DBConnection _conn;
		
		public clsUsers(DBLibrary.Connessione.DBConnection conn,bool bAll)
		{
			_conn = conn;
			RefreshContents(bAll);
		}

		public void RefreshContents(bool bAll)
		{
			DBLibrary.Dati.dtUser du = new DBLibrary.Dati.dtUser(_conn);
			_dtUsers = du.DaiElenco(bAll);
		}

		public string decodeUser(string idUser)
		{
			string sRet = "?";
			// Single quotes are doubled so the ID stays inside the quoted literal of the Select
			// filter expression.
			string sSel = "ID='" + (idUser == null ? null : idUser.Replace("'", "''")) + "'";
			DataRow[] rows  = _dtUsers.Select(sSel);
			if(rows.Length==1)
			{
				sRet = rows[0][1].ToString();
			}
			if(rows.Length==0) // utente non trovato: richiede aggiornamento elenco utenti
			{
				RefreshContents(true);
				DataRow[] rows2  = _dtUsers.Select(sSel);
				if(rows2.Length==1)
				{
					sRet = rows2[0][1].ToString();
				}

			}	
			return sRet;
		}

		public System.Data.DataTable ElencoUtenti
		{
			get{return _dtUsers;}
		}

	}
}
