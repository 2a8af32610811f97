/*
 * Reads monitored devices, their variables and their logged values into DataSets linked by
 * relations. It also loads, saves, deletes and updates the cycles planned on a device through the
 * shared _ds DataSet and the _da_CICLO adapter. DaiCiclo or DaiCicloDettagliato must run before
 * SalvaCiclo, because they create the DISP_TABCICLO table and attach the insert and update
 * commands that SalvaCiclo later runs inside a transaction. Every method opens its own
 * WTConnection from _sConn and closes it before returning, so the returned tables no longer hold a
 * live connection. The writers and DaiMonitoraggi retry failed attempts up to 301 times. The other
 * reads make a single attempt and report failure through null, an empty DataSet or whatever table
 * _ds already holds.
 */
namespace DBLibrary.Dati
{
	using System;
    using System.Data;
    using DBLibrary.Connessione;

	public partial class dtDispositivo
	{
        #region dati log

        /// <summary>
        /// Builds three tables: DATI_DISP for the devices in idDispositivo, DATI_VAR for the
        /// variables named in idVar, and DATI_LOG for their non-null values between dtInit and
        /// dtEnd. They are linked by DATI_DISP_VAR and DATI_VAR_LOG. Each idVar entry has the form
        /// "device,IDDESCRI" and is split at its first comma. Failures are swallowed: after the
        /// last failed attempt the caller gets the tables with their rows cleared, or a DataSet
        /// with no tables if the first Open threw.
        /// </summary>
        public DataSet DaiMonitoraggi(long[] idDispositivo, string[] idVar, DateTime dtInit, DateTime dtEnd)
        {
            DataSet dsRet = new DataSet();
            // Only the first attempt uses this connection. Each later attempt builds a new one at
            // the top of the loop, because the inner finally disposes oConn and sets it to null.
            WTConnection oConn = new WTConnection(_sConn);

            try
            {
                bool bFlag = false;
                int iTentativi = 0;
                // iTentativi runs from 0 to 300, so there are at most 301 attempts. On the final
                // failure the else branch raises the count to 301, which ends the loop with bFlag
                // still false.
                while (!bFlag && iTentativi <= 300)
                {
                    if (oConn == null) oConn = new WTConnection(_sConn);
                    // Open sits outside the inner try, so a failure here gets no retry. It goes
                    // straight to the outer catch, and dsRet is returned as it stands.
                    if (oConn.State != ConnectionState.Open) oConn.Open();
                    try
                    {
                        string msTable;
                        WTDataAdapter da = null;
                        //ver5.6.4 [7]
                        //carico l'elenco dei dispositivi da monitorare
                        string msFilter = " AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                        string msIdDispo = string.Empty;

                        // The IN clause is added only for a non-empty array. With no ids,
                        // DATI_DISP is filtered by language alone. Example: ids {3, 7} build
                        // msIdDispo ", 3, 7", which is trimmed below to "3, 7", and the filter
                        // ends with " AND (IDDISPOSITIVO IN (3, 7))".
                        if (idDispositivo.Length > 0)
                            msFilter += " AND (IDDISPOSITIVO IN (";

                        foreach (long l in idDispositivo)
                        {
                            msIdDispo += ", " + l.ToString();
                        }
                        
                        // Substring(2) drops the leading ", " that the loop leaves. For any
                        // non-empty array the string is longer than two characters, so the IN
                        // clause opened above is always closed here.
                        if ((msIdDispo != null) && (msIdDispo != "") && (msIdDispo.Length > 2))
                        {
                            msIdDispo = msIdDispo.Substring(2);
                            msFilter += msIdDispo + "))";
                        }

                        // msFilter is formatted into the chosen constant. The _ACCESS variant is
                        // used when oConn.isOleDb is true, and the _NOLOCK one otherwise.
                        msTable = string.Format(oConn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, msFilter);
                        // The same adapter serves all three fills: its select command is swapped
                        // before each later Fill, and each Fill targets its own named table.
                        da = new WTDataAdapter(msTable + " ORDER BY DESCRI", oConn);
                        da.Fill(dsRet, "DATI_DISP");
                        //
                        //ver5.6.4 [7]
                        msFilter = "";
                        // Builds one OR list of (device, IDDESCRI) pairs inside a single " AND
                        // (...)". Example: {"12,TEMP", "12,PRESS"} yields " AND ((
                        // (...IDDISPOSITIVO= 12) AND (...IDDESCRI = 'TEMP') ) OR ( (... 12) AND
                        // (... 'PRESS') ))". The device part goes through long.Parse. A
                        // non-numeric part, or an entry with no comma (IndexOf gives -1), throws,
                        // and that attempt counts as failed.
                        foreach (string s in idVar)
                        {
                            int index = s.IndexOf(",");
                            msFilter += (msFilter.Length > 0 ? " OR " : " AND (") + "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= " + long.Parse(s.Substring(0, index)) + ") AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                        }
                        // With an empty idVar, msFilter stays empty and DATI_VAR is read with no
                        // variable condition at all.
                        if (msFilter.Length > 0)
                            msFilter += ")";
                        //
                        //ver5.6.4 [4]
                        msTable = LOG_DISP_ELENCOVAR + msFilter + LOG_DISP_ELENCOVAR_GROUP;

                        // On OleDb both the query head and the GROUP tail are replaced by their
                        // _ACCESS counterparts, while the same filter stays in between.
                        if (oConn.isOleDb)
                            msTable = LOG_DISP_ELENCOVAR_ACCESS + msFilter + LOG_DISP_ELENCOVAR_GROUP_ACCESS;

                        WTCommand cmd = new WTCommand(msTable, oConn);
                        // Only the variable query binds the language as @IDLINGUA. The device
                        // query above carries it inline, with its single quotes doubled.
                        cmd.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, (object)_sLingua);
                        //
                        da.SetSelectCommand(cmd);
                        da.Fill(dsRet, "DATI_VAR");
                        //
                        //ver5.6.4 [4]
                        msFilter = "";
                        // Same pair list as above, but on the LOG_DISPOSITIVI_DETTAGLIO columns,
                        // so each DATI_LOG row can match the DATI_VAR row it is later related to.
                        foreach (string s in idVar)
                        {
                            int index = s.IndexOf(",");
                            msFilter += (msFilter.Length > 0 ? " OR " : " AND (") + "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= " + long.Parse(s.Substring(0, index)) + ") AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                        }
                        // The VALORE NOT NULL condition is added only together with a pair filter.
                        // With an empty idVar, log rows are limited only by the two period
                        // parameters.
                        if (msFilter.Length > 0)
                            msFilter += ") AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL))";
                        //
                        //ver5.6.7
                        msTable = LOG_DISP_ELENCODATI + msFilter + LOG_DISP_ELENCODATI_ORDER;
                        //
                        WTCommand cmd2 = new WTCommand(msTable, oConn);	//elenco dati
                        // The period limits travel as typed parameters. The device ids and
                        // descriptions are written into the text itself, with single quotes
                        // doubled.
                        cmd2.AddParameter("@DTINIT", SqlDbType.DateTime, 8, dtInit);
                        cmd2.AddParameter("@DTEND", SqlDbType.DateTime, 8, dtEnd);
                        //
                        da.SetSelectCommand(cmd2);
                        // After this last fill, the first relation links DATI_DISP to DATI_VAR on
                        // IDDISPOSITIVO. By default DataRelationCollection.Add also creates a
                        // unique constraint on the parent column and a foreign key on the child. A
                        // DATI_VAR device missing from DATI_DISP therefore makes Add throw, and
                        // the attempt counts as failed.
                        da.Fill(dsRet, "DATI_LOG");
                        //
                        //ver5.6.4 [3]
                        dsRet.Relations.Clear();
                        dsRet.Relations.Add("DATI_DISP_VAR",
                                            dsRet.Tables["DATI_DISP"].Columns["IDDISPOSITIVO"],
                                            dsRet.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"]);

                        // DATI_VAR_LOG uses the composite key (IDDESCRI, IDDISPOSITIVO) in the
                        // same order on both sides. Each variable row then reaches its own logged
                        // values through GetChildRows, and every log pair must exist in DATI_VAR.
                        DataColumn[] parentKey = new DataColumn[2];
                        DataColumn[] childKey = new DataColumn[2];

                        parentKey[0] = dsRet.Tables["DATI_VAR"].Columns["IDDESCRI"];
                        parentKey[1] = dsRet.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];
                        childKey[0] = dsRet.Tables["DATI_LOG"].Columns["IDDESCRI"];
                        childKey[1] = dsRet.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];

                        dsRet.Relations.Add("DATI_VAR_LOG", parentKey, childKey);
                        //

                        bFlag = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        // Only a SqlException pauses. The AutoResetEvent is never signalled, so
                        // WaitOne always runs its full 2 s 10 ms timeout; 300 such waits add about
                        // 603 seconds. Clear removes the rows but keeps the tables, which the next
                        // attempt fills again.
                        if (iTentativi < 300)
                        {
                            dsRet.Clear();
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Concurrency and other errors clear the rows and retry at once with no
                        // pause. A fault that repeats every time therefore uses up the 301
                        // attempts quickly.
                        dsRet.Clear();
                        if (iTentativi < 300)
                            iTentativi = iTentativi + 1;
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Exception)
                    {
                        dsRet.Clear();
                        if (iTentativi < 300)
                            iTentativi = iTentativi + 1;
                        else
                            iTentativi = iTentativi + 1;
                    }
                    finally
                    {
                        // Disposing after every attempt and nulling oConn is what makes the top of
                        // the loop build a fresh connection.
                        if (oConn.State == ConnectionState.Open) oConn.Close();
                        oConn.Dispose();
                        oConn = null;
                    }
                }
            }
              
            catch (System.Exception)
            { }
            finally
            {
                // oConn is still non-null here mainly when Open threw before the inner try.
                // Otherwise the inner finally has already disposed and nulled it.
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dsRet;
        }

        #endregion


        #region metodi originali
        /// <summary>
        /// Single-attempt variant that fills only DATI_VAR and DATI_LOG for the idVar pairs and
        /// links them with DATI_VAR_LOG. No device table and no DATI_DISP_VAR relation are
        /// produced. On any error every table is removed, so the caller gets a DataSet with no
        /// tables, never null.
        /// </summary>
        public DataSet DaiMonitoraggio(String[] idVar, DateTime dtInit, DateTime dtEnd)
        {
            DataSet dsRet = new DataSet();
            WTConnection oConn = new WTConnection(_sConn);
            try
            {
                // Open is inside the try here, so a connection failure also ends in the catch and
                // returns an empty DataSet.
                if (oConn.State != ConnectionState.Open) oConn.Open();

                string msTable;
                WTDataAdapter da = null;
                //ver5.6.4 [7]
                //carico l'elenco dei dispositivi da monitorare
                string msFilter = " AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                string msIdDispo = "";
                //

                msTable = string.Format(oConn.isOleDb ? LOG_DISP_ELENCO_ACCESS : LOG_DISP_ELENCO_NOLOCK, msFilter);
                // Only the DATI_VAR and DATI_LOG queries are filled through this adapter, since
                // its select command is replaced before the first Fill.
                da = new WTDataAdapter(msTable + " ORDER BY DESCRI", oConn);
                //
                msFilter = "";
                // The two branches differ only in the device part. OleDb parses it as long and
                // writes it bare. The other branch keeps it as text, doubles its single quotes and
                // wraps it in quotes. Example: "12,TEMP" gives IDDISPOSITIVO= 12 on OleDb and
                // IDDISPOSITIVO= '12' otherwise.
                if (oConn.isOleDb)
                {
                    foreach (string s in idVar)
                    {
                        int index = s.IndexOf(",");
                        msFilter += (msFilter.Length > 0 ? " OR " : " AND (") +
                            "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= " + long.Parse(s.Substring(0, index)) + ") AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                    }
                    if (msFilter.Length > 0)
                        msFilter += ")";
                }
                else
                {
                    foreach (string s in idVar)
                    {
                        int index = s.IndexOf(",");
                        msFilter += (msFilter.Length > 0 ? " OR " : " AND (") +
                            "( (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO= '" + s.Substring(0, index).Replace("'", "''") + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                    }
                    if (msFilter.Length > 0)
                        msFilter += ")";
                }

                // The non-OleDb head here is LOG_DISP_ELENCOVAR_NOLOCK, whereas DaiMonitoraggi
                // uses LOG_DISP_ELENCOVAR.
                msTable = LOG_DISP_ELENCOVAR_NOLOCK + msFilter + LOG_DISP_ELENCOVAR_GROUP;

                if (oConn.isOleDb)
                    msTable = LOG_DISP_ELENCOVAR_ACCESS + msFilter + LOG_DISP_ELENCOVAR_GROUP_ACCESS;

                WTCommand cmd = new WTCommand(msTable, oConn);
                cmd.AddParameter("@IDLINGUA", SqlDbType.VarChar, 50, (object)_sLingua);
                //
                da.SetSelectCommand(cmd);
                da.Fill(dsRet, "DATI_VAR");
                //
                msFilter = "";
                // The log filter follows the same per-provider split as the variable filter above.
                if (oConn.isOleDb)
                {
                    foreach (string s in idVar)
                    {
                        int index = s.IndexOf(",");
                        msFilter += (msFilter.Length > 0 ? " OR " : " AND (") +
                            "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= " + long.Parse(s.Substring(0, index)) + ") AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                    }
                }
                else
                {
                    foreach (string s in idVar)
                    {
                        int index = s.IndexOf(",");
                        msFilter += (msFilter.Length > 0 ? " OR " : " AND (") +
                            "( (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO= '" + s.Substring(0, index).Replace("'", "''") + "') AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + s.Substring(index + 1).Replace("'", "''") + "') )";
                    }
                }

                // Only the closing parenthesis is added. The NOT (VALORE IS NULL) condition that
                // DaiMonitoraggi appends is not used, so null values are read too.
                if (msFilter.Length > 0)
                    msFilter += ")";

                //ver5.6.7
                msTable = LOG_DISP_ELENCODATI + msFilter + LOG_DISP_ELENCODATI_ORDER;
                //
                WTCommand cmd2 = new WTCommand(msTable, oConn);	//elenco dati
                cmd2.AddParameter("@DTINIT", SqlDbType.DateTime, 8, dtInit);
                cmd2.AddParameter("@DTEND", SqlDbType.DateTime, 8, dtEnd);
                //
                da.SetSelectCommand(cmd2);
                da.Fill(dsRet, "DATI_LOG");
                //

                DataColumn[] parentKey = new DataColumn[2];
                DataColumn[] childKey = new DataColumn[2];

                parentKey[0] = dsRet.Tables["DATI_VAR"].Columns["IDDESCRI"];
                parentKey[1] = dsRet.Tables["DATI_VAR"].Columns["IDDISPOSITIVO"];
                childKey[0] = dsRet.Tables["DATI_LOG"].Columns["IDDESCRI"];
                childKey[1] = dsRet.Tables["DATI_LOG"].Columns["IDDISPOSITIVO"];

                dsRet.Relations.Add("DATI_VAR_LOG", parentKey, childKey);
                //
            }
            catch
            {
                // Clearing the table collection discards partial fills, so every failure ends with
                // a DataSet that has no tables.
                dsRet.Tables.Clear();
            }
            finally
            {
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dsRet;
        }
		#endregion

		#region carico e salvo dati sul dispositivo

		/// <summary>
		/// Loads the planned cycles of one device into the shared _ds under DISP_TABCICLO and
		/// prepares _da_CICLO for SalvaCiclo. Guid.Empty selects the rows whose IDDISPOSITIVO is
		/// null. Errors reach the caller, so no table of an earlier device is returned.
		/// </summary>
		public DataTable DaiCiclo(Guid idDispositivo)
		{
			WTConnection oConn = new WTConnection(_sConn);
			try
			{
				if (oConn.State != ConnectionState.Open) oConn.Open();

				string sCmd = "SELECT * FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
					" WHERE (IDDISPOSITIVO" +
					((idDispositivo.CompareTo(Guid.Empty) == 0) ? " is null " : " = '" + idDispositivo.ToString() + "'") + ")";

				// _da_CICLO is a field, so each call replaces the adapter left by an earlier call
				// to DaiCiclo or DaiCicloDettagliato. SalvaCiclo always writes through the most
				// recent one.
				_da_CICLO = new WTDataAdapter(sCmd, oConn);
               
				sCmd = CIC_INS;
				WTCommand dCmd = new WTCommand(sCmd, oConn);
          
				dCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
				dCmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
				dCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
				dCmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
				dCmd.AddParameter("@FASE", SqlDbType.Int, 4, CIC_FASE);
				dCmd.AddParameter("@DURATA", SqlDbType.Int, 4, CIC_DURATA);
				dCmd.AddParameter("@RESIDUO", SqlDbType.Int, 4, CIC_RESIDUO);
				dCmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);
				dCmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
				_da_CICLO.SetInsertCommand(dCmd);
				
				// The update command binds no @FASE, @DURATA or @RESIDUO parameters. Phase changes
				// are written separately by AggiornaCiclo, which passes @FASE.
				sCmd = CIC_UP;
				dCmd = new WTCommand(sCmd, oConn);

				dCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
				dCmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
				dCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
				dCmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
				dCmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
				dCmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);
				_da_CICLO.SetUpdateCommand(dCmd);

				// As in DaiCicloDettagliato, an existing DISP_TABCICLO is removed first. Fill
				// therefore loads into a new table.
				if (_ds.Tables.Contains(DISP_TABCICLO))
					_ds.Tables.Remove(DISP_TABCICLO);
				_da_CICLO.Fill(_ds, DISP_TABCICLO);
				return _ds.Tables[DISP_TABCICLO];
			}
			finally
			{
				if (oConn != null)
				{
					oConn.Close();
					oConn.Dispose();
					oConn = null;
				}
			}
		}

		/// <summary>
		/// Same as DaiCiclo, but the select adds the phase description and duration from
		/// CICLI_FASI, matched on cycle and phase, plus the phase start and end dates. The RIGHT
		/// OUTER JOIN keeps planned rows that have no matching phase, leaving DESCRI and DURATA
		/// null.
		/// </summary>
		public DataTable DaiCicloDettagliato(Guid idDispositivo)
		{
			WTConnection oConn = new WTConnection(_sConn);
			try
			{
				if (oConn.State != ConnectionState.Open) oConn.Open();

				string sCmd = "SELECT CICLI_FASI.DESCRI, CICLI_FASI.DURATA, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.RESIDUO, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.CICLICO, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATAPIANIFICAZIONE, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_INIZIO_FASE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_FINE_FASE, " +
					"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE_INIZIALE " +
					"FROM CICLI_FASI RIGHT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
					"ON CICLI_FASI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO " +
					"AND CICLI_FASI.FASE = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE " +
					" WHERE (IDDISPOSITIVO" +
					((idDispositivo.CompareTo(Guid.Empty) == 0) ? " is null " : " = '" + idDispositivo.ToString() + "'") + ")";

				_da_CICLO = new WTDataAdapter(sCmd, oConn);

				sCmd = CIC_INS;
				WTCommand dCmd = new WTCommand(sCmd, oConn);

				dCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
				dCmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
				dCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
				dCmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
				dCmd.AddParameter("@FASE", SqlDbType.Int, 4, CIC_FASE);
				dCmd.AddParameter("@DURATA", SqlDbType.Int, 4, CIC_DURATA);
				dCmd.AddParameter("@RESIDUO", SqlDbType.Int, 4, CIC_RESIDUO);
				dCmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);
				dCmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
				
				_da_CICLO.SetInsertCommand(dCmd);

				sCmd = CIC_UP;
				dCmd = new WTCommand(sCmd, oConn);

				dCmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
				dCmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
				dCmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, CIC_AVVIATO);
				dCmd.AddParameter("@DATAPIANIFICAZIONE", SqlDbType.DateTime, 8, CIC_DATAPIANIFICAZIONE);
				dCmd.AddParameter("@FASE_INIZIALE", SqlDbType.UniqueIdentifier, 16, CIC_FASEINI);
				dCmd.AddParameter("@CICLICO", SqlDbType.Char, 1, CIC_CICLICO);
				_da_CICLO.SetUpdateCommand(dCmd);
				//
				if (_ds.Tables.Contains(DISP_TABCICLO))
					_ds.Tables.Remove(DISP_TABCICLO);
				//
				_da_CICLO.Fill(_ds, DISP_TABCICLO);
				// The table was rebuilt from scratch, because any earlier DISP_TABCICLO was
				// removed before the fill. A reference returned by an earlier call no longer
				// belongs to _ds.
				return _ds.Tables[DISP_TABCICLO];
			}
			catch
			{
			}
			finally
			{
				if (oConn != null)
				{
					oConn.Close();
					oConn.Dispose();
					oConn = null;
				}
			}
			// Reached only after a swallowed error. If the removal ran but the fill failed, no
			// table has the name and the indexer gives null.
			return _ds.Tables[DISP_TABCICLO];
		}

