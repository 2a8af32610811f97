/*
 * Takes the readings an instrument poller raises, merges them into the per-instrument records kept
 * in _strumenti, and then updates the tree, the open monitoring panel and the _pnlTPC view.
 * Measurement, alarm and link-state readings are not applied here: they are stored in the shared
 * fields _dvMon, _lettMon and _IdStrMon, and the tree state is set to aggiornaMon before
 * GestioneAlbero runs. Input, output, parameter and setup readings are merged directly into the
 * Strumento's tables. Alarm codes are turned into localized text here and e-mailed, and the same
 * goes for monitoring start and stop notices. Callbacks from worker threads are passed to the UI
 * thread through BeginInvoke. The rest of the class drives the alarm relay, forwards commands and
 * fills the user tree.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BLLibrary;
using Infragistics.Win.UltraWinTree;
using AlnoTia.pnl;

namespace AlnoTia;

public partial class MDIMainForm : Form
{
	/// <summary>
	/// Receives one batch of readings of kind tipoLett for the instrument IDStr and sends it to the
	/// handling for that kind. A null view is ignored. ctrlMon is looked up once, among direct
	/// children only, so that each branch can refresh the monitoring panel if it is open.
	/// </summary>
	private void STR_OnMonitoraggio(Strumenti.TIPO_LETTURA tipoLett, DataView dtLett, Guid IDStr)
	{
		try
		{
			if (dtLett == null)
			{
				return;
			}
			Control[] ctrlMon = pnlWork.Controls.Find("WT_pnlMonitoraggio", searchAllChildren: false);
			Strumento strumento;
			switch (tipoLett)
			{
			case Strumenti.TIPO_LETTURA.MISURA:
			{
				// The tree is claimed first through LiberaAlberoStrumenti and, if that fails,
				// through SemaforoAlberoStrumenti. The reading is stored only when one of them
				// succeeds and the tree is in the rilascio state. If the state is anything else,
				// GestioneAlbero still runs, but the fields keep whatever they held before.
				bool bToExecute = LiberaAlberoStrumenti(bVal: false, bGestore: false, "MON_MIS");
				if (!bToExecute)
				{
					bToExecute = SemaforoAlberoStrumenti(bGestore: false, "MON_MIS");
				}
				if (bToExecute && _statoAlbero == StatoAlbero.rilascio)
				{
					_dvMon = dtLett;
					_lettMon = tipoLett;
					_IdStrMon = IDStr;
					_statoAlbero = StatoAlbero.aggiornaMon;
				}
				if (bToExecute)
				{
					GestioneAlbero(alberoOccupato: true, "MON_MIS");
				}
				break;
			}
			// Merges digital input states into strumento.Stati_in, keyed by the variable ID. Rows
			// with a null VALORE, and rows that belong to a different device, are skipped.
			case Strumenti.TIPO_LETTURA.STATO_INPUT:
				try
				{
					// A reading for an instrument that is not in _strumenti is dropped. The break
					// leaves the switch from inside the try block.
					if (!_strumenti.Contains(IDStr))
					{
						break;
					}
					strumento = (Strumento)_strumenti[IDStr];
					for (int k = 0; k < dtLett.Count; k++)
					{
						if (dtLett[k] == null)
						{
							continue;
						}
						DataRowView dataRowView = dtLett[k];
						// A row is only accepted when its IDDISPOSITIVO matches IDStr, so a view
						// that mixes rows from several devices contributes only this device's
						// rows.
						if (!(dataRowView["VALORE"] == DBNull.Value) && (Guid)dataRowView["IDDISPOSITIVO"] == IDStr)
						{
							Stato stato;
							if (!strumento.Stati_in.Contains(dataRowView["ID"]))
							{
								// The first time an ID is seen, the whole Stato is built from the
								// row. Visualizza is true only when VISUALIZZA is "S" and either
								// FROMSTRUM is "S" or both FROMSTRUM and TOSTRUM are "N". A
								// missing ORDINE_VIS defaults to 1, and missing icon numbers below
								// default to -1.
								stato = new Stato
								{
									idVar = (Guid)dataRowView["ID"],
									Nome = dataRowView["NOME"].ToString(),
									DescriUtente = dataRowView["DESCRIUTENTE"].ToString(),
									Visualizza = ((dataRowView["VISUALIZZA"].ToString().CompareTo("S") == 0 && (dataRowView["FROMSTRUM"].ToString().CompareTo("S") == 0 || (dataRowView["FROMSTRUM"].ToString().CompareTo("N") == 0 && dataRowView["TOSTRUM"].ToString().CompareTo("N") == 0))) ? true : false),
									Impostazione = ((dataRowView["IMPOSTAZIONI"].ToString().CompareTo("S") == 0) ? true : false),
									Salva = ((dataRowView["SALVA"].ToString().CompareTo("S") == 0) ? true : false),
									Valore = (double)dataRowView["VALORE"] == -1.0,
									nrOrder = ((dataRowView["ORDINE_VIS"] == DBNull.Value) ? ((short)1) : ((short)dataRowView["ORDINE_VIS"])),
									Principale = dataRowView["PRINCIPALE"].ToString().CompareTo("S") == 0
								};
								stato.nrIcona = ((dataRowView["ICONANR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONANR"]));
								stato.nrIconaTPC = ((dataRowView["ICONATPCNR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONATPCNR"]));
								stato.prIcona = ((dataRowView["ICONAPR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONAPR"]));
								strumento.Stati_in.Add(stato.idVar, stato);
							}
							else
							{
								// For a known ID only Valore is refreshed, and it is true exactly
								// when VALORE equals -1.0. For example, -1.0 gives true, while 0.0
								// or 1.0 gives false. The entry is written back because, if Stato
								// is a value type, the cast yields a copy.
								stato = (Stato)strumento.Stati_in[dataRowView["ID"]];
								stato.Valore = (double)dataRowView["VALORE"] == -1.0;
								strumento.Stati_in[dataRowView["ID"]] = stato;
							}
						}
					}
					// The open panel is refreshed only when it shows this very instrument, the
					// working area is active and the monitoring panel exists. Otherwise only the
					// stored state changes.
					if (_currStrument != string.Empty && !WorkingAreaInactive() && ctrlMon.Length != 0 && _currStrument == IDStr.ToString())
					{
						((pnlStrumento)(object)ctrlMon[0]).Stato_in = strumento.Stati_in;
					}
					// _pnlTPC receives the full input table tagged "I" whenever it exists and tree
					// synchronisation is on, whichever instrument is shown.
					if (_pnlTPC != null && _sincronizzaAlbero)
					{
						_pnlTPC.Stati(IDStr.ToString(), strumento.Stati_in, "I");
					}
				}
				catch (Exception ex)
				{
					STR_OnShowMessage("STR_OnMonitoraggio: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: false);
				}
				break;
			// Same merge as the input branch, but into Stati_out, and _pnlTPC is notified with the
			// tag "O".
			case Strumenti.TIPO_LETTURA.STATO_OUTPUT:
				try
				{
					if (!_strumenti.Contains(IDStr))
					{
						break;
					}
					strumento = (Strumento)_strumenti[IDStr];
					for (int j = 0; j < dtLett.Count; j++)
					{
						if (dtLett[j] == null)
						{
							continue;
						}
						DataRowView dataRowView = dtLett[j];
						if (!(dataRowView["VALORE"] == DBNull.Value) && (Guid)dataRowView["IDDISPOSITIVO"] == IDStr)
						{
							Stato stato;
							if (!strumento.Stati_out.Contains(dataRowView["ID"]))
							{
								stato = new Stato
								{
									idVar = (Guid)dataRowView["ID"],
									Nome = dataRowView["NOME"].ToString(),
									DescriUtente = dataRowView["DESCRIUTENTE"].ToString(),
									Visualizza = ((dataRowView["VISUALIZZA"].ToString().CompareTo("S") == 0 && (dataRowView["FROMSTRUM"].ToString().CompareTo("S") == 0 || (dataRowView["FROMSTRUM"].ToString().CompareTo("N") == 0 && dataRowView["TOSTRUM"].ToString().CompareTo("N") == 0))) ? true : false),
									Salva = ((dataRowView["SALVA"].ToString().CompareTo("S") == 0) ? true : false),
									Impostazione = ((dataRowView["IMPOSTAZIONI"].ToString().CompareTo("S") == 0) ? true : false),
									Valore = (double)dataRowView["VALORE"] == -1.0,
									nrOrder = ((dataRowView["ORDINE_VIS"] == DBNull.Value) ? ((short)1) : ((short)dataRowView["ORDINE_VIS"])),
									Principale = dataRowView["PRINCIPALE"].ToString().CompareTo("S") == 0
								};
								stato.nrIcona = ((dataRowView["ICONANR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONANR"]));
								stato.nrIconaTPC = ((dataRowView["ICONATPCNR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONATPCNR"]));
								stato.prIcona = ((dataRowView["ICONAPR"] == DBNull.Value) ? ((short)(-1)) : ((short)dataRowView["ICONAPR"]));
								strumento.Stati_out.Add(stato.idVar, stato);
							}
							else
							{
								stato = (Stato)strumento.Stati_out[dataRowView["ID"]];
								stato.Valore = (double)dataRowView["VALORE"] == -1.0;
								strumento.Stati_out[dataRowView["ID"]] = stato;
							}
						}
					}
					if (_currStrument != string.Empty && !WorkingAreaInactive() && ctrlMon.Length != 0 && _currStrument == IDStr.ToString())
					{
						((pnlStrumento)(object)ctrlMon[0]).Stato_out = strumento.Stati_out;
					}
					if (_pnlTPC != null && _sincronizzaAlbero)
					{
						_pnlTPC.Stati(IDStr.ToString(), strumento.Stati_out, "O");
					}
				}
				catch (Exception ex)
				{
					STR_OnShowMessage("STR_OnMonitoraggio: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: false);
				}
				break;
			// Merges parameter values into strumento.Parameters, which is keyed by the variable
			// ID. Unlike input and output states, Valore here keeps the numeric reading.
			case Strumenti.TIPO_LETTURA.PARAMETRI:
				try
				{
					if (!_strumenti.Contains(IDStr))
					{
						break;
					}
					strumento = (Strumento)_strumenti[IDStr];
					for (int m = 0; m < dtLett.Count; m++)
					{
						if (dtLett[m] == null)
						{
							continue;
						}
						DataRowView dataRowView = dtLett[m];
						if (!(dataRowView["VALORE"] == DBNull.Value) && (Guid)dataRowView["IDDISPOSITIVO"] == IDStr)
						{
							Parametro parametro;
							if (!strumento.Parametri.Contains(dataRowView["ID"]))
							{
								// TIPO_VAR "B" sets Tipo to "True/False Checkbox", and any other
								// value leaves it empty. Missing DISPLAYNR and DECIMALI default to
								// 0, and a missing IMPOSTAZIONI counts as false.
								parametro = new Parametro
								{
									idVar = (Guid)dataRowView["ID"],
									Nome = dataRowView["NOME"].ToString(),
									Visualizza = ((dataRowView["VISUALIZZA"].ToString().CompareTo("S") == 0) ? true : false),
									Salva = ((dataRowView["SALVA"].ToString().CompareTo("S") == 0) ? true : false),
									Impostazione = ((dataRowView["IMPOSTAZIONI"] != DBNull.Value && dataRowView["IMPOSTAZIONI"].ToString() == "S") ? true : false),
									Valore = ((dataRowView["VALORE"] == DBNull.Value) ? 0.0 : (double)dataRowView["VALORE"]),
									UdM = dataRowView["UDM"].ToString(),
									nrOrder = ((dataRowView["ORDINE_VIS"] == DBNull.Value) ? ((short)1) : ((short)dataRowView["ORDINE_VIS"])),
									Tipo = ((dataRowView["TIPO_VAR"].ToString() == "B") ? "True/False Checkbox" : string.Empty),
									nrDisplay = ((dataRowView["DISPLAYNR"] == DBNull.Value) ? ((short)0) : ((short)dataRowView["DISPLAYNR"])),
									Decimali = ((dataRowView["DECIMALI"] == DBNull.Value) ? ((short)0) : ((short)dataRowView["DECIMALI"]))
								};
								strumento.Parametri.Add(parametro.idVar, parametro);
							}
							else
							{
								parametro = (Parametro)strumento.Parametri[dataRowView["ID"]];
								parametro.Valore = ((dataRowView["VALORE"] == DBNull.Value) ? 0.0 : (double)dataRowView["VALORE"]);
								strumento.Parametri[dataRowView["ID"]] = parametro;
							}
						}
					}
					// Besides the parameters, the panel gets the cycle-lock flag, but only for
					// instruments whose setup marked the cycle as lockable. Those flags are set in
					// the Setup branch below.
					if (_currStrument != string.Empty && !WorkingAreaInactive() && ctrlMon.Length != 0 && _currStrument == IDStr.ToString())
					{
						((pnlStrumento)(object)ctrlMon[0]).Parametri = strumento.Parametri;
						if (strumento.CicloBloccabile)
						{
							((pnlStrumento)(object)ctrlMon[0]).BloccaCiclo = strumento.CicloBloccato;
						}
					}
				}
				catch (Exception ex)
				{
					STR_OnShowMessage("STR_OnMonitoraggio: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: false);
				}
				break;
			case Strumenti.TIPO_LETTURA.ALLARME:
			{
				// Alarm readings use the same claim-and-store sequence as measurements, under the
				// tag "MON_ALARMS".
				bool bToExecute = LiberaAlberoStrumenti(bVal: false, bGestore: false, "MON_ALARMS");
				if (!bToExecute)
				{
					bToExecute = SemaforoAlberoStrumenti(bGestore: false, "MON_ALARMS");
				}
				if (bToExecute && _statoAlbero == StatoAlbero.rilascio)
				{
					_dvMon = dtLett;
					_lettMon = tipoLett;
					_IdStrMon = IDStr;
					_statoAlbero = StatoAlbero.aggiornaMon;
				}
				if (bToExecute)
				{
					GestioneAlbero(alberoOccupato: true, "MON_ALARMS");
				}
				break;
			}
			// The node tree sent as monitoring ends bypasses the tree claim: it overwrites _dvMon and
			// _lettMon, sets aggiornaMon and calls GestioneAlbero unforced. _IdStrMon is left as it was.
			case Strumenti.TIPO_LETTURA.TERMINE:
				_dvMon = dtLett;
				_lettMon = tipoLett;
				_statoAlbero = StatoAlbero.aggiornaMon;
				GestioneAlbero(false, string.Empty);
				break;
			// Link and mode error states share one path. _IdStrMon is not updated here, so it
			// keeps the last instrument that was stored.
			case Strumenti.TIPO_LETTURA.STATO_NOLINK:
			case Strumenti.TIPO_LETTURA.ERR_PORTA_SERIALE:
			case Strumenti.TIPO_LETTURA.ERROR_MODE:
			case Strumenti.TIPO_LETTURA.ERROR_RANGEMODE:
			{
				bool bToExecute = LiberaAlberoStrumenti(bVal: false, bGestore: false, "MON_NOLINK");
				if (!bToExecute)
				{
					bToExecute = SemaforoAlberoStrumenti(bGestore: false, "MON_NOLINK");
				}
				if (bToExecute && _statoAlbero == StatoAlbero.rilascio)
				{
					_dvMon = dtLett;
					_lettMon = tipoLett;
					_statoAlbero = StatoAlbero.aggiornaMon;
				}
				if (bToExecute)
				{
					GestioneAlbero(alberoOccupato: true, "MON_NOLINK");
				}
				int _pPos = -1;
				// When the instrument that lost its link or entered an error mode is the one on
				// the open monitoring panel, that panel is closed.
				if (_currStrument != string.Empty && FindPanel("WT_pnlMonitoraggio", out _pPos) && _currStrument == IDStr.ToString())
				{
					ChiudiWorkPanel();
				}
				break;
			}
			// Merges the setup details into strumento.Dettagli, a DataTable searched by its ID
			// primary key. Rows.Find throws if the table has no primary key.
			case Strumenti.TIPO_LETTURA.TUTTO:
				try
				{
					if (IDStr == Guid.Empty || !_strumenti.Contains(IDStr))
					{
						break;
					}
					strumento = (Strumento)_strumenti[IDStr];
					bool _cicloFatto = true;
					// A null row sets _cicloFatto to false, so the loop condition fails at the
					// next check and every remaining row is ignored.
					for (int i = 0; _cicloFatto && i < dtLett.Count; i++)
					{
						if (dtLett[i] == null)
						{
							_cicloFatto = false;
							continue;
						}
						DataRowView dataRowView = dtLett[i];
						object[] keyValues = new object[1] { dataRowView["ID"] };
						DataRow dataRow = strumento.Dettagli.Rows.Find(keyValues);
						if (dataRow == null)
						{
							// Descriptive columns are copied only when a detail is seen for the
							// first time. Later batches update only VALORE and the value, limit,
							// offset, state, timer and invert columns below.
							dataRow = strumento.Dettagli.NewRow();
							dataRow["ID"] = dataRowView["ID"];
							dataRow["IDVAR"] = dataRowView["IDVAR"];
							dataRow["ID_MAX"] = dataRowView["ID_MAX"];
							dataRow["ID_MIN"] = dataRowView["ID_MIN"];
							dataRow["ID_OFFSET"] = dataRowView["ID_OFFSET"];
							dataRow["STEP"] = dataRowView["STEP"];
							dataRow["DECIMALI"] = dataRowView["DECIMALI"];
							dataRow["VISUALIZZA"] = dataRowView["VISUALIZZA"];
							dataRow["SALVA"] = dataRowView["SALVA"];
							dataRow["PRINCIPALE"] = dataRowView["PRINCIPALE"];
							dataRow["FROMSTRUM"] = dataRowView["FROMSTRUM"];
							dataRow["IMPOSTAZIONI"] = dataRowView["IMPOSTAZIONI"];
							dataRow["TOSTRUM"] = dataRowView["TOSTRUM"];
							dataRow["TIPO"] = dataRowView["TIPO"];
							dataRow["NOME"] = dataRowView["NOME"];
							dataRow["UDM"] = dataRowView["UDM"];
							dataRow["ORDINE_VIS"] = dataRowView["ORDINE_VIS"];
							dataRow["AUT_CICLI"] = dataRowView["AUT_CICLI"];
							dataRow["RITARDO_ALLARME"] = dataRowView["RITARDO_ALLARME"];
							dataRow["DESCRIUTENTE"] = dataRowView["DESCRIUTENTE"];
							dataRow["FORM_MAX"] = dataRowView["FORM_MAX"];
							dataRow["FORM_MIN"] = dataRowView["FORM_MIN"];
							// Any row with AUT_CICLI true marks the instrument's cycle as
							// lockable, and that flag is never cleared here.
							if (dataRowView["AUT_CICLI"] != DBNull.Value && (bool)dataRowView["AUT_CICLI"])
							{
								strumento.CicloBloccabile = true;
							}
							strumento.Dettagli.Rows.Add(dataRow);
						}
						dataRow["VALORE"] = dataRowView["VALORE"];
						if (dataRowView["AUT_CICLI"] != DBNull.Value && (bool)dataRowView["AUT_CICLI"])
						{
							// CicloBloccato follows the most recent AUT_CICLI row in the batch. A
							// VALORE of 0.0 means blocked, while 1.0 or DBNull means not blocked.
							strumento.CicloBloccato = dataRowView["VALORE"] != DBNull.Value && (double)dataRowView["VALORE"] == 0.0;
						}
						dataRow["VAL_MAX"] = dataRowView["VAL_MAX"];
						dataRow["VAL_MIN"] = dataRowView["VAL_MIN"];
						dataRow["VAL_OFFSET"] = dataRowView["VAL_OFFSET"];
						dataRow["STATO"] = dataRowView["STATO"];
						dataRow["TIMER"] = dataRowView["TIMER"];
						dataRow["INVERTI"] = dataRowView["INVERTI"];
					}
					_strumenti[IDStr] = strumento;
				}
				catch (Exception ex)
				{
					STR_OnShowMessage("STR_OnMonitoraggio: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: false);
				}
				break;
			}
		}
		catch (ThreadAbortException ex)
		{
			_ = ex.Message;
		}
		catch (Exception ex)
		{
			STR_OnShowMessage("STR_OnMonitoraggio: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: false);
		}
	}

	/// <summary>
	/// Registers a limit formula for one variable, into Formule_Min when bIsMin is true and into
	/// Formule_Max otherwise. An empty or unknown instrument id is ignored. A second formula for
	/// the same idVar makes the Hashtable Add throw, and that error is shown as a popup.
	/// </summary>
	private void STR_OnAddFormula(Guid IDStr, Guid idVar, Strumenti.Formula form, bool bIsMin)
	{
		try
		{
			if (IDStr != Guid.Empty)
			{
				if (_strumenti.Contains(IDStr))
				{
					Strumento strumento = (Strumento)_strumenti[IDStr];
					if (bIsMin)
					{
						strumento.Formule_Min.Add(idVar, form);
					}
					else
					{
						strumento.Formule_Max.Add(idVar, form);
					}
					_strumenti[IDStr] = strumento;
				}
			}
		}
		catch (Exception ex)
		{
			STR_OnShowMessage("STR_OnAddFormula: " + ex.Message + " " + ex.StackTrace + " " + ex.InnerException, bShow: true);
		}
	}

	private void STR_AggiornaTPC()
	{
		AggiornaTPC();
	}

	/// <summary>
	/// Maps a monitoring alarm code to localized text, with the quoted Italian strings as
	/// fallbacks. Code "1" always yields "No link". Any other code, including an alarm variable id,
	/// returns an empty string, and GetDescriAlarms takes that as the sign to look the code up as
	/// an alarm id.
	/// </summary>
	private string DecodificaAllarme(string al)
	{
		string result = string.Empty;
		switch (al)
		{
		case "1":
			result = "No link";
			break;
		case "4":
			result = resourceMan.getString("pnlStorico_4", "Err. porta seriale");
			break;
		case "A":
			result = resourceMan.getString("pnlStorico_A", "Allarme");
			break;
		case "ER":
			result = resourceMan.getString("pnlStorico_ER", "Err. Range Mode");
			break;
		case "EM":
			result = resourceMan.getString("pnlStorico_EM", "Err. Mode");
			break;
		case "21":
			result = resourceMan.getString("AllarmeMinima", "Allarme minima");
			break;
		case "22":
			result = resourceMan.getString("AllarmeMassima", "Allarme massima");
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns the localized text for IDDescri, or "Generic Alarm" when the resource is missing.
	/// </summary>
	private string STR_OnGetLocaleDescri(string IDDescri)
	{
		return resourceMan.getString(IDDescri, "Generic Alarm");
	}

	/// <summary>
	/// Builds the extra alarm-mail text from the instrument's chosen values. Lines are grouped as
	/// measurements, then parameters, then inputs, then outputs, whatever order the list uses.
	/// Entries with any other Tipo are ignored.
	/// </summary>
	private string GetExtraInfo(Strumento strum)
	{
		string sInfo = string.Empty;
		try
		{
			string sMisure = string.Empty;
			string sParametri = string.Empty;
			string sIngressi = string.Empty;
			string sUscite = string.Empty;
			foreach (ExtraInfoMail extraContentMailDetail in strum.LstExtraContentMailDetail)
			{
				switch (extraContentMailDetail.Tipo)
				{
				case "M":
				{
					// An ID that is missing from its table makes the cast or the member access
					// throw, which replaces the whole text with the fixed error message below.
					Misura misura = (Misura)strum.Misure[extraContentMailDetail.ID];
					sMisure = sMisure + misura.Nome + ": " + misura.Valore.ToString() + " " + misura.UdM + Environment.NewLine;
					break;
				}
				case "P":
				{
					Parametro parametro = (Parametro)strum.Parametri[extraContentMailDetail.ID];
					sParametri = sParametri + parametro.Nome + ": " + parametro.Valore.ToString() + " " + parametro.UdM + Environment.NewLine;
					break;
				}
				case "I":
				{
					Stato stato2 = (Stato)strum.Stati_in[extraContentMailDetail.ID];
					// Input and output lines print the boolean Valore, so they read True or False.
					sIngressi = sIngressi + stato2.Nome + ": " + stato2.Valore.ToString() + Environment.NewLine;
					break;
				}
				case "O":
				{
					Stato stato = (Stato)strum.Stati_out[extraContentMailDetail.ID];
					sUscite = sUscite + stato.Nome + ": " + stato.Valore.ToString() + Environment.NewLine;
					break;
				}
				}
			}
			sInfo = sMisure + sParametri + sIngressi + sUscite;
		}
		catch (Exception)
		{
			sInfo = "An error occured while I creating additional alarm's info!";
		}
		return sInfo;
	}

	/// <summary>
	/// Sends the monitoring start notice when bStrOnMonitoraggio is true, or the end notice when it
	/// is false, naming the node loaded from the database. When the mail succeeds, the sent status
	/// is recorded for the node through the second connection string. An unknown node sends
	/// nothing.
	/// </summary>
	private void Monitoraggio_mail(Guid idNodo, bool bStrOnMonitoraggio)
	{
		try
		{
			DataTable dataTable = new DBLibrary.Dati.dtNodo(_conn).CaricaNodo(idNodo);
			if (dataTable.Rows.Count <= 0)
			{
				return;
			}
			string sNomeNodo = dataTable.Rows[0]["NOME"].ToString();
			string sText = ((!bStrOnMonitoraggio) ? resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio") : resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio"));
			if (NODO_OnSendMail(sNomeNodo, sText))
			{
				new DBLibrary.Dati.dtDispositivo(_sConn).CambiaStatoInvioMail(idNodo, bStrOnMonitoraggio, bMail: true);
			}
		}
		catch (Exception ex)
		{
			STR_OnShowMessage("Monitoraggio_mail: " + ex.Message, bShow: false);
		}
	}

	/// <summary>
	/// Sends a notice with an empty sender path, so nothing identifies the instrument beyond
	/// sNomeNodo. An empty sText returns false without sending. The body is the text followed by
	/// the current long date and time. Only a failed send that has an error message shows a popup.
	/// </summary>
	private bool NODO_OnSendMail(string sNomeNodo, string sText)
	{
		if (sText != string.Empty)
		{
			string sErrMsg = string.Empty;
			string sBody = sText + Environment.NewLine + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
			bool bSent = _mail.SendMail(string.Empty, sNomeNodo, sText, sBody, DateTime.Now.ToString(), _nomeAzienda, ref sErrMsg);
			if (!bSent && sErrMsg.Length > 0)
			{
				STR_OnShowMessage(sErrMsg, bShow: true);
			}
			return bSent;
		}
		return false;
	}

	/// <summary>
	/// Builds and sends the alarm mail for instrument idDisp, which must be in _strumenti because
	/// the cast is not guarded. An empty alarm list sends the localized normal-state text and
	/// passes bWithAlarms as false.
	/// </summary>
	private bool STR_OnSendMail(Guid idDisp, ArrayList arrAlarms, ArrayList arrIDs, out string sDettAlarms)
	{
		string sDettFirstAlarms = string.Empty;
		string sDettAllAlarms = string.Empty;
		bool bWithAlarms = false;
		Strumento strumento = (Strumento)_strumenti[idDisp];
		if (arrAlarms.Count == 0)
		{
			sDettAllAlarms = (sDettFirstAlarms = resourceMan.getString("pnlStorico_10", "Stato normale"));
		}
		else
		{
			bWithAlarms = true;
			GetDescriAlarms(strumento, arrAlarms, arrIDs, out sDettFirstAlarms, out sDettAllAlarms);
		}
		// The caller receives the joined alarm descriptions before the extra info and the
		// timestamp are appended.
		sDettAlarms = sDettAllAlarms;
		// If none of the alarms could be described, the joined text is empty, so no mail is sent
		// and the method returns false.
		if (sDettAllAlarms != string.Empty)
		{
			// Extra values are appended only when the instrument has extra mail info configured
			// and its monitoring state is non-empty and none of "0", "1", "4", "EM", "ER" or "5".
			if (strumento.HasExtraMailInfo && strumento.StatoMonitoraggio != string.Empty && strumento.StatoMonitoraggio != "0" && strumento.StatoMonitoraggio != "1" && strumento.StatoMonitoraggio != "4" && strumento.StatoMonitoraggio != "EM" && strumento.StatoMonitoraggio != "ER" && strumento.StatoMonitoraggio != "5")
			{
				string arg = GetExtraInfo(strumento);
				sDettAllAlarms = sDettAllAlarms + Environment.NewLine + Environment.NewLine + arg;
			}
			sDettAllAlarms = sDettAllAlarms + Environment.NewLine + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
			string sErrMsg = string.Empty;
			// The first argument is the instrument's node, port and address joined with the
			// platform path separator. For example, node N1, port COM3 and address 2 give
			// N1\COM3\2 on Windows.
			bool bSent = _mail.SendMail(strumento.Nodo + Path.DirectorySeparatorChar + strumento.Porta + Path.DirectorySeparatorChar + strumento.Indirizzo, strumento.Descri, sDettFirstAlarms, sDettAllAlarms, bWithAlarms, DateTime.Now.ToString(), _nomeAzienda, ref sErrMsg);
			if (!bSent && sErrMsg.Length > 0)
			{
				STR_OnShowMessage(sErrMsg, bShow: true);
			}
			return bSent;
		}
		return false;
	}

	/// <summary>
	/// Returns the joined description of every alarm in Alarm, not just the first, because the
	/// second out value is what is kept. An unknown instrument returns an empty string.
	/// </summary>
	private string STR_OnGetLocaleDescriAlarm(Guid IDDisp, ArrayList Alarm)
	{
		string sDettFirstAlarms = string.Empty;
		if (_strumenti.Contains(IDDisp))
		{
			Strumento strum = (Strumento)_strumenti[IDDisp];
			GetDescriAlarms(strum, Alarm, null, out var _, out sDettFirstAlarms);
		}
		return sDettFirstAlarms;
	}

	/// <summary>
	/// Turns parallel lists of alarm codes and optional variable IDs into text. A code that
	/// DecodificaAllarme knows gets its label plus " - " and the name of the measurement whose
	/// idVar matches arrIDs[i]. For example, "22" with a matching measurement named T1 gives
	/// "Allarme massima - T1". Any other code is treated as an alarm id and replaced by that
	/// alarm's DescriUtente for IO instruments, or its Nome otherwise. When no match is found, the
	/// entry becomes empty.
	/// </summary>
	private bool GetDescriAlarms(Strumento strum, ArrayList arrAlarms, ArrayList arrIDs, out string sDettFirstAlarms, out string sDettAllAlarms)
	{
		sDettAllAlarms = (sDettFirstAlarms = string.Empty);
		try
		{
			string sID = string.Empty;
			for (int i = 0; i < arrAlarms.Count; i++)
			{
				sID = string.Empty;
				string sAlarm = arrAlarms[i].ToString();
				string sDescri = DecodificaAllarme(sAlarm);
				if (sDescri == string.Empty)
				{
					sID = sAlarm;
				}
				else if (arrIDs != null)
				{
					sID = arrIDs[i].ToString();
				}
				if (sID != string.Empty)
				{
					bool bFound = false;
					IDictionaryEnumerator enumerator;
					if (sDescri == string.Empty)
					{
						enumerator = strum.Allarmi.GetEnumerator();
						while (enumerator.MoveNext() && !bFound)
						{
							Allarme allarme = (Allarme)enumerator.Value;
							bFound = allarme.idVar.ToString() == sID;
							if (bFound)
							{
								sDescri += (strum.IsStrumentoIO ? allarme.DescriUtente : allarme.Nome);
							}
						}
					}
					else
					{
						enumerator = strum.Misure.GetEnumerator();
						while (enumerator.MoveNext() && !bFound)
						{
							Misura misura = (Misura)enumerator.Value;
							bFound = misura.idVar.ToString() == sID;
							if (bFound)
							{
								sDescri = sDescri + " - " + misura.Nome;
							}
						}
					}
					if (!bFound)
					{
						sDescri = string.Empty;
					}
				}
				// The first entry sets both outputs even if it is empty. Later entries are
				// appended after CRLF only when they are non-empty. The return value tells whether
				// the combined text is non-empty.
				if (i == 0)
				{
					sDettAllAlarms = (sDettFirstAlarms = sDescri);
				}
				else if (sDescri != string.Empty)
				{
					sDettAllAlarms = sDettAllAlarms + "\r\n" + sDescri;
				}
			}
		}
		catch (Exception ex)
		{
			STR_OnShowMessage("GetDescriAlarms: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, bShow: false);
		}
		return sDettAllAlarms != string.Empty;
	}

	/// <summary>
	/// May be called from a worker thread. BeginInvoke queues the same call on the UI thread and
	/// returns at once, without waiting for the panels to update.
	/// </summary>
	private void STR_OnAggiornaStatoCiclo(string sIDDisp, bool bInCorso)
	{
		if (InvokeRequired)
		{
			STR_OnAggiornaStatoCicloCbk method = STR_OnAggiornaStatoCiclo;
			BeginInvoke(method, sIDDisp, bInCorso);
			return;
		}
		if (_pnlTPC != null)
		{
			_pnlTPC.Ciclo(sIDDisp, bInCorso);
		}
		if (_bSinottico_abilitato && _pnlSinottico != null)
		{
			_pnlSinottico.Ciclo(sIDDisp, bInCorso);
		}
	}

	/// <summary>
	/// Restarts monitoring on the UI thread and logs the restart time. Exceptions are logged and
	/// not rethrown.
	/// </summary>
	private void STR_OnMonitoringRefreshRequired()
	{
		if (InvokeRequired)
		{
			STR_OnMonitoringRefreshRequiredCbk method = STR_OnMonitoringRefreshRequired;
			BeginInvoke(method);
			return;
		}
		try
		{
			_str.RiavviaMonitoraggio();
			STR_OnShowMessage("STR_OnMonitoringRefreshRequired: Restart on " + DateTime.Today.ToShortDateString() + " - " + DateTime.Now.ToLongTimeString(), bShow: false);
		}
		catch (Exception ex)
		{
			STR_OnShowMessage("STR_OnMonitoringRefreshRequired: " + ex.Message + " - " + ex.Source + " - " + ex.StackTrace + " " + ex.InnerException, bShow: false);
		}
	}

	/// <summary>
	/// Refreshes the cycle view only while the monitoring panel exists and is visible.
	/// </summary>
	private void STR_OnCicliAggiornati()
	{
		if (InvokeRequired)
		{
			STR_OnCicliAggiornatiCbk method = STR_OnCicliAggiornati;
			BeginInvoke(method);
			return;
		}
		if (_pnlMon != null && _pnlMon.Visible)
		{
			_pnlMon.AggiornaCiclo();
		}
	}

	/// <summary>
	/// Marks an instrument as disabled. Its alarms, measurements and child tree nodes are cleared,
	/// and its icon is refreshed, only when monitoring is running and the instrument was enabled up
	/// to now. An unknown id is ignored.
	/// </summary>
	private void STR_OnDisabilita(Guid IDStr)
	{
		if (_strumenti.Contains(IDStr))
		{
			Strumento strumento = (Strumento)_strumenti[IDStr];
			if (_bStrOnMonitoraggio && strumento.ISAbilitato)
			{
				strumento.Allarmi.Clear();
				strumento.treeNode.Nodes.Clear();
				strumento.Misure.Clear();
				RefreshIconeAlbero(strumento.treeNode, 5, bMisura: false, bAttivo: false, bAlarm: false, bInMonitoraggio: true);
			}
			strumento.ISAbilitato = false;
			_strumenti[IDStr] = strumento;
		}
	}

	/// <summary>
	/// Sends the instrument's stored setup details, the Dettagli table filled by the Setup branch
	/// above, to the instrument. The id must be present in _strumenti.
	/// </summary>
	public void ImpostaStrumento(Guid idStrumento)
	{
		Strumento strumento = (Strumento)_strumenti[idStrumento];
		_str.ImpostaStrumento(idStrumento, strumento.Dettagli);
	}

	public void InviaComandoSingoloStrumento(Guid idStrumento, string idComando, string tipoApp, Hashtable htVar)
	{
		_str.InviaComandoStrumento(idStrumento, idComando, tipoApp, htVar);
	}

	/// <summary>
	/// Switches the alarm relay on, and FermaReleAllarme below switches it off. Both do nothing
	/// when no relay device id is set.
	/// </summary>
	public void AvviaReleAllarme(bool bForced)
	{
		if (_str.IDTWMA_Allarme != Guid.Empty)
		{
			_str.InviaAllarmeTWMA(bAttiva: true, bThread: true, bForced);
		}
	}

	public void FermaReleAllarme(bool bForced)
	{
		if (_str.IDTWMA_Allarme != Guid.Empty)
		{
			_str.InviaAllarmeTWMA(bAttiva: false, bThread: true, bForced);
		}
	}

	/// <summary>
	/// Rebuilds the user tree. There is one root with key and text both set to the localized
	/// "Utenti" and a null DataKey. Under it, each user appears as "surname name", keyed by the ID
	/// string, with the Guid as DataKey and sorted ascending. An ID that is not in Guid format
	/// makes the Guid constructor throw.
	/// </summary>
	private void CaricaUtenti(UltraTree Albero)
	{
		DataTable elenco = new DBLibrary.Dati.dtUser(_conn).DaiElenco(_filtroNoSynoptic: true);
		Albero.Nodes.Clear();
		UltraTreeNode ultraTreeNode = Albero.Nodes.Add(resourceMan.getString("MDIMainFormRootUsers", "Utenti"), resourceMan.getString("MDIMainFormRootUsers", "Utenti"));
		ultraTreeNode.DataKey = null;
		ultraTreeNode.Override.NodeAppearance.Image = 0;
		ultraTreeNode.Nodes.Override.Sort = SortType.Ascending;
		ultraTreeNode.Nodes.Override.SelectionType = SelectType.None;
		ultraTreeNode.Nodes.Override.SelectedNodeAppearance.Image = 1;
		foreach (DataRow row in elenco.Rows)
		{
			string sNome = row["COGNOME"].ToString() + " " + row["NOME"];
			string key = row["ID"].ToString();
			Guid dataKey = new Guid(row["ID"].ToString());
			ultraTreeNode.Nodes.Add(key, sNome).DataKey = dataKey;
		}
		AlberoUtenti.AfterSelect += AlberoUtenti_AfterSelect;
	}

	/// <summary>
	/// Brings the user tree in line with the database without rebuilding it: it renames users that
	/// already exist, adds new ones under the root and removes nodes whose DataKey is no longer
	/// listed. It relies on the root created by CaricaUtenti being Nodes[0].
	/// </summary>
	private void AggiornaUtenti()
	{
		DataTable elenco = new DBLibrary.Dati.dtUser(_conn).DaiElenco(_filtroNoSynoptic: true);
		foreach (DataRow dataRow in elenco.Rows)
		{
			UltraTreeNode nodeByKey = AlberoUtenti.GetNodeByKey(dataRow["ID"].ToString());
			if (nodeByKey != null)
			{
				nodeByKey.Text = dataRow["COGNOME"].ToString() + " " + dataRow["NOME"];
				continue;
			}
			string sNome = dataRow["COGNOME"].ToString() + " " + dataRow["NOME"];
			string key = dataRow["ID"].ToString();
			Guid dataKey = new Guid(dataRow["ID"].ToString());
			nodeByKey = AlberoUtenti.Nodes[0].Nodes.Add(key, sNome);
			nodeByKey.DataKey = dataKey;
		}
		for (int n = AlberoUtenti.Nodes[0].Nodes.Count - 1; n >= 0; n--)
		{
			UltraTreeNode current = AlberoUtenti.Nodes[0].Nodes[n];
			// Rows.Find needs a primary key on the returned table and looks the user up by the
			// node's Guid DataKey.
			if (elenco.Rows.Find(new object[1] { current.DataKey }) == null)
			{
				current.Remove();
			}
		}
		int _pPos = -1;
		// If a user panel is open, the node of the user it shows is selected again, so the tree
		// stays in step with the panel after the refresh.
		if (FindPanel("WT_pnlUser", out _pPos))
		{
			UltraTreeNode nodeByKey2 = AlberoUtenti.GetNodeByKey(((pnlUser)pnlWork.Controls[_pPos]).IDUser);
			if (nodeByKey2 != null)
			{
				nodeByKey2.Selected = true;
			}
		}
	}
}
