/*
 * Archives, fully deletes and saves device records for a dtDispositivo instance, using the DataSet
 * _ds and the connection string _sConn held by the partial class. Nuovo and AggiungiMonitoraggi
 * change only the in-memory tables: AggiungiMonitoraggi reads rows from the database and copies
 * them in by column name. Salva writes the detail and configuration tables back through the
 * _da_DETT and _da_CONFIG adapters. The Delete and DeleteComplete pairs take a Guid or a long key
 * and build their SQL on each call. Delete, DeleteComplete and Salva open a new connection and
 * transaction for each attempt, wait about two seconds between attempts, stop after at most 301
 * attempts, and report the outcome as a bool instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using System.Threading;
using Utility;
using DBLibrary.Traduzioni;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        #region public methods

        /// <summary>
        /// Adds one new row to the detail table with a fresh Guid in IDDISPOSITIVO. Nothing reaches
        /// the database until Salva runs. Any exception makes the method return false, and in that
        /// case no row is added.
        /// </summary>
        public bool Nuovo()
        {
            bool bRet = true;

            try
            {
                // A table added here by name has no columns yet, so the IDDISPOSITIVO assignment
                // below works only if that column was defined elsewhere. If the assignment throws,
                // the catch turns it into false.
                if (!_ds.Tables.Contains(DISP_TABDETTAGLIO))
                    _ds.Tables.Add(DISP_TABDETTAGLIO);

                DataRow drday = _ds.Tables[DISP_TABDETTAGLIO].NewRow();
                drday["IDDISPOSITIVO"] = Guid.NewGuid();

                // All columns other than IDDISPOSITIVO keep the defaults that NewRow gives them.
                _ds.Tables[DISP_TABDETTAGLIO].Rows.Add(drday);

              }
            catch
            {
                bRet = false;
            }

             
            return bRet;
        }

        /// <summary>
        /// Moves one device, found by its Guid, from DISPOSITIVI_CORRENTI to DISPOSITIVI_DISMESSI
        /// in a single transaction, so the archive copy and the removal succeed or fail together.
        /// An id with no matching row affects zero rows in both statements, still commits, and
        /// returns true.
        /// </summary>
        public bool Delete(Guid IDDisp)
        {
            bool bRet = true;
            try
            {
                // tr is declared outside the loop so that every catch block can roll back the
                // transaction the current attempt started.
                WTTransaction tr = null;
                int nTry = 0;
                bool bExit = false;

                // Attempts run while nTry goes from 0 to 300. A retried failure waits and then
                // increments nTry. A failure at nTry 300, or a catch that forces nTry to 300,
                // raises it to 301 and ends the loop. That allows at most 301 attempts, with 300
                // waits of 2.01 s, about 603 seconds in total.
                while (!bExit && nTry <= 300)
                {
                    // Each attempt opens its own connection, and the finally disposes it, so a
                    // retry never reuses the connection of a failed attempt. Open is outside the
                    // inner try, so if it throws, the outer catch returns false without any retry.
                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    // BeginTrans is also outside the inner try, so a failure here escapes to the
                    // outer catch and is not retried.
                    tr = conn.BeginTrans();
                    try
                    {
                        {
                            // INSERT ... SELECT copies the current row's columns and stamps
                            // DATA_DISMISSIONE with @DT. The Guid key goes into the text as a
                            // quoted string literal.
                            string sSQL = "INSERT INTO DISPOSITIVI_DISMESSI (IDDISPOSITIVO, IDMODULO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], DATA_DISMISSIONE ) SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDMODULO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.NOTE, @DT FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            WTCommand cmd = new WTCommand(sSQL, conn, tr);

                            // DateTime.Today is the local date with a time of midnight, so every
                            // device retired on the same day gets the same DATA_DISMISSIONE.
                            cmd.sqlCommand.Parameters.AddWithValue("@DT", System.DateTime.Today);
                            cmd.ExecuteNonQuery();

                            // This DELETE must run after the INSERT, because the INSERT copies
                            // from the very row this statement removes.
                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            // bExit is set only after Commit returns, so a failed commit goes
                            // through the same catch blocks as a failed statement.
                            tr.Commit();
                            bExit = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        if (tr != null)
                            tr.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) nTry = 300;

                        if (nTry < 300)
                        {
                            // Nothing signals the event, so WaitOne always blocks for the whole
                            // timeout. TimeSpan(0,0,0,2,10) is 2 seconds and 10 milliseconds.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0,0,0,2,10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (DBConcurrencyException )
                    {
                        // A DBConcurrencyException is always retried, with the same wait, until
                        // the attempt limit is reached.
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (Exception )
                    {
                        if (tr != null)
                            tr.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0,0,0,2,10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    finally
                    {
                        // The finally runs after a success and after every failure. It releases
                        // the transaction and the connection before the loop condition decides
                        // whether to try again.
                        tr.Dispose();
                        tr = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                // bExit is true only after a successful commit, so it alone decides the result.
                bRet = bExit;

            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Does the same archive and removal as the Guid overload, with the same retry rules, for a
        /// numeric key. The key goes into the SQL as an unquoted number literal.
        /// </summary>
        public bool Delete(long IDDisp)
        {
            bool bRet = true;
            try
            {
                WTTransaction tr = null;
                int nTry = 0;
                bool bExit = false;

                // The same attempt limit applies: at most 301 attempts, and a deadlock or
                // concurrency failure waits 2.01 s before the next one.
                while (!bExit && nTry <= 300)
                {
                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    tr = conn.BeginTrans();
                    try
                    {
                        {
                            // The number is formatted with long.ToString, so both statements
                            // compare IDDISPOSITIVO to the same literal.
                            string sSQL = "INSERT INTO DISPOSITIVI_DISMESSI (IDDISPOSITIVO, IDMODULO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], DATA_DISMISSIONE ) SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDMODULO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.NOTE, @DT FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            WTCommand cmd = new WTCommand(sSQL, conn, tr);

                            // The date is the only value passed as a parameter. The key is already
                            // part of the text.
                            cmd.sqlCommand.Parameters.AddWithValue("@DT", System.DateTime.Today);
                            cmd.ExecuteNonQuery();

                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            // The commit covers both statements, so a device is never archived
                            // without also being removed, or removed without being archived.
                            tr.Commit();
                            bExit = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        if (tr != null)
                            tr.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0,0,0,2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (DBConcurrencyException )
                    {
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (Exception )
                    {
                        if (tr != null)
                            tr.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    finally
                    {
                        // The transaction and connection are disposed after every attempt, whether
                        // it succeeded or failed.
                        tr.Dispose();
                        tr = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                // The result is false if the loop ran out of attempts or a non-retried error
                // forced nTry to 300.
                bRet = bExit;

            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// This permanently removes a device with its detail rows, logs, detail log, cycles or
        /// SD-card data, and map entries. The message of the last failed attempt, or of an
        /// exception that escapes the retry loop, is reported through sMSG.
        /// </summary>
        public bool DeleteComplete(Guid IDDisp, bool bIs_SDCARD, ref string sMSG)
        {
            // nDBVersion starts at 9, which selects the batched TOP (1000) delete. Only a server
            // that reports a lower major version switches it to 8. If the version query returns no
            // row, the default stays.
            int nDBVersion = 9;
            bool bRet = true;
            try
            {
                // tr stays null until after the version check, so a failure in the query or the
                // parsing reaches the catch blocks with no transaction to roll back.
                WTTransaction tr = null;
                int nTry = 0;
                bool bExit = false;

                while (!bExit && nTry <= 300)
                {
                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        {
                            
                            // The version query runs on the bare connection before BeginTrans.
                            // That is why the catch and finally blocks test tr before using it.
                            string sSQL = "SELECT @@version AS Version;";
                            WTDataAdapter ad = new WTDataAdapter(sSQL, conn);
                            DataTable dt = new DataTable();
                            ad.Fill(dt);

                            // The major version is the text between " - " and the next "." in the
                            // @@version string. For example, "... - 10.50.1600.1 ..." yields 10. A
                            // major version below 9 selects the single unbounded DELETE, because
                            // the TOP (n) form is only used from version 9 onward. If the text has
                            // no such pattern, int.Parse or Substring throws, and that failure
                            // ends the attempts.
                            if (dt.Rows.Count > 0)
                            {
                                string sVer = dt.Rows[0][0].ToString();
                                int nPos1 = sVer.IndexOf(" - ");
                                int nPos2 = sVer.IndexOf(".", nPos1 + 3);
                                int nVer = int.Parse(sVer.Substring(nPos1 + 3, nPos2 - (nPos1 + 3)).Trim());
                                if (nVer < 9)
                                    nDBVersion = 8;
                            }

                            // Every delete and helper call below shares this one transaction, so
                            // the device rows, the logs and the TPC, SD-card and map steps are all
                            // kept or all undone together.
                            tr = conn.BeginTrans();
                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            WTCommand cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            sSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            if (nDBVersion == 8)
                            {
                                sSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            }
                            else
                            {
                                //se per caso ci sono diversi mln di record per lo stesso strumento
                                //la delete viene fatta per pezzetti da 1000 per non mandare in timeout la sql
                                sSQL = "DELETE TOP (1000) FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                            }
                            cmd = new WTCommand(sSQL, conn, tr);
                            // Worked example: 2500 matching rows give runs of 1000, 1000 and 500,
                            // and the loop stops after the third run. If the version-8 single
                            // DELETE returns 1000 or more, the loop runs it once more, gets 0 and
                            // stops. All runs reuse the same command and transaction, so the
                            // batches commit or roll back as one.
                            int rows = cmd.ExecuteNonQuery();
                            while (rows >= 1000)
                            {
                                rows = cmd.ExecuteNonQuery();
                            }

                            // For a device that is not an SD card, the TPC helper runs and then
                            // CIC_DEL runs. CIC_DEL runs even when the helper returned false; in
                            // that case the rollback below undoes it.
                            if (!bIs_SDCARD)
                            {
                                Guid g = Guid.Empty;
                                bRet = dtTPC.EliminaStrumento(IDDisp, conn, tr, ref g);
                                string sSql = CIC_DEL;
                                WTCommand cmd_d = new WTCommand(sSql, conn, tr);

                                // The key is bound as a 16-byte UniqueIdentifier parameter here,
                                // while the deletes above put it into the text.
                                cmd_d.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, IDDisp);
                                cmd_d.ExecuteNonQuery();
                            }
                            else
                                bRet = dtSDCardTPC.EliminaStrumento(IDDisp, conn, tr);

                            // This result is combined with bRet from the TPC step, so both
                            // outcomes decide between commit and rollback.
                            bRet = dtMaps.EliminaStrumento(IDDisp, conn, tr) && bRet;

                            // When a helper returns false, every delete of this attempt is rolled
                            // back. bExit is still set, so the loop does not retry, and the method
                            // returns false with sMSG unchanged by this attempt.
                            if (bRet)
                                tr.Commit();
                            else
                                tr.Rollback();

                            // If the loop ends by running out of tries, bRet is set to false
                            // after the loop.
                            bExit = true;                            
                        }
                    }
                    catch (SqlException ex)
                    {
                        // sMSG is overwritten on every failed attempt. After a deadlock retry that
                        // later succeeds, the method returns true and sMSG still holds the earlier
                        // message.
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0,0,0,2,10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        // A concurrency failure is recorded in sMSG and then retried with the same
                        // 2.01 s wait.
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (Exception ex)
                    {
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    finally
                    {
                        // tr can still be null here when the failure happened before BeginTrans,
                        // so it is checked first.
                        if (tr != null)
                            tr.Dispose();
                        tr = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                if (!bExit)
                    bRet = false;

            }
            catch (Exception ex)
            {
                // This catch is reached only when something outside the inner try throws, such as
                // Open on the connection. In that case there is no retry.
                sMSG = ex.Message;
                bRet = false;
            }
            return bRet;
        }

        public bool DeleteComplete(long IDDisp, bool bIs_SDCARD, ref string sMSG)
        {
            int nDBVersion = 9;
            bool bRet = true;
            try
            {
                WTTransaction tr = null;
                int nTry = 0;
                bool bExit = false;

                while (!bExit && nTry <= 300)
                {
                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        // This branch begins its transaction at once because no version check is
                        // needed before it.
                        if (conn.isSQLite || conn.isOleDb)
                        {
                            tr = conn.BeginTrans();
                            string sSQL = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            WTCommand cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            sSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            if (conn.isSQLite)
                            {
                                // On SQLite, each run selects up to 1000 matching IDs in ascending
                                // order and deletes them, which gives the same batches as TOP
                                // (1000). The loop below repeats until a run removes fewer than
                                // 1000. OleDb deletes every matching row in one statement.
                                sSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE ID IN (SELECT ID FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ") ORDER BY ID ASC LIMIT 1000)";
                            }
                            else
                            {
                                sSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            }
                            cmd = new WTCommand(sSQL, conn, tr);
                            int rows = cmd.ExecuteNonQuery();
                            while (rows >= 1000)
                            {
                                rows = cmd.ExecuteNonQuery();
                            }

                            if (!bIs_SDCARD)
                            {
                                Guid g = Guid.Empty;
                                bRet = dtTPC.EliminaStrumento(IDDisp, conn, tr, ref g);
                                string sSql = CIC_DEL;
                                WTCommand cmd_d = new WTCommand(sSql, conn, tr);

                                // The key is bound as an 8-byte BigInt, which matches the long
                                // parameter.
                                cmd_d.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                                cmd_d.ExecuteNonQuery();
                            }
                            else
                                bRet = dtSDCardTPC.EliminaStrumento(IDDisp, conn, tr);
                        }
                        else
                        {

                            // The version is parsed the same way as in the Guid overload. A text
                            // without " - " followed by a "." makes parsing throw, which ends the
                            // attempts through the general catch.
                            string sSQL = "SELECT @@version AS Version;";
                            WTDataAdapter ad = new WTDataAdapter(sSQL, conn);
                            DataTable dt = new DataTable();
                            ad.Fill(dt);

                            if (dt.Rows.Count > 0)
                            {
                                string sVer = dt.Rows[0][0].ToString();
                                int nPos1 = sVer.IndexOf(" - ");
                                int nPos2 = sVer.IndexOf(".", nPos1 + 3);
                                int nVer = int.Parse(sVer.Substring(nPos1 + 3, nPos2 - (nPos1 + 3)).Trim());
                                if (nVer < 9)
                                    nDBVersion = 8;
                            }

                            // The transaction starts only after the version check, as in the Guid
                            // overload, so tr is null if the check fails.
                            tr = conn.BeginTrans();
                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            WTCommand cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            // This statement binds the key as a BigInt parameter, while the others
                            // on this branch put the number into the text. Both forms match the
                            // same IDDISPOSITIVO.
                            sSQL = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                            cmd.ExecuteNonQuery();

                           
                            sSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sSQL, conn, tr);
                            cmd.ExecuteNonQuery();

                            if (nDBVersion == 8)
                            {
                                sSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            }
                            else
                            {
                                //se per caso ci sono diversi mln di record per lo stesso strumento
                                //la delete viene fatta per pezzetti da 1000 per non mandare in timeout la sql
                                sSQL = "DELETE TOP (1000) FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            }
                            cmd = new WTCommand(sSQL, conn, tr);
                            int rows = cmd.ExecuteNonQuery();
                            // This loop follows the same batch rule as the SQLite branch: it
                            // repeats while a run removes 1000 rows or more.
                            while (rows >= 1000)
                            {
                                rows = cmd.ExecuteNonQuery();
                            }

                            if (!bIs_SDCARD)
                            {
                                Guid g = Guid.Empty;
                                bRet = dtTPC.EliminaStrumento(IDDisp, conn, tr, ref g);
                                string sSql = CIC_DEL;
                                WTCommand cmd_d = new WTCommand(sSql, conn, tr);

                                cmd_d.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                                cmd_d.ExecuteNonQuery();
                            }
                            else
                                bRet = dtSDCardTPC.EliminaStrumento(IDDisp, conn, tr);

                            // On this branch the map entries are also removed, and that result
                            // is combined with the TPC or SD-card step.
                            if (conn.isSql)
                                bRet = dtMaps.EliminaStrumento(IDDisp, conn, tr) && bRet;
                        }

                        // Commit or rollback rests on bRet: on SQL Server both dtMaps and the TPC
                        // or SD-card step, otherwise the TPC or SD-card step.
                        if (bRet)
                            tr.Commit();
                        else
                            tr.Rollback();

                        // bExit is set after both commit and rollback, so a false helper result
                        // ends the loop with no retry.
                        bExit = true;
                    }
                    catch (SqlException ex)
                    {
                        // Only the message of the latest failure stays in sMSG. A later successful
                        // attempt does not clear it.
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, including a failure while parsing the version, is
                        // recorded and ends the attempts.
                        sMSG = ex.Message;
                        if (tr != null)
                            tr.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        nTry = 300;

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    finally
                    {
                        // The null check is needed because a failed version check leaves tr unset
                        // on the @@version branch.
                        if (tr != null)
                            tr.Dispose();
                        tr = null;

                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                if (!bExit)
                    bRet = false;

            }
            catch (Exception ex)
            {
                sMSG = ex.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Writes the pending changes of the detail and configuration tables in _ds to the
        /// database, in one transaction per attempt. It retries on any exception and returns true
        /// only after a commit.
        /// </summary>
        public bool Salva()
        {
            bool bRet = true;

            try
            {

                WTTransaction tr = null;
                int nTry = 0;
                bool bExit = false;

                // The snapshot is taken once, before the first attempt. Later attempts (nTry > 0)
                // restore _ds from it, so each retry starts from the same table contents as the
                // first attempt.
                _da_DETT.DataBackup_Backup(_ds);

                while (!bExit && nTry <= 300)
                {

                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // BeginTrans runs outside the inner try, so if it throws, the outer catch
                    // returns false without any retry and DataBackup_Reset is skipped.
                    tr = conn.BeginTrans();

                    try
                    {
                        if (nTry > 0)
                        {
                            _da_DETT.DataBackup_Restore(ref _ds);
                        }

                        // Both adapters get this attempt's connection and transaction before
                        // update is called, because every attempt creates new ones.
                        _da_DETT.SetConnection(conn);
                        _da_CONFIG.SetConnection(conn);

                        _da_DETT.SetTransaction(tr);
                        _da_CONFIG.SetTransaction(tr);

                        // The detail table is written before the configuration table, inside the
                        // same transaction, so a failure in either one rolls back both.
                        _da_DETT.update(_ds.Tables[DISP_TABDETTAGLIO]);
                        _da_CONFIG.update(_ds.Tables[DISP_TABCONFIG]);

                        tr.Commit();
                        bExit = true;

                    }
                    catch (SqlException )
                    {
                        // Unlike Delete, Salva retries every SqlException, not only deadlocks. A
                        // lasting error therefore uses all 301 attempts, about ten minutes of
                        // waiting, before the method returns false.
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0,0,0,2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (DBConcurrencyException )
                    {
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    catch (Exception )
                    {
                        // Any other exception is retried the same way; no error type ends the loop
                        // early here.
                        if (tr != null)
                            tr.Rollback();

                        if (nTry < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(time, false);
                            nTry++;
                        }
                        else
                            nTry++;
                    }
                    finally
                    {
                        // tr is always set by this point, because BeginTrans ran before the inner
                        // try.
                        tr.Dispose();
                        tr = null;

                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                // Reset runs after the loop whether it ended with a commit or by running out of
                // attempts. It does not run when an exception escapes to the outer catch.
                _da_DETT.DataBackup_Reset();
                bRet = bExit;
            }
            catch
            {
                bRet = false;
            }
         
            return bRet;
        }
        
        /// <summary>
        /// Loads one device's enabled detail rows, with descriptions in the language _sLingua, into
        /// the MON table of _ds, and loads the device's own enabled row into the STATO table. Rows
        /// are appended to whatever the tables already hold, and nothing is written to the
        /// database. Returns 0 on success and 1 on any failure.
        /// </summary>
        public int AggiungiMonitoraggi(Guid idDisp)
        {
            int nRet = 0;
            
            // The connection is created before the try blocks so that the finally can always close
            // and dispose it.
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                try
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    try
                    {
                        // The inner joins leave out detail rows whose IDDESCRI or IDVAR has no
                        // match. WITH(NOLOCK) reads DETTAGLIO_DESCRI and VARIABILI without waiting
                        // for locks. A null _sLingua becomes an empty string, and single quotes
                        // are doubled so the value stays a single SQL string literal.
                        string sSQL = "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA_LOG, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI INNER JOIN VARIABILI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR  WHERE (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + idDisp + "') AND (ABILITATO = 'S') AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";

                        WTDataAdapter ad = new WTDataAdapter(sSQL, conn);
                        DataTable dt = new DataTable();
                        ad.Fill(dt);
                        
                        // Each value is copied by column name, so MON needs a column for every
                        // column of the query, including the aliases DESCRIUTENTE and NOME. A
                        // missing column throws, the method returns 1, and the rows copied so far
                        // stay in the table.
                        foreach (DataRow dr in dt.Rows)
                        {
                            DataRow d = _ds.Tables[MON].NewRow();
                            foreach (DataColumn c in dt.Columns)
                            {
                                d[c.ColumnName] = dr[c.ColumnName];
                            }
                            _ds.Tables[MON].Rows.Add(d);
                        }

                        dt.Dispose();
                        ad.Dispose();


                        // This query reads with SELECT *, so STATO must hold every column that
                        // DISPOSITIVI_CORRENTI has, or the copy below throws.
                        sSQL = "SELECT * FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" + idDisp + "') AND (ABILITATO = 'S')";

                        ad = new WTDataAdapter(sSQL, conn);
                        dt = new DataTable();

                        ad.Fill(dt);

                        foreach (DataRow dr in dt.Rows)
                        {
                            DataRow d = _ds.Tables[STATO].NewRow();
                            foreach (DataColumn c in dt.Columns)
                            {
                                d[c.ColumnName] = dr[c.ColumnName];
                            }
                            _ds.Tables[STATO].Rows.Add(d);
                        }

                        dt.Dispose();
                        ad.Dispose();

                        nRet = 0;

                    }
                    catch (Exception exSQL)
                    {
                        string E = exSQL.Message;
                        // Any failure in the queries or the copying returns 1. The caller gets
                        // only the code, not the message.
                        nRet = 1;
                    }
                }
                catch (Exception ex)
                {
                    string E = ex.Message;
                    // The outer catch covers the Open call, which is outside the inner try.
                    nRet = 1;
                }
            }
            finally
            {
                // conn is not null at this point, so the connection is always closed and disposed,
                // whether the load succeeded or not.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return nRet;
        }

        #endregion
    }


}
