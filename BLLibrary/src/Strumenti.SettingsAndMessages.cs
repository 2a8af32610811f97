/*
 * Builds setting commands for one instrument, sends them over a shared bus one message at a time,
 * and writes the applied settings to the database when every send succeeds. Imposta finds the
 * instrument and its port, then takes one of three paths: a batch write for Modbus TCP/IP, a list
 * of prepared Modbus messages for Modbus serial, or byte frames built from each protocol's request
 * template for plain serial. Each serial or Modbus message goes to a worker thread (InviaMessaggio
 * or InviaMessaggioModBus) while Imposta blocks on _sendOneMsgEvent. The worker claims the bus
 * through LiberaBus/handSemBus, sends, and records success in _sendOneMsgResult under the message
 * id before setting the event. Invia runs the send-and-verify loop: it waits for a reply and
 * checks its length, command code, device type, address and checksums, retrying up to three times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace BLLibrary
{
    public partial class Strumenti
    {
        #region Private
        #region Imposta e ritorna misura
        //******************************************************************************
        /// <summary> 
        /// Compone e invia allo strumento i comandi di impostazione e, se l'invio riesce,
        /// salva le impostazioni nel database
        /// </summary>
        /// <param name="idDisp">Identificativo dello strumento</param>
        /// <param name="dtDettagli">dettagli delle variabili con le impostazioni da inviare</param>
        /// <returns>0 se l'invio è riuscito, -1 altrimenti</returns>
        private int Imposta(Guid idDisp, DataTable dtDettagli)
        {
            // ret stays 0 unless a send path fails, and the settings are saved to the database
            // only when it is still 0 after the chosen branch.
            int ret = 0;

            try
            {
                // Selezione dello strumento nella struttura e determinazione della porta di competenza:
                Porta porta = new Porta();
                // porta is filled only when the instrument is found on a port whose link is
                // usable, so porta must not be read when strum is null.
                Strumento strum = IsMyStrum(idDisp, ref porta);

                if (strum != null)
                {
                    // The port kind decides the path: Modbus TCP/IP is checked first, then Modbus
                    // serial, and any other port uses the protocol templates in strum.ProtCom.
                    if (porta.bIsModBusTCPIP)
                    {
                        //Formattazione messaggio per modbus
                        wtProtocols.wt_modbus_TCPIP_Class.ModbusUnit unit = porta.porta_modbustcpip.GetUnit((UInt32)strum.Indirizzo);
                        if (unit != null)
                        {
                            bool newValue = false;
                            string message = string.Empty;
                            List<wtProtocols.wt_modbus_TCPIP_Class.VariableValue> Vals = new List<wtProtocols.wt_modbus_TCPIP_Class.VariableValue>();
                            // Only variables the unit marks as writable are considered, and each
                            // is matched to its detail row by IDVAR.
                            foreach (wtProtocols.wt_modbus_TCPIP_Class.VariabileModBus v in unit.Vars)
                            {
                                if (v.CanWrite)
                                {
                                    // The filter uses DataView row-filter syntax, with the Guid
                                    // written as a quoted string; a variable is skipped unless
                                    // exactly one row matches.
                                    string filter = "IDVAR = '" + v.idVariabile.ToString() + "'";
                                    DataView dvDett = new DataView(dtDettagli, filter, "", DataViewRowState.CurrentRows);
                                    if (dvDett.Count == 1)
                                    {
                                        // A missing IMPOSTAZIONE or VALORE counts as 0, so a null
                                        // setting against a stored 0 is not a change.
                                        decimal Val = (dvDett[0]["IMPOSTAZIONE"] != DBNull.Value) ? decimal.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) : 0;
                                        decimal ValOld = (dvDett[0]["VALORE"] != DBNull.Value) ? decimal.Parse(dvDett[0]["VALORE"].ToString()) : 0;

                                        // newValue becomes true as soon as any writable variable's
                                        // setting differs from its current value.
                                        newValue |= Val != ValOld;

                                        if (Val != ValOld)
                                        {
                                            wtProtocols.wt_modbus_TCPIP_Class.VariableValue VV = new wtProtocols.wt_modbus_TCPIP_Class.VariableValue();
                                            VV.VariableID = v.idVariabile;
                                            VV.UnitID = unit.UnitID;
                                            VV.TipoDati_Applicazione = v.TipoDati_Applicazione;
                                            // The decimal setting is converted to the variable's
                                            // application type; a type with no case here is queued
                                            // with none of its value fields set.
                                            switch (v.TipoDati_Applicazione)
                                            {
                                                case wtProtocols.Data.Application_Type.ap_decimal:
                                                    VV.DValue = Val;
                                                    break;
                                                case wtProtocols.Data.Application_Type.ap_int:
                                                    VV.IVal = (short)Val;
                                                    break;
                                                case wtProtocols.Data.Application_Type.ap_uint:
                                                    VV.UVal = (ushort)Val;
                                                    break;
                                                case wtProtocols.Data.Application_Type.ap_bit:
                                                    // Only a setting of exactly 1 gives true, so a
                                                    // setting of 2 is written as false.
                                                    VV.BVal = Val == 1 ? true : false;
                                                    break;
                                            }
                                            Vals.Add(VV);
                                        }
                                    }

                                }
                            }
                            // When no setting differs from the current value, nothing is written
                            // and ret becomes -1, so the save step is skipped.
                            if (newValue && Vals.Count > 0)
                            {
                                OnShowMessage("Strumenti.Imposta ModBus TCPIP: " + message, false);
                                // All changed variables go in a single SetVars call; if it fails,
                                // none of them counts as applied.
                                if (!porta.porta_modbustcpip.SetVars(Vals, ref message))
                                    ret = -1;// Ritorno dell'errore in quanto non è stato possibile settare le variabili
                            }
                            else
                            {
                                ret = -1;// Ritorno dell'errore in quanto non è stato possibile settare le variabili
                            }
                        }
                    }
                    else
                        if (porta.bIsModBus)
                    {
                        //Formattazione messaggio per modbus
                        ArrayList aMessages = new ArrayList();
                        string message = string.Empty;
                        // CrateModBusMessages fills aMessages with ModBusMSG items; when it
                        // returns false, its message text is shown and nothing is sent.
                        if (CrateModBusMessages(strum, porta, dtDettagli, ref aMessages, ref message))
                        {
                            // Messages are sent in list order, and the loop stops at the first one
                            // that is not confirmed, because ret is part of the loop condition.
                            for (int j = 0; j < aMessages.Count && ret == 0; j++)
                            {
                                if (_sendOneMsgEvent == null)
                                    _sendOneMsgEvent = new ManualResetEvent(false);
                                // The event is reset before the worker starts, so the WaitOne
                                // below waits for this message's Set call.
                                _sendOneMsgEvent.Reset();
                                Thread t = new Thread(new ParameterizedThreadStart(InviaMessaggioModBus));
                                t.Name = "ONE_SHOT_MSG";
                                // The worker expects an object array whose first element is the
                                // message.
                                t.Start(new object[1] { aMessages[j] });
                                // Imposta blocks here until the worker sets _sendOneMsgEvent, and
                                // the worker always sets it, including when it cannot claim the
                                // bus.
                                _sendOneMsgEvent.WaitOne();
                                // The worker adds the message id only when the send succeeded;
                                // removing it here keeps the next send from seeing a leftover
                                // entry.
                                if (_sendOneMsgResult.Contains(((ModBusMSG)aMessages[j]).IdMessaggio))
                                {
                                    ret = 0;
                                    _sendOneMsgResult.Remove(((ModBusMSG)aMessages[j]).IdMessaggio);
                                }
                                else
                                    ret = -1;
                            }
                        }
                        else
                        {
                            OnShowMessage(message, false);
                            ret = -1; ;// Ritorno dell'errore in quanto non è stato possibile definire il comando
                        }
                    }
                    else
                    {
                        // When the details table has an IDDISPOSITIVO column it may hold rows for
                        // several devices, so every lookup below also filters on idDisp.
                        bool bIDInvarDettagli = dtDettagli.Columns.Contains("IDDISPOSITIVO");
                        // Composizione del comando per lo strumento
                        for (int j = 0; j < strum.ProtCom.Count && ret == 0; j++)
                        {
                            // One byte is written for each element of the request template, and
                            // element types not handled below leave their byte at 0.
                            byte[] msgCom = new byte[((Protocollo)strum.ProtCom[j]).Domanda.Count];
                            // Ciclo di interpretazione del protocollo
                            string sMsgLog = porta.sNome;
                            for (int i = 0; i < ((Protocollo)strum.ProtCom[j]).Domanda.Count; i++)
                            {
                                // Valore costante
                                if ((((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('C'.ToString())) == 0 ||
                                    (((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('H'.ToString())) == 0 ||
                                    (((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('E'.ToString())) == 0 ||
                                    (((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('L'.ToString())) == 0)
                                {
                                    // sbyteVal holds the constant in hexadecimal, and HexToDec
                                    // turns it into the byte value.
                                    msgCom[i] = (byte)Funzioni.HexToDec(((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).sbyteVal);
                                }
                                else
                                    // Indirizzo dello strumento
                                    if ((((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('I'.ToString())) == 0)
                                {
                                    // byte.Parse requires the instrument address to be between 0
                                    // and 255.
                                    msgCom[i] = byte.Parse(strum.Indirizzo.ToString());
                                }
                                else
                                        // CaratterePari (somma)
                                        if ((((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('P'.ToString())) == 0)
                                {
                                    // A P byte is a weighted sum of settings: each addend adds
                                    // dCoeff times (setting + offset) for its variable.
                                    double dVal = 0;
                                    ElementoProtocollo Ele = (ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i];
                                    for (int k = 0; k < Ele.addendi.Count; k++)
                                    {
                                        // Every addend is looked up by its own IDVAR, so one byte
                                        // can combine several variables.
                                        string filter = (bIDInvarDettagli ? "IDDISPOSITIVO = '" + idDisp.ToString() + "' AND " : "") + "IDVAR = '" +  //*Aggiunta condizione su dispositivo
                                            ((Addendo)Ele.addendi[k]).IDVar.ToString() + "'";
                                        DataView dvDett = new DataView(dtDettagli, filter, "", DataViewRowState.CurrentRows);
                                        // An addend with more than one matching row adds nothing;
                                        // only the cases of exactly one row or no row contribute.
                                        if (dvDett.Count == 1)
                                        {
                                            double dTmp = dvDett[0]["IMPOSTAZIONE"] != DBNull.Value ? double.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) : 0;
                                            if (dTmp < 0 && (dvDett[0]["TIPO"].ToString() == "I" || (dvDett[0]["TIPO"].ToString() == "O")))
                                                dTmp = -1 * dTmp;
                                            double dOffset = (dvDett[0]["VAL_OFFSET"] != DBNull.Value) ? double.Parse(dvDett[0]["VAL_OFFSET"].ToString()) : 0;
                                            dVal += (((Addendo)Ele.addendi[k])).dCoeff * (dTmp + dOffset);
                                        }
                                        else
                                            //*Dettaglio non presente nel dispositivo
                                            //aggiunta costante a dVal
                                            if (dvDett.Count == 0)
                                        {
                                            // When the device has no detail row for the variable,
                                            // the command's stored constant for that IDVAR is used
                                            // in its place, weighted by the same coefficient.
                                            DBLibrary.Dati.dtComando dtCommand = new DBLibrary.Dati.dtComando(_dbConn);
                                            dVal += (((Addendo)Ele.addendi[k])).dCoeff *
                                                (double)dtCommand.Costante(((Addendo)Ele.addendi[k]).IDVar);
                                        }

                                    }
                                    // A sum above 255 is reduced modulo 256 and then truncated:
                                    // 300.7 becomes 44.7 and then 44.
                                    if (dVal > 0xFF)
                                        dVal = dVal % 0x100;
                                    dVal = (int)decimal.Truncate(Convert.ToDecimal(dVal));
                                    msgCom[i] = byte.Parse(dVal.ToString());
                                }
                                else
                                            // Caratterepari e calcolo sfruttando in set
                                            if ((((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('R'.ToString())) == 0)
                                {
                                    // An R byte is a bit mask: each addend adds its dCoeff when
                                    // its setting counts as on (conv not 0), so coefficients 1, 2
                                    // and 4 with the first and third on give 5.
                                    double dVal = 0;
                                    ElementoProtocollo Ele = (ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i];
                                    for (int k = 0; k < Ele.addendi.Count; k++)
                                    {
                                        string filter = (bIDInvarDettagli ? "IDDISPOSITIVO = '" + idDisp.ToString() + "' AND " : "") + "IDVAR = '" + //*Aggiunta condizione su dispositivo
                                            ((Addendo)Ele.addendi[k]).IDVar.ToString() + "'";
                                        DataView dvDett = new DataView(dtDettagli, filter, "", DataViewRowState.CurrentRows);
                                        if (dvDett.Count == 1)
                                        {
                                            double conv;
                                            // With no INVERTI value, or INVERTI false, the setting
                                            // itself decides on or off.
                                            if (dvDett[0]["INVERTI"] == DBNull.Value)
                                                conv = (dvDett[0]["IMPOSTAZIONE"] != DBNull.Value) ? double.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) : 0;
                                            else
                                                if (((bool)dvDett[0]["INVERTI"]))
                                            {
                                                // With INVERTI true, conv is 1 only when exactly one
                                                // of VALORE and IMPOSTAZIONE is -1 or 1. For
                                                // example, VALORE 1 with IMPOSTAZIONE 0 gives 1, and
                                                // VALORE 1 with IMPOSTAZIONE 1 gives 0.
                                                if (int.Parse(dvDett[0]["VALORE"].ToString()) == -1 || int.Parse(dvDett[0]["VALORE"].ToString()) == 1)
                                                    conv = (int.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) == -1 || int.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) == 1) ? 0 : 1;
                                                else
                                                    conv = (int.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) == -1 || int.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) == 1) ? 1 : 0;
                                            }
                                            else
                                                conv = (dvDett[0]["IMPOSTAZIONE"] != DBNull.Value) ? double.Parse(dvDett[0]["IMPOSTAZIONE"].ToString()) : 0;
                                            // Any non-zero conv counts as 1, so a setting of 5
                                            // adds the same coefficient as a setting of 1.
                                            dVal += (((Addendo)Ele.addendi[k])).dCoeff * (conv != 0 ? 1 : 0);
                                        }
                                        else
                                            //*Dettaglio non presente nel dispositivo
                                            //aggiunta costante a dVal
                                            if (dvDett.Count == 0)
                                        {
                                            DBLibrary.Dati.dtComando dtCommand = new DBLibrary.Dati.dtComando(_dbConn);
                                            dVal += (((Addendo)Ele.addendi[k])).dCoeff *
                                                (double)dtCommand.Costante(((Addendo)Ele.addendi[k]).IDVar);
                                        }

                                    }
                                    // Only a mask from 0 to 255 is written. Outside that range the
                                    // byte keeps its default 0, a mask error is reported, and the
                                    // frame is still built and sent.
                                    if (dVal >= 0 && dVal < 256)
                                        msgCom[i] = byte.Parse(dVal.ToString());
                                    else
                                    {
                                        // With deep logging on, the device details and the
                                        // computed value are written to the log file before the
                                        // short message is shown.
                                        if (_bDeepLog)
                                        {
                                            LogFile.Log("******************************", _nomeFileLog);
                                            LogFile.Log("ERRORE MASCHERA: idDisp = '" + idDisp.ToString() + "'", _nomeFileLog);
                                            LogFile.Log("Strumento: " + strum.Descri, _nomeFileLog);
                                            LogFile.Log("ID: " + strum.idDispositivo.ToString(), _nomeFileLog);
                                            LogFile.Log("indirizzo: " + strum.Indirizzo.ToString(), _nomeFileLog);
                                            LogFile.Log("Valore: " + dVal.ToString(), _nomeFileLog);
                                            LogFile.Log("******************************", _nomeFileLog);
                                            OnShowMessage("MaskError", true);
                                        }
                                        else
                                        {
                                            OnShowMessage("ERRORE DI MASCHERA", true);
                                        }
                                    }
                                }
                                else
                                                // ChecksumSemplice
                                                if (((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
                                {
                                    //inserisco il chksum
                                    msgCom[i] = (byte)(Funzioni.CalcolaChKsum(msgCom,
                                                                                            ((Protocollo)strum.ProtCom[j]).ChkSumDomanda[0],
                                                                                            ((Protocollo)strum.ProtCom[j]).ChkSumDomanda[1], false, 0, false));
                                }
                                else
                                                    // ChecksumSempliceComplemento
                                                    if (((ElementoProtocollo)((Protocollo)strum.ProtCom[j]).Domanda[i]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
                                {
                                    // D is the complemented form of the S checksum. Both cover the
                                    // byte range given by ChkSumDomanda[0] and ChkSumDomanda[1] of
                                    // this protocol.
                                    msgCom[i] = (byte)(Funzioni.CalcolaChKsum(msgCom,
                                                                                            ((Protocollo)strum.ProtCom[j]).ChkSumDomanda[0],
                                                                                            ((Protocollo)strum.ProtCom[j]).ChkSumDomanda[1], true, 0, false));
                                }

                                // The byte is added to the key after it has been written, so the
                                // key holds the final frame, checksums included.
                                sMsgLog += msgCom[i].ToString() + ".";
                            }
                            // The worker gets everything it needs in one InfoMessaggio, so it does
                            // not read strum or porta again.
                            InfoMessaggio mess = new InfoMessaggio();
                            mess.msgCom = msgCom;
                            mess.protCom = (Protocollo)strum.ProtCom[j];
                            mess.portaCom = porta;
                            mess.descriStrumento = strum.Descri;
                            // T_ATTESA_RISPOSTA in the first row of the node table is multiplied
                            // by 1000 here, and Invia multiplies it by 1000 again before
                            // SendBuffer, so a stored 2 becomes 2,000,000. dtNodo must be loaded
                            // before this path runs.
                            mess.waitTime = ((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000;
                            mess.sIdMessaggio = sMsgLog;

                            Thread t = new Thread(new ParameterizedThreadStart(InviaMessaggio));
                            // The event is reset before the worker is started just below, and each
                            // frame is confirmed before the next protocol entry is built.
                            t.Name = "ONE_SHOT_MSG";
                            if (_sendOneMsgEvent == null)
                                _sendOneMsgEvent = new ManualResetEvent(false);
                            _sendOneMsgEvent.Reset();
                            t.Start(new object[1] { mess });
                            // Imposta waits until InviaMessaggio sets _sendOneMsgEvent, which it
                            // does whether or not the bus was claimed.
                            _sendOneMsgEvent.WaitOne();
                            // The frame counts as sent only if the worker recorded its sMsgLog
                            // key; the key is removed at once, so an identical frame sent later
                            // has to succeed again.
                            if (_sendOneMsgResult.Contains(sMsgLog))
                            {
                                ret = 0;
                                _sendOneMsgResult.Remove(sMsgLog);
                            }
                            else
                                ret = -1;
                        }
                    }

                    // The settings are saved only after all messages for the instrument are
                    // confirmed, and every row saved in one call gets the same timestamp.
                    if (ret == 0)
                    {
                        // Salvataggio nel database dell'impostazione
                        DateTime dCorrente = DateTime.Now;
                        string filter;
                        // Only rows of TIPO P that are marked as settings, marked to be saved and
                        // have TOSTRUM N are saved, limited to this device when the table holds
                        // several devices.
                        if (dtDettagli.Columns.Contains("IDDISPOSITIVO"))
                            filter = "TIPO = 'P' AND IMPOSTAZIONI = 'S' AND SALVA = 'S' AND TOSTRUM = 'N' AND IDDISPOSITIVO = '" + idDisp.ToString() + "'";
                        else
                            filter = "TIPO = 'P' AND IMPOSTAZIONI = 'S' AND SALVA = 'S' AND TOSTRUM = 'N'";
                        DataView dvDett = new DataView(dtDettagli, filter, "", DataViewRowState.CurrentRows);
                        foreach (DataRowView row in dvDett)
                        {
                            // VALORE may be read as a Double and IMPOSTAZIONE as a Single, so a
                            // current value is compared as a Single.
                            if (!object.Equals(row["VALORE"] == DBNull.Value ? row["VALORE"] : Convert.ToSingle(row["VALORE"]), row["IMPOSTAZIONE"]))
                            {
                                // The cast unboxes the cell directly, so IMPOSTAZIONE must be
                                // stored as a Single in this table.
                                float val = (float)row["IMPOSTAZIONE"];
                                string msg = string.Empty;
                                bool aggResult = false;
                                // val is passed by reference, so the static limits below use the
                                // value AggiornaVariabile leaves in it, and they are updated only
                                // when aggResult reports success.
                                _dispositivi.AggiornaVariabile(strum.idDispositivo, new Guid(row["IDVAR"].ToString()), ref val, true, true, dCorrente, ref msg, ref aggResult);
                                if (aggResult)
                                {
                                    // The static limits are updated twice with the same value,
                                    // once with true and once with false.
                                    _dispositivi.AggiornaLimitiStatici(strum.idDispositivo, new Guid(row["ID"].ToString()), true, val);
                                    _dispositivi.AggiornaLimitiStatici(strum.idDispositivo, new Guid(row["ID"].ToString()), false, val);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                // An exception ends the method with ret set to -1 and is reported with its source,
                // stack trace and inner exception.
                ret = -1;
                OnShowMessage("Strumenti.Imposta: " + e2.Message + " - " + e2.Source.ToString() + " - " + e2.StackTrace + " " + e2.InnerException, false);
            }

            return ret;
        }
        #endregion

        #endregion
        /// <summary>
        /// Waits for the bus to become free and then claims it for sChiamante. It checks every 10
        /// ms and gives up after 1500 checks in which the bus was busy.
        /// </summary>
        private bool handSemBus(string sChiamante)
        {
            bool bOut = false;
            bool bLib = false;
            int nTentativi = 0;

            while (!bLib && !bOut)
            {
                AutoResetEvent evento = new AutoResetEvent(false);
                TimeSpan t = new TimeSpan(0, 0, 0, 0, 10);
                // A new AutoResetEvent that nothing ever sets acts as a 10 ms sleep.
                evento.WaitOne(t, false);
                // When the bus looks free but another thread claims it first, LiberaBus returns
                // false and the attempt count does not grow, so the loop goes on.
                if (_busLibero[0])
                    bLib = LiberaBus(false, sChiamante);
                else
                {
                    nTentativi++;
                    // 1500 checks at 10 ms each gives the 15 s limit.
                    bOut = nTentativi > 1500; // max 15 seconds
                }
            }
            if (!bLib)
            {
                // _sBusLibero names the current holder, so the message shows which caller is
                // blocking the bus.
                OnShowMessage("I can't synchronize '" + sChiamante + "', '" + _sBusLibero + "' thread block all bus activities!", false);
            }

            return bLib;

        }
        /// <summary>
        /// bVal false asks to claim the bus and succeeds only when _busLibero[0] is true (free),
        /// recording the caller. bVal true releases it and always succeeds, clearing the holder.
        /// </summary>
        private bool LiberaBus(bool bVal, string sChiamante)
        {
            bool bRes = false;
            // The one-element array serves both as the flag holder and as the lock object, so
            // checking and setting the flag happen as one step.
            lock (_busLibero)
            {
                // A claim on a bus that is already held returns false and leaves the current
                // holder as it is.
                if ((!bVal) && _busLibero[0])
                {
                    _sBusLibero = sChiamante;
                    _busLibero[0] = bVal;
                    bRes = true;
                }
                else
                {
                    if (bVal)
                    {
                        _sBusLibero = string.Empty;
                        _busLibero[0] = bVal;
                        bRes = true;
                    }
                    else
                        bRes = false;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Worker thread for one Modbus message. It claims the bus, waiting if needed, writes on
        /// the serial or TCP/IP Modbus port, records success under IdMessaggio and always sets
        /// _sendOneMsgEvent so Imposta can go on.
        /// </summary>
        private void InviaMessaggioModBus(object msgDaInviare)
        {
            bool bSyncBus = false;
            // The first attempt to claim does not wait; only when the bus is held does handSemBus
            // poll for up to 15 s.
            bSyncBus = LiberaBus(false, "InviaMessaggioMB");
            if (!bSyncBus)
                bSyncBus = handSemBus("InviaMessaggioMB");
            if (bSyncBus)
                try
                {
                    ModBusMSG MBmsg = (ModBusMSG)((object[])msgDaInviare)[0];

                    // A function code of 0 is treated as 6, the single-register write.
                    if (MBmsg.FunctionCode == 0)
                        MBmsg.FunctionCode = 6;
                    // Any leftover entry for this id is removed first, so only a success in this
                    // call can mark the message as sent.
                    if (_sendOneMsgResult.Contains(MBmsg.IdMessaggio))
                        _sendOneMsgResult.Remove(MBmsg.IdMessaggio);
                    bool bRes = false;
                    byte bErrCode = 0;
                    if (MBmsg.porta_modbus != null)
                    {
                        // Function 5 and function 6 send Value[0] only, while function 16 sends
                        // NrRegisters registers from Value.
                        if ((MBmsg.FunctionCode == 5))
                        {
                            bRes = MBmsg.porta_modbus.SendF5(MBmsg.Address, MBmsg.StartRegister,
                                MBmsg.Value[0], ref bErrCode);
                        }
                        else if ((MBmsg.FunctionCode == 16))
                        {
                            bRes = MBmsg.porta_modbus.SendF16(MBmsg.Address, MBmsg.StartRegister,
                                MBmsg.NrRegisters, MBmsg.Value, ref bErrCode);
                        }
                        else
                        {
                            bRes = MBmsg.porta_modbus.SendF6(MBmsg.Address, MBmsg.StartRegister,
                                MBmsg.Value[0], ref bErrCode);
                        }
                    }
                    else if (MBmsg.porta_modbustcpip != null)
                    {
                        // Over TCP/IP every function code goes through WriteSingleFromRemote with
                        // Value[0].
                        bRes = MBmsg.porta_modbustcpip.WriteSingleFromRemote(MBmsg.Address,
                            MBmsg.FunctionCode, MBmsg.StartRegister, MBmsg.Value[0], ref bErrCode);
                    }

                    if (!bRes)
                    {
                        OnShowMessage("SendError ModBus Function " + MBmsg.FunctionCode + ", address: " +
                            MBmsg.Address + ", reg " + MBmsg.StartRegister + ", Error Code: " + bErrCode, true);
                    }
                    else
                        _sendOneMsgResult.Add(MBmsg.IdMessaggio, true);
                }
                catch (Exception) { }
                finally
                {
                    // The bus is released in finally, so it is freed even when the send throws;
                    // the exception itself is dropped and the message counts as failed.
                    LiberaBus(true, string.Empty);
                }
            // The event is set even when the bus was never claimed, so Imposta finds no entry and
            // returns -1.
            _sendOneMsgEvent.Set();

        }

        /// <summary>
        /// Worker thread for one serial frame. It claims the bus, sends and verifies through Invia,
        /// records success under sIdMessaggio and always sets _sendOneMsgEvent.
        /// </summary>
        private void InviaMessaggio(object msgDaInviare)
        {
            bool bSyncBus = false;
            // The bus is not released here, because Invia releases it when it finishes.
            bSyncBus = LiberaBus(false, "InviaMessaggio");
            if (!bSyncBus)
                bSyncBus = handSemBus("InviaMessaggio");
            if (bSyncBus)
            {
                InfoMessaggio mess = (InfoMessaggio)((object[])msgDaInviare)[0];
                // Removing a leftover entry with the same key keeps an earlier success from being
                // taken as this one.
                if (_sendOneMsgResult.Contains(mess.sIdMessaggio))
                    _sendOneMsgResult.Remove(mess.sIdMessaggio);

                ArrayList msgReturn = new ArrayList();

                // bAllarme is false, so a valid reply does not change _bEccitato.
                if (!(Invia(mess.msgCom, mess.protCom, mess.portaCom,
                    mess.descriStrumento, mess.waitTime,
                    false, ref msgReturn)))
                {
                    OnShowMessage("SendError2," + mess.descriStrumento, true);
                }
                else
                {
                    // For protocols whose Tipo is neither empty nor C, the reply copy is stored
                    // under the fixed key RETURNMSG next to the success flag, replacing an earlier one.
                    if (mess.protCom.Tipo != string.Empty)
                        if (mess.protCom.Tipo != "C")
                        {
                            _sendOneMsgResult["RETURNMSG"] = msgReturn;
                        }
                    _sendOneMsgResult.Add(mess.sIdMessaggio, true);
                }
            }

            // Set in every case, so the thread blocked in Imposta always wakes.
            _sendOneMsgEvent.Set();
        }

        /// <summary>
        /// Sends an alarm-relay frame. Mandatory frames are repeated until one is confirmed, while
        /// other frames are sent only when the relay state has to change.
        /// </summary>
        private void InviaMessaggioTWMA(object msgDaInviare)
        {

            bool bSyncBus = false;
            bSyncBus = LiberaBus(false, "Invia TWMA");
            if (!bSyncBus)
                bSyncBus = handSemBus("Invia TWMA");
            if (bSyncBus)
            {
                InfoMessaggio mess = (InfoMessaggio)((object[])msgDaInviare)[0];
                // A mandatory frame ignores the current relay state and is sent anyway.
                if (mess.Obbligato)
                {
                    int i;
                    ArrayList msgReturn = new ArrayList();
                    // The i < 3 test runs before Invia, so at most three calls are made, and the
                    // bus is claimed again before each retry because Invia releases it.
                    for (i = 0; i < TENTATIVI && !(Invia(mess.msgCom, mess.protCom, mess.portaCom,
                        mess.descriStrumento, mess.waitTime,
                        true, ref msgReturn)); i++)
                    {
                        if (i < 2 && !LiberaBus(false, "Invia TWMA") && !handSemBus("Invia TWMA"))
                        {
                            i = TENTATIVI;
                            break;
                        }
                    }
                    // i reaches 3 only when the three attempts fail or the bus cannot be claimed
                    // again, and the method then returns after reporting that the relay did not switch.
                    if (i >= TENTATIVI)
                    {
                        OnShowMessage("RelèNonCommutato", true);
                        return;
                    }
                }
                else
                {
                    // A frame is sent only when _bEccitato differs from ValoreAllarme. Invia with
                    // bAllarme true toggles _bEccitato on a valid reply. When no frame is sent,
                    // the bus is released here because Invia does not run.
                    if (((_bEccitato == true) && (mess.ValoreAllarme == false)) ||
                        ((_bEccitato == false) && (mess.ValoreAllarme == true)))
                    {
                        ArrayList msgReturn = new ArrayList();
                        Invia(mess.msgCom, mess.protCom, mess.portaCom,
                            mess.descriStrumento, mess.waitTime,
                            true, ref msgReturn);
                    }
                    else
                        LiberaBus(true, string.Empty);
                }
            }
            else
                OnShowState("Msg TWMA non inviato", true);
        }
        /// <summary>
        /// Sends msgCom and waits for a reply, allowing three tries in all, and returns whether a
        /// reply passed every check. Timeouts and invalid replies use the same try counter, and the
        /// bus is released when it finishes.
        /// </summary>
        private bool Invia(byte[] msgCom, Protocollo protCom, Porta portaCom,
            string descriStrumento, int waitTime, bool bAllarme, ref ArrayList msgReturn)
        {
            bool bRet = true;
            try
            {
                int tentativiErrTimeout = 0;

                bool bRispOk = false;
                // A try ends either with a timeout or with a reply that is checked, and any
                // failure adds one to tentativiErrTimeout.
                while ((tentativiErrTimeout < TENTATIVI) && !bRispOk)
                {
                    // Without the reply event there is nothing to wait on, so the loop ends and
                    // the method returns false after releasing the bus.
                    if (_attesaRisposta == null) break;
                    // Any earlier timeout thread is reset and the flag, the receive buffer and the
                    // event are cleared before sending, so a late signal from an earlier try is
                    // not counted.
                    ThreadUtilities.ResettaThread(_timeoutSendMsgThread, _timeoutSendMsgSincroThread);
                    _bErrTimeout = false;
                    _ReceiveBuffer.Clear();
                    _attesaRisposta.Reset();
                    if (_bDeepLog)
                    {
                        LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                        string nMSg = "          MSG:";
                        for (int i = 0; i < msgCom.Length; i++)
                            nMSg += " " + msgCom[i];
                        LogFile.Log(nMSg, _nomeFileLog);
                        LogFile.Log("     >> ", _nomeFileLog);
                    }

                    // The try number is shown counting from 0.
                    OnShowState("Invio comando a " + descriStrumento + " (tentativo n° " + tentativiErrTimeout + " )", true);
                    // The expected reply length is passed with the frame, and waitTime is
                    // multiplied by 1000 once more.
                    portaCom.porta.SendBuffer(msgCom, protCom.LenRisposta, waitTime * 1000);

                    //attendo richiamando il processo di attesa
                    //inizio il conteggio del timeout di ricezione
                    ThreadUtilities.AvviaThread(ref _timeoutSendMsgThread, _timeoutSendMsgSincroThread,
                        new ParameterizedThreadStart(TimeOut), "STR_TIMEOUT_INVIA", ThreadPriority.Normal);
                    // Blocks until _attesaRisposta is signalled; if _bErrTimeout is true when it
                    // wakes, the try counts as a timeout.
                    _attesaRisposta.WaitOne();
                    #region Invio ok
                    // A timeout only adds to the counter; the loop then sends the same frame
                    // again.
                    if (_bErrTimeout == true)
                    {
                        tentativiErrTimeout++;
                        OnShowState("RITENTO: invio comandi a " + descriStrumento, true);
                    }
                    else
                    {
                        ThreadUtilities.ResettaThread(_timeoutSendMsgThread, _timeoutSendMsgSincroThread);
                        OnShowState("", true);

                        // A reply whose byte count differs from LenRisposta is rejected without
                        // any further check.
                        if (_ReceiveBuffer.Count == protCom.LenRisposta)
                        {
                            //ControlloPreliminare
                            bool valida = true;
                            // CodiceComando is hexadecimal text, so "1F" must match a received
                            // byte of 31 at PosCodComando.
                            int valAtteso = int.Parse(protCom.CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                            int valRicevuto = int.Parse(_ReceiveBuffer[protCom.PosCodComando].ToString());
                            valida = valAtteso == valRicevuto;
                            //*Controllo sul tipo dispositivo (caso di TWM3)
                            if (valida && (protCom.PosCodTipoApparecchiatura != -1))
                            {
                                // The device-type byte is checked only when the protocol sets a
                                // position for it and TipoApparecchiatura is above 0; otherwise
                                // this check passes.
                                valAtteso = protCom.TipoApparecchiatura;
                                if (valAtteso > 0)
                                {
                                    valRicevuto = int.Parse(_ReceiveBuffer[protCom.PosCodTipoApparecchiatura].ToString());
                                    valida = valAtteso == valRicevuto;
                                }
                                else
                                    valida = true;
                            }
                            if (valida)
                            {
                                int recIndirizzo = -1;
                                int sentIndirizzo = -1;
                                //Se il protocollo utizza il campo indirizzo normalmente
                                if (protCom.PosIndirizzo_TWM == -1)
                                {
                                    // With one address field, the reply byte at PosIndirizzo is
                                    // compared with the byte sent at the same position.
                                    recIndirizzo = int.Parse(_ReceiveBuffer[protCom.PosIndirizzo].ToString());
                                    // When the reply's command byte is 169, the sent address is
                                    // read one position earlier, at PosIndirizzo - 1.
                                    if (int.Parse(_ReceiveBuffer[protCom.PosCodComando].ToString()) == 169)//Particolarità per TWM3
                                        sentIndirizzo = int.Parse(msgCom[protCom.PosIndirizzo - 1].ToString());
                                    else
                                        sentIndirizzo = int.Parse(msgCom[protCom.PosIndirizzo].ToString());
                                }
                                else
                                {//Se invece il protocollo verifica l'indirizzo dello strumento in I E XII come due campi separati
                                    // With two address fields, the two bytes are read as ASCII
                                    // digits and parsed as a number, so bytes 48 and 55 give "07"
                                    // and then 7, for both the reply and the sent frame.
                                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                                    byte[] indBytes = new byte[2];
                                    indBytes[0] = byte.Parse(_ReceiveBuffer[protCom.PosIndirizzo].ToString());
                                    indBytes[1] = byte.Parse(_ReceiveBuffer[protCom.PosIndirizzo_TWM].ToString());
                                    recIndirizzo = int.Parse(ascii.GetString(indBytes));
                                    indBytes[0] = byte.Parse(msgCom[protCom.PosIndirizzo].ToString());
                                    indBytes[1] = byte.Parse(msgCom[protCom.PosIndirizzo_TWM].ToString());
                                    sentIndirizzo = int.Parse(ascii.GetString(indBytes));
                                }
                                // An address mismatch makes the reply invalid and costs one try.
                                valida = sentIndirizzo == recIndirizzo;
                            }
                            //*Instituzione del primo controllo su Chk circa il pacchetto in sola lettura
                            if (valida)
                            {
                                // A result of -1 from CalcolaChKsum means the computed checksum
                                // matches the byte at PosChkSumRisposta, and a position of 0 or
                                // less turns this check off.
                                if (protCom.PosChkSumRisposta > 0)
                                    valida = Funzioni.CalcolaChKsum(_ReceiveBuffer, protCom.ChkSumRisposta[0],
                                        protCom.ChkSumRisposta[1], false,
                                        int.Parse(_ReceiveBuffer[protCom.PosChkSumRisposta].ToString()), true) == -1;
                                // The complemented checksum uses the same range, ChkSumRisposta[0]
                                // to ChkSumRisposta[1], and is compared with the byte at
                                // PosChkSumCompRisposta.
                                if (valida)
                                    if (protCom.PosChkSumCompRisposta > 0)
                                        valida = Funzioni.CalcolaChKsum(_ReceiveBuffer, protCom.ChkSumRisposta[0], protCom.ChkSumRisposta[1], true,
                                            int.Parse(_ReceiveBuffer[protCom.PosChkSumCompRisposta].ToString()), true) == -1;
                            }

                            if (valida)
                            {
                                //è corretto
                                bRispOk = true;
                                // For protocols other than C, msgReturn is replaced by a copy of
                                // the receive buffer, so later changes to _ReceiveBuffer do not
                                // reach the caller.
                                if (protCom.Tipo != "C")
                                {
                                    msgReturn.Clear();
                                    msgReturn = (ArrayList)_ReceiveBuffer.Clone();
                                }
                                // Each valid reply to an alarm frame toggles the relay state that
                                // InviaMessaggioTWMA compares against.
                                if (bAllarme)
                                    _bEccitato = !_bEccitato;
                            }
                            else
                                //non è corretto ritento
                                tentativiErrTimeout++;
                        }
                        else
                            // se il tipo di lunghezza non coincide ritento
                            tentativiErrTimeout++;
                    }

                    #endregion
                }

                // The timeout flag is cleared so the next send starts clean.
                bRet = bRispOk;
                _bErrTimeout = false;
            }
            catch (Exception e)
            {
                OnShowMessage("Strumenti.Invia: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace
                    + " " + e.InnerException, false);
                // A send or a check that threw confirmed nothing.
                bRet = false;
            }
            // The bus is released here, so callers of Invia do not release it themselves.
            LiberaBus(true, string.Empty);
            return bRet;
        }
        /// <summary>
        /// Searches the node's ports in order and returns the first instrument whose idDispositivo
        /// equals idStrum. A port is skipped when the link object it uses exists but is not Online.
        /// porta is set only on a match.
        /// </summary>
        private Strumento IsMyStrum(Guid idStrum, ref Porta porta)
        {
            Strumento str = null;
            bool found = false;
            #region controllo su porte
            for (int i = 0; ((i < _infoNodo.Porte.Count) && (!found)); i++)
            {
                // These tests let through a port when its TCP/IP link, Modbus serial link and
                // plain serial link are each missing or Online, wherever that link applies.
                if (!(((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP) ||
                    (((Porta)_infoNodo.Porte[i]).porta_modbustcpip == null) ||
                    (((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Online))
                {//ModbusTCPIP escluse porte offline
                    if ((((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP) ||
                        (((Porta)_infoNodo.Porte[i]).porta_modbustcpip == null) ||
                        (((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Online))
                    {
                        if (!(((Porta)_infoNodo.Porte[i]).bIsModBus) ||
                            (((Porta)_infoNodo.Porte[i]).porta_modbus == null) ||
                            (((Porta)_infoNodo.Porte[i]).porta_modbus.Online))
                        {//ModBus seriale escluse porte in errore
                            if ((((Porta)_infoNodo.Porte[i]).bIsModBus) ||
                                (((Porta)_infoNodo.Porte[i]).porta == null) ||
                                (((Porta)_infoNodo.Porte[i]).porta.Online))
                            {
                                #region controllo su strumenti presenti
                                // Both loops stop on the first match, so when an id appears on two
                                // usable ports, the earlier port wins.
                                for (int k = 0; ((k < ((Porta)_infoNodo.Porte[i]).strumenti.Count) && (!found)); k++)
                                {//scorro per tutti gli strumenti
                                    found = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]).idDispositivo == idStrum;
                                    if (found)
                                    {
                                        porta = (Porta)_infoNodo.Porte[i];
                                        str = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]);
                                    }

                                } //scorro per tutti gli strumenti
                                #endregion
                            }
                        }//ModBus seriale escluse porte in errore 
                    }
                }//ModbusTCPIP escluse porte offline
            }
            #endregion
            return str;
        }
        /// <summary>
        /// Starts a new, empty node description for idNodo. dtNodo and TWMA_Allarme stay null until
        /// loaded, and Imposta's serial path reads dtNodo.
        /// </summary>
        private void IniNodo(Guid idNodo)
        {
            _infoNodo = new Nodo();
            _infoNodo.IDNodo = idNodo;
            _infoNodo.dtNodo = null;
            _infoNodo.TWMA_Allarme = null;
        }
        /// <summary>
        /// The device table uses the connection string and is tied to the node, while the node log
        /// table gets a new DBConnection built from the same string.
        /// </summary>
        private void IniDataTables(Guid idNodo)
        {
            _dispositivi = new DBLibrary.Dati.dtDispositivo(_sConn);
            _dispositivi.IDNodo = idNodo;
            DBLibrary.Connessione.DBConnection conn = new DBLibrary.Connessione.DBConnection(_sConn);
            _logNodo = new DBLibrary.Dati.dtNodoLog(conn);
        }
        /// <summary>
        /// Returns the index of the first port whose name, or whose non-empty TCP/IP port id,
        /// equals sPorta, or -1 when none does.
        /// </summary>
        private int FindPorta(string sPorta)
        {
            int nRet = -1;
            int i = 0;
            bool bCont = true;

            for (i = 0; (i < _infoNodo.Porte.Count) && bCont; i++)
            {
                // A port matches by name or by TCP/IP id, so the same lookup finds serial and
                // TCP/IP ports.
                if ((((Porta)_infoNodo.Porte[i]).sNome.CompareTo(sPorta) == 0) || ((!string.IsNullOrEmpty(((Porta)_infoNodo.Porte[i]).idPortaTCPIP)) &&
                    (((Porta)_infoNodo.Porte[i]).idPortaTCPIP.CompareTo(sPorta) == 0)))
                {
                    nRet = i;
                    bCont = false;
                }
            }

            return nRet;
        }
    }
}
