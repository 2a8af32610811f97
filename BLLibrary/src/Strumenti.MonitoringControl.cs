/*
 * Changes an instrument's bus address and rebuilds its cached request frames, and starts, stops or
 * restarts the monitoring worker threads. CambiaIndirizzo finds the device's port in
 * _infoNodo.Porte, or registers a new serial port with fixed settings. It then finds the
 * instrument on that port and either moves its Modbus TCP unit or rewrites the address bytes and
 * checksums in its monitoring and parameter protocols. FinalizzaRiavvio tears down the wait
 * handles and queues, archives the logs, cycles the ports and relaunches the MON, SAV, REF and
 * CICLO threads. Monitoraggio(bool) opens every port, disables the instruments of ports that fail,
 * saves the state and starts the threads, or on stop hands the shutdown to a background thread.
 */
using System;
using System.Data;
using System.Threading;
using COMLibrary;
using COMLibrary.CommBaseClass;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using wtProtocols;

namespace BLLibrary
{
	public partial class Strumenti
	{
		/// <summary>
		/// Returns 1 only when an exception is caught. It also returns 0 when the device detail
		/// does not have exactly one row, or when the instrument is not on the port, and in those
		/// cases no address is changed.
		/// </summary>
		public int CambiaIndirizzo(Guid idDisp, int iIndirizzo)
		{
			int risultato = 0;
			try
			{
				DataTable dettaglio = new dtDispositivo(_sConn).LeggiDettaglio(idDisp);
				if (dettaglio.Rows.Count == 1)
				{
					DataRow riga = dettaglio.Rows[0];
					// A result of -1 means no registered port has this name, so a new Porta is
					// built and added to _infoNodo.Porte before the search continues.
					int indicePorta = FindPorta(riga["PORTA"].ToString());
					Porta porta;
					if (indicePorta == -1)
					{
						porta = new Porta();
						porta.sNome = riga["PORTA"].ToString();
						porta.porta = new Comm();
						porta.Stato = "10";
						porta.porta.settings.port = porta.sNome;
						porta.porta.settings.autoReopen = false;
						porta.porta.settings.txFlowCTS = false;
						porta.porta.settings.txFlowDSR = false;
						porta.porta.settings.txFlowX = false;
						porta.porta.settings.rxFlowX = false;
						porta.porta.settings.rxGateDSR = false;
						porta.porta.settings.txWhenRxXoff = false;
						porta.porta.settings.checkAllSends = false;
						porta.porta.settings.breakLineOnChar = false;
						porta.porta.settings.showAsHex = true;
						// The fixed settings give 1200 baud, 8 data bits, no parity and one stop
						// bit (1200 8N1), with RTS and DTR held active.
						porta.porta.settings.baudRate = 1200;
						porta.porta.settings.dataBits = 8;
						porta.porta.settings.sendTimeoutMultiplier = 0u;
						porta.porta.settings.sendTimeoutConstant = 0u;
						porta.porta.settings.rxLowWater = 0;
						porta.porta.settings.rxHighWater = 0;
						porta.porta.settings.rxQueue = 26;
						porta.porta.settings.txQueue = 512;
						porta.porta.settings.charsInLine = 256;
						porta.porta.settings.parity = CommBase.Parity.None;
						porta.porta.settings.stopBits = CommBase.StopBits.One;
						porta.porta.settings.useRTS = CommBase.HSOutput.Active;
						porta.porta.settings.useDTR = CommBase.HSOutput.Active;
						porta.porta.settings.XonChar = CommBase.ASCII.DLE;
						porta.porta.settings.XoffChar = CommBase.ASCII.NUL;
						porta.porta.settings.lineBreakChar = CommBase.ASCII.NUL;
						porta.porta.OnShowMessage += porta_OnShowMessage;
						porta.porta.OnCloseChannel += porta_OnCloseChannel;
						porta.porta.OnOpenChannel += porta_OnOpenChannel;
						porta.porta.OnReadBufferByte += porta_OnReadBufferByte;
						porta.porta.OnErrorTimeOut += porta_OnErrorTimeOut;
						// Reads row 0 of the node table, so it needs at least one node row. The
						// flag is true only when DEBUG_SERIAL_MSG is not null and equals "S".
						porta.porta.DisableShow_BreakMessage = ((_infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"] != DBNull.Value && _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == "S") ? true : false);
						_infoNodo.Porte.Add(porta);
					}
					else
					{
						porta = (Porta)_infoNodo.Porte[indicePorta];
					}
					bool trovato = false;
					Strumento strumento = null;
					// The loop stops at the first match. If nothing matches, strumento still holds
					// the last instrument examined, so it must only be used when trovato is true.
					for (int i = 0; i < porta.strumenti.Count && !trovato; i++)
					{
						strumento = (Strumento)porta.strumenti[i];
						trovato = strumento.idDispositivo == idDisp;
					}
					if (trovato)
					{
						// The old address is kept because the Modbus TCP unit is looked up by its
						// previous address and then given the new UnitID.
						int indirizzo = strumento.Indirizzo;
						strumento.Indirizzo = iIndirizzo;
						// Modbus RTU instruments fall through both branches, so for them only the
						// Indirizzo property changes.
						if (strumento.UseModBusTCPIP)
						{
							porta.porta_modbustcpip.GetUnit((uint)indirizzo).UnitID = (byte)iIndirizzo;
						}
						else if (!strumento.UseModBus)
						{
							// Each positions row names a command (CODICE, TIPOAPP, NRSEQ), and
							// INIZIO gives the byte offset of the address inside that command's
							// DomCostante frame.
							DataTable posizioni = new dtComando(_dbConn).DaiPosIndirizzo(strumento.idModulo);
							for (int j = 0; j < strumento.ProtMon.Count; j++)
							{
								trovato = false;
								for (int k = 0; k < posizioni.Rows.Count && !trovato; k++)
								{
									// Matching compares the three keys as strings. The first
									// matching row wins, because trovato ends the row scan.
									if (posizioni.Rows[k]["CODICE"].ToString() == ((Protocollo)strumento.ProtMon[j]).CodiceComando.ToString() && posizioni.Rows[k]["TIPOAPP"].ToString() == ((Protocollo)strumento.ProtMon[j]).TipoApparecchiatura.ToString() && posizioni.Rows[k]["NRSEQ"].ToString() == ((Protocollo)strumento.ProtMon[j]).SeqNr.ToString())
									{
										trovato = true;
										// For these series the address is written as two bytes:
										// tens, then units. For example, address 47 puts 4 at
										// INIZIO and 7 at INIZIO+1. An address of 2560 or more
										// gives a tens value above 255, so byte.Parse throws and
										// the method returns 1.
										if (strumento.sAcronimoSerie == "TWMP" || strumento.sAcronimoSerie == "TWMT" || strumento.sAcronimoSerie == "TWMUR" || strumento.sAcronimoSerie == "SLIM100TL")
										{
											int decine = strumento.Indirizzo / 10;
											int unita = strumento.Indirizzo % 10;
											((Protocollo)strumento.ProtMon[j]).DomCostante[(int)posizioni.Rows[k]["INIZIO"]] = byte.Parse(decine.ToString());
											((Protocollo)strumento.ProtMon[j]).DomCostante[(int)posizioni.Rows[k]["INIZIO"] + 1] = byte.Parse(unita.ToString());
										}
										else
										{
											((Protocollo)strumento.ProtMon[j]).DomCostante[(int)posizioni.Rows[k]["INIZIO"]] = (byte)strumento.Indirizzo;
										}
									}
								}
								// Checksums are recomputed only after the address bytes are
								// written, so they cover the new address. An 'S' element gets the
								// plain checksum and a 'D' element gets the bSpecialeSomma
								// variant. Both are written at the element's iPos and computed
								// over the two ChkSumDomanda values.
								if (trovato)
								{
									for (int l = 0; l < ((Protocollo)strumento.ProtMon[j]).Domanda.Count; l++)
									{
										if (((ElementoProtocollo)((Protocollo)strumento.ProtMon[j]).Domanda[l]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
										{
											((Protocollo)strumento.ProtMon[j]).DomCostante[((ElementoProtocollo)((Protocollo)strumento.ProtMon[j]).Domanda[l]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)strumento.ProtMon[j]).DomCostante, ((Protocollo)strumento.ProtMon[j]).ChkSumDomanda[0], ((Protocollo)strumento.ProtMon[j]).ChkSumDomanda[1], false, 0, false);
										}
										else if (((ElementoProtocollo)((Protocollo)strumento.ProtMon[j]).Domanda[l]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
										{
											((Protocollo)strumento.ProtMon[j]).DomCostante[((ElementoProtocollo)((Protocollo)strumento.ProtMon[j]).Domanda[l]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)strumento.ProtMon[j]).DomCostante, ((Protocollo)strumento.ProtMon[j]).ChkSumDomanda[0], ((Protocollo)strumento.ProtMon[j]).ChkSumDomanda[1], true, 0, false);
										}
									}
								}
							}
							// Parameter protocols are patched the same way. Here the checksum pass
							// sits inside the row loop: rows before the match reach continue, and
							// the matching row recomputes the checksums and then ends the scan
							// because trovato is now set.
							for (int m = 0; m < strumento.ProtPar.Count; m++)
							{
								trovato = false;
								for (int n = 0; n < posizioni.Rows.Count && !trovato; n++)
								{
									if (posizioni.Rows[n]["CODICE"].ToString() == ((Protocollo)strumento.ProtPar[m]).CodiceComando.ToString() && posizioni.Rows[n]["TIPOAPP"].ToString() == ((Protocollo)strumento.ProtPar[m]).TipoApparecchiatura.ToString() && posizioni.Rows[n]["NRSEQ"].ToString() == ((Protocollo)strumento.ProtPar[m]).SeqNr.ToString())
									{
										trovato = true;
										if (strumento.sAcronimoSerie == "TWMP" || strumento.sAcronimoSerie == "TWMT" || strumento.sAcronimoSerie == "TWMUR" || strumento.sAcronimoSerie == "SLIM100TL")
										{
											int decine = strumento.Indirizzo / 10;
											int unita = strumento.Indirizzo % 10;
											((Protocollo)strumento.ProtPar[m]).DomCostante[(int)posizioni.Rows[n]["INIZIO"]] = byte.Parse(decine.ToString());
											((Protocollo)strumento.ProtPar[m]).DomCostante[(int)posizioni.Rows[n]["INIZIO"] + 1] = byte.Parse(unita.ToString());
										}
										else
										{
											((Protocollo)strumento.ProtPar[m]).DomCostante[(int)posizioni.Rows[n]["INIZIO"]] = (byte)strumento.Indirizzo;
										}
									}
									if (!trovato)
									{
										continue;
									}
									for (int p = 0; p < ((Protocollo)strumento.ProtPar[m]).Domanda.Count; p++)
									{
										if (((ElementoProtocollo)((Protocollo)strumento.ProtPar[m]).Domanda[p]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
										{
											((Protocollo)strumento.ProtPar[m]).DomCostante[((ElementoProtocollo)((Protocollo)strumento.ProtPar[m]).Domanda[p]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)strumento.ProtPar[m]).DomCostante, ((Protocollo)strumento.ProtPar[m]).ChkSumDomanda[0], ((Protocollo)strumento.ProtPar[m]).ChkSumDomanda[1], false, 0, false);
										}
										else if (((ElementoProtocollo)((Protocollo)strumento.ProtPar[m]).Domanda[p]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
										{
											((Protocollo)strumento.ProtPar[m]).DomCostante[((ElementoProtocollo)((Protocollo)strumento.ProtPar[m]).Domanda[p]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)strumento.ProtPar[m]).DomCostante, ((Protocollo)strumento.ProtPar[m]).ChkSumDomanda[0], ((Protocollo)strumento.ProtPar[m]).ChkSumDomanda[1], true, 0, false);
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure in the lookup, the frame patching or the port setup is reported
				// through OnShowMessage and turned into result 1.
				OnShowMessage("Strumenti.CambiaIndirizzo: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				risultato = 1;
			}
			return risultato;
		}

		/// <summary>
		/// Rebuilds the monitoring runtime in a fixed order: close the handles, clear the queues,
		/// archive the logs, close and reopen the ports, reload the data, then start the threads.
		/// The outer catch swallows any failure silently, and the finally clears _bStoRiavviando
		/// even when a step throws.
		/// </summary>
		private void FinalizzaRiavvio()
		{
			try
			{
				// Each handle is closed only if present and then set to null, so a second pass
				// finds nothing left to close.
				if (_autoEvent_REFRESH != null)
				{
					_autoEvent_REFRESH.Close();
				}
				_autoEvent_REFRESH = null;
				if (_autoEvent_LOG != null)
				{
					_autoEvent_LOG.Close();
				}
				_autoEvent_LOG = null;
				if (_autoEvent_CMD != null)
				{
					_autoEvent_CMD.Close();
				}
				_autoEvent_CMD = null;
				if (_autoEvent_CYCLE != null)
				{
					_autoEvent_CYCLE.Close();
				}
				_autoEvent_CYCLE = null;
				if (_autoEvent_MON != null)
				{
					_autoEvent_MON.Close();
				}
				_autoEvent_MON = null;
				// Clearing both queues stops commands queued before the restart from being
				// replayed on the new threads.
				_waitQueue.Clear();
				_waitCmd.Clear();
				try
				{
					string bDurataAllarme = string.Empty;
					// Clones the local dataset, archives logs with Guid.Empty and "M" while
					// storing and closing alarms, then resets the state table. A failure here is
					// reported but does not stop the port and thread restart.
					_dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.log);
					_dispositivi.ArchiviaLog(Guid.Empty, "M", true, true, ref bDurataAllarme);
					_dispositivi.ResettaTabellaStati();
				}
				catch (Exception ex)
				{
					OnShowMessage("Strumenti.RiavviaMonitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				}
				// Only serial and Modbus RTU ports in state "10" are closed. Modbus TCP ports are
				// not touched in this pass.
				for (int i = 0; i < _infoNodo.Porte.Count; i++)
				{
					if (((Porta)_infoNodo.Porte[i]).Stato == "10" && !((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
					{
						if (((Porta)_infoNodo.Porte[i]).bIsModBus)
						{
							((Porta)_infoNodo.Porte[i]).porta_modbus.Close();
						}
						else
						{
							((Porta)_infoNodo.Porte[i]).porta.Close();
						}
					}
				}
				// Every non-TCP port is reopened, even one that was not open before. Each port has
				// its own try, so one failure only marks that port "1" and the others still open.
				// TCP ports are marked "10" without reconnecting.
				for (int j = 0; j < _infoNodo.Porte.Count; j++)
				{
					try
					{
						if (!((Porta)_infoNodo.Porte[j]).bIsModBusTCPIP)
						{
							if (((Porta)_infoNodo.Porte[j]).bIsModBus)
							{
								((Porta)_infoNodo.Porte[j]).porta_modbus.Open();
							}
							else
							{
								((Porta)_infoNodo.Porte[j]).porta.Open();
							}
						}
						((Porta)_infoNodo.Porte[j]).Stato = "10";
					}
					catch (Exception ex2)
					{
						OnShowMessage("Strumenti.RiavviaMonitoraggio: " + ex2.Message + " - " + ex2.Source.ToString() + " - " + ex2.StackTrace + " " + ex2.InnerException, false);
						((Porta)_infoNodo.Porte[j]).Stato = "1";
					}
				}
				// Monitoring data is reloaded in the current language before any worker thread
				// starts.
				_dispositivi.Lingua = _sIDLingua;
				_dispositivi.ResettaVariabiliRefresh();
				_dispositivi.DaiMonitoraggi();
				// The monitoring and bus flags for "ALL" and _busLibero[0] are set before the
				// threads start, so they see these values from their first pass.
				semMonitoraggio(true, "ALL");
				LiberaBus(true, "ALL");
				_busLibero[0] = true;
				ThreadUtilities.AvviaThread(ref _monThread, _monSincroThread, Monitoraggio, "MON", ThreadPriority.Normal);
				// The response event is replaced by a fresh unsignalled ManualResetEvent. MON is
				// started before this swap, while SAV, REF and CICLO start after it.
				if (_attesaRisposta != null)
				{
					_attesaRisposta.Close();
					_attesaRisposta = null;
				}
				_attesaRisposta = new ManualResetEvent(initialState: false);
				ThreadUtilities.AvviaThread(ref _saveThread, _saveSincroThread, Salvataggio, "SAV", ThreadPriority.Normal);
				// REF runs at Normal priority here, whereas a normal start in Monitoraggio gives
				// it AboveNormal.
				ThreadUtilities.AvviaThread(ref _refreshThread, _refreshSincroThread, Refresh, "REF", ThreadPriority.Normal);
				ThreadUtilities.AvviaThread(ref _cicliThread, _cicliSincroThread, Cicli, "CICLO", ThreadPriority.Normal);
			}
			catch (Exception ex3)
			{
				OnShowMessage("Strumenti.RiavviaMonitoraggio: " + ex3.Message + " - " + ex3.Source.ToString() + " - " + ex3.StackTrace + " " + ex3.InnerException, false);
			}
			finally
			{
				_bStoRiavviando = false;
			}
		}

		/// <summary>
		/// Returns at once. _bStoRiavviando is raised before the CHIUDITHREADS thread starts, so
		/// other code sees the restart in progress while the shutdown runs off the caller's thread.
		/// </summary>
		public void RiavviaMonitoraggio()
		{
			_bStoRiavviando = true;
			Thread bThread = null;
			ThreadUtilities.AvviaThread(ref bThread, ChiudiThreadsMonitoraggio, "CHIUDITHREADS", ThreadPriority.Normal);
		}

		/// <summary>
		/// Returns 0 on success, -1 when CambiaStatoMonitoraggio reports failure, and -2 on any
		/// other error. Laboratory mode runs only MonitoraggioVeloce, while normal mode runs the
		/// full set of four threads.
		/// </summary>
		public int Monitoraggio(bool bStato)
		{
			int result = 0;
			if (_bIsLaboratory)
			{
				try
				{
					// The laboratory branch takes its connection string from the WTConnection,
					// while the normal branch uses _sConn.
					dtDispositivo dispositivo = new dtDispositivo(_dbConn.connectionString);
					if (bStato)
					{
						semMonitoraggio(true, "ALL");
						for (int i = 0; i < _infoNodo.Porte.Count; i++)
						{
							try
							{
								// A TCP port must both Connect and StartHandlingJob. If the job
								// fails to start, the port is disconnected again. Reading is
								// asynchronous when the node's reading type is Asynch.
								if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
								{
									string bErrMessage = string.Empty;
									if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Connect(ref bErrMessage))
									{
										OnShowMessage("TCPIP ERROR: " + bErrMessage + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
										((Porta)_infoNodo.Porte[i]).Stato = "1";
									}
									else if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.StartHandlingJob(true, _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch, ref bErrMessage))
									{
										((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Disconnect(ref bErrMessage);
										OnShowMessage("TCPIP ERROR: " + bErrMessage + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
										((Porta)_infoNodo.Porte[i]).Stato = "1";
									}
								}
								else
								{
									((Porta)_infoNodo.Porte[i]).porta.Open();
									((Porta)_infoNodo.Porte[i]).Stato = "10";
								}
							}
							catch (CommPortException)
							{
								((Porta)_infoNodo.Porte[i]).Stato = "1";
								OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[i]).sNome, false);
								if (OnDisabilita != null)
								{
									for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count; j++)
									{
										((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).Stato = "0";
										OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo);
									}
								}
							}
							catch
							{
								((Porta)_infoNodo.Porte[i]).Stato = "1";
								OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[i]).sNome, false);
								if (OnDisabilita != null)
								{
									for (int k = 0; k < ((Porta)_infoNodo.Porte[i]).strumenti.Count; k++)
									{
										((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]).Stato = "0";
										OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[k]).idDispositivo);
									}
								}
							}
						}
						_dispositivi.Lingua = _sIDLingua;
						_dispositivi.DaiMonitoraggi();
						_busLibero[0] = true;
						// Only the fast monitoring thread is started in laboratory mode. No save,
						// refresh or cycle thread runs.
						ThreadUtilities.AvviaThread(ref _monThread, _monSincroThread, MonitoraggioVeloce, "MON", ThreadPriority.Normal);
						if (_attesaRisposta != null)
						{
							_attesaRisposta.Close();
							_attesaRisposta = null;
						}
						_attesaRisposta = new ManualResetEvent(initialState: false);
						// Every instrument is reset to "10" with its sound alarm cleared,
						// including those on ports just disabled above.
						for (int l = 0; l < _infoNodo.Porte.Count; l++)
						{
							for (int m = 0; m < ((Porta)_infoNodo.Porte[l]).strumenti.Count; m++)
							{
								((Strumento)((Porta)_infoNodo.Porte[l]).strumenti[m]).Stato = "10";
								((Strumento)((Porta)_infoNodo.Porte[l]).strumenti[m]).AllarmeSonoroEccitato = false;
							}
						}
						if (_bDeepLog)
						{
							LogFile.Log("INIZIO MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
						}
						_bMonitoraggio = bStato;
						_bEccitato = false;
						// The state is saved last, so a -1 here comes back with the thread already
						// running.
						if (!dispositivo.CambiaStatoMonitoraggio(_infoNodo.IDNodo, bStato))
						{
							result = -1;
						}
					}
					else
					{
						// Stopping in laboratory mode closes the fast threads in the background
						// and leaves _bMonitoraggio unchanged.
						Thread bThread = null;
						ThreadUtilities.AvviaThread(ref bThread, ChiudiThreadsMonitoraggioVeloce, "CHIUDITHREADS", ThreadPriority.Normal);
					}
				}
				catch
				{
					result = -2;
				}
			}
			else
			{
				try
				{
					dtDispositivo dispositivo = new dtDispositivo(_sConn);
					if (bStato)
					{
						semMonitoraggio(true, "ALL");
						for (int n = 0; n < _infoNodo.Porte.Count; n++)
						{
							try
							{
								// In the normal branch, Modbus RTU ports open through porta_modbus
								// and plain serial ports through porta. A port that opens without
								// an exception is set to "10".
								if (((Porta)_infoNodo.Porte[n]).bIsModBusTCPIP)
								{
									string bErrMessage2 = string.Empty;
									if (!((Porta)_infoNodo.Porte[n]).porta_modbustcpip.Connect(ref bErrMessage2))
									{
										OnShowMessage("TCPIP ERROR: " + bErrMessage2 + ", " + ((Porta)_infoNodo.Porte[n]).sNome, false);
										((Porta)_infoNodo.Porte[n]).Stato = "1";
									}
									else if (!((Porta)_infoNodo.Porte[n]).porta_modbustcpip.StartHandlingJob(true, _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch, ref bErrMessage2))
									{
										((Porta)_infoNodo.Porte[n]).porta_modbustcpip.Disconnect(ref bErrMessage2);
										OnShowMessage("TCPIP ERROR: " + bErrMessage2 + ", " + ((Porta)_infoNodo.Porte[n]).sNome, false);
										((Porta)_infoNodo.Porte[n]).Stato = "1";
									}
									else
									{
										((Porta)_infoNodo.Porte[n]).Stato = "10";
									}
								}
								else if (((Porta)_infoNodo.Porte[n]).bIsModBus)
								{
									((Porta)_infoNodo.Porte[n]).porta_modbus.Open();
									((Porta)_infoNodo.Porte[n]).Stato = "10";
								}
								else
								{
									((Porta)_infoNodo.Porte[n]).porta.Open();
									((Porta)_infoNodo.Porte[n]).Stato = "10";
								}
							}
							catch (CommPortException ex)
							{
								OnShowMessage("Strumenti.Monitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
								((Porta)_infoNodo.Porte[n]).Stato = "1";
								// Unlike the laboratory branch, this COMError message is sent with
								// bWrongPassword set to true.
								OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[n]).sNome, true);
								if (OnDisabilita != null)
								{
									for (int s = 0; s < ((Porta)_infoNodo.Porte[n]).strumenti.Count; s++)
									{
										((Strumento)((Porta)_infoNodo.Porte[n]).strumenti[s]).Stato = "0";
										OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[n]).strumenti[s]).idDispositivo);
									}
								}
							}
							catch (Exception ex2)
							{
								OnShowMessage("Strumenti.Monitoraggio: " + ex2.Message + " - " + ex2.Source.ToString() + " - " + ex2.StackTrace + " " + ex2.InnerException, false);
								((Porta)_infoNodo.Porte[n]).Stato = "1";
								OnShowMessage("COMError," + ((Porta)_infoNodo.Porte[n]).sNome, true);
								if (OnDisabilita != null)
								{
									for (int t = 0; t < ((Porta)_infoNodo.Porte[n]).strumenti.Count; t++)
									{
										((Strumento)((Porta)_infoNodo.Porte[n]).strumenti[t]).Stato = "0";
										OnDisabilita(((Strumento)((Porta)_infoNodo.Porte[n]).strumenti[t]).idDispositivo);
									}
								}
							}
						}
						_dispositivi.Lingua = _sIDLingua;
						_dispositivi.ResettaVariabiliRefresh();
						// The state is saved before the threads start. A false result closes the
						// ports opened above and returns -1, with no thread started and
						// _bMonitoraggio unchanged. An exception is only reported, and startup goes on.
						try
						{
							if (!dispositivo.CambiaStatoMonitoraggio(_infoNodo.IDNodo, bStato))
							{
								for (int c = 0; c < _infoNodo.Porte.Count; c++)
								{
									if (((Porta)_infoNodo.Porte[c]).Stato != "10")
										continue;
									string sErrClose = string.Empty;
									if (((Porta)_infoNodo.Porte[c]).bIsModBusTCPIP)
									{
										((Porta)_infoNodo.Porte[c]).porta_modbustcpip.StartHandlingJob(false, _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch, ref sErrClose);
										((Porta)_infoNodo.Porte[c]).porta_modbustcpip.Disconnect(ref sErrClose);
									}
									else if (((Porta)_infoNodo.Porte[c]).bIsModBus)
										((Porta)_infoNodo.Porte[c]).porta_modbus.Close();
									else
										((Porta)_infoNodo.Porte[c]).porta.Close();
								}
								result = -1;
								return result;
							}
						}
						catch (Exception ex3)
						{
							OnShowMessage("Strumenti.Monitoraggio: " + ex3.Message + " - " + ex3.Source.ToString() + " - " + ex3.StackTrace + " " + ex3.InnerException, false);
						}
						_dispositivi.DaiMonitoraggi();
						_busLibero[0] = true;
						// Starts MON, then swaps the response event, then SAV, REF at AboveNormal
						// priority, and CICLO.
						ThreadUtilities.AvviaThread(ref _monThread, _monSincroThread, Monitoraggio, "MON", ThreadPriority.Normal);
						if (_attesaRisposta != null)
						{
							_attesaRisposta.Close();
							_attesaRisposta = null;
						}
						_attesaRisposta = new ManualResetEvent(initialState: false);
						ThreadUtilities.AvviaThread(ref _saveThread, _saveSincroThread, Salvataggio, "SAV", ThreadPriority.Normal);
						ThreadUtilities.AvviaThread(ref _refreshThread, _refreshSincroThread, Refresh, "REF", ThreadPriority.AboveNormal);
						ThreadUtilities.AvviaThread(ref _cicliThread, _cicliSincroThread, Cicli, "CICLO", ThreadPriority.Normal);
						// Instruments are marked "10" and their sound alarms cleared only after
						// the threads are running.
						for (int p = 0; p < _infoNodo.Porte.Count; p++)
						{
							for (int q = 0; q < ((Porta)_infoNodo.Porte[p]).strumenti.Count; q++)
							{
								((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[q]).Stato = "10";
								((Strumento)((Porta)_infoNodo.Porte[p]).strumenti[q]).AllarmeSonoroEccitato = false;
							}
						}
						if (_bDeepLog)
						{
							LogFile.Log("INIZIO MON " + DateTime.Now.ToLongTimeString(), _nomeFileLog);
						}
					}
					else
					{
						Thread bThread2 = null;
						ThreadUtilities.AvviaThread(ref bThread2, ChiudiThreadsMonitoraggio, "CHIUDITHREADS", ThreadPriority.Normal);
					}
					// Set on both start and stop. A stop returns 0 right away, because the threads
					// are closed asynchronously by CHIUDITHREADS.
					_bMonitoraggio = bStato;
					_bEccitato = false;
				}
				catch (Exception ex4)
				{
					OnShowMessage("Strumenti.Monitoraggio: " + ex4.Message + " - " + ex4.Source.ToString() + " - " + ex4.StackTrace + " " + ex4.InnerException, false);
					result = -2;
				}
			}
			return result;
		}
	}
}
