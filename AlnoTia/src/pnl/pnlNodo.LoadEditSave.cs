/*
 * Shows one node record and its table of ports from the _dtNodo data object, and lets the user
 * view, edit, create, delete and save it. Accedi loads the row with CaricaNodo only when the
 * requested id differs from the row already held, then CaricaDati copies it into the fields and
 * locks them through SolaLettura. Modifica and Nuovo unlock the containers and append a blank port
 * row. lblSave_Click strips that row, validates, copies the fields back into the row and calls
 * Save. _sID, _bNew, Modificato and the data object are state shared by all these steps.
 * Field-change handlers are detached while values are filled in by code, so that loading does not
 * mark the panel as modified.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AlnoTia.Utilities;
using AlnoTia.ctrl;
using DBLibrary;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;
using System.Threading;
using System.Collections;

namespace AlnoTia.pnl
{
	public partial class pnlNodo : wt_panel
	{
		/// <summary>
		/// Setting the id only stores it; nothing is loaded until Accedi runs. Nuovo clears it to
		/// Guid.Empty, and lblSave_Click later fills it from the row's IDNODO.
		/// </summary>
		public Guid IDNodo
		{
			get
			{
				return _sID;
			}
			set
			{
				_sID = value; 
			}
		}

		/// <summary>
		/// The same text serves as the title of most message boxes the panel shows.
		/// </summary>
		public string Caption
		{
			get
			{
				return wt_caption.Text;
			}
			set
			{
				wt_caption.Text = value; 
			}
		}

		public DBConnection Connessione
		{
			get
			{
				return _conn;
			}
			set
			{
				_conn = value; 
				// Keeps the data object on the same connection, because Accedi and Nuovo check
				// _dtNodo.Connection while CaricaCombo checks _conn.
				_dtNodo.Connection = value;
			}
		}

		/// <summary>
		/// Shows the NET group when the grid's port table has a row whose ISMODBUS is present and
		/// false. For example, rows with true, DBNull and false set the flag on the third row and
		/// enable btnLoadNet. This method only enables btnLoadNet and never disables it.
		/// </summary>
		private void AggiornaTab()
		{
			bool bModbus = false;
			try 
			{
				if (wt_ElencoPorte.DataSource != null)
				{
					DataTable dt = wt_ElencoPorte.DataSource as DataTable;
					// If DataSource is not a DataTable, dt is null and the exception from dt.Rows
					// is caught below. That leaves the flag false, so the group is hidden.
					if (dt.Rows.Count > 0)
					{
						foreach(DataRow r in dt.Rows)
						{
							if (r["ISMODBUS"] != System.DBNull.Value && !Convert.ToBoolean(r["ISMODBUS"]))
							{
								bModbus = true;
								btnLoadNet.Enabled = true;
								break;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				bModbus = false;
			}

			wt_NodoExplorer.Groups["NET"].Visible = bModbus;
		}
		/// <summary>
		/// Each call passes a resource key and an Italian default text. The labels, tooltips and
		/// group headers are filled from those calls.
		/// </summary>
		private void SettaPanel()
		{
			lblNome.Text = MDIMainForm.resourceMan.getString("pnlNodo_Nome","Nome");//"Nome";
			lblDescri.Text = MDIMainForm.resourceMan.getString("pnlNodo_Descri","Descrizione");//"Descrizione";
			lblEvLenti.Text = MDIMainForm.resourceMan.getString("pnlNodo_EvLenti","Temp. eventi lenti (s)");//"Temp. eventi lenti (s)";
			lblEvVeloci.Text = MDIMainForm.resourceMan.getString("pnlNodo_EvVeloci","Temp. eventi veloci (s)");//"Temp. eventi veloci (s)";
			lblSalva.Text = MDIMainForm.resourceMan.getString("pnlNodo_Salva","Temp. salvataggio (min)");//"Temp. salvataggio (min)";
            lbRefreshl.Text = MDIMainForm.resourceMan.getString("pnlNodo_Refresh", "Temp. refresh (s)");//"Temp. refresh (s)";
			lblAttesa.Text = MDIMainForm.resourceMan.getString("pnlNodo_Attesa","Temp. attesa risposta (s)");//"Temp. attesa risposta (s)";
			lblIntertempo.Text = MDIMainForm.resourceMan.getString("pnlNodo_Intertempo","Intertempo interrogazioni (ms)");//"Intertempo interrogazioni (ms)";
			lblAbilitato.Text = MDIMainForm.resourceMan.getString("pnlNodo_Abilitato","Abilitato");//"Abilitato";
			lblTWMANodo.Text = MDIMainForm.resourceMan.getString("pnlNodo_Nodo","Nodo TWMA");//"Nodo TWMA";
			lblTWMAPorta.Text = MDIMainForm.resourceMan.getString("pnlNodo_Porta","Porta TWMA");//"Porta TWMA";
			lblTWMAIndirizzo.Text = MDIMainForm.resourceMan.getString("pnlNodo_Indirizzo","Indirizzo TWMA");//"Indirizzo TWMA";
			lblTWMARele.Text = MDIMainForm.resourceMan.getString("pnlNodo_Rele","Eccita relè in caso d'allarme");//"Eccita relè in caso d'allarme";
			lblTWMARitardo.Text = MDIMainForm.resourceMan.getString("pnlNodo_Ritardo","Ritardo attivazione relè");//"Ritardo attivazione relè";
			lblDebugSerialPort.Text = MDIMainForm.resourceMan.getString("pnlNodo_MsgBreak","Segnalazione messaggio break");//"Segnalazione messaggio break";
			lblLoadNet.Text = MDIMainForm.resourceMan.getString("pnlNodo_TAB_ReteStrumenti_Lab","Ricostruisci rete strumenti");//"Ricostruisci rete strumenti";
			btnLoadNet.Text = MDIMainForm.resourceMan.getString("pnlNodo_TAB_ReteStrumenti_Btn","Avvio");//"Avvio";
			toolTipPanel.SetToolTip(lblElimina, MDIMainForm.resourceMan.getString("ToolTip_Elimina","Elimina"));
			toolTipPanel.SetToolTip(lblEsci, MDIMainForm.resourceMan.getString("ToolTip_Esci","Esci"));
			toolTipPanel.SetToolTip(lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica","Modifica"));
			toolTipPanel.SetToolTip(lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva","Salva"));
			toolTipPanel.SetToolTip(lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla","Annulla"));

			wt_NodoExplorer.Groups["Info"].Text = MDIMainForm.resourceMan.getString("pnlNodo_Info","Info");//"Info";
			wt_NodoExplorer.Groups["Allarmi"].Text = MDIMainForm.resourceMan.getString("pnlNodo_Allarmi","Allarmi");//"Allarmi";
			wt_NodoExplorer.Groups["Debug"].Text = MDIMainForm.resourceMan.getString("pnlNodo_Debug","Debug");//"Debug";
			wt_NodoExplorer.Groups["Porte"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta","Porta");//"Porta";
			wt_NodoExplorer.Groups["Net"].Text = MDIMainForm.resourceMan.getString("pnlNodo_TAB_ReteStrumenti","Rete Strumenti");//"Rete Strumenti";


		}
		/// <summary>
		/// Does nothing without a connection. The node list comes from a second dtNodo object, so
		/// the panel's own loaded tables are left untouched.
		/// </summary>
		private void CaricaCombo()
		{
			if (_conn != null)
			{
				try
				{
					dtNodo n = new dtNodo(_conn);

					wt_TWMANodo.ValueMember = "IDNODO";
					wt_TWMANodo.DisplayMember = "NOME";
					// The members are set before the DataSource, so each combo is bound with the
					// right value and display columns. On an exception, the combos bound before
					// the failing call stay bound.
					wt_TWMANodo.DataSource = n.DaiElenco(true);

					wt_TWMAPorta.ValueMember = "PORTA";
					wt_TWMAPorta.DisplayMember = "PORTA";
					wt_TWMAPorta.DataSource = MDIMainForm.PorteSeriali;

					wt_TWMAIndirizzo.ValueMember = "INDIRIZZO";
					wt_TWMAIndirizzo.DisplayMember = "INDIRIZZO";
					wt_TWMAIndirizzo.DataSource = MDIMainForm.IndirizziAllarme;
				}
				catch (Exception ce)
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ") + ce.Message ,this.Caption,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Undoes AssociaDelegati. It must run before any value is written by code; otherwise
		/// wt_txtChange or the check handler would set Modificato during a load.
		/// </summary>
		private void DisassociaDelegati()
		{
			wt_Nome.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Descri.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_EvLenti.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_EvVeloci.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Salva.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Attesa.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Intertempo.txtEditDoneEvent -= new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Abilitato.CheckStateChanged -= new System.EventHandler(this.wt_Abilitato_CheckStateChanged);
		}
		/// <summary>
		/// Adding the same handlers twice would make them fire twice. For that reason, each caller
		/// in this file detaches them first.
		/// </summary>
		private void AssociaDelegati()
		{
			wt_Nome.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Descri.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_EvLenti.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_EvVeloci.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Salva.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Attesa.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Intertempo.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			wt_Abilitato.CheckStateChanged += new System.EventHandler(this.wt_Abilitato_CheckStateChanged);			
		}
		/// <summary>
		/// The name is checked before the description, and with else-if at most one of those two
		/// messages appears. Every failed port check shows its own message, and a single failure
		/// makes the result false.
		/// </summary>
		private bool VerificaCompilazione()
		{
			bool bRes = true;
			if (wt_Nome.StringValue == string.Empty) 
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_NomeReq","Attenzione: il nome del nodol è un requisito essenziale!"), 
					wt_caption.Text ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				bRes = false;
			}
			else if (wt_Descri.StringValue == string.Empty) 
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_DescriReq","Attenzione: la descrizione del nodo è un requisito essenziale!"), 
					wt_caption.Text ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				bRes = false;
			}

			//ogni porta serie deve avere un nome diverso
			if (_dtNodo.Nodo_Porte.Rows.Count > 0)
			{
				ArrayList porte = new ArrayList();
				foreach(DataRow r in _dtNodo.Nodo_Porte.Rows)
				{
					if (r.RowState != DataRowState.Deleted)
					{
						if (r["PORTA"]!= System.DBNull.Value && !String.IsNullOrEmpty(r["PORTA"].ToString()))
						{
							// The comparison is on the upper-cased name, so "com1" and "COM1"
							// count as the same port.
							if(porte.Contains(r["PORTA"].ToString().ToUpper()))
							{
								MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_PortDuplicate","Attenzione: una porta seriale può essere indicata solo una volta!"), 
									wt_caption.Text ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
								bRes = false;
							}
							else
							{
								// A row with ISMODBUS true must also have PATITY, BAUDRATE,
								// DATABIT and STOP. If any is missing, continue skips adding the
								// port name to the list.
								if (r["ISMODBUS"] != System.DBNull.Value && Convert.ToBoolean(r["ISMODBUS"]))
								{
									if (r["ISMODBUS"] == System.DBNull.Value || r["PATITY"] == System.DBNull.Value || r["BAUDRATE"] == System.DBNull.Value ||
										r["DATABIT"] == System.DBNull.Value || r["STOP"] == System.DBNull.Value)
									{
										MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_PortReq2","Attenzione: l'indicazione di tutti gli elementi della porta seriale è un requisito essenziale!"), 
											wt_caption.Text ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
										bRes = false;
										continue;
									}
								}
								porte.Add(r["PORTA"].ToString().ToUpper());
							}
						}
						else
						{
							MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_PortReq","Attenzione: l'indicazione della porta seriale è un requisito essenziale!"), 
								wt_caption.Text ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
							bRes = false;
						}
					}
				}
			
			}
			
			return bRes;
		}

		/// <summary>
		/// Shared by the seven text fields wired in AssociaDelegati; any finished edit marks the
		/// panel as changed.
		/// </summary>
		private void wt_txtChange(object sender, System.EventArgs ce)
		{
			Modificato = true;
		}
		private void wt_Abilitato_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Only unchecking is handled. Checking again does not set Modificato.
			if (!wt_Abilitato.Checked)
			{
				//controllo che il nodo sia quello locale altrimenti non si permette la disabilitazione
				if (MDIMainForm.IDNodo != Guid.Empty && MDIMainForm.IDNodo != _sID)
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_WarningAbilitazione","ATTENZIONE: è possibile disabilitare solo il nodo locale!"), 
						this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					wt_Abilitato.Checked = true;
					return;
				}
				Modificato = true;
			}
		}
		public bool Accedi()
		{
			bool bRes = false;
			try
			{
				btnTest.Enabled = MDIMainForm.InMonitoraggio;
				
				if (_sID != Guid.Empty && _dtNodo.Connection != null)
				{
					//verifica se non è già la stessa query
					if (_dtNodo.Nodo == null || _dtNodo.Nodo.Rows.Count == 0 || _dtNodo.Nodo.Rows[0]["IDNODO"].ToString().CompareTo(_sID.ToString()) != 0)
						_dtNodo.CaricaNodo(_sID);
					
					// A null table clears the panel, and exactly one row is displayed. With zero
					// or several rows, the fields keep their current content.
					if (_dtNodo.Nodo == null)
						Resetta();
					else if (_dtNodo.Nodo.Rows.Count == 1)
						CaricaDati(_dtNodo.Nodo.Rows[0], _dtNodo.Nodo_Porte);
				}
				else
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_ErrAccedi","ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), Caption, 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

			}
			catch(Exception ce)
			{
				bRes = false;
				MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ") + ce.Message ,this.Caption,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			
			return bRes;
		}

		/// <summary>
		/// Fills the panel from a node row and a port table. At the end it leaves the panel
		/// read-only, not new and unmodified, with the handlers attached.
		/// </summary>
		public void CaricaDati(DataRow dr, DataTable dtPorte)
		{
			DisassociaDelegati();
            // The combos are bound before SelectedValue is set below, because a value can only be
            // selected once the matching list item exists.
            CaricaCombo();
			if (dr != null)
			{
				Resetta();
				// Resetta attaches the handlers again at its end, so they are detached a second
				// time before the fields are written.
				DisassociaDelegati();
				wt_caption.Text = dr["NOME"].ToString();
				wt_Nome.Value = dr["NOME"].ToString();
				wt_Descri.Value = dr["DESCRI"].ToString();
				wt_EvLenti.Value = dr["T_EV_LENTI"].ToString();
				wt_EvVeloci.Value = dr["T_EV_VELOCI"].ToString();
				wt_Salva.Value = dr["T_SALVATAGGIO"].ToString();
				wt_Refresh.Value = dr["T_RINFRESCO"].ToString();
                wt_Attesa.Value = dr["T_ATTESA_RISPOSTA"].ToString();
				wt_Intertempo.Value = dr["T_RITARDO"].ToString();
				wt_Abilitato.CheckValue = dr["INUSO"].ToString();
				wt_DebugSerialPort.CheckValue = dr["DEBUG_SERIAL_MSG"].ToString();

				// Alarm columns that are DBNull are skipped, so those controls keep the values
				// left by Resetta.
				if (dr["ALLARME_NODOTWMA"] != System.DBNull.Value)
					wt_TWMANodo.SelectedValue = dr["ALLARME_NODOTWMA"].ToString();

				if (dr["ALLARME_PORTATWMA"] != System.DBNull.Value)
					wt_TWMAPorta.SelectedValue = dr["ALLARME_PORTATWMA"].ToString();

				if (dr["ALLARME_INDTWMA"] != System.DBNull.Value)
					wt_TWMAIndirizzo.SelectedValue = dr["ALLARME_INDTWMA"].ToString();
				
				if (dr["ALLARME_RELE"] != System.DBNull.Value)
					wt_TWMARele.CheckValue = dr["ALLARME_RELE"].ToString();

				if (dr["ALLARME_RITARDO"] != System.DBNull.Value)
					wt_TWMARitardo.Value = dr["ALLARME_RITARDO"].ToString();
			}
			// The group is hidden first; AggiornaTab can show it again only when a port table was
			// supplied.
			wt_NodoExplorer.Groups["NET"].Visible = false;
			if (dtPorte != null)
			{
				wt_ElencoPorte.DataSource = dtPorte;
				AggiornaTab();
			}

			_bNew = false;
			Modificato = false;
			SolaLettura();
			AssociaDelegati();
		}
		/// <summary>
		/// Clears the info and alarm containers and the caption. It then ends read-only with the
		/// handlers attached.
		/// </summary>
		public void Resetta()
		{
			DisassociaDelegati();
			Utilities.Utilities.ResettaPnl(wt_Nodo_InfoContainer);
			Utilities.Utilities.ResettaPnl(wt_Nodo_AllarmiContainer);

			wt_caption.Text = string.Empty;
			AssociaDelegati();
			SolaLettura();
		}
		public void SolaLettura()
		{
			
			// All five containers are locked, and the third argument passes the current _bNew flag
			// to the utility.
			Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, false, _bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, false, _bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_DebugContainer, false,_bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_PorteContainer, false,_bNew);
			Utilities.Utilities.ConsentiModifica(wt_NetWizard, false,_bNew);
			btnTest.Enabled = true;

			lblUndo.Visible = false;
			lblSave.Visible = false;
			lblModify.Visible = !MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
			lblElimina.Visible = false;
			// The delete button's visibility follows the user's EliminaNodo authorization.
			lblElimina.Visible = MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);

		}
		public void Modifica()
		{
			// A panel with no id, such as a new node not yet saved, stays read-only.
			if (_sID == Guid.Empty)
				return;
			Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, true, _bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, true, _bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_DebugContainer, true,_bNew);
			Utilities.Utilities.ConsentiModifica(wt_Nodo_PorteContainer, true,_bNew);
			Utilities.Utilities.ConsentiModifica(wt_NetWizard, true,_bNew);
			// Adds the entry row for typing a new port. EliminaRigaVuota has to strip it again
			// before saving or undoing.
			AggiungiRigaVuota();
			btnTest.Enabled = true;
			lblUndo.Visible = true;
			lblSave.Visible = true;
			lblModify.Visible = false;

		}
		/// <summary>
		/// Builds an unsaved node in the data object. The default values follow the units in the
		/// labels: slow events 30 s, fast events 20 s, save 15 min, refresh 10 s, response wait 3
		/// s, query interval 1000 ms.
		/// </summary>
		public void Nuovo(Guid idNodo)
		{
			if (_dtNodo.Connection != null)
			{
				_bNew = true;
				CaricaCombo();
				Resetta();

				// Called with Guid.Empty to obtain the node and port tables, into which the new
				// row is then added.
				_dtNodo.CaricaNodo(Guid.Empty);
				DataRow dr = _dtNodo.Nodo.NewRow();
				dr["IDNODO"] = idNodo;
				dr["NOME"] = string.Empty;
				dr["DESCRI"] = string.Empty;
				dr["T_EV_LENTI"] = 30;
				dr["T_EV_VELOCI"] = 20;
				dr["T_SALVATAGGIO"] = 15;
				dr["T_RINFRESCO"] = 10;
				dr["T_ATTESA_RISPOSTA"] = 3;
				dr["T_RITARDO"] = 1000;
				dr["INUSO"] = "S";
				dr["ALLARME_ACUSTICO"] = "S";
				_dtNodo.Nodo.Rows.Add(dr);

				CaricaDati(_dtNodo.Nodo.Rows[0], _dtNodo.Nodo_Porte);
				AggiungiRigaVuota();
				// Cleared after the row is shown so the panel counts as unsaved. On save, the
				// single row is reused and _sID is taken back from its IDNODO, which is idNodo.
				_sID = Guid.Empty;
				wt_caption.Text = MDIMainForm.resourceMan.getString("pnlNodo_NuovoNodo","Nuovo Nodo ...") ; //"Nuovo Nodo ..." ;
				Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, true, _bNew);
				Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, true, _bNew);
				Utilities.Utilities.ConsentiModifica(wt_Nodo_DebugContainer, true,_bNew);
				Utilities.Utilities.ConsentiModifica(wt_Nodo_PorteContainer, true,_bNew);

				lblUndo.Visible = false;
				lblSave.Visible = true;
				lblModify.Visible = false;
				lblElimina.Visible = false;
				wt_NodoExplorer.Groups["NET"].Visible = false;
			}
			else
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_ErrAccedi","ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), Caption, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			ChiudiPanel();
		}

		private void lblUndo_Click(object sender, System.EventArgs e)
		{
			// A new node is simply cleared. For an existing node, the blank row is dropped and
			// Accedi shows the held row again. Field edits are copied into that row only on save,
			// so this discards them.
			if (_bNew)
				Resetta();						
			else
			{
				EliminaRigaVuota();
				Accedi();
				SolaLettura();
			}
			Modificato = false;
		}

		private void lblElimina_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_QuestionDelete","Sei sicuro di eliminare il nodo corrente?"), this.Text,MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				int nPortRecords = 0;
				// Delete reports failure through its return value and gives the count of port
				// records through the out parameter. That count picks which warning is shown.
				if (_dtNodo.Delete(_sID, out nPortRecords))
				{
					Modificato = false;
					// The refresh request runs before the panel closes, and only after a
					// successful delete.
					RichiediAggiornamento("NODO");
					ChiudiPanel();
				}
				else
				{
					if (nPortRecords > 0)
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_NoDeleteExistSTR","ATTENZIONE: il nodo ha strumenti figli. Eliminarli prima di ritentare la cancellazione del nodo."), this.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_NoDeleteMsg","Attenzione: eliminazione non eseguite. Controllare che non esistano strumenti associati al nodo"), this.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void lblModify_Click(object sender, System.EventArgs e)
		{
			//Verifica se si è in monitoraggio
			if (MDIMainForm.InMonitoraggio)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_NoModifyMsg","Attenzione: la modifica delle informazioni relative il nodo può essere effettuata solo in stato di blocco dell'attività di monitoraggio."), this.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			Modifica();
		}

		private void lblSave_Click(object sender, System.EventArgs e)
		{
			// UpdateData commits pending grid edits into the port table before the blank row is
			// removed and validation runs. Each early return adds the blank row back so editing
			// can go on.
			wt_ElencoPorte.UpdateData();
			EliminaRigaVuota();
			if (!VerificaCompilazione())
			{
				AggiungiRigaVuota();
				return;
			}

			// When the node has HACCP modules, the save interval must be at most 60 minutes. For
			// example, 60 passes and 90 is rejected.
			if (dtNodo.HaveHACCPModules(_conn.connectionString, _sID))
			{
				if ( Convert.ToInt32(wt_Salva.Value) > 60)
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_TimeForHACCP","ATTENZIONE: per gestire correttamente l'HACCP il tempo di salvataggio del nodo deve essere inferiore o uguale a 60 minuti."), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					AggiungiRigaVuota();
					return;
				}
			}
			try
			{
				DataRow dr;
				// The single held row is updated. If there is none, a row with a fresh Guid is
				// added, and _sID is then derived from it.
				if (_dtNodo.Nodo.Rows.Count == 1)
					dr = _dtNodo.Nodo.Rows[0];
				else
				{
					dr = _dtNodo.Nodo.NewRow();
					dr["IDNODO"] = Guid.NewGuid();
					_dtNodo.Nodo.Rows.Add(dr);
				}
				if (_sID == Guid.Empty)
					_sID = new Guid(dr["IDNODO"].ToString());
				dr["NOME"] = wt_Nome.Value;
				dr["DESCRI"] = wt_Descri.Value;
				dr["T_EV_LENTI"] = wt_EvLenti.Value;
				dr["T_EV_VELOCI"] = wt_EvVeloci.Value;
				dr["T_SALVATAGGIO"] = wt_Salva.Value;
				dr["T_RINFRESCO"] = wt_Refresh.Value;
				dr["T_ATTESA_RISPOSTA"] = wt_Attesa.Value;
				dr["T_RITARDO"] = wt_Intertempo.Value;
				// The check boxes are stored as "S" or "N", the same form as the defaults written
				// in Nuovo.
				dr["INUSO"] = (bool)wt_Abilitato.Value? "S": "N";
				dr["ALLARME_NODOTWMA"] = wt_TWMANodo.SelectedValue;
				dr["ALLARME_PORTATWMA"] = wt_TWMAPorta.SelectedValue;
				dr["ALLARME_INDTWMA"] = wt_TWMAIndirizzo.SelectedValue;
				dr["ALLARME_RELE"] = (bool)wt_TWMARele.Value ? "S": "N";
				dr["ALLARME_RITARDO"] = wt_TWMARitardo.Value;
				dr["DEBUG_SERIAL_MSG"] = (bool)wt_DebugSerialPort.Value ? "S": "N";

				if (_dtNodo.Save())
				{
					Modificato = false;
					_bNew = false;
					wt_caption.Text = dr["NOME"].ToString();
					MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg","Salvataggio eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.None);
					// The restart prompt comes after the success message. ChiudiAlnotia(true) runs
					// only on Yes, and the refresh request and tab update follow it.
					if (MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload","Per rendere effettive le modifiche occorre riavviare AlnoTia."), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						ChiudiAlnotia(true);
					}
					RichiediAggiornamento("NODO");
					AggiornaTab();
				}
				else
					MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg","Salvataggio non eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

				// Runs after both a successful and a failed Save, restoring the entry row. After
				// an exception, it is not re-added.
				AggiungiRigaVuota();
			}
			catch (Exception ce)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ") + ce.Message ,this.Caption,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void lblTry_Click(object sender, System.EventArgs e)
		{
			/// Verifica se si sta comunicando cn gli strumenti
			if (!MDIMainForm.InMonitoraggio)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_Comunicazione","Attenzione: non è possibile testare in quanto non è abilitata la comunicazione con gli strumenti."), this.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (wt_TWMAIndirizzo.StringValue == string.Empty || wt_TWMAPorta.StringValue == string.Empty)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNodo_TWMAError","Attenzione: non è possibile testare in quanto non sono indicati completamente tutti i riferimenti dello strumento (porta ed indirizzo)."), this.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			((MDIMainForm)(this.ParentForm)).AvviaReleAllarme(true);
			// The event is local and nothing signals it, so WaitOne returns only after the
			// timeout. This handler holds its thread for that time before stopping the relay.
			AutoResetEvent autoEvent = new AutoResetEvent(false);
			// Days, hours, minutes, seconds, milliseconds: a 10-second relay test.
			TimeSpan ts = new TimeSpan(0,0,0,10,0);
            autoEvent.WaitOne(ts, false);
			((MDIMainForm)(this.ParentForm)).FermaReleAllarme(true);
		}
		/// <summary>
		/// The new row is added with no values set. EliminaRigaVuota later recognises it by a
		/// DBNull PORTA.
		/// </summary>
		private void AggiungiRigaVuota()
		{
			DataRow dr = _dtNodo.Nodo_Porte.NewRow();
			_dtNodo.Nodo_Porte.Rows.Add(dr);

		}
		private void EliminaRigaVuota()
		{
			// Only the last row is examined, and only if its PORTA is DBNull. Once the user fills
			// in the entry row, it is kept as a real port. Deleting a row that was added and never
			// saved removes it from the table entirely.
			if (_dtNodo.Nodo_Porte.Rows.Count > 0 && _dtNodo.Nodo_Porte.Rows[_dtNodo.Nodo_Porte.Rows.Count-1]["PORTA"] == System.DBNull.Value)
				_dtNodo.Nodo_Porte.Rows[_dtNodo.Nodo_Porte.Rows.Count-1].Delete();

		}
	}
}
