/*
 * Runs the remote-command and single-device refresh side of Strumenti over the ports and
 * instruments held in _infoNodo.Porte. ApriCOM opens one port and, on failure, marks the port and
 * its instruments and reports them. GestioneComandoRemoto runs the commands sent for one device
 * while holding the monitoring semaphore, taken with semMonitoraggio or handSemMon under
 * THREAD_CMD. A command either realigns settings and recomputes dynamic limits, or is decoded from
 * dotted text into a Modbus or serial message. That message is sent on a one-shot thread, and the
 * method waits on _sendOneMsgEvent and checks _sendOneMsgResult for its id. MonitoringAndSaving
 * refreshes one device, snapshots the local dataset under the same semaphore with THREAD_REFRESH,
 * then saves outside it.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.ServiceProcess;

using System.Windows.Forms;

using COMLibrary.CommBaseClass;
using COMLibrary.SerialComProgramming;

using PeltaDex;
using DBLibrary;
using wTimer;

namespace BLLibrary
{
    /// <summary>
    /// Modulo stand-alone (non associato ad alcuna interfaccia)
    /// per la gestione dei Dispositivi che vengono monitorati
    /// i calcoli di valore e le trasmissioni dei messaggi
    /// </summary>
    public partial class Strumenti
    {
        #region life functions
        /// <summary>
        /// funzione che imposta lo stato della porta
        /// </summary>
        /// <param name="i"></param>
        private void ApriCOM(int i)
        {
            // Loop indices used only by the two catch branches to walk the port's instruments.
            int istr;
            int jstr;
            try
            {
                // Opens the Modbus or the plain port according to bIsModBus; Stato becomes "10"
                // only if Open returned without throwing.
                if (((Porta)this._infoNodo.Porte[i]).bIsModBus)
                {
                    ((Porta)this._infoNodo.Porte[i]).porta_modbus.Open();
                }
                else
                {
                    ((Porta)this._infoNodo.Porte[i]).porta.Open();
                }
                ((Porta)this._infoNodo.Porte[i]).Stato = "10";
            }
            catch (CommPortException exCommPort)
            {
                // The error callback is called twice: first with the full exception detail and
                // false, then with "COMError,<port name>" and true, with Stato set to "1" between
                // the calls.
                if (this.errorMessageCallback != null)
                {
                    this.errorMessageCallback("Strumenti.Monitoraggio: " + exCommPort.Message + " - " + exCommPort.Source.ToString() + " - " +
                                    exCommPort.StackTrace + " " + exCommPort.InnerException, false);
                }
                ((Porta)this._infoNodo.Porte[i]).Stato = "1";
                if (this.errorMessageCallback != null)
                {
                    this.errorMessageCallback("COMError," + ((Porta)this._infoNodo.Porte[i]).sNome, true);
                }
                // Each instrument on the failed port gets Stato "0" and is passed to
                // disableHandler by idDispositivo; when disableHandler is null the instruments
                // keep their current Stato.
                if (this.disableHandler != null)
                {
                    for (istr = 0; istr < ((Porta)this._infoNodo.Porte[i]).strumenti.Count; istr++)
                    {
                        ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[istr]).Stato = "0";
                        this.disableHandler(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[istr]).idDispositivo);
                    }
                }
                // Both catch branches do the same work; the generic one covers any other exception
                // thrown by Open.
                return;
            }
            catch (Exception exGen)
            {
                if (this.errorMessageCallback != null)
                {
                    this.errorMessageCallback("Strumenti.Monitoraggio: " + exGen.Message + " - " + exGen.Source.ToString() + " - " +
                                exGen.StackTrace + " " + exGen.InnerException, false);
                }
                ((Porta)this._infoNodo.Porte[i]).Stato = "1";
                if (this.errorMessageCallback != null)
                {
                    this.errorMessageCallback("COMError," + ((Porta)this._infoNodo.Porte[i]).sNome, true);
                }
                if (this.disableHandler != null)
                {
                    for (jstr = 0; jstr < ((Porta)this._infoNodo.Porte[i]).strumenti.Count; jstr++)
                    {
                        ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[jstr]).Stato = "0";
                        this.disableHandler(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[jstr]).idDispositivo);
                    }
                }
                return;
            }
            return;
        }
        #endregion


        #region Gestione comandi remoti

        /// <summary>
        /// Finds the instrument with this id on any port. For every monitoring-protocol parameter
        /// that has dynamic limits, it evaluates the min or max limit formula with the device's
        /// current value and stores the result through AggiornaLimiti.
        /// </summary>
        bool GestioneComandoRemoto_AggiornaLimitiDinamici(Guid idDisp)
        {
            // bRet is never assigned after this, and the caller in GestioneComandoRemoto discards
            // the result.
            bool bRet = false;
            Strumento myStrum = null;

            //Verifico se è un devic eche controllo, potrei salvarmi in fase di login la corrispondenza
            bool bFound = false;
            // The bFound guard on both loops stops at the first instrument whose idDispositivo
            // matches, so with duplicate ids the first one in port order is used.
            for (int istr = 0; istr < this._infoNodo.Porte.Count && bFound == false; istr++)
            {
                for (int jstr = 0; jstr < ((Porta)this._infoNodo.Porte[istr]).strumenti.Count && bFound == false; jstr++)
                {
                    if ((((Porta)this._infoNodo.Porte[istr]).strumenti[jstr] as Strumento).idDispositivo == idDisp)
                    {
                        myStrum = ((Porta)this._infoNodo.Porte[istr]).strumenti[jstr] as Strumento;
                        bFound = true;
                    }
                }
            }

            // If no port carries the device, nothing is computed and the method returns.
            if (bFound && myStrum != null)
            {
                // ... verifico se esiste un protocollo che lo interroga il cui ID è questo
                for (int i = 0; i < myStrum.ProtMon.Count; i++)
                {
                    // Each entry of ProtMon is treated as a Protocollo whose Parametri are
                    // AlgoritmoParametro items.
                    Protocollo prot = myStrum.ProtMon[i] as Protocollo;

                    for (int j = 0; j < prot.Parametri.Count; j++)
                    {
                        //devo gestire la formula solo se ho limite dinamico
                        if ((prot.Parametri[j] as AlgoritmoParametro).limiteDi.Count > 0)
                        {
                            AlgoritmoParametro par = prot.Parametri[j] as AlgoritmoParametro;
                            //formula min e max di limite

                            for (int k = 0; k < par.limiteDi.Count; k++)
                            {
                                // 999999f is the no-value marker here and in the DaiDettaglio
                                // check below; valLimite starts at it so that only a computed
                                // limit can be saved.
                                float valLimite = 999999f;
                                bool valSettato = false;

                                // Only formula limits are computed; a non-formula entry leaves
                                // valSettato false and is skipped by the save check.
                                if ((par.limiteDi[k] as ParametroLimite).bIsFormula)
                                {
                                    Formula formLim;
                                    // bIsMin picks the min or max formula table, and idVariabile
                                    // is the key used to look the formula up in it.
                                    if ((par.limiteDi[k] as ParametroLimite).bIsMin)
                                    {
                                        //fromula min di limite di parametro
                                        formLim = prot.FormuleLimite_Min[(par.limiteDi[k] as ParametroLimite).idVariabile] as Formula;
                                    }
                                    else
                                    {
                                        //fromula max di limite di parametro
                                        formLim = prot.FormuleLimite_Max[(par.limiteDi[k] as ParametroLimite).idVariabile] as Formula;
                                    }

                                    //preleva valore parametro attuale del Device
                                    float bufferFloat = this._dispositivi.DaiDettaglio(idDisp, par.idParametro); 
                                    // A marker value from DaiDettaglio means the device has no
                                    // current value for this parameter, so no limit is computed.
                                    if (bufferFloat != 999999f)
                                    {
                                        // The formula is evaluated only if SettaArgomento accepts
                                        // the parameter id as one of its arguments.
                                        valSettato = formLim.SettaArgomento(par.idParametro, bufferFloat);
                                        if (valSettato)
                                        {
                                            //calcola limite 
                                            valLimite = (float)formLim.Calcola();
                                        }
                                    }
                                }
                                // Example: the current value 12.5 is bound, Calcola gives 20, so
                                // AggiornaLimiti(idDisp, idVariabile, bIsMin, 20) stores 20 as
                                // that min or max limit.
                                if (valSettato && valLimite != 999999f)
                                {
                                    //salvo limite in dg.dettaglio
                                    //salvo limite dinamico 
                                    this._dispositivi.AggiornaLimiti(idDisp,
                                        (par.limiteDi[k] as ParametroLimite).idVariabile,
                                        (par.limiteDi[k] as ParametroLimite).bIsMin,
                                        valLimite);
                                }
                            }
                        }
                    }
                }
            }

            return bRet;
        }


        /// <summary>
        /// gestisci comango remoto per questo nodo di monitoraggio
        /// </summary>
        /// <param name="cmdWS"></param>
        /// <param name="sMsg"></param>
        /// <returns></returns>
        public bool GestioneComandoRemoto(CommandFromWS cmdWS, ref string sMsg)
        {
            // Becomes true only if the device belongs to this node and every command ends with res
            // 0.
            bool bRet = false;

            //non ci sto riuscendo , tenterà al prossimo giro!!!
            bool bHandleSem = semMonitoraggio(false, THREAD_CMD);

            // If neither call gets the semaphore, no command runs and sMsg is set to "Resources
            // not available".
            if (!bHandleSem)
            {
                //Senza check del semaforo per 2 sec e poi forza
                bHandleSem = handSemMon(THREAD_CMD);
            }

            if (bHandleSem)
            {
                try
                {
                    int res = 0;
                    // A malformed iddevice makes the Guid constructor throw; the catch below
                    // appends the error and logs it, and the semaphore is still released
                    // afterwards.
                    Guid idDiv = new Guid(cmdWS.iddevice);
                    // Placeholder that IsMyStrum replaces through ref with the port the instrument
                    // is attached to.
                    Porta myPorta = new Porta();

                    // ... verifico se è un device che controllo, potrei salvarmi in fase di login la corrispondenza
                    Strumento myStrum = IsMyStrum(idDiv, ref myPorta);

                    // A device that is not found overwrites sMsg with a warning instead of
                    // appending, and bRet stays false.
                    if (myStrum != null)
                    {
                        //... se ho comandi validi li eseguo ...
                        for (int i = 0; i < cmdWS.cmd.Count && res == 0; i++)
                        {
                            // Commands run in list order, and the loop condition stops at the
                            // first one that sets res to a nonzero value, so later commands are
                            // not executed.
                            RemoteCMD rCMD = (RemoteCMD)cmdWS.cmd[i];

                            // UPDATED_DB realigns the device settings from the database; dynamic
                            // limits are recomputed only if the realignment returned 0.
                            if (rCMD.CMD == "UPDATED_DB")
                            {
                                res = this._dispositivi.AllineaImpostazioni(idDiv);
                                
                                //punto 16.06.02 relativo UC08169788
                                if (res == 0)
                                {
                                    GestioneComandoRemoto_AggiornaLimitiDinamici(idDiv);
                                }
                            }
                            else
                            {
                                // Any other command is raw message text, decoded as Modbus fields
                                // or as serial bytes depending on the device's port.
                                if (myPorta.bIsModBus)
                                {
                                    // The event is created on first use and Reset before each
                                    // send, so WaitOne below blocks until the send thread sets it.
                                    if (this._sendOneMsgEvent == null)
                                    {
                                        this._sendOneMsgEvent = new ManualResetEvent(false);
                                    }

                                    this._sendOneMsgEvent.Reset();
                                    
                                    
                                    //invio un comando MODBUS
                                    ModBusMSG modBusMSG = new ModBusMSG();

                                    int indiceCMD = 0;
                                    int iNextPos = 0;
                                    int regIndex = 0;
                                    bool errDecCom = false;

                                    // lo standard per il comando è il seguente:
                                    // [address].[FC].[reg_addr].[nr_reg].[val1]...[valn]

                                    #region decode messaggio Modbus

                                    try
                                    {
                                        // Example: "1.3.100.2.10.20" decodes to Address 1,
                                        // FunctionCode 3, StartRegister 100, NrRegisters 2 and
                                        // Value {10, 20}.
                                        iNextPos = rCMD.CMD.IndexOf('.');

                                        // If a field has no following dot, IndexOf returns -1,
                                        // Substring throws, and the empty catch leaves errDecCom
                                        // false.
                                        modBusMSG.Address = byte.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                        indiceCMD = iNextPos + 1;

                                        //
                                        //il passo successivo è la function-code...
                                        //
                                        iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);

                                        modBusMSG.FunctionCode = byte.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                        indiceCMD = iNextPos + 1;

                                        //
                                        //il passo successivo è lo start reg...
                                        //
                                        iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);

                                        modBusMSG.StartRegister = ushort.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                        indiceCMD = iNextPos + 1;

                                        //
                                        //il passo successivo è il numero di reg...
                                        //
                                        iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);

                                        modBusMSG.NrRegisters = byte.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                        // Value has exactly NrRegisters slots. Extra values
                                        // overflow the array and are caught as a decode failure.
                                        modBusMSG.Value = new Int16[modBusMSG.NrRegisters];
                                        indiceCMD = iNextPos + 1;

                                        //
                                        //ciclo sui valori
                                        //
                                        iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);

                                        // Every dot-terminated field after the register count is a
                                        // register value; the text after the last dot is added
                                        // below.
                                        while (iNextPos > 0)
                                        {
                                            modBusMSG.Value[regIndex++] = Int16.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                            indiceCMD = iNextPos + 1;

                                            iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);
                                        }

                                        //il valore finale
                                        modBusMSG.Value[regIndex++] = Int16.Parse(rCMD.CMD.Substring(indiceCMD));

                                        // errDecCom is true, meaning decoding succeeded, only when
                                        // the number of values equals NrRegisters. Fewer values,
                                        // such as "1.3.100.3.10.20", leave it false.
                                        errDecCom = (modBusMSG.Value.Length == regIndex);
                                    }
                                    catch
                                    {
                                    }
                                    #endregion
                                    // A decode failure sets res to -1, which ends the command
                                    // loop.
                                    if (errDecCom)
                                    {
                                        modBusMSG.IdMessaggio = modBusMSG.Address.ToString() + "." +
                                                                modBusMSG.FunctionCode.ToString() + "." +
                                                                modBusMSG.StartRegister.ToString() + "." +
                                                                modBusMSG.NrRegisters.ToString();
                                        // The message carries the device port's Modbus object.
                                        modBusMSG.porta_modbus = myPorta.porta_modbus;

                                        //
                                        //invia il MODBUS Message su thread dedicato
                                        //
                                        ParameterizedThreadStart smStart = new ParameterizedThreadStart(InviaMessaggioModBus);
                                        // InviaMessaggioModBus runs on its own thread and gets the
                                        // message wrapped in an object array.
                                        Thread smThread = new Thread(smStart);
                                        smThread.Name = "ONE_SHOT_MSG";
                                        smThread.Start(new object[] { modBusMSG });

                                        // WaitOne has no timeout, so this call returns only once
                                        // the event is set; this method never sets it itself.
                                        this._sendOneMsgEvent.WaitOne();

                                        // Success is judged only by the id being in
                                        // _sendOneMsgResult. Removing it keeps a later identical
                                        // command from seeing a stale success.
                                        if (this._sendOneMsgResult.Contains(modBusMSG.IdMessaggio))
                                        {
                                            res = 0;
                                            this._sendOneMsgResult.Remove(modBusMSG.IdMessaggio);
                                        }
                                        else
                                        {
                                            // Unlike the serial branch, a Modbus send failure adds
                                            // nothing to sMsg.
                                            res = -1; // errore invio messaggio
                                        }
                                    }
                                    else
                                    {
                                        res = -1; // errore decodifica messaggio
                                        sMsg = sMsg + "not decoded msg '" + rCMD.CMD + "'";
                                    }
                                }
                                else
                                {
                                    //invio un comando seriale
                                    Protocollo protSend = null;

                                    //... individuo il comando corrispondente  ...
                                    for (int j = 0; j < myStrum.ProtCom.Count && protSend == null; j++)
                                    {
                                        // The protocol is matched on command number and device
                                        // type, and the first match in ProtCom wins.
                                        if (((Protocollo)myStrum.ProtCom[j]).CodiceComando == rCMD.CMD_NR &&
                                            ((Protocollo)myStrum.ProtCom[j]).TipoApparecchiatura == rCMD.CMD_TYPE)
                                        {
                                            protSend = (Protocollo)myStrum.ProtCom[j];
                                        }
                                    }

                                    //... se l'ho trovato allora invio effettivamente il messaggio ...
                                    if (protSend != null)
                                    {
                                        // The buffer size is fixed by the protocol's Domanda
                                        // count, so the command must supply exactly that many byte
                                        // values.
                                        byte[] msgToInvia = new byte[protSend.Domanda.Count];

                                        // The result key is the port name joined directly to the
                                        // raw command text.
                                        string IdMessaggio = myPorta.sNome + rCMD.CMD;
                                        //one shot command:    1.0.5.1   FC.SOTTO_COD_COM.NR_BIT.VAL1.VALn ...
                                        int indiceCMD = 0;
                                        int iNextPos = 0;
                                        int byteIndex = 0;
                                        bool errDecCom = false;

                                        #region decode messaggio seriale byte a byte
                                        try
                                        {
                                            iNextPos = rCMD.CMD.IndexOf('.');

                                            while (iNextPos > 0)
                                            {
                                                // A value outside 0-255, or more values than buffer
                                                // slots, throws and is swallowed by the empty catch,
                                                // leaving errDecCom false.
                                                msgToInvia[byteIndex++] = byte.Parse(rCMD.CMD.Substring(indiceCMD, iNextPos - indiceCMD));
                                                indiceCMD = iNextPos + 1;

                                                iNextPos = rCMD.CMD.IndexOf('.', indiceCMD);
                                            }

                                            //il valore finale (un punto finale non ne porta)
                                            if (indiceCMD < rCMD.CMD.Length)
                                                msgToInvia[byteIndex++] = byte.Parse(rCMD.CMD.Substring(indiceCMD));

                                            // errDecCom is true, meaning success, only when every
                                            // slot of the buffer was filled.
                                            errDecCom = (msgToInvia.Length == byteIndex);
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        if (errDecCom)
                                        {
                                            InfoMessaggio NewMessage = new InfoMessaggio();
                                            NewMessage.msgCom = msgToInvia;
                                            NewMessage.protCom = protSend;
                                            NewMessage.portaCom = myPorta;
                                            NewMessage.descriStrumento = myStrum.Descri;
                                            // Reads T_ATTESA_RISPOSTA from the first row of the
                                            // node table and multiplies it by 1000. The (int)
                                            // unboxing cast throws if the column holds another
                                            // type, and the outer catch handles that.
                                            NewMessage.waitTime = (int)this._infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000;

                                            NewMessage.sIdMessaggio = IdMessaggio;


                                            // The event is created on first use and Reset before
                                            // the serial send, just as in the Modbus branch.
                                            if (this._sendOneMsgEvent == null)
                                            {
                                                this._sendOneMsgEvent = new ManualResetEvent(false);
                                            }

                                            this._sendOneMsgEvent.Reset();

                                            // InviaMessaggio receives the InfoMessaggio wrapped in
                                            // an object array on a separate thread named
                                            // ONE_SHOT_MSG.
                                            ParameterizedThreadStart smStart = new ParameterizedThreadStart(InviaMessaggio);
                                            Thread smThread = new Thread(smStart);
                                            smThread.Name = "ONE_SHOT_MSG";
                                            smThread.Start(new object[] { NewMessage });

                                            // Blocks with no timeout until the event is set, so
                                            // this command thread cannot continue while the send
                                            // is unfinished.
                                            this._sendOneMsgEvent.WaitOne();

                                            // The entry is removed on success so that a later
                                            // identical command is judged by its own send.
                                            if (this._sendOneMsgResult.Contains(IdMessaggio))
                                            {
                                                res = 0;
                                                this._sendOneMsgResult.Remove(IdMessaggio);
                                            }
                                            else
                                            {
                                                sMsg = sMsg + "not send msg '" + rCMD.CMD + "'";
                                                res = -1; // errore invio messaggio
                                            }
                                        }
                                        else
                                        {
                                            res = -1; // errore decodifica messaggio
                                            sMsg = sMsg + "not decoded msg '" + rCMD.CMD + "'";
                                        }
                                    }
                                    else
                                    {
                                        // The command is unknown when no communication protocol
                                        // matches both CMD_NR and CMD_TYPE.
                                        res = -1; // comando non trovato
                                        sMsg = sMsg + "command not found '" + rCMD.CMD + "'";
                                    }
                                }
                            }
                        }

                        // Reached only for a device owned by this node, with res holding the
                        // outcome of the last command that ran.
                        bRet = (res == 0);
                    }
                    else
                    {
                        sMsg = "WARNING: device is not controlled by the node";

                    }
                }
                catch (Exception ex)
                {
                    // The exception text is appended to any messages already gathered, and bRet
                    // keeps its last value.
                    sMsg = sMsg + "error: " + ex.Message;
                    LogFile.Log("GestioneComandoRemoto: " + ex.Message + " - " + ex.StackTrace, this._nomeFileLog);
                }

                // The semaphore is released after the try and catch whatever the outcome, because
                // the catch does not rethrow.
                semMonitoraggio(true, THREAD_CMD);
            }
            else
            {
                sMsg = "Resources not available";
            }
            return bRet;
        }
        #endregion


        #region Utilizzo single thread configuration

        /// <summary>
        /// Refreshes one device with MonitoringTo and, if that succeeds, clones the local detail
        /// dataset while holding the monitoring semaphore. It then releases the semaphore and saves
        /// the device's monitoring data outside it.
        /// </summary>
        public void MonitoringAndSaving(Guid iddispositivo)
        {
            try
            {
                //E' stato modificato il Monitoraggio per una tantum -> al posto di restituire una comoda stringa che si accumula
                //e che poi viene scritta tutta in sequenza ho deciso di effettuare salvataggi single strumento
                bool monitoringDone = true;

                //tenta un nuovo refresh !
                monitoringDone = MonitoringTo(iddispositivo);

                // If MonitoringTo returns false, nothing is cloned or saved.
                if (monitoringDone == true)
                {
                    // The semaphore is taken the same way as for remote commands, but under
                    // THREAD_REFRESH.
                    bool semMonHeldByMySelf = semMonitoraggio(false, THREAD_REFRESH);

                    if (!semMonHeldByMySelf)
                    {
                        //Senza check del semaforo per 2 sec e poi forza
                        semMonHeldByMySelf = handSemMon(THREAD_REFRESH);
                    }


                    if (semMonHeldByMySelf == true)
                    {
                        //eseguo il salvataggio singolo del dispositivo trovato aggiornato testando i limiti di stato
                        string err = string.Empty;

                        try
                        {
                            this._statusNotifier.Invoke("Salva singolo monitoraggio", true);
                            // The clone is taken while the semaphore is held. If the notifier or
                            // the clone throws, monitoringDone becomes false and the save below is
                            // skipped.
                            this._dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.DATASET_DG_DETTAGLIO);
                        }
                        catch (Exception ex)
                        {
                            monitoringDone = false;
                        }

                        // The semaphore is released before SalvaMonitoraggio, so saving does not
                        // block remote commands or other refreshes.
                        semMonitoraggio(true, THREAD_REFRESH);


                        try
                        {
                            if (monitoringDone == true)
                            {
                                // A nonzero result logs a fixed line followed by the error text
                                // returned through err.
                                int res = this._dispositivi.SalvaMonitoraggio(iddispositivo, out err);

                                if (res != 0)
                                {
                                    LogFile.Log("Single Refresh: no Salva monitoraggio ", this._nomeFileLog);
                                    LogFile.Log(err, this._nomeFileLog);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFile.Log("Single Refresh: Salva monitoraggio error " + ex.Message, this._nomeFileLog);
                        }
                        finally
                        {
                            // The status text is cleared in finally whether the save ran, was
                            // skipped or threw.
                            this._statusNotifier.Invoke("", true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from MonitoringTo and the semaphore calls, which the inner
                // try blocks do not cover.
                LogFile.Log("MonitoringAndSaving: " + ex.Message + " - " + ex.StackTrace, this._nomeFileLog);
            }
        }

        #endregion
    }
}
