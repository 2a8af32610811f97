using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

using System.Management;

using AlnoTia.Utilities;

using AlnoTia.Dati;

using DBLibrary.Connessione;
using BLLibrary;
using PeltaDex;
using DBLibrary.Dati;

using Infragistics.Win.UltraWinTree;
using C1.Win.C1Command;
using Infragistics.Win.UltraWinExplorerBar;

using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolTip;
using AlnoTia.pnl;
using AlnoTia.XML;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.WSConfiguration;
using AlnoTia.TWMAlert;
using AlnoTia.TWTD;


namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region Enumeratori private
		private enum StatoAlbero
		{
			none,
			aggiornaMon,
			aggiornaPolling
		}
		#endregion

		#region Strutture publiche
		/// <summary>
		/// Alarm state kept per instrument, with the countdown and mail flag used to delay or send
		/// alerts.
		/// </summary>
		public struct Allarme
		{
			public Guid idVar;
			public string Nome;
			public string DescriUtente;
			public short nrOrder;
			public bool Salva;
			public bool Visualizza;
			// Attributi di allarme
			public DateTime TimeAlarm;
			public TimeSpan Timer_CountDown;
			public int Prealarm_Time;
			public bool SendMail;
			public UltraTreeNode treeNode;
		}

		public struct Parametro
		{
			public Guid idVar;
			public string Nome;
			public bool Principale;
			public bool Visualizza;
			public bool Impostazione;
			public bool Salva;
			public double Valore;
			public short Decimali;
			public string UdM;
			public string Tipo;
			public short nrOrder;
			public short nrDisplay;
			public Guid IDMax;
			public double LimiteMAX;
			public Guid IDMin;
			public double LimiteMin;
			public double Step;
		}

		public struct Misura
		{
			public Guid idVar;
			public string Nome;
			public bool Principale;
			public bool Visualizza;
			public bool Salva;
			public double Valore;
			public short Decimali;
			public string UdM;
			public short nrOrder;
			public short nrDisplay;
			public UltraTreeNode treeNode;
			public double LimiteMAX;
			public double LimiteMin;
		}

		public struct Stato
		{
			public Guid idVar;
			public string Nome;
			public string DescriUtente;
			public Boolean Valore;
			public short nrOrder;
			public Boolean Principale;
			public Boolean Visualizza;
			public Boolean Impostazione;
			public Boolean Salva;
			// Per gestione icone 
			public short nrIcona;		// 0 <= nrIcona < ICONE_COUNT
			public short nrIconaTPC;		// 0 <= nrIcona < ICONE_COUNT
			public short prIcona;		// Priorita' icona
			public bool isTWMIO_alarm;
		}

		/// <summary>
		/// One instrument in the tree: address, link details, monitoring state, and hash tables of
		/// its variables grouped by kind.
		/// </summary>
		public struct Strumento
		{
			public Guid idDispositivo;
			public Guid idModulo;
			public bool ISAbilitato;
			public int Indirizzo;
			public string Descri;
			public string Note;
			public string DataConfig;
			public string UtenteConfig;

			public UltraTreeNode treeNode;

			public bool InMonitoraggio;
			public bool InvioMailMonitoraggio;
			public DateTime LastReg;
			public DateTime LastPolling;
			public int IntervalRefresh;

			public bool InErrPC;
			public string Nodo;				//Per rete: indirizzo\nome nodo   Per ALNOTIA e' vuoto
			public string Porta;			//Per rete: #IP nodo   ---  Per modem: Nome porta  ---  Per ALNOTIA locale: Porta di collegamento
			public Boolean Locale;
			public bool CicloBloccabile;
			public bool CicloBloccato;

			public Boolean IsStrumentoIO;

			// Per ridisegnare i dati dello strumento
			public DataTable Dettagli;
			public DataTable BloccaCiclo;

			// Allarme (gestione caduta rete)
			public DateTime REMOTE_NOLINK_TimeAlarm;
			public TimeSpan REMOTE_NOLINK_Timer_CountDown;
			public bool REMOTE_NOLINK_SendMail;
			public bool REMOTE_ISNOLINK;
			public bool REMOTE_ALARM_SendMail;

			public Hashtable Misure;
			public Hashtable Allarmi;
			public Hashtable Parametri;
			public Hashtable Stati_in;
			public Hashtable Stati_out;
			public Hashtable Formule_rif;
			public Hashtable Formule_Min;
			public Hashtable Formule_Max;

			public bool WithCMDForDate;
			public string ToReadData_CodCom;
			public string ToConfigData_CodCom;
			public bool HideCycle;
		}

		public struct SDCard_Strumento
		{
			public object idModulo;
			public string Nome;
			public string Serie;
		}

		#endregion

		private static int _IntervalSecond = 10;

		private static Guid _idNodo = System.Guid.Empty;
		public static XMLConfig configFile = null;
		public static XMLBackup backupFile = null;
		private static int _iNrCtrl = 1;	// default: pannello configurazione

		#region Membri privati
		/// <summary>
		/// Per-node counters for errors and monitoring.
		/// </summary>
		private class NodeErrCount
		{
			public int err;
			public int mon;
			public NodeErrCount()
			{
			}
		}
		#endregion
		public static clsActualUser _currentUser = null;
		private static bool _bStrOnMonitoraggio = false;
		private static dtPorteSeriali _porte = null;
		private static dtIndirizzo _indirizzi = null;

		private delegate void SettaAllarmeSonoroCbk(bool bAbilita);

		private delegate void ForzaChiusuraCbk();
		private delegate void GestioneAlberoCbk(bool alberoOccupato, string sWho);
		private delegate void ResettaAttesaAlberoCbk(string sWho);
		private delegate void ChiudiWorkPanelCbk();
		
		private delegate void STR_OnAggiornaStatoCicloCbk(string sIDDisp, Boolean bInCorso);
		private delegate void STR_OnMonitoraggioCbk(BLLibrary.Strumenti.TIPO_LETTURA tipoLett, DataView dtLett, Guid IDStr);
		private delegate void STR_OnCicliAggiornatiCbk();
		private delegate void AggiornaTPCCbk();
		private delegate void STR_OnMonitoringRefreshRequiredCbk();
		private delegate void STR_OnShowStateCbk(string msg, bool bShow);
		private delegate void STR_OnShowMessageCbk(string msg, bool bShow);
		private delegate void STR_OnShowAdvancementPanelCbk(bool bShow);
		private delegate void STR_OnShowPercentageAdvancementPanelCbk(Int32 iPerc);
		private delegate void STR_OnShowTitleAdvancementPanelCbk(string sTitleCod, string sInfo);
		private delegate void STR_OnStatoInvioComandoCbk(Costanti.STATO_INVIO stato, int iPNL);
		private delegate void STR_OnDiseccitaReleAllarmeCbk();
		private delegate void STR_OnEccitaReleAllarmeCbk();
		private delegate void STR_OnAggiornaVariabiliCbk(Hashtable ht);

		private delegate void AggiornaSinotticoCbk();

		#region Funzioni di gestione interfaccia utente
		private void ConfiguraInterfaccia()
		{
			// Mostra il menu di default
			Menu_Configurazione();
			//Carica gruppi e utenti

			if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
			{
				//Amministratore
				CaricaUtenti( this.AlberoUtenti );
				//Crea Articoli di menu Utenti
				C1ContextMenu contestuale = null;
				int indxClick = CreaMenuContestuale( resourceMan.getString("NuovoUtente","Nuovo utente"), 1, AlberoUtenti, ref contestuale );
				// The menu item just created is looked up by the index CreaMenuContestuale
				// returns, so its Click and state-query handlers attach to that item and the
				// explorer entry takes its localized text.
				C1CommandLink menuLink = contestuale.CommandLinks[indxClick];
				menuLink.Command.Click +=new ClickEventHandler(Users_New);
				menuLink.Command.CommandStateQuery += new CommandStateQueryEventHandler(Users_Root);
				this.wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Items["MNU_CONFIG_USER_NEW"].Text = menuLink.Text;
			}

			this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_CLONENODO"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
			this.wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio);

			pnlTitolo.Visible  = true;
			wt_splitt.Visible  = true;
			pnlTree.Visible		= true;
			// Control 1 is hidden and disposed before the TPC and synoptic panels are created;
			// control 0 stays as the visible default until one of them replaces it.
			pnlWork.Controls[1].Visible = false;
			pnlWork.Controls[1].Dispose();
			pnlWork.Controls[0].Visible = true;

			// Inizializzo gli eventi.....
			if (_Key.Exist == true)
			{
				timerKey.Enabled = true;
			}
			else
			{
				timerKey.Enabled = false;
			}
			// Eventi Database
			_db.OnShowMessage += new Database.ShowMessage(STR_OnShowMessage);
			_db.OnPolling += new Database.DBPolling(DB_OnPolling);
			_db.OnPollingClosed += new Database.DBPollingClosed(DB_OnPollingClosed);
			// The web-service handler is wired only for a full install with a configured
			// AlnotiaDataService; a blank or whitespace-only value leaves it unwired.
			if (_bOnlyDatalogger == false && AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService.Trim() != string.Empty)
			{
				_db.OnDBRequireWS += new Database.DBRequireWS(DB_OnDBRequireWS);
			}
			// Abilito il Timer
			timerMsg.Enabled = true;

			// The backup thread runs only for a full install with backup enabled in the backup
			// file; it is started once here and never joined in this method.
			if (_bOnlyDatalogger == false && backupFile.DaiAbilitato() == true)
			{
				_BackupThread = new System.Threading.Thread( new System.Threading.ThreadStart( BackupHandler ) );
				_BackupThread.Name = "BACKUP";
				_BackupThread.Priority = ThreadPriority.AboveNormal;
				_BackupThread.Start();
			}

			// Pannello TPC
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio)==true)
			{
				int idxSinottico = -1;

				if (this.AlberoStrumenti.Nodes.Count > 0)
				{
					// The TPC and synoptic panels are built only when the first tree node is the
					// root, so an empty tree or a different first node skips both.
					if (this.AlberoStrumenti.Nodes[0].Tag.ToString() == _ROOT)
					{
						int iIndxTPC = this.CreaPanel(COSTANTI.PNL_TPC);
						_iCTRLNr_TPC = iIndxTPC;
						((pnlTPC)pnlWork.Controls[iIndxTPC]).SettaPanel( _conn, configFile.DaiLingua().ToUpper() );
						((pnlTPC)pnlWork.Controls[iIndxTPC]).RicostruisciTPC();
						// _iNrCtrl counts the work panels; it starts at 1 for the configuration
						// panel and goes up by one for each panel created.
						_iNrCtrl++;

						// Leggo il parametro di abilitazione del sinottico
						// Crea: 0 pnlConfig. 1 pnlTPC
						if (_bSinottico_abilitato == true)
						{
							idxSinottico = this.CreaPanel(COSTANTI.PNL_SINOTTICO);
							_iCTRLNr_Sinottico = idxSinottico;
							System.Guid IdNodo = DBLibrary.Dati.dtMaps.IDMAP_NET;
							// The synoptic shows the whole network map unless local mode is set,
							// in which case it is bound to this node only.
							if (_iSinottico_Modalita == COSTANTI.SINOTTICO_MODALITA_LOCALE)
							{
								IdNodo = MDIMainForm._idNodo;
							}
							((pnlSinottico)pnlWork.Controls[idxSinottico]).SettaPanel( _conn, configFile.DaiLingua().ToUpper(), IdNodo );
							((pnlSinottico)pnlWork.Controls[idxSinottico]).RicostruisciSinottico();
							_iNrCtrl++;
						}

						pnlWork.Controls[0].Visible = false;
						// With the synoptic present, the default-panel setting picks whether the
						// synoptic or the TPC is visible; any other value leaves both hidden.
						if (_bSinottico_abilitato == true && idxSinottico != -1)
						{
							pnlWork.Controls[idxSinottico].Visible	= (_iSinottico_PannelloDefault == COSTANTI.SINOTTICO_PANNELLODEFAULT_SINOTTICO);
							pnlWork.Controls[iIndxTPC].Visible		= (_iSinottico_PannelloDefault == COSTANTI.SINOTTICO_PANNELLODEFAULT_TPC);
							this._iSinottico_PannelloAttivo = _iSinottico_PannelloDefault;
						}
						else
						{
							// Clearing the flag keeps later menu checks from offering synoptic
							// commands when no synoptic panel was built.
							_bSinottico_abilitato = false;
							pnlWork.Controls[iIndxTPC].Visible	= true;
						}
					}
				}
			}

			//Verifica utente che non ha diritti di configurazione
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) == false
				&& _configurazione.TNET_Config != null && _configurazione.TNET_Config.Rows.Count > 0)
			{
				if(System.Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"])==true)
				{
					// Pannello TPC SD
					int iIndxTPCSD = this.CreaPanel(COSTANTI.PNL_SDCARD_TPC);
					_iCTRLNr_TPCSD = iIndxTPCSD;
					_iNrCtrl++;
					pnlWork.Controls[iIndxTPCSD].Visible = false;
					((pnlSDCard_TPC)pnlWork.Controls[iIndxTPCSD]).OnlyDatalogger = _bOnlyDatalogger;
					((pnlSDCard_TPC)pnlWork.Controls[iIndxTPCSD]).SettaPanel( _conn, configFile.DaiLingua().ToUpper() );
					((pnlSDCard_TPC)pnlWork.Controls[iIndxTPCSD]).RicostruisciTPC();
				}
			}
			if (_bOnlyDatalogger == false)
			{
				_mail.AccediInfoMail ( _conn );
				_mailAlive.AccediInfoMailForAlive( ((WTConnection)this._conn).connectionString );	// Per invio alert evento mancanza energia
			}

			// Dati Azienda
			dtAzienda dt = new dtAzienda( _conn );
			DataTable dtRes = dt.Accedi();
			// Reset to empty so a missing company row gives a blank name instead of a value from
			// an earlier load.
			_nomeAzienda = "";
			if (dtRes.Rows.Count > 0)
				_nomeAzienda = dtRes.Rows[ 0 ]["NOME"].ToString() + " " + dtRes.Rows[ 0 ]["INDIRIZZO"].ToString() 
					+ " " + dtRes.Rows[ 0 ]["CAP"].ToString() + " " + dtRes.Rows[ 0 ]["CITTA"].ToString() + " " + dtRes.Rows[ 0 ]["PROVINCIA"].ToString();
			if(_bOnlyDatalogger == false)
			{
				// Automatic monitoring starts only when enabled and the user has monitoring
				// rights; this comes after mail setup so alerts can be sent right away.
				if (_bAutoMon == true && _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio) )
				{
					GestioneMonitoraggio();
				}
				if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) == true)
				{
					MessageBox.Show(resourceMan.getString("WARNING_ELIMINANODO", "ATTENZIONE: si sta accedendo al Tele.NET con un'autorizzazione per speciali attività di manutenzione. Si consiglia l'utente di verificare, al fine di prevenire situazioni anomale, che tutti i monitoraggi siano spenti prima di proseguire con le operazioni."),resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			// Seleziono il nodo ROOT di default
			SelezionaRoot();
		}
		#endregion

		#region Gestione porte e indirizziinterfaccia utente
		/// <summary>
		/// Reloads this node's stored port list and merges it with the serial ports now reported by
		/// _str.
		/// </summary>
		private void ResettaPorteSeriali()
		{
			dtNodo dt = new dtNodo( _conn );
			dt.CaricaNodo( _idNodo );
			_porte.SettaPorte(_str.DaiPorteSeriali(), dt.Nodo_Porte);
		}
		#endregion

		#region Menu Strumenti

		#region Sinottico
		// Funzioni di supporto
		private void Sinottico_Configura(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			Sinottico_Configura();
		}

		/// <summary>
		/// In network mode all nodes get a SYNOPTIC_UP command after a confirmed change; local mode
		/// only refreshes this form.
		/// </summary>
		private void Sinottico_Configura()
		{
			System.Guid IdNodo = DBLibrary.Dati.dtMaps.IDMAP_NET;

			if (this._iSinottico_Modalita == COSTANTI.SINOTTICO_MODALITA_LOCALE)
				IdNodo = MDIMainForm._idNodo;

			Dlg.dlgWiz_Sinottico_Config dlg = new AlnoTia.Dlg.dlgWiz_Sinottico_Config( _conn, configFile.DaiLingua().ToUpper(), IdNodo );
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.AggiornaSinottico();
				if (this._iSinottico_Modalita == COSTANTI.SINOTTICO_MODALITA_RETE)
					dtComandiAttesa.AddCommandAll( ((WTConnection)this._conn).connectionString, MDIMainForm._idNodo, "SYNOPTIC_UP" );
			}
		}

		/// <summary>
		/// Synoptic commands show only when exactly one node is selected, it is the root, and the
		/// synoptic is enabled; the explorer group follows the same visibility.
		/// </summary>
		private void Sinottico_ConvalidaMenu(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			if (this.AlberoStrumenti.SelectedNodes.Count == 1)
			{
				if (this.AlberoStrumenti.SelectedNodes[0].Tag != null)
				{
					if (this.AlberoStrumenti.SelectedNodes[0].Tag.ToString() == MDIMainForm._ROOT)
						e.Visible = this._bSinottico_abilitato;
					else
						e.Visible = false;
				}
				else
					e.Visible = false;
			}
			else
				e.Visible = false;
			this.wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Visible = e.Visible;
		}

		private void ResettaSinottico(bool bLocal)
		{
				// bLocal picks which monitoring flag is passed: the local instrument flag or the
				// read flag.
				if (this._pnlSinottico != null)
					this._pnlSinottico.ResettaStati(this._strumenti, bLocal ? _bStrOnMonitoraggio : _bReadOnMonitoraggio, bLocal);
		}

		private void AggiornaSinottico()
		{
			// May be called from worker threads; the call is re-queued on the UI thread without
			// waiting for it to finish.
			if (this.InvokeRequired == true)
			{
				AggiornaSinotticoCbk obj = new AggiornaSinotticoCbk(this.AggiornaSinottico);
				this.BeginInvoke(obj);	
				return;
			}
			if (this._pnlSinottico != null)
			{
				this._pnlSinottico.RicostruisciSinottico();
				ResettaSinottico(true);
			}
		}
		#endregion
		#endregion
	}
}
