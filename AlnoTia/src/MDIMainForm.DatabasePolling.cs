/*
 * Reacts to database polling events for the station: alarm rows are grouped by device and turned
 * into alarm tree nodes, timed countdowns, e-mail notices and panel states, while other read types
 * are handed to the tree-update routine or to the panel and map synchronisers. DB_OnPolling is the
 * dispatcher; the instrument tree is shared with other work and is claimed and released by tag
 * ("POLL") around each update. GestioneDB_Polling starts or stops the database poll, clears or
 * resets remote instruments to match, and registers this node as a client. Remote commands are
 * fetched from the web service, grouped by request, run, logged and removed. PollingERRPC flags
 * remote nodes whose every monitored instrument is in error.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Management;
using System.Management.Instrumentation;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win;
using Infragistics.Win.Misc;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;
using System.Drawing.Drawing2D;
using BLLibrary;
using AlnoTia.XML;
using AlnoTia.Dati;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Rows must arrive grouped by IDDISPOSITIVO: the loop gathers one device's alarm changes
		/// and flushes them (mail, tree icons, panels, write-back to _strumenti) only when the
		/// device id changes, and once more after the loop for the last device.
		/// </summary>
		private void PollingAllarmi(System.Data.DataView dvPoll)
		{
			try
			{
				// Highest display priority seen for the current device; it becomes 2 when any
				// alarm has passed its pre-alarm delay and is passed to RefreshIconeAlbero.
				int nrOrder = 0;
				Strumento strum = new Strumento();
				bool existStrum = false;
				Guid dispID = Guid.Empty;
				// Variable ids to mail for the current device, kept in step with lstAllarmeMail,
				// which holds the matching alarm keys so their SendMail flags can be rolled back
				// if sending fails.
				System.Collections.ArrayList lstVarMail = new System.Collections.ArrayList();
                System.Collections.ArrayList lstAllarmeMail = new System.Collections.ArrayList();

                foreach (DataRowView drv in dvPoll)
				{
					// A new device id closes the previous group; the flush below is skipped on the
					// first row (dispID still empty), for unknown devices and for devices in PC
					// error.
					if (dispID != new System.Guid(drv["IDDISPOSITIVO"].ToString()))
					{
						// Same flush as the one after the loop; a change to either block has to be
						// made to both.
						if (dispID != Guid.Empty && existStrum && !strum.InErrPC)
						{
							if (lstVarMail.Count > 0)
							{
								string sMessage = string.Empty;
								if (STR_OnSendMail(strum.idDispositivo, lstVarMail, null, out sMessage))
								{
									// Because || short-circuits, the alarm event is written with
									// AddEventi only while REMOTE_ALARM_SendMail is still false;
									// once true it stays true.
									strum.REMOTE_ALARM_SendMail = strum.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(this._conn.connectionString, strum.treeNode.Parent.Parent.Parent.Key, strum.Porta,strum.idModulo, strum.idDispositivo, strum.Indirizzo, sMessage, "A", System.DateTime.Now, true);
								}
								else
								{
									//Errore nell'invio della mail => non è stato possibile
									//determinare se devo inviare o meno la mail alla prossima
									//esecuzione
									for (int idx = 0; idx < lstAllarmeMail.Count; idx++)
									{
                                        // Sending failed, so SendMail is cleared on the alarms
                                        // queued in this pass; they meet the mail condition again
                                        // on the next poll and are retried.
                                        Allarme All = (Allarme)strum.Allarmi[lstAllarmeMail[idx].ToString()];
                                        All.SendMail = false;
										strum.Allarmi[lstAllarmeMail[idx].ToString()] = All;
									}
								}
							}

							// 10/09/2014: inserire gestioni icone allarme
							RefreshIconeAlbero(strum.treeNode, nrOrder, true, true, true, true);

							if (strum.treeNode.Text != strum.Descri)
							{
								strum.treeNode.Text = strum.Descri;
							}

							int iPnlMon = -1;
							// The monitor panel is refreshed only when it is open and shows the
							// device just flushed.
							if (_currStrument != string.Empty  && FindPanel(_PNLMON, out iPnlMon) && _currStrument == dispID.ToString())
							{
								((pnl.pnlStrumento)this.pnlWork.Controls[iPnlMon]).Allarmi = strum.Allarmi;
							}

							if (_pnlTPC != null)
							{
								// State rule: no alarms gives Abilitato; any alarm whose elapsed
								// minutes reach its Prealarm_Time gives Allarme; otherwise
								// Preallarme. Example: countdowns of 2 and 7 minutes with a
								// 5-minute delay each give Allarme, and the scan stops at the
								// second one.
								AlnoTia.Dati.COSTANTI.StatoStrumento stato = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
                                if (strum.Allarmi.Count == 0)
                                {
                                    stato = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
                                }
                                else
                                {
                                    bool allarme = false;
                                    System.Collections.IDictionaryEnumerator idAll = strum.Allarmi.GetEnumerator();
                                    while (idAll.MoveNext() && !allarme)
                                    {
                                        Allarme Al = (Allarme)idAll.Value;
                                        allarme = Al.Timer_CountDown.TotalMinutes >= Al.Prealarm_Time;
                                    }
                                    stato = allarme ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
                                }

                                _pnlTPC.Allarme(dispID.ToString(), stato == AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme);

                                if (strum.IsStrumentoIO)
                                {
                                    _pnlTPC.Stati(dispID.ToString(), strum.Allarmi, "A");
                                }
                                _pnlTPC.Stato(dispID.ToString(), stato);
                                if (this._bSinottico_abilitato && this._pnlSinottico != null)
                                {
                                    this._pnlSinottico.Stato(dispID.ToString(), stato);
                                }
							}

							// Stores the updated instrument back under its key so the next poll
							// starts from this state.
							_strumenti[dispID] = strum;
						}
						dispID = new System.Guid(drv["IDDISPOSITIVO"].ToString());
						
						// An unknown device triggers one refresh of the remote instrument list and
						// a second lookup; if it is still unknown, existStrum stays false and
						// every row of that device is skipped.
						if (_strumenti.Contains(dispID))
						{
							existStrum = true;
							strum = (Strumento) _strumenti[dispID];
						}
						else
						{
							existStrum = false;
                            AggiornaStrumentiRemoti();
							if (_strumenti.Contains(dispID))
							{
								existStrum = true;
								strum = (Strumento) _strumenti[dispID];
							}
						}

						// Per-device accumulators are reset so nothing leaks into the next
						// device's flush.
						lstVarMail.Clear();
						lstAllarmeMail.Clear();
						nrOrder = 0;
					}

					// Rows are used only for known devices that are not in PC error, have a tree
					// node and carry a non-null VALORE.
					if ( existStrum && !strum.InErrPC && strum.treeNode != null &&  // 10/09/2014
                         drv["VALORE"] != System.DBNull.Value && (System.Guid)drv["IDDISPOSITIVO"] == dispID)
					{
						// Three cases by STATO and presence: a new active ("A") alarm is created,
						// an existing active one has its countdown updated, and an existing one no
						// longer active is removed; a non-active row with no existing alarm is
						// ignored.
						if (drv["STATO"].ToString() == "A" && !strum.Allarmi.Contains(drv["ID"].ToString()))
						{
							// Removes a leftover child node with the same key before adding the
							// fresh one, because nodes are keyed by the row ID.
							if (strum.treeNode.Nodes.Exists(drv["ID"].ToString()))
							{
								strum.treeNode.Nodes[drv["ID"].ToString()].Remove();
							}
                            Allarme All = new Allarme();
							All.idVar = (System.Guid)drv["IDVAR"];
							All.Nome = drv["NOME"].ToString();
							All.DescriUtente = (drv["DESCRIUTENTE"] == System.DBNull.Value) ? drv["NOME"].ToString() : drv["DESCRIUTENTE"].ToString();
							All.Visualizza = drv["VISUALIZZA"].ToString().CompareTo("S") == 0;
							All.Salva = drv["SALVA"].ToString().CompareTo("S") == 0;
							if (drv["ORDINE_VIS"] == DBNull.Value)
							{
								// A missing ORDINE_VIS defaults to order 1.
								All.nrOrder = 1;
							}
							else
							{
								All.nrOrder = short.Parse(drv["ORDINE_VIS"].ToString());
							}
							All.treeNode = strum.treeNode.Nodes.Add(drv["ID"].ToString(), All.Nome);
							All.treeNode.Override.NodeAppearance.ForeColor = System.Drawing.Color.Orange;
							All.TimeAlarm = System.DateTime.Now;
							// A new alarm starts at zero elapsed time, so the check below is true
							// only when Prealarm_Time is 0 or less. Example: a null
							// RITARDO_ALLARME gives 0, so the node shows "Nome - 0 min" at once; a
							// delay of 5 leaves it for a later poll.
							All.Timer_CountDown = new System.TimeSpan(0,0,0,0,0);
							All.Prealarm_Time = drv["RITARDO_ALLARME"] != System.DBNull.Value ? (int)drv["RITARDO_ALLARME"] : 0;
							// A newly seen alarm is never queued for mail here; mail is queued by
							// the next branch on a later poll.
							if (All.Timer_CountDown.TotalMinutes >= All.Prealarm_Time)
							{
								All.treeNode.Text = All.Nome + " - " + ((int) All.Timer_CountDown.TotalMinutes).ToString() + " min";
								All.treeNode.Visible = true;
								nrOrder = 2;
							}

							// Alarms are keyed by the row ID string.
							if (strum.Allarmi.Contains(drv["ID"].ToString()))
							{
								strum.Allarmi.Remove(drv["ID"].ToString());
							}
							strum.Allarmi.Add(drv["ID"].ToString(), All);
						}
						else if (drv["STATO"].ToString() == "A" && strum.Allarmi.Contains(drv["ID"].ToString()))
						{
                            Allarme All = (Allarme)strum.Allarmi[drv["ID"].ToString()];
							// Elapsed time is measured from the moment the alarm was first seen by
							// this station. Example: first seen at 10:00 with a 5-minute delay; at
							// the 10:06 poll, 6 >= 5, so the node becomes visible, nrOrder becomes
							// 2 and, if SendMail was false, the alarm is queued for mail once.
							All.Timer_CountDown = System.DateTime.Now.Subtract(All.TimeAlarm);
							All.treeNode.Text = All.Nome + " - " + ((int)All.Timer_CountDown.TotalMinutes).ToString() + " min";
							// Re-attaches the alarm node if it was detached from the device node,
							// for example after the child nodes were cleared.
							if(!strum.treeNode.Nodes.Contains(All.treeNode))
							{
								strum.treeNode.Nodes.Add(All.treeNode);
							}
							if (All.Timer_CountDown.TotalMinutes >= All.Prealarm_Time)
							{
								All.treeNode.Text = All.Nome + " - " + ((int)All.Timer_CountDown.TotalMinutes).ToString() + " min";
								All.treeNode.Visible = true;
								nrOrder = 2;
								// SendMail set to true stops the same alarm from being mailed on
								// every poll; it is cleared again only when sending fails.
								if (All.SendMail == false)
								{
									All.SendMail = true;
									lstAllarmeMail.Add(drv["ID"]);
									lstVarMail.Add(All.idVar);
								}
							}
                            strum.Allarmi[drv["ID"].ToString()] = All;
						}
						else if (drv["STATO"].ToString() != "A" && strum.Allarmi.Contains(drv["ID"].ToString()))
						{
                            // An alarm that is no longer active loses both its tree node and its
                            // entry, so a later activation starts a new countdown.
                            Allarme All = (Allarme)strum.Allarmi[drv["ID"].ToString()];
							if (strum.treeNode.Nodes.Exists(drv["ID"].ToString()))
							{
								strum.treeNode.Nodes[drv["ID"].ToString()].Remove();
							}
							strum.Allarmi.Remove(drv["ID"].ToString());
						}
					}
				}

				// Final flush for the last device group, which has no following id change to
				// trigger it.
				if (dispID != Guid.Empty && existStrum && !strum.InErrPC)
				{
					if (lstVarMail.Count > 0)
					{
						string sMessage = string.Empty;
						if (STR_OnSendMail(strum.idDispositivo, lstVarMail, null, out sMessage))
						{
                            strum.REMOTE_ALARM_SendMail = strum.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(this._conn.connectionString,strum.treeNode.Parent.Parent.Parent.Key, strum.Porta, strum.idModulo, strum.idDispositivo, strum.Indirizzo, sMessage, "A", System.DateTime.Now, true);
                        }
						else
						{
							//Errore nell'invio della mail => non è stato possibile
							//determinare se devo inviare o meno la mail alla prossima
							//esecuzione
							for (int idx = 0; idx < lstAllarmeMail.Count; idx++)
							{
                                Allarme All = (Allarme)strum.Allarmi[lstAllarmeMail[idx].ToString()];
                                All.SendMail = false;
								strum.Allarmi[lstAllarmeMail[idx].ToString()] = All;
							}
						}
					}

					if (strum.treeNode.Text != strum.Descri)
					{
						strum.treeNode.Text = strum.Descri;
					}

					// 10/09/2014: inserire gestioni icone allarme
					RefreshIconeAlbero(strum.treeNode, nrOrder, true, true, true, true);

					int iPnlMon = -1;
					if (_currStrument != string.Empty && FindPanel(_PNLMON, out iPnlMon) &&  _currStrument == dispID.ToString())
					{
						((pnl.pnlStrumento)this.pnlWork.Controls[iPnlMon]).Allarmi = strum.Allarmi;
					}

					if (_pnlTPC != null)
					{
						AlnoTia.Dati.COSTANTI.StatoStrumento stato = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
                        if (strum.Allarmi.Count == 0)
                        {
                            stato = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
                        }
                        else
                        {
                            bool allarme = false;
                            System.Collections.IDictionaryEnumerator idAll = strum.Allarmi.GetEnumerator();
                            while (idAll.MoveNext() && !allarme)
                            {
                                Allarme Al = (Allarme)idAll.Value;
                                allarme = Al.Timer_CountDown.TotalMinutes >= Al.Prealarm_Time;
                            }
                            stato = allarme ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
                        }

                        _pnlTPC.Allarme(dispID.ToString(), stato == AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme);

                        if (strum.IsStrumentoIO)
                        {
                            _pnlTPC.Stati(dispID.ToString(), strum.Allarmi, "A");
                        }
                        _pnlTPC.Stato(dispID.ToString(), stato);
                        if (this._bSinottico_abilitato && this._pnlSinottico != null)
                        {
                            this._pnlSinottico.Stato(dispID.ToString(), stato);
                        }
                    }
					
					_strumenti[dispID] = strum;
				}
			}
			catch(Exception ex)
			{
                // Errors are only reported to the message area; a failure part-way through leaves
                // earlier devices updated and later ones untouched until the next poll.
                STR_OnShowMessage("PollingAllarmi: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + (ex.InnerException == null ? string.Empty : ex.InnerException.ToString()), false);
                STR_OnShowMessage("PollingAllarmi: nr ctrl " + _iNrCtrl.ToString(), false);
			}
		}
		
		/// <summary>
		/// Dispatches a poll result by read type: data reads go through the shared instrument tree,
		/// remote commands and sync events are handled directly, and connection errors are
		/// reported.
		/// </summary>
		private void DB_OnPolling(BLLibrary.Database.TIPO_LETTURA lett, System.Data.DataView dvPoll)
		{
            bool bLibera = false;
            string what = string.Empty;
			try
			{
				switch (lett)
				{
					case BLLibrary.Database.TIPO_LETTURA.ALLARME:
					case BLLibrary.Database.TIPO_LETTURA.MISURA:
					case BLLibrary.Database.TIPO_LETTURA.PARAMETRI:
					case BLLibrary.Database.TIPO_LETTURA.STATO_INPUT:
					case BLLibrary.Database.TIPO_LETTURA.STATO_OUTPUT:
					case BLLibrary.Database.TIPO_LETTURA.TERMINE:
					case BLLibrary.Database.TIPO_LETTURA.STATO_NOLINK:
					case BLLibrary.Database.TIPO_LETTURA.ERR_PORTA_SERIALE:
					case BLLibrary.Database.TIPO_LETTURA.ERROR_MODE:
					case BLLibrary.Database.TIPO_LETTURA.ERROR_RANGEMODE:
                        // Tries to take the tree for "POLL"; if that fails, the semaphore routine
                        // is tried as a second way to get it.
                        bLibera = LiberaAlberoStrumenti(false, false, "POLL");
                        if (!bLibera)
                        {
                            bLibera = SemaforoAlberoStrumenti(false, "POLL");
                        }

                        // The data and read type are stored for GestioneAlbero only when the tree
                        // is also in the libero state; otherwise GestioneAlbero still runs,
                        // without new polling data being set.
                        if (bLibera && this._statoAlbero == StatoAlbero.libero)
						{
							_dvPolling = dvPoll;
							_lettPolling = lett;
							this._statoAlbero = StatoAlbero.aggiornaPolling;
						}
                        if (bLibera)
                        {
                            what = "POLL";
                            GestioneAlbero(true, "POLL");
                        }
						break;

					case BLLibrary.Database.TIPO_LETTURA.COMANDI:
						PollingComandi(dvPoll);
						break;

					case BLLibrary.Database.TIPO_LETTURA.ERR_DB:
                        STR_OnShowMessage(resourceMan.getString("wt_Network_ERRServer", "ATTENZIONE: sono stati riscontrati errori in sede di accesso al server SQL. Verifica la connessione. "), true);
						break;

					case BLLibrary.Database.TIPO_LETTURA.ERR_END:
                        STR_OnShowMessage(resourceMan.getString("wt_Network_ERREnd", ""), true);
						// A closed connection is shown in both the status area and a modal box
						// before the form is forced to close.
						MessageBox.Show(resourceMan.getString("wt_Network_ERREnd", ""), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
						ForzaChiusura();
						break;

                    case BLLibrary.Database.TIPO_LETTURA.SYNCRHO_TPC:
                        // The schematic map is compared only when it is enabled.
                        PollingSynchroTPC();
                        if (this._bSinottico_abilitato)
                        {
                            PollingSynchroSinottico();
                        }
                        break;

                    case BLLibrary.Database.TIPO_LETTURA.NODE_ERROR:
                        PollingERRPC();
                        break;
				}
			}
			catch(Exception ex)
			{
                // The tree is released only if this call had taken it, using the tag it was taken
                // with.
                if (bLibera)
                {
                    LiberaAlberoStrumenti(true, false, what);
                }
                STR_OnShowMessage("DB_OnPolling: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + (ex.InnerException == null ? string.Empty : ex.InnerException.ToString()), false);
            }
        }

        private void DB_OnPollingClosed()
        {
            // 16/01/2014
            ResettaAttesaAlbero("POLL");
        }


        /// <summary>
        /// Runs only when a data service address is configured. It fetches the commands waiting for
        /// this node, groups them by request, runs each request and reports its outcome back to the
        /// service.
        /// </summary>
        private void DB_OnDBRequireWS()
        {
            if (WSConfiguration.clsWSConfiguration.AlnotiaDataService.Trim() != string.Empty)
            {
                AlnotiaDataService.AlnotiaDataService WSAlnotia = new AlnoTia.AlnotiaDataService.AlnotiaDataService();
                try
                {
                    // The SOAP header carries the user name and password that the service calls
                    // below send.
                    WSAlnotia.wtSoapHeaderValue = new AlnotiaDataService.wtSoapHeader();
                    WSAlnotia.wtSoapHeaderValue.Username = "YOUR_USERNAME";
                    WSAlnotia.wtSoapHeaderValue.Password = "YOUR_PASSWORD";

                    AlnotiaDataService.Device_CMD[] dtCMDList = null;

                    try
                    {
                        // A failed fetch is reported and handled as an empty list, so nothing
                        // below runs.
                        dtCMDList = WSAlnotia.GetCommand(_idNodo.ToString());
                    }
                    catch (Exception er)
                    {
                        STR_OnShowMessage("AlnotiaDataService - get remote command error:" + er.Message, true);
                        dtCMDList = null;
                    }

                    if (dtCMDList != null && dtCMDList.Length > 0)
                    {
                        // Groups rows by IDREQUEST into one CommandFromWS each. Example: rows
                        // (R1,c1), (R1,c2), (R2,c3) give R1 with [c1,c2] and R2 with [c3].
                        // Requests are then enumerated in Hashtable order, not in the order the
                        // service returned them.
                        System.Collections.Hashtable dtCMD = new System.Collections.Hashtable();
                        foreach (AlnotiaDataService.Device_CMD d in dtCMDList)
                        {
                            BLLibrary.Strumenti.CommandFromWS _dtCmd = null;
                            
                            if (!dtCMD.Contains(d.IDREQUEST))
                            {
                                _dtCmd = new BLLibrary.Strumenti.CommandFromWS();

                                _dtCmd.idrequest = d.IDREQUEST;
                                _dtCmd.iddevice = d.IDDEVICE;
                                _dtCmd.cmd = new System.Collections.ArrayList();

                                dtCMD.Add(d.IDREQUEST, _dtCmd);
                            }

                            _dtCmd = (BLLibrary.Strumenti.CommandFromWS)dtCMD[d.IDREQUEST];

                            BLLibrary.Strumenti.RemoteCMD _cmd = new BLLibrary.Strumenti.RemoteCMD();
                            _cmd.CMD = d.CMD;
                            _cmd.CMD_NR = d.CMD_NR;
                            _cmd.CMD_TYPE = d.CMD_TYPE;

                            _dtCmd.cmd.Add(_cmd);

                            dtCMD[d.IDREQUEST] = _dtCmd;
                        }

                        // Every request is logged and removed from the service whether it ran or
                        // not, so it is not fetched again.
                        System.Collections.IDictionaryEnumerator ienum = dtCMD.GetEnumerator();
                        while (ienum.MoveNext())
                        {
                            string ErrMessage = string.Empty;
                            
                            BLLibrary.Strumenti.CommandFromWS _dtCmd = (BLLibrary.Strumenti.CommandFromWS)ienum.Value;
                            string _allCMD = string.Empty;
                            foreach (BLLibrary.Strumenti.RemoteCMD c in _dtCmd.cmd)
                            {
                                if (c != null)
                                {
                                    // Builds the command list text for the log. Example: commands
                                    // "A" and "B" give "( A - B)"; with no non-null commands the
                                    // text is just ")".
                                    _allCMD += (string.IsNullOrEmpty(_allCMD) ? "( " : " - ") + c.CMD;
                                }
                            }

                            _allCMD += ")";

                            // ErrMessage is filled by GestioneComandoRemoto and prefixed to the
                            // command list in the log entry.
                            if (_str.GestioneComandoRemoto(_dtCmd, ref ErrMessage))
                            {
                                try
                                {
                                    AlnoTia.AlnotiaDataService.Result res = WSAlnotia.UpdateCommandLog(_dtCmd.idrequest, "WSLOG_INVIATO", ErrMessage + _allCMD);
                                    // Each service call is repeated once if it does not return RES 0.
                                    if (res.RES != 0)
                                    {
                                        res = WSAlnotia.UpdateCommandLog(_dtCmd.idrequest, "WSLOG_INVIATO", ErrMessage + _allCMD);
                                    }

                                    res = WSAlnotia.RemoveCommand(_dtCmd.idrequest);
                                    if (res.RES != 0)
                                    {
                                        res = WSAlnotia.RemoveCommand(_dtCmd.idrequest);
                                    }
                                }
                                catch (Exception er)
                                {
                                    STR_OnShowMessage("AlnotiaDataService - remove command error:" + er.Message, true);
                                    dtCMDList = null;
                                }

                                // After a request has run, monitoring and saving are started for
                                // its target device, parsed from iddevice as a Guid.
                                _str.MonitoringAndSaving(new Guid(_dtCmd.iddevice));
                            }
                            else
                            {
                                try
                                {
                                    // Failed requests are logged as not sent, then removed the
                                    // same way.
                                    AlnoTia.AlnotiaDataService.Result res = WSAlnotia.UpdateCommandLog(_dtCmd.idrequest, "WSLOG_NONINVIATO", ErrMessage + _allCMD);
                                    if (res.RES != 0)
                                    {
                                        res = WSAlnotia.UpdateCommandLog(_dtCmd.idrequest, "WSLOG_NONINVIATO", ErrMessage + _allCMD);
                                    }

                                    res = WSAlnotia.RemoveCommand(_dtCmd.idrequest);
                                    if (res.RES != 0)
                                    {
                                        res = WSAlnotia.RemoveCommand(_dtCmd.idrequest);
                                    }
                                }
                                catch (Exception er)
                                {
                                    STR_OnShowMessage("AlnotiaDataService - update log command error:" + er.Message, true);
                                    dtCMDList = null;
                                }
                            }
                        }
                    }
                    return;
                }
                catch (Exception ex)
                {
                    STR_OnShowMessage("Web Service Error: " + ex.Message, true);
                    return;
                }
                finally
                {
                    // The service proxy is disposed on every exit path, including the early
                    // returns.
                    if (WSAlnotia != null)
                    {
                        WSAlnotia.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gestione lettura monitoraggio generico
        /// </summary>
		private void GestioneDB_PollingRemoteCommand()
		{
            // 17/09/2015
            string wsVersione = string.Empty;
            string wtVersione = string.Empty;
            // On a version mismatch no command polling is started; the warning is shown only when
            // instrument monitoring is active, and the method returns either way.
            if (!this.compatibileWS(ref wsVersione, ref wtVersione))
            {
                if (_bStrOnMonitoraggio)
                {
                    string errMessage = string.Format(resourceMan.getString("WARNING_WSINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile."), wsVersione, wtVersione) +  Environment.NewLine +
                                        resourceMan.getString("WARNING_WSINCOMPATIBILE_NOSTART", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile.");
                    MessageBox.Show(errMessage,
                                    resourceMan.getString("MDIMainFormCaption", "MDIMainForm"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    STR_OnShowMessage(errMessage, true);
                }
                return;
            }
            
            if (WSConfiguration.clsWSConfiguration.AlnotiaDataService.Trim() != string.Empty)
            {
                // Falls back to ICONA_SDCARD_CONN as the interval when _IntervalSecond is 0.
                if(_db.PollingRemoteCommand(_bStrOnMonitoraggio, _IntervalSecond != 0 ? _IntervalSecond : ICONA_SDCARD_CONN) != BLLibrary.Database.ERR.Nessuno)
                {
                    STR_OnShowMessage("GestioneDB_PollingRemoteCommand: Monitoraggio in chiusura, attendere prima di riavviarlo", true);
                }
            }
		}

		/// <summary>
		/// Gestione lettura monitoraggio generico
		/// </summary>
		private void GestioneDB_Polling()
		{
			// A zero interval disables database polling, so the toggle does nothing.
			if(_IntervalSecond == 0)
				return;
			// Acts as a toggle: when polling is on it is stopped, otherwise it is started; the
			// tree, panels and client registration are then brought in line with the new state.
			_sincronizzaAlbero = _bStrOnMonitoraggio;
			_firstTimeRead = true;
			try
			{
				if(_bReadOnMonitoraggio)
				{
					// 21/07/2006: attiva dopo il disp.connessione
					// 06/07/2006: invece della disconnessione, eseguo lo STOP

					try
					{
						// 15/09/2006: invertito il comportamento della funzione Stop
						if(_db.Polling(false, _IntervalSecond, _idNodo, string.Empty) == BLLibrary.Database.ERR.Nessuno)
						{
							// Only after the stop succeeds are the flags cleared and the remote
							// (non-Locale) instruments emptied of child nodes, icon and all value
							// collections; local instruments are left as they are.
							_bReadOnMonitoraggio = false;
							_sincronizzaAlbero = false;
                            System.Collections.IDictionaryEnumerator ienum = _strumenti.GetEnumerator();
                            while (ienum.MoveNext())
							{
								if (!((Strumento) _strumenti[ienum.Key]).Locale)
								{
									((Strumento) _strumenti[ienum.Key]).treeNode.Nodes.Clear();
									((Strumento) _strumenti[ienum.Key]).treeNode.Override.NodeAppearance.Image = -1;		// 11/09/2014: inserire gestioni icone allarme
									((Strumento) _strumenti[ienum.Key]).Allarmi.Clear();
									((Strumento) _strumenti[ienum.Key]).Misure.Clear();
									((Strumento) _strumenti[ienum.Key]).Parametri.Clear();
									((Strumento) _strumenti[ienum.Key]).Stati_in.Clear();
									((Strumento) _strumenti[ienum.Key]).Stati_out.Clear();
								}
							}
							// The global state is reset only when instrument monitoring is not
							// running as well.
							if(!_bStrOnMonitoraggio)
							{
					            // 25/09/2014: inserire gestioni icone allarme
                                ResettaStato(COSTANTI.StatoMonitoraggio.Disabilitato);
							}

							TerminaWatchDogPolling();
						}
					}
					catch(Exception ex)
					{
                        STR_OnShowMessage("GestioneDB_Polling: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + (ex.InnerException == null ? string.Empty : ex.InnerException.ToString()), false);
					}
				}
                else
				{
					_sincronizzaAlbero = true;

                    // The language code is sent upper-cased with the start request.
                    string idioma = configFile.DaiLingua().ToUpper();

					if(_db.Polling(true, _IntervalSecond, _idNodo, idioma) == BLLibrary.Database.ERR.Nessuno)
					{
						_bReadOnMonitoraggio = true;
                        // The menu item switches to the disable caption while polling is on.
                        this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_REM"].Text = resourceMan.getString("DisabilitaPolling", "NO DB Monitoraggio");
						// resetta l'instant poll degli strumenti remoti
						DateTime dtNow = DateTime.Now;
                        // _strumentiRemoti holds keys into _strumenti; each remote instrument gets
                        // a fresh last-poll time, an empty last-registration time and its PC error
                        // cleared, so the error check starts clean.
                        System.Collections.IDictionaryEnumerator ienum = this._strumentiRemoti.GetEnumerator();
                        while (ienum.MoveNext())
						{
                            Strumento stru = (Strumento)this._strumenti[ienum.Value];
							stru.LastPolling = dtNow;
							stru.LastReg = System.DateTime.MinValue;
							stru.InErrPC = false;
							this._strumenti[ienum.Value] = stru;
						}

						if(!_bStrOnMonitoraggio)
						{
							// 25/09/2014: inserire gestioni icone allarme
                            ResettaStato(COSTANTI.StatoMonitoraggio.Abilitato);
						}
						// 12/07/2006: inseriti i watchdog per i timeout
						AvviaWatchDogPolling();
					}
					else
					{
						STR_OnShowMessage("GestioneDB_Polling: Monitoraggio in chiusura, attendere prima di riavviarlo", true);
					}
				}

                // 08/07/2014: Gestione riaggiornamento abilitazione PollingERRPC
                ResettaIconeAlbero(false);
                // These resets and rebuilds run after both a start and a stop, whether or not the
                // call succeeded.
                ResettaTPC(false);
                ResettaSinottico(false);

                RicostruisciTPC_TWMIO();
                // The map is rebuilt only when it is enabled and in mode 1.
                if (_bSinottico_abilitato && this._iSinottico_Modalita == 1)
                {
                    RicostruisciSinottico_TWMIO();
                }

                // While polling is on, this node is registered as a client in dtNodiClient, added
                // only if missing; otherwise its entry is deleted.
                if (_bReadOnMonitoraggio)
                {
                    // 14/02/2014: gestore per il monitoraggio remoto 
                    if (!DBLibrary.Dati.dtNodiClient.Exist(this._conn, _idNodo))
                    {
                        DBLibrary.Dati.dtNodiClient.Add(this._conn, _idNodo);
                    }
                }
                else
                {
                    DBLibrary.Dati.dtNodiClient.Delete(this._conn, _idNodo);
                }
			}
			catch(Exception ex)
			{
                STR_OnShowMessage("GestioneDB_Polling: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + (ex.InnerException == null ? string.Empty : ex.InnerException.ToString()), false);
			}
		}

        // 08/07/2014: Gestione riaggiornamento TPC
        private void PollingSynchroTPC()
        {
            // The panel is rebuilt only when the number of instruments in the database differs
            // from the number it shows. Example: the panel has 12 elements and the database counts
            // 13, so AggiornaTPC runs.
            int nCountStrum = DBLibrary.Dati.dtTPC.ContaStrumenti(_conn);
            if (_pnlTPC != null && _pnlTPC.CountElement != nCountStrum)
            {
                AggiornaTPC();
            }
        }
        private void PollingSynchroSinottico()
        {
            // Only mode 1 of the map is synchronised, using the instruments counted for map
            // IDMAP_NET.
            if (this._iSinottico_Modalita == 1)
            {
                int nCountStrum = DBLibrary.Dati.dtMaps.ContaStrumenti(_conn, DBLibrary.Dati.dtMaps.IDMAP_NET);
                if (this._pnlSinottico != null && this._pnlSinottico.CountElement != nCountStrum)
                {
                    AggiornaSinottico();
                }
            }
        }

        /// <summary>
        /// Counts, for each remote node, its monitored instruments (mon) and those in PC error
        /// (err); a node is in alarm when err equals mon. Only changes are mailed. Example: 3 of 3
        /// in error, not yet flagged, so it is added to _nodiRemotiAllarme and sent as true; later
        /// 2 of 3, so it is sent as false.
        /// </summary>
        private void PollingERRPC()
        {
            System.Collections.Hashtable wTable = new System.Collections.Hashtable();
            // Enumerates a shallow clone, so changes to _strumenti made elsewhere during the scan
            // cannot break the enumeration.
            System.Collections.IDictionaryEnumerator ienum = (_strumenti.Clone() as System.Collections.Hashtable).GetEnumerator();
            while (ienum.MoveNext())
            {
                Strumento stru = (Strumento)ienum.Value;

                // 04/12/2014: lo adatto per eseguire correttamente il rintraccio delle info del nodo
                if (new System.Guid(stru.treeNode.Parent.Parent.Parent.Key) != _idNodo  && stru.InMonitoraggio)
                {
                    NodeErrCount nodeErr;
                    if (wTable.Contains(stru.Nodo))
                    {
                        nodeErr = wTable[stru.Nodo] as NodeErrCount;
                    }
                    else
                    {
                        nodeErr = new NodeErrCount();
                    }

                    if (stru.InErrPC)
                    {
                        nodeErr.err++;
                    }
                    nodeErr.mon++;

                    if (wTable.Contains(stru.Nodo))
                    {
                        wTable[stru.Nodo] = nodeErr;
                    }
                    else
                    {
                        wTable.Add(stru.Nodo, nodeErr);
                    }
                }
            }

            System.Collections.Hashtable wAlarm = new System.Collections.Hashtable();
            ienum = wTable.GetEnumerator();
            while (ienum.MoveNext())
            {
                NodeErrCount nodeErr = ienum.Value as NodeErrCount;

                // A node is flagged only once; while it stays in _nodiRemotiAllarme, no further
                // true notice is sent for it.
                if (nodeErr.err == nodeErr.mon && !_nodiRemotiAllarme.Contains(ienum.Key.ToString()))
                {
                    _nodiRemotiAllarme.Add(ienum.Key.ToString(), false);
                    wAlarm.Add(ienum.Key.ToString(), true);
                }
                else if (nodeErr.err != nodeErr.mon && _nodiRemotiAllarme.Contains(ienum.Key.ToString()))
                {
                    wAlarm.Add(ienum.Key.ToString(), false);
                }
            }

            // Mail is sent only when at least one node changed state.
            if(wAlarm.Count > 0)
            {
                PollingSendMailERRPC(wAlarm);
            }
        }
    }
}
