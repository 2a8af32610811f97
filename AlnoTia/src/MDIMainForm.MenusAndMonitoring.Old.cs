/*
 * Handles the main form's instrument tree: what happens when a node is selected, which
 * context-menu commands are visible, what the menu clicks do, starting and stopping monitoring,
 * and callbacks raised from worker threads. Selecting a node acts on its Tag string (root,
 * instrument, SD card instrument or SD card) and either shows a work panel or opens a
 * per-instrument view chosen from the node's icon. Each CommandStateQuery handler works out
 * command visibility from the user's authorizations, the single selected node and whether that
 * node belongs to the local node _idNodo, and often copies the result onto an explorer menu group.
 * GestioneMonitoraggio either starts or stops local acquisition through _str.Monitoraggio or falls
 * back to database polling, then resets the tree, TPC and synoptic views and relabels the
 * monitoring menu. The STR_On* callbacks move themselves onto the UI thread with BeginInvoke
 * before they touch any control.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Timers;
using System.Management;
using System.Net.NetworkInformation;

using C1.Win.C1Command;

using Utility = AlnoTia.Dati.Utility;
using COSTANTI = AlnoTia.Dati.COSTANTI;

using DBLibrary.Dati;
using BLLibrary;
using AlnoTia.Utilities;


namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region gestione comandi
		
		#region Funzioni base per il menù
		/// <summary>
		/// Acts on the first newly selected node by its Tag string. An empty selection or a null
		/// Tag does nothing. Errors in the instrument and SD card branches are shown in a message
		/// box and also logged through STR_OnShowMessage.
		/// </summary>
		private void 
		AlberoStrumenti_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
		{
			// if this event was raised as a result of the selections
			// being clear, we will not do anything 
			if (e.NewSelections.Count == 0)
				return;

			// if the item is not a category, get out.
			if (e.NewSelections[0].Tag == null)
				return;

            // For the root, the TPC panel is shown only if it exists and the control at index 1 of
            // pnlWork is hidden. Every other work control is then hidden, so re-selecting the root
            // while that control is visible leaves the current panel alone.
            if (e.NewSelections[0].Tag.ToString() == _ROOT)
            {
                if (_pnlTPC != null)
                {
                    if (!pnlWork.Controls[1].Visible)
                    {
                        for (int i = 0; i < pnlWork.Controls.Count; i++)
                            pnlWork.Controls[i].Visible = false;

                        MostraPannelloLavoro("TPC");
                        return;
                    }
                }
            }
            // The node's DataKey is used as the key into _strumenti. A missing entry gives a null
            // str, so the str.idDispositivo access throws, and the catch below handles it.
            if (e.NewSelections[0].Tag.ToString() == _STRUMENTO)
            {
                try
                {
                    object key = e.NewSelections[0].DataKey;

                    // la var key deve contenere il guid/serialnumber dello strumento
                    Strumento	str = (Strumento)_strumenti[key];
                    // Re-selecting the instrument that is already current does nothing, so its
                    // view is not rebuilt.
                    if (_currStrument == str.idDispositivo.ToString())
                        return;

                    // The ancestor three levels up is the network node that owns the instrument.
                    // Its Guid, compared with _idNodo, decides between the local branch and the
                    // remote branch.
                    Infragistics.Win.UltraWinTree.UltraTreeNode	NodoStrumento = e.NewSelections[0].Parent.Parent.Parent;
                    System.Guid NODOStrumento = (System.Guid) NodoStrumento.DataKey;

                    if (NODOStrumento == _idNodo)
                    {
                        // A local instrument opens a view only while monitoring is on. The node
                        // icon picks the view: disabled, no link, error mode, error range, or
                        // otherwise the live view. The live view needs at least one measure, input
                        // state, output state or alarm. An instrument with none of these opens
                        // nothing.
                        if (MDIMainForm.InMonitoraggio == true)
                        {
                            if ((int)e.NewSelections[0].Override.NodeAppearance.Image == (int)COSTANTI.StatoStrumento.DISABILITATO)
                                DisabledStrumento(str);
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == (int)COSTANTI.StatoStrumento.NOLINK)
                                NoLinkStrumento(str);
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORMODE)
                                ErrorModeStrumento(str);
							else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORRANGEMODE)
								ErrorRangeModeStrumento(str);
							else if (str.Misure.Count > 0 ||
										str.Stati_in.Count > 0 ||
											str.Stati_out.Count > 0 ||
												str.Allarmi.Count > 0)
												MonitoraggioStrumento(str);
                        }
                    }
                    else
                    {
                        // An instrument on another node uses the same icon dispatch, but only
                        // while the read-side monitoring flag _bReadOnMonitoraggio is set.
                        if (_bReadOnMonitoraggio == true)
                        {
                            if ((int)e.NewSelections[0].Override.NodeAppearance.Image == (int)COSTANTI.StatoStrumento.DISABILITATO)
                                DisabledStrumento(str);
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == (int)COSTANTI.StatoStrumento.NOLINK)
                                NoLinkStrumento(str);
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORMODE)
                                ErrorModeStrumento(str);
							else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORRANGEMODE)
								ErrorRangeModeStrumento(str);
							else if (str.Misure.Count > 0 ||
										str.Stati_in.Count > 0 ||
											str.Stati_out.Count > 0 ||
												str.Allarmi.Count > 0)
												MonitoraggioStrumento(str);
									
                        }
                    }
                }
                catch (Exception ex0)
                {
						MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex0.Message,
							this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						STR_OnShowMessage("AlberoStrumenti_AfterSelect: "+ex0.Message+" - "+ex0.Source.ToString()+" - "+ex0.StackTrace+" "+ex0.InnerException, false);
                }	
            }
            else
            if (e.NewSelections[0].Tag.ToString() == _SDCARD_STR)
            {
                try
                {
                    // In datalogger-only mode the SD card keys are numbers converted to Int64.
                    // Otherwise the key string is parsed as a Guid, and a key that is not a Guid
                    // throws a FormatException, which is caught below. In both modes nothing
                    // happens if the key is not in _strumentiSD.
                    if (_bOnlyDatalogger)
                    {
                        if (_strumentiSD.Contains(e.NewSelections[0].DataKey))
                        {
                            SDCard_Strumento str = (SDCard_Strumento) _strumentiSD[e.NewSelections[0].DataKey];
                            SDCardStrumento(Convert.ToInt64(e.NewSelections[0].DataKey.ToString()), str.idModulo, str.Serie, e.NewSelections[0].Text);
                        }
                    }
                    else
                    {
                        System.Guid IDStr = new Guid(e.NewSelections[0].DataKey.ToString());
                        if (_strumentiSD.Contains(e.NewSelections[0].DataKey))
                        {
                            SDCard_Strumento str = (SDCard_Strumento) _strumentiSD[e.NewSelections[0].DataKey];
                            SDCardStrumento(IDStr, str.idModulo, str.Serie, e.NewSelections[0].Text);
                        }
                    }
                }
                catch(Exception ex1)
                {
						MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex1.Message,
							this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						STR_OnShowMessage("AlberoStrumenti_AfterSelect: "+ex1.Message+" - "+ex1.Source.ToString()+" - "+ex1.StackTrace+" "+ex1.InnerException, false);
                }
            }
            else
            if (e.NewSelections[0].Tag.ToString() == _SDCARD)
            {
                if (_pnlSDTPC != null)
                {
                    // Same pattern as the root branch, but the visibility test uses the control at
                    // index _iCTRLNr_TPCSD.
                    if (!pnlWork.Controls[_iCTRLNr_TPCSD].Visible)
                    {
                        for (int i = 0; i < pnlWork.Controls.Count; i++)
                            pnlWork.Controls[i].Visible = false;

                        MostraPannelloLavoro("SDCARD_TPC");
                        return;
                    }
                }
            }
		}
	
		
		#endregion

		#region NUOVO STRUMENTO

		/// <summary>
		/// New instrument is offered only to users with Configura rights, with exactly one selected
		/// node tagged _NODO whose Guid is the local _idNodo. Any exception, such as a DataKey that
		/// is not a Guid, hides the command.
		/// </summary>
		private void Strum_ConvalidaMenu_NuovoStrumento(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			try
			{
				// se c'è e va bene...
				if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) && AlberoStrumenti.SelectedNodes.Count == 1 &&
					AlberoStrumenti.SelectedNodes[0].Tag != null && AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _NODO &&
						((System.Guid)AlberoStrumenti.SelectedNodes[0].DataKey) == _idNodo)
				{
					e.Visible = true;
				}
				else
				{
					e.Visible = false;
				}
			}
			catch (Exception ex)
			{
				STR_OnShowMessage("Strum_ConvalidaMenu_NuovoStrumento: "+ex.Message+" - "+ex.Source.ToString()+" - "+ex.StackTrace+" "+ex.InnerException, false);
				e.Visible = false;
			}
		}
			
		#endregion

		#region MODIFICA STRUMENTO

		/// <summary>
		/// Edit is visible in three cases. First, a Configura user with a local-node instrument
		/// while the key is present. Second, a Configura user with an SD card instrument whose
		/// parent is an SD card node. Third, an EliminaNodo user with any instrument while the key
		/// is present.
		/// </summary>
		private void Strum_ConvalidaMenu_ModificaStrumento(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			try
			{
				// se c'è e va bene...
				if ((_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) && AlberoStrumenti.SelectedNodes.Count == 1 &&
					AlberoStrumenti.SelectedNodes[0].Tag != null &&  ((
						(AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO && ((System.Guid)AlberoStrumenti.SelectedNodes[0].Parent.Parent.Parent.DataKey) == _idNodo && _Key.Exist) ||
							(AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR && AlberoStrumenti.SelectedNodes[0].Parent.Tag.ToString() == _SDCARD)
						)

					)) || (
							_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null && 
								AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO && _Key.Exist
					)
				)
				{
					e.Visible = true;
				}
				else
				{
					e.Visible = false;
				}
				// Because && short-circuits, the selected node is read only when e.Visible is
				// true, so an empty selection cannot throw here. The two groups then follow the
				// kind of node that made the command visible.
				wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Visible = e.Visible && (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _STRUMENTO);
				wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Visible = e.Visible && (AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR);
			}
			catch (Exception ex)
			{
				STR_OnShowMessage("Strum_ConvalidaMenu_ModificaStrumento: "+ex.Message+" - "+ex.Source.ToString()+" - "+ex.StackTrace+" "+ex.InnerException, false);
				e.Visible = false;
			}
		}
			
		#endregion

		#region NODO - MODIFICA NODO

		/// <summary>
		/// Editing a node needs no authorization if it is the local node; any other node needs
		/// EliminaNodo. The network configuration group follows the same result.
		/// </summary>
		private void NODO_ConvalidaMenu_ModificaNodo(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _NODO &&
					(( ((System.Guid)AlberoStrumenti.SelectedNodes[0].DataKey) == _idNodo) || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)))
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
			wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Visible = e.Visible;
		}
			
		#endregion

		#region NODO - NUOVO NODO

		/// <summary>
		/// A new node can only be created from the root, and only by Configura users.
		/// </summary>
		private void NODO_ConvalidaMenu_NuovoNodo(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT)
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
		}
			
		#endregion

		#region NODO - CLONA NODO

		/// <summary>
		/// This handler and NODO_ConvalidaMenu_Start both write MNU_MON's visibility. Here the
		/// group is forced visible when cloning is allowed; otherwise it follows the Monitoraggio
		/// right.
		/// </summary>
		private void NODO_ConvalidaMenu_ClonaNodo(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT)
			{
				e.Visible = wt_mnuExplorer.Groups["MNU_MON"].Visible = true;
			}
			else
			{
				wt_mnuExplorer.Groups["MNU_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio);
				e.Visible = false;
			}
		}

		#endregion

		#region NODO - START

		/// <summary>
		/// Mirror of the clone check: a Monitoraggio user on the root sees start and the group.
		/// Otherwise the group follows the EliminaNodo right.
		/// </summary>
		private void NODO_ConvalidaMenu_Start(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio) && AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT)
			{
				e.Visible = wt_mnuExplorer.Groups["MNU_MON"].Visible = true;
			}
			else
			{
				wt_mnuExplorer.Groups["MNU_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
				e.Visible = false;
			}
		}

		#endregion

		#region NODO - CONFIGURA

		/// <summary>
		/// Configure is offered on the root, or on an SD card node that is the tree's first
		/// top-level node. In both cases a node must be loaded (_idNodo not Guid.Empty).
		/// </summary>
		private void NODO_ConvalidaMenu_Configura(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				(AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT ||
					(AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD && AlberoStrumenti.SelectedNodes[0] == AlberoStrumenti.Nodes[0])) &&
						_idNodo != System.Guid.Empty)
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
			wt_mnuExplorer.Groups["MNU_CONTNET"].Visible = e.Visible;
		}

		#endregion

		#region NODO - LETTURA MONITORAGGIO

		/// <summary>
		/// No authorization is checked here; selecting the root is enough.
		/// </summary>
		private void NODO_ConvalidaMenu_ReadMon(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT)
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
		}

		#endregion

		#region SDCard

		/// <summary>
		/// SD card commands need an SD card node selected and a loaded local node, and the MNU_SD
		/// group mirrors the result.
		/// </summary>
		private void SDCard_ConvalidaMenu(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			e.Visible =
				(AlberoStrumenti.SelectedNodes.Count == 1 &&
					AlberoStrumenti.SelectedNodes[0].Tag != null &&
						AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD &&
							_idNodo != System.Guid.Empty);
			wt_mnuExplorer.Groups["MNU_SD"].Visible = e.Visible;
		}

		#endregion

		#region TPC

		private void TPC_ConvalidaMenu(object sender, C1.Win.C1Command.CommandStateQueryEventArgs e)
		{
			// se c'è e va bene...
			if (AlberoStrumenti.SelectedNodes.Count == 1 && AlberoStrumenti.SelectedNodes[0].Tag != null &&
				AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _ROOT)
			{
				e.Visible = true;
			}
			else
			{
				e.Visible = false;
			}
			wt_mnuExplorer.Groups["MNU_TPC"].Visible = e.Visible;
		}
			
		#endregion

		#region MENU'

				#region Nodo

		private void 
		Nodo_New(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// An empty identifier asks AccediNodo to create a new node instead of editing one.
			AccediNodo(string.Empty);
		}
	

		// Clona il nodo selezionato
		private void 
		Nodo_Clone(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			ClonaNodo();
		}
	
	
		private void
		GestioneNodo_Modifica()
		{
			// DataKey is cast to Guid, so this is meant for node entries. Only the local node can
			// be edited, unless the user holds EliminaNodo.
			if (AlberoStrumenti.SelectedNodes[0].DataKey != null)
			{
				if (((System.Guid)AlberoStrumenti.SelectedNodes[0].DataKey) == _idNodo || _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
				{
					AccediNodo(((System.Guid)AlberoStrumenti.SelectedNodes[0].DataKey).ToString());
				}
			}
		}
		
		
		private void 
		Nodo_Modifica(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			GestioneNodo_Modifica();
		}
	

		#endregion

				#region Strumento

		private void 
		Strumento_New(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// An empty identifier with false opens the editor for a new ordinary instrument.
			AccediStrumento(string.Empty, false);
		}
	
		
		private void
		GestioneStrumento_Modifica()
		{
			// In datalogger-only mode the key goes through the Int64 overload, otherwise it is
			// passed as a string. The flag tells the editor whether the node is an SD card
			// instrument.
			if (AlberoStrumenti.SelectedNodes[0].DataKey != null)
			{
				if (_bOnlyDatalogger)
					AccediStrumento(Convert.ToInt64(AlberoStrumenti.SelectedNodes[0].DataKey), AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR);
				else
					AccediStrumento(AlberoStrumenti.SelectedNodes[0].DataKey.ToString(), AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _SDCARD_STR);
			}
		}
			
		private void 
		Strumento_Modifica(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			GestioneStrumento_Modifica();
		}
	

		#endregion

				#region TPC

		private void
		TPC_Configura(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			TPC_Configura();
		}

		private void
		TPC_Configura()
		{
			// The dialog receives the connection and the configured language, uppercased.
			AlnoTia.Dlg.dlgWiz_TPC_Config frmTPC_Config = new AlnoTia.Dlg.dlgWiz_TPC_Config(_conn, MDIMainForm.configFile.DaiLingua().ToUpper());
			// Only on OK is the panel rebuilt and a TPC_UP command queued for every device of the
			// local node. The dialog is disposed whatever the result.
			if (frmTPC_Config.ShowDialog() == DialogResult.OK)
			{
				AggiornaTPC();
				dtComandiAttesa.AddCommandAll(_conn.connectionString, MDIMainForm._idNodo, "TPC_UP");
			}
			frmTPC_Config.Dispose();
		}
		
		/// <summary>
		/// Updates the TPC and synoptic views for one instrument. With bRicostruisci set, its
		/// graphics are rebuilt and the instrument's child tree nodes and input states are cleared.
		/// Its displayed state is then reset to ON if Abilitato is true, otherwise OFF. Nothing
		/// happens while the TPC panel does not exist.
		/// </summary>
		private void
		AggiornaStrTPC(Guid IDstr, bool Abilitato, bool bRicostruisci)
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
						Strumento stru = (Strumento)_strumenti[IDstr];
						// azzera gli stati dello strumento se si è aggiornato, xchè potrebbero navere settato
						// di diverso dal tpc e quindi si bloccherebbe lo draw dell'immagine!!!!
						stru.treeNode.Nodes.Clear();
						stru.Stati_in.Clear();
						_strumenti[IDstr] = stru;
					}
				}
				_pnlTPC.ResettaStato(IDstr, (Abilitato ? COSTANTI.StatoStrumento.ON : COSTANTI.StatoStrumento.OFF));

				if (_bSinottico_abilitato)
					_pnlSinottico.ResettaStato(IDstr, (Abilitato ? COSTANTI.StatoStrumento.ON : COSTANTI.StatoStrumento.OFF));
			}
		}
		private delegate void AggiornaTPCCbk();
		private void
		AggiornaTPC()
		{
			// Called from non-UI threads too, so it re-queues itself on the UI thread with
			// BeginInvoke and returns without waiting.
			if (InvokeRequired)
			{
				AggiornaTPCCbk d = new AggiornaTPCCbk(AggiornaTPC);
				this.BeginInvoke(d);
			}
			else
			{
				if (_pnlTPC != null)
				{
					// Rebuilds the whole TPC first, then resets its states and, if enabled,
					// refreshes the synoptic.
					_pnlTPC.RicostruisciTPC();
					ResettaTPC(true);
					if (_bSinottico_abilitato)
						AggiornaSinottico();
				}
			}
		}

		private void
		AggiornaSDTPC()
		{
			if (_pnlSDTPC != null)
			{
				_pnlSDTPC.RicostruisciTPC();
			}
		}

		#endregion

				#region Monitoraggio
		/// <summary>
		/// Stops local acquisition and, only when _str.Monitoraggio(false) returns 0, clears all
		/// monitoring state. A nonzero result leaves flags, alarms and views unchanged. The
		/// tree-sync flag is set to the read-side flag before the stop is attempted.
		/// </summary>
		private void	ChiudoMonitoraggio()
		{
			_sincronizzaAlbero = _bReadOnMonitoraggio;
			if (_str.Monitoraggio(false) == 0)
			{
				IDictionaryEnumerator IDictEnu = _strumenti.GetEnumerator();
				while (IDictEnu.MoveNext())
				{
					// Only local instruments lose their child tree nodes and alarm lists. Remote
					// instruments keep theirs.
					if (((Strumento)_strumenti[IDictEnu.Key]).Locale)
					{
						((Strumento)_strumenti[IDictEnu.Key]).treeNode.Nodes.Clear();
						((Strumento)_strumenti[IDictEnu.Key]).Allarmi.Clear();
					}
				}
				_allarmiNodo.Clear();
				_allarmiPorta.Clear();
				_bStrOnMonitoraggio = false;
				// The mail notification is sent after the flag is cleared, so it receives false.
				Monitoraggio_mail(_idNodo, _bStrOnMonitoraggio);

				ResettaIconeAlbero(true);
				ResettaTPC(true);
				ResettaSinottico(true);
				ResettaStato(COSTANTI.StatoMonitoraggio.Disabilitato);
				GestioneMenuMonitoraggio();

				#region diodo LED
				// A log entry marked N is written only when a node is loaded.
				if (_idNodo != System.Guid.Empty)
				{
					dtNodoLog.AggiornaLog(_conn, _idNodo, "N");
				}
				#endregion
			}
		}

		/// <summary>
		/// Relabels the monitoring command by matching its current text. When either monitoring
		/// flag is set, links reading the enable text get the disable text. When neither is set,
		/// links reading the disable text get the enable text. For example, after a successful
		/// start, "Abilita Monitoraggio" becomes "Disabilita Monitoraggio". Links with other text
		/// are untouched. The explorer item always receives the new label.
		/// </summary>
		private void GestioneMenuMonitoraggio()
		{
			string strMon = (MDIMainForm._bStrOnMonitoraggio || MDIMainForm._bReadOnMonitoraggio)? resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio") : resourceMan.getString("DisbilitaMonitoraggio", "Disabilita Monitoraggio");
			string strMonRead = (MDIMainForm._bStrOnMonitoraggio || MDIMainForm._bReadOnMonitoraggio)? resourceMan.getString("DisbilitaMonitoraggio", "Disabilita Monitoraggio") : resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio");

			#region Aggiorna menu
			C1.Win.C1Command.C1ContextMenu mnu = wt_CommandHolder.GetC1ContextMenu(this.AlberoStrumenti);

			for (int i = 0; i < mnu.CommandLinks.Count; i++)
			{
				C1.Win.C1Command.C1CommandLink c = mnu.CommandLinks[i];
				if (c.Text == strMon)
					c.Text = strMonRead;
			}
			wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = strMonRead;
			#endregion
		}
		private void
		GestioneMonitoraggio()
		{
			// Local start/stop runs only with a loaded node, and only if the polling interval is 0
			// or both monitoring flags agree. Example: interval 30, read flag true, local flag
			// false goes to GestioneDB_Polling only. Remote commands are polled after the local
			// toggle.
			if (
				(_idNodo != System.Guid.Empty && _bLoadedNodo) && ((_IntervalSecond == 0) || (_bReadOnMonitoraggio == _bStrOnMonitoraggio))
				)
			{
				GestioneMonitoraggioLocale();
				GestioneDB_PollingRemoteCommand();
			}
			else
				GestioneDB_Polling();

			// The label is refreshed on every path, so it follows whatever flags the branch left.
			GestioneMenuMonitoraggio();
		}

		private void			GestioneMonitoraggioLocale()
		{
			// When already running: polling is handled, acquisition is closed, the watchdog is
			// stopped and pending tree waits are reset. The polling watchdog exists only when the
			// interval is 0, so it is stopped only then.
			if (_bStrOnMonitoraggio)
			{
				GestioneDB_Polling();
				ChiudoMonitoraggio();

				TerminaWatchDog();
				if (_IntervalSecond == 0)
					TerminaWatchDogPolling();

				ResettaAttesaAlbero("ALL");
			}
			else
			{
				// Without the key, monitoring does not start; a warning goes to the status area
				// and the polling and view resets below still run.
				if (!_Key.Exist)
				{
					STR_OnShowMessage(resourceMan.getString(Name + ".NoKey", "Attenzione: è stata tolta la chiave ... introdurre la chiave oppure uscire da AlnoTia."), true);
				}
				else if (_str.Monitoraggio(true) == 0)
				{
					_sincronizzaAlbero = true;
					_bStrOnMonitoraggio = true;
					ResettaStato(COSTANTI.StatoMonitoraggio.Abilitato);
					
					if (_idNodo != System.Guid.Empty)
					{
						dtNodoLog.AggiornaLog(_conn, _idNodo, "S");
					}
					Monitoraggio_mail(_idNodo, _bStrOnMonitoraggio);
					AvviaWatchDog();
					if (_IntervalSecond == 0)
						AvviaWatchDogPolling();
				}
				GestioneDB_Polling();

				ResettaIconeAlbero(true);
				ResettaTPC(true);
				ResettaSinottico(true);
			}
		}
		private void
		Nodo_Monitoraggio(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			GestioneMonitoraggio();
		}
		
		#endregion

				#region Storico
		
		private void
		GestioneNodo_Storico()
		{
			// AccessoPnl gives the panel's index in pnlWork.Controls, or -1, in which case nothing
			// is shown.
			int iPnl = AccessoPnl("STORICO");
			if (iPnl != -1)
			{
				// imposta la connessione nel pannello su cui si sta aprendo la finestra
				((AlnoTia.pnl.pnlStorico)pnlWork.Controls[iPnl]).Connessione = _conn;
				((AlnoTia.pnl.pnlStorico)pnlWork.Controls[iPnl]).OnlyDatalogger = _bOnlyDatalogger;
				((AlnoTia.pnl.pnlStorico)pnlWork.Controls[iPnl]).InizializzaWizard();

				// Only controls with lower indices are hidden before the panel is shown; controls
				// after iPnl keep their visibility.
				for (int i = 0; i < iPnl; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[iPnl].Visible = true;
			}
		}

		private void 
		Nodo_Storico(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			GestioneNodo_Storico();
		}
		private void
		HACCP_Storico()
		{
			// Same pattern as the history panel, but IDDisp is set to Guid.Empty before the wizard
			// is initialized.
			int iPnl = AccessoPnl("HACCP");
			if (iPnl != -1)
			{
				// imposta la connessione nel pannello su cui si sta aprendo la finestra
				((AlnoTia.pnl.pnlHACCP)pnlWork.Controls[iPnl]).Connessione = _conn;
				((AlnoTia.pnl.pnlHACCP)pnlWork.Controls[iPnl]).IDDisp = System.Guid.Empty;
				((AlnoTia.pnl.pnlHACCP)pnlWork.Controls[iPnl]).InizializzaWizard();

				for (int i = 0; i < iPnl; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[iPnl].Visible = true;
			}
		}
		private void 
		Allarmi_Storico()
		{
			int iPnl = AccessoPnl("ALLARMI");
			if (iPnl != -1)
			{
				// imposta la connessione nel pannello su cui si sta aprendo la finestra
				((AlnoTia.pnl.pnlStoricoAllarmi)pnlWork.Controls[iPnl]).Connessione = _conn;
				((AlnoTia.pnl.pnlStoricoAllarmi)pnlWork.Controls[iPnl]).OnlyDatalogger = _bOnlyDatalogger;
				((AlnoTia.pnl.pnlStoricoAllarmi)pnlWork.Controls[iPnl]).InizializzaWizard();

				for (int i = 0; i < iPnl; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[iPnl].Visible = true;
			}
		}
		private void 
		Allarmi_Storico(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			Allarmi_Storico();
		}
		private void 
		HACCP_Storico(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			HACCP_Storico();
		}
		

		#endregion

				#region Gestione Cicli

		private void GestioneNodo_Cicli()
		{
			// Same pattern, but the cycles panel is opened with Accedi rather than
			// InizializzaWizard.
			int iPnl = AccessoPnl("CICLI");
			if (iPnl != -1)
			{
				// imposta la connessione nel pannello su cui si sta aprendo la finestra
				((AlnoTia.pnl.pnlGestioneCicli)pnlWork.Controls[iPnl]).Connessione = _conn;
				((AlnoTia.pnl.pnlGestioneCicli)pnlWork.Controls[iPnl]).Accedi();

				for (int i = 0; i < iPnl; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[iPnl].Visible = true;
			}
		}

		private void
		Nodo_Cicli(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			GestioneNodo_Cicli();
		}
		
		#endregion
		#endregion

		#endregion

		#region gestione eventi
		private delegate void STR_OnShowStateCbk(string msg, bool bShow);
		/// <summary>
		/// The message goes to the status bar only when bShow is true; otherwise the call is
		/// ignored.
		/// </summary>
		private void STR_OnShowState(string msg, bool bShow)
		{
			if (InvokeRequired)
			{
				STR_OnShowStateCbk d = new STR_OnShowStateCbk(STR_OnShowState);
				this.BeginInvoke(d, new object[] {msg, bShow});
			}
			else
			{
				if (bShow)
					wt_StatusMonitoraggio.Text = msg;
			}
		}
		private delegate void STR_OnEccitaReleAllarmeCbk();
		/// <summary>
		/// Raised from a worker thread to start the alarm relay; AvviaReleAllarme runs on the UI
		/// thread with false.
		/// </summary>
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
		private delegate void STR_OnStatoInvioComandoCbk(Costanti.STATO_INVIO stato, int iPNL);
		/// <summary>
		/// Command sending progress is forwarded to the monitoring panel only while that panel
		/// exists; otherwise it is dropped.
		/// </summary>
		private void STR_OnStatoInvioComando(Costanti.STATO_INVIO stato, int iPNL)
		{
			if (InvokeRequired)
			{
				STR_OnStatoInvioComandoCbk d = new STR_OnStatoInvioComandoCbk(STR_OnStatoInvioComando);
				this.BeginInvoke(d, new object[] {stato, iPNL});
			}
			else
			{
				if (_pnlMon != null)
					_pnlMon.StatoAvanzamentoComando(stato, iPNL);
			}
		}
		private delegate void STR_OnAggiornaVariabiliCbk(Hashtable ht);
		/// <summary>
		/// The table of updated variables is handed to the monitoring panel as is; nothing happens
		/// if the panel is not open.
		/// </summary>
		private void STR_OnAggiornaVariabili(Hashtable ht)
		{
			if (InvokeRequired)
			{
				STR_OnAggiornaVariabiliCbk d = new STR_OnAggiornaVariabiliCbk(STR_OnAggiornaVariabili);
				this.BeginInvoke(d, new object[] {ht});
			}
			else
			{
				if (_pnlMon != null)
					_pnlMon.AggiornaVariabili(ht);
			}
		}
		private delegate void STR_OnDiseccitaReleAllarmeCbk();
		/// <summary>
		/// Counterpart of STR_OnEccitaReleAllarme: stops the alarm relay on the UI thread by
		/// calling FermaReleAllarme with false.
		/// </summary>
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
		#endregion
	}
}
