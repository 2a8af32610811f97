/*
 * Keeps the instrument tree AlberoStrumenti in step with the database, and swaps the panel shown
 * in pnlWork when the user picks a tree entry. AggiornaNodi maintains the first level under the
 * root, with one entry per node. AggiornaStrumenti builds and refreshes the levels beneath the
 * local node (a Modbus or AlnoTia branch, then a port, then the device) and keeps the _strumenti
 * table and the _str object told of additions, renames, address changes and removals. Each panel
 * method gets a panel through AccessoPnl, fills it, hides the controls before it in pnlWork and
 * shows it. Device entries are created three levels below their node, and later code finds that
 * node through Parent.Parent.Parent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Net.NetworkInformation;
using System.Data;
using DBLibrary;
using DBLibrary.Dati;
using DBLibrary.Connessione;
using BLLibrary;
using wt.mb_tools;
using PeltaDex;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using AlnoTia.pnl;
using AlnoTia.XML;
using C1.Win.C1Command;
using AlnoTia.Utilities;

namespace AlnoTia
{
	public partial class MDIMainForm : Form
	{
		#region RIPOPOLA ALBERO PRINCIPALE
        private void AggiornaNodi()
		{
			// Users holding EliminaNodo only get stale node entries pruned; no node entry is added
			// or renamed for them.
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)) {
				dtNodo ds = new dtNodo(_conn);
				DataTable dt;
				dt = ds.DaiElenco(false);
				// The primary key lets Rows.Find look a tree key up by IDNODO; each root child's
				// key is parsed as a Guid, so a key in another format throws.
				dt.PrimaryKey = new DataColumn[] { dt.Columns["IDNODO"] };
				
				bool q = false;
				// q stops the loop after the first removal, so at most one stale node entry is
				// removed per call and the index never runs past the shortened list.
				for (int i = 0; ! q && i < AlberoStrumenti.Nodes[0].Nodes.Count;i++ ) {
					UltraTreeNode uNode = AlberoStrumenti.Nodes[0].Nodes[i];
					object sObjKey = new Guid(uNode.Key);
					DataRow drh = dt.Rows.Find(sObjKey);
					if (drh == null) {
						uNode.Remove();
						q = true;
					}
				}
			}else {
				int o;

				// The menu swap below needs the configured node ID to load through CaricaNodo,
				// deep polling to be on, and the user to be allowed to command or monitor.
				if (_bLoadedNodo == false) {
					_str.IDNodo = new Guid(configFile.DaiIDNodo());
					if (_str.CaricaNodo(true)) {
						bool bDeepPolling = _Key.DeepPolling();
						if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio)) {
							if (bDeepPolling) {
								// BOTTONE DI AGGIUNTA NUOVO NODO -------------------
								C1.Win.C1Command.C1ContextMenu wt_contextMenu_NuovoNodo = wt_CommandHolder.GetC1ContextMenu(AlberoStrumenti);
								// The link is found by its localized text; once renamed it no
								// longer matches "NuovoNodo", so a later pass leaves it alone.
								for (o = 0; o < wt_contextMenu_NuovoNodo.CommandLinks.Count; o++) {
									C1CommandLink c = wt_contextMenu_NuovoNodo.CommandLinks[o];
									if (c.Text == resourceMan.getString("NuovoNodo", "Nuovo Nodo")) {
										// Nodo_New and its state query are detached before
										// Nodo_Monitoraggio and its state query are attached, so
										// the same command stops creating nodes and starts
										// monitoring instead.
										c.Command.Click -= new ClickEventHandler(Nodo_New);
										c.Command.CommandStateQuery -= new CommandStateQueryEventHandler(this.NODO_ConvalidaMenu_NuovoNodo);

										wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Visible = false;
										c.Text = resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio");
										c.Command.ImageIndex = 8;
										c.Command.Click += new ClickEventHandler(Nodo_Monitoraggio);
										c.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

										wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio);
										wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = c.Text;
									}
								}
							}
						}
					}
				}
				dtNodo ds = new dtNodo(_conn);
				DataTable dt;
				// Each row either updates the local node in _str, renames an existing node entry,
				// or adds a new one under the root.
				dt = ds.DaiElenco(true);
				foreach (DataRow dr in dt.Rows)
				{
					if ((Guid)dr["IDNODO"] == _idNodo)
					{
						_str.AggiornaNodo(dr);
					}
					UltraTreeNode TNode;

					TNode = AlberoStrumenti.GetNodeByKey(dr["IDNODO"].ToString());
					// Only entries tagged _NODO are renamed; an entry found under this key with
					// another tag is left alone, and no new one is added for it.
					if (TNode != null && TNode.Tag.ToString() == _NODO)
					{
						TNode.Text = dr["NOME"].ToString();
					}
					else if (TNode == null)
					{
						string sDescri, sKey;
						Guid gValueOfKey;

						sDescri = dr["NOME"].ToString();
						sKey = dr["IDNODO"].ToString();
						gValueOfKey = (Guid)dr["IDNODO"];
						// New node entries use the IDNODO string as key and the Guid as DataKey;
						// ChiusoCurrentWorkPanel later casts that DataKey back to Guid.
						TNode = this.AlberoStrumenti.Nodes[0].Nodes.Add(sKey, sDescri);
						TNode.DataKey = (object)gValueOfKey;
						TNode.Override.NodeAppearance.Image = -1;
						TNode.Override.NodeAppearance.Cursor = Cursors.Hand;
						TNode.Tag = _NODO;
					}
                }

				int iIndPanel = -1;

				// If a node panel is open, its node entry is selected again after the refresh.
				if (this.FindPanel(_PNLNODO, out iIndPanel))
				{
					UltraTreeNode SelNode = AlberoStrumenti.GetNodeByKey(((pnlNodo)pnlWork.Controls[iIndPanel]).IDNodo.ToString());
					if (SelNode != null)
					{
						SelNode.Selected = true;
					}
				}
			}
		}
		#endregion

		#region RIPOPOLA ALBERO STRUMENTO
		/// <summary>
		/// Shows the instrument info panel, or the SD-card variant when bSDCard is true. An empty
		/// ID opens the panel for a new instrument on the local node _idNodo; any other string must
		/// parse as a Guid and loads that instrument.
		/// </summary>
		private void AccediStrumento(string sIDStrumento, bool bSDCard)
		{
			int i;

			i = AccessoPnl(bSDCard ? "STRUMENTO_SD" : _STRUMENTO);
			if (i != -1) {
				((pnlInfoStrumento)pnlWork.Controls[i]).Connessione = _conn;
				if (sIDStrumento == string.Empty)
					((pnlInfoStrumento)pnlWork.Controls[i]).Nuovo(_idNodo);
				else {
					((pnlInfoStrumento)pnlWork.Controls[i]).ISSDCard = bSDCard;
					((pnlInfoStrumento)pnlWork.Controls[i]).IDStrumento = new Guid(sIDStrumento);
					((pnlInfoStrumento)pnlWork.Controls[i]).Accedi();
				}
				// Controls at indexes below i are hidden and i is shown; controls after i keep the
				// visibility they had.
				for (int j = 0; j < i; j++)
					pnlWork.Controls[j].Visible = false;
				pnlWork.Controls[i].Visible = true;
			}
		}

		/// <summary>
		/// Datalogger overload: -1 means no instrument, so the panel is only shown; otherwise the
		/// long ID goes to IDDispositivoDL together with the current _bOnlyDatalogger flag.
		/// </summary>
		private void AccediStrumento(long lIDStrumento, bool bSDCard)
		{
			int i;

			i = AccessoPnl(bSDCard ? "STRUMENTO_SD" : _STRUMENTO);
			if (i != -1) {
				((pnlInfoStrumento)pnlWork.Controls[i]).Connessione = _conn;
				if (lIDStrumento != -1)
				{
					((pnlInfoStrumento)pnlWork.Controls[i]).ISSDCard = bSDCard;
					((pnlInfoStrumento)pnlWork.Controls[i]).OnlyDatalogger = _bOnlyDatalogger;
					((pnlInfoStrumento)pnlWork.Controls[i]).IDDispositivoDL = lIDStrumento;
					((pnlInfoStrumento)pnlWork.Controls[i]).Accedi();
				}
				for (int j = 0; j < i; j++)
					pnlWork.Controls[j].Visible = false;
				pnlWork.Controls[i].Visible = true;
			}
		}

        private void AggiornaStrumenti()
		{
			// Returns at once for EliminaNodo users, matching AggiornaNodi, which only prunes
			// nodes for them.
			if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
				return;
			
			// The instrument open in the detail panel is remembered so its IO details can be
			// reloaded below; Guid.Empty matches no device.
			Guid IDStrumentoCurr = Guid.Empty;
			Control[] pnlDett = this.pnlWork.Controls.Find(_PNLSTRUM, false);

			if (pnlDett.Length > 0)
			{
				pnlInfoStrumento curr = (pnlInfoStrumento)pnlDett[0];
				IDStrumentoCurr = curr.IDStrumento;
			}

			dtDispositivo str = new dtDispositivo(_sConn);
			str.Lingua = configFile.DaiLingua();
			// Lists the local node's devices; the pruning pass further down looks rows up by
			// IDDISPOSITIVO through this key.
			DataTable dt = str.ElencoNodo(_idNodo,true);
			if (dt.Columns.Count > 0)
				dt.PrimaryKey = new DataColumn[] { dt.Columns["IDDISPOSITIVO"] };
			foreach (DataRow dr in dt.Rows)
			{
				UltraTreeNode TNode;

				TNode = AlberoStrumenti.GetNodeByKey(dr["IDDISPOSITIVO"].ToString());
				if (TNode != null && TNode.Tag.ToString() == _STRUMENTO)
				{
					// The label is the address, padded to two digits when it has one, then the
					// description: address 5 and "Pump" give "(05) Pump", address 12 gives "(12)
					// Pump".
					TNode.Text = "(" + ((dr["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + dr["INDIRIZZO_NR"].ToString()) + ") " + dr["DESCRI"].ToString();
					_str.SettaAbilitato((Guid)dr["IDDISPOSITIVO"], dr["ABILITATO"].ToString().CompareTo("S") == 0);
					if (_strumenti[dr["IDDISPOSITIVO"]] != null)
					{
						Strumento currStr = (Strumento)_strumenti[dr["IDDISPOSITIVO"]];
						// An address change is passed to _str through CambiaIndirizzo so it
						// follows the database value.
						if (currStr.Indirizzo != (int)dr["INDIRIZZO_NR"])
						{
							currStr.Indirizzo = (int)dr["INDIRIZZO_NR"];
							_str.CambiaIndirizzo((Guid)dr["IDDISPOSITIVO"], currStr.Indirizzo);
						}
						// Descri is compared with the label just built, so a change of either
						// address or description sends the plain DESCRI to the TPC panel and, when
						// the synoptic is enabled, to it too.
						if (currStr.Descri != TNode.Text)
						{
							currStr.Descri = TNode.Text;
							if (_pnlTPC != null)
								_pnlTPC.ResettaDescri(currStr.idDispositivo, dr["DESCRI"].ToString(), currStr.IsStrumentoIO);
							if (_bSinottico_abilitato && _pnlSinottico != null)
								_pnlSinottico.ResettaDescri(currStr.idDispositivo, dr["DESCRI"].ToString(), currStr.IsStrumentoIO);
						}
						// For an IO instrument open in the detail panel, its input, output and
						// alarm tables are emptied and the device detail is reloaded. The names of
						// detail items of type A, I, Z or O go to _str in DESCRI order, and both
						// panels are told again.
						if (currStr.IsStrumentoIO && currStr.idDispositivo == IDStrumentoCurr)
						{
							currStr.Stati_in.Clear();
							currStr.Stati_out.Clear();
							currStr.Allarmi.Clear();

							dtDispositivo dd = new dtDispositivo(_sConn);
							dd.Reset(currStr.idDispositivo);
							DataTable dtDettaglio = dd.Dettaglio(currStr.idDispositivo);

							if (dtDettaglio != null && dtDettaglio.Rows.Count > 0)
							{
								string sort = "DESCRI";
								string filter = "(TIPO = 'A') OR (TIPO = 'I') OR (TIPO = 'Z') OR (TIPO = 'O')";
								DataView dv = new DataView(dd.Strumento_Configurazione, filter, sort, DataViewRowState.CurrentRows);

                                foreach (DataRowView drv in dv)
                                {
                                    _str.CambiaNomeDettaglio((Guid)drv["ID"], drv["NOME"].ToString());
                                }
							}
							if (_pnlTPC != null)
								_pnlTPC.ResettaDescri(currStr.idDispositivo, dr["DESCRI"].ToString(), currStr.IsStrumentoIO);
							if (_bSinottico_abilitato && _pnlSinottico != null)
								_pnlSinottico.ResettaDescri(currStr.idDispositivo, dr["DESCRI"].ToString(), currStr.IsStrumentoIO);
						}
						// While monitoring, only a change of the enabled flag acts: enabled to
						// disabled drops alarms, child entries and measures and shows the DISABLED
						// icon, and disabled to enabled shows ONLINE. The new flag is stored only
						// afterwards, since the test needs the old ISAbilitato.
						if (_bStrOnMonitoraggio)
						{
							if (dr["ABILITATO"].ToString().CompareTo("S") != 0 && currStr.ISAbilitato)
							{
								if (currStr.Allarmi.Count > 0)
								{
									currStr.Allarmi.Clear();
								}
								currStr.treeNode.Nodes.Clear();
								currStr.Misure.Clear();
								RefreshIconeAlbero(currStr.treeNode, (int)stato.DISABLED, false, false, false, true);
							}
							else if (dr["ABILITATO"].ToString().CompareTo("S") == 0 && ! currStr.ISAbilitato)
							{
								RefreshIconeAlbero(currStr.treeNode, (int)stato.ONLINE, false, false, false, true);
							}
						}
						currStr.ISAbilitato = dr["ABILITATO"].ToString().CompareTo("S") == 0;
						// Writes the updated entry back into _strumenti under the same key.
						_strumenti[dr["IDDISPOSITIVO"]] = currStr;
					}
				}
				else if (TNode == null)
				{
					// A device with no tree entry goes under its node, then the Modbus or AlnoTia
					// branch, then its port; each missing level is created, and nothing is added
					// when the node entry is missing or carries another tag.
					UltraTreeNode NodoNodo = AlberoStrumenti.GetNodeByKey(dr["IDNODO"].ToString());
					if (NodoNodo != null && NodoNodo.Tag.ToString() == _NODO)
					{
						UltraTreeNode SubNode1 = null;
						UltraTreeNode SubNode2 = null;
						bool bTrovato = false;

						// A missing, empty or non-"S" MODBUS_ABILITATO puts the device under the
						// AlnoTia branch.
						bool bModbus = (dr["MODBUS_ABILITATO"] != System.DBNull.Value && !String.IsNullOrEmpty(dr["MODBUS_ABILITATO"].ToString()) && dr["MODBUS_ABILITATO"].ToString() == "S");

						for (int i = 0; ! bTrovato && i < NodoNodo.Nodes.Count; i++)
						{
							// Branches are found by tag, so the first branch for the protocol is
							// reused; new ones get IDNODO plus "_MB" or "_TN" as key.
							if (NodoNodo.Nodes[i].Tag.ToString() == (bModbus ? _MODBUS : _TNET))
							{
								bTrovato = true;
								SubNode1 = NodoNodo.Nodes[i];
							}
						}
						if (! bTrovato)
						{
							string sDescr;
							string sKey;

							sDescr = bModbus ? "Modbus" : "AlnoTia";
							sKey = dr["IDNODO"].ToString() + (bModbus ? "_MB" : "_TN");
							SubNode1 = NodoNodo.Nodes.Add(sKey, sDescr);
							SubNode1.Tag = bModbus ? _MODBUS : _TNET;
							SubNode1.Override.NodeAppearance.Image = -1;
							SubNode1.Nodes.Override.Sort = SortType.Ascending;
						}
						else
						{
							// bTrovato is reset to track the port search; when the branch was just
							// created it stays false and a port entry is always created.
							bTrovato = false;
							for (int i = 0; !bTrovato && i < SubNode1.Nodes.Count; i++)
							{
								// A port matches on its tag and on text equal to the row's _PORTA
								// value; new ports use IDNODO, an underscore and that value as
								// key.
								if (SubNode1.Nodes[i].Tag.ToString() == _PORTA && SubNode1.Nodes[i].Text == dr[_PORTA].ToString())
								{
									bTrovato = true;
									SubNode2 = SubNode1.Nodes[i];
								}
							}
						}
						if (! bTrovato)
						{
							string sDescri, sKey;

							sDescri = dr[_PORTA].ToString();
							sKey = dr["IDNODO"].ToString() + "_" + sDescri;
							SubNode2 = SubNode1.Nodes.Add(sKey, sDescri);
							SubNode2.Tag = _PORTA;
							SubNode2.Override.NodeAppearance.Image = -1;
							SubNode2.Override.NodeAppearance.Cursor = Cursors.Default;
						}
						// This holds for every row reached inside the loop, so the device is added
						// once its port exists.
						if (dt.Rows.Count > 0)
						{
							string sDescri, sKey;
							Guid gValueOfKey;

							// Same "(NN) description" label as in the refresh branch above.
							sDescri = "(" + ((dr["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + dr["INDIRIZZO_NR"].ToString()) + ") " + dr["DESCRI"].ToString();
							gValueOfKey = (Guid)dr["IDDISPOSITIVO"];
							sKey = ((Guid)dr["IDDISPOSITIVO"]).ToString();
							UltraTreeNode SubNode3 = SubNode2.Nodes.Add(sKey, sDescri);
							SubNode3.DataKey = gValueOfKey;
							SubNode3.Tag = _STRUMENTO;
							SubNode3.Override.NodeAppearance.Image = -1;
							SubNode3.Override.NodeAppearance.Cursor = Cursors.Hand;
							Strumento str3 = new Strumento();
							str3.treeNode = SubNode3;
							str3.Descri = sDescri;
							str3.idDispositivo = gValueOfKey;
							str3.Indirizzo = (int)dr["INDIRIZZO_NR"];
							str3.IsStrumentoIO = dr["IS_IO"].ToString() == "S";
							str3.ISAbilitato = dr["ABILITATO"].ToString() == "S";
							str3.Misure = new Hashtable();
							str3.Parametri = new Hashtable();
							str3.Allarmi = new Hashtable();
							str3.Stati_in = new Hashtable();
							str3.Stati_out = new Hashtable();
							str3.CicloBloccabile = false;
							str3.CicloBloccato = false;
							str3.Nodo = NodoNodo.Text;
							// Locale is true only when a local node is set and the row's IDNODO
							// equals it.
							str3.Locale = _idNodo != Guid.Empty && new Guid(dr["IDNODO"].ToString()) == _idNodo;
							str3.Porta = SubNode2.Text;
							str3.Dettagli = new DataTable();
							this.CreaTabellaDettaglio(str3.Dettagli);
							str3.Formule_rif = new Hashtable();
							str3.Formule_Min = new Hashtable();
							str3.Formule_Max = new Hashtable();
							// The date command codes are read only when ORA_CODCOM_IMP is not
							// null; ORA_COMCOM_LETT is then taken as it is.
							str3.WithCMDForDate = (dr["ORA_CODCOM_IMP"] != System.DBNull.Value);
							if (str3.WithCMDForDate)
							{
								str3.ToConfigData_CodCom = dr["ORA_CODCOM_IMP"].ToString();
								str3.ToReadData_CodCom = dr["ORA_COMCOM_LETT"].ToString();
							}
							str3.idModulo = new Guid(dr["IDMODULO"].ToString());
							str3.InErrPC = false;

							// Modbus devices always hide the cycle; AlnoTia devices hide it unless
							// dtModuli.AllowCycle allows it for their module.
							if (! bModbus)
							{
								str3.HideCycle = ! dtModuli.AllowCycle(_sConn, str3.idModulo);
							}
							else
							{
								str3.HideCycle = true;
							}
							// The device is registered in _strumenti under its Guid and added to
							// _str; the pruning pass and ChiusoCurrentWorkPanel read it from
							// _strumenti.
							_strumenti.Add(gValueOfKey, str3);
							_str.AggiungiStrumento(gValueOfKey);
						}
					}
				}
			}

			// Removes a device whose row is gone, checking only devices whose node three levels up
			// is the local node. The loop stops after one removal because changing _strumenti
			// invalidates its enumerator, so further stale devices wait for later calls.
			bool bRedo = false;
			IDictionaryEnumerator enStrumenti = _strumenti.GetEnumerator();

			while (!bRedo && enStrumenti.MoveNext())
			{
				object[] Key = new object[1] { ((Strumento)enStrumenti.Value).idDispositivo };
				if (((Strumento)enStrumenti.Value).treeNode.Parent.Parent.Parent.Key == _idNodo.ToString())
				{
					DataRow drHist = dt.Rows.Find(Key);
					if (drHist == null)
					{
						((Strumento)enStrumenti.Value).treeNode.Remove();
						_strumenti.Remove(((Strumento)enStrumenti.Value).idDispositivo);
						// item tolto, il ciclo si interrompe
						bRedo = true;
					}
				}
			}

			// After a removal, _str realigns its monitoring table.
			if (bRedo)
			{
				_str.AllineaDataTableMonitoraggio();
			}

		}
		#endregion
		#region RIPOPOLA PANELLO DI MONITORAGGIO

		/// <summary>
		/// Shows the monitoring panel for str, marking it local when its node three levels up is
		/// the local node. An exception from assigning the instrument is reported through
		/// STR_OnShowMessage and the panel is still shown. _currStrument and _currStrumMon then
		/// record it for ChiusoCurrentWorkPanel.
		/// </summary>
		private void MonitoraggioStrumento(Strumento str)
		{
			int index;

			index = AccessoPnl("MONITORAGGIO");
			if (index != -1)
			{
				((pnlStrumento)pnlWork.Controls[index]).Locale = str.treeNode.Parent.Parent.Parent.Key == _idNodo.ToString();
				((pnlStrumento)pnlWork.Controls[index]).Connessione = _conn;

				try {
					((pnlStrumento)pnlWork.Controls[index]).Strumento = str;
				} catch (Exception ex) {
					STR_OnShowMessage("MonitoraggioStrumento: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
				}
				
				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;
				_currStrument = str.idDispositivo.ToString();
				_currStrumMon = true;
			}
		}
		#endregion

		#region RIPOPOLA PANELLO DI SDCARD
		/// <summary>
		/// SD-card data panel for an instrument known by Guid; the long overload below is the
		/// datalogger form and also sets OnlyDatalogger to true.
		/// </summary>
		private void SDCardStrumento(Guid ID, object IDModulo, string sSerie, string sText)
		{
			int index;

			index = AccessoPnl("SDCARD_DATI");
			if (index != -1)
			{
				((pnlSDCard_Strumento)pnlWork.Controls[index]).Caption = sText;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).IDStrumento = ID;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).IDModulo = IDModulo;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).Serie = sSerie;

				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;
			}
		}

		private void SDCardStrumento(long ID, object IDModulo, string sSerie, string sText)
		{
			int index;

			index = AccessoPnl("SDCARD_DATI");
			if (index != -1)
			{
				((pnlSDCard_Strumento)pnlWork.Controls[index]).Caption = sText;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).OnlyDatalogger = true;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).IDStrumentoDL = ID;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).IDModulo = IDModulo;
				((pnlSDCard_Strumento)pnlWork.Controls[index]).Serie = sSerie;

				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;
			}
		}
		#endregion

		#region RIPOPOLA PANELLO DI TEST PORTA
		/// <summary>
		/// This method and the three after it share one pattern: hand str to their panel, show it,
		/// and record str as _currStrument without changing _currStrumMon.
		/// </summary>
		private void NoLinkStrumento(Strumento str)
		{
			int index;

			index = AccessoPnl("NOLINK");
			if (index != -1)
			{
				((pnlNoLink)pnlWork.Controls[index]).Strumento = str;
				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;

				_currStrument = str.idDispositivo.ToString();
			}
		}

		private void ErrorModeStrumento(Strumento str)
		{
			int index;

			index = AccessoPnl("ERRORMODE");
			if (index != -1)
			{
				((pnlErrorMode)pnlWork.Controls[index]).Strumento = str;
				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;

				_currStrument = str.idDispositivo.ToString();
			}
		}

		private void ErrorRangeModeStrumento(Strumento str)
		{
			int index;

			index = AccessoPnl("ERRORRANGEMODE");
			if (index != -1)
			{
				((pnlErrorRangeMode)pnlWork.Controls[index]).Strumento = str;
				for (int i = 0; i < index; i++)
					pnlWork.Controls[i].Visible = false;
				pnlWork.Controls[index].Visible = true;

				_currStrument = str.idDispositivo.ToString();
			}
		}

		private void DisabledStrumento(Strumento str)
		{
			int index;

			index = AccessoPnl("DISABLED");
			if (index != -1)
			{
				((pnlDisabled)pnlWork.Controls[index]).Strumento = str;
				for(int i=0; i<index; i++)
					pnlWork.Controls[i].Visible=false;
				pnlWork.Controls[index].Visible=true;

				_currStrument = str.idDispositivo.ToString();
			}
		}
		#endregion

		#region EVENTI ALBERO

		private void AlberoStrumenti_BeforeSelect(object sender, BeforeSelectEventArgs e)
		{
			// An empty selection passes; an entry with no tag, or with a tag other than node,
			// root, instrument, SD-card instrument or SD card (such as branches and ports), cannot
			// be selected.
			if (e.NewSelections.Count== 0)
				return;

			if (e.NewSelections[0].Tag == null)
			{
				e.Cancel = true;
				return;
			}
			e.Cancel = (e.NewSelections[0].Tag.ToString() != _NODO && e.NewSelections[0].Tag.ToString() != _ROOT && e.NewSelections[0].Tag.ToString() != _STRUMENTO && e.NewSelections[0].Tag.ToString() != _SDCARD_STR && e.NewSelections[0].Tag.ToString() != _SDCARD);
			if (! e.Cancel)
			{	// viene chiuso il pannello corrente? se no non posso andare avanti
				// An allowed selection still goes ahead only when the current work panel lets go.
				e.Cancel = ! this.ChiusoCurrentWorkPanel(e);
			}
		}

		/// <summary>
		/// Returns false to block the selection; picking the instrument already shown returns
		/// false, so its panel is not rebuilt.
		/// </summary>
		private bool ChiusoCurrentWorkPanel(BeforeSelectEventArgs e)
		{
			bool bRet = true;

			if (e.NewSelections[0].Tag.ToString() == _STRUMENTO)
			{
				try
				{
					object ObjKey = e.NewSelections[0].DataKey; ;
					Strumento currStrument = (Strumento)_strumenti[ObjKey];
				
					// strumento giá selezionato: come se nulla fosse
					if (_currStrument == currStrument.idDispositivo.ToString())
						return false;
				
					// The node three levels above the instrument decides which rule applies.
					UltraTreeNode Nodo = e.NewSelections[0].Parent.Parent.Parent;
					Guid IDNodo = (Guid)Nodo.DataKey;
					if (IDNodo == _idNodo)
					{	// lo strumento appartiene al nodo locale

						// For a local instrument with data while monitoring, normal panels are
						// closed as usual. The monitoring panel blocks the change only while a
						// command is being sent; otherwise bRet stays true and nothing is closed.
						if (InMonitoraggio && (currStrument.Misure.Count > 0 || currStrument.Stati_in.Count > 0 || currStrument.Stati_out.Count > 0 || currStrument.Allarmi.Count > 0))
						{	// nodo in monitoraggio con dati da "tabulare"
							if (! _currStrumMon)
							{	// pannelli normali
								bRet = ChiudiCurrentWorkPanel();
							}
							else
							{	// panele di monitoraggio
								if (_pnlMon.ComandoInInvio)
								{	// comando in invio
									MessageBox.Show(resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
							}
						}
						else
						{
							bRet = ChiudiCurrentWorkPanel();
						}
					}
					else
					{
						bRet = ChiudiCurrentWorkPanel();
					}
				}
				catch (Exception ex)
				{
					// Any exception here, such as an instrument missing from _strumenti, is
					// reported and blocks the selection.
					STR_OnShowMessage("ChiusoCurrentWorkPanel: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException, false);
					bRet = false;
				}

			}
			else
			{
				// Other entries close the panel only when the working area is in use; an inactive
				// area lets the selection through.
				if (! this.WorkingAreaInactive())
				{
					bRet = ChiudiCurrentWorkPanel();
				}
			}
			return bRet;
		}
		#endregion
	}
}
