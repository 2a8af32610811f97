/*
 * Reads the company master record from AZIENDA into a dataset table named ELENCO and writes it
 * back. Accedi loads the table once, on a connection it opens and closes itself, and later calls
 * return the cached table. Salva then saves the first row of that table, replacing the whole
 * AZIENDA contents. Inside one transaction it deletes every row and, if the cached table has a
 * row, inserts it again, retrying after a deadlock.
 */
using System.Data;
using System.Threading;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	public class dtAzienda 
	{
		#region Query
		private const string SEL_GENERALE = @"SELECT * FROM AZIENDA ";
		private const string INSERT = "INSERT INTO AZIENDA (NOME, INDIRIZZO, CAP, CITTA, PROVINCIA, NAZIONE) " +
									  "VALUES ";
		private const string DELETE = @"DELETE FROM AZIENDA";

		public const string AZI_NOME = "NOME";
		public const string AZI_IND = "INDIRIZZO";
		public const string AZI_CAP = "CAP";
		public const string AZI_CITTA = "CITTA";
		public const string AZI_PROV = "PROVINCIA";
		public const string AZI_NAZ = "NAZIONE";
		#endregion

		#region Constant
		private const string AZI_TAB_ELENCO = "ELENCO";
		#endregion

		#region Variables
		private DBConnection _conn;
		/// <summary>
		/// Holds the ELENCO table between Accedi and Salva; Azienda returns null until Accedi
		/// succeeds.
		/// </summary>
		private DataSet		_ds = new DataSet();
		#endregion

		#region Construction
		public dtAzienda()
		{
		}

		public dtAzienda(DBConnection conn)
		{
			this._conn = conn;
		}
		#endregion

		#region Properties
		public DBConnection Connection
		{
			get { return this._conn; }
			set { this._conn = value; }
		}
		public DataTable Azienda
		{
			get 
			{ 
				if(_ds.Tables.Contains(AZI_TAB_ELENCO))
					return this._ds.Tables[AZI_TAB_ELENCO]; 

				return null;
			}
		}
		#endregion

		#region Public methods
		public DataTable Accedi()
		{
			if(_conn == null)
				return null;

			// The table is read only once per instance. Nothing in this class removes it, so later
			// calls return the cached copy.
			if(!this._ds.Tables.Contains(AZI_TAB_ELENCO))
			{
				WTConnection conn = null;
				WTDataAdapter da = null;

				try
				{
					conn = new WTConnection(_conn.connectionString);

					if(conn.State != ConnectionState.Open)
						conn.Open();

					// A connection left Broken after Open is reset by closing and opening it
					// again.
					if(conn.State ==	ConnectionState.Broken)
					{
						conn.Close();
						conn.Open();
					}

					da = new WTDataAdapter(SEL_GENERALE, conn);
					da.Fill(this._ds, AZI_TAB_ELENCO);
				}
				catch
				{
					if (da != null)
					{
						da.Dispose();
						da = null;
					}

					if(conn != null)
					{
						conn.Close();
						conn.Dispose();
						conn = null;
					}

					// The caller gets null; finally still runs but finds da and conn already null.
					return null;
				}
				finally
				{
					if (da != null)
					{
						da.Dispose();
						da = null;
					}

					if(conn != null)
					{
						conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
			}

			return this._ds.Tables[AZI_TAB_ELENCO];
		}
		/// <summary>
		/// Returns true only when a transaction commits. Expects Accedi to have loaded ELENCO. Only
		/// row 0 is written, with every column sent as VarChar of 255.
		/// </summary>
		public bool Salva()
		{
			bool ret = true;
			WTTransaction trans = null;
			int nCount = 0;

			bool bEnd = false;

			// nCount runs from 0 to 300, giving up to 301 attempts. After every failed attempt
			// except the last, the thread waits 2.010 s, about 603 s in all at worst.
			while(!bEnd && nCount <= 300)
			{
				WTConnection conn = new WTConnection(_conn.connectionString);

				try
				{
					if (conn.State != ConnectionState.Open)
						conn.Open();
					trans = conn.BeginTrans();
				}
				catch
				{
					if (conn.State == ConnectionState.Open)
						conn.Close();
					conn.Dispose();
					throw;
				}

				try 
				{
					// Delete and insert share trans, so a failed insert is rolled back together
					// with the delete and the old record survives.
					WTCommand comm = new WTCommand(DELETE, conn, trans);
					comm.ExecuteNonQuery();

					// An empty cached table still commits, which leaves AZIENDA empty.
					if(this._ds.Tables[AZI_TAB_ELENCO].Rows.Count > 0)
					{
						string sql = "INSERT INTO AZIENDA (NOME, INDIRIZZO, CAP, CITTA, PROVINCIA, NAZIONE) " +
							"VALUES (@NOME,@INDIRIZZO,@CAP,@CITTA,@PROVINCIA,@NAZIONE)";
						WTCommand cmd = new WTCommand(sql, conn, trans);
						cmd.AddParameter("@NOME", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_NOME]);
						cmd.AddParameter("@INDIRIZZO", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_IND]);
						cmd.AddParameter("@CAP", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_CAP]);
						cmd.AddParameter("@CITTA", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_CITTA]);
						cmd.AddParameter("@PROVINCIA", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_PROV]);
						cmd.AddParameter("@NAZIONE", SqlDbType.VarChar, 255, this._ds.Tables[AZI_TAB_ELENCO].Rows[0][AZI_NAZ]);
						cmd.ExecuteNonQuery();
					}

					trans.Commit();
					bEnd = true;
				}
				catch(System.Data.SqlClient.SqlException ex)
				{
					if (trans != null)
						trans.Rollback();
					// only a deadlock clears on its own; any other SQL error is not tried again
					if (ex.Number != 1205) nCount = 300;

					if (nCount < 300)
					{
						AutoResetEvent at = new AutoResetEvent(false);
						// Arguments are days, hours, minutes, seconds and milliseconds, so the
						// wait is 2 s plus 10 ms.
						System.TimeSpan ts = new System.TimeSpan(0,0, 0, 2, 10);
						at.WaitOne(ts, false);
						at.Close();
						nCount ++;
					}
					else
						nCount ++;
				}
				catch(DBConcurrencyException)
				{
					if (trans != null)
						trans.Rollback();

					if (nCount < 300)
					{
						AutoResetEvent at = new AutoResetEvent(false);
						System.TimeSpan ts = new System.TimeSpan(0,0, 0, 2, 10);
						at.WaitOne(ts, false);
						at.Close();
						nCount ++;
					}
					else
						nCount ++;
				}
				catch(System.Exception)
				{
					if (trans != null)
						trans.Rollback();
					// a non-SQL error does not clear on its own, so no further attempt is made
					nCount = 300;

					if (nCount < 300)
					{
						AutoResetEvent at = new AutoResetEvent(false);
						System.TimeSpan ts = new System.TimeSpan(0,0, 0, 2, 10);
						at.WaitOne(ts, false);
						at.Close();
						nCount ++;
					}
					else
						nCount ++;
				}
				finally
				{
					// Each attempt uses a fresh connection and transaction, and both are released
					// here whether the attempt committed or not.
					trans.Dispose();
					trans = null;

					if (conn.State == ConnectionState.Open)
						conn.Close();

					conn.Dispose();
					conn = null;
				}
			}

			ret = bEnd;

			return ret;
		}
		#endregion
	}
}
