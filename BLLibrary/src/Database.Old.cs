/*
 * Wraps a database connection to list nodes, serial ports and instruments, and runs two background
 * polling loops that report to subscribers through events. Polling starts a thread named READ
 * that, once per interval, refreshes readings for the stored node in the stored language and
 * raises OnPolling once per reading kind. PollingRemoteCommand starts a thread named RMTCMD that
 * raises OnDBRequireWS on the same interval. Both loops read the shared _IntervalSecond on each
 * pass, so whichever start call ran last sets the period for both. Stopping goes through
 * ResettaThread, and errors caught inside the loops are reported through OnShowMessage while the
 * loop carries on.
 */
using System;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using System.Data;
using System.Threading;

namespace BLLibrary
{
    public class Database
    {
        #region COSTANTI

        public const string NODO_ID = "IDNODO";

        public const string NODO_NOME = "NOME";

        public const string NODO_IND = "INDIRIZZOIP";

        public const string NODO_DESCRI = "DESCRI";

        public const string PORTA_ID = "PORTA";

        public const string PORTA_IDNODO = "IDNODO";

        #endregion

        #region ATTRIBUTI

        private DBConnection _conn;

        private Thread _readThread;

        private Thread _remotecmdThread;

        private int _IntervalSecond;

        private string _sConn = string.Empty;

        private Guid _idNodo = Guid.Empty;

        private string _sIDLingua = "IT";

        #endregion

        #region DELEGATI

        #region PUBLIC
        public delegate void ShowMessage(string msg, bool bShow);
        #endregion

        #region PRIVATE
        public delegate void DBPolling(TIPO_LETTURA lett, DataView dv);

        public delegate void DBPollingClosed();

        public delegate void DBRequireWS();

        #region EVENTI

        public event ShowMessage OnShowMessage;

        public event DBPolling OnPolling;

        public event DBPollingClosed OnPollingClosed;

        public event DBRequireWS OnDBRequireWS;
        #endregion
        #endregion
        #endregion

        #region ENUM
        public enum ERR
        {
            Nessuno,
            ErroreGenerico
        }

        /// <summary>
        /// DaiLetture receives these members cast to int, so their positions are the numbers sent:
        /// MISURA is 0, TERMINE 5, ERR_PORTA_SERIALE 10, SYNCRHO_TPC 14; inserting or moving a
        /// member changes what is queried.
        /// </summary>
        public enum TIPO_LETTURA
        {
            MISURA,
            STATO_INPUT,
            STATO_OUTPUT,
            ALLARME,
            PARAMETRI,
            TERMINE,
            STATO_NOLINK,
            COMANDI,
            ERR_DB,
            ERR_END,
            ERR_PORTA_SERIALE,
            ERROR_MODE,
            ERROR_RANGEMODE,
            NODE_ERROR,
            SYNCRHO_TPC
        }
        #endregion

        #region COSTRUTTORE


        /// <summary>
        /// Accepts null, leaving _sConn empty and _conn null. DaiNodi uses _conn, while DaiPorte,
        /// DaiStrumenti and both polling loops build their data objects from _sConn.
        /// </summary>
        public Database(DBConnection conn)
        {
            if (conn != null)
            {
                _sConn = conn.connectionString;
            }
            else
            {
                _sConn = string.Empty;
            }
            _conn = conn;
        }

        /// <summary>
        /// Keeps both the string and a DBConnection built from it, so methods using either form
        /// work against the same source.
        /// </summary>
        public Database(string connString)
        {
            _sConn = connString;
            _conn = new DBConnection(connString);
        }
        #endregion

        #region METODI
        public DataTable DaiNodi()
        {
            dtNodo dt = new dtNodo(_conn);
            return dt.DaiElenco(false);
        }

        public DataTable DaiPorte(Guid idNodo)
        {
            dtDispositivo dt = new dtDispositivo(_sConn);
            return dt.DaiPorteSeriali(idNodo);
        }

        /// <summary>
        /// Picks the query from which ids are empty: both empty lists every instrument, only idNodo
        /// set lists that node's instruments, and any call with idPorta set returns null, so
        /// callers must handle null.
        /// </summary>
        public DataTable DaiStrumenti(Guid idNodo, Guid idPorta)
        {
            dtDispositivo dt = new dtDispositivo(_sConn);
            if (idNodo == Guid.Empty && idPorta == Guid.Empty)
            {
                //tutti gli strumenti
                return dt.Elenco(true);
            }

            if (idNodo != Guid.Empty && idPorta != Guid.Empty)
            {
                //strumenti di una porta di un nodo
                return null;
            }

            if (idNodo != Guid.Empty)
            {
                return dt.ElencoNodo(idNodo, true);
            }
            return null;
        }

