/*
 * Loads the mail settings table MAIL_INFO and the recipient table MAIL_DESTINATARI into one
 * DataSet, lets callers edit it, and writes the edits back. Load opens a fresh connection, empties
 * and refills the INFO and DESTI tables, and builds one adapter per table with parameterised
 * insert, update and delete commands, keeping the adapters in fields. Save pushes both tables'
 * changes inside one transaction on a new connection and retries on SQL and concurrency errors.
 * Undo discards pending edits. Load must build the adapters before Save can do any work.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using DBLibrary.Connessione;
using PeltaDex;


namespace DBLibrary.Dati
{
    /// <summary>
    /// Holds one DataSet shared by Load, Save, Undo and the Dati property, so edits made through
    /// Dati are the ones Save writes and Undo reverts.
    /// </summary>
    public class dtInfoMail
    {
        #region STORED

        
        /// <summary>
        /// Reads every row and column of MAIL_INFO; the adapter built from it fills the table named
        /// TAB_INFO.
        /// </summary>
        private const string SEL = "SELECT * FROM MAIL_INFO ";
        /// <summary>
        /// Each @ name here must match a parameter that Load adds to the insert command, because
        /// SQL Server rejects a statement that references an undeclared parameter.
        /// </summary>
        private const string INS = "INSERT INTO MAIL_INFO (IDMail, Mittente, Path_Log, ServerName, Aut, Usr, Pwd, IDNODO_SERVER, Porta, SSLEnable) VALUES (@IDMail, @Mittente, @Path_Log, @ServerName, @Aut, @Usr, @Pwd, @IDNODO_SERVER, @Porta, @SSLEnable)";
        /// <summary>
        /// Updates by IDMail, which is not in the SET list, so this statement never changes the key
        /// of a mail row.
        /// </summary>
        private const string UPD = "UPDATE MAIL_INFO SET Mittente=@Mittente, Path_Log=@Path_Log, ServerName=@ServerName, Aut=@Aut, Usr=@Usr, Pwd=@Pwd, IDNODO_SERVER=@IDNODO_SERVER, Porta=@Porta, SSLEnable=@SSLEnable WHERE IDMail=@IDMail";
        private const string DEL = "DELETE FROM MAIL_INFO WHERE IDMail=@IDMail";

        /// <summary>
        /// Column names shared by the SQL text, the parameter bindings in Load and any caller
        /// reading rows of the INFO table; renaming one also requires changing the SQL strings
        /// above.
        /// </summary>
        public const string MAIL_IDMail = "IDMail";
        public const string MAIL_Mittente = "Mittente";
        public const string MAIL_Path_Log = "Path_Log";
        public const string MAIL_ServerName = "ServerName";
        public const string MAIL_Aut = "Aut";
        public const string MAIL_Usr = "Usr";
        public const string MAIL_Pwd = "Pwd";
        public const string MAIL_NODO = "IDNODO_SERVER";
        public const string MAIL_PORTA = "Porta";
        public const string MAIL_SSLENABLED = "SSLEnable";

        private const string SEL_DESTI = "SELECT * FROM MAIL_DESTINATARI ";
        /// <summary>
        /// Fourteen columns, each matched by one parameter of the same name in the insert command
        /// that Load builds.
        /// </summary>
        private const string INS_DESTI = "INSERT INTO MAIL_DESTINATARI (IDDesti, Destinatario, AbilitoAllarmi, RientroAllarmi, RitardoRientro, OraInizioEsclusione, OraFineEsclusione, Lunedì, Martedì,	Mercoledì, Giovedì, Venerdì, Sabato, Domenica) VALUES (@IDDesti, @Destinatario, @AbilitoAllarmi, @RientroAllarmi, @RitardoRientro, @OraInizioEsclusione, @OraFineEsclusione, @Lunedì, @Martedì,	@Mercoledì, @Giovedì, @Venerdì, @Sabato, @Domenica)";
        /// <summary>
        /// Keyed on IDDesti, which is a UniqueIdentifier, unlike the integer IDMail of the mail
        /// table.
        /// </summary>
        private const string UPD_DESTI = "UPDATE MAIL_DESTINATARI SET Destinatario=@Destinatario, AbilitoAllarmi=@AbilitoAllarmi, RientroAllarmi=@RientroAllarmi, RitardoRientro=@RitardoRientro, OraInizioEsclusione=@OraInizioEsclusione, OraFineEsclusione=@OraFineEsclusione, Lunedì=@Lunedì, Martedì=@Martedì,	Mercoledì=@Mercoledì, Giovedì=@Giovedì, Venerdì=@Venerdì, Sabato=@Sabato, Domenica=@Domenica WHERE IDDesti=@IDDesti";
        private const string DEL_DESTI = "DELETE FROM MAIL_DESTINATARI WHERE IDDesti=@IDDesti";

        public const string MAIL_DESTI_IDDesti = "IDDesti";
        public const string MAIL_DESTI_DESTI = "Destinatario";
        public const string MAIL_DESTI_AbilitoAllarmi = "AbilitoAllarmi";
        public const string MAIL_DESTI_RientroAllarmi = "RientroAllarmi";
        public const string MAIL_DESTI_RitardoRientro = "RitardoRientro";
        /// <summary>
        /// The exclusion start and end times are held as text of at most 10 characters, matching
        /// the VarChar(10) parameters in Load, not as time values.
        /// </summary>
        public const string MAIL_DESTI_DIS_INI = "OraInizioEsclusione";
        public const string MAIL_DESTI_DIS_END = "OraFineEsclusione";
        public const string MAIL_DESTI_DIS_LUN = "Lunedì";
        public const string MAIL_DESTI_DIS_MAR = "Martedì";
        public const string MAIL_DESTI_DIS_MER = "Mercoledì";
        public const string MAIL_DESTI_DIS_GIO = "Giovedì";
        public const string MAIL_DESTI_DIS_VEN = "Venerdì";
        public const string MAIL_DESTI_DIS_SAB = "Sabato";
        public const string MAIL_DESTI_DIS_DOM = "Domenica";

        /// <summary>
        /// Names under which Load stores the two tables in _ds; Save and callers look the tables up
        /// by these names.
        /// </summary>
        public const string TAB_INFO = "INFO";
        public const string TAB_DESTI = "DESTI";

        #endregion

        /// <summary>
        /// Only the connection string is used: each Load and each save attempt opens and disposes
        /// its own connection.
        /// </summary>
        private DBConnection _conn;
        /// <summary>
        /// _da and _daDesti stay null until Load reaches their creation; Load replaces them on
        /// every call, and Save reuses the latest pair with a new connection and transaction.
        /// </summary>
        private WTDataAdapter _da;
        private WTDataAdapter _daDesti;
        /// <summary>
        /// Created once with the object and never replaced, so a reference obtained through Dati or
        /// returned by Load stays the same object across reloads.
        /// </summary>
        private DataSet _ds = new DataSet();

        public dtInfoMail(DBConnection conn)
        {
            _conn = conn;
        }

        public DataSet Dati { get { return _ds; } }

        /// <summary>
        /// Returns _ds itself, not a copy, after a successful refill, or null if any step fails;
        /// the inner catch swallows the error and leaves _dsResult null. A failure after the tables
        /// are cleared leaves them empty.
        /// </summary>
        public DataSet Load()
        {
            DataSet _dsResult = null;
            
            try
            {
                WTConnection cn = null;
               
                try
                {
                    cn = new WTConnection(_conn.connectionString);

                    if (cn.State != ConnectionState.Open)
                    {
                        cn.Open();
                    }

                    // Clearing first makes the refill below start from empty tables instead of
                    // adding to rows left from an earlier Load.
                    if (_ds.Tables.Contains(TAB_INFO))
                    {
                        _ds.Tables[TAB_INFO].Clear();
                    }

                    if (_ds.Tables.Contains(TAB_DESTI))
                    {
                        _ds.Tables[TAB_DESTI].Clear();
                    }

                    string STMT = SEL;

                    // The select adapter and its three write commands are all built on cn, which
                    // is closed at the end of Load; Save later points them at its own connection
                    // through SetConnection.
                    _da = new WTDataAdapter(STMT, cn);
                    STMT = INS;
                    WTCommand cmd = new WTCommand(STMT, cn);
                    // Each parameter gets its SQL type, a size and the column-name constant it is
                    // bound to; the sizes, for example 100 for Mittente and 1000 for Path_Log,
                    // limit the values sent.
                    cmd.AddParameter("@IDMail", SqlDbType.Int, 4, MAIL_IDMail);
                    cmd.AddParameter("@Mittente", SqlDbType.VarChar, 100, MAIL_Mittente);
                    cmd.AddParameter("@Path_Log", SqlDbType.VarChar, 1000, MAIL_Path_Log);
                    cmd.AddParameter("@ServerName", SqlDbType.VarChar, 250, MAIL_ServerName);
                    cmd.AddParameter("@Aut", SqlDbType.Bit, 1, MAIL_Aut);
                    cmd.AddParameter("@Usr", SqlDbType.VarChar, 50, MAIL_Usr);
                    cmd.AddParameter("@Pwd", SqlDbType.VarChar, 50, MAIL_Pwd);
                    cmd.AddParameter("@IDNODO_SERVER", SqlDbType.UniqueIdentifier, 16, MAIL_NODO);
                    cmd.AddParameter("@Porta", SqlDbType.Int, 4, MAIL_PORTA);
                    cmd.AddParameter("@SSLEnable", SqlDbType.Bit, 1, MAIL_SSLENABLED);
                    _da.SetInsertCommand(cmd);

                    STMT = UPD;
                    cmd = new WTCommand(STMT, cn);
                    cmd.AddParameter("@IDMail", SqlDbType.Int, 4, MAIL_IDMail);
                    cmd.AddParameter("@Mittente", SqlDbType.VarChar, 100, MAIL_Mittente);
                    cmd.AddParameter("@Path_Log", SqlDbType.VarChar, 1000, MAIL_Path_Log);
                    cmd.AddParameter("@ServerName", SqlDbType.VarChar, 250, MAIL_ServerName);
                    cmd.AddParameter("@Aut", SqlDbType.Bit, 1, MAIL_Aut);
                    cmd.AddParameter("@Usr", SqlDbType.VarChar, 50, MAIL_Usr);
                    cmd.AddParameter("@Pwd", SqlDbType.VarChar, 50, MAIL_Pwd);
                    cmd.AddParameter("@IDNODO_SERVER", SqlDbType.UniqueIdentifier, 16, MAIL_NODO);
                    // Porta and SSLEnable are written by both the insert and the update.
                    cmd.AddParameter("@Porta", SqlDbType.Int, 4, MAIL_PORTA);
                    cmd.AddParameter("@SSLEnable", SqlDbType.Bit, 1, MAIL_SSLENABLED);
                    _da.SetUpdateCommand(cmd);

                    STMT = DEL;
                    cmd = new WTCommand(STMT, cn);
                    // Delete needs only the key column.
                    cmd.AddParameter("@IDMail", SqlDbType.Int, 4, MAIL_IDMail);

                    _da.SetDeleteCommand(cmd);

                    STMT = SEL_DESTI;


                    _daDesti = new WTDataAdapter(STMT, cn);
                    STMT = INS_DESTI;
                    cmd = new WTCommand(STMT, cn);
                    cmd.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);
                    cmd.AddParameter("@Destinatario", SqlDbType.VarChar, 100, MAIL_DESTI_DESTI);
                    cmd.AddParameter("@AbilitoAllarmi", SqlDbType.Bit, 1, MAIL_DESTI_AbilitoAllarmi);
                    cmd.AddParameter("@RientroAllarmi", SqlDbType.Bit, 1, MAIL_DESTI_RientroAllarmi);
                    cmd.AddParameter("@RitardoRientro", SqlDbType.Int, 4, MAIL_DESTI_RitardoRientro);
                    cmd.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, MAIL_DESTI_DIS_INI);
                    cmd.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, MAIL_DESTI_DIS_END);
                    cmd.AddParameter("@Lunedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_LUN);
                    cmd.AddParameter("@Martedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_MAR);
                    cmd.AddParameter("@Mercoledì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_MER);
                    cmd.AddParameter("@Giovedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_GIO);
                    cmd.AddParameter("@Venerdì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_VEN);
                    cmd.AddParameter("@Sabato", SqlDbType.Bit, 1, MAIL_DESTI_DIS_SAB);
                    cmd.AddParameter("@Domenica", SqlDbType.Bit, 1, MAIL_DESTI_DIS_DOM);
                    _daDesti.SetInsertCommand(cmd);

                    STMT = UPD_DESTI;
                    cmd = new WTCommand(STMT, cn);
                    cmd.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);
                    cmd.AddParameter("@Destinatario", SqlDbType.VarChar, 100, MAIL_DESTI_DESTI);
                    cmd.AddParameter("@AbilitoAllarmi", SqlDbType.Bit, 1, MAIL_DESTI_AbilitoAllarmi);
                    cmd.AddParameter("@RientroAllarmi", SqlDbType.Bit, 1, MAIL_DESTI_RientroAllarmi);
                    cmd.AddParameter("@RitardoRientro", SqlDbType.Int, 4, MAIL_DESTI_RitardoRientro);
                    cmd.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, MAIL_DESTI_DIS_INI);
                    cmd.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, MAIL_DESTI_DIS_END);
                    cmd.AddParameter("@Lunedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_LUN);
                    cmd.AddParameter("@Martedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_MAR);
                    cmd.AddParameter("@Mercoledì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_MER);
                    cmd.AddParameter("@Giovedì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_GIO);
                    cmd.AddParameter("@Venerdì", SqlDbType.Bit, 1, MAIL_DESTI_DIS_VEN);
                    cmd.AddParameter("@Sabato", SqlDbType.Bit, 1, MAIL_DESTI_DIS_SAB);
                    cmd.AddParameter("@Domenica", SqlDbType.Bit, 1, MAIL_DESTI_DIS_DOM);
                    _daDesti.SetUpdateCommand(cmd);

                    STMT = DEL_DESTI;
                    cmd = new WTCommand(STMT, cn);
                    cmd.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);

                    _daDesti.SetDeleteCommand(cmd);

                    // Both fills run only after every command is built, so an error while building
                    // leaves _ds holding the cleared, empty tables.
                    _da.Fill(_ds, TAB_INFO);
                    _daDesti.Fill(_ds, TAB_DESTI);

                    _dsResult = _ds;
                }
                catch
                {   

                }
                finally
                {
                    // Runs on success and failure alike, so the connection opened above is closed
                    // before Load returns.
                    if (cn != null)
                    {
                        cn.Close();
                        cn.Dispose();
                        cn = null;
                    }
                }
            }
            catch
            {
                _dsResult = null;
            }

            return _dsResult;
        }

        /// <summary>
        /// Returns true only after both tables' changes commit in one transaction. Returns false
        /// when every try fails, when another error stops the loop, or when Load never created _da,
        /// because the backup call then throws into the outer catch.
        /// </summary>
        public bool Save()
        {
            try
            {
                WTTransaction transaction = null;
                int attempts = 0;
                bool retVal = false;

                // Paired with DataBackup_Restore on each retry and DataBackup_Reset after the
                // loop, so every try starts from the data as it stood before the first one.
                _da.DataBackup_Backup(_ds);

                // Allows up to 301 tries, with attempts running from 0 to 300. Each failed try
                // except the last waits about 2.01 seconds, so a save that keeps failing on database
                // or concurrency errors gives up
                // after roughly 300 × 2.01 s ≈ 603 s.
                while ((!retVal) && (attempts <= 300))
                {
                    WTConnection cn = new WTConnection(_conn.connectionString);

                    if (cn.State != ConnectionState.Open)
                    {
                        cn.Open();
                    }

                    // One transaction covers both adapters, so INFO and DESTI changes commit
                    // together or are all rolled back together.
                    transaction = cn.BeginTrans();

                    try
                    {
                        // The first try uses _ds as it is; only later tries need the restore.
                        if (attempts > 0)
                        {
                            _da.DataBackup_Restore(ref _ds);
                        }

                        // INFO is written before DESTI; a failure in either rolls back both.
                        if (_da != null)
                        {
                            _da.SetConnection(cn);
                            _da.SetTransaction(transaction);
                            _da.update(_ds.Tables[TAB_INFO]);
                        }

                        if (_daDesti != null)
                        {
                            _daDesti.SetConnection(cn);
                            _daDesti.SetTransaction(transaction);
                            _daDesti.update(_ds.Tables[TAB_DESTI]);
                        }

                        transaction.Commit();
                        retVal = true;
                    }
                    catch (SqlException)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }

                        // For example, when the try with attempts at 300 fails, no wait happens
                        // and attempts becomes 301, which ends the while loop with retVal still
                        // false.
                        if (attempts < 300)
                        {
                            using (System.Threading.AutoResetEvent autoResetEvent = new System.Threading.AutoResetEvent(false))
                            {
                                // TimeSpan(0 days, 0 hours, 0 minutes, 2 seconds, 10 milliseconds)
                                // is a 2.01 s pause; the event is never signalled, so WaitOne just
                                // waits out the timeout.
                                System.TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
                                autoResetEvent.WaitOne(delay, false);
                            }
                            attempts++;
                        }
                        else
                        {
                            attempts++;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        // Handled exactly like a SqlException: roll back, wait 2.01 s unless this
                        // was the last try, and count the try.
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }

                        if (attempts < 300)
                        {
                            using (System.Threading.AutoResetEvent autoResetEvent = new System.Threading.AutoResetEvent(false))
                            {
                                System.TimeSpan delay = new TimeSpan(0, 0, 0, 2, 10);
                                autoResetEvent.WaitOne(delay, false);
                            }
                            attempts++;
                        }
                        else
                        {
                            attempts++;
                        }
                    }
                    catch (Exception)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }

                        // Other errors do not clear on a retry, so the loop ends at once.
                        attempts = 301;
                    }
                    finally
                    {
                        // Runs after every try, so no attempt leaves a connection or transaction
                        // open; transaction is set here because BeginTrans runs before the try
                        // block.
                        transaction.Dispose();
                        transaction = null;
                        
                        if (cn.State == ConnectionState.Open)
                        {
                            cn.Close();
                        }

                        cn.Dispose();
                        cn = null;
                    }
                }

                // Runs once the loop ends, whether or not the save succeeded.
                _da.DataBackup_Reset();

                return retVal;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// RejectChanges reverts every table in _ds to its last accepted values, dropping added
        /// rows and bringing back deleted ones; it acts only on memory, not on the database.
        /// Returns the same _ds, or null on error.
        /// </summary>
        public DataSet Undo()
        {
            try
            {
                _ds.RejectChanges();
                return _ds;
            }
            catch
            {
                return null;
            }
        }
    }
}
