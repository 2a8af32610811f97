/*
 * Builds an in-memory model of one monitoring node from database tables and reacts when
 * instruments on its Modbus TCP ports lose or regain their link. A constructor stores the
 * connection and calls IniNodo and IniDataTables. CaricaNodo then loads the node row once, walks
 * its instrument list and creates or reuses one Porta per port name: Modbus TCP, Modbus RTU serial
 * or plain serial Comm. It attaches each Strumento to its port with its command protocols and,
 * when a listener is attached, its parsed formulas. Port events are forwarded to this class's own
 * events. The no-link handler times a delayed alarm per instrument, drives relay, siren and mail
 * callbacks, and keeps lost instruments in a shared table so the relay is released only after the
 * last one recovers.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

using System.Threading;
using System.IO.Ports;
using DBLibrary;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using COMLibrary;



namespace BLLibrary
{
    public partial class Strumenti
    {
        #region Commands
        private const int TENTATIVI_CICLO = 3;
        private const int TENTATIVI = 3;
        /// <summary>
        /// Yes/no flag values used by the database. CaricaNodo compares ABILITATO, HAVE_MOD,
        /// MODBUS_ABILITATO, MODBUS_TCPIP, DEBUG_SERIAL_MSG and the alarm columns against VERO, so
        /// any value other than exactly "S", including null, counts as no.
        /// </summary>
        private const string VERO = "S";
        private const string FALSO = "N";
        /// <summary>
        /// Upper bound for a sleep in milliseconds: 3 * 60 * 1000 = 180000.
        /// </summary>
        public const int MAX_SLEEPDURATION = 180000;//3 minuti

        /// <summary>
        /// Public labels naming the worker threads: all, monitoring enable, refresh, save,
        /// monitoring, user command and cycle. Being public constants, they can be read from
        /// outside the class.
        /// </summary>
        public const string THREAD_ALL = "ALL";
        public const string THREAD_ABILITAMON = "Abilita mon";
        public const string THREAD_REFRESH = "Refresh";
        public const string THREAD_SAVE = "Salvataggio";
        public const string THREAD_MON = "Monitoraggio";
        public const string THREAD_CMD = "COMANDO utente";
        public const string THREAD_CYCLE = "ciclo";
        const int PC_VER = 1800;


        #region Punti per scandire la tipologia
        /// <summary>
        /// Single-character codes for the time step of a variable: minute, hour, day, month and
        /// year. The codes mix cases, for example lowercase s for minute and uppercase M for month.
        /// </summary>
        public const string TIPOVAR_MINUTO = "s";
        public const string TIPOVAR_ORA = "o";
        public const string TIPOVAR_GIORNO = "G";
        public const string TIPOVAR_MESE = "M";
        public const string TIPOVAR_ANNO = "A";
        #endregion

        #endregion

        #region Private Member

        private bool _bEccitato = false;

        /// <summary>
        /// Relative log path that CaricaNodo rebuilds from the current time on every call.
        /// </summary>
        private string _nomeFileLog;
        /// <summary>
        /// Connection object passed to the dtNodo, dtComando and dtModBus helpers. dtDispositivo
        /// instead receives the connection string kept in _sConn.
        /// </summary>
        private DBConnection _dbConn;
        /// <summary>
        /// Node being modelled: it holds the node tables, the list of ports, the TWMA alarm
        /// instrument and the node ID. CaricaNodo treats a non-null dtNodo as already loaded.
        /// </summary>
        private Nodo _infoNodo;
        
        //Flags
        private bool _bMonitoraggio;
        /// <summary>
        /// One-element array, so any code holding a reference to the array sees changes made to its
        /// only slot. The first constructor marks the bus as free.
        /// </summary>
        private bool[] _busLibero = new bool[1];
        private string _sBusLibero = string.Empty;
        private string _sIDLingua = "IT";
        /// <summary>
        /// Connection string. It stays empty when the first constructor receives a null connection.
        /// </summary>
        private string _sConn = string.Empty;
        private ArrayList _ReceiveBuffer = new ArrayList();
        
        //Threads
        private Thread _monThread;
        private ManualResetEvent _attesaRisposta;
        private bool _bErrTimeout;
        private bool _bErrMsg;        
        
        private Thread _saveThread;
        private Thread _refreshThread;
        private Thread _timeoutThread;
        private Thread _timeoutThreadMonitoringTo;
        private Thread _cicliThread;
        /// <summary>
        /// Monitoring-thread flag kept in a one-element array, like _busLibero, so holders of the
        /// array share its value. The first constructor sets it to false.
        /// </summary>
        private bool[] _bThreadMon = new bool[1];
        private string _sThreadMon = string.Empty;

        //SincroThreads
        private ThreadUtilities.SincroThread _monSincroThread = new ThreadUtilities.SincroThread();
        private ThreadUtilities.SincroThread _saveSincroThread = new ThreadUtilities.SincroThread();
        private ThreadUtilities.SincroThread _refreshSincroThread = new ThreadUtilities.SincroThread();
        private ThreadUtilities.SincroThread _timeoutSincroThread = new ThreadUtilities.SincroThread();
        private ThreadUtilities.SincroThread _timeoutMonSincroThread = new ThreadUtilities.SincroThread();
        private ThreadUtilities.SincroThread _cicliSincroThread = new ThreadUtilities.SincroThread();
        
        //Tabelle
        private dtDispositivo _dispositivi;
        private dtNodoLog _logNodo;
        private dtDBShare _pubblica;
        private Hashtable _TentativiCiclo = new Hashtable();
        
        //used by threads
        private ManualResetEvent _sendOneMsgEvent;
        private Hashtable _sendOneMsgResult = new Hashtable();
        private Thread _timeoutSendMsgThread;
        private ThreadUtilities.SincroThread _timeoutSendMsgSincroThread = new ThreadUtilities.SincroThread();

        /// <summary>
        /// Instruments currently without link, keyed and valued by the same device Guid. The
        /// no-link handler adds an ID on the first lost-link report and removes it on recovery. The
        /// alarm relay is released only when this table becomes empty, so one recovered instrument
        /// does not clear an alarm still raised by another.
        /// </summary>
        private Hashtable _NoLinkInstrument = new Hashtable();
        private ArrayList _waitQueue = new ArrayList();
        private ArrayList _waitCmd = new ArrayList();
        /// <summary>
        /// Debug switches exposed through the DeepLog and IsLab properties.
        /// </summary>
        private bool _bDeepLog = false;
        private bool _bIsLaboratory = false;

        private bool _bEndingThread;
        private Thread _thAbilitaMonitoraggio;
        private bool _bStoRiavviando;
        private AutoResetEvent _autoEvent_REFRESH;
        private AutoResetEvent _autoEvent_LOG;
        private AutoResetEvent _autoEvent_CMD;
        private AutoResetEvent _autoEvent_CYCLE;
        private AutoResetEvent _autoEvent_MON;
        #endregion

        #region Contructories
        /// <summary>
        /// Builds the object around an existing connection. A null conn leaves _sConn empty and
        /// _dbConn null, and IniNodo and IniDataTables still run with that state. Monitoring starts
        /// off, the monitoring-thread flag starts false and the bus starts free.
        /// </summary>
        public Strumenti(DBLibrary.Connessione.DBConnection conn, Guid idNodo)
        {
            if (conn != null)
            {
                _sConn = conn.connectionString;
            }

            _dbConn = conn;
            IniNodo(idNodo);
            IniDataTables(idNodo);
            _bMonitoraggio = false;

            _bThreadMon[0] = false;

            _busLibero[0] = true;
        }

        /// <summary>
        /// Builds the object from a connection string. It creates its own DBConnection from that
        /// string, then runs the same node and table setup as the other constructor.
        /// </summary>
        public Strumenti(string connString, Guid idNodo)
        {
            _sConn = connString;
            _dbConn = new DBConnection(connString);
            IniNodo(idNodo);
            IniDataTables(idNodo);
            _bMonitoraggio = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Language ID, "IT" unless set.
        /// </summary>
        public string Lingua
        {
            get
            {
                return this._sIDLingua;
            }
            set
            {
                _sIDLingua = value;
            }
        }
        /// <summary>
        /// ID of the TWMA alarm instrument found by CaricaNodo. It is Guid.Empty when no instrument
        /// matched the node's alarm port and address.
        /// </summary>
        public Guid IDTWMA_Allarme
        {
            get
            {
                if (_infoNodo.TWMA_Allarme == null)
                    return Guid.Empty;
                else
                    return _infoNodo.TWMA_Allarme.idDispositivo;
            }
        }
        
        /// <summary>
        /// Reads and writes the node ID on _infoNodo. CaricaNodo refuses to load while this is
        /// Guid.Empty.
        /// </summary>
        public Guid IDNodo
        {
            get
            {
                return _infoNodo.IDNodo;
            }
            set
            {
                _infoNodo.IDNodo = value;
            }
        }
        #region PropertiesForDebug
        public bool DeepLog
        {
            get
            {
                return _bDeepLog;
            }
            set
            {
                _bDeepLog = value;
            }
        }


        public bool IsLab
        {
            get
            {
                return _bIsLaboratory;
            }
            set
            {
                _bIsLaboratory = value;
            }
        }

        #endregion
        #endregion





        // Questa è la funzione importante che carica tutta la lista dei dispositivi e di come sono fatti
        #region Public Methods
        public bool CaricaNodo(bool bForced)
        {
            // Result of CaricaNodo. It becomes false when no node row is found or an exception is
            // thrown. A node with no instruments still returns true.
            bool bRet = true;
            // Log path built from the current time without zero padding. For example, month 3,
            // hour 9 and minute 5 give LOG\<year>_3\LOG_9_5. It is set on every call, even when
            // the check below returns early.
            this._nomeFileLog = "LOG" + @"\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + @"\" + "LOG_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString();
            #region Controllo se dt e' gia popolato (evita di ricaricare ogni cambio schermata nuovo nodo)
            // A non-null dtNodo means the node was already loaded, so a repeated call returns true
            // without touching ports or instruments. To force a reload, dtNodo has to be cleared
            // first.
            if(_infoNodo.dtNodo!=null)
            {
                return bRet;//prevent a reload of the DataTable
            }
            
            #endregion
            // Without a node ID nothing can be queried, so the error goes to OnShowMessage and the
            // call fails.
            if (_infoNodo.IDNodo == Guid.Empty)
            {
                OnShowMessage("Error IDNode Restore: don't know IDNode!", true);
                return false;
            }
            try
            {
                dtNodo dtNodi = new dtNodo(_dbConn);
                // dtNodo.CaricaNodo returns the node row and also exposes the Nodo_Porte and
                // Nodo_IndirizziIP tables read right after. All later node settings are read from
                // Rows[0] of this table.
                _infoNodo.dtNodo = dtNodi.CaricaNodo(_infoNodo.IDNodo);
                if (_infoNodo.dtNodo != null && _infoNodo.dtNodo.Rows.Count > 0)
                {
                    _infoNodo.dtPorte = dtNodi.Nodo_Porte;
                    _infoNodo.dtIPAddress = dtNodi.Nodo_IndirizziIP;

                    // Helpers for instruments, commands and Modbus maps. dtDispositivo receives
                    // the connection string, while the other two receive the connection object.
                    dtDispositivo dtDispos = new dtDispositivo(_sConn);
                    dtComando dtCommands = new dtComando(_dbConn);
                    #region Define dtModBus
                    dtModBus dtModBusCommands = new dtModBus(_dbConn);
                    #endregion
                    // Instruments of the node. Each row becomes one Strumento attached to the port
                    // named in its PORTA column.
                    DataTable dtElencoStrumenti = dtDispos.ElencoNodo(_infoNodo.IDNodo, true);
                    if (dtElencoStrumenti.Rows.Count > 0)
                    {
                        // Progress reporting is optional: each panel event is raised only when a
                        // listener is attached.
                        if (OnShowAdvancementPanel != null)
                        { OnShowAdvancementPanel(true); }
                        int iCount = 1;
                        foreach(DataRow dtElRow in dtElencoStrumenti.Rows)
                        {
                            if (OnShowTitleAdvancementPanel != null)
                            { OnShowTitleAdvancementPanel("LOAD", dtElRow["DESCRI"].ToString() + " - " + iCount.ToString() + " di " + dtElencoStrumenti.Rows.Count.ToString(), "MDIMainForm_LOAD"); }
                            if (OnShowPercentageAdvancementPanel!=null)
                            { OnShowPercentageAdvancementPanel((100 * iCount) / dtElencoStrumenti.Rows.Count); }
                            #region Faccio il check se la riga è l'allarme TWMA, se si, allora carico i comandi senza passare dalla porta
                            // A row whose port and address both equal the node's ALLARME_PORTATWMA
                            // and ALLARME_INDTWMA, compared as strings, is also copied into
                            // TWMA_Allarme. That copy receives only its 'C' commands. The same row
                            // then continues below and is loaded as a normal instrument as well.
                            if (dtElRow["PORTA"].ToString() 
                                == this._infoNodo.dtNodo.Rows[0]["ALLARME_PORTATWMA"].ToString() &&
                                dtElRow["INDIRIZZO_NR"].ToString() 
                                == this._infoNodo.dtNodo.Rows[0]["ALLARME_INDTWMA"].ToString())
                            {
                                _infoNodo.TWMA_Allarme = new Strumento();
                                _infoNodo.TWMA_Allarme.idDispositivo = (Guid)dtElRow["IDDISPOSITIVO"];
                                _infoNodo.TWMA_Allarme.idModulo = (Guid)dtElRow["IDMODULO"];
                                _infoNodo.TWMA_Allarme.sAcronimoSerie = (string)dtElRow["ACRONIMO"];
                                _infoNodo.TWMA_Allarme.Indirizzo = ((int)dtElRow["INDIRIZZO_NR"]);
                                _infoNodo.TWMA_Allarme.Descri = dtElRow["DESCRI"].ToString();
                                _infoNodo.TWMA_Allarme.Note = dtElRow["NOTE"].ToString();
                                _infoNodo.TWMA_Allarme.Abilitato = (dtElRow["ABILITATO"].ToString().CompareTo(VERO) == 0);
                                // The alarm copy gets no instrument-specific no-link delay, unlike
                                // normal instruments, which read RITARDO_ALLARME.
                                _infoNodo.TWMA_Allarme.Stato = "10";
                                _infoNodo.TWMA_Allarme.RitardoAllarme_NOLINK = 0;
                                _infoNodo.TWMA_Allarme.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                DataTable dtListaComandi = dtCommands.DaiComandi(_infoNodo.TWMA_Allarme.idModulo);
                                for (int i = 0; i < dtListaComandi.Rows.Count; i++)
                                {
                                    DataRow drComand = dtListaComandi.Rows[i];
                                    // Only rows with TIPOCOM 'C' are kept for the alarm copy.
                                    // Monitoring and parameter commands are skipped.
                                    if (drComand["TIPOCOM"].ToString().CompareTo('C'.ToString()) == 0)
                                    {
                                        Guid idComando = (Guid)drComand["IDCOMANDO"];
                                        Protocollo Comando = new Protocollo();
                                        Comando.CodiceComando = drComand["CODICE"].ToString();
                                        Comando.DescrizioneComando = drComand["DESCRI"].ToString();
                                        Comando.TipoApparecchiatura = (int)drComand["TIPOAPP"];
                                        Comando.SeqNr = (int)drComand["NRSEQ"];
                                        // Both parts of a command are loaded into the same
                                        // Protocollo, first the 'D' part and then the 'R' part.
                                        CaricaProtocollo(dtCommands, _infoNodo.TWMA_Allarme, idComando, drComand["TIPOCOM"].ToString(), 'D'.ToString(), Comando);
                                        CaricaProtocollo(dtCommands, _infoNodo.TWMA_Allarme, idComando, drComand["TIPOCOM"].ToString(), 'R'.ToString(), Comando);
                                        _infoNodo.TWMA_Allarme.ProtCom.Add(Comando);
                                    }
                                }
                            }
                            #endregion

                            // Ports are shared by name. FindPorta returns the index of an existing
                            // Porta, or -1 if there is none. Instruments on the same port
                            // therefore attach to one object, and only the first of them creates
                            // and configures it.
                            int p = FindPorta(dtElRow["PORTA"].ToString());
                            Porta port;
                            if (p == -1)
                            {
                                port = new Porta();
                                port.sNome = dtElRow["PORTA"].ToString();
                                
                                port.Stato = "10";

                                DataRow drNodoPorta = null;
                                if (_infoNodo.dtPorte != null)
                                {
                                    // A name found in the node's port table is a serial port. Its
                                    // ISMODBUS flag chooses between Modbus RTU and plain serial.
                                    DataRow[] drfNodoPorta = _infoNodo.dtPorte.Select("PORTA = '" + dtElRow["PORTA"].ToString() + "'");
                                    if (drfNodoPorta.Length > 0)
                                    {
                                        drNodoPorta = drfNodoPorta[0];

                                        #region Set as MODBUS Communiation

                                        port.bIsModBus = Convert.ToBoolean(drNodoPorta["ISMODBUS"]);

                                        #endregion
                                    }
                                    else
                                    {
                                        // Otherwise the name is looked up as an ID in the IP
                                        // address table. A match makes the port Modbus TCP and
                                        // stores that ID in idPortaTCPIP. With no match in either
                                        // table, drNodoPorta stays null and the port falls through
                                        // to the plain serial setup.
                                        drfNodoPorta = _infoNodo.dtIPAddress.Select("ID = '" + dtElRow["PORTA"].ToString() + "'");
                                        if (drfNodoPorta.Length > 0)
                                        {
                                            drNodoPorta = drfNodoPorta[0];
                                            port.idPortaTCPIP = dtElRow["PORTA"].ToString();
                                            #region Set as MODBUS Communiation
                                            port.bIsModBus = true;
                                            port.bIsModBusTCPIP = true;
                                            #endregion
                                        }
                                    }
                                }
                                #region Create and Setting MODBUS Communiation
                                // Modbus TCP setup. The reading mode follows the node's
                                // asynch/synch setting, and the wait time is T_EV_VELOCI seconds.
                                // The port's name is replaced by the NOME of the IP row, and its
                                // events are routed to this class's handlers.
                                if (port.bIsModBusTCPIP)
                                {
                                    // Looks up the same IP row again, the one already matched
                                    // above.
                                    DataRow[] drfNodoTCPPort = _infoNodo.dtIPAddress.Select("ID = '" + dtElRow["PORTA"].ToString() + "'");
                                    port.porta_modbustcpip = new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP();
                                    port.porta_modbustcpip.IsReadingAsynch = this._infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch;
                                    port.porta_modbustcpip.WaitingReadingTime = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"], 0);
                                    port.sNome = drfNodoTCPPort[0]["NOME"].ToString();
                                    // The address and TCP port come from the INDIRIZZOIP and PORTA
                                    // columns of the IP row.
                                    port.SetupPortaTCPIP(drfNodoTCPPort[0]["INDIRIZZOIP"].ToString(), Convert.ToInt32(drfNodoTCPPort[0]["PORTA"]), true);
                                    port.OnConnected += new Porta.Connected(wt_modbustcpip_OnConnected);
                                    port.OnNoLink += new Porta.NoLink(wt_modbustcpip_OnNoLink);
                                    port.OnRead += new Porta.ReadVar(wt_modbustcpip_OnRead);
                                    port.OnUpdate += new Porta.UpdateVar(wt_modbus_tcpip_OnUpdate);
                                    port.OnShowMessage += new Porta.ShowMessage(wt_modbustcpip_OnShowMessage);
                                    port.OnShowState += new Porta.ShowMessage(wt_modbustcpip_OnShowState);
                                    port.OnGetMessage += new Porta.GetMessage(wt_modbustcpip_OnGetMessage);
                                }
                                else if (port.bIsModBus)
                                {
                                    // Modbus RTU setup. The serial port name is the stored name
                                    // without its last character, so a five-character name keeps
                                    // its first four. Line settings come from the node's port row,
                                    // and both timeouts come from T_ATTESA_RISPOSTA.
                                    port.porta_modbus = new wtProtocols.wt_modbus_RTU_Serial_Synchro();
                                    port.porta_modbus.Porta_Name = port.sNome.Substring(0, port.sNome.Length - 1);
                                    port.porta_modbus.Porta_BaudRate = Convert.ToInt32(drNodoPorta["BAUDRATE"]);
                                    port.porta_modbus.Porta_DataBits = Convert.ToInt32(drNodoPorta["DATABIT"]);
                                    // Parity and stop bits are stored as integers in the PATITY
                                    // and STOP columns and cast straight to the System.IO.Ports
                                    // enums.
                                    port.porta_modbus.Porta_Parity = (Parity)Convert.ToInt32(drNodoPorta["PATITY"]);
                                    port.porta_modbus.Porta_StopBits = (StopBits)Convert.ToInt32(drNodoPorta["STOP"]);
                                    port.porta_modbus.Porta_ReadTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                                    port.porta_modbus.Porta_WriteTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                                }
                                else
                                #endregion
                                {
                                    // tutto quel che viene dopo è per il cablaggio. 
                                    //Set SerialComm properties
                                    port.porta = new Comm();
                                    // Plain serial setup with fixed line settings: 1200 baud, 8
                                    // data bits, no parity, one stop bit, no flow control, RTS and
                                    // DTR enabled, and hex display. Unlike the Modbus ports, none
                                    // of these values come from the database.
                                    port.porta.settings.port = port.sNome;
                                    port.porta.settings.autoReopen = false;
                                    port.porta.settings.txFlowCTS = false;
                                    port.porta.settings.txFlowDSR = false;
                                    port.porta.settings.txFlowX = false;
                                    port.porta.settings.rxFlowX = false;
                                    port.porta.settings.rxGateDSR = false;
                                    port.porta.settings.txWhenRxXoff = false;
                                    port.porta.settings.checkAllSends = false;
                                    port.porta.settings.breakLineOnChar = false;
                                    port.porta.settings.showAsHex = true;
                                    port.porta.settings.baudRate = 1200;
                                    port.porta.settings.dataBits = 8;
                                    port.porta.settings.parity = Comm.Parity.None;
                                    port.porta.settings.stopBits = Comm.StopBits.One;
                                    port.porta.settings.sendTimeoutMultiplier = 0;
                                    port.porta.settings.sendTimeoutConstant = 0;
                                    port.porta.settings.rxLowWater = 0;
                                    port.porta.settings.rxHighWater = 0;
                                    port.porta.settings.rxQueue = 26;
                                    port.porta.settings.txQueue = 512;
                                    port.porta.settings.charsInLine = 256;
                                    port.porta.settings.useRTS = Comm.HSOutput.Active;
                                    port.porta.settings.useDTR = Comm.HSOutput.Active;
                                    port.porta.settings.XonChar = (Comm.ASCII)0x10;
                                    port.porta.settings.XoffChar = 0x00;
                                    port.porta.settings.lineBreakChar = 0x00;
                                    // Serial events for messages, channel open and close, received
                                    // bytes and timeouts go to this class's porta_ handlers.
                                    port.porta.OnShowMessage += new COMLibrary.Comm.ShowMessage(porta_OnShowMessage);
                                    port.porta.OnCloseChannel += new COMLibrary.Comm.CommEvent(porta_OnCloseChannel);
                                    port.porta.OnOpenChannel += new COMLibrary.Comm.CommEvent(porta_OnOpenChannel);
                                    port.porta.OnReadBufferByte += new COMLibrary.Comm.ReadBufferByte(porta_OnReadBufferByte);
                                    port.porta.OnErrorTimeOut += new COMLibrary.Comm.ErrorTimeOut(porta_OnErrorTimeOut);
                                    #region Debug Properties
                                    // DEBUG_SERIAL_MSG equal to "S" sets DisableShow_BreakMessage.
                                    // A null or any other value leaves it false.
                                    port.porta.DisableShow_BreakMessage = _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"] != DBNull.Value &&
                                        _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == VERO;

                                    #endregion
                                }
                                // A port is added to the node only when it is created. Later rows
                                // reach it again through FindPorta.
                                _infoNodo.Porte.Add(port);
                            }
                            else
                            {
                                port = (Porta)_infoNodo.Porte[p];
                            }
                            // Builds the instrument from its row. It starts in state "10" with a
                            // zeroed no-link countdown.
                            Strumento strum = new Strumento();
                            strum.idDispositivo = (Guid)dtElRow["IDDISPOSITIVO"];
                            strum.idModulo = (Guid)dtElRow["IDMODULO"];
                            strum.sAcronimoSerie = (string)dtElRow["ACRONIMO"];
                            strum.Indirizzo = ((int)dtElRow["INDIRIZZO_NR"]);
                            strum.Descri = dtElRow["DESCRI"].ToString();
                            strum.Note = dtElRow["NOTE"].ToString();
                            strum.Abilitato = (dtElRow["ABILITATO"].ToString().CompareTo(VERO) == 0);
                            strum.Stato = "10";
                            // Extra no-link delay for this instrument, in minutes, because the
                            // no-link handler adds it to ALLARME_RITARDO and compares the sum with
                            // TotalMinutes. A null value becomes 0, so only the node delay
                            // applies.
                            strum.RitardoAllarme_NOLINK = (int)(dtElRow["RITARDO_ALLARME"] == DBNull.Value ? 0 : dtElRow["RITARDO_ALLARME"]);
                            strum.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);
                            #region Valori sonda
                            // Probe values at 4 mA and 200 mA. Null becomes 0; otherwise the text
                            // form is parsed with float.Parse, which follows the current culture's
                            // number format.
                            strum.Val4mA = dtElRow["VALSONDA_4"] == DBNull.Value ? 0 : float.Parse(dtElRow["VALSONDA_4"].ToString());
                            strum.Val200mA = dtElRow["VALSONDA_200"] == DBNull.Value ? 0 : float.Parse(dtElRow["VALSONDA_200"].ToString());
                            #endregion                        
                            // The two Modbus flags are separate columns. When both are set, TCP
                            // wins, as the protocol choice below shows.
                            strum.UseModBus = dtElRow["MODBUS_ABILITATO"]!=DBNull.Value && dtElRow["MODBUS_ABILITATO"].ToString() == VERO;
                            #region Setup Modbus TCPIP
                            strum.UseModBusTCPIP = dtElRow["MODBUS_TCPIP"] != DBNull.Value && dtElRow["MODBUS_TCPIP"].ToString() == VERO;
                            #endregion
                            // Only non-Modbus instruments can have a mode. With HAVE_MOD = "S",
                            // the mode command, device type and start position are read. A null
                            // VAL_MOD sets ToConfigByMOD and ValMode -1; otherwise the stored mode
                            // is used. Modbus instruments keep the Strumento defaults for these
                            // fields.
                            if (!strum.UseModBus)
                            {
                                if (dtElRow["HAVE_MOD"] != DBNull.Value && dtElRow["HAVE_MOD"].ToString() == VERO)
                                {
                                    strum.WithMode = true;
                                    #region To Configure the Dispositive by Mode
                                    strum.ToConfigByMOD_CodCom = dtElRow["MODPOS_CODCOM"].ToString();
                                    strum.ToConfigByMOD_TypeApp = (int)dtElRow["MODPOS_TIPOAPP"];
                                    strum.ToConfigByMOD_Pos = ((int)dtElRow["MODPOS_INIZIO"]);
                                    if (dtElRow["VAL_MOD"] == DBNull.Value)
                                    {
                                        strum.ToConfigByMOD = true;
                                        strum.ValMode = -1;
                                    }
                                    else
                                    {
                                        strum.ToConfigByMOD = false;
                                        strum.ValMode = (int)dtElRow["VAL_MOD"];
                                    }
                                    #endregion
                                }
                                else
                                {
                                    strum.ToConfigByMOD = false;
                                }
                            }
                            






                            #region Check of Mod Bus TCP IP
                            // Chooses where protocols come from. Modbus TCP instruments load
                            // through their port's TCP object, RTU instruments through the
                            // dtModBus tables, and all others through the raw command rows below.
                            if (strum.UseModBusTCPIP)
                            {
                                CaricaProtocolloModbusTCPIP(port.porta_modbustcpip, strum, dtModBusCommands, dtCommands);
                            }
                            else if (strum.UseModBus)
                            {
                                CaricaProtocolloModbus(strum, dtModBusCommands, dtCommands);
                            }
                            else
                            #endregion
                            {
                                // Each command row becomes one Protocollo with its 'D' and 'R'
                                // parts and is sorted by TIPOCOM: 'L' into monitoring, 'P' into
                                // parameters and 'C' into commands. Any other type still loads its
                                // parts but is added to no list. char.Parse throws unless TIPOCOM
                                // is exactly one character, which ends the whole load in the catch
                                // below.
                                foreach (DataRow drComand in dtCommands.DaiComandi(strum.idModulo).Rows)
                                {
                                    Guid idComando = (Guid)drComand["IDCOMANDO"];
                                    Protocollo Comando = new Protocollo();
                                    Comando.CodiceComando = drComand["CODICE"].ToString();
                                    Comando.DescrizioneComando = drComand["DESCRI"].ToString();
                                    Comando.TipoApparecchiatura = (int)drComand["TIPOAPP"];
                                    Comando.SeqNr = (int)drComand["NRSEQ"];
                                    CaricaProtocollo(dtCommands, strum, idComando, drComand["TIPOCOM"].ToString(), 'D'.ToString(), Comando);
                                    CaricaProtocollo(dtCommands, strum, idComando, drComand["TIPOCOM"].ToString(), 'R'.ToString(), Comando);


                                    switch (char.Parse(drComand["TIPOCOM"].ToString()))
                                    {
                                        case 'L':
                                            strum.ProtMon.Add(Comando);
                                            break;
                                        case 'P':
                                            strum.ProtPar.Add(Comando);
                                            break;
                                        case 'C':
                                            strum.ProtCom.Add(Comando);
                                            break;
                                    }
                                }

                            }












                            #region Carico le Formule di ogni dispositivo
                            // Formulas are parsed only when an OnAddFormula listener is attached.
                            // The parsed formulas are handed to that listener.
                            if (this.OnAddFormula != null)
                            {
                                DataTable dtListaFormulePar = dtCommands.DaiFormuleParametriAlnoTia(strum.idDispositivo);
                                bool bFM_Min = false;
                                string sFormFull = string.Empty;
                                foreach (DataRow drForm in dtListaFormulePar.Rows)
                                {
                                    // When FORM_MIN is present it is used, and the listener is
                                    // told this is a minimum formula. Otherwise FORM_MAX is used.
                                    bFM_Min = (drForm["FORM_MIN"] != DBNull.Value);
                                    sFormFull = (bFM_Min)?drForm["FORM_MIN"].ToString():drForm["FORM_MAX"].ToString();
                                    Strumenti.Formula FormDef = new Formula();
                                    FormDef.formula = new ArrayList();
                                    FormDef.argomenti = new ArrayList();
                                    int iSpacePos = 0;
                                    // Splits the formula text on single spaces. Each pass takes
                                    // text from iSpacePos up to the next space. The last token
                                    // runs to the end of the text and sets iSpacePos to -1, which
                                    // stops the loop. For example, "ID(x) + 2" gives the tokens
                                    // "ID(x)", "+" and "2". Two adjacent spaces give an empty
                                    // token. A space at position 0 is not treated as a split,
                                    // since only positions above 0 count, so the whole text
                                    // becomes one token.
                                    while (iSpacePos >= 0)
                                    {
                                        int iPosSpace = sFormFull.IndexOf(" ", iSpacePos);
                                        string sFormItem;
                                        if (iPosSpace > 0)
                                        {
                                            sFormItem = sFormFull.Substring(iSpacePos, iPosSpace - iSpacePos);
                                        }
                                        else
                                        {
                                            sFormItem = sFormFull.Substring(iSpacePos);
                                        }
                                        ElementoFormula ElemForm = new ElementoFormula();

                                        // A token containing ID( is an argument. For example,
                                        // "ID(abc)" has length 7, so Substring(3, 7 - 4) yields
                                        // "abc", which is parsed as a Guid. getIDVar maps that
                                        // Guid to a variable ID and fills dVal, and the ID goes
                                        // both into the element and into the formula's argument
                                        // list.
                                        if (sFormItem.Contains("ID("))
                                        {
                                            sFormItem = sFormItem.Trim().Substring("ID(".Length, sFormItem.Length - ("ID(".Length + 1));
                                            ElemForm.op = string.Empty;
                                            Guid idVarForm = _dispositivi.getIDVar(new Guid(sFormItem), ref ElemForm.dVal);
                                            ElemForm.idArg = idVarForm;
                                            FormDef.argomenti.Add(idVarForm);
                                        }
                                        else
                                        {
                                            // Every other token is trimmed and passed to SetInfo,
                                            // and its argument ID is left empty.
                                            ElemForm.SetInfo(sFormItem.Trim());
                                            ElemForm.idArg = Guid.Empty;
                                        }
                                        FormDef.formula.Add(ElemForm);

                                        if (iPosSpace > 0)
                                        {
                                            iSpacePos = iPosSpace + 1;
                                        }
                                        else
                                        {
                                            iSpacePos = -1;
                                        }
                                    }
                                    // Each parsed formula is passed on with the instrument ID and
                                    // the formula row's ID.
                                    this.OnAddFormula(strum.idDispositivo, (Guid)drForm["ID"], FormDef, bFM_Min);
                                }
                            }
                            #endregion
                            // Siren use is a node-wide setting copied to every instrument, with
                            // null counting as off. Each instrument starts with its siren not yet
                            // triggered.
                            strum.AbilitaAllarmeSonoro = (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] != DBNull.Value?_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0: false);
                            strum.AllarmeSonoroEccitato = false;
                            // The instrument is attached to its port. A TWMA alarm row ends up
                            // both here and in TWMA_Allarme.
                            port.strumenti.Add(strum);

                            iCount++;
                        }
                        if (OnShowPercentageAdvancementPanel != null)
                        { OnShowPercentageAdvancementPanel(-1); }
                        if (OnShowAdvancementPanel != null)
                        { OnShowAdvancementPanel(false); }
                    }
                }
                else
                {
                    // No node row exists for the ID, so the call returns false.
                    _infoNodo.dtNodo = null;
                    bRet = false;
                }
            }
                    catch (Exception Ex)
                    {
                        // Any exception, such as a failed cast or parse in one row, stops the rest
                        // of the load. Ports and instruments added before it are dropped.
                        OnShowMessage("CaricaNodo: " + Ex.Message, true);
                        _infoNodo.dtNodo = null;
                        _infoNodo.Porte.Clear();
                        bRet = false;
                    }
            
            return bRet;
        }
        /// <summary>
        /// Returns the text for msgid from OnGetMessage, or msgDef when that text is null or empty.
        /// </summary>
        private string wt_modbustcpip_OnGetMessage(string msgid, string msgDef)
        {
            string sMsg = OnGetMessage(msgid, msgDef);
            if (!String.IsNullOrEmpty(sMsg))
                return sMsg;
            return msgDef;
        }

        void wt_modbus_tcpip_OnUpdate(Guid sIDDisp, Guid idVar, float dVal)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Called by a Modbus TCP port with true while an instrument has no link and with false
        /// when it answers again. The first true report starts a countdown and logs the event.
        /// Later true reports raise the relay, siren and mail only once ALLARME_RITARDO plus the
        /// instrument's own delay, in minutes, has elapsed. Every report also updates the device
        /// status row. Errors are caught and shown, never thrown back to the port.
        /// </summary>
        void wt_modbustcpip_OnNoLink(Strumento strum, bool bIsNoLink)
        {
            try
            {
                // Time of this report, written to the database as the alarm time.
                DateTime NOLINK_TimeAlarm = DateTime.Now;
                if (bIsNoLink)
                {
                    #region NO LINK - Alarm delay, Rele, Horn, Send Mail and Database
                    string sMessage = string.Empty;
                    bool bMailSuccess = false;
                    this.OnShowState("NO LINK: " + strum.Descri, true);
                    // State "1" means this outage was already seen, so this report checks the
                    // delay. Any other state starts a new countdown in the else branch.
                    if (strum.Stato == "1")
                    {
                        // Elapsed time since the first report. With ALLARME_RITARDO 5 and an
                        // instrument delay of 2, the alarms start on the first report at least 7
                        // minutes after the link was lost.
                        strum.NOLINK_Timer_CountDown = DateTime.Now.Subtract(strum.NOLINK_TimeAlarm);
                        if (strum.NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + strum.RitardoAllarme_NOLINK)
                        {
                            // The relay is raised on every report past the delay while the node
                            // enables it. The siren is started once per instrument, guarded by
                            // AllarmeSonoroEccitato.
                            if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo(VERO) == 0)
                            {
                                this.OnShowState("NO LINK - AVVIO RELE ALLARME", true);
                                if (OnEccitaReleAllarme != null)
                                {
                                    OnEccitaReleAllarme();
                                }
                            }
                            if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo(VERO) == 0
                                && strum.AbilitaAllarmeSonoro && !strum.AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                            {
                                OnEccitaAllarmeSonoro();
                                strum.AllarmeSonoroEccitato = true;
                            }

                            //send mail no link!
                            if (this.OnSendMail != null && !strum.NOLINK_SendMail)
                            {
                                ArrayList lSendMailState = new ArrayList();
                                sMessage = string.Empty;
                                lSendMailState.Add("1");
                                if (OnSendMail(strum.idDispositivo, lSendMailState, null, out sMessage))
                                {
                                    // An empty message from the mail handler is replaced by the
                                    // localized pnlStorico_1 text before it is written.
                                    if (sMessage == string.Empty && OnGetLocaleDescri != null)
                                    {
                                        sMessage = OnGetLocaleDescri("pnlStorico_1");
                                    }
                                    strum.SendMail = strum.NOLINK_SendMail = true;
                                    // Writes the status row with the mail flags set. A return
                                    // value of 0 counts as success and skips the plain update
                                    // below.
                                    bMailSuccess = _dispositivi.AggiornaStato(strum.idDispositivo, "1", sMessage, NOLINK_TimeAlarm, (int)strum.NOLINK_Timer_CountDown.TotalMinutes, true, true) == 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // First report of an outage: the state becomes "1", the timer restarts and
                        // the mail flag is cleared, so every new outage can send its own mail.
                        // Forced_Log writes the event at once, and the ID joins _NoLinkInstrument
                        // only if it is not already there.
                        strum.Stato = "1";
                        strum.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                        strum.NOLINK_TimeAlarm = DateTime.Now;
                        strum.NOLINK_SendMail = false;
                        string sLogMessage = string.Empty;
                        if (OnGetLocaleDescri != null)
                        {
                            sLogMessage = OnGetLocaleDescri("pnlStorico_1");
                        }
                        _dispositivi.Forced_Log(strum.idDispositivo, "1", sLogMessage);
                        if (!_NoLinkInstrument.ContainsKey(strum.idDispositivo))
                        {
                            _NoLinkInstrument.Add(strum.idDispositivo, strum.idDispositivo);
                        }
                    }

                    //update station no link!
                    sMessage = string.Empty;
                    // Every report also writes the elapsed minutes to the status row, unless the
                    // mail branch has already written it successfully.
                    if (OnGetLocaleDescri != null)
                    {
                        sMessage = OnGetLocaleDescri("pnlStorico_1");
                    }
                    if (!bMailSuccess)
                    {
                        _dispositivi.AggiornaStato(strum.idDispositivo, "1", sMessage, NOLINK_TimeAlarm, (int)strum.NOLINK_Timer_CountDown.TotalMinutes, false, false);
                    }
                    #endregion
                }
                else
                {
                    #region LINK RESTORED - Send Mail and update Database
                    // Recovery. A recovery mail is sent only when a no-link mail went out for this
                    // outage. On success both mail flags are cleared and state "10" is written
                    // with zero minutes.
                    string sMessage = string.Empty;
                    bool bMailSuccess = false;

                    //send mail recover!
                    if (this.OnSendMail != null && strum.NOLINK_SendMail == true)
                    {
                        ArrayList lSendMailState = new ArrayList();
                        sMessage = string.Empty;
                        // The recovery mail gets an empty state list, where the no-link mail
                        // passes "1".
                        if (OnSendMail(strum.idDispositivo, lSendMailState, null, out sMessage))
                        {
                            strum.SendMail = strum.NOLINK_SendMail = false;
                            bMailSuccess = _dispositivi.AggiornaStato(strum.idDispositivo, "10", sMessage, NOLINK_TimeAlarm, 0, true, true) == 0;
                        }
                    }

                    //update station recover!
                    if (!bMailSuccess)
                    {
                        _dispositivi.AggiornaStato(strum.idDispositivo, "10", sMessage, NOLINK_TimeAlarm, 0, false, false);
                    }

                    #region No more instrument in NOLINK: stop the ALARM RELE
                    // The instrument leaves the lost set. The relay is released only when no lost
                    // instrument remains, whatever order the instruments recover in.
                    if (_NoLinkInstrument.ContainsKey(strum.idDispositivo))
                    {
                        _NoLinkInstrument.Remove(strum.idDispositivo);
                    }

                    if (_NoLinkInstrument.Count == 0)
                    {
                        if (OnDiseccitaReleAllarme!=null)
                        {
                            OnDiseccitaReleAllarme();
                        }
                    }
                    #endregion
                    #endregion
                }
            }
            catch (Exception Ex)
            {
                // The error is shown with the current class information and is not rethrown, so it
                // never reaches the port that raised the event.
                OnShowMessage(wtProtocols.Log.wtTraceUtilities.GetCurrentInfoClass() + "-> " + Ex.Message, false);
            }
        }
        /// <summary>
        /// Passes state text from the Modbus TCP port to this class's OnShowState event.
        /// </summary>
        private void wt_modbustcpip_OnShowState(string msg, bool bShow)
        {
            OnShowState(msg, bShow);
        }

        /// <summary>
        /// Passes message text from the Modbus TCP port to this class's OnShowMessage event.
        /// </summary>
        private void wt_modbustcpip_OnShowMessage(string msg, bool bShow)
        {
            OnShowMessage(msg, bShow);
        }
        #endregion 







        #region ComandiServizio
        #region ComandoUtente
        private Thread _invioComandiUtente;
        #endregion
        #endregion

   }
}
