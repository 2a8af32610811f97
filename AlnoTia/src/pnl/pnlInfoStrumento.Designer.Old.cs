/*
 * Declares the fields and lifecycle of the pnlInfoStrumento panel, a wt_panel subclass. The fields
 * hold module identifiers, editing and mode flags, column-width tables, event holders, and the
 * Infragistics and WinForms controls grouped by section. The constructor builds the controls
 * through InitializeComponent, creates the dtDispositivo data object and calls SettaPanel. It then
 * makes four check attributes treat "S" as checked, tags the panel as STRUMENTO and clears its
 * modified flag. Dispose releases the components container before handing off to the base class.
 */
using System;
using System.Data;
using System.Collections;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;

using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;

using System.Xml.XPath;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinChart;
using DBLibrary;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using AlnoTia.ctrl;
using Infragistics.Win.UltraWinToolTip;

namespace AlnoTia.pnl
{
    #region class pnlInfoStrumento
    public partial class pnlInfoStrumento : wt_panel
    {
        /// <summary>
        /// Two fixed module identifiers, stored as instance fields, so each panel instance builds
        /// its own copies when it is created.
        /// </summary>
        private Guid ID_MODULO_TWMT = new Guid("AB79A101-9A40-49F9-9B52-99ECC55CC5C7");
        private Guid ID_MODULO_SLIM100TL = new Guid("e45bc39b-9e48-49c6-88c4-80ed6edaa33d");

        #region Constants, Membri & Properties

        /// <summary>
        /// Connection string; it starts empty and is passed to dtDispositivo in the constructor
        /// while it still holds that initial value.
        /// </summary>
        private string _sConn = string.Empty;

        /// <summary>
        /// Declared const, so the value is fixed at compile time and inlined wherever it is used.
        /// </summary>
        private const int ALPHA_LEVEL = 192;

        private bool _bModificaCritica;
        private bool _bModificaConfigTWMIO;

        private DBConnection _conn;
        private dtDispositivo _dtDispositivo;

        private Guid _ID = Guid.Empty;
        private long _IDSQLite = -1;
        private bool _bNew;
        private bool _bIS_IO;
        private bool _bIS_SETUP;
        private bool _bIS_HACCP;

        /// <summary>
        /// Grid width and mapping tables; none has an initializer, so each is null until assigned
        /// and must be created before it is read or written.
        /// </summary>
        private Hashtable _colWidth;
        private Hashtable _colMap;
        private Hashtable _colWidthConfig;
        private Hashtable _colWidthVariabili;
        private Hashtable _colWidthHACCP;
        private Hashtable _colWidthCustomDescription;

        /// <summary>
        /// Nullable and starting at null, so an unset state stays distinct from an explicit false.
        /// </summary>
        private bool? _bIs_ModBus = null;

        private bool _bIS_SDCard;
        private bool _bIS_OnlySDCard;

        private DataTable _dtModuli;

        /// <summary>
        /// Handlers for the update and alarm events; they start null until assigned.
        /// </summary>
        private AggiornamentoTPCEvent _aggiornamentoTPC;
        private AggiornamentoStrTPCEvent _aggiornamentoStrTPC;
        private AggiornamentoAllarmi _aggiornamentoAllarmi;
        private bool _bTPC;

        #endregion

        #region Controlli

        private Panel pnlTabs;

        #region Strumento
        private wt_CheckAttribute wt_Abilitato;
        private wt_ComboAttribute wt_Modulo;
        private Infragistics.Win.Misc.UltraLabel lblIndirizzo;
        private Infragistics.Win.Misc.UltraLabel lblPorta;
        private Infragistics.Win.Misc.UltraLabel lblModulo;
        private Infragistics.Win.Misc.UltraLabel lblNodo;
        private Infragistics.Win.Misc.UltraLabel lblDescri;
        private Infragistics.Win.Misc.UltraLabel lblAbilitato;
        private Infragistics.Win.Misc.UltraLabel lblNote;
        private UltraExplorerBar wt_StrumentoExplorer;
        private UltraExplorerBarContainerControl wt_StrumentoContainer;
        private wt_SimpleAttribute wt_Note;
        private wt_SimpleAttribute wt_Descri;
        private wt_ComboAttribute wt_Porta;
        private wt_ComboAttribute wt_Nodo;
        private wt_ComboAttribute wt_Indirizzo;
        #endregion

