using System;
using System.Data;
using System.Collections.Generic;
#if (WindowsCE)
using PeltaDex;
#else
using PeltaDex;
#endif
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Accesso ai dati della tabella SDCARD_TPC.
    /// </summary>
    public class dtSDCardTPC
    {
        private const string ROW_SEL = "SELECT  DISPOSITIVI_CORRENTI.DESCRI, SDCARD_TPC.IDDISPOSITIVO, SDCARD_TPC.POS, SDCARD_TPC.DATA_PRIMO, SDCARD_TPC.DATA_ULTIMO, DISPOSITIVI_CORRENTI.SERIAL_NR " +
                                              "FROM DISPOSITIVI_CORRENTI " +
                                              "INNER JOIN SDCARD_TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = SDCARD_TPC.IDDISPOSITIVO " +
                                              "ORDER BY POS";

        public const string COL_NOME = "DESCRI";
        public const string COL_IDDISPOSITIVO = "IDDISPOSITIVO";
        public const string COL_POS = "POS";
        public const string COL_DATA_PRIMO = "DATA_PRIMO";
        public const string COL_DATA_ULTIMO = "DATA_ULTIMO";
        public const string COL_SERIAL_NR = "SERIAL_NR";

        private DBConnection _conn;

        public dtSDCardTPC(DBConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Carica in tabella i dati
        /// </summary>
        /// <returns>Tabella dati</returns>
        public DataTable Load()
        {
            DataTable dataTab = null;
            try
            {
                if (_conn != null)
                {
                    dataTab = new DataTable();  // table to retrieve data
                    WTDataAdapter dataAdapter = new WTDataAdapter(ROW_SEL, (WTConnection)_conn);
                    dataAdapter.Fill(dataTab);
                }
            }
            catch
            {
                dataTab = null;
            }

            return dataTab;
        }
        /// <summary>
        /// Elimina uno strumento da SDCARD_TPC e ricalcola le posizioni degli altri
        /// </summary>
        /// <param name="idStr">ID strumento</param>
        /// <param name="conn">	connessione</param>
        /// <param name="tr">transazione</param>
        /// <returns>false se la transazione non è valida</returns>
        public static bool EliminaStrumento(System.Guid idStr, WTConnection conn, WTTransaction tr)
        {
            if (tr == null)
            {
                return (false);
            }

            bool bEliminato = false;
            DataTable dt = new DataTable();
            string sql = "";

            //elimino da SDCARD_TPC
            sql = "DELETE FROM SDCARD_TPC WHERE (ID=@ID)";
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM SDCARD_TPC ORDER BY POS", conn);
            WTCommand selCmd = new WTCommand(sql, conn);
            selCmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            da.SetDeleteCommand(selCmd);

            //update
            sql = "UPDATE SDCARD_TPC SET POS=@POS WHERE  (ID=@ID)";
            selCmd = new WTCommand(sql, conn);
            selCmd.AddParameter("@POS", SqlDbType.Int, 4, COL_POS);
            selCmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            da.SetUpdateCommand(selCmd);

            da.SetTransaction(tr);
            da.Fill(dt);

            bool bFound = false;
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                if (bFound)
                {
                    dt.Rows[n][COL_POS] = n - 1;
                }
                else
                {
                    if (dt.Rows[n][COL_IDDISPOSITIVO].ToString() == idStr.ToString())
                    {
                        bFound = true;
                        dt.Rows[n].Delete();
                    }
                    else
                    {
                        dt.Rows[n][COL_POS] = n;
                    }
                }
            }
            if (bFound)
            {
                da.update(dt);
            }

            bEliminato = true;

            return (bEliminato);
        }
        public static bool EliminaStrumento(long idStr, WTConnection conn, WTTransaction tr)
        {
            if (tr == null)
            {
                return (false);
            }

            bool bEliminato = false;
            DataTable dt = new DataTable();
            string sql = "";

            //elimino da SDCARD_TPC
            sql = "DELETE FROM SDCARD_TPC WHERE (ID=@ID)";
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM SDCARD_TPC ORDER BY POS", conn);
            WTCommand selCmd = new WTCommand(sql, conn);
            if (conn.isSQLite || conn.isOleDb)
            {
                selCmd.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
            }
            else
            {
                selCmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            }
            da.SetDeleteCommand(selCmd);

            //update
            sql = "UPDATE SDCARD_TPC SET POS=@POS WHERE  (ID=@ID)";
            selCmd = new WTCommand(sql, conn);
            selCmd.AddParameter("@POS", SqlDbType.Int, 4, COL_POS);
            if (conn.isSQLite || conn.isOleDb)
            {
                selCmd.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
            }
            else
            {
                selCmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
            }
            da.SetUpdateCommand(selCmd);

            da.SetTransaction(tr);
            da.Fill(dt);

            bool bFound = false;
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                if (bFound)
                {
                    dt.Rows[n][COL_POS] = n - 1;
                }
                else
                {
                    if (dt.Rows[n][COL_IDDISPOSITIVO].ToString() == idStr.ToString())
                    {
                        bFound = true;
                        dt.Rows[n].Delete();
                    }
                    else
                    {
                        dt.Rows[n][COL_POS] = n;
                    }
                }
            }
            if (bFound)
            {
                da.update(dt);
            }

            bEliminato = true;

            return (bEliminato);
        }

        /// <summary>
        /// Controlla se ci sono strumenti in SDCARD_TPC senza dati e se ci sono li elimina.
        /// </summary>
        /// <param name="conn">connessione</param>
        /// <returns>true se l'allineamento è stato salvato</returns>
        public static bool AllineaTPC(WTConnection conn)
        {
           bool bStatus = false;
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                DataTable dt = new DataTable();
                List<object> strumenti = new List<object>();

                WTTransaction myTrans = null;
                int errori = 0;
                bool bUpdatata = false;
                WTDataAdapter da = new WTDataAdapter("SELECT * FROM SDCARD_TPC",conn);
                new WTCommandBuilder(da);

                while (!bUpdatata && errori<=300)
                {
                    dt.Clear();
                    strumenti.Clear();
                    da.SetConnection(conn);
                    da.Fill(dt);
                    WTCommand cmd = new WTCommand("SELECT  MIN(DATA) AS minData FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @ID)", conn);
                    if(conn.isSQLite || conn.isOleDb)
                        cmd.AddParameter("@ID", SqlDbType.BigInt, 8);
                    else
                        cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                    object tmp;
                    for (Int32 i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        if(conn.isSQLite || conn.isOleDb)
                            cmd.SetParameter("@ID", Convert.ToInt64(dt.Rows[i][COL_IDDISPOSITIVO].ToString()));
                        else
                            cmd.SetParameter("@ID", new Guid(dt.Rows[i][COL_IDDISPOSITIVO].ToString()));
                        tmp = cmd.ExecuteScalar( );
                        if (tmp == System.DBNull.Value)
                        {
                            if(conn.isSQLite || conn.isOleDb)
                                strumenti.Add(Convert.ToInt64(dt.Rows[i][COL_IDDISPOSITIVO].ToString()));
                            else
                                strumenti.Add(new Guid(dt.Rows[i][COL_IDDISPOSITIVO].ToString()));
                            dt.Rows[i].Delete();
                        }
                        else if (conn.isSQLite)
                        {
                            dt.Rows[i][COL_DATA_PRIMO] = tmp;
                        }
                        else
                        {
                            dt.Rows[i][COL_DATA_PRIMO] = (DateTime)tmp;
                        }
                    }

                    WTConnection conn1 = new WTConnection(conn.connectionString);
                    if (conn1.State != ConnectionState.Open)
                    {
                        conn1.Open();
                    }
                    myTrans = conn1.BeginTrans( );
                    try
                    {
                        string sql = "DELETE FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO = @IDDISP)";
                        WTCommand cmd1 = new WTCommand(sql, conn1, myTrans);
                        if (conn1.isSQLite || conn1.isOleDb)
                            cmd1.AddParameter("@IDDISP", SqlDbType.BigInt, 8);
                        else
                            cmd1.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16);
                        sql = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISP)";
                        WTCommand cmd2 = new WTCommand(sql, conn1, myTrans);
                        if (conn1.isSQLite || conn1.isOleDb)
                            cmd2.AddParameter("@IDDISP", SqlDbType.BigInt, 8);
                        else
                            cmd2.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16);
                        for (Int32 j = 0; j < strumenti.Count; j++)
                        {
                            if (conn1.isSQLite || conn1.isOleDb)
                            {
                                cmd2.SetParameter("@IDDISP", Convert.ToInt64(strumenti[j]));
                                cmd1.SetParameter("@IDDISP", Convert.ToInt64(strumenti[j]));
                            }
                            else
                            {
                                cmd2.SetParameter("@IDDISP", (System.Guid)strumenti[j]);
                                cmd1.SetParameter("@IDDISP", (System.Guid)strumenti[j]);
                            }
                            cmd2.ExecuteNonQuery();
                            cmd1.ExecuteNonQuery();
                        }
                        da.SetConnection(conn1);
                        da.SetTransaction(myTrans);
                        da.update(dt);
                        myTrans.Commit( );
                        bUpdatata = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (myTrans != null)
                        {
                            myTrans.Rollback();
                        }
                        if (errori < 300)
                        {
                            //attendo 2,01 secondi e poi riprovo, se ci sono stati altri problemi
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(ts, false);
                            autoEvent.Close();
                            errori++;
                        }
                        else
                        {
                            errori++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (myTrans != null)
                        {
                            myTrans.Rollback();
                        }
                        if (errori < 300)
                        {
                            //attendo 2,01 secondi e poi riprovo, se ci sono stati altri problemi
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(ts, false);
                            autoEvent.Close();
                            errori++;
                        }
                        else
                        {
                            errori++;
                        }
                    }
                    catch (Exception)
                    {
                        if (myTrans != null)
                        {
                            myTrans.Rollback();
                        }
                        if (errori < 300)
                        {
                            //attendo 2,01 secondi e poi riprovo, se ci sono stati altri problemi
                            System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            autoEvent.WaitOne(ts, false);
                            autoEvent.Close();
                            errori++;
                        }
                        else
                        {
                            errori++;
                        }
                    }
                    finally
                    {
                        myTrans.Dispose();
                        myTrans = null;
                        if (conn1.State == ConnectionState.Open)
                        {
                            conn1.Close();
                        }
                        conn1.Dispose();
                        conn1 = null;
                    }
                }
                bStatus = bUpdatata;
            }
            catch { }
            return (bStatus);
        }
    }
}
