using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinExplorerBar;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Seguito di InitializeComponent (pnlSetup.InitializeComponent.Designer): dispone i controlli che la prima parte
    /// crea senza impostarli, crea quelli delle mail HACCP e OAuth, collega gli eventi ai gestori
    /// delle altre parti, costruisce i gruppi di wt_NodoExplorer (le chiavi lette da SettaPanel) e
    /// chiude l'inizializzazione.
    /// </summary>
    partial class pnlSetup
    {
        /// <summary>
        /// Mette nel contenitore le coppie etichetta/campo una riga sotto l'altra a partire da y,
        /// come le righe della prima parte (etichetta in 5, campo in 196, una riga ogni 27 punti);
        /// restituisce la y della riga seguente.
        /// </summary>
        private static int DisponiRighe(Control contenitore, int y, params Control[] coppie)
        {
            for (int i = 0; i + 1 < coppie.Length; i += 2, y += 27)
            {
                coppie[i].SetBounds(5, y, 183, 21);
                coppie[i + 1].SetBounds(196, y, 300, 21);
                if (coppie[i + 1] is AlnoTia.ctrl.wt_SimpleAttribute)
                    ((AlnoTia.ctrl.wt_SimpleAttribute)coppie[i + 1]).TextWidth = 300;
                contenitore.Controls.Add(coppie[i]);
                contenitore.Controls.Add(coppie[i + 1]);
            }
            return y;
        }

        /// <summary>
        /// Lingua e audio, server del database, backup e cancellazione dati.
        /// </summary>
        private void InitializeComponentPart2()
        {
            this.wt_SegnaleAcustico.Size = new System.Drawing.Size(300, 21);
            this.wt_SegnaleAcustico.CheckedChanged += this.ModicaDati;
            this.lblTWMASegnAcustico.SetBounds(5, 33, 183, 21);
            DisponiRighe(this.wt_Nodo_AllarmiContainer, 6, this.lblLingua, this.wt_Lingua);
            this.wt_Lingua.ValueChanged += this.ModicaDati;

            // Server: un cambio richiede il riavvio
            DisponiRighe(this.wt_ServerContainer, 6, this.lblServer, this.wt_Server, this.lblUserID, this.wt_UserID, this.lblPwd, this.wt_Pwd, this.lblPolling, this.wt_Polling);
            this.wt_Pwd.PasswordChar = '*';
            this.wt_Polling.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Server.txtEditDoneEvent += this.ModificaDatiCritici;
            this.wt_UserID.txtEditDoneEvent += this.ModificaDatiCritici;
            this.wt_Pwd.txtEditDoneEvent += this.ModificaDatiCritici;
            this.wt_Polling.txtEditDoneEvent += this.ModificaDatiCritici;

            // Backup (pnlBack), cancellazione dati (pnlDel), dimensione del database (panel1)
            int y = DisponiRighe(this.pnlBack, 4, this.lblBackAbilita, this.wt_BackAbilita, this.lblInizioBackup, this.wt_BackInizio, this.lblBackupPath, this.wt_BackupPath, this.lblRestorePath, this.wt_RestorePath);
            this.wt_BackInizio.Format = DateTimePickerFormat.Time;
            this.wt_BackInizio.ShowUpDown = true;
            this.btnPath.SetBounds(500, 58, 30, 21);
            this.btnRestorePath.SetBounds(500, 85, 30, 21);
            this.wt_btnRestore.SetBounds(536, 85, 100, 21);
            this.lblBackupPathWARNING.SetBounds(5, y, 640, 21);
            this.pnlBack.Controls.AddRange(new Control[] { this.btnPath, this.btnRestorePath, this.wt_btnRestore, this.lblBackupPathWARNING });
            this.pnlBack.SetBounds(0, 0, 700, y + 25);
            this.wt_BackAbilita.CheckedChanged += this.ModificaDatiCritici;
            this.wt_BackInizio.ValueChanged += this.ModificaDatiCritici;
            this.wt_BackupPath.txtEditDoneEvent += this.ModificaDatiCritici;
            this.btnPath.Click += this.btnPath_Click;
            this.btnRestorePath.Click += this.btnRestorePath_Click;
            this.wt_btnRestore.Click += this.wt_btnRestore_Click;

            DisponiRighe(this.pnlDel, 4, this.lblDeleteDBFrom, this.wt_DeleteDBFrom);
            this.wt_btnDelete.SetBounds(500, 4, 100, 21);
            this.pnlDel.Controls.Add(this.wt_btnDelete);
            this.pnlDel.SetBounds(0, y + 25, 700, 30);
            this.wt_btnDelete.Click += this.wt_btnDelete_Click;

            DisponiRighe(this.panel1, 4, this.lblDimDB, this.wt_SizeDBValue);
            this.wt_SizeDBValue.Editable = false;
            this.wt_SizeDBValue.EditLock = true;
            this.wt_btnSizeDB.SetBounds(500, 4, 100, 21);
            this.panel1.Controls.Add(this.wt_btnSizeDB);
            this.panel1.SetBounds(0, y + 55, 700, 30);
            this.wt_btnSizeDB.Click += this.wt_SizeDB_Click;
            this.wt_BackupContainer.Controls.AddRange(new Control[] { this.pnlBack, this.pnlDel, this.panel1 });
        }

        /// <summary>
        /// Mail degli allarmi (con OAuth) e mail di funzionamento (mail alive).
        /// </summary>
        private void InitializeComponentPart3()
        {
            this.lbl_Mail_OAUTH = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailOAuth = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_MailOAuthService = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lbl_Mail_OAUTH_Timeout = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailOAuth_Timeout = new AlnoTia.ctrl.wt_SimpleAttribute();

            int y = DisponiRighe(this.wt_nodoMailContainer, 6, this.lbl_MailNodo, this.wt_MailNodo, this.lbl_MailGestoreMail, this.wt_MailGestoreMail,
                this.lbl_Mail_OAUTH, this.wt_MailOAuth, this.lbl_Mail_OAUTH_Timeout, this.wt_MailOAuth_Timeout, this.lbl_MailServer, this.wt_MailServer,
                this.lbl_MailPorta, this.wt_MailPorta, this.lbl_SSLEnabled, this.wt_MailSSLEnabled, this.lbl_MailAut, this.wt_MailAut,
                this.lbl_MailUser, this.wt_MailUser, this.lbl_MailPwd, this.wt_MailPwd, this.lbl_MailMittente, this.wt_MailMittente);
            this.wt_MailOAuthService.Items.Add(new Infragistics.Win.ValueListItem("GMail", "GMail"));
            this.wt_MailOAuthService.SetBounds(500, 60, 120, 21);
            this.btn_MailDefaultPorta.SetBounds(500, 141, 120, 21);
            this.btn_MailTest.SetBounds(500, y - 27, 120, 21);
            this.wt_MailDestinatari.SetBounds(5, y, 690, 160);
            this.wt_ora.Visible = false;
            this.wt_ora.Format = DateTimePickerFormat.Time;
            this.wt_ora.ShowUpDown = true;
            this.wt_MailPwd.PasswordChar = '*';
            this.wt_MailPorta.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_MailOAuth_Timeout.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_nodoMailContainer.Controls.AddRange(new Control[] { this.wt_MailOAuthService, this.btn_MailDefaultPorta, this.btn_MailTest, this.wt_ora, this.wt_MailDestinatari });

            this.wt_MailNodo.CheckedChanged += this.wt_MailNodo_CheckedChanged;
            this.wt_MailOAuth.CheckedChanged += this.wt_OAuth_CheckedChanged;
            this.wt_MailSSLEnabled.CheckedChanged += this.ModificaDatiMail;
            this.wt_MailAut.CheckedChanged += this.ModificaDatiMail;
            foreach (AlnoTia.ctrl.wt_SimpleAttribute campo in new AlnoTia.ctrl.wt_SimpleAttribute[] { this.wt_MailGestoreMail, this.wt_MailOAuth_Timeout, this.wt_MailServer, this.wt_MailPorta, this.wt_MailUser, this.wt_MailPwd, this.wt_MailMittente })
                campo.txtEditDoneEvent += this.ModificaDatiMail;
            this.btn_MailDefaultPorta.Click += this.btn_MailDefaultPorta_Click;
            this.btn_MailTest.Click += this.btn_MailTest_Click;
            this.wt_ora.ValueChanged += this.wt_ora_ValueChanged;
            this.wt_MailDestinatari.InitializeLayout += this.wt_MailDestinatari_InitializeLayout;
            this.wt_MailDestinatari.CellChange += this.wt_MailDestinatari_CellChange;
            this.wt_MailDestinatari.AfterColPosChanged += this.wt_MailDestinatari_AfterColPosChanged;
            this.wt_MailDestinatari.AfterColRegionScroll += this.wt_MailDestinatari_AfterColRegionScroll;
            this.wt_MailDestinatari.AfterColRegionSize += this.wt_MailDestinatari_AfterColRegionSize;
            this.wt_MailDestinatari.AfterEnterEditMode += this.wt_MailDestinatari_AfterEnterEditMode;
            this.wt_MailDestinatari.AfterRowActivate += this.wt_MailDestinatari_AfterRowActivate;
            this.wt_MailDestinatari.AfterRowInsert += this.wt_MailDestinatari_AfterRowInsert;
            this.wt_MailDestinatari.AfterRowRegionScroll += this.wt_MailDestinatari_AfterRowRegionScroll;
            this.wt_MailDestinatari.AfterRowRegionSize += this.wt_MailDestinatari_AfterRowRegionSize;
            this.wt_MailDestinatari.AfterRowResize += this.wt_MailDestinatari_AfterRowResize;
            this.wt_MailDestinatari.BeforeEnterEditMode += this.wt_MailDestinatari_BeforeEnterEditMode;
            this.wt_MailDestinatari.BeforeRowActivate += this.wt_MailDestinatari_BeforeRowActivate;
            this.wt_MailDestinatari.BeforeRowDeactivate += this.wt_MailDestinatari_BeforeRowDeactivate;
            this.wt_MailDestinatari.BeforeRowInsert += this.wt_MailDestinatari_BeforeRowInsert;
            this.wt_MailDestinatari.BeforeRowsDeleted += this.wt_MailDestinatari_BeforeRowsDeleted;

            // Mail alive: attivazione, oggetto e testo, poi giorni, orari e destinatari
            y = DisponiRighe(this.wt_MailAliveContainer, 6, this.lbl_MailAlive_Enable, this.wt_MailAlive_Enable, this.lbl_MailAlive_Oggetto, this.wt_MailAlive_Subject, this.lbl_MailAlive_Testo, this.wt_MailAlive_Text);
            this.wt_MailAlive_TestBtn.SetBounds(500, 6, 120, 21);
            this.grdMailAlive_weekDay.SetBounds(5, y, 340, 80);
            this.grdMailAlive_Hours.SetBounds(355, y, 340, 80);
            this.grdMailAlive_Desti.SetBounds(5, y + 86, 690, 120);
            this.wt_MailAliveContainer.Controls.AddRange(new Control[] { this.wt_MailAlive_TestBtn, this.grdMailAlive_weekDay, this.grdMailAlive_Hours, this.grdMailAlive_Desti });
            this.wt_MailAlive_Enable.CheckedChanged += this.ModificaDatiMailAlive;
            this.wt_MailAlive_Subject.txtEditDoneEvent += this.ModificaDatiMailAlive;
            this.wt_MailAlive_Text.txtEditDoneEvent += this.ModificaDatiMailAlive;
            this.wt_MailAlive_TestBtn.Click += this.wt_MailAlive_TestBtn_Click;
            this.grdMailAlive_weekDay.InitializeLayout += this.grdMailAlive_weekDay_InitializeLayout;
            this.grdMailAlive_weekDay.CellChange += this.grdMailAlive_Change;
            this.grdMailAlive_Hours.InitializeLayout += this.grdMailAlive_Hours_InitializeLayout;
            this.grdMailAlive_Hours.CellChange += this.grdMailAlive_Change;
            this.grdMailAlive_Desti.InitializeLayout += this.grdMailAlive_Desti_InitializeLayout;
            this.grdMailAlive_Desti.CellChange += this.grdMailAlive_Desti_CellChange;
            this.grdMailAlive_Desti.AfterEnterEditMode += this.grdMailAlive_Desti_AfterEnterEditMode;
            this.grdMailAlive_Desti.AfterRowActivate += this.grdMailAlive_Desti_AfterRowActivate;
            this.grdMailAlive_Desti.BeforeRowDeactivate += this.grdMailAlive_Desti_BeforeRowDeactivate;
            this.grdMailAlive_Desti.BeforeRowsDeleted += this.grdMailAlive_Desti_BeforeRowsDeleted;
        }

        /// <summary>
        /// Mail HACCP, aggiornamenti, condivisione dati, server web e script Modbus.
        /// </summary>
        private void InitializeComponentPart4()
        {
            this.wt_MailHACCPContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.lbl_MailHACCP_Enable = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailHACCP_Enable = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lbl_MailHACCP_Oggetto = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailHACCP_Subject = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailHACCP_Testo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailHACCP_Text = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailHACCP_FolderDesti = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailHACCP_FolderDesti = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.btn_MailHACCP_FolderDesti = new System.Windows.Forms.Button();
            this.wt_MailHACCP_TestBtn = new Infragistics.Win.Misc.UltraButton();
            this.wt_MailHACCP_Destinatari = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_MAILHACCP_ora = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_MAILHACCP_Retry = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();

            int y = DisponiRighe(this.wt_MailHACCPContainer, 6, this.lbl_MailHACCP_Enable, this.wt_MailHACCP_Enable, this.lbl_MailHACCP_Oggetto, this.wt_MailHACCP_Subject,
                this.lbl_MailHACCP_Testo, this.wt_MailHACCP_Text, this.lbl_MailHACCP_FolderDesti, this.wt_MailHACCP_FolderDesti);
            this.wt_MailHACCP_TestBtn.SetBounds(500, 6, 120, 21);
            this.btn_MailHACCP_FolderDesti.SetBounds(500, 87, 30, 21);
            this.wt_MailHACCP_Destinatari.SetBounds(5, y, 690, 160);
            this.wt_MAILHACCP_ora.Visible = false;
            this.wt_MAILHACCP_ora.Format = DateTimePickerFormat.Time;
            this.wt_MAILHACCP_ora.ShowUpDown = true;
            this.wt_MAILHACCP_Retry.Visible = false;
            this.wt_MailHACCPContainer.Controls.AddRange(new Control[] { this.wt_MailHACCP_TestBtn, this.btn_MailHACCP_FolderDesti, this.wt_MAILHACCP_ora, this.wt_MAILHACCP_Retry, this.wt_MailHACCP_Destinatari });
            this.wt_MailHACCP_Enable.CheckedChanged += this.ModificaDatiMailHACCP;
            this.wt_MailHACCP_Subject.txtEditDoneEvent += this.ModificaDatiMailHACCP;
            this.wt_MailHACCP_Text.txtEditDoneEvent += this.ModificaDatiMailHACCP;
            this.wt_MailHACCP_FolderDesti.txtEditDoneEvent += this.ModificaDatiMailHACCP;
            this.btn_MailHACCP_FolderDesti.Click += this.btn_MailHACCP_FolderDesti_Click;
            this.wt_MailHACCP_TestBtn.Click += this.wt_MailHACCP_TestBtn_Click;
            this.wt_MAILHACCP_ora.ValueChanged += this.wt_MAILHACCP_ora_ValueChanged;
            this.wt_MAILHACCP_Retry.ValueChanged += this.wt_MAILHACCP_Retry_ValueChanged;
            this.wt_MailHACCP_Destinatari.InitializeLayout += this.grdMailHACCP_Desti_InitializeLayout;
            this.wt_MailHACCP_Destinatari.CellChange += this.grdMailHACCP_Desti_CellChange;
            this.wt_MailHACCP_Destinatari.AfterEnterEditMode += this.grdMailHACCP_Desti_AfterEnterEditMode;
            this.wt_MailHACCP_Destinatari.AfterRowActivate += this.grdMailHACCP_Desti_AfterRowActivate;
            this.wt_MailHACCP_Destinatari.BeforeRowDeactivate += this.grdMailHACCP_Desti_BeforeRowDeactivate;
            this.wt_MailHACCP_Destinatari.BeforeRowsDeleted += this.grdMailHACCP_Desti_BeforeRowsDeleted;
            this.wt_MailHACCP_Destinatari.BeforeEnterEditMode += this.grdMailHACCP_Destinatari_BeforeEnterEditMode;

            // Aggiornamenti: release, ricerca e aggiornamento manuale
            y = DisponiRighe(this.wt_UpdateContainer, 6, this.wt_lblEXEVersion, this.wt_EXEVersion, this.wt_lblDBVersion, this.wt_DBVersion, this.wt_lblIntervalUpdate, this.wt_IntervalUpdate,
                this.wt_lblTimeUpdate, this.wt_TimeUpdate, this.wt_lblLastSearchUpdate, this.wt_LastSearchUpdate, this.wt_lblLastUpdate, this.wt_LastUpdate);
            this.wt_EXEVersion.EditLock = this.wt_DBVersion.EditLock = true;
            this.wt_TimeUpdate.Format = DateTimePickerFormat.Time;
            this.wt_TimeUpdate.ShowUpDown = true;
            this.wt_LastSearchUpdate.Enabled = this.wt_LastUpdate.Enabled = false;
            this.lblUpdate.SetBounds(196, y, 300, 23);
            this.lblUpdateWarning.SetBounds(5, y + 27, 690, 21);
            this.wt_UpdateContainer.Controls.AddRange(new Control[] { this.lblUpdate, this.lblUpdateWarning });
            this.wt_IntervalUpdate.ValueChanged += this.ModicaDati;
            this.wt_TimeUpdate.ValueChanged += this.ModicaDati;
            this.lblUpdate.Click += this.lblUpdate_Click;

            // Condivisione dei dati: attivazione, database SQL o Access
            DisponiRighe(this.wt_DBShareContainer, 6, this.lblSHData_Enable, this.wt_SHData_Enable);
            this.lblSHDATA_WHERE.SetBounds(5, 33, 183, 21);
            this.wt_DBShareContainer.Controls.Add(this.lblSHDATA_WHERE);
            DisponiRighe(this.wt_DBShareContainer, 60, this.lblSHDATA_SQL, this.wt_SHDATA_SQL_CHK, this.lblSHDATA_NAME, this.wt_SHDATA_SQL_DB, this.lblSHDATA_ACCESS, this.wt_SHDATA_ACCESS_CHK, this.lblSHDATA_PATH, this.wt_SHDATA_ACCESS_PATH);
            this.wt_SHData_Enable.CheckedChanged += this.wt_SHData_Enable_CheckedChanged;
            this.wt_SHDATA_SQL_CHK.CheckedChanged += this.wt_SHDATA_SQL_CHK_CheckedChanged;
            this.wt_SHDATA_ACCESS_CHK.CheckedChanged += this.wt_SHDATA_ACCESS_CHK_CheckedChanged;

            // Server web e script Modbus
            DisponiRighe(this.pnlWebServer, 6, this.lblWebServer, this.wt_ServerWEB, this.lblWEBServerLingua, this.wt_ServerWEBLingua);
            this.wt_btnTestWS.SetBounds(500, 6, 120, 21);
            this.pnlWebServer.Controls.Add(this.wt_btnTestWS);
            this.wt_ServerWEB.txtEditDoneEvent += this.ModicaDati;
            this.wt_ServerWEBLingua.ValueChanged += this.ModicaDati;
            this.wt_btnTestWS.Click += this.wt_btnTestWS_Click;
            DisponiRighe(this.pnlModbus, 6, this.lbl_PathScriptMB, this.wt_PathScriptMB);
            this.btnPathScript_MB.SetBounds(500, 6, 30, 21);
            this.btnExecute_ScriptMB.SetBounds(536, 6, 100, 21);
            this.pnlModbus.Controls.AddRange(new Control[] { this.btnPathScript_MB, this.btnExecute_ScriptMB });
            this.btnPathScript_MB.Click += this.btnPathScript_MB_Click;
            this.btnExecute_ScriptMB.Click += this.btnExecute_ScriptMB_Click;
        }

        /// <summary>
        /// Barra dei comandi, gruppi di wt_NodoExplorer, avanzamento, lavori in background e
        /// chiusura dell'inizializzazione.
        /// </summary>
        private void InitializeComponentPart5()
        {
            // Barra dei comandi
            this.pnlTabs.BackColor = Color.FromArgb(81, 94, 102);
            this.pnlTabs.Dock = DockStyle.Top;
            this.pnlTabs.Size = new Size(740, 30);
            this.wt_caption.SetBounds(4, 4, 400, 22);
            this.wt_caption.ForeColor = Color.White;
            this.wt_caption.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
            this.wt_caption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            int x = 520;
            foreach (Infragistics.Win.Misc.UltraLabel lbl in new Infragistics.Win.Misc.UltraLabel[] { this.lblRel, this.lblModify, this.lblSave, this.lblUndo, this.lblEsci })
            {
                lbl.SetBounds(x += 36, 2, 33, 26);
                lbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                lbl.Cursor = Cursors.Hand;
            }
            this.pnlTabs.Controls.AddRange(new Control[] { this.wt_caption, this.lblRel, this.lblModify, this.lblSave, this.lblUndo, this.lblEsci });
            this.lblRel.Click += this.lblRel_Click;
            this.lblModify.Click += this.lblModify_Click;
            this.lblSave.Click += this.lblSave_Click;
            this.lblUndo.Click += this.lblUndo_Click;
            this.lblEsci.Click += this.lblEsci_Click;

            // Avanzamento dei lavori in background
            this.pnlAvanzamentoComandi.Dock = DockStyle.Bottom;
            this.pnlAvanzamentoComandi.Height = 30;
            this.pnlAvanzamentoComandi.Visible = false;
            this.pictSend.SetBounds(4, 3, 24, 24);
            this.pnlProgBar.SetBounds(34, 5, 400, 20);
            this.pnlAvanzamentoComandi.Controls.AddRange(new Control[] { this.pictSend, this.pnlProgBar });
            this.wt_lavoratore.DoWork += this.wt_lavoratore_DoWork;
            this.wt_lavoratore.RunWorkerCompleted += this.wt_lavoratore_RunWorkerCompleted;
            this.wt_runScript.WorkerReportsProgress = true;
            this.wt_runScript.DoWork += this.wt_runScript_DoWork;
            this.wt_runScript.ProgressChanged += this.wt_runScript_ProgressChanged;
            this.wt_runScript.RunWorkerCompleted += this.wt_runScript_RunWorkerCompleted;

            // Gruppi: le chiavi sono quelle che SettaPanel e Accedi cercano
            string[] chiavi = { "Azienda", "Lingua", "TNET", "SINOTTICO", "Server", "Backup", "Mail", "MailAlive", "MailHACCP", "Update", "SHDATA", "WebServer", "IMPORT_MB" };
            Control[] contenitori = { this.wt_Nodo_InfoContainer, this.wt_Nodo_AllarmiContainer, this.wt_TNET_Container, this.wt_Sinottico_Container, this.wt_ServerContainer, this.wt_BackupContainer,
                this.wt_nodoMailContainer, this.wt_MailAliveContainer, this.wt_MailHACCPContainer, this.wt_UpdateContainer, this.wt_DBShareContainer, this.pnlWebServer, this.pnlModbus };
            for (int i = 0; i < chiavi.Length; i++)
            {
                this.wt_NodoExplorer.Controls.Add(contenitori[i]);
                this.wt_NodoExplorer.Groups.Add(chiavi[i], chiavi[i]).Container = contenitori[i];
            }
            this.wt_NodoExplorer.GroupSettings.Style = GroupStyle.ControlContainer;
            this.wt_NodoExplorer.Style = UltraExplorerBarStyle.Listbar;
            this.wt_NodoExplorer.ShowDefaultContextMenu = false;
            this.wt_NodoExplorer.Dock = DockStyle.Fill;
            this.wt_NodoExplorer.ActiveGroupChanging += this.wt_NodoExplorer_ActiveGroupChanging;

            this.Controls.Add(this.wt_NodoExplorer);
            this.Controls.Add(this.pnlAvanzamentoComandi);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlSetup";
            this.Size = new System.Drawing.Size(704, 640);

            foreach (object c in new object[] { this.wt_PeriodoStorico, this.wt_SinotticoModalita, this.wt_SinotticoPannelloDefault, this.wt_Lingua, this.wt_ora,
                this.wt_MailDestinatari, this.grdMailAlive_weekDay, this.grdMailAlive_Desti, this.grdMailAlive_Hours, this.wt_TimeUpdate, this.wt_IntervalUpdate, this.wt_LastUpdate,
                this.wt_LastSearchUpdate, this.wt_SHDATA_SQL_DB, this.wt_ServerWEBLingua, this.wt_NodoExplorer, this.pictSend })
                ((ISupportInitialize)c).EndInit();
            foreach (Control c in new Control[] { this.wt_Nodo_InfoContainer, this.wt_TNET_Container, this.wt_Sinottico_Container, this.wt_Nodo_AllarmiContainer, this.wt_ServerContainer,
                this.wt_BackupContainer, this.pnlBack, this.wt_nodoMailContainer, this.wt_MailAliveContainer, this.wt_UpdateContainer, this.wt_DBShareContainer, this.pnlWebServer,
                this.pnlModbus, this.pnlTabs, this.wt_NodoExplorer, this.pnlAvanzamentoComandi, this })
                c.ResumeLayout(false);
        }
    }
}
