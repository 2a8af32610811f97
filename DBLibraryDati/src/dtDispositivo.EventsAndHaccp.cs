/*
 * Reads device monitoring data into ADO.NET DataSets and DataTables: device event logs, alarm
 * lists, a per-day hourly HACCP grid with minimum and maximum, and logged variable values. Each
 * public method opens its own WTConnection from _sConn. It then builds SQL by inserting filter
 * text into templates held elsewhere in the class or written inline, fills one or more tables, and
 * links them with DataRelations where parent/child navigation is needed. Text from _sLingua or
 * from caller strings passes through EscapeSqlText before it is placed inside quoted literals,
 * while dates always travel as parameters. Most methods wrap the work in a retry loop that
 * rebuilds the connection on each attempt. They report failure through an empty, partial or null
 * result rather than an exception.
 */
using DBLibrary.Connessione;
using System;
using System.Data;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        /// <summary>
        /// Doubles every single quote so the value can sit between quotes in a SQL literal without
        /// closing it early; for example l'ora becomes l''ora. Null passes through as null, which
        /// string concatenation then treats as empty text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Legge per tutti quei dispositivi che mi vengono passati i vari eventi
        /// nella tabella DISP creo tutti i dispositivi
        /// nella tabella LOG mi ritorna tutti gli eventi
        /// </summary>
        public DataSet DaiEventi(long[] idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // There are no retries here: on any failure the method returns whatever tables were
            // filled before the error. The caller may therefore receive no table, only DISP, or
            // both tables without the MonDetail relation.
            DataSet ds = new DataSet();

            WTConnection conn = new WTConnection(_sConn);
            try
            {
                //aprimo la connessione
                if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                //tutti
                string converti = " AND (IDLINGUA = '" + EscapeSqlText(_sLingua) + "')";
                string stringa = string.Empty;
                // An empty idDispositivo array adds no IN clause, so both queries cover every
                // device; the DISP query is still restricted to the current language.
                if (idDispositivo.Length > 0)
                    converti += " AND (IDDISPOSITIVO IN (";

                // Builds the list with a leading separator that is trimmed below: for ids 3 and 7,
                // stringa becomes ", 3, 7", Substring(2) gives "3, 7", and converti ends with "
                // AND (IDDISPOSITIVO IN (3, 7))".
                foreach (long id in idDispositivo)
                    stringa = stringa + ", " + id.ToString();

                if (idDispositivo.Length > 0)
                {
                    stringa = stringa.Substring(2);
                    converti = converti + stringa + "))";
                }

                // The filter is inserted into the template by string.Format; the Access template
                // is chosen when the connection is OleDb, and the NOLOCK one otherwise.
                string str = string.Format(conn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, converti);

                WTDataAdapter da = new WTDataAdapter(str + " ORDER BY DESCRI", conn);
                da.Fill(ds, "DISP");

                // The log query gets the same device list but no language condition, and it is
                // built by plain concatenation between the template and its ORDER BY part.
                converti = (idDispositivo.Length > 0) ? " AND (IDDISPOSITIVO IN (" + stringa + ")) " : string.Empty;
                str = LOG_DISP_ELENCO_LOG + converti + LOG_DISP_ELENCO_LOGORDER;

                // The date range is passed as parameters, so @DATAINIT and @DATAEND must be the
                // names used inside LOG_DISP_ELENCO_LOG.
                WTCommand cmd = new WTCommand(str, conn);
                cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);

                // The same adapter is reused: swapping its select command makes the second Fill
                // run the log query into a new LOG table.
                da.SetSelectCommand(cmd);
                da.Fill(ds, "LOG");

                // Adding the relation also creates a unique constraint on DISP.IDDISPOSITIVO and a
                // foreign key on LOG. Add therefore throws if DISP repeats a device or LOG holds a
                // device missing from DISP, and the catch below then leaves both tables in place
                // without the relation.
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

            return ds;
        }

        public DataSet DaiEventi(Guid idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Unlike the array overload, only the LOG table is filled. The adapter built from the
            // device-list query has its select command replaced before its first Fill, so no DISP
            // table or relation is produced.
            DataSet ds = new DataSet();

            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool completed = false;
                int tentativo = 0;

                // Allows up to 301 attempts: tentativo starts at 0, the loop runs while it is at
                // most 300, and each failure adds one.
                while (!completed && tentativo <= 300)
                {
                    try
                    {
                        // conn is null on every attempt after the first, because the inner finally
                        // disposes it and clears it.
                        if (conn == null)
                        {
                            conn = new WTConnection(_sConn);
                        }

                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();

                        // The Guid is written as a quoted literal; its standard ToString form
                        // holds only hex digits and hyphens.
                        string converti = " AND (IDDISPOSITIVO IN ('" + idDispositivo.ToString() + "'))";

                        string str = string.Format(LOG_DISP_ELENCO_NOLOCK, converti);

                        WTDataAdapter da = new WTDataAdapter(str + " ORDER BY DESCRI", conn);

                        converti = " AND (IDDISPOSITIVO IN ('" + idDispositivo.ToString() + "'))";
                        str = LOG_DISP_ELENCO_LOG + converti + LOG_DISP_ELENCO_LOGORDER;

                        WTCommand cmd = new WTCommand(str, conn);
                        cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                        cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);

                        da.SetSelectCommand(cmd);
                        if (ds.Tables.Contains("LOG")) ds.Tables["LOG"].Clear();
                        // completed is set only after the fill returns, so a deadlock or concurrency
                        // error while building or filling leads to another attempt.
                        da.Fill(ds, "LOG");
                        completed = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // Only a deadlock (1205) is retried, after a wait of 2 seconds and 10
                        // milliseconds (the TimeSpan arguments are days, hours, minutes, seconds,
                        // milliseconds) on an event nothing signals, which acts as a sleep. Any
                        // other SQL error ends the loop at once.
                        if (ex.Number != 1205)
                        {
                            throw;
                        }
                        if (tentativo < 300)
                        {
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan attesa = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(attesa, false);
                            autoEvent.Close();
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Concurrency exceptions are retried at once, without waiting; any other
                        // error ends the loop.
                        if (tentativo < 300)
                        {
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    finally
                    {
                        // Runs after every attempt, whether it succeeded or failed. It closes and
                        // disposes the connection and sets conn to null, so the next attempt opens
                        // a fresh one and the outer finally finds nothing left to close.
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception that escapes the loop empties the DataSet, so the caller gets no
                // tables rather than a partial set.
                ds.Tables.Clear();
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

            return ds;
        }

        public DataSet DaiEventi(long idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Follows the same flow as the Guid overload, but the id is written unquoted as a
            // number and the device-list template is chosen by provider; again only LOG is filled.
            DataSet ds = new DataSet();

            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool completed = false;
                int tentativo = 0;

                while (!completed && tentativo <= 300)
                {
                    try
                    {
                        if (conn == null)
                        {
                            conn = new WTConnection(_sConn);
                        }

                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();

                        // For id 42 this gives " AND (IDDISPOSITIVO IN (42))".
                        string converti = " AND (IDDISPOSITIVO IN (" + idDispositivo.ToString() + "))";

                        string str = string.Format(conn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, converti);

                        WTDataAdapter da = new WTDataAdapter(str + " ORDER BY DESCRI", conn);

                        converti = " AND (IDDISPOSITIVO IN (" + idDispositivo.ToString() + "))";
                        str = LOG_DISP_ELENCO_LOG + converti + LOG_DISP_ELENCO_LOGORDER;

                        WTCommand cmd = new WTCommand(str, conn);
                        cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                        cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);

                        da.SetSelectCommand(cmd);
                        if (ds.Tables.Contains("LOG")) ds.Tables["LOG"].Clear();
                        da.Fill(ds, "LOG");
                        completed = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // Retry handling matches the Guid overload: only a deadlock is retried,
                        // after a wait of about 2.01 seconds, and 301 attempts at most.
                        if (ex.Number != 1205)
                        {
                            throw;
                        }
                        if (tentativo < 300)
                        {
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan attesa = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(attesa, false);
                            autoEvent.Close();
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (tentativo < 300)
                        {
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    finally
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception)
            {
                ds.Tables.Clear();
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

            return ds;
        }

        public DataTable DaiAllarmi(DateTime dtInit, DateTime dtEnd)
        {
            // Returns null instead of a table when the query fails, so callers must test for null.
            DataTable dt = new DataTable();

            WTConnection conn = new WTConnection(_sConn);
            try
            {
                //aprimo la connessione
                if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                // SQL Server form: ROOT_NAME is 'SD' for devices with no node and 'NET' otherwise.
                // PATH_NAME is 'S.N. ' plus the serial number when there is no node,
                // node\port\address when the port matches no NODI_INDIRIZZIIP row, and
                // node\IP-entry name\address otherwise. The C# '\\' becomes a single backslash in
                // the SQL text. The five STATO values listed are excluded, and rows are ordered by
                // root, path and time.
                string select = "SELECT CASE WHEN NODI.IDNODO IS NULL THEN 'SD' ELSE 'NET' END AS ROOT_NAME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, CASE WHEN NODI.IDNODO IS NULL THEN 'S.N. ' + CAST(DISPOSITIVI_CORRENTI.SERIAL_NR AS varchar(32)) WHEN NODI_INDIRIZZIIP.ID IS NULL THEN NODI.NOME + '\\' + DISPOSITIVI_CORRENTI.PORTA + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar) ELSE NODI.NOME + '\\' + NODI_INDIRIZZIIP.NOME + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar) END AS PATH_NAME, DISPOSITIVI_CORRENTI.DESCRI, LOG_DISPOSITIVI.DATA, LOG_DISPOSITIVI.STATO, LOG_DISPOSITIVI.DESCRI AS EV_DESCRI, LOG_DISPOSITIVI.MAILSEND FROM LOG_DISPOSITIVI INNER JOIN DISPOSITIVI_CORRENTI ON LOG_DISPOSITIVI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID LEFT OUTER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO WHERE (LOG_DISPOSITIVI.DATA>=@DTINI) AND (LOG_DISPOSITIVI.DATA<=@DTEND) AND (LOG_DISPOSITIVI.STATO <> '0') AND (LOG_DISPOSITIVI.STATO <> 'IM') AND (LOG_DISPOSITIVI.STATO <> 'FM') AND (LOG_DISPOSITIVI.STATO <> '2') AND (LOG_DISPOSITIVI.STATO <> '10') ORDER BY ROOT_NAME, PATH_NAME, LOG_DISPOSITIVI.DATA";
                if (conn.isOleDb)
                {
                    // Access form: IIF replaces CASE, and the joins are nested in parentheses as
                    // Access requires for more than one join. NODI_INDIRIZZIIP is not joined, so
                    // the path always uses the port. No CAST is applied, and the ORDER BY repeats
                    // the expressions instead of using the aliases.
                    select = "SELECT IIF(NODI.IDNODO IS NULL, 'SD', 'NET') AS ROOT_NAME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO,  IIF(NODI.IDNODO IS NULL, 'S.N. ' + DISPOSITIVI_CORRENTI.SERIAL_NR  , NODI.NOME + '\\' + DISPOSITIVI_CORRENTI.PORTA + '\\' + DISPOSITIVI_CORRENTI.INDIRIZZO_NR ) AS PATH_NAME, DISPOSITIVI_CORRENTI.DESCRI, LOG_DISPOSITIVI.DATA, LOG_DISPOSITIVI.STATO, LOG_DISPOSITIVI.DESCRI AS EV_DESCRI, LOG_DISPOSITIVI.MAILSEND FROM (LOG_DISPOSITIVI INNER JOIN DISPOSITIVI_CORRENTI ON LOG_DISPOSITIVI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO) LEFT OUTER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO WHERE (LOG_DISPOSITIVI.DATA>=@DTINI) AND (LOG_DISPOSITIVI.DATA<=@DTEND) AND (LOG_DISPOSITIVI.STATO <> '0') AND (LOG_DISPOSITIVI.STATO <> 'IM') AND (LOG_DISPOSITIVI.STATO <> 'FM') AND (LOG_DISPOSITIVI.STATO <> '2') AND (LOG_DISPOSITIVI.STATO <> '10') ORDER BY IIF(NODI.IDNODO IS NULL, 'SD', 'NET'), IIF(NODI.IDNODO IS NULL, 'S.N. ' + DISPOSITIVI_CORRENTI.SERIAL_NR  , NODI.NOME + '\\' + DISPOSITIVI_CORRENTI.PORTA + '\\' + DISPOSITIVI_CORRENTI.INDIRIZZO_NR ), LOG_DISPOSITIVI.DATA";
                }

                WTDataAdapter da = new WTDataAdapter(select, conn);
                // Parameters are added in the order they appear in the query text, which keeps
                // them matched on an OleDb connection, where parameters bind by position rather
                // than by name.
                da.AddSelectParameter("@DTINI", SqlDbType.DateTime, dtInit);
                da.AddSelectParameter("@DTEND", SqlDbType.DateTime, dtEnd);
                da.Fill(dt);
            }
            catch
            {
                // Disposes the partly filled table and makes the method return null.
                dt.Dispose();
                dt = null;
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

            return dt;
        }

        public DataSet DaiHACCP(Guid[] idDispS, DateTime dtAnalysis)
        {
            DataSet ds = new DataSet();

            WTConnection conn = null;
            try
            {
                bool completed = false;
                int tentativo = 0;

                while (!completed && tentativo <= 300)
                {
                    // Creates a fresh connection for each attempt; the inner finally disposes it
                    // and sets conn to null.
                    conn = new WTConnection(_sConn);
                    try
                    {
                        //tutti
                        DataTable dtM = new DataTable();
                        // This is the result grid: one row per measure, with name, unit, min, max
                        // and one decimal column for each hour from 00 to 23. It is rebuilt on
                        // every attempt and added to ds only after all rows succeed, so a failed
                        // attempt leaves ds without it.
                        dtM.Columns.Add(HACCP_NAME, typeof(string));
                        dtM.Columns.Add(HACCP_UdM, typeof(string));
                        dtM.Columns.Add(HACCP_min, typeof(decimal));
                        dtM.Columns.Add(HACCP_MAX, typeof(decimal));
                        dtM.Columns.Add(HACCP_h00, typeof(decimal));
                        dtM.Columns.Add(HACCP_h01, typeof(decimal));
                        dtM.Columns.Add(HACCP_h02, typeof(decimal));
                        dtM.Columns.Add(HACCP_h03, typeof(decimal));
                        dtM.Columns.Add(HACCP_h04, typeof(decimal));
                        dtM.Columns.Add(HACCP_h05, typeof(decimal));
                        dtM.Columns.Add(HACCP_h06, typeof(decimal));
                        dtM.Columns.Add(HACCP_h07, typeof(decimal));
                        dtM.Columns.Add(HACCP_h08, typeof(decimal));
                        dtM.Columns.Add(HACCP_h09, typeof(decimal));
                        dtM.Columns.Add(HACCP_h10, typeof(decimal));
                        dtM.Columns.Add(HACCP_h11, typeof(decimal));
                        dtM.Columns.Add(HACCP_h12, typeof(decimal));
                        dtM.Columns.Add(HACCP_h13, typeof(decimal));
                        dtM.Columns.Add(HACCP_h14, typeof(decimal));
                        dtM.Columns.Add(HACCP_h15, typeof(decimal));
                        dtM.Columns.Add(HACCP_h16, typeof(decimal));
                        dtM.Columns.Add(HACCP_h17, typeof(decimal));
                        dtM.Columns.Add(HACCP_h18, typeof(decimal));
                        dtM.Columns.Add(HACCP_h19, typeof(decimal));
                        dtM.Columns.Add(HACCP_h20, typeof(decimal));
                        dtM.Columns.Add(HACCP_h21, typeof(decimal));
                        dtM.Columns.Add(HACCP_h22, typeof(decimal));
                        dtM.Columns.Add(HACCP_h23, typeof(decimal));

                        //estraggo i dispostivi
                        DataTable dtDS = new DataTable();
                        DataTable dt = new DataTable();
                        DataTable dtCalcoloMaxMin = new DataTable();

                        string dispStrs = string.Empty;
                        // Quotes each Guid and adds a trailing comma that the next line removes,
                        // so two ids give 'a','b', before trimming. With an empty idDispS the
                        // string stays empty, no measure is read, and the result holds an empty
                        // grid.
                        foreach (Guid id in idDispS)
                            dispStrs = dispStrs + "'" + id.ToString() + "',";                        
                        if (dispStrs.Length > 0)
                            dispStrs = dispStrs.Substring(0, dispStrs.Length - 1);

                        // Selects the measures of the chosen devices in the current language; this
                        // text is inserted into SEL_HACCP_MIS by string.Format.
                        string query = "AND (DETTAGLIO_DESCRI.IDLINGUA = '" + EscapeSqlText(_sLingua) + "') AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO IN (" + dispStrs + "))";

                        WTDataAdapter daDS = new WTDataAdapter(string.Format(SEL_HACCP_MIS, query), conn);
                        if (idDispS.Length > 0)
                            daDS.Fill(dtDS);
                        foreach (DataRow dr in dtDS.Rows)
                        {
                            // Both scratch tables are cleared for each measure because Fill
                            // appends to existing rows. Without this, the previous measure's
                            // readings would be applied again and its max/min would be read from
                            // Rows[0].
                            dt.Clear();
                            dtCalcoloMaxMin.Clear();
                            DataRow newR = dtM.NewRow();
                            // The display name is NOME (PATH) - DESCRI, taken from the measure
                            // row.
                            newR[HACCP_NAME] = dr["NOME"].ToString() + " (" + dr["PATH"].ToString() + ") - " + dr["DESCRI"].ToString();
                            newR[HACCP_UdM] = dr[DETT_UDM].ToString();

                            string formato;
                            // Builds a number format from the measure's decimals: 0 gives "0", and
                            // 2 gives "0.00".
                            if (Convert.ToInt32(dr[DETT_DECIMALI]) == 0)
                            {
                                formato = "0";
                            }
                            else
                            {
                                formato = "0.";
                                for (int i = 0; i < Convert.ToInt32(dr[DETT_DECIMALI]); i++)
                                {
                                    formato = formato + "0";
                                }
                            }

                            WTDataAdapter da = new WTDataAdapter(SEL_HACCP_VAL, conn);
                            da.AddSelectParameter("@IDDEVICE", SqlDbType.UniqueIdentifier, new Guid(dr["IDDISPOSITIVO"].ToString()));
                            da.AddSelectParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, new Guid(dr["IDDESCRI"].ToString()));
                            // The window is the whole calendar day of dtAnalysis, from 00:00:00 to
                            // 23:59:59; the time part of dtAnalysis is ignored.
                            da.AddSelectParameter("@DTINI", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 0, 0, 0));
                            da.AddSelectParameter("@DTEND", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 23, 59, 59));
                            da.Fill(dt);
                            foreach (DataRow rr in dt.Rows)
                            {
                                // Rows with a null time or value are skipped, leaving that hour's
                                // cell null.
                                if ((rr["DATA"] != System.DBNull.Value) && (rr["VALUE"] != System.DBNull.Value))
                                {
                                    DateTime hr = Convert.ToDateTime(rr["DATA"]);
                                    // The column name is built from the hour, with a leading zero
                                    // below 10: 7 gives HACCP_h07 and 14 gives HACCP_h14. It
                                    // matches only if the HACCP_hNN fields hold those exact names.
                                    // The value is rounded by formatting and parsing it back, so
                                    // 12.3456 with "0.00" becomes 12.35. Several readings in the
                                    // same hour overwrite one another, leaving the last row in
                                    // query order.
                                    newR["HACCP_h" + (hr.Hour > 9 ? "" : "0") + hr.Hour.ToString()] = Convert.ToDecimal(Convert.ToDecimal(rr["VALUE"]).ToString(formato));
                                }
                            }

                            WTDataAdapter daCalcoloMaxMin = new WTDataAdapter(SEL_HACCP_MAXmin, conn);
                            daCalcoloMaxMin.AddSelectParameter("@IDDEVICE", SqlDbType.UniqueIdentifier, new Guid(dr["IDDISPOSITIVO"].ToString()));
                            daCalcoloMaxMin.AddSelectParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, new Guid(dr["IDDESCRI"].ToString()));
                            daCalcoloMaxMin.AddSelectParameter("@DTINI", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 0, 0, 0));
                            daCalcoloMaxMin.AddSelectParameter("@DTEND", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 23, 59, 59));
                            daCalcoloMaxMin.Fill(dtCalcoloMaxMin);
                            // Min and max are set only when the query returns a row, rounded the
                            // same way as the hourly values; otherwise both stay null.
                            if (dtCalcoloMaxMin.Rows.Count > 0)
                            {
                                newR[HACCP_MAX] = Convert.ToDecimal(Convert.ToDecimal(dtCalcoloMaxMin.Rows[0]["MAX"]).ToString(formato));
                                newR[HACCP_min] = Convert.ToDecimal(Convert.ToDecimal(dtCalcoloMaxMin.Rows[0]["min"]).ToString(formato));
                            }                                

                            dtM.Rows.Add(newR);
                        }

                        // The grid joins ds only here, once every measure has been processed.
                        ds.Tables.Add(dtM);
                        completed = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // Retry handling: a wait of about 2.01 seconds after a deadlock, an
                        // immediate retry after a concurrency error, and 301 attempts at most.
                        if (ex.Number != 1205)
                        {
                            throw;
                        }
                        if (tentativo < 300)
                        {
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan attesa = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(attesa, false);
                            autoEvent.Close();
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (tentativo < 300)
                        {
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    finally
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception that escapes the loop removes all tables.
                ds.Tables.Clear();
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

            return ds;
        }

        public DataSet DaiMonitoraggi(Guid[] idDispositivo, string[] idVar, DateTime dtInit, DateTime dtEnd)
        {
            DataSet ds = new DataSet();

            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool completed = false;
                int tentativo = 0;

                while (!completed && tentativo <= 300)
                {
                    // The connection is created outside the inner try and opened inside it, so a
                    // failure to open is retried like any other error.
                    if (conn == null)
                    {
                        conn = new WTConnection(_sConn);
                    }

                    try
                    {
                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();
                        //tutti
                        string converti = " AND (IDLINGUA = '" + EscapeSqlText(_sLingua) + "')";
                        string stringa = string.Empty;
                        // Uses the same device and language filter as the array overload of
                        // DaiEventi, but with quoted Guids: two ids give 'a', 'b' after
                        // Substring(2) strips the leading ", ". An empty array leaves only the
                        // language condition.
                        if (idDispositivo.Length > 0)
                            converti += " AND (IDDISPOSITIVO IN (";

                        foreach (Guid id in idDispositivo)
                            stringa = stringa + ", '" + id.ToString() + "'";

                        if (idDispositivo.Length > 0)
                        {
                            stringa = stringa.Substring(2);
                            converti = converti + stringa + "))";
                        }

                        // Always uses the NOLOCK template, whatever the provider.
                        string str = string.Format(LOG_DISP_ELENCO_NOLOCK, converti);

                        WTDataAdapter da = new WTDataAdapter(str + " ORDER BY DESCRI", conn);
                        da.Fill(ds, "DATI_DISP");

                        converti = string.Empty;
                        // Each idVar entry is a device id and a descriptor id split at the first
                        // comma, so "A,B" yields IDDISPOSITIVO = 'A' AND IDDESCRI = 'B'. Entries
                        // are joined with OR inside one AND (...) group. An entry with no comma
                        // makes IndexOf return -1 and Substring throw. An empty idVar adds no
                        // condition, selecting every variable.
                        foreach (string ids in idVar)
                        {
                            int nn = ids.IndexOf(",");
                            converti = converti + ((converti.Length > 0) ? " OR " : " AND (") + "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= '" + EscapeSqlText(ids.Substring(0, nn)) + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + EscapeSqlText(ids.Substring(nn + 1)) + "') )";
                        }
                        if (converti.Length > 0)
                            converti += ")";


                        str = LOG_DISP_ELENCOVAR + converti + LOG_DISP_ELENCOVAR_GROUP;

                        WTCommand cmd = new WTCommand(str, conn);
                        // AddParameter receives placeholder values here (LINGUA and the strings
                        // "DTINIT" and "DTEND"); the real values are assigned right after through
                        // sqlCommand's parameter collection.
                        cmd.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, LINGUA);
                        cmd.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                        cmd.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");

                        cmd.sqlCommand.Parameters["@IDLINGUA"].Value = _sLingua;
                        cmd.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                        cmd.sqlCommand.Parameters["@DTEND"].Value = dtEnd;

                        // The adapter from the device query is reused, so DATI_VAR is filled by
                        // swapping its select command.
                        da.SetSelectCommand(cmd);
                        da.Fill(ds, "DATI_VAR");

                        // The same pairs filter the log rows using the LOG_DISPOSITIVI_DETTAGLIO
                        // columns; when at least one pair exists, rows with a null VALORE are
                        // dropped as well.
                        converti = string.Empty;
                        foreach (string ids in idVar)
                        {
                            int nn = ids.IndexOf(",");
                            converti = converti + ((converti.Length > 0) ? " OR " : " AND (") + "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= '" + EscapeSqlText(ids.Substring(0, nn)) + "') AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + EscapeSqlText(ids.Substring(nn + 1)) + "') )";
                        }
                        if (converti.Length > 0)
                            converti += ")" + " AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL))";

                        str = LOG_DISP_ELENCODATI + converti + LOG_DISP_ELENCODATI_ORDER;

                        WTCommand cmdLOG = new WTCommand(str, conn);
                        cmdLOG.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                        cmdLOG.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");

                        cmdLOG.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                        cmdLOG.sqlCommand.Parameters["@DTEND"].Value = dtEnd;

                        da.SetSelectCommand(cmdLOG);
                        da.Fill(ds, "DATI_LOG");

                        //relazioni
                        ds.Relations.Clear();
                        ds.Relations.Add("DATI_DISP_VAR", ds.Tables["DATI_DISP"].Columns["IDDISPOSITIVO"], ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"]);

                        // DATI_VAR links to DATI_LOG on the pair of descriptor and device. The two
                        // arrays must list the columns in the same order, because the relation
                        // matches them position by position. Both relations create constraints, so
                        // a log row whose pair is missing from DATI_VAR makes Add throw and the
                        // attempt is retried.
                        DataColumn[] colno = new DataColumn[2];
                        colno[0] = ds.Tables["DATI_VAR"].Columns["IDDESCRI"];
                        colno[1] = ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];

                        DataColumn[] colvar = new DataColumn[2];
                        colvar[0] = ds.Tables["DATI_LOG"].Columns["IDDESCRI"];
                        colvar[1] = ds.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];
                        ds.Relations.Add("DATI_VAR_LOG", colno, colvar);
                        completed = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (tentativo < 300)
                        {
                            // ds.Clear removes the rows of every table but keeps the tables, so
                            // the next attempt refills them instead of appending duplicates. The
                            // wait and the attempt count match the other methods.
                            ds.Clear();
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan attesa = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(attesa, false);
                            autoEvent.Close();
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Here rows are cleared on every failure, including the last one; in the
                        // SqlException branch, the final failure keeps whatever rows were filled.
                        ds.Clear();
                        if (tentativo < 300)
                        {
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    catch (Exception)
                    {
                        ds.Clear();
                        if (tentativo < 300)
                        {
                            tentativo = tentativo + 1;
                        }
                        else
                        {
                            tentativo = tentativo + 1;
                        }
                    }
                    finally
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception)
            {
                // Nothing is cleared here, so an exception that escapes the loop returns ds with
                // whatever it holds.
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

            return ds;
        }
    }
}
