/*
 * Manages the node's in-memory configuration of ports and instruments and keeps the live
 * monitoring in step with it. AggiungiStrumento reads a device row from the database and finds or
 * creates the port it sits on, which may be plain serial, Modbus RTU or Modbus TCP. It then builds
 * a Strumento with its command protocols or Modbus map and its alarm formulas, and attaches it to
 * that port. RemoveDevice and SettaAbilitato search the same _infoNodo.Porte list of ports and
 * their strumenti. When _bMonitoraggio is set, each change restarts monitoring on the ABMON thread
 * or registers the new device. The TCP callbacks feed read values into _dispositivi and take every
 * instrument on a port offline when its link drops.
 */
using COMLibrary;
using DBLibrary;
using DBLibrary.Dati;
using System;
using System.Collections;
using System.Data;
using System.Threading;
using wtProtocols;

namespace BLLibrary
{
    /// <summary>
    /// Gestisce i parametri della rete TelWin
    /// </summary>
    public partial class Strumenti
    {
        /// <summary>
        /// Handler wired to OnConnected of each Modbus TCP port in AggiungiStrumento; only a
        /// disconnection (bIsConnected false) does anything, and a successful connection is ignored
        /// here.
        /// </summary>
        private void wt_modbustcpip_OnConnected(Porta sender, bool bIsConnected)
        {
            try
            {
                if (bIsConnected == false)
                {
                    // A port whose Stato is already "1" has failed before, so only the elapsed
                    // time is refreshed; otherwise this is the first failure and the no-link
                    // bookkeeping starts.
                    if (sender.Stato == "1")
                    {
                        // Elapsed time since the first failure was recorded in NOLINK_TimeAlarm,
                        // e.g. a failure logged at 10:00 and seen again at 10:07 gives 7 minutes.
                        sender.NOLINK_Timer_CountDown = DateTime.Now.Subtract(sender.NOLINK_TimeAlarm);
                        if (sender.NOLINK_Timer_CountDown.TotalMinutes >= (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] + sender.porta_modbustcpip.MinutesRitardoAllarme_NOLINK)
                        {
                        }
                    }
                    else
                    {
                        // First failure: mark the port, zero the countdown, stamp the start time
                        // and clear NOLINK_SendMail so later checks measure from this moment.
                        sender.Stato = "1";
                        sender.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                        sender.NOLINK_TimeAlarm = DateTime.Now;
                        sender.NOLINK_SendMail = false;
                    }

                    // The warning is shown on every disconnection event, not only the first, using
                    // the localized text when OnGetMessage supplies one.
                    OnShowMessage(string.Format(OnGetMessage("TCPIP_Port_Disconnected", "ATTENZIONE: la connessione TCP-IP con {0} non può essere stabilita!"), sender.sNome), true);
                    // Instruments are marked offline only when someone has subscribed to
                    // OnDisabilita; with no subscriber their Stato and stored state are left
                    // unchanged.
                    if (OnDisabilita != null)
                    {
                        // One label and one timestamp are taken before the loop so every
                        // instrument on the port gets the same time for this event.
                        string sDataStamp = OnGetLocaleDescri("pnlStorico_5");
                        DateTime dtStamp = System.DateTime.Now;
                        for (int iStrumenti = 0; iStrumenti < sender.strumenti.Count; iStrumenti++)
                        {
                            ((Strumento)sender.strumenti[iStrumenti]).Stato = "0";
                            // Records state "0" for the device through _dispositivi with the
                            // shared timestamp, then OnDisabilita is raised for that same device
                            // id.
                            _dispositivi.AggiornaStato(((Strumento)sender.strumenti[iStrumenti]).idDispositivo, "0", sDataStamp, dtStamp, -1, false, false);
                            OnDisabilita(((Strumento)sender.strumenti[iStrumenti]).idDispositivo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is reported through OnShowMessage and swallowed, so the port's event
                // source never sees an exception from this handler.
                OnShowMessage("CaricaNodo: " + e.Message, true);
            };
        }

        /// <summary>
        /// Handler for values read from a Modbus TCP unit: forwards one variable of one device to
        /// _dispositivi, stamped with the current time.
        /// </summary>
        private void wt_modbustcpip_OnRead(Guid sIDDisp, Guid idVar, float dVal)
        {
            DateTime dtStamp = System.DateTime.Now;
            // sDataStamp and bSec are passed by reference only to satisfy AggiornaVariabile's
            // signature; whatever it writes back is not used here.
            string sDataStamp = string.Empty;
            bool bSec = false;
            _dispositivi.AggiornaVariabile(sIDDisp, idVar, ref dVal, true, true, dtStamp, ref sDataStamp, ref bSec);
        }
        /// <summary>
        /// Controlla la registrazione del nodo
        /// </summary>
        /// <returns></returns>
        public bool IsRegisteredNode()
        {
            // Returns true at once when the node table is already loaded, without asking the
            // database again.
            bool bRis = true;
            if (_infoNodo.dtNodo != null) return bRis;
            // Without a node id there is nothing to look up, so the check fails before any
            // database access.
            if (_infoNodo.IDNodo == Guid.Empty)
            {
                OnShowMessage("Error IDNode Restore: don't know IDNode!", true);
                return false;
            };
            try
            {
                // The node is registered when the database returns at least one row for IDNodo;
                // the loaded table is only tested here and is not stored in _infoNodo.dtNodo.
                DataTable dt = new dtNodo(_dbConn).CaricaNodo(_infoNodo.IDNodo);
                if (dt == null || dt.Rows.Count <= 0)
                {
                    bRis = false;
                };
            }
            catch (Exception e)
            {
                // A database error counts as not registered after being reported.
                OnShowMessage("CaricaNodo: " + e.Message, true);
                bRis = false;
            };
            return bRis;
        }

        /// <summary>
        /// AggiornaNodo
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public int AggiornaNodo(DataRow dr)
        {
            // Returns 0 when the fields were copied and 1 when any step threw, for example when dr
            // lacks one of the columns read below.
            int iRis = 0;
            try
            {
                // With an empty node table a first row is created and keyed by IDNODO from dr, so
                // the assignments below can always address Rows[0].
                if (_infoNodo.dtNodo.Rows.Count == 0)
                {
                    DataRow dr2 = _infoNodo.dtNodo.NewRow();
                    dr2["IDNODO"] = dr["IDNODO"];
                    _infoNodo.dtNodo.Rows.Add(dr2);
                }
                // Only these columns are copied into row 0 of the in-memory node table; other
                // columns, such as IDNODO of an existing row or DEBUG_SERIAL_MSG, keep their
                // current values.
                _infoNodo.dtNodo.Rows[0]["NOME"] = dr["NOME"];
                _infoNodo.dtNodo.Rows[0]["DESCRI"] = dr["DESCRI"];
                _infoNodo.dtNodo.Rows[0]["T_EV_LENTI"] = dr["T_EV_LENTI"];
                _infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"] = dr["T_EV_VELOCI"];
                _infoNodo.dtNodo.Rows[0]["T_SALVATAGGIO"] = dr["T_SALVATAGGIO"];
                _infoNodo.dtNodo.Rows[0]["T_RINFRESCO"] = dr["T_RINFRESCO"];
                _infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] = dr["T_ATTESA_RISPOSTA"];
                _infoNodo.dtNodo.Rows[0]["T_RITARDO"] = dr["T_RITARDO"];
                _infoNodo.dtNodo.Rows[0]["INUSO"] = dr["INUSO"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_NODOTWMA"] = dr["ALLARME_NODOTWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_PORTATWMA"] = dr["ALLARME_PORTATWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_INDTWMA"] = dr["ALLARME_INDTWMA"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] = dr["ALLARME_ACUSTICO"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_RELE"] = dr["ALLARME_RELE"];
                _infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"] = dr["ALLARME_RITARDO"];
            }
            catch (Exception ex)
            {
                // Error is reported with message, source, stack trace and inner exception, then
                // mapped to result 1.
                OnShowMessage("Strumenti.AggiornaNodo: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRis = 1;
            }

            return iRis;
        }

        #region ABDILITAMONITORAGGIO
        /// <summary>
        /// Thread body started by AllineaDataTableMonitoraggio and SettaAbilitato; it rebuilds the
        /// monitoring data only after gaining the semaphore.
        /// </summary>
        private void AbilitaMonitoraggio()
        {
            // semMonitoraggio(false, THREAD_ABILITAMON) decides whether this thread may proceed;
            // if it refuses, handSemMon is tried as a second way in with the same thread id.
            bool bUseSem = semMonitoraggio(false, THREAD_ABILITAMON);
            if (!bUseSem)
            {
                bUseSem = handSemMon(THREAD_ABILITAMON);
            }
            // When neither call grants access, the whole refresh is skipped and the semaphore is
            // not touched again.
            if (bUseSem)
            {
                // Order matters: refresh flags are reset, the local dataset is force-cloned,
                // monitorings are saved and then reloaded by DaiMonitoraggi, so the reload sees
                // the saved state; sRes receives SalvaMonitoraggi's message and is not inspected.
                string sRes = string.Empty;
                _dispositivi.ResettaVariabiliRefresh();
                _dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.refresh);
                _dispositivi.SalvaMonitoraggi(false, ref sRes);
                _dispositivi.DaiMonitoraggi();
                // The closing call with true and THREAD_ALL runs only on the path that gained
                // access above.
                semMonitoraggio(true, THREAD_ALL);
            }
        }
        #endregion

        /// <summary>
        /// Public entry to resynchronise monitoring after configuration changes; does nothing while
        /// _bMonitoraggio is false.
        /// </summary>
        public void AllineaDataTableMonitoraggio()
        {
            if (_bMonitoraggio)
            {
                // AbilitaMonitoraggio runs on a separate thread named "ABMON" at highest priority;
                // _thAbilitaMonitoraggio is passed by reference so ThreadUtilities.AvviaThread can
                // manage the stored thread object.
                ThreadUtilities.AvviaThread(ref _thAbilitaMonitoraggio, new ThreadStart(AbilitaMonitoraggio), "ABMON", ThreadPriority.Highest);
            }
        }

        /// <summary>
        /// Removes the first instrument whose idDispositivo matches idDisp from whichever port
        /// holds it; the port itself stays in the list even when it becomes empty.
        /// </summary>
        public void RemoveDevice(Guid idDisp)
        {
            try
            {
                bool bFound = false;
                // The outer loop runs to the end, but once bFound is true every inner loop stops
                // at its condition, so at most one instrument is removed.
                for (int iPorte = 0; iPorte < _infoNodo.Porte.Count; iPorte++)
                {
                    for (int iStrumenti = 0; iStrumenti < ((Porta)_infoNodo.Porte[iPorte]).strumenti.Count && !bFound; iStrumenti++)
                    {
                        // Ids are compared as their string forms; a result of 0 means equal.
                        bFound = ((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).idDispositivo.ToString().CompareTo(idDisp.ToString()) == 0;
                        if (bFound)
                        {
                            // A Modbus TCP instrument also has its unit disabled and then removed
                            // from the port's TCP object, addressed by Indirizzo cast to uint,
                            // before it leaves the list.
                            if (((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).UseModBusTCPIP)
                            {
                                ((Porta)_infoNodo.Porte[iPorte]).porta_modbustcpip.GetUnit((uint)((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Indirizzo).Enable = false;
                                ((Porta)_infoNodo.Porte[iPorte]).porta_modbustcpip.RemoveUnit((uint)((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Indirizzo);
                            }

                            ((Porta)_infoNodo.Porte[iPorte]).strumenti.RemoveAt(iStrumenti);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed; the method has no result, so callers cannot
                // tell whether a device was found or removed.
                OnShowMessage("Strumenti.AllineaTCPIP: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
        }
        /// <summary>
        /// SettaAbilitato
        /// </summary>
        /// <param name="idDisp"></param>
        /// <param name="bAbilitato"></param>
        /// <returns></returns>
        public int SettaAbilitato(Guid idDisp, bool bAbilitato)
        {
            // Returns 0 when the device exists (even if its flag already had the requested value),
            // 3 when no port holds it and 1 on an exception.
            int iRis = 0;

            try
            {
                bool bFound = false;
                // Both loops stop at the first matching instrument, so later duplicates of the
                // same id are never touched.
                for (int iPorte = 0; iPorte < _infoNodo.Porte.Count && !bFound; iPorte++)
                {
                    for (int iStrumenti = 0; iStrumenti < ((Porta)_infoNodo.Porte[iPorte]).strumenti.Count && !bFound; iStrumenti++)
                    {
                        bFound = ((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).idDispositivo.ToString().CompareTo(idDisp.ToString()) == 0;
                        // Nothing changes and no monitoring restart happens when the instrument
                        // already has the requested Abilitato value.
                        if (bFound && ((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Abilitato != bAbilitato)
                        {
                            ((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Abilitato = bAbilitato;
                            // Enabling also resets Stato to "10"; disabling leaves Stato as it
                            // was.
                            if (bAbilitato)
                            {
                                ((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Stato = "10";
                            }
                            // For Modbus TCP the unit inside the port's TCP object is switched
                            // with the same flag, so polling on that unit follows the setting.
                            if (((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).UseModBusTCPIP)
                            {
                                ((Porta)_infoNodo.Porte[iPorte]).porta_modbustcpip.GetUnit((uint)((Strumento)((Porta)_infoNodo.Porte[iPorte]).strumenti[iStrumenti]).Indirizzo).Enable = bAbilitato;
                            }
                            // Only an actual change restarts monitoring, and only while monitoring
                            // is active.
                            if (_bMonitoraggio)
                            {
                                ThreadUtilities.AvviaThread(ref _thAbilitaMonitoraggio, new ThreadStart(AbilitaMonitoraggio), "ABMON", ThreadPriority.Highest);
                            }
                        }
                    }
                }
                // iRis is 0 when bFound is true, including when bAbilitato matched the current
                // value and nothing was changed.
                iRis = bFound ? 0 : 3;
            }
            catch (Exception ex)
            {
                OnShowMessage("Strumenti.SettaAbilitato: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRis = 1;
            }

            return iRis;
        }

        /// <summary>
        /// AggiungiStrumento
        /// </summary>
        /// <param name="idDisp"></param>
        /// <returns></returns>
        public int AggiungiStrumento(Guid idDisp)
        {
            // Returns 0 when the instrument was added or the device row was not exactly one, 7
            // when its port is in neither port table; exceptions are reported and return 1.
            int iRis = 0;

            try
            {
                // The device detail must yield exactly one row; with zero or several rows nothing
                // is created and 0 is returned.
                DataTable dt = new dtDispositivo(_sConn).LeggiDettaglio(idDisp);
                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];
                    string sPorta = dr["PORTA"].ToString();

                    // FindPorta gives the index of an existing port by name, or -1, in which case
                    // a new Porta is built from the node's port tables.
                    int iFound = FindPorta(sPorta);
                    Porta porta;
                    if (iFound == -1)
                    {
                        // Verifica il tipo di porta da gestire se modbus e/o TCPIP o seriale
                        bool bFoundPorta = false;
                        porta = new Porta();
                        porta.sNome = dr["PORTA"].ToString();
                        DataRow drPorta = null;
                        DataRow[] dtPorta = null;
                        // Serial ports are looked up first by name in dtPorte; ISMODBUS then
                        // decides between Modbus RTU and the plain Comm driver.
                        if (_infoNodo.dtPorte != null)
                        {
                            dtPorta = _infoNodo.dtPorte.Select(string.Format("PORTA = '{0}'", dr["PORTA"].ToString()));
                            if (dtPorta.Length > 0)
                            {
                                drPorta = dtPorta[0];
                                porta.bIsModBus = System.Convert.ToBoolean(drPorta["ISMODBUS"]);
                                porta.bIsModBusTCPIP = false;
                                bFoundPorta = true;
                            }
                        }
                        // Only when no serial definition matched is the value treated as the ID of
                        // an entry in dtIPAddress, which always makes the port Modbus TCP.
                        if (!bFoundPorta && _infoNodo.dtIPAddress != null)
                        {
                            dtPorta = _infoNodo.dtIPAddress.Select(string.Format("ID = '{0}'", dr["PORTA"].ToString()));
                            if (dtPorta.Length > 0)
                            {
                                drPorta = dtPorta[0];
                                porta.idPortaTCPIP = dr["PORTA"].ToString();
                                porta.bIsModBus = true;
                                porta.bIsModBusTCPIP = true;
                                bFoundPorta = true;
                            }
                        }
                        // Code 7 means the device names a port defined in neither table; the new
                        // Porta is then dropped and no instrument is added.
                        if (bFoundPorta == false)
                        {
                            iRis = 7;
                        }
                        else
                        {
                            // Creazione porta
                            if (porta.bIsModBusTCPIP)
                            {
                                // Reading mode follows the node setting: asynchronous only when
                                // NodoTCPIPModbusReadingType is Asynch.
                                porta.porta_modbustcpip = new wt_modbus_TCPIP_Class.wt_modbus_TCPIP();
                                porta.porta_modbustcpip.IsReadingAsynch = _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch;
                                // T_EV_VELOCI from the node row is used as whole seconds, e.g. 5
                                // gives a waiting time of 00:00:05.
                                porta.porta_modbustcpip.WaitingReadingTime = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_EV_VELOCI"]);
                                // The TCP port's display name and address come from the
                                // dtIPAddress row, replacing the id assigned to sNome above.
                                porta.sNome = drPorta["NOME"].ToString();
                                porta.SetupPortaTCPIP(drPorta["INDIRIZZOIP"].ToString(), Convert.ToInt32(drPorta["PORTA"]), true);
                                // All TCP events are routed back into this class, including the
                                // disconnection handling and value forwarding defined above.
                                porta.OnConnected += new Porta.Connected(wt_modbustcpip_OnConnected);
                                porta.OnNoLink += new Porta.NoLink(wt_modbustcpip_OnNoLink);
                                porta.OnRead += new Porta.ReadVar(wt_modbustcpip_OnRead);
                                porta.OnUpdate += new Porta.UpdateVar(wt_modbus_tcpip_OnUpdate);
                                porta.OnShowMessage += new Porta.ShowMessage(wt_modbustcpip_OnShowMessage);
                                porta.OnShowState += new Porta.ShowMessage(wt_modbustcpip_OnShowState);
                                porta.OnGetMessage += new Porta.GetMessage(wt_modbustcpip_OnGetMessage);
                            }
                            else if (porta.bIsModBus)
                            {
                                // Modbus RTU ports take line settings from their dtPorte row and
                                // use the node's T_ATTESA_RISPOSTA for both read and write
                                // timeouts.
                                porta.porta_modbus = new wt_modbus_RTU_Serial_Synchro();

                                // The driver gets the stored name minus its last character, e.g. a
                                // stored name "ABCD" becomes "ABC".
                                porta.porta_modbus.Porta_Name = porta.sNome.Substring(0, porta.sNome.Length - 1);
                                porta.porta_modbus.Porta_BaudRate = Convert.ToInt32(drPorta["BAUDRATE"]);
                                porta.porta_modbus.Porta_DataBits = Convert.ToInt32(drPorta["DATABIT"]);
                                // PATITY and STOP hold numeric codes cast straight to the
                                // System.IO.Ports Parity and StopBits enum values.
                                porta.porta_modbus.Porta_Parity = (System.IO.Ports.Parity)Convert.ToInt32(drPorta["PATITY"]);
                                porta.porta_modbus.Porta_StopBits = (System.IO.Ports.StopBits)Convert.ToInt32(drPorta["STOP"]);
                                porta.porta_modbus.Porta_ReadTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                                porta.porta_modbus.Porta_WriteTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];

                            }
                            else
                            {
                                // Any other port uses the Comm driver with fixed settings; unlike
                                // the Modbus branches, none of these values come from its dtPorte
                                // row.
                                porta.porta = new Comm();
                                // A plain serial port starts with Stato "10".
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

                                // Fixed 1200 baud, 8 data bits, no parity and one stop bit, with
                                // RTS and DTR enabled and no software or hardware flow control.
                                porta.porta.settings.baudRate = 1200;
                                porta.porta.settings.dataBits = 8;
                                porta.porta.settings.sendTimeoutMultiplier = 0;
                                porta.porta.settings.sendTimeoutConstant = 0;
                                porta.porta.settings.rxLowWater = 0;
                                porta.porta.settings.rxHighWater = 0;
                                porta.porta.settings.rxQueue = 26;
                                porta.porta.settings.txQueue = 512;
                                porta.porta.settings.charsInLine = 256;

                                porta.porta.settings.parity = Comm.Parity.None;
                                porta.porta.settings.stopBits = Comm.StopBits.One;
                                porta.porta.settings.useRTS = Comm.HSOutput.Active;
                                porta.porta.settings.useDTR = Comm.HSOutput.Active;
                                porta.porta.settings.XonChar = Comm.ASCII.DC1;
                                porta.porta.settings.XoffChar = Comm.ASCII.NUL;
                                porta.porta.settings.lineBreakChar = Comm.ASCII.NUL;

                                // Serial events (messages, channel open and close, received bytes,
                                // timeouts) are handled by porta_* methods of this class.
                                porta.porta.OnShowMessage += new Comm.ShowMessage(porta_OnShowMessage);
                                porta.porta.OnCloseChannel += new Comm.CommEvent(porta_OnCloseChannel);
                                porta.porta.OnOpenChannel += new Comm.CommEvent(porta_OnOpenChannel);
                                porta.porta.OnReadBufferByte += new Comm.ReadBufferByte(porta_OnReadBufferByte);
                                porta.porta.OnErrorTimeOut += new Comm.ErrorTimeOut(porta_OnErrorTimeOut);

                                // DisableShow_BreakMessage is true only when DEBUG_SERIAL_MSG is
                                // present and equals "S"; a null column leaves it false.
                                porta.porta.DisableShow_BreakMessage = _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"] != System.DBNull.Value &&
                                                              _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == "S";
                            }

                            // The port is added to the list before any instrument, so FindPorta
                            // will reuse it for later devices on the same port.
                            _infoNodo.Porte.Add(porta);
                            if (_bMonitoraggio)
                            {
                                // The new port is the last element just appended, e.g. with two
                                // ports already present it is opened as index 2.
                                int iPorta = _infoNodo.Porte.Count - 1;
                                ApriCOM(iPorta);
                            }
                        }
                    }
                    else
                    {
                        // Existing ports are reused as they are; their settings are not reread
                        // from the tables.
                        porta = (Porta)_infoNodo.Porte[iFound];
                    }
                    // Reached for both new and existing ports unless the port definition was
                    // missing.
                    if (iRis != 7)
                    {
                        // Each column read here must hold the cast type; a null in IDDISPOSITIVO,
                        // IDMODULO, ACRONIMO or INDIRIZZO_NR throws, is reported, and no
                        // instrument is added.
                        Strumento strum = new Strumento();
                        strum.idDispositivo = (Guid)dr["IDDISPOSITIVO"];
                        strum.idModulo = (Guid)dr["IDMODULO"];
                        strum.sAcronimoSerie = (string)dr["ACRONIMO"];
                        strum.Indirizzo = (int)dr["INDIRIZZO_NR"];
                        strum.Descri = dr["DESCRI"].ToString();
                        strum.Note = dr["NOTE"].ToString();
                        strum.Abilitato = dr["ABILITATO"].ToString().CompareTo("S") == 0;
                        strum.Stato = "10";
                        // A null RITARDO_ALLARME means no extra delay, stored as 0.
                        strum.RitardoAllarme_NOLINK = (int)(dr["RITARDO_ALLARME"] == DBNull.Value ? 0 : dr["RITARDO_ALLARME"]);
                        strum.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                        // Probe values are parsed from their text form with float.Parse; null
                        // columns give 0.
                        strum.Val4mA = dr["VALSONDA_4"] != System.DBNull.Value ? float.Parse(dr["VALSONDA_4"].ToString()) : 0;
                        strum.Val200mA = dr["VALSONDA_200"] != System.DBNull.Value ? float.Parse(dr["VALSONDA_200"].ToString()) : 0;
                        strum.UseModBus = dr["MODBUS_ABILITATO"] != System.DBNull.Value &&
                                          dr["MODBUS_ABILITATO"].ToString() == "S";
                        strum.UseModBusTCPIP = dr["MODBUS_TCPIP"] != System.DBNull.Value &&
                                          dr["MODBUS_TCPIP"].ToString() == "S";
                        // Mode settings (HAVE_MOD and the MODPOS_ columns) are read only for
                        // instruments that do not use Modbus.
                        if (!strum.UseModBus)
                        {
                            if (dr["HAVE_MOD"] != System.DBNull.Value &&
                            dr["HAVE_MOD"].ToString() == "S")
                            {
                                strum.WithMode = true;
                                strum.ToConfigByMOD_CodCom = dr["MODPOS_CODCOM"].ToString();
                                strum.ToConfigByMOD_TypeApp = (int)dr["MODPOS_TIPOAPP"];
                                strum.ToConfigByMOD_Pos = (int)dr["MODPOS_INIZIO"];
                                // A null VAL_MOD leaves the mode value unknown: ToConfigByMOD is
                                // set and ValMode is -1; otherwise the stored mode is used and no
                                // configuration is flagged.
                                if (dr["VAL_MOD"] == System.DBNull.Value)
                                {
                                    strum.ToConfigByMOD = true;
                                    strum.ValMode = -1;
                                }
                                else
                                {
                                    strum.ToConfigByMOD = false;
                                    strum.ValMode = (int)dr["VAL_MOD"];
                                }
                            }
                            else
                            {
                                strum.ToConfigByMOD = false;
                            }
                        }

                        dtComando dtC = new dtComando(_dbConn);
                        // UseModBusTCPIP is tested before UseModBus, so a TCP instrument loads its
                        // map into the port's TCP object even when MODBUS_ABILITATO is also "S".
                        if (strum.UseModBusTCPIP)
                        {
                            dtModBus dtM = new dtModBus(_dbConn);
                            CaricaProtocolloModbusTCPIP(porta.porta_modbustcpip, strum, dtM, dtC);
                        }
                        else
                        if (strum.UseModBus)
                        {
                            dtModBus dtM = new dtModBus(_dbConn);
                            CaricaProtocolloModbus(strum, dtM, dtC);
                        }
                        else
                        {
                            // Command-based instruments: each command of the module becomes one
                            // Protocollo, filled by two CaricaProtocollo calls for parts 'D' and
                            // 'R'.
                            foreach (DataRow dr2 in dtC.DaiComandi(strum.idModulo).Rows)
                            {
                                Guid idComando = (Guid)dr2["IDCOMANDO"];
                                Protocollo protocollo = new Protocollo();
                                protocollo.CodiceComando = dr2["CODICE"].ToString();
                                protocollo.DescrizioneComando = dr2["DESCRI"].ToString();
                                protocollo.TipoApparecchiatura = (int)dr2["TIPOAPP"];
                                protocollo.SeqNr = (int)dr2["NRSEQ"];
                                CaricaProtocollo(dtC, strum, idComando, dr2["TIPOCOM"].ToString(), 'D'.ToString(), protocollo);
                                CaricaProtocollo(dtC, strum, idComando, dr2["TIPOCOM"].ToString(), 'R'.ToString(), protocollo);
                                // TIPOCOM files the command as monitoring (L), parameter (P) or
                                // command (C); any other single letter is loaded and then dropped,
                                // and a value that is not exactly one character makes char.Parse
                                // throw.
                                switch (char.Parse(dr2["TIPOCOM"].ToString()))
                                {
                                    case 'L': strum.ProtMon.Add(protocollo); break;
                                    case 'P': strum.ProtPar.Add(protocollo); break;
                                    case 'C': strum.ProtCom.Add(protocollo); break;
                                }
                            }
                            // Formulas are built only when a listener is attached to OnAddFormula,
                            // and only for command-based instruments.
                            if (OnAddFormula != null)
                            {
                                DataTable dtParForm = dtC.DaiFormuleParametriAlnoTia(strum.idDispositivo);
                                bool bIsMin = false;
                                string tok;
                                string sFormula = string.Empty;
                                foreach (System.Data.DataRow dr2 in dtParForm.Rows)
                                {
                                    // FORM_MIN takes precedence: when present it is used and
                                    // bIsMin is true, otherwise FORM_MAX is used with bIsMin
                                    // false.
                                    bIsMin = dr2["FORM_MIN"] != DBNull.Value;
                                    sFormula = (bIsMin ? dr2["FORM_MIN"].ToString() : dr2["FORM_MAX"].ToString());
                                    Formula f = new Formula();
                                    f.formula = new ArrayList();
                                    f.argomenti = new ArrayList();
                                    int iStart = 0;
                                    // The formula text is split on single spaces, e.g. "ID(x) * 2"
                                    // yields the tokens "ID(x)", "*" and "2"; iStart becomes -1
                                    // after the last token ends the loop.
                                    while (iStart >= 0)
                                    {
                                        int iPosEnd = sFormula.IndexOf(" ", iStart);
                                        if (iPosEnd > 0)
                                            tok = sFormula.Substring(iStart, iPosEnd - iStart);
                                        else
                                            tok = sFormula.Substring(iStart);
                                        ElementoFormula e = new ElementoFormula();
                                        // A token containing "ID(" references a variable: the
                                        // three leading characters and the final one are cut off
                                        // and the rest parsed as a Guid.
                                        if (tok.Contains("ID("))
                                        {
                                            tok = tok.Trim().Substring("ID(".Length, tok.Length - ("ID(".Length + 1));
                                            e.op = string.Empty;
                                            // getIDVar maps that Guid to the variable id stored in
                                            // the formula and fills e.dVal through its ref
                                            // argument; a text that is not a valid Guid throws and
                                            // aborts the whole instrument.
                                            Guid newID = _dispositivi.getIDVar(new Guid(tok), ref e.dVal); // così restituisce il valore della variabile da formula
                                            e.idArg = newID;
                                            f.argomenti.Add(newID);
                                        }
                                        else
                                        {
                                            // Every other token is handed to SetInfo and marked
                                            // with an empty argument id, which distinguishes it
                                            // from a variable reference.
                                            e.SetInfo(tok.Trim());
                                            e.idArg = (System.Guid.Empty);
                                        }
                                        f.formula.Add(e);

                                        if (iPosEnd > 0)
                                            iStart = iPosEnd + 1;
                                        else
                                            iStart = -1;
                                    }
                                    // One formula per row is raised, keyed by the device and the
                                    // row's ID, with bIsMin telling which bound it came from.
                                    OnAddFormula(strum.idDispositivo, (Guid)dr2["ID"], f, bIsMin);
                                }
                            }
                        }

                        // The audible alarm flag is copied from the node's ALLARME_ACUSTICO ("S"
                        // enables it), and the alarm starts not triggered.
                        strum.AbilitaAllarmeSonoro = _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] != System.DBNull.Value ? _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 : false;
                        strum.AllarmeSonoroEccitato = false;
                        // The instrument joins its port only after its protocols and formulas were
                        // loaded; an exception before this point leaves it out.
                        porta.strumenti.Add(strum);
                        if (_bMonitoraggio)
                        {
                            // While monitoring is running, the new device is added to the live
                            // monitorings directly instead of restarting the ABMON thread.
                            _dispositivi.AggiungiMonitoraggi(idDisp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnShowMessage("Strumenti.AggiungiStrumento: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRis = 1;
            }

            return iRis;
        }

        /// <summary>
        /// Builds a Strumento from the database the same way as AggiungiStrumento, without creating
        /// or touching ports and without adding it anywhere.
        /// </summary>
        private Strumento RicreaOggettoStrumento(Guid idDisp)
        {
            // When the device detail is not exactly one row, null is returned.
            Strumento strum = new Strumento();
            try
            {
                DataTable dt = new dtDispositivo(_sConn).LeggiDettaglio(idDisp);
                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];
                    strum.idDispositivo = (Guid)dr["IDDISPOSITIVO"];
                    strum.idModulo = (Guid)dr["IDMODULO"];
                    strum.sAcronimoSerie = (string)dr["ACRONIMO"];
                    strum.Indirizzo = (int)dr["INDIRIZZO_NR"];
                    strum.Descri = dr["DESCRI"].ToString();
                    strum.Note = dr["NOTE"].ToString();
                    strum.Abilitato = dr["ABILITATO"].ToString().CompareTo("S") == 0;
                    strum.Stato = "10";
                    strum.RitardoAllarme_NOLINK = (int)(dr["RITARDO_ALLARME"] == DBNull.Value ? 0 : dr["RITARDO_ALLARME"]);
                    strum.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0);
                    strum.Val4mA = dr["VALSONDA_4"] != System.DBNull.Value ? float.Parse(dr["VALSONDA_4"].ToString()) : 0;
                    strum.Val200mA = dr["VALSONDA_200"] != System.DBNull.Value ? float.Parse(dr["VALSONDA_200"].ToString()) : 0;
                    strum.UseModBus = dr["MODBUS_ABILITATO"] != System.DBNull.Value &&
                                      dr["MODBUS_ABILITATO"].ToString() == "S";
                    strum.UseModBusTCPIP = dr["MODBUS_TCPIP"] != System.DBNull.Value &&
                                      dr["MODBUS_TCPIP"].ToString() == "S";


                    if (!strum.UseModBus)
                    {
                        if (dr["HAVE_MOD"] != System.DBNull.Value &&
                                dr["HAVE_MOD"].ToString() == "S")
                        {
                            strum.WithMode = true;
                            strum.ToConfigByMOD_CodCom = dr["MODPOS_CODCOM"].ToString();
                            strum.ToConfigByMOD_TypeApp = (int)dr["MODPOS_TIPOAPP"];
                            strum.ToConfigByMOD_Pos = (int)dr["MODPOS_INIZIO"];
                            if (dr["VAL_MOD"] == System.DBNull.Value)
                            {
                                strum.ToConfigByMOD = true;
                                strum.ValMode = -1;
                            }
                            else
                            {
                                strum.ToConfigByMOD = false;
                                strum.ValMode = (int)dr["VAL_MOD"];
                            }
                        }
                        else
                        {
                            strum.ToConfigByMOD = false;
                        }
                    }

                    dtComando dtC = new dtComando(_dbConn);
                    // Protocol loading here is chosen by UseModBus alone;
                    // CaricaProtocolloModbusTCPIP is never called, since no port object is
                    // available.
                    if (strum.UseModBus)
                    {
                        dtModBus dtM = new dtModBus(_dbConn);
                        CaricaProtocolloModbus(strum, dtM, dtC);
                    }
                    else
                    {
                        foreach (DataRow dr2 in dtC.DaiComandi(strum.idModulo).Rows)
                        {
                            Guid idComando = (Guid)dr2["IDCOMANDO"];
                            Protocollo protocollo = new Protocollo();
                            protocollo.CodiceComando = dr2["CODICE"].ToString();
                            protocollo.DescrizioneComando = dr2["DESCRI"].ToString();
                            protocollo.TipoApparecchiatura = (int)dr2["TIPOAPP"];
                            protocollo.SeqNr = (int)dr2["NRSEQ"];
                            CaricaProtocollo(dtC, strum, idComando, dr2["TIPOCOM"].ToString(), 'D'.ToString(), protocollo);
                            CaricaProtocollo(dtC, strum, idComando, dr2["TIPOCOM"].ToString(), 'R'.ToString(), protocollo);
                            switch (char.Parse(dr2["TIPOCOM"].ToString()))
                            {
                                case 'L': strum.ProtMon.Add(protocollo); break;
                                case 'P': strum.ProtPar.Add(protocollo); break;
                                case 'C': strum.ProtCom.Add(protocollo); break;
                            }
                        }
                        // Same formula parsing as in AggiungiStrumento: space-separated tokens,
                        // "ID(...)" tokens resolved through getIDVar, others passed to SetInfo.
                        if (OnAddFormula != null)
                        {
                            DataTable dtParForm = dtC.DaiFormuleParametriAlnoTia(strum.idDispositivo);
                            bool bIsMin = false;
                            string tok;
                            string sFormula = string.Empty;
                            foreach (System.Data.DataRow dr2 in dtParForm.Rows)
                            {
                                bIsMin = dr2["FORM_MIN"] != DBNull.Value;
                                sFormula = (bIsMin ? dr2["FORM_MIN"].ToString() : dr2["FORM_MAX"].ToString());
                                Formula f = new Formula();
                                f.formula = new ArrayList();
                                f.argomenti = new ArrayList();
                                int iStart = 0;
                                while (iStart >= 0)
                                {
                                    int iPosEnd = sFormula.IndexOf(" ", iStart);
                                    if (iPosEnd > 0)
                                        tok = sFormula.Substring(iStart, iPosEnd - iStart);
                                    else
                                        tok = sFormula.Substring(iStart);
                                    ElementoFormula e = new ElementoFormula();
                                    if (tok.Contains("ID("))
                                    {
                                        tok = tok.Trim().Substring("ID(".Length, tok.Length - ("ID(".Length + 1));
                                        e.op = string.Empty;
                                        Guid newID = _dispositivi.getIDVar(new Guid(tok), ref e.dVal); // così restituisce il valore della variabile da formula
                                        e.idArg = newID;
                                        f.argomenti.Add(newID);
                                    }
                                    else
                                    {
                                        e.SetInfo(tok.Trim());
                                        e.idArg = (System.Guid.Empty);
                                    }
                                    f.formula.Add(e);

                                    if (iPosEnd > 0)
                                        iStart = iPosEnd + 1;
                                    else
                                        iStart = -1;
                                }
                                OnAddFormula(strum.idDispositivo, (Guid)dr2["ID"], f, bIsMin);
                            }
                        }
                    }
                }
                else
                    strum = null;
            }
            catch (Exception ex)
            {
                // On any exception the error is reported and null is returned, so callers must
                // test for null before using the result.
                OnShowMessage("Strumenti.AggiungiStrumento: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                strum = null;
            }

            return strum;
        }

        /// <summary>
        /// CambiaNomeDettaglio
        /// </summary>
        /// <param name="idDettaglio"></param>
        /// <param name="sNome"></param>
        /// <returns></returns>
        public int CambiaNomeDettaglio(Guid idDettaglio, string sNome)
        {
            // Returns 0 when ModificaNomeDettaglio completed and 1 when it threw.
            int iRis = 0;

            try
            {
                // Only the call into _dispositivi is made here; no port or instrument in _infoNodo
                // is updated by this method.
                _dispositivi.ModificaNomeDettaglio(idDettaglio, sNome);
            }
            catch (Exception ex)
            {
                OnShowMessage("Strumenti.CambiaNomeDettaglio: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRis = 1;
            }

            return iRis;
        }
    }
}
