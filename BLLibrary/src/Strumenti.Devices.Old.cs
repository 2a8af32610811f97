using System;
using System.IO.Ports;
using System.Collections;
using System.Data;
using COMLibrary;
using wtMBLibrary;
using DBLibrary.Comune.Costanti;
using DBLibrary.Comune;
using DBLibrary.Dati;
using DBLibrary.Connessione;
using COMLibrary.CommBaseClass;

namespace BLLibrary
{   
    public partial class Strumenti
    {
        #region chiamate in ingresso alla BL
        /// <summary>
        /// Aggiunge uno strumento alla lista degli strumenti gestiti
        /// </summary>
        /// <param name="idDisp">Id della serie associata allo strumento</param>
        /// <returns>0 -ok, 1-err</returns>
        public int AggiungiStrumento(Guid idDisp)
        {
			// Returns 0 both on success and when the device id does not match exactly one detail
			// row. Only an exception in the body turns the result into 1.
			int iRes = 0;
			try
			{
				dtDispositivo dt = new dtDispositivo(_sConn);
				DataTable dtSerie = dt.LeggiDettaglio(idDisp);
				// Zero or several rows for the id leave every in-memory list untouched, and the
				// call still reports success.
				if (dtSerie.Rows.Count == 1)
				{
					// trovati i dati necessari a creare le strutture in RAM sia delle porte che degli strumenti
					DataRow row = dtSerie.Rows[0];

					// cerco nella lista nodo la porta
					int iPos = FindPorta(row["PORTA"].ToString());
					// Instruments that name the same PORTA share one Porta object, so port
					// settings come only from the first instrument registered on it.
					Porta p;
					if (iPos == -1)
					{						
						// creo una nuova porta
						p=new Porta();
						// The full PORTA text is kept as the key FindPorta searches on. Only the
						// Modbus branch trims it.
						p.sNome= row["PORTA"].ToString();

						// elaboro le info della porta per capire se sono le caratteristiche che ho selezionato
						DataRow drPorta = null;
                        // Without a port table, or without a row for this port, bIsModBus keeps
                        // its default and the port is set up as a plain serial Comm.
                        if (_infoNodo.dtPorte != null)
                        {
                            // Single quotes are doubled so a port name that contains one cannot
                            // break the DataTable.Select filter expression.
                            DataRow[] drPorte = _infoNodo.dtPorte.Select("PORTA = '" + row["PORTA"].ToString().Replace("'", "''") + "'");
                            if (drPorte.Length > 0)
                            {
                                drPorta = drPorte[0];
                                // drPorta is set only here. The Modbus branch below reads it, and
                                // that branch is reached only when this line has made bIsModBus
                                // true.
                                p.bIsModBus = Convert.ToBoolean(drPorta["ISMODBUS"]);
                            }
                        }
						
						// la comunicazione è ModBUS ?
                        if (p.bIsModBus)
                        {
                            p.porta_modbus = new wt_modbus();
                            // The Modbus driver gets the stored name minus its last character. A
                            // one-character name gives an empty string, and an empty name makes
                            // Substring throw.
                            p.porta_modbus.Porta_Name = p.sNome.Substring(0, p.sNome.Length - 1);
                            p.porta_modbus.Porta_BaudRate = Convert.ToInt32(drPorta["BAUDRATE"]);
                            p.porta_modbus.Porta_DataBits = Convert.ToInt32(drPorta["DATABIT"]);
                            // The database columns hold the numeric values of the System.IO.Ports
                            // Parity and StopBits enums. The column name is spelled PATITY and
                            // must stay that way.
                            p.porta_modbus.Porta_Parity = (System.IO.Ports.Parity)Convert.ToInt32(drPorta["PATITY"]);
                            p.porta_modbus.Porta_StopBits = (System.IO.Ports.StopBits)Convert.ToInt32(drPorta["STOP"]);
                            // Read and write timeouts both come from the first row of the node
                            // table, so dtNodo must hold at least one row with an int value here.
                            p.porta_modbus.Porta_ReadTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                            p.porta_modbus.Porta_WriteTimeout = (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"];
                        }
                        else
                        {
                            // The plain serial path ignores the port table entirely. Speed and
                            // framing are fixed at 1200 baud, 8 data bits, no parity and one stop
                            // bit, with every flow control off.
                            p.porta = new Comm();
                            // The port starts in the same "10" state that new instruments get.
                            p.Stato = "10";
                            Comm.CommBaseTermSettings cbs;
                            cbs = p.porta.settings;
                            cbs.port = p.sNome;
                            cbs.autoReopen = false;
                            cbs.txFlowCTS = false;
                            cbs.txFlowDSR = false;
                            cbs.txFlowX = false;
                            cbs.rxFlowX = false;
                            cbs.rxGateDSR = false;
                            cbs.txWhenRxXoff = false;
                            cbs.checkAllSends = false;
                            cbs.breakLineOnChar = false;
                            cbs.showAsHex = true;
                            cbs.baudRate = 1200;
                            cbs.dataBits = 8;
                            cbs.sendTimeoutMultiplier = 0;
                            cbs.sendTimeoutConstant = 0;
                            cbs.rxLowWater = 0;
                            cbs.rxHighWater = 0;
                            cbs.rxQueue = 26;
                            cbs.txQueue = 512;
                            cbs.charsInLine = 256;
                            cbs.parity = CommBase.Parity.None;
                            cbs.stopBits = CommBase.StopBits.one;
                            cbs.useRTS = CommBase.HSOutput.online;
                            cbs.useDTR = CommBase.HSOutput.online;
                            cbs.XonChar = CommBase.ASCII.DC1;
                            cbs.XoffChar = CommBase.ASCII.NUL;
                            cbs.lineBreakChar = CommBase.ASCII.NUL;
                            // The handlers are attached before the port is added and possibly
                            // opened, so no open, read or timeout event is missed.
                            p.porta.OnShowMessage += new Comm.ShowMessage(porta_OnShowMessage);
                            p.porta.OnCloseChannel += new Comm.CommEvent(porta_OnCloseChannel);
                            p.porta.OnOpenChannel += new Comm.CommEvent(porta_OnOpenChannel);
                            p.porta.OnReadBufferByte += new Comm.ReadBufferByte(porta_OnReadBufferByte);
                            p.porta.OnErrorTimeOut += new Comm.ErrorTimeOut(porta_OnErrorTimeOut);
                            // Break messages are disabled only when DEBUG_SERIAL_MSG is exactly
                            // "S". Null or any other value keeps them shown.
                            p.porta.DisableShow_BreakMessage = _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"] != DBNull.Value && _infoNodo.dtNodo.Rows[0]["DEBUG_SERIAL_MSG"].ToString() == "S" ? true : false;
                        }
						// The port must be in the list before ApriCOM, which addresses it by
						// index.
						_infoNodo.Porte.Add(p);
						// lancio l'apertura della porta
						if (_bMonitoraggio)
						{
							// The port just added is always the last element.
							int idxP = _infoNodo.Porte.Count - 1;
							// The port is opened only while monitoring is running. Otherwise it
							// stays closed until monitoring starts.
							ApriCOM(idxP);
                        }
					}
					else
					{
						// An existing port is reused without reopening it or touching its
						// settings.
						p = (Porta)_infoNodo.Porte[iPos];
					}
					
					// fine porta , ora serie
					Strumento s=new Strumento();
					// These direct casts throw when a column is null, and the catch then turns
					// that into result 1 before the instrument is added to any port.
					s.idDispositivo = (Guid)row["IDDISPOSITIVO"];
					s.idModulo = (Guid)row["IDMODULO"];
					s.sAcronimoSerie = (string)row["ACRONIMO"];
					s.Indirizzo = (int)row["INDIRIZZO_NR"];
					s.Descri = row["DESCRI"].ToString();
					s.Note = row["NOTE"].ToString();
					s.Abilitato = row["ABILITATO"].ToString().CompareTo("S") == 0;
					s.Stato = "10";
                    // A null alarm delay becomes 0.
                    s.RitardoAllarme_NOLINK = (int)(row["RITARDO_ALLARME"] == DBNull.Value ? 0 : row["RITARDO_ALLARME"]);
                    s.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                    // float.Parse uses the current culture, so the stored text must match the
                    // machine's decimal separator.
                    s.Val4mA = row["VALSONDA_4"] != DBNull.Value ? float.Parse(row["VALSONDA_4"].ToString()) : 0f;
                    s.Val200mA = row["VALSONDA_200"] != DBNull.Value ? float.Parse(row["VALSONDA_200"].ToString()) : 0f;

					// vado in base dati per recuperare tutte le informazioni dei comandi
					s.UseModBus = row["MODBUS_ABILITATO"] != DBNull.Value && row["MODBUS_ABILITATO"].ToString() == "S" ? true : false;

					// Modbus instruments skip the MODE settings, so WithMode, ToConfigByMOD and
					// ValMode keep their defaults.
					if (!s.UseModBus)
					{
						// verifico se devo aspettare la comunicazione via MODE
						if (row["HAVE_MOD"] != DBNull.Value && row["HAVE_MOD"].ToString() == "S")
						{
							// Serie con gestione MODE
							s.WithMode = true;
							s.ToConfigByMOD_CodCom = row["MODPOS_CODCOM"].ToString();
							s.ToConfigByMOD_TypeApp = (int)row["MODPOS_TIPOAPP"];
							s.ToConfigByMOD_Pos = (int)row["MODPOS_INIZIO"];

							// attendo la config solo se il Monifoglio non ha mandato il valore.
							if (row["VAL_MOD"] == DBNull.Value)
							{
								// A ValMode of -1 together with ToConfigByMOD marks an instrument
								// still waiting for its MODE value.
								s.ToConfigByMOD = true;					// valore di default
								s.ValMode = -1;							// valore di default
							}
							else
							{
								s.ToConfigByMOD = false;
								s.ValMode = (int)row["VAL_MOD"];		// valore caricato dalla variabile MODE del modulo
							}
						}
						else
						{
							s.ToConfigByMOD = false;					// il protocollo non prevede la config via MONITFOGLIO tramite MODE
						}
					}

					// scarico i comandi previsti dal modulo
					dtComando dtC = new dtComando(_dbConn);

					// modbus
					if (s.UseModBus)
					{
						dtModBus dtB = new dtModBus(_dbConn);
						// Modbus instruments get their protocol from CaricaProtocolloModbus and
						// never receive formulas.
						CaricaProtocolloModbus(s, dtB, dtC);
					}
					else
					{
						DataTable dtCmd = dtC.DaiComandi(s.idModulo);
					
						foreach(DataRow rowCmd in dtCmd.Rows)
						{					
							Guid idCom = (Guid)rowCmd["IDCOMANDO"];
					
							Protocollo prot = new Protocollo();
							prot.CodiceComando = rowCmd["CODICE"].ToString();
							prot.DescrizioneComando = rowCmd["DESCRI"].ToString();
							prot.TipoApparecchiatura = (int)rowCmd["TIPOAPP"];
							prot.SeqNr = (int)rowCmd["NRSEQ"];
						
							// The same Protocollo is filled twice, first with the 'D' part and
							// then with the 'R' part of the command, so this order decides what
							// each pass sees.
							CaricaProtocollo(dtC, s, idCom, rowCmd["TIPOCOM"].ToString(), 'D'.ToString(), prot);
							CaricaProtocollo(dtC, s, idCom, rowCmd["TIPOCOM"].ToString(), 'R'.ToString(), prot);

							// char.Parse throws unless TIPOCOM is exactly one character. Any
							// letter other than L, P or C loads the protocol but leaves it out of
							// every list.
							switch(char.Parse(rowCmd["TIPOCOM"].ToString()))
							{
								case 'L':
									s.ProtMon.Add(prot);
									break;
								case 'P':
									s.ProtPar.Add(prot);
									break;
								case 'C':
									s.ProtCom.Add(prot);
									break;
							}
						}

						//Carico dal DB le formule previste per questo dispositivo
						//Controllo per evitare Eccezione in caso di BL non informata
						if(addFormulaHandler!=null)
						{
							// Each formula row supplies either FORM_MIN or FORM_MAX. When FORM_MIN
							// is present, FORM_MAX is ignored.
							DataTable dtF = dtC.DaiFormuleParametriAlnoTia(s.idDispositivo);		//prende sia le formule min che le max

							//Ciclo per costruire ogni formula trovata
							foreach(DataRow rowF in dtF.Rows)
							{
								bool bDispMinute = false;
								string str = string.Empty;
	
								//Gestisco dati da ritornare e formula da calcolare (se minuti o secondi)
								if (rowF["FORM_MIN"] != DBNull.Value)
								{
									bDispMinute = true;				//sono formule minuti
									str = rowF["FORM_MIN"].ToString();  
								}
								else
								{
									bDispMinute = false;				//sono formule secondi
									str = rowF["FORM_MAX"].ToString();  
								}
								Formula f=new Formula();
								f.formula = new ArrayList();
								f.argomenti = new ArrayList();
								int iStart = 0;
								string eltoFormula;
								// The formula is split on single spaces, and each token is handled
								// once. For example, "ID(x) * 2" gives the three tokens "ID(x)",
								// "*" and "2". Consecutive spaces give empty tokens.
								while(iStart >= 0)
								{
									//Splitto formula per identificare eventuali parametri da ricavare
									int iEnd = str.IndexOf(" ", iStart);
									// A space at index 0 gives iEnd 0, so the rest of the string
									// is taken as the last token.
									if (iEnd > 0)
										eltoFormula = str.Substring(iStart, iEnd - iStart);
									else	//ultimo elemento della formula
										eltoFormula = str.Substring(iStart);
	
									ElementoFormula arg1 = new ElementoFormula();
									if (eltoFormula.Contains("ID("))
									{
										// This strips the leading "ID(" and the final character.
										// For example, "ID(abc)" has length 7, so Substring(3, 3)
										// gives "abc". The text inside must parse as a Guid, or
										// the whole instrument fails.
										eltoFormula = eltoFormula.Trim().Substring("ID(".Length, eltoFormula.Length - ("ID(".Length+1));
										arg1.op = string.Empty;
										// A referenced argument keeps an empty operator. Its value
										// and variable id come from getIDVar, and its id is also
										// collected in argomenti.
										Guid g=_dispositivi.getIDVar(new Guid(eltoFormula), out arg1.dVal);
										arg1.idArg = g;
										f.argomenti.Add(g);
									}
									else
									{
										arg1.SetInfo(eltoFormula.Trim());
										arg1.idArg = Guid.Empty;
									}
	
									f.formula.Add(arg1);
									if (iEnd > 0)
										iStart = iEnd + 1;
									else
										iStart = -1;
								}
	
								// The formula is handed over with the device id, the formula row
								// id and a flag saying whether it is a per-minute formula.
								addFormulaHandler(s.idDispositivo,(Guid)rowF["ID"], f, bDispMinute);
							}
						}
					}
					#region allarmi
					// The sound alarm is a node-wide setting copied onto every instrument. A null
					// value means off.
					s.AbilitaAllarmeSonoro = _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"] != DBNull.Value ? _infoNodo.dtNodo.Rows[0]["ALLARME_ACUSTICO"].ToString().CompareTo("S") == 0 : false;
                    s.AllarmeSonoroEccitato = false;
                    #endregion
                    

                    // aggiungo lo strumento alla porta
                    p.strumenti.Add(s);                    

                    // clicco su monitoraggio per avviare la gestione
                    if (_bMonitoraggio)
                        _dispositivi.AggiungiMonitoraggi(idDisp);                    
                }
            }
            #region Exception
            catch (Exception ex) //Eccezione BL
			{
				//Report Errore su interfaccia
				if (errorMessageCallback != null)
					errorMessageCallback("Strumenti.AggiungiStrumento: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				// Every exception ends up here after being reported. The caller sees only the 1.
				iRes = 1;				
			}
			#endregion
			return iRes;
		}

        /// <summary>
        /// Ricrea l'oggetto strumento a volo. Utilizzato per inserire e togliere scaricamenti a volo....
        /// </summary>
        /// <param name="idDisp">ID del dispositivo da ricercare</param>
        /// <returns>Oggetto strumento pronto per il moufoglio o null in caso di errore</returns>
        private Strumento RicreaOggettoStrumento(Guid idDisp)
        {
            // This rebuilds the same instrument data as AggiungiStrumento, but it does not touch
            // ports, alarm fields or monitoring. When the id does not match exactly one row, null
            // is returned.
            Strumento s = new Strumento();
            try
            {
                dtDispositivo dt = new dtDispositivo(_sConn);
                DataTable dtSerie = dt.LeggiDettaglio(idDisp);
                if (dtSerie.Rows.Count == 1)
                {
                    // trovati i dati necessari a creare le strutture in RAM sia delle porte che degli strumenti
                    DataRow row = dtSerie.Rows[0];
                    s.idDispositivo = (Guid)row["IDDISPOSITIVO"];
                    s.idModulo = (Guid)row["IDMODULO"];
                    s.sAcronimoSerie = (string)row["ACRONIMO"];
                    s.Indirizzo = (int)row["INDIRIZZO_NR"];
                    s.Descri = row["DESCRI"].ToString();
                    s.Note = row["NOTE"].ToString();
                    s.Abilitato = row["ABILITATO"].ToString().CompareTo("S") == 0;
                    s.Stato = "10";
                    s.RitardoAllarme_NOLINK = (int)(row["RITARDO_ALLARME"] == DBNull.Value ? 0 : row["RITARDO_ALLARME"]);
                    s.NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0, 0, 0);
                    s.Val4mA = row["VALSONDA_4"] != DBNull.Value ? float.Parse(row["VALSONDA_4"].ToString()) : 0f;
                    s.Val200mA = row["VALSONDA_200"] != DBNull.Value ? float.Parse(row["VALSONDA_200"].ToString()) : 0f;

                    // vado in base dati per recuperare tutte le informazioni dei comandi
                    s.UseModBus = row["MODBUS_ABILITATO"] != DBNull.Value && row["MODBUS_ABILITATO"].ToString() == "S" ? true : false;

                    if (!s.UseModBus)
                    {
                        // verifico se devo aspettare la comunicazione via MODE
                        if (row["HAVE_MOD"] != DBNull.Value && row["HAVE_MOD"].ToString() == "S")
                        {
                            // Serie con gestione MODE
                            s.WithMode = true;
                            s.ToConfigByMOD_CodCom = row["MODPOS_CODCOM"].ToString();
                            s.ToConfigByMOD_TypeApp = (int)row["MODPOS_TIPOAPP"];
                            s.ToConfigByMOD_Pos = (int)row["MODPOS_INIZIO"];

                            // attendo la config solo se il Monifoglio non ha mandato il valore.
                            if (row["VAL_MOD"] == DBNull.Value)
                            {
                                s.ToConfigByMOD = true;					// valore di default
                                s.ValMode = -1;							// valore di default
                            }
                            else
                            {
                                s.ToConfigByMOD = false;
                                s.ValMode = (int)row["VAL_MOD"];		// valore caricato dalla variabile MODE del modulo
                            }
                        }
                        else
                        {
                            s.ToConfigByMOD = false;					// il protocollo non prevede la config via MONITFOGLIO tramite MODE
                        }
                    }

                    // scarico i comandi previsti dal modulo
                    dtComando dtC = new dtComando(_dbConn);

                    // modbus
                    if (s.UseModBus)
                    {
                        dtModBus dtB = new dtModBus(_dbConn);
                        CaricaProtocolloModbus(s, dtB, dtC);
                    }
                    else
                    {
                        DataTable dtCmd = dtC.DaiComandi(s.idModulo);

                        foreach (DataRow rowCmd in dtCmd.Rows)
                        {
                            Guid idCom = (Guid)rowCmd["IDCOMANDO"];

                            Protocollo prot = new Protocollo();
                            prot.CodiceComando = rowCmd["CODICE"].ToString();
                            prot.DescrizioneComando = rowCmd["DESCRI"].ToString();
                            prot.TipoApparecchiatura = (int)rowCmd["TIPOAPP"];
                            prot.SeqNr = (int)rowCmd["NRSEQ"];

                            // Formulas found here are passed to addFormulaHandler again, just as
                            // at registration.
                            CaricaProtocollo(dtC, s, idCom, rowCmd["TIPOCOM"].ToString(), 'D'.ToString(), prot);
                            CaricaProtocollo(dtC, s, idCom, rowCmd["TIPOCOM"].ToString(), 'R'.ToString(), prot);

                            switch (char.Parse(rowCmd["TIPOCOM"].ToString()))
                            {
                                case 'L':
                                    s.ProtMon.Add(prot);
                                    break;
                                case 'P':
                                    s.ProtPar.Add(prot);
                                    break;
                                case 'C':
                                    s.ProtCom.Add(prot);
                                    break;
                            }
                        }

                        //Carico dal DB le formule previste per questo dispositivo
                        //Controllo per evitare Eccezione in caso di BL non informata
                        if (addFormulaHandler != null)
                        {
                            DataTable dtF = dtC.DaiFormuleParametriAlnoTia(s.idDispositivo);		//prende sia le formule min che le max

                            //Ciclo per costruire ogni formula trovata
                            foreach (DataRow rowF in dtF.Rows)
                            {
                                bool bDispMinute = false;
                                string str = string.Empty;

                                //Gestisco dati da ritornare e formula da calcolare (se minuti o secondi)
                                if (rowF["FORM_MIN"] != DBNull.Value)
                                {
                                    bDispMinute = true;				//sono formule minuti
                                    str = rowF["FORM_MIN"].ToString();
                                }
                                else
                                {
                                    bDispMinute = false;				//sono formule secondi
                                    str = rowF["FORM_MAX"].ToString();
                                }
                                Formula f = new Formula();
                                f.formula = new ArrayList();
                                f.argomenti = new ArrayList();
                                int iStart = 0;
                                string eltoFormula;
                                while (iStart >= 0)
                                {
                                    //Splitto formula per identificare eventuali parametri da ricavare
                                    int iEnd = str.IndexOf(" ", iStart);
                                    if (iEnd > 0)
                                        eltoFormula = str.Substring(iStart, iEnd - iStart);
                                    else	//ultimo elemento della formula
                                        eltoFormula = str.Substring(iStart);

                                    ElementoFormula arg1 = new ElementoFormula();
                                    if (eltoFormula.Contains("ID("))
                                    {
                                        eltoFormula = eltoFormula.Trim().Substring("ID(".Length, eltoFormula.Length - ("ID(".Length + 1));
                                        arg1.op = string.Empty;
                                        Guid g = _dispositivi.getIDVar(new Guid(eltoFormula), out arg1.dVal);
                                        arg1.idArg = g;
                                        f.argomenti.Add(g);
                                    }
                                    else
                                    {
                                        arg1.SetInfo(eltoFormula.Trim());
                                        arg1.idArg = Guid.Empty;
                                    }

                                    f.formula.Add(arg1);
                                    if (iEnd > 0)
                                        iStart = iEnd + 1;
                                    else
                                        iStart = -1;
                                }

                                addFormulaHandler(s.idDispositivo, (Guid)rowF["ID"], f, bDispMinute);
                            }
                        }
                    }
                }
                else
                    s = null;
            }
            catch (Exception ex) //Eccezione BL
            {
                //Report Errore su interfaccia
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.AggiungiStrumento: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                // Null tells the caller that the rebuild failed. Errors are reported under the
                // AggiungiStrumento label.
                s = null;
            }
            return s;
        }
		#endregion


        /// <summary>
        /// Cambia il Nome del Dettaglio (DATA RETE)
        /// </summary>
        /// <param name="idDettaglio">ID del Dettaglio modificato (DATA)</param>
        /// <param name="sNome">Nuovo Nome per la DATA</param>
        /// <returns>0 - Ok - 1 Errore</returns>
        public int CambiaNomeDettaglio(Guid idDettaglio, string sNome)
        {
            int iRes = 0;
            try
            {
                // Any exception from the rename is reported and turned into result 1.
                _dispositivi.ModificaNomeDettaglio(idDettaglio, sNome);
            }
            catch (Exception ex) //Eccezione BL
            {
                //Report Errore su interfaccia
                if (errorMessageCallback != null)
                    errorMessageCallback("Strumenti.CambiaNomeDettaglio: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
                iRes = 1;
            }
            return iRes;
        }
        
    }
}
