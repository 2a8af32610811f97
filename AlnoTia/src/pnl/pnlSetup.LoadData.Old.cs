/*
 * Fills a settings panel for company data, language, backup, mail, update, shared data and
 * synoptic options, loading values from database tables and configuration files and switching the
 * panel between read-only and edit mode. Accedi is the entry point: it stores the key flag, fills
 * the combos, resets the containers, creates the data objects on first use, inserts default rows
 * where a table is empty, then pushes every value into the controls and clears the change flags.
 * SolaLettura and Modifica lock and unlock the same set of containers. The click handlers tie
 * these together: Modify unlocks and appends blank rows, Undo removes them and reloads through
 * Accedi, Exit closes the panel. Each click handler first checks whether a deletion is running and
 * returns if so.
 */
using DBLibrary.Dati;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlnoTia.Utilities;
using AlnoTia.Utilities.ProgressChild;
using WTLibrary;

namespace AlnoTia.pnl
{
    public partial class pnlSetup : wt_panel
    {
        #region Proprietà

        /// <summary>
        /// Title shown in the panel header; it is also used as the caption of the error message
        /// boxes raised by this panel.
        /// </summary>
        public string Caption
        {
            get { return wt_caption.Text; }
            set { wt_caption.Text = value; }
        }

        /// <summary>
        /// Database connection shared by the panel's data objects. Accedi checks
        /// _dtAzienda.Connection, so this setter must run before Accedi or the panel only shows the
        /// missing-connection warning.
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            get { return _conn; }

            set
            {
                _conn = value;

                // The cached connection string is cleared first so that assigning null leaves an
                // empty string rather than the previous value.
                _sConn = "";
                if (value != null)
                    _sConn = value.connectionString;

                // The same connection is handed to the company data object; Accedi later uses
                // _dtAzienda.Connection to build the mail, configuration, update and shared-data
                // objects.
                _dtAzienda.Connection = value;
            }
        }

        /// <summary>
        /// Language identifier stored in _idLingua; the getter and setter only read and write that
        /// field.
        /// </summary>
        public string Lingua
        {
            get { return _idLingua; }

            set { _idLingua = value; }
        }

        /// <summary>
        /// True while the progress panel pnlAvanzamentoComandi is visible, so the answer depends on
        /// that panel being shown for the whole deletion.
        /// </summary>
        public bool DeleteInEsecuzione
        {
            get { return pnlAvanzamentoComandi.Visible; }
        }
        #endregion

