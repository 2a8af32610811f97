/*
 * Builds an in-memory communication protocol for one instrument from database rows: the byte
 * layout of a request or response frame, where its checksum lies, and how the instrument address
 * is placed. CaricaProtocollo is the entry point. It fills the frame elements and, for a response,
 * runs CaricaAlgoritmi_LETTURA once per variable kind so that measurements, states, alarms and
 * parameters get decoding rules. The parameter pass also attaches min/max limits, offsets and
 * limit formulas. GestioneFormula turns each formula string into tokens, links each parameter it
 * references to the limit, and raises OnAddRiferimentoFormula and OnAddFormula. All results go
 * into the Protocollo passed in, so calls for the same protocol add to the same lists.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace BLLibrary
{
	public partial class Strumenti
	{
		/// <summary>
		/// Fills prot from the protocol row for command idComm and protocol type sTipoProt ('D' for
		/// the request side; any other value is treated as a response). A 'D' protocol for command
		/// type 'L' or 'P' only gets a fixed byte image plus its checksum elements, then returns.
		/// Every other case copies each element into Domanda or Risposta, and a response also loads
		/// its reading algorithms.
		/// </summary>
		private void CaricaProtocollo(DBLibrary.Dati.dtComando dtCom, Strumenti.Strumento str, System.Guid idComm, string sTipoCom, string sTipoProt, Protocollo prot)
		{
			DataTable dtProt = dtCom.DaiInfoProtocollo(idComm, sTipoProt);
			if (dtProt == null) return;
			// The method does nothing unless exactly one protocol row matches. Zero rows and
			// duplicate rows are treated the same way.
			if (dtProt.Rows.Count != 1) return;
			System.Guid idProt = (System.Guid)dtProt.Rows[0]["IDPROTOCOLLO"];

			// int.Parse throws if a column is DBNull, because DBNull converts to an empty string.
			int iInizioChkSum = int.Parse(dtProt.Rows[0]["INIZIOCHKSUM"].ToString());
			int iLenChkSum = int.Parse(dtProt.Rows[0]["LUNGHCHKSUM"].ToString());
			int iLenMess = int.Parse(dtProt.Rows[0]["LUNGHEZZA"].ToString());

			DataTable dtElementiProt = dtCom.DaiElementiProtocollo(idComm, sTipoProt);

			if (sTipoProt.CompareTo('D'.ToString()) == 0) {
				if (sTipoCom.CompareTo('L'.ToString()) == 0 || sTipoCom.CompareTo('P'.ToString()) == 0){
					prot.ChkSumDomanda = new int[2];
					prot.ChkSumDomanda[0] = iInizioChkSum;
					prot.ChkSumDomanda[1] = iLenChkSum;

					int i = 0;
					bool eseguitoTWM = false;
					// The fixed request gets one byte per element row, in row order, so index i is
					// both the row counter and the byte offset.
					prot.DomCostante = new byte[dtElementiProt.Rows.Count];
					foreach (DataRow drElProt in dtElementiProt.Rows) {
						if (drElProt["TIPO"].ToString().CompareTo('H'.ToString()) == 0 ||
							drElProt["TIPO"].ToString().CompareTo('C'.ToString()) == 0 ||
							drElProt["TIPO"].ToString().CompareTo('L'.ToString()) == 0 ||
							drElProt["TIPO"].ToString().CompareTo('E'.ToString()) == 0) {
							prot.DomCostante[i] = (byte)Funzioni.HexToDec(drElProt["DEFAULT_VALUE"].ToString());
						} else if (drElProt["TIPO"].ToString().CompareTo('I'.ToString()) == 0){
							// For these series the address takes two consecutive bytes holding its
							// decimal digits. Other series send the whole address as one byte.
							if (str.sAcronimoSerie == "TWMP" || str.sAcronimoSerie == "TWMT" || str.sAcronimoSerie == "TWMUR" || str.sAcronimoSerie == "SLIM100TL") {
								if (!eseguitoTWM) {
									// Separo le due CIFRE che compongono l'indirizzo...
									int miliardi, centesimi;
									// Example: Indirizzo 37 gives 3 in byte i and 7 in byte i+1.
									// The second 'I' row then finds eseguitoTWM set and writes
									// nothing, so the 7 stays, and i moves on to the next byte.
									miliardi = str.Indirizzo / 10;
									centesimi = str.Indirizzo % 10;
									prot.DomCostante[i] = byte.Parse(miliardi.ToString());
									prot.DomCostante[i + 1] = byte.Parse(centesimi.ToString());
									eseguitoTWM = true; // NON ENTRO PIU' NEL CICLO
								}
							} else {
								// byte.Parse throws OverflowException for an address above 255 or
								// below 0.
								prot.DomCostante[i] = byte.Parse(str.Indirizzo.ToString());
								prot.PosIndirizzo_TWM = -1;
							}
						}else if (drElProt["TIPO"].ToString().CompareTo('S'.ToString()) == 0){
							ElementoProtocollo el = new ElementoProtocollo();
							el.iPos = (int)drElProt["INIZIO"];
							el.iLen = (int)drElProt["LUNGHEZZA"];
							el.cTipo = char.Parse(drElProt["TIPO"].ToString());
							prot.Domanda.Add(el);
							// The checksum is computed from whatever DomCostante holds at this
							// point. Bytes of the checksum range that later rows have not yet
							// filled are still zero, so every byte the checksum covers must come
							// before it in row order.
							prot.DomCostante[i] = (byte)Funzioni.CalcolaChKsum(prot.DomCostante, iInizioChkSum, iLenChkSum, false, 0, false);
						}else if (drElProt["TIPO"].ToString().CompareTo('D'.ToString()) == 0){
							ElementoProtocollo el = new ElementoProtocollo();
							el.iPos = (int)drElProt["INIZIO"];
							el.iLen = (int)drElProt["LUNGHEZZA"];
							el.cTipo = char.Parse(drElProt["TIPO"].ToString());
							prot.Domanda.Add(el);
							// Same as the 'S' element except that CalcolaChKsum gets true as its
							// fourth argument.
							prot.DomCostante[i] = (byte)Funzioni.CalcolaChKsum(prot.DomCostante, iInizioChkSum, iLenChkSum, true, 0, false);
						}
						i++;
					}
					// Se è un protocollo per la scrittura, esco prima poiché non ho bisogno di leggere anche la Risposta
					// al comando di scrittura stesso.
					return;
				}
			}

			// General path: each row becomes a full ElementoProtocollo, and the positions of
			// special elements are recorded while the rows are walked.
			if (dtElementiProt.Rows.Count > 0) {
				bool eProtocolloDomanda = false;
				eProtocolloDomanda = sTipoProt.CompareTo('D'.ToString()) == 0;
				if (eProtocolloDomanda) {
					prot.ChkSumDomanda = new int[2];
					prot.ChkSumDomanda[0] = iInizioChkSum;
					prot.ChkSumDomanda[1] = iLenChkSum;
				} else {
					prot.ChkSumRisposta = new int[2];
					prot.ChkSumRisposta[0] = iInizioChkSum;
					prot.ChkSumRisposta[1] = iLenChkSum;
					// Only the response side records the expected message length.
					prot.LenRisposta = iLenMess;
				}

				// If no matching element exists, the checksum positions stay 0 and the address,
				// command and device-type positions stay -1.
				int posChkSumCompRisposta = 0;
				int posChkSumRisposta = 0;
				int posIndirizzo = -1;
				int posIndirizzo_TWM = -1;
				int posCodComando = -1;
				int posTipoApparecchiatura = -1;

				foreach (DataRow drElProt in dtElementiProt.Rows) {
					ElementoProtocollo el = new ElementoProtocollo();
					el.sDescri = drElProt["DESCRI"].ToString();
					el.iPos = (int)drElProt["INIZIO"];
					el.iLen = (int)drElProt["LUNGHEZZA"];
					el.cCod = char.Parse(drElProt["CODIFICA"].ToString());
					el.cTipo = char.Parse(drElProt["TIPO"].ToString());
					if (drElProt["DEFAULT_VALUE"] != System.DBNull.Value) {
						el.sbyteVal = drElProt["DEFAULT_VALUE"].ToString();
					} else {
						if (eProtocolloDomanda) {
							el.addendi = new ArrayList();
							// A request element with no default value gets its bytes from write
							// algorithms. The addendi list is created before the call because
							// CaricaAlgoritmi_SCRITTURA appends to it. A response element with no
							// default keeps sbyteVal unset.
							CaricaAlgoritmi_SCRITTURA((System.Guid)drElProt["IDELEMENTO"], dtCom, el);
						}
					}

					// CompareTo returns 0 only when the strings are equal, so these nested
					// switches act as an if/else chain on 'S', 'D', 'I' and 'C'. Any other type is
					// only added to the list.
					switch (drElProt["TIPO"].ToString().CompareTo('S'.ToString())) {
						case 0:
							posChkSumRisposta = el.iPos;
							break;

						default:
							switch (drElProt["TIPO"].ToString().CompareTo('D'.ToString())) {
								case 0:
									posChkSumCompRisposta = el.iPos;
									break;

								default:
									switch (drElProt["TIPO"].ToString().CompareTo('I'.ToString())) {
										case 0:
											// Example: 'I' rows at 4 and 5 give PosIndirizzo 4 and
											// PosIndirizzo_TWM 5. A later 'I' row at any position
											// other than 5 is ignored.
											if (posIndirizzo == -1) {
												posIndirizzo = el.iPos;
											} else if (el.iPos == posIndirizzo + 1 ){
                                                posIndirizzo_TWM = el.iPos;
											}
											break;

										default:
											switch (drElProt["TIPO"].ToString().CompareTo('C'.ToString())) {
												case 0:
													// The first 'C' row is the command code. Every later
													// 'C' row overwrites the device-type position, so
													// the last one wins.
													if (posCodComando == -1) {
														posCodComando = el.iPos;
													} else {
														posTipoApparecchiatura = el.iPos;
													}
													break;
											}
											break;
									}
									break;
							}
							break;
					}

					if (eProtocolloDomanda) {
						prot.Domanda.Add(el);
					} else {
						prot.Risposta.Add(el);
					}
				}

				// Positions are saved only for a response; on the request side they are computed
				// and dropped. Reading algorithms load in the order M, I, O, A, P. The parameter
				// pass has to come last because the limits, offsets and formulas it loads attach
				// to parameters that it has just created.
				if (!eProtocolloDomanda) {
					prot.PosChkSumCompRisposta = posChkSumCompRisposta;
					prot.PosChkSumRisposta = posChkSumRisposta;
					prot.PosIndirizzo = posIndirizzo;
					prot.PosIndirizzo_TWM = posIndirizzo_TWM;
					prot.PosCodComando = posCodComando;
					prot.PosCodTipoApparecchiatura = posTipoApparecchiatura;

					// Carico le misure istantanee...
					CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'M');
					// Carico gli stati ISTANTANEI...
					CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'I');
					// Carico gli stati OPERATIVI...
					CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'O');
					// Carico gli stati ALLARMI...
					CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'A');
					// carico i parametri...
					CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'P');
				}
			}
		}
		//-------------------------------------------------------------------------------------------------------------------
		private void CaricaAlgoritmi_LETTURA(Guid idDisp, DBLibrary.Dati.dtComando dtCom, Guid idProt, Protocollo prot, char sTipoVar)
        {
			// Adds decoding rules for one variable kind to prot, appending to any entries an
			// earlier call already made. Rows that share a key are merged into one entry, found by
			// a linear search of the current list.
			DataTable dtAlgoritmo = new DataTable();
			DataTable limiti;
			ParametroLimite d_min = null;
			ParametroOffset offs = null;

			switch (sTipoVar) {
				case 'M':
					dtAlgoritmo = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);

					foreach (DataRow dr in dtAlgoritmo.Rows) {
						AlgoritmoMisura alg = null;
						bool bTrovato = false;

						// All rows with the same IDVAR belong to one measurement, and each row
						// adds one term to it.
						for (int i = 0; (!bTrovato && (i < prot.Misure.Count)); i++) {
							bTrovato = (((AlgoritmoMisura)prot.Misure[i]).idMisura == (System.Guid)dr["IDVAR"]);
							if (bTrovato) {
								alg = (AlgoritmoMisura)prot.Misure[i];
							}
						}
						// Name, unit and the S/N flags are taken only from the first row of a
						// measurement. Later rows only add terms.
						if (!bTrovato) {
							alg = new AlgoritmoMisura();
							alg.idMisura = (Guid)dr["IDVAR"];
							alg.Nome = dr["NOME"].ToString();
							alg.UdM = dr["UDM"].ToString();
							alg.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
							alg.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
							alg.Princ = (dr["PRINCIPALE"].ToString().CompareTo("S") == 0);
							prot.Misure.Add(alg);
						}
						Addendo add = new Addendo();
						// A row without a default value reads a frame value at INIZIO. A row with
						// a default value is a constant term. Both kinds carry COEFF_MOLT, and the
						// cast needs that column to hold a double.
						if (dr["DEFAULT_VALUE"] == System.DBNull.Value) {
							add.iPos = (int)dr["INIZIO"];
							add.dCoeff = (double)dr["COEFF_MOLT"];
						} else {
							add.bConst = true;
							add.vValoreCostante = float.Parse(dr["DEFAULT_VALUE"].ToString());
							add.dCoeff = (double)dr["COEFF_MOLT"];
						}
						alg.addendi.Add(add);
					}
					break;

				// Instantaneous ('I') and operative ('O') states share prot.Stati. A byte used by
				// both kinds ends up as one group, and each bit records its own kind in Tipo.
				case 'I':
				case 'O':
					dtAlgoritmo = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);

					foreach (DataRow dr in dtAlgoritmo.Rows) {
						AlgoritmoMisuraBooleana alg = null;
						bool bTrovato = false;

						for (int i = 0; (!bTrovato && (i < prot.Stati.Count)); i++) {
							// States are grouped by frame byte (INIZIO). Each row adds one bit of
							// that byte, identified by POSBIT.
							bTrovato = (((AlgoritmoMisuraBooleana)prot.Stati[i]).iPos == (int)dr["INIZIO"]);
							if (bTrovato) {
								alg = (AlgoritmoMisuraBooleana)prot.Stati[i];
							}
						}
						if (!bTrovato) {
							alg = new AlgoritmoMisuraBooleana();
							alg.iPos = (int)dr["INIZIO"];
							prot.Stati.Add(alg);
						}
						MisuraStato m = new MisuraStato();
						m.iPos = int.Parse(dr["POSBIT"].ToString());
						m.id = (Guid)dr["IDVAR"];
						m.sNome = dr["NOME"].ToString();
						m.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
						m.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
						// AsAlarm is set only when the column holds a non-empty value, so it is
						// converted to a single character.
						if ((dr["AS_ALARM"] != System.DBNull.Value) && (!string.IsNullOrEmpty(dr["AS_ALARM"].ToString()))) {
							m.AsAlarm = Convert.ToChar(dr["AS_ALARM"]);
						}
						m.Tipo = sTipoVar;
						alg.Misure.Add(m);
					}
					break;

				// Alarms use the same byte-and-bit grouping but a separate list, and they keep
				// neither AsAlarm nor a kind.
				case 'A':
					dtAlgoritmo = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);

					foreach (DataRow dr in dtAlgoritmo.Rows) {
						AlgoritmoMisuraBooleana alg = null;
						bool bTrovato = false;

						for (int i = 0; (!bTrovato && (i < prot.Allarmi.Count)); i++) {
							bTrovato = (((AlgoritmoMisuraBooleana)prot.Allarmi[i]).iPos == (int)dr["INIZIO"]);
							if (bTrovato) {
								alg = (AlgoritmoMisuraBooleana)prot.Allarmi[i];
							}
						}
						if (!bTrovato) {
							alg = new AlgoritmoMisuraBooleana();
							alg.iPos = (int)dr["INIZIO"];
							prot.Allarmi.Add(alg);
						}
						MisuraBooleana m = new MisuraBooleana();
						m.iPos = int.Parse(dr["POSBIT"].ToString());
						m.id = (Guid)dr["IDVAR"];
						m.sNome = dr["NOME"].ToString();
						m.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
						m.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
						alg.Misure.Add(m);
					}
					break;

				case 'P':
					// Rows of kind 'B' are loaded as bit states into prot.Stati before the
					// parameters, but they are tagged 'P' in Tipo.
					dtAlgoritmo = dtCom.DaiAlgoritmo(idDisp, idProt, 'B');

					foreach (DataRow dr in dtAlgoritmo.Rows) {
						AlgoritmoMisuraBooleana alg = null;
						bool bTrovato = false;

						for (int i = 0; (!bTrovato && (i < prot.Stati.Count)); i++) {
							bTrovato = (((AlgoritmoMisuraBooleana)prot.Stati[i]).iPos == (int)dr["INIZIO"]);
							if (bTrovato) {
								alg = (AlgoritmoMisuraBooleana)prot.Stati[i];
							}
						}
						if (!bTrovato) {
							alg = new AlgoritmoMisuraBooleana();
							alg.iPos = (int)dr["INIZIO"];
							prot.Stati.Add(alg);
						}

						MisuraStato m = new MisuraStato();
						m.iPos = int.Parse(dr["POSBIT"].ToString());
						m.id = (Guid)dr["IDVAR"];
						m.sNome = dr["NOME"].ToString();
						m.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
						m.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
						if ((dr["AS_ALARM"] != System.DBNull.Value) && (!string.IsNullOrEmpty(dr["AS_ALARM"].ToString()))) {
							m.AsAlarm = Convert.ToChar(dr["AS_ALARM"]);
						}
						m.Tipo = sTipoVar;
						alg.Misure.Add(m);
					}

					dtAlgoritmo = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);

					foreach (DataRow dr in dtAlgoritmo.Rows) {
						AlgoritmoParametro alg = null;
						bool bTrovato = false;

						for (int i = 0; (!bTrovato && (i < prot.Parametri.Count)); i++) {
							bTrovato = (((AlgoritmoParametro)prot.Parametri[i]).idParametro == (System.Guid)dr["IDVAR"]);
							if (bTrovato) {
								alg = (AlgoritmoParametro)prot.Parametri[i];
							}
						}
						if (!bTrovato) {
							alg = new AlgoritmoParametro();
							alg.idParametro = (Guid)dr["IDVAR"];
							alg.Nome = dr["NOME"].ToString();
							alg.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
							alg.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
							prot.Parametri.Add(alg);
						}
						// Parameter terms are always positional. Unlike measurements, there is no
						// constant-term branch here.
						Addendo add = new Addendo();
						add.iPos = (int)dr["INIZIO"];
						add.dCoeff = (double)dr["COEFF_MOLT"];
						alg.addendi.Add(add);
					}

					// Minimum limits are attached to the parameter named in PARAMETRO. A limit
					// whose parameter was not loaded above is skipped.
					limiti = dtCom.DaiLimiti(idDisp, idProt, true);
					if (!(limiti is null)) {
						foreach (DataRow drLimite in limiti.Rows) {
							AlgoritmoParametro alg = null;
							bool bTrovato = false;
							for (int i = 0; (!bTrovato && (i < prot.Parametri.Count)); i++) {
								bTrovato = (((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)drLimite["PARAMETRO"]);
								if (bTrovato) {
									alg = (AlgoritmoParametro)prot.Parametri[i];
								}
							}
							if (bTrovato) {
								d_min = new ParametroLimite();
								d_min.idVariabile = (Guid)drLimite["ID"];
								d_min.bIsMin = true;
								d_min.sTipo = drLimite["TIPO"].ToString();
								alg.limiteDi.Add(d_min);
							}
						}
					}

					// Maximum limits follow the same matching as the minimum limits and differ
					// only in bIsMin.
					limiti = dtCom.DaiLimiti(idDisp, idProt, false);
					if (!(limiti is null)) {
						foreach (DataRow drLimite in limiti.Rows) {
							AlgoritmoParametro alg = null;
							bool bTrovato = false;
							for (int i = 0; (!bTrovato && (i < prot.Parametri.Count)); i++) {
								bTrovato = (((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)drLimite["PARAMETRO"]);
								if (bTrovato) {
									alg = (AlgoritmoParametro)prot.Parametri[i];
								}
							}
							if (bTrovato) {
								d_min = new ParametroLimite();
								d_min.idVariabile = (Guid)drLimite["ID"];
								d_min.bIsMin = false;
								d_min.sTipo = drLimite["TIPO"].ToString();
								alg.limiteDi.Add(d_min);
							}
						}
					}

                    // Aggiungo gli OFFSET
					limiti = dtCom.DaiOffset(idDisp, idProt);
					// Offsets are matched to parameters the same way and go to OffsetDi.
					if (limiti != null) {
						foreach (DataRow drLimite in limiti.Rows) {
							AlgoritmoParametro alg = null;
							bool bTrovato = false;
							for (int i = 0; (!bTrovato && (i < prot.Parametri.Count)); i++) {
								bTrovato = (((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)drLimite["PARAMETRO"]);
								if (bTrovato) {
									alg = (AlgoritmoParametro)prot.Parametri[i];
								}
							}
							if (bTrovato) {
								offs = new ParametroOffset();
								offs.idVariabile = (Guid)drLimite["ID"];
								offs.sTipo = drLimite["TIPO"].ToString();
								alg.OffsetDi.Add(offs);
							}
						}
					}

					// Returning here ends the method just as the break would, because this is the
					// last case.
					DataTable formule = dtCom.DaiFormule(idDisp, idProt);
					if (formule == null) {
						return;
					}

					bool bFormIsMin = false;
					string sValFormula = string.Empty;
					// A row with both FORM_MIN and FORM_MAX gives two formulas under the same ID,
					// one for each direction.
					foreach (DataRow dr in formule.Rows) {
						if (dr["FORM_MIN"] != System.DBNull.Value) {
							bFormIsMin = true;
							// The flag has just been set, so the ternary always takes the column
							// that was tested.
							sValFormula = bFormIsMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString();
							this.GestioneFormula(idDisp, prot, dr, sValFormula, bFormIsMin);
						}
						if (dr["FORM_MAX"] != System.DBNull.Value) {
							bFormIsMin = false;
							sValFormula = bFormIsMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString();
							this.GestioneFormula(idDisp, prot, dr, sValFormula, bFormIsMin);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Splits sValFormula on single spaces into an ordered list of ElementoFormula. "ID(...)"
		/// tokens become variable arguments; every other token goes to SetInfo. Each referenced
		/// parameter gets a formula-flagged limit entry pointing at dr["ID"]. The formula is then
		/// stored under dr["ID"] in the min or max map and announced to OnAddFormula.
		/// </summary>
		private void GestioneFormula(System.Guid idDisp, Protocollo prot, DataRow dr, string sValFormula, bool bFormIsMin)
		{
			string parsedString;
			ParametroLimite d_min;
			AlgoritmoParametro alg = null;

			Formula formula = new Formula();
			formula.formula = new ArrayList();
			formula.argomenti = new ArrayList();
			int posFormula = 0;
			
			// Example: "ID(x) * 2" gives three elements: the argument x, then "*" and "2" through
			// SetInfo. Two spaces in a row, or a trailing space, produce an empty token that still
			// goes to SetInfo.
			while (posFormula >= 0) {
				int iProxSpazio = sValFormula.IndexOf(" ", posFormula);
				// A space at index 0 counts as no space, so the whole remaining string becomes one
				// token.
				if (iProxSpazio > 0) {
					parsedString = sValFormula.Substring(posFormula, iProxSpazio - posFormula);
				} else {
					parsedString = sValFormula.Substring(posFormula);
				}

				ElementoFormula ef = new ElementoFormula();
				
				if (parsedString.Contains("ID(")) {
					/// L'elemento in elaborazione è un riferimento ad una variabile dichiarata in formula
					parsedString = parsedString.Trim().Substring("ID(".Length, (parsedString.Length - ("ID(".Length + 1)));
					ef.op = string.Empty;

					// new Guid throws FormatException if that text is not a GUID. getIDVar gives
					// back the argument id and also writes ef.dVal through the ref parameter.
					System.Guid id = _dispositivi.getIDVar(new Guid(parsedString), ref ef.dVal);
					ef.idArg = id;

					bool bTrovato = false;
					for (int i = 0; (!bTrovato && (i < prot.Parametri.Count)); i++) {
						bTrovato = (((AlgoritmoParametro)prot.Parametri[i]).idParametro == ef.idArg);
						if (bTrovato) {
							alg = (AlgoritmoParametro)prot.Parametri[i];
						}
					}
					// The referenced parameter records that it feeds this limit formula. Listeners
					// get the argument id, the limit id and the direction.
					if(bTrovato) {
						d_min = new ParametroLimite();
						d_min.idVariabile = (System.Guid)dr["ID"];
						d_min.bIsMin = bFormIsMin;
						d_min.bIsFormula = true;
						d_min.sTipo = dr["TIPO"].ToString();
						alg.limiteDi.Add(d_min);
						if (OnAddRiferimentoFormula != null) {
							OnAddRiferimentoFormula(idDisp, ef.idArg, (System.Guid)dr["ID"], bFormIsMin);
						}
					}

					// The argument is listed even if no loaded parameter matched it.
					formula.argomenti.Add(id);
				} else {
					ef.SetInfo(parsedString.Trim());
					ef.idArg = Guid.Empty;
				}

				formula.formula.Add(ef);

				if (iProxSpazio > 0) {
					posFormula = iProxSpazio + 1;
				} else {
					posFormula = -1;
				}
			}

			// Formulas are keyed by the limit row ID, separately for min and max.
			if (bFormIsMin) {
				prot.FormuleLimite_Min.Add(dr["ID"], formula);
			} else {
				prot.FormuleLimite_Max.Add(dr["ID"], formula);
			}
			if (OnAddFormula != null) {
				OnAddFormula(idDisp, (System.Guid)dr["ID"], formula, bFormIsMin);
			}
		}

		/// <summary>
		/// Tokenizes a formula exactly as GestioneFormula does, but links no parameters and stores
		/// nothing in a Protocollo. The parsed formula only reaches OnAddFormula, with the
		/// instrument's device id.
		/// </summary>
		private void GestioneFormulaModBus(Strumenti.Strumento str, DataRow dr, string sValFormula, bool bFormIsMin)
		{
			string parsedString;

			Formula formula = new Formula();
			formula.formula = new ArrayList();
			formula.argomenti = new ArrayList();
			int posFormula = 0;

			while (posFormula >= 0) {
				int iProxSpazio = sValFormula.IndexOf(" ", posFormula);
				if (iProxSpazio > 0) {
					parsedString = sValFormula.Substring(posFormula, iProxSpazio - posFormula);
				} else {
					parsedString = sValFormula.Substring(posFormula);
				}

				ElementoFormula ef = new ElementoFormula();

				if (parsedString.Contains("ID(")) {
					/// L'elemento in elaborazione è un riferimento ad una variabile dichiarata in formula
					parsedString = parsedString.Trim().Substring("ID(".Length, (parsedString.Length - ("ID(".Length + 1)));
					ef.op = string.Empty;

					System.Guid id = _dispositivi.getIDVar(new Guid(parsedString), ref ef.dVal);
					ef.idArg = id;

					formula.argomenti.Add(id);
				} else {
					ef.SetInfo(parsedString.Trim());
					ef.idArg = Guid.Empty;
				}

				formula.formula.Add(ef);

				if (iProxSpazio > 0) {
					posFormula = iProxSpazio + 1;
				} else {
					posFormula = -1;
				}
			}

			if (OnAddFormula != null) {
				OnAddFormula(str.idDispositivo, (System.Guid)dr["ID"], formula, bFormIsMin);
			}
		}

		//-------------------------------------------------------------------------------------------------------------------
		private void CaricaAlgoritmi_SCRITTURA(System.Guid idElementoProtocollo, DBLibrary.Dati.dtComando dtCom, ElementoProtocollo elProt)
		{
			// Fills elProt.addendi with one term per algorithm row of the element. Each term pairs
			// a variable id with its COEFF_MOLT multiplier. The caller must create addendi first.
			DataTable dtAlgoritmo = new DataTable();
			dtAlgoritmo = dtCom.DaiAlgoritmo(idElementoProtocollo);
			foreach (DataRow dr in dtAlgoritmo.Rows) {
				Addendo add = new Addendo();
				add.IDVar = (System.Guid)dr["IDVAR"];
				add.dCoeff = (double)dr["COEFF_MOLT"];
				elProt.addendi.Add(add);
			}
		}
	}
}
