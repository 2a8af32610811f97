using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using COMLibrary;
using wtMBLibrary;
using DBLibrary.Dati;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// informazioni sulla variabile da confrontare nei dati da registrare
        /// </summary>
        public class Variabile
        {
            /// <summary>
            /// ID della variabile
            /// </summary>
            public Guid ID;

            /// <summary>
            /// Tipo della variabile
            /// </summary>
            public string Tipo;

            /// <summary>
            /// Valore della variabile
            /// </summary>
            public decimal Valore;
        }

        /// <summary>
        /// struttura per la gestione della coda dei messaggi di comando da inviare al terminale
        /// </summary>
        private class InfoMessaggio
        {
            public byte[] msgCom;
            public Protocollo protCom;
            public Porta portaCom;
            public string descriStrumento;
            public int waitTime;
            public bool ValoreAllarme;
            public bool Obbligato;
            public string sIdMessaggio;
        }

        /// <summary>
        /// informazioni sugli addendi nelle misure
        /// </summary>
        private class Addendo
        {
            public int iPos;
            public Guid IDVar = Guid.Empty;
            public double dCoeff;
            public bool bConst;
            public float vValoreCostante;
        }

        /// <summary>
        /// informazioni sull'algoritmo per il calcolo delle misure
        /// </summary>
        private class AlgoritmoMisura
        {
            /// <summary>
            /// identificativo della misura
            /// </summary>
            public Guid idMisura;
            /// <summary>
            /// se la misura è la principale la 
            /// mando sul display del terminale
            /// </summary>
            public bool Princ;
            /// <summary>
            /// se la misura deve essere visualizzata
            /// </summary>
            public bool Vis;
            /// <summary>
            /// se la misura deve essere salvata
            /// </summary>
            public bool Save;
            /// <summary>
            /// nome della misura
            /// </summary>
            public string Nome = string.Empty;
            /// <summary>
            /// unità di misura della misura
            /// </summary>
            public string UdM = string.Empty;
            /// <summary>
            /// elenco degli addendi
            /// </summary>
            public ArrayList addendi = new ArrayList();
        }

        /// <summary>
        /// informazioni per il limite della misura
        /// </summary>
        private class ParametroLimite
        {
            public Guid idVariabile;
            public bool bIsMin;
            public bool bIsFormula;
            public string sTipo = "";
        }

        /// <summary>
        /// informazioni per l'offset della misura
        /// </summary>
        private class ParametroOffset
        {
            public Guid idVariabile;
            public string sTipo = "";
        }

        /// <summary>
        /// informazioni sull'algoritmo per il calcolo dei parametri
        /// </summary>
        private class AlgoritmoParametro
        {
            /// <summary>
            /// identificativo del parametro
            /// </summary>
            public Guid idParametro;
            /// <summary>
            /// se il parametro deve essere visualizzato
            /// </summary>
            public bool Vis;
            /// <summary>
            /// se il parametro deve essere salvato
            /// </summary>
            public bool Save;
            /// <summary>
            /// nome della misura
            /// </summary>
            public string Nome = string.Empty;
            /// <summary>
            /// elenco degli addendi
            /// </summary>
            public ArrayList addendi = new ArrayList();
            public ArrayList limiteDi = new ArrayList();
            public ArrayList OffsetDi = new ArrayList();
        }

        /// <summary>
        /// struttura per la gestione delle formule dei limiti
        /// </summary>
        public class ElementoFormula
        {
            /// <summary>
            /// operatore (se NON nullo: + - /  * min max daymax)
            /// </summary>
            public string op;

            /// <summary>
            /// identificativo della variabile
            /// </summary>
            public Guid idArg;

            /// <summary>
            /// valore della variabile
            /// </summary>
            public double dVal;

            /// <summary>
            /// setta l'informazione del campo 
            /// </summary>
            /// <param name="sInfo"></param>
            public void SetInfo(string sInfo)
            {
                try
                {
                    // Any text containing an operator symbol is taken as an operator; only a lone
                    // "-" is the subtraction operator, so a negative number such as "-3" is a value.
                    if (sInfo.Contains("+") || sInfo.Trim() == "-" || sInfo.Contains("/") 
                        || sInfo.Contains("*") || sInfo.Contains("min") || sInfo.Contains("max") || sInfo.Contains("daymax"))
                    {
                        op = sInfo;
                    }
                    else
                    {
                        op = string.Empty;
                        // Dots are replaced with the current culture's decimal separator so that
                        // "1.5" parses the same on cultures that use a comma.
                        string sSeparatore = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        sInfo = sInfo.Replace(".", sSeparatore);
                        // If parsing fails, the exception is swallowed and dVal keeps its previous
                        // value while op is already empty.
                        dVal = Convert.ToDouble(sInfo);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// struttura per l'uso della formula
        /// </summary>
        public class Formula
        {
            private int iScan = 0;
            public ArrayList formula;
            public ArrayList argomenti;

            /// <summary>
            /// calcola il valore della formula
            /// </summary>
            /// <returns>valore</returns>
            public double Calcola()
            {
                // The cursor must restart at the first element on every call, otherwise a second
                // evaluation would resume past the end of the list.
                iScan = 0;
                // 999999 is returned whenever evaluation throws, for example when an index runs
                // past the end of a malformed formula.
                double dRis = 999999;
                try
                {
                    dRis = this.NotPolaccaDiretta();
                }
                catch
                {
                    dRis = 999999;
                }
                return dRis;
            }

            /// <summary>
            /// setta il valore di un argomento
            /// </summary>
            /// <param name="idArgomento"></param>
            /// <param name="dVal"></param>
            /// <returns>true se l' argomento appartiene alla formula</returns>
            public bool SettaArgomento(Guid idArgomento, double dVal)
            {
                bool bRis = false;
                // Every element whose argument id matches receives the value, so an argument used
                // more than once has it at each place.
                for (int i = 0; i < this.formula.Count; i++)
                {
                    if (((ElementoFormula)this.formula[i]).idArg == idArgomento)
                    {
                        ((ElementoFormula)this.formula[i]).dVal = dVal;
                        bRis = true;
                    }
                }

                return bRis;
            }

            /// <summary>
            /// effettua il calcolo della formula
            /// </summary>
            /// <returns>valore</returns>
            private double NotPolaccaDiretta()
            {
                double dRis = 999999;
                // An element with an empty operator is a leaf: its value is read and the cursor
                // moves past it.
                if (((ElementoFormula)this.formula[iScan]).op == string.Empty)
                {
                    dRis = ((ElementoFormula)this.formula[iScan]).dVal;
                    iScan++;
                }
                else
                {
                    // Prefix (Polish) evaluation: the operator comes first, then its two operands,
                    // each of which may itself be a sub-expression, so the scan cursor is shared
                    // across the recursion.
                    string op = ((ElementoFormula)this.formula[iScan]).op; iScan++;

                    double dVal1 = this.NotPolaccaDiretta();

                    // 999999 is the error marker; once an operand yields it, the whole expression
                    // returns it without evaluating further.
                    if (dVal1 == 999999)
                        return 999999;

                    double dVal2 = this.NotPolaccaDiretta();

                    if (dVal2 == 999999)
                        return 999999;
                    switch (op)
                    {
                        case "min": dRis = Math.Min(dVal1, dVal2); break;
                        case "max": dRis = Math.Max(dVal1, dVal2); break;
                        // The first operand is the month and the second the two-digit year offset
                        // from 2000; for example daymax 2 24 gives the days of February 2024,
                        // which is 29.
                        case "daymax": dRis = DateTime.DaysInMonth(2000 + Convert.ToInt32(dVal2), Convert.ToInt32(dVal1)); break;
                        case "+": dRis = dVal1 + dVal2; break;
                        case "-": dRis = dVal1 - dVal2; break;
                        case "*": dRis = dVal1 * dVal2; break;
                        case "/": dRis = dVal1 / dVal2; break;
                    }
                }
                return dRis;
            }
        }

        /// <summary>
        /// informazioni sulla misura booleana
        /// </summary>
        private class MisuraBooleana
        {
            public Guid id;
            public int iPos;
            public bool Vis;
            public bool Save;
            public string sNome = string.Empty;
        }

        /// <summary>
        /// informazioni sullo stato
        /// </summary>
        private class MisuraStato : MisuraBooleana
        {
            public char Tipo;
            public char AsAlarm = 'N';
        }

        /// <summary>
        /// informazioni sull'algoritmo per misure booleana
        /// </summary>
        private class AlgoritmoMisuraBooleana
        {
            public int iPos;
            /// <summary>
            /// elenco delle misura
            /// </summary>
            public ArrayList Misure = new ArrayList();
        }

        /// <summary>
        /// informazioni sull'elemento di un protocollo
        /// </summary>
        private class ElementoProtocollo
        {
            /// <summary>
            /// descrizione del comando
            /// </summary>
            public string sDescri;
            /// <summary>
            /// byte di partenza per la lettura
            /// </summary>
            public int iPos;
            /// <summary>
            /// lunghezza del messaggio
            /// </summary>
            public int iLen;
            /// <summary>
            /// codice del messaggio
            /// </summary>
            public char cCod;
            /// <summary>
            /// se il messaggio è una misura oppure di stato
            /// </summary>
            public char cTipo;
            /// <summary>
            /// valore del byte
            /// </summary>
            public string sbyteVal;
            /// <summary>
            /// elenco degli addendi per le misure
            /// </summary>
            public ArrayList addendi;
            /// <summary>
            /// elenco degli stati
            /// </summary>
            public ArrayList stati;
        }

        /// <summary>
        /// informazioni sul protocollo di un comando
        /// </summary>
        private class Protocollo
        {
            /// <summary>
            /// descrizione comando
            /// </summary>
            public string DescrizioneComando;
            /// <summary>
            /// codice comando
            /// </summary>
            public string CodiceComando;
            /// <summary>
            /// tipo di apparecchiatura
            /// </summary>
            public int TipoApparecchiatura;
            /// <summary>
            /// numero di sequenza per il comando
            /// </summary>
            public int SeqNr;
            /// <summary>
            /// Chkcomando per il messaggio di domanda
            /// </summary>
            public int[] ChkSumDomanda;
            /// <summary>
            /// bytes costanti
            /// </summary>
            public byte[] DomCostante;
            /// <summary>
            /// lunghezza del messaggio di risposta
            /// </summary>
            public int LenRisposta;
            /// <summary>
            /// Chkcomando per il messaggio di risposta
            /// </summary>
            public int[] ChkSumRisposta;
            /// <summary>
            /// byte di posiziona del comando nei messaggi
            /// </summary>
            public int PosCodComando;
            /// <summary>
            /// byte di posizione del tipo di apparecchiatura
            /// </summary>
            public int PosCodTipoApparecchiatura;
            /// <summary>
            /// byte di posizione dell'indirizzo dell'apparecchiatura
            /// </summary>
            public int PosIndirizzo;
            /// <summary>
            /// economy...
            /// </summary>
            public int PosIndirizzo_TWM;
            /// <summary>
            /// byte di posizione del Chkcomando nel messaggio di risposta
            /// </summary>
            public int PosChkSumRisposta;
            /// <summary>
            /// byte di posizione del Chkcomando da verificare nel messaggio di risposta
            /// </summary>
            public int PosChkSumCompRisposta;
            /// <summary>
            /// informazioni sulla costruzione del messaggio di domanda
            /// </summary>
            public ArrayList Domanda = new ArrayList();
            /// <summary>
            /// informazioni sulla costruzione del messaggio di risposta
            /// </summary>
            public ArrayList Risposta = new ArrayList();
            /// <summary>
            /// informazioni sulle misura da calcolare a partire dal messaggio di risposta
            /// </summary>
            public ArrayList Misure = new ArrayList();
            /// <summary>
            /// informazioni sugli stati da recuperare dal messaggio di risposta
            /// </summary>
            public ArrayList Stati = new ArrayList();
            public ArrayList Allarmi = new ArrayList();
            public ArrayList Parametri = new ArrayList();

            public Hashtable FormuleLimite_Min = new Hashtable();
            public Hashtable FormuleLimite_Max = new Hashtable();
            public string Tipo = string.Empty;
        }

        /// <summary>
        /// informazioni sulla variabile in arrivo dal messaggio modbus
        /// </summary>
        private class VariabileModBus
        {
            public string NomeVariabile;
            public string Note;
            public Guid idVariabile;
            public string Tipo;
            public dtModBus.ModBus_Type TipoDati_ModBus;
            public dtModBus.AlnoTia_Type TipoDati_AlnoTia;
            public int Registro;
            public int Word;
            public decimal Coefficente;
            public bool Vis;
            public bool Save;
            public ArrayList limiteDi = new ArrayList();
            public ArrayList OffsetDi = new ArrayList();
        }

        /// <summary>
        /// informazioni sul protocollo del messaggio modbus
        /// </summary>
        private class ProtocolloModBus
        {
            public string DescrizioneComando;
            public byte CodiceFunzione;
            public ushort RegistroPartenza;
            public ushort RegistroFinale;
            public ushort NrRegistri;
            public short Raggruppamento = -1;
            public ArrayList Variabili = new ArrayList();
        }

        /// <summary>
        /// informazioni per la gestione della misura dell'allarme
        /// </summary>
        private class Timer_Allarme
        {
            /// <summary>
            /// tempo di attivazione dell'allarme
            /// </summary>
            public DateTime TimeAlarm;
            /// <summary>
            /// tempo scorso
            /// </summary>
            public TimeSpan Timer_CountDown;
            /// <summary>
            /// ritardo per l'eccitazione del TWMA
            /// </summary>
            public int minToTWMAExcite;
            /// <summary>
            /// ritardo per la visualizzazione del popUP di errore
            /// </summary>
            public int minToShow;
            /// <summary>
            /// se inviare mail o meno
            /// </summary>
            public bool bSendMail;
        }

        /// <summary>
        /// informazioni sul terminale
        /// </summary>
        private class Strumento
        {
            #region variabili generali
            /// <summary>
            /// identificativo del terminale
            /// </summary>
            public Guid idDispositivo;
            /// <summary>
            /// acronimo della serie
            /// </summary>
            public string sAcronimoSerie;
            /// <summary>
            /// identificativo del modello
            /// </summary>
            public Guid idModulo;
            /// <summary>
            /// indirizzo assegnato
            /// </summary>
            public int Indirizzo;
            /// <summary>
            /// descrizione interna al WTME
            /// </summary>
            public string Descri;
            /// <summary>
            /// se terminale abilitato
            /// </summary>
            public bool Abilitato;           
            /// <summary>
            /// note nella scheda del terminale
            /// </summary>
            public string Note;
            /// <summary>
            /// ritardo prima dell'eccitazione dell'allarme
            /// NOLINK
            /// </summary>
            public int RitardoAllarme_NOLINK;
            /// <summary>
            /// misura corrispondente a 4mA
            /// </summary>
            public float Val4mA;
            /// <summary>
            /// misura corrispondente a 200mA
            /// </summary>
            public float Val200mA;
            /// <summary>
            /// se attivata la modalità manuale
            /// </summary>
            public bool WithMode;
            /// <summary>
            /// se la configurazione dello strumento avviene da modbus
            /// </summary>
            public bool ToConfigByMOD;
            /// <summary>
            /// codice comando per la configurazione del terminale dal modbus
            /// </summary>
            public string ToConfigByMOD_CodCom;
            // 20150422 - config da modbus
            public int ToConfigByMOD_TypeApp;
            public int ToConfigByMOD_Pos;
            /// <summary>
            /// STRANO!!!!
            /// </summary>
            public bool UseModBus;
            /// <summary>
            /// se per il calcolo della data va usato un comando
            /// </summary>
            public bool WithCMDForDate;
            /// <summary>
            /// codice comando per la richiesta dati dal terminale
            /// </summary>
            public string ToReadData_CodCom;
            /// <summary>
            /// codice comando per la configurazione del terminale dal terminale
            /// </summary>
            public string ToConfigData_CodCom;
            /// <summary>
            /// stato del terminale
            /// </summary>
            public string Stato;
            /// <summary>
            /// tempo di attivazione dell'allarme
            /// </summary>
            public DateTime NOLINK_TimeAlarm;
            /// <summary>
            /// tempo scorso
            /// </summary>
            public TimeSpan NOLINK_Timer_CountDown;
            /// <summary>
            /// se inviare mail o meno
            /// controllo
            /// </summary>
            public bool NOLINK_SendMail;
            /// <summary>
            /// se un allarme TWM che attiva un allarme sonoro
            /// </summary>
            public bool AbilitaAllarmeSonoro;
            /// <summary>
            /// se l'allarme sonoro è eccitato
            /// </summary>
            public bool AllarmeSonoroEccitato;
            /// <summary>
            /// se inviare mail o meno
            /// per gli allarmi da strumento
            /// </summary>
            public bool SendMail;
            /// <summary>
            /// se il terminale è in modalità manuale o meno
            /// </summary>
            public int ValMode = -1;
            #endregion
            /// <summary>
            /// elenco dei protocolli di comunicazione per la lettura dei dati
            /// dal messaggio di monitoraggio
            /// </summary>
            public ArrayList ProtMon = new ArrayList();
            /// <summary>
            /// elenco dei protocolli di comunicazione per la lettura dei dati
            /// da un comando inviato dal terminale di lettura dati
            /// </summary>
            public ArrayList ProtCom = new ArrayList();
            /// <summary>
            /// elenco dei protocolli di comunicazione per la lettura dei dati
            /// da un comando inviato dal terminale di configurazione
            /// </summary>
            public ArrayList ProtPar = new ArrayList();
            /// <summary>
            /// elenco dei protocolli di comunicazione per la lettura di dati 
            /// non come monitoraggio, comando da parte dello strumento
            /// o comando inviato dal terminale di configurazione
            /// </summary>
            public ArrayList ProtComandiSingoli = new ArrayList();
            /// <summary>
            /// elenco degli allarmi del terminale
            /// </summary>
            public Hashtable Allarmi = new Hashtable();
        }
        /// <summary>
        /// informazioni sulla porta COM
        /// </summary>
        private class Porta
        {
            /// <summary>
            /// nome della porta COM (o nome del TCP)
            /// </summary>
            public string sNome;
            /// <summary>
            /// se modbus
            /// </summary>
            public bool bIsModBus;
            public wt_modbus porta_modbus;
            /// <summary>
            /// scihemrima reale della porta
            /// </summary>
            public Comm porta;
            /// <summary>
            /// se la porta è utilizzata o meno
            /// </summary>
            public string Stato;
            /// <summary>
            /// elenco dei terminali connessi alla specifica porta
            /// </summary>
            public ArrayList strumenti = new ArrayList();
        }

        /// <summary>
        /// informazioni sul Nodo
        /// </summary>
        private class Nodo
        {
            /// <summary>
            /// identificativo del nodo
            /// </summary>
            public Guid IDNodo;
            /// <summary>
            /// struttura per memorizzare la configurazione
            /// dell'allarme TWM
            /// </summary>
            public Strumento TWMA_Allarme;
            /// <summary>
            /// struttura per la configurazione STANDARD
            /// </summary>
            public DataTable dtNodo;
            /// <summary>
            /// struttura per la configurazione delle porte
            /// </summary>
            public DataTable dtPorte;
            /// <summary>
            /// elenco delle porte di comunicazione
            /// </summary>
            public ArrayList Porte = new ArrayList();
        }

        /// <summary>
        /// struttura per la ricezione dei comandi remoti
        /// </summary>
        public class CommandFromWS
        {
            public string idrequest;
            public string iddevice = string.Empty;
            public ArrayList cmd;
        }

        /// <summary>
        /// struttura per la gestione dei comandi remoti - toShowGUI e toWakeUP
        /// </summary>
        public class RemoteCMD
        {
            public const string WSMSG_UPDATEDB = "UPDATED_DB";
            /// <summary>
            /// comando
            /// </summary>
            public string CMD
            {
                get { return _sCMD; }
                set { _sCMD = value; }
            }

            /// <summary>
            /// COMAND NUMBER
            /// </summary>
            public string CMD_NR
            {
                get { return _iCMD_NR; }
                set { _iCMD_NR = value; }
            }

            /// <summary>
            /// COMAND TYPE
            /// </summary>
            public int CMD_TYPE
            {
                get { return _iCMD_TYPE; }
                set { _iCMD_TYPE = value; }
            }

            private string _sCMD = string.Empty;
            private string _iCMD_NR = string.Empty;
            private int _iCMD_TYPE = -1;
        }

        public class ModBusMSG
        {
            public wt_modbus porta_modbus;
            public string IdMessaggio;
            /// <summary>
            /// codice funzione
            /// </summary>
            public Byte FunctionCode;
            /// <summary>
            /// slave address
            /// </summary>
            public Byte Address;
            /// <summary>
            /// registro di partenza
            /// </summary>
            public UInt16 StartRegister;
            /// <summary>
            /// numero di registri da leggere
            /// </summary>
            public UInt16 NrRegisters;
            /// <summary>
            /// valori da inviare (per la write multiple register)
            /// </summary>
            public Int16[] Value;
        }

        /// <summary>
        /// struttura per verificare che il cmd arrivi dal socket
        /// oppure effettuare il timeout
        /// </summary>
        private class StateCMD
        {
            public int result;
            public ArrayList parameters;
            public EventWaitHandle eventWaitHandle = new ManualResetEvent(false);
        }

        /// <summary>
        /// struttura per il autoriconoscimento di un terminale
        /// </summary>
        public partial class Autoriconoscimento
        {
            private const int LEN_RISPOSTA = 8;
            private const int CODICE_COMANDO_AUTO = 0x10;

            private const int POS_ADDRESS = 0x02;
            private const int POS_CODICE_COMANDO_AUTO = 0x03;
            private const int POS_TIPO_APP = 0x04;
            private const int POS_RELSW = 0x05;
            private const int POS_CHK = 0x06;
            private const int POS_INI_CHK = 1;
            private const int LEN_CHK = 5;

            private Porta _com;
            private bool _bErrTimeout;
            private ManualResetEvent _attesaRisposta;
            private Thread _timeoutSendMsgThread;
            private string _nomeFileLog;
            private bool _bDeepLog;
            private ShowMessage showMessageHandler;
            private ShowMessageDecode showMessageDecode;

            public event ShowMessage OnShowMessage
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add { showMessageHandler += value; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove { showMessageHandler -= value; }
            }

            public event ShowMessageDecode OnShowMessageDecode
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add { showMessageDecode += value; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove { showMessageDecode -= value; }
            }

            public bool SettaPorta(string sName, int iSecondTimeout, bool bIsModBus)
            {
                bool bRis = false;
                try
                {
                    // The log path is built from the year, month, hour and minute at setup, so
                    // each session writes to its own file.
                    _nomeFileLog = "LOG\\" + DateTime.Now.Year + "_" + DateTime.Now.Month + "\\" + "LOG_SELFRECOGNITION_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute;
                    _iSecondTimeout = iSecondTimeout;
                    _com = new Porta();
                    _com.sNome = sName;
                    _com.bIsModBus = bIsModBus;
                    if (bIsModBus)
                    {
                        _com.porta_modbus = new wt_modbus();
                        _com.porta_modbus.Porta_Name = sName;
                    }
                    else
                    {
                        _com.porta = new Comm();
                        // The state is set to "10" here but is then reset to "0" below, so the
                        // port is still closed after setup.
                        _com.Stato = "10";
                        COMLibrary.Comm.CommBaseTermSettings c = _com.porta.settings;
                        c.port = _com.sNome;
                        c.autoReopen = false;
                        c.txFlowCTS = false;
                        c.txFlowDSR = false;
                        c.txFlowX = false;
                        c.rxFlowX = false;
                        c.rxGateDSR = false;
                        c.txWhenRxXoff = false;
                        c.checkAllSends = false;
                        c.breakLineOnChar = false;
                        c.showAsHex = true;
                        // The auto-detect link is fixed at 1200 baud, 8 data bits, no parity and
                        // one stop bit.
                        c.baudRate = 1200;
                        c.dataBits = 8;
                        c.sendTimeoutMultiplier = 0;
                        c.sendTimeoutConstant = 0;
                        c.rxLowWater = 0;
                        c.rxHighWater = 0;
                        // A small receive queue of 26 bytes is used for the short detect answers.
                        c.rxQueue = 26;
                        c.txQueue = 512;
                        c.charsInLine = 256;
                        c.parity = COMLibrary.Comm.Parity.NoParity;
                        c.stopBits = COMLibrary.Comm.StopBits.One;
                              
                        c.useRTS = Comm.HSOutput.online;
                        c.useDTR = Comm.HSOutput.online;

                        c.XonChar = (Comm.ASCII)0x10;
                        c.XoffChar = 0x00;
                        c.lineBreakChar = 0x00;

                        _com.porta.OnShowMessage += new Comm.ShowMessage(porta_OnShowMessage);
                        _com.porta.OnCloseChannel += new COMLibrary.Comm.CommEvent(porta_OnCloseChannel);
                        _com.porta.OnOpenChannel += new Comm.CommEvent(porta_OnOpenChannel);
                        _com.porta.OnReadBufferByte += new Comm.ReadBufferByte(porta_OnReadBufferByte);
                        _com.porta.OnErrorTimeOut += new Comm.ErrorTimeOut(porta_OnErrorTimeOut);

                        _com.porta.DisableShow_BreakMessage = false;
                    }
                    _com.Stato = "0";
                    // The wait event is created only once and is reused on later calls.
                    if (_attesaRisposta == null)
                    {
                        _attesaRisposta = new ManualResetEvent(false);
                    }
                    bRis = true;
                }
                catch
                {
                }

                // This returns true only when setup completes without errors.
                return bRis;
            }
            public bool DeepLog
            {
                get { return _bDeepLog; }
                set { _bDeepLog = value; }
            }

            private void porta_OnShowMessage(string msg)
            {
                if (showMessageHandler != null)
                    showMessageHandler(msg, true);
            }

            private void porta_OnCloseChannel()
            {
            }

            private void porta_OnOpenChannel()
            {                
            }
            private void porta_OnReadBufferByte(ArrayList c)
            {
                // Stores the received bytes and wakes the thread that is waiting for the answer.
                if (_attesaRisposta != null)
                {
                    _ReceiveBuffer = c;
                    _attesaRisposta.Set();
                    if (showMessageHandler != null)
                        showMessageHandler("Ricezione messaggio", true);
                }
                else
                {                    
                    _ReceiveBuffer = c;
                    _attesaRisposta.Set();
                    if (showMessageHandler != null)
                        showMessageHandler("Ricezione messaggio INATTESO", true);
                }
            }

            private void porta_OnErrorTimeOut()
            {
                if (_attesaRisposta != null)
                {
                    // The timeout flag is set before the event is signalled, so the waiting thread
                    // sees it when it wakes.
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                    if (showMessageHandler != null)
                        showMessageHandler("ComTIMEOUT", true);
                }
            }

            #region pubblic function
            /// <summary>
            /// inizia ad autologgarsi
            /// </summary>
            public void IniziaAutoriconoscimento()
            {
                // The port is opened only if it is not already open ("10"), and only for serial
                // links.
                if (_com.Stato != "10" && _com.bIsModBus == false)
                {
                    _com.porta.Open();
                    _com.Stato = "10";
                }
            }

            /// <summary>
            /// termina la sessione di autoriconoscimento
            /// </summary>
            public void TerminaAutoriconoscimento()
            {
                // The port is closed according to the link type, and the state returns to "0".
                if (_com.bIsModBus)
                    _com.porta_modbus.Close();
                else
                    _com.porta.Close();

                _com.Stato = "0";
            }
            #endregion
        }

        /// <summary>
        /// aggiunge al protocollo modbus la variabile descritta dalla riga
        /// aggiornando l'intervallo dei registri da leggere
        /// </summary>
        private void AggiornaFunzioneModbus(ProtocolloModBus p, DataRow dr, byte codefunction, Hashtable lim)
        {
            // A function code of 0 means no variable has been added yet, so the first row fixes
            // the start register and the grouping.
            if (p.CodiceFunzione == 0)
            {
                p.CodiceFunzione = codefunction;
                p.RegistroPartenza = Convert.ToUInt16(dr["REGISTER"]);
                p.RegistroFinale = p.RegistroPartenza;
                p.NrRegistri = 1;
                p.Raggruppamento = Convert.ToInt16(dr["GRPBY"]);
            }
            else if (p.RegistroFinale != Convert.ToUInt16(dr["REGISTER"]))
            {
                p.RegistroFinale = Convert.ToUInt16(dr["REGISTER"]);
                p.NrRegistri = (ushort)(p.RegistroFinale - p.RegistroPartenza + 1);
            }

            VariabileModBus varMod = new VariabileModBus();
            if (dr["NOME"] != DBNull.Value)
                varMod.NomeVariabile = dr["NOME"].ToString();
            varMod.idVariabile = (Guid)dr["IDVAR"];
            if (dr["DESCRI"] != DBNull.Value)
                varMod.Note = dr["DESCRI"].ToString();

            switch (dr["DEVICE_DATATYPE"].ToString())
            {
                case "BIT": varMod.TipoDati_ModBus = dtModBus.ModBus_Type.BIT; break;
                case "BYTE": varMod.TipoDati_ModBus = dtModBus.ModBus_Type.BYTE; break;
                // STR variables are read as BYTE on the device side.
                case "STR": varMod.TipoDati_ModBus = dtModBus.ModBus_Type.BYTE; break;
                case "UINT": varMod.TipoDati_ModBus = dtModBus.ModBus_Type.UINT; break;
            }

            switch (dr["TNET_DATATYPE"].ToString())
            {
                case "BIT": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.BIT; break;
                case "DEC": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.DEC; break;
                case "INT": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.INT; break;
                case "STR": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.STR; break;
                case "UDEC": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.UDEC; break;
                case "UINT": varMod.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.UINT; break;
            }

            varMod.Registro = Convert.ToInt16(dr["REGISTER"]);
            if (dr["WORD_BIT"] != DBNull.Value)
                varMod.Word = Convert.ToInt16(dr["WORD_BIT"]);
            if (dr["COEFF"] != DBNull.Value)
                varMod.Coefficente = Convert.ToDecimal(dr["COEFF"]);
            if (dr["SALVA"] != DBNull.Value)
                varMod.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
            if (dr["VISUALIZZA"] != DBNull.Value)
                varMod.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
            if (dr["TIPO"] != DBNull.Value)
                varMod.Tipo = dr["TIPO"].ToString().ToUpper();

            // Attaches the list of limits this variable feeds, when it is a parameter that other
            // measures use as a limit.
            if (lim != null && lim.ContainsKey((Guid)dr["IDVAR"]))
                varMod.limiteDi = (ArrayList)lim[(Guid)dr["IDVAR"]];

            p.Variabili.Add(varMod);
        }

        /// <summary>
        /// decodifica i valori letti via modbus: aggiorna le variabili,
        /// gestisce i tempi degli allarmi e aggiorna i limiti dai parametri
        /// </summary>
        /// <returns>false in caso di errore (dettaglio in sERRMsg)</returns>
        private bool ModBus_DecodificaLettura(Strumento str, ProtocolloModBus prot, short[] values, dtDispositivo dispositivi, DateTime dtMonitoraggio, ref bool bHasAlarm, ref bool bEccitaTWMA, ref bool bShowAlarm, ref bool bSendMail, ArrayList arrAlarms, ref string sERRMsg)
        {
            bool bRis = true;
            try
            {
                ushort uRegPartenza = prot.RegistroPartenza;
                // 32767 is a starting value that no register matches, so the first variable always
                // reads its register.
                ushort uUltimoRegistro = 32767;
                short sValoreRegistro = 0;
                BitArray bits = null;
                float fValore = 0;
                bool bBit = true;
                string sInfo = string.Empty;
                bool bAggiornato = false;

                foreach (VariabileModBus varMod in prot.Variabili)
                {
                    // Consecutive variables on the same register reuse the value already read
                    // instead of indexing the array again.
                    bool bLeggiRegistro = uUltimoRegistro != varMod.Registro;
                    if (varMod.TipoDati_ModBus == dtModBus.ModBus_Type.UINT || varMod.TipoDati_ModBus == dtModBus.ModBus_Type.BYTE)
                    {
                        if (bLeggiRegistro)
                            sValoreRegistro = values[varMod.Registro - uRegPartenza];
                        fValore = (float)(sValoreRegistro * varMod.Coefficente);
                    }
                    else if (varMod.TipoDati_ModBus == dtModBus.ModBus_Type.BIT)
                    {
                        if (bLeggiRegistro)
                            bits = new BitArray(BitConverter.GetBytes(values[varMod.Registro - uRegPartenza]));
                        bBit = bits[varMod.Word];
                        // A set bit is stored as -1 and a cleared bit as 0.
                        fValore = bBit ? -1 : 0;
                    }

                    int iEsito = dispositivi.AggiornaVariabile(str.idDispositivo, varMod.idVariabile, ref fValore, varMod.Vis, varMod.Save, dtMonitoraggio, ref sInfo, out bAggiornato);

                    // chiave dell'allarme attivo (null se nessun allarme)
                    object oChiaveAllarme = null;
                    if (varMod.Tipo == "M")
                    {
                        // Result 4 marks an upper-limit breach and 5 a lower-limit breach; each
                        // gets its own alarm key so both can be timed independently.
                        if (iEsito == 4 || iEsito == 5)
                        {
                            oChiaveAllarme = varMod.idVariabile.ToString() + (iEsito == 4 ? "_MAX" : "_MIN");
                        }
                        else
                        {
                            string sId = varMod.idVariabile.ToString();
                            // When the measure is back in range, any pending alarm is removed and
                            // a mail is requested to report the change.
                            if (str.Allarmi[sId + "_MAX"] != null)
                            {
                                bSendMail = true;
                                str.Allarmi.Remove(sId + "_MAX");
                            }
                            if (str.Allarmi[sId + "_MIN"] != null)
                            {
                                bSendMail = true;
                                str.Allarmi.Remove(sId + "_MIN");
                            }
                        }
                    }
                    else if (varMod.Tipo == "A")
                    {
                        // bBit keeps its last value across iterations and starts true, so for a
                        // non-BIT alarm variable it reflects the previous BIT read.
                        if (bBit && iEsito != 1)
                        {
                            oChiaveAllarme = varMod.idVariabile;
                        }
                        else if (str.Allarmi[varMod.idVariabile] != null)
                        {
                            bSendMail = true;
                            str.Allarmi.Remove(varMod.idVariabile);
                        }
                    }
                    else if (varMod.Tipo == "P" && iEsito != 1)
                    {
                        if (bAggiornato && varMod.limiteDi.Count > 0)
                        {
                            for (int i = 0; i < varMod.limiteDi.Count; i++)
                            {
                                float fLimite = fValore;
                                // A value of 999999 is the formula error marker and is not pushed
                                // as a limit.
                                if (bAggiornato && fLimite != 999999d)
                                {
                                    ParametroLimite parLim = (ParametroLimite)varMod.limiteDi[i];
                                    _dispositivi.AggiornaLimiti(str.idDispositivo, parLim.idVariabile, parLim.bIsMin, fLimite);
                                }
                            }
                        }
                    }

                    if (oChiaveAllarme != null)
                    {
                        Timer_Allarme tAllarme = (Timer_Allarme)str.Allarmi[oChiaveAllarme];
                        // con terminale in stato "10" il conteggio riparte
                        if (tAllarme != null && str.Stato == "10")
                        {
                            str.Allarmi.Remove(oChiaveAllarme);
                            tAllarme = null;
                        }

                        if (tAllarme == null)
                        {
                            tAllarme = new Timer_Allarme();
                            tAllarme.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                            tAllarme.TimeAlarm = DateTime.Now;
                            int iRitardo = _dispositivi.DaiDelay(str.idDispositivo, varMod.idVariabile);
                            tAllarme.bSendMail = false;
                            tAllarme.minToShow = iRitardo;
                            // The horn relay waits for the display delay plus the node-wide delay;
                            // for example 5 plus 10 gives 15 minutes.
                            tAllarme.minToTWMAExcite = iRitardo + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                            str.Allarmi.Add(oChiaveAllarme, tAllarme);
                        }
                        else
                        {
                            tAllarme.Timer_CountDown = DateTime.Now.Subtract(tAllarme.TimeAlarm);
                        }

                        if (!bEccitaTWMA)
                            bEccitaTWMA = tAllarme.Timer_CountDown.TotalMinutes >= tAllarme.minToTWMAExcite;

                        if (tAllarme.Timer_CountDown.TotalMinutes >= tAllarme.minToShow)
                        {
                            bShowAlarm = true;
                            // The mail goes out at least one minute after the popup, and only once
                            // per timer, because the flag is stored on the timer.
                            if (!tAllarme.bSendMail && tAllarme.Timer_CountDown.TotalMinutes >= tAllarme.minToShow + 1)
                                bSendMail = tAllarme.bSendMail = true;

                            // Measure alarms are listed by Guid and other alarms by string, which
                            // matches the key type each uses in Allarmi.
                            if (varMod.Tipo == "M")
                                arrAlarms.Add(varMod.idVariabile);
                            else
                                arrAlarms.Add(varMod.idVariabile.ToString());
                        }
                        // bHasAlarm is set as soon as any alarm is active, even before its display
                        // delay has passed.
                        bHasAlarm = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops decoding of the rest of the block; the message is appended
                // to the caller's text.
                sERRMsg = sERRMsg + " (" + ex.Message + ").";
                bRis = false;
            }
            return bRis;
        }
    }
}