        #region Allarmi
        private UltraExplorerBarContainerControl wt_NoLinkContainer;
        private UltraExplorerBarContainerControl wt_AllarmiContainer;
        private wt_SimpleAttribute wt_DelayNoLink;
        private Infragistics.Win.Misc.UltraLabel lbl_DelayNoLink;
        private UltraGrid grdAlarmDelay;
        #endregion

        #region Configurazione
        private UltraGrid grdConfigStrum;
        private UltraExplorerBarContainerControl wt_ConfigContainer;
        #endregion

        #region Setup
        private UltraGrid grdSetupStrum;
        private wt_Spin grdSpinEditor;
        private UltraExplorerBarContainerControl wt_SetupContainer;
        private Infragistics.Win.Misc.UltraLabel wt_lbl4mA;
        private Infragistics.Win.Misc.UltraLabel wt_lbl20mA;
        #endregion

        private Panel pnlCorrente;
        private Panel pnlConfig;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private UltraToolTipManager toolTipPanel;
        private ImageList icone;
        private UltraExplorerBarContainerControl wt_SDCardContainer;
        private wt_SimpleAttribute wt_SDNote;
        private wt_CheckAttribute wt_SDIsSDCard;
        private wt_SimpleAttribute wt_SDNrSerie;
        private wt_ComboAttribute wt_SDModulo;
        private Infragistics.Win.Misc.UltraLabel lblSDNote;
        private Infragistics.Win.Misc.UltraLabel lblSDNrSerie;
        private Infragistics.Win.Misc.UltraLabel lblSDModulo;
        private Infragistics.Win.Misc.UltraLabel lblSDIsSDCard;
        private wt_SimpleAttribute wt_SDDEscri;
        private Infragistics.Win.Misc.UltraLabel lblSDDEscri;
        private Panel pnlAvanzamentoComandi;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private PictureBox pictSend;
        private   System.ComponentModel.BackgroundWorker wt_lavoratore;
        private UltraExplorerBarContainerControl wt_PubblicaContainer;
        private UltraGrid grdPubblicaDati;
        private wt_SimpleAttribute wt_MOD;
        private Infragistics.Win.Misc.UltraLabel lblMOD;
        private UltraNumericEditor wt_20mA;
        private UltraNumericEditor wt_4mA;
        private UltraExplorerBarContainerControl wt_HACCPContainer;
        private UltraGrid grdHACCPMeasures;
        private wt_CheckAttribute wt_HACCPEnabled;
        private Infragistics.Win.Misc.UltraLabel lblHACCPEnabled;
        private UltraExplorerBarContainerControl wt_SDCardCustomDescription;
        private UltraGrid grdSDConfigurationVariables;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        private Infragistics.Win.Misc.UltraLabel lblElimina;
        private Infragistics.Win.Misc.UltraLabel lblUndo;
        private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblModify;
        private wt_CheckAttribute wt_ModBusProtocol;
        private Infragistics.Win.Misc.UltraLabel lblModBusProtocol;
        /// <summary>
        /// Designer container released in Dispose; it may be null, which Dispose checks before
        /// using it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Infragistics.Win.ValueList editorsValueList;
        #endregion

        public pnlInfoStrumento()
        {
            // Richiesto per il supporto di Progettazione Windows Form
            InitializeComponent();
            // This runs after InitializeComponent, so the control fields are already in place
            // before dtDispositivo and SettaPanel are set up.
            _dtDispositivo = new dtDispositivo(_sConn);
            SettaPanel();

            // Setto manualmente i valori Null/False visto che sono Bit.
            this.wt_Abilitato.TRUEValue = "S";
            this.wt_SDIsSDCard.TRUEValue = "S";
            this.wt_HACCPEnabled.TRUEValue = "S";
            this.wt_ModBusProtocol.TRUEValue = "S";

            // Tipo is set only after all controls are configured.
            Tipo = "STRUMENTO";
            // Modificato is cleared last so the panel begins unmodified once all the setup above
            // has run.
            Modificato = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose call (disposing true), not
            // from finalization, and only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base wt_panel cleanup runs in every case, whatever the value of disposing.
            base.Dispose(disposing);
        }
    }
    #endregion
}
