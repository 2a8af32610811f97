/*
 * Drives the main window's work area, a stack of controls inside pnlWork. While the control count
 * equals _iNrCtrl, only the monitoring views are present; any control above that is a transient
 * panel for setup, users or an instrument. Tree selections go through AccessoPnl, which gets an
 * index from CreaPanel, guards unsaved changes and replaces a panel of another type; the caller
 * then sets the connection, loads data and hides every lower control. Closing walks the stack
 * downward past the named monitoring panels and refuses while a save, command or delete is
 * pending. It then re-shows the monitoring view chosen by _iSinottico_PannelloAttivo. Version
 * checks parse dotted strings from the web service and the database and compare them field by
 * field with required minimums.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using AlnoTia.XML;
using DBLibrary;
using DBLibrary.Dati;
using BLLibrary;
using AlnoTia;
using AlnoTia.Utilities;
using AlnoTia.pnl;
using AlnoTia.WSConfiguration;
using AlnoTia.SmartKey;
using System.Security.Cryptography;
using System.Runtime.InteropServices;


namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        #region Abilita/disabilita voci del menu
        private void Users_Root()
        {
            //Viene permesso di operare solo se si è Amministratori e se non è selezionato il nodo '+' ossia non sono sotto l' utente corrente
            wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore)
                && AlberoUtenti.SelectedNodes.Count == 1 && AlberoUtenti.SelectedNodes[0].DataKey==null;
        }
        #endregion

        #region Gestione elementi del menu (eventi)
        /*
         * Alla selezione di un elemento nei diversi alberi (strumenti,nodi,utenti) 
         * viene posizionato il relativo segno...
         */


        private void AlberoUtenti_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // An empty selection fires this handler too, so it returns before indexing
            // SelectedNodes[0].
            if (AlberoUtenti.SelectedNodes.Count == 0) return;

            // The menu is revalidated before the running-operation check, so menu visibility
            // follows the new selection even when opening a panel is refused below.
            ConvalidaMenu();
            if (!OperazioneConsentita()) { return; }
            // Only user nodes carry a DataKey, which is the user id; the root node has a null key
            // and opens no panel.
            if (AlberoUtenti.SelectedNodes[0].DataKey != null)
            {
                AccediUtente(AlberoUtenti.SelectedNodes[0].DataKey.ToString());
            }
        }

        /// <summary>
        /// Controlla che non ci siano comandi o operazioni di Delete in esecuzione
        /// </summary>
        /// <returns></returns>
        private bool OperazioneConsentita()
        {
            // Only the topmost control of pnlWork is inspected, and index 0 is never considered
            // because of the iTarget > 0 test.
            int iTarget = pnlWork.Controls.Count - 1;
            bool esci = false;
            if ((iTarget > 0) && (!esci))
            {
                try
                {
                    // The cast throws when the top control is not a wt_panel, or is not the setup
                    // type expected for the current _bOnlyDatalogger mode; the catch below then
                    // logs it and allows the operation.
                    if (((wt_panel)pnlWork.Controls[iTarget]).Tipo == "SETUP")
                    {
                        esci = true;
                        if ((_bOnlyDatalogger && ((pnlSetupSDOnly)pnlWork.Controls[iTarget]).DeleteInEsecuzione) ||
                            (!_bOnlyDatalogger && ((pnlSetup)pnlWork.Controls[iTarget]).DeleteInEsecuzione))
                        {
                            MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Clearing the instrument tree selection undoes the click that
                            // triggered this check, so no node stays highlighted for a panel that
                            // was not opened.
                            AlberoStrumenti.SelectedNodes.Clear();
                            return false;
                        }
                    }
                }
                catch (Exception Ex)
                {
                    STR_OnShowMessage("OperazioneConsentita: " + Ex.Message + " - " + Ex.Source.ToString() + " - " + Ex.StackTrace + " " + Ex.InnerException, false);
                    // A failed inspection does not block the user: the error is reported and the
                    // operation is allowed.
                    return true;
                }

            }
            return true;
        }

        private void AccediUtente(string sIDUser)
        {
            // This is checked again here because AccediUtente is reachable without going through
            // AlberoUtenti_AfterSelect.
            if (!OperazioneConsentita()) { return; }

            // AccessoPnl returns -1 when the user chose to save unsaved changes first; in that
            // case nothing is opened.
            int iTarget = AccessoPnl("UTENTE");

            if (iTarget != -1)
            {
                ((pnlUser)pnlWork.Controls[iTarget]).Connessione = _conn;
                // An empty id opens the panel in creation mode through Nuovo(); any other id loads
                // that user through Accedi(). The connection is assigned first because both calls
                // come after it.
                if (sIDUser == String.Empty)
                {
                    ((pnlUser)pnlWork.Controls[iTarget]).Nuovo();
                }
                else
                {
                    ((pnlUser)pnlWork.Controls[iTarget]).IDUser = sIDUser;
                    ((pnlUser)pnlWork.Controls[iTarget]).Accedi();
                }
                // Every control below the target, including the permanent monitoring panels, is
                // hidden, so only the user panel is visible.
                for (int iNr = 0; iNr < iTarget; iNr++)
                {
                    pnlWork.Controls[iNr].Visible = false;
                }
                ((pnlUser)pnlWork.Controls[iTarget]).Visible = true;
            }
        }
        #endregion

        #region Metodi per il Setup
        /// <summary>
        /// Accede al pannello che consente il Setup del Nodo di Raccolta dati
        /// </summary>
        private void AccediSetup()
        {
            // In datalogger-only mode a separate setup type is requested; the casts below must
            // match the type passed here, or they throw.
            int iTarget = AccessoPnl(_bOnlyDatalogger ? "SETUP_SDONLY" : "SETUP");
            if (iTarget != -1)
            {
                // The SD-only panel's Accedi takes no argument, while the full setup panel
                // receives _Key.Exist.
                if (_bOnlyDatalogger)
                {
                    ((pnlSetupSDOnly)pnlWork.Controls[iTarget]).Connessione = _conn;
                    ((pnlSetupSDOnly)pnlWork.Controls[iTarget]).Accedi();
                }
                else
                {
                    ((pnlSetup)pnlWork.Controls[iTarget]).Connessione = _conn;
                    ((pnlSetup)pnlWork.Controls[iTarget]).Accedi(_Key.Exist);
                }
                // As in AccediUtente, all lower controls are hidden so the setup panel is the only
                // one shown.
                for (int iNr = 0; iNr < iTarget; iNr++)
                {
                    pnlWork.Controls[iNr].Visible = false;
                }
                pnlWork.Controls[iTarget].Visible = true;
            }

        }
        #endregion

        #region Stati Ciclici Strumento
        /// <summary>
        /// The cycle state is forwarded to each monitoring view with the device id as a string;
        /// views that were not created are skipped, and the synoptic view is updated only when it
        /// is enabled.
        /// </summary>
        private void pnlMon_OnAggiornaStatoCiclo(Guid IDDisp, bool bAvviato)
        {
            if (_pnlTPC != null) _pnlTPC.Ciclo(IDDisp.ToString(), bAvviato);
            if (_bSinottico_abilitato)
                if (_pnlSinottico != null) _pnlSinottico.Ciclo(IDDisp.ToString(), bAvviato);

        }
        #endregion
        #region Chiusura pannelli
        /// <summary>
        /// Unlike EventoChiudiCurrentWorkPanel, the result of the close is ignored and the root is
        /// always reselected, even when the close was refused.
        /// </summary>
        private void ChiudiPnlMon()
        {
            ChiudiCurrentWorkPanel();
            //Lascio selezionato il nodo che mi apre il pannello TPC. Se non esiste il nodo, allora deseleziono
            SelezionaRoot();
        }
        private void EventoChiudiCurrentWorkPanel()
        {
            //Se esiste il pannello TPC, allora risposta==OK==1, quindi decido di proseguire la chiusura del WorkPanel
            //Altrimenti non si tratta di un monitoraggio e quindi, pretendo di confermare i dati ed eventualmente salvare, prima di andare oltre

            if (ChiudiCurrentWorkPanel()) SelezionaRoot();
        }
        private void ChiudiWorkPanel()
        {
            // When called from a worker thread, the call is queued to the UI thread with
            // BeginInvoke, which returns at once; the close then runs later on the thread that
            // owns pnlWork.
            if (this.InvokeRequired == true)
            {
                ChiudiWorkPanelCbk Query = new ChiudiWorkPanelCbk(ChiudiWorkPanel);
                this.BeginInvoke(Query);
            }
            else
            {
                ChiudiPnlMon();
            }
        }
        /// <summary>
        /// Returns false when the user must save first or a command or delete is still running. It
        /// returns true after a successful close, and also when only the permanent panels exist,
        /// because there is nothing to close.
        /// </summary>
        private bool ChiudiCurrentWorkPanel()
        {
            //Verifico se ci sono pannelli al di sopra di quello del monitoraggio, quindi devo chiudere quelli
            //prima di chiudere il monitoraggio
            if (WorkingAreaInactive() == false)
            {
                // iTarget stays -1 until a control is found whose name matches none of the
                // permanent monitoring panels.
                int iTarget = -1;
                int iNr = pnlWork.Controls.Count - 1;
                wt_panel _Ctrl;
                // The scan goes downward from the top of the stack and stops above index 0.
                // Example: with five controls where index 4 is a user panel, iTarget becomes 4 on
                // the first pass; if index 4 were _PNLTPC, the scan would move on to 3.
                while (iTarget == -1 && iNr > 0)//fintanto che non ho trovato il 'ultimo pannello ed arrivo ad ignorare il pannello tpc principale, proseguo con il ciclo
                {
                    if (pnlWork.Controls[iNr].Name == _PNLSDCARD_TPC)//#wnd3
                    {
                        iNr--;//inizio da qui la ricerca della finestra attiva (valori definiti per scorrimento e non sulla base devel panel type
                    }
                    else if (pnlWork.Controls[iNr].Name == _PNLTPC)//#wndTPC
                    {
                        iNr--;//inizio da qui la ricerca della finestra attiva (valori definiti per scorrimento e non sulla base devel panel type
                    }
                    else if (pnlWork.Controls[iNr].Name == _PNLSINOTTICO)//#wnd2
                    {
                        iNr--;//inizio da qui la ricerca della finestra attiva (valori definiti per scorrimento e non sulla base devel panel type
                    }
                    else if (pnlWork.Controls[iNr].Name == pnlMonitoraggio.Name)
                    {
                        iNr--;//inizio da qui la ricerca della finestra attiva (valori definiti per scorrimento e non sulla base devel panel type
                    }
                    else
                    {
                        iTarget = iNr;
                    }
                }//Abbiamo trovato (iTarget) il pnl successivo al TPC

                // When the scan reaches index 0 without a match, only monitoring panels remain,
                // and the else branch just re-shows the monitoring view.
                if (iTarget != -1)
                {
                    _Ctrl = (wt_panel)pnlWork.Controls[iTarget];

                    // Answering Yes aborts the close so the user can save; answering No falls
                    // through and closes the panel, discarding its changes.
                    if (_Ctrl.Modificato)
                    {
                        //IDviene fatta la domanda se si vuole comunque proseguire, oppure no...
                        if (MessageBox.Show(resourceMan.getString(Name + "SaveQuestion", "Attenzione: vuoi salvare l'informazione?"),
                            string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            MessageBox.Show(resourceMan.getString(Name + "SaveInfo", "Attenzione: prima di continuare effettuare l'operazione di salvataggio"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            //Esco, chiedendo di lanciare un comando di Salvataggio
                            return false;
                        }
                    }
                    else
                    {
                        // A monitoring panel still sending a command cannot be closed; the user
                        // must wait for the command to finish.
                        if (_Ctrl.Tipo == "MONITORAGGIO" && ((pnlStrumento)pnlWork.Controls[iTarget]).ComandoInInvio)
                        {
                            MessageBox.Show(resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Delete DB in esecuzione"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        if (_Ctrl.Tipo == "SETUP")
                        {
                            // Here iNr equals iTarget, because the loop exits without decrementing
                            // once a target is found. The cast chosen follows _bOnlyDatalogger, as
                            // in OperazioneConsentita.
                            if ((_bOnlyDatalogger && ((pnlSetupSDOnly)pnlWork.Controls[iNr]).DeleteInEsecuzione) ||
                                (!_bOnlyDatalogger && ((pnlSetup)pnlWork.Controls[iNr]).DeleteInEsecuzione))
                            {
                                MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        // Instrument info panels are likewise kept open while their delete is in
                        // progress.
                        if (_Ctrl.Tipo == _STRUMENTO)
                        {
                            if (((pnlInfoStrumento)pnlWork.Controls[iTarget]).DeleteInEsecuzione)
                            {
                                MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                    //ok, c'è stata la conferma del proseguimento e sono stati effettuati i salvataggi

                    //Mostro il pnl del monitoraggio (_pnlTPC o _pnlSDCARD_TPC)
                    MostraPannelloLavoro("TPC");
                    //Nascondo il pannello delle funzionalità
                    pnlWork.Controls[iTarget].Visible = false;
                    // Selection state tied to the closed panel is cleared, so a later click on the
                    // same user or instrument opens it again.
                    switch (_Ctrl.Tipo)
                    {
                        case "UTENTE":
                            AlberoUtenti.SelectedNodes.Clear();
                            break;
                        case "MONITORAGGIO":
                            _currStrument = string.Empty;
                            _currStrumMon = false;
                            break;
                        case _STRUMENTO:
                        case "NOLINK":
                        case "ERRORMODE":
                        case "DISABLED":
                            _currStrument = string.Empty;
                            break;
                        default:
                            break;
                    }


                    // A monitoring panel is only detached with RemoveAt, so the instance itself is
                    // not disposed. Other panels are disposed, and in Windows Forms that also
                    // removes them from pnlWork.Controls, bringing the count back toward _iNrCtrl.
                    if (_Ctrl.Tipo == "MONITORAGGIO")
                    {
                        pnlWork.Controls.RemoveAt(iTarget);
                    }
                    else
                    {
                        pnlWork.Controls[iTarget].Dispose();
                    }
                }
                else
                {
                    //Nessuna finestra aperta (solo monitoraggio), quindi devo ricmostrarlo
                    MostraPannelloLavoro("TPC");
                }
            }
            // Also reached when the working area was already inactive, so callers treat "nothing
            // to close" as success.
            return true;
        }
        #endregion

        #region Cambio pannello e ricerca elemento
        private void MostraPannelloLavoro(string TipoPannello)
        {
            try
            {
                // In datalogger-only mode every request for "TPC" is redirected to the SD-card
                // monitoring view.
                if (_bOnlyDatalogger && TipoPannello == "TPC") TipoPannello = "SDCARD_TPC";
                int target;
                switch (TipoPannello)
                {
                    case "SDCARD_TPC"://#wnd3
                        // An index of -1 means that view was never created, so there is nothing to
                        // show.
                        if (_iCTRLNr_TPCSD > -1)
                        {
                            pnlWork.Controls[_iCTRLNr_TPCSD].Visible = true;
                        }
                        break;
                    case "TPC"://#wndTPC
                        target = _iCTRLNr_TPC;
                        // With the synoptic enabled and created, _iSinottico_PannelloAttivo == 2
                        // selects the synoptic view and any other value selects TPC. Without it,
                        // the TPC index is always used.
                        if (_bSinottico_abilitato && _iCTRLNr_Sinottico > -1)
                        {
                            if (_iSinottico_PannelloAttivo == 2)
                            {
                                target = _iCTRLNr_Sinottico;
                            }
                            else
                            {
                                target = _iCTRLNr_TPC;
                            }
                        }
                        // This method only makes the chosen view visible. Hiding the previous view
                        // is left to callers such as pnlTPC_OnCambiaVista, and any exception here
                        // is silently ignored.
                        if (target > -1)
                        {
                            pnlWork.Controls[target].Visible = true;
                        }
                        break;
                }
            }
            catch { }
        }
        #endregion
        #region Eventi elementi grafici
        /// <summary>
        /// Aggiorno la pagina se ci sono strumenti contemporaneamente in monitoraggio
        /// ed un riavvio ricerca periferiche
        /// </summary>
        private void pnlInfoStrum_OnAggiornaAllarmi()
        {
            // The monitoring refresh is requested only while instruments are being monitored;
            // otherwise the alarm update is dropped.
            if (_bStrOnMonitoraggio)
            {
                STR_OnMonitoringRefreshRequired();
            }
        }
        #endregion

        /// <summary>
        /// Elemento sottoposto ad update 
        /// </summary>
        /// <param name="sTipo"></param>
        private void AggiornaElenco(string sTipo)
        {
            // The lists are rebuilt only when no transient panel is open, so a panel the user is
            // working in does not lose its tree context.
            if (WorkingAreaInactive() == false)//se è disattivata, sono su uno ste/1 setup, sinottico, o altro...
            {
                switch (sTipo)
                {
                    case "UTENTE":
                        AggiornaUtenti();
                        break;
                    // For nodes, the serial ports are reset before the node list is reloaded.
                    case _NODO:
                        ResettaPorteSeriali();
                        AggiornaNodi();
                        break;
                    case _STRUMENTO:
                        //eventualmente aggiornare l'elemento selezionato se presente su alberoall'interno della tabella
                        AggiornaStrumenti();
                        break;
                    default:
                        break;
                }
            }
        }

        private void AggiornaLingua(string stipo)
        {
            // For instruments this refreshes the SD-card list; for any other type it reloads the
            // culture from the configured language.
            if (stipo == _STRUMENTO)
            {
                AggiornaElenco_SDCard(stipo);
            }
            else
            {
                //carica la lingua scelta
                resourceMan.setCulture(configFile.DaiLingua());
            }
        }

        /// <summary>
        /// Elimino tutti gli elementi di questo tipo e con questo ID
        /// </summary>
        /// <param name="sTipo"></param>
        /// <param name="sID"></param>
        private void EliminaDaElenco(string sTipo, string sID)
        {
            // Like AggiornaElenco, nothing happens while a transient panel is open. For nodes the
            // whole list is reloaded instead of removing the single entry.
            if (WorkingAreaInactive() == false)
            {
                if (sTipo == _NODO)
                {
                    AggiornaNodi();
                }
                else if (sTipo == _STRUMENTO)
                {
                    bool bFound = false;
                    IDictionaryEnumerator enumerator = _strumenti.GetEnumerator();
                    // bFound is tested first and && short-circuits, so MoveNext is never called
                    // again after the entry is removed from _strumenti. The enumerator therefore
                    // does not advance over a collection changed during the walk.
                    while (bFound == false && enumerator.MoveNext())
                    {
                        Strumento OggettoStrum = (Strumento)enumerator.Value;
                        // The match is on the device id's string form, so sID must be formatted
                        // exactly as idDispositivo.ToString() produces it.
                        if (OggettoStrum.idDispositivo.ToString() == sID)
                        {
                            ((Strumento)enumerator.Value).treeNode.Remove();
                            _strumenti.Remove(((Strumento)enumerator.Value).idDispositivo);
                            bFound = true;
                        }
                    }
                }
            }
        }

        #region Eventi degli elementi grafici

        /// <summary>
        /// Seleziono il nodo passato all'evento...
        /// </summary>
        /// <param name="sID"></param>
        private void pnlTPC_OnApriStrumento(string sID)
        {
            // Focusing the tree first makes the selection below visibly highlighted.
            AlberoStrumenti.Focus();
            Infragistics.Win.UltraWinTree.UltraTreeNode _nod = AlberoStrumenti.GetNodeByKey(sID);
            if (_nod != null)
            {
                // Selecting the node also runs the tree's selection handler. Expanding the node's
                // subtree and four ancestor levels makes the instrument visible at its depth in
                // the tree.
                _nod.Selected = true;
                _nod.ExpandAll();
                _nod.Parent.Expanded = true;
                _nod.Parent.Parent.Expanded = true;
                _nod.Parent.Parent.Parent.Expanded = true;
                _nod.Parent.Parent.Parent.Parent.Expanded = true;
            }
        }
        /// <summary>
        /// Toggles between the TPC view (1) and the synoptic view (2).
        /// </summary>
        private void pnlTPC_OnCambiaVista(string sIDNuovaVista)
        {
            //Cambio pagina e nascondo l'attiva 
            int iIDPannelloCorrent = (_iSinottico_PannelloAttivo == 2 ? _iCTRLNr_Sinottico : _iCTRLNr_TPC);
            // The outgoing index was captured before the toggle. Example: with the synoptic active
            // (2), the TPC view is shown and the synoptic view, index _iCTRLNr_Sinottico, is
            // hidden; the next call reverses this.
            if (_iSinottico_PannelloAttivo == 2)
                _iSinottico_PannelloAttivo = 1;
            else
                _iSinottico_PannelloAttivo = 2;
            MostraPannelloLavoro("TPC");
            if (iIDPannelloCorrent > -1)
                pnlWork.Controls[iIDPannelloCorrent].Visible = false;
        }
        /// <summary>
        /// Same as pnlTPC_OnApriStrumento, except that only the direct parent is expanded for nodes
        /// opened from the SD-card view.
        /// </summary>
        private void pnlSD_OnApriStrumento(string sID)
        {
            AlberoStrumenti.Focus();
            Infragistics.Win.UltraWinTree.UltraTreeNode _nod = AlberoStrumenti.GetNodeByKey(sID);
            if (_nod != null)
            {
                _nod.Selected = true;
                _nod.ExpandAll();
                _nod.Parent.Expanded = true;
            }
        }
        #endregion

        /// <summary>
        /// Confronto tra la versione del WS misurata e corrente
        /// </summary>
        /// <param name="sWSver"></param>
        /// <returns></returns>
        private bool compatibileWS(ref string sWSver, ref string sWSReq)
        {
            // Builds the required version as "major.minor.build" for the exact-match shortcut
            // below; both ref arguments report the versions to the caller, whatever the outcome.
            sWSReq = WS_CORRENTE_MAJOR + '.' + WS_CORRENTE_MINOR + '.' + WS_CORRENTE_BUILD;
            string versioneFromWS = clsWSVersion.GetWSVersion();
            sWSver = versioneFromWS;
            //Se NULL allora il webservice è più vecchio del 2008.11.0
            //Se ERR allora il WS non risponde
            if (versioneFromWS == "NULL" || versioneFromWS == sWSReq) return true;
            if (versioneFromWS == "ERR") return false;
            int iMajor = 0, iMinor = 0, iBuild = 0;
            bool bCompatibile = false;
            int iFirstPT = 0, iSecondPT = 0;
            // The version is split at its first two dots. Example: "2.3.5" gives iFirstPT 1, major
            // 2, iSecondPT 3, minor 3, build 5. A string without two dots, or a field outside
            // Int16 range, throws, and this method has no catch.
            iFirstPT = versioneFromWS.IndexOf('.', 0);
            iMajor = System.Convert.ToInt16(versioneFromWS.Substring(0, iFirstPT));
            iSecondPT = versioneFromWS.IndexOf('.', iFirstPT + 1);
            iMinor = System.Convert.ToInt16(versioneFromWS.Substring(iFirstPT + 1, iSecondPT - (iFirstPT + 1)));
            iBuild = System.Convert.ToInt16(versioneFromWS.Substring(iSecondPT + 1));

            // Fields are compared in order, and the first one that differs decides. Example: if
            // the required version is 2.3.4, then 2.3.5 passes (build 5 >= 4), 2.4.0 passes on
            // minor, and 2.2.9 fails because minor 2 < 3.
            if (iMajor > System.Convert.ToInt16(WS_CORRENTE_MAJOR))
            {
                bCompatibile = true;
            }
            else if (iMajor == System.Convert.ToInt16(WS_CORRENTE_MAJOR))
            {
                if (iMinor > System.Convert.ToInt16(WS_CORRENTE_MINOR))
                {
                    bCompatibile = true;
                }
                else if (iMinor == System.Convert.ToInt16(WS_CORRENTE_MINOR))
                {
                    bCompatibile = iBuild >= System.Convert.ToInt16(WS_CORRENTE_BUILD);
                }
            }

            return bCompatibile;

        }



        /// <summary>
        /// Confronto versione db con versione WT
        /// </summary>
        /// <returns></returns>
        private bool compatibileDB()
        {
			// The result stays false unless the parse and the comparison succeed, so any exception
			// makes the database count as incompatible.
			bool bCompatibile = false;
			try
			{
				dtRelease dbRelease = new dtRelease(_conn);
				// The release is read as "year.month.day" and split at the first two dots, the
				// same way as in compatibileWS.
				string sRelPrg = dbRelease.DaiRel();
				int iAnnoPrg = 0, iMesePrg = 0, iGiornoPrg = 0;
				int iFirstPT = 0, iSecondPT = 0;
				iFirstPT = sRelPrg.IndexOf('.', 0);
				iAnnoPrg = System.Convert.ToInt16(sRelPrg.Substring(0, iFirstPT));
				iSecondPT = sRelPrg.IndexOf('.', iFirstPT + 1);
				iMesePrg = System.Convert.ToInt16(sRelPrg.Substring(iFirstPT + 1, iSecondPT - (iFirstPT + 1)));
				iGiornoPrg = System.Convert.ToInt16(sRelPrg.Substring(iSecondPT + 1));
				// Only the year threshold depends on the mode (DBSDONLY_ANNO or DB_ANNO); both
				// modes require at least month 9, day 1 within that year.
				if (_bOnlyDatalogger)
				{
					if (iAnnoPrg > DBSDONLY_ANNO)
					{
						bCompatibile = true;
					}
					else if (iAnnoPrg == DBSDONLY_ANNO)
					{
						// Example with a required year of 2009: "2009.10.3" passes on month,
						// "2009.9.1" passes on day, "2009.8.30" fails, and any later year passes
						// regardless of month.
						if (iMesePrg > 9)
						{
							bCompatibile = true;
						}
						else if (iMesePrg == 9)
						{
							bCompatibile = iGiornoPrg >= 1;
						}
					}
				}
				else
				{
					if (iAnnoPrg > DB_ANNO)
					{
						bCompatibile = true;
					}
					else if (iAnnoPrg == DB_ANNO)
					{
						if (iMesePrg > 9)
						{
							bCompatibile = true;
						}
						else if (iMesePrg == 9)
						{
							bCompatibile = iGiornoPrg >= 1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Parse failures, such as a release without two dots, end up here; they are
				// reported and leave the result false.
				this.STR_OnShowMessage("compatibileDB: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
			}
			return bCompatibile;
        }

        /// <summary>
        /// The working area counts as inactive when pnlWork holds exactly its base _iNrCtrl
        /// controls, so any extra control means a transient panel is open.
        /// </summary>
        private bool WorkingAreaInactive()
        {
            //Verifica se sono attivi dei pannelli oltre a quello del monitoraggio
            return pnlWork.Controls.Count == _iNrCtrl;
        }
        private int AccessoPnl(string sTipoPanel)
        {
            /*
             * Verifico che non ci siano
             * 1) pannelli dati modificati, in tal caso eviteri di proseguire se non si confermano le modifiche
             * 2)se il pannello da mostrare è diverso da quello corrente, allora effettuo un cambio di pannello di lavoro
             */
            int iPanel = -1;
            if (WorkingAreaInactive()) //controllo il redirect...
            {
                // With no transient panel open, CreaPanel's index is used directly, and there are
                // no unsaved changes to check.
                iPanel = CreaPanel(sTipoPanel);
            }
            else
            {
                iPanel = CreaPanel(sTipoPanel);
                // CreaPanel may return the panel that is already open; if it has unsaved changes,
                // answering Yes returns -1 so the caller opens nothing and the user can save.
                // Answering No proceeds and discards the changes.
                if (((wt_panel)pnlWork.Controls[iPanel]).Modificato)
                {
                    if (MessageBox.Show(resourceMan.getString(Name + "SaveQuestion", "Attenzione: vuoi salvare l'informazione?"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        MessageBox.Show(resourceMan.getString(Name + "SaveInfo", "Attenzione: prima di continuare effettuare l'operazione di salvataggio"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        //Esco, chiedendo di lanciare un comando di Salvataggio
                        iPanel = -1;
                    }
                }
                // When the existing panel is of a different type, it is hidden and removed, and
                // CreaPanel is called again to build the requested one. A panel of the same type
                // is reused as it is.
                if ((iPanel != -1) && ((wt_panel)pnlWork.Controls[iPanel]).Tipo != sTipoPanel)
                {
                    pnlWork.Controls[iPanel].Visible = false;
                    // Monitoring panels are detached rather than disposed, as in
                    // ChiudiCurrentWorkPanel, and the current instrument state is cleared with
                    // them.
                    if (((wt_panel)pnlWork.Controls[iPanel]).Tipo == "MONITORAGGIO")
                    {
                        pnlWork.Controls.RemoveAt(iPanel);
                        _currStrumMon = false;
                        _currStrument = string.Empty;
                    }
                    else
                    {
                        pnlWork.Controls[iPanel].Dispose();
                    }
                    iPanel = CreaPanel(sTipoPanel);
                }
            }
            // -1 tells every caller to skip the connection setup and show nothing.
            return iPanel;
        }
    }
}
