/*
 * Reads and updates device records in DISPOSITIVI_CORRENTI through the PeltaDex connection,
 * adapter and command wrappers, using the connection string held by the instance. Each query
 * method opens a new connection, fills a DataTable and closes the connection in finally. Elenco
 * and StatoMonitoraggi can also keep their result in the shared DataSet _ds, which the Strumento
 * properties and ModificaNomeDettaglio read without querying the database. The two state-change
 * methods run their writes and a log insert per device inside one transaction, and retry the whole
 * transaction when it fails. Most methods report failure by returning null or false rather than
 * throwing.
 */
using System;
using System.Data;
using PeltaDex;

namespace DBLibrary.Dati
{
	public partial class dtDispositivo
	{

		#region Member Variable Declarations
		/// <summary>
		/// SEL_PORTE and GRUP_PORTE are the SELECT and GROUP BY halves of the port query, and
		/// DaiPorteSeriali places an optional WHERE between them. Grouping yields one row per port
		/// and node pair. ISMODBUS is null when NODI_PORTE has no matching row, because the join is
		/// a left join.
		/// </summary>
		private string SEL_PORTE = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO,NODI_PORTE.ISMODBUS FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN NODI_PORTE ON DISPOSITIVI_CORRENTI.IDNODO = NODI_PORTE.IDNODO AND DISPOSITIVI_CORRENTI.PORTA = NODI_PORTE.PORTA ";
		private string GRUP_PORTE = "GROUP BY DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, NODI_PORTE.ISMODBUS";

		// Variabili di stato
		private Guid _idNodo = Guid.Empty;
		private string _sLingua = "IT";
		/// <summary>
		/// _ds is a shared cache of tables looked up by name constants. Elenco and StatoMonitoraggi
		/// replace their own tables in it on refresh, and the properties below only read from it.
		/// </summary>
		private System.Data.DataSet _ds = new System.Data.DataSet();
		private string _sConn = string.Empty;
		private DateTime _dtLASTRefresh = DateTime.MinValue;

		#endregion

		#region Constructor

		/// <summary>
		/// Leaves the connection string empty, so ConnectionString must be set before calling any
		/// method that reaches the database.
		/// </summary>
		public dtDispositivo()
		{
		}

		public dtDispositivo(string sconn)
		{
			_sConn = sconn;
		}
		#endregion

		#region Metodi Properties

		public string ConnectionString
		{
			get { return this._sConn; }
			set { this._sConn = value; }
		}

		public Guid IDNodo
		{
			get { return this._idNodo; }
			set { this._idNodo = value; }
		}

		public string Lingua
		{
			get { return this._sLingua; }
			set { this._sLingua = value; }
		}

		/// <summary>
		/// Like the three properties after it, returns the table cached in _ds under its name
		/// constant, or null if that table is not loaded. It never queries the database.
		/// </summary>
		public DataTable Strumento
		{
			get
			{
				if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
					return _ds.Tables[DISP_TABDETTAGLIO];
				else
					return null;
			}
		}

		public DataTable Strumento_Offset
		{
			get
			{
				if (_ds.Tables.Contains(DISP_TABOFFSET))
					return _ds.Tables[DISP_TABOFFSET];
				else
					return null;
			}
		}

		public DataTable Strumento_Configurazione
		{
			get
			{
				if (_ds.Tables.Contains(DISP_TABCONFIG))
					return _ds.Tables[DISP_TABCONFIG];
				else
					return null;
			}
		}

		public DataTable Strumento_Ciclo
		{
			get
			{
				if (_ds.Tables.Contains(DISP_TABCICLO))
					return _ds.Tables[DISP_TABCICLO];
				else
					return null;
			}
		}

		#endregion

		#region Metodi Publici

