/*
 * Queues, removes and lists pending text commands for nodes in the COMANDI_IN_ATTESA table, all
 * under command code 'TN'. The three write methods share one pattern: each attempt opens a fresh
 * connection, begins a transaction, runs one statement and commits, and the finally block closes
 * everything. Any exception inside that block rolls back, waits about two seconds and tries again,
 * so a caller can block for roughly ten minutes before getting false. GetCommand reads back the
 * rows the two insert methods write, and RemoveCommand deletes them by node and text, so the
 * command text must match exactly across these calls.
 */
using System;
using System.Data;
using DBLibrary.Connessione;
using PeltaDex;
using System.Data.SqlClient;
using System.Threading;

namespace DBLibrary.Dati
{
    /// <summary>
    /// All members are static, and each call builds its own connection from the connection string,
    /// so no state is shared between calls.
    /// </summary>
    public class dtComandiAttesa
    {
        /// <summary>
        /// Column-name strings: IDNODO, IDDISPOSITIVO, STRINGA, DATA and UTENTE name columns the
        /// inserts below fill, but the methods here write the column names literally instead of
        /// using these constants.
        /// </summary>
        public const string CMD_IDNODO = "IDNODO";
        public const string CMD_IDDISPOSITIVO = "IDDISPOSITIVO";
        public const string CMD_IDCOMANDO= "IDCOMANDO";
        public const string CMD_STRINGA = "STRINGA";
        public const string CMD_DATA = "DATA";
        public const string CMD_UTENTE = "UTENTE";
        

        /// <summary>
        /// Command-kind codes for callers; the methods in this class do not write them, and store
        /// 'TN' in COMANDO_CODICE and '0' in COMANDO_TIPO instead.
        /// </summary>
        public class dtTipoComandi
        {
            public const string CMD_TPC_UPDATE = "TPC_UP";
            public const string CMD_NODE_RESTART = "NODE_RES";
            public const string CMD_COMMAND = "CMD";
            public const string CMD_SINOTTICO_UPDATE = "SYNOPTIC_UP";

        }

