/*
 * Copies a device's stored settings from the database into the in-memory MON table of the dataset
 * _ds. It updates each matching row's VALORE, and also the VAL_MIN or VAL_MAX of rows whose ID_MIN
 * or ID_MAX refer to that setting. AllineaImpostazioni runs a retry loop that opens a new
 * WTConnection on every pass, reads the settings with SEL_IMPOSTAZIONI, writes them through
 * DataViews over MON, and disposes the connection before the next pass. Its integer result tells
 * the caller whether to keep the changes (0), undo them (1) or do nothing (2).
 */
using System;
using System.Data;
using PeltaDex;
using System.Data.SqlClient;
using System.Threading;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Oggetto usato per gestire il dispositivo.
	/// </summary>
    public partial class dtDispositivo
	{
        #region Procedura AllineaImpostazioni()
        /// <summary>
        /// Riallinea le impostazioni del dispositivo.
        /// </summary>
        /// <param name="IDDisp">Dispositivo.</param>
        /// <returns>0 permette di salvare le modifiche sul DB e le impostazioni dell'oggetto.
        /// 1 permette di eliminare le modifiche fatte alle impostazioni salvate dell'oggetto.
        /// 2 non esegue nulla.
        /// </returns>
        public int AllineaImpostazioni(Guid IDDisp)
        {
            int iRes = 0;  //permette di ripristinare lo stato attuale.
            // This first connection is used only by the first pass: the loop's finally disposes it
            // and sets it to null, so each retry builds a new one at the null check.
            WTConnection cnT = new WTConnection(_sConn);
            try
            {
                try
                {

                    bool bEsci = false;
                    ushort usCont = 0;
                    string sSql;
                    string sFilter;
                    int i;
                    int iRiga;
                    DataView dVw;
                    // Allows up to 301 passes. Each failed pass increments usCont, and the failure
                    // seen with usCont at 300 sets iRes to 1 and raises usCont to 301, which ends
                    // the loop. A pass with no exception sets bEsci instead.
                    while (!bEsci && usCont <= 300)
                    {
                        if (cnT == null)
                            cnT = new WTConnection(_sConn);

                        // Open is outside the inner try, so a failure to open skips the retry
                        // handlers and reaches the outer catch, which returns 1. In that case cnT
                        // is still non-null, so the outermost finally closes and disposes it.
                        if (cnT.State != ConnectionState.Open) cnT.Open();
                        try
                        {
                            // Without a MON table there is nothing to align: the result is 2 and
                            // the pass still counts as successful.
                            if (!_ds.Tables.Contains(MON))
                                iRes = 2;                                   //Nessun operazione da eseguire
                            else
                            {
                                if (!_ds.Tables.Contains(MON))
                                    iRes = 2;                               //Nessun operazione da eseguire.
                                else
                                {
                                    sSql = SEL_IMPOSTAZIONI;
                                    WTDataAdapter dtA = new WTDataAdapter(sSql, cnT);
                                    dtA.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, IDDisp);
                                    DataTable dtR = new DataTable();
                                    // dtR holds the device's stored settings; the loops below read
                                    // their ID and VALORE columns.
                                    dtA.Fill(dtR);

                                    foreach (DataRow drR in dtR.Rows)
                                    {
                                        i = 0;
                                        Boolean bTrovato = false;
                                        // Makes up to three attempts per setting: i goes 0, 1, 2
                                        // on failures, and the third failure sets iRes to 1. That
                                        // also stops every later loop, because each one checks
                                        // iRes != 1. A setting with no MON row sets bTrovato and
                                        // is skipped; a successful write breaks out.
                                        while (i < 3 && !bTrovato && iRes != 1)
                                        {
                                            bTrovato = false;
                                            // Selects this device's MON row whose ID equals the
                                            // setting's ID; CurrentRows leaves out deleted rows.
                                            sFilter = "IDDISPOSITIVO = '" + IDDisp + "' AND ID = '" + drR["ID"].ToString() + "'";
                                            dVw = new DataView(_ds.Tables[MON], sFilter, "", DataViewRowState.CurrentRows);
                                            if (dVw.Count > 0)
                                            {
                                                try
                                                {
                                                    // Only the first matching row receives the value.
                                                    dVw[0]["VALORE"] = drR["VALORE"];
                                                    break;
                                                }
                                                catch (Exception ex)
                                                {
                                                    if (i >= 2)
                                                        iRes = 1;      //Ripristina tutto
                                                    else
                                                        i++;
                                                }
                                            }
                                            else bTrovato = true;                //Variabile non presente, non si fa nulla
                                        }
                                        //Recupero anche le impostazioni dei valori massimi e minimi
                                        i = 0;
                                        bTrovato = false;
                                        while (i < 3 && !bTrovato && iRes != 1)
                                        {
                                            bTrovato = false;
                                            // Finds the rows that use this setting as their lower
                                            // or upper bound, so one stored value can update
                                            // several MON rows.
                                            sFilter = "IDDISPOSITIVO = '" + IDDisp + "' AND (ID_MIN = '" + drR["ID"].ToString() + "' OR ID_MAX = '" + drR["ID"].ToString() + "' )";
                                            dVw = new DataView(_ds.Tables[MON], sFilter, "", DataViewRowState.CurrentRows);
                                            if (dVw.Count > 0)
                                            {
                                                try
                                                {
                                                    for (iRiga = 0; iRiga < dVw.Count; iRiga++)
                                                    {
                                                        // When a row's ID_MAX matches, VAL_MAX is written;
                                                        // otherwise, when ID_MIN matches, VAL_MIN is
                                                        // written. A row whose two bound IDs both equal the
                                                        // setting gets only VAL_MAX.
                                                        if (dVw[iRiga][DETT_ID_MAX] != null && dVw[iRiga][DETT_ID_MAX].ToString() == drR["ID"].ToString())
                                                            dVw[iRiga]["VAL_MAX"] = drR["VALORE"];
                                                        else if (dVw[iRiga][DETT_ID_MAX] != null && dVw[iRiga][DETT_ID_MIN].ToString() == drR["ID"].ToString())
                                                            dVw[iRiga]["VAL_MIN"] = drR["VALORE"];
                                                    }
                                                    // Leaves the retry loop once all bound rows are
                                                    // updated. An exception part way through keeps the
                                                    // rows already written and retries the whole set.
                                                    break;
                                                }
                                                catch (Exception ex)
                                                {
                                                    if (i >= 2)
                                                        iRes = 1;      //Ripristina tutto
                                                    else
                                                        i++;
                                                }
                                            }
                                            else bTrovato = true;                //Variabile non presente, non si fa nulla
                                        }
                                    }
                                }
                            }
                            // Reached when no exception escaped the pass, even if a setting's
                            // retries already set iRes to 1, so that outcome is not retried by the
                            // outer loop.
                            bEsci = true;
                        }
                        catch (SqlException ex)
                        {
                            if (usCont < 300)
                            {
                                AutoResetEvent waiter = new AutoResetEvent(false);
                                // A SqlException waits 2 seconds and 10 milliseconds before the
                                // next pass, while the other exception types retry at once.
                                TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                waiter.WaitOne(ts, false);
                                usCont++;
                            }
                            else
                            {
                                // After 300 retries the method gives up and asks the caller to
                                // undo everything.
                                iRes = 1;
                                usCont++;
                            }
                        }
                        catch (DBConcurrencyException ex)
                        {
                            if (usCont < 300)
                                usCont++;
                            else
                            {
                                iRes = 1;
                                usCont++;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (usCont < 300)
                                usCont++;
                            else
                            {
                                iRes = 1;
                                usCont++;
                            }
                        }
                        finally
                        {
                            //Chiudo la connessione e la rimuovo
                            if (cnT.State == ConnectionState.Open) cnT.Close();
                            cnT.Dispose();
                            // The null lets the check at the start of the loop create a new
                            // connection, and keeps the outermost finally from disposing this one
                            // a second time.
                            cnT = null;
                        }
                    }
                    //Fine While iniziale
                }
                catch (Exception ex)
                {
                    // Exceptions that escape the retry loop are absorbed here, and iRes is set
                    // to 1 so the caller restores everything.
                    iRes = 1;
                    string s;
                    s = ex.Message;
                    s = s + "";
                }
            }
            finally
            {
                if (cnT != null)
                {
                    cnT.Close();
                    cnT.Dispose();
                    cnT = null;
                }
            }
            // The result is 0 when every pass detail succeeded, 2 when MON is absent, and 1 when
            // retries ran out or an exception escaped the loop.
            return iRes;
        }
        #endregion
    }
}
