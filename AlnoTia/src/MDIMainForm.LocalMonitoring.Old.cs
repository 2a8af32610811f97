/*
 * Updates the instrument tree, the open monitoring panel and the TPC and sinottico panels from
 * readings given as DataView rows. Instruments are held in _strumenti keyed by device Guid. Each
 * Strumento carries a tree node, a Misure table of measurements and an Allarmi table of alarms
 * keyed by string. AllarmiLocali and MonitoraggioLocale add, age and remove alarms row by row,
 * pick a tree icon code and derive an Abilitato, Prealert or Allarme state for the panels.
 * NoLinkLocale, ErrorModeLocale and ErrorRangeModeLocale strip measures and mark the instrument
 * with a link or error state, and TerminaMonitoraggioLocale resets the nodes and closes the
 * monitoring panel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net.Mail;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32 ;

using DBLibrary ;
using BLLibrary;
using PeltaDex;


using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.UltraChart.Resources;

using C1.Win.C1Command;

using AlnoTia.Dati ;
using AlnoTia.pnl ;
using System.Data.Common;
using System.Web.Services.Protocols;
using StatoStrumento = AlnoTia.Dati.COSTANTI.StatoStrumento;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{		
		//########################################################
		#region Gestione allarmi evento
		//########################################################

		private void AllarmiLocali(DataView dtLett, Guid IDStr)
		{
			// Icon code passed to RefreshIconeAlbero after the loop; it stays 0 unless some alarm
			// becomes visible in this batch, and then it is 2.
			int interval = 0 ;
			// Readings for a device id not in _strumenti are ignored, and nothing is updated.
			if(_strumenti.Contains(IDStr))
			{
				Strumento str = (Strumento)_strumenti[IDStr] ;
				// Alarms are shown as child nodes of the instrument node, so an instrument without
				// a node is skipped entirely.
				if(str.treeNode != null)
				{
					for(int i = 0 ; i < dtLett.Count; i++)
					{
						if(dtLett[i] != null)
						{
							DataRowView dr = (DataRowView)dtLett[i];
							// The view may hold rows of other devices; only rows with a value that
							// belong to IDStr are processed.
							if(dr["VALORE"] != DBNull.Value  && (Guid)dr["IDDISPOSITIVO"] == IDStr)
							{
								// Three cases, chosen by STATO and by whether the row ID is
								// already in str.Allarmi: a new active alarm, an ongoing active
								// alarm, or a cleared alarm. A non-"A" row with no stored alarm
								// changes nothing.
								if(dr["STATO"].ToString() == "A" && !str.Allarmi.Contains(dr["ID"].ToString()))
								{
									// Any leftover child node with this key is dropped first, so
									// only the freshly created node carries the row ID.
									if(str.treeNode.Nodes.Exists(dr["ID"].ToString()))
									{
										UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString()] ;
										upNode.Remove() ;
									}

									Allarme all = new Allarme ();
									all.idVar			= (Guid) dr["IDVAR"];
									all.Nome			= dr["NOME"].ToString();
									// A null DESCRIUTENTE falls back to NOME.
									all.DescriUtente	= ( dr["DESCRIUTENTE"] == DBNull.Value ? dr["NOME"].ToString() : dr["DESCRIUTENTE"].ToString() );
									// Flags are true only for the exact text "S"; any other value,
									// including null, gives false.
									all.Visualizza		= ( dr["VISUALIZZA"].ToString().CompareTo("S") == 0 );
									all.Salva			= ( dr["SALVA"].ToString().CompareTo("S") == 0 );
									// A null ORDINE_VIS gives order 1; other values are parsed
									// from their text, so non-numeric text throws FormatException.
									if(dr["ORDINE_VIS"] == DBNull.Value)
									{
										all.nrOrder			= 1;
									}
									else
									{
										all.nrOrder			= short.Parse(dr["ORDINE_VIS"].ToString());
									}
									
									// The node key is the row ID string, the same key used in
									// str.Allarmi, which lets the later branches find and remove
									// both together.
									all.treeNode = str.treeNode.Nodes.Add(dr["ID"].ToString(), all.Nome);
									all.treeNode.Override.NodeAppearance.ForeColor = Color.Orange ;

									// TimeAlarm marks first detection; later readings compute the
									// alarm's age from it.
									all.TimeAlarm 			= DateTime.Now;
									all.Timer_CountDown 	= new TimeSpan(0,0,0,0,0);
									// The delay is compared against TotalMinutes, so it is in
									// minutes; null becomes 0.
									all.Prealarm_Time		= ( dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0);

									str.Allarmi.Add(dr["ID"].ToString(), all);

									// Timer_CountDown was just set to zero, so this test passes
									// only when RITARDO_ALLARME is null, zero or negative; with a
									// positive delay a new alarm stays hidden until a later reading.
									if(all.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0))
									{
										all.treeNode.Text		= all.Nome + " - " + (int)all.Timer_CountDown.TotalMinutes + " min" ;
										all.treeNode.Visible	= true ;
										interval 				= 2 ;
									}
								}
								else if(dr["STATO"].ToString() == "A" && str.Allarmi.Contains(dr["ID"].ToString()))
								{
									Allarme all = (Allarme) str.Allarmi[dr["ID"].ToString()];
									// Age since first detection, e.g. TimeAlarm 10:00:00 and now
									// 10:07:30 give 7.5 minutes, shown as "Nome - 7 min" because
									// the int cast truncates.
									all.Timer_CountDown = DateTime.Now.Subtract(all.TimeAlarm);
									all.treeNode.Text			= all.Nome + " - " + (int)all.Timer_CountDown.TotalMinutes + " min" ;
									
									// Re-attaches a node that left the tree, for example after
									// NoLinkLocale cleared the instrument's child nodes while the
									// alarm entry stayed in Allarmi.
									if(!str.treeNode.Nodes.Contains(all.treeNode))
									{
										str.treeNode.Nodes.Add(all.treeNode);
									}

									// Strictly greater here, unlike the >= used for new alarms:
									// with a 5-minute delay, an alarm aged exactly 5.0 minutes
									// does not yet set interval to 2 in this branch.
									if(all.Timer_CountDown.TotalMinutes > (dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0))
									{
										all.treeNode.Text			= all.Nome + " - " + (int)all.Timer_CountDown.TotalMinutes + " min" ;
										all.treeNode.Visible	= true ;
										interval 				= 2 ;
									}
									
									str.Allarmi[dr["ID"].ToString()] = all;

									// Fractional minutes are written back into the reading row,
									// e.g. 7.5, and the error handlers later show this as the
									// TIMER suffix.
									dr["TIMER"] = all.Timer_CountDown.TotalMinutes;
								}
								else if(dr["STATO"].ToString() != "A" && str.Allarmi.Contains(dr["ID"].ToString()))
								{
									Allarme all = (Allarme)str.Allarmi[dr["ID"].ToString()];
									// Cleared alarm: its node is removed, its entry is dropped and
									// TIMER is reset to null.
									if(str.treeNode.Nodes.Exists(dr["ID"].ToString()))
									{
										UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString()] ;
										upNode.Remove() ;
									}
									
									str.Allarmi.Remove(dr["ID"].ToString());
									dr["TIMER"] = DBNull.Value;
								}
							}
						}
					}

					// Called once after the whole batch, so a single icon reflects every row;
					// interval is 0 or 2 here.
					RefreshIconeAlbero(str.treeNode, interval, true, true, true, true) ;

                    int currWPIndex = -1 ;
					// The monitoring work panel is updated only when it is open and shows this
					// instrument, compared through the Guid's string form.
					if(_currStrument != string.Empty &&	FindPanel(_PNLMON, out currWPIndex) && _currStrument == IDStr.ToString())
					{
						((pnlStrumento)pnlWork.Controls[currWPIndex]).Allarmi = str.Allarmi ;
					}

                    // State rule: no alarms gives Abilitato; otherwise Allarme if any alarm has
                    // aged to at least its Prealarm_Time, else Prealert. E.g. two alarms, both 3
                    // minutes old, with delays 10 and 0: the second meets 3 >= 0, so the state is
                    // Allarme.
                    if (_pnlTPC != null && _sincronizzaAlbero)
                    {
                        StatoStrumento stato = StatoStrumento.None;
                        if (str.Allarmi.Count == 0)
                        {
                            stato = StatoStrumento.Abilitato;
                        }
                        else
                        {
                            bool bAll = false;
                            IDictionaryEnumerator itemDict = str.Allarmi.GetEnumerator();
                            // The scan stops at the first alarm that meets its delay.
                            while (itemDict.MoveNext() && !bAll)
                            {
                                Allarme all = (Allarme)itemDict.Value;
                                bAll = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
                            }

                            stato = (StatoStrumento)(bAll? StatoStrumento.Allarme : StatoStrumento.Prealert);
                        }

                        _pnlTPC.Allarme(IDStr.ToString(), stato == StatoStrumento.Allarme);

                       // IO instruments also get their alarms passed one by one with the code "A".
                       if (str.IsStrumentoIO) _pnlTPC.Stati(IDStr.ToString(), str.Allarmi, "A");

                        _pnlTPC.Stato(IDStr.ToString(), stato);
                        // The sinottico receives the same state only when it is enabled and
                        // created.
                        if (_bSinottico_abilitato && _pnlSinottico != null)
                            _pnlSinottico.Stato(IDStr.ToString(), stato);
                    }

					// Stores the updated instrument back under its key.
					_strumenti[IDStr] = str;
				}
			}		
		}

		#endregion Gestione allarmi evento

		#region Gestione comunicazioni con strumento

		/// <summary>
		/// Alarm entries in str.Allarmi are kept; only their nodes leave the tree, and the alarm
		/// handlers re-attach them on a later reading.
		/// </summary>
		private void NoLinkLocale(DataView dtLett)
		{
			for(int i = 0 ; i < dtLett.Count; i++)
			{
				if(dtLett[i] != null)
				{
					DataRowView dr = (DataRowView)dtLett[i];
						try
						{
							// The boxed Guid from the row matches the Guid keys of _strumenti,
							// because Hashtable compares keys with Equals.
							if(_strumenti.Contains(dr["IDDISPOSITIVO"]))
							{
								Strumento str = (Strumento)_strumenti[dr["IDDISPOSITIVO"]] ;
								str.treeNode.Nodes.Clear();
								str.Misure.Clear();
								// When the view has a TIMER column, its minutes follow the
								// description, e.g. "Descri - 12  min"; a null TIMER prints as
								// empty text.
								if(dtLett.Table.Columns.Contains("TIMER"))
								{
									str.treeNode.Text = str.Descri + " - " + dr["TIMER"].ToString() + "  min" ;
								}
								else
								{
									str.treeNode.Text = str.Descri ;
								}
								// Icon code 1 marks the missing link, while the error handlers
								// pass ICONA_ERRORMODE or ICONA_ERRORRANGEMODE.
								RefreshIconeAlbero(str.treeNode, 1, true, true, false, true) ;

								_strumenti[dr["IDDISPOSITIVO"]] = str;

								if (_pnlTPC != null && _sincronizzaAlbero)
								{
                                    _pnlTPC.Stato(str.idDispositivo.ToString(), StatoStrumento.NoLinlk);
                                    if (_bSinottico_abilitato && _pnlSinottico != null)
                                        _pnlSinottico.Stato(str.idDispositivo.ToString(), StatoStrumento.NoLinlk);
								}
							}
						}
						catch(Exception exc)
						{
							// A failure is reported per row, and the loop goes on with the next
							// row.
							STR_OnShowMessage("NoLinkLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
						}
				}
			}
		}

		/// <summary>
		/// Same steps as NoLinkLocale, but with the error-mode icon and the ErrorMode state.
		/// </summary>
		private void ErrorModeLocale(DataView dtLett)
		{
			for(int i = 0 ; i < dtLett.Count; i++)
			{
				if(dtLett[i] != null)
				{
					DataRowView dr = (DataRowView)dtLett[i];
					try
					{
						if(_strumenti.Contains(dr["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[dr["IDDISPOSITIVO"]] ;
							str.treeNode.Nodes.Clear();
							str.Misure.Clear();
							if(dtLett.Table.Columns.Contains("TIMER"))
							{
								str.treeNode.Text = str.Descri + " - " + dr["TIMER"].ToString() + "  min" ;
							}
							else
							{
								str.treeNode.Text = str.Descri ;
							}
							RefreshIconeAlbero(str.treeNode, ICONA_ERRORMODE, true, true, false, true) ;

							_strumenti[dr["IDDISPOSITIVO"]] = str;
							
							if(_pnlTPC != null && _sincronizzaAlbero)
							{
                                _pnlTPC.Stato(str.idDispositivo.ToString(), StatoStrumento.ErrorMode);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                    _pnlSinottico.Stato(str.idDispositivo.ToString(), StatoStrumento.ErrorMode);
							}
						}
					}
					catch(Exception exc)
					{
						STR_OnShowMessage("ErrorRangeModeLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
					}
				}
			}
		}

		/// <summary>
		/// Same steps as NoLinkLocale, but with the range-error icon and the ErrorRangeMode state.
		/// </summary>
		private void ErrorRangeModeLocale(DataView dtLett)
		{
			for(int i = 0 ; i < dtLett.Count; i++)
			{
				if(dtLett[i] != null)
				{
					DataRowView dr = (DataRowView)dtLett[i];
					try
					{
						if(_strumenti.Contains(dr["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[dr["IDDISPOSITIVO"]] ;
							str.treeNode.Nodes.Clear();
							str.Misure.Clear();
							if(dtLett.Table.Columns.Contains("TIMER"))
							{
								str.treeNode.Text = str.Descri + " - " + dr["TIMER"].ToString() + "  min" ;
							}
							else
							{
								str.treeNode.Text = str.Descri ;
							}
							RefreshIconeAlbero(str.treeNode, ICONA_ERRORRANGEMODE, true, true, false, true) ;

							_strumenti[dr["IDDISPOSITIVO"]] = str;
							
							if(_pnlTPC != null && _sincronizzaAlbero)
							{
                                _pnlTPC.Stato(str.idDispositivo.ToString(), StatoStrumento.ErrorRangeMode);
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                    _pnlSinottico.Stato(str.idDispositivo.ToString(), StatoStrumento.ErrorRangeMode);
								
							}
						}
					}
					catch(Exception exc)
					{
						STR_OnShowMessage("ErrorModeLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
					}
				}
			}
		}

		/// <summary>
		/// Resets each listed instrument to its bare description with no icon, no child nodes, no
		/// measures and no detail rows. Alarm entries and the TPC and sinottico states are left
		/// unchanged.
		/// </summary>
		private void TerminaMonitoraggioLocale(DataView dtLett)
		{
			for(int i = 0 ; i < dtLett.Count; i++)
			{
				if(dtLett[i] != null)
				{
					DataRowView dr = (DataRowView)dtLett[i];
					try
					{
						if(_strumenti.Contains(dr["IDDISPOSITIVO"]))
						{
							Strumento str = (Strumento)_strumenti[dr["IDDISPOSITIVO"]] ;
							str.treeNode.Text = str.Descri;
							str.treeNode.Nodes.Clear();
							str.treeNode.Override.NodeAppearance.Image = -1;
							str.Misure.Clear();
							str.Dettagli.Rows.Clear();

							_strumenti[dr["IDDISPOSITIVO"]] = str;
						}
					}
					catch(Exception exc)
					{
						STR_OnShowMessage("TerminaMonitoraggioLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
					}
				}
			}
			//
			// ha fermato il monitoraggio del processo in corso
			//

			int currWPIndex = -1 ;
			// The monitoring panel is closed whenever it is open, whichever instrument it shows;
			// the index returned by FindPanel is not needed here.
			if(FindPanel(_PNLMON, out currWPIndex)) 
			{
				ChiudiCurrentWorkPanel();
			}
						
		}

        /// <summary>
        /// Handles measurement readings for non-IO instruments. Each measure row can raise one
        /// threshold alarm, keyed by the row ID plus "-22" for the maximum or "-21" for the
        /// minimum. Only one of the two is kept at a time.
        /// </summary>
        private void MonitoraggioLocale(DataView dtLett, Guid IDStr)
		{		
			try
			{
				int interval = 0 ;

				if(_strumenti.Contains(IDStr))
				{
					Strumento str = (Strumento)_strumenti[IDStr] ;
					// IO instruments are skipped here; their alarms are handled in AllarmiLocali.
					if(str.treeNode != null && !str.IsStrumentoIO)
					{
						for(int i = 0 ; i < dtLett.Count; i++)
						{						
							if(dtLett[i] != null)
							{
								DataRowView dr = (DataRowView)dtLett[i];

								if(dr["VALORE"] != DBNull.Value && (Guid)dr["IDDISPOSITIVO"] == IDStr)
								{
									try
									{
										Misura mis;
										// Misure is keyed by the boxed Guid of the row ID, the
										// same value later stored as mis.idVar, so the lookup
										// matches on the next reading.
										if(!str.Misure.Contains(dr["ID"]))
										{
											mis				= new Misura();
											mis.idVar		= (Guid) dr["ID"];
                                            mis.Nome		= (dr["NOME"].ToString());
                                            mis.Principale	= ( dr["PRINCIPALE"].ToString().CompareTo("S") == 0 );

                                            mis.Visualizza	= ( dr["VISUALIZZA"].ToString().CompareTo("S") == 0 );
											mis.Salva		= ( dr["SALVA"].ToString().CompareTo("S") == 0 );
											// Only principal measures get a tree node; the others
											// are kept only in Misure for the panels.
											if(mis.Principale) 
												mis.treeNode	= str.treeNode.Nodes.Add(mis.idVar.ToString(), mis.Nome) ;
											if(dr["VALORE"] != DBNull.Value)
											{
												mis.Valore		= (double) dr["VALORE"];
											}
											mis.UdM = dr["UDM"].ToString() ;
											// Direct (short) unboxing needs Int16 columns; any
											// other type throws, and the inner catch reports it
											// while the alarm checks for the same row still run.
											mis.nrOrder = (dr["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"]);
											mis.nrDisplay= (dr["DISPLAYNR"] == DBNull.Value ? (short)0 : (short)dr["DISPLAYNR"]);
											mis.Decimali= (dr["DECIMALI"] == DBNull.Value ? (short)0 : (short)dr["DECIMALI"]);
											str.Misure.Add(mis.idVar, mis);
										}
										else
										{
											// A known measure only gets its value refreshed; name,
											// flags and order stay as read the first time.
											mis				= (Misura) str.Misure[dr["ID"]];
                                            mis.Valore		= (double) dr["VALORE"];
											str.Misure[dr["ID"]] = mis;
										}
									
										// E.g. a principal measure "Temp" of 21.5 with unit "C"
										// shows as "Temp = 21.5 C".
										if(mis.Principale && mis.treeNode != null)
											mis.treeNode.Text = mis.Nome + " = " + mis.Valore.ToString() + " " + mis.UdM	;
									}
									catch(Exception exc)
									{
										STR_OnShowMessage("TerminaMonitoraggioLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
									}
						
									// STATO "22" is the maximum-threshold case and "21" the
									// minimum; any other status clears both alarms of the measure.
									if(dr["STATO"].ToString() == "22")
									{
										Allarme all;
                                        if (!str.Allarmi.Contains(dr["ID"].ToString() + "-22"))
										{
											// On a switch from minimum to maximum, the "-21" node
											// and entry are removed, so a measure never shows both
											// alarms.
											if(str.treeNode.Nodes.Exists(dr["ID"].ToString() + "-21"))
											{
												UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString() + "-21"] ;
												upNode.Remove() ;
											}
											
                                            // The Hashtable indexer yields null for a missing key,
                                            // so Remove runs only when an entry exists.
                                            if(str.Allarmi[dr["ID"].ToString() + "-21"]!=null)
												str.Allarmi.Remove(dr["ID"].ToString() + "-21");
									
											all = new Allarme ();
											all.idVar		= (Guid) dr["IDVAR"];
											all.Nome		= resourceMan.getString("AllarmeMassima", "Allarme massima") + " " + dr["NOME"];
											all.DescriUtente= string.Empty ;
											all.Salva		= false ;
											all.Visualizza	= true;

											all.treeNode = str.treeNode.Nodes.Add(dr["ID"].ToString() + "-22", all.Nome);
											all.treeNode.Override.NodeAppearance.ForeColor = Color.Red ;

											all.Timer_CountDown = new TimeSpan(0,0,0,0,0);
											all.Prealarm_Time	= ( dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0);
											all.TimeAlarm		= DateTime.Now;

											str.Allarmi.Add(dr["ID"].ToString() + "-22", all);
                                        }
										else
										{
											all	= (Allarme) str.Allarmi[dr["ID"].ToString() + "-22"];
											// A stored alarm without a node gets a new one; a
											// detached node is put back under the instrument.
											if(all.treeNode == null)
											{
												all.treeNode = str.treeNode.Nodes.Add(dr["ID"].ToString() + "-22", all.Nome);
												all.treeNode.Override.NodeAppearance.ForeColor = Color.Red ;
											}
											else if(!str.treeNode.Nodes.Contains(all.treeNode))
											{
												str.treeNode.Nodes.Add(all.treeNode);
											}
											
											all.Timer_CountDown	= DateTime.Now.Subtract(all.TimeAlarm);

											str.Allarmi[dr["ID"].ToString() + "-22"] = all;
										}
								
										all.treeNode.Text		= all.Nome + " - " + (int)all.Timer_CountDown.TotalMinutes + " min" ;
										// The node stays hidden until the alarm has aged to its
										// delay, e.g. with a 5-minute delay an alarm 3.2 minutes
										// old shows "… - 3 min" but stays hidden until 5.0; with
										// delay 0 it shows at once.
										all.treeNode.Visible	= (all.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0));

										if(all.treeNode.Visible)
											interval = 4 ;

										dr["TIMER"] = all.Timer_CountDown.TotalMinutes;
									}
									else if(dr["STATO"].ToString() == "21")
									{
										Allarme all;
                                        if (!str.Allarmi.Contains(dr["ID"].ToString() + "-21"))
										{
											if(str.treeNode.Nodes.Exists(dr["ID"].ToString() + "-22"))
											{
												UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString() + "-22"] ;
												upNode.Remove() ;
											}

                                            if(str.Allarmi[dr["ID"].ToString() + "-22"]!=null)
										        str.Allarmi.Remove(dr["ID"].ToString() + "-22");
									
											all = new Allarme ();
											all.idVar		= (Guid) dr["IDVAR"];
											all.Nome		= resourceMan.getString("AllarmeMinima", "Allarme minima") + " " + dr["NOME"];
											all.DescriUtente= string.Empty ;
											all.Salva		= false ;
											all.Visualizza	= true;

											all.treeNode = str.treeNode.Nodes.Add(dr["ID"].ToString() + "-21", all.Nome);
											all.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue ;

											all.Timer_CountDown = new TimeSpan(0,0,0,0,0);
											all.Prealarm_Time	= ( dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0);
											all.TimeAlarm		= DateTime.Now;

											str.Allarmi.Add(dr["ID"].ToString() + "-21", all);
                                        }
										else
										{
											all	= (Allarme) str.Allarmi[dr["ID"].ToString() + "-21"];
											if(all.treeNode == null)
											{
												all.treeNode = str.treeNode.Nodes.Add(dr["ID"].ToString() + "-21", all.Nome);
												all.treeNode.Override.NodeAppearance.ForeColor = Color.DeepSkyBlue ;
											}
											else if(!str.treeNode.Nodes.Contains(all.treeNode))
											{
												str.treeNode.Nodes.Add(all.treeNode);
											}
											
											all.Timer_CountDown	= DateTime.Now.Subtract(all.TimeAlarm);

											str.Allarmi[dr["ID"].ToString() + "-21"] = all;
										}

										all.treeNode.Text		= all.Nome + " - " + (int)all.Timer_CountDown.TotalMinutes + " min" ;
										all.treeNode.Visible	= (all.Timer_CountDown.TotalMinutes >= (dr["RITARDO_ALLARME"] != DBNull.Value ? (int)dr["RITARDO_ALLARME"] : 0));

										if(all.treeNode.Visible)
											interval = 3 ;

										dr["TIMER"] = all.Timer_CountDown.TotalMinutes;
									}
									else
									{			
                                        // A normal status removes any maximum or minimum alarm of
                                        // this measure from both the tree and Allarmi.
                                        if (str.treeNode.Nodes.Exists(dr["ID"].ToString() + "-22"))
										{
											UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString() + "-22"] ;
											upNode.Remove() ;
										}

                                        if (str.Allarmi[dr["ID"].ToString() + "-22"]!=null)
										    str.Allarmi.Remove(dr["ID"].ToString() + "-22");
								
										if(str.treeNode.Nodes.Exists(dr["ID"].ToString() + "-21"))
										{
											UltraTreeNode upNode = str.treeNode.Nodes[dr["ID"].ToString() + "-21"] ;
											upNode.Remove() ;
										}

                                        if(str.Allarmi[dr["ID"].ToString() + "-21"]!=null)
										    str.Allarmi.Remove(dr["ID"].ToString() + "-21");

										dr["TIMER"] = DBNull.Value;
									}	
								}
							}
						}

						//
						// aggiorna la descrizione principale del noide dello strumento
						//
						if( str.treeNode.Text != str.Descri)
						{
							// Restores the plain description, for example replacing the minutes
							// suffix written by NoLinkLocale or the error handlers.
							str.treeNode.Text = str.Descri;
						}

						RefreshIconeAlbero(str.treeNode, interval, true, true, false, true) ;

						//
						// Aggiorna il world panel monitoraggio
						//
						int currWPIndex = -1 ;
						// An open monitoring panel for this instrument gets both the measures and
						// the alarms.
						if(_currStrument != string.Empty &&	FindPanel(_PNLMON, out currWPIndex) && _currStrument == IDStr.ToString())
						{
							((pnlStrumento)pnlWork.Controls[currWPIndex]).Misure = str.Misure ;
							((pnlStrumento)pnlWork.Controls[currWPIndex]).Allarmi = str.Allarmi ;
						}
						
						//
						// Aggiorna il pannello del TPC
						//
						if(_pnlTPC != null && _sincronizzaAlbero )
						{
							// The TPC panel gets measures and parameters first, then a state
							// derived by the same rule as in AllarmiLocali.
							_pnlTPC.Misure(IDStr.ToString(), str.Misure) ;
							_pnlTPC.Parametri(IDStr.ToString(), str.Parametri) ;

							StatoStrumento stato = StatoStrumento.None;
							if(str.Allarmi.Count == 0)
							{
								stato = StatoStrumento.Abilitato;
							}
							else
							{
								bool bAll = false;
								IDictionaryEnumerator itemDict = str.Allarmi.GetEnumerator();
								while(itemDict.MoveNext() && !bAll)
								{
									Allarme all = (Allarme)itemDict.Value;
									bAll = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
								}

								stato = (StatoStrumento)((bAll? StatoStrumento.Allarme : StatoStrumento.Prealert));
							}
							_pnlTPC.Allarme(IDStr.ToString(), (stato == StatoStrumento.Allarme));
							_pnlTPC.Stato(IDStr.ToString(), stato);
						}

						//
						// Aggiorna il pannello del sinottico
						//
						if(_bSinottico_abilitato && _pnlSinottico != null &&  _sincronizzaAlbero )
						{
							// The sinottico derives its own state with the same rule, and only
							// while tree synchronisation is on.
							_pnlSinottico.Misure(IDStr.ToString(), str.Misure) ;
							_pnlSinottico.Parametri(IDStr.ToString(), str.Parametri) ;

							StatoStrumento stato = StatoStrumento.None;
							if(str.Allarmi.Count == 0)
							{
								stato = StatoStrumento.Abilitato;
							}
							else
							{
								bool bAll = false;
								IDictionaryEnumerator itemDict = str.Allarmi.GetEnumerator();
								while(itemDict.MoveNext() && !bAll)
								{
									Allarme all = (Allarme)itemDict.Value;
									bAll = (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time);
								}

								stato = (StatoStrumento)((bAll? StatoStrumento.Allarme : StatoStrumento.Prealert));
							}
							_pnlSinottico.Stato(IDStr.ToString(), stato);
						}

						// Stores the updated instrument back under its key.
						_strumenti[IDStr] = str;
					}
				}
			}
			catch(Exception exc)
			{
				// The outer catch covers failures outside the per-measure block, such as the alarm
				// branches, and reports them.
				STR_OnShowMessage("TerminaMonitoraggioLocale: " + exc.Message  + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
			}
		}

		#endregion  Gestione comunicazioni con strumento	

	}	
}
