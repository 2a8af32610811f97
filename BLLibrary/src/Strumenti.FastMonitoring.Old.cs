/*
 * Polls every instrument on every port of this node in an endless loop, then writes each
 * instrument's reading and link state back to the device store. Each cycle first waits
 * `T_EV_VELOCI` milliseconds. While `INUSO` is "N" nothing more happens in that cycle. Otherwise
 * each port is visited in turn. Instruments on an offline port are all marked with state "4". On
 * an online port each instrument is polled on its own: ModBus ports go through `SendF1`/`SendF3`
 * and `ModBus_DecodificaLettura`, while other ports send each protocol query, wait for the reply
 * and check its length, command code, type, address and checksums before decoding. Each instrument
 * is polled while holding the monitoring semaphore (`semMonitoraggio`/`handSemMon`) and the bus
 * semaphore (`LiberaBus`/`handSemBus`), and both are released afterwards. At the end of each cycle
 * the measures are cloned and archived.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using DBLibrary;
using COMLibrary;

namespace BLLibrary
{
    public partial class Strumenti
    {
        /// <summary>
        /// Runs until an exception leaves the `while (true)` loop, so it is meant to be the body of
        /// a dedicated thread. Results flow out through `_dispositivi` (`AggiornaStato`,
        /// `AggiornaVariabile`, `Forced_Log`, `ArchiviaLog`) and through the `communication`,
        /// `_statusNotifier` and `errorMessageCallback` delegates. Each delegate is checked for
        /// null before use, so all of them may be left unset.
        /// </summary>
        private void MonitoraggioVeloce()
        {
            // These four flags and `arrRis` are declared once, before the polling loop. They are
            // passed by `ref` into every `ModBus_DecodificaLettura` call, and nothing in this
            // method resets them, so whatever that call sets carries over from instrument to
            // instrument and from cycle to cycle.
            bool bManutenzione = false;
            bool bIpix = false;
            bool bPulsanti = false;
            bool bTorreAvviso = false;
            ArrayList arrRis = new ArrayList();
            // `sHand` is a progress marker that is updated as the loop moves through its stages.
            // Its only reader is the final catch block, which appends it to the error text so a
            // failure can be placed, e.g. "(ciclo monitoraggio, strumenti)".
            string sHand = string.Empty;
            try
            {
                // This check only runs once, on entry, and only reports through the callback. The
                // loop below still starts and re-checks `INUSO` on every cycle, so a node marked
                // "N" keeps sleeping and waking without polling until the flag changes.
                if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N")
                {
                    if (this.errorMessageCallback != null)
                        this.errorMessageCallback("NoMonitoraggio Veloce", true);
                }
                while (true)
                {
                    // Nothing ever signals this event, so `WaitOne` always runs to its full
                    // timeout and acts as the pause between cycles. A new event is created and
                    // closed on every cycle.
                    sHand = "mi sto addormentando";
                    AutoResetEvent autostart = new AutoResetEvent(false);
                    // `T_EV_VELOCI` is read as a boxed `int` of milliseconds, e.g. 500 gives a
                    // half-second pause. A value of another type in the row makes the cast throw,
                    // which ends the loop through the outer catch.
                    TimeSpan tsAtt = new TimeSpan(0, 0, 0, 0, (int)this._infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"]);
                    autostart.WaitOne(tsAtt, false);
                    autostart.Close();
                    // The flag is read again after every sleep, so a change to `INUSO` takes
                    // effect within one cycle. `bSem` holds whether the monitoring semaphore was
                    // obtained for the current step.
                    if (!(_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N"))
                    {
                        bool bSem = false;

                        sHand = "mi sono svegliato";
                        for (int i = 0; i < _infoNodo.Porte.Count; i++)
                        {
                            // The port name goes into `sHand` so an outer error message shows
                            // which port was being handled.
                            sHand = "ciclo monitoraggio, porta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                            // The timestamp is taken once per port, so every state and measure
                            // written for the instruments of one port in this cycle carries the
                            // same annotation time.
                            DateTime tdataannotazione = System.DateTime.Now;

                            // ModBus ports report their link through `porta_modbus.Online`. Other
                            // ports are cast to `CommBase` and checked through `Online` in the
                            // else branch. The two branches then do the same work.
                            if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                            {
                                if (((Porta)_infoNodo.Porte[i]).porta_modbus.Online == false)
                                {
                                    // The semaphore is first requested through
                                    // `semMonitoraggio(false, …)`. If that returns false,
                                    // `handSemMon` gets a second chance. Only when one of them
                                    // returns true are the instruments touched, and the semaphore
                                    // is then released with `semMonitoraggio(true, …)` right
                                    // after.
                                    bSem = semMonitoraggio(false, "MonitoraggioVeloce");
                                    if (!bSem)
                                    {
                                        bSem = handSemMon("MonitoraggioVeloce");
                                    }
                                    if (bSem)
                                    {
                                        try
                                        {
                                            string sTemp = string.Empty;

                                            // The localized description for state "4" is looked up
                                            // through the handler. Without a handler an empty
                                            // description is written.
                                            if (localeDescriHandler != null)
                                                sTemp = localeDescriHandler("pnlStorico_4");

                                            sHand = "ciclo monitoraggio, porta non aperta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                                            // Every instrument on the offline port gets state "4"
                                            // with the same timestamp. Exceptions from this
                                            // marking are swallowed so the semaphore release below
                                            // still runs.
                                            for (int k = 0; k < ((Porta)_infoNodo.Porte[i]).strumenti.Count; k++)
                                                this._dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]).idDispositivo, "4", sTemp, tdataannotazione, -1, false, false);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        semMonitoraggio(true, "MonitoraggioVeloce");
                                    }
                                    // This skips the per-instrument polling for this port and goes
                                    // to the next port. The state "4" marking is done even when
                                    // the semaphore could not be obtained only in the sense that
                                    // it is skipped: nothing is written in that case.
                                    continue;
                                }
                            }
                            else
                            {
                                // This is the same offline handling as the ModBus branch, applied
                                // to a port reached through `porta` rather than `porta_modbus`.
                                if (((COMLibrary.CommBaseClass.CommBase)((Porta)_infoNodo.Porte[i]).porta).Online == false)
                                {
                                    bSem = semMonitoraggio(false, "MonitoraggioVeloce");
                                    if (!bSem)
                                    {
                                        bSem = handSemMon("MonitoraggioVeloce");
                                    }
                                    if (bSem)
                                    {
                                        try
                                        {
                                            string sTemp = string.Empty;

                                            if (localeDescriHandler != null)
                                                sTemp = localeDescriHandler("pnlStorico_4");

                                            sHand = "ciclo monitoraggio, porta non aperta: " + ((Porta)_infoNodo.Porte[i]).sNome;
                                            for (int k = 0; k < ((Porta)_infoNodo.Porte[i]).strumenti.Count; k++)
                                                this._dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]).idDispositivo, "4", sTemp, tdataannotazione, -1, false, false);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        semMonitoraggio(true, "MonitoraggioVeloce");
                                    }
                                    continue;
                                }
                            }

                            // On an online port each instrument gets its own semaphore
                            // acquire/release pair, so other holders of the monitoring semaphore
                            // can interleave between instruments. When neither `semMonitoraggio`
                            // nor `handSemMon` grants the semaphore, that instrument is skipped
                            // for this cycle.
                            for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count; j++)
                            {
                                bSem = semMonitoraggio(false, "MonitoraggioVeloce");
                                if (!bSem)
                                {
                                    bSem = handSemMon("MonitoraggioVeloce");
                                }
                                sHand = "ciclo monitoraggio, strumenti";
                                if (bSem)
                                {
                                    // `bBusOccupato` records whether the bus semaphore is
                                    // currently held. The catch at the end of this block uses it
                                    // to release the bus only when it was actually taken.
                                    bool bBusOccupato = false;
                                    try
                                    {

                                        // A disabled instrument is not polled at all. It only gets
                                        // state "0" with its localized description, and the bus is
                                        // never requested for it.
                                        if (!((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                        {
                                            string sTemp = string.Empty;

                                            if (localeDescriHandler != null)
                                                sTemp = localeDescriHandler("pnlStorico_0");

                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "0", sTemp, tdataannotazione, -1, false, false);
                                        }
                                        else //strumento abilitato
                                        {
                                            //iniziano messaggi di log per lo strumento
                                            this._bErrTimeout = false;
                                            // Both error flags are cleared before each enabled
                                            // instrument, so a timeout or bad message from the
                                            // previous instrument cannot mark this one as NO LINK.
                                            this._bErrMsg = false;

                                            sHand = "Occupo il bus";

                                            bool bSemBus = false;
                                            // Bus access follows the same two-step pattern as the
                                            // monitoring semaphore: `LiberaBus(false, …)` first,
                                            // then `handSemBus`. If neither grants it, the
                                            // instrument is not polled and "MonError" is reported
                                            // below.
                                            bSemBus = LiberaBus(false, "MonitoraggioVeloce");
                                            if (!bSemBus)
                                            {
                                                bSemBus = handSemBus("MonitoraggioVeloce");
                                            }
                                            bBusOccupato = bSemBus;
                                            if (bSemBus)
                                            {
                                                //ModBus
                                                if (((Porta)this._infoNodo.Porte[i]).bIsModBus)
                                                {
                                                    // `bVIS` and `bTERR` choose between the "EM" and
                                                    // "ER" branches further down. In this method they
                                                    // are only ever initialised to false.
                                                    bool bVIS = false;
                                                    bool bTERR = false;
                                                    Strumento strum = (Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j];
                                                    // Each entry of `ProtMon` is one ModBus read. The
                                                    // loop moves to the next entry only while
                                                    // `_bErrTimeout` is false, so an entry that still
                                                    // fails after its retries stops the remaining reads
                                                    // for this instrument.
                                                    for (int n = 0; !this._bErrTimeout && n < strum.ProtMon.Count; n++)
                                                    {
                                                        int nRIpetiz = 0;
                                                        bool bRiuscito = false;
                                                        // Each read gets up to three attempts. `nRIpetiz` is
                                                        // incremented before the attempt, so the status text
                                                        // shows 1, 2 and 3.
                                                        while (nRIpetiz < 3 && !bRiuscito)
                                                        {
                                                            // If the instrument gets disabled between attempts,
                                                            // forcing `nRIpetiz` to 3 ends the retry loop at
                                                            // once without another send.
                                                            if (strum.Abilitato == false)
                                                            {
                                                                nRIpetiz = 3;
                                                                continue;
                                                            }

                                                            nRIpetiz++;
                                                            if (this._statusNotifier != null)
                                                                this._statusNotifier("Comunico con " + strum.Descri + " (tentativo n° " + nRIpetiz.ToString() + " )", true);

                                                            ProtocolloModBus prot = (ProtocolloModBus)strum.ProtMon[n];
                                                            // The register buffer is sized from `NrRegistri`,
                                                            // e.g. 10 registers gives `short[10]`.
                                                            // `SendF1`/`SendF3` fill it, along with `errCode`,
                                                            // through their `ref` parameters.
                                                            short[] vars = new short[prot.NrRegistri];
                                                            byte errCode = 0;

                                                            // Only function codes 1 and 3 are handled. Any other
                                                            // code falls to `default`, which just loops again,
                                                            // so the three attempts are used up without a read
                                                            // and `_bErrTimeout` is left as it was.
                                                            switch (prot.CodiceFunzione)
                                                            {
                                                                case 1:

                                                                    // A successful send hands the raw registers to
                                                                    // `ModBus_DecodificaLettura`, which stores the
                                                                    // values. A true result clears the timeout flag and
                                                                    // ends retries. A false result sets `_bErrTimeout`
                                                                    // and reports `sErr`, so another attempt follows if
                                                                    // any are left.
                                                                    if (((Porta)this._infoNodo.Porte[i]).porta_modbus.SendF1((byte)strum.Indirizzo, prot.RegistroPartenza, prot.NrRegistri, ref vars, ref errCode))
                                                                    {
                                                                        string sErr = string.Empty;

                                                                        if (ModBus_DecodificaLettura(strum, prot, vars, this._dispositivi, tdataannotazione, ref bManutenzione, ref bIpix, ref bPulsanti, ref bTorreAvviso, arrRis, ref sErr))
                                                                        {
                                                                            this._bErrTimeout = false;
                                                                            bRiuscito = true;
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (errorMessageCallback != null)
                                                                                this.errorMessageCallback("Monitoraggio.ModBus_DecodificaLettura F1: ERRORE " + sErr, false);
                                                                            this._bErrTimeout = true;
                                                                            continue;

                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // A failed send reports the ModBus error code and
                                                                        // counts as a timeout, so the next attempt starts.
                                                                        // If all three fail, `_bErrTimeout` stays true and
                                                                        // the `for` condition stops further reads.
                                                                        if (errorMessageCallback != null)
                                                                            this.errorMessageCallback("Monitoraggio.SendF1: ERRORE " + errCode.ToString(), false);
                                                                        this._bErrTimeout = true;
                                                                        continue;
                                                                    }

                                                                case 3:
                                                                    // Function 3 follows exactly the same success and
                                                                    // failure handling as function 1, using `SendF3`.
                                                                    if (((Porta)this._infoNodo.Porte[i]).porta_modbus.SendF3((byte)strum.Indirizzo, prot.RegistroPartenza, prot.NrRegistri, ref vars, ref errCode))
                                                                    {
                                                                        string sErr = string.Empty;

                                                                        if (ModBus_DecodificaLettura(strum, prot, vars, this._dispositivi, tdataannotazione, ref bManutenzione, ref bIpix, ref bPulsanti, ref bTorreAvviso, arrRis, ref sErr))
                                                                        {
                                                                            this._bErrTimeout = false;
                                                                            bRiuscito = true;
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (errorMessageCallback != null)
                                                                                this.errorMessageCallback("Monitoraggio.ModBus_DecodificaLettura F3: ERRORE" + sErr, false);
                                                                            this._bErrTimeout = true;
                                                                            continue;

                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (errorMessageCallback != null)
                                                                            this.errorMessageCallback("Monitoraggio.SendF3: ERRORE " + errCode.ToString(), false);
                                                                        this._bErrTimeout = true;
                                                                        continue;
                                                                    }
                                                                default:
                                                                    {
                                                                        continue;
                                                                    }
                                                            }   //switch
                                                        }
                                                        // The status line is cleared after each protocol
                                                        // entry, whether it succeeded or not.
                                                        if (_statusNotifier != null)
                                                            this._statusNotifier("", true);
                                                    }//for - i mccomand
                                                    // `Abilitato` is read again because the instrument
                                                    // may have been disabled during the retries. In that
                                                    // case no state is written and no `communication`
                                                    // call is made.
                                                    if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                    {
                                                        string sTemp = string.Empty;

                                                        // A failed read wins over every other outcome. The
                                                        // instrument is marked "1" and the NO LINK fields
                                                        // are reset only on the transition into "1", so
                                                        // `Forced_Log` writes one history entry per outage
                                                        // while `AggiornaStato` runs on every cycle.
                                                        if (this._bErrTimeout == true || this._bErrMsg == true)
                                                        {
                                                            if (_statusNotifier != null)
                                                                _statusNotifier("NO LINK: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, true);
                                                            // On the transition, `NOLINK_Timer_CountDown` is
                                                            // zeroed and `NOLINK_TimeAlarm` is set to now. The
                                                            // `TotalMinutes` passed to `AggiornaStato` below is
                                                            // therefore 0 on the cycle the outage starts.
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                            {
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "1";
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                sTemp = string.Empty;

                                                                if (localeDescriHandler != null)
                                                                    sTemp = localeDescriHandler("pnlStorico_1");

                                                                this._dispositivi.Forced_Log(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", sTemp);
                                                            }

                                                            sTemp = string.Empty;
                                                            if (localeDescriHandler != null)
                                                                sTemp = localeDescriHandler("pnlStorico_1");

                                                            // The countdown's whole minutes are passed on, so
                                                            // e.g. a countdown of 2 min 50 s becomes 2.
                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", sTemp, tdataannotazione, (int)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            if (this._bDeepLog)
                                                                LogFile.Log("          NO LINK", this._nomeFileLog);
                                                        }
                                                        else if (bVIS != false) //allarme
                                                        {
                                                            // The "EM" branch uses the same transition pattern
                                                            // as "1": the NOLINK fields are reset and
                                                            // `Forced_Log` runs only when the state changes,
                                                            // while `AggiornaStato` runs on every cycle.
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "EM")
                                                            {
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "EM";
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                sTemp = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                    sTemp = localeDescriHandler("pnlStorico_EM");

                                                                this._dispositivi.Forced_Log(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "EM", sTemp);
                                                            }

                                                            sTemp = string.Empty;
                                                            if (localeDescriHandler != null)
                                                                sTemp = localeDescriHandler("pnlStorico_EM");

                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "EM", sTemp, tdataannotazione, (int)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                        }
                                                        else if (bTERR != false)
                                                        {
                                                            // The "ER" branch repeats the same transition
                                                            // pattern with state "ER" and its own localized
                                                            // text.
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "ER")
                                                            {
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "ER";
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                sTemp = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                    sTemp = localeDescriHandler("pnlStorico_ER");

                                                                this._dispositivi.Forced_Log(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "ER", sTemp);
                                                            }

                                                            sTemp = string.Empty;
                                                            if (localeDescriHandler != null)
                                                                sTemp = localeDescriHandler("pnlStorico_ER");

                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "ER", sTemp, tdataannotazione, (int)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                        }
                                                        else
                                                        {
                                                            // A successful read sets state "10" with an empty
                                                            // description and a countdown of 0. `Stato` is
                                                            // assigned after the store update, so the next cycle
                                                            // sees "10" and a later failure counts as a fresh
                                                            // transition.
                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "10", string.Empty, tdataannotazione, 0, false, false);
                                                            ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                                        }

                                                        // The callback receives data matching the resulting
                                                        // state. A state other than "1", "EM" or "ER" sends
                                                        // the 'M' measures, "EM" and "ER" send their
                                                        // error-mode data, and the final else is reached
                                                        // only for "1", which sends the NO LINK data.
                                                        string sidDis = ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString();
                                                        if (this.communication != null)
                                                        {
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "1" && ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "EM" && ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "ER")
                                                                this.communication(TIPO_LETTURA.MISURA, this._dispositivi.DaiMisure('M'.ToString(), sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                            else if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato == "EM")
                                                                this.communication(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                            else if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato == "ER")
                                                                this.communication(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                            else
                                                                this.communication(TIPO_LETTURA.STATO_NOLINK, this._dispositivi.DaiNoLink(sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                        }
                                                    }
                                                    // The bus is released once per instrument, after all
                                                    // its reads and state updates. The empty caller name
                                                    // differs from the acquire call.
                                                    LiberaBus(true, string.Empty);
                                                }
                                                else //ComChain
                                                {
                                                    sHand = "trasmetto";
                                                    // Each `ProtMon` entry is one query/reply exchange.
                                                    // The loop stops as soon as `_bErrMsg` or
                                                    // `_bErrTimeout` is left set by the previous entry,
                                                    // so one failed entry skips the rest for this
                                                    // instrument.
                                                    for (int c = 0; !this._bErrMsg && (!this._bErrTimeout && c < ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon.Count); ++c)
                                                    {
                                                        int nRIpetiz = 0;
                                                        bool bRiuscito = false;
                                                        while (nRIpetiz < 3 && !bRiuscito)
                                                        {
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Abilitato == false)
                                                            {
                                                                nRIpetiz = 3;
                                                                // Setting `c` to `Count` also ends the outer `for`
                                                                // after the retry loop exits, because `++c` takes it
                                                                // past `Count`. A disabled instrument therefore gets
                                                                // no more queries in this cycle.
                                                                c = ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).ProtMon.Count;
                                                                continue;
                                                            }

                                                            // Each attempt starts clean. Clearing the error
                                                            // flags, the receive buffer and the reply event
                                                            // means that bytes or a signal left over from the
                                                            // previous attempt cannot be mistaken for this
                                                            // reply.
                                                            this._bErrTimeout = false;
                                                            this._bErrMsg = false;
                                                            this._ReceiveBuffer.Clear();
                                                            this._attesaRisposta.Reset();

                                                            if (_statusNotifier != null)
                                                                this._statusNotifier("Comunico con " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri + " (tentativo n° " + nRIpetiz.ToString() + " )", false);

                                                            // Any earlier timeout thread is reset before a new
                                                            // one is started for this attempt, so there is one
                                                            // timeout thread per send.
                                                            this.ResettaThread(this._timeoutThread);
                                                            this._timeoutThread = new Thread(new ThreadStart(this.TimeOut));
                                                            this._timeoutThread.Name = "STR_TIMEOUT_MON";
                                                            this._timeoutThread.Start();

                                                            // The deep log records the outgoing query:
                                                            // instrument, address, command code, equipment type
                                                            // when the protocol defines a type position, and the
                                                            // constant query bytes separated by spaces.
                                                            if (this._bDeepLog)
                                                            {
                                                                LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), this._nomeFileLog);
                                                                LogFile.Log("         STR: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, this._nomeFileLog);
                                                                LogFile.Log("         ADD: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Indirizzo, this._nomeFileLog);
                                                                LogFile.Log("         COM: " + ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).CodiceComando, this._nomeFileLog);
                                                                if (((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosCodTipoApparecchiatura > -1)
                                                                    LogFile.Log("         TIPO: " + ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).TipoApparecchiatura, this._nomeFileLog);
                                                                string str2 = "          MSG:";
                                                                for (int index = 0; index < ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).DomCostante.Length; ++index)
                                                                    str2 = str2 + " " + ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).DomCostante[index].ToString();
                                                                LogFile.Log(str2, this._nomeFileLog);
                                                                LogFile.Log("     >> ", this._nomeFileLog);
                                                            }

                                                            ((Porta)this._infoNodo.Porte[i]).porta.SendBuffer(((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).DomCostante, ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).LenRisposta, (int)this._infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000);
                                                            // `WaitOne()` has no timeout of its own, so this
                                                            // thread blocks until the reply event is set.
                                                            // `_bErrTimeout` is then read to tell a timed-out
                                                            // attempt from a received reply.
                                                            this._attesaRisposta.WaitOne();
                                                            if (this._bErrTimeout == true)
                                                            {
                                                                // A timeout uses up one attempt but does not set
                                                                // `_bErrMsg`. After three timeouts the retry loop
                                                                // ends with `_bErrTimeout` still true, which the
                                                                // outer `for` and the NO LINK check below act on.
                                                                nRIpetiz++;
                                                                if (_statusNotifier != null)
                                                                    this._statusNotifier("RITENTO: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                            }
                                                            else
                                                            {
                                                                // Once a reply is in, the timeout thread for this
                                                                // attempt is reset before the reply is checked.
                                                                this.ResettaThread(this._timeoutThread);
                                                                if (_statusNotifier != null)
                                                                    this._statusNotifier(string.Empty, false);
                                                                try
                                                                {
                                                                    if (this._bDeepLog)
                                                                    {
                                                                        LogFile.Log("RICEZIONE >> ", this._nomeFileLog);
                                                                        String strTemp = "          MSG:";
                                                                        for (int index = 0; index < this._ReceiveBuffer.Count; index++)
                                                                            strTemp += " " + this._ReceiveBuffer[index].ToString();
                                                                        LogFile.Log(strTemp, this._nomeFileLog);
                                                                    }
                                                                    // The reply must have exactly `LenRisposta` bytes.
                                                                    // Any other length counts as a failed attempt, and
                                                                    // the third failure sets `_bErrMsg`.
                                                                    if (this._ReceiveBuffer.Count == ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).LenRisposta)
                                                                    {
                                                                        bool bEsito = true;
                                                                        // `CodiceComando` is parsed as hexadecimal and
                                                                        // compared with the decimal byte at `PosCodComando`.
                                                                        // For example, "1A" gives 26 and matches a reply
                                                                        // byte of 26.
                                                                        int nCodice = int.Parse(((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).CodiceComando, NumberStyles.AllowHexSpecifier);
                                                                        int nCodiceLetto = int.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosCodComando].ToString());
                                                                        bEsito = nCodice == nCodiceLetto;
                                                                        // The equipment type is checked only when the
                                                                        // protocol has a type position, i.e. when
                                                                        // `PosCodTipoApparecchiatura` is not -1.
                                                                        if (bEsito && ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosCodTipoApparecchiatura != -1)
                                                                        {
                                                                            nCodice = ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).TipoApparecchiatura;
                                                                            nCodiceLetto = int.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosCodTipoApparecchiatura].ToString());
                                                                            bEsito = nCodice == nCodiceLetto;
                                                                        }
                                                                        if (bEsito)
                                                                        {
                                                                            int nAddress = -1;
                                                                            // With `PosIndirizzo_TWM` at -1, the address is the
                                                                            // single byte at `PosIndirizzo`. Otherwise the two
                                                                            // bytes at the two positions are read as ASCII
                                                                            // digits and parsed. For example, bytes 48 and 55
                                                                            // form "07", which gives 7. Non-digit bytes make
                                                                            // `int.Parse` throw, and the catch below counts that
                                                                            // as a failed attempt.
                                                                            if (((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosIndirizzo_TWM == -1)
                                                                            {
                                                                                nAddress = int.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosIndirizzo].ToString());
                                                                            }
                                                                            else
                                                                            {
                                                                                ASCIIEncoding encoding = new ASCIIEncoding();
                                                                                byte[] bAdr = { byte.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosIndirizzo].ToString()), byte.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosIndirizzo_TWM].ToString()) };
                                                                                nAddress = int.Parse(encoding.GetString(bAdr));
                                                                            }
                                                                            // The address decoded from the reply must equal the
                                                                            // instrument's configured `Indirizzo`.
                                                                            int nAddressLetto = ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Indirizzo;
                                                                            bEsito = nAddressLetto == nAddress;
                                                                        }
                                                                        // Each checksum is verified only when its position
                                                                        // is greater than 0. The reply passes when
                                                                        // `Funzioni.CalcolaChKsum` returns -1. The plain
                                                                        // checksum and the complemented one are checked with
                                                                        // the same `ChkSumRisposta` range, differing only in
                                                                        // the fourth argument and the byte position read.
                                                                        if (bEsito && ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosChkSumRisposta > 0)
                                                                        {
                                                                            bEsito = Funzioni.CalcolaChKsum(this._ReceiveBuffer, ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).ChkSumRisposta[1], false, int.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosChkSumRisposta].ToString()), true) == -1;
                                                                        }
                                                                        if (bEsito && ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosChkSumCompRisposta > 0)
                                                                        {
                                                                            bEsito = Funzioni.CalcolaChKsum(this._ReceiveBuffer, ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).ChkSumRisposta[0], ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).ChkSumRisposta[1], true, int.Parse(this._ReceiveBuffer[((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).PosChkSumCompRisposta].ToString()), true) == -1;
                                                                        }
                                                                        if (bEsito)
                                                                        {
                                                                            if (this._bDeepLog)
                                                                                LogFile.Log("          VERIFICATO >> DECODIFICO ", this._nomeFileLog);
                                                                            // These two series decode a fixed layout and store
                                                                            // only the first measure (`Misure[0]`) of the entry.
                                                                            // The other series use the configurable addend
                                                                            // formula in the last branch.
                                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMT" || ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "SLIM100TL")
                                                                            {
                                                                                //TWMT
                                                                                float fVal = 0.0f;
                                                                                // Bytes 5 to 8 are read as four ASCII characters: a
                                                                                // sign, tens, units and tenths. For characters
                                                                                // '+','1','2','3' the value is 1×10 + 2 + 3×0.1 =
                                                                                // 12.3. A first character with code 45 gives -12.3.
                                                                                // A non-digit in positions 1 to 3 makes `int.Parse`
                                                                                // throw, which counts as a failed attempt.
                                                                                byte[] bVal = new byte[4] { 
                                                                                    (byte)this._ReceiveBuffer[5], 
                                                                                    (byte)this._ReceiveBuffer[6], 
                                                                                    (byte)this._ReceiveBuffer[7], 
                                                                                    (byte)this._ReceiveBuffer[8] };
                                                                                ASCIIEncoding encoding = new ASCIIEncoding();
                                                                                char[] cVal = new char[4];
                                                                                encoding.GetChars(bVal, 0, 4, cVal, 0);
                                                                                fVal = ((int)cVal[0] == 45 ? -1f : 1f) * ((float)(int.Parse(cVal[1].ToString()) * 10 + int.Parse(cVal[2].ToString())) + (float)int.Parse(cVal[3].ToString()) * 0.1f);
                                                                                int iMis = 0;

                                                                                string strErrMemoria = string.Empty;
                                                                                bool bErrMemoria = false;
                                                                                this._dispositivi.AggiornaVariabile(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).idMisura, ref fVal, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Save, tdataannotazione, ref strErrMemoria, out bErrMemoria);
                                                                                bRiuscito = true;
                                                                            }
                                                                            else if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMUR" || ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).sAcronimoSerie == "TWMP")
                                                                                //TWMUR=TWMP
                                                                            {
                                                                                float fValAnalog = 0f;
                                                                                // Byte 7 is mapped linearly between `Val4mA` and
                                                                                // `Val200mA`: a byte of 51 gives `Val4mA` and 254
                                                                                // gives `Val200mA`. For example, with 0 and 100, a
                                                                                // byte of 152 gives (152−51)×100/203 ≈ 49.75.
                                                                                fValAnalog = ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Val4mA + ((byte)this._ReceiveBuffer[7] - 51) * (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Val200mA - ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Val4mA) / 203f;
                                                                                int iMis = 0;

                                                                                string strErrMemoria = string.Empty;
                                                                                bool bErrMemoria = false;
                                                                                this._dispositivi.AggiornaVariabile(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).idMisura, ref fValAnalog, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Save, tdataannotazione, ref strErrMemoria, out bErrMemoria);
                                                                                bRiuscito = true;
                                                                            }
                                                                            else
                                                                            {
                                                                                // Every measure of the entry is the sum of its
                                                                                // addends, each being its coefficient times either
                                                                                // its constant or the reply byte at `iPos`. For
                                                                                // example, addends {coefficient 0.1, byte at 5 =
                                                                                // 200} and {coefficient 1, constant 2} give 20 + 2 =
                                                                                // 22.
                                                                                if (this._bDeepLog)
                                                                                    LogFile.Log("          MISURE ", this._nomeFileLog);
                                                                                for (int iMis = 0; iMis < ((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure.Count; iMis++)
                                                                                {
                                                                                    float fValMacro = 0.0f;
                                                                                    for (int iAdd = 0; iAdd < ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi.Count; ++iAdd)
                                                                                    {
                                                                                        float fCoeff = (float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).dCoeff;
                                                                                        float fValAdd = 0.0f;
                                                                                        if (((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).bConst)
                                                                                        {
                                                                                            fValAdd = ((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).vValoreCostante;
                                                                                            fValMacro += fCoeff * fValAdd;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // A constant addend uses `vValoreCostante`.
                                                                                            // Otherwise the reply byte at `iPos` is read through
                                                                                            // its string form. Both kinds are scaled by `dCoeff`
                                                                                            // before they are added to `fValMacro`.
                                                                                            fValAdd = float.Parse(this._ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).iPos].ToString());
                                                                                            fValMacro += (float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).dCoeff * float.Parse(this._ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).addendi[iAdd]).iPos].ToString());
                                                                                        }
                                                                                    }

                                                                                    string strErrMemoria = string.Empty;
                                                                                    bool bErrMemoria = false;
                                                                                    // The computed value is stored under the measure's
                                                                                    // `idMisura`, passing its `Vis` and `Save` settings
                                                                                    // and the port timestamp. It is passed by `ref`, so
                                                                                    // the store may change it before the deep log line
                                                                                    // prints it.
                                                                                    this._dispositivi.AggiornaVariabile(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).idMisura, ref fValMacro, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Vis, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Save, tdataannotazione, ref strErrMemoria, out bErrMemoria);
                                                                                    if (this._bDeepLog)
                                                                                        LogFile.Log("              " + ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).ProtMon[c]).Misure[iMis]).Nome + " = " + fValMacro.ToString(), this._nomeFileLog);
                                                                                }

                                                                                // `bRiuscito` is set only after all measures of the
                                                                                // entry are stored, which ends the retry loop for
                                                                                // this entry with both error flags still false.
                                                                                bRiuscito = true;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // A reply with the right length that fails the code,
                                                                            // type, address or checksum checks uses up one
                                                                            // attempt. The third failure sets `_bErrMsg`, which
                                                                            // also stops the remaining protocol entries.
                                                                            ++nRIpetiz;
                                                                            if (_statusNotifier != null)
                                                                                _statusNotifier("RITENTO: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                            if (nRIpetiz >= 3)
                                                                                this._bErrMsg = true;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        nRIpetiz++;
                                                                        if (_statusNotifier != null)
                                                                            this._statusNotifier("RITENTO: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                        if (nRIpetiz >= 3)
                                                                            this._bErrMsg = true;
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    nRIpetiz++;
                                                                    if (_statusNotifier != null)
                                                                    {
                                                                        this._statusNotifier("RITENTO: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                                    }
                                                                    if (_statusNotifier != null)
                                                                    {
                                                                        this._statusNotifier("RITENTO: " + ex.Message, false);
                                                                    }
                                                                    if (nRIpetiz >= 3)
                                                                        this._bErrMsg = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    sHand = "trasmesso";
                                                    // As in the ModBus branch, nothing is written if the
                                                    // instrument was disabled during polling. Here the
                                                    // only outcomes are "1" (NO LINK) and "10", and "10"
                                                    // uses the localized `pnlStorico_10` text.
                                                    if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Abilitato)
                                                    {

                                                        if (this._bErrTimeout == true || this._bErrMsg == true)
                                                        {
                                                            sHand = "no link";
                                                            if (_statusNotifier != null)
                                                                _statusNotifier("NO LINK: " + ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Descri, false);
                                                            // The transition into "1" resets the NOLINK fields
                                                            // and writes one `Forced_Log` entry. On later
                                                            // failing cycles only `AggiornaStato` runs, with the
                                                            // countdown's whole minutes.
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                            {
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "1";
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_SendMail = false;

                                                                string sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                    sLog = localeDescriHandler("pnlStorico_1");

                                                                this._dispositivi.Forced_Log(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", sLog);
                                                            }

                                                            string sTemp = string.Empty;
                                                            if (localeDescriHandler != null)
                                                                sTemp = localeDescriHandler("pnlStorico_1");

                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "1", sTemp, tdataannotazione, (int)((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            if (this._bDeepLog)
                                                                LogFile.Log("          NO LINK", this._nomeFileLog);
                                                        }
                                                        else
                                                        {
                                                            sHand = "monitorato";
                                                            string sTemp = string.Empty;
                                                            if (localeDescriHandler != null)
                                                                sTemp = localeDescriHandler("pnlStorico_10");
                                                            // Success writes "10" with a countdown of 0 and then
                                                            // updates `Stato`, so the next failure is treated as
                                                            // a new transition into "1".
                                                            this._dispositivi.AggiornaStato(((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo, "10", sTemp, tdataannotazione, 0, false, false);

                                                            ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato = "10";
                                                        }

                                                        string sidDis = ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo.ToString();
                                                        if (this.communication != null)
                                                        {
                                                            // In this branch every state other than "1" sends
                                                            // the 'M' measures through the callback, and "1"
                                                            // sends the NO LINK data.
                                                            if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).Stato != "1")
                                                                this.communication(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure('M'.ToString(), sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                            else
                                                                this.communication(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(sidDis), ((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[j]).idDispositivo);
                                                        }
                                                    }

                                                    // The bus is released once per instrument, after all
                                                    // its exchanges and state updates.
                                                    LiberaBus(true, string.Empty);
                                                }
                                            }
                                            else if (errorMessageCallback != null)
                                                errorMessageCallback("MonError", false);

                                            // This clears the marker after the normal release
                                            // paths so the catch below does not release the bus a
                                            // second time. When the bus was never obtained it was
                                            // already false.
                                            bBusOccupato = false;
                                            sHand = "addormento prima di altro strumento";
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Any exception while polling this instrument is
                                        // swallowed. The bus is released only if it is still
                                        // marked as held, and the monitoring semaphore is released
                                        // after the catch either way, so the loop goes on to the
                                        // next instrument.
                                        if (bBusOccupato)
                                            LiberaBus(true, string.Empty);
                                    }
                                    // This runs for disabled instruments, polled instruments and
                                    // failed ones alike, pairing with the acquire at the top of
                                    // the instrument loop.
                                    semMonitoraggio(true, "MonitoraggioVeloce");
                                }
                            }
                        }

                        // After all ports have been processed, the local measure data is cloned
                        // and the 'M' records are archived. A non-zero result from `ArchiviaLog`
                        // is reported with its error text, and the loop then goes back to sleep.
                        string sErrArchivio = string.Empty;
                        _dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.MISURE);
                        if (this._dispositivi.ArchiviaLog(Guid.Empty, 'M'.ToString(), false, false, out sErrArchivio) != 0)
                        {
                            if (errorMessageCallback != null)
                                errorMessageCallback(sErrArchivio, false);
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                // On thread abort the bus is released so another user of `LiberaBus` is not left
                // waiting for a bus this thread held.
                this.LiberaBus(true, string.Empty);
                string message = ex.Message;
            }
            catch (Exception ex)
            {
                // Any other exception ends the polling loop. The bus is released and a message
                // built from the exception and `sHand` is reported. For example, a failure during
                // a send reads "Monitoring Error:<message> (trasmetto)".
                this.LiberaBus(true, string.Empty);
                if (this.errorMessageCallback != null)
                {
                    ShowMessage logg = this.errorMessageCallback;
                    string[] strArray = new string[5] { "Monitoring Error:", ex.Message, " (", sHand, ")" };
                    string str = string.Concat(strArray);
                    logg(str, false);
                }
            }
            // The `while (true)` loop has no break, so this release is reached only after the loop
            // has been left through the general catch above.
            this.semMonitoraggio(true, "MonitoraggioVeloce");
        }
    }
}
