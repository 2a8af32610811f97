/*
 * Runs the node's background workers and the turn-taking lock they share. Each worker receives a
 * ThreadUtilities.SincroThread and loops until its token is cancelled. In each pass it waits on
 * the sincro's AutoResEvent, and only a timed-out wait does work, so a Set just sends the loop
 * back to its cancellation check. Salvataggio, Refresh and Cicli get exclusive access to the
 * device data through semMonitoraggio, using handSemMon to queue and wait for their turn, and
 * always release it afterwards. TimeOut wakes whoever waits on _attesaRisposta when no reply
 * arrives in time, and ApriCOM opens one configured port. Every worker resets its sincro in a
 * finally block.
 */
using System;

using System.Data;
using System.Threading;

using System.Collections.Generic;

using COMLibrary.CommBaseClass;

using DBLibrary.Connessione;
using DBLibrary.Dati;

using wtProtocols;

using wtMBLibrary;

using System.Diagnostics;

namespace BLLibrary
{
	public partial class Strumenti
	{
		/// <summary>
		/// Reply watchdog. It waits for the sincro to be signalled, which means the reply arrived,
		/// and raises the timeout flag otherwise.
		/// </summary>
		private void  TimeOut(object sincro)
		{
			// A null sincro returns before the try, so ResettaSincroThread is not called on this
			// path.
			if(sincro == null)
				return;

            ThreadUtilities.SincroThread cSincro = (ThreadUtilities.SincroThread)sincro;
						
			try 
			{
				// T_ATTESA_RISPOSTA is read in seconds and converted to milliseconds, so a value
				// of 3 waits 3000 ms. If the event is signalled within that time, nothing else
				// happens.
				if(!cSincro.AutoResEvent.WaitOne((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]*1000,true)) 
				{
                    // A timeout caused by cancellation is not reported as a communication error.
                    if(cSincro.cTokenSource.IsCancellationRequested)
                        return;

                    if (_attesaRisposta != null)
					{
						// The flag is set before _attesaRisposta is signalled, so the woken waiter
						// already sees the timeout when it checks.
						_bErrTimeout = true;
						_attesaRisposta.Set();
						OnShowState("TIMEOUT comunicazione",true);
					}
				}
			}
			catch(ThreadAbortException )
			{
				// ResetAbort lets the thread finish normally. The flag is cleared and the waiter
				// is still released so it is not left blocked.
				Thread.ResetAbort ();
				_bErrTimeout = false;
				if (_attesaRisposta != null)
					_attesaRisposta.Set();
			}
			catch(ThreadInterruptedException)
			{
				_bErrTimeout = false;
				if (_attesaRisposta != null)
					_attesaRisposta.Set();
			}
			catch(Exception)
			{
				_bErrTimeout = false;
				if (_attesaRisposta != null)
					_attesaRisposta.Set();
			}
            finally
            {
                // Runs on every path out of the try, including timeout, early signal and
                // exceptions.
                ThreadUtilities.ResettaSincroThread(cSincro);
            }
			
		}

