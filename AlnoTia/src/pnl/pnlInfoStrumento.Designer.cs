namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : wt_panel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private const int ALPHA_LEVEL = 192;
        private bool _bModificaCritica;
        private bool _bModificaConfigTWMIO;
        private DBLibrary.Connessione.DBConnection _conn;
        private DBLibrary.Dati.dtDispositivo _dtDispositivo;
        private bool _bNew;
        private bool _bIS_IO;
        private bool _bIS_SETUP;
        private bool _bIS_HACCP;
        private System.Collections.Hashtable _colWidth;
        private System.Collections.Hashtable _colMap;
        private System.Collections.Hashtable _colWidthConfig;
        private System.Collections.Hashtable _colWidthVariabili;
        private System.Collections.Hashtable _colWidthHACCP;
        private System.Collections.Hashtable _colWidthCustomDescription;
        private System.Collections.Hashtable _colWidthExtraMail;
        private bool _bIS_SDCard;
        private bool _bIS_OnlySDCard;
        private System.Nullable<bool> _bIs_ModBus;
        private System.Data.DataTable _dtModuli;
        private System.Nullable<bool> _bIs_TCPIP;
        private System.Data.DataSet _dsExtraMail;
        private System.Guid ID_MODULO_TWMT = new System.Guid("AB79A101-9A40-49F9-9B52-99ECC55CC5C7");
        private System.Guid ID_MODULO_SLIM100TL = new System.Guid("e45bc39b-9e48-49c6-88c4-80ed6edaa33d");
        private string _sConn = string.Empty;
        private System.Guid _ID = System.Guid.Empty;
        private long _IDSQLite = -1L;

        #region Component Designer generated code

        private System.Windows.Forms.Panel pnlTabs;
        private AlnoTia.ctrl.wt_CheckAttribute wt_Abilitato;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Modulo;
        private Infragistics.Win.Misc.UltraLabel lblIndirizzo;
        private Infragistics.Win.Misc.UltraLabel lblPorta;
        private Infragistics.Win.Misc.UltraLabel lblModulo;
        private Infragistics.Win.Misc.UltraLabel lblNodo;
        private Infragistics.Win.Misc.UltraLabel lblDescri;
        private Infragistics.Win.Misc.UltraLabel lblAbilitato;
        private Infragistics.Win.Misc.UltraLabel lblNote;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_StrumentoExplorer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_StrumentoContainer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Note;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Descri;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Porta;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Nodo;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Indirizzo;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_NoLinkContainer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_AllarmiContainer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_DelayNoLink;
        private Infragistics.Win.Misc.UltraLabel lbl_DelayNoLink;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdAlarmDelay;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdConfigStrum;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ConfigContainer;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdSetupStrum;
        private AlnoTia.ctrl.wt_Spin grdSpinEditor;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_SetupContainer;
        private Infragistics.Win.Misc.UltraLabel wt_lbl4mA;
        private Infragistics.Win.Misc.UltraLabel wt_lbl20mA;
        private System.Windows.Forms.Panel pnlCorrente;
        private System.Windows.Forms.Panel pnlConfig;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_SDCardContainer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SDNote;
        private AlnoTia.ctrl.wt_CheckAttribute wt_SDIsSDCard;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SDNrSerie;
        private AlnoTia.ctrl.wt_ComboAttribute wt_SDModulo;
        private Infragistics.Win.Misc.UltraLabel lblSDNote;
        private Infragistics.Win.Misc.UltraLabel lblSDNrSerie;
        private Infragistics.Win.Misc.UltraLabel lblSDModulo;
        private Infragistics.Win.Misc.UltraLabel lblSDIsSDCard;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SDDEscri;
        private Infragistics.Win.Misc.UltraLabel lblSDDEscri;
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private System.Windows.Forms.PictureBox pictSend;
        private System.ComponentModel.BackgroundWorker wt_lavoratore;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_PubblicaContainer;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdPubblicaDati;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_MOD;
        private Infragistics.Win.Misc.UltraLabel lblMOD;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor wt_20mA;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor wt_4mA;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_HACCPContainer;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdHACCPMeasures;
        private AlnoTia.ctrl.wt_CheckAttribute wt_HACCPEnabled;
        private Infragistics.Win.Misc.UltraLabel lblHACCPEnabled;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_SDCardCustomDescription;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdSDConfigurationVariables;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        private Infragistics.Win.Misc.UltraLabel lblElimina;
        private Infragistics.Win.Misc.UltraLabel lblUndo;
        private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblModify;
        private AlnoTia.ctrl.wt_CheckAttribute wt_ModBusProtocol;
        private Infragistics.Win.Misc.UltraLabel lblModBusProtocol;
        private AlnoTia.ctrl.wt_CheckAttribute wt_ModBusTCPIP;
        private Infragistics.Win.Misc.UltraLabel lblModBusTCPIP;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ExtraMailContainer;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdExtraMailSetup;
        private AlnoTia.ctrl.wt_CheckAttribute wt_ExtraMailEnable;
        private Infragistics.Win.Misc.UltraLabel lbl_ExtraMailEnable;
        private System.Windows.Forms.ImageList scrollbar;
        private Infragistics.Win.ValueList editorsValueList;

        #endregion

        public pnlInfoStrumento()
        {
            InitializeComponent();

            _dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
            this.SettaPanel();
            wt_Abilitato.TRUEValue = "S";
            wt_SDIsSDCard.TRUEValue = "S";
            wt_HACCPEnabled.TRUEValue = "S";
            wt_ModBusProtocol.TRUEValue = "S";
            wt_ModBusTCPIP.TRUEValue = "S";
            Tipo = "STRUMENTO";
            this.Modificato = false;
            this.ModificataMail = false;
        }

        private bool _bTPC;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
