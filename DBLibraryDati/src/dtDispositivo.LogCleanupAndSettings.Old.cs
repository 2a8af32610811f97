/*
 * Database work for devices, run through WTConnection on the connection string _sConn. It deletes,
 * updates and closes planned cycles, and reads expired events, running cycles and phase details
 * into DataTables. It also purges old device log rows, saves chart template colours, and reads
 * bound and variable lookups for a detail row. Each method that touches the database opens its own
 * connection and closes and disposes it before returning, so the methods share no open connection
 * and can be called in any order. The write methods run inside a transaction that is retried up to
 * 301 times, about two seconds apart. The read methods return null or a default value on any error
 * instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using System.Threading;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        /// <summary>
        /// Deletes the planned cycle of the device by running CIC_DEL with the device id, and
        /// returns true once a commit succeeds. Each attempt uses a new connection and transaction,
        /// and a failure rolls back, waits and tries again. The result is false when every attempt
        /// fails. It is also false when opening the connection or starting the transaction throws,
        /// which lands in the outer catch with no retry.
        /// </summary>
        public bool EliminaCiclo(System.Guid idDispositivo)
        {
            bool blnReturn = true;
            try
            {
                WTTransaction transaction = null; ;
                int iTentativi = 0;
                bool bRetry = false;
                // iTentativi counts failed attempts, and the loop runs while it is 0 through 300,
                // so at most 301 attempts are made. bRetry becomes true only after a commit, and
                // that ends the loop.
                while (!bRetry && iTentativi <= 300)
                {
                    // A new connection is built on every pass, so a connection from a failed
                    // attempt is never reused; the finally block closes and disposes it.
                    WTConnection cn = new PeltaDex.WTConnection(_sConn);
                    if (cn.State != System.Data.ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    // Open and BeginTrans sit outside the inner try, so if either throws, no retry
                    // happens and the outer catch returns false.
                    transaction = cn.BeginTrans();

                    try
                    {
                        #region ELIMINA CICLO PIANIFICATO
                        string strSQL = CIC_DEL;
                        WTCommand myVetCmd = new WTCommand(strSQL, cn, transaction);
                        myVetCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDispositivo);
                        myVetCmd.ExecuteNonQuery();
                        #endregion

                        // Commit comes before bRetry is set, so a failed commit is caught below
                        // and retried like any other error.
                        transaction.Commit();
                        bRetry = true;
                    }
                    catch (SqlException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            // TimeSpan(0,0,0,2,10) is 2 seconds and 10 milliseconds. WaitOne on an
                            // event that is never set just blocks the thread for that long. With
                            // 300 waits the method can block for about 300 × 2.01 s = 603 s,
                            // roughly ten minutes, before giving up.
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            // The last failure, with iTentativi at 300, skips the wait and pushes
                            // the counter to 301. That ends the loop with bRetry still false.
                            iTentativi += 1;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        // Handled exactly like SqlException: roll back, wait, count the attempt.
                        // The three catches differ only in the exception type they match.
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (Exception)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    finally
                    {
                        // Runs after success and after each failure, so every attempt releases its
                        // transaction and connection before the next one is built.
                        transaction.Dispose();
                        transaction = null;

                        if (cn.State == System.Data.ConnectionState.Open)
                        {
                            cn.Close();
                        }
                        cn.Dispose();
                        cn = null;
                    }

                }
                // The result is the success flag left by the loop: true only if some attempt
                // committed.
                blnReturn = bRetry;
            }
            catch
            {
                // Reached only by exceptions outside the inner try, such as a failed Open or
                // BeginTrans.
                blnReturn = false;
            }
            return blnReturn;
        }

        public DataTable DaiEventi_Scaduti(System.Guid idNodo)
        {
            System.Data.DataTable dt = new DataTable();
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }
                // The adapter is created with the bare query, then given cmd as its select
                // command, so the two parameters are sent with the query.
                PeltaDex.WTDataAdapter da = new WTDataAdapter(CIC_SEL_EVENTO, cn);
                string strSQL = CIC_SEL_EVENTO;
                WTCommand cmd = new WTCommand(strSQL, cn);
                // DateTime.Now is the local time of this machine, read once when the method is
                // called.
                cmd.AddParameter("@INIZIO", SqlDbType.DateTime, 8, System.DateTime.Now);
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                da.SetSelectCommand(cmd);
                da.Fill(dt);
            }
            catch (Exception)
            {
                // Disposing and nulling the table makes the caller see null, which tells a failed
                // read apart from a read that found no rows.
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
            finally
            {
                // cn is assigned before the try, so Close and Dispose run whether Fill succeeded
                // or not.
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return dt;
        }
        /// <summary>
        /// Reads the running cycles with CIC_SEL_INCORSO, which takes no parameters. The result
        /// follows the same rules as DaiEventi_Scaduti: an empty table for no rows, null on error.
        /// </summary>
        public DataTable DaiCicliInCorso()
        {
            System.Data.DataTable dt = new DataTable();
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }
                // No select command is replaced here; the adapter runs the query text it was built
                // with.
                PeltaDex.WTDataAdapter da = new WTDataAdapter(CIC_SEL_INCORSO, cn);
                da.Fill(dt);
            }
            catch (Exception)
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return dt;
        }
        public DataTable DaiDettaglioFase(System.Guid idDisp, int iFase)
        {
            System.Data.DataTable dt = new DataTable();
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }
                PeltaDex.WTDataAdapter da = new WTDataAdapter(CIC_SEL_FASE, cn);
                string strSQL = CIC_SEL_FASE;
                WTCommand cmd = new WTCommand(strSQL, cn);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDisp);
                // SqlDbType.Int with size 4 matches the 32-bit int passed in.
                cmd.AddParameter("@FASE", SqlDbType.Int, 4, iFase);
                da.SetSelectCommand(cmd);
                da.Fill(dt);
            }
            catch (Exception)
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return dt;
        }
        public DataTable DaiDettaglioFase(System.Guid idDisp, System.Guid iFase)
        {
            System.Data.DataTable dt = new DataTable();
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }
                PeltaDex.WTDataAdapter da = new WTDataAdapter(CIC_SEL_FASE_GUID, cn);
                string strSQL = CIC_SEL_FASE_GUID;
                WTCommand cmd = new WTCommand(strSQL, cn);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDisp);
                cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, iFase);
                da.SetSelectCommand(cmd);
                da.Fill(dt);
            }
            catch (Exception)
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return dt;
        }
        /// <summary>
        /// Updates the current phase of the device's planned cycle through CIC_UP_FASE: the started
        /// flag, the phase number and its start and end times. It uses the same retry loop as
        /// EliminaCiclo: up to 301 attempts, each on a new connection and transaction, about two
        /// seconds apart. It returns true only when one commit succeeds.
        /// </summary>
        public bool AggiornaCiclo(System.Guid idDisp, bool bAvviato, int iFase,
                                System.DateTime dtInizio, DateTime dtFine)
        {
            bool blnReturn = true;
            try
            {
                WTTransaction transaction = null; ;
                int iTentativi = 0;
                bool bRetry = false;
                while (!bRetry && iTentativi <= 300)
                {
                    WTConnection cn = new PeltaDex.WTConnection(_sConn);
                    if (cn.State != System.Data.ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    transaction = cn.BeginTrans();

                    try
                    {
                        #region AGGIORNA LA FASE DEL CICLO PIANIFICATO
                        string strSQL = CIC_UP_FASE;
                        WTCommand myVetCmd = new WTCommand(strSQL, cn, transaction);
                        myVetCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
                        // The bool is stored as a single character: true becomes 'S' and false
                        // becomes 'N'. ChiudiCiclo writes a fixed 'N' to the same parameter.
                        myVetCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, bAvviato?'S':'N');
                        myVetCmd.AddParameter("@DATA_INIZIO_FASE", SqlDbType.DateTime, 8, dtInizio);
                        myVetCmd.AddParameter("@DATA_FINE_FASE", SqlDbType.DateTime, 8, dtFine);
                        myVetCmd.AddParameter("@FASE", SqlDbType.Int, 4, iFase);
                        myVetCmd.ExecuteNonQuery();
                        #endregion

                        transaction.Commit();
                        bRetry = true;
                    }
                    catch (SqlException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (Exception)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    finally
                    {
                        transaction.Dispose();
                        transaction = null;

                        if (cn.State == System.Data.ConnectionState.Open)
                        {
                            cn.Close();
                        }
                        cn.Dispose();
                        cn = null;
                    }

                }
                // False here means all 301 attempts failed. A failed Open or BeginTrans reaches
                // the outer catch instead.
                blnReturn = bRetry;
            }
            catch (Exception)
            {
                blnReturn = false;
            }
            return blnReturn;
        }
        public bool ChiudiCiclo(System.Guid idDisp)
        {
            bool blnReturn = true;
            try
            {
                WTTransaction transaction = null; ;
                int iTentativi = 0;
                bool bRetry = false;
                while (!bRetry && iTentativi <= 300)
                {
                    WTConnection cn = new PeltaDex.WTConnection(_sConn);
                    if (cn.State != System.Data.ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    transaction = cn.BeginTrans();

                    try
                    {
                        #region AGGIORNA LA FASE DEL CICLO PIANIFICATO
                        string strSQL = CIC_CHIUDI_FASE;
                        WTCommand myVetCmd = new WTCommand(strSQL, cn, transaction);
                        myVetCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
                        myVetCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, 'N');
                        myVetCmd.ExecuteNonQuery();
                        #endregion

                        transaction.Commit();
                        bRetry = true;
                    }
                    catch (SqlException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (Exception)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    finally
                    {
                        // Disposed even after a failure; the next pass creates a new transaction
                        // from a new connection.
                        transaction.Dispose();
                        transaction = null;

                        if (cn.State == System.Data.ConnectionState.Open)
                        {
                            cn.Close();
                        }
                        cn.Dispose();
                        cn = null;
                    }

                }
                blnReturn = bRetry;
            }
            catch (Exception)
            {
                blnReturn = false;
            }
            return blnReturn;
        }

        /// <summary>
        /// Returns DataTable.Copy of the MON table in the in-memory DataSet _ds. The caller gets
        /// its own structure and rows, so edits to the copy do not reach _ds. No database access
        /// happens here.
        /// </summary>
        public DataTable ClonaDettagli()
        {
            return _ds.Tables[MON].Copy();
        }

        /// <summary>
        /// Purges device log rows and their detail rows older than a cutoff, choosing the SQL by
        /// the connection kind: SQLite, OLE DB, or SQL Server as the remaining case. Both deletes
        /// run in one transaction with the same 301-attempt retry loop as the other writes. sERRMsg
        /// holds the last failure message, or is empty after a commit. On SQL Server the database
        /// is then shrunk whether or not the purge succeeded; a shrink error is added to sERRMsg
        /// but does not change the returned value.
        /// </summary>
        public bool DeteteLog(System.DateTime dtToDel, out string sERRMsg)
        {
            sERRMsg = string.Empty;
            bool blnReturn = false;
            try
            {
                WTTransaction transaction = null; ;
                int iTentativi = 0;
                bool bRetry = false;
                while (!bRetry && iTentativi <= 300)
                {
                    WTConnection cn = new PeltaDex.WTConnection(_sConn);
                    if (cn.State != System.Data.ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    // Here BeginTrans runs inside the try in each branch, so a failure to start
                    // the transaction is retried too.
                    try
                    {
                        // The connection kind is checked on each attempt; any connection that is
                        // neither SQLite nor OLE DB takes the SQL Server branch.
                        if (cn.isSQLite)
                        {
                            transaction = cn.BeginTrans();

                            // In the SQLite branch, DATA is compared with the Unix time of dtToDel
                            // as a BigInt, so the cutoff is the exact moment passed in. The master
                            // table is cleared in a single statement.
                            string strSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
                            WTCommand cmd = new WTCommand(strSQL, cn, transaction);
                            cmd.AddParameter("@dt", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtToDel));
                            cmd.ExecuteNonQuery();

                            // The detail table is cleared in batches of at most 1000 rows, lowest
                            // ID first. The command runs again while a batch removes a full 1000:
                            // for example, 2500 old rows give batches of 1000, 1000 and 500, and
                            // the loop stops after the 500. All batches stay in the same
                            // transaction.
                            strSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE ID IN (SELECT ID FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt) ORDER BY ID ASC LIMIT 1000)";
                            cmd = new WTCommand(strSQL, cn, transaction);
                            cmd.AddParameter("@dt", SqlDbType.BigInt, 8, Utilities.ToUnixTime(dtToDel));
                            int iRes = cmd.ExecuteNonQuery();
                            while (iRes >= 1000)
                            {
                                iRes = cmd.ExecuteNonQuery();
                            }

                            transaction.Commit();
                            sERRMsg = string.Empty;
                            bRetry = true;
                        }
                        else if (cn.isOleDb)
                        {
                            transaction = cn.BeginTrans();

                            // The OLE DB branch follows the same steps as SQLite, but compares
                            // DATA as a DateTime and limits each batch with TOP 1000 in the
                            // subquery instead of LIMIT.
                            string strSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
                            WTCommand cmd = new WTCommand(strSQL, cn, transaction);
                            cmd.AddParameter("@dt", SqlDbType.DateTime, 8, dtToDel);
                            cmd.ExecuteNonQuery();

                            strSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE ID IN (SELECT TOP 1000 ID FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt) ORDER BY ID ASC)";
                            cmd = new WTCommand(strSQL, cn, transaction);
                            cmd.AddParameter("@dt", SqlDbType.DateTime, 8, dtToDel);
                            int iRes = cmd.ExecuteNonQuery();
                            while (iRes >= 1000)
                            {
                                iRes = cmd.ExecuteNonQuery();
                            }

                            transaction.Commit();
                            sERRMsg = string.Empty;
                            bRetry = true;
                        }
                        else
                        {
                            // A version of 0 or less makes the method return false at once. The
                            // finally still disposes the connection, but there is no retry, and
                            // the shrink below is skipped because the return leaves the whole
                            // method.
                            int iVersione = VersioneSQL();
                            if (iVersione <= 0)
                                return false;

                            transaction = cn.BeginTrans();
                            // The SQL Server cutoff is one day after dtToDel. For dtToDel at
                            // midnight starting the 5th, rows dated before midnight starting the
                            // 6th are deleted, so the whole 5th goes too. The SQLite and OLE DB
                            // branches use dtToDel itself.
                            DateTime dtLimite = dtToDel.AddDays(1);

                            string strSQL = "";
                            // Version 8 gets a single unbounded DELETE; any other version deletes
                            // in batches with DELETE TOP (100000).
                            if (iVersione == 8)
                            {
                                strSQL = "DELETE FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
                            }
                            else
                            {
                                strSQL = "DELETE TOP (100000) FROM LOG_DISPOSITIVI WHERE (DATA < @dt)";
                            }
                            WTCommand cmd = new WTCommand(strSQL, cn, transaction);
                            // The parameter is declared first and then given its value with
                            // SetParameter. The same command object carries the cutoff on each
                            // repeated run.
                            cmd.AddParameter("@dt", SqlDbType.DateTime, 8);
                            cmd.SetParameter("@dt", dtLimite);
                            int iRes = cmd.ExecuteNonQuery();
                            // Repeats while a batch removes a full 100000 rows: 250000 old rows
                            // take batches of 100000, 100000 and 50000. With version 8 the single
                            // delete returns the total count, so a total of 100000 or more runs
                            // the statement once more, and that run finds nothing.
                            while (iRes >= 100000)
                            {
                                iRes = cmd.ExecuteNonQuery();
                            }

                            // The detail table is purged after the master table, with the same
                            // version rule and cutoff and in the same transaction, so a failure
                            // rolls back both.
                            if (iVersione == 8)
                            {
                                strSQL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt)";
                            }
                            else
                            {
                                strSQL = "DELETE TOP (100000) FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (DATA < @dt)";
                            }
                            cmd = new WTCommand(strSQL, cn, transaction);
                            cmd.AddParameter("@dt", SqlDbType.DateTime, 8);
                            cmd.SetParameter("@dt", dtLimite);
                            iRes = cmd.ExecuteNonQuery();
                            while (iRes >= 100000)
                            {
                                iRes = cmd.ExecuteNonQuery();
                            }

                            transaction.Commit();
                            sERRMsg = string.Empty;
                            bRetry = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        // Each failure overwrites sERRMsg, so after the loop it holds only the
                        // last error. For a SqlException the message also includes the server
                        // error number.
                        sERRMsg = "DeleteLog: SqlException err nr "+ex.Number.ToString()+ " - " + ex.Message;
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (DBConcurrencyException dbc)
                    {
                        sERRMsg = "DeleteLog: DBConcurrencyException err "+ dbc.Message;
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        sERRMsg = "DeleteLog: Exception err "+ex.Message;
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    finally
                    {
                        // Guarded because transaction is still null when the failure happened
                        // before BeginTrans in that pass, for example inside VersioneSQL.
                        if (transaction != null)
                            transaction.Dispose();
                        transaction = null;

                        if (cn.State == System.Data.ConnectionState.Open)
                        {
                            cn.Close();
                        }
                        cn.Dispose();
                        cn = null;
                    }

                }
                // Shrink step. It runs after the purge loop whatever the loop's outcome, on its
                // own connection and outside any transaction.
                blnReturn = bRetry;
                /* SHRINKING */
                WTConnection cnSH = new PeltaDex.WTConnection(_sConn);
                try
                {
                    // The connection kind is read before Open, so SQLite and OLE DB connections
                    // are never opened here; the finally below closes only an open connection.
                    if (!cnSH.isSQLite && !cnSH.isOleDb)
                    {
                        // The database name ALNOTIA is fixed in the statement and does not come
                        // from the connection string.
                        cnSH.Open();
                        WTCommand cmdSH = new WTCommand(@"DBCC SHRINKDATABASE (ALNOTIA)", cnSH);
                        cmdSH.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    // A shrink error is appended. After an earlier error it follows ' - ',
                    // otherwise it starts with 'DeleteLog '. blnReturn is not changed, so a
                    // successful purge still returns true.
                    sERRMsg += (sERRMsg != string.Empty ? " - " : "DeleteLog ") + "error on SHRINKDATABASE: err nr "+ex.Message;
                }
                finally
                {
                    if (cnSH.State == System.Data.ConnectionState.Open)
                    {
                        cnSH.Close();
                    }
                    cnSH.Dispose();
                    cnSH = null;
                }
            }
            catch (Exception ex)
            {
                // The same appending rule applies to anything thrown outside the inner handlers,
                // such as a failed Open at the start of an attempt. blnReturn keeps the value it
                // had at that point.
                sERRMsg += (sERRMsg != string.Empty ? " - " : "DeleteLog ") + "Exception err " + ex.Message;
            }
            return blnReturn;
        }
        /// <summary>
        /// Writes the colour and show flag of each row of dt back by ID with UPD_TEMPLATES, all
        /// rows in one transaction. A failure on any row rolls back every row of that attempt, and
        /// the next attempt writes the whole table again, up to 301 attempts. Returns true only
        /// after a commit. An exception outside the retry loop leaves false, since the outer catch
        /// is empty.
        /// </summary>
        public bool SalvaTemplates(DataTable dt)
        {
            bool blnReturn = false;
            try
            {
                WTTransaction transaction = null; ;
                int iTentativi = 0;
                bool bRetry = false;
                while (!bRetry && iTentativi <= 300)
                {
                    WTConnection cn = new PeltaDex.WTConnection(_sConn);
                    if (cn.State != System.Data.ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    transaction = cn.BeginTrans();

                    try
                    {
                        #region SALVA TEMPLATES
                        string strSQL = UPD_TEMPLATES;
                        WTCommand myVetCmd = new WTCommand(strSQL, cn, transaction);
                        // The three parameters are declared once, before the loop; only their
                        // values change for each row.
                        myVetCmd.AddParameter("@ST_COLOR", SqlDbType.Int, 4);
                        myVetCmd.AddParameter("@ST_SHOW", SqlDbType.Bit, 1);
                        myVetCmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                        foreach (DataRow dr in dt.Rows)
                        {
                            // DETT_GR_COLOR must hold a System.Drawing.Color. ToArgb packs it as a
                            // signed 32-bit ARGB value: opaque red becomes 0xFFFF0000, which is
                            // -65536. Any other value type there throws an InvalidCastException,
                            // which counts as a failed attempt.
                            myVetCmd.SetParameter("@ST_COLOR", ((System.Drawing.Color)dr[DETT_GR_COLOR]).ToArgb());
                            // The show flag and ID are passed as they are stored in the row, with
                            // no conversion.
                            myVetCmd.SetParameter("@ST_SHOW", dr[DETT_GR_SHOW]);
                            myVetCmd.SetParameter("@ID", dr["ID"]);
                            myVetCmd.ExecuteNonQuery();
                        }
                        #endregion

                        transaction.Commit();
                        bRetry = true;
                    }
                    catch (SqlException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    catch (Exception)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (iTentativi < 300)
                        {
                            AutoResetEvent evtWait = new AutoResetEvent(false);
                            TimeSpan myTimeOut = new TimeSpan(0, 0, 0, 2, 10);
                            evtWait.WaitOne(myTimeOut, false);
                            iTentativi += 1;
                        }
                        else
                        {
                            iTentativi += 1;
                        }
                    }
                    finally
                    {
                        transaction.Dispose();
                        transaction = null;

                        if (cn.State == System.Data.ConnectionState.Open)
                        {
                            cn.Close();
                        }
                        cn.Dispose();
                        cn = null;
                    }

                }
                blnReturn = bRetry;
            }
            catch
            {
            }
            return blnReturn;
        }
        /// <summary>
        /// Follows the ID_MAX link (isMax true) or the ID_MIN link (isMax false) of the
        /// DISPOSITIVI_CORRENTI_DETTAGLIO row for IDDisp and idDescri to another row of the same
        /// table. Returns that row's ID, show flag, colour and its description in the language
        /// _sLingua. Returns null when nothing matches or anything throws.
        /// </summary>
        public InfoBound GetInfoBound(System.Guid IDDisp, System.Guid idDescri, bool isMax)
        {
            InfoBound ib = new InfoBound();
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }

                string strSQL;
                if (isMax)
                {
                    // WITH(NOLOCK) makes SQL Server read without taking shared locks, so the
                    // values may include changes not yet committed. The alias _1 is the row
                    // selected by device and descri; the unaliased table is the row its ID_MAX
                    // points to.
                    strSQL = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DETTAGLIO_DESCRI.DESCRI,  " +
                                     "DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI " +
                             "FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) " +
                             "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO  AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX " +
                             "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                             "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) " +
                                 "AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO = @IDDISP) " +
                                 "AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI = @IDDESCRI) ";

                }
                else
                {
                    // Identical to the query above, except that the join follows ID_MIN.
                    strSQL = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_SHOW, DISPOSITIVI_CORRENTI_DETTAGLIO.ST_COLOR, DETTAGLIO_DESCRI.DESCRI,  " +
                                     "DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI " +
                             "FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) " +
                             "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO  AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN " +
                             "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                             "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) " +
                                 "AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDISPOSITIVO = @IDDISP) " +
                                 "AND (DISPOSITIVI_CORRENTI_DETTAGLIO_1.IDDESCRI = @IDDESCRI) ";

                }
                WTCommand cmd = new WTCommand(strSQL, cn);
                // A null _sLingua is sent as an empty string, which matches only descriptions
                // whose IDLINGUA is empty.
                cmd.AddParameter("@IDLINGUA", SqlDbType.NVarChar, 50, _sLingua ?? string.Empty);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, IDDisp);
                cmd.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, idDescri);
                System.Data.DataTable dt = new DataTable();
                WTDataAdapter da = new WTDataAdapter(strSQL, cn);
                da.SetSelectCommand(cmd);
                da.Fill(dt);
                // Only the first row is read. With no row the result is null rather than an empty
                // InfoBound.
                if (dt.Rows.Count > 0)
                {
                    // The ID is parsed from its string form into a new Guid.
                    ib.id = new Guid(dt.Rows[0]["ID"].ToString());
                    // A DBNull show flag reads as false and a DBNull colour as 0, so partly filled
                    // rows still produce an InfoBound.
                    ib.show = dt.Rows[0][DETT_GR_SHOW] != System.DBNull.Value && Convert.ToBoolean(dt.Rows[0][DETT_GR_SHOW]);
                    ib.color = dt.Rows[0][DETT_GR_COLOR] == System.DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0][DETT_GR_COLOR]);
                    ib.descri = dt.Rows[0]["DESCRI"].ToString();
                }
                else
                {
                    ib = null;
                }
            }
            catch
            {
                ib = null;
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return ib;
        }
        /// <summary>
        /// Reads IDVAR and VALORE of one detail row by ID with two separate scalar queries on one
        /// connection. Returns IDVAR, or Guid.Empty when no row is found or anything throws. VALORE
        /// comes back through dVal, which stays 999999 in those same cases.
        /// </summary>
        public System.Guid getIDVar(System.Guid idDett, out double dVal)
        {
            System.Guid id = System.Guid.Empty;
            dVal = 999999;
            WTConnection cn = new PeltaDex.WTConnection(_sConn);
            try
            {
                if (cn.State != System.Data.ConnectionState.Open)
                {
                    cn.Open();
                }

                string strSQL;
                strSQL = "SELECT IDVAR FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID=@ID";
                WTCommand cmd = new WTCommand(strSQL, cn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
                // ExecuteScalar gives null when no row matches. A NULL column comes back as DBNull
                // instead, and the cast to Guid then throws into the empty catch, so the second
                // query never runs and dVal keeps its default.
                object oRes = cmd.ExecuteScalar();
                if (oRes != null)
                    id = (Guid)oRes;
                strSQL = "SELECT VALORE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID=@ID";
                cmd = new WTCommand(strSQL, cn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
                // The unboxing cast succeeds only if the provider returns the value as a double; a
                // SQL Server float column maps to double. Any other type throws, which leaves dVal
                // at 999999 with id already set.
                oRes = cmd.ExecuteScalar();
                if (oRes != null)
                    dVal = (double)oRes;
            }
            catch
            {
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return id;
        }
    }
}
