/*
 * Background worker loops of Strumenti that take turns on one database gate. Salvataggio archives
 * data, Refresh saves monitoring data and can push flagged rows to a shared store, and Cicli moves
 * device phase programs forward by writing IMPOSTAZIONE values and calling Imposta. Each loop
 * sleeps for an interval, asks semMonitoraggio for the gate, and falls back to handSemMon when the
 * gate is busy. handSemMon blocks on that worker's own AutoResetEvent until a release wakes it or
 * the wait times out, then asks again. The gate state is shared by all workers: _bThreadMon,
 * _sThreadMon, _waitQueue and _waitCmd. Every successful take must be matched by a release under
 * the same thread name, or the other workers stay queued. TimeOut is a separate one-shot watchdog
 * that ends a pending reply wait by setting _bErrTimeout and signalling _attesaRisposta.
 */
using System;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using COMLibrary;
using DBLibrary;
using DBLibrary.DBMngmt;
using DBLibrary.Connessione;
using DBLibrary.Allarmi;
using DBLibrary.Dati;
using DBLibrary.Utility;
using DBLibrary.Connessione.DataRecord;

namespace BLLibrary
{    
    public partial class Strumenti
    {
        /// <summary>
        /// Waits T_ATTESA_RISPOSTA seconds. If a reply is still pending at that point
        /// (_attesaRisposta is set), it flags a timeout and releases the waiting thread so that it
        /// does not block forever.
        /// </summary>
        private void TimeOut()
        {
            // A fresh, never-signalled event used only as an interruptible sleep for the full
            // timeout.
            AutoResetEvent dummyEvent = new AutoResetEvent(false);
            // T_ATTESA_RISPOSTA comes from the first row of the node table and is unboxed directly
            // as int, so it is taken as whole seconds. A value of 15 gives a 15-second wait.
            TimeSpan tOut = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"], 0);
            // No other code can reach this local event, so WaitOne always runs for the full
            // timeout and then returns false.
            dummyEvent.WaitOne(tOut, false);
            // The check happens once, after the whole wait. The pending-reply handle is signalled
            // only if it is non-null at that moment.
            if (_attesaRisposta != null)
            {
                // The flag is set before the handle is signalled, so the thread woken by Set
                // already sees _bErrTimeout as true when it resumes.
                _bErrTimeout = true;
                _attesaRisposta.Set();
                _statusNotifier("TIMEOUT comunicazione", true);
            }
        }