        /// <summary>
        /// Setta il Panel in funzione della lingua scelta
        /// </summary>
        private void SettaPanel()
        {
            // Every text is looked up in the resource manager by key, and the second argument is
            // the text used when the key has no entry.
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

            wt_MailDestinatari.Text = MDIMainForm.resourceMan.getString("MailDestinatari", "");

            lblWEBServerLingua.Text = MDIMainForm.resourceMan.getString("Lingua", "Lingua");

            toolTipPanel.SetToolTip(lblEsci, MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci"));
            toolTipPanel.SetToolTip(lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica"));
            toolTipPanel.SetToolTip(lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva"));
            toolTipPanel.SetToolTip(lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla"));
            
            // Groups are addressed by their string key, so each key used here must match a group
            // defined in wt_NodoExplorer.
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

            // The update-interval combo gets a small in-memory table: ID 0 is the disabled entry
            // and IDs 1, 2 and 3 are the three intervals. Accedi writes INTERVALSEARCH into this
            // combo, so a stored value must be one of these IDs to be shown.
            DataTable TableIntervalUpdate = new DataTable();
            TableIntervalUpdate.Columns.Add("ID", typeof(int));
            TableIntervalUpdate.Columns.Add("DESCRI", typeof(string));

            TableIntervalUpdate.Rows.Add(0, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_Disabled", "..."));
            TableIntervalUpdate.Rows.Add(1, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_10gg", "..."));
            TableIntervalUpdate.Rows.Add(2, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_30gg", "..."));
            TableIntervalUpdate.Rows.Add(3, MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Interval_90gg", "..."));
            wt_IntervalUpdate.DataSource = TableIntervalUpdate;
            wt_IntervalUpdate.ValueMember = "ID";
            wt_IntervalUpdate.DisplayMember = "DESCRI";

            // DELETE DB
            lblDeleteDBFrom.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_From", "Elimina dati a partire da:");
            // Button text for the data deletion section whose label is set just above.
            wt_btnDelete.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_Delete", "Elimina");

            lblDimDB.Text = MDIMainForm.resourceMan.getString("wt_DimDB", "Dimensione Database:");
            wt_btnSizeDB.Text = MDIMainForm.resourceMan.getString("wt_btnDimDB", "Calcola");

            // Labels of the shared-data section; its group is hidden by Accedi when the shared
            // configuration cannot be loaded.
            wt_NodoExplorer.Groups["SHDATA"].Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA", "...");
            lblSHDATA_ACCESS.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_ACCESS", "..");
            lblSHData_Enable.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHData_Enable", "..");
            lblSHDATA_PATH.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_NEW", "..");
            lblSHDATA_SQL.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_SQL", "..");
            lblSHDATA_WHERE.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_WHERE", "..");
            lblSHDATA_NAME.Text = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_NAME", "..");

            // Labels of the periodic "alive" mail section, whose values are loaded by
            // CaricaInfoMailAlive from Accedi.
            wt_NodoExplorer.Groups["MailAlive"].Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Caption", "Setup Mail Alive");
            lbl_MailAlive_Enable.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Attiva", "Attiva");
            lbl_MailAlive_Oggetto.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Oggetto", "Oggetto");
            lbl_MailAlive_Testo.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Testo", "Testo mail");
            grdMailAlive_Hours.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Orari", "Orari invio mail");
            grdMailAlive_weekDay.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Giorni", "Giorni invio mail");
            grdMailAlive_Desti.Text = MDIMainForm.resourceMan.getString("MailDestinatari", "");
            wt_MailAlive_TestBtn.Text = MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_Test", "");

            // Labels of the section that runs a Modbus protocol script from a file path.
            wt_NodoExplorer.Groups["IMPORT_MB"].Text = MDIMainForm.resourceMan.getString("Setup_MB_TITLE", "Aggiungi protocollo di uno strumento Modbus");
            lbl_PathScriptMB.Text = MDIMainForm.resourceMan.getString("Setup_MB_label", "Path file");
            btnExecute_ScriptMB.Text = MDIMainForm.resourceMan.getString("Setup_MB_Run", "Esegui");


            // Labels of the synoptic section whose combos are filled in CaricaCombo.
            lblSinotticoEnable.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoEnable", "Abilita Sinottico");
            lblSinotticoDefaultPanel.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoDefaultPanel", "Pannello di lavoro di default");
            lblSinotticoModalita.Text = MDIMainForm.resourceMan.getString("pnlSetup_lblSinotticoModalita", "Modalità Sinottico");

        }

        // Carica combo in funzione della lingua selezionata
        private void CaricaCombo()
        {
            // Nothing is filled while there is no connection; the combos stay empty until a
            // connection has been set and Accedi runs again.
            if (_conn != null)
            {
                try
                {
                    // Both language combos below are bound to the same Lingue table, with ID as
                    // value and Descri as display text.
                    DBLibrary.Dati.dtLingue lingua = new dtLingue();

                    wt_Lingua.ValueMember = "ID";
                    wt_Lingua.DisplayMember = "Descri";
                    wt_Lingua.DataSource = lingua.Lingue;

                    wt_ServerWEBLingua.ValueMember = "ID";
                    wt_ServerWEBLingua.DisplayMember = "Descri";
                    wt_ServerWEBLingua.DataSource = lingua.Lingue;

                    // The synoptic mode list always holds mode 1; mode 2 is added only when
                    // _bHaveKey is true. Accedi sets _bHaveKey before calling this method, so the
                    // order of those two steps matters.
                    dtGenericList modalitaSinottico = new dtGenericList(true);
                    modalitaSinottico.AddRow(1, MDIMainForm.resourceMan.getString("SINOTTICO_MODE_1", "Net"));
                    if (_bHaveKey)
                    {
                        modalitaSinottico.AddRow(2, MDIMainForm.resourceMan.getString("SINOTTICO_MODE_2", "Local"));
                    }
                    wt_SinotticoModalita.ValueMember = "ID";
                    wt_SinotticoModalita.DisplayMember = "Descri";
                    wt_SinotticoModalita.DataSource = modalitaSinottico.Table;
                    // Without the key the combo holds only mode 1 and is disabled; CaricaDati then
                    // forces its value to 1 to match.
                    if (!_bHaveKey)
                    {
                        wt_SinotticoModalita.Enabled = false;
                    }

                    // Default work panel choices: ID 1 and ID 2, each with a localized text.
                    dtGenericList panDefault = new dtGenericList(true);
                    panDefault.AddRow(1, MDIMainForm.resourceMan.getString("SINOTTICO_PANDEF_1", "TPC"));
                    panDefault.AddRow(2, MDIMainForm.resourceMan.getString("SINOTTICO_PANDEF_2", "Plant"));
                    wt_SinotticoPannelloDefault.ValueMember = "ID";
                    wt_SinotticoPannelloDefault.DisplayMember = "Descri";
                    wt_SinotticoPannelloDefault.DataSource = panDefault.Table;

                }
                catch (Exception e)
                {
                    // Any failure while building the lists is reported in a message box with the
                    // panel caption as title, and the method returns normally.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + e.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Disattiva le funzioni legate agli eventi ReadOnlyTextBox_Leave e txt_TextChanged
        /// </summary>
        private void DisassociaDelegati()
        {

        }

        /// <summary>
        /// Attiva le funzioni legate agli eventi ReadOnlyTextBox_Leave e txt_TextChanged
        /// </summary>
        private void AssociaDelegati()
        {

        }

        /// <summary>
        /// Verifica che tutti i campi obbligatori siano compilati
        /// </summary>
        /// <returns></returns>
        private bool VerificaCompilazione()
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// Imposta la Modifica a true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void wt_txtChange(object sender, EventArgs ce)
        {
            // Raises the panel's modified flag whenever a field this handler is attached to
            // changes.
            Modificato = true;
        }

        private void wt_Abilitato_CheckStateChanged(object sender, System.EventArgs e)
        {

        }

        #region Accedi

        /// <summary>
        /// Loads the whole panel from the database and configuration files. bHaveKey decides
        /// whether the local synoptic mode is offered. Errors are shown in a message box and do not
        /// propagate to the caller.
        /// </summary>
        public bool Accedi(bool bHaveKey)
        {
            bool bRet = false;

            try
            {
                // Stored before CaricaCombo and CaricaDati, which both read _bHaveKey.
                _bHaveKey = bHaveKey;
                if (_dtAzienda.Connection != null)
                {
                    // Combos are filled before the values are loaded, so that setting a combo
                    // value later finds its matching row.
                    CaricaCombo();
                    Resetta();
                    // The data objects are created only on the first call and reused on later
                    // calls, such as the reload from lblUndo_Click.
                    if (_dtInfoMail == null)
                    {
                        _dtInfoMail = new dtInfoMail(_dtAzienda.Connection);
                    }
                    if (_dtConfig == null)
                    {
                        _dtConfig = new dtConfigurazione(_dtAzienda.Connection);
                    }
                    if(_dtInfoUpdate == null)
                    {
                        _dtInfoUpdate = new dtUpdate_Info(_dtAzienda.Connection);
                    }
                    if (_dtDBSharedConfig == null)
                    {
                        _dtDBSharedConfig = new dtDBShareConfig(_dtAzienda.Connection);
                    }

                    DataSet dsInfoMail = _dtInfoMail.Load();
                    // An empty INFO table gets one default row in the loaded data set: IDMail 0,
                    // empty sender, server, user and password, no authentication and no mail
                    // server node.
                    if (dsInfoMail.Tables["INFO"].Rows.Count == 0)
                    {
                        DataRow newRow = dsInfoMail.Tables["INFO"].NewRow();
                        newRow["IDMail"] = 0;
                        newRow["Mittente"] = string.Empty;
                        newRow["ServerName"] = string.Empty;
                        newRow["Aut"] = false;
                        newRow["Usr"] = string.Empty;
                        newRow["Pwd"] = string.Empty;
                        newRow["IDNODO_SERVER"] = DBNull.Value;
                        dsInfoMail.Tables["INFO"].Rows.Add(newRow);
                    }
                    CaricaInfoMail();

                    // When the shared-data configuration fails to load or has no table, its whole
                    // group is hidden instead of shown empty.
                    if (_dtDBSharedConfig.Load(false) && _dtDBSharedConfig.GetData != null)
                    {
                        DataTable tConfig = _dtDBSharedConfig.GetData;
                        if (tConfig.Rows.Count == 0)
                        {
                            // With no stored row, a default row is added that points to a folder
                            // named "Database Server AlnoTia" under the process working directory,
                            // not under the executable's folder.
                            string currentPath = System.IO.Directory.GetCurrentDirectory();
                            string shDataDir = currentPath + @"\Database Server AlnoTia";
                            _dtDBSharedConfig.AddEmptyRow(shDataDir, "ALNOTIA_DBSHARED", "S");
                            tConfig = _dtDBSharedConfig.GetData;
                        }
                        CaricaInfoDBSharedConfig();
                    }
                    else
                    {
                        wt_NodoExplorer.Groups["SHDATA"].Visible = false;
                    }

                    // Same pattern as above: a load failure hides the TNET group, while an empty
                    // table gets a default row.
                    if (_dtConfig.Load() && _dtConfig.TNET_Config != null)
                    {
                        DataTable tConfig = _dtConfig.TNET_Config;
                        if (tConfig.Rows.Count == 0)
                        {
                            // Defaults for a new configuration: SD card enabled with no path,
                            // history period 7, acoustic alarm "S" and web service language "EN".
                            DataRow newRow = tConfig.NewRow();
                            newRow["SDCard_Attiva"] = true;
                            newRow["SDCard_PathDefault"] = string.Empty;
                            newRow["TNET_DurataStorico"] = 7;
                            newRow["ALLARME_ACUSTICO"] = "S";
                            newRow["WS_LANG"] = "EN";
                            tConfig.Rows.Add(newRow);
                        }
                        // The alive-mail fields are loaded only when the configuration loaded;
                        // otherwise both sections stay as Resetta left them.
                        CaricaInfoConfig();
                        CaricaInfoMailAlive();
                    }
                    else
                    {
                        wt_NodoExplorer.Groups["TNET"].Visible = false;
                    }

                    // The database release comes from the database itself, while the executable
                    // version below comes from the running assembly.
                    dtRelease info = new dtRelease(_dtAzienda.Connection);
                    wt_DBVersion.Value = info.DaiRel();

                    // Application.ProductVersion is cut to its first 10 characters when it is
                    // longer; a shorter version string is kept whole.
                    string splitVer = Application.ProductVersion.Length > 10 ? Application.ProductVersion.Substring(0, 10) : Application.ProductVersion;
                    // This inner branch only runs when the version string is shorter than 10
                    // characters, and pads it below.
                    if (splitVer.Length != 10)
                    {
                        int ixPoint;
                        // Worked example: "2019.5.3" is 8 characters; the first dot at or after
                        // index 5 is at 6, not 7, so a "0" goes in at 5 giving "2019.05.3"; that
                        // is 9 long, so a "0" goes in at 8 giving "2019.05.03", 10 characters.
                        ixPoint = splitVer.IndexOf(".", 5);
                        // year.xx.a --> year.0xx.a
                        if (ixPoint != 7)
                        {
                            splitVer = splitVer.Insert(5, "0");
                        }
                        if (splitVer.Length != 10)
                        {
                            // year.0xx.a --> year.0xx.a0
                            splitVer = splitVer.Insert(8, "0");
                        }
                    }
                    // The padded string is shown in the executable version field next to the
                    // database version.
                    wt_EXEVersion.Value = splitVer;

                    DataTable tInfoUpdate = _dtInfoUpdate.Load();
                    // With no stored update row, one is created with interval 0, which is the
                    // disabled entry of the interval combo, and null times.
                    if (tInfoUpdate.Rows.Count == 0)
                    {
                        DataRow newRow = tInfoUpdate.NewRow();
                        newRow["INTERVALSEARCH"] = 0;
                        newRow["SEARCHTIME"] = newRow["LASTSEARCH"] = newRow["LASTUPDATE"] = DBNull.Value;
                        tInfoUpdate.Rows.Add(newRow);
                    }
                    
                    // Rows[0] always exists here because an empty table received a row just above.
                    wt_IntervalUpdate.Value = tInfoUpdate.Rows[0]["INTERVALSEARCH"];
                    wt_TimeUpdate.Value = tInfoUpdate.Rows[0]["SEARCHTIME"];
                    wt_LastSearchUpdate.Value = tInfoUpdate.Rows[0]["LASTSEARCH"];
                    wt_LastUpdate.Value = tInfoUpdate.Rows[0]["LASTUPDATE"];

                    // Verifico di aver caricato il recordset dell'azienda
                    if (_dtAzienda.Azienda == null)
                    {
                        _dtAzienda.Accedi();
                    }
                    // With no company row, CaricaDati(null) still loads the configuration-file
                    // fields and leaves the company fields as Resetta left them.
                    if (_dtAzienda.Azienda.Rows.Count > 0)
                    {
                        CaricaDati(_dtAzienda.Azienda.Rows[0]);
                    }
                    else
                    {
                        CaricaDati(null);
                    }

                    // The web service address comes from the static web-service configuration and
                    // is trimmed before display.
                    wt_ServerWEB.Value = AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService.Trim();

                    // All change flags are cleared last, so the values just loaded into the
                    // controls do not count as user edits.
                    _bModificatoMail = false;
                    _bModificatoCritica = false;
                    Modificato = false;

                }
                else
                {
                    // Shown when no connection has been given to the company data object, that is
                    // when Connessione was never set or was set to null.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup.ErrAccedi", "ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + e.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bRet;
        }

        /// <summary>
        /// Carica tutti i dati nei vari campi/tab del nodo
        /// </summary>
        /// <param name="dr"></param>
        public void CaricaDati(DataRow dr)
        {
            // Fills the company fields from the row when one is given; every other field is read
            // from the configuration and backup files, so it is filled even when dr is null.
            DisassociaDelegati();

            if (dr != null)
            {
                wt_Nome.Value = dr["NOME"].ToString();
                wt_Indirizzo.Value = dr["INDIRIZZO"].ToString();
                wt_CAP.Value = dr["CAP"].ToString();
                wt_Citta.Value = dr["CITTA"].ToString();
                wt_Provincia.Value = dr["PROVINCIA"].ToString();
                wt_Nazione.Value = dr["NAZIONE"].ToString();
            }

            // Language, buzzer, server, user, password and polling come from
            // MDIMainForm.configFile rather than from the database row.
            wt_Lingua.Value = MDIMainForm.configFile.DaiLingua();
            wt_SegnaleAcustico.Value = MDIMainForm.configFile.DaiBuzzer();

            wt_Server.Value = MDIMainForm.configFile.DaiServer();
            wt_UserID.Value = MDIMainForm.configFile.DaiUser();
            wt_Pwd.Value = MDIMainForm.configFile.DaiPwd();
            wt_Polling.Value = MDIMainForm.configFile.DaiTimer();


            wt_BackAbilita.Checked = MDIMainForm.backupFile.DaiAbilitato();

            // The stored backup start is passed as the minutes argument of TimeSpan(days, hours,
            // minutes, seconds, milliseconds) and added to today's midnight. For example, 90
            // becomes today at 01:30.
            wt_BackInizio.Value = DateTime.Today.Add(new TimeSpan(0, 0, MDIMainForm.backupFile.DaiInizio(), 0, 0));
            wt_BackupPath.Value = MDIMainForm.backupFile.DaiPath();
            // The restore path is always shown empty and is not read from any file.
            wt_RestorePath.Value = string.Empty;

            wt_SinotticoEnable.Value = MDIMainForm.configFile.DaiSinotticoEnable();
            // Without the key only mode 1 exists in the combo, so the stored mode is ignored and 1
            // is used instead.
            if (!_bHaveKey)
            {
                wt_SinotticoModalita.Value = (short)1;
            }
            else
            {
                wt_SinotticoModalita.Value = MDIMainForm.configFile.DaiSinotticoMode();
            }

            wt_SinotticoPannelloDefault.Value = MDIMainForm.configFile.DaiSinotticoPanelDefault();


            Modificato = false;

            // The panel always ends read-only after a load, whatever mode it was in before.
            SolaLettura();

            AssociaDelegati();
        }

        /// <summary>
        /// Copies the first INFO row into the mail fields, turning database nulls into empty
        /// strings, false, or port 25.
        /// </summary>
        public void CaricaInfoMail()
        {
            try
            {
                DataSet dsMail = _dtInfoMail.Dati;
                // When there is no data set or no INFO row, only the port is set, to 25, the
                // standard SMTP port, and the other mail fields keep their current values.
                if (dsMail != null && dsMail.Tables["INFO"].Rows.Count != 0)
                {
                    DataRow dr = dsMail.Tables["INFO"].Rows[0];
                    wt_MailMittente.Value = dr["Mittente"] == DBNull.Value ? string.Empty : dr["Mittente"].ToString();
                    wt_MailServer.Value = dr["ServerName"] == DBNull.Value ? string.Empty : dr["ServerName"].ToString();
                    wt_MailAut.Checked = dr["Aut"] == DBNull.Value ? false : (bool)dr["Aut"];
                    wt_MailUser.Value = dr["Usr"] == DBNull.Value ? string.Empty : dr["Usr"].ToString();
                    wt_MailPwd.Value = dr["Pwd"] == DBNull.Value ? string.Empty : dr["Pwd"].ToString();
                    wt_MailSSLEnabled.Checked = dr["SSLEnable"] == DBNull.Value ? false : (bool)dr["SSLEnable"];
                    // The "this node" box is checked only when the stored mail server node equals
                    // the current node's ID; a null node leaves it unchecked.
                    wt_MailNodo.Checked = dr["IDNODO_SERVER"] == DBNull.Value ? false : (Guid)dr["IDNODO_SERVER"] == MDIMainForm.IDNodo;
                    wt_MailPorta.Value = dr["Porta"] == DBNull.Value ? 25 : Convert.ToInt32(dr["Porta"]);
                    // _currentNodoID is kept for Modifica, which unlocks the mail container only
                    // when this is Guid.Empty or the current node.
                    _currentNodoID = dr["IDNODO_SERVER"] == DBNull.Value ? Guid.Empty : (Guid)dr["IDNODO_SERVER"];

                    // The name of the node that handles mail is looked up by that ID; when no row
                    // comes back the field keeps its previous text.
                    dtNodo info = new dtNodo(_conn);
                    DataTable tNodo = info.CaricaNodo(_currentNodoID);
                    if (tNodo != null && tNodo.Rows.Count > 0)
                    {
                        wt_MailGestoreMail.Value = tNodo.Rows[0]["NOME"].ToString();
                    }

                    // Recipient rows added later through the grid start with both alarm flags set
                    // to true.
                    dsMail.Tables["DESTI"].Columns["RientroAllarmi"].DefaultValue = true;
                    dsMail.Tables["DESTI"].Columns["AbilitoAllarmi"].DefaultValue = true;

                    wt_MailDestinatari.DataSource = dsMail.Tables["DESTI"];
                }
                else
                {
                    wt_MailPorta.Value = 25;
                }
            }
            catch (Exception e)
            {
                // Errors are reported in a message box and the method returns normally, so Accedi
                // continues with the next section.
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + e.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Annulla le modifiche effettuate sui campi
        /// </summary>
        public void Resetta()
        {
            // Each listed container is reset through the shared utility, then the panel is put
            // back into read-only mode.
            DisassociaDelegati();

            AlnoTia.Utilities.Utilities.ResettaPnl(wt_Nodo_InfoContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_Nodo_AllarmiContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_ServerContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_BackupContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_nodoMailContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_TNET_Container);
            AlnoTia.Utilities.Utilities.ResettaPnl(pnlModbus);
            AlnoTia.Utilities.Utilities.ResettaPnl(wt_Sinottico_Container);

            AssociaDelegati();

            SolaLettura();
        }

        /// <summary>
        /// Blocca ogni tipo di modifica ai campi
        /// </summary>
        public void SolaLettura()
        {
            // Locks every container of the panel; Modifica unlocks the same containers, with the
            // mail container handled separately.
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_ServerContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_BackupContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_TNET_Container, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlDel, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlBack, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlWebServer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_MailAliveContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlModbus, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Sinottico_Container, false, false);
            // Called with true here and with false from Modifica when the application is not
            // monitoring.
            ModificaDBShare(true);

            // In read-only mode only the Modify button is offered; Save and Undo return with
            // Modifica.
            lblUndo.Visible = false;
            lblSave.Visible = false;
            lblModify.Visible = true;
        }

        /// <summary>
        /// Permette la modifica di tutti i campi
        /// </summary>
        public void Modifica()
        {
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_ServerContainer, true, false);
            // The mail container stays locked at this point and is unlocked only by the node check
            // below.
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, false, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_TNET_Container, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_BackupContainer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlDel, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlBack, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlWebServer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_MailAliveContainer, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(pnlModbus, true, false);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_Sinottico_Container, true, false);
            // The shared-data section stays in its read-only setting while
            // MDIMainForm.InMonitoraggio is true.
            if (!MDIMainForm.InMonitoraggio)
            {
                ModificaDBShare(false);
            }

            // The mail container is enabled only when no mail server node is set or this node
            // is the mail server node.
            if (_currentNodoID == Guid.Empty || _currentNodoID == MDIMainForm.IDNodo)
            {
                AlnoTia.Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, true, false);
            }
            
            // In edit mode Save and Undo are offered and Modify is hidden, the reverse of
            // SolaLettura.
            lblUndo.Visible = true;
            lblSave.Visible = true;

            lblModify.Visible = false;
        }
        #region Click

        /// <summary>
        /// Exit is ignored while a deletion runs; otherwise the panel is closed through
        /// ClosingPanel and ChiudiPanel.
        /// </summary>
        private void lblEsci_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }

            // annullo la modifica prima di uscire
            ClosingPanel(TIPO_PNL.Setup);

            ChiudiPanel();
        }

        /// <summary>
        /// Undo removes the blank rows added by lblModify_Click, reloads everything through Accedi
        /// with the stored key flag, and leaves the panel read-only and unmodified.
        /// </summary>
        private void lblUndo_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }

            // The blank rows are removed before the reload so they are not part of the reloaded
            // state.
            EliminaRigaVuota();
            EliminaRigaVuota_MailAliveDesti();
            Accedi(_bHaveKey);
            SolaLettura();

            Modificato = false;
        }

        /// <summary>
        /// Modify unlocks the fields and appends a blank row to the recipient lists for new
        /// entries; lblUndo_Click removes those rows again.
        /// </summary>
        private void lblModify_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }

            Modifica();
            AggiungiRigaVuota();
            AggiungiRigaVuota_MailAliveDesti();
        }

        #endregion
    }
}
