/*
 * Instrument history panel: it holds the designer-built grids, chart, date editors, tab pages,
 * context menu, Excel exporter and background worker, plus the data sets, counters and ids they
 * share. The constructor builds the controls, keeps chart tooltips inside the chart area, creates
 * the device data object and tries to set its language from the main form's culture. Both step
 * panels are docked to fill the same area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using System.Data.SqlClient;
using System.Drawing.Printing;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using DBLibrary;
using DBLibrary.Dati;
using DBLibrary.Strumenti;
using DBLibrary.Grandezze;
using DBLibrary.Varie.Controlli;
using DBLibrary.Global;

using PeltaDex;
using BLLibrary;
using wtMBLibrary;

using Infragistics.Win.UltraWinGrid.ExcelExport;


namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlStrumento_Storico.
	/// </summary>
	public partial class pnlStrumento_Storico : wt_panel
	{

		#region Member list

		#region Constant

		/// <summary>
		/// Codes are kept exactly as written, including case ("min" against "MAX"), so an ordinary
		/// string comparison against them tells those two apart only by case and length.
		/// </summary>
		private const string GRANDEZZA_MIN = "min";
		private const string GRANDEZZA_MISURA = "M";
		private const string GRANDEZZA_MAX = "MAX";
		private const string GRANDEZZA_INGRESSO = "I";
		private const string GRANDEZZA_USCITA = "O";
		private const string GRANDEZZA_ALLARME = "A";

		#endregion

		#region Panels

		private Panel pnlCommand;
		private Panel pnlHeads;
		#region Panel STEP1
		private Infragistics.Win.Misc.UltraLabel lblInit;
		private Infragistics.Win.Misc.UltraLabel lblEnd;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl wt_Risultati;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage wt_SharedRisultati;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab2;
		private Panel pnlStep2;
		#endregion
		#region Panel STEP2
		private Panel pnlStep1;
		private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoGrandezze;
		private Infragistics.Win.UltraWinChart.UltraChart wt_Grafico;
		private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoEventi;
        internal Infragistics.Win.UltraWinGrid.UltraDropDown wt_grdStati;
		#endregion   
		#endregion

		#region Menus

		private ContextMenu wt_contextFinalMenu;
		private MenuItem mn_Stampa;
		private MenuItem mn_PDF;
		private MenuItem mn_XL;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private SaveFileDialog saveFileExcel;

		#endregion
		#region Scheduler

		private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoDati;
		private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter wt_ExcelExporter;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        #endregion
        private UltraDateTimeEditor wt_init;
		private UltraDateTimeEditor wt_end;
		private ImageList icone;
		private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
		private Infragistics.Win.Misc.UltraLabel wt_btnNext;
		private Infragistics.Win.Misc.UltraLabel lblRicalcola;
		private Infragistics.Win.Misc.UltraLabel lblExcel;
		private Infragistics.Win.Misc.UltraLabel lblStampa;
		private Panel pnlAvanzamentoComandi;
		private System.Windows.Forms.PictureBox pictSend;
		private Infragistics.Win.Misc.UltraLabel lblAvanzamentoComando;
		private System.ComponentModel.BackgroundWorker wt_lavoratore;
		private Infragistics.Win.Misc.UltraLabel lblFiltro;
		private ImageList wt_imgFilter;
		private Infragistics.Win.Misc.UltraLabel lblSave;
		
		private Infragistics.Win.Misc.UltraLabel lblEsciElaborazione;
        private ValueList editorsValueList;

        private Infragistics.Win.Misc.UltraLabel wt_info;

		#endregion

		#region Componenti varie
		private System.ComponentModel.IContainer components;
		#endregion
		#region Stauts
		private bool _bHideAll = false;
		#endregion

		#region global

		#region ID_GrandezzaDefault
		private Guid _IDGrandezzaDefault = Guid.Empty;
		#endregion
		#region ID_Strumento
		private Guid _IDStrumento = Guid.Empty;
		#endregion
		#region iNumeroGrandezze
		private string _sFileName = string.Empty;
		#endregion

		#region sDescriStrumento
		private string _sDescriStrumento = string.Empty;
		#endregion
		#region _sConn
		private string _sConn = string.Empty;
		#endregion
		#region _bIsFiltered
		private bool _bIsFiltered = false;
		#endregion
		#region _IDStrumentoSQLite

		private bool _bOnlyDatalogger = false;
		private long _IDStrumentoSQLite = 0;
		
		#endregion

		#region _dsGrandezze
		/// <summary>
		/// The data sets and chart table are created with the instance, so they are never null,
		/// though they start empty.
		/// </summary>
		private DataSet _dsGrandezze = new DataSet();
		#endregion
		#region _dsInfo
		private DataSet _dsInfo = new DataSet();
		#endregion
		#region _dsDati
		private DataSet _dsDati = new DataSet();
		#endregion
		#region _dtGrafico
		private DataTable _dtGrafico = new DataTable();
		#endregion
		#endregion

		#region Thread

		#region _worker
		/// <summary>
		/// Stays null until a thread is assigned, so code that reads it must check for null first.
		/// </summary>
		private System.Threading.Thread _worker = null;
		#endregion

		#region Scheduler

		#region Definizioni

		#region _conn
		private DBLibrary.Connessione.DBConnection _conn = null;
		#endregion
		#region _dtDispositivo
		private DBLibrary.Dati.dtDispositivo _dtDispositivo = null; 
		#endregion

		#region Step di lavoro

		#region _iStep
		private int _iStep = 0;
		#endregion
		#region _lPunti
		private long _lPunti = 0;
		#endregion
		#region _paletta
		/// <summary>
		/// Null until filled, so reading it before it is assigned throws.
		/// </summary>
		private Color[] _paletta = null;
        #endregion
        #region _pixelXpunto
        /// <summary>
        /// Starts at zero, so a division by it before it is set gives infinity or NaN rather than
        /// an exception.
        /// </summary>
        private double _pixelXpunto = 0.0;
		#endregion

		#endregion

		#region Definizioni campi elenco

		/// <summary>
		/// All ten values are distinct, so they can be used together as switch labels. Each _OK/_NO
		/// pair takes consecutive numbers, as in 20 and 21 or 30 and 31.
		/// </summary>
		private const int GRANDEZZE = 1;
		private const int DATI = 2;
		private const int DATI_OK = 20;
		private const int DATI_NO = 21;
        private const int EVENTI_OK = 30;
        private const int EVENTI_NO = 31;
        private const int GRAFICO = 3;
        private const int GRAFICO_NO = 32;
        private const int PALETTA = 5;
		private const int TUTTO = 4;

		#endregion

		#endregion

        private bool _bIsSDCard = false;
        #endregion

		#endregion


		/// <summary>
		/// InitializeComponent must run first, because the following lines use wt_Grafico, pnlStep1
		/// and pnlStep2, which it creates. Without it they would be null.
		/// </summary>
		public pnlStrumento_Storico()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Tooltips that would spill past the chart are kept within its client area.
			wt_Grafico.Tooltips.Overflow = Infragistics.UltraChart.Shared.Styles.TooltipOverflow.ClientArea;

			// Field initializers have already run, so the device object gets _sConn's initial
			// value. Any later change to _sConn does not reach this object.
			_dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
			// The culture chain can fail, for example when there is no resource manager or
			// culture. The empty catch swallows any exception, and Lingua then keeps the value the
			// device object already had.
			try
			{
				_dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
			}
			catch
			{
			}

			// The two step panels overlap and fill the same parent, so whichever one is visible
			// takes up the whole area.
			pnlStep1.Dock = DockStyle.Fill;
			pnlStep2.Dock = DockStyle.Fill;
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose and not from a
			// finalizer. The base class is always called last.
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