        /// <summary>
        /// True stores language, interval and node, then starts a new READ thread; the fields are
        /// set before Start because Lettura reads them from its own thread. False aborts the stored
        /// thread. A second true call without a stop overwrites _readThread, so later stops reach
        /// only the newest thread. Any exception from starting or stopping becomes
        /// ERR.ErroreGenerico.
        /// </summary>
        public ERR Polling(bool bStato, int iIntervallo, Guid idNodo, string sIDLingua)
        {
            ERR res = ERR.Nessuno;
            try
            {
                if (bStato)
                {
                    _sIDLingua = sIDLingua;
                    this._IntervalSecond = iIntervallo;
                    this._idNodo = idNodo;
                    this._readThread = new Thread(new ThreadStart(Lettura));
                    this._readThread.Name = "READ";
                    this._readThread.Start();
                }
                else
                {
                    this.ResettaThread(this._readThread);
                }
            }
            catch
            {
                res = ERR.ErroreGenerico;
            }
            return res;
        }

        /// <summary>
        /// Same start/stop pattern for the RMTCMD thread, but it also overwrites the interval the
        /// READ loop uses: Polling(true, 10, ...) followed by PollingRemoteCommand(true, 2) makes
        /// both loops pause 2 seconds per pass.
        /// </summary>
        public ERR PollingRemoteCommand(bool bStato, int iIntervallo)
        {
            ERR res = ERR.Nessuno;
            try
            {
                if (bStato)
                {
                    this._IntervalSecond = iIntervallo;
                    this._remotecmdThread = new Thread(new ThreadStart(LetturaRemoteCommand));
                    this._remotecmdThread.Name = "RMTCMD";
                    this._remotecmdThread.Start();
                }
                else
                {
                    this.ResettaThread(this._remotecmdThread);
                }
            }
            catch
            {
                res = ERR.ErroreGenerico;
            }
            return res;
        }

        /// <summary>
        /// Aborts the thread and waits up to 100 ms for it to end; a null thread is ignored.
        /// Setting t to null only clears the parameter, so _readThread and _remotecmdThread keep
        /// referring to the aborted thread.
        /// </summary>
        private void ResettaThread(Thread t)
        {
            if (t != null)
            {
                t.Abort();
                t.Join(100);
                t = null;
            }
        }

        private void Lettura()
        {
            // The data object and its node id are fixed for the life of this thread; a later
            // change to _idNodo only applies to a thread started afterwards.
            dtPolling dt = new dtPolling(_sConn);
            dt.IDNodo = _idNodo;
            // Counts consecutive failed refreshes; any successful refresh resets it to zero.
            int iWarnNrConn = 0;
            while (true)
            {
                try
                {

                    #region LETTURE



                    // Nothing else can signal this local event, so WaitOne always runs the full
                    // timeout and acts as a pause. It is rebuilt each pass, so a changed interval
                    // takes effect on the next cycle, and an interval of 0 means no pause at all.
                    AutoResetEvent a = new AutoResetEvent(false);
                    TimeSpan ts = new TimeSpan(0, 0, 0, _IntervalSecond, 0);
                    a.WaitOne(ts, false);
                    a.Close();
                    try
                    {

                        // With no OnPolling subscriber the loop keeps pausing without touching the
                        // database.
                        if (OnPolling != null)
                        {

                            // Readings are reported only if RinfrescaLetture returns true; the
                            // language is read again on every pass.
                            if (dt.RinfrescaLetture(_sIDLingua))
                            {
                                iWarnNrConn = 0;
                                #region Invio letture


                                //MISURE
                                DataView dvLetture = null;
                                dvLetture = dt.DaiLetture((int)TIPO_LETTURA.MISURA);
                                // A null MISURA view skips every later kind for this pass,
                                // including the two notifications sent with a null view. The order
                                // below is the order in which subscribers receive the kinds.
                                if (dvLetture != null)
                                {
                                    OnPolling(Database.TIPO_LETTURA.MISURA, dvLetture);

                                    //PARAMETRI
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.PARAMETRI);
                                    OnPolling(Database.TIPO_LETTURA.PARAMETRI, dvLetture);

                                    //ALLARMI
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.ALLARME);
                                    OnPolling(Database.TIPO_LETTURA.ALLARME, dvLetture);

                                    //STATO INPUT
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.STATO_INPUT);
                                    OnPolling(Database.TIPO_LETTURA.STATO_INPUT, dvLetture);

                                    //STATO OUTPUT
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.STATO_OUTPUT);
                                    OnPolling(Database.TIPO_LETTURA.STATO_OUTPUT, dvLetture);

                                    //STATO NOLINK
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.STATO_NOLINK);
                                    OnPolling(Database.TIPO_LETTURA.STATO_NOLINK, dvLetture);

                                    // ERROR MODE
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.ERROR_MODE);
                                    OnPolling(Database.TIPO_LETTURA.ERROR_MODE, dvLetture);

                                    // ERROR RANGE MODE
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.ERROR_RANGEMODE);
                                    OnPolling(Database.TIPO_LETTURA.ERROR_RANGEMODE, dvLetture);

