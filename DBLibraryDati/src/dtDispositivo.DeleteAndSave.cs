/*
 * Archives or permanently removes a device and loads its monitoring data. Each write method opens
 * a fresh connection for every attempt and runs its statements in one transaction. If any
 * exception occurs, the transaction is rolled back, the method waits, and the attempt is repeated
 * (Delete and DeleteComplete repeat only a deadlock or concurrency error).
 * The full removal clears the current-device row and its log tables. It then hands the same
 * connection and transaction to the TPC or SD-card helper and to the map helper, so every delete
 * commits or rolls back together. Salva pushes the pending detail and configuration changes held
 * in _ds, and AggiungiMonitoraggi appends the device's enabled monitoring and status rows to
 * tables in _ds.
 */
#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;

using DBLibrary.Connessione;

#endregion

namespace DBLibrary.Dati
{	
#region dtDispositivo
	public partial class dtDispositivo
	{
		/// <summary>
		/// Moves a device from DISPOSITIVI_CORRENTI into DISPOSITIVI_DISMESSI. It copies the row,
		/// stamped with today's date, and then deletes the original. It returns true once an
		/// attempt commits and false when every attempt fails.
		/// </summary>
		public bool Delete(long IDDisp)
		{
			bool bRit=true;	
			try
			{
				WTTransaction trans=null;

				int iRetry =0;
				
				bool boutRetry = false;

				string sql;		

				// Runs while iRetry is 0 through 300, so there are at most 301 attempts. boutRetry
				// becomes true only after a commit, which ends the loop.
				while (!boutRetry && iRetry <= 300)
				{
					// Each attempt builds and opens its own connection, and the finally block
					// closes and disposes it, so no connection outlives a failed attempt.
					WTConnection conn = new WTConnection(_sConn);
					
					//SE LA CONNESSIONE NON è APERTA ADESSO VIENE APERTA
					if (conn.State != ConnectionState.Open)
					{
						conn.Open();
					}

					trans = conn.BeginTrans();
                
					try
					{
						// The copy has to run before the delete in the same transaction; reversing
						// them would leave nothing to archive.
						sql = "INSERT INTO DISPOSITIVI_DISMESSI (IDDISPOSITIVO, IDMODULO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], DATA_DISMISSIONE )";
						sql=sql + " SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDMODULO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.NOTE, @DT ";
						sql=sql +" FROM DISPOSITIVI_CORRENTI ";
						sql=sql +" WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
						WTCommand cmd=new WTCommand(sql,conn,trans);
                        // DateTime.Today carries a midnight time, so the archive date holds only
                        // the calendar day.
                        cmd.sqlCommand.Parameters.AddWithValue("@DT", DateTime.Today);
						cmd.ExecuteNonQuery();

						// If IDDisp matches no row, both statements affect zero rows and the
						// attempt still commits, so the method reports success.
						sql = "DELETE FROM DISPOSITIVI_CORRENTI ";
						sql=sql +" WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
						cmd=new WTCommand(sql,conn,trans);
						cmd.ExecuteNonQuery();

						trans.Commit();

						boutRetry=true;
					}
					catch (SqlException e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						// only a deadlock clears on its own; any other SQL error is not tried again
						if (e.Number != 1205) iRetry = 300;
						
						// Only attempts 0 to 299 wait before retrying. The failure at iRetry 300
						// just increments to 301 and ends the loop, so the worst case, a device
						// that keeps deadlocking, spends about 300 × 2.01 s, roughly ten minutes, waiting.
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							// TimeSpan(0,0,0,2,10) is 2 seconds plus 10 milliseconds. WaitOne on
							// an unsignalled event simply blocks the calling thread for that long.
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (DBConcurrencyException e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (Exception e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						// a non-SQL error does not clear on its own, so no further attempt is made
						iRetry = 300;
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					finally
					{
						// Runs after every attempt, successful or not, so the next iteration
						// starts with a brand-new connection and transaction.
						if (trans != null) trans.Dispose();
						trans=null;

						if (conn.State == ConnectionState.Open)
						{
							conn.Close();
						}
						conn.Dispose();
						conn = null;
					}
				}
				
				// The result is true only if some attempt reached the commit.
				bRit=boutRetry;
			}
			catch
			{
				bRit=false;
			}
			return bRit;
		}

        /// <summary>
        /// Deletes a device identified by a Guid, along with its detail rows, logs and log details.
        /// It then removes its TPC or SD-card registration, its planned-cycle sync and its map
        /// links, all in one transaction. sMSG is given the message of the last failed attempt.
        /// </summary>
        public bool DeleteComplete(Guid IDDisp, bool bIs_SDCARD, ref string sMSG)
        {
            // Starts by assuming SQL Server 9 or later. The version probe below lowers it to 8 for
            // older servers, which changes how LOG_DISPOSITIVI_DETTAGLIO is cleared.
            int iVersioneSQL = 9;
            bool bRit = true;

            try             {
                WTTransaction trans = null;

                int iRetry = 0;

                bool boutRetry = false;

                string sql;

                while (!boutRetry && iRetry <= 300)
                {
                    WTConnection conn = new WTConnection(_sConn);

                    //SE LA CONNESSIONE NON è APERTA ADESSO VIENE APERTA
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    
                    try
                    {
                        // The version query runs on the connection before the transaction begins,
                        // so it is not part of the work that gets committed or rolled back.
                        string sql1 = "SELECT @@version AS Version;";
                        WTDataAdapter da = new WTDataAdapter(sql1, conn);
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            string version = dt.Rows[0][0].ToString();
                            // @@version text has the form "… - 9.00.5000 …". Taking the text
                            // between " - " and the next dot gives "9", so major is 9 and iVersioneSQL
                            // stays 9; a leading "8" sets iVersioneSQL to 8.
                            int startPosition = version.IndexOf(" - ");
                            int endPosition = version.IndexOf(".", startPosition + 3);
                            int major = int.Parse(version.Substring(startPosition + 3, endPosition - (startPosition + 3)).Trim());
                            if (major < 9)
                                iVersioneSQL = 8;
                        }

                        // The transaction is opened after the probe, so every delete below and the
                        // helper calls share it.
                        trans = conn.BeginTrans();

                        sql = "DELETE FROM DISPOSITIVI_CORRENTI ";
                        // The Guid is written between single quotes because SQL Server needs it as
                        // a string literal to compare with a uniqueidentifier column.
                        sql = sql + " WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                        WTCommand cmd = new WTCommand(sql, conn, trans);
                        cmd.ExecuteNonQuery();

                        sql = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO ";
                        sql = sql + " WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                        cmd = new WTCommand(sql, conn, trans);
                        cmd.ExecuteNonQuery();

                        sql = "DELETE FROM LOG_DISPOSITIVI";
                        sql = sql + " WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                        cmd = new WTCommand(sql, conn, trans);
                        cmd.ExecuteNonQuery();

                        // For servers below 9, a single plain DELETE is used. Newer servers delete
                        // in batches of 1000 rows, so each statement stays small.
                        if (iVersioneSQL == 8)
                            sql = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO";
                        else
                            sql = @"DELETE TOP (1000) FROM LOG_DISPOSITIVI_DETTAGLIO";
                        sql = sql + " WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "')";
                        cmd = new WTCommand(sql, conn, trans);
                        // Repeats the same command while a run reports 1000 or more rows. For 2500
                        // matching rows, the batched form returns 1000, 1000 and then 500, and the
                        // loop stops. With the plain form, 1500 rows come back on the first run
                        // and 0 on the second.
                        int iNumRecords = cmd.ExecuteNonQuery();
                        // se cancello solo 1000 record alla prima esecuzione significa che ce ne sono altri 
                        // quindi proseguo fino a che non ho ancora cancellato record
                        while (iNumRecords >= 1000)
                        {
                            iNumRecords = cmd.ExecuteNonQuery();
                        }

                        // Devices that are not SD-card devices are removed through dtTPC, and
                        // their planned-cycle synchronisation is deleted with CIC_DEL. SD-card
                        // devices go through dtSDCardTPC instead.
                        if (!bIs_SDCARD)
                        {
                            Guid idnodo = Guid.Empty;
                            // idnodo is filled by the helper through ref but is not read
                            // afterwards.
                            bRit = dtTPC.EliminaStrumento(IDDisp, conn, trans, ref idnodo);
                            // Elimino anche la sincronizzazione dei cicli pianificati
                            sql = CIC_DEL;
                            // CIC_DEL receives the device id as a 16-byte uniqueidentifier
                            // parameter named @IDDISPOSITIVO, inside the same transaction.
                            WTCommand cmdCIC = new WTCommand(sql, conn, trans);
                            cmdCIC.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, IDDisp);
                            cmdCIC.ExecuteNonQuery();
                        }
                        else
                        {
                            bRit = dtSDCardTPC.EliminaStrumento(IDDisp, conn, trans);
                        }
                        // The map removal runs only when the TPC or SD-card helper succeeded, so
                        // a false result from either helper decides a rollback.
                        if (bRit)
                            bRit = dtMaps.EliminaStrumento(IDDisp, conn, trans);

                        // A false result rolls back every delete made in this attempt.
                        if (bRit)
                            trans.Commit();
                        else
                            trans.Rollback();


                        // The loop also ends after a rollback caused by a helper returning false;
                        // only a deadlock or concurrency error leads to another attempt.
                        boutRetry = true;
                    }
                    catch (SqlException ex)
                    {
                        sMSG = ex.Message;
                        if (trans != null) trans.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) iRetry = 300;

                        if (iRetry < 300)
                        {
                            //This method re-blocks the ? active? thread
                            System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
                            myEvent.WaitOne(x, false);
                            myEvent.Close();

                            iRetry++;
                        }
                        else
                        {
                            iRetry++;
                        }
                    }
                    catch (DBConcurrencyException ex)
                    {
                        sMSG = ex.Message;
                        if (trans != null) trans.Rollback();

                        if (iRetry < 300)
                        {
                            //This method re-blocks the ? active? thread
                            System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
                            myEvent.WaitOne(x, false);
                            myEvent.Close();

                            iRetry++;
                        }
                        else
                        {
                            iRetry++;
                        }
                    }
                    catch (Exception ex)
                    {
                        sMSG = ex.Message;
                        if (trans != null) trans.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        iRetry = 300;

                        if (iRetry < 300)
                        {
                            //This method re-blocks the ? active? thread
                            System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
                            myEvent.WaitOne(x, false);
                            myEvent.Close();

                            iRetry++;
                        }
                        else
                        {
                            iRetry++;
                        }
                    }
                    finally
                    {
                        if (trans != null) trans.Dispose();
                        trans = null;

                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
                // Attempts used up without reaching the commit leave nothing deleted.
                if (!boutRetry) bRit = false;
            }
            catch(Exception e)
            {
                // Reached only when something escapes the retry loop, such as an exception thrown
                // inside finally. The message is returned through sMSG and the result is false.
                sMSG = e.Message;
                bRit = false;
            }
            return bRit;
        }
        /// <summary>
        /// Same removal for a numeric device id. Its path depends on the connection type: an OleDb
        /// connection skips the version probe and the map links, while the other path behaves like
        /// the Guid overload.
        /// </summary>
        public bool DeleteComplete(long IDDisp, bool bIs_SDCARD, ref string sMSG)
		{
            int iVersioneSQL = 9;
            bool bRit=true;	
			try
			{
				WTTransaction trans=null;

                int iRetry = 0;
				
				bool boutRetry = false;

				string sql;		

				while (!boutRetry && iRetry <= 300)
				{
					WTConnection conn = new WTConnection(_sConn);
					
					//SE LA CONNESSIONE NON è APERTA ADESSO VIENE APERTA
					if (conn.State != ConnectionState.Open)
					{
						conn.Open();
					}

					try
					{
                        // On OleDb, each table is cleared with a plain DELETE, and
                        // DISPOSITIVI_CORRENTI_DETTAGLIO is cleared as well.
                        if (conn.isOleDb)
                        {
                            trans = conn.BeginTrans();
                            sql = "DELETE FROM DISPOSITIVI_CORRENTI ";
                            // Numeric ids are concatenated without quotes because the compared
                            // column holds a number.
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            WTCommand cmd = new WTCommand(sql, conn, trans);
                            cmd.ExecuteNonQuery();

                            sql = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
                            cmd = new WTCommand(sql, conn, trans);
                            cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                            cmd.ExecuteNonQuery();

                            sql = "DELETE FROM LOG_DISPOSITIVI";
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sql, conn, trans);
                            cmd.ExecuteNonQuery();

                            sql = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO";
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sql, conn, trans);
                            int iNumRecords = cmd.ExecuteNonQuery();
                            // With a plain DELETE the first run removes every match, so a second
                            // run happens only when 1000 or more rows were deleted, and that run
                            // returns 0.
                            while (iNumRecords >= 1000)
                            {
                                iNumRecords = cmd.ExecuteNonQuery();
                            }

                            if (!bIs_SDCARD)
                            {
                                Guid idnodo = Guid.Empty;
                                bRit = dtTPC.EliminaStrumento(IDDisp, conn, trans, ref idnodo);
                                // Elimino anche la sincronizzazione dei cicli pianificati
                                sql = CIC_DEL;
                                WTCommand cmdCIC = new WTCommand(sql, conn, trans);
                                // On this path the id is passed to CIC_DEL as an 8-byte BigInt.
                                cmdCIC.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                                cmdCIC.ExecuteNonQuery();
                            }
                            else
                            {
                                bRit = dtSDCardTPC.EliminaStrumento(IDDisp, conn, trans);
                            }
                        }
                        else
                        {
                            // Same version probe as the Guid overload: servers below major version
                            // 9 switch to a single plain delete of the log details.
                            string sql1 = "SELECT @@version AS Version;";
                            WTDataAdapter da = new WTDataAdapter(sql1, conn);
                            DataTable dt = new DataTable();
                            da.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                string version = dt.Rows[0][0].ToString();
                                int startPosition = version.IndexOf(" - ");
                                int endPosition = version.IndexOf(".", startPosition + 3);
                                int major = int.Parse(version.Substring(startPosition + 3, endPosition - (startPosition + 3)).Trim());
                                if (major < 9)
                                    iVersioneSQL = 8;
                            }

                            trans = conn.BeginTrans();

                            // Like the OleDb path, this path also deletes from
                            // DISPOSITIVI_CORRENTI_DETTAGLIO.
                            sql = "DELETE FROM DISPOSITIVI_CORRENTI ";
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            WTCommand cmd = new WTCommand(sql, conn, trans);
                            cmd.ExecuteNonQuery();

                            sql = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
                            cmd = new WTCommand(sql, conn, trans);
                            cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                            cmd.ExecuteNonQuery();

                            sql = "DELETE FROM LOG_DISPOSITIVI";
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sql, conn, trans);
                            cmd.ExecuteNonQuery();
                            if (iVersioneSQL == 8)
                                sql = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO";
                            else
                                sql = @"DELETE TOP (1000) FROM LOG_DISPOSITIVI_DETTAGLIO";
                            sql = sql + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ")";
                            cmd = new WTCommand(sql, conn, trans);
                            int iNumRecords = cmd.ExecuteNonQuery();
                            // se cancello solo 1000 record alla prima esecuzione significa che ce ne sono altri 
                            // quindi proseguo fino a che non ho ancora cancellato record
                            while (iNumRecords >= 1000)
                            {
                                iNumRecords = cmd.ExecuteNonQuery();
                            }

                            if (!bIs_SDCARD)
                            {
                                Guid idnodo = Guid.Empty;
                                bRit = dtTPC.EliminaStrumento(IDDisp, conn, trans, ref idnodo);
                                // Elimino anche la sincronizzazione dei cicli pianificati
                                sql = CIC_DEL;
                                WTCommand cmdCIC = new WTCommand(sql, conn, trans);
                                cmdCIC.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, IDDisp);
                                cmdCIC.ExecuteNonQuery();
                            }
                            else
                            {
                                bRit = dtSDCardTPC.EliminaStrumento(IDDisp, conn, trans);
                            }

                            // Map links are removed only when the connection reports isSql and
                            // the TPC or SD-card helper succeeded, so a false result of either rolls back.
                            if (conn.isSql && bRit)
                                bRit = dtMaps.EliminaStrumento(IDDisp, conn, trans);
                        }
                        // Shared by both paths: a false result from the last helper that ran
                        // undoes the whole attempt.
                        if (bRit)
                            trans.Commit();
                        else
                            trans.Rollback();

						boutRetry=true;
					}
					catch (SqlException e)
					{
						sMSG=e.Message;
						
						if (trans!=null) trans.Rollback();
						// only a deadlock clears on its own; any other SQL error is not tried again
						if (e.Number != 1205) iRetry = 300;
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (DBConcurrencyException e)
					{
						sMSG=e.Message;
						
						if (trans!=null) trans.Rollback();
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (Exception e)
					{
						sMSG=e.Message;
						
						if (trans!=null) trans.Rollback();
						// a non-SQL error does not clear on its own, so no further attempt is made
						iRetry = 300;
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					finally
					{
						if (trans != null) trans.Dispose();
						trans=null;

						if (conn.State == ConnectionState.Open)
						{
							conn.Close();
						}
						conn.Dispose();
						conn = null;
					}
				}
				// Attempts used up without reaching the commit leave nothing deleted.
				if (!boutRetry) bRit = false;
			}
			catch(Exception e)
			{
                sMSG = e.Message;
                bRit=false;
			}
			return bRit;
		}

