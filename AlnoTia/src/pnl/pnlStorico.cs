/*
 * Holds the fields and lifetime code of the pnlStorico panel, a partial class derived from
 * wt_panel whose designer-created grids, chart, tab pages, date editors and export components are
 * kept as fields. The constructor builds the controls, then runs SettaPanel, then creates the
 * dtDispositivo object from _sConn. Dispose frees the components container only on explicit
 * disposal, then always defers to the base panel.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;

using Infragistics.Win;

namespace AlnoTia.pnl {
    /// <summary>
    /// Summary description for pnlStorico.
    /// </summary>
    public partial class pnlStorico : wt_panel {
        #region Constant(s)
        /// <summary>
        /// Single-letter string codes, one per quantity kind plus a MIN and a MAX value; being
        /// const, they are inlined wherever they are used.
        /// </summary>
        private const string GRANDEZZA_MIN = "B";
        private const string GRANDEZZA_MISURA = "M";
        private const string GRANDEZZA_INGRESSO = "I";
        private const string GRANDEZZA_USCITA = "O";
        private const string GRANDEZZA_ALLARME = "A";
        private const string GRANDEZZA_MAX = "Z";
        #endregion

        #region Global Private Variable(s)
        /// <summary>
        /// Field initializers run before the constructor body, so this is the value handed to
        /// dtDispositivo unless SettaPanel assigns it first.
        /// </summary>
        private string _sConn = string.Empty;
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Created with the instance, so it is never null here, but it starts with no tables.
        /// </summary>
        private DataSet _dsGrandezze = new DataSet();
        private DBLibrary.Dati.dtDispositivo _dtDispositivo;
        /// <summary>
        /// These three have no initializer, so each starts at zero.
        /// </summary>
        private int _iStep;
        private long _lPunti;
        private double _pixelXpunto;
        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.Panel pnlHeads;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private System.Windows.Forms.Panel pnlStep1;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoStrumenti;
        private System.Windows.Forms.Panel pnlStep2;
        private Infragistics.Win.Misc.UltraLabel lblInit;
        private Infragistics.Win.Misc.UltraLabel lblEnd;
        /// <summary>
        /// Every new panel starts with this flag false.
        /// </summary>
        private bool _bOnlyDatalogger = false;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl wt_Risultati;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage wt_SharedRisultati;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab2;
        private System.Windows.Forms.Panel pnlStep4;
        private System.Windows.Forms.Panel pnlStep3;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoGrandezze;
        private Infragistics.Win.UltraWinChart.UltraChart wt_Grafico;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoEventi;
        internal Infragistics.Win.UltraWinGrid.UltraDropDown wt_grdStati;
        private System.Windows.Forms.ContextMenu wt_contextFinalMenu;
        private System.Windows.Forms.MenuItem mn_Stampa;
        private System.Windows.Forms.MenuItem mn_PDF;
        private System.Windows.Forms.MenuItem mn_XL;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.SaveFileDialog saveFileExcel;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoDati;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter wt_ExcelExporter;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblExcel;
        private Infragistics.Win.Misc.UltraLabel lblStampa;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
        private Infragistics.Win.Misc.UltraLabel wt_btnNext;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_init;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_end;
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        /// <summary>
        /// Container released by Dispose; components added to it are disposed along with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.ValueList editorsValueList;
        #endregion

        #region Construction and Destruction
        public pnlStorico() {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Caricamento del pannello
            SettaPanel();

            // Runs after SettaPanel, so setup done there cannot use _dtDispositivo, which is still
            // null at that point.
            _dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Managed components are released only when disposing is true; on the finalizer path
            // they are skipped.
            if (disposing) {
                // Guards against a null container when the designer created no components.
                if (components != null) {
                    components.Dispose();
                }
            }
            // Called on both paths so the base panel can release its own resources.
            base.Dispose(disposing);
        }
        #endregion
    }
}
