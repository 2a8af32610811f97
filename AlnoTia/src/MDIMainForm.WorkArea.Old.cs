/*
 * Manages the main form's work area, the pnlWork container where controls beyond the fixed base
 * count are the open work panels and the topmost such control is the current one. Tree selections
 * and explorer-menu commands pass through OperazioneConsentita and AccessoPnl to open a user or
 * setup panel, hide every control below it and show it. ChiudiCurrentWorkPanel closes the current
 * panel after checking for unsaved changes or running deletions, then MostraPannelloLavoro brings
 * back the TPC, SD-card or synoptic view. The shared fields _iNrCtrl, _iCTRLNr_* and
 * _iSinottico_PannelloAttivo hold the base control count and the indexes of those fixed views
 * inside pnlWork.Controls.
 */
using System ;
using System.Diagnostics ;
using System.Collections ;
using System.Windows.Forms ;
using System.Data ;
using RBGroup = PeltaDex.clsResourceLanguageManagement ;
using Sistema = PeltaDex.clsSistema ;
using DBLibrary.Connessione ;
using DBLibrary.Dati ;
using AlnoTia.pnl;
using AlnoTia.main ;

namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Parts of the required web service version, joined by compatibileWS as
		/// "major.minor.build" and compared numerically one part at a time.
		/// </summary>
		private const string	WS_CORRENTE_MAJOR						= "2019";
		private const string	WS_CORRENTE_MINOR						= "06";
		private const string	WS_CORRENTE_BUILD						= "01";
		/// <summary>
		/// Names of the fixed view panels; ChiudiCurrentWorkPanel skips controls with these names
		/// when it looks for the work panel to close.
		/// </summary>
		private const string	_PNLUSER										= "WT_pnlUser";
		private const string	_PNLTPC											= "WT_pnlTPC";
		private const string  _PNLSDCARD_TPC             				= "WT_pnlSDCARD_TPC";
		private const string  _PNLSINOTTICO             				= "WT_pnlSINOTTICO";
		private const string	_NODO												= "NODO";
		private const string	_STRUMENTO									= "STRUMENTO";
		/// <summary>
		/// When true, a "TPC" request is shown as the SDCARD_TPC panel, and setup uses
		/// pnlSetupSDOnly instead of pnlSetup.
		/// </summary>
		private bool				_bOnlyDatalogger							= false;
		public static RBGroup resourceMan ;
		private pnlTPC _pnlTPC;
		private DBConnection _conn;
		private bool _currStrumMon = false;
		//HASP key
		private AlnoTia.SmartKey.SendToKey _Key = null;
		//SINOTTICO
		private pnlSinottico _pnlSinottico;

		private C1.Win.C1Command.C1CommandHolder wt_CommandHolder;
		private System.Windows.Forms.Panel pnlWork;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_mnuExplorer;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pnlMonitoraggio;
		private Infragistics.Win.UltraWinTree.UltraTree AlberoStrumenti;
		private Infragistics.Win.UltraWinTree.UltraTree AlberoUtenti;
		/// <summary>
		/// Keyed by each Strumento's idDispositivo, which is the key EliminaDaElenco passes to
		/// Remove.
		/// </summary>
		private System.Collections.Hashtable _strumenti;
		private string _currStrument = "";
		//SINOTTICO
		private bool _bSinottico_abilitato = true;
		/// <summary>
		/// Flipped between the two values by pnlTPC_OnCambiaVista; MostraPannelloLavoro reads it
		/// only when the synoptic is enabled and its index is not -1.
		/// </summary>
		private short _iSinottico_PannelloAttivo = 2;		//1=TPC, 2=SIN
		public static XML.XMLConfig configFile ;
		/// <summary>
		/// Indexes into pnlWork.Controls of the fixed view panels; a value of -1 makes
		/// MostraPannelloLavoro skip that panel.
		/// </summary>
		private int _iCTRLNr_TPC;
		private int _iCTRLNr_TPCSD;
		private int _iCTRLNr_Sinottico;
		/// <summary>
		/// Number of controls pnlWork holds when no work panel is open; WorkingAreaInactive
		/// compares the live count with this value.
		/// </summary>
		private static int _iNrCtrl;
		/// <summary>
		/// When true, alarm updates from the instrument info panel also request a monitoring
		/// refresh.
		/// </summary>
		private static bool _bStrOnMonitoraggio = false;

		#region METODI di VISUALIZZAZIONE DINAMICA
		/// <summary>
		/// Brings the children of the first root node of AlberoUtenti into line with the dtUser
		/// list: existing nodes get their caption updated, new IDs get a node keyed by the ID
		/// string, and nodes whose ID is no longer listed are removed.
		/// </summary>
		private void AggiornaUtenti()
		{
			dtUser o = new dtUser(_conn);
			DataTable tabella = o.DaiElenco(true);

			//Aggiungo solo i nuovi utenti
			Infragistics.Win.UltraWinTree.UltraTreeNode m;
			foreach(DataRow riga in tabella.Rows)
			{
				m	= AlberoUtenti.GetNodeByKey(riga["ID"].ToString());
				if ( m != null )
				{
					//già in lista, verifico che non siano cambiate le descrizioni
					m.Text = riga["COGNOME"].ToString() + " " + riga["NOME"].ToString() ;
				}
				else
				{
					//aggiungo
					string sCaption = riga["COGNOME"].ToString() + " " + riga["NOME"].ToString() ;
					string key = riga["ID"].ToString() ;
					// The ID must be a GUID string, or the Guid constructor throws; the Guid
					// stored in DataKey is what the removal pass and Users_Root rely on.
					Guid ibd = new Guid( riga["ID"].ToString() );
					m = AlberoUtenti.Nodes[0].Nodes.Add(key, sCaption);
					m.DataKey = ibd ;
				}
			}

			//Rimuovo gli utenti che non esistono più
			for(int k = AlberoUtenti.Nodes[0].Nodes.Count - 1; k >= 0; k--)
			{
				Infragistics.Win.UltraWinTree.UltraTreeNode r = AlberoUtenti.Nodes[0].Nodes[k];
				// DataRowCollection.Find needs a primary key on the table and matches it against
				// the Guid held in DataKey.
				DataRow rw = tabella.Rows.Find(r.DataKey) ;
				if ( rw == null )
				{
					r.Remove();
				}
			}

			// If a user panel is open, its node is selected again so the tree matches the panel
			// after the refresh.
			int pnl = -1 ;
			if ( this.FindPanel(_PNLUSER, out pnl) )
			{
				//Aggiorno il pannello di controllo utenti aperto
				pnlUser p = (pnlUser) this.pnlWork.Controls[pnl];
				m = this.AlberoUtenti.GetNodeByKey(p.IDUser);
				if ( m != null)
				{
					m.Selected = true;
				}
			}
		}
		#endregion

		#region evento su menu explorer
		private void Users_New(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			AccediUtente(string.Empty);
		}

		/// <summary>
		/// User nodes carry a Guid DataKey, so a single selected node with a null DataKey is the
		/// root; only then are the command and the MNU_CONFIG_USER explorer group shown.
		/// </summary>
		private void Users_Root(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			if ( this.AlberoUtenti.SelectedNodes.Count == 1 && this.AlberoUtenti.SelectedNodes[0].DataKey == null)
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
			this.wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Visible = e.Visible;
		}

		/// <summary>
		/// Selecting the root (null DataKey) opens nothing, and selection is ignored while
		/// OperazioneConsentita refuses.
		/// </summary>
		private void AlberoUtenti_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
		{
			if ( this.AlberoUtenti.SelectedNodes.Count == 0)
				return;
			if ( !OperazioneConsentita() )
				return;

			if ( this.AlberoUtenti.SelectedNodes[0].DataKey != null)
				AccediUtente(this.AlberoUtenti.SelectedNodes[0].DataKey.ToString());
		}

		/// <summary>
		/// Only the topmost control in pnlWork is checked, and only when there are at least two
		/// controls. A setup panel with a deletion running blocks the action, and the instrument
		/// tree selection is cleared.
		/// </summary>
		private bool OperazioneConsentita()
		{
			int i = this.pnlWork.Controls.Count - 1;
			bool trovato = false;

			if ( i > 0 && trovato == false)
			{
				try
				{
					// The cast to wt_panel throws for any other control type; that exception lands
					// in the catch below.
					if ( ((wt_panel)this.pnlWork.Controls[i]).Tipo  == "SETUP"  )
					{
						trovato = true ;
						//su datalogger controllo SETUP_SDONLY a differenza di altri dispositivi con SETUP (pnlSetup)
						if(((this._bOnlyDatalogger && ((pnlSetupSDOnly)this.pnlWork.Controls[i]).DeleteInEsecuzione)) ||
							(!this._bOnlyDatalogger && ((pnlSetup)this.pnlWork.Controls[i]).DeleteInEsecuzione))
						{
							MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning );
							this.AlberoStrumenti.SelectedNodes.Clear();
							return false ;
						}
					}
				}
				catch(Exception xerr)
				{
					// A failed check is logged and treated as allowed.
					STR_OnShowMessage("OperazioneConsentita: " + xerr.Message + " - " + xerr.Source.ToString() + " - " + xerr.StackTrace + " " + xerr.InnerException, false);
					return true ;
				}
			}

			return true ;
		}

		/// <summary>
		/// An empty ID starts a new user, and any other ID loads that user. Every control below the
		/// panel's index, the fixed views included, is then hidden so that only the user panel is
		/// visible.
		/// </summary>
		private void AccediUtente(string sIDUser)
		{
			if ( !OperazioneConsentita() )
				return ;

			int i = AccessoPnl("UTENTE");
			if ( i != -1 )
			{
				((pnlUser)this.pnlWork.Controls[i]).Connessione = _conn;
				if ( sIDUser == string.Empty)
					((pnlUser)this.pnlWork.Controls[i]).Nuovo();
				else
				{
					((pnlUser)this.pnlWork.Controls[i]).IDUser = sIDUser ;
					((pnlUser)this.pnlWork.Controls[i]).Accedi();
				}
				for(int j = 0; j < i; j++)
				{
						this.pnlWork.Controls[j].Visible = false;
				}
				((pnlUser)this.pnlWork.Controls[i]).Visible = true ;
			}
		}

		private void AccediSetup()
		{
			// The datalogger build opens pnlSetupSDOnly under the type "SETUP_SDONLY"; other
			// builds open pnlSetup, which is told whether the key is present.
			int i = AccessoPnl(  _bOnlyDatalogger?"SETUP_SDONLY":"SETUP"  );
			if ( i != -1 )
			{
				//su datalogger non apro SETUP (pnlSetup)
				if(_bOnlyDatalogger)
				{
					((pnlSetupSDOnly)this.pnlWork.Controls[i]).Connessione = _conn;
					((pnlSetupSDOnly)this.pnlWork.Controls[i]).Accedi();
				}
				else
				{
					((pnlSetup)this.pnlWork.Controls[i]).Connessione = _conn;
					((pnlSetup)this.pnlWork.Controls[i]).Accedi(_Key.Exist);
				}
				for(int j = 0; j < i; j++)
				{
					this.pnlWork.Controls[j].Visible = false;
				}
				this.pnlWork.Controls[i].Visible = true ;
			}
		}

		private void Configura(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			AccediSetup();
		}
		#endregion

		#region CONTROLLO MENU CONTESTUALE
		/// <summary>
		/// Creates a command and appends a link to it on myCm, creating the menu first if myCm is
		/// null, then attaches the menu to ctrlTarget. Returns the new link's index, so a first
		/// call with null gives 0 and a second call with the same menu gives 1; any error is logged
		/// and gives -1.
		/// </summary>
		private int CreaMenuContestuale(string sCaption, int indexImage, Control ctrlTarget, ref C1.Win.C1Command.C1ContextMenu myCm)
		{
			try
			{
				C1.Win.C1Command.C1Command cmd = wt_CommandHolder.CreateCommand() ;
				cmd.Text = sCaption;
				cmd.ImageIndex = indexImage;

				if (myCm == null )
				{
					//Nuovo altrimenti aggiungo. Sarà il caller a rilasciare la risorsa.
					myCm = this.wt_CommandHolder.CreateCommand(typeof(C1.Win.C1Command.C1ContextMenu)) as C1.Win.C1Command.C1ContextMenu;
				}
				myCm.CommandLinks.Add(new C1.Win.C1Command.C1CommandLink(cmd));
				wt_CommandHolder.SetC1ContextMenu(ctrlTarget, myCm);
				return myCm.CommandLinks.Count - 1;
			}
			catch(Exception xerr)
			{
				STR_OnShowMessage("CreaMenuContestuale: " + xerr.Message + " - " + xerr.Source.ToString() + " - " + xerr.StackTrace + " " + xerr.InnerException, false);
				return -1;
			}
		}
		#endregion

		#region gestione pannello Monitoraggio
		/// <summary>
		/// Forwards a cycle start or stop to the TPC panel and, only when the synoptic is enabled,
		/// to the synoptic panel.
		/// </summary>
		private void pnlMon_OnAggiornaStatoCiclo(Guid IDDisp, bool bAvviato)
		{
			if (_pnlTPC != null)
			{
				_pnlTPC.Ciclo(IDDisp.ToString(), bAvviato);
			}
			if ((_bSinottico_abilitato == true) && (_pnlSinottico != null))
			{
				_pnlSinottico.Ciclo(IDDisp.ToString(), bAvviato);
			}

		}
		//Chiusura per evento lanciato da pannello monitoraggio
		private void ChiudiPnlMon()
		{
			// The root is selected even when the close was refused, unlike
			// EventoChiudiCurrentWorkPanel, which selects it only on success.
			ChiudiCurrentWorkPanel();
			SelezionaRoot();
		}
		private void EventoChiudiCurrentWorkPanel()
		{
			if(ChiudiCurrentWorkPanel())
			{
				SelezionaRoot();
			}
		}

		//evento da codice
		private void ChiudiWorkPanel()
		{
			// Calls from another thread are queued to the UI thread with BeginInvoke; the queued
			// call then takes the else branch.
			if (this.InvokeRequired)
			{
				// evento asincrono
				ChiudiWorkPanelCbk cbk = new ChiudiWorkPanelCbk(ChiudiWorkPanel);
				this.BeginInvoke(cbk);
			}
			else
			{
				// Evento spontaneo
				ChiudiPnlMon();
			}
		}
		/// <summary>
		/// Returns false when the user must save first or a command or deletion is still running,
		/// and true otherwise, including when no work panel is open.
		/// </summary>
		private bool ChiudiCurrentWorkPanel()
		{
			if ( !WorkingAreaInactive() )
			{
				int il = -1;
				int pnl = this.pnlWork.Controls.Count-1;
				// Scans downward from the top, skipping the fixed views and the monitoring picture
				// box. Index 0 is never examined, so with [base..., TPC, user panel] il becomes
				// the last index.
				while( il == -1 && pnl > 0 )
				{
					if(this.pnlWork.Controls[pnl].Name == _PNLSDCARD_TPC)
					{
					  pnl--;
					}
					else if (this.pnlWork.Controls[pnl].Name == _PNLTPC)
					{
						pnl--;
					}
					else if(this.pnlWork.Controls[pnl].Name == _PNLSINOTTICO)
					{
						pnl--;
					}
					else if (this.pnlWork.Controls[pnl].Name == pnlMonitoraggio.Name)
					{
						pnl--;
					}
					else
					{
						il = pnl;
					}
				}
				if ( il != -1 )
				{
					// For a modified panel, answering Yes asks the user to save first and cancels
					// the close; answering No discards the changes.
					if ( ((wt_panel)this.pnlWork.Controls[il]).Modificato )
					{
						if ( MessageBox.Show(resourceMan.getString(this.Name + "SaveQuestion", "Attenzione: vuoi salvare l'informazione?"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
						{
							MessageBox.Show(resourceMan.getString(this.Name + "SaveInfo", "Attenzione: prima di continuare effettuare l'operazione di salvataggio"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
							return false;
						}
					}
					else
					{
						if (((wt_panel)this.pnlWork.Controls[il]).Tipo == "MONITORAGGIO")
						{
							if (((pnlStrumento)this.pnlWork.Controls[il]).ComandoInInvio)
							{
								MessageBox.Show(resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Delete DB in esecuzione"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return false ;
							}
						}
						//controllo anche su pnlSetupSDOnly su datalogger
						if(((wt_panel)this.pnlWork.Controls[il]).Tipo == "SETUP"  )
						{
							if(((this._bOnlyDatalogger && ((pnlSetupSDOnly)this.pnlWork.Controls[pnl]).DeleteInEsecuzione)) ||
								(!this._bOnlyDatalogger && ((pnlSetup)this.pnlWork.Controls[pnl]).DeleteInEsecuzione))
							{
								MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return false ;
							}
						}

						if (((wt_panel)this.pnlWork.Controls[il]).Tipo == "STRUMENTO" )
						{
							if ( ((pnlInfoStrumento) this.pnlWork.Controls[il]).DeleteInEsecuzione)
							{
								MessageBox.Show(resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return false ;
							}
						}
					}
					// The base view is shown before the panel is hidden, so the area is never left
					// empty.
					MostraPannelloLavoro("TPC");

					this.pnlWork.Controls[il].Visible = false ;
					switch(((wt_panel)this.pnlWork.Controls[il]).Tipo)
					{
					case "UTENTE":
						this.AlberoUtenti.SelectedNodes.Clear();
						break;
					case "MONITORAGGIO":
						_currStrument = string.Empty;
						_currStrumMon = false;
						break;
					case "STRUMENTO":
					case "NOLINK":
					case "ERRORMODE":
					case "DISABLED":
						_currStrument = string.Empty;
						break;
					}
					// Monitoring panels are only taken out of the collection, while other panels
					// are disposed, which also removes them from pnlWork.
					if (((wt_panel)this.pnlWork.Controls[il]).Tipo == "MONITORAGGIO" )
					{
						this.pnlWork.Controls.RemoveAt(il);
					}
					else
					{
						this.pnlWork.Controls[il].Dispose();
					}
				}
				else
				{
					MostraPannelloLavoro("TPC");
				}
			}

			return true ;
		}

		private void MostraPannelloLavoro(string TipoPannello)
		{
			try
			{
				// On a datalogger, "TPC" becomes "SDCARD_TPC". In the TPC case the synoptic is
				// chosen when it is enabled, present and active (value 2); otherwise the TPC panel
				// is shown, and an index of -1 shows nothing. Any exception is swallowed.
				if(this._bOnlyDatalogger && TipoPannello == "TPC")
					TipoPannello = "SDCARD_TPC";
				switch(TipoPannello)
				{
				case "SDCARD_TPC":
			  if((this._iCTRLNr_TPCSD > -1) )
				{
							this.pnlWork.Controls[_iCTRLNr_TPCSD].Visible = true;
					}
					break;
				case "TPC":
					int il = _iCTRLNr_TPC;
					if((this._bSinottico_abilitato == true) && (_iCTRLNr_Sinottico > -1))
					{
						il = this._iSinottico_PannelloAttivo == 2 ? this._iCTRLNr_Sinottico : this._iCTRLNr_TPC;
					}

					if(il > -1 )
					{
						this.pnlWork.Controls[il].Visible = true;
					}
					break;
				}
			}
			catch
			{
			};
		}

		private void pnlInfoStrum_OnAggiornaAllarmi()
		{
			if ( _bStrOnMonitoraggio)
				STR_OnMonitoringRefreshRequired();
		}

		/// <summary>
		/// Ignored while no work panel is open. For nodes, the serial ports are reset before the
		/// node list is reloaded.
		/// </summary>
		private void AggiornaElenco(string sTipo)
		{
			if ( WorkingAreaInactive() )
				return ;

			switch(sTipo)
			{
				case "UTENTE":
					AggiornaUtenti();
					break;
				case MDIMainForm._NODO:
					ResettaPorteSeriali();
					AggiornaNodi();
					break;
				case MDIMainForm._STRUMENTO:
					AggiornaStrumenti();
					break;
			}
		}

		private void AggiornaLingua(string stipo)
		{
			// For instruments, the SD-card list is refreshed instead of the culture; any other
			// type reloads the culture from the config file.
			if (stipo == MDIMainForm._STRUMENTO)
			{
				this.AggiornaElenco_SDCard(stipo);
				return;
			}

			resourceMan.setCulture(MDIMainForm.configFile.DaiLingua());
		}

		private void EliminaDaElenco(string sTipo, string sID)
		{
			if ( WorkingAreaInactive() )
				return ;

			switch(sTipo)
			{
				case MDIMainForm._NODO:
					AggiornaNodi();
					break;
				case MDIMainForm._STRUMENTO:
					bool bTrovato = false;
					// The loop stops right after the first match, because moving a Hashtable
					// enumerator on after Remove throws InvalidOperationException.
					IDictionaryEnumerator myEnumerator = this._strumenti.GetEnumerator();
					while( !bTrovato && myEnumerator.MoveNext() )
					{
						if(((Strumento)myEnumerator.Value).idDispositivo.ToString() == sID)
						{
							((Strumento)myEnumerator.Value).treeNode.Remove();
							this._strumenti.Remove(((Strumento)myEnumerator.Value).idDispositivo) ;
							bTrovato = true;
						}
					}
					break;
			}
		}

		private void pnlTPC_OnApriStrumento(string sID)
		{
			this.AlberoStrumenti.Focus();
			string key = sID ;
			// Selects the instrument node and expands it and its four ancestors; the node must sit
			// at least four levels deep, or a null Parent throws.
			Infragistics.Win.UltraWinTree.UltraTreeNode n = AlberoStrumenti.GetNodeByKey(key) ;
			if ( n != null)
			{
				n.Selected = true;
				n.ExpandAll();
				n.Parent.Expanded = true;
				n.Parent.Parent.Expanded = true;
				n.Parent.Parent.Parent.Expanded = true;
				n.Parent.Parent.Parent.Parent.Expanded = true;
			}
		}

		void pnlTPC_OnCambiaVista(string sIDNuovaVista)
		{
			// Saves the index of the view shown now, flips the value between 1 and 2, shows the
			// new view and hides the old one. For example, with the value 2 the synoptic is hidden
			// and the TPC panel is shown.
			int iCTRLNr = _iSinottico_PannelloAttivo == 2 ? _iCTRLNr_Sinottico : _iCTRLNr_TPC;
			_iSinottico_PannelloAttivo = (short)(_iSinottico_PannelloAttivo == 2 ? 1 : 2);
			MostraPannelloLavoro("TPC");	//Attivo il pannello della nuova vista
			if (iCTRLNr > -1)
			{
				this.pnlWork.Controls[iCTRLNr].Visible=false;
			}
		}

		/// <summary>
		/// Same as pnlTPC_OnApriStrumento, except that only the direct parent is expanded.
		/// </summary>
		private void pnlSD_OnApriStrumento(string sID)
		{
			Infragistics.Win.UltraWinTree.UltraTreeNode treeNode;
			this.AlberoStrumenti.Focus();
			string key = sID ;
			treeNode = AlberoStrumenti.GetNodeByKey(key) ;
			if ( treeNode != null)
			{
				treeNode.Selected = true;
				treeNode.ExpandAll();
				treeNode.Parent.Expanded = true;
			}
		}
		#endregion

		#region VERIFICA COMPATIBILITA' DB e WS
		/// <summary>
		/// verifica se la versione attuale del WS è compatibile con quella richiesta dal programma
		/// </summary>
		private bool compatibileWS(ref string sWSver, ref string sWSReq)
		{
			// "NULL" or an exact match counts as compatible and "ERR" as incompatible. Otherwise
			// the string is parsed as major.minor.build: "2019.07.00" passes because the minor 7
			// is above 6, while "2019.06.00" fails because the build 0 is below 1.
			sWSReq = WS_CORRENTE_MAJOR + "." + WS_CORRENTE_MINOR + "." + WS_CORRENTE_BUILD;

			string sWSCorrente = AlnoTia.WSConfiguration.clsWSVersion.GetWSVersion();
			sWSver = sWSCorrente;
			if (sWSCorrente == "NULL" || sWSCorrente == sWSReq)
				return true;
			else if(sWSCorrente == "ERR")
				return false;

			int Major=0, Minor=0, Build=0;
			int pos1=0,pos2=0;

			bool bret=false;


			//ricavo le variabili Major, Minor e Build
			pos1 = sWSCorrente.IndexOf('.',0);
			Major = System.Convert.ToInt16(sWSCorrente.Substring(0,pos1));
			pos2 = sWSCorrente.IndexOf('.',pos1+1);
			Minor = System.Convert.ToInt16(sWSCorrente.Substring(pos1+1,pos2-(pos1+1)));
			Build = System.Convert.ToInt16(sWSCorrente.Substring(pos2+1));


			if (Major > System.Convert.ToInt16(WS_CORRENTE_MAJOR))
			{
				bret = true;
			}
			else if (Major == System.Convert.ToInt16(WS_CORRENTE_MAJOR))
			{
				if (Minor > System.Convert.ToInt16(WS_CORRENTE_MINOR))
				{
					bret=true;
				}
				else if ((Minor == System.Convert.ToInt16(WS_CORRENTE_MINOR)) && (Build>=System.Convert.ToInt16(WS_CORRENTE_BUILD)))
				{
					bret=true;
				}
			}


			return bret;
		}
		/// <summary>
		/// Verifica se il DB è compatibile con la versione di software corrente.
		/// </summary>


		private bool compatibileDB()
		{
			bool bret = false;
			try
			{
				dtRelease r = new dtRelease(_conn);

				string sRelDB = r.DaiRel();
				//ricavo le variabili di release ideale
				int Major=2021;
				int Minor=1;
				int Build=2;

				int Major1=0, Minor1=0, Build1=0;
				int pos1=0,pos2=0;

				//ricavo le variabili dalla release di database
				pos1 = sRelDB.IndexOf('.',0);
				Major1 = System.Convert.ToInt16(sRelDB.Substring(0,pos1));
				pos2 = sRelDB.IndexOf('.',pos1+1);
				Minor1 = System.Convert.ToInt16(sRelDB.Substring(pos1+1,pos2-(pos1+1)));
				Build1 = System.Convert.ToInt16(sRelDB.Substring(pos2+1));


				if (_bOnlyDatalogger)
				{
				if (Major1 > Major)
				{
						bret = true;
				}
				else if (Major1 == Major)
				{
					if (Minor1 > Minor)
					{
						bret=true;
					}
					else if ((Minor1 == Minor) && (Build1>=Build))
					{
						bret=true;
						}
					}
				}
				else
				{
					if (Major1 > Major)
					{
						bret = true;
					}
					else if (Major1 == Major)
					{
						if (Minor1 > Minor)
						{
							bret=true;
						}
						else if ((Minor1 == Minor) && (Build1>=Build))
						{
						bret=true;
					}
					}
				}
			}
			catch(Exception xerr)
			{
				STR_OnShowMessage("compatibileDB: " + xerr.Message	+" - " + xerr.Source.ToString() + " - " + xerr.StackTrace + " " + xerr.InnerException, false);
			}
			return bret;
		}
		#endregion
		/// <summary>
		/// True when no work panel sits above the base controls.
		/// </summary>
		private bool WorkingAreaInactive()
		{
			return	this.pnlWork.Controls.Count == _iNrCtrl;
		}

		/// <summary>
		/// Returns the index of a panel of the requested type, or -1 when the user must save first.
		/// With a work panel open, the panel at the index CreaPanel returns is checked for unsaved
		/// changes. If its type differs from the request, it is hidden and dropped, and CreaPanel
		/// is called again.
		/// </summary>
		private int AccessoPnl(string sTipoPanel)
		{
			int pnl = -1;
			if ( WorkingAreaInactive() )
			{
				//Nessun pannello attivo, aggiungo quello corrente
				pnl = CreaPanel(sTipoPanel) ;
			}
			else
			{
				pnl = this.CreaPanel(sTipoPanel);
				if ( ((wt_panel)this.pnlWork.Controls[pnl]).Modificato )
				{
					if ( MessageBox.Show(resourceMan.getString(this.Name + "SaveQuestion", "Attenzione: vuoi salvare l'informazione?"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
					{
						MessageBox.Show(resourceMan.getString(this.Name + "SaveInfo", "Attenzione: prima di continuare effettuare l'operazione di salvataggio"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
						pnl = -1;
					}
				}

				if ( pnl != -1) 
				{
					if(((wt_panel)this.pnlWork.Controls[pnl]).Tipo !=  sTipoPanel)
					{
						//Chiudo pannello corrente
						pnlWork.Controls[pnl].Visible=false;	//non è necessario il mostra, lo farà il chiamante se richiesto
						// Dropping a monitoring panel also clears the current instrument state, as
						// ChiudiCurrentWorkPanel does.
						if (((wt_panel)this.pnlWork.Controls[pnl]).Tipo == "MONITORAGGIO" )
						{
							this.pnlWork.Controls.RemoveAt(pnl);
							this._currStrumMon = false;
							this._currStrument = string.Empty;
						}
						else
						{
							this.pnlWork.Controls[pnl].Dispose();
						}
						//Apro nuovo pannello
						pnl = this.CreaPanel(sTipoPanel);
					}
				}
			}
			return pnl;
		}
	}
}
