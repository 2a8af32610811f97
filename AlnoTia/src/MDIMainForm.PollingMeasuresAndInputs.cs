/*
 * Turns each poll of instrument readings and input states into updates of the in-memory instrument
 * table, the tree and the overview panels. Both methods walk a DataView whose rows are grouped by
 * device. Rows are gathered into that device's Strumento record, and when the device id changes
 * the previous device is finalised; the last device is finalised once more after the loop.
 * PollingMisure also runs the minimum and maximum alarm timers, sends alarm, no-link and
 * monitoring e-mails, logs events and flags instruments whose readings stop advancing.
 * PollingStatoInput only refreshes input states. Both read and write the shared _strumenti table,
 * and call AggiornaStrumentiRemoti when a device id is not in it.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.Collections;
using System.Management;
using System.Net.Mail;
using System.Net.Sockets;
using System.Xml.XPath;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;

using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinExplorerBar;

using AlnoTia.Utilities;
using AlnoTia.pnl;
using AlnoTia.Dati;
using DBLibrary.Connessione;
using Infragistics.Excel;
using Microsoft.Win32;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region "WaterTelNetData"

        /// <summary>
        /// Rows must arrive grouped by IDDISPOSITIVO. A device's work is finalised only when the id
        /// changes or the loop ends, so rows of one device split into two runs are finalised twice,
        /// and alarm lists built from the first run are sent before the second run is read.
        /// </summary>
        private void PollingMisure(DataView dvPoll)
        {
            // Any exception ends the whole poll at that row. Devices already finalised keep their
            // updates in _strumenti, and the rest wait for the next call.
            try
            {
                // Tree icon for the current device: 0 normal, 3 when a visible minimum alarm was
                // seen, 4 when a visible maximum alarm was seen. A later visible alarm row of the
                // same device overwrites an earlier one. A device in PC error is drawn with 1
                // instead.
                int IconNr = 0;
                // Set when the TPC panel reports a newly added measure, so that AggiornaTPC runs
                // once after the loop rather than once per measure.
                bool modified_TPC = false;
                Strumento stru = new Strumento();
                // Timestamp of the last row accepted for measurement work. It is not reset when
                // the device changes, so it is compared against the device's LastReg to decide
                // whether new data came in.
                DateTime lastreg = DateTime.MinValue;
                DateTime now = DateTime.Now;
                // False when the device id is still unknown after the table reload; all of that
                // device's rows are then ignored.
                bool isStrument = false;
                Guid idDispositivo = Guid.Empty;
                Misura misu = new Misura();
                // Alarm codes ("22" or "21") whose delay expired on this poll and whose mail has
                // not yet been sent; an empty list means no alarm mail is due for the device.
                ArrayList arrAlarms = new ArrayList();
                // Allarmi keys ("ID-22" or "ID-21") matching the codes in arrAlarms, so their SendMail
                // flags can be rolled back if the mail fails.
                ArrayList idAlarmsStrumento = new ArrayList();
                // Measure ids of the alarms in arrAlarms, passed to the mail sender so the event
                // description can name the variables.
                ArrayList idVarsStrumento = new ArrayList();
                // Site keys (the DataKey three tree levels above the instrument node) of sites
                // where at least one instrument was already in monitoring. They are local, so
                // these site sets start empty on every poll.
                Hashtable MonitoraggioTermino = new Hashtable();
                Hashtable MonitoraggioInizio = new Hashtable();
                
                // A device's rows must be contiguous, since finalisation is triggered by the id
                // change between consecutive rows.
                foreach (DataRowView dr in dvPoll)
                {
                    // Rows without DATA are skipped entirely: they neither start nor finalise a
                    // device nor update lastreg.
                    if (dr["DATA"] != System.DBNull.Value)
                    {
                        // new Guid throws on a malformed id, which the catch below turns into
                        // messages and an aborted poll.
                        if (idDispositivo != new Guid(dr["IDDISPOSITIVO"].ToString()))
                        {
                            // Finalises the previous device. The same sequence is repeated after
                            // the loop for the last device, so changes here must be mirrored
                            // there.
                            if (idDispositivo != Guid.Empty && isStrument)
                            {
                                // Alarms whose delay expired this poll take precedence; the
                                // monitoring and no-link handling below runs only on polls with no
                                // such alarm.
                                if (arrAlarms.Count > 0 )
                                {
                                    string err = String.Empty;
                                    // The events table is written only when the mail sender
                                    // returns true. On success err carries the text stored as the
                                    // event description.
                                    if (STR_OnSendMail(stru.idDispositivo, arrAlarms, idVarsStrumento, out err))
                                    {
                                        // The OR short-circuits: once REMOTE_ALARM_SendMail is
                                        // true, later alarm mails send e-mail but add no further
                                        // "A" event. The flag stays true until the no-link branch
                                        // clears it.
                                        stru.REMOTE_ALARM_SendMail = stru.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, stru.treeNode.Parent.Parent.Parent.Key, stru.Porta, stru.idModulo, stru.idDispositivo, stru.Indirizzo, err, "A", System.DateTime.Now, true);
                                    }
                                    else
                                    {
                                        // The mail failed, so the SendMail flags set while
                                        // scanning are cleared again. The same alarms are then
                                        // queued afresh on the next poll, because their delay is
                                        // still exceeded.
                                        for (int u = 0; u < idAlarmsStrumento.Count; u++)
                                        {
                                            Allarme wAllAste = (Allarme)stru.Allarmi[idAlarmsStrumento[u].ToString()];
                                            wAllAste.SendMail = false;
                                            stru.Allarmi[idAlarmsStrumento[u].ToString()] = wAllAste;
                                        }
                                    }
                                }
                                else
                                {
                                    // The first poll with no due alarm puts the instrument into
                                    // monitoring. Because InMonitoraggio is never cleared here,
                                    // every later poll takes the else branch.
                                    if (!stru.InMonitoraggio)
                                    {
                                        stru.InMonitoraggio = true;
                                        // A site enters the start set only when none of its
                                        // instruments already in monitoring was seen earlier in
                                        // this poll, and never on the first read. For example, a
                                        // site whose two instruments both enter monitoring for the
                                        // first time is added once, and only one mail goes out for
                                        // it.
                                        if (!MonitoraggioInizio.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey) &&
                                            !MonitoraggioTermino.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey) &&
                                            !_firstTimeRead)
                                        {
                                            MonitoraggioInizio.Add(stru.treeNode.Parent.Parent.Parent.DataKey, 1);
                                        }
                                        _strumenti[idDispositivo] = stru;
                                    }
                                    else
                                    {
                                        // Seeing one instrument already in monitoring cancels any
                                        // pending start mail for its site. Because the key is now
                                        // in the end set, later instruments of the same site
                                        // cannot add it back.
                                        if (!MonitoraggioTermino.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey))
                                        {
                                            MonitoraggioTermino.Add(stru.treeNode.Parent.Parent.Parent.DataKey, 1);
                                            MonitoraggioInizio.Remove(stru.treeNode.Parent.Parent.Parent.DataKey);
                                        }
                                    }
                                    //memorizzo anche se è in fault PC, invierà la mail quando ritornerà
                                    if (stru.Allarmi.Count == 0)
                                    {
                                        // Runs only once the instrument has no alarm entries left,
                                        // and only if an alarm or no-link mail was sent before.
                                        // The empty alarm list given to the mail sender
                                        // distinguishes this mail from an alarm mail.
                                        if (stru.REMOTE_NOLINK_SendMail || stru.REMOTE_ALARM_SendMail)
                                        {
                                            // se ho inviato mail di nolink o mail di allarme: invio mail di NO LINK
                                            string err2 = string.Empty;
                                            ArrayList idAlarms = new ArrayList();
                                            if (STR_OnSendMail(stru.idDispositivo, idAlarms, idVarsStrumento, out err2))
                                            {
                                                // Stores the negation of AddEventi: a logged "10"
                                                // event clears the no-link flag, while a failed log
                                                // leaves it true so the mail and the event are
                                                // retried on the next poll.
                                                stru.REMOTE_NOLINK_SendMail = !
                                                    DBLibrary.Dati.dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, stru.treeNode.Parent.Parent.Parent.Key,
                                                    stru.Porta, stru.idModulo, stru.idDispositivo,
                                                    stru.Indirizzo, String.Empty, "10", DateTime.Now, true);
                                                // Both REMOTE_ISNOLINK and the alarm flag follow the
                                                // no-link flag, so after a logged event all three
                                                // are false and the cycle can start again.
                                                stru.REMOTE_ISNOLINK = stru.REMOTE_ALARM_SendMail = stru.REMOTE_NOLINK_SendMail;
                                            }
                                        }
                                        else
                                        {
                                            stru.REMOTE_ISNOLINK = false;
                                        }
                                    }
                                }
                                // The tree text is reset to the description on every poll, which
                                // also removes any text written into the node elsewhere.
                                if (stru.treeNode.Text != stru.Descri)
                                {
                                    stru.treeNode.Text = stru.Descri;
                                }
                                // The instrument is checked for stale data only after a window has
                                // passed, the larger of PC_VER and ICONA_SDCARD_CONN times its
                                // refresh interval, in seconds. For example, if that maximum is
                                // 300 and the last check was 310 s ago, the check runs now; at 290
                                // s it does not.
                                if (now.Subtract(stru.LastPolling).TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * stru.IntervalRefresh))
                                {
                                    // The instrument is in PC error when no row newer than the
                                    // timestamp stored at the previous check arrived during the
                                    // whole window.
                                    stru.InErrPC = (stru.LastReg >= lastreg);
                                    if (stru.InErrPC)
                                    {
                                        // Clearing the nodes and the measure table makes the first
                                        // good poll afterwards rebuild the measures as new ones
                                        // and re-attach alarm nodes through their re-attach paths.
                                        stru.treeNode.Nodes.Clear();
                                        stru.Misure.Clear();
                                        _pnlTPC.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
                                        if (_bSinottico_abilitato && _pnlSinottico != null)
                                        {
                                            _pnlSinottico.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
                                        }
                                    }
                                    // Restarts the window whether or not an error was set, so the
                                    // next check again covers a full window.
                                    stru.LastPolling = now;
                                    stru.LastReg = lastreg;
                                }
                                else
                                {
                                    // Inside the window, a changed timestamp means fresh data. It
                                    // clears a PC error at once, without waiting for the window to
                                    // end.
                                    if (stru.LastReg != lastreg)
                                    {
                                        if (stru.InErrPC)
                                        {
                                            _pnlTPC.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
                                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                            {
                                                _pnlSinottico.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
                                            }
                                        }
                                        stru.InErrPC = false;
                                        stru.LastPolling = now;
                                        stru.LastReg = lastreg;
                                        int nr = -1;
                                        // Only the open monitoring panel of this same instrument
                                        // receives the tables; FindPanel reports the panel's index
                                        // in pnlWork.Controls through nr.
                                        if (_currStrument != string.Empty && FindPanel(_PNLMON, out nr) && _currStrument == idDispositivo.ToString())
                                        {
                                            ((pnlStrumento)pnlWork.Controls[nr]).Misure = stru.Misure;
                                            ((pnlStrumento)pnlWork.Controls[nr]).Allarmi = stru.Allarmi;
                                        }
                                        // Panels get new values only when the timestamp moved, so
                                        // a poll that repeats old data does not redraw them.
                                        if (_pnlTPC != null && _sincronizzaAlbero)
                                        {
                                            _pnlTPC.Misure(idDispositivo.ToString(), stru.Misure);
                                        }
                                        // The synoptic panel shows measures only in mode 1; its
                                        // state is updated in every mode.
                                        if (_bSinottico_abilitato && _iSinottico_Modalita == 1 &&
                                            _pnlSinottico != null && _sincronizzaAlbero)
                                        {
                                            _pnlSinottico.Misure(idDispositivo.ToString(), stru.Misure);
                                        }
                                    }
                                }
                                // A PC error overrides any alarm icon for the node.
                                RefreshIconeAlbero(stru.treeNode, stru.InErrPC ? 1 : IconNr, true, true, false, true);
                                // Strumento is written back to the table after every change
                                // because it may be a value type, in which case stru is a copy.
                                _strumenti[idDispositivo] = stru;
                            }
                            // Begins the next device: its record is taken from the table, or the
                            // table is reloaded once when the id is unknown.
                            idDispositivo = new Guid(dr["IDDISPOSITIVO"].ToString());
                            if (_strumenti.Contains(idDispositivo))
                            {
                                isStrument = true;
                                stru = (Strumento)_strumenti[idDispositivo];
                            }
                            else
                            {
                                isStrument = false;
                                // A device new to the database is picked up here without a
                                // restart. If it is still missing after the reload, isStrument
                                // stays false and its rows are ignored.
                                AggiornaStrumentiRemoti();
                                if (_strumenti.Contains(idDispositivo))
                                {
                                    isStrument = true;
                                    stru = (Strumento)_strumenti[idDispositivo];
                                }
                            }
                            // The per-device lists, icon and lastreg are reset so the alarms and
                            // timestamps of one device are never used for another.
                            arrAlarms.Clear();
                            idVarsStrumento.Clear();
                            idAlarmsStrumento.Clear();
                            IconNr = 0;
                            lastreg = stru.LastReg;
                        }
                        // The id comparison also requires IDDISPOSITIVO to be typed as Guid, since
                        // the unboxing cast throws otherwise. A measure is created only when it is
                        // unknown and the instrument is not in PC error. In PC error an unknown
                        // measure is skipped altogether, because the else branch checks the error
                        // flag again.
                        if (isStrument && dr["VALORE"] != System.DBNull.Value &&
                            !((Guid)dr["IDDISPOSITIVO"] != idDispositivo))
                        {
                            // QUI: MISURE / Measurements
                            if ((!stru.Misure.Contains(dr["ID"])) && !stru.InErrPC)
                            {
                                misu = new Misura();
                                misu.idVar = (Guid)dr["ID"];
                                
                                misu.Nome = dr["NOME"].ToString();
                                // Flag columns count as true only for the exact string "S"; any
                                // other value, including null, gives false.
                                misu.Principale = (dr["PRINCIPALE"].ToString().CompareTo("S") == 0);
                                misu.Visualizza = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
                                misu.Salva = (dr["SALVA"].ToString().CompareTo("S") == 0);
                                if (dr["VALORE"] != System.DBNull.Value)
                                {
                                    misu.Valore = (double)dr["VALORE"];
                                }
                                misu.UdM = dr["UDM"].ToString();
                                // Missing order, display number and decimals default to 1, 0 and
                                // 0. The unboxing casts require Int16 columns.
                                misu.nrOrder = dr["ORDINE_VIS"] == System.DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"];
                                misu.nrDisplay = dr["DISPLAYNR"] == System.DBNull.Value ? (short)0 : (short)dr["DISPLAYNR"];
                                misu.Decimali = dr["DECIMALI"] == System.DBNull.Value ? (short)0 : (short)dr["DECIMALI"];
                                // Only main measures get a child node in the tree, with text such
                                // as "Nome = 3.2 bar"; the others live only in the Misure table.
                                if (misu.Principale)
                                {
                                    misu.treeNode = stru.treeNode.Nodes.Add(misu.idVar.ToString(), misu.Nome);
                                    misu.treeNode.Text = misu.Nome + " = " + misu.Valore.ToString() + " " + misu.UdM;
                                }
                                // On the first read every measure is new, so the panel is told
                                // only about measures that appear later.
                                if (!_firstTimeRead)
                                {
                                    if (_pnlTPC.NoneMeasure(stru.idDispositivo))
                                    {
                                        modified_TPC = true;
                                    }
                                    if (_bSinottico_abilitato)
                                    {
                                        _pnlSinottico.NoneMeasure(stru.idDispositivo);
                                    }
                                }
                                // The measure id is the key, so each variable is created once and
                                // then only updated in the else branch.
                                stru.Misure.Add(misu.idVar, misu);
                            }
                            else
                            {
                                if (!stru.InErrPC)
                                {
                                    misu = (Misura)stru.Misure[dr["ID"]];
                                    misu.Valore = (double)dr["VALORE"];
                                    if (misu.Principale)
                                    {
                                        misu.treeNode.Text = misu.Nome + " = " + misu.Valore.ToString() + " " + misu.UdM;
                                    }
                                    stru.Misure[dr["ID"]] = misu;
                                }
                            }
                            // DATA cannot be null here, since such rows were skipped at the loop
                            // start; this value becomes lastreg for the staleness check.
                            lastreg = (dr["DATA"] == System.DBNull.Value ? System.DateTime.Now : System.Convert.ToDateTime(dr["DATA"]));
                            // QUI: ALLARMI / Alarms

                            if (dr["STATO"].ToString() == "22")
                            {
                                //allarme massimo
                                Allarme ab;
                                // STATO "22" is a maximum alarm. The row's measure id plus "-22"
                                // is both the Allarmi key and the tree node key, so one measure
                                // can hold at most one alarm of each kind.
                                if (!stru.Allarmi.Contains(dr["ID"].ToString() + "-22"))
                                {
                                    //controllo se è contenuta la variabile relativa al min allarme e la rimuovo
                                    if (stru.treeNode.Nodes.Exists(dr["ID"].ToString() + "-21"))
                                    {
                                        // A measure cannot be in minimum and maximum alarm at
                                        // once: switching to maximum drops the minimum node and
                                        // entry, and its timer starts again.
                                        stru.treeNode.Nodes[dr["ID"].ToString() + "-21"].Remove();
                                    }
                                    if (stru.Allarmi[dr["ID"].ToString() + "-21"] != null)
                                    {
                                        stru.Allarmi.Remove(dr["ID"].ToString() + "-21");
                                    }
                                    // A new alarm starts its timer at this poll. Since the mail
                                    // check is only in the else branch, even a zero delay gives
                                    // the first mail no earlier than the next poll.
                                    ab = new Allarme();
                                    ab.idVar = (Guid)dr["IDVAR"];
                                    ab.Nome = resourceMan.getString("AllarmeMassima", "Allarme massima") + " " + dr["NOME"]?.ToString();
                                    ab.DescriUtente = string.Empty;
                                    ab.Salva = false;
                                    ab.Visualizza = true;
                                    ab.treeNode = stru.treeNode.Nodes.Add(dr["ID"].ToString() + "-22", ab.Nome);
                                    ab.treeNode.Override.NodeAppearance.ForeColor = Color.Red;
                                    ab.Timer_CountDown = new System.TimeSpan(0, 0, 0, 0);
                                    // Prealarm_Time keeps the delay read when the alarm was
                                    // created. It is used only for the panel state, while
                                    // visibility and mail use the delay of the current row.
                                    ab.Prealarm_Time = dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0;
                                    ab.TimeAlarm = System.DateTime.Now;
                                    ab.SendMail = false;
                                    stru.Allarmi.Add(dr["ID"].ToString() + "-22", ab);
                                }
                                else
                                {
                                    ab = (Allarme)stru.Allarmi[dr["ID"].ToString() + "-22"];
                                    // The node can be missing or detached after a PC error cleared
                                    // the instrument's nodes, so it is rebuilt or re-added while
                                    // the original TimeAlarm is kept.
                                    if (ab.treeNode == null)
                                    {
                                        ab.treeNode = stru.treeNode.Nodes.Add(dr["ID"].ToString() + "-22", ab.Nome);
                                        ab.treeNode.Override.NodeAppearance.ForeColor = Color.Red;
                                    }
                                    else
                                    {
                                        if (!stru.treeNode.Nodes.Contains(ab.treeNode))
                                        {
                                            stru.treeNode.Nodes.Add(ab.treeNode);
                                        }
                                    }
                                    // Elapsed time since the alarm first appeared, recomputed from
                                    // TimeAlarm on every poll.
                                    ab.Timer_CountDown = DateTime.Now.Subtract(ab.TimeAlarm);

                                    // Queues the mail once per alarm. For example, with
                                    // RITARDO_ALLARME 15 and an alarm first seen at 10:00, a poll
                                    // at 10:16 gives 16 min, so the alarm is queued and SendMail
                                    // blocks later polls.
                                    if (ab.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0) &&
                                        !ab.SendMail)
                                    {
                                        idAlarmsStrumento.Add(dr["ID"].ToString() + "-22");
                                        arrAlarms.Add("22");
                                        //aggiunto la variabile in allarme x inserirlo nel campo descrizione di eventi 
                                        idVarsStrumento.Add(dr["ID"].ToString());
                                        ab.SendMail = true;
                                    }

                                    stru.Allarmi[dr["ID"].ToString() + "-22"] = ab;
                                }
                                // Text such as "Allarme massima Livello - 16 min"; the minutes are
                                // truncated toward zero by the int cast.
                                ab.treeNode.Text = ab.Nome + " - " + ((int)ab.Timer_CountDown.TotalMinutes).ToString() + " min";
                                // The node stays hidden while the delay runs, so users see only
                                // expired alarms. With a null delay it is visible at once.
                                ab.treeNode.Visible = (ab.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0));
                                
                                if (ab.treeNode.Visible)
                                {
                                    IconNr = 4;
                                }
                                // Writes the elapsed minutes back into the polled row, which
                                // changes the DataView passed in by the caller.
                                dr["TIMER"] = ab.Timer_CountDown.TotalMinutes;

                            }
                            else
                            {
                                // STATO "21" is a minimum alarm, handled like the maximum but with
                                // opposite removal, keys ending in "-21", DeepSkyBlue nodes and
                                // icon 3.
                                if (dr["STATO"].ToString() == "21")
                                {
                                    //allarme minimo
                                    Allarme ab;
                                    // Switching from maximum to minimum removes the maximum node
                                    // and entry, so the delay is counted again from this poll.
                                    if (!stru.Allarmi.Contains(dr["ID"].ToString() + "-21"))
                                    {
                                        //controllo se è contenuta la variabile relativa al max allarme e la rimuovo
                                        if (stru.treeNode.Nodes.Exists(dr["ID"].ToString() + "-22"))
                                        {
                                            stru.treeNode.Nodes[dr["ID"].ToString() + "-22"].Remove();
                                        }
                                        if (stru.Allarmi[dr["ID"].ToString() + "-22"] != null)
                                        {
                                            stru.Allarmi.Remove(dr["ID"].ToString() + "-22");
                                        }
                                        ab = new Allarme();
                                        ab.idVar = (Guid)dr["IDVAR"];
                                        ab.Nome = resourceMan.getString("AllarmeMinima", "Allarme minima") + " " + dr["NOME"]?.ToString();
                                        ab.DescriUtente = String.Empty;
                                        ab.Salva = false;
                                        ab.Visualizza = true;
                                        ab.treeNode = stru.treeNode.Nodes.Add(dr["ID"].ToString() + "-21", ab.Nome);
                                        ab.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;
                                        ab.Timer_CountDown = new System.TimeSpan(0, 0, 0, 0);
                                        ab.Prealarm_Time = dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0;
                                        ab.TimeAlarm = System.DateTime.Now;
                                        ab.SendMail = false;
                                        stru.Allarmi.Add(dr["ID"].ToString() + "-21", ab);
                                    }
                                    else
                                    {
                                        ab = (Allarme)stru.Allarmi[dr["ID"].ToString() + "-21"];
                                        // Rebuilds or re-attaches the node after the instrument's
                                        // children were cleared, while keeping TimeAlarm.
                                        if (ab.treeNode == null)
                                        {
                                            ab.treeNode = stru.treeNode.Nodes.Add(dr["ID"].ToString() + "-21", ab.Nome);
                                            ab.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;
                                        }
                                        else
                                        {
                                            if (!stru.treeNode.Nodes.Contains(ab.treeNode))
                                            {
                                                stru.treeNode.Nodes.Add(ab.treeNode);
                                            }
                                        }

                                        ab.Timer_CountDown = DateTime.Now.Subtract(ab.TimeAlarm);
                                        // Same once-only mail check as for the maximum: it needs
                                        // the elapsed minutes to reach the row's delay (0 when
                                        // null) and SendMail not yet set.
                                        if (ab.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0) &&
                                            !ab.SendMail)
                                        {
                                            idAlarmsStrumento.Add(dr["ID"].ToString() + "-21");
                                            arrAlarms.Add("21");
                                            //aggiunto la variabile in allarme x inserirlo nel campo descrizione di eventi 
                                            idVarsStrumento.Add(dr["ID"].ToString());
                                            ab.SendMail = true;
                                        }
                                        stru.Allarmi[dr["ID"].ToString() + "-21"] = ab;
                                    }
                                    ab.treeNode.Text = ab.Nome + " - " + ((int)ab.Timer_CountDown.TotalMinutes).ToString() + " min";
                                    ab.treeNode.Visible = (ab.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != System.DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0));
                                    // Icon 3 is set only while the node is visible, that is after
                                    // the delay has passed.
                                    if (ab.treeNode.Visible)
                                    {
                                        IconNr = 3;
                                    }
                                    dr["TIMER"] = ab.Timer_CountDown.TotalMinutes;
                                }
                                else
                                {
                                    // Any other STATO means the measure is back in range: both
                                    // alarm kinds, their nodes and their timers are dropped. A
                                    // returning alarm therefore starts its delay from zero.
                                    if (stru.treeNode.Nodes.Exists(dr["ID"].ToString() + "-22"))
                                    {
                                        stru.treeNode.Nodes[dr["ID"].ToString() + "-22"].Remove();
                                    }
                                    if (stru.Allarmi[dr["ID"].ToString() + "-22"] != null)
                                    {
                                        stru.Allarmi.Remove(dr["ID"].ToString() + "-22");
                                    }
                                    if (stru.treeNode.Nodes.Exists(dr["ID"].ToString() + "-21"))
                                    {
                                        stru.treeNode.Nodes[dr["ID"].ToString() + "-21"].Remove();
                                    }
                                    if (stru.Allarmi[dr["ID"].ToString() + "-21"] != null)
                                    {
                                        stru.Allarmi.Remove(dr["ID"].ToString() + "-21");
                                    }
                                    // Clears the row's timer column so the grid shows no countdown
                                    // for a measure out of alarm.
                                    dr["TIMER"] = System.DBNull.Value;
                                }
                            }
                            // Works out the panel state after every accepted row, so the state
                            // shown reflects the alarms seen so far in this poll.
                            if (_pnlTPC != null && _sincronizzaAlbero && !stru.InErrPC)
                            {
                                COSTANTI.StatoStrumento St;
                                // No alarm gives Abilitato. Any alarm past its stored delay gives
                                // Allarme. Alarms that are all still within their delay give
                                // PreAllarme.
                                if (stru.Allarmi.Count == 0)
                                {
                                    St = COSTANTI.StatoStrumento.Abilitato;
                                }
                                else
                                {
                                    bool InAllarme = false;
                                    IDictionaryEnumerator IEnu = stru.Allarmi.GetEnumerator();
                                    // The loop stops at the first alarm past its delay.
                                    while (IEnu.MoveNext() && !InAllarme)
                                    {
                                        Allarme ab = (Allarme)IEnu.Value;
                                        InAllarme = ab.Timer_CountDown.TotalMinutes >= ab.Prealarm_Time;
                                    }
                                    St = InAllarme ? COSTANTI.StatoStrumento.Allarme : COSTANTI.StatoStrumento.PreAllarme;
                                }
                                // The alarm flag and the state are sent separately; the flag is
                                // true only for Allarme, not for PreAllarme.
                                _pnlTPC.Allarme(idDispositivo.ToString(), St == COSTANTI.StatoStrumento.Allarme);
                                _pnlTPC.Stato(idDispositivo.ToString(), St);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(idDispositivo.ToString(), St);
                                }
                            }
                            _strumenti[idDispositivo] = stru;
                        }
                    }
                } // end foreach:
                // Finalises the last device, which the in-loop finalisation never reaches because
                // no further id change follows it. The steps match those run on each device change
                // above.
                if (idDispositivo != Guid.Empty && isStrument)
                {
                    // Mail and event handling for alarms queued during the last device's rows,
                    // with the same rollback of SendMail on failure.
                    if (arrAlarms.Count > 0)
                    {
                        string err = String.Empty;
                        if (STR_OnSendMail(stru.idDispositivo, arrAlarms, idVarsStrumento, out err))
                        {
                            stru.REMOTE_ALARM_SendMail = stru.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, stru.treeNode.Parent.Parent.Parent.Key, stru.Porta, stru.idModulo, stru.idDispositivo, stru.Indirizzo, err, "A", System.DateTime.Now, true);
                        }
                        else
                        {
                            for (int u = 0; u < idAlarmsStrumento.Count; u++)
                            {
                                Allarme wAllAste = (Allarme)stru.Allarmi[idAlarmsStrumento[u].ToString()];
                                wAllAste.SendMail = false;
                                stru.Allarmi[idAlarmsStrumento[u].ToString()] = wAllAste;
                            }
                        }
                    }
                    else
                    {
                        // Monitoring start and end for the last device use the same site sets, so
                        // a site seen earlier in this poll is not added twice.
                        if (!stru.InMonitoraggio)
                        {
                            stru.InMonitoraggio = true;
                            if (!MonitoraggioInizio.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey) &&
                                !MonitoraggioTermino.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey) &&
                                !_firstTimeRead)
                            {
                                MonitoraggioInizio.Add(stru.treeNode.Parent.Parent.Parent.DataKey, 1);
                            }
                            _strumenti[idDispositivo] = stru;
                        }
                        else
                        {
                            if (!MonitoraggioTermino.ContainsKey(stru.treeNode.Parent.Parent.Parent.DataKey))
                            {
                                MonitoraggioTermino.Add(stru.treeNode.Parent.Parent.Parent.DataKey, 1);
                                MonitoraggioInizio.Remove(stru.treeNode.Parent.Parent.Parent.DataKey);
                            }
                        }
                        //memorizzo anche se è in fault PC, invierà la mail quando ritornerà
                        if (stru.Allarmi.Count == 0)
                        {
                            // No-link mail for the last device, sent only after an alarm or
                            // no-link mail and once no alarm entries remain.
                            if (stru.REMOTE_NOLINK_SendMail || stru.REMOTE_ALARM_SendMail)
                            {
                                // se ho inviato mail di nolink o mail di allarme: invio mail di NO LINK
                                string err2 = string.Empty;
                                ArrayList idAlarms = new ArrayList();
                                if (STR_OnSendMail(stru.idDispositivo, idAlarms, idVarsStrumento, out err2))
                                {
                                    stru.REMOTE_NOLINK_SendMail = !
                                        DBLibrary.Dati.dtDispositivo.AddEventi(((WTConnection)_conn).connectionString, stru.treeNode.Parent.Parent.Parent.Key,
                                        stru.Porta, stru.idModulo, stru.idDispositivo,
                                        stru.Indirizzo, String.Empty, "10", DateTime.Now, true);
                                    stru.REMOTE_ISNOLINK = stru.REMOTE_ALARM_SendMail = stru.REMOTE_NOLINK_SendMail;
                                }
                            }
                            else
                            {
                                stru.REMOTE_ISNOLINK = false;
                            }
                        }
                    }
                    if (stru.treeNode.Text != stru.Descri)
                    {
                        stru.treeNode.Text = stru.Descri;
                    }
                    // Staleness check for the last device, using the same window and rule as in
                    // the loop.
                    if (now.Subtract(stru.LastPolling).TotalSeconds > Utilities.Utilities.Max(PC_VER, ICONA_SDCARD_CONN * stru.IntervalRefresh))
                    {
                        stru.InErrPC = (stru.LastReg >= lastreg);
                        if (stru.InErrPC)
                        {
                            stru.treeNode.Nodes.Clear();
                            stru.Misure.Clear();
                            _pnlTPC.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
                            if (_bSinottico_abilitato && _pnlSinottico != null)
                            {
                                _pnlSinottico.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
                            }                            
                        }
                        stru.LastPolling = now;
                        stru.LastReg = lastreg;
                    }
                    else
                    {
                        // A changed timestamp inside the window clears PC error and pushes the
                        // measures to the panels.
                        if (stru.LastReg != lastreg)
                        {
                            if (stru.InErrPC)
                            {
                                _pnlTPC.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.Stato(stru.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
                                }
                            }
                            stru.InErrPC = false;
                            stru.LastPolling = now;
                            stru.LastReg = lastreg;
                            int nr = -1;
                            if (_currStrument != string.Empty && FindPanel(_PNLMON, out nr) && _currStrument == idDispositivo.ToString())
                            {
                                ((pnlStrumento)pnlWork.Controls[nr]).Misure = stru.Misure;
                                ((pnlStrumento)pnlWork.Controls[nr]).Allarmi = stru.Allarmi;
                            }
                            if (_pnlTPC != null && _sincronizzaAlbero)
                            {
                                _pnlTPC.Misure(idDispositivo.ToString(), stru.Misure);
                            }
                            if (_bSinottico_abilitato && _iSinottico_Modalita == 1 &&
                                _pnlSinottico != null && _sincronizzaAlbero)
                            {
                                _pnlSinottico.Misure(idDispositivo.ToString(), stru.Misure);
                            }
                        }
                    }
                    // Icon 1 for PC error, otherwise the last visible alarm icon of this device.
                    RefreshIconeAlbero(stru.treeNode, stru.InErrPC ? 1 : IconNr, true, true, false, true);
                    _strumenti[idDispositivo] = stru;
                }
                // Mails are sent only after all devices are seen, because a later instrument of
                // the same site can still remove the site from the start set.
                if (MonitoraggioInizio.Count > 0)
                {
                    IDictionaryEnumerator name = MonitoraggioInizio.GetEnumerator();
                    while (name.MoveNext())
                    {
                        // The site key is converted back to a Guid, so a DataKey that is not a
                        // Guid string throws and the catch reports it.
                        Monitoraggio_mail(new Guid(name.Key.ToString()), true);
                    }
                }
                // The TPC panel is rebuilt once per poll, and only if it reported a newly added
                // measure.
                if (modified_TPC)
                {
                    AggiornaTPC();
                }

            }
            catch (Exception e)
            {
                // Errors go only to the message output; the method does not rethrow. The second
                // message adds _iNrCtrl, and the third adds source, stack trace and inner
                // exception.
                STR_OnShowMessage("PollingMisure: " + e.Message, false);
                STR_OnShowMessage("PollingMisure: nr ctrl " + _iNrCtrl.ToString(), false);
                STR_OnShowMessage("PollingMisure: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException?.ToString(), false);
            }
        }
        /// <summary>
        /// Applies input-state rows to each device's Stati_in table and pushes it to the open
        /// monitoring panel and the TPC panel. Unlike PollingMisure it has no exception handling,
        /// so a malformed id or an unexpected column type propagates to the caller.
        /// </summary>
        private void PollingStatoInput(DataView dvPoll)
        {
            // Rows must be grouped by device, as in PollingMisure; the table is finalised when the
            // id changes and once more after the loop.
            Strumento stru = new Strumento();
            bool isStrument = false;
            Guid idDispositivo = Guid.Empty;
            foreach (DataRowView dr in dvPoll)
            {
                // No DATA check here: every row takes part in the device grouping.
                if (idDispositivo != new Guid(dr["IDDISPOSITIVO"].ToString()))
                {
                    // Nothing is pushed for an instrument in PC error. Its states are then also
                    // left unchanged, since the row handling below skips it.
                    if (idDispositivo != Guid.Empty && isStrument && !stru.InErrPC)
                    {
                        if (stru.treeNode.Text != stru.Descri)
                        {
                            stru.treeNode.Text = stru.Descri;
                        }
                        int nr = -1;
                        // Only the monitoring panel showing this same instrument receives the
                        // input states.
                        if (_currStrument != string.Empty && FindPanel(_PNLMON, out nr) && _currStrument == idDispositivo.ToString())
                        {
                            ((pnlStrumento)pnlWork.Controls[nr]).Stato_in = stru.Stati_in;
                        }
                        if (_pnlTPC != null && _sincronizzaAlbero)
                        {
                            // "I" is passed with the input-state table; the same call shape sits
                            // in the final block.
                            _pnlTPC.Stati(idDispositivo.ToString(), stru.Stati_in, "I");
                        }
                    }
                    // Unknown devices cause one reload of the instrument table; devices still
                    // missing afterwards are ignored.
                    idDispositivo = new Guid(dr["IDDISPOSITIVO"].ToString());
                    if (_strumenti.Contains(idDispositivo))
                    {
                        isStrument = true;
                        stru = (Strumento)_strumenti[idDispositivo];
                    }
                    else
                    {
                        isStrument = false;
                        AggiornaStrumentiRemoti();
                        if (_strumenti.Contains(idDispositivo))
                        {
                            isStrument = true;
                            stru = (Strumento)_strumenti[idDispositivo];
                        }
                    }
                }
                // Rows with null VALORE are ignored, so a state is created only once a value is
                // present.
                if (isStrument && !stru.InErrPC && dr["VALORE"] != System.DBNull.Value &&
                    !((Guid)dr["IDDISPOSITIVO"] != idDispositivo))
                {
                    Stato stato_in;
                    // The input-state id is the key in Stati_in, so each input is built once and
                    // afterwards only its value is updated.
                    if (!stru.Stati_in.Contains(dr["ID"]))
                    {
                        stato_in = new Stato();
                        stato_in.idVar = (Guid)dr["ID"];
                        stato_in.Nome = dr["NOME"].ToString();

                        stato_in.DescriUtente = (dr["DESCRIUTENTE"].ToString());
                        // Shown only if VISUALIZZA is "S" and the variable either comes from the
                        // instrument (FROMSTRUM "S") or is marked neither from nor to it (both
                        // "N"). For example, FROMSTRUM "N" with TOSTRUM "S" hides it.
                        stato_in.Visualizza = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0) &&
                            ((dr["FROMSTRUM"].ToString().CompareTo("S") == 0) ||
                            ((dr["FROMSTRUM"].ToString().CompareTo("N") == 0) && (dr["TOSTRUM"].ToString().CompareTo("N") == 0)));
                        stato_in.Salva = (dr["SALVA"].ToString().CompareTo("S") == 0);
                        stato_in.Impostazione = false;
                        // A state is on only when VALORE is exactly -1; any other number,
                        // including 1, gives false. The cast needs a double column.
                        stato_in.Valore = ((double)dr["VALORE"] == -1);
                        stato_in.nrOrder = dr["ORDINE_VIS"] == System.DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"];
                        stato_in.Principale = (dr["PRINCIPALE"].ToString().CompareTo("S") == 0);
                        // Icon numbers default to -1 when the column is null; the casts need Int16
                        // columns.
                        if (dr["ICONANR"] != System.DBNull.Value)
                        {
                            stato_in.nrIcona = (short)dr["ICONANR"];
                        }
                        else
                        {
                            stato_in.nrIcona = -1;
                        }
                        if (dr["ICONATPCNR"] != System.DBNull.Value)
                        {
                            stato_in.nrIconaTPC = (short)dr["ICONATPCNR"];
                        }
                        else
                        {
                            stato_in.nrIconaTPC = -1;
                        }
                        if (dr["ICONAPR"] != System.DBNull.Value)
                        {
                            stato_in.prIcona = (short)dr["ICONAPR"];
                        }
                        else
                        {
                            stato_in.prIcona = -1;
                        }
                        stru.Stati_in.Add(stato_in.idVar, stato_in);
                    }
                    else
                    {
                        // An existing state gets only its value refreshed. Names, flags and icons
                        // stay as read when the state was first created.
                        stato_in = (Stato)stru.Stati_in[dr["ID"]];
                        stato_in.Valore = ((double)dr["VALORE"] == -1);
                        stru.Stati_in[dr["ID"]] = stato_in;
                    }
                    // The record is written back after each row, because stru may be a copy of the
                    // table entry.
                    _strumenti[idDispositivo] = stru;
                }
            }
            // Finalises the last device, which gets no id change inside the loop.
            if (idDispositivo != Guid.Empty && isStrument && !stru.InErrPC)
            {
                if (stru.treeNode.Text != stru.Descri)
                {
                    stru.treeNode.Text = stru.Descri;
                }
                int nr = -1;
                if (_currStrument != string.Empty && FindPanel(_PNLMON, out nr) && _currStrument == idDispositivo.ToString())
                {
                    ((pnlStrumento)pnlWork.Controls[nr]).Stato_in = stru.Stati_in;
                }
                if (_pnlTPC != null && _sincronizzaAlbero)
                {
                    _pnlTPC.Stati(idDispositivo.ToString(), stru.Stati_in, "I");
                }
            }
        }
        #endregion
    }
}
