/*
 * Sends alarm and user commands to field instruments and turns changed setpoints into Modbus write
 * messages. The alarm and command paths build a byte frame one element at a time from a Protocollo
 * question template. They wrap the frame in an InfoMessaggio with the instrument's port and a
 * reply timeout, then hand it to a sender that runs inline or on its own thread. User commands run
 * on a highest-priority thread that pauses polling with semMonitoraggio, or handSemMon if that is
 * refused, sends, and then resumes polling. Single commands block on the shared _sendOneMsgEvent
 * and then look for their message id in _sendOneMsgResult. Port callbacks fill _ReceiveBuffer and
 * _bErrTimeout and set _attesaRisposta.
 */
namespace BLLibrary {
	using System;
	using System.Collections;
	using System.Data;
	using DBLibrary.Dati;
	using COMLibrary;
	using DBLibrary.Connessione;
	using System.Diagnostics;
	using System.Threading;

    public partial class Strumenti 
	{
        /////////////////////////////// EVENTI ////////////////////////////

        public event AggiornaStatoCiclo OnAggiornaStatoCiclo;
        public event CicliAggiornati OnCicliAggiornati;
        /// <summary>
        /// Raised with a Costanti.STATO_INVIO state and an int. The device-setup path and the pause
        /// failure of the template-frame command path pass 0. The rest of the single-command path
        /// passes 1.
        /// </summary>
        public event StatoInvioComando OnStatoInvioComando;
        public event AggiornaVariabili OnAggiornaVariabili;

        public event EccitaReleAllarme OnEccitaReleAllarme;
        public event DiseccitaReleAllarme OnDiseccitaReleAllarme;
        public event EccitaAllarmeSonoro OnEccitaAllarmeSonoro;

        // Eventi verso progressBar FormAttendere
        public event ShowMessage	OnShowMessageEvent;
		public event ShowMessage	OnShowStateEvent;
		public event GetMessage		OnGetMessageEvent;
		public event Comunicazione	OnMonitoraggio;
        public event ComunicazioneClosed OnMonitoraggioClosed;

        public event DisabilitaStrumento OnDisabilita;
        public event SendMail OnSendMail;
        public event GetLocaleDescri OnGetLocaleDescri;
        public event GetLocaleDescriAlarm OnGetLocaleDescriAlarm;

        public event AddFormula OnAddFormula;
        public event AddRiferimentoFormula OnAddRiferimentoFormula;

        public event AggiornamentoTPCEvent AggiornaTPC;

        // Eventi per la gestione dell'advancement panel
       
        public event ShowAdvancementPanel OnShowAdvancementPanel;
        public event ShowTitleAdvancementPanel OnShowTitleAdvancementPanel;
        public event ShowPercentageAdvancementPanel OnShowPercentageAdvancementPanel;

        /////////////////////////////// METODI PUBBLICI ////////////////////////////

