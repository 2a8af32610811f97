/*
 * Builds a cached snapshot, from a SQL Server database, of the devices that belong to nodes other
 * than the configured one, and hands out filtered views of it. A connection string and a non-empty
 * node ID must be set first, through the constructor, OLDConnection and IDNodo. RinfrescaLetture
 * then runs one query per category and fills named tables of a single DataSet held by the
 * instance, retrying on failure. The categories are monitored detail rows, all devices, no-link,
 * mode error, range error and serial error. DaiLetture reads those tables back, picking a table or
 * a TIPO filter from a numeric code, so it returns null until a refresh has created the tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Holds one DataSet across calls. The views DaiLetture returns stay bound to its tables, so a
	/// later RinfrescaLetture clears and refills what earlier views show.
	/// </summary>
	public class dtPolling
	{
		/// <summary>
		/// Same detail query as POLLING but without table hints, so reads take normal shared locks.
		/// It ends without a WHERE clause, so any filter has to be appended after it.
		/// </summary>
		private const string POLLING_WITHOUT_NOLOCK = "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
			"  INNER JOIN DISPOSITIVI_CORRENTI " +
			"  ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
			"INNER JOIN DETTAGLIO_DESCRI " +
			"  ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
			"INNER JOIN VARIABILI " +
			"  ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR ";

		/// <summary>
		/// Device rows plus the AVVIATO flag of their planned cycle. The left outer join keeps
		/// devices that have no planned cycle, with AVVIATO null. The text is identical to
		/// POLLING_CMD_WITHOUT_NOLOCK.
		/// </summary>
		private const string POLLING_INACTIVE_WITHOUT_NOLOCK = "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI " +
			"  LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
			" ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

		private const string POLLING_CMD_WITHOUT_NOLOCK = "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI " +
			"  LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
			" ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

		/// <summary>
		/// Joins each detail row to its device (node, port, address), to its description text and
		/// to the variable type. The description text is aliased NOME, while the row's own NOME
		/// becomes DESCRIUTENTE. The inner joins drop detail rows whose description or variable has
		/// no match. WITH (NOLOCK) reads without shared locks, so it can see uncommitted rows but
		/// does not wait on writers.
		/// </summary>
		private const string POLLING = "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
			" WITH (NOLOCK)" +
			" INNER JOIN DISPOSITIVI_CORRENTI " +
			" WITH (NOLOCK)" +
			" ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
			"INNER JOIN DETTAGLIO_DESCRI " +
			" WITH (NOLOCK)" +
			" ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
			"INNER JOIN VARIABILI " +
			" WITH (NOLOCK)" +
			" ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR ";

		/// <summary>
		/// NOLOCK form of POLLING_INACTIVE_WITHOUT_NOLOCK. RinfrescaLetture appends a WHERE clause
		/// to it for four of its tables.
		/// </summary>
		private const string POLLING_INACTIVE = "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI " +
			" WITH (NOLOCK)" +
			" LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI" +
			" WITH (NOLOCK)" +
			" ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

		/// <summary>
		/// Same text as POLLING_INACTIVE. RinfrescaLetture builds one adapter from it with a STATO
		/// = '1' filter.
		/// </summary>
		private const string POLLING_CMD = "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI " +
			" WITH (NOLOCK)" +
			" LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI" +
			" WITH (NOLOCK)" +
			" ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

		/// <summary>
		/// Names of the DataSet tables that RinfrescaLetture fills and DaiLetture reads; both sides
		/// must use the same names.
		/// </summary>
		private const string TAB_MON = "MON";
		private const string TAB_INA = "INA";
		private const string TAB_NOLINK = "NOL";
		private const string TAB_ERRMODE = "ERRMODE";
		private const string TAB_ERRRANGEMODE = "ERRRANGEMODE";
		private const string TAB_ERRSERIALE = "ERRSERIALE";

		private DBConnection _connc;

		private PeltaDex.WTDataAdapter _daMon;
		private PeltaDex.WTDataAdapter _daInactive;
		private PeltaDex.WTDataAdapter _daNoLink;
		private PeltaDex.WTDataAdapter _daErrSeriale;
		private PeltaDex.WTDataAdapter _daErrMode;
		private PeltaDex.WTDataAdapter _daErrRangeMode;
		private PeltaDex.WTDataAdapter _daRemoteCmd;

		/// <summary>
		/// Guid.Empty here means no node is set, and RinfrescaLetture refuses to run in that case.
		/// Every query excludes rows whose IDNODO equals this value.
		/// </summary>
		private Guid _idNodo = Guid.Empty;
		private string _sConn = string.Empty;

		/// <summary>
		/// Created once with the instance and reused by every refresh. A table appears in it only
		/// when Fill first runs for that name.
		/// </summary>
		private DataSet _ds = new DataSet();

		public dtPolling()
		{
		}

		public dtPolling(string sConn)
		{
			this._sConn = sConn;
		}

		public DBConnection OLDConnection
		{
			// Builds a new DBConnection from the stored string on every read rather than returning
			// a kept object.
			get { return new DBConnection(this._sConn); }
			set
			{
				// A null assignment is ignored and the current connection string stays.
				if (value != null)
				{
					this._sConn = value.connectionString;
				}
			}
		}

		public Guid IDNodo
		{
			get { return this._idNodo; }
			set { this._idNodo = value; }
		}

		/// <summary>
		/// Riferschi le letture dei contatori e dei nolink
		/// </summary>
		/// <returns>Bool</returns>
		public bool RinfrescaLetture(string sIDLingua)
		{
			bool result = false;
			int iRepeat = 0;

			// Created before the argument check. Inside the loop it is disposed and set to null
			// after each attempt, so each retry works on a fresh connection.
			PeltaDex.WTConnection wtConn = new PeltaDex.WTConnection(this._sConn);

			// Without a connection string or a node ID nothing is queried and false is returned.
			if (!string.IsNullOrEmpty(this._sConn) && this._idNodo != Guid.Empty)
			{
				try
				{
					// il while con il successivo repeat serve a far eseguire al massimo 30 volte la 
					// sequenza di istruzioni descritta in esso. esso viene interrotto o se una delle 
					// operazioni va a buon fine (result = true)
					// oppure quando sono state fatte 30 iterazioni

					while (!result && iRepeat < 30)
					{
						iRepeat++;

						if (wtConn == null)
						{
							wtConn = new PeltaDex.WTConnection(this._sConn);
						}

						// Open sits outside the inner try. If it throws, the outer catch ends the
						// loop at once with false and no further attempts are made.
						if (wtConn.State != ConnectionState.Open)
						{
							wtConn.Open();
						}

						try
						{
							string sSQL;

							// Selects detail rows of enabled, monitored devices whose STATO is
							// none of '0', '1', '4' or 'EM', with descriptions in the requested
							// language. Before the language code is spliced into the SQL, its
							// single quotes are doubled and null becomes an empty string. The node
							// Guid's text form holds no quotes.
							sSQL = "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
								 " WITH (NOLOCK)" +
								 " INNER JOIN DISPOSITIVI_CORRENTI " +
								 " WITH (NOLOCK)" +
								 " ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
								 "INNER JOIN DETTAGLIO_DESCRI " +
								 " WITH (NOLOCK)" +
								 " ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
								 "INNER JOIN VARIABILI " +
								 " WITH (NOLOCK)" +
								 " ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR " +
								 " WHERE( (dbo.DISPOSITIVI_CORRENTI.ABILITATO = 'S') " +
								 "AND (dbo.DISPOSITIVI_CORRENTI.MONITORAGGIO = 'S') " +
								 "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '0') " +
								 "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '1') " +
								 "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '4') " +
								 "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> 'EM') " +
								 "AND (dbo.DETTAGLIO_DESCRI.IDLINGUA = '" + (sIDLingua ?? string.Empty).Replace("'", "''") + "') " +
								 "AND (IDNODO <> '" + this._idNodo.ToString() + "'))";

							PeltaDex.WTDataAdapter daMon = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							// All devices of other nodes, whatever their state or monitoring flag.
							sSQL = POLLING_INACTIVE +
									" WHERE (IDNODO <> '" + this._idNodo.ToString() + "')";

							PeltaDex.WTDataAdapter daInactive = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							// Monitored devices with STATO '1' go to the no-link table. The next
							// two adapters pick 'EM' and 'ER' in the same way.
							sSQL = POLLING_INACTIVE +
									" WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + this._idNodo.ToString() + "') AND (STATO = '1'))";

							PeltaDex.WTDataAdapter daNoLnk = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							sSQL = POLLING_INACTIVE +
									" WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + this._idNodo.ToString() + "') AND (STATO = 'EM'))";

							PeltaDex.WTDataAdapter daErrMode = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							sSQL = POLLING_INACTIVE +
									" WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + this._idNodo.ToString() + "') AND (STATO = 'ER'))";

							PeltaDex.WTDataAdapter daErrRangeMode = new PeltaDex.WTDataAdapter(sSQL, wtConn);


							// Serial-error rows carry only IDDISPOSITIVO, not the joined columns
							// of the other tables.
							sSQL = "SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WITH(NOLOCK) WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + this._idNodo.ToString() + "') AND (STATO = '4'))";
							PeltaDex.WTDataAdapter daErrSeriale = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							sSQL = POLLING_CMD + " WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + this._idNodo.ToString() + "') AND (STATO = '1'))";
							PeltaDex.WTDataAdapter daCmd = new PeltaDex.WTDataAdapter(sSQL, wtConn);

							// Fill appends to an existing table, so each table is emptied first;
							// otherwise rows from the previous refresh would stay beside the new
							// ones. All six are cleared before any Fill, so a failure part way
							// leaves some tables empty until a retry succeeds.
							if (this._ds.Tables.Contains(TAB_INA))
							{
								this._ds.Tables[TAB_INA].Clear();
							}
							if (this._ds.Tables.Contains(TAB_MON))
							{
								this._ds.Tables[TAB_MON].Clear();
							}
							if (this._ds.Tables.Contains(TAB_NOLINK))
							{
								this._ds.Tables[TAB_NOLINK].Clear();
							}
							if (this._ds.Tables.Contains(TAB_ERRSERIALE))
							{
								this._ds.Tables[TAB_ERRSERIALE].Clear();
							}
							if (this._ds.Tables.Contains(TAB_ERRMODE))
							{
								this._ds.Tables[TAB_ERRMODE].Clear();
							}
							if (this._ds.Tables.Contains(TAB_ERRRANGEMODE))
							{
								this._ds.Tables[TAB_ERRRANGEMODE].Clear();
							}

							// result is set only after all six fills succeed, so one failing query
							// makes the next attempt repeat the whole set.
							daInactive.Fill(this._ds, TAB_INA);
							daMon.Fill(this._ds, TAB_MON);
							daNoLnk.Fill(this._ds, TAB_NOLINK);
							daErrSeriale.Fill(this._ds, TAB_ERRSERIALE);
							daErrMode.Fill(this._ds, TAB_ERRMODE);
							daErrRangeMode.Fill(this._ds, TAB_ERRRANGEMODE);
							result = true;
						}
						catch (SqlException)
						{
							// Before attempt 30 the loop pauses: WaitOne on an AutoResetEvent that
							// nobody signals times out after 2 seconds. The worst case is 29
							// pauses, about 58 seconds plus query time, before false is returned.
							if (iRepeat < 30)
							{
								System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
								System.TimeSpan myTimeSpan = new TimeSpan(0, 0, 0, 2, 0);
								myEvent.WaitOne(myTimeSpan);
								myEvent.Close();
							}
							else
							{
								result = false;
							}
						}
						catch (Exception)
						{
							// Other exceptions are retried exactly like SqlException.
							if (iRepeat < 30)
							{
								System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
								System.TimeSpan myTimeSpan = new TimeSpan(0, 0, 0, 2, 0);
								myEvent.WaitOne(myTimeSpan);
								myEvent.Close();
							}
							else
							{
								result = false;
							}
						}
						finally
						{
							// Runs after every attempt, success or failure. Setting wtConn to null
							// makes the loop create a new connection. It also leaves the outer
							// finally nothing to dispose, unless Open threw before this block was
							// reached.
							if (wtConn.State == ConnectionState.Open)
							{
								wtConn.Close();
							}
							wtConn.Dispose();
							wtConn = null;
						}
					}
				}
				catch (SqlException)
				{
					result = false;
				}
				catch (Exception)
				{
					result = false;
				}
				finally
				{
					if (wtConn != null)
					{
						wtConn.Dispose();
					}
				}
			}
			else
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Codes 5, 6, 10, 11 and 12 return a whole table: inactive, no-link, serial error, mode
		/// error and range error. Any other code filters the monitoring table by TIPO, sorted by
		/// node, device and ORDINE_VIS. Returns null if the needed table has never been filled.
		/// </summary>
		public DataView DaiLetture(int iTipoLettura)
		{
			DataView dv = null;

			if (iTipoLettura == 5 && this._ds.Tables.Contains(TAB_INA))
			{
				dv = new DataView(this._ds.Tables[TAB_INA], "", "", DataViewRowState.CurrentRows);
			}
			else if (iTipoLettura == 6 && this._ds.Tables.Contains(TAB_NOLINK))
			{
				dv = new DataView(this._ds.Tables[TAB_NOLINK], "", "", DataViewRowState.CurrentRows);
			}
			else if (iTipoLettura == 11 && this._ds.Tables.Contains(TAB_ERRMODE))
			{
				dv = new DataView(this._ds.Tables[TAB_ERRMODE], "", "", DataViewRowState.CurrentRows);
			}
			else if (iTipoLettura == 12 && this._ds.Tables.Contains(TAB_ERRRANGEMODE))
			{
				dv = new DataView(this._ds.Tables[TAB_ERRRANGEMODE], "", "", DataViewRowState.CurrentRows);
			}
			else if (iTipoLettura == 10 && this._ds.Tables.Contains(TAB_ERRSERIALE))
			{
				dv = new DataView(this._ds.Tables[TAB_ERRSERIALE], "", "", DataViewRowState.CurrentRows);
			}
			else if (this._ds.Tables.Contains(TAB_MON))
			{
				// Also reached when the table for code 5, 6, 10, 11 or 12 is missing, because
				// those branches test Contains as well as the code.
				try
				{
					string sFilter = "TIPO = ";
					string sSort = "IDNODO, IDDISPOSITIVO, ORDINE_VIS";

					// A code outside 0 to 4 leaves the filter as "TIPO = " with no operand, and so
					// does a whole-table code that fell through. The DataView rejects that
					// expression and the catch returns null. Example: code 2 gives TIPO = 'O', the
					// output rows.
					switch (iTipoLettura)
					{
						case 0: // monitoraggio
							sFilter += "'M'";
							break;
						case 1: // controllo ingressi
							sFilter += "'I'";
							break;
						case 2: // controllo uscite
							sFilter += "'O'";
							break;
						case 3: // controllo allarmi
							sFilter += "'A'";
							break;
						case 4: // controllo preallarmi
							sFilter += "'P'";
							break;
					}

					// Empty filter and sort strings in the other branches mean all rows in table
					// order; here only matching rows are shown, in sSort order.
					dv = new DataView(this._ds.Tables[TAB_MON], sFilter, sSort, DataViewRowState.CurrentRows);
				}
				catch
				{
					if (dv != null)
					{
						dv.Dispose();
					}
					dv = null;
				}
			}

			return dv;
		}
	}
}
