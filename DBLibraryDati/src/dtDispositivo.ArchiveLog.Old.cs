/*
 * Copies selected rows of an in-memory device dataset into the measure log and, optionally, the
 * device state log, both inside one database transaction. ArchiviaLog reads the "MON" and "STATI"
 * tables of _dsLocalClone_LOG, builds detached DataTables shaped like the target tables, and
 * inserts them through two adapters that share one connection and transaction. A pass that hits a
 * SqlException rolls back, waits and rebuilds everything, up to 300 retries; other errors end the
 * method at once. The result is 0 on success or 1 with a message in sMsg, and the connection is
 * closed and released on every path.
 */
namespace DBLibrary.Dati
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using PeltaDex;
    using DBLibrary.Connessione;

    public class dtDispositivo
    {
        /// <summary>
        /// A plain holder of an id, a description, a colour value and a show flag, with no
        /// behaviour of its own here.
        /// </summary>
        public class InfoBound
        {
            public Guid id;
            public string descri;
            public int color;
            public bool show;
        }

        /// <summary>
        /// A plain holder of a module id, name, port, address, an IO flag and a delay value, with
        /// no behaviour of its own here.
        /// </summary>
        public class InfoNewInstrument
        {
            public Guid idModule;
            public string sName;
            public string sPorta;
            public int iAdd;
            public bool bIsIO;
            public int iRitardoNoLink;
        }

        /// <summary>
        /// Name of the STATI column whose text becomes the DESCRI of logged state rows; a text with
        /// "\n" is split into one log row per line.
        /// </summary>
        public const string DISP_STATO_DETT = "DETT_STATO";
        private const string LOG_DISP_INS = "INSERT INTO LOG_DISPOSITIVI (IDDISPOSITIVO, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, DATA, NR) VALUES (@IDDISPOSITIVO, @IDMODULO, @IDNODO, @PORTA, @INDIRIZZO_NR, @DESCRI, @STATO, @MAILSEND, @DATA, @NR)";
        /// <summary>
        /// Name of the per-device sequence column that ArchiviaLog fills in the state log.
        /// </summary>
        public const string LOG_DISP_NR = "NR";
        private const string LOG_INS = "INSERT INTO [LOG_DISPOSITIVI_DETTAGLIO] ([IDDISPOSITIVO],[IDDESCRI],[VAL_MAX],[VAL_MIN],[VAL_OFFSET],[VALORE],[DATA],[STATO]) VALUES (@IDDISPOSITIVO,@IDDESCRI,@VAL_MAX,@VAL_MIN,@VAL_OFFSET,@VALORE,@DATA,@STATO)";
        private const string MON = "MON";
        private const string STATO = "STATI";
        /// <summary>
        /// Source of both logs: its "MON" table supplies measures and its "STATI" table supplies
        /// device states. ArchiviaLog writes back only the DATA column of MON rows, and only when
        /// bResetValue is set.
        /// </summary>
        private DataSet _dsLocalClone_LOG;
        private string _sConn;

        /// <summary>
        /// IDDisp equal to Guid.Empty archives every device. bResetValue clears DATA on each
        /// archived MON row, and bLogState also writes LOG_DISPOSITIVI. Returns 0 on commit, or 1
        /// with sMsg set.
        /// </summary>
        public int ArchiviaLog(System.Guid IDDisp, string sTipo, bool bResetValue, bool bLogState, out string sMsg)
        {
            int ret = 0;
            // Opened before the loop and used by the first pass only, because the inner finally
            // disposes and nulls it after every pass.
            PeltaDex.WTConnection conn = new PeltaDex.WTConnection(this._sConn);
            int numTry = 0;
            bool bFine = false;
            sMsg = string.Empty;
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                // Columns match the source columns named in the insert parameters, so update
                // inserts every row added here.
                DataTable table = new DataTable();
                table.Columns.Add("IDDISPOSITIVO", typeof(System.Guid));
                table.Columns.Add("IDDESCRI", typeof(System.Guid));
                table.Columns.Add("VAL_MAX", typeof(float));
                table.Columns.Add("VAL_MIN", typeof(float));
                table.Columns.Add("VAL_OFFSET", typeof(float));
                table.Columns.Add("VALORE", typeof(float));
                table.Columns.Add("DATA", typeof(DateTime));
                table.Columns.Add("STATO", typeof(string));
                // Stays without columns when bLogState is false; it is then never filled or
                // written.
                DataTable tableStati = new DataTable();
                if (bLogState)
                {
                    tableStati.Columns.Add("IDDISPOSITIVO", typeof(System.Guid));
                    tableStati.Columns.Add("DATA", typeof(DateTime));
                    tableStati.Columns.Add("NR", typeof(short));
                    tableStati.Columns.Add("IDMODULO", typeof(System.Guid));
                    tableStati.Columns.Add("IDNODO", typeof(System.Guid));
                    tableStati.Columns.Add("PORTA", typeof(string));
                    tableStati.Columns.Add("INDIRIZZO_NR", typeof(int));
                    tableStati.Columns.Add("DESCRI", typeof(string));
                    tableStati.Columns.Add("STATO", typeof(string));
                    tableStati.Columns.Add("MAILSEND", typeof(bool));
                }
                // The empty SELECT is never run; these adapters are used only for their insert
                // commands.
                PeltaDex.WTDataAdapter dataAdapter = new WTDataAdapter(string.Empty, conn);
                PeltaDex.WTCommand insertCommand = new WTCommand(LOG_INS, conn);
                insertCommand.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 0x10, "IDDISPOSITIVO");
                insertCommand.AddParameter("@IDDESCRI", System.Data.SqlDbType.UniqueIdentifier, 0x10, "IDDESCRI");
                insertCommand.AddParameter("@VAL_MAX", System.Data.SqlDbType.Float, 8, "VAL_MAX");
                insertCommand.AddParameter("@VAL_MIN", System.Data.SqlDbType.Float, 8, "VAL_MIN");
                insertCommand.AddParameter("@VAL_OFFSET", System.Data.SqlDbType.Float, 8, "VAL_OFFSET");
                insertCommand.AddParameter("@VALORE", System.Data.SqlDbType.Float, 8, "VALORE");
                insertCommand.AddParameter("@DATA", System.Data.SqlDbType.DateTime, 8, "DATA");
                insertCommand.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                dataAdapter.SetInsertCommand(insertCommand);
                PeltaDex.WTDataAdapter dataAdapterStati = new WTDataAdapter(string.Empty, conn);
                PeltaDex.WTCommand insertCommandStati = new WTCommand(LOG_DISP_INS, conn);
                insertCommandStati.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 0x10, "IDDISPOSITIVO");
                insertCommandStati.AddParameter("@DATA", System.Data.SqlDbType.DateTime, 8, "DATA");
                insertCommandStati.AddParameter("@NR", System.Data.SqlDbType.SmallInt, 2, "NR");
                insertCommandStati.AddParameter("@IDMODULO", System.Data.SqlDbType.UniqueIdentifier, 0x10, "IDMODULO");
                insertCommandStati.AddParameter("@IDNODO", System.Data.SqlDbType.UniqueIdentifier, 0x10, "IDNODO");
                insertCommandStati.AddParameter("@PORTA", System.Data.SqlDbType.VarChar, 10, "PORTA");
                insertCommandStati.AddParameter("@INDIRIZZO_NR", System.Data.SqlDbType.Int, 4, "INDIRIZZO_NR");
                insertCommandStati.AddParameter("@DESCRI", System.Data.SqlDbType.VarChar, 500, "DESCRI");
                insertCommandStati.AddParameter("@STATO", System.Data.SqlDbType.VarChar, 10, "STATO");
                insertCommandStati.AddParameter("@MAILSEND", System.Data.SqlDbType.Bit, 4, "MAILSEND");
                dataAdapterStati.SetInsertCommand(insertCommandStati);
                // At most 301 passes. bFine is set on commit, on a missing transaction and on
                // non-SQL errors, and otherwise numTry reaching 301 ends the loop.
                while (!bFine && (numTry <= 300))
                {
                    string sRowFilter;
                    string sSort;
                    DataView view;
                    int i;
                    DataRow row;
                    // Taken once per pass, so every row written in one transaction shares a
                    // timestamp, and a retry stamps the rows with a new time.
                    System.DateTime now = System.DateTime.Now;
                    // Emptied at the start of each pass so a retry inserts only the rows rebuilt
                    // in that pass, never those of a rolled-back one.
                    if (table.Rows.Count > 0)
                    {
                        table.Rows.Clear();
                        table.AcceptChanges();
                    }
                    if (bLogState && (tableStati.Rows.Count > 0))
                    {
                        tableStati.Rows.Clear();
                        tableStati.AcceptChanges();
                    }
                    // Keeps rows marked SALVA_LOG = 'S' whose STATO is set and is none of the five
                    // listed codes; the device clause is added only for a non-empty IDDisp.
                    sRowFilter = "(STATO <> '1' AND STATO <> '0' AND STATO <> 'EM' AND STATO <> 'ER' AND STATO <> '4' AND NOT STATO IS NULL) AND SALVA_LOG = 'S' " + ((IDDisp == System.Guid.Empty) ? string.Empty : ("AND IDDISPOSITIVO = '" + IDDisp + "'"));
                    sSort = string.Empty;
                    view = new DataView(this._dsLocalClone_LOG.Tables["MON"], sRowFilter, sSort, DataViewRowState.CurrentRows);
                    for (i = 0; i < view.Count; i++)
                    {
                        row = table.NewRow();
                        row["IDDISPOSITIVO"] = view[i]["IDDISPOSITIVO"];
                        row["IDDESCRI"] = view[i]["IDDESCRI"];
                        row["VAL_MAX"] = view[i]["VAL_MAX"];
                        row["VAL_MIN"] = view[i]["VAL_MIN"];
                        row["VAL_OFFSET"] = view[i]["VAL_OFFSET"];
                        // A missing measure is logged as 0 instead of NULL.
                        row["VALORE"] = (view[i]["VALORE"] == DBNull.Value) ? ((object)0) : view[i]["VALORE"];
                        row["DATA"] = now;
                        row["STATO"] = view[i]["STATO"];
                        table.Rows.Add(row);
                        // Done as each row is copied, before the insert; a failed archive still
                        // leaves these DATA values cleared, and the filter does not depend on
                        // DATA, so a retry selects the same rows.
                        if (bResetValue)
                        {
                            view[i]["DATA"] = DBNull.Value;
                        }
                    }
                    int iNr;
                    int j;
                    DataRow rowStato;
                    int iPos;
                    string sRiga;
                    DataRow rowRiga;
                    int iNext;
                    if (bLogState)
                    {
                        // Sorted by device so each device's states are consecutive and the
                        // numbering below can restart per device.
                        sRowFilter = (IDDisp == System.Guid.Empty) ? string.Empty : ("IDDISPOSITIVO = '" + IDDisp + "'");
                        System.Guid idPrec = System.Guid.Empty;
                        sSort = "IDDISPOSITIVO";
                        view = new DataView(this._dsLocalClone_LOG.Tables["STATI"], sRowFilter, sSort, DataViewRowState.CurrentRows);
                        string sDESCRI_DETT = string.Empty;
                        string sStatoPrec = string.Empty;
                        iNr = 0;
                        for (j = 0; j < view.Count; j++)
                        {
                            // The first row of each device always logs, with NR starting at 0. A
                            // later row of that device is skipped when its STATO equals the
                            // previous row's, with NULL read as "10" on both sides; otherwise NR
                            // advances by one.
                            if (idPrec != ((System.Guid)view[j]["IDDISPOSITIVO"]))
                            {
                                iNr = 0;
                                idPrec = (System.Guid)view[j]["IDDISPOSITIVO"];
                            }
                            else if (sStatoPrec == ((view[j]["STATO"] == DBNull.Value) ? "10" : view[j]["STATO"].ToString()))
                            {
                                continue;
                            }
                            else
                            {
                                iNr++;
                            }
                            sStatoPrec = (view[j]["STATO"] == DBNull.Value) ? "10" : view[j]["STATO"].ToString();
                            sDESCRI_DETT = view[j][DISP_STATO_DETT].ToString();
                            // A description without a line break gives one row at the current NR;
                            // continue skips the splitting below.
                            if ((sDESCRI_DETT == string.Empty) || !sDESCRI_DETT.Contains("\n"))
                            {
                                rowStato = tableStati.NewRow();
                                rowStato["IDDISPOSITIVO"] = view[j]["IDDISPOSITIVO"];
                                rowStato["DATA"] = now;
                                rowStato["NR"] = iNr;
                                rowStato["DESCRI"] = sDESCRI_DETT;
                                rowStato["IDMODULO"] = view[j]["IDMODULO"];
                                rowStato["IDNODO"] = view[j]["IDNODO"];
                                rowStato["INDIRIZZO_NR"] = view[j]["INDIRIZZO_NR"];
                                rowStato["PORTA"] = view[j]["PORTA"];
                                rowStato["STATO"] = (view[j]["STATO"] == DBNull.Value) ? "10" : view[j]["STATO"];
                                rowStato["MAILSEND"] = view[j]["MAILSEND"];
                                tableStati.Rows.Add(rowStato);
                                continue;
                            }
                            // A multi-line description gives one row per line with consecutive NR
                            // values.
                            iPos = sDESCRI_DETT.IndexOf("\n");
                            sRiga = sDESCRI_DETT.Substring(0, iPos);
                            // Trace for "A\nB": iPos = 1 and "A" is logged; IndexOf from 2 gives
                            // -1, so sRiga becomes "B" and iPos -1. "B" is logged because sRiga is
                            // non-empty, then sRiga empties and the loop ends. A trailing "\n"
                            // adds no row, while a blank line in the middle or a leading "\n" adds
                            // a row with empty DESCRI, since iPos is still non-negative. iNr is
                            // left one past the last line, so a following state gets the next
                            // value after one more increment.
                            while ((iPos >= 0) || (sRiga != string.Empty))
                            {
                                rowRiga = tableStati.NewRow();
                                rowRiga["IDDISPOSITIVO"] = view[j]["IDDISPOSITIVO"];
                                rowRiga["DATA"] = now;
                                rowRiga["NR"] = iNr;
                                rowRiga["DESCRI"] = sRiga;
                                rowRiga["IDMODULO"] = view[j]["IDMODULO"];
                                rowRiga["IDNODO"] = view[j]["IDNODO"];
                                rowRiga["INDIRIZZO_NR"] = view[j]["INDIRIZZO_NR"];
                                rowRiga["PORTA"] = view[j]["PORTA"];
                                rowRiga["STATO"] = (view[j]["STATO"] == DBNull.Value) ? "10" : view[j]["STATO"];
                                rowRiga["MAILSEND"] = view[j]["MAILSEND"];
                                tableStati.Rows.Add(rowRiga);
                                iNr++;
                                if (iPos >= 0)
                                {
                                    iNext = sDESCRI_DETT.IndexOf("\n", iPos + 1);
                                    if (iNext == -1)
                                    {
                                        sRiga = sDESCRI_DETT.Substring(iPos + 1);
                                    }
                                    else
                                    {
                                        sRiga = sDESCRI_DETT.Substring(iPos + 1, iNext - (iPos + 1));
                                    }
                                    iPos = iNext;
                                }
                                else
                                {
                                    sRiga = string.Empty;
                                }
                            }
                        }
                    }
                    // Each retry builds a new connection, since the inner finally disposed the
                    // previous one.
                    if (conn == null)
                    {
                        conn = new PeltaDex.WTConnection(this._sConn);
                    }
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    // Both inserts run in this one transaction, so either both logs get this
                    // pass's rows or neither does.
                    WTTransaction transaction = conn.BeginTrans();
                    // A missing transaction ends the loop with no retry; the outer finally then
                    // closes the connection.
                    if (transaction == null)
                    {
                        ret = 1;
                        sMsg = "ERRORE ArchiviaMisure: la transazione non è stata aperta!";
                        bFine = true;
                    }
                    else
                    {
                        try
                        {
                            dataAdapter.SetConnection(conn);
                            dataAdapter.SetTransaction(transaction);
                            // Inserts every row added to table this pass; state rows follow only
                            // when bLogState is set.
                            dataAdapter.update(table);
                            if (bLogState)
                            {
                                dataAdapterStati.SetConnection(conn);
                                dataAdapterStati.SetTransaction(transaction);
                                dataAdapterStati.update(tableStati);
                            }
                            // continue goes to the loop test, which ends the loop because bFine is
                            // now true.
                            transaction.Commit();
                            bFine = true;
                            sMsg = string.Empty;
                            ret = 0;
                            continue;
                        }
                        catch (SqlException sqlExc)
                        {
                            if (transaction != null)
                            {
                                transaction.Rollback();
                            }
                            // numTry is 300 only on the last allowed pass; raising it to 301 ends
                            // the loop with bFine still false, returning 1 with the SQL message.
                            if (numTry >= 300)
                            {
                                sMsg = "SqlException: " + sqlExc.Message;
                                numTry++;
                                ret = 1;
                            }
                            else
                            {
                                // 2 seconds and 10 milliseconds; 300 waits come to about 603 s at
                                // most before the final attempt.
                                System.Threading.AutoResetEvent ev = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                                ev.WaitOne(timeout, false);
                                numTry++;
                            }
                            continue;
                        }
                        catch (System.Exception exc)
                        {
                            // Any non-SQL error ends the method with no retry, after undoing this
                            // pass's inserts.
                            transaction.Rollback();
                            ret = 1;
                            sMsg = exc.Message;
                            bFine = true;
                            continue;
                        }
                        finally
                        {
                            // Runs on commit and on every error, releasing the transaction and
                            // connection after each pass.
                            transaction.Dispose();
                            transaction = null;
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                            conn = null;
                        }
                    }
                }
            }
            catch (System.Exception excGen)
            {
                // Catches failures outside the transaction block, such as opening the connection
                // or reading the clone's tables, and returns 1 with the message.
                ret = 1;
                sMsg = "ERRORE ArchiviaMisure: " + excGen.Message;
            }
            finally
            {
                // conn is non-null here only when the loop ended before the inner finally ran, as
                // with an open failure or a missing transaction.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Values start at 1, so the default value 0 of this enum is none of the named members.
        /// </summary>
        public enum CLONE_TYPE
        {
            refresh = 1,
            log = 2,
            singlerefresh = 3
        }
    }
}
