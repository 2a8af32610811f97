/*
 * Holds the state of a settings panel built on wt_panel: the database connection, typed data
 * tables (dtAzienda, dtInfoMail, dtInfoMailHACCP, dtUpdate_Info, dtConfigurazione, dtDBShareConfig
 * and several plain DataTables), per-section change flags, and the Windows Forms and Infragistics
 * controls that show them. The constructor first builds the controls, then calls SettaPanel,
 * creates an empty dtAzienda, tags the panel with Tipo "SETUP" and clears Modificato, so the panel
 * always starts unmodified. Two BackgroundWorker fields run long tasks off the UI thread. Dispose
 * releases the designer component container before handing off to the base panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinProgressBar;
using AlnoTia.Mail;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using System.Net.NetworkInformation;
using System.Data;
using AlnoTia.ctrl;

namespace AlnoTia.pnl
{
    public partial class pnlSetup : wt_panel
    {
        /// <summary>
        /// Database connection kept for the panel's lifetime; null until assigned.
        /// </summary>
        private DBConnection _conn;
        private dtAzienda _dtAzienda;
        private dtInfoMail _dtInfoMail;
        private dtInfoMailHACCP _dtInfoMailHACCP;
        private DataTable _dtStrumentiHACCP;
        private dtUpdate_Info _dtInfoUpdate;
        private dtConfigurazione _dtConfig;
        private dtDBShareConfig _dtDBSharedConfig;

        /// <summary>
        /// Change flags kept apart from the panel-wide Modificato, one per section, so each section
        /// can be tracked on its own; all start false.
        /// </summary>
        private bool _bModificatoMail;
        private bool _bModificatoMailHACCP;
        private bool _bModificatoMailAlive;
        private bool _bModificatoCritica;

        /// <summary>
        /// Reference to one grid cell; null until assigned.
        /// </summary>
        private UltraGridCell _currCellChange;
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _bSaving;
        /// <summary>
        /// Starts as an empty string rather than null, so calling string members on it cannot throw
        /// a NullReferenceException.
        /// </summary>
        private string _sConn = string.Empty;
        /// <summary>
        /// Starts as Guid.Empty until a real identifier is stored.
        /// </summary>
        private Guid _currentNodoID = Guid.Empty;
        /// <summary>
        /// Starts as "IT".
        /// </summary>
        private string _idLingua = "IT";
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _bHaveKey;
        private string _sMSG = string.Empty;

        /// <summary>
        /// Designer-created controls: every field from here to dlg is null until
        /// InitializeComponent runs, which is why the constructor calls it before touching any
        /// control.
        /// </summary>
        private System.Windows.Forms.Panel pnlTabs;
        private ToolTip toolTipPanel;
        private UltraExplorerBar wt_NodoExplorer;
        private wt_SimpleAttribute wt_Nome;
        private UltraLabel lblNome;
        private UltraExplorerBarContainerControl wt_Nodo_InfoContainer;
        private UltraExplorerBarContainerControl wt_Nodo_AllarmiContainer;
        private UltraLabel lblIndirizzo;
        private wt_SimpleAttribute wt_Indirizzo;
        private UltraLabel lblLingua;
        private wt_SimpleAttribute wt_CAP;
        private UltraLabel lblCAP;
        private wt_SimpleAttribute wt_Citta;
        private UltraLabel lblCittà;
        private UltraLabel lblProvincia;
        private wt_SimpleAttribute wt_Provincia;
        private wt_SimpleAttribute wt_Nazione;
        private UltraLabel lblNazione;
        private wt_SimpleAttribute wt_Server;
        private UltraLabel lblServer;
        private UltraLabel lblUserID;
        private wt_SimpleAttribute wt_UserID;
        private wt_SimpleAttribute wt_Pwd;
        private UltraLabel lblPwd;
        private wt_SimpleAttribute wt_Polling;
        private UltraLabel lblPolling;
        private UltraExplorerBarContainerControl wt_ServerContainer;
        private UltraLabel lblBackAbilita;
        private UltraLabel lblInizioBackup;
        private DateTimePicker wt_BackInizio;
        private wt_CheckAttribute wt_BackAbilita;
        private UltraExplorerBarContainerControl wt_BackupContainer;
        private wt_SimpleAttribute wt_RestorePath;
        private UltraLabel lblBackupPath;
        private wt_SimpleAttribute wt_BackupPath;
        private FolderBrowserDialog folderBrowserDialog;
        private Button btnPath;
        private UltraLabel lblRestorePath;
        private Button btnRestorePath;
        private OpenFileDialog openRestoreFile;
        private UltraExplorerBarContainerControl wt_nodoMailContainer;
        private wt_SimpleAttribute wt_MailMittente;
        private UltraLabel lbl_MailMittente;
        private UltraLabel lbl_MailServer;
        private wt_SimpleAttribute wt_MailServer;
        private wt_SimpleAttribute wt_MailUser;
        private UltraLabel lbl_MailUser;
        private wt_SimpleAttribute wt_MailPwd;
        private UltraLabel lbl_MailPwd;
        private wt_CheckAttribute wt_MailAut;
        private UltraLabel lbl_MailAut;
        private UltraLabel lbl_MailNodo;
        private wt_CheckAttribute wt_MailNodo;
        private UltraLabel lbl_MailGestoreMail;
        private wt_SimpleAttribute wt_MailGestoreMail;
        private UltraGrid wt_MailDestinatari;
        private UltraLabel wt_caption;
        private UltraExplorerBarContainerControl wt_TNET_Container;
        private Button btnSDPath;
        private wt_CheckAttribute wt_SDCardAbilitata;
        private UltraLabel lblSDCardAbilitata;
        private UltraLabel lblSDCardPathDefault;
        private wt_SimpleAttribute wt_SDCardPathDefault;
        private UltraNumericEditor wt_PeriodoStorico;
        private UltraLabel lblPeriodoStorico;
        private ImageList icone;
        private UltraDateTimeEditor wt_ora;
        private UltraExplorerBarContainerControl wt_UpdateContainer;
        private UltraLabel wt_lblEXEVersion;
        private UltraLabel wt_lblDBVersion;
        private wt_SimpleAttribute wt_EXEVersion;
        private wt_SimpleAttribute wt_DBVersion;
        private UltraLabel wt_lblIntervalUpdate;
        private UltraLabel wt_lblLastSearchUpdate;
        private UltraLabel wt_lblTimeUpdate;
        private UltraDateTimeEditor wt_LastUpdate;
        private UltraDateTimeEditor wt_LastSearchUpdate;
        private UltraLabel wt_lblLastUpdate;
        private wt_ComboAttribute wt_IntervalUpdate;
        private UltraDateTimeEditor wt_TimeUpdate;
        private UltraButton lblUpdate;
        private System.Windows.Forms.Panel pnlBack;
        private System.Windows.Forms.Panel pnlDel;
        private UltraLabel lblDeleteDBFrom;
        private DateTimePicker wt_DeleteDBFrom;
        /// <summary>
        /// Does its work on a thread-pool thread; when RunWorkerAsync is called from the UI thread,
        /// its ProgressChanged and RunWorkerCompleted events come back on the UI thread, so those
        /// handlers can update controls directly.
        /// </summary>
        private BackgroundWorker wt_lavoratore;
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private UltraProgressBar pnlProgBar;
        private PictureBox pictSend;
        private UltraButton wt_btnDelete;
        private UltraButton wt_btnRestore;
        private UltraExplorerBarContainerControl wt_DBShareContainer;
        private UltraLabel lblSHData_Enable;
        private wt_SimpleAttribute wt_SHDATA_ACCESS_PATH;
        private wt_CheckAttribute wt_SHDATA_ACCESS_CHK;
        private wt_CheckAttribute wt_SHDATA_SQL_CHK;
        private UltraLabel lblSHDATA_ACCESS;
        private UltraLabel lblSHDATA_SQL;
        private UltraLabel lblSHDATA_PATH;
        private UltraLabel lblSHDATA_WHERE;
        private UltraCheckEditor wt_SHData_Enable;
        private UltraTextEditor wt_SHDATA_SQL_DB;
        private UltraLabel lblSHDATA_NAME;
        private UltraLabel lblEsci;
        private UltraLabel lblRel;
        private UltraLabel lblModify;
        private UltraLabel lblUndo;
        private UltraLabel lblSave;
        private UltraComboEditor wt_Lingua;
        private UltraLabel lblBackupPathWARNING;
        private wt_SimpleAttribute wt_MailPorta;
        private UltraLabel lbl_MailPorta;
        private UltraButton btn_MailTest;
        private UltraButton btn_MailDefaultPorta;
        private wt_CheckAttribute wt_MailSSLEnabled;
        private UltraLabel lbl_SSLEnabled;
        private UltraLabel lblUpdateWarning;
        private UltraButton wt_btnSizeDB;
        private UltraLabel lblDimDB;
        private System.Windows.Forms.Panel panel1;
        private wt_SimpleAttribute wt_SizeDBValue;
        private wt_CheckAttribute wt_SegnaleAcustico;
        private UltraLabel lblTWMASegnAcustico;
        private UltraExplorerBarContainerControl pnlWebServer;
        private UltraButton wt_btnTestWS;
        private wt_SimpleAttribute wt_ServerWEB;
        private UltraLabel lblWebServer;
        private UltraComboEditor wt_ServerWEBLingua;
        private UltraLabel lblWEBServerLingua;
        private UltraExplorerBarContainerControl wt_MailAliveContainer;
        private UltraLabel lbl_MailAlive_Enable;
        private UltraLabel lbl_MailAlive_Oggetto;
        private wt_CheckAttribute wt_MailAlive_Enable;
        private UltraButton wt_MailAlive_TestBtn;
        private UltraGrid grdMailAlive_Desti;
        private UltraGrid grdMailAlive_Hours;
        private wt_SimpleAttribute wt_MailAlive_Subject;
        private UltraGrid grdMailAlive_weekDay;
        private wt_SimpleAttribute wt_MailAlive_Text;
        private UltraLabel lbl_MailAlive_Testo;
        private UltraExplorerBarContainerControl pnlModbus;
        private Button btnPathScript_MB;
        private wt_SimpleAttribute wt_PathScriptMB;
        private UltraLabel lbl_PathScriptMB;
        private UltraButton btnExecute_ScriptMB;
        /// <summary>
        /// A second, independent worker: because it is separate from wt_lavoratore, the two can be
        /// running at the same time.
        /// </summary>
        private BackgroundWorker wt_runScript;
        private UltraExplorerBarContainerControl wt_Sinottico_Container;
        private wt_CheckAttribute wt_SinotticoEnable;
        private UltraLabel lblSinotticoEnable;
        private UltraComboEditor wt_SinotticoPannelloDefault;
        private UltraLabel lblSinotticoDefaultPanel;
        private UltraComboEditor wt_SinotticoModalita;
        private UltraLabel lblSinotticoModalita;
        private wt_CheckAttribute wt_SDCardOnly;
        private UltraLabel lblSDCardOnly;
        private UltraExplorerBarContainerControl wt_MailHACCPContainer;
        private wt_SimpleAttribute wt_MailHACCP_Text;
        private UltraLabel lbl_MailHACCP_Testo;
        private wt_SimpleAttribute wt_MailHACCP_Subject;
        private UltraGrid wt_MailHACCP_Destinatari;
        private UltraButton wt_MailHACCP_TestBtn;
        private UltraLabel lbl_MailHACCP_Oggetto;
        private wt_CheckAttribute wt_MailHACCP_Enable;
        private UltraLabel lbl_MailHACCP_Enable;
        private UltraDateTimeEditor wt_MAILHACCP_ora;
        private Button btn_MailHACCP_FolderDesti;
        private wt_SimpleAttribute wt_MailHACCP_FolderDesti;
        private UltraLabel lbl_MailHACCP_FolderDesti;
        private UltraNumericEditor wt_MAILHACCP_Retry;
        private wt_CheckAttribute wt_MailOAuth;
        private UltraLabel lbl_Mail_OAUTH;
        private UltraComboEditor wt_MailOAuthService;
        private wt_SimpleAttribute wt_MailOAuth_Timeout;
        private UltraLabel lbl_Mail_OAUTH_Timeout;
        /// <summary>
        /// Container for designer components; Dispose releases everything in it.
        /// </summary>
        private IContainer components;
        private AlnoTia.Dlg.dlgUpdateApplications dlg;

        /// <summary>
        /// Starts as WorkType.none.
        /// </summary>
        private WorkType _currentWT = WorkType.none;

        /// <summary>
        /// Starts as ErrorCode.none.
        /// </summary>
        Mail.clsGMailOAuth.ErrorCode _gmailError = Mail.clsGMailOAuth.ErrorCode.none;
        /// <summary>
        /// These three tables are null until assigned.
        /// </summary>
        private DataTable _dtMailAlive_Hors;
        private DataTable _dtMailAlive_WD;
        private DataTable _dtMailAlive_Destinations;

        /// <summary>
        /// Null while nobody has subscribed, so raising it needs a null check first.
        /// </summary>
        public event AggiornamentoTPCEvent AggiornaTPC;

        /// <summary>
        /// Read once when the instance is built, e.g. ":" under en-US; a later change of
        /// CurrentCulture does not update this field.
        /// </summary>
        private string _timeSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

        public pnlSetup()
        {
            // Must run first: it creates the controls that SettaPanel and the last line of this
            // constructor use.
            InitializeComponent();
            SettaPanel();
            // Starts from a new, empty dtAzienda, so the field is never null after construction.
            _dtAzienda = new dtAzienda();
            Tipo = "SETUP";
            // Cleared last among the panel settings, so the panel starts unmodified whatever the
            // earlier calls changed.
            Modificato = false;
            // The checked state of this control maps to the string "S"; this is set only after
            // InitializeComponent has created the control.
            wt_SegnaleAcustico.TRUEValue = "S";
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true on an explicit Dispose call and false from a
        /// finalizer, where managed objects must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer added no components, hence the null check.
            if (disposing &&(components != null))
            {
                components.Dispose();
            }
            // Always reached, so the base panel releases its own resources in both the disposing
            // and the finalizer path.
            base.Dispose(disposing);
        }
    }
}
