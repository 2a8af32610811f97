/*
 * Keeps one status row per node in NODI_LOG and reads all rows back as a DataTable. AggiornaLog
 * deletes the node's earlier rows and inserts a new one inside a single transaction, so a failure
 * rolls back the delete as well. Each attempt in both methods builds a new connection from the
 * connection string of the DBConnection passed in. Any exception is retried up to 300 more times,
 * with about two seconds between attempts. The methods are static and share no state between
 * calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtNodoLog
    {
        /// <summary>
        /// Column names of NODI_LOG, matching the columns GetLog selects.
        /// </summary>
        public const System.String ID = "IDNODO";
        public const System.String STATO = "STATO";
        private DBConnection _conn;
        private System.Data.DataSet _ds = new System.Data.DataSet();

        public dtNodoLog(DBConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Aggiorna lo stato del nodo inserendo un record nella tabella NODI_LOG
        /// </summary>
        /// <param name="conn">Connessione al database</param>
        /// <param name="IDNodo">Nodo da modificare</param>
        /// <param name="sSTATO">Stato desiderato</param>
        public static bool AggiornaLog(
            DBConnection conn,
            System.Guid IDNodo,
            string sSTATO)
        {
            bool result = false;
            string qryDelete = "DELETE FROM NODI_LOG WHERE IDNODO = @IDNODO";
            string qryInsertLog = "Insert into NODI_LOG (ID, IDNODO, STATO) VALUES (@ID, @IDNODO, @STATO)";
            WTTransaction _trans = null;
            // countTry counts failed attempts, and the loop runs while it is at most 300, so there
            // are at most 301 attempts. In the worst case that is 300 waits of 2.01 s, roughly ten
            // minutes, before returning false.
            int countTry = 0;
            bool bStop = false;
            //tentativi di inserimento fino ad un massimo di 300...
            while ((!bStop) && (countTry <= 300))
            {
                // A new connection per attempt means a connection broken by the previous failure
                // is never reused.
                WTConnection connection_inner = new WTConnection(conn.connectionString);
                if (connection_inner.State != ConnectionState.Open)
                {
                    connection_inner.Open();
                }
                // Open and BeginTrans sit outside the try, so an error there leaves the method
                // instead of being retried.
                _trans = connection_inner.BeginTrans();
                try
                {
                    // Deleting first removes any earlier rows for this node, so after the commit
                    // this call's row is the node's only entry from this call.
                    WTCommand cmd_insert = new WTCommand(qryDelete, connection_inner, _trans);
                    cmd_insert.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    //imposta i parametri
                    cmd_insert.SetParameter("@IDNODO", IDNodo);
                    //esegue la query
                    cmd_insert.ExecuteNonQuery();

                    cmd_insert = new WTCommand(qryInsertLog, connection_inner, _trans);
                    cmd_insert.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                    cmd_insert.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    cmd_insert.AddParameter("@STATO", SqlDbType.VarChar, 1);
                    //imposta i parametri
                    cmd_insert.SetParameter("@ID", System.Guid.NewGuid());
                    cmd_insert.SetParameter("@IDNODO", IDNodo);
                    cmd_insert.SetParameter("@STATO", sSTATO);
                    //esegue la query
                    cmd_insert.ExecuteNonQuery();
                    // The delete and the insert become visible together; if either statement
                    // throws, the catch rolls both back.
                    _trans.Commit();
                    bStop = true;
                    // continue still runs the finally block before the loop condition sees bStop.
                    continue;
                } catch (SqlException) {
                    //si è verificato un errore, annulla la transazione
                    if (_trans != null)
                    {
                        // Rolling back also undoes the delete, so the node keeps its previous row
                        // when the insert fails.
                        _trans.Rollback();
                    }
                    if (countTry < 300)
                    {
                        //attende circa 2 secondi prima di riprovare...
                        AutoResetEvent temp = new AutoResetEvent(false);
                        // 2 seconds and 10 milliseconds; the event is never signaled, so WaitOne
                        // just blocks the thread for the full interval.
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        temp.WaitOne(time, false);
                        temp.Close();
                        countTry++;
                    }
                    else
                    {
                        // On the last allowed attempt (countTry 300) there is no wait; moving to
                        // 301 ends the loop, and the method returns false.
                        countTry++;
                        continue;
                    }
                    continue;
                }
                catch (DBConcurrencyException)
                {
                    // This handler and the next repeat the same rollback and wait. Because the
                    // last one catches Exception, every error from the commands is retried.
                    if (_trans != null)
                    {
                        _trans.Rollback();
                    }
                    if (countTry < 300)
                    {
                        AutoResetEvent temp = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        temp.WaitOne(time, false);
                        temp.Close();
                        countTry++;
                    }
                    else
                    {
                        countTry++;
                        continue;
                    }
                    continue;
                }
                catch (Exception)
                {
                    if (_trans != null)
                    {
                        _trans.Rollback();
                    }
                    if (countTry < 300)
                    {
                        AutoResetEvent temp = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        temp.WaitOne(time, false);
                        temp.Close();
                        countTry++;
                    }
                    else
                    {
                        countTry++;
                        continue;
                    }
                    continue;
                }
                finally
                {
                    // Runs after success and after every caught failure, so each attempt releases
                    // its transaction and connection before the next one starts.
                    _trans.Dispose();
                    _trans = null;
                    if (connection_inner.State == ConnectionState.Open)
                    {
                        connection_inner.Close();
                    }
                    connection_inner.Dispose();
                    connection_inner = null;
                }
            }
            // True only if a commit succeeded.
            result = bStop;
            return result;
        }

        /// <summary>
        /// Restituisce tutti i record della tabella NODI_LOG
        /// </summary>
        /// <param name="conn">Connessione al database</param>
        /// <returns>Restiuisce un DataTable con i risultati della query</returns>
        public static DataTable GetLog(
            DBConnection conn)
        {
            // WITH(NOLOCK) takes no shared locks, so the query does not wait on AggiornaLog's open
            // transactions but may return rows they have not committed yet.
            string qryString = @"SELECT IDNODO, STATO FROM NODI_LOG WITH(NOLOCK) ";

            DataTable dt = new DataTable();
            bool bStop = false;
            int countTry = 0;
            //tenta fino a quando non riesce
            while ((!bStop) && (countTry <= 300))
            {
                WTConnection connection_inner = null;
                try
                {
                    connection_inner = new WTConnection(conn.connectionString);
                    if (connection_inner.State != ConnectionState.Open)
                    {
                        connection_inner.Open();
                    }
                    if (connection_inner.State == ConnectionState.Broken)
                    {
                        connection_inner.Close();
                        connection_inner.Open();
                    }

                    WTDataAdapter sda = new WTDataAdapter(qryString, connection_inner);
                    try
                    {
                        // dt is null after a failed fill, so the next attempt starts from a fresh
                        // table instead of one holding partial rows.
                        if (dt == null)
                        {
                            dt = new DataTable();
                        }
                        sda.Fill(dt);
                        bStop = true;
                        continue;
                    } catch {
                        // Rethrowing hands the failure to the outer catch, which waits and counts
                        // the attempt.
                        dt = null;
                        throw;
                    }
                    finally
                    {
                        sda.Dispose();
                        sda = null;
                    }
                }
                catch (Exception)
                {
                    // Same limit as AggiornaLog: at most 301 attempts.
                    if (countTry < 300)
                    {
                        //attende circa 2 secondi prima di riprovare...
                        AutoResetEvent temp = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        temp.WaitOne(time, false);
                        temp.Close();
                        countTry++;
                    }
                    else
                    {
                        countTry++;
                    }
                }
                finally
                {
                    if (connection_inner != null)
                    {
                        if (connection_inner.State == ConnectionState.Open)
                        {
                            connection_inner.Close();
                        }
                        connection_inner.Dispose();
                        connection_inner = null;
                    }
                }
            }
            // After a success this is the filled table. If every attempt failed, it is null.
            return bStop ? dt : null;
        }
    }
}
