/*
 * Raises this object's events to subscribers, answers the serial-port callbacks, sends one user
 * command to an instrument and builds ModBus write messages from a settings table. Each public
 * event forwards to a private delegate field that the handlers and methods below invoke.
 * GestioneInvioComando resolves the instrument and its port, finds or loads the command's
 * protocol, takes the monitoring semaphore for THREAD_CMD, starts an InviaMessaggio thread and
 * blocks on _sendOneMsgEvent. When the wait ends, it reads the outcome from _sendOneMsgResult,
 * keyed by a message id. Shared state links these steps: _ReceiveBuffer and _attesaRisposta are
 * written by the port handlers, and _sendOneMsgEvent and _sendOneMsgResult are reused across
 * commands.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;
using System.Net.Sockets;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

using DBLibrary;
using DBLibrary.Dati;
using DBLibrary.Connessione;

using FluidControl4;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// Every event here follows the same pattern: add and remove combine into a private
        /// delegate field, and MethodImplOptions.Synchronized locks the instance while the accessor
        /// runs. Two threads subscribing at once therefore cannot lose one another's handler when
        /// the combined delegate is rebuilt.
        /// </summary>
        public event AggiornaStatoCiclo OnAggiornaStatoCiclo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { CycleStatusUpdater += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { CycleStatusUpdater -= value; }
        }

        public event CicliAggiornati OnCicliAggiornati
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cyclesUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cyclesUpdated -= value; }
        }

        /// <summary>
        /// Subscribers receive a Costanti.STATO_INVIO value and an int. GestioneInvioComando raises
        /// INVIO_MESSAGGIO before sending, FINE on success and ERRATO on any failure path. The int
        /// is 1 on every path except one.
        /// </summary>
        public event StatoInvioComando OnStatoInvioComando
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { sendCommandState += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { sendCommandState -= value; }
        }

        /// <summary>
        /// GestioneInvioComando raises this with the whole Hashtable of command parameters once an
        /// "L"/"P" command succeeds. This happens whether or not any parameter value was updated
        /// from the reply.
        /// </summary>
        public event AggiornaVariabili OnAggiornaVariabili
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { variablesUpdateHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { variablesUpdateHandler -= value; }
        }

        public event EccitaReleAllarme OnEccitaReleAllarme
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { alarmRelayEnergized += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { alarmRelayEnergized -= value; }
        }

        public event DiseccitaReleAllarme OnDiseccitaReleAllarme
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { alarmRelayDeenergized += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { alarmRelayDeenergized -= value; }
        }

        public event EccitaAllarmeSonoro OnEccitaAllarmeSonoro
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { audibleAlarmOn += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { audibleAlarmOn -= value; }
        }

        /// <summary>
        /// Raised with true for port messages and timeouts, and with false for exceptions caught
        /// while sending a command.
        /// </summary>
        public event ShowMessage OnShowMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { errorMessageCallback += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { errorMessageCallback -= value; }
        }

        /// <summary>
        /// Shares the ShowMessage delegate type with OnShowMessage but uses its own field.
        /// porta_OnReadBufferByte uses it for reception status text.
        /// </summary>
        public event ShowMessage OnShowState
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _statusNotifier += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _statusNotifier -= value; }
        }

        public event Comunicazione OnMonitoraggio
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { communication += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { communication -= value; }
        }

        public event ComunicazioneClosed OnMonitoraggioClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { communicationClosed += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { communicationClosed -= value; }
        }

        public event DisabilitaStrumento OnDisabilita
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { disableHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { disableHandler -= value; }
        }

        public event SendMail OnSendMail
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mailSending += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mailSending -= value; }
        }

        public event GetLocaleDescri OnGetLocaleDescri
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { localeDescriHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { localeDescriHandler -= value; }
        }

        public event GetLocaleDescriAlarm OnGetLocaleDescriAlarm
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { alarmLocaleDescriptionRequested += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { alarmLocaleDescriptionRequested -= value; }
        }

        public event AddFormula OnAddFormula
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { addFormulaHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { addFormulaHandler -= value; }
        }

        public event AddRiferimentoFormula OnAddRiferimentoFormula
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { addFormulaReferenceHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { addFormulaReferenceHandler -= value; }
        }

        public event AggiornamentoTPCEvent AggiornaTPC
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { tpcUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { tpcUpdated -= value; }
        }

        public event ShowAdvancementPanel OnShowAdvancementPanel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { advancementPanelToggled += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { advancementPanelToggled -= value; }
        }

        public event ShowTitleAdvancementPanel OnShowTitleAdvancementPanel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { advancementTitleChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { advancementTitleChanged -= value; }
        }

        public event ShowPercentageAdvancementPanel OnShowPercentageAdvancementPanel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { advancementPercentChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { advancementPercentChanged -= value; }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so an unsubscribe on another
        /// thread between the check and the call cannot leave a null to invoke.
        /// </summary>
        private void porta_OnShowMessage(string msg)
        {
            ShowMessage handler = errorMessageCallback;
            if (handler != null)
                handler(msg, true);
        }

        private void porta_OnCloseChannel()
        {
        }

        private void porta_OnOpenChannel()
        {
        }

        /// <summary>
        /// The received data is stored in _ReceiveBuffer in both branches, so an unexpected message
        /// still overwrites whatever an earlier reply left there. Only a non-null _attesaRisposta
        /// means a thread is waiting, and only then is it woken.
        /// </summary>
        private void porta_OnReadBufferByte(ArrayList arrData)
        {
            if (_attesaRisposta != null)
            {
                // The buffer is assigned before Set, so the woken thread already sees the new data
                // when it resumes.
                _ReceiveBuffer = arrData;
                _attesaRisposta.Set();
                if (_statusNotifier != null)
                    _statusNotifier("Ricezione messaggio", true);
            }
            else
            {
                _ReceiveBuffer = arrData;
                if (_statusNotifier != null)
                    _statusNotifier("Ricezione messaggio INATTESO", true);
            }
        }

        /// <summary>
        /// A timeout with no waiter (_attesaRisposta null) is dropped with no flag set and no
        /// message.
        /// </summary>
        private void porta_OnErrorTimeOut()
        {
            if (_attesaRisposta != null)
            {
                // The flag is set before Set, so the woken waiter can tell a timeout from a reply:
                // both wake it through the same event.
                _bErrTimeout = true;
                _attesaRisposta.Set();
                if (errorMessageCallback != null)
                    errorMessageCallback("ComTIMEOUT", true);
            }
        }


        /// <summary>
        /// Runs one user command from a StateCMD whose parameters hold, in order, the instrument
        /// Guid, the command code, the command type and a Hashtable of Variabile keyed by parameter
        /// id. Any other state object makes the method return without raising an event. Every path
        /// that reaches an instrument lookup ends with a sendCommandState call or an error message.
        /// </summary>
        private void GestioneInvioComando(object stateObject)
        {
            StateCMD state = stateObject as StateCMD;
            if (state != null)
            {
                Guid idStrumento = (Guid)state.parameters[0];                
                string codiceComando = state.parameters[1] as string;
                string tipoComando = state.parameters[2] as string;
                Hashtable listaParametriComando = state.parameters[3] as Hashtable;

                // porta is passed by ref to IsMyStrum, so the Porta used for sending is whatever
                // IsMyStrum leaves in it. A null instrument goes straight to ERRATO at the end of
                // the method.
                Porta porta = new Porta();
                Strumento str = IsMyStrum(idStrumento, ref porta);
                if (str != null)
                {
                    Protocollo msgProt = null;
                    bool findIt = false;
                    // Linear search of the instrument's cached single-command protocols, where the
                    // first entry with the same CodiceComando wins.
                    for (int i = 0; i < str.ProtComandiSingoli.Count; i++)
                    {
                        msgProt = str.ProtComandiSingoli[i] as Protocollo;
                        if (msgProt.CodiceComando == codiceComando)
                        {
                            findIt = true;
                            break;
                        }
                    }

                    if (!findIt)
                    {
                        // Needed because the loop leaves msgProt on the last entry it inspected
                        // even when nothing matched.
                        msgProt = null;
                        //caricare il protocollo del comando manuale o recuperarlo dalla lista salvata
                        DBLibrary.Dati.dtComando dtCom = new DBLibrary.Dati.dtComando(_dbConn);
                        // Only a result with exactly one row is used. Zero rows, several rows or
                        // null leave msgProt null, and the command ends as ERRATO.
                        DataTable dtComandi = dtCom.DaiComando(codiceComando, tipoComando);
                        if (dtComandi != null && dtComandi.Rows.Count == 1)
                        {
                            DataRow dr = dtComandi.Rows[0];
                            Guid idComando = (Guid)dr["IDCOMANDO"];
                            msgProt = new Protocollo();
                            msgProt.CodiceComando = dr["CODICE"].ToString();
                            msgProt.DescrizioneComando = dr["DESCRI"].ToString();
                            // TIPOAPP may be NULL in the database, in which case
                            // TipoApparecchiatura keeps its default.
                            if (dr["TIPOAPP"] != DBNull.Value)
                                msgProt.TipoApparecchiatura = (int)dr["TIPOAPP"];
                            msgProt.SeqNr = (int)dr["NRSEQ"];
                            msgProt.Tipo = dr["TIPOCOM"].ToString();

                            // CaricaProtocollo is called twice on the same msgProt, first with "D"
                            // and then with "R", to fill both parts before the protocol is cached
                            // in ProtComandiSingoli. Later commands with this code then skip the
                            // database.
                            CaricaProtocollo(dtCom, str, idComando, dr["TIPOCOM"].ToString(), "D", msgProt);
                            CaricaProtocollo(dtCom, str, idComando, dr["TIPOCOM"].ToString(), "R", msgProt);

                            //aggiungerlo alla lista dei comandi caricati
                            str.ProtComandiSingoli.Add(msgProt);
                        }
                    }

                    if (msgProt != null)
                    {
                        // Results left by an earlier command are discarded, so a stale key cannot
                        // be mistaken for this command's success. The dictionary is cleared again
                        // once both branches finish.
                        _sendOneMsgResult.Clear();
                        if (sendCommandState != null)
                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.INVIO_MESSAGGIO, 1);

                        // Protocols of type "L" or "P" send the stored DomCostante as it is and
                        // may decode parameters from the reply. Every other type builds the
                        // request byte by byte from Domanda.
                        if (msgProt.Tipo == "L" || msgProt.Tipo == "P")
                        {
                            //verifico se il thread di monitoraggio sia attivo
                            bool semAcquisito = semMonitoraggio(false, THREAD_CMD);
                            // semMonitoraggio(false, THREAD_CMD) pairs with semMonitoraggio(true,
                            // THREAD_CMD) after the try/catch. Because the release follows the
                            // catch, it runs even when an exception was caught. When neither call
                            // obtains the semaphore, the command is reported as ERRATO without
                            // sending.
                            if (!semAcquisito)//facciamo chiudere tutto agli altri thread
                                semAcquisito = handSemMon(THREAD_CMD);

                            if (semAcquisito)
                            {
                                try
                                {
                                    // This id is the key the code later looks up in
                                    // _sendOneMsgResult. It is the port name, a dot, and
                                    // DomCostante as a string.
                                    string sMsgId = porta.sNome + "." + msgProt.DomCostante;
                                    
                                    InfoMessaggio info = new InfoMessaggio();
                                    info.msgCom = msgProt.DomCostante;
                                    info.protCom = msgProt;
                                    info.portaCom = porta;
                                    info.descriStrumento = str.Descri;
                                    // T_ATTESA_RISPOSTA is read from the first node row and must
                                    // be boxed as an int for the cast. It is multiplied by 1000,
                                    // so a value of 5 gives a waitTime of 5000.
                                    info.waitTime = (int)this._infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000;
                                    info.sIdMessaggio = sMsgId;

                                    // The event is created lazily and reused by later commands. It
                                    // is reset before the sender thread starts so that a signal
                                    // left by a previous command cannot end this wait early.
                                    if (_sendOneMsgEvent == null)
                                        _sendOneMsgEvent = new ManualResetEvent(false);
                                    _sendOneMsgEvent.Reset();

                                    ParameterizedThreadStart praram = new ParameterizedThreadStart(InviaMessaggio);
                                    Thread inviaMsg = new Thread(praram);
                                    inviaMsg.Start(new object[] { info });
                                    inviaMsg.Name = "ONE_SHOT_MSG";

                                    // WaitOne has no timeout here: this thread stays blocked until
                                    // _sendOneMsgEvent is set.
                                    _sendOneMsgEvent.WaitOne();

                                    // Success is signalled by the presence of the message id key.
                                    // An extra "RETURNMSG" key means reply bytes in _ReceiveBuffer
                                    // are to be decoded into the parameters.
                                    if (_sendOneMsgResult.Contains(sMsgId))
                                    {
                                        _sendOneMsgResult.Remove(sMsgId);

                                        if (_sendOneMsgResult.Contains("RETURNMSG"))
                                        {
                                            if (_bDeepLog)
                                                LogFile.Log("          PARAMETRI ", _nomeFileLog);

                                            // A parameter is decoded only if it has addends and
                                            // its idParametro is in the caller's table, and others
                                            // keep their value. Each addend contributes dCoeff
                                            // times the _ReceiveBuffer element at iPos, parsed
                                            // with decimal.Parse. For example, addends (1, pos 3)
                                            // and (256, pos 4) with elements 16 and 2 give 16 +
                                            // 512 = 528.
                                            for (int j = 0; j < msgProt.Parametri.Count; j++)
                                            {
                                                decimal parVal = 0;
                                                if (((AlgoritmoParametro)msgProt.Parametri[j]).addendi.Count > 0 && listaParametriComando.Contains((msgProt.Parametri[j] as AlgoritmoParametro).idParametro))
                                                {
                                                    for (int k = 0; k < ((AlgoritmoParametro)msgProt.Parametri[j]).addendi.Count; k++)
                                                    {
                                                        parVal += (decimal)(double)((Addendo)((AlgoritmoParametro)msgProt.Parametri[j]).addendi[k]).dCoeff * decimal.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoParametro)msgProt.Parametri[j]).addendi[k]).iPos].ToString());
                                                    }

                                                    if (_bDeepLog)
                                                        LogFile.Log("              " + ((AlgoritmoParametro)msgProt.Parametri[j]).Nome + " = " + parVal.ToString(), _nomeFileLog);

                                                    ((Variabile)(listaParametriComando[(msgProt.Parametri[j] as AlgoritmoParametro).idParametro] as Variabile)).Valore = parVal;
                                                }
                                            }

                                            // The key is removed so that the final Clear is not
                                            // the only thing keeping it from being read by a later
                                            // command.
                                            _sendOneMsgResult.Remove("RETURNMSG");
                                        }

                                        // The caller's Variabile objects were changed in place
                                        // above, so handlers see the decoded values in the same
                                        // table they passed in.
                                        if (variablesUpdateHandler != null)
                                            variablesUpdateHandler(listaParametriComando);
                                        
                                        if (sendCommandState != null)
                                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.FINE, 1);
                                    }
                                    else
                                    {
                                        if (sendCommandState != null)
                                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 1);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Only errorMessageCallback is raised after a caught
                                    // exception. sendCommandState gets no FINE or ERRATO for this
                                    // attempt.
                                    if (errorMessageCallback != null)
                                        errorMessageCallback("Strumenti.GestioneComandoUtente: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                                }
                                semMonitoraggio(true, THREAD_CMD);
                            }
                            else
                            {
                                if (sendCommandState != null)
                                    sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 1);
                            }
                        }
                        else//ASCII - HEXA
                        {                            
                            //verifico se il thread di monitoraggio sia attivo
                            bool semAcquisito = semMonitoraggio(false, THREAD_CMD);
                            // Same acquire and release pairing as in the "L"/"P" branch, here with
                            // semMonitoraggio(true, THREAD_CMD) after the try/catch.
                            if (!semAcquisito)//facciamo chiudere tutto agli altri thread
                                semAcquisito = handSemMon(THREAD_CMD);

                            if (semAcquisito)
                            {
                                try
                                {
                                    // The id starts with the port name and then has each request
                                    // byte followed by a dot, with no separator after the name.
                                    // Port "COM1" with bytes 1, 3, 0 gives "COM11.3.0.".
                                    string sMsgId = porta.sNome;

                                    InfoMessaggio info = new InfoMessaggio();
                                    // One byte per Domanda element. Element types not handled
                                    // below, and "R", leave their byte at 0.
                                    byte[] buffer = new byte[msgProt.Domanda.Count];
                                    for (int i = 0; i < msgProt.Domanda.Count; i++)
                                    {
                                        ElementoProtocollo ep = (ElementoProtocollo)msgProt.Domanda[i];
                                        // "C", "H", "E" and "L" elements hold a fixed byte written
                                        // as hex text and converted by Funzioni.HexToDec.
                                        if (ep.cTipo.ToString().CompareTo("C") == 0 || ep.cTipo.ToString().CompareTo("H") == 0 || ep.cTipo.ToString().CompareTo("E") == 0 || ep.cTipo.ToString().CompareTo("L") == 0)
                                        {
                                            buffer[i] = (byte)Funzioni.HexToDec(ep.sbyteVal);
                                        }
                                        else if (ep.cTipo.ToString().CompareTo("I") == 0)
                                        {
                                            // The instrument address goes through byte.Parse, so
                                            // an address above 255 throws and ends in the catch.
                                            buffer[i] = byte.Parse(str.Indirizzo.ToString());
                                        }
                                        else if (ep.cTipo.ToString().CompareTo("P") == 0)
                                        {
                                            // A "P" byte is a weighted sum of addends. Each weight
                                            // multiplies the caller's Variabile value when IDVar
                                            // is in the table, or otherwise a constant read from
                                            // the database through a new dtComando.
                                            double dParVal = 0;
                                            for (int j = 0; j < ep.addendi.Count; j++)
                                            {
                                                if (listaParametriComando.Contains(((Addendo)ep.addendi[j]).IDVar))
                                                {
                                                    double dVal = (double)(double)((Variabile)listaParametriComando[((Addendo)ep.addendi[j]).IDVar]).Valore;
                                                    dParVal += ((Addendo)ep.addendi[j]).dCoeff * dVal;
                                                }
                                                else
                                                {
                                                    DBLibrary.Dati.dtComando dtCom = new DBLibrary.Dati.dtComando(_dbConn);
                                                    dParVal += ((Addendo)ep.addendi[j]).dCoeff * (double)dtCom.Costante(((Addendo)ep.addendi[j]).IDVar);
                                                }
                                            }
                                            // Values above 255 wrap modulo 256 and are then
                                            // truncated, so 300.7 becomes 44.7 and then 44. Values
                                            // below 0 are not wrapped, and byte.Parse throws for
                                            // them.
                                            if (dParVal > 255)
                                                dParVal %= 256;
                                            dParVal = (int)decimal.Truncate(Convert.ToDecimal(dParVal)); 

                                            buffer[i] = byte.Parse(dParVal.ToString());
                                        }
                                        else if (ep.cTipo.ToString().CompareTo("R") == 0)
                                        {
                                        }
                                        else if (ep.cTipo.ToString().CompareTo("S") == 0)
                                        {
                                            // Checksum bytes are computed from the buffer as
                                            // filled so far, so positions after i are still 0 at
                                            // this point. "S" and "D" differ only in the fourth
                                            // argument.
                                            buffer[i] = (byte)Funzioni.CalcolaChKsum(buffer, msgProt.ChkSumDomanda[0], msgProt.ChkSumDomanda[1], false, 0, false);
                                        }
                                        else if (ep.cTipo.ToString().CompareTo("D") == 0)
                                        {
                                            buffer[i] = (byte)Funzioni.CalcolaChKsum(buffer, msgProt.ChkSumDomanda[0], msgProt.ChkSumDomanda[1], true, 0, false);
                                        }
                                        // The id is extended with every byte, including checksums,
                                        // so it matches the exact request sent.
                                        sMsgId = sMsgId + buffer[i].ToString() + ".";
                                    }
                                    info.msgCom = buffer;
                                    info.protCom = msgProt;
                                    info.portaCom = porta;
                                    info.descriStrumento = str.Descri;
                                    info.waitTime = (int)this._infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000;
                                    info.sIdMessaggio = sMsgId;

                                    if (_sendOneMsgEvent == null)
                                        _sendOneMsgEvent = new ManualResetEvent(false);
                                    _sendOneMsgEvent.Reset();

                                    ParameterizedThreadStart praram = new ParameterizedThreadStart(InviaMessaggio);
                                    Thread inviaMsg = new Thread(praram);
                                    inviaMsg.Start(new object[] { info });
                                    inviaMsg.Name = "ONE_SHOT_MSG";

                                    _sendOneMsgEvent.WaitOne();

                                    // As in the other branch, the presence of the id key is the
                                    // only success test; no reply decoding happens for these
                                    // types.
                                    if (_sendOneMsgResult.Contains(sMsgId))
                                    {
                                        _sendOneMsgResult.Remove(sMsgId);
                                        if (sendCommandState != null)
                                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.FINE, 1);
                                    }
                                    else
                                    {
                                        if (sendCommandState != null)
                                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 1);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (errorMessageCallback != null)
                                        errorMessageCallback("Strumenti.GestioneComandoUtente: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                                }
                                semMonitoraggio(true, THREAD_CMD);
                            }
                            else
                            {
                                // Failing to get the semaphore in this branch reports ERRATO with
                                // 0, unlike the other failure paths, which pass 1.
                                if (sendCommandState != null)
                                    sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 0);
                            }
                        }
                        // Leaves the shared result dictionary empty for the next command,
                        // whichever branch ran.
                        _sendOneMsgResult.Clear();
                    }
                    else
                    {
                        // Reached when the command code is in neither the cache nor the database
                        // as a single row.
                        if (sendCommandState != null)
                            sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 1);
                    }
                }
                else
                {
                    if (sendCommandState != null)
                        sendCommandState(DBLibrary.Dati.Costanti.STATO_INVIO.ERRATO, 1);
                }
            }
        }

        /// <summary>
        /// Builds one write message per ModBus protocol block of the instrument and appends it to
        /// lstMsg, but only for blocks where at least one variable's IMPOSTAZIONE differs from its
        /// VALORE. Each ProtCom entry must be a ProtocolloModBus. Any exception stops the loop and
        /// returns false with sErrorMsg set, and messages already added stay in lstMsg.
        /// </summary>
        private bool CrateModBusMessages(Strumento str, Porta porta, DataTable dtDettagli, ref ArrayList lstMsg, ref string sErrorMsg)
        {
            bool bOk = true;
            try
            {
                for (int i = 0; i < str.ProtCom.Count && bOk; i++)
                {
                    bool bModificato = false;
                    ProtocolloModBus protMB = (ProtocolloModBus)str.ProtCom[i];
                    ModBusMSG msgMB = new ModBusMSG();
                    // The register array always covers the whole block, so a changed block is sent
                    // with every register. Variables without a matching row leave their register
                    // at 0 or their bits cleared.
                    msgMB.Value = new short[(int)protMB.NrRegistri];

                    foreach (VariabileModBus varMB in protMB.Variabili)
                    {
                        // Each variable's settings row is found by IDVAR, and the variable is used
                        // only when exactly one row matches.
                        string sFiltro = "IDVAR = '" + varMB.idVariabile.ToString() + "'";
                        DataView dvDettaglio = new DataView(dtDettagli, sFiltro, "", DataViewRowState.CurrentRows);
                        if (dvDettaglio.Count == 1)
                        {
                            if (varMB.TipoDati_ModBus == DBLibrary.Dati.dtModBus.ModBus_Type.WORD)
                            {
                                // NULL in either column counts as 0, so a NULL against 0 is not a
                                // change.
                                decimal impostazione = dvDettaglio[0]["IMPOSTAZIONE"] != DBNull.Value ? decimal.Parse(dvDettaglio[0]["IMPOSTAZIONE"].ToString()) : 0m;
                                decimal valore = dvDettaglio[0]["VALORE"] != DBNull.Value ? decimal.Parse(dvDettaglio[0]["VALORE"].ToString()) : 0m;
                                bModificato = bModificato || impostazione != valore;
                                // The register value is the setting divided by the coefficient,
                                // truncated: 12.5 with a coefficient of 0.1 gives 125.
                                // Convert.ToInt16 throws outside -32768..32767, which ends in the
                                // catch.
                                valore = impostazione / varMB.Coefficente;
                                // Registers are indexed relative to the block start: a start of
                                // 100 and register 103 write element 3. A register outside the
                                // block throws IndexOutOfRangeException.
                                msgMB.Value[varMB.Registro - protMB.RegistroPartenza] = Convert.ToInt16(Math.Truncate(valore));
                            }
                            else if (varMB.TipoDati_ModBus == DBLibrary.Dati.dtModBus.ModBus_Type.BIT)
                            {
                                // BIT variables share register words with each other. Each one
                                // only sets or clears its own bit, numbered by Word.
                                int impostazione = dvDettaglio[0]["IMPOSTAZIONE"] != DBNull.Value ? int.Parse(dvDettaglio[0]["IMPOSTAZIONE"].ToString()) : 0;
                                int valore = dvDettaglio[0]["VALORE"] != DBNull.Value ? int.Parse(dvDettaglio[0]["VALORE"].ToString()) : 0;
                                bModificato = bModificato || impostazione != valore;
                                // Both 1 and -1 count as on, and any other value clears the bit.
                                // Word 3 uses the mask 0x0008.
                                if (impostazione == 1 || impostazione == -1)
                                    msgMB.Value[varMB.Registro - protMB.RegistroPartenza] |= (short)(1 << varMB.Word);
                                else
                                    msgMB.Value[varMB.Registro - protMB.RegistroPartenza] &= (short)~(1 << varMB.Word);
                            }
                        }
                    }

                    // Unchanged blocks produce no message. A block whose only differences are on
                    // variables with no single matching row is also skipped.
                    if (bModificato)
                    {
                        msgMB.porta_modbus = porta.porta_modbus;
                        msgMB.Address = (byte)str.Indirizzo;
                        msgMB.FunctionCode = protMB.CodiceFunzione;
                        msgMB.StartRegister = protMB.RegistroPartenza;
                        msgMB.NrRegisters = protMB.NrRegistri;
                        msgMB.IdMessaggio = msgMB.Address + "." + msgMB.FunctionCode + "." + msgMB.StartRegister + "." + msgMB.NrRegisters;
                        lstMsg.Add(msgMB);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = "CrateModBusMessages: error -> " + ex.Message;
                bOk = false;
            }
            return bOk;
        }
    }
}
