/*
 * Models field instruments, serial and Modbus ports, protocol tables and alarm timers as plain
 * data classes that the rest of Strumenti fills and reads. It also evaluates measurement formulas
 * stored in prefix (Polish) notation. Formula elements are parsed from text by
 * ElementoFormula.SetInfo, argument values are set with Formula.SettaArgomento, and
 * Formula.Calcola then walks the element list recursively and returns 999999 on any failure. Porta
 * wires a Modbus TCP/IP object to handlers that turn readings into OnRead events, raise OnNoLink
 * on timeouts and lost or restored links, and rebuild the connection after errors.
 * Autoriconoscimento opens a serial port, sends a recognition frame to one address, and waits on a
 * shared event that the receive, timeout and watchdog paths signal.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using COMLibrary;
using wtProtocols;
using DBLibrary;
namespace BLLibrary
{
    public partial class Strumenti
    {
        #region Tipi per l'elaborazione di misure
        //Formato del tag di un addendo
        class Addendo
        {
            //Posizione nel frame
            public int iPos;
            //Coefficiente moltiplicativo
            public double dCoeff;
            //è una costante
            public bool bConst;
            //Valore della costante
            public float vValoreCostante;
            //Come accedere ad una variabile
            public Guid IDVar = Guid.Empty;
        }

        //Formato del tag di una misura
        class AlgoritmoMisura
        {
            //id della misura
            public Guid idMisura;
            //Nome della misura
            public string Nome = string.Empty;
            //Unità di misura
            public string UdM = string.Empty;
            //Questa misura è visibile a livello utente?
            public bool Princ;
            //Visibile a livello di impostazione?
            public bool Vis;
            //Va salvata nel DB?
            public bool Save;
            //Elenco addendi
            public ArrayList addendi = new ArrayList();
        }
        //Formato del tag di un limite
        class ParametroLimite
        {
            //id del parametro
            public Guid idVariabile;
            //Tipo del parametro
            public string sTipo = string.Empty;
            //E' il minimo?
            public bool bIsMin;
            //E' una formula
            public bool bIsFormula;
        }
        //Formato del tag di un offset
        class ParametroOffset
        {
            //id del parametro
            public Guid idVariabile;
            //Tipo del parametro
            public string sTipo = string.Empty;
        }
        //Formato del tag di un parametro
        class AlgoritmoParametro
        {
            //id del parametro
            public Guid idParametro;
            //Nome del parametro
            public string Nome = string.Empty;
            //Visibile a livello di impostazione?
            public bool Vis;
            //Va salvata nel DB?
            public bool Save;
            //Elenco addendi del parametro
            public ArrayList addendi = new ArrayList();
            /// <summary>
            /// Elenco limiti del parametro
            /// </summary>
            public ArrayList limiteDi = new ArrayList();
            /// <summary>
            /// Elenco offset del parametro
            /// </summary>
            public ArrayList OffsetDi = new ArrayList();
        }
        #endregion
        #region Gestione formule
        //Definisce un'elemento della formula di tipo numero, variabile (id) o operatore
        public class ElementoFormula
        {
            //Specifica l'operatore, se l'elemento è un'operatore
            public string op;
            //Specifica l'identificativo variabile, se l'elemento è una variabile
            public Guid idArg;
            //Specifica un valore numerico, se l'elemento è una costante
            public double dVal;
            /// <summary>
            /// Compila l'elemento della formula
            /// </summary>
            /// <param name="sInfo"></param>
            public void SetInfo(string sInfo)
            {
                // Any exception while parsing is swallowed, so a bad token never stops the formula
                // from loading; the element just keeps whatever op and dVal it had reached.
                try
                {
                    // Detection works by substring: any token containing +, /, * or the word min or
                    // max, or a lone "-", is stored verbatim as the operator, and everything else
                    // (a negative constant such as "-3" too) goes to the numeric branch. A "daymax"
                    // token also matches the "max" test, which does no harm because the whole string
                    // is kept either way.
                    if (sInfo.Contains("+") || sInfo.Trim() == "-" || sInfo.Contains("/") || sInfo.Contains("*") || sInfo.Contains("min") || sInfo.Contains("max")  || sInfo.Contains("daymax"))
                        op = sInfo;
                    else
                    {
                        this.op = string.Empty;
                        NumberFormatInfo fi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                        string sSeparator = fi.NumberDecimalSeparator;
                        // Formula text always uses a dot as its decimal mark. The dot is swapped
                        // for the separator of the culture that Convert.ToDouble reads with, so
                        // under a culture with a comma separator "2.5" becomes "2,5" before it is
                        // converted.
                        sInfo = sInfo.Replace(".", sSeparator);
                        dVal = Convert.ToDouble(sInfo);
                    }
                }
                catch
                { }
            }
        }
        //Definisce la formula con gli argomenti
        public class Formula
        {
            //Indice di scansione degli elementi della formula
            int iScan;
            //Memorizza gli elementi della formula (polacca diretta)
            public ArrayList formula;
            //Memorizza l'elenco degli argomenti della formula
            public ArrayList argomenti;
            /// <summary>
            /// Esegue il calcolo della formula
            /// </summary>
            /// <returns>Risultato della formula</returns>
            public double Calcola()
            {
                //Posiziona l'indice iteratore all'inizio dell'ArrayList
                iScan = 0;
                // 999999 is the error sentinel. It is the start value and is also returned when
                // NotPolaccaDiretta throws, for example when the element list ends before an
                // operator has both of its operands.
                double dRis = 999999;
                try
                {
                    //INTERPRETAZIONE DI UNA NOTAZIONE POLACCA DIRETTA
                    dRis = NotPolaccaDiretta();
                }
                catch
                { dRis = 999999; }//ha restituito il mio insolito valore di errore
                
                // The result is either the computed value or 999999; the formula list itself is
                // left unchanged, so Calcola can be run again after new argument values are set.
                return dRis;
            }
            /// <summary>
            /// Setta il valore di un'argomento della formula
            /// </summary>
            /// <param name="idArgomento">id dell'argomento</param>
            /// <param name="dVal">Valore</param>
            /// <returns></returns>
            public bool SettaArgomento(Guid idArgomento, double dVal)
            {
                bool bRet = false;
                // Every element whose idArg matches receives the value, so an argument that the
                // formula uses more than once has it at each place. The return value is false when
                // no element carries the id. formula must already be assigned or the Count access
                // throws.
                for (int ic = 0; ic < formula.Count; ic++)
                {
                    if (((ElementoFormula)formula[ic]).idArg == idArgomento)
                    {
                        ((ElementoFormula)formula[ic]).dVal = dVal;
                        bRet = true;
                    }
                }
                return bRet;
            }
            /// <summary>
            /// Calcola la formula
            /// </summary>
            /// <returns>Risultato</returns>
            double NotPolaccaDiretta()
            {
                // Consumes exactly one subtree starting at iScan and leaves iScan just past it.
                // Example for [+, 2, *, 3, 4]: the '+' at 0 moves iScan to 1; the left call reads
                // 2 (iScan 2); the right call reads '*', then 3 and 4, and returns 12; the result
                // is 2 + 12 = 14 with iScan at 5.
                double dRis = 999999;
                string s = string.Empty;
                // An element with an empty op is a leaf whose dVal is used directly, whether it
                // came from a parsed constant or from a value set through SettaArgomento.
                if (((ElementoFormula)formula[iScan]).op == string.Empty)
                {
                    //E' un valore numerico
                    dRis = ((ElementoFormula)formula[iScan]).dVal;
                    //Incrementa l'indice
                    iScan++;
                }
                else
                {
                    //E' un operatore
                    string sOp = ((ElementoFormula)formula[iScan]).op;
                    //Incrementa l'indice
                    iScan++;
                    //Esegue la valorizzazione ricorsiva dell'operatore a sinistra e a destra
                    double vSin = NotPolaccaDiretta();
                    //Controlla se il risultato è valido
                    if (vSin == 999999)
                        return 999999;
                    //esegue la valorizzazione ricorsiva dell'operatore a sinistra e a destra
                    double vDes = NotPolaccaDiretta();
                    // Both operands are checked for the sentinel, so a failure anywhere in a
                    // subtree makes every enclosing operator return 999999 without applying its
                    // operation.
                    if (vDes == 999999)
                        return 999999;
                    //Esegue come ultima operazione il calcolo in base al carattere operatore
                    switch (sOp)
                    {
                        // An operator string not matched by any case leaves dRis at 999999 after
                        // both operands have been consumed, so the whole formula reports the error
                        // value.
                        case "min":
                            // min and max take the smaller or larger of the two evaluated
                            // operands, in the order they appear after the operator.
                            dRis = Math.Min(vSin, vDes);
                            break;
                        case "max":
                            dRis = Math.Max(vSin, vDes);
                            break;
                        case "daymax":
                            // The first operand is the month and the second is a year counted from
                            // 2000. For example, [daymax, 2, 24] gives DaysInMonth(2024, 2) = 29.
                            // A month outside 1 to 12 throws, and Calcola turns that into 999999.
                            dRis = DateTime.DaysInMonth(2000+Convert.ToInt32(vDes), Convert.ToInt32(vSin));
                            break;
                        case "+":
                            dRis = vSin + vDes;
                            break;
                        case "-":
                            // The operand order matters: the first operand after the operator is
                            // the left side, so [-, 10, 4] gives 6.
                            dRis = vSin - vDes;
                            break;
                        case "*":
                            dRis = vSin * vDes;
                            break;
                        case "/":
                            // Double division by zero does not throw; it yields infinity or NaN,
                            // which is returned as a normal result rather than as the sentinel.
                            dRis = vSin / vDes;
                            break;
                    }
                }
                // For a leaf this is the element's dVal; for an operator it is the switch result.
                return dRis;
            }
        }
        #endregion
        #region Gestione misure booleane
        //Formato del tag di una misura di stato
        class MisuraStato : MisuraBooleana
        {
            //Tipo di misura 'D'-digitale, 'P'-digitale singola, 'B'-booleano a 16 bit
            public char Tipo;
            //Viene generato allarme con questo bit?
            public char AsAlarm = 'N';
        }
        //Formato del tag di una misura booleana
        class MisuraBooleana
        {
            //id della misura
            public Guid id;
            //Nome della variabile
            public string sNome = string.Empty;
            //Posizione nel frame
            public int iPos;
            //Come mostrare nel visual object builder, è visibile a livello impostazioni
            public bool Vis;
            //Va salvato nel DB?
            public bool Save;
        }
        //Formato del tag di un algoritmo di misura booleana
        class AlgoritmoMisuraBooleana
        {
            //Posizione cui è riferita la misura booleana
            public int iPos;
            //elenco delle misure booleane
            public ArrayList Misure = new ArrayList();
        }
        #endregion
        #region Gestione protocolli di comunicazioni
        //Formato del tag di un protocollo
        class ElementoProtocollo
        {
            //Descrizione verbosa dell'elemento del protocollo
            public string sDescri;
            //Posizione del dato nel frame
            public int iPos;
            //Numero di byte di cui è composto il dato historico
            public int iLen;
            //Carattere (numero in byte) del codice
            public char cCod;
            //Carattere (numero in byte) del tipo
            public char cTipo;
            //Codice del byte nel protocollo in caso di comando singolo
            public string sbyteVal;
            //Elenco di misure
            public ArrayList addendi;
            //Elenco stati
            public ArrayList stati;
        }
        //Formato del tag di un protocollo
        class Protocollo
        {
            //tipo di comando "R"-in risposta ad una richiesta, "S"-comando singolo
            public string Tipo = string.Empty;
            //Descrizione verbosa del comando
            public string DescrizioneComando;
            //Valore esadecimale del comando decimale
            public string CodiceComando;
            //Descrive il tipo di apparecchiatura
            public int TipoApparecchiatura;
            //Numero di sequenza
            public int SeqNr;
            //Valore costante del comando in esadecimale
            public int[] ChkSumDomanda;
            //Valore costante del comando in byte array
            public byte[] DomCostante;
            //Numero di byte di cui si compone la risposta
            public int LenRisposta;
            //Valore costante del byte in esadecimale (ultimi byte di risposta)
            public int[] ChkSumRisposta;
            //Posizione del codice di comando
            public int PosCodComando;
            //Posizione del codice di apparecchiatura
            public int PosCodTipoApparecchiatura;
            //Posizione dell'indirizzo dell'apparecchiatura
            public int PosIndirizzo;
            //Posizione dell'indirizzo Typhoon WM dell'apparecchiatura
            public int PosIndirizzo_TWM;
            //Posizione del check sum nel messaggio di risposta
            public int PosChkSumRisposta;
            //Posizione del check sum nel messaggio di risposta per il confronto
            public int PosChkSumCompRisposta;
            //elemento che contiene il protocollo (ElementoProtocollo)
            public ArrayList Domanda = new ArrayList();
            public ArrayList Risposta = new ArrayList();
            //elemento che contiene gli elementi del protocollo che fanno riferimento alle misure
            public ArrayList Misure = new ArrayList();
            //elemento che contiene gli elementi del protocollo che fanno riferimento agli stati
            public ArrayList Stati = new ArrayList();
            //elemento che contiene gli elementi del protocollo che fanno riferimento agli allarmi
            public ArrayList Allarmi = new ArrayList();
            //elemento che contiene gli elementi del protocollo che fanno riferimento ai parametri
            public ArrayList Parametri = new ArrayList();
            //Tabella id parametroServo e relativa formula min
            public Hashtable FormuleLimite_Min = new Hashtable();
            //Tabella id parametroServo e relativa formula max
            public Hashtable FormuleLimite_Max = new Hashtable();
        }
        #endregion
        #region Gestione porta modbus
        /// <summary>
        /// Describes one variable read over Modbus: its register address and word, the data type on
        /// the Modbus side and on the application side, a scaling coefficient, visibility and save
        /// flags, and the lists of limits and offsets that refer to it.
        /// </summary>
        class VariabileModBus
        {
            public Guid idVariabile;
            public string NomeVariabile;
            public string Note;
            public string Tipo;
            public DBLibrary.Dati.dtModBus.ModBus_Type TipoDati_ModBus;
            public DBLibrary.Dati.dtModBus.AlnoTia_Type TipoDati_AlnoTia;
            public int Registro;
            public int Word;
            /// <summary>
            /// Coefficente is a decimal, unlike the double coefficient in Addendo.
            /// </summary>
            public decimal Coefficente;
            public bool Vis;
            public bool Save;
            public ArrayList limiteDi = new ArrayList();
            public ArrayList OffsetDi = new ArrayList();
        }
        #endregion
        #region Gestione protocolli modbus
        /// <summary>
        /// Describes one Modbus read command: a function code and a register range with its
        /// register count. Commands that share the same non-negative Raggruppamento value belong to
        /// one group.
        /// </summary>
        class ProtocolloModBus
        {
            public byte CodiceFunzione;
            public ushort RegistroPartenza;
            public ushort RegistroFinale;
            public ushort NrRegistri;
            public string DescrizioneComando;
            //Gestione raggruppamento comandi - letture addiacenti e ordinate concatenati in un unico messaggio
            //-1: non raggruppabile
            //N : raggruppabile gruppo N
            public short Raggruppamento = -1;
            /// <summary>
            /// Holds the VariabileModBus entries that this command returns.
            /// </summary>
            public ArrayList Variabili = new ArrayList();
        }
        #endregion
        #region Timer per allarmi
        /// <summary>
        /// Rappresentazione strutturata di un timer di allarme
        /// </summary>
        class Timer_Allarme
        {
            /// <summary>
            /// Orario in cui è stato riconosciuto l'allarme
            /// </summary>
            public DateTime TimeAlarm;
            /// <summary>
            /// Contatore a tempo decrescente
            /// </summary>
            public TimeSpan Timer_CountDown;
            /// <summary>
            /// Ritardo in minuti, dalla presa in carico di un nuovo allarme, dopo il quale attiva il fault di sostituzione
            /// 0 per elusione ritardo
            /// </summary>
            public int minToTWMAExcite;
            /// <summary>
            /// Ritardo in minuti, dalla presa in carico di un nuovo allarme, dopo il quale l'allarme sarà visibile a TILEaaa della barra superiore
            /// 0 per elusione ritardo
            /// </summary>
            public int minToShow;
            /// <summary>
            /// Indica se inviare un messaggio mail di avviso attivazione allarme
            /// </summary>
            public bool bSendMail;
        }
        #endregion
        #region Gestione strumenti
        /// <summary>
        /// Holds everything known about one connected device: its address on the line, its alarm
        /// timing, which protocols it is read with, and its monitoring, command, parameter and
        /// single-command protocol tables.
        /// </summary>
        class Strumento
        {
            public Guid idDispositivo;
            //Impostazioni comuni
            public string sAcronimoSerie;
            public Guid idModulo;
            /// <summary>
            /// Matched against the Modbus UnitID in the Porta TCP/IP handlers, both to route
            /// readings to this device and to raise its no-link event.
            /// </summary>
            public int Indirizzo;
            public string Descri;
            public bool Abilitato;
            public string Note;
            /// <summary>
            /// Per-device delay for the no-link alarm, kept alongside the NOLINK timer fields
            /// below.
            /// </summary>
            public int RitardoAllarme_NOLINK;

            //Impostazioni per porta modbus
            public float Val4mA;
            public float Val200mA;

            //Impostazioni supplementari
            public bool WithMode;
            public bool ToConfigByMOD;
            //Impostazioni per il comando di configurazione della data e ora con identificativo del protocollo MOD
            public string ToConfigByMOD_CodCom;
            public int ToConfigByMOD_TypeApp;
            public int ToConfigByMOD_Pos;
            //Impostazioni protocolli per la lettura
            public bool UseModBus;
            public bool UseModBusTCPIP;
            public bool WithCMDForDate;
            public string ToReadData_CodCom;
            public string ToConfigData_CodCom;
            /// <summary>
            /// Porta's read handler treats "1" as a device marked without link, and sets "10" once
            /// a reading arrives again while an OnNoLink subscriber exists.
            /// </summary>
            public string Stato;
            public int ValMode = -1;
            //per Allarmi
            public DateTime NOLINK_TimeAlarm;
            public TimeSpan NOLINK_Timer_CountDown;
            /// <summary>
            /// When this flag is true, the next successful reading also raises OnNoLink(false),
            /// even if Stato is not "1".
            /// </summary>
            public bool NOLINK_SendMail;
            public bool AbilitaAllarmeSonoro;
            public bool AllarmeSonoroEccitato;
            /// <summary>
            /// Alarm entries live in the Allarmi Hashtable, keyed and filled by code outside this
            /// class.
            /// </summary>
            public bool SendMail;
            //Tabella di protocollo Monitoring
            public ArrayList ProtMon = new ArrayList();
            //Tabella di protocollo Comandi
            public ArrayList ProtCom = new ArrayList();
            //Tabella di protocollo Parametri
            public ArrayList ProtPar = new ArrayList();
            //Tabella di protocollo a comandi sigoli
            public ArrayList ProtComandiSingoli = new ArrayList();
            //Tabella degli allarmi
            public Hashtable Allarmi = new Hashtable();
        }
        #endregion
        #region Gestione porte
        /// <summary>
        /// Wraps one communication line: a plain serial Comm object, a serial Modbus RTU object or
        /// a Modbus TCP/IP object, plus the devices wired to it. For TCP/IP it turns library
        /// callbacks into its own events.
        /// </summary>
        class Porta
        {
            //Nome della porta
            public string sNome;
            //Indica se la porta è di tipo modbus o di comunicazione seriale
            public bool bIsModBus;
            //Indica se la porta è di tipo modbus TCP/IP
            public bool bIsModBusTCPIP;
            /// <summary>
            /// Identifier kept for the TCP/IP port entry.
            /// </summary>
            public string idPortaTCPIP;
            //Stato della porta di comunicazioni: 0-TERMINATA, 1-IN ATTESA DI CARICAMENTO, 10-in handshake, 11-pronta
            public string Stato;
            /// <summary>
            /// Orario in cui è stato riconosciuto l'allarme di NOLINK
            /// </summary>
            public DateTime NOLINK_TimeAlarm;
            /// <summary>
            /// Contatore a tempo decrescente per l'allarme di NOLINK
            /// </summary>
            public TimeSpan NOLINK_Timer_CountDown;
            /// <summary>
            /// Indica se è stato inviato un messaggio mail di avviso dell'allarme di NOLINK
            /// </summary>
            public bool NOLINK_SendMail;
            //Istanza oggetto comunicazioni seriali
            public COMLibrary.Comm porta;
            //Istanza oggetto gestione modbus
            public wtProtocols.wt_modbus_RTU_Serial_Synchro porta_modbus;
            //Istanza oggetto gestione modbus TCP/IP
            public wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP porta_modbustcpip;
            //Elemento che contiene gli strumenti connessi alla porta (Strumento)
            public ArrayList strumenti = new ArrayList();
            #region Eventi
            //Routine per segnalare via evento che non c'è link con uno strumento (bIsNoLink - false se è stato riconnesso)
            public delegate void NoLink(Strumenti.Strumento strum, bool bIsNoLink);
            /// <summary>
            /// Raised with true for every device whose address equals the UnitID of a timed-out
            /// request, and with false from the read handler when a device marked "1" or with
            /// NOLINK_SendMail answers again.
            /// </summary>
            public event NoLink OnNoLink;
            //Routine per segnalare via evento ciò che si sta facendo
            public delegate void ShowMessage(string msg, bool bShow);
            /// <summary>
            /// Used only on disconnect, and only when OnGetMessage is also subscribed, because the
            /// state text is built from the localized message.
            /// </summary>
            public event ShowMessage OnShowState;
            //Routine per segnalare via evento ciò che si sta facendo
            public event ShowMessage OnShowMessage;
            //MESSAGGIO DI AVVISO DELLA CONNESSIONE
            public delegate void Connected(Porta sender, bool bIsConnected);
            /// <summary>
            /// Raised only with false, from the TCP/IP connection callback; a successful connection
            /// raises nothing here.
            /// </summary>
            public event Connected OnConnected;
            //Routine per notificare il messaggio da visualizzare
            public delegate string GetMessage(string msgid, string msgDef);
            /// <summary>
            /// Subscribers return the text for a message id; the second argument is the default
            /// text, which contains a {0} placeholder for the port name.
            /// </summary>
            public event GetMessage OnGetMessage;
            //MESSAGGIO CACHE: LETTURA
            public delegate void ReadVar(Guid sIDDisp, Guid idVar, float dVal);
            /// <summary>
            /// Raised once for each variable and each matching device, carrying the device id, the
            /// variable id parsed from the library's VariableID, and the value converted to float.
            /// </summary>
            public event ReadVar OnRead;
            //MESSAGGIO CACHE: SCRITTURA
            public delegate void UpdateVar(Guid sIDDisp, Guid idVar, float dVal);
            public event UpdateVar OnUpdate;
            #endregion
            //variabili interne
            private bool _bOnReconnection;
            //STRUMENTI SU TCPIP
            /// <summary>
            /// Disporre le informazioni sulla struttura TCP/IP ed istanzare un EventHandler per la sua gestione
            /// </summary>
            /// <param name="sIPAddress"></param>
            /// <param name="iPort"></param>
            /// <param name="bLog"></param>
            public void SetupPortaTCPIP(string sIPAddress, int iPort, bool bLog)
            {
                // Requires porta_modbustcpip to be created beforehand. Each call adds another set
                // of handlers, so calling this twice on one port makes every event run its handler
                // twice.
                porta_modbustcpip.OnConnected += new wtProtocols.wtBaseProtocol<wtProtocols.wt_modbus_TCPIP_Class.VariableInfo, wtProtocols.wt_modbus_TCPIP_Class.VariableValue>.Connected(wt_mbTCPIP_OnConnected);
                porta_modbustcpip.OnRead += new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP.ReadVar<wtProtocols.wt_modbus_TCPIP_Class.VariableInfo>(wt_mbTCPIP_OnRead);
                porta_modbustcpip.OnUpdated += new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP.UpdatedVar<wtProtocols.wt_modbus_TCPIP_Class.VariableInfo>(wt_mbTCPIP_OnUpdated);
                porta_modbustcpip.OnModBusError += new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP.ModBusError<wtProtocols.wt_modbus_TCPIP_Class.ErrInfo>(wt_mbTCPIP_OnModBusError);
                porta_modbustcpip.OnTimeOutError += new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP.TimeOutError<wtProtocols.wt_modbus_TCPIP_Class.ErrInfo>(wt_mbTCPIP_OnTimeOutError);
                porta_modbustcpip.OnReconnect += new wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP.Reconnect(wt_mbTCPIP_OnReconnect);
                // Logging is configured and handlers are attached before TCP_IP_Setup, so
                // callbacks that fire during setup already find their handlers.
                porta_modbustcpip.SetupLog(bLog);
                porta_modbustcpip.TCP_IP_Setup(sIPAddress, iPort);
            }

            /// <summary>
            /// The library's reconnect request is logged to a fresh log object with logging forced
            /// on, and then goes through the same reconnection path as a Modbus error.
            /// </summary>
            private void wt_mbTCPIP_OnReconnect()
            {
                wtProtocols.Log.wtLog logFile = new wtProtocols.Log.wtLog();
                logFile.Enabled = true;
                logFile.AppendLog(wtProtocols.Log.wtTraceUtilities.GetCurrentInfoClass() + "-> TCPIPPort_Reconnection");
                TCPIPPort_Reconnection();
            }
            /// <summary>
            /// Gestione disconnessione porta TCPIP
            /// </summary>
            private void TCPIPPort_Reconnection()
            {
                //INTERCETTARE LA RICONNESSIONE
                if (_bOnReconnection)
                    return;
                // Sequence: the job call with false, then Disconnect, a pause, Connect, and the
                // job call with true. Any step that fails reports through OnShowMessage and skips
                // the remaining steps.
                try
                {
                    // While the flag is set, any other reconnection request returns at once, so
                    // overlapping error and reconnect callbacks do not run several disconnect and
                    // connect cycles together.
                    _bOnReconnection = true;
                    string sErr = string.Empty;
                    // The library's current asynchronous-reading setting is passed back unchanged,
                    // so the port resumes in the same reading mode it used before.
                    if (!porta_modbustcpip.StartHandlingJob(false, porta_modbustcpip.IsReadingAsynch, ref sErr))
                    {
                        OnShowMessage("TCPIP TCPIPPort_Reconnection ERROR: " + sErr + ", " + sNome, false);
                    }
                    else
                    {
                        if (!porta_modbustcpip.Disconnect(ref sErr))
                        {
                            OnShowMessage("TCPIP TCPIPPort_Reconnection ERROR on Disconnect: " + sErr + ", " + sNome, false);
                        }
                        else
                        {
                            // The event is never signaled, so WaitOne simply blocks for 5000 ms.
                            // This gives the remote side a 5 second gap between Disconnect and
                            // Connect.
                            ManualResetEvent oEvent = new ManualResetEvent(false);
                            oEvent.WaitOne(5000);
                            if (!porta_modbustcpip.Connect(ref sErr))
                            {
                                OnShowMessage("TCPIP TCPIPPort_Reconnection ERROR on Connect: " + sErr + ", " + sNome, false);
                                // A failed connect sets Porta.Stato to "1", the state that the
                                // field's own comment lists as waiting for loading.
                                Stato = "1";
                            }
                            else
                            {
                                // After a successful connect the job is called again with true. If
                                // that fails, the link is dropped again so the port is not left
                                // connected but idle.
                                if (!porta_modbustcpip.StartHandlingJob(true, porta_modbustcpip.IsReadingAsynch, ref sErr))
                                {
                                    porta_modbustcpip.Disconnect(ref sErr);
                                    OnShowMessage("TCPIP TCPIPPort_Reconnection ERROR on starting job: " + sErr + ", " + sNome, false);
                                    Stato = "1";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged; the finally block below still clears the guard,
                    // so a later error or reconnect callback can retry.
                    wtProtocols.Log.wtLog logFile = new wtProtocols.Log.wtLog();
                    logFile.AppendLog(wtProtocols.Log.wtTraceUtilities.GetCurrentInfoClass() + "->" + ex.Message);
                }
                finally
                {
                    // Cleared on every exit path, including the early failures above, so the guard
                    // never stays set after the attempt ends.
                    _bOnReconnection = false;
                }
            }

            /// <summary>
            /// Turns a request timeout into no-link notices. Every device on this port whose
            /// Indirizzo equals the UnitID in the error info is notified, not just the first one
            /// found.
            /// </summary>
            private void wt_mbTCPIP_OnTimeOutError(wtProtocols.wt_modbus_TCPIP_Class.ErrInfo info)
            {
                try
                {
                    if (OnNoLink != null)
                    {
                        Strumenti.Strumento cStrum = null;
                        for (int i = 0; i < strumenti.Count; i++)
                        {
                            // Several devices with the same address each receive their own
                            // OnNoLink(…, true).
                            if (((Strumenti.Strumento)strumenti[i]).Indirizzo == info.UnitID)
                            {
                                cStrum = (Strumenti.Strumento)strumenti[i];
                                OnNoLink(cStrum, true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string sErr = wtProtocols.Log.wtTraceUtilities.GetCurrentInfoClass() + "-> " + ex.Message;
                    OnShowMessage(sErr, false);
                }
            }
            /// <summary>
            /// Any Modbus protocol error is handled like a lost link: the event is logged and a
            /// full reconnection is attempted.
            /// </summary>
            private void wt_mbTCPIP_OnModBusError(wtProtocols.wt_modbus_TCPIP_Class.ErrInfo info)
            {
                wtProtocols.Log.wtLog logFile = new wtProtocols.Log.wtLog();
                logFile.Enabled = true;
                logFile.AppendLog(wtProtocols.Log.wtTraceUtilities.GetCurrentInfoClass() + "-> NO TCPIPPort_Reconnection");
                TCPIPPort_Reconnection();
            }
            /// <summary>
            /// Updates reported by the library are received here but produce no event on this port.
            /// </summary>
            private void wt_mbTCPIP_OnUpdated(System.Collections.Generic.List<wtProtocols.wt_modbus_TCPIP_Class.VariableInfo> sIDVar)
            {

            }

            /// <summary>
            /// For each variable in the batch, the value is fetched, converted to float and raised
            /// through OnRead for every device whose address equals the variable's UnitID.
            /// Variables whose GetVar fails are skipped.
            /// </summary>
            private void wt_mbTCPIP_OnRead(System.Collections.Generic.List<wtProtocols.wt_modbus_TCPIP_Class.VariableInfo> sIDVar)
            {
                // OnReading stays true while the batch is being processed and is reset in finally,
                // so the library can see that a read batch is still being handled.
                porta_modbustcpip.OnReading = true;
                try
                {
                    foreach (wtProtocols.wt_modbus_TCPIP_Class.VariableInfo info in sIDVar)
                    {
                        wtProtocols.wt_modbus_TCPIP_Class.VariableValue val = new wtProtocols.wt_modbus_TCPIP_Class.VariableValue();
                        string sErr = string.Empty;
                        float fVal = 0;
                        //Recupera il valore
                        if (porta_modbustcpip.GetVar(info, ref val, ref sErr))
                        {
                            // Conversion to float: BOOL becomes 1 or 0, INT, UINT and DOUBLE are
                            // cast, and STRING leaves fVal at 0. For example, a UINT of 70000
                            // becomes 70000f, while a DOUBLE of 12.345678901 loses the precision a
                            // float cannot hold.
                            switch (val.TipoDati_Applicazione)
                            {
                                case wtProtocols.Data.Application_Type.ap_bit:
                                    if ((bool)val.BVal)
                                        fVal = 1;
                                    else
                                        fVal = 0;
                                    break;
                                case wtProtocols.Data.Application_Type.ap_int:
                                    fVal = (int)val.IVal;
                                    break;
                                case wtProtocols.Data.Application_Type.ap_uint:
                                    fVal = (uint)val.UVal;
                                    break;
                                case wtProtocols.Data.Application_Type.ap_decimal:
                                    fVal = (float)(double)val.DValue;
                                    break;
                                case wtProtocols.Data.Application_Type.ap_string:
                                    break;
                            }
                            Strumenti.Strumento cStrum = null;
                            for (int i = 0; i < strumenti.Count; i++)
                            {
                                //Controlla se la variabile fa riferimento ad un'idDispositivo cercandolo per indirizzo
                                if (((Strumenti.Strumento)strumenti[i]).Indirizzo == info.UnitID)
                                {
                                    cStrum = (Strumenti.Strumento)strumenti[i];
                                    // A reply from a device marked "1" or with NOLINK_SendMail set
                                    // means the link is back. The device gets OnNoLink(false) and
                                    // moves to "10", but only when a no-link subscriber exists;
                                    // without one, its state stays as it was.
                                    if (cStrum.Stato == "1" || cStrum.NOLINK_SendMail)
                                    {
                                        if (OnNoLink != null)
                                        {
                                            OnNoLink(cStrum, false);
                                            // After the state check, OnRead is raised for this
                                            // device. new Guid throws on a malformed VariableID,
                                            // and because the catch sits outside the foreach, the
                                            // rest of the batch is then dropped silently.
                                            cStrum.Stato = "10";
                                        }
                                    }

                                    //Esegue una registrazione puntuale sul db
                                    if (OnRead != null)
                                        OnRead(cStrum.idDispositivo, new Guid(info.VariableID), fVal);
                                }
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // Reset in finally, so an exception in conversion or in a subscriber never
                    // leaves the reading flag stuck at true.
                    porta_modbustcpip.OnReading = false;
                }
            }
            /// <summary>
            /// Only a lost connection is acted on: the port is explicitly disconnected, listeners
            /// are told, and a "No Link" state line naming the port is shown. A true value does
            /// nothing.
            /// </summary>
            private void wt_mbTCPIP_OnConnected(bool bIsConnected)
            {
                try
                {
                    if (!bIsConnected)
                    {
                        string sErr = string.Empty;
                        // The Disconnect result and its error text are ignored; the notifications
                        // below are raised either way.
                        porta_modbustcpip.Disconnect(ref sErr);
                        if (OnConnected != null)
                            OnConnected(this, bIsConnected);
                        // The state text comes from OnGetMessage with the id
                        // TCPIP_Port_Disconnected_State; the default "No Link porta {0}" is filled
                        // with sNome, for example "No Link porta COM3".
                        if (OnShowState != null && OnGetMessage != null)
                            OnShowState(string.Format(OnGetMessage("TCPIP_Port_Disconnected_State", "No Link porta {0}"), sNome), true);
                    }
                }
                catch
                { }
            }
        }
        #endregion
        #region Gestione nodi
        /// <summary>
        /// Groups the database rows of one node, its IP address and ports, with the Porta objects
        /// built from them and the device used for alarm handling.
        /// </summary>
        class Nodo
        {
            //Id del nodo in tabella nodi
            public Guid IDNodo;
            //Datatable contenente i dati del nodo
            public DataTable dtNodo;
            //Datatable contenente i dati dell'ip caratterizzante la porta TCPIP remota
            public DataTable dtIPAddress;
            //Datatable contenente i dati della porta del nodo
            public DataTable dtPorte;
            /// <summary>
            /// Selects whether the node's TCP/IP Modbus ports are read asynchronously (1) or
            /// synchronously (2); a new node defaults to synchronous.
            /// </summary>
            public enum TCPIPModbusReadingType
            { 
                Asynch = 1,                 //LETTURA ASINCRONA TCP/IP
                Synch = 2,                  //LETURA SINCRONA TCP/IP
            }
            public Nodo.TCPIPModbusReadingType NodoTCPIPModbusReadingType = TCPIPModbusReadingType.Synch;
            //Elemento che contiene le porte del nodo (Porta)
            public ArrayList Porte = new ArrayList();
            //Strumento per la gestione degli allarmi
            public Strumenti.Strumento TWMA_Allarme;
        }
        #endregion
        #region Gestione Replicante
        /// <summary>
        /// A command received from a web service: the request id, the target device (empty when
        /// none is set) and the list of commands.
        /// </summary>
        public class CommandFromWS
        {
            public string idrequest;
            public string iddevice = string.Empty;
            public ArrayList cmd;
        }
        /// <summary>
        /// One remote command; CMD_TYPE starts at -1 until it is assigned.
        /// </summary>
        public class RemoteCMD
        {
            private string _sCMD = string.Empty;
            public string CMD
            {
                set { _sCMD = value; }
                get { return _sCMD; }
            }
            private string _iCMD_NR = string.Empty;
            public string CMD_NR
            {
                set { _iCMD_NR = value; }
                get { return _iCMD_NR; }
            }
            private int _iCMD_TYPE = -1;
            public int CMD_TYPE
            {
                set { _iCMD_TYPE = value; }
                get { return _iCMD_TYPE; }
            }

            //SUPPORT MESSAGE
            public const string WSMSG_UPDATEDB = "UPDATED_DB";
        }
        #endregion
        #region Gestioni messaggi ModBus simulati
        /// <summary>
        /// A Modbus request or reply that is built in code. It carries the port to use (serial or
        /// TCP/IP), the PDU function code, the unit address, the starting register and register
        /// count, and the reply words.
        /// </summary>
        public class ModBusMSG
        {
            //Riferimento alla porta di comunicazioni da utilizzare
            public wt_modbus_RTU_Serial_Synchro porta_modbus;
            public wtProtocols.wt_modbus_TCPIP_Class.wt_modbus_TCPIP porta_modbustcpip;
            //Identificativo per la ricezione di messaggi di risposta o per pianificare l'invio di messaggi di richiesta
            public string IdMessaggio;
            //Codice funzione del ModBus PDU
            public byte FunctionCode;
            //Unit Indetifier del ModBus PDU
            public byte Address;
            //Indirizzo (Reg) del valore desiderato
            public ushort StartRegister;
            //Numero Registri di Start da leggere
            public ushort NrRegisters;
            //Messaggio di risposta a fronte di una richiesta
            public short[] Value;
        }
        #endregion
        #region Gestioni messaggi simulati
        //Oggetto usato internamente dalle funzioni di pre/post elaborazione dei comandi
        class StateCMD
        {
            //Variabile utilizzata per registrare il risultato dell'operazione
            public int result;
            //Variabile utilizzata per registrare parametri di input
            public ArrayList parameters;
            //Segnaletica di notifica termine operazione
            public EventWaitHandle eventWaitHandle = new ManualResetEvent(false);
        }
        #endregion
        #region Classi per l'AUTORICONOSCIMENTO
        public partial class Autoriconoscimento : IDisposable
        {
            //Permette di utilizzare il layer di comunicazioni coinvolto nell'autoriconoscimento
            private Porta _com;
            //Permette di settare l'errore di Timeout e scatenare l'allarme corrispondente
            private bool _bErrTimeout;
            //Semaforo che gestisce l'attesa di una risposta che giunga oppure no
            private ManualResetEvent _attesaRisposta;
            //Struttura dedicata a contenere lo strumnto che lancia l'autoriconoscimento e a 
            //permetterne o meno l'aggiornamento del relativo record in tabella
            private Thread _timeoutSendMsgThread;
            //Permette di registrare il file di log e la verbosità
            private string _nomeFileLog;
            private bool _bDeepLog;
            private bool _bAbort;
            //Costanti per la gestione del messaggio di autoriconoscimento
            private const int LEN_RISPOSTA = 8; //Stesso Len del polling
            /// <summary>
            /// Command code placed at index 3 of the recognition frame. It is also configured as
            /// the port's Xon character.
            /// </summary>
            private const int CODICE_COMANDO_AUTO = 16; //Comando dedicato all'autoriconoscimento
            //Posizione relativa all'indirizzo
            private const int POS_ADDRESS = 2;
            //Posizione relativa al codice
            private const int POS_CODICE_COMANDO_AUTO = 3;
            //Posizione relativa al tipo
            private const int POS_TIPO_APP = 4;
            private const int POS_RELSW = 5;
            private const int POS_CHK = 6;
            /// <summary>
            /// Start index passed to the checksum routine when the recognition frame is built; the
            /// frame's checksum byte is then written at index 4.
            /// </summary>
            private const int POS_INI_CHK = 1;
            private const int LEN_CHK = 5;

            //EVENTI
            public event ShowMessage OnShowMessage;
            public event ShowMessageDecode OnShowMessageDecode;
            /// <summary>
            /// Stops the timeout threads and their sync object, releases the wait event and clears
            /// the receive buffer. It relies on SettaPorta having run first, because
            /// _attesaRisposta and the buffer are used without null checks.
            /// </summary>
            public void Dispose()
            {
                ThreadUtilities.ResettaThread(_timeoutSendMsgThread, _timeoutSendMsgSincroThread);
                ThreadUtilities.ResettaSincroThread(_timeoutSendMsgSincroThread);
                _attesaRisposta.Dispose();
                _nomeFileLog = string.Empty;
                _ReceiveBuffer.Clear();
            }

            /// <summary>
            /// Permette di istanziare la comunicazione al fine di utilizzare le routine di send e receive del messaggio
            /// </summary>
            /// <param name="sName"></param>
            /// <param name="iSecondTimeout"></param>
            /// <param name="bIsModBus"></param>
            public bool SettaPorta(string sName, int iSecondTimeout, bool bIsModBus)
            {
                bool bRet = false;
                // The log path is built from the current year, month, hour and minute without zero
                // padding, so a port set up at 9:05 logs to a file ending in
                // LOG_SELFRECOGNITION_9_5.
                try
                {
                    //Calcola il file di log per l'autoriconoscimento
                    _nomeFileLog = "LOG\\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "\\LOG_SELFRECOGNITION_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString();
                    // The same seconds value drives the wait in TimeOut and, multiplied by ten,
                    // the timeout passed to InviaMSGAutoriconoscimento.
                    _iSecondTimeout = iSecondTimeout; //Imposta il numero di secondi in cui il ThreadMessage rimane attivo
                    // A new Porta replaces any previous one on every call. Only the serial branch
                    // sets up the Comm object and its handlers; the Modbus branch only creates the
                    // RTU object and names its port.
                    _com = new Porta();
                    _com.sNome = sName;
                    _com.bIsModBus = bIsModBus;
                    if (bIsModBus)
                    {
                        _com.porta_modbus = new wt_modbus_RTU_Serial_Synchro();
                        _com.porta_modbus.Porta_Name = sName;
                    }
                    else
                    {
                        _com.porta = new COMLibrary.Comm();
                        // This "10" is overwritten with "0" after the if/else, so SettaPorta
                        // always leaves Stato at "0" and the first Inizia or Invia call opens the
                        // port.
                        _com.Stato = "10";
                        COMLibrary.Comm.CommBaseTermSettings settings = _com.porta.settings;
                        settings.port = _com.sNome;
                        settings.autoReopen = false;
                        settings.txFlowCTS = false;
                        settings.txFlowDSR = false;
                        settings.txFlowX = false;
                        settings.rxFlowX = false;
                        settings.rxGateDSR = false;
                        settings.txWhenRxXoff = false;
                        settings.checkAllSends = false;
                        settings.breakLineOnChar = false;
                        settings.showAsHex = true;
                        // Fixed line settings for recognition: 1200 baud, 8 data bits, no parity,
                        // one stop bit, no software flow control, and zero send timeouts.
                        settings.baudRate = 1200;
                        settings.dataBits = 8;
                        settings.sendTimeoutMultiplier = 0;
                        settings.sendTimeoutConstant = 0;
                        settings.rxLowWater = 0;
                        settings.rxHighWater = 0;
                        settings.rxQueue = 26;
                        settings.txQueue = 512;
                        settings.charsInLine = 256;
                        settings.parity = COMLibrary.Comm.Parity.None;   //no Parity
                        settings.stopBits = COMLibrary.Comm.StopBits.One;
                        // RTS and DTR are both driven in handshake mode, which the existing
                        // comment gives as the hardware mode used by the devices.
                        settings.useRTS = COMLibrary.Comm.HSOutput.Handshake;//Modalità Hardware di comunicazione ESBT
                        settings.useDTR = COMLibrary.Comm.HSOutput.Handshake;
                        settings.XonChar = (COMLibrary.Comm.ASCII)CODICE_COMANDO_AUTO;
                        settings.XoffChar = 0;
                        settings.lineBreakChar = 0;
                        // The Comm callbacks feed the shared wait event: a received buffer or a
                        // timeout sets _attesaRisposta, which unblocks the sender waiting for the
                        // reply.
                        _com.porta.OnShowMessage += new COMLibrary.Comm.ShowMessage(porta_OnShowMessage);
                        _com.porta.OnCloseChannel += new COMLibrary.Comm.CommEvent(porta_OnCloseChannel);
                        _com.porta.OnOpenChannel += new COMLibrary.Comm.CommEvent(porta_OnOpenChannel);
                        _com.porta.OnReadBufferByte += new COMLibrary.Comm.ReadBufferByte(porta_OnReadBufferByte);
                        _com.porta.OnErrorTimeOut += new COMLibrary.Comm.ErrorTimeOut(porta_OnErrorTimeOut);
                        _com.porta.DisableShow_BreakMessage = false;
                    }
                    //Attende la porta di comunicazioni
                    _com.Stato = "0"; //"Arresto per mancato carico porta di comunicazioni";
                    // The wait event is created only once and reused on later SettaPorta calls, so
                    // a signal left set from an earlier exchange is still set.
                    if (_attesaRisposta == null)
                        _attesaRisposta = new System.Threading.ManualResetEvent(false);
                    bRet = true;
                }
                catch
                {
                }
                // false means an exception interrupted the setup; the port may then be only partly
                // configured.
                return bRet;
            }

            public bool DeepLog
            {
                set { _bDeepLog = value; }
                get { return _bDeepLog; }
            }

            //Gestione routine di pseudo eventi negli eventi
            private void porta_OnShowMessage(string msg)
            {
                    // Serial port messages are forwarded with bShow set to true.
                    if (OnShowMessage != null)
                        OnShowMessage(msg, true);
            }
            private void porta_OnCloseChannel()
            {
            }
            private void porta_OnOpenChannel()
            {
            }
            /// <summary>
            /// The received bytes replace _ReceiveBuffer, and the event is set so the waiting send
            /// can read them.
            /// </summary>
            private void porta_OnReadBufferByte(ArrayList bytes)
            {
                if (_attesaRisposta != null)
                {
                    _ReceiveBuffer = bytes;
                    _attesaRisposta.Set();
                    if (OnShowMessage != null)
                        OnShowMessage("Ricezione messaggio", true);
                }
                else
                {
                    _ReceiveBuffer = bytes;
                    _attesaRisposta.Set();
                    if (OnShowMessage != null)
                        OnShowMessage("Ricezione messaggio INATTESO", true);
                }
            }
            private void porta_OnErrorTimeOut()
            {
                if (_attesaRisposta != null)
                {
                    // The timeout flag is set before the event is released, so the waiting side
                    // sees the error as soon as it wakes.
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                    if (OnShowMessage != null)
                        OnShowMessage("ComTIMEOUT", true);
                }
            }
            /// <summary>
            /// Effettua il trattamento preliminare della porta di comunicazioni
            /// </summary>
            public void IniziaAutoriconoscimento()
            {
                // The port is opened only while Stato is not "10", so repeated calls do not reopen
                // a port that is already open; "10" marks it as in use.
                if (_com.Stato != "10" && !_com.bIsModBus)
                {
                    _com.porta.Open();
                    _com.Stato = "10"; //trattamento comunicazioni
                }
            }

            /// <summary>
            /// Effettua le operazioni finali della porta di comunicazioni
            /// </summary>
            public void TerminaAutoriconoscimento()
            {
                // Closes whichever port object bIsModBus selects. Resetting Stato to "0" makes the
                // next Inizia or Invia call open the port again.
                if (_com.bIsModBus)
                    _com.porta_modbus.Close();
                else
                    _com.porta.Close();
                _com.Stato = "0"; //"Arresto per mancato carico porta di comunicazioni";
            }

            /// <summary>
            /// Invia il messaggio di autoriconoscimento per avere indietro i risultati
            /// </summary>
            /// <param name="iAddress"></param>
            /// <param name="iTipoApp"></param>
            /// <param name="iReleaseSW"></param>
            /// <param name="sMSG"></param>
            /// <returns></returns>
            public bool InviaAutoriconoscimento(int iAddress, out int iTipoApp, out int iReleaseSW, ref string sMSG)
            {
                bool bRet = false;
                // Frame template; only index 2 (the address) and index 4 (the checksum) change for
                // each call.
                byte[] bMessaggio = new byte[]{2,5,0,CODICE_COMANDO_AUTO,0,3 };
                // Both outputs are -1 unless the send routine fills them, so callers can tell when
                // no device answered.
                iReleaseSW = -1;
                iTipoApp = -1;
                try
                {
                    //Apertura porta
                    if (_com.Stato != "10" && !_com.bIsModBus)
                    {
                        _com.porta.Open();
                        _com.Stato = "10"; //trattamento comunicazioni
                    }
                    // Convert.ToByte throws OverflowException for addresses below 0 or above 255,
                    // for example 300. The catch below then puts the message in sMSG and returns
                    // false.
                    bMessaggio[POS_ADDRESS] = Convert.ToByte(iAddress);
                    // The checksum routine runs over the frame from index 1 with length 3, which
                    // covers the address just written, so the address must be set before this
                    // call.
                    bMessaggio[4] = (byte)Funzioni.CalcolaChKsum(bMessaggio, POS_INI_CHK, 3, true, 0, false);
                    // The result and both outputs come from the send routine, which gets the
                    // current port and a timeout of ten times the configured seconds.
                    bRet = InviaMSGAutoriconoscimento(bMessaggio, _com, _iSecondTimeout * 10, out iTipoApp, out iReleaseSW);
                }
                catch (Exception ex)
                {
                    sMSG = ex.Message;
                    bRet = false;
                }
                return bRet;
            }

            //Funzione per la gestione del timeout di risposta, cambia l'esito dell'autoriconoscimento a "Timeout"
            //nel caso in cui il sincro thread riceva un relativo segnale
            private void TimeOut(object sincro)
            {
                // Runs as the watchdog thread body and does nothing without a sync object.
                if (sincro == null)
                    return;
                ThreadUtilities.SincroThread p = (ThreadUtilities.SincroThread)sincro;
                try
                {
                    System.TimeSpan attesa = new System.TimeSpan(0,0,0,_iSecondTimeout,0);
                    // Waits up to _iSecondTimeout seconds. If the sync event is not signaled in
                    // time, the timeout flag is set and the sender is released. If it is signaled,
                    // the sender is released without the flag, which counts as a normal reply.
                    if (!p.AutoResEvent.WaitOne(attesa, true))
                    {
                        if (_attesaRisposta != null)
                        {
                            _bErrTimeout = true;
                            _attesaRisposta.Set();
                        }
                    }
                    else
                        _attesaRisposta.Set();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    //Resetta il thread
                    System.Threading.Thread.ResetAbort();
                    // An abort is cancelled so the thread can finish normally, and it is treated
                    // as a timeout so the sender never stays blocked.
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    //Scende per fine attività
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                }
                catch (System.Exception)
                {
                    // Any other failure also counts as a timeout and releases the sender, so every
                    // exit path of the watchdog sets _attesaRisposta.
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                }
            }
        }
        #endregion
    }
}
