/*
 * Archives device status rows, records forced status log entries, filters the in-memory status and
 * measurement tables, and reads monitoring history and instrument lists. The write and read
 * methods open a WTConnection from _sConn for each attempt, and each attempt closes and disposes
 * it in its own finally. A failed attempt is retried up to 300 more times, mostly with a pause of
 * about two seconds. The filter methods read the shared DataSet _ds (tables MON and STATO).
 * ArchiviaStati reads the STATO table of _dsLocalClone_LOG, and the readers pass the language held
 * in _sLingua to their queries.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {

        #region Metodi Pubblici

        #region LogProcess

        /// <summary>
        /// Turns the status rows of one device (or of every device when IDDisp is Guid.Empty) into
        /// log rows, then inserts them in one transaction. Returns 0 with an empty sMsg on success.
        /// Returns 1 with the error text once the retries run out or a failure happens outside the
        /// retry loop.
        /// </summary>
        public int ArchiviaStati(Guid IDDisp,out string sMsg)
        {
            int nRes = 0;
            WTConnection conn = new WTConnection(_sConn);
            // Taken once before the loop, so every row of the batch, and of every retry, carries
            // the same DATA value.
            DateTime dNow = DateTime.Now;
            int nTime = 0;
            bool bCommit = false;
            sMsg = string.Empty;

            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                //definizione Datatable
                DataTable dtInsert = new DataTable();
                dtInsert.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                dtInsert.Columns.Add("DATA", typeof(DateTime));
                // The column is named by LOG_DISP_NR, and the @NR parameter below reads the same
                // name, so both follow that constant.
                dtInsert.Columns.Add(LOG_DISP_NR, typeof(short));
                dtInsert.Columns.Add("IDMODULO", typeof(Guid));
                dtInsert.Columns.Add("IDNODO", typeof(Guid));
                dtInsert.Columns.Add("PORTA", typeof(string));
                dtInsert.Columns.Add("INDIRIZZO_NR", typeof(int));
                dtInsert.Columns.Add("DESCRI", typeof(string));
                dtInsert.Columns.Add("STATO", typeof(string));
                dtInsert.Columns.Add("MAILSEND", typeof(bool));

                //adapter
                WTDataAdapter daInsert = new WTDataAdapter(string.Empty, conn);
                //insert Command
                WTCommand cmdInsert = new WTCommand(LOG_DISP_INS, conn);
                // The fourth argument of each parameter is the dtInsert column it is filled from.
                // The names must match the columns defined above, so renaming a column means
                // changing it in both places.
                cmdInsert.AddParameter(                         "@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdInsert.AddParameter(                         "@DATA",          SqlDbType.DateTime,         8,  "DATA");
                cmdInsert.AddParameter(                         "@NR",            SqlDbType.SmallInt,         2,  LOG_DISP_NR);
                cmdInsert.AddParameter(                         "@IDMODULO",      SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                cmdInsert.AddParameter(                         "@IDNODO",        SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmdInsert.AddParameter(                         "@PORTA",         SqlDbType.VarChar,          36, "PORTA");
                cmdInsert.AddParameter(                         "@INDIRIZZO_NR",  SqlDbType.Int,       4,     "INDIRIZZO_NR");
                cmdInsert.AddParameter(                         "@DESCRI",        SqlDbType.VarChar,         500,"DESCRI");
                cmdInsert.AddParameter(                         "@STATO",         SqlDbType.VarChar,          10, "STATO");
                cmdInsert.AddParameter(                         "@MAILSEND",      SqlDbType.Bit,           4,   "MAILSEND");

                // The adapter's select text is empty; only the insert command is used, for every
                // row added to dtInsert.
                daInsert.SetInsertCommand(cmdInsert);

                #region Ciclo di esecuzione query

                // nTime counts failed attempts. With at most 301 attempts and a 2 s 10 ms pause
                // after each of the first 300 failures, a database that keeps failing holds the
                // call for roughly 300 × 2.01 ≈ 603 seconds.
                while (!bCommit && nTime <= 300)
                {
                    // Each attempt rebuilds the whole batch from the local status data, so rows
                    // from a failed attempt are dropped first and never inserted twice.
                    if (dtInsert.Rows.Count > 0)
                    {
                        dtInsert.Rows.Clear();
                        dtInsert.AcceptChanges();
                    }
                    DateTime start = DateTime.Now;
                    //recupero i log da scrivere
                    string sFilter = IDDisp != Guid.Empty ? "IDDISPOSITIVO = '" + IDDisp.ToString() + "'" : string.Empty;
                    Guid idDispOld = Guid.Empty;
                    string sOrder = "IDDISPOSITIVO";
                    // Only current rows of the local clone's STATO table are read; deleted rows
                    // are left out.
                    DataView dvStato = new DataView(_dsLocalClone_LOG.Tables[STATO], sFilter, sOrder, DataViewRowState.CurrentRows);
                    string sDescriOld = string.Empty, sStatoOld = string.Empty;
                    int nIndex = 0;
                    for (int i = 0; i < dvStato.Count; i++)
                    {
                        // controllo se è cambiato il dispositivo
                        if (idDispOld != (Guid)dvStato[i]["IDDISPOSITIVO"])
                        {
                            nIndex = 0;
                            idDispOld = (Guid)dvStato[i]["IDDISPOSITIVO"];
                        }
                        else
                        {
                            //controllo se si tratta dello stesso LOG: in tal caso lo salto
                            if (sStatoOld == (dvStato[i]["STATO"] == System.DBNull.Value? "10" : dvStato[i]["STATO"].ToString())) continue;
                            nIndex++;
                        }
                        //memorizzo i dati precedenti
                        sStatoOld = dvStato[i]["STATO"] == System.DBNull.Value ? "10" : dvStato[i]["STATO"].ToString();
                        // The description column named by DISP_STATO_DETT decides whether the
                        // status becomes one log row or one row per line.
                        sDescriOld = dvStato[i][DISP_STATO_DETT].ToString();
                        // controllo se la descrizione del log contiene piu messaggi...
                        if (sDescriOld == string.Empty || !sDescriOld.Contains("\n"))
                        {
                            //una riga sola
                            DataRow insert = dtInsert.NewRow();
                            insert["IDDISPOSITIVO"] = dvStato[i]["IDDISPOSITIVO"];
                            insert["DATA"] = dNow;
                            // nIndex becomes the NR of the log row, so rows of one device with the
                            // same DATA are numbered 0, 1, 2 and so on.
                            insert[LOG_DISP_NR] = nIndex;
                            insert["DESCRI"] = sDescriOld;
                            insert["IDMODULO"] = dvStato[i]["IDMODULO"];
                            insert["IDNODO"] = dvStato[i]["IDNODO"];
                            insert["INDIRIZZO_NR"] = dvStato[i]["INDIRIZZO_NR"];
                            insert["PORTA"] = dvStato[i]["PORTA"];
                            // Stored with the same null-to-"10" rule used for the duplicate check
                            // above.
                            insert["STATO"] = dvStato[i]["STATO"]==System.DBNull.Value? "10" :dvStato[i]["STATO"];
                            insert["MAILSEND"] = dvStato[i]["MAILSEND"];
                            dtInsert.Rows.Add(insert);
                        }
                        else
                        {
                            //memorizzo i diversi messaggi
                            int iPos = sDescriOld.IndexOf("\n");
                            string sRiga = sDescriOld.Substring(0, iPos);
                            // The loop runs while a newline is still pending, or while a last
                            // piece is left after the final newline. A trailing "\n" leaves an
                            // empty last piece, and no row is written for it.
                            while (iPos >= 0 || sRiga != string.Empty)
                            {
                                DataRow insert = dtInsert.NewRow();
                                insert["IDDISPOSITIVO"] = dvStato[i]["IDDISPOSITIVO"];
                                insert["DATA"] = dNow;
                                insert[LOG_DISP_NR] = nIndex;
                                insert["DESCRI"] = sRiga;
                                insert["IDMODULO"] = dvStato[i]["IDMODULO"];
                                insert["IDNODO"] = dvStato[i]["IDNODO"];
                                insert["INDIRIZZO_NR"] = dvStato[i]["INDIRIZZO_NR"];
                                insert["PORTA"] = dvStato[i]["PORTA"];
                                insert["STATO"] = dvStato[i]["STATO"] == System.DBNull.Value ? "10" : dvStato[i]["STATO"];
                                insert["MAILSEND"] = dvStato[i]["MAILSEND"];
                                dtInsert.Rows.Add(insert);

                                nIndex++;
                                //recupero la riga successiva
                                if (iPos >= 0)
                                {
                                    int iPos2 = sDescriOld.IndexOf("\n", iPos + 1);
                                    if (iPos2 == -1)
                                        sRiga = sDescriOld.Substring(iPos + 1);
                                    else
                                        sRiga = sDescriOld.Substring(iPos + 1, iPos2 - (iPos + 1));
                                    // iPos becomes -1 once no newline is left. The next pass
                                    // writes the last piece and then clears sRiga to end the loop.
                                    iPos = iPos2;
                                }
                                else
                                {
                                    //ho finito
                                    sRiga = string.Empty;
                                }
                            }
                        }
                    }
                    //inserisco
                    if (conn == null)
                        conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // One transaction covers the whole batch: either every row built in this
                    // attempt is committed, or none is.
                    WTTransaction tranInsert = conn.BeginTrans();
                    if (tranInsert != null)
                    {
                        try
                        {
                            daInsert.SetConnection(conn);
                            daInsert.SetTransaction(tranInsert);
                            // Every row in dtInsert was added with NewRow/Rows.Add, so the update
                            // runs the insert command once per row.
                            daInsert.update(dtInsert);
                            tranInsert.Commit();
                            sMsg = string.Empty;
                            bCommit = true;
                        }
                        catch (SqlException sqlEx)
                        {
                            if (tranInsert != null) tranInsert.Rollback();
                            if (nTime < 300)
                            {
                                AutoResetEvent waitHandle = new AutoResetEvent(false);
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                waitHandle.WaitOne(ts, false);
                                waitHandle.Close();
                                nTime++;
                            }
                            else
                            {
                                sMsg = "SqlException: " + sqlEx.Message;
                                nTime++;
                                nRes = 1;
                            }
                            // continue goes back to the loop test after the finally below has
                            // closed the connection. The loop test then decides whether another
                            // attempt follows.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            if (tranInsert != null) tranInsert.Rollback();
                            if (nTime < 300)
                            {
                                AutoResetEvent waitHandle = new AutoResetEvent(false);
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                waitHandle.WaitOne(ts, false);
                                waitHandle.Close();
                                nTime++;
                            }
                            else
                            {
                                sMsg = ex.Message;
                                nTime++;
                                nRes = 1;
                            }
                            continue;
                        }
                        finally
                        {
                            tranInsert.Dispose();
                            tranInsert = null;
                            if (conn.State == ConnectionState.Open)
                                conn.Close();
                            conn.Dispose();
                            conn = null;
                        }
                    }
                    else
                    {
                        nRes = 1;
                        sMsg = "ERRORE ArchiviaStati: la transazione non è stata aperta!";
                        break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                return 1;
            }
            finally
            {
                // The per-attempt finally may already have disposed the connection and set it to
                // null, so the check avoids closing it twice.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return nRes;
        }

        #endregion

        #region Stati

        /// <summary>
        /// Returns the measurement rows of MON that are not in state '1', plus the rows in state
        /// '1' whose FROMSTRUM and TOSTRUM are 'N' and whose IMPOSTAZIONI is 'S'. The view can be
        /// narrowed by type and by device, and it is sorted by the DETT_DESCRIUTENTE column. An
        /// empty string drops a condition. A null sIDDispositivo throws, because CompareTo is
        /// called on it.
        /// </summary>
        public DataView DaiMisure(string sTipo, string sIDDispositivo)
        {
            // For sTipo "T" and an empty device id, the filter reads "TIPO = 'T' AND  (STATO <>
            // '1' OR (...))". Each part brings its own AND, so the parts can be left out
            // independently.
            string sFilter = (sTipo != string.Empty ? "TIPO = '" + sTipo + "' AND " : "")  + 
                " (STATO <> '1' OR (FROMSTRUM = 'N' AND TOSTRUM = 'N' AND IMPOSTAZIONI = 'S')) " +
                (sIDDispositivo.CompareTo(string.Empty) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'"); 

            // The view is built on a copy, so callers can filter or edit it without changing _ds.
            DataTable dt = _ds.Tables[MON].Copy();

            DataView dvRes = new DataView(dt, sFilter, DETT_DESCRIUTENTE, DataViewRowState.CurrentRows);
            return dvRes;
        }

        /// <summary>
        /// Returns the VALORE of the first MON row matching the device and variable ids, or 999999
        /// when no row matches.
        /// </summary>
        public float DaiDettaglio(Guid sIDDispositivo, Guid sIDVar)
        {
          string sFilter = "IDDISPOSITIVO = '" + sIDDispositivo.ToString() + "' AND IDVAR = '" + sIDVar.ToString() + "'";
          // Unlike the other filters, this view is built over the live _ds table, not a copy; only
          // one value is read from it.
          DataView dv = new DataView(_ds.Tables[MON], sFilter, "", DataViewRowState.CurrentRows);

          if (dv.Count == 0) return 999999f;
          // Unboxing with (float) succeeds only when the stored value is a Single. Any other
          // numeric type, or DBNull, throws InvalidCastException to the caller.
          return (float)dv[0]["VALORE"];
        }      

        /// <summary>
        /// Returns the STATO rows in state '1', the rows that the main condition of DaiMisure
        /// leaves out, optionally for one device only. It works on a copy of the table.
        /// </summary>
        public DataView DaiNoLink(string sIDDispositivo)
        {
            string sFilter = "STATO = '1' " +
                (sIDDispositivo.CompareTo(string.Empty) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'"); 
            DataTable dt = _ds.Tables[STATO].Copy();

            DataView dvRes = new DataView(dt, sFilter, "", DataViewRowState.CurrentRows);
            return dvRes;
        }

        /// <summary>
        /// Same pattern as DaiNoLink, selecting STATO 'EM' rows from a copy of the STATO table.
        /// </summary>
        public DataView DaiErrorMode(string sIDDispositivo)
        {
            string sFilter = "STATO = 'EM' " +
                (sIDDispositivo.CompareTo(string.Empty) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'");
            DataTable dt = _ds.Tables[STATO].Copy();

            DataView dvRes = new DataView(dt, sFilter, "", DataViewRowState.CurrentRows);
            return dvRes;
        }

        /// <summary>
        /// Same pattern again, selecting STATO 'ER' rows.
        /// </summary>
        public DataView DaiErrorRangeMode(string sIDDispositivo)
        {
            string sFilter = "STATO = 'ER' " +
                (sIDDispositivo.CompareTo(string.Empty) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'");
            DataTable dt = _ds.Tables[STATO].Copy();

            DataView dvRes = new DataView(dt, sFilter, "", DataViewRowState.CurrentRows);
            return dvRes;
        }

        /// <summary>
        /// Writes a log entry with the given status and description for each DISPOSITIVI_CORRENTI
        /// row of the device. Returns true once a transaction commits, including when the device
        /// has no rows and so nothing is written. Returns false when every attempt fails or the
        /// connection cannot be opened.
        /// </summary>
        public bool Forced_Log(Guid idDispositivo, string sStato, string sDescriStato)
        {
            bool bRes = true;

            // The log insert statement is used below as the adapter's update command, so each
            // changed row is written through it.
            string iSQL = LOG_DISP_INS;
            try
            {
                WTTransaction conn1Transaction = null;
                int iTime = 0;
                bool bCommit = false;
                while (!bCommit && iTime <= 300)
                {
                    //Open della connessione
                    WTConnection conn = new WTConnection(_sConn);
                    // Open sits outside the inner try: a failure there goes to the outer catch and
                    // returns false without a retry. A null transaction fails the attempt inside it.
                    if (conn.State != ConnectionState.Open) conn.Open();
                    conn1Transaction = conn.BeginTrans();
                    try
                    {
                        //prendo il dati
                        string sSelDisp = "SELECT * FROM DISPOSITIVI_CORRENTI " +
                            " WHERE (IDDISPOSITIVO = '" + idDispositivo.ToString() + "')";
                        WTDataAdapter daDisp = new WTDataAdapter(sSelDisp,conn);
                        WTCommand cmdInsert = new WTCommand(iSQL, conn, conn1Transaction);
                        cmdInsert.AddParameter(                 "@IDDISPOSITIVO",SqlDbType.UniqueIdentifier,16,"IDDISPOSITIVO");
                        cmdInsert.AddParameter(                 "@IDMODULO",     SqlDbType.UniqueIdentifier,16,"IDMODULO");
                        // NR is always 0 and MAILSEND always false for forced entries; the other
                        // parameters read columns of the fetched row.
                        cmdInsert.AddParameter(                 "@NR",           SqlDbType.SmallInt,        2, 0);
                        cmdInsert.AddParameter(                 "@IDNODO",       SqlDbType.UniqueIdentifier,16,"IDNODO");
                        cmdInsert.AddParameter(                 "@PORTA",        SqlDbType.VarChar,        36,"PORTA");
                        cmdInsert.AddParameter(                 "@DESCRI",       SqlDbType.VarChar,        500,"DESCRI");
                        cmdInsert.AddParameter(                 "@DATA",         SqlDbType.DateTime,       8, "DATA");
                        cmdInsert.AddParameter(                 "@STATO",        SqlDbType.VarChar,        10, "STATO");
                        cmdInsert.AddParameter(                 "@INDIRIZZO_NR", SqlDbType.Int,            4, "INDIRIZZO_NR");
                        cmdInsert.AddParameter(                 "@MAILSEND",     SqlDbType.Bit,            1, false);                        
                        daDisp.SetUpdateCommand(cmdInsert);
                        daDisp.SetTransaction(conn1Transaction);
                        DataTable dtDisp = new DataTable();
                        daDisp.Fill(dtDisp);
                        //salvo i dati
                        foreach (DataRow row in dtDisp.Rows)
                        {
                            row["DESCRI"] = sDescriStato;
                            row["STATO"] = sStato;
                            row["DATA"] = DateTime.Now;
                        }
                        // The fill and the update share this attempt's transaction, so the commit
                        // covers every row written.
                        daDisp.update(dtDisp);
                        conn1Transaction.Commit();
                        bCommit = true;
                    }
                    catch (SqlException)
                    {
                        if (conn1Transaction != null) conn1Transaction.Rollback();
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (conn1Transaction != null) conn1Transaction.Rollback();
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (Exception)
                    {
                        if (conn1Transaction != null) conn1Transaction.Rollback();
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    finally
                    {
                        if (conn1Transaction != null) conn1Transaction.Dispose();
                        conn1Transaction = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                // bCommit is still false only when all 301 attempts failed.
                bRes = bCommit;
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }
        #endregion

        #region MAte
        /// <summary>
        /// Reads monitoring history between dtInit and dtEnd for pairs of device id and description
        /// id, taken by position from the two arrays. idDescri must have at least as many entries
        /// as idDispositivo. Returns the rows, or null when an exception escapes the retry loop.
        /// </summary>
        public DataTable DaiMonitoraggio(Guid[] idDispositivo, Guid[] idDescri, DateTime dtInit, DateTime dtEnd)
        {
            DataTable dt = new DataTable();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool bCommit = false;
                int iTime = 0;
                while (!bCommit && iTime <= 300)
                {   
                    //Open della connessione
                    if (conn == null) conn = new WTConnection(_sConn);
                    // Open sits outside the inner try, so an open failure reaches the outer catch
                    // and the method returns null without a retry.
                    if (conn.State != ConnectionState.Open) conn.Open();
                    try
                    {
                        string sFilterSel = string.Empty;
                        // Each pair becomes "(device) AND (descri)" and the pairs are joined with
                        // OR inside one bracket. SQL binds AND before OR, so two pairs give "AND (
                        // (D=g0) AND (X=d0) OR (D=g1) AND (X=d1) ) ": a row matches either full
                        // pair, never a mix.
                        for (int i = 0; i < idDispositivo.Length; i++)
                        {
                            sFilterSel += (i > 0 ? " OR " : " AND ( ") +
                                          "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" + idDispositivo[i].ToString() + "') " +
                                          "AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + idDescri[i] + "') ";
                        }
                        // With no pairs the condition only matches rows whose device id is null,
                        // instead of every device.
                        if (sFilterSel == string.Empty)
                            sFilterSel = " AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO IS NULL) ";
                        else
                            sFilterSel += ") ";
                        // Rows without a VALORE are always left out.
                        sFilterSel += "AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) ";

                        // The pair filter is placed between the LOG_ANA_MON text and LOG_ORDER, so
                        // it must extend that query's WHERE clause.
                        string sSQL = LOG_ANA_MON + sFilterSel + LOG_ORDER;

                        WTCommand cmdSel = new WTCommand(sSQL, conn);
                        cmdSel.AddParameter(    "@IDLINGUA",SqlDbType.VarChar,   50,   LINGUA);
                        cmdSel.AddParameter(    "@DTINIT",  SqlDbType.DateTime, 8,    "DTINIT");
                        cmdSel.AddParameter(    "@DTEND",   SqlDbType.DateTime, 8,    "DTEND");
                        // The parameter values are set here explicitly; the strings passed to
                        // AddParameter above are not what is sent.
                        cmdSel.sqlCommand.Parameters["@IDLINGUA"].Value = _sLingua;
                        cmdSel.sqlCommand.Parameters["@DTINIT"].Value = dtInit;
                        cmdSel.sqlCommand.Parameters["@DTEND"].Value = dtEnd;
                        WTDataAdapter daTs = new WTDataAdapter(sSQL, conn);
                        daTs.SetSelectCommand(cmdSel);
                        daTs.Fill(dt);

                        bCommit = true;
                    }

                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (iTime < 300)
                        {
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (Exception)
                    {
                        if (iTime < 300)
                        {
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    finally
                    {
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch
            {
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

        public DataTable DaiMonitoraggio(long[] idDispositivo, string[] idDescri, DateTime dtInit, DateTime dtEnd)
        {
            DataTable dt = new DataTable();
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                bool bCommit = false;
                int iTime = 0;
                while (!bCommit && iTime <= 300)
                {                   
                    //Open della connessione
                    if (conn == null) conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open) conn.Open();
                    try
                    {
                        string sFilterSel = string.Empty;
                        for (int i = 0; i < idDispositivo.Length; i++)
                        {
                            // The long ids go into the text as plain numbers without quotes. The
                            // description of pair i is referred to by the parameter marker
                            // @IDDESCRI followed by i.
                            sFilterSel += (i > 0 ? " OR " : " AND ( ") +
                                          "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = " + idDispositivo[i].ToString() + ") " +
                                          "AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = @IDDESCRI" + i.ToString() + ") ";
                        }
                        if (sFilterSel == string.Empty)
                            sFilterSel = " AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO IS NULL) ";
                        else
                            sFilterSel += ") ";
                        sFilterSel += "AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) ";

                        // Connections flagged isOleDb get the LOG_ANA_MON_WITHOUT_NOLOCK text; all
                        // others get LOG_ANA_MON.
                        string sSQL = (conn.isOleDb ? LOG_ANA_MON_WITHOUT_NOLOCK : LOG_ANA_MON) + sFilterSel + LOG_ORDER;

                        WTCommand cmdSel = new WTCommand(sSQL, conn);
                        WTDataAdapter daTs = new WTDataAdapter(sSQL, conn);

                        // The two dates are added first and the description parameters afterwards
                        // in index order, matching the order in which their markers are appended
                        // to the text. An OLE DB command binds parameters by position, not by
                        // name.
                        cmdSel.AddParameter("@DTINIT", SqlDbType.DateTime, 8, dtInit);
                        cmdSel.AddParameter("@DTEND", SqlDbType.DateTime, 8, dtEnd);
                        for (int i = 0; i < idDispositivo.Length; i++)
                        {
                            // A null description is sent as an empty string, so that pair matches
                            // rows whose IDDESCRI is '' and never rows where it is NULL.
                            string sDescri = idDescri[i] ?? string.Empty;
                            // The declared size follows the string's length but is kept at least
                            // 1, so an empty description still gets a positive size.
                            cmdSel.AddParameter("@IDDESCRI" + i.ToString(), SqlDbType.VarChar, Math.Max(sDescri.Length, 1), (object)sDescri);
                        }

                        daTs.SetSelectCommand(cmdSel);
                        daTs.Fill(dt);

                        bCommit = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (iTime < 300)
                        {
                            System.Threading.AutoResetEvent waitHandle = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan ts = new System.TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (iTime < 300)
                        {
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                        }
                    }
                    catch (Exception)
                    {
                        if (iTime < 300)
                            iTime++;
                        else
                            iTime++;
                    }
                    finally
                    {
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch
            {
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

        /// <summary>
        /// Returns the list of monitored instruments in the language held by _sLingua. The retry
        /// loop covers opening the connection too. The method returns null only if an exception
        /// escapes the loop.
        /// </summary>
        public DataTable DaiStrumentiMonitorati()
        {
            DataTable dtRes = new DataTable();
            WTConnection conn = null;
            try
            {
                bool bCommit = false;
                int iTime = 0;
                while (!bCommit && iTime <= 300)
                {
                    try
                    {
                        //Open della connessione
                        if (conn == null) conn = new WTConnection(_sConn);
                        if (conn.State != ConnectionState.Open) conn.Open();
                        // OLE DB connections use the LOG_STRUMENTI_ACCESS text; other connections
                        // use LOG_STRUMENTI_NOLOCK.
                        string sSQL = (conn.isOleDb ? LOG_STRUMENTI_ACCESS : LOG_STRUMENTI_NOLOCK);
                        WTCommand cmdSelect = new WTCommand(sSQL, conn);
                        cmdSelect.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, (object)_sLingua);
                        WTDataAdapter daTable = new WTDataAdapter(sSQL, conn);
                        daTable.SetSelectCommand(cmdSelect);
                        daTable.Fill(dtRes);
                        bCommit = true;
                    }

                    catch (SqlException)
                    {
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                            bCommit = false;
                        }

                    }
                    catch (Exception)
                    {
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                            bCommit = false;
                        }

                    }
                    finally
                    {

                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;


                    }
                }
            }
            catch
            {
                dtRes = null;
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
            return dtRes;
        }

        /// <summary>
        /// Returns the food-safety instrument list through SEL_HACCP in the language held by
        /// _sLingua. It uses the same retry, wait and result rules as DaiStrumentiMonitorati, with
        /// a single query text for every connection type.
        /// </summary>
        public DataTable DaiStrumentiHACCP()
        {
            DataTable dtRes = new DataTable();
            WTConnection conn = null;
            try
            {
                bool bCommit = false;
                int iTime = 0;
                while (!bCommit && iTime <= 300)
                {
                    try
                    {
                        //Open della connessione
                        if (conn == null) conn = new WTConnection(_sConn);
                        if (conn.State != ConnectionState.Open) conn.Open();
                        string sSQL = SEL_HACCP ;
                        WTCommand cmdSelect = new WTCommand(sSQL, conn);
                        cmdSelect.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, LINGUA);
                        // The language is set directly on the parameter's Value; the LINGUA
                        // argument above is not the value sent.
                        cmdSelect.sqlCommand.Parameters["@IDLINGUA"].Value = _sLingua;
                        WTDataAdapter daTable = new WTDataAdapter(sSQL, conn);
                        daTable.SetSelectCommand(cmdSelect);
                        daTable.Fill(dtRes);

                        bCommit = true;
                    }

                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                            bCommit = false;
                        }

                    }
                    catch (Exception)
                    {
                        if (iTime < 300)
                        {
                            AutoResetEvent waitHandle = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitHandle.WaitOne(ts, false);
                            waitHandle.Close();
                            iTime++;
                        }
                        else
                        {
                            iTime++;
                            bCommit = false;
                        }

                    }
                    finally
                    {

                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;


                    }
                }
            }
            catch
            {
                dtRes = null;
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
            return dtRes;
        }


        #endregion
        #endregion
    }
}
