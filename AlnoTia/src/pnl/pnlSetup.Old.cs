/*
 * Declares the controls, per-panel state, update event, constructor and Dispose of pnlSetup, a
 * panel built on DBLibrary.wt_panel whose editors, labels, grids and buttons are grouped in
 * Infragistics explorer-bar containers. The constructor runs InitializeComponent, then SettaPanel,
 * creates a dtAzienda data object and sets the inherited Tipo and Modificato properties. Beside
 * the controls, the class holds a connection string and DBConnection, several DBLibrary data
 * objects, three DataTables, modification and saving flags, and the AggiornaTPC event, whose
 * delegate hands subscribers a dtAzienda, an update type from dlgUpdateApplications and a
 * connection. Dispose releases the components container before the base class cleans up.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Net.Mail;
using System.Windows.Forms;

using DBLibrary;
using DBLibrary.Dati;
using DBLibrary.Connessione;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinProgressBar;

using AlnoTia.ctrl;
using AlnoTia.Dlg;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Summary description for pnlSetup.
    /// </summary>
    public partial class pnlSetup : DBLibrary.wt_panel
    {
        private System.Windows.Forms.Panel pnlTabs;
        /// <summary>
        /// A ToolTip shows its text only for controls it has been given through SetToolTip; holding
        /// one field serves every control on the panel.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTipPanel;
        /// <summary>
        /// The explorer bar lays out the panel's groups; each UltraExplorerBarContainerControl
        /// field below hosts ordinary child controls inside one group, so moving an editor between
        /// groups means changing which container is its parent.
        /// </summary>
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
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Server;
        private Infragistics.Win.Misc.UltraLabel lblServer;
        private Infragistics.Win.Misc.UltraLabel lblUserID;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_UserID;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Pwd;
        private Infragistics.Win.Misc.UltraLabel lblPwd;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Polling;
        private Infragistics.Win.Misc.UltraLabel lblPolling;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ServerContainer;
        private Infragistics.Win.Misc.UltraLabel lblBackAbilita;
        private Infragistics.Win.Misc.UltraLabel lblInizioBackup;
        /// <summary>
        /// wt_BackInizio and wt_DeleteDBFrom are standard DateTimePicker controls whose Value is a
        /// DateTime, while wt_ora, wt_LastUpdate, wt_LastSearchUpdate and wt_TimeUpdate are
        /// UltraDateTimeEditor controls whose Value is typed as object, so code reading both kinds
        /// needs different handling.
        /// </summary>
        private System.Windows.Forms.DateTimePicker wt_BackInizio;
        private AlnoTia.ctrl.wt_CheckAttribute wt_BackAbilita;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_BackupContainer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_RestorePath;
        private Infragistics.Win.Misc.UltraLabel lblBackupPath;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_BackupPath;
        /// <summary>
        /// FolderBrowserDialog and OpenFileDialog are modal; SelectedPath or FileName is only
        /// meaningful after ShowDialog returns DialogResult.OK, and a cancelled dialog leaves the
        /// previous value in place.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button btnPath;
        private Infragistics.Win.Misc.UltraLabel lblRestorePath;
        private System.Windows.Forms.Button btnRestorePath;
        private System.Windows.Forms.OpenFileDialog openRestoreFile;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_nodoMailContainer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailMittente;
        private Infragistics.Win.Misc.UltraLabel lbl_MailMittente;
        private Infragistics.Win.Misc.UltraLabel lbl_MailServer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailServer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailUser;
        private Infragistics.Win.Misc.UltraLabel lbl_MailUser;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailPwd;
        private Infragistics.Win.Misc.UltraLabel lbl_MailPwd;
        private AlnoTia.ctrl.wt_CheckAttribute wt_MailAut;
        private Infragistics.Win.Misc.UltraLabel lbl_MailAut;
        private Infragistics.Win.Misc.UltraLabel lbl_MailNodo;
        private AlnoTia.ctrl.wt_CheckAttribute wt_MailNodo;
        private Infragistics.Win.Misc.UltraLabel lbl_MailGestoreMail;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailGestoreMail;
        /// <summary>
        /// Each UltraGrid shows whatever DataSource it is bound to; edits made in a grid go to that
        /// bound source.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_MailDestinatari;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_TNET_Container;
        private System.Windows.Forms.Button btnSDPath;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SDCardAbilitata;
        private Infragistics.Win.Misc.UltraLabel lblSDCardAbilitata;
        private Infragistics.Win.Misc.UltraLabel lblSDCardPathDefault;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SDCardPathDefault;
        /// <summary>
        /// UltraNumericEditor exposes its Value as object, so reading it as a number needs a
        /// conversion step.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor wt_PeriodoStorico;
        private Infragistics.Win.Misc.UltraLabel lblPeriodoStorico;
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_ora;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_UpdateContainer;
        private Infragistics.Win.Misc.UltraLabel wt_lblEXEVersion;
        private Infragistics.Win.Misc.UltraLabel wt_lblDBVersion;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_EXEVersion;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_DBVersion;
        private Infragistics.Win.Misc.UltraLabel wt_lblIntervalUpdate;
        private Infragistics.Win.Misc.UltraLabel wt_lblLastSearchUpdate;
        private Infragistics.Win.Misc.UltraLabel wt_lblTimeUpdate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_LastUpdate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_LastSearchUpdate;
        private Infragistics.Win.Misc.UltraLabel wt_lblLastUpdate;
        private AlnoTia.ctrl.wt_ComboAttribute wt_IntervalUpdate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_TimeUpdate;
        private Infragistics.Win.Misc.UltraButton lblUpdate;
        private System.Windows.Forms.Panel pnlBack;
        private System.Windows.Forms.Panel pnlDel;
        private Infragistics.Win.Misc.UltraLabel lblDeleteDBFrom;
        private System.Windows.Forms.DateTimePicker wt_DeleteDBFrom;
        /// <summary>
        /// A BackgroundWorker runs its DoWork handler off the UI thread, so a DoWork handler must
        /// not touch these controls directly; UI updates belong in ProgressChanged or
        /// RunWorkerCompleted, which run on the creating thread when the worker is created on the
        /// UI thread.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wt_lavoratore;
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private System.Windows.Forms.PictureBox pictSend;
        private Infragistics.Win.Misc.UltraButton wt_btnDelete;
        private Infragistics.Win.Misc.UltraButton wt_btnRestore;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_DBShareContainer;
        private Infragistics.Win.Misc.UltraLabel lblSHData_Enable;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SHDATA_ACCESS_PATH;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SHDATA_ACCESS_CHK;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SHDATA_SQL_CHK;
        private Infragistics.Win.Misc.UltraLabel lblSHDATA_ACCESS;
        private Infragistics.Win.Misc.UltraLabel lblSHDATA_SQL;
        private Infragistics.Win.Misc.UltraLabel lblSHDATA_PATH;
        private Infragistics.Win.Misc.UltraLabel lblSHDATA_WHERE;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor wt_SHData_Enable;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor wt_SHDATA_SQL_DB;
        private Infragistics.Win.Misc.UltraLabel lblSHDATA_NAME;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblRel;
        private Infragistics.Win.Misc.UltraLabel lblModify;
        private Infragistics.Win.Misc.UltraLabel lblUndo;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor wt_Lingua;
        private Infragistics.Win.Misc.UltraLabel lblBackupPathWARNING;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailPorta;
        private Infragistics.Win.Misc.UltraLabel lbl_MailPorta;
        private Infragistics.Win.Misc.UltraButton btn_MailTest;
        private Infragistics.Win.Misc.UltraButton btn_MailDefaultPorta;
        private AlnoTia.ctrl.wt_CheckAttribute wt_MailSSLEnabled;
        private Infragistics.Win.Misc.UltraLabel lbl_SSLEnabled;
        private Infragistics.Win.Misc.UltraLabel lblUpdateWarning;
        private Infragistics.Win.Misc.UltraButton wt_btnSizeDB;
        private Infragistics.Win.Misc.UltraLabel lblDimDB;
        private System.Windows.Forms.Panel panel1;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SizeDBValue;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SegnaleAcustico;
        private Infragistics.Win.Misc.UltraLabel lblTWMASegnAcustico;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl pnlWebServer;
        private Infragistics.Win.Misc.UltraButton wt_btnTestWS;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_ServerWEB;
        private Infragistics.Win.Misc.UltraLabel lblWebServer;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor wt_ServerWEBLingua;
        private Infragistics.Win.Misc.UltraLabel lblWEBServerLingua;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_MailAliveContainer;
        private Infragistics.Win.Misc.UltraLabel lbl_MailAlive_Enable;
        private Infragistics.Win.Misc.UltraLabel lbl_MailAlive_Oggetto;
        private AlnoTia.ctrl.wt_CheckAttribute wt_MailAlive_Enable;
        private Infragistics.Win.Misc.UltraButton wt_MailAlive_TestBtn;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMailAlive_Desti;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMailAlive_Hours;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailAlive_Subject;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMailAlive_weekDay;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MailAlive_Text;
        private Infragistics.Win.Misc.UltraLabel lbl_MailAlive_Testo;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl pnlModbus;
        private System.Windows.Forms.Button btnPathScript_MB;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_PathScriptMB;
        private Infragistics.Win.Misc.UltraLabel lbl_PathScriptMB;
        private Infragistics.Win.Misc.UltraButton btnExecute_ScriptMB;
        /// <summary>
        /// A second BackgroundWorker; IsBusy stays true while it runs, and calling RunWorkerAsync
        /// again before it finishes throws InvalidOperationException.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wt_runScript;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Sinottico_Container;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SinotticoEnable;
        private Infragistics.Win.Misc.UltraLabel lblSinotticoEnable;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor wt_SinotticoPannelloDefault;
        private Infragistics.Win.Misc.UltraLabel lblSinotticoDefaultPanel;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor wt_SinotticoModalita;
        private Infragistics.Win.Misc.UltraLabel lblSinotticoModalita;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SDCardOnly;
        private Infragistics.Win.Misc.UltraLabel lblSDCardOnly;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Update dialog, typed as AlnoTia.Dlg.dlgUpdateApplications.
        /// </summary>
        private AlnoTia.Dlg.dlgUpdateApplications dlg;
        /// <summary>
        /// These three DataTables start as null and are not created in the constructor, so any code
        /// using them has to run after they are assigned.
        /// </summary>
        private System.Data.DataTable _dtMailAlive_Hors;
        private System.Data.DataTable _dtMailAlive_WD;
        private System.Data.DataTable _dtMailAlive_Destinations;
        /// <summary>
        /// Starts as String.Empty rather than null, so string calls on it before a real value is
        /// assigned do not throw NullReferenceException.
        /// </summary>
        private String _sConn = String.Empty;
        /// <summary>
        /// Null at construction; nothing in the constructor opens or assigns a connection.
        /// </summary>
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Of the DBLibrary data objects declared here, only _dtAzienda is created in the
        /// constructor; _dtInfoMail, _dtInfoUpdate, _dtConfig and _dtDBSharedConfig keep their
        /// default null until assigned.
        /// </summary>
        private DBLibrary.Dati.dtAzienda _dtAzienda;
        private DBLibrary.Dati.dtInfoMail _dtInfoMail;
        private DBLibrary.Dati.dtUpdate_Info _dtInfoUpdate;
        private DBLibrary.Dati.dtConfigurazione _dtConfig;
        private DBLibrary.Dati.dtDBShareConfig _dtDBSharedConfig;
        /// <summary>
        /// Both flags start false, matching the panel's unmodified state set in the constructor.
        /// </summary>
        private Boolean _bModificatoMail;
        private Boolean _bModificatoCritica;
        /// <summary>
        /// Null until a grid cell is stored here.
        /// </summary>
        private UltraGridCell _currCellChange;
        /// <summary>
        /// Starts false; it is a plain field with no locking, so it is meaningful only for code
        /// running on the UI thread.
        /// </summary>
        private Boolean _bSaving;
        /// <summary>
        /// Starts as Guid.Empty instead of a generated id.
        /// </summary>
        private Guid _currentNodoID = Guid.Empty;
        private Boolean _bHaveKey;
        /// <summary>
        /// Starts as "IT" and keeps that value until something reassigns it.
        /// </summary>
        private String _idLingua = "IT";
        /// <summary>
        /// Starts as String.Empty, so appending to it or checking its length works before any
        /// message has been stored.
        /// </summary>
        private String sMSG = String.Empty;

        /* eventi */
        /// <summary>
        /// evento richiesta di aggiornamento TPC
        /// </summary>
        public delegate void AggiornamentoTPCEvent(dtAzienda dt, AlnoTia.Dlg.dlgUpdateApplications.TipiAggiornamenti Tipo, DBLibrary.Connessione.DBConnection Conn);
        /// <summary>
        /// evento richiesta di aggiornamento TPC
        /// </summary>
        public event AggiornamentoTPCEvent AggiornaTPC;
        #region Costruttore
        /// <summary>
        /// Constructor; the order of steps matters, because later steps act on controls and
        /// properties that earlier steps make ready.
        /// </summary>
        public pnlSetup()
        {
            // Runs first: wt_SegnaleAcustico is dereferenced later in this constructor without
            // being assigned here, so it must already hold a control by then, or the last line
            // throws NullReferenceException.
            InitializeComponent();
            // Called after InitializeComponent and before Tipo and Modificato are set, so the two
            // assignments below are the values in place when the constructor returns, whatever
            // SettaPanel does to them.
            this.SettaPanel();
            // Creates the dtAzienda object up front, so code that reads _dtAzienda after
            // construction does not find it null; it is also the type the AggiornaTPC delegate
            // passes to subscribers.
            _dtAzienda = new DBLibrary.Dati.dtAzienda();
            // Sets the inherited Tipo property to the literal "SETUP" on every new instance.
            this.Tipo = "SETUP";
            // Resets the inherited Modificato flag last among the base-class settings, so the
            // panel starts out unmodified even if the earlier setup steps changed it.
            this.Modificato = false;
            // Only wt_SegnaleAcustico gets its TRUEValue set to "S" here; the other
            // wt_CheckAttribute fields are not changed in this constructor.
            wt_SegnaleAcustico.TRUEValue = "S";
        }
        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true for an explicit Dispose call and false from the finalizer; managed
            // objects such as the components container may only be touched in the true case.
            if( disposing )
            {
                // components can be null when no component was ever added to it, so the check
                // avoids a NullReferenceException during cleanup.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Called in both the disposing and finalizer paths, so the base panel always gets to
            // release its own resources.
            base.Dispose( disposing );
        }
        #endregion
    }
}