		/// <summary>
		/// Periodic log archiving. It copies the log data under the shared lock, then archives it
		/// with the lock already released.
		/// </summary>
		private void Salvataggio(object sincro)
		{
            if (sincro == null)
                return;

            ThreadUtilities.SincroThread cSincro = (ThreadUtilities.SincroThread)sincro;

            try 
			{

                while(!cSincro.cTokenSource.IsCancellationRequested)
                {
                    // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds,
                    // so T_SALVATAGGIO is in minutes: 15 gives a 15 minute wait. It is re-read
                    // every pass, so a changed node row applies from the next wait.
                    TimeSpan ts = new TimeSpan(0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_SALVATAGGIO"], 0, 0);

                    if (!cSincro.AutoResEvent.WaitOne(ts, true))
                    {
                        try
						{
							// If the lock is busy, semMonitoraggio queues this thread under
							// THREAD_SAVE and handSemMon waits to be woken or times out and
							// retries.
							bool bOk = semMonitoraggio(false, THREAD_SAVE);
							if (!bOk)
								bOk = handSemMon(THREAD_SAVE);

							if (bOk)
							{
								bool bSaved = true;
								string sMsg = string.Empty;
								try
								{
									// The clone is taken while the lock is held, so the archived
									// snapshot is not changed by other workers halfway through.
									_dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.log);
								}
								catch (Exception exDB)
								{
									OnShowMessage("Strumenti.Salvataggio (CREATE LOG: clone exception): " + exDB.Message + " - " + exDB.Source + " - " + exDB.StackTrace + " " + exDB.InnerException, true);
									bSaved = false;
									LogFile.Log("CREATE LOG: clone exception " + exDB.Message, _nomeFileLog);
								}
								
								// The lock is released right after cloning, even when the clone
								// failed. This keeps the slower database archiving from blocking
								// the other workers.
								semMonitoraggio(true, THREAD_SAVE);

								try
								{
									
									// A failed clone skips archiving for this pass. The next
									// interval tries again from a fresh clone.
									if (bSaved)
									{
										OnShowState("Archivia monitoraggio", true);
										//se failed, rimando alla prossima tornata
										if (_dispositivi.ArchiviaLog(Guid.Empty, 'M'.ToString(), false, true, ref sMsg) != 0)
										{
											OnShowMessage("CREATE LOG Error: error in DB data saving! " + (sMsg == string.Empty ? string.Empty : " Custom MSG: " + sMsg), true);
											LogFile.Log("CREATE LOG: saving no archivia misure!", _nomeFileLog);
											LogFile.Log(sMsg, _nomeFileLog);
										}
									}
								}
								catch (Exception ex)
								{
									OnShowMessage("Strumenti.Salvataggio (CREATE LOG: saving exception): " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, true);
									LogFile.Log("CREATE LOG: saving exception " + ex.Message, _nomeFileLog);
								}
								finally
								{
									OnShowState("", true);
								}
							}
							else
							{
								OnShowMessage("I can't synchronized thread for save in db.", true);
							}
						}
						catch (Exception ex)
						{
							// Errors inside one pass are reported and the loop goes on to the next
							// interval.
							OnShowMessage("Strumenti.Salvataggio (WHILE(true) Exception): " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
						}
                    }
                }
			}
			catch(ThreadInterruptedException tiex)
			{
				// An interrupt leaves the while loop, so the thread ends after the finally block.
				OnShowMessage("Strumenti.Salvataggio (Thread interrupted Exception): " + tiex.Message + " - " + tiex.Source + " - " + tiex.StackTrace + " " + tiex.InnerException, false);
            }
			catch(ThreadAbortException taex)
			{
				Thread.ResetAbort ();
				OnShowMessage("Strumenti.Salvataggio (Thread abort Exception): " + taex.Message + " - " + taex.Source + " - " + taex.StackTrace + " " + taex.InnerException, false);
            }
			finally
			{
                ThreadUtilities.ResettaSincroThread(cSincro);
            }
		}

		/// <summary>
		/// Periodic save of monitoring values. When sharing is enabled, it also pushes the rows
		/// flagged as shared to the second database.
		/// </summary>
		private void Refresh(object sincro)
		{
			if (sincro == null)
				return;

			ThreadUtilities.SincroThread cSincro = (ThreadUtilities.SincroThread)sincro;

			try
			{

				// The sharing settings are read once when the thread starts. A later change takes
				// effect only when the thread is started again.
				bool bEnableDBSharing = DBLibrary.Dati.dtDBShareConfig.GetEnabledDBSharing(_dbConn.connectionString);
				if (bEnableDBSharing)
				{
					string sConnString = DBLibrary.Dati.dtDBShareConfig.GetConnstringDBSharing(_dbConn.connectionString);
					if (_pubblica == null)
					{
						_pubblica = new DBLibrary.Dati.dtDBShare(sConnString,_dbConn.connectionString,_sIDLingua);
					}
					else
					{
						_pubblica.ConnString = sConnString;
					}
				
					// If Load fails, _pubblica is set to null, and no shared data is collected or
					// saved for the rest of this thread's run.
					if (!_pubblica.Load())
					{
						OnShowMessage("SHDATA_UNLOAD,", true);
						_pubblica = null;
					}
				}


				// Holds the time of the first save that answered 6. DateTime.MinValue means no
				// such answer is pending.
				DateTime dtTimeStamp = DateTime.MinValue;
                
                while(!cSincro.cTokenSource.IsCancellationRequested)
                {
					
                    // Here the value fills the seconds slot (days, hours, minutes, seconds, ms),
                    // so T_RINFRESCO=5 waits 5 seconds. Salvataggio uses minutes instead.
                    TimeSpan ts = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RINFRESCO"],0);

                    if(!cSincro.AutoResEvent.WaitOne(ts,true))
                    {
						if (dtTimeStamp != DateTime.MinValue)
						{
							// Example: with T_RINFRESCO=5, the limit is the larger of PC_VER and
							// 50 seconds. dtTimeStamp is not cleared here, so once past the limit,
							// Loading_ResetNodes runs on every pass until a save returns something
							// other than 6.
							if (DateTime.Now.Subtract(dtTimeStamp).TotalSeconds > Math.Max(PC_VER, 10 * (int)_infoNodo.dtNodo.Rows[0]["T_RINFRESCO"]))
							{
								try
								{
									DBLibrary.Dati.dtNodo.Loading_ResetNodes(_sConn);
								}
								catch (Exception exDB)
								{
									OnShowMessage("Strumenti.Refresh: " + exDB.Message + " - " + exDB.Source.ToString() + " - " + exDB.StackTrace + " " + exDB.InnerException, false);
								}
							}
						}


                        // Unlike Salvataggio, this worker holds the lock through the clone,
                        // SalvaMonitoraggi and the share save, and releases it only after the
                        // finally block below.
                        bool bOk = semMonitoraggio(false, THREAD_REFRESH);
                        if (!bOk)
                            bOk = handSemMon(THREAD_REFRESH);

                        if (bOk)
                        {
                            bool bSaved = true;
							string sMsg = string.Empty;
							DataView share_data = null;
							try
							{
								OnShowState("Salva monitoraggio",true);
								_dispositivi.CloneLocalDataset(DBLibrary.Dati.dtDispositivo.CLONE_TYPE.refresh);
								if (_pubblica != null)
								{
									// Shared rows come from a separate clone of the details,
									// filtered on SHARED_DATA = true. share_data stays null when
									// sharing is off.
									DataTable dtClone = _dispositivi.ClonaDettagli();
									share_data = new DataView(dtClone, "SHARED_DATA = true", "", DataViewRowState.CurrentRows);
								}
							}
							catch (Exception exDB)
							{
								OnShowMessage("Strumenti.Refresh: " + exDB.Message + " - " + exDB.Source + " - " + exDB.StackTrace + " " + exDB.InnerException, false);
                                // A failed clone skips both saves, but the lock is still released
                                // further down.
                                bSaved = false;
                            }

							try
							{
								if (bSaved)
								{

									// A return of 6 keeps or starts the pending timestamp. Any
									// other return, whether 0 or an error that gets logged, clears
									// the timestamp.
									int iRetErr = _dispositivi.SalvaMonitoraggi(true, ref sMsg);

									if (iRetErr == 6)
									{
										//provo a ripetere più tardi
										if (dtTimeStamp == DateTime.MinValue)
											dtTimeStamp = DateTime.Now;

										LogFile.Log("Refresh: Break for Loading Node ", _nomeFileLog);
										LogFile.Log(sMsg, _nomeFileLog);
									}
									else
									{
										if (iRetErr != 0)
										{
											LogFile.Log("Refresh: no Salva monitoraggio ", _nomeFileLog);
											LogFile.Log(sMsg, _nomeFileLog);

											dtTimeStamp = DateTime.MinValue;

										}
										else
										{

											dtTimeStamp = DateTime.MinValue;

										}

									}

									// The shared save runs whatever SalvaMonitoraggi returned, but
									// only if there is at least one shared row.
									if ((_pubblica != null) && (share_data != null) && share_data.Count > 0)
									{
										_pubblica.Save(share_data);
									}

								}
                            }
                            catch (Exception exDB)
                            {
                                OnShowMessage("Strumenti.Refresh: " + exDB.Message + " - " + exDB.Source + " - " + exDB.StackTrace + " " + exDB.InnerException, false);
                            }
							finally
							{
								OnShowState("",true);
							}
							// This release sits after both try blocks. Clone and save exceptions
							// are caught above, so the lock is still given back.
							semMonitoraggio (true, THREAD_REFRESH);
                        }
                    }

                }

			}
			catch(ThreadAbortException taex)
			{
				// The node's rows leave the shared database in ChiudiThreadsMonitoraggio, once this
				// thread has ended, however it ends.
				Thread.ResetAbort ();
				OnShowMessage("Strumenti.Refresh: " + taex.Message + " - " + taex.Source + " - " + taex.StackTrace + " " + taex.InnerException, false);
			}
			catch(ThreadInterruptedException tiex)
			{
				OnShowMessage("Strumenti.Refresh (Thread interrupted Exception): " + tiex.Message + " - " + tiex.Source + " - " + tiex.StackTrace + " " + tiex.InnerException, false);
			}
			catch(Exception ex)
			{
				OnShowMessage("Strumenti.Refresh: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
			}
            finally
            {
                ThreadUtilities.ResettaSincroThread(cSincro);
            }
		}
		
		
		/// <summary>
		/// Drives timed device cycles. Every 5 seconds it reads the expired events and, for each
		/// device, applies the next phase's settings and records the new phase.
		/// </summary>
		private void  Cicli(object sincro)
		{
			if(sincro == null)
				return;

            ThreadUtilities.SincroThread cSincro = (ThreadUtilities.SincroThread)sincro;

			try
			{
				while(!cSincro.cTokenSource.IsCancellationRequested)
				{
                    TimeSpan ts = new TimeSpan(0, 0, 0, 5, 0);

                    if (!cSincro.AutoResEvent.WaitOne(ts, true))
                    {
						try
						{
							bool bOk = semMonitoraggio(false, THREAD_CYCLE);

							if (!bOk)
								bOk = handSemMon(THREAD_CYCLE);

							if (bOk)
							{
								DataTable dtEventiScaduti = null;
								try
								{
									// Expired events are read under the lock. The lock is then
									// released so other workers can run between devices.
									dtEventiScaduti = _dispositivi.DaiEventi_Scaduti(_dispositivi.IDNodo);
								}
								catch (Exception ex)
								{

									OnShowMessage("Strumenti.Cicli: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
									dtEventiScaduti = null;

								}

								semMonitoraggio(true, THREAD_CYCLE);

								if (dtEventiScaduti != null)
								{
									if (dtEventiScaduti.Rows.Count > 0)
									{
										foreach (DataRow dr in dtEventiScaduti.Rows)
										{
											// continue rather than break: the remaining rows are
											// skipped one at a time, and OnCicliAggiornati is
											// still raised afterwards.
											if (cSincro.cTokenSource.IsCancellationRequested)
												continue;

											// The lock is taken again for each device. If it
											// cannot be obtained, that device is skipped this
											// pass. Once taken, it is released in the finally
											// block below.
											bOk = semMonitoraggio(false, THREAD_CYCLE);

											if (!bOk)
												bOk = handSemMon(THREAD_CYCLE);

											if (bOk)
											{
												try
												{
													// Three cases: a running cycle moves to its next
													// phase, a cycle with FASE 0 that is not running is
													// started, and any other row is ignored.
													if (dr["AVVIATO"].ToString() == "S")
													{
														// FASE holds the current phase, so FASE 2 looks up
														// phase 3.
														int iFase = int.Parse(dr["FASE"].ToString()) + 1;

														DataTable dtFase = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), iFase);

														if (dtFase != null && dtFase.Rows.Count > 0)
														{
															DateTime dStart = DateTime.Now;
															// DURATA is added in minutes. A null DURATA gives a
															// stop time equal to the start time.
															DateTime dStop = dStart.AddMinutes(dtFase.Rows[0]["DURATA"] == System.DBNull.Value ? 0 : double.Parse(dtFase.Rows[0]["DURATA"].ToString()));

															// Every variable of the device first gets its
															// current VALORE as setting, so variables not in the
															// phase keep their present value.
															DataTable dtVariabili = _dispositivi.ClonaDettagli();
															DataView dv = new DataView(dtVariabili, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", DataViewRowState.CurrentRows);
															foreach (DataRowView ddr in dv)
															{
																ddr["IMPOSTAZIONE"] = ddr["VALORE"];
															}
															foreach (DataRow ddr in dtFase.Rows)
															{
																// FindRows relies on the view being sorted by IDVAR.
																// A phase variable that does not belong to this
																// device matches no row.
																foreach (DataRowView drv in dv.FindRows(new System.Guid(ddr["IDVAR"].ToString())))
																{
																	drv["IMPOSTAZIONE"] = ddr["VALORE"];
																}

															}

															// Counts attempts per device. Example: Imposta fails
															// twice, storing 1 and then 2. On the third pass
															// iRetry is 3, so the phase is recorded even if
															// Imposta fails again, and the counter is removed.
															int iRetry = 1;
															if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())) == true)
															{
																iRetry = ((int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())]) + 1;
																_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = iRetry;
															}
															else
															{
																_TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), iRetry);
															}

															if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtVariabili) == 0 || iRetry >= TENTATIVI_CICLO)
															{
																_dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, iFase, dStart, dStop);
																_TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));
															}
														}
														else
														{
															// No next phase was found. A non-cyclic device is
															// closed and reported as stopped. A cyclic one
															// starts again from phase 1 with the same steps.
															if (dr["CICLICO"].ToString() != "S")
															{
																_dispositivi.ChiudiCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()));
																if (OnAggiornaStatoCiclo != null)
																	OnAggiornaStatoCiclo(dr["IDDISPOSITIVO"].ToString(), false);
															}
															else
															{
																dtFase = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), 1);
																if (dtFase != null && dtFase.Rows.Count > 0)
																{
																	DateTime dStart = DateTime.Now;
																	DateTime dStop = dStart.AddMinutes(dtFase.Rows[0]["DURATA"] == System.DBNull.Value ? 0 : double.Parse(dtFase.Rows[0]["DURATA"].ToString()));

																	DataTable dtVariabili = _dispositivi.ClonaDettagli();
																	DataView dv = new DataView(dtVariabili, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", DataViewRowState.CurrentRows);
																	foreach (DataRowView ddr in dv)
																	{
																		ddr["IMPOSTAZIONE"] = ddr["VALORE"];
																	}
																	foreach (DataRow ddr in dtFase.Rows)
																	{
																		foreach (DataRowView drv in dv.FindRows(new System.Guid(ddr["IDVAR"].ToString())))
																		{
																			drv["IMPOSTAZIONE"] = ddr["VALORE"];
																		}

																	}
																	int iRetry = 1;
																	if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())) == true)
																	{
																		iRetry = ((int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())]) + 1;
																		_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = iRetry;
																	}
																	else
																	{
																		_TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), iRetry);
																	}
																	if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtVariabili) == 0 || iRetry >= TENTATIVI_CICLO)
																	{
																		// A restart records phase 1 and, unlike a first
																		// start, raises no OnAggiornaStatoCiclo.
																		_dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, 1, dStart, dStop);
																		_TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));

																	}

																}
															}

														}
													}
													else if (int.Parse(dr["FASE"].ToString()) == 0)
													{
														DataTable dtFase = null;
														int iFaseAttivata = 1;
														// With no FASE_INIZIALE, the cycle starts at phase
														// 1. Otherwise the phase is found by its Guid and
														// its own FASE number is recorded. If that lookup
														// finds nothing, the device is left untouched.
														if (dr["FASE_INIZIALE"] == System.DBNull.Value)
															dtFase = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), 1);
														else
														{
															dtFase = _dispositivi.DaiDettaglioFase(new Guid(dr["IDDISPOSITIVO"].ToString()), (Guid)dr["FASE_INIZIALE"]);
															if (dtFase != null && dtFase.Rows.Count > 0)
																iFaseAttivata = (int)dtFase.Rows[0]["FASE"];
														}
														if (dtFase != null && dtFase.Rows.Count > 0)
														{
															DateTime dStart = DateTime.Now;
															DateTime dStop = dStart.AddMinutes(dtFase.Rows[0]["DURATA"] == System.DBNull.Value ? 0 : double.Parse(dtFase.Rows[0]["DURATA"].ToString()));

															DataTable dtVariabili = _dispositivi.ClonaDettagli();
															DataView dv = new DataView(dtVariabili, "IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "'", "IDVAR", DataViewRowState.CurrentRows);
															foreach (DataRowView ddr in dv)
															{
																ddr["IMPOSTAZIONE"] = ddr["VALORE"];
															}
															foreach (DataRow ddr in dtFase.Rows)
															{
																foreach (DataRowView drv in dv.FindRows(new System.Guid(ddr["IDVAR"].ToString())))
																{
																	drv["IMPOSTAZIONE"] = ddr["VALORE"];
																}

															}
															int iRetry = 1;
															if (_TentativiCiclo.Contains(new Guid(dr["IDDISPOSITIVO"].ToString())) == true)
															{
																iRetry = ((int)_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())]) + 1;
																_TentativiCiclo[new Guid(dr["IDDISPOSITIVO"].ToString())] = iRetry;
															}
															else
															{
																_TentativiCiclo.Add(new Guid(dr["IDDISPOSITIVO"].ToString()), iRetry);
															}
															if (Imposta(new Guid(dr["IDDISPOSITIVO"].ToString()), dtVariabili) == 0 || iRetry >= TENTATIVI_CICLO)
															{
																// Only a first start raises OnAggiornaStatoCiclo
																// with true.
																_dispositivi.AggiornaCiclo(new Guid(dr["IDDISPOSITIVO"].ToString()), true, iFaseAttivata, dStart, dStop);
																_TentativiCiclo.Remove(new Guid(dr["IDDISPOSITIVO"].ToString()));
																if (OnAggiornaStatoCiclo != null)
																	OnAggiornaStatoCiclo(dr["IDDISPOSITIVO"].ToString(), true);

															}

														}
													}
												}
												catch (Exception ex)
												{
													OnShowMessage("Strumenti.Cicli: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
												}
												finally
												{
													// Releases the per-device lock even when applying
													// the phase threw.
													semMonitoraggio(true, THREAD_CYCLE);
												}
											}
										}

										if (OnCicliAggiornati != null)
											OnCicliAggiornati();

									}

								}
							}
						}
						catch (ThreadAbortException taex)
						{
							// An abort inside a pass is reset here, so the outer while loop keeps
							// running.
							Thread.ResetAbort();
							OnShowMessage("Strumenti.Cicli: " + taex.Message + " - " + taex.Source + " - " + taex.StackTrace + " " + taex.InnerException, false);
						}
						catch (ThreadInterruptedException tiex)
						{
							OnShowMessage("Strumenti.Cicli : " + tiex.Message + " - " + tiex.Source + " - " + tiex.StackTrace + " " + tiex.InnerException, false);
						}
						catch (Exception ex)
						{
							OnShowMessage("Strumenti.Cicli interrupted: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
						}
					}
					// Clears the status text on every pass, including passes woken early by a Set.
					OnShowState("", true);
				}
			}
			catch(ThreadAbortException taex)
			{
				Thread.ResetAbort ();
				OnShowMessage("Strumenti.Cicli: " + taex.Message + " - " + taex.Source + " - " + taex.StackTrace + " " + taex.InnerException, false);
            }
			catch(ThreadInterruptedException tiex)
			{
				OnShowMessage("Strumenti.Cicli interrupted: " + tiex.Message + " - " + tiex.Source + " - " + tiex.StackTrace + " " + tiex.InnerException, false);
            }
			catch(Exception ex)
			{
				OnShowMessage("Strumenti.Cicli: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
			finally
			{
                ThreadUtilities.ResettaSincroThread(cSincro);
			}
		}

		/// <summary>
		/// Single-owner lock shared by the workers. Called with bLibero false, it tries to take the
		/// lock. Called with bLibero true, it releases the lock and wakes one queued waiter, or all
		/// of them for THREAD_ALL. It returns true on a successful take or release.
		/// </summary>
		private bool semMonitoraggio(bool bLibero,string sThreadName)
		{
			bool bRet = false;
			// The bool array is both the monitor object and the flag: element 0 is true when the
			// lock is free.
			lock(_bThreadMon)
			{
				// Take: the caller becomes the owner only if the lock is currently free.
				if(!bLibero && _bThreadMon[0])
				{
					_sThreadMon = sThreadName;
					_bThreadMon[0] = bLibero;
					_waitQueue.Remove(sThreadName);
					_waitCmd.Remove(sThreadName);
					bRet = true;
				}
				else if(bLibero)
				{
					//il semaforo può essere liberato anche da un altro thread se dovuto ad un interruzione di coda per il thread precendete
					// questa eccezione è per ALL
					if((_sThreadMon == sThreadName) || (sThreadName == THREAD_ALL) )
					{
						_sThreadMon = string.Empty;
						_bThreadMon[0] = bLibero;

						if (sThreadName == THREAD_ALL)
						{
							// THREAD_ALL signals every queued thread, the command queue first. A
							// woken thread must still call this method again, and those that lose
							// the race are queued again.
							while (_waitCmd.Count > 0)
							{
								string t = _waitCmd[0].ToString();

								_waitCmd.RemoveAt(0);

								if (t == THREAD_CMD && _autoEvent_CMD != null)
								{
									_autoEvent_CMD.Set();
								}
								else if (t == THREAD_CYCLE && _autoEvent_CYCLE != null)
								{
									_autoEvent_CYCLE.Set();
								}
							}



							while(_waitQueue.Count > 0)
							{
								string t = _waitQueue[0].ToString();
							
								_waitQueue.RemoveAt(0);

								if (t == THREAD_CMD && _autoEvent_CMD != null)
								{
									_autoEvent_CMD.Set();
								}
								else if (t == THREAD_REFRESH && _autoEvent_REFRESH != null)
								{
									_autoEvent_REFRESH.Set();
								}
								else if (t == THREAD_SAVE && _autoEvent_LOG != null)
								{
									_autoEvent_LOG.Set();
								}
								else if (t == THREAD_CYCLE && _autoEvent_CYCLE != null)
								{
									_autoEvent_CYCLE.Set();
								}
								else if (t == THREAD_MON && _autoEvent_MON != null)
								{
									_autoEvent_MON.Set();
								}
							}

							_waitQueue.Clear();
							_waitCmd.Clear();
						}
						else
						{
							// A normal release wakes one waiter, and CMD or CYCLE go before
							// REFRESH, SAVE or MON. Example: with _waitCmd [CYCLE] and _waitQueue
							// [REFRESH, SAVE], only CYCLE is signalled and the other two stay
							// queued.
							if (_waitCmd.Count > 0 || _waitQueue.Count > 0)
							{
								if (_waitCmd.Count > 0)
								{
									string t = _waitCmd[0].ToString();

									_waitCmd.RemoveAt(0);

									if (t == THREAD_CMD && _autoEvent_CMD != null)
									{
										_autoEvent_CMD.Set();
									}
									else if (t == THREAD_CYCLE && _autoEvent_CYCLE != null)
									{
										_autoEvent_CYCLE.Set();
									}
								}
								else
								{
									string t = _waitQueue[0].ToString();

									_waitQueue.RemoveAt(0);

									if (t == THREAD_REFRESH && _autoEvent_REFRESH != null)
									{
										_autoEvent_REFRESH.Set();
									}
									else if (t == THREAD_SAVE && _autoEvent_LOG != null)
									{
										_autoEvent_LOG.Set();
									}
									else if (t == THREAD_CMD && _autoEvent_CMD != null)
									{
										_autoEvent_CMD.Set();
									}
									else if (t == THREAD_CYCLE && _autoEvent_CYCLE != null)
									{
										_autoEvent_CYCLE.Set();
									}
									else if (t == THREAD_MON && _autoEvent_MON != null)
									{
										_autoEvent_MON.Set();
									}
								}
							}
						}

						bRet = true;//true sblocca la hangsemafority
					}
					else
					{
						bRet = false;
					}
				}
				else if(!bLibero && (sThreadName == THREAD_REFRESH || sThreadName == THREAD_SAVE || sThreadName == THREAD_MON))
				{
					if(!_waitQueue.Contains(sThreadName))
					{
						_waitQueue.Add(sThreadName);
					}
					// The waiter's event is made here, under the lock, so the release that dequeues
					// it can always signal it.
					if (sThreadName == THREAD_REFRESH && _autoEvent_REFRESH == null) _autoEvent_REFRESH = new AutoResetEvent(false);
					if (sThreadName == THREAD_SAVE && _autoEvent_LOG == null) _autoEvent_LOG = new AutoResetEvent(false);
					if (sThreadName == THREAD_MON && _autoEvent_MON == null) _autoEvent_MON = new AutoResetEvent(false);

					bRet = false;
				}
				else if (!bLibero && (sThreadName == THREAD_CMD || sThreadName == THREAD_CYCLE))
				{
					if (!_waitCmd.Contains(sThreadName))
					{
						_waitCmd.Add(sThreadName);
					}
					if (sThreadName == THREAD_CMD && _autoEvent_CMD == null) _autoEvent_CMD = new AutoResetEvent(false);
					if (sThreadName == THREAD_CYCLE && _autoEvent_CYCLE == null) _autoEvent_CYCLE = new AutoResetEvent(false);

					bRet = false;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Waits until the named thread obtains the lock. It retries after each wake or timeout and
		/// gives up after 151 failed attempts.
		/// </summary>
		private bool handSemMon(string sChiamante)
		{
			int iTent = 0;
			bool bStop = false;
			bool bOk = false;

			while (!bOk && !bStop)
			{
				if (sChiamante == THREAD_REFRESH)
				{
					if (_autoEvent_REFRESH == null)
					{
						// semMonitoraggio makes the event when it queues this thread; it is null here
						// only if the monitoring's close has cleared it since. An AutoResetEvent set
						// while nobody waits stays signalled, so the next wait returns at once.
						_autoEvent_REFRESH = new AutoResetEvent(false);
					}
					
					try
					{
						// Wait errors are swallowed, and the loop simply tries to take the lock
						// again.
						_autoEvent_REFRESH.WaitOne(MAX_SLEEPDURATION, true);
					}
					catch (Exception)
					{
					}
					
					
				}
				else if (sChiamante == THREAD_SAVE)
				{
					if (_autoEvent_LOG == null)
					{
						_autoEvent_LOG = new AutoResetEvent(false);
					}
					

					try
					{
						_autoEvent_LOG.WaitOne(MAX_SLEEPDURATION, true);
					}
					catch (Exception)
					{
					}
					
					
				}
				else if (sChiamante == THREAD_CMD)
				{
					if (_autoEvent_CMD == null)
					{
						_autoEvent_CMD = new AutoResetEvent(false);
					}
				
					try
					{
						_autoEvent_CMD.WaitOne(MAX_SLEEPDURATION, true);
					}
					catch (Exception)
					{
					}
					
				}
				else if (sChiamante == THREAD_CYCLE)
				{
					if (_autoEvent_CYCLE == null)
					{
						_autoEvent_CYCLE = new AutoResetEvent(false);
					}

					try
					{
						_autoEvent_CYCLE.WaitOne(MAX_SLEEPDURATION, true);
					}
					catch (Exception)
					{
					}
					
				}
				else if (sChiamante == THREAD_MON)
				{
					if (_autoEvent_MON == null)
					{
						_autoEvent_MON = new AutoResetEvent(false);
					}

					try
					{
						_autoEvent_MON.WaitOne(MAX_SLEEPDURATION, true);
					}
					catch (Exception)
					{
					}

				}
				else
				{
					// For an unknown name, a new, never-signalled event acts as a growing sleep of
					// 2 + 10×iTent seconds plus 10 ms: 2.01 s, then 12.01 s, then 22.01 s.
					AutoResetEvent evHS1 = new AutoResetEvent(false);
					TimeSpan tempo2 = new TimeSpan(0, 0, 0, 2 + 10 * iTent, 10);
					evHS1.WaitOne(tempo2, false);
				}

				// A failed attempt queues this thread again inside semMonitoraggio.
				bOk = semMonitoraggio(false, sChiamante);

				if (!bOk)
				{
					iTent++;
					bStop = (iTent > 150);
				}
			}

			if (!bOk)
			{
				// The message names the thread that still holds the lock.
				OnShowMessage("I can't synchronize '" + sChiamante + "', '" + _sThreadMon + "' thread block all activities!", false);
			}
				

			return bOk;
		}

		/// <summary>
		/// i indexes _infoNodo.Porte. Modbus over TCP/IP is not opened here, but is still marked
		/// "10".
		/// </summary>
		private void ApriCOM(int i)
		{
			try
			{

				if (!((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
				{
					// Serial Modbus ports open their porta_modbus, and other ports open porta.
					if (((Porta)_infoNodo.Porte[i]).bIsModBus)
						((Porta)_infoNodo.Porte[i]).porta_modbus.Open();
					else
						((Porta)_infoNodo.Porte[i]).porta.Open();
				}
				((Porta)_infoNodo.Porte[i]).Stato = "10";
			}
			catch(CommPortException cex)
			{
				OnShowMessage("Strumenti.Monitoraggio: " + cex.Message + " - " + cex.Source.ToString() + " - " + cex.StackTrace + " " + cex.InnerException, false);

				((Porta)_infoNodo.Porte[i]).Stato = "1";  
				OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[i]).sNome,true);
                //Gestione dello stato 'no configurabile' per gli strumenti collegati alla porta in errore.
				if(OnDisabilita != null)
				{
					for(int t=0; t<((Porta)_infoNodo.Porte[i]).strumenti.Count; t++)
					{
                        ((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[t]).Stato = "0";
                        OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[t]).idDispositivo);
					}
				}
			}
			catch(Exception ex)
			{
				OnShowMessage("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				((Porta)_infoNodo.Porte[i]).Stato = "1";  
				OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[i]).sNome,true);
				//Gestione dello stato 'no configurabile' per gli strumenti collegati alla porta in errore.
				if(OnDisabilita != null)
				{
					for(int t=0; t<((Porta)_infoNodo.Porte[i]).strumenti.Count; t++)
					{
						((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[t]).Stato = "0";
						OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[t]).idDispositivo);//gestione stato
					}
				}
			}
		}
	}
}