		/// <summary>
		/// Writes the pending changes in _ds to the detail and configuration tables in one
		/// transaction, retrying on failure. It returns true once an attempt commits.
		/// </summary>
		public bool Salva()
		{
			bool bRit=true;		
			try
			{
				WTTransaction trans = null;

				int iRetry = 0;

                bool boutRetry = false;

                // A backup of _ds is taken once, before any attempt, so that later attempts can be
                // restored from it.
                _da_DETT.DataBackup_Backup(_ds);
                
                while (!boutRetry && iRetry <= 300)
				{
					WTConnection conn = new WTConnection(_sConn);
					
					//SE LA CONNESSIONE NON è APERTA ADESSO VIENE APERTA
					if (conn.State != ConnectionState.Open)
					{
						conn.Open();
					}

					trans = conn.BeginTrans();
                
					try
					{
                        // Every attempt after the first restores _ds from that backup before
                        // updating again, so each retry starts from the same data.
                        if (iRetry >0 )
						    _da_DETT.DataBackup_Restore(ref _ds);

						// Both adapters are pointed at this attempt's connection and transaction
						// each time, because the previous connection was disposed in finally.
						_da_DETT.SetConnection(conn);
						_da_CONFIG.SetConnection(conn);
						_da_DETT.SetTransaction(trans);
						_da_CONFIG.SetTransaction(trans);

						// The detail table is written before the configuration table. Both run
						// under the same transaction, so one commit covers both or a rollback
						// undoes both.
						_da_DETT.update(_ds.Tables[dtDispositivo.DISP_TABDETTAGLIO]);
						_da_CONFIG.update(_ds.Tables[dtDispositivo.DISP_TABCONFIG]);

						trans.Commit();

						boutRetry=true;
					}
					catch (SqlException e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (DBConcurrencyException e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					catch (Exception e)
					{
						string sErr=e.Message;
						
						if (trans!=null) trans.Rollback();
						
						if (iRetry < 300)
						{
							//This method re-blocks the ? active? thread
							System.Threading.AutoResetEvent myEvent = new System.Threading.AutoResetEvent(false);
							System.TimeSpan x = new System.TimeSpan(0, 0, 0, 2, 10);
							myEvent.WaitOne(x, false);
							myEvent.Close();
							
							iRetry ++;
						}
						else
						{
							iRetry ++;
						}
					}
					finally
					{
						if (trans != null) trans.Dispose();
						trans=null;

						if (conn.State == ConnectionState.Open)
						{
							conn.Close();
						}
						conn.Dispose();
						conn = null;
					}
				}
				
                // The backup is reset after the loop whether or not any attempt succeeded.
                _da_DETT.DataBackup_Reset();
				bRit=boutRetry;
			}
			catch
			{
				bRit=false;
			}
			return bRit;
		}

        /// <summary>
        /// Appends the enabled monitoring rows and status rows of one device to the MON and STATO
        /// tables of _ds. It returns 0 on success and 1 on any exception. Existing rows are not
        /// cleared, so calling it twice adds the same rows twice.
        /// </summary>
        public int AggiungiMonitoraggi(Guid idDisp)
		{
            int iErrore=0;
			
			WTConnection conn=new WTConnection(_sConn);
			
			try
			{
				//SE LA CONNESSIONE NON è APERTA ADESSO VIENE APERTA
				if (conn.State != ConnectionState.Open)
				{
					conn.Open();
				}

				try
				{
					#region QUERY

					// Detail rows are joined to their device, to the description text for the
					// current language and to the variable type. Only rows with ABILITATO = 'S'
					// are kept. The NOLOCK hints read the description and variable tables without
					// taking shared locks.
					string sql="SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA_LOG, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI INNER JOIN VARIABILI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR "+
                        " WHERE (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + idDisp + "')" +
						 " AND (ABILITATO = 'S') AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";

					WTDataAdapter da=new WTDataAdapter(sql,conn);
					DataTable dt=new DataTable();
					
					da.Fill(dt);

					foreach(DataRow row in dt.Rows)
					{
						// Values are copied column by column using the query's column names, so
						// the MON table must contain every column the query returns. If one is
						// missing, an exception stops the copy after the rows already added and
						// the method returns 1.
						DataRow newRow=_ds.Tables[dtDispositivo.MON].NewRow() ;

						foreach (DataColumn c in dt.Columns)
						{
							newRow[c.ColumnName]=row[c.ColumnName];
						}

						_ds.Tables[dtDispositivo.MON].Rows.Add(newRow);
					}

					dt.Dispose();
					da.Dispose();

                    // Reads the device's current row, again only when ABILITATO is 'S'. SELECT *
                    // means the STATO table must hold every column of DISPOSITIVI_CORRENTI.
                    sql = "SELECT * FROM DISPOSITIVI_CORRENTI " +
                        " WHERE (IDDISPOSITIVO = '" + idDisp.ToString() + "')" +
                        " AND (ABILITATO = 'S')";

                    da = new WTDataAdapter(sql, conn);
                    dt = new DataTable();

                    da.Fill(dt);

                    foreach (DataRow row in dt.Rows)
                    {
                        DataRow newRow = _ds.Tables[dtDispositivo.STATO].NewRow();

                        foreach (DataColumn c in dt.Columns)
                        {
                            newRow[c.ColumnName] = row[c.ColumnName];
                        }

                        _ds.Tables[dtDispositivo.STATO].Rows.Add(newRow);
                    }

                    dt.Dispose();
                    da.Dispose();

					// No transaction is used here: both queries only read, and the rows go into
					// the in-memory dataset.
					iErrore=0;
					#endregion
				}
				catch(Exception e)
				{
					string a=e.Message;
					// Any failure during the queries or the copy sets the result to 1. Rows
					// already appended stay in _ds.
					iErrore=1;
				}
			}
			catch(Exception e)
			{
				string a=e.Message;
				iErrore=1;
			}
			finally
			{
				// The connection is always closed and disposed, whatever the outcome.
				if(conn!=null)
				{
					conn.Close();
					conn.Dispose();
					conn=null;
				}
			}
            return iErrore;
		}
	}
	#endregion
}
