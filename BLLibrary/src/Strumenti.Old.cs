/*
 * Loads a node's configuration from the database into an in-memory tree of ports and instruments,
 * and keeps the node's monitoring tables aligned when instruments change. CaricaNodo reads the
 * node row and its devices. For each device it finds or creates a serial or Modbus Porta and adds
 * a Strumento carrying that device's command protocols and formulas. AggiornaNodo and
 * SettaAbilitato then edit that cached state in place. When monitoring is on (_bMonitoraggio),
 * enabling changes start AbilitaMonitoraggio on a separate thread. That method runs its rebuild
 * steps only after semMonitoraggio or handSemMon has returned true.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Security.Cryptography;

using wtMBLibrary;

using COMLibrary;
using DBLibrary.Connessione;
using COMLibrary.CommBaseClass.CommBase;

using PeltaDex;

using DBLibrary.Dati;

namespace BLLibrary {
	public partial class Strumenti {	
        /// costanti
        private const int TENTATIVI_CICLO = 3;
        private const int TENTATIVI = 3;
        /// <summary>
        /// Flag values as they are stored in the database columns: VERO ("S") is compared against
        /// ABILITATO, MODBUS_ABILITATO, HAVE_MOD, ALLARME_ACUSTICO and DEBUG_SERIAL_MSG, and any
        /// other content counts as not set.
        /// </summary>
        private const string VERO = "S";
        private const string FALSO = "N";
        public const int MAX_SLEEPDURATION = 180000;
        /// <summary>
        /// Thread tags passed to semMonitoraggio and handSemMon; AbilitaMonitoraggio uses
        /// THREAD_ABILITAMON for its first call and THREAD_ALL for its closing call.
        /// </summary>
        public const string THREAD_ALL = "ALL";
        public const string THREAD_ABILITAMON = "Abilita mon";
        public const string THREAD_REFRESH = "Refresh";
        public const string THREAD_SAVE = "Salvataggio";
        public const string THREAD_MON = "Monitoraggio";
        public const string THREAD_CMD = "COMANDO utente";
        public const string THREAD_CYCLE = "ciclo";
        private bool _bEccitato = false;
        private string _nomeFileLog;

        /// <summary>
        /// One-element arrays holding a single bool flag; the first constructor sets _busLibero[0]
        /// to true and _bThreadMon[0] to false.
        /// </summary>
        private bool[] _busLibero = new bool[1];
        private string _sBusLibero = "";
        private DBConnection _dbConn;
        private string _sIDLingua = "IT";
        private string _sConn = "";

        private const int PC_VER = 1800;

        /// elenco delle porte e dei dispositivi  collegati
        private Nodo _infoNodo;
        private ArrayList _ReceiveBuffer = new ArrayList();

        /// <summary>
        /// True only while monitoring is active; SettaAbilitato and AllineaDataTableMonitoraggio
        /// check it before starting the ABMON thread.
        /// </summary>
        private bool _bMonitoraggio = false;
        private bool[] _bThreadMon = new bool[1];
        private string _sThreadMon = "";
        private Thread _monThread;

        public const string TIPOVAR_MINUTO = "s";
        public const string TIPOVAR_ORA = "o";
        public const string TIPOVAR_GIORNO = "G";
        public const string TIPOVAR_MESE = "M";
        public const string TIPOVAR_ANNO = "A";

        private Hashtable _TentativiCiclo = new Hashtable();

        private ManualResetEvent _attesaRisposta = null;
        private bool _bErrTimeout = false;
        private bool _bErrMsg = false;

        private Thread _saveThread = null;
        private Thread _refreshThread = null;
        private Thread _timeoutThread = null;
        private Thread _timeoutThreadMonitoringTo = null;
        private Thread _cicliThread = null;
        private ManualResetEvent _sendOneMsgEvent = null;
        private Hashtable _sendOneMsgResult = new Hashtable();
        private Thread _timeoutSendMsgThread = null;

        private dtDispositivo _dispositivi;
        private dtNodoLog _logNodo = null;
        private dtDBShare _pubblica = null;
        private Thread _thRefresh = null;
        private int _iCounterToRefresh = 0;
        private bool _bDeepLog = false;
        private bool _bIsLaboratory = false;

        private Thread _thAbilitaMonitoraggio = null;
        private Thread _invioComandiUtente = null;
        private ArrayList _waitQueue = new ArrayList();
        private ArrayList _waitCmd = new ArrayList();

        private AggiornaStatoCiclo CycleStatusUpdater;
        private CicliAggiornati cyclesUpdated;
        private StatoInvioComando sendCommandState;
        private AggiornaVariabili variablesUpdateHandler;
        private EccitaReleAllarme alarmRelayEnergized;
        private DiseccitaReleAllarme alarmRelayDeenergized;
        private EccitaAllarmeSonoro audibleAlarmOn;
        private ShowMessage errorMessageCallback;
        private ShowMessage _statusNotifier;
        private Comunicazione communication;
        private ComunicazioneClosed communicationClosed;
        private DisabilitaStrumento disableHandler;
        private SendMail mailSending;
        private GetLocaleDescri localeDescriHandler;
        private GetLocaleDescriAlarm alarmLocaleDescriptionRequested;
        private AddFormula addFormulaHandler;
        private AddRiferimentoFormula addFormulaReferenceHandler;
        private AggiornamentoTPCEvent tpcUpdated;
        private ShowAdvancementPanel advancementPanelToggled;
        private ShowTitleAdvancementPanel advancementTitleChanged;
        private ShowPercentageAdvancementPanel advancementPercentChanged;

        private AutoResetEvent _autoEvent_REFRESH;
        private AutoResetEvent _autoEvent_LOG;
        private AutoResetEvent _autoEvent_CMD;
        private AutoResetEvent _autoEvent_CYCLE;
        private AutoResetEvent _autoEvent_MON;

        /// <summary>
        /// Takes the connection string by casting conn to WTConnection. With a null conn, _sConn
        /// stays empty while _dbConn is still stored as null. IniNodo runs before IniDataTables so
        /// that both work on the same idNodo.
        /// </summary>
        public Strumenti(DBConnection conn, System.Guid idNodo) {
            if (conn != null) _sConn = ((WTConnection)conn).connectionString;
            _dbConn = conn;
            IniNodo(idNodo);
            IniDataTables(idNodo);
            _bMonitoraggio = false;
            _bThreadMon[0] = false;
            _busLibero[0] = true;
        }

        /// <summary>
        /// Builds its own DBConnection from the string, so _sConn and _dbConn always describe the
        /// same database; unlike the other constructor it does not touch _busLibero or _bThreadMon.
        /// </summary>
        public Strumenti(string connString, System.Guid idNodo)
        {
            _sConn = connString;
            _dbConn = new DBConnection(connString);
            IniNodo(idNodo);
            IniDataTables(idNodo);
            _bMonitoraggio = false;
        }

        public string Lingua
        {
            set
            {
                _sIDLingua = value;                
            }
            get
            {
                return _sIDLingua;
            }
        }

        /// <summary>
        /// Returns Guid.Empty until CaricaNodo has found a device whose port and address match the
        /// node's ALLARME_PORTATWMA and ALLARME_INDTWMA columns.
        /// </summary>
        public Guid IDTWMA_Allarme {
            get {
                if(_infoNodo.TWMA_Allarme == null) return Guid.Empty;
                return _infoNodo.TWMA_Allarme.idDispositivo;
            }
        }

        public Guid IDNodo {
            get {
                return _infoNodo.IDNodo;
            }
            set {
                _infoNodo.IDNodo = value;
            }
        }

        public bool DeepLog {
            get {
                return _bDeepLog;
            }
            set {
                _bDeepLog = value;
            }
        }

        public bool IsLab {
            get {
                return _bIsLaboratory;
            }
            set {
                _bIsLaboratory = value;
            }
        }

        /// <summary>
        /// The rebuild runs only if semMonitoraggio(false, THREAD_ABILITAMON) returns true, or if
        /// the fallback handSemMon does. Otherwise the method returns without touching the dataset
        /// and without the closing call.
        /// </summary>
        private void AbilitaMonitoraggio() {
            bool bSem = semMonitoraggio(false, THREAD_ABILITAMON);

            if (!bSem) bSem = handSemMon(THREAD_ABILITAMON);

            if (bSem) {
                string sErrore = string.Empty;
                // Order matters: refresh variables are reset first, then the local dataset is
                // cloned in its initialized state, monitors are saved from it, and finally
                // DaiMonitoraggi reloads them; any save error text lands in sErrore and is not
                // inspected.
                _dispositivi.ResettaVariabiliRefresh();
                _dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.INITIALIZED);
                _dispositivi.SalvaMonitoraggi(false, out sErrore);
                _dispositivi.DaiMonitoraggi();

                // Closing call with true and THREAD_ALL ends the sequence opened by the first
                // call, so the next AbilitaMonitoraggio run can start.
                semMonitoraggio(true, THREAD_ALL);   
            }
        }

        /// <summary>
        /// Does nothing unless monitoring is active. Otherwise it starts AbilitaMonitoraggio on a
        /// new highest-priority thread named "ABMON" and returns at once, replacing the reference
        /// held in _thAbilitaMonitoraggio.
        /// </summary>
        public void AllineaDataTableMonitoraggio() {
            if (_bMonitoraggio) {
                _thAbilitaMonitoraggio = new Thread(new ThreadStart(AbilitaMonitoraggio));
                _thAbilitaMonitoraggio.Name = "ABMON";
                _thAbilitaMonitoraggio.Priority = ThreadPriority.Highest;
                _thAbilitaMonitoraggio.Start();
            }
        }

        #region PROPRIETA E INDEXER
        /// <summary>
        /// Returns true at once if the node row is already loaded, so the port and instrument lists
        /// are built only once per successful load. It returns false without touching the database
        /// when IDNodo is Guid.Empty. Any exception clears the node row and ports, so the next call
        /// starts again from scratch.
        /// </summary>
        public bool CaricaNodo(bool bForced)
        {
            // Log path uses the current year, month, hour and minute without zero padding, e.g.
            // month 3, hour 9, minute 5 give "..._3\LOG_9_5".
            _nomeFileLog = "LOG\\" + System.DateTime.Now.Year.ToString() +
                 "_" + System.DateTime.Now.Month.ToString() +
                 "\\LOG_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute;

            bool bRes = true;
            if (_infoNodo.dtNodo != null && _infoNodo.dtNodo.Rows.Count > 0) return bRes;
            else {
                if (_infoNodo.IDNodo == Guid.Empty) {
                    if (errorMessageCallback != null) errorMessageCallback("Error IDNode Restore: don't know IDNode!", true);
                    return false;
                }
            }
            try {
                dtNodo dtNd = new dtNodo(_dbConn);
                _infoNodo.dtNodo = dtNd.CaricaNodo(_infoNodo.IDNodo);
                // A missing node row leaves bRes false but keeps whatever dtNodo returned, so a
                // later call retries the load.
                if (_infoNodo.dtNodo == null || _infoNodo.dtNodo.Rows.Count <= 0) {
                    bRes = false;
                }
                else {
                    _infoNodo.dtPorte = dtNd.Nodo_Porte;
                    /// carico gli strumenti
                    dtDispositivo dtDisp = new dtDispositivo(_sConn);
                    dtComando dtComm = new dtComando(_dbConn);
                    dtModBus dtMBus = new dtModBus(_dbConn);
                    /// ogni dispositivo è associato ad un modulo
                    DataTable dtbmp = dtDisp.ElencoNodo(_infoNodo.IDNodo, true);
                    if (dtbmp.Rows.Count > 0) {
                        if (advancementPanelToggled != null) advancementPanelToggled(true);
                        int i = 1;
                        foreach (DataRow r in dtbmp.Rows) {
                            if (advancementTitleChanged != null) advancementTitleChanged("LOAD", r["DESCRI"].ToString() + " - " + i + " di " + dtbmp.Rows.Count);
                            // Integer percentage of rows processed, e.g. row 3 of 8 gives 100*3/8
                            // = 37; the value -1 is sent after the loop ends.
                            if (advancementPercentChanged != null) advancementPercentChanged(100 * i / dtbmp.Rows.Count);
                            // The device on the node's alarm port and address also becomes the
                            // TWMA alarm device. It gets only its 'C' (command) protocols, and the
                            // same row still goes on to be added as an ordinary instrument further
                            // down.
                            if (r["PORTA"].ToString() == _infoNodo.dtNodo.Rows[0]["ALLARME_PORTATWMA"].ToString() && r["INDIRIZZO_NR"].ToString() == _infoNodo.dtNodo.Rows[0]["ALLARME_INDTWMA"].ToString()) {
                                _infoNodo.TWMA_Allarme = new Strumento();
                                _infoNodo.TWMA_Allarme.idDispositivo = (Guid)r["IDDISPOSITIVO"];
                                _infoNodo.TWMA_Allarme.idModulo = (Guid)r["IDMODULO"];
                                _infoNodo.TWMA_Allarme.sAcronimoSerie = (string)r["ACRONIMO"];
                                _infoNodo.TWMA_Allarme.Indirizzo = (int)r["INDIRIZZO_NR"];
                                _infoNodo.TWMA_Allarme.Descri = r["DESCRI"].ToString();
                                _infoNodo.TWMA_Allarme.Note = r["NOTE"].ToString();
                                _infoNodo.TWMA_Allarme.Abilitato = r["ABILITATO"].ToString().CompareTo(Strumenti.VERO) == 0;
                                _infoNodo.TWMA_Allarme.Stato = "10";
                                _infoNodo.TWMA_Allarme.RitardoAllarme_NOLINK = 0;
                                _infoNodo.TWMA_Allarme.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                /// lista dei comandi di ogni modulo
                                DataTable dtCmds = dtComm.DaiComandi(_infoNodo.TWMA_Allarme.idModulo);
                                for (int j = 0; j < dtCmds.Rows.Count; j++) {
                                    DataRow dr = dtCmds.Rows[j];
                                    if (dr["TIPOCOM"].ToString().CompareTo('C'.ToString()) == 0) {
                                        Guid idComando = (Guid)dr["IDCOMANDO"];
                                        Strumenti.Protocollo ic = new Strumenti.Protocollo();
                                        ic.CodiceComando = dr["CODICE"].ToString();
                                        ic.DescrizioneComando = dr["DESCRI"].ToString();
                                        ic.TipoApparecchiatura = (int)dr["TIPOAPP"];
                                        ic.SeqNr = (int)dr["NRSEQ"];
                                        // Each Protocollo is filled twice by CaricaProtocollo,
                                        // once for the 'D' part and once for the 'R' part of the
                                        // same command, before being stored.
                                        CaricaProtocollo(dtComm, _infoNodo.TWMA_Allarme, idComando, dr["TIPOCOM"].ToString(), 'D'.ToString(), ic);
                                        CaricaProtocollo(dtComm, _infoNodo.TWMA_Allarme, idComando, dr["TIPOCOM"].ToString(), 'R'.ToString(), ic);
                                        _infoNodo.TWMA_Allarme.ProtCom.Add(ic);
                                    }
                                }
                            }
                            /// lista delle porte
                            int nPos = FindPorta(r["PORTA"].ToString());
                            Porta mp;
                            if (nPos == -1) {
                                mp = new Porta();
                                mp.sNome = r["PORTA"].ToString();
                                mp.Stato = "10";
                                DataRow rMod = null;
                                if (_infoNodo.dtPorte != null) {
                                    // Single quotes in the port name are doubled so the
                                    // DataTable.Select filter expression stays well formed; only
                                    // the first matching row is used.
                                    DataRow[] drs = _infoNodo.dtPorte.Select("PORTA = '" + r["PORTA"].ToString().Replace("'", "''") + "'");
                                    if (drs.Length > 0) {
                                        rMod = drs[0];
                                        mp.bIsModBus = System.Convert.ToBoolean(rMod["ISMODBUS"]);
                                    }
                                }
                                // bIsModBus and rMod are set together, so the Modbus branch always
                                // has the port row needed for baud rate, data bits, the PATITY and
                                // STOP columns.
                                if(mp.bIsModBus) {
                                    mp.porta_modbus = new wt_modbus();
                                    // The Modbus port name drops the last character of the stored
                                    // PORTA name, and both read and write timeouts come from the
                                    // node's T_ATTESA_RISPOSTA.
                                    mp.porta_modbus.Porta_Name = mp.sNome.Substring(0, mp.sNome.Length - 1);
                                    mp.porta_modbus.Porta_BaudRate = System.Convert.ToInt32(rMod["BAUDRATE"]);
                                    mp.porta_modbus.Porta_DataBits = System.Convert.ToInt32(rMod["DATABIT"]);
                                    mp.porta_modbus.Porta_Parity = (System.IO.Ports.Parity)System.Convert.ToInt32(rMod["PATITY"]);
                                    mp.porta_modbus.Porta_StopBits = (System.IO.Ports.StopBits)System.Convert.ToInt32(rMod["STOP"]);
                                    mp.porta_modbus.Porta_ReadTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                                    mp.porta_modbus.Porta_WriteTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                                } else {
                                    // Non-Modbus ports get a Comm channel with fixed settings
                                    // (1200 baud, 8 data bits, no parity, one stop bit, no flow
                                    // control) rather than values from the port table.
                                    mp.porta = new Comm();
                                    Comm mpComm = mp.porta;
                                    Comm.CommBaseTermSettings set = mpComm.settings;
                                    // i default sono intesi come false
                                    set.port = mp.sNome;        // instance of port                            
                                    set.autoReopen = false;     // true => in case of error automatic reconnection                            
                                    set.txFlowCTS = false;		// flow control
                                    set.txFlowDSR = false;
                                    set.txFlowX = false;
                                    set.rxFlowX = false;
                                    set.rxGateDSR = false;
                                    set.txWhenRxXoff = false;
                                    set.checkAllSends = false;
                                    set.breakLineOnChar = false; // false => using of send/receive length
                                    set.showAsHex = true;
                                    set.baudRate = 1200;		 // speed of port
                                    set.dataBits = 8;
                                    set.parity = Parity.none;
                                    set.stopBits = StopBits.one;
                                    // questi sono i tempi in cui si ottiene il risultato massimo una volta scritto il comando da inviare, quasi come far vedere il risultato 
                                    set.sendTimeoutMultiplier = 0;
                                    set.sendTimeoutConstant = 0;
                                    // impostazione del Baffer di ricezione
                                    set.rxLowWater = 0;
                                    set.rxHighWater = 0;
                                    // impostazione della coda di ricezione e trasmissione
                                    set.rxQueue = 26;
                                    set.txQueue = 512;
                                    // impostazione del numero massimo di byte in ricezione
                                    set.charsInLine = 256;
                                    // impostazione del flusso di trasmissione	e ricezione
                                    set.useRTS = HSOutput.online;
                                    set.useDTR = HSOutput.online;
                                    set.XonChar = ASCII.DLE;
                                    set.XoffChar = 0x0;
                                    set.lineBreakChar = 0;
                                    // handlers
                                    mpComm.OnShowMessage += porta_OnShowMessage;
                                    mpComm.OnCloseChannel += porta_OnCloseChannel;
                                    mpComm.OnOpenChannel += porta_OnOpenChannel;
                                    mpComm.OnReadBufferByte += porta_OnReadBufferByte;
                                    mpComm.OnErrorTimeOut += porta_OnErrorTimeOut;
                                    // Break messages are suppressed only when the node's
                                    // DEBUG_SERIAL_MSG column is non-null and equals "S".
                                    mpComm.DisableShow_BreakMessage = (_infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"] != DBNull.Value && _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == VERO);
                                }
                                _infoNodo.Porte.Add(mp);
                            } else {
                                mp = (Porta)_infoNodo.Porte[nPos];
                            }
                            Strumento strum = new Strumento();
                            strum.idDispositivo = (Guid)r["IDDISPOSITIVO"];
                            strum.idModulo = (Guid)r["IDMODULO"];
                            strum.sAcronimoSerie = (string)r["ACRONIMO"];
                            strum.Indirizzo = (int)r["INDIRIZZO_NR"];
                            strum.Descri = r["DESCRI"].ToString();
                            strum.Note = r["NOTE"].ToString();
                            strum.Abilitato = r["ABILITATO"].ToString().CompareTo(VERO) == 0;
                            strum.Stato = "10";
                            // Null RITARDO_ALLARME becomes 0; the 4 mA and 200 mA probe values
                            // likewise default to 0 when the column is null.
                            strum.RitardoAllarme_NOLINK = (int)(r["RITARDO_ALLARME"] == DBNull.Value ? 0 : r["RITARDO_ALLARME"]);
                            strum.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);
                            strum.Val4mA = r["VALSONDA_4"] != DBNull.Value ? float.Parse(r["VALSONDA_4"].ToString()) : 0;
                            strum.Val200mA = r["VALSONDA_200"] != DBNull.Value ? float.Parse(r["VALSONDA_200"].ToString()) : 0;
                            strum.UseModBus = r["MODBUS_ABILITATO"] != DBNull.Value && r["MODBUS_ABILITATO"].ToString() == VERO;
                            // The HAVE_MOD settings apply only to non-Modbus instruments. With
                            // HAVE_MOD set and VAL_MOD null, the instrument is marked
                            // ToConfigByMOD with ValMode -1. With VAL_MOD present, that value is
                            // used and ToConfigByMOD stays false.
                            if(!strum.UseModBus) {
                                if (r["HAVE_MOD"] != DBNull.Value && r["HAVE_MOD"].ToString() == VERO) {
                                    strum.WithMode = true;
                                    strum.ToConfigByMOD_CodCom = r["MODPOS_CODCOM"].ToString();
                                    strum.ToConfigByMOD_TypeApp = (int)r["MODPOS_TIPOAPP"];
                                    strum.ToConfigByMOD_Pos = (int)r["MODPOS_INIZIO"];
                                    if (r["VAL_MOD"] == DBNull.Value) {
                                        strum.ToConfigByMOD = true;
                                        strum.ValMode = -1;
                                    } else {
                                        strum.ToConfigByMOD = false;
                                        strum.ValMode = (int)r["VAL_MOD"];
                                    }
                                }
                                else {
                                    strum.ToConfigByMOD = false;
                                }
                            }
                            // Modbus instruments get their protocol from CaricaProtocolloModbus;
                            // the others get every command of their module, sorted by TIPOCOM.
                            if(strum.UseModBus) {
                                CaricaProtocolloModbus(strum, dtMBus, dtComm);
                            } else {
                                /// lista dei comandi di ogni modulo
                                DataTable dtCmds = dtComm.DaiComandi(strum.idModulo);
                                foreach (DataRow dr in dtCmds.Rows) {
                                    Guid idComando = (Guid)dr["IDCOMANDO"];
                                    Strumenti.Protocollo ic = new Strumenti.Protocollo();
                                    ic.CodiceComando = dr["CODICE"].ToString();
                                    ic.DescrizioneComando = dr["DESCRI"].ToString();
                                    ic.TipoApparecchiatura = (int)dr["TIPOAPP"];
                                    ic.SeqNr = (int)dr["NRSEQ"];
                                    CaricaProtocollo(dtComm, strum, idComando, dr["TIPOCOM"].ToString(), 'D'.ToString(), ic);
                                    CaricaProtocollo(dtComm, strum, idComando, dr["TIPOCOM"].ToString(), 'R'.ToString(), ic);
                                    // TIPOCOM 'L' goes to ProtMon, 'P' to ProtPar and 'C' to
                                    // ProtCom; any other letter is built but dropped. A TIPOCOM
                                    // that is not exactly one character makes char.Parse throw,
                                    // and the outer catch then clears the whole load.
                                    switch (char.Parse(dr["TIPOCOM"].ToString())) {
                                        case 'L':
                                            strum.ProtMon.Add(ic);
                                            break;
                                        case 'P':
                                            strum.ProtPar.Add(ic);
                                            break;
                                        case 'C':
                                            strum.ProtCom.Add(ic);
                                            break;
                                    }
                                }
                            }
                            // Formulas are parsed only when a handler is registered to receive
                            // them. The FORM_MIN column is used when it is non-null, otherwise
                            // FORM_MAX, and bFoundInMin tells the handler which of the two was
                            // taken.
                            if(addFormulaHandler!=null) {
                                DataTable dtFormParam = dtComm.DaiFormuleParametriAlnoTia(strum.idDispositivo);
                                bool bFoundInMin = false;
                                string sFormula = string.Empty;
                                foreach (DataRow drFP in dtFormParam.Rows){
                                    bFoundInMin = !(drFP["FORM_MIN"] == DBNull.Value);
                                    sFormula = bFoundInMin ? drFP["FORM_MIN"].ToString() : drFP["FORM_MAX"].ToString();
                                    Strumenti.Formula formula = new Strumenti.Formula();
                                    formula.formula = new System.Collections.ArrayList();
                                    formula.argomenti = new System.Collections.ArrayList();
                                    int nS = 0;
                                    string sT;
                                    // Splits the formula on single spaces. The loop takes the text
                                    // up to the next space, or the rest of the string when none is
                                    // left, and stops after that last token by setting nS to -1.
                                    while (nS >= 0){
                                        int nE = sFormula.IndexOf(" ", nS);
                                        if (nE > 0) {
                                            sT = sFormula.Substring(nS, nE - nS);
                                        } else {
                                            sT = sFormula.Substring(nS);
                                        }
                                        ElementoFormula ef = new ElementoFormula();
                                        // A token containing "ID(" has its three-character prefix
                                        // and last character removed. The remaining text is parsed
                                        // as a Guid and resolved through getIDVar to a variable
                                        // id, which is kept both in the element and in the
                                        // argument list. getIDVar also fills ef.dVal.
                                        if (sT.Contains("ID(")) {
                                            sT = sT.Trim().Substring("ID(".Length, sT.Length - ("ID(".Length + 1));
                                            ef.op = string.Empty;
                                            Guid idVar = _dispositivi.getIDVar(new Guid(sT), out ef.dVal);
                                            ef.idArg = idVar;
                                            formula.argomenti.Add(idVar);
                                        }
                                        else {
                                            // Any other token, such as an operator or a literal,
                                            // is handed to SetInfo and carries Guid.Empty as its
                                            // argument id.
                                            ef.SetInfo(sT.Trim());
                                            ef.idArg = Guid.Empty;
                                        }
                                        formula.formula.Add(ef);
                                        if (nE > 0) nS = nE + 1; else nS = -1;
                                    }
                                    addFormulaHandler(strum.idDispositivo,(Guid)drFP["ID"],formula, bFoundInMin);
                                }
                            }
                            // Audible alarm enabling is a node-wide setting copied into each
                            // instrument; a null ALLARME_ACUSTICO counts as disabled.
                            strum.AbilitaAllarmeSonoro = _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] != DBNull.Value ? _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo(VERO) == 0 : false;
                            strum.AllarmeSonoroEccitato = false;
                            mp.strumenti.Add(strum);
                            i++;
                        }
                        // -1 as percentage and false for the panel close the progress display
                        // opened before the loop; both are skipped when the device list is empty.
                        if (advancementPercentChanged != null) advancementPercentChanged(-1);
                        if ( advancementPanelToggled != null) advancementPanelToggled(false);
                    }
                }
            }
            catch (Exception ex) {
                if (errorMessageCallback != null) errorMessageCallback("CaricaNodo: " + ex.Message, true);
                _infoNodo.dtNodo = null;
                _infoNodo.Porte.Clear();
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Checks only that the node row exists in the database, without storing it. An already
        /// loaded dtNodo counts as registered even with zero rows, which differs from the check in
        /// CaricaNodo. Guid.Empty and exceptions both give false.
        /// </summary>
        public bool IsRegisteredNode() {
            bool bRes = true;
            if (_infoNodo.dtNodo != null) return bRes;
            else {
                if (_infoNodo.IDNodo == Guid.Empty) {
                    if (errorMessageCallback != null) errorMessageCallback("Error IDNode Restore: don't know IDNode!", true);
                    return false;
                }
            }
            try {
                dtNodo dtNd = new dtNodo(_dbConn);
                DataTable dt = dtNd.CaricaNodo(_infoNodo.IDNodo);
                if (dt == null || dt.Rows.Count <= 0) {
                    bRes = false;
                }
            }
            catch (Exception ex) {
                if (errorMessageCallback != null) errorMessageCallback("CaricaNodo: " + ex.Message, true);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Returns 0 on success and 1 on any exception, including a null dtNodo. It copies a fixed
        /// set of node columns from dr into the cached row 0 and never writes to the database.
        /// </summary>
        public int AggiornaNodo(DataRow dr) {
            int iRet = 0;
            try {
                // An empty table first gets a new row carrying dr's IDNODO, so that the
                // assignments to Rows[0] below have a target.
                if (_infoNodo.dtNodo.Rows.Count == 0) {
                    DataRow dr2 = _infoNodo.dtNodo.NewRow();
                    dr2["IDNODO"] = dr["IDNODO"];
                    _infoNodo.dtNodo.Rows.Add(dr2);
                }
                _infoNodo.dtNodo.Rows[0]["NOME"] = dr["NOME"];
                _infoNodo.dtNodo.Rows[0]["DESCRI"] = dr["DESCRI"];
                _infoNodo.dtNodo.Rows[0]["T_EV_LENTI"] = dr["T_EV_LENTI"];
                _infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"] = dr["T_EV_VELOCI"];
                _infoNodo.dtNodo.Rows[0]["T_SALVATAGGIO"] = dr["T_SALVATAGGIO"];
                _infoNodo.dtNodo.Rows[0]["T_RINFRESCO"] = dr["T_RINFRESCO"];
                _infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] = dr["T_ATTESA_RISPOSTA"];
                _infoNodo.dtNodo.Rows[0]["T_RITARDO"] = dr["T_RITARDO"];
                _infoNodo.dtNodo.Rows[0]["INUSO"] = dr["INUSO"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_NODOTWMA"] = dr["ALLARME_NODOTWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_PORTATWMA"] = dr["ALLARME_PORTATWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_INDTWMA"] = dr["ALLARME_INDTWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] = dr["ALLARME_ACUSTICO"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_RELE"] = dr["ALLARME_RELE"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] = dr["ALLARME_RITARDO"];
            }
            catch (Exception ex) {
                if (errorMessageCallback != null) errorMessageCallback("Strumenti.AggiornaNodo: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException,false);
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Returns 0 when the device is found, even if its flag was already equal to bAbilitato, 3
        /// when no instrument on any port has that id, and 1 on an exception.
        /// </summary>
        public int SettaAbilitato(Guid idDisp, bool bAbilitato) {
            int iRet = 0;
            try {
                bool bFoundInStrumenti = false;
                // Both loops stop at the first instrument whose idDispositivo matches; ids are
                // compared through their string forms.
                for (int i = 0; i < _infoNodo.Porte.Count && !bFoundInStrumenti; i++) {
                    for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count && !bFoundInStrumenti; j++) {
                        bFoundInStrumenti = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString().CompareTo(idDisp.ToString()) == 0;
                        if (bFoundInStrumenti) {
                            // Only an actual change of the flag has any effect. A re-enabled
                            // instrument has its Stato reset to "10". With monitoring active, the
                            // ABMON thread is started, as in AllineaDataTableMonitoraggio, to
                            // rebuild the monitoring data.
                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato != bAbilitato) {
                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato = bAbilitato;
                                if (bAbilitato) ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                if (_bMonitoraggio) {
                                    _thAbilitaMonitoraggio = new Thread(new ThreadStart(AbilitaMonitoraggio));
                                    _thAbilitaMonitoraggio.Name = "ABMON";
                                    _thAbilitaMonitoraggio.Priority = ThreadPriority.Highest;
                                    _thAbilitaMonitoraggio.Start();
                                }
                            }
                        }
                    }
                }
                if (!bFoundInStrumenti) {
                    iRet = 3;
                }
            }
            catch (Exception ex) {
                if (errorMessageCallback != null) errorMessageCallback("Strumenti.SettaAbilitato: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRet = 1;
            }
            return iRet;
        }
        #endregion
    }
}
