/*
 * Declares the callback types and enumerations of Strumenti, plus a nested Autoriconoscimento
 * class that sends a self-identification frame to one device address over the shared _com port and
 * decodes the reply. InviaAutoriconoscimento opens the port if needed, builds and checksums the
 * frame, and passes it to InviaMSGAutoriconoscimento, which makes up to three tries. Each try
 * sends the frame, starts a TimeOut thread and blocks on _attesaRisposta until that handle is set.
 * _bErrTimeout tells a timeout apart from a reply, and _ReceiveBuffer holds the reply bytes that
 * are then checked.
 */
using System;
using System.Data;
using DBLibrary.Dati;
using System.Collections;
using DBLibrary.Connessione;
using System.Threading;
using DBLibrary;
using BLLibraryMB;
using DBLibrary.Dati.Costanti;
using COMLibrary.CommBaseClass;

namespace BLLibrary
{
    public partial class Strumenti
    {
        #region DELEGATI

        public delegate void Comunicazione(Strumenti.TIPO_LETTURA lett, DataView dv, Guid IDStr);

        public delegate void ComunicazioneClosed();

        public delegate void CicliAggiornati();

        public delegate void AggiornaStatoCiclo(string sIDDisp, bool bInCorso);

        public delegate void ShowMessage(string msg, bool bShow);

        public delegate void ShowTitleAdvancementPanel(string sTitleCod, string sInfo);

        public delegate void ShowPercentageAdvancementPanel(int iPerc);

        public delegate void ShowAdvancementPanel(bool bShow);

        public delegate void StatoInvioComando(STATO_INVIO stato, int iPNL);

        public delegate bool SendMail(Guid IDDisp, ArrayList Alarm, ArrayList ids, out string sDettAlarms);

        public delegate void EccitaReleAllarme();

        public delegate void DiseccitaReleAllarme();

        public delegate void EccitaAllarmeSonoro();

        public delegate void AggiornamentoTPCEvent();

        public delegate void DisabilitaStrumento(Guid IDStr);

        public delegate void AddFormula(Guid IDDisp, Guid @var, Strumenti.Formula form, bool bIsMin);

        public delegate void AddRiferimentoFormula(Guid IDDisp, Guid rif, Guid rifDi, bool bIsMin);

        public delegate void AggiornaVariabili(Hashtable ht);

        public delegate string GetLocaleDescri(string IDDescri);

        public delegate string GetLocaleDescriAlarm(Guid IDDisp, ArrayList Alarm);
        #endregion

        #region ENUMERATI

        public enum ERR
        {
            Nessuno,
            ErroreGenerico,
            ErroreComunicazione
        };

        /// <summary>
        /// The explicit 10 leaves 9 unused and keeps ERR_PORTA_SERIALE, ERROR_MODE and
        /// ERROR_RANGEMODE at the same numbers, 10 to 12, as in Database.TIPO_LETTURA. Other
        /// members differ, for example TERMINE is 7 here and 5 there, so converting between the two
        /// enums by int does not keep names.
        /// </summary>
        public enum TIPO_LETTURA
        {
            MISURA,
            STATO_INPUT,
            STATO_OUTPUT,
            ALLARME,
            PARAMETRI,
            CICLO,
            STATO_NOLINK,
            TERMINE,
            TUTTO,
            ERR_PORTA_SERIALE = 10,
            ERROR_MODE,
            ERROR_RANGEMODE
        }
        #endregion

        #region VARIABILI

        #endregion

        #region GET

        #endregion

        #region SET

        #endregion

        #region METODI

        #region AUTORICONOSCIMENTO

        #region CLASSE AUTORICONOSCIMENTO
        public partial class Autoriconoscimento
        {
            #region DELEGATI

            public delegate void ShowMessageDecode(string keyMsg, string porta, int iAddress, int iAttempNr, bool bShow);

            public delegate void ShowMessage(string Msg, bool bShow);

            #endregion

            #region VARIABILI

