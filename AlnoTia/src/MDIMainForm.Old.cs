/*
 * Starts the application and drives the main form from login to a loaded instrument tree. Main
 * first checks that the configuration file exists and reads the command-line switches. It then
 * looks for another instance with the same process name in the same session, which it can kill by
 * id or wait for, and runs the form with any credentials passed in. When the login panel reports
 * OK, pnlLogin_OKEvent checks the key, database and web server, builds the user and configuration,
 * and either fills the tree through CaricaStruttura and starts the background loader or configures
 * the interface directly. The STR_ callbacks move progress updates onto the UI thread, and
 * AccediNodo opens the node panel for a new or existing node.
 */
using System;
using System.Resources;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using AlnoTia.Utilities;
using DBLibrary.Dati;
using DBLibrary.Connessione;
using BLLibrary;
using AlnoTia.PlugIn;
using System.Runtime.InteropServices;
using System.Management;

namespace AlnoTia
{
	#region Definizione classe
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region Funzioni pubbliche

		/// <summary>
		/// Funzione principale da cui viene caricata l'applicazione
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// Any exception raised during startup, or escaping from the running form, ends here
			// and is shown with its message, source and stack trace.
			try
			{
				// Il file di configurazione config non esiste
				if (!WSConfiguration.clsWSConfiguration.EsisteAppConfig())
				{
					// Without the configuration file the application stops here, before any
					// process check or switch handling.
					MessageBox.Show("WARNING: not exist Tele.NET configuration file!");
					return;
				}

				// bAlreadyRun holds the result of the last process scan, bForceRun keeps the scan
				// loop repeating, and iCloseProcess is the id of an instance to kill; -1 matches
				// no process because process ids are never negative.
				bool bAlreadyRun = false;
				bool bForceRun = false;
				int iCloseProcess = -1;

				// A switch starting with "-W" asks to wait for the other instance to exit instead
				// of giving up at once.
				foreach (string sArg in args)
				{
					if (sArg.StartsWith("-W"))
					{
						bForceRun = true;
						break;
					}
				}

				// A "-Z<id>" switch pauses two seconds, forces the run and marks that process for
				// killing, e.g. "-Z1234" gives iCloseProcess = 1234; a non-numeric suffix makes
				// Convert.ToInt32 throw, and the outer catch shows the error.
				foreach (string sArg in args)
				{
					if (sArg.StartsWith("-Z"))
					{
						// The event is never signalled, so WaitOne simply blocks for the whole
						// timeout and acts as a two-second sleep.
						AutoResetEvent event1 = new AutoResetEvent(false);
						TimeSpan ts = new TimeSpan(0,0,0,2);

						event1.WaitOne(ts, false);

						bForceRun = true;
						iCloseProcess = Convert.ToInt32(sArg.Substring(2));
						break;
					}
				}
								 
                
				#region Scopro se sto girando due volte
				{
					Process[] processes;
					// Only instances in the same session count, so the same program run by another
					// logged-in user does not block this one.
					int iSessionId = Process.GetCurrentProcess().SessionId;
					int iRetryWait = 0;

					// Mi preparo a caricare l'applicazione; cerco se il processo sta già girando per evitare un doppio load
					do
					{
						// The flag is reset on every pass, so each retry judges only the processes
						// running at that moment.
						bAlreadyRun = false;
						processes = Process.GetProcesses();

						// The loop condition stops the scan at the first other instance found, so
						// at most one instance is examined, and possibly killed, per pass.
						for (int i = 0 ; (!bAlreadyRun) && i < processes.Length ; i++)
						{
							// Contains is only a quick pre-filter; a real match needs the exact
							// same process name, a different process id and the same session.
							if (processes[i].ProcessName.Contains("AlnoTia"))
							{
								bAlreadyRun = (Process.GetCurrentProcess().ProcessName == processes[i].ProcessName) &&
											  (Process.GetCurrentProcess().Id != processes[i].Id) &&
											  (processes[i].SessionId == iSessionId);
								// processes[i].SessionId == iSessionId => uguale
								// processes[i].SessionId != iSessionId => non uguale

								if (bAlreadyRun)
								{
									// Only the instance named by -Z is killed; if Kill throws,
									// bAlreadyRun stays true and the outer loop waits and scans
									// again.
									if (processes[i].Id == iCloseProcess)
									{
										try
										{
											processes[i].Kill();
											bAlreadyRun = false;
										}
										catch (System.Exception)
										{
										}
									}

									break;
								}
							} // AlnoTia
						}

						// With forcing on, each pass that still finds an instance waits five
						// seconds; waits happen for iRetryWait 0 to 100, i.e. at most 101 waits
						// (about 505 seconds), after which forcing stops and the already-running
						// warning is shown.
						if (bAlreadyRun)
						{
							if (bForceRun)
							{
								if (iRetryWait > 100)
								{
									bForceRun = false;
								}
								else
								{
									iRetryWait++;

									AutoResetEvent event1 = new AutoResetEvent(false);
									TimeSpan ts = new TimeSpan(0,0,0,5);

									event1.WaitOne(ts, false);
								}
							}
						}
					} while (bForceRun && (bAlreadyRun != false));
				}
				#endregion

                // The form is started only when no other instance is left in this session.
                if (bAlreadyRun == false)
                {
					string sUsername = string.Empty;
					string sPassword = string.Empty;
					bool bAuto = false;
					#region Verifico se ci sono parametri da input.
					// Values follow the two-character prefix, e.g. "-Uadmin" gives "admin"; if a
					// switch repeats, the last one wins, and "-A" only sets the automatic flag
					// passed to the constructor.
					foreach (string sArg in args)
					{
						if (sArg.StartsWith("-U"))
						{
							sUsername = sArg.Substring(2);
						}
						else if (sArg.StartsWith("-P"))
						{
							sPassword = sArg.Substring(2);
						}
						else if (sArg.StartsWith("-A"))
						{
							bAuto = true;
						}

					}
					#endregion
					MDIMainForm mViewForm = new MDIMainForm(sUsername, sPassword, bAuto);
					// Run blocks until the main form closes; the process then kills itself, ending
					// any threads still running.
					System.Windows.Forms.Application.Run(mViewForm);

					// Uccido il processo
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
				else
				{
					// Reached when an instance is still running and either no forcing was asked
					// for or the retries ran out.
					MessageBox.Show("WARNING: Tele.NET already running!");
				}
			}
			catch (System.Exception eccezione)
			{
				MessageBox.Show(eccezione.Message + " - " + eccezione.Source.ToString() + " - " + eccezione.StackTrace.ToString());
			}
		}


