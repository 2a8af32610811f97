/*
 * Builds the panels shown in pnlWork and keeps the instrument tree icons, alarm counters and
 * status lamp in line with the monitoring flags. CreaPanel maps a type string to a panel,
 * subscribes the form's handlers to that panel's events, and returns the panel's index in
 * pnlWork.Controls. The TPC, synoptic, SD-card TPC and monitoring panels are kept in fields and
 * built only once. ResettaIconeAlbero and RefreshIconeAlbero walk the AlberoStrumenti tree, whose
 * levels are root, node, port, slave and instrument. They share the per-level alarm hashtables and
 * _allarmiTotali with ResettaAllarme, AggiornaAllarmi and ResettaStato, and ResettaStato drives
 * the lamp picture and the alarm sound. The TPC and synoptic rebuild methods do nothing until
 * their panels exist.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Security;
using System.Resources;

using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinTree;
using C1.Win.C1Command;

using Hasp;

using AlnoTia.Utilities;
using AlnoTia.Dati;

using DLLStrumenti.Kernel;
using DLLStrumenti.Frames;
using AlnoTia.Licensing;
using AlnoTia.Utilities.Controls;

using WTM = wtMBLibrary.WTMModBus;

namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds or reuses the work panel named by sTipoPanel, docks it to fill pnlWork and
        /// subscribes the form's handlers to its events. It then finds the panel again by name and
        /// returns its index in pnlWork.Controls. An unrecognised type string adds nothing and
        /// returns -1. Find returns every direct child with that name, and the index is taken from
        /// the first of them, so the result depends on which same-named child comes earliest in the
        /// collection.
        /// </summary>
        private Int32 CreaPanel(string sTipoPanel)
        {
            Int32 iPanel = -1;
            Control[] cPanel = null;

            switch (sTipoPanel)
            {
                case ("TPC"):
                    // The TPC panel is built once and kept in _pnlTPC, and later calls only look
                    // it up by name. That lookup needs the panel to still be a child of pnlWork,
                    // because cPanel[0] is read without checking the array length.
                    if (_pnlTPC == null)
                    {
                        _pnlTPC = new pnl.pnlTPC();
                        // The same flag decides below whether OnCambiaVista gets the form's
                        // handler.
                        _pnlTPC.Sinottico = _bSinottico_abilitato;
                        _pnlTPC.Name = _PNLTPC;
                        _pnlTPC.Dock = DockStyle.Fill;
                        _pnlTPC.OnApriStrumento += new pnl.pnlTPC.ApriStrumentoEvent(pnlTPC_OnApriStrumento);
                        if (_bSinottico_abilitato)
                        {
                            _pnlTPC.OnCambiaVista += new pnl.pnlTPC.CambiaVistaEvent(pnlTPC_OnCambiaVista);
                        }
                        pnlWork.Controls.Add(_pnlTPC);
                    }
                    // Passing false to Find limits the search to pnlWork's direct children.
                    cPanel = pnlWork.Controls.Find(_PNLTPC, false);
                    iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                    break;
                case ("SINOTTICO"):
                    // This panel is cached like the TPC panel. It reuses the TPC panel's
                    // open-instrument and change-view handlers, so both views go to the same form
                    // code.
                    if (_pnlSinottico == null)
                    {
                        _pnlSinottico = new pnl.pnlSinottico();
                        _pnlSinottico.Name = _PNLSINOTTICO;
                        _pnlSinottico.Dock = DockStyle.Fill;
                        _pnlSinottico.OnApriStrumento += new pnl.pnlSinottico.ApriStrumentoEvent(pnlTPC_OnApriStrumento);
                        _pnlSinottico.OnCambiaVista += new pnl.pnlSinottico.CambiaVistaEvent(pnlTPC_OnCambiaVista);
                        pnlWork.Controls.Add(_pnlSinottico);
                    }
                    cPanel = pnlWork.Controls.Find(_PNLSINOTTICO, false);
                    iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                    break;
                case ("SDCARD_TPC"):
                    // This is the third cached panel. Its open-instrument event goes to
                    // pnlSD_OnApriStrumento, not to the TPC handler.
                    if (_pnlSDTPC == null)
                    {
                        _pnlSDTPC = new pnl.pnlSDCard_TPC();
                        _pnlSDTPC.Name = _PNLSDCARD_TPC;
                        _pnlSDTPC.Dock = DockStyle.Fill;
                        _pnlSDTPC.OnApriStrumento += new pnl.pnlSDCard_TPC.ApriStrumentoEvent(pnlSD_OnApriStrumento);
                        pnlWork.Controls.Add(_pnlSDTPC);
                    }
                    cPanel = pnlWork.Controls.Find(_PNLSDCARD_TPC, false);
                    iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                    break;
                case ("SDCARD_IMPORT"):
                    {
                        // From here on, every case except MONITORAGGIO builds a new instance on
                        // each call and adds it. No panel with the same name that may already be
                        // in pnlWork is removed first.
                        pnl.pnlSDCard_Import pnlSD_New = new pnl.pnlSDCard_Import();
                        pnlSD_New.Name = _PNLSDCARD_IMP;
                        pnlSD_New.Dock = DockStyle.Fill;
                        // List refreshes from SD-card panels go to AggiornaElenco_SDCard instead
                        // of AggiornaElenco. Closing goes to EventoChiudiCurrentWorkPanel.
                        pnlSD_New.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
                        pnlSD_New.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(pnlSD_New);
                        cPanel = pnlWork.Controls.Find(_PNLSDCARD_IMP, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("SDCARD_DATI"):
                    {
                        // This is the only SD-card panel that receives the form's connection _conn
                        // when it is built.
                        pnl.pnlSDCard_Strumento pnlSDDatiParent = new pnl.pnlSDCard_Strumento(_conn);
                        pnlSDDatiParent.Name = _PNLSDCARD_DATI;
                        pnlSDDatiParent.Dock = DockStyle.Fill;
                        pnlSDDatiParent.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
                        pnlSDDatiParent.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(pnlSDDatiParent);
                        cPanel = pnlWork.Controls.Find(_PNLSDCARD_DATI, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("UTENTE"):
                    {
                        pnl.pnlUser User_Pannel = new pnl.pnlUser();
                        User_Pannel.Name = _PNLUSER;
                        User_Pannel.Dock = DockStyle.Fill;
                        User_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        User_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco);
                        pnlWork.Controls.Add(User_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLUSER, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case (_NODO):
                    {
                        pnl.pnlNodo Nodo_Pannel = new pnl.pnlNodo();
                        Nodo_Pannel.Name = _PNLNODO;
                        Nodo_Pannel.Dock = DockStyle.Fill;
                        Nodo_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        Nodo_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco);
                        // Besides closing and list refresh, the node panel wires a TPC refresh and
                        // the ChiudiTutto event, which goes to ChiudoAlnotia.
                        Nodo_Pannel.AggiornaTPC += new pnl.pnlNodo.AggiornamentoTPCEvent(AggiornaTPC);
                        Nodo_Pannel.ChiudiTutto += new pnl.wt_panel.ChiudiTNet(ChiudoAlnotia);
                        pnlWork.Controls.Add(Nodo_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLNODO, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case (_STRUMENTO):
                // Both instrument cases share pnlInfoStrumento and the _PNLSTRUM name; the type
                // string only picks which handlers are attached.
                case ("STRUMENTO_SD"):
                    {
                        pnl.pnlInfoStrumento strumento_Pannel = new pnl.pnlInfoStrumento();
                        strumento_Pannel.Name = _PNLSTRUM;
                        strumento_Pannel.Dock = DockStyle.Fill;
                        strumento_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        // SD-card instruments send list and TPC refreshes to AggiornaElenco_SDCard
                        // and AggiornaSDTPC. They get none of the delete, TPC-string or alarm
                        // handlers.
                        if (sTipoPanel == "STRUMENTO_SD")
                        {
                            strumento_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco_SDCard);
                            strumento_Pannel.AggiornaTPC += new pnl.pnlInfoStrumento.AggiornamentoTPCEvent(AggiornaSDTPC);
                        }
                        else
                        {
                            // Users with the EliminaNodo permission get EliminazioneRichiesta
                            // wired to EliminaDaElenco; everyone else gets AggiornamentoRichiesto
                            // wired to AggiornaElenco. Either way, exactly one of the two list
                            // events has a form handler.
                            if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                            {
                                strumento_Pannel.EliminazioneRichiesta += new AlnoTia.pnl.wt_panel.EliminaDaElencoEvent(EliminaDaElenco);
                            }
                            else
                            {
                                strumento_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco);
                            }
                            // These three subscriptions apply to every non-SD instrument panel,
                            // whatever the permission.
                            strumento_Pannel.AggiornaTPC += new pnl.pnlInfoStrumento.AggiornamentoTPCEvent(AggiornaTPC);
                            strumento_Pannel.AggiornaStrTPC += new pnl.pnlInfoStrumento.AggiornamentoStrTPCEvent(AggiornaStrTPC);
                            strumento_Pannel.OnAggiornaAllarmi += new pnl.pnlInfoStrumento.AggiornamentoAllarmi(pnlInfoStrum_OnAggiornaAllarmi);
                        }
                        pnlWork.Controls.Add(strumento_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLSTRUM, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("MONITORAGGIO"):
                    // Both permissions are read on every call but only reach the panel when it is
                    // first built, so later calls do not pass new values to an existing _pnlMon.
                    bool bGrant_StrumComando = _user.IsAuthorized(clsActualUser.autorizzazioni.Comando);
                    bool bGrant_StrumConfigura = _user.IsAuthorized(clsActualUser.autorizzazioni.Configura);

                    // The monitoring panel is kept in _pnlMon across calls.
                    if (_pnlMon == null)
                    {
                        _pnlMon = new pnl.pnlStrumento(bGrant_StrumComando, bGrant_StrumConfigura, _conn);
                    }

                    // Unlike the other cached panels, naming, docking, event subscription and Add
                    // run on every call, even when _pnlMon already existed, and each += attaches
                    // the handler once more. Closing goes to ChiudiPnlMon rather than the shared
                    // close handler.
                    _pnlMon.Name = _PNLMON;
                    _pnlMon.Dock = DockStyle.Fill;
                    _pnlMon.Chiudi += new pnl.wt_panel.ChiudiEvent(ChiudiPnlMon);
                    _pnlMon.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaElenco);
                    _pnlMon.OnAggiornaStatoCiclo += new pnl.pnlStrumento.AggiornaStatoCiclo(pnlMon_OnAggiornaStatoCiclo);

                    pnlWork.Controls.Add(_pnlMon);

                    cPanel = pnlWork.Controls.Find(_PNLMON, false);
                    iPanel = pnlWork.Controls.IndexOf(cPanel[0]);

                    break;
                case ("STORICO"):
                    {
                        pnl.pnlStorico theHistorics_Pannel = new pnl.pnlStorico();
                        theHistorics_Pannel.Name = _PNLSTOR;
                        theHistorics_Pannel.Dock = DockStyle.Fill;
                        theHistorics_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theHistorics_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLSTOR, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("ALLARMI"):
                    {
                        pnl.pnlStoricoAllarmi theAlarms_Pannel = new pnl.pnlStoricoAllarmi();
                        theAlarms_Pannel.Name = _PNLALARMS;
                        theAlarms_Pannel.Dock = DockStyle.Fill;
                        theAlarms_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theAlarms_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLALARMS, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("CICLI"):
                    {
                        pnl.pnlGestioneCicli theCycles_Pannel = new pnl.pnlGestioneCicli();
                        theCycles_Pannel.Name = _PNLCICL;
                        theCycles_Pannel.Dock = DockStyle.Fill;
                        theCycles_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theCycles_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLCICL, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                // In the setup panel, AggiornamentoRichiesto goes to AggiornaLingua and the TPC
                // refresh goes to the SD handler AggiornaSDTPC.
                case ("SETUP"):
                    {
                        //Setup
                        pnl.pnlSetup theSetup_Pannel = new pnl.pnlSetup();
                        theSetup_Pannel.Name = _PNLSETUP;
                        theSetup_Pannel.Dock = DockStyle.Fill;
                        theSetup_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        theSetup_Pannel.ChiudiTutto += new pnl.wt_panel.ChiudiTNet(ChiudoAlnotia);
                        theSetup_Pannel.AggiornaTPC += new pnl.pnlSetup.AggiornamentoTPCEvent(AggiornaSDTPC);
                        theSetup_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaLingua);
                        theSetup_Pannel.OnShowMessage += new pnl.wt_panel.ShowMessageEvent(STR_OnShowMessage);
                        // EccitaApertura is called with TIPO_PNL.Setup before the panel is added,
                        // so it runs while the panel has no parent.
                        theSetup_Pannel.EccitaApertura(pnl.wt_panel.TIPO_PNL.Setup);

                        pnlWork.Controls.Add(theSetup_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLSETUP, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("SETUP_SDONLY"):
                    {
                        // The wiring matches SETUP but uses pnlSetupSDOnly. Both variants take the
                        // name _PNLSETUP, so the lookup below returns whichever setup panel comes
                        // first in pnlWork.
                        pnl.pnlSetupSDOnly theSetup_Pannel = new pnl.pnlSetupSDOnly();
                        theSetup_Pannel.Name = _PNLSETUP;
                        theSetup_Pannel.Dock = DockStyle.Fill;
                        theSetup_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        theSetup_Pannel.ChiudiTutto += new pnl.wt_panel.ChiudiTNet(ChiudoAlnotia);
                        theSetup_Pannel.AggiornaTPC += new pnl.pnlSetupSDOnly.AggiornamentoTPCEvent(AggiornaSDTPC);
                        theSetup_Pannel.AggiornamentoRichiesto += new pnl.wt_panel.AggiornamentoElencoEvent(AggiornaLingua);
                        theSetup_Pannel.OnShowMessage += new pnl.wt_panel.ShowMessageEvent(STR_OnShowMessage);
                        theSetup_Pannel.EccitaApertura(pnl.wt_panel.TIPO_PNL.Setup);

                        pnlWork.Controls.Add(theSetup_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLSETUP, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                // The NOLINK, ERRORMODE, ERRORRANGEMODE, DISABLED and HACCP panels below wire only
                // the shared close handler.
                case ("NOLINK"):
                    {
                        //NoLink
                        pnl.pnlNoLink theNoLink_Pannel = new pnl.pnlNoLink();
                        theNoLink_Pannel.Name = _PNLNOLINK;
                        theNoLink_Pannel.Dock = DockStyle.Fill;
                        theNoLink_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theNoLink_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLNOLINK, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("ERRORMODE"):
                    {
                        //ErrorMode
                        pnl.pnlErrorMode theErrorMode_Pannel = new pnl.pnlErrorMode();
                        theErrorMode_Pannel.Name = _PNLERRORMODE;
                        theErrorMode_Pannel.Dock = DockStyle.Fill;
                        theErrorMode_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theErrorMode_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLERRORMODE, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("ERRORRANGEMODE"):
                    {
                        //ErrorRangeMode
                        pnl.pnlErrorRangeMode theErrorRangeMode_Pannel = new pnl.pnlErrorRangeMode();
                        theErrorRangeMode_Pannel.Name = _PNLERRORRANGEMODE;
                        theErrorRangeMode_Pannel.Dock = DockStyle.Fill;
                        theErrorRangeMode_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theErrorRangeMode_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLERRORRANGEMODE, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
                case ("DISABLED"):
                    {
                        //Disabled
                        pnl.pnlDisabled theDisabled_Pannel = new pnl.pnlDisabled();
                        theDisabled_Pannel.Name = _PNLDISABLED;
                        theDisabled_Pannel.Dock = DockStyle.Fill;
                        theDisabled_Pannel.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(theDisabled_Pannel);
                        cPanel = pnlWork.Controls.Find(_PNLDISABLED, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;

                    }
                case ("HACCP"):
                    {
                        pnl.pnlHACCP pnlHACCP = new pnl.pnlHACCP();
                        pnlHACCP.Name = _PNLHACCP;
                        pnlHACCP.Dock = DockStyle.Fill;
                        pnlHACCP.Chiudi += new pnl.wt_panel.ChiudiEvent(EventoChiudiCurrentWorkPanel);
                        pnlWork.Controls.Add(pnlHACCP);
                        cPanel = pnlWork.Controls.Find(_PNLHACCP, false);
                        iPanel = pnlWork.Controls.IndexOf(cPanel[0]);
                        break;
                    }
            }

            // The value is -1 for an unknown type and otherwise the child index at the time of
            // return.
            return iPanel;
        }


        /// <summary>
        /// Resets tree icons, alarm counters and the lamp to match the monitoring flags, either for
        /// the local node or, when bLocal is false, for every other node. Node-level entries must
        /// carry a Guid DataKey, or the cast throws. Icons take their monitoring images when the
        /// matching flag is on (_bStrOnMonitoraggio for local, _bReadOnMonitoraggio for remote) and
        /// -1 when it is off. Both branches end with the total and the node and slave hashtables
        /// emptied.
        /// </summary>
        private void ResettaIconeAlbero(bool bLocal)
        {
            bool bTrovato = false;
            Int32 totLocal = 0;

            if (bLocal)
            {
                #region Gestione Locale

                // The search stops at the first node whose Guid equals _idNodo. If none matches,
                // no icons below the root change and totLocal stays 0.
                for (Int32 iCount = 0; !bTrovato && (iCount < AlberoStrumenti.Nodes[0].Nodes.Count); iCount++)
                {
                    if ((Guid)AlberoStrumenti.Nodes[0].Nodes[iCount].DataKey == _idNodo)
                    {
                        bTrovato = true;

                        // The local node shows icon 6 while local monitoring is on; -1 clears its
                        // icon.
                        AlberoStrumenti.Nodes[0].Nodes[iCount].Override.NodeAppearance.Image = _bStrOnMonitoraggio ? 6 : -1;
                        // totLocal is the local node's alarm count from before the reset.
                        // ResettaAllarme also sets that count to 0, or adds the key with 0 if it
                        // was missing.
                        totLocal = ResettaAllarme(_allarmiNodo, _idNodo.ToString());

                        for (Int32 iCount2 = 0; iCount2 < AlberoStrumenti.Nodes[0].Nodes[iCount].Nodes.Count; iCount2++)
                        {
                            UltraTreeNode ParentNode = (AlberoStrumenti.Nodes[0].Nodes[iCount].Nodes[iCount2]);

                            // Port nodes whose key ends in _MB get the Modbus icon; all others get
                            // icon 8.
                            if (ParentNode.Key.EndsWith("_MB"))
                            {
                                ParentNode.Override.NodeAppearance.Image = _bStrOnMonitoraggio ? ICONA_MODBUS : -1;
                            }
                            else
                            {
                                ParentNode.Override.NodeAppearance.Image = _bStrOnMonitoraggio ? 8 : -1; //RS_232 o RS_485
                            }

                            for (Int32 iCount3 = 0; iCount3 < ParentNode.Nodes.Count; iCount3++)
                            {
                                ParentNode.Nodes[iCount3].Override.NodeAppearance.Image = _bStrOnMonitoraggio ? 7 : -1;

                                // Slave-level counts live in _allarmiPorta, keyed by the slave
                                // node's Key. The returned count is not used here.
                                ResettaAllarme(_allarmiPorta, ParentNode.Nodes[iCount3].Key);

                                for (Int32 iCount4 = 0; iCount4 < ParentNode.Nodes[iCount3].Nodes.Count; iCount4++)
                                {
                                    // Each instrument node's DataKey must be a key of _strumenti,
                                    // because the lookup result is cast and used directly. With
                                    // monitoring on, disabled instruments get icon 5 and enabled
                                    // ones keep their current icon; with monitoring off, every
                                    // instrument icon is cleared.
                                    object oKey = ParentNode.Nodes[iCount3].Nodes[iCount4].DataKey;
                                    if (!((Strumento)_strumenti[oKey]).ISAbilitato && _bStrOnMonitoraggio)
                                    {
                                        ParentNode.Nodes[iCount3].Nodes[iCount4].Override.NodeAppearance.Image = 5;
                                    }
                                    else if (!_bStrOnMonitoraggio)
                                    {
                                        ParentNode.Nodes[iCount3].Nodes[iCount4].Override.NodeAppearance.Image = -1;
                                    }
                                }
                            }

                        }
                    }
                }

                // With remote reading off, the local flag alone decides the root. When it is on,
                // the root gets icon 8 and the lamp Abilitato; when it is off, the root gets no
                // icon and the lamp Disabilitato.
                if (!_bReadOnMonitoraggio)
                {
                    _allarmiTotali = 0;
                    AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = _bStrOnMonitoraggio ? 8 : -1;
                    ResettaStato(_bStrOnMonitoraggio ? COSTANTI.StatoMonitoraggio.Abilitato : COSTANTI.StatoMonitoraggio.Disabilitato);
                }
                else if (!_bStrOnMonitoraggio)
                {
                    // This branch runs when remote reading is still on but local monitoring has
                    // stopped: the local node's alarms are subtracted from the total, clamped at
                    // zero. A total of 5 with totLocal 3 leaves 2, so the root shows icon 2 and
                    // the lamp Allarme; with totLocal 7 the total becomes 0, the root shows 8 and
                    // the lamp Abilitato. When both flags are on, neither branch runs and the root
                    // icon and lamp stay as they were.
                    if (totLocal > _allarmiTotali)
                    {
                        _allarmiTotali = 0;
                    }
                    else
                    {
                        _allarmiTotali -= totLocal;
                    }

                    AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = _allarmiTotali > 0 ? 2 : 8;
                    ResettaStato(_allarmiTotali > 0 ?
                        COSTANTI.StatoMonitoraggio.Allarme : COSTANTI.StatoMonitoraggio.Abilitato);
                }

                #endregion
            }
            else
            {
                #region Gestione Remota

                // The remote reset touches every node except the local one and goes only down to
                // slave level, leaving instrument icons as they are. The node-level counter reset
                // inside the loop is keyed by _idNodo on every pass.
                for (Int32 iCount = 0; iCount < AlberoStrumenti.Nodes[0].Nodes.Count; iCount++)
                {
                    if ((Guid)AlberoStrumenti.Nodes[0].Nodes[iCount].DataKey != _idNodo)
                    {
                        // Remote node icons follow only _bReadOnMonitoraggio.
                        AlberoStrumenti.Nodes[0].Nodes[iCount].Override.NodeAppearance.Image = _bReadOnMonitoraggio ? 6 : -1;
                        ResettaAllarme(_allarmiNodo, _idNodo.ToString());

                        for (Int32 iCount2 = 0; iCount2 < AlberoStrumenti.Nodes[0].Nodes[iCount].Nodes.Count; iCount2++)
                        {
                            UltraTreeNode ParentNode = (AlberoStrumenti.Nodes[0].Nodes[iCount].Nodes[iCount2]);

                            if (ParentNode.Key.EndsWith("_MB"))
                            {
                                ParentNode.Override.NodeAppearance.Image = _bReadOnMonitoraggio ? ICONA_MODBUS : -1;
                            }
                            else
                            {
                                ParentNode.Override.NodeAppearance.Image = _bReadOnMonitoraggio ? 8 : -1; //RS_232 o RS_485
                            }

                            for (Int32 iCount3 = 0; iCount3 < ParentNode.Nodes.Count; iCount3++)
                            {
                                ParentNode.Nodes[iCount3].Override.NodeAppearance.Image = _bReadOnMonitoraggio ? 7 : -1;
                                ResettaAllarme(_allarmiPorta, ParentNode.Nodes[iCount3].Key);
                            }

                        }
                    }
                }

                // The root keeps icon 8 while either monitoring flag is on. The lamp is not
                // changed on this path.
                AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = (_bReadOnMonitoraggio || _bStrOnMonitoraggio) ? 8 : -1;

                #endregion
            }

            // These resets run after both branches. The adjusted total above therefore affects
            // only the root icon and lamp set in this call, and counting starts again from zero.
            // _allarmiTipoPorta is not cleared here.
            _allarmiTotali = 0;
            _allarmiNodo.Clear();
            _allarmiPorta.Clear();
        }

        /// <summary>
        /// Passes the instrument table to the TPC panel along with the local or remote monitoring
        /// flag chosen by bLocal. It does nothing until CreaPanel has built the TPC panel.
        /// </summary>
        private void ResettaTPC(bool bLocal)
        {
            if (_pnlTPC != null)
            {
                _pnlTPC.ResettaStati(_strumenti, bLocal ? _bStrOnMonitoraggio : _bReadOnMonitoraggio, bLocal);
            }
        }


        /// <summary>
        /// For each instrument in _strumenti flagged as IO, rebuilds its TPC entry by device id,
        /// and its synoptic entry too when the synoptic is enabled. Only _pnlTPC is checked for
        /// null, so this relies on _pnlSinottico existing whenever _bSinottico_abilitato is true.
        /// </summary>
        private void RicostruisciTPC_TWMIO()
        {
            if (_pnlTPC != null)
            {
                IDictionaryEnumerator AlnoTiaStrumentiEnum = _strumenti.GetEnumerator();

                while (AlnoTiaStrumentiEnum.MoveNext())
                {
                    Strumento oStr = (Strumento)AlnoTiaStrumentiEnum.Value;
                    if (oStr.IsStrumentoIO)
                    {
                        _pnlTPC.RicostruisciTPC(oStr.idDispositivo);

                        if (_bSinottico_abilitato)
                        {
                            _pnlSinottico.RicostruisciSinottico(oStr.idDispositivo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the last state passed to ResettaStato. It is null before the first call, so the
        /// first alarm after start-up still counts as entering the alarm state.
        /// </summary>
        private COSTANTI.StatoMonitoraggio? _statoLampada = null;

        /// <summary>
        /// Does the same walk as RicostruisciTPC_TWMIO but rebuilds only the synoptic, and checks
        /// _pnlSinottico itself for null.
        /// </summary>
        private void RicostruisciSinottico_TWMIO()
        {
            if (_pnlSinottico != null)
            {
                IDictionaryEnumerator AlnoTiaStrumentiEnum = _strumenti.GetEnumerator();

                while (AlnoTiaStrumentiEnum.MoveNext())
                {
                    Strumento oStr = (Strumento)AlnoTiaStrumentiEnum.Value;
                    if (oStr.IsStrumentoIO)
                    {
                        _pnlSinottico.RicostruisciSinottico(oStr.idDispositivo);
                    }
                }
            }
        }


        /// <summary>
        /// Shows the status lamp for st using images 0, 1 and 2 of imgLstStato for disabled,
        /// enabled and alarm, then records st in _statoLampada. The disabled and enabled states
        /// stop the sound. The alarm state never stops it, even when _EnableAudioAlarm is off.
        /// </summary>
        private void ResettaStato(COSTANTI.StatoMonitoraggio st)
        {
            switch (st)
            {
                case (COSTANTI.StatoMonitoraggio.Disabilitato):
                    pictStato.Image = imgLstStato.Images[0];
                    SettaAllarmeSonoro(false);
                    break;
                case (COSTANTI.StatoMonitoraggio.Abilitato):
                    pictStato.Image = imgLstStato.Images[1];
                    SettaAllarmeSonoro(false);
                    break;
                case (COSTANTI.StatoMonitoraggio.Allarme):
                    {
                        // The sound starts only on the way into the alarm state, checked against
                        // the last state set on the lamp, so repeated alarm refreshes do
                        // not restart it.
                        if (_EnableAudioAlarm && _statoLampada != COSTANTI.StatoMonitoraggio.Allarme)
                        {
                            SettaAllarmeSonoro(true);
                        }
                        pictStato.Image = imgLstStato.Images[2];
                        break;
                    }
            }
            _statoLampada = st;
        }

        /// <summary>
        /// Returns the count stored under id and sets it to 0. A missing id reads as null from the
        /// Hashtable indexer, so it is added with 0 and the call returns 0; after a normal return
        /// the key is present. For example, with A mapped to 3, the call returns 3 and leaves A at
        /// 0. Stored values must be boxed Int32 for the cast to succeed.
        /// </summary>
        private Int32 ResettaAllarme(Hashtable allarm, string id)
        {
            Int32 ret = 0;
            if (allarm[id] == null)
            {
                allarm.Add(id, 0);
            }
            else
            {
                ret = (Int32)allarm[id];
                allarm[id] = 0;
            }

            return ret;
        }

        /// <summary>
        /// Applies a new state icon iIconaState to an instrument node and keeps the alarm counts
        /// consistent by comparing it with the icon already shown. Counts always move together at
        /// slave (_allarmiPorta), port (_allarmiTipoPorta), node (_allarmiNodo) and system level.
        /// AggiornaAllarmi and AggiornaAllarmiSistema get true when an alarm is entered and false
        /// when one is left. Any exception, including one from a node with fewer than three
        /// ancestors, is caught and reported.
        /// </summary>
        private void RefreshIconeAlbero(UltraTreeNode nodeStrum, Int32 iIconaState, bool bMisura, bool bAttivo, bool bAlarm, bool bInMonitoraggio)
        {
            try
            {
                // The previous state is read back from the node's own appearance, so the tree
                // itself stores it. The value must be an Int32 for the cast.
                Int32 iDSPStatus = (Int32)nodeStrum.Override.NodeAppearance.Image;

                // For an inactive instrument, any icon other than 0, 5 or -1 counts as an alarm
                // and is removed from every level. The new icon is then set whatever it is.
                if (!bAttivo)
                {
                    if (iDSPStatus != 0 && iDSPStatus != 5 && iDSPStatus != -1)
                    {
                        UltraTreeNode nodeSlave = nodeStrum.Parent;
                        UltraTreeNode nodePorta = nodeSlave.Parent;
                        UltraTreeNode nodeNodo = nodePorta.Parent;

                        AggiornaAllarmi(_allarmiPorta, nodeSlave, false, bInMonitoraggio);
                        AggiornaAllarmi(_allarmiTipoPorta, nodePorta, false, bInMonitoraggio);
                        AggiornaAllarmi(_allarmiNodo, nodeNodo, false, bInMonitoraggio);

                        AggiornaAllarmiSistema(false);
                    }

                    nodeStrum.Override.NodeAppearance.Image = iIconaState;
                }
                else if (bMisura || (!bMisura && (iDSPStatus == -1 || (iDSPStatus == 1
                    || iDSPStatus == ICONA_ERRORRANGEMODE || iDSPStatus == ICONA_ERRORMODE))))
                {
                    // This path runs for measurements, and for non-measurement updates while the
                    // icon is -1, 1 or one of the two error-mode icons. An unchanged icon causes
                    // no work. bGrafica is cleared only by the branches for 3, 4 and 2, which
                    // keeps their current icon.
                    if (iDSPStatus != iIconaState)
                    {
                        bool bGrafica = true;

                        UltraTreeNode nodeSlave = nodeStrum.Parent;
                        UltraTreeNode nodePorta = nodeSlave.Parent;
                        UltraTreeNode nodeNodo = nodePorta.Parent;

                        // A current icon not listed among these cases changes no count and is
                        // simply replaced.
                        switch (iDSPStatus)
                        {
                            case (-1):
                            case (5):
                                // From -1 or 5, a move to 0 lights any blank ancestors without
                                // counting an alarm: slave and port get 7, node gets 6. A move to
                                // 5 changes only the icon, and any other state adds one alarm at
                                // every level.
                                switch (iIconaState)
                                {
                                    case (0):
                                    case (5):
                                        if (iIconaState == 0)
                                        {
                                            if ((Int32)nodeSlave.Override.NodeAppearance.Image == -1)
                                            {
                                                nodeSlave.Override.NodeAppearance.Image = 7;
                                            }

                                            if ((Int32)nodePorta.Override.NodeAppearance.Image == -1)
                                            {
                                                nodePorta.Override.NodeAppearance.Image = 7;
                                            }
                                            if ((Int32)nodeNodo.Override.NodeAppearance.Image == -1)
                                            {
                                                nodeNodo.Override.NodeAppearance.Image = 6;
                                            }
                                        }
                                        break;
                                    default:
                                        AggiornaAllarmi(_allarmiPorta, nodeSlave, true, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiTipoPorta, nodePorta, true, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiNodo, nodeNodo, true, bInMonitoraggio);
                                        AggiornaAllarmiSistema(true);
                                        break;
                                }
                                break;
                            case (0):
                                // From 0, any state other than -1 or 5 adds an alarm; a move to -1
                                // or 5 only changes the icon.
                                if (iIconaState != -1 && iIconaState != 5)
                                {
                                    AggiornaAllarmi(_allarmiPorta, nodeSlave, true, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiTipoPorta, nodePorta, true, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiNodo, nodeNodo, true, bInMonitoraggio);
                                    AggiornaAllarmiSistema(true);
                                }
                                break;
                            case (1):
                            case (11):
                            case (12):
                                // Leaving an error state for ok or disabled removes its alarm.
                                // Moving to another alarm state adds one more count without
                                // removing the old one.
                                switch (iIconaState)
                                {
                                    case (0):
                                    case (5):
                                        if (iIconaState == 0 || iIconaState == 5)
                                        {
                                            AggiornaAllarmi(_allarmiPorta, nodeSlave, false, bInMonitoraggio);
                                            AggiornaAllarmi(_allarmiTipoPorta, nodePorta, false, bInMonitoraggio);
                                            AggiornaAllarmi(_allarmiNodo, nodeNodo, false, bInMonitoraggio);
                                            AggiornaAllarmiSistema(false);
                                        }
                                        break;
                                    default:
                                        AggiornaAllarmi(_allarmiPorta, nodeSlave, true, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiTipoPorta, nodePorta, true, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiNodo, nodeNodo, true, bInMonitoraggio);
                                        AggiornaAllarmiSistema(true);
                                        break;
                                }
                                break;
                            case (3):
                            case (4):
                                // From 3 or 4, the alarm is removed on blanking, or when a 0
                                // arrives without the alarm flag. Otherwise the counts stay and
                                // only a move to 1 redraws. For example, 3 followed by 2 keeps
                                // icon 3, and 3 followed by 0 with bAlarm set also keeps 3.
                                if ((!bAlarm && iIconaState == 0) || iIconaState == -1)
                                {
                                    AggiornaAllarmi(_allarmiPorta, nodeSlave, false, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiTipoPorta, nodePorta, false, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiNodo, nodeNodo, false, bInMonitoraggio);
                                    AggiornaAllarmiSistema(false);
                                }
                                else
                                {
                                    bGrafica = (iIconaState == 1);
                                }
                                break;
                            case (2):
                                // From 2, the alarm is removed when ok arrives while the alarm
                                // flag is set, or on blanking. Otherwise the icon is replaced only
                                // by 1, 3, 4 or 5, and a change to 5 also removes the alarm.
                                if ((bAlarm && iIconaState == 0) || iIconaState == -1)
                                {
                                    AggiornaAllarmi(_allarmiPorta, nodeSlave, false, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiTipoPorta, nodePorta, false, bInMonitoraggio);
                                    AggiornaAllarmi(_allarmiNodo, nodeNodo, false, bInMonitoraggio);
                                    AggiornaAllarmiSistema(false);
                                }
                                else
                                {
                                    // For example, a 0 arriving without the alarm flag leaves icon
                                    // 2 and all counts untouched.
                                    bGrafica = (iIconaState == 1 || iIconaState == 3 || iIconaState == 4 || iIconaState == 5);

                                    if (iIconaState == 5)
                                    {
                                        AggiornaAllarmi(_allarmiPorta, nodeSlave, false, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiTipoPorta, nodePorta, false, bInMonitoraggio);
                                        AggiornaAllarmi(_allarmiNodo, nodeNodo, false, bInMonitoraggio);
                                        AggiornaAllarmiSistema(false);
                                    }
                                }
                                break;
                        }

                        // The icon changes only after the counts are adjusted, so the next call
                        // compares against the state just applied.
                        if (bGrafica)
                        {
                            nodeStrum.Override.NodeAppearance.Image = iIconaState;
                        }
                    }
                }
                else
                {
                    // Non-measurement updates while the icon shows a state other than -1, 1 or the
                    // error-mode icons only redraw, leaving every alarm count unchanged.
                    if (iDSPStatus != iIconaState)
                    {
                        nodeStrum.Override.NodeAppearance.Image = iIconaState;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported twice: a short message with true, and a detailed one with
                // source, stack trace and inner exception with false.
                STR_OnShowMessage("RefreshIconeAlbero: " + ex.Message, true);
                STR_OnShowMessage("RefreshIconeAlbero: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
            }
        }

    }
}
