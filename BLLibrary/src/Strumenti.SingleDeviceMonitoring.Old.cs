/*
 * Polls one configured instrument over its serial-style port and loads Modbus command lists for an
 * instrument from the database. MonitoringTo finds the device by id among the online ports, takes
 * the monitoring semaphore and then the bus, and sends each monitoring request in str.ProtMon in
 * turn. Each request gets up to three attempts, and every reply is checked for length, command
 * code, equipment type, address and checksums. Valid replies are decoded into measures, states,
 * alarms and parameters and pushed through _dispositivi. The attempts share instance state
 * (_ReceiveBuffer, _attesaRisposta, _bErrTimeout and the timeout thread), so the reset, start and
 * send steps must keep their order. CaricaProtocolloModbus fills the ProtMon and ProtCom lists
 * that MonitoringTo later walks.
 */
using System;
using System.Collections;
using System.Threading;
using System.Globalization;
using Microsoft.Win32;
using DBLibrary;
using DBLibrary.Dati;
using COMLibrary.CommBaseClass;
using COMLibrary.FTPCommClass;
using System.Data;
using System.Text;




namespace BLLibrary
{
    /// <summary>
    /// Descrizione di riepilogo per Strumenti.
    /// </summary>
    public partial class Strumenti
    {
		/// <summary>
		/// Returns true only when the device was found and enabled, both locks were obtained, and
		/// every monitoring request got a valid reply; any other path returns false.
		/// </summary>
		public bool MonitoringTo(Guid iddispositivo)
		{
			bool bRetVal = false;
			try
			{
				bool trovato = false;
				Strumento str = null;
				Porta porta = null;
				// Stops scanning ports after the first port that holds the id, but the inner loop
				// does not break, so if one port lists the id twice the later instrument is used.
				for (int k = 0; !trovato && k < _infoNodo.Porte.Count; k++)
				{
					if (((Porta)_infoNodo.Porte[k]).porta.Online == true)
					{
						for (int h = 0; h < ((Porta)_infoNodo.Porte[k]).strumenti.Count; h++)
						{
							if (((Strumento)((Porta)_infoNodo.Porte[k]).strumenti[h]).idDispositivo == iddispositivo)
							{
								str = ((Strumento)((Porta)_infoNodo.Porte[k]).strumenti[h]);
								porta = ((Porta)_infoNodo.Porte[k]);
								trovato = true;
							}
						}
					}
				}
				// A missing or disabled device returns false without touching the semaphore or the
				// bus.
				if (trovato && str != null && str.Abilitato)
				{
					bool semaforosuo = false;
					bool occupato = false;
                    
					// The monitoring semaphore is taken with false and released with true at the
					// end of this block; handSemMon is tried only when the first attempt fails.
					semaforosuo = this.semMonitoraggio(false, THREAD_MON);
					if (!semaforosuo)
					{
						semaforosuo = this.handSemMon(THREAD_MON);
					}
					if (semaforosuo)
					{
                        try
						{
							if (str.Abilitato)
							{
								occupato = false;
								// LiberaBus is called with false to obtain the bus and with true
								// to release it, mirroring the semaphore pattern above.
								occupato = this.LiberaBus(false, THREAD_MON);
								if (!occupato)
								{
									occupato = this.handSemBus(THREAD_MON);
								}
								if (occupato)
								{
									DateTime d = DateTime.Now;
									bool bInterno = false;
                                    
									// Walks the monitoring requests in order; bInterno stops the
									// walk as soon as one request uses up its attempts or the
									// device becomes disabled, so later requests are not sent.
									for (int kp = 0; !bInterno && kp < str.ProtMon.Count; kp++)
									{

										// The event is never set, so WaitOne just pauses for
										// T_RITARDO milliseconds from the node's first row before
										// each request, e.g. 200 gives a 200 ms gap.
										AutoResetEvent ev = new AutoResetEvent(false);
										TimeSpan time = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
										ev.WaitOne(time, false);
										ev.Close();


										int ret = 0;
										bool attendi = false;
										// ret counts failed attempts (0, 1, 2), and attendi turns
										// true once a reply has been decoded, ending the loop for
										// this request.
										while (ret < 3 && !attendi)
										{
											if (str.Abilitato)
											{
												// Flags, receive buffer and event are cleared before
												// each send so a late byte or flag from the previous
												// attempt is not read as this attempt's result.
												this._bErrTimeout = false;
												this._bErrMsg = false;
												this._ReceiveBuffer.Clear();
												_attesaRisposta.Reset();
												if (this._statusNotifier != null)
												{
													this._statusNotifier("Comunico con " + str.Descri + " (tentativo n° " + ret.ToString() + " )", true);
												}
												
												// Any earlier timeout thread is reset before a new
												// TimeOut thread is started, and the start comes
												// before the send so the timer already runs while
												// the port waits.
												ResettaThread(this._timeoutThreadMonitoringTo);

												_timeoutThreadMonitoringTo = new Thread(new ThreadStart(this.TimeOut));
												_timeoutThreadMonitoringTo.Name = "STR_TIMEOUT_MON";
												_timeoutThreadMonitoringTo.Start();
												// Sends the request bytes with the expected reply
												// length; T_ATTESA_RISPOSTA is multiplied by 1000,
												// so a configured 2 becomes 2000.
												porta.porta.SendBuffer(((Protocollo)str.ProtMon[kp]).DomCostante, ((Protocollo)str.ProtMon[kp]).LenRisposta, ((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]) * 1000);
												// This wait has no timeout of its own; _bErrTimeout
												// is read afterwards to tell a timed-out attempt
												// from a received reply.
												_attesaRisposta.WaitOne();

												if (this._bErrTimeout)
												{
													ret++;
													if (this._statusNotifier != null)
													{
														this._statusNotifier("RITENTO: " + str.Descri, true);
													}
												}
												else
												{
													// A reply arrived, so the pending timeout thread is
													// reset before decoding.
													ResettaThread(this._timeoutThreadMonitoringTo);
													if (this._statusNotifier != null)
													{
														this._statusNotifier("", true);
													}
													try
													{
														// A reply counts only when its byte count equals
														// LenRisposta exactly; shorter or longer replies go
														// to the retry branch.
														if (_ReceiveBuffer.Count == ((Protocollo)str.ProtMon[kp]).LenRisposta)
														{
															#region CONTROLLO COSTANTI RISPOSTA
															bool ret1 = true;
															// CodiceComando is stored as hex text and the buffer
															// byte is parsed as decimal, so "1A" matches a
															// received byte of 26.
															int valCost = Int32.Parse(((Protocollo)str.ProtMon[kp]).CodiceComando, NumberStyles.AllowHexSpecifier);
															int valCostRaw = Int32.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosCodComando].ToString());
															ret1 = valCost == valCostRaw;

															// The equipment type byte is checked only when its
															// position is configured, that is, not -1.
															if (ret1 && ((Protocollo)str.ProtMon[kp]).PosCodTipoApparecchiatura != -1)
															{
																valCost = ((Protocollo)str.ProtMon[kp]).TipoApparecchiatura;
																valCostRaw = Int32.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosCodTipoApparecchiatura].ToString());
																ret1 = valCost == valCostRaw;
															}
															if (ret1)
															{
																int addr = -1;
																// With no second address position the address is the
																// single byte value; otherwise the two bytes are
																// ASCII digits, so 0x31 and 0x32 give "12" and the
																// address 12, which must equal str.Indirizzo.
																if (((Protocollo)str.ProtMon[kp]).PosIndirizzo_TWM == -1)
																{
																	addr = Int32.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosIndirizzo].ToString());
																}
																else
																{
																	ASCIIEncoding n = new ASCIIEncoding();
																	byte[] ba = new byte[2];
																	ba[0] = Byte.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosIndirizzo].ToString());
																	ba[1] = Byte.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosIndirizzo_TWM].ToString());
																	addr = Int32.Parse(n.GetString(ba));
																}

																int adrstr = str.Indirizzo;
																ret1 = adrstr == addr;
															}
															// A checksum position of 0 or less disables the
															// check; the check passes only when CalcolaChKsum
															// returns -1 for the range ChkSumRisposta[0]..[1]
															// against the received byte.
															if (ret1 && ((Protocollo)str.ProtMon[kp]).PosChkSumRisposta > 0)
															{

																ret1 = Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)str.ProtMon[kp]).ChkSumRisposta[0], ((Protocollo)str.ProtMon[kp]).ChkSumRisposta[1], false, Int32.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosChkSumRisposta].ToString()), true) == -1;
															}
															// The complemented checksum uses the same byte range
															// with the complement flag set to true.
															if (ret1 && ((Protocollo)str.ProtMon[kp]).PosChkSumCompRisposta > 0)
															{
																ret1 = Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)str.ProtMon[kp]).ChkSumRisposta[0], ((Protocollo)str.ProtMon[kp]).ChkSumRisposta[1], true, Int32.Parse(_ReceiveBuffer[((Protocollo)str.ProtMon[kp]).PosChkSumCompRisposta].ToString()), true) == -1;
															}
															#endregion
															if (ret1)
															{
																#region GESTIONE COMUNE MISURE E PARAMETRI
																// For these two series the reply carries one reading
																// as four ASCII characters at bytes 5 to 8, and it
																// is written only to the first configured measure.
																if (str.sAcronimoSerie == "TWMT" || str.sAcronimoSerie == "SLIM100TL")
																{
																	float dt1 = 0;
																	byte[] byte2 = { (byte)_ReceiveBuffer[5] , (byte)_ReceiveBuffer[6] , (byte)_ReceiveBuffer[7] , (byte)_ReceiveBuffer[8] };
																	ASCIIEncoding ae = new ASCIIEncoding();
																	char[] charts = new char[4];
																	ae.GetChars(byte2, 0, 4, charts, 0);
																	// Sign, tens, units and tenths: "-123" gives -(1*10
																	// + 2 + 3*0.1) = -12.3, and any first character
																	// other than '-' counts as positive.
																	dt1 = (charts[0].Equals('-') ? -1 : 1) * ((float.Parse(charts[1].ToString()) * 10) + float.Parse(charts[2].ToString()) + (float.Parse(charts[3].ToString()) * 0.1f));
																	int wrt = 0;
																	string d1 = string.Empty;
																	bool bool1 = false;
																	_dispositivi.AggiornaVariabile(str.idDispositivo, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).idMisura, ref dt1, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).Vis, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).Save, d, ref d1, out bool1);

																	attendi = true;																	
                                                                    
																}
																else
																	if (str.sAcronimoSerie == "TWMUR" || str.sAcronimoSerie == "TWMP")
																{
																	float dt1 = 0;
																	// Byte 7 is scaled linearly: 0x33 gives Val4mA and
																	// 0x33+203 gives Val200mA; with Val4mA 0 and
																	// Val200mA 203, byte 0x33+100 gives 100.
																	dt1 = str.Val4mA + ((((byte)_ReceiveBuffer[7]) - 0x33) * (str.Val200mA - str.Val4mA) / 203);
																	int wrt = 0;
																	string d1 = string.Empty;
																	bool bool1 = false;
																	_dispositivi.AggiornaVariabile(str.idDispositivo, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).idMisura, ref dt1, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).Vis, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[wrt]).Save, d, ref d1, out bool1);
																	attendi = true;
																}
																else
																{
																	if (this._bDeepLog){LogFile.Log("          MISURE ", this._nomeFileLog);}
																	// Every other series computes each measure as a sum
																	// of coefficient times value, where a constant
																	// addend uses vValoreCostante and any other addend
																	// uses the reply byte at iPos.
																	for (int k = 0; k < ((Protocollo)str.ProtMon[kp]).Misure.Count; k++)
																	{
																		float dt1 = 0;
																		for (int j = 0; j < ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi.Count; j++)
																		{
																			float pp = (float)((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).dCoeff;
																			float xx = 0.0f;
																			if (((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).bConst)
																			{
																				xx = ((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).vValoreCostante;
																				dt1 += pp * xx;
																				
																			}
																			else
																			{
																				xx = float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).iPos].ToString());
																				// Example: coefficient 0.1 on a byte of 250 plus a
																				// constant 2 with coefficient 1 gives 25 + 2 = 27.
																				dt1 += (float)((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).addendi[j]).iPos].ToString());
																			}
																		}
																		

																		string d1 = string.Empty;
																		bool bool1 = false;
																		_dispositivi.AggiornaVariabile(str.idDispositivo, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).idMisura, ref dt1, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).Vis, ((AlgoritmoMisura)((Protocollo)str.ProtMon[kp]).Misure[k]).Save, d, ref d1, out bool1);
																	}

																	// Each state group turns one reply byte into bits;
																	// BitArray puts the byte's least significant bit at
																	// index 0, and each state measure reads the bit at
																	// its own iPos.
																	for (int k = 0; k < ((Protocollo)str.ProtMon[kp]).Stati.Count; k++)
																	{
																		bool state = true;
																		//converto il byte in array dati
																		byte[] bb = { Byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).iPos].ToString()) };
																		BitArray bytearr = new BitArray(bb);

																		for (int j = 0; j < ((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure.Count; j++)
																		{
																			state = bytearr[((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure[j]).iPos];
																			// A set bit gives 1 for Tipo 'P' and -1 for any
																			// other Tipo; a clear bit gives 0.
																			float dt1 = state ? (((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure[j]).Tipo == 'P' ? 1 : -1) : 0;
																			string d1 = string.Empty;
																			bool bool1 = false;
																			_dispositivi.AggiornaVariabile(str.idDispositivo, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure[j]).id, ref dt1, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure[j]).Vis, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Stati[k]).Misure[j]).Save, d, ref d1, out bool1);
																		}
																	}
																	if (this._bDeepLog) { LogFile.Log("          ALLARMI ", this._nomeFileLog); }
																	// Alarms use the same bit layout, but a set bit
																	// always gives -1 and a clear bit gives 0.
																	for (int k = 0; k < ((Protocollo)str.ProtMon[kp]).Allarmi.Count; k++)
																	{
																		bool state = true;
																		//converto il byte in array dati
																		byte[] bb = { Byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).iPos].ToString()) };
																		BitArray bytearr = new BitArray(bb);

																		for (int j = 0; j < ((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure.Count; j++)
																		{
																			state = bytearr[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure[j]).iPos];
																			float dt1 = state ? -1 : 0;
																			string d1 = string.Empty;
																			bool bool1 = false;
																			_dispositivi.AggiornaVariabile(str.idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure[j]).id, ref dt1, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure[j]).Vis, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure[j]).Save, d, ref d1, out bool1);
																				if (this._bDeepLog) { LogFile.Log("              " + ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)str.ProtMon[kp]).Allarmi[k]).Misure[j]).sNome + " = " + dt1.ToString(), this._nomeFileLog); }
																		}
																	}
																	if (this._bDeepLog) { LogFile.Log("          PARAMETRI ", this._nomeFileLog); }
																	// Only parameters with at least one addend are
																	// computed and written; ones without addends are
																	// skipped entirely.
																	for (int k = 0; k < ((Protocollo)str.ProtMon[kp]).Parametri.Count; k++)
																	{
																		float dt1 = 0;
																		if (((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).addendi.Count > 0)
																		{
																			for (int j = 0; j < ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).addendi.Count; j++)
																			{
																				dt1 += (float)((Addendo)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).addendi[j]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).addendi[j]).iPos].ToString());
																			}
																			string d1 = string.Empty;
																			bool bool1 = false;
																			int diff = _dispositivi.AggiornaVariabile(str.idDispositivo, ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).idParametro, ref dt1, ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).Vis, ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).Save, d, ref d1, out bool1);

																			if (this._bDeepLog) { LogFile.Log("              " + ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).Nome + " = " + dt1.ToString(), this._nomeFileLog); }
																			// Limits and offsets are pushed only when
																			// AggiornaVariabile returns something other than 1
																			// and also sets its out flag.
																			if (diff != 1)
																			{
																				if (bool1)
																				{
																					if (((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi.Count > 0)
																					{
																						for (int s = 0; s < ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi.Count; s++)
																						{
																							// A plain limit uses the parameter value itself; a
																							// formula limit is looked up by idVariabile in the
																							// min or max table, given this parameter as
																							// argument, and evaluated.
																							float res = dt1;
																							if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).bIsFormula)
																							{
																								//calcolo formula
																								Formula form;
																								if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).bIsMin)
																								{
																									form = (Formula)((Protocollo)str.ProtMon[kp]).FormuleLimite_Min[((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).idVariabile];
																								}
																								else
																								{
																									form = (Formula)((Protocollo)str.ProtMon[kp]).FormuleLimite_Max[((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).idVariabile];
																								}
																								// bool1 is reused across the limits of this
																								// parameter, so once SettaArgomento returns false
																								// the remaining limits are not written.
																								bool1 = form.SettaArgomento(((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).idParametro, dt1);
																								if (bool1)
																								{
																									//la calcolo
																									res = (float)form.Calcola();
																								}
																							}
																							// A computed result of exactly 999999 is not
																							// written.
																							if (bool1 && res != 999999)
																							{
																								_dispositivi.AggiornaLimiti(str.idDispositivo, ((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).idVariabile, ((ParametroLimite)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).limiteDi[s]).bIsMin, res);
																							}
																						}
																					}
																					// Each offset variable receives the raw parameter
																					// value dt1, not a formula result.
																					if (((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).OffsetDi.Count > 0)
																					{
																						for (int s = 0; s < ((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).OffsetDi.Count; s++)
																						{
																							_dispositivi.AggiornaOffset(str.idDispositivo, ((ParametroOffset)((AlgoritmoParametro)((Protocollo)str.ProtMon[kp]).Parametri[k]).OffsetDi[s]).idVariabile, dt1);
																						}
																					}
																				}
																			}
																		}
																	}
																	attendi = true;
																}
																#endregion
															}
															else
															{
																// Any failed constant, address or checksum check
																// spends one of the three attempts.
																ret++;
																if (this._statusNotifier != null)
																{
																	this._statusNotifier("RITENTO: " + str.Descri, true);
																}
															}
														}
														else
														{
															//non mi aspettavo quel valore
															//ritento
															ret++;
															if (this._statusNotifier != null)
															{
																this._statusNotifier("RITENTO: " + str.Descri, true);
															}
														}
													}
													catch(Exception ex)
													{
														// A parse or index error while decoding also spends
														// an attempt, and both the device name and the
														// exception message are sent to the status notifier.
														ret++;
														if (this._statusNotifier != null)
														{
															this._statusNotifier("RITENTO: " + str.Descri, true);
														}
														if (this._statusNotifier != null)
														{
															this._statusNotifier("RITENTO: " + ex.Message, true);
														}
													}
												}
											}
											else
											{
												// If the device is disabled between attempts, the
												// remaining attempts and requests are abandoned and
												// the result is false.
												ret = 3;
												bInterno = true;
											}
										}
										// Three failed attempts on one request stop the walk over
										// the remaining requests.
										if (ret >= 3)
										{
											bInterno = true;
										}
									}
									// The bus is released whether or not the polling succeeded; an
									// exception before this line skips the release here and the
									// catch below releases it instead.
									bRetVal = !bInterno;
									this.LiberaBus(true, string.Empty);
									occupato = false;
								}
								else
								{
									// Without the bus nothing is sent, the error callback is
									// raised and the result stays false.
									errorMessageCallback("MonError", true);
								}
							}
						}
						catch (System.Exception)
						{
							// The bus is released here only if it was still held when the
							// exception was thrown.
							if (occupato)
							{
								this.LiberaBus(true, string.Empty);
							}
						}
						// The monitoring semaphore is released after the inner try, whether or not
						// the bus was obtained or an exception occurred.
						semMonitoraggio(true, THREAD_MON);
					}
				}
			}
			catch
			{
				bRetVal = false;
			}
			// The status line is cleared on every exit path, success or failure.
			if (this._statusNotifier != null)
			{
				this._statusNotifier(string.Empty, true);
			}

			return bRetVal;
		}

		/// <summary>
		/// Fills str.ProtMon with read requests and str.ProtCom with write commands from the
		/// database rows, then attaches the limit formulas.
		/// </summary>
		private void CaricaProtocolloModbus(Strumento str, dtModBus dtModBus, dtComando dtCom)
		{
			// Any exception outside the per-row handler aborts the load silently, leaving the
			// lists with whatever was added so far.
			try
			{
                Hashtable limiti = new Hashtable();
				System.Data.DataTable dt;
				// Pass 0 loads minimum limits and pass 1 maximum limits, grouped by the PARAMETRO
				// guid into one list per parameter for AggiornaFunzioneModbus.
				for (int i = 0; i <= 1; i++)
				{
					dt = dtCom.DaiLimiti(str.idDispositivo, i == 0);
					ParametroLimite limite = null;
					if (dt != null)
                    {
						foreach (System.Data.DataRow dr in dt.Rows)
						{
							limite = new ParametroLimite();
							limite.idVariabile = (Guid)dr["ID"];
							limite.bIsMin = i == 0;
							limite.sTipo = dr["TIPO"].ToString();
							if (!limiti.ContainsKey((Guid)dr["PARAMETRO"]))
							{
								limiti.Add((Guid)dr["PARAMETRO"], new ArrayList());
							}
							ArrayList av = (ArrayList)limiti[(Guid)dr["PARAMETRO"]];
							av.Add(limite);
							limiti[(Guid)dr["PARAMETRO"]] = av;
						}
					}
				}

				System.Data.DataTable dati = dtModBus.DaiComandi(str.idDispositivo);
				if (dati != null)
				{
					ProtocolloModBus curprot = null;
					ProtocolloModBus curCom = null;
					string rw;
					string type;
					Int16 iidGrp = -1;
					Int16 iRegAd;
					byte bcmd;
					foreach (System.Data.DataRow dr in dati.Rows)
					{
                        if (dr["RW"] != null)
                        {
                            // A row that throws is skipped on its own, so one bad row does not
                            // stop the rows after it.
                            try
                            {
								rw = dr["RW"].ToString();
								type = dr["DEVICE_DATATYPE"].ToString();
								// A null GRPBY becomes -1, which gives the row its own request; a
								// null REGISTER becomes -1 and the row is skipped.
								iidGrp = dr["GRPBY"] == System.DBNull.Value ? (Int16)(-1) : Convert.ToInt16(dr["GRPBY"]);
								iRegAd = dr["REGISTER"] == System.DBNull.Value ? (Int16)(-1) : Convert.ToInt16(dr["REGISTER"]);
								if (iRegAd == -1)
								{
									continue;
								}
								if (rw.Contains("R"))
								{
									// Consecutive read rows with the same group share one request,
									// so groups 5, 5, 7 give two requests; a group of -1 always
									// starts a new one.
									if (curprot == null || iidGrp == -1 || curprot.Raggruppamento != iidGrp)
									{
										curprot = new ProtocolloModBus();
										str.ProtMon.Add(curprot);
									}

									// Modbus function 3 (read holding registers) is the default
									// unless CMDREAD gives another code.
									bcmd = 3;
									if (dr["CMDREAD"] != System.DBNull.Value)
									{
										bcmd = Convert.ToByte(dr["CMDREAD"]);
									}

									AggiornaFunzioneModbus(curprot, dr, bcmd, limiti);

									str.ProtMon[str.ProtMon.Count - 1] = curprot;
								}
								if (rw.Contains("W"))
								{
									//raggruppati solo quelli di tipo bit
									if (curCom == null || type != "BIT" || curCom.RegistroPartenza != iRegAd)
									{
										curCom = new ProtocolloModBus();
										str.ProtCom.Add(curCom);
									}
									// Modbus function 6 (write single register) is the default
									// unless CMDWRITE gives another code, and write commands get
									// no limits.
									bcmd = 6;
									if (dr["CMDWRITE"] != System.DBNull.Value)
									{
										bcmd = Convert.ToByte(dr["CMDWRITE"]);
									}
									AggiornaFunzioneModbus(curCom, dr, bcmd, null);

									str.ProtCom[str.ProtCom.Count - 1] = curCom;
								}


							}
							catch
							{ }
						}
                    }


					//aggiungo le formule
					dt = dtCom.DaiFormuleModBus(str.idDispositivo);
					// A formula row with both FORM_MIN and FORM_MAX set produces two calls, the
					// minimum one first.
					if (dt != null)
					{
						bool form;
						string f;
						foreach (System.Data.DataRow dr in dt.Rows)
						{
							if (dr["FORM_MIN"] != DBNull.Value)
							{
								form = true;
								f = form ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString();
								GestioneFormulaModBus(str, dr, f, form);
							}
							if (dr["FORM_MAX"] != DBNull.Value)
							{
								form = false;
								f = form ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString();
								GestioneFormulaModBus(str, dr, f, form);
							}
						}
					}
				}

			}
			catch
			{
			}
		}
	}
}
