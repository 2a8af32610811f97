/*
 * Keeps one status row per node in the NODI_LOG table and reads all the rows back as a DataTable.
 * AggiornaLog deletes the node's earlier rows and inserts a new one inside a single transaction,
 * so a failure undoes the delete as well. On each attempt, both static methods build a new
 * connection from the connection string of the DBConnection passed in. They retry failures up to
 * 300 more times, waiting about two seconds between attempts, and share no state between calls.
 */
using DBLibrary.Connessione;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PeltaDex;

namespace DBLibrary.Dati
{
    public class dtNodoLog
    {
        /// <summary>
        /// These constants hold column names of NODI_LOG that GetLog selects.
        /// </summary>
        public const string ID = "IDNODO";
        public const string STATO = "STATO";
        DBConnection _conn = null;
        DataSet _ds = new DataSet();

        /// <summary>
        /// Costruttore con parametri
        /// </summary>
        public dtNodoLog(DBConnection conn)
        {
            this._conn = conn;
        }

        /// <summary>
        /// utilizzato per salvare sul DB un log della lettura delle RTU
        /// che poi sarà preso dai vari server per sapere se il nodo abbia degli errori in lettura
        /// nella tabella NODI_LOG viene scritto lo stato dell'ultimo messaggio ricevuto dal nodo
        /// </summary>
        public static bool AggiornaLog(DBConnection conn, Guid IDNodo, string sSTATO)
        {
            bool bRes = false;
            string sComDs = "DELETE FROM NODI_LOG WHERE IDNODO = @IDNODO";
            string sComIs = "Insert into NODI_LOG (ID, IDNODO, STATO) VALUES (@ID, @IDNODO, @STATO)";

            WTTransaction transaction = null; /*transazione*/
            int numTry = 0;
            bool bFine = false;
            // numTry counts failed attempts, and the loop runs while it is at most 300, so there
            // are at most 301 attempts. In the worst case that is 300 waits of 2.01 s, roughly ten
            // minutes, before returning false.
            while (!bFine && (numTry <= 300))
            {

                // A new connection on every attempt means a connection broken by the previous
                // failure is never reused.
                WTConnection newConn = new WTConnection(conn.connectionString);
                if (newConn.State != ConnectionState.Open)
                {
                    // Open and the BeginTrans call below sit outside the try, so an error there
                    // leaves the method instead of being retried.
                    newConn.Open();
                }
                //si effettua la transazione
                transaction = newConn.BeginTrans();

                try
                {
                    // Deleting first removes any earlier rows for this node, so after the commit
                    // the row inserted below is the node's only entry.
                    WTCommand command = new WTCommand(sComDs, newConn, transaction);
                    command.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    command.SetParameter("@IDNODO", IDNodo);
                    command.ExecuteNonQuery();

                    command = new WTCommand(sComIs, newConn, transaction);
                    command.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                    command.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    // STATO is sent as a one-character VarChar.
                    command.AddParameter("@STATO", SqlDbType.VarChar, 1);
                    command.SetParameter("@ID", Guid.NewGuid());
                    command.SetParameter("@IDNODO", IDNodo);
                    command.SetParameter("@STATO", sSTATO);
                    command.ExecuteNonQuery();
                    // The delete and the insert become visible together. If either statement
                    // throws, a catch rolls both back.
                    transaction.Commit();
                    bFine = true;
                }
                catch (SqlException)
                {
                    if (transaction != null)
                    {
                        // Rolling back also undoes the delete, so the node keeps its previous row
                        // when the insert fails.
                        transaction.Rollback();
                    }

                    if (numTry < 300)
                    {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        // This is 2 seconds and 10 milliseconds. The event is never signaled, so
                        // WaitOne just blocks the thread for the full interval.
                        TimeSpan to = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(to, false);
                        numTry++;
                    }
                    else
                    {
                        // At numTry 300 there is no wait. Moving to 301 ends the loop, and the
                        // method returns false.
                        numTry++;
                    }
                }
                catch (DBConcurrencyException)
                {
                    // This handler and the next repeat the same rollback and wait. Because the
                    // last one catches Exception, every error from the commands is retried.
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }

                    if (numTry < 300)
                    {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan to = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(to, false);
                        numTry++;
                    }
                    else
                    {
                        numTry++;
                    }
                }
                catch (Exception)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }

                    if (numTry < 300)
                    {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan to = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(to, false);
                        numTry++;
                    }
                    else
                    {
                        numTry++;
                    }
                }
                finally
                {
                    // Runs after success and after every caught failure, so each attempt releases
                    // its transaction and connection before the next one starts.
                    transaction.Dispose();
                    transaction = null;

                    if (newConn.State == ConnectionState.Open)
                    {
                        newConn.Close();
                    }

                    newConn.Dispose();
                    newConn = null;
                }
            }

            // True only if a commit succeeded.
            bRes = bFine;
            return bRes;
        }

        public static DataTable GetLog(DBConnection conn)
        {
            // WITH(NOLOCK) takes no shared locks, so the query does not wait on open AggiornaLog
            // transactions but may return rows they have not committed.
            string strQuery = "SELECT IDNODO, STATO FROM NODI_LOG WITH(NOLOCK) ";

            DataTable tableFill = new DataTable();
            bool bFine = false;
            int numTry = 0;
            while (!bFine && (numTry <= 300))
            {
                WTConnection newConn = null;
                try
                {
                    newConn = new WTConnection(conn.connectionString);
                    if (newConn.State != ConnectionState.Open)
                    {
                        newConn.Open();
                    }

                    if(newConn.State == ConnectionState.Broken)
                    {
                        newConn.Close();
                        newConn.Open();
                    }

                    WTDataAdapter adapter = new WTDataAdapter(strQuery, newConn);
                    try
                    {
                        adapter.Fill(tableFill);
                        bFine = true;
                    }
                    catch
                    {
                        // Replacing the table drops any partial rows, so the next Fill does not
                        // append to them. Rethrowing hands the failure to the outer catch, which
                        // waits and counts the attempt.
                        tableFill = new DataTable();
                        throw;
                    }
                    finally
                    {
                        adapter.Dispose();
                        adapter = null;
                    }
                }
                catch (Exception)
                {
                    // Same limit as AggiornaLog: at most 301 attempts.
                    if (numTry < 300)
                    {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan to = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(to, false);
                        numTry++;
                    }
                    else
                    {
                        numTry++;
                    }
                }
                
                finally
                {
                    if (newConn != null)
                    {
                        if (newConn.State == ConnectionState.Open)
                        {
                            newConn.Close();
                        }

                        newConn.Dispose();
                        newConn = null;
                    }
                }
            }
            // If every attempt failed, this is an empty table, which callers cannot tell apart
            // from a NODI_LOG with no rows.
            return tableFill;
        }
    }
}
