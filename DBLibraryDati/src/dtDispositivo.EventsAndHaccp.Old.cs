/*
 * Reads device event logs, alarm lists and hourly HACCP measurement tables from the database
 * through the WTConnection, WTDataAdapter and WTCommand wrappers, and returns them as ADO.NET
 * DataSets and DataTables. Each method builds its own connection from _sConn and disposes it
 * before returning. The array DaiEventi overloads load device rows in the current language
 * (_sLingua) alongside their events and link the two by device id; the single-device overloads and
 * DaiHACCP retry queries that SQL Server aborts as deadlocks. The long-id overloads and DaiAllarmi
 * choose SQL per backend (SQLite, OleDb, or the default) and, on SQLite, pass dates as Unix time
 * and convert them back to DateTime. Most errors are swallowed, so callers receive an empty or
 * partial DataSet, or null from DaiAllarmi.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using Microsoft.Win32;
using PeltaDex;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        #region "Eventi"
        /// <summary>
        /// Legge il log eventi per gli specifici dispositivi tra le date specificate
        /// </summary>
        /// <param name="idDispositivo"></param>
        /// <param name="dtInit"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSet DaiEventi(Guid[] idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Loads two tables into the DataSet: DISP, the device rows for the given GUIDs in
            // _sLingua, and LOG, their events between dtInit and dtEnd. It then links the two
            // tables. Any exception is swallowed, so the caller may get an empty DataSet, only
            // DISP, or both tables without the relation.
            DataSet ds = new DataSet();

            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                // apre la connessione
                if (cmd.State != ConnectionState.Open)
                    cmd.Open();

                // The language filter applies only to the DISP query; the LOG query below is
                // rebuilt without it.
                string s_Where = " AND (IDLINGUA = @IDLINGUA)";
                string sList = string.Empty;

                // With an empty array no IN clause is added, so DISP holds every device in the
                // language and LOG holds every device's events in the range.
                if (idDispositivo.Length > 0)
                    s_Where += " AND (IDDISPOSITIVO IN (";

                // Each id is quoted and prefixed with ", ". Two ids give ", 'a', 'b'", and
                // Substring(2) below drops the leading separator to leave "'a', 'b'".
                foreach (Guid dispos in idDispositivo)
                    sList += ", '" + dispos.ToString() + "'";

                if (idDispositivo.Length > 0)
                {
                    sList = sList.Substring(2);
                    s_Where += sList + "))";
                }

                // The filter goes into the template through string.Format. The same adapter is
                // later reused for LOG by swapping its select command.
                string ss = string.Format(LOG_DISP_ELENCO_NOLOCK, s_Where);
                WTDataAdapter da = new WTDataAdapter(ss + " ORDER BY DESCRI", cmd);
                da.AddSelectParameter("@IDLINGUA", SqlDbType.NVarChar, _sLingua);
                da.Fill(ds, "DISP");


                // sList still holds the joined id list, so the LOG query filters on the same
                // devices without repeating the loop.
                s_Where = (idDispositivo.Length > 0 ? " AND (IDDISPOSITIVO IN (" + sList + ")) " : string.Empty);
                ss = LOG_DISP_ELENCO_LOG + s_Where + LOG_DISP_ELENCO_LOGORDER;

                WTCommand Cmd = new WTCommand(ss, cmd);
                Cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                Cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);

                // Replacing the select command lets one adapter fill both tables over the
                // connection already opened above.
                da.SetSelectCommand(Cmd);
                da.Fill(ds, "LOG");

                // The relation is added with default constraints. The add fails if DISP has
                // duplicate IDDISPOSITIVO values or if a LOG row has no matching DISP row. That
                // failure lands in the catch and leaves both tables in place without the relation.
                ds.Relations.Add("MonDetail", ds.Tables["DISP"].Columns["IDDISPOSITIVO"], ds.Tables["LOG"].Columns["IDDISPOSITIVO"]);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed and released before
                // the DataSet is returned.
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            return ds;
        }

        /// <summary>
        /// Legge il log eventi per gli specifici dispositivi tra le date specificate
        /// </summary>
        /// <param name="idDispositivo"></param>
        /// <param name="dtInit"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSet DaiEventi(long[] idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Gives the same result shape as the Guid[] overload, but for numeric ids, with the
            // SQL text and the date handling chosen per backend.
            DataSet ds = new DataSet();
            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                // apre la connessione
                if (cmd.State != ConnectionState.Open)
                    cmd.Open();

                string s_Where = " AND (IDLINGUA = @IDLINGUA)";
                string sList = string.Empty;

                if (idDispositivo.Length > 0)
                    s_Where += " AND (IDDISPOSITIVO IN (";

                // Numeric ids are inserted without quotes: { 3, 7 } gives ", 3, 7" and, after
                // Substring(2), "3, 7".
                foreach (long dispos in idDispositivo)
                    sList += ", " + dispos.ToString() + "";

                if (idDispositivo.Length > 0)
                {
                    sList = sList.Substring(2);
                    s_Where += sList + "))";
                }

                // SQLite uses LOG_DISP_ELENCO, OleDb uses LOG_DISP_ELENCO_ACCESS, and any other
                // connection uses LOG_DISP_ELENCO_NOLOCK.
                string ss = string.Format(cmd.isSQLite ? LOG_DISP_ELENCO : cmd.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, s_Where);
                WTDataAdapter da = new WTDataAdapter(ss + " ORDER BY DESCRI", cmd);
                da.AddSelectParameter("@IDLINGUA", SqlDbType.NVarChar, _sLingua);
                da.Fill(ds, "DISP");


                s_Where = (idDispositivo.Length > 0 ? " AND (IDDISPOSITIVO IN (" + sList + ")) " : string.Empty);
                ss = LOG_DISP_ELENCO_LOG + s_Where + LOG_DISP_ELENCO_LOGORDER;

                WTCommand Cmd = new WTCommand(ss, cmd);
                // On SQLite the date range is bound as Unix time and DATA comes back as an
                // integer. Rows are therefore read into a scratch table and copied into a LOG
                // table whose DATA column is DateTime and whose MAILSEND column is bool.
                if (cmd.isSQLite)
                {
                    Cmd.AddParameter("@DATAINIT", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtInit));
                    Cmd.AddParameter("@DATAEND", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtEnd));
                    da.SetSelectCommand(Cmd);
                    DataTable dtLog = new DataTable("LOG");
                    da.Fill(dtLog);
                    if (!ds.Tables.Contains("LOG"))
                    {
                        // Clone copies only the schema, which is why the column types can still be
                        // changed here before any row is added.
                        DataTable dt = dtLog.Clone();
                        dt.Columns["DATA"].DataType = typeof(DateTime);
                        dt.Columns["MAILSEND"].DataType = typeof(bool);
                        ds.Tables.Add(dt);
                    }
                    ds.Tables["LOG"].Rows.Clear();
                    // Values are added by position, so the scratch columns must come back in the
                    // order IDDISPOSITIVO, DATA, STATO, DESCRI, MAILSEND. A null MAILSEND is
                    // stored as false.
                    foreach (DataRow dr in dtLog.Rows)
                        ds.Tables["LOG"].Rows.Add(dr["IDDISPOSITIVO"], Utilities.ToDateTimeFromUnixTime(Convert.ToInt64(dr["DATA"])), dr["STATO"], dr["DESCRI"], dr["MAILSEND"] != DBNull.Value && Convert.ToBoolean(dr["MAILSEND"]));
                }
                else
                {
                    // Other backends store DATA as a date, so the DateTime bounds are bound
                    // directly.
                    Cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                    Cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);
                    da.SetSelectCommand(Cmd);
                    da.Fill(ds, "LOG");
                }


                // Besides the constraints described for the Guid[] overload, the relation also
                // requires both IDDISPOSITIVO columns to have the same data type.
                ds.Relations.Add("MonDetail", ds.Tables["DISP"].Columns["IDDISPOSITIVO"], ds.Tables["LOG"].Columns["IDDISPOSITIVO"]);

            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            return ds;
        }

        /// <summary>
        /// Legge il log eventi per gli specifici dispositivi tra le date specificate
        /// </summary>
        /// <param name="idDispositivo"></param>
        /// <param name="dtInit"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSet DaiEventi(Guid idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            // Fills only a LOG table for one device between the dates, retrying when SQL Server
            // reports a deadlock (error 1205). Unlike the array overloads, it builds no DISP table
            // and no relation, and applies no language filter.
            DataSet ds = new DataSet();

            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                // fine marks a completed fill. tent counts failed attempts, and the loop ends once
                // tent passes 300.
                bool fine = false;
                int tent = 0;

                while (!fine && tent <= 300)
                {
                    try
                    {
                        // Each attempt's finally disposes the connection and sets cmd to null, so
                        // every retry after the first starts from a new connection.
                        if (cmd == null)
                            cmd = new WTConnection(_sConn);

                        // apre la connessione
                        if (cmd.State != ConnectionState.Open)
                            cmd.Open();

                        string s_Where = " AND (IDDISPOSITIVO IN ('" + idDispositivo.ToString() + "'))";


                        string ss = string.Format(LOG_DISP_ELENCO_NOLOCK, s_Where);
                        // The adapter fills LOG only, through the command installed below with
                        // SetSelectCommand.
                        WTDataAdapter da = new WTDataAdapter(ss + " ORDER BY DESCRI", cmd);

                        s_Where = " AND (IDDISPOSITIVO IN ('" + idDispositivo.ToString() + "'))";
                        ss = LOG_DISP_ELENCO_LOG + s_Where + LOG_DISP_ELENCO_LOGORDER;

                        WTCommand Cmd = new WTCommand(ss, cmd);
                        Cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                        Cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);

                        da.SetSelectCommand(Cmd);
                        da.Fill(ds, "LOG");
                        // Set only after the fill completes, so a deadlock or concurrency error
                        // leads to another attempt.
                        fine = true;
                    }
                    catch (SqlException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (ex.Number == 1205 && tent < 300)
                        {
                            // Waits 2 s 10 ms, from TimeSpan(days, h, m, s, ms). Only a deadlock
                            // waits; DBConcurrencyException retries at once, other errors end the loop.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);

                            // The event is never signalled, so WaitOne blocks for the full span
                            // and acts as a sleep.
                            ev.WaitOne(span, false);
                            ev.Close();

                            // At most 300 waits happen (tent 0 to 299), about 603 s in all. A
                            // deadlock at tent 300 raises tent to 301 and ends the loop without
                            // waiting.
                            tent++;
                        }
                        else if (ex.Number == 1205)
                            tent++;
                        else
                            throw;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (tent < 300)
                            tent++;
                        else
                            tent++;
                    }
                    catch (Exception ex)
                    {
                        //nessun nuovo tentativo: l'errore non e' un deadlock
                        throw;
                    }
                    finally
                    {
                        //chiudo la connession
                        if (cmd.State == ConnectionState.Open)
                            cmd.Close();
                        // Runs after every attempt, successful or not, so no connection stays open
                        // between retries.
                        cmd.Dispose();
                        cmd = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // Reached when an attempt fails with an error that is not retried, or if the retry
                // machinery itself throws.
                ds.Tables.Clear();
            }
            finally
            {
                // cmd is normally already null here, because each attempt's finally nulls it. This
                // block only acts if the loop left a connection referenced.
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            // When the retries run out, the loop exits without an exception. The DataSet is then
            // returned uncleared and may lack a LOG table.
            return ds;
        }

        /// <summary>
        /// Legge il log eventi per gli specifici dispositivi tra le date specificate
        /// </summary>
        /// <param name="idDispositivo"></param>
        /// <param name="dtInit"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSet DaiEventi(long idDispositivo, DateTime dtInit, DateTime dtEnd)
        {
            DataSet ds = new DataSet();

            // Same retry scheme as the Guid overload: up to 301 attempts, with a 2.01 s pause only
            // after a deadlock SqlException.
            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                bool fine = false;
                int tent = 0;

                while (!fine && tent <= 300)
                {
                    try
                    {
                        if (cmd == null)
                            cmd = new WTConnection(_sConn);

                        // apre la connessione
                        if (cmd.State != ConnectionState.Open)
                            cmd.Open();

                        // The numeric id goes into the SQL unquoted: 42 gives " AND (IDDISPOSITIVO
                        // IN (42))".
                        string s_Where = " AND (IDDISPOSITIVO IN (" + idDispositivo.ToString() + "))";


                        // The template choice per backend matches the long[] overload, although
                        // only the LOG query is actually filled here.
                        string ss = string.Format(cmd.isSQLite ? LOG_DISP_ELENCO : cmd.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, s_Where);
                        WTDataAdapter da = new WTDataAdapter(ss + " ORDER BY DESCRI", cmd);

                        s_Where = " AND (IDDISPOSITIVO IN (" + idDispositivo.ToString() + "))";
                        ss = LOG_DISP_ELENCO_LOG + s_Where + LOG_DISP_ELENCO_LOGORDER;

                        WTCommand Cmd = new WTCommand(ss, cmd);

                        if (cmd.isSQLite)
                        {
                            Cmd.AddParameter("@DATAINIT", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtInit));
                            Cmd.AddParameter("@DATAEND", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtEnd));
                            da.SetSelectCommand(Cmd);
                            DataTable dtLog = new DataTable("LOG");
                            da.Fill(dtLog);
                            // A failed attempt may already have added LOG to the DataSet. The
                            // table is therefore created only once and its rows are cleared, so a
                            // retry starts from an empty table.
                            if (!ds.Tables.Contains("LOG"))
                            {
                                DataTable dt = dtLog.Clone();
                                dt.Columns["DATA"].DataType = typeof(DateTime);
                                dt.Columns["MAILSEND"].DataType = typeof(bool);
                                ds.Tables.Add(dt);
                            }
                            ds.Tables["LOG"].Rows.Clear();
                            foreach (DataRow dr in dtLog.Rows)
                                ds.Tables["LOG"].Rows.Add(dr["IDDISPOSITIVO"], Utilities.ToDateTimeFromUnixTime(Convert.ToInt64(dr["DATA"])), dr["STATO"], dr["DESCRI"], dr["MAILSEND"] != DBNull.Value && Convert.ToBoolean(dr["MAILSEND"]));
                        }
                        else
                        {
                            Cmd.AddParameter("@DATAINIT", SqlDbType.DateTime, 8, dtInit);
                            Cmd.AddParameter("@DATAEND", SqlDbType.DateTime, 8, dtEnd);
                            da.SetSelectCommand(Cmd);
                            da.Fill(ds, "LOG");
                        }
                        // Only after a full fill does the loop end normally.
                        fine = true;
                    }
                    catch (SqlException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (ex.Number == 1205 && tent < 300)
                        {
                            // The pause between attempts after a deadlock is 2 s 10 ms.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);

                            ev.WaitOne(span, false);
                            ev.Close();

                            tent++;
                        }
                        else if (ex.Number == 1205)
                            tent++;
                        else
                            throw;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (tent < 300)
                            tent++;
                        else
                            tent++;
                    }
                    catch (Exception ex)
                    {
                        //nessun nuovo tentativo: l'errore non e' un deadlock
                        throw;
                    }
                    finally
                    {
                        //chiudo la connession
                        if (cmd.State == ConnectionState.Open)
                            cmd.Close();
                        cmd.Dispose();
                        cmd = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // Any error that is not retried empties the DataSet, so the caller sees no LOG
                // table rather than a partial one.
                ds.Tables.Clear();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            return ds;
        }

        /// <summary>
        /// Restituisce tutti gli allarmi tra le date specificate
        /// </summary>
        /// <param name="dtInit"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataTable DaiAllarmi(DateTime dtInit, DateTime dtEnd)
        {
            // Returns every logged event between dtInit and dtEnd, both bounds inclusive, for all
            // devices, except rows whose STATO is one of the five excluded codes. Each event is
            // joined to the device's current record and, where present, its node. On any failure
            // the table is disposed and null is returned.
            DataTable dt = new DataTable();

            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                // apre la connessione
                if (cmd.State != ConnectionState.Open)
                    cmd.Open();

                // Devices without a node get ROOT_NAME SD and a PATH_NAME of "S.N. " plus the
                // serial number. Devices on a node get NET and a PATH_NAME of node name, port and
                // address joined by backslashes: node N1, port P2, address 5 gives N1\P2\5.
                // Sorting on ROOT_NAME puts NET rows before SD rows.
                string s = @"SELECT CASE WHEN NODI.IDNODO IS NULL THEN 'SD' ELSE 'NET' END AS ROOT_NAME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, CASE WHEN NODI.IDNODO IS NULL THEN 'S.N. ' + CAST(DISPOSITIVI_CORRENTI.SERIAL_NR AS varchar(32)) ELSE NODI.NOME + '\' + DISPOSITIVI_CORRENTI.PORTA + '\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar) END AS PATH_NAME, DISPOSITIVI_CORRENTI.DESCRI, 
                      LOG_DISPOSITIVI.DATA, LOG_DISPOSITIVI.STATO, LOG_DISPOSITIVI.DESCRI AS EV_DESCRI, LOG_DISPOSITIVI.MAILSEND
                    FROM LOG_DISPOSITIVI INNER JOIN DISPOSITIVI_CORRENTI ON LOG_DISPOSITIVI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO LEFT OUTER JOIN
                      NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO
                    WHERE (LOG_DISPOSITIVI.DATA >= @DTINI) AND (LOG_DISPOSITIVI.DATA <= @DTEND) AND (LOG_DISPOSITIVI.STATO <> '0') AND (LOG_DISPOSITIVI.STATO <> 'IM') AND (LOG_DISPOSITIVI.STATO <> 'FM') AND (LOG_DISPOSITIVI.STATO <> '2') AND (LOG_DISPOSITIVI.STATO <> '10')
                    ORDER BY ROOT_NAME, PATH_NAME, LOG_DISPOSITIVI.DATA";

                // SQLite concatenates with || instead of +; otherwise the query is the same as the
                // default one.
                if (cmd.isSQLite)
                {
                    s = @"SELECT CASE WHEN NODI.IDNODO IS NULL THEN 'SD' ELSE 'NET' END AS ROOT_NAME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, CASE WHEN NODI.IDNODO IS NULL THEN 'S.N. ' || CAST(DISPOSITIVI_CORRENTI.SERIAL_NR AS varchar(32)) ELSE NODI.NOME || '\' || DISPOSITIVI_CORRENTI.PORTA || '\' || CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar) END AS PATH_NAME, DISPOSITIVI_CORRENTI.DESCRI, 
                      LOG_DISPOSITIVI.DATA, LOG_DISPOSITIVI.STATO, LOG_DISPOSITIVI.DESCRI AS EV_DESCRI, LOG_DISPOSITIVI.MAILSEND
                    FROM LOG_DISPOSITIVI INNER JOIN DISPOSITIVI_CORRENTI ON LOG_DISPOSITIVI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO LEFT OUTER JOIN
                      NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO
                    WHERE (LOG_DISPOSITIVI.DATA >= @DTINI) AND (LOG_DISPOSITIVI.DATA <= @DTEND) AND (LOG_DISPOSITIVI.STATO <> '0') AND (LOG_DISPOSITIVI.STATO <> 'IM') AND (LOG_DISPOSITIVI.STATO <> 'FM') AND (LOG_DISPOSITIVI.STATO <> '2') AND (LOG_DISPOSITIVI.STATO <> '10')
                    ORDER BY ROOT_NAME, PATH_NAME, LOG_DISPOSITIVI.DATA";
                }
                else if (cmd.isOleDb)
                {
                    // Access SQL has no CASE, so IIF is used. It also needs the first join in
                    // parentheses, and the ORDER BY repeats the expressions instead of the
                    // aliases. Serial number and address are concatenated here without CAST.
                    s = @"SELECT IIF(NODI.IDNODO IS NULL, 'SD', 'NET') AS ROOT_NAME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, 
 IIF(NODI.IDNODO IS NULL, 'S.N. ' + DISPOSITIVI_CORRENTI.SERIAL_NR  , NODI.NOME + '\' + DISPOSITIVI_CORRENTI.PORTA + '\' + DISPOSITIVI_CORRENTI.INDIRIZZO_NR ) AS PATH_NAME, 
DISPOSITIVI_CORRENTI.DESCRI, 
 LOG_DISPOSITIVI.DATA, LOG_DISPOSITIVI.STATO, LOG_DISPOSITIVI.DESCRI AS EV_DESCRI, LOG_DISPOSITIVI.MAILSEND
FROM (LOG_DISPOSITIVI INNER JOIN DISPOSITIVI_CORRENTI ON LOG_DISPOSITIVI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO) LEFT OUTER JOIN
  NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO
WHERE (LOG_DISPOSITIVI.DATA >= @DTINI) AND (LOG_DISPOSITIVI.DATA <= @DTEND) AND (LOG_DISPOSITIVI.STATO <> '0') AND (LOG_DISPOSITIVI.STATO <> 'IM') AND (LOG_DISPOSITIVI.STATO <> 'FM') AND (LOG_DISPOSITIVI.STATO <> '2') AND (LOG_DISPOSITIVI.STATO <> '10')
ORDER BY IIF(NODI.IDNODO IS NULL, 'SD', 'NET'), IIF(NODI.IDNODO IS NULL, 'S.N. ' + DISPOSITIVI_CORRENTI.SERIAL_NR  , NODI.NOME + '\' + DISPOSITIVI_CORRENTI.PORTA + '\' + DISPOSITIVI_CORRENTI.INDIRIZZO_NR ), LOG_DISPOSITIVI.DATA";
                }

                WTDataAdapter da = new WTDataAdapter(s, cmd);
                // As in DaiEventi, the bounds go in as Unix time and DATA and MAILSEND are
                // converted back into a cloned schema.
                if (cmd.isSQLite)
                {

                    da.AddSelectParameter("@DTINI", System.Data.SqlDbType.BigInt, Utilities.ToUnixTime(dtInit));
                    da.AddSelectParameter("@DTEND", System.Data.SqlDbType.BigInt, Utilities.ToUnixTime(dtEnd));
                    DataTable dtLog = new DataTable();
                    da.Fill(dtLog);
                    dt = dtLog.Clone();
                    dt.Columns["DATA"].DataType = typeof(DateTime);
                    dt.Columns["MAILSEND"].DataType = typeof(bool);
                    // Values go in by position and must follow the SELECT order: ROOT_NAME,
                    // IDDISPOSITIVO, PATH_NAME, DESCRI, DATA, STATO, EV_DESCRI, MAILSEND.
                    // LOG_DISP_ROOT, LOG_DISP_PATH and LOG_DISP_ERR are the keys read for the
                    // first, third and seventh positions.
                    foreach (DataRow dr in dtLog.Rows)
                        dt.Rows.Add(dr[LOG_DISP_ROOT], dr["IDDISPOSITIVO"], dr[LOG_DISP_PATH], dr["DESCRI"], Utilities.ToDateTimeFromUnixTime(Convert.ToInt64(dr["DATA"])), dr["STATO"], dr[LOG_DISP_ERR], dr["MAILSEND"] != DBNull.Value && Convert.ToBoolean(dr["MAILSEND"]));
                }
                else
                {
                    // Other backends bind the DateTime bounds directly, and the table takes its
                    // schema from the query.
                    da.AddSelectParameter("@DTINI", System.Data.SqlDbType.DateTime, dtInit);
                    da.AddSelectParameter("@DTEND", System.Data.SqlDbType.DateTime, dtEnd);

                    da.Fill(dt);
                }
            }
            catch
            {
                // Any failure, including a conversion error in the SQLite copy, yields null, so
                // callers must check for it.
                dt.Dispose();
                dt = null;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            return dt;
        }


        #endregion

        /// <summary>
        /// Crea dataset con i dati temepratura di un dispositivo su una integro giornata su richiesta
        /// </summary>
        /// <param name="idDispS"></param>
        /// <param name="dtAnalysis"></param>
        /// <returns></returns>
        public DataSet DaiHACCP(Guid[] idDispS, DateTime dtAnalysis)
        {
            // Builds one row per record returned by SEL_HACCP_MIS, each pairing a device with an
            // IDDESCRI, for the calendar day of dtAnalysis; the time part of dtAnalysis is
            // ignored. Each row holds a label, a unit, a minimum and maximum, and one reading per
            // hour from 00 to 23, rounded to the configured decimals. The result table has no
            // name, so the DataSet gives it its default name (Table1 when it is the first).
            DataSet ds = new DataSet();

            // Connection handling and retries follow the single-device DaiEventi: up to 301
            // attempts, with a 2.01 s pause only after a deadlock SqlException.
            WTConnection cmd = new WTConnection(_sConn);
            try
            {
                bool fine = false;
                int tent = 0;

                while (!fine && tent <= 300)
                {
                    try
                    {
                        if (cmd == null)
                            cmd = new WTConnection(_sConn);

                        #region tabella risposta
                        // The result table is rebuilt on every attempt, so a retry never appends
                        // to rows left by a failed one. It is added to ds only after all its rows
                        // are filled.
                        DataTable dt = new DataTable();
                        dt.Columns.Add(HACCP_NAME, typeof(string));
                        dt.Columns.Add(HACCP_UdM, typeof(string));
                        dt.Columns.Add(HACCP_min, typeof(decimal));
                        dt.Columns.Add(HACCP_MAX, typeof(decimal));

                        // Hour columns are decimals that stay null for hours with no reading.
                        dt.Columns.Add(HACCP_h00, typeof(decimal));
                        dt.Columns.Add(HACCP_h01, typeof(decimal));
                        dt.Columns.Add(HACCP_h02, typeof(decimal));
                        dt.Columns.Add(HACCP_h03, typeof(decimal));
                        dt.Columns.Add(HACCP_h04, typeof(decimal));
                        dt.Columns.Add(HACCP_h05, typeof(decimal));
                        dt.Columns.Add(HACCP_h06, typeof(decimal));
                        dt.Columns.Add(HACCP_h07, typeof(decimal));
                        dt.Columns.Add(HACCP_h08, typeof(decimal));
                        dt.Columns.Add(HACCP_h09, typeof(decimal));
                        dt.Columns.Add(HACCP_h10, typeof(decimal));
                        dt.Columns.Add(HACCP_h11, typeof(decimal));
                        dt.Columns.Add(HACCP_h12, typeof(decimal));
                        dt.Columns.Add(HACCP_h13, typeof(decimal));
                        dt.Columns.Add(HACCP_h14, typeof(decimal));
                        dt.Columns.Add(HACCP_h15, typeof(decimal));
                        dt.Columns.Add(HACCP_h16, typeof(decimal));
                        dt.Columns.Add(HACCP_h17, typeof(decimal));
                        dt.Columns.Add(HACCP_h18, typeof(decimal));
                        dt.Columns.Add(HACCP_h19, typeof(decimal));
                        dt.Columns.Add(HACCP_h20, typeof(decimal));
                        dt.Columns.Add(HACCP_h21, typeof(decimal));
                        dt.Columns.Add(HACCP_h22, typeof(decimal));
                        dt.Columns.Add(HACCP_h23, typeof(decimal));
                        #endregion tabella risposta


                        DataTable dtList = new DataTable();
                        DataTable dtVal = new DataTable();
                        DataTable dtMaxMin = new DataTable();
                        string s_idList = string.Empty;
                        // Ids are quoted and each is followed by a comma; the trailing comma is
                        // then cut, so two ids give 'a','b'. With an empty array the string is
                        // empty and Substring(0, -1) throws. That error is not retried, so the
                        // method returns an empty DataSet.
                        foreach (Guid id in idDispS)
                            s_idList += "'" + id.ToString() + "',";
                        s_idList = s_idList.Substring(0, s_idList.Length - 1);

                        // The language filter applies to DETTAGLIO_DESCRI. Each row returned
                        // carries the IDDISPOSITIVO and IDDESCRI used below to fetch that record's
                        // values.
                        string s_exQry = "AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO IN (" + s_idList + "))";
                        WTDataAdapter da = new WTDataAdapter(string.Format(SEL_HACCP_MIS, s_exQry), cmd);
                        da.AddSelectParameter("@IDLINGUA", SqlDbType.NVarChar, _sLingua);
                        da.Fill(dtList);

                        //ciclo i dispositivi e ne prendo i valori nelle 24 ore
                        foreach (DataRow drArt in dtList.Rows)
                        {

                            // Fill appends to an existing table, so both scratch tables are
                            // cleared for each record; otherwise one record's readings would carry
                            // into the next.
                            dtVal.Clear();
                            dtMaxMin.Clear();

                            DataRow dr = dt.NewRow();
                            // The label reads "NOME (PATH) - DESCRI".
                            dr[HACCP_NAME] = drArt["NOME"].ToString() + " (" + drArt["PATH"].ToString() + ") - " + drArt["DESCRI"].ToString();
                            dr[HACCP_UdM] = drArt[DETT_UDM].ToString();

                            string sDec;
                            // sDec is a format string for the configured number of decimals. 0
                            // gives "0", which rounds to whole numbers. 2 gives "#.00", so 3.14159
                            // becomes "3.14", and 0.456 becomes ".46", which parses back as 0.46.
                            if (Convert.ToInt32(drArt[DETT_DECIMALI]) == 0)
                                sDec = "0";
                            else
                            {
                                sDec = "#.";
                                for (int i = 0; i < Convert.ToInt32(drArt[DETT_DECIMALI]); i++)
                                    sDec += "0";
                            }


                            WTDataAdapter daValues = new WTDataAdapter(SEL_HACCP_VAL, cmd);
                            // Ids pass through ToString and new Guid, so the columns may come back
                            // either as Guid values or in their string form.
                            daValues.AddSelectParameter("@IDDEVICE", SqlDbType.UniqueIdentifier, new Guid(drArt["IDDISPOSITIVO"].ToString()));
                            daValues.AddSelectParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, new Guid(drArt["IDDESCRI"].ToString()));
                            // The query window runs from 00:00:00 to 23:59:59 of the analysis day.
                            daValues.AddSelectParameter("@DTINI", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 0, 0, 0));
                            daValues.AddSelectParameter("@DTEND", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 23, 59, 59));
                            daValues.Fill(dtVal);
                            foreach (DataRow drVal in dtVal.Rows)
                                if (drVal["DATA"] != DBNull.Value && drVal["VALUE"] != DBNull.Value)
                                {
                                    // The hour of each reading picks the column: 07:45 writes
                                    // HACCP_h07 and 14:05 writes HACCP_h14. Several readings in
                                    // the same hour overwrite one another, leaving the last one in
                                    // dtVal's order. Rows with a null DATA or VALUE are skipped.
                                    DateTime dtTime = Convert.ToDateTime(drVal["DATA"]);
                                    dr["HACCP_h" + (dtTime.Hour > 9 ? "" : "0") + dtTime.Hour.ToString()] = Convert.ToDecimal(Convert.ToDecimal(drVal["VALUE"]).ToString(sDec));
                                }

                            WTDataAdapter daMaxMin = new WTDataAdapter(SEL_HACCP_MAXmin, cmd);
                            daMaxMin.AddSelectParameter("@IDDEVICE", SqlDbType.UniqueIdentifier, new Guid(drArt["IDDISPOSITIVO"].ToString()));
                            daMaxMin.AddSelectParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, new Guid(drArt["IDDESCRI"].ToString()));
                            daMaxMin.AddSelectParameter("@DTINI", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 0, 0, 0));
                            daMaxMin.AddSelectParameter("@DTEND", SqlDbType.DateTime, new DateTime(dtAnalysis.Year, dtAnalysis.Month, dtAnalysis.Day, 23, 59, 59));
                            daMaxMin.Fill(dtMaxMin);
                            // Without a result row, the HACCP_MAX and HACCP_min cells stay null.
                            if (dtMaxMin.Rows.Count > 0)
                            {
                                // Only the first row is read, through its MAX and min columns, and
                                // both values are rounded with the same sDec as the hourly
                                // readings.
                                dr[HACCP_MAX] = Convert.ToDecimal(Convert.ToDecimal(dtMaxMin.Rows[0]["MAX"]).ToString(sDec));
                                dr[HACCP_min] = Convert.ToDecimal(Convert.ToDecimal(dtMaxMin.Rows[0]["min"]).ToString(sDec));
                            }

                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);

                        fine = true;
                    }
                    catch (SqlException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (ex.Number == 1205 && tent < 300)
                        {
                            // Same deadlock pause and retry accounting as in DaiEventi: at most
                            // 300 waits of 2.01 s each.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);

                            ev.WaitOne(span, false);
                            ev.Close();

                            tent++;
                        }
                        else if (ex.Number == 1205)
                            tent++;
                        else
                            throw;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        //revolo il tentativo se sono in deadlock
                        if (tent < 300)
                            tent++;
                        else
                            tent++;
                    }
                    catch (Exception ex)
                    {
                        //nessun nuovo tentativo: l'errore non e' un deadlock
                        throw;
                    }
                    finally
                    {
                        //chiudo la connession
                        if (cmd.State == ConnectionState.Open)
                            cmd.Close();
                        cmd.Dispose();
                        cmd = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // Reached when an attempt fails with an error that is not retried, or if the retry
                // machinery itself throws. The caller then gets an empty DataSet.
                ds.Tables.Clear();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Close();
                    cmd.Dispose();
                    cmd = null;
                }
            }
            // If the retries are exhausted, the DataSet is returned without the result table,
            // because that table is added only after a fully successful pass.
            return ds;
        }

    }
}
