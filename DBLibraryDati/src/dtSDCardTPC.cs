/*
 * Maintains SDCARD_TPC, the ordered list of instruments joined with DISPOSITIVI_CORRENTI. Load
 * reads that list in POS order through the instance's connection. The two static EliminaStrumento
 * overloads remove one instrument inside a caller's transaction and close the gap in POS.
 * AllineaTPC reconciles the list with LOG_DISPOSITIVI_DETTAGLIO. A connection with isOleDb set
 * carries device ids as 64-bit integers and any other connection carries them as GUIDs, so every
 * parameter and conversion branches on that flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Collections;
using System.Threading;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Summary description for dtSDCardTPC.
    /// </summary>
    public class dtSDCardTPC
    {
        #region Constants
        /// <summary>
        /// Inner join, so a SDCARD_TPC row whose IDDISPOSITIVO has no DISPOSITIVI_CORRENTI row is
        /// not returned.
        /// </summary>
        private const string ROW_SEL	= "SELECT  DISPOSITIVI_CORRENTI.DESCRI, SDCARD_TPC.IDDISPOSITIVO, SDCARD_TPC.POS, SDCARD_TPC.DATA_PRIMO, SDCARD_TPC.DATA_ULTIMO, DISPOSITIVI_CORRENTI.SERIAL_NR "
                                        + "FROM DISPOSITIVI_CORRENTI INNER JOIN SDCARD_TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = SDCARD_TPC.IDDISPOSITIVO "
                                        + "ORDER BY POS";

        public const string COL_NOME		= "DESCRI";
		public const string COL_IDDISPOSITIVO = "IDDISPOSITIVO";
		public const string COL_POS			= "POS";
		public const string COL_DATA_PRIMO	= "DATA_PRIMO";
		public const string COL_DATA_ULTIMO	= "DATA_ULTIMO";
		public const string COL_SERIAL_NR	= "SERIAL_NR";
		#endregion

		#region Data Members
		/// <summary>
		/// Used only by Load; the static methods take their own connection.
		/// </summary>
		private DBConnection _conn;
		#endregion

		#region Constructor
		public dtSDCardTPC(DBConnection conn)
		{
			_conn			= conn;
		}
		#endregion

        /// <summary>
        /// Returns null both when no connection was given and when the fill throws, so the result
        /// alone cannot tell the two cases apart.
        /// </summary>
        public DataTable Load()
        {
            DataTable tb = null;
            try
            {
                if (_conn != null)
                {
                    tb = new DataTable();
                    WTDataAdapter da = new WTDataAdapter(ROW_SEL, _conn);
                    da.Fill(tb);
                }
            }
            catch
            {
                tb = null;
            }

            return tb;
        }

        /// <summary>
        /// Requires a transaction: with tr null nothing is read and false comes back. Otherwise it
        /// returns true whether or not the instrument was on the list, and any database error
        /// propagates to the caller.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection conn, WTTransaction tr)
        {
            if (tr == null)
                return false;

            bool ret = false;

            DataTable tbSel = new DataTable();

            #region Commands
            string cmd = "DELETE FROM SDCARD_TPC WHERE (ID=@ID)";

            // Reading the whole table in POS order lets the row index serve as the new zero-based
            // position.
            WTDataAdapter daSel = new WTDataAdapter("SELECT * FROM SDCARD_TPC ORDER BY POS", conn);
            WTCommand cmdDel = new WTCommand(cmd, conn);
            cmdDel.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            // The delete and update commands match rows by the ID column, while the loop below
            // finds the instrument by IDDISPOSITIVO.
            daSel.SetDeleteCommand(cmdDel);

            cmd = "UPDATE SDCARD_TPC SET POS=@POS WHERE  (ID=@ID)";

            cmdDel = new WTCommand(cmd, conn);
            cmdDel.AddParameter("@POS", SqlDbType.Int, 4, COL_POS);
            cmdDel.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            daSel.SetUpdateCommand(cmdDel);
            
            // Binds the fill and the later update to the caller's transaction, so the delete and
            // the renumbering commit or roll back together.
            daSel.SetTransaction(tr);
            #endregion

            daSel.Fill(tbSel);

            bool bFound = false;
            string sPos = string.Empty;
            int idx = 0;

            // Rows before the match get POS = index, the match is marked deleted, and rows after
            // it get index - 1. Example: rows A, B, C, D; removing B gives A=0, C=1, D=2. Only the
            // first row with that IDDISPOSITIVO is deleted; any later one is renumbered like the
            // rest.
            while (idx < tbSel.Rows.Count)
            {
                if (bFound)
                {
                    tbSel.Rows[idx][COL_POS] = idx - 1;
                    idx++;
                }
                else if (tbSel.Rows[idx][COL_IDDISPOSITIVO].ToString() == idStr.ToString())
                {
                    bFound = true;
                    tbSel.Rows[idx].Delete();
                    idx++;
                }
                else
                {   
                    tbSel.Rows[idx][COL_POS] = idx;
                    idx++;
                }
            }

            // When no row matched nothing is written, even though positions were recomputed in
            // memory.
            if (bFound)
                daSel.update(tbSel);

            ret = true;

            return ret;
        }

        /// <summary>
        /// Same removal and renumbering as the Guid overload; here the id is compared through its
        /// decimal text against IDDISPOSITIVO.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection conn, WTTransaction tr)
        {
            if (tr == null)
                return false;

            bool ret = false;

            DataTable tbSel = new DataTable();

            #region Commands
            string cmd = "DELETE FROM SDCARD_TPC WHERE (ID=@ID)";

            WTDataAdapter daSel = new WTDataAdapter("SELECT * FROM SDCARD_TPC ORDER BY POS", conn);
            WTCommand cmdDel = new WTCommand(cmd, conn);
            // On an OleDb connection the ID parameter is sent as text of up to 36 characters
            // instead of a UniqueIdentifier; the update command below makes the same choice.
            if (conn.isOleDb)
            {
                cmdDel.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
            }
            else
            {
                cmdDel.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            }
            daSel.SetDeleteCommand(cmdDel);

            cmd = "UPDATE SDCARD_TPC SET POS=@POS WHERE  (ID=@ID)";

            cmdDel = new WTCommand(cmd, conn);
            cmdDel.AddParameter("@POS", SqlDbType.Int, 4, COL_POS);
            if (conn.isOleDb)
            {
                cmdDel.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
            }
            else
            {
                cmdDel.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            }
            daSel.SetUpdateCommand(cmdDel);

            daSel.SetTransaction(tr);
            #endregion

            daSel.Fill(tbSel);

            bool bFound = false;
            string sPos = string.Empty;
            int idx = 0;

            while (idx < tbSel.Rows.Count)
            {
                if (bFound)
                {
                    tbSel.Rows[idx][COL_POS] = idx - 1;
                    idx++;
                }
                else if (tbSel.Rows[idx][COL_IDDISPOSITIVO].ToString() == idStr.ToString())
                {
                    bFound = true;
                    tbSel.Rows[idx].Delete();
                    idx++;
                }
                else
                {
                    tbSel.Rows[idx][COL_POS] = idx;
                    idx++;
                }
            }

            if (bFound)
                daSel.update(tbSel);

            ret = true;

            return ret;
        }

        /// <summary>
        /// Returns true only when a pass commits. It returns false after 301 failed passes, or when
        /// opening the connection, filling the table or scanning the logs throws, since those steps
        /// sit outside the retried block.
        /// </summary>
        public static bool AllineaTPC(WTConnection conn)
        {
            bool ret = false;

            try
            {
                // The log queries below run on this connection outside any transaction, so it must
                // be open.
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                DataTable tbSD = new DataTable();

                // Holds the ids of instruments with no log rows, as long or Guid to match the
                // connection type.
                ArrayList idDispDel = new ArrayList();
                WTTransaction tr = null;
                int idx = 0;
                bool bOk = false;

                #region Commands

                // Select
                WTDataAdapter daSel = new WTDataAdapter("SELECT * FROM SDCARD_TPC", conn);
                // The builder derives the adapter's insert, update and delete commands from SELECT
                // * FROM SDCARD_TPC, which the final update call relies on.
                WTCommandBuilder cmdBldr = new WTCommandBuilder(daSel);

                #endregion

                // idx counts failed passes, so passes 0 through 300 are tried, at most 301. Every
                // failure with idx below 300 waits about 2.01 s, so the worst case is 300 waits,
                // roughly 603 s.
                while (!bOk && idx <= 300)
                {
                    // Each pass rereads the table, so a retry works on current rows rather than on
                    // those from the failed pass.
                    tbSD.Clear();
                    idDispDel.Clear();
                    daSel.Fill(tbSD);

                    #region Command
                    WTCommand cmd = new WTCommand("SELECT  MIN(DATA) AS minData FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @ID)", conn);
                    if (conn.isOleDb)
                    {
                        cmd.AddParameter("@ID", SqlDbType.BigInt, 8);
                    }
                    else
                    {
                        cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                    }
                    #endregion
                    // Walking from the last row to the first means a row removed by Delete never
                    // shifts one still to be visited.
                    for (int irow = tbSD.Rows.Count - 1; irow >= 0; irow--)
                    {
                        if (conn.isOleDb)
                        {
                            cmd.SetParameter("@ID", Convert.ToInt64(tbSD.Rows[irow][COL_IDDISPOSITIVO].ToString()));
                        }
                        else
                        {
                            cmd.SetParameter("@ID", new Guid(tbSD.Rows[irow][COL_IDDISPOSITIVO].ToString()));
                        }
                        object o = cmd.ExecuteScalar();
                        // MIN over no matching rows yields NULL, so DBNull means the instrument
                        // has no logged data. Its id is then queued for deletion from
                        // DISPOSITIVI_CORRENTI and its SDCARD_TPC row is marked deleted.
                        if (o == DBNull.Value)
                        {
                            if (conn.isOleDb)
                            {
                                idDispDel.Add(Convert.ToInt64(tbSD.Rows[irow][COL_IDDISPOSITIVO].ToString()));
                            }
                            else
                            {
                                idDispDel.Add(new Guid(tbSD.Rows[irow][COL_IDDISPOSITIVO].ToString()));
                            }
                            tbSD.Rows[irow].Delete();
                        }
                        else
                        {
                            // Otherwise DATA_PRIMO becomes the earliest logged DATA for that
                            // instrument.
                            tbSD.Rows[irow][COL_DATA_PRIMO] = (DateTime)o;
                        }
                    }

                    // The writes run on a fresh connection built from the same connection string,
                    // which is opened and disposed within each pass.
                    WTConnection conn2 = new WTConnection(conn.connectionString);
                    if (conn2.State != ConnectionState.Open)
                        conn2.Open();
                    tr = conn2.BeginTrans();

                    try
                    {
                        string s = "DELETE FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO = @IDDISP)";
                        WTCommand cmdDelDispCor = new WTCommand(s, conn2, tr);
                        if (conn2.isOleDb)
                        {
                            cmdDelDispCor.AddParameter("@IDDISP", SqlDbType.BigInt, 8);
                        }
                        else
                        {
                            cmdDelDispCor.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16);
                        }

                        // For each queued id, the detail rows are deleted before the
                        // DISPOSITIVI_CORRENTI row with the same IDDISPOSITIVO.
                        s = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISP)";
                        WTCommand cmdDelDispCorDett = new WTCommand(s, conn2, tr);
                        if (conn2.isOleDb)
                        {
                            cmdDelDispCorDett.AddParameter("@IDDISP", SqlDbType.BigInt, 8);
                        }
                        else
                        {
                            cmdDelDispCorDett.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16);
                        }

                        for (int i = 0; i < idDispDel.Count; i++)
                        {
                            if (conn2.isOleDb)
                            {
                                cmdDelDispCorDett.SetParameter("@IDDISP", Convert.ToInt64(idDispDel[i]));
                                cmdDelDispCor.SetParameter("@IDDISP", Convert.ToInt64(idDispDel[i]));
                            }
                            else
                            {
                                cmdDelDispCorDett.SetParameter("@IDDISP", (Guid)idDispDel[i]);
                                cmdDelDispCor.SetParameter("@IDDISP", (Guid)idDispDel[i]);
                            }

                            cmdDelDispCorDett.ExecuteNonQuery();
                            cmdDelDispCor.ExecuteNonQuery();
                        }

                        // Pointing the adapter at conn2 and tr puts the SDCARD_TPC deletions and
                        // DATA_PRIMO updates in the same transaction as the deletes above, so one
                        // commit applies all of them.
                        daSel.SetConnection(conn2);
                        daSel.SetTransaction(tr);
                        daSel.update(tbSD);

                        tr.Commit();

                        bOk = true;
                    }
                    catch (SqlException)
                    {
                        #region Inutile...
                        // Any failure rolls back the whole pass; the three catch blocks differ
                        // only in the exception type they handle.
                        if (tr != null)
                        {
                            tr.Rollback();
                        }

                        if (idx < 300)
                        {
                            // Attendo la terminazione dell'altra connessione
                            AutoResetEvent resetEvent = new AutoResetEvent(false);
                            // 2 seconds and 10 milliseconds; nothing ever sets the fresh
                            // unsignalled event, so WaitOne simply waits out the timeout.
                            TimeSpan tout = new TimeSpan(0, 0, 0, 2, 10);
                            resetEvent.WaitOne(tout, false);
                            resetEvent.Close();
                            idx += 1;
                        }
                        else
                        {
                            idx += 1;
                        }
                        #endregion
                    }
                    catch (DBConcurrencyException)
                    {
                        #region Inutile...
                        if (tr != null)
                        {
                            tr.Rollback();
                        }

                        if (idx < 300)
                        {
                            // Attendo la terminazione dell'altra connessione
                            AutoResetEvent resetEvent = new AutoResetEvent(false);
                            TimeSpan tout = new TimeSpan(0, 0, 0, 2, 10);
                            resetEvent.WaitOne(tout, false);
                            resetEvent.Close();
                            idx += 1;
                        }
                        else
                        {
                            idx += 1;
                        }
                        #endregion
                    }
                    catch (Exception)
                    {
                        #region Inutile...
                        if (tr != null)
                        {
                            tr.Rollback();
                        }

                        if (idx < 300)
                        {
                            // Attendo la terminazione dell'altra connessione
                            AutoResetEvent resetEvent = new AutoResetEvent(false);
                            TimeSpan tout = new TimeSpan(0, 0, 0, 2, 10);
                            resetEvent.WaitOne(tout, false);
                            resetEvent.Close();
                            idx += 1;
                        }
                        else
                        {
                            idx += 1;
                        }
                        #endregion
                    }
                    finally
                    {
                        // Runs after success and after every failure, so no pass leaves an open
                        // transaction or connection behind.
                        tr.Dispose();
                        tr = null;

                        if (conn2.State == ConnectionState.Open)
                            conn2.Close();
                        conn2.Dispose();
                        conn2 = null;

                        daSel.SetConnection(conn);
                    }
                }
                // The outer catch swallows every exception, which leaves ret false.
                ret = bOk;
            }
            catch
            {
            }


            return ret;
        }
    }
}