            /// <summary>
            /// Holds the reply bytes for the current try; it is cleared before each send so a try
            /// only checks its own reply.
            /// </summary>
            private ArrayList _ReceiveBuffer = new ArrayList();
            /// <summary>
            /// Seconds the TimeOut thread waits per try; InviaAutoriconoscimento also multiplies it
            /// by 10 to get the send wait.
            /// </summary>
            private int _iSecondTimeout = 5;

            #endregion

            public Autoriconoscimento()
            {
            }

            /// <summary>
            /// Returns true only when a reply matched the address, the command and the checksum;
            /// iTipoApp and iReleaseSW then hold reply bytes 4 and 5, otherwise both stay -1.
            /// Exceptions, including those rethrown by the send routine, come back as false with
            /// their text in sMSG.
            /// </summary>
            public bool InviaAutoriconoscimento(int iAddress, out int iTipoApp, out int iReleaseSW, ref string sMSG)
            {
                bool bFlgErr = false;
                // Six-byte frame; bytes 2 and 4 start as 0 and are filled below with the address
                // and the checksum.
                byte[] dataOutTemp = new byte[] { 2, 5, 0, Autoriconoscimento.CODICE_COMANDO_AUTO, 0, 3 };
                iReleaseSW = -1;
                iTipoApp = -1;
                try
                {
                    // Opens the port once and marks _com.Stato as "10" so later calls skip the
                    // open; in ModBus mode the port is not opened here.
                    if (_com.Stato != "10" && !_com.bIsModBus)
                    {
                        _com.porta.Open();
                        _com.Stato = "10";
                    }
                    //Inserisco indirizzo strumento nel messaggio
                    dataOutTemp[2] = Convert.ToByte(iAddress);
                    //Eseguo il calcolo del checksum dei dati e riempio il messaggio
                    dataOutTemp[4] = (byte)Funzioni.CalcolaChKsum(dataOutTemp, 1, 3, true, 0, false);

                    // The checksum covers bytes 1 to 3 and is complemented: with address 1 and a
                    // command code of 16, 5^1^16 = 20, so byte 4 becomes 255-20 = 235. The wait
                    // passed here is 5*10 = 50.
                    bFlgErr = InviaMSGAutoriconoscimento(dataOutTemp, _com, _iSecondTimeout * 10, out iTipoApp, out iReleaseSW);
                }
                catch (Exception ex)
                {
                    sMSG = ex.Message;
                    bFlgErr = false;
                }
                return bFlgErr;
            }

            #region METODI PRIVATI
            /// <summary>
            /// After _iSecondTimeout seconds it sets _bErrTimeout before releasing the waiting
            /// sender, so the sender sees the flag already raised when it wakes.
            /// </summary>
            private void TimeOut()
            {
                AutoResetEvent e = new AutoResetEvent(false);
                TimeSpan att = new TimeSpan(0, 0, 0, _iSecondTimeout, 0);
                e.WaitOne(att, false);
                if (_attesaRisposta != null)
                {
                    _bErrTimeout = true;
                    _attesaRisposta.Set();
                }
            }

