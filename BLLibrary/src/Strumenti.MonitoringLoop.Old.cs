/*
 * Runs the monitoring thread as an endless loop: sleep T_EV_VELOCI seconds, then, unless INUSO is
 * "N", visit every port and every instrument on it. A port that is not online has all its enabled
 * instruments marked "4" in one block. On an online port each instrument takes the monitoring
 * semaphore and then the bus, and is polled by Modbus register blocks or DR6 command protocols,
 * with up to three attempts each. Decoded replies feed variables, alarm timers, limits and offsets
 * in _dispositivi, and the resulting flags pick one outcome per instrument that sets Stato, status
 * rows, relay, buzzer and mail latches. Each pass ends with an optional log archive and a relay
 * release.
 */
using System;
using System.Data;
using System.Collections;
using System.Threading;
using System.Text;
using COMLibrary;
using COMLibrary.CommBaseClass;
using DBLibrary.Dati;
using PeltaDex;

namespace BLLibrary
{
	public partial class Strumenti
    {
        #region Monitoraggio
        /// <summary>
        /// Takes no arguments and returns nothing. All input comes from _infoNodo and its ports and
        /// instruments, and all output goes to _dispositivi, the instrument objects and the
        /// callback delegates. It leaves its loop only when an exception escapes the inner catch
        /// blocks. On a thread abort the runtime raises the abort again at the end of the abort
        /// catch, so the thread ends there. After any other exception the method releases the
        /// semaphore and returns, and monitoring stops.
        /// </summary>
        private void Monitoraggio()
        {
            // Holds a short label for the step in progress and is overwritten many times in each
            // pass. Only the general catch at the end of the method reads it, and it appends the
            // label to the error text so that the step that failed can be found. Exceptions that
            // the per-instrument catches absorb never reach that catch, so the label matters only
            // for failures outside them.
            string sLastOperation = String.Empty;

            // The outer try covers the whole loop. Any exception that escapes the per-port and
            // per-instrument catch blocks ends monitoring. The abort clause releases the bus and
            // the semaphore and raises communicationClosed. The general clause releases the bus,
            // reports the error and then falls through to the final semaphore release.
            try
            {
                // INUSO = "N" does not end the thread. The loop keeps sleeping and checking, and
                // polling resumes when the flag changes.
                if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() == "N")
                    errorMessageCallback("NoMonitoraggio", true);

                // Each iteration is one full pass over all ports, and the order within a pass is
                // always sleep, ports, archive, then relay. The loop has no exit condition, so
                // only an exception can leave it.
                while (true)
                {

                    #region Operazioni preliminari
                    // This label is what the final error message shows if the sleep below throws,
                    // for example when the T_EV_VELOCI value cannot be unboxed to int.
                    sLastOperation = "mi sto addormentando";

                    // Reset at the start of every pass. Every branch that keeps the alarm relay
                    // energized adds one, whether through a link-loss, mode or range-mode delay or
                    // through an alarm latch. The relay is released at the end of the pass only
                    // when the total is still zero, so a single instrument in alarm anywhere keeps
                    // the relay on.
                    int nrRelToExcite = 0;
                    // Waiting on a never-signalled event acts as a sleep. It is disposed right
                    // after use.
                    using (AutoResetEvent threadSleep = new AutoResetEvent(false))
                    {
                        // The pause between full passes is in seconds, while T_RITARDO below is in
                        // milliseconds.
                        TimeSpan tsSleep = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"], 0);
                        // The pause comes before every pass, the first one included, so monitoring
                        // never polls at thread start. For example, a T_EV_VELOCI of 30 gives 30
                        // seconds between the end of one pass and the start of the next, so the
                        // real period is 30 seconds plus the polling time. If the column holds
                        // anything other than a boxed int, the unboxing cast throws and the outer
                        // catch ends the loop.
                        threadSleep.WaitOne(tsSleep, false);
                    }
                    #endregion

                    // INUSO is read again after every sleep, so a change in dtNodo takes effect on
                    // the next pass without restarting the thread. When it is "N", the whole pass
                    // is skipped, including the relay release at its end. The relay therefore
                    // keeps whatever state the last active pass left, and no instrument rows are
                    // written while the flag stays "N".
                    if (_infoNodo.dtNodo.Rows[0]["INUSO"].ToString() != "N")
                    {
                        // Marks that the sleep has ended and the INUSO check has passed, just
                        // before the port loop begins.
                        sLastOperation = "mi sono svegliato";
                        // Collects archive requests from every instrument on every port in this
                        // pass. It is read only once, after the port loop, so several active
                        // status alarms on different instruments still lead to a single
                        // ArchiviaLog call at the end of the pass.
                        bool bReArchLog = false;

                        #region Ciclo sulle porte


                        // Ports are visited in list order, and Porte.Count is read again on every
                        // iteration. Each access casts the element to Porta again, because Porte
                        // is treated as a non-generic list throughout this method.
                        for (int p = 0; p < _infoNodo.Porte.Count; p++)
                        {
                            // The label is set before the online check, so a failure while reading
                            // the port's state is reported with the port name.
                            sLastOperation = "ciclo monitoraggio, porta: " + ((Porta)_infoNodo.Porte[p]).sNome;
                            // Taken once per port. Every status row and every variable written for
                            // this port's instruments in this pass uses this same timestamp, even
                            // though polling several instruments with retries and pauses can take
                            // much longer. Rows from different ports in one pass carry different
                            // timestamps.
                            DateTime BeginMonitoring = DateTime.Now;
                            //la porta deve essere disponibile... visto che agisco su di essa
                            bool bErrPortOffLine = false;
                            // Online is read once per port in each pass. Modbus ports expose it on
                            // porta_modbus, and the other ports expose it on porta cast to
                            // CommBase. A port that goes offline after this check is treated as
                            // online for the rest of this pass. Its instruments then go through
                            // the normal polling and retry logic, and the offline block applies
                            // only on the next pass.
                            if (((Porta)_infoNodo.Porte[p]).bIsModBus)
                                bErrPortOffLine = ((Porta)_infoNodo.Porte[p]).porta_modbus.Online == false;
                            else
                                bErrPortOffLine = ((CommBase)((Porta)_infoNodo.Porte[p]).porta).Online == false;
                            // Reused for two resources. It first holds the result of the
                            // monitoring semaphore request. In the online branch it later holds
                            // the result of the bus request for each instrument.
                            bool bHandled = false;

                            // An offline port is never sent any command. Its instruments are
                            // marked without polling, and their alarm timers and Stato are left as
                            // they were.
                            if (bErrPortOffLine)
                            {
                                #region errore di porta online
                                // The monitoring semaphore is taken for the whole port-error block
                                // and released at the end. If it cannot be obtained, the port is
                                // skipped for this pass.
                                bHandled = semMonitoraggio(false, THREAD_MON);
                                // semMonitoraggio with false is the first request, and handSemMon
                                // is called only when that request fails. If both fail, the whole
                                // port is skipped for this pass, and none of its instruments gets
                                // a status row, a mail or a notification until a later pass gets
                                // the semaphore.
                                if (!bHandled)
                                    bHandled = handSemMon(THREAD_MON);

                                if (bHandled) //se le risorse mi sono state liberate
                                {
                                    try
                                    {
                                        // The label names the offline port. The next line sends it
                                        // to errorMessageCallback with true, the same flag used
                                        // for the other user-facing messages in this method, while
                                        // exception details are sent with false.
                                        sLastOperation = "ciclo monitoraggio, porta non aperta: " + ((Porta)_infoNodo.Porte[p]).sNome;
                                        errorMessageCallback("Gestione comando utente: " + sLastOperation, true);
                                        // Holds the localized port-error text. It stays empty when
                                        // localeDescriHandler is null, and the "4" rows for this
                                        // port are then written with no description.
                                        string sLog = string.Empty;
                                        // Becomes true when at least one instrument on this port
                                        // needs the buzzer. The buzzer is then started once, after
                                        // the instrument loop, however many instruments asked for
                                        // it.
                                        bool bAllarmeErrMon = false;
                                        // A one-column table of device GUIDs, built only to be
                                        // wrapped in a DataView for the single ERR_PORTA_SERIALE
                                        // notification below. Disabled instruments are never
                                        // added. A port whose instruments are all disabled
                                        // therefore still sends the notification, with an empty
                                        // view.
                                        DataTable dtDisp = new DataTable();
                                        dtDisp.Columns.Add("IDDISPOSITIVO", typeof(System.Guid));
                                        
                                        if (localeDescriHandler != null)
                                        {
                                            sLog = localeDescriHandler("pnlStorico_4"); //"ERRORE PORTA COMUNICAZIONE";
                                        }
                                        // strumenti.Count is read again on each iteration, and
                                        // each element is cast to Strumento at every use.
                                        for (int j = 0; j < ((Porta)_infoNodo.Porte[p]).strumenti.Count; j++)
                                        {
                                            // Abilitato is read at the moment of this pass. A
                                            // disabled instrument gets its "0" row and is skipped
                                            // before any alarm, mail or notification work, so it
                                            // never sounds the buzzer or appears in dtDisp.
                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Abilitato)
                                            {
                                                // Disabled instruments are still given state "0" so
                                                // they are not shown with stale data.
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "0", String.Empty, BeginMonitoring, -1, false, false);
                                                continue;
                                            }
                                            
                                            // Every enabled instrument on a port that is not
                                            // online is marked "4". The buzzer is started once
                                            // below, after the loop.
                                            _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "4", sLog, BeginMonitoring, -1, false, false);
                                            // Two conditions apply. The instrument must allow the
                                            // buzzer, and its buzzer must not already be marked as
                                            // sounding. AllarmeSonoroEccitato stays true until a
                                            // normal cycle in the online branch clears it, so a
                                            // port that stays offline for many passes requests the
                                            // buzzer only on the first one.
                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                            {
                                                // The flags are set only when audibleAlarmOn exists.
                                                // A true bAllarmeErrMon after the loop therefore
                                                // guarantees that the delegate is not null when it
                                                // is called.
                                                if (audibleAlarmOn != null)
                                                {
                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                    // Only the need is recorded here. audibleAlarmOn is
                                                    // called once per port, after all instruments have
                                                    // been handled.
                                                    bAllarmeErrMon = true;
                                                }
                                            }
                                            // Every enabled instrument is added, whether or not it
                                            // needed the buzzer or a mail, so the notification
                                            // always lists the whole set of enabled instruments on
                                            // the port.
                                            dtDisp.Rows.Add(new object[] {((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo});
                                            // With no mailSending delegate, no mail is tried, and
                                            // NOLINK_SendMail and SendMail keep their current
                                            // values.
                                            if (mailSending != null)
                                            {
                                                // NOLINK_SendMail is cleared by the online branch
                                                // when a link-loss, mode or range-mode outage
                                                // begins, and again after a successful recovery
                                                // mail. While it stays true, this port-error mail is
                                                // not sent again, so an instrument whose port stays
                                                // offline gets one mail and not one per pass.
                                                if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                {
                                                    // A fresh list holding only the state code "4" is
                                                    // passed as the mail's command list, kept separate
                                                    // from any list used in the online branch.
                                                    ArrayList alComandi = new ArrayList();
                                                    alComandi.Add("4");
                                                    // Receives the mail text produced by mailSending
                                                    // through its out parameter.
                                                    string sMailLog = string.Empty;
                                                    // Status "4" is mailed once per outage, using the
                                                    // NOLINK_SendMail latch. The row is rewritten with
                                                    // the mail flags only when the send succeeds.
                                                    if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sMailLog))
                                                    {
                                                        // mailSending may succeed without returning any
                                                        // text. The status row then uses the localized
                                                        // port-error text instead, which is itself empty
                                                        // when localeDescriHandler is null.
                                                        if (sMailLog == string.Empty)
                                                            sMailLog = sLog; //"ERRORE PORTA COMUNICAZIONE";

                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                        // This second write for the same instrument and
                                                        // state differs from the earlier one in the mail
                                                        // text and in the two boolean arguments, which are
                                                        // true only here, after a successful send. A failed
                                                        // send keeps the earlier row and leaves
                                                        // NOLINK_SendMail false, so the mail is tried again
                                                        // on the next pass while the port stays offline.
                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "4", sMailLog, BeginMonitoring, -1, true, true);
                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                    }
                                                }
                                            }
                                        }
                                       
                                        // A single notification lists every enabled instrument of
                                        // this port.
                                        communication(TIPO_LETTURA.ERR_PORTA_SERIALE, new DataView(dtDisp), Guid.Empty);

                                        // Runs at most once per port in each pass, after every
                                        // instrument has been handled and the notification has
                                        // been sent.
                                        if (bAllarmeErrMon)
                                            audibleAlarmOn();
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception ends the work for this port only.
                                        // Instruments after the failing one get no row this pass,
                                        // and the notification and buzzer are skipped if they had
                                        // not yet run. The semaphore release that follows still
                                        // runs, because the catch does not rethrow.
                                        if (errorMessageCallback != null)
                                            errorMessageCallback("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                                    }

                                    #region Semaforo
                                    // The semaphore is released even when the block above threw,
                                    // because the catch only logs.
                                    semMonitoraggio(true, THREAD_MON);
                                    #endregion
                                }
                                #endregion
                            }
                            else
                            {
                                #region Ciclo Strumentale
                                // Each instrument is a separate unit of work: semaphore, bus,
                                // polling, outcome and publication. Count is read again on each
                                // iteration. strumenti[j] can be replaced during DR6
                                // reconfiguration, and every read through the list then sees the
                                // new object.
                                for (int j = 0; j < ((Porta)_infoNodo.Porte[p]).strumenti.Count; j++)
                                {
                                    #region Semaforo
                                    // The semaphore is taken separately for each instrument. Other
                                    // users can then step in between instruments.
                                    bHandled = semMonitoraggio(false, THREAD_MON);
                                    // handSemMon is called only when the plain request fails. If
                                    // both fail, this instrument is skipped for this pass,
                                    // although the T_RITARDO pause after it still runs before the
                                    // next instrument.
                                    if (!bHandled)
                                        bHandled = handSemMon(THREAD_MON);
                                    #endregion
                                    sLastOperation = "ciclo monitoraggio, strumenti";
                                    if (bHandled)
                                    {
                                        // This try makes sure the semaphore release below runs
                                        // after every instrument, whatever happens inside,
                                        // including a failure to get the bus or an exception from
                                        // the disabled-instrument update.
                                        try
                                        {
                                            #region Variabili di stato per singolo strumento
                                            // Becomes true when any measure is out of range or any
                                            // alarm bit is set, even before its timer reaches
                                            // minToShow. It selects the alarm half of the normal
                                            // outcome, where Stato becomes "A", instead of the
                                            // normal half, where Stato becomes "10".
                                            bool bMisureFuoriScala = false;
                                            // Becomes true only when some timer has reached its
                                            // minToShow. It decides whether an alarm row with text
                                            // is written, or whether the device is still shown as
                                            // "10" while an excursion is too young to show.
                                            bool bStatoAllarme = false;
                                            // Set when a mail is due. This happens when a timer
                                            // first passes minToShow + 1, or when a measure or bit
                                            // leaves the alarm and its timer is removed. It is
                                            // acted on only in the alarm half of the normal
                                            // outcome, and only when alComandi is not empty.
                                            bool bMisureInSoglia = false;
                                            // Relay latch for the whole instrument, set once any
                                            // timer reaches minToTWMAExcite. In the alarm half of
                                            // the normal outcome it energizes the relay, counts
                                            // toward nrRelToExcite and may start the buzzer.
                                            bool bRSALLARME = false;
                                            // Collects the ids of measures and bits whose timers
                                            // have reached minToShow, and in the error branches
                                            // the state code too. It is passed to mailSending and
                                            // alarmLocaleDescriptionRequested. A new list is made
                                            // for each instrument, so entries never mix between
                                            // instruments.
                                            ArrayList alComandi = new ArrayList();
                                            #endregion

                                            // Checked after the semaphore is taken, so a disabled
                                            // instrument still costs one semaphore round trip and
                                            // the pause that follows it.
                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Abilitato)
                                            {
                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "0", String.Empty, BeginMonitoring, -1, false, false);
                                                #region Semaforo
                                                // Early exit for a disabled instrument, which must
                                                // release the semaphore taken above before
                                                // continuing.
                                                semMonitoraggio(true, THREAD_MON);
                                                #endregion
                                                continue;
                                            }
                                            // The error flags are shared fields, so they are
                                            // cleared before each instrument. Otherwise the
                                            // previous instrument's result would carry over.
                                            _bErrTimeout = _bErrMsg = false;
                                            sLastOperation = "Occupo il bus";

                                            // The bus is held only while this instrument is
                                            // polled. The finally block below always gives it
                                            // back.
                                            bHandled = LiberaBus(false, THREAD_MON);
                                            // Like the semaphore, the bus is requested twice:
                                            // directly, then through handSemBus. The bus is taken
                                            // inside the semaphore and released before it, so the
                                            // two are always nested in the same order for each
                                            // instrument.
                                            if (!bHandled)
                                                bHandled = handSemBus(THREAD_MON);

                                            if (bHandled) //se le risorse mi sono state liberate
                                            {
                                                try
                                                {
                                                    // The port type, not the instrument, decides the
                                                    // protocol family. Every instrument on a Modbus port
                                                    // is read by register blocks, and every instrument
                                                    // on another port by DR6 command protocols with
                                                    // reply validation.
                                                    if (((Porta)_infoNodo.Porte[p]).bIsModBus)
                                                    { 
                                                        #region gestione protocolli modbus
                                                        // These flags are never set in the Modbus path, so
                                                        // only NO LINK and the normal branches can apply.
                                                        bool bErrComProtocol = false;
                                                        bool bErrRangeMode = false;
                                                        // In this Modbus path strumenti[j] is never
                                                        // replaced, so str and the list element are the same
                                                        // object throughout. The code below reads and writes
                                                        // through both of them.
                                                        Strumento str = (Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j];
                                                        // Register blocks are read in order. A failed block
                                                        // stops the rest for this instrument, because
                                                        // _bErrTimeout is tested in the loop condition.
                                                        for (int i = 0; !_bErrTimeout && i < str.ProtMon.Count; i++)
                                                        {
                                                            // Attempts are counted per register block, so each
                                                            // block gets its own three tries, and a block that
                                                            // succeeds on its second try does not reduce the
                                                            // tries of the next block.
                                                            int nrTry = 0;
                                                            // Set only when the read and its decoding both
                                                            // succeed. It ends the retry loop straight away.
                                                            bool bTrovato = false;
                                                            // Each block gets up to three attempts, each after a
                                                            // pause of T_RITARDO milliseconds.
                                                            while (nrTry < 3 && !bTrovato)
                                                            {
                                                                using (AutoResetEvent threadSleep = new AutoResetEvent(false))
                                                                {
                                                                    // For example, a T_RITARDO of 200 gives a 0.2-second
                                                                    // wait before every attempt, the first included. A
                                                                    // block that fails three times therefore costs at
                                                                    // least 0.6 seconds, plus the time spent inside
                                                                    // SendF1 or SendF3. The value is read from dtNodo on
                                                                    // every attempt.
                                                                    TimeSpan tsSleep = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                                                    threadSleep.WaitOne(tsSleep, false);
                                                                }

                                                                // Abilitato is read again before each attempt, so
                                                                // disabling an instrument stops polling it within
                                                                // one attempt without waiting for the end of the
                                                                // block.
                                                                if (str.Abilitato)
                                                                {
                                                                    // Counted before sending, so the status text below
                                                                    // shows attempts 1 to 3. The DR6 path counts only
                                                                    // failures, so its text shows 0 to 2.
                                                                    nrTry++;

                                                                    if (_statusNotifier != null)
                                                                        _statusNotifier("Comunico con " + str.Descri + " (tentativo n° " + nrTry + " )", true);

                                                                    ProtocolloModBus protModBus;
                                                                    // An entry in ProtMon that is not a ProtocolloModBus
                                                                    // makes this cast throw. The catch around the
                                                                    // polling block logs it and the bus is released, and
                                                                    // this instrument gets no outcome, no row and no
                                                                    // publication in this pass.
                                                                    protModBus = (ProtocolloModBus)str.ProtMon[i];
                                                                    // The buffer is sized to the expected register
                                                                    // count, and filled by the port call.
                                                                    short[] arrDati = new short[protModBus.NrRegistri];
                                                                    // After a failed send, the value left here by the
                                                                    // port call is logged as the error detail.
                                                                    byte bNrByte = 0;
                                                                    string sErrore_F1 = string.Empty;
                                                                    string sErrore_F3 = string.Empty;

                                                                    // Only function codes 1 and 3 are handled. Any other
                                                                    // code sends nothing and leaves bTrovato false, so
                                                                    // the block uses up its three attempts without
                                                                    // touching _bErrTimeout, and polling moves on to the
                                                                    // next block.
                                                                    switch (protModBus.CodiceFunzione)
                                                                    {
                                                                        case 1:
                                                                            #region query F1
                                                                            // Function 1 reads starting at RegistroPartenza for
                                                                            // NrRegistri registers from the slave at Indirizzo.
                                                                            // On failure, bNrByte is logged as the error detail.
                                                                            if (((Porta)_infoNodo.Porte[p]).porta_modbus.SendF1((byte)str.Indirizzo, protModBus.RegistroPartenza, protModBus.NrRegistri, ref arrDati, ref bNrByte))
                                                                            {
                                                                                // ModBus_DecodificaLettura gets the instrument, the
                                                                                // block, the registers, _dispositivi and the
                                                                                // timestamp, plus the same alarm flags and alComandi
                                                                                // by reference. A Modbus reply therefore feeds the
                                                                                // same outcome logic as a DR6 reply. Its return
                                                                                // value alone decides success, and any error text
                                                                                // comes back in sErrore_F1.
                                                                                if (ModBus_DecodificaLettura(str, protModBus, arrDati, _dispositivi, BeginMonitoring, ref bMisureFuoriScala, ref bRSALLARME, ref bStatoAllarme, ref bMisureInSoglia, alComandi, ref sErrore_F1))
                                                                                {
                                                                                    // A successful retry clears any flag left by a
                                                                                    // failed earlier attempt of this block, because
                                                                                    // _bErrTimeout is not reset before each Modbus
                                                                                    // attempt.
                                                                                    _bErrTimeout = false;
                                                                                    bTrovato = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (errorMessageCallback != null)
                                                                                        errorMessageCallback("Monitoraggio.ModBus_DecodificaLettura F1: ERRORE " + sErrore_F1, false);
                                                                                    // A decode failure counts like a timeout and leads
                                                                                    // to NO LINK handling after the retries.
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (errorMessageCallback != null)
                                                                                    errorMessageCallback("Monitoraggio.SendF1: ERRORE " + bNrByte.ToString(), false);
                                                                                // A failed send is retried after the next T_RITARDO
                                                                                // pause while fewer than three attempts have been
                                                                                // made. If the last attempt also fails, the flag
                                                                                // stays true, and the for loop stops before the next
                                                                                // block.
                                                                                _bErrTimeout = true;
                                                                            }
                                                                            break;
                                                                            #endregion

                                                                        case 3:
                                                                            #region query F3
                                                                            // Same handling as function 1, with SendF3 and its
                                                                            // own error text. A failure sets _bErrTimeout in the
                                                                            // same way.
                                                                            if (((Porta)_infoNodo.Porte[p]).porta_modbus.SendF3((byte)str.Indirizzo, protModBus.RegistroPartenza, protModBus.NrRegistri, ref arrDati, ref bNrByte))
                                                                            {
                                                                                if (ModBus_DecodificaLettura(str, protModBus, arrDati, _dispositivi, BeginMonitoring, ref bMisureFuoriScala, ref bRSALLARME, ref bStatoAllarme, ref bMisureInSoglia, alComandi, ref sErrore_F3))
                                                                                {
                                                                                    _bErrTimeout = false;
                                                                                    bTrovato = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (errorMessageCallback != null)
                                                                                        errorMessageCallback("Monitoraggio.ModBus_DecodificaLettura F3: ERRORE" + sErrore_F3, false);
                                                                                    _bErrTimeout = true;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (errorMessageCallback != null)
                                                                                    errorMessageCallback("Monitoraggio.SendF3: ERRORE " + bNrByte.ToString(), false);
                                                                                _bErrTimeout = true;
                                                                            }
                                                                            break;
                                                                            #endregion
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The instrument was disabled between attempts.
                                                                    // nrTry = 3 ends the retries without sending
                                                                    // anything, and the loop condition then goes on to
                                                                    // the next register block.
                                                                    nrTry = 3;
                                                                }
                                                            }
                                                            // The status line is cleared after each block,
                                                            // whatever the result.
                                                            if (_statusNotifier != null)
                                                                _statusNotifier(string.Empty, true);
                                                        }

                                                        // Abilitato is read again after polling. An
                                                        // instrument disabled in the meantime gets no
                                                        // outcome, no row and no publication in this pass,
                                                        // and keeps its previous Stato.
                                                        if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Abilitato)
                                                        {
                                                            // Reused for every localized text in the outcome
                                                            // branches. It is reset before each use because
                                                            // mailSending also writes into it through its out
                                                            // parameter.
                                                            string sLog = string.Empty;
                                                            // _bErrTimeout is the only error flag set in this
                                                            // Modbus path. Here it means that one block failed
                                                            // its last attempt, through either a send error or a
                                                            // decode error, and that the blocks after it were
                                                            // not read.
                                                            if (_bErrTimeout || _bErrMsg)
                                                            {
                                                                #region no link
                                                                sLastOperation = "no link";
                                                                // The link-loss notice is shown on every failed
                                                                // cycle, not only on the first one.
                                                                _statusNotifier.Invoke("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);
                                                                // The first failed cycle only enters state "1",
                                                                // starts the clock and writes a forced log. Relay,
                                                                // buzzer and mail are considered only on later
                                                                // cycles, while the state stays "1".
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "1")
                                                                {

                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    // The link-loss alarm fires only after
                                                                    // ALLARME_RITARDO plus the instrument's own
                                                                    // RitardoAllarme_NOLINK minutes. For example, 10 + 5
                                                                    // means 15 minutes without a reply.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        // The relay is energized on every cycle past the
                                                                        // threshold, not only once. When ALLARME_RELE is
                                                                        // anything other than exactly "S", no relay call is
                                                                        // made, but the instrument still counts toward
                                                                        // nrRelToExcite below.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("NO LINK - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        // Three conditions start the buzzer here:
                                                                        // ALLARME_ACUSTICO is exactly "S", the instrument
                                                                        // allows the buzzer, and it is not already sounding.
                                                                        // Unlike the offline-port block, the buzzer starts
                                                                        // at once, for each instrument separately.
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                // If audibleAlarmOn is null, the flag is not set, so
                                                                                // the same conditions are tested again on every
                                                                                // cycle.
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            // NOLINK_SendMail limits the link-loss mail to one
                                                                            // per outage. It is cleared when the outage begins
                                                                            // again, and after a recovery mail has been sent.
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                                            {
                                                                                // Reset because mailSending writes its own text into
                                                                                // it through the out parameter.
                                                                                sLog = string.Empty;
                                                                                // Appended after any entries the decoding added
                                                                                // before the failure, so the mail can carry both
                                                                                // measure ids and the state code.
                                                                                alComandi.Add("1");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {
                                                                                    // A successful send with no text falls back to the
                                                                                    // localized link-loss text, which stays empty when
                                                                                    // localeDescriHandler is null.
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_1");

                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    // The minutes since the outage began are truncated
                                                                                    // by the cast. For example, 15.8 minutes is written
                                                                                    // as 15.
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "1", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }
                                                                            }
                                                                        }
                                                                        // Every instrument still in alarm adds to the count.
                                                                        // The relay is released at the end of the pass only
                                                                        // if the count stays at zero.
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "1";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    // The forced log text is the localized link-loss
                                                                    // text, or empty when localeDescriHandler is null.
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_1");
                                                                    }
                                                                    // Forced_Log is called only on the cycle that enters
                                                                    // state "1", so each outage leaves a single forced
                                                                    // entry however long it lasts.
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "1", sLog);
                                                                }
                                                                // Fetched again because the mail branch above may
                                                                // have replaced sLog with the mail text.
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_1");
                                                                }
                                                                // This runs on every failed cycle, including the
                                                                // first. The minutes written are those counted since
                                                                // the outage began, truncated, so 0 on the first
                                                                // cycle.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "1", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                // With deep logging on, each failed cycle also
                                                                // writes a NO LINK line to the log file.
                                                                if (_bDeepLog)
                                                                    LogFile.Log("          NO LINK", _nomeFileLog);
                                                                #endregion
                                                            }
                                                            else if (bErrComProtocol)
                                                            {
                                                                // EM uses the same timer fields and delay as the
                                                                // link-loss path. A change between "1", "EM" and
                                                                // "ER" restarts the clock.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "EM")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("ERROR MODE - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                                            {
                                                                                sLog = string.Empty;
                                                                                alComandi.Add("EM");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_EM");

                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "EM", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }
                                                                            }
                                                                        }
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "EM";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_EM");
                                                                    }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "EM", sLog);
                                                                }
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_EM");
                                                                }
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "EM", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else if (bErrRangeMode)
                                                            {
                                                                // ER follows the same pattern as EM, with its own
                                                                // state code and log text.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "ER")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("ERROR RANGE MODE - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                                            {
                                                                                sLog = string.Empty;
                                                                                alComandi.Add("ER");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_ER");

                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "ER", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }
                                                                            }
                                                                        }
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "ER";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_ER");
                                                                    }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "ER", sLog);
                                                                }
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_ER");
                                                                }
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "ER", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else
                                                            {
                                                                #region tutto ok
                                                                // Reached when the instrument answered and no error
                                                                // flag is set. The branch then splits on whether any
                                                                // measure or bit is currently out of range.
                                                                sLastOperation = "monitorato";

                                                                // No measure is out of range and no alarm bit is
                                                                // set, so the instrument is back to normal or stays
                                                                // normal.
                                                                if (!bMisureFuoriScala)
                                                                {
                                                                    // Becomes true only when a recovery mail has
                                                                    // actually been sent.
                                                                    bool bAggiorna = false;
                                                                    // This is a recovery after an alarm or an outage. A
                                                                    // mail goes out only if an alarm mail was sent
                                                                    // (SendMail). Both flags are cleared only when that
                                                                    // mail succeeds, so a failed send is tried again on
                                                                    // the next good cycle.
                                                                    if (str.SendMail || str.NOLINK_SendMail)
                                                                    {
                                                                        // The list is emptied so the recovery mail carries
                                                                        // no alarm codes.
                                                                        if (alComandi.Count > 0)
                                                                            alComandi.Clear();

                                                                        // With mailSending null, bAggiorna stays false and
                                                                        // both latches stay set. The "10" row is then
                                                                        // written without the mail flags on every good
                                                                        // cycle.
                                                                        if (mailSending != null)
                                                                        {
                                                                            // Only SendMail leads to a recovery mail. When only
                                                                            // NOLINK_SendMail is set, no mail is sent, bAggiorna
                                                                            // stays false and neither latch is cleared here.
                                                                            if (str.SendMail)
                                                                                bAggiorna = mailSending(str.idDispositivo, alComandi, null, out sLog);
                                                                            else
                                                                                bAggiorna = false;
                                                                        }
                                                                        // Written with state "10", no text and 0 minutes.
                                                                        // The two boolean arguments carry bAggiorna, so they
                                                                        // are true only when the recovery mail was sent.
                                                                        _dispositivi.AggiornaStato(str.idDispositivo, "10", String.Empty, BeginMonitoring, 0, bAggiorna, bAggiorna);
                                                                        if (str.SendMail && bAggiorna)
                                                                            ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        // A normal cycle with no mail pending writes a plain
                                                                        // "10" row, with no text and both mail flags false.
                                                                        _dispositivi.AggiornaStato(str.idDispositivo, "10", String.Empty, BeginMonitoring, 0, false, false);
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "10";

                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = false;
                                                                }
                                                                else
                                                                {
                                                                    // The value is out of range but still inside its
                                                                    // display delay, so the device is still shown as
                                                                    // "10", while Stato becomes "A" below.
                                                                    if (!bStatoAllarme)
                                                                    {
                                                                        _dispositivi.AggiornaStato(str.idDispositivo, "10", String.Empty, BeginMonitoring, 0, false, false);
                                                                    }
                                                                    else
                                                                    {
                                                                        bool bAggiorna = false;
                                                                        // Cleared before the mail or description step fills
                                                                        // it.
                                                                        sLog = string.Empty;
                                                                        // A mail is sent only when a timer has just passed
                                                                        // minToShow + 1 or a measure has just returned in
                                                                        // range, and only with at least one measure listed.
                                                                        if (bMisureInSoglia && alComandi.Count > 0)
                                                                        {
                                                                            // When bMisureInSoglia is set but mailSending is
                                                                            // null, sLog stays empty and no row is written for
                                                                            // this cycle.
                                                                            if (mailSending != null)
                                                                            {
                                                                                // mailSending supplies the row text through sLog,
                                                                                // and bAggiorna then carries its result into the row
                                                                                // and into the SendMail latch.
                                                                                bAggiorna = mailSending(str.idDispositivo, alComandi, null, out sLog);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // Without listed measures or a description handler,
                                                                            // the generic alarm text is used. Otherwise the text
                                                                            // is built from the listed measures.
                                                                            if ((alComandi.Count == 0 || alarmLocaleDescriptionRequested == null) && localeDescriHandler != null)
                                                                                sLog = localeDescriHandler("pnlStorico_A");
                                                                            else
                                                                                sLog = alarmLocaleDescriptionRequested(str.idDispositivo, alComandi);
                                                                        }
                                                                        // An empty description writes no status row for this
                                                                        // cycle.
                                                                        if (sLog != String.Empty)
                                                                        {
                                                                            // Writes state "A" with the mail or description text
                                                                            // and 0 minutes. The boolean arguments are true only
                                                                            // after a mail was sent.
                                                                            _dispositivi.AggiornaStato(str.idDispositivo, "A", sLog, BeginMonitoring, 0, bAggiorna, bAggiorna);
                                                                            // SendMail records that an alarm mail went out, so
                                                                            // the next normal cycle sends a recovery mail.
                                                                            if (bAggiorna)
                                                                            {
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "A";

                                                                    // The relay and the count are driven on every cycle
                                                                    // while the latch holds, not only the first time.
                                                                    if (bRSALLARME)
                                                                    {
                                                                        // Only the relay latch from this cycle's decoding
                                                                        // leads here. bStatoAllarme on its own never touches
                                                                        // the relay.
                                                                        _statusNotifier.Invoke("ALLARME - AVVIO RELE ALLARME", true);
                                                                        if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        // Counted on every such cycle, so the relay stays
                                                                        // energized at the end of the pass as long as any
                                                                        // instrument holds the latch.
                                                                        nrRelToExcite++;
                                                                        //se è abilitato l'allarme acustico e non è già in eccitazione
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            // The buzzer flag is set only after audibleAlarmOn
                                                                            // has run, and only a normal cycle clears it again.
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                #endregion
                                                            }

                                                            // DaiMisure and the other data getters take the
                                                            // device GUID in its text form.
                                                            string sId = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo.ToString();

                                                            // With no communication delegate, nothing is
                                                            // published, but the status rows for this cycle have
                                                            // already been written.
                                                            if (communication != null)
                                                            {
                                                                // Readings are published only for a device that
                                                                // answered. The error states publish their own error
                                                                // data.
                                                                if (str.Stato != "1" && str.Stato != "EM" && str.Stato != "ER")
                                                                {
                                                                    // Six data sets are published in a fixed order:
                                                                    // measures, parameters, alarms, input states, output
                                                                    // states, then the set for an empty category string.
                                                                    // Each one is read from _dispositivi after this
                                                                    // cycle's writes, so it reflects this reply.
                                                                    sLastOperation = "onmisura";
                                                                    communication(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.MISURA.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onparametri";
                                                                    communication(TIPO_LETTURA.PARAMETRI, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.PARAMETRO.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onallarme";
                                                                    communication(TIPO_LETTURA.ALLARME, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.ALLARME.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "oninput";
                                                                    communication(TIPO_LETTURA.STATO_INPUT, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.STATOINPUT.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onoutput";
                                                                    communication(TIPO_LETTURA.STATO_OUTPUT, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.STATOOUTPUT.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "ontutto";
                                                                    // DaiMisure is called here with an empty category
                                                                    // string, and the result is published as TUTTO.
                                                                    communication(TIPO_LETTURA.TUTTO, _dispositivi.DaiMisure(string.Empty, sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onfinemonitoraggio";
                                                                }
                                                                else if (str.Stato == "EM")
                                                                {
                                                                    // A mode error publishes only the error-mode data,
                                                                    // not the readings.
                                                                    communication(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                                else if (str.Stato == "ER")
                                                                {
                                                                    // A range-mode error publishes only the range-mode
                                                                    // data, not the readings.
                                                                    communication(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                                else
                                                                {
                                                                    sLastOperation = "onnolink";
                                                                    // The only remaining case is Stato "1", so the
                                                                    // link-loss data is published instead of readings.
                                                                    communication(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                            }
                                                        }
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region protocolli DR6
                                                        #region Ciclo protocolli

                                                        sLastOperation = "trasmetto";

                                                        // Set only by the mode check during decoding, when
                                                        // the reported mode differs from ValMode. It ends
                                                        // the protocol loop and selects the EM outcome.
                                                        bool bErrComProtocol = false;
                                                        // Set only during configuration by mode, when the
                                                        // reported mode is above the module's maximum. It
                                                        // ends the protocol loop and selects the ER outcome.
                                                        bool bErrRangeMode = false;
                                                        // Any timeout, bad message, range-mode or mode error
                                                        // stops polling the rest of this instrument's
                                                        // protocols. One error state per cycle is enough.
                                                        for (int icom = 0; !_bErrMsg && !_bErrTimeout && !bErrRangeMode && !bErrComProtocol && icom < ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon.Count; icom++)
                                                        {
                                                            // Stays false for instruments without WithMode. For
                                                            // those, every protocol is sent and no mode byte is
                                                            // ever read.
                                                            bool bIsToUse = false;
                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).WithMode)
                                                            {
                                                                // A protocol counts as the mode protocol only when
                                                                // both its command code and its equipment type match
                                                                // the instrument's ToConfigByMOD settings. For
                                                                // example, with ToConfigByMOD_CodCom "1A" and
                                                                // ToConfigByMOD_TypeApp 3, only a protocol with
                                                                // CodiceComando "1A" and TipoApparecchiatura 3
                                                                // matches.
                                                                bIsToUse = ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).CodiceComando == ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ToConfigByMOD_CodCom &&
                                                                           ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).TipoApparecchiatura == ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ToConfigByMOD_TypeApp;

                                                                // While the instrument is waiting to be configured
                                                                // by mode, only the one protocol that reports the
                                                                // mode is sent.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ToConfigByMOD && !bIsToUse)
                                                                    continue;
                                                            }

                                                            // A pause of T_RITARDO milliseconds comes before
                                                            // each command.
                                                            using (AutoResetEvent threadSleep = new AutoResetEvent(false))
                                                            {
                                                                TimeSpan tsSleep = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                                                // Unlike the Modbus path, this pause comes only once
                                                                // per protocol, before its first attempt. Retries
                                                                // after a timeout or a bad reply follow straight
                                                                // away, with no pause between them.
                                                                threadSleep.WaitOne(tsSleep, false);
                                                            }

                                                            // Attempts are counted per protocol, and only
                                                            // failures raise the count. A protocol can therefore
                                                            // be sent up to three times.
                                                            int nrTry = 0;
                                                            bool bTrovato = false;
                                                            // The loop allows at most three failures. A valid
                                                            // reply, a mode error or a reconfiguration ends it
                                                            // earlier through bTrovato.
                                                            while (nrTry < 3 && !bTrovato)
                                                            {
                                                                // Read again before each attempt, so a disabled
                                                                // instrument receives no further command.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Abilitato)
                                                                {
                                                                    // Both flags are cleared before each attempt, so
                                                                    // only the last attempt decides the outcome. For
                                                                    // example, two timeouts followed by a good reply
                                                                    // leave both false, while three bad replies leave
                                                                    // _bErrMsg true.
                                                                    _bErrTimeout = false;
                                                                    _bErrMsg = false;
                                                                    // Pulisco il buffer, e predispongo l'attesa di risposta
                                                                    _ReceiveBuffer.Clear();
                                                                    // The buffer is cleared and the event reset before
                                                                    // each send. Without this, bytes or a signal left
                                                                    // over from an earlier attempt could satisfy the
                                                                    // wait below.
                                                                    _attesaRisposta.Reset();

                                                                    // nrTry still holds the number of failures so far,
                                                                    // so the first attempt is shown as 0.
                                                                    if (_statusNotifier != null)
                                                                        _statusNotifier("Comunico con " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri + " (tentativo n° " + nrTry + " )", true);

                                                                    // Avvio chiamata asincrona per gestione timeout
                                                                    ResettaThread(_timeoutThread);
                                                                    // A new timeout thread is started for every attempt,
                                                                    // after the previous one is reset. _bErrTimeout,
                                                                    // cleared above, is the flag checked once the wait
                                                                    // ends.
                                                                    _timeoutThread = new Thread(TimeOut);
                                                                    // A new thread with this fixed name is created for
                                                                    // every attempt, so several threads with the same
                                                                    // name can exist over time.
                                                                    _timeoutThread.Name = "STR_TIMEOUT_MON";
                                                                    // Started before the command is sent, so the timeout
                                                                    // covers both the send and the wait for the reply.
                                                                    _timeoutThread.Start();

                                                                    // Deep logging writes the time, the instrument
                                                                    // description, the address, the command code, the
                                                                    // equipment type when present, and the request bytes
                                                                    // before each send.
                                                                    if (_bDeepLog)
                                                                    {
                                                                        LogFile.Log("INVIO >> " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
                                                                        LogFile.Log("         STR: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, _nomeFileLog);
                                                                        LogFile.Log("         ADD: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Indirizzo, _nomeFileLog);
                                                                        LogFile.Log("         COM: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).CodiceComando, _nomeFileLog);
                                                                        // The equipment type is logged only when the
                                                                        // protocol has a position for it in the reply.
                                                                        if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosCodTipoApparecchiatura > -1)
                                                                        {
                                                                            LogFile.Log("         TIPO: " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).TipoApparecchiatura, _nomeFileLog);
                                                                        }
                                                                        string sMessage = "          MSG:";
                                                                        // Each request element is logged in its ToString
                                                                        // form, separated by spaces.
                                                                        for (int i = 0; i < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).DomCostante.Length; i++)
                                                                            sMessage = sMessage + " " + ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).DomCostante[i].ToString();
                                                                        LogFile.Log(sMessage, _nomeFileLog);
                                                                        LogFile.Log("     >> ", _nomeFileLog);                                                                        
                                                                    }

                                                                    // Invio comando a DR6
                                                                    ((Porta)_infoNodo.Porte[p]).porta.SendBuffer(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).DomCostante, ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).LenRisposta, (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000);

                                                                    // Attesa risposta da DR6
                                                                    _attesaRisposta.WaitOne();

                                                                    // In caso di errore timeout DR6 ripeto per un numero di 3 tentativi
                                                                    if (_bErrTimeout)
                                                                    {
                                                                        // A timeout counts one attempt. The timeout thread
                                                                        // is left alone here, because ResettaThread at the
                                                                        // next attempt disposes of it.
                                                                        nrTry++;
                                                                        // A timeout retries straight away with the same
                                                                        // protocol. After the third, the loop ends with
                                                                        // _bErrTimeout still true, and the protocol loop
                                                                        // stops before the next command.
                                                                        if (_statusNotifier != null)
                                                                            _statusNotifier("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);
                                                                    }
                                                                    else
                                                                    {
                                                                        // La risposta è arrivata, resetto il thread di timeout
                                                                        ResettaThread(_timeoutThread);
                                                                        // The status line is cleared once a reply has
                                                                        // arrived, before the reply is checked.
                                                                        if (_statusNotifier != null)
                                                                            _statusNotifier(string.Empty, true);
                                                                        // Everything from validation through decoding sits
                                                                        // in this try. An exception counts as one failed
                                                                        // attempt. AggiornaVariabile calls already made in
                                                                        // this attempt are not undone, and the retry sends
                                                                        // the command again and writes the values again.
                                                                        try
                                                                        {
                                                                            // Deep logging writes every received element before
                                                                            // any check is made.
                                                                            if (_bDeepLog)
                                                                            {
                                                                                LogFile.Log("RICEZIONE >> ", _nomeFileLog);
                                                                                string sMessage = "          MSG:";
                                                                                for (int i = 0; i < _ReceiveBuffer.Count; i++)
                                                                                    sMessage = sMessage + " " + _ReceiveBuffer[i].ToString();
                                                                                LogFile.Log(sMessage, _nomeFileLog);
                                                                            }

                                                                            #region cheksum & co.
                                                                            // Check di integrità dati e tipo comando ricevuto
                                                                            // Se c'è corrispondenza inizia la decodifica della risposta da DR6
                                                                            if (_ReceiveBuffer.Count == ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).LenRisposta)
                                                                            {
                                                                                // Starts true. Each check below runs only while it
                                                                                // is still true, so the first failing check decides
                                                                                // the result and the later ones are skipped.
                                                                                bool bOk = true;
                                                                                // CodiceComando is stored as hexadecimal text, while
                                                                                // the reply byte is compared as a plain number. For
                                                                                // example, a code of "1A" must match a received byte
                                                                                // of 26.
                                                                                int iTmp1 = int.Parse(((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                                                                                // The reply element is turned into text and parsed
                                                                                // as a decimal integer. Text that is not a number
                                                                                // throws, and the catch below counts it as a failed
                                                                                // attempt.
                                                                                int iTmp2 = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosCodComando].ToString());
                                                                                bOk = (iTmp1 == iTmp2);

                                                                                #region verifico il tipo apparecchiatura
                                                                                if (bOk)
                                                                                {
                                                                                    // A position of -1 means the protocol carries no
                                                                                    // equipment type, so the check is skipped.
                                                                                    if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosCodTipoApparecchiatura != -1)
                                                                                    {
                                                                                        // The equipment type is compared as a plain number,
                                                                                        // with no hexadecimal parsing.
                                                                                        iTmp1 = ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).TipoApparecchiatura;
                                                                                        iTmp2 = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosCodTipoApparecchiatura].ToString());
                                                                                        bOk = (iTmp1 == iTmp2);
                                                                                    }
                                                                                }
                                                                                #endregion

                                                                                #region verifico l'indirizzo
                                                                                if (bOk)
                                                                                {
                                                                                    iTmp2 = -1;
                                                                                    // A PosIndirizzo_TWM of -1 means the address is a
                                                                                    // single binary byte. Any other value means the
                                                                                    // address is two ASCII digits.
                                                                                    if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosIndirizzo_TWM == -1)
                                                                                        iTmp2 = int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosIndirizzo].ToString());
                                                                                    else
                                                                                    {
                                                                                        // ASCIIEncoding turns any byte above 127 into '?',
                                                                                        // which int.Parse rejects, so such an address also
                                                                                        // counts as a failed attempt.
                                                                                        ASCIIEncoding enc1 = new ASCIIEncoding();
                                                                                        // byte.Parse throws if an element's text is a number
                                                                                        // above 255, which also counts as a failed attempt.
                                                                                        byte[] btArray1 = { byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosIndirizzo].ToString()), byte.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosIndirizzo_TWM].ToString()) };
                                                                                        // When PosIndirizzo_TWM is set, the address arrives
                                                                                        // as two ASCII digits, tens first. For example, the
                                                                                        // bytes 0x31 and 0x32 read as "12" and give address
                                                                                        // 12. A non-digit byte makes int.Parse throw, and
                                                                                        // the catch below counts that as a failed attempt.
                                                                                        iTmp2 = int.Parse(enc1.GetString(btArray1));
                                                                                    }
                                                                                    // The instrument's configured address is the
                                                                                    // expected value for both address formats.
                                                                                    iTmp1 = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Indirizzo;
                                                                                    bOk = (iTmp1 == iTmp2);
                                                                                }
                                                                                #endregion

                                                                                #region cksum query
                                                                                if (bOk)
                                                                                {
                                                                                    // A position of 0 or less disables the checksum
                                                                                    // test. The test passes only when CalcolaChKsum
                                                                                    // returns -1.
                                                                                    if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosChkSumRisposta > 0)
                                                                                    {
                                                                                        // The checksum is computed over the range given by
                                                                                        // ChkSumRisposta[0] and ChkSumRisposta[1], and
                                                                                        // compared with the received value at
                                                                                        // PosChkSumRisposta. The fourth argument, false
                                                                                        // here, is the only difference from the complemented
                                                                                        // check below.
                                                                                        bOk = Funzioni.CalcolaChKsum(
                                                                                            _ReceiveBuffer,
                                                                                            ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).ChkSumRisposta[0],
                                                                                            ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).ChkSumRisposta[1], false,
                                                                                            int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosChkSumRisposta].ToString()), true
                                                                                            ) == -1;
                                                                                    }
                                                                                }
                                                                                #endregion

                                                                                #region cksum comp query
                                                                                if (bOk)
                                                                                {
                                                                                    // Same test as above on the complemented checksum;
                                                                                    // note the true flag. It uses the same
                                                                                    // ChkSumRisposta range, and a position of 0 or less
                                                                                    // skips it.
                                                                                    if (((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosChkSumCompRisposta > 0)
                                                                                    {
                                                                                        // Runs only after the plain checksum has passed or
                                                                                        // been skipped, so a reply may be checked by both,
                                                                                        // by either one or by neither.
                                                                                        bOk =
                                                                                            Funzioni.CalcolaChKsum(
                                                                                                _ReceiveBuffer,
                                                                                                ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).ChkSumRisposta[0],
                                                                                                ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).ChkSumRisposta[1], true,
                                                                                                int.Parse(_ReceiveBuffer[((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).PosChkSumCompRisposta].ToString()), true
                                                                                                ) ==
                                                                                            -1;
                                                                                    }
                                                                                }
                                                                                #endregion

                                                                                #region controllo Mode
                                                                                if (bOk)
                                                                                {
                                                                                    // Mode checks apply only to instruments with
                                                                                    // WithMode. For other instruments a valid reply goes
                                                                                    // straight to decoding.
                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).WithMode)
                                                                                    {
                                                                                        // For protocols other than the mode protocol, no
                                                                                        // mode byte is read and the reply is decoded
                                                                                        // normally.
                                                                                        if(bIsToUse)
                                                                                        { 
                                                                                            // The mode byte is read only for the protocol that
                                                                                            // matches the configured command and equipment type.
                                                                                            iTmp1 = System.Convert.ToInt32(_ReceiveBuffer[((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ToConfigByMOD_Pos]);
                                                                                            #region configurazione impostata
                                                                                            // With ToConfigByMOD, the reported mode selects the
                                                                                            // instrument's configuration. Without it, the mode
                                                                                            // is only compared with ValMode.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ToConfigByMOD)
                                                                                            {
                                                                                                // The maximum mode for the instrument's module is
                                                                                                // read from the database on every configuration
                                                                                                // reply, through the connection string of _dbConn
                                                                                                // cast to WTConnection.
                                                                                                int iMax = DBLibrary.Dati.dtModuli.DaiMaxMOD(((WTConnection)_dbConn).connectionString, ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idModulo);
                                                                                                // A mode equal to the maximum is accepted. For
                                                                                                // example, with iMax 4, a reported 4 configures the
                                                                                                // instrument and a reported 5 gives the range-mode
                                                                                                // error. No continue follows the error, so this
                                                                                                // reply still goes on to the decoding below.
                                                                                                if (iMax < iTmp1)
                                                                                                {
                                                                                                    // A mode above the configured maximum for the module
                                                                                                    // is not applied. bErrRangeMode stops the protocol
                                                                                                    // loop after this attempt, and the instrument goes
                                                                                                    // to the ER branch.
                                                                                                    bErrRangeMode = true;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // ConfiguraStrumento gets the device and the
                                                                                                    // reported mode, and a return of -1 is treated as
                                                                                                    // failure. With -1 the old object is kept, bTrovato
                                                                                                    // still ends the retries and icom is not reset, so
                                                                                                    // the loop goes on from the next protocol.
                                                                                                    int nRet = DBLibrary.Dati.dtDispositivo.ConfiguraStrumento(((WTConnection)_dbConn).connectionString, ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, iTmp1);
                                                                                                    if (nRet != -1)
                                                                                                    {
                                                                                                        // The rebuilt object replaces the list entry. Later
                                                                                                        // code must read through strumenti[j] and not
                                                                                                        // through an earlier reference.
                                                                                                        Strumento str = RicreaOggettoStrumento(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                                                        // A failed rebuild (null) keeps the old object and counts as -1.
                                                                                                        if (str == null)
                                                                                                            nRet = -1;
                                                                                                        else
                                                                                                        {
                                                                                                            ((Porta)_infoNodo.Porte[p]).strumenti[j] = str;

                                                                                                            // AggiungiMonitoraggi is called with the device id
                                                                                                            // read back through the list, which means from the
                                                                                                            // rebuilt object.
                                                                                                            _dispositivi.AggiungiMonitoraggi(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                                                        }

                                                                                                        // A return value of 1 also notifies listeners that
                                                                                                        // the configuration has changed.
                                                                                                        if (nRet == 1)
                                                                                                            if (tpcUpdated != null) tpcUpdated();
                                                                                                    }
                                                                                                    bTrovato = true;
                                                                                                    // The instrument has just been reconfigured from its
                                                                                                    // reported mode and its object rebuilt. icom = -1
                                                                                                    // combines with the loop's icom++ to restart the
                                                                                                    // protocol list at 0 on the new object. bTrovato =
                                                                                                    // true ends the retry loop, so the restart happens
                                                                                                    // straight away.
                                                                                                    if (nRet != -1)
                                                                                                        icom = -1;
                                                                                                    // This continue acts on the retry while loop, not on
                                                                                                    // the for loop. Because bTrovato is already true,
                                                                                                    // the while loop exits and control reaches the for
                                                                                                    // increment.
                                                                                                    continue;
                                                                                                }
                                                                                            }
                                                                                            #endregion
                                                                                            else
                                                                                            {
                                                                                                // Without configuration by mode, the reported mode
                                                                                                // must equal ValMode. For example, a ValMode of 2
                                                                                                // and a reported 3 give the mode error, and because
                                                                                                // of the continue this reply is not decoded.
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ValMode != iTmp1)
                                                                                                {
                                                                                                    bErrComProtocol = true;
                                                                                                    bTrovato = true;
                                                                                                    // A mode mismatch ends the retries as if a reply had
                                                                                                    // been found. bErrComProtocol then stops the outer
                                                                                                    // protocol loop, and the instrument is handled in
                                                                                                    // the EM branch below.
                                                                                                    continue;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                #endregion

                                                                                // The decoder is chosen by the instrument's series.
                                                                                // Four series use fixed-position single-channel
                                                                                // decoders, and every other series uses the
                                                                                // protocol's equation and bit tables.
                                                                                if (bOk) //decodifica
                                                                                {
                                                                                    if (_bDeepLog)
                                                                                        LogFile.Log("          VERIFICATO >> DECODIFICO ", _nomeFileLog);

                                                                                    #region TWMT & SLIM100TL
                                                                                    // These two series read one signed ASCII value from
                                                                                    // fixed reply positions and use only Misure[0] of
                                                                                    // the protocol.
                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).sAcronimoSerie == "TWMT" || ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).sAcronimoSerie == "SLIM100TL")
                                                                                    {
                                                                                        #region misura dell'unico canale
                                                                                        float fltMisura = 0;
                                                                                        // A byte above 127 becomes '?' here, and float.Parse
                                                                                        // rejects it, so the attempt counts as failed.
                                                                                        ASCIIEncoding enc = new ASCIIEncoding();
                                                                                        //la stringa arriva come alfanumerica, i.e.:-245
                                                                                        byte[] bytArray = { (byte)_ReceiveBuffer[5], (byte)_ReceiveBuffer[6], (byte)_ReceiveBuffer[7], (byte)_ReceiveBuffer[8] };
                                                                                        char[] chArray = new char[4];
                                                                                        enc.GetChars(bytArray, 0, 4, chArray, 0);

                                                                                        // The reply carries the single channel as four ASCII
                                                                                        // characters at positions 5 to 8: a sign, then three
                                                                                        // digits. The first digit is the tens, the second
                                                                                        // the units and the third the tenths. For example,
                                                                                        // the bytes for "-245" give -(2*10 + 4 + 5*0.1) =
                                                                                        // -24.5. Any first character other than '-' counts
                                                                                        // as positive, so a leading '+' or a space both read
                                                                                        // as a positive value.
                                                                                        fltMisura = ((chArray[0] == '-') ? -1 : 1) * (float.Parse(chArray[1].ToString()) * 10 + float.Parse(chArray[2].ToString()) + float.Parse(chArray[3].ToString()) * 0.1f);

                                                                                        // Only the first measure definition is used for this
                                                                                        // channel.
                                                                                        int idx = 0;
                                                                                        string sErrore_T = string.Empty;
                                                                                        bool bDispActive;
                                                                                        // The value is passed by reference, so
                                                                                        // AggiornaVariabile may change it. Its return code
                                                                                        // is tested below: 4 and 5 start or advance an alarm
                                                                                        // timer, and any other code counts as in range.
                                                                                        int iStat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura,
                                                                                            ref fltMisura,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Vis,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Save,
                                                                                            BeginMonitoring, ref sErrore_T, out bDispActive);
                                                                                        
                                                                                        // Code 4 gives the key suffix "_MAX" and code 5
                                                                                        // gives "_MIN", so high and low excursions of the
                                                                                        // same measure keep separate timers.
                                                                                        if (iStat == 5 || iStat == 4)
                                                                                        {
                                                                                            Timer_Allarme TM;
                                                                                            string s = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura + ((iStat == 4) ? "_MAX" : "_MIN");
                                                                                            // Stato still holds the previous cycle's outcome
                                                                                            // here, because it is set only after every protocol
                                                                                            // of this instrument has been decoded.
                                                                                            bool isWorking = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "10";

                                                                                            // A lookup that returns null is taken to mean that
                                                                                            // no timer exists yet, which is how a first
                                                                                            // excursion is told apart from one that is
                                                                                            // continuing.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] != null)
                                                                                            {
                                                                                                // If an entry already exists but the device was in
                                                                                                // state "10" on the previous cycle, the old timer is
                                                                                                // stale. It is replaced with a fresh one, so the
                                                                                                // delay counts from now and not from an earlier
                                                                                                // excursion.
                                                                                                if (isWorking)
                                                                                                {
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(s);
                                                                                                    // The new timer starts from zero at this moment.
                                                                                                    TM = new Timer_Allarme();
                                                                                                    TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    TM.TimeAlarm = DateTime.Now;
                                                                                                    // DaiDelay gives this measure's delay in minutes,
                                                                                                    // which becomes minToShow.
                                                                                                    int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                    TM.bSendMail = false;
                                                                                                    TM.minToShow = delay;
                                                                                                    // ALLARME_RITARDO is read from dtNodo whenever a
                                                                                                    // timer is created, so a change to it applies to
                                                                                                    // timers created later, not to ones already running.
                                                                                                    TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // Timer_Allarme is written back after the update.
                                                                                                    // This keeps the change in the table whether
                                                                                                    // Timer_Allarme is a value type or a reference type.
                                                                                                    TM = (Timer_Allarme)(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s]);
                                                                                                    // Elapsed time since the excursion began. TimeAlarm
                                                                                                    // is set only when the entry is created, so it never
                                                                                                    // moves while the entry exists.
                                                                                                    TM.Timer_CountDown = DateTime.Now.Subtract(TM.TimeAlarm);
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] = TM;
                                                                                                }

                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // First excursion of this measure, with no timer
                                                                                                // yet.
                                                                                                TM = new Timer_Allarme();
                                                                                                TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                TM.TimeAlarm = DateTime.Now;
                                                                                                int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                TM.bSendMail = false;
                                                                                                TM.minToShow = delay;
                                                                                                TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                            }
                                                                                            // bRSALLARME is a latch for the whole reply. Once
                                                                                            // any measure has been out of range long enough to
                                                                                            // reach minToTWMAExcite, later measures cannot clear
                                                                                            // it.
                                                                                            if (!bRSALLARME)
                                                                                                bRSALLARME = TM.Timer_CountDown.TotalMinutes >= TM.minToTWMAExcite;

                                                                                            // For example, with minToShow 5, a timer at 4.9
                                                                                            // minutes leaves the device shown as "10" while
                                                                                            // Stato becomes "A". At 5 minutes bStatoAllarme
                                                                                            // turns true.
                                                                                            if (TM.Timer_CountDown.TotalMinutes >= TM.minToShow)
                                                                                            {
                                                                                                bStatoAllarme = true;
                                                                                                // Worked timing for one out-of-range measure, with a
                                                                                                // DaiDelay of 5 and ALLARME_RITARDO of 10. The alarm
                                                                                                // state shows from 5 minutes. The one mail for this
                                                                                                // timer is allowed from 6 minutes, because bSendMail
                                                                                                // stays true after the first send. The relay flag is
                                                                                                // set from 15 minutes.
                                                                                                if (!TM.bSendMail && (TM.Timer_CountDown.TotalMinutes >= TM.minToShow + 1))
                                                                                                    bMisureInSoglia = TM.bSendMail = true;

                                                                                                // The id is added on every cycle the timer is past
                                                                                                // minToShow, so alComandi lists every measure
                                                                                                // currently shown in alarm, not only the new ones.
                                                                                                alComandi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);

                                                                                            }
                                                                                            // Set even while the timer is below minToShow, so
                                                                                            // the outcome takes the alarm half and Stato becomes
                                                                                            // "A".
                                                                                            bMisureFuoriScala = true;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Single-channel instruments have only one measure.
                                                                                            // Any leftover timer therefore means this measure
                                                                                            // has just come back in range, so every timer is
                                                                                            // dropped and bMisureInSoglia is set so the return
                                                                                            // to normal is reported.
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Count > 0)
                                                                                            {
                                                                                                // In the normal outcome bMisureInSoglia is not read,
                                                                                                // so the recovery mail for a single-channel
                                                                                                // instrument depends only on SendMail.
                                                                                                bMisureInSoglia = true;
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Clear();
                                                                                            }
                                                                                        }
                                                                                        #endregion

                                                                                        // A decoded reply ends the retries for this
                                                                                        // protocol.
                                                                                        bTrovato = true;
                                                                                    }
                                                                                    #endregion
                                                                                    #region TWMUR & TWMP
                                                                                    else if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).sAcronimoSerie == "TWMUR" || ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).sAcronimoSerie == "TWMP")
                                                                                    {
                                                                                        #region misura dell'unico canale
                                                                                        float fltTmp = 0;
                                                                                        // Linear scaling of the raw byte at position 7
                                                                                        // between the two calibration points. A byte of 51
                                                                                        // gives Val4mA and a byte of 254 (51 + 203) gives
                                                                                        // Val200mA. For example, with Val4mA = 0, Val200mA =
                                                                                        // 100 and a byte of 152: 0 + (152 - 51) * 100 / 203
                                                                                        // ≈ 49.75. Bytes below 51 give values below Val4mA,
                                                                                        // because no clamping is applied.
                                                                                        fltTmp = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Val4mA +
                                                                                                    (
                                                                                                        (byte)_ReceiveBuffer[7] - 51
                                                                                                    )
                                                                                                    *
                                                                                                    (
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Val200mA -
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Val4mA
                                                                                                    ) / 203.0f;

                                                                                        int idx = 0;
                                                                                        string sErrore_Farm = string.Empty;
                                                                                        bool bDispActive;

                                                                                        // Same update and same return-code handling as the
                                                                                        // series above. Only the way the value is calculated
                                                                                        // differs.
                                                                                        int stat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura,
                                                                                            ref fltTmp,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Vis,
                                                                                            ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Save,
                                                                                            BeginMonitoring, ref sErrore_Farm, out bDispActive);
                                                                                        if (stat == 5 || stat == 4)
                                                                                        {
                                                                                            Timer_Allarme TM;
                                                                                            // bDispActive from AggiornaVariabile is overwritten
                                                                                            // here with the "was working" test. It plays the
                                                                                            // same role as isWorking in the other branches.
                                                                                            bDispActive = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "10";
                                                                                            // Set before the timer work here, while the other
                                                                                            // decoders set it afterwards. The result is the
                                                                                            // same.
                                                                                            bMisureFuoriScala = true;
                                                                                            string s = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura + ((stat == 4) ? "_MAX" : "_MIN");

                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] != null)
                                                                                            {
                                                                                                // bDispActive now means the previous cycle was
                                                                                                // normal, so an existing timer is stale and is
                                                                                                // started again.
                                                                                                if (bDispActive)
                                                                                                {
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(s);
                                                                                                    TM = new Timer_Allarme();
                                                                                                    TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    TM.TimeAlarm = DateTime.Now;
                                                                                                    int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                    TM.bSendMail = false;
                                                                                                    TM.minToShow = delay;
                                                                                                    TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    TM = (Timer_Allarme)(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s]);
                                                                                                    TM.Timer_CountDown = DateTime.Now.Subtract(TM.TimeAlarm);
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] = TM;
                                                                                                }

                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                TM = new Timer_Allarme();
                                                                                                TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                TM.TimeAlarm = DateTime.Now;
                                                                                                int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                TM.bSendMail = false;
                                                                                                TM.minToShow = delay;
                                                                                                TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                            }
                                                                                            if (!bRSALLARME)
                                                                                                bRSALLARME = TM.Timer_CountDown.TotalMinutes >= TM.minToTWMAExcite;

                                                                                            if (TM.Timer_CountDown.TotalMinutes >= TM.minToShow)
                                                                                            {
                                                                                                bStatoAllarme = true;
                                                                                                if (!TM.bSendMail && (TM.Timer_CountDown.TotalMinutes >= TM.minToShow + 1))
                                                                                                    bMisureInSoglia = TM.bSendMail = true;
                                                                                                alComandi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Count > 0)
                                                                                            {
                                                                                                bMisureInSoglia = true;
                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Clear();
                                                                                            }
                                                                                        }
                                                                                        #endregion
                                                                                        bTrovato = true;
                                                                                    }
                                                                                    #endregion
                                                                                    #region altri
                                                                                    else
                                                                                    {
                                                                                        //DEBUG ONLY
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          MISURE ", _nomeFileLog);

                                                                                        // Every measure of the protocol is calculated and
                                                                                        // updated in list order, before the status bits,
                                                                                        // alarm bits and parameters of the same reply.
                                                                                        for (int idx = 0; idx < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure.Count; idx++)
                                                                                        {
                                                                                            // Each measure starts from zero and adds up its
                                                                                            // terms.
                                                                                            float fltTmp = 0;

                                                                                            #region con equazioni
                                                                                            // Each value is the sum of its terms. A constant
                                                                                            // term adds dCoeff * vValoreCostante. A variable
                                                                                            // term adds dCoeff times the reply byte at iPos. For
                                                                                            // example, with terms (0.1 * byte[4]) + (25.6 *
                                                                                            // byte[5]) and the bytes 10 and 2, the value is 1 +
                                                                                            // 51.2 = 52.2.
                                                                                            for (int e = 0; e < ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi.Count; e++)
                                                                                            {
                                                                                                // dCoeff is cast to float, so the whole sum is kept
                                                                                                // in single precision.
                                                                                                float k1 = (float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).dCoeff;
                                                                                                float k2 = 0;
                                                                                                // bConst selects a fixed term taken from
                                                                                                // vValoreCostante instead of a reply byte.
                                                                                                if (((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).bConst)
                                                                                                {
                                                                                                    k2 = ((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).vValoreCostante;
                                                                                                    fltTmp = fltTmp + (k1 * k2);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    k2 = float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).iPos].ToString());
                                                                                                    // The reply element at iPos is read as text and
                                                                                                    // parsed as a float. An iPos beyond the reply
                                                                                                    // throws, and the attempt counts as failed.
                                                                                                    fltTmp = fltTmp + ((float)((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).addendi[e]).iPos].ToString()));
                                                                                                }

                                                                                            }
                                                                                            #endregion

                                                                                            string sErrore_F1 = string.Empty;
                                                                                            bool bDispActive;
                                                                                            // As above, the value goes by reference, and the
                                                                                            // deep log below prints it after the call, so the
                                                                                            // log shows any change AggiornaVariabile made.
                                                                                            int stat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura,
                                                                                                ref fltTmp,
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Vis,
                                                                                                ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Save,
                                                                                                BeginMonitoring, ref sErrore_F1, out bDispActive);
                                                                                            //DEBUG ONLY
                                                                                            if (_bDeepLog)
                                                                                                LogFile.Log("              " + ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).Nome + " = " + fltTmp.ToString(), _nomeFileLog);

                                                                                            if (stat == 4 || stat == 5)
                                                                                            {
                                                                                                Timer_Allarme TM;
                                                                                                string s = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura + ((stat == 4) ? "_MAX" : "_MIN");
                                                                                                // Read before this cycle's Stato is set, so it
                                                                                                // reflects the previous outcome.
                                                                                                bool isWorking = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "10";
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] != null)
                                                                                                {
                                                                                                    if (isWorking)
                                                                                                    {
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(s);
                                                                                                        TM = new Timer_Allarme();
                                                                                                        TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                        TM.TimeAlarm = DateTime.Now;
                                                                                                        int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                        TM.bSendMail = false;
                                                                                                        TM.minToShow = delay;
                                                                                                        TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        TM = (Timer_Allarme)(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s]);
                                                                                                        TM.Timer_CountDown = DateTime.Now.Subtract(TM.TimeAlarm);
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s] = TM;
                                                                                                    }

                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    TM = new Timer_Allarme();
                                                                                                    TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                    TM.TimeAlarm = DateTime.Now;
                                                                                                    int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                    TM.bSendMail = false;
                                                                                                    TM.minToShow = delay;
                                                                                                    TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(s, TM);
                                                                                                }
                                                                                                if (!bRSALLARME)
                                                                                                    bRSALLARME = TM.Timer_CountDown.TotalMinutes >= TM.minToTWMAExcite;

                                                                                                if (TM.Timer_CountDown.TotalMinutes >= TM.minToShow)
                                                                                                {
                                                                                                    bStatoAllarme = true;
                                                                                                    if (!TM.bSendMail && (TM.Timer_CountDown.TotalMinutes >= TM.minToShow + 1))
                                                                                                        bMisureInSoglia = TM.bSendMail = true;
                                                                                                    alComandi.Add(((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura);
                                                                                                }

                                                                                                bMisureFuoriScala = true;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // Multi-measure instruments clear only this
                                                                                                // measure's own _MAX and _MIN timers, so that timers
                                                                                                // kept by other measures survive.
                                                                                                string s = ((AlgoritmoMisura)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Misure[idx]).idMisura.ToString();
                                                                                                // The keys are built from idMisura.ToString() plus
                                                                                                // the suffix, which matches the concatenation used
                                                                                                // when the timers were added.
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s + "_MAX"] != null)
                                                                                                {
                                                                                                    // Removing either timer asks for a report of the
                                                                                                    // return to normal.
                                                                                                    bMisureInSoglia = true;
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(s + "_MAX");
                                                                                                }
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[s + "_MIN"] != null)
                                                                                                {
                                                                                                    bMisureInSoglia = true;
                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(s + "_MIN");
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        #region STATI
                                                                                        //DEBUG ONLY
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          STATI ", _nomeFileLog);

                                                                                        // Status bit groups. Each entry names one reply
                                                                                        // byte, and its measures name bits within that byte.
                                                                                        for (int i = 0; i < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati.Count; i++)
                                                                                        {

                                                                                            bool bTmp = true;
                                                                                            // One reply byte holds several status bits. BitArray
                                                                                            // puts the least significant bit at index 0, so an
                                                                                            // iPos of 0 selects bit 0 of the byte.
                                                                                            byte[] bytArrayTmp = { byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).iPos].ToString()) };
                                                                                            // A one-byte BitArray has indices 0 to 7. A bit
                                                                                            // position outside that range throws, and the
                                                                                            // attempt counts as failed.
                                                                                            BitArray baStatiTmp = new BitArray(bytArrayTmp);

                                                                                            #region Stati del protocollo
                                                                                            for (int m = 0; m < ((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure.Count; m++)
                                                                                            {
                                                                                                bTmp = baStatiTmp[((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).iPos];
                                                                                                // A set bit is stored as 1 for type 'P' and as -1
                                                                                                // for any other type. A clear bit is stored as 0.
                                                                                                float fltTmp = (bTmp) ?
                                                                                                    ((((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).Tipo == 'P') ? 1 : (-1)) : 0;

                                                                                                string sErrore_F1 = string.Empty;
                                                                                                bool bDispActive;
                                                                                                // bDispActive comes back from AggiornaVariabile and
                                                                                                // is used below for the archive request. The TWMIO
                                                                                                // alarm logic relies on the return code instead.
                                                                                                int stat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id,
                                                                                                    ref fltTmp,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).Vis,
                                                                                                    ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).Save,
                                                                                                    BeginMonitoring, ref sErrore_F1, out bDispActive);

                                                                                                //DEBUG ONLY
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).sNome + " = " + fltTmp.ToString(), _nomeFileLog);

                                                                                                #region Analisi relè per TWMIO
                                                                                                // Only TWMIO status bits flagged as alarms by
                                                                                                // IsAllarme start timers. Other series store their
                                                                                                // status bits without any timer.
                                                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).sAcronimoSerie == "TWMIO")
                                                                                                {
                                                                                                    // IsAllarme is asked about every TWMIO status bit on
                                                                                                    // every decoded reply.
                                                                                                    if (_dispositivi.IsAllarme(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                                        ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id))
                                                                                                    {
                                                                                                        // stat == 1 is excluded, so no alarm timer is
                                                                                                        // started for that return value even when the bit is
                                                                                                        // set.
                                                                                                        if (bTmp && stat != 1)
                                                                                                        {
                                                                                                            Timer_Allarme TM;
                                                                                                            // Status-bit timers are keyed by the bare id,
                                                                                                            // without a "_MAX" or "_MIN" suffix.
                                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id] != null)
                                                                                                            {
                                                                                                                bool isWorking = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "10";
                                                                                                                if (isWorking)
                                                                                                                {
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id);
                                                                                                                    TM = new Timer_Allarme();
                                                                                                                    TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                                    TM.TimeAlarm = DateTime.Now;
                                                                                                                    int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id);
                                                                                                                    TM.bSendMail = false;
                                                                                                                    TM.minToShow = delay;
                                                                                                                    TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id, TM);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    TM = (Timer_Allarme)(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id]);
                                                                                                                    TM.Timer_CountDown = DateTime.Now.Subtract(TM.TimeAlarm);
                                                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id] = TM;
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                TM = new Timer_Allarme();
                                                                                                                TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                                TM.TimeAlarm = DateTime.Now;
                                                                                                                int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id);
                                                                                                                TM.bSendMail = false;
                                                                                                                TM.minToShow = delay;
                                                                                                                TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id, TM);
                                                                                                            }
                                                                                                            if (!bRSALLARME)
                                                                                                                bRSALLARME = TM.Timer_CountDown.TotalMinutes >= TM.minToTWMAExcite;

                                                                                                            if (TM.Timer_CountDown.TotalMinutes >= TM.minToShow)
                                                                                                            {
                                                                                                                bStatoAllarme = true;
                                                                                                                if (!TM.bSendMail && (TM.Timer_CountDown.TotalMinutes >= TM.minToShow + 1))
                                                                                                                    bMisureInSoglia = TM.bSendMail = true;
                                                                                                                // The id is added as text, in the same way as
                                                                                                                // measure ids.
                                                                                                                alComandi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id.ToString());
                                                                                                            }
                                                                                                            bMisureFuoriScala = true;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // A bit that is clear, or a set bit whose update
                                                                                                            // returned 1, removes its timer and asks for a
                                                                                                            // report.
                                                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id] != null)
                                                                                                            {
                                                                                                                bMisureInSoglia = true;
                                                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).id);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                #endregion
                                                                                                // Any active status flagged as an alarm asks for one
                                                                                                // log archive at the end of the full pass over all
                                                                                                // ports.
                                                                                                if (bDispActive && ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Stati[i]).Misure[m]).AsAlarm != 'N')
                                                                                                    bReArchLog = true;
                                                                                            }
                                                                                            #endregion
                                                                                        }
                                                                                        #endregion

                                                                                        #region Allarmi
                                                                                        //DEBUG ONLY
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          ALLARMI ", _nomeFileLog);

                                                                                        // The protocol's Allarmi list holds the alarm bit
                                                                                        // definitions. It is a different collection from the
                                                                                        // instrument's Allarmi table of timers, which is
                                                                                        // used in the same lines.
                                                                                        for (int i = 0; i < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi.Count; i++)
                                                                                        {
                                                                                            bool bTmp = true;
                                                                                            byte[] bytArrayTmp = { byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).iPos].ToString()) };
                                                                                            // Same one-byte bit layout as the status bits.
                                                                                            BitArray baStatiTmp = new BitArray(bytArrayTmp);

                                                                                            #region Allarmi del protocollo
                                                                                            for (int m = 0; m < ((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure.Count; m++)
                                                                                            {
                                                                                                bTmp = baStatiTmp[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).iPos];
                                                                                                // A set alarm bit is stored as -1 and a clear one as
                                                                                                // 0, whatever the measure type.
                                                                                                float fltTmp = (bTmp) ? (-1) : 0;
                                                                                                string sErrore_F1 = string.Empty;
                                                                                                bool bDispActive;
                                                                                                int stat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id,
                                                                                                    ref fltTmp,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).Vis,
                                                                                                    ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).Save,
                                                                                                    BeginMonitoring, ref sErrore_F1, out bDispActive);
                                                                                                //DEBUG ONLY
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).sNome + " = " + fltTmp.ToString(), _nomeFileLog);

                                                                                                // Unlike status bits, alarm bits start timers for
                                                                                                // every series, not only TWMIO, and IsAllarme is not
                                                                                                // asked.
                                                                                                if (bTmp && stat != 1)
                                                                                                {
                                                                                                    Timer_Allarme TM;
                                                                                                    // Keyed by the bare id, like the status-bit timers.
                                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id] != null)
                                                                                                    {
                                                                                                        bool isWorking = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "10";
                                                                                                        if (isWorking)
                                                                                                        {
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id);
                                                                                                            TM = new Timer_Allarme();
                                                                                                            TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                            TM.TimeAlarm = DateTime.Now;
                                                                                                            int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id);
                                                                                                            TM.bSendMail = false;
                                                                                                            TM.minToShow = delay;
                                                                                                            TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id, TM);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            TM = (Timer_Allarme)(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id]);
                                                                                                            TM.Timer_CountDown = DateTime.Now.Subtract(TM.TimeAlarm);
                                                                                                            ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id] = TM;
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        TM = new Timer_Allarme();
                                                                                                        TM.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                                                                        TM.TimeAlarm = DateTime.Now;
                                                                                                        int delay = _dispositivi.DaiDelay(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id);
                                                                                                        TM.bSendMail = false;
                                                                                                        TM.minToShow = delay;
                                                                                                        TM.minToTWMAExcite = delay + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id, TM);
                                                                                                    }
                                                                                                    if (!bRSALLARME)
                                                                                                        bRSALLARME = TM.Timer_CountDown.TotalMinutes >= TM.minToTWMAExcite;

                                                                                                    if (TM.Timer_CountDown.TotalMinutes >= TM.minToShow)
                                                                                                    {
                                                                                                        bStatoAllarme = true;
                                                                                                        if (!TM.bSendMail && (TM.Timer_CountDown.TotalMinutes >= TM.minToShow + 1))
                                                                                                            bMisureInSoglia = TM.bSendMail = true;
                                                                                                        alComandi.Add(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id.ToString());
                                                                                                    }
                                                                                                    bMisureFuoriScala = true;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // A clear bit, or an update that returned 1, removes
                                                                                                    // the timer and asks for a report.
                                                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id] != null)
                                                                                                    {
                                                                                                        bMisureInSoglia = true;
                                                                                                        ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Allarmi.Remove(((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Allarmi[i]).Misure[m]).id);

                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            #endregion

                                                                                        }
                                                                                        #endregion

                                                                                        #region Parametri
                                                                                        //DEBUG ONLY
                                                                                        if (_bDeepLog)
                                                                                            LogFile.Log("          PARAMETRI ", _nomeFileLog);

                                                                                        #region calcolo solo dei parametri
                                                                                        // Parameters are processed last, after the measures
                                                                                        // and bits of the same reply.
                                                                                        for (int i = 0; i < ((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri.Count; i++)
                                                                                        {
                                                                                            float fltTmp = 0;

                                                                                            // A parameter with no terms is not updated at all on
                                                                                            // this reply.
                                                                                            if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).addendi.Count > 0)
                                                                                            {
                                                                                                //per ogni addendo eseguo il calcolo
                                                                                                for (int e = 0; e < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).addendi.Count; e++)
                                                                                                {
                                                                                                    // Parameters have no constant terms. Every term
                                                                                                    // reads the reply byte at its iPos.
                                                                                                    fltTmp = fltTmp + ((float)((Addendo)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).addendi[e]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).addendi[e]).iPos].ToString()));
                                                                                                }

                                                                                                string sErrore_F1 = string.Empty;
                                                                                                bool bAggModificato = false;

                                                                                                int stat = _dispositivi.AggiornaVariabile(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).idParametro,
                                                                                                    ref fltTmp,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).Vis,
                                                                                                    ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).Save,
                                                                                                    BeginMonitoring, ref sErrore_F1, out bAggModificato);

                                                                                                //DEBUG ONLY
                                                                                                if (_bDeepLog)
                                                                                                    LogFile.Log("              " + ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).Nome + " = " + fltTmp.ToString() + "(" + ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).idParametro + ")", _nomeFileLog);

                                                                                                // Limits and offsets are recalculated only when the
                                                                                                // stored parameter value has actually changed. This
                                                                                                // avoids rewriting them on every poll.
                                                                                                if(stat != 1)
                                                                                                {
                                                                                                    //se il parametro è stato aggiornato verifico la presenza di limiti di misura e offset
                                                                                                    if (bAggModificato)
                                                                                                    {
                                                                                                        // limiteDi lists the variables whose minimum or
                                                                                                        // maximum depends on this parameter.
                                                                                                        if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi.Count > 0)
                                                                                                        {
                                                                                                            for (int k = 0; k < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi.Count; k++)
                                                                                                            {
                                                                                                                // Without a formula, the limit is the parameter
                                                                                                                // value itself. For example, a parameter read as
                                                                                                                // 30.0 that is the maximum of another variable sets
                                                                                                                // that maximum to 30.0.
                                                                                                                float minmaxval = fltTmp;
                                                                                                                // Stays true for direct limits. For formula limits
                                                                                                                // it takes the result of SettaArgomento.
                                                                                                                bool bLimiteAgg = true;
                                                                                                                Formula frm;

                                                                                                                if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).bIsFormula)
                                                                                                                {
                                                                                                                    // bIsMin chooses between FormuleLimite_Min and
                                                                                                                    // FormuleLimite_Max, both indexed by the target
                                                                                                                    // variable's id.
                                                                                                                    if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).bIsMin)
                                                                                                                        frm = (Formula)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).FormuleLimite_Min[((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).idVariabile];
                                                                                                                    else
                                                                                                                        frm = (Formula)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).FormuleLimite_Max[((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).idVariabile];

                                                                                                                    // The formula is recalculated only if the parameter
                                                                                                                    // is one of its arguments. Otherwise bLimiteAgg
                                                                                                                    // turns false, and this limit is not written on this
                                                                                                                    // pass.
                                                                                                                    bLimiteAgg = frm.SettaArgomento(((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).idParametro, fltTmp);
                                                                                                                    // Calcola runs with the argument just set, and its
                                                                                                                    // result is cast to float.
                                                                                                                    if (bLimiteAgg)
                                                                                                                        minmaxval = (float)frm.Calcola();
                                                                                                                }

                                                                                                                // A result of 999999 is never written as a limit.
                                                                                                                if (bLimiteAgg && minmaxval != 999999)
                                                                                                                    _dispositivi.AggiornaLimiti(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).idVariabile,
                                                                                                                        ((ParametroLimite)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).limiteDi[k]).bIsMin, minmaxval);

                                                                                                            }
                                                                                                        }
                                                                                                        // Offsets are written with the parameter value
                                                                                                        // itself, with no formula, to each variable listed
                                                                                                        // in OffsetDi.
                                                                                                        if (((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).OffsetDi.Count > 0)
                                                                                                        {
                                                                                                            for (int k = 0; k < ((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).OffsetDi.Count; k++)
                                                                                                            {
                                                                                                                _dispositivi.AggiornaOffset(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, ((ParametroOffset)((AlgoritmoParametro)((Protocollo)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon[icom]).Parametri[i]).OffsetDi[k]).idVariabile, fltTmp);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        #endregion
                                                                                        #endregion

                                                                                        bTrovato = true;
                                                                                    }
                                                                                    #endregion
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A reply that fails validation counts as one
                                                                                    // attempt. After the third, _bErrMsg marks the
                                                                                    // instrument as not linked.
                                                                                    nrTry++;
                                                                                    // The retry follows at once, with the same protocol
                                                                                    // and no pause.
                                                                                    if (_statusNotifier != null)
                                                                                        _statusNotifier("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);

                                                                                    // _bErrMsg also stops the outer protocol loop, so
                                                                                    // the remaining commands for this instrument are
                                                                                    // skipped.
                                                                                    if (nrTry >= 3)
                                                                                        _bErrMsg = true;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // risposta ricevuta ma non deriva dall'ultimo comando inviato

                                                                                nrTry++;
                                                                                // The reply length differs from LenRisposta, for
                                                                                // example 9 elements when 12 are expected. This
                                                                                // counts as a failed attempt, like a failed check.
                                                                                if (_statusNotifier != null)
                                                                                    _statusNotifier("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);

                                                                                if (nrTry >= 3)
                                                                                    _bErrMsg = true;
                                                                            }
                                                                            #endregion
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            if (errorMessageCallback != null)
                                                                                errorMessageCallback("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);

                                                                            // An exception while decoding counts as a failed
                                                                            // attempt, exactly like a bad checksum, and leads to
                                                                            // NO LINK after three.
                                                                            nrTry++;
                                                                            // Two status messages follow each other: the retry
                                                                            // notice, then the exception message.
                                                                            if (_statusNotifier != null)
                                                                                _statusNotifier("RITENTO: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);

                                                                            if (_statusNotifier != null)
                                                                                _statusNotifier("RITENTO: " + ex.Message, true);

                                                                            if (nrTry >= 3)
                                                                                _bErrMsg = true;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    nrTry = 3;
                                                                    // The instrument was disabled while it was being
                                                                    // polled. Forcing icom to the end of ProtMon ends
                                                                    // the protocol loop, and nrTry = 3 ends the retries,
                                                                    // so no further command is sent to it.
                                                                    icom = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).ProtMon.Count;
                                                                }
                                                            }
                                                        }
                                                        #endregion

                                                        sLastOperation = "trasmesso";

                                                        // As in the Modbus path, an instrument disabled
                                                        // during polling gets no outcome in this pass.
                                                        if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Abilitato)
                                                        {
                                                            string sLog = string.Empty;
                                                            // _bErrMsg is set after three bad replies, and
                                                            // _bErrTimeout after a last attempt that timed out.
                                                            // Either one gives the link-loss outcome, which is
                                                            // checked before the mode errors.
                                                            if (_bErrTimeout || _bErrMsg)
                                                            {
                                                                #region no link
                                                                sLastOperation = "no link";
                                                                _statusNotifier.Invoke("NO LINK: " + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Descri, true);
                                                                // Stato "1" means the outage was already recorded on
                                                                // an earlier cycle, so only the elapsed time is
                                                                // brought up to date here.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "1")
                                                                {

                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    // For example, with ALLARME_RITARDO 10 and
                                                                    // RitardoAllarme_NOLINK 0, the relay, buzzer and
                                                                    // mail are considered from the cycle on which 10
                                                                    // minutes have passed since the outage began, and on
                                                                    // every cycle after it.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("NO LINK - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)                                                                            
                                                                            {
                                                                                sLog = string.Empty;
                                                                                // Appended after any measure ids added by protocols
                                                                                // that decoded before the failing one, so the list
                                                                                // may hold both.
                                                                                alComandi.Add("1");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {                                                                                    
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_1");
                                                                                    
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    // Written with the mail text and the minutes so far,
                                                                                    // with the boolean arguments true after the
                                                                                    // successful send.
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "1", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }

                                                                            }
                                                                        }
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "1";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    // This is the first failed cycle. The zeroed count,
                                                                    // the new TimeAlarm and the cleared mail latch set
                                                                    // just above start a new outage.
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_1");
                                                                    }
                                                                    // One forced log entry marks the start of each
                                                                    // outage.
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,"1", sLog);
                                                                }
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_1");
                                                                }
                                                                // Written on every failed cycle, the first one
                                                                // included, with the minutes truncated. It follows
                                                                // any mail row, so it is the last row written for
                                                                // this cycle.
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "1", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                                if (_bDeepLog)
                                                                    LogFile.Log("          NO LINK", _nomeFileLog);
                                                                #endregion
                                                            }
                                                            else if (bErrComProtocol)
                                                            {
                                                                // EM comes from a mode mismatch on a reply that
                                                                // passed every other check. Any other previous
                                                                // Stato, "1" and "ER" included, restarts the clock.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "EM")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    // Same threshold as for link loss: ALLARME_RITARDO
                                                                    // plus RitardoAllarme_NOLINK minutes. For example,
                                                                    // 10 + 0 means ten minutes in EM before the relay,
                                                                    // buzzer or mail.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("ERROR MODE - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)                                                                            
                                                                            {                                                                               
                                                                                sLog = string.Empty;
                                                                                // The code "EM" is appended to the mail list.
                                                                                alComandi.Add("EM");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_EM");

                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "EM", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }
                                                                            }
                                                                        }
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "EM";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_EM");
                                                                    }
                                                                    // One forced log entry marks the entry into EM.
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,"EM", sLog);
                                                                }
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_EM");
                                                                }
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "EM", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else if (bErrRangeMode)
                                                            {
                                                                // ER comes from a reported mode above the module's
                                                                // maximum during configuration by mode. It uses the
                                                                // same clock fields and mail latch as link loss and
                                                                // EM.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "ER")
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = DateTime.Now.Subtract(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm);
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).RitardoAllarme_NOLINK)
                                                                    {
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_RELE"].ToString().CompareTo("S") == 0)
                                                                        {
                                                                            _statusNotifier.Invoke("ERROR RANGE MODE - AVVIO RELE ALLARME", true);
                                                                            if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        }
                                                                        if (_infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                        if (mailSending != null)
                                                                        {
                                                                            if (!((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                                            {
                                                                                sLog = string.Empty;
                                                                                // The code "ER" is appended to the mail list.
                                                                                alComandi.Add("ER");
                                                                                if (mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog))
                                                                                {
                                                                                    if (sLog == string.Empty && localeDescriHandler != null)
                                                                                        sLog = localeDescriHandler("pnlStorico_ER");

                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = true;
                                                                                    _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "ER", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, true, true);
                                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                                }
                                                                            }
                                                                        }
                                                                        nrRelToExcite++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "ER";
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_TimeAlarm = DateTime.Now;
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = false;
                                                                    sLog = string.Empty;
                                                                    if (localeDescriHandler != null)
                                                                    {
                                                                        sLog = localeDescriHandler("pnlStorico_ER");
                                                                    }
                                                                    _dispositivi.Forced_Log(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo,"ER", sLog);
                                                                }
                                                                sLog = string.Empty;
                                                                if (localeDescriHandler != null)
                                                                {
                                                                    sLog = localeDescriHandler("pnlStorico_ER");
                                                                }
                                                                _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "ER", sLog, BeginMonitoring, (int)((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_Timer_CountDown.TotalMinutes, false, false);
                                                            }
                                                            else
                                                            {
                                                                #region tutto ok
                                                                sLastOperation = "monitorato";

                                                                // Mirrors the Modbus normal outcome: with no measure
                                                                // or bit out of range, the state becomes "10" and a
                                                                // recovery mail may go out.
                                                                if (!bMisureFuoriScala)
                                                                {                                                                    
                                                                    bool bAggiorna = false;                                                                    
                                                                    // A pending alarm or outage mail means this good
                                                                    // cycle is a recovery.
                                                                    if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail || ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail)
                                                                    {                                                                        
                                                                        if (alComandi.Count > 0)
                                                                            alComandi.Clear();

                                                                        if (mailSending != null)
                                                                        {
                                                                            if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail)
                                                                                bAggiorna = mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog);
                                                                            else
                                                                                bAggiorna = false;
                                                                        }
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "10", String.Empty, BeginMonitoring, 0, bAggiorna, bAggiorna);
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail )
                                                                        {
                                                                            if (bAggiorna)
                                                                            {
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).NOLINK_SendMail = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "10", String.Empty, BeginMonitoring, 0, false, false);                                                                        
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "10";

                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = false;
                                                                }
                                                                else
                                                                {
                                                                    if (!bStatoAllarme)
                                                                    {
                                                                        _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "10", String.Empty, BeginMonitoring, 0, false, false);
                                                                    }
                                                                    else
                                                                    {                                                                       
                                                                        bool bAggiorna = false;
                                                                        sLog = string.Empty;
                                                                        // For example, one measure is still past minToShow
                                                                        // while another has just come back in range.
                                                                        // bMisureInSoglia is then true, alComandi holds the
                                                                        // first id, and a mail listing it is sent.
                                                                        if (bMisureInSoglia && alComandi.Count > 0)
                                                                        {
                                                                            if (mailSending != null)
                                                                            {
                                                                                bAggiorna = mailSending(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi, null, out sLog);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if ((alComandi.Count == 0 || alarmLocaleDescriptionRequested == null) && localeDescriHandler != null)
                                                                                sLog = localeDescriHandler("pnlStorico_A");
                                                                            else
                                                                                sLog = alarmLocaleDescriptionRequested(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, alComandi);
                                                                        }
                                                                        if (sLog != String.Empty)
                                                                        {
                                                                            _dispositivi.AggiornaStato(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo, "A", sLog, BeginMonitoring, 0, bAggiorna, bAggiorna);
                                                                            if (bAggiorna)
                                                                            {
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).SendMail = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato = "A";

                                                                    // The relay latch comes from the timers decoded from
                                                                    // this reply.
                                                                    if (bRSALLARME)
                                                                    {
                                                                        _statusNotifier.Invoke("ALLARME - AVVIO RELE ALLARME", true);
                                                                        if (alarmRelayEnergized != null) alarmRelayEnergized();
                                                                        nrRelToExcite++;
                                                                        //se è abilitato l'allarme acustico e non è già in eccitazione
                                                                        if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AbilitaAllarmeSonoro && !((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato)
                                                                        {
                                                                            if (audibleAlarmOn != null)
                                                                            {
                                                                                audibleAlarmOn();
                                                                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).AllarmeSonoroEccitato = true;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                #endregion
                                                            }

                                                            string sId = ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo.ToString();

                                                            if (communication != null)
                                                            {
                                                                // Published only when the instrument answered. Stato
                                                                // is the value set just above for this cycle.
                                                                if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato != "1" && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato != "EM" && ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato != "ER")
                                                                {
                                                                    sLastOperation = "onmisura";
                                                                    communication(TIPO_LETTURA.MISURA, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.MISURA.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onparametri";
                                                                    communication(TIPO_LETTURA.PARAMETRI, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.PARAMETRO.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onallarme";
                                                                    communication(TIPO_LETTURA.ALLARME, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.ALLARME.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "oninput";
                                                                    communication(TIPO_LETTURA.STATO_INPUT, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.STATOINPUT.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onoutput";
                                                                    communication(TIPO_LETTURA.STATO_OUTPUT, _dispositivi.DaiMisure(DBLibrary.Dati.dtVariabili.STATOOUTPUT.ToString(), sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "ontutto";
                                                                    communication(TIPO_LETTURA.TUTTO, _dispositivi.DaiMisure(string.Empty, sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                    sLastOperation = "onfinemonitoraggio";
                                                                }
                                                                else if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "EM")
                                                                {
                                                                    communication(TIPO_LETTURA.ERROR_MODE, _dispositivi.DaiErrorMode(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                                else if (((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).Stato == "ER")
                                                                {
                                                                    communication(TIPO_LETTURA.ERROR_RANGEMODE, _dispositivi.DaiErrorRangeMode(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                                else
                                                                {
                                                                    sLastOperation = "onnolink";
                                                                    communication(TIPO_LETTURA.STATO_NOLINK, _dispositivi.DaiNoLink(sId), ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[j]).idDispositivo);
                                                                }
                                                            }
                                                        } 
                                                        #endregion
                                                    }

                                                    // Reached only when polling and the outcome finished
                                                    // without an exception.
                                                    sLastOperation = "libero il bus";
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Any exception from polling, decoding or the
                                                    // outcome ends the work on this instrument for this
                                                    // pass. Its Stato keeps the last value set before
                                                    // the exception.
                                                    if (errorMessageCallback != null)
                                                        errorMessageCallback("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                                                }
                                                finally
                                                {
                                                    // The bus is released on every exit from the polling
                                                    // block, including exceptions, which the catch
                                                    // logs.
                                                    LiberaBus(true, string.Empty);
                                                }
                                            }
                                            else
                                            {
                                                // The bus could not be obtained, so this instrument
                                                // is skipped for this pass.
                                                errorMessageCallback("MonError", true);
                                            }

                                            sLastOperation = "addormento prima di altro strumento";
                                        }
                                        catch (Exception ex)
                                        {
                                            // Catches failures outside the bus block, such as
                                            // those in the disabled-instrument update or in the
                                            // bus request.
                                            if (errorMessageCallback != null)
                                                errorMessageCallback("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                                        }

                                        #region Semaforo
                                        // The semaphore is released after each instrument, even
                                        // after an exception.
                                        semMonitoraggio(true, THREAD_MON);
                                        #endregion
                                    }

                                    // A pause of T_RITARDO milliseconds comes between instruments,
                                    // whether or not the semaphore was obtained.
                                    TimeSpan tsSleepStrumento = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                                    using (AutoResetEvent threadSleep = new AutoResetEvent(false))
                                    { 
                                        // Runs after every instrument, disabled or skipped ones
                                        // included, so a port with n instruments spends at least n
                                        // times T_RITARDO in these pauses.
                                        threadSleep.WaitOne(tsSleepStrumento, false);
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion

                        #region creazione log fine monitoraggio
                        // Archiving runs once per pass, after every port, and only if some status
                        // alarm was active.
                        if (bReArchLog)
                        {
                            string sMsg = string.Empty;
                            // The summary is cloned before archiving, so the archive reads a
                            // snapshot taken at the end of this pass.
                            _dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.ONLY_SUMMARY);
                            // ArchiviaLog is called with Guid.Empty and the code "M". A non-zero
                            // return is treated as failure, and its message is reported.
                            int nRet = _dispositivi.ArchiviaLog(Guid.Empty, "M", false, false, out sMsg);
                            if (nRet != 0)
                            {
                                if (errorMessageCallback != null)
									errorMessageCallback("CREATE LOG MONITORING Error: error in monitoring forced data saving! " + ((sMsg != string.Empty) ? " Custom MSG: " + sMsg : string.Empty), true);
                                // The failure is also written to the log file, with the message on
                                // a line of its own. A failure does not stop the next pass.
                                LogFile.Log("CREATE LOG MONITORING: saving no archivia misure!", _nomeFileLog);
                                LogFile.Log(sMsg, _nomeFileLog);
                            }
                        }
                        #endregion

                        sLastOperation = "prima di eccita relè";
                        //se nessuno strumento è in allarme disecciti il relè di allarme
                        if (nrRelToExcite == 0)
                        {
                            // When no instrument was counted, the relay is released once per pass,
                            // even if it was not energized.
                            if (alarmRelayDeenergized != null)
                                alarmRelayDeenergized();
                        }
                        sLastOperation = "dopo eccita relè";
                    }
                }

            }
			catch (ThreadAbortException)
			{
				// On abort, the bus is released and listeners are told that communication has
				// closed before the thread ends.
				LiberaBus(true, String.Empty);
                // The status line is cleared and listeners are told that communication has closed
                // before the runtime raises the abort again at the end of this catch.
                if (_statusNotifier != null)
                    _statusNotifier("", true);
                if (communicationClosed != null)
                    communicationClosed();
                // The semaphore is released here because the runtime raises the abort again at the
                // end of this catch, so the release after the try would not run.
                semMonitoraggio(true, THREAD_MON);
			}
			catch (Exception ex)
			{
                // Any other exception is reported three times: a short message, the full details
                // with false, and the message with the last step reached.
                if (errorMessageCallback != null)
                    errorMessageCallback("Monitoring Exception Error:" + ex.Message, true);
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				// Any other exception ends the loop. The bus is released, and the last step
				// reached is reported through sLastOperation.
				LiberaBus(true, String.Empty);
                // sLastOperation names the last step label set before the failure. The method then
                // releases the semaphore and returns, so monitoring stops.
                if (errorMessageCallback != null)
					errorMessageCallback("Monitoring Error:" + ex.Message + " (" + sLastOperation + ")", true);
			}
            #region Semaforo
            // The monitoring semaphore is released on every way out of the method.
            semMonitoraggio(true, THREAD_MON);
            #endregion
		}
        #endregion
    }
}
