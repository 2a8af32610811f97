/*
 * Builds an instrument's detail rows from the variables of its module template, points the
 * template's cross-references at the new rows, and replaces the instrument's stored details in one
 * transaction, retrying on failure. The class also keeps snapshots of its dataset (_ds), and
 * ArchiviaLog reads the log snapshot to insert measurement rows and state-change rows in one
 * transaction. This means CloneLocalDataset with the log type has to run before ArchiviaLog. Each
 * database method opens its own connection and closes it before returning.
 */
using System;
using System.Data;							// Dataset, ...
using System.Data.SqlClient;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	public partial class dtDispositivo {

		/// <summary>
		/// Returns -1 if nothing was saved, 0 if the details were saved without the TPC step, and 1
		/// if the TPC step also succeeded. Every failure, including a missing instrument, is
		/// swallowed by the outer catch and ends as -1.
		/// </summary>
		public static int ConfiguraStrumento(string sConn, Guid idDisp, int iValMOD) {
			int iRes = -1;
			DBConnection wtConn = null;

			try {
				// This connection is used for all the reads, and for the first save attempt only.
				// The finally block of each attempt disposes it and sets it to null, so a retry
				// builds a new one.
				wtConn = new DBConnection(sConn);
				if(wtConn.State != ConnectionState.Open) wtConn.Open();

				// Modulo dello Strumento
				string strSql = "SELECT IDMODULO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
				WTCommand wtCmd = new WTCommand(strSql, wtConn);
				wtCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
				// When the instrument has no row, ExecuteScalar gives null, the unboxing cast
				// throws, and the method returns -1 with nothing written.
				Guid idMod = (Guid)wtCmd.ExecuteScalar();

				// Previsti in rete
				dtModuli dtmod = new dtModuli(wtConn);
				// One row per template variable, chosen by module and iValMOD. Each row carries
				// the template's own ID, which the remapping below relies on.
				DataTable dt = dtmod.DaiDettagli(idMod, iValMOD);

				// Tabella di MAPPE
				DataTable dtMap = new DataTable();
				// Maps each template variable ID (the primary key, so Rows.Find works) to the new
				// detail ID and to the value that new row starts with.
				dtMap.Columns.Add("ModuloID", typeof(Guid));
				dtMap.Columns.Add("DettID", typeof(Guid));
				dtMap.Columns.Add("Valore", typeof(double));
				DataColumn[] p = new DataColumn[1];
				p[0] = dtMap.Columns["ModuloID"];
				dtMap.PrimaryKey = p;

				// Tabella di insert
				WTDataAdapter wtdad = new WTDataAdapter("SELECT * FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO IS NULL)", wtConn);
				// Every parameter is bound by name to the dtDispDett column of the same name, and
				// the DETT_ fields hold those column names. Because of this binding, the adapter's
				// update inserts every added row with this one command.
				strSql = INS_CONF;

				WTCommand wtInsCmd = new WTCommand(strSql, wtConn);
				wtInsCmd.AddParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, "ID");
				wtInsCmd.AddParameter("@NOME", System.Data.SqlDbType.VarChar, 100, "NOME");
				wtInsCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
				wtInsCmd.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
				wtInsCmd.AddParameter("@TIPO", System.Data.SqlDbType.Char, 1, DETT_TIPO);
				wtInsCmd.AddParameter("@IMPOSTAZIONI", System.Data.SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
				wtInsCmd.AddParameter("@FROMSTRUM", System.Data.SqlDbType.Char, 1, DETT_FROMSTRUM);
				wtInsCmd.AddParameter("@TOSTRUM", System.Data.SqlDbType.Char, 1, DETT_TOSTRUM);
				wtInsCmd.AddParameter("@IDVAR", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
				wtInsCmd.AddParameter("@UDM", System.Data.SqlDbType.VarChar, 20, DETT_UDM);
				wtInsCmd.AddParameter("@VISUALIZZA", System.Data.SqlDbType.Char, 1, DETT_VISUALIZZA);
				wtInsCmd.AddParameter("@SALVA", System.Data.SqlDbType.Char, 1, DETT_SALVA);
				wtInsCmd.AddParameter("@PRINCIPALE", System.Data.SqlDbType.Char, 1, DETT_PRINCIPALE);
				wtInsCmd.AddParameter("@DECIMALI", System.Data.SqlDbType.SmallInt, 1, DETT_DECIMALI);
				wtInsCmd.AddParameter("@ID_MAX", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
				wtInsCmd.AddParameter("@ID_MIN", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
				wtInsCmd.AddParameter("@VAL_MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
				wtInsCmd.AddParameter("@VAL_MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
				wtInsCmd.AddParameter("@ID_OFFSET", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
				wtInsCmd.AddParameter("@VAL_OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
				wtInsCmd.AddParameter("@ID_RITARDOALLARME", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
				wtInsCmd.AddParameter("@RITARDO_ALLARME", System.Data.SqlDbType.Int, 4, "RITARDO_ALLARME");
				wtInsCmd.AddParameter("@VALORE", System.Data.SqlDbType.Float, 8, "VALORE");
				wtInsCmd.AddParameter("@DATA", System.Data.SqlDbType.DateTime, 8, "DATA");
				wtInsCmd.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
				wtInsCmd.AddParameter("@TIMER", System.Data.SqlDbType.Int, 4, "TIMER");
				wtInsCmd.AddParameter("@STEP", System.Data.SqlDbType.Float, 8, DETT_STEP);
				wtInsCmd.AddParameter("@INVERTI", System.Data.SqlDbType.Bit, 1, DETT_INVERTI);
				wtInsCmd.AddParameter("@ORDINE_VIS", System.Data.SqlDbType.SmallInt, 2, DETT_NRORDER);
				wtInsCmd.AddParameter("@AUT_CICLI", System.Data.SqlDbType.Bit, 1, DETT_AUTOCICLO);
				wtInsCmd.AddParameter("@DISPLAYNR", System.Data.SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
				wtInsCmd.AddParameter("@ICONANR", System.Data.SqlDbType.SmallInt, 2, DETT_NRICONA);
				wtInsCmd.AddParameter("@ICONATPCNR", System.Data.SqlDbType.SmallInt, 2, DETT_NRICONATPC);
				wtInsCmd.AddParameter("@EVENTO_PER", System.Data.SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
				wtInsCmd.AddParameter("@SHARED_DATA", System.Data.SqlDbType.Bit, 1, DETT_SHDATA);
				wtInsCmd.AddParameter("@FORM_MAX", System.Data.SqlDbType.VarChar, 300, DETT_FORM_MAX);
				wtInsCmd.AddParameter("@FORM_MIN", System.Data.SqlDbType.VarChar, 300, DETT_FORM_MIN);
				wtInsCmd.AddParameter("@SALVA_LOG", System.Data.SqlDbType.VarChar, 1, DETT_SALVALOG);
				wtInsCmd.AddParameter("@ICONAPR", System.Data.SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
				wtInsCmd.AddParameter("@HACCP_ABILITATO", System.Data.SqlDbType.Bit, 1, "HACCP_ABILITATO");
				wtInsCmd.AddParameter("@HACCP_CONSENTITO", System.Data.SqlDbType.Char, 1, "HACCP_CONSENTITO");
				wtInsCmd.AddParameter("@AS_ALARM", System.Data.SqlDbType.Char, 1, DETT_AS_ALARM);
				wtInsCmd.AddParameter("@CAN_CUSTOM_DESCRI", System.Data.SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
				wtInsCmd.AddParameter("@EXTRAINFOMAIL_ABILITATO", System.Data.SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
				
				wtdad.SetInsertCommand(wtInsCmd);

				DataTable dtDispDett = new DataTable();
				// The filter selects detail rows that belong to no instrument. The fill gives
				// dtDispDett the detail table's column layout, and the new rows are built against
				// it.
				wtdad.Fill(dtDispDett);

				// Analizzo gli ingressi in MODULO
				DataRow dr;
				DataRow drCloned;
				// First pass: create one Added row per template variable with a fresh ID.
				// Cross-references still hold template IDs here, because a reference may point to
				// a variable that is created later in the loop.
				foreach(DataRow rwMod in dt.Rows) {

					// Creo l'ingresso
					dr = dtDispDett.NewRow();

					dr["ID"] = System.Guid.NewGuid();
					dr["NOME"] = rwMod["NOME"];
					dr["IDDISPOSITIVO"] = idDisp;
					dr["IDDESCRI"] = rwMod["IDDESCRI"];
					dr[DETT_TIPO] = rwMod[DETT_TIPO];
					dr[DETT_IMPOSTAZIONI] = rwMod[DETT_IMPOSTAZIONI];
					dr[DETT_FROMSTRUM] = rwMod[DETT_FROMSTRUM];
					dr[DETT_TOSTRUM] = rwMod[DETT_TOSTRUM];
					dr[DETT_IDVAR] = rwMod[DETT_IDVAR];
					dr[DETT_UDM] = rwMod[DETT_UDM];
					dr[DETT_DECIMALI] = rwMod[DETT_DECIMALI];
					dr[DETT_VISUALIZZA] = rwMod[DETT_VISUALIZZA];
					dr[DETT_SALVA] = rwMod[DETT_SALVA];
					dr[DETT_PRINCIPALE] = rwMod[DETT_PRINCIPALE];
					dr["VALORE"] = rwMod["VAL_DEFAULT"];
					dr[DETT_ID_MAX] = rwMod[DETT_ID_MAX];
					dr[DETT_ID_MIN] = rwMod[DETT_ID_MIN];
					dr["VAL_MAX"] = rwMod["VAL_MAX"];
					dr["VAL_MIN"] = rwMod["VAL_MIN"];
					dr[DETT_ID_OFFSET] = rwMod[DETT_ID_OFFSET];
					dr["VAL_OFFSET"] = rwMod["VAL_OFFSET"];
					// Il valore viene assegnato per le entrate binarie, per le entrate seriali viene messo a zero se il RITARDO_ALLARME
					// non viene assegnato in modulo, per le entrate analogiche vine mantenuto nullo.
					dr["RITARDO_ALLARME"] = rwMod["RITARDO_ALLARME"] == System.DBNull.Value ? (rwMod[DETT_TIPO].ToString() == "A" ||
												rwMod[DETT_ID_MIN] != System.DBNull.Value || rwMod[DETT_ID_MAX] != System.DBNull.Value ||
												rwMod["VAL_MAX"] != System.DBNull.Value || rwMod["VAL_MIN"] != System.DBNull.Value ?
													(object)0 : rwMod["RITARDO_ALLARME"]) : rwMod["RITARDO_ALLARME"];
					dr[DETT_IDRITARDO_ALLARME] = rwMod[DETT_IDRITARDO_ALLARME];
					dr[DETT_STEP] = rwMod[DETT_STEP];
					dr[DETT_INVERTI] = rwMod[DETT_INVERTI];
					dr[DETT_NRORDER] = rwMod[DETT_NRORDER];
					dr[DETT_AUTOCICLO] = rwMod[DETT_AUTOCICLO];
					dr[DETT_NRDISPLAY] = rwMod[DETT_NRDISPLAY];
					dr[DETT_NRICONA] = rwMod[DETT_NRICONA];
					dr[DETT_NRICONATPC] = rwMod[DETT_NRICONATPC];
					dr[DETT_PRIORITA_ICONA] = rwMod[DETT_PRIORITA_ICONA];
					dr[DETT_EVENT_FOR] = rwMod[DETT_EVENT_FOR];
					// Shared data always starts off, whatever the template says.
					dr[DETT_SHDATA] = false;
					dr[DETT_FORM_MAX] = rwMod[DETT_FORM_MAX];
					dr[DETT_FORM_MIN] = rwMod[DETT_FORM_MIN];
					dr[DETT_SALVALOG] = rwMod[DETT_SALVALOG];

					// Per le entrate digitali in uscita viene messo di default stato = ERR
					if (dr[DETT_FROMSTRUM].ToString() == "N" && dr[DETT_TOSTRUM].ToString() == "S")
					{
						// This state and the zero value are set before the map row is written. Any
						// limit that references this variable therefore picks up 0 as its value.
						dr["STATO"] = "10";		// aggiunto in seguito assieme a Colore
						dr["VALORE"] = 0;
					}
					
					dr["HACCP_CONSENTITO"] = rwMod["HACCP_CONSENTITO"];
					// Enabled only when the template's HACCP_DEFAULT is exactly "S"; any other
					// value, including DBNull, gives false.
					dr["HACCP_ABILITATO"] = rwMod["HACCP_DEFAULT"].ToString() == "S" ? true : false;
					dr[DETT_AS_ALARM] = rwMod[DETT_AS_ALARM];

					dtDispDett.Rows.Add(dr);

					drCloned = dtMap.NewRow();
					drCloned["ModuloID"] = rwMod["ID"];
					drCloned["DettID"] = dr["ID"];
					// Valore records the new row's starting value, which is the template default,
					// or 0 for the output case above.
					drCloned["Valore"] = dr["VALORE"];

					dtMap.Rows.Add(drCloned);
				}

				// Sostituisco gli id che fanno riferimento al modulo con quelli nuovi 
				// dello strumento
				foreach(DataRow rw in dtDispDett.Rows) {
					if(rw[DETT_ID_MAX] != System.DBNull.Value) {
						DataRow rwRiga = dtMap.Rows.Find(rw[DETT_ID_MAX]);
						if(rwRiga != null) {
							rw[DETT_ID_MAX] = rwRiga["DettID"];
							// The limit takes the referenced variable's starting value. Example:
							// template row A has ID_MAX pointing to template row B, whose default
							// is 80. New A then points to new B and gets VAL_MAX 80. If B's value
							// is DBNull, A keeps its own VAL_MAX.
							if(rwRiga["Valore"] != System.DBNull.Value) rw["VAL_MAX"] = rwRiga["Valore"];
						}
					}
					
					if(rw[DETT_ID_MIN] != System.DBNull.Value) {
						DataRow rwRiga = dtMap.Rows.Find(rw[DETT_ID_MIN]);
						if(rwRiga != null) {
							rw[DETT_ID_MIN] = rwRiga["DettID"];
							if(rwRiga["Valore"] != System.DBNull.Value) rw["VAL_MIN"] = rwRiga["Valore"];
						}
					}

					if(rw[DETT_ID_OFFSET] != System.DBNull.Value) {
						DataRow rwRiga = dtMap.Rows.Find(rw[DETT_ID_OFFSET]);
						if(rwRiga != null) {
							rw[DETT_ID_OFFSET] = rwRiga["DettID"];
							if(rwRiga["Valore"] != System.DBNull.Value) rw["VAL_OFFSET"] = rwRiga["Valore"];
						}
					}

					if(rw[DETT_EVENT_FOR] != System.DBNull.Value) {
						DataRow rwRiga = dtMap.Rows.Find(rw[DETT_EVENT_FOR]);
						if(rwRiga != null) {
							rw[DETT_EVENT_FOR] = rwRiga["DettID"];
						}
					}
					if(rw[DETT_FORM_MAX] != System.DBNull.Value) {
						string formula = rw[DETT_FORM_MAX].ToString();
						// The formula text and the full map are passed to
						// Utilities.TraduciFormula, and its result replaces the stored formula.
						rw[DETT_FORM_MAX] = Utilities.TraduciFormula(formula, dtMap);
					}
					if(rw[DETT_FORM_MIN] != System.DBNull.Value) {
						string formula = rw[DETT_FORM_MIN].ToString();
						rw[DETT_FORM_MIN] = Utilities.TraduciFormula(formula, dtMap);
					}
				} // per ogni riga da copiare


				// Sezione TPC
				// Verifico se strumento è un TPC
				strSql = "SELECT COUNT(POS) AS Expr1 FROM TPC_ROW WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
				wtCmd = new WTCommand(strSql, wtConn);
				wtCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
				// COUNT gives an int. Exactly one TPC row for this instrument makes it a TPC, and
				// that triggers the TPC section inside the transaction.
				int nrRows = (int)wtCmd.ExecuteScalar();

				// A questo punto le eventuali variabili di default sono state aggiunte,
				// provvedo a modificare i valori di default
				WTTransaction trans = null;
				int contatore = 0;
				bool salvata = false;

				// backup del datatable
				wtdad.DataBackup_Backup(dtDispDett);
				// contatore runs from 0 to 300, so there are at most 301 attempts. After the last
				// failure the loop ends with iRes still -1.
				while(!salvata && contatore <= 300) {

					if(wtConn == null) wtConn = new DBConnection(sConn);
					if(wtConn.State != ConnectionState.Open) wtConn.Open();
					trans = wtConn.BeginTrans();
					try {
						iRes = -1;

						strSql = "UPDATE DISPOSITIVI_CORRENTI SET "
							+ " VAL_MOD=@VAL_MOD"
							+ " WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";

						wtCmd = new WTCommand(strSql, wtConn, trans);
						wtCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
						wtCmd.AddParameter("@VAL_MOD", System.Data.SqlDbType.Int, 4, iValMOD);
						int iUpdated = wtCmd.ExecuteNonQuery();
						// Updating the module value doubles as an existence check. If no single
						// row matches, the transaction is rolled back, salvata still becomes true,
						// and the method returns -1.
						if(iUpdated == 1) {
							// Cancello le vecchie impostazioni
							strSql = "DELETE DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
							wtCmd = new WTCommand(strSql, wtConn, trans);
							wtCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
							wtCmd.ExecuteNonQuery();


							// From the second attempt on, the table is restored from the backup
							// before the update. This lets the retry insert every row again,
							// whatever state the failed update left the rows in.
							if(contatore > 0) wtdad.DataBackup_Restore(ref dtDispDett);
							wtdad.SetConnection(wtConn);
							wtdad.SetTransaction(trans);
							// Runs after the DELETE in the same transaction, so the instrument's
							// old details and new details never coexist once the transaction
							// commits.
							wtdad.update(dtDispDett);

							// TPC
							if(nrRows == 1) {

								// The old TPC row ID is captured while the instrument's TPC entry
								// is removed and appended again. The maps are then re-pointed from
								// the old ID to the new one; when no new ID is found, the
								// instrument's map entries are deleted instead.
								Guid idOld = Guid.Empty;
								dtTPC.EliminaStrumento(idDisp, wtConn, trans, ref idOld);
								if(dtTPC.AccodaNuovoStrumento(idDisp, wtConn, trans)) {

									Guid idNew = Guid.Empty;
									dtTPC.GetIDTPCROW(idDisp, wtConn, trans, out idNew);
									if(Guid.Empty != idNew) {
										dtMaps.SostituisciIDRowTPC(idOld, idNew, wtConn, trans);
									} else {
										dtMaps.EliminaStrumento(idDisp, wtConn, trans);
									}

									// This is set only when the new TPC entry was appended. The
									// commit below still runs if appending failed, and in that
									// case the result is 0.
									iRes = 1;
								}
							}
							
							trans.Commit();

							// Turns the initial -1 into 0 once the commit succeeds, so a saved
							// configuration without TPC reinsertion reports 0.
							iRes = iRes == 1 ? 1 : 0;


						} else {
							trans.Rollback();
						}

						salvata = true;
					} catch(SqlException) {
						// All three handlers behave the same way. Each rolls back, waits 2.01
						// seconds (2 s plus 10 ms) on an event that is never signalled, and counts
						// the attempt.
						if(trans != null) trans.Rollback();
						if (contatore < 300) {
							System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan toTime = new TimeSpan(0,0,0,2,10);
							oEvent.WaitOne(toTime, false);
							oEvent.Close();
							contatore++;

						} else {
							contatore++;
						}
					} catch(DBConcurrencyException) {
						if(trans != null) trans.Rollback();
						if (contatore < 300) {
							System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan toTime = new TimeSpan(0,0,0,2,10);
							oEvent.WaitOne(toTime, false);
							oEvent.Close();
							contatore++;

						} else {
							contatore++;
						} 
					} catch(Exception) {
						if(trans != null) trans.Rollback();
						if (contatore < 300) {
							System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
							TimeSpan toTime = new TimeSpan(0,0,0,2,10);
							oEvent.WaitOne(toTime, false);
							oEvent.Close();
							contatore++;
						} else {
							contatore++;
						}
					} finally {
						if (trans != null) trans.Dispose();
						trans = null;
						if(wtConn.State==ConnectionState.Open) wtConn.Close();
						wtConn.Dispose();
						wtConn = null;
					}
				}

				// Discards the backup once the loop is over, whether or not the save succeeded.
				wtdad.DataBackup_Reset();

			}
			catch {
				if(wtConn != null) {
					if(wtConn.State == ConnectionState.Open) wtConn.Close();
					wtConn.Dispose();
					wtConn = null;
				}
			}

			return iRes;
		}


		public void CloneLocalDataset(CLONE_TYPE t)
		{
			// Each case replaces one snapshot with a full copy (schema and data) of _ds. The
			// previous snapshot is cleared first, and any other reference to it sees it emptied.
			switch (t)
			{
				case CLONE_TYPE.refresh:
					if (null != _dsLocalClone_REFRESH)
						_dsLocalClone_REFRESH.Clear();

					_dsLocalClone_REFRESH = _ds.Copy();
					break;

				case CLONE_TYPE.singlerefresh:
					if (_dsLocalClone_SINGLEREFRESH != null)
						_dsLocalClone_SINGLEREFRESH.Clear();

					_dsLocalClone_SINGLEREFRESH = _ds.Copy();
					break;
				
				// ArchiviaLog reads this snapshot. It works on the data as it was at the last call
				// with this type, not on the live _ds.
				case CLONE_TYPE.log:
					if (null != _dsLocalClone_LOG)
						_dsLocalClone_LOG.Clear();

					_dsLocalClone_LOG = _ds.Copy();
					break;

				default:
					break;
			}
		}
		
		/// <summary>
		/// Returns true only when the instrument row exists with both HACCP_ABILITATO and
		/// HACCP_CONSENTITO equal to 'S'. No row, a DBNull result or any exception all give false.
		/// </summary>
		public static bool IsHACCP(string sConn, Guid idDisp) {
			
			bool isHACCP = false;
			DBConnection wtConn = new DBConnection(sConn);
			try {

				if(wtConn.State != ConnectionState.Open) wtConn.Open();
				
				WTCommand wtCmd = new WTCommand("SELECT HACCP_ABILITATO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO=@IDDISPOSITIVO) AND (HACCP_ABILITATO='S') AND (HACCP_CONSENTITO='S')", wtConn);
				wtCmd.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
				object res = wtCmd.ExecuteScalar();
				// ExecuteScalar gives null when no row matches the WHERE clause, so the null check
				// covers an unknown instrument or disabled HACCP.
				if(res != null && res.ToString() == "S") isHACCP = true;

			} catch {
				isHACCP = false;
			} finally {
				if(wtConn.State != ConnectionState.Closed) wtConn.Close();
			}
			return isHACCP;
		}

		/// <param name="bResetValue">true quando occorre resettare i valori di DATA per generare un nuovo log</param>
		public int ArchiviaLog(Guid IDDisp, string sTipo, bool bResetValue, bool bLogState, ref string sMsg) {
			
			// Returns 0 on success, or 1 with the reason in sMsg. IDDisp equal to Guid.Empty logs
			// every instrument in the log snapshot; any other value restricts both logs to that
			// instrument.
			int iRes = 0;
			WTConnection wtConn = new WTConnection(_sConn);
			int iNrTentativi = 0;
			bool bArchiviati = false;
			sMsg = string.Empty;

			try {
				if(wtConn.State != ConnectionState.Open) wtConn.Open();

				#region Registrazione Misure
					#region DataTable di INSERIMENTO MISURE
					// In-memory staging table whose added rows become the measurement inserts. Its
					// columns match the parameter source columns bound below.
					DataTable dt = new DataTable();
					dt.Columns.Add("IDDISPOSITIVO", System.Type.GetType("System.Guid"));
					dt.Columns.Add("IDDESCRI", System.Type.GetType("System.Guid"));
					dt.Columns.Add("VAL_MAX", System.Type.GetType("System.Single"));
					dt.Columns.Add("VAL_MIN", System.Type.GetType("System.Single"));
					dt.Columns.Add("VAL_OFFSET", System.Type.GetType("System.Single"));
					dt.Columns.Add("VALORE", System.Type.GetType("System.Single"));
					dt.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
					dt.Columns.Add("STATO", System.Type.GetType("System.String"));
					#endregion DataTable di INSERIMENTO MISURE

					#region DataTable di INSERIMENTO LOG STATE
					DataTable dtd = new DataTable();
					// The state table gets columns only when state logging is requested. Every
					// later use of it is guarded by the same flag.
					if(bLogState) {
						dtd.Columns.Add("IDDISPOSITIVO", System.Type.GetType("System.Guid"));
						dtd.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
						dtd.Columns.Add(LOG_DISP_NR, System.Type.GetType("System.Int16"));
						dtd.Columns.Add("IDMODULO", System.Type.GetType("System.Guid"));
						dtd.Columns.Add("IDNODO", System.Type.GetType("System.Guid"));
						dtd.Columns.Add("PORTA", System.Type.GetType("System.String"));
						dtd.Columns.Add("INDIRIZZO_NR", System.Type.GetType("System.Int32"));
						dtd.Columns.Add("DESCRI", System.Type.GetType("System.String"));
						dtd.Columns.Add("STATO", System.Type.GetType("System.String"));
						dtd.Columns.Add("MAILSEND", System.Type.GetType("System.Boolean"));
					}
					#endregion DataTable di INSERIMENTO LOG STATE
					
					#region DataAdapter e comando MISURE
					// The adapters are given an empty select; they are used only to push Added
					// rows through their insert commands.
					WTDataAdapter daLOG = new WTDataAdapter(string.Empty, wtConn);
					
					WTCommand wtInsCmd = new WTCommand(LOG_INS, wtConn);
					{
						wtInsCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
						wtInsCmd.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");

						wtInsCmd.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
						wtInsCmd.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
						wtInsCmd.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
						wtInsCmd.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
						
						wtInsCmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
						wtInsCmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
					}
					daLOG.SetInsertCommand(wtInsCmd);
					#endregion DataAdapter e comando MISURE

					#region DataAdapter e comando LOG STATE
					WTDataAdapter daLOGDISP = new WTDataAdapter(string.Empty, wtConn);
					
					WTCommand wtInsStatoCmd = new WTCommand(LOG_DISP_INS, wtConn);
					wtInsStatoCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
					wtInsStatoCmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
					wtInsStatoCmd.AddParameter("@NR", SqlDbType.SmallInt, 2, LOG_DISP_NR);
					wtInsStatoCmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
					wtInsStatoCmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
					wtInsStatoCmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
					wtInsStatoCmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
					wtInsStatoCmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
					wtInsStatoCmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
					wtInsStatoCmd.AddParameter("@MAILSEND", SqlDbType.Bit, 4, "MAILSEND");
					daLOGDISP.SetInsertCommand(wtInsStatoCmd);
					#endregion DataAdapter e comando LOG STATE

					// Registro i log finché non riesco a farlo
					while(!bArchiviati && iNrTentativi <= 300) {

						#region Calcolo data attuale
						DateTime dtLOG = DateTime.Now;
						#endregion Calcolo data attuale

						#region Cancello la copia dei dati
						// The rows from a failed attempt are removed so that this attempt inserts
						// only the rows built now.
						if(dt.Rows.Count > 0) {
							dt.Rows.Clear();
							dt.AcceptChanges();
						}
						if(bLogState && dtd.Rows.Count > 0) {
							dtd.Rows.Clear();
							dtd.AcceptChanges();
						}
						#endregion Cancello la copia dei dati

						#region Generazione Rows per LOG MISURE
						
						// prendo l'elenco dei dispositivi
						string filtro = "(STATO <> '1' AND STATO <> '0' AND STATO <> 'EM' AND STATO <> 'ER' AND STATO <> '4' AND NOT STATO IS NULL) AND SALVA_LOG = 'S' " + 
							(IDDisp == Guid.Empty ? string.Empty : "AND IDDISPOSITIVO = '" + IDDisp.ToString() + "'");
						string sSort = string.Empty;
						DataView dv = new DataView(_dsLocalClone_LOG.Tables[MON], filtro, sSort, DataViewRowState.CurrentRows);

						for(int i = 0; i < dv.Count; i++) {
							DataRow dr = dt.NewRow();

							dr["IDDISPOSITIVO"] = dv[i]["IDDISPOSITIVO"];
							dr["IDDESCRI"] = dv[i]["IDDESCRI"];
							dr["VAL_MAX"] = dv[i]["VAL_MAX"];
							dr["VAL_MIN"] = dv[i]["VAL_MIN"];
							dr["VAL_OFFSET"] = dv[i]["VAL_OFFSET"];
							// A missing value is logged as 0; limits and offset are copied as they
							// are, DBNull included.
							dr["VALORE"] = dv[i]["VALORE"] == System.DBNull.Value ? 0 : dv[i]["VALORE"];
							dr["DATA"] = dtLOG;
							dr["STATO"] = dv[i]["STATO"];

							dt.Rows.Add(dr);

							// Writes through the view into the snapshot row, so the cleared DATA
							// stays cleared after this method. The filter does not use DATA, so
							// the row stays in the view.
							if(bResetValue) dv[i]["DATA"] = System.DBNull.Value;
						}
						#endregion Generazione Rows per LOG MISURE

						#region Generazione Rows per LOG STATO
						if(bLogState) {

							string filterState = (IDDisp == Guid.Empty ? string.Empty : "IDDISPOSITIVO = '" + IDDisp.ToString() + "'");

							Guid oldIdDisp = Guid.Empty;
							string sort = "IDDISPOSITIVO";
							// Sorting by instrument ID groups each instrument's state rows, which
							// the numbering below needs.
							DataView dv1 = new DataView(_dsLocalClone_LOG.Tables[STATO], filterState, sort, DataViewRowState.CurrentRows);
							string oldDescri = string.Empty;
							string oldStato = string.Empty;
							int iNr = 0;

							for (int i = 0; i < dv1.Count; i++) {

								// The number restarts at 0 for each new instrument. Within the
								// same instrument, a row whose state equals the previous one (null
								// counts as "10") is skipped, and a changed state takes the next
								// number. Example: states "2", "2", "3" for one instrument give
								// rows numbered 0 and 1; the second "2" produces no row.
								if (oldIdDisp != (Guid)dv1[i]["IDDISPOSITIVO"]) {
									iNr = 0;
									oldIdDisp = (Guid)dv1[i]["IDDISPOSITIVO"];
								} else {
									// ignoro cambi di stato anormali dentro la stessa posizione di log
									if (oldStato == (dv1[i]["STATO"] == System.DBNull.Value ? "10" : dv1[i]["STATO"].ToString()))
										continue;
									else
										iNr = iNr + 1;
								}

								oldStato = dv1[i]["STATO"] == System.DBNull.Value ? "10" : dv1[i]["STATO"].ToString();
								// The detail text decides whether the state change becomes one log
								// row or one row per line.
								oldDescri = dv1[i][DISP_STATO_DETT].ToString();

								// assegno descrizione sintetica solo se non esiste una descrizione dettaglio per il cambio di stato
								// descrizione dettaglio può contenere più righe
								if (oldDescri == string.Empty || oldDescri.Contains("\n") == false)
								{
									DataRow r = dtd.NewRow();
									r["IDDISPOSITIVO"] = dv1[i]["IDDISPOSITIVO"];
									r["DATA"] = dtLOG;
									r[LOG_DISP_NR] = iNr;
									r["DESCRI"] = oldDescri;
									r["IDMODULO"] = dv1[i]["IDMODULO"];
									r["IDNODO"] = dv1[i]["IDNODO"];
									r["INDIRIZZO_NR"] = dv1[i]["INDIRIZZO_NR"];
									r["PORTA"] = dv1[i]["PORTA"];
									r["STATO"] = dv1[i]["STATO"] == System.DBNull.Value ? "10" : dv1[i]["STATO"];
									r["MAILSEND"] = dv1[i]["MAILSEND"];

									dtd.Rows.Add(r);
								}
								else
								{
									// In caso contrario scindo descrizione dettagliata e ne aggiungo una riga per descrizione
									int iPos = oldDescri.IndexOf("\n");
									// Example with the detail "a\nb": iPos is 1 and the first row
									// gets "a". IndexOf then finds no further newline, so
									// oldTDescri becomes "b" and iPos becomes -1. The loop runs
									// once more for "b", then the else branch empties oldTDescri
									// and the loop ends. Each line takes the next number.
									string oldTDescri = oldDescri.Substring(0, iPos);

									while (iPos >=0 || oldTDescri != string.Empty) 
									{
										DataRow r = dtd.NewRow();
										r["IDDISPOSITIVO"] = dv1[i]["IDDISPOSITIVO"];
										r["DATA"] = dtLOG;
										r[LOG_DISP_NR] = iNr;
										r["DESCRI"] = oldTDescri;
										r["IDMODULO"] = dv1[i]["IDMODULO"];
										r["IDNODO"] = dv1[i]["IDNODO"];
										r["INDIRIZZO_NR"] = dv1[i]["INDIRIZZO_NR"];
										r["PORTA"] = dv1[i]["PORTA"];
										r["STATO"] = dv1[i]["STATO"] == System.DBNull.Value ? "10" : dv1[i]["STATO"];
										r["MAILSEND"] = dv1[i]["MAILSEND"];

										dtd.Rows.Add(r);

										iNr = iNr + 1;

										// ciclo fino a che riesco a leggere dalla mia stringa la stringa da parsare (iInd != -1)
										// forzo quindi la lettura fino a che o arriva fino all'ultima parte della stringa, 
										// oppure non trova nient'altro da parsare ed esce dal ciclo con iPos = -1, iInd = EOS della stringa contenuta in oldTDescri
										if (iPos >= 0)
										{
											// calcolo posizione stringa da parsare dopo iPos
											int iInd = oldDescri.IndexOf("\n", iPos+1);

											// -1 se non trovato altro carattere dopo iPos
											if (iInd == -1)
												oldTDescri = oldDescri.Substring(iPos + 1);
											else // passo quella da continuare con iPos
												oldTDescri = oldDescri.Substring(iPos + 1, iInd - (iPos + 1));

											// proseguo
											iPos = iInd;
										}
										else
											// quì la prima parte è stata presa, non proseguo con il ciclo interno
											oldTDescri = string.Empty;
									}
								}
							}
						}

						#endregion Generazione Rows per LOG STATO

						#region Aggiornamento del database
						// The previous attempt's finally block disposed the connection, so it is
						// rebuilt here.
						if(wtConn == null) wtConn = new WTConnection(_sConn);
						if(wtConn.State != ConnectionState.Open) wtConn.Open();

						WTTransaction wtTrans = wtConn.BeginTrans();
						if(wtTrans != null) {
							try {

								daLOG.SetConnection(wtConn);
								daLOG.SetTransaction(wtTrans);
								// Measurements and state rows are inserted in the same
								// transaction: either both logs are stored for this timestamp or
								// neither is.
								daLOG.update(dt);

								if(bLogState) {

									daLOGDISP.SetConnection(wtConn);
									daLOGDISP.SetTransaction(wtTrans);
									daLOGDISP.update(dtd);
								}

								wtTrans.Commit();

								bArchiviati = true;
								sMsg = string.Empty;
								iRes = 0;

							} catch(SqlException oexc) {
								if(wtTrans != null) wtTrans.Rollback();
								// While attempts remain, the method waits 2.01 seconds and the
								// loop builds everything again. On the 301st failure the message
								// is kept and iRes becomes 1.
								if (iNrTentativi < 300) {
									System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
									TimeSpan toTime = new TimeSpan(0,0,0,2,10);
									oEvent.WaitOne(toTime, false);
									oEvent.Close();
									iNrTentativi++;
								} else {
									sMsg = "SqlException: " + oexc.Message;
									iNrTentativi++;
									iRes = 1;
								}
							} catch(Exception oexc) {
								// Any non-SQL error rolls back and records its message with iRes
								// 1.
								wtTrans.Rollback();
								iRes = 1;
								sMsg = oexc.Message;
								break;
							} finally {
								wtTrans.Dispose();
								wtTrans = null;
								if(wtConn.State == ConnectionState.Open) wtConn.Close();
								wtConn.Dispose();
								wtConn = null;
							}
						} else {
							iRes = 1;
							sMsg = "ERRORE ArchiviaMisure: la transazione non è stata aperta!";
							break;
						}
						#endregion Aggiornamento del database
					}
				#endregion Registrazione Misure
			} catch(Exception ex) {
				iRes = 1;
				sMsg = "ERRORE ArchiviaMisure: " + ex.Message;
			} finally {
				// The connection is null here when the last attempt's finally block has already
				// disposed it, so this block only cleans up after an exception that escaped the
				// loop.
				if(wtConn != null) {
					wtConn.Close();
					wtConn.Dispose();
					wtConn = null;
				}
			}
			return iRes;
		}

		#region CLASS DEFINITION
		/// <summary>
		/// Public fields only; the constructor sets nothing, so id is Guid.Empty, descri null,
		/// color 0 and show false until a caller assigns them.
		/// </summary>
		public class InfoBound {

			public Guid id;
			public string descri;
			public int color;
			public bool show;

			public InfoBound() {
			}
		}

		public partial class InfoNewInstrument 
		{
			/// <summary>
			/// All fields start at their default values; nothing in the members shown here sets
			/// them.
			/// </summary>
			public Guid idModule;
			public string sName;
			public string sPorta;
			public int iAdd;
			public bool bIsIO;
			public int iRitardoNoLink;
		}
		#endregion CLASS DEFINITION
		
	}
}