                                    // ERROR COM PORT
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.ERR_PORTA_SERIALE);
                                    OnPolling(Database.TIPO_LETTURA.ERR_PORTA_SERIALE, dvLetture);

                                    //ECCO TERMINE COMANDO
                                    dvLetture = dt.DaiLetture((int)TIPO_LETTURA.TERMINE);
                                    OnPolling(Database.TIPO_LETTURA.TERMINE, dvLetture);

                                    //AGGIORNAMENTO TPC SE ATTIVO
                                    OnPolling(Database.TIPO_LETTURA.SYNCRHO_TPC, null);


                                    //CONTROLLO NODE ERROR
                                    OnPolling(Database.TIPO_LETTURA.NODE_ERROR, null);
                                }

                                #endregion
                            }
                            else
                            {
                                iWarnNrConn++;
                                // Raises ERR_DB on the fifth consecutive failure and restarts the
                                // count: failures 1 to 4 stay silent, the 5th notifies and the
                                // 10th notifies again.
                                if (iWarnNrConn > 4)
                                {
                                    OnPolling(Database.TIPO_LETTURA.ERR_DB, null);
                                    iWarnNrConn = 0;
                                }
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // Reports the error with bShow false and tells subscribers that polling
                        // closed, yet the while loop continues with the next pause. A
                        // ThreadAbortException raised by ResettaThread is also caught here and in
                        // the outer handler, so stopping can fire these events.
                        if (OnShowMessage != null)
                            OnShowMessage("Database.Lettura: " + err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace + " " + err.InnerException, false);
                        if (OnPollingClosed != null)
                            OnPollingClosed();
                    }
                    #endregion
                }
                catch (Exception err)
                {
                    // Catches failures from the pause itself; for example, a negative
                    // _IntervalSecond gives a timeout that WaitOne rejects, and the loop retries
                    // with the same value.
                    if (OnShowMessage != null)
                        OnShowMessage("Database.Lettura HL: " + err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace + " " + err.InnerException, false);
                    if (OnPollingClosed != null)
                        OnPollingClosed();
                }
            }
        }

        private void LetturaRemoteCommand()
        {
            // Subscribers are checked only once: if OnPolling or OnDBRequireWS has no handler when
            // the thread starts, the method returns and the thread ends, so subscribing later
            // needs a new start.
            dtPolling dt = new dtPolling(_sConn);
            dt.IDNodo = _idNodo;
            if ((OnPolling != null) && (OnDBRequireWS != null))
            {
                while (true)
                {
                    try
                    {
                        #region LETTURE
                        AutoResetEvent a = new AutoResetEvent(false);
                        TimeSpan ts = new TimeSpan(0, 0, 0, _IntervalSecond, 0);
                        a.WaitOne(ts, false);
                        a.Close();
                        try
                        {
                            //COMANDI
                            //Il controllo di ciò che è stato inserito da remoto lo faccio fare, da questa classe, al webservice, chiamandolo qui!!! Tanto questo task viene fatto in un thread a parte, con un timer
                            this.OnDBRequireWS();
                        }
                        catch (Exception err)
                        {
                            // Handler failures are only reported; unlike Lettura, this loop never
                            // raises OnPollingClosed.
                            if (OnShowMessage != null)
                                OnShowMessage("Database.LetturaRemoteCommand: " + err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace + " " + err.InnerException, false);
                        }
                        #endregion
                    }
                    catch (Exception err)
                    {
                        if (OnShowMessage != null)
                            OnShowMessage("LetturaRemoteCommand HL: " + err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace + " " + err.InnerException, false);
                    }
                }
            }
        }

        #endregion
    }
}
