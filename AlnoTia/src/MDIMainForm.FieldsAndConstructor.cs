/*
 * Main window of the desktop console: the constructor loads or recreates the config and backup
 * files from the working directory, sets up the language resources, and shows a login panel while
 * the title and splitter stay hidden. Credentials passed to the constructor are kept in temporary
 * fields until the Shown event, which passes them to the login panel and then clears them. The
 * fields hold state shared across the form: instrument and alarm tables, the static current user
 * and configuration, a one-flag tree lock with one wait queue per kind of work, and the HACCP mail
 * timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

// export
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;

// Gmail API / SMTP / OAuth
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Util.Store;

namespace AlnoTia {
    public partial class MDIMainForm : System.Windows.Forms.Form {
    
    #region Costanti
		private const int DB_ANNO = 2025;
		private const int DB_MESE = 9;
		private const int DB_NR = 1;
		private const int DBSDONLY_ANNO = 2023;
		private const int DBSDONLY_MESE = 9;
		private const int DBSDONLY_NR = 1;
		private const string WS_CORRENTE_MAJOR = "2019";
		private const string WS_CORRENTE_MINOR = "06";
		private const string WS_CORRENTE_BUILD = "01";

		/// <summary>
		/// These strings are used as Control.Name values, so a panel can be found again by key in
		/// pnlWork.Controls. The login panel is looked up with IndexOfKey(_PNLLOGIN) in
		/// MDIMainForm_Shown, so this value and the Name set in the constructor must stay equal.
		/// </summary>
		private const string _PNLLOGIN = "WT_pnlLogin";
		private const string _PNLUSER = "WT_pnlUser";
		private const string _PNLNODO = "WT_pnlNodo";
		private const string _PNLSTRUM = "WT_pnlStrumento";
		private const string _PNLMON = "WT_pnlMonitoraggio";
		private const string _PNLSTOR = "WT_pnlStorico";
		private const string _PNLALARMS = "WT_pnlStoricoAllarmi";
		private const string _PNLCICL = "WT_pnlGestioneCicli";
		private const string _PNLSETUP = "WT_pnlSetup";
		private const string _PNLNOLINK = "WT_pnlNoLink";
		private const string _PNLERRORMODE = "WT_pnlErrorMode";
		private const string _PNLERRORRANGEMODE = "WT_pnlErrorRangeMode";
		private const string _PNLTPC = "WT_pnlTPC";
		private const string _PNLSDCARD_IMP = "WT_pnlSDCARD_IMP";
		private const string _PNLSDCARD_DATI = "WT_pnlSDCARD_DATI";
		private const string _PNLSDCARD_TPC = "WT_pnlSDCARD_TPC";
		private const string _PNLDISABLED = "WT_pnlDis";
		private const string _PNLHACCP = "WT_HACCP";
		private const string _PNLSINOTTICO = "WT_pnlSINOTTICO";

		private const string _TREEUSERS = "usrs";
		private const string _TREESTRUMS = "strums";

		private const string _ROOT = "ROOT";
		private const string _SDCARD = "SDCARD";
		private const string _NODO = "NODO";
		private const string _PORTA = "PORTA";
		private const string _MODBUS = "MODBUS";
		private const string _MODBUSTCP = "MODBUSTCP";
		private const string _TNET = "TNET";
		private const string _STRUMENTO = "STRUMENTO";
		private const string _SDCARD_STR = "SDCARD_STR";

		/// <summary>
		/// Consecutive values from 0 to 14, with -1 as a marker that lies outside that range.
		/// </summary>
		private const int ICONA_NONE = -1;
		private const int ICONA_CONNECT = 0;
		private const int ICONA_DISCONNECT = 1;
		private const int ICONA_WARNING = 2;
		private const int ICONA_MIN = 3;
		private const int ICONA_MAX = 4;
		private const int ICONA_DISABLE = 5;
		private const int ICONA_PC = 6;
		private const int ICONA_COM = 7;
		private const int ICONA_RETE = 8;
		private const int ICONA_SDCARD = 9;
		private const int ICONA_SDCARD_CONN = 10;
		private const int ICONA_ERRORMODE = 11;
		private const int ICONA_ERRORRANGEMODE = 12;
		private const int ICONA_MODBUS = 13;
		private const int ICONA_MODBUS_TCPIP = 14;
		private const int PC_VER = 1800; // probabilmente obsoleto
    #endregion

    #region Variabili - Form
		private System.Media.SoundPlayer _SoundPlayer;
		private AlnoTia.Dlg.dlgMessage _dlgMessage = null;
		private MDIMainForm.StatoAlbero _statoAlbero;
		private System.Data.DataView _dvPolling = null;
		private BLLibrary.Database.TIPO_LETTURA _lettPolling;
		private System.Data.DataView _dvMon = null;
		private BLLibrary.Strumenti.TIPO_LETTURA _lettMon;
		private bool _bOnlyDatalogger = false;
		public bool _bLoadedNodo = false;
		private System.Threading.AutoResetEvent _event_LoadedStrum = null;
		private System.Guid _IdStrMon = System.Guid.Empty;
		private bool _EnableAudioAlarm = true;
		/// <summary>
		/// Static, so every MDIMainForm shares one instance, and each constructor call replaces it
		/// with one built for the language in the config file.
		/// </summary>
		public static PeltaDex.clsResourceLanguageManagement resourceMan = null;
		private AlnoTia.pnl.pnlTPC _pnlTPC;
		private AlnoTia.pnl.pnlSDCard_TPC _pnlSDTPC;
		private AlnoTia.pnl.pnlStrumento _pnlMon;
		private string _sConn = string.Empty;
		private DBLibrary.Connessione.DBConnection _conn;
		private DBLibrary.Connessione.DBConnection _connBLL;
		private BLLibrary.Database _db;
		/// <summary>
		/// Non-generic Hashtables: keys and values are plain objects, so each read needs a cast and
		/// a missing key returns null instead of throwing.
		/// </summary>
		private System.Collections.Hashtable _strumenti = new System.Collections.Hashtable();
		private System.Collections.Hashtable _strumentiRemoti = new System.Collections.Hashtable();
		private System.Collections.Hashtable _strumentiSD = new System.Collections.Hashtable();
		private System.Collections.Hashtable _nodiRemotiAllarme = new System.Collections.Hashtable();
		private System.Collections.Hashtable _allarmiNodo = new System.Collections.Hashtable();
		private System.Collections.Hashtable _allarmiPorta = new System.Collections.Hashtable();
		private System.Collections.Hashtable _allarmiTipoPorta = new System.Collections.Hashtable();
		private int _allarmiTotali;
		private string _currStrument = string.Empty;
		/// <summary>
		/// Static, so these values are shared by the whole process rather than owned by one form.
		/// </summary>
		public static AlnoTia.Utilities.clsActualUser _user;
		public static AlnoTia.Utilities.clsUsers _allUsers;
        private static BLLibrary.Strumenti _str;
		private static bool _bReadOnMonitoraggio = false;
		private bool _firstTimeRead;
		public static DBLibrary.Dati.dtConfigurazione _configurazione;
		private bool _currStrumMon = false;
		private bool _msgLock = false;	// per evitare >1 finestre di msg lanciate
		private System.Collections.ArrayList _msgToUser = new System.Collections.ArrayList();
		private System.Threading.Thread _BackupThread;
		private bool _BackupThreadAbort = false;
		private AlnoTia.SmartKey.SendToKey _Key = null;
		private bool _bAutoMon = false;
		private AlnoTia.pnl.pnlSinottico _pnlSinottico = null;
		private bool _bSinottico_abilitato = true;
		private short _iSinottico_PannelloAttivo = 1;
		private int _iCTRLNr_TPC = -1;
		private int _iCTRLNr_TPCSD = -1;
		private int _iCTRLNr_Sinottico = -1;
		private short _iSinottico_Modalita = 1;
		private short _iSinottico_PannelloDefault = 1;
		private string _sTMPUser = string.Empty;
		private string _sTMPPsw = string.Empty;
		private bool _sincronizzaAlbero = true;

		// Struttura di lock per gli alberi.
		// _AlberoLibero: albero libero (T) oppure occupato (F)
		// _AlberoOccupatoDa: l'albero è occupato (se true) per quale processo (Monitoraggio, Polling, Manager)
		private System.Collections.ArrayList _waitTreeMonQueue = new System.Collections.ArrayList();
		/// <summary>
		/// One wait list for each kind of work that may need the tree, matching the Monitoraggio,
		/// Polling and Manager owners named above.
		/// </summary>
		private System.Collections.ArrayList _waitTreePollingQueue = new System.Collections.ArrayList();
		private System.Collections.ArrayList _waitTreeManagerQueue = new System.Collections.ArrayList();
		/// <summary>
		/// A one-element array instead of a bool field, so the flag is a reference object that can
		/// be shared or passed to lock. The constructor sets element 0 to true before anything else
		/// runs.
		/// </summary>
		private bool[] _AlberoLibero = new bool[1];
		private string _AlberoOccupatoDa = string.Empty;

		/// <summary>
		/// Starts at DateTime.MinValue, which is earlier than any real time, so a comparison with
		/// the current time treats it as long past.
		/// </summary>
		private System.DateTime _dtLastRefresh = System.DateTime.MinValue;
		private System.Threading.AutoResetEvent _autoEvent_POLLING = null;
		private System.Threading.AutoResetEvent _autoEvent_MON = null;
		private System.Threading.AutoResetEvent _autoEvent_MANAGER = null;
		private string _nomeAzienda = String.Empty;
		//
		// Configurazione Email e ALIVE messages
		//
		private AlnoTia.Mail.clsMail _mail = new AlnoTia.Mail.clsMail();

		/// <summary>
		/// Same MinValue start as _dtLastRefresh, so the first comparison with the current time
		/// always sees it as past.
		/// </summary>
		private System.DateTime _dtMailPolling = System.DateTime.MinValue;
		private System.Collections.ArrayList _MailPollingMailingList;
		private System.Collections.ArrayList _MailPollingHours;
		private System.Collections.ArrayList _MailPollingWeekDays;
		private string _MailPollingSUBJECT = string.Empty;
		private string _MailPollingMSG = string.Empty;

		private AlnoTia.Mail.clsMail _mailAlive = new AlnoTia.Mail.clsMail();

		private int _countWarningKey;	// ALNOTIA SW-0004

		#region Controllo gestione operazioni automatiche
		//
		// List HACCP_MAIL_Info is an object containing HACCP MAIL info for alarm notification and alarm-ok notification.
		// The list is updated by a function automatically.
		private class HACCP_MAIL_Info {
			public int idNodo;
			public int modBusId;
			public string mailDest;
			public string subjectAlarm;
			public string htmlMsgAlarm;
			public string subjectOk;
			public string htmlMsgOk;
			public bool enabled;
			public string LastState;
			public bool bAck;
			public long ViewStrumenti;
			public long ViewGrafico;
			public long AckStrumenti;
			public long AckGrafico;
		}

		private System.Collections.Generic.List<HACCP_MAIL_Desti> _haccpMail = new System.Collections.Generic.List<HACCP_MAIL_Desti>();
		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread, so
		/// any handler that touches form controls must marshal back with Invoke.
		/// </summary>
		private System.Timers.Timer _haccp_mailer = null;
		private double _haccp_Interval = 60000;	// 60 seconds (no less, maybe)
		private bool _haccp_mailer_incourse = false;

		private enum TypeOfWork { none, polling, monitoring, manager, Load, CloseMonitoring }
		/// <summary>
		/// Starts as none, meaning no polling, monitoring or manager work is running.
		/// </summary>
		private TypeOfWork _currentTask = TypeOfWork.none;
		#endregion
    #endregion

    #region Controlli
		private System.Windows.Forms.Panel pnlTitolo;
		private System.Windows.Forms.ImageList wt_StrumImageList;
		private System.Windows.Forms.ImageList wt_MenuImageList;
		private System.Windows.Forms.ImageList wt_UserImageList;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel pnlTree;
		private System.Windows.Forms.Panel pnlWork;
		private System.Windows.Forms.Splitter wt_splitt;
		private System.Windows.Forms.Timer timerMsg;
		private System.Windows.Forms.Timer timerKey;
		private System.Windows.Forms.Timer timerMonitoraggio;
		private System.Windows.Forms.Panel pnlLogo;
		private System.Windows.Forms.ImageList imgLstMenu;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_mnuExplorer;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pnlMonitoraggio;
		private Infragistics.Win.UltraWinTree.UltraTree AlberoStrumenti;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ReteContainer;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_UtentiContainer;
		private Infragistics.Win.UltraWinTree.UltraTree AlberoUtenti;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pictLogo;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar wt_StatusMonitoraggio;
		private System.Windows.Forms.ImageList imgLstStato;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pictStato;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox picAllarmeSonoro;
		private System.Windows.Forms.ImageList imgLstAlarm;
		private System.Windows.Forms.Panel pnlAvanzamento;
		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
		private System.Windows.Forms.PictureBox pictSend;
		private Infragistics.Win.Misc.UltraLabel lblAvanzamento;
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker wt_bckLoader;
		private System.Windows.Forms.Timer timerPolling;
		private System.Windows.Forms.PictureBox pictureBox2;
    #endregion

    #region Metodi

		/// <summary>
		/// Builds the form in a fixed order: controls, tree lock, settings files, language
		/// resources, hidden chrome, then the login panel. Credentials are only stored here,
		/// because the login needs the form to be visible first.
		/// </summary>
		public MDIMainForm(
			string sUser,
			string sPsw,
			bool bAuto
		) {
			// Must run first, because it creates pnlWork, wt_splitt, pnlTitolo and pictLogo, which
			// the lines below use.
			InitializeComponent();
			_AlberoLibero[0] = true;
			_AlberoOccupatoDa = String.Empty;

            //
            // config.xml e backup.xml
            //
			configFile = new XML.XMLConfig();
			// Config and backup files are read from the process working directory, while the logo
			// below is read from Application.StartupPath. The two can differ when the program is
			// started from a shortcut or from another folder.
			string startPATH = Environment.CurrentDirectory;
			// If Open fails, Default is called for the same path and Open is tried once more, so
			// startup goes on instead of stopping at the first failure. The same pattern follows
			// for the backup file.
			if (!configFile.Open(startPATH)) {
				configFile.Default(startPATH);
				configFile.Open(startPATH);
			}
			backupFile = new XML.XMLBackup();
			if (!backupFile.Open(startPATH)) {
				backupFile.Default(startPATH);
				backupFile.Open(startPATH);
			}
			// Risorse
			string lingua = configFile.DaiLingua();	// ITA / ENG / DEU / FRA
			// Runs before any panel is built, so code that reads the static resourceMan while
			// building a panel finds it already set.
			resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", lingua, typeof(AlnoTia.MDIMainForm).Assembly);
			resourceMan.setCulture(lingua);
			//
			_IntervalSecond = configFile.DaiTimer();
			//
			wt_splitt.Visible = false;
			// The title and splitter stay hidden while only the login panel fills the work area.
			pnlTitolo.Visible = false;

			// The login panel fills pnlWork. Its OK and Annulla events drive what happens after a
			// login attempt.
			pnl.pnlLogin pnlLogin = new pnl.pnlLogin();
			pnlLogin.Name = _PNLLOGIN;
			pnlLogin.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlLogin.OK += new pnl.pnlLogin.OKEvent(pnlLogin_OKEvent);
			pnlLogin.Annulla += new pnl.pnlLogin.CancelEvent(pnlLogin_CancelEvent);
			pnlWork.Controls.Add(pnlLogin);

			_Key = new AlnoTia.SmartKey.SendToKey();

			// Image.FromFile keeps the file open for as long as the image exists, so LG.TNET stays
			// locked while the form shows it.
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\LG.TNET")) {
				this.pictLogo.Image = System.Drawing.Image.FromFile(System.Windows.Forms.Application.StartupPath + "\\LG.TNET");
			}

			_bAutoMon = bAuto;
			// An empty user means manual login. Otherwise the pair is kept until
			// MDIMainForm_Shown, because the login panel has to be visible before Accedi runs.
			if (sUser != string.Empty) {
				_sTMPUser = sUser;
				_sTMPPsw = sPsw;
			}
		}
		/// <summary>
		/// Shown fires only the first time the form is displayed. The login panel is found by its
		/// Name key and given the stored credentials, so an automatic start goes through the same
		/// path as a user pressing the button.
		/// </summary>
		private void MDIMainForm_Shown(object sender, EventArgs e) {
			if (_sTMPUser != string.Empty) {
				int idx = pnlWork.Controls.IndexOfKey(_PNLLOGIN);
				(pnlWork.Controls[idx] as AlnoTia.pnl.pnlLogin).Accedi(_sTMPUser, _sTMPPsw);
			}
			// Both fields are cleared whether or not a login was tried, so the password is not
			// kept in the form after startup.
			_sTMPUser = string.Empty;
			_sTMPPsw = string.Empty;
		}

	#endregion
	#region Dispose
		/// <summary>
		/// components holds the designer-created timers, image lists and background worker.
		/// base.Dispose then releases the child controls, including any panels added to pnlWork.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
    #endregion
    }
}
