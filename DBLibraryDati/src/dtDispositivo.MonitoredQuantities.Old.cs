/*
 * Lists, for one device and an inclusive time window, the quantities that have logged values, and
 * joins each one with its configured description, unit, order, chart colour and visibility into a
 * DataTable. Two smaller methods look up the description id of a detail row and test whether any
 * maximum or minimum value was logged. Each public method opens its own WTConnection from _sConn
 * and closes and disposes it before returning. The description queries filter by the language in
 * _sLingua. The two DaiGrandezzeMonitorate overloads run their work inside a loop that retries a
 * failed attempt on a fresh connection, and turn any error that escapes that loop into an empty
 * table. The Guid overload also has a min/max path that starts from the LOG_GRANDEZZE query and
 * attaches the description, colour and visibility of the linked maximum and minimum details. The
 * long overload changes its SQL for OleDb, SQLite or SQL Server connections.
 */
using System;
using System.Data;
using PeltaDex;
using System.Threading;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        /// <summary>
        /// ritorna grandezze monitorate di un dispositivo det_tipo = 'M'
        /// </summary>
        /// <param name="idDispositivo">id dispositivo</param>
        /// <param name="dtInit">data inizio</param>
        /// <param name="dtEnd">data fine</param>
        /// <param name="bminMax">true se si vuo estrarre massimi e minimi</param>
        /// <returns>tabella con risultati</returns>
        public DataTable DaiGrandezzeMonitorate(Guid idDispositivo, DateTime dtInit, DateTime dtEnd, bool bminMax)
        {
            // Declared before the try so the outer catch can replace it and the final return
            // always has a table, even when the connection cannot be opened.
            DataTable dtLog = new DataTable();
            WTConnection conn = new WTConnection(this._sConn);
            try
            {
                // bError becomes true only after a full successful attempt, and that ends the
                // loop. nErr counts failed attempts.
                bool bError = false;
                int nErr = 0;
                // The loop stops on success or once nErr passes 300, so at most 301 attempts run.
                // If every attempt fails with a SqlException, the first 300 failures each wait
                // about 2.01 seconds, roughly 603 seconds in total. The 301st failure ends the
                // loop without waiting, and the table then holds whatever the last attempt left in
                // it.
                while ((!bError) && (nErr <= 300))
                {
                    // apro connessione
                    if (conn == null)
                        conn = new WTConnection(this._sConn);
                    // The inner finally disposes and nulls conn after every attempt, so each retry
                    // builds and opens a new connection here. Open sits outside the inner try, so
                    // a failure to open is not retried: it reaches the outer catch and the method
                    // returns an empty table.
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        // Reset at the start of each attempt so rows and columns added by a failed
                        // attempt do not carry over into the retry.
                        dtLog = new DataTable();
                        // bminMax chooses between the plain list of logged quantities and the
                        // min/max list built from LOG_GRANDEZZE.
                        if (!bminMax)
                        {
                            // Selects each IDDESCRI of the device that has at least one non-null
                            // VALORE with DATA inside the window, both ends included. The dates
                            // use the "u" pattern, yyyy-MM-dd HH:mm:ssZ, and the trailing Z is cut
                            // off before the text goes to CONVERT with style 102. This formatting
                            // does not shift the value to UTC.
                            string sql = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM  LOG_DISPOSITIVI_DETTAGLIO WITH (NOLOCK) WHERE (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" +
                                            idDispositivo.ToString() + "') AND (LOG_DISPOSITIVI_DETTAGLIO.DATA >= CONVERT(DATETIME, '" + dtInit.ToString("u").Substring(0, dtInit.ToString("u").Length - 1) +
                                                "', 102) AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= CONVERT(DATETIME, '" + dtEnd.ToString("u").Substring(0, dtEnd.ToString("u").Length - 1) + "', 102)) ";
                            WTDataAdapter da = new WTDataAdapter(sql, conn);
                            da.Fill(dtLog);

                            // Extra columns that are filled from the device configuration below.
                            // The DETT_* lookups on dtDispo rely on these constants naming columns
                            // of the second query's result, such as UDM, TIPO, ORDINE_VIS,
                            // ST_COLOR and ST_SHOW.
                            dtLog.Columns.Add("ID", typeof(System.Guid));
                            dtLog.Columns.Add("DESCRI", typeof(string));
                            dtLog.Columns.Add(DETT_UDM, typeof(string));
                            dtLog.Columns.Add(DETT_TIPO, typeof(string));
                            dtLog.Columns.Add(DETT_NRORDER, typeof(short));
                            dtLog.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dtLog.Columns.Add(DETT_GR_COLOR, typeof(int));

                            // Configuration of the device's details with SALVA_LOG = 'S', joined
                            // with their description in the _sLingua language. A null language is
                            // sent as an empty string. Only these rows can give a logged quantity
                            // its metadata.
                            sql = "SELECT DETTAGLIO_DESCRI.IDDESCRI, DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI " +
                                  "  FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WITH(NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                   "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA))";
                            DataTable dtDispo = new DataTable();
                            // The adapter is built with the text, but its select command is
                            // replaced by cmdDispo, which carries the parameter values.
                            WTDataAdapter daDispo = new WTDataAdapter(sql, conn);
                            WTCommand cmdDispo = new WTCommand(sql, conn);
                            cmdDispo.AddParameter("@IDTIPO", System.Data.SqlDbType.Char, 1, "IDTIPO");
                            cmdDispo.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            cmdDispo.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                            cmdDispo.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;
                            cmdDispo.sqlCommand.Parameters.AddWithValue("@IDLINGUA", (object)this._sLingua ?? string.Empty);
                            daDispo.SetSelectCommand(cmdDispo);
                            daDispo.Fill(dtDispo);

                            // estraggo descri
                            for (int j = dtLog.Rows.Count - 1; j >= 0; j--)
                            {
                                // Finds the configuration row for this quantity. When several rows
                                // match, only the first is used. A quantity with no configuration
                                // row is deleted from the result. Walking from the last row down
                                // keeps the remaining indexes valid whether Delete removes a row
                                // at once or only marks it.
                                DataView dtAppo = new DataView(dtDispo, "IDDESCRI='" + dtLog.Rows[j]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                if (dtAppo.Count > 0)
                                {
                                    // BeginEdit and EndEdit group the assignments so the row takes
                                    // its new values in one step.
                                    dtLog.Rows[j].BeginEdit();

                                    dtLog.Rows[j]["ID"] = dtAppo[0]["ID"].ToString();
                                    dtLog.Rows[j][DETT_TIPO] = dtAppo[0][DETT_TIPO].ToString();

                                    // A non-empty CUSTOM_DESCRI overrides the language
                                    // description, and a non-null unit is appended in brackets.
                                    // For example, description Power with unit kW gives "Power
                                    // [kW]", while a null unit leaves just "Power".
                                    if (((!System.DBNull.Value.Equals(dtAppo[0][DETT_DESCRI_CUSTOM])) && (!string.IsNullOrEmpty(dtAppo[0][DETT_DESCRI_CUSTOM].ToString()))))
                                        dtLog.Rows[j]["DESCRI"] = dtAppo[0][DETT_DESCRI_CUSTOM].ToString() + ((dtAppo[0][DETT_UDM] != System.DBNull.Value) ? " [" + dtAppo[0][DETT_UDM].ToString() + "]" : "");
                                    else
                                        dtLog.Rows[j]["DESCRI"] = dtAppo[0]["DESCRI"].ToString() + ((dtAppo[0][DETT_UDM] != System.DBNull.Value) ? " [" + dtAppo[0][DETT_UDM].ToString() + "]" : "");

                                    // The unit is also kept in its own column, as DBNull when it
                                    // is not configured.
                                    dtLog.Rows[j][DETT_UDM] = dtAppo[0][DETT_UDM];
                                    dtLog.Rows[j][DETT_NRORDER] = dtAppo[0][DETT_NRORDER];
                                    dtLog.Rows[j][DETT_GR_COLOR] = dtAppo[0][DETT_GR_COLOR];
                                    dtLog.Rows[j][DETT_GR_SHOW] = dtAppo[0][DETT_GR_SHOW];
                                    dtLog.Rows[j].EndEdit();
                                }
                                else
                                    dtLog.Rows[j].Delete();
                            }
                        }
                        else
                        {
                            // estraggo massimi e minimi
                            string sql = LOG_GRANDEZZE;
                            // Min/max path: runs the LOG_GRANDEZZE query with the device and the
                            // window as typed parameters. The loop below reads an IDDESCRI column
                            // from each of its rows.
                            WTCommand cmdRS = new WTCommand(sql, conn);
                            cmdRS.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            cmdRS.AddParameter("@DTINIT", System.Data.SqlDbType.DateTime, 8, "DTINIT");
                            cmdRS.AddParameter("@DTEND", System.Data.SqlDbType.DateTime, 8, "DTEND");
                            cmdRS.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;
                            cmdRS.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                            cmdRS.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                            WTDataAdapter da = new WTDataAdapter(sql, conn);
                            da.SetSelectCommand(cmdRS);
                            da.Fill(dtLog);

                            // Columns for the quantity's own metadata and for the description,
                            // colour and visibility of its linked maximum and minimum details. The
                            // colour and visibility of those links are stored as strings.
                            dtLog.Columns.Add("DESCRI", typeof(string));
                            dtLog.Columns.Add(DETT_UDM, typeof(string));
                            dtLog.Columns.Add(DETT_TIPO, typeof(string));
                            dtLog.Columns.Add("ID", typeof(System.Guid));
                            dtLog.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dtLog.Columns.Add(DETT_GR_COLOR, typeof(Int32));

                            dtLog.Columns.Add(DETT_ID_MAX, typeof(System.Guid));
                            dtLog.Columns.Add(DETT_ID_MIN, typeof(System.Guid));
                            dtLog.Columns.Add(DETT_MIN_DESCRI, typeof(string));
                            dtLog.Columns.Add(DETT_MIN_COLOR, typeof(string));
                            dtLog.Columns.Add(DETT_MIN_SHOW, typeof(string));
                            dtLog.Columns.Add(DETT_MAX_DESCRI, typeof(string));
                            dtLog.Columns.Add(DETT_MAX_COLOR, typeof(string));
                            dtLog.Columns.Add(DETT_MAX_SHOW, typeof(string));

                            if (!bminMax)
                            {
                                sql = "SELECT ID, ID_MAX, ID_MIN, IDDESCRI, TIPO, ST_COLOR, ST_SHOW, UDM, CUSTOM_DESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) " +
                                        "WHERE ((IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') AND (TIPO = @IDTIPO))";
                            }
                            else
                            {
                                // Loads the device's logged details together with their ID_MAX and
                                // ID_MIN values, which are looked up below as detail ids.
                                sql = "SELECT ID, ID_MAX, ID_MIN, IDDESCRI, TIPO, ST_COLOR, ST_SHOW, UDM, CUSTOM_DESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) " +
                                       "WHERE ((IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S'))";
                            }
                            DataTable dtDispo = new DataTable();
                            WTDataAdapter daDispo = new WTDataAdapter(sql, conn);
                            // cmdRS is rebuilt for this query. It is reused below as the scalar
                            // description command, so this Fill must run before its CommandText is
                            // changed.
                            cmdRS = new WTCommand(sql, conn);
                            cmdRS.AddParameter("@IDTIPO", System.Data.SqlDbType.Char, 1, "IDTIPO");
                            cmdRS.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISP");
                            cmdRS.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                            cmdRS.sqlCommand.Parameters["@IDDISP"].Value = idDispositivo;
                            daDispo.SetSelectCommand(cmdRS);
                            daDispo.Fill(dtDispo);


                            DataTable dtMY = new DataTable();
                            // Reads the colour, visibility and language description of one detail
                            // row by ID. The @ID value is set before each lookup of a maximum or
                            // minimum link.
                            WTDataAdapter daMy = new WTDataAdapter("SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA " +
                                                    "FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON " +
                                                    "DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                                    "WHERE (DISPOSITIVI_CORRENTI_DETTAGLIO.ID = @ID) AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA)", conn);
                            daMy.sqlAdapter.SelectCommand.Parameters.Add("@ID", System.Data.SqlDbType.UniqueIdentifier, 16);
                            daMy.sqlAdapter.SelectCommand.Parameters.AddWithValue("@IDLINGUA", (object)this._sLingua ?? string.Empty);
                            // These two parameters are added to cmdRS only for the description
                            // query that the loop sets as its text.
                            cmdRS.sqlCommand.Parameters.AddWithValue("@IDLINGUA", (object)this._sLingua ?? string.Empty);
                            cmdRS.sqlCommand.Parameters.Add("@IDDESCRIVAL", System.Data.SqlDbType.NVarChar, 50);
                            string sDescri = "";

                            // estraggo descri
                            for (int j = dtLog.Rows.Count - 1; j >= 0; j--)
                            {
                                // Same matching rule as the other path: the first configuration
                                // row with this IDDESCRI is used, and rows without one are
                                // deleted.
                                DataView dtAppo = new DataView(dtDispo, "IDDESCRI='" + dtLog.Rows[j]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                if (dtAppo.Count > 0)
                                {
                                    // A non-empty CUSTOM_DESCRI is used as it is. Otherwise the
                                    // description is fetched for this IDDESCRI in the current
                                    // language, and Convert.ToString turns a missing row or a NULL
                                    // into an empty string. No unit suffix is added on this path.
                                    if (((!System.DBNull.Value.Equals(dtAppo[0][DETT_DESCRI_CUSTOM])) && (!string.IsNullOrEmpty(dtAppo[0][DETT_DESCRI_CUSTOM].ToString()))))
                                        sDescri = dtAppo[0][DETT_DESCRI_CUSTOM].ToString();
                                    else
                                    {
                                        cmdRS.sqlCommand.CommandText = "SELECT DESCRI FROM DETTAGLIO_DESCRI WITH(NOLOCK) WHERE ((IDLINGUA=@IDLINGUA) AND (IDDESCRI = @IDDESCRIVAL))";
                                        cmdRS.sqlCommand.Parameters["@IDDESCRIVAL"].Value = dtLog.Rows[j]["IDDESCRI"].ToString();
                                        sDescri = Convert.ToString(cmdRS.ExecuteScalar());
                                    }
                                    dtLog.Rows[j].BeginEdit();
                                    dtLog.Rows[j]["ID"] = dtAppo[0]["ID"];
                                    dtLog.Rows[j][DETT_ID_MAX] = dtAppo[0][DETT_ID_MAX];
                                    dtLog.Rows[j][DETT_ID_MIN] = dtAppo[0][DETT_ID_MIN];
                                    dtLog.Rows[j][DETT_GR_COLOR] = dtAppo[0][DETT_GR_COLOR];
                                    dtLog.Rows[j][DETT_GR_SHOW] = dtAppo[0][DETT_GR_SHOW];
                                    dtLog.Rows[j][DETT_TIPO] = dtAppo[0][DETT_TIPO].ToString();
                                    dtLog.Rows[j]["DESCRI"] = sDescri;
                                    dtLog.Rows[j][DETT_UDM] = dtAppo[0][DETT_UDM];
                                    // The maximum link is resolved only when ID_MAX is set.
                                    // Without it, or when no row exists in the current language,
                                    // the MAX columns stay DBNull.
                                    if (dtAppo[0][DETT_ID_MAX] != System.DBNull.Value)
                                    {
                                        // Fill appends to the rows already in the table, so it is
                                        // cleared before each lookup; otherwise Rows[0] would
                                        // still be the previous result.
                                        dtMY.Clear();
                                        daMy.sqlAdapter.SelectCommand.Parameters["@ID"].Value = dtAppo[0][DETT_ID_MAX];
                                        daMy.Fill(dtMY);
                                        if (dtMY.Rows.Count > 0)
                                        {
                                            // Colour and visibility are read through DETT_GR_COLOR
                                            // and DETT_GR_SHOW, so those constants must name the
                                            // ST_COLOR and ST_SHOW columns that this query
                                            // returns.
                                            dtLog.Rows[j][DETT_MAX_DESCRI] = dtMY.Rows[0]["DESCRI"];
                                            dtLog.Rows[j][DETT_MAX_COLOR] = dtMY.Rows[0][DETT_GR_COLOR];
                                            dtLog.Rows[j][DETT_MAX_SHOW] = dtMY.Rows[0][DETT_GR_SHOW];
                                        }
                                    }
                                    // Same lookup for the minimum link, reusing daMy and dtMY.
                                    if (dtAppo[0][DETT_ID_MIN] != System.DBNull.Value)
                                    {
                                        dtMY.Clear();
                                        daMy.sqlAdapter.SelectCommand.Parameters["@ID"].Value = dtAppo[0][DETT_ID_MIN];
                                        daMy.Fill(dtMY);
                                        if (dtMY.Rows.Count > 0)
                                        {
                                            dtLog.Rows[j][DETT_MIN_DESCRI] = dtMY.Rows[0]["DESCRI"];
                                            dtLog.Rows[j][DETT_MIN_COLOR] = dtMY.Rows[0][DETT_GR_COLOR];
                                            dtLog.Rows[j][DETT_MIN_SHOW] = dtMY.Rows[0][DETT_GR_SHOW];
                                        }
                                    }
                                    dtLog.Rows[j].EndEdit();
                                }
                                else
                                    dtLog.Rows[j].Delete();
                            }
                        }

                        // Commits the edits and drops the rows marked by Delete, so the caller
                        // sees only quantities that have configuration.
                        dtLog.AcceptChanges();
                        // Success: ends the retry loop.
                        bError = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        // An SQL error waits about 2.01 seconds before the next attempt, except
                        // when nErr is already 300 and no attempt follows.
                        if (nErr < 300)
                        {
                            using (AutoResetEvent waitEvent = new AutoResetEvent(false))
                            {
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10); //2 secondi e 10 millisecondi
                                waitEvent.WaitOne(ts, false);
                            }
                            nErr += 1;
                        }
                        else
                            nErr += 1;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Concurrency errors and any other exception retry at once, with no wait,
                        // and still count toward the same limit.
                        if (nErr < 300)
                            nErr += 1;
                        else
                            nErr += 1;
                    }
                    catch (Exception)
                    {

                        if (nErr < 300)
                            nErr += 1;
                        else
                            nErr += 1;
                    }
                    finally
                    {
                        // Runs after every attempt, successful or not. Setting conn to null makes
                        // the next iteration create a new connection, and after a normal exit it
                        // leaves the outer finally nothing to close.
                        if (conn.State == System.Data.ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch
            {
                // Any error that escapes the retry loop, such as a failure in Open, yields an
                // empty table with no columns.
                dtLog = new DataTable();
            }
            finally
            {
                // conn is non-null here only when an exception left the loop before the inner
                // finally ran, for example when Open failed.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            // The caller gets the filled table, an empty table after an error that is not retried,
            // or the last attempt's table once the retries run out.
            return dtLog;
        }

        /// <summary>
        /// ritorna grandezze monitorate di un dispositivo det_tipo = 'M'
        /// </summary>
        /// <param name="idDispositivo">id dispositivo</param>
        /// <param name="dtInit">data inizio</param>
        /// <param name="dtEnd">data fine</param>
        /// <param name="bminMax">true se si vuo estrarre massimi e minimi</param>
        /// <returns>tabella con risultati</returns>
        public DataTable DaiGrandezzeMonitorate(long idDispositivo, DateTime dtInit, DateTime dtEnd, bool bminMax)
        {
            DataTable dtLog = new DataTable();
            WTConnection conn = new WTConnection(this._sConn);
            try
            {
                bool bError = false;
                int nErr = 0;
                // Same retry scheme as the Guid overload: at most 301 attempts, a wait of about
                // 2.01 seconds after each SqlException while nErr is below 300, and a new
                // connection on every attempt.
                while ((!bError) && (nErr <= 300))
                {
                    // apro connessione
                    if (conn == null)
                        conn = new WTConnection(this._sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        if (!bminMax)
                        {

                            string sql = string.Empty;

                            //DATA FROM
                            string strDataFrom = dtInit.ToString("u");
                            //DATA TO
                            string strDataTo = dtEnd.ToString("u");

                            // The table from a previous failed attempt is cleared and disposed
                            // before a new one replaces it, so every attempt starts from an empty
                            // table.
                            if (dtLog != null)
                            {
                                dtLog.Clear();
                                dtLog.Dispose();
                            }

                            dtLog = new DataTable();

                            // The SQL depends on the kind of connection. OleDb passes the window
                            // as DateTime parameters, SQL Server embeds it as text through
                            // CONVERT, and SQLite compares DATA with Unix times from
                            // Utilities.ToUnixTime. The device id is written into the text and is
                            // quoted only for SQL Server.
                            if (conn.isOleDb)
                            {
                                sql = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM LOG_DISPOSITIVI_DETTAGLIO WHERE " +
                                                           "(NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = " + idDispositivo.ToString() + ") " +
                                                           "AND (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINI AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) ";
                                WTDataAdapter da = new WTDataAdapter(sql, conn);
                                da.AddSelectParameter("@DTINI", System.Data.SqlDbType.DateTime, dtInit);
                                da.AddSelectParameter("@DTEND", System.Data.SqlDbType.DateTime, dtEnd);
                                da.Fill(dtLog);
                            }
                            else
                            {

                                if (!conn.isSQLite)
                                {
                                    // As in the Guid overload, the "u" string loses its trailing Z
                                    // before CONVERT with style 102, and both ends of the window
                                    // are inclusive.
                                    sql = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM LOG_DISPOSITIVI_DETTAGLIO WITH (NOLOCK) WHERE (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) " +
                                                            "AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" + idDispositivo.ToString() + "') AND " +
                                                            "(LOG_DISPOSITIVI_DETTAGLIO.DATA >= CONVERT(DATETIME, '" + strDataFrom.Substring(0, strDataFrom.Length - 1) + "', 102) " +
                                                                "AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= CONVERT(DATETIME, '" + strDataTo.Substring(0, strDataTo.Length - 1) + "', 102)) ";
                                }
                                else
                                {
                                    // For SQLite, DATA is compared with plain numbers, so the
                                    // stored dates must be Unix times in the same unit that
                                    // ToUnixTime returns.
                                    sql = "SELECT DISTINCT LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI FROM LOG_DISPOSITIVI_DETTAGLIO WHERE " +
                                                           "(NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = " + idDispositivo.ToString() + ") " +
                                                           "AND (LOG_DISPOSITIVI_DETTAGLIO.DATA >= " + Utilities.ToUnixTime(dtInit).ToString() + " AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= " +
                                           Utilities.ToUnixTime(dtEnd).ToString() + ") ";


                                }




                                // The SQL Server and SQLite branches share this fill; the OleDb
                                // branch has already filled the table.
                                WTDataAdapter da = new WTDataAdapter(sql, conn);
                                da.Fill(dtLog);
                            }


                            dtLog.Columns.Add("ID", typeof(System.Guid));
                            dtLog.Columns.Add("DESCRI", typeof(string));
                            dtLog.Columns.Add(DETT_UDM, typeof(string));
                            dtLog.Columns.Add(DETT_TIPO, typeof(string));
                            dtLog.Columns.Add(DETT_NRORDER, typeof(short));
                            dtLog.Columns.Add(DETT_GR_SHOW, typeof(bool));
                            dtLog.Columns.Add(DETT_GR_COLOR, typeof(int));

                            // The configuration query leaves out the NOLOCK hints for SQLite and
                            // OleDb. In both forms the language from _sLingua is written into the
                            // text, and only @IDDISP is a parameter, sent as BigInt.
                            sql = (conn.isSQLite || conn.isOleDb) ? "SELECT DETTAGLIO_DESCRI.IDDESCRI, DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO  INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = '" + this._sLingua + "'))" :
                            "SELECT DETTAGLIO_DESCRI.IDDESCRI, DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI " +
                                  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WITH(NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                   "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (SALVA_LOG ='S') and (DETTAGLIO_DESCRI.IDLINGUA = '" + this._sLingua + "'))";


                            DataTable dtDispo = new DataTable();
                            WTDataAdapter daDispo = new WTDataAdapter(sql, conn);
                            WTCommand cmdDispo = new WTCommand(sql, conn);

                            cmdDispo.AddParameter("@IDDISP", System.Data.SqlDbType.BigInt, 8, idDispositivo);
                            daDispo.SetSelectCommand(cmdDispo);
                            daDispo.Fill(dtDispo);

                            // estraggo descri
                            for (int j = dtLog.Rows.Count - 1; j >= 0; j--)
                            {
                                // Matching and description building work as in the Guid overload.
                                // The first configuration row wins, CUSTOM_DESCRI overrides the
                                // language description, a non-null unit is appended in brackets,
                                // and quantities with no match are deleted.
                                DataView dtAppo = new DataView(dtDispo, "IDDESCRI='" + dtLog.Rows[j]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                if (dtAppo.Count > 0)
                                {
                                    dtLog.Rows[j].BeginEdit();

                                    dtLog.Rows[j]["ID"] = dtAppo[0]["ID"].ToString();
                                    dtLog.Rows[j][DETT_TIPO] = dtAppo[0][DETT_TIPO].ToString();

                                    if (((!System.DBNull.Value.Equals(dtAppo[0][DETT_DESCRI_CUSTOM])) && (!string.IsNullOrEmpty(dtAppo[0][DETT_DESCRI_CUSTOM].ToString()))))
                                        dtLog.Rows[j]["DESCRI"] = dtAppo[0][DETT_DESCRI_CUSTOM].ToString() + ((dtAppo[0][DETT_UDM] != System.DBNull.Value) ? " [" + dtAppo[0][DETT_UDM].ToString() + "]" : "");
                                    else
                                        dtLog.Rows[j]["DESCRI"] = dtAppo[0]["DESCRI"].ToString() + ((dtAppo[0][DETT_UDM] != System.DBNull.Value) ? " [" + dtAppo[0][DETT_UDM].ToString() + "]" : "");

                                    dtLog.Rows[j][DETT_UDM] = dtAppo[0][DETT_UDM];
                                    dtLog.Rows[j][DETT_NRORDER] = dtAppo[0][DETT_NRORDER];
                                    dtLog.Rows[j][DETT_GR_COLOR] = dtAppo[0][DETT_GR_COLOR];
                                    dtLog.Rows[j][DETT_GR_SHOW] = dtAppo[0][DETT_GR_SHOW];
                                    dtLog.Rows[j].EndEdit();
                                }
                                else
                                    dtLog.Rows[j].Delete();
                            }
                        }

                        // Commits the edits and removes the deleted rows. Reaching this line ends
                        // the retry loop.
                        dtLog.AcceptChanges();
                        bError = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        // Waits about 2.01 seconds after an SQL error, unless this was the last
                        // allowed attempt.
                        if (nErr < 300)
                        {
                            AutoResetEvent waitEvent = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10); //2 secondi e 10 millisecondi
                            waitEvent.WaitOne(ts, false);
                            nErr += 1;
                        }
                        else
                            nErr += 1;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Failures that are not SQL errors retry immediately but still use up an
                        // attempt.
                        if (nErr < 300)
                            nErr += 1;
                        else
                            nErr += 1;
                    }
                    catch (Exception)
                    {

                        if (nErr < 300)
                            nErr += 1;
                        else
                            nErr += 1;
                    }
                    finally
                    {
                        // Closes and releases the connection after every attempt, so the next
                        // attempt opens a new one.
                        if (conn.State == System.Data.ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch
            {
                // Errors that escape the loop, such as a failed Open, give an empty table.
                dtLog = new DataTable();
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
            return dtLog;
        }

        /// <summary>
        /// ritorna IDDescri associato ad un dettaglio
        /// </summary>
        /// <param name="idDett">id dispositivo_dettaglio</param>
        /// <returns>id dettaglio</returns>
        public Guid DaiIDDescri(Guid idDett)
        {
            // Stays Guid.Empty when the detail has no row or when any step fails, so callers
            // cannot tell a missing detail from an error.
            Guid id = Guid.Empty;
            WTConnection conn = new WTConnection(this._sConn);
            try
            {
                // apro connessione
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                DataTable dtAppo = new DataTable();

                // Looks up the description id of one detail row by its ID. The Guid is written
                // into the text in its standard string form.
                string sql = "SELECT DISTINCT IDDESCRI FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) WHERE (ID = '" + idDett.ToString() + "')";
                WTDataAdapter daDispo = new WTDataAdapter(sql, conn);

                daDispo.Fill(dtAppo);

                if (dtAppo.Rows.Count > 0)
                {
                    // Only the first row is read. A NULL IDDESCRI makes the cast throw, and the
                    // catch turns that into Guid.Empty.
                    id = (Guid)dtAppo.Rows[0]["IDDESCRI"];
                }
            }
            catch
            {
                id = Guid.Empty;
            }
            finally
            {
                // conn is never null at this point, so the connection is always closed and
                // disposed.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return id;
        }

        /// <summary>
        /// ritonra se vi sono min e max per una grandezza
        /// </summary>
        /// <param name="IDDisp">id dispositivo</param>
        /// <param name="idDescri">Id descri</param>
        /// <param name="dtInit">data inizio</param>
        /// <param name="dtEnd">data fine</param>
        /// <param name="bHaveMin">output se ha minimo</param>
        /// <param name="bHaveMax">output se ha massimo</param>
        public void DaiMinMax(Guid IDDisp, Guid idDescri, DateTime dtInit, DateTime dtEnd, ref bool bHaveMin, ref bool bHaveMax)
        {
            // The flags are only ever set to true, never reset, so the caller must set both before
            // the call. On any error the method returns quietly with whatever flags were already
            // set, for example bHaveMax true when only the minimum query failed.
            WTConnection conn = new WTConnection(this._sConn);
            try
            {
                // apro connessione
                if (conn.State != ConnectionState.Open)
                    conn.Open();



                DataTable dtAppo = new DataTable();

                // Any logged row of this device and quantity in the inclusive window with a
                // non-null VAL_MAX sets bHaveMax. TOP 1 with this ordering returns the largest
                // value, but only its presence is used.
                string sql = "SELECT TOP 1 VAL_MAX FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK) WHERE  (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (IDDESCRI = @IDDESCRI) AND (DATA >= @DTINIT AND DATA <= @DTEND) AND (NOT VAL_MAX IS NULL) ORDER BY VAL_MAX DESC";


                WTCommand cmdRS = new WTCommand(sql, conn);

                cmdRS.AddParameter("@IDTIPO", System.Data.SqlDbType.Char, 1, "IDTIPO");
                cmdRS.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISP");
                cmdRS.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                cmdRS.AddParameter("@DTINIT", System.Data.SqlDbType.DateTime, 8, "DTINIT");
                cmdRS.AddParameter("@DTEND", System.Data.SqlDbType.DateTime, 8, "DTEND");
                cmdRS.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                cmdRS.sqlCommand.Parameters["@IDDISP"].Value = IDDisp;
                cmdRS.sqlCommand.Parameters["@IDDESCRI"].Value = idDescri;
                cmdRS.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                cmdRS.sqlCommand.Parameters["@DTEND"].Value = dtEnd;

                // The adapter runs cmdRS, which carries the typed parameters, in place of its own
                // text.
                WTDataAdapter da = new WTDataAdapter(sql, conn);
                da.SetSelectCommand(cmdRS);
                da.Fill(dtAppo);


                if (dtAppo != null)
                {
                    if (dtAppo.Rows.Count > 0)
                    {
                        if (dtAppo.Rows[0]["VAL_MAX"] != System.DBNull.Value)
                            bHaveMax = true;
                    }
                }



                // A new table keeps the VAL_MAX row from being read as a minimum result.
                dtAppo = new DataTable();

                // Same test for VAL_MIN; the ascending order makes TOP 1 the smallest value.
                sql = "SELECT TOP 1 VAL_MIN FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK) WHERE (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) AND (IDDESCRI = @IDDESCRI) AND (DATA >= @DTINIT AND DATA <= @DTEND) AND (NOT VAL_MIN IS NULL) ORDER BY VAL_MIN ";


                cmdRS = new WTCommand(sql, conn);
                cmdRS.AddParameter("@IDTIPO", System.Data.SqlDbType.Char, 1, "IDTIPO");
                cmdRS.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISP");
                cmdRS.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                cmdRS.AddParameter("@DTINIT", System.Data.SqlDbType.DateTime, 8, "DTINIT");
                cmdRS.AddParameter("@DTEND", System.Data.SqlDbType.DateTime, 8, "DTEND");
                cmdRS.sqlCommand.Parameters["@IDTIPO"].Value = "M";
                cmdRS.sqlCommand.Parameters["@IDDISP"].Value = IDDisp;
                cmdRS.sqlCommand.Parameters["@IDDESCRI"].Value = idDescri;
                cmdRS.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                cmdRS.sqlCommand.Parameters["@DTEND"].Value = dtEnd;


                // The same adapter is reused with the new command, so both queries run on the one
                // open connection.
                da.SetSelectCommand(cmdRS);
                da.Fill(dtAppo);
                if (dtAppo != null)
                {
                    if (dtAppo.Rows.Count > 0)
                    {
                        if (dtAppo.Rows[0]["VAL_MIN"] != System.DBNull.Value)
                            bHaveMin = true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on success and on error alike; conn is never null here.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }
    }
}
