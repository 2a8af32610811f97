/*
 * Queues, deletes and reads pending text commands in the COMANDI_IN_ATTESA table through the
 * WTConnection, WTTransaction, WTCommand and WTDataAdapter wrappers. AddCommand inserts one row
 * for a given node, AddCommandAll inserts one row for every NODI_CLIENT node except the given one,
 * RemoveCommand deletes matching rows and GetCommand reads a node's rows into a DataView. The
 * three writers follow one pattern: each attempt opens a fresh connection and transaction, commits
 * on success, and on any caught exception rolls back, waits about two seconds and tries again, up
 * to 301 attempts. All methods are static and share no state, so they can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using DBLibrary.Connessione;

namespace DBLibrary.Dati {
    /// <summary>
    /// modulo per l'accesso alla tabella COMANDI_IN_ATTESA
    /// </summary>
    public class dtComandiAttesa {
        /// <summary>
        /// colonne della tabella dei comandi in attesa
        /// </summary>
        public const string CMD_IDNODO = "IDNODO";
        public const string CMD_IDDISPOSITIVO = "IDDISPOSITIVO";
        public const string CMD_IDCOMANDO = "IDCOMANDO";
        public const string CMD_STRINGA = "STRINGA";
        /// <summary>
        /// DATA and UTENTE never come from callers: the inserts below fill them with GETDATE() and
        /// the fixed text 'AlnoTia', and the SQL in this class does not use these column constants.
        /// </summary>
        public const string CMD_DATA = "DATA";
        public const string CMD_UTENTE = "UTENTE";
        /// <summary>
        /// tipi di comandi riconosciuti
        /// </summary>
        public class dtTipoComandi {
            /// <summary>
            /// richiesta di aggiornamento tabelle dispositivi
            /// </summary>
            public const string CMD_TPC_UPDATE = "TPC_UP";
            /// <summary>
            /// richiesta restart nodo
            /// </summary>
            public const string CMD_NODE_RESTART = "NODE_RES";
            /// <summary>
            /// ccomando TN qualsiasi
            /// </summary>
            public const string CMD_COMMAND = "CMD";
            /// <summary>
            /// richiesta update sinottico
            /// </summary>
            public const string CMD_SINOTTICO_UPDATE = "SYNOPTIC_UP";
        }

        /// <summary>
        /// aggiunge il comando a tutti i client di rete
        /// </summary>
        /// <param name="sconn"></param>
        /// <param name="idNodo"></param>
        /// <param name="sCommand"></param>
        /// <returns></returns>
        public static bool AddCommandAll(String sconn, Guid idNodo, String sCommand) {
            // bTryAgain turns true only after a commit; it both ends the loop and becomes the
            // return value, so false means every attempt failed.
            Boolean bRet = false;
            PeltaDex.WTTransaction tran = null;
            int nTry = 0;
            Boolean bTryAgain = false;

            // nTry runs from 0 to 300 inclusive, allowing 301 attempts; 300 failures each wait
            // 2.01 s, about 603 s in all, which is the ten minutes noted here, and the last
            // failure only increments nTry to 301 to leave the loop.
            while (!bTryAgain && nTry <= 300) {// 10 minuti
                                               //creazione connessione
                WTConnection conn = new WTConnection(sconn);
                // A new connection is built on every attempt, so one that failed in an earlier try
                // is not reused. Open and BeginTrans sit outside the try, so an exception from
                // them leaves the method instead of being retried.
                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                //begin transaction... Before Execute
                tran = conn.BeginTrans();

                try {
                    //accesso al database mssql
                    String sSqlCmd = "INSERT INTO COMANDI_IN_ATTESA ([IDRICHIESTA],[NRSTRINGA],[IDNODO],[IDDISPOSITIVO],[STRINGA],[COMANDO_CODICE],[COMANDO_TIPO],[DATA],[UTENTE]) " +
                                     "SELECT NewID(), 0, IDNODO, '" + Guid.Empty.ToString() +
                                     "', @STRINGA, 'TN', '0', " +
                                     "GETDATE(), 'AlnoTia' FROM NODI_CLIENT WHERE (IDNODO!=@IDNODO) ";
                    // INSERT ... SELECT writes one row per NODI_CLIENT node other than idNodo,
                    // each with its own NewID(), NRSTRINGA 0, the Guid.Empty text as device id,
                    // code 'TN' and type '0'; with three client nodes of which one is idNodo, two
                    // rows are queued. If no other node exists, zero rows are inserted and the
                    // call still returns true.
                    WTCommand cmd = new WTCommand(sSqlCmd, conn, tran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    cmd.SetParameter("@IDNODO", idNodo);
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000);
                    // A null command is stored as an empty string instead of being passed as null.
                    cmd.SetParameter("@STRINGA", sCommand ?? String.Empty);
                    cmd.ExecuteNonQuery();
                    // The commit makes all per-node rows visible together; a failure before it
                    // leaves none of them in the table.
                    tran.Commit();
                    bTryAgain = true;

                }
                catch (SqlException sqlExc) {
                    // Every failure rolls back before waiting, so the next attempt starts with no
                    // partial insert left behind.
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        // The event is never signalled, so WaitOne simply blocks this thread for
                        // the full 2 s 10 ms before the next attempt.
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        // On the last allowed attempt (nTry 300) there is no wait; the increment
                        // to 301 ends the loop.
                        nTry++;
                    }

                }
                catch (DBConcurrencyException DBConcurExc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }

                }
                catch (Exception exc) {
                    if (tran != null) {
                        tran.Rollback();
                    }

                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }
                }
                finally {
                    // Runs after both commit and rollback: this attempt's transaction and
                    // connection are released before the next pass creates new ones.
                    tran.Dispose();
                    tran = null;

                    if (conn.State == System.Data.ConnectionState.Open) {
                        conn.Close();
                    }

                    conn.Dispose();
                    conn = null;
                }
            }

            bRet = bTryAgain;
            return bRet;
        }

        /// <summary>
        /// aggiunta di un comando nella tabella dei comandi pendenti (DB TN)
        /// </summary>
        /// <param name="sconn">stringa connessione a DB TN</param>
        /// <param name="idNodo">IDDB nodo sul cuali impostare il comando</param>
        /// <param name="sCommand">comando da impostare </param>
        /// <returns>true se OK</returns>
        public static bool AddCommand(String sconn, Guid idNodo, String sCommand) {
            // Same retry scheme as AddCommandAll: up to 301 attempts, 2.01 s apart, true only
            // after a commit.
            Boolean bRet = false;
            PeltaDex.WTTransaction tran = null;
            int nTry = 0;
            Boolean bTryAgain = false;

            while (!bTryAgain && nTry <= 300) {// 10 minuti
                //creazione connessione
                WTConnection conn = new WTConnection(sconn);
                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                //begin transaction... Before Execute
                tran = conn.BeginTrans();

                try {
                    //accesso al database mssql
                    String sSqlCmd = "INSERT INTO COMANDI_IN_ATTESA ([IDRICHIESTA],[NRSTRINGA],[IDNODO],[IDDISPOSITIVO],[STRINGA],[COMANDO_CODICE],[COMANDO_TIPO],[DATA],[UTENTE]) " +
                                     "VALUES( NewID(), 0, @IDNODO, '" + Guid.Empty.ToString() +
                                     "', @STRINGA, 'TN', '0', " +
                                     "GETDATE(), 'AlnoTia' ) ";
                    // VALUES inserts exactly one row for idNodo, with the same fixed NRSTRINGA,
                    // device id, code, type, date and user as AddCommandAll; the node id is not
                    // checked against NODI_CLIENT.
                    WTCommand cmd = new WTCommand(sSqlCmd, conn, tran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000, sCommand);
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                    // Reached only when ExecuteNonQuery and Commit both succeed.
                    bTryAgain = true;

                }
                catch (SqlException sqlExc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }

                }
                catch (DBConcurrencyException DBConcurExc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }

                }
                catch (Exception exc) {
                    if (tran != null) {
                        tran.Rollback();
                    }

                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }
                }
                finally {
                    // Per-attempt cleanup, as in AddCommandAll: the transaction is disposed and
                    // the connection closed and disposed whether the attempt committed or rolled
                    // back.
                    tran.Dispose();
                    tran = null;

                    if (conn.State == System.Data.ConnectionState.Open) {
                        conn.Close();
                    }

                    conn.Dispose();
                    conn = null;
                }
            }

            bRet = bTryAgain;
            return bRet;

        }

        /// <summary>
        /// rimuove una richiesta dal DB dei comandi in attesa
        ///  // attenzione... si basa sul fato che il comando siua univoco per il nodo e per il codice comando
        /// </summary>
        /// <param name="sconn">stringa connessione al database</param>
        /// <param name="idNodo">id DB nodo di rete</param>
        /// <param name="sCommand">comando TN stile testo</param>
        /// <returns></returns>
        public static bool RemoveCommand(String sconn, Guid idNodo, String sCommand) {
            Boolean bRet = false;
            PeltaDex.WTTransaction tran = null;
            int nTry = 0;
            Boolean bTryAgain = false;

            // Retried like the insert methods, so a delete that keeps failing is repeated for
            // about ten minutes before false is returned.
            while (!bTryAgain && nTry <= 300) {// 10 minuti
                                               //creazione connessione
                WTConnection conn = new WTConnection(sconn);
                if (conn.State != System.Data.ConnectionState.Open) {
                    conn.Open();
                }
                //begin transaction... Before Execute
                tran = conn.BeginTrans();

                try {
                    //accesso al database mssql
                    String sSqlCmd = "DELETE FROM COMANDI_IN_ATTESA WHERE (IDNODO = @IDNODO) AND (STRINGA=@STRINGA) AND (COMANDO_CODICE = @TNCMD)";

                    // Rows must match the node, the exact command text and code 'TN'; every
                    // matching row is deleted, so duplicate queued commands all go at once.
                    // Matching no row is not an error and still returns true.
                    WTCommand cmd = new WTCommand(sSqlCmd, conn, tran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    cmd.SetParameter("@IDNODO", idNodo);
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000);
                    cmd.SetParameter("@STRINGA", sCommand);
                    cmd.AddParameter("@TNCMD", SqlDbType.VarChar, 10);
                    cmd.SetParameter("@TNCMD", "TN");
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                    // Set after commit even when zero rows were deleted, so true does not prove a
                    // command was pending.
                    bTryAgain = true;
                }
                catch (SqlException sqlExc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }
                }
                catch (DBConcurrencyException DBConcurExc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }

                }
                catch (Exception exc) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    // As in the other handlers, a wait happens only while more attempts remain.
                    if (nTry < 300) {
                        AutoResetEvent ev = new AutoResetEvent(false);
                        TimeSpan time = new TimeSpan(0, 0, 0, 2, 10);
                        ev.WaitOne(time, false);// 2 secondi 10 ms
                        ev.Close();
                        nTry++;
                    }
                    else {
                        nTry++;
                    }
                }
                finally {
                    tran.Dispose();
                    tran = null;

                    if (conn.State == System.Data.ConnectionState.Open) {
                        conn.Close();
                    }

                    conn.Dispose();
                    conn = null;
                }
            }
            // bTryAgain is false here only after all 301 attempts failed.
            bRet = bTryAgain;
            return bRet;
        }

        /// <summary>
        /// metodo per la richiesta comandi in attesa
        /// </summary>
        /// <param name="sconn">stringa connessione al database</param>
        /// <param name="idNodo">id DB nodo di rete</param>
        /// <returns>vista dei comandi in attesa, null in caso di errore</returns>
        public static DataView GetCommand(String sconn, Guid idNodo) {

            // A single attempt with no retry: any failure in opening, parameter setup or filling
            // is caught and reported as a null return.
            DataTable dtComandi = new DataTable();
            //creazione connessione
            WTConnection conn = new WTConnection(sconn);
            try {
                //accesso al database mssql
                String sSqlCmd = "SELECT * FROM COMANDI_IN_ATTESA WHERE (IDNODO = @IDNODO) AND (COMANDO_CODICE = @TNCMD)";
                //apertura connessione
                if (conn.State != System.Data.ConnectionState.Open) {
                    // Unlike the writers, Open is inside the try, so a connection failure here
                    // also yields null instead of an exception.
                    conn.Open();
                }
                WTDataAdapter da = new WTDataAdapter(sSqlCmd, conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                da.AddSelectParameter("@TNCMD", SqlDbType.VarChar, "TN");
                // Fill loads every column of the node's 'TN' rows; a node with no pending commands
                // gives an empty table, later returned as an empty view rather than null.
                da.Fill(dtComandi);
                //disposizione dell'adattatore dati
                da.Dispose();
            }
            catch {
                // The partly filled table is discarded so that callers can tell failure (null)
                // from no commands (empty view).
                dtComandi.Dispose();
                dtComandi = null;
            }
            finally {
                if (conn != null && conn.State == ConnectionState.Open) {
                    conn.Close();
                }
            }

            if (dtComandi != null) {
                // Empty filter and sort strings with CurrentRows expose all filled rows in the
                // order Fill added them.
                DataView dv = new DataView(dtComandi, "", "", System.Data.DataViewRowState.CurrentRows);
                return dv;
            }
            return null;
        }
    }
}
