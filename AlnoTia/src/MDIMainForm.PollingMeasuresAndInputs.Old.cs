/*
 * Turns rows of polled readings into per-device state held in _strumenti, and mirrors that state
 * to the navigation tree and to the TPC, synoptic and open instrument panels. PollingMisure walks
 * measurement rows grouped by device, in the order the view supplies them. For each device it
 * updates measurement values, opens, times and clears minimum and maximum alarms, queues and sends
 * alarm mails, and flags devices whose data has stopped advancing as unlinked. PollingStatoInput
 * walks input-state rows the same way and refreshes each device's input flags. Both finish a
 * device when the device id changes and once more after the last row, and both reload remote
 * instruments when an id is unknown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Net.Sockets;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;

using System.Data.SqlClient;

using AlnoTia.Dati;
using AlnoTia.Utilities;
using AlnoTia.pnl;
using AlnoTia.Constants;

using DBLibrary.Connessione;
using DBLibrary.UI;
using DBLibrary.Dati;

using PeltaDex;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;

using System.Resources;

using clsUtility;
using wtMBLibrary;

using System.Diagnostics;

using StatoStrumento = AlnoTia.Dati.COSTANTI.StatoStrumento;

namespace AlnoTia
{
	/// <summary>
	/// Summary description for MDIMainForm.
	/// </summary>

	public partial class MDIMainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each device's rows must sit next to each other. The work for a device (mail, monitoring,
        /// link check, panel refresh) runs only when IDDISPOSITIVO changes or the view ends, so a
        /// device whose rows are split is finished twice, with its mail queue and lastOra restarted
        /// between the two runs. Rows whose DATA is null are skipped entirely. Any exception stops
        /// the pass and is only reported through STR_OnShowMessage, so devices after the failing
        /// row keep their previous state until the next poll.
        /// </summary>
        private void PollingMisure(DataView dvPoll)
        {
            try
            {
                // Tree icon index for the current device. It is 0 normally, 3 after a visible
                // minimum alarm and 4 after a visible maximum alarm, and the last visible alarm
                // row of the device wins. Icon 1 overrides it when the device is in link error.
                int icona = 0;
                // Set when a newly created measurement makes _pnlTPC.NoneMeasure return true; it
                // triggers a single AggiornaTPC call after all rows.
                bool toPolling = false; 

                // Placeholder until the first device is looked up; it is not finished, because
                // curr starts at Guid.Empty.
                Strumento curStrumento = new Strumento();
                // Compared with the device's LastReg when the device is finished, to choose
                // between fresh data, no change and link error.
                DateTime lastOra = DateTime.MinValue;
                // One timestamp for the whole pass, so every device's timeout is measured from the
                // same instant and all LastPolling values set in this call are equal.
                DateTime dtInit = DateTime.Now;
                // True only when curr was found in _strumenti; the rows and the finishing step of
                // an unknown device are skipped.
                bool esiste = false;
                // Device whose rows are being read; Guid.Empty means none yet.
                Guid curr = Guid.Empty;
                // Per-device mail queue, filled from alarms whose delay has elapsed. alMail holds
                // the alarm state code ("21" or "22"), alMailVar the variable ID, and alMailCod
                // the Allarmi key, so that SendMail can be reset if sending fails. The three lists
                // grow in step.
                ArrayList alMail = new ArrayList();
                ArrayList alMailCod = new ArrayList();
                ArrayList alMailVar = new ArrayList();

                // Keyed by the DataKey of the device tree node's great-grandparent. A group enters
                // inizio_monitoraggio when one of its devices starts monitoring. Entering
                // fine_monitoraggio removes the group from the start set and keeps it from coming
                // back during this pass. Only groups left in inizio_monitoraggio get
                // Monitoraggio_mail at the end.
                Hashtable inizio_monitoraggio = new Hashtable();
                Hashtable fine_monitoraggio = new Hashtable();

                foreach (DataRowView row in dvPoll)
                {
                    // Rows without a DATA timestamp do not even trigger a device change, so they
                    // can neither finish nor switch devices.
                    if (row["DATA"] != DBNull.Value)
                    {
                        // A new device id closes the previous device first, then loads the new
                        // one.
                        if (curr != new Guid(row["IDDISPOSITIVO"].ToString()))
                        {
                            if (curr != Guid.Empty)
                            {
                                // The previous device is finished only if it was found; its
                                // Strumento is written back to _strumenti at the end of this
                                // block.
                                if (esiste)
                                {
                                    // Mail takes priority: when any alarm was queued, the
                                    // monitoring and clearing steps below are skipped for this
                                    // device in this pass.
                                    if (alMail.Count > 0)
                                    {
                                        string body = string.Empty;
                                        // On a successful send, an event of type "A" carrying the
                                        // mail body is recorded. REMOTE_ALARM_SendMail latches
                                        // true once any recording succeeds and stays true until
                                        // the no-alarm branch below resets it.
                                        if (STR_OnSendMail(curStrumento.idDispositivo, alMail, alMailVar, out body))
                                        {
                                            curStrumento.REMOTE_ALARM_SendMail = curStrumento.REMOTE_ALARM_SendMail ||
                                                dtDispositivo.AddEventi(_conn.connectionString, curStrumento.treeNode.Parent.Parent.Parent.Key,
                                                curStrumento.Porta, curStrumento.idModulo, curStrumento.idDispositivo, curStrumento.Indirizzo,
                                                    body, "A", DateTime.Now, true);
                                        }
                                        else
                                        {
                                            // Sending failed, so each queued alarm's SendMail is
                                            // set back to false. The same alarms qualify again on
                                            // the next poll, because their delay has still
                                            // elapsed.
                                            for (int cAl = 0; cAl < alMailCod.Count; cAl++)
                                            {
                                                // alMailCod entries are Allarmi keys of the form ID
                                                // + "-22" or ID + "-21"; the changed alarm is stored
                                                // back under the same key.
                                                Allarme all = (Allarme)curStrumento.Allarmi[alMailCod[cAl].ToString()];
                                                all.SendMail = false;
                                                curStrumento.Allarmi[alMailCod[cAl].ToString()] = all;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A device not yet monitored is marked as monitored and
                                        // may open a start entry for its group. A device that is
                                        // already monitored closes its group for this pass
                                        // instead.
                                        if (!curStrumento.InMonitoraggio)
                                        {
                                            curStrumento.InMonitoraggio = true;
                                            // No start entry is made on the first read, or when
                                            // the group already has a start or end entry in this
                                            // pass.
                                            if (!inizio_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey) &&
                                                !fine_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey) &&
                                                !_firstTimeRead)
                                            {
                                                inizio_monitoraggio.Add(curStrumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                            }
                                            // Stored right away; the same object is stored again
                                            // at the end of the finishing block.
                                            _strumenti[curr] = curStrumento;
                                        }
                                        else
                                        {
                                            // Any already-monitored device in the group moves the
                                            // group to fine_monitoraggio and cancels a start entry
                                            // made earlier in this pass. For example, if device A
                                            // (new) and then device B (already monitored) belong
                                            // to the same group, A adds the start entry and B
                                            // removes it, so no start mail goes out.
                                            if (!fine_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey))
                                            {
                                                fine_monitoraggio.Add(curStrumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                                inizio_monitoraggio.Remove(curStrumento.treeNode.Parent.Parent.Parent.DataKey);
                                            }
                                        }
                                        // With no open alarms, a device that earlier had a remote
                                        // alarm or no-link mail sent gets a clearing mail with an
                                        // empty alarm list, and an event "10" is recorded.
                                        if (curStrumento.Allarmi.Count == 0)
                                        {
                                            if (curStrumento.REMOTE_NOLINK_SendMail || curStrumento.REMOTE_ALARM_SendMail)
                                            {
                                                string body = string.Empty;
                                                ArrayList alArrayList = new ArrayList();
                                                if (STR_OnSendMail(curStrumento.idDispositivo, alArrayList, alMailVar, out body))
                                                {
                                                    // If recording the event succeeds, all three remote
                                                    // flags become false and the clearing is done. If it
                                                    // fails, they all become true, so the clearing is
                                                    // tried again on the next quiet pass. A failed send
                                                    // leaves the flags as they are, which also retries.
                                                    curStrumento.REMOTE_NOLINK_SendMail =
                                                        !dtDispositivo.AddEventi(_conn.connectionString, curStrumento.treeNode.Parent.Parent.Parent.Key,
                                                                    curStrumento.Porta, curStrumento.idModulo, curStrumento.idDispositivo, curStrumento.Indirizzo,
                                                                    string.Empty, "10", DateTime.Now, true);
                                                    curStrumento.REMOTE_ALARM_SendMail = curStrumento.REMOTE_ISNOLINK = curStrumento.REMOTE_NOLINK_SendMail;
                                                }
                                            }
                                            else
                                            {
                                                // No pending remote mail means the device is no
                                                // longer counted as unlinked.
                                                curStrumento.REMOTE_ISNOLINK = false;
                                            }
                                        }
                                    }
                                    if (curStrumento.treeNode.Text != curStrumento.Descri)
                                        curStrumento.treeNode.Text = curStrumento.Descri;
                                    // The time limit is the larger of PC_VER and ICONA_SDCARD_CONN
                                    // times IntervalRefresh. Once more seconds than that have
                                    // passed since LastPolling, the device is checked. For
                                    // example, with a limit of 90 s and LastPolling 100 s before
                                    // dtInit, the check runs.
                                    if (dtInit.Subtract(curStrumento.LastPolling).TotalSeconds > 
                                            Utilities.Utilities.Max(PC_VER, (ICONA_SDCARD_CONN * curStrumento.IntervalRefresh)))
                                    {
                                        // The device is in error only if no newer DATA has arrived
                                        // since the last check (LastReg is still at or past
                                        // lastOra). lastOra holds the DATA of this device's last
                                        // row read, or its LastReg if it had none.
                                        curStrumento.InErrPC = curStrumento.LastReg >= lastOra;
                                        if (curStrumento.InErrPC)
                                        {
                                            // Clears all child nodes, including alarm nodes, and
                                            // all measurements. While InErrPC holds, rows neither
                                            // add nor update measurements. Alarm nodes come back
                                            // on the next row for that alarm, because the alarm
                                            // entries survive and missing nodes are re-added.
                                            curStrumento.treeNode.Nodes.Clear();
                                            curStrumento.Misure.Clear();
                                            _pnlTPC.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                            {
                                                _pnlSinottico.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                            }
                                        }
                                        // Both stamps move forward in either case, so the next
                                        // timeout window starts now and the next comparison is
                                        // made against this pass's data.
                                        curStrumento.LastPolling = dtInit;
                                        curStrumento.LastReg = lastOra;
                                    }
                                    else
                                    {
                                        // Within the time limit, a changed LastReg means fresh
                                        // data: the device leaves link error, its panels go back
                                        // to Abilitato, and the measurements are pushed to the
                                        // panels. Without a change nothing is updated, and the
                                        // time since LastPolling keeps growing toward the limit.
                                        if (curStrumento.LastReg != lastOra)
                                        {
                                            if (curStrumento.InErrPC)
                                            {
                                                _pnlTPC.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                                {
                                                    _pnlSinottico.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                                }
                                            }
                                            curStrumento.InErrPC = false;
                                            curStrumento.LastPolling = dtInit;
                                            curStrumento.LastReg = lastOra;
                                            int ictrl = -1;
                                            // The open instrument panel is updated only when it
                                            // shows this device; FindPanel returns its index in
                                            // pnlWork.Controls.
                                            if (_currStrument != string.Empty && FindPanel(_PNLMON, out ictrl) && _currStrument == curr.ToString())
                                            {
                                                ((pnlStrumento)pnlWork.Controls[ictrl]).Misure = curStrumento.Misure;
                                                ((pnlStrumento)pnlWork.Controls[ictrl]).Allarmi = curStrumento.Allarmi;
                                            }
                                            // _sincronizzaAlbero gates every push of values to the
                                            // TPC and synoptic panels.
                                            if (_pnlTPC != null && _sincronizzaAlbero)
                                            {
                                                _pnlTPC.Misure(curr.ToString(), curStrumento.Misure);
                                            }
                                            // The synoptic receives measurement values only in
                                            // mode 1.
                                            if (_bSinottico_abilitato && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                                            {
                                                _pnlSinottico.Misure(curr.ToString(), curStrumento.Misure);
                                            }
                                        }
                                    }
                                    // Icon 1 marks link error and replaces any alarm icon.
                                    RefreshIconeAlbero(curStrumento.treeNode, curStrumento.InErrPC ? 1 : icona, true, true, false, true);
                                    _strumenti[curr] = curStrumento;
                                }
                            }
                            // Switches to the next device. An unknown id makes
                            // AggiornaStrumentiRemoti reload the device list once before the
                            // device is given up; its rows are then skipped.
                            curr = new Guid(row["IDDISPOSITIVO"].ToString());
                            if (_strumenti.Contains(curr))
                            {
                                esiste = true;
                                curStrumento = (Strumento)_strumenti[curr];
                            }
                            else
                            {
                                esiste = false;
                                AggiornaStrumentiRemoti();
                                if (_strumenti.Contains(curr))
                                {
                                    esiste = true;
                                    curStrumento = (Strumento)_strumenti[curr];
                                }
                            }
                            // The per-device mail queues, the icon and lastOra are reset for the
                            // next device.
                            alMail.Clear();
                            alMailVar.Clear(); alMailCod.Clear(); icona = 0;
                            lastOra = curStrumento.LastReg;
                        }
                        if (esiste)
                        {
                            if (row["VALORE"] != DBNull.Value)
                            {
                                // The IDDISPOSITIVO column must hold a Guid for this direct cast.
                                if ((Guid)row["IDDISPOSITIVO"] == curr)
                                {
                                    {
                                        // A measurement is created the first time its ID appears
                                        // for the device, provided the device is not in link
                                        // error; otherwise the existing entry is updated.
                                        if (!curStrumento.Misure.Contains(row["ID"]) && !curStrumento.InErrPC)
                                        {
                                            Misura nMis = new Misura();
                                            nMis.idVar = (Guid)row["ID"];
                                            nMis.Nome = row["NOME"].ToString();
                                            // A flag column counts as true only for the exact
                                            // string "S"; a null column becomes an empty string
                                            // and so counts as false.
                                            nMis.Principale = row["PRINCIPALE"].ToString().CompareTo("S") == 0 ? true : false;
                                            nMis.Visualizza = row["VISUALIZZA"].ToString().CompareTo("S") == 0 ? true : false;
                                            nMis.Salva = row["SALVA"].ToString().CompareTo("S") == 0 ? true : false;
                                            if (row["VALORE"] != DBNull.Value)
                                                nMis.Valore = (double)row["VALORE"];
                                            nMis.UdM = row["UDM"].ToString();
                                            // A missing display order defaults to 1, and missing
                                            // display number and decimals default to 0. Non-null
                                            // values in these columns must be Int16 for the casts.
                                            nMis.nrOrder = row["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)row["ORDINE_VIS"];
                                            nMis.nrDisplay = row["DISPLAYNR"] == DBNull.Value ? (short)0 : (short)row["DISPLAYNR"];
                                            nMis.Decimali = row["DECIMALI"] == DBNull.Value ? (short)0 : (short)row["DECIMALI"];
                                            // Only principal measurements get a child node under
                                            // the device, labelled "Name = value unit". For
                                            // example, Nome "T", Valore 21.5 and UdM "C" give "T =
                                            // 21.5 C".
                                            if (nMis.Principale)
                                            {
                                                nMis.treeNode = curStrumento.treeNode.Nodes.Add(nMis.idVar.ToString(), nMis.Nome);
                                                nMis.treeNode.Text = nMis.Nome + " = " + nMis.Valore.ToString() + " " + nMis.UdM;
                                            }
                                            // After the first read, each newly seen measurement
                                            // calls NoneMeasure on _pnlTPC, and on _pnlSinottico
                                            // when the synoptic is enabled. A true result from
                                            // _pnlTPC schedules AggiornaTPC for after the pass.
                                            if (!_firstTimeRead)
                                            {
                                                if (_pnlTPC.NoneMeasure(curStrumento.idDispositivo))
                                                    toPolling = true;
                                                if (_bSinottico_abilitato)
                                                    _pnlSinottico.NoneMeasure(curStrumento.idDispositivo);
                                            }
                                            // Added after the node is created, so the stored
                                            // Misura carries its treeNode.
                                            curStrumento.Misure.Add(nMis.idVar, nMis);
                                        }
                                        else
                                        {
                                            // This branch is also reached for a new ID during link
                                            // error. The inner check makes that case do nothing,
                                            // so the indexer is not read for an ID that is
                                            // missing.
                                            if (!curStrumento.InErrPC)
                                            {
                                                // Only the value and, for principal measurements,
                                                // the node label change; the other properties keep
                                                // their first loaded values.
                                                Misura valVar = (Misura)curStrumento.Misure[row["ID"]];
                                                valVar.Valore = (double)row["VALORE"];
                                                if (valVar.Principale)
                                                    valVar.treeNode.Text = valVar.Nome + " = " + valVar.Valore.ToString() + " " + valVar.UdM;
                                                curStrumento.Misure[row["ID"]] = valVar;
                                            }
                                        }
                                        // Updated from every row that has a value, even during
                                        // link error, so the device can leave error once DATA
                                        // moves past LastReg. After the device's last row it holds
                                        // that row's DATA.
                                        lastOra = row["DATA"] == DBNull.Value ? DateTime.Now : System.Convert.ToDateTime(row["DATA"]);
                                        
                                        // STATO "22" opens or advances a maximum alarm keyed ID +
                                        // "-22", STATO "21" does the same for a minimum alarm
                                        // keyed ID + "-21", and any other state clears both.
                                        // Opening one of the two removes the opposite one.
                                        if (row["STATO"].ToString() == "22") //massima
                                        {
                                            Allarme alA;
                                            if (!curStrumento.Allarmi.Contains(row["ID"].ToString() + "-22"))
                                            {
                                                // Switching from a minimum to a maximum alarm drops
                                                // the minimum alarm's node and entry, so its timer
                                                // does not carry over.
                                                if (curStrumento.treeNode.Nodes.Exists(row["ID"].ToString() + "-21"))
                                                {
                                                    UltraTreeNode AlTreeNodeO = curStrumento.treeNode.Nodes[row["ID"].ToString() + "-21"];
                                                    AlTreeNodeO.Remove();
                                                }
                                                if (curStrumento.Allarmi[row["ID"].ToString() + "-21"] != null)
                                                    curStrumento.Allarmi.Remove(row["ID"].ToString() + "-21");

                                                // A new alarm starts with a zero timer and TimeAlarm
                                                // set to now. Its node is visible at once only when
                                                // RITARDO_ALLARME is 0 or null. It can be queued for
                                                // mail only from the next row for this alarm,
                                                // because queuing happens in the existing-alarm
                                                // branch.
                                                alA = new Allarme();
                                                alA.idVar = (Guid)row["IDVAR"];
                                                alA.Nome = resourceMan.getString("AllarmeMassima", "Allarme massima") + " " + row["NOME"];
                                                alA.DescriUtente = string.Empty;
                                                alA.Salva = false;
                                                alA.Visualizza = true;
                                                alA.treeNode = curStrumento.treeNode.Nodes.Add(row["ID"].ToString() + "-22", alA.Nome);
                                                alA.treeNode.Override.NodeAppearance.ForeColor = Color.Red;

                                                alA.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                // RITARDO_ALLARME, in minutes, is both the mail
                                                // delay and the prealarm limit used for the panel
                                                // state below; a non-null value must be Int32 for
                                                // the cast.
                                                alA.Prealarm_Time = row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"];
                                                alA.TimeAlarm = System.DateTime.Now;
                                                alA.SendMail = false;
                                                curStrumento.Allarmi.Add(row["ID"].ToString() + "-22", alA);
                                            }
                                            else
                                            {
                                                alA = (Allarme)curStrumento.Allarmi[row["ID"].ToString() + "-22"];
                                                // The node is re-created or re-attached because a
                                                // link error clears all child nodes while the alarm
                                                // entry survives.
                                                if (alA.treeNode == null)
                                                {
                                                    alA.treeNode = curStrumento.treeNode.Nodes.Add(row["ID"].ToString() + "-22", alA.Nome);
                                                    alA.treeNode.Override.NodeAppearance.ForeColor = Color.Red;
                                                }
                                                else if (!curStrumento.treeNode.Nodes.Contains(alA.treeNode))
                                                    curStrumento.treeNode.Nodes.Add(alA.treeNode);
                                                // Example: TimeAlarm 10:00, now 10:07 and
                                                // RITARDO_ALLARME 5 give a 7-minute timer. Since 7
                                                // >= 5 and SendMail is false, the alarm is queued
                                                // once and SendMail is set. Later rows keep the node
                                                // visible but do not queue it again unless a failed
                                                // send resets SendMail.
                                                DateTime dtNow = System.DateTime.Now;
                                                alA.Timer_CountDown = dtNow.Subtract(alA.TimeAlarm);
                                                if (alA.Timer_CountDown.TotalMinutes >= (row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"]) && !alA.SendMail)
                                                {
                                                    alMailCod.Add(row["ID"].ToString() + "-22");
                                                    alMail.Add("22");
                                                    alMailVar.Add(row["ID"].ToString());
                                                    alA.SendMail = true;
                                                }
                                                curStrumento.Allarmi[row["ID"].ToString() + "-22"] = alA;
                                            }
                                            // The label shows whole elapsed minutes, e.g. "Allarme
                                            // massima T - 7 min". The node stays hidden until the
                                            // delay has passed, and a visible maximum node sets
                                            // icon 4.
                                            alA.treeNode.Text = alA.Nome + " - " + (int)alA.Timer_CountDown.TotalMinutes + " min";
                                            alA.treeNode.Visible = alA.Timer_CountDown.TotalMinutes >= (row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"]);
                                            if (alA.treeNode.Visible)
                                                icona = 4;
                                            // The elapsed minutes are also written into the row's
                                            // TIMER column.
                                            row["TIMER"] = alA.Timer_CountDown.TotalMinutes;
                                        }
                                        else if (row["STATO"].ToString() == "21") //minima
                                        {
                                            // Mirrors the maximum case with key ID + "-21", a
                                            // DeepSkyBlue node and icon 3; opening it drops an
                                            // existing maximum alarm for the same variable.
                                            Allarme alA;
                                            if (!curStrumento.Allarmi.Contains(row["ID"].ToString() + "-21"))
                                            {
                                                if (curStrumento.treeNode.Nodes.Exists(row["ID"].ToString() + "-22"))
                                                {
                                                    UltraTreeNode AlTreeNodeO = curStrumento.treeNode.Nodes[row["ID"].ToString() + "-22"];
                                                    AlTreeNodeO.Remove();
                                                }
                                                if (curStrumento.Allarmi[row["ID"].ToString() + "-22"] != null)
                                                    curStrumento.Allarmi.Remove(row["ID"].ToString() + "-22");

                                                alA = new Allarme();
                                                alA.idVar = (Guid)row["IDVAR"];

                                                alA.Nome = resourceMan.getString("AllarmeMinima", "Allarme minima") + " " + row["NOME"];
                                                alA.DescriUtente = string.Empty;
                                                alA.Salva = false;
                                                alA.Visualizza = true;
                                                alA.treeNode = curStrumento.treeNode.Nodes.Add(row["ID"].ToString() + "-21", alA.Nome);
                                                alA.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;

                                                alA.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                                alA.Prealarm_Time = row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"];
                                                alA.TimeAlarm = System.DateTime.Now;
                                                alA.SendMail = false;
                                                curStrumento.Allarmi.Add(row["ID"].ToString() + "-21", alA);
                                            }
                                            else
                                            {
                                                alA = (Allarme)curStrumento.Allarmi[row["ID"].ToString() + "-21"];
                                                if (alA.treeNode == null)
                                                {
                                                    alA.treeNode = curStrumento.treeNode.Nodes.Add(row["ID"].ToString() + "-21", alA.Nome);
                                                    alA.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;
                                                }
                                                else if (!curStrumento.treeNode.Nodes.Contains(alA.treeNode))
                                                    curStrumento.treeNode.Nodes.Add(alA.treeNode);
                                                DateTime dtNow = System.DateTime.Now;
                                                alA.Timer_CountDown = dtNow.Subtract(alA.TimeAlarm);
                                                // Same rule as the maximum alarm: queued once when
                                                // the elapsed minutes reach RITARDO_ALLARME and
                                                // SendMail is still false.
                                                if (alA.Timer_CountDown.TotalMinutes >= (row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"]) && !alA.SendMail)
                                                {
                                                    alMailCod.Add(row["ID"].ToString() + "-21");
                                                    alMail.Add("21");
                                                    alMailVar.Add(row["ID"].ToString());
                                                    alA.SendMail = true;
                                                }
                                                curStrumento.Allarmi[row["ID"].ToString() + "-21"] = alA;
                                            }
                                            alA.treeNode.Text = alA.Nome + " - " + (int)alA.Timer_CountDown.TotalMinutes + " min";
                                            alA.treeNode.Visible = alA.Timer_CountDown.TotalMinutes >= (row["RITARDO_ALLARME"] == DBNull.Value ? 0 : (int)row["RITARDO_ALLARME"]);
                                            if (alA.treeNode.Visible)
                                                icona = 3;
                                            row["TIMER"] = alA.Timer_CountDown.TotalMinutes;
                                        }
                                        else
                                        {
                                            // Any other state clears both alarm nodes and entries
                                            // and sets TIMER to null, so a later alarm on this
                                            // variable starts a fresh timer.
                                            if (curStrumento.treeNode.Nodes.Exists(row["ID"].ToString() + "-22"))
                                            {
                                                UltraTreeNode AlTreeNodeA = curStrumento.treeNode.Nodes[row["ID"].ToString() + "-22"];
                                                AlTreeNodeA.Remove();
                                            }
                                            if (curStrumento.Allarmi[row["ID"].ToString() + "-22"] != null)
                                                curStrumento.Allarmi.Remove(row["ID"].ToString() + "-22");
                                            if (curStrumento.treeNode.Nodes.Exists(row["ID"].ToString() + "-21"))
                                            {
                                                UltraTreeNode AlTreeNodeO = curStrumento.treeNode.Nodes[row["ID"].ToString() + "-21"];
                                                AlTreeNodeO.Remove();
                                            }
                                            if (curStrumento.Allarmi[row["ID"].ToString() + "-21"] != null)
                                                curStrumento.Allarmi.Remove(row["ID"].ToString() + "-21");
                                            row["TIMER"] = DBNull.Value;
                                        }
                                    }
                                    // The panel state is recomputed after every row of the device,
                                    // not only at the finish. It is skipped during link error, so
                                    // the NoLinlk state set by the link check stays in place.
                                    if (_pnlTPC != null && _sincronizzaAlbero && !curStrumento.InErrPC)
                                    {
                                        StatoStrumento sta = StatoStrumento.None;
                                        if (curStrumento.Allarmi.Count == 0)
                                        {
                                            sta = StatoStrumento.Abilitato;
                                        }
                                        else
                                        {
                                            // The state is Allarme if any alarm's elapsed minutes
                                            // have reached its Prealarm_Time, and PreAllarme if
                                            // alarms exist but none has. For example, one alarm at
                                            // 3 minutes with a limit of 5 gives PreAllarme, and at
                                            // 6 minutes gives Allarme. The loop stops at the first
                                            // alarm that qualifies.
                                            bool inPrealarme = false;
                                            IDictionaryEnumerator enAl = curStrumento.Allarmi.GetEnumerator();
                                            while (enAl.MoveNext() && !inPrealarme)
                                            {
                                                Allarme alarm = (Allarme)enAl.Value;
                                                inPrealarme = alarm.Timer_CountDown.TotalMinutes >= alarm.Prealarm_Time;
                                            }
                                            sta = inPrealarme ? StatoStrumento.Allarme : StatoStrumento.PreAllarme;
                                        }
                                        // The TPC alarm flag is true only for the Allarme state.
                                        _pnlTPC.Allarme(curr.ToString(), sta == StatoStrumento.Allarme);
                                        _pnlTPC.Stato(curr.ToString(), sta);
                                        if (_bSinottico_abilitato && _pnlSinottico != null)
                                        {
                                            _pnlSinottico.Stato(curr.ToString(), sta);
                                        }
                                    }
                                    // Written back after every row, so _strumenti always holds the
                                    // latest copy while the device is being read.
                                    _strumenti[curr] = curStrumento;
                                }
                            }
                        }
                    }
                }

                // Finishes the last device with the same steps used on a device change, because
                // the loop finishes a device only when the next one begins.
                if (curr != Guid.Empty && esiste)
                {
                    if (alMail.Count > 0)
                    {
                        string body = string.Empty;
                        if (STR_OnSendMail(curStrumento.idDispositivo, alMail, alMailVar, out body))
                        {
                            curStrumento.REMOTE_ALARM_SendMail = curStrumento.REMOTE_ALARM_SendMail ||
                                                dtDispositivo.AddEventi(_conn.connectionString, curStrumento.treeNode.Parent.Parent.Parent.Key,
                                                    curStrumento.Porta, curStrumento.idModulo, curStrumento.idDispositivo, curStrumento.Indirizzo,
                                                        body, "A", DateTime.Now, true);
                        }
                        else
                        {
                            // A failed send re-arms the queued alarms, as for earlier devices.
                            for (int cAl = 0; cAl < alMailCod.Count; cAl++)
                            {
                                Allarme all = (Allarme)curStrumento.Allarmi[alMailCod[cAl].ToString()];
                                all.SendMail = false;
                                curStrumento.Allarmi[alMailCod[cAl].ToString()] = all;
                            }
                        }
                    }
                    else
                    {
                        // Same monitoring bookkeeping as for earlier devices, so the last device
                        // can also open or cancel its group's start entry.
                        if (!curStrumento.InMonitoraggio)
                        {
                            curStrumento.InMonitoraggio = true;
                            if (!inizio_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey) &&
                                !fine_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey) &&
                                !_firstTimeRead)
                            {
                                inizio_monitoraggio.Add(curStrumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                            }
                            _strumenti[curr] = curStrumento;
                        }
                        else
                        {
                            if (!fine_monitoraggio.ContainsKey(curStrumento.treeNode.Parent.Parent.Parent.DataKey))
                            {
                                fine_monitoraggio.Add(curStrumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                inizio_monitoraggio.Remove(curStrumento.treeNode.Parent.Parent.Parent.DataKey);
                            }
                        }
                        if (curStrumento.Allarmi.Count == 0)
                        {
                            if (curStrumento.REMOTE_NOLINK_SendMail || curStrumento.REMOTE_ALARM_SendMail)
                            {
                                string body = string.Empty;
                                ArrayList alArrayList = new ArrayList();
                                if (STR_OnSendMail(curStrumento.idDispositivo, alArrayList, alMailVar, out body))
                                {
                                    curStrumento.REMOTE_NOLINK_SendMail =
                                        !dtDispositivo.AddEventi(_conn.connectionString, curStrumento.treeNode.Parent.Parent.Parent.Key,
                                                    curStrumento.Porta, curStrumento.idModulo, curStrumento.idDispositivo, curStrumento.Indirizzo,
                                                    string.Empty, "10", DateTime.Now, true);
                                    curStrumento.REMOTE_ALARM_SendMail = curStrumento.REMOTE_ISNOLINK = curStrumento.REMOTE_NOLINK_SendMail;
                                }
                            }
                            else
                            {
                                curStrumento.REMOTE_ISNOLINK = false;
                            }
                        }
                    }
                    if (curStrumento.treeNode.Text != curStrumento.Descri)
                        curStrumento.treeNode.Text = curStrumento.Descri;
                    // Same link check and recovery as for earlier devices, measured from the
                    // shared dtInit.
                    if (dtInit.Subtract(curStrumento.LastPolling).TotalSeconds >
                                            Utilities.Utilities.Max(PC_VER, (ICONA_SDCARD_CONN * curStrumento.IntervalRefresh)))
                    {
                        curStrumento.InErrPC = curStrumento.LastReg >= lastOra;
                        if (curStrumento.InErrPC)
                        {
                            curStrumento.treeNode.Nodes.Clear();
                            curStrumento.Misure.Clear();
                            _pnlTPC.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                            if (_bSinottico_abilitato && _pnlSinottico != null)
                            {
                                _pnlSinottico.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                            }
                        }
                        curStrumento.LastPolling = dtInit;
                        curStrumento.LastReg = lastOra;
                    }
                    else
                    {
                        if (curStrumento.LastReg != lastOra)
                        {
                            if (curStrumento.InErrPC)
                            {
                                _pnlTPC.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(curStrumento.idDispositivo.ToString(), StatoStrumento.Abilitato);
                                }
                            }
                            curStrumento.InErrPC = false;
                            curStrumento.LastPolling = dtInit;
                            curStrumento.LastReg = lastOra;
                            int ictrl = -1;
                            if (_currStrument != string.Empty && FindPanel(_PNLMON, out ictrl) && _currStrument == curr.ToString())
                            {
                                ((pnlStrumento)pnlWork.Controls[ictrl]).Misure = curStrumento.Misure;
                                ((pnlStrumento)pnlWork.Controls[ictrl]).Allarmi = curStrumento.Allarmi;
                            }
                            if (_pnlTPC != null && _sincronizzaAlbero)
                            {
                                _pnlTPC.Misure(curr.ToString(), curStrumento.Misure);
                            }
                            if (_bSinottico_abilitato && _iSinottico_Modalita == 1 && _pnlSinottico != null && _sincronizzaAlbero)
                            {
                                _pnlSinottico.Misure(curr.ToString(), curStrumento.Misure);
                            }
                        }
                    }
                    RefreshIconeAlbero(curStrumento.treeNode, curStrumento.InErrPC ? 1 : icona, true, true, false, true);
                    _strumenti[curr] = curStrumento;
                }
                // Only groups that started monitoring in this pass, with no already-monitored
                // device among them, get Monitoraggio_mail with true. Each DataKey is read back as
                // a Guid through its string form.
                if (inizio_monitoraggio.Count > 0)
                {
                    IDictionaryEnumerator en = inizio_monitoraggio.GetEnumerator();
                    while (en.MoveNext())
                    {
                        Monitoraggio_mail((Guid)(new Guid(en.Key.ToString())), true);
                    }                    
                }
                // Rebuilds the TPC panel once after all rows, however many measurements triggered
                // it.
                if (toPolling)
                    AggiornaTPC();
            }
            catch (Exception exxx)
            {
                // Reported in three messages: the exception message, the control count _iNrCtrl,
                // and the full detail with source, stack trace and inner exception.
                STR_OnShowMessage("PollingMisure: " + exxx.Message, false);
                STR_OnShowMessage("PollingMisure: nr ctrl " + _iNrCtrl, false);
                STR_OnShowMessage("PollingMisure: " + exxx.Message + " - " + exxx.Source.ToString() + " - " + exxx.StackTrace + " " + exxx.InnerException, false);
            }
        }

        /// <summary>
        /// Uses the same device grouping as PollingMisure, but for input states, and its rows must
        /// also be contiguous per device. A device in link error (InErrPC) is neither updated nor
        /// pushed to panels. Unlike PollingMisure, this method has no DATA filter, no exception
        /// handling, and no alarm or link logic.
        /// </summary>
        private void PollingStatoInput(DataView dvPoll)
        {
            Strumento curStrumento = new Strumento();
            bool esiste = false;
            Guid curr = Guid.Empty;
            foreach (DataRowView row in dvPoll)
            {
                // A new id finishes the previous device by pushing its Stati_in to the open
                // instrument panel and to _pnlTPC with "I".
                if (curr != new Guid(row["IDDISPOSITIVO"].ToString()))
                {
                    if (curr != Guid.Empty)
                    {
                        if (esiste && !curStrumento.InErrPC)
                        {
                            if (curStrumento.treeNode.Text != curStrumento.Descri)
                                curStrumento.treeNode.Text = curStrumento.Descri; 
                            int iCtrl = -1;
                            if (_currStrument != string.Empty && FindPanel(_PNLMON, out iCtrl) && _currStrument == curr.ToString())
                            {
                                ((pnlStrumento)pnlWork.Controls[iCtrl]).Stato_in = curStrumento.Stati_in;
                            }
                            if (_pnlTPC != null && _sincronizzaAlbero)
                            {
                                _pnlTPC.Stati(curr.ToString(), curStrumento.Stati_in, "I");
                            }
                        }
                    }
                    curr = new Guid(row["IDDISPOSITIVO"].ToString());
                    // An unknown id reloads the remote instruments once; if the id is still
                    // missing, its rows are ignored.
                    if (_strumenti.Contains(curr))
                    {
                        esiste = true;
                        curStrumento = (Strumento)_strumenti[curr];
                    }
                    else
                    {
                        esiste = false;
                        AggiornaStrumentiRemoti();
                        if (_strumenti.Contains(curr))
                        {
                            esiste = true;
                            curStrumento = (Strumento)_strumenti[curr];
                        }
                    }
                }
                // Rows of unknown devices, of devices in link error and rows with a null VALORE
                // are ignored.
                if (esiste && !curStrumento.InErrPC)
                {
                    if (row["VALORE"] != DBNull.Value)
                    {
                        // The direct Guid cast requires a Guid column; a row that does not match
                        // curr is skipped.
                        if ((Guid)row["IDDISPOSITIVO"] != curr)
                            continue;
                        if (!curStrumento.Stati_in.Contains(row["ID"]))
                        {
                            Stato nSta = new Stato();
                            nSta.idVar = (Guid)row["ID"];
                            nSta.Nome = row["NOME"].ToString();
                            nSta.DescriUtente = row["DESCRIUTENTE"].ToString();
                            // Visualizza needs VISUALIZZA "S" together with either FROMSTRUM "S"
                            // or both FROMSTRUM and TOSTRUM "N". For example, S/S/S gives true,
                            // S/N/N gives true, and S/N/S gives false.
                            nSta.Visualizza = row["VISUALIZZA"].ToString().CompareTo("S") == 0 &&
                                                (row["FROMSTRUM"].ToString().CompareTo("S") == 0 ||
                                                    (row["FROMSTRUM"].ToString().CompareTo("N") == 0 &&
                                                        row["TOSTRUM"].ToString().CompareTo("N") == 0)) ? true : false;
                            nSta.Salva = row["SALVA"].ToString().CompareTo("S") == 0 ? true : false;
                            nSta.Impostazione = false;
                            // The input is on only when VALORE equals -1; 0, 1 or any other value
                            // means off.
                            nSta.Valore = (double)row["VALORE"] == -1 ? true : false;
                            nSta.nrOrder = row["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)row["ORDINE_VIS"];
                            nSta.Principale = row["PRINCIPALE"].ToString().CompareTo("S") == 0;
                            // Missing icon numbers become -1; non-null values must be Int16 for
                            // the casts.
                            if(row["ICONANR"] != DBNull.Value)
                                nSta.nrIcona = (short)row["ICONANR"];
                            else
                                nSta.nrIcona = -1;
                            if(row["ICONATPCNR"] != DBNull.Value)
                                nSta.nrIconaTPC = (short)row["ICONATPCNR"];
                            else
                                nSta.nrIconaTPC = -1;
                            if(row["ICONAPR"] != DBNull.Value)
                                nSta.prIcona = (short)row["ICONAPR"];
                            else
                                nSta.prIcona = -1;
                            curStrumento.Stati_in.Add(nSta.idVar, nSta);
                        }
                        else
                        {
                            // A known input only gets its on/off value refreshed; its names, icons
                            // and flags keep their first loaded values.
                            Stato valVar = (Stato)curStrumento.Stati_in[row["ID"]];
                            valVar.Valore = (double)row["VALORE"] == -1 ? true : false;
                            curStrumento.Stati_in[row["ID"]] = valVar;
                        }
                        // Written back after every row so _strumenti holds the new states.
                        _strumenti[curr] = curStrumento;
                    }
                }
            }
            // Finishes the last device the same way as on a device change, because the loop
            // finishes a device only when the next one begins.
            if (curr != Guid.Empty && esiste && !curStrumento.InErrPC)
            {
                if (curStrumento.treeNode.Text != curStrumento.Descri)
                    curStrumento.treeNode.Text = curStrumento.Descri;
                int iCtrl = -1;
                if (_currStrument != string.Empty && FindPanel(_PNLMON, out iCtrl) && _currStrument == curr.ToString())
                {
                    ((pnlStrumento)pnlWork.Controls[iCtrl]).Stato_in = curStrumento.Stati_in;
                }
                if (_pnlTPC != null && _sincronizzaAlbero)
                {
                    _pnlTPC.Stati(curr.ToString(), curStrumento.Stati_in, "I");
                }
            }
        }
    }
}
