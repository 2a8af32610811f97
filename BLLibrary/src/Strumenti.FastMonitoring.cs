/*
 * Runs the fast polling loop for one monitoring thread. It sleeps for the node's T_EV_VELOCI
 * interval, then walks every port of _infoNodo and every instrument on each port, and finally
 * archives the state log. A port that is not online has all its instruments set to state "4". On
 * an online port, each enabled instrument is queried either with ModBus function codes 1–4 or by
 * sending its serial request frames, and each raw reply is validated before its measurements are
 * decoded; a ModBus TCP/IP port reads all its units at once, through its own events. Each
 * instrument is handled inside a semMonitoraggio false/true pair, and each line exchange inside a
 * LiberaBus false/true pair. Results go to _dispositivi as states and variables, to OnMonitoraggio
 * listeners, and to OnShowState/OnShowMessage for display, until the SincroThread's token source
 * is cancelled.
 */
using DBLibrary;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace BLLibrary
{
    public partial class Strumenti
    {


        /// <summary>
        /// Thread entry point with no result of its own: every outcome leaves through _dispositivi,
        /// the events and the messages. The argument must be a ThreadUtilities.SincroThread. Its
        /// cTokenSource ends the loop, and its AutoResEvent cuts the sleep short. Every exception
        /// is caught inside this method, so the thread ends without propagating anything to its
        /// starter.
        /// </summary>
        private void MonitoraggioVeloce(Object sincro)
        {

            // The parameter arrives as Object because of the thread-start signature. A null one
            // returns before any semaphore, bus release or SincroThread reset is touched.
            if (sincro == null)
                return;

            // Reused for every semaphore try in the loop. It only records whether the latest
            // semMonitoraggio or handSemMon call succeeded.
            bool bSem = false;

            // The cast sits before the try, so an argument of another type throws here, and the
            // finally reset below never runs.
            ThreadUtilities.SincroThread sinctmp = (ThreadUtilities.SincroThread)sincro;

            // These flags and unitaOver are declared once per thread run and passed by ref to
            // ModBus_DecodificaLettura. Whatever that call sets therefore stays set for later
            // instruments and later cycles of the same run.
            bool mis1err = false;
            bool errmod = false;
            bool erroutrange = false;
            bool erranarange = false;

            ArrayList unitaOver = new ArrayList();

            // Breadcrumb of the current step, overwritten as the loop advances. The generic catch
            // appends it to the error text so a failure can be placed, e.g. "Monitoring Error: …
            // (ciclo monitoraggio, strumenti)".
            String strMsg = string.Empty;

            try
            {
                // Shown once at start when the node row has INUSO = "N". The loop still runs and
                // keeps waiting, and the flag is read again at each wake-up, so turning it back on
                // resumes polling without restarting the thread.
                if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N")
                    OnShowMessage("NoMonitoraggio Veloce", true);

                // Cancellation is checked here and again in the port and instrument loop
                // conditions, so a cancel takes effect between instruments instead of after a
                // whole cycle.
                while (!sinctmp.cTokenSource.IsCancellationRequested)
                {
                    // Set before the wait so an exception thrown by the wait itself is reported
                    // with this step.
                    strMsg = "mi sto addormentando";
                    // WaitOne returns false when the T_EV_VELOCI interval elapses, and that starts
                    // a polling cycle; the value is in milliseconds, e.g. 5000 gives a 5 s period.
                    // A true return means AutoResEvent was signalled, so the cycle is skipped and
                    // the while condition re-checks cancellation at once. The (int) unboxing needs
                    // the column to hold an Int32, otherwise the InvalidCastException reaches the
                    // generic catch and the loop ends.
                    if (!sinctmp.AutoResEvent.WaitOne(new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"]), true))
                    {
                        // Read on every wake-up, so an INUSO change in dtNodo applies from the
                        // next interval on.
                        if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() != "N")
                        {
                            // True when the port is not online. Despite the name, a true value
                            // selects the offline branch below rather than skipping anything.
                            bool bContinue = false;
                            string fileDeep = string.Empty;
                            strMsg = "mi sono svegliato";
                            // Porte is a non-generic list, hence the repeated (Porta) casts. An
                            // element of another type throws InvalidCastException outside the
                            // per-instrument try, so only the outer catch handles it, and that
                            // ends the loop.
                            for (int i = 0; i < _infoNodo.Porte.Count && !sinctmp.cTokenSource.IsCancellationRequested; i++)
                            {
                                // Names the port so that an error report points at it.
                                strMsg = "ciclo monitoraggio, porta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                                // One timestamp per port. Every state and variable written for
                                // this port's instruments in this cycle carries the same dataIn,
                                // even when polling them takes several seconds.
                                DateTime dataIn = DateTime.Now;
                                // The online flag is read from whichever transport object the port
                                // uses. bIsModBusTCPIP is tested first, so a port with both ModBus
                                // flags set is judged by porta_modbustcpip.
                                if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                                {
                                    bContinue = !((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Online;
                                    // As in the main monitoring loop, an online port in synchronous
                                    // reading mode reads all its units here, once per port. The values
                                    // reach _dispositivi through the port's OnRead event, and a unit
                                    // that does not answer is set to NO LINK by its OnNoLink event.
                                    string errMsg = string.Empty;
                                    if (!bContinue && _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Synch &&
                                        !((Porta)_infoNodo.Porte[i]).porta_modbustcpip.SynchReadingJob(ref errMsg))
                                        OnShowMessage(string.Format("TCPIP Monitoring ERROR: {0}, {1}", errMsg, ((Porta)_infoNodo.Porte[i]).sNome), true);
                                }
                                else if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                                    bContinue = !((Porta)_infoNodo.Porte[i]).porta_modbus.Online;
                                else
                                    bContinue = !((Porta)_infoNodo.Porte[i]).porta.Online;

                                if (bContinue && !sinctmp.cTokenSource.IsCancellationRequested)
                                {
                                    // A false result from semMonitoraggio is followed by one
                                    // handSemMon attempt. Only if both fail is the offline port
                                    // skipped for this cycle, and then no state is written for its
                                    // instruments.
                                    bSem = semMonitoraggio(false, "MonitoraggioVeloce");
                                    if (!bSem) bSem = handSemMon("MonitoraggioVeloce");
                                    if (bSem)
                                    {
                                        try
                                        {
                                            // descri stays empty when no OnGetLocaleDescri handler
                                            // is attached. The state is still written, just
                                            // without a localized text.
                                            string descri = string.Empty;
                                            if (OnGetLocaleDescri != null)
                                                descri = OnGetLocaleDescri("pnlStorico_4");

                                            strMsg = "ciclo monitoraggio, porta non aperta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                                            // Every instrument of an offline port gets state "4",
                                            // enabled or not, and no line traffic is attempted for
                                            // any of them.
                                            for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count; j++)
                                            {
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "4", descri, dataIn, -1, false, false);
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        // Reached even when an update throws, because the empty
                                        // catch above swallows the exception. This keeps each
                                        // successful false call matched by a true one.
                                        semMonitoraggio(true, "MonitoraggioVeloce");
                                    }
                                }
                                else
                                {
                                    // Online port: instruments are handled one at a time. The
                                    // monitoring pair is taken and released around each instrument
                                    // rather than around the whole port, so it is held only for
                                    // the duration of one instrument.
                                    for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count && !sinctmp.cTokenSource.IsCancellationRequested; j++)
                                    {

                                        bSem = semMonitoraggio(false, "MonitoraggioVeloce");
                                        // If handSemMon also fails, the instrument is skipped for
                                        // this cycle and its previous state is left as it was.
                                        if (!bSem) bSem = handSemMon("MonitoraggioVeloce");

                                        strMsg = "ciclo monitoraggio, strumenti";
                                        if (bSem)
                                        {
                                            // Declared outside the try so that the catch below can
                                            // tell whether this instrument holds the bus.
                                            bool b = false;
                                            try
                                            {
                                                // Disabled instruments get state "0" with the
                                                // pnlStorico_0 text on every cycle and are never
                                                // polled.
                                                if (!((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                {
                                                    string descri = string.Empty;
                                                    if (OnGetLocaleDescri != null)
                                                        descri = OnGetLocaleDescri("pnlStorico_0");

                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "0", descri, dataIn, -1, false, false);
                                                    // This explicit release is needed because continue
                                                    // jumps past the release that follows the try block.
                                                    semMonitoraggio(true, "MonitoraggioVeloce");
                                                    continue;
                                                }
                                                // The error flags are shared fields. They are
                                                // cleared per instrument so that an earlier
                                                // instrument's failure cannot mark this one as NO
                                                // LINK.
                                                _bErrTimeout = false;
                                                _bErrMsg = false;
                                                strMsg = "Occupo il bus";
                                                // Bus pair: LiberaBus(false, …) is tried first, then
                                                // handSemBus on failure. The matching
                                                // LiberaBus(true, …) sits at the end of each
                                                // protocol branch.
                                                b = LiberaBus(false, "MonitoraggioVeloce");
                                                if (!b) b = handSemBus("MonitoraggioVeloce");
                                                if (b)
                                                {
                                                    if (!((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                                                    {
                                                        if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                                                        {
                                                            #region ModBus
                                                            bool errOutRange = false;
                                                            bool errAnaRange = false;
                                                            int a;
                                                            Strumento s = (Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j];
                                                            // One pass per entry in ProtMon. The loop stops
                                                            // early once a message has failed all its attempts,
                                                            // because _bErrTimeout is then left true.
                                                            for (int iMsg = 0; iMsg < s.ProtMon.Count && !_bErrTimeout; iMsg++)
                                                            {
                                                                a = 0;
                                                                bool bMod = false;
                                                                // Up to three attempts per message. Here a is
                                                                // incremented before the attempt, so the status line
                                                                // shows tentativo 1, 2 and 3. Each failed attempt
                                                                // sets _bErrTimeout and a later success clears it,
                                                                // so only the last attempt decides the outcome.
                                                                while (a < TENTATIVI && !bMod)
                                                                {
                                                                    // If the instrument is disabled while polling, a = 3
                                                                    // ends the retries. The outer for still visits the
                                                                    // remaining messages, and each of them ends the same
                                                                    // way without sending.
                                                                    if (!s.Abilitato)
                                                                    {
                                                                        a = TENTATIVI;
                                                                    }
                                                                    else
                                                                    {
                                                                        a++;
                                                                        OnShowState("Comunico con " + s.Descri + " (tentativo n° " + a + " )", true);
                                                                        ProtocolloModBus CurrProt;
                                                                        // On ModBus ports ProtMon holds ProtocolloModBus
                                                                        // entries. The serial branch casts the same list to
                                                                        // Protocollo instead.
                                                                        CurrProt = (ProtocolloModBus)s.ProtMon[iMsg];
                                                                        // Sized to the requested register count and passed
                                                                        // by ref, so the SendF call may fill or replace it
                                                                        // before it is decoded.
                                                                        short[] vettore = new short[CurrProt.NrRegistri];
                                                                        byte bErr = 0;
                                                                        // CodiceFunzione selects SendF1–SendF4, and the four
                                                                        // cases differ only in the call and the message
                                                                        // text. A code outside 1–4 matches no case, so the
                                                                        // three passes end with bMod false and neither error
                                                                        // flag changed.
                                                                        switch (CurrProt.CodiceFunzione)
                                                                        {
                                                                            case 1:
                                                                                // Two-stage check. A false SendF1 result reports
                                                                                // bErr from the port and counts as a failed attempt.
                                                                                // A true result hands the registers to
                                                                                // ModBus_DecodificaLettura, and a false result from
                                                                                // that call, with its reason in strPEr, also counts
                                                                                // as a failure.
                                                                                if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF1((byte)s.Indirizzo, CurrProt.RegistroPartenza, CurrProt.NrRegistri, ref vettore, ref bErr))
                                                                                {
                                                                                    string strPEr = string.Empty;
                                                                                    if (ModBus_DecodificaLettura(s, CurrProt, vettore, _dispositivi, dataIn, ref mis1err, ref errmod, ref erroutrange, ref erranarange, unitaOver, ref strPEr))
                                                                                    {
                                                                                        _bErrTimeout = false;
                                                                                        bMod = true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F1: ERRORE " + strPEr, false);
                                                                                        _bErrTimeout = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    OnShowMessage("Monitoraggio.SendF1: ERRORE " + bErr.ToString(), false);
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                                break;
                                                                            case 2:
                                                                                // Function 2: the same flow as function 1, calling
                                                                                // SendF2.
                                                                                if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF2((byte)s.Indirizzo, CurrProt.RegistroPartenza, CurrProt.NrRegistri, ref vettore, ref bErr))
                                                                                {
                                                                                    string strPEr = string.Empty;
                                                                                    if (ModBus_DecodificaLettura(s, CurrProt, vettore, _dispositivi, dataIn, ref mis1err, ref errmod, ref erroutrange, ref erranarange, unitaOver, ref strPEr))
                                                                                    {
                                                                                        _bErrTimeout = false;
                                                                                        bMod = true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F2: ERRORE " + strPEr, false);
                                                                                        _bErrTimeout = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    OnShowMessage("Monitoraggio.SendF2: ERRORE " + bErr.ToString(), false);
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                                break;
                                                                            case 3:
                                                                                // Function 3: the same flow as function 1, calling
                                                                                // SendF3.
                                                                                if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF3((byte)s.Indirizzo, CurrProt.RegistroPartenza, CurrProt.NrRegistri, ref vettore, ref bErr))
                                                                                {
                                                                                    string strPEr = string.Empty;
                                                                                    if (ModBus_DecodificaLettura(s, CurrProt, vettore, _dispositivi, dataIn, ref mis1err, ref errmod, ref erroutrange, ref erranarange, unitaOver, ref strPEr))
                                                                                    {
                                                                                        _bErrTimeout = false;
                                                                                        bMod = true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F3: ERRORE" + strPEr, false);
                                                                                        _bErrTimeout = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    OnShowMessage("Monitoraggio.SendF3: ERRORE " + bErr.ToString(), false);
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                                break;
                                                                            case 4:
                                                                                // Function 4: the same flow as function 1, calling
                                                                                // SendF4.
                                                                                if (((Porta)_infoNodo.Porte[i]).porta_modbus.SendF4((byte)s.Indirizzo, CurrProt.RegistroPartenza, CurrProt.NrRegistri, ref vettore, ref bErr))
                                                                                {
                                                                                    string strPEr = string.Empty;
                                                                                    if (ModBus_DecodificaLettura(s, CurrProt, vettore, _dispositivi, dataIn, ref mis1err, ref errmod, ref erroutrange, ref erranarange, unitaOver, ref strPEr))
                                                                                    {
                                                                                        _bErrTimeout = false;
                                                                                        bMod = true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        OnShowMessage("Monitoraggio.ModBus_DecodificaLettura F4: ERRORE" + strPEr, false);
                                                                                        _bErrTimeout = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    OnShowMessage("Monitoraggio.SendF4: ERRORE " + bErr.ToString(), false);
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                                break;
                                                                        }
                                                                    }
                                                                }
                                                                // Clears the status line after each message,
                                                                // whatever its outcome.
                                                                OnShowState("", true);
                                                            }

                                                            // State is evaluated only if the instrument is still
                                                            // enabled. An instrument disabled during polling
                                                            // gets no state written in this branch.
                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                            {
                                                                string descri = string.Empty;
                                                                // A timeout or message error on the last attempt
                                                                // means NO LINK. The switch into Stato "1" happens
                                                                // only when Stato differs. It resets the NOLINK
                                                                // countdown, records NOLINK_TimeAlarm and clears
                                                                // NOLINK_SendMail.
                                                                if (_bErrTimeout || _bErrMsg)
                                                                {
                                                                    OnShowState("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, true);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                                    {
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "1";
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                        string descrizione = string.Empty;
                                                                        if (OnGetLocaleDescri != null)
                                                                            descrizione = OnGetLocaleDescri("pnlStorico_1");

                                                                        // Forced_Log runs only on the transition, so the log
                                                                        // gets one entry per outage, while the AggiornaStato
                                                                        // call below repeats on every cycle.
                                                                        _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", descrizione);
                                                                    }
                                                                    descri = string.Empty;
                                                                    if (OnGetLocaleDescri != null)
                                                                        descri = OnGetLocaleDescri("pnlStorico_1");

                                                                    // The last argument is the NOLINK countdown in whole
                                                                    // minutes, and the cast truncates, e.g. 2 min 50 s
                                                                    // gives 2. It is zero right after the transition,
                                                                    // since the countdown was just reset.
                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", descri, dataIn, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);

                                                                    // Extra trace, written only when deep logging is on.
                                                                    if (_bDeepLog)
                                                                        LogFile.Log("          NO LINK", _nomeFileLog);
                                                                }
                                                                else if (errOutRange)
                                                                {
                                                                    // The same one-time transition as for state "1",
                                                                    // here into "EM", with the pnlStorico_EM text and
                                                                    // its own forced log entry.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "EM")
                                                                    {
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "EM";
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                        string descrizione = string.Empty;
                                                                        if (OnGetLocaleDescri != null)
                                                                            descrizione = OnGetLocaleDescri("pnlStorico_EM");

                                                                        _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "EM", descrizione);
                                                                    }
                                                                    descri = string.Empty;
                                                                    if (OnGetLocaleDescri != null)
                                                                        descri = OnGetLocaleDescri("pnlStorico_EM");

                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "EM", descri, dataIn, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                }
                                                                else if (errAnaRange)
                                                                {
                                                                    // The same one-time transition, into "ER", with the
                                                                    // pnlStorico_ER text.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "ER")
                                                                    {
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "ER";
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                        string descrizione = string.Empty;
                                                                        if (OnGetLocaleDescri != null)
                                                                            descrizione = OnGetLocaleDescri("pnlStorico_ER");

                                                                        _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "ER", descrizione);
                                                                    }
                                                                    descri = string.Empty;
                                                                    if (OnGetLocaleDescri != null)
                                                                        descri = OnGetLocaleDescri("pnlStorico_ER");

                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "ER", descri, dataIn, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                }
                                                                else
                                                                {
                                                                    // No error: state "10" is written with an empty
                                                                    // description and a zero countdown, and stored.
                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "10", string.Empty, dataIn, 0, false, false);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                                                }

                                                                // The device id as text, which is the key the Dai*
                                                                // lookups take.
                                                                string s1 = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString();
                                                                if (OnMonitoraggio != null)
                                                                {
                                                                    // The listener payload follows Stato. Measurements
                                                                    // are sent unless Stato is "1", "EM" or "ER", which
                                                                    // get the no-link, error-mode or range-mode data;
                                                                    // the final else is reached only for "1". Nothing is
                                                                    // raised when no handler is attached.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1" &&
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "EM" &&
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "ER")
                                                                        OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure('M'.ToString(), s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                    else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato == "EM")
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                    else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato == "ER")
                                                                        OnMonitoraggio(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                    else
                                                                        OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                }
                                                            }
                                                            // Frees the bus taken before the ModBus exchange.
                                                            LiberaBus(true, string.Empty);
                                                            #endregion ModBus
                                                        }
                                                        else
                                                        {
                                                            #region Seriali
                                                            // In this branch strMsg moves through trasmetto,
                                                            // trasmesso, no link and monitorato, so an error
                                                            // report shows how far the exchange got.
                                                            strMsg = "trasmetto";
                                                            // Serial requests are sent in ProtMon order. The
                                                            // loop stops as soon as a message leaves _bErrMsg or
                                                            // _bErrTimeout set, so the later messages of a
                                                            // failed instrument are not sent.
                                                            for (int iMsg = 0; !_bErrMsg && !_bErrTimeout && iMsg < ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon.Count; iMsg++)
                                                            {
                                                                int a = 0;
                                                                bool bMod = false;
                                                                // Retry loop with a starting at 0. It ends after
                                                                // three counted failures or when bMod marks a
                                                                // decoded reply. Example: three timeouts leave a = 3
                                                                // with _bErrTimeout still true, while three bad
                                                                // replies leave a = 3 with _bErrMsg set; either way
                                                                // the instrument falls into NO LINK below.
                                                                while (a < TENTATIVI && !bMod)
                                                                {

                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                                    {
                                                                        // Before each send, the flags, the receive buffer
                                                                        // and _attesaRisposta are reset, so data or a signal
                                                                        // left over from a previous attempt cannot be taken
                                                                        // for this reply.
                                                                        _bErrTimeout = false;
                                                                        _bErrMsg = false;
                                                                        _ReceiveBuffer.Clear();
                                                                        _attesaRisposta.Reset();
                                                                        // The attempt number shown here starts at 0, unlike
                                                                        // the ModBus path, because a is raised only after a
                                                                        // failure.
                                                                        OnShowState("Comunico con " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri + " (tentativo n° " + a + " )", false);
                                                                        // The deep log records the time, instrument,
                                                                        // address, command and the constant request bytes.
                                                                        // The device type is added only when
                                                                        // PosCodTipoApparecchiatura is above -1.
                                                                        if (_bDeepLog)
                                                                        {
                                                                            LogFile.Log("INVIO >> " + System.DateTime.Now.ToLongTimeString(), _nomeFileLog);
                                                                            LogFile.Log("         STR: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, _nomeFileLog);
                                                                            LogFile.Log("         ADD: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Indirizzo, _nomeFileLog);
                                                                            LogFile.Log("         COM: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).CodiceComando, _nomeFileLog);
                                                                            if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosCodTipoApparecchiatura > -1)
                                                                                LogFile.Log("         TIPO: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).TipoApparecchiatura, _nomeFileLog);
                                                                            fileDeep = "          MSG:";
                                                                            for (int b1 = 0; b1 < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).DomCostante.Length; b1++)
                                                                                fileDeep += " " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).DomCostante[b1];
                                                                            LogFile.Log(fileDeep, _nomeFileLog);
                                                                            LogFile.Log("     >> ", _nomeFileLog);
                                                                        }
                                                                        ((Porta)_infoNodo.Porte[i]).porta.SendBuffer(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).DomCostante, ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).LenRisposta, (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000);
                                                                        // After SendBuffer, which receives the expected
                                                                        // reply length and T_ATTESA_RISPOSTA multiplied by
                                                                        // 1000 (e.g. 2 becomes 2000), the timeout thread is
                                                                        // reset and a new STR_TIMEOUT_MON thread running
                                                                        // TimeOut is started for this attempt.
                                                                        ThreadUtilities.ResettaThread(_timeoutThread, _timeoutSincroThread);
                                                                        ThreadUtilities.AvviaThread(ref _timeoutThread, _timeoutSincroThread, new ParameterizedThreadStart(TimeOut), "STR_TIMEOUT_MON", ThreadPriority.Normal);
                                                                        // WaitOne without an argument blocks until other
                                                                        // code sets _attesaRisposta. The TimeOut thread
                                                                        // started just above is the only bound this method
                                                                        // places on the wait, and _bErrTimeout is read next
                                                                        // to tell a timeout from a reply.
                                                                        _attesaRisposta.WaitOne();
                                                                        // On timeout only a is raised, and _bErrTimeout
                                                                        // stays true. After the third timeout, both the
                                                                        // while and the message for stop, and the instrument
                                                                        // goes to NO LINK.
                                                                        if (_bErrTimeout)
                                                                        {
                                                                            a++;
                                                                            OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                        }
                                                                        else
                                                                        {
                                                                            // A reply arrived without a timeout, so the timeout
                                                                            // thread is reset again before the reply is
                                                                            // processed.
                                                                            ThreadUtilities.ResettaThread(_timeoutThread, _timeoutSincroThread);
                                                                            OnShowState("", false);
                                                                            try
                                                                            {
                                                                                // Deep log of every received item, in buffer order.
                                                                                if (_bDeepLog)
                                                                                {
                                                                                    LogFile.Log("RICEZIONE >> ", _nomeFileLog);
                                                                                    fileDeep = "          MSG:";
                                                                                    for (int b1 = 0; b1 < _ReceiveBuffer.Count; b1++)
                                                                                    {
                                                                                        fileDeep += " " + _ReceiveBuffer[b1];
                                                                                    }
                                                                                    LogFile.Log(fileDeep, _nomeFileLog);
                                                                                }
                                                                                // The reply must be exactly LenRisposta items long.
                                                                                // A shorter or longer buffer counts as a failed
                                                                                // attempt.
                                                                                if (_ReceiveBuffer.Count == ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).LenRisposta)
                                                                                {
                                                                                    // Validation chain: command code, optional device
                                                                                    // type, address, then the optional checksums. Each
                                                                                    // check runs only while bC is still true, so the
                                                                                    // first mismatch decides.
                                                                                    bool bC = true;
                                                                                    int iVar;
                                                                                    int iVal;
                                                                                    // CodiceComando is stored as hex text, while the
                                                                                    // reply item is compared as a decimal number. For
                                                                                    // example, "1A" parses to 26 and must match an item
                                                                                    // whose text is "26". A non-numeric item or an index
                                                                                    // past the buffer throws and lands in the catch
                                                                                    // below as a retry.
                                                                                    iVar = int.Parse(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                                                                                    iVal = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosCodComando].ToString());
                                                                                    bC = iVar == iVal;

                                                                                    // The device type is checked only when
                                                                                    // PosCodTipoApparecchiatura is not -1.
                                                                                    if (bC && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosCodTipoApparecchiatura != -1)
                                                                                    {
                                                                                        iVar = ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).TipoApparecchiatura;
                                                                                        iVal = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosCodTipoApparecchiatura].ToString());
                                                                                        bC = iVar == iVal;
                                                                                    }

                                                                                    if (bC)
                                                                                    {
                                                                                        int iVal1 = -1;
                                                                                        // When PosIndirizzo_TWM is -1, the address is a
                                                                                        // single numeric item. Otherwise the items at
                                                                                        // PosIndirizzo and PosIndirizzo_TWM are read as
                                                                                        // ASCII characters, joined and parsed, e.g. 48 and
                                                                                        // 55 give "07", which is 7.
                                                                                        if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosIndirizzo_TWM == -1)
                                                                                            iVal1 = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosIndirizzo].ToString());
                                                                                        else
                                                                                        {
                                                                                            ASCIIEncoding enc = new ASCIIEncoding();
                                                                                            byte[] iMem = new byte[2];
                                                                                            iMem[0] = byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosIndirizzo].ToString());
                                                                                            iMem[1] = byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosIndirizzo_TWM].ToString());
                                                                                            iVal1 = int.Parse(enc.GetString(iMem));
                                                                                        }
                                                                                        // The decoded address must equal the instrument's
                                                                                        // Indirizzo, so a reply carrying another station's
                                                                                        // address is rejected.
                                                                                        bC = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Indirizzo == iVal1;
                                                                                    }
                                                                                    // Checksums are checked only when their position is
                                                                                    // greater than 0, and the reply passes only when
                                                                                    // CalcolaChKsum returns -1. Both calls pass the
                                                                                    // ChkSumRisposta[0] and [1] bounds and the expected
                                                                                    // value read from the buffer. The second call
                                                                                    // differs by passing true as the fourth argument and
                                                                                    // reading its value at PosChkSumCompRisposta.
                                                                                    if (bC && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosChkSumRisposta > 0)
                                                                                        bC = (Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).ChkSumRisposta[1], false, int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosChkSumRisposta].ToString()), true) == -1);
                                                                                    if (bC && ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosChkSumCompRisposta > 0)
                                                                                        bC = (Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).ChkSumRisposta[1], true, int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).PosChkSumCompRisposta].ToString()), true) == -1);

                                                                                    if (bC)
                                                                                    {
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          VERIFICATO >> DECODIFICO ", _nomeFileLog);

                                                                                        // These series use a fixed layout instead of the
                                                                                        // configured algorithms. Four ASCII characters at
                                                                                        // positions 5–8 form one value, which is stored only
                                                                                        // as Misure[0] of the message.
                                                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMT" ||
                                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "SLIM100TL")

                                                                                        {
                                                                                            float m1;
                                                                                            m1 = 0;
                                                                                            byte[] vettore = new byte[4];
                                                                                            vettore[0] = (byte)_ReceiveBuffer[5];
                                                                                            vettore[1] = (byte)_ReceiveBuffer[6];
                                                                                            vettore[2] = (byte)_ReceiveBuffer[7];
                                                                                            vettore[3] = (byte)_ReceiveBuffer[8];
                                                                                            char[] chrContr = new char[4];
                                                                                            ASCIIEncoding enc = new ASCIIEncoding();
                                                                                            enc.GetChars(vettore, 0, 4, chrContr, 0);
                                                                                            // The first character is the sign, followed by tens,
                                                                                            // units and tenths. For example, "-123" gives -1 ×
                                                                                            // (1 × 10 + 2 + 3 × 0.1) = -12.3. Any first
                                                                                            // character other than '-' counts as positive, and a
                                                                                            // non-digit makes float.Parse throw, which the catch
                                                                                            // below treats as a retry.
                                                                                            m1 = ((chrContr[0]) == '-' ? -1 : 1) *
                                                                                                (float.Parse(chrContr[1].ToString()) * 10 + float.Parse(chrContr[2].ToString()) + float.Parse(chrContr[3].ToString()) * .1F);
                                                                                            int iMisura = 0;
                                                                                            string pEr = string.Empty;
                                                                                            bool unitaInOverflow = false;
                                                                                            // Stores the value as Misure[0] with its Vis and
                                                                                            // Save flags and the port's dataIn timestamp.
                                                                                            _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).idMisura, ref m1, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Save, dataIn, ref pEr, ref unitaInOverflow);
                                                                                            bMod = true;

                                                                                        }
                                                                                        else if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMUR" ||
                                                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMP")
                                                                                        {
                                                                                            float m1;
                                                                                            m1 = 0;
                                                                                            // Linear scale of item 7 between Val4mA and
                                                                                            // Val200mA: the item minus 51, times the span, over
                                                                                            // 203. Item 51 yields Val4mA and item 254 yields
                                                                                            // Val200mA exactly. Items in between fall on the
                                                                                            // line joining them, and items below 51 go under
                                                                                            // Val4mA.
                                                                                            m1 = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Val4mA +
                                                                                                ((byte)_ReceiveBuffer[7] - 51) * (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Val200mA - ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Val4mA) / 203;
                                                                                            int iMisura = 0;
                                                                                            string pEr = string.Empty;
                                                                                            bool unitaInOverflow = false;
                                                                                            _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).idMisura, ref m1, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Save, dataIn, ref pEr, ref unitaInOverflow);
                                                                                            bMod = true;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Every other series uses the configured
                                                                                            // AlgoritmoMisura list. Each measure is the sum of
                                                                                            // its Addendo terms, and each term is dCoeff times
                                                                                            // either vValoreCostante (when bConst) or the reply
                                                                                            // item at iPos.
                                                                                            if (_bDeepLog)
                                                                                                LogFile.Log("          MISURE ", _nomeFileLog);
                                                                                            for (int iMisura = 0; iMisura < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure.Count; iMisura++)
                                                                                            {
                                                                                                string s1 = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).idMisura.ToString();
                                                                                                float m1;
                                                                                                m1 = 0;
                                                                                                // Example: the terms {dCoeff 25.6, iPos 5}, {dCoeff
                                                                                                // 0.1, iPos 6} and {dCoeff 1, constant -40}, with
                                                                                                // items 1 and 44, give 25.6 + 4.4 - 40 = -10.
                                                                                                for (int iAdd = 0; iAdd < ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi.Count; iAdd++)
                                                                                                {
                                                                                                    // dCoeff is narrowed to float, so coefficients keep
                                                                                                    // only about seven significant digits.
                                                                                                    float fCoeff = (float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).dCoeff;
                                                                                                    float fVal1 = 0;
                                                                                                    if (((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).bConst)
                                                                                                    {
                                                                                                        fVal1 = ((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).vValoreCostante;
                                                                                                        m1 = m1 + fCoeff * fVal1;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // The reply item is parsed from its text, so items
                                                                                                        // must print as numbers, otherwise the parse throws
                                                                                                        // and the attempt is retried.
                                                                                                        fVal1 = float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).iPos].ToString());
                                                                                                        m1 = m1 + (float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).addendi[iAdd]).iPos].ToString());
                                                                                                    }
                                                                                                }
                                                                                                string pEr = string.Empty;
                                                                                                bool unitaInOverflow = false;
                                                                                                // m1 is passed by ref, so the deep-log line below
                                                                                                // prints the value as AggiornaVariabile left it.
                                                                                                _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).idMisura, ref m1, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Save, dataIn, ref pEr, ref unitaInOverflow);
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon[iMsg]).Misure[iMisura]).Nome + " = " + m1.ToString(), _nomeFileLog);
                                                                                            }
                                                                                            // Set only after all measures of the message are
                                                                                            // stored, and it ends the retries for this message.
                                                                                            bMod = true;
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {

                                                                                        // A reply of the right length that fails validation
                                                                                        // costs one attempt. The third failure sets
                                                                                        // _bErrMsg, which also stops the message loop.
                                                                                        a++;
                                                                                        OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                                        if (a >= TENTATIVI)
                                                                                            _bErrMsg = true;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A wrong-length reply is treated the same way: one
                                                                                    // attempt used, and _bErrMsg is set on the third.
                                                                                    a++;
                                                                                    OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                                    if (a >= TENTATIVI)
                                                                                        _bErrMsg = true;
                                                                                }
                                                                            }
                                                                            catch (Exception Err)
                                                                            {
                                                                                // Parsing or index errors during validation or
                                                                                // decoding are treated like a bad reply: one attempt
                                                                                // is used, and _bErrMsg is set on the third.
                                                                                // Measures already stored before the exception stay
                                                                                // stored.
                                                                                a++;
                                                                                OnShowState("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                                OnShowState("RITENTO: " + Err.Message, false);
                                                                                if (a >= TENTATIVI)
                                                                                    _bErrMsg = true;
                                                                            }
                                                                            // Cleared after every attempt that did not time out,
                                                                            // so the NO LINK decision below rests on _bErrMsg
                                                                            // for bad replies.
                                                                            _bErrTimeout = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Disabled while polling: a = 3 ends the retries,
                                                                        // and setting iMsg to Count makes the message loop
                                                                        // end after its increment.
                                                                        a = TENTATIVI;
                                                                        iMsg = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon.Count;
                                                                    }
                                                                }
                                                            }

                                                            strMsg = "trasmesso";
                                                            // An instrument disabled during polling gets no
                                                            // state written here.
                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                            {
                                                                string descri = string.Empty;
                                                                // The same one-time transition into "1", with a
                                                                // forced log entry, as in the ModBus path.
                                                                if (_bErrTimeout || _bErrMsg)
                                                                {
                                                                    strMsg = "no link";
                                                                    OnShowState("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                                    {
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "1";
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                        string descrizione = string.Empty;
                                                                        if (OnGetLocaleDescri != null)
                                                                            descrizione = OnGetLocaleDescri("pnlStorico_1");

                                                                        _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", descrizione);
                                                                    }
                                                                    descri = string.Empty;
                                                                    if (OnGetLocaleDescri != null)
                                                                        descri = OnGetLocaleDescri("pnlStorico_1");

                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", descri, dataIn, (int)((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);

                                                                    if (_bDeepLog)
                                                                        LogFile.Log("          NO LINK", _nomeFileLog);
                                                                }
                                                                else
                                                                {
                                                                    // Success writes state "10" and also sets Stato to
                                                                    // "10". The next failure is then seen as a change,
                                                                    // so it triggers the forced log again.
                                                                    strMsg = "monitorato";
                                                                    descri = string.Empty;
                                                                    if (OnGetLocaleDescri != null)
                                                                        descri = OnGetLocaleDescri("pnlStorico_10");

                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "10", descri, dataIn, 0, false, false);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                                                }
                                                                string s1 = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString();
                                                                if (OnMonitoraggio != null)
                                                                {
                                                                    // After the branch above, Stato here is either "1"
                                                                    // or "10", so serial instruments report only
                                                                    // measurements or no-link data.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                                        OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure('M'.ToString(), s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                    else
                                                                        OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                                }
                                                            }
                                                            // Frees the bus taken before the serial exchange.
                                                            LiberaBus(true, string.Empty);
                                                            #endregion Seriali
                                                        }
                                                    }
                                                    else
                                                    {
                                                        #region ModBus TCP/IP
                                                        // The port was read above, and its events have
                                                        // stored the values and set Stato "1" for a unit
                                                        // that did not answer. Any other instrument gets
                                                        // state "10", and the listeners get its
                                                        // measurements or its no-link data.
                                                        if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                        {
                                                            _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo, "10", string.Empty, dataIn, 0, false, false);
                                                            ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                                        }
                                                        string s1 = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString();
                                                        if (OnMonitoraggio != null)
                                                        {
                                                            if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                                OnMonitoraggio(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure('M'.ToString(), s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                            else
                                                                OnMonitoraggio(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(s1), ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                        }
                                                        // Frees the bus taken before this instrument.
                                                        LiberaBus(true, string.Empty);
                                                        #endregion ModBus TCP/IP
                                                    }
                                                }
                                                else
                                                {
                                                    // Both bus attempts failed. The instrument is
                                                    // skipped for this cycle and its state is left
                                                    // unchanged.
                                                    OnShowMessage("MonError", false);
                                                }

                                                // Last breadcrumb before this instrument's
                                                // monitoring pair is released.
                                                strMsg = "addormento prima di altro strumento";
                                            }
                                            catch (Exception)
                                            {
                                                // An exchange that threw skipped the LiberaBus(true, …)
                                                // at the end of its protocol branch, so the bus is
                                                // freed here for the next instrument and cycle.
                                                if (b) LiberaBus(true, string.Empty);
                                            }
                                            // The monitoring pair is released after each enabled
                                            // instrument, also when the try block threw, because
                                            // the catch above swallows every exception.
                                            semMonitoraggio(true, "MonitoraggioVeloce");

                                        }
                                    }
                                }
                            }

                            // After a full pass, unless cancelled, the local dataset is cloned
                            // with CLONE_TYPE.log before ArchiviaLog runs with type "M". A
                            // non-zero return is shown through sValOut.
                            if (!sinctmp.cTokenSource.IsCancellationRequested)
                            {
                                DateTime dataIn = (DateTime.Now);
                                String sValOut = String.Empty;
                                _dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.log);
                                if (_dispositivi.ArchiviaLog(Guid.Empty, 'M'.ToString(), false, false, ref sValOut) != 0)
                                    OnShowMessage(sValOut, false);
                            }
                        }
                    }
                    else
                    {
                        // Reached when AutoResEvent was signalled. Only strMsg changes, and the
                        // while condition then decides whether the thread really leaves.
                        strMsg = "NoMonitoraggio Veloce: uscita da thread";
                    }
                }
            }
            catch (ThreadInterruptedException Err)
            {
                // An interrupt ends the loop. The message carries the source, stack trace and
                // inner exception for diagnosis.
                OnShowMessage("Strumenti.monitoraggio veloce (Thread interrupted Exception): " + Err.Message + " - " + Err.Source + " - " + Err.StackTrace + " " + Err.InnerException, false);
            }
            catch (ThreadAbortException Err)
            {
                // ResetAbort cancels the automatic rethrow of the abort, so the thread continues
                // into the finally block and the release after it. The bus is freed first.
                Thread.ResetAbort();
                LiberaBus(true, string.Empty);
                string s = Err.Message;
            }
            catch (Exception Err)
            {
                // Any other error ends the loop. The bus is freed, and the message carries strMsg
                // to show which step failed.
                LiberaBus(true, string.Empty);
                OnShowMessage("Monitoring Error:" + Err.Message + " (" + strMsg + ")", false);
            }
            finally
            {
                // Runs on every exit path from the try, including a normal exit after
                // cancellation.
                ThreadUtilities.ResettaSincroThread(sinctmp);
            }
            // Runs after the finally block on every exit that reaches it, including after an abort
            // was reset.
            semMonitoraggio(true, "MonitoraggioVeloce");
        }
    }
}