		public bool InviaAllarmeTWMA(bool bAttiva, bool bThread, bool bForced)
        {
            // Builds the alarm frame from the first protocol of the node's TWMA alarm device and
            // sends it. It returns false when the node has no such device or IsMyStrum finds it on
            // no port; IsMyStrum also fills porta. Otherwise it returns true once the send has
            // been made or started. bAttiva is the alarm value used by the variable elements of
            // the frame, bThread picks a background thread over an inline send, and bForced is
            // passed on as Obbligato.
            if (_infoNodo.TWMA_Allarme != null)
            {
                Porta porta = new Porta();
                Strumento str = IsMyStrum(_infoNodo.TWMA_Allarme.idDispositivo, ref porta);
                if (str != null)
                {
                    byte[] msg;
                    int i;

                    // The frame has one byte per element of the question template and is filled in
                    // template order. When a checksum element is reached, only the bytes before it
                    // have been written and the ones after it are still zero.
                    msg = new byte[((Protocollo)str.ProtCom[0]).Domanda.Count];
                    for (i = 0; i < ((Protocollo)str.ProtCom[0]).Domanda.Count; i++)
                    {
                        // Types C, H, E and L are constant bytes kept as hex text in sbyteVal and
                        // converted with HexToDec.
                        if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('C'.ToString()) == 0
                                    || ((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('H'.ToString()) == 0
                                    || ((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('E'.ToString()) == 0
                                    || ((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('L'.ToString()) == 0)
                        {
                            msg[i] = (byte)Funzioni.HexToDec(((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).sbyteVal);
                        }
                        else if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('I'.ToString()) == 0)
                        {
                            msg[i] = (byte.Parse(str.Indirizzo.ToString()));
                        }
                        else if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('P'.ToString()) == 0)
                        {
                            // Type P sums coefficient times value over the element's addends. An
                            // addend whose variable has a non-zero stored constant uses that
                            // constant. Any other addend counts its variable as 1 when the alarm
                            // is being activated and 0 when it is being cleared.
                            double dTot = 0;
                            ElementoProtocollo el = (ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i];

                            for (int x = 0; x < el.addendi.Count; x++)
                            {

                                dtComando dtCmd = new dtComando(_dbConn);
                                if (dtCmd.Costante(((Addendo)el.addendi[x]).IDVar) != 0)
                                {
                                    dTot += (((Addendo)el.addendi[x]).dCoeff * dtCmd.Costante(((Addendo)el.addendi[x]).IDVar));
                                }
                                else
                                {
                                    dTot += (((Addendo)el.addendi[x]).dCoeff * (bAttiva == true ? 1 : 0)); //SE INTERO MAGGIORE DI 255 -> RINORMALIZZO 
                                }
                            }
                            // Totals above 255 wrap modulo 256, and smaller totals lose their
                            // fraction. For example, addends 2×100 and 1×80 give 280, which wraps
                            // to 24, and 37.6 becomes 37. A wrapped total that keeps a fraction,
                            // or a negative total, cannot be parsed as a byte and byte.Parse
                            // throws.
                            if (dTot > 255)
                            {
                                dTot %= 256;
                            }
                            else
                            {
                                dTot = (int)dTot;
                            }
                            msg[i] = (byte.Parse(dTot.ToString()));
                        }
                        else if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('R'.ToString()) == 0)
                        {
                            // Type R sums its addends the same way as type P but neither wraps nor
                            // truncates the total. A non-negative total is parsed straight into
                            // the byte, so it has to be a whole number from 0 to 255. A negative
                            // total shows a mask error and leaves the byte at its initial 0.
                            double dTot = 0;
                            ElementoProtocollo el = (ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i];
                            for (int x = 0; x < el.addendi.Count; x++)
                            {
                                dtComando dtCmd = new dtComando(_dbConn);
                                if (dtCmd.Costante(((Addendo)el.addendi[x]).IDVar) != 0)
                                {
                                    dTot += (((Addendo)el.addendi[x]).dCoeff * dtCmd.Costante(((Addendo)el.addendi[x]).IDVar));
                                }
                                else
                                {
                                    dTot += (((Addendo)el.addendi[x]).dCoeff * (bAttiva == true ? 1 : 0));
                                }
                            }

                            if (dTot >= 0)
                            {
                                msg[i] = (byte.Parse(dTot.ToString()));
                            }
                            else
                            {
                                // _bDeepLog chooses which of the two mask error texts is shown.
                                if (_bDeepLog)
                                {
                                    OnShowMessage("MaskError", true);
                                }
                                else
                                {
                                    OnShowMessage("ERRORE DI MASCHERA", true);
                                }
                            }
                        }
                        else if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
                        {
                            //tipo S: CheckSum
                            msg[i] = (byte)(Funzioni.CalcolaChKsum(msg, ((Protocollo)str.ProtCom[0]).ChkSumDomanda[0], ((Protocollo)str.ProtCom[0]).ChkSumDomanda[1], false, 0, false));
                        }
                        else if (((ElementoProtocollo)((Protocollo)str.ProtCom[0]).Domanda[i]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
                        {
                            //tipo D: CheckSum debole
                            msg[i] = (byte)(Funzioni.CalcolaChKsum(msg, ((Protocollo)str.ProtCom[0]).ChkSumDomanda[0], ((Protocollo)str.ProtCom[0]).ChkSumDomanda[1], true, 0, false));
                        }
                    }

                    InfoMessaggio msgInfo = new InfoMessaggio();
                    msgInfo.msgCom = msg;
                    msgInfo.protCom = (Protocollo)_infoNodo.TWMA_Allarme.ProtCom[0];
                    msgInfo.portaCom = porta;
                    msgInfo.descriStrumento = str.Descri;
                    // T_ATTESA_RISPOSTA in the node's first row is taken as seconds and turned
                    // into milliseconds, so 3 becomes 3000.
                    msgInfo.waitTime = (int)(_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000;
                    msgInfo.ValoreAllarme = bAttiva;
                    msgInfo.Obbligato = bForced;
                    
                    // Inline, the caller blocks until InviaMessaggioTWMA returns. With bThread the
                    // method returns at once. Either way the result is true and says nothing about
                    // whether the instrument replied.
                    if (!bThread)
                    {
                        InviaMessaggioTWMA(new object[] { msgInfo });
                    }
                    else
                    {
                        Thread tAllarmeTWMA = new Thread(new ParameterizedThreadStart(InviaMessaggioTWMA));
                        tAllarmeTWMA.Start(new object[] { msgInfo });
                        tAllarmeTWMA.Name = "ALLARME_MSG";
                    }
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks a new COMLibrary Comm object for the serial ports it can see and returns that list
        /// unchanged.
        /// </summary>
        public ArrayList DaiPorteSeriali()
        {
            COMLibrary.Comm comPort = new COMLibrary.Comm();                        
            return comPort.DaiPorte();            
        }

        /// <summary>
        /// Passes the offset for the detail row idDett on to the device collection. When no devices
        /// are loaded it does nothing and still returns true. It returns false only if
        /// AggiornaOffsetMultiplo throws.
        /// </summary>
        public bool AggiornaOffsetStatico(Guid idDett, float fOffset)
        {
             bool bRes = true;
             try 
             {
                if (_dispositivi != null)
                { 
                    _dispositivi.AggiornaOffsetMultiplo(idDett, fOffset);    
                }
                
             }
             catch 
             {
                 bRes = false;
             }
             return bRes;
        }

        /// <summary>
        /// Writes the 4 mA and 20 mA scale values into the first instrument with the given device
        /// id, searching the ports in order. An unknown id changes nothing and still returns true.
        /// Only an exception gives false, after its details are shown through OnShowMessage.
        /// </summary>
        public bool AggiornaSetupCorrenti(Guid idDisp, float f4ma, float f20ma)
        {
            bool bRes = true;
            try
            {
                bool found = false;
                bool exit = false;
                // Both inner loops stop as soon as the instrument is found. A scan that reaches
                // the last port sets exit, so the outer loop never runs the scan more than once.
                while (!found && !exit)
                {
                    int i = 0;
                    for (i = 0; i < _infoNodo.Porte.Count && !found; i++)
                    {
                        for (int m = 0; !found && m < ((Porta)_infoNodo.Porte[i]).strumenti.Count; m++)
                        {
                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[m]).idDispositivo == idDisp)
                            {
                                found = true;
                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[m]).Val4mA = f4ma;
                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[m]).Val200mA = f20ma;
                            }
                        }
                    }
                    if (i >= _infoNodo.Porte.Count)
                        exit = true;
                }
            }
            catch (Exception exc)
            {
                OnShowMessage("Strumenti.AggiornaSetupCorrenti: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + ((exc.InnerException != null) ? exc.InnerException.ToString() : ""), false);
                bRes = false;
            }
            return bRes;
            
        }

        /// <summary>
        /// Does nothing and always returns true, as do the two methods below it.
        /// </summary>
        public bool EliminaStrumento()
        {
            return true;
        }

        public bool AggiungiAllarme()
        {
            return true;
        }

        public bool ModificaNodo()
        {
            return true;
        }

        /// <summary>
        /// Starts the device setup on its own highest-priority thread and returns at once. The
        /// device id and the detail table travel in an ArrayList in that order, and
        /// GestioneComandoUtente reads them back by index. The thread is kept in
        /// _invioComandiUtente, replacing any thread stored there before.
        /// </summary>
        public void ImpostaStrumento(Guid idDisp, DataTable dtDettagli)
        {
            _invioComandiUtente = new Thread(new ParameterizedThreadStart(GestioneComandoUtente));
            _invioComandiUtente.Priority = ThreadPriority.Highest;
            _invioComandiUtente.Name = "GestioneComandiUtente";
            ArrayList par = new ArrayList();
            par.Add(idDisp);
            par.Add(dtDettagli);
            _invioComandiUtente.Start(par);
        }

        /// <summary>
        /// Runs on the setup thread. It reports a connection request, pauses polling, applies the
        /// setup with Imposta and resumes polling. Imposta returning -1 is reported as a command
        /// error and any other value as done. An exception is only shown, with no final state
        /// raised, and polling is resumed all the same.
        /// </summary>
        private void GestioneComandoUtente(object par)
        {
            Guid idDisp = (Guid)((ArrayList)par)[0];
            DataTable dtDettagli = ((ArrayList)par)[1] as DataTable;
            bool bSemaforo;

            if (OnStatoInvioComando != null)
            {
                OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ATTENDI_RISORSE, 0);
            }

            // Disabilito il monitoraggio
            bSemaforo = semMonitoraggio(false, THREAD_CMD);
            // If the normal pause request is refused, handSemMon is tried for the same command
            // thread. Only when both fail is the setup skipped and an error raised; in that case
            // no resume call is made.
            if (!bSemaforo)
            {
                bSemaforo = handSemMon(THREAD_CMD);
            }

            if (bSemaforo)
            {
                try
                {
                    if (OnStatoInvioComando != null)
                    {
                        OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.INVIO_COMANDO, 0);
                    }
                    int state = this.Imposta(idDisp, dtDettagli);
                    if (OnStatoInvioComando != null)
                    {
                        OnStatoInvioComando?.Invoke(state == -1 ? Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR : Costanti.STATO_INVIO.ADC_STATE_COMMAND_DONE, 0);
                    }
                }
                catch (Exception exc)
                {
                    OnShowMessage("Strumenti.GestioneComandoUtente: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + ((exc.InnerException != null) ? exc.InnerException.ToString() : ""), false);
                }

                // Riabilito il monitoraggio
                semMonitoraggio(true, THREAD_CMD);
            }
            else
            {
                if (OnStatoInvioComando != null)
                {
                    OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 0);
                }
            }
        }

        /// <summary>
        /// Starts a single named command for a device on a new highest-priority thread and returns
        /// at once. StateCMD carries the parameters in a fixed order: device id, command code,
        /// device type, variable table. GestioneInvioComando reads them back by index in that
        /// order.
        /// </summary>
        public void InviaComandoStrumento(Guid idDisp, string idComando, string tipoApp, Hashtable htVar)
        {
            StateCMD cmdState = new StateCMD();
            cmdState.parameters = new ArrayList();
            cmdState.parameters.Add(idDisp);
            cmdState.parameters.Add(idComando);
            cmdState.parameters.Add(tipoApp);
            cmdState.parameters.Add(htVar);

            _invioComandiUtente = new Thread(new ParameterizedThreadStart(GestioneInvioComando));
            _invioComandiUtente.Priority = ThreadPriority.Highest;
            _invioComandiUtente.Name = "GestioneInvioComando";
            _invioComandiUtente.Start(cmdState);
        }

        /// <summary>
        /// Runs on the command thread. It looks for the command among the instrument's cached
        /// single commands and, if it is not there, loads and caches it from the database. It then
        /// sends either a stored constant frame or a frame built from the template and blocks until
        /// the sender signals. An unknown device or a missing command raises a command error.
        /// </summary>
        private void GestioneInvioComando(object stateObject)
        {
            // A state object of any other type is ignored, with no event raised.
            StateCMD cmdState = stateObject as StateCMD;

            if (cmdState != null)
            {
                Guid idDisp = ((Guid)cmdState.parameters[0]);
                string idComando = cmdState.parameters[1] as string;
                string tipoApp = cmdState.parameters[2] as string;
                Hashtable htVar = cmdState.parameters[3] as Hashtable;

                Porta porta = new Porta();
                Strumento str = IsMyStrum(idDisp, ref porta);
                if (str != null)
                {
                    int i;
                    Protocollo protCom = null;
                    bool bTrovato = false;

                    // Linear search of the cached single commands by code; bTrovato records
                    // whether one matched.
                    for (i = 0; i < str.ProtComandiSingoli.Count; i++)
                    {
                        protCom = str.ProtComandiSingoli[i] as Protocollo;
                        if (protCom.CodiceComando == idComando)
                        {
                            bTrovato = true;
                            break;
                        }
                    }

                    // non lo ho nella lista, vado a recuperarlo sul server
                    if (!bTrovato)
                    {
                        // The command is fetched by code and device type. Only a result with
                        // exactly one row is used.
                        dtComando dtCmd = new dtComando(_dbConn);
                        DataTable dtComandoSel = dtCmd.DaiComando(idComando, tipoApp);
                        if (dtComandoSel != null && dtComandoSel.Rows.Count == 1)
                        {
                            DataRow row = dtComandoSel.Rows[0];
                            Guid idc = (Guid)row["IDCOMANDO"];

                            protCom = new Protocollo();
                            protCom.CodiceComando = row["CODICE"].ToString();
                            protCom.DescrizioneComando = row["DESCRI"].ToString();
                            // TIPOAPP may be null, in which case TipoApparecchiatura is not set
                            // here.
                            if (row["TIPOAPP"] != DBNull.Value)
                                protCom.TipoApparecchiatura = (int)row["TIPOAPP"];
                            protCom.SeqNr = (int)row["NRSEQ"];
                            protCom.Tipo = row["TIPOCOM"].ToString();
                            // Faccio il parsing di domanda / risposta / verifica
                            CaricaProtocollo(dtCmd, str, idc, row["TIPOCOM"].ToString(), (char.ToString('D')), protCom);
                            // The reply part (R) is loaded after the question part (D), both for
                            // this command id and its TIPOCOM. The finished protocol is then added
                            // to the instrument's cache, so later calls for this command skip the
                            // database.
                            CaricaProtocollo(dtCmd, str, idc, row["TIPOCOM"].ToString(), (char.ToString('R')), protCom);
                            str.ProtComandiSingoli.Add(protCom);
                        }
                    }

                    if (protCom != null)
                    {
                        // Results from earlier sends are discarded so that only an entry written
                        // for this message can be matched. The table is cleared again once the
                        // send is over.
                        _sendOneMsgResult.Clear();
                        if (OnStatoInvioComando != null)
                        {
                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ATTENDI_RISORSE, 1);
                        }

                        // Types L and P send the stored constant frame DomCostante as it is. Every
                        // other type builds its frame from the question template and the values in
                        // htVar.
                        if (protCom.Tipo == 'L'.ToString() || protCom.Tipo == 'P'.ToString())
                        {
                            // Disabilito il monitoraggio
                            bool bSemaforo = semMonitoraggio(false, THREAD_CMD);
                            if (!bSemaforo)
                            {
                                bSemaforo = handSemMon(THREAD_CMD);
                            }
                            if (bSemaforo)
                            {
                                // effettuo l'invio effettivo
                                try
                                {
                                    // The port name joined to the frame's ToString text forms the
                                    // key that is looked up in _sendOneMsgResult after the wait.
                                    string sMsgID = porta.sNome + "." + protCom.DomCostante?.ToString();
                                    InfoMessaggio msgInfo = new InfoMessaggio();
                                    msgInfo.msgCom = protCom.DomCostante;
                                    msgInfo.protCom = protCom;
                                    msgInfo.portaCom = porta;
                                    msgInfo.descriStrumento = str.Descri;
                                    msgInfo.waitTime = (int)(_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000;
                                    msgInfo.sIdMessaggio = sMsgID;

                                    // The send runs on its own thread while this one blocks on
                                    // _sendOneMsgEvent, which is created on first use and reset
                                    // before the wait. WaitOne has no timeout, so this thread goes
                                    // on only when the event is set.
                                    Thread oneShot = new Thread(new ParameterizedThreadStart(InviaMessaggio));
                                    oneShot.Name = "ONE_SHOT_MSG";
                                    if (_sendOneMsgEvent == null)
                                    {
                                        _sendOneMsgEvent = new ManualResetEvent(false);
                                    }
                                    _sendOneMsgEvent.Reset();
                                    oneShot.Start(new object[] { msgInfo });
                                    _sendOneMsgEvent.WaitOne();

                                    // An entry under the message id counts as a correct reply.
                                    // Without one the command is reported as an error.
                                    if (_sendOneMsgResult.Contains(sMsgID))
                                    {
                                        //estraggo il risultato
                                        _sendOneMsgResult.Remove(sMsgID);
                                        // A RETURNMSG entry means the reply carries values. Each
                                        // parameter that has addends and whose id is in htVar gets
                                        // the sum of coefficient times the received byte at each
                                        // addend's position in _ReceiveBuffer. That sum is stored
                                        // in the matching Variabile.
                                        if (_sendOneMsgResult.Contains("RETURNMSG"))
                                        {
                                            decimal parValue = decimal.Zero;

                                            if (_bDeepLog)
                                            {
                                                LogFile.Log("          PARAMETRI ", _nomeFileLog);
                                            }
                                            for (int k = 0; k < protCom.Parametri.Count; k++)
                                            {
                                                parValue = decimal.Zero;
                                                ArrayList addendi = (protCom.Parametri[k] as AlgoritmoParametro).addendi;
                                                if (addendi.Count > 0 && htVar.Contains((protCom.Parametri[k] as AlgoritmoParametro).idParametro))
                                                {
                                                    for (int kk = 0; kk < addendi.Count; kk++)
                                                    {
                                                        // Example: an addend with coefficient 1 at position
                                                        // 3 and one with coefficient 256 at position 4, with
                                                        // received bytes 16 and 2, give 16 + 512 = 528.
                                                        parValue += ((decimal)((Addendo)((AlgoritmoParametro)protCom.Parametri[k]).addendi[kk]).dCoeff * decimal.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoParametro)protCom.Parametri[k]).addendi[kk]).iPos].ToString()));
                                                    }
                                                    if (_bDeepLog)
                                                    {
                                                        LogFile.Log("              " + ((AlgoritmoParametro)protCom.Parametri[k]).Nome + " = " + parValue.ToString(), _nomeFileLog);
                                                    }
                                                    Variabile var = htVar[(protCom.Parametri[k] as AlgoritmoParametro).idParametro] as Variabile;
                                                    var.Valore = parValue;
                                                }
                                            }
                                            _sendOneMsgResult.Remove("RETURNMSG");
                                        }

                                        // Risposta corretta
                                        if (OnAggiornaVariabili != null)
                                        {
                                            // Subscribers get the caller's own htVar table, which
                                            // now holds the decoded values.
                                            OnAggiornaVariabili?.Invoke(htVar);
                                        }
                                        if (OnStatoInvioComando != null)
                                        {
                                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_DONE, 1);
                                        }
                                    }
                                    else
                                    {
                                        if (OnStatoInvioComando != null)
                                        {
                                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 1);
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    OnShowMessage("Strumenti.GestioneComandoUtente: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + ((exc.InnerException != null) ? exc.InnerException.ToString() : ""), false);
                                }

                                // Riabilito il monitoraggio
                                semMonitoraggio(true, THREAD_CMD);
                            }
                            else
                            {
                                // Impossibile disabilitare il monitoraggio
                                if (OnStatoInvioComando != null)
                                {
                                    OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 1);
                                }
                            }
                        }
                        else // comando modbus
                        {
                            // Disabilito il monitoraggio
                            bool bSemaforo = semMonitoraggio(false, THREAD_CMD);
                            if (!bSemaforo)
                            {
                                bSemaforo = handSemMon(THREAD_CMD);
                            }
                            if (bSemaforo)
                            {
                                // effettuo l'invio effettivo
                                try
                                {
                                    // For template-built frames the id is the port name followed
                                    // by each byte in decimal with a dot after it, appended as the
                                    // frame is filled. For example, bytes 1, 3 and 0 on port COM1
                                    // give COM11.3.0.
                                    string sMsgID = porta.sNome;
                                    InfoMessaggio msgInfo = new InfoMessaggio();
                                    byte[] msg = new byte[protCom.Domanda.Count];
                                    for (int k = 0; k < protCom.Domanda.Count; k++)
                                    {
                                        ElementoProtocollo ep = (ElementoProtocollo)protCom.Domanda[k];

                                        if (ep.cTipo.ToString().CompareTo('C'.ToString()) == 0
                                            || ep.cTipo.ToString().CompareTo('H'.ToString()) == 0
                                            || ep.cTipo.ToString().CompareTo('E'.ToString()) == 0
                                            || ep.cTipo.ToString().CompareTo('L'.ToString()) == 0)
                                        {
                                            msg[k] = ((byte)Funzioni.HexToDec(ep.sbyteVal));
                                        }
                                        else if (ep.cTipo.ToString().CompareTo('I'.ToString()) == 0)
                                        {
                                            msg[k] = (byte.Parse(str.Indirizzo.ToString()));
                                        }
                                        else if (ep.cTipo.ToString().CompareTo('P'.ToString()) == 0)
                                        {
                                            double dTot = 0;
                                            for (int x = 0; x < ep.addendi.Count; x++)
                                            {

                                                // For type P elements, a variable found in htVar
                                                // contributes its current Valore times the
                                                // coefficient. Any other variable falls back to its
                                                // stored constant from the database.
                                                if (htVar.Contains(((Addendo)ep.addendi[x]).IDVar))
                                                {
                                                    double varModBus = (double)(htVar[((Addendo)ep.addendi[x]).IDVar] as Variabile).Valore;
                                                    
                                                    dTot += (((Addendo)ep.addendi[x]).dCoeff * varModBus); 
                                                }
                                                else
                                                {
                                                    dtComando dtCmd = new dtComando(_dbConn);
                                                    dTot += (((Addendo)ep.addendi[x]).dCoeff * dtCmd.Costante(((Addendo)ep.addendi[x]).IDVar));
                                                }
                                            }
                                            // Totals above 255 wrap modulo 256 and then always
                                            // lose their fraction, so 300.7 becomes 44.7 and then
                                            // 44. A negative total makes byte.Parse throw. The
                                            // exception is shown through OnShowMessage, no final
                                            // state is raised, and polling is still resumed.
                                            if (dTot > 255)
                                            {
                                                dTot %= 256;
                                            }
                                            dTot = (int)Decimal.Truncate(Convert.ToDecimal(dTot));
                                            msg[k] = (byte.Parse(dTot.ToString()));
                                        }
                                        else if (ep.cTipo.ToString().CompareTo('R'.ToString()) == 0)
                                        {
                                        }
                                        else if (ep.cTipo.ToString().CompareTo('S'.ToString()) == 0)
                                        {
                                            //tipo S: CheckSum
                                            msg[k] = ((byte)Funzioni.CalcolaChKsum(msg, protCom.ChkSumDomanda[0], protCom.ChkSumDomanda[1], false, 0, false));
                                        }
                                        else if (ep.cTipo.ToString().CompareTo('D'.ToString()) == 0)
                                        {
                                            //tipo D: CheckSum debole
                                            msg[k] = ((byte)Funzioni.CalcolaChKsum(msg, protCom.ChkSumDomanda[0], protCom.ChkSumDomanda[1], true, 0, false));
                                        }
                                        sMsgID += msg[k].ToString() + ".";
                                    }

                                    msgInfo.msgCom = msg;
                                    msgInfo.protCom = protCom;
                                    msgInfo.portaCom = porta;
                                    msgInfo.descriStrumento = str.Descri;
                                    // The reply timeout is again T_ATTESA_RISPOSTA in seconds,
                                    // turned into milliseconds.
                                    msgInfo.waitTime = (int)(_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000;
                                    msgInfo.sIdMessaggio = sMsgID;

                                    // The same one-shot send and unbounded wait on
                                    // _sendOneMsgEvent as for constant frames.
                                    Thread oneShotModBus = new Thread(new ParameterizedThreadStart(InviaMessaggio));
                                    oneShotModBus.Name = "ONE_SHOT_MSG";
                                    if (_sendOneMsgEvent == null)
                                    {
                                        _sendOneMsgEvent = new ManualResetEvent(false);
                                    }
                                    _sendOneMsgEvent.Reset();
                                    oneShotModBus.Start(new object[] { msgInfo });
                                    _sendOneMsgEvent.WaitOne();

                                    // Here the reply is checked only for an entry under the
                                    // message id. No values are read back into htVar and
                                    // OnAggiornaVariabili is not raised.
                                    if (_sendOneMsgResult.Contains(sMsgID))
                                    {
                                        //estraggo il risultato
                                        _sendOneMsgResult.Remove(sMsgID);

                                        // Risposta corretta
                                        if (OnStatoInvioComando != null)
                                        {
                                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_DONE, 1);
                                        }
                                    }
                                    else
                                    {
                                        if (OnStatoInvioComando != null)
                                        {
                                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 1);
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    OnShowMessage("Strumenti.GestioneComandoUtente: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + ((exc.InnerException != null) ? exc.InnerException.ToString() : ""), false);
                                }

                                // Riabilito il monitoraggio
                                semMonitoraggio(true, THREAD_CMD);
                            }
                            else
                            {
                                // Impossibile disabilitare il monitoraggio
                                if (OnStatoInvioComando != null)
                                {
                                    OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 0);
                                }
                            }
                        }
                        // Clearing here also drops any RETURNMSG entry that the template-frame
                        // path does not read.
                        _sendOneMsgResult.Clear();
                    }
                    else
                    {
                        // non ho definito il protocollo per comandi singoli, nessuna azione
                        if (OnStatoInvioComando != null)
                        {
                            OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 1);
                        }
                    }
                }
                else
                {
                    if (OnStatoInvioComando != null)
                    {
                        OnStatoInvioComando?.Invoke(Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR, 1);
                    }
                }
            }
        }

