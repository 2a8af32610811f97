using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using AlnoTia.ctrl;


namespace AlnoTia.pnl
{
    partial class pnlSetup
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            this.wt_Nodo_InfoContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_Nome = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblNome = new Infragistics.Win.Misc.UltraLabel();
            this.lblIndirizzo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Indirizzo = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_CAP = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblCAP = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Citta = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblCittà = new Infragistics.Win.Misc.UltraLabel();
            this.lblProvincia = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Provincia = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Nazione = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblNazione = new Infragistics.Win.Misc.UltraLabel();
            this.wt_TNET_Container = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_PeriodoStorico = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.btnSDPath = new System.Windows.Forms.Button();
            this.wt_SDCardOnly = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_SDCardAbilitata = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblSDCardOnly = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDCardAbilitata = new Infragistics.Win.Misc.UltraLabel();
            this.lblPeriodoStorico = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDCardPathDefault = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SDCardPathDefault = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Sinottico_Container = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SinotticoEnable = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblSinotticoEnable = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SinotticoModalita = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSinotticoModalita = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SinotticoPannelloDefault = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSinotticoDefaultPanel = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Nodo_AllarmiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SegnaleAcustico = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblTWMASegnAcustico = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Lingua = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblLingua = new Infragistics.Win.Misc.UltraLabel();
            this.wt_ServerContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_Server = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblServer = new Infragistics.Win.Misc.UltraLabel();
            this.lblUserID = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UserID = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Pwd = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblPwd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Polling = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblPolling = new Infragistics.Win.Misc.UltraLabel();
            this.wt_BackupContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SizeDBValue = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_btnSizeDB = new Infragistics.Win.Misc.UltraButton();
            this.lblDimDB = new Infragistics.Win.Misc.UltraLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wt_btnDelete = new Infragistics.Win.Misc.UltraButton();
            this.wt_btnRestore = new Infragistics.Win.Misc.UltraButton();
            this.wt_DeleteDBFrom = new System.Windows.Forms.DateTimePicker();
            this.lblDeleteDBFrom = new Infragistics.Win.Misc.UltraLabel();
            this.btnPath = new System.Windows.Forms.Button();
            this.lblRestorePath = new Infragistics.Win.Misc.UltraLabel();
            this.btnRestorePath = new System.Windows.Forms.Button();
            this.lblBackAbilita = new Infragistics.Win.Misc.UltraLabel();
            this.wt_RestorePath = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_BackInizio = new System.Windows.Forms.DateTimePicker();
            this.wt_BackupPath = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblInizioBackup = new Infragistics.Win.Misc.UltraLabel();
            this.lblBackupPath = new Infragistics.Win.Misc.UltraLabel();
            this.wt_BackAbilita = new AlnoTia.ctrl.wt_CheckAttribute();
            this.pnlDel = new System.Windows.Forms.Panel();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.lblBackupPathWARNING = new Infragistics.Win.Misc.UltraLabel();
            this.wt_nodoMailContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_MailSSLEnabled = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lbl_SSLEnabled = new Infragistics.Win.Misc.UltraLabel();
            this.btn_MailTest = new Infragistics.Win.Misc.UltraButton();
            this.btn_MailDefaultPorta = new Infragistics.Win.Misc.UltraButton();
            this.wt_MailPorta = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailPorta = new Infragistics.Win.Misc.UltraLabel();
            this.wt_ora = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_MailDestinatari = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.wt_MailAut = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lbl_MailAut = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailMittente = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailMittente = new Infragistics.Win.Misc.UltraLabel();
            this.lbl_MailServer = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailServer = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_MailUser = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailUser = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailPwd = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailPwd = new Infragistics.Win.Misc.UltraLabel();
            this.lbl_MailNodo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailNodo = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_MailGestoreMail = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailGestoreMail = new Infragistics.Win.Misc.UltraLabel();
            this.wt_MailAliveContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_MailAlive_Text = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_MailAlive_Testo = new Infragistics.Win.Misc.UltraLabel();
            this.grdMailAlive_weekDay = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_MailAlive_Subject = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.grdMailAlive_Desti = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_MailAlive_TestBtn = new Infragistics.Win.Misc.UltraButton();
            this.lbl_MailAlive_Oggetto = new Infragistics.Win.Misc.UltraLabel();
            this.grdMailAlive_Hours = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_MailAlive_Enable = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lbl_MailAlive_Enable = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UpdateContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.lblUpdateWarning = new Infragistics.Win.Misc.UltraLabel();
            this.lblUpdate = new Infragistics.Win.Misc.UltraButton();
            this.wt_TimeUpdate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_IntervalUpdate = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_LastUpdate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_LastSearchUpdate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_lblLastUpdate = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblLastSearchUpdate = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblTimeUpdate = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblIntervalUpdate = new Infragistics.Win.Misc.UltraLabel();
            this.wt_EXEVersion = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_DBVersion = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_lblEXEVersion = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblDBVersion = new Infragistics.Win.Misc.UltraLabel();
            this.wt_DBShareContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SHDATA_SQL_DB = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.wt_SHData_Enable = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.wt_SHDATA_ACCESS_PATH = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_SHDATA_ACCESS_CHK = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_SHDATA_SQL_CHK = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblSHDATA_ACCESS = new Infragistics.Win.Misc.UltraLabel();
            this.lblSHDATA_SQL = new Infragistics.Win.Misc.UltraLabel();
            this.lblSHDATA_NAME = new Infragistics.Win.Misc.UltraLabel();
            this.lblSHDATA_PATH = new Infragistics.Win.Misc.UltraLabel();
            this.lblSHDATA_WHERE = new Infragistics.Win.Misc.UltraLabel();
            this.lblSHData_Enable = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWebServer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_ServerWEBLingua = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblWEBServerLingua = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnTestWS = new Infragistics.Win.Misc.UltraButton();
            this.wt_ServerWEB = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblWebServer = new Infragistics.Win.Misc.UltraLabel();
            this.pnlModbus = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.btnExecute_ScriptMB = new Infragistics.Win.Misc.UltraButton();
            this.btnPathScript_MB = new System.Windows.Forms.Button();
            this.wt_PathScriptMB = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_PathScriptMB = new Infragistics.Win.Misc.UltraLabel();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.lblRel = new Infragistics.Win.Misc.UltraLabel();
            this.lblModify = new Infragistics.Win.Misc.UltraLabel();
            this.lblSave = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new System.Windows.Forms.ToolTip(this.components);
            this.wt_NodoExplorer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.openRestoreFile = new System.Windows.Forms.OpenFileDialog();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.wt_runScript = new System.ComponentModel.BackgroundWorker();
            this.wt_Nodo_InfoContainer.SuspendLayout();
            this.wt_TNET_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_PeriodoStorico)).BeginInit();
            this.wt_Sinottico_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_SinotticoModalita)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_SinotticoPannelloDefault)).BeginInit();
            this.wt_Nodo_AllarmiContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Lingua)).BeginInit();
            this.wt_ServerContainer.SuspendLayout();
            this.wt_BackupContainer.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.wt_nodoMailContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ora)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_MailDestinatari)).BeginInit();
            this.wt_MailAliveContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMailAlive_weekDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMailAlive_Desti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMailAlive_Hours)).BeginInit();
            this.wt_UpdateContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TimeUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_IntervalUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_LastUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_LastSearchUpdate)).BeginInit();
            this.wt_DBShareContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_SHDATA_SQL_DB)).BeginInit();
            this.pnlWebServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ServerWEBLingua)).BeginInit();
            this.pnlModbus.SuspendLayout();
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_NodoExplorer)).BeginInit();
            this.wt_NodoExplorer.SuspendLayout();
            this.pnlAvanzamentoComandi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.SuspendLayout();
            // 
            // wt_Nodo_InfoContainer
            // 
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Nome);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblNome);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblIndirizzo);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Indirizzo);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_CAP);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblCAP);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Citta);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblCittà);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblProvincia);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Provincia);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Nazione);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblNazione);
            this.wt_Nodo_InfoContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_InfoContainer.Name = "wt_Nodo_InfoContainer";
            this.wt_Nodo_InfoContainer.Size = new System.Drawing.Size(702, 276);
            this.wt_Nodo_InfoContainer.TabIndex = 0;
            this.wt_Nodo_InfoContainer.Visible = false;
            // 
            // wt_Nome
            // 
            this.wt_Nome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nome.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nome.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Nome.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Nome.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Nome.Editable = true;
            this.wt_Nome.EditLock = false;
            this.wt_Nome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Nome.Location = new System.Drawing.Point(196, 6);
            this.wt_Nome.MaxLength = 255;
            this.wt_Nome.MultilineText = false;
            this.wt_Nome.Name = "wt_Nome";
            this.wt_Nome.PasswordChar = '\0';
            this.wt_Nome.Required = true;
            this.wt_Nome.Size = new System.Drawing.Size(501, 21);
            this.wt_Nome.StringValue = "ultraTextEditor1";
            this.wt_Nome.TabIndex = 43;
            this.wt_Nome.TextWidth = 500;
            this.wt_Nome.Value = "ultraTextEditor1";
            // 
            // lblNome
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.lblNome.Appearance = appearance1;
            this.lblNome.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNome.Location = new System.Drawing.Point(5, 6);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(183, 21);
            this.lblNome.TabIndex = 40;
            this.lblNome.Text = "Nome";
            // 
            // lblIndirizzo
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.lblIndirizzo.Appearance = appearance2;
            this.lblIndirizzo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIndirizzo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblIndirizzo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblIndirizzo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIndirizzo.Location = new System.Drawing.Point(5, 33);
            this.lblIndirizzo.Name = "lblIndirizzo";
            this.lblIndirizzo.Size = new System.Drawing.Size(183, 21);
            this.lblIndirizzo.TabIndex = 41;
            this.lblIndirizzo.Text = "Indirizzo";
            // 
            // wt_Indirizzo
            // 
            this.wt_Indirizzo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Indirizzo.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Indirizzo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Indirizzo.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Indirizzo.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Indirizzo.Editable = true;
            this.wt_Indirizzo.EditLock = false;
            this.wt_Indirizzo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Indirizzo.Location = new System.Drawing.Point(196, 33);
            this.wt_Indirizzo.MaxLength = 255;
            this.wt_Indirizzo.MultilineText = false;
            this.wt_Indirizzo.Name = "wt_Indirizzo";
            this.wt_Indirizzo.PasswordChar = '\0';
            this.wt_Indirizzo.Required = true;
            this.wt_Indirizzo.Size = new System.Drawing.Size(501, 21);
            this.wt_Indirizzo.StringValue = "ultraTextEditor1";
            this.wt_Indirizzo.TabIndex = 42;
            this.wt_Indirizzo.TextWidth = 500;
            this.wt_Indirizzo.Value = "ultraTextEditor1";
            // 
            // wt_CAP
            // 
            this.wt_CAP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_CAP.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_CAP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_CAP.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_CAP.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_CAP.Editable = true;
            this.wt_CAP.EditLock = false;
            this.wt_CAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_CAP.Location = new System.Drawing.Point(196, 60);
            this.wt_CAP.MaxLength = 255;
            this.wt_CAP.MultilineText = false;
            this.wt_CAP.Name = "wt_CAP";
            this.wt_CAP.PasswordChar = '\0';
            this.wt_CAP.Required = true;
            this.wt_CAP.Size = new System.Drawing.Size(501, 21);
            this.wt_CAP.StringValue = "ultraTextEditor1";
            this.wt_CAP.TabIndex = 42;
            this.wt_CAP.TextWidth = 500;
            this.wt_CAP.Value = "ultraTextEditor1";
            // 
            // lblCAP
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.lblCAP.Appearance = appearance3;
            this.lblCAP.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblCAP.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblCAP.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblCAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCAP.Location = new System.Drawing.Point(5, 60);
            this.lblCAP.Name = "lblCAP";
            this.lblCAP.Size = new System.Drawing.Size(183, 21);
            this.lblCAP.TabIndex = 41;
            this.lblCAP.Text = "CAP";
            // 
            // wt_Citta
            // 
            this.wt_Citta.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Citta.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Citta.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Citta.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Citta.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Citta.Editable = true;
            this.wt_Citta.EditLock = false;
            this.wt_Citta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Citta.Location = new System.Drawing.Point(196, 87);
            this.wt_Citta.MaxLength = 255;
            this.wt_Citta.MultilineText = false;
            this.wt_Citta.Name = "wt_Citta";
            this.wt_Citta.PasswordChar = '\0';
            this.wt_Citta.Required = true;
            this.wt_Citta.Size = new System.Drawing.Size(501, 21);
            this.wt_Citta.StringValue = "ultraTextEditor1";
            this.wt_Citta.TabIndex = 42;
            this.wt_Citta.TextWidth = 500;
            this.wt_Citta.Value = "ultraTextEditor1";
            // 
            // lblCittà
            // 
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.TextHAlignAsString = "Right";
            appearance4.TextVAlignAsString = "Middle";
            this.lblCittà.Appearance = appearance4;
            this.lblCittà.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblCittà.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblCittà.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblCittà.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCittà.Location = new System.Drawing.Point(5, 87);
            this.lblCittà.Name = "lblCittà";
            this.lblCittà.Size = new System.Drawing.Size(183, 21);
            this.lblCittà.TabIndex = 41;
            this.lblCittà.Text = "Città";
            // 
            // lblProvincia
            // 
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.TextHAlignAsString = "Right";
            appearance5.TextVAlignAsString = "Middle";
            this.lblProvincia.Appearance = appearance5;
            this.lblProvincia.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblProvincia.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblProvincia.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblProvincia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProvincia.Location = new System.Drawing.Point(5, 114);
            this.lblProvincia.Name = "lblProvincia";
            this.lblProvincia.Size = new System.Drawing.Size(183, 21);
            this.lblProvincia.TabIndex = 41;
            this.lblProvincia.Text = "Provincia";
            // 
            // wt_Provincia
            // 
            this.wt_Provincia.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Provincia.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Provincia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Provincia.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Provincia.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Provincia.Editable = true;
            this.wt_Provincia.EditLock = false;
            this.wt_Provincia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Provincia.Location = new System.Drawing.Point(196, 114);
            this.wt_Provincia.MaxLength = 255;
            this.wt_Provincia.MultilineText = false;
            this.wt_Provincia.Name = "wt_Provincia";
            this.wt_Provincia.PasswordChar = '\0';
            this.wt_Provincia.Required = true;
            this.wt_Provincia.Size = new System.Drawing.Size(501, 21);
            this.wt_Provincia.StringValue = "ultraTextEditor1";
            this.wt_Provincia.TabIndex = 42;
            this.wt_Provincia.TextWidth = 500;
            this.wt_Provincia.Value = "ultraTextEditor1";
            // 
            // wt_Nazione
            // 
            this.wt_Nazione.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nazione.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nazione.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Nazione.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Nazione.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Nazione.Editable = true;
            this.wt_Nazione.EditLock = false;
            this.wt_Nazione.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Nazione.Location = new System.Drawing.Point(196, 141);
            this.wt_Nazione.MaxLength = 255;
            this.wt_Nazione.MultilineText = false;
            this.wt_Nazione.Name = "wt_Nazione";
            this.wt_Nazione.PasswordChar = '\0';
            this.wt_Nazione.Required = true;
            this.wt_Nazione.Size = new System.Drawing.Size(501, 21);
            this.wt_Nazione.StringValue = "ultraTextEditor1";
            this.wt_Nazione.TabIndex = 42;
            this.wt_Nazione.TextWidth = 500;
            this.wt_Nazione.Value = "ultraTextEditor1";
            // 
            // lblNazione
            // 
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.TextHAlignAsString = "Right";
            appearance7.TextVAlignAsString = "Middle";
            this.lblNazione.Appearance = appearance7;
            this.lblNazione.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNazione.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNazione.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNazione.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNazione.Location = new System.Drawing.Point(5, 141);
            this.lblNazione.Name = "lblNazione";
            this.lblNazione.Size = new System.Drawing.Size(183, 21);
            this.lblNazione.TabIndex = 41;
            this.lblNazione.Text = "Nazione";
            // 
            // wt_TNET_Container
            // 
            this.wt_TNET_Container.Controls.Add(this.wt_PeriodoStorico);
            this.wt_TNET_Container.Controls.Add(this.btnSDPath);
            this.wt_TNET_Container.Controls.Add(this.wt_SDCardOnly);
            this.wt_TNET_Container.Controls.Add(this.wt_SDCardAbilitata);
            this.wt_TNET_Container.Controls.Add(this.lblSDCardOnly);
            this.wt_TNET_Container.Controls.Add(this.lblSDCardAbilitata);
            this.wt_TNET_Container.Controls.Add(this.lblPeriodoStorico);
            this.wt_TNET_Container.Controls.Add(this.lblSDCardPathDefault);
            this.wt_TNET_Container.Controls.Add(this.wt_SDCardPathDefault);
            this.wt_TNET_Container.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_TNET_Container.Name = "wt_TNET_Container";
            this.wt_TNET_Container.Size = new System.Drawing.Size(702, 276);
            this.wt_TNET_Container.TabIndex = 5;
            this.wt_TNET_Container.Visible = false;
            // 
            // wt_PeriodoStorico
            // 
            this.wt_PeriodoStorico.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_PeriodoStorico.Location = new System.Drawing.Point(196, 84);
            this.wt_PeriodoStorico.MaskInput = "nnn";
            this.wt_PeriodoStorico.MaxValue = 365;
            this.wt_PeriodoStorico.MinValue = 0;
            this.wt_PeriodoStorico.Name = "wt_PeriodoStorico";
            this.wt_PeriodoStorico.Nullable = true;
            this.wt_PeriodoStorico.Size = new System.Drawing.Size(61, 21);
            this.wt_PeriodoStorico.TabIndex = 70;
            this.wt_PeriodoStorico.ValueChanged += new System.EventHandler(this.ModificaDatiCritici);
            this.wt_PeriodoStorico.BeforeExitEditMode += new Infragistics.Win.BeforeExitEditModeEventHandler(this.wt_PeriodoStorico_BeforeExitEditMode);
            // 
            // btnSDPath
            // 
            this.btnSDPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSDPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSDPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSDPath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSDPath.Location = new System.Drawing.Point(672, 58);
            this.btnSDPath.Name = "btnSDPath";
            this.btnSDPath.Size = new System.Drawing.Size(27, 21);
            this.btnSDPath.TabIndex = 69;
            this.btnSDPath.Text = "...";
            this.btnSDPath.Click += new System.EventHandler(this.btnSDPath_Click);
            // 
            // wt_SDCardOnly
            // 
            this.wt_SDCardOnly.BackColor = System.Drawing.Color.Transparent;
            this.wt_SDCardOnly.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_SDCardOnly.CheckValue = "False";
            this.wt_SDCardOnly.EditLock = false;
            this.wt_SDCardOnly.Location = new System.Drawing.Point(196, 32);
            this.wt_SDCardOnly.Name = "wt_SDCardOnly";
            this.wt_SDCardOnly.Size = new System.Drawing.Size(16, 20);
            this.wt_SDCardOnly.TabIndex = 67;
            this.wt_SDCardOnly.TRUEValue = "S";
            this.wt_SDCardOnly.Value = false;
            this.wt_SDCardOnly.CheckedChanged += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // wt_SDCardAbilitata
            // 
            this.wt_SDCardAbilitata.BackColor = System.Drawing.Color.Transparent;
            this.wt_SDCardAbilitata.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_SDCardAbilitata.CheckValue = "False";
            this.wt_SDCardAbilitata.EditLock = false;
            this.wt_SDCardAbilitata.Location = new System.Drawing.Point(196, 6);
            this.wt_SDCardAbilitata.Name = "wt_SDCardAbilitata";
            this.wt_SDCardAbilitata.Size = new System.Drawing.Size(16, 20);
            this.wt_SDCardAbilitata.TabIndex = 67;
            this.wt_SDCardAbilitata.TRUEValue = "S";
            this.wt_SDCardAbilitata.Value = false;
            this.wt_SDCardAbilitata.CheckedChanged += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // lblSDCardOnly
            // 
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.TextHAlignAsString = "Right";
            appearance8.TextVAlignAsString = "Middle";
            this.lblSDCardOnly.Appearance = appearance8;
            this.lblSDCardOnly.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardOnly.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDCardOnly.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDCardOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardOnly.Location = new System.Drawing.Point(5, 32);
            this.lblSDCardOnly.Name = "lblSDCardOnly";
            this.lblSDCardOnly.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardOnly.TabIndex = 65;
            this.lblSDCardOnly.Text = "!!! SOLO SD Card!!!";
            // 
            // lblSDCardAbilitata
            // 
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lblSDCardAbilitata.Appearance = appearance9;
            this.lblSDCardAbilitata.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardAbilitata.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDCardAbilitata.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDCardAbilitata.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardAbilitata.Location = new System.Drawing.Point(5, 6);
            this.lblSDCardAbilitata.Name = "lblSDCardAbilitata";
            this.lblSDCardAbilitata.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardAbilitata.TabIndex = 65;
            this.lblSDCardAbilitata.Text = "Abilita SD Card";
            // 
            // lblPeriodoStorico
            // 
            appearance12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.TextHAlignAsString = "Right";
            appearance12.TextVAlignAsString = "Middle";
            this.lblPeriodoStorico.Appearance = appearance12;
            this.lblPeriodoStorico.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPeriodoStorico.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblPeriodoStorico.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblPeriodoStorico.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriodoStorico.Location = new System.Drawing.Point(5, 84);
            this.lblPeriodoStorico.Name = "lblPeriodoStorico";
            this.lblPeriodoStorico.Size = new System.Drawing.Size(183, 21);
            this.lblPeriodoStorico.TabIndex = 66;
            this.lblPeriodoStorico.Text = "Periodo storico default";
            // 
            // lblSDCardPathDefault
            // 
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.TextHAlignAsString = "Right";
            appearance13.TextVAlignAsString = "Middle";
            this.lblSDCardPathDefault.Appearance = appearance13;
            this.lblSDCardPathDefault.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardPathDefault.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDCardPathDefault.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDCardPathDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardPathDefault.Location = new System.Drawing.Point(5, 58);
            this.lblSDCardPathDefault.Name = "lblSDCardPathDefault";
            this.lblSDCardPathDefault.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardPathDefault.TabIndex = 66;
            this.lblSDCardPathDefault.Text = "Path file SD Card";
            // 
            // wt_SDCardPathDefault
            // 
            this.wt_SDCardPathDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDCardPathDefault.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDCardPathDefault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_SDCardPathDefault.BackColorTxt = System.Drawing.Color.White;
            this.wt_SDCardPathDefault.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SDCardPathDefault.Editable = false;
            this.wt_SDCardPathDefault.EditLock = true;
            this.wt_SDCardPathDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SDCardPathDefault.Location = new System.Drawing.Point(196, 58);
            this.wt_SDCardPathDefault.MaxLength = 255;
            this.wt_SDCardPathDefault.MultilineText = false;
            this.wt_SDCardPathDefault.Name = "wt_SDCardPathDefault";
            this.wt_SDCardPathDefault.PasswordChar = '\0';
            this.wt_SDCardPathDefault.Required = false;
            this.wt_SDCardPathDefault.Size = new System.Drawing.Size(469, 21);
            this.wt_SDCardPathDefault.StringValue = "ultraTextEditor1";
            this.wt_SDCardPathDefault.TabIndex = 68;
            this.wt_SDCardPathDefault.TextWidth = 468;
            this.wt_SDCardPathDefault.Value = "ultraTextEditor1";
            this.wt_SDCardPathDefault.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.ModificaDatiCritici);
            // 
            // wt_Sinottico_Container
            // 
            this.wt_Sinottico_Container.Controls.Add(this.wt_SinotticoEnable);
            this.wt_Sinottico_Container.Controls.Add(this.lblSinotticoEnable);
            this.wt_Sinottico_Container.Controls.Add(this.wt_SinotticoModalita);
            this.wt_Sinottico_Container.Controls.Add(this.lblSinotticoModalita);
            this.wt_Sinottico_Container.Controls.Add(this.wt_SinotticoPannelloDefault);
            this.wt_Sinottico_Container.Controls.Add(this.lblSinotticoDefaultPanel);
            this.wt_Sinottico_Container.Location = new System.Drawing.Point(1, 82);
            this.wt_Sinottico_Container.Name = "wt_Sinottico_Container";
            this.wt_Sinottico_Container.Size = new System.Drawing.Size(702, 276);
            this.wt_Sinottico_Container.TabIndex = 12;
            // 
            // wt_SinotticoEnable
            // 
            this.wt_SinotticoEnable.BackColor = System.Drawing.Color.Transparent;
            this.wt_SinotticoEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_SinotticoEnable.CheckValue = "False";
            this.wt_SinotticoEnable.EditLock = false;
            this.wt_SinotticoEnable.Location = new System.Drawing.Point(196, 6);
            this.wt_SinotticoEnable.Name = "wt_SinotticoEnable";
            this.wt_SinotticoEnable.Size = new System.Drawing.Size(16, 20);
            this.wt_SinotticoEnable.TabIndex = 83;
            this.wt_SinotticoEnable.TRUEValue = "S";
            this.wt_SinotticoEnable.Value = false;
            this.wt_SinotticoEnable.Click += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // lblSinotticoEnable
            // 
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance15.TextHAlignAsString = "Right";
            appearance15.TextVAlignAsString = "Middle";
            this.lblSinotticoEnable.Appearance = appearance15;
            this.lblSinotticoEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSinotticoEnable.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSinotticoEnable.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSinotticoEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSinotticoEnable.Location = new System.Drawing.Point(5, 6);
            this.lblSinotticoEnable.Name = "lblSinotticoEnable";
            this.lblSinotticoEnable.Size = new System.Drawing.Size(183, 21);
            this.lblSinotticoEnable.TabIndex = 82;
            this.lblSinotticoEnable.Text = "Abilita Sinottico";
            // 
            // wt_SinotticoModalita
            // 
            appearance16.BackColor = System.Drawing.Color.White;
            this.wt_SinotticoModalita.Appearance = appearance16;
            this.wt_SinotticoModalita.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.wt_SinotticoModalita.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.wt_SinotticoModalita.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SinotticoModalita.Location = new System.Drawing.Point(196, 59);
            this.wt_SinotticoModalita.Name = "wt_SinotticoModalita";
            this.wt_SinotticoModalita.Size = new System.Drawing.Size(408, 21);
            this.wt_SinotticoModalita.TabIndex = 81;
            this.wt_SinotticoModalita.ValueChanged += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // lblSinotticoModalita
            // 
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance17.TextHAlignAsString = "Right";
            appearance17.TextVAlignAsString = "Middle";
            this.lblSinotticoModalita.Appearance = appearance17;
            this.lblSinotticoModalita.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSinotticoModalita.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSinotticoModalita.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSinotticoModalita.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSinotticoModalita.Location = new System.Drawing.Point(5, 59);
            this.lblSinotticoModalita.Name = "lblSinotticoModalita";
            this.lblSinotticoModalita.Size = new System.Drawing.Size(183, 21);
            this.lblSinotticoModalita.TabIndex = 80;
            this.lblSinotticoModalita.Text = "Modalità Sinottico";
            // 
            // wt_SinotticoPannelloDefault
            // 
            appearance18.BackColor = System.Drawing.Color.White;
            this.wt_SinotticoPannelloDefault.Appearance = appearance18;
            this.wt_SinotticoPannelloDefault.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.wt_SinotticoPannelloDefault.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.wt_SinotticoPannelloDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SinotticoPannelloDefault.Location = new System.Drawing.Point(196, 32);
            this.wt_SinotticoPannelloDefault.Name = "wt_SinotticoPannelloDefault";
            this.wt_SinotticoPannelloDefault.Size = new System.Drawing.Size(408, 21);
            this.wt_SinotticoPannelloDefault.TabIndex = 81;
            this.wt_SinotticoPannelloDefault.ValueChanged += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // lblSinotticoDefaultPanel
            // 
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.TextHAlignAsString = "Right";
            appearance19.TextVAlignAsString = "Middle";
            this.lblSinotticoDefaultPanel.Appearance = appearance19;
            this.lblSinotticoDefaultPanel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSinotticoDefaultPanel.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSinotticoDefaultPanel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSinotticoDefaultPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSinotticoDefaultPanel.Location = new System.Drawing.Point(5, 32);
            this.lblSinotticoDefaultPanel.Name = "lblSinotticoDefaultPanel";
            this.lblSinotticoDefaultPanel.Size = new System.Drawing.Size(183, 21);
            this.lblSinotticoDefaultPanel.TabIndex = 80;
            this.lblSinotticoDefaultPanel.Text = "Pannello di lavoro di default";
            // 
            // wt_Nodo_AllarmiContainer
            // 
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_SegnaleAcustico);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMASegnAcustico);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_Lingua);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblLingua);
            this.wt_Nodo_AllarmiContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_AllarmiContainer.Name = "wt_Nodo_AllarmiContainer";
            this.wt_Nodo_AllarmiContainer.Size = new System.Drawing.Size(702, 276);
            this.wt_Nodo_AllarmiContainer.TabIndex = 1;
            this.wt_Nodo_AllarmiContainer.Visible = false;
            // 
            // wt_SegnaleAcustico
            // 
            this.wt_SegnaleAcustico.BackColor = System.Drawing.Color.Transparent;
            this.wt_SegnaleAcustico.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_SegnaleAcustico.CheckValue = "False";
            this.wt_SegnaleAcustico.EditLock = false;
            this.wt_SegnaleAcustico.Location = new System.Drawing.Point(196, 33);
            this.wt_SegnaleAcustico.Name = "wt_SegnaleAcustico";
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
        }
    }
}
