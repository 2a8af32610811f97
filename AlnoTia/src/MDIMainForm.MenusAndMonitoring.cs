/*
 * Part of the main form that decides which explorer-bar menu groups are visible, starts and stops
 * monitoring, refreshes the TPC and synoptic panels, shows the history panels and relays
 * instrument events to the UI. Menu visibility always comes from three inputs: the rights of
 * _user, whether the key in _Key is present, and the Tag and DataKey of the single node selected
 * in AlberoStrumenti. The monitoring methods share _bStrOnMonitoraggio, _bReadOnMonitoraggio,
 * _sincronizzaAlbero and _idNodo. Closing monitoring is split in two: ChiudoMonitoraggio hands the
 * work to wt_bckLoader, and FinalizzaChiusuraMonitoraggio resets the UI state. Handlers that may
 * be raised off the UI thread re-post themselves through BeginInvoke, so the caller does not wait.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DBLibrary.Dati;
using BLLibrary;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinStatusBar;
using AlnoTia.Dati;
using AlnoTia.Utilities;
using AlnoTia.SmartKey;
using AlnoTia.XML;
using AlnoTia.pnl;

namespace AlnoTia
{
    /// <summary>
    /// Descrizione di riepilogo per MDIMainForm. Parent della applicazione AlnoTia
    /// </summary>
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        #region _ROOT  _GESTIONE
        /// <summary>
        /// Decides whether the instrument and SD-card configuration groups are shown; any exception
        /// while reading the tree is logged and hides both groups.
        /// </summary>
        private void STRUM_ConvalidaMenu()
        {
            bool bEnabled = false;
            try
            {
                // There are two ways to enable. With Configura, the node must be an instrument
                // whose great-grandparent's DataKey, cast to Guid, is the local node _idNodo, with
                // the key present. Or it must be an SD-card instrument directly under an SD-card
                // node. With EliminaNodo, any instrument node qualifies while the key is present.
                // A selection of zero or several nodes never enables.
                if ((_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && ((AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO && (System.Guid)(AlberoStrumenti.SelectedNodes[0].Parent.Parent.Parent.DataKey) == _idNodo && _Key.Exist) || (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR && AlberoStrumenti.SelectedNodes[0].Parent.Tag.ToString() == _SDCARD)))
                        || (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO && _Key.Exist)
                    )
                {
                    bEnabled = true;
                }
                else
                {
                    bEnabled = false;
                }
            }
            catch (Exception e)
            {
                // bShow is false, so the error is only written to the log and not queued for the
                // operator.
                STR_OnShowMessage("Strum_ConvalidaMenu_ModificaStrumento: " + e.Message + " - " + e.Source.ToString() + " - " + e.StackTrace + " " + e.InnerException, false);
                bEnabled = false;
            }
            // Reading SelectedNodes[0] here is reached only when bEnabled is true, because &&
            // stops first. That means a single tagged node was verified. The enabled state is then
            // split by tag: instrument nodes get MNU_CONFIG_STR and SD-card instruments get
            // MNU_CONFIG_SD.
            wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Visible = bEnabled && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO ;
            wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Visible = bEnabled && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR ;

        }
        private void MONITORAGGIO_ConvalidaMenu()
        {
            // The monitoring group appears only on the root node. The Monitoraggio right is enough
            // on its own; EliminaNodo also needs the key.
            wt_mnuExplorer.Groups["MNU_MON"].Visible = AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT && (_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio) || (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) && _Key.Exist));
        }
        private void SETUP_ConvalidaMenu()
        {
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
            {
                // For administrators, the network-control group is shown on the root node, or on
                // an SD-card node that is the first top-level node of the tree.
                wt_mnuExplorer.Groups["MNU_CONTNET"].Visible = (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT || (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD && AlberoStrumenti.SelectedNodes[0] == AlberoStrumenti.Nodes[0]))) && _idNodo != Guid.Empty;
            }
            else
            {
                wt_mnuExplorer.Groups["MNU_CONTNET"].Visible = false;
            }
        }
        private void NODO_ConvalidaMenu()
        {
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
            {
                if (_Key.Exist)
                {
                    // A network node is configurable if it is the local node (its DataKey equals
                    // _idNodo), or for any node when the user holds EliminaNodo. In both cases the
                    // key must be present.
                    wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Visible = AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _NODO && ((System.Guid)(AlberoStrumenti.SelectedNodes[0].DataKey) == _idNodo || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)));
                }
                else
                    wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Visible = false;
            }
            else
                wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Visible = false;
        }
        private void SDCard_ConvalidaMenu()
        {
            bool bEnabled = false;
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio))
            {
                // The SD group needs the Comando or Monitoraggio right and a single selected
                // SD-card node.
                if (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD && _idNodo != Guid.Empty)
                {
                    bEnabled = true;
                }
                else
                    bEnabled = false;
            }
            else
                bEnabled = false;
            wt_mnuExplorer.Groups["MNU_SD"].Visible = bEnabled;
        }
        private void TPC_ConvalidaMenu()
        {
            // The TPC group needs the key, administrator rights and the root node as the only
            // selection.
            wt_mnuExplorer.Groups["MNU_TPC"].Visible = _Key.Exist && _user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT;
        }
        private void GestioneNodo_Modifica()
        {
            if (AlberoStrumenti.SelectedNodes[0].DataKey != null)
            {
                // Uses the same rule as NODO_ConvalidaMenu: only the local node can be opened,
                // unless the user holds EliminaNodo. The id is passed as its string form.
                if ((System.Guid)(AlberoStrumenti.SelectedNodes[0].DataKey) == _idNodo || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    AccediNodo((AlberoStrumenti.SelectedNodes[0].DataKey).ToString());
            }
        }
        private void GestioneStrumento_Modifica()
        {
            if (AlberoStrumenti.SelectedNodes[0].DataKey != null)
            {
                // In datalogger-only mode the DataKey is a numeric id converted to Int64;
                // otherwise it is passed as a string. The second argument is true only for SD-card
                // instruments.
                if (_bOnlyDatalogger)
                    AccediStrumento(Convert.ToInt64(AlberoStrumenti.SelectedNodes[0].DataKey), AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR);
                else
                    AccediStrumento((AlberoStrumenti.SelectedNodes[0].DataKey).ToString(), AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR);
            }
        }
        private void TPC_Configura()
        {
            // The dialog gets the shared connection and the configured language in upper case.
            AlnoTia.Dlg.dlgWiz_TPC_Config dlgConfig = new AlnoTia.Dlg.dlgWiz_TPC_Config(_conn, configFile.DaiLingua().ToUpper());
            if (dlgConfig.ShowDialog() == DialogResult.OK)
            {
                // Only after OK: the panel is rebuilt, then a "TPC_UP" command is queued in the
                // database for all instruments of the local node.
                AggiornaTPC();
                dtComandiAttesa.AddCommandAll(_conn.connectionString, _idNodo, "TPC_UP");
            }
            dlgConfig.Dispose();
        }
        /// <summary>
        /// Refreshes one instrument on the TPC panel, and on the synoptic when that is enabled.
        /// With bRicostruisci, its graphic is rebuilt first and its cached tree children and input
        /// states are dropped. Its state is then reset to Abilitato or Disabilitato from Abilitato.
        /// Nothing happens while _pnlTPC is null.
        /// </summary>
        private void AggiornaStrTPC(Guid IDstr, Boolean Abilitato, bool bRicostruisci)
        {
            if (_pnlTPC != null)
            {
                if (bRicostruisci)
                {
                    _pnlTPC.RicostruisciTPC(IDstr);
                    if (_bSinottico_abilitato)
                        _pnlSinottico.RicostruisciSinottico(IDstr);
                    if (_strumenti.Contains(IDstr))
                    {
                        Strumento str = (Strumento)(_strumenti[IDstr]);
                        str.treeNode.Nodes.Clear();
                        str.Stati_in.Clear();
                        // The entry is written back under the same key. If Strumento is a value
                        // type, the cleared copy would otherwise be lost.
                        _strumenti[IDstr] = str;
                    }
                }
                _pnlTPC.ResettaStato(IDstr, Abilitato ? COSTANTI.StatoStrumento.Abilitato : COSTANTI.StatoStrumento.Disabilitato);
                if (_bSinottico_abilitato)
                    _pnlSinottico.ResettaStato(IDstr, Abilitato ? COSTANTI.StatoStrumento.Abilitato : COSTANTI.StatoStrumento.Disabilitato);
            }
        }


        private void AggiornaTPC()
        {
            // The call is queued on the UI thread and this call returns at once, so callers cannot
            // rely on the panel being rebuilt when it returns.
            if (InvokeRequired)
            {
                AggiornaTPCCbk d = new AggiornaTPCCbk(AggiornaTPC);
                this.BeginInvoke(d);
            }
            else
            {

                if (_pnlTPC != null)
                {
                    // Order matters: the panel is rebuilt before its states are reset, and the
                    // synoptic is refreshed last.
                    _pnlTPC.RicostruisciTPC();
                    ResettaTPC(true);
                    if (_bSinottico_abilitato)
                        AggiornaSinottico();
                }
            }
        }
        private void AggiornaSDTPC()
        {
            if (_pnlSDTPC != null)
            {
                _pnlSDTPC.RicostruisciTPC();
            }
        }
        private void FinalizzaChiusuraMonitoraggio()
        {

            if (InvokeRequired)
            {
                FinalizzaChiusuraMonitoraggioCbk d = new FinalizzaChiusuraMonitoraggioCbk(FinalizzaChiusuraMonitoraggio);
                this.BeginInvoke(d);
            }
            else
            {

                try
                {
                    // Lab installations use the fast variant of the close.
                    if (_str.IsLab)
                        _str.FinalizzaChiusuraMonitoraggioVeloce();
                    else
                        _str.FinalizzaChiusuraMonitoraggio();

                    foreach (DictionaryEntry kvp in _strumenti)
                    {
                        // Only local instruments lose their cached tree children and alarms;
                        // remote ones are left as they are.
                        if (((Strumento)(kvp.Value)).Locale)
                        {
                            ((Strumento)(kvp.Value)).treeNode.Nodes.Clear();
                            ((Strumento)(kvp.Value)).Allarmi.Clear();
                        }
                    }
                    _allarmiNodo.Clear();
                    _allarmiPorta.Clear();
                    // The flag is cleared before the remote-command poll and the mail, so both see
                    // monitoring as off.
                    _bStrOnMonitoraggio = false;
                    GestioneDB_PollingRemoteCommand();
                    Monitoraggio_mail(_idNodo, _bStrOnMonitoraggio);
                    GestioneDB_PollingRemoteCommand();
                    ResettaIconeAlbero(true);
                    ResettaTPC(true);
                    ResettaSinottico(true);
                    ResettaStato(COSTANTI.StatoMonitoraggio.Disabilitato);
                    GestioneMenuMonitoraggio();
                    // Writes "N" to the node log, mirroring the "S" written when monitoring
                    // starts.
                    if (_idNodo != Guid.Empty)
                        DBLibrary.Dati.dtNodoLog.AggiornaLog(_conn, _idNodo, "N");
                    ResettaAttesaAlbero("ALL");
                    STR_OnShowState("", true);

                }
                catch (Exception e)
                {
                    // The steps after the one that threw are skipped; the operator is told and the
                    // error is logged.
                    STR_OnShowMessage("FinalizzaChiusuraMonitoraggio: " + e.Message, true);
                }
                // This sits outside the try, so the progress panel is hidden even when one of the
                // reset steps throws.
                STR_OnShowAdvancementPanel(false);
            }
        }

        /// <summary>
        /// On the UI thread this only changes the progress panel's title to the restart text; any
        /// exception is ignored.
        /// </summary>
        private void RiavviaMonitoraggio()
        {

            if (InvokeRequired)
            {
                RiavviaMonitoraggioCbk d = new RiavviaMonitoraggioCbk(RiavviaMonitoraggio);
                this.BeginInvoke(d);
            }
            else
            {

                try
                {
                    STR_OnShowTitleAdvancementPanel("AlnoTia", resourceMan.getString("RiavvioMonitoraggio", "Riavvio monitoraggio ..."), string.Empty);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Shows the progress panel and starts the close on wt_bckLoader, returning immediately.
        /// This method must not run while the worker is busy, since RunWorkerAsync then throws.
        /// </summary>
        private void ChiudoMonitoraggio()
        {
            STR_OnShowAdvancementPanel(true);
            STR_OnShowTitleAdvancementPanel("AlnoTia", resourceMan.getString("ChiudiMonitoraggio", "Chiusura monitoraggio in corso ..."), string.Empty);
            // The tree is synchronised after the close only if reading was being monitored.
            _sincronizzaAlbero = _bReadOnMonitoraggio;
            wt_bckLoader.RunWorkerAsync(TypeOfWork.CloseMonitoring);
        }
        private void GestioneMenuMonitoraggio()
        {
            String sMon;
            if (!_bStrOnMonitoraggio && !_bReadOnMonitoraggio)
                sMon = resourceMan.getString("DisbilitaMonitoraggio", "Disabilita Monitoraggio");
            else
                sMon = resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio");
            // The item offers "enable" when neither instruments nor reads are being monitored, and
            // "disable" in every other case.
            string sVal = (!_bStrOnMonitoraggio && !_bReadOnMonitoraggio) ? resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio") : resourceMan.getString("DisbilitaMonitoraggio", "Disabilita Monitoraggio");
            wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = sVal;
        }
        #endregion
        #region _MONITORAGGIO, ALLARMI E COMANDI
        /// <summary>
        /// Starts or stops local monitoring only when a local node is loaded and either
        /// _IntervalSecond is 0 or both monitoring flags agree. For example, with _IntervalSecond =
        /// 30, _bReadOnMonitoraggio true and _bStrOnMonitoraggio false, only the database is
        /// polled. The menu text is refreshed in every case.
        /// </summary>
        private void GestioneMonitoraggio()
        {
            if ((_idNodo != Guid.Empty) && _bLoadedNodo && (_IntervalSecond == 0 || _bReadOnMonitoraggio == _bStrOnMonitoraggio))
            {
                GestioneMonitoraggioLocale();
            }
            else
            {
                GestioneDB_Polling();
            }
            GestioneMenuMonitoraggio();
        }
        private void GestioneMonitoraggioLocale()
        {
            // When monitoring is running it is stopped: the watchdog is ended, plus the polling
            // watchdog when _IntervalSecond is 0. The database is polled once more, then the
            // background close is started.
            if (_bStrOnMonitoraggio)
            {
                TerminaWatchDog();
                if (_IntervalSecond == 0)
                    TerminaWatchDogPolling();
                GestioneDB_Polling();
                ChiudoMonitoraggio();
            }
            else
            {

                // Starting is refused, with a message to the operator, while the key is missing.
                if (!_Key.Exist)
                {
                    STR_OnShowMessage(resourceMan.getString(this.Name + ".NoKey", "Attenzione: è stata tolta la chiave ... introdurre la chiave oppure uscire da AlnoTia."), true);
                }
                else
                {
                    // A return value of 0 from Monitoraggio(true) means the start succeeded. Only
                    // then are the flags set, "S" logged, the mail sent and the watchdogs started.
                    if (_str.Monitoraggio(true) == 0)
                    {
                        _sincronizzaAlbero = true;
                        _bStrOnMonitoraggio = true;
                        ResettaStato(COSTANTI.StatoMonitoraggio.Abilitato);
                        if (_idNodo != Guid.Empty)
                            DBLibrary.Dati.dtNodoLog.AggiornaLog(_conn, _idNodo, "S");
                        Monitoraggio_mail(_idNodo, _bStrOnMonitoraggio);
                        AvviaWatchDog();
                        if (_IntervalSecond == 0)
                            AvviaWatchDogPolling();
                    }
                }
                // These refreshes run whether or not the start succeeded, so the UI reflects the
                // actual state.
                GestioneDB_Polling();
                ResettaIconeAlbero(true);
                ResettaTPC(true);
                ResettaSinottico(true);
                GestioneDB_PollingRemoteCommand();
            }
        }

        #endregion
        #region _ESTRAZIONE DATI
        private void GestioneNodo_Storico()
        {
            // AccessoPnl gives the panel's index in pnlWork, or -1, in which case nothing changes.
            // The connection and mode are set before InizializzaWizard, which may use them.
            int iPnl = AccessoPnl("STORICO");
            if (iPnl != -1)
            {
                ((pnlStorico)(pnlWork.Controls[iPnl])).Connessione = _conn;
                ((pnlStorico)(pnlWork.Controls[iPnl])).OnlyDatalogger = _bOnlyDatalogger;
                ((pnlStorico)(pnlWork.Controls[iPnl])).InizializzaWizard();
                // Only controls with a lower index than the panel are hidden.
                for (int i = 0; i < iPnl; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[iPnl].Visible = true;
            }
        }
        private void HACCP_Storico()
        {
            int iPnl = AccessoPnl("HACCP");
            if (iPnl != -1)
            {
                ((pnlHACCP)(pnlWork.Controls[iPnl])).Connessione = _conn;
                ((pnlHACCP)(pnlWork.Controls[iPnl])).IDDisp = Guid.Empty;
                ((pnlHACCP)(pnlWork.Controls[iPnl])).InizializzaWizard();
                for (int i = 0; i < iPnl; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[iPnl].Visible = true;
            }
        }
        private void Allarmi_Storico()
        {
            int iPnl = AccessoPnl("ALLARMI");
            if (iPnl != -1)
            {
                ((pnlStoricoAllarmi)(pnlWork.Controls[iPnl])).Connessione = _conn;
                ((pnlStoricoAllarmi)(pnlWork.Controls[iPnl])).OnlyDatalogger = _bOnlyDatalogger;
                ((pnlStoricoAllarmi)(pnlWork.Controls[iPnl])).InizializzaWizard();
                for (int i = 0; i < iPnl; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[iPnl].Visible = true;
            }
        }
        private void GestioneNodo_Cicli()
        {
            int iPnl = AccessoPnl("CICLI");
            if (iPnl != -1)
            {
                ((pnlGestioneCicli)(pnlWork.Controls[iPnl])).Connessione = _conn;
                ((pnlGestioneCicli)(pnlWork.Controls[iPnl])).Accedi();
                for (int i = 0; i < iPnl; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[iPnl].Visible = true;
            }
        }
        #endregion
        #region _EVENTI
        private void STR_OnShowState(string msg, bool bShow)
        {
            if (InvokeRequired)
            {
                STR_OnShowStateCbk d = new STR_OnShowStateCbk(STR_OnShowState);
                this.BeginInvoke(d, new object[] { msg, bShow });
            }
            else
            {
                // When bShow is false the call does nothing, and the status text keeps its value.
                if (bShow)
                {
                    wt_StatusMonitoraggio.Text = msg;
                }
            }
        }
        private void STR_OnEccitaReleAllarme()
        {
            if (InvokeRequired)
            {
                STR_OnEccitaReleAllarmeCbk d = new STR_OnEccitaReleAllarmeCbk(STR_OnEccitaReleAllarme);
                this.BeginInvoke(d);
            }
            else
            {
                AvviaReleAllarme(false);
            }
        }
        /// <summary>
        /// Forwards the progress of a command send to the monitoring panel; iPNL is passed through
        /// unchanged, and nothing happens while _pnlMon is null.
        /// </summary>
        private void STR_OnStatoInvioComando(DBLibrary.Dati.Costanti.STATO_INVIO stato, int iPNL)
        {
            if (InvokeRequired)
            {
                STR_OnStatoInvioComandoCbk d = new STR_OnStatoInvioComandoCbk(STR_OnStatoInvioComando);
                this.BeginInvoke(d, new object[] { stato, iPNL });
            }
            else
            {
                if (_pnlMon != null)
                {
                    _pnlMon.StatoAvanzamentoComando(stato, iPNL);
                }
            }
        }
        /// <summary>
        /// Forwards a table of updated variables to the monitoring panel, if one exists.
        /// </summary>
        private void STR_OnAggiornaVariabili(Hashtable ht)
        {
            if (InvokeRequired)
            {
                STR_OnAggiornaVariabiliCbk d = new STR_OnAggiornaVariabiliCbk(STR_OnAggiornaVariabili);
                this.BeginInvoke(d, new object[] { ht });
            }
            else
            {
                if (_pnlMon != null)
                {
                    _pnlMon.AggiornaVariabili(ht);
                }
            }
        }
        private void STR_OnDiseccitaReleAllarme()
        {
            if (InvokeRequired)
            {
                STR_OnDiseccitaReleAllarmeCbk d = new STR_OnDiseccitaReleAllarmeCbk(STR_OnDiseccitaReleAllarme);
                this.BeginInvoke(d);
            }
            else
            {
                FermaReleAllarme(false);
            }
        }
        /// <summary>
        /// Returns the localized text for msgid, with msgdef as the fallback.
        /// </summary>
        private string STR_OnGetMessage(string msgid, string msgdef)
        {
            return resourceMan.getString(msgid, msgdef);
        }
        /// <summary>
        /// Turns a message into operator text and logs it. A message of the form "id,extra" is
        /// split at the first comma. The id is looked up as a resource, with itself as fallback,
        /// and the extra text is appended without the comma. For example, "ErrX, port 3" becomes
        /// the text for ErrX followed by " port 3". A comma at position 0 does not split.
        /// </summary>
        private void STR_OnShowMessage(string msg, bool bShow)
        {
            if (InvokeRequired)
            {
                STR_OnShowMessageCbk d = new STR_OnShowMessageCbk(STR_OnShowMessage);
                this.BeginInvoke(d, new object[] { msg, bShow });
            }
            else
            {
                String msg_op = msg;
                String strError = String.Empty;
                String strGen = String.Empty;
                int iPos = msg.IndexOf(",");
                if (iPos > 0)
                {
                    strGen = msg.Substring(iPos + 1);
                    msg = msg.Substring(0, iPos);

                    try
                    {
                        strError = resourceMan.getString(msg, msg);
                    }
                    catch
                    {
                        strError = msg;
                    }
                    strError += strGen;
                }
                else
                {
                    strError = msg;
                }

                // If the lookup produced an empty string, the original unsplit message is used.
                if (strError == string.Empty)
                {
                    strError = msg_op;
                }

                // Only when bShow is true is the text queued for the operator, with the
                // generic-error prefix. It is always logged, in a LOG\<year>_<month> folder (month
                // not zero-padded) and a file named after the long date.
                if (bShow)
                    _msgToUser.Add(resourceMan.getString("GenericError", "Errore generico: ") + strError);
                LogFile.Log(strError, "LOG\\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString(), "MSG_" + DateTime.Now.ToLongDateString());
            }

        }
        /// <summary>
        /// Clears the tree's waiting state for the monitoring close.
        /// </summary>
        private void STR_OnMonitoraggioClosed()
        {
            ResettaAttesaAlbero("CLOSE_MON");
        }
        #endregion
    }
}
