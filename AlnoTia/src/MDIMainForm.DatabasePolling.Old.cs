/*
 * Reacts to reads from the remote monitoring database and its web service on behalf of the main
 * form. PollingAllarmi walks alarm rows grouped by device. Each time the device id changes, it
 * flushes the previous instrument: queued mails, tree icon and text, the open monitor panel,
 * control panel and synoptic state, and a write-back into _strumenti. It then loads the next
 * instrument, and one more flush after the loop handles the last device. DB_OnPolling dispatches
 * each read type, handing data reads to GestioneAlbero through _dvPolling and _lettPolling once
 * the instrument tree is acquired. GestioneDB_Polling switches polling on or off, and
 * DB_OnDBRequireWS fetches, runs, logs and removes remote commands grouped by request.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using PeltaDex;
using BLLibrary;
using DBLibrary.Dati;
using AlnoTia.Dati.COSTANTI;
using AlnoTia.WSConfiguration;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region "---Eventi Polling---"
		/// <summary>
		/// Metodo chiamato dopo che per lo specifico strumento è stato effettuato il polling dal DB di monitoraggio remoto.	
		/// </summary>
		/// <param name="dvPoll"></param>
		private void PollingAllarmi(System.Data.DataView dvPoll)
		{
			// Icon code passed to RefreshIconeAlbero for the current device: reset to 0 for each
			// device and set to 2 once any of its alarms has reached its prealarm delay.
			int iUpdIcon	= 0;
			// This initial instance is never flushed, because a flush needs a non-empty
			// idDispositivo and bFind true, and both are set only after a lookup has assigned s.
			Strumento s = new Strumento();
			bool bFind		= false;
			Guid idDispositivo = Guid.Empty;
			// Parallel lists filled only when an existing alarm first reaches its delay:
			// idVarToSend holds the variable ids for the mail call, and idVarIdtoSend holds the
			// row IDs used to find each Allarme again if mailing fails.
			ArrayList idVarToSend = new ArrayList();
			ArrayList idVarIdtoSend = new ArrayList();
			try
			{   
				// A new group is detected only when IDDISPOSITIVO differs from the previous row,
				// so rows of one device are expected to be contiguous; a device that appears again
				// later is reloaded and flushed a second time.
				foreach(DataRowView r in dvPoll)
				{
					if(idDispositivo != new Guid(r["IDDISPOSITIVO"].ToString()))
					{
						// False on the first row, when no earlier device exists to flush.
						if(idDispositivo != Guid.Empty)
						{
							#region "---Info Strumento---"
							//Valuto se l'esecuzione precedente è andata a buon fine
							if(bFind && !s.InErrPC)
							{
							 					
							#region "---Lettura valori scaricati dal Polling---"
								//Valuto se è stato raggiungo il limiti di allarme restituito dal PC
								if(idVarToSend.Count > 0)
								{
									string msg = string.Empty;
									// STR_OnSendMail reports success through its return value and
									// fills msg with the event text that is then stored as an "A"
									// event.
									if(STR_OnSendMail( s.idDispositivo,idVarToSend  , null, out msg))
									{
										// Because || short-circuits, AddEventi is not called at
										// all once REMOTE_ALARM_SendMail is already true. The
										// first argument is the key three tree levels above the
										// instrument, the same key that PollingERRPC parses as a
										// node Guid.
										s.REMOTE_ALARM_SendMail = s.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(this._conn.connectionString, s.treeNode.Parent.Parent.Parent.Key, s.Porta , s.idModulo , s.idDispositivo , s.Indirizzo , msg , "A" , DateTime.Now , true);												
									}
									else
									{
										//se non ha inviato le mail per allarme remoto, le invia al prossimo giro
										for(int iAllarmeIndex= 0 ; iAllarmeIndex < idVarIdtoSend.Count; iAllarmeIndex ++)
										{
											// Each queued alarm is read, has SendMail cleared and
											// is stored back under its row ID, so the next poll
											// that still sees it active and past its delay queues
											// the mail again.
											Allarme a = (Allarme)s.Allarmi[idVarIdtoSend[iAllarmeIndex].ToString()];
											a.SendMail = false;
											s.Allarmi[idVarIdtoSend[iAllarmeIndex].ToString()] = a;
										}
									}
								}
								#endregion
							#region "---Aggiorno Albero/Pannelli---"
								//Aggiorno icona dell'albero
								if(s.treeNode != null)
								{
									// iUpdIcon is 2 here if any alarm of this device reached its
									// delay during this poll, otherwise 0.
									this.RefreshIconeAlbero(s.treeNode, iUpdIcon, true, true, true, true);
									if(s.treeNode.Text != s.Descri)
									{
										s.treeNode.Text = s.Descri;
									}
								}

								int iPosPan = -1;


								// The monitor panel is refreshed only when it is open and
								// currently shows this very device, so it shares the same alarm
								// table.
								if((this._currStrument != string.Empty) && this.FindPanel(_PNLMON , out iPosPan))
								{			
									if(this._currStrument == idDispositivo.ToString())
									{
										((pnl.pnlStrumento)this.pnlWork.Controls[iPosPan]).Allarmi = s.Allarmi;
									}

								}
							#endregion

								#region "---Aggiorno Pannelli di Controllo---"
								//Aggiorno il pannello di controllo se innescato
								//Panello TPC
								if(this._pnlTPC != null )
								{
									StatoStrumento stato = StatoStrumento.None;
										
									// A device with no alarms counts as Abilitato; otherwise it
									// becomes Allarme only if at least one alarm has run for its
									// Prealarm_Time. Example: a single alarm with a delay of 5
									// gives Abilitato after 3 minutes and Allarme after 5.
									if(s.Allarmi.Count == 0)
									{
										stato = StatoStrumento.Abilitato;
									}
									else
									{
										//se non c'è ancora un allarme valido non cambio lo stato
										bool bExitAllarmi = false;
										IDictionaryEnumerator ienumAllarmi = s.Allarmi.GetEnumerator(); 
										// The scan stops at the first alarm that has reached its
										// delay.
										while( ienumAllarmi.MoveNext() && !bExitAllarmi)
										{
											Allarme a = (Allarme)ienumAllarmi.Value;
											bExitAllarmi = (a.Timer_CountDown.TotalMinutes >= a.Prealarm_Time);
										}
										stato = (bExitAllarmi == true)?StatoStrumento.Allarme:StatoStrumento.Abilitato;
									}

									this._pnlTPC.Allarme(idDispositivo.ToString() , stato == StatoStrumento.Allarme);
									if(s.IsStrumentoIO)
									{
										// IO instruments also pass their whole alarm table with
										// state code "A".
										this._pnlTPC.Stati(idDispositivo.ToString() , s.Allarmi , "A" );
									}
									this._pnlTPC.Stato(idDispositivo.ToString() , stato);
											
									//Sinottico
									if( this._bSinottico_abilitato && this._pnlSinottico != null)
									{
										// The synoptic is updated only when it is enabled and its
										// panel exists.
										this._pnlSinottico.Stato(idDispositivo.ToString() , stato);
									}
								}
								#endregion
								//Memorizzo la struttura
								this._strumenti[idDispositivo] = s;
							}
							#endregion
						}

						//Prendo il nuovo idDispositivo
						idDispositivo = new Guid(r["IDDISPOSITIVO"].ToString());

						#region "---Inizio Lettura nuovo idDispositivo---"
						// If the device is unknown, AggiornaStrumentiRemoti is called once and the
						// lookup is retried; if it is still missing, bFind stays false and all
						// rows of this group are ignored.
						if(this._strumenti.Contains(idDispositivo))
						{
							bFind = true;
							s = (Strumento)this._strumenti[idDispositivo];
						}
						else
						{
							bFind = false;
							this.AggiornaStrumentiRemoti();
							//Ri-controllo l'esistenza dello strumento nella Hash
							if(this._strumenti.Contains(idDispositivo))
							{
								bFind = true;
								s = (Strumento)this._strumenti[idDispositivo];
							}
						}
						// Accumulators are reset for every new device, whether or not it was
						// found.
						idVarToSend.Clear();
						idVarIdtoSend.Clear();
						iUpdIcon = 0;
						#endregion
					}
					#region "---Info Allarmi---"
					// Rows apply only to a known instrument that is not in PC error, has a tree
					// node and has a non-null VALORE. The last test unboxes IDDISPOSITIVO directly
					// as Guid, so that column must hold Guid values; otherwise the exception ends
					// the whole poll in the catch below.
					if(bFind && !s.InErrPC && s.treeNode != null
						&& r["VALORE"] != DBNull.Value	&& (Guid)r["IDDISPOSITIVO"] == idDispositivo)
					{
						// There are three cases: a newly active alarm, an already tracked active
						// alarm, and a tracked alarm that is no longer "A". A non-active row for
						// an untracked ID changes nothing.
						if(r["STATO"].ToString() == "A" && !s.Allarmi.Contains(r["ID"].ToString()))
						{
							//Cancello il vecchio allarme
							if(s.treeNode.Nodes.Exists(r["ID"].ToString()))
							{
								// Any tree node left under the same ID is removed before the new
								// one is added with that key.
								Infragistics.Win.UltraWinTree.UltraTreeNode o = s.treeNode.Nodes[r["ID"].ToString()];
								o.Remove();
							}
							//valore dell'allarme
							Allarme a = new Allarme();
							a.idVar = (Guid)r["IDVAR"];
							
							a.Nome = r["NOME"].ToString();
							// A missing DESCRIUTENTE falls back to NOME; the flags are true only
							// for the exact value "S".
							a.DescriUtente = (r["DESCRIUTENTE"] == DBNull.Value)?r["NOME"].ToString():r["DESCRIUTENTE"].ToString() ;
							a.Visualizza = (r["VISUALIZZA"].ToString().CompareTo("S") == 0);
							a.Salva =  (r["SALVA"].ToString().CompareTo("S") == 0);
							if(r["ORDINE_VIS"] == DBNull.Value)
							{
								// Display order defaults to 1 when ORDINE_VIS is null.
								a.nrOrder = 1;
							}
							else
							{
								a.nrOrder = short.Parse(r["ORDINE_VIS"].ToString());
							}
							
							// The alarm node is keyed by the row ID and shown in orange.
							a.treeNode = s.treeNode.Nodes.Add(r["ID"].ToString() , a.Nome);			
							a.treeNode.Override.NodeAppearance.ForeColor = Color.Orange;
							
							a.TimeAlarm = DateTime.Now;
							// TimeAlarm minus itself is a zero TimeSpan, so a new alarm starts at
							// 0 minutes. It shows its minutes and raises iUpdIcon at once only
							// when RITARDO_ALLARME is null, 0 or negative. No mail is queued in
							// this branch, only in the update branch on a later poll.
							a.Timer_CountDown = a.TimeAlarm.Subtract(a.TimeAlarm);
							// The unboxing cast requires RITARDO_ALLARME to be an Int32 column.
							a.Prealarm_Time	= (r["RITARDO_ALLARME"] != DBNull.Value)?(int)r["RITARDO_ALLARME"]:0;
							
							if (a.Timer_CountDown.TotalMinutes >= a.Prealarm_Time)
							{
								a.treeNode.Text = a.Nome + " - " + (int)a.Timer_CountDown.TotalMinutes + " min";
								a.treeNode.Visible = true;
								iUpdIcon = 2;
							}

							if ( s.Allarmi.Contains(r["ID"].ToString()))
							{
								s.Allarmi.Remove(r["ID"].ToString());
							}

							s.Allarmi.Add(r["ID"].ToString() , a);

						}
						else if(r["STATO"].ToString() == "A" &&  s.Allarmi.Contains(r["ID"].ToString()))
						{
							//aggiorno l'allarme
							Allarme a = (Allarme)s.Allarmi[r["ID"].ToString()];
								
							// Elapsed time is measured from the moment this client first saw the
							// alarm. Example: TimeAlarm 10:00 and now 10:07 give the text "Nome -
							// 7 min".
							DateTime datetime = DateTime.Now;
						
							a.Timer_CountDown = datetime.Subtract(a.TimeAlarm);
							a.treeNode.Text = ( a.Nome + " - " + (int)a.Timer_CountDown.TotalMinutes + " min");
							// The node is re-attached if it has been detached from the
							// instrument's node collection.
							if(!s.treeNode.Nodes.Contains(a.treeNode))
							{
								s.treeNode.Nodes.Add(a.treeNode);
							}

							if (a.Timer_CountDown.TotalMinutes >= a.Prealarm_Time)
							{
								a.treeNode.Text = a.Nome + " - " + (int)a.Timer_CountDown.TotalMinutes + " min";
								a.treeNode.Visible = true;
								iUpdIcon = 2;
								// SendMail makes each activation queue its mail only once, until a
								// failed send clears it again.
								if( ! a.SendMail)
								{
									a.SendMail = true;
									idVarIdtoSend.Add(r["ID"]);
									idVarToSend.Add( a.idVar );
								}
							}
							// The updated alarm is stored back under its row ID.
							s.Allarmi[r["ID"].ToString()] = a;

						}
						else if(r["STATO"].ToString() != "A" && s.Allarmi.Contains(r["ID"].ToString()))
						{
							// A cleared alarm loses both its tree node and its table entry.
							Allarme a = (Allarme)s.Allarmi[r["ID"].ToString()];
							//rimuovo allarme
							if(s.treeNode.Nodes.Exists(r["ID"].ToString()))
							{
								Infragistics.Win.UltraWinTree.UltraTreeNode o = s.treeNode.Nodes[r["ID"].ToString()];
								o.Remove();
							}
							s.Allarmi.Remove(r["ID"].ToString());
						}
					}
					#endregion
				}
				//Aggiornamento dell'ultimo strumento
				#region "---Info Strumento---"
				//Valuto se l'esecuzione precedente è andata a buon fine
				if(idDispositivo != Guid.Empty && bFind && !s.InErrPC)
				{
							 					
					#region "---Lettura valori scaricati dal Polling---"
					//Valuto se è stato raggiungo il limiti di allarme restituito dal PC
					if(idVarToSend.Count > 0)
					{
						string msg = string.Empty;
						if(STR_OnSendMail( s.idDispositivo,idVarToSend, null, out msg  ))
						{							
							s.REMOTE_ALARM_SendMail = s.REMOTE_ALARM_SendMail || DBLibrary.Dati.dtDispositivo.AddEventi(this._conn.connectionString, s.treeNode.Parent.Parent.Parent.Key, s.Porta , s.idModulo , s.idDispositivo , s.Indirizzo , msg , "A" , DateTime.Now , true);												
						}
						else
						{
							//se non ha inviato le mail per allarme remoto, le invia al prossimo giro
							for(int iAllarmeIndex= 0 ; iAllarmeIndex < idVarIdtoSend.Count; iAllarmeIndex ++)
							{
								Allarme a = (Allarme)s.Allarmi[idVarIdtoSend[iAllarmeIndex].ToString()];
								a.SendMail = false;
								s.Allarmi[idVarIdtoSend[iAllarmeIndex].ToString()] = a;
							}
						}
					}
					#endregion


					#region "---Aggiorno Albero/Pannelli---"

					if(s.treeNode.Text != s.Descri)
					{
						s.treeNode.Text = s.Descri;
					}
					RefreshIconeAlbero(s.treeNode, iUpdIcon,true , true , true , true);


					int iPosPan = -1;
					if((this._currStrument != string.Empty) && this.FindPanel(_PNLMON , out iPosPan))
					{			
						if(this._currStrument == idDispositivo.ToString())
						{
							((pnl.pnlStrumento)this.pnlWork.Controls[iPosPan]).Allarmi = s.Allarmi;
						}
					}
					#endregion

					#region "---Aggiorno Pannelli di Controllo---"
					//Aggiorno il pannello di controllo se innescato
					//Panello TPC
					if(this._pnlTPC != null )
					{
						StatoStrumento stato = StatoStrumento.None;
										
						if(s.Allarmi.Count == 0)
						{
							stato = StatoStrumento.Abilitato;
						}
						else
						{
							//se non c'è ancora un allarme valido non cambio lo stato
							bool bExitAllarmi = false;
							IDictionaryEnumerator ienumAllarmi = s.Allarmi.GetEnumerator(); 
							while( ienumAllarmi.MoveNext() && !bExitAllarmi)
							{
								Allarme a = (Allarme)ienumAllarmi.Value;
								bExitAllarmi = (a.Timer_CountDown.TotalMinutes >= a.Prealarm_Time);
							}
							stato = (bExitAllarmi == true)?StatoStrumento.Allarme:StatoStrumento.Abilitato;
						}

						this._pnlTPC.Allarme(idDispositivo.ToString() , stato == StatoStrumento.Allarme);
						if(s.IsStrumentoIO)
						{
							this._pnlTPC.Stati(idDispositivo.ToString() , s.Allarmi , "A" );
						}
						this._pnlTPC.Stato(idDispositivo.ToString() , stato);
											
						//Sinottico
						if( this._bSinottico_abilitato && this._pnlSinottico != null)
						{
							this._pnlSinottico.Stato(idDispositivo.ToString() , stato);
						}
					}
					#endregion
					//Memorizzo la struttura
					this._strumenti[idDispositivo] = s;
				}
				//fine	Aggionramento ultimo strumento
				#endregion
			}
			catch(Exception e)
			{
				// Errors are reported and swallowed; instruments already flushed keep their
				// updates.
				STR_OnShowMessage("PollingAllarmi: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException , false);
				STR_OnShowMessage("PollingAllarmi: nr ctrl "+ _iNrCtrl , false);
			}
		}
		
		private void DB_OnPolling(BLLibrary.Database.TIPO_LETTURA lett, System.Data.DataView dvPoll)
		{
			// bAck records whether the instrument tree was acquired, so the catch releases it only
			// in that case.
			bool bAck = false;
			try
			{					
				switch(lett)
				{
					case BLLibrary.Database.TIPO_LETTURA.ISTRUMENTI:
					case BLLibrary.Database.TIPO_LETTURA.ISTRUMENTI_REMOTI:
					case BLLibrary.Database.TIPO_LETTURA.VALORI:
					case BLLibrary.Database.TIPO_LETTURA.VALORI_REMOTI:
					case BLLibrary.Database.TIPO_LETTURA.ALLARMI:
					case BLLibrary.Database.TIPO_LETTURA.ALLARMI_REMOTI:
					case BLLibrary.Database.TIPO_LETTURA.SETPOINT:
					case BLLibrary.Database.TIPO_LETTURA.SETPOINT_REMOTI:
					case BLLibrary.Database.TIPO_LETTURA.STATI:
					case BLLibrary.Database.TIPO_LETTURA.STATI_REMOTI:
						// Data reads first try LiberaAlberoStrumenti and then
						// SemaforoAlberoStrumenti. The view is kept only when no other tree
						// operation is pending, and GestioneAlbero(true, "POLL") runs whenever the
						// tree was acquired, even if this view was not stored.
						bAck = LiberaAlberoStrumenti(false,false,"POLL");	
						if(!bAck)
						{
							bAck = SemaforoAlberoStrumenti( false,"POLL");
						}
						if(bAck && (_statoAlbero == StatoAlbero.nessuna))
						{
							_dvPolling = dvPoll;
							_lettPolling = lett;
							_statoAlbero = StatoAlbero.aggiornaPolling;
						}
						if(bAck)
						{
							GestioneAlbero(true,"POLL");
						}
						break;
					case BLLibrary.Database.TIPO_LETTURA.COMANDI:
						// Command reads bypass the tree handshake and go straight to
						// PollingComandi.
						PollingComandi(dvPoll);
						break;
					case BLLibrary.Database.TIPO_LETTURA.ERRORE_CONNESS:
						STR_OnShowMessage(resourceMan.getString("wt_Network_ERRServer","ATTENZIONE: sono stati riscontrati errori in sede di accesso al server SQL. Verifica la connessione. "), true);
						break;
					case BLLibrary.Database.TIPO_LETTURA.ERRORE_ENDCONNESS:
						STR_OnShowMessage( resourceMan.getString("wt_Network_ERREnd",""),true);
						MessageBox.Show (resourceMan.getString("wt_Network_ERREnd","") , "",MessageBoxButtons.OK, MessageBoxIcon.Hand);
						// The forced shutdown happens only after the user dismisses the message
						// box.
						this.ForzaChiusura();
						break;
					case BLLibrary.Database.TIPO_LETTURA.SYNCHRO_ALNOTIA:
						// The synoptic is synchronised only when it is enabled.
						PollingSynchroTPC();
						if( this._bSinottico_abilitato)
						{
							PollingSynchroSinottico();
						}
						break;
					case BLLibrary.Database.TIPO_LETTURA.FAULT_DEVICE:
						PollingERRPC();
						break;
					default:
						break;
				}
			}
			catch(Exception e)
			{
				if(bAck)
				{
					// Releases the tree with its first argument true, so a failed dispatch does
					// not leave it held.
					LiberaAlberoStrumenti(true,false,"POLL");
				}
				STR_OnShowMessage("DB_OnPolling: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException , false);
			}
		}

		private void DB_OnPollingClosed()
		{
			// Clears any tree wait registered under the "POLL" tag when polling closes.
			ResettaAttesaAlbero("POLL");
		}

		private void DB_OnDBRequireWS()
		{			
			// Nothing is done unless a data service address is configured.
			if(clsWSConfiguration.AlnotiaDataService.Trim() != string.Empty)
			{
				using (AlnotiaDataService.AlnotiaDataService tds = new AlnoTia.AlnotiaDataService.AlnotiaDataService())
				{
					try
					{
                        // The SOAP header is filled before any call on this proxy.
                        tds.wtSoapHeaderValue = new AlnotiaDataService.wtSoapHeader();
                        tds.wtSoapHeaderValue.Username = "USERNAME_PLACEHOLDER";
                        tds.wtSoapHeaderValue.Password = "PASSWORD_PLACEHOLDER";
						AlnotiaDataService.Device_CMD[] devs = null;
						//Controllo i comandi da leggere
						try
						{
							// A failed fetch is logged and leaves devs null, so no command runs.
							devs = tds.GetCommand(_idNodo.ToString());
						}
						catch(Exception e)
						{
							STR_OnShowMessage("AlnotiaDataService - get remote command error:" + e.Message , true);	
							devs = null;
						}

						if(devs != null && devs.Length > 0)
						{
							// Rows are grouped by IDREQUEST into one CommandFromWS each, keeping
							// the rows of a request in arrival order within its cmd list.
							Hashtable hashCmd = new Hashtable();
							foreach(AlnotiaDataService.Device_CMD dev in devs)
							{
								if(!hashCmd.Contains(dev.IDREQUEST))
								{
									Strumenti.CommandFromWS iw = new BLLibrary.Strumenti.CommandFromWS();
									iw.idrequest = dev.IDREQUEST;
									iw.iddevice = dev.IDDEVICE;
									iw.cmd = new ArrayList();
									hashCmd.Add(dev.IDREQUEST , iw);
								}

								Strumenti.CommandFromWS dCMD = (Strumenti.CommandFromWS)hashCmd[dev.IDREQUEST];

								BLLibrary.Strumenti.RemoteCMD rw  = new BLLibrary.Strumenti.RemoteCMD();
								rw.CMD = dev.CMD;
								rw.CMD_NR = dev.CMD_NR;
								rw.CMD_TYPE = dev.CMD_TYPE;
								dCMD.cmd.Add(rw);
								hashCmd[dev.IDREQUEST] = dCMD;
							}

							// Hashtable enumeration order is unspecified, so separate requests run
							// in no fixed order.
							IDictionaryEnumerator dicEnumCMD = hashCmd.GetEnumerator();						
							while(dicEnumCMD.MoveNext())
							{
								string result = string.Empty;								
								Strumenti.CommandFromWS dCMD =  (Strumenti.CommandFromWS)dicEnumCMD.Value;

								// Builds a summary of the request's commands. Example: "ON" then
								// "OFF" give "( ON - OFF)", and an empty list gives ")".
								string cmd= string.Empty;
								foreach(Strumenti.RemoteCMD rCMD in dCMD.cmd)
								{
									if(rCMD != null)
									{
										cmd = cmd + ((string.IsNullOrEmpty(cmd))?"( ":" - ") + rCMD.CMD;
									}
								}
								cmd += ")";

								// GestioneComandoRemoto fills result, and its outcome selects the
								// log status WSLOG_INVIATO or WSLOG_NONINVIATO. On success the
								// device snapshot is read after logging and removal, even if those
								// service calls threw.
								if( _str.GestioneComandoRemoto(dCMD , ref result))
								{

									try
									{										
										// Logging comes before removal. An exception in either is
										// logged and skips the rest of this block, while the loop
										// goes on with the next request.
										AlnotiaDataService.Result r = tds.UpdateCommandLog(dCMD.idrequest , "WSLOG_INVIATO" , result + cmd);
										// Each service call is repeated once if it does not
										// return RES 0.
										if( r.RES != 0)
								        {
											r = tds.UpdateCommandLog(dCMD.idrequest , "WSLOG_INVIATO" , result + cmd);
										}
										
										r = tds.RemoveCommand(dCMD.idrequest);
										if( r.RES != 0)
										{
											r = tds.RemoveCommand(dCMD.idrequest);
										}
									}
									catch(Exception e)
									{
										STR_OnShowMessage("AlnotiaDataService - remove command error:" + e.Message , true);	
										devs = null;
									}

									//Leggo l'istantanea
									_str.MonitoringAndSaving(new Guid( dCMD.iddevice ) );
								}
								else
								{									
									try
									{										
										// The log and remove calls here repeat the success branch
										// with the other status.
										AlnotiaDataService.Result r = tds.UpdateCommandLog(dCMD.idrequest , "WSLOG_NONINVIATO" , result +  cmd);
										if( r.RES != 0)
										{
											r = tds.UpdateCommandLog(dCMD.idrequest , "WSLOG_NONINVIATO" , result + cmd);
										}
										
										r = tds.RemoveCommand(dCMD.idrequest);
										if( r.RES != 0)
										{
											r = tds.RemoveCommand(dCMD.idrequest);
										}
									}
									catch(Exception e)
									{
										STR_OnShowMessage("AlnotiaDataService - update log command error:" + e.Message , true);	
										devs = null;
									}
								}
							}
						}							
					}
					catch(Exception e)
					{
						// Any other service failure, including proxy construction problems inside
						// the using block, is reported here.
						STR_OnShowMessage("Web Service Error: " + e.Message , true);
					}
				}
			}
		}

		private void GestioneDB_PollingRemoteCommand()
		{
			string WSVersion = string.Empty;
			string ExeVersion = string.Empty;

			// On a version mismatch the method always returns; the warning is shown only while
			// instruments are being monitored.
			if( !this.compatibileWS(ref WSVersion, ref ExeVersion))
			{										
				if(_bStrOnMonitoraggio)
				{
                    string msg = string.Format(resourceMan.getString("WARNING_WSINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile."), WSVersion, ExeVersion) + Environment.NewLine + resourceMan.getString("WARNING_WSINCOMPATIBILE_NOSTART", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile.");
					{					
						MessageBox.Show(msg , resourceMan.getString("MDIMainFormCaption","MDIMainForm"), MessageBoxButtons.OK ,MessageBoxIcon.Warning);
						STR_OnShowMessage(msg , true);
					}
					}				
				return;
			}
			//Valuto se operare sulla web service a seconda delle impostazioni della configurazione
			if(clsWSConfiguration.AlnotiaDataService.Trim() == string.Empty)
			{
				// Without a configured service there is nothing to poll remotely.
				return;
			}

			// When _IntervalSecond is 0, ICONA_SDCARD_CONN is used as the interval.
			_db.PollingRemoteCommand( _bStrOnMonitoraggio , _IntervalSecond!=0?_IntervalSecond:ICONA_SDCARD_CONN);
		}
		
		private void GestioneDB_Polling()
		{
			// A zero interval disables the toggle completely, including the panel resets below.
			if(_IntervalSecond == 0)
			{
				return;
			}
			_sincronizzaAlbero = _bStrOnMonitoraggio;
			_firstTimeRead = true;
			try
			{
				// The method toggles: if reading is on, it tries to stop, otherwise it tries to
				// start.
				if(_bReadOnMonitoraggio)
				{
					try
					{
						// Stopping succeeds only on ERR.NONE; every non-local instrument then
						// loses its child nodes, its icon and all its cached alarms, measures,
						// parameters and states.
						if(_db.Polling( false,_IntervalSecond , _idNodo , string.Empty) == BLLibrary.Database.ERR.NONE)
						{
							_bReadOnMonitoraggio = false;
							_sincronizzaAlbero = false;
							IDictionaryEnumerator ienumStr = this._strumenti.GetEnumerator();
							while(ienumStr.MoveNext())
							{
								if(!((Strumento)_strumenti[ienumStr.Key]).Locale)
								{
									((Strumento)_strumenti[ienumStr.Key]).treeNode.Nodes.Clear();
									((Strumento)_strumenti[ienumStr.Key]).treeNode.Override.NodeAppearance.Image = -1;
									
									((Strumento)_strumenti[ienumStr.Key]).Allarmi.Clear();
									((Strumento)_strumenti[ienumStr.Key]).Misure.Clear();
									((Strumento)_strumenti[ienumStr.Key]).Parametri.Clear();
									((Strumento)_strumenti[ienumStr.Key]).Stati_in.Clear();
									((Strumento)_strumenti[ienumStr.Key]).Stati_out.Clear();
								}
							}
							if(!_bStrOnMonitoraggio)
							{
								ResettaStato(StatoMonitoraggio.Disabilitato);
							}
							// Stops the polling watchdog after a successful stop.
							TerminaWatchDogPolling();
						}					
					}
					catch(Exception e)
					{
						STR_OnShowMessage("GestioneDB_Polling: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException , false);
					}
				}
				else
				{
					_sincronizzaAlbero = true;
					string _Lingua = configFile.DaiLingua().ToUpper();
					// Starting passes the configured language in upper case and, on success, marks
					// reading as on.
					if(_db.Polling(true,_IntervalSecond , _idNodo , _Lingua) == BLLibrary.Database.ERR.NONE)
					{
						_bReadOnMonitoraggio = true;	
						
						//Modifico il comando del menu
						//Prendo la C1ContextMenu
						C1.Win.C1Command.C1ContextMenu m = this.wt_CommandHolder.GetC1ContextMenu(this.AlberoStrumenti);
						// Finds the context-menu entry by its localized "access" text and relabels
						// it as the disable command, mirroring the text in the explorer menu.
						for(int i=0; i < ((C1.Win.C1Command.C1CommandMenu)m).CommandLinks.Count; i++)
						{
							C1.Win.C1Command.C1CommandLink l = ((C1.Win.C1Command.C1CommandMenu)m).CommandLinks[i];
							if(l.Text == resourceMan.getString("AccediMonitoraggio", "Accedi Monitoraggio"))
							{
								l.Text = resourceMan.getString("DisabilitaPolling","NO DB Monitoraggio");
								l.Command.ImageIndex = 7;
								//Notifico al wt_mnuExplorer
								this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_REM"].Text = l.Text; 
							}
						}
						DateTime oggi = DateTime.Now;
						IDictionaryEnumerator dicIR = this._strumentiRemoti.GetEnumerator();
						while(dicIR.MoveNext())							
						{
							// Values of _strumentiRemoti are used as keys into _strumenti; each
							// remote instrument restarts with LastPolling set to now, LastReg set
							// to MinValue and its PC error cleared.
							Strumento strtemp  = (Strumento)this._strumenti[dicIR.Value];
							strtemp.LastPolling = oggi;
							strtemp.LastReg = DateTime.MinValue;
							strtemp.InErrPC = false;
							this._strumenti[dicIR.Value] = strtemp;
						}
						if(!_bStrOnMonitoraggio)
						{
							this.ResettaStato(StatoMonitoraggio.Abilitato);
						}
						// Starts the polling watchdog after a successful start.
						this.AvviaWatchDogPolling();						
					}
				}
				// Icons, control panel and synoptic are reset and rebuilt after either outcome,
				// even a failed toggle.
				ResettaIconeAlbero(false);
				ResettaTPC(false);
				ResettaSinottico(false);
				RicostruisciTPC_TWMIO();

			
				if(this._bSinottico_abilitato && this._iSinottico_Modalita == 1)
				{
					RicostruisciSinottico_TWMIO();
				}

				// This node is registered as a client while reading is on and deleted otherwise.
				if(_bReadOnMonitoraggio)
				{
					if(!dtNodiClient.Exist(this._conn , _idNodo))
					{
						dtNodiClient.Add(this._conn , _idNodo );
					}
				}
				else
				{
					dtNodiClient.Delete(this._conn , _idNodo);
				}

			}
			catch(Exception e)
			{
				STR_OnShowMessage("GestioneDB_Polling: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace+ " " + e.InnerException , false);
			}
		}

		/// <summary>
		/// Ricostruisce il pannello di controllo se il numero di strumenti è cambiato.
		/// </summary>
		private void PollingSynchroTPC()
		{

			// The control panel is rebuilt only when the stored instrument count differs from the
			// number of elements it shows.
			int iCount = dtTPC.ContaStrumenti(this._conn);
			if(this._pnlTPC != null && this._pnlTPC.CountElement != iCount)
			{
				this.AggiornaTPC();
			}
		}
		
		private void PollingSynchroSinottico()
		{
			if(this._iSinottico_Modalita == 1)
			{
				// Only synoptic mode 1 is compared, against the count for map IDMAP_NET.
				int iCount = dtMaps.ContaStrumenti(this._conn,dtMaps.IDMAP_NET);
				if(this._pnlSinottico != null && this._pnlSinottico.CountElement != iCount)
				{
					this.AggiornaSinottico();
				}
			}
		}

		private void PollingERRPC()
		{
            Hashtable hashNode = new Hashtable();
            // Iterates a shallow copy of the instrument table, so changes to _strumenti during the
            // loop do not disturb the enumeration.
            Hashtable hash = _strumenti.Clone() as Hashtable;
			IDictionaryEnumerator dic = hash.GetEnumerator();
			while(dic.MoveNext())
			{
				Strumento s = (Strumento)dic.Value;
                // Counts only monitored instruments whose node key, three tree levels up, differs
                // from this client's _idNodo.
                if (new Guid(s.treeNode.Parent.Parent.Parent.Key) != _idNodo && s.InMonitoraggio)
                {
					NodeErrCount nc;
                    if (hashNode.Contains(s.Nodo))
                    {                        
						nc = hashNode[s.Nodo] as NodeErrCount;

                    }
                    else
                    {
                        // Per remote node, mon counts monitored devices and err counts those in PC
                        // error. Example: 3 monitored with 3 in error marks the node as fully
                        // failed.
                        nc = new NodeErrCount();
                    }

                    if (s.InErrPC)
                    {
                        nc.err++;
                    }

                    nc.mon++;

                    if (hashNode.Contains(s.Nodo))
                    {
                        hashNode[s.Nodo] = nc;
                    }
                    else
                    {                        
						hashNode.Add(s.Nodo,nc);
                    }
                }        
			}

			Hashtable iNodeStatus = new Hashtable();
			dic = hashNode.GetEnumerator();
			while(dic.MoveNext())
			{
				NodeErrCount nc = dic.Value as NodeErrCount;
				// A node whose devices are all in error and that is not yet flagged is added to
				// _nodiRemotiAllarme and reported as true. A flagged node with at least one
				// healthy device is reported as false, but its flag entry stays in place.
				if(nc.err == nc.mon && ! _nodiRemotiAllarme.Contains(dic.Key.ToString()))
				{
					//errore su tutti i device , aggiungo mail di allarme
					_nodiRemotiAllarme.Add(dic.Key.ToString() , false);
					iNodeStatus.Add(dic.Key.ToString() , true);
				}
				else if(nc.err != nc.mon && _nodiRemotiAllarme.Contains(dic.Key.ToString()))
				{
					//non errore su tutti i device , aggiungo mail di non allarme
					//(se è andato in errore un nodo remoto cerco di rientrare sulla mail di fault ed errore simultanei
					iNodeStatus.Add(dic.Key.ToString() , false);
				}
			}


			// Mail is sent only when at least one node changed status in this pass.
			if(iNodeStatus.Count > 0)
			{
				//Invia mail per i nodi che sono andati in errore
				PollingSendMailERRPC(iNodeStatus as Hashtable);
			}
		}

		#endregion
	}
}
