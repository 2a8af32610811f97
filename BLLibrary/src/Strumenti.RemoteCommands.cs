/*
 * Runs remote commands received for one device and saves a single device's monitoring data, both
 * under the node's monitoring guard. GestioneComandoRemoto takes the guard, finds the instrument
 * and its port, then handles each command in order: it realigns settings and recomputes dynamic
 * limits, sends a dotted Modbus frame, or sends dotted bytes matched to a command protocol. Each
 * send runs on its own thread while the caller blocks on _sendOneMsgEvent and then checks
 * _sendOneMsgResult for the message ID. MonitoringAndSaving holds the guard only while the local
 * dataset is cloned and saves after giving the guard back.
 */
using System;
using System.Threading;
using System.Collections;

using DBLibrary.Dati;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// Recomputes the formula-based alarm limits of one device from its current parameter
        /// values. It returns bRes, which is never set here, and GestioneComandoRemoto ignores the
        /// result.
        /// </summary>
        private bool GestioneComandoRemoto_AggiornaLimitiDinamici(Guid idDisp)
        {
            bool bRes = false;
            Strumento stru = null;
            bool found = false;
            // Linear search over every port and instrument; the found flag in both loop conditions
            // stops the search at the first match.
            for (int indicePortaCom = 0; indicePortaCom < _infoNodo.Porte.Count && found == false; indicePortaCom++)
            {
                for (int indiceStrum = 0; indiceStrum < ((Porta)_infoNodo.Porte[indicePortaCom]).strumenti.Count && found == false; indiceStrum++)
                {
                    if ((((Porta)_infoNodo.Porte[indicePortaCom]).strumenti[indiceStrum] as Strumento).idDispositivo == idDisp)
                    {
                        stru = ((Porta)_infoNodo.Porte[indicePortaCom]).strumenti[indiceStrum] as Strumento;
                        found = true;
                    }
                }
            }
            if (found && stru != null)
            {
                for (int i = 0; i < stru.ProtMon.Count; i++)
                {
                    Protocollo p = stru.ProtMon[i] as Protocollo;
                    for (int j = 0; j < p.Parametri.Count; j++)
                    {
                        //se ho algoritmi parametro che mi ridefiniscono i limiti
                        if ((p.Parametri[j] as AlgoritmoParametro).limiteDi.Count > 0)
                        {
                            AlgoritmoParametro par = p.Parametri[j] as AlgoritmoParametro;
                            for (int stat = 0; stat < par.limiteDi.Count; stat++)
                            {
                                // Both values start at 999999, so no limit is written unless the
                                // parameter value and the formula result both differ from it.
                                float resMin = 999999;
                                float upperMin_Param = 999999;
                                bool _computed = false;
                                //se ho formule calcolo il limite dal valore del parametro
                                if ((par.limiteDi[stat] as ParametroLimite).bIsFormula)
                                {
                                    #region calcolo formule limiti
                                    Formula _FormulaLimite;
                                    // bIsMin chooses between the minimum and maximum formula
                                    // tables, and both are keyed by the limit's idVariabile.
                                    _FormulaLimite = (par.limiteDi[stat] as ParametroLimite).bIsMin ? p.FormuleLimite_Min[(par.limiteDi[stat] as ParametroLimite).idVariabile] as Formula : p.FormuleLimite_Max[(par.limiteDi[stat] as ParametroLimite).idVariabile] as Formula;
                                    //recupero il valore del parametro
                                    upperMin_Param = (float)_dispositivi.DaiDettaglio(idDisp, par.idParametro);
                                    // When DaiDettaglio returns 999999, the formula is not
                                    // evaluated for this limit.
                                    if (upperMin_Param != 999999)
                                    {
                                        // Calcola is called only if SettaArgomento accepted the
                                        // parameter value as the formula's argument.
                                        _computed = _FormulaLimite.SettaArgomento(par.idParametro, upperMin_Param);
                                        //calcolo consentito se ho l'argomento settato
                                        if (_computed)
                                        {
                                            resMin = (float)_FormulaLimite.Calcola();
                                        }
                                    }
                                    #endregion
                                }
                                //se ho calcolato il limite aggiorno il dispositivo
                                if (_computed && resMin != 999999)
                                {
                                    // Writes the new limit to the device row, as a minimum or
                                    // maximum according to bIsMin.
                                    _dispositivi.AggiornaLimiti(idDisp, (par.limiteDi[stat] as ParametroLimite).idVariabile, (par.limiteDi[stat] as ParametroLimite).bIsMin, resMin);
                                }
                            }//for: lista con i limiti
                        }
                    }
                }
            }//if (found && stru != null)
            return bRes;
        }

        /// <summary>
        /// Runs the commands in cmdWS for one device and returns true only if every command
        /// succeeded. sMsg receives appended error text, or is overwritten when the device is not
        /// on this node or the guard cannot be taken.
        /// </summary>
        public bool GestioneComandoRemoto(CommandFromWS cmdWS, ref string sMsg)
        {
            bool bRet = false;
            // The guard is requested with false and given back with true at the end; handSemMon is
            // the second attempt when the first fails.
            bool canGo = semMonitoraggio(false, THREAD_CMD);
            if (!canGo)
            {
                canGo = handSemMon(THREAD_CMD);
            }
            if (canGo)
            {
                try
                {
                    int iCodRet = 0;
                    Guid guid = new Guid(cmdWS.iddevice);
                    Porta myPorta = new Porta();
                    // IsMyStrum also fills myPorta with the instrument's port, and later steps
                    // read the port type, Modbus ports and name from it.
                    Strumento strum = IsMyStrum(guid, ref myPorta);
                    if (strum != null)
                    {
                        // Commands run in list order, and the first nonzero iCodRet stops the
                        // loop, so later commands are skipped.
                        for (int i = 0; i < cmdWS.cmd.Count && iCodRet == 0; i++)
                        {
                            RemoteCMD rcmd = (RemoteCMD)cmdWS.cmd[i];
                            // The settings-update command is checked before the port type, so it
                            // works on Modbus and serial ports alike.
                            if (rcmd.CMD == "UPDATED_DB") //cambiato stato dispositivo
                            {
                                //aggiorno database configurazione locale
                                iCodRet = _dispositivi.AllineaImpostazioni(guid);
                                if (iCodRet == 0)
                                {
                                    // Limits are recomputed only after the settings were realigned
                                    // without error.
                                    GestioneComandoRemoto_AggiornaLimitiDinamici(guid);
                                }
                            }
                            else if (myPorta.bIsModBus)
                            {
                                #region MODBUS
                                #region inviare byte: decomposizione del comando Modbus
                                if (_sendOneMsgEvent == null)
                                    _sendOneMsgEvent = new ManualResetEvent(false);

                                // Reset before the send thread starts, so an earlier set state
                                // does not release this wait.
                                _sendOneMsgEvent.Reset();
                                ModBusMSG msgModBusToSend = new ModBusMSG();
                                //per comodità invio il messaggio come stringa, cerco di slegarmi da eventuali convenzioni dipendenti dalla lunghezza
                                //in questo caso:
                                // addr.funcode.startreg.nrreg.v1.v2.v3.v4.v5.v6.vn
                                //verifico che il messaggio sia correttamente costruito (parsing)
                                int iPos = 0;
                                int iPrev = 0;
                                int index = 0;
                                bool goModBus = false;
                                try
                                {
                                    iPos = rcmd.CMD.IndexOf('.');
                                    // With no dot, IndexOf gives -1, Substring throws, the catch
                                    // leaves goModBus false and the command is reported as not
                                    // decoded.
                                    msgModBusToSend.Address = byte.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                    iPrev = iPos + 1;

                                    //11.3.5.3.3
                                    iPos = rcmd.CMD.IndexOf('.', iPrev);
                                    msgModBusToSend.FunctionCode = byte.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                    iPrev = iPos + 1;

                                    iPos = rcmd.CMD.IndexOf('.', iPrev);
                                    msgModBusToSend.StartRegister = ushort.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                    iPrev = iPos + 1;

                                    iPos = rcmd.CMD.IndexOf('.', iPrev);
                                    msgModBusToSend.NrRegisters = byte.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                    // The value array is sized by the register count, so the
                                    // values given must match it. Zero registers makes the final
                                    // write throw, and extra values overflow the array; both leave
                                    // goModBus false.
                                    msgModBusToSend.Value = new short[msgModBusToSend.NrRegisters];
                                    iPrev = iPos + 1;

                                    iPos = rcmd.CMD.IndexOf('.', iPrev);
                                    while (iPos > 0)
                                    {
                                        msgModBusToSend.Value[index++] = short.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                        iPrev = iPos + 1;
                                        iPos = rcmd.CMD.IndexOf('.', iPrev);
                                    }
                                    // Unlike the byte format, the last Modbus value has no
                                    // trailing dot and is read to the end of the string. Example:
                                    // "1.16.100.2.7.9" gives address 1, function 16, start 100,
                                    // two registers with values 7 and 9, index 2, so goModBus is
                                    // true.
                                    msgModBusToSend.Value[index++] = short.Parse(rcmd.CMD.Substring(iPrev));
                                    goModBus = msgModBusToSend.Value.Length == index;
                                }
                                catch
                                {
                                }
                                #endregion MODBUS
                                if (goModBus)
                                {
                                    #region MODBUS fino a qui

                                    msgModBusToSend.IdMessaggio =
                                        msgModBusToSend.Address.ToString() + "." +
                                        msgModBusToSend.FunctionCode.ToString() + "." +
                                        msgModBusToSend.StartRegister.ToString() + "." +
                                        msgModBusToSend.NrRegisters.ToString();
                                    // A Modbus TCP/IP port copies only its TCP/IP port object, and
                                    // any other Modbus port copies only its serial one.
                                    if (myPorta.bIsModBusTCPIP)
                                    {
                                        msgModBusToSend.porta_modbustcpip = myPorta.porta_modbustcpip;
                                    }
                                    else
                                    {
                                        msgModBusToSend.porta_modbus = myPorta.porta_modbus;
                                    }
                                    Thread tstart = new Thread(new ParameterizedThreadStart(InviaMessaggioModBus));
                                    tstart.Name = "ONE_SHOT_MSG";
                                    tstart.Start(new object[] { msgModBusToSend });
                                    // Blocks with no timeout until the send thread sets the event,
                                    // then reads the result table.
                                    _sendOneMsgEvent.WaitOne();
                                    if (_sendOneMsgResult.Contains(msgModBusToSend.IdMessaggio))
                                    {
                                        iCodRet = 0;
                                        _sendOneMsgResult.Remove(msgModBusToSend.IdMessaggio);
                                    }
                                    else
                                        iCodRet = -1;
                                    #endregion
                                }
                                else
                                {
                                    iCodRet = -1;
                                    sMsg += "not decoded msg '" + rcmd.CMD + "'";
                                }
                                #endregion MODBUS
                            }
                            else
                            {
                                Protocollo comando = null;
                                for (int j = 0; j < strum.ProtCom.Count && comando == null; j++)
                                {
                                    // A protocol matches only when both its command code and its
                                    // equipment type equal the command's values.
                                    if ((strum.ProtCom[j] as Protocollo).CodiceComando == rcmd.CMD_NR && (strum.ProtCom[j] as Protocollo).TipoApparecchiatura == rcmd.CMD_TYPE)
                                        comando = strum.ProtCom[j] as Protocollo;
                                }
                                if (comando != null)
                                {
                                    #region inviare byte: decomposizione del comando LINEARE
                                    // The byte count comes from the protocol's Domanda list, so
                                    // the command must give exactly that many bytes.
                                    byte[] bytesToSend = new byte[comando.Domanda.Count];
                                    // The result key is the port name followed by the raw command
                                    // text.
                                    string sIdMessage = myPorta.sNome + rcmd.CMD;
                                    int iPos = 0;
                                    int iPrev = 0;
                                    int index = 0;
                                    bool go = false;
                                    try
                                    {
                                        iPos = rcmd.CMD.IndexOf('.');
                                        // Bytes are separated by dots and the last one is read
                                        // to the end of the string; a trailing dot adds none.
                                        // Example: with Domanda.Count 3, "2.5.7" and "2.5.7."
                                        // both give bytes 2, 5, 7 and index 3, so go is true.
                                        while (iPos > 0)
                                        {
                                            bytesToSend[index++] = byte.Parse(rcmd.CMD.Substring(iPrev, iPos - iPrev));
                                            iPrev = iPos + 1;
                                            iPos = rcmd.CMD.IndexOf('.', iPrev);
                                        }
                                        if (iPrev < rcmd.CMD.Length)
                                            bytesToSend[index++] = byte.Parse(rcmd.CMD.Substring(iPrev));
                                        go = bytesToSend.Length == index;
                                    }
                                    catch
                                    {
                                    }
                                    if (go)
                                    {
                                        #region LINEARE fino a qui
                                        InfoMessaggio msgInfo = new InfoMessaggio();
                                        msgInfo.msgCom = bytesToSend;
                                        msgInfo.protCom = comando;
                                        msgInfo.portaCom = myPorta;
                                        msgInfo.descriStrumento = strum.Descri;
                                        // T_ATTESA_RISPOSTA from the node's first row is
                                        // multiplied by 1000, so 5 becomes 5000.
                                        msgInfo.waitTime = ((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000;
                                        msgInfo.sIdMessaggio = sIdMessage;

                                        if (_sendOneMsgEvent == null)
                                            _sendOneMsgEvent = new ManualResetEvent(false);

                                        _sendOneMsgEvent.Reset();
                                        Thread tstart = new Thread(new ParameterizedThreadStart(InviaMessaggio));
                                        tstart.Name = "ONE_SHOT_MSG";
                                        tstart.Start(new object[] { msgInfo });
                                        _sendOneMsgEvent.WaitOne();
                                        if (_sendOneMsgResult.Contains(sIdMessage))
                                        {
                                            iCodRet = 0;
                                            _sendOneMsgResult.Remove(sIdMessage);
                                        }
                                        else
                                        {
                                            sMsg += "not send msg '" + rcmd.CMD + "'";
                                            iCodRet = -1;
                                        }
                                        #endregion LINEARE
                                    }
                                    else
                                    {
                                        iCodRet = -1;
                                        sMsg += "not decoded msg '" + rcmd.CMD + "'";
                                    }
                                    #endregion
                                }
                                else
                                {
                                    iCodRet = -1;
                                    sMsg += "unknown command '" + rcmd.CMD + "'";
                                }
                            }
                        }
                        // True only if the loop ended with iCodRet 0; with an empty command list
                        // this holds and the method returns true.
                        bRet = iCodRet == 0;
                    }
                    else
                    {
                        sMsg = "WARNING: device is not controlled by the node";
                    }
                }
                catch (Exception ex)
                {
                    sMsg += ex.Message;
                }
                // Placed after the try/catch, so the guard is given back even when an exception
                // was caught and bRet stayed false.
                semMonitoraggio(true, THREAD_CMD);
            }
            else
            {
                sMsg = "Resources not available";
            }
            return bRet;
        }

        /// <summary>
        /// Refreshes one device through MonitoringTo, then clones the local dataset state under the
        /// guard and saves the monitoring data. Every exception is caught and written to the log.
        /// </summary>
        public void MonitoringAndSaving(Guid iddispositivo)
        {
            try
            {
                #region attendo Refresh (salvataggio)
                bool OK = true;
                // Nothing else runs if MonitoringTo returns false.
                OK = MonitoringTo(iddispositivo);

                if (OK)
                {
                    //fisso la zona di salvataggio
                    bool canGo = semMonitoraggio(false, THREAD_REFRESH);
                    if (!canGo)
                        canGo = handSemMon(THREAD_REFRESH);
                    if (canGo)
                    {
                        string sMsg = string.Empty;
                        try
                        {
                            OnShowState("Salva singolo monitoraggio", true);

                            // The STATE clone is the only step done while holding the guard; if it
                            // throws, OK becomes false and the save is skipped.
                            _dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.singlerefresh);
                        }
                        catch (Exception)
                        {
                            OK = false;
                        }

                        // The guard is given back before saving, so SalvaMonitoraggio runs outside
                        // it.
                        semMonitoraggio(true, THREAD_REFRESH);

                        //QUI ho creato il backup del database, posso salvare
                        try
                        {
                            // Short-circuit: SalvaMonitoraggio is called only when the clone
                            // succeeded, and a nonzero return writes two log lines, a fixed
                            // message and then sMsg.
                            if (OK && _dispositivi.SalvaMonitoraggio(iddispositivo, ref sMsg) != 0)
                            {
                                //signal error
                                LogFile.Log("Single Refresh: no Salva monitoraggio ", _nomeFileLog);
                                LogFile.Log(sMsg, _nomeFileLog);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFile.Log("Single Refresh: Salva monitoraggio error " + ex.Message, _nomeFileLog);
                        }
                        finally
                        {
                            // Clears the status text shown by OnShowState whether the save
                            // succeeded, failed or threw.
                            OnShowState("", true);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogFile.Log("MonitoringAndSaving: " + ex.Message + " - " + ex.StackTrace, _nomeFileLog);
            }
        }
    }
}
