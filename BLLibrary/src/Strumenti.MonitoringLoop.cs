/*
 * Runs the polling cycle of the monitoring thread. Each cycle walks the node's ports in order and
 * checks that each port is online. For every enabled instrument it takes a pair of hold calls and
 * then reads the device in one of three ways: stored Modbus TCP values, Modbus function codes, or
 * a fixed request/response exchange. Decoded values go through _dispositivi. Timers in
 * Strumento.Allarmi and the NOLINK_ fields turn lasting conditions into recorded states, one mail
 * per episode, a sound alarm and the alarm relay. The relay is released only after a cycle that
 * counted no alarm. Listeners receive readings through OnMonitoraggio.
 */
using DBLibrary;
using DBLibrary.Connessione;
using Dati = DBLibrary.Dati;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;
using wtProtocols;
using COMLibrary.CommBaseClass;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// Thread body. The parameter must be a ThreadUtilities.SincroThread: its cTokenSource
        /// stops the loop and its AutoResEvent can end a wait early. The cast sits outside the try,
        /// so an argument of any other type throws InvalidCastException straight to the caller. In
        /// that case no cleanup in this method runs.
        /// </summary>
        private void Monitoraggio(Object sincro)
        {
            // Returning here also skips ResettaSincroThread and the closing semMonitoraggio(true,
            // THREAD_MON) at the end of the method, because both come after the try.
            if (sincro == null)
                return;

            ThreadUtilities.SincroThread st = (ThreadUtilities.SincroThread)sincro;
            // sLavorazione records the step in progress. Only the outermost generic catch prints it,
            // so it shows where an exception escaped the loop. The inner catches report the
            // exception without this text.
            string sLavorazione = string.Empty;
            try
            {
                // A node marked N only produces a message at start. The loop still runs and
                // rechecks INUSO on every cycle, so setting the flag back resumes polling without
                // restarting the thread.
                if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N")
                {
                    OnShowMessage("NoMonitoraggio", true);
                }
                // The cycle period comes from T_EV_VELOCI in seconds, because the five-argument
                // TimeSpan takes days, hours, minutes, seconds and milliseconds; a value of 30
                // gives a 30 second wait. The (int) unboxing needs an Int32 value in the row.
                // Anything else throws, and the outer catch then ends monitoring.
                TimeSpan delayTime = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"], 0);
                // bres holds whether the first pair of hold calls succeeded, bErrPorta whether the
                // current port is offline, and bCaricato whether the bus calls succeeded. Each is
                // reassigned before it is read.
                bool bres, bErrPorta, bCaricato;
                //------------------------------------NUOVO CICLO LETTURA------------------------
                while (!st.cTokenSource.IsCancellationRequested)
                {
                    sLavorazione = "mi sto addormentando";
                    // nrAllarmi counts the instruments that reached a relay condition in this
                    // pass. It restarts at zero on every pass of the while, so the relay is
                    // released at the end of any cycle in which no instrument counted one.
                    int nrAllarmi = 0;
                    // WaitOne returns false when the period runs out, and that starts a reading
                    // cycle. When AutoResEvent is signalled it returns true: nothing is polled and
                    // control goes straight back to the cancellation check. The true argument
                    // makes the wait leave the synchronization context first.
                    if (!st.AutoResEvent.WaitOne(delayTime, true))
                    {
                        // Rechecked every cycle. With INUSO set to N nothing is read and the relay
                        // release at the end is skipped too, so the relay keeps whatever state it
                        // had when polling stopped.
                        if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N")
                        {
                            continue;
                        }
                        // Reset so that a result from the previous cycle cannot let a port or
                        // instrument block run without its own successful call.
                        bres = false;
                        sLavorazione = "mi sono svegliato";
                        // CheckMails gathers, across all ports of this cycle, whether any state
                        // variable marked as an alarm came back with bres_misura set. It triggers
                        // one forced archive after the port loop, not one per device.
                        bool CheckMails = false;
                        // per ogni porta
                        for (int i = 0; i < _infoNodo.Porte.Count && !st.cTokenSource.IsCancellationRequested; i++)
                        {
                            // Ports are handled one after another in list order. Cancellation is
                            // tested before each port and each instrument, so a stop request takes
                            // effect at the next boundary rather than after the whole node.
                            sLavorazione = "ciclo monitoraggio, porta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                            // imposto la data e l'ora di lettura di tutti gli strumenti su quella porta
                            DateTime dtLetturaInizio = DateTime.Now;
                            //------------------------------------------------------------------------------------
                            // apertura porta fisica
                            bErrPorta = false;
                            // The online test depends on the port kind. Modbus TCP ports report
                            // through the wtBaseProtocol wrapper, plain Modbus ports through
                            // porta_modbus, and every other kind through its CommBase object,
                            // which is later used for SendBuffer. Only the member that matches the
                            // kind is touched.
                            if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                            {
                                // A TCP port counts as failed when its protocol object reports
                                // that it is not online.
                                bErrPorta = !((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Online;
                                // In synchronous reading mode the port's reading job runs once
                                // here, before any instrument is handled. The TCP branch below
                                // sends nothing itself; it only reads values back through
                                // _dispositivi.
                                if (!bErrPorta &&
                                    _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Synch) // non faccio tutta la manfrina poichè alla chiamata asincrona si andrà a fare una lettura comunque
                                {
                                    string errMsg = string.Empty;
                                    // A failed job is only reported. bErrPorta stays false, so the
                                    // instruments are still processed using whatever values
                                    // _dispositivi already holds.
                                    if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.SynchReadingJob(ref errMsg))
                                    {
                                        OnShowMessage(
                                            string.Format("TCPIP Monitoring ERROR: {0}, {1}", errMsg, ((Porta)_infoNodo.Porte[i]).sNome)
                                            , true);
                                    }
                                }
                            }
                            else if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                            {
                                // Plain Modbus ports are offline when porta_modbus reports that it
                                // is not online.
                                bErrPorta = !((Porta)_infoNodo.Porte[i]).porta_modbus.Online;
                            }
                            else
                            {
                                // Serial and other ports use the Online flag of their CommBase
                                // object.
                                bErrPorta = !((Porta)_infoNodo.Porte[i]).porta.Online;
                            }

                            // An offline port is handled as a whole. Every instrument on it is
                            // marked without sending anything, then the loop moves to the next
                            // port with no per-instrument pause. Cancellation is rechecked so that
                            // a stop request does not write these states.
                            if (bErrPorta && !st.cTokenSource.IsCancellationRequested)
                            {
                                // semMonitoraggio(false, ...) is tried first and handSemMon
                                // second. The block runs only when one of them returns true.
                                // semMonitoraggio(true, ...) follows it whether or not the block
                                // threw, because the catch sits inside.
                                bres = semMonitoraggio(false, THREAD_MON);
                                if (!bres)
                                    bres = handSemMon(THREAD_MON);
                                if (bres)
                                {
                                    try
                                    {
                                        // sLavorazione is shown to the user here as well, so the
                                        // message names the port that could not be opened.
                                        sLavorazione = "ciclo monitoraggio, porta non aperta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                                        OnShowMessage("Gestione comando utente: " + sLavorazione, true);
                                        string errMsg = string.Empty;
                                        // hasAudioAlarm defers the sound. It is raised once after
                                        // the loop, however many instruments on the port asked for
                                        // it.
                                        bool hasAudioAlarm = false;
                                        // dtPortaNoLink collects the ids of the enabled
                                        // instruments on the dead port. It is passed to
                                        // OnMonitoraggio as one view, so listeners update all of
                                        // them in a single call.
                                        DataTable dtPortaNoLink = new DataTable();
                                        dtPortaNoLink.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                                        // errMsg starts as the localized text under pnlStorico_4
                                        // and is reused for each instrument's record. It stays
                                        // empty when no localizer is attached.
                                        if (OnGetLocaleDescri != null) 
                                        { 
                                            errMsg = OnGetLocaleDescri("pnlStorico_4"); 
                                        }
                                        for ( int s =0; s<((Porta)_infoNodo.Porte[i]).strumenti.Count; s++)
                                        {
                                            // Disabled instruments get state 0, an empty text and
                                            // -1 as the minutes argument. They are left out of
                                            // dtPortaNoLink, the mails and the sound.
                                            if (!((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Abilitato)
                                            {
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "0", string.Empty, dtLetturaInizio, -1, false, false);
                                            }
                                            else
                                            {
                                                // Enabled instruments get state 4 with the localized
                                                // text and false for the last two arguments. A
                                                // second record with those arguments true follows
                                                // only when a mail actually goes out.
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "4", errMsg, dtLetturaInizio, -1, false, false);
                                                // AllarmeSonoroEccitato is set as soon as the sound
                                                // is requested, so each instrument asks for it only
                                                // once until a clean cycle clears the flag. Without
                                                // an OnEccitaAllarmeSonoro handler the flag is left
                                                // alone.
                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && 
                                                    !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && 
                                                    OnEccitaAllarmeSonoro != null)
                                                {
                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                    hasAudioAlarm = true;
                                                }
                                                dtPortaNoLink.Rows.Add(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                // NOLINK_SendMail limits the state 4 mail to one per
                                                // episode: once a send succeeds, later cycles with
                                                // the port still down mail nothing. The flag is
                                                // cleared by a successful recovery mail or by the
                                                // start of a new no-link, EM or ER episode.
                                                if (null != OnSendMail &&
                                                    !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                {
                                                    // The list holds only the string 4. This is how this
                                                    // path identifies the condition to OnSendMail.
                                                    ArrayList alAllarmi = new ArrayList() { "4" };
                                                    // OnSendMail writes its own text into errMsgMail
                                                    // through the out parameter; errMsg keeps the
                                                    // localized one for the other instruments.
                                                    // When it succeeds but returns an empty text, the
                                                    // localized text is fetched again so the record is
                                                    // not blank whenever a localizer exists.
                                                    string errMsgMail;
                                                    if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsgMail))
                                                    {
                                                        if (errMsgMail == string.Empty && OnGetLocaleDescri != null) 
                                                        { 
                                                            errMsgMail = OnGetLocaleDescri("pnlStorico_4"); 
                                                        }
                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                        // A second record for the same reading time carries
                                                        // both flags set to true. SendMail is raised so that
                                                        // the first clean cycle later sends a recovery mail
                                                        // with an empty list.
                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "4", errMsgMail, dtLetturaInizio, -1, true, true);
                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                    }
                                                }
                                            }
                                        }
                                        // Listeners get a single ERR_PORTA_SERIALE notice that
                                        // carries the collected ids, with Guid.Empty as the device
                                        // argument, instead of one notice per instrument.
                                        if (OnMonitoraggio != null)
                                            OnMonitoraggio(TIPO_LETTURA.ERR_PORTA_SERIALE,new DataView(dtPortaNoLink),Guid.Empty);
                                        // The sound is raised only after every record is written.
                                        // If the handler throws, the catch below reports it and
                                        // the release still follows.
                                        if (hasAudioAlarm) { OnEccitaAllarmeSonoro(); }
                                    }
                                    catch (Exception err)
                                    {
                                        // An exception in the port-down block is shown with its
                                        // details. The port loop carries on with the next port.
                                        OnShowMessage("Strumenti.Monitoraggio: " + err.Message + " - " + err.Source + " - " + err.StackTrace + " " + err.InnerException,false);
                                    }
                                    // Paired with the successful call before the block. It is
                                    // skipped only when neither attempt returned true.
                                    semMonitoraggio(true, THREAD_MON);
                                }
                            }
                            else
                            {
                                //------------------------------------------------------------------------------------
                                for (int s = 0; s < ((Porta)_infoNodo.Porte[i]).strumenti.Count && !st.cTokenSource.IsCancellationRequested; s++)
                                {
                                    // Each instrument is wrapped by its own semMonitoraggio pair,
                                    // so the hold is given up and taken again between every two
                                    // instruments of a port rather than kept for the whole port.
                                    bres = semMonitoraggio(false, THREAD_MON);
                                    if (!bres)
                                        bres = handSemMon(THREAD_MON);
                                    sLavorazione = "ciclo monitoraggio, strumenti";
                                    // When neither attempt succeeds, this instrument is skipped
                                    // for the cycle and no state is written. The T_RITARDO pause
                                    // at the end of the loop body still runs.
                                    if (bres)
                                    {
                                        try
                                        {
                                            // These flags are filled while decoding. bres_errShow
                                            // is set when some alarm has lasted at least its
                                            // display delay, and bres_errNoLink whenever any alarm
                                            // condition is found. bres_errTWMAExcite is set when
                                            // an alarm has lasted long enough for the relay, and
                                            // bres_bSendMail when a mail with the current list
                                            // should go out.
                                            bool bres_errShow = false;
                                            bool bres_errNoLink = false;
                                            bool bres_errTWMAExcite = false;
                                            bool bres_bSendMail = false;
                                            // alAllarmi gathers the ids of alarms old enough to
                                            // show. It is passed to OnSendMail and
                                            // OnGetLocaleDescriAlarm, and the no-link and mode
                                            // paths append their own code to it before mailing.
                                            ArrayList alAllarmi = new ArrayList();
                                            // A disabled instrument is recorded as state 0 and
                                            // nothing is read from it.
                                            if (!((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Abilitato)
                                            {
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "0", string.Empty, dtLetturaInizio, -1, false, false);
                                                // The continue below skips both the
                                                // semMonitoraggio(true, ...) call at the end of the
                                                // try and the pause after it, so the release must
                                                // happen here. Without it the next instrument would
                                                // start with the call still unpaired. Disabled
                                                // instruments therefore cost no pause.
                                                semMonitoraggio(true, THREAD_MON);
                                                continue;
                                            }
                                            // Both error fields are class members that the read
                                            // paths set. Clearing them for each instrument stops a
                                            // failure on the previous device from marking this one
                                            // as no-link or cutting its entry loop short.
                                            _bErrTimeout = false;
                                            _bErrMsg = false;
                                            sLavorazione = "Occupo il bus";
                                            bCaricato = false;
                                            // LiberaBus(false, ...) and handSemBus follow the same
                                            // two-try pattern. When one succeeds, the protocol
                                            // work runs in a try whose finally calls
                                            // LiberaBus(true, ...), so the bus is given back even
                                            // when decoding throws.
                                            bCaricato = LiberaBus(false, THREAD_MON);
                                            if (!bCaricato)
                                                bCaricato = handSemBus(THREAD_MON);
                                            // When neither bus attempt succeeds, the instrument is
                                            // not read this cycle and only the MonError message is
                                            // shown. Its state and timers stay as they were.
                                            if (bCaricato)
                                            {
                                                // Any exception from the protocol work below is
                                                // caught by the catch at the end of this block,
                                                // which shows it with no state change, and
                                                // the finally then releases the bus. The
                                                // per-instrument catch outside is reached only by
                                                // failures outside this block.
                                                try
                                                {
                                                    //----------------TCP IP--------------------------
                                                    if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                                                    {
                                                        // The TCP branch sends nothing. It evaluates alarm
                                                        // rows already stored in _dispositivi for this
                                                        // device, then pushes the stored views. Without an
                                                        // OnMonitoraggio handler the whole evaluation is
                                                        // skipped, so timers, states and mails of TCP
                                                        // devices are not updated.
                                                        var strID = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo.ToString();
                                                        if (OnMonitoraggio != null)
                                                        {
                                                            // Devices whose in-memory state is 1, EM or ER skip
                                                            // alarm evaluation and only get the matching error
                                                            // view in the else branch. This state test therefore
                                                            // decides which view listeners receive.
                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "1" &&
                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "EM" &&
                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "ER")
                                                            {
                                                                Strumento iStru = (Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s];
                                                                string errMsg_1 = string.Empty;
                                                                bres_errNoLink = false;
                                                                bres_errShow = false;
                                                                // Clearing the list and both flags here makes them
                                                                // describe only this device's current alarm rows,
                                                                // not anything left from earlier work in this
                                                                // instrument's block.
                                                                alAllarmi.Clear();
                                                                // Each row of the alarm-type variables carries a
                                                                // VALORE that is converted to bool and an IDVAR that
                                                                // keys the timer in iStru.Allarmi. Convert.ToBoolean
                                                                // throws on DBNull; the per-instrument catch then
                                                                // reports it and the device gets no views this
                                                                // cycle.
                                                                foreach (DataRowView drw in _dispositivi.DaiMisure(((char)Dati.dtDispositivo.TIPO_VARIABILE.ALLARME).ToString(), strID))
                                                                {
                                                                        if (Convert.ToBoolean(drw["VALORE"]))
                                                                        {
                                                                            // Any active alarm row, whether already shown or
                                                                            // not, sends the device to the alarm path instead of
                                                                            // the clean path below.
                                                                            bres_errNoLink = true;
                                                                            Timer_Allarme ta;
                                                                            // The first cycle that sees the alarm creates its
                                                                            // timer with zero elapsed time and the current
                                                                            // instant. minToShow comes from DaiDelay for this
                                                                            // variable, and the relay threshold adds
                                                                            // ALLARME_RITARDO. With DaiDelay 2 and
                                                                            // ALLARME_RITARDO 5, the alarm shows from 2 minutes,
                                                                            // mails from 3 minutes and drives the relay from 7
                                                                            // minutes after it was first seen.
                                                                            if (iStru.Allarmi[drw["IDVAR"]] == null)
                                                                            {
                                                                                ta = new Timer_Allarme();
                                                                                ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                ta.TimeAlarm = DateTime.Now;
                                                                                int iMinToShow = _dispositivi.DaiDelay(iStru.idDispositivo, (Guid)drw["IDVAR"]);
                                                                                ta.bSendMail = false;
                                                                                ta.minToShow = iMinToShow;
                                                                                ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                iStru.Allarmi.Add(drw["IDVAR"], ta);
                                                                            }
                                                                            else
                                                                            {
                                                                                // Later cycles measure the elapsed time from the
                                                                                // stored TimeAlarm. Writing the timer back keeps the
                                                                                // collection entry in step with the local copy.
                                                                                ta = (Timer_Allarme)iStru.Allarmi[drw["IDVAR"]];
                                                                                ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                iStru.Allarmi[drw["IDVAR"]] = ta;
                                                                            }
                                                                            // Once any alarm of this device reaches its relay
                                                                            // threshold, the flag stays true for the rest of the
                                                                            // rows.
                                                                            if (!bres_errTWMAExcite)
                                                                            {
                                                                                bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                            }
                                                                            // Showing, mailing and listing all wait for the
                                                                            // display delay. An alarm that is active but younger
                                                                            // than minToShow only keeps the device on the alarm
                                                                            // path.
                                                                            if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                            {
                                                                                bres_errShow = true;
                                                                                if (!ta.bSendMail)
                                                                                {
                                                                                    // The mail waits one more minute after the display
                                                                                    // delay and goes out once per timer, because
                                                                                    // bSendMail on the timer stays true until the timer
                                                                                    // is dropped. With minToShow 0 the alarm shows at
                                                                                    // once, but it is mailed only by a cycle that finds
                                                                                    // it at least one minute old.
                                                                                    if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                    {
                                                                                        bres_bSendMail = ta.bSendMail = true;
                                                                                    }
                                                                                }
                                                                                alAllarmi.Add(drw["IDVAR"]);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // An inactive row drops its timer, so an alarm that
                                                                            // comes back starts counting from zero again.
                                                                            if (iStru.Allarmi[drw["IDVAR"]] != null)
                                                                            {
                                                                                iStru.Allarmi.Remove(drw["IDVAR"]);
                                                                            }
                                                                        }
                                                                    
                                                                }
                                                                //-------
                                                                if (!bres_errNoLink)
                                                                {
                                                                    // Clean path: no alarm row is active. If either mail
                                                                    // flag is left from an earlier alarm or no-link
                                                                    // episode, a recovery mail with an empty list is
                                                                    // attempted, but only when SendMail is set.
                                                                    // NOLINK_SendMail alone leads to a state 10 record
                                                                    // without any mail.
                                                                    bool sm = false;
                                                                    if (iStru.SendMail || iStru.NOLINK_SendMail)
                                                                    {
                                                                        if (OnSendMail != null)
                                                                        {
                                                                            if (iStru.SendMail)
                                                                            { sm = OnSendMail(iStru.idDispositivo, alAllarmi, null, out errMsg_1); }
                                                                            else
                                                                            { sm = false; }
                                                                        }
                                                                        // State 10 is recorded with the recovery mail result
                                                                        // in both flag arguments, so the record shows
                                                                        // whether that mail went out.
                                                                        _dispositivi.AggiornaStato(iStru.idDispositivo, "10", string.Empty, dtLetturaInizio, 0, sm, sm);
                                                                        // Both flags are cleared only when SendMail was set
                                                                        // and the mail succeeded. A failed recovery mail
                                                                        // leaves them set, and the next clean cycle tries
                                                                        // again.
                                                                        if (iStru.SendMail & sm)
                                                                        {
                                                                            iStru.NOLINK_SendMail = iStru.SendMail = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        _dispositivi.AggiornaStato(iStru.idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    // Leaving the alarm state wipes every timer of the
                                                                    // device and re-arms the sound for the next episode,
                                                                    // so a new alarm starts counting from zero.
                                                                    iStru.Allarmi.Clear();
                                                                    iStru.Stato = "10";
                                                                    iStru.AllarmeSonoroEccitato = false;
                                                                }
                                                                else
                                                                {
                                                                    // Alarms exist but none has reached its display
                                                                    // delay. The record still says 10 while Stato
                                                                    // becomes A, and the timers keep counting on the
                                                                    // next cycles.
                                                                    if (!bres_errShow)
                                                                    {
                                                                        _dispositivi.AggiornaStato(iStru.idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    else
                                                                    {
                                                                        // The text for a shown alarm is chosen in this
                                                                        // order. When a mail is due and the list is not
                                                                        // empty, the text returned by OnSendMail is used.
                                                                        // Otherwise the generic pnlStorico_A text is used
                                                                        // when there is no per-alarm describer or nothing is
                                                                        // listed; in the remaining case the per-alarm
                                                                        // describer writes the text.
                                                                        bool sm = false;
                                                                        errMsg_1 = string.Empty;
                                                                        if (bres_bSendMail && alAllarmi.Count > 0)
                                                                        {
                                                                            if (OnSendMail != null)
                                                                            { sm = OnSendMail(iStru.idDispositivo, alAllarmi, null, out errMsg_1); }
                                                                        }
                                                                        else if ((OnGetLocaleDescriAlarm == null || alAllarmi.Count == 0) && OnGetLocaleDescri != null)
                                                                        {
                                                                            if (OnGetLocaleDescri != null)
                                                                            {
                                                                                errMsg_1 = OnGetLocaleDescri("pnlStorico_A");
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMsg_1 = OnGetLocaleDescriAlarm(iStru.idDispositivo, alAllarmi);
                                                                        }
                                                                        // Nothing is recorded when the chosen text is empty,
                                                                        // for example a sent mail that returned no text.
                                                                        // SendMail is raised only after a successful mail,
                                                                        // and that is what later triggers the recovery mail.
                                                                        if (errMsg_1 != string.Empty)
                                                                        {
                                                                            _dispositivi.AggiornaStato(iStru.idDispositivo, "A", errMsg_1, dtLetturaInizio, 0, sm, sm);
                                                                            if (sm)
                                                                            {
                                                                                iStru.SendMail = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    // Stato becomes A whenever an alarm row is active,
                                                                    // shown or not, so in memory the device is in alarm
                                                                    // even when the record above said 10.
                                                                    iStru.Stato = "A";
                                                                    // The relay is driven on every cycle while the
                                                                    // condition lasts. nrAllarmi is raised so that the
                                                                    // release at the end of the cycle does not switch
                                                                    // the relay off again. The sound fires only once,
                                                                    // until the clean path resets AllarmeSonoroEccitato.
                                                                    if (bres_errTWMAExcite)
                                                                    {
                                                                        OnShowState("ALLARME - AVVIO RELE ALLARME", true);
                                                                        if (OnEccitaReleAllarme != null)
                                                                        { OnEccitaReleAllarme(); }
                                                                        nrAllarmi += 1;
                                                                        if (iStru.AbilitaAllarmeSonoro && !iStru.AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            iStru.AllarmeSonoroEccitato = true;
                                                                        }
                                                                    }
                                                                }
                                                                // Six views are pushed in a fixed order: measures,
                                                                // parameters, alarms, DI, DO and then everything,
                                                                // each filtered by the type character and this
                                                                // device's id. The integer casts pick the
                                                                // TIPO_LETTURA value for each. sLavorazione changes
                                                                // before every call so that an escaped exception
                                                                // names the view that failed.
                                                                sLavorazione = "onmisura";
                                                                OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.MISURA)).ToString(), strID), iStru.idDispositivo);
                                                                sLavorazione = "onparametri";
                                                                OnMonitoraggio(TIPO_LETTURA.PARAMETRI, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.PARAMETRO)).ToString(), strID), iStru.idDispositivo);
                                                                sLavorazione = "onallarme";
                                                                OnMonitoraggio(TIPO_LETTURA.ALLARME, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.ALLARME)).ToString(), strID), iStru.idDispositivo);
                                                                sLavorazione = "oninput";
                                                                OnMonitoraggio(TIPO_LETTURA.STATO_INPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DI)).ToString(), strID), iStru.idDispositivo);
                                                                sLavorazione = "onoutput";
                                                                OnMonitoraggio(TIPO_LETTURA.STATO_OUTPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DO)).ToString(), strID), iStru.idDispositivo);
                                                                sLavorazione = "ontutto";
                                                                OnMonitoraggio(TIPO_LETTURA.TUTTO, _dispositivi.DaiMisure(string.Empty, strID), iStru.idDispositivo);
                                                                sLavorazione = "onfinemonitoraggio";
                                                            }
                                                            else
                                                            {
                                                                // The error views replace the readings. EM pushes
                                                                // DaiErrorMode and ER pushes DaiErrorRangeMode. Any
                                                                // other state that reaches here can only be 1, and
                                                                // it pushes the no-link view.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "EM")
                                                                {
                                                                    OnMonitoraggio(TIPO_LETTURA.ERROR_MODE,_dispositivi.DaiErrorMode(strID),((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                }
                                                                else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "ER")
                                                                {
                                                                    OnMonitoraggio(TIPO_LETTURA.ERROR_RANGEMODE,_dispositivi.DaiErrorRangeMode(strID),((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                }
                                                                else
                                                                {
                                                                    sLavorazione = "onnolink";
                                                                    OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //-----------------------------------------------
                                                    //-----------------MODBUS------------------------
                                                    else if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                                                    {
                                                        // bNoLink and bNoMode select the ER and EM outcomes
                                                        // after the read loop. Both start false for every
                                                        // instrument.
                                                        bool bNoLink = false;
                                                        bool bNoMode = false;
                                                        // Each Modbus read entry gets up to three attempts.
                                                        // nrTent is forced to 3 to leave early after a
                                                        // success or when the instrument has been disabled
                                                        // meanwhile.
                                                        int nrTent = 0;
                                                        Strumento strum = (Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s];
                                                        // The ProtMon entries are read in order. A failed
                                                        // entry leaves _bErrTimeout true, which stops the
                                                        // remaining entries and sends the instrument to the
                                                        // no-link path.
                                                        for (int p = 0; p < strum.ProtMon.Count && !_bErrTimeout; p++)
                                                        {
                                                            nrTent = 0;
                                                            while (nrTent < TENTATIVI)
                                                            {
                                                                // A fresh AutoResetEvent that nothing signals turns
                                                                // WaitOne into a plain pause of T_RITARDO
                                                                // milliseconds before every attempt, the first one
                                                                // included. With T_RITARDO 200, three failed
                                                                // attempts take at least 600 ms plus the bus time.
                                                                AutoResetEvent a = new AutoResetEvent(false);
                                                                TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                                                a.WaitOne(ts, false);
                                                                a.Close();
                                                                // Disabling the instrument while it is being read
                                                                // ends the attempts at once. The Abilitato check
                                                                // after the loop then writes no state for it.
                                                                if (!strum.Abilitato)
                                                                {
                                                                    nrTent = TENTATIVI;
                                                                    continue;
                                                                }
                                                                // The counter is raised before the send, so the
                                                                // shown attempt number starts at 1 and an unknown
                                                                // function code still uses up an attempt.
                                                                nrTent += 1;
                                                                OnShowState("Comunico con " + strum.Descri + " (tentativo n° " + nrTent.ToString() + " )", true);
                                                                ProtocolloModBus proto = (ProtocolloModBus)strum.ProtMon[p];
                                                                // The receive array is sized from the entry's
                                                                // register count, and the device address is cast to
                                                                // byte for the send.
                                                                short[] inputData = new short[proto.NrRegistri];
                                                                byte errNr = 0;
                                                                // Function codes 1 to 4 map to SendF1 to SendF4 with
                                                                // the same arguments. Every successful read is
                                                                // decoded by ModBus_DecodificaLettura, which fills
                                                                // the same flags and list that the state logic after
                                                                // the loop reads.
                                                                switch (proto.CodiceFunzione)
                                                                { 
                                                                    case 1:
                                                                        // A send that succeeds and decodes clears
                                                                        // _bErrTimeout and sets nrTent to 3, so the continue
                                                                        // leaves the attempt loop and the next entry is
                                                                        // read.
                                                                        if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF1((byte)strum.Indirizzo, proto.RegistroPartenza, proto.NrRegistri, ref inputData, ref errNr))
                                                                        { 
                                                                            string errMsg_2 = string.Empty;
                                                                            if (ModBus_DecodificaLettura(strum, proto, inputData, _dispositivi, dtLetturaInizio,
                                                                                                         ref bres_errNoLink, ref bres_errTWMAExcite, ref bres_errShow,
                                                                                                         ref bres_bSendMail, alAllarmi, ref errMsg_2))
                                                                            {
                                                                                _bErrTimeout = false;
                                                                                nrTent = TENTATIVI;
                                                                                continue;
                                                                            }
                                                                            else
                                                                            {
                                                                                // A decode failure is treated like a timeout: the
                                                                                // flag is set, and the continue starts another
                                                                                // attempt while any remain. The flag is cleared
                                                                                // again only if a later attempt succeeds.
                                                                                OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F1: ERRORE " + errMsg_2,false);
                                                                                _bErrTimeout = true;
                                                                                continue;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // A failed send reports the error byte returned
                                                                            // through errNr and counts as a timeout for this
                                                                            // attempt.
                                                                            OnShowMessage("Monitoraggio.SendF1: ERRORE " + errNr.ToString(),false);
                                                                            _bErrTimeout = true;
                                                                            continue;
                                                                        }
                                                                    case 2:
                                                                        // Function code 2 follows the same success and
                                                                        // failure steps as code 1, going through SendF2.
                                                                        if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF2((byte)strum.Indirizzo, proto.RegistroPartenza, proto.NrRegistri, ref inputData, ref errNr))
                                                                        {
                                                                            string errMsg_2 = string.Empty;
                                                                            if (ModBus_DecodificaLettura(strum, proto, inputData, _dispositivi, dtLetturaInizio,
                                                                                                         ref bres_errNoLink, ref bres_errTWMAExcite, ref bres_errShow,
                                                                                                         ref bres_bSendMail, alAllarmi, ref errMsg_2))
                                                                            {
                                                                                _bErrTimeout = false;
                                                                                nrTent = TENTATIVI;
                                                                                continue;
                                                                            }
                                                                            else
                                                                            {
                                                                                OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F2: ERRORE " + errMsg_2,false);
                                                                                _bErrTimeout = true;
                                                                                continue;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            OnShowMessage("Monitoraggio.SendF2: ERRORE " + errNr.ToString(),false);
                                                                            _bErrTimeout = true;
                                                                            continue;
                                                                        }
                                                                    case 3:
                                                                        // Function code 3 goes through SendF3. The decoder
                                                                        // again receives the shared flags by ref, so what it
                                                                        // finds here adds to what earlier entries found.
                                                                        if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF3((byte)strum.Indirizzo, proto.RegistroPartenza, proto.NrRegistri, ref inputData, ref errNr))
                                                                        {
                                                                            string errMsg_2  = string.Empty;
                                                                            if (ModBus_DecodificaLettura(strum, proto, inputData, _dispositivi, dtLetturaInizio,
                                                                                                         ref bres_errNoLink, ref bres_errTWMAExcite, ref bres_errShow,
                                                                                                         ref bres_bSendMail, alAllarmi, ref errMsg_2))
                                                                            {
                                                                                _bErrTimeout = false;
                                                                                nrTent = TENTATIVI;
                                                                                continue;
                                                                            }
                                                                            else 
                                                                            { 
                                                                                OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F3: ERRORE" + errMsg_2,false);
                                                                                _bErrTimeout = true;
                                                                                continue;
                                                                            }
                                                                        }
                                                                        else 
                                                                        { 
                                                                            OnShowMessage("Monitoraggio.SendF3: ERRORE " + errNr.ToString(),false);
                                                                            _bErrTimeout = true;
                                                                            continue;
                                                                        }
                                                                    case 4:
                                                                        // Function code 4 goes through SendF4, with the same
                                                                        // retry and flag rules as the other codes.
                                                                        if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF4((byte)strum.Indirizzo, proto.RegistroPartenza, proto.NrRegistri, ref inputData, ref errNr))
                                                                        {
                                                                            string errMsg_3  = string.Empty;
                                                                            if (ModBus_DecodificaLettura(strum, proto, inputData, _dispositivi, dtLetturaInizio,
                                                                                                         ref bres_errNoLink, ref bres_errTWMAExcite, ref bres_errShow,
                                                                                                         ref bres_bSendMail, alAllarmi, ref errMsg_3))
                                                                            {
                                                                                _bErrTimeout = false;
                                                                                nrTent = TENTATIVI;
                                                                                continue;
                                                                            }
                                                                            else 
                                                                            { 
                                                                                OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F4: ERRORE" + errMsg_3,false);
                                                                                _bErrTimeout = true;
                                                                                continue; 
                                                                            }
                                                                        }
                                                                        else 
                                                                        { 
                                                                            OnShowMessage("Monitoraggio.SendF4: ERRORE " + errNr.ToString(),false);
                                                                            _bErrTimeout = true;
                                                                            continue;
                                                                        }
                                                                    // Any other function code reads nothing and leaves
                                                                    // _bErrTimeout unchanged. Because nrTent was already
                                                                    // raised, the entry gets three pauses and is then
                                                                    // passed over.
                                                                    default:
                                                                        continue;
                                                                }
                                                            }
                                                            // Clears the attempt text once an entry is finished.
                                                            OnShowState("", true);
                                                        }
                                                        // The state logic runs only for instruments still
                                                        // enabled after the reads. A device disabled
                                                        // meanwhile keeps its previous record and gets no
                                                        // views.
                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Abilitato)
                                                        {
                                                            string errMsg_5 = string.Empty;
                                                            // A timeout or message error on any entry gives the
                                                            // no-link outcome. It takes priority over the mode
                                                            // errors and over any alarms found in entries read
                                                            // before the failure.
                                                            if (_bErrTimeout || _bErrMsg)
                                                            {
                                                                sLavorazione = "no link";
                                                                OnShowState("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                // The no-link timer starts on the first failed cycle
                                                                // and only advances on later ones. Relay, sound and
                                                                // mail wait until it reaches ALLARME_RITARDO plus
                                                                // the instrument's RitardoAllarme_NOLINK minutes.
                                                                // With 5 and 10, the first failed cycle starts the
                                                                // timer and every failed cycle from 15 minutes on
                                                                // drives the relay.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "1")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // Here relay and sound also depend on node switches:
                                                                        // ALLARME_RELE and ALLARME_ACUSTICO must read S.
                                                                        // nrAllarmi is raised even when the relay switch is
                                                                        // off.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("NO LINK - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        // The sound needs the node switch, the instrument's
                                                                        // own enable flag and a handler. It then fires once
                                                                        // until a clean cycle clears AllarmeSonoroEccitato.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        // The no-link code 1 is added to whatever alarm ids
                                                                        // are already gathered, and the mail goes once per
                                                                        // episode, guarded by NOLINK_SendMail.
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            alAllarmi.Add("1");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                // An empty mail text is replaced by the localized
                                                                                // pnlStorico_1 text before it is recorded.
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_1"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                // The minutes argument is the elapsed no-link time
                                                                                // truncated by the int cast, so 15.8 minutes is
                                                                                // recorded as 15. SendMail is raised so the first
                                                                                // clean cycle sends a recovery mail.
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        // Counting here keeps the relay from being released
                                                                        // at the end of this cycle.
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "1";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    // First failed cycle: the assignments above switch
                                                                    // Stato to 1, zero the timer, take the current time
                                                                    // as its start and re-arm the mail. Forced_Log then
                                                                    // writes the change once with the localized text.
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_1"); }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", desc);
                                                                }
                                                                // Every failed cycle ends with a state 1 record and
                                                                // the elapsed minutes, which are 0 on the first
                                                                // cycle, whether or not a mail went out.
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_1"); }
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                // With deep logging on, the no-link outcome is also
                                                                // written to the log file.
                                                                if (_bDeepLog) { LogFile.Log("          NO LINK", _nomeFileLog); }
                                                            }
                                                            else if (bNoMode)
                                                            {
                                                                // The EM path reuses the no-link timer fields and
                                                                // thresholds. Moving from no-link to EM therefore
                                                                // restarts the timer, because Stato is not EM yet.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "EM")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // As on the no-link path, the relay switch only
                                                                        // gates the relay itself; the count below still
                                                                        // rises.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("ERROR MODE - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        // The sound rule matches the no-link path: node
                                                                        // switch, instrument flag, not yet fired and a
                                                                        // handler.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            // The code EM is appended to alAllarmi for the mail,
                                                                            // after any ids gathered earlier in this
                                                                            // instrument's reads.
                                                                            alAllarmi.Add("EM");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                // The mailed record carries EM, the truncated
                                                                                // elapsed minutes and both flags true.
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "EM";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    // Forced_Log writes the EM change once, on the cycle
                                                                    // the state is entered.
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", desc);
                                                                }
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                // Every EM cycle records EM with the elapsed minutes
                                                                // under the pnlStorico_EM text.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else if (bNoLink)
                                                            {
                                                                // The ER path, taken when bNoLink is set, mirrors
                                                                // the EM path with the code ER and the pnlStorico_ER
                                                                // text. A switch between EM and ER also restarts the
                                                                // shared timer.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "ER")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // Relay for ER waits for the same threshold,
                                                                        // ALLARME_RITARDO plus RitardoAllarme_NOLINK.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("ERROR RANGE MODE - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            // The code ER is appended to the gathered ids before
                                                                            // mailing.
                                                                            alAllarmi.Add("ER");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "ER";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    // Forced_Log marks the start of the ER episode once.
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", desc);
                                                                }
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                // Every ER cycle writes ER with the elapsed minutes,
                                                                // independent of any mail.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else
                                                            {
                                                                // Normal path: the reads worked, so the outcome
                                                                // depends only on the flags and list filled by
                                                                // ModBus_DecodificaLettura.
                                                                sLavorazione = "monitorato";
                                                                // With no alarm found, a pending mail flag leads to
                                                                // a recovery attempt. The list is emptied first so
                                                                // that the mail carries no alarm ids.
                                                                if (!bres_errNoLink)
                                                                {
                                                                    bool sm = false;
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail || ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                    {
                                                                        if (alAllarmi.Count > 0)
                                                                        { alAllarmi.Clear(); }
                                                                        if (OnSendMail != null)
                                                                        {
                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail)
                                                                            { sm = OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5); }
                                                                            else
                                                                            { sm = false; }
                                                                        }
                                                                        // State 10 is written with the recovery mail result
                                                                        // in both flag arguments.
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, sm, sm);
                                                                        // The flags stay set after a failed recovery mail,
                                                                        // so the next clean cycle tries again. The bitwise &
                                                                        // on two bools gives the same result as &&.
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail & sm)
                                                                        {
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Nothing was pending, so a plain state 10 record is
                                                                        // written.
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "10";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = false;
                                                                }
                                                                else
                                                                {
                                                                    // An alarm was found but is not shown yet. The
                                                                    // record stays 10 while Stato becomes A below, so
                                                                    // Stato no longer reads 10 on the next cycle.
                                                                    if (!bres_errShow)
                                                                    {
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    else
                                                                    {
                                                                        // When a mail is due, its returned text is used.
                                                                        // Otherwise a localizer supplies the text, in the
                                                                        // same order as in the TCP branch.
                                                                        bool sm = false;
                                                                        errMsg_5 = string.Empty;
                                                                        if (bres_bSendMail && alAllarmi.Count > 0)
                                                                        {
                                                                            if (OnSendMail != null)
                                                                            { sm = OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5); }
                                                                        }
                                                                        else if ((OnGetLocaleDescriAlarm == null || alAllarmi.Count == 0) && OnGetLocaleDescri != null)
                                                                        {
                                                                            if (OnGetLocaleDescri != null)
                                                                            { errMsg_5 = OnGetLocaleDescri("pnlStorico_A"); }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMsg_5 = OnGetLocaleDescriAlarm(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi);
                                                                        }
                                                                        // An empty text, such as a mail that returned none,
                                                                        // writes no record and leaves SendMail as it was.
                                                                        if (errMsg_5 != string.Empty)
                                                                        {
                                                                            _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "A", errMsg_5, dtLetturaInizio, 0, sm, sm);
                                                                            if (sm)
                                                                            {
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "A";
                                                                    // On this path relay and sound follow the alarm
                                                                    // timers, and the node switches ALLARME_RELE and
                                                                    // ALLARME_ACUSTICO are not read.
                                                                    if (bres_errTWMAExcite)
                                                                    {
                                                                        OnShowState("ALLARME - AVVIO RELE ALLARME", true);
                                                                        if (OnEccitaReleAllarme != null)
                                                                        { OnEccitaReleAllarme(); }
                                                                        nrAllarmi += 1;
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // The Modbus branch then pushes views chosen by the
                                                            // Stato just set: the six reading views unless Stato
                                                            // is 1, EM or ER, otherwise the matching error view.
                                                            string strID = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo.ToString();
                                                            if (OnMonitoraggio != null)
                                                            {
                                                                // This runs only when an OnMonitoraggio handler is
                                                                // attached; the states and records above are written
                                                                // either way.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "1" &&
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "EM" &&
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "ER")
                                                                {
                                                                    sLavorazione = "onmisura";
                                                                    OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.MISURA)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onparametri";
                                                                    OnMonitoraggio(TIPO_LETTURA.PARAMETRI, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.PARAMETRO)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onallarme";
                                                                    OnMonitoraggio(TIPO_LETTURA.ALLARME, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.ALLARME)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "oninput";
                                                                    OnMonitoraggio(TIPO_LETTURA.STATO_INPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DI)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onoutput";
                                                                    OnMonitoraggio(TIPO_LETTURA.STATO_OUTPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DO)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "ontutto";
                                                                    OnMonitoraggio(TIPO_LETTURA.TUTTO, _dispositivi.DaiMisure(string.Empty, strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onfinemonitoraggio";
                                                                }
                                                                else
                                                                {
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "EM")
                                                                    {
                                                                        // EM shows the error mode view instead of the
                                                                        // readings.
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                    else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "ER")
                                                                    {
                                                                        // ER shows the error range mode view.
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                    else
                                                                    {
                                                                        sLavorazione = "onnolink";
                                                                        // State 1 shows the no-link view.
                                                                        OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //-----------------------------------------------
                                                    //-----------------ALTRI PROTOCOLLI--------------
                                                    else
                                                    {
                                                        // Request and response branch for the remaining port
                                                        // types. Each ProtMon entry holds a fixed request,
                                                        // DomCostante, and an expected response length. The
                                                        // loop stops at the first entry that ends in a
                                                        // timeout, a bad answer after three attempts, a mode
                                                        // mismatch or a configuration out of range.
                                                        sLavorazione = "trasmetto";
                                                        // After the loop, bres_errCom leads to the EM
                                                        // outcome and bres_errConfToSend to the ER outcome.
                                                        bool bres_errCom = false;
                                                        bool bres_errConfToSend = false;
                                                        for (int p = 0; !_bErrMsg && !_bErrTimeout && !bres_errConfToSend && !bres_errCom && p < ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon.Count; p++)
                                                        {
                                                            // For WithMode instruments, COMListen marks the
                                                            // entry whose command code and equipment type equal
                                                            // those configured for reading the mode.
                                                            bool COMListen = false;
                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).WithMode)
                                                            {
                                                                COMListen = (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).CodiceComando == ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ToConfigByMOD_CodCom) & (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).TipoApparecchiatura == ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ToConfigByMOD_TypeApp);
                                                                // While the instrument still waits to be configured
                                                                // through its mode, only that mode entry is sent.
                                                                // Every other entry is skipped without a pause.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ToConfigByMOD && !COMListen)
                                                                {
                                                                    continue;
                                                                }
                                                            }
                                                            // One event that nothing signals gives a T_RITARDO
                                                            // millisecond pause before each entry. Unlike the
                                                            // Modbus branch, retries of the same entry follow
                                                            // one another with no pause.
                                                            AutoResetEvent a = new AutoResetEvent(false);
                                                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                                            a.WaitOne(ts, false);
                                                            a.Close();

                                                            int nrTent = 0;
                                                            // bSendOrRespOK ends the attempts once an entry is
                                                            // handled, whether by a decode, a mode mismatch or a
                                                            // reconfiguration.
                                                            bool bSendOrRespOK = false;
                                                            while (nrTent < TENTATIVI && !bSendOrRespOK)
                                                            {
                                                                // A disabled instrument ends both the attempts and
                                                                // the entry loop through the else at the bottom.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Abilitato)
                                                                {
                                                                    // Each attempt starts clean: both error fields are
                                                                    // cleared, the receive buffer is emptied and
                                                                    // _attesaRisposta is reset, so an earlier signal
                                                                    // cannot end this wait.
                                                                    _bErrTimeout = false;
                                                                    _bErrMsg = false;
                                                                    _ReceiveBuffer.Clear();
                                                                    _attesaRisposta.Reset();
                                                                    // Deep logging writes the request twice, in decimal
                                                                    // and as four-digit hex, together with the address,
                                                                    // the command and, when the entry has one, the
                                                                    // equipment type.
                                                                    if (_bDeepLog)
                                                                    {
                                                                        LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                                                                        LogFile.Log("         STR: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, _nomeFileLog);
                                                                        LogFile.Log("         ADD: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Indirizzo.ToString(), _nomeFileLog);
                                                                        LogFile.Log("         COM: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).CodiceComando, _nomeFileLog);
                                                                        if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosCodTipoApparecchiatura > -1)
                                                                            LogFile.Log("         TIPO: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).TipoApparecchiatura.ToString(), _nomeFileLog);
                                                                        string msg = "          MSG:";
                                                                        for (int m = 0; m < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).DomCostante.Length; m++)
                                                                        { msg += " " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).DomCostante[m].ToString(); }
                                                                        LogFile.Log(msg, _nomeFileLog);
                                                                        msg = "          MSG:";
                                                                        for (int m = 0; m < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).DomCostante.Length; m++)
                                                                        { msg += " " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).DomCostante[m].ToString("X4"); }
                                                                        LogFile.Log(msg, _nomeFileLog);
                                                                        LogFile.Log("     >> ", _nomeFileLog);
                                                                    }
                                                                    // The attempt number shown in this branch starts at
                                                                    // 0, since nrTent is only raised after a failure.
                                                                    OnShowState("Comunico con " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri + " (tentativo n° " + nrTent.ToString() + " )", true);
                                                                    ((Porta)_infoNodo.Porte[i]).porta.SendBuffer(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).DomCostante, ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).LenRisposta, ((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000);
                                                                    // The timeout thread is reset and started again for
                                                                    // every attempt, running TimeOut under the name
                                                                    // STR_TIMEOUT_MON.
                                                                    ThreadUtilities.ResettaThread(_timeoutThread, _timeoutSincroThread);
                                                                    ThreadUtilities.AvviaThread(ref _timeoutThread, _timeoutSincroThread, TimeOut, "STR_TIMEOUT_MON", ThreadPriority.Normal);
                                                                    // This WaitOne has no time limit: the thread stays
                                                                    // here until _attesaRisposta is signalled, and
                                                                    // _bErrTimeout then tells a timeout from an answer.
                                                                    // Cancellation is not checked during the wait. A
                                                                    // Thread.Interrupt ends it through the
                                                                    // ThreadInterruptedException handler.
                                                                    _attesaRisposta.WaitOne();
                                                                    // A timeout costs one attempt and leaves
                                                                    // _bErrTimeout true. After the third one the while
                                                                    // ends with the flag still set, the entry loop stops
                                                                    // and the instrument takes the no-link path.
                                                                    if (_bErrTimeout)
                                                                    {
                                                                        nrTent += 1;
                                                                        OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Once an answer is in, the timeout thread is reset
                                                                        // so that it cannot flag this attempt afterwards.
                                                                        ThreadUtilities.ResettaThread(_timeoutThread, _timeoutSincroThread);
                                                                        OnShowState("", true);
                                                                        // Any exception while checking or decoding, such as
                                                                        // a parse error or an index past the buffer, counts
                                                                        // as a failed attempt in the catch below instead of
                                                                        // leaving the instrument.
                                                                        try
                                                                        {
                                                                            // With deep logging on, the received bytes are
                                                                            // written in decimal and as four-digit hex before
                                                                            // any check runs.
                                                                            if (_bDeepLog)
                                                                            {
                                                                                string msg = "RICEZIONE >> ";
                                                                                LogFile.Log(msg, _nomeFileLog);
                                                                                msg = "          MSG:";
                                                                                for (int m = 0; m < _ReceiveBuffer.Count; m++)
                                                                                { msg += " " + _ReceiveBuffer[m].ToString(); }
                                                                                LogFile.Log(msg, _nomeFileLog);
                                                                                msg = "          MSG:";
                                                                                for (int m = 0; m < _ReceiveBuffer.Count; m++)
                                                                                { msg += " " + Convert.ToInt16(_ReceiveBuffer[m]).ToString("X4"); }
                                                                                LogFile.Log(msg, _nomeFileLog);
                                                                            }
                                                                            // The answer is checked in this order: exact length,
                                                                            // command code, equipment type, address, checksum,
                                                                            // then complemented checksum. The first failing
                                                                            // check leaves bres_errCtrl false and the checks
                                                                            // after it are skipped.
                                                                            if (_ReceiveBuffer.Count == ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).LenRisposta)
                                                                            {
                                                                                bool bres_errCtrl = true;
                                                                                // CodiceComando is stored as hex text and compared
                                                                                // with the value of the byte at PosCodComando. For
                                                                                // example, a code of 1A parses to 26, and the answer
                                                                                // must hold 26 at that position.
                                                                                int x = Int32.Parse(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                                                                                int y = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosCodComando].ToString());
                                                                                bres_errCtrl = x == y;
                                                                                // The equipment type comparison is skipped when the
                                                                                // entry's position for it is -1.
                                                                                if (bres_errCtrl && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosCodTipoApparecchiatura != -1)
                                                                                {
                                                                                    x = ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).TipoApparecchiatura;
                                                                                    y = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosCodTipoApparecchiatura].ToString());
                                                                                    bres_errCtrl = x == y;
                                                                                }
                                                                                if (bres_errCtrl)
                                                                                {
                                                                                    int Indirizzo = -1;
                                                                                    // When PosIndirizzo_TWM is -1, the address is the
                                                                                    // single byte at PosIndirizzo. Otherwise the bytes
                                                                                    // at both positions are read as two ASCII characters
                                                                                    // and parsed, so the characters 1 and 7 give address
                                                                                    // 17.
                                                                                    if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosIndirizzo_TWM == -1)
                                                                                    {
                                                                                        Indirizzo = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosIndirizzo].ToString());
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        ASCIIEncoding ae = new ASCIIEncoding();
                                                                                        byte[] b = new byte[2];
                                                                                        b[0] = byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosIndirizzo].ToString());
                                                                                        b[1] = byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosIndirizzo_TWM].ToString());
                                                                                        Indirizzo = int.Parse(ae.GetString(b));
                                                                                    }
                                                                                    // An answer from a different address fails the check
                                                                                    // even if everything else matched.
                                                                                    bres_errCtrl = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Indirizzo == Indirizzo;
                                                                                }
                                                                                // Checksum checks run only for positions above 0.
                                                                                // CalcolaChKsum gets the whole buffer, the range in
                                                                                // ChkSumRisposta and the received checksum byte, and
                                                                                // the answer passes only when it returns -1.
                                                                                if (bres_errCtrl && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosChkSumRisposta > 0)
                                                                                {
                                                                                    bres_errCtrl = Funzioni.CalcolaChKsum(_ReceiveBuffer,
                                                                                        ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).ChkSumRisposta[1],
                                                                                        false, int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosChkSumRisposta].ToString()), true) == -1;
                                                                                }
                                                                                // The complemented checksum uses the same range and
                                                                                // differs only in the fourth argument and the byte
                                                                                // it is compared with.
                                                                                if (bres_errCtrl && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosChkSumCompRisposta > 0)
                                                                                {
                                                                                    bres_errCtrl = Funzioni.CalcolaChKsum(_ReceiveBuffer,
                                                                                        ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).ChkSumRisposta[1],
                                                                                        true, int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).PosChkSumCompRisposta].ToString()), true) == -1;
                                                                                }
                                                                                if (bres_errCtrl)
                                                                                {
                                                                                    // Mode handling runs only for the mode-reading entry
                                                                                    // of a WithMode instrument. The mode value is the
                                                                                    // byte at ToConfigByMOD_Pos.
                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).WithMode & COMListen)
                                                                                    {
                                                                                        int iRet = Convert.ToInt32(_ReceiveBuffer[((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ToConfigByMOD_Pos]);
                                                                                        // An instrument still to be configured takes the
                                                                                        // mode it reports. If that mode is above DaiMaxMOD
                                                                                        // for its module, the configuration error ends the
                                                                                        // entry loop; otherwise ConfiguraStrumento stores
                                                                                        // it.
                                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ToConfigByMOD)
                                                                                        {
                                                                                            if (Dati.dtModuli.DaiMaxMOD(_dbConn.connectionString, ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idModulo) < iRet)
                                                                                            {
                                                                                                bres_errConfToSend = true;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                int iConfRet = Dati.dtDispositivo.ConfiguraStrumento(_dbConn.connectionString, ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, iRet);
                                                                                                // When ConfiguraStrumento does not return -1, the
                                                                                                // Strumento object is rebuilt and replaces the old
                                                                                                // one in the port list, and its variables are added
                                                                                                // through AggiungiMonitoraggi. AggiornaTPC runs when
                                                                                                // the result is 1. Later expressions index the list
                                                                                                // again, so they see the new object.
                                                                                                if (iConfRet != -1)
                                                                                                {
                                                                                                    Strumento strum = RicreaOggettoStrumento(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                                                    // A failed rebuild (null) keeps the old object and counts as -1.
                                                                                                    if (strum == null)
                                                                                                        iConfRet = -1;
                                                                                                    else
                                                                                                    {
                                                                                                        ((Porta)_infoNodo.Porte[i]).strumenti[s] = strum;
                                                                                                        _dispositivi.AggiungiMonitoraggi(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                                                    }
                                                                                                    if (iConfRet == 1 && AggiornaTPC != null)
                                                                                                    {
                                                                                                        AggiornaTPC();
                                                                                                    }
                                                                                                }
                                                                                                // When the instrument was rebuilt, p is set to -1 so
                                                                                                // that the for loop's increment restarts at entry 0
                                                                                                // with the rebuilt instrument.
                                                                                                // bSendOrRespOK makes the continue leave the attempt
                                                                                                // loop first.
                                                                                                bSendOrRespOK = true;
                                                                                                if (iConfRet != -1)
                                                                                                    p = -1;
                                                                                                continue;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // A configured instrument that reports a mode other
                                                                                            // than ValMode raises bres_errCom, which ends the
                                                                                            // entry loop and gives the EM outcome.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ValMode != iRet)
                                                                                            {
                                                                                                bres_errCom = true;
                                                                                                bSendOrRespOK = true;
                                                                                                continue;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // Reached only when every check passed and the mode,
                                                                                    // if any, was accepted.
                                                                                    if (_bDeepLog)
                                                                                        LogFile.Log("          VERIFICATO >> DECODIFICO ", _nomeFileLog);
                                                                                    // The TWMT and SLIM100TL series carry one reading as
                                                                                    // four ASCII characters at fixed positions 5 to 8
                                                                                    // and use only the first measure of the entry. The
                                                                                    // generic position-based decoding is not used for
                                                                                    // them.
                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).sAcronimoSerie == "TWMT" || ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).sAcronimoSerie == "SLIM100TL")
                                                                                    {
                                                                                        float fMisAttuale = 0;
                                                                                        byte[] b = new byte[4] { (byte)_ReceiveBuffer[5], (byte)_ReceiveBuffer[6], (byte)_ReceiveBuffer[7], (byte)_ReceiveBuffer[8] };
                                                                                        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                                                                                        char[] chars = new char[encoding.GetCharCount(b, 0, 4)];
                                                                                        encoding.GetChars(b, 0, 4, chars, 0);
                                                                                        // The first character gives the sign, and the next
                                                                                        // three are tens, units and tenths. So -, 1, 2, 3
                                                                                        // gives -12.3, and 0, 4, 5, 0 gives 45.0. A
                                                                                        // non-digit in positions 6 to 8 makes float.Parse
                                                                                        // throw, and that counts as a failed attempt.
                                                                                        fMisAttuale = ((chars[0] == '-' ? -1 : 1) * (float.Parse(chars[1].ToString()) * 10 + float.Parse(chars[2].ToString()) + float.Parse(chars[3].ToString()) * 0.1f));
                                                                                        int num_livellotrasm = 0;
                                                                                        string msg = string.Empty;
                                                                                        bool bres_misura = false;
                                                                                        // AggiornaVariabile takes the value by ref and
                                                                                        // returns a state. The returned values 4 and 5 start
                                                                                        // or advance an alarm timer, keyed with the suffix
                                                                                        // _MAX for 4 and _MIN for 5.
                                                                                        int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                    ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura,
                                                                                                                    ref fMisAttuale,
                                                                                                                    ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).Vis,
                                                                                                                    ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).Save,
                                                                                                                    dtLetturaInizio,
                                                                                                                    ref msg,
                                                                                                                    ref bres_misura);
                                                                                        //METTO A POSTO I CONTATORI PER TIPO DI ALLARME
                                                                                        if (nuovoStato == 5 || nuovoStato == 4)
                                                                                        {
                                                                                            // The key joins the measure id with the suffix, so
                                                                                            // the two limits of one measure keep separate
                                                                                            // timers.
                                                                                            string idAlm = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura.ToString() + ((nuovoStato == 4) ? "_MAX" : "_MIN");
                                                                                            // io_No_Link is true when the instrument ended its
                                                                                            // last cycle clean with Stato 10. An existing timer
                                                                                            // is then thrown away and restarted from zero
                                                                                            // instead of resuming its old count.
                                                                                            bool io_No_Link = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "10";

                                                                                            // Any breach sends the instrument to the alarm path,
                                                                                            // even before it is shown.
                                                                                            bres_errNoLink = true;
                                                                                            Timer_Allarme ta;

                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] != null)
                                                                                            {
                                                                                                if (io_No_Link)
                                                                                                {
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(idAlm);
                                                                                                    ta = new Timer_Allarme();
                                                                                                    ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    ta.TimeAlarm = DateTime.Now;
                                                                                                    int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                        ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                                    ta.bSendMail = false;
                                                                                                    ta.minToShow = iMinToShow;
                                                                                                    ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // Otherwise the timer resumes and its elapsed time
                                                                                                    // is measured from the original TimeAlarm.
                                                                                                    ta = (Timer_Allarme)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm];
                                                                                                    ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] = ta;
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // A first breach creates a timer with zero elapsed
                                                                                                // time; its thresholds come from DaiDelay for this
                                                                                                // measure plus ALLARME_RITARDO for the relay.
                                                                                                ta = new Timer_Allarme();
                                                                                                ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                ta.TimeAlarm = DateTime.Now;
                                                                                                int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                    ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                                ta.bSendMail = false;
                                                                                                ta.minToShow = iMinToShow;
                                                                                                ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                            }

                                                                                            // With DaiDelay 0 and ALLARME_RITARDO 3, the first
                                                                                            // cycle already lists the alarm, a cycle at least 1
                                                                                            // minute later mails it, and a cycle at 3 minutes
                                                                                            // drives the relay.
                                                                                            if (!bres_errTWMAExcite)
                                                                                            {
                                                                                                bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                                            }
                                                                                            // Only an alarm past its display delay is listed,
                                                                                            // and its mail is requested once, one minute after
                                                                                            // that delay.
                                                                                            if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                                            {
                                                                                                bres_errShow = true;
                                                                                                if (!ta.bSendMail)
                                                                                                {
                                                                                                    if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                                    {
                                                                                                        bres_bSendMail = ta.bSendMail = true;
                                                                                                    }
                                                                                                }
                                                                                                alAllarmi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Back within limits: if any timer exists, every
                                                                                            // timer of the instrument is dropped, not only this
                                                                                            // measure's, and bres_bSendMail is set for the mail
                                                                                            // decision.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Count > 0)
                                                                                            {
                                                                                                bres_bSendMail = true;
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Clear();
                                                                                            }
                                                                                        }
                                                                                        // One decoded answer ends the attempts for this
                                                                                        // entry.
                                                                                        bSendOrRespOK = true;
                                                                                    } else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).sAcronimoSerie == "TWMUR" ||
                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).sAcronimoSerie == "TWMP")
                                                                                    {
                                                                                        // TWMUR and TWMP take the byte at position 7 and
                                                                                        // scale it linearly from Val4mA: the byte minus 51
                                                                                        // is multiplied by Val200mA minus Val4mA and divided
                                                                                        // by 203, which is 251 minus 48. With Val4mA 0,
                                                                                        // Val200mA 203 and a byte of 151 the result is 100.
                                                                                        float fMisAttuale = 0;
                                                                                        fMisAttuale = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Val4mA + ((byte)_ReceiveBuffer[7] - 51) * (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Val200mA - ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Val4mA) / (251 - 48);
                                                                                        int num_livellotrasm = 0;
                                                                                        string msg = string.Empty;
                                                                                        bool bres_misura = false;
                                                                                        int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, 
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura, 
                                                                                            ref fMisAttuale,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).Vis,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).Save,
                                                                                            dtLetturaInizio,
                                                                                            ref msg,
                                                                                            ref bres_misura);
                                                                                        //METTO A POSTO I CONTATORI PER TIPO DI ALLARME
                                                                                        if (nuovoStato == 5 || nuovoStato == 4)
                                                                                        {
                                                                                            // The same restart rule applies to this series: when
                                                                                            // Stato was 10, a timer left from an earlier episode
                                                                                            // is replaced with a fresh one.
                                                                                            bool io_No_Link = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "10";
                                                                                            bres_errNoLink = true;
                                                                                            Timer_Allarme ta;

                                                                                            // The key again separates the _MAX and _MIN timers
                                                                                            // of the single measure.
                                                                                            string idAlm = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura.ToString() + ((nuovoStato == 4) ? "_MAX" : "_MIN");
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] != null)
                                                                                            {
                                                                                                if (io_No_Link)
                                                                                                {
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(idAlm);
                                                                                                    ta = new Timer_Allarme();
                                                                                                    ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    ta.TimeAlarm = DateTime.Now;
                                                                                                    int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                        ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                                    ta.bSendMail = false;
                                                                                                    ta.minToShow = iMinToShow;
                                                                                                    ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // A resumed timer keeps its first TimeAlarm, so the
                                                                                                    // elapsed time covers every cycle of the episode.
                                                                                                    ta = (Timer_Allarme)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm];
                                                                                                    ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] = ta;
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // A new breach starts its timer here, with DaiDelay
                                                                                                // for the display delay and ALLARME_RITARDO added
                                                                                                // for the relay.
                                                                                                ta = new Timer_Allarme();
                                                                                                ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                ta.TimeAlarm = DateTime.Now;
                                                                                                int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                    ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                                ta.bSendMail = false;
                                                                                                ta.minToShow = iMinToShow;
                                                                                                ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                            }
                                                                                            // The relay flag is set by the first timer that
                                                                                            // reaches its threshold and is not cleared later in
                                                                                            // this instrument.
                                                                                            if (!bres_errTWMAExcite)
                                                                                            {
                                                                                                bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                                            }
                                                                                            // The listed id is the measure id itself, without
                                                                                            // the suffix.
                                                                                            if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                                            {
                                                                                                bres_errShow = true;
                                                                                                if (!ta.bSendMail)
                                                                                                {
                                                                                                    if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                                    {
                                                                                                        bres_bSendMail = ta.bSendMail = true;
                                                                                                    }
                                                                                                }
                                                                                                alAllarmi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[num_livellotrasm]).idMisura);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // A reading within limits clears every timer of the
                                                                                            // instrument and asks for a mail on the changed
                                                                                            // list.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Count > 0)
                                                                                            {
                                                                                                bres_bSendMail = true;
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Clear();
                                                                                            }
                                                                                        }
                                                                                        // Ends the attempts for this entry after the single
                                                                                        // measure is stored.
                                                                                        bSendOrRespOK = true;
                                                                                    }
                                                                                    else
                                                                                    { 
                                                                                        // Generic decoding handles four groups in order, all
                                                                                        // taken from byte positions in the answer: measures,
                                                                                        // then states, then alarms, then parameters.
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          MISURE ", _nomeFileLog);
                                                                                        for (int k = 0; k < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure.Count; k++)
                                                                                        {
                                                                                            string idVar = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura.ToString();
                                                                                            float fMisAttuale = 0;
                                                                                            // Each measure is a sum of addends. A constant
                                                                                            // addend adds its coefficient times its constant;
                                                                                            // any other adds its coefficient times the byte at
                                                                                            // iPos. With addends (256, position 5) and (1,
                                                                                            // position 6) and bytes 1 and 44, the measure is
                                                                                            // 300.
                                                                                            for (int l = 0; l < ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi.Count; l++)
                                                                                            {
                                                                                                float fCoeff = (float)((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).dCoeff;
                                                                                                float fValOttRadice = 0;
                                                                                                if (((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).bConst)
                                                                                                {
                                                                                                    fValOttRadice = ((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).vValoreCostante;
                                                                                                    fMisAttuale += fCoeff * fValOttRadice;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    fValOttRadice = float.Parse(_ReceiveBuffer[((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).iPos].ToString());
                                                                                                    fMisAttuale += ((float)((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).addendi[l])).iPos].ToString()));
                                                                                                }
                                                                                            }
                                                                                            string msg = string.Empty;
                                                                                            bool bres_misura = false;
                                                                                            // The value is passed by ref, so the deep log below
                                                                                            // shows it as AggiornaVariabile left it.
                                                                                            int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, 
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura, 
                                                                                                ref fMisAttuale,
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).Vis,
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).Save,
                                                                                                dtLetturaInizio,
                                                                                                ref msg,
                                                                                                ref bres_misura);
                                                                                            if (_bDeepLog)
                                                                                                LogFile.Log("              " + ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).Nome + " = " + fMisAttuale.ToString(), _nomeFileLog);
                                                                                            //METTO A POSTO I CONTATORI PER TIPO DI ALLARME
                                                                                            if (nuovoStato == 5 || nuovoStato == 4)
                                                                                            {
                                                                                                // The key format matches the single-measure series,
                                                                                                // so each limit of each measure has its own timer.
                                                                                                string idAlm = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura.ToString() + ((nuovoStato == 4) ? "_MAX" : "_MIN");
                                                                                                // Stato 10 means the previous cycle ended clean; a
                                                                                                // leftover timer for this key is then restarted.
                                                                                                bool io_No_Link = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "10";

                                                                                                Timer_Allarme ta;

                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] != null)
                                                                                                {
                                                                                                    if (io_No_Link)
                                                                                                    {
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(idAlm);
                                                                                                        ta = new Timer_Allarme();
                                                                                                        ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                        ta.TimeAlarm = DateTime.Now;
                                                                                                        int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura);
                                                                                                        ta.bSendMail = false;
                                                                                                        ta.minToShow = iMinToShow;
                                                                                                        ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Otherwise the running timer is read back and
                                                                                                        // advanced.
                                                                                                        ta = (Timer_Allarme)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm];
                                                                                                        ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idAlm] = ta;
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // The first breach of this limit creates the timer
                                                                                                    // with zero elapsed time.
                                                                                                    ta = new Timer_Allarme();
                                                                                                    ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    ta.TimeAlarm = DateTime.Now;
                                                                                                    int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                        ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura);
                                                                                                    ta.bSendMail = false;
                                                                                                    ta.minToShow = iMinToShow;
                                                                                                    ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(idAlm, ta);
                                                                                                }
                                                                                                // Relay, display and mail thresholds are checked
                                                                                                // exactly as for the single-measure series.
                                                                                                if (!bres_errTWMAExcite)
                                                                                                {
                                                                                                    bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                                                }
                                                                                                if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                                                {
                                                                                                    bres_errShow = true;
                                                                                                    if (!ta.bSendMail)
                                                                                                    {
                                                                                                        if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                                        {
                                                                                                            bres_bSendMail = ta.bSendMail = true;
                                                                                                        }
                                                                                                    }
                                                                                                    alAllarmi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura);
                                                                                                }
                                                                                                // Set after the timer work, so a limit breach of any
                                                                                                // measure sends the instrument to the alarm path,
                                                                                                // even before it is shown.
                                                                                                bres_errNoLink = true;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // A measure back within limits drops only its own
                                                                                                // _MAX and _MIN timers, unlike the single-measure
                                                                                                // series, which clear all timers. Each removal asks
                                                                                                // for a mail on the changed list.
                                                                                                idVar = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Misure[k]).idMisura.ToString();
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idVar + "_MAX"] != null)
                                                                                                {
                                                                                                    bres_bSendMail = true;
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(idVar + "_MAX");
                                                                                                }
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[idVar + "_MIN"] != null)
                                                                                                {
                                                                                                    bres_bSendMail = true;
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(idVar + "_MIN");
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          STATI ", _nomeFileLog);
                                                                                        // States come from single bits: each group names one
                                                                                        // byte position and each of its entries names a bit
                                                                                        // in that byte.
                                                                                        for (int k = 0; k < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati.Count; k++)
                                                                                        {
                                                                                            bool io_No_Link = true;
                                                                                            float fMisAttuale;
                                                                                            // The byte at the group's position becomes a
                                                                                            // BitArray whose index 0 is the least significant
                                                                                            // bit. For a byte of 5, bits 0 and 2 are set.
                                                                                            BitArray ba = new BitArray(new byte[] { byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).iPos].ToString()) });
                                                                                            for (int j = 0; j < ((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure.Count; j++)
                                                                                            {
                                                                                                io_No_Link = ba[((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).iPos];
                                                                                                // A set bit stores 1 for states of type P and -1
                                                                                                // otherwise; a clear bit stores 0.
                                                                                                fMisAttuale = (io_No_Link) ? ((((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).Tipo == 'P') ? 1 : -1) : 0;
                                                                                                string msg = string.Empty;
                                                                                                bool bres_misura = false;
                                                                                                int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id,
                                                                                                    ref fMisAttuale,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).Vis,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).Save,
                                                                                                    dtLetturaInizio,
                                                                                                    ref msg,
                                                                                                    ref bres_misura);
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).sNome + " = " + fMisAttuale.ToString(), _nomeFileLog);
                                                                                                // Only the TWMIO series turns states into alarm
                                                                                                // timers, and only for variables that IsAllarme
                                                                                                // reports as alarms. Other series just store the
                                                                                                // state.
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).sAcronimoSerie == "TWMIO")
                                                                                                {
                                                                                                    if (_dispositivi.IsAllarme(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                        ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id))
                                                                                                    {
                                                                                                        // A set bit whose update did not return 1 starts or
                                                                                                        // advances the timer keyed by the variable id. A
                                                                                                        // restart happens when Stato was 10.
                                                                                                        if (io_No_Link && nuovoStato != 1)
                                                                                                        {
                                                                                                            Timer_Allarme ta;
                                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id] != null)
                                                                                                            {
                                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "10")
                                                                                                                {
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id);
                                                                                                                    // The timer starts over when the previous cycle
                                                                                                                    // ended clean.
                                                                                                                    ta = new Timer_Allarme();
                                                                                                                    ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                                    ta.TimeAlarm = DateTime.Now;
                                                                                                                    int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                        ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id);
                                                                                                                    ta.bSendMail = false;
                                                                                                                    ta.minToShow = iMinToShow;
                                                                                                                    ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id, ta);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // A running timer is read back and its elapsed time
                                                                                                                    // measured from its first TimeAlarm.
                                                                                                                    ta = (Timer_Allarme)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id];
                                                                                                                    ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id] = ta;
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // The first cycle with the bit set starts its timer.
                                                                                                                ta = new Timer_Allarme();
                                                                                                                ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                                ta.TimeAlarm = DateTime.Now;
                                                                                                                int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id);
                                                                                                                ta.bSendMail = false;
                                                                                                                ta.minToShow = iMinToShow;
                                                                                                                ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id, ta);
                                                                                                            }
                                                                                                            // The relay threshold is the display delay plus
                                                                                                            // ALLARME_RITARDO.
                                                                                                            if (!bres_errTWMAExcite)
                                                                                                            {
                                                                                                                bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                                                            }
                                                                                                            if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                                                            {
                                                                                                                bres_errShow = true;
                                                                                                                if (!ta.bSendMail)
                                                                                                                {
                                                                                                                    if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                                                    {
                                                                                                                        bres_bSendMail = ta.bSendMail = true;
                                                                                                                    }
                                                                                                                }
                                                                                                                // Here the id is listed as a string, while measure
                                                                                                                // alarms add the id itself.
                                                                                                                alAllarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id.ToString());
                                                                                                            }
                                                                                                            // Any active alarm state keeps the instrument on the
                                                                                                            // alarm path.
                                                                                                            bres_errNoLink = true;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // A cleared state bit drops its timer and asks for a
                                                                                                            // mail on the changed list.
                                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id] != null)
                                                                                                            {
                                                                                                                bres_bSendMail = true;
                                                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).id);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                // CheckMails is raised when AggiornaVariabile set
                                                                                                // bres_misura for a state whose AsAlarm is not N. It
                                                                                                // triggers the forced archive at the end of the
                                                                                                // cycle.
                                                                                                if (bres_misura && ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Stati[k]).Misure[j]).AsAlarm != 'N')
                                                                                                    CheckMails = true;
                                                                                            }
                                                                                        }
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          ALLARMI ", _nomeFileLog);
                                                                                        // Alarm bits are read the same way as states but
                                                                                        // store -1 when set and 0 when clear, and every
                                                                                        // series builds timers from them, not only TWMIO.
                                                                                        for (int k = 0; k < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi.Count; k++)
                                                                                        {
                                                                                            float fMisAttuale;
                                                                                            BitArray ba = new BitArray(new byte[] { byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).iPos].ToString()) });
                                                                                            for (int j = 0; j < ((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure.Count; j++)
                                                                                            {
                                                                                                // The bit sits at the entry's iPos within the
                                                                                                // group's byte.
                                                                                                bool io_No_Link = ba[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).iPos];
                                                                                                fMisAttuale = (io_No_Link) ? -1 : 0;
                                                                                                string msg = string.Empty;
                                                                                                bool bres_misura = false;
                                                                                                int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id,
                                                                                                    ref fMisAttuale,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).Vis,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).Save,
                                                                                                    dtLetturaInizio,
                                                                                                    ref msg,
                                                                                                    ref bres_misura);
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).sNome + " = " + fMisAttuale.ToString(), _nomeFileLog);
                                                                                                // A return value of 1 is excluded, so a set bit
                                                                                                // whose update returns 1 is treated like a clear one
                                                                                                // and its timer is dropped.
                                                                                                if (io_No_Link &&
                                                                                                    nuovoStato != 1)
                                                                                                {
                                                                                                    Timer_Allarme ta;
                                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id] != null)
                                                                                                    {
                                                                                                        // The timer restarts when the previous cycle ended
                                                                                                        // with Stato 10.
                                                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "10")
                                                                                                        {
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id);
                                                                                                            ta = new Timer_Allarme();
                                                                                                            ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                            ta.TimeAlarm = DateTime.Now;
                                                                                                            int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id);
                                                                                                            ta.bSendMail = false;
                                                                                                            ta.minToShow = iMinToShow;
                                                                                                            ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id, ta);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // Otherwise the running timer is resumed.
                                                                                                            ta = (Timer_Allarme)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id];
                                                                                                            ta.Timer_CountDown = DateTime.Now.Subtract(ta.TimeAlarm);
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id] = ta;
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // The first set bit creates the timer.
                                                                                                        ta = new Timer_Allarme();
                                                                                                        ta.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                        ta.TimeAlarm = DateTime.Now;
                                                                                                        int iMinToShow = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                            ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id);
                                                                                                        ta.bSendMail = false;
                                                                                                        ta.minToShow = iMinToShow;
                                                                                                        ta.minToTWMAExcite = iMinToShow + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id, ta);
                                                                                                    }
                                                                                                    // The same relay, display and mail thresholds apply
                                                                                                    // as for measures.
                                                                                                    if (!bres_errTWMAExcite)
                                                                                                    {
                                                                                                        bres_errTWMAExcite = ta.Timer_CountDown.TotalMinutes >= ta.minToTWMAExcite;
                                                                                                    }
                                                                                                    if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow)
                                                                                                    {
                                                                                                        bres_errShow = true;
                                                                                                        if (!ta.bSendMail)
                                                                                                        {
                                                                                                            if (ta.Timer_CountDown.TotalMinutes >= ta.minToShow + 1)
                                                                                                            {
                                                                                                                bres_bSendMail = ta.bSendMail = true;
                                                                                                            }
                                                                                                        }
                                                                                                        // The string id joins the list passed to the mail
                                                                                                        // and to the describer.
                                                                                                        alAllarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id.ToString());
                                                                                                    }
                                                                                                    bres_errNoLink = true;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // A cleared alarm drops its timer and asks for a
                                                                                                    // mail.
                                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id] != null)
                                                                                                    {
                                                                                                        bres_bSendMail = true;
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Allarmi[k]).Misure[j]).id);
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          PARAMETRI ", _nomeFileLog);
                                                                                        // Parameters are read last. They can move limits and
                                                                                        // offsets of other variables.
                                                                                        for (int k = 0; k < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri.Count; k++)
                                                                                        {
                                                                                            float fParAttuale = 0;
                                                                                            // A parameter with no addends is not read at all.
                                                                                            // Otherwise its value is the sum of each coefficient
                                                                                            // times its byte, with no constant addends.
                                                                                            if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).addendi.Count > 0)
                                                                                            {
                                                                                                string idVar = ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).idParametro.ToString();
                                                                                                for (int l = 0; l < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).addendi.Count; l++)
                                                                                                {
                                                                                                    fParAttuale += (float)((Addendo)(((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).addendi[l])).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)(((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).addendi[l])).iPos].ToString());
                                                                                                }
                                                                                                string msg = string.Empty;
                                                                                                bool bres_misura = false;
                                                                                                // The parameter is stored like any other variable,
                                                                                                // and the return value and bres_misura decide
                                                                                                // whether dependent values change.
                                                                                                int nuovoStato = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).idParametro,
                                                                                                    ref fParAttuale,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).Vis,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).Save,
                                                                                                    dtLetturaInizio,
                                                                                                    ref msg,
                                                                                                    ref bres_misura);
                                                                                                if (_bDeepLog)
                                                                                                {
                                                                                                    LogFile.Log("              " + ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).Nome + " = " + fParAttuale.ToString() + "(" + ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).idParametro + ")", _nomeFileLog);
                                                                                                }
                                                                                                // Limits and offsets that depend on the parameter
                                                                                                // are updated only when the update did not return 1
                                                                                                // and bres_misura came back true.
                                                                                                if (nuovoStato != 1 && bres_misura)
                                                                                                {
                                                                                                    if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi.Count > 0)
                                                                                                    {
                                                                                                        for (int j = 0; j < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi.Count; j++)
                                                                                                        {
                                                                                                            float fValoreOttenuto = fParAttuale;
                                                                                                            bool bLimite = true;
                                                                                                            // A limit is either the parameter value itself or a
                                                                                                            // formula from FormuleLimite_Min or
                                                                                                            // FormuleLimite_Max, keyed by the target variable
                                                                                                            // and fed with the parameter under its id.
                                                                                                            // SettaArgomento's result, kept for this limit only,
                                                                                                            // decides whether the formula is evaluated.
                                                                                                            if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).bIsFormula)
                                                                                                            {
                                                                                                                Formula iForm;
                                                                                                                if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).bIsMin)
                                                                                                                    iForm = (Formula)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).FormuleLimite_Min[((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).idVariabile];
                                                                                                                else
                                                                                                                    iForm = (Formula)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).FormuleLimite_Max[((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).idVariabile];
                                                                                                                bLimite = iForm.SettaArgomento(((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).idParametro, fParAttuale);
                                                                                                                if (bLimite)
                                                                                                                    fValoreOttenuto = (float)iForm.Calcola();
                                                                                                            }
                                                                                                            if (bLimite && fValoreOttenuto != 999999)
                                                                                                            {
                                                                                                                _dispositivi.AggiornaLimiti(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                    ((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).idVariabile,
                                                                                                                    ((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).limiteDi[j]).bIsMin, fValoreOttenuto);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                    // Every offset target receives the raw parameter
                                                                                                    // value, never a formula result.
                                                                                                    if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).OffsetDi.Count > 0)
                                                                                                    {
                                                                                                        for (int j = 0; j < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).OffsetDi.Count; j++)
                                                                                                        {
                                                                                                            _dispositivi.AggiornaOffset(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo,
                                                                                                                ((ParametroOffset)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon[p]).Parametri[k]).OffsetDi[j]).idVariabile,
                                                                                                                fParAttuale);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        // Ends the attempts once all four groups have been
                                                                                        // decoded.
                                                                                        bSendOrRespOK = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A failed check costs one attempt. After the third,
                                                                                    // _bErrMsg is set, which ends the entry loop and
                                                                                    // gives the no-link outcome.
                                                                                    nrTent += 1;
                                                                                    OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                                    if (nrTent >= TENTATIVI)
                                                                                        _bErrMsg = true;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // An answer whose length differs from LenRisposta is
                                                                                // retried in the same way.
                                                                                nrTent += 1;
                                                                                OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                                if (nrTent >= TENTATIVI)
                                                                                    _bErrMsg = true;
                                                                            }
                                                                        }
                                                                        catch (Exception errDecode)
                                                                        {
                                                                            // The exception text is shown, and twice in the
                                                                            // state line. The attempt is counted like a bad
                                                                            // answer.
                                                                            OnShowMessage("Strumenti.Monitoraggio: " + errDecode.Message + " - " + errDecode.Source.ToString() + " - " + errDecode.StackTrace + " " + errDecode.InnerException,false);
                                                                            nrTent += 1;
                                                                            OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                            OnShowState("RITENTO: " + errDecode.Message, true);
                                                                            if (nrTent >= TENTATIVI)
                                                                                _bErrMsg = true;
                                                                        }
                                                                        // Reached after any answer, good or bad, so from
                                                                        // here only _bErrMsg can end the entry loop.
                                                                        _bErrTimeout = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // A disabled instrument sets nrTent to 3 and p to
                                                                    // the entry count, so both loops end and the
                                                                    // Abilitato check after them writes nothing.
                                                                    nrTent = TENTATIVI;
                                                                    p = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).ProtMon.Count;
                                                                }
                                                            }
                                                        }
                                                        sLavorazione = "trasmesso";
                                                        // As in the Modbus branch, no state is written for
                                                        // an instrument disabled during its reads.
                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Abilitato)
                                                        {
                                                            string errMsg_5 = string.Empty;
                                                            // A timeout or message error wins over a mode
                                                            // mismatch or an out-of-range configuration, because
                                                            // those flags only end the loop and are tested after
                                                            // this one.
                                                            if (_bErrTimeout || _bErrMsg)
                                                            {
                                                                sLavorazione = "no link";
                                                                OnShowState("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Descri, true);
                                                                // With ALLARME_RITARDO 2 and RitardoAllarme_NOLINK
                                                                // 0, the first failed cycle starts the timer. Every
                                                                // failed cycle from two minutes later drives relay
                                                                // and sound, and the first of them also sends the
                                                                // single mail.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "1")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // The node switch ALLARME_RELE gates the relay on
                                                                        // this path.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("NO LINK - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        // The sound fires only once per episode, and only
                                                                        // with the node switch, the instrument flag and a
                                                                        // handler.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            // alAllarmi may already hold ids from entries
                                                                            // decoded before the failure; the code 1 is added
                                                                            // after them.
                                                                            alAllarmi.Add("1");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                // An empty mail text falls back to the localized
                                                                                // pnlStorico_1 text.
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_1"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                // The mailed record carries the truncated elapsed
                                                                                // minutes and both flags true.
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        // Counting keeps the relay on at the end of this
                                                                        // cycle.
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "1";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    // First failed cycle: after the resets above,
                                                                    // Forced_Log writes the change once.
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_1"); }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", desc);
                                                                }
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_1"); }
                                                                // Every failed cycle records state 1 with the
                                                                // elapsed minutes.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "1", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                if (_bDeepLog)
                                                                    LogFile.Log("          NO LINK", _nomeFileLog);
                                                            }
                                                            else if (bres_errCom)
                                                            {
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "EM")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    // Relay, sound and mail wait for ALLARME_RITARDO
                                                                    // plus RitardoAllarme_NOLINK minutes of mismatch.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("ERROR MODE - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            // The code EM joins the list before mailing.
                                                                            alAllarmi.Add("EM");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                // An empty mail text falls back to the pnlStorico_EM
                                                                                // text.
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "EM";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                    // Forced_Log marks the start of the EM episode once.
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", desc);
                                                                }
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_EM"); }
                                                                // Every mismatch cycle writes EM with the elapsed
                                                                // minutes.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "EM", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else if (bres_errConfToSend)
                                                            {
                                                                // Configuration out of range gives the same handling
                                                                // under ER, sharing the timer fields with the other
                                                                // error outcomes.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "ER")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // The node switch gates the relay for ER too.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            OnShowState("ERROR RANGE MODE - AVVIO RELE ALLARME", true);
                                                                            if (OnEccitaReleAllarme != null)
                                                                            { OnEccitaReleAllarme(); }
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                        if (null != OnSendMail &&
                                                                            !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                        {
                                                                            errMsg_5 = string.Empty;
                                                                            // The code ER joins the list before mailing.
                                                                            alAllarmi.Add("ER");
                                                                            if (OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5))
                                                                            {
                                                                                if (errMsg_5 == string.Empty && OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = true;
                                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                        nrAllarmi += 1;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "ER";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = false;
                                                                    string desc = string.Empty;
                                                                    if (OnGetLocaleDescri != null) { desc = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                    // Forced_Log marks the start of the ER episode once.
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", desc);
                                                                }
                                                                errMsg_5 = string.Empty;
                                                                if (OnGetLocaleDescri != null) { errMsg_5 = OnGetLocaleDescri("pnlStorico_ER"); }
                                                                // Every ER cycle writes ER with the elapsed minutes.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "ER", errMsg_5, dtLetturaInizio, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else
                                                            {
                                                                // Normal path: the outcome depends on what the
                                                                // decoded groups found.
                                                                sLavorazione = "monitorato";
                                                                // bres_errNoLink was set by any limit breach or
                                                                // active alarm bit found in the entries read this
                                                                // cycle.
                                                                if (!bres_errNoLink)
                                                                {
                                                                    bool sm = false;
                                                                    // A pending mail flag from an earlier episode leads
                                                                    // to a recovery attempt. The list is emptied first
                                                                    // so the mail lists no alarm.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail || ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail)
                                                                    {
                                                                        if (alAllarmi.Count > 0)
                                                                        { alAllarmi.Clear(); }
                                                                        if (OnSendMail != null)
                                                                        {
                                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail)
                                                                            { sm = OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5); }
                                                                            else
                                                                            { sm = false; }
                                                                        }
                                                                        // State 10 is written with the recovery mail result
                                                                        // in both flag arguments.
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, sm, sm);
                                                                        // The flags are cleared only after a successful
                                                                        // recovery mail, so a failed one is retried on the
                                                                        // next clean cycle.
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail & sm)
                                                                        {
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).NOLINK_SendMail = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // A plain state 10 record when nothing was pending.
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "10";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = false;
                                                                }
                                                                else
                                                                {
                                                                    // Active but not yet shown: the record stays 10 and
                                                                    // Stato becomes A.
                                                                    if (!bres_errShow)
                                                                    {
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "10", string.Empty, dtLetturaInizio, 0, false, false);
                                                                    }
                                                                    else
                                                                    {
                                                                        bool sm = false;
                                                                        errMsg_5 = string.Empty;
                                                                        // bres_bSendMail may have been set because one alarm
                                                                        // cleared while others remain; the mail then carries
                                                                        // the remaining list.
                                                                        if (bres_bSendMail && alAllarmi.Count > 0)
                                                                        {
                                                                            if (OnSendMail != null)
                                                                            { sm = OnSendMail(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi, null, out errMsg_5); }
                                                                        }
                                                                        else if ((OnGetLocaleDescriAlarm == null || alAllarmi.Count == 0) && OnGetLocaleDescri != null)
                                                                        {
                                                                            if (OnGetLocaleDescri != null)
                                                                            { errMsg_5 = OnGetLocaleDescri("pnlStorico_A"); }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMsg_5 = OnGetLocaleDescriAlarm(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, alAllarmi);
                                                                        }
                                                                        // An empty text writes no record and leaves SendMail
                                                                        // unchanged.
                                                                        if (errMsg_5 != string.Empty)
                                                                        {
                                                                            _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo, "A", errMsg_5, dtLetturaInizio, 0, sm, sm);
                                                                            if (sm)
                                                                            {
                                                                                ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).SendMail = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato = "A";
                                                                    // Relay and sound follow the alarm timers here; the
                                                                    // node switches are not read.
                                                                    if (bres_errTWMAExcite)
                                                                    {
                                                                        OnShowState("ALLARME - AVVIO RELE ALLARME", true);
                                                                        if (OnEccitaReleAllarme != null)
                                                                        { OnEccitaReleAllarme(); }
                                                                        nrAllarmi += 1;
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato && OnEccitaAllarmeSonoro != null)
                                                                        {
                                                                            OnEccitaAllarmeSonoro();
                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).AllarmeSonoroEccitato = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // Views are pushed exactly as in the Modbus branch,
                                                            // chosen by the Stato just set.
                                                            string strID = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo.ToString();
                                                            if (OnMonitoraggio != null)
                                                            {
                                                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "1" &&
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "EM" &&
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato != "ER")
                                                                {
                                                                    sLavorazione = "onmisura";
                                                                    OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.MISURA)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onparametri";
                                                                    OnMonitoraggio(TIPO_LETTURA.PARAMETRI, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.PARAMETRO)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onallarme";
                                                                    OnMonitoraggio(TIPO_LETTURA.ALLARME, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.ALLARME)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "oninput";
                                                                    OnMonitoraggio(TIPO_LETTURA.STATO_INPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DI)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onoutput";
                                                                    OnMonitoraggio(TIPO_LETTURA.STATO_OUTPUT, _dispositivi.DaiMisure(((char)(Dati.dtDispositivo.TIPO_VARIABILE.DO)).ToString(), strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "ontutto";
                                                                    OnMonitoraggio(TIPO_LETTURA.TUTTO, _dispositivi.DaiMisure(string.Empty, strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    sLavorazione = "onfinemonitoraggio";
                                                                }
                                                                else
                                                                {
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "EM")
                                                                    {
                                                                        // EM shows the error mode view.
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                    else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).Stato == "ER")
                                                                    {
                                                                        // ER shows the error range mode view.
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                    else
                                                                    {
                                                                        sLavorazione = "onnolink";
                                                                        // State 1 shows the no-link view.
                                                                        OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(strID), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[s]).idDispositivo);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //-----------------------------------------------
                                                    sLavorazione = "libero il bus";
                                                }
                                                catch (ThreadInterruptedException)
                                                {
                                                    throw;
                                                }
                                                catch (Exception errBus)
                                                {
                                                    OnShowMessage("Strumenti.Monitoraggio: " + errBus.Message + " - " + errBus.Source + " - " + errBus.StackTrace + " " + errBus.InnerException, false);
                                                }
                                                finally { LiberaBus(true, string.Empty); }
                                            }
                                            else
                                            { OnShowMessage("MonError", true); }
                                            // Marks the end of this instrument's work before the
                                            // release and the pause.
                                            sLavorazione = "addormento prima di altro strumento";
                                        }
                                        catch (ThreadInterruptedException)
                                        {
                                            throw;
                                        }
                                        catch (Exception err)
                                        {
                                            // An exception outside the bus section is shown with
                                            // its details. The loop then moves to the next
                                            // instrument after the release below.
                                            OnShowMessage("Strumenti.Monitoraggio: " + err.Message + " - " + err.Source + " - " + err.StackTrace + " " + err.InnerException,false);
                                        }
                                        // Gives back what the successful call at the top of the
                                        // block took.
                                        semMonitoraggio(true, THREAD_MON);
                                    }
                                    // A new event that nothing signals makes WaitOne a plain pause
                                    // of T_RITARDO milliseconds between instruments. It runs even
                                    // when the hold calls failed.
                                    AutoResetEvent estr = new AutoResetEvent(false);
                                    TimeSpan tsStr = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                    estr.WaitOne(tsStr, false);
                                    estr.Close();
                                }
                            }
                        }
                        // Runs once per cycle, after all ports, when a state alarm change was seen
                        // and no stop was requested. The monitored local dataset is cloned first,
                        // then ArchiviaLog stores the MISURA variables. A non-zero result is
                        // reported on screen and in the log file.
                        if (CheckMails && !st.cTokenSource.IsCancellationRequested)
                        {
                            string Log_error = string.Empty;
                            _dispositivi.CloneLocalDataset(Dati.dtDispositivo.CLONE_TYPE.log);
                            if (_dispositivi.ArchiviaLog(Guid.Empty, ((char)Dati.dtDispositivo.TIPO_VARIABILE.MISURA).ToString(), false, false, ref Log_error) != 0)
                            {
                                OnShowMessage("CREATE LOG MONITORING Error: error in monitoring forced data saving! " + 
                                    ((Log_error != string.Empty) ? " Custom MSG: " + Log_error : string.Empty),true);
                                LogFile.Log("CREATE LOG MONITORING: saving no archivia misure!",_nomeFileLog);
                                LogFile.Log(Log_error, _nomeFileLog);
                            }
                        }
                        //------------------------------

                        sLavorazione = "prima di eccita relè";
                        // The relay is released only at the end of a cycle in which no instrument
                        // counted an alarm, so any counted instrument keeps it on until a whole
                        // cycle passes clean. This also runs after cancellation has cut a cycle
                        // short.
                        if (nrAllarmi == 0 && OnDiseccitaReleAllarme != null)
                            OnDiseccitaReleAllarme();
                        sLavorazione = "dopo eccita relè";

                    }
                }
            }
            catch (ThreadInterruptedException err)
            {
                // A Thread.Interrupt during any of the waits ends monitoring here: the bus is
                // released, the state line is cleared and OnMonitoraggioClosed is raised.
                if (_bDeepLog)
                    LogFile.Log("Monitoraggio: " + err.Message, _nomeFileLog);
                LiberaBus(true, string.Empty);
                OnShowState("", true);
                if (OnMonitoraggioClosed != null)
                    OnMonitoraggioClosed();
            }
            catch (ThreadAbortException err)
            {
                // ResetAbort cancels the abort, so the cleanup, the finally and the closing
                // release still run and the method returns normally.
                Thread.ResetAbort();
                if (_bDeepLog)
                    LogFile.Log("Monitoraggio: " + err.Message, _nomeFileLog);
                LiberaBus(true, string.Empty);
                OnShowState("", true);
                if (OnMonitoraggioClosed != null)
                    OnMonitoraggioClosed();
            }
            catch (Exception err)
            {
                // Any other exception that escapes ends the loop for good, because the while sits
                // inside this try. The last message adds sLavorazione to name the failing step.
                // OnMonitoraggioClosed is not raised on this path.
                OnShowMessage("Monitoring Exception Error:" + err.Message,true);
                OnShowMessage("Strumenti.Monitoraggio: " + err.Message + " - " + err.Source + " - " + err.StackTrace + " " + err.InnerException,false);
                LiberaBus(true, string.Empty);
                OnShowMessage("Monitoring Error:" + err.Message + " (" + sLavorazione + ")",true);
            }
            finally
            {
                // Runs on every exit from the try, whether normal or by exception.
                ThreadUtilities.ResettaSincroThread(st);
            }
            // Runs on every exit except the early return for a null argument, and even when the
            // loop ended normally.
            semMonitoraggio(true, THREAD_MON);
        }
    }
}
