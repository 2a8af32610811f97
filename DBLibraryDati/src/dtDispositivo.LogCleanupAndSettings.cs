/*
 * Keeps a device's stored settings and logs in step with the database and with the in-memory
 * monitoring table held in _ds under MON. Each writing method opens a new connection and
 * transaction for every attempt, rolls back on any exception and retries up to 300 more times, so
 * a failing call can block for about ten minutes before it gives up. Failures come back through
 * return values or an out message, never as thrown exceptions. The bound and variable readers open
 * one connection, run their queries and always close it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Drawing;

using DBLibrary.Connessione;

namespace DBLibrary.Dati {
	public partial class dtDispositivo {
		#region pulizia stati Ciclo
		/// <summary>
		/// Runs CIC_CHIUDI_FASE for the device with AVVIATO set to 'N' and returns true only once
		/// that change has been committed.
		/// </summary>
		public bool ChiudiCiclo(Guid idDisp) {
			bool bFLOk = true;

			try {
				WTTransaction trans = null;
				int iREs = 0;
				bool bFineA = false;
				WTConnection conn;

				// iREs goes from 0 to 300, so there are at most 301 attempts. bFineA is set only
				// after Commit, so the first successful attempt ends the loop.
				while (!bFineA && iREs <= 300) {
					conn = new WTConnection(_sConn);
					if (conn.State != ConnectionState.Open) conn.Open();
					trans = conn.BeginTrans();
					try {
						string strSQLCommand = CIC_CHIUDI_FASE;
						WTCommand cmd = new WTCommand(strSQLCommand, conn, trans);
						cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
						cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, 'N');
						cmd.ExecuteNonQuery();

						trans.Commit();
						bFineA = true;
					} catch (SqlException) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							// TimeSpan(0,0,0,2,10) is 2 seconds 10 milliseconds. The
							// AutoResetEvent is never signalled, so WaitOne simply pauses for that
							// long. On the last attempt (iREs 300) there is no wait, and the
							// increment to 301 ends the loop.
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (DBConcurrencyException) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (Exception) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} finally {
						// Every attempt disposes its own transaction and connection, so a retry
						// always starts on fresh ones.
						if (trans != null) trans.Dispose();
						trans = null;
						if (conn.State == ConnectionState.Open) conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
				// False here means all 301 attempts failed.
				bFLOk = bFineA;
			} catch (Exception) {
				bFLOk = false;
			}

			return bFLOk;
		}
		#endregion

		/// <summary>
		/// DataTable.Copy copies both structure and rows, so callers can change the result without
		/// touching the monitoring table in _ds.
		/// </summary>
		public DataTable ClonaDettagli() {
			return _ds.Tables[MON].Copy();
		}

		#region delete log
		/// <summary>
		/// Deletes device log and log detail rows older than dtToDel and then tries to shrink the
		/// database. The return value reflects only the delete. sERRMsg holds the last delete error
		/// and any shrink error.
		/// </summary>
		public bool DeteteLog(DateTime dtToDel, out string sERRMsg) {
			sERRMsg = string.Empty;
			bool bFlOk = false;

			try {
				WTTransaction trans = null;
				int iREs = 0;
				bool bFineA = false;
				while (!bFineA && iREs <= 300) {
					WTConnection conn = new WTConnection(_sConn);
					if (conn.State != ConnectionState.Open) conn.Open();
					try {
						// OleDb connections take the Access path, which uses dtToDel as the exact
						// cutoff. Other connections take the SQL Server path, which checks the
						// server version first.
						if (conn.isOleDb) {
							#region Access - funzionamento normale
							trans = conn.BeginTrans();

							// On Access, header rows are removed in one statement. Only the detail
							// table is deleted in blocks.
							string strSQLCommand = "DELETE FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
							WTCommand cmd = new WTCommand(strSQLCommand, conn, trans);
							cmd.AddParameter("@dt", SqlDbType.DateTime, 8, dtToDel);
							cmd.ExecuteNonQuery();

							//per non incartarsi con le dimensioni e non scoppiare il transaction log in momenti di elevato utilizzo del database, delete in blocchi di N records
							strSQLCommand = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE ID IN (SELECT TOP 1000 ID FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt) ORDER BY ID ASC)";
							// Each run removes the 1000 lowest IDs older than the cutoff. A full
							// block means more rows may remain. For example, 2500 rows are removed
							// as 1000, 1000 and 500, and the loop stops after the block of 500.
							// All blocks are committed together at the end.
							cmd = new WTCommand(strSQLCommand, conn, trans);
							cmd.AddParameter("@dt", SqlDbType.DateTime, 8, dtToDel);
							int iNRRecDel = cmd.ExecuteNonQuery();
							while (iNRRecDel >= 1000) {
								iNRRecDel = cmd.ExecuteNonQuery();
							}

							trans.Commit();
							sERRMsg = string.Empty;
							bFineA = true;
							#endregion
						} else {
							#region SqlServer - controllo versione sql
							int iVersioneSQL = VersioneSQL();
							// An unusable version result returns false before any transaction is
							// opened. The finally block still closes the connection, and no shrink
							// is attempted.
							if (iVersioneSQL <= 0) return false;
							#endregion

							trans = conn.BeginTrans();
							// The cutoff is moved one day later, so on SQL Server rows up to 24
							// hours newer than dtToDel are also deleted.
							DateTime dtNew = dtToDel.AddDays(1);
							string strSQLCommand = "";
							// When VersioneSQL reports 8, each table is cleared with a single
							// unbatched delete. Otherwise rows go in batches of 100000.
							if (iVersioneSQL == 8) {
								strSQLCommand = "DELETE FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
							} else {
								strSQLCommand = "DELETE TOP (100000) FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
							}
							WTCommand cmd = new WTCommand(strSQLCommand, conn, trans);
							cmd.AddParameter("@dt", SqlDbType.DateTime, 8);
							cmd.SetParameter("@dt", dtNew);
							int iNRRecDel = cmd.ExecuteNonQuery();
							// A batch smaller than 100000 means nothing older is left. An
							// unbatched delete that removes 100000 or more rows reruns the same
							// statement once and then finds nothing.
							while (iNRRecDel >= 100000) {
								iNRRecDel = cmd.ExecuteNonQuery();
							}

							if (iVersioneSQL == 8) {
								// The detail table follows the same batching rule, inside the same
								// transaction as the header delete.
								strSQLCommand = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt)";
							}
							else {
								strSQLCommand = "DELETE TOP (100000) FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt)";
							}
							cmd = new WTCommand(strSQLCommand, conn, trans);
							cmd.AddParameter("@dt", SqlDbType.DateTime, 8);
							cmd.SetParameter("@dt", dtNew);
							iNRRecDel = cmd.ExecuteNonQuery();
							while (iNRRecDel >= 100000) {
								iNRRecDel = cmd.ExecuteNonQuery();
							}

							trans.Commit();
							sERRMsg = string.Empty;
							bFineA = true;
						}
					} catch (SqlException sExc) {
						// Each failed attempt overwrites the message, and a later success clears
						// it. After all attempts fail, the message describes the last error.
						sERRMsg = "DeleteLog: SqlException err nr " + sExc.Number.ToString() + " - " + sExc.Message;
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (DBConcurrencyException dbExc) {
						sERRMsg = "DeleteLog: DBConcurrencyException err " + dbExc.Message;
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (Exception exc) {
						sERRMsg = "DeleteLog: Exception err " + exc.Message;
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} finally {
						if (trans != null) trans.Dispose();
						trans = null;
						if (conn.State == ConnectionState.Open) conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
				bFlOk = bFineA;

				//provo a fare anche intera shrink del database (se sql server - non va su access)
				WTConnection connW = new WTConnection(_sConn);
				try {
					if (!connW.isOleDb) {
						if (connW.State != ConnectionState.Open) connW.Open();
						WTCommand cmdW = new WTCommand("DBCC SHRINKDATABASE (ALNOTIA)", connW);
						cmdW.ExecuteNonQuery();
					}
				} catch (Exception exc) {
					// If the delete left no message, the text begins "DeleteLog error on
					// SHRINKDATABASE". Otherwise it is appended to the existing message after " -
					// ".
					sERRMsg = sERRMsg + (sERRMsg != string.Empty ? " - " : "DeleteLog ") + "error on SHRINKDATABASE: err nr " + exc.Message;
				} finally {
					if (connW.State == ConnectionState.Open) connW.Close();
					connW.Dispose();
					connW = null;
				}
			} catch (Exception exc) {
				sERRMsg = sERRMsg + (sERRMsg != string.Empty ? " - " : "DeleteLog ") + "Exception err " + exc.Message;
			}

			// An exception outside the retry loop, such as a failed Open, is appended to sERRMsg,
			// and the method returns the last value of bFlOk.
			return bFlOk;
		}
		#endregion

		/// <summary>
		/// Writes each row's chart colour and visibility back by ID in one transaction. Either
		/// every row is saved or the attempt is rolled back and the whole table is retried.
		/// </summary>
		public bool SalvaTemplates(DataTable dt) {
			bool bFlOk = false;

			try {
				WTTransaction trans = null;
				int iREs = 0;
				bool bFineA = false;
				while (!bFineA && iREs <= 300) {
					WTConnection conn = new WTConnection(_sConn);
					if (conn.State != ConnectionState.Open) conn.Open();
					trans = conn.BeginTrans();
					try {
						#region aggiornamento colonne in tabella
						string strSQLCommand = UPD_TEMPLATES;
						WTCommand cmd = new WTCommand(strSQLCommand, conn, trans);
						// The parameters are declared once and only their values are replaced for
						// each row.
						cmd.AddParameter("@ST_COLOR", SqlDbType.Int, 4);
						cmd.AddParameter("@ST_SHOW", SqlDbType.Bit, 1);
						cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);

						foreach (DataRow row in dt.Rows) {
							// The colour column must hold System.Drawing.Color values, which are
							// stored as their ARGB integer. Any other value throws and triggers
							// rollback and a retry.
							cmd.SetParameter("@ST_COLOR", ((Color)row[DETT_GR_COLOR]).ToArgb());
							cmd.SetParameter("@ST_SHOW", row[DETT_GR_SHOW]);
							cmd.SetParameter("@ID", row["ID"]);
							cmd.ExecuteNonQuery();
						}

						trans.Commit();
						bFineA = true;
						#endregion
					} catch (SqlException) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (DBConcurrencyException) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} catch (Exception) {
						if (trans != null) trans.Rollback();
						if (iREs < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iREs++;
						} else {
							iREs++;
						}
					} finally {
						if (trans != null) trans.Dispose();
						trans = null;
						if (conn.State == ConnectionState.Open) conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
				bFlOk = bFineA;
			} catch {
			}

			return bFlOk;
		}

		/// <summary>
		/// Returns the detail row that another detail row (matched by IDDisp and idDescri) names as
		/// its maximum or minimum bound, together with its description in the current language.
		/// Returns null when nothing matches or any error occurs.
		/// </summary>
		public InfoBound GetInfoBound(Guid IDDisp, Guid idDescri, bool isMax) {
			InfoBound retB = new InfoBound();
			WTConnection conn = new WTConnection(_sConn);
			try {
				if (conn.State != ConnectionState.Open) conn.Open();

				string strQuery;
				DataTable dt;
				// This is a self-join: alias _1 is the device's own detail row, and its ID_MAX or
				// ID_MIN (chosen by isMax) selects the row whose ID, ST_SHOW and ST_COLOR are
				// read.
				if (isMax) {
					strQuery = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, " +
					"DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI " +
					"FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH(NOLOCK) ON " +
					"DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
					"= DETTAGLIO_DESCRI.IDDESCRI WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO = '" + IDDisp.ToString() + "') " +
					"AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI = '" + idDescri.ToString() + "')";
				} else {
					strQuery = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, " +
					"DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI " +
					"FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH(NOLOCK) ON " +
					"DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
					"= DETTAGLIO_DESCRI.IDDESCRI WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO = '" + IDDisp.ToString() + "') " +
					"AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI = '" + idDescri.ToString() + "')";
				}
				dt = new DataTable();
				WTDataAdapter da = new WTDataAdapter(strQuery, conn);
				// A null language is sent as an empty string, which matches only descriptions
				// stored with an empty IDLINGUA.
				da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, _sLingua ?? string.Empty);
				da.Fill(dt);
				// Only the first row is used when the join returns several.
				if (dt.Rows.Count > 0) {
					retB.id = new Guid(dt.Rows[0]["ID"].ToString());
					// A NULL ST_SHOW reads as false, and a NULL ST_COLOR reads as 0.
					retB.show = dt.Rows[0][DETT_GR_SHOW] != DBNull.Value && Convert.ToBoolean(dt.Rows[0][DETT_GR_SHOW]);
					retB.color = dt.Rows[0][DETT_GR_COLOR] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0][DETT_GR_COLOR]);
					retB.descri = dt.Rows[0]["DESCRI"].ToString();
				} else {
					retB = null;
				}
			} catch {
				retB = null;
			} finally {
				if (conn != null) {
					conn.Close();
					conn.Dispose();
					conn = null;
				}
			}
			return retB;
		}

		/// <summary>
		/// Reads IDVAR and VALORE of one detail row with two separate queries on the same
		/// connection.
		/// </summary>
		public Guid getIDVar(Guid idDett, ref double dVal) {
			Guid idRet = Guid.Empty;
			// These defaults come back unchanged when the row is missing: Guid.Empty and 999999.
			dVal = 999999;

			WTConnection conn = new WTConnection(_sConn);
			try {
				if (conn.State != ConnectionState.Open) conn.Open();

				string strQ = "SELECT IDVAR FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID=@ID";
				WTCommand cmd = new WTCommand(strQ, conn);
				cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
				object o = cmd.ExecuteScalar();
				if (o != null) idRet = (Guid)o;

				// Errors are swallowed, so a failure in this second query still returns the IDVAR
				// already read, with dVal left at 999999.
				strQ = "SELECT VALORE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID=@ID";
				cmd = new WTCommand(strQ, conn);
				cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
				o = cmd.ExecuteScalar();
				if (o != null) dVal = (double)o;
			} catch {
			} finally {
				if (conn != null) {
					conn.Close();
					conn.Dispose();
					conn = null;
				}
			}

			return idRet;
		}

		/// <summary>
		/// Copies stored setting values into the MON table: VALORE into rows with the same ID, and
		/// into VAL_MAX or VAL_MIN of rows that use that ID as a bound. Returns 0 on success, 1 on
		/// failure and 2 when the MON table is absent.
		/// </summary>
		public int AllineaImpostazioni(Guid IDDisp) {
			int iRE = 0;
			WTConnection conn = new WTConnection(_sConn);
			try {
				bool bFineA = false;
				int iRep = 0;

				while (!bFineA && iRep <= 300) {
					// The finally block below sets conn to null after every attempt, so each retry
					// creates a new connection here.
					if (conn == null) {
						conn = new WTConnection(_sConn);
					}
					if (conn.State != ConnectionState.Open) conn.Open();
					try {
						#region trova impostazioni su db e le confronta con quelle su dataset
						// Code 2 is returned without querying the database, and the attempt counts
						// as finished.
						if (!_ds.Tables.Contains(MON)) {
							iRE = 2;
						} else {
							if (!_ds.Tables.Contains(MON)) {
								iRE = 2;
							} else {
								string strSQL = SEL_IMPOSTAZIONI;
								WTDataAdapter da = new WTDataAdapter(strSQL, conn);
								da.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, IDDisp);
								DataTable dt = new DataTable();
								da.Fill(dt);
								
								foreach (DataRow r in dt.Rows) {
									int iTry = 0;
									bool bFatto = false;
									// Once iRE becomes 1, this condition is false for every later
									// setting row, so those rows are skipped.
									while (iTry < 3 && !bFatto && iRE != 1) {
										bFatto = true;
										// The filter quotes both GUIDs, for example IDDISPOSITIVO
										// = 'd' AND ID = 'r', matching the device's own row for
										// this setting.
										string strView = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + r["ID"].ToString() + "'";
										DataView dv = new DataView(_ds.Tables[MON], strView, "", DataViewRowState.CurrentRows);
										#region cerca diretto
										if (dv.Count > 0) {
											try {
												dv[0]["VALORE"] = r["VALORE"];
											} catch (Exception) {
												if (iTry < (3 - 1)) {
													iTry++;
													bFatto = false;
												} else {
													iRE = 1;
												}
											}
										} else {
											bFatto = true;
										}
										#endregion
										#region cerca come bound
										// A setting can also be the minimum or maximum limit of
										// other monitored rows. Those rows reference it through
										// ID_MIN or ID_MAX.
										strView = "IDDISPOSITIVO = '" + IDDisp + "' AND (ID_MIN = '" + r["ID"].ToString() + "' OR ID_MAX = '" + r["ID"].ToString() + "' )";
										dv = new DataView(_ds.Tables[MON], strView, "", DataViewRowState.CurrentRows);
										if (dv.Count > 0) {
											try {
												for (int i = 0; i < dv.Count; i++) {
													// When a row lists the same ID as both ID_MAX and
													// ID_MIN, only VAL_MAX is set. For example, setting
													// X with VALORE 50 gives VAL_MAX = 50 on rows whose
													// ID_MAX is X.
													if (dv[i][DETT_ID_MAX] != null && dv[i][DETT_ID_MAX].ToString() == r["ID"].ToString()) {
														dv[i]["VAL_MAX"] = r["VALORE"];
													} else if (dv[i][DETT_ID_MAX] != null && dv[i][DETT_ID_MIN].ToString() == r["ID"].ToString()) {
														dv[i]["VAL_MIN"] = r["VALORE"];
													}
												}
											} catch (Exception) {
												if (iTry < (3 - 1)) {
													iTry++;
													bFatto = false;
												} else {
													iRE = 1;
												}
												continue;
											}
										} else {
											continue;
										}
										#endregion
									}
								}
							}
						}
						#endregion
						
						bFineA = true;
					} catch (SqlException) {
						// Only SqlException waits about 2 seconds before retrying. The other
						// exceptions retry at once.
						if (iRep < 300) {
							AutoResetEvent rEvent = new AutoResetEvent(false);
							TimeSpan tSpan = new TimeSpan(0, 0, 0, 2, 10);
							rEvent.WaitOne(tSpan, false);
							rEvent.Close();
							iRep++;
						} else {
							// Attempts are exhausted, and the method reports failure with code 1.
							iRE = 1;
							iRep++;
						}
					} catch (DBConcurrencyException) {
						if (iRep < 300) {
							iRep++;
						} else {
							iRE = 1;
							iRep++;
						}
					} catch (Exception) {
						if (iRep < 300) {
							iRep++;
						} else {
							iRE = 1;
							iRep++;
						}
					} finally {
						if (conn.State == ConnectionState.Open) conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
			} catch (Exception) {
				iRE = 1;
			} finally {
				// Closes a connection left open if something fails before the retry loop's own
				// cleanup runs.
				if (conn != null) {
					conn.Close();
					conn.Dispose();
					conn = null;
				}
			}

			return iRE;
		}
	}
}