        #region Private

        /// <summary>
        /// Port messages are forwarded to OnShowMessage with true as its second argument.
        /// </summary>
        private void porta_OnShowMessage(string msg)
		{
			OnShowMessage(msg, true);
		}

		/// <summary>
		/// Channel open and close notifications are accepted and ignored.
		/// </summary>
		private void porta_OnCloseChannel()
		{
		}

		private void porta_OnOpenChannel()
		{
		}

		/// <summary>
		/// Stores the received bytes in _ReceiveBuffer, where the reply decoding above reads them
		/// by position, and sets _attesaRisposta. When no wait handle exists, the bytes are still
		/// stored but the reply is shown as unexpected.
		/// </summary>
		private void porta_OnReadBufferByte(ArrayList rcvBuffer)
		{
			if (_attesaRisposta != null)
			{
                // The buffer is assigned before Set so that a thread released by the handle finds
                // the new data.
                _ReceiveBuffer = rcvBuffer;
                _attesaRisposta.Set();
				OnShowState("Ricezione messaggio", true);
			}
			else
			{
                _ReceiveBuffer = rcvBuffer;
                _attesaRisposta?.Set();
				OnShowState("Ricezione messaggio INATTESO", true);
			}
		}

		/// <summary>
		/// On timeout, _bErrTimeout is raised before the handle is set, so a released waiter can
		/// tell a timeout from a reply. When no wait handle exists, the timeout is ignored.
		/// </summary>
		private void porta_OnErrorTimeOut()
		{
			if (_attesaRisposta != null)
			{
				_bErrTimeout = true;
				_attesaRisposta.Set();
				OnShowMessage("ComTIMEOUT", true);
			}
		}

