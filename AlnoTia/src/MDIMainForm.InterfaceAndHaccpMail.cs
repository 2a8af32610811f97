/*
 * Sets up the main window after login and keeps HACCP report e-mails on schedule.
 * ConfiguraInterfaccia drives the startup: it builds the menu through Menu_Configurazione, stacks
 * the TPC, synoptic and SD-card panels in pnlWork, wires database events, may start a backup
 * thread and automatic monitoring, and ends by selecting the tree root. CaricaInfoStrumenti loads
 * the current node into a Strumenti object, subscribes the form to its events and fills the
 * serial-port and address tables that other dialogs read. For mail, AvviaThreadMailHACCP fills
 * _haccpMail with one schedule per recipient and starts a timer. The timer's Elapsed handler sends
 * the due reports, moves each recipient to its next slot through HACCPMail_CalculateNextSend, and
 * sets the next tick. FormClosing stops that timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Threading;
using System.Data;
using System.Data.SqlClient;

using System.Runtime;
using System.Runtime.CompilerServices;

using MimeKit;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using AlnoTia.Utilities;
using Microsoft.IdentityModel.Tokens;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Pairs two counters, err and mon, which both start at zero for each new instance.
        /// </summary>
        private class NodeErrCount
        {
            public int err = 0;
            public int mon = 0;
        }
        
		#region variabili private
        /// <summary>
        /// A value type, so a copy read out of a collection must be stored back for a change to
        /// stick; treeNode links the alarm to its Infragistics tree entry.
        /// </summary>
        public struct Allarme
        {
            public System.Guid idVar;
            public string Nome;
            public string DescriUtente;
            public short nrOrder;
            public bool Salva;
            public bool Visualizza;
            public DateTime TimeAlarm;
            public System.TimeSpan Timer_CountDown;
            public int Prealarm_Time;
            public bool SendMail;
            public UltraTreeNode treeNode;
        }
        /// <summary>
        /// Static, so every instance of the form shares it; Guid.Empty means no node is set, and
        /// Menu_Configurazione and CaricaInfoStrumenti both check for it.
        /// </summary>
        private static Guid _idNodo = Guid.Empty;
        private delegate void ChiudiWorkPanelCbk();
        private delegate void AggiornaTPCCbk();
        public struct ExtraInfoMail
        {
            public string Tipo;
            public Guid IDVar;
            public Guid ID;
            public string Nome;
        }
        /// <summary>
        /// Lets AggiornaSinottico re-enter itself on the UI thread through BeginInvoke.
        /// </summary>
        private delegate void AggiornaSinotticoCbk();
        /// <summary>
        /// Static settings source: it supplies the language (always upper-cased before use),
        /// DeepLog and IsLab, so it must be assigned before ConfiguraInterfaccia or
        /// CaricaInfoStrumenti runs, or those calls throw.
        /// </summary>
        public static AlnoTia.XML.XMLConfig configFile = null;
        /// <summary>
        /// Its DaiAbilitato decides whether ConfiguraInterfaccia starts the BACKUP thread.
        /// </summary>
        public static AlnoTia.XML.XMLBackup backupFile = null;
        /// <summary>
        /// Counts the panels placed in pnlWork; ConfiguraInterfaccia adds one for each TPC,
        /// synoptic or SD-card panel it creates.
        /// </summary>
        private static int _iNrCtrl = 1;
        public static clsActualUser _currentUser = null;
        private static DBLibrary.Dati.dtPorteSeriali _porte = null;
        private static DBLibrary.Dati.dtIndirizzo _indirizzi = null;
        /// <summary>
        /// ResettaSinottico reads this flag when asked for the local state, instead of
        /// _bReadOnMonitoraggio.
        /// </summary>
        private static bool _bStrOnMonitoraggio = false;
        private static int _IntervalSecond = 10;

        /// <summary>
        /// Schedule for one HACCP mail recipient, built by AvviaThreadMailHACCP and changed on
        /// every timer tick; it is a class, so changes made through the list or through Find reach
        /// the stored item.
        /// </summary>
        private class HACCP_MAIL_Desti
        {
            public Guid IDDest;
            /// <summary>
            /// Only the hours and minutes are used when a send time is built; the seconds are
            /// always set to zero.
            /// </summary>
            public TimeSpan InstantToSend;
            /// <summary>
            /// Set to DateTime.MinValue on load so the first schedule calculation always runs,
            /// because MinValue is earlier than any current time.
            /// </summary>
            public DateTime NextSend;
            /// <summary>
            /// While true, HACCPMail_CalculateNextSend leaves NextSend unchanged.
            /// </summary>
            public bool HasToRetry;
            /// <summary>
            /// Minutes added to the failed send time to plan a retry; zero turns retries off.
            /// </summary>
            public int DelayToRetry;
            /// <summary>
            /// DateTime.MinValue means no fixed date; any other value is passed to the report
            /// builder for that recipient, so a retry reports the same day as the failed send.
            /// </summary>
            public DateTime DateToElaborate = DateTime.MinValue;
            /// <summary>
            /// Indexed by (int)DayOfWeek, so 0 is Sunday and 6 is Saturday, matching how
            /// AvviaThreadMailHACCP fills it from the weekday columns.
            /// </summary>
            public bool[] ShippingDays = new bool[7];
        }
        #endregion
        

		#region metodi privati
        /// <summary>
        /// True only when this form's node is the one enabled for mail; any exception while
        /// comparing, for example when _mail is not set, gives false.
        /// </summary>
        private bool IsNodoMail()
        {
            bool bMail = false;

            try
            {
                bMail = IDNodo == _mail.IDNodoAbilitato;
            }
            catch (Exception)
            {

            }

            return bMail;
        }

        /// <summary>
        /// Shows and labels menu entries by the user's rights. The configuration entries need both
        /// a right and a present key (_Key.Exist). The EliminaNodo right turns the edit labels into
        /// delete labels and hides the add entries. Each call adds one more AfterSelect
        /// subscription, so call it once per form.
        /// </summary>
        private void Menu_Configurazione()
		{
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
            {

                if (this._Key.Exist)
                {
                    if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    {
                        // "New node" is offered only when no node is set or CaricaInfoStrumenti
                        // did not manage to load one.
                        if (_idNodo == Guid.Empty || !_bLoadedNodo)
                        {
                            this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Visible = true;
                            this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Text = resourceMan.getString("NuovoNodo", "Nuovo Nodo");
                        }
                    }
                    if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    {
                        this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_CLONENODO"].Text = resourceMan.getString("ClonaNodo", "Clona Nodo");
                    }


                    // The same entry both edits and deletes; only its label says which, based on
                    // EliminaNodo.
                    this.wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_MODNODO"].Visible = true;
                    this.wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_MODNODO"].Text = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) ? resourceMan.getString("EliminaNodo", "Elimina Nodo") : resourceMan.getString("ModificaNodo", "Modifica Nodo");

                    if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    {
                        this.wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_NEWSTR"].Visible = true;
                        this.wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_NEWSTR"].Text = resourceMan.getString("NuovoStrumento", "Aggiungi strumento");
                    }

                    if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
                    {
                        this.wt_mnuExplorer.Groups["MNU_TPC"].Visible = true;
                        this.wt_mnuExplorer.Groups["MNU_TPC"].Items["MNU_TPC_CON"].Visible = true;
                        this.wt_mnuExplorer.Groups["MNU_TPC"].Items["MNU_TPC_CON"].Text = resourceMan.getString("TPC_Config", "Configurazione Total Panel Control");

                        if (this._bSinottico_abilitato)
                        {
                            this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Visible = true;
                            this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Items["MNU_SYNOPTIC_CON"].Visible = true;
                            this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Items["MNU_SYNOPTIC_CON"].Text = resourceMan.getString("MNU_SYNOPTIC_CONFIG", "Configurazione Sinottico");
                        }
                    }
                }
            }

            // Runs for every user, whatever their rights; only the label depends on EliminaNodo.
            this.wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Items["MNU_CONFIG_STR_MODSTR"].Visible = true;
            this.wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Items["MNU_CONFIG_STR_MODSTR"].Text = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) ? resourceMan.getString("EliminaStrumento", "Elimina Strumento") : resourceMan.getString("ModificaStrumento", "Modifica strumento");
            
            this.wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Items["MNU_CONFIG_SD_MODSTR"].Text = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) ? resourceMan.getString("EliminaStrumento", "Elimina Strumento") : resourceMan.getString("ModificaStrumento", "Modifica strumento");
            



            // Either Comando or Monitoraggio is enough for the history, alarms and HACCP entries.
            // Gestione cicli also needs Comando and the key.
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio))
            {
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio");
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_REM"].Visible = false;
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_STO"].Visible = true;
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_STO"].Text = resourceMan.getString("AccediStorico", "Accedi Storico");
                this.wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_STO"].Text = resourceMan.getString("AccediStorico", "Accedi Storico");
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_ALA"].Visible = true;
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_ALA"].Text = resourceMan.getString("AccediNavigatoreAllarmi", "Accedi Allarmi");
                this.wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_ALA"].Text = resourceMan.getString("AccediNavigatoreAllarmi", "Accedi Allarmi");
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_HACCP"].Visible = true;
                this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_HACCP"].Text = resourceMan.getString("HACCP", "HACCP");


                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) && _Key.Exist)
                {
                    this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_CIC"].Visible = true;
                    this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_CIC"].Text = resourceMan.getString("GestioneCicli", "Gestione cicli");
                }

                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
                {
                    this.wt_mnuExplorer.Groups["MNU_CONTNET"].Items["MNU_CONTNET_CON"].Visible = true;
                    this.wt_mnuExplorer.Groups["MNU_CONTNET"].Items["MNU_CONTNET_CON"].Text = resourceMan.getString("Configura", "Configura");
                }

                
                // SD-card menu labels are set only when the first configuration row has
                // SDCard_Attiva true.
                if (_configurazione.TNET_Config.Rows.Count > 0 && Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"])) {
                    this.wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_AUTO"].Text = resourceMan.getString("SDCard_AUTO", "Automatico");
                    this.wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_MAN"].Text = resourceMan.getString("SDCard_MAN", "Manuale");
                }
            }

            // Tree selection is handled only after the menu has been set up, and the tree is shown
            // from here on.
            AlberoStrumenti.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(AlberoStrumenti_AfterSelect);
            AlberoStrumenti.Visible = true;
		}

		/// <summary>
		/// Does nothing for a datalogger-only setup, when no node is set, or when no key is
		/// present. Otherwise it marks the node as loading, builds the Strumenti object and fills
		/// the port and address tables, then clears the loading mark.
		/// </summary>
		private void CaricaInfoStrumenti()
		{
            // se è solo datalogger non facio niente 
            if (!_bOnlyDatalogger)
            {
                if (_idNodo != Guid.Empty)
                {
                    if (_Key.Exist)
                    {
                        // Paired with Loading_Reset at the end of the method; everything in
                        // between runs while the node is marked as loading.
                        DBLibrary.Dati.dtNodo.Loading_Set(this._sConn, _idNodo);
                        try
                        {

                        // Replaces any previous Strumenti object; the handlers below are attached
                        // to this new instance only.
                        _str = new BLLibrary.Strumenti(_connBLL, _idNodo);

                        // All handlers are attached before CaricaNodo, so events raised while the
                        // node loads already reach the form.
                        _str.OnShowMessageEvent += new BLLibrary.Strumenti.ShowMessage(STR_OnShowMessage);
                        _str.OnGetMessageEvent += new BLLibrary.Strumenti.GetMessage(STR_OnGetMessage);
                        _str.OnMonitoraggio += new BLLibrary.Strumenti.Comunicazione(STR_OnMonitoraggio);
                        _str.OnMonitoraggioClosed += new BLLibrary.Strumenti.ComunicazioneClosed(STR_OnMonitoraggioClosed);
                        _str.OnShowStateEvent += new BLLibrary.Strumenti.ShowMessage(STR_OnShowState);
                        _str.OnEccitaReleAllarme += new BLLibrary.Strumenti.EccitaReleAllarme(STR_OnEccitaReleAllarme);
                        _str.OnEccitaAllarmeSonoro += new BLLibrary.Strumenti.EccitaAllarmeSonoro(STR_OnEccitaAllarmeSonoro);
                        _str.OnStatoInvioComando += new BLLibrary.Strumenti.StatoInvioComando(STR_OnStatoInvioComando);
                        _str.OnAggiornaVariabili += new BLLibrary.Strumenti.AggiornaVariabili(STR_OnAggiornaVariabili);
                        _str.OnDiseccitaReleAllarme += new BLLibrary.Strumenti.DiseccitaReleAllarme(STR_OnDiseccitaReleAllarme);
                        _str.OnDisabilita += new BLLibrary.Strumenti.DisabilitaStrumento(STR_OnDisabilita);

                        _str.OnCicliAggiornati += new BLLibrary.Strumenti.CicliAggiornati(STR_OnCicliAggiornati);
                        _str.OnAggiornaStatoCiclo += new BLLibrary.Strumenti.AggiornaStatoCiclo(STR_OnAggiornaStatoCiclo);
                        // The language is set before CaricaNodo, so loading already uses it.
                        _str.Lingua = configFile.DaiLingua().ToUpper();
                        _str.OnSendMail += new BLLibrary.Strumenti.SendMail(STR_OnSendMail);
                        _str.OnGetLocaleDescri += new BLLibrary.Strumenti.GetLocaleDescri(STR_OnGetLocaleDescri);
                        _str.OnGetLocaleDescriAlarm += new BLLibrary.Strumenti.GetLocaleDescriAlarm(STR_OnGetLocaleDescriAlarm);
                        _str.OnAddFormula += new BLLibrary.Strumenti.AddFormula(STR_OnAddFormula);
                        _str.AggiornaTPC += new BLLibrary.Strumenti.AggiornamentoTPCEvent(STR_AggiornaTPC);

                        _str.OnShowAdvancementPanel += new BLLibrary.Strumenti.ShowAdvancementPanel(STR_OnShowAdvancementPanel);
                        _str.OnShowPercentageAdvancementPanel += new BLLibrary.Strumenti.ShowPercentageAdvancementPanel(STR_OnShowPercentageAdvancementPanel);
                        _str.OnShowTitleAdvancementPanel += new BLLibrary.Strumenti.ShowTitleAdvancementPanel(STR_OnShowTitleAdvancementPanel);
                        _str.OnFinalizeCloseMonitoring += new BLLibrary.Strumenti.FinalizeCloseMonitoring(FinalizzaChiusuraMonitoraggio);
                        _str.OnRestartMonitoring += new BLLibrary.Strumenti.RestartMonitoring(RiavviaMonitoraggio);

                        // Only a successful load sets _bLoadedNodo, DeepLog and IsLab. The tables
                        // below are filled even when the load fails.
                        if (_str.CaricaNodo(false))
                        {
                            _bLoadedNodo = true;

                            _str.DeepLog = configFile.DaiDeepLog();
                            _str.IsLab = configFile.DaiIsLab();
                        }

                        // _porte must exist before ResettaPorteSeriali, which also reads _str, so
                        // these two steps must stay after _str is created.
                        _porte = new DBLibrary.Dati.dtPorteSeriali();
                        ResettaPorteSeriali();

                        _indirizzi = new DBLibrary.Dati.dtIndirizzo();

                        // caricamento degli indirizzi per ogni tipo di strumenti
                        System.Collections.ArrayList _lstIndirizzi = new System.Collections.ArrayList();
                        // indirizzi per Nodo Net
                        for (int ixInd = 0; ixInd <= 31; ixInd++)
                        {
                            // 0 to 31 inclusive gives 32 address strings, "0" to "31".
                            _lstIndirizzi.Add(ixInd.ToString());
                        }
                        _indirizzi.SettaIndirizzi(_lstIndirizzi);

                        // One list is reused for all four ranges; it is cleared after each Setta
                        // call so the ranges do not add up.
                        _lstIndirizzi.Clear();

                        // indirizzi per Modbus
                        for (int ixInd = 1; ixInd <= 254; ixInd++)
                        {
                            // 1 to 254 inclusive gives 254 entries; 0 is not among them.
                            _lstIndirizzi.Add(ixInd.ToString());
                        }
                        _indirizzi.SettaIndirizziMB(_lstIndirizzi);

                        _lstIndirizzi.Clear();

                        // indirizzi per Overfilling
                        for (int ixInd = 32; ixInd <= 40; ixInd++)
                        {
                            // 32 to 40 inclusive gives 9 entries.
                            _lstIndirizzi.Add(ixInd.ToString());
                        }
                        _indirizzi.SettaIndirizziOver(_lstIndirizzi);

                        _lstIndirizzi.Clear();

                        // indirizzi per Allarmi
                        for (int ixInd = 32; ixInd <= 41; ixInd++)
                        {
                            // 32 to 41 inclusive gives 10 entries, so this range overlaps the
                            // previous one on 32 to 40.
                            _lstIndirizzi.Add(ixInd.ToString());
                        }
                        _indirizzi.SettaIndirizziAllarme(_lstIndirizzi);
                        }
                        finally
                        {
                        // Clears the loading mark set at the start, even when the steps above
                        // throw an exception.
                        DBLibrary.Dati.dtNodo.Loading_Reset(this._sConn, _idNodo);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Main startup sequence after login. The menu must be built first; the panels follow, then
		/// mail and company data, then optional automatic monitoring. The root is selected last.
		/// </summary>
		private void ConfiguraInterfaccia()
		{
            Menu_Configurazione();          

			if(_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
			{
				CaricaUtenti(AlberoUtenti); 
				this.wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Items["MNU_CONFIG_USER_NEW"].Text = resourceMan.getString("NuovoUtente", "Nuovo utente");
			}

            // Set here rather than in Menu_Configurazione, so these two entries always follow the
            // current rights, even for users with no configuration right.
            this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_CLONENODO"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
            this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio);
              
            pnlTitolo.Visible = true;
			wt_splitt.Visible = true;
			pnlTree.Visible = true;
			// Hides and disposes the control at index 1 and shows the one at index 0; the new
			// panels are created after this step.
			pnlWork.Controls[1].Visible = false;
			pnlWork.Controls[1].Dispose();
			pnlWork.Controls[0].Visible = true;

			// The key timer runs only when a key is present.
			this.timerKey.Enabled = this._Key.Exist ? true : false;

			_db.OnShowMessage += new BLLibrary.Database.ShowMessage(STR_OnShowMessage);
			_db.OnPolling += new BLLibrary.Database.DBPolling(DB_OnPolling);
			_db.OnPollingClosed += new BLLibrary.Database.DBPollingClosed(DB_OnPollingClosed);

            // se non sono un datalogger
            if (!_bOnlyDatalogger)
            {
                // The web-service handler is attached only when a AlnotiaDataService address is
                // set; a blank or whitespace-only value leaves it off.
                if(AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService.Trim() != string.Empty)
                    _db.OnDBRequireWS += new BLLibrary.Database.DBRequireWS(DB_OnDBRequireWS);
            }
			
			this.timerMsg.Enabled = true;

            // se non sono un datalogger
            if (!_bOnlyDatalogger)
            {
                if (backupFile.DaiAbilitato())
                {
                    // The backup runs on its own thread at above-normal priority, so the UI stays
                    // responsive.
                    _BackupThread = new Thread(new ThreadStart(this.BackupHandler));
                    _BackupThread.Name = "BACKUP";
                    _BackupThread.Priority = ThreadPriority.AboveNormal;
                    _BackupThread.Start();
                }
            }

            #region CREAZIONE PANEL TPC
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio)) {

                // Panels are built only when the tree's first node carries the root tag; otherwise
                // pnlWork keeps only its starting control.
                if (AlberoStrumenti.Nodes.Count > 0 && AlberoStrumenti.Nodes[0].Tag.ToString() == _ROOT)
                {
                    int _iNrCtrl_Sinottico = -1;
                    // CreaPanel returns the index of the new control in pnlWork.Controls; the
                    // casts below rely on that index holding the matching panel type.
                    int _iNrCtrl_TPC = CreaPanel("TPC");
                    _iCTRLNr_TPC = _iNrCtrl_TPC;


                    ((AlnoTia.pnl.pnlTPC)pnlWork.Controls[_iCTRLNr_TPC]).SettaPanel(_conn, configFile.DaiLingua().ToUpper());

                    ((AlnoTia.pnl.pnlTPC)pnlWork.Controls[_iCTRLNr_TPC]).RicostruisciTPC();
                    // Counts the TPC panel just built.
                    _iNrCtrl++;

                    // QUI CREO SINOTTICO
                    if (_bSinottico_abilitato)
                    {
                        _iNrCtrl_Sinottico = CreaPanel("SINOTTICO");
                        _iCTRLNr_Sinottico = _iNrCtrl_Sinottico;

                        Guid _idSinottico_Selezionato = DBLibrary.Dati.dtMaps.IDMAP_NET;
                        // In mode 2 the synoptic shows this node's own map; any other mode uses
                        // the network map id.
                        if (_iSinottico_Modalita == 2)
                        {
                            _idSinottico_Selezionato = _idNodo;
                        }

                        ((AlnoTia.pnl.pnlSinottico)pnlWork.Controls[_iCTRLNr_Sinottico]).SettaPanel(_conn, configFile.DaiLingua().ToUpper(), _idSinottico_Selezionato);

                        ((AlnoTia.pnl.pnlSinottico)pnlWork.Controls[_iCTRLNr_Sinottico]).RicostruisciSinottico();
                        // Counts the synoptic panel, when one was built.
                        _iNrCtrl++;
                    }
                    
                    // Hides the starting control now that a panel will take its place.
                    pnlWork.Controls[0].Visible = false;
                    if (_bSinottico_abilitato && _iNrCtrl_Sinottico != -1)
                    {
                        // A default of 2 shows the synoptic and 1 shows the TPC; any other value
                        // leaves both panels hidden.
                        pnlWork.Controls[_iNrCtrl_Sinottico].Visible = ((_iSinottico_PannelloDefault == 2) ? true : false);
                        pnlWork.Controls[_iNrCtrl_TPC].Visible = ((_iSinottico_PannelloDefault == 1) ? true : false);

                        _iSinottico_PannelloAttivo = _iSinottico_PannelloDefault;
                    }
                    else
                    {
                        // When the synoptic is disabled or was not created, the flag is cleared so
                        // later synoptic checks skip it, and the TPC becomes the visible panel.
                        this._bSinottico_abilitato = false;
                        pnlWork.Controls[_iNrCtrl_TPC].Visible = true;
                    }
                }
            }
			#endregion
            #region CREAZIONE PANEL SDCARD


            // Users with EliminaNodo never get the SD-card panel. For everyone else it is built
            // hidden and only when the first configuration row enables the SD card; like the
            // menu code, this check first makes sure the table has rows.
            if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
            {
                if (_configurazione.TNET_Config != null && _configurazione.TNET_Config.Rows.Count > 0 && Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"]))
                {
                    int iNrCtrl_TPC_SD = CreaPanel("SDCARD_TPC");
                    _iCTRLNr_TPCSD = iNrCtrl_TPC_SD;
                    // Counts the SD-card panel.
                    _iNrCtrl++;

                    pnlWork.Controls[iNrCtrl_TPC_SD].Visible = false;
                    ((AlnoTia.pnl.pnlSDCard_TPC)pnlWork.Controls[iNrCtrl_TPC_SD]).OnlyDatalogger = _bOnlyDatalogger;
                    ((AlnoTia.pnl.pnlSDCard_TPC)pnlWork.Controls[iNrCtrl_TPC_SD]).SettaPanel(_conn, configFile.DaiLingua().ToUpper());
                    
                    ((AlnoTia.pnl.pnlSDCard_TPC)pnlWork.Controls[iNrCtrl_TPC_SD]).RicostruisciTPC();
                    
                }
            }
            
			#endregion
           
            // se non sono un datalogger
            if (!_bOnlyDatalogger)
            {
                // Mail settings are loaded only for a full setup, not for a datalogger-only one.
                _mail.AccediInfoMail(_conn);
                _mailAlive.AccediInfoMailForAlive(_conn.connectionString);
                AvviaThreadMailHACCP();
            }

			// With no company row the name stays empty. Otherwise five fields are joined with
			// single spaces, so an empty field leaves a double space.
			System.Data.DataTable aziende = new DBLibrary.Dati.dtAzienda(_conn).Accedi(); 
			this._nomeAzienda = "";
			if(aziende.Rows.Count > 0)
			{
				this._nomeAzienda = aziende.Rows[0]["NOME"].ToString() + " " + 
									aziende.Rows[0]["INDIRIZZO"].ToString() + " " + 
									aziende.Rows[0]["CAP"].ToString() + " " + 
									aziende.Rows[0]["CITTA"].ToString() + " " +
									aziende.Rows[0]["PROVINCIA"].ToString();
			}

            // se non sono un datalogger
            if (!_bOnlyDatalogger)
            {
                // Monitoring starts on its own only when both the auto flag and the Monitoraggio
                // right are set.
                if (_bAutoMon && _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio))
                {
                    GestioneMonitoraggio();
                }
            }

            if (!_bOnlyDatalogger)
            {
                // The maintenance warning is shown to EliminaNodo users only, and not in a
                // datalogger-only setup.
                if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                {
                    MessageBox.Show(resourceMan.getString("WARNING_ELIMINANODO", "ATTENZIONE: si sta accedendo al Tele.NET con un'autorizzazione per speciali attività di manutenzione. Si consiglia l'utente di verificare, al fine di prevenire situazioni anomale, che tutti i monitoraggi siano spenti prima di proseguire con le operazioni."), resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            
            // Selecting the root last means the selection handler sees menus and panels that are
            // already built.
            SelezionaRoot();
		}

		/// <summary>
		/// Loads the node record again and passes the ports from _str together with the node's own
		/// ports and IP addresses to _porte. Both _str and _porte must already exist.
		/// </summary>
		private void ResettaPorteSeriali()
		{
			DBLibrary.Dati.dtNodo dtN = new DBLibrary.Dati.dtNodo(this._conn);
			dtN.CaricaNodo(_idNodo);
			
			_porte.SettaPorte(_str.DaiPorteSeriali(), dtN.Nodo_Porte, dtN.Nodo_IndirizziIP);
		}

        /// <summary>
        /// Opens the synoptic wizard for the map picked by the mode, the node map in mode 2 and the
        /// network map otherwise. The synoptic is rebuilt only when the wizard returns OK.
        /// </summary>
        private void Sinottico_Configura()
        {
            Guid _idSinottico_Selezionato = DBLibrary.Dati.dtMaps.IDMAP_NET;
            if (this._iSinottico_Modalita == 2)
            {
                _idSinottico_Selezionato = _idNodo;
            }

            AlnoTia.Dlg.dlgWiz_Sinottico_Config dlgSinottico = new AlnoTia.Dlg.dlgWiz_Sinottico_Config(_conn, configFile.DaiLingua().ToUpper(), _idSinottico_Selezionato);
            if (dlgSinottico.ShowDialog() == DialogResult.OK)
            {
                AggiornaSinottico();

                // In mode 1, confirming also queues a SYNOPTIC_UP command for everyone, on top of
                // the local rebuild.
                if (_iSinottico_Modalita == 1)
                {
                    DBLibrary.Dati.dtComandiAttesa.AddCommandAll(_conn.connectionString, _idNodo, "SYNOPTIC_UP");
                }
            }
        }

        /// <summary>
        /// The synoptic group is visible only when all of these hold: a key is present, the user is
        /// an administrator, the synoptic is enabled, and exactly one tree node is selected whose
        /// tag is the root. The null tag check comes before ToString so an untagged node cannot
        /// throw.
        /// </summary>
        private void Sinottico_ConvalidaMenu()
        {
           if(this._Key.Exist && 
              _user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore) && 
              this._bSinottico_abilitato &&
              AlberoStrumenti.SelectedNodes.Count == 1 &&
              AlberoStrumenti.SelectedNodes[0].Tag != null &&
              AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT
              )
           {
               this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Visible = true;
           }
           else
           {
               this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Visible = false;
           }
        }

        /// <summary>
        /// When bLocal is true the local monitoring flag is used, otherwise _bReadOnMonitoraggio;
        /// nothing happens when no synoptic panel exists.
        /// </summary>
        private void ResettaSinottico(bool bLocal)
        {
            if (this._pnlSinottico != null)
            {
                _pnlSinottico.ResettaStati(this._strumenti, bLocal ? _bStrOnMonitoraggio : _bReadOnMonitoraggio, bLocal);
            }
        }

        /// <summary>
        /// Safe to call from any thread. Off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so the caller does not wait for the rebuild.
        /// </summary>
        private void AggiornaSinottico()
        {
            if (this.InvokeRequired)
            {
                AggiornaSinotticoCbk cbk = new AggiornaSinotticoCbk(this.AggiornaSinottico);
                this.BeginInvoke(cbk);
            }
            else
            {
                if (this._pnlSinottico != null)
                {
                    // The rebuild comes before the state reset, so the reset applies to the new
                    // layout.
                    _pnlSinottico.RicostruisciSinottico();
                    ResettaSinottico(true);
                }
            }
        }

        /*
         * Calcola la prossima data di invio di TUTTO quello che c'è da inviare
         */
        private void HACCPMail_CalculateNextSend(HACCP_MAIL_Desti item, DateTime currentdt)
        {
            // Acts only when NextSend has already passed and no retry is pending. If today is a
            // shipping day and the send time has not yet come, today's slot is used. Otherwise the
            // next seven days are scanned. Example: Wednesday 10:00, send time 08:30, Monday and
            // Friday enabled: today is skipped, Thursday (index 4) is off, Friday (index 5)
            // matches, so the result is Friday 08:30. With only Wednesday enabled, the scan
            // reaches step 7 and gives next Wednesday 08:30. With no day enabled, NextSend becomes
            // DateTime.MaxValue.
            try
            {
                if (item.NextSend < currentdt)
                {
                    if (!item.HasToRetry)
                    {
                        DateTime ixProposedNext = DateTime.MaxValue;

                        if (currentdt.TimeOfDay < item.InstantToSend && item.ShippingDays[(int)currentdt.DayOfWeek])
                        {
                            ixProposedNext = new DateTime(currentdt.Year, currentdt.Month, currentdt.Day, item.InstantToSend.Hours, item.InstantToSend.Minutes, 0);
                        }
                        else
                        {
                            int ixWeekDayNum = (int)currentdt.DayOfWeek;
                            for (int ixCheckDay = 1; ixCheckDay <= 7; ixCheckDay++)
                            {
                                // The modulo 7 wraps Saturday (6) to Sunday (0).
                                if (item.ShippingDays[(ixWeekDayNum + ixCheckDay) % 7])
                                {
                                    // currentdt is a copy of the caller's value, so moving it
                                    // forward here does not change the caller's time.
                                    currentdt = currentdt.AddDays(ixCheckDay);
                                    ixProposedNext = new DateTime(currentdt.Year, currentdt.Month, currentdt.Day, item.InstantToSend.Hours, item.InstantToSend.Minutes, 0);
                                    break;
                                }
                            }
                        }
                        item.NextSend = ixProposedNext;
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are only reported; the item keeps whatever NextSend it had.
                STR_OnShowMessage("HACCPMail_CalculateNextSend: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
            }
        }

        /*
         * Si è scelto di creare un array di destinatari e ad ogni evento di timer si controlla se ci sono
         * da inviare dei report. Se è il caso li invia tutti.
         */
        private void AvviaThreadMailHACCP()
        {
            // Mail is enabled only when the first INFO row has Mail_Enable true; DBNull counts as
            // disabled. The list is cleared and rebuilt each time, so calling this again does not
            // add duplicate recipients.
            try
            {
                Boolean bAbilitato = false;

                // analisi dei destinatari 
                DBLibrary.Dati.dtInfoMailHACCP dtHaccp = new DBLibrary.Dati.dtInfoMailHACCP(_conn);
                // Load must run before Dati is read, since Dati supplies both the INFO and DESTI
                // tables.
                dtHaccp.Load();
                DataSet ds = dtHaccp.Dati;
                if (ds != null && ds.Tables["INFO"].Rows.Count > 0)
                {
                    DataRow drInfo = ds.Tables["INFO"].Rows[0];
                    bAbilitato = drInfo["Mail_Enable"] != DBNull.Value && (bool)drInfo["Mail_Enable"];
                }

                if (bAbilitato)
                {
                    _haccpMail.Clear();
                    
                    // One "now" is shared by every recipient, so all of them are scheduled from
                    // the same moment.
                    DateTime currentdt = DateTime.Now;
                    foreach (DataRow dr in ds.Tables["DESTI"].Rows)
                    {
                        HACCP_MAIL_Desti _haccp_item = new HACCP_MAIL_Desti();
                        _haccp_item.IDDest = (Guid)dr["IDDesti"];
                        // A null or DBNull Ritenta gives 0, which turns retries off. The next
                        // statement reads OraInvio, defaults to midnight when it is missing,
                        // parses it from text and keeps only its time of day.
                        _haccp_item.DelayToRetry = (dr["Ritenta"] == null || dr["Ritenta"] == DBNull.Value) ? 0 : (int)dr["Ritenta"];

                        //2000-01-01 00:00:00.000
                        _haccp_item.InstantToSend = ((dr["OraInvio"] == null || dr["OraInvio"] == DBNull.Value) ? new DateTime(2000, 1, 1, 0, 0, 0) : DateTime.Parse(dr["OraInvio"].ToString())).TimeOfDay;
                        // A DBNull weekday column fails the bool cast; the outer catch then
                        // reports that the mail thread does not run.
                        _haccp_item.ShippingDays[1] = (bool)dr["Lunedì"];
                        _haccp_item.ShippingDays[2] = (bool)dr["Martedì"];
                        _haccp_item.ShippingDays[3] = (bool)dr["Mercoledì"];
                        _haccp_item.ShippingDays[4] = (bool)dr["Giovedì"];
                        _haccp_item.ShippingDays[5] = (bool)dr["Venerdì"];
                        _haccp_item.ShippingDays[6] = (bool)dr["Sabato"];
                        _haccp_item.ShippingDays[0] = (bool)dr["Domenica"];
                        _haccp_item.NextSend = DateTime.MinValue;

                        // NextSend was just set to MinValue, so this call always computes a real
                        // first send time.
                        HACCPMail_CalculateNextSend(_haccp_item, currentdt);
                        _haccpMail.Add(_haccp_item);
                    }

                    // Avvio del timer
                    if(_haccp_mailer == null)
                    {
                        // The timer is created once and reused on later calls; _haccp_Interval
                        // sets only the first wait, and each tick sets the next one.
                        _haccp_mailer = new System.Timers.Timer(_haccp_Interval);
                        _haccp_mailer.Elapsed += HACCP_mailer_Elapsed;
                        _haccp_mailer.AutoReset = true;
                    }
                    _haccp_mailer.Start();
                }
            }
            catch (Exception ex)
            {
                STR_OnShowMessage("Thread Mail HACCP doesn't run", true);
                STR_OnShowMessage("AvviaThreadMailHACCP: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
            }
        }

        /*
         * Questo era un thread. Poi sono rimasto con acqua alla gola e l'ho trasformato in un evento di timer (in altro modo non riuscivo a risolvere i tempi di attesa)
         */
        private void HACCP_mailer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Skips a tick while the previous one is still running. It collects the recipients
            // whose NextSend has come and tracks the earliest future send among the rest. It sends
            // the due reports in one batch, updates each schedule from the results, and sets the
            // next interval.
            if (_haccp_mailer_incourse) { return;  }
            try
            {
                // Setting the flag inside try lets the finally block always clear it, even when
                // sending throws.
                _haccp_mailer_incourse = true;

                DateTime currentdt = DateTime.Now;
                DateTime earlierdt = DateTime.MaxValue;
                List<Guid> _idDests = new List<Guid>();
                Hashtable _haccp_last_date_to_elaborate = null;

                foreach (HACCP_MAIL_Desti _haccp_item in _haccpMail)
                {
                    if (_haccp_item.NextSend <= currentdt)
                    {
                        _idDests.Add(_haccp_item.IDDest);
                        // The date table is created only when some due recipient has a fixed date
                        // to report; otherwise null is passed to the report builder.
                        if(_haccp_item.DateToElaborate != DateTime.MinValue)
                        {
                            if (_haccp_last_date_to_elaborate == null)
                            {
                                _haccp_last_date_to_elaborate = new Hashtable();
                            }
                            _haccp_last_date_to_elaborate.Add(_haccp_item.IDDest, _haccp_item.DateToElaborate);
                        }
                    }
                    else if (earlierdt > _haccp_item.NextSend)
                    {
                        earlierdt = _haccp_item.NextSend;
                    }
                }
                // Nothing is sent when no recipient is due; only the interval is recomputed.
                if (_idDests.Count > 0)
                {
                    /*
                     * Abbiamo delle mail da spedire
                     * 
                    */
                    Report.clsReport _hACCPReport = new Report.clsReport();
                    string SendResultsSummary = string.Empty;
                    List<Report.clsReport.SendResults> sendResults = new List<Report.clsReport.SendResults>();

                    // The report builder fills sendResults with one entry per recipient and may
                    // fill a summary message.
                    _hACCPReport.ConnectionString = _conn.connectionString;
                    _hACCPReport.CreateReport_SendMail(_idDests.ToArray(), ref sendResults, ref SendResultsSummary, _haccp_last_date_to_elaborate, false);

                    string str_to_show_e = string.Empty;
                    string str_to_show_i = string.Empty;
                    foreach (Report.clsReport.SendResults str in sendResults)
                    {
                        // Each result is matched back to its schedule entry by recipient id, so
                        // the updates below change the stored item.
                        HACCP_MAIL_Desti sDesti = _haccpMail.Find(delegate (HACCP_MAIL_Desti item) { return item.IDDest == str.IDDest; });

                        if (!str.ReportGenerated || !str.EmailSent)
                        {
                            str_to_show_e += string.Format(resourceMan.getString("Report_HACCP_Erorr_ADD", "{0}"), str.AddressMail) + Environment.NewLine;
                            str_to_show_e += str.Error + Environment.NewLine + Environment.NewLine;
                            // Retry case. The retry time is the failed NextSend plus DelayToRetry
                            // minutes, and it is kept only if it comes before the regular next
                            // slot. Example: a daily 08:00 send fails with a delay of 30, so 08:30
                            // is earlier than tomorrow 08:00 and becomes NextSend. The report date
                            // is fixed to yesterday on the first failure only, so repeated retries
                            // report the same day until the regular slot takes over.
                            if(sDesti.IDDest == str.IDDest && sDesti.DelayToRetry > 0)
                            {
                                DateTime ixTmpProposedNext = sDesti.NextSend.AddMinutes(sDesti.DelayToRetry);
                                // Must run before the comparison, so that sDesti.NextSend holds
                                // the regular next slot to compare against.
                                HACCPMail_CalculateNextSend(sDesti, currentdt);
                                if(ixTmpProposedNext < sDesti.NextSend)
                                {
                                    if (sDesti.DateToElaborate == DateTime.MinValue)
                                    {
                                        sDesti.DateToElaborate = DateTime.Today.AddDays(-1);
                                    }
                                    sDesti.NextSend = ixTmpProposedNext;
                                }
                                else
                                {
                                    // The retry would fall at or after the regular slot, so the
                                    // regular slot stays and the fixed report date is dropped.
                                    sDesti.DateToElaborate = DateTime.MinValue;
                                }
                            }
                            else
                            {
                                // With no retry delay, a failure simply moves on to the next
                                // regular slot.
                                HACCPMail_CalculateNextSend(sDesti, currentdt);
                                sDesti.DateToElaborate = DateTime.MinValue;
                            }
                        }
                        else
                        {
                            // After a success the fixed date is cleared before rescheduling, so
                            // the next report uses its normal date.
                            str_to_show_i += string.Format(resourceMan.getString("Report_HACCP_OK", "{0}"), str.AddressMail) + Environment.NewLine;
                            sDesti.DateToElaborate = DateTime.MinValue;
                            HACCPMail_CalculateNextSend(sDesti, currentdt);
                        }
                    }
                    if (!string.IsNullOrEmpty(str_to_show_e))
                    {
                        // Failures and the summary are raised with the second argument true,
                        // successes with false.
                        STR_OnShowMessage("HACCP mailing: " + str_to_show_e, true);
                    }
                    if (!string.IsNullOrEmpty(str_to_show_i))
                    {
                        STR_OnShowMessage("HACCP mailing: " + str_to_show_i, false);
                    }
                    if (!string.IsNullOrEmpty(SendResultsSummary))
                    {
                        STR_OnShowMessage("HACCP mailing: " + SendResultsSummary, true);
                    }

                    // ricalcolo il successivo giro di giostra
                    foreach (HACCP_MAIL_Desti sDesti in _haccpMail)
                    {
                        if (earlierdt > sDesti.NextSend)
                        {
                            earlierdt = sDesti.NextSend;
                        }
                    }
                }

                // The wait is capped at one hour (3,600,000 ms), so the timer wakes at least
                // hourly even when nothing is scheduled and earlierdt is still DateTime.MaxValue.
                // Example: a send due in 20 minutes gives 1,200,000 ms.
                if ((earlierdt - currentdt).TotalMilliseconds > 3600000)
                {
                    _haccp_mailer.Interval = 3600000;
                }
                else
                {
                    _haccp_mailer.Interval = (earlierdt - currentdt).TotalMilliseconds;
                }
            }
            catch (Exception ex)
            {
                STR_OnShowMessage("HACCP_mailer_Elapsed: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString(), false);
            }
            finally
            {
                // Always cleared, so one failed tick does not block the following ones.
                _haccp_mailer_incourse = false;
            }
        }

        /// <summary>
        /// Stops the timer only when it is running and keeps the object, so AvviaThreadMailHACCP
        /// can start it again. A tick already in progress is not interrupted.
        /// </summary>
        private void TerminaThreadMailHACCP()
        {
            if(_haccp_mailer != null && 
                _haccp_mailer.Enabled)
            {
                _haccp_mailer.Stop();
            }
        }

        /// <summary>
        /// Stopping the timer here keeps new mail ticks from starting while the form closes.
        /// </summary>
        private void MDIMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TerminaThreadMailHACCP();
        }
        #endregion
    }
}
