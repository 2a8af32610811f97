/*
 * Holds the state and controls for browsing an instrument's stored history: datasets for
 * quantities, info and data, a table for the chart, a colour palette, date editors, grids, a
 * chart, export and print controls and a background worker. The constructor builds the designer
 * controls first, then keeps chart tooltips inside the chart, creates the device data helper and
 * gives it the main form's culture as its language, and docks both step panels. Dispose releases
 * the designer's component container before handing over to the base panel's cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Data;
using DBLibrary.Dati;
using System.Drawing;
using Infragistics.Win.UltraWinChart;
using DBLibrary.Connessione;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.FormattedLinkLabel;
using DevExpress.XtraReports.UI;
using System.Net.Mail;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Storico : AlnoTia.pnl.wt_panel
	{
		private System.ComponentModel.IContainer components = null;
		
		// Costanti
		private const string GRANDEZZA_MIN           = "min";
		/// <summary>
		/// Single-letter and short codes for the kinds of quantity (measure, maximum, input,
		/// output, alarm), kept as strings so they can be compared with stored type values.
		/// </summary>
		private const string GRANDEZZA_MISURA        = "M";
		private const string GRANDEZZA_MAX           = "MAX";
		private const string GRANDEZZA_INGRESSO      = "I";
		private const string GRANDEZZA_USCITA        = "O";
		private const string GRANDEZZA_ALLARME       = "A";
		
		/// <summary>
		/// Integer codes for the panel's sections; the paired values 20/21, 30/31 and 32 mark the
		/// OK and NO variants of data, events and chart, apart from the base codes 1 to 5.
		/// </summary>
		private const int GRANDEZZE                  = 1;
		private const int DATI                       = 2;
		private const int DATI_OK                    = 20;
		private const int DATI_NO                    = 21;
		private const int EVENTI_OK                  = 30;
		private const int EVENTI_NO                  = 31;
		private const int GRAFICO                    = 3;
		private const int GRAFICO_NO                 = 32;
		private const int PALETTA					 = 5;
		private const int TUTTO                      = 4;

        /// <summary>
        /// Starts at Guid.Empty and keeps that value until a default quantity is assigned.
        /// </summary>
        private Guid _IDGrandezzaDefault = Guid.Empty;

		/// <summary>
		/// -----------------------
		/// variabili di appoggio
		/// </summary>
		private bool _bIsFiltered;
		private bool _bOnlyDatalogger;
		private long _IDStrumentoSQLite;
		/// <summary>
		/// Starts at Guid.Empty and stays that way until an instrument is set, so code reading it
		/// before then sees an empty identifier.
		/// </summary>
		private Guid _IDStrumento = Guid.Empty;
		private string _sFileName = string.Empty;
		private string _sDescriStrumento = string.Empty;
		private string _sConn = string.Empty;
		private DataSet _dsGrandezze = new DataSet();
		private DataSet _dsInfo = new DataSet();
		private DataSet _dsDati = new DataSet();
		private DataTable _dtGrafico = new DataTable();
        
        

		/// <summary>
		/// Starts false; set to true to request that a running step stop.
		/// </summary>
		private bool _bAbort             = false;

		private DBLibrary.Connessione.DBConnection _conn;

		private DBLibrary.Dati.dtDispositivo _dtDispositivo;

		private int _iStep;
		/// <summary>
		/// Passo di partenza passato a SettaPanel da pnlSDCard_Strumento, che poi chiama Calcola
		/// (grandezze e storico insieme): 2, il passo dei risultati, come fa pnlStrumento.
		/// </summary>
		public static class enmFormatoData_Storico
		{
			public const int ValueTime = 2;
		}
		private long _lPunti;
		private double _pixelXpunto;
		/// <summary>
		/// One colour per charted series; stays null until the palette is built.
		/// </summary>
		private System.Drawing.Color[] _paletta;
		private bool _bIsSDCard;

        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.Panel pnlHeads;
        private Infragistics.Win.Misc.UltraLabel lblInit;
		private Infragistics.Win.Misc.UltraLabel lblEnd;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl wt_Risultati;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage wt_SharedRisultati;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab2;
		private System.Windows.Forms.Panel pnlStep2;
		private System.Windows.Forms.Panel pnlStep1;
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

		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_init;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_end;
		private ImageList icone;
		private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
		private Infragistics.Win.Misc.UltraLabel wt_btnNext;
		private Infragistics.Win.Misc.UltraLabel lblRicalcola;
		private Infragistics.Win.Misc.UltraLabel lblExcel;
		private Infragistics.Win.Misc.UltraLabel lblStampa;
		private Panel pnlAvanzamentoComandi;
		private PictureBox pictSend;
		private Infragistics.Win.Misc.UltraLabel lblAvanzamentoComando;
		private BackgroundWorker wt_lavoratore;
        private Infragistics.Win.Misc.UltraLabel lblFiltro;
        private ImageList wt_imgFilter;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        private Infragistics.Win.Misc.UltraLabel lblEsciElaborazione;
		private Infragistics.Win.ValueList editorsValueList;        
		private Infragistics.Win.Misc.UltraLabel wt_info;
		private bool _bHideAll;


		public pnlStrumento_Storico():base()
		{
			InitializeComponent();
			// Keeps chart tooltips within the chart's client area so they are not clipped or drawn
			// outside it.
			wt_Grafico.Tooltips.Overflow = TooltipOverflow.ClientArea;

			// Created after InitializeComponent and built from the current value of _sConn, so it
			// depends on that field as it stands when the constructor runs.
			_dtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
            try
            {
                // The culture name is uppercased, so "it-IT" becomes "IT-IT"; if reading the
                // culture throws for any reason, the empty catch swallows the error and Lingua is
                // simply left unassigned.
                _dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper(); 
            }
            catch
            {
            }
			// Both step panels fill the whole panel and so overlap in the same space.
			pnlStep1.Dock = DockStyle.Fill;
			pnlStep2.Dock = DockStyle.Fill;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true; on the finalizer path
			// they are skipped, but base.Dispose always runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}

}