		/// <summary>
		/// Builds one Modbus write for each protocol block of the instrument whose setpoints differ
		/// from their current values, appending them to lstMsg. The first exception ends the whole
		/// scan, fills sErrorMsg and returns false. Messages already appended stay in lstMsg.
		/// </summary>
		private bool CrateModBusMessages(Strumento str, Porta porta, DataTable dtDettagli, ref ArrayList lstMsg, ref string sErrorMsg)
		{
			bool bRit = true;
			ModBusMSG msg;
			try
			{
				for (int iPos = 0; iPos < str.ProtCom.Count && bRit; iPos++)
				{
					bool bCambioValore = false;
					ProtocolloModBus protCom = (ProtocolloModBus)str.ProtCom[iPos];
					msg = new ModBusMSG();
					// The register image starts at all zeros, one short per register of the block.
					// Each variable writes into slot Registro minus RegistroPartenza, so register
					// 105 in a block starting at 100 lands in slot 5.
					msg.Value = new short[protCom.NrRegistri];
					foreach (VariabileModBus var in protCom.Variabili)
					{
						// Detail rows are matched by IDVAR text. A variable with no matching row,
						// or more than one, is skipped and its slot keeps whatever the image
						// already holds.
						string filtro = "IDVAR = '" + var.idVariabile.ToString() + "'";
						DataView dw = new DataView(dtDettagli, filtro, "", DataViewRowState.CurrentRows);
						if (dw.Count == 1)
						{
							if (var.TipoDati_ModBus == dtModBus.ModBus_Type.TipoUINT)
							{
								// A null IMPOSTAZIONE or VALORE counts as 0, and any difference
								// between them marks the block as changed. The register gets the
								// setpoint divided by Coefficente with the fraction dropped, so
								// 12.5 with a coefficient of 0.1 gives 125. A result outside the
								// short range throws and ends the scan with an error.
								decimal dImpostazione = (dw[0]["IMPOSTAZIONE"] != DBNull.Value ? decimal.Parse(dw[0]["IMPOSTAZIONE"].ToString()) : 0);
								decimal dValore = (dw[0]["VALORE"] != DBNull.Value ? decimal.Parse(dw[0]["VALORE"].ToString()) : 0);
								bCambioValore = bCambioValore || dImpostazione != dValore;
								dValore = dImpostazione / var.Coefficente;
								msg.Value[var.Registro - protCom.RegistroPartenza] = Convert.ToInt16(Math.Truncate(dValore));
							}
							else if (var.TipoDati_ModBus == dtModBus.ModBus_Type.TipoBit)
							{
								// A digital setpoint of 1 or -1 sets bit Word of its register, so
								// Word 3 sets the value 8. Several digital variables can therefore
								// share one register, and a changed digital value also marks the
								// block as changed.
								int iImpostazione = (dw[0]["IMPOSTAZIONE"] != DBNull.Value ? int.Parse(dw[0]["IMPOSTAZIONE"].ToString()) : 0);
								int iValore = (dw[0]["VALORE"] != DBNull.Value ? int.Parse(dw[0]["VALORE"].ToString()) : 0);
								bCambioValore = bCambioValore || (iImpostazione != iValore);
								if (iImpostazione == 1 || iImpostazione == -1)
								{
									msg.Value[var.Registro - protCom.RegistroPartenza] = (short)(msg.Value[var.Registro - protCom.RegistroPartenza] | (1 << var.Word));
								}
								else
								{
									msg.Value[var.Registro - protCom.RegistroPartenza] = (short)(msg.Value[var.Registro - protCom.RegistroPartenza] & ~(0 << var.Word));
								}
							}
						}
					}
					// A block whose matched setpoints all equal their current values produces no
					// message.
					if (bCambioValore)
					{
						// lo aggiungo alla lista di messaggi da inviare relativi alla stessa porta
						msg.IdMessaggio = ((byte)str.Indirizzo).ToString() + "." + protCom.CodiceFunzione.ToString() + "." + protCom.RegistroPartenza.ToString() + "." + protCom.NrRegistri.ToString();
						// The slave address comes from the instrument, and the function code,
						// start register and register count come from the block. porta_modbus ties
						// the message to the port it is sent on.
						msg.porta_modbus = porta.porta_modbus;
						msg.Address = (byte)str.Indirizzo;
						msg.FunctionCode = protCom.CodiceFunzione;
						msg.StartRegister = protCom.RegistroPartenza;
						msg.NrRegisters = protCom.NrRegistri;
						lstMsg.Add(msg);
					}
				}
			}
			catch (Exception exc)
			{
				sErrorMsg = "CrateModBusMessages: error -> " + exc.Message;
				bRit = false;
			}
			return bRit;
		}
        #endregion
    }
}
