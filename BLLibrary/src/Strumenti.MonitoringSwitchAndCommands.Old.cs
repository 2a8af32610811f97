using System;
using System.Collections;
using System.Data;
using System.Xml.Serialization;
using System.Threading;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using COMLibrary;

namespace BLLibrary
{
	/// <summary>
	/// This class is the BUsiness logic layer for the Monitoring SW.
	/// </summary>
	public partial class Strumenti
	{
		/// <summary>
		/// This method let the monitoring to BEGIN or END on all the instruments present in a NODE.
		/// </summary>
		/// <param name="bStato">
		/// if TRUE --> the request of BEGIN the monitoring
		/// if FALSE --> the request of END the monitoring
		/// </param>
		/// <returns>
		/// return 0 if everything is OK.
		/// return -1 if was not possible to change the Monitoring State in the DB.
		/// return -2 if was not possible to start the monitoring.
		/// </returns>
		public int Monitoraggio(bool bStato)
		{
			// Return codes: 0 means success, -1 means the monitoring state could not be written to
			// the DB, and -2 means an exception was caught. The laboratory branch and the other
			// branch use different thread sets and a different order for the DB update.
			int iRis = 0;
			// PER IL LABORATORIO
			if (_bIsLaboratory)
			{
				try
				{
					dtDispositivo dtDisp;
					// inizializza il contatore di refresh
					_iCounterToRefresh = 0;

					dtDisp = new dtDispositivo(_dbConn.connectionString); // oggetto per le operazioni sul DB

					if (bStato)		// procedura di start per caricare il thread di monitoraggio
					{
						// Monitoring is enabled on every thread before the ports are opened, so
						// the threads started below are not blocked by the semaphore.
						this.semMonitoraggio(true, THREAD_ALL);		// abilita il monitoraggio nel progetto attuale

						for (int p=0; p < _infoNodo.Porte.Count; p++)
						{
							// A port that fails to open is marked "1" and its instruments are set
							// to "0" and reported as disabled. The remaining ports are still
							// tried, so monitoring can start with only some ports open.
							try // prova ad aprire tutte le porte e prepara tutto per il monitoraggio
							{
								((Porta)_infoNodo.Porte[p]).porta.Open();			// prova ad aprire la porta
								((Porta)_infoNodo.Porte[p]).Stato = "10";				// la porta è correttamente aperta
							}
							catch (COMLibrary.CommBaseClass.CommPortException)	// impossibile aprire la porta
							{
								((Porta)_infoNodo.Porte[p]).Stato = "1";
								if (errorMessageCallback != null)	errorMessageCallback("COMError,"+((Porta)_infoNodo.Porte[p]).sNome, false);
								if (disableHandler != null)	// invoca il metodo per informare il client (LABORATORIO)
								{
									for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
									{
										((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = '0'.ToString(); // stato DISABILITATO
										disableHandler(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).idDispositivo);
									}
								}
							}
							catch // impossibile aprire la porta
							{
								((Porta)_infoNodo.Porte[p]).Stato = "1";
								if (errorMessageCallback != null)	errorMessageCallback("COMError,"+((Porta)_infoNodo.Porte[p]).sNome, false);
								if (disableHandler != null)	// invoca il metodo per informare il client (LABORATORIO)
								{
									for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
									{
										((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = '0'.ToString(); // stato DISABILITATO
										disableHandler(((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).idDispositivo);
									}
								}
							}
						} // fine for porte

                        _dispositivi.Lingua = _sIDLingua;

                        _dispositivi.DaiMonitoraggi();		// richiede la lista dei parametri da monitorare
					
						// carica i thread che serviranno alla gestione del monitoraggio.
						_busLibero[0] = true;	// è libero il bus
                        _monThread = new Thread(new ThreadStart(MonitoraggioVeloce));
						_monThread.Name = "MON";
						_monThread.Start();
						// The reply wait handle is created after the MON thread has already
						// started. Code on that thread that uses it very early could therefore
						// find it null.
						_attesaRisposta = new System.Threading.ManualResetEvent(false);	// prepara la variabile di attesa per la risposta
						// inizializza lo stato degli strumenti
						for (int p=0; p < _infoNodo.Porte.Count; p++)
						{
							for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
							{
								((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = "10"; // attende la prima risposta
								((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).AllarmeSonoroEccitato = false;
							}
						}

                        if (_bDeepLog)
                            LogFile.Log( "INIZIO MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog );
					}
					else			// procedura di stop
					{
						try
						{
							// If the node has an active alarm command, it is reset with a forced,
							// synchronous send before the threads are stopped. This way it goes
							// out while the bus can still be used.
							if(this.IDTWMA_Allarme != Guid.Empty)
							{
								InviaAllarmeTWMA( false, false, true);
							}
							// Termina/Tronca i thread di gestione del monitoraggio
							this.ResettaThread(this._monThread);
							
							if(_attesaRisposta != null)
							{
								_attesaRisposta.Close();
							}
							_attesaRisposta = null;
							string err = string.Empty;
							// The monitored data log is archived before the bus lock is released
							// and the ports are closed.
							_dispositivi.ArchiviaLog( Guid.Empty, 'M'.ToString(),true,true, out err);
							this.semMonitoraggio(true, THREAD_ALL);		// abilita il monitoraggio nel progetto attuale
							// Releasing the bus after the threads are stopped clears any lock left
							// by an interrupted thread.
							this.LiberaBus(true, THREAD_ALL);		// toglie il lock sul bus --> serve a togliere le anomalie!
						}
                        catch { }
						// per ogni porta chiudi, stoppa il monitoraggio
						for (int p=0; p < _infoNodo.Porte.Count; p++)
						{
							// Only ports marked "10" (opened successfully at start) are closed, so
							// a port that failed to open is never closed.
							if (((Porta)_infoNodo.Porte[p]).Stato == "10")
							{
								((Porta)_infoNodo.Porte[p]).porta.Close();
							}
						}

						DataTable dtDettagli = dtDisp.ElencoNodo(_infoNodo.IDNodo, false);
						// invoca la funzione del client per il refresh di info
						if (communication != null)	communication(TIPO_LETTURA.TERMINE, new DataView(dtDettagli, "", "", DataViewRowState.CurrentRows), Guid.Empty);
						// invoca la funzione del client per sistemare i pulsanti dei menu
						if (_statusNotifier != null)	_statusNotifier("", false);
					}
	
					this._bMonitoraggio = bStato;	// true se il monitoraggio e' stato attivato, non true vice versa
					this._bEccitato = false;
					// In the laboratory branch the DB state is written only after the start or
					// stop has run. A -1 result here therefore leaves the threads started or
					// stopped anyway.
					if(!dtDisp.CambiaStatoMonitoraggio(_infoNodo.IDNodo, bStato))	// cambia lo stato del monitoraggio nel DB
					{
						iRis = -1;
						return iRis;
					}
				}
				catch
				{
					iRis = -2;
					return iRis;
				}
			}
			else // PER GLI ALTRI -----------------------------------------------------------------------------------------------------------------------
			{
				#region GALILEO
				try
				{
					dtDispositivo dtDisp = new dtDispositivo(_sConn); // oggetto per le operazioni sul DB
					if (bStato)		// procedimento di start per caricare il thread di monitoraggio
					{
						this.semMonitoraggio(true, THREAD_ALL);	// abilita il monitoraggio nel progetto attuale

                        // per ogni porta tenta l'apertura e inizializza gli ArrayList
                        for(int p=0; p<_infoNodo.Porte.Count; p++)
						{
							try // prova ad aprire tutte le porte e prepara tutto per il monitoraggio
							{
                                if(((Porta)_infoNodo.Porte[p]).bIsModBus)
                                    ((Porta)_infoNodo.Porte[p]).porta_modbus.Open();
                                else
								    ((Porta)_infoNodo.Porte[p]).porta.Open();
								((Porta)_infoNodo.Porte[p]).Stato = "10";				// la porta è correttamente aperta
							}
							catch (COMLibrary.CommBaseClass.CommPortException exWTChartInt)	// impossibile aprire la porta
							{
								if (errorMessageCallback != null)
									errorMessageCallback("Strumenti.Monitoraggio: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
								((Porta)_infoNodo.Porte[p]).Stato = "1";
								if (errorMessageCallback != null)	errorMessageCallback("COMError," + ((Porta)_infoNodo.Porte[p]).sNome, true);
								// Invoca il metodo per informare il client (LABORATORIO)
								if (disableHandler != null)
								{
									for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
									{
										((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = '0'.ToString(); // let the instrument to STATE OFF
										disableHandler( ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).idDispositivo );
									}
								}
							}
							catch (Exception exWTChartInt)	// impossibile aprire la porta
							{
								if (errorMessageCallback != null)
									errorMessageCallback("Strumenti.Monitoraggio: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
								((Porta)_infoNodo.Porte[p]).Stato = "1";
								if (errorMessageCallback != null)	errorMessageCallback("COMError," + ((Porta)_infoNodo.Porte[p]).sNome, true);
								// Invoca il metodo per informare il client (LABORATORIO)
								if (disableHandler != null)
								{
									for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
									{
										((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = '0'.ToString(); // let the instrument to STATE OFF
										disableHandler( ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).idDispositivo );
									}
								}
							}
						} // fine for porte

                        _dispositivi.Lingua = _sIDLingua;

                        _dispositivi.ResettaVariabiliRefresh();

						// craete and update the Monitoring state in the TABLe NS2PROJECT
						try
						{							
							// In this branch the DB state is written before the threads are
							// created. On -1 the opened ports are closed and no monitoring thread runs.
							if(!dtDisp.CambiaStatoMonitoraggio(_infoNodo.IDNodo, bStato))	// cambia lo stato del monitoraggio nel DB						
							{
								for (int p=0; p < _infoNodo.Porte.Count; p++)
								{
									if (((Porta)_infoNodo.Porte[p]).Stato == "10")
									{
										if(((Porta)_infoNodo.Porte[p]).bIsModBus)
											((Porta)_infoNodo.Porte[p]).porta_modbus.Close();
										else
											((Porta)_infoNodo.Porte[p]).porta.Close();
									}
								}
								iRis = -1;
								return iRis;
							}
						}
						catch(Exception exWTChartInt)
						{
							// Logga l'eccezzione
							if (errorMessageCallback != null)
								errorMessageCallback("Strumenti.Monitoraggio: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
						}
						/*prepara tutto per il monitoraggio, aggiorna i dispositivi di start*/
						// get the list of params (from the DB table
						_dispositivi.DaiMonitoraggi();		// richiede la lista dei parametri da monitorare
					
						// build all the thread that will be used
						_busLibero[0] = true;	//è libero il bus

						// ------------------------------------------------------------------------------
                        _monThread = new Thread(new ThreadStart(Monitoraggio));
						_monThread.Name = "MON";
						_monThread.Start();
						_attesaRisposta = new System.Threading.ManualResetEvent(false);	// prepara la variabile di attesa per la risposta


                        _saveThread = new Thread(new ThreadStart(Salvataggio));
						_saveThread.Name = "SAV";
						_saveThread.Start();

						//solo nel caso di strumenti non slave ad altri----------------
						_refreshThread = new Thread(new ThreadStart(Refresh));
						_refreshThread.Name = "REF";

						_refreshThread.Priority = ThreadPriority.AboveNormal;// esegue le operazioni di refresh con piu priorità rispetto agli altri thread
						_refreshThread.Start();				// lancia il refresh dei dati

						// thread di gestione dei cicli
						// il thread di gestione dei cicli dovrebbe partire dopo il primo smaltimento dati,
						// perchè così a tutti gli strumenti è stata assegnata una busy table non null
						_cicliThread = new Thread(new ThreadStart(Cicli));
						_cicliThread.Name = "CICLO";
						_cicliThread.Start();

						// inizializza lo stato degli strumenti
						for (int p=0; p < _infoNodo.Porte.Count; p++)
						{
							for(int t=0; t<((Porta)_infoNodo.Porte[p]).strumenti.Count; t++)
							{
								((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).Stato = "10"; // attende la prima risposta
                                ((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[t]).AllarmeSonoroEccitato = false;
							}
						}
						if (_bDeepLog)
							LogFile.Log( "INIZIO MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog );
					}// end if start
					else			// procedimento di stop
					{
						try
						{
							if (_bDeepLog)
								LogFile.Log( "BLOCCO MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog );
							if(this.IDTWMA_Allarme != Guid.Empty)
							{
								InviaAllarmeTWMA( false, false, true);
							}
							if (_bDeepLog)
								LogFile.Log( "BLOCCO MON: resettato allarme", _nomeFileLog );
							// Termina i thread di gestione del monitoraggio
							this.ResettaThread(this._cicliThread);
							this.ResettaThread(this._monThread);
							this.ResettaThread(this._saveThread);
							this.ResettaThread(this._refreshThread);
							this.ResettaThread(this._timeoutThread);
							this.ResettaThread(this._timeoutThreadMonitoringTo);
							this.ResettaThread(_timeoutSendMsgThread);
							if(_attesaRisposta != null)
							{
								_attesaRisposta.Close();
							}
							_attesaRisposta = null;
							if(_autoEvent_REFRESH != null)
							{
								_autoEvent_REFRESH.Close();
							}
							_autoEvent_REFRESH = null;
							if(_autoEvent_LOG != null)
							{
								_autoEvent_LOG.Close();
							}
							_autoEvent_LOG = null;
							if(_autoEvent_CMD != null)
							{
								_autoEvent_CMD.Close();
							}
							_autoEvent_CMD = null;
							if(_autoEvent_CYCLE != null)
							{
								_autoEvent_CYCLE.Close();
							}
							_autoEvent_CYCLE = null;
							if(_autoEvent_MON != null)
							{
								_autoEvent_MON.Close();
							}
							_autoEvent_MON = null;

							// The pending queues are emptied so that no old request is left over
							// for the next start.
							_waitQueue.Clear();
							_waitCmd.Clear();

							// ------------------------
							string err = string.Empty;
							try
							{
								// imposta il valore dei campi di archivio ed eliminato in modo da eliminare la tabella come temporanea
								_dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.ALL);

								// scarica il log dei dati monitorati
								_dispositivi.ArchiviaLog( Guid.Empty, 'M'.ToString(),true, true, out err);
								// pulisce la tabella degli stati
								_dispositivi.ResettaTabellaStati();
								// On -1 the semaphore and the bus lock are released and the ports
								// are closed before the method returns.
								if(!dtDisp.CambiaStatoMonitoraggio(_infoNodo.IDNodo, bStato))	// cambia lo stato del monitoraggio nel DB
								{
									this.semMonitoraggio(true, THREAD_ALL);
									this.LiberaBus(true, THREAD_ALL);
									for (int p=0; p < _infoNodo.Porte.Count; p++)
									{
										if (((Porta)_infoNodo.Porte[p]).Stato == "10")
										{
											if(((Porta)_infoNodo.Porte[p]).bIsModBus)
												((Porta)_infoNodo.Porte[p]).porta_modbus.Close();
											else
												((Porta)_infoNodo.Porte[p]).porta.Close();
										}
									}
									iRis = -1;
									return iRis;
								}
							}
							catch(Exception exWTChartInt)
							{
								if (errorMessageCallback != null)
									errorMessageCallback("Monitoring: " + exWTChartInt.Message, true);
							}
							// abilita il monitoraggio nel progetto attuale
							this.semMonitoraggio(true, THREAD_ALL);		// abilita il monitoraggio nel progetto attuale
							this.LiberaBus(true, THREAD_ALL);		// toglie il lock sul bus  --
						}
						catch(Exception exWTChartInt)
						{
							if (errorMessageCallback != null)
								errorMessageCallback("Strumenti.Monitoraggio: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
						}
						// per ogni porta chiudi
						//, stoppa il monitoraggio e informa il client
						for (int p=0; p < _infoNodo.Porte.Count; p++)
						{
							if (((Porta)_infoNodo.Porte[p]).Stato == "10")
							{
								if(((Porta)_infoNodo.Porte[p]).bIsModBus)
									((Porta)_infoNodo.Porte[p]).porta_modbus.Close();
								else
									((Porta)_infoNodo.Porte[p]).porta.Close();
							}
						}

                        DataTable dtDettagli = dtDisp.ElencoNodo(_infoNodo.IDNodo, false);
						// invoca la funzione del client per il refresh di info
						if (communication != null)	communication(TIPO_LETTURA.TERMINE, new DataView(dtDettagli, "", "", DataViewRowState.CurrentRows), Guid.Empty);
						// invoca la funzione del client per sistemare i pulsanti dei menu
						if (_statusNotifier != null)	_statusNotifier("", true);
						if (_bDeepLog)
							LogFile.Log( "TERMINE MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog );
					}
	
					// This is reached even when the stop path caught an exception, so the
					// in-memory flag can differ from the DB state.
					this._bMonitoraggio = bStato;	// true se il monitoraggio e' stato attivato, non true vice versa
					this._bEccitato = false;
				}	// end of TRY
				catch(Exception exWTChartInt)
				{
					if (errorMessageCallback != null)
						errorMessageCallback("Strumenti.Monitoraggio: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
					iRis = -2;
				}
				#endregion GALILEO
			}
			return iRis;
		}

		/// <summary>
		/// Builds the command packet for the alarm unit from the first protocol's request fields,
		/// then sends it. bForced makes the message ignore the instrument-present flag, and the
		/// stop path of Monitoraggio uses it so the alarm is reset.
		/// </summary>
		public bool InviaAllarmeTWMA(bool bAttiva, bool bThread, bool bForced)
		{
			if (this._infoNodo.TWMA_Allarme != null)
			{
				Porta p = new Porta();
				// p is filled in by IsMyStrum with the port the alarm instrument is attached to
				// and is later used as the send port. false is returned when the node has no alarm
				// unit or the unit is not found among the node's instruments.
				Strumento strTWMA = IsMyStrum(this._infoNodo.TWMA_Allarme.idDispositivo, ref p);
				if (strTWMA != null)
				{
					byte[] bPkt = new byte[((Protocollo)strTWMA.ProtCom[0]).Domanda.Count];
					// build the message to send
					for (int p1=0; p1 < ((Protocollo)strTWMA.ProtCom[0]).Domanda.Count; p1++)
					{
						// campo comando o info aggiuntive o Dummies o Aux
						if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('C'.ToString())==0 || 
							((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('H'.ToString())==0 ||
							((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('E'.ToString())==0 ||
							((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('L'.ToString())==0)
						{
							bPkt[p1] = (byte)Funzioni.HexToDec( ((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).sbyteVal );
							// se è un campo esadecimale lo metto a posto per l'elaborazione
						}
							// campo I o indirizzo
						else if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('I'.ToString())==0)
						{
							// The instrument address is parsed as a byte, so an address above 255
							// throws here.
							bPkt[p1] = byte.Parse(strTWMA.Indirizzo.ToString());
						} // fine if indirizzo
							// campo P o Proprietà
						else if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('P'.ToString())==0)
						{
							double dVal=0.0;
							
							// elaboro somma di tutte le proprietà costanti
							ElementoProtocollo ep = (ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1];
							for(int i=0; i < ep.addendi.Count; i++)
							{
								dtComando dtC = new dtComando(this._dbConn);
								// An addend whose constant reads 0.0 is treated as the activation
								// flag and contributes its coefficient times 1 or 0 according to
								// bAttiva. A real constant equal to zero therefore cannot be told
								// apart from the activation field.
								if(dtC.Costante(((Addendo)ep.addendi[i]).IDVar) != 0.0)
								{
									dVal += ((Addendo)ep.addendi[i]).dCoeff*(double)dtC.Costante(((Addendo)ep.addendi[i]).IDVar);
								}
								else
								{
									// campo di attivazione
									dVal += ((Addendo)ep.addendi[i]).dCoeff*((bAttiva) ? 1 : 0);
								}
							} // fine for addendi

							// se ho sommato valori oltre 255 --> ricalcolo il risultato come resto della divisione per 256
							if (dVal >= 256.0)
								dVal = dVal % 256.0;
							else
								dVal = (int)dVal;
							// trasforma il risultato finale dell'addizione
							bPkt[p1] = byte.Parse(dVal.ToString());
						} // fine if campo Proprietà
							// Campo R o SpecRange
						else if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('R'.ToString())==0)
						{
							double dVal=0.0;

							// elaboro somma di tutte le proprietà costanti
							ElementoProtocollo ep = (ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1];
							for(int i=0; i < ep.addendi.Count; i++)
							{
								dtComando dtC = new dtComando(this._dbConn);
								if(dtC.Costante(((Addendo)ep.addendi[i]).IDVar) != 0.0)
								{
									dVal += ((Addendo)ep.addendi[i]).dCoeff*(double)dtC.Costante(((Addendo)ep.addendi[i]).IDVar);
								}
								else
								{
									// campo di attivazione
									dVal += ((Addendo)ep.addendi[i]).dCoeff*((bAttiva) ? 1 : 0);
								}
							} // fine for addendi

							// trasforma il risultato finale dell'addizione
							if (dVal >= 0.0)
								bPkt[p1] = byte.Parse(dVal.ToString());
							else if (errorMessageCallback != null)
							{
								if (_bDeepLog)
									errorMessageCallback("MaskError",true);
								else
									errorMessageCallback("ERRORE DI MASCHERA",true);
							}
						} // fine if campo Specrange
							// campo S
						else if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('S'.ToString())==0)
						{
							// The checksum fields are computed over the packet as built so far, so
							// they must come after every field they cover in the Domanda order.
							// Type S and type D differ only in the fourth argument passed to the
							// checksum routine.
							bPkt[p1] = (byte)Funzioni.CalcolaChKsum(bPkt, ((Protocollo)strTWMA.ProtCom[0]).ChkSumDomanda[0], ((Protocollo)strTWMA.ProtCom[0]).ChkSumDomanda[1], false,0, false);
						} // fine if campo S
							// campo D
						else if (((ElementoProtocollo)((Protocollo)strTWMA.ProtCom[0]).Domanda[p1]).cTipo.ToString().CompareTo('D'.ToString())==0)
						{
							bPkt[p1] = (byte)Funzioni.CalcolaChKsum(bPkt, ((Protocollo)strTWMA.ProtCom[0]).ChkSumDomanda[0], ((Protocollo)strTWMA.ProtCom[0]).ChkSumDomanda[1], true,0, false);
						} // fine if campo D
					} // fine for domanda
					// invia il comando per l'allarme
					InfoMessaggio infoMsg = new InfoMessaggio();
					infoMsg.msgCom = bPkt;
					infoMsg.protCom = (Protocollo)this._infoNodo.TWMA_Allarme.ProtCom[0]; // protocollo di comunicazione
					infoMsg.portaCom = p; // porta a cui è connesso
					infoMsg.descriStrumento = strTWMA.Descri;
					// T_ATTESA_RISPOSTA is read from the first node row and multiplied by 1000 to
					// get milliseconds, so a stored value of 3 gives a 3000 ms wait for the reply.
					// An empty node table would throw here before any message is sent.
					infoMsg.waitTime = (int)this._infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]*1000; // tempo di timeout
					infoMsg.ValoreAllarme = bAttiva;
					infoMsg.Obbligato = bForced;	// se TRUE ignora il flag bPresente TRUE -->strumento spento

					// lancio il messaggio su un thread
					if (!bThread)
					{
						object[] oPar = new object[1];
						oPar[0] = infoMsg;
						InviaMessaggioTWMA(oPar);
					}
					else
					{
						ParameterizedThreadStart st = new ParameterizedThreadStart(InviaMessaggioTWMA);									
						Thread th = new Thread(st);
						th.Start(new object[]{infoMsg});
						th.Name = "ALLARME_MSG";
					}
					return true;
				} // fine if strumento nullo o fake
				return false;
			} // fine if strinfo nullo
			return false;
		}
		public ArrayList DaiPorteSeriali()
		{
			Comm cp = new Comm();
			return cp.DaiPorte();
		}

		public bool AggiornaOffsetStatico(Guid idDett, float fOffset)
		{
			bool bIsOk = true;
			try
			{
				// When no device object exists, nothing is updated and true is still returned.
				if (this._dispositivi != null)
					this._dispositivi.AggiornaOffsetMultiplo(idDett, fOffset);
			}
			catch
			{
				bIsOk = false;
			}
			return bIsOk;
		}

		public bool AggiornaSetupCorrenti(Guid idDisp, float f4ma, float f20ma)
		{
			bool bIsOk = true;
			try
			{
				// The outer loop runs at most once. The scan ends either when the instrument is
				// found or when every port has been checked, and an unknown idDisp changes nothing
				// and still returns true.
				bool bTrovato = false; // serve a controllare se ho trovato il dispositivo a cui aggiornare i valori di setup
				bool bFine = false;
				while(!bTrovato && !bFine)
				{
					int i=0;
					for(i=0; i < this._infoNodo.Porte.Count && !bTrovato; i++)
					{
						for (int t=0; !bTrovato && t<((Porta)this._infoNodo.Porte[i]).strumenti.Count; t++)
						{
							if (((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[t]).idDispositivo == idDisp)
							{
								bTrovato = true;
								((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[t]).Val4mA = f4ma;
								((Strumento)((Porta)this._infoNodo.Porte[i]).strumenti[t]).Val200mA = f20ma;
							}
						}
					}
					bFine = i >= this._infoNodo.Porte.Count;
				}
			}
			catch(Exception exWTChartInt)
			{
				if (errorMessageCallback != null)
					errorMessageCallback("Strumenti.AggiornaSetupCorrenti: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
				bIsOk = false;
			}
			return bIsOk;
		}

		/// <summary>
		/// method for the implementation of the "Eliminate instrument method"
		/// </summary>
		/// <returns></returns>
		public bool EliminaStrumento()
		{
			bool bIsOk = true;
			return bIsOk;
		}

		/// <summary>
		/// method for the implementation of the method "Add alarm"
		/// </summary>
		/// <returns></returns>
		public bool AggiungiAllarme()
		{
			bool bIsOk = true;
			return bIsOk;
		}

		/// <summary>
		/// method for the implementation of the "Modify node method"  
		/// </summary>
		/// <returns></returns>
		public bool ModificaNodo()
		{
			bool bIsOk = true;
			return bIsOk;
		}

		/// <summary>
		/// method for change the parameters of a single instrument, ONLY IF THE MONITORING IS NOT ACTIVE
		/// </summary>
		/// <param name="idDisp">ID of the instrument</param>
		/// <param name="dtDettagli">all parameters of the instrument, in a dataTable</param>
		public void ImpostaStrumento(Guid idDisp, DataTable dtDettagli)
		{
			// Build the thread for the management of the user commands request
			this._invioComandiUtente = new Thread(new ParameterizedThreadStart(GestioneComandoUtente));
			this._invioComandiUtente.Priority = ThreadPriority.Highest;
			this._invioComandiUtente.Name = "GestioneComandiUtente";

			ArrayList aPar = new ArrayList();
			aPar.Add(idDisp);
			aPar.Add(dtDettagli);
			this._invioComandiUtente.Start(aPar);
		}

		/// <summary>
		/// manage the deactivate- activation of the monitoring loop during the request of an user command
		/// </summary>
		/// <param name="par"></param>
		private void GestioneComandoUtente(object par )
		{
			Guid idDisp = (Guid)((ArrayList)par)[0];
			DataTable dtDettagli = (DataTable)((ArrayList)par)[1];
			if(sendCommandState!=null)
				this.sendCommandState(Costanti.STATO_INVIO.INVIO_IN_ESECUZIONE, 0);
			// The command thread first tries to take the monitoring semaphore directly. If that
			// fails it hands over through handSemMon, and if both fail it reports KO and does not
			// touch the instrument.
			bool bRis = this.semMonitoraggio(false, THREAD_CMD);
			if(!bRis)	// non ho acquisito ancora il semaforo di monitoraggio
			{
				bRis = handSemMon(THREAD_CMD);
			}
			if (bRis)
			{
				try
				{
					if(sendCommandState!=null)
						this.sendCommandState(Costanti.STATO_INVIO.INVIO_IN_CORSO_ATTENDI, 0);
					// A result of -1 from Imposta is reported as a failure and any other value as
					// success. The semaphore is given back even when Imposta throws.
					int iRis = this.Imposta(idDisp, dtDettagli);
					if(sendCommandState!=null)
						this.sendCommandState(iRis != -1 ? Costanti.STATO_INVIO.INVIO_TERMINE_OK : Costanti.STATO_INVIO.INVIO_TERMINE_KO, 0);
				}
				catch(Exception exWTChartInt)
				{
					if (errorMessageCallback != null)
						errorMessageCallback("Strumenti.GestioneComandoUtente: " + exWTChartInt.Message + " - " + exWTChartInt.Source.ToString () + " - " + exWTChartInt.StackTrace + " " + exWTChartInt.InnerException, false );
				}
				this.semMonitoraggio(true, THREAD_CMD);
			}
			else if(sendCommandState!=null)
				this.sendCommandState(Costanti.STATO_INVIO.INVIO_TERMINE_KO, 0);
		}
		/// <summary>
		/// Method called by the client to send a command to a monitoring instrument.
		/// </summary>
		/// <param name="idDisp">GUI that identify the instrument</param>
		/// <param name="idComando">GUI that identify the command to send</param>
		/// <param name="tipoApp">the type of application use for send the command using or not a gui</param>
		public void InviaComandoStrumento(Guid idDisp, string idComando, string tipoApp, Hashtable htVar)
		{
			StateCMD state = new StateCMD();
			state.parameters = new ArrayList();
			state.parameters.Add(idDisp);
			state.parameters.Add(idComando);
			state.parameters.Add(tipoApp);
			state.parameters.Add(htVar);
			// Build the thread for the management of the user commands request
			this._invioComandiUtente = new Thread(new ParameterizedThreadStart(GestioneInvioComando));
			this._invioComandiUtente.Priority = ThreadPriority.Highest;
			this._invioComandiUtente.Name = "GestioneInvioComando";
			this._invioComandiUtente.Start(state);

		}
	}
}
