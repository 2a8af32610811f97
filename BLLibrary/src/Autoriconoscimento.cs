/*
 * Sends an identification message over the serial port and waits for an 8-byte reply, trying at
 * most three times and stopping early when Abort is set. Each try clears the receive buffer and
 * resets the reply event, sends the message, starts a timeout worker through ThreadUtilities and
 * blocks on the reply event. A reply is accepted only when its command echo, address and checksum
 * all match. Bytes 4 and 5 of an accepted reply give the application type and software release.
 */
using System;
using System.Collections;


using DBLibrary.Dati;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// Oggetto per la gestione della procedura di autoriconoscimento
        /// </summary>
        public partial class Autoriconoscimento : IDisposable
        {
            /// <summary>
            /// Setting this to true also stops and joins the running timeout worker through
            /// ResettaThread; the retry loop reads the flag before each try.
            /// </summary>
            public Boolean Abort
            {
                get=>_bAbort;
                set
                {
                    _bAbort = value;
                    if (value)
                    {
                        ThreadUtilities.ResettaThread(_timeoutSendMsgThread, _timeoutSendMsgSincroThread);
                    }
                }
            }
            /// <summary>
            /// Holds the reply bytes; this method only clears it before each send and reads it by
            /// index after the wait.
            /// </summary>
            private ArrayList _ReceiveBuffer = new ArrayList();
            private int _iSecondTimeout = 5;

            /// <summary>
            /// Shared cancellation source and event that are handed to the timeout worker each time
            /// it starts and are used to stop it.
            /// </summary>
            private ThreadUtilities.SincroThread _timeoutSendMsgSincroThread = new ThreadUtilities.SincroThread();

            /// <summary>
            /// Declarazione di un delegate che visualizzi il messaggio
            /// </summary>
            public delegate void ShowMessage(string Msg, Boolean bShow);
            /// <summary>
            /// Reports the progress of each try with a message key, the port name, the address from
            /// msgCom[2] and the try number.
            /// </summary>
            public delegate void ShowMessageDecode(String keyMsg, String porta, int iAddress, int iAttempNr, Boolean bShow);

            #region Metodi privati


            /// <summary>
            /// Metodo per l'invio del messaggio tramite la porta seriale
            /// </summary>
            /// <param name="msgCom">Messaggio da inviare</param>
            /// <param name="portaCom">COM a cui inviare</param>
            /// <param name="waitTime">Attesa in secondi per risposta</param>
            /// <param name="iTipoApp">Indica il tipo di applicazione ricevuta</param>
            /// <param name="iReleaseSW">Indica il release software ricevuto</param>
            /// <returns>True se ci sono riscontri, False per strumento non disponibile</returns>
            private Boolean InviaMSGAutoriconoscimento(Byte[] msgCom, Porta portaCom, int waitTime,
                                                            out int iTipoApp, out int iReleaseSW)
            {
                Boolean bRet = true;
                // Both outputs stay at -1 when no valid reply is accepted.
                iTipoApp = -1;
                iReleaseSW = -1;
                try
                {
                    int nrTentativi = 0;
                    Boolean bInvioOk = false;
                    // A timeout, a wrong length, echo, address or checksum each uses up one try.
                    // For example, two timeouts followed by a good reply end the loop with
                    // nrTentativi at 2 and bInvioOk true.
                    while ((nrTentativi < TENTATIVI) && (!bInvioOk && !Abort))
                    {
                        if (_attesaRisposta == null)
                        {
                            // Without the reply event there is nothing to wait on, so recognition
                            // fails at once.
                            return false;
                        }
                        if (OnShowMessageDecode != null)
                        {
                            OnShowMessageDecode("pnlNet_wizConfig_Progress", _com.sNome,
                                                                              msgCom[2], nrTentativi, true);
                        }

                        // Stops any timeout worker still running from the previous try before a
                        // new one starts.
                        ThreadUtilities.ResettaThread(_timeoutSendMsgThread,_timeoutSendMsgSincroThread);

                        // The flag and the buffer are cleared before sending so that the checks
                        // after the wait see only this try's outcome.
                        _bErrTimeout = false;
                        _ReceiveBuffer.Clear();
                        _attesaRisposta.Reset();
                        if (_bDeepLog)
                        {
                            LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                            String msg = "          MSG:";
                            for (int i = 0; i < msgCom.Length; i++)
                            {
                                 msg += (" " + msgCom[i]);
                            }
                            LogFile.Log(msg, _nomeFileLog);
                            LogFile.Log("     >> ", _nomeFileLog);
                        }
                        // waitTime is given in seconds and passed in milliseconds, so 5 becomes
                        // 5000.
                        _com.porta.SendBuffer(msgCom, 8, (waitTime * 1000));

                        // The timeout worker starts only after the send and gets the shared
                        // SincroThread; the caller then blocks until the reply event is set.
                        ThreadUtilities.AvviaThread(ref _timeoutSendMsgThread, _timeoutSendMsgSincroThread, TimeOut,"STR_TIMEOUT_INVIA");
                        _attesaRisposta.WaitOne();

                        
                        // The flag being set means the wait ended without a usable reply, so this
                        // try is counted as failed.
                        if (_bErrTimeout)
                        {
                            nrTentativi++;
                        }
                        else
                        {
                            // A reply arrived, so the pending timeout worker is stopped before the
                            // reply is checked.
                            ThreadUtilities.ResettaThread(_timeoutSendMsgThread,_timeoutSendMsgSincroThread);

                            // Only a reply of exactly 8 bytes is checked; any other length uses up
                            // a try.
                            if (_ReceiveBuffer.Count == 8)
                            {
                                Boolean bTuttoOk = true;
                                // Compara il comando con quello echo
                                int idcmd = int.Parse(msgCom[3].ToString());
                                int iSrcCmd = int.Parse(_ReceiveBuffer[3].ToString());
                                // Byte 3 of the reply must echo the command byte of the request.
                                bTuttoOk = (idcmd == iSrcCmd);
                                if (bTuttoOk)
                                {
                                    int idAdd = -1;
                                    idAdd = int.Parse(_ReceiveBuffer[2].ToString());
                                    // Byte 2 of the reply must carry the same address as byte 2 of
                                    // the request.
                                    bTuttoOk = (int.Parse(msgCom[2].ToString()) == idAdd);
                                }
                                if (bTuttoOk)
                                {
                                    // The checksum call covers bytes 1 to 5 and is given byte 6;
                                    // the reply passes only when it returns -1.
                                    bTuttoOk = Funzioni.CalcolaChKsum(_ReceiveBuffer, 1, 5, true, 
                                                                    int.Parse(_ReceiveBuffer[6].ToString()), true) == -1;
                                }
                                if (bTuttoOk)
                                {
                                    bInvioOk = true;
                                    // Bytes 4 and 5 of the reply give the application type and the
                                    // software release.
                                    iTipoApp = int.Parse(_ReceiveBuffer[4].ToString());
                                    iReleaseSW = int.Parse(_ReceiveBuffer[5].ToString());
                                }
                                else
                                {
                                    nrTentativi++;
                                }
                            }
                            else // lunghezza stringa errata
                            {
                                nrTentativi++;
                            }
                        }
                    }
                    // The result is false after three failed tries or when the loop ended because
                    // of an abort.
                    bRet = bInvioOk;

                    // Cleared so that the timeout flag does not carry over into a later call.
                    _bErrTimeout = false;
                }
                catch (Exception) { bRet = false; }
                return bRet;
            }


            
            #endregion 
        }
    }
}
