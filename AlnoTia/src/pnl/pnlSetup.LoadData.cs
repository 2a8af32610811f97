/*
 * Drives the setup panel. Accedi is the entry point, and it runs once Connessione has given the
 * company table a connection. It fills the combo lists, clears every section, then loads mail,
 * shared database, general, mail alive, update, HACCP and company data, each from its own data
 * object. The data objects are created on the first Accedi and reused on later calls. When the
 * mail, shared database, configuration, update or HACCP table has no row, a row of default values
 * is added so the controls always have a row to show. Language, buzzer, database server, polling,
 * backup and synoptic values come from the configuration and backup files held by MDIMainForm, not
 * from the database, and the dirty flags are cleared last, after every control is filled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinStatusBar;
using DBLibrary;
using AlnoTia.Utilities;
using AlnoTia.WSConfiguration;
using BLLibrary;

namespace AlnoTia.pnl
{
    public partial class pnlSetup : wt_panel
	{
		#region Dichiarazioni
		#region Metodi Pubblici
		public string Caption
		{
			get
			{
				return this.wt_caption.Text;
			}
			set
			{
				this.wt_caption.Text = value;
			}
		}

		/// <summary>
		/// Setting the connection also hands it to the company data object. Accedi checks that
		/// object's Connection before loading anything, so this property must be set before Accedi
		/// is called.
		/// </summary>
		public DBLibrary.Connessione.DBConnection Connessione
		{
			get
			{
				return _conn;
			}
			set
			{
				_conn = value;
				// The stored connection string is cleared first, so a null connection leaves it
				// empty rather than holding the previous value.
				_sConn = string.Empty;
				if(value != null)
				{
					_sConn = value.connectionString;
				}
				_dtAzienda.Connection = value;
			}
		}

		public string Lingua
		{
			get
			{
				return _idLingua;
			}
			set
			{
				_idLingua = value;
			}
		}

		/// <summary>
		/// Reports only whether the command progress panel is visible; no other state is read.
		/// </summary>
		public bool DeleteInEsecuzione
		{
			get
			{
				return pnlAvanzamentoComandi.Visible;
			}
		}
		
		#endregion


		#endregion

		#region Eventi
		#region Metodi Privati
		/// <summary>
		/// Sets every caption, tooltip and group title from MDIMainForm.resourceMan, passing a
		/// fallback text for each key, and builds the update interval list. Explorer groups are
		/// looked up by key, so the keys used here must match the groups defined on
		/// wt_NodoExplorer.
		/// </summary>
		private void SettaPanel()
		{
			this.Caption = MDIMainForm.resourceMan.getString("Configura", "Configura");
			lblNome.Text = MDIMainForm.resourceMan.getString("RagSoc", "Ragione sociale");
			lblIndirizzo.Text = MDIMainForm.resourceMan.getString("Indirizzo", "Indirizzo");
			lblCAP.Text = MDIMainForm.resourceMan.getString("CAP", "CAP");
			lblCittà.Text = MDIMainForm.resourceMan.getString("Città", "Città");
			lblProvincia.Text = MDIMainForm.resourceMan.getString("Provincia", "Provincia");
			lblNazione.Text = MDIMainForm.resourceMan.getString("Nazione", "Nazione");
			lblLingua.Text = MDIMainForm.resourceMan.getString("Lingua", "Lingua");
			lblTWMASegnAcustico.Text = MDIMainForm.resourceMan.getString("pnlNodo_SegnaleAcustico", "Abilita segn. acustico");
			lblSDCardAbilitata.Text = MDIMainForm.resourceMan.getString("SDCardEnabled", "Abilita SD Card");
			lblSDCardOnly.Text = MDIMainForm.resourceMan.getString("SDCardOnly", "Solo SD Card");
			lblSDCardPathDefault.Text = MDIMainForm.resourceMan.getString("SDCardPAth", "Path file SD Card");
			lblPeriodoStorico.Text = MDIMainForm.resourceMan.getString("PeriodoDefault", "Periodo storico default");
			lblServer.Text = MDIMainForm.resourceMan.getString("Server", "Server");
			lblUserID.Text = MDIMainForm.resourceMan.getString("UserID", "Utente");
			lblPwd.Text = MDIMainForm.resourceMan.getString("PwdID", "Password");
			lblPolling.Text = MDIMainForm.resourceMan.getString("Polling", "Polling");
			lblBackAbilita.Text = MDIMainForm.resourceMan.getString("BackAbilita", "Abilita backup");
			lblInizioBackup.Text = MDIMainForm.resourceMan.getString("BackInizio", "Ora inizio backup");
			lblBackupPath.Text = MDIMainForm.resourceMan.getString("BackPath", "Path file backup");
			lblBackupPathWARNING.Text = MDIMainForm.resourceMan.getString("BackPathWARNING", "ATTENZIONE: il backup verrà eseguito solo sul server SQL");
			lblRestorePath.Text = MDIMainForm.resourceMan.getString("BackRestPath", "Path restore backup");
			lbl_MailAut.Text = MDIMainForm.resourceMan.getString("MailAut", "");
			lbl_MailGestoreMail.Text = MDIMainForm.resourceMan.getString("MailGestore", "");
			lbl_MailMittente.Text = MDIMainForm.resourceMan.getString("MailMittente", "");
			lbl_MailNodo.Text = MDIMainForm.resourceMan.getString("MailNodo", "");
			lbl_MailPwd.Text = MDIMainForm.resourceMan.getString("MailPwd", "");
			lbl_MailServer.Text = MDIMainForm.resourceMan.getString("MailServer", "");
			lbl_MailUser.Text = MDIMainForm.resourceMan.getString("MailUser", "");
			lbl_MailPorta.Text = MDIMainForm.resourceMan.getString("MailPorta", "");
			lbl_Mail_OAUTH.Text = MDIMainForm.resourceMan.getString("pnlSetup_Mail_OAUTH", "");
			lbl_Mail_OAUTH_Timeout.Text = MDIMainForm.resourceMan.getString("pnlSetup_Mail_OAUTH_Timeout", "");

			wt_MailDestinatari.Text = MDIMainForm.resourceMan.getString("MailDestinatari", "");

			lblWEBServerLingua.Text = MDIMainForm.resourceMan.getString("Lingua", "Lingua");

			toolTipPanel.SetToolTip(this.lblEsci, MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci"));
			toolTipPanel.SetToolTip(this.lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica"));
			toolTipPanel.SetToolTip(this.lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva"));
			toolTipPanel.SetToolTip(this.lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla"));

			wt_NodoExplorer.Groups["Lingua"].Text = MDIMainForm.resourceMan.getString("Lingua_Audio", "Lingua e audio");
			wt_NodoExplorer.Groups["Azienda"].Text = MDIMainForm.resourceMan.getString("Azienda", "Azienda");
			wt_NodoExplorer.Groups["Backup"].Text = MDIMainForm.resourceMan.getString("BackupManDB", "ciccio");
			wt_NodoExplorer.Groups["SINOTTICO"].Text = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");

			wt_NodoExplorer.Groups["Update"].Text = MDIMainForm.resourceMan.getString("wt_AlnotiaUpdate_BTN", "Aggiorna");
			wt_lblDBVersion.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_DBRel", "...");
			wt_lblEXEVersion.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_EXERel", "...");
			wt_lblIntervalUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval", "...");
			wt_lblTimeUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Time", "...");
			wt_lblLastSearchUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_LastSearch", "...");
			wt_lblLastUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_LastUpdate", "...");
			lblUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ManualUpdate", "...");
			lblUpdateWarning.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UpdateWarning", "...");

			// Unlike the lists in CaricaCombo, the interval list needs no connection. Its IDs 0 to
			// 3 are the values stored in INTERVALSEARCH, and 0 is the entry Accedi uses as the
			// default for a new update row.
			DataTable temp = new DataTable();
			temp.Columns.Add("ID", typeof(Int32));
			temp.Columns.Add("DESCRI", typeof(String));
			// Each row pairs a stored ID with translated text; for example, an INTERVALSEARCH of 2
			// shows the text for key wt_TeleneUpdate_Interval_30gg.
			temp.Rows.Add(new object[] { 0, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_Disabled", "...") });
			temp.Rows.Add(new object[] { 1, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_10gg", "...") });
			temp.Rows.Add(new object[] { 2, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_30gg", "...") });
			temp.Rows.Add(new object[] { 3, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_90gg", "...") });
			this.wt_IntervalUpdate.DataSource = temp;
			this.wt_IntervalUpdate.ValueMember = "ID";
			this.wt_IntervalUpdate.DisplayMember = "DESCRI";

			lblDeleteDBFrom.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_From", "Elimina dati a partire da:");
			wt_btnDelete.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_Delete", "Elimina");

			lblDimDB.Text = MDIMainForm.resourceMan.getString("wt_DimDB", "Dimensione Database:");
			wt_btnSizeDB.Text = MDIMainForm.resourceMan.getString("wt_btnDimDB", "Calcola");
			wt_NodoExplorer.Groups["SHDATA"].Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA", "...");

			lblSHDATA_ACCESS.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_ACCESS", "..");
			lblSHData_Enable.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHData_Enable", "..");
			lblSHDATA_PATH.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_NEW", "..");
			lblSHDATA_SQL.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_SQL", "..");
			lblSHDATA_WHERE.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_WHERE", "..");
			lblSHDATA_NAME.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_NAME", "..");

			wt_NodoExplorer.Groups["MailAlive"].Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Caption", "Setup Mail Alive");
			lbl_MailAlive_Enable.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Attiva", "Attiva");
			lbl_MailAlive_Oggetto.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Oggetto", "Oggetto");
			lbl_MailAlive_Testo.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Testo", "Testo mail");
			grdMailAlive_Hours.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Orari", "Orari invio mail");
			grdMailAlive_weekDay.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Giorni", "Giorni invio mail");
			grdMailAlive_Desti.Text = MDIMainForm.resourceMan.getString("MailDestinatari", "");

			wt_MailAlive_TestBtn.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Test", "");

			wt_NodoExplorer.Groups["MailHACCP"].Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_Caption", "Setup Mail HACCP");
			lbl_MailHACCP_Enable.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_Attiva", "Attiva");
			lbl_MailHACCP_Oggetto.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_Oggetto", "Oggetto");
			lbl_MailHACCP_Testo.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_Testo", "Testo mail");
			lbl_MailHACCP_FolderDesti.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_FolderDesti", "Cartella destinazione");
			wt_MailHACCP_Destinatari.Text = MDIMainForm.resourceMan.getString("MailDestinatari", "");
			wt_MailHACCP_TestBtn.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_Test", "");

			wt_NodoExplorer.Groups["IMPORT_MB"].Text = MDIMainForm.resourceMan.getString("Setup_MB_TITLE", "Aggiungi protocollo di uno strumento Modbus");
			lbl_PathScriptMB.Text = MDIMainForm.resourceMan.getString("Setup_MB_label", "Path file");
			btnExecute_ScriptMB.Text = MDIMainForm.resourceMan.getString("Setup_MB_Run", "Esegui");
			lblSinotticoEnable.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoEnable", "Abilita Sinottico");
			lblSinotticoDefaultPanel.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoDefaultPanel", "Pannello di lavoro di default");
			lblSinotticoModalita.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoModalita", "Modalità Sinottico");
		}
		/// <summary>
		/// Fills the language and synoptic combos and does nothing without a connection. Any
		/// exception is shown in a message box, and combos not yet reached stay unfilled.
		/// </summary>
		private void CaricaCombo()
		{
			if(_conn != null)
			{
				try
				{
					// Lingue
                    DBLibrary.Dati.dtLingue DatiLingue = new DBLibrary.Dati.dtLingue();
					// Both language combos take their rows from the same Lingue table of one
					// dtLingue instance, bound with ID as value and Descri as text.
					wt_Lingua.ValueMember = "ID";
					wt_Lingua.DisplayMember = "Descri";
					wt_Lingua.DataSource = DatiLingue.Lingue;
					wt_ServerWEBLingua.ValueMember = "ID";
					wt_ServerWEBLingua.DisplayMember = "Descri";
					wt_ServerWEBLingua.DataSource = DatiLingue.Lingue;
				    
                    // Sinottico
                    DBLibrary.Dati.dtGenericList dtSinotticoMode = new DBLibrary.Dati.dtGenericList(true);
                    // Mode 1 is always offered, while mode 2 is added only when Accedi was passed
                    // a key, so without a key the list holds a single entry.
                    dtSinotticoMode.AddRow(1, MDIMainForm.resourceMan.getString("SINOTTICO_MODE_1", "Net"));
                    if (_bHaveKey)
                    {
                        dtSinotticoMode.AddRow(2, MDIMainForm.resourceMan.getString("SINOTTICO_MODE_2", "Local"));
                    }

                    wt_SinotticoModalita.ValueMember = "ID";
                    wt_SinotticoModalita.DisplayMember = "Descri";
                    wt_SinotticoModalita.DataSource = dtSinotticoMode.Table;

                    // Without a key the mode combo is also locked, and CaricaDati sets it to 1,
                    // the only entry available.
                    if (!_bHaveKey)
                    {
                        wt_SinotticoModalita.Enabled = false;
                    }

                    // The default panel list always holds two entries, 1 and 2, whatever the key.
                    DBLibrary.Dati.dtGenericList dtSinotticoPannelloDef = new DBLibrary.Dati.dtGenericList(true);
                    dtSinotticoPannelloDef.AddRow(1, MDIMainForm.resourceMan.getString("SINOTTICO_PANDEF_1", "TPC"));
                    dtSinotticoPannelloDef.AddRow(2, MDIMainForm.resourceMan.getString("SINOTTICO_PANDEF_2", "Plant"));
                    
                    wt_SinotticoPannelloDefault.ValueMember = "ID";
                    wt_SinotticoPannelloDefault.DisplayMember = "Descri";
                    wt_SinotticoPannelloDefault.DataSource = dtSinotticoPannelloDef.Table;
                }
                catch (Exception exc)
				{
					// The generic error text is prefixed to the exception message, and the panel
					// caption titles the box.
					MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + exc.Message, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void DisassociaDelegati()
		{
		}

		private void AssociaDelegati()
		{
		}

		private bool VerificaCompilazione()
		{
			bool Ok = true;

			return Ok;
		} 
	
		/// <summary>
		/// Shared change handler: any edit wired to it marks the panel as modified.
		/// </summary>
		private void wt_txtChange(object sender, System.EventArgs ce)
		{
			Modificato = true;
		}

		private void wt_Abilitato_CheckStateChanged(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region Metodi Pubblici
		
		/// <summary>
		/// Loads every section of the panel. If the company data object has no connection, only an
		/// error message is shown. An exception thrown during the load ends it at that step with an
		/// error message, and the sections already filled keep their values.
		/// </summary>
		public bool Accedi(bool bHaveKey)
		{
			bool Ok = false;

			try
			{
				// bHaveKey is stored before anything else because CaricaCombo and CaricaDati both
				// read it to decide the synoptic mode options.
				_bHaveKey = bHaveKey;
				if(_dtAzienda.Connection != null)
				{
					// Combos are filled before Resetta and before any value is assigned, so values
					// such as language and synoptic mode are set on lists that already hold their
					// entries.
					CaricaCombo();
					Resetta();

                    // MAIL
                    if (_dtInfoMail == null)
                    {
                        // Each data object is created only on the first call, with the company
                        // connection at that moment; later calls reuse the same instances and the
                        // connection they were built with.
                        _dtInfoMail = new DBLibrary.Dati.dtInfoMail(_dtAzienda.Connection);
                    }

                    if (_dtInfoMailHACCP == null)
                    {
                        _dtInfoMailHACCP = new DBLibrary.Dati.dtInfoMailHACCP(_dtAzienda.Connection);
                    }
                    
                    if(_dtConfig == null)
                    {
                        _dtConfig = new DBLibrary.Dati.dtConfigurazione(_dtAzienda.Connection);
                    }
                    if (_dtInfoUpdate == null)
                    {
                        _dtInfoUpdate = new DBLibrary.Dati.dtUpdate_Info(_dtAzienda.Connection);
                    }
                    if (_dtDBSharedConfig == null)
					{
						_dtDBSharedConfig = new DBLibrary.Dati.dtDBShareConfig(_dtAzienda.Connection);
					}


                    // CaricaInfoMail takes its data from _dtInfoMail.Dati, not from this local
                    // set.
                    DataSet dsMail = _dtInfoMail.Load(false);

                    // With no stored mail settings, one row is added: IDMail 0, empty texts,
                    // authentication off and no server node. Columns not set here stay DBNull, and
                    // CaricaInfoMail gives them its own defaults, such as port 25 and timeout 60.
                    if (dsMail.Tables["INFO"].Rows.Count == 0)
                    {
                        DataRow dr = dsMail.Tables["INFO"].NewRow();
                        dr["IDMail"] = 0;
                        dr["Mittente"] = string.Empty;
                        dr["ServerName"] = string.Empty;
                        dr["Aut"] = false;
                        dr["Usr"] = string.Empty;
                        dr["Pwd"] = string.Empty;
                        dr["IDNODO_SERVER"] = DBNull.Value;
                        dsMail.Tables["INFO"].Rows.Add(dr);
                    }

                    CaricaInfoMail();

                    //DATABASE_SERVER_CONFIGURATION
					if(_dtDBSharedConfig.Load(false) && _dtDBSharedConfig.GetData != null)
					{
						// The shared database section is shown only when its data loads. An empty
						// table gets one row pointing at a Database Server AlnoTia folder, with
						// name ALNOTIA_DBSHARED and flag S.
						if(_dtDBSharedConfig.GetData.Rows.Count == 0)
						{
							// GetCurrentDirectory returns the working directory of the process,
							// which need not be the folder holding the executable.
							string exeFolder = System.IO.Directory.GetCurrentDirectory() + "\\Database Server AlnoTia";
							_dtDBSharedConfig.AddEmptyRow(exeFolder, "ALNOTIA_DBSHARED", "S");
							DataTable dt = _dtDBSharedConfig.GetData;
						}
						CaricaInfoDBSharedConfig();
					}
					else
					{
						// If the shared configuration fails to load, its group is hidden rather
						// than shown empty.
						wt_NodoExplorer.Groups["SHDATA"].Visible = false;
					}
                    
                    // An empty configuration table gets one default row: SD card enabled with no
                    // path, 7 for TNET_DurataStorico, buzzer S and web service language EN.
                    if (_dtConfig.Load() && _dtConfig.TNET_Config != null)
					{
                        DataTable dt = _dtConfig.TNET_Config;
						if(dt.Rows.Count == 0)
						{
							DataRow newRow = dt.NewRow();

							newRow["SDCard_Attiva"] = true;
							newRow["SDCard_PathDefault"] = string.Empty;
							newRow["TNET_DurataStorico"] = 7;
                            newRow["ALLARME_ACUSTICO"] = "S";
							newRow["WS_LANG"] = "EN";
							dt.Rows.Add(newRow);
						}

						// Mail alive settings load only on this branch. When the configuration
						// fails to load, they are skipped and the TNET group is hidden.
						CaricaInfoConfig();
                        CaricaInfoMailAlive();
					}
					else
					{
						wt_NodoExplorer.Groups["TNET"].Visible = false;
					}

					// The database release comes from dtRelease, and the program version comes
					// from the running application.
					DBLibrary.Dati.dtRelease release = new DBLibrary.Dati.dtRelease(_dtAzienda.Connection);
					wt_DBVersion.Value = release.DaiRel();

					// Only the first ten characters of the product version are kept. A shorter
					// version is kept whole and padded below.
					string appVersion = Application.ProductVersion.Substring(0, Math.Min(10, Application.ProductVersion.Length));

					if(appVersion.Length != 10)
					{
						if(appVersion.IndexOf(".", 5) != 7)
						{
							appVersion = appVersion.Insert(5, "0");	
						}
						if(appVersion.Length != 10)
						{
							appVersion = appVersion.Insert(8, "0");
						}
					}
					
					wt_EXEVersion.Value = appVersion;

                    // A missing update row is replaced by one with INTERVALSEARCH 0, the first
                    // entry of the interval list, and no search time or dates. The four controls
                    // below always read row 0.
                    DataTable dtUpdates = this._dtInfoUpdate.Load();
                    if (dtUpdates.Rows.Count == 0)
                    {
                        DataRow dr = dtUpdates.NewRow();
                        dr["INTERVALSEARCH"] = 0;
                        dr["SEARCHTIME"] = dr["LASTSEARCH"] = dr["LASTUPDATE"] = DBNull.Value;
                        dtUpdates.Rows.Add(dr);
                    }

                    this.wt_IntervalUpdate.Value = dtUpdates.Rows[0]["INTERVALSEARCH"];
                    this.wt_TimeUpdate.Value = dtUpdates.Rows[0]["SEARCHTIME"];
                    this.wt_LastSearchUpdate.Value = dtUpdates.Rows[0]["LASTSEARCH"];
                    this.wt_LastUpdate.Value = dtUpdates.Rows[0]["LASTUPDATE"];

                    //MAIL HACCP
                    DataSet dsMailHACCP = _dtInfoMailHACCP.Load();

                    // A missing HACCP row is added with Mail_Enable 0 and an empty subject and
                    // text. Other columns, such as the destination folder, stay DBNull and
                    // CaricaInfoMailHACCP shows them as empty.
                    if (dsMailHACCP.Tables["INFO"].Rows.Count == 0)
                    {
                        DataRow dr = dsMailHACCP.Tables["INFO"].NewRow();
                        dr["Mail_Enable"] = 0;
                        dr["Mail_Subject"] = string.Empty;
                        dr["Mail_Text"] = string.Empty;
                        dsMailHACCP.Tables["INFO"].Rows.Add(dr);
                    }

                    CaricaInfoMailHACCP();

					// Company data is read only when it has not been loaded yet. With no company
					// row, CaricaDati(null) leaves the company fields as Resetta cleared them but
					// still loads the file-based settings.
					if(_dtAzienda.Azienda == null)
					{
						this._dtAzienda.Accedi();
					}

					if(_dtAzienda.Azienda.Rows.Count > 0)
					{
						CaricaDati(_dtAzienda.Azienda.Rows[0]);
					}
					else
					{
						CaricaDati(null);
					}

					// The web server address comes from clsWSConfiguration, trimmed of surrounding
					// spaces.
					this.wt_ServerWEB.Value = clsWSConfiguration.AlnotiaDataService.Trim();

                    // All dirty flags are cleared at the end because filling the controls above
                    // can raise change handlers, such as wt_txtChange, that set them when nothing
                    // has been edited.
                    _bModificatoMail = false;
                    _bModificatoMailAlive = false;
                    _bModificatoMailHACCP = false;
                    _bModificatoCritica = false;

					Modificato = false;
					Ok = true;
				}
				else
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup.ErrAccedi", "ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return Ok;
		}

		/// <summary>
		/// Shows one company row plus the settings kept in MDIMainForm's configuration and backup
		/// files, then marks the panel unmodified and read-only. Handlers are detached during the
		/// fill and attached again at the end.
		/// </summary>
		public void CaricaDati(DataRow dr)
        {
            DisassociaDelegati();

            // A null row leaves the six company fields untouched; everything below is loaded in
            // either case.
            if (dr != null)
            {
                wt_Nome.Value = dr["NOME"].ToString();
                wt_Indirizzo.Value = dr["INDIRIZZO"].ToString();
                wt_CAP.Value = dr["CAP"].ToString();
                wt_Citta.Value = dr["CITTA"].ToString();
                wt_Provincia.Value = dr["PROVINCIA"].ToString();
                wt_Nazione.Value = dr["NAZIONE"].ToString();
            }

            wt_Lingua.Value = MDIMainForm.configFile.DaiLingua();
            wt_SegnaleAcustico.Value = MDIMainForm.configFile.DaiBuzzer();
            wt_Server.Value = MDIMainForm.configFile.DaiServer();
            wt_UserID.Value = MDIMainForm.configFile.DaiUser();
            wt_Pwd.Value = MDIMainForm.configFile.DaiPwd();
            wt_Polling.Value = MDIMainForm.configFile.DaiTimer();

            wt_BackAbilita.Checked = MDIMainForm.backupFile.DaiAbilitato();
            // The backup start is stored as minutes and shown as a time of today; for example, 90
            // minutes gives 01:30.
            wt_BackInizio.Value = DateTime.Today.Add(new TimeSpan(0, 0, MDIMainForm.backupFile.DaiInizio(), 0, 0));
            wt_BackupPath.Value = MDIMainForm.backupFile.DaiPath();
            // The restore path is always cleared here and is never read from the backup file.
            wt_RestorePath.Value = string.Empty;

            wt_SinotticoEnable.Value = MDIMainForm.configFile.DaiSinotticoEnable();
            // Without a key the mode is forced to 1, matching the single entry CaricaCombo put in
            // the list; with a key the stored mode is shown.
            if (!_bHaveKey)
            {
                wt_SinotticoModalita.Value = (short)1;
            }
            else
            {
                wt_SinotticoModalita.Value = MDIMainForm.configFile.DaiSinotticoMode();
            }
            wt_SinotticoPannelloDefault.Value = MDIMainForm.configFile.DaiSinotticoPanelDefault();

            // Modificato is cleared before SolaLettura, so the panel opens read-only with no
            // pending changes.
            Modificato = false;

            SolaLettura();

            AssociaDelegati();
        }

        /// <summary>
        /// Copies the first INFO row of the mail data into the mail controls and binds the DESTI
        /// table to the recipients grid. Each DBNull column gets a default: empty text, an
        /// unchecked box, port 25 or an OAuth timeout of 60. Any exception is shown, and controls
        /// set before the failing column keep the new values and those after it keep what they
        /// had.
        /// </summary>
        public void CaricaInfoMail()
        {
            try
            {
                DataSet ds = _dtInfoMail.Dati;

                if (ds != null && ds.Tables["INFO"].Rows.Count != 0)
                {
                    DataRow dr = ds.Tables["INFO"].Rows[0];

                    wt_MailMittente.Value = dr["Mittente"] == DBNull.Value ? string.Empty : dr["Mittente"].ToString();
                    wt_MailServer.Value = dr["ServerName"] == DBNull.Value ? string.Empty : dr["ServerName"].ToString();
                    wt_MailAut.Checked = dr["Aut"] == DBNull.Value ? false : (bool)dr["Aut"];
                    wt_MailUser.Value = dr["Usr"] == DBNull.Value ? string.Empty : dr["Usr"].ToString();
                    wt_MailPwd.Value = dr["Pwd"] == DBNull.Value ? string.Empty : dr["Pwd"].ToString();

                    wt_MailSSLEnabled.Checked = dr["SSLEnable"] == DBNull.Value ? false : (bool)dr["SSLEnable"];
                    wt_MailOAuth.Checked = dr["OAuthEnable"] == DBNull.Value ? false : (bool)dr["OAuthEnable"];
                    wt_MailOAuthService.Value = dr["OAuthService"] == DBNull.Value ? null : dr["OAuthService"].ToString();
                    // The timeout is unboxed with an int cast, so the column must hold Int32
                    // values, while the port below goes through Convert.ToInt32 and accepts any
                    // numeric type.
                    wt_MailOAuth_Timeout.Value = (int)(dr["OAuthTimeOut"] == DBNull.Value ? 60 : dr["OAuthTimeOut"]);

                    // The box is checked only when the stored server node equals
                    // MDIMainForm.IDNodo; a null node leaves it unchecked.
                    wt_MailNodo.Checked = dr["IDNODO_SERVER"] == DBNull.Value ? false : (Guid)dr["IDNODO_SERVER"] == MDIMainForm.IDNodo ? true : false;
                    
                    wt_MailPorta.Value = (dr["Porta"] == DBNull.Value) ? 25 : Convert.ToInt32(dr["Porta"]);

                    // A null node becomes Guid.Empty, which is still passed to CaricaNodo. When no
                    // node row comes back, the mail manager name field keeps its current value.
                    _currentNodoID = dr["IDNODO_SERVER"] == DBNull.Value ? Guid.Empty : (Guid)dr["IDNODO_SERVER"];
                    
                    DataTable dtNodi = new DBLibrary.Dati.dtNodo(_conn).CaricaNodo(_currentNodoID);
                    if (dtNodi != null && dtNodi.Rows.Count > 0)
                    {
                        wt_MailGestoreMail.Value = dtNodi.Rows[0]["NOME"].ToString();
                    }

                    // New recipient rows added through the grid start with both alarm flags set to
                    // true.
                    ds.Tables["DESTI"].Columns["RientroAllarmi"].DefaultValue = true;
                    ds.Tables["DESTI"].Columns["AbilitoAllarmi"].DefaultValue = true;

                    wt_MailDestinatari.DataSource = ds.Tables["DESTI"];
                }
                else
                {
                    // Without mail data only the default port 25 is set, and the other mail fields
                    // keep their current values.
                    wt_MailPorta.Value = 25;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       
        /// <summary>
        /// Copies the first HACCP INFO row into the HACCP controls and binds its DESTI table to the
        /// recipients grid, reading DBNull as empty text or an unchecked box. Any exception is
        /// swallowed, so controls keep whatever was set before the failure.
        /// </summary>
        public void CaricaInfoMailHACCP()
        {
            try
            {
                DataSet ds = _dtInfoMailHACCP.Dati;

                if (ds != null && ds.Tables["INFO"].Rows.Count != 0)
                {
                    DataRow dr = ds.Tables["INFO"].Rows[0];

                    wt_MailHACCP_Text.Value = dr["Mail_Text"] == DBNull.Value ? string.Empty : dr["Mail_Text"].ToString();
                    wt_MailHACCP_Subject.Value = dr["Mail_Subject"] == DBNull.Value ? string.Empty : dr["Mail_Subject"].ToString();
                    wt_MailHACCP_Enable.Checked = dr["Mail_Enable"] == DBNull.Value ? false : (bool)dr["Mail_Enable"];
                    wt_MailHACCP_FolderDesti.Value = dr["Mail_FolderDesti"] == DBNull.Value ? string.Empty : dr["Mail_FolderDesti"].ToString();
                    wt_MailHACCP_Destinatari.DataSource = ds.Tables["DESTI"];
                }
                else
                {
                    // With no HACCP row the texts are emptied but the enable box is checked,
                    // unlike the unchecked value a null Mail_Enable gives above; the recipients
                    // grid is not rebound.
                    wt_MailHACCP_Text.Value = string.Empty;
                    wt_MailHACCP_Subject.Value = string.Empty;
                    wt_MailHACCP_Enable.Checked = true;
                    wt_MailHACCP_FolderDesti.Value = string.Empty;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the controls of each listed container through Utilities.ResettaPnl with handlers
        /// detached, then puts the panel in read-only mode. Accedi calls it after filling the
        /// combos and before loading any value.
        /// </summary>
        public void Resetta()
		{
			DisassociaDelegati();

			Utilities.Utilities.ResettaPnl(wt_Nodo_InfoContainer);
			Utilities.Utilities.ResettaPnl(wt_Nodo_AllarmiContainer);
			Utilities.Utilities.ResettaPnl(wt_ServerContainer);
			Utilities.Utilities.ResettaPnl(wt_BackupContainer);
			Utilities.Utilities.ResettaPnl(wt_nodoMailContainer);
			Utilities.Utilities.ResettaPnl(wt_TNET_Container);
            Utilities.Utilities.ResettaPnl(pnlModbus);
            Utilities.Utilities.ResettaPnl(wt_Sinottico_Container);

			AssociaDelegati();

			SolaLettura();
		}
		#endregion
		#endregion
	}
}
