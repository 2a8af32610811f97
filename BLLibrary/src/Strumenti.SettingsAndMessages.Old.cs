/*
 * Sends setting values to field instruments and serialises access to a shared communication bus.
 * Imposta finds the instrument and its port, then turns the rows of a settings table into Modbus
 * messages or into byte frames built from the instrument's protocol templates. Each message goes
 * to a one-shot worker thread (InviaMessaggioModBus or InviaMessaggio), and Imposta blocks on
 * _sendOneMsgEvent until the worker signals it; success is read from _sendOneMsgResult under the
 * message id. Workers claim the bus through LiberaBus or handSemBus, and Invia does the framed
 * send with retries and reply checks, then releases the bus itself. IsMyStrum, FindPorta, IniNodo
 * and IniDataTables look up or prepare the shared node state the senders read.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Threading;
using GarlaVio.IO.Port;
using GarlaVio.Wt.Secure;
using COMLibrary.wtModBus;
using COMLibrary.CommBaseClass;

namespace BLLibrary
{
    /// <summary>
    /// Summary description for Strumenti.
    /// </summary>
    public partial class Strumenti
    {
        #region metodi privati

        /// <summary>
        /// Sends the settings in dtDettagli to the instrument idDisp and saves changed parametric
        /// values that are not sent to the instrument; returns 0 on success and -1 once any message
        /// fails or an exception occurs.
        /// </summary>
        private int Imposta(Guid idDisp, DataTable dtDettagli)
        {
            // Stays 0 when IsMyStrum finds no matching online instrument, so an unknown device is
            // not reported as a failure.
            int ret = 0;
            StringBuilder mymsg;
            byte[] msgcom;
            Porta porta;
            Strumento strcom;
            int i, j, k;
            string msg;
            string filtro;
            string sValore;
            double dVal;
            ArrayList modbusMsgs;            
            string msgerr;
            double somma;
            ElementoProtocollo el;
            int a;
            DBLibrary.Dati.dtComando dtComando;
            bool IDDISPOSITIVOPresente;
            try
            {
                porta = new Porta();
                // On a match the placeholder Porta is replaced by the port that holds the
                // instrument; on no match it is left as is and strcom is null.
                strcom = IsMyStrum( idDisp, ref porta );
                if( strcom != null )
                {
                    if( porta.bIsModBus )
                    {
                        modbusMsgs = new ArrayList();
                        msgerr = "";
                        if( CrateModBusMessages( strcom, porta, dtDettagli, ref modbusMsgs, ref msgerr ) )
                        {
                            // Messages are sent one after another, and the loop stops at the first
                            // failure because it requires ret to still be 0.
                            for( i = 0; i < modbusMsgs.Count && ret == 0; i++ )
                            {
                                // The event is created lazily and reset before each worker starts,
                                // so WaitOne waits for this worker's Set and not for an earlier
                                // one.
                                if(_sendOneMsgEvent == null){
                                    _sendOneMsgEvent = new ManualResetEvent(false);
                                }
                                _sendOneMsgEvent.Reset();
                                ParameterizedThreadStart generaMessaggio = new ParameterizedThreadStart( InviaMessaggioModBus );
                                Thread threadGeneraMessaggio = new Thread( generaMessaggio );
                                threadGeneraMessaggio.Name = "ONE_SHOT_MSG";
                                threadGeneraMessaggio.Start( new object[] { modbusMsgs[i] } );
                                // Blocks the calling thread until the worker finishes; the worker
                                // calls Set on every path, including when it cannot get the bus.
                                _sendOneMsgEvent.WaitOne();

                                // The worker adds the id only after a successful send. Removing it
                                // here lets the same id be used again later.
                                if (_sendOneMsgResult.Contains(((ModBusMSG)modbusMsgs[i]).IdMessaggio))
                                {
                                    ret = 0;
                                    _sendOneMsgResult.Remove(((ModBusMSG)modbusMsgs[i]).IdMessaggio);                                    
                                }
                                else
                                {
                                    ret = -1;
                                }
                            }
                        }
                        else
                        {
                            if( errorMessageCallback != null )
                                errorMessageCallback(msgerr, false );
                            ret = -1;
                        }
                    }
                    else
                    {
                        // When the table has an IDDISPOSITIVO column, row filters below also match
                        // on this device, so one table can hold rows for several devices.
                        IDDISPOSITIVOPresente = dtDettagli.Columns.Contains("IDDISPOSITIVO");
                        // Builds and sends one frame per protocol entry of the instrument, and
                        // stops after the first frame that fails.
                        for( j = 0; j < strcom.ProtCom.Count && ret == 0; j++ )
                        {
                            // One byte per element of the Domanda template. Each element's cTipo
                            // decides how its byte is filled, and an unrecognised type leaves the
                            // byte at 0.
                            msgcom = new byte[((Protocollo)strcom.ProtCom[j]).Domanda.Count];
                            mymsg = new StringBuilder();
                            // The message id starts with the port name. The decimal value of each
                            // byte is appended after it is filled.
                            mymsg.Append(porta.sNome);
                            for( k = 0; k < ((Protocollo) strcom.ProtCom[j]).Domanda.Count; k++ )
                            {
                                // Types C, H, E and L are fixed bytes written in hex in the
                                // template and converted by Funzioni.HexToDec.
                                if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('C'.ToString()) == 0
                                    || ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('H'.ToString()) == 0
                                    || ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('E'.ToString()) == 0
                                    || ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('L'.ToString()) == 0)
                                {
                                    msgcom[k] = (byte)Funzioni.HexToDec(((ElementoProtocollo)((Protocollo)strcom.ProtCom[j]).Domanda[k]).sbyteVal);
                                }
                                else if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('I'.ToString()) == 0)
                                {
                                    // The instrument address goes in as a single byte; byte.Parse
                                    // throws for an address outside 0–255, and the outer catch
                                    // then turns that into -1.
                                    msgcom[k] = byte.Parse(strcom.Indirizzo.ToString());
                                }
                                else if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('P'.ToString()) == 0)
                                {
                                    // Type P packs a weighted sum of setting values into one byte:
                                    // each addendo adds dCoeff × (IMPOSTAZIONE + VAL_OFFSET) from
                                    // its matching row.
                                    somma = 0;
                                    el = (ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k];
                                    for( a = 0; a < el.addendi.Count; a++ )
                                    {
                                        // Row filter on the addendo's variable id, prefixed with
                                        // the device id when the column exists.
                                        msg = ( IDDISPOSITIVOPresente ? "IDDISPOSITIVO = '" + idDisp.ToString() + "' AND " : "" ) + "IDVAR = '" + ((Addendo) el.addendi[a]).IDVar.ToString() + "'";
                                        DataView dv = new DataView(dtDettagli, msg, "", DataViewRowState.CurrentRows);
                                        // Only an exact single match is used. When two or more
                                        // rows match, that addendo adds nothing to the sum.
                                        if( dv.Count == 1 )
                                        {
                                            dVal = dv[0]["IMPOSTAZIONE"] != DBNull.Value ? double.Parse(dv[0]["IMPOSTAZIONE"].ToString()) : 0;
                                            if( dVal < 0 )
                                                if( dv[0]["TIPO"].ToString() == "I" || dv[0]["TIPO"].ToString() == "O") 
                                                    dVal = -1.0 * dVal;
                                            sValore = dv[0]["VAL_OFFSET"] != DBNull.Value ? dv[0]["VAL_OFFSET"].ToString() : "0";  
                                            // Example: dCoeff 10, IMPOSTAZIONE 27.5, VAL_OFFSET
                                            // null (treated as "0") gives 10 × 27.5 = 275 added to
                                            // somma.
                                            somma += ((Addendo)el.addendi[a]).dCoeff * ( dVal + double.Parse   (sValore));
                                        }
                                        else if( dv.Count == 0 )
                                        {
                                            // When no row matches, the addendo's variable is taken
                                            // as a constant from the database through
                                            // dtComando.Costante, scaled by dCoeff.
                                            dtComando = new DBLibrary.Dati.dtComando(_dbConn);
                                            somma += ((Addendo)el.addendi[a]).dCoeff * (double) dtComando.Costante( ((Addendo)el.addendi[a]).IDVar );
                                        }
                                    }
                                    // Values above 255 wrap modulo 256 before truncation: 275
                                    // becomes 19. A negative sum is not wrapped, and byte.Parse
                                    // then throws.
                                    if( somma > 255 )
                                        somma = somma % 256;
                                    somma = (int) decimal.Truncate( Convert.ToDecimal( somma ) );
                                    // The truncated value is written through its string form, so
                                    // it must be a whole number from 0 to 255 at this point.
                                    msgcom[k] = byte.Parse(somma.ToString());
                                }
                                else if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('R'.ToString()) == 0)
                                {
                                    // Type R builds a bit mask: each addendo adds its dCoeff when
                                    // its value is non-zero. For example, coefficients 1, 2 and 4
                                    // with values on, off and on give 5.
                                    somma = 0;
                                    el = (ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k];
                                    for( a = 0; a < el.addendi.Count; a++ )
                                    {
                                        msg = (IDDISPOSITIVOPresente ? "IDDISPOSITIVO = '" + idDisp.ToString() + "' AND " : "") + "IDVAR = '" + ((Addendo) el.addendi[a]).IDVar.ToString() + "'";
                                        DataView dv = new DataView( dtDettagli, msg, "", DataViewRowState.CurrentRows );
                                        if( dv.Count == 1 )
                                        {
                                            dVal = 0;
                                            // With INVERTI null or false the bit comes from
                                            // IMPOSTAZIONE alone. A null IMPOSTAZIONE counts as 0.
                                            if( dv[0]["INVERTI"] == DBNull.Value )
                                                dVal = dv[0]["IMPOSTAZIONE"] != DBNull.Value ? double.Parse(dv[0]["IMPOSTAZIONE"].ToString()) : 0;
                                            else if( (bool) dv[0]["INVERTI"] )
                                            {
                                                // With INVERTI true the bit is 1 exactly when one,
                                                // but not both, of VALORE and IMPOSTAZIONE equals
                                                // ±1. For example, VALORE 1 and IMPOSTAZIONE 0 give
                                                // 1, and VALORE 1 and IMPOSTAZIONE -1 give 0.
                                                if(int.Parse(dv[0]["VALORE"].ToString()) == -1 || int.Parse(dv[0]["VALORE"].ToString()) == 1)
                                                    dVal = (int.Parse(dv[0]["IMPOSTAZIONE"].ToString()) == -1 || int.Parse(dv[0]["IMPOSTAZIONE"].ToString()) == 1 ? 0 : 1);
                                                else
                                                    dVal =
                                                        (int.Parse(dv[0]["IMPOSTAZIONE"].ToString()) == -1 ||
                                                         int.Parse(dv[0]["IMPOSTAZIONE"].ToString()) == 1)
                                                            ? 1
                                                            : 0;
                                            }
                                            else
                                                dVal = dv[0]["IMPOSTAZIONE"] != DBNull.Value ? double.Parse(dv[0]["IMPOSTAZIONE"].ToString()) : 0;

                                            // Only whether dVal is zero matters here, so any
                                            // non-zero setting adds the full coefficient.
                                            somma = somma + ((Addendo)el.addendi[a]).dCoeff * ((dVal==0) ? 0 : 1);
                                        }
                                        else if( dv.Count == 0 )
                                        {
                                            dtComando = new DBLibrary.Dati.dtComando( _dbConn );
                                            somma = somma + ((Addendo) el.addendi[a]).dCoeff * (double) dtComando.Costante( ((Addendo) el.addendi[a]).IDVar );
                                        }
                                    }
                                    // A mask outside 0–255 is not written; that byte stays 0 and
                                    // an error is reported, but the frame is still built and sent.
                                    if( somma >= 0 && somma < 256 )
                                        msgcom[k] = byte.Parse(somma.ToString());
                                    else
                                    {
                                        // With deep logging on, the device details and the bad
                                        // value go to the log file, and the callback gets the
                                        // short "MaskError" text instead of the full message.
                                        if( _bDeepLog )
                                        {
                                            LogFile.Log("******************************", _nomeFileLog);
                                            LogFile.Log("ERRORE MASCHERA: idDisp = '" + idDisp.ToString() + "'", _nomeFileLog );
                                            LogFile.Log("Strumento: " + strcom.Descri, _nomeFileLog);
                                            LogFile.Log("ID: " + strcom.idDispositivo.ToString(), _nomeFileLog);
                                            LogFile.Log("indirizzo: " + strcom.Indirizzo, _nomeFileLog);
                                            LogFile.Log("Valore: " + somma.ToString(), _nomeFileLog);
                                            LogFile.Log("******************************", _nomeFileLog);
                                            if( errorMessageCallback != null )
                                                errorMessageCallback("MaskError", true );
                                        }
                                        else if( errorMessageCallback != null )
                                            errorMessageCallback("ERRORE DI MASCHERA", true );
                                    }
                                }
                                else if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
                                {
                                    // The checksum covers the bytes filled so far. Bytes after
                                    // this element are still 0, so the checksum element must
                                    // follow the bytes it is meant to cover.
                                    msgcom[k] = (byte) Funzioni.CalcolaChKsum(msgcom, ((Protocollo) strcom.ProtCom[j]).ChkSumDomanda[0], ((Protocollo) strcom.ProtCom[j]).ChkSumDomanda[1], false, 0, false );
                                }
                                else if( ((ElementoProtocollo) ((Protocollo) strcom.ProtCom[j]).Domanda[k]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
                                {
                                    // Type D differs from S only in the fourth argument to
                                    // CalcolaChKsum, which is true here.
                                    msgcom[k] = (byte) Funzioni.CalcolaChKsum(msgcom, ((Protocollo) strcom.ProtCom[j]).ChkSumDomanda[0], ((Protocollo) strcom.ProtCom[j]).ChkSumDomanda[1], true, 0, false );
                                }
                                // Example: port "COM1" and bytes 1, 3 and 200 give the id
                                // "COM11.3.200."; the same bytes on the same port give the same
                                // id.
                                mymsg.Append(msgcom[k].ToString()).Append(".");
                            }
                            InfoMessaggio infoMsg = new InfoMessaggio();
                            infoMsg.msgCom = msgcom;
                            infoMsg.protCom = (Protocollo) strcom.ProtCom[j];
                            infoMsg.portaCom = porta;
                            infoMsg.descriStrumento = strcom.Descri;
                            // The wait time is read from the first row of the node table, so
                            // dtNodo must be loaded and non-empty before this path runs. The value
                            // is scaled by 1000 here and again inside Invia.
                            infoMsg.waitTime = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000;
                            infoMsg.sIdMessaggio = mymsg.ToString();
                            
                            // Same one-shot pattern as the Modbus path: reset the shared event,
                            // start the worker, and block until it signals.
                            ParameterizedThreadStart generaMessaggio = new ParameterizedThreadStart( InviaMessaggio );
                            Thread threadGeneraMessaggio = new Thread( generaMessaggio );
                            threadGeneraMessaggio.Name = "ONE_SHOT_MSG";
                            if (_sendOneMsgEvent == null)
                            {
                                _sendOneMsgEvent = new ManualResetEvent(false);
                            }
                            _sendOneMsgEvent.Reset();
                            threadGeneraMessaggio.Start( new object[] { infoMsg } );
                            _sendOneMsgEvent.WaitOne();

                            // The worker adds this id only when Invia accepted the reply. Removing
                            // the key keeps a later frame with identical bytes from being taken as
                            // already sent.
                            if (_sendOneMsgResult.Contains(infoMsg.sIdMessaggio))
                            {
                                ret = 0;
                                _sendOneMsgResult.Remove(infoMsg.sIdMessaggio);
                            }
                            else
                            {
                                ret = -1;
                            }
                        }
                    }
                    // Runs whatever ret is, as long as the instrument was found. All saved rows
                    // share this one timestamp.
                    DateTime dtReg = DateTime.Now; //dtReg per salvataggio Stati alla FINE 
                    //salvataggio finale della variabili parametriche modificate ma non inviate allo strumento
                    if (dtDettagli.Columns.Contains("IDDISPOSITIVO"))
                    {
                        // Only parametric rows marked as settings, to be saved and not sent to the
                        // instrument are selected, narrowed to this device when the column exists.
                        filtro = "TIPO = 'P' AND IMPOSTAZIONI = 'S' AND SALVA = 'S' AND TOSTRUM = 'N' AND IDDISPOSITIVO = '" + idDisp.ToString() + "'";
                    }
                    else
                    {
                        filtro = "TIPO = 'P' AND IMPOSTAZIONI = 'S' AND SALVA = 'S' AND TOSTRUM = 'N'";
                    }
                    DataView dvSalva = new DataView(dtDettagli, filtro, "", DataViewRowState.CurrentRows);
                    foreach (DataRowView row in dvSalva)
                    {
                        // Equals compares the boxed column values, so both the type and the value
                        // must match for a row to count as unchanged.
                        if (!row["VALORE"].Equals(row["IMPOSTAZIONE"]))
                        {
                            // The direct cast needs IMPOSTAZIONE to hold a float. Any other type
                            // throws, and the catch reports it and returns -1.
                            float valVar = (float)row["IMPOSTAZIONE"];
                            string msgEvento = "";
                            bool bBlocco = false;
                            // The change is recorded for the device at dtReg. bBlocco comes back
                            // true when the update also requires the static limits to be
                            // refreshed.
                            _dispositivi.AggiornaVariabile(strcom.idDispositivo, new Guid(row["IDVAR"].ToString()), ref valVar, true, true, dtReg, ref msgEvento, out bBlocco);
                            if (bBlocco == true)
                            {
                                // The limits are keyed by the row's ID column, not IDVAR, and are
                                // updated once with true and once with false for the same value.
                                _dispositivi.AggiornaLimitiStatici(strcom.idDispositivo, new Guid(row["ID"].ToString()), true, valVar);
                                _dispositivi.AggiornaLimitiStatici(strcom.idDispositivo, new Guid(row["ID"].ToString()), false, valVar);
                            }
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                // Any failure in building, sending or saving ends up here. The full exception text
                // goes to the callback, and the method returns -1.
                if( errorMessageCallback != null )
                    errorMessageCallback("Strumenti.Imposta: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                ret = -1;
            }
            return ret;
        }
        
        /// <summary>
        /// Waits for the bus to become free and then claims it for sChiamante; returns false after
        /// about 15 seconds without success.
        /// </summary>
        private bool handSemBus(string sChiamante)
        {
            bool bError = false;
            bool bReady = false;
            int counter = 0;
            while( ! bReady  && ! bError ){
                // The event is never signalled, so WaitOne serves as a 10 ms pause between polls.
                AutoResetEvent ev = new AutoResetEvent(false);
                TimeSpan ts = new TimeSpan(0, 0, 0, 0, 10);
                ev.WaitOne(ts, false);
                // Another thread can claim the bus between this check and LiberaBus. The loop then
                // goes on without raising the counter.
                if (_busLibero[0])
                {
                    bReady = LiberaBus(false, sChiamante );
                }
                else
                {
                    counter++; 
                    // 1500 busy polls × 10 ms gives a limit of about 15 seconds; polls where the
                    // bus looked free but was taken first do not count.
                    bError = (counter > 1500);
                }
            }
            if (!bReady)
            {
                // Names the waiting caller and the current holder kept in _sBusLibero.
                errorMessageCallback("I can't synchronize '" + sChiamante + "', '" + _sBusLibero + "' thread block all bus activities!", false);
            }
            return bReady;
                       
        }

        /// <summary>
        /// Test-and-set on the bus flag _busLibero[0], where true means free. bVal false claims the
        /// bus only if it is free and records sChiamante as holder; bVal true always releases it
        /// and clears the holder.
        /// </summary>
        private bool LiberaBus(bool bVal, string sChiamante)
        {
            bool bret = false;
            // The one-element array is both the flag and the lock object, so checking and setting
            // the flag happen as one step across threads.
            lock (_busLibero)
            {
                // Claim succeeds only if the bus is currently free.
                if (bVal == false && _busLibero[0] == true)
                {
                    _sBusLibero = sChiamante;
                    _busLibero[0] = bVal;
                    bret = true;

                }
                else if (bVal == true)
                {
                    // Release does not check who holds the bus; any caller frees it.
                    _sBusLibero = "";
                    _busLibero[0] = bVal;
                    bret = true;
                }
                else
                {
                   // The bus is held by someone else, so the claim fails without waiting.
                   bret = false;
                }
            }
            return bret;
        }

        /// <summary>
        /// Worker thread body for one Modbus message. It takes the bus, sends the message, releases
        /// the bus in finally, and always sets _sendOneMsgEvent so Imposta can resume.
        /// </summary>
        private void InviaMessaggioModBus(object msgDaInviare)
        {
            bool bret = false;
            bret = LiberaBus(false, "InviaMessaggioMB");
            if (!bret)
                bret = handSemBus("InviaMessaggioMB");
            if (bret)
            {
                try
                {
                    ModBusMSG modbusmsg = (ModBusMSG)((object[])msgDaInviare)[0];

                    // Drops a leftover entry for this id so that the Add after a successful send
                    // does not meet an existing key.
                    if (_sendOneMsgResult.Contains(modbusmsg.IdMessaggio))
                    {
                        _sendOneMsgResult.Remove(modbusmsg.IdMessaggio);
                    }

                    bool bCommOk = true;
                    byte ilocalstatus = 0;

                    // A FORCE_SINGLE_COIL message goes out with SendF5 and every other function
                    // code with SendF6. Both send only Value[0], a single coil or register.
                    if (modbusmsg.FunctionCode == FUNCTION_CODES.FORCE_SINGLE_COIL)
                    {
                        bCommOk = modbusmsg.porta_modbus.SendF5(modbusmsg.Address, modbusmsg.StartRegister, modbusmsg.Value[0], ref ilocalstatus);
                    }
                    else
                    {
                        bCommOk = modbusmsg.porta_modbus.SendF6(modbusmsg.Address, modbusmsg.StartRegister, modbusmsg.Value[0], ref ilocalstatus);
                    }

                    if (!bCommOk)
                    {
                        if (errorMessageCallback != null)
                            errorMessageCallback("SendError ModBus Function " + modbusmsg.FunctionCode.ToString() + ", address: " + modbusmsg.Address + ", reg " + modbusmsg.StartRegister + ", Error Code: " + ilocalstatus, true);
                    }
                    else
                    {
                        // The id entry is the only success signal Imposta reads; failures just
                        // report through the callback.
                        _sendOneMsgResult.Add(modbusmsg.IdMessaggio, true);
                    }
                }
                catch( Exception ex )
                {
                    if (errorMessageCallback != null)
                        errorMessageCallback("Strumenti.InviaMessaggioModBus: " + ex.Message, false);
                }
                finally
                {
                    // Releases the bus even when sending throws.
                    LiberaBus(true, "");
                }                
            }
            // Set is outside the bus branch so the waiting Imposta is released even when the bus
            // was never obtained.
            _sendOneMsgEvent.Set();
        }

        /// <summary>
        /// Worker thread body for one protocol frame. It takes the bus and calls Invia, which
        /// releases the bus itself, then records success under sIdMessaggio and sets
        /// _sendOneMsgEvent.
        /// </summary>
        private void InviaMessaggio(object msgDaInviare)
        {
            bool bret = false;
            ArrayList al = new ArrayList();
            bret = LiberaBus(false, "InviaMessaggio");
            if (!bret)
                bret = handSemBus("InviaMessaggio");
            if (bret)
            {
                InfoMessaggio infoMsg = (InfoMessaggio)((object[])msgDaInviare)[0];
                if (_sendOneMsgResult.Contains(infoMsg.sIdMessaggio))
                {
                    _sendOneMsgResult.Remove(infoMsg.sIdMessaggio);
                }

                // Invia owns the release of the bus, so this method does not release it on either
                // outcome.
                if (!Invia(infoMsg.msgCom, infoMsg.protCom, infoMsg.portaCom, infoMsg.descriStrumento, infoMsg.waitTime, false, ref al))
                {
                    if(errorMessageCallback != null)
                        errorMessageCallback("SendError2," + infoMsg.descriStrumento, true);
                }
                else
                {
                    if(( infoMsg.protCom.Tipo != string.Empty ))
                    {
                        if(infoMsg.protCom.Tipo != 'C'.ToString() )
                        {
                            // For non-C protocols the reply bytes are stored under RETURNMSG for
                            // the caller. An earlier entry under that key is replaced.
                            _sendOneMsgResult["RETURNMSG"] = al;
                        }
                    }	
                    // Marks this id as sent; Imposta checks for it and removes it after the wait.
                    _sendOneMsgResult.Add(infoMsg.sIdMessaggio, true);
                }
            }
            // Always signals, including when the bus could not be obtained, so Imposta's WaitOne
            // returns.
            _sendOneMsgEvent.Set();
        }

        /// <summary>
        /// Invia un messaggio TWMA
        /// </summary>
        /// <param name="msgDaInviare">Oggetto che contiene informazioni sul messaggio da inviare</param>
        private void InviaMessaggioTWMA(object msgDaInviare)
        {
            // Sends a relay command. An Obbligato message is retried until accepted, while any
            // other message is sent only when the tracked relay state _bEccitato differs from
            // ValoreAllarme.
            bool bret = false;
            bret = LiberaBus(false, "Invia TWMA");
            if (!bret)
                bret = handSemBus("Invia TWMA");
            if (bret)
            {
                InfoMessaggio infoMsg = (InfoMessaggio)((object[])msgDaInviare)[0];
                if (infoMsg.Obbligato)
                {
                    int counter = 0;
                    ArrayList al = new ArrayList();
                    bool bInviato;
                    // Invia already tries 3 times per call; this loop allows up to 4 calls in
                    // total, as the counter check happens only after a failed call.
                    while (!(bInviato = Invia(infoMsg.msgCom, infoMsg.protCom, infoMsg.portaCom, infoMsg.descriStrumento, infoMsg.waitTime, true, ref al)) && counter < 3)
                    {
                        counter++;
                        // Invia released the bus after the failed call, so each retry must claim
                        // it again. If that fails, the retries stop.
                        if (!LiberaBus(false, "Invia TWMA") && !handSemBus("Invia TWMA"))
                            break;
                    }

                    if (!bInviato)
                    {
                        // All calls failed, so the relay is reported as not switched.
                        errorMessageCallback("RelèNonCommutato", true);
                        return;
                    }
                }
                else
                {
                    // Same as _bEccitato != ValoreAllarme: send only when the requested state
                    // differs from the tracked one. Invia with bAllarme true toggles _bEccitato on
                    // success.
                    if (_bEccitato && !infoMsg.ValoreAllarme || (!_bEccitato && infoMsg.ValoreAllarme))
                    {
                        ArrayList al = new ArrayList();
                        Invia(infoMsg.msgCom, infoMsg.protCom, infoMsg.portaCom, infoMsg.descriStrumento, infoMsg.waitTime, true, ref al);
                        return;
                    }
                    // No send is needed, and Invia is not called to release the bus, so release it
                    // here.
                    LiberaBus(true, "");
                    return;
                }
            }
            else
            {
                // Reached when the bus could not be claimed within the wait limit; the message is
                // dropped.
                _statusNotifier("Msg TWMA non inviato", true);
            }
            
        }

        /// <summary>
        /// Invia un messaggio ad uno strumento
        /// </summary>
        /// <param name="msgCom">array di bit rappresentante il messaggio</param>
        /// <param name="protCom">informazioni sul protocollo di comunicazione</param>
        /// <param name="portaCom">informazioni sulla porta da cui trasmettere</param>
        /// <param name="descriStrumento">descrizione dello strumento</param>
        /// <param name="waitTime">tempo di attesa per una risposta</param>
        /// <param name="bAllarme">true se si tratta di un messaggio relativo ad un allarme</param>
   		/// <returns>bool</returns>
        private bool Invia(byte[] msgCom, Protocollo protCom, Porta portaCom, string descriStrumento, int waitTime, bool bAllarme, ref ArrayList msgReturn)
        {
            // Makes up to 3 send attempts of msgCom and checks each reply's length, command code,
            // device type, address and checksums. Returns true on the first valid reply and always
            // releases the bus before returning, so callers must hold it.
            bool ret = true;
            bool bResponse = true;
            if (bResponse )
            {
                try
                {
                    bool bOK = false;
                    int tentativi = 0; //numero di tentativi che viene fatto all'invio di un comando
                    while (tentativi < 3 && !bOK) //tentativi are the number of attempts to send a msg
                    {
                        // A null event leaves the loop with bOK false, so the method returns
                        // false.
                        if (_attesaRisposta == null) break;  //can happen if application close and the msg to be send is not the first one
                        // Stops the previous attempt's timeout thread and clears the reply state,
                        // so a late timeout or leftover bytes from a prior attempt do not affect
                        // this one.
                        ResettaThread(_timeoutSendMsgThread);
                        _bErrTimeout = false;
                        _ReceiveBuffer.Clear();
                        _attesaRisposta.Reset();
                        string log;
                        if (_bDeepLog)
                        {
                            LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                            log = "          MSG:";
                            for( int k = 0; k < msgCom.Length; k++ )
                            {
                                log += " " + msgCom[k].ToString();
                            }
                            LogFile.Log(log, _nomeFileLog);
                            LogFile.Log("     >> " , _nomeFileLog );
                        }

                        if( _statusNotifier !=null )
                            _statusNotifier("Invio comando a " + descriStrumento + " (tentativo n° " + (tentativi).ToString() + " )", true);
                        // The buffer is sent expecting LenRisposta reply bytes, with waitTime
                        // scaled by 1000 once more.
                        portaCom.porta.SendBuffer(msgCom, protCom.LenRisposta, waitTime*1000);
                        // A new timeout thread is started for each attempt; its handle is kept in
                        // _timeoutSendMsgThread so the next attempt or a valid reply can stop it.
                        _timeoutSendMsgThread = new Thread(new ThreadStart(TimeOut));
                        _timeoutSendMsgThread.Name = "STR_TIMEOUT_INVIA";
                        _timeoutSendMsgThread.Start();

                        // Blocks until _attesaRisposta is set; _bErrTimeout then tells whether the
                        // attempt ended in a timeout.
                        _attesaRisposta.WaitOne();

                        if (_bErrTimeout)
                        {
                            tentativi++;
                            if (_statusNotifier != null)
                                _statusNotifier("RITENTO: invio comandi a " + descriStrumento, true);
                        }
                        else
                        {
                            ResettaThread(_timeoutSendMsgThread);
                            if (_statusNotifier != null)
                                _statusNotifier("", true);


                            // A reply whose length differs from LenRisposta counts as a failed
                            // attempt without further checks.
                            if ( _ReceiveBuffer.Count == protCom.LenRisposta )
                            {
                                bOK = true;
                                //verifica il comando di risposta
                                int j = int.Parse(protCom.CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                                int i = int.Parse(_ReceiveBuffer[protCom.PosCodComando].ToString());
                                bOK = j == i;
                                if ( bOK && protCom.PosCodTipoApparecchiatura != -1 )
                                {
                                    //verifica se il tipo di apparecchiatura restituita sia quella giusta
                                    j = protCom.TipoApparecchiatura;
                                    // A TipoApparecchiatura of 0 or less turns off the device-type
                                    // check even when its position is set.
                                    if ( j > 0 )
                                    {
                                        i = int.Parse(_ReceiveBuffer[protCom.PosCodTipoApparecchiatura].ToString());
                                        bOK = j == i;
                                    }
                                    else
                                    {
                                        bOK = true;
                                    }
                                }
                                if ( bOK )
                                {
                                    //verifica se l'indirizzo restituito sia quello giusto
                                    int risindirizzo = -1, risindirizzo_twm = -1;
                                    // Without a second address position the address is one byte,
                                    // and the reply's address is compared with the request byte at
                                    // the same position.
                                    if (protCom.PosIndirizzo_TWM == -1)
                                    {
                                        risindirizzo = int.Parse(_ReceiveBuffer[protCom.PosIndirizzo].ToString());
                                        // For reply command 169 the request's address is read one
                                        // byte earlier, at PosIndirizzo - 1.
                                        if (int.Parse(_ReceiveBuffer[protCom.PosCodComando].ToString()) == 169)   //nel caso di rimando della variabili parametriche
                                            risindirizzo_twm = int.Parse(msgCom[protCom.PosIndirizzo-1].ToString());
                                        else
                                            risindirizzo_twm = int.Parse(msgCom[protCom.PosIndirizzo].ToString());
                                    }
                                    else
                                    {
                                        // With two positions the address is two ASCII digits:
                                        // bytes 0x31 and 0x32 give "12", so 12. Bytes that are not
                                        // digits make int.Parse throw, which ends all attempts
                                        // through the catch.
                                        ASCIIEncoding ascii = new ASCIIEncoding();
                                        byte[] ind = new byte[2];
                                        ind[0] = byte.Parse(_ReceiveBuffer[protCom.PosIndirizzo].ToString());
                                        ind[1] = byte.Parse(_ReceiveBuffer[protCom.PosIndirizzo_TWM].ToString());
                                        risindirizzo = int.Parse(Encoding.ASCII.GetString(ind));

                                        ind[0] = byte.Parse(msgCom[protCom.PosIndirizzo].ToString());
                                        ind[1] = byte.Parse(msgCom[protCom.PosIndirizzo_TWM].ToString());
                                        risindirizzo_twm = int.Parse(Encoding.ASCII.GetString(ind));

                                    }
                                    bOK = risindirizzo_twm == risindirizzo;
                                }

                                if ( bOK )
                                {
                                    //verifica se il cheksum calcolato in risposta sia il medesimo calcolato
                                    //all'interno dello strumento
                                    if ( protCom.PosChkSumRisposta > 0 )
                                    {
                                        // In this check mode CalcolaChKsum is given the received
                                        // checksum byte, and a result of -1 is what counts as a
                                        // match.
                                        bOK = (int)Funzioni.CalcolaChKsum(_ReceiveBuffer, protCom.ChkSumRisposta[0], protCom.ChkSumRisposta[1], false, int.Parse(_ReceiveBuffer[protCom.PosChkSumRisposta].ToString()), true ) == -1;
                                    }
                                    if ( bOK && protCom.PosChkSumCompRisposta > 0)
                                    {
                                        // The second checksum check runs only if the first passed
                                        // and the protocol defines a position for it.
                                        bOK = (int)Funzioni.CalcolaChKsum(_ReceiveBuffer, protCom.ChkSumRisposta[0], protCom.ChkSumRisposta[1], true, int.Parse(_ReceiveBuffer[protCom.PosChkSumCompRisposta].ToString()), true ) == -1;
                                    }
                                }

                                
                                if ( bOK )
                                {
                                    ret = true;
                                    // For protocols of any type other than C the caller's list is
                                    // cleared and then replaced by a copy of the reply, which the
                                    // caller sees through the ref parameter.
                                    if(protCom.Tipo != 'C'.ToString())
                                    {
                                        msgReturn.Clear();
                                        msgReturn =  (ArrayList)_ReceiveBuffer.Clone();
                                    }

                                    // Each accepted alarm send flips the tracked relay state that
                                    // InviaMessaggioTWMA compares with.
                                    if (bAllarme)
                                        _bEccitato = !_bEccitato;
                                }
                                else
                                {
                                    tentativi++;
                                }
                            }
                            else
                            {
                                tentativi++;
                            }
                        }
                    }
                    // The result is whether any attempt passed every check. An early break or 3
                    // failures give false.
                    ret = bOK;
                    _bErrTimeout = false;
                }
                catch (Exception ex)
                {
                    if( errorMessageCallback != null)
                        errorMessageCallback("Strumenti.Invia: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                    ret = false;
                }
                // LiberaBus takes the same lock again; C# locks are re-entrant, so the same thread
                // does not block itself.
                lock (_busLibero)
                {
                    LiberaBus(true, "");
                }
            }
            else
            {
                errorMessageCallback("SendError", true);
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// Ricerca uno strumento all'interno dell'elenco di strumenti gestiti dal nodo.
        /// </summary>
        /// <param name="idStrum">ID dello strumento da ricercare</param>
        /// <param name="porta">informazioni sulla porta in cui è configurato lo strumento (in caso di esito positivo della ricerca)</param>
   		/// <returns>Strumento</returns>
        private Strumento IsMyStrum(Guid idStrum, ref Porta porta)
        {
            // Returns the first instrument with idDispositivo equal to idStrum on a port that is
            // not offline, and sets porta to that port; returns null and leaves porta unchanged
            // when none matches.
            Strumento strum = null;
            bool findIt = false;

            for( int j = 0; j < _infoNodo.Porte.Count && findIt == false ; j++ )
            {
                //delle volte nell'ArrayList ci possono finire delle robe
                //che non hanno nulla a che fare con questa classe
                if ( ! ((Porta)_infoNodo.Porte[j]).bIsModBus || ((Porta)_infoNodo.Porte[j]).porta_modbus == null || ((Porta)_infoNodo.Porte[j]).porta_modbus.Online )
                {
                    if ( ((Porta)_infoNodo.Porte[j]).bIsModBus || ((Porta)_infoNodo.Porte[j]).porta == null || ((CommBase)((Porta)_infoNodo.Porte[j]).porta).Online  )
                    {
                        for( int i = 0; i < ((Porta) _infoNodo.Porte[j]).strumenti.Count && findIt == false; i++ )
                        {
                            // findIt also stops both loops, so only the first match in port order
                            // is returned.
                            findIt = ( ((Strumento)((Porta) _infoNodo.Porte[j]).strumenti[i]).idDispositivo == idStrum );
                            if( findIt )
                            {
                                porta = (Porta) _infoNodo.Porte[j];
                                strum = (Strumento) ((Porta) _infoNodo.Porte[j]).strumenti[i];
                            }
                        }
                    }
                }
            }
            return strum;
        }

        /// <summary>
        /// Starts a fresh node with only its id set. dtNodo must be filled afterwards, because
        /// Imposta reads its first row for the reply wait time.
        /// </summary>
        private void IniNodo(Guid idNodo)
        {
            _infoNodo = new Nodo();
            _infoNodo.IDNodo = idNodo;
            _infoNodo.dtNodo = null;
            _infoNodo.TWMA_Allarme = null;
        }

    	private void IniDataTables(Guid idNodo)
		{
			// The device table works from the connection string, while the node log gets a
			// DBConnection built from the same string.
			_dispositivi = new DBLibrary.Dati.dtDispositivo( _sConn);
			_dispositivi.IDNodo = idNodo;
			DBLibrary.Connessione.DBConnection db = new DBLibrary.Connessione.DBConnection(_sConn);
			_logNodo = new DBLibrary.Dati.dtNodoLog( db );
		}
    
        /// <summary>
        /// Returns the index of the first port whose sNome equals sPorta, or -1 when no port
        /// matches or the list is empty.
        /// </summary>
        private int FindPorta(string sPorta)
        {
            int index = -1;
            int i = 0;
            bool bEnd = true;
            while( i < _infoNodo.Porte.Count && bEnd != false )
            {
                if(((Porta)_infoNodo.Porte[i]).sNome.CompareTo(sPorta) == 0 )
                {
                    index = i;
                    bEnd = false;
                }
                i++;
            }
            return index;
        }
        #endregion
    }
}
