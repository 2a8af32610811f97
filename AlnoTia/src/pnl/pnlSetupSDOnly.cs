/*
 * Builds a settings panel whose sections show company data, SD card and history settings, the
 * language, database maintenance and version information. A caller must set Connessione and then
 * call Accedi. Accedi loads the language list, clears the fields, loads or creates a configuration
 * row, shows the database and program versions, and fills the company fields. Fields stay
 * read-only until Modifica runs. Saving writes the company and configuration rows to the database
 * first, then the SD-card-only flag, connection string and language to the local config file. A
 * data delete runs on a BackgroundWorker, and the visibility of the progress panel is the busy
 * flag that blocks every other action while it runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DBLibrary.Connessione;
using System.IO;
using AlnoTia.Utilities;


namespace AlnoTia.pnl
{
    /// <summary>
    /// Pannello per la configurazione dell'azienda.
    /// </summary>
    public class pnlSetupSDOnly : AlnoTia.pnl.wt_panel
    {
        /// <summary>
        /// Parameterless delegate for AggiornaTPC. The event carries no data, so subscribers must
        /// reload whatever they need themselves.
        /// </summary>
        public delegate void AggiornamentoTPCEvent();
        /// <summary>
        /// Raised only from wt_lavoratore_RunWorkerCompleted, and only after both the log purge and
        /// the realignment report success. It is invoked with ?. so the event may have no
        /// subscribers.
        /// </summary>
        public event AggiornamentoTPCEvent AggiornaTPC;

        #region sezione dichiarazione delle variabili

        /// <summary>
        /// Connection set through Connessione. lblRel_Click, wt_SizeDB_Click and the worker's
        /// realignment call read it directly.
        /// </summary>
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Created in the constructor, before any caller can set Connessione, because the
        /// Connessione setter writes into its Connection property.
        /// </summary>
        private DBLibrary.Dati.dtAzienda _dtAzienda;
        /// <summary>
        /// Stays null until the first Accedi call with a connection. After that it is reused by
        /// later calls, such as an undo. lblSave_Click accepts a null value and then saves only the
        /// company table.
        /// </summary>
        private DBLibrary.Dati.dtConfigurazione _dtConfig;

        /// <summary>
        /// Segnalatore della eventuale modifica di campi critici.
        /// </summary>
        private bool _bModificatoCritica;

        /// <summary>
        /// Segnalatore di salvataggio in corso.
        /// </summary>
        private bool _bSaving;

        private System.Windows.Forms.Panel pnlTabs;
        private System.Windows.Forms.ToolTip toolTipPanel;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_NodoExplorer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Nome;
        private Infragistics.Win.Misc.UltraLabel lblNome;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_InfoContainer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_AllarmiContainer;
        private Infragistics.Win.Misc.UltraLabel lblIndirizzo;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Indirizzo;
        private Infragistics.Win.Misc.UltraLabel lblLingua;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_CAP;
        private Infragistics.Win.Misc.UltraLabel lblCAP;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Citta;
        private Infragistics.Win.Misc.UltraLabel lblCittà;
        private Infragistics.Win.Misc.UltraLabel lblProvincia;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Provincia;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Nazione;
        private Infragistics.Win.Misc.UltraLabel lblNazione;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_BackupContainer;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        /// <summary>
        /// Copy of the connection string, set in the Connessione setter. The worker builds its own
        /// dtDispositivo from this string instead of using the panel's connection object.
        /// </summary>
        private string _sConn = string.Empty;
        private OpenFileDialog openRestoreFile;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_TNET_Container;
        private Button btnSDPath;
        private ctrl.wt_CheckAttribute wt_SDCardAbilitata;
        private Infragistics.Win.Misc.UltraLabel lblSDCardAbilitata;
        private Infragistics.Win.Misc.UltraLabel lblSDCardPathDefault;
        private ctrl.wt_SimpleAttribute wt_SDCardPathDefault;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor wt_PeriodoStorico;
        private Infragistics.Win.Misc.UltraLabel lblPeriodoStorico;
        private ImageList icone;
        /// <summary>
        /// Holds the value of the Lingua property. Within this panel the language shown and saved
        /// comes from wt_Lingua and the config file, not from this field.
        /// </summary>
        private string _idLingua = "IT";
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_UpdateContainer;
        /// <summary>
        /// Kept so that lblUpdate_Click can tell whether an update dialog is still visible before
        /// it opens another one.
        /// </summary>
        private AlnoTia.Dlg.dlgUpdateApplications dlg;
        private Infragistics.Win.Misc.UltraLabel wt_lblEXEVersion;
        private Infragistics.Win.Misc.UltraLabel wt_lblDBVersion;
        private ctrl.wt_SimpleAttribute wt_EXEVersion;
        private ctrl.wt_SimpleAttribute wt_DBVersion;
        private Infragistics.Win.Misc.UltraButton lblUpdate;
        private Panel pnlDel;
        private Infragistics.Win.Misc.UltraLabel lblDeleteDBFrom;
        private DateTimePicker wt_DeleteDBFrom;
        /// <summary>
        /// Runs the delete in wt_lavoratore_DoWork. WorkerReportsProgress is on, but no
        /// ProgressChanged handler is attached in InitializeComponent.
        /// </summary>
        private BackgroundWorker wt_lavoratore;
        /// <summary>
        /// Message filled by DeteteLog on the worker thread through an out parameter. The UI thread
        /// reads it only in RunWorkerCompleted, after the worker has finished.
        /// </summary>
        private string sMSG = string.Empty;
        private Panel pnlAvanzamentoComandi;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private PictureBox pictSend;
        private Infragistics.Win.Misc.UltraButton wt_btnDelete;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblRel;
        private Infragistics.Win.Misc.UltraLabel lblModify;
        private Infragistics.Win.Misc.UltraLabel lblUndo;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor wt_Lingua;
        private Infragistics.Win.Misc.UltraLabel lblUpdateWarning;
        private Infragistics.Win.Misc.UltraButton wt_btnSizeDB;
        private Infragistics.Win.Misc.UltraLabel lblDimDB;
        private Panel panel1;
        private ctrl.wt_SimpleAttribute wt_SizeDBValue;
        private BackgroundWorker wt_runScript;
        /// <summary>
        /// Its value is saved to the local config file through SettaSDCardOnly as "S" or "N". It is
        /// not stored in the database row.
        /// </summary>
        private ctrl.wt_CheckAttribute wt_SDCardOnly;
        private Infragistics.Win.Misc.UltraLabel lblSDCardOnly;


        /// <summary>
        /// Owns the ImageList and the ToolTip created with it in InitializeComponent. Dispose
        /// releases them through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region sezione gestione pannello

        /// <summary>
        /// Implementazione della gestione del pannello.
        /// </summary>
        public pnlSetupSDOnly()
        {
            // Chiamata necessaria per la finestra di progettazione.
            InitializeComponent();
            // Must follow InitializeComponent. It writes text into controls and looks up explorer
            // groups by the keys the designer assigns.
            SettaPanel();
            // Created before any property setter can run, because Connessione writes into it.
            _dtAzienda = new DBLibrary.Dati.dtAzienda();
            // Tipo and Modificato belong to the base panel. Modificato starts false, so a freshly
            // built panel reports no pending edits.
            Tipo = "SETUP";
            Modificato = false;
        }

        /// <summary>
        /// Ripulitura delle risorse in uso.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not when the call comes
            // from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class is disposed in both cases, so its own resources are released even
            // when disposing is false.
            base.Dispose(disposing);
        }

        #region codice progettato dalla finestra di progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare.
        /// il contenuto con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSetupSDOnly));
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup13 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup16 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup19 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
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
            this.wt_Nodo_AllarmiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_Lingua = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblLingua = new Infragistics.Win.Misc.UltraLabel();
            this.wt_BackupContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SizeDBValue = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_btnSizeDB = new Infragistics.Win.Misc.UltraButton();
            this.lblDimDB = new Infragistics.Win.Misc.UltraLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wt_btnDelete = new Infragistics.Win.Misc.UltraButton();
            this.wt_DeleteDBFrom = new System.Windows.Forms.DateTimePicker();
            this.lblDeleteDBFrom = new Infragistics.Win.Misc.UltraLabel();
            this.pnlDel = new System.Windows.Forms.Panel();
            this.wt_UpdateContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.lblUpdateWarning = new Infragistics.Win.Misc.UltraLabel();
            this.lblUpdate = new Infragistics.Win.Misc.UltraButton();
            this.wt_EXEVersion = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_DBVersion = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_lblEXEVersion = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblDBVersion = new Infragistics.Win.Misc.UltraLabel();
            this.icone = new System.Windows.Forms.ImageList(this.components);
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
            this.wt_Nodo_AllarmiContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Lingua)).BeginInit();
            this.wt_BackupContainer.SuspendLayout();
            this.wt_UpdateContainer.SuspendLayout();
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
            this.wt_Nodo_InfoContainer.Size = new System.Drawing.Size(702, 465);
            this.wt_Nodo_InfoContainer.TabIndex = 0;
            this.wt_Nodo_InfoContainer.Visible = false;
            // 
            // wt_Nome
            // 
            this.wt_Nome.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_Nome.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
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
            this.lblIndirizzo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblIndirizzo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblIndirizzo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIndirizzo.Location = new System.Drawing.Point(5, 33);
            this.lblIndirizzo.Name = "lblIndirizzo";
            this.lblIndirizzo.Size = new System.Drawing.Size(183, 21);
            this.lblIndirizzo.TabIndex = 41;
            this.lblIndirizzo.Text = "Indirizzo";
            // 
            // wt_Indirizzo
            // 
            this.wt_Indirizzo.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_Indirizzo.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            this.wt_CAP.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_CAP.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            this.lblCAP.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblCAP.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblCAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCAP.Location = new System.Drawing.Point(5, 60);
            this.lblCAP.Name = "lblCAP";
            this.lblCAP.Size = new System.Drawing.Size(183, 21);
            this.lblCAP.TabIndex = 41;
            this.lblCAP.Text = "CAP";
            // 
            // wt_Citta
            // 
            this.wt_Citta.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_Citta.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            this.lblCittà.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblCittà.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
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
            this.lblProvincia.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblProvincia.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblProvincia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProvincia.Location = new System.Drawing.Point(5, 114);
            this.lblProvincia.Name = "lblProvincia";
            this.lblProvincia.Size = new System.Drawing.Size(183, 21);
            this.lblProvincia.TabIndex = 41;
            this.lblProvincia.Text = "Provincia";
            // 
            // wt_Provincia
            // 
            this.wt_Provincia.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_Provincia.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            this.wt_Nazione.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_Nazione.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lblNazione.Appearance = appearance9;
            this.lblNazione.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNazione.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblNazione.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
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
            this.wt_TNET_Container.Size = new System.Drawing.Size(702, 465);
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
            this.wt_SDCardAbilitata.EditLock = true;
            this.wt_SDCardAbilitata.Enabled = false;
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
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance10.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.TextHAlignAsString = "Right";
            appearance10.TextVAlignAsString = "Middle";
            this.lblSDCardOnly.Appearance = appearance10;
            this.lblSDCardOnly.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardOnly.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblSDCardOnly.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblSDCardOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardOnly.Location = new System.Drawing.Point(5, 32);
            this.lblSDCardOnly.Name = "lblSDCardOnly";
            this.lblSDCardOnly.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardOnly.TabIndex = 65;
            this.lblSDCardOnly.Text = "!!! SOLO SD Card!!!";
            // 
            // lblSDCardAbilitata
            // 
            appearance14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance14.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.TextHAlignAsString = "Right";
            appearance14.TextVAlignAsString = "Middle";
            this.lblSDCardAbilitata.Appearance = appearance14;
            this.lblSDCardAbilitata.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardAbilitata.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblSDCardAbilitata.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblSDCardAbilitata.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardAbilitata.Location = new System.Drawing.Point(5, 6);
            this.lblSDCardAbilitata.Name = "lblSDCardAbilitata";
            this.lblSDCardAbilitata.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardAbilitata.TabIndex = 65;
            this.lblSDCardAbilitata.Text = "Abilita SD Card";
            // 
            // lblPeriodoStorico
            // 
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance15.TextHAlignAsString = "Right";
            appearance15.TextVAlignAsString = "Middle";
            this.lblPeriodoStorico.Appearance = appearance15;
            this.lblPeriodoStorico.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPeriodoStorico.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblPeriodoStorico.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblPeriodoStorico.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriodoStorico.Location = new System.Drawing.Point(5, 84);
            this.lblPeriodoStorico.Name = "lblPeriodoStorico";
            this.lblPeriodoStorico.Size = new System.Drawing.Size(183, 21);
            this.lblPeriodoStorico.TabIndex = 66;
            this.lblPeriodoStorico.Text = "Periodo storico default";
            // 
            // lblSDCardPathDefault
            // 
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.TextHAlignAsString = "Right";
            appearance16.TextVAlignAsString = "Middle";
            this.lblSDCardPathDefault.Appearance = appearance16;
            this.lblSDCardPathDefault.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardPathDefault.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblSDCardPathDefault.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblSDCardPathDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSDCardPathDefault.Location = new System.Drawing.Point(5, 58);
            this.lblSDCardPathDefault.Name = "lblSDCardPathDefault";
            this.lblSDCardPathDefault.Size = new System.Drawing.Size(183, 21);
            this.lblSDCardPathDefault.TabIndex = 66;
            this.lblSDCardPathDefault.Text = "Path file SD Card";
            // 
            // wt_SDCardPathDefault
            // 
            this.wt_SDCardPathDefault.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.wt_SDCardPathDefault.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
            // wt_Nodo_AllarmiContainer
            // 
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_Lingua);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblLingua);
            this.wt_Nodo_AllarmiContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_AllarmiContainer.Name = "wt_Nodo_AllarmiContainer";
            this.wt_Nodo_AllarmiContainer.Size = new System.Drawing.Size(702, 465);
            this.wt_Nodo_AllarmiContainer.TabIndex = 1;
            this.wt_Nodo_AllarmiContainer.Visible = false;
            // 
            // wt_Lingua
            // 
            appearance8.BackColor = System.Drawing.Color.White;
            this.wt_Lingua.Appearance = appearance8;
            this.wt_Lingua.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.wt_Lingua.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.wt_Lingua.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Lingua.Location = new System.Drawing.Point(196, 6);
            this.wt_Lingua.Name = "wt_Lingua";
            this.wt_Lingua.Size = new System.Drawing.Size(408, 21);
            this.wt_Lingua.TabIndex = 75;
            this.wt_Lingua.ValueChanged += new System.EventHandler(this.ModificaDatiCritici);
            // 
            // lblLingua
            // 
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance11.TextHAlignAsString = "Right";
            appearance11.TextVAlignAsString = "Middle";
            this.lblLingua.Appearance = appearance11;
            this.lblLingua.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblLingua.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblLingua.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblLingua.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLingua.Location = new System.Drawing.Point(5, 6);
            this.lblLingua.Name = "lblLingua";
            this.lblLingua.Size = new System.Drawing.Size(183, 21);
            this.lblLingua.TabIndex = 69;
            this.lblLingua.Text = "Lingua";
            // 
            // wt_BackupContainer
            // 
            this.wt_BackupContainer.Controls.Add(this.wt_SizeDBValue);
            this.wt_BackupContainer.Controls.Add(this.wt_btnSizeDB);
            this.wt_BackupContainer.Controls.Add(this.lblDimDB);
            this.wt_BackupContainer.Controls.Add(this.panel1);
            this.wt_BackupContainer.Controls.Add(this.wt_btnDelete);
            this.wt_BackupContainer.Controls.Add(this.wt_DeleteDBFrom);
            this.wt_BackupContainer.Controls.Add(this.lblDeleteDBFrom);
            this.wt_BackupContainer.Controls.Add(this.pnlDel);
            this.wt_BackupContainer.Location = new System.Drawing.Point(1, 109);
            this.wt_BackupContainer.Name = "wt_BackupContainer";
            this.wt_BackupContainer.Size = new System.Drawing.Size(702, 465);
            this.wt_BackupContainer.TabIndex = 3;
            // 
            // wt_SizeDBValue
            // 
            this.wt_SizeDBValue.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.wt_SizeDBValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_SizeDBValue.BackColorTxt = System.Drawing.Color.White;
            this.wt_SizeDBValue.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SizeDBValue.Editable = false;
            this.wt_SizeDBValue.EditLock = false;
            this.wt_SizeDBValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SizeDBValue.Location = new System.Drawing.Point(196, 43);
            this.wt_SizeDBValue.MaxLength = 32;
            this.wt_SizeDBValue.MultilineText = false;
            this.wt_SizeDBValue.Name = "wt_SizeDBValue";
            this.wt_SizeDBValue.PasswordChar = '\0';
            this.wt_SizeDBValue.Required = false;
            this.wt_SizeDBValue.Size = new System.Drawing.Size(94, 21);
            this.wt_SizeDBValue.StringValue = "0,00";
            this.wt_SizeDBValue.TabIndex = 108;
            this.wt_SizeDBValue.TextWidth = 93;
            this.wt_SizeDBValue.Value = "0,00";
            this.wt_SizeDBValue.Visible = false;
            // 
            // wt_btnSizeDB
            // 
            this.wt_btnSizeDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_btnSizeDB.Location = new System.Drawing.Point(294, 41);
            this.wt_btnSizeDB.Name = "wt_btnSizeDB";
            this.wt_btnSizeDB.Size = new System.Drawing.Size(76, 25);
            this.wt_btnSizeDB.TabIndex = 107;
            this.wt_btnSizeDB.Text = "Calcola";
            this.wt_btnSizeDB.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnSizeDB.Visible = false;
            this.wt_btnSizeDB.Click += new System.EventHandler(this.wt_SizeDB_Click);
            // 
            // lblDimDB
            // 
            this.lblDimDB.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            appearance12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.TextHAlignAsString = "Right";
            appearance12.TextVAlignAsString = "Middle";
            this.lblDimDB.Appearance = appearance12;
            this.lblDimDB.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDimDB.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblDimDB.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblDimDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimDB.Location = new System.Drawing.Point(7, 43);
            this.lblDimDB.Name = "lblDimDB";
            this.lblDimDB.Size = new System.Drawing.Size(181, 21);
            this.lblDimDB.TabIndex = 104;
            this.lblDimDB.Text = "Dimensione Database";
            this.lblDimDB.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(4, 37);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(695, 31);
            this.panel1.TabIndex = 105;
            this.panel1.Visible = false;
            // 
            // wt_btnDelete
            // 
            this.wt_btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_btnDelete.Location = new System.Drawing.Point(294, 6);
            this.wt_btnDelete.Name = "wt_btnDelete";
            this.wt_btnDelete.Size = new System.Drawing.Size(76, 25);
            this.wt_btnDelete.TabIndex = 103;
            this.wt_btnDelete.Text = "Delete";
            this.wt_btnDelete.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnDelete.Click += new System.EventHandler(this.wt_btnDelete_Click);
            // 
            // wt_DeleteDBFrom
            // 
            this.wt_DeleteDBFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_DeleteDBFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.wt_DeleteDBFrom.Location = new System.Drawing.Point(196, 8);
            this.wt_DeleteDBFrom.Name = "wt_DeleteDBFrom";
            this.wt_DeleteDBFrom.Size = new System.Drawing.Size(92, 20);
            this.wt_DeleteDBFrom.TabIndex = 99;
            // 
            // lblDeleteDBFrom
            // 
            this.lblDeleteDBFrom.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.TextHAlignAsString = "Right";
            appearance13.TextVAlignAsString = "Middle";
            this.lblDeleteDBFrom.Appearance = appearance13;
            this.lblDeleteDBFrom.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDeleteDBFrom.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblDeleteDBFrom.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblDeleteDBFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeleteDBFrom.Location = new System.Drawing.Point(7, 8);
            this.lblDeleteDBFrom.Name = "lblDeleteDBFrom";
            this.lblDeleteDBFrom.Size = new System.Drawing.Size(181, 21);
            this.lblDeleteDBFrom.TabIndex = 50;
            this.lblDeleteDBFrom.Text = "Ora inizio backup";
            // 
            // pnlDel
            // 
            this.pnlDel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDel.BackColor = System.Drawing.Color.Transparent;
            this.pnlDel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDel.Location = new System.Drawing.Point(4, 3);
            this.pnlDel.Name = "pnlDel";
            this.pnlDel.Size = new System.Drawing.Size(695, 31);
            this.pnlDel.TabIndex = 65;
            // 
            // wt_UpdateContainer
            // 
            this.wt_UpdateContainer.Controls.Add(this.lblUpdateWarning);
            this.wt_UpdateContainer.Controls.Add(this.lblUpdate);
            this.wt_UpdateContainer.Controls.Add(this.wt_EXEVersion);
            this.wt_UpdateContainer.Controls.Add(this.wt_DBVersion);
            this.wt_UpdateContainer.Controls.Add(this.wt_lblEXEVersion);
            this.wt_UpdateContainer.Controls.Add(this.wt_lblDBVersion);
            this.wt_UpdateContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_UpdateContainer.Name = "wt_UpdateContainer";
            this.wt_UpdateContainer.Size = new System.Drawing.Size(702, 465);
            this.wt_UpdateContainer.TabIndex = 6;
            this.wt_UpdateContainer.Visible = false;
            // 
            // lblUpdateWarning
            // 
            this.lblUpdateWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance17.TextHAlignAsString = "Center";
            appearance17.TextVAlignAsString = "Middle";
            this.lblUpdateWarning.Appearance = appearance17;
            this.lblUpdateWarning.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUpdateWarning.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblUpdateWarning.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lblUpdateWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdateWarning.Location = new System.Drawing.Point(5, 59);
            this.lblUpdateWarning.Name = "lblUpdateWarning";
            this.lblUpdateWarning.Size = new System.Drawing.Size(692, 21);
            this.lblUpdateWarning.TabIndex = 102;
            this.lblUpdateWarning.Text = "Attenzione! Verificare di avere i diritti di amministratore prima di procedere co" +
    "n l\'aggiornamento.";
            // 
            // lblUpdate
            // 
            this.lblUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdate.Location = new System.Drawing.Point(332, 5);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(130, 23);
            this.lblUpdate.TabIndex = 101;
            this.lblUpdate.Text = "... aggiorna ...";
            this.lblUpdate.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.lblUpdate.Click += new System.EventHandler(this.lblUpdate_Click);
            // 
            // wt_EXEVersion
            // 
            this.wt_EXEVersion.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            this.wt_EXEVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_EXEVersion.BackColorTxt = System.Drawing.Color.White;
            this.wt_EXEVersion.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_EXEVersion.Editable = false;
            this.wt_EXEVersion.EditLock = true;
            this.wt_EXEVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_EXEVersion.Location = new System.Drawing.Point(197, 6);
            this.wt_EXEVersion.MaxLength = 255;
            this.wt_EXEVersion.MultilineText = false;
            this.wt_EXEVersion.Name = "wt_EXEVersion";
            this.wt_EXEVersion.PasswordChar = '\0';
            this.wt_EXEVersion.Required = false;
            this.wt_EXEVersion.Size = new System.Drawing.Size(130, 21);
            this.wt_EXEVersion.StringValue = "";
            this.wt_EXEVersion.TabIndex = 49;
            this.wt_EXEVersion.TextWidth = 129;
            this.wt_EXEVersion.Value = "";
            // 
            // wt_DBVersion
            // 
            this.wt_DBVersion.AnchorTxt = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            this.wt_DBVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_DBVersion.BackColorTxt = System.Drawing.Color.White;
            this.wt_DBVersion.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_DBVersion.Editable = false;
            this.wt_DBVersion.EditLock = true;
            this.wt_DBVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_DBVersion.Location = new System.Drawing.Point(197, 33);
            this.wt_DBVersion.MaxLength = 255;
            this.wt_DBVersion.MultilineText = false;
            this.wt_DBVersion.Name = "wt_DBVersion";
            this.wt_DBVersion.PasswordChar = '\0';
            this.wt_DBVersion.Required = false;
            this.wt_DBVersion.Size = new System.Drawing.Size(130, 21);
            this.wt_DBVersion.StringValue = "";
            this.wt_DBVersion.TabIndex = 48;
            this.wt_DBVersion.TextWidth = 129;
            this.wt_DBVersion.Value = "";
            // 
            // wt_lblEXEVersion
            // 
            appearance29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance29.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance29.TextHAlignAsString = "Right";
            appearance29.TextVAlignAsString = "Middle";
            this.wt_lblEXEVersion.Appearance = appearance29;
            this.wt_lblEXEVersion.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_lblEXEVersion.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_lblEXEVersion.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_lblEXEVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblEXEVersion.Location = new System.Drawing.Point(5, 6);
            this.wt_lblEXEVersion.Name = "wt_lblEXEVersion";
            this.wt_lblEXEVersion.Size = new System.Drawing.Size(183, 21);
            this.wt_lblEXEVersion.TabIndex = 42;
            this.wt_lblEXEVersion.Text = "Versione Tele.NET";
            // 
            // wt_lblDBVersion
            // 
            appearance30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance30.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance30.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance30.TextHAlignAsString = "Right";
            appearance30.TextVAlignAsString = "Middle";
            this.wt_lblDBVersion.Appearance = appearance30;
            this.wt_lblDBVersion.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_lblDBVersion.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_lblDBVersion.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_lblDBVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblDBVersion.Location = new System.Drawing.Point(5, 33);
            this.wt_lblDBVersion.Name = "wt_lblDBVersion";
            this.wt_lblDBVersion.Size = new System.Drawing.Size(183, 21);
            this.wt_lblDBVersion.TabIndex = 46;
            this.wt_lblDBVersion.Text = "Versione DataBase";
            // 
            // icone
            // 
            this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
            this.icone.TransparentColor = System.Drawing.Color.Transparent;
            this.icone.Images.SetKeyName(0, "");
            this.icone.Images.SetKeyName(1, "");
            this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
            this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
            this.icone.Images.SetKeyName(4, "RowInEditing.bmp");
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.lblEsci);
            this.pnlTabs.Controls.Add(this.lblRel);
            this.pnlTabs.Controls.Add(this.lblModify);
            this.pnlTabs.Controls.Add(this.lblSave);
            this.pnlTabs.Controls.Add(this.wt_caption);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(704, 30);
            this.pnlTabs.TabIndex = 29;
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
            this.lblEsci.Appearance = appearance18;
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance19.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            this.lblEsci.HotTrackAppearance = appearance19;
            this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsci.Location = new System.Drawing.Point(668, 1);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(33, 26);
            this.lblEsci.TabIndex = 49;
            this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // lblRel
            // 
            this.lblRel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            appearance20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            this.lblRel.Appearance = appearance20;
            this.lblRel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance21.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            this.lblRel.HotTrackAppearance = appearance21;
            this.lblRel.ImageSize = new System.Drawing.Size(33, 26);
            this.lblRel.Location = new System.Drawing.Point(594, 1);
            this.lblRel.Name = "lblRel";
            this.lblRel.Size = new System.Drawing.Size(36, 26);
            this.lblRel.TabIndex = 47;
            this.lblRel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblRel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblRel.Click += new System.EventHandler(this.lblRel_Click);
            // 
            // lblModify
            // 
            this.lblModify.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            this.lblModify.Appearance = appearance22;
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            this.lblModify.HotTrackAppearance = appearance23;
            this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
            this.lblModify.Location = new System.Drawing.Point(633, 1);
            this.lblModify.Name = "lblModify";
            this.lblModify.Size = new System.Drawing.Size(36, 26);
            this.lblModify.TabIndex = 48;
            this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
            // 
            // lblSave
            // 
            this.lblSave.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            this.lblSave.Appearance = appearance24;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            this.lblSave.HotTrackAppearance = appearance25;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(633, 1);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 46;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            appearance26.ForeColor = System.Drawing.Color.White;
            appearance26.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance26;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(6, 4);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(534, 22);
            this.wt_caption.TabIndex = 29;
            this.wt_caption.Text = "Configurazione";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            appearance27.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance27.ImageBackground")));
            this.lblUndo.Appearance = appearance27;
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance28.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance28.ImageBackground")));
            this.lblUndo.HotTrackAppearance = appearance28;
            this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
            this.lblUndo.Location = new System.Drawing.Point(555, 1);
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Size = new System.Drawing.Size(36, 26);
            this.lblUndo.TabIndex = 45;
            this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblUndo.Visible = false;
            this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
            // 
            // wt_NodoExplorer
            // 
            appearance33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance33.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_NodoExplorer.Appearance = appearance33;
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_InfoContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_AllarmiContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_BackupContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_TNET_Container);
            this.wt_NodoExplorer.Controls.Add(this.wt_UpdateContainer);
            this.wt_NodoExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_NodoExplorer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ultraExplorerBarGroup8.Container = this.wt_Nodo_InfoContainer;
            ultraExplorerBarGroup8.Key = "Azienda";
            ultraExplorerBarGroup8.Settings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            ultraExplorerBarGroup8.Text = "Azienda";
            ultraExplorerBarGroup1.Container = this.wt_TNET_Container;
            ultraExplorerBarGroup1.Key = "TNET";
            ultraExplorerBarGroup1.Text = "Tele.NET";
            ultraExplorerBarGroup13.Container = this.wt_Nodo_AllarmiContainer;
            ultraExplorerBarGroup13.Key = "Lingua";
            ultraExplorerBarGroup13.Text = "Lingua";
            ultraExplorerBarGroup16.Container = this.wt_BackupContainer;
            ultraExplorerBarGroup16.Key = "Backup";
            ultraExplorerBarGroup16.Text = "Backup e Manutenzione DB";
            ultraExplorerBarGroup19.Container = this.wt_UpdateContainer;
            ultraExplorerBarGroup19.Key = "Update";
            ultraExplorerBarGroup19.Text = "Aggiornamento";
            this.wt_NodoExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup8,
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup13,
            ultraExplorerBarGroup16,
            ultraExplorerBarGroup19});
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance7.FontData.BoldAsString = "True";
            appearance7.FontData.Name = "Microsoft Sans Serif";
            appearance7.FontData.SizeInPoints = 9F;
            appearance7.ForeColor = System.Drawing.Color.White;
            this.wt_NodoExplorer.GroupSettings.AppearancesSmall.HeaderAppearance = appearance7;
            appearance6.BorderColor = System.Drawing.Color.Transparent;
            appearance6.BorderColor2 = System.Drawing.Color.Transparent;
            this.wt_NodoExplorer.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance6;
            this.wt_NodoExplorer.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_NodoExplorer.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NodoExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.wt_NodoExplorer.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.wt_NodoExplorer.Location = new System.Drawing.Point(0, 30);
            this.wt_NodoExplorer.Name = "wt_NodoExplorer";
            this.wt_NodoExplorer.ShowDefaultContextMenu = false;
            this.wt_NodoExplorer.Size = new System.Drawing.Size(704, 602);
            this.wt_NodoExplorer.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.wt_NodoExplorer.TabIndex = 56;
            this.wt_NodoExplorer.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NodoExplorer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NodoExplorer.ActiveGroupChanging += new Infragistics.Win.UltraWinExplorerBar.ActiveGroupChangingEventHandler(this.wt_NodoExplorer_ActiveGroupChanging);
            // 
            // openRestoreFile
            // 
            this.openRestoreFile.Filter = "Backup|*.dat_bak";
            // 
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(188, 406);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 101;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // pnlProgBar
            // 
            this.pnlProgBar.Location = new System.Drawing.Point(6, 81);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 36;
            this.pnlProgBar.Text = "[Formatted]";
            this.pnlProgBar.Visible = false;
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(74, 12);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // wt_runScript
            // 
            this.wt_runScript.WorkerReportsProgress = true;
            // 
            // pnlSetupSDOnly
            // 
            this.Controls.Add(this.pnlAvanzamentoComandi);
            this.Controls.Add(this.wt_NodoExplorer);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlSetupSDOnly";
            this.Size = new System.Drawing.Size(704, 632);
            this.wt_Nodo_InfoContainer.ResumeLayout(false);
            this.wt_TNET_Container.ResumeLayout(false);
            this.wt_TNET_Container.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_PeriodoStorico)).EndInit();
            this.wt_Nodo_AllarmiContainer.ResumeLayout(false);
            this.wt_Nodo_AllarmiContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Lingua)).EndInit();
            this.wt_BackupContainer.ResumeLayout(false);
            this.wt_UpdateContainer.ResumeLayout(false);
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_NodoExplorer)).EndInit();
            this.wt_NodoExplorer.ResumeLayout(false);
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


        #endregion

        #region sezione proprietà

        /// <summary>
        /// Property di settaggio o get della caption del tab.
        /// </summary>
        public string Caption
        {
            get
            {
                // Caption is also the title of the error and save message boxes in this panel, so
                // changing wt_caption changes those titles too.
                return wt_caption.Text;
            }

            set
            {
                wt_caption.Text = value;
            }
        }

        /// <summary>
        /// Property di accesso alla connessione al database.
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            get
            {
                // Returns the object as set, which may be null. Accedi shows an error message in
                // that case instead of throwing.
                return _conn;
            }
            set
            {
                _conn = value;
                // The connection string is cached so the worker thread can build its own data
                // object from it. It is cleared when the connection is set to null.
                _sConn = string.Empty;
                if (value != null)
                {
                    _sConn = value.connectionString;
                }
                // _dtAzienda shares this connection. Accedi checks it before doing anything, so
                // Connessione must be set before Accedi is called.
                _dtAzienda.Connection = value;
            }
        }
        /// <summary>
        /// Property di accesso alla lingua.
        /// </summary>
        public string Lingua
        {
            get
            {
                // Returns exactly what was assigned, "IT" if nothing was assigned.
                return _idLingua;
            }
            set
            {
                _idLingua = value;
            }
        }
        /// <summary>
        /// Property di sola lettura su eliminazione in corso.
        /// </summary>
        public bool DeleteInEsecuzione
        {
            get
            {
                // The progress panel's visibility is the only marker that a delete is running. It
                // is set in wt_btnDelete_Click and cleared in wt_lavoratore_RunWorkerCompleted.
                return pnlAvanzamentoComandi.Visible;
            }
        }
        #endregion

        #region sezione metodi privati

        /// <summary>
        /// Setta la gestione del pannello.
        /// </summary>
        private void SettaPanel()
        {
            // Each text is looked up by key with a default text supplied next to it. It runs once,
            // from the constructor, so later language changes do not relabel an open panel.
            Caption = MDIMainForm.resourceMan.getString("Configura", "Configura");

            lblNome.Text = MDIMainForm.resourceMan.getString("RagSoc", "Ragione sociale");
            lblIndirizzo.Text = MDIMainForm.resourceMan.getString("Indirizzo", "Indirizzo");
            lblCAP.Text = MDIMainForm.resourceMan.getString("CAP", "CAP");
            lblCittà.Text = MDIMainForm.resourceMan.getString("Città", "Città");
            lblProvincia.Text = MDIMainForm.resourceMan.getString("Provincia", "Provincia");
            lblNazione.Text = MDIMainForm.resourceMan.getString("Nazione", "Nazione");
            lblLingua.Text = MDIMainForm.resourceMan.getString("Lingua", "Lingua");

            // The SD card labels are set here too, overriding the texts from the designer.
            lblSDCardAbilitata.Text = MDIMainForm.resourceMan.getString("SDCardEnabled", "Abilita SD Card");
            lblSDCardOnly.Text = MDIMainForm.resourceMan.getString("SDCardOnly", "Solo SD Card");
            lblSDCardPathDefault.Text = MDIMainForm.resourceMan.getString("SDCardPAth", "Path file SD Card");
            lblPeriodoStorico.Text = MDIMainForm.resourceMan.getString("PeriodoDefault", "Periodo storico default");

            // Only the exit, modify, save and undo icons get tooltips. The release icon (lblRel)
            // gets none.
            toolTipPanel.SetToolTip(lblEsci, MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci"));
            toolTipPanel.SetToolTip(lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica"));
            toolTipPanel.SetToolTip(lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva"));
            toolTipPanel.SetToolTip(lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla"));
            
            // The groups are found by the Key strings set in InitializeComponent ("Lingua",
            // "Azienda", "Backup", "Update"). Renaming a key in the designer means changing these
            // lookups too. The "TNET" group keeps its designer text.
            wt_NodoExplorer.Groups["Lingua"].Text = MDIMainForm.resourceMan.getString("Lingua", "Lingua");
            wt_NodoExplorer.Groups["Azienda"].Text = MDIMainForm.resourceMan.getString("Azienda", "Azienda");
            wt_NodoExplorer.Groups["Backup"].Text = MDIMainForm.resourceMan.getString("ManDB", "Manutenzione Database");
            wt_NodoExplorer.Groups["Update"].Text = MDIMainForm.resourceMan.getString("wt_AlnotiaUpdate_BTN", "Aggiorna");

            // Several defaults are "...", so a missing resource key shows dots rather than an
            // empty label.
            wt_lblDBVersion.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_DBRel", "...");
            wt_lblEXEVersion.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_EXERel", "...");
            lblUpdate.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ManualUpdate", "...");
            lblUpdateWarning.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UpdateWarning", "...");
            lblDeleteDBFrom.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_From", "Elimina dati a partire da:");
            wt_btnDelete.Text = MDIMainForm.resourceMan.getString("wt_DeleteDB_Delete", "Elimina");
            lblDimDB.Text = MDIMainForm.resourceMan.getString("wt_DimDB", "Dimensione Database:");
            wt_btnSizeDB.Text = MDIMainForm.resourceMan.getString("wt_btnDimDB", "Calcola");
        }

        /// <summary>
        /// Carica i dati negli elementi che compongono il panello.
        /// </summary>
        private void CaricaCombo()
        {
            // With no connection, the language list is left unbound.
            if (_conn != null)
            {
                try
                {
                    // Built without passing a connection, unlike dtConfigurazione and dtRelease,
                    // which receive the company connection.
                    DBLibrary.Dati.dtLingue dtLingue = new DBLibrary.Dati.dtLingue();
                    // The combo's Value is matched against the ID column. CaricaDati later assigns
                    // the language code from the config file, so that code must be one of these
                    // IDs for an entry to be selected.
                    wt_Lingua.ValueMember = "ID";
                    wt_Lingua.DisplayMember = "Descri";
                    wt_Lingua.DataSource = dtLingue.Lingue;
                       
                }
                catch (Exception ex)
                {
                    // An error here is only reported. Accedi goes on loading the other data with
                    // the combo left unbound.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Dissocia i delegati ai messaggi (eventi) delle combo.
        /// </summary>
        private void DisassociaDelegati()
        {
        }

        /// <summary>
        /// Associa i delegati ai messaggi (eventi) delle combo.
        /// </summary>
        private void AssociaDelegati()
        {
        }

        /// <summary>
        /// Verifica formale della compilazione corretta dei campi necessari.
        /// </summary>
        private bool VerificaCompilazione()
        {
            // Returns true for every input, so lblSave_Click always goes on to the save. The
            // Required flags set on the text controls are not checked in this method.
            bool bRet = true;
            return bRet;
        }

        /// <summary>
        /// Segnala la modifica in corso con il flag (_modificato).
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        /// <returns>nulla.</returns>
        private void wt_txtChange(object sender, EventArgs ce)
        {
            // Sets only the general edit flag, so a change routed here never triggers the restart
            // prompt after saving.
            Modificato = true;
        }

        /// <summary>
        /// Gestione del cambio di stato della spunta.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        /// <returns>nulla.</returns>
        private void wt_Abilitato_CheckStateChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region sezione metodi pubblici

        /// <summary>
        /// Accede al database e prepara visualizzazione in base ai permessi dell'utente.
        /// </summary>
        public bool Accedi()
        {
            // Stays false unless the whole load sequence finishes. A missing connection or any
            // exception along the way leaves it false.
            bool bRet = false;
            try
            {
                if (_dtAzienda.Connection != null)
                {
                    // The language list is bound first, so the combo has its items before
                    // CaricaDati assigns the saved language.
                    CaricaCombo();
                    // Fields are reset before the configuration and company data are loaded, so
                    // values from a previous access do not survive.
                    Resetta();
                    // Built once with the company connection. Later calls reload the same object
                    // through Load.
                    if (_dtConfig == null)
                    {
                        _dtConfig = new DBLibrary.Dati.dtConfigurazione(_dtAzienda.Connection);
                    }
                    // Both conditions are needed. A successful Load that still leaves TNET_Config
                    // null takes the else branch and hides the group.
                    if (_dtConfig.Load() && _dtConfig.TNET_Config != null)
                    {
                        DataTable dtConfig = _dtConfig.TNET_Config;

                        // With no configuration row, a default row is added in memory so that
                        // CaricaInfoConfig and the save code can always use Rows[0]. Values: SD
                        // card active, empty path, 7 days of history, acoustic alarm "S", language
                        // "EN".
                        if (dtConfig.Rows.Count == 0)
                        {
                            DataRow drConfig = dtConfig.NewRow();
                            drConfig["SDCard_Attiva"] = true;
                            drConfig["SDCard_PathDefault"] = string.Empty;
                            drConfig["TNET_DurataStorico"] = 7;
                            drConfig["ALLARME_ACUSTICO"] = "S";
                            drConfig["WS_LANG"] = "EN";

                            // The default row is added only to the in-memory table. It reaches the
                            // database when lblSave_Click fills it and calls _dtConfig.Save().
                            dtConfig.Rows.Add(drConfig);
                        }

                        // Runs only on this branch, where Rows[0] is guaranteed to exist.
                        CaricaInfoConfig();
                    }
                    else
                    {
                        // If the configuration cannot be loaded, the Tele.NET group is hidden so
                        // its fields cannot be edited without a backing row.
                        wt_NodoExplorer.Groups["TNET"].Visible = false;
                    }


                    // The database release string goes into wt_DBVersion. lblUpdate_Click later
                    // passes it, with the program version, to the update dialog.
                    DBLibrary.Dati.dtRelease dtRelease = new DBLibrary.Dati.dtRelease(_dtAzienda.Connection);
                    wt_DBVersion.Value = dtRelease.DaiRel();

                    // trattare la release
                    string rel = Application.ProductVersion.Substring(0, Math.Min(10, Application.ProductVersion.Length));
                    // ProductVersion is cut to its first 10 characters and padded to a fixed width
                    // so it compares with the database release. A version string shorter than 10
                    // characters is taken whole and padded below.
                    if (rel.Length != 10)
                    {
                        // A dot found at index 7 means the middle part already has two digits.
                        // Otherwise a "0" is inserted at index 5 to pad that part, then another at
                        // index 8 if the string is still short.
                        int ix = rel.IndexOf(".", 5);
                        // The inserts at indexes 5 and 8 assume a four-character first part
                        // followed by a dot. Example: "1234.5.6" has its dot after the 5 at index
                        // 6, so it becomes "1234.05.6" and then "1234.05.06". "1234.12.6" has a
                        // dot at 7, so only index 8 is padded, giving "1234.12.06". A string too
                        // short for these inserts throws, the outer catch reports the error, and
                        // Accedi returns false.
                        if (ix != 7)
                            rel = rel.Insert(5, "0");
                        if (rel.Length != 10)
                            rel = rel.Insert(8, "0");
                    }
                    // Stored as the padded string, which lblUpdate_Click reads back through
                    // StringValue.
                    wt_EXEVersion.Value = rel;

                    // The company table is loaded only once. Later calls reuse the rows already
                    // held in _dtAzienda.
                    if (_dtAzienda.Azienda == null)
                    {
                        // Fills _dtAzienda.Azienda from the database. The null check prevents a
                        // reload, so an undo shows the cached rows, including any values written
                        // into them by a save.
                        _dtAzienda.Accedi();
                    }

                    if (_dtAzienda.Azienda.Rows.Count > 0)
                    {
                        // Only the first company row is displayed, and lblSave_Click writes back
                        // into that same row. Any further rows are ignored by this panel.
                        CaricaDati(_dtAzienda.Azienda.Rows[0]);
                    }
                    else
                    {
                        // With no company row, the company fields keep the values Resetta left.
                        // The language and read-only state are still applied.
                        CaricaDati(null);
                    }
                    // Setting values while loading fires the ModificaDatiCritici handlers. Both
                    // flags are cleared afterwards so that loading alone does not count as an
                    // edit.
                    _bModificatoCritica = false;
                    Modificato = false;
                    // The panel counts as successfully accessed only at this point, after both
                    // flags have been cleared.
                    bRet = true;
                }
                else
                {
                    // The title comes from wt_caption, the same text that Caption returns.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup.ErrAccedi", "ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), ((Control)wt_caption).Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Callers such as lblUndo_Click ignore this result.
            return bRet;
        }

        /// <summary>
        /// Copies the company columns into the text fields, using ToString so that a DBNull column
        /// shows as an empty string. The language is taken from the local config file, not from the
        /// row. A null row skips only the company fields. The method ends with the panel read-only
        /// and Modificato false, but it leaves _bModificatoCritica alone, which Accedi clears after
        /// the call.
        /// </summary>
        public void CaricaDati(DataRow dr)
        {
            // DisassociaDelegati and AssociaDelegati are empty, so the change handlers still fire
            // while the fields are filled.
            DisassociaDelegati();
            if (dr != null)
            {
                // These column names must match the company table. The save code writes to the
                // same six names.
                wt_Nome.Value = dr["NOME"].ToString();
                wt_Indirizzo.Value = dr["INDIRIZZO"].ToString();
                wt_CAP.Value = dr["CAP"].ToString();
                wt_Citta.Value = dr["CITTA"].ToString();
                wt_Provincia.Value = dr["PROVINCIA"].ToString();
                wt_Nazione.Value = dr["NAZIONE"].ToString();
            }
            // settaggio combo
            wt_Lingua.Value = MDIMainForm.configFile.DaiLingua();

            // Cleared here because filling the fields can set the flag through their change
            // handlers.
            Modificato = false;
            // Also resets the toolbar to show only the modify icon.
            SolaLettura();
            AssociaDelegati();
        }

        /// <summary>
        /// Resetta il contenuto dei campi del nodo Info.
        /// </summary>
        public void Resetta()
        {
            DisassociaDelegati();
            // Four containers are reset. wt_UpdateContainer is not, so the version boxes keep
            // their values until Accedi overwrites them.
            Utilities.Utilities.ResettaPnl(wt_Nodo_InfoContainer);
            Utilities.Utilities.ResettaPnl(wt_Nodo_AllarmiContainer);
            Utilities.Utilities.ResettaPnl(wt_BackupContainer);
            Utilities.Utilities.ResettaPnl(wt_TNET_Container);
            AssociaDelegati();
            // Resetting always leaves the panel read-only, whatever mode it was in before.
            SolaLettura();
        }

        /// <summary>
        /// Solo lettura.
        /// </summary>
        public void SolaLettura()
        {
            // The third argument is false in every ConsentiModifica call in this panel.
            // SolaLettura and Modifica act on the same six containers and differ only in the
            // second argument and the toolbar icons.
            Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_BackupContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_TNET_Container, false, false);
            Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, false, false);
            Utilities.Utilities.ConsentiModifica(pnlDel, false, false);
            // lblSave and lblModify share location (633,1), so only one of them must be visible at
            // a time. SolaLettura shows modify, and Modifica shows save and undo.
            lblUndo.Visible = false;
            lblSave.Visible = false;
            lblModify.Visible = true;
        }

        /// <summary>
        /// Abilita per la modifica dei parametri il panello.
        /// </summary>
        public void Modifica()
        {
            // pnlDel is listed on its own as well as inside wt_BackupContainer, matching
            // SolaLettura.
            Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_TNET_Container, true, false);
            Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_BackupContainer, true, false);
            Utilities.Utilities.ConsentiModifica(pnlDel, true, false);
            // Undo appears only in edit mode, so it can be reached only after Modifica.
            lblUndo.Visible = true;
            lblSave.Visible = true;
            lblModify.Visible = false;
        }

        /// <summary>
        /// Evento click.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        private void lblEsci_Click(object sender, EventArgs e)
        {
            // Leaving is refused while a delete runs, so the worker's completion handler still
            // finds the panel and its progress panel in place.
            if (IsEliminazioneInCorso())
                return;
            // ClosingPanel receives the Setup panel type before ChiudiPanel runs. Both methods
            // come from the base panel.
            ClosingPanel(TIPO_PNL.Setup);
            ChiudiPanel();
        }

        /// <summary>
        /// Evento click.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        private void lblUndo_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;
            // Undo reloads everything from the database and local config, which drops unsaved
            // edits.
            Accedi();
            // These lines restore read-only mode and a clean state even when Accedi stops early,
            // for example with no connection, and so never reaches CaricaDati.
            SolaLettura();
            Modificato = false;
        }

        /// <summary>
        /// Evento click.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        private void lblModify_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;
            // Entering edit mode loads nothing. The fields keep whatever Accedi loaded last.
            Modifica();
        }

        /// <summary>
        /// Evento click.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        private void lblSave_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;

            if (VerificaCompilazione())
            {
                // Set for the length of the save attempt. Both catch blocks fall through to the
                // reset below, so it is cleared on every path.
                _bSaving = true;
                try
                {
                    DataRow drAzienda;
                    // The first existing row, the one displayed, is updated. With zero rows, a new
                    // row is appended.
                    if (_dtAzienda.Azienda.Rows.Count > 0)
                    {
                        drAzienda = _dtAzienda.Azienda.Rows[0];
                    }
                    else
                    {
                        drAzienda = _dtAzienda.Azienda.NewRow();
                        _dtAzienda.Azienda.Rows.Add(drAzienda);
                    }

                    // The control values are assigned as they are. A type mismatch with a column
                    // throws, and the outer catch reports it.
                    drAzienda["NOME"] = wt_Nome.Value;
                    drAzienda["INDIRIZZO"] = wt_Indirizzo.Value;
                    drAzienda["CAP"] = wt_CAP.Value;
                    drAzienda["CITTA"] = wt_Citta.Value;
                    drAzienda["PROVINCIA"] = wt_Provincia.Value;
                    drAzienda["NAZIONE"] = wt_Nazione.Value;

                    if (_dtConfig != null && _dtConfig.TNET_Config != null)
                    {
                        // Rows[0] exists here because Accedi adds a default row when the table is
                        // empty.
                        _dtConfig.TNET_Config.Rows[0]["TNET_DurataStorico"] = wt_PeriodoStorico.Value;
                        // CaricaInfoConfig forces this box checked, so true is written unless the
                        // box has been changed since it was loaded.
                        _dtConfig.TNET_Config.Rows[0]["SDCard_Attiva"] = wt_SDCardAbilitata.Checked;
                        // The path control is not editable in the designer. Its value normally
                        // comes from btnSDPath_Click.
                        _dtConfig.TNET_Config.Rows[0]["SDCard_PathDefault"] = wt_SDCardPathDefault.Value;
                    }

                    // The configuration is saved only if the company save succeeds. When _dtConfig
                    // is null, only the company table has to succeed.
                    if (_dtAzienda.Salva() && (_dtConfig == null || _dtConfig.Save()))
                    {
                        // Exceptions in this block are reported by the inner catch. By then the
                        // database rows have already been saved, even if the config file was not.
                        try
                        {
                            // The SD-card-only flag, the connection string and the language go to
                            // the local config file, not to the database. They are written only
                            // after both database saves succeed.
                            MDIMainForm.configFile.SettaSDCardOnly((bool)wt_SDCardOnly.Value ? "S" : "N");
                            // Called without an argument, so the config file decides which
                            // connection string it stores.
                            MDIMainForm.configFile.SettaConnstring();
                            // The selected language ID is saved as text. If the combo has no
                            // value, ToString throws, the inner catch reports it, and
                            // configFile.Save is not reached.
                            MDIMainForm.configFile.SettaLingua(wt_Lingua.Value.ToString());
                            MDIMainForm.configFile.Save();
                            // The edit flag is cleared only after the config file has been
                            // written.
                            Modificato = false;

                            // Passes an empty string here. The delete path passes "STRUMENTO"
                            // instead.
                            RichiediAggiornamento(string.Empty);

                            MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.None);

                            // The restart prompt appears only when a field wired to
                            // ModificaDatiCritici has changed since the last load or save.
                            if (_bModificatoCritica && MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // ChiudiAlnotia comes from the base panel and receives true.
                                ChiudiAlnotia(true);
                            }
                            // The flag is cleared whether or not the user accepts the restart.
                            _bModificatoCritica = false;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                        MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                catch (Exception ex)
                {
                    // Catches errors raised while filling the rows or during the database saves,
                    // before the success message is shown.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Reached after either catch as well, because neither one returns.
                _bSaving = false;
            }
        }

        /// <summary>
        /// Evento click.
        /// </summary>
        /// <param name="sender">Oggetto che ha causato l'evento.</param>
        /// <param name="e">Argomenti dell'eevento.</param>
        private void lblRel_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;

            // DeterminaReleaseDB gets the connection before the dialog opens. ShowDialog is modal,
            // so the click handler waits until the dialog closes.
            Dlg.dlgInfoAlnoTia infoTNET = new Dlg.dlgInfoAlnoTia();
            infoTNET.DeterminaReleaseDB(_conn);
            infoTNET.ShowDialog();
        }

        #endregion

        #region Delegati
        /// <summary>
        /// Marks a plain edit only. Unlike ModificaDatiCritici, it never sets the restart flag.
        /// </summary>
        private void ModicaDati(object sender, EventArgs ce)
        {
            Modificato = true;
        }

        /// <summary>
        /// In InitializeComponent this handler is wired to the history period, both SD card boxes,
        /// the SD card path and the language combo. The company fields are not wired to it, so
        /// saving only company changes shows no restart prompt.
        /// </summary>
        private void ModificaDatiCritici(object sender, EventArgs ce)
        {
            _bModificatoCritica = true;
            Modificato = true;
        }

        /// <summary>
        /// Expects _dtConfig to be loaded with at least one row. When _dtConfig is null, the
        /// resulting exception is swallowed by the empty catch and no field changes.
        /// </summary>
        public void CaricaInfoConfig()
        {
            try
            {
                // Only the first configuration row is read, and lblSave_Click writes back into the
                // same row.
                DataRow drConfig = _dtConfig.TNET_Config.Rows[0];

                // The enabled box is always shown checked here, whatever SDCard_Attiva holds, and
                // the control is locked in the designer.
                wt_SDCardAbilitata.Checked = true;
                // SD-card-only comes from the local config file. The path and history period come
                // from the database row.
                wt_SDCardOnly.Checked = MDIMainForm.configFile.DaiSDCardOnly() == "S";
                // ToString turns a DBNull path into an empty string.
                wt_SDCardPathDefault.Value = drConfig["SDCard_PathDefault"].ToString();
                // Any error, including a missing row or a non-numeric value, is swallowed and
                // leaves the fields as they were after Resetta.
                wt_PeriodoStorico.Value = Convert.ToInt32(drConfig["TNET_DurataStorico"]);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Runs as the user leaves the numeric editor. It only replaces an empty value and leaves
        /// any number already entered unchanged.
        /// </summary>
        private void wt_PeriodoStorico_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e)
        {
            // An empty editor is turned into 0, so the value saved for TNET_DurataStorico is never
            // DBNull. The designer limits the range to 0–365.
            if (wt_PeriodoStorico.Value == DBNull.Value)
                wt_PeriodoStorico.Value = 0;
        }

        /// <summary>
        /// Only an OK result replaces the path. Cancelling leaves the previous value in place.
        /// </summary>
        private void btnSDPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // This is how the path control is filled, since the designer makes it
                // non-editable.
                wt_SDCardPathDefault.Value = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Not guarded by IsEliminazioneInCorso, so the update dialog can be opened while a delete
        /// runs.
        /// </summary>
        private void lblUpdate_Click(object sender, EventArgs e)
        {
            // Only one update dialog is open at a time. A new one is created only when none exists
            // or the previous one has been hidden or closed.
            if (dlg == null || !dlg.Visible)
            {
                // The dialog receives the database version and the padded program version that
                // Accedi placed in the two boxes.
                dlg = new Dlg.dlgUpdateApplications(wt_DBVersion.StringValue, wt_EXEVersion.StringValue);
                dlg.Show();
                // The check starts after Show, so the dialog is already on screen while
                // VerificaAggiornamento runs.
                dlg.VerificaAggiornamento();
            }

        }


        /// <summary>
        /// Verifica se non ci sono elimiazioni in corso o backup. Se ci sono viene presentato il messaggio e restituisce TRUE altrimenti restituisce FALSE
        /// </summary>
        /// <returns></returns>
        private bool IsEliminazioneInCorso()
        {
            // Every action that could touch the data or leave the panel checks this guard first,
            // then shows a message and stops while a delete is running.
            if (DeleteInEsecuzione)
            {
                // The message box has an empty title, unlike the other messages, which use Caption
                // or Text.
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The button and label for this are set invisible in the designer, so the handler is
        /// reached only if they are made visible. The result is shown as it comes back from
        /// DaiDimensioniDB.
        /// </summary>
        private void wt_SizeDB_Click(object sender, EventArgs e)
        {
            // This computes the size from the cached connection string and will fail if no
            // connection has been set.
            wt_SizeDBValue.Value = DBLibrary.Dati.Utilities.DaiDimensioniDB(((DBLibrary.Connessione.DBConnection)_conn).connectionString);
        }

        /// <summary>
        /// Both prompts show the picker's date with ToShortDateString. Answering No to either one
        /// stops the delete, and nothing is changed.
        /// </summary>
        private void wt_btnDelete_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;
            // Two separate confirmations are required before data is deleted, because the delete
            // cannot be undone from this panel.
            if (MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("wt_DeleteDB_Conferma1", "Sei sicuro di eliminare TUTTI i dati fino a tutto il {0} compreso?"), wt_DeleteDBFrom.Value.ToShortDateString()), string.Empty, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // The second prompt repeats the same date, so the user confirms the same cut-off
                // twice.
                if (MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("wt_DeleteDB_Conferma2", "CONFERMI la volontà di eliminare TUTTI i dati fino a tutto il {0} compreso?"), wt_DeleteDBFrom.Value.ToShortDateString()), string.Empty, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The panel is shown before the worker starts, so every other action is
                    // blocked as soon as the delete begins.
                    pnlAvanzamentoComandi.Visible = true;
                    // A second RunWorkerAsync while the worker is busy would throw. The visible
                    // panel together with IsEliminazioneInCorso prevents that.
                    wt_lavoratore.RunWorkerAsync(1);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. It builds its own data object from _sConn, while the
        /// realignment call receives the shared _conn.
        /// </summary>
        private void wt_lavoratore_DoWork(object sender, DoWorkEventArgs e)
        {
            // A new instance is created on every run, so nothing from a previous delete is reused.
            DBLibrary.Dati.dtDispositivo dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
            // This reads a control from the worker thread. It works only because the picker is not
            // changed while the worker runs.
            DateTime dtCut = wt_DeleteDBFrom.Value;
            // The time of day is dropped and only year, month and day are kept, because the
            // confirmation asks to delete up to and including this date.
            dtCut = new DateTime(dtCut.Year, wt_DeleteDBFrom.Value.Month, wt_DeleteDBFrom.Value.Day);
            // Cleared before the call so that a run that writes nothing leaves an empty message.
            sMSG = string.Empty;
            // Device data is realigned only after the log purge succeeds. A failed purge reports
            // false and skips the realignment.
            if (dtDispositivo.DeteteLog(dtCut, out sMSG))
            {
                // Whatever AllineaTPC returns becomes e.Result. It must be a bool, because the
                // completion handler casts it to bool.
                e.Result = DBLibrary.Dati.dtSDCardTPC.AllineaTPC((DBLibrary.Connessione.DBConnection)_conn);
            }
            else
                e.Result = false;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. A successful run shows the success message,
        /// raises AggiornaTPC and requests a refresh. A failed run shows only the warning message.
        /// </summary>
        private void wt_lavoratore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is a bool set by DoWork. If DoWork throws, Result is not read and the
            // failure message is shown.
            if (e.Error == null && (bool)e.Result)
            {
                // The title is this.Text, the control's own text, not Caption.
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_OK", "Eliminazione completata con successo!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Subscribers are told the device data was realigned only when both the purge and
                // the realignment succeed.
                AggiornaTPC?.Invoke();
                // Requests an update with the "STRUMENTO" argument, unlike the empty argument used
                // after a save.
                RichiediAggiornamento("STRUMENTO");
            }
            else
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_NO", "ATTENZIONE: impossibile completare l'eliminazione richiesta."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // sMSG is written by the worker through an out parameter and read here on the UI
            // thread once the worker has finished. It is cleared so a later run does not show a
            // stale message.
            if (sMSG != string.Empty)
            {
                // The worker's message is shown whether the delete succeeded or failed.
                ShowMessage("DB Maintenance: " + sMSG, true);
                sMSG = string.Empty;
            }
            // The progress panel is hidden last because its visibility is the "delete running"
            // flag read by DeleteInEsecuzione. Hiding it earlier would let the other actions run
            // while this handler is still working.
            pnlAvanzamentoComandi.Visible = false;
        }


        /// <summary>
        /// Switching groups is blocked only during a delete. Otherwise e.Cancel is left as it came
        /// in.
        /// </summary>
        private void wt_NodoExplorer_ActiveGroupChanging(object sender, Infragistics.Win.UltraWinExplorerBar.CancelableGroupEventArgs e)
        {
            // Cancelling here stops the user from switching group while a delete is in progress.
            if (IsEliminazioneInCorso())
                e.Cancel = true;
        }
    }
}