            /// <summary>
            /// Makes up to three tries. A try counts as failed on a timeout, a reply that is not
            /// exactly 8 bytes, a different command code in byte 3, a different address in byte 2,
            /// or a wrong checksum.
            /// </summary>
            private bool InviaMSGAutoriconoscimento(byte[] msgCom, Porta portaCom, int waitTime, out int iTipoApp, out int iReleaseSW)
            {
                bool bFlgErr = true;
                iTipoApp = -1;
                iReleaseSW = -1;

                try
                {
                    int i = 0;
                    bool impostato = false;
                    //Proviamo massimo per 3 volte ad inoltrare il messaggio
                    while (i < 3 && !impostato)
                    {
                        // Without a wait handle there is nothing to block on, so the method gives
                        // up with false, even before the first send.
                        if (_attesaRisposta == null)
                        {
                            return false;
                        }
                        if (showMessageDecode != null)
                            showMessageDecode("pnlNet_wizConfig_Progress", _com.sNome, msgCom[2], i, true);
                        // Stops a timer left over from the previous try so it cannot raise a
                        // timeout during this one.
                        this.ResettaThread(_timeoutSendMsgThread);

                        // Flag, buffer and handle are cleared before sending, so a stale signal or
                        // leftover bytes from an earlier try cannot be taken as this try's reply.
                        _bErrTimeout = false;
                        this._ReceiveBuffer.Clear();
                        _attesaRisposta.Reset();

                        if (_bDeepLog)
                        {
                            LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                            string sMsg = "          MSG:";
                            for (int iL = 0; iL < msgCom.Length; iL++)
                            {
                                sMsg = sMsg + " " + Convert.ToString(msgCom[iL]);
                            }
                            LogFile.Log(sMsg, _nomeFileLog);
                            LogFile.Log("     >> ", _nomeFileLog);
                        }

                        // The wait is turned into milliseconds: 50 becomes 50000.
                        _com.porta.SendBuffer(msgCom, 8, waitTime * 1000);
                        _timeoutSendMsgThread = new Thread(new ThreadStart(TimeOut));
                        _timeoutSendMsgThread.Name = "STR_TIMEOUT_INVIA";
                        _timeoutSendMsgThread.Start();
                        // Blocks until _attesaRisposta is set, either by the TimeOut thread, which
                        // raises _bErrTimeout first, or by whatever else sets it.
                        _attesaRisposta.WaitOne();
                        if (_bErrTimeout)
                        {
                            i++;
                        }
                        else
                        {
                            // A reply arrived, so the timer is stopped before it can set the
                            // handle again.
                            this.ResettaThread(_timeoutSendMsgThread);

                            //Controllo se il messaggio di risposta è corretto effettuto il confronto fra i codici/comandi, il checksum e l'indirizzo del dispositivo inviato e ricevuto
                            if (this._ReceiveBuffer.Count == 8)
                            {
                                bool lEsito = true;
                                int iCodiceInv, iCodiceRic = 0;
                                iCodiceInv = int.Parse(msgCom[3].ToString());
                                iCodiceRic = int.Parse(_ReceiveBuffer[3].ToString());
                                lEsito = iCodiceInv == iCodiceRic;
                                if (lEsito)
                                {
                                    int iAddrInv, iAddrRic = -1;
                                    iAddrRic = int.Parse(_ReceiveBuffer[2].ToString());
                                    iAddrInv = int.Parse(msgCom[2].ToString());
                                    lEsito = iAddrInv == iAddrRic;
                                }

                                if (lEsito)
                                {
                                    // XOR of reply bytes 1 to 5, complemented, must equal byte 6;
                                    // -1 means a match. For bytes 7, 1, 16, 3, 2 the XOR is 23, so
                                    // byte 6 must be 232.
                                    lEsito = Funzioni.CalcolaChKsum(this._ReceiveBuffer, 1, 5, true, int.Parse(_ReceiveBuffer[6].ToString()), true) == -1;
                                }

                                if (lEsito)
                                {
                                    impostato = true;
                                    iTipoApp = int.Parse(_ReceiveBuffer[4].ToString());
                                    iReleaseSW = int.Parse(_ReceiveBuffer[5].ToString());
                                }
                                else
                                    ++i;
                            }
                            else
                                ++i;
                        }
                    }
                    // True only if some try was accepted; three failed tries give false.
                    bFlgErr = impostato;
                    _bErrTimeout = false;
                }
                catch (Exception) { throw; }
                return bFlgErr;
            }

            /// <summary>
            /// Acts only on a live thread: it aborts it and waits at most 2 ms, logging the
            /// thread's name when deep logging is on.
            /// </summary>
            private void ResettaThread(Thread t)
            {
                if (t != null)
                {
                    if (_bDeepLog)
                    {
                        LogFile.Log("ResettaThread: " + t.Name, _nomeFileLog);
                    }

                    if (t.IsAlive)
                    {
                        t.Abort();
                        t.Join(2);
                        t = null;
                    }
                }
            }
            #endregion
        }
        #endregion
        #endregion
        #endregion
    }
}
