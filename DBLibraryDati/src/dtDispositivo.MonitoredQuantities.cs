/*
 * Loads, for one device and a time span, the quantities it logged together with their display
 * attributes, and answers related lookups: a quantity's description id, whether minimum or maximum
 * values were logged, and the device event log. The two listing methods first fill a table of
 * distinct IDDESCRI values from the detail log and add display columns. They then match each row
 * against the device's configured details, filling the rows that match and deleting the rest
 * before AcceptChanges. Both run inside a retry loop that opens a fresh WTConnection for each
 * attempt and closes and discards it in finally. Every query uses the class's connection string
 * _sConn and language code _sLingua, and every method catches its own errors, returning an empty
 * or partial result instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Threading;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        //Metodo per prendere i campi monitorati in un intevallo temporale
        public DataTable DaiGrandezzeMonitorate(Guid idDispositivo, DateTime dtInit, DateTime dtEnd, bool bminMax)
        {
            // Table handed back to the caller. Each attempt replaces it with a new one, and the
            // outer catch replaces it with an empty one, so the caller always receives a non-null
            // DataTable.
            DataTable dati = new DataTable();
            // Only the first attempt uses this connection. Each attempt's finally disposes it and
            // sets it to null, so every later attempt builds a fresh one at the top of the loop.
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                // Set to true only after a full successful pass; despite its name it is the
                // success flag that ends the loop.
                bool error = false;
                // Counts failed attempts. The loop runs while i <= 300 and each failure adds one,
                // so at most 301 attempts are made.
                int i = 0;

                // Worked bound: if a SqlException repeats, each of the first 300 failures waits
                // about 2.01 seconds, so the call can block for roughly 603 seconds before the
                // loop gives up.
                while (error == false && i <= 300)
                {
                    // True on every attempt after the first, because the inner finally always
                    // nulls conn.
                    if (conn == null)
                    {
                        conn = new WTConnection(_sConn);
                    }

                    // Open sits outside the inner try. If it throws, control leaves the loop at
                    // once and reaches the outer catch, which returns an empty table with no
                    // further retry.
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        // A new table for each attempt keeps a failed attempt's rows and added
                        // columns out of the next pass; adding the DESCRI column a second time to
                        // the same table would throw.
                        dati = new DataTable();
                        //Elenco delle variabili monitorate nel periodo
                        if (bminMax == false)
                        {
                            // Format "u" gives yyyy-MM-dd HH:mm:ss followed by a trailing Z. The
                            // Substring calls below cut that last character, so CONVERT receives
                            // only the date and time text.
                            string ldtInit = dtInit.ToString("u");
                            string ldtEnd = dtEnd.ToString("u");
                            //prendo i log di quel dispostivo
                            string creaSelect = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM  LOG_DISPOSITIVI_DETTAGLIO WITH (NOLOCK) WHERE (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" + idDispositivo.ToString() + "') AND (LOG_DISPOSITIVI_DETTAGLIO.DATA >= CONVERT(DATETIME, '" + ldtInit.Substring(0, ldtInit.Length - 1) + "', 102) AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= CONVERT(DATETIME, '" + ldtEnd.Substring(0, ldtEnd.Length - 1) + "', 102)) ";
                            // Yields a single IDDESCRI column, one row per quantity with at least
                            // one non-null VALORE for this device between the two bounds, both
                            // bounds included.
                            WTDataAdapter dat = new WTDataAdapter(creaSelect, conn);
                            dat.Fill(dati);
                            //costruisco il datatable
                            dati.Columns.Add("ID", typeof(Guid));
                            // The display columns start empty and are filled only for rows that
                            // find a configured detail in the matching loop below.
                            dati.Columns.Add("DESCRI", typeof(string));
                            dati.Columns.Add(DETT_UDM, typeof(string));
                            dati.Columns.Add(DETT_TIPO, typeof(string));
                            // Values copied in later must convert to these column types, such as
                            // short for the order and int for the colour. Otherwise the assignment
                            // throws, and the generic catch counts the attempt as a failure.
                            dati.Columns.Add(DETT_NRORDER, typeof(short));
                            dati.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dati.Columns.Add(DETT_GR_COLOR, typeof(int));
                            //leggo dal DB le descrizioni passate
                            creaSelect = "SELECT DETTAGLIO_DESCRI.IDDESCRI, DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, " +
                                        "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, " +
                                        "DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI " +
                                        "  FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WITH(NOLOCK) " +
                                        "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                        "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = '" + _sLingua + "'))";
                            // Holds the device's details marked SALVA_LOG = 'S', joined to their
                            // description in language _sLingua. The DETT_ constants must name
                            // columns of this result, because the same keys index both this table
                            // and dati.
                            DataTable descri = new DataTable();
                            WTDataAdapter datDescri = new WTDataAdapter(creaSelect, conn);
                            // The adapter's select command is replaced by this parameterised
                            // command, so @IDDISP is bound to the device id before Fill.
                            WTCommand com = new WTCommand(creaSelect, conn);
                            com.AddParameter("@IDTIPO", SqlDbType.Char, 1, "IDTIPO");
                            com.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            com.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                            com.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;
                            datDescri.SetSelectCommand(com);
                            
                            // Filled once per attempt and then searched in memory with a DataView
                            // for each row, rather than queried once per quantity.
                            datDescri.Fill(descri);
                            string old_Idescri = string.Empty;
                            //scorro l'elenco dati con le descrizioni
                            for (int idx = dati.Rows.Count - 1; idx >= 0; --idx)
                            {
                                //cerco la descrizione
                                DataView pView = new DataView(descri, "IDDESCRI='" + dati.Rows[idx]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                {
                                    //scrivo sulla mem la descrizione
                                    if (pView.Count > 0)
                                    {
                                        // Rows are visited from last to first, so a Delete that
                                        // removes a row at once cannot shift rows not yet visited.
                                        // When several details share an IDDESCRI, only the first
                                        // match is used.
                                        dati.Rows[idx].BeginEdit();
                                        // ID is written as text and converted back to a Guid by
                                        // the column's type.
                                        dati.Rows[idx]["ID"] = pView[0]["ID"].ToString();
                                        // In the DESCRI chosen next, a non-empty custom text wins
                                        // over the language description, and the unit is appended
                                        // in brackets when UDM is not null. For example, custom
                                        // text Pressure with unit bar gives Pressure [bar], and
                                        // with no unit just Pressure.
                                        dati.Rows[idx][DETT_TIPO] = pView[0][DETT_TIPO].ToString();
                                        //scrivo l'eventuale descrizione custom
                                        if (!DBNull.Value.Equals(pView[0][DETT_DESCRI_CUSTOM]) && !string.IsNullOrEmpty(pView[0][DETT_DESCRI_CUSTOM].ToString()))
                                            dati.Rows[idx]["DESCRI"] = pView[0][DETT_DESCRI_CUSTOM].ToString() + ((pView[0][DETT_UDM] != DBNull.Value) ? " [" + pView[0][DETT_UDM].ToString() + "]" : "");
                                        else
                                            dati.Rows[idx]["DESCRI"] = pView[0]["DESCRI"].ToString() + ((pView[0][DETT_UDM] != DBNull.Value) ? " [" + pView[0][DETT_UDM].ToString() + "]" : "");
                                        dati.Rows[idx][DETT_UDM] = pView[0][DETT_UDM];
                                        dati.Rows[idx][DETT_NRORDER] = pView[0][DETT_NRORDER];
                                        dati.Rows[idx][DETT_GR_COLOR] = pView[0][DETT_GR_COLOR];
                                        dati.Rows[idx][DETT_GR_SHOW] = pView[0][DETT_GR_SHOW];
                                        // BeginEdit and EndEdit apply all the copied values to the
                                        // row as one edit.
                                        dati.Rows[idx].EndEdit();
                                    }
                                    else
                                        dati.Rows[idx].Delete();
                                }
                            }
                        }
                        else //ho max e min
                        {
                            // LOG_GRANDEZZE runs with the device and the time bounds bound as
                            // @IDDISP, @DTINIT and @DTEND. Its result must include an IDDESCRI
                            // column, because the matching loop below reads it.
                            string creaSelect = LOG_GRANDEZZE;
                            WTCommand com = new WTCommand(creaSelect, conn);
                            com.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            com.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                            com.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");
                            com.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;
                            com.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                            com.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                            // The adapter's select command is swapped for the parameterised
                            // command before Fill.
                            WTDataAdapter datDiEvtDettaglioMinMax = new WTDataAdapter(creaSelect, conn);
                            datDiEvtDettaglioMinMax.SetSelectCommand(com);
                            datDiEvtDettaglioMinMax.Fill(dati);
                            // This column set differs from the other branch: it has no order
                            // column, it adds links to the maximum and minimum series, and it
                            // stores their colour and show flag as strings.
                            dati.Columns.Add("DESCRI", typeof(string));
                            dati.Columns.Add(DETT_UDM, typeof(string));
                            dati.Columns.Add(DETT_TIPO, typeof(string));
                            dati.Columns.Add("ID", typeof(Guid));
                            dati.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dati.Columns.Add(DETT_GR_COLOR, typeof(int));
                            dati.Columns.Add(DETT_ID_MAX, typeof(Guid));
                            dati.Columns.Add(DETT_ID_MIN, typeof(Guid));
                            dati.Columns.Add(DETT_MIN_DESCRI, typeof(string));
                            dati.Columns.Add(DETT_MIN_COLOR, typeof(string));
                            dati.Columns.Add(DETT_MIN_SHOW, typeof(string));
                            dati.Columns.Add(DETT_MAX_DESCRI, typeof(string));
                            dati.Columns.Add(DETT_MAX_COLOR, typeof(string));
                            dati.Columns.Add(DETT_MAX_SHOW, typeof(string));

                            if (bminMax == false)
                                creaSelect = "SELECT ID, ID_MAX, ID_MIN, IDDESCRI, TIPO, ST_COLOR, ST_SHOW, UDM, CUSTOM_DESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) WHERE ((IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') AND (TIPO = @IDTIPO))";
                            else
                                creaSelect = "SELECT ID, ID_MAX, ID_MIN, IDDESCRI, TIPO, ST_COLOR, ST_SHOW, UDM, CUSTOM_DESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) WHERE ((IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S'))";

                            //aggiungo dati dal DB delle descrizioni
                            DataTable tabInfo = new DataTable();
                            // tabInfo lists every logged detail of the device with its ID_MAX and
                            // ID_MIN links but no language join, so a standard description is
                            // fetched per row in the loop below.
                            WTDataAdapter datDispositivi = new WTDataAdapter(creaSelect, conn);
                            // This command is kept after Fill and reused in the loop for the
                            // per-row description queries.
                            com = new WTCommand(creaSelect, conn);
                            com.AddParameter("@IDTIPO", SqlDbType.Char, 1, "IDTIPO");
                            com.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            com.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                            com.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;

                            datDispositivi.SetSelectCommand(com);
                            datDispositivi.Fill(tabInfo);

                            // Reused for every linked-series lookup and cleared before each Fill,
                            // so Rows[0] is always the series just requested.
                            DataTable Max_min = new DataTable();
                            // Takes one detail ID and returns that detail's colour, show flag and
                            // description in language _sLingua.
                            WTDataAdapter datMax_Min = new WTDataAdapter("SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, " +
                                                                        "DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) " +
                                                                        "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                                                        "WHERE (DISPOSITIVI_CORRENTI_DETTAGLIO.ID = @ID) AND (DETTAGLIO_DESCRI.IDLINGUA = '" + _sLingua + "')", conn);
                            // The @ID parameter is added once; only its Value changes from one
                            // lookup to the next.
                            datMax_Min.sqlAdapter.SelectCommand.Parameters.Add("@ID", SqlDbType.UniqueIdentifier, 16);
                            // Description chosen for the current row; both branches of the test
                            // below set it before it is used.
                            string nameDescri = string.Empty;
                            //scorro l'elenco dati con le descrizioni
                            for (int idx = dati.Rows.Count - 1; idx >= 0; --idx)
                            {
                                //cerco la descrizione
                                DataView pView = new DataView(tabInfo, "IDDESCRI='" + dati.Rows[idx]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                {
                                    //scrivo sulla mem la descrizione
                                    if (pView.Count > 0)
                                    {
                                        //scrivo l'eventuale descrizione custom
                                        if (!DBNull.Value.Equals(pView[0][DETT_DESCRI_CUSTOM]) && !string.IsNullOrEmpty(pView[0][DETT_DESCRI_CUSTOM].ToString()))
                                            nameDescri = pView[0][DETT_DESCRI_CUSTOM].ToString();
                                        else
                                        {
                                            //prendo la descrizione come dal dataTable 
                                            com.sqlCommand.CommandText = "SELECT DESCRI FROM DETTAGLIO_DESCRI WITH(NOLOCK) WHERE ((IDLINGUA='" + _sLingua + "') AND (IDDESCRI = '" + dati.Rows[idx]["IDDESCRI"].ToString() + "'))";
                                            // Runs one scalar query for each row that has no
                                            // custom text, reusing com with its CommandText
                                            // replaced.
                                            nameDescri = Convert.ToString(com.ExecuteScalar());
                                        }

                                        // In this branch DESCRI gets no unit suffix, and ID is
                                        // copied as a Guid value rather than as text.
                                        dati.Rows[idx].BeginEdit();
                                        dati.Rows[idx]["ID"] = pView[0]["ID"];
                                        // ID_MAX and ID_MIN hold the IDs of other detail rows,
                                        // namely the linked maximum and minimum series. They are
                                        // looked up by ID below and stay null when no series is
                                        // linked.
                                        dati.Rows[idx][DETT_ID_MAX] = pView[0][DETT_ID_MAX];
                                        dati.Rows[idx][DETT_ID_MIN] = pView[0][DETT_ID_MIN];
                                        dati.Rows[idx][DETT_GR_COLOR] = pView[0][DETT_GR_COLOR];
                                        dati.Rows[idx][DETT_GR_SHOW] = pView[0][DETT_GR_SHOW];
                                        dati.Rows[idx][DETT_TIPO] = pView[0][DETT_TIPO].ToString();
                                        dati.Rows[idx]["DESCRI"] = nameDescri;
                                        dati.Rows[idx][DETT_UDM] = pView[0][DETT_UDM];

                                        // When a maximum series is linked, its description, colour
                                        // and show flag go into the MAX columns. If the lookup
                                        // finds no row in this language, those columns stay null.
                                        if (pView[0][DETT_ID_MAX] != DBNull.Value)
                                        {
                                            // Without Clear, Fill would append to whatever the
                                            // previous lookup left, and Rows[0] would point at the
                                            // wrong series.
                                            Max_min.Clear();
                                            datMax_Min.sqlAdapter.SelectCommand.Parameters["@ID"].Value = pView[0][DETT_ID_MAX];
                                            datMax_Min.Fill(Max_min);
                                            if (Max_min.Rows.Count > 0)
                                            {
                                                dati.Rows[idx][DETT_MAX_DESCRI] = Max_min.Rows[0]["DESCRI"];
                                                dati.Rows[idx][DETT_MAX_COLOR] = Max_min.Rows[0][DETT_GR_COLOR];
                                                dati.Rows[idx][DETT_MAX_SHOW] = Max_min.Rows[0][DETT_GR_SHOW];
                                            }
                                        }
                                        // Same lookup for the minimum series. The Clear before it
                                        // matters: without it Fill would append after the
                                        // maximum's row, and Rows[0] would still be the maximum.
                                        if (pView[0][DETT_ID_MIN] != DBNull.Value)
                                        {
                                            Max_min.Clear();
                                            datMax_Min.sqlAdapter.SelectCommand.Parameters["@ID"].Value = pView[0][DETT_ID_MIN];
                                            datMax_Min.Fill(Max_min);
                                            if (Max_min.Rows.Count > 0)
                                            {
                                                dati.Rows[idx][DETT_MIN_DESCRI] = Max_min.Rows[0]["DESCRI"];
                                                dati.Rows[idx][DETT_MIN_COLOR] = Max_min.Rows[0][DETT_GR_COLOR];
                                                dati.Rows[idx][DETT_MIN_SHOW] = Max_min.Rows[0][DETT_GR_SHOW];
                                            }
                                        }
                                        // Ends the single edit opened for this row.
                                        dati.Rows[idx].EndEdit();
                                    }
                                    else
                                        dati.Rows[idx].Delete();
                                }
                            }
                        }

                        // AcceptChanges drops every row marked deleted by the matching loop. Only
                        // quantities that both were logged and have a configured detail are
                        // returned, and all remaining rows are left Unchanged.
                        dati.AcceptChanges();
                        // Success; the while condition now ends the loop.
                        error = true;
                    }
                    catch (SqlException)
                    {
                        // SqlException is the only failure that pauses before the next attempt.
                        if (i < 300)
                        {
                            //Aspetto 2 secondi prima di riprovare
                            AutoResetEvent stopWait = new AutoResetEvent(false);
                            // Zero days, hours and minutes, 2 seconds and 10 milliseconds, which
                            // makes 2.01 seconds. The event is never signalled, so WaitOne simply
                            // blocks for the full timeout.
                            System.TimeSpan tsWaitTime = new System.TimeSpan(0, 0, 0, 2, 10);
                            stopWait.WaitOne(tsWaitTime, false);
                            stopWait.Close();
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        // Concurrency errors and any other exception retry at once with no pause,
                        // so an error that repeats uses up all 301 attempts in quick succession.
                        if (i < 300)
                        {
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    catch
                    {
                        if (i < 300)
                        {
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    finally
                    {
                        // Runs after every attempt, successful or not. Each attempt therefore gets
                        // its own connection, and a successful pass leaves conn null for the outer
                        // finally.
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }

            }
            catch
            {
                // Reached only when something outside the inner try throws, such as conn.Open; the
                // caller then receives an empty table.
                dati = new DataTable();
            }
            finally
            {
                // conn is non-null here only when the loop was left by an exception from Open;
                // otherwise the inner finally has already disposed it.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }

            }
            return dati;

        }

        public DataTable DaiGrandezzeMonitorate(long idDispositivo, DateTime dtInit, DateTime dtEnd, bool bminMax)
        {
            // Overload for a numeric device id. The retry loop, columns and matching are the same
            // as in the Guid overload, but the query text and parameter binding depend on
            // conn.isOleDb.
            DataTable dati = new DataTable();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool error = false;
                int i = 0;

                while (error == false && i <= 300)
                {
                    if (conn == null)
                    {
                        conn = new WTConnection(_sConn);
                    }

                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        //Elenco delle variabili monitorate nel periodo
                        if (bminMax == false)
                        {
                            string creaSelect = string.Empty;
                            string ldtInit = dtInit.ToString("u");
                            string ldtEnd = dtEnd.ToString("u");

                            // The table from a failed attempt is cleared and disposed before a
                            // fresh one replaces it.
                            if(dati!=null)
                            {
                                dati.Clear();
                                dati.Dispose();
                            }
                            dati = new DataTable();

                            // The OLE DB text leaves out the NOLOCK hints and CONVERT, binds the
                            // bounds as parameters, and writes the numeric id unquoted; the SQL
                            // Server text below quotes the id and passes the bounds as formatted
                            // text.
                            if (conn.isOleDb)
                            {
                                creaSelect = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM LOG_DISPOSITIVI_DETTAGLIO WHERE " +
                                    "(NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND " +
                                    "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = " + idDispositivo.ToString() + ") AND (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINI AND " +
                                    "LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) ";
                                WTDataAdapter dat = new WTDataAdapter(creaSelect, conn);
                                // Parameters are added in the same order as their placeholders
                                // appear in the text, which matters for OLE DB because it binds
                                // parameters by position.
                                dat.AddSelectParameter("@DTINI", SqlDbType.DateTime, dtInit);
                                dat.AddSelectParameter("@DTEND", SqlDbType.DateTime, dtEnd);
                                dat.Fill(dati);
                            }
                            else
                            {
                                //prendo i log di quel dispostivo
                                creaSelect = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM LOG_DISPOSITIVI_DETTAGLIO WITH (NOLOCK) WHERE (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND " +
                                    "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" + idDispositivo.ToString() + "') AND " +
                                    "(LOG_DISPOSITIVI_DETTAGLIO.DATA >= CONVERT(DATETIME, '" + ldtInit.Substring(0, ldtInit.Length - 1) + "', 102) AND " +
                                    "LOG_DISPOSITIVI_DETTAGLIO.DATA <= CONVERT(DATETIME, '" + ldtEnd.Substring(0, ldtEnd.Length - 1) + "', 102)) ";
                                // As in the Guid overload, the bounds are sent as "u" text with
                                // the trailing Z cut off, and the query returns only distinct
                                // IDDESCRI values.
                                WTDataAdapter dat = new WTDataAdapter(creaSelect, conn);
                                dat.Fill(dati);
                            }
                            //costruisco il datatable
                            dati.Columns.Add("ID", typeof(Guid));
                            dati.Columns.Add("DESCRI", typeof(string));
                            dati.Columns.Add(DETT_UDM, typeof(string));
                            dati.Columns.Add(DETT_TIPO, typeof(string));
                            dati.Columns.Add(DETT_NRORDER, typeof(short));
                            dati.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dati.Columns.Add(DETT_GR_COLOR, typeof(int));
                            //leggo dal DB le descrizioni passate
                            creaSelect = conn.isOleDb ?
                                "SELECT DETTAGLIO_DESCRI.IDDESCRI, DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, " +
                                    "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, " +
                                    "DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI " +
                                    "FROM DISPOSITIVI_CORRENTI_DETTAGLIO  INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                    "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = '" + _sLingua + "'))"
                                :
                                "SELECT DETTAGLIO_DESCRI.IDDESCRI, " +
                                    "DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, " +
                                    "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, " +
                                    "DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI " +
                                    "FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WITH(NOLOCK) " +
                                    "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                    "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = '" + _sLingua + "'))";
                            // The two description query texts differ only in the NOLOCK hints;
                            // both filter on language _sLingua and on SALVA_LOG = 'S'.
                            DataTable descri = new DataTable();
                            WTDataAdapter datDescri = new WTDataAdapter(creaSelect, conn);
                            WTCommand com = new WTCommand(creaSelect, conn);
                            // @IDDISP is bound as a BigInt holding the numeric id, where the Guid
                            // overload binds a uniqueidentifier.
                            com.AddParameter("@IDDISP", SqlDbType.BigInt, 8,idDispositivo);
                            datDescri.SetSelectCommand(com);
                            datDescri.Fill(descri);
                            string old_Idescri = string.Empty;
                            //scorro l'elenco dati con le descrizioni
                            for (int idx = dati.Rows.Count - 1; idx >= 0; --idx)
                            {
                                //cerco la descrizione
                                DataView pView = new DataView(descri, "IDDESCRI='" + dati.Rows[idx]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                {
                                    //scrivo sulla mem la descrizione
                                    if (pView.Count > 0)
                                    {
                                        // The matching works as in the Guid overload: rows are
                                        // visited backwards, the first match wins, DESCRI gets the
                                        // unit in brackets, and unmatched rows are deleted.
                                        dati.Rows[idx].BeginEdit();
                                        dati.Rows[idx]["ID"] = pView[0]["ID"].ToString();
                                        dati.Rows[idx][DETT_TIPO] = pView[0][DETT_TIPO].ToString();
                                        //scrivo l'eventuale descrizione custom
                                        if (!DBNull.Value.Equals(pView[0][DETT_DESCRI_CUSTOM]) && !string.IsNullOrEmpty(pView[0][DETT_DESCRI_CUSTOM].ToString()))
                                            dati.Rows[idx]["DESCRI"] = pView[0][DETT_DESCRI_CUSTOM].ToString() + ((pView[0][DETT_UDM] != DBNull.Value) ? " [" + pView[0][DETT_UDM].ToString() + "]" : "");
                                        else
                                            dati.Rows[idx]["DESCRI"] = pView[0]["DESCRI"].ToString() + ((pView[0][DETT_UDM] != DBNull.Value) ? " [" + pView[0][DETT_UDM].ToString() + "]" : "");
                                        dati.Rows[idx][DETT_UDM] = pView[0][DETT_UDM];
                                        dati.Rows[idx][DETT_NRORDER] = pView[0][DETT_NRORDER];
                                        dati.Rows[idx][DETT_GR_COLOR] = pView[0][DETT_GR_COLOR];
                                        dati.Rows[idx][DETT_GR_SHOW] = pView[0][DETT_GR_SHOW];
                                        dati.Rows[idx].EndEdit();
                                    }
                                    else
                                        dati.Rows[idx].Delete();
                                }
                            }
                        }
                        // Drops the rows deleted above and marks the rest Unchanged before success
                        // is recorded.
                        dati.AcceptChanges();
                        error = true;
                    }
                    catch (SqlException)
                    {
                        // As in the Guid overload, only SqlException waits about 2.01 seconds
                        // before the next attempt.
                        if (i < 300)
                        {
                            //Aspetto 2 secondi prima di riprovare
                            AutoResetEvent stopWait = new AutoResetEvent(false);
                            System.TimeSpan tsWaitTime = new System.TimeSpan(0, 0, 0, 2, 10);
                            stopWait.WaitOne(tsWaitTime, false);
                            stopWait.Close();
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        // Concurrency errors and all other exceptions retry at once until the
                        // counter passes 300.
                        if (i < 300)
                        {
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    catch
                    {
                        if (i < 300)
                        {
                            i++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    finally
                    {
                        // Each attempt's connection is closed, disposed and nulled here, whatever
                        // the attempt's outcome.
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }

            }
            catch
            {
                // Reached when Open or the connection itself fails outside the inner try; the
                // caller receives an empty table.
                dati = new DataTable();
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }

            }
            return dati;

        }
        //Metodo per trovare la descrizione di una grandezza selezionata.
        public Guid DaiIDDescri(Guid idDett)
        {
            // Returns the IDDESCRI of the detail whose ID is idDett. It returns Guid.Empty when no
            // row matches or on any error, including a null IDDESCRI that fails the Guid cast, so
            // a missing row looks the same as a failure.
            Guid Ret = Guid.Empty;
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                DataTable det = new DataTable();
                // The id is written into the text in its standard hyphenated form, in quotes. Only
                // the first row of the result is read.
                string creaSelect = "SELECT DISTINCT IDDESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) WHERE (ID = '" + idDett.ToString() + "')";
                WTDataAdapter dat = new WTDataAdapter(creaSelect, conn);
                dat.Fill(det);
                if (det.Rows.Count > 0)
                    Ret = (Guid)det.Rows[0]["IDDESCRI"];
            }
            catch
            {
                Ret = Guid.Empty;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return Ret;
        }

        public void DaiMinMax(Guid IDDisp, Guid idDescri, DateTime dtInit, DateTime dtEnd, ref bool bHaveMin, ref bool bHaveMax)
        {
            // Sets bHaveMax or bHaveMin to true when the device logged at least one non-null
            // VAL_MAX or VAL_MIN for idDescri between the bounds, both included. The flags are
            // never set to false here, so callers must set both before the call.
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                //prima cerco il massimo
                DataTable dati = new DataTable();
                // TOP 1 with a descending order returns the largest maximum, but only whether a
                // row exists is used.
                string creaSelect = "SELECT TOP 1 VAL_MAX FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK) WHERE  (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND " +
                "(IDDESCRI = @IDDESCRI) AND (DATA >= @DTINIT AND DATA <= @DTEND) AND (NOT VAL_MAX IS NULL) ORDER BY VAL_MAX DESC";
                WTCommand com = new WTCommand(creaSelect, conn);
                com.AddParameter("@IDTIPO", SqlDbType.Char, 1, "IDTIPO");
                com.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISP");
                com.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                com.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                com.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");
                com.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                com.sqlCommand.Parameters["@IDDISP"].Value = IDDisp;
                com.sqlCommand.Parameters["@IDDESCRI"].Value = idDescri;
                com.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                com.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                // The adapter is built with the text but filled through the parameterised command
                // set on it next.
                WTDataAdapter datDiEvtDettaglioMinMax = new WTDataAdapter(creaSelect, conn);
                datDiEvtDettaglioMinMax.SetSelectCommand(com);
                datDiEvtDettaglioMinMax.Fill(dati);
                // The WHERE clause already excludes null VAL_MAX, so any returned row sets the
                // flag.
                if (dati != null && dati.Rows.Count > 0)
                    if (dati.Rows[0]["VAL_MAX"] != DBNull.Value)
                        bHaveMax = true;

                //poi cerco il minimo
                dati = new DataTable();
                // Same test for the minimum, with an ascending order, so TOP 1 would be the
                // smallest value.
                creaSelect = "SELECT TOP 1 VAL_MIN FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK) WHERE (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND " +
                "(IDDESCRI = @IDDESCRI) AND (DATA >= @DTINIT AND DATA <= @DTEND) AND (NOT VAL_MIN IS NULL) ORDER BY VAL_MIN ";
                com = new WTCommand(creaSelect, conn);
                com.AddParameter("@IDTIPO", SqlDbType.Char, 1, "IDTIPO");
                com.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISP");
                com.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                com.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                com.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");
                com.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                com.sqlCommand.Parameters["@IDDISP"].Value = IDDisp;
                com.sqlCommand.Parameters["@IDDESCRI"].Value = idDescri;
                com.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                com.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                // The same adapter is reused with the minimum's command swapped in.
                datDiEvtDettaglioMinMax.SetSelectCommand(com);
                datDiEvtDettaglioMinMax.Fill(dati);
                if (dati != null && dati.Rows.Count > 0)
                    if (dati.Rows[0]["VAL_MIN"] != DBNull.Value)
                        bHaveMin = true;
            }
            catch
            {
                // On any error the method returns with the flags as set so far. If the minimum
                // query fails after the maximum query succeeded, bHaveMax can be true while
                // bHaveMin is left untouched.
                return;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return;
        }

        #region Eventi
        //Metodo per prendre gli Eventi di Dispositivo.
        public DataSet DaiEventi(Guid[] idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Returns a DataSet with table DISP, the devices listed by LOG_DISP_ELENCO_NOLOCK
            // ordered by DESCRI, and table LOG, their log rows between the bounds. On error,
            // whatever tables were already filled are returned.
            DataSet ds = new DataSet();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // The language filter is always present; the device list is appended only when ids
                // are given.
                string ldescri = " AND (IDLINGUA = '" + _sLingua + "')";
                string ldisp = string.Empty;
                // With an empty array neither query gets a device filter, so every device in the
                // language and every log row in the span is returned.
                if (idDispositivo.Length > 0)
                    ldescri = ldescri + " AND (IDDISPOSITIVO IN (";
                // Trace with two ids a and b: ldisp becomes ", 'a', 'b'", Substring(2) strips the
                // leading ", " to give "'a', 'b'", and ldescri ends with " AND (IDDISPOSITIVO IN
                // ('a', 'b'))".
                foreach (Guid id in idDispositivo)
                    ldisp += ", '" + id.ToString() + "'";
                if (idDispositivo.Length > 0)
                {
                    ldisp = ldisp.Substring(2);
                    ldescri = ldescri + ldisp + "))";
                }

                //metodo conforme con il punto 8.2.1.1 dell'allegato B e 11.4
                string creaSelect = string.Format(LOG_DISP_ELENCO_NOLOCK, ldescri);
                // LOG_DISP_ELENCO_NOLOCK must hold a {0} slot where the filter text goes; the
                // ordering clause is appended after it.
                WTDataAdapter datdisp = new WTDataAdapter(creaSelect + " ORDER BY DESCRI", conn);
                datdisp.Fill(ds, "DISP");

                //metodo conforme con il punto 8.2.1.1 dell'allegato B e 11.4
                ldisp = idDispositivo.Length > 0 ? " AND (IDDISPOSITIVO IN (" + ldisp + ")) " : string.Empty;
                // The log query gets only the device filter, with no language clause, placed
                // between the base text and the ordering clause.
                creaSelect = LOG_DISP_ELENCO_LOG+ ldisp + LOG_DISP_ELENCO_LOGORDER;
                WTCommand com = new WTCommand(creaSelect, conn);
                // The time bounds are bound as DateTime values named @DATAINIT and @DATAEND.
                com.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                com.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);
                // The same adapter fills LOG into the same DataSet with the new command.
                datdisp.SetSelectCommand(com);
                // Once LOG is filled, the relation MonDetail links DISP.IDDISPOSITIVO to
                // LOG.IDDISPOSITIVO. Adding it creates constraints by default, so a LOG row whose
                // device is missing from DISP, or a device listed twice in DISP, makes Add throw,
                // and the DataSet is returned without the relation.
                datdisp.Fill(ds, "LOG");
                //imposta la relazione
                ds.Relations.Add("MonDetail", ds.Tables["DISP"].Columns["IDDISPOSITIVO"], ds.Tables["LOG"].Columns["IDDISPOSITIVO"]);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            // ds is never null; if the first query fails it is empty.
            return ds;
        }
        #endregion
    }
}
