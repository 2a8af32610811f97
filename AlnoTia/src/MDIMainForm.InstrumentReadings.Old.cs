/*
 * Handles the callbacks that MDIMainForm receives for device readings, alarms, cycles and mail,
 * and keeps per-device state in the shared _strumenti Hashtable, which is keyed by device Guid.
 * STR_OnMonitoraggio routes each DataView batch by its TIPO_LETTURA. Input, output and parameter
 * rows update the matching Strumento's tables and are pushed to the open pnlStrumento and _pnlTPC
 * panels. DETTAGLI rows fill its Dettagli table. Alarm, formula and link-state batches are placed
 * in _dvMon, _lettMon and _IdStrMon before GestioneAlbero is called. DecodificaAllarme and
 * GetDescriAlarms turn alarm codes into text for mails and locale lookups, and every error path
 * goes through STR_OnShowMessage, which localizes, logs and can queue a message for the user.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinEditors;

using BLLibrary;
using PeltaDex;
using wtMBLibrary;
using DBLibrary;
using AlnoTia.pnl;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
        #region provider
        
        #region onShowMessage
        /// <summary>
        /// Localizes a message, logs it, and queues it for the user when bShow is true. A message
        /// of the form "key,suffix" is split at its first comma: "key" is looked up in resourceMan
        /// and "suffix" is appended without the comma. For example, "PortErr,COM3" becomes the
        /// localized PortErr text followed by "COM3".
        /// </summary>
        private void STR_OnShowMessage(string msg, bool bShow)
        {
            // When called from a non-UI thread, the call is re-posted to the form's thread with
            // BeginInvoke, and this call returns before the message has been handled.
            if (this.InvokeRequired)
            {
                STR_OnShowMessageCbk d = new STR_OnShowMessageCbk(this.STR_OnShowMessage);
                base.BeginInvoke(d, new object[] { msg, bShow });
            }
            else
            {
                string sMsgOrg = msg;
                string sLocStr = string.Empty;
                String sAppMsg = String.Empty;
                int iAppMsg = msg.IndexOf(","); ;
                // The check is > 0, not >= 0, so a message that starts with a comma skips the
                // lookup and is used unchanged.
                if (iAppMsg>0)
                {
                    sAppMsg = msg.Substring(iAppMsg+1);
                    msg = msg.Substring(0, iAppMsg);
                    try
                    {
                        sLocStr = resourceMan.getString(msg, msg);
                    }
                    catch (Exception)
                    {
                        // If the lookup throws, the bare key is kept as the text, and the suffix
                        // is still appended after it.
                        sLocStr = msg;
                    }
                    sLocStr +=  sAppMsg;
                }
                else
                {
                    sLocStr = msg;
                }
                
                // An empty localized result falls back to the full original message, including the
                // comma and suffix.
                if (sLocStr == string.Empty)
                {
                    sLocStr = sMsgOrg;
                }
                if (bShow)
                {
                    // _msgToUser collects user-facing messages; only calls with bShow true add to
                    // it, and they get the GenericError prefix.
                    _msgToUser.Add(resourceMan.getString("GenericError", "Errore generico: ") + sLocStr);
                }
                // Every message is logged, shown or not. The folder name is year, underscore,
                // month with no zero padding (month 3 gives "_3"), and the file name comes from
                // the long date, so the log rolls over daily.
                LogFile.Log(sLocStr, "LOG\\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString(), "MSG_" + DateTime.Now.ToLongDateString());
            }
        }
        #endregion
        #region onMonitoraggioClosed
        /// <summary>
        /// When the monitoring view closes, the tree-wait state is reset under the "CLOSE_MON" tag.
        /// </summary>
        private void STR_OnMonitoraggioClosed()
        {
            ResettaAttesaAlbero("CLOSE_MON");
        }
        #endregion
        #region onMonitoraggio
        /// <summary>
        /// Applies one batch of readings for the device IDStr. A null dtLett is ignored. Each case
        /// has its own try/catch, so a bad row ends only that batch, and the error is logged
        /// without being shown.
        /// </summary>
        private void STR_OnMonitoraggio(BLLibrary.Strumenti.TIPO_LETTURA tipoLett, DataView dtLett, Guid IDStr)
        {
            try
            {
                if (dtLett != null)
                {
                    // Searches only the direct children of pnlWork for the monitoring panel. An
                    // empty result means no panel is open, and the push-to-panel steps below are
                    // skipped.
                    Control[] ctrl = this.pnlWork.Controls.Find(_PNLMON, false); ;
                    Strumento Str;
                    bool bOk = false;

                    switch (tipoLett)
                    {
                        case BLLibrary.Strumenti.TIPO_LETTURA.ALARM_IN:
                            // Alarm batches must first acquire the tree: LiberaAlberoStrumenti is
                            // tried, and SemaforoAlberoStrumenti is the fallback. If neither
                            // succeeds, the batch is dropped and GestioneAlbero is not called.
                            bOk = LiberaAlberoStrumenti(false, false, "MON_MIS");
                            if (!(bOk))
                            {
                                bOk = SemaforoAlberoStrumenti(false, "MON_MIS");
                            }

                            if (bOk)
                            {
                                // The batch is stored only when the tree state is librero, so a
                                // batch that arrives while an earlier one is pending does not
                                // overwrite it. GestioneAlbero is still called whenever bOk is
                                // true.
                                if (_statoAlbero == StatoAlbero.librero)
                                {
                                    _dvMon = dtLett;
                                    _lettMon = tipoLett;
                                    _IdStrMon = IDStr;
                                    _statoAlbero = StatoAlbero.aggiornaMon;
                                }
                            }
                            if (bOk) { GestioneAlbero(true, "MON_MIS"); }
                            break;

                        case BLLibrary.Strumenti.TIPO_LETTURA.IN:
                            // aggiorno le variabili in ingresso
                            try
                            {
                                // Batches for a device that is not in _strumenti are ignored.
                                // Within the batch, rows with a null VALORE or a different
                                // IDDISPOSITIVO are skipped.
                                if (_strumenti.Contains(IDStr))
                                {
                                    Str = (Strumento)_strumenti[IDStr];
                                    for (int i = 0; i < dtLett.Count; i++)
                                    {
                                        if (dtLett[i] != null)
                                        {
                                            DataRowView dr = dtLett[i] as DataRowView;
                                            if ((dr["VALORE"] != System.DBNull.Value) && ((Guid)dr["IDDISPOSITIVO"] == IDStr))
                                            {
                                                #region imposto lo stato nella collezione
                                                // The first time a variable is seen, a full Stato is
                                                // built from the row. Later batches change only its
                                                // Valore flag.
                                                if (!Str.Stati_in.Contains(dr["ID"]))
                                                {
                                                    // non ancora caricato
                                                    Stato s2 = new Stato();
                                                    s2.idVar = (Guid)dr["ID"];
                                                    s2.Nome = dr["NOME"].ToString();
                                                    s2.DescriUtente = dr["DESCRIUTENTE"].ToString();
                                                    // Visualizza is true only when VISUALIZZA is "S" and
                                                    // the variable either comes FROMSTRUM or is neither
                                                    // FROMSTRUM nor TOSTRUM. For example, FROMSTRUM "N"
                                                    // with TOSTRUM "S" gives a hidden state.
                                                    s2.Visualizza = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0) &&
                                                        ((dr["FROMSTRUM"].ToString().CompareTo("S") == 0) ||
                                                        ((dr["FROMSTRUM"].ToString().CompareTo("N") == 0) && (dr["TOSTRUM"].ToString().CompareTo("N") == 0)));
                                                    s2.Salva = (dr["SALVA"].ToString().CompareTo("S") == 0);
                                                    s2.Impostazione = (dr["IMPOSTAZIONI"].ToString().CompareTo("S") == 0);
                                                    // Valore is a bool that is true only when the
                                                    // numeric VALORE equals -1. The unboxing casts need
                                                    // the column to hold exactly a double (and a short
                                                    // below); any other type throws and ends this batch
                                                    // through the catch.
                                                    s2.Valore = ((double)dr["VALORE"] == -1);
                                                    // A missing ORDINE_VIS defaults to order 1, and
                                                    // missing icon columns default to -1.
                                                    s2.nrOrder = (dr["ORDINE_VIS"] == System.DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"]);
                                                    s2.Principale = dr["PRINCIPALE"].ToString().CompareTo("S") == 0;
                                                    if (dr["ICONANR"] != System.DBNull.Value)
                                                    {
                                                        s2.nrIcona = (short)dr["ICONANR"];
                                                    }
                                                    else
                                                    {
                                                        s2.nrIcona = -1;
                                                    }
                                                    if (dr["ICONATPCNR"] != System.DBNull.Value)
                                                    {
                                                        s2.nrIconaTPC = (short)dr["ICONATPCNR"];
                                                    }
                                                    else
                                                    {
                                                        s2.nrIconaTPC = -1;
                                                    }
                                                    if (dr["ICONAPR"] != System.DBNull.Value)
                                                    {
                                                        s2.prIcona = (short)dr["ICONAPR"];
                                                    }
                                                    else
                                                    {
                                                        s2.prIcona = -1;
                                                    }
                                                    // Hashtable.Add throws on a duplicate key. The
                                                    // Contains check above prevents that for distinct
                                                    // IDs.
                                                    Str.Stati_in.Add(s2.idVar, s2);
                                                }
                                                else
                                                {
                                                    Stato s2 = (Stato)Str.Stati_in[dr["ID"]];
                                                    s2.Valore = ((double)dr["VALORE"] == -1);
                                                    // The updated entry is written back under the same
                                                    // key, so the table stays current whether Stato is a
                                                    // class or a struct.
                                                    Str.Stati_in[dr["ID"]] = s2;
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                    // The open pnlStrumento is refreshed only when it shows this
                                    // same device and the working area is active. Otherwise the
                                    // new state waits in _strumenti until the panel reads it.
                                    if ((_currStrument != string.Empty) && (!WorkingAreaInactive()) && (ctrl.Length > 0) && (_currStrument == IDStr.ToString()))
                                    {
                                        ((pnlStrumento)((Control)ctrl[0])).Stato_in = Str.Stati_in;
                                    }
                                    // _pnlTPC receives the states only while _sincronizzaAlbero is
                                    // set. The "I" tag marks them as input states, and the OUT
                                    // case sends "O".
                                    if ((_pnlTPC != null) && (_sincronizzaAlbero))
                                    {
                                        _pnlTPC.Stati(IDStr.ToString(), Str.Stati_in, "I");
                                    }

                                }
                            }
                            catch (Exception e)
                            {
                                STR_OnShowMessage("STR_OnMonitoraggio: " + e.Message + " " + e.StackTrace + " " + e.InnerException, false);
                            }
                            break;

                        // Mirrors the IN case step for step, but on Stati_out and the open panel's
                        // Stato_out.
                        case BLLibrary.Strumenti.TIPO_LETTURA.OUT:
                            // aggiorno le variabili in uscita
                            try
                            {
                                if (_strumenti.Contains(IDStr))
                                {
                                    Str = (Strumento)_strumenti[IDStr];
                                    for (int i = 0; i < dtLett.Count; i++)
                                    {
                                        if (dtLett[i] != null)
                                        {
                                            DataRowView dr = dtLett[i] as DataRowView;
                                            if ((dr["VALORE"] != System.DBNull.Value) && ((Guid)dr["IDDISPOSITIVO"] == IDStr))
                                            {
                                                #region imposto lo stato nella collezione
                                                // Uses the same Stato construction and Visualizza
                                                // rule as the input branch, stored in Stati_out.
                                                if (!Str.Stati_out.Contains(dr["ID"]))
                                                {
                                                    // non ancora caricato
                                                    Stato s2 = new Stato();
                                                    s2.idVar = (Guid)dr["ID"];
                                                    s2.Nome = dr["NOME"].ToString();
                                                    s2.DescriUtente = dr["DESCRIUTENTE"].ToString();
                                                    s2.Visualizza = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0) &&
                                                        ((dr["FROMSTRUM"].ToString().CompareTo("S") == 0) ||
                                                        ((dr["FROMSTRUM"].ToString().CompareTo("N") == 0) && (dr["TOSTRUM"].ToString().CompareTo("N") == 0)));
                                                    s2.Salva = (dr["SALVA"].ToString().CompareTo("S") == 0);
                                                    s2.Impostazione = (dr["IMPOSTAZIONI"].ToString().CompareTo("S") == 0);
                                                    s2.Valore = ((double)dr["VALORE"] == -1);
                                                    s2.nrOrder = (dr["ORDINE_VIS"] == System.DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"]);
                                                    s2.Principale = dr["PRINCIPALE"].ToString().CompareTo("S") == 0;
                                                    if (dr["ICONANR"] != System.DBNull.Value)
                                                    {
                                                        s2.nrIcona = (short)dr["ICONANR"];
                                                    }
                                                    else
                                                    {
                                                        s2.nrIcona = -1;
                                                    }
                                                    if (dr["ICONATPCNR"] != System.DBNull.Value)
                                                    {
                                                        s2.nrIconaTPC = (short)dr["ICONATPCNR"];
                                                    }
                                                    else
                                                    {
                                                        s2.nrIconaTPC = -1;
                                                    }
                                                    if (dr["ICONAPR"] != System.DBNull.Value)
                                                    {
                                                        s2.prIcona = (short)dr["ICONAPR"];
                                                    }
                                                    else
                                                    {
                                                        s2.prIcona = -1;
                                                    }
                                                    Str.Stati_out.Add(s2.idVar, s2);
                                                }
                                                else
                                                {
                                                    Stato s2 = (Stato)Str.Stati_out[dr["ID"]];
                                                    s2.Valore = ((double)dr["VALORE"] == -1);
                                                    Str.Stati_out[dr["ID"]] = s2;
                                                }
                                                #endregion
                                            }
                                        }
                                    }

                                    if ((_currStrument != string.Empty) && (!WorkingAreaInactive()) && (ctrl.Length > 0) && (_currStrument == IDStr.ToString()))
                                    {
                                        ((pnlStrumento)((Control)ctrl[0])).Stato_out = Str.Stati_out;
                                    }
                                    if ((_pnlTPC != null) && (_sincronizzaAlbero))
                                    {
                                        _pnlTPC.Stati(IDStr.ToString(), Str.Stati_out, "O");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                STR_OnShowMessage("STR_OnMonitoraggio: " + e.Message + " " + e.StackTrace + " " + e.InnerException, false);
                            }
                            break;
                            
                        // Parameter batches fill Parametri, which keeps the numeric VALORE rather
                        // than a flag.
                        case BLLibrary.Strumenti.TIPO_LETTURA.parametri_in:
                            // aggiorno i parametri in ingresso
                            try
                            {
                                if (_strumenti.Contains(IDStr))
                                {
                                    Str = (Strumento)_strumenti[IDStr];
                                    for (int i = 0; i < dtLett.Count; i++)
                                    {
                                        if (dtLett[i] != null)
                                        {
                                            DataRowView dr = dtLett[i] as DataRowView;
                                            if ((dr["VALORE"] != System.DBNull.Value) && ((Guid)dr["IDDISPOSITIVO"] == IDStr))
                                            {
                                                #region imposto lo stato nella collezione
                                                if (!Str.Parametri.Contains(dr["ID"]))
                                                {
                                                    // non ancora caricato
                                                    Parametro s2 = new Parametro();
                                                    s2.idVar = (Guid)dr["ID"];
                                                    s2.Nome = dr["NOME"].ToString();
                                                    s2.Visualizza = dr["VISUALIZZA"].ToString().CompareTo("S") == 0 ;
                                                    s2.Salva = dr["SALVA"].ToString().CompareTo("S") == 0;
                                                    // IMPOSTAZIONI is checked for DBNull here, so a
                                                    // missing value reads as false.
                                                    s2.Impostazione = dr["IMPOSTAZIONI"] != System.DBNull.Value && dr["IMPOSTAZIONI"].ToString().CompareTo("S") == 0;
                                                    s2.Valore = (dr["VALORE"] == System.DBNull.Value ? 0 : (double)dr["VALORE"]);
                                                    s2.UdM = dr["UDM"].ToString();
                                                    s2.nrOrder = (dr["ORDINE_VIS"] == System.DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"] );
                                                    // TIPO_VAR "B" is the only type given a Tipo label;
                                                    // every other type gets an empty string.
                                                    s2.Tipo = dr["TIPO_VAR"].ToString() == "B" ? "True/False Checkbox" : string.Empty;
                                                    // A missing DISPLAYNR or DECIMALI reads as 0.
                                                    s2.nrDisplay = (dr["DISPLAYNR"] == DBNull.Value ? (short)0 : (short)dr["DISPLAYNR"]);
                                                    s2.Decimali = (dr["DECIMALI"] == DBNull.Value ? (short)0 : (short)dr["DECIMALI"]); 
                                                    Str.Parametri.Add(s2.idVar, s2);
                                                }
                                                else
                                                {
                                                    Parametro s2 = (Parametro)Str.Parametri[dr["ID"]];
                                                    // On later batches only Valore is refreshed; name,
                                                    // order, unit and display settings keep the values
                                                    // from the first row.
                                                    s2.Valore = (dr["VALORE"] == System.DBNull.Value ? 0 : (double)dr["VALORE"]);
                                                    Str.Parametri[dr["ID"]] = s2;
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                    if ((_currStrument != string.Empty) && (!WorkingAreaInactive()) && (ctrl.Length > 0) && (_currStrument == IDStr.ToString()))
                                    {
                                        ((pnlStrumento)((Control)ctrl[0])).Parametri = Str.Parametri;
                                        // BloccaCiclo is pushed only for devices whose
                                        // CicloBloccabile was set by an earlier DETTAGLI batch.
                                        // Before that batch arrives, the panel's cycle-block state
                                        // is left alone.
                                        if (Str.CicloBloccabile)
                                        {
                                            ((pnlStrumento)((Control)ctrl[0])).BloccaCiclo = Str.CicloBloccato;
                                        }
                                    }

                                }
                            }
                            catch (Exception e)
                            {
                                STR_OnShowMessage("STR_OnMonitoraggio: " + e.Message + " " + e.StackTrace + " " + e.InnerException, false);
                            }
                            break;

                        // Handled like ALARM_IN, under the "MON_ALARMS" tag.
                        case BLLibrary.Strumenti.TIPO_LETTURA.ALARM_OUT:

                            bOk = LiberaAlberoStrumenti(false, false, "MON_ALARMS");
                            if (!(bOk))
                            {
                                bOk = SemaforoAlberoStrumenti(false, "MON_ALARMS");
                            }

                            if (bOk)
                            {
                                if (_statoAlbero == StatoAlbero.librero)
                                {
                                    _dvMon = dtLett;
                                    _lettMon = tipoLett;
                                    _IdStrMon = IDStr;
                                    _statoAlbero = StatoAlbero.aggiornaMon;
                                }
                            }
                            if (bOk) { GestioneAlbero(true, "MON_ALARMS"); }
                            break;

                        // Formula batches skip the tree acquisition and the librero check. They
                        // overwrite _dvMon and _lettMon directly, leave _IdStrMon unchanged, and
                        // call GestioneAlbero with false and no tag.
                        case BLLibrary.Strumenti.TIPO_LETTURA.FORMULE:
                            _dvMon = dtLett;
                            _lettMon = tipoLett;
                            _statoAlbero = StatoAlbero.aggiornaMon;
                            GestioneAlbero(false, string.Empty);
                            break;

                        // Four link and mode error types share one path: the same tree acquisition
                        // as the alarms under "MON_NOLINK", but without setting _IdStrMon.
                        case BLLibrary.Strumenti.TIPO_LETTURA.NO_LINK:
                        case BLLibrary.Strumenti.TIPO_LETTURA.SD_CONN:
                        case BLLibrary.Strumenti.TIPO_LETTURA.ERROR_MODE:
                        case BLLibrary.Strumenti.TIPO_LETTURA.ERROR_RANGE_MODE:
                            
                            bOk = LiberaAlberoStrumenti(false, false, "MON_NOLINK");
                            if (!(bOk))
                            {
                                bOk = SemaforoAlberoStrumenti(false, "MON_NOLINK");
                            }

                            if (bOk)
                            {
                                if (_statoAlbero == StatoAlbero.librero)
                                {
                                    _dvMon = dtLett;
                                    _lettMon = tipoLett;
                                    _statoAlbero = StatoAlbero.aggiornaMon;
                                }
                            }
                            if (bOk) { GestioneAlbero(true, "MON_NOLINK"); }
                            int iOut = -1;
                            // If the monitoring panel shows the affected device, it is closed, so
                            // the user is not left viewing values from a device in this state.
                            if ((_currStrument != string.Empty) && (FindPanel(_PNLMON, out iOut)) && (_currStrument == IDStr.ToString()))
                            {
                                ChiudiWorkPanel();
                            }
                            break;
                        case BLLibrary.Strumenti.TIPO_LETTURA.DETTAGLI:
                            try
                            {
                                // Unlike the other cases, an empty IDStr is also rejected here.
                                if ((IDStr != Guid.Empty) && (_strumenti.Contains(IDStr)))
                                {
                                    Str = (Strumento)_strumenti[IDStr];
                                    bool bExit = true;
                                    // The loop stops at the first null row: bExit turns false and
                                    // the loop breaks, so rows after a gap are not read.
                                    for (int i = 0; (bExit && (i < dtLett.Count)); i++)
                                    {
                                        if (dtLett[i] == null)
                                        {
                                            bExit = false;
                                            break;
                                        }
                                        DataRowView dr = dtLett[i] as DataRowView;
                                        Object[] keys = new Object[1];
                                        keys[0] = dr["ID"];
                                        // Rows.Find with a one-element key array matches on ID. It
                                        // requires Str.Dettagli to have a single-column primary
                                        // key.
                                        DataRow r = Str.Dettagli.Rows.Find(keys);
                                        if (r == null)
                                        {
                                            #region aggiungo il record
                                            // A new detail row copies the static configuration
                                            // columns once. Later batches refresh only the value
                                            // columns below.
                                            r = Str.Dettagli.NewRow();
                                            r["ID"] = dr["ID"];
                                            r["IDVAR"] = dr["IDVAR"];
                                            r["ID_MAX"] = dr["ID_MAX"];
                                            r["ID_MIN"] = dr["ID_MIN"];
                                            r["ID_OFFSET"] = dr["ID_OFFSET"];
                                            r["STEP"] = dr["STEP"];
                                            r["DECIMALI"] = dr["DECIMALI"];
                                            r["VISUALIZZA"] = dr["VISUALIZZA"];
                                            r["SALVA"] = dr["SALVA"];
                                            r["PRINCIPALE"] = dr["PRINCIPALE"];
                                            r["FROMSTRUM"] = dr["FROMSTRUM"];
                                            r["IMPOSTAZIONI"] = dr["IMPOSTAZIONI"];
                                            r["TOSTRUM"] = dr["TOSTRUM"];
                                            r["TIPO"] = dr["TIPO"];
                                            r["NOME"] = dr["NOME"];
                                            r["UDM"] = dr["UDM"];
                                            r["ORDINE_VIS"] = dr["ORDINE_VIS"];
                                            r["AUT_CICLI"] = dr["AUT_CICLI"];
                                            r["RITARDO_ALLARME"] = dr["RITARDO_ALLARME"];
                                            r["DESCRIUTENTE"] = dr["DESCRIUTENTE"];
                                            r["FORM_MAX"] = dr["FORM_MAX"];
                                            r["FORM_MIN"] = dr["FORM_MIN"];
                                            // CicloBloccabile is only ever set to true here; a
                                            // later row never clears it.
                                            if ((dr["AUT_CICLI"] != DBNull.Value) && ((bool)dr["AUT_CICLI"]))
                                            {
                                                Str.CicloBloccabile = true;
                                            }
                                            Str.Dettagli.Rows.Add(r);
                                            #endregion
                                        }
                                        r["VALORE"] = dr["VALORE"];
                                        if ((dr["AUT_CICLI"] != DBNull.Value) && ((bool)dr["AUT_CICLI"]))
                                        {
                                            // CicloBloccato follows the current VALORE of the
                                            // AUT_CICLI row. VALORE 0 gives true, while 1.5 or
                                            // DBNull give false.
                                            Str.CicloBloccato = (dr["VALORE"] != DBNull.Value) && ((double)dr["VALORE"] == 0);
                                        }
                                        r["VAL_MAX"] = dr["VAL_MAX"];
                                        r["VAL_MIN"] = dr["VAL_MIN"];
                                        r["VAL_OFFSET"] = dr["VAL_OFFSET"];
                                        r["STATO"] = dr["STATO"]; // indica se gli stati sono lettrici o in salvataggio
                                        r["TIMER"] = dr["TIMER"];
                                        r["INVERTI"] = dr["INVERTI"];
                                    }
                                    // Writes the Strumento back to the table after updating its
                                    // Dettagli.
                                    _strumenti[IDStr] = Str;
                                }
                            }
                            catch (Exception e)
                            {
                                STR_OnShowMessage("STR_OnMonitoraggio: " + e.Message + " " + e.StackTrace + " " + e.InnerException, false);
                            }
                            
                            break;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException tex)
            {
                // A ThreadAbortException is caught so it is not logged as an error. The runtime
                // still re-raises it when this catch block ends.
                String sMsg = tex.Message;
            }
            catch (Exception e)
            {
                STR_OnShowMessage("STR_OnMonitoraggio: " + e.Message + " " + e.StackTrace + " " + e.InnerException, false);
            }
        }


        #endregion
        #region onAddFormula
        /// <summary>
        /// Registers a formula for variable idVar on device IDStr, in Formule_Min when bIsMin is
        /// true and in Formule_Max otherwise. Unknown or empty device IDs are ignored.
        /// </summary>
        private void STR_OnAddFormula(Guid IDStr, Guid idVar, BLLibrary.Strumenti.Formula form, bool bIsMin)
        {
            try 
            {
                if (IDStr != Guid.Empty)
                {
                    if (_strumenti.Contains(IDStr))
                    {
                        Strumento Str = (Strumento)_strumenti[IDStr];
                        if (bIsMin) 
	                    {
                            // Hashtable.Add throws on a second formula for the same idVar. The
                            // catch below reports it and shows it to the user, because bShow is
                            // true.
                            Str.Formule_Min.Add(idVar, form);
	                    }
                        else
                        {
                            Str.Formule_Max.Add(idVar, form);
                        }
                        _strumenti[IDStr] = Str;
                    }
                }
            }
            catch (Exception e)
            {
                STR_OnShowMessage("STR_OnAddFormula: " + e.Message + " " + e.StackTrace + " " + e.InnerException, true);
            }
        }
        #endregion
        #region onAggiornaTPC
        /// <summary>
        /// Forwards to AggiornaTPC with no extra checks.
        /// </summary>
        private void STR_AggiornaTPC()
        {
            AggiornaTPC();
        }
        #endregion

		/// <summary>
		/// Maps an alarm code to localized text, with the given literal as the fallback. Code "1"
		/// is returned as a fixed, unlocalized string. Any unknown code returns empty, and
		/// GetDescriAlarms then treats that code as a variable ID.
		/// </summary>
		private string DecodificaAllarme(string al)
		{
			string sOut = string.Empty;
			switch (al) 
			{
                case "A":
                    sOut = resourceMan.getString("pnlStorico_A", "Allarme");
                    break;
                case "21":
                    sOut = resourceMan.getString("AllarmeMinima", "Allarme minima");
                    break;
                case "22":
                    sOut = resourceMan.getString("AllarmeMassima", "Allarme massima");
                    break;
				case "4":
                    sOut = resourceMan.getString("pnlStorico_4", "Err. porta seriale");
					break;
				case "1":
					sOut = "No link";
					break;
				case "EM":
                    sOut = resourceMan.getString("pnlStorico_EM", "Err. Mode");
					break;
				case "ER":
                    sOut = resourceMan.getString("pnlStorico_ER", "Err. Range Mode");
					break;
				default:
					sOut = string.Empty;
					break;
			}
			return sOut;
		}
		/// <summary>
		/// Looks up any resource key, with "Generic Alarm" as the default text.
		/// </summary>
		private String STR_OnGetLocaleDescri(string IDDescri)
		{
			return resourceMan.getString(IDDescri, "Generic Alarm");
		}
        #region onSendMail
        /// <summary>
        /// Sends the start-of-monitoring mail (flag true) or end-of-monitoring mail (flag false)
        /// for node idNodo. After a successful send, CambiaStatoInvioMail records it. A node ID
        /// with no row sends nothing, and errors are only logged.
        /// </summary>
        private void Monitoraggio_mail(Guid idNodo, bool bStrOnMonitoraggio)
        {
            try
            {
                DataTable dt;
                DBLibrary.Dati.dtNodo node = new DBLibrary.Dati.dtNodo(_conn);
                dt = node.CaricaNodo(idNodo);
                if (dt.Rows.Count > 0)
                {
                    string sNomeNodo = dt.Rows[0]["NOME"].ToString();
                    string text;
                    if (bStrOnMonitoraggio)
                    {
                        text = resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio");
                    }
                    else
                    {
                        text = resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio");
                    }

                    // The send status is recorded only when NODO_OnSendMail reports success, so a
                    // failed mail leaves the stored state unchanged.
                    if (NODO_OnSendMail(sNomeNodo, text))
                    {
                        DBLibrary.Dati.dtDispositivo str = new DBLibrary.Dati.dtDispositivo(_sConn);
                        str.CambiaStatoInvioMail(idNodo, bStrOnMonitoraggio, true);
                    }
                }
            }
            catch (Exception ex)
            {
                STR_OnShowMessage("Monitoraggio_mail: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Returns false without sending when sText is empty. A failed send that comes back with
        /// error text is shown to the user. A failure with empty error text is not reported here.
        /// </summary>
        private bool NODO_OnSendMail(String sNomeNodo, string sText)
        {
            if (sText != String.Empty)
            {
                string sErr = string.Empty;
                bool bsend = _mail.SendMail(string.Empty, sNomeNodo, sText, sText, DateTime.Now.ToString(), _nomeAzienda, ref sErr);
                if ((!bsend) && (sErr.Length > 0))
                {
                    STR_OnShowMessage(sErr, true);
                }
                return bsend;
            }
            else
                return false;
        }
        /// <summary>
        /// Mails the alarm state of device idDisp and returns whether the mail was sent. An empty
        /// arrAlarms is sent as a "normal state" mail with bIsAlarming false. The device must be in
        /// _strumenti, because a missing key makes s null before SendMail uses it.
        /// </summary>
        private bool STR_OnSendMail(Guid idDisp, ArrayList arrAlarms, ArrayList arrIDs, out string sDettAlarms)
        {
            string sDescriAlarms = string.Empty;
            string sDettAllAlarms = string.Empty;
            bool bIsAlarming = false;
            Strumento s = (Strumento)_strumenti[idDisp];
            if (arrAlarms.Count == 0)
            {
                sDettAllAlarms = sDescriAlarms = resourceMan.getString("pnlStorico_10", "Stato normale");

            }
            else
            {
                bIsAlarming = true;
                // The positional outs bind crosswise: local sDettAllAlarms receives
                // GetDescriAlarms' first-alarm text, and sDescriAlarms receives the full
                // CRLF-joined list.
                GetDescriAlarms(s, arrAlarms, arrIDs, out sDettAllAlarms, out sDescriAlarms);
            }
            
            // The caller gets the full list through sDettAlarms, even when no mail is sent.
            sDettAlarms = sDescriAlarms;

            // No mail is sent when no alarm could be described, for example when every variable ID
            // is unknown.
            if (sDescriAlarms != string.Empty)
            {

                string sErr = string.Empty;
                // The first argument identifies the device as node, port and address joined with
                // backslashes.
                bool bsend = _mail.SendMail(s.Nodo + @"\" + s.Porta + @"\" + s.Indirizzo, s.Descri, sDettAllAlarms, sDescriAlarms, bIsAlarming, DateTime.Now.ToString(), _nomeAzienda, ref sErr);
                if ((!bsend) && (sErr.Length > 0))
                {
                    STR_OnShowMessage(sErr, true);
                }
                return bsend;
            }
            return false;
        }
        #endregion
        #region onLocaleDescriAlarm
        /// <summary>
        /// Returns the full localized alarm list for a device, or an empty string if the device is
        /// unknown. Because null is passed for arrIDs, decoded codes are not matched to any
        /// measurement.
        /// </summary>
        private string STR_OnGetLocaleDescriAlarm(Guid IDDisp, ArrayList Alarm)
        {
            string locDescriAlarm = string.Empty;
            if (_strumenti.Contains(IDDisp))
            {
                Strumento s = (Strumento)_strumenti[IDDisp];
                string DescriAlarm;

                GetDescriAlarms(s, Alarm, null, out DescriAlarm, out locDescriAlarm);
            }
            return locDescriAlarm;
        }
        /// <summary>
        /// Builds alarm text from parallel lists. A code that DecodificaAllarme does not know is
        /// treated as a variable ID and looked up in strum.Allarmi. A known code gets " - " plus
        /// the measurement name of arrIDs[i] from strum.Misure. The return value is true when the
        /// full list is non-empty.
        /// </summary>
        private bool GetDescriAlarms(Strumento strum, ArrayList arrAlarms, ArrayList arrIDs, out string sDettFirstAlarms, out string sDettAllAlarms)
        { 
            sDettFirstAlarms = sDettAllAlarms = string.Empty;
                string tmp;
                string descriAlarm;
                string id = string.Empty;

            try
            {
                #region decodifica allarmi
                for (int i = 0; i < arrAlarms.Count; i++)
                {
                    tmp = arrAlarms[i].ToString();
                    descriAlarm = DecodificaAllarme(tmp);
                    id = string.Empty;

                    if (descriAlarm == string.Empty)
                        id = tmp;
                    else if (arrIDs != null)
                        id = arrIDs[i].ToString();

                    if (id != string.Empty)
                    {
                        bool bFind = false;
                        if (descriAlarm == string.Empty)
                        {
                            foreach (Allarme a in strum.Allarmi.Values)
                            {
                                bFind = a.idVar.ToString() == id;
                                if (bFind)
                                {
                                    // IO devices show the alarm's DescriUtente; other devices show
                                    // its Nome.
                                    descriAlarm += (strum.IsStrumentoIO ? a.DescriUtente : a.Nome);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (Misura mis in strum.Misure.Values)
                            {
                                bFind = mis.idVar.ToString() == id;
                                if (bFind)
                                {
                                    descriAlarm = descriAlarm + " - " + mis.Nome;
                                    break;
                                }
                            }
                        }
                        // An ID that matches nothing blanks the whole entry, including any decoded
                        // text, so a code found only in the table is still dropped.
                        if (!bFind)
                            descriAlarm = string.Empty;


                    }
                    // compongo l'allarme

                    if (i == 0)
                    {
                        sDettFirstAlarms = sDettAllAlarms = descriAlarm;
                    }
                    else
                    {
                        if (descriAlarm != string.Empty)
                            sDettAllAlarms += "\r\n" + descriAlarm;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On an exception, the text built so far is kept and the return value reflects it.
                STR_OnShowMessage("GetDescriAlarms: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
            return sDettAllAlarms != string.Empty;
        }
        #endregion
        #region onStatoCicloInCorso
        /// <summary>
        /// Forwards a device's cycle state to the TPC panel and, when the synoptic view is enabled,
        /// to the synoptic panel. The call is re-posted to the UI thread if needed.
        /// </summary>
        private void STR_OnAggiornaStatoCiclo(string sIDDisp, bool bInCorso)
        {
            if (this.InvokeRequired)
            {
                STR_OnAggiornaStatoCicloCbk d = new STR_OnAggiornaStatoCicloCbk(this.STR_OnAggiornaStatoCiclo);
                base.BeginInvoke(d, new object[] { sIDDisp, bInCorso });
            }
            else
            {
                if (_pnlTPC != null)
                {
                    _pnlTPC.Ciclo(sIDDisp, bInCorso);
                }
                if ((_bSinottico_abilitato)&&(_pnlSinottico != null))
                {
                    _pnlSinottico.Ciclo(sIDDisp, bInCorso);
                }                
            }
        }
        #endregion
        #region onRefeshRequired
        /// <summary>
        /// Restarts monitoring through _str on the UI thread and logs the restart time. A failure
        /// is logged without being shown.
        /// </summary>
        private void STR_OnMonitoringRefreshRequired()
        {
            if (this.InvokeRequired)
            {
                STR_OnMonitoringRefreshRequiredCbk d = new STR_OnMonitoringRefreshRequiredCbk(this.STR_OnMonitoringRefreshRequired);
                base.BeginInvoke(d);
            }
            else
            {
                try
                {
                    _str.RiavviaMonitoraggio();
                    STR_OnShowMessage("STR_OnMonitoringRefreshRequired: Restart on " + DateTime.Today.ToShortDateString() + " - " + DateTime.Now.ToLongTimeString(), false);
                }
                catch (Exception ex)
                {
                    STR_OnShowMessage("STR_OnMonitoringRefreshRequired: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                }
            }
        }
        #endregion
        #region onCicliAggiornati
        /// <summary>
        /// Refreshes the monitoring panel's cycle display only when that panel exists and is
        /// visible.
        /// </summary>
        private void STR_OnCicliAggiornati()
        {
            if (this.InvokeRequired)
            {
                STR_OnCicliAggiornatiCbk d = new STR_OnCicliAggiornatiCbk(this.STR_OnCicliAggiornati);
                base.BeginInvoke(d);
            }
            else
            {
                if ((_pnlMon != null)&&(_pnlMon.Visible))
                {
                    _pnlMon.AggiornaCiclo();
                }
            }
        }
        #endregion
        #region onDisabilitaDispositivo
        /// <summary>
        /// Marks a device as disabled. While monitoring runs, a device that was enabled also loses
        /// its alarms, measures and tree child nodes, and its tree icons are refreshed. Unknown IDs
        /// are ignored.
        /// </summary>
        private void STR_OnDisabilita(Guid IDStr)
        {
            if (_strumenti.Contains(IDStr))
            {
                Strumento s = (Strumento)_strumenti[IDStr];

                if((_bStrOnMonitoraggio)&&(s.ISAbilitato))
                {
                    // bisogna aggiornare il display del monitoraggio
                    s.Allarmi.Clear();
                    s.treeNode.Nodes.Clear();
                    s.Misure.Clear();
                    RefreshIconeAlbero(s.treeNode, 5, false, false, false, true);
                }
                // The flag is set after the cleanup check, so a device that is already disabled
                // skips the cleanup on repeated calls.
                s.ISAbilitato = false;
                _strumenti[IDStr] = s;
            }
        }
        #endregion
        #endregion
        #region metodi pubblici
        /// <summary>
        /// Sends the device's current Dettagli table through _str. The ID must be in _strumenti,
        /// otherwise s is null and the access throws.
        /// </summary>
        public void ImpostaStrumento(Guid idStrumento)
        {
            Strumento s = (Strumento)_strumenti[idStrumento];
            _str.ImpostaStrumento(idStrumento, s.Dettagli);
        }

        public void InviaComandoSingoloStrumento(Guid idStrumento, string idComando, string tipoApp, Hashtable htVar)
        {
            _str.InviaComandoStrumento(idStrumento, idComando,tipoApp, htVar);
        }

        /// <summary>
        /// Does nothing when no alarm device ID (IDTWMA_Allarme) is configured. FermaReleAllarme
        /// below differs only in passing false as the first argument.
        /// </summary>
        public void AvviaReleAllarme(bool bForced)
        {
            if (_str.IDTWMA_Allarme != Guid.Empty)
                _str.InviaAllarmeTWMA(true, true, bForced);
        }


        public void FermaReleAllarme(bool bForced)
        {
            if (_str.IDTWMA_Allarme != Guid.Empty)
                _str.InviaAllarmeTWMA(false, true, bForced);
        }
        #endregion
        #region CaricaUtenti
        /// <summary>
        /// Rebuilds the given tree as one root node with a child for each user row from
        /// DaiElenco(true). The children are sorted ascending, labeled "COGNOME NOME", keyed by ID
        /// text, and carry the parsed Guid as DataKey.
        /// </summary>
        private void CaricaUtenti(UltraTree Albero)
        {
            UltraTreeNode Node;
            DBLibrary.Dati.dtUser _or = new DBLibrary.Dati.dtUser(_conn);
            string stitolo;
            string skey;
            DataTable dt = _or.DaiElenco(true);
            UltraTreeNode rootNode;
            Guid guid;
            DataRow r;

            Albero.Nodes.Clear();
            stitolo = resourceMan.getString("MDIMainFormRootUsers", "Utenti");
            skey = resourceMan.getString("MDIMainFormRootUsers", "Utenti");
            // The root's key and title come from the same resource string. Its DataKey is null,
            // which separates it from the user nodes, whose DataKey holds a Guid.
            rootNode = Albero.Nodes.Add(skey, stitolo);
            rootNode.DataKey = null;
            rootNode.Override.NodeAppearance.Image = 0;
            rootNode.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            rootNode.Nodes.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            rootNode.Nodes.Override.SelectedNodeAppearance.Image = 1;
            foreach (DataRow r_loopVariable in dt.Rows)
            {
                r = r_loopVariable;
                stitolo = r["COGNOME"].ToString() + " " + r["NOME"].ToString();
                skey = r["ID"].ToString();
                // Each ID must parse as a Guid; a malformed value throws here and is not caught.
                guid = new System.Guid(r["ID"].ToString());
                Node = rootNode.Nodes.Add(skey, stitolo);
                Node.DataKey = guid;
            }
            // The handler is attached to the AlberoUtenti field, not to the Albero argument. Each
            // call adds one more subscription, so after n calls AlberoUtenti_AfterSelect runs n
            // times per selection.
            AlberoUtenti.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(AlberoUtenti_AfterSelect);
        }
        #endregion
    }
}