        /// <summary>
        /// Every T_SALVATAGGIO minutes, clones the archived data while holding the DB gate,
        /// releases the gate, and then archives outside it. This way the slow archive step does not
        /// block the other workers.
        /// </summary>
        private void Salvataggio()
        {
            try
            {
                while (true)
                {
                    // A new event is made on each pass and is used only as a sleep that cannot be
                    // signalled.
                    AutoResetEvent dummyEvent = new AutoResetEvent(false);
                    // T_SALVATAGGIO is read as minutes here, unlike the other intervals, which are
                    // read as seconds. It is re-read each pass, so a changed value takes effect on
                    // the next cycle.
                    TimeSpan timeOut = new TimeSpan(0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_SALVATAGGIO"], 0, 0);
                    // The sleep comes before the work, so the first archive runs one full
                    // T_SALVATAGGIO interval after the thread starts. With 30 in the column, that
                    // is 30 minutes.
                    dummyEvent.WaitOne(timeOut, false);
                    
                    try
                    {
                        // sincronizza accesso DB
                        bool accessoDB = semMonitoraggio(false, THREAD_SAVE);
                        // liberatotuti, forzatura
                        if (!accessoDB)
                        {
                            // When the gate is busy, the first call has already queued THREAD_SAVE
                            // in _waitQueue. handSemMon then waits for that name to be woken by a
                            // release and asks again.
                            accessoDB = handSemMon(THREAD_SAVE);
                        }
                        // accessoDB is false here only when handSemMon gave up after its retries.
                        // In that case this pass does no DB work.
                        if (accessoDB)
                        {
                            bool bErr = true;
                            string sMsg1 = string.Empty;
                            int ret = 0;
                            try
                            {
                                // The ARCHIVED clone runs while the gate is held, so no other
                                // worker's gated DB step can run during it.
                                _dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.ARCHIVED);
                            }
                            catch (Exception e)
                            {
                                if (errorMessageCallback != null)
                                    errorMessageCallback("Strumenti.Salvataggio (CREATE LOG: clone exception): " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, true);
                                // bErr actually means the clone succeeded. Archiving is skipped
                                // when the clone failed.
                                bErr = false;
                                // The failure is written both to the callback and to the node's
                                // log file. The gate is still released on the next step.
                                LogFile.Log("CREATE LOG: clone exception " + e.Message, _nomeFileLog);
                            }
                            // The gate is released right after the clone, so ArchiviaLog runs
                            // without holding it.
                            semMonitoraggio(true, THREAD_SAVE);
                            try
                            {
                                if (bErr)
                                {
                                    // The status text stays up until the finally block below
                                    // clears it, whatever ArchiviaLog returns.
                                    _statusNotifier("Archivia monitoraggio", true);
                                    // ret is compared only against OK, so any other code counts as
                                    // a failure. sMsg1 can carry extra detail, which is added to
                                    // the report only when it is not empty.
                                    ret = _dispositivi.ArchiviaLog(Guid.Empty, 'M'.ToString(), false, true, out sMsg1);
                                    if (ret != (int)COMLibrary.Main.RETURN_CODE.OK)
                                    {
                                        // errorMessageCallback is optional here and is called only
                                        // when it is set. The log file entries below are written
                                        // either way.
                                        if (errorMessageCallback != null)
                                            errorMessageCallback("CREATE LOG Error: error in DB data saving! " + ((sMsg1 != string.Empty) ? " Custom MSG: " + sMsg1  : string.Empty), true);
                                        LogFile.Log("CREATE LOG: saving no archivia misure!", _nomeFileLog);
                                        LogFile.Log(sMsg1, _nomeFileLog);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                if (errorMessageCallback != null)
                                    errorMessageCallback("Strumenti.Salvataggio (CREATE LOG: saving exception): " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, true);
                                LogFile.Log("CREATE LOG: saving exception " + e.Message, _nomeFileLog);
                            }
                            finally
                            {
                                // Clears the status text after archiving on success, on error and
                                // on exception, and also when archiving was skipped.
                                _statusNotifier("", true);
                            }
                        }
                        else
                            errorMessageCallback("I can't synchronized thread for save in db.", true);
                    }
                    catch (Exception e)
                    {
                        // An exception inside one pass is reported and the while loop goes on to
                        // the next sleep, so one failed pass does not stop archiving.
                        if (errorMessageCallback != null)
                            errorMessageCallback("Strumenti.Salvataggio (WHILE(true) Exception): " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                    }
                }
            }
            catch (ThreadAbortException tae)
            {
                // This catch only reports the abort. The runtime raises ThreadAbortException again
                // at the end of the catch block, so the thread ends and the loop is not resumed.
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.Salvataggio (Thread abort Exception): " + tae.Message + " - " + tae.Source.ToString() + " - " + tae.StackTrace + " " + tae.InnerException, false);
            }
        }

        /// <summary>
        /// Optionally opens the shared database, then every T_RINFRESCO seconds saves the
        /// monitoring data while holding the DB gate. Shared-flag rows are pushed to the shared
        /// store.
        /// </summary>
        private void Refresh()
        {
            String cLocalConn;
            // DateTime.MinValue means that no run of LOADING_NODES results is in progress. Any
            // other value is the time the current run began.
            DateTime dVuotoPartenza = DateTime.MinValue;

            try
            {                
                // Sharing is set up once, before the loop. A change to the sharing configuration
                // has no effect until Refresh is started again.
                if (dtDBShareConfig.GetEnabledDBSharing(_dbConn.connectionString))
                {
                    cLocalConn = dtDBShareConfig.GetConnstringDBSharing(_dbConn.connectionString);
                    // An existing _pubblica is reused and only its connection string is replaced.
                    // A new one is created only on the first start.
                    if (_pubblica == null)
                    {
                        _pubblica = new dtDBShare(cLocalConn, _dbConn.connectionString, _sIDLingua);
                    }
                    else
                    {
                        _pubblica.ConnString = cLocalConn;                    
                    }

                    // If the shared store fails to load, sharing is switched off for the rest of
                    // this thread's life: _pubblica is set to null and is not retried.
                    if (!_pubblica.Load())
                    {
                        if (errorMessageCallback != null)
                            errorMessageCallback("SHDATA_UNLOAD,", true);
                        _pubblica = null;
                    }

                }

                while (true)
                {
                    AutoResetEvent dummyEvent = new AutoResetEvent(false);
                    // T_RINFRESCO is re-read on each pass as seconds. A value of 10 gives one save
                    // attempt roughly every 10 seconds, plus the time spent waiting for the gate.
                    TimeSpan timeOut = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RINFRESCO"], 0);
                    dummyEvent.WaitOne(timeOut, false);
                    try
                    {

                    // dVuotoPartenza marks when SalvaMonitoraggi first returned LOADING_NODES. If
                    // nodes keep loading longer than max(PC_VER, 10 × T_RINFRESCO) seconds, for
                    // example 100 s when T_RINFRESCO is 10 and PC_VER is smaller, the node loading
                    // state is reset.
                    if (dVuotoPartenza != DateTime.MinValue)
                    {
                        if (DateTime.Now.Subtract(dVuotoPartenza).TotalSeconds > Math.Max(PC_VER, 10 * (int)_infoNodo.dtNodo.Rows[0]["T_RINFRESCO"]))
                        {
                            // The reset does not clear dVuotoPartenza. While SalvaMonitoraggi
                            // keeps returning LOADING_NODES, the reset runs again on each later
                            // pass until some other result clears the timer.
                            dtNodo.Loading_ResetNodes(_sConn);

                        }
                    }
                    // sincronizza accesso DB
                    bool accessoDB = semMonitoraggio(false, THREAD_REFRESH);
                    // liberatotuti, forzatura
                    if (!accessoDB)
                    {
                        // THREAD_REFRESH waits in _waitQueue, behind any command or cycle waiters
                        // in _waitCmd, because semMonitoraggio wakes those first.
                        accessoDB = handSemMon(THREAD_REFRESH);
                    }
                    if (accessoDB)
                    {
                        bool bErr = true;
                        string sMsg = string.Empty;
                        // dv stays null when sharing is off or the clone step threw, and the
                        // shared-store write below then does nothing.
                        DataView dv = null;                        
                        try
                        {
                            _statusNotifier("Salva monitoraggio", true);
                            // The INSERTED clone is made first. The shared-flag view is then built
                            // from a separate ClonaDettagli result, only when a shared store is
                            // loaded.
                            _dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.INSERTED);
                            if (_pubblica != null)
                            {
                                // The view keeps only current rows whose SHARED_DATA is true.
                                // Deleted rows are left out by DataViewRowState.CurrentRows.
                                dv = new DataView(_dispositivi.ClonaDettagli(), "SHARED_DATA = true", "", System.Data.DataViewRowState.CurrentRows);
                            }
                        }
                        catch (Exception e)
                        {
                            if (errorMessageCallback != null)
                                errorMessageCallback("Strumenti.Refresh: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                            // A failed clone skips SalvaMonitoraggi on this pass. The
                            // LOADING_NODES timer is left as it was.
                            bErr = false;
                        }
                        try
                        {
                            if (bErr)
                            {
                                // ret decides the LOADING_NODES timer. LOADING_NODES starts or
                                // keeps it, and any other code clears it.
                                int ret = _dispositivi.SalvaMonitoraggi(true, out sMsg);
                                if (ret == (int)COMLibrary.Main.RETURN_CODE.LOADING_NODES)
                                {
                                    // Only the first LOADING_NODES result starts the timer. Later
                                    // ones keep the original start so the elapsed time keeps
                                    // growing.
                                    if (dVuotoPartenza == DateTime.MinValue)
                                    {
                                        dVuotoPartenza = DateTime.Now;
                                    }
                                    // The pass does not retry. The next attempt comes after the
                                    // next T_RINFRESCO sleep.
                                    LogFile.Log("Refresh: Break for Loading Node ", _nomeFileLog);
                                    LogFile.Log(sMsg, _nomeFileLog);
                                }
                                else
                                {
                                    if (ret != (int)COMLibrary.Main.RETURN_CODE.OK)
                                    {
                                        LogFile.Log("Refresh: no Salva monitoraggio ", _nomeFileLog);                                        
                                        LogFile.Log(sMsg, _nomeFileLog);
                                        // Any result other than LOADING_NODES clears the timer,
                                        // whether it is OK or an error.
                                        dVuotoPartenza = DateTime.MinValue;
                                    }
                                    else
                                    { 
                                        dVuotoPartenza = DateTime.MinValue; 
                                    }
                                }

                                // The shared store is written after SalvaMonitoraggi whatever its
                                // result, as long as the view has at least one row.
                                if (_pubblica != null && dv != null && dv.Count > 0)
                                {
                                    _pubblica.Save(dv);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            if (errorMessageCallback != null)
                                errorMessageCallback("Strumenti.Refresh: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                        }
                        finally
                        {
                            // The status text is cleared before the gate is released, so it is
                            // cleared even when the save threw.
                            _statusNotifier("", true);
                        }
                        // Unlike Salvataggio, the gate is held through the whole save, including
                        // the shared-store write, and released only at the end.
                        semMonitoraggio(true, THREAD_REFRESH);
                    }
                    }
                    catch (Exception e)
                    {
                        // This catch covers errors outside the inner try blocks, such as reading
                        // T_RINFRESCO or the gate calls, and the loop then goes on.
                        if (errorMessageCallback != null)
                            errorMessageCallback("Strumenti.Refresh: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                    }
                }
            }
            catch(ThreadAbortException tae)
            {
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.Refresh: " + tae.Message + " - " + tae.Source.ToString() + " - " + tae.StackTrace + " " + tae.InnerException, false);
                if (_pubblica != null)
                {
                    // When the thread is aborted, rows with a null ID are written to the shared
                    // store.
                    DataView dv = new DataView(_dispositivi.ClonaDettagli(), "ID is null", "", System.Data.DataViewRowState.CurrentRows);
                    // Save is called here even when the null-ID view is empty. After the catch
                    // block ends, the runtime raises the abort again.
                    _pubblica.Save(dv);
                }
            }
        }

        /// <summary>
        /// Every 5 seconds, fetches the expired phase events while holding the gate. It then takes
        /// the gate again for each event, so other threads can get in between devices.
        /// </summary>
        private void Cicli()
        {
            try
            {
                while (true)
                {
                    AutoResetEvent dummyEvent = new AutoResetEvent(false);                    
                    // This interval is fixed at 5 seconds and is not read from the node table,
                    // unlike the other workers.
                    TimeSpan timeOut = new TimeSpan(0,0,0,5);
                    dummyEvent.WaitOne(timeOut, false);

                    try
                    {
                        // sincronizza accesso DB
                        bool accessoDB = semMonitoraggio(false, THREAD_CYCLE);
                        if (!accessoDB)
                        {
                            accessoDB = handSemMon(THREAD_CYCLE);
                        }
                        if (accessoDB)
                        {                            
                            DataTable dt = null;
                            try
                            {
                                // Expired events are fetched for this instrument's IDNodo only.
                                // The gate is held just for this query.
                                dt = _dispositivi.DaiEventi_Scaduti(_dispositivi.IDNodo);
                            }
                            catch (Exception e)
                            {
                                if (errorMessageCallback != null)
                                    errorMessageCallback("Strumenti.Cicli: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                                // A failed fetch leaves dt null, so the pass releases the gate and
                                // processes nothing.
                                dt = null;
                            }
                            // The gate is released before the per-event loop, so refresh, save or
                            // command threads can run between devices.
                            semMonitoraggio(true, THREAD_CYCLE);                           
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Each event takes the gate on its own. If handSemMon gives up for
                                // one event, that event is skipped on this pass and comes back on
                                // a later one while it is still expired.
                                foreach (DataRow dr in dt.Rows)
                                {
                                    accessoDB = semMonitoraggio(false, THREAD_CYCLE);
                                    if (!accessoDB)
                                    {
                                        accessoDB = handSemMon(THREAD_CYCLE);
                                    }
                                    if (accessoDB)
                                    {
                                        try
                                        {
                                            // AVVIATO "S" means the current phase is running and
                                            // has expired. The code moves on to phase FASE + 1. If
                                            // that phase does not exist, a non-cyclic program is
                                            // closed and a cyclic one restarts at phase 1.
                                            if (dr["AVVIATO"].ToString() == "S")    // smetto l'intervallo attuale
                                            {
                                                // For example, an expired event at FASE 2 looks up
                                                // phase 3. FASE is parsed from its string form, so a
                                                // non-numeric value throws and goes to the catch
                                                // below.
                                                int iFase = int.Parse(dr["FASE"].ToString()) + 1;
                                                // An empty or null result means there is no next
                                                // phase, and the branches below choose between
                                                // closing and restarting.
                                                DataTable dtCmd = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), iFase);
                                                if (dtCmd != null && dtCmd.Rows.Count > 0)
                                                {
                                                    DateTime dInizio = DateTime.Now;
                                                    // A null DURATA gives a zero-length phase, so dFine
                                                    // equals dInizio.
                                                    DateTime dFine = dInizio.AddMinutes(dtCmd.Rows[0]["DURATA"] != DBNull.Value ? double.Parse(dtCmd.Rows[0]["DURATA"].ToString()) : 0);

                                                    // dtAll is the table passed to Imposta, so the
                                                    // IMPOSTAZIONE edits below reach the device only
                                                    // through that call.
                                                    DataTable dtAll = _dispositivi.ClonaDettagli();
                                                    // The filter is built from the device ID text. The
                                                    // view is sorted on IDVAR so that FindRows can look
                                                    // up rows by variable.
                                                    DataView dvAll = new DataView(dtAll, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", System.Data.DataViewRowState.CurrentRows);
                                                    foreach (DataRowView drv in dvAll)
                                                    {
                                                        // First every setting of the device is reset to its
                                                        // current value, then only the variables listed in
                                                        // the phase commands are overwritten. Variables not
                                                        // named by the phase keep what they read now.
                                                        drv["IMPOSTAZIONE"] = drv["VALORE"];
                                                    }
                                                    foreach (DataRow drCmd in dtCmd.Rows)
                                                    {
                                                        // FindRows searches on the view's sort key, IDVAR,
                                                        // so the key passed must be a Guid that matches the
                                                        // IDVAR column.
                                                        DataRowView[] drFiltrati = dvAll.FindRows(new Guid(drCmd["IDVAR"].ToString()));
                                                        foreach (DataRowView drvU in drFiltrati)
                                                        {
                                                            // A variable that appears in several command rows
                                                            // ends with the VALORE of the last of them.
                                                            drvU["IMPOSTAZIONE"] = drCmd["VALORE"];
                                                        }
                                                    }
                                                    // _TentativiCiclo counts the attempts to apply a
                                                    // phase per device. The phase is advanced once
                                                    // Imposta returns OK or on the third attempt, even
                                                    // if that attempt fails. The counter is then
                                                    // dropped.
                                                    int idx = 1;
                                                    // The first expiry stores 1. If Imposta fails, the
                                                    // event is still expired 5 seconds later, so the
                                                    // count goes to 2 and then 3. At 3 the phase is
                                                    // advanced whatever Imposta returns.
                                                    if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())))
                                                    {                                                        
                                                        idx = (int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] + 1;
                                                        _TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = idx;
                                                    }
                                                    else
                                                    {
                                                        _TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), idx);
                                                    }

                                                    if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtAll) == (int)COMLibrary.Main.RETURN_CODE.OK || idx >= 3)
                                                    {
                                                        // AggiornaCiclo records the new phase number and its
                                                        // start and end times. dFine becomes the time at
                                                        // which this event will expire again.
                                                        _dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, iFase, dInizio, dFine);
                                                        _TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));
                                                    }
                                                }
                                                else if (dr["CICLICO"].ToString() != "S")
                                                {
                                                    // When there is no next phase and CICLICO is not
                                                    // "S", the program is closed and listeners are told
                                                    // that it stopped.
                                                    _dispositivi.ChiudiCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()));
                                                    if (CycleStatusUpdater != null)
                                                    {
                                                        CycleStatusUpdater(dr["IDDISPOSITIVO"].ToString(), false);
                                                    }
                                                }
                                                else
                                                {
                                                    /* PROBABILE CICLO 0 PER CICLICO */
                                                    dtCmd = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), 1);
                                                    // If a cyclic program has no phase 1, nothing is
                                                    // updated, so the event stays expired and is tried
                                                    // again on every pass.
                                                    if (dtCmd != null && dtCmd.Rows.Count > 0)
                                                    {
                                                        DateTime dInizio = DateTime.Now;
                                                        DateTime dFine = dInizio.AddMinutes(dtCmd.Rows[0]["DURATA"] != DBNull.Value ? double.Parse(dtCmd.Rows[0]["DURATA"].ToString()) : 0);

                                                        DataTable dtAll = _dispositivi.ClonaDettagli();
                                                        DataView dvAll = new DataView(dtAll, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", System.Data.DataViewRowState.CurrentRows);
                                                        foreach (DataRowView drv in dvAll)
                                                        {
                                                            drv["IMPOSTAZIONE"] = drv["VALORE"];
                                                        }
                                                        foreach (DataRow drCmd in dtCmd.Rows)
                                                        {
                                                            DataRowView[] drFiltrati = dvAll.FindRows(new Guid(drCmd["IDVAR"].ToString()));
                                                            foreach (DataRowView drvU in drFiltrati)
                                                            {
                                                                drvU["IMPOSTAZIONE"] = drCmd["VALORE"];
                                                            }
                                                        }
                                                        int idx = 1;
                                                        if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())))
                                                        {
                                                            idx = (int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] + 1;
                                                            _TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = idx;
                                                        }
                                                        else
                                                        {
                                                            _TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), idx);
                                                        }
                                                        if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtAll) == (int)COMLibrary.Main.RETURN_CODE.OK || idx >= 3)
                                                        {
                                                            // The restart goes back to phase 1. Unlike a first
                                                            // start, this branch does not call
                                                            // CycleStatusUpdater, because the program keeps
                                                            // running.
                                                            _dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, 1, dInizio, dFine);
                                                            _TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));
                                                        }
                                                    }
                                                }
                                            }
                                            else // avvio intervallo successivo
                                            {
                                                // Programs not yet started are handled only at FASE
                                                // 0. They begin either at FASE_INIZIALE, identified
                                                // by Guid, with its phase number, or at phase 1 when
                                                // that column is null.
                                                if (int.Parse(dr["FASE"].ToString()) == 0)
                                                {
                                                    // iFase stays 1 unless a FASE_INIZIALE phase is
                                                    // found, and it is then replaced by that phase's own
                                                    // FASE number.
                                                    int iFase = 1;
                                                    DataTable dtCmd;
                                                    if (dr["FASE_INIZIALE"] == DBNull.Value)
                                                    {
                                                        dtCmd = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), 1);
                                                    }
                                                    else
                                                    {
                                                        // FASE_INIZIALE is unboxed directly as a Guid, so
                                                        // the column must hold a Guid value and not its
                                                        // text.
                                                        dtCmd = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), (Guid)dr["FASE_INIZIALE"]);
                                                        if (dtCmd != null && dtCmd.Rows.Count > 0)
                                                        {
                                                            iFase = (int)dtCmd.Rows[0]["FASE"];
                                                        }
                                                    }

                                                    // If no starting phase is found, the program is not
                                                    // started and the event is not updated. It is tried
                                                    // again on later passes.
                                                    if (dtCmd != null && dtCmd.Rows.Count > 0)
                                                    {
                                                        DateTime dInizio = DateTime.Now;
                                                        // A null DURATA gives a zero-length phase, as in the
                                                        // running-phase branches.
                                                        DateTime dFine = dInizio.AddMinutes(dtCmd.Rows[0]["DURATA"] != DBNull.Value ? double.Parse(dtCmd.Rows[0]["DURATA"].ToString()) : 0);

                                                        DataTable dtAll = _dispositivi.ClonaDettagli();
                                                        DataView dvAll = new DataView(dtAll, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", System.Data.DataViewRowState.CurrentRows);
                                                        foreach (DataRowView drv in dvAll)
                                                        {
                                                            drv["IMPOSTAZIONE"] = drv["VALORE"];
                                                        }
                                                        foreach (DataRow drCmd in dtCmd.Rows)
                                                        {
                                                            DataRowView[] drFiltrati = dvAll.FindRows(new Guid(drCmd["IDVAR"].ToString()));
                                                            foreach (DataRowView drvU in drFiltrati)
                                                            {
                                                                drvU["IMPOSTAZIONE"] = drCmd["VALORE"];
                                                            }
                                                        }
                                                        int idx = 1;
                                                        if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())))
                                                        {
                                                            idx = (int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] + 1;
                                                            _TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = idx;
                                                        }
                                                        else
                                                        {
                                                            _TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), idx);
                                                        }
                                                        if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtAll) == (int)COMLibrary.Main.RETURN_CODE.OK || idx >= 3)
                                                        {
                                                            _dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, iFase, dInizio, dFine);
                                                            _TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));
                                                            // Listeners are told that the program started only
                                                            // when AggiornaCiclo has recorded the first phase. A
                                                            // failed attempt below the third does not notify
                                                            // them.
                                                            if (CycleStatusUpdater != null)
                                                            {
                                                                CycleStatusUpdater(dr["IDDISPOSITIVO"].ToString(), true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // Events that are not running and are not at FASE 0
                                            // match neither branch above and are left as they are.
                                            if (errorMessageCallback != null)
                                                errorMessageCallback("Strumenti.Cicli: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                                        }
                                        finally
                                        {
                                            // blocco for 
                                            semMonitoraggio(true, THREAD_CYCLE);
                                        }
                                    }
                                }
                                // This is raised once per pass, after all expired events have been
                                // processed, and only when there were events.
                                if (cyclesUpdated != null)
                                {
                                    cyclesUpdated();
                                }
                            }                            
                        }
                    }
                    catch (ThreadAbortException tae)
                    {
                        // This catch reports the abort. The runtime raises it again after the
                        // block, so it also reaches the outer catch and is reported a second time.
                        if (errorMessageCallback != null)
                            errorMessageCallback("Strumenti.Cicli: " + tae.Message + " - " + tae.Source.ToString() + " - " + tae.StackTrace + " " + tae.InnerException, false);
                    }
                    catch (Exception e)
                    {
                        if (errorMessageCallback != null)
                            errorMessageCallback("Strumenti.Cicli: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                    }
                    // Runs after every pass, including passes that did not get the gate or had no
                    // expired events.
                    _statusNotifier("", true);
                }
            }
            catch (ThreadAbortException tae)
            {
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.Cicli: " + tae.Message + " - " + tae.Source.ToString() + " - " + tae.StackTrace + " " + tae.InnerException, false);
            }
            catch (Exception e)
            {
                // Any exception that escapes the per-pass handlers ends the loop, and Cicli does
                // no further work after it.
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.Cicli: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
            }
        }

        /// <summary>
        /// Single-slot DB gate shared by the worker threads: _bThreadMon[0] true means free, and
        /// _sThreadMon names the current holder. Call with bLibero false to try to take the gate,
        /// true to release it. Returns true when taken or released, false when the caller was
        /// queued or did not hold it.
        /// </summary>
        private bool semMonitoraggio(bool bLibero, string sThreadName)
        {
            // Stays false for a take on a busy gate and for a release by a thread that does not
            // hold the gate.
            bool dReturn = false;
            // All reads and writes of the gate flag, the holder name and both wait lists happen
            // under this one lock, so a take and a release cannot interleave.
            lock (_bThreadMon)
            {
                // Take the gate only when it is free. The holder name is recorded so that only the
                // same thread, or THREAD_ALL, can release it later.
                if (!bLibero && _bThreadMon[0])
                {
                    _sThreadMon = sThreadName;
                    // bLibero is false in this branch, so the gate is marked as taken.
                    _bThreadMon[0] = bLibero;
                    dReturn = true;
                }
                else if (bLibero)
                {
                    /* LIBERA */
                    if (_sThreadMon == sThreadName || sThreadName == THREAD_ALL)
                    {
                        // A release by any other name returns false and leaves both the holder and
                        // the wait lists untouched.
                        _sThreadMon = string.Empty;
                        _bThreadMon[0] = bLibero;
                        // A THREAD_ALL release wakes every queued waiter, command and cycle
                        // waiters first, then the rest. All of them then race for the gate, and
                        // the losers queue again.
                        if (sThreadName == THREAD_ALL)
                        {
                            // Only THREAD_CMD and THREAD_CYCLE are ever added to _waitCmd, so
                            // these two checks cover every name the list can hold.
                            while (_waitCmd.Count > 0)
                            {
                                string s = _waitCmd[0].ToString();
                                _waitCmd.RemoveAt(0);
                                // If the event has not been created yet, the name is still removed
                                // but nothing is signalled. That waiter then wakes only when its
                                // MAX_SLEEPDURATION wait runs out.
                                if (s == THREAD_CMD && _autoEvent_CMD != null)
                                {
                                    _autoEvent_CMD.Set();
                                }
                                else if (s == THREAD_CYCLE && _autoEvent_CYCLE != null)
                                {
                                    _autoEvent_CYCLE.Set();
                                }
                            }
                            while (_waitQueue.Count > 0)
                            {
                                string s = _waitQueue[0].ToString();
                                _waitQueue.RemoveAt(0);
                                if (s == THREAD_CMD && _autoEvent_CMD != null)
                                {
                                    _autoEvent_CMD.Set();
                                }
                                else if (s == THREAD_REFRESH && _autoEvent_REFRESH != null)
                                {
                                    _autoEvent_REFRESH.Set();
                                }
                                else if (s == THREAD_SAVE && _autoEvent_LOG != null)
                                {
                                    _autoEvent_LOG.Set();
                                }
                                else if (s == THREAD_CYCLE && _autoEvent_CYCLE != null)
                                {
                                    _autoEvent_CYCLE.Set();
                                }
                                else if (s == THREAD_MON && _autoEvent_MON != null)
                                {
                                    _autoEvent_MON.Set();
                                }
                            }
                            _waitQueue.Clear();
                            _waitCmd.Clear();
                        }
                        else if (_waitCmd.Count > 0 || _waitQueue.Count > 0)
                        {                                                
                            // _waitCmd is served before _waitQueue. For example, with _waitCmd
                            // holding CYCLE and _waitQueue holding REFRESH and SAVE, one release
                            // wakes CYCLE and the next wakes REFRESH.
                            if (_waitCmd.Count > 0)
                            {
                                // Waiters are woken first in, first out. Each name is removed
                                // before its event is set, so one release never signals the same
                                // waiter twice.
                                string s = _waitCmd[0].ToString();
                                _waitCmd.RemoveAt(0);
                                if (s == THREAD_CMD && _autoEvent_CMD != null)
                                {
                                    _autoEvent_CMD.Set();
                                }
                                else if (s == THREAD_CYCLE && _autoEvent_CYCLE != null)
                                {
                                    _autoEvent_CYCLE.Set();
                                }
                            }
                            else
                            {
                                // A release wakes just one waiter and does not hand it the gate.
                                // The woken thread must call this method again and can lose to a
                                // thread that takes the gate first.
                                string s = _waitQueue[0].ToString();
                                _waitQueue.RemoveAt(0);
                                if (s == THREAD_REFRESH && _autoEvent_REFRESH != null)
                                {
                                    _autoEvent_REFRESH.Set();
                                }
                                else if (s == THREAD_SAVE && _autoEvent_LOG != null)
                                {
                                    _autoEvent_LOG.Set();
                                }
                                else if (s == THREAD_CMD && _autoEvent_CMD != null)
                                {
                                    _autoEvent_CMD.Set();
                                }
                                else if (s == THREAD_CYCLE && _autoEvent_CYCLE != null)
                                {
                                    _autoEvent_CYCLE.Set();
                                }
                                else if (s == THREAD_MON && _autoEvent_MON != null)
                                {
                                    _autoEvent_MON.Set();
                                }
                            }
                        }
                        // The gate is free again here, whether or not anyone was woken.
                        dReturn = true;
                    }
                    else
                    {
                        dReturn = false;
                    }
                }
                else
                {
                    // richiedi se occupato
                    if (sThreadName == THREAD_REFRESH || sThreadName == THREAD_SAVE || sThreadName == THREAD_MON)
                    {
                        // The Contains check keeps one entry per name. A holder that asks again is
                        // treated like any other thread: it is queued and gets false, so the gate
                        // is not re-entrant.
                        if (!_waitQueue.Contains(sThreadName))
                        {
                            _waitQueue.Add(sThreadName);
                        }
                        // Names in neither group, such as THREAD_ALL, are not queued and simply
                        // get false.
                        dReturn = false;
                    }
                    else if (sThreadName == THREAD_CMD || sThreadName == THREAD_CYCLE)
                    {
                        if (!_waitCmd.Contains(sThreadName))
                        {
                            _waitCmd.Add(sThreadName);
                        }
                        dReturn = false;
                    }
                }
            }
            return dReturn;
        }

        /// <summary>
        /// Blocks until the gate is taken or the caller gives up. Each pass waits for the caller's
        /// own event, which is set by a release in semMonitoraggio, or for MAX_SLEEPDURATION, and
        /// then retries. After 151 failed retries it reports the current holder and returns false.
        /// </summary>
        private bool handSemMon(string sChiamante)
        {
            // irty counts failed attempts. It sets the give-up limit and the back-off for names
            // that have no event.
            int irty = 0;
            bool entrato = false, givedup = false;
            while (!givedup && !entrato)
            {
                if (sChiamante == THREAD_REFRESH)
                {
                    // Events are created lazily on the first wait. Until then semMonitoraggio
                    // skips setting them because of its null checks, and the waiting thread relies
                    // on the timeout alone.
                    if (_autoEvent_REFRESH == null)
                    {
                        // An AutoResetEvent stays signalled if Set runs while nobody waits, so a
                        // later wait can return at once. The following semMonitoraggio call still
                        // decides whether the gate was taken.
                        _autoEvent_REFRESH = new AutoResetEvent(false);
                    }
                    try
                    {
                        // The return value of WaitOne is ignored. Being woken and timing out both
                        // lead to the same retry, and any exception from the wait is swallowed so
                        // the loop goes on.
                        _autoEvent_REFRESH.WaitOne(MAX_SLEEPDURATION, true);
                    }
                    catch (Exception) { }
                }
                else if (sChiamante == THREAD_SAVE)
                {
                    if (_autoEvent_LOG == null)
                    {
                        _autoEvent_LOG = new AutoResetEvent(false);
                    }
                    try
                    {
                        _autoEvent_LOG.WaitOne(MAX_SLEEPDURATION, true);
                    }
                    catch (Exception) { }
                }
                else if (sChiamante == THREAD_CMD)
                {
                    if (_autoEvent_CMD == null)
                    {
                        _autoEvent_CMD = new AutoResetEvent(false);
                    }
                    try
                    {
                        _autoEvent_CMD.WaitOne(MAX_SLEEPDURATION, true);
                    }
                    catch (Exception) { }
                }
                else if (sChiamante == THREAD_CYCLE)
                {
                    if (_autoEvent_CYCLE == null)
                    {
                        _autoEvent_CYCLE = new AutoResetEvent(false);
                    }
                    try
                    {
                        _autoEvent_CYCLE.WaitOne(MAX_SLEEPDURATION, true);
                    }
                    catch (Exception) { }
                }
                else if (sChiamante == THREAD_MON)
                {
                    if (_autoEvent_MON == null)
                    {
                        _autoEvent_MON = new AutoResetEvent(false);
                    }
                    try
                    {
                        _autoEvent_MON.WaitOne(MAX_SLEEPDURATION, true);
                    }
                    catch (Exception) { }
                }
                else
                {
                    // Names without an event back off linearly: 2 s plus 10 ms, then 12 s, then 22
                    // s, and so on, growing by 10 s per retry.
                    AutoResetEvent dummyEvent = new AutoResetEvent(false);
                    TimeSpan tOut = new TimeSpan(0, 0, 0, 2 + (10 * irty), 10);
                    // This wait is on a local event and can only time out. For example, the fourth
                    // attempt, with irty 3, waits 32 seconds and 10 milliseconds.
                    dummyEvent.WaitOne(tOut, false);
                }
                // A failed attempt puts the caller back in its wait list, because its name was
                // removed when it was woken.
                entrato = semMonitoraggio(false, sChiamante);
                if (!entrato)
                {
                    irty++;
                    // The loop gives up once irty exceeds 150, which means 151 failed attempts in
                    // total.
                    givedup = irty > 150;
                }
            }
            if (!entrato)
            {                
                 // _sThreadMon is read here outside the lock and names whichever thread holds the
                 // gate at that moment.
                 errorMessageCallback("I can't synchronize '" + sChiamante + "', '" + _sThreadMon + "' thread block all activities!", false);                
            }
            // A true result means the caller now holds the gate and must release it with
            // semMonitoraggio(true, sChiamante).
            return entrato;
        }       
 
    }
    
}
