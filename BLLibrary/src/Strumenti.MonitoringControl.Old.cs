/*
 * Changes a device's address at run time by rewriting the address bytes and checksums in the
 * request frames kept on its instrument, and restarts the whole monitoring cycle. CambiaIndirizzo
 * reads the device row from the database, finds or builds the serial port record named in it
 * inside _infoNodo.Porte, finds the instrument with that device id on the port, and patches its
 * monitoring (ProtMon) and parameter (ProtPar) protocols. RiavviaMonitoraggio stops the worker
 * threads, closes the sync events, clears the queues, archives and resets database state, reopens
 * every port and starts four worker threads again. Both methods work on the shared port list in
 * _infoNodo.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Threading;

using COMLibrary;
using PeltaDex;
using DBLibrary;
using DBLibrary.DatabaseNs;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using DBLibrary.Strumenti;

namespace BLLibrary
{
	public partial class Strumenti
	{
		#region Public Methods
		/// <summary>
		/// Permette di cambiare dinamicamente l'indirizzo di un dispositivo modificando le informazioni presenti sul DB e quelle contenute nella classe Strumenti
		/// utilizzate dai thread di comunicazione.
		/// </summary>
		/// <param name="idDisp">Id del dispositivo per il quale effettuare la modifica</param>
		/// <param name="iIndirizzo">Nuovo indirizzo da assegnare al dispositivo</param>
		/// <returns>0 se i dati sono stati ok</returns>
		public int CambiaIndirizzo(Guid idDisp, int iIndirizzo)
		{
			// Stays 0 also when the device row is missing or duplicated, or when no instrument on
			// the port matches; only a caught exception sets it to 1.
			int iRet = 0;

			try
			{
				dtDispositivo dt = new dtDispositivo(_sConn);
				DataTable dtInfo = dt.LeggiDettaglio(idDisp);
				if (dtInfo.Rows.Count == 1)
				{
					// FindPorta returns -1 when no port record has this name, and a new record is
					// then built and added.
					int pos = FindPorta(dtInfo.Rows[0]["PORTA"].ToString());
					Porta p;
					if (pos == -1)
					{
						p = new Porta();
						p.sNome = dtInfo.Rows[0]["PORTA"].ToString();

						// The new port is only configured here, not opened; RiavviaMonitoraggio is
						// where ports get opened.
						p.porta = new Comm();
						// "10" is the same value RiavviaMonitoraggio writes after a successful
						// Open, so this port is treated as open there and closed before being
						// reopened.
						p.Stato = "10";		// Porta in apertura

						Comm.CommBaseTermSettings cfgP = p.porta.settings;
						cfgP.port = p.sNome;//COM1.
						cfgP.autoReopen = false;
						cfgP.txFlowCTS = false;		// Abilita Clear To Send
						cfgP.txFlowDSR = false;		// Abilita Data Send Ready
						cfgP.txFlowX = false;		// Blocca comando Xon/Xoff in trasmissione
						cfgP.rxFlowX = false;		// Blocca comando Xon/Xoff ricezione
						cfgP.rxGateDSR = false;		// Specifica se si deve ricevere caratteri quando il segnale DSR risulta Off
						cfgP.txWhenRxXoff = false;	// Trasmette quando il flusso Xoff viene rilevato ?
						cfgP.checkAllSends = false;	// Controlla tutte la stringhe da inviare (diagnostica)

						cfgP.breakLineOnChar = false;
						cfgP.showAsHex = true;
						
						// Fixed line setup: 1200 baud, 8 data bits, no parity, one stop bit, with
						// CTS, DSR and Xon/Xoff flow control all turned off above.
						cfgP.baudRate = 1200;
						cfgP.dataBits = 8;	// Specifica il numero di bit per byte
						cfgP.sendTimeoutMultiplier = 0;
						cfgP.sendTimeoutConstant = 0;
						cfgP.rxLowWater = 0;
						cfgP.rxHighWater = 0;
						cfgP.rxQueue = 26;		// Capacità buffer di ricezione 
						cfgP.txQueue = 512;		// Capacità buffer di trasmissione
						cfgP.charsInLine = 256;
						cfgP.parity = CommBaseClass.CommBase.Parity.None;
						cfgP.stopBits = CommBaseClass.CommBase.StopBits.One;
						cfgP.useRTS = CommBaseClass.CommBase.HSOutput.Normal;	// Il parametro RTS viene inizializzato ad 1
						cfgP.useDTR = CommBaseClass.CommBase.HSOutput.Normal;	// Il parametro DTR viene inizializzato ad 1
						cfgP.XonChar = CommBaseClass.CommBase.ASCII.DLE;		// Carattere XON
						cfgP.XoffChar = CommBaseClass.CommBase.ASCII.NUL;		// Carattere XOFF
						cfgP.lineBreakChar = CommBaseClass.CommBase.ASCII.NUL;	// Carattere EOL

						// The same handler methods serve every port.
						p.porta.OnShowMessage += new Comm.ShowMessage(porta_OnShowMessage);
						p.porta.OnCloseChannel += new Comm.CommEvent(porta_OnCloseChannel);
						p.porta.OnOpenChannel += new Comm.CommEvent(porta_OnOpenChannel);
						p.porta.OnReadBufferByte += new Comm.ReadBufferByte(porta_OnReadBufferByte);
						p.porta.OnErrorTimeOut += new Comm.ErrorTimeOut(porta_OnErrorTimeOut);
						// True only when DEBUG_SERIAL_MSG is "S"; the node table must have at
						// least one row, or this throws and the method returns 1.
						p.porta.DisableShow_BreakMessage = (_infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"]!=DBNull.Value && _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == "S");
						_infoNodo.Porte.Add(p);
					}
					else
					{
						p = (Porta)_infoNodo.Porte[pos];
					}

					// Linear search that stops at the first match; if none matches, s keeps the
					// last instrument but bFound stays false, so nothing is changed.
					bool bFound = false;
					Strumento s = null;
					for (int i = 0;i < p.strumenti.Count && !bFound;i++)
					{
						s = (Strumento)p.strumenti[i];
						bFound = (s.idDispositivo == idDisp);
					}
					// The new address is stored before the frames are patched, because the patch
					// reads it back from s.Indirizzo.
					if (bFound)
					{
						// Indirizzo
						s.Indirizzo = iIndirizzo;
						//Modifica il protocollo
						dtComando dtCmd = new dtComando(_dbConn);
						// Each row gives, for one command (CODICE, TIPOAPP, NRSEQ), the offset
						// INIZIO in the constant request where the address is written.
						DataTable dtp = dtCmd.DaiPosIndirizzo(s.idModulo);
						for (int i = 0;i < s.ProtMon.Count;i++)
						{
							bFound = false;
							for (int j = 0;j < dtp.Rows.Count && !bFound;j++)
							{
								// Rows are matched on the string forms of the three keys; the
								// first matching row wins and ends the inner loop.
								if (dtp.Rows[j]["CODICE"].ToString() == ((Protocollo)s.ProtMon[i]).CodiceComando.ToString() &&
									dtp.Rows[j]["TIPOAPP"].ToString() == ((Protocollo)s.ProtMon[i]).TipoApparecchiatura.ToString() &&
									dtp.Rows[j]["NRSEQ"].ToString() == ((Protocollo)s.ProtMon[i]).SeqNr.ToString())
								{
									bFound = true;
									// These series take the address as two bytes, tens then units:
									// address 37 gives 3 at INIZIO and 7 at INIZIO+1. Other series
									// take it as one byte at INIZIO. A negative address makes
									// byte.Parse throw, and the method returns 1.
									if (s.sAcronimoSerie == "TWMP" || s.sAcronimoSerie == "TWMT" || s.sAcronimoSerie == "TWMUR" || s.sAcronimoSerie == "SLIM100TL")
									{
										int d = s.Indirizzo / 10;
										int u = s.Indirizzo % 10;
										((Protocollo)s.ProtMon[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]] = byte.Parse(d.ToString());
										((Protocollo)s.ProtMon[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]+1] = byte.Parse(u.ToString());
									}
									else
									{
										((Protocollo)s.ProtMon[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]] = (byte)s.Indirizzo;
									}
								}
							}
							// The checksum is recalculated only after the address bytes are
							// written, so it covers the new address. Protocols with no matching
							// row keep both their frame and their checksum.
							if (bFound)
							{
								// Ricalcola checksum
								for (int j = 0;j < ((Protocollo)s.ProtMon[i]).Domanda.Count;j++)	// Ciclo per la lunghezza dei byte da interpretare
								{
									// Each element of type 'S' or 'D' gets a fresh checksum
									// written at its iPos. The two types differ only in the fourth
									// argument passed to CalcolaChKsum (false for 'S', true for
									// 'D').
									if (((ElementoProtocollo)((Protocollo)s.ProtMon[i]).Domanda[j]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
									{
										((Protocollo)s.ProtMon[i]).DomCostante[((ElementoProtocollo)((Protocollo)s.ProtMon[i]).Domanda[j]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)s.ProtMon[i]).DomCostante,((Protocollo)s.ProtMon[i]).ChkSumDomanda[0],((Protocollo)s.ProtMon[i]).ChkSumDomanda[1],false,0,false);
									}
									else if (((ElementoProtocollo)((Protocollo)s.ProtMon[i]).Domanda[j]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
									{
										((Protocollo)s.ProtMon[i]).DomCostante[((ElementoProtocollo)((Protocollo)s.ProtMon[i]).Domanda[j]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)s.ProtMon[i]).DomCostante,((Protocollo)s.ProtMon[i]).ChkSumDomanda[0],((Protocollo)s.ProtMon[i]).ChkSumDomanda[1],true,0,false);
									}
								}
							}
						}
						// Same patch and checksum steps as above, applied to the parameter
						// protocols; bFound is reset for each protocol.
						for (int i = 0;i < s.ProtPar.Count;i++)
						{
							bFound = false;
							for (int j = 0;j < dtp.Rows.Count && !bFound;j++)
							{
								if (dtp.Rows[j]["CODICE"].ToString() == ((Protocollo)s.ProtPar[i]).CodiceComando.ToString() &&
									dtp.Rows[j]["TIPOAPP"].ToString() == ((Protocollo)s.ProtPar[i]).TipoApparecchiatura.ToString() &&
									dtp.Rows[j]["NRSEQ"].ToString() == ((Protocollo)s.ProtPar[i]).SeqNr.ToString())
								{
									bFound = true;
									if (s.sAcronimoSerie == "TWMP" || s.sAcronimoSerie == "TWMT" || s.sAcronimoSerie == "TWMUR" || s.sAcronimoSerie == "SLIM100TL")
									{
										int d = s.Indirizzo / 10;
										int u = s.Indirizzo % 10;
										((Protocollo)s.ProtPar[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]] = byte.Parse(d.ToString());
										((Protocollo)s.ProtPar[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]+1] = byte.Parse(u.ToString());
									}
									else
									{
										((Protocollo)s.ProtPar[i]).DomCostante[(int)dtp.Rows[j]["INIZIO"]] = (byte)s.Indirizzo;
									}
								}
							}
							if (bFound)
							{
								// Ricalcola checksum
								for (int j = 0;j < ((Protocollo)s.ProtPar[i]).Domanda.Count;j++)	// Ciclo per la lunghezza dei byte da interpretare
								{
									if (((ElementoProtocollo)((Protocollo)s.ProtPar[i]).Domanda[j]).cTipo.ToString().CompareTo('S'.ToString()) == 0)
									{
										((Protocollo)s.ProtPar[i]).DomCostante[((ElementoProtocollo)((Protocollo)s.ProtPar[i]).Domanda[j]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)s.ProtPar[i]).DomCostante,((Protocollo)s.ProtPar[i]).ChkSumDomanda[0],((Protocollo)s.ProtPar[i]).ChkSumDomanda[1],false,0,false);
									}
									else if (((ElementoProtocollo)((Protocollo)s.ProtPar[i]).Domanda[j]).cTipo.ToString().CompareTo('D'.ToString()) == 0)
									{
										((Protocollo)s.ProtPar[i]).DomCostante[((ElementoProtocollo)((Protocollo)s.ProtPar[i]).Domanda[j]).iPos] = (byte)Funzioni.CalcolaChKsum(((Protocollo)s.ProtPar[i]).DomCostante,((Protocollo)s.ProtPar[i]).ChkSumDomanda[0],((Protocollo)s.ProtPar[i]).ChkSumDomanda[1],true,0,false);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The error goes to the callback, if one is set, and the method still returns
				// normally.
				if (errorMessageCallback != null)
					errorMessageCallback("Strumenti.CambiaIndirizzo: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				iRet = 1;
			}
			return iRet;
		}

		/// <summary>
		/// Permette di effettuare un restart del monitoraggio
		/// </summary>
		public void RiavviaMonitoraggio()
		{
			// Threads are reset first, before the events and queues they use are closed and
			// cleared below.
			ResettaThread(_cicliThread);
			ResettaThread(_monThread);
			ResettaThread(_saveThread);
			ResettaThread(_refreshThread);
			ResettaThread(_timeoutThread);
			ResettaThread(_timeoutThreadMonitoringTo);
			ResettaThread(_timeoutSendMsgThread);

			// Closed without a null check, so it must already exist when a restart is requested.
			_attesaRisposta.Close();
			_attesaRisposta = null;

			if(_autoEvent_REFRESH != null)
				_autoEvent_REFRESH.Close();
			_autoEvent_REFRESH = null;

			if(_autoEvent_LOG != null)
				_autoEvent_LOG.Close();
			_autoEvent_LOG = null;

			if(_autoEvent_CMD != null)
				_autoEvent_CMD.Close();
			_autoEvent_CMD = null;

            if (_autoEvent_CYCLE != null)
                _autoEvent_CYCLE.Close();
            _autoEvent_CYCLE = null;

            if (_autoEvent_MON != null)
                _autoEvent_MON.Close();
            _autoEvent_MON = null;

			// Pending waits and commands are dropped, so nothing queued before the restart is
			// carried over.
			_waitQueue.Clear();
			_waitCmd.Clear();

			try
			{
				string sMessage = string.Empty;

				// Database failures in these three steps are only reported; the restart goes on.
				_dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.RIAVVIO);
				_dispositivi.ArchiviaLog(Guid.Empty,'M'.ToString(),true,true, out sMessage);
				_dispositivi.ResettaTabellaStati();
			}
			catch (Exception ex)
			{
				// Se c'è un errore in questa fase non posso far niente
				if (errorMessageCallback != null)
					errorMessageCallback("Strumenti.RiavviaMonitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
			}

			// (Re) Inizializza le porte
			int i;
			// Only ports marked "10" are closed. Ports marked "1" after a failed open are skipped
			// here.
			for (i = 0;i < _infoNodo.Porte.Count;i++)
			{
				if (((Porta)_infoNodo.Porte[i]).Stato == "10")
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
			// Every port is opened again, including those that failed before. Success sets "10"
			// and failure sets "1", so one bad port does not stop the others.
			for (i = 0;i < _infoNodo.Porte.Count;i++)
			{
				try
				{
					if (((Porta)_infoNodo.Porte[i]).bIsModBus)
					{
						((Porta)_infoNodo.Porte[i]).porta_modbus.Open();
					}
					else
					{
						((Porta)_infoNodo.Porte[i]).porta.Open();
					}					
					((Porta)_infoNodo.Porte[i]).Stato = "10";		// Porta OPEN
				}
				catch (Exception ex)
				{
					if (errorMessageCallback != null)
						errorMessageCallback("Strumenti.RiavviaMonitoraggio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
					((Porta)_infoNodo.Porte[i]).Stato = "1";		// Porta in errore di apertura
				}
			}

			// Monitoring data is reloaded in the current language before any worker thread starts.
			_dispositivi.Lingua = _sIDLingua;
			_dispositivi.ResettaVariabiliRefresh();
			_dispositivi.DaiMonitoraggi();
			// The semaphores and the bus state are set before the threads that use them are
			// started.
			semMonitoraggio(true,THREAD_ALL);	// setta il semaforo sul thread di monitoraggio in stato di wait
			LiberaBus(true,THREAD_ALL);	// Libera il bus
            _busLibero[0] = true;
            // Only MON, SAV, REF and CICLO are started again here; the three timeout threads reset
            // above are not restarted in this method.
            _monThread = new Thread(new ThreadStart(Monitoraggio));
            _monThread.Name = "MON";
            _monThread.Start();
            // The response wait event is created again, non-signalled, after the MON thread has
            // already started.
            _attesaRisposta = new ManualResetEvent(false);
            _saveThread = new Thread(new ThreadStart(Salvataggio));
            _saveThread.Name = "SAV";
            _saveThread.Start();
            _refreshThread = new Thread(new ThreadStart(Refresh));
            _refreshThread.Name = "REF";
            _refreshThread.Priority = ThreadPriority.AboveNormal;
            _refreshThread.Start();
            _cicliThread = new Thread(new ThreadStart(Cicli));
            _cicliThread.Name = "CICLO";
            _cicliThread.Start();
		}
		#endregion
	}
}
