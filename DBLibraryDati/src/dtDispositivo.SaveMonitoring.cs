/*
 * Saves in-memory snapshots of device status rows (STATO table) and measurement rows (MON table)
 * to the database, and resets device states either in a DataSet or for a whole node.
 * SalvaMonitoraggi and SalvaMonitoraggio follow the same path: they prepare two adapters, copy one
 * device's rows into empty cloned tables, and send them in a transaction on a fresh connection per
 * attempt. After a failed attempt they retry up to 300 more times, waiting about 2 seconds on
 * SqlException. Each ends by clearing the snapshot it read, so the snapshot must be refilled
 * before the next call. ArchiviaMisure_OLD inserts filtered measurements into a log table;
 * ResettaTabellaStati and ResettaStati clear device states.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Classe per la gestione dei dispositivi
    /// </summary>
    public partial class dtDispositivo
    {
        #region "DYNAMIC CSS 3.0"
        /// <summary>
        /// Salsa per intero la tabella dei dispositivi correnti, delle misure correnti.
        /// </summary>
        /// <param name="bAllowBreak">Permette l'interruzione</param>
        /// <param name="sMsg">msg</param>
        /// <returns>0=OK; 1=ERR; 3=TABELLA VUOTA; 6=INTERROTTO;</returns>
        public int SalvaMonitoraggi(bool bAllowBreak, ref string sMsg)
        {
            sMsg = string.Empty;
            // Returns 3 before the try block, so the finally that clears the snapshot does not run
            // on this path and no connection is opened. The check needs only an empty MON table;
            // STATO may still hold rows that are then not saved.
            if (_dsLocalClone_REFRESH == null || _dsLocalClone_REFRESH.Tables[MON].Rows.Count == 0)
                { return 3; }
            // This connection is only handed to the adapter and command constructors and is closed
            // and disposed before any data moves. Every save attempt opens its own connection and
            // rebinds the adapters to it.
            PeltaDex.WTConnection oSQL = new PeltaDex.WTConnection(_sConn);
            // Both adapters are built once and reused for every device and attempt; only their
            // connection and transaction are swapped.
            PeltaDex.WTDataAdapter oCmdAdpVAR, oCmdAdpSTATE;
            int iERR = 0;
            int iUp = 0; int iDo = 0;

            try
            {
                #region INITIALIZE
                // The measurement adapter gets VAR_UPD as both its insert and its update command.
                // Rows added from item arrays and rows later re-marked Modified therefore both run
                // the same statement, with parameters bound by source column name.
                oCmdAdpVAR = new PeltaDex.WTDataAdapter(string.Empty, oSQL);
                string sCmdText = VAR_UPD;
                PeltaDex.WTCommand oCmdVAR = new PeltaDex.WTCommand(sCmdText, oSQL);
                oCmdVAR.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmdVAR.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                oCmdVAR.AddParameter("@VAL", SqlDbType.Float, 8, "VALORE");
                oCmdVAR.AddParameter("@MIN", SqlDbType.Float, 8, "VAL_MIN");
                oCmdVAR.AddParameter("@MAX", SqlDbType.Float, 8, "VAL_MAX");
                oCmdVAR.AddParameter("@OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                oCmdVAR.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                oCmdVAR.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmdVAR.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                oCmdAdpVAR.SetInsertCommand(oCmdVAR);
                oCmdAdpVAR.SetUpdateCommand(oCmdVAR);
                
                // The status adapter works the same way with STATO_UPD, taking the status date for
                // @DT from the DISP_DATASTATO column.
                oCmdAdpSTATE = new PeltaDex.WTDataAdapter(string.Empty, oSQL);
                sCmdText = STATO_UPD;
                PeltaDex.WTCommand oCmdDISP = new PeltaDex.WTCommand(sCmdText, oSQL);
                oCmdDISP.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmdDISP.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmdDISP.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                oCmdDISP.AddParameter("@DT", SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                oCmdAdpSTATE.SetInsertCommand(oCmdDISP);
                oCmdAdpSTATE.SetUpdateCommand(oCmdDISP);
                
                if (oSQL.State == System.Data.ConnectionState.Open)
                { oSQL.Close(); }
                oSQL.Dispose();
                #endregion

                #region ESEGUE
                PeltaDex.WTTransaction oCommit = null;
                // Clone copies only the schema, so these tables start empty; each attempt fills
                // them with one device's status row and its measurement rows.
                DataTable dtSTATE = _dsLocalClone_REFRESH.Tables[STATO].Clone();
                DataTable dtVAR = _dsLocalClone_REFRESH.Tables[MON].Clone();
                // One timestamp for the whole call: every device and measurement saved by this run
                // is stamped with this same value, which is later stored as _dtLASTRefresh.
                DateTime dtSave = DateTime.Now;

                try
                {

                    // Devices to save are those whose STATO is set and not '0', taken in address
                    // and description order, so that is also the save order.
                    DataView dvSTATE = new DataView(_dsLocalClone_REFRESH.Tables[STATO], "NOT ([STATO] IS NULL) AND ([STATO] <>  '0')", "INDIRIZZO_NR, DESCRI", DataViewRowState.CurrentRows);
                    bool bSet = false;
                    if (dvSTATE.Count > 0)
                    {
                        DataView dvVAR = new DataView(_dsLocalClone_REFRESH.Tables[MON], "NOT ([STATO] IS NULL) AND ([STATO] <>  '0') AND ([STATO] <>  '1')  AND ([STATO] <>  '4') AND ([STATO] <>  'ES') AND ([STATO] <>  'EM') AND ([STATO] <>  'ER') AND ([TIPO] = 'O' OR [TIPO] = 'I' OR [TIPO] = 'M')", "DATA ASC", DataViewRowState.CurrentRows);
                        // A save runs if no such measurement exists, if the earliest one is newer
                        // than the last save, or if the device count differs. Example: the last
                        // run saved 5 devices at 10:00, and now 5 devices have an earliest flagged
                        // reading at 09:59, so nothing is written and 0 is returned. With 6
                        // devices the save runs.
                        if (dvVAR.Count == 0)
                        { bSet = true; }
                        else if (Convert.ToDateTime(dvVAR[0]["DATA"]) > _dtLASTRefresh)
                        { bSet = true; }
                        else if (dvSTATE.Count != _iCountDeviceLASTRefresh)
                        { bSet = true; }
                        
                    }

                    if (bSet)
                    {
                        // The counter is rebuilt from zero and rises only after a device commits,
                        // so after an interruption or failure it holds just the devices actually
                        // saved.
                        _iCountDeviceLASTRefresh = 0;

                        foreach (DataRowView drwSTATE in dvSTATE)
                        {
                            // With bAllowBreak, the node check runs before each device. Devices
                            // already committed stay saved, and the result becomes 6 even if an
                            // earlier device had set 1.
                            if (bAllowBreak)
                            {
                                if (dtNodo.Loading_Nodes(_sConn))
                                {
                                    iERR = 6;
                                    break;
                                }
                            }

                            // The device id is placed into the filter as text. Unlike the change
                            // test, this view keeps every measurement of the device whose STATO is
                            // set and not '0', of any kind.
                            DataView dtvVAR = new DataView(_dsLocalClone_REFRESH.Tables[MON], "( [IDDISPOSITIVO] = '" + drwSTATE["IDDISPOSITIVO"].ToString() + "' ) AND NOT ([STATO] IS NULL) AND ([STATO] <>  '0')", "", DataViewRowState.CurrentRows);
                            int i = 0;
                            bool bQuit = false;
                            // Devices with measurement rows save status and measurements together;
                            // devices without any save only their status and run RESET_DETT.
                            if (dtvVAR.Count > 0)
                            {
                                // The counter i starts at 0 and the loop allows i up to 300, so
                                // one device gets at most 301 attempts before its failure is
                                // reported.
                                while (!bQuit && i <= 300)
                                {
                                    // Emptying both tables and accepting the change at the start
                                    // of each attempt keeps rows from a failed attempt from being
                                    // added a second time.
                                    dtSTATE.Clear();
                                    dtSTATE.AcceptChanges();
                                    dtVAR.Clear();
                                    dtVAR.AcceptChanges();

                                    // The save time is written into the snapshot row first, then
                                    // its values are copied as a new row. The snapshot keeps the
                                    // stamp and the copy carries it to @DT.
                                    drwSTATE.BeginEdit();
                                    drwSTATE[dtDispositivo.DISP_DATASTATO] = dtSave;
                                    drwSTATE.EndEdit();
                                    dtSTATE.Rows.Add(drwSTATE.Row.ItemArray);
                                    // Each measurement gets the same stamp in the snapshot and in
                                    // its copy.
                                    foreach (DataRowView drwVAR in dtvVAR)
                                    {
                                        drwVAR.BeginEdit();
                                        drwVAR["DATA"] = dtSave;
                                        drwVAR.EndEdit();
                                        dtVAR.Rows.Add(drwVAR.Row.ItemArray);
                                    }
                                    // Each attempt opens its own connection, so a rollback or
                                    // broken connection never carries over to the next attempt.
                                    PeltaDex.WTConnection oSQL2 = new PeltaDex.WTConnection(_sConn);
                                    try
                                    {
                                        if (oSQL2.State != System.Data.ConnectionState.Open)
                                        { oSQL2.Open(); }
                                        oCommit = oSQL2.BeginTrans();
                                        if (oCommit != null)
                                        {
                                            // Both adapters must be bound to the new connection
                                            // and the new transaction before update, or the
                                            // commands would still point at the disposed
                                            // connection or an old transaction.
                                            oCmdAdpVAR.SetConnection(oSQL2);
                                            oCmdAdpSTATE.SetConnection(oSQL2);
                                                                                        
                                            oCmdAdpVAR.SetTransaction(oCommit);
                                            oCmdAdpSTATE.SetTransaction(oCommit);

                                            // Measurements go first, then the status row, both
                                            // inside one transaction, so the commit saves both or
                                            // neither.
                                            iUp = oCmdAdpVAR.update(dtVAR);
                                            iDo = oCmdAdpSTATE.update(dtSTATE);

                                            oCommit.Commit();

                                            // After the commit, the counts returned by update are
                                            // compared with what was sent. Example: 4 measurement
                                            // rows with iUp = 3, or iDo = 0, start another round
                                            // on the same connection. That round sends every row
                                            // again in a new transaction and repeats until all
                                            // counts match.
                                            while (iUp < dtVAR.Rows.Count || iDo < 1)
                                            {
                                                oCommit = oSQL2.BeginTrans();
                                                oCmdAdpVAR.SetTransaction(oCommit);
                                                oCmdAdpSTATE.SetTransaction(oCommit);
                                                // Waiting on a fresh, never-signalled event simply
                                                // pauses the thread for the timeout of 2 seconds and
                                                // 10 milliseconds.
                                                System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                                System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                                autoTimeout.WaitOne(oTimeout, false);
                                                autoTimeout.Close();
                                                // Rows the previous update left Unchanged would be
                                                // skipped, so they are marked Modified to be sent
                                                // again through the same statement.
                                                if (dtSTATE.Rows[0].RowState == DataRowState.Unchanged)
                                                { dtSTATE.Rows[0].SetModified(); }
                                                for (int r = 0; r < dtVAR.Rows.Count; r++)
                                                {
                                                    if (dtVAR.Rows[r].RowState == DataRowState.Unchanged)
                                                    { dtVAR.Rows[r].SetModified(); }
                                                }
                                                iUp = oCmdAdpVAR.update(dtVAR);
                                                iDo = oCmdAdpSTATE.update(dtSTATE);
                                                oCommit.Commit();
                                            }
                                            sMsg = string.Empty;
                                            // The counter and the last-save date are updated only
                                            // after a commit, so the next change test compares
                                            // against devices that truly reached the database.
                                            _iCountDeviceLASTRefresh++;
                                            _dtLASTRefresh = dtSave;
                                            bQuit = true;
                                        }
                                        else
                                        {
                                            // This branch has no pause, so 301 quick attempts end
                                            // in error 1 with the message set.
                                            if (oCommit != null) { oCommit.Rollback(); }

                                            if (i < 300)
                                            {
                                                i++;
                                            }
                                            else
                                            {
                                                i++;
                                                iERR = 1;
                                                sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                            }
                                        }
                                    }
                                    catch (SqlException err1)
                                    {
                                        // On a SqlException the transaction is rolled back and the
                                        // thread waits about 2 seconds before retrying. Example:
                                        // 300 waits of 2.01 s hold one device for about 603
                                        // seconds before the final attempt.
                                        if (oCommit != null) { oCommit.Rollback(); }

                                        if (i < 300)
                                        {
                                            System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                            System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                            autoTimeout.WaitOne(oTimeout, false);
                                            autoTimeout.Close();
                                            i++;
                                        }
                                        else
                                        {
                                            // Only the final attempt, with i at 300, records the
                                            // failure. i becomes 301, the while loop ends, and the
                                            // next device is tried.
                                            sMsg = "SqlException: " + err1.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (System.Data.DBConcurrencyException err2)
                                    {
                                        // A DBConcurrencyException is retried at once with no
                                        // pause.
                                        if (oCommit != null) { oCommit.Rollback(); }

                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "DBConcurrencyException: " + err2.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (Exception err3)
                                    {
                                        // Any other exception is also retried at once; its message
                                        // is reported with tag 1 after the last attempt.
                                        if (oCommit != null) { oCommit.Rollback(); }
                                        
                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "SalvaMonitoraggi Exception: 1: " + err3.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    finally
                                    {
                                        // The transaction and connection are disposed after every
                                        // attempt, whether it committed or not. The next attempt
                                        // starts from a new connection.
                                        if (oCommit != null) oCommit.Dispose();
                                        oCommit = null;
                                        if (oSQL2.State == System.Data.ConnectionState.Open)
                                        {
                                            oSQL2.Close();
                                        }
                                        oSQL2.Dispose();
                                        oSQL2 = null;
                                    }
                                }
                            }                            
                            else if (!bQuit && i <= 300)
                            {
                                // Status-only path: the same 301-attempt rule applies, but only
                                // the status table is rebuilt and sent.
                                while (!bQuit && i <= 300)
                                {
                                    dtSTATE.Clear();
                                    dtSTATE.AcceptChanges();
                                    // The device row is stamped and copied just as in the branch
                                    // above, so the status date matches the other devices of this
                                    // call.
                                    drwSTATE.BeginEdit();
                                    drwSTATE[dtDispositivo.DISP_DATASTATO] = dtSave;
                                    drwSTATE.EndEdit();
                                    dtSTATE.Rows.Add(drwSTATE.Row.ItemArray);
                                    PeltaDex.WTConnection oSQL2 = new PeltaDex.WTConnection(_sConn);
                                    try
                                    {
                                        if (oSQL2.State != System.Data.ConnectionState.Open)
                                        { oSQL2.Open(); }
                                        oCommit = oSQL2.BeginTrans();
                                        if (oCommit != null)
                                        {
                                            oCmdAdpSTATE.SetConnection(oSQL2);
                                            oCmdAdpSTATE.SetTransaction(oCommit);
                                            iDo = oCmdAdpSTATE.update(dtSTATE);
                                            
                                            // RESET_DETT runs on the same connection and
                                            // transaction as the status update, with the device id
                                            // passed as its value. The status row and the reset
                                            // commit or roll back together.
                                            PeltaDex.WTCommand oDel = new PeltaDex.WTCommand(RESET_DETT, oSQL2, oCommit);
                                            oDel.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, drwSTATE["IDDISPOSITIVO"]);
                                            oDel.ExecuteNonQuery();

                                            oCommit.Commit();
                                            sMsg = string.Empty;
                                            // As in the branch above, the counter and date move
                                            // only after this device commits.
                                            _iCountDeviceLASTRefresh++;
                                            _dtLASTRefresh = dtSave;
                                            bQuit = true;
                                        }
                                        else
                                        {
                                            // This path has no pause before the next attempt, and
                                            // an error is reported after 301 attempts.
                                            if (oCommit != null) { oCommit.Rollback(); }                                            
                                            if (i < 300)
                                            {
                                                i++;
                                            }
                                            else
                                            {
                                                i++;
                                                iERR = 1;
                                                sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                            }
                                        }

                                    }
                                    catch (SqlException err1)
                                    {
                                        // A SqlException here also pauses about 2 seconds before
                                        // the status and reset are attempted again.
                                        if (oCommit != null) { oCommit.Rollback(); }
                                        
                                        if (i < 300)
                                        {
                                            System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                            System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                            autoTimeout.WaitOne(oTimeout, false);
                                            autoTimeout.Close();
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "SqlException: " + err1.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (System.Data.DBConcurrencyException err2)
                                    {
                                        // A DBConcurrencyException is retried at once with no
                                        // pause.
                                        if (oCommit != null) { oCommit.Rollback(); }
                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "DBConcurrencyException: " + err2.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (Exception err3)
                                    {
                                        // Other exceptions are retried at once; tag 2 in the final
                                        // message marks this status-only path.
                                        if (oCommit != null) { oCommit.Rollback(); }
                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "SalvaMonitoraggi Exception: 2: " + err3.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    finally
                                    {
                                        // Each attempt's transaction and connection are released
                                        // here, as in the branch above.
                                        if (oCommit != null) oCommit.Dispose();
                                        oCommit = null;
                                        if (oSQL2.State == System.Data.ConnectionState.Open)
                                        {
                                            oSQL2.Close();
                                        }
                                        oSQL2.Dispose();
                                        oSQL2 = null;
                                    }
                                }
                            }
                            
                        }

                    }
                        

                }
                catch (Exception ex)
                {
                    // This catch handles errors outside the per-attempt blocks, such as a bad
                    // filter expression, the node check throwing, or the comparison of the first
                    // DATA value. Later devices are then skipped.
                    sMsg = "SalvaMonitoraggi Exception: 3: " + ex.Message;
                    if (oCommit != null) { oCommit.Rollback(); }
                    iERR = 1;
                }
                #endregion
            }
            catch (Exception err4)
            {
                // This outermost catch reports errors raised while building the adapters and
                // commands, with tag 4.
                sMsg = "SalvaMonitoraggi Exception: 4: " + err4.Message;
                iERR = 1;
            }
            finally
            {
                if (oSQL != null)
                {
                    oSQL.Close();
                    oSQL.Dispose();
                    oSQL = null;
                }
                // The snapshot is always emptied, after success, failure or interruption. The next
                // call returns 3 until the snapshot is filled again, and unsaved readings are not
                // kept for a retry.
                _dsLocalClone_REFRESH.Clear();
            }
            // 0 means every device committed or nothing had changed; 1 means at least one device
            // failed; 6 means the node check stopped the run.
            return iERR;
        }

        /// <summary>
        /// Salva lo stato e le misure correnti di un singolo dispositivo.
        /// </summary>
        /// <param name="iddispositivo">Dispositivo da salvare</param>
        /// <param name="sMsg">msg</param>
        /// <returns>0=OK; 1=ERR; 3=TABELLA VUOTA;</returns>
        public int SalvaMonitoraggio(Guid iddispositivo, ref string sMsg)
        {
            sMsg = string.Empty;
            // Reads only the single-device snapshot, so it never clears or changes the snapshot
            // SalvaMonitoraggi uses. An empty MON table gives 3 and leaves the snapshot as it is.
            if (_dsLocalClone_SINGLEREFRESH == null || _dsLocalClone_SINGLEREFRESH.Tables[MON].Rows.Count == 0)
            { return 3; }
            // As in SalvaMonitoraggi, this connection only serves construction and is closed
            // before any transaction.
            PeltaDex.WTConnection oSQL = new PeltaDex.WTConnection(_sConn);
            PeltaDex.WTDataAdapter oCmdAdpVAR, oCmdAdpSTATE;
            int iERR = 0;
            int iUp = 0; int iDo = 0;

            try
            {
                #region INITIALIZE
                // The same two adapter setups as SalvaMonitoraggi: VAR_UPD and STATO_UPD each
                // serve as both insert and update command.
                oCmdAdpVAR = new PeltaDex.WTDataAdapter(string.Empty, oSQL);
                string sCmdText = VAR_UPD;
                PeltaDex.WTCommand oCmdVAR = new PeltaDex.WTCommand(sCmdText, oSQL);
                oCmdVAR.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmdVAR.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                oCmdVAR.AddParameter("@VAL", SqlDbType.Float, 8, "VALORE");
                oCmdVAR.AddParameter("@MIN", SqlDbType.Float, 8, "VAL_MIN");
                oCmdVAR.AddParameter("@MAX", SqlDbType.Float, 8, "VAL_MAX");
                oCmdVAR.AddParameter("@OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");                
                oCmdVAR.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                oCmdVAR.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmdVAR.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                oCmdAdpVAR.SetInsertCommand(oCmdVAR);
                oCmdAdpVAR.SetUpdateCommand(oCmdVAR);

                oCmdAdpSTATE = new PeltaDex.WTDataAdapter(string.Empty, oSQL);
                sCmdText = STATO_UPD;
                PeltaDex.WTCommand oCmdDISP = new PeltaDex.WTCommand(sCmdText, oSQL);
                oCmdDISP.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmdDISP.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmdDISP.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                oCmdDISP.AddParameter("@DT", SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                oCmdAdpSTATE.SetInsertCommand(oCmdDISP);
                oCmdAdpSTATE.SetUpdateCommand(oCmdDISP);

                if (oSQL.State == System.Data.ConnectionState.Open)
                { oSQL.Close(); }
                oSQL.Dispose();
                #endregion

                #region ESEGUE
                PeltaDex.WTTransaction oCommit = null;
                // Empty clones that carry this device's rows during each attempt.
                DataTable dtSTATE = _dsLocalClone_SINGLEREFRESH.Tables[STATO].Clone();
                DataTable dtVAR = _dsLocalClone_SINGLEREFRESH.Tables[MON].Clone();
                DateTime dtSave = DateTime.Now;
                
                try
                {
                    
                    // No change test here: the device is saved whenever it exists in the snapshot,
                    // whatever its STATO value. _iCountDeviceLASTRefresh and _dtLASTRefresh are
                    // left untouched.
                    DataView dvSTATE = new DataView(_dsLocalClone_SINGLEREFRESH.Tables[STATO], "[IDDISPOSITIVO] = '" + iddispositivo.ToString() + "'", "INDIRIZZO_NR, DESCRI", DataViewRowState.CurrentRows);
                    if (dvSTATE.Count > 0)
                    {
                        foreach (DataRowView drwSTATE in dvSTATE)
                        {
                            // Measurements are limited to this device with STATO set and not '0'.
                            DataView dtvVAR = new DataView(_dsLocalClone_SINGLEREFRESH.Tables[MON], "( [IDDISPOSITIVO] = '" + drwSTATE["IDDISPOSITIVO"].ToString() + "' ) AND NOT ([STATO] IS NULL) AND ([STATO] <>  '0')", "", DataViewRowState.CurrentRows);
                            int i = 0;
                            bool bQuit = false;
                            // If the device has no such measurement, nothing is written for it and
                            // the method returns 0.
                            if (dtvVAR.Count > 0)
                            {
                                // Same rule as SalvaMonitoraggi: up to 301 attempts, each with
                                // fresh tables and a fresh connection.
                                while (!bQuit && i <= 300)
                                {
                                    dtSTATE.Clear();
                                    dtSTATE.AcceptChanges();
                                    dtVAR.Clear();
                                    dtVAR.AcceptChanges();

                                    // The device row and its measurements get the one save time of
                                    // this call before being copied.
                                    drwSTATE.BeginEdit();
                                    drwSTATE[dtDispositivo.DISP_DATASTATO] = dtSave;
                                    drwSTATE.EndEdit();
                                    dtSTATE.Rows.Add(drwSTATE.Row.ItemArray);
                                    foreach (DataRowView drwVAR in dtvVAR)
                                    {
                                        drwVAR.BeginEdit();
                                        drwVAR["DATA"] = dtSave;
                                        drwVAR.EndEdit();
                                        dtVAR.Rows.Add(drwVAR.Row.ItemArray);
                                    }
                                    PeltaDex.WTConnection oSQL2 = new PeltaDex.WTConnection(_sConn);
                                    try
                                    {
                                        if (oSQL2.State != System.Data.ConnectionState.Open)
                                        { oSQL2.Open(); }
                                        oCommit = oSQL2.BeginTrans();
                                        if (oCommit != null)
                                        {
                                            // Both adapters are rebound to this attempt's
                                            // connection and transaction before sending.
                                            oCmdAdpVAR.SetConnection(oSQL2);
                                            oCmdAdpSTATE.SetConnection(oSQL2);

                                            oCmdAdpVAR.SetTransaction(oCommit);
                                            oCmdAdpSTATE.SetTransaction(oCommit);

                                            iUp = oCmdAdpVAR.update(dtVAR);
                                            iDo = oCmdAdpSTATE.update(dtSTATE);

                                            oCommit.Commit();

                                            // Same follow-up as SalvaMonitoraggi: while the
                                            // returned counts are short, it waits about 2 seconds,
                                            // re-marks rows as Modified and sends them again in a
                                            // new transaction.
                                            while (iUp < dtVAR.Rows.Count || iDo < 1)
                                            {
                                                oCommit = oSQL2.BeginTrans();
                                                oCmdAdpVAR.SetTransaction(oCommit);
                                                oCmdAdpSTATE.SetTransaction(oCommit);
                                                System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                                System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                                autoTimeout.WaitOne(oTimeout, false);
                                                autoTimeout.Close();
                                                if (dtSTATE.Rows[0].RowState == DataRowState.Unchanged)
                                                { dtSTATE.Rows[0].SetModified(); }
                                                for (int r = 0; r < dtVAR.Rows.Count; r++)
                                                {
                                                    if (dtVAR.Rows[r].RowState == DataRowState.Unchanged)
                                                    { dtVAR.Rows[r].SetModified(); }
                                                }
                                                iUp = oCmdAdpVAR.update(dtVAR);
                                                iDo = oCmdAdpSTATE.update(dtSTATE);
                                                oCommit.Commit();
                                            }
                                            sMsg = string.Empty;
                                            bQuit = true;
                                        }
                                        else
                                        {
                                            if (oCommit != null) { oCommit.Rollback(); }

                                            if (i < 300)
                                            {
                                                i++;
                                            }
                                            else
                                            {
                                                i++;
                                                iERR = 1;
                                                sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                            }
                                        }
                                    }
                                    catch (SqlException err1)
                                    {
                                        // A SqlException pauses about 2 seconds before the next
                                        // attempt; the final attempt records the message.
                                        if (oCommit != null) { oCommit.Rollback(); }

                                        if (i < 300)
                                        {
                                            System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                            System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                            autoTimeout.WaitOne(oTimeout, false);
                                            autoTimeout.Close();
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "SqlException: " + err1.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (System.Data.DBConcurrencyException err2)
                                    {
                                        // A DBConcurrencyException is retried at once with no
                                        // pause.
                                        if (oCommit != null) { oCommit.Rollback(); }

                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "DBConcurrencyException: " + err2.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    catch (Exception err3)
                                    {
                                        // Other exceptions are retried at once and reported with
                                        // tag 1 after the last attempt.
                                        if (oCommit != null) { oCommit.Rollback(); }

                                        if (i < 300)
                                        {
                                            i++;
                                        }
                                        else
                                        {
                                            sMsg = "SalvaMonitoraggi Exception: 1: " + err3.Message;
                                            i++;
                                            iERR = 1;
                                        }
                                    }
                                    finally
                                    {
                                        if (oCommit != null) oCommit.sql.Dispose();
                                        oCommit = null;
                                        if (oSQL2.State == System.Data.ConnectionState.Open)
                                        {
                                            oSQL2.Close();
                                        }
                                        oSQL2.Dispose();
                                        oSQL2 = null;
                                    }
                                }
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Errors outside the attempt blocks end the method with 1 and tag 3.
                    sMsg = "SalvaMonitoraggi Exception: 3: " + ex.Message;
                    if (oCommit != null) { oCommit.Rollback(); }
                    iERR = 1;
                }
                #endregion
            }
            catch (Exception err4)
            {
                sMsg = "SalvaMonitoraggi Exception: 4: " + err4.Message;
                iERR = 1;
            }
            finally
            {
                if (oSQL != null)
                {
                    oSQL.Close();
                    oSQL.Dispose();
                    oSQL = null;
                }
                // The single-device snapshot is emptied on every path that reaches the try, so
                // each call needs a freshly filled snapshot.
                _dsLocalClone_SINGLEREFRESH.Clear();
            }
            return iERR;
        }

        /// <summary>
        /// Salva i log di tutte le misure eseguite.
        /// </summary>
        /// <param name="bRes">Indica se devono essere resettate le misure</param>
        /// <param name="sMsg">Messaggio di errore</param>
        /// <param name="dtSave">Indica la data del salvataggio</param>
        /// <returns>0:Ok 1:ERR</returns>
        public int ArchiviaMisure_OLD(Guid IDDisp, string sTipo, bool bRes, DateTime dtSave, out string sMsg)
        {
            // Writes the chosen readings into the log table with the given dtSave as their date,
            // optionally blanking their dates in the log snapshot. IDDisp set to Guid.Empty means
            // all devices.
            int iERR = 0;
            PeltaDex.WTConnection oSQL = new PeltaDex.WTConnection(_sConn);
            // The counter i limits SqlException retries to 301 attempts, as in the save methods.
            int i = 0;
            bool bExit = false;
            sMsg = String.Empty;
            try
            {
                //apre la connessione se è chiusa.
                if (oSQL.State != System.Data.ConnectionState.Open)
                { oSQL.Open(); }

                // A schema built by hand for the log rows; its column names match the source
                // columns of the LOG_INS parameters below.
                DataTable dttMisure = new DataTable();
                dttMisure.Columns.Add("IDDISPOSITIVO", typeof(System.Guid));
                dttMisure.Columns.Add("IDDESCRI", typeof(System.Guid));
                dttMisure.Columns.Add("VAL_MAX", typeof(float));
                dttMisure.Columns.Add("VAL_MIN", typeof(float));
                dttMisure.Columns.Add("VAL_OFFSET", typeof(float));
                dttMisure.Columns.Add("VALORE", typeof(float));
                dttMisure.Columns.Add("DATA", typeof(DateTime));
                dttMisure.Columns.Add("STATO", typeof(string));

                // Only an insert command is set, so only rows added to dttMisure are written to
                // the log.
                PeltaDex.WTDataAdapter oCmdAdp = new PeltaDex.WTDataAdapter(String.Empty, oSQL);
                PeltaDex.WTCommand oLog = new PeltaDex.WTCommand(LOG_INS, oSQL);
                oLog.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oLog.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                oLog.AddParameter("@VAL_MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
                oLog.AddParameter("@VAL_MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
                oLog.AddParameter("@VAL_OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
                oLog.AddParameter("@VALORE", System.Data.SqlDbType.Float, 8, "VALORE");
                oLog.AddParameter("@DATA", System.Data.SqlDbType.DateTime, 8, "DATA");
                oLog.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                oCmdAdp.SetInsertCommand(oLog);

                // Each pass rebuilds the rows from the snapshot, so a retry sends the full current
                // set again.
                while (!bExit && i <= 300)
                {
                    // Rows from a failed pass are cleared first, so they are not inserted twice.
                    if (dttMisure.Rows.Count > 0)
                    {
                        dttMisure.Rows.Clear();
                        dttMisure.AcceptChanges();
                    }

                    // A reading is logged when SALVA_LOG is 'S' and its STATO is set and not 0, 1,
                    // 4, EM or ER. Unlike the change test in SalvaMonitoraggi, ES is not excluded
                    // here.
                    string str1 = "(STATO <> '1' AND STATO <> '0' AND STATO <> 'EM' AND STATO <> 'ER' AND STATO <> '4' AND NOT STATO IS NULL) AND SALVA_LOG = 'S' ";

                    string strId;
                    // With a device id the filter gains an equality clause on IDDISPOSITIVO; with
                    // Guid.Empty it adds nothing and every device qualifies.
                    strId = IDDisp != Guid.Empty ? "AND IDDISPOSITIVO = '" + IDDisp.ToString() + "'" : string.Empty;
                    
                    string strFilter = str1 + strId;
                    string strSort = string.Empty;

                    // The view reads _dsLocalClone_LOG, not the refresh snapshots, and this method
                    // never clears it.
                    DataView dv1 = new DataView(_dsLocalClone_LOG.Tables[MON], strFilter, strSort, DataViewRowState.CurrentRows);

                    for (int k = 0; k < dv1.Count; k++)
                    {
                        DataRow rw = dttMisure.NewRow();
                        rw["IDDISPOSITIVO"] = dv1[k]["IDDISPOSITIVO"];
                        rw["IDDESCRI"] = dv1[k]["IDDESCRI"];
                        rw["VAL_MAX"] = dv1[k]["VAL_MAX"];
                        rw["VAL_MIN"] = dv1[k]["VAL_MIN"];
                        rw["VAL_OFFSET"] = dv1[k]["VAL_OFFSET"];
                        // A missing value is logged as 0, so the log never holds a null reading;
                        // limits and offset are copied as they are.
                        rw["VALORE"] = dv1[k]["VALORE"] == System.DBNull.Value ? 0 : dv1[k]["VALORE"]; 
                        // Every log row gets the caller's dtSave, not the reading's own date.
                        rw["DATA"] = dtSave;
                        dttMisure.Rows.Add(rw);
                        // With bRes the reading's date in the snapshot is set to null. The filter
                        // does not use DATA, so a retry picks up the same rows again.
                        if (bRes)
                        {
                            dv1[k]["DATA"] = DBNull.Value;
                        }
                    }                    

                    // The finally below sets oSQL to null after every attempt, so each later pass
                    // creates and opens a new connection here.
                    if (oSQL == null)
                    {
                        oSQL = new PeltaDex.WTConnection(_sConn);
                    }

                    //apre la connessione se è chiusa.
                    if (oSQL.State != System.Data.ConnectionState.Open)
                    { oSQL.Open(); }

                    // All log rows of one pass are inserted in a single transaction, so they
                    // commit together or not at all.
                    PeltaDex.WTTransaction oCommit = oSQL.BeginTrans();
                    if (oCommit != null)
                    {
                        try
                        {
                            oCmdAdp.SetConnection(oSQL);
                            oCmdAdp.SetTransaction(oCommit);
                            oCmdAdp.update(dttMisure);
                            oCommit.Commit();
                            bExit = true;
                            sMsg = string.Empty;
                        }
                        catch (SqlException err1)
                        {
                            if (oCommit != null) { oCommit.Rollback(); }
                            
                            // On a SqlException it rolls back, waits about 2 seconds and tries
                            // again. Error 1 is reported only when the final attempt also fails.
                            if (i < 300)
                            {
                                System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                                autoTimeout.WaitOne(oTimeout, false);
                                autoTimeout.Close();
                                i++;
                            }
                            else
                            {
                                sMsg = "SqlException: " + err1.Message;
                                i++;
                                iERR = 1;

                            }
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions roll back, set error 1 with the raw message and end
                            // the loop.
                            oCommit.Rollback();
                            iERR = 1;
                            sMsg = ex.Message;
                            break;
                        }
                        finally
                        {
                            // The transaction and connection are disposed after every pass; this
                            // is why oSQL is recreated at the top of the loop.
                            oCommit.Dispose();
                            oCommit = null;
                            if (oSQL.State == System.Data.ConnectionState.Open)
                            {
                                oSQL.Close();
                            }
                            oSQL.Dispose();
                            oSQL = null;
                        }
                    }
                    else
                    { iERR = 1; sMsg = "ERRORE ArchiviaMisure: la transazione non è stata aperta!"; break; }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the transaction block, such as a failed first connection or a bad
                // filter, are reported with this prefix.
                iERR = 1;
                sMsg = "ERRORE ArchiviaMisure: " + ex.Message;
            }
            finally
            {
                // Releases a connection still held when an exception skipped the per-pass cleanup.
                if (oSQL != null)
                {
                    oSQL.Close();
                    oSQL.Dispose();
                    oSQL = null;
                }                
            }
            return iERR;
        }

        /// <summary>
        /// Resetta la tabella di stato riportandola all'inzio
        /// </summary>
        public void ResettaTabellaStati()
        {
            // Works only on the in-memory _ds table and writes nothing to the database. Without
            // _ds or a STATO table it does nothing.
            if (_ds != null && _ds.Tables.Contains(STATO))
            {
                // Empty filter and sort, so the view covers every current status row.
                DataView dv1 = new DataView(_ds.Tables[STATO], string.Empty, string.Empty, DataViewRowState.CurrentRows);
               
                if (dv1 != null)
                {                    
                    for (int i = 0; i < dv1.Count; i++)
                    {
                        // Each row gets STATO and the status date set to null and TIMER set to 0
                        // inside one edit. In _ds these rows become Modified.
                        dv1[i].BeginEdit();
                        dv1[i]["STATO"] = System.DBNull.Value;
                        dv1[i][dtDispositivo.DISP_DATASTATO] = System.DBNull.Value;
                        dv1[i]["TIMER"] = 0;
                        dv1[i].EndEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Resetta lo stato dei dispositivi nel nodo riportandolo all'inzio
        /// </summary>
        /// <param name="IDNODO">Nodo da resettare</param>
        public void ResettaStati(Guid IDNODO)
        {
            // Clears state for every device of one node in the database table. It never reports
            // failure to the caller, even after the last retry.
            PeltaDex.WTTransaction oSQLTrans = null;
            int i = 0;
            bool bExit = false;
            // Up to 301 attempts, with i from 0 to 300. Every failure type waits about 2 seconds,
            // so giving up takes about 603 seconds.
            while (!bExit && i <= 300)
            {
                // A new connection per attempt; a transaction that failed never carries over.
                PeltaDex.WTConnection oSQL = new PeltaDex.WTConnection(_sConn);
                
                if (oSQL.State != System.Data.ConnectionState.Open)
                { oSQL.Open(); }

                // The update runs inside its own transaction, so either every device of the node
                // is reset or none is.
                oSQLTrans = oSQL.BeginTrans();
                try
                {
                    // STATO is set to an empty string, not to null as in the in-memory reset. An
                    // empty string still passes the save filters here, which keep rows whose STATO
                    // is not null and not '0'.
                    string sql = "UPDATE DISPOSITIVI_CORRENTI SET STATO = '', TIMER = 0 WHERE IDNODO=@IDNODO";
                    // The node id is passed as a parameter, not placed into the SQL text.
                    PeltaDex.WTCommand oCmdResetState = new PeltaDex.WTCommand(sql, oSQL, oSQLTrans);                   
                    oCmdResetState.AddParameter("@IDNODO", System.Data.SqlDbType.UniqueIdentifier, 16, IDNODO);
                    oCmdResetState.ExecuteNonQuery();

                    // bExit is set only after the commit, so any exception before it leads to
                    // another attempt.
                    oSQLTrans.Commit();
                    bExit = true;
                }
                catch (SqlException)
                {
                    // On a SqlException it rolls back and pauses before the next attempt. The
                    // final failure only raises i past 300, which ends the loop silently.
                    if (oSQLTrans != null) { oSQLTrans.Rollback(); }                    

                    if (i < 300)
                    {
                        System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                        System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                        autoTimeout.WaitOne(oTimeout, false);
                        autoTimeout.Close();
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
                catch (System.Data.DBConcurrencyException)
                {
                    // Unlike the save methods, a DBConcurrencyException here also waits about 2
                    // seconds before the next attempt.
                    if (oSQLTrans != null) { oSQLTrans.Rollback(); }
                    if (i < 300)
                    {
                        System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                        System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                        autoTimeout.WaitOne(oTimeout, false);
                        autoTimeout.Close();
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
                catch (Exception)
                {
                    // Any other exception follows the same rollback and pause rule.
                    if (oSQLTrans != null) { oSQLTrans.Rollback(); }

                    if (i < 300)
                    {
                        System.Threading.AutoResetEvent autoTimeout = new System.Threading.AutoResetEvent(false);
                        System.TimeSpan oTimeout = new TimeSpan(0, 0, 0, 2, 10);
                        autoTimeout.WaitOne(oTimeout, false);
                        autoTimeout.Close();
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
                finally
                {
                    // The transaction and connection are released after every attempt; the next
                    // pass builds new ones.
                    oSQLTrans.Dispose();
                    oSQLTrans = null;
                    if (oSQL.State == System.Data.ConnectionState.Open)
                    {
                        oSQL.Close();
                    }
                    oSQL.Dispose();
                    oSQL = null;
                }
            }
        }
        #endregion
    }
}
