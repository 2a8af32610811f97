/*
 * Keeps an in-memory copy of one node's monitored variables and device states, loaded from the
 * database, and edits that copy in place. DaiMonitoraggi must run first: it fills the MON table
 * (variable rows joined with their descriptions and variable types) and the STATO table (device
 * rows), and it builds the update and delete commands on the adapters. The other methods find rows
 * in these tables with DataView filters on IDDISPOSITIVO and IDVAR, ID or the limit and offset
 * link columns, then change VALORE, STATO, DATA, limits or offsets. Most of them return numeric
 * codes rather than throwing. Only the device-state update with forced saving sends anything
 * further, through ArchiviaStati.
 */
using System;
using System.Data;
using PeltaDex;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Gestione dispositivo
    /// </summary>
    public partial class dtDispositivo
    {
        #region "Dati"
        #region "Monitoraggi"
        /// <summary>
        /// Legge i Monitoraggi dal database
        /// </summary>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// </returns>
        public int DaiMonitoraggi()
        {
            // Any exception in the load, including a duplicate key when the primary key is set at
            // the end, is swallowed and reported only as 1, with no message.
            int nRet = 0;
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                // The connection is closed and disposed in the finally block, so it stays open
                // only while the commands are built and the two Fill calls run.
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // On a reload the old rows are cleared and the old adapter disposed, so Fill does
                // not add the new rows on top of the previous ones.
                if (_ds.Tables.Contains(MON))
                {
                    _ds.Tables[MON].Rows.Clear();
                    _da_MON.Dispose();
                }

                // Only enabled detail rows of this node are read, with descriptions in the current
                // language. A null _sLingua becomes an empty string, and single quotes in it are
                // doubled so the SQL literal stays closed. DETTAGLIO_DESCRI.DESCRI is exposed as
                // NOME and the row's own NOME as DESCRIUTENTE.
                string sSql = "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM, " +
" DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, " +
"DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, " +
"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, " +
"DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO,DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, " +
" DETTAGLIO_DESCRI.DESCRI AS NOME, " +
" DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, " +
" DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, " +
" DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, " +
" DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA_LOG, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
" FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
" INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
" INNER JOIN VARIABILI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR " +
" WHERE (IDNODO = '" + _idNodo + "') AND (ABILITATO = 'S') AND (IDLINGUA = '" + (_sLingua ?? string.Empty).Replace("'", "''") + "')";
                // The adapter is created on the local connection and kept in a field, so later
                // saves go through the commands attached here.
                _da_MON = new WTDataAdapter(sSql, conn);

                string sCom;
                // Each parameter is bound to a source column name, so on update the adapter takes
                // IDDISPOSITIVO, IDVAR, VALORE, limits, offset, DATA, STATO and TIMER from each
                // changed row of MON.
                sCom = VAR_UPD;
                WTCommand oCmd = new WTCommand(sCom, conn);
                oCmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, "IDVAR");
                oCmd.AddParameter("@VAL", SqlDbType.Float, 8, "VALORE");
                oCmd.AddParameter("@MIN", SqlDbType.Float, 8, "VAL_MIN");
                oCmd.AddParameter("@MAX", SqlDbType.Float, 8, "VAL_MAX");
                oCmd.AddParameter("@OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                oCmd.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                oCmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                _da_MON.SetUpdateCommand(oCmd);

                // Deletes identify a variable row only by device and variable, the same pair that
                // becomes the table's primary key below.
                sCom = VAR_DEL;
                oCmd = new WTCommand(sCom, conn);
                oCmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, "IDVAR");
                _da_MON.SetDeleteCommand(oCmd);

                // The device table gets the same clear-and-dispose treatment as MON before it is
                // refilled.
                if (_ds.Tables.Contains(STATO))
                {
                    _ds.Tables[STATO].Rows.Clear();
                    _da_STATO.Dispose();
                }

                // Every column of DISPOSITIVI_CORRENTI is read for the node, with no filter on
                // enabled devices, so STATO holds one row per device of the node.
                sSql = "SELECT * FROM DISPOSITIVI_CORRENTI "
                + " WHERE (IDNODO = '" + _idNodo + "')";
                _da_STATO = new WTDataAdapter(sSql, conn);

                // The device update writes back only STATO, TIMER and DATA, keyed by
                // IDDISPOSITIVO.
                sCom = STATO_UPD;
                oCmd = new WTCommand(sCom, conn);
                oCmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                oCmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                oCmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                oCmd.AddParameter("@DT", SqlDbType.DateTime, 8, "DATA");
                _da_STATO.SetUpdateCommand(oCmd);

                // MON is filled before STATO; either Fill creates its table in _ds the first time
                // it runs.
                _da_MON.Fill(_ds, MON);
                _da_STATO.Fill(_ds, STATO);


                // The state-detail column is added only in memory, because the SELECT does not
                // return it and AggiornaStato writes into it. The Contains check stops a reload
                // from adding it twice.
                if (!_ds.Tables[STATO].Columns.Contains(DISP_STATO_DETT))
                {
                    _ds.Tables[STATO].Columns.Add(DISP_STATO_DETT, typeof(string));
                }

                // The key on IDDISPOSITIVO plus IDVAR makes the table reject a second row for the
                // same pair. If the query returns duplicates, setting the key throws and the
                // method returns 1.
                DataColumn[] keys = new DataColumn[2];
                keys[0] = _ds.Tables[MON].Columns["IDDISPOSITIVO"];
                keys[1] = _ds.Tables[MON].Columns["IDVAR"];
                _ds.Tables[MON].PrimaryKey = keys;

                nRet = 0;
            }
            catch
            {
                nRet = 1;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Aggiorna monitoraggio
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVar">IDVariabile</param>
        /// <param name="val">Valore</param>
        /// <param name="bVis">Visualizzato o meno</param>
        /// <param name="bSave">Salvato o meno</param>
        /// <param name="dtMon">Data monitoraggio</param>
        /// <param name="sMsgErr">Descrizione dell'eventuale errore</param>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// <para>3: errore di conversione</para>
        /// <para>4: variabile superata VAL_MAX</para>
        /// <para>5: variabile superata VAL_MIN</para>
        /// </returns>
        public int AggiornaVariabile(Guid IDDisp, Guid IDVar, ref float val, bool bVis, bool bSave, DateTime dtMon, ref string sMsgErr, out bool bChanged)
        {
            // A device/variable pair with no row in MON is not an error here. The loop ends with
            // nRet still 0 and bChanged false.
            int nRet = 0;
            bChanged = false;
            try
            {
                if (!(_ds.Tables.Contains(MON)))
                {
                    nRet = 2;
                }
                else
                {

                    int i = 0;
                    // gestisco la ripetizione in caso di errore di battitura
                    bool bTrovato = false;
                    // The body runs at most three times. A row that is found and updated sets
                    // bTrovato. An exception raises i from 0 to 1 and then to 2, and a third
                    // exception sets nRet to 1 with the message plus " (3 volte)", which also ends
                    // the loop.
                    while (i < 3 && !bTrovato && nRet != 1)
                    {
                        // Guid.ToString gives the hyphenated form, and the filter compares the key
                        // columns with it. The view holds only current rows, so deleted rows are
                        // never matched.
                        string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                        DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                        if (dv.Count > 0)
                        {
                            try
                            {
                                // Type "A" rows store the raw value with no offset or rounding.
                                // The state depends only on the value: 0 gives "10" and anything
                                // else gives "A", which IsAllarme then reports through the same
                                // TIPO.
                                if (dv[0][DETT_TIPO].ToString() == "A")
                                {
                                    // Passing the float through its string before parsing it as
                                    // double keeps the stored value at its short decimal form. For
                                    // example 0.1f is stored as 0.1 rather than 0.100000001490116,
                                    // so comparing it with the stored VALORE on the next reading
                                    // does not see a change that was never there.
                                    bChanged = dv[0]["VALORE"] == DBNull.Value || !(Convert.ToDouble(dv[0]["VALORE"]) == double.Parse(val.ToString()));
                                    dv[0]["VALORE"] = double.Parse(val.ToString());
                                    if (val == 0)
                                    {
                                        dv[0]["STATO"] = "10";
                                    }
                                    else
                                    {
                                        dv[0]["STATO"] = "A";
                                    }

                                }
                                else if (dv[0][DETT_TIPO].ToString() == "I" || dv[0][DETT_TIPO].ToString() == "O")
                                {
                                    // Type "I" and "O" rows are treated like "A" rows without the
                                    // alarm: the raw value is stored and the state is always "10".
                                    bChanged = dv[0]["VALORE"] == DBNull.Value || !(Convert.ToDouble(dv[0]["VALORE"]) == double.Parse(val.ToString()));
                                    dv[0]["VALORE"] = double.Parse(val.ToString());
                                    dv[0]["STATO"] = "10";
                                }
                                else
                                {
                                    // For any other type, a null offset or decimal count counts as
                                    // 0. Math.Round throws for a decimal count outside 0 to 15,
                                    // and the exception goes to the retry handler.
                                    float fOffset = dv[0]["VAL_OFFSET"] != DBNull.Value ? float.Parse(dv[0]["VAL_OFFSET"].ToString()) : 0;
                                    int iDecimali = dv[0][DETT_DECIMALI] != DBNull.Value ? int.Parse(dv[0][DETT_DECIMALI].ToString()) : 0;
                                    // val is a ref parameter, so the caller gets the
                                    // offset-corrected but unrounded value back. For example, a
                                    // reading of 23.47 with VAL_OFFSET 0.5 and DECIMALI 1 returns
                                    // val as about 22.97 and stores VALORE 23.0.
                                    val -= fOffset;
                                    double dVal = double.Parse(System.Math.Round(val, iDecimali).ToString());
                                    bChanged = dv[0]["VALORE"] == DBNull.Value || !(Convert.ToDouble(dv[0]["VALORE"]) == dVal);
                                    dv[0]["VALORE"] = dVal;
                                    // Only type "M" rows are checked against limits. Both limits
                                    // may be null, and then no check is made. The casts to double
                                    // work only when the columns hold boxed doubles; otherwise the
                                    // exception goes to the retry handler.
                                    if (dv[0][DETT_TIPO].ToString() == "M")
                                    {
                                        if (dv[0]["VAL_MAX"] != DBNull.Value || dv[0]["VAL_MIN"] != DBNull.Value)
                                        {
                                            // The maximum is tested first, so a value above
                                            // VAL_MAX gives "22" and code 4 even when VAL_MIN is
                                            // also set. The comparisons are strict, so a value
                                            // equal to a limit counts as in range and gives "10".
                                            if (dv[0]["VAL_MAX"] != DBNull.Value && (double)dv[0]["VAL_MAX"] < (double)dv[0]["VALORE"])
                                            {
                                                dv[0]["STATO"] = "22";
                                                nRet = 4;
                                            }
                                            else if (dv[0]["VAL_MIN"] != DBNull.Value && (double)dv[0]["VAL_MIN"] > (double)dv[0]["VALORE"])
                                            {
                                                dv[0]["STATO"] = "21";
                                                nRet = 5;
                                            }
                                            else
                                            {
                                                dv[0]["STATO"] = "10";
                                            }
                                        }
                                        else
                                        {
                                            dv[0]["STATO"] = "10";
                                        }
                                    }
                                    else
                                    {
                                        dv[0]["STATO"] = "10";
                                    }

                                }
                                // aggiorno le ultime letture anche se in errore
                                dv[0]["DATA"] = dtMon;
                                // continue goes straight back to the loop condition, which now
                                // fails because bTrovato is set.
                                bTrovato = true;
                                continue;
                            }
                            catch (Exception ex)
                            {
                                // Exceptions from the row update are kept apart from the outer
                                // handler so that the lookup and the update can be tried again.
                                if (i < 2)
                                {
                                    i += 1;
                                }
                                else
                                {
                                    nRet = 1;
                                    sMsgErr = ex.Message + " (3 volte)";
                                }
                                continue;
                            }
                        }
                        else
                        {
                            bTrovato = true;
                        }
                    }
                    // fine While
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the inner try, such as building the DataView, get here.
                // They give code 1 with the bare exception message.
                nRet = 1;
                sMsgErr = ex.Message;
            }
            return nRet;
        }

        /// <summary>
        /// Restituisce se la variabile in allarme
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVar">IDVariabile</param>
        public bool IsAllarme(Guid IDDisp, Guid IDVar)
        {
            // Returns false when the row is missing, the type is not "A", or anything throws,
            // including a missing MON table. Callers cannot tell these cases apart.
            bool bRet = false;
            try
            {
                string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                if (dv.Count > 0)
                {
                    bRet = (dv[0][DETT_TIPO].ToString() == "A");
                }
            }
            catch 
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Restituisce il ritardo allarme della variabile
        /// </summary>
        public int DaiDelay(Guid IDDisp, Guid IDVar)
        {
            // Zero stands for a missing table, a missing row, a null RITARDO_ALLARME and a failed
            // conversion alike. The (int) cast works only when the column holds a boxed Int32.
            int nRet = 0;
            try
            {
                if (_ds.Tables.Contains(MON))
                {
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        if (dv[0]["RITARDO_ALLARME"] != DBNull.Value)
                        {
                            nRet = (int)dv[0]["RITARDO_ALLARME"];
                        }
                    }
                }
            }
            catch
            {
                nRet = 0;
            }
            return nRet;
        }

        /// <summary>
        /// Aggiorna stato e timer del corrente variabile
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVar">IDVariabile</param>
        /// <param name="sStato">Stato</param>
        /// <param name="iTimer">Timer</param>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// </returns>
        public int AggiornaStato(Guid IDDisp, Guid IDVar, string sStato, int iTimer)
        {
            // Unlike AggiornaLimiti, a device/variable pair with no row still returns 0 and
            // changes nothing.
            int nRet = 0;
            try
            {
                if (!_ds.Tables.Contains(MON))
                {
                    nRet = 2;
                }
                else
                {
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND IDVAR = '" + IDVar + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        dv[0]["STATO"] = sStato;
                        dv[0]["TIMER"] = iTimer;
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Aggiorna limite di una variabile
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVar">IDVariabile</param>
        /// <param name="bIsMin">Se è il limite inferiore</param>
        /// <param name="fVal">Limite</param>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// <para>3: Variabile non trovata</para>
        /// </returns>
        public int AggiornaLimiti(Guid IDDisp, Guid IDVar, bool bIsMin, float fVal)
        {
            // The row is matched on its ID column, not IDVAR, so IDVar here must hold the detail
            // row's ID. No row gives 3.
            int nRet = 0;
            try
            {
                if (!_ds.Tables.Contains(MON))
                {
                    nRet = 2;
                }
                else
                {
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + IDVar + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        // Only one limit is written per call. The float is stored through the
                        // DataRow setter, which converts it to the column's type, and
                        // AggiornaVariabile uses the new limit on the next type "M" reading.
                        if (bIsMin)
                        {
                            dv[0]["VAL_MIN"] = fVal;
                        }
                        else
                        {
                            dv[0]["VAL_MAX"] = fVal;
                        }
                    }
                    else
                    {
                        nRet = 3;
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Aggiorna offset di una variabile
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVar">IDVariabile</param>
        /// <param name="fVal">offset</param>
        /// <returns>
        /// <para>o: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// <para>3: variabile non trovata</para>
        /// </returns>
        public int AggiornaOffset(Guid IDDisp, Guid IDVar, float fVal)
        {
            // The row is matched on ID, as in AggiornaLimiti. The new offset takes effect on the
            // next reading of a row that is not of type "A", "I" or "O", where it is subtracted
            // before rounding.
            int nRet = 0;
            try
            {
                if (!_ds.Tables.Contains(MON))
                {
                    nRet = 2;
                }
                else
                {
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + IDVar + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        dv[0]["VAL_OFFSET"] = fVal;
                    }
                    else
                    {
                        nRet = 3;
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Offset per più variabili
        /// </summary>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// </returns>
        public int AggiornaOffsetMultiplo(Guid IDDett, float fVal)
        {
            // Every row whose ID_OFFSET points to the given detail gets the same offset, on any
            // device. No matching row is not an error and still returns 0.
            int nRet = 0;
            try
            {
                if (!_ds.Tables.Contains(MON))
                {
                    nRet = 2;
                }
                else
                {
                    string sFiltro = "ID_OFFSET = '" + IDDett + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    foreach (DataRowView r in dv)
                    {
                        r["VAL_OFFSET"] = fVal;
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Fissa il limite superiore o inferiore per determinate variabili
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="IDVarLimite">IDVariabile limite da modificare</param>
        /// <param name="bIsMin">Se limite inferiore</param>
        /// <param name="fVal">Valore</param>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// <para>3: variabile minima non trovata</para>
        /// </returns>
        public int AggiornaLimitiStatici(Guid IDDisp, Guid IDVarLimite, bool bIsMin, float fVal)
        {
            int nRet = 0;
            try
            {
                if (!_ds.Tables.Contains(MON))
                {
                    nRet = 2;
                }
                else
                {
                    // The link column is chosen by bIsMin, DETT_ID_MIN or DETT_ID_MAX, so every
                    // variable of the device whose lower or upper limit is linked to IDVarLimite
                    // is updated in one call.
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "' AND " + (bIsMin ? DETT_ID_MIN : DETT_ID_MAX) + " = '" + IDVarLimite + "'";
                    DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        // The matching rows all get the same value. The other limit column is left
                        // alone.
                        for (int i = 0; i < dv.Count; i++)
                        {
                            if (bIsMin)
                            {
                                dv[i]["VAL_MIN"] = fVal;
                            }
                            else
                            {
                                dv[i]["VAL_MAX"] = fVal;
                            }
                        }
                    }
                    else
                    {
                        nRet = 3;
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }
        #endregion

        #region "Stato"
        /// <summary>
        /// Aggiorna stato del dispositivo
        /// </summary>
        /// <param name="IDDisp">IDDispositivo</param>
        /// <param name="sStato">Stato</param>
        /// <param name="sDettStato">Dettaglio stato</param>
        /// <param name="dtStato">data stato</param>
        /// <param name="iTimer">timer</param>
        /// <param name="bSendMail">Flag per inviatre la mail</param>
        /// <param name="bSaveForced">indica se forzare il salvataggio dello stato su database</param>
        /// <returns>
        /// <para>0: ok</para>
        /// <para>1: errore</para>
        /// <para>2: tabella non trovata</para>
        /// </returns>
        public int AggiornaStato(Guid IDDisp, string sStato, string sDettStato, DateTime dtStato, int iTimer, bool bSendMail, bool bSaveForced)
        {
            // Code 2 is returned when STATO is missing, or when the state is "1" and MON, needed
            // for passing it on to the variables, is missing too.
            int nRet = 0;
            try
            {
                if (!(_ds.Tables.Contains(STATO)) || (sStato == "1" && !(_ds.Tables.Contains(MON))))
                {
                    nRet = 2;
                }
                else
                {
                    // The device row is matched on IDDISPOSITIVO alone. If the device is not in
                    // STATO, the row update is skipped with no error code, but the pass to the
                    // variables below and the forced save still run.
                    string sFiltro = "IDDISPOSITIVO = '" + IDDisp + "'";
                    DataView dv = new DataView(_ds.Tables[STATO], sFiltro, "", DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        dv[0]["STATO"] = sStato;
                        dv[0][DISP_STATO_DETT] = sDettStato;
                        dv[0][DISP_DATASTATO] = dtStato;
                        dv[0]["TIMER"] = iTimer;
                        // MAILSEND is not among the columns that STATO_UPD writes back, so the
                        // adapter's update leaves it out.
                        dv[0]["MAILSEND"] = bSendMail;
                    }
                    // The device states "1", "0", "4" and "EM" are copied to every variable row of
                    // the device. The filter leaves out rows that already hold that state, so
                    // unchanged rows are not marked as modified.
                    if (sStato == "1" || sStato == "0" || sStato == "4" || sStato == "EM")
                    {
                        dv = new DataView(_ds.Tables[MON], sFiltro + " AND STATO<>'" + sStato + "'", "", DataViewRowState.CurrentRows);
                        foreach (DataRowView r in dv)
                        {
                            r["STATO"] = sStato;
                        }
                    }
                    // The dataset is cloned before archiving, so the copy taken for the log
                    // already holds the changes made above. The archive result becomes the return
                    // code, and its error message is discarded.
                    if (bSaveForced)
                    {
                        string sMsgErr = string.Empty;
                        CloneLocalDataset(CLONE_TYPE.log);
                        nRet = ArchiviaStati(IDDisp, out sMsgErr);
                    }
                }
            }
            catch
            {
                nRet = 1;
            }
            return nRet;
        }

        #endregion

        /// <summary>
        /// Zeroes the refresh counter and sets the last-refresh time to DateTime.MinValue, the
        /// earliest value DateTime can hold, so any later time compares as after it.
        /// </summary>
        public void ResettaVariabiliRefresh()
        {
            _iCountDeviceLASTRefresh = 0;
            _dtLASTRefresh = DateTime.MinValue;
        }
        #endregion
    }
}
