/*
 * Applies each batch of instrument readings to the device tree on the UI thread. GestioneAlbero
 * takes the tree lock and moves to the UI thread with BeginInvoke when it has to. It then reads
 * _statoAlbero and the shared reading fields (_lettMon with _dvMon and _IdStrMon, or _lettPolling
 * with _dvPolling) and calls one handler. The local handlers update the Strumento entries in
 * _strumenti, their measure and alarm child nodes and the TIMER column of the rows, refresh the
 * device icon, and push the derived state to the open monitoring panel, _pnlTPC and the synoptic
 * panel. Alarm timers count minutes from the first pass that saw the alarm, and a device counts as
 * in alarm once any timer reaches its delay. A separate timer tick moves queued operator messages
 * into a shared dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
// namespace componenti Infragistics
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Microsoft.IdentityModel.Tokens;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using MimeKit;
using Microsoft.Win32;


namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Applies the digital alarm rows of one device: rows with STATO "A" create or age an
		/// Allarme keyed by the row ID, and any other STATO removes it. It then refreshes the
		/// device icon and pushes the alarm set and the derived state to the panels. Nothing is
		/// caught here, so an exception goes up to the catch in GestioneAlbero.
		/// </summary>
		private void AllarmiLocali(System.Data.DataView dtLett, System.Guid IDStr)
		{
			// Icon code for RefreshIconeAlbero. It stays 0 unless some active alarm's countdown
			// has passed its delay, and then it becomes 2.
			int iIconaState = 0;
			if (_strumenti.Contains(IDStr))
			{
				Strumento str = (Strumento)_strumenti[IDStr];
				// A device with no tree node is skipped entirely, including the panel updates and
				// the write-back into _strumenti.
				if (str.treeNode != null)
				{
					for (int ii = 0; ii < dtLett.Count; ii++)
					{
						if (dtLett[ii] != null)
						{
							DataRowView drT = dtLett[ii];
							// Rows with a null VALORE or that belong to another device are
							// ignored, so they neither start nor clear an alarm.
							if ((drT["VALORE"] != System.DBNull.Value) &&
								((System.Guid)drT["IDDISPOSITIVO"] == IDStr))
							{
								Allarme all;
								if (drT["STATO"].ToString() == "A")
								{
									// Alarms of this kind are keyed by the plain row ID string,
									// unlike the "<ID>-21" and "<ID>-22" keys used by
									// MonitoraggioLocale.
									bool bIsNew = !str.Allarmi.Contains(drT["ID"].ToString());

									if (bIsNew)
									{
										// A leftover node with the same key is removed first, so
										// the Add below does not meet an existing key.
										if (str.treeNode.Nodes.Exists(drT["ID"].ToString()))
											str.treeNode.Nodes[drT["ID"].ToString()].Remove();

										all = new Allarme();
										all.idVar = (System.Guid)drT["IDVAR"];
										all.Nome = drT["NOME"].ToString();
										all.DescriUtente = (drT["DESCRIUTENTE"] == System.DBNull.Value) ? drT["NOME"].ToString() : drT["DESCRIUTENTE"].ToString();
										// The database flags are text, and only an exact "S"
										// counts as true.
										all.Visualizza = (drT["VISUALIZZA"].ToString().CompareTo("S") == 0) ? true : false;
										all.Salva = (drT["SALVA"].ToString().CompareTo("S") == 0) ? true : false;
                                        // A null display order defaults to 1. Otherwise the text
                                        // is parsed, which throws unless it is an integer in short
                                        // range.
                                        if (drT["ORDINE_VIS"] == System.DBNull.Value)
                                        {
                                            all.nrOrder = 1;
                                        }
                                        else
                                        {
                                            all.nrOrder = short.Parse(drT["ORDINE_VIS"].ToString());
                                        }
										all.treeNode = str.treeNode.Nodes.Add(drT["ID"].ToString(), all.Nome);
										all.treeNode.Override.NodeAppearance.ForeColor = Color.Orange;
										// TimeAlarm is the base for every later countdown, so the
										// alarm's age is measured from the first pass that saw it.
										all.TimeAlarm = System.DateTime.Now;
										all.Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
										all.Prealarm_Time = (drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0;
										str.Allarmi.Add(drT["ID"].ToString(), all);

                                        // The countdown is still zero here, so this test passes
                                        // on the first pass only for a null or zero delay (0 >= 5
                                        // is false). With a positive delay the overdue mark comes
                                        // from a later pass through the else branch.
                                        if (all.Timer_CountDown.TotalMinutes >= ((drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0))
                                        {
                                            all.treeNode.Text = all.Nome + " - " + ((int)all.Timer_CountDown.TotalMinutes).ToString() + " min";
                                            all.treeNode.Visible = true;
                                            iIconaState = 2;
                                        }
                                    }
                                    else
                                    {
										all = (Allarme)str.Allarmi[drT["ID"].ToString()];
										// The countdown is the time since the first sighting. For
										// example, TimeAlarm 10:00 and now 10:07:30 give 7.5
										// minutes, and the int cast shows "7 min".
										all.Timer_CountDown = System.DateTime.Now.Subtract(all.TimeAlarm);
										all.treeNode.Text = all.Nome + " - " + ((int)all.Timer_CountDown.TotalMinutes).ToString() + " min";

										// The node can be detached while the entry survives,
										// because the link-loss and error handlers clear the
										// device's child nodes but not its Allarmi. It is
										// re-attached here.
										if (!str.treeNode.Nodes.Contains(all.treeNode))
											str.treeNode.Nodes.Add(all.treeNode);
                                                                            
										// Strict comparison: with a delay of 5, a countdown of 5.0
										// is not yet overdue but 5.1 is. The state check further
										// down uses >=, so at exactly 5.0 the device already
										// counts as Allarme.
										if (all.Timer_CountDown.TotalMinutes > ((drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0))
										{
											all.treeNode.Text = all.Nome + " - " + ((int)all.Timer_CountDown.TotalMinutes).ToString() + " min";
											all.treeNode.Visible = true;
											iIconaState = 2;
										}
                                        str.Allarmi[drT["ID"].ToString()] = all;
                                        // The age in minutes is written back into the row, so the
                                        // view shared with the caller carries the timer.
                                        drT["TIMER"] = all.Timer_CountDown.TotalMinutes;
									}
								}
								else
								{
									// A row that is no longer active drops both the node and the
									// entry, and its TIMER is cleared to DBNull.
									if (str.Allarmi.Contains(drT["ID"].ToString()))
									{
										all = (Allarme)str.Allarmi[drT["ID"].ToString()];
										if (str.treeNode.Nodes.Exists(drT["ID"].ToString()))
											str.treeNode.Nodes[drT["ID"].ToString()].Remove();

										str.Allarmi.Remove(drT["ID"].ToString());
                                        drT["TIMER"] = DBNull.Value;
									}
								}
							}
						}
					}
					
					// The icon is refreshed once, after all rows, using the highest urgency
					// reached in iIconaState.
					RefreshIconeAlbero(str.treeNode, iIconaState, true, true, true, true);

					int indexView;
					// The open monitoring panel gets the new alarm set only when it is showing
					// this same device.
					if ((_currStrument != string.Empty) && FindPanel(_PNLMON, out indexView))
						if (_currStrument == IDStr.ToString())
							((AlnoTia.pnl.pnlStrumento)pnlWork.Controls[indexView]).Allarmi = str.Allarmi;
					
					// The device state goes to the panels only when _pnlTPC exists and tree sync
					// is on. The synoptic panel is updated only inside this block.
					if ((_pnlTPC != null) && (_sincronizzaAlbero))
					{
						AlnoTia.Dati.COSTANTI.StatoStrumento state = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
						// No alarms gives Abilitato. Otherwise the first alarm whose age reaches
						// its Prealarm_Time gives Allarme, and if none does the state is
						// Preallarme. For example, ages 2 and 7 against a delay of 5 give Allarme.
						if (str.Allarmi.Count == 0)
						{
							state = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
						}
						else
						{
							bool bAllarmi = false;
							IDictionaryEnumerator it = str.Allarmi.GetEnumerator();
							while (it.MoveNext() && !bAllarmi)
							{
								Allarme all = (Allarme)(it.Value);
								bAllarmi = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
							}
							state = (bAllarmi) ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
						}

						_pnlTPC.Allarme(IDStr.ToString(), state == AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme);
						// Devices flagged IsStrumentoIO also get their per-input states, tagged
						// "A".
						if (str.IsStrumentoIO)
							_pnlTPC.Stati(IDStr.ToString(), str.Allarmi, "A");
						_pnlTPC.Stato(IDStr.ToString(), state);
						if (_bSinottico_abilitato && _pnlSinottico != null)
						{
							_pnlSinottico.Stato(IDStr.ToString(), state);
						}
						
					}					
					// The updated device is stored back under its Guid key.
					_strumenti[IDStr] = str;
				}
			}  
		}

		/// <summary>
		/// Marks every device that appears in the rows as having lost its link. Each device's
		/// measures and child nodes are cleared, its text is rewritten, icon code 1 is set and
		/// StatoMonitoraggio becomes "1". The panels are told NoLinlk. Each row has its own try, so
		/// one failing row does not stop the others.
		/// </summary>
		private void NoLinkLocale(System.Data.DataView dtLett)
		{
			for (int ii = 0; ii < dtLett.Count; ii++)
			{
				if (dtLett[ii] != null)
				{
					DataRowView drT = dtLett[ii];
					try
					{
						// The lookup uses the boxed IDDISPOSITIVO value; rows for unknown devices
						// are skipped.
						if (_strumenti.Contains(drT["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[drT["IDDISPOSITIVO"]];
							// Only the nodes and Misure are cleared, while Allarmi survives, so
							// the alarm handlers later re-attach their nodes to the device.
							str.treeNode.Nodes.Clear();
							str.Misure.Clear();
							// When the view has a TIMER column, its value becomes a suffix, for
							// example "Pump 3 - 12  min". MonitoraggioLocale removes it when
							// readings come back.
							if (dtLett.Table.Columns.Contains("TIMER"))
								str.treeNode.Text = str.Descri + " - " + drT["TIMER"].ToString() + "  min";
							else
								str.treeNode.Text = str.Descri;

							RefreshIconeAlbero(str.treeNode, 1, true, true, false, true);

							// "1" is the StatoMonitoraggio value this handler sets; the error
							// handlers below set "EM" and "ER".
							str.StatoMonitoraggio = "1";
							_strumenti[drT["IDDISPOSITIVO"]] = str;

							
							if (_pnlTPC != null && _sincronizzaAlbero)
							{
								_pnlTPC.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
								if (_bSinottico_abilitato && _pnlSinottico != null)
								{
									_pnlSinottico.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk);
								}							
							}
						}
					}
					catch (Exception ex)
					{
						STR_OnShowMessage("NoLinkLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
					}
				}
			}
		}

		/// <summary>
		/// Same steps as NoLinkLocale, but with the ICONA_ERRORMODE icon, StatoMonitoraggio "EM"
		/// and the ErrorMode state on the panels.
		/// </summary>
		private void ErrorModeLocale(System.Data.DataView dtLett)
		{
			
			for (int ii = 0; ii < dtLett.Count; ii++)
			{
				if (dtLett[ii] != null)
				{
					DataRowView drT = dtLett[ii];
					try
					{
						if (_strumenti.Contains(drT["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[drT["IDDISPOSITIVO"]];
							str.treeNode.Nodes.Clear();
							str.Misure.Clear();
							if (dtLett.Table.Columns.Contains("TIMER"))
								str.treeNode.Text = str.Descri + " - " + drT["TIMER"].ToString() + "  min";
							else
								str.treeNode.Text = str.Descri;

							RefreshIconeAlbero(str.treeNode, ICONA_ERRORMODE, true, true, false, true);

							str.StatoMonitoraggio = "EM";
							_strumenti[drT["IDDISPOSITIVO"]] = str;

							if (_pnlTPC != null && _sincronizzaAlbero)
							{
								_pnlTPC.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode);
								if (_bSinottico_abilitato && _pnlSinottico != null)
								{
									_pnlSinottico.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode);
								}
							}
						}
					}
					catch (Exception ex)
					{
						STR_OnShowMessage("ErrorRangeModeLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
					}
				}
			}
		}

		/// <summary>
		/// Same steps as NoLinkLocale, but with the ICONA_ERRORRANGEMODE icon, StatoMonitoraggio
		/// "ER" and the ErrorRangeMode state on the panels.
		/// </summary>
		private void ErrorRangeModeLocale(System.Data.DataView dtLett)
		{
			for (int ii = 0; ii < dtLett.Count; ii++)
			{
				if (dtLett[ii] != null)
				{
					DataRowView drT = dtLett[ii];
					try
					{
						if (_strumenti.Contains(drT["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[drT["IDDISPOSITIVO"]];
							str.treeNode.Nodes.Clear();
							str.Misure.Clear();
							if (dtLett.Table.Columns.Contains("TIMER"))
								str.treeNode.Text = str.Descri + " - " + drT["TIMER"].ToString() + "  min";
							else
								str.treeNode.Text = str.Descri;

                            RefreshIconeAlbero(str.treeNode, ICONA_ERRORRANGEMODE, true, true, false, true);

							str.StatoMonitoraggio = "ER";
							_strumenti[drT["IDDISPOSITIVO"]] = str;

							if (_pnlTPC != null && _sincronizzaAlbero)
							{
								_pnlTPC.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode);
								if (_bSinottico_abilitato && _pnlSinottico != null)
								{
									_pnlSinottico.Stato(str.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode);
								}
							}
						}
					}
					catch (Exception ex)
					{
						STR_OnShowMessage("ErrorModeLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
					}
				}
			}
		}

		/// <summary>
		/// Ends monitoring for every device in the rows. Each device gets back its plain
		/// description, loses all child nodes, its image, its measures and its detail rows, and its
		/// StatoMonitoraggio is set to empty. Allarmi is left as it is.
		/// </summary>
		private void TerminaMonitoraggioLocale(System.Data.DataView dtLett)
		{
			for (int ii = 0; ii < dtLett.Count; ii++)
			{
				if (dtLett[ii] != null)
				{
					DataRowView drT = dtLett[ii];
					try
					{
						if (_strumenti.Contains(drT["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[drT["IDDISPOSITIVO"]];
							str.treeNode.Text = str.Descri;
							str.treeNode.Nodes.Clear();

							// An image index of -1 is set on the node appearance in place of the
							// last state icon.
							str.treeNode.Override.NodeAppearance.Image = -1;
							
							str.Misure.Clear();
							str.Dettagli.Rows.Clear();
							str.StatoMonitoraggio = string.Empty;
							_strumenti[drT["IDDISPOSITIVO"]] = str;
						}
					}
					catch (Exception ex)
					{
						STR_OnShowMessage("TerminaMonitoraggioLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
					}
				}
			}

			// After the loop, the current work panel is closed whenever the monitoring panel is
			// open, whichever device it shows and even if no row matched.
			int indexView;
			if (FindPanel(_PNLMON, out indexView))
				ChiudiCurrentWorkPanel();
		}

		/// <summary>
		/// Applies one device's live readings. It creates or updates a Misura per row, keeps at
		/// most one minimum ("&lt;ID&gt;-21") or maximum ("&lt;ID&gt;-22") alarm per measure, and
		/// refreshes the icon. It then pushes measures, parameters and the derived state to the
		/// panels and sets StatoMonitoraggio to "10". Any exception outside the per-row measure
		/// block is logged and ends the pass.
		/// </summary>
		private void MonitoraggioLocale(System.Data.DataView dtLett, System.Guid IDStr)
		{
            
			try
			{
				// Icon code: 3 for a visible minimum alarm and 4 for a visible maximum. Rows are
				// processed in order and each visible alarm overwrites the value, so a maximum
				// followed by a minimum ends at 3.
				int iIconaState = 0;
				if (_strumenti.Contains(IDStr))
				{
					Strumento str = (Strumento)_strumenti[IDStr];
					// Devices flagged IsStrumentoIO are skipped here; their states come through
					// AllarmiLocali.
					if (str.treeNode != null && !str.IsStrumentoIO)
					{
                        for (int ii = 0; ii < dtLett.Count; ii++)
                        {
                            if (dtLett[ii] != null)
                            {
                                DataRowView drT = dtLett[ii];
                                if ((drT["VALORE"] != System.DBNull.Value) &&
                                    ((System.Guid)drT["IDDISPOSITIVO"] == IDStr))
                                {
                                    // A failure in the measure update is logged, and the row's
                                    // alarm handling below still runs.
                                    try
                                    {
                                        Misura mis;
                                        // Misure is keyed by the row ID Guid. Name, flags, unit
                                        // and order are read only when the measure is first seen,
                                        // and later passes update only Valore.
                                        if (!str.Misure.Contains(drT["ID"]))
                                        {
                                            mis = new Misura();
                                            mis.idVar = (System.Guid)drT["ID"];
                                            mis.Nome = drT["NOME"].ToString();
                                            mis.Principale = (drT["PRINCIPALE"].ToString().CompareTo("S") == 0) ? true : false;
                                            mis.Visualizza = (drT["VISUALIZZA"].ToString().CompareTo("S") == 0) ? true : false;
                                            mis.Salva = (drT["SALVA"].ToString().CompareTo("S") == 0) ? true : false;
                                            // Only measures marked PRINCIPALE get a child node in
                                            // the tree, so others carry a null treeNode.
                                            if (mis.Principale)
                                            {
                                                mis.treeNode = str.treeNode.Nodes.Add(mis.idVar.ToString(), mis.Nome);
                                            }
                                            if (drT["VALORE"] != System.DBNull.Value)
                                                mis.Valore = (double)drT["VALORE"];

                                            mis.UdM = drT["UDM"].ToString();
                                            // These casts unbox the column values, which needs the
                                            // columns to hold Int16. A different type throws and
                                            // is caught by the inner catch.
                                            mis.nrOrder = (drT["ORDINE_VIS"] == System.DBNull.Value) ? (short)1 : (short)drT["ORDINE_VIS"];
                                            mis.nrDisplay = (drT["DISPLAYNR"] == System.DBNull.Value) ? (short)0 : (short)drT["DISPLAYNR"];
                                            mis.Decimali = (drT["DECIMALI"] == System.DBNull.Value) ? (short)0 : (short)drT["DECIMALI"];
                                            str.Misure.Add(mis.idVar, mis);
                                        }
                                        else
                                        {
                                            mis = (Misura)str.Misure[drT["ID"]];
                                            mis.Valore = (double)drT["VALORE"];
                                            str.Misure[drT["ID"]] = mis;
                                        }
                                        if (mis.Principale && mis.treeNode != null)
                                        {
                                            mis.treeNode.Text = mis.Nome + " = " + mis.Valore.ToString() + " " + mis.UdM;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        STR_OnShowMessage("TerminaMonitoraggioLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
                                    }
                                    // STATO "22" is handled as the maximum alarm and "21" as the
                                    // minimum alarm. Any other value clears both.
                                    if (drT["STATO"].ToString() == "22")
                                    {
                                        Allarme all;
                                        if (!str.Allarmi.Contains(drT["ID"].ToString() + "-" + "22"))
                                        {
                                            // A new maximum first removes any minimum node and
                                            // entry for the same measure, so a measure never shows
                                            // both.
                                            if (str.treeNode.Nodes.Exists(drT["ID"].ToString() + "-" + "21"))
                                                str.treeNode.Nodes[drT["ID"].ToString() + "-" + "21"].Remove();

                                            if (str.Allarmi[drT["ID"].ToString() + "-" + "21"] != null)
                                                str.Allarmi.Remove(drT["ID"].ToString() + "-" + "21");

                                            all = new Allarme();
                                            all.idVar = (System.Guid)drT["IDVAR"];
                                            all.Nome = resourceMan.getString("AllarmeMassima", "Allarme massima") + " " + drT["NOME"]?.ToString();
                                            all.DescriUtente = string.Empty;
                                            all.Salva = false;
                                            all.Visualizza = true;
                                            all.treeNode = str.treeNode.Nodes.Add(drT["ID"].ToString() + "-" + "22", all.Nome);
                                            all.treeNode.Override.NodeAppearance.ForeColor = Color.Red;
                                            all.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                            all.Prealarm_Time = (drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0;
                                            all.TimeAlarm = System.DateTime.Now;

                                            str.Allarmi.Add(drT["ID"].ToString() + "-" + "22", all);
                                        }
                                        else
                                        {
                                            all = (Allarme)str.Allarmi[drT["ID"].ToString() + "-" + "22"];
                                            // A stored alarm can lack a node or be detached after
                                            // a link-loss clear. Its node is recreated or
                                            // re-attached before the text is updated.
                                            if (all.treeNode == null)
                                            {
                                                all.treeNode = str.treeNode.Nodes.Add(drT["ID"].ToString() + "-" + "22", all.Nome);
                                                all.treeNode.Override.NodeAppearance.ForeColor = Color.Red;
                                            }
                                            else if (!str.treeNode.Nodes.Contains(all.treeNode))
                                                str.treeNode.Nodes.Add(all.treeNode);

                                            all.Timer_CountDown = System.DateTime.Now.Subtract(all.TimeAlarm);
                                            str.Allarmi[drT["ID"].ToString() + "-" + "22"] = all;
                                        }
                                        all.treeNode.Text = all.Nome + " - " + ((int)all.Timer_CountDown.TotalMinutes).ToString() + " min";
                                        // The node is shown only once the age reaches the delay.
                                        // For example, with a delay of 10, 9.9 minutes stays
                                        // hidden and 10.0 shows. A hidden alarm still sits in
                                        // Allarmi, so it makes the state Preallarme.
                                        all.treeNode.Visible = (all.Timer_CountDown.TotalMinutes >= ((drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0));
                                        if (all.treeNode.Visible) iIconaState = 4;
                                        drT["TIMER"] = all.Timer_CountDown.TotalMinutes;
                                    }
                                    else if (drT["STATO"].ToString() == "21")
                                    {
                                        Allarme all;
                                        if (!str.Allarmi.Contains(drT["ID"].ToString() + "-" + "21"))
                                        {
                                            // The mirror of the maximum case: a new minimum
                                            // removes any maximum node and entry for the same
                                            // measure.
                                            if (str.treeNode.Nodes.Exists(drT["ID"].ToString() + "-" + "22"))
                                                str.treeNode.Nodes[drT["ID"].ToString() + "-" + "22"].Remove();

                                            if (str.Allarmi[drT["ID"].ToString() + "-" + "22"] != null)
                                                str.Allarmi.Remove(drT["ID"].ToString() + "-" + "22");

                                            all = new Allarme();
                                            all.idVar = (System.Guid)drT["IDVAR"];
                                            all.Nome = resourceMan.getString("AllarmeMinima", "Allarme minima") + " " + drT["NOME"]?.ToString();
                                            all.DescriUtente = string.Empty;
                                            all.Salva = false;
                                            all.Visualizza = true;
                                            all.treeNode = str.treeNode.Nodes.Add(drT["ID"].ToString() + "-" + "21", all.Nome);
                                            all.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;
                                            all.Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                                            all.Prealarm_Time = (drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0;
                                            all.TimeAlarm = System.DateTime.Now;

                                            str.Allarmi.Add(drT["ID"].ToString() + "-" + "21", all);
                                        }
                                        else
                                        {
                                            all = (Allarme)str.Allarmi[drT["ID"].ToString() + "-" + "21"];
                                            if (all.treeNode == null)
                                            {
                                                all.treeNode = str.treeNode.Nodes.Add(drT["ID"].ToString() + "-" + "21", all.Nome);
                                                all.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue;
                                            }
                                            else if (!str.treeNode.Nodes.Contains(all.treeNode))
                                                str.treeNode.Nodes.Add(all.treeNode);

                                            all.Timer_CountDown = System.DateTime.Now.Subtract(all.TimeAlarm);
                                            str.Allarmi[drT["ID"].ToString() + "-" + "21"] = all;
                                        }
                                        all.treeNode.Text = all.Nome + " - " + ((int)all.Timer_CountDown.TotalMinutes).ToString() + " min";
                                        // Same rule as for the maximum: hidden until the age
                                        // reaches RITARDO_ALLARME, and while hidden it counts only
                                        // as pre-alarm.
                                        all.treeNode.Visible = (all.Timer_CountDown.TotalMinutes >= ((drT["RITARDO_ALLARME"] != System.DBNull.Value) ? (int)drT["RITARDO_ALLARME"] : 0));
                                        if (all.treeNode.Visible) iIconaState = 3;
                                        drT["TIMER"] = all.Timer_CountDown.TotalMinutes;
                                    }
                                    else
                                    {

                                        // A row in neither alarm state removes both alarm nodes
                                        // and entries and clears TIMER, which resets the timer the
                                        // next time that alarm is raised.
                                        if (str.treeNode.Nodes.Exists(drT["ID"].ToString() + "-" + "22"))
                                            str.treeNode.Nodes[drT["ID"].ToString() + "-" + "22"].Remove();

                                        if (str.Allarmi[drT["ID"].ToString() + "-" + "22"] != null)
                                            str.Allarmi.Remove(drT["ID"].ToString() + "-" + "22");

                                        if (str.treeNode.Nodes.Exists(drT["ID"].ToString() + "-" + "21"))
                                            str.treeNode.Nodes[drT["ID"].ToString() + "-" + "21"].Remove();

                                        if (str.Allarmi[drT["ID"].ToString() + "-" + "21"] != null)
                                            str.Allarmi.Remove(drT["ID"].ToString() + "-" + "21");

                                        drT["TIMER"] = DBNull.Value;
                                    }
                                }
                            }
                        }
                        // Restores the plain description, which removes the " - N  min" suffix
                        // left by the link-loss and error handlers.
                        if (str.treeNode.Text != str.Descri)
                        {
                            str.treeNode.Text = str.Descri;
                        }
                        RefreshIconeAlbero(str.treeNode, iIconaState, true, true, false, true);

                        int indexView;
						// The open monitoring panel gets measures and alarms only when it is
						// showing this device.
						if ((_currStrument != string.Empty) && FindPanel(_PNLMON, out indexView))
							if (_currStrument == IDStr.ToString())
							{
								((AlnoTia.pnl.pnlStrumento)pnlWork.Controls[indexView]).Misure = str.Misure;
								((AlnoTia.pnl.pnlStrumento)pnlWork.Controls[indexView]).Allarmi = str.Allarmi;
							}
						
						if ((_pnlTPC != null) && (_sincronizzaAlbero))
						{
							_pnlTPC.Misure(IDStr.ToString(), str.Misure);
							_pnlTPC.Parametri(IDStr.ToString(), str.Parametri);

							AlnoTia.Dati.COSTANTI.StatoStrumento state = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
							// Same derivation as in AllarmiLocali: no alarms gives Abilitato, any
							// alarm whose age reaches its delay gives Allarme, and otherwise the
							// state is Preallarme.
							if (str.Allarmi.Count == 0)
							{
								state = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
							}
							else
							{
								bool bAllarmi = false;
								IDictionaryEnumerator it = str.Allarmi.GetEnumerator();
								while (it.MoveNext() && !bAllarmi)
								{
									Allarme all = (Allarme)(it.Value);
									bAllarmi = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
								}
								state = (bAllarmi) ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
							}
							_pnlTPC.Allarme(IDStr.ToString(), state == AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme);
							_pnlTPC.Stato(IDStr.ToString(), state);
						}

						// The synoptic panel is updated on its own here, not only inside the
						// _pnlTPC block, and it repeats the same state derivation.
						if (_bSinottico_abilitato && _pnlSinottico != null && _sincronizzaAlbero)
						{
							_pnlSinottico.Misure(IDStr.ToString(), str.Misure);
							_pnlSinottico.Parametri(IDStr.ToString(), str.Parametri);

							AlnoTia.Dati.COSTANTI.StatoStrumento state = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
							if (str.Allarmi.Count == 0)
							{
								state = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
							}
							else
							{
								bool bAllarmi = false;
								IDictionaryEnumerator it = str.Allarmi.GetEnumerator();
								while (it.MoveNext() && !bAllarmi)
								{
									Allarme all = (Allarme)(it.Value);
									bAllarmi = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
								}
								state = (bAllarmi) ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
							}
							_pnlSinottico.Stato(IDStr.ToString(), state);
						}

						// StatoMonitoraggio "10" is set only after a pass that reached this point.
						str.StatoMonitoraggio = "10";
						_strumenti[IDStr] = str;
					}
				}                
			}
			catch (Exception ex)
			{
				STR_OnShowMessage("TerminaMonitoraggioLocale: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
			}
		}

		/// <summary>
		/// Entry point for tree updates from any thread. On a worker thread it takes the tree lock
		/// and queues itself on the UI thread with the lock flag set. On the UI thread it runs the
		/// handler chosen by _statoAlbero and then releases the lock in finally.
		/// </summary>
		private void GestioneAlbero(bool alberoOccupato, string sWho)
		{
			// Tree controls belong to the UI thread, so a call from another thread only takes the
			// lock and reposts itself.
			if (InvokeRequired)
			{
				// Work is queued only while monitoring or reading is active.
				if (_bStrOnMonitoraggio || _bReadOnMonitoraggio)
				{
					try
					{
						if (!alberoOccupato)
						{
							// The lock is taken under the owner name "TREE": first through
							// LiberaAlberoStrumenti(false, true), and if that returns false,
							// through SemaforoAlberoStrumenti. A true result means the tree is
							// held.
							sWho = "TREE";
							alberoOccupato = LiberaAlberoStrumenti(false, true, "TREE");
							if (!alberoOccupato)
							{
								alberoOccupato = SemaforoAlberoStrumenti(true, "TREE");
							}
						}

						if (alberoOccupato)
						{
							// BeginInvoke is asynchronous and passes alberoOccupato = true, so the
							// UI-thread call skips taking the lock and releases it in its finally
							// block.
							GestioneAlberoCbk cbk = new GestioneAlberoCbk(GestioneAlbero);
							BeginInvoke(cbk, alberoOccupato, sWho);
						}
					}
					catch (Exception ex)
					{
						STR_OnShowMessage("GestioneAlbero: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
						// If anything failed after the lock was taken, it is released here,
						// because no UI-thread call will release it.
						if (alberoOccupato)
						{
							LiberaAlberoStrumenti(true, false, sWho);
						}
					}
				}
				else
				{
					// With monitoring stopped, a held lock is released and the pending update is
					// dropped by resetting _statoAlbero.
					if (alberoOccupato)
					{
						LiberaAlberoStrumenti(true, false, sWho);
						_statoAlbero = StatoAlbero.none;
						return;
					}
				}
			}
			else
			{
				try
				{
					// Reached directly on the UI thread, the lock still has to be taken. When
					// reposted from a worker thread it is already held.
					if (!alberoOccupato)
					{
                        sWho = "TREE";
                        alberoOccupato = LiberaAlberoStrumenti(false, true, "TREE");
						if (!alberoOccupato)
						{
							alberoOccupato = SemaforoAlberoStrumenti(true, "TREE");
						}
					}

					if (alberoOccupato)
					{
						try
						{
							// The handler reads the shared fields set by the reading code. These
							// must not change between the repost and this call, or the wrong batch
							// is applied.
							switch (_statoAlbero)
							{
								case StatoAlbero.aggiornaMon:
									switch (_lettMon)
									{
										case BLLibrary.Strumenti.TIPO_LETTURA.MISURA:
											MonitoraggioLocale(_dvMon, _IdStrMon);
											break;
										case BLLibrary.Strumenti.TIPO_LETTURA.ALLARME:
											AllarmiLocali(_dvMon, _IdStrMon);
											break;
										case BLLibrary.Strumenti.TIPO_LETTURA.STATO_NOLINK:
										case BLLibrary.Strumenti.TIPO_LETTURA.ERR_PORTA_SERIALE:
											NoLinkLocale(_dvMon);
											break;
										case BLLibrary.Strumenti.TIPO_LETTURA.ERROR_MODE:
											ErrorModeLocale(_dvMon);
											break;
										case BLLibrary.Strumenti.TIPO_LETTURA.ERROR_RANGEMODE:
											ErrorRangeModeLocale(_dvMon);
											break;
										case BLLibrary.Strumenti.TIPO_LETTURA.TERMINE:
											TerminaMonitoraggioLocale(_dvMon);
											break;
									}
									break;
								case StatoAlbero.aggiornaPolling:
									switch (_lettPolling)
									{
										case BLLibrary.Database.TIPO_LETTURA.ALLARME:
											PollingAllarmi(_dvPolling);
											break;
										case BLLibrary.Database.TIPO_LETTURA.MISURA:
											PollingMisure(_dvPolling);
											break;
										case BLLibrary.Database.TIPO_LETTURA.STATO_INPUT:
											PollingStatoInput(_dvPolling);
											break;
										case BLLibrary.Database.TIPO_LETTURA.TERMINE:
											SpegniStrumenti(_dvPolling);
											// _firstTimeRead is cleared only after a shutdown
											// batch has been applied.
											_firstTimeRead = false;
											break;
										// The three PollingNoLink flags select the variant: all
										// false for link loss, the second flag for ERROR_MODE, the
										// third for ERROR_RANGEMODE and the first for ERR_PORTA_SERIALE.
										case BLLibrary.Database.TIPO_LETTURA.STATO_NOLINK:
											PollingNoLink(_dvPolling, false, false, false);
											break;
										case BLLibrary.Database.TIPO_LETTURA.ERROR_MODE:
											PollingNoLink(_dvPolling, false, true, false);
											break;
										case BLLibrary.Database.TIPO_LETTURA.ERROR_RANGEMODE:
											PollingNoLink(_dvPolling, false, false, true);
											break;
										case BLLibrary.Database.TIPO_LETTURA.ERR_PORTA_SERIALE:
											PollingNoLink(_dvPolling, true, false, false);
											break;
										case BLLibrary.Database.TIPO_LETTURA.STATO_OUTPUT:
											PollingStatoOutput(_dvPolling);
											break;
										case BLLibrary.Database.TIPO_LETTURA.PARAMETRI:
											PollingParametri(_dvPolling);
											break;
									}
									break;
							}
						}
						catch (Exception ex)
						{
							STR_OnShowMessage("GestioneAlbero: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
						}
						// Resetting _statoAlbero after the handler stops the same update from
						// being applied again; this happens only while the lock is held.
						_statoAlbero = StatoAlbero.none;
					}
				}
				catch (Exception ex)
				{
					STR_OnShowMessage("GestioneAlbero: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
				}
				finally
				{

					// The lock is released whenever this call held it, including after a handler
					// exception.
					if (alberoOccupato)
					{
						LiberaAlberoStrumenti(true, false, sWho);
					}
				}
			}
		}

        /// <summary>
        /// Moves queued operator messages into the message dialog. The dialog is created and shown
        /// again when it is missing or hidden, then every queued text is added and the queue is
        /// emptied.
        /// </summary>
        private void timerMsg_Tick(object sender, EventArgs e)
        {
            // _msgLock skips a tick that starts while the previous one is still running, so
            // messages are not added twice.
            if (!_msgLock){
                _msgLock = true;
                if (_msgToUser.Count > 0)
                {
                    if((_dlgMessage==null) || !(_dlgMessage.Visible))
                    {
                        _dlgMessage = new AlnoTia.Dlg.dlgMessage();
                        _dlgMessage.Owner = this;
                        _dlgMessage.Show();                        
                    }
                }
                // _dlgMessage is used only when the queue is not empty, and that is exactly when
                // the block above has made sure a dialog exists.
                for(int ii=0; ii < _msgToUser.Count;ii++)
                {
                    _dlgMessage.AggiungiMessaggio(_msgToUser[ii].ToString());
                }
                _msgToUser.Clear();
                _msgLock = false;
            }
        }

    }
}