		#region Funzioni di controllo dei pannelli
		/// <summary>
		/// Runs when the login panel confirms. It reads the connection and the user from the login
		/// panel at pnlWork.Controls[1], so that panel must still sit at index 1 when the event
		/// fires.
		/// </summary>
		private void pnlLogin_OKEvent()
		{
			#region Scopro se ho il dog key

			// "S" means data-logger-only mode, which skips the web server check, the audio alarm,
			// the synoptic and the instrument nodes in the tree.
			_bOnlyDatalogger = configFile.DaiSDCardOnly() == "S";

			{
				// The polled result overwrites Exist, so the title mode and the decision to show
				// the tree root without nodes use the key state at login time.
				bool bKeyStillExists = this._Key.DeepPolling();
				this._Key.Exist = bKeyStillExists;
			}

			#endregion
			
			// Assegno la connessione
			//
			this._conn = ((AlnoTia.pnl.pnlLogin)pnlWork.Controls[1]).Connessione;

			if(this._conn != null)
			{
				this._sConn = this._conn.connectionString;
			}

			// Assegno il nodo di appartenenza
			//
			_idNodo = new Guid(configFile.DaiIDNodo());
			
			// Both monitoring flags start cleared; AccediNodo refuses to create a node while
			// either of them is set.
			_bStrOnMonitoraggio = false;
			_bReadOnMonitoraggio = false;
			_bLoadedNodo = false;

			// The business-layer connection uses the same connection string as the login panel's
			// connection.
			_connBLL = new DBConnection(_conn.connectionString);

			// An incompatible database closes the form before any user, configuration or tree is
			// built.
			if (!compatibileDB())
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("WARNING_DBINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del database NON è compatibile con l'eseguibile."), 
								MDIMainForm.resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), 
								MessageBoxButtons.OK, MessageBoxIcon.Error);

				this.Close();
				return;
			}

			#region Gestione compatibilità WebServer
			// A web server mismatch only warns and does not stop login; compatibileWS fills both
			// version strings, which are formatted into the message.
			if (_bOnlyDatalogger == false)
			{
				string sVersionWS = string.Empty;
				string sVersionEXE = string.Empty;

				if (compatibileWS(ref sVersionWS, ref sVersionEXE) == false)
				{
					MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("WARNING_WSINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile."), sVersionWS, sVersionEXE), 
									MDIMainForm.resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), 
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			#endregion
			
			// Rigenero il post by sql
			this.RunScript();

			// Dichiaro l'utente attuale
			//
			Guid sUserId = ((AlnoTia.pnl.pnlLogin)pnlWork.Controls[1]).userId;
			// The current user is built from the login panel's id, name and authorizations; every
			// later permission check in this handler goes through it.
			MDIMainForm._user = new clsActualUser(sUserId.ToString(), 
												  ((AlnoTia.pnl.pnlLogin)pnlWork.Controls[1]).userName,  
												  ((AlnoTia.pnl.pnlLogin)pnlWork.Controls[1]).Autorizzazioni);

			// Derivo la versione attuale del database
			//
			string sRelVersion = dtRelease.DaiRel(_conn.connectionString);
			string sExeVersion = Application.ProductVersion.Substring(0, MDIMainForm.ICONA_SDCARD_CONN);

			// The title adds the executable and database versions, the mode and the user name,
			// e.g. "... rel. X - DB Y - Full Mode - (name)"; the mode is Data Logger when only the
			// data logger is active, otherwise Full Mode with the key and Client Mode without.
			this.Text = this.Text + " rel. " + sExeVersion + " - DB " + sRelVersion + " - " + (_bOnlyDatalogger ? "Data Logger" : (_Key.Exist ? "Full Mode" : "Client Mode")) + " - (" + _user.userName + ")";
			
			// Creo le classi di gestione utenti e configurazione
			//
			_allUsers = new clsUsers(_conn, _user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore));
			
			// When the configuration loads but has no row, a default row is added with the SD card
			// active and a history length of 7; CaricaStruttura later reads SDCard_Attiva from the
			// first row to decide on the SD Card root.
			_configurazione = new dtConfigurazione(_conn);

			if (_configurazione.Load() && _configurazione.TNET_Config != null && _configurazione.TNET_Config.Rows.Count == 0)
			{
				DataRow rowNewTNETConfig = _configurazione.TNET_Config.NewRow();

				rowNewTNETConfig["SDCard_Attiva"] = true;
				rowNewTNETConfig["TNET_DurataStorico"] = 7;

				_configurazione.TNET_Config.Rows.Add(rowNewTNETConfig);
			}



			// Configurazione del pannello allarmi
			//
			_EnableAudioAlarm = _bOnlyDatalogger ? false : configFile.DaiBuzzer() == "S";

			// Sinottico
			_bSinottico_abilitato = _bOnlyDatalogger ? false : configFile.DaiSinotticoEnable() == "S";
			// Mode and default panel are read even when the synoptic is disabled.
			_iSinottico_Modalita = configFile.DaiSinotticoMode();
			_iSinottico_PannelloDefault = configFile.DaiSinotticoPanelDefault();

			// Interfaccia con l'utente
			//
			try
			{
				// Each explorer group gets a localized caption, with the Italian text used as the
				// fallback.
				wt_mnuExplorer.Groups["TREE_UTENTI"].Text = MDIMainForm.resourceMan.getString("MNU_TREE_Utenti", "Utenti");
				wt_mnuExplorer.Groups["TREE_RETE"].Text = MDIMainForm.resourceMan.getString("MNU_TREE_Rete", "Rete strumenti");
				wt_mnuExplorer.Groups["MNU_MON"].Text = MDIMainForm.resourceMan.getString("MNU_MON", "Monitoraggio");
				wt_mnuExplorer.Groups["MNU_SD"].Text = MDIMainForm.resourceMan.getString("MNU_SD", "SD Card");
				wt_mnuExplorer.Groups["MNU_CONTNET"].Text = MDIMainForm.resourceMan.getString("MNU_CONTNET", "Configura Tele.NET");
				wt_mnuExplorer.Groups["MNU_TPC"].Text = MDIMainForm.resourceMan.getString("MNU_TPC", "Total Panel Control");
				//
				wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Text = MDIMainForm.resourceMan.getString("MNU_CONFIG_NET", "Configura rete");
				wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Text = MDIMainForm.resourceMan.getString("MNU_CONFIG_STR", "Configura rete");
				wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Text = MDIMainForm.resourceMan.getString("MNU_CONFIG_SD", "SD Card");
				wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Text = MDIMainForm.resourceMan.getString("MNU_CONFIG_USER", "Configura utenti");
				//
				wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Text = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
				//
				if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
				{
					// Administrators see the users group; an administrator with none of Comando,
					// Configura or Monitoraggio also has the network group hidden.
					// Non-administrators get the instrument tree filling the space instead.
					if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) ||
						_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) ||
						_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio))
					{
						wt_mnuExplorer.Groups["TREE_UTENTI"].Visible = true;
					}
					else
					{
						wt_mnuExplorer.Groups["TREE_RETE"].Visible = false;
						wt_mnuExplorer.Groups["TREE_UTENTI"].Visible = true;
					}
				}
				else
				{
					AlberoStrumenti.Dock = DockStyle.Fill;
				}

				// _db must exist before CaricaStruttura, which reads nodes, ports and instruments
				// through it.
				_db = new Database(_conn);

				// Costruisco la panoramica dei dispositivi e carico le loro variabili

				if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) ||
					_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) ||
					_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio) ||
					_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
				{
					// Users with any of these four permissions get the tree plus background
					// loading of variables; everyone else goes straight to ConfiguraInterfaccia.
					CaricaStruttura(AlberoStrumenti);

					// Lancio in background il caricamento delle variabili
					try
					{
						// The loaded flag is cleared before the worker starts; if RunWorkerAsync
						// throws because the worker is already busy, the exception is ignored.
						this._bBackgroundLoaded = false;
						wt_bckLoader.RunWorkerAsync();
					}
					catch (Exception)
					{
					}
				}
				else
				{
					ConfiguraInterfaccia();
				}
			}
			catch(Exception eccezione)
			{
				// Any failure in the interface setup is shown to the user and also passed to
				// STR_OnShowMessage with its full details.
				MessageBox.Show(MDIMainForm.resourceMan.getString("MDIMainFormGenericError", "Errore generico:") + eccezione.Message,
								MDIMainForm.resourceMan.getString("MDIMainFormCaption", "MDIMainForm"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				STR_OnShowMessage("pnlLogin_OKEvent: " + eccezione.Message + " - " + eccezione.Source.ToString() + " - " + eccezione.StackTrace + " " + eccezione.InnerException, false);
			}
		}


		#region CALLBACK STR 

		#region STR_OnShowTitleAdvancementPanel
		/// <summary>
		/// When called from another thread, the method posts itself to the UI thread with
		/// BeginInvoke and returns at once, so the label is only touched on the thread that owns
		/// it.
		/// </summary>
		public void STR_OnShowTitleAdvancementPanel(string sTitleCod, string sInfo)
		{
			if (this.InvokeRequired)
			{
				STR_OnShowTitleAdvancementPanelCbk str_OnShowTitleAdvancementPanelCbk = new STR_OnShowTitleAdvancementPanelCbk(STR_OnShowTitleAdvancementPanel);
				this.BeginInvoke(str_OnShowTitleAdvancementPanelCbk, new object[] { sTitleCod, sInfo });
				return;
			}

			string sInfomationText = MDIMainForm.resourceMan.getString("MDIMainForm_LOAD", "Carico: ") + " " + sInfo;

			lblAvanzamento.Text = sInfomationText;
		}
		#endregion

		#region STR_OnShowPercentageAdvancementPanel
		/// <summary>
		/// A negative percentage hides the progress bar, e.g. -1 hides it, while 40 shows it with
		/// value 40; this also runs on the UI thread through BeginInvoke.
		/// </summary>
		private void STR_OnShowPercentageAdvancementPanel(int iPerc)
		{
			if (this.InvokeRequired)
			{
				STR_OnShowPercentageAdvancementPanelCbk str_OnShowPercentageAdvancementPanelCbk = new STR_OnShowPercentageAdvancementPanelCbk(STR_OnShowPercentageAdvancementPanel);
				this.BeginInvoke(str_OnShowPercentageAdvancementPanelCbk, new object[] { iPerc });
				return;
			}
			
			if (iPerc < 0)
			{
				pnlProgBar.Visible = false;
			}
			else
			{
				pnlProgBar.Visible = true;
				pnlProgBar.Value = iPerc;
			}

		}
		#endregion

		#region STR_OnShowAdvancementPanel
		/// <summary>
		/// If the panel is hidden when called, the label and the bar are cleared first, so a new
		/// show starts empty; BringToFront keeps the panel above the work panels.
		/// </summary>
		private void STR_OnShowAdvancementPanel(bool bShow)
		{
			if (this.InvokeRequired)
			{
				STR_OnShowAdvancementPanelCbk str_OnShowAdvancementPanelCbk = new STR_OnShowAdvancementPanelCbk(STR_OnShowAdvancementPanel);
				this.BeginInvoke(str_OnShowAdvancementPanelCbk, new object[] { bShow });
				return;
			}

			if(!pnlAvanzamento.Visible)
			{
				lblAvanzamento.Text = string.Empty;
				pnlProgBar.Visible = false;
			}

			pnlAvanzamento.Visible = bShow;
			pnlAvanzamento.BringToFront();
		}
		#endregion

		#endregion		
		/// <summary>
		/// Cancelling the login closes the main form.
		/// </summary>
		private void pnlLogin_CancelEvent()
		{
			this.Close();
		}
		#endregion

		#endregion

		#region Funzioni private

		/// <summary>
		/// Clears both rows and columns and rebuilds a fixed detail schema keyed on the Guid column
		/// ID; because ID is the primary key, adding a second row with the same ID throws.
		/// </summary>
		private void CreaTabellaDettaglio(DataTable dt)
		{
			dt.Clear();
			dt.Columns.Clear();

			DataColumn colKEY =			dt.Columns.Add("ID", typeof(Guid));
			dt.Columns.Add("IDVAR", typeof(Guid));
			dt.Columns.Add("ID_MAX", typeof(Guid));
			dt.Columns.Add("ID_MIN", typeof(Guid));
			dt.Columns.Add("FORM_MAX", typeof(string));
			dt.Columns.Add("FORM_MIN", typeof(string));
			dt.Columns.Add("ID_OFFSET", typeof(Guid));
			dt.Columns.Add("DECIMALI", typeof(Int16));
			dt.Columns.Add("VISUALIZZA", typeof(string));
			dt.Columns.Add("SALVA", typeof(string));
			dt.Columns.Add("PRINCIPALE", typeof(string));
			dt.Columns.Add("FROMSTRUM", typeof(string));
			dt.Columns.Add("IMPOSTAZIONI", typeof(string));
			dt.Columns.Add("TOSTRUM", typeof(string));
			dt.Columns.Add("TIPO", typeof(string));
			dt.Columns.Add("STATO", typeof(string));
			dt.Columns.Add("NOME", typeof(string));
			dt.Columns.Add("DESCRIUTENTE", typeof(string));
			dt.Columns.Add("UDM", typeof(string));
			dt.Columns.Add("TIMER", typeof(int));
			dt.Columns.Add("RITARDO_ALLARME", typeof(int));

			dt.Columns.Add("VALORE", typeof(float));
			dt.Columns.Add("IMPOSTAZIONE", typeof(float));

			dt.Columns.Add("VAL_MAX", typeof(float));
			dt.Columns.Add("VAL_MIN", typeof(float));
			dt.Columns.Add("VAL_OFFSET", typeof(float));

			dt.Columns.Add("STEP", typeof(float));
			dt.Columns.Add("INVERTI", typeof(bool));

			dt.Columns.Add("ORDINE_VIS", typeof(Int16));

			dt.Columns.Add("AUT_CICLI", typeof(bool));

			dt.PrimaryKey = new DataColumn[]{colKEY};

		}
		/// <summary>
		/// Builds the tree as root, node, protocol branch, port and instrument, and registers each
		/// instrument in _strumenti. Nodes are loaded only outside data-logger mode, and the root
		/// appears only when nodes exist or the key is present; otherwise the status picture is
		/// hidden.
		/// </summary>
		private void CaricaStruttura(UltraTree Albero)
		{
			// Caricamento della struttura ad albero
			AlberoStrumenti.Nodes.Clear();

			bool[] bNodoCreato;

			UltraTreeNode Radice, NodoCorrente, NodoProtocollo;
			string sVisibile;
			string sChiave;

			if (_bOnlyDatalogger == false)
			{
				DataTable tabNodi = this._db.DaiNodi();

				if (tabNodi.Rows.Count > 0 || _Key.Exist == true)
				{
					// Guid.Empty loads all ports and all instruments once; each node and port then
					// filters them through a DataView instead of querying again.
					DataTable tabPorte    = this._db.DaiPorte(System.Guid.Empty);
					DataTable tabStrumenti = this._db.DaiStrumenti(Guid.Empty, Guid.Empty);

					// Creo la radice
					//
					sVisibile = MDIMainForm.resourceMan.getString("MDIMainFormRootStrumenti", "Strumenti");
					sChiave = MDIMainForm.resourceMan.getString("MDIMainFormRootStrumenti", "Strumenti");

					// Tree keys are the localized root text, the node id, the node id plus "_MB"
					// or "_TN" for protocol branches, the node id plus "_" plus the port name for
					// ports, and the device id for instruments.
					Radice = Albero.Nodes.Add(sChiave, sVisibile);
					Radice.DataKey = null;
					Radice.Tag = _ROOT;
					Radice.Override.NodeAppearance.Image = -1;
					Radice.Override.NodeAppearance.Cursor = Cursors.Hand;
					Radice.Nodes.Override.Sort = SortType.Ascending;
					Radice.Nodes.Override.SelectionType = SelectType.None;

					// Riempio l'albero coi NODI
					//

					foreach (DataRow rowPunto in tabNodi.Rows)
					{
						// Index 0 holds the AlnoTia protocol branch and index 1 the Modbus branch;
						// each is created lazily on its first port so empty branches never appear.
						bNodoCreato = new bool[2];
						UltraTreeNode[] TipoProt = new UltraTreeNode[2];

						// Aggiungo il nodo
						sVisibile = rowPunto["Nome"].ToString();
						sChiave = rowPunto["IDNodo"].ToString();

						System.Guid IDNodo = (System.Guid)rowPunto["IDNodo"];

						NodoCorrente = Radice.Nodes.Add(sChiave, sVisibile);
						NodoCorrente.DataKey = IDNodo;
						NodoCorrente.Tag = _NODO;
						NodoCorrente.Override.NodeAppearance.Image = -1;
						NodoCorrente.Override.NodeAppearance.Cursor = Cursors.Hand;
						NodoCorrente.Nodes.Override.Sort = SortType.Ascending;

						// Cerco le porte di appartenenza
						DataView dVPorte = new DataView(tabPorte, "IDNODO = '" + IDNodo.ToString() + "'", "",
							DataViewRowState.CurrentRows);

						foreach (DataRowView dRowPorte in dVPorte)
						{
							// A null ISMODBUS counts as AlnoTia.
							if (dRowPorte["ISMODBUS"] != System.DBNull.Value && System.Convert.ToBoolean(dRowPorte["ISMODBUS"]) == true)
							{
								if (!bNodoCreato[1])
								{
									bNodoCreato[1] = true;
									sVisibile = "Modbus";
									sChiave = IDNodo.ToString() + "_MB";
									TipoProt[1] = NodoCorrente.Nodes.Add(sChiave, sVisibile);
									TipoProt[1].Tag = _MODBUS;
									TipoProt[1].Override.NodeAppearance.Image = -1;
									TipoProt[1].Nodes.Override.Sort = SortType.Ascending;
								}
								NodoProtocollo = TipoProt[1];
							}
							else
							{
								if (!bNodoCreato[0])
								{
									bNodoCreato[0] = true;
									sVisibile = "AlnoTia";
									sChiave = IDNodo.ToString() + "_TN";
									TipoProt[0] = NodoCorrente.Nodes.Add(sChiave, sVisibile);
									TipoProt[0].Tag = _TNET;
									TipoProt[0].Override.NodeAppearance.Image = -1;
									TipoProt[0].Nodes.Override.Sort = SortType.Ascending;
								}
								NodoProtocollo = TipoProt[0];
							}

							// The port name is both the node text and part of the key; sVisibile
							// must still hold it when the instrument filter below is built,
							// because it is overwritten with each instrument's label inside the
							// loop.
							sVisibile = dRowPorte[MDIMainForm._PORTA].ToString();
							sChiave = IDNodo.ToString() + "_" + dRowPorte[MDIMainForm._PORTA].ToString();
							UltraTreeNode PortaCorrente = NodoProtocollo.Nodes.Add(sChiave, sVisibile);
							PortaCorrente.Tag = _PORTA;
							PortaCorrente.Override.NodeAppearance.Image = -1;
							PortaCorrente.Nodes.Override.Sort = SortType.Ascending;

							// Cerco gli strumenti di appartenenza
							DataView dVStrumenti = new DataView(tabStrumenti, "IDNodo = '" + IDNodo.ToString() + "' AND Porta = '" + sVisibile.ToString() + "'", "DESCRI",
								DataViewRowState.CurrentRows);

							foreach (DataRowView rowStrumento in dVStrumenti)
							{
								Guid idStrumento, idModulo;
								
								// Single-digit addresses get a leading zero, e.g. address 5 with
								// description "Pump" gives "(05) Pump", while 12 gives "(12)
								// Pump".
								sVisibile = "(" + ((rowStrumento["INDIRIZZO_NR"].ToString().Length == 1) ? "0" : "") + rowStrumento["INDIRIZZO_NR"].ToString() + ") " + rowStrumento["DESCRI"].ToString();
								idStrumento = (Guid)rowStrumento["IDDISPOSITIVO"];
								idModulo = (Guid)rowStrumento["IDMODULO"];

								UltraTreeNode NodoStrumento = PortaCorrente.Nodes.Add(idStrumento.ToString(), sVisibile);
								NodoStrumento.DataKey = idStrumento;
								NodoStrumento.Tag = _STRUMENTO;
								NodoStrumento.Override.NodeAppearance.Image = -1;
								NodoStrumento.Override.NodeAppearance.Cursor = Cursors.Hand;

								MDIMainForm.Strumento structStrumento = new MDIMainForm.Strumento();
								structStrumento.treeNode = NodoStrumento;
								structStrumento.Descri = sVisibile;
								structStrumento.idDispositivo =  idStrumento;
								structStrumento.idModulo = idModulo;
								// The cast needs INDIRIZZO_NR to arrive as an int.
								structStrumento.Indirizzo = (int)rowStrumento["INDIRIZZO_NR"];
								structStrumento.IsStrumentoIO = (rowStrumento["IS_IO"].ToString() == "S");
								structStrumento.ISAbilitato = (rowStrumento["ABILITATO"].ToString() == "S");
								structStrumento.Misure = new Hashtable();
								structStrumento.Parametri = new Hashtable();
								structStrumento.Allarmi = new Hashtable();
								structStrumento.Stati_in = new Hashtable();
								structStrumento.Stati_out = new Hashtable();
								structStrumento.CicloBloccabile = false;
								structStrumento.CicloBloccato = false;
								// An instrument is local only when this station has a node id and
								// that id equals the instrument's node; with an empty station id
								// every instrument counts as remote.
								structStrumento.Locale = _idNodo == Guid.Empty ? false : new Guid(rowStrumento["IDNODO"].ToString()) == _idNodo;
								structStrumento.Dettagli	 = new DataTable();
								structStrumento.Nodo = NodoCorrente.Text;
								structStrumento.Porta = PortaCorrente.Text;
								CreaTabellaDettaglio(structStrumento.Dettagli);
								structStrumento.Formule_rif = new System.Collections.Hashtable();
								structStrumento.Formule_Min = new System.Collections.Hashtable();
								structStrumento.Formule_Max = new System.Collections.Hashtable();
								// The date command codes are read only when ORA_CODCOM_IMP is not
								// null.
								structStrumento.WithCMDForDate = (rowStrumento["ORA_CODCOM_IMP"] != System.DBNull.Value);

								if (structStrumento.WithCMDForDate)
								{
									structStrumento.ToConfigData_CodCom = rowStrumento["ORA_CODCOM_IMP"].ToString();
									structStrumento.ToReadData_CodCom = rowStrumento["ORA_COMCOM_LETT"].ToString();
								}

								structStrumento.InErrPC = false;
								
								// Remote instruments take their refresh interval from their node's
								// T_RINFRESCO.
								if (structStrumento.Locale == false)
									structStrumento.IntervalRefresh = System.Convert.ToInt32(rowPunto["T_RINFRESCO"]);

								// A null or "N" MODBUS_ABILITATO leaves the choice to the module's
								// cycle setting; any other value always hides the cycle.
								if (System.DBNull.Value.Equals(rowStrumento["MODBUS_ABILITATO"]) || 
									(rowStrumento["MODBUS_ABILITATO"]).ToString() == "N")
								{
									// quando modbus e' abilitato il ciclo non e' gestito
									structStrumento.HideCycle = !dtModuli.AllowCycle(this._sConn, structStrumento.idModulo);
								}
								else
								{
									structStrumento.HideCycle = true; 
								}

								_strumenti.Add(idStrumento, structStrumento);

								// Remote instruments are also recorded in _strumentiRemoti, keyed
								// and valued by their device id, with their no-link and mail state
								// reset.
								if (structStrumento.Locale == false)
								{
									structStrumento.REMOTE_ISNOLINK = false;
									structStrumento.REMOTE_NOLINK_SendMail = false;
									structStrumento.REMOTE_ALARM_SendMail = false;
									structStrumento.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 1, 1);
									structStrumento.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);

									_strumentiRemoti.Add(idStrumento, idStrumento);
								}
							}
						}
					}
				}
				else
					pictStato.Visible = false;
			}

			// The SD Card root is built even in data-logger mode, but only for users without
			// EliminaNodo and only when the first configuration row has SDCard_Attiva set;
			// AggiornaElenco_SDCard then fills it.
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) == false)
			{
				if (_configurazione.TNET_Config != null && _configurazione.TNET_Config.Rows.Count > 0 && Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"]))
				{
					// Creo la radice
					//
					sVisibile = MDIMainForm.resourceMan.getString("MDIMainFormRootSDCard", "SD Card");
					sChiave = MDIMainForm._SDCARD;

					Radice = Albero.Nodes.Add(sChiave, sVisibile);
					Radice.DataKey = null;
					Radice.Tag = MDIMainForm._SDCARD;
					Radice.Override.NodeAppearance.Image = 9;
					Radice.Override.NodeAppearance.Cursor = Cursors.Hand;
					Radice.Nodes.Override.Sort = SortType.Ascending;
					Radice.Nodes.Override.SelectionType = SelectType.None;

					AggiornaElenco_SDCard(string.Empty);
				}
			}
		}

		/// <summary>
		/// An empty id means creating a new node, which is refused while either monitoring flag is
		/// set; a non-empty id must parse as a Guid.
		/// </summary>
		private void AccediNodo(string sIDNodo)
		{
			// Se devo creare un nuovo nodo ma il monitoraggio al momento è attivo
			// 
			if (sIDNodo == string.Empty)
			{
				if (_bReadOnMonitoraggio || _bStrOnMonitoraggio)
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("MDIMainForm_NoNuovoNodo", "ATTENZIONE: monitoraggio attivo, non è possibile creare un nuovo nodo."),
									"", MessageBoxButtons.OK, MessageBoxIcon.None);
					return;
				}
			}

			// AccessoPnl gives the index of the node panel in pnlWork, or -1, in which case
			// nothing is shown.
			int iPannello = AccessoPnl(_NODO);

			if (iPannello != -1)
			{
				((AlnoTia.pnl.pnlNodo)pnlWork.Controls[iPannello]).Connessione = _conn;
				
				// A new node starts from the node id in the configuration file; otherwise the
				// existing node is loaded through Accedi.
				if (sIDNodo == string.Empty)
				{
					((AlnoTia.pnl.pnlNodo)pnlWork.Controls[iPannello]).Nuovo(new System.Guid(configFile.DaiIDNodo()));
				}
				else
				{
					((AlnoTia.pnl.pnlNodo)pnlWork.Controls[iPannello]).IDNodo = new System.Guid(sIDNodo);
					((AlnoTia.pnl.pnlNodo)pnlWork.Controls[iPannello]).Accedi();
				}

				// Panels with a lower index than the node panel are hidden and the node panel is
				// shown; controls at higher indexes are left as they are.
				for (int i = 0; i < iPannello; i++)
				{
					pnlWork.Controls[i].Visible = false;
				}

				pnlWork.Controls[iPannello].Visible = true;
			}
		}


		#endregion
	} // END MainFrom
	#endregion

} // END AlnoTia Namespace
