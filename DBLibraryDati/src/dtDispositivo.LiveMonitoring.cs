/*
 * Holds a node's monitored variables and device states as two tables in a shared DataSet, loaded
 * from SQL Server and then changed in memory. DaiMonitoraggi must run first. It fills both tables
 * and builds the data adapters whose update and delete commands later write the changed rows back.
 * The other methods find rows through filtered DataViews by device and variable, change values,
 * limits, offsets, states and timers, and report the result as an integer code. A device state
 * change can spread to all of that device's variables, and can force archiving through a dataset
 * clone.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        /// <summary>
        /// Reloads both tables for the current node and language and rebuilds their adapters.
        /// Returns 0 on success and 1 on any exception. The connection is always closed and
        /// disposed in finally, even when the load fails.
        /// </summary>
        public int DaiMonitoraggi()
        {
            int iRet = 0;
            WTConnection _dbMyConn = new WTConnection(_sConn);
            try
            {
                if (_dbMyConn.State != ConnectionState.Open)
                {
                    _dbMyConn.Open();
                }

                // On a reload, the old rows are cleared and the old adapter is disposed, so the
                // refill starts from an empty table instead of adding to the previous rows.
                if (_ds.Tables.Contains(MON))
                {
                    _ds.Tables[MON].Rows.Clear();
                    _da_MON.Dispose();
                }
                // Selects only enabled detail rows (ABILITATO = 'S') of this node, with the
                // description in the current language. Doubling single quotes keeps a quote in the
                // language string inside the SQL literal, and a null language becomes an empty
                // string.
                string sSql =
                    "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM, " +
                    " DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA_LOG, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR" +
                    " FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO" +
                    " INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI" +
                    " INNER JOIN VARIABILI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR " +
                    " WHERE (IDNODO = '" + _idNodo + "') AND (ABILITATO = 'S') AND (IDLINGUA = '" +
                    (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                // Replaces the previous adapter. Its update and delete commands are attached
                // below, before any fill takes place.
                _da_MON = new WTDataAdapter(sSql, _dbMyConn);

                sSql = VAR_UPD;

                // Each parameter is bound to a source column name. When the adapter writes back,
                // it takes each value from the matching column of every modified row.
                WTCommand myCmd = new WTCommand(sSql, _dbMyConn);
                myCmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                myCmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);
                myCmd.AddParameter("@VAL", SqlDbType.Float, 8, "VALORE");
                myCmd.AddParameter("@MIN", SqlDbType.Float, 8, "VAL_MIN");
                myCmd.AddParameter("@MAX", SqlDbType.Float, 8, "VAL_MAX");
                myCmd.AddParameter("@OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                myCmd.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                myCmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                myCmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");

                _da_MON.SetUpdateCommand(myCmd);

                sSql = VAR_DEL;

                // The delete command keys on the same device and variable pair as the update
                // command.
                myCmd = new WTCommand(sSql, _dbMyConn);
                myCmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                myCmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);

                _da_MON.SetDeleteCommand(myCmd);

                if (_ds.Tables.Contains(STATO))
                {
                    _ds.Tables[STATO].Rows.Clear();
                    _da_STATO.Dispose();
                }
                // Loads the device-level rows of this node. AggiornaStato(IDDisp, ...) writes the
                // device state to them.
                sSql = "SELECT * FROM DISPOSITIVI_CORRENTI  WHERE (IDNODO = '" + _idNodo + "')";
                _da_STATO = new WTDataAdapter(sSql, _dbMyConn);

                sSql = STATO_UPD;

                WTCommand myCmd1 = new WTCommand(sSql, _dbMyConn);
                myCmd1.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                myCmd1.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                myCmd1.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                myCmd1.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                _da_STATO.SetUpdateCommand(myCmd1);

                // Both fills run after all commands are set, so the adapters are ready to write
                // back as soon as the data exists.
                _da_MON.Fill(_ds, MON);
                _da_STATO.Fill(_ds, STATO);

                // Adds the detailed-state column only when it is absent, so a repeated reload does
                // not add it twice. The device-level AggiornaStato writes into this column.
                if (!(_ds.Tables[STATO].Columns.Contains(DISP_STATO_DETT)))
                {
                    _ds.Tables[STATO].Columns.Add(DISP_STATO_DETT, typeof(string));
                }
                // Keys each variable row on the device and variable pair. The key is set after the
                // fill, so if the query returned two rows with the same pair, the assignment
                // throws and the method returns 1.
                _ds.Tables[MON].PrimaryKey = new DataColumn[]
                {_ds.Tables[MON].Columns["IDDISPOSITIVO"], _ds.Tables[MON].Columns[dtDispositivo.DETT_IDVAR]};

                iRet = 0;
            }
            catch
            {
                iRet = 1;
            }
            finally
            {
                if (_dbMyConn != null)
                {
                    _dbMyConn.Close();
                    _dbMyConn.Dispose();
                    _dbMyConn = null;
                }
            }
            return iRet;
        }

        /// <summary>
        /// Aggiorna il valore della variabile nel dataset
        /// </summary>
        /// <param name="IDDisp">ID dispositivo</param>
        /// <param name="IDVar">ID variabile</param>
        /// <param name="val">Valore della variabile</param>
        /// <returns>Se diverso da 0 --> Fallito</returns>
        public int AggiornaVariabile(Guid IDDisp, Guid IDVar, ref float val, bool bVis, bool bSave, DateTime dtMon,
            ref string sMsgErr, ref bool bChanged)
        {
            // Return codes: 0 when done or when no row matches, 1 on an error (after three
            // attempts inside the loop), 2 when the table is not loaded, 4 for a measure above
            // VAL_MAX, 5 for a measure below VAL_MIN. bChanged tells whether VALORE now differs
            // from what was stored.
            int iRet = 0;
            bChanged = false;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    int iCount = 0;
                    bool bOk = false;
                    // Retries the same update up to three times. A failure with iCount at 0 or 1
                    // raises the count and loops again. The third failure sets iRet to 1, which
                    // ends the loop. Success sets bOk, which also ends it, even when the code is 4
                    // or 5.
                    while (iCount < 3 && bOk == false && iRet != 1)
                    {
                        string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                        // The view is rebuilt on every attempt, so each retry looks the row up
                        // again.
                        DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                        if (dvTemp.Count > 0)
                        {
                            try
                            {
                                // Alarm variables store the raw reading, with no offset or
                                // rounding, and map it to a state: zero gives "10" and any other
                                // value gives "A".
                                if (dvTemp[0][DETT_TIPO].ToString() == "A")
                                {
                                    //Allarme
                                    bChanged = dvTemp[0]["VALORE"] == DBNull.Value ||
                                               !(Convert.ToDouble(dvTemp[0]["VALORE"]) == double.Parse(val.ToString()));
                                    dvTemp[0]["VALORE"] = double.Parse(val.ToString());
                                    dvTemp[0]["STATO"] = (val == 0 ? "10" : "A");
                                }
                                else if (dvTemp[0][DETT_TIPO].ToString() == "I" ||
                                         dvTemp[0][DETT_TIPO].ToString() == "O")
                                {
                                    //I-O
                                    bChanged = dvTemp[0]["VALORE"] == DBNull.Value ||
                                               !(Convert.ToDouble(dvTemp[0]["VALORE"]) == double.Parse(val.ToString()));
                                    // Input and output variables store the reading as it is and
                                    // always get state "10".
                                    dvTemp[0]["VALORE"] = double.Parse(val.ToString());
                                    dvTemp[0]["STATO"] = "10";
                                }
                                else
                                {
                                    //Valore
                                    float fOffset =
                                        (dvTemp[0]["VAL_OFFSET"] != DBNull.Value
                                            ? float.Parse(dvTemp[0]["VAL_OFFSET"].ToString())
                                            : 0);
                                    int iDec = (dvTemp[0][DETT_DECIMALI] != DBNull.Value
                                        ? int.Parse(dvTemp[0][DETT_DECIMALI].ToString())
                                        : 0);
                                    // The offset is also subtracted from the caller's variable,
                                    // because val is passed by ref. The caller therefore sees the
                                    // corrected but unrounded value. Example: a reading of 23.456
                                    // with offset 0.5 and 1 decimal leaves val at 22.956 and
                                    // stores 23.0.
                                    val -= fOffset;
                                    double dVal = double.Parse(Math.Round(val, iDec).ToString());
                                    // A null stored value always counts as a change. Otherwise the
                                    // rounded value is compared with what was stored.
                                    bChanged = dvTemp[0]["VALORE"] == DBNull.Value ||
                                               !(Convert.ToDouble(dvTemp[0]["VALORE"]) == dVal);
                                    dvTemp[0]["VALORE"] = dVal;
                                    // Limits are checked only for type "M" rows that have at least
                                    // one limit. Every other value row gets state "10".
                                    if (dvTemp[0][DETT_TIPO].ToString() == "M" &&
                                        (dvTemp[0]["VAL_MAX"] != DBNull.Value ||
                                         dvTemp[0]["VAL_MIN"] != DBNull.Value))
                                    {
                                        //Misura
                                        if (dvTemp[0]["VAL_MAX"] != DBNull.Value &&
                                            (double) dvTemp[0]["VAL_MAX"] < (double) dvTemp[0]["VALORE"])
                                        {
                                            // The upper limit is tested first, so a value above
                                            // VAL_MAX is reported as "22" with code 4 even when
                                            // VAL_MIN is also set. Example: VAL_MAX 30 and a
                                            // stored 31.2 give "22".
                                            dvTemp[0]["STATO"] = "22";
                                            iRet = 4;
                                        }
                                        else if (dvTemp[0]["VAL_MIN"] != DBNull.Value &&
                                                 (double) dvTemp[0]["VAL_MIN"] > (double) dvTemp[0]["VALORE"])
                                        {
                                            // A value below VAL_MIN gives "21" and code 5. A value
                                            // equal to a limit counts as inside the range and
                                            // gives "10".
                                            dvTemp[0]["STATO"] = "21";
                                            iRet = 5;
                                        }
                                        else
                                        {
                                            dvTemp[0]["STATO"] = "10";
                                        }
                                    }
                                    else
                                    {
                                        dvTemp[0]["STATO"] = "10";
                                    }
                                }

                                // Every successful path stamps the row with dtMon as the reading
                                // time.
                                dvTemp[0]["DATA"] = dtMon;
                                bOk = true;
                            }
                            catch (Exception exc)
                            {
                                if (iCount < 2)
                                {
                                    iCount++;
                                }
                                else
                                {
                                    iRet = 1;
                                    sMsgErr = exc.Message + " (3 volte)";
                                }
                            }
                        }
                        else
                        {
                            // When no row matches, the loop ends with code 0, so an unknown device
                            // or variable is not reported as an error.
                            bOk = true;
                        }
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch (Exception exc)
            {
                // Errors outside the retry loop give code 1 with the plain exception message.
                iRet = 1;
                sMsgErr = exc.Message;
            }
            return iRet;
        }

        /// <summary>
        /// Determina se il dispositivo è allarme
        /// </summary>
        /// <param name="IDDisp">ID dispositivo</param>
        /// <param name="IDVar">ID variabile</param>
        /// <returns>Se true --> allarme</returns>
        public bool IsAllarme(Guid IDDisp, Guid IDVar)
        {
            // Returns true only for a row of type "A". A missing row, or any exception (including
            // the table not being loaded), gives false.
            bool bRet = false;
            try
            {
                string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                if (dvTemp.Count > 0)
                {
                    bRet = dvTemp[0][DETT_TIPO].ToString() == "A";
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Dà il ritardo su allarme
        /// </summary>
        /// <param name="IDDisp">ID dispositivo</param>
        /// <param name="IDVar">ID variabile</param>
        /// <returns>Ritardo su Allarme</returns>
        public int DaiDelay(Guid IDDisp, Guid IDVar)
        {
            // Returns 0 when the table or row is missing, when the delay is null, or when the cast
            // fails because the stored value is not an int.
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0 && dvTemp[0]["RITARDO_ALLARME"] != DBNull.Value)
                    {
                        iRet = (int) dvTemp[0]["RITARDO_ALLARME"];
                    }
                }
            }
            catch
            {
                iRet = 0;
            }
            return iRet;
        }

        /// <summary>
        /// Sets the state and timer of one variable row. Returns 0 also when no row matches, 2 when
        /// the table is not loaded and 1 on an error.
        /// </summary>
        public int AggiornaStato(Guid IDDisp, Guid IDVar, string sStato, int iTimer)
        {
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0)
                    {
                        dvTemp[0]["STATO"] = sStato;
                        dvTemp[0]["TIMER"] = iTimer;
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Finds the row by comparing the detail ID column with IDVar, then writes the minimum or
        /// maximum limit according to bIsMin. Code 3 means no row matched. The new limit applies at
        /// the next AggiornaVariabile for that row.
        /// </summary>
        public int AggiornaLimiti(Guid IDDisp, Guid IDVar, bool bIsMin, float fVal)
        {
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + IDVar + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0)
                    {
                        if (bIsMin)
                        {
                            dvTemp[0]["VAL_MIN"] = fVal;
                        }
                        else
                        {
                            dvTemp[0]["VAL_MAX"] = fVal;
                        }
                    }
                    else
                    {
                        iRet = 3;
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Finds the row by comparing the detail ID column with IDVar and writes its offset. Code 3
        /// means no row matched. AggiornaVariabile subtracts this offset from the next reading.
        /// </summary>
        public int AggiornaOffset(Guid IDDisp, Guid IDVar, float fVal)
        {
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + IDVar + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0)
                    {
                        dvTemp[0]["VAL_OFFSET"] = fVal;
                    }
                    else
                    {
                        iRet = 3;
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Writes the offset to every row whose ID_OFFSET equals IDDett, so one shared offset can
        /// apply to several variables. Unlike AggiornaOffset, no match still returns 0.
        /// </summary>
        public int AggiornaOffsetMultiplo(Guid IDDett, float fVal)
        {
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter = "ID_OFFSET = '" + IDDett + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    foreach (DataRowView dr in dvTemp)
                    {
                        dr["VAL_OFFSET"] = fVal;
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Updates every row of the device whose ID_MIN or ID_MAX (chosen by bIsMin) equals
        /// IDVarLimite. A limit taken from another variable is thus copied to all the variables
        /// that use it. Code 3 means none does.
        /// </summary>
        public int AggiornaLimitiStatici(Guid IDDisp, Guid IDVarLimite, bool bIsMin, float fVal)
        {
            int iRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string filter =
                        "IDDISPOSITIVO = '" + IDDisp + "' AND " + (bIsMin ? DETT_ID_MIN : DETT_ID_MAX) + " = '" +
                        IDVarLimite + "'";
                    DataView dvTemp = new DataView(_ds.Tables[MON], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0)
                    {
                        for (int iIndex = 0; iIndex < dvTemp.Count; iIndex++)
                        {
                            if (bIsMin)
                            {
                                dvTemp[iIndex]["VAL_MIN"] = fVal;
                            }
                            else
                            {
                                dvTemp[iIndex]["VAL_MAX"] = fVal;
                            }
                        }
                    }
                    else
                    {
                        iRet = 3;
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        /// <summary>
        /// Aggiorna stato del dispositivo nel db
        /// </summary>
        /// <param name="IDDisp">ID dispositivo</param>
        /// <param name="sStato">Stato</param>
        /// <param name="sDettStato">Stato di dettaglio</param>
        /// <param name="dtStato">Data ultimo stato</param>
        /// <param name="iTimer">Timer</param>
        /// <returns>Se diverso da 0 --> Fallito</returns>
        public int AggiornaStato(Guid IDDisp, string sStato, string sDettStato, DateTime dtStato, int iTimer,
            bool bSendMail, bool bSaveForced)
        {
            // Return codes: 0 when done, 2 when a needed table is not loaded, 1 on an error. When
            // saving is forced, the code comes from ArchiviaStati.
            int iRet = 0;
            try
            {
                // State "1" also needs the variable table, because that state is copied to the
                // variable rows below.
                if ((_ds.Tables.Contains(STATO)) && (sStato != "1" || _ds.Tables.Contains(MON)))
                {
                    string filter = "IDDISPOSITIVO = '" + IDDisp + "'";
                    DataView dvTemp = new DataView(_ds.Tables[STATO], filter, "", DataViewRowState.CurrentRows);
                    if (dvTemp.Count > 0)
                    {
                        // Only the first device row matched by the filter is changed. It gets the
                        // state, the detailed state, the state date, the timer and the mail flag.
                        dvTemp[0]["STATO"] = sStato;
                        dvTemp[0][DISP_STATO_DETT] = sDettStato;
                        dvTemp[0][DISP_DATASTATO] = dtStato;
                        dvTemp[0]["TIMER"] = iTimer;
                        dvTemp[0]["MAILSEND"] = bSendMail;
                    }

                    // States "1", "0", "4" and "EM" are copied to every variable row of the device
                    // that does not already have them; other states leave the variables as they
                    // are. The STATO filter skips rows already in that state, so those rows are
                    // not marked as modified.
                    if (sStato == "1" || sStato == "0" || sStato == "4" || sStato == "EM")
                    {
                        DataView dvTemp1 = new DataView(_ds.Tables[MON], filter + " AND (STATO IS NULL OR STATO<>'" + sStato + "')", "",
                            DataViewRowState.CurrentRows);
                        foreach (DataRowView dr in dvTemp1)
                        {
                            dr["STATO"] = sStato;
                        }
                    }

                    // Clones the local dataset for logging after the changes above, then archives
                    // this device's states.
                    if (bSaveForced)
                    {
                        string sMsgErr = string.Empty;
                        CloneLocalDataset(CLONE_TYPE.log);
                        iRet = ArchiviaStati(IDDisp, out sMsgErr);
                    }
                }
                else
                {
                    iRet = 2;
                }
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }

        public void ResettaVariabiliRefresh()
        {
            // Resets the refresh counter and the last refresh time together.
            _iCountDeviceLASTRefresh = 0;
            _dtLASTRefresh = DateTime.MinValue;
        }
    }
}
