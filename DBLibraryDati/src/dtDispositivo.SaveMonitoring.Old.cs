/*
 * Writes dtDispositivo's in-memory device states and monitoring rows to the database, archives
 * measurement rows to a log table, and resets device states either in memory or in the database.
 * SalvaMonitoraggi and SalvaMonitoraggio share one pattern: they bind two adapters to the VAR_UPD
 * and STATO_UPD statements, copy one device's state row and its monitoring rows into schema clones
 * of the STATO and MON tables, and push them in a single transaction on a fresh connection,
 * retrying on failure. Each of those two methods consumes its own snapshot dataset and clears it
 * on exit, so the caller must refill the snapshot before calling again. SalvaMonitoraggi also
 * keeps _iCountDeviceLASTRefresh and _dtLASTRefresh between calls to decide whether a save is due.
 * Failed attempts are counted in iCount, a loop gives up once iCount passes 300, and SQL errors
 * are followed by a pause of 2 s plus 10 ms.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using System.Threading;

namespace DBLibrary
{
    namespace Dati
    {
        public partial class dtDispositivo
        {
            /// <summary>
            /// Saves every device with a non-zero state from _dsLocalClone_REFRESH, one transaction
            /// per device. Returns 3 when there is no snapshot or it has no MON rows, and 0 when
            /// all saves succeed or none is due. Returns 1 once a device exhausts its retries or an
            /// outer handler catches an exception, and 6 when the loop stops because
            /// dtNodo.Loading_Nodes reports true. sMsg holds the last error text set.
            /// </summary>
            public int SalvaMonitoraggi(bool bAllowBreak, out string sMsg)
            {
                sMsg = string.Empty;
                // Both early returns happen before the outer finally, so the snapshot is left as
                // it is.
                if (_dsLocalClone_REFRESH == null)
                    return 3;
                // The finally below clears the snapshot, so a second call made without a refill
                // ends here with 3.
                if(_dsLocalClone_REFRESH.Tables[MON].Rows.Count == 0)
                    return 3;
                // This connection only serves to build the adapter commands and is disposed before
                // any save. Each attempt opens its own connection and rebinds the adapters with
                // SetConnection.
                WTConnection conn = new WTConnection(_sConn);
                WTDataAdapter myAdapter, myAdapterStato;
                int iRetVal = 0;
                int iCount = 0, iNoBreak = 0, iNoBreakStato = 0;
                // Milliseconds added to the 2-second pause between retries, giving a pause of
                // 2.010 s.
                int iTimeToWait = 10;
                try
                {
                    // myAdapter writes MON rows. The same command is set as both insert and update
                    // command, so rows added to the clone and rows re-marked Modified both run
                    // VAR_UPD.
                    myAdapter = new WTDataAdapter(string.Empty, conn);
                    string sSQL = VAR_UPD;
                    WTCommand curcommand0 = new WTCommand(sSQL, conn);
                    // Each parameter is bound to a source column name, so its value comes from the
                    // row being written.
                    curcommand0.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    curcommand0.AddParameter("@IDVAR", System.Data.SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);
                    curcommand0.AddParameter("@VAL", System.Data.SqlDbType.Float, 8, "VALORE");
                    curcommand0.AddParameter("@MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
                    curcommand0.AddParameter("@MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
                    curcommand0.AddParameter("@OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
                    curcommand0.AddParameter("@DT", System.Data.SqlDbType.DateTime, 8, "DATA");
                    curcommand0.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                    curcommand0.AddParameter("@TIMER", System.Data.SqlDbType.Int, 4, "TIMER");
                    myAdapter.SetInsertCommand(curcommand0);
                    myAdapter.SetUpdateCommand(curcommand0);

                    // myAdapterStato writes the device's single STATO row. Its @DT value comes
                    // from the DISP_DATASTATO column, which the loop stamps with dtSave.
                    myAdapterStato = new WTDataAdapter(string.Empty, conn);
                    sSQL = STATO_UPD;
                    WTCommand curcommand1 = new WTCommand(sSQL, conn);
                    curcommand1.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    curcommand1.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                    curcommand1.AddParameter("@TIMER", System.Data.SqlDbType.Int, 4, "TIMER");
                    curcommand1.AddParameter("@DT", System.Data.SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                    myAdapterStato.SetInsertCommand(curcommand1);
                    myAdapterStato.SetUpdateCommand(curcommand1);

                    // The adapters keep their commands after this connection goes away; they must
                    // be rebound to a live connection before update is called.
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();

                    // Declared outside the device loop so that handler 3 can roll back a
                    // transaction still held when an exception escapes.
                    WTTransaction curTrans = null;
                    // Clone copies schema only. These tables are emptied and refilled on each
                    // attempt with one device's rows, so a transaction never carries more than one
                    // device.
                    System.Data.DataTable tableStato = _dsLocalClone_REFRESH.Tables[STATO].Clone();
                    System.Data.DataTable tableMon = _dsLocalClone_REFRESH.Tables[MON].Clone();
                    // One timestamp for the whole call. It is written into DISP_DATASTATO and DATA
                    // of every saved row, on every retry, and is stored as _dtLASTRefresh.
                    DateTime dtSave = DateTime.Now;
                    try
                    {
                        // Devices whose state is neither null nor '0'. The sort order here is also
                        // the order in which devices are saved.
                        System.Data.DataView viewStato = new System.Data.DataView(_dsLocalClone_REFRESH.Tables[STATO],
                            "NOT ([STATO] IS NULL) AND ([STATO] <>  '0')",
                            "INDIRIZZO_NR, DESCRI", System.Data.DataViewRowState.CurrentRows);
                        // Nothing is saved unless this becomes true. When viewStato is empty it
                        // stays false, and the method returns 0 without writing anything.
                        bool bStopPopUp = false;
                        if (viewStato.Count > 0)
                        {
                            System.Data.DataView view = new System.Data.DataView(_dsLocalClone_REFRESH.Tables[MON],
                                "NOT ([STATO] IS NULL) AND ([STATO] <>  '0') " +
                                "AND ([STATO] <>  '1')  " +
                                "AND ([STATO] <>  '4') " +
                                "AND ([STATO] <>  'ES') AND ([STATO] <>  'EM') AND ([STATO] <>  'ER') " +
                                "AND ([TIPO] = 'O' OR [TIPO] = 'I' OR [TIPO] = 'M')",
                                "DATA ASC", System.Data.DataViewRowState.CurrentRows);
                            // A save is due if no such MON row exists, if the earliest one is
                            // newer than the last save, or if the device count changed. Example:
                            // the last save stored 5 devices at 10:00, and now 5 devices are
                            // listed with the earliest DATA at 09:58, so none of the tests holds
                            // and nothing is saved. A sixth device, or an earliest DATA of 10:01,
                            // triggers the save.
                            if (view.Count == 0)
                                bStopPopUp = true;
                            else if (Convert.ToDateTime(view[0]["DATA"]) > _dtLASTRefresh)
                                bStopPopUp = true;
                            else if (viewStato.Count != _iCountDeviceLASTRefresh)
                                bStopPopUp = true;
                        }
                        if (bStopPopUp)
                        {

                        // Rebuilt by one per successfully saved device, so after the loop it
                        // equals the number of devices saved. The next call compares it with
                        // viewStato.Count.
                        _iCountDeviceLASTRefresh = 0;
                        foreach (System.Data.DataRowView viewRow in viewStato)
                        {
                            // Checked before each device. Devices already committed stay saved,
                            // the rest are skipped, and 6 replaces any earlier return code.
                            if (bAllowBreak)
                            {
                                if (dtNodo.Loading_Nodes(_sConn))
                                {
                                    iRetVal = 6;
                                    break;
                                }
                            }
                            // This device's MON rows with a non-zero state decide the branch. With
                            // rows, both adapters run; with none, only the state row is written
                            // and RESET_DETT runs for the device.
                            System.Data.DataView view = new System.Data.DataView(_dsLocalClone_REFRESH.Tables[MON],
                                "( [IDDISPOSITIVO] = '" + viewRow["IDDISPOSITIVO"].ToString() + "' ) " +
                                "AND NOT ([STATO] IS NULL) AND ([STATO] <>  '0')",
                                "", System.Data.DataViewRowState.CurrentRows);
                            // Reset for each device, so every device gets its own 301 attempts.
                            iCount = 0;
                            bool result = false;
                            if (view.Count > 0)
                            {
                                // Attempts run with iCount from 0 to 300. A failure at 300 sets 1
                                // and raises iCount to 301, which ends the loop with result still
                                // false.
                                while (!result && iCount <= 300)
                                {
                                    // Clear followed by AcceptChanges leaves no pending rows, so a
                                    // retry does not resend the previous attempt's copies; both
                                    // tables are rebuilt from the snapshot below.
                                    tableStato.Clear();
                                    tableStato.AcceptChanges();
                                    tableMon.Clear();
                                    tableMon.AcceptChanges();
                                    viewRow.BeginEdit();
                                    // Stamps the snapshot row itself through the view before its
                                    // values are copied, so the copy carries dtSave.
                                    viewRow[dtDispositivo.DISP_DATASTATO] = dtSave;
                                    viewRow.EndEdit();
                                    // Rows.Add with an ItemArray creates a new Added row in the
                                    // clone, which makes the adapter run its insert command, that
                                    // is VAR_UPD or STATO_UPD.
                                    tableStato.Rows.Add(viewRow.Row.ItemArray);
                                    foreach (System.Data.DataRowView viewChildRow in view)
                                    {
                                        viewChildRow.BeginEdit();
                                        viewChildRow["DATA"] = dtSave;
                                        viewChildRow.EndEdit();
                                        tableMon.Rows.Add(viewChildRow.Row.ItemArray);
                                    }
                                    // Fresh connection per attempt; the finally below closes and
                                    // disposes it whatever the outcome.
                                    WTConnection theConn = new WTConnection(_sConn);
                                    try
                                    {
                                        if (theConn.State != System.Data.ConnectionState.Open)
                                            theConn.Open();
                                        // A null transaction is handled by the else branch as a
                                        // failed attempt.
                                        curTrans = theConn.BeginTrans();
                                        if (curTrans != null)
                                        {
                                            myAdapter.SetConnection(theConn);
                                            myAdapterStato.SetConnection(theConn);
                                            myAdapter.SetTransaction(curTrans);
                                            myAdapterStato.SetTransaction(curTrans);
                                            // The MON rows are written first, then the state row,
                                            // and both are committed together.
                                            iNoBreak = myAdapter.update(tableMon);
                                            iNoBreakStato = myAdapterStato.update(tableStato);
                                            curTrans.Commit();
                                            // Compares the counts update returned with the rows
                                            // sent. Example: 4 MON rows with a returned count of
                                            // 3, or a state count of 0, repeats the write in a new
                                            // transaction after a pause.
                                            while (iNoBreak < tableMon.Rows.Count || iNoBreakStato < 1)
                                            {
                                                // The previous transaction is already committed, so
                                                // every pass opens a new one on the same connection.
                                                curTrans = theConn.BeginTrans();
                                                myAdapter.SetTransaction(curTrans);
                                                myAdapterStato.SetTransaction(curTrans);
                                                AutoResetEvent evWait = new AutoResetEvent(false);
                                                TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, iTimeToWait);
                                                evWait.WaitOne(tsWait, false);
                                                // Rows the previous update left Unchanged are marked
                                                // Modified so that update sends them again, through
                                                // the update command, which is the same statement.
                                                if (tableStato.Rows[0].RowState == System.Data.DataRowState.Unchanged)
                                                    tableStato.Rows[0].SetModified();
                                                for (int jj = 0; jj < tableMon.Rows.Count; jj++)
                                                {
                                                    if (tableMon.Rows[jj].RowState == System.Data.DataRowState.Unchanged)
                                                        tableMon.Rows[jj].SetModified();
                                                }
                                                iNoBreak = myAdapter.update(tableMon);
                                                iNoBreakStato = myAdapterStato.update(tableStato);
                                                curTrans.Commit();
                                            }
                                            // Bookkeeping is done only after the commit, so the
                                            // gate values count only devices actually written.
                                            sMsg = string.Empty;
                                            _iCountDeviceLASTRefresh++;
                                            _dtLASTRefresh = dtSave;
                                            result = true;
                                        }
                                        else
                                        {
                                            // curTrans is null on this path, so the rollback is
                                            // skipped and the attempt just counts as a failure,
                                            // with no pause.
                                            if (curTrans != null)
                                                curTrans.Rollback();
                                            if (iCount < 300)
                                            {
                                                iCount++;
                                            }
                                            else
                                            {
                                                iCount++;
                                                iRetVal = 1;
                                                sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                            }
                                        }
                                    }
                                    catch (System.Data.SqlClient.SqlException sEx)
                                    {
                                        // Only SQL errors pause before the next attempt; the 301st
                                        // failure records the message and sets 1.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            AutoResetEvent evWait = new AutoResetEvent(false);
                                            TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, iTimeToWait);
                                            evWait.WaitOne(tsWait, false);
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "SqlException: " + sEx.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    catch (System.Data.DBConcurrencyException e)
                                    {
                                        // Concurrency failures retry at once, with no pause.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "DBConcurrencyException: " + e.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any other exception also retries at once; the message
                                        // tag 1 tells this handler apart from the others.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "SalvaMonitoraggi Exception: 1: " + ex.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    finally
                                    {
                                        // Runs after every attempt. Nulling curTrans keeps handler
                                        // 3 from rolling back a transaction that has already been
                                        // disposed.
                                        if (curTrans != null)
                                            curTrans.Dispose();
                                        curTrans = null;
                                        if (theConn.State == System.Data.ConnectionState.Open)
                                            theConn.Close();
                                        theConn.Dispose();
                                        theConn = null;
                                    }
                                }
                            }
                            else 
                            {                               
                                // Same retry scheme for a device without active MON rows, but only
                                // the state row is written, followed by RESET_DETT for this device
                                // in the same transaction.
                                while (!result && iCount <= 300)
                                {
                                    tableStato.Clear();
                                    tableStato.AcceptChanges();
                                    viewRow.BeginEdit();
                                    viewRow[dtDispositivo.DISP_DATASTATO] = dtSave;
                                    viewRow.EndEdit();
                                    tableStato.Rows.Add(viewRow.Row.ItemArray);
                                    // Opening the connection and beginning the transaction sit
                                    // before the try, so a failure here leaves the retry loop and
                                    // goes to handler 3, which ends the whole save.
                                    WTConnection theConn = new WTConnection(_sConn);
                                    if (theConn.State != System.Data.ConnectionState.Open)
                                        theConn.Open();
                                    curTrans = theConn.BeginTrans();
                                    try
                                    {
                                        if (curTrans != null)
                                        {
                                            myAdapterStato.SetConnection(theConn);
                                            myAdapterStato.SetTransaction(curTrans);
                                            // Writes the state row. The RESET_DETT command below
                                            // then runs on the same connection and transaction.
                                            iNoBreakStato = myAdapterStato.update(tableStato);
                                            string sSQLDelete = RESET_DETT; 
                                            WTCommand command = new WTCommand(sSQLDelete, theConn, curTrans);
                                            // The parameter receives the row's current value
                                            // directly instead of a source-column mapping.
                                            command.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, viewRow["IDDISPOSITIVO"]);
                                            command.ExecuteNonQuery();
                                            curTrans.Commit();
                                            sMsg = string.Empty;
                                            _iCountDeviceLASTRefresh++;
                                            _dtLASTRefresh = dtSave;
                                            result = true;
                                        }
                                        else
                                        {
                                            if (curTrans != null)
                                                curTrans.Rollback();
                                            if (iCount < 300)
                                            {
                                                iCount++;
                                            }
                                            else
                                            {
                                                iCount++;
                                                iRetVal = 1;
                                                sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                            }
                                        }
                                    }
                                    catch (System.Data.SqlClient.SqlException sEx)
                                    {
                                        // Same failure handling as the branch above: pause only
                                        // after SQL errors, 1 and a message after the 301st
                                        // failure.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            AutoResetEvent evWait = new AutoResetEvent(false);
                                            TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, iTimeToWait);
                                            evWait.WaitOne(tsWait, false);
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "SqlException: " + sEx.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    catch (System.Data.DBConcurrencyException e)
                                    {
                                        // Concurrency failures are retried at once, with no pause.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "DBConcurrencyException: " + e.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The message tag 2 marks failures from the branch without
                                        // MON rows.
                                        if (curTrans != null)
                                            curTrans.Rollback();
                                        if (iCount < 300)
                                        {
                                            iCount++;
                                        }
                                        else
                                        {
                                            sMsg = "SalvaMonitoraggi Exception: 2: " + ex.Message;
                                            iCount++;
                                            iRetVal = 1;
                                        }
                                    }
                                    finally
                                    {
                                        // Runs after every attempt and releases the transaction
                                        // and connection before the next one.
                                        curTrans.Dispose();
                                        curTrans = null;
                                        if (theConn.State == System.Data.ConnectionState.Open)
                                            theConn.Close();
                                        theConn.Dispose();
                                        theConn = null;
                                    }
                                }
                            }
                        }

                        }

                    }
                    catch (Exception ex)
                    {
                        // Reached by failures outside the per-attempt try, such as building the
                        // views or opening the connection in the second branch. It ends the device
                        // loop, and devices already committed stay saved.
                        sMsg = "SalvaMonitoraggi Exception: 3: " + ex.Message;
                        if (curTrans != null)
                            curTrans.Rollback();
                        iRetVal = 1;
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures while building the adapters and commands, before any device
                    // is processed.
                    sMsg = "SalvaMonitoraggi Exception: 4: " + ex.Message;
                    iRetVal = 1;
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                    // Clears every row of the snapshot, whether the save ran, was skipped by the
                    // gate, or stopped with 6.
                    _dsLocalClone_REFRESH.Clear();
                }
                // Carries the last code set: 1 stays even if later devices succeed, unless a break
                // sets 6.
                return iRetVal;
            }
            /// <summary>
            /// Saves one device from _dsLocalClone_SINGLEREFRESH using the same adapters and retry
            /// scheme as SalvaMonitoraggi. There is no gate and no Loading_Nodes check. Returns 3
            /// when there is no snapshot or it has no MON rows, 1 on failure, and otherwise 0,
            /// including when the device is absent or has no MON row with a non-zero state, in
            /// which case nothing is written.
            /// </summary>
            public int SalvaMonitoraggio(System.Guid iddispositivo, out string sMsg)
            {
                sMsg = string.Empty;
                if (_dsLocalClone_SINGLEREFRESH == null)
                    return 3;
                if (_dsLocalClone_SINGLEREFRESH.Tables[MON].Rows.Count == 0)
                    return 3;
                WTConnection conn = new WTConnection(_sConn);
                WTDataAdapter myAdapter, myAdapterStato;
                int iRetVal = 0;
                // Same counters and pause as in SalvaMonitoraggi; iTimeToWait adds 10 ms to each
                // 2-second pause.
                int iCount = 0, iNoBreak = 0, iNoBreakStato = 0, iTimeToWait = 10;
                try
                {
                    myAdapter = new WTDataAdapter(string.Empty, conn);
                    string sSQL = VAR_UPD;
                    WTCommand curcommand0 = new WTCommand(sSQL, conn);
                    curcommand0.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    curcommand0.AddParameter("@IDVAR", System.Data.SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);
                    curcommand0.AddParameter("@VAL", System.Data.SqlDbType.Float, 8, "VALORE");
                    curcommand0.AddParameter("@MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
                    curcommand0.AddParameter("@MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
                    curcommand0.AddParameter("@OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
                    curcommand0.AddParameter("@DT", System.Data.SqlDbType.DateTime, 8, "DATA");
                    curcommand0.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                    curcommand0.AddParameter("@TIMER", System.Data.SqlDbType.Int, 4, "TIMER");
                    myAdapter.SetInsertCommand(curcommand0);
                    myAdapter.SetUpdateCommand(curcommand0);

                    myAdapterStato = new WTDataAdapter(string.Empty, conn);
                    sSQL = STATO_UPD;
                    WTCommand curcommand1 = new WTCommand(sSQL, conn);
                    curcommand1.AddParameter("@IDDISP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    curcommand1.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                    curcommand1.AddParameter("@TIMER", System.Data.SqlDbType.Int, 4, "TIMER");
                    curcommand1.AddParameter("@DT", System.Data.SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                    myAdapterStato.SetInsertCommand(curcommand1);
                    myAdapterStato.SetUpdateCommand(curcommand1);

                    // As above, this connection only built the commands; each attempt opens its
                    // own connection.
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();

                    WTTransaction curTrans = null;
                    // Schema-only clones, refilled with this device's rows on each attempt.
                    System.Data.DataTable tableStato = _dsLocalClone_SINGLEREFRESH.Tables[STATO].Clone();
                    System.Data.DataTable tableMon = _dsLocalClone_SINGLEREFRESH.Tables[MON].Clone();
                    DateTime dtSave = DateTime.Now;
                    try
                    {
                        // Filters by device id alone, so the state row is selected whatever its
                        // STATO value.
                        System.Data.DataView viewStato = new System.Data.DataView(_dsLocalClone_SINGLEREFRESH.Tables[STATO],
                            "[IDDISPOSITIVO] = '" + iddispositivo.ToString() + "'",
                            "INDIRIZZO_NR, DESCRI", System.Data.DataViewRowState.CurrentRows);
                        if (viewStato.Count > 0)
                        {
                            foreach (System.Data.DataRowView viewRow in viewStato)
                            {
                                // Only MON rows with a non-zero state are sent. If there are none,
                                // this method writes nothing for the device.
                                System.Data.DataView view = new System.Data.DataView(_dsLocalClone_SINGLEREFRESH.Tables[MON],
                                    "( [IDDISPOSITIVO] = '" + viewRow["IDDISPOSITIVO"].ToString() + "' ) " +
                                    "AND NOT ([STATO] IS NULL) AND ([STATO] <>  '0')",
                                    "", System.Data.DataViewRowState.CurrentRows);
                                iCount = 0;
                                bool result = false;
                                if (view.Count > 0)
                                {
                                    // Up to 301 attempts, with iCount running from 0 to 300, as in
                                    // SalvaMonitoraggi.
                                    while (!result && iCount <= 300)
                                    {
                                        // Emptied and accepted so that a retry sends only the rows
                                        // rebuilt below.
                                        tableStato.Clear();
                                        tableStato.AcceptChanges();
                                        tableMon.Clear();
                                        tableMon.AcceptChanges();
                                        viewRow.BeginEdit();
                                        viewRow[dtDispositivo.DISP_DATASTATO] = dtSave;
                                        viewRow.EndEdit();
                                        // Added rows make the adapter run its insert command, the
                                        // same statement as its update command.
                                        tableStato.Rows.Add(viewRow.Row.ItemArray);
                                        foreach (System.Data.DataRowView viewChildRow in view)
                                        {
                                            viewChildRow.BeginEdit();
                                            viewChildRow["DATA"] = dtSave;
                                            viewChildRow.EndEdit();
                                            tableMon.Rows.Add(viewChildRow.Row.ItemArray);
                                        }
                                        // Opening the connection and beginning the transaction sit
                                        // before the try, so a failure here goes straight to
                                        // handler 3.
                                        WTConnection theConn = new WTConnection(_sConn);
                                        if (theConn.State != System.Data.ConnectionState.Open)
                                            theConn.Open();
                                        curTrans = theConn.BeginTrans();
                                        try
                                        {
                                            if (curTrans != null)
                                            {
                                                myAdapter.SetConnection(theConn);
                                                myAdapterStato.SetConnection(theConn);
                                                myAdapter.SetTransaction(curTrans);
                                                myAdapterStato.SetTransaction(curTrans);
                                                iNoBreak = myAdapter.update(tableMon);
                                                iNoBreakStato = myAdapterStato.update(tableStato);
                                                curTrans.Commit();
                                                // Repeats the write, after a pause, until update
                                                // reports every MON row and the state row.
                                                while (iNoBreak < tableMon.Rows.Count || iNoBreakStato < 1)
                                                {
                                                    curTrans = theConn.BeginTrans();
                                                    myAdapter.SetTransaction(curTrans);
                                                    myAdapterStato.SetTransaction(curTrans);
                                                    AutoResetEvent evWait = new AutoResetEvent(false);
                                                    TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, iTimeToWait);
                                                    evWait.WaitOne(tsWait, false);
                                                    // Rows the previous update left Unchanged are marked
                                                    // Modified so that the next update sends them again.
                                                    if (tableStato.Rows[0].RowState == System.Data.DataRowState.Unchanged)
                                                        tableStato.Rows[0].SetModified();
                                                    for (int jj = 0; jj < tableMon.Rows.Count; jj++)
                                                    {
                                                        if (tableMon.Rows[jj].RowState == System.Data.DataRowState.Unchanged)
                                                            tableMon.Rows[jj].SetModified();
                                                    }
                                                    iNoBreak = myAdapter.update(tableMon);
                                                    iNoBreakStato = myAdapterStato.update(tableStato);
                                                    curTrans.Commit();
                                                }
                                                // Unlike SalvaMonitoraggi, this leaves
                                                // _iCountDeviceLASTRefresh and _dtLASTRefresh
                                                // unchanged, so it has no effect on the next gate
                                                // check.
                                                sMsg = string.Empty;
                                                result = true;
                                            }
                                            else
                                            {
                                                if (curTrans != null)
                                                    curTrans.Rollback();
                                                if (iCount < 300)
                                                {
                                                    iCount++;
                                                }
                                                else
                                                {
                                                    iCount++;
                                                    iRetVal = 1;
                                                    sMsg = "ERRORE Salvamonitoraggi: almeno una transazione non è stata aperta!";
                                                }
                                            }
                                        }
                                        catch (System.Data.SqlClient.SqlException sEx)
                                        {
                                            // SQL errors pause 2.010 s before the next attempt;
                                            // the 301st failure records the message and sets 1.
                                            if (curTrans != null)
                                                curTrans.Rollback();
                                            if (iCount < 300)
                                            {
                                                AutoResetEvent evWait = new AutoResetEvent(false);
                                                TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, iTimeToWait);
                                                evWait.WaitOne(tsWait, false);
                                                iCount++;
                                            }
                                            else
                                            {
                                                sMsg = "SqlException: " + sEx.Message;
                                                iCount++;
                                                iRetVal = 1;
                                            }
                                        }
                                        catch (System.Data.DBConcurrencyException e)
                                        {
                                            // Concurrency failures are retried at once, with no
                                            // pause.
                                            if (curTrans != null)
                                                curTrans.Rollback();
                                            if (iCount < 300)
                                            {
                                                iCount++;
                                            }
                                            else
                                            {
                                                sMsg = "DBConcurrencyException: " + e.Message;
                                                iCount++;
                                                iRetVal = 1;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any other exception is retried at once, with no
                                            // pause.
                                            if (curTrans != null)
                                                curTrans.Rollback();
                                            if (iCount < 300)
                                            {
                                                iCount++;
                                            }
                                            else
                                            {
                                                sMsg = "SalvaMonitoraggi Exception: 1: " + ex.Message;
                                                iCount++;
                                                iRetVal = 1;
                                            }
                                        }
                                        finally
                                        {
                                            // Disposes the object reached through curTrans.sql,
                                            // then drops the reference and the connection before
                                            // the next attempt.
                                            curTrans.sql.Dispose();
                                            curTrans = null;
                                            if (theConn.State == System.Data.ConnectionState.Open)
                                                theConn.Close();
                                            theConn.Dispose();
                                            theConn = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures outside the per-attempt try end the method with 1.
                        sMsg = "SalvaMonitoraggi Exception: 3: " + ex.Message;
                        if (curTrans != null)
                            curTrans.Rollback();
                        iRetVal = 1;
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures while building the adapters and commands.
                    sMsg = "SalvaMonitoraggi Exception: 4: " + ex.Message;
                    iRetVal = 1;
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                    // The single-device snapshot is consumed on every exit past the early returns.
                    _dsLocalClone_SINGLEREFRESH.Clear();
                }
                return iRetVal;
            }
            /// <summary>
            /// Copies qualifying MON rows from _dsLocalClone_LOG into a new table and inserts them
            /// with LOG_INS in one transaction, each stamped with dtSave. IDDisp equal to
            /// Guid.Empty selects all devices. When bRes is true, DATA is cleared in the source
            /// rows. Returns 0 or 1, and _dsLocalClone_LOG is left in place.
            /// </summary>
            public int ArchiviaMisure_OLD(System.Guid IDDisp, string sTipo, bool bRes, DateTime dtSave, out string sMsg)
            {
                int iRetVal = 0;
                WTConnection conn = new WTConnection(_sConn);
                int iCount = 0;
                bool result = false;
                sMsg = string.Empty;

                try
                {
                    // The first pass uses this connection. The inner finally disposes it and sets
                    // it to null, so later passes create a new one below.
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();

                    #region ARCHIVIA MISURE

                    // Column types match the LOG_INS parameters bound below.
                    DataTable table = new System.Data.DataTable();
                    table.Columns.Add("IDDISPOSITIVO", typeof(System.Guid));
                    table.Columns.Add("IDDESCRI", typeof(System.Guid));
                    table.Columns.Add("VAL_MAX", typeof(System.Double));
                    table.Columns.Add("VAL_MIN", typeof(System.Double));
                    table.Columns.Add("VAL_OFFSET", typeof(System.Double));
                    table.Columns.Add("VALORE", typeof(System.Double));
                    table.Columns.Add("DATA", typeof(System.DateTime));
                    table.Columns.Add("STATO", typeof(System.String));

                    // Only an insert command is set, which is enough because every row sent is a
                    // newly added row.
                    WTDataAdapter myAdapter= new WTDataAdapter(string.Empty, conn);
                    string sSQL = LOG_INS;
                    WTCommand curcommand = new WTCommand(sSQL, conn);
                    curcommand.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    curcommand.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                    curcommand.AddParameter("@VAL_MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
                    curcommand.AddParameter("@VAL_MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
                    curcommand.AddParameter("@VAL_OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
                    curcommand.AddParameter("@VALORE", System.Data.SqlDbType.Float, 8, "VALORE");
                    curcommand.AddParameter("@DATA", System.Data.SqlDbType.DateTime, 8, "DATA");
                    curcommand.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                    myAdapter.SetInsertCommand(curcommand);

                    // The loop ends on a successful commit or once iCount passes 300.
                    while (!result && iCount <= 300)
                    {
                        // Removes the previous pass's rows so that a retry does not insert them
                        // twice.
                        if (table.Rows.Count > 0)
                        {
                            table.Rows.Clear();
                            table.AcceptChanges();
                        }

                        // Unlike SalvaMonitoraggi's view, this filter does not exclude 'ES', and
                        // it requires SALVA_LOG = 'S'. Example: with Guid.Empty no device clause
                        // is appended, so rows for every device qualify.
                        string filter = "(STATO <> '1" +
                            "' AND STATO <> '0' AND STATO <> 'EM' AND STATO <> 'ER' " +
                            "AND STATO <> '4' " +
                            "AND NOT STATO IS NULL) AND SALVA_LOG = 'S' " + (IDDisp == System.Guid.Empty ? string.Empty : "AND IDDISPOSITIVO = '" + IDDisp + "'");
                        string sort = string.Empty;
                        System.Data.DataView view = new System.Data.DataView(_dsLocalClone_LOG.Tables[MON], filter, sort,
                            DataViewRowState.CurrentRows);

                        for (int i = 0; i < view.Count; i++)
                        {
                            System.Data.DataRow row = table.NewRow();
                            row["IDDISPOSITIVO"] = view[i]["IDDISPOSITIVO"];
                            row["IDDESCRI"] = view[i]["IDDESCRI"];
                            row["VAL_MAX"] = view[i]["VAL_MAX"];
                            row["VAL_MIN"] = view[i]["VAL_MIN"];
                            row["VAL_OFFSET"] = view[i]["VAL_OFFSET"];
                            // A null VALORE is stored as 0; the other columns are copied as they
                            // are, nulls included.
                            row["VALORE"] = (view[i]["VALORE"] == System.DBNull.Value) ? 0 : view[i]["VALORE"];
                            // DATA comes from the dtSave argument, not from the source row.
                            row["DATA"] = dtSave;
                            row["STATO"] = view[i]["STATO"];
                            table.Rows.Add(row);

                            if (bRes)
                            {
                                // Repeated on every pass. Retries are unaffected because the
                                // copied DATA always comes from dtSave.
                                view[i]["DATA"] = System.DBNull.Value;
                            }
                        }

                        if (conn == null)
                            conn = new WTConnection(_sConn);

                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();

                        // On the second and later passes this runs on the connection created just
                        // above.
                        WTTransaction curTrans = conn.BeginTrans();
                        if (curTrans != null)
                        {
                            try
                            {
                                myAdapter.SetConnection(conn);
                                myAdapter.SetTransaction(curTrans);
                                // The returned count is not checked: success means only that
                                // update and Commit raised no exception.
                                myAdapter.update(table);
                                curTrans.Commit();
                                result = true;
                                sMsg = string.Empty;
                            }
                            catch (System.Data.SqlClient.SqlException ex)
                            {
                                // SQL errors pause 2.010 s and retry; the 301st failure sets 1 and
                                // the message.
                                if (curTrans != null)
                                    curTrans.Rollback();
                                if (iCount < 300)
                                {
                                    AutoResetEvent evWait = new AutoResetEvent(false);
                                    TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, 10);
                                    evWait.WaitOne(tsWait, false);
                                    iCount++;
                                }
                                else
                                {
                                    sMsg = "SqlException: " + ex.Message;
                                    iCount++;
                                    iRetVal = 1;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions other than SQL errors set 1, leave result false
                                // and raise iCount.
                                curTrans.Rollback();
                                iCount++;
                                iRetVal = 1;
                                sMsg = ex.Message;
                            }
                            finally
                            {
                                // Runs for every pass that had a transaction, and sets conn to
                                // null so the next pass builds a new connection.
                                curTrans.Dispose();
                                curTrans = null;
                                if (conn.State == System.Data.ConnectionState.Open)
                                    conn.Close();
                                conn.Dispose();
                                conn = null;
                            }
                        }
                        else
                        {
                            // Sets 1 but neither raises iCount nor closes conn, so the loop tries
                            // again on the same open connection. 1 stays set even if a later pass
                            // succeeds.
                            iRetVal = 1;
                            sMsg = "ERRORE ArchiviaMisure: la transazione non è stata aperta!";
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    // Catches failures in the first connection open, the adapter setup, the filter
                    // or the copy step, and ends the method.
                    iRetVal = 1;
                    sMsg = "ERRORE ArchiviaMisure: " + ex.Message;
                }
                finally
                {
                    // After a successful pass conn is already null, so this only handles exits
                    // where it was not disposed.
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                        conn = null;
                    }                  
                }

                return iRetVal;
            }
            /// <summary>
            /// Resets in memory only, on _ds: every current STATO row gets a null STATO and
            /// DISP_DATASTATO and a TIMER of 0. The changes are not accepted, so the rows stay
            /// Modified. Does nothing when _ds is null or has no STATO table.
            /// </summary>
            public void ResettaTabellaStati()
            {
                if (_ds != null && _ds.Tables.Contains(STATO))
                {
                    System.Data.DataView view = new System.Data.DataView(_ds.Tables[STATO], string.Empty, string.Empty, System.Data.DataViewRowState.CurrentRows);
                    if (view != null)
                    {
                        for (int i = 0; i < view.Count; i++)
                        {
                            view[i].BeginEdit();
                            view[i]["STATO"] = System.DBNull.Value;
                            view[i][dtDispositivo.DISP_DATASTATO] = System.DBNull.Value;
                            view[i]["TIMER"] = 0;
                            view[i].EndEdit();
                        }
                    }
                }
            }
            /// <summary>
            /// Resets STATO to an empty string and TIMER to 0 in the database for every device of a
            /// node, whereas ResettaTabellaStati sets STATO to null in memory. Every exception gets
            /// a 2.010 s pause and a retry. After 301 failures the method returns without any
            /// signal to the caller.
            /// </summary>
            public void ResettaStati(System.Guid IDNODO)
            {
                string sSql2 = "UPDATE DISPOSITIVI_CORRENTI SET STATO = '', TIMER = 0 WHERE IDNODO=@IDNODO";
                WTTransaction myTrans = null;
                int iCount = 0;
                bool res = false;
                while (!res && iCount <= 300)
                {
                    // A new connection per attempt; the finally below closes and disposes it.
                    WTConnection conn = new WTConnection(_sConn);
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();
                    // Opening the connection and beginning the transaction sit outside the try, so
                    // failures here reach the caller instead of being retried.
                    myTrans = conn.BeginTrans();
                    try
                    {
                        string sSQL = sSql2;
                        WTCommand command = new WTCommand(sSQL, conn, myTrans);
                        command.AddParameter("@IDNODO", System.Data.SqlDbType.UniqueIdentifier, 16, IDNODO);
                        command.ExecuteNonQuery();
                        // res turns true only after the commit, which ends the loop.
                        myTrans.Commit();
                        res = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // All three handlers act alike: roll back, pause, count the failure. At
                        // iCount 300 they only raise it to 301, which ends the loop.
                        if (myTrans != null)
                            myTrans.Rollback();
                        if (iCount < 300)
                        {
                            AutoResetEvent evWait = new AutoResetEvent(false);
                            TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, 10);
                            evWait.WaitOne(tsWait, false);
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException ex)
                    {
                        if (myTrans != null)
                            myTrans.Rollback();
                        if (iCount < 300)
                        {
                            AutoResetEvent evWait = new AutoResetEvent(false);
                            TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, 10);
                            evWait.WaitOne(tsWait, false);
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (myTrans != null)
                            myTrans.Rollback();
                        if (iCount < 300)
                        {
                            AutoResetEvent evWait = new AutoResetEvent(false);
                            TimeSpan tsWait = new TimeSpan(0, 0, 0, 2, 10);
                            evWait.WaitOne(tsWait, false);
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    finally
                    {
                        // Runs after every attempt, success or not, before the loop checks res and
                        // iCount.
                        myTrans.Dispose();
                        myTrans = null;
                        if (conn.State == System.Data.ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
        }
    }
}