		/// <summary>
		/// Lists the serial ports in use together with their ISMODBUS flag, for one node or for all
		/// nodes.
		/// </summary>
		public DataTable DaiPorteSeriali(Guid idNodo)
		{
			try
			{
				DataTable dtt = new DataTable();
				string sSql = SEL_PORTE;
				// An empty idNodo drops the WHERE clause, so the ports of every node are listed.
				if (idNodo != Guid.Empty)
					sSql = sSql + " WHERE (DISPOSITIVI_CORRENTI.IDNODO = '" + idNodo + "') " + GRUP_PORTE;
				else
					sSql = sSql + GRUP_PORTE;

				WTConnection myConn = new WTConnection(this._sConn);
				// Query errors are swallowed here, so the caller gets an empty or partly filled
				// table rather than null. The outer catch is the only path that returns null.
				try
				{
					// Apertura Connessione e ciclo di lettura
					if (myConn.State != ConnectionState.Open)
						myConn.Open();

					WTDataAdapter da = new WTDataAdapter(sSql, myConn);
					da.Fill(dtt);
				}
				catch
				{
				}
				finally
				{
					if (myConn != null)
					{
						myConn.Close();
						myConn.Dispose();
						myConn = null;
					}
				}
				return dtt;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Turns monitoring on or off for the devices of a node and writes a log row per enabled
		/// device, all in one transaction that is retried until it commits. Returns true only if a
		/// commit succeeded.
		/// </summary>
		public bool CambiaStatoMonitoraggio(Guid idNodo, bool bStato)
		{
			bool bOut = true;
			// The UPDATE also clears TIMER and STATO. When enabling, it touches only rows with
			// ABILITATO = 'S'; when disabling, it touches every row of the node. For example,
			// bStato=false gives MONITORAGGIO = 'N' WHERE ((IDNODO = '...')).
			string sSql = "UPDATE DISPOSITIVI_CORRENTI SET TIMER = null, STATO = null, MONITORAGGIO = '" + (bStato ? "S" : "N") + "' WHERE ((IDNODO = '" + idNodo.ToString() + "')" + (bStato ? " AND (ABILITATO = 'S')" : string.Empty) + ")";

			// RESET_DETT_FORNODE is appended to the same batch, so it runs in the same transaction
			// as the UPDATE.
			sSql += RESET_DETT_FORNODE;

			string sSqlInsLog = LOG_DISP_INS;
			try
			{
				WTTransaction transaction = null;

				int nRetry = 0;
				bool bStop = false;

				// Allows up to 301 attempts, with nRetry counting failures. Each of the first 300
				// failures is followed by a 2.01 second wait (2 s and 10 ms), so a node that never
				// commits blocks the caller for about 603 seconds before false is returned.
				while ((!bStop) && (nRetry <= 300))
				{
					WTConnection myConn = new WTConnection(this._sConn);
					// Opening the connection and beginning the transaction sit outside the inner
					// try. A failure there is not retried; it reaches the outer catch and the
					// method returns false.
					if (myConn.State != ConnectionState.Open)
						myConn.Open();

					transaction = myConn.BeginTrans();
					try
					{
						WTCommand cmdUpd = new WTCommand(sSql, myConn, transaction);
						// The UPDATE text embeds the id as a literal, and @IDNODO is bound for the
						// combined batch.
						cmdUpd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
						cmdUpd.ExecuteNonQuery();

						// Only enabled devices are re-read for logging. In the disable case, rows
						// updated with ABILITATO other than 'S' get no log entry.
						string sSqlSel = "SELECT * FROM DISPOSITIVI_CORRENTI  WHERE ((IDNODO = '" + idNodo.ToString() + "') AND (ABILITATO = 'S'))";
						WTDataAdapter da = new WTDataAdapter(sSqlSel, myConn);

						// Comandi di inserimento
						WTCommand cmdIns = new WTCommand(sSqlInsLog, myConn, transaction);
						// The insert is set as the adapter's update command, and its string
						// arguments name columns of the filled table. Each row changed in the loop
						// below therefore supplies the values for one log insert. @NR is fixed at
						// 0.
						cmdIns.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
						cmdIns.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
						cmdIns.AddParameter("@NR", SqlDbType.SmallInt, 2, 0);
						cmdIns.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
						cmdIns.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
						cmdIns.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
						cmdIns.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
						cmdIns.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
						cmdIns.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
						cmdIns.AddParameter("@MAILSEND", SqlDbType.Bit, 4, "MAILSEND");

						da.SetUpdateCommand(cmdIns);

						// Keeps the adapter's work inside the same transaction as the UPDATE, so a
						// rollback discards both.
						da.SetTransaction(transaction);

						// aggiornamento

						DataTable dttDisp = new DataTable();
						da.Fill(dttDisp);
						foreach (DataRow dr in dttDisp.Rows)
						{
							dr["DESCRI"] = string.Empty;
							// STATO becomes 'I' when enabling and 'F' when disabling. DATA is the
							// local time of this attempt, so a retry logs a later time.
							dr["STATO"] = (bStato ? "I" : "F");
							dr["MAILSEND"] = false;
							dr["DATA"] = DateTime.Now;
						}

						// Every row was modified, so this issues one log insert per enabled
						// device. A node with no enabled devices commits with no log rows.
						da.update(dttDisp);


						transaction.Commit();
						bStop = true;
					}
					catch (System.Data.SqlClient.SqlException)
					{
						// All three handlers behave the same way: roll back, then wait and count
						// the failure. On the 301st failure they only count it, which ends the
						// loop with bStop still false.
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							// The event is never signalled, so WaitOne simply blocks for the full
							// delay.
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					catch (System.Data.DBConcurrencyException)
					{
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					catch (Exception)
					{
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					finally
					{
						// The transaction and connection are released after every attempt, so each
						// retry starts on a new connection.
						if (transaction != null)
						{
							transaction.Dispose();
							transaction = null;
						}
						if (myConn.State == ConnectionState.Open)
							myConn.Close();

						myConn.Dispose();
						myConn = null;
					}
				}
				bOut = bStop;
			}
			catch
			{
				bOut = false;
			}
			return bOut;
		}

		/// <summary>
		/// Follows the same retry scheme as CambiaStatoMonitoraggio but has no UPDATE. It only
		/// writes a log row per enabled device of the node, with STATO set to 'IM' or 'FM' by
		/// bStato and MAILSEND set to bMail.
		/// </summary>
		public bool CambiaStatoInvioMail(Guid idNodo, bool bStato, bool bMail)
		{
			bool bOut = true;
			string sSqlInsLog = LOG_DISP_INS;
			try
			{
				WTTransaction transaction = null;

				int nRetry = 0;
				bool bStop = false;

				// The same limits apply: at most 301 attempts, spaced 2.01 s apart.
				while ((!bStop) && (nRetry <= 300))
				{
					WTConnection myConn = new WTConnection(this._sConn);
					if (myConn.State != ConnectionState.Open)
						myConn.Open();

					transaction = myConn.BeginTrans();
					try
					{
						string sSqlSel = "SELECT * FROM DISPOSITIVI_CORRENTI  WHERE ((IDNODO = '" + idNodo.ToString() + "') AND (ABILITATO = 'S'))";
						WTDataAdapter da = new WTDataAdapter(sSqlSel, myConn);

						// Comandi di inserimento
						WTCommand cmdIns = new WTCommand(sSqlInsLog, myConn, transaction);
						cmdIns.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
						cmdIns.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
						cmdIns.AddParameter("@NR", SqlDbType.SmallInt, 2, 0);
						cmdIns.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
						cmdIns.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
						cmdIns.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
						cmdIns.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
						cmdIns.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
						cmdIns.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
						cmdIns.AddParameter("@MAILSEND", SqlDbType.Bit, 4, "MAILSEND");

						da.SetUpdateCommand(cmdIns);

						da.SetTransaction(transaction);

						// aggiornamento

						DataTable dttDisp = new DataTable();
						da.Fill(dttDisp);
						foreach (DataRow dr in dttDisp.Rows)
						{
							dr["DESCRI"] = string.Empty;
							dr["STATO"] = (bStato ? "IM" : "FM");
							dr["MAILSEND"] = bMail;
							dr["DATA"] = DateTime.Now;
						}

						da.update(dttDisp);


						transaction.Commit();
						bStop = true;
					}
					catch (System.Data.SqlClient.SqlException)
					{
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					catch (System.Data.DBConcurrencyException)
					{
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					catch (Exception)
					{
						if (transaction != null)
							transaction.Rollback();

						if (nRetry < 300)
						{
							System.Threading.AutoResetEvent RetryEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
							RetryEvent.WaitOne(delay, false);
							nRetry++;
						}
						else
						{
							nRetry++;
						}
					}
					finally
					{
						if (transaction != null)
						{
							transaction.Dispose();
							transaction = null;
						}
						if (myConn.State == ConnectionState.Open)
							myConn.Close();

						myConn.Dispose();
						myConn = null;
					}
				}
				bOut = bStop;
			}
			catch
			{
				bOut = false;
			}
			return bOut;
		}

		/// <summary>
		/// Lists the devices of node idNodo. With bDett it returns full rows plus the series
		/// acronym, ordered by port, address and description; otherwise it returns only
		/// IDDISPOSITIVO. The detail query uses inner joins, so a device without matching MODULI
		/// and SERIE rows appears only in the id-only list. Returns null on any error.
		/// </summary>
		public DataTable ElencoNodo(Guid idNodo, bool bDett)
		{
			DataTable dtElenco = new DataTable();
			WTConnection myConn = new WTConnection(this._sConn);
			try
			{
				if (myConn.State != System.Data.ConnectionState.Open)
					myConn.Open();

				try
				{
					string sSql;
					if (bDett)
						sSql = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE  WHERE (IDNODO = '" + idNodo.ToString() + "') ORDER BY PORTA, INDIRIZZO_NR,DESCRI";
					else
						sSql = "SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI  WHERE (IDNODO = '" + idNodo.ToString() + "')";

					WTDataAdapter da = new WTDataAdapter(sSql, myConn);
					da.Fill(dtElenco);
				}
				catch
				{
					dtElenco = null;
				}
			}
			catch
			{
				dtElenco = null;
			}
			finally
			{
				if (myConn != null)
				{
					myConn.Close();
					myConn.Dispose();
					myConn = null;
				}
			}
			return dtElenco;
		}
		/// <summary>
		/// Works like ElencoNodo with the condition inverted: it returns the devices whose IDNODO
		/// differs from idNodo, which are the devices of every other node.
		/// </summary>
		public DataTable ElencoRemoti(Guid idNodo, bool bDett)
		{
			DataTable dtElenco = new DataTable();
			WTConnection myConn = new WTConnection(this._sConn);
			try
			{
				if (myConn.State != System.Data.ConnectionState.Open)
					myConn.Open();

				try
				{
					string sSql;
					if (bDett)
						sSql = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE  WHERE (IDNODO <> '" + idNodo.ToString() + "') ORDER BY PORTA, INDIRIZZO_NR,DESCRI";
					else
						sSql = "SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI  WHERE (IDNODO <> '" + idNodo.ToString() + "')";

					WTDataAdapter da = new WTDataAdapter(sSql, myConn);
					da.Fill(dtElenco);
				}
				catch
				{
					dtElenco = null;
				}
			}
			catch
			{
				dtElenco = null;
			}
			finally
			{
				if (myConn != null)
				{
					myConn.Close();
					myConn.Dispose();
					myConn = null;
				}
			}
			return dtElenco;
		}

		/// <summary>
		/// With bRefresh it reruns SEL_ELENCO into _ds under DISP_TABELENCO and returns that table.
		/// Otherwise it returns the cached table, or null if the table was never loaded.
		/// </summary>
		public DataTable Elenco(bool bRefresh)
		{

			if (bRefresh)
			{

				DataTable dt = null;
				// Variabili di lavoro
				WTConnection myConn = new WTConnection(this._sConn);
				try
				{
					// Apertura Connessione
					if (myConn.State != ConnectionState.Open)
						myConn.Open();

					// The old table is removed first, so Fill builds it anew instead of adding
					// rows to it. A failed refresh returns null, and the previous table is not
					// restored.
					if (_ds.Tables.Contains(DISP_TABELENCO))
						_ds.Tables.Remove(DISP_TABELENCO);

					WTDataAdapter da = new WTDataAdapter(SEL_ELENCO, myConn);
					da.Fill(_ds, DISP_TABELENCO);
					dt = _ds.Tables[DISP_TABELENCO];

				}
				catch (Exception excp)
				{
					string sError = excp.Message;
					dt = null;
				}
				finally
				{
					if (myConn != null)
					{
						myConn.Close();
						myConn.Dispose();
						myConn = null;
					}
				}
				return dt;
			}
			else
			{
				if (_ds.Tables.Contains(DISP_TABELENCO))
					return _ds.Tables[DISP_TABELENCO];
				else
					return null;
			}
		}

		/// <summary>
		/// Cached the same way as Elenco, under DISP_TABMONI, and the non-refresh branch ignores
		/// bAll and bStato.
		/// </summary>
		public DataTable StatoMonitoraggi(bool bRefresh, bool bAll, bool bStato)
		{
			if (bRefresh)
			{

				// Variabili di lavoro
				DataTable dt = null;
				WTConnection myConn = new WTConnection(this._sConn);
				try
				{
					// Apertura Connessione
					if (myConn.State != ConnectionState.Open)
						myConn.Open();

					if (_ds.Tables.Contains(DISP_TABMONI))
						_ds.Tables.Remove(DISP_TABMONI);

					// For example, bAll=false and bStato=true append WHERE (ABILITATO = 'S') AND
					// ( MONITORAGGIO = 'S'), while bAll=true drops the ABILITATO filter. In both
					// cases only rows whose MONITORAGGIO matches the requested flag are returned.
					string sSql = SEL_MON + (!bAll ? "WHERE (ABILITATO = 'S') AND " : " WHERE ") + " ( MONITORAGGIO = '" + (bStato ? "S" : "N") + "')";
					WTDataAdapter da = new WTDataAdapter(sSql, myConn);
					da.Fill(_ds, DISP_TABMONI);
					dt = _ds.Tables[DISP_TABMONI];
				}
				catch
				{
					dt = null;
				}
				finally
				{
					if (myConn != null)
					{
						myConn.Close();
						myConn.Dispose();
						myConn = null;
					}
				}
				return dt;
			}
			else
			{
				if (_ds.Tables.Contains(DISP_TABMONI))
					return _ds.Tables[DISP_TABMONI];
				else
					return null;
			}
		}

		/// <summary>
		/// Reads one device with its series acronym. An unknown id gives an empty table and an
		/// error gives null. The inner joins drop the device if its module or series is missing.
		/// </summary>
		public DataTable LeggiDettaglio(Guid IDDisp)
		{
			DataTable dt = new DataTable();
			WTConnection myConn = new WTConnection(this._sConn);
			try
			{
				// Apertura Connessione
				if (myConn.State != ConnectionState.Open)
					myConn.Open();

				string sSql = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE WHERE IDDISPOSITIVO = '" + IDDisp + "'";
				WTDataAdapter da = new WTDataAdapter(sSql, myConn);
				da.Fill(dt);

			}
			catch
			{
				dt = null;
			}
			finally
			{
				if (myConn != null)
				{
					myConn.Close();
					myConn.Dispose();
					myConn = null;
				}
			}
			return dt;
		}

		/// <summary>
		/// Changes the user description of one row in the cached MON table only; nothing is written
		/// to the database. The change is applied only when exactly one row matches the ID, so zero
		/// or duplicate matches leave the table untouched, and any exception is ignored.
		/// </summary>
		public void ModificaNomeDettaglio(Guid idDett, string sNome)
		{
			try
			{
				string sfilter = "ID = '" + idDett.ToString() + "'";

				DataView dv = new DataView(_ds.Tables[MON], sfilter, "", DataViewRowState.CurrentRows);
				if (dv.Count == 1)
				{
					dv[0][DETT_DESCRIUTENTE] = sNome;
				}

			}
			catch
			{
			}
		}

		#endregion


	}
}
