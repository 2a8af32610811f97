/*
 * Declares the main MDI form's state and builds it. The constants name panels, tree node keys and
 * image indices, and the fields hold polling, monitoring, alarm, mail and threading state
 * alongside the designer controls. The constructor loads or recreates the XML configuration and
 * backup settings, sets up language resources and the timer interval, and fills the work area with
 * a login panel. Credentials passed to the constructor are kept until the form is first shown,
 * when MDIMainForm_Shown hands them to that login panel and clears them. Dispose releases the
 * designer component container before the base form cleanup runs.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinProgressBar;
using PeltaDex;
using DBLibrary.Connessione;
using AlnoTia.Utilities;
using System.IO;
using AlnoTia.pnl;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.ComponentModel;
using BLLibrary;
using System.Security.Principal;
using DBLibrary.Dati;
using AlnoTia.Mail;
using AlnoTia.XML;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Management;
using AlnoTia.SmartKey;
using AlnoTia.Export;


namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        #region VARIABLES

        /// <summary>
        /// DB_ANNO, DB_MESE and DB_NR hold 2021, 1 and 2 as integers; the DBSDONLY_ triple
        /// currently holds the same numbers but is a separate set of constants, so each group can
        /// change on its own.
        /// </summary>
        const int DB_ANNO = 2021;
        const int DB_MESE = 1;
        const int DB_NR = 2;

        const int DBSDONLY_ANNO = 2021;
        const int DBSDONLY_MESE = 1;
        const int DBSDONLY_NR = 2;

        /// <summary>
        /// These version parts are strings rather than integers, so "06" and "01" keep their
        /// leading zeros when used as text.
        /// </summary>
        const string WS_CORRENTE_MAJOR = "2019";
        const string WS_CORRENTE_MINOR = "06";
        const string WS_CORRENTE_BUILD = "01";

        #region "Costanti Pannelli"

        /// <summary>
        /// Each panel constant is used as a control Name; the constructor gives _PNLLOGIN to the
        /// login panel and MDIMainForm_Shown finds it again with Controls.IndexOfKey, so a name and
        /// its lookup must use the same constant.
        /// </summary>
        const string _PNLLOGIN = "WT_pnlLogin";
        const string _PNLUSER = "WT_pnlUser";
        const string _PNLNODO = "WT_pnlNodo";
        const string _PNLSTRUM = "WT_pnlStrumento";
        const string _PNLMON = "WT_pnlMonitoraggio";
        const string _PNLSTOR = "WT_pnlStorico";
        const string _PNLALARMS = "WT_pnlStoricoAllarmi";
        const string _PNLCICL = "WT_pnlGestioneCicli";
        const string _PNLSETUP = "WT_pnlSetup";
        const string _PNLNOLINK = "WT_pnlNoLink";
        const string _PNLERRORMODE = "WT_pnlErrorMode";
        const string _PNLERRORRANGEMODE = "WT_pnlErrorRangeMode";
        const string _PNLTPC = "WT_pnlTPC";

        const string _PNLSDCARD_IMP = "WT_pnlSDCARD_IMP";
        const string _PNLSDCARD_DATI = "WT_pnlSDCARD_DATI";
        const string _PNLSDCARD_TPC = "WT_pnlSDCARD_TPC";

        const string _PNLDISABLED = "WT_pnlDis";
        const string _PNLHACCP = "WT_HACCP";
        const string _PNLSINOTTICO = "WT_pnlSINOTTICO";
        #endregion

        #region  "Costanti Albero"
        const string _TREEUSERS = "usrs";
        const string _TREESTRUMS = "strums";

        const string _ROOT = "ROOT";
        const string _SDCARD = "SDCARD";

        const string _NODO = "NODO";

        const string _PORTA = "PORTA";
        const string _MODBUS = "MODBUS";
        const string _TNET = "TNET";

        const string _STRUMENTO = "STRUMENTO";
        const string _SDCARD_STR = "SDCARD_STR";

        #endregion

        #region "Icona"
        /// <summary>
        /// ICONA_NONE is -1, outside the 0 to 13 range that the other icon values cover with no
        /// gaps.
        /// </summary>
        const int ICONA_NONE = -1;
        const int ICONA_CONNECT = 0;
        const int ICONA_DISCONNECT = 1;
        const int ICONA_WARNING = 2;
        const int ICONA_MIN = 3;
        const int ICONA_MAX = 4;
        const int ICONA_DISABLE = 5;
        const int ICONA_PC = 6;
        const int ICONA_COM = 7;
        const int ICONA_RETE = 8;
        const int ICONA_SDCARD = 9;
        const int ICONA_SDCARD_CONN = 10;
        const int ICONA_ERRORMODE = 11;
        const int ICONA_ERRORRANGEMODE = 12;
        const int ICONA_MODBUS = 13;
        #endregion

        //Dimensione minima dell'albero alla VER_1800
        const int PC_VER = 1800;

        System.Media.SoundPlayer _SoundPlayer;
        Mail.clsMail _mail = new Mail.clsMail();
        Mail.clsMail _mailAlive = new Mail.clsMail();

        private string _nomeAzienda = string.Empty;

        private System.Threading.Thread _thRefreshAlbero = null;

        /// <summary>
        /// _statoAlbero below starts as Sconosciuto, the first member, until other code sets
        /// another state.
        /// </summary>
        private enum StatoAlbero { Sconosciuto, Polling, Manager, Connesso, Disconnesso };
        private bool _sincronizzaAlbero = true;

        AlnoTia.Dlg.dlgMessage _dlgMessage = null;

        private StatoAlbero _statoAlbero = StatoAlbero.Sconosciuto;

        //29-01-2010
        System.Guid _IdStrMon = System.Guid.Empty;
        private bool _EnableAudioAlarm = true;

        //POLLING
        DataView _dvPolling = null;
        /// <summary>
        /// Both connection fields start null and are not opened by the constructor.
        /// </summary>
        DBLibrary.Connessione.DBConnection _conn = null;
        DBConnection _connBLL = null;

        Database.TIPO_LETTURA _lettPolling;
        Database _db;
        string _sConn = string.Empty;

        //MONITORAGGIO
        DataView _dvMon = null;
        Strumenti.TIPO_LETTURA _lettMon;

        //Strumenti collezionati in allarmi di NODO e di PORTA
        //ALL'INTERNO SONO PRESENTI SOLO GLI STRUMENTI CON ALLARMI SCATTATI
        Hashtable _strumenti = new Hashtable();
        Hashtable _strumentiRemoti = new Hashtable();
        Hashtable _strumentiSD = new Hashtable();
        Hashtable _nodiRemotiAllarme = new Hashtable();

        //Allarmi totali strumenti
        int _allarmiTotali = 0;

        /// <summary>
        /// VARIABILE CHIAVE 1
        /// POSIZIONE NELL'ALBERO E' RELATIVA
        /// </summary>
        string _currStrument = String.Empty;

        /// <summary>
        /// MESSAGGI COMUNI AD UTENTI
        /// </summary>
        ArrayList _msgToUser = new ArrayList();

        /// <summary>
        /// allarmi collezionato in allarmi di NODO e PORTA
        /// </summary>
        Hashtable _allarmiNodo = new Hashtable();
        Hashtable _allarmiPorta = new Hashtable();
        Hashtable _allarmiTipoPorta = new Hashtable();

        /// <summary>
        /// Utente corrente
        /// </summary>
        public static clsActualUser _user = null;

        /// <summary>
        /// Utenti in generale
        /// </summary>
        public static clsUsers _allUsers = null;

        /// <summary>
        /// Oggetto Strumenti per forzare acquisizione
        /// </summary>
        static Strumenti _str;

        /// <summary>
        /// TRUE se sono su pannello monitoraggio
        /// </summary>
        static bool _bReadOnMonitoraggio = false;

        /// <summary>
        /// True se e' la prima lettura su strumento ACTUAL
        /// </summary>
        private bool _firstTimeRead;

        /// <summary>
        /// _user, _allUsers, _configurazione and resourceMan are public static, so one value is
        /// shared by every MDIMainForm instance and readable from other classes without a form
        /// reference.
        /// </summary>
        public static dtConfigurazione _configurazione = null;

        /// <summary>
        /// Vero se sono in monitoraggio e ho una comunicazione con uno strumento remoto
        /// </summary>
        public bool _bLoadedNodo = false;
        bool _currStrumMon = false;
        bool _bOnlyDatalogger = false;

        /// <summary>
        /// Handle del evento load acquisizioni
        /// </summary>
        System.Threading.AutoResetEvent _event_LoadedStrum;


        /// <summary>
        /// Reassigned in each constructor call, so building a second form replaces the resource
        /// manager that the first one shared.
        /// </summary>
        public static clsResourceLanguageManagement resourceMan;

        bool _msgLock = false;

        Thread _BackupThread = null;
        SendToKey _Key = null;

        AlnoTia.pnl.pnlTPC _pnlTPC = null;
        AlnoTia.pnl.pnlSDCard_TPC _pnlSDTPC = null;
        AlnoTia.pnl.pnlStrumento _pnlMon = null;

        bool _bBackgroundLoaded = false;
        bool _bAutoMon = false;

        #region "Switching Monitoraggio"
        private Boolean _bSinottico_abilitato = true;
        private AlnoTia.pnl.pnlSinottico _pnlSinottico = null;
        /// <summary>
        /// The active and default panel and the display mode are stored as Int16 values cast from
        /// their enums; the three _iCTRLNr_ fields start at -1, which no valid control index can
        /// equal.
        /// </summary>
        private Int16 _iSinottico_PannelloAttivo = (Int16)PANNELLO_SINOTTICO.STRUMENTO;
        private Int32 _iCTRLNr_TPC = -1;
        private Int32 _iCTRLNr_TPCSD = -1;
        private Int32 _iCTRLNr_Sinottico = -1;

        #endregion
        private System.Windows.Forms.Panel pnlTitolo;
        private C1.Win.C1Command.C1CommandHolder wt_CommandHolder;
        private System.Windows.Forms.ImageList wt_StrumImageList;
        private System.Windows.Forms.ImageList wt_MenuImageList;
        private System.Windows.Forms.ImageList wt_UserImageList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlTree;
        private System.Windows.Forms.Panel pnlWork;
        private System.Windows.Forms.Splitter wt_splitt;
        private System.Windows.Forms.Timer timerMsg;
        private Int16 _iSinottico_Modalita = (Int16)MODALITA_VISUALIZZAZIONE_SINOTTICO.CONNESSI;

        private Int16 _iSinottico_PannelloDefault = (Int16)PANNELLO_SINOTTICO.STRUMENTO;
        #endregion
        private System.Windows.Forms.Timer timerKey;
        private System.Windows.Forms.Timer timerMonitoraggio;
        private System.Windows.Forms.Panel pnlLogo;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_mnuExplorer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ReteContainer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_UtentiContainer;
        private System.Windows.Forms.ImageList imgLstMenu;
        private Infragistics.Win.UltraWinTree.UltraTree AlberoStrumenti;
        private Infragistics.Win.UltraWinTree.UltraTree AlberoUtenti;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pnlMonitoraggio;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictLogo;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar wt_StatusMonitoraggio;
        private System.Windows.Forms.ImageList imgLstStato;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictStato;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox picAllarmeSonoro;
        private System.Windows.Forms.ImageList imgLstAlarm;
        private string _sTMPUser = string.Empty;
        private string _sTMPPsw = string.Empty;
        private System.Windows.Forms.Panel pnlAvanzamento;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private System.Windows.Forms.PictureBox pictSend;
        private Infragistics.Win.Misc.UltraLabel lblAvanzamento;
        private ArrayList _waitTreeMonQueue = new ArrayList();
        private ArrayList _waitTreePollingQueue = new ArrayList();
        private ArrayList _waitTreeManagerQueue = new ArrayList();
        /// <summary>
        /// A one-element array rather than a plain bool, so any code holding the array reference
        /// sees later writes to element 0; the constructor sets it to true and clears
        /// _AlberoOccupatoDa.
        /// </summary>
        private bool[] _AlberoLibero = new bool[1];
        private string _AlberoOccupatoDa = string.Empty;
        /// <summary>
        /// DateTime.MinValue is the starting value, earlier than any real refresh time.
        /// </summary>
        private DateTime _dtLastRefresh = DateTime.MinValue;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker wt_bckLoader;
        private System.Windows.Forms.Timer timerPolling;
        private System.Windows.Forms.PictureBox pictureBox2;
        private DateTime _dtMailPolling = DateTime.MinValue;
        private string _MailPollingSUBJECT = string.Empty;
        private string _MailPollingMSG = string.Empty;

        private int _countWarningKey = 0;
        /// <summary>
        /// The three AutoResetEvent fields start null and are not created in the constructor.
        /// </summary>
        private System.Threading.AutoResetEvent _autoEvent_POLLING = null;
        private System.Threading.AutoResetEvent _autoEvent_MON = null;
        private System.Threading.AutoResetEvent _autoEvent_MANAGER = null;

        private System.Collections.ArrayList _MailPollingMailingList;
        private System.Collections.ArrayList _MailPollingHours;
        private System.Collections.ArrayList _MailPollingWeekDays;

        /// <summary>
        /// sUser and sPsw are stored only when sUser is not empty and are used later in
        /// MDIMainForm_Shown; bAuto is kept in _bAutoMon.
        /// </summary>
        public MDIMainForm(string sUser, string sPsw, bool bAuto)
        {

            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            // Setting these right after InitializeComponent makes the tree start as free with no
            // owner recorded.
            _AlberoLibero[0] = true;
            _AlberoOccupatoDa = string.Empty;
            configFile = new XMLConfig();
            // Environment.CurrentDirectory is the process working directory, which can differ from
            // Application.StartupPath, the folder used for the logo file below.
            string sFilePath = Environment.CurrentDirectory;
            // If Open returns false, Default is called for the same folder and Open is run a
            // second time before the constructor continues.
            if (!configFile.Open(sFilePath))
            {
                //Problemi con valore default
                configFile.Default(sFilePath);
                configFile.Open(sFilePath);
            }

            backupFile = new XMLBackup();
            // Backup settings follow the same pattern: open, and on failure write defaults and
            // open again.
            if (!backupFile.Open(sFilePath))
            {
                //Problemi con valore default
                backupFile.Default(sFilePath);
                backupFile.Open(sFilePath);
            }

            // 23-09-2010
            // Configurazione
            string sCulture = configFile.DaiLingua();
            // The configured culture is passed both to the resource manager's constructor, with
            // the base name and this assembly, and to setCulture.
            resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", sCulture, typeof(MDIMainForm).Assembly);
            resourceMan.setCulture(sCulture);

            // The interval is read from the configuration file's DaiTimer value.
            _IntervalSecond = configFile.DaiTimer();

            //16-04-2010
            wt_splitt.Visible = false;
            // The splitter and title panel are hidden, so the login panel added below is what
            // fills the work area.
            pnlTitolo.Visible = false;

            pnl.pnlLogin mPanel = new AlnoTia.pnl.pnlLogin();
            // The Name is set to _PNLLOGIN so MDIMainForm_Shown can find this panel by key.
            mPanel.Name = _PNLLOGIN;

            mPanel.Dock = DockStyle.Fill;
            // The OK and Annulla handlers are attached before the panel is added to pnlWork.
            mPanel.OK += new AlnoTia.pnl.pnlLogin.OKEvent(pnlLogin_OKEvent);
            mPanel.Annulla += new AlnoTia.pnl.pnlLogin.CancelEvent(pnlLogin_CancelEvent);
            pnlWork.Controls.Add(mPanel);

            //14-09-2010
            _Key = new SmartKey.SendToKey();

            // The logo is replaced only if LG.TNET exists in the startup folder; Image.FromFile
            // keeps that file locked for as long as the image is alive.
            if (File.Exists(Application.StartupPath + "\\LG.TNET"))
            {
                pictLogo.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\LG.TNET");
            }

            _bAutoMon = bAuto;
            // With an empty sUser, sPsw is ignored and no automatic login happens when the form is
            // shown.
            if (sUser != string.Empty)
            {
                _sTMPUser = sUser;
                _sTMPPsw = sPsw;
            }


            
        }

        private void MDIMainForm_Shown(object sender, EventArgs e)
        {
            // This runs from the Shown event, after the login panel built in the constructor is
            // already part of pnlWork.
            if (_sTMPUser != string.Empty)
            {
                // The login panel is found by its Name key, cast with as, and then Accedi is
                // called with the stored user and password.
                int iPnl = pnlWork.Controls.IndexOfKey(_PNLLOGIN);
                pnl.pnlLogin pnlLogin = pnlWork.Controls[iPnl] as AlnoTia.pnl.pnlLogin;
                pnlLogin.Accedi(_sTMPUser, _sTMPPsw);
            }
            // Both credential fields are cleared after the first Shown whether or not they were
            // used, so they are not kept in the form's fields.
            _sTMPUser = string.Empty;
            _sTMPPsw = string.Empty;
            
        }

        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only for an explicit Dispose call, so the component container is
            // released only then, while base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            base.Dispose(disposing);
        }
    }
}
