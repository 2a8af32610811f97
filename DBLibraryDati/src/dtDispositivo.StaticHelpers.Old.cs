/*
 * Static and instance helpers that read and write device data in a SQL Server database through the
 * WT connection, adapter and command wrappers. Most methods open their own connection from a
 * connection string (passed in, or the instance's _sConn), run one query, and close and dispose
 * the connection in a finally block; the overloads that take a WTConnection use the caller's
 * connection and leave it open. Failures are swallowed and reported as a sentinel result: null, an
 * empty table, false, DateTime.MinValue or -1. AddEventi alone writes inside a transaction and
 * retries failed attempts about two seconds apart.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using System.Threading;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Oggetto di accesso ai dati per la tabella DISPOSITIVI_CORRENTI.
	/// </summary>
	public partial class dtDispositivo
	{
		#region Private methods
		/// <summary>
		/// Rende la versione di SQL in uso -1|8|9
		/// </summary>
		/// <returns>-1 in caso di errore, 8 se versione inferiore a 9, altrimenti 9</returns>
		private int VersioneSQL()
		{
			// Starts at 9, so a query that returns no rows still reports 9.
			int iVersione = 9;
			WTConnection objConInd = new WTConnection(_sConn);
			try
			{
				if (objConInd.State != System.Data.ConnectionState.Open)
					objConInd.Open();
				//Controllo versione SQL da @@version
				string sSQL = "SELECT @@version AS Version;";
				WTDataAdapter objDA = new WTDataAdapter(sSQL, objConInd);
				DataTable objDT = new DataTable();
				objDA.Fill(objDT);
				if (objDT.Rows.Count > 0)
				{
					string sVers = objDT.Rows[0][0].ToString();
					// Takes the text between " - " and the next dot as the major version: a result
					// containing " - 8.00.2039" parses to 8 and returns 8, while " - 10.50.1600"
					// parses to 10 and keeps 9.
					int iInizio = sVers.IndexOf(" - ");
					int iFine = sVers.IndexOf(".", iInizio + 3);
					int iVer = int.Parse(sVers.Substring(iInizio + 3, iFine - (iInizio + 3)).Trim());
					if (iVer < 9)
						iVersione = 8;
				}
			}//try
			catch
			{
				// Any failure, including failing to open the connection or to parse the version
				// text, yields -1.
				iVersione = -1;
			}
			finally
			{
				if (objConInd != null)
				{
					objConInd.Close();
					objConInd.Dispose();
					objConInd = null;
				}
			}
			return iVersione;
		}
		#endregion



		/// <summary>
		/// Legge i dati di database per DISPOSITIVI_CORRENTI
		/// </summary>
		/// <param name="sConn">Stringa di connessione DB</param>
        /// <param name="idNodo">IdNodo</param>
        /// <param name="sLingua">Lingua corrente</param>
        /// <returns>DataTable oppure null</returns>
		public static DataTable GetInfoNetNodo(string sConn, Guid idNodo, string sLingua)
		{
			// Declared outside the try so the catch can dispose the table and the finally can
			// close the connection.
			DataTable objDB = null;
			WTConnection objCon = null;
			try
			{
				objDB = new DataTable();
                objCon = new WTConnection(sConn);
				if (objCon.State != System.Data.ConnectionState.Open)
					objCon.Open();
                WTDataAdapter objDA = new WTDataAdapter(SEL_INFONET, objCon);
                // The query text SEL_INFONET must use exactly these two parameter names.
                objDA.AddSelectParameter("@IDLINGUA", System.Data.SqlDbType.VarChar, sLingua);
                objDA.AddSelectParameter("@IDNODO", System.Data.SqlDbType.UniqueIdentifier, idNodo);
				objDA.Fill(objDB);
				// Primary key
				DataColumn[] dcChiave = new DataColumn[1];
				// Keying the table on IDDISPOSITIVO lets callers look up a row by device id with
				// Rows.Find.
				dcChiave[0] = objDB.Columns["IDDISPOSITIVO"];
				objDB.PrimaryKey = dcChiave;
                objCon.Close();
			}
			catch
			{
				// On any failure the partly filled table is discarded and the caller receives
				// null.
				objDB.Dispose();
				objDB = null;
			}
			finally
			{
				if (objCon != null)
				{
					objCon.Close();
					objCon.Dispose();
				}
			}
			return objDB;
		}

		/// <summary>
		/// Inserts one event row per line of sDettStato through LOG_DISP_INS, with all rows of a
		/// call committed in a single transaction.
		/// </summary>
		public static bool AddEventi(string sConn, string sidNodo, string sPorta, Guid idModulo, Guid idDisp, 
			int iInd, string sDettStato, string sStato, DateTime dataStato, bool bSendMail)
		{
			bool bretval = false;
			try
			{
				WTTransaction objT = null;
				int iTentativi = 0;
				bool bDb = false;
				//Questo passaggio serve nel caso di mancanza di connessione ad internet e i db sono diversi
				Guid guidNodo;
				// Only the first 36 characters are used, the length of a GUID in hyphenated form,
				// so any text after the id is ignored.
				if (sidNodo.Length > 36)
					guidNodo = new Guid(sidNodo.Substring(0, 36));
				else
					guidNodo = new Guid(sidNodo);
				// iTentativi runs from 0 to 300, allowing up to 301 attempts; the first 300
				// failures each wait about 2.01 seconds, roughly 603 seconds in total.
				while (bDb == false && iTentativi <= 300) //Max 10 minuti.
				{
					// Each attempt builds a new connection and transaction, because the finally
					// below disposes both.
					WTConnection objConI = new WTConnection(sConn);
					try
					{
						if (objConI.State != System.Data.ConnectionState.Open)
							objConI.Open();
						objT = objConI.BeginTrans();
						string sSQL = LOG_DISP_INS;
						WTCommand objCmd = new WTCommand(sSQL, objConI, objT);
						objCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
						objCmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
						// @NR is filled per row further down; it numbers the lines of a multi-line
						// detail starting at 0.
						objCmd.AddParameter("@NR", SqlDbType.SmallInt, 2);
						objCmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, guidNodo);
						objCmd.AddParameter("@PORTA", SqlDbType.VarChar, 10);
						objCmd.SetParameter("@PORTA", sPorta);
						objCmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500);
						objCmd.AddParameter("@DATA", SqlDbType.DateTime, 8, dataStato);
						objCmd.AddParameter("@STATO", SqlDbType.VarChar, 10);
						objCmd.SetParameter("@STATO", sStato);
						objCmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, iInd);
						objCmd.AddParameter("@MAILSEND", SqlDbType.Bit, 1, bSendMail);

						// A detail without a newline, including an empty one, is written as a
						// single row with NR 0.
						if (sDettStato == string.Empty || (!sDettStato.Contains("\n")))
						{
							objCmd.SetParameter("@DESCRI", sDettStato);
							objCmd.SetParameter("@NR", 0);
							int iRows = objCmd.ExecuteNonQuery();
							bretval = (iRows == 1);
						}
						else
						{
							// Splits on "\n" and writes one row per segment, numbered by iC. For
							// "a\n\nb" three rows are written: "a" as 0, "" as 1 and "b" as 2. A
							// trailing newline adds no empty final row, because the loop ends once
							// iSep is -1 and sDescri is empty.
							int iC = 0;
							int iROk = 0;
							int iSep = sDettStato.IndexOf("\n");
							string sDescri = sDettStato.Substring(0, iSep);
							while ((iSep >= 0) || sDescri != string.Empty)
							{
								objCmd.SetParameter("@DESCRI", sDescri);
								objCmd.SetParameter("@NR", iC);
								if (objCmd.ExecuteNonQuery() == 1)
									iROk++;
								iC++;
								if (iSep >= 0)
								{
									int iV = sDettStato.IndexOf("\n", iSep + 1);
									if (iV == -1)
										sDescri = sDettStato.Substring(iSep + 1);
									else
										sDescri = sDettStato.Substring(iSep + 1, iV - (iSep+1));
									// iSep becomes -1 on the last segment, so the next pass writes
									// that segment and then clears sDescri to end the loop.
									iSep = iV;
								}
								else
									sDescri = string.Empty;
							}//while
							// True only if every insert reported exactly one affected row.
							bretval = (iROk == iC);
						}
						// All rows of this call are committed together; a failure before this
						// point rolls them all back, so a retry rewrites the whole set starting
						// from NR 0.
						objT.Commit();
						bDb = true;
					}
					catch (SqlException ex)
					{
						if (objT != null)
						{
							objT.Rollback();
						}
						if (iTentativi < 300)
						{
							// Waiting on an event that is never set acts as a 2.01-second pause
							// before the next attempt.
							AutoResetEvent reset = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							iTentativi++;
						}
						else
							iTentativi++;
					}
					catch (DBConcurrencyException ex)
					{
						if (objT != null)
						{
							objT.Rollback();
						}
						if (iTentativi < 300)
						{
							AutoResetEvent reset = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							iTentativi++;
						}
						else
							iTentativi++;
					}
					catch (Exception ex)
					{
						if (objT != null)
						{
							objT.Rollback();
						}
						if (iTentativi < 300)
						{
							AutoResetEvent reset = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							iTentativi++;
						}
						else
							iTentativi++;
					}//try
					finally
					{
						// Clearing objT ensures the next attempt's catch never rolls back a
						// transaction that has already been disposed.
						if (objT != null)
							objT.Dispose();
						objT = null;
						if (objConI.State == ConnectionState.Open)
							objConI.Close();
						objConI.Dispose();
						objConI = null;
					}
				}//While

				// The result is whether a commit succeeded; the row-count outcome held in bretval
				// is overwritten here.
				bretval = bDb;
			}
			catch
			{
			}
			return bretval;
		}

		#region GetData
		public static DataTable DaiStrumentiAbilitati(string sConn, Guid idNodo)
		{
			// On failure this table is cleared and returned empty rather than null.
			DataTable objRis = new DataTable();
			WTConnection objCon = new WTConnection(sConn);
			try
			{
				// Returns every column of the node's devices whose ABILITATO flag is 'S'.
				string sSQL = "SELECT * FROM DISPOSITIVI_CORRENTI " +
							" WHERE (IDNODO=@IDNODO) AND (ABILITATO = 'S')";
				WTDataAdapter objDA = new WTDataAdapter(sSQL, objCon);
				objDA.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
				objDA.Fill(objRis);
				objDA.Dispose();
			}//try
			catch (Exception ex)
			{
				objRis.Clear();
			}
			finally
			{
				objCon.Close();
				objCon.Dispose();
			}
			return objRis;
		}

		//Verifica su database se il dispositivo è in monitoraggio o meno.
		public static bool IsMonitoraggio(Guid id, WTConnection conn)
		{
			// Runs on the caller's connection and leaves it as it was; the query returns null when
			// no row matches and DBNull when the value is empty, and both give false because only
			// the exact text "S" counts.
			bool bRis = false;
			try
			{
				WTCommand objCmd = new WTCommand("SELECT MONITORAGGIO FROM DISPOSITIVI_CORRENTI WHERE " +
														"(IDDISPOSITIVO=@IDDISPOSITIVO)", conn);
				objCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
				object objVal = objCmd.ExecuteScalar();
				if (objVal != null && objVal.ToString() == "S")
					bRis = true;
			}
			catch (Exception ex)
			{
				bRis = false;
			}
			return bRis;
		}

        public bool IsMonitoraggio(Guid id)
        {
            // Behaves like the static overload but opens and closes its own connection from
            // _sConn.
            bool bRis = false;
            WTConnection objConI = new WTConnection(_sConn);
            try
            {
                if (objConI.State != System.Data.ConnectionState.Open)
                    objConI.Open();
                WTCommand objCmd = new WTCommand("SELECT MONITORAGGIO FROM DISPOSITIVI_CORRENTI WHERE " +
                                                        "(IDDISPOSITIVO=@IDDISPOSITIVO)", objConI);
                objCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
                object objVal = objCmd.ExecuteScalar();
                if (objVal != null && objVal.ToString() == "S")
                    bRis = true;
            }
            catch
            {
                bRis = false;
            }
            finally
            {
                if (objConI != null)
                {
                    objConI.Close();
                    objConI.Dispose();
                    objConI = null;
                }
            }
            return bRis;
        }

		//Legge la data dell'ultimo log di tutti i dettagli di impianto.
		public static DateTime DaiUltimoLog(Guid id, WTConnection conn)
		{
			// Reads the newest DATA value logged for the device; when no log row exists the scalar
			// is null and DateTime.MinValue is returned.
			DateTime dRis = DateTime.MinValue;
			try
			{
				WTCommand objCmd = new WTCommand("SELECT TOP (1) DATA FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO) ORDER BY DATA DESC", conn);
				objCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
				object objVal = objCmd.ExecuteScalar();
				if (objVal != null && Convert.ToDateTime(objVal) != DateTime.MinValue)
					dRis = Convert.ToDateTime(objVal);
			}
			catch (Exception ex)
			{
				dRis = DateTime.MinValue;
			}
			return dRis;
		}
		public DateTime DaiUltimoLog(Guid id)
		{
			// Behaves like the static overload, but on a connection it opens from _sConn and
			// closes in the finally.
			DateTime dRis = DateTime.MinValue;
			WTConnection objConI = new WTConnection(_sConn);
			try
			{
				if (objConI.State != System.Data.ConnectionState.Open)
					objConI.Open();
				WTCommand objCmd = new WTCommand("SELECT TOP (1) DATA FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO) ORDER BY DATA DESC", objConI);
				objCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
				object objVal = objCmd.ExecuteScalar();
				if (objVal != null && Convert.ToDateTime(objVal) != DateTime.MinValue)
					dRis = Convert.ToDateTime(objVal);
			}
			catch
			{
				dRis = DateTime.MinValue;
			}
			finally
			{
				if (objConI != null)
				{
					objConI.Close();
					objConI.Dispose();
					objConI = null;
				}
			}
			return dRis;
		}
		// Legge il percorso dell'icona per un dispositivo controllando lo stato a
		// seconda della tipologia.
		public static DataTable DaiIcone(Guid id, string sConnString, string sLingua)
		{
			DataTable objDB = new DataTable();
			WTConnection objConI = null;
			try
			{
				string sSQL = "SELECT DETTAGLIO_DESCRI.DESCRI AS NOME,  DISPOSITIVI_CORRENTI_DETTAGLIO.ID," +
                    "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, " +
                    "DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
                    "DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE " +
                    "FROM DETTAGLIO_DESCRI WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON " +
                    "DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI WHERE " +
                    "(DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR " +
                    "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A') " +
                    "AND (DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND " +
                    "(DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) AND " +
                    "(DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISPOSITIVO) " +
                    "ORDER BY DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";

				objConI = new WTConnection(sConnString);
				if (objConI.State != System.Data.ConnectionState.Open)
					objConI.Open();
				WTDataAdapter objDA = new WTDataAdapter(sSQL, objConI);
				objDA.AddSelectParameter("@IDLINGUA", System.Data.SqlDbType.VarChar, sLingua);
				objDA.AddSelectParameter("IDDISPOSITIVO", SqlDbType.UniqueIdentifier, id);
				objDA.Fill(objDB);
				objConI.Close();
			}
			catch
			{
				objDB = null;
			}
			finally
			{
				if (objConI != null)
				{
					objConI.Close();
					objConI.Dispose();
				}
			}
			return objDB;
		}
		// Legge la data dell'ultimo aggiornamento di un sinottico
		public static DateTime DaiUltimoAggiornamento(string sConn, Guid idNodo)
		{
			DateTime datetimeRes = DateTime.MinValue;
			try
			{
				// MAX over enabled devices of the node; when nothing matches, SQL still returns
				// one row holding NULL, which the DBNull check turns into DateTime.MinValue.
				string sSQL = "SELECT MAX(DISPOSITIVI_CORRENTI_DETTAGLIO.DATA) " +
							"AS maxData FROM DISPOSITIVI_CORRENTI INNER JOIN " +
							"DISPOSITIVI_CORRENTI_DETTAGLIO ON " +
							"DISPOSITIVI_CORRENTI.IDDISPOSITIVO = " +
							"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO WHERE (" +
							"DISPOSITIVI_CORRENTI.IDNODO = @ID) AND (" +
							"DISPOSITIVI_CORRENTI.ABILITATO = 'S')";
				WTConnection objConI = new WTConnection(sConn);
				WTDataAdapter objDA = new WTDataAdapter(sSQL, objConI);
				objDA.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, idNodo);
				DataTable objDS = new DataTable();
				objDA.Fill(objDS);
				if (objDS.Rows.Count > 0 && objDS.Rows[0][0] != System.DBNull.Value)
					datetimeRes = (DateTime)objDS.Rows[0][0];
				objConI.Close();
			}
			catch (Exception ex)
			{
				datetimeRes = DateTime.MinValue;
			}
			return datetimeRes;
		}

		#endregion

		#region Reset
		public void Reset(Guid idDispositivo)
		{
			WTConnection objConI = new WTConnection(_sConn);
			try
			{
				if (objConI.State != ConnectionState.Open)
					objConI.Open();
				//----------------- UPDATE DETTAGLIO TABLE ----------------
				string sSQL = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO " +
							"SET VALORE = 0, STATO = 10 WHERE (" +
							"(TIPO='O' OR TIPO = 'I' OR TIPO = 'A') AND (" +
							"IDDISPOSITIVO = @IDDISP))";
				WTCommand objCmdD = new WTCommand(sSQL, objConI);
				objCmdD.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDispositivo);
				string sRet = objCmdD.ExecuteNonQuery().ToString();
			}
			catch (Exception ex)
			{
                // Esce, non importa se non è possibile resettare lo stato
			}
			finally
			{
				if (objConI != null)
				{
					objConI.Close();
					objConI.Dispose();
					objConI = null;
				}
			}
		}
		#endregion
	}
}
