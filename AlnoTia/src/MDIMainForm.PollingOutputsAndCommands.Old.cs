/*
 * Four handlers turn the rows of a poll into updates of the device cache _strumenti, of each
 * device's tree node, and of the TPC, synoptic and monitor panels. PollingStatoOutput and
 * PollingParametri expect rows grouped by IDDISPOSITIVO. They fold one device's rows into its
 * cached Strumento, and when the id changes they push what was gathered to the UI; they do the
 * same once more after the loop for the last device. PollingNoLink marks devices as unreachable
 * and raises a no-link notice, while PollingStatoOutput clears those flags and logs a recovery
 * event once data flows again. PollingComandi reacts only to commands that carry no device id.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.Misc;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabs;
using PeltaDex;
using DBLibrary.Dati;
using AlnoTia.Utilities;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using wtMBLibrary;

namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
     {
        #region "Polling Signals"

        /// <summary>
        /// Rebuilds output states per device and checks whether each I/O device is still
        /// registering data. Any exception, such as a row whose IDDISPOSITIVO is not a Guid, is
        /// caught at the end and logged. The rows after it are left unprocessed, and so are the
        /// end-of-view flush and the monitoring mails.
        /// </summary>
        private void PollingStatoOutput(DataView dvPoll)
        {
            try
            {
                // _strumento is the device currently being filled. It starts as an empty Strumento
                // and is replaced whenever the next IDDISPOSITIVO is found in _strumenti.
                Strumento _strumento = new Strumento();
                // lastreg follows the DATA of the latest row read for an I/O device, so when a
                // device is flushed it holds that device's last timestamp. lastPolling is taken
                // once and shared by every device in this call.
                DateTime lastreg = DateTime.MinValue;
                DateTime lastPolling = DateTime.Now;
                // al is never filled; it is passed as-is to STR_OnSendMail when a recovery notice
                // is sent.
                ArrayList al = new ArrayList();
                // ht_chkIsChg collects the DataKey of the great-grandparent tree node of devices
                // that just entered monitoring. ht_chkIsChg_temp marks keys where a device was
                // already monitored, and those keys are dropped from ht_chkIsChg whatever order
                // the devices arrive in. Both are used as key sets; the value 1 is never read.
                Hashtable ht_chkIsChg = new Hashtable();
                Hashtable ht_chkIsChg_temp = new Hashtable();

                bool bStrumentoFound = false;
                Guid id_dis_prec = Guid.Empty;
                // A change of IDDISPOSITIVO between consecutive rows closes the previous device.
                // If one device's rows are not contiguous, its flush and its cache lookup run once
                // per run of rows.
                foreach (DataRowView Row in dvPoll)
                {
                    if (id_dis_prec != new Guid(Row["IDDISPOSITIVO"].ToString()))
                    {
                        // Guid.Empty means no device has been opened yet, so the first row has
                        // nothing to flush.
                        if (id_dis_prec != Guid.Empty)
                        {
                            #region "POLLING STRUM N"

                            if (bStrumentoFound)
                            {
                                // Only I/O devices get the liveness check. It runs when the
                                // seconds since the device's LastPolling exceed the larger of
                                // PC_VER and ICONA_SDCARD_CONN times IntervalRefresh. For example,
                                // with 60 against 3 × 30 = 90, the check runs after more than 90
                                // seconds. Between checks, a new lastreg alone brings the device
                                // out of error.
                                if (_strumento.IsStrumentoIO)
                                {
                                    // controllo aggiornamento stato PC
                                    if (lastPolling.Subtract(_strumento.LastPolling).TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * _strumento.IntervalRefresh))
                                    {
                                        // The assignment inside the condition sets InErrPC to true
                                        // when no newer registration arrived, that is, when the
                                        // stored LastReg is not older than lastreg. Only then are
                                        // the tree children and measures cleared and NoLinlk
                                        // shown. Either way both timestamps are saved, so the next
                                        // check waits a full interval again.
                                        if (_strumento.InErrPC = (_strumento.LastReg >= lastreg))
                                        {
                                            _strumento.treeNode.Nodes.Clear();
                                            _strumento.Misure.Clear();

                                            _pnlTPC.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.NoLinlk);

                                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                            {
                                                _pnlSinottico.Stato(_strumento.idDispositivo.ToString(),Dati.COSTANTI.StatoStrumento.NoLinlk);
                                            }
                                        }

                                        _strumento.LastPolling = lastPolling;
                                        _strumento.LastReg = lastreg;

                                        _strumenti[id_dis_prec] = _strumento;
                                    }
                                    else if (_strumento.LastReg != lastreg)
                                    {
                                        // This branch is reached before the interval ends when a
                                        // new timestamp appeared. A device that was in error is
                                        // shown enabled again and its TPC alarm is cleared. Then
                                        // the error flag is reset and both timestamps are stored.
                                        if (_strumento.InErrPC)
                                        {
                                            _pnlTPC.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok

                                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                            {
                                                _pnlSinottico.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok
                                            }

                                            _pnlTPC.Allarme(_strumento.idDispositivo.ToString(), false);
                                        }

                                        _strumento.InErrPC = false;
                                        _strumento.LastPolling = lastPolling;
                                        _strumento.LastReg = lastreg;

                                        _strumenti[id_dis_prec] = _strumento;
                                    }

                                    // A device in error gets icon 1. Otherwise it takes part in
                                    // the monitoring mail and, if it has no alarms, in the
                                    // recovery notice.
                                    if (_strumento.InErrPC)
                                    {
                                        RefreshIconeAlbero(_strumento.treeNode, 1, true, true, true, true);
                                    }
                                    else
                                    {
                                        // A device first seen healthy turns on InMonitoraggio and
                                        // flags its key for Monitoraggio_mail, unless a device
                                        // already monitored has marked the same key. On the first
                                        // polling round (_firstTimeRead) nothing is flagged,
                                        // though InMonitoraggio is still set.
                                        if (!_strumento.InMonitoraggio)
                                        {
                                            _strumento.InMonitoraggio = true;

                                            if (!ht_chkIsChg.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                            {
                                                if (!ht_chkIsChg_temp.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                                {
                                                    if (!_firstTimeRead) // nn considero il primo giro di polling
                                                    {
                                                        ht_chkIsChg.Add(_strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                                    }
                                                }
                                            }

                                            _strumenti[id_dis_prec] = _strumento;
                                        }
                                        else
                                        {
                                            // A device already in monitoring marks its key in
                                            // ht_chkIsChg_temp and drops it from ht_chkIsChg. So
                                            // one long-monitored device suppresses the mail for
                                            // every device under the same key.
                                            if (!ht_chkIsChg_temp.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                            {
                                                ht_chkIsChg_temp.Add(_strumento.treeNode.Parent.Parent.Parent.DataKey, 1);

                                                if (ht_chkIsChg.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                                {
                                                    ht_chkIsChg.Remove(_strumento.treeNode.Parent.Parent.Parent.DataKey);
                                                }
                                            }
                                        }

                                        // With no alarms, a device whose no-link or alarm notice
                                        // was logged gets a recovery notice, and it is then shown
                                        // as enabled.
                                        if (_strumento.Allarmi.Count == 0)
                                        {
                                            if (_strumento.REMOTE_NOLINK_SendMail || _strumento.REMOTE_ALARM_SendMail)
                                            {
                                                string strMessage = string.Empty;
                                                ArrayList alCategories = new ArrayList();

                                                // STR_OnSendMail gets an empty category list here.
                                                // If it returns true, an event with category "10" is
                                                // written through AddEventi. REMOTE_NOLINK_SendMail
                                                // becomes the negation of that result and is copied
                                                // to REMOTE_ALARM_SendMail and REMOTE_ISNOLINK. A
                                                // successful write clears all three; a failed one
                                                // leaves them true, so the notice is tried again on
                                                // the next poll.
                                                if (STR_OnSendMail(_strumento.idDispositivo, alCategories, al, out strMessage))
                                                {
                                                    _strumento.REMOTE_NOLINK_SendMail = !dtDispositivo.AddEventi(_conn.connectionString,
                                                        _strumento.treeNode.Parent.Parent.Parent.Key,
                                                        _strumento.Porta,
                                                        _strumento.idModulo,
                                                        _strumento.idDispositivo,
                                                        _strumento.Indirizzo,
                                                        string.Empty,
                                                        "10",
                                                        System.DateTime.Now,
                                                        true);

                                                    _strumento.REMOTE_ALARM_SendMail =  _strumento.REMOTE_ISNOLINK = _strumento.REMOTE_NOLINK_SendMail;
                                                }
                                            }
                                            else
                                            {
                                                // With no notice pending, only REMOTE_ISNOLINK is
                                                // cleared. PollingNoLink will then start a new
                                                // no-link episode on the next loss of link.
                                                _strumento.REMOTE_ISNOLINK = false;
                                            }

                                            _pnlTPC.Stato(id_dis_prec.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok

                                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                            {
                                                _pnlSinottico.Stato(id_dis_prec.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok
                                            }

                                            _strumenti[id_dis_prec] = _strumento;
                                        }
                                    }
                                } // isStrumentoIO

                                // This runs for every found device not in PC error, I/O or not.
                                // Resetting the text to Descri removes the timer suffix that
                                // PollingNoLink appends.
                                if (!_strumento.InErrPC)
                                {
                                    if (_strumento.treeNode.Text != _strumento.Descri)
                                    {
                                        _strumento.treeNode.Text = _strumento.Descri;
                                    }

                                    int iPos = -1;

                                    // The monitor panel is updated only when FindPanel finds it in
                                    // pnlWork.Controls and it is showing this very device.
                                    if (_currStrument != string.Empty && FindPanel(_PNLMON, out iPos))
                                    {
                                        if (_currStrument == id_dis_prec.ToString())
                                        {
                                            ((pnl.pnlStrumento)pnlWork.Controls[iPos]).Stato_out = _strumento.Stati_out;
                                        }
                                    }

                                    // The TPC panel receives the output states only while
                                    // _sincronizzaAlbero is set.
                                    if (_pnlTPC != null && _sincronizzaAlbero)
                                    {
                                        _pnlTPC.Stati(id_dis_prec.ToString(), _strumento.Stati_out, "O");
                                    }

                                    // Icon 0 is applied only to I/O devices that have no alarms.
                                    if (_strumento.IsStrumentoIO && _strumento.Allarmi.Count == 0)
                                    {
                                        RefreshIconeAlbero(_strumento.treeNode, 0, true, true, false, true);
                                    }
                                }
                            }

                            #endregion
                        }

                        #region "POLLING STRUM 0/N"
                        // Opens the next device. If the device is missing from _strumenti,
                        // AggiornaStrumentiRemoti runs and the lookup is tried once more. If it is
                        // still missing, bStrumentoFound stays false and its rows add no states.
                        id_dis_prec = new Guid(Row["IDDISPOSITIVO"].ToString());

                        if (_strumenti.Contains(id_dis_prec))
                        {
                            bStrumentoFound = true;

                            // recupero il dato dalla relativa struttura
                            _strumento = (Strumento)_strumenti[id_dis_prec];
                        }
                        else // nel caso di ns o modem variato cerco nuovamente
                        {
                            bStrumentoFound = false;

                            AggiornaStrumentiRemoti();

                            if (_strumenti.Contains(id_dis_prec))
                            {
                                bStrumentoFound = true;

                                // recupero il dato dalla relativa struttura
                                _strumento = (Strumento)_strumenti[id_dis_prec];
                            }
                        }
                        #endregion
                    }

                    #region "POLLING STRUM N"

                    // Rows are folded in only when the device was found and its cached InErrPC is
                    // false, so a device in PC error keeps no output states from this poll.
                    if (bStrumentoFound && !_strumento.InErrPC)
                    {
                        // Rows with a null VALORE are skipped by continue, which also leaves
                        // lastreg unchanged for them.
                        if (Row["VALORE"] == DBNull.Value || (Guid)Row["IDDISPOSITIVO"] != id_dis_prec)
                        {
                            continue;
                        }

                        // The first row for a state ID builds the Stato from the row; later rows
                        // only refresh Valore.
                        if (!_strumento.Stati_out.Contains((Guid)Row["ID"]))
                        {
                            Stato lStato = new Stato();
                            lStato.idVar = (Guid)Row["ID"];
                            lStato.Nome = Row["NOME"].ToString();
                            lStato.DescriUtente = Row["DESCRIUTENTE"].ToString();
                            // A state is visible when VISUALIZZA is "S" and either FROMSTRUM is
                            // "S" or FROMSTRUM and TOSTRUM are both "N". For example, "S", "N",
                            // "S" gives false.
                            lStato.Visualizza = Row["VISUALIZZA"].ToString().CompareTo("S") == 0 && (Row["FROMSTRUM"].ToString().CompareTo("S") == 0 || (Row["FROMSTRUM"].ToString().CompareTo("N") == 0 && Row["TOSTRUM"].ToString().CompareTo("N") == 0));
                            lStato.Salva = Row["SALVA"].ToString().CompareTo("S") == 0;
                            lStato.Impostazione = false;
                            // Valore is true only when VALORE equals -1 exactly; 0, 1 or any other
                            // number gives false. The cast expects the column to hold a double.
                            lStato.Valore = ((double)Row["VALORE"] == -1d);
                            // A null ORDINE_VIS gives order 1; the three icon numbers below fall
                            // back to -1 when null.
                            lStato.nrOrder = Row["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)Row["ORDINE_VIS"];
                            lStato.Principale = Row["PRINCIPALE"].ToString().CompareTo("S") == 0;
                            
                            if (Row["ICONANR"] != DBNull.Value)
                            {
                                lStato.nrIcona = (short)Row["ICONANR"];
                            }
                            else
                            {
                                lStato.nrIcona = -1;
                            }

                            if (Row["ICONATPCNR"] != DBNull.Value)
                            {
                                lStato.nrIconaTPC = (short)Row["ICONATPCNR"];
                            }
                            else
                            {
                                lStato.nrIconaTPC = -1;
                            }

                            if (Row["ICONAPR"] != DBNull.Value)
                            {
                                lStato.prIcona = (short)Row["ICONAPR"];
                            }
                            else
                            {
                                lStato.prIcona = -1;
                            }

                            _strumento.Stati_out.Add(lStato.idVar, lStato);
                        }
                        else
                        {
                            // For a known ID the stored Stato is fetched, its Valore replaced with
                            // the same -1 test, and it is stored back under the same key.
                            Stato lStato = (Stato)_strumento.Stati_out[Row["ID"]];
                            lStato.Valore = ((double)Row["VALORE"] == -1d);
                            _strumento.Stati_out[Row["ID"]] = lStato;
                        }

                        _strumenti[id_dis_prec] = _strumento;
                    }
                    #endregion

                    // For I/O devices, each row that was not skipped updates lastreg. A null DATA
                    // counts as now, which makes the device look freshly registered.
                    if (_strumento.IsStrumentoIO)
                    {
                        lastreg = Row["DATA"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(Row["DATA"]);
                    }
                }

                #region "POLLING STRUM N/N"
                // Flushes the last device, which the loop never closes, with the same steps as the
                // flush inside the loop. An empty view leaves id_dis_prec empty, so this is
                // skipped.
                if (id_dis_prec != Guid.Empty && bStrumentoFound)
                {
                    if (_strumento.IsStrumentoIO)
                    {
                        // This is the same liveness check as in the loop, using the lastreg
                        // gathered for this last device.
                        if (lastPolling.Subtract(_strumento.LastPolling).TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * _strumento.IntervalRefresh))
                        {
                            if (_strumento.InErrPC = (_strumento.LastReg >= lastreg))
                            {
                                _strumento.treeNode.Nodes.Clear();
                                _strumento.Misure.Clear();

                                _pnlTPC.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.NoLinlk);

                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.NoLinlk);
                                }
                            }

                            _strumento.LastPolling = lastPolling;
                            _strumento.LastReg = lastreg;

                            _strumenti[id_dis_prec] = _strumento;
                        }
                        else if (_strumento.LastReg != lastreg)
                        {
                            // A timestamp that moved since the last check takes the device out of
                            // error and clears its TPC alarm.
                            if (_strumento.InErrPC)
                            {
                                _pnlTPC.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok

                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok
                                }

                                _pnlTPC.Allarme(_strumento.idDispositivo.ToString(), false);
                            }

                            _strumento.InErrPC = false;
                            _strumento.LastPolling = lastPolling;
                            _strumento.LastReg = lastreg;

                            _strumenti[id_dis_prec] = _strumento;
                        }

                        // Icon 1 marks the error; otherwise monitoring and recovery are handled as
                        // in the loop.
                        if (_strumento.InErrPC)
                        {
                            RefreshIconeAlbero(_strumento.treeNode, 1, true, true, true, true);
                        }
                        else
                        {
                            // The key bookkeeping matches the loop, so devices met in the loop and
                            // this last one share the same two sets.
                            if (!_strumento.InMonitoraggio)
                            {
                                _strumento.InMonitoraggio = true;

                                if (!ht_chkIsChg.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                {
                                    if (!ht_chkIsChg_temp.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                    {
                                        if (!_firstTimeRead) // nn considero il primo giro di polling
                                        {
                                            ht_chkIsChg.Add(_strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                        }
                                    }
                                }

                                _strumenti[id_dis_prec] = _strumento;
                            }
                            else
                            {
                                if (!ht_chkIsChg_temp.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                {
                                    ht_chkIsChg_temp.Add(_strumento.treeNode.Parent.Parent.Parent.DataKey, 1);

                                    if (ht_chkIsChg.ContainsKey(_strumento.treeNode.Parent.Parent.Parent.DataKey))
                                    {
                                        ht_chkIsChg.Remove(_strumento.treeNode.Parent.Parent.Parent.DataKey);
                                    }
                                }
                            }

                            // The recovery notice works as in the loop: a successful AddEventi
                            // clears the three flags, and a failure keeps them for retry.
                            if (_strumento.Allarmi.Count == 0)
                            {
                                if (_strumento.REMOTE_NOLINK_SendMail || _strumento.REMOTE_ALARM_SendMail)
                                {
                                    string strMessage = string.Empty;
                                    ArrayList alCategories = new ArrayList();

                                    if (STR_OnSendMail(_strumento.idDispositivo, alCategories, al, out strMessage))
                                    {
                                        _strumento.REMOTE_NOLINK_SendMail = !dtDispositivo.AddEventi(_conn.connectionString,
                                            _strumento.treeNode.Parent.Parent.Parent.Key,
                                            _strumento.Porta,
                                            _strumento.idModulo,
                                            _strumento.idDispositivo,
                                            _strumento.Indirizzo,
                                            string.Empty,
                                            "10",
                                            System.DateTime.Now,
                                            true);

                                        _strumento.REMOTE_ALARM_SendMail = _strumento.REMOTE_ISNOLINK = _strumento.REMOTE_NOLINK_SendMail;
                                    }
                                }
                                else
                                {
                                    _strumento.REMOTE_ISNOLINK = false;
                                }

                                _pnlTPC.Stato(id_dis_prec.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok

                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(id_dis_prec.ToString(), Dati.COSTANTI.StatoStrumento.Abilitato); // stato ok
                                }

                                _strumenti[id_dis_prec] = _strumento;
                            }
                        }
                    }

                    // The same node text, monitor, TPC and icon updates as in the loop are applied
                    // to the last device.
                    if (!_strumento.InErrPC)
                    {
                        if (_strumento.treeNode.Text != _strumento.Descri)
                        {
                            _strumento.treeNode.Text = _strumento.Descri;
                        }

                        int iPos = -1;

                        if (_currStrument != string.Empty && FindPanel(_PNLMON, out iPos))
                        {
                            if (_currStrument == id_dis_prec.ToString())
                            {
                                ((pnl.pnlStrumento)pnlWork.Controls[iPos]).Stato_out = _strumento.Stati_out;
                            }
                        }

                        if (_pnlTPC != null && _sincronizzaAlbero)
                        {
                            _pnlTPC.Stati(id_dis_prec.ToString(), _strumento.Stati_out, "O");
                        }

                        if (_strumento.IsStrumentoIO && _strumento.Allarmi.Count == 0)
                        {
                            RefreshIconeAlbero(_strumento.treeNode, 0, true, true, false, true);
                        }
                    }
                }
                #endregion

                // Each remaining key must parse as a Guid. Monitoraggio_mail is called once per
                // key, with true.
                if (ht_chkIsChg.Count > 0)
                {
                    IDictionaryEnumerator enumerator = ht_chkIsChg.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        Monitoraggio_mail(new Guid(enumerator.Key.ToString()), true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported in three messages (text, the _iNrCtrl value, full
                // details) and is not rethrown.
                STR_OnShowMessage("PollingStatoOutput: " + ex.Message, false);
                STR_OnShowMessage("PollingStatoOutput: nr ctrl " + _iNrCtrl, false);
                STR_OnShowMessage("PollingStatoOutput: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
        }

        /// <summary>
        /// Only rows without IDDISPOSITIVO are handled. NODE_RES and any unknown string do nothing.
        /// No exception is caught here, so errors reach the caller.
        /// </summary>
        private void PollingComandi(DataView dvPoll)
        {
            foreach (DataRowView Row in dvPoll)
            {
                if (Row["IDDISPOSITIVO"] == DBNull.Value)
                {
                    switch (Row["STRINGA"].ToString())
                    {
                        case "NODE_RES":
                            break;

                        case "TPC_UP":
                            // After AggiornaTPC, TPC_UP is removed from the waiting commands with
                            // up to 10 attempts, stopping at the first that RemoveCommand reports
                            // as done. If all 10 fail, nothing more is done.
                            AggiornaTPC();

                            for (int iTentativo = 0; iTentativo < 10; iTentativo++)
                            {
                                if (dtComandiAttesa.RemoveCommand(_conn.connectionString, _idNodo, "TPC_UP"))
                                {
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gathers parameter values per device and pushes them to the monitor, TPC and synoptic
        /// panels. It groups rows by IDDISPOSITIVO like PollingStatoOutput but has no liveness
        /// check and no exception handling.
        /// </summary>
        private void PollingParametri(DataView dvPoll)
        {
            Strumento _strumento = new Strumento();

            bool bStrumentoFound = false;
            Guid id_dis_prec = Guid.Empty;
            foreach (DataRowView Row in dvPoll)
            {
                if (id_dis_prec != new Guid(Row["IDDISPOSITIVO"].ToString()))
                {
                    #region "POLLING STRUM N"
                    // The previous device is flushed only if it was found and is not in PC error.
                    if (id_dis_prec != Guid.Empty)
                    {
                        if (bStrumentoFound && !_strumento.InErrPC)
                        {
                            if (_strumento.treeNode.Text != _strumento.Descri)
                            {
                                _strumento.treeNode.Text = _strumento.Descri;
                            }

                            int iPos = -1;

                            if (_currStrument != string.Empty && FindPanel(_PNLMON, out iPos))
                            {
                                // The open monitor panel showing this device gets the parameters.
                                // BloccaCiclo is set only for devices whose CicloBloccabile is
                                // true.
                                if (_currStrument == id_dis_prec.ToString())
                                {
                                    ((pnl.pnlStrumento)pnlWork.Controls[iPos]).Parametri = _strumento.Parametri;

                                    if (_strumento.CicloBloccabile)
                                    {
                                        ((pnl.pnlStrumento)pnlWork.Controls[iPos]).BloccaCiclo = _strumento.CicloBloccato;
                                    }
                                }
                            }

                            if (_pnlTPC != null && _sincronizzaAlbero)
                            {
                                _pnlTPC.Parametri(id_dis_prec.ToString(), _strumento.Parametri);
                            }

                            // The synoptic panel gets parameters only when it is enabled, in mode
                            // 1, present, and tree sync is on.
                            if (_bSinottico_abilitato && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                            {
                                _pnlSinottico.Parametri(id_dis_prec.ToString(), _strumento.Parametri);
                            }
                        }
                    }
                    #endregion

                    #region "POLLING STRUM 0/N"
                    // The lookup is the same as in PollingStatoOutput, with one retry after
                    // AggiornaStrumentiRemoti.
                    id_dis_prec = new Guid(Row["IDDISPOSITIVO"].ToString());

                    if (_strumenti.Contains(id_dis_prec))
                    {
                        bStrumentoFound = true;

                        // recupero il dato dalla relativa struttura
                        _strumento = (Strumento)_strumenti[id_dis_prec];
                    }
                    else // nel caso di ns o modem variato cerco nuovamente
                    {
                        bStrumentoFound = false;

                        AggiornaStrumentiRemoti();

                        if (_strumenti.Contains(id_dis_prec))
                        {
                            bStrumentoFound = true;

                            // recupero il dato dalla relativa struttura
                            _strumento = (Strumento)_strumenti[id_dis_prec];
                        }
                    }
                    #endregion
                }

                #region "POLLING STRUM N"

                if (bStrumentoFound && !_strumento.InErrPC)
                {
                    // Rows with a null VALORE or another device id are skipped. A device missing
                    // from _strumenti is skipped too.
                    if (_strumenti.Contains(id_dis_prec) && Row["VALORE"] != DBNull.Value &&  (Guid)Row["IDDISPOSITIVO"] == id_dis_prec)
                    {
                        // The first row for a parameter ID builds the Parametro; later rows only
                        // refresh Valore.
                        if (!_strumento.Parametri.Contains(Row["ID"]))
                        {
                            Parametro lparamero = new Parametro();

                            lparamero.idVar = (Guid)Row["ID"];
                            lparamero.Nome = Row["NOME"].ToString();
                            lparamero.Visualizza = Row["VISUALIZZA"].ToString().CompareTo("S") == 0;
                            lparamero.Salva = Row["SALVA"].ToString().CompareTo("S") == 0;
                            lparamero.Impostazione = false;
                            lparamero.Valore = Row["VALORE"] == DBNull.Value ? .0 : (double)Row["VALORE"];
                            lparamero.UdM = Row["UDM"].ToString();
                            lparamero.nrOrder = Row["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)Row["ORDINE_VIS"];
                            // TIPO "B" maps to the checkbox type string, and any other value
                            // leaves Tipo empty. Null DISPLAYNR and DECIMALI become 0, and a null
                            // ORDINE_VIS becomes 1.
                            lparamero.Tipo = Row["TIPO"].ToString() == "B" ? "True/False Checkbox" : string.Empty;
                            lparamero.nrDisplay = Row["DISPLAYNR"] == DBNull.Value ? (short)0 : (short)Row["DISPLAYNR"];
                            lparamero.Decimali = Row["DECIMALI"] == DBNull.Value ? (short)0 : (short)Row["DECIMALI"];

                            _strumento.Parametri.Add(lparamero.idVar, lparamero);
                        }
                        else
                        {
                            Parametro lparamero = (Parametro)_strumento.Parametri[Row["ID"]];
                            lparamero.Valore = Row["VALORE"] == DBNull.Value ? .0 : (double)Row["VALORE"];
                            _strumento.Parametri[Row["ID"]] = lparamero;
                        }
                    }
                }
                #endregion
            }

            #region "POLLING STRUM N/N"
            // Flushes the last device the loop left open. An empty view, a device not found, or
            // one in PC error skips it.
            if (id_dis_prec != Guid.Empty && bStrumentoFound && !_strumento.InErrPC)
            {
                if (_strumento.treeNode.Text != _strumento.Descri)
                {
                    _strumento.treeNode.Text = _strumento.Descri;
                }

                int iPos = -1;

                if (_currStrument != string.Empty && FindPanel(_PNLMON, out iPos))
                {
                    if (_currStrument == id_dis_prec.ToString())
                    {
                        ((pnl.pnlStrumento)pnlWork.Controls[iPos]).Parametri = _strumento.Parametri;

                        if (_strumento.CicloBloccabile)
                        {
                            ((pnl.pnlStrumento)pnlWork.Controls[iPos]).BloccaCiclo = _strumento.CicloBloccato;
                        }
                    }
                }

                if (_pnlTPC != null && _sincronizzaAlbero)
                {
                    _pnlTPC.Parametri(id_dis_prec.ToString(), _strumento.Parametri);
                }

                if (_bSinottico_abilitato && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                {
                    _pnlSinottico.Parametri(id_dis_prec.ToString(), _strumento.Parametri);
                }
            }
            #endregion
        }

        /// <summary>
        /// Puts each cached device listed in dvPoll into no-link state and drives its notice; rows
        /// for unknown devices are ignored. The flags choose the icon and event category by
        /// priority: error mode, then range error, then serial-port error, then plain no-link.
        /// </summary>
        private void PollingNoLink(DataView dvPoll, bool bErrPortaSeriale, bool bErrorMode, bool bErrorRangeMode)
        {
            try
            {
                ArrayList alCategories = new ArrayList();
                foreach (DataRowView Row in dvPoll)
                {
                    if (_strumenti.Contains(Row["IDDISPOSITIVO"]))
                    {
                        // The list is cleared per device, so each notice carries exactly one
                        // category.
                        alCategories.Clear();

                        Strumento _strumento = (Strumento)_strumenti[Row["IDDISPOSITIVO"]];
                        _strumento.treeNode.Nodes.Clear();
                        // With LastReg at DateTime.MinValue, any real timestamp counts as newer in
                        // PollingStatoOutput, so the device leaves PC error as soon as data
                        // arrives.
                        _strumento.LastReg = DateTime.MinValue;
                        _strumento.Misure.Clear();

                        if (!bErrPortaSeriale && !bErrorMode)
                        {
                            _strumento.treeNode.Text = _strumento.Descri + " - " + Row["TIMER"].ToString() + "  min";
                        }

                        // Without a serial-port error, the text ends with the TIMER value, e.g.
                        // "Descri - 5  min". With one, it shows Descri alone.
                        if (!bErrPortaSeriale)
                        {
                            _strumento.treeNode.Text = _strumento.Descri + " - " + Row["TIMER"].ToString() + "  min";
                        }
                        else
                        {
                            _strumento.treeNode.Text = _strumento.Descri;
                        }

                        // The icon is ICONA_ERRORMODE in error mode, else ICONA_ERRORRANGEMODE in
                        // range-error mode, else 1.
                        RefreshIconeAlbero(_strumento.treeNode, bErrorMode ? ICONA_ERRORMODE :(bErrorRangeMode ? ICONA_ERRORRANGEMODE : 1), true, true, false, true);

                        // The notice takes two steps. The first no-link poll only opens the
                        // episode: the flag is set, the timer is zero, the start is now, and no
                        // mail is sent. From the next poll on, the elapsed time is kept in
                        // REMOTE_NOLINK_Timer_CountDown and the notice is tried until it goes out.
                        if (_strumento.REMOTE_ISNOLINK)
                        {
                            _strumento.REMOTE_NOLINK_Timer_CountDown = System.DateTime.Now.Subtract(_strumento.REMOTE_NOLINK_TimeAlarm);

                            if (!_strumento.REMOTE_NOLINK_SendMail)
                            {
                                // The category is "EM" for error mode, "ER" for range error, "4"
                                // for a serial-port error and "1" otherwise. The same code is
                                // passed to AddEventi.
                                alCategories.Add(bErrorMode ? "EM" : (bErrorRangeMode ? "ER" : (bErrPortaSeriale ? "4" : "1")));

                                string strMessage = string.Empty;

                                if (STR_OnSendMail(_strumento.idDispositivo, alCategories, null, out strMessage))
                                {
                                    // Both SendMail flags take the result of AddEventi. A failed
                                    // write, or a false from STR_OnSendMail, means the notice is
                                    // tried again next poll. Once they are true, no further notice
                                    // is sent, and PollingStatoOutput will send the recovery
                                    // notice.
                                    _strumento.REMOTE_ALARM_SendMail = _strumento.REMOTE_NOLINK_SendMail = dtDispositivo.AddEventi(_conn.connectionString,
                                        _strumento.treeNode.Parent.Parent.Parent.Key,
                                        _strumento.Porta,
                                        _strumento.idModulo,
                                        _strumento.idDispositivo,
                                        _strumento.Indirizzo,
                                        strMessage,
                                        bErrorMode ? "EM" : (bErrorRangeMode ? "ER" : (bErrPortaSeriale ? "4" : "1")),
                                        System.DateTime.Now,
                                        true);
                                }
                            }
                        }
                        else if (!_strumento.REMOTE_ISNOLINK)
                        {
                            // This starts a new episode, which later polls measure from
                            // REMOTE_NOLINK_TimeAlarm.
                            _strumento.REMOTE_NOLINK_Timer_CountDown = new System.TimeSpan(0, 0, 0, 0, 0);
                            _strumento.REMOTE_NOLINK_TimeAlarm = System.DateTime.Now;
                            _strumento.REMOTE_NOLINK_SendMail = false;
                            _strumento.REMOTE_ISNOLINK = true;
                        }

                        // The device is stored back before the panels show NoLinlk. These updates
                        // need _pnlTPC and tree sync, and the synoptic one also needs the synoptic
                        // enabled.
                        _strumenti[Row["IDDISPOSITIVO"]] = _strumento;

                        if (_pnlTPC != null && _sincronizzaAlbero)
                        {
                            _pnlTPC.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.NoLinlk);

                            if (_bSinottico_abilitato && _pnlSinottico != null)
                            {
                                _pnlSinottico.Stato(_strumento.idDispositivo.ToString(), Dati.COSTANTI.StatoStrumento.NoLinlk);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // The error is reported and swallowed; rows after the failing one are not
                // processed.
                STR_OnShowMessage("PollingNoLink: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
            }
        }
        #endregion
     }
}
