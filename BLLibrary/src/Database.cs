/*
 * Reads the instrument-monitoring database for a caller. Lists of nodes, serial ports and enabled
 * instruments come back as DataTables on request, while two background threads poll on an
 * interval. Polling starts the reading loop: it refreshes one node's readings, raises OnPolling
 * once per reading type in a fixed order, and signals ERR_DB after repeated refresh failures.
 * PollingRemoteCommand starts a second loop that only raises OnDBRequireWS on each interval. Both
 * loops share one interval field, and the remote-command loop needs its handlers attached before
 * it starts.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Threading;

using DBLibrary.Dati;
using DBLibrary.Connessione;

namespace BLLibrary
{
    /// <summary>
    /// Raccoglie tutte le funzionalità di lettura del Database
    /// </summary>
    public class Database
    {
        #region Enumeratori
        /// <summary>
        /// Esito dell'avvio o arresto del polling
        /// </summary>
        public enum ERR
        {
            Nessuno,
            /// <summary>
            /// Covers any exception raised while starting or stopping a loop.
            /// </summary>
            ErroreGenerico,
            /// <summary>
            /// Returned when a start is asked while that loop's previous thread is still alive;
            /// nothing is changed in that case.
            /// </summary>
            ThreadInChiusura
        }

        /// <summary>
        /// Kinds of data handed to OnPolling. Values 0-6 and 10-12 are also the indexes the reading
        /// loop passes to dtPolling.DaiLetture for the matching view.
        /// </summary>
        public enum TIPO_LETTURA
        {
            MISURA = 0,
            STATO_INPUT = 1,
            STATO_OUTPUT = 2,
            ALLARME = 3,
            PARAMETRI = 4,
            TERMINE=5,
            STATO_NOLINK=6,
            COMANDI=7,
            /// <summary>
            /// Raised with a null view after five refresh failures in a row.
            /// </summary>
            ERR_DB=8,
            ERR_END=9,
            ERR_PORTA_SERIALE=10,
            ERROR_MODE=11,
            ERROR_RANGEMODE=12,
            /// <summary>
            /// NODE_ERROR and SYNCRHO_TPC are raised with a null view at the end of every cycle
            /// whose measurement view is present.
            /// </summary>
            NODE_ERROR = 13,
            SYNCRHO_TPC = 14,
        }
        #endregion

        #region Delegati ed Eventi
        /// <summary>
        /// The polling loops pass exception details here with bShow set to false.
        /// </summary>
        public delegate void ShowMessage(string msg, bool bShow);
        public event ShowMessage OnShowMessage;

        /// <summary>
        /// Handlers run on the polling thread, not on the thread that called Polling.
        /// </summary>
        public delegate void DBPolling(TIPO_LETTURA lett, DataView dv);
        public event DBPolling OnPolling;

        /// <summary>
        /// Raised by the reading loop after it reports an exception; the loop itself keeps running.
        /// </summary>
        public delegate void DBPollingClosed();
        public event DBPollingClosed OnPollingClosed;

        /// <summary>
        /// Raised by the remote-command loop on each interval; that loop does nothing else.
        /// </summary>
        public delegate void DBRequireWS();
        public event DBRequireWS OnDBRequireWS;
        #endregion

        #region Variabili
        /// <summary>
        /// Connection string for the data classes built from a string; empty when the constructor
        /// got a null connection.
        /// </summary>
        private string _sConn = string.Empty;
        private DBConnection _conn;

        /// <summary>
        /// Cancellation token and wake-up event watched by the reading loop; the loop ends when the
        /// token is cancelled.
        /// </summary>
        private ThreadUtilities.SincroThread _readThreadCTS = new ThreadUtilities.SincroThread();
        private Thread _readThread;
        private Thread _remotecmdThread;
        /// <summary>
        /// Same pair for the remote-command loop, kept apart so the two loops start and stop
        /// independently.
        /// </summary>
        private ThreadUtilities.SincroThread _remotecmdThreadCTS = new ThreadUtilities.SincroThread();

        /// <summary>
        /// Node whose readings are fetched; Polling sets it before the thread starts.
        /// </summary>
        private Guid _idNodo = Guid.Empty;

        /// <summary>
        /// Seconds between cycles, shared by both loops. The reading loop re-reads it before every
        /// wait; the remote-command loop reads it once at start.
        /// </summary>
        private int _IntervalSecond;
        private string _sIDLingua = "IT";

        #endregion

        #region Costruttori
        /// <summary>
        /// Keeps the given connection and copies its string, so queries built from either one hit
        /// the same database.
        /// </summary>
        public Database(DBConnection conn)
        {
            if (conn != null)
                _sConn = conn.connectionString;
            else
                _sConn = string.Empty;
            _conn = conn;
        }

        public Database(string connString)
        {
            _sConn = connString;
            _conn = new DBConnection(connString);
        }
        #endregion

        #region Labels
        /// <summary>
        /// Column names of the node and port tables; NODO_ID and PORTA_IDNODO name the same column.
        /// </summary>
        public const string NODO_ID = "IDNODO";
        public const string NODO_NOME = "NOME";
        public const string NODO_IND = "INDIRIZZOIP";
        public const string NODO_DESCRI = "DESCRI";
	
        public const string PORTA_ID = "PORTA";
        public const string PORTA_IDNODO = "IDNODO";
        public const string PORTA_NOME = "NOMEPORTA";
        #endregion

        #region Metodi
        /// <summary>
        /// Uses the shared connection object, unlike the other queries, which build their data
        /// class from the connection string.
        /// </summary>
        public DataTable DaiNodi()
        {
            dtNodo oNodo = new dtNodo(_conn);
            return oNodo.DaiElenco(false);
        }

        public DataTable DaiPorte(Guid idNodo)
        {
            dtDispositivo oNodoMultiporta = new dtDispositivo(_sConn);
            return oNodoMultiporta.DaiPorteSeriali(idNodo);
        }

        /// <summary>
        /// Estrae l'elenco degli strumenti abilitati per nodo e porta
        /// </summary>
        /// <param name="idNodo">Id del nodo (Guid.Empty per ignorare il filtro del nodo)</param>
        /// <param name="idPorta">Id della porta (Guid.Empty per ignorare il filtro della porta)</param>
        /// <returns>Datatable degli strumenti</returns>
        public DataTable DaiStrumenti(Guid idNodo, Guid idPorta)
        {
            // Only two cases run a query: no filters returns every instrument, and a node alone
            // returns that node's instruments. Any non-empty port id, with or without a node,
            // yields null.
            dtDispositivo oDispositivo = new dtDispositivo(_sConn);

            if (idNodo == Guid.Empty && idPorta == Guid.Empty)
                return oDispositivo.Elenco(true);
            if (idNodo != Guid.Empty && idPorta != Guid.Empty)
                return null;
            if (idNodo != Guid.Empty)
                return oDispositivo.ElencoNodo(idNodo, true);

            return null;
        }

        public DataTable DaiExtraInfoMail(Guid idNodo)
        {
            dtDispositivo oDispositivo = new dtDispositivo(_sConn);

                return oDispositivo.ElencoExtraInfoMail(idNodo, true);
        }

        /// <summary>
        /// Starts the reading loop when bStato is true and stops it when false. The interval, node
        /// and language are stored only on a start that goes through.
        /// </summary>
        public ERR Polling(bool bStato, int iIntervallo, Guid idNodo, string sIDLingua)
        {
            ERR er=ERR.Nessuno;
            try
            {
                if(bStato)
                {
                    // A previous thread that has not exited blocks the restart, and the new
                    // settings are discarded.
                    if(_readThread != null && _readThread.IsAlive)
                    {
                        er = ERR.ThreadInChiusura;
                    }
                    else
                    {
                        // Fields are set before the thread starts so its first cycle already sees
                        // them.
                        _sIDLingua = sIDLingua;
                        _IntervalSecond = iIntervallo;
                        _idNodo = idNodo;
                        ThreadUtilities.AvviaThread(ref _readThread, _readThreadCTS, new ParameterizedThreadStart(this.Lettura), "READ", ThreadPriority.Normal);
                    }
                }
                else
                {
                    // Stops through the same sync object the thread watches.
                    ThreadUtilities.ResettaThread(_readThread, _readThreadCTS);
                }
            }
            catch
            {
                // Any failure, on start or stop, becomes ErroreGenerico and the exception itself
                // is dropped.
                er=ERR.ErroreGenerico;
            }
            return er;
        }

        /// <summary>
        /// Same start/stop pattern as Polling. A start here overwrites the shared interval, so a
        /// running reading loop also waits the new length from its next cycle.
        /// </summary>
        public ERR PollingRemoteCommand(bool bStato, int iIntervallo)
        {
            ERR er = ERR.Nessuno;
            try
            {
                if (bStato)
                {
                    if (_remotecmdThread != null && _remotecmdThread.IsAlive)
                    {
                        er = ERR.ThreadInChiusura;
                    }
                    else
                    {
                        _IntervalSecond = iIntervallo;

                        ThreadUtilities.AvviaThread(ref _remotecmdThread, _remotecmdThreadCTS, new ParameterizedThreadStart(this.LetturaRemoteCommand), "RMTCMD", ThreadPriority.Normal);
                    }
                }
                else
                {
                    ThreadUtilities.ResettaThread(_remotecmdThread, _remotecmdThreadCTS);
                }
            }
            catch
            {
                er = ERR.ErroreGenerico;
            }
            return er;
        }

        /// <summary>
        /// Body of the reading thread; it expects a SincroThread and does nothing when given null.
        /// </summary>
        private void Lettura(object sincrothread)
        {
            if ((sincrothread != null) )
            {
                ThreadUtilities.SincroThread thrd = (ThreadUtilities.SincroThread)sincrothread;

                // One dtPolling per thread, bound to the node chosen at start; a later change of
                // _idNodo does not reach it.
                dtPolling oPolling = new dtPolling(_sConn);
                oPolling.IDNodo = _idNodo;

                // Counts consecutive refresh failures; any success resets it.
                int iCount = 0;

                TimeSpan ts = new TimeSpan(0, 0, 0, _IntervalSecond, 0);
                while (!thrd.cTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        // Rebuilt each cycle so a changed interval applies at the next wait. For
                        // example, 30 gives a 30-second wait (arguments are days, hours, minutes,
                        // seconds, milliseconds).
                        ts = new TimeSpan(0, 0, 0, _IntervalSecond, 0);
                        // WaitOne returns false on timeout, the normal tick. A signal returns true
                        // and skips the cycle, so setting the event wakes the thread without
                        // reading.
                        if(!thrd.AutoResEvent.WaitOne(ts, true))
                        {
                            // With no OnPolling subscriber nothing is refreshed, and the loop just
                            // keeps waiting.
                            if (OnPolling != null)
                            { 
                                // A false result from the refresh counts as a failed cycle.
                                if (oPolling.RinfrescaLetture(_sIDLingua))
                                {
                                    iCount = 0;
                                    DataView dv = null;

                                    dv = oPolling.DaiLetture(0);
                                    // Only the measurement view is checked. When it is null, no
                                    // event of this cycle is raised; the later views are passed on
                                    // even if null.
                                    if (dv != null)
                                    {
                                        // Fixed order: measurements, parameters, alarms, inputs,
                                        // outputs, no-link state, mode and range-mode errors,
                                        // serial-port errors, end marker, then the two view-less
                                        // notices.
                                        OnPolling(TIPO_LETTURA.MISURA, dv);
                                        dv = oPolling.DaiLetture(4);
                                        OnPolling(TIPO_LETTURA.PARAMETRI, dv);
                                        dv = oPolling.DaiLetture(3);
                                        OnPolling(TIPO_LETTURA.ALLARME, dv);
                                        dv = oPolling.DaiLetture(1);
                                        OnPolling(TIPO_LETTURA.STATO_INPUT, dv);
                                        dv = oPolling.DaiLetture(2);
                                        OnPolling(TIPO_LETTURA.STATO_OUTPUT, dv);
                                        dv = oPolling.DaiLetture(6);
                                        OnPolling(TIPO_LETTURA.STATO_NOLINK, dv);
                                        dv = oPolling.DaiLetture(11);
                                        OnPolling(TIPO_LETTURA.ERROR_MODE, dv);
                                        dv = oPolling.DaiLetture(12);
                                        OnPolling(TIPO_LETTURA.ERROR_RANGEMODE, dv);
                                        dv = oPolling.DaiLetture(10);
                                        OnPolling(TIPO_LETTURA.ERR_PORTA_SERIALE, dv);
                                        dv = oPolling.DaiLetture(5);
                                        OnPolling(TIPO_LETTURA.TERMINE, dv);
                                        OnPolling(TIPO_LETTURA.SYNCRHO_TPC, null);
                                        OnPolling(TIPO_LETTURA.NODE_ERROR, null);
                                    }
                                }
                                else
                                {
                                    // ERR_DB fires on the fifth failure in a row. iCount goes 1 to
                                    // 5, 5 > 4 raises the event, then the count restarts, so a
                                    // lasting outage is reported every five intervals.
                                    iCount++;
                                    if (iCount > 4)
                                    {
                                        OnPolling(TIPO_LETTURA.ERR_DB, null);
                                        iCount = 0;
                                    }
                                }
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // ResetAbort cancels the abort so the loop goes on until its token is
                        // cancelled.
                        Thread.ResetAbort();
                    }
                    catch (ThreadInterruptedException) { }
                    catch (Exception ex)
                    {
                        // Other errors are reported and OnPollingClosed is raised, but the loop
                        // continues with the next wait.
                        if (OnShowMessage != null)
                            OnShowMessage("Database.Lettura HL: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                        if (OnPollingClosed != null)
                            OnPollingClosed();
                    }
                }
                // Reached only after cancellation ends the loop.
                ThreadUtilities.ResettaSincroThread(thrd);
            }
        }

        /// <summary>
        /// Body of the remote-command thread; its interval is fixed when the thread starts.
        /// </summary>
        private void LetturaRemoteCommand(object sincrothread)
        {
            if( sincrothread != null)
            {
                ThreadUtilities.SincroThread thrd = (ThreadUtilities.SincroThread)sincrothread;

                dtPolling oPolling = new dtPolling(_sConn);
                oPolling.IDNodo = _idNodo;

                // Both handlers are checked once at start; if either is missing, the thread
                // returns at once and never loops.
                if (OnPolling != null && OnDBRequireWS != null)
                {
                    TimeSpan ts = new TimeSpan(0, 0, 0, _IntervalSecond, 0);
                    while (!thrd.cTokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            // Same timeout rule as the reading loop: only a timeout raises
                            // OnDBRequireWS, and a signal skips it.
                            if (!thrd.AutoResEvent.WaitOne(ts, true))
                            { 
                                OnDBRequireWS();
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            Thread.ResetAbort();
                        }
                        catch (ThreadInterruptedException) { }
                        catch (Exception ex)
                        {
                            // Errors are only reported here; unlike the reading loop,
                            // OnPollingClosed is not raised.
                            if (OnShowMessage != null)
                                OnShowMessage("LetturaRemoteCommand HL: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                        }
                    }
                }

            }

        }
        #endregion
    }
}
