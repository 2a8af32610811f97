/*
 * Reads monitored-device data and planned cycles from the database into ADO.NET DataSets, and
 * writes edited cycle rows back. The DaiMonitoraggi overloads and DaiMonitoraggio build SQL text
 * from device IDs and "device,descri" pairs. They fill device, variable and log tables through one
 * reused adapter and link those tables with DataRelations. The long overload and DaiMonitoraggio
 * pick different query text and date encoding for SQLite and OleDb connections. DaiCiclo or
 * DaiCicloDettagliato loads the cycle table into the shared _ds under DISP_TABCICLO and leaves
 * _da_CICLO set up with insert and update commands, so one of them must run before SalvaCiclo
 * pushes that table's changes back in a transaction. The retrying methods allow up to 301 attempts
 * and pause about two seconds before many of the retries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using PeltaDex;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Summary description for dtDispositivo.
    /// </summary>
    public partial class dtDispositivo
    {
        /// <summary>
        /// Returns a DataSet with three linked tables: DATI_DISP holds devices for the current
        /// language, limited to idDispositivo when it is not empty. DATI_VAR holds the variables
        /// named by the idVar pairs, and DATI_LOG holds their logged values between dtInit and
        /// dtEnd. Each idVar entry is "device,descri" and is split at its first comma. Failures are
        /// retried. When every attempt fails, the DataSet is still returned without an exception,
        /// holding whatever rows the last attempt left.
        /// </summary>
        public DataSet DaiMonitoraggi(System.Guid[] idDispositivo, string[] idVar, System.DateTime dtInit, System.DateTime dtEnd)
        {
            DataSet ds = new DataSet();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool ok = false;
                int errore = 0;
                // errore counts failed attempts. The loop runs attempts with errore from 0 through
                // 300, so at most 301, and stops at the first success.
                while (!ok && errore <= 300)
                {
                    // The inner finally disposes the connection and sets it to null after every
                    // attempt, so each retry builds a fresh connection here.
                    if (conn == null)
                    {
                        // Oggetto connessione
                        conn = new WTConnection(_sConn);
                    }
                    // Open sits outside the inner try, so a failure to open is not retried; it
                    // escapes to the outer catch and ends the method.
                    if (conn.State != ConnectionState.Open)
                    {
                        // Apro la connessione
                        conn.Open();
                    }
                    try
                    {
                        string sql;
                        string sqlCondition;
                        string idJoin;
                        WTDataAdapter da;
                        int iPoint;
                        WTCommand WTCommand;
                        int k;
                        WTCommand cmd;
                        DataColumn[] myCol;
                        DataColumn[] myCol2;
                        // Creo un data adapter
                        sqlCondition = " AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                        idJoin = string.Empty;
                        // idDispositivo
                        if (idDispositivo.Length > 0)
                        {
                            sqlCondition += " AND (IDDISPOSITIVO IN (";
                        }
                        // Each ID is appended with a leading ", ", and the first two characters
                        // are cut below. For IDs a and b this gives " AND (IDDISPOSITIVO IN ('a',
                        // 'b'))". An empty array adds no device filter at all.
                        foreach (System.Guid iDisp in idDispositivo)
                        {
                            idJoin += ", '" + iDisp.ToString() + "'";
                        }
                        if (idDispositivo.Length > 0)
                        {
                            idJoin = idJoin.Substring(2);
                            sqlCondition += idJoin + "))";
                        }
                        // The built condition is the format argument of LOG_DISP_ELENCO_NOLOCK.
                        // The same adapter is reused for the next two fills by replacing its
                        // select command.
                        sql = string.Format(LOG_DISP_ELENCO_NOLOCK, sqlCondition);
                        da = new WTDataAdapter(sql + " ORDER BY DESCRI", conn);
                        da.Fill(ds, "DATI_DISP");
                        // idVar
                        sqlCondition = "";
                        // Each entry must contain a comma; otherwise IndexOf returns -1, Substring
                        // throws, and the general catch counts that as a failed attempt. For
                        // "X,TEMP" the term tests IDDISPOSITIVO = 'X' and IDDESCRI = 'TEMP'. The
                        // first term opens with " AND (" and later ones are joined with " OR ".
                        foreach (string var in idVar)
                        {
                            iPoint = var.IndexOf(",");
                            sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                                "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= '" + var.Substring(0, iPoint).Replace("'", "''") + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                        }
                        // The closing parenthesis is added only when at least one term was
                        // written. With an empty idVar the query gets no pair filter.
                        if (sqlCondition.Length > 0)
                        {
                            sqlCondition += ")";
                        }
                        sql = LOG_DISP_ELENCOVAR + sqlCondition + LOG_DISP_ELENCOVAR_GROUP;
                        WTCommand = new PeltaDex.WTCommand(sql, conn);
                        // The parameters are added first, and their values are then set directly
                        // on the wrapped SqlCommand.
                        WTCommand.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, LINGUA);
                        WTCommand.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                        WTCommand.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");
                        WTCommand.sqlCommand.Parameters["@IDLINGUA"].Value = _sLingua;
                        WTCommand.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                        WTCommand.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                        da.SetSelectCommand(WTCommand);
                        da.Fill(ds, "DATI_VAR");
                        // idVar valori
                        sqlCondition = "";
                        foreach (string var in idVar)
                        {
                            k = var.IndexOf(",");
                            sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                                "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= '" + var.Substring(0, k).Replace("'", "''") + "') AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + var.Substring(k + 1).Replace("'", "''") + "') )";
                        }
                        if (sqlCondition.Length > 0)
                        {
                            // Rows with a null VALORE are excluded here only when idVar is not
                            // empty, because this filter rides on the pair condition.
                            sqlCondition += ") AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL))";
                        }
                        sql = LOG_DISP_ELENCODATI + sqlCondition + LOG_DISP_ELENCODATI_ORDER;
                        cmd = new PeltaDex.WTCommand(sql, conn);
                        cmd.AddParameter("@DTINIT", SqlDbType.DateTime, 8, "DTINIT");
                        cmd.AddParameter("@DTEND", SqlDbType.DateTime, 8, "DTEND");
                        cmd.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                        cmd.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                        da.SetSelectCommand(cmd);
                        da.Fill(ds, "DATI_LOG");
                        // Creo le relazioni
                        ds.Relations.Clear();
                        // By default, adding a relation puts a unique constraint on the parent
                        // column and a foreign key on the child column. So repeated device IDs in
                        // DATI_DISP, or variable rows whose device is missing there, throw and
                        // count as a failed attempt.
                        ds.Relations.Add("DATI_DISP_VAR", ds.Tables["DATI_DISP"].Columns["IDDISPOSITIVO"], ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"]);
                        // DATI_VAR_LOG joins on the pair (IDDESCRI, IDDISPOSITIVO), in the same
                        // order on both sides, so that pair must be unique in DATI_VAR.
                        myCol = new DataColumn[2];
                        myCol[0] = ds.Tables["DATI_VAR"].Columns["IDDESCRI"];
                        myCol[1] = ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];
                        myCol2 = new DataColumn[2];
                        myCol2[0] = ds.Tables["DATI_LOG"].Columns["IDDESCRI"];
                        myCol2[1] = ds.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];
                        ds.Relations.Add("DATI_VAR_LOG", myCol, myCol2);
                        ok = true;
                    }
                    catch (SqlException exc)
                    {
                        // Only SQL errors pause before retrying. The event is never signalled, so
                        // WaitOne just times out after 2 s 10 ms. Three hundred such waits come to
                        // about 603 seconds. The final failure, at errore 300, neither waits nor
                        // clears the rows.
                        if (errore < 300)
                        {
                            ds.Clear();
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            System.TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    catch (DBConcurrencyException exc)
                    {
                        // Concurrency and other errors clear the rows and retry at once; both
                        // branches only count the attempt.
                        ds.Clear();
                        if (errore < 300)
                        {
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    catch (Exception exc)
                    {
                        ds.Clear();
                        if (errore < 300)
                        {
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    finally
                    {
                        // Runs after every attempt, successful or not, which is why the loop head
                        // recreates the connection.
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions escaping the loop, such as a failed Open, are swallowed, and the
                // DataSet is returned as it stands.
                string a = exc.Message;
            }
            finally
            {
                // conn is null after any completed attempt, so it is non-null here only when Open
                // threw.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return ds;
        }
        /// <summary>
        /// Same three tables and relations as the Guid overload, but for numeric device IDs. Query
        /// text and date handling are chosen per backend: SQLite, OleDb, or otherwise SQL Server
        /// with the NOLOCK list query. Unlike the Guid overload, DATI_VAR is filtered by language
        /// only, with no date parameters. The retry loop, waits and cleanup follow the same rules.
        /// </summary>
        public DataSet DaiMonitoraggi(long[] idDispositivo, string[] idVar, System.DateTime dtInit, System.DateTime dtEnd)
        {
            DataSet ds = new DataSet();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool ok = false;
                int errore = 0;
                while (!ok && errore <= 300)
                {
                    if (conn == null)
                    {
                        // Oggetto connessione
                        conn = new WTConnection(_sConn);
                    }
                    if (conn.State != ConnectionState.Open)
                    {
                        // Apro la connessione
                        conn.Open();
                    }
                    try
                    {
                        string sql;
                        string sqlCondition;
                        string idJoin;
                        WTDataAdapter da;
                        int iPoint;
                        WTCommand WTCommand;
                        int k;
                        WTCommand cmd;
                        DataColumn[] myCol;
                        DataColumn[] myCol2;
                        // Creo un data adapter
                        sqlCondition = " AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                        idJoin = string.Empty;
                        // idDispositivo
                        if (idDispositivo.Length > 0)
                        {
                            sqlCondition += " AND (IDDISPOSITIVO IN (";
                        }
                        foreach (long iDisp in idDispositivo)
                        {
                            // IDs are numbers, so they are joined without quotes; [5, 7] gives "
                            // AND (IDDISPOSITIVO IN (5, 7))".
                            idJoin += ", " + iDisp.ToString() + "";
                        }
                        if (idDispositivo.Length > 0)
                        {
                            idJoin = idJoin.Substring(2);
                            sqlCondition += idJoin + "))";
                        }
                        // SQLite uses LOG_DISP_ELENCO, OleDb uses LOG_DISP_ELENCO_ACCESS, and any
                        // other connection uses LOG_DISP_ELENCO_NOLOCK.
                        sql = string.Format(conn.isSQLite ? LOG_DISP_ELENCO : conn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, sqlCondition);
                        da = new WTDataAdapter(sql + " ORDER BY DESCRI", conn);
                        da.Fill(ds, "DATI_DISP");
                        // idVar
                        sqlCondition = "";
                        foreach (string var in idVar)
                        {
                            // The device part goes through Convert.ToInt64 and back to text, so
                            // "0042,TEMP" becomes IDDISPOSITIVO= 42. A non-numeric part throws
                            // FormatException, which counts as a failed attempt.
                            iPoint = var.IndexOf(",");
                            sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                                "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= " + Convert.ToInt64(var.Substring(0, iPoint)).ToString() + ") AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                        }
                        if (sqlCondition.Length > 0)
                        {
                            sqlCondition += ")";
                        }
                        // LOG_DISP_ELENCOVAR is kept both for SQLite and for connections that are
                        // neither SQLite nor OleDb. Only OleDb switches to the Access text and
                        // grouping.
                        sql = LOG_DISP_ELENCOVAR + sqlCondition + LOG_DISP_ELENCOVAR_GROUP;
                        if (conn.isSQLite)
                        {
                            sql = LOG_DISP_ELENCOVAR + sqlCondition + LOG_DISP_ELENCOVAR_GROUP;
                        }
                        else if (conn.isOleDb)
                        {
                            sql = LOG_DISP_ELENCOVAR_ACCESS + sqlCondition + LOG_DISP_ELENCOVAR_GROUP_ACCESS;
                        }

                        WTCommand = new PeltaDex.WTCommand(sql, conn);
                        // Only the language is bound for this query.
                        WTCommand.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, _sLingua);
                        da.SetSelectCommand(WTCommand);
                        da.Fill(ds, "DATI_VAR");
                        // idVar valori
                        sqlCondition = "";
                        foreach (string var in idVar)
                        {
                            k = var.IndexOf(",");
                            sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                                "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= " + Convert.ToInt64(var.Substring(0, k)).ToString() + ") AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + var.Substring(k + 1).Replace("'", "''") + "') )";
                        }
                        if (sqlCondition.Length > 0)
                        {
                            sqlCondition += ") AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL))";
                        }
                        sql = LOG_DISP_ELENCODATI + sqlCondition + LOG_DISP_ELENCODATI_ORDER;
                        cmd = new PeltaDex.WTCommand(sql, conn);
                        // SQLite keeps DATA as Unix time, so the range is passed as BigInt values.
                        // The rows are read into a raw table and then copied with DATA converted
                        // to DateTime.
                        if (conn.isSQLite)
                        {
                            cmd.AddParameter("@DTINIT", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtInit));
                            cmd.AddParameter("@DTEND", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtEnd));

                            da.SetSelectCommand(cmd);

                            DataTable dtRaw = new DataTable("DATI_LOG");
                            da.Fill(dtRaw);

                            // On a retry, ds.Clear keeps the table, so the typed DATI_LOG is
                            // created only once and reused.
                            if (!ds.Tables.Contains("DATI_LOG"))
                            {
                                // Clone copies only the schema. Changing a column's DataType is
                                // allowed here because the clone has no rows yet.
                                DataTable myTable = dtRaw.Clone();
                                myTable.Columns["DATA"].DataType = typeof(DateTime);
                                ds.Tables.Add(myTable);
                            }

                            foreach (DataRow myRow in dtRaw.Rows)
                            {
                                // Values are placed by position, so the query must return
                                // IDDISPOSITIVO, IDDESCRI, VALORE, DATA and STATO in this order. A
                                // null DATA makes Convert.ToInt64 throw, which fails the attempt.
                                ds.Tables["DATI_LOG"].Rows.Add(new object[] { myRow["IDDISPOSITIVO"], myRow["IDDESCRI"], myRow["VALORE"], Utilities.ToDateTimeFromUnixTime(Convert.ToInt64(myRow["DATA"])), myRow["STATO"] });
                            }

                        }
                        else
                        {
                            // Other backends take the DateTime values directly and fill DATI_LOG
                            // in one step.
                            cmd.AddParameter("@DTINIT", SqlDbType.DateTime, 8, dtInit);
                            cmd.AddParameter("@DTEND", SqlDbType.DateTime, 8, dtEnd);

                            da.SetSelectCommand(cmd);
                            da.Fill(ds, "DATI_LOG");
                        }
                        // Creo le relazioni
                        ds.Relations.Add("DATI_DISP_VAR", ds.Tables["DATI_DISP"].Columns["IDDISPOSITIVO"], ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"]);
                        myCol = new DataColumn[2];
                        myCol[0] = ds.Tables["DATI_VAR"].Columns["IDDESCRI"];
                        myCol[1] = ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];
                        myCol2 = new DataColumn[2];
                        myCol2[0] = ds.Tables["DATI_LOG"].Columns["IDDESCRI"];
                        myCol2[1] = ds.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];
                        ds.Relations.Add("DATI_VAR_LOG", myCol, myCol2);
                        ok = true;
                    }
                    catch (SqlException exc)
                    {
                        // Same waiting rule as the Guid overload: only SQL errors pause 2 s 10 ms,
                        // and not on the final attempt.
                        if (errore < 300)
                        {
                            ds.Clear();
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            System.TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    catch (DBConcurrencyException exc)
                    {
                        ds.Clear();
                        if (errore < 300)
                        {
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    catch (Exception exc)
                    {
                        ds.Clear();
                        if (errore < 300)
                        {
                            errore++;
                        }
                        else
                        {
                            errore++;
                        }
                    }
                    finally
                    {
                        // Closes and releases the connection after each attempt; the next
                        // iteration opens a new one.
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch (Exception exc)
            {
                string a = exc.Message;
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
        /// <summary>
        /// Single-attempt variant without a device list. It returns DATI_VAR and DATI_LOG for the
        /// idVar pairs between dtInit and dtEnd, linked by DATI_VAR_LOG. Any exception removes all
        /// tables, so the caller gets a DataSet with no tables and nothing is retried.
        /// </summary>
        public DataSet DaiMonitoraggio(string[] idVar, System.DateTime dtInit, System.DateTime dtEnd)
        {
            DataSet ds = new DataSet();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                string sql;
                string sqlCondition;
                string idJoin;
                sqlCondition = " AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                idJoin = string.Empty;
                sql = string.Format(conn.isSQLite ? LOG_DISP_ELENCO : conn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, sqlCondition);
                WTDataAdapter da = new WTDataAdapter(sql + " ORDER BY DESCRI", conn);
                int iPoint;
                sqlCondition = "";
                // SQLite and OleDb compare IDDISPOSITIVO with a parsed Int64, while any other
                // connection compares it with a quoted string with single quotes doubled.
                if (conn.isOleDb || conn.isSQLite)
                {
                    foreach (string var in idVar)
                    {
                        iPoint = var.IndexOf(",");
                        sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                            "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= " + Convert.ToInt64(var.Substring(0, iPoint)).ToString() + ") AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                    }
                    if (sqlCondition.Length > 0)
                        sqlCondition += ")";
                }
                else
                {
                    foreach (string var in idVar)
                    {
                        iPoint = var.IndexOf(",");
                        sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                            "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= '" + var.Substring(0, iPoint).Replace("'", "''") + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                    }
                    if (sqlCondition.Length > 0)
                        sqlCondition += ")";
                }
                // The NOLOCK text is the default for SQL Server here; SQLite and OleDb replace it
                // below.
                sql = LOG_DISP_ELENCOVAR_NOLOCK + sqlCondition + LOG_DISP_ELENCOVAR_GROUP;
                if (conn.isSQLite)
                {
                    sql = LOG_DISP_ELENCOVAR + sqlCondition + LOG_DISP_ELENCOVAR_GROUP;
                }
                else if (conn.isOleDb)
                {
                    sql = LOG_DISP_ELENCOVAR_ACCESS + sqlCondition + LOG_DISP_ELENCOVAR_GROUP_ACCESS;
                }
                PeltaDex.WTCommand WTCommand = new PeltaDex.WTCommand(sql, conn);
                WTCommand.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, _sLingua);
                da.SetSelectCommand(WTCommand);
                da.Fill(ds, "DATI_VAR");
                sqlCondition = "";
                // The same per-backend split as above, now against the log detail table.
                if (conn.isOleDb || conn.isSQLite)
                {
                    foreach (string var in idVar)
                    {
                        iPoint = var.IndexOf(",");
                        sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                            "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= " + Convert.ToInt64(var.Substring(0, iPoint)).ToString() + ") AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                    }
                }
                else
                {
                    foreach (string var in idVar)
                    {
                        iPoint = var.IndexOf(",");
                        sqlCondition += (sqlCondition.Length > 0 ? " OR " : " AND (") +
                            "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= '" + var.Substring(0, iPoint).Replace("'", "''") + "') AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + var.Substring(iPoint + 1).Replace("'", "''") + "') )";
                    }
                }
                // Here only the closing parenthesis is added, with no VALORE filter. With an empty
                // idVar there is no pair filter at all.
                if (sqlCondition.Length > 0)
                {
                    sqlCondition += ")";
                }
                sql = LOG_DISP_ELENCODATI + sqlCondition + LOG_DISP_ELENCODATI_ORDER;
                PeltaDex.WTCommand cmd = new PeltaDex.WTCommand(sql, conn);
                // SQLite passes the range as Unix time and converts DATA back to DateTime row by
                // row, with the same positional column order as in DaiMonitoraggi.
                if (conn.isSQLite)
                {
                    cmd.AddParameter("@DTINIT", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtInit));
                    cmd.AddParameter("@DTEND", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtEnd));

                    da.SetSelectCommand(cmd);

                    DataTable dtRaw = new DataTable("DATI_LOG");
                    da.Fill(dtRaw);

                    if (!ds.Tables.Contains("DATI_LOG"))
                    {
                        DataTable myTable = dtRaw.Clone();
                        myTable.Columns["DATA"].DataType = typeof(DateTime);
                        ds.Tables.Add(myTable);
                    }

                    foreach (DataRow myRow in dtRaw.Rows)
                    {
                        ds.Tables["DATI_LOG"].Rows.Add(new object[] { myRow["IDDISPOSITIVO"], myRow["IDDESCRI"], myRow["VALORE"], Utilities.ToDateTimeFromUnixTime(Convert.ToInt64(myRow["DATA"])), myRow["STATO"] });
                    }

                }
                else
                {
                    cmd.AddParameter("@DTINIT", SqlDbType.DateTime, 8, dtInit);
                    cmd.AddParameter("@DTEND", SqlDbType.DateTime, 8, dtEnd);

                    da.SetSelectCommand(cmd);
                    da.Fill(ds, "DATI_LOG");
                }
                // Only DATI_VAR_LOG is added, because this method fills no DATI_DISP table.
                DataColumn[] myCol = new DataColumn[2];
                myCol[0] = ds.Tables["DATI_VAR"].Columns["IDDESCRI"];
                myCol[1] = ds.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];
                DataColumn[] myCol2 = new DataColumn[2];
                myCol2[0] = ds.Tables["DATI_LOG"].Columns["IDDESCRI"];
                myCol2[1] = ds.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];
                ds.Relations.Add("DATI_VAR_LOG", myCol, myCol2);
            }
            catch
            {
                // Any exception, including a FormatException from a non-numeric device part, drops
                // all tables.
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

        /// <summary>
        /// Loads the planned-cycle rows of one device into the shared _ds as DISP_TABCICLO and
        /// prepares _da_CICLO with insert and update commands for SalvaCiclo. Errors are rethrown
        /// after the connection is closed. The returned table is the instance held in _ds, so edits
        /// made to it are what SalvaCiclo saves.
        /// </summary>
        public DataTable DaiCiclo(System.Guid idDispositivo)
        {
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                string sql;
                // Guid.Empty gives "WHERE (IDDISPOSITIVO is null )"; any other value is compared
                // as a quoted string.
                sql = "SELECT * FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
                    " WHERE (IDDISPOSITIVO" +
                    (idDispositivo.CompareTo(System.Guid.Empty) == 0 ? " is null " : " = '" + idDispositivo.ToString() + "'") +
                    ")";

                _da_CICLO = new WTDataAdapter(sql, conn);
                sql = CIC_INS;
                PeltaDex.WTCommand cmd = new PeltaDex.WTCommand(sql, conn);
                // The insert command binds nine parameters. The update command below binds six,
                // leaving out @FASE, @DURATA and @RESIDUO.
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
                cmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
                cmd.AddParameter("@FASE", SqlDbType.Int, 4, CIC_FASE);
                cmd.AddParameter("@DURATA", SqlDbType.Int, 4, CIC_DURATA);
                cmd.AddParameter("@RESIDUO", SqlDbType.Int, 4, CIC_RESIDUO);
                cmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);

                cmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);

                _da_CICLO.SetInsertCommand(cmd);

                sql = CIC_UP;
                cmd = new PeltaDex.WTCommand(sql, conn);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
                cmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);

                cmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
                cmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);

                _da_CICLO.SetUpdateCommand(cmd);
                // Any table already named DISP_TABCICLO is removed first, so rows and schema from
                // earlier loads do not stay.
                if (_ds.Tables.Contains(DISP_TABCICLO))
                {
                    _ds.Tables.Remove(DISP_TABCICLO);
                }
                // Fill creates the table under DISP_TABCICLO. The connection is closed right
                // after, and SalvaCiclo later gives _da_CICLO a connection of its own.
                _da_CICLO.Fill(_ds, DISP_TABCICLO);
            }
            catch
            {
                // Rethrows unchanged; the finally block still closes the connection.
                throw;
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
            return _ds.Tables[DISP_TABCICLO];
        }

        /// <summary>
        /// Same as DaiCiclo, but each planned row also carries the phase DESCRI and DURATA from
        /// CICLI_FASI. The right outer join on IDCICLO and FASE keeps planned rows with no matching
        /// phase, leaving those two columns null. It shares _da_CICLO and DISP_TABCICLO with
        /// DaiCiclo, so each replaces the table loaded by the other.
        /// </summary>
        public DataTable DaiCicloDettagliato(System.Guid idDispositivo)
        {
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                string sql;
                sql = "SELECT CICLI_FASI.DESCRI, CICLI_FASI.DURATA, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.RESIDUO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.CICLICO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATAPIANIFICAZIONE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_INIZIO_FASE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_FINE_FASE, " +
                    "DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE_INIZIALE " +
                    "FROM CICLI_FASI RIGHT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI_FASI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO AND CICLI_FASI.FASE = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE " +
                    " WHERE (IDDISPOSITIVO" +
                    (idDispositivo.CompareTo(System.Guid.Empty) == 0 ? " is null " : " = '" + idDispositivo.ToString() + "'") +
                    ")";

                // The same insert and update commands as DaiCiclo are attached, so saving writes
                // only the planned-cycle columns, not the joined phase columns.
                _da_CICLO = new WTDataAdapter(sql, conn);
                sql = CIC_INS;
                PeltaDex.WTCommand cmd = new PeltaDex.WTCommand(sql, conn);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
                cmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
                cmd.AddParameter("@FASE", SqlDbType.Int, 4, CIC_FASE);
                cmd.AddParameter("@DURATA", SqlDbType.Int, 4, CIC_DURATA);
                cmd.AddParameter("@RESIDUO", SqlDbType.Int, 4, CIC_RESIDUO);
                cmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);

                cmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);

                _da_CICLO.SetInsertCommand(cmd);

                sql = CIC_UP;
                cmd = new PeltaDex.WTCommand(sql, conn);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
                cmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);

                cmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
                cmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);

                _da_CICLO.SetUpdateCommand(cmd);
                // Removing the old table first lets Fill build the schema of this joined query
                // rather than merging into an earlier one.
                if (_ds.Tables.Contains(DISP_TABCICLO))
                {
                    _ds.Tables.Remove(DISP_TABCICLO);
                }
                _da_CICLO.Fill(_ds, DISP_TABCICLO);
            }
            catch
            {
                throw;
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
            return _ds.Tables[DISP_TABCICLO];
        }

        /// <summary>
        /// Writes the changes in DISP_TABCICLO through _da_CICLO inside a transaction, retrying up
        /// to 301 times with about 2 s between failures. Returns false when no cycle table is
        /// loaded or every attempt fails. It also returns false when an exception escapes, for
        /// example from opening the connection or starting the transaction, since those steps sit
        /// outside the retried block.
        /// </summary>
        public bool SalvaCiclo()
        {
            bool b_result = true;
            try
            {
                if (!_ds.Tables.Contains(DISP_TABCICLO))
                {
                    b_result = false;
                }
                else
                {
                    PeltaDex.WTTransaction myTrans = null;
                    int errore = 0;
                    bool ok = false;
                    // A copy of the table is taken before the first attempt, so each retry can
                    // start again from these rows.
                    _da_CICLO.DataBackup_Backup(_ds.Tables[DISP_TABCICLO]);
                    while (!ok && errore <= 300)
                    {
                        // Each attempt gets a new connection and transaction; the finally block
                        // disposes both.
                        WTConnection myConn = new WTConnection(_sConn);
                        if (myConn.State != ConnectionState.Open)
                        {
                            myConn.Open();
                        }
                        myTrans = myConn.BeginTrans();
                        try
                        {
                            // From the second attempt on, the backed-up table replaces the one in
                            // _ds, so the retry starts from the rows as they stood before the
                            // first Update.
                            if (errore > 0)
                            {
                                DataTable ttb = new DataTable();
                                _da_CICLO.DataBackup_Restore(ref ttb);
                                _ds.Tables.Remove(DISP_TABCICLO);
                                _ds.Tables.Add(ttb);
                            }
                            if (_da_CICLO != null)
                            {
                                // The adapter built by a loader is pointed at this attempt's
                                // connection and transaction before Update runs.
                                _da_CICLO.SetConnection(myConn);
                                _da_CICLO.SetTransaction(myTrans);
                            }
                            if (_da_CICLO != null)
                            {
                                _da_CICLO.update(_ds.Tables[DISP_TABCICLO]);
                            }

                            // Fine transazione
                            myTrans.Commit();
                            // ok is set only after Commit returns, so a failed commit is retried
                            // like a failed update.
                            ok = true;
                        }
                        catch (SqlException exc)
                        {
                            // Every failure rolls back the transaction. Unless it is the final
                            // attempt, it then waits 2 s 10 ms on an event that is never
                            // signalled. The three catches differ only in the exception type they
                            // take.
                            if (myTrans != null)
                            {
                                myTrans.Rollback();
                            }
                            if (errore < 300)
                            {
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                System.TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(span, false);
                                errore++;
                            }
                            else
                            {
                                errore++;
                            }
                        }
                        catch (DBConcurrencyException exc)
                        {
                            if (myTrans != null)
                            {
                                myTrans.Rollback();
                            }
                            if (errore < 300)
                            {
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                System.TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(span, false);
                                errore++;
                            }
                            else
                            {
                                errore++;
                            }
                        }
                        catch (Exception exc)
                        {
                            if (myTrans != null)
                            {
                                myTrans.Rollback();
                            }
                            if (errore < 300)
                            {
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                System.TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(span, false);
                                errore++;
                            }
                            else
                            {
                                errore++;
                            }
                        }
                        finally
                        {
                            // Runs after each attempt: the transaction is disposed, and the
                            // connection is closed if still open, then disposed.
                            myTrans.Dispose();
                            myTrans = null;
                            if (myConn.State == ConnectionState.Open)
                            {
                                myConn.Close();
                            }
                            myConn.Dispose();
                            myConn = null;
                        } // try
                    } // while ok
                    // The backup is discarded once the loop ends, whether or not an attempt
                    // succeeded.
                    _da_CICLO.DataBackup_Reset();
                    b_result = ok;
                }
            }
            catch (Exception exc)
            {
                // Any exception outside the retried block ends the save with false, and the backup
                // is then not reset.
                b_result = false;
            }
            return b_result;
        }
    }
}
