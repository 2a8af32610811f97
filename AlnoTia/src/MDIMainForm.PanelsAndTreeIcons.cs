/*
 * Opens, reuses and wires the work panels shown in pnlWork, and keeps the instrument tree's icons,
 * alarm counters and status picture in step with monitoring. CreaPanel builds a panel from a type
 * string, hooks its events to the form's handlers and returns the panel's position in
 * pnlWork.Controls. RefreshIconeAlbero changes one instrument leaf's icon and, through
 * AggiornaAllarmi and AggiornaAllarmiSistema, moves the counters held in _allarmiPorta,
 * _allarmiTipoPorta, _allarmiNodo and _allarmiTotali. AggiornaAllarmiSistema then calls
 * ResettaStato to set pictStato and the sound. ResettaIconeAlbero later clears icons and counters
 * together when monitoring changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Management;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;

using AlnoTia.Utilities;
using AlnoTia.Dati;
using AlnoTia.pnl;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region header

		// Metodo per creare uno dei Panel di lavoro
		// Restituisce l'indice del panel nella lista dei controlli del form (pnlWork.Controls)
		private int CreaPanel(string sTipoPanel)
		{
			// -1 is returned when sTipoPanel matches no case, so a caller has to check it before
			// using it as an index.
			int iIndex = -1;
			Control[] cc;

			// TPC, SINOTTICO, SDCARD_TPC and MONITORAGGIO panels are kept in fields and built only
			// while the field is null. Every other type gets a new panel on each call. In every
			// case the index is found by Name with a non-recursive Find, taking the first match.
			// It therefore points at the right panel only while one control with that name is in
			// pnlWork.
			switch (sTipoPanel)
			{
				case "TPC":
					if (_pnlTPC == null)
					{
						_pnlTPC = new pnlTPC();
						// Sinottico is copied from _bSinottico_abilitato only at creation, so a
						// later change of that flag does not reach an existing TPC panel.
						_pnlTPC.Sinottico = _bSinottico_abilitato;
						_pnlTPC.Name = _PNLTPC;
						_pnlTPC.Dock = DockStyle.Fill;
						_pnlTPC.OnApriStrumento += new pnlTPC.ApriStrumentoEvent(pnlTPC_OnApriStrumento);
						// The view-switch event is wired only when the synoptic view is enabled;
						// with it off, OnCambiaVista on the TPC panel gets no handler here.
						if (_bSinottico_abilitato)
						{
							_pnlTPC.OnCambiaVista += new pnlTPC.CambiaVistaEvent(pnlTPC_OnCambiaVista);
						}
						pnlWork.Controls.Add(_pnlTPC);
					}
					// Dopo aver creato (a primo ingresso) o recuperato un pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLTPC, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SINOTTICO":
					if (_pnlSinottico == null)
					{
						_pnlSinottico = new pnlSinottico();
						_pnlSinottico.Name = _PNLSINOTTICO;
						_pnlSinottico.Dock = DockStyle.Fill;
						// The synoptic panel is wired to the same TPC handlers for opening an
						// instrument and switching view, so both views end in the same code.
						_pnlSinottico.OnApriStrumento += new pnlSinottico.ApriStrumentoEvent(pnlTPC_OnApriStrumento);
						_pnlSinottico.OnCambiaVista += new pnlSinottico.CambiaVistaEvent(pnlTPC_OnCambiaVista);
						pnlWork.Controls.Add(_pnlSinottico);
					}
					// Dopo aver creato (a primo ingresso) o recuperato un pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSINOTTICO, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SDCARD_TPC":
					if (_pnlSDTPC == null)
					{
						_pnlSDTPC = new pnlSDCard_TPC();
						_pnlSDTPC.Name = _PNLSDCARD_TPC;
						_pnlSDTPC.Dock = DockStyle.Fill;
						_pnlSDTPC.OnApriStrumento += new pnlSDCard_TPC.ApriStrumentoEvent(pnlSD_OnApriStrumento);
						pnlWork.Controls.Add(_pnlSDTPC);
					}
					// Dopo aver creato (a primo ingresso) o recuperato un pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSDCARD_TPC, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SDCARD_IMPORT":
					pnlSDCard_Import _pnlSDImp = new pnlSDCard_Import();
					_pnlSDImp.Name = _PNLSDCARD_IMP;
					_pnlSDImp.Dock = DockStyle.Fill;
					// The SD import and SD data panels report changes through
					// AggiornaElenco_SDCard, not through AggiornaElenco as the node, user and
					// instrument panels do.
					_pnlSDImp.AggiornamentoRichiesto += new pnlSDCard_Import.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
					_pnlSDImp.Chiudi += new pnlSDCard_Import.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlSDImp);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSDCARD_IMP, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SDCARD_DATI":
					// Only this panel and the monitoring panel receive _conn at construction.
					pnlSDCard_Strumento _pnlSDData = new pnlSDCard_Strumento(_conn);
					_pnlSDData.Name = _PNLSDCARD_DATI;
					_pnlSDData.Dock = DockStyle.Fill;
					_pnlSDData.AggiornamentoRichiesto += new pnlSDCard_Strumento.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
					_pnlSDData.Chiudi += new pnlSDCard_Strumento.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlSDData);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSDCARD_DATI, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "UTENTE":
					pnlUser _pnlUser = new pnlUser();
					_pnlUser.Name = _PNLUSER;
					_pnlUser.Dock = DockStyle.Fill;
					_pnlUser.Chiudi += new pnlUser.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					_pnlUser.AggiornamentoRichiesto += new pnlUser.AggiornamentoElencoEvent(AggiornaElenco);
					pnlWork.Controls.Add(_pnlUser);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLUSER, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case _NODO:
					pnlNodo _pnlNodo = new pnlNodo();
					_pnlNodo.Name = _PNLNODO;
					_pnlNodo.Dock = DockStyle.Fill;
					_pnlNodo.Chiudi += new pnlNodo.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					_pnlNodo.AggiornamentoRichiesto += new pnlNodo.AggiornamentoElencoEvent(AggiornaElenco);
					_pnlNodo.AggiornaTPC += new pnlNodo.AggiornamentoTPCEvent(AggiornaTPC);
					// Besides close, list refresh and TPC refresh, the node panel can raise
					// ChiudiTutto, which is routed to ChiudoAlnotia.
					_pnlNodo.ChiudiTutto += new pnlNodo.ChiudiTNet(ChiudoAlnotia);
					pnlWork.Controls.Add(_pnlNodo);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLNODO, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case _STRUMENTO:
				// STRUMENTO and STRUMENTO_SD build the same panel type under the same Name and
				// differ only in the handlers attached below.
				case "STRUMENTO_SD":
					pnlInfoStrumento _pnlInfoStrum = new pnlInfoStrumento();
					_pnlInfoStrum.Name = _PNLSTRUM;
					_pnlInfoStrum.Dock = DockStyle.Fill;
					_pnlInfoStrum.Chiudi += new pnlInfoStrumento.ChiudiEvent(EventoChiudiCurrentWorkPanel);

					// For SD data, the panel refreshes the SD list and the SD TPC view only. The
					// delete, mail-node, single-instrument TPC and alarm handlers are not
					// attached.
					if (sTipoPanel == "STRUMENTO_SD")
					{
						_pnlInfoStrum.AggiornamentoRichiesto += new pnlInfoStrumento.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
						_pnlInfoStrum.AggiornaTPC += new pnlInfoStrumento.AggiornamentoTPCEvent(AggiornaSDTPC);
					}
					else
					{
						// Users with EliminaNodo get the delete handler instead of the list
						// refresh and mail-node query. The TPC, single-TPC and alarm handlers are
						// attached either way.
						if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
						{
							_pnlInfoStrum.EliminazioneRichiesta  += new pnlInfoStrumento.EliminaDaElencoEvent(EliminaDaElenco);
						}
						else
						{
							_pnlInfoStrum.AggiornamentoRichiesto += new pnlInfoStrumento.AggiornamentoElencoEvent(AggiornaElenco);
							_pnlInfoStrum.OnRequestIsMailNode += new pnlInfoStrumento.RequestIsMailNode(IsNodoMail);
						}
						_pnlInfoStrum.AggiornaTPC += new pnlInfoStrumento.AggiornamentoTPCEvent(AggiornaTPC);
						_pnlInfoStrum.AggiornaStrTPC += new pnlInfoStrumento.AggiornamentoStrTPCEvent(AggiornaStrTPC);
						_pnlInfoStrum.OnAggiornaAllarmi += new pnlInfoStrumento.AggiornamentoAllarmi(pnlInfoStrum_OnAggiornaAllarmi);
					}
					pnlWork.Controls.Add(_pnlInfoStrum);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSTRUM, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;

				case "MONITORAGGIO":
					// Both permission flags are read on every call but used only by the
					// constructor, so an existing monitoring panel keeps the rights it was built
					// with.
					bool bAbilCmd = _user.IsAuthorized(clsActualUser.autorizzazioni.Comando);
					bool bAbilConf = _user.IsAuthorized(clsActualUser.autorizzazioni.Configura);
				   
					if (_pnlMon == null)
					{
						_pnlMon = new pnlStrumento(bAbilCmd, bAbilConf, _conn);
						// Closing this panel goes to ChiudiPnlMon, not to
						// EventoChiudiCurrentWorkPanel as with the other panels.
						_pnlMon.Chiudi += new pnlStrumento.ChiudiEvent(ChiudiPnlMon);
						_pnlMon.AggiornamentoRichiesto += new pnlStrumento.AggiornamentoElencoEvent(AggiornaElenco);
						_pnlMon.OnAggiornaStatoCiclo += new pnlStrumento.AggiornaStatoCiclo(pnlMon_OnAggiornaStatoCiclo);
						_pnlMon.OnShowMessage += new wt_panel.ShowMessageEvent(STR_OnShowMessage);
						_pnlMon.Name = _PNLMON;
					}
					_pnlMon.Dock = DockStyle.Fill;

					// Unlike the other cached panels, Add runs on every request, not only right
					// after creation.
					pnlWork.Controls.Add(_pnlMon);
					// Dopo aver creato o recuperato un pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLMON, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "STORICO":
					pnlStorico _pnlStorico = new pnlStorico();
					_pnlStorico.Name = _PNLSTOR;
					_pnlStorico.Dock = DockStyle.Fill;
					_pnlStorico.Chiudi += new pnlStorico.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlStorico);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSTOR, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "ALLARMI":
					pnlStoricoAllarmi _pnlAlarms = new pnlStoricoAllarmi();
					_pnlAlarms.Name = _PNLALARMS;
					_pnlAlarms.Dock = DockStyle.Fill;
					_pnlAlarms.Chiudi += new pnlStoricoAllarmi.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlAlarms);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLALARMS, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "CICLI":
					pnlGestioneCicli _pnlCicli = new pnlGestioneCicli();
					_pnlCicli.Name = _PNLCICL;
					_pnlCicli.Dock = DockStyle.Fill;
					_pnlCicli.Chiudi += new pnlGestioneCicli.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlCicli);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLCICL, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SETUP":
					pnlSetup _pnlSetup = new pnlSetup();
					_pnlSetup.Name = _PNLSETUP;
					_pnlSetup.Dock = DockStyle.Fill;
					_pnlSetup.Chiudi += new pnlSetup.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					_pnlSetup.ChiudiTutto += new pnlSetup.ChiudiTNet(ChiudoAlnotia);
					_pnlSetup.AggiornaTPC += new pnlSetup.AggiornamentoTPCEvent(AggiornaSDTPC);
					_pnlSetup.AggiornamentoRichiesto += new pnlSetup.AggiornamentoElencoEvent(AggiornaLingua);
					_pnlSetup.OnShowMessage += new wt_panel.ShowMessageEvent(STR_OnShowMessage);
					// EccitaApertura is called before Add, so the recalculation happens while the
					// panel is not yet inside pnlWork.
					_pnlSetup.EccitaApertura(wt_panel.TIPO_PNL.Setup);	// Forzo ricalcolo sia di panel che di tabs
					pnlWork.Controls.Add(_pnlSetup);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSETUP, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "SETUP_SDONLY":
					pnlSetupSDOnly _pnlSetupSDOnly = new pnlSetupSDOnly();
					// The SD-only setup panel uses the same Name as the full setup panel, so the
					// Find below returns whichever of the two sits first in pnlWork.
					_pnlSetupSDOnly.Name = _PNLSETUP;
					_pnlSetupSDOnly.Dock = DockStyle.Fill;
					_pnlSetupSDOnly.Chiudi += new pnlSetupSDOnly.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					_pnlSetupSDOnly.ChiudiTutto += new pnlSetupSDOnly.ChiudiTNet(ChiudoAlnotia);
					_pnlSetupSDOnly.AggiornaTPC += new pnlSetupSDOnly.AggiornamentoTPCEvent(AggiornaSDTPC);
					_pnlSetupSDOnly.AggiornamentoRichiesto += new pnlSetupSDOnly.AggiornamentoElencoEvent(AggiornaLingua);
					_pnlSetupSDOnly.OnShowMessage += new wt_panel.ShowMessageEvent(STR_OnShowMessage);
					_pnlSetupSDOnly.EccitaApertura(wt_panel.TIPO_PNL.Setup);	// Forzo ricalcolo sia di panel che di tabs
					pnlWork.Controls.Add(_pnlSetupSDOnly);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLSETUP, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;

				// The NOLINK, ERRORMODE, ERRORRANGEMODE, DISABLED and HACCP panels only wire the
				// close event and are rebuilt on every request.
				case "NOLINK":
					pnlNoLink _pnlNoLink = new pnlNoLink();
					_pnlNoLink.Name = _PNLNOLINK;
					_pnlNoLink.Dock = DockStyle.Fill;
					_pnlNoLink.Chiudi += new pnlNoLink.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlNoLink);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLNOLINK, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "ERRORMODE":
					pnlErrorMode _pnlErrorMode = new pnlErrorMode();
					_pnlErrorMode.Name = _PNLERRORMODE;
					_pnlErrorMode.Dock = DockStyle.Fill;
					_pnlErrorMode.Chiudi += new pnlErrorMode.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlErrorMode);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLERRORMODE, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "ERRORRANGEMODE":
					pnlErrorRangeMode _pnlErrorRangeMode = new pnlErrorRangeMode();
					_pnlErrorRangeMode.Name = _PNLERRORRANGEMODE;
					_pnlErrorRangeMode.Dock = DockStyle.Fill;
					_pnlErrorRangeMode.Chiudi += new pnlErrorRangeMode.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlErrorRangeMode);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLERRORRANGEMODE, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "DISABLED":
					pnlDisabled _pnlDisabled = new pnlDisabled();
					_pnlDisabled.Name = _PNLDISABLED;
					_pnlDisabled.Dock = DockStyle.Fill;
					_pnlDisabled.Chiudi += new pnlDisabled.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlDisabled);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLDISABLED, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
				case "HACCP":
					pnlHACCP _pnlHACCP = new pnlHACCP();
					_pnlHACCP.Name = _PNLHACCP;
					_pnlHACCP.Dock = DockStyle.Fill;
					_pnlHACCP.Chiudi += new pnlHACCP.ChiudiEvent(EventoChiudiCurrentWorkPanel);
					pnlWork.Controls.Add(_pnlHACCP);
					// Dopo aver creato un nuovo pannello per riferimento diretto, lo ricarco come indice
					cc = pnlWork.Controls.Find(_PNLHACCP, false);
					iIndex = pnlWork.Controls.IndexOf(cc[0]);
					break;
			}
			return iIndex;
		}

		/// <summary>
		/// Resets tree icons and alarm counters after a monitoring change. With bLocal it works on
		/// the node whose DataKey equals _idNodo and picks icons from _bStrOnMonitoraggio. Without
		/// it, it works on every other node. Each child of the root must carry a Guid DataKey,
		/// because every one is cast during the search.
		/// </summary>
		private void ResettaIconeAlbero(bool bLocal)
		{
			if (bLocal)
			{
				bool bFound = false;
				int iValAllarmeNodo = 0;

				// Mi scandisco gli strumenti, per trovare il nodo START correntemente monitorato
				for (int i = 0; !bFound && i < AlberoStrumenti.Nodes[0].Nodes.Count; i++)
				{
					if ((Guid)AlberoStrumenti.Nodes[0].Nodes[i].DataKey == _idNodo)
					{
						bFound = true;
						AlberoStrumenti.Nodes[0].Nodes[i].Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? 6 : -1);

						// resetto il valore allarmi associato allo START e recupero quelli che chiuderà
						iValAllarmeNodo = ResettaAllarme(_allarmiNodo, _idNodo.ToString());

						for (int j = 0; j < AlberoStrumenti.Nodes[0].Nodes[i].Nodes.Count; j++)
						{
							UltraTreeNode nodeStrum = AlberoStrumenti.Nodes[0].Nodes[i].Nodes[j];
							// Keys ending in _MB or _MBTCP select the Modbus icons and any other
							// key gets icon 8. Each branch sets -1 when _bStrOnMonitoraggio is
							// false.
							if (nodeStrum.Key.EndsWith("_MB"))
							{
								// ICONA VUOTA CASSONETTO MODBUS
								nodeStrum.Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? ICONA_MODBUS : -1);
							}
							else if (nodeStrum.Key.EndsWith("_MBTCP"))
							{
								// ICONA VUOTA CASSONETTO MODBUS TCP/IP
								nodeStrum.Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? ICONA_MODBUS_TCPIP : -1);
							}
							else
							{
								// ICONA CASSONETTO
								nodeStrum.Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? 8 : -1);
							}
							for (int k = 0; k < nodeStrum.Nodes.Count; k++)
							{
								// ICONA BUSTA
								nodeStrum.Nodes[k].Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? 7 : -1);
								// Tolgo tutti gli allarmi associati alla tipologiacom di porte di strumento
								ResettaAllarme(_allarmiPorta, nodeStrum.Nodes[k].Key);

								// Each leaf's DataKey must be a key of _strumenti, because the
								// looked-up value is cast and read at once.
								for (int z = 0; z < nodeStrum.Nodes[k].Nodes.Count; z++)
								{
									object ob = nodeStrum.Nodes[k].Nodes[z].DataKey;
									// While monitoring is on, enabled instruments keep their
									// current icon and only disabled ones are forced to 5. With
									// monitoring off, every leaf gets -1.
									if (!((Strumento)_strumenti[ob]).ISAbilitato && _bStrOnMonitoraggio)
									{
										// ICONA STRUMENTO DISABILITATO
										nodeStrum.Nodes[k].Nodes[z].Override.NodeAppearance.Image = 5;
									}
									else if (!_bStrOnMonitoraggio)
									{
										// ICONA STRUMENTO
										nodeStrum.Nodes[k].Nodes[z].Override.NodeAppearance.Image = -1;
									}
								}
							}
						}
					}
				}
				// With no read-only monitoring, the total is dropped outright, and the root icon
				// and status follow _bStrOnMonitoraggio alone.
				if (!_bReadOnMonitoraggio)
				{
					_allarmiTotali = 0;
					AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = (_bStrOnMonitoraggio ? 8 : -1);
					ResettaStato(_bStrOnMonitoraggio ? COSTANTI.StatoMonitoraggio.Abilitato : COSTANTI.StatoMonitoraggio.Disabilitato);
				}
				else
				{
					// Se lo strumento è tenuto in monitoraggio, devo reinserire solo i suoi allarmi
					// Quindi devo togliere da quelli totali il valore che avevo per quel nodo, e alla fine sono rimasti solo gli altri
					if (!_bStrOnMonitoraggio)
					{
						// The node's old value is subtracted with a floor of zero. With total 5
						// and node value 2, the total becomes 3, so the root gets icon 2 and the
						// status Allarme. With node value 7, the total becomes 0, so the root gets
						// 8 and the status Abilitato.
						if (iValAllarmeNodo > _allarmiTotali)
						{
							_allarmiTotali = 0;
						}
						else
						{
							_allarmiTotali -= iValAllarmeNodo;
						}
						AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = (_allarmiTotali > 0 ? 2 : 8);
						ResettaStato(_allarmiTotali > 0 ? COSTANTI.StatoMonitoraggio.Allarme : COSTANTI.StatoMonitoraggio.Abilitato);
					}
				}
			}
			else
			{
				// This loop skips the node at _idNodo and resets the others. _bReadOnMonitoraggio
				// decides the icons of every level.
				for (int i = 0; i < AlberoStrumenti.Nodes[0].Nodes.Count; i++)
				{
					// Se il nodo non è quello in monitoraggio lo resetto, perchè in quel caso comando e editing erano disabilitati
					if ((Guid)AlberoStrumenti.Nodes[0].Nodes[i].DataKey != _idNodo)
					{
						AlberoStrumenti.Nodes[0].Nodes[i].Override.NodeAppearance.Image = (_bReadOnMonitoraggio ? 6 : -1);

						// resetto il valore allarmi associato allo START e recupero quelli che chiuderà
						ResettaAllarme(_allarmiNodo, _idNodo.ToString());

						for (int j = 0; j < AlberoStrumenti.Nodes[0].Nodes[i].Nodes.Count; j++)
						{
							UltraTreeNode nodeStrum = AlberoStrumenti.Nodes[0].Nodes[i].Nodes[j];
							if (nodeStrum.Key.EndsWith("_MB"))
							{
								nodeStrum.Override.NodeAppearance.Image = (_bReadOnMonitoraggio ? ICONA_MODBUS : -1);
							}
							else if (nodeStrum.Key.EndsWith("_MBTCP"))
							{
								nodeStrum.Override.NodeAppearance.Image = (_bReadOnMonitoraggio ? ICONA_MODBUS_TCPIP : -1);
							}
							else
							{
								nodeStrum.Override.NodeAppearance.Image = (_bReadOnMonitoraggio ? 8 : -1);
							}
							for (int k = 0; k < nodeStrum.Nodes.Count; k++)
							{
								// Mi metto sulla tipologia di porte e la setto
								nodeStrum.Nodes[k].Override.NodeAppearance.Image = (_bReadOnMonitoraggio ? 7 : -1);

								// Tolgo tutti gli allarmi associati alla tipologiacom di porte di strumento
								ResettaAllarme(_allarmiPorta, nodeStrum.Nodes[k].Key);
							}
						}
					}
				}
				// The root shows icon 8 if either monitoring flag is on and -1 otherwise. In this
				// branch the status picture and the sound are not touched.
				AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = (_bReadOnMonitoraggio || _bStrOnMonitoraggio ? 8 : -1);
			}
			// Both branches end by zeroing the total and emptying _allarmiNodo and _allarmiPorta,
			// so values worked out above only decide icons and status. _allarmiTipoPorta is left
			// as it is.
			_allarmiTotali = 0;
			_allarmiNodo.Clear();
			_allarmiPorta.Clear();
		}

		/// <summary>
		/// Passes the TPC panel _bStrOnMonitoraggio for a local reset and _bReadOnMonitoraggio
		/// otherwise. It does nothing until the TPC panel has been created.
		/// </summary>
		private void ResettaTPC(bool bLocal)
		{
			if (_pnlTPC != null)
			{
				_pnlTPC.ResettaStati(_strumenti, (bLocal ? _bStrOnMonitoraggio : _bReadOnMonitoraggio), bLocal);
			}
		}

		// Ricostruisco i TPC interi solo per gli strumenti che hanno il blocco TW_MIO_TERMINALE
		private void RicostruisciTPC_TWMIO()
		{
			// Nothing is rebuilt, the synoptic included, while the TPC panel does not exist. The
			// rebuilds follow the Hashtable's enumeration order, which is not fixed.
			if (_pnlTPC != null)
			{
				IDictionaryEnumerator Myenumerator = _strumenti.GetEnumerator();
				while (Myenumerator.MoveNext())
				{
					Strumento _strum = (Strumento)Myenumerator.Value;

					if (_strum.IsStrumentoIO)
					{
						_pnlTPC.RicostruisciTPC(_strum.idDispositivo);

						if (_bSinottico_abilitato && _pnlSinottico != null)
						{
							_pnlSinottico.RicostruisciSinottico(_strum.idDispositivo);
						}

					}
				}
			}
		}

		/// <summary>
		/// Rebuilds only the synoptic for each IO instrument, and needs only the synoptic panel to
		/// exist, not the TPC one.
		/// </summary>
		private void RicostruisciSinottico_TWMIO()
		{
			if (_pnlSinottico != null)
			{
				IDictionaryEnumerator Myenumerator = _strumenti.GetEnumerator();
				while (Myenumerator.MoveNext())
				{
					Strumento _strum = (Strumento)Myenumerator.Value;

					if (_strum.IsStrumentoIO)
					{
						_pnlSinottico.RicostruisciSinottico(_strum.idDispositivo);
					}
				}
			}
		}

		// True while pictStato shows the alarm image set by ResettaStato
		private bool _bStatoAllarmeMostrato = false;

		/// <summary>
		/// Maps a monitoring state to image 0, 1 or 2 of imgLstStato on pictStato. Disabilitato and
		/// Abilitato always switch the sound off, while Allarme can only switch it on, under the
		/// test below.
		/// </summary>
		private void ResettaStato(COSTANTI.StatoMonitoraggio st)
		{
			switch (st)
			{
				case COSTANTI.StatoMonitoraggio.Disabilitato:
					pictStato.Image = imgLstStato.Images[0];
					_bStatoAllarmeMostrato = false;
					SettaAllarmeSonoro(false);
					break;
				case COSTANTI.StatoMonitoraggio.Abilitato:
					pictStato.Image = imgLstStato.Images[1];
					_bStatoAllarmeMostrato = false;
					SettaAllarmeSonoro(false);
					break;
				case COSTANTI.StatoMonitoraggio.Allarme:
					// Dato che la settaggio è chiamato spesso, mi preoccupo di non metterlo se era già impostato
					// questo per mantenere il ritmo delle notifiche
					if (_EnableAudioAlarm && !_bStatoAllarmeMostrato)
					{
						SettaAllarmeSonoro(true);
					}
					// The image and flag are assigned after the test, so the test above sees what
					// was shown before this call.
					pictStato.Image = imgLstStato.Images[2];
					_bStatoAllarmeMostrato = true;
					break;
			}
		}

		// Resetto il valore allarmi associato allo START e recupero il valore che chiuderà
		private int ResettaAllarme(Hashtable allarm, string id)
		{
			int iValAllarme = 0;

			if (allarm[id] == null)
			{
				allarm.Add(id, 0);
			}
			else
			{
				iValAllarme = (int)allarm[id];
				allarm[id] = 0;
			}

			return iValAllarme;
		}

		/// <summary>
		/// Sets icon iIconaState on an instrument leaf and keeps the counters in step. The leaf's
		/// parent, grandparent and great-grandparent are the port, port-type and node levels, each
		/// with its own Hashtable. Every rise or fall is applied to all three through
		/// AggiornaAllarmi and then to the system total. The old icon is cast to int, so the leaf
		/// must already hold an integer image.
		/// </summary>
		private void RefreshIconeAlbero(UltraTreeNode nodeStrum, int iIconaState, bool bMisura, bool bAttivo, bool bAlarm, bool bInMonitoraggio)
		{
			try
			{
				// For an inactive instrument, the counters fall only when the old icon is not 0, 5
				// or -1, and the new icon is set in every case.
				if (!bAttivo)
				{
					{
						if (((int)nodeStrum.Override.NodeAppearance.Image != 0) &&
							((int)nodeStrum.Override.NodeAppearance.Image != 5) &&
							((int)nodeStrum.Override.NodeAppearance.Image != -1))
						{
							// Devo far partire il fatto che se un allarme è diventato disattivo risistemo gli allarmi
							UltraTreeNode portNode = nodeStrum.Parent;
							UltraTreeNode tipoPortNode = portNode.Parent;
							UltraTreeNode strumNode = tipoPortNode.Parent;

							AggiornaAllarmi(_allarmiPorta, portNode, false, bInMonitoraggio);
							AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, false, bInMonitoraggio);
							AggiornaAllarmi(_allarmiNodo, strumNode, false, bInMonitoraggio);
							AggiornaAllarmiSistema(false);
						}
						// Se la troppo non aveva allarmi la risetto a disconnessa indipendente da cosa mi arriva
						nodeStrum.Override.NodeAppearance.Image = iIconaState;
					}
				}
				else if (bMisura ||
					(!bMisura &&
					 ((int)nodeStrum.Override.NodeAppearance.Image == -1 ||
					  (int)nodeStrum.Override.NodeAppearance.Image == 1 ||
					  (int)nodeStrum.Override.NodeAppearance.Image == ICONA_ERRORRANGEMODE ||
					  (int)nodeStrum.Override.NodeAppearance.Image == ICONA_ERRORMODE))
					 )
				{
					// Solo se il vecchio icon è diverso da quello nuovo devo aggiornare
					if ((int)nodeStrum.Override.NodeAppearance.Image != iIconaState)
					{
						bool bSetIMG = true;

						// Devo far partire il fatto che se un allarme è diventato disattivo risistemo gli allarmi
						UltraTreeNode portNode = nodeStrum.Parent;
						UltraTreeNode tipoPortNode = portNode.Parent;
						UltraTreeNode strumNode = tipoPortNode.Parent;

						// The old icon picks the case, and the new icon decides whether the
						// counters rise, fall or stay. Old icons with no case here change no
						// counter and get the new icon.
						switch ((int)nodeStrum.Override.NodeAppearance.Image)
						{
							case -1:
							case 5:
								// From -1 or 5, a move to 0 or 5 changes no counter, while any
								// other new icon adds one alarm at every level.
								switch (iIconaState)
								{
									case 0:
									case 5:
										// Se l'icona nuova è una che vuole disabilitazione, non vado a cambiare l'icona attuale ma creo l'eccezione
										if (iIconaState == 0)
										{
											// Se passando a disabilitato riesco a togliermi l'indicazione di busta piena (-1)
											// devo mettere sulla porta l'icona busta piena disabilitata (7)
											if ((int)portNode.Override.NodeAppearance.Image == -1)
											{
												portNode.Override.NodeAppearance.Image = 7;
											}
											// Stessa cosa per il tipo porta
											if ((int)tipoPortNode.Override.NodeAppearance.Image == -1)
											{
												tipoPortNode.Override.NodeAppearance.Image = 7;
											}
											// Stessa cosa per lo strumento
											if ((int)strumNode.Override.NodeAppearance.Image == -1)
											{
												strumNode.Override.NodeAppearance.Image = 6;
											}
										}
										break;
									default:
										// Da disattivo a valida o ad allarme aumento gli allarmi solo se in monitoraggio
										AggiornaAllarmi(_allarmiPorta, portNode, true, bInMonitoraggio);
										AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, true, bInMonitoraggio);
										AggiornaAllarmi(_allarmiNodo, strumNode, true, bInMonitoraggio);
										AggiornaAllarmiSistema(true);
										break;
								}
								break;
							// From 0, any new icon other than -1 and 5 adds one alarm; moves to -1
							// or 5 change no counter.
							case 0:
								// Da disattivo a valida o ad allarme aumento gli allarmi solo se in monitoraggio
								if (iIconaState != -1 && iIconaState != 5)
								{
									AggiornaAllarmi(_allarmiPorta, portNode, true, bInMonitoraggio);
									AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, true, bInMonitoraggio);
									AggiornaAllarmi(_allarmiNodo, strumNode, true, bInMonitoraggio);
									AggiornaAllarmiSistema(true);
								}
								break;
							case 1:
							case 11:
							case 12:
								// From 1, 11 or 12, the inner test can only pass for 0, so a move
								// to 0 removes one alarm and a move to 5 changes no counter. Every
								// other new icon, -1 included, adds one.
								switch (iIconaState)
								{
									case 0:
									case 5:
										// Diminuisco sempre il contatore di allarmi, sia se vado su busta vuota semplice (allarmi senza errore resettati)
										// sia se vado su strumento disabilitato (scollegato)
										if (iIconaState == 0 || iIconaState == -1)
										{
											AggiornaAllarmi(_allarmiPorta, portNode, false, bInMonitoraggio);
											AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, false, bInMonitoraggio);
											AggiornaAllarmi(_allarmiNodo, strumNode, false, bInMonitoraggio);
											AggiornaAllarmiSistema(false);
										}
										break;
									default:
										AggiornaAllarmi(_allarmiPorta, portNode, true, bInMonitoraggio);
										AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, true, bInMonitoraggio);
										AggiornaAllarmi(_allarmiNodo, strumNode, true, bInMonitoraggio);
										AggiornaAllarmiSistema(true);
										break;
								}
								break;
							case 3:
							case 4:
								// 3 e 4 non devono generare un cambio di icon a meno che
								// o spariscano gli con il bAlarm == false
								// o se spariscono gli con bAlarm == true e io voglio l'icona di 1
								if ((!bAlarm && iIconaState == 0) || iIconaState == -1)
								{
									AggiornaAllarmi(_allarmiPorta, portNode, false, bInMonitoraggio);
									AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, false, bInMonitoraggio);
									AggiornaAllarmi(_allarmiNodo, strumNode, false, bInMonitoraggio);
									AggiornaAllarmiSistema(false);
								}
								else
								{
									bSetIMG = (iIconaState == 1);
								}
								break;
							case 2:
								// 2 non devono generare un cambio di icon a meno che
								// o spariscano gli con il !bAlarm == false
								// o se spariscono gli con bAlarm == true e io voglio l'icona di 1 o 3 o 4
								if ((bAlarm && iIconaState == 0) || iIconaState == -1)
								{
									AggiornaAllarmi(_allarmiPorta, portNode, false, bInMonitoraggio);
									AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, false, bInMonitoraggio);
									AggiornaAllarmi(_allarmiNodo, strumNode, false, bInMonitoraggio);
									AggiornaAllarmiSistema(false);
								}
								else
								{
									bSetIMG = (iIconaState == 1 || iIconaState == 3 || iIconaState == 4);
									if (iIconaState == 5)
									{
										AggiornaAllarmi(_allarmiPorta, portNode, false, bInMonitoraggio);
										AggiornaAllarmi(_allarmiTipoPorta, tipoPortNode, false, bInMonitoraggio);
										AggiornaAllarmi(_allarmiNodo, strumNode, false, bInMonitoraggio);
										AggiornaAllarmiSistema(false);
									}
								}
								break;
						}

						// bSetIMG stays true in every case except 2, 3 and 4, where it was
						// narrowed above.
						if (bSetIMG)
						{
							nodeStrum.Override.NodeAppearance.Image = iIconaState;
						}
					}
				}
				else if ((int)nodeStrum.Override.NodeAppearance.Image != iIconaState)
				{
					// Faccio l'aggiornamento solo se il vecchio icon è diverso da quello nuovo
					nodeStrum.Override.NodeAppearance.Image = iIconaState;
				}
			}
			catch (Exception ex)
			{
				// Errors are reported twice through STR_OnShowMessage: with true and the bare
				// message, then with false plus source, stack trace and inner exception. The icon
				// and counters keep whatever state was reached before the exception.
				STR_OnShowMessage("RefreshIconeAlbero: " + ex.Message, true);
				STR_OnShowMessage("RefreshIconeAlbero: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + ' ' + ex.InnerException, false);
			}
		}

		/// <summary>
		/// Moves _allarmiTotali by one, never below zero, and syncs the root icon and status. From
		/// 0, an increment gives 1 and sets root icon 2 and status Allarme. A later decrement gives
		/// 0 and sets icon 8 and Abilitato. A decrement at 0 stays 0 and applies icon 8 and
		/// Abilitato again.
		/// </summary>
		private void AggiornaAllarmiSistema(bool bAll)
		{
			if (bAll) _allarmiTotali++; else if (_allarmiTotali > 0) _allarmiTotali--;

			// On an increment, the root and status change only while the root is not yet 2, so
			// further alarms do not call ResettaStato again. A decrement that leaves the total
			// above zero changes nothing.
			if ((_allarmiTotali >= 1) && bAll && (int)AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image != 2)
			{
				// Devo impostare l'immagine ed il campanello
				AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = 2;
				ResettaStato(COSTANTI.StatoMonitoraggio.Allarme);
			}
			else if (_allarmiTotali == 0)
			{
				// Ripristino l'immagine precedente ed il campanello
				AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = 8;
				ResettaStato(COSTANTI.StatoMonitoraggio.Abilitato);
			}
		}
		#endregion
	}
}
