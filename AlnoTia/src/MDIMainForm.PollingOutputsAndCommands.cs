/*
 * Turns rows read from the database into the in-memory instrument list _strumenti and pushes the
 * result to the tree, the monitor panel, the TPC panel and the synoptic panel. PollingStatoOutput
 * and PollingParametri walk rows grouped by IDDISPOSITIVO and fill the output states or parameters
 * of the current instrument. They flush an instrument to the screen each time the id changes, and
 * once more after the last row. PollingStatoOutput also decides loss of link from the age of
 * registrations, sends recovery mail and queues Monitoraggio_mail calls. PollingNoLink marks
 * listed instruments as without link and sends the alert mail from its second pass on, while
 * PollingComandi handles node-wide commands, refreshing the TPC view on TPC_UP.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Management;
using System.Net.Mail;
using System.Drawing.Printing;
using static AlnoTia.Dati.COSTANTI;
using BLLibrary;
using DBLibrary;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;
using System.Runtime.InteropServices;
using AlnoTia.Utilities;


namespace AlnoTia
{
 public partial class MDIMainForm : Form
    {
        /// <summary>
        /// Leggi i valori di output dal DB
        /// </summary>
        /// <param name="dvPoll"></param>
        private void PollingStatoOutput(DataView dvPoll)
        {
            try
            {   
                // Holds the instrument whose rows are being read; it stays set across rows and is
                // replaced only when a new IDDISPOSITIVO is found in _strumenti.
                Strumento strumento = new Strumento();
                // Keeps the DATA of the last counted row of an I/O instrument; it is not reset per
                // instrument and is read when that instrument is flushed.
                DateTime lastreg = DateTime.MinValue;
                DateTime adesso = DateTime.Now;
                // Passed as an empty list to STR_OnSendMail for recovery mails; nothing in this
                // method adds to it.
                ArrayList ar = new ArrayList();
                // items collects keys of nodes three levels above an instrument that should get
                // Monitoraggio_mail after the loop; itemsremove blocks keys for which an
                // instrument already in monitoring was seen in this pass.
                Hashtable items = new Hashtable();
                Hashtable itemsremove = new Hashtable();
                // True only while the current IDDISPOSITIVO was found in _strumenti, possibly
                // after a reload; rows of an unknown instrument are then skipped.
                bool bInfo = false;

                TimeSpan timesincelastpolling;

                Guid iddisp = Guid.Empty;

                // Rows must come grouped by IDDISPOSITIVO: an instrument is flushed each time the
                // id changes, so one whose rows were split would be flushed more than once with
                // partial data.
                foreach (DataRowView dr in dvPoll)
                {
                    // A new id means the previous instrument's rows are finished; it is flushed
                    // here, before lastreg is overwritten by the new row, so the link check still
                    // sees the previous instrument's last DATA.
                    if (iddisp != new Guid(dr["IDDISPOSITIVO"].ToString()))
                    {
                        #region RICERCA STRUMENTO IN MEMORIA X LA LETTURA O INSERIMENTO IN MEMORIA
                        // Skipped on the very first row, while iddisp is still empty, and when the
                        // previous id was not in _strumenti even after reloading.
                        if (iddisp != Guid.Empty & bInfo == true)
                        {
                            if (strumento.IsStrumentoIO)
                            {
                                timesincelastpolling = adesso.Subtract(strumento.LastPolling);
                                // The link check runs only after the larger of PC_VER and
                                // ICONA_SDCARD_CONN times IntervalRefresh, in seconds, has passed
                                // since LastPolling. E.g. with a threshold of 90 and a last check
                                // 100 seconds ago, the instrument goes into error if no row has a
                                // DATA later than the stored LastReg.
                                if (timesincelastpolling.TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * strumento.IntervalRefresh))
                                {
                                    // InErrPC means no registration newer than the one stored at
                                    // the previous check; if DATA moved forward, the instrument
                                    // stays out of error or leaves it.
                                    strumento.InErrPC = (strumento.LastReg >= lastreg);
                                    if (strumento.InErrPC)
                                    {
                                        // In error, the measure child nodes and Misure are dropped
                                        // and both panels show NoLinlk; the synoptic panel only
                                        // when it is enabled and created.
                                        strumento.treeNode.Nodes.Clear();
                                        strumento.Misure.Clear();
                                        _pnlTPC.Stato(strumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                        if (_bSinottico_abilitato && _pnlSinottico != null)
                                        {
                                            _pnlSinottico.Stato(strumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                        }

                                    }
                                    // Restarts the wait, so the next check comes one full
                                    // threshold later, and stores the newest DATA to compare
                                    // against then.
                                    strumento.LastPolling = adesso;
                                    strumento.LastReg = lastreg;
                                    _strumenti[iddisp] = strumento;
                                }
                                else if (strumento.LastReg != lastreg)
                                {
                                    // Before the threshold is reached, any change in the
                                    // registration date counts as proof of link: an instrument
                                    // coming back from error gets Abilitato on both panels and its
                                    // TPC alarm cleared.
                                    if (strumento.InErrPC)
                                    {
                                        _pnlTPC.Stato(strumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                        if (_bSinottico_abilitato && _pnlSinottico != null)
                                        {
                                            _pnlSinottico.Stato(strumento.idDispositivo.ToString(), StatoStrumento.Abilitato);

                                        }

                                        _pnlTPC.Allarme(strumento.idDispositivo.ToString(), false);
                                    }

                                    strumento.InErrPC = false;
                                    strumento.LastPolling = adesso;
                                    strumento.LastReg = lastreg;
                                    _strumenti[iddisp] = strumento;
                                }

                                // Icons are redrawn with index 1 while in error and, further down,
                                // with index 0 when the I/O instrument is fine and has no alarms.
                                if (strumento.InErrPC)
                                {
                                    RefreshIconeAlbero(strumento.treeNode, 1, true, true, true, true);
                                }
                                else
                                {
                                    // The first healthy pass sets InMonitoraggio and queues the
                                    // node three levels up for Monitoraggio_mail, except during
                                    // the first read after start. An instrument already in
                                    // monitoring puts that node in itemsremove and drops it from
                                    // items. So, in either row order, a node gets no mail if any
                                    // of its instruments seen here was already being monitored.
                                    if (!strumento.InMonitoraggio)
                                    {
                                        strumento.InMonitoraggio = true;
                                        if (!items.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey) && !itemsremove.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey) && !_firstTimeRead)
                                            items.Add(strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                        _strumenti[iddisp] = strumento;
                                    }
                                    else
                                    {
                                        if (!itemsremove.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey))
                                        {
                                            itemsremove.Add(strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                            items.Remove(strumento.treeNode.Parent.Parent.Parent.DataKey);
                                        }
                                    }

                                    // With no alarms left, a pending no-link or alarm mail flag
                                    // means the instrument is recovering: a mail is sent with
                                    // empty lists and, if it goes out, an event with code "10" is
                                    // stored.
                                    if (strumento.Allarmi.Count == 0)
                                    {
                                        if (strumento.REMOTE_NOLINK_SendMail || strumento.REMOTE_ALARM_SendMail)
                                        {
                                            string body = String.Empty;
                                            ArrayList almIn = new ArrayList();
                                            if (STR_OnSendMail(strumento.idDispositivo, almIn, ar, out body))
                                            {
                                                // The three flags take the negation of AddEventi's
                                                // result: they are cleared when the event is stored
                                                // and stay true when it is not, so the next pass
                                                // sends the recovery mail again. If the mail is not
                                                // sent, the flags stay as they were.
                                                strumento.REMOTE_ALARM_SendMail = strumento.REMOTE_ISNOLINK = strumento.REMOTE_NOLINK_SendMail =
                                                !dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, strumento.treeNode.Parent.Parent.Parent.Key, strumento.Porta, strumento.idModulo, strumento.idDispositivo, strumento.Indirizzo, String.Empty, "10", DateTime.Now, true);
                                            }
                                        }
                                        else
                                        {
                                            // With no mail pending, only the no-link marker is
                                            // cleared, so PollingNoLink starts a fresh countdown
                                            // on the next loss.
                                            strumento.REMOTE_ISNOLINK = false;
                                        }

                                        // Without alarms, both panels are set to Abilitato on
                                        // every pass, not only after a recovery.
                                        _pnlTPC.Stato(iddisp.ToString(), StatoStrumento.Abilitato);
                                        if (_bSinottico_abilitato && _pnlSinottico != null)
                                        {
                                            _pnlSinottico.Stato(iddisp.ToString(), StatoStrumento.Abilitato);
                                            
                                        }
                                        _strumenti[iddisp] = strumento;
                                    }
                                }
                            }

                            // Flushes every instrument not in error to the screen, including
                            // non-I/O ones, whose InErrPC this method never changes.
                            if (!strumento.InErrPC)
                            {

                                if (strumento.treeNode.Text != strumento.Descri)
                                    strumento.treeNode.Text = strumento.Descri;

                                int ip = -1;
                                // The monitor panel is updated only when it is open and shows this
                                // instrument; FindPanel gives its index in pnlWork.Controls.
                                if (_currStrument != String.Empty && FindPanel(_PNLMON, out ip) && _currStrument == iddisp.ToString())
                                {
                                    (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).Stato_out = strumento.Stati_out;
              
                                }

                                // The TPC panel gets the output states, tagged "O", only while
                                // _sincronizzaAlbero is set.
                                if (_pnlTPC != null && _sincronizzaAlbero)
                                    _pnlTPC.Stati(iddisp.ToString(), strumento.Stati_out, "O");

                              
                                if (strumento.IsStrumentoIO
                                    && strumento.Allarmi.Count == 0)
                                {
                                    RefreshIconeAlbero(strumento.treeNode, 0, true, true, false, true);
                                }
                            }
                        }
                        // Moves to the new instrument: looks it up in memory first and, on a miss,
                        // reloads the remote instruments once and tries again.
                        iddisp = new Guid(dr["IDDISPOSITIVO"].ToString());

                        if (_strumenti.Contains(iddisp))
                        {
                            bInfo = true;
                            strumento = (Strumento)_strumenti[iddisp];
                        }
                        else
                        {
                                bInfo = false;

                            //Se non lo trova in memoria riaggiorna
                            AggiornaStrumentiRemoti();
                            if (_strumenti.Contains(iddisp))
                            {
                                bInfo = true;
                                strumento = (Strumento)_strumenti[iddisp];
                            }

                        }
                        #endregion
                    }
                    
                    // Rows are used only for a known instrument that is not in link error; rows
                    // without VALORE are skipped here and also do not move lastreg.
                    if (bInfo && !strumento.InErrPC)
                    {
                        if (dr["VALORE"] == DBNull.Value || (Guid)dr["IDDISPOSITIVO"] != iddisp)
                            continue;

                        Stato stato;
                        // The first time a variable is seen, a Stato is built from the row and
                        // kept in Stati_out under its ID; later rows only update Valore.
                        if (!strumento.Stati_out.Contains(dr["ID"]))
                        {
                            stato = new Stato();
                            stato.idVar = (Guid)dr["ID"];
                            stato.Nome = dr["NOME"].ToString();
                            stato.DescriUtente = dr["DESCRIUTENTE"].ToString();
                            // Needs VISUALIZZA "S" and either FROMSTRUM "S" or both FROMSTRUM and
                            // TOSTRUM "N". E.g. S/N/S gives false, S/N/N gives true, and S/S with
                            // any TOSTRUM gives true.
                            stato.Visualizza = dr["VISUALIZZA"].ToString().CompareTo("S") == 0 &&
                                               (dr["FROMSTRUM"].ToString().CompareTo("S") == 0
                                                || dr["FROMSTRUM"].ToString().CompareTo("N") == 0 && dr["TOSTRUM"].ToString().CompareTo("N") == 0);
                            stato.Salva = dr["SALVA"].ToString().CompareTo("S") == 0;
                            stato.Impostazione = false;
                            // An output counts as on only when VALORE is exactly -1; 0, 1 or any
                            // other value give false.
                            stato.Valore = ((double)dr["VALORE"] == -1);
                            // A missing ORDINE_VIS defaults to 1, and missing icon numbers below
                            // default to -1.
                            stato.nrOrder = dr["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"];
                            stato.Principale = dr["PRINCIPALE"].ToString().CompareTo("S") == 0;

                            if (dr["ICONANR"] != DBNull.Value)
                                stato.nrIcona = (short)dr["ICONANR"];
                            else
                                stato.nrIcona = -1;

                            if (dr["ICONATPCNR"] != DBNull.Value)
                                stato.nrIconaTPC = (short)dr["ICONATPCNR"];
                            else
                                stato.nrIconaTPC = -1;


                            if (dr["ICONAPR"] != DBNull.Value)
                                stato.prIcona = (short)dr["ICONAPR"];
                            else
                                stato.prIcona = -1;

                            strumento.Stati_out.Add(stato.idVar, stato);
                        }
                        else
                        {
                            stato = (Stato)strumento.Stati_out[dr["ID"]];

                            // For a known state only the value is refreshed; the names, icons and
                            // flags read the first time are kept.
                            stato.Valore = ((double)dr["VALORE"] == -1);
                            strumento.Stati_out[dr["ID"]] = stato;
                        }

                        _strumenti[iddisp] = strumento;
                    }

                    // lastreg advances on each counted row of an I/O instrument, also while it is
                    // in error, so the registration date can move and end the error; a null DATA
                    // takes the current time.
                    if (strumento.IsStrumentoIO)
                    {
                        lastreg = dr["DATA"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(dr["DATA"]);
                    }
                }  

                // Same flush for the last instrument, which no id change closes; it runs when at
                // least one row was read and that instrument is known.
                if (iddisp != Guid.Empty && bInfo)
                {
                    if (strumento.IsStrumentoIO)
                    {
                        timesincelastpolling = adesso.Subtract(strumento.LastPolling);
                        if (timesincelastpolling.TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * strumento.IntervalRefresh))
                        {
                            strumento.InErrPC = (strumento.LastReg >= lastreg);
                            if (strumento.InErrPC)
                            {
                                strumento.treeNode.Nodes.Clear();
                                strumento.Misure.Clear();
                                _pnlTPC.Stato(strumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(strumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                }

                            }
                            strumento.LastPolling = adesso;
                            strumento.LastReg = lastreg;
                            _strumenti[iddisp] = strumento;
                        }
                        else if (strumento.LastReg != lastreg)
                        {
                            if (strumento.InErrPC)
                            {
                                _pnlTPC.Stato(strumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(strumento.idDispositivo.ToString(), StatoStrumento.Abilitato);

                                }
                                _pnlTPC.Allarme(strumento.idDispositivo.ToString(), false);
                            }

                            strumento.InErrPC = false;
                            strumento.LastPolling = adesso;
                            strumento.LastReg = lastreg;
                            _strumenti[iddisp] = strumento;
                        }

                        if (strumento.InErrPC)
                        {
                            RefreshIconeAlbero(strumento.treeNode, 1, true, true, true, true);
                        }
                        else
                        {
                            if (!strumento.InMonitoraggio)
                            {
                                strumento.InMonitoraggio = true;
                                if (!items.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey) && !itemsremove.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey) && !_firstTimeRead)
                                    items.Add(strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                _strumenti[iddisp] = strumento;
                            }
                            else
                            {
                                if (!itemsremove.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey))
                                {
                                    itemsremove.Add(strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                    items.Remove(strumento.treeNode.Parent.Parent.Parent.DataKey);
                                }
                            }

                            if (strumento.Allarmi.Count == 0)
                            {
                                if (strumento.REMOTE_NOLINK_SendMail || strumento.REMOTE_ALARM_SendMail)
                                {
                                    string body = String.Empty;
                                    ArrayList almIn = new ArrayList();
                                    if (STR_OnSendMail(strumento.idDispositivo, almIn, ar, out body))
                                    {
                                        strumento.REMOTE_ALARM_SendMail = strumento.REMOTE_ISNOLINK = strumento.REMOTE_NOLINK_SendMail =
                                        !dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, strumento.treeNode.Parent.Parent.Parent.Key, strumento.Porta, strumento.idModulo, strumento.idDispositivo, strumento.Indirizzo, String.Empty, "10", DateTime.Now, true);
                                    }
                                }
                                else
                                {
                                    strumento.REMOTE_ISNOLINK = false;
                                }

                                _pnlTPC.Stato(iddisp.ToString(), StatoStrumento.Abilitato);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(iddisp.ToString(), StatoStrumento.Abilitato);

                                }
                                _strumenti[iddisp] = strumento;
                            }
                        }
                    }

                    if (!strumento.InErrPC)
                    {
                       
                        if (strumento.treeNode.Text != strumento.Descri)
                            strumento.treeNode.Text = strumento.Descri;

                        int ip = -1;
                        if (_currStrument != String.Empty && FindPanel(_PNLMON, out ip) && _currStrument == iddisp.ToString())
                        {
                            (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).Stato_out = strumento.Stati_out;
                        }

                        if (_pnlTPC != null && _sincronizzaAlbero)
                            _pnlTPC.Stati(iddisp.ToString(), strumento.Stati_out, "O");

                      
                        if (strumento.IsStrumentoIO
                            && strumento.Allarmi.Count == 0)
                        {
                             RefreshIconeAlbero(strumento.treeNode, 0, true, true, false, true);
                        }
                    }
                }
                // Each queued node gets Monitoraggio_mail once; its key is turned back into a Guid
                // from its text.
                if (items.Count > 0)
                {
                    System.Collections.IDictionaryEnumerator myEnumerator = items.GetEnumerator();
                    while (myEnumerator.MoveNext())
                        Monitoraggio_mail(new Guid(myEnumerator.Key.ToString()), true);
                }

            }
            catch (Exception ex)
            {
                // An error stops the whole pass and is only reported, together with _iNrCtrl and
                // the stack trace; instruments flushed before the error keep their changes.
                STR_OnShowMessage("PollingStatoOutput: " + ex.Message, false);
                STR_OnShowMessage("PollingStatoOutput: nr ctrl " + _iNrCtrl.ToString(), false);
                STR_OnShowMessage("PollingStatoOutput: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
        }

        /// <summary>
        /// Lettura comandi dal DB
        /// </summary>
        /// <param name="dvPoll"></param>
        private void PollingComandi(DataView dvPoll)
        {
            // Only node-wide commands are handled; rows tied to an instrument are skipped.
            foreach (DataRowView dr in dvPoll)
            {
                if (dr["IDDISPOSITIVO"] != DBNull.Value)
                    continue;

                string strTmp = dr["STRINGA"].ToString();
                switch (strTmp)
                {
                    // NODE_RES rows and any unknown string are passed over without action.
                    case "NODE_RES":
                        continue;
                    case "TPC_UP":
                        // TPC_UP reloads the TPC view and then deletes the command for _idNodo,
                        // trying up to 10 times and stopping at the first success; if every
                        // attempt fails, the command remains stored.
                        AggiornaTPC();

                        for (int nAtt = 0; nAtt < 10; nAtt++)
                        {
                            if (dtComandiAttesa.RemoveCommand(((WTConnection)_conn).connectionString, _idNodo, "TPC_UP")) break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Leggi i valori dei parametri dal DB
        /// </summary>
        /// <param name="dvPoll"></param>
        private void PollingParametri(DataView dvPoll)
        {
            // Uses the same grouping and reload-on-miss lookup as PollingStatoOutput, but with no
            // link check; an instrument not in error is flushed when the id changes and after the
            // loop.
            Strumento strumento = new Strumento();
            bool bInfo = false;
            Guid iddisp = Guid.Empty;

            foreach (DataRowView dr in dvPoll)
            {
                if (iddisp != new Guid(dr["IDDISPOSITIVO"].ToString()))
                {
                    #region RICERCA STRUMENTO IN MEMORIA X LA LETTURA O INSERIMENTO IN MEMORIA
                    if (iddisp != Guid.Empty & bInfo == true)
                    {
                        if (!strumento.InErrPC)
                        {
                            if (strumento.treeNode.Text != strumento.Descri)
                                strumento.treeNode.Text = strumento.Descri;

                            int ip = -1;
                            if (_currStrument != String.Empty && FindPanel(_PNLMON, out ip) && _currStrument == iddisp.ToString())
                            {
                                //Parametri in memoria verifico se c'è un cambiamento in output
                                //quindi si carica in pnlstrumento che provvederà a salvare i dati nel DB
                                (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).Parametri = strumento.Parametri;
                                // BloccaCiclo is pushed only for instruments whose cycle can be
                                // blocked.
                                if (strumento.CicloBloccabile)
                                    (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).BloccaCiclo = strumento.CicloBloccato;
                            }

                            if (_pnlTPC != null && _sincronizzaAlbero)
                                _pnlTPC.Parametri(iddisp.ToString(), strumento.Parametri);

                            // The synoptic panel gets parameters only in mode 1 and while the tree
                            // is synchronised.
                            if (_bSinottico_abilitato && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                                _pnlSinottico.Parametri(iddisp.ToString(), strumento.Parametri);
                        }
                    }

                    // Switches to the new instrument, reloading the remote instruments once if it
                    // is not yet in memory.
                    iddisp = new Guid(dr["IDDISPOSITIVO"].ToString());

                    if (_strumenti.Contains(iddisp))
                    {
                        bInfo = true;
                        strumento = (Strumento)_strumenti[iddisp];
                    }
                    else
                    {
                        bInfo = false;

                        //Se non lo trova in memoria riaggiorna
                        AggiornaStrumentiRemoti();
                        if (_strumenti.Contains(iddisp))
                        {
                            bInfo = true;
                            strumento = (Strumento)_strumenti[iddisp];
                        }
                    }
                    #endregion
                }

                // Parameters of an unknown instrument, or of one in link error, are left
                // untouched.
                if (bInfo && !strumento.InErrPC)
                {
                    //_strumenti.Contains(iddisp): potrebbe non trovarlo dopo l'aggiornamento
                    if (_strumenti.Contains(iddisp) && dr["VALORE"] != DBNull.Value && (Guid)dr["IDDISPOSITIVO"] == iddisp)
                    {
                        Parametro parametro;
                        // The first time a parameter is seen, it is built from the row and stored
                        // under its ID; later rows refresh only Valore.
                        if (!strumento.Parametri.Contains(dr["ID"]))
                        {
                            parametro = new Parametro();
                            parametro.idVar = (Guid)dr["ID"];
                            parametro.Nome = dr["NOME"].ToString();
                            parametro.Visualizza = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                            parametro.Salva = dr["SALVA"].ToString().CompareTo("S") == 0;
                            parametro.Impostazione = false;
                            parametro.Valore = dr["VALORE"] == DBNull.Value ? 0 : (double)dr["VALORE"];
                            parametro.UdM = dr["UDM"].ToString();
                            parametro.nrOrder = dr["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"];
                            // TIPO "B" gives the checkbox editor text; any other type gives an
                            // empty string. A missing DISPLAYNR or DECIMALI defaults to 0.
                            parametro.Tipo = dr["TIPO"].ToString() == "B" ? "True/False Checkbox" : String.Empty;
                            parametro.nrDisplay = dr["DISPLAYNR"] == DBNull.Value ? (short)0 : (short)dr["DISPLAYNR"];
                            parametro.Decimali = dr["DECIMALI"] == DBNull.Value ? (short)0 : (short)dr["DECIMALI"];
                            strumento.Parametri.Add(parametro.idVar, parametro);
                        }
                        else
                        {
                            parametro = (Parametro)strumento.Parametri[dr["ID"]];
                            parametro.Valore = dr["VALORE"] == DBNull.Value ? 0 : (double)dr["VALORE"];
                            strumento.Parametri[dr["ID"]] = parametro;
                        }
                    }
                }
            }
            // Flushes the last instrument read, which no id change closes.
            if (iddisp != Guid.Empty && bInfo && !strumento.InErrPC)
            {
                if (strumento.treeNode.Text != strumento.Descri)
                    strumento.treeNode.Text = strumento.Descri;

                int ip = -1;
                if (_currStrument != String.Empty && FindPanel(_PNLMON, out ip) && _currStrument == iddisp.ToString())
                {
                    //Parametri in memoria verifico se c'è un cambiamento in output
                    //quindi si carica in pnlstrumento che provvederà a salvare i dati nel DB
                    (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).Parametri = strumento.Parametri;
                    if (strumento.CicloBloccabile)
                        (pnlWork.Controls[ip] as AlnoTia.pnl.pnlStrumento).BloccaCiclo = strumento.CicloBloccato;
                }

                if (_pnlTPC != null && _sincronizzaAlbero)
                    _pnlTPC.Parametri(iddisp.ToString(), strumento.Parametri);

                if (_bSinottico_abilitato  && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                    _pnlSinottico.Parametri(iddisp.ToString(), strumento.Parametri);
            }
        }

        /// <summary>
        /// Aggiorna la lista degli strumenti in monitoraggio se un timer si ferma
        /// </summary>
        /// <param name="dvPoll"></param>
        private void PollingNoLink(DataView dvPoll, bool bErrPortaSeriale, bool bErrorMode, bool bErrorRangeMode)
        {
            try
            {
                // Holds the single event code for the mail; it is cleared for each row, so every
                // instrument sends only its own code.
                ArrayList ar = new ArrayList();
                foreach (DataRowView dr in dvPoll)
                {
                    // Rows for instruments not in _strumenti are ignored; no reload is tried here.
                    if (_strumenti.Contains(dr["IDDISPOSITIVO"]))
                    {
                        ar.Clear();
                        Strumento str = (Strumento)_strumenti[dr["IDDISPOSITIVO"]];

                        // Drops the measures and sets LastReg to DateTime.MinValue, so any real
                        // registration date later read by PollingStatoOutput differs from it and
                        // takes the instrument out of link error.
                        str.treeNode.Nodes.Clear();
                        str.LastReg = DateTime.MinValue;
                        str.Misure.Clear();
                        if (!bErrPortaSeriale && !bErrorMode)
                            str.treeNode.Text = str.Descri + " - " + dr["TIMER"].ToString() + "  min";


                        // The caption ends with the TIMER column and "  min" unless the serial
                        // port is in error, in which case it is just Descri.
                        if (!bErrPortaSeriale)
                            str.treeNode.Text = str.Descri + " - " + dr["TIMER"].ToString() + "  min";
                        else
                            str.treeNode.Text = str.Descri;

                        // Icon index priority: ICONA_ERRORMODE, then ICONA_ERRORRANGEMODE, then 1.
                        RefreshIconeAlbero(str.treeNode, bErrorMode ? ICONA_ERRORMODE : bErrorRangeMode ? ICONA_ERRORRANGEMODE : 1, true, true, false, true);

                        // The alert mail goes out at the earliest on the second pass of a
                        // continuous loss; the first pass only starts the countdown below.
                        if (str.REMOTE_ISNOLINK)
                        {
                            // The countdown is the time elapsed since the loss was first seen.
                            str.REMOTE_NOLINK_Timer_CountDown = DateTime.Now.Subtract(str.REMOTE_NOLINK_TimeAlarm);
                            if (!str.REMOTE_NOLINK_SendMail)
                            {
                                // Event code priority: "EM" for error mode, then "ER" for range
                                // mode, "4" for a serial port error, "1" otherwise; the same code
                                // is stored with the event. E.g. a serial error alone gives "4",
                                // and a serial error plus error mode gives "EM".
                                ar.Add( bErrorMode? "EM" : bErrorRangeMode ? "ER": bErrPortaSeriale ? "4" : "1");

                                string body = String.Empty;

                                if (STR_OnSendMail(str.idDispositivo, ar, null, out body))
                                {
                                    // Both flags take AddEventi's result: once the event is stored
                                    // they are true, which stops repeat mails until
                                    // PollingStatoOutput sends the recovery. If the mail or the
                                    // store fails, the next pass tries again.
                                    str.REMOTE_ALARM_SendMail = str.REMOTE_NOLINK_SendMail =
                                    dtDispositivo.AddEventi(((WTConnection)_conn).connectionString
                                        , str.treeNode.Parent.Parent.Parent.Key
                                        , str.Porta
                                        , str.idModulo
                                        , str.idDispositivo
                                        , str.Indirizzo
                                        , body
                                        , bErrorMode ? "EM" : bErrorRangeMode ? "ER":  bErrPortaSeriale ? "4" : "1"
                                        , DateTime.Now
                                        , true);
                                }
                            }
                        }
                        else if (!str.REMOTE_ISNOLINK)
                        {
                            // First pass of a loss: the countdown starts at zero, the alarm time
                            // is now, and the mail is left pending.
                            str.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                            str.REMOTE_NOLINK_TimeAlarm = DateTime.Now;
                            str.REMOTE_NOLINK_SendMail = false;
                            str.REMOTE_ISNOLINK = true;
                        }

                        // Stores the updated instrument back under its IDDISPOSITIVO.
                        _strumenti[dr["IDDISPOSITIVO"]] = str;

                        // The panels are set to NoLinlk only while the tree is synchronised; the
                        // synoptic panel is reached only inside this TPC condition.
                        if (_pnlTPC != null && _sincronizzaAlbero)
                        {
                            _pnlTPC.Stato(str.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                            if (_bSinottico_abilitato && _pnlSinottico != null)
                            {
                                _pnlSinottico.Stato(str.idDispositivo.ToString(), StatoStrumento.NoLinlk);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error ends the pass for the remaining rows and is only reported.
                STR_OnShowMessage("PollingNoLink: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
        }
    }
}