        /// <summary>
        /// Writes the pending changes of DISP_TABCICLO through _da_CICLO, using one transaction per
        /// attempt, and returns true only after a commit. It returns false when DISP_TABCICLO is
        /// absent, so DaiCiclo or DaiCicloDettagliato must run first. It also returns false after
        /// 301 failed attempts.
        /// </summary>
        public bool SalvaCiclo()
        {
            bool bRet = true;
            try
            {
                if (!_ds.Tables.Contains(DISP_TABCICLO))
                {
                    bRet = false;
                }
                else
                {
                    WTTransaction oTrans = null;
                    // The backup is taken once, before the first attempt. Every retry can then
                    // start again from the table as the caller left it. A null _da_CICLO throws
                    // there, and the outer catch turns that into false.
                    int iTentativi = 0;
                    bool bFlag = false;
                    //
                    #region definisco i datatable, salvo backup da recuperare
                    //salvo un backup per recuperare 
                    _da_CICLO.DataBackup_Backup(_ds.Tables[DISP_TABCICLO]);
                    #endregion
                    //
                    #region codice corretto
                    while (!bFlag && iTentativi <= 300)
                    {
                        // Each attempt opens its own connection and transaction. If Open throws,
                        // that is outside the inner try: the loop ends through the outer catch and
                        // returns false. A null transaction fails the attempt inside it.
                        WTConnection oConn = new WTConnection(_sConn);
                        if (oConn.State != ConnectionState.Open) oConn.Open();
                        oTrans = oConn.BeginTrans();
                        try
                        {
                            // From the second attempt on, the table in _ds is replaced by the copy
                            // saved before the loop, so each retry writes from the same starting
                            // rows. The lookup below finds it by DISP_TABCICLO, so the restored
                            // table must carry that name.
                            if (iTentativi > 0)
                            {
                                //recupero le strutture
                                DataTable dt = new DataTable();
                                _da_CICLO.DataBackup_Restore(ref dt);
                                _ds.Tables.Remove(DISP_TABCICLO);
                                _ds.Tables.Add(dt);
                            }

                            //salvo
                            if (_da_CICLO != null)
                            {
                                // The commands are rebound to this attempt's connection and
                                // transaction. The connection they were built on was disposed when
                                // DaiCiclo or DaiCicloDettagliato returned.
                                _da_CICLO.SetConnection(oConn);
                                _da_CICLO.SetTransaction(oTrans);
                            }
                            if (_da_CICLO != null) _da_CICLO.update(_ds.Tables[DISP_TABCICLO]);
                            //
                            oTrans.Commit();
                            //
                            bFlag = true;
                        }
                        catch (System.Data.SqlClient.SqlException)
                        {
                            // All three error kinds roll back and then wait 2 s 10 ms before the
                            // next attempt. Over 300 waits that adds about 603 seconds, plus the
                            // time of the attempts themselves.
                            if (oTrans != null) oTrans.Rollback();
                            //
                            if (iTentativi < 300)
                            {
                                System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(ts, false);
                                oEvent.Close();

                                iTentativi = iTentativi + 1;
                            }
                            else
                                iTentativi = iTentativi + 1;
                        }
                        catch (System.Data.DBConcurrencyException)
                        {
                            if (oTrans != null) oTrans.Rollback();
                            //
                            if (iTentativi < 300)
                            {
                                System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(ts, false);
                                oEvent.Close();
                                iTentativi = iTentativi + 1;
                            }
                            else
                                iTentativi = iTentativi + 1;
                        }
                        catch (System.Exception)
                        {
                            if (oTrans != null) oTrans.Rollback();
                            //
                            if (iTentativi < 300)
                            {
                                System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(ts, false);
                                oEvent.Close();
                                iTentativi = iTentativi + 1;
                            }
                            else
                                iTentativi = iTentativi + 1;
                        }
                        finally
                        {
                            // The transaction and connection are disposed after every attempt,
                            // whether or not it committed.
                            if (oTrans != null) oTrans.Dispose();
                            oTrans = null;
                            if (oConn.State == ConnectionState.Open) oConn.Close();
                            oConn.Dispose();
                            oConn = null;
                            if (!bFlag)
                            {
                                DataTable dtRip = new DataTable();
                                _da_CICLO.DataBackup_Restore(ref dtRip);
                                _ds.Tables.Remove(DISP_TABCICLO);
                                _ds.Tables.Add(dtRip);
                            }
                        }
                    }
                    #endregion
                    //
                    _da_CICLO.DataBackup_Reset();
                    //
                    bRet = bFlag;
                }
            }
            catch (Exception)
            {
                // Any exception that escapes the loop becomes false, including one thrown by a
                // Rollback inside a catch.
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Deletes the planned cycle of idDispositivo with CIC_DEL in its own transaction, retried
        /// like SalvaCiclo, and returns true only after a commit. Guid.Empty is passed as an
        /// ordinary parameter value here; it is not turned into an IS NULL test as in DaiCiclo.
        /// </summary>
        public bool EliminaCiclo(Guid idDispositivo)
        {
            bool bRet = true;
            try
            {
                string msSql;
                WTTransaction oTrans = null;
                int iTentativi = 0;
                bool bFlag = false;
                // Same bound as the other writers: at most 301 attempts, each on a fresh
                // connection.
                while (!bFlag && iTentativi <= 300)
                {
                    WTConnection oConn = new WTConnection(_sConn);
                    if (oConn.State != ConnectionState.Open) oConn.Open();
                    oTrans = oConn.BeginTrans();
                    try
                    {
                        //elimino il ciclo
                        msSql = CIC_DEL;
                        // The command is given the transaction explicitly, so the delete is undone
                        // by Rollback whenever Commit is not reached.
                        WTCommand cmd = new WTCommand(msSql, oConn, oTrans);
                        cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDispositivo);
                        cmd.ExecuteNonQuery();
                        //
                        oTrans.Commit();
                        bFlag = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (oTrans != null) oTrans.Rollback();

                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (oTrans != null) oTrans.Rollback();

                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Exception)
                    {
                        if (oTrans != null) oTrans.Rollback();

                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    finally
                    {
                        if (oTrans != null) oTrans.Dispose();
                        oTrans = null;
                        if (oConn.State == ConnectionState.Open) oConn.Close();
                        oConn.Dispose();
                        oConn = null;
                    }
                }
                bRet = bFlag;
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        public DataTable DaiEventi_Scaduti(Guid idNodo)
        {
            WTConnection oConn = new WTConnection(_sConn);
            DataTable dtRis = new DataTable();
            try
            {
                if (oConn.State != ConnectionState.Open) oConn.Open();

                // The adapter is built on the same text, then receives a separate command carrying
                // @INIZIO and @IDNODO, because the query needs both bound before Fill.
                WTDataAdapter da = new WTDataAdapter(CIC_SEL_EVENTO, oConn);

                string sCmd = CIC_SEL_EVENTO;
                WTCommand cmd = new WTCommand(sCmd, oConn);
                cmd.AddParameter("@INIZIO", SqlDbType.DateTime, 8, DateTime.Now);
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);

                da.SetSelectCommand(cmd);
                da.Fill(dtRis);
            }
            catch (System.Exception)
            {
                dtRis.Dispose();
                dtRis = null;
            }
            finally
            {
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dtRis;
        }

        /// <summary>
        /// Fills a new table from CIC_SEL_INCORSO with no parameters. The result is empty when
        /// nothing matches and null on any error.
        /// </summary>
        public DataTable DaiCicliInCorso()
        {
            DataTable dtRis = new DataTable();
            WTConnection oConn = new WTConnection(_sConn);
            try
            {
                if (oConn.State != ConnectionState.Open) oConn.Open();
                //
                WTDataAdapter da = new WTDataAdapter(CIC_SEL_INCORSO, oConn);
                da.Fill(dtRis);
            }
            catch (System.Exception)
            {
                dtRis.Dispose();
                dtRis = null;
            }
            finally
            {
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dtRis;
        }

        /// <summary>
        /// Reads the detail of phase number iFase for device idDisp through CIC_SEL_FASE. Like the
        /// other reads, it gives an empty table when nothing matches and null on error.
        /// </summary>
        public DataTable DaiDettaglioFase(Guid idDisp, int iFase)
        {
            DataTable dtRis = new DataTable();
            WTConnection oConn = new WTConnection(_sConn);
            try
            {
                if (oConn.State != ConnectionState.Open) oConn.Open();

                WTDataAdapter da = new WTDataAdapter(CIC_SEL_FASE, oConn);

                string sCmd = CIC_SEL_FASE;

                WTCommand cmd = new WTCommand(sCmd, oConn);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDisp);
                cmd.AddParameter("@FASE", SqlDbType.Int, 4, iFase);
                da.SetSelectCommand(cmd);
                da.Fill(dtRis);
            }
            catch (System.Exception)
            {
                dtRis.Dispose();
                dtRis = null;
            }
            finally
            {
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dtRis;
        }

        //ver5.8.3
        public DataTable DaiDettaglioFase(Guid idDisp, Guid iFase)
        {
            // Overload that identifies the phase by the Guid iFase, bound as @IDFASE to
            // CIC_SEL_FASE_GUID. It has the same null-on-error result as the int version.
            DataTable dtRis = new DataTable();
            WTConnection oConn = new WTConnection(_sConn);
            try
            {
                if (oConn.State != ConnectionState.Open) oConn.Open();
                WTDataAdapter da = new WTDataAdapter(CIC_SEL_FASE_GUID, oConn);
                string sCmd = CIC_SEL_FASE_GUID;
                WTCommand cmd = new WTCommand(sCmd, oConn);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDisp);
                cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, iFase);
                da.SetSelectCommand(cmd);
                da.Fill(dtRis);
            }
            catch (System.Exception)
            {
                dtRis.Dispose();
                dtRis = null;
            }
            finally
            {
                if (oConn != null)
                {
                    oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return dtRis;
        }

        /// <summary>
        /// Writes the running state of the device's cycle through CIC_UP_FASE: start flag, phase
        /// number, and phase start and end dates. It uses a transaction retried like SalvaCiclo and
        /// returns true only after a commit.
        /// </summary>
        public bool AggiornaCiclo(Guid idDisp, bool bAvviato, int iFase, DateTime dtInizio, DateTime dtFine)
        {
            bool bRet = true;
            try
            {
                string msSql;
                WTTransaction oTrans = null;
                int iTentativi = 0;
                bool bFlag = false;
                while (!bFlag && iTentativi <= 300)
                {
                    WTConnection oConn = new WTConnection(_sConn);
                    if (oConn.State != ConnectionState.Open) oConn.Open();
                    oTrans = oConn.BeginTrans();
                    try
                    {
                        msSql = CIC_UP_FASE;
                        WTCommand cmd = new WTCommand(msSql, oConn, oTrans);
                        cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
                        // bAvviato is stored as the single character of the Char(1) parameter:
                        // true gives 'S' and false gives 'N'.
                        cmd.AddParameter("@AVVIATO", SqlDbType.Char, 1, bAvviato ? 'S' : 'N');
                        cmd.AddParameter("@DATA_INIZIO_FASE", SqlDbType.DateTime, 8, dtInizio);
                        cmd.AddParameter("@DATA_FINE_FASE", SqlDbType.DateTime, 8, dtFine);
                        cmd.AddParameter("@FASE", SqlDbType.Int, 4, iFase);
                        cmd.ExecuteNonQuery();
                        //
                        oTrans.Commit();
                        bFlag = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        // Every failed attempt, whatever the error type, is rolled back and
                        // followed by the 2 s 10 ms pause while fewer than 300 retries have been
                        // used.
                        if (oTrans != null) oTrans.Rollback();
                        //
                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (oTrans != null) oTrans.Rollback();
                        //
                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    catch (System.Exception)
                    {
                        if (oTrans != null) oTrans.Rollback();
                        //
                        if (iTentativi < 300)
                        {
                            System.Threading.AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(ts, false);
                            oEvent.Close();
                            iTentativi = iTentativi + 1;
                        }
                        else
                            iTentativi = iTentativi + 1;
                    }
                    finally
                    {
                        if (oTrans != null) oTrans.Dispose();
                        oTrans = null;
                        if (oConn.State == ConnectionState.Open) oConn.Close();
                        oConn.Dispose();
                        oConn = null;
                    }
                }
                // false means either 301 failed attempts or an error outside the inner try, such
                // as Open or BeginTrans.
                bRet = bFlag;
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }

		#endregion

	}
}