        /// <summary>
        /// AddCommandAll
        ///  Imposta il passato comando a tutti i nodi eccetto il "nodo/PC" che ha generato l'azione.
        ///  -> E' usato specialmente per i sinottici.
        /// </summary>
        public static bool AddCommandAll(String sconn, Guid idNodo, String sCommand)
        {
            // bExe becomes true only after a commit; the loop runs while it is false and iRetry is
            // at most 300, so there are at most 301 attempts (iRetry 0 through 300).
            bool bRet = false;
            WTTransaction SqlTran = null;
            int iRetry = 0;
            bool bExe = false;

            // Worst case: failures with iRetry 0 to 299 each wait 2.01 s, about 603 s in total,
            // and the final failure skips the wait, pushes iRetry to 301 and ends the loop with
            // false.
            while (!bExe && iRetry <= 300)
            {
                // Open and BeginTrans run outside the try, so an exception from either is not
                // retried and leaves the method directly.
                WTConnection conn = new WTConnection(sconn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                SqlTran = conn.BeginTrans();

                try
                {
                    // INSERT ... SELECT writes one row per NODI_CLIENT node whose IDNODO differs
                    // from idNodo, each with its own NewID() request id, NRSTRINGA 0, a fixed
                    // device id, code 'TN', type '0', server time and a fixed user string.
                    // Example: nodes A, B, C with idNodo = B insert two rows, for A and C; an
                    // idNodo not in the table reaches every node, and with no other node nothing
                    // is inserted but the method still commits and returns true.
                    string cmdTxt = "INSERT INTO COMANDI_IN_ATTESA ([IDRICHIESTA],[NRSTRINGA],[IDNODO],[IDDISPOSITIVO],[STRINGA],[COMANDO_CODICE],[COMANDO_TIPO],[DATA],[UTENTE])"
                                        + " SELECT NewID(), 0, IDNODO, '" + Guid.Empty.ToString() + "', @STRINGA, 'TN', '0', GETDATE(), 'AlnoTia'"
                                        + " FROM NODI_CLIENT WHERE (IDNODO!=@IDNODO) ";

                    WTCommand cmd = new WTCommand(cmdTxt, conn, SqlTran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    cmd.SetParameter("@IDNODO", idNodo);
                    // A null command is stored as String.Empty here, while AddCommand passes
                    // sCommand through unchanged.
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000, sCommand ?? String.Empty);
                    cmd.ExecuteNonQuery();

                    // Commit comes before bExe is set, so a failing Commit lands in a catch and
                    // the whole attempt is repeated.
                    SqlTran.Commit();
                    bExe = true;
                }
                catch (SqlException)
                {
                    // All three handlers do the same thing: roll back, then wait and count the
                    // attempt while iRetry is below 300; the last failure only counts it.
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        // The event is never signalled, so WaitOne always runs to its 2 s 10 ms
                        // timeout and serves as a pause before the next attempt.
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (DBConcurrencyException)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (Exception)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                finally
                {
                    // Runs after success and failure alike, so each attempt releases its
                    // transaction and connection before the loop decides whether to go again.
                    SqlTran.Dispose();
                    SqlTran = null;

                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            bRet = bExe;
            return bRet;
        }

        /// <summary>
        /// AddCommand
        ///  Imposta al passato nodo il comando sCommand
        /// </summary>
        public static bool AddCommand(String sconn, Guid idNodo, String sCommand)
        {
            // Same retry loop as AddCommandAll: up to 301 attempts, with a 2.01 s pause after each
            // of the first 300 failures.
            bool bRet = false;
            WTTransaction SqlTran = null;
            int iRetry = 0;
            bool bExe = false;

            while (!bExe && iRetry <= 300)
            {
                WTConnection conn = new WTConnection(sconn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                SqlTran = conn.BeginTrans();

                try
                {
                    // Inserts one row for idNodo with the same fixed values as AddCommandAll; each
                    // call adds a new row with its own NewID() request id.
                    string cmdTxt = "INSERT INTO COMANDI_IN_ATTESA ([IDRICHIESTA],[NRSTRINGA],[IDNODO],[IDDISPOSITIVO],[STRINGA],[COMANDO_CODICE],[COMANDO_TIPO],[DATA],[UTENTE])"
                                        + " VALUES( NewID(), 0, @IDNODO, '" + Guid.Empty.ToString() + "', @STRINGA, 'TN', '0', GETDATE(), 'AlnoTia' ) ";

                    WTCommand cmd = new WTCommand(cmdTxt, conn, SqlTran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                    // The parameter is declared with size 8000, so the command text sent is limited
                    // to that length.
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000, sCommand);
                    cmd.ExecuteNonQuery();
                    SqlTran.Commit();
                    bExe = true;
                }
                catch (SqlException)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (DBConcurrencyException)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (Exception)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                finally
                {
                    SqlTran.Dispose();
                    SqlTran = null;

                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            bRet = bExe;
            return bRet;
        }

        /// <summary>
        /// RemoveCommand
        ///  Cancella il comando specificato per quel nodo. Utilizzato nella modalità multiutenza.
        /// </summary>
        public static bool RemoveCommand(String sconn, Guid idNodo, String sCommand)
        {
            // Same retry loop as the inserts; a DELETE that matches no rows still commits and
            // returns true, so the result only reports that the statement ran.
            bool bRet = false;
            WTTransaction SqlTran = null;
            int iRetry = 0;
            bool bExe = false;

            while (!bExe && iRetry <= 300)
            {
                WTConnection conn = new WTConnection(sconn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                SqlTran = conn.BeginTrans();

                try
                {
                    // Deletes every row for the node whose text equals sCommand and whose code is
                    // 'TN', the code both insert methods write; a command queued twice loses both
                    // rows.
                    string cmdTxt = "DELETE FROM COMANDI_IN_ATTESA WHERE (IDNODO = @IDNODO) AND (STRINGA=@STRINGA) AND (COMANDO_CODICE = @TNCMD)";
                    WTCommand cmd = new WTCommand(cmdTxt, conn, SqlTran);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                    cmd.SetParameter("@IDNODO", idNodo);
                    // The match is made on the value as it arrives in a VarChar(8000) parameter.
                    cmd.AddParameter("@STRINGA", SqlDbType.VarChar, 8000);
                    cmd.SetParameter("@STRINGA", sCommand);
                    cmd.AddParameter("@TNCMD", SqlDbType.VarChar, 10);
                    cmd.SetParameter("@TNCMD", "TN");
                    cmd.ExecuteNonQuery();
                    
                    SqlTran.Commit();
                    bExe = true;
                }
                catch (SqlException)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (DBConcurrencyException)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                catch (Exception)
                {
                    if (SqlTran != null)
                        SqlTran.Rollback();
                    if (iRetry < 300)
                    {
                        AutoResetEvent ars = new AutoResetEvent(false);
                        TimeSpan t = new TimeSpan(0, 0, 0, 2, 10);
                        ars.WaitOne(t, false);
                        ars.Close();
                        iRetry++;
                    }
                    else
                    {
                        iRetry++;
                    }
                }
                finally
                {
                    SqlTran.Dispose();
                    SqlTran = null;

                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            bRet = bExe;
            return bRet;
        }

        /// <summary>
        /// GetCommand
        ///  restituisce l'elenco dei comandi per quel nodo. Utilizzato nella modalità multiutenza.
        /// </summary>
        public static DataView GetCommand(String sconn, Guid idNodo)
        {
            // There is no retry and no transaction here: one read, and any exception, including
            // one from Open, makes the method return null.
            DataTable dt = new DataTable();
            WTConnection conn = new WTConnection(sconn);
            try
            {
                // Selects all columns of the node's 'TN' rows; with no ORDER BY, row order is
                // whatever the server returns.
                string cmdTxt = "SELECT * FROM COMANDI_IN_ATTESA WHERE (IDNODO = @IDNODO) AND (COMANDO_CODICE = @TNCMD)";
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                WTDataAdapter da = new WTDataAdapter(cmdTxt, conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                da.AddSelectParameter("@TNCMD", SqlDbType.VarChar, "TN");
                da.Fill(dt);
                da.Dispose();
            }
            catch
            {
                // On failure the partial table is discarded, so callers must tell null (read
                // failed) apart from an empty view (no commands).
                dt.Dispose();
                dt = null;
            }
            finally
            {
                // Closes the connection on success and failure alike.
                if (conn != null)
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
            }
            if (dt != null)
            {
                // An empty filter and sort with CurrentRows show every loaded row, in table order.
                DataView dw = new DataView(dt, "", "", DataViewRowState.CurrentRows);
                return dw;
            }
            else return null;
        }

    }
}
