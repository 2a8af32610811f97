/*
 * Runs a two-step wizard inside a panel: step 1 lists instruments with a tickable SEL column, and
 * step 2 takes a day and shows that day's hourly readings per measure in a grid that can be
 * previewed for printing or exported to Excel. A host sets the connection and, optionally, a
 * single instrument id, then calls InizializzaWizard directly or through SettaPanel; that call
 * loads the list and advances _iStep by one. Data is loaded only by Calcola, which is started from
 * lblRicalcola or by the host and runs a BackgroundWorker. Its DoWork builds the id array, calls
 * DaiHACCP into _dsDati and hands the result back to the UI thread through ElencoDati_Show.
 * _iStep, _idDisp and _dsDati are shared by the step logic, the worker and the grid handlers;
 * lblEsciElaborazione aborts the worker thread through _worker, and _bHideAll tells
 * RunWorkerCompleted to hide the result.
 */
namespace AlnoTia.pnl
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.Misc;
    using System.Threading;
    using System.Collections.Generic;


    /// <summary>
    /// The panel's state lives in the fields below. The designer builds the controls and
    /// InizializzaWizard fills them, so no instrument list or readings are loaded at construction.
    /// </summary>
    public class pnlHACCP
        : wt_panel
    {
        /// <summary>
        /// Pairs an auto-numbered integer id with a text. GetEditorsValueList binds an array of
        /// these to an UltraDropDown, with ID as the stored value and Data as the displayed text.
        /// </summary>
        public class Record
        {
            /// <summary>
            /// Set once in the constructor and exposed read-only through ID.
            /// </summary>
            int id;
            /// <summary>
            /// Shared by all Record instances in every panel, so ids keep growing for the life of
            /// the process. The first four Records get 1 to 4, and a second panel building its own
            /// list gets 5 to 8.
            /// </summary>
            static int autoIncId;
            /// <summary>
            /// Display text given to the constructor, stored as passed with no check for null.
            /// </summary>
            string data;

            public Record(string data)
            {
                // Ids come from a static counter shared by every Record, starting at 1; it is not
                // thread-safe and is never reset.
                this.id     = autoIncId  = autoIncId + 1;
                this.data   = data;
            }

            public int ID { get { return this.id;  } }
            public string Data { get { return this.data; } }
        }

        /// <summary>
        /// Data-access object for instruments and HACCP readings. It is created in the constructor
        /// without a connection string, gets one from the Connessione setter, and has its Lingua
        /// set on every InizializzaWizard.
        /// </summary>
        DBLibrary.Dati.dtDispositivo _dtDispositivo;
        /// <summary>
        /// Connection handed in by the host. Print preview also uses it to read the company record,
        /// so it must be set before printing.
        /// </summary>
        DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Current wizard step: 0 before initialisation, 1 for the instrument list and 2 for the
        /// data. InizializzaWizard and the back and next buttons move it by one.
        /// </summary>
        int _iStep;
        /// <summary>
        /// Empty means list mode, where the user picks instruments; any other value restricts
        /// loading to that one instrument.
        /// </summary>
        System.Guid _idDisp = Guid.Empty;
        /// <summary>
        /// Result of the last DaiHACCP call, written on the worker thread and bound on the UI
        /// thread. It starts as a DataSet with no tables, which ElencoDati_Show turns into the
        /// no-data message.
        /// </summary>
        System.Data.DataSet _dsDati = new System.Data.DataSet();
        /// <summary>
        /// Thread running DoWork, recorded so lblEsciElaborazione_Click can abort it. It is not
        /// cleared when a run ends.
        /// </summary>
        Thread _worker;

        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.Panel pnlHeads;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private System.Windows.Forms.Panel pnlStep1;
        private Infragistics.Win.Misc.UltraLabel lblInit;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.ContextMenu wt_contextFinalMenu;
        private System.Windows.Forms.MenuItem mn_Stampa;
        private System.Windows.Forms.MenuItem mn_PDF;
        private System.Windows.Forms.MenuItem mn_XL;
        private System.Windows.Forms.SaveFileDialog saveFileExcel;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter wt_ExcelExporter;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblExcel;
        private Infragistics.Win.Misc.UltraLabel lblStampa;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
        private Infragistics.Win.Misc.UltraLabel wt_btnNext;
        /// <summary>
        /// Day to report on. Its mask is day-first, it defaults to yesterday, and step 2 rejects
        /// days after today.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_init;
        private System.Windows.Forms.ImageList icone;
        /// <summary>
        /// Step 1 grid bound to the instrument table; only its SEL cells can be edited.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoStrumenti;
        private Infragistics.Win.Misc.UltraLabel lblRicalcola;
        /// <summary>
        /// Progress overlay shown by Calcola and hidden by RunWorkerCompleted; its wt_info label
        /// carries the abort message.
        /// </summary>
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private Infragistics.Win.Misc.UltraLabel wt_info;
        private Infragistics.Win.Misc.UltraLabel lblEsciElaborazione;
        private System.Windows.Forms.PictureBox pictSend;
        private Infragistics.Win.Misc.UltraLabel lblAvanzamentoComando;
        /// <summary>
        /// Step 2 grid for the loaded readings, hidden until ElencoDati_Show binds a result.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_HACCP;
        /// <summary>
        /// Runs the load off the UI thread; its DoWork, ProgressChanged and RunWorkerCompleted
        /// handlers are wired in InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wt_lavoratore;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Costruttore.
        /// </summary>
        public pnlHACCP()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Creates the data object early so the Connessione setter can give it a connection
            // string before InizializzaWizard runs.
            _dtDispositivo = new DBLibrary.Dati.dtDispositivo();
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the image list, Excel exporter and tooltip manager that
            // InitializeComponent creates with it, so disposing it releases those.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlHACCP));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.wt_contextFinalMenu = new System.Windows.Forms.ContextMenu();
            this.mn_Stampa = new System.Windows.Forms.MenuItem();
            this.mn_PDF = new System.Windows.Forms.MenuItem();
            this.mn_XL = new System.Windows.Forms.MenuItem();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
            this.pnlHeads = new System.Windows.Forms.Panel();
            this.wt_init = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblInit = new Infragistics.Win.Misc.UltraLabel();
            this.lblRicalcola = new Infragistics.Win.Misc.UltraLabel();
            this.lblExcel = new Infragistics.Win.Misc.UltraLabel();
            this.lblStampa = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.wt_ElencoStrumenti = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.wt_HACCP = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.saveFileExcel = new System.Windows.Forms.SaveFileDialog();
            this.wt_ExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.wt_info = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsciElaborazione = new Infragistics.Win.Misc.UltraLabel();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.lblAvanzamentoComando = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.pnlCommand.SuspendLayout();
            this.pnlHeads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).BeginInit();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoStrumenti)).BeginInit();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_HACCP)).BeginInit();
            this.pnlAvanzamentoComandi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.SuspendLayout();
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
            // wt_contextFinalMenu
            // 
            this.wt_contextFinalMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mn_Stampa,
            this.mn_PDF,
            this.mn_XL});
            // 
            // mn_Stampa
            // 
            this.mn_Stampa.Index = 0;
            this.mn_Stampa.Text = "Stampa";
            this.mn_Stampa.Click += new System.EventHandler(this.mn_Stampa_Click);
            // 
            // mn_PDF
            // 
            this.mn_PDF.Index = 1;
            this.mn_PDF.Text = "Salva PDF";
            // 
            // mn_XL
            // 
            this.mn_XL.Index = 2;
            this.mn_XL.Text = "Salva XL";
            // 
            // pnlCommand
            // 
            this.pnlCommand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCommand.Controls.Add(this.wt_btnPrec);
            this.pnlCommand.Controls.Add(this.wt_btnNext);
            this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCommand.Location = new System.Drawing.Point(0, 480);
            this.pnlCommand.Name = "pnlCommand";
            this.pnlCommand.Size = new System.Drawing.Size(678, 38);
            this.pnlCommand.TabIndex = 1;
            // 
            // wt_btnPrec
            // 
            this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.wt_btnPrec.Appearance = appearance1;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.wt_btnPrec.HotTrackAppearance = appearance2;
            this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.Location = new System.Drawing.Point(550, 5);
            this.wt_btnPrec.Name = "wt_btnPrec";
            this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.TabIndex = 35;
            this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnPrec.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // wt_btnNext
            // 
            this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.wt_btnNext.Appearance = appearance3;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.wt_btnNext.HotTrackAppearance = appearance4;
            this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnNext.Location = new System.Drawing.Point(611, 5);
            this.wt_btnNext.Name = "wt_btnNext";
            this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
            this.wt_btnNext.TabIndex = 34;
            this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlHeads
            // 
            this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeads.Controls.Add(this.wt_init);
            this.pnlHeads.Controls.Add(this.lblInit);
            this.pnlHeads.Controls.Add(this.lblRicalcola);
            this.pnlHeads.Controls.Add(this.lblExcel);
            this.pnlHeads.Controls.Add(this.lblStampa);
            this.pnlHeads.Controls.Add(this.lblEsci);
            this.pnlHeads.Controls.Add(this.wt_caption);
            this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeads.Location = new System.Drawing.Point(0, 0);
            this.pnlHeads.Name = "pnlHeads";
            this.pnlHeads.Size = new System.Drawing.Size(678, 34);
            this.pnlHeads.TabIndex = 31;
            // 
            // wt_init
            // 
            this.wt_init.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.wt_init.Location = new System.Drawing.Point(124, 6);
            this.wt_init.MaskInput = "{LOC}dd/mm/yyyy";
            this.wt_init.Name = "wt_init";
            this.wt_init.Size = new System.Drawing.Size(93, 19);
            this.wt_init.SpinWrap = true;
            this.wt_init.TabIndex = 97;
            this.wt_init.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_init.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblInit
            // 
            appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance24.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance24.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance24.TextHAlignAsString = "Right";
            appearance24.TextVAlignAsString = "Middle";
            this.lblInit.Appearance = appearance24;
            this.lblInit.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInit.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblInit.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblInit.Location = new System.Drawing.Point(2, 5);
            this.lblInit.Name = "lblInit";
            this.lblInit.Padding = new System.Drawing.Size(4, 0);
            this.lblInit.Size = new System.Drawing.Size(114, 21);
            this.lblInit.TabIndex = 56;
            this.lblInit.Text = "Modulo";
            // 
            // lblRicalcola
            // 
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            this.lblRicalcola.Appearance = appearance6;
            this.lblRicalcola.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.lblRicalcola.HotTrackAppearance = appearance7;
            this.lblRicalcola.ImageSize = new System.Drawing.Size(33, 26);
            this.lblRicalcola.Location = new System.Drawing.Point(222, 3);
            this.lblRicalcola.Name = "lblRicalcola";
            this.lblRicalcola.Size = new System.Drawing.Size(33, 26);
            this.lblRicalcola.TabIndex = 100;
            this.lblRicalcola.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblRicalcola.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblRicalcola.Click += new System.EventHandler(this.lblRicalcola_Click);
            // 
            // lblExcel
            // 
            this.lblExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            this.lblExcel.Appearance = appearance8;
            this.lblExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            this.lblExcel.HotTrackAppearance = appearance9;
            this.lblExcel.ImageSize = new System.Drawing.Size(33, 26);
            this.lblExcel.Location = new System.Drawing.Point(602, 3);
            this.lblExcel.Name = "lblExcel";
            this.lblExcel.Size = new System.Drawing.Size(33, 26);
            this.lblExcel.TabIndex = 41;
            this.lblExcel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblExcel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblExcel.Click += new System.EventHandler(this.lblExcel_Click);
            // 
            // lblStampa
            // 
            this.lblStampa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            this.lblStampa.Appearance = appearance10;
            this.lblStampa.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            this.lblStampa.HotTrackAppearance = appearance11;
            this.lblStampa.ImageSize = new System.Drawing.Size(33, 26);
            this.lblStampa.Location = new System.Drawing.Point(566, 3);
            this.lblStampa.Name = "lblStampa";
            this.lblStampa.Size = new System.Drawing.Size(33, 26);
            this.lblStampa.TabIndex = 41;
            this.lblStampa.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblStampa.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblStampa.Click += new System.EventHandler(this.lblStampa_Click);
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            this.lblEsci.Appearance = appearance12;
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            this.lblEsci.HotTrackAppearance = appearance13;
            this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsci.Location = new System.Drawing.Point(638, 3);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(33, 26);
            this.lblEsci.TabIndex = 41;
            this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance16.ForeColor = System.Drawing.Color.White;
            appearance16.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance16;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(6, 6);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(594, 22);
            this.wt_caption.TabIndex = 26;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // pnlStep1
            // 
            this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep1.Controls.Add(this.wt_ElencoStrumenti);
            this.pnlStep1.Location = new System.Drawing.Point(192, 52);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(456, 132);
            this.pnlStep1.TabIndex = 33;
            // 
            // wt_ElencoStrumenti
            // 
            this.wt_ElencoStrumenti.Cursor = System.Windows.Forms.Cursors.Default;
            appearance26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance26.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance26.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance26.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance26.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance26.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_ElencoStrumenti.DisplayLayout.Appearance = appearance26;
            this.wt_ElencoStrumenti.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 437;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1});
            this.wt_ElencoStrumenti.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.wt_ElencoStrumenti.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_ElencoStrumenti.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.wt_ElencoStrumenti.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_ElencoStrumenti.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_ElencoStrumenti.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoStrumenti.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance27.BackColor = System.Drawing.Color.Transparent;
            this.wt_ElencoStrumenti.DisplayLayout.Override.CardAreaAppearance = appearance27;
            this.wt_ElencoStrumenti.DisplayLayout.Override.CellPadding = 3;
            this.wt_ElencoStrumenti.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance28.TextHAlignAsString = "Left";
            this.wt_ElencoStrumenti.DisplayLayout.Override.HeaderAppearance = appearance28;
            this.wt_ElencoStrumenti.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance29.BorderColor = System.Drawing.Color.LightGray;
            appearance29.TextVAlignAsString = "Middle";
            this.wt_ElencoStrumenti.DisplayLayout.Override.RowAppearance = appearance29;
            this.wt_ElencoStrumenti.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance30.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance30.BorderColor = System.Drawing.Color.Black;
            appearance30.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoStrumenti.DisplayLayout.Override.SelectedRowAppearance = appearance30;
            this.wt_ElencoStrumenti.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoStrumenti.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoStrumenti.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoStrumenti.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            scrollBarLook1.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            scrollBarLook1.ButtonAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            scrollBarLook1.ButtonAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            scrollBarLook1.ButtonAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            scrollBarLook1.ButtonAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.StandardProportional;
            scrollBarLook1.ThumbAppearanceHorizontal.BorderColor = System.Drawing.Color.Black;
            scrollBarLook1.ThumbAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            scrollBarLook1.ThumbAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical.BorderColor = System.Drawing.Color.Black;
            scrollBarLook1.ThumbAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            scrollBarLook1.ThumbAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            scrollBarLook1.TrackAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            scrollBarLook1.TrackAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.wt_ElencoStrumenti.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.wt_ElencoStrumenti.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.wt_ElencoStrumenti.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoStrumenti.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoStrumenti.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.wt_ElencoStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoStrumenti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_ElencoStrumenti.ImageList = this.icone;
            this.wt_ElencoStrumenti.Location = new System.Drawing.Point(0, 0);
            this.wt_ElencoStrumenti.Name = "wt_ElencoStrumenti";
            this.wt_ElencoStrumenti.Size = new System.Drawing.Size(456, 132);
            this.wt_ElencoStrumenti.TabIndex = 3;
            this.wt_ElencoStrumenti.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.wt_ElencoStrumenti.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoStrumenti.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoStrumenti.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.wt_ElencoStrumenti_BeforeEnterEditMode);
            this.wt_ElencoStrumenti.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoStrumenti_InitializeLayout);
            // 
            // pnlStep2
            // 
            this.pnlStep2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep2.Controls.Add(this.wt_HACCP);
            this.pnlStep2.Location = new System.Drawing.Point(191, 226);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(446, 198);
            this.pnlStep2.TabIndex = 33;
            // 
            // wt_HACCP
            // 
            this.wt_HACCP.Cursor = System.Windows.Forms.Cursors.Default;
            appearance47.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance47.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_HACCP.DisplayLayout.Appearance = appearance47;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn2.Width = 427;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn2});
            this.wt_HACCP.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.wt_HACCP.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_HACCP.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.wt_HACCP.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_HACCP.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_HACCP.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.wt_HACCP.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.wt_HACCP.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.wt_HACCP.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_HACCP.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_HACCP.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance48.BackColor = System.Drawing.Color.Transparent;
            this.wt_HACCP.DisplayLayout.Override.CardAreaAppearance = appearance48;
            this.wt_HACCP.DisplayLayout.Override.CellPadding = 3;
            this.wt_HACCP.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance49.TextHAlignAsString = "Left";
            this.wt_HACCP.DisplayLayout.Override.HeaderAppearance = appearance49;
            this.wt_HACCP.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance50.BorderColor = System.Drawing.Color.LightGray;
            appearance50.TextVAlignAsString = "Middle";
            this.wt_HACCP.DisplayLayout.Override.RowAppearance = appearance50;
            this.wt_HACCP.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance51.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance51.BorderColor = System.Drawing.Color.Black;
            appearance51.ForeColor = System.Drawing.Color.Black;
            this.wt_HACCP.DisplayLayout.Override.SelectedRowAppearance = appearance51;
            this.wt_HACCP.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_HACCP.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_HACCP.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_HACCP.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            scrollBarLook2.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            scrollBarLook2.ButtonAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance31.ImageBackground")));
            scrollBarLook2.ButtonAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            scrollBarLook2.ButtonAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance32.ImageBackground")));
            scrollBarLook2.ButtonAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.StandardProportional;
            scrollBarLook2.ThumbAppearanceHorizontal.BorderColor = System.Drawing.Color.Black;
            scrollBarLook2.ThumbAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance33.ImageBackground")));
            scrollBarLook2.ThumbAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ThumbAppearanceVertical.BorderColor = System.Drawing.Color.Black;
            scrollBarLook2.ThumbAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance34.ImageBackground")));
            scrollBarLook2.ThumbAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.TrackAppearanceHorizontal.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance35.ImageBackground")));
            scrollBarLook2.TrackAppearanceHorizontal.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.TrackAppearanceVertical.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance36.ImageBackground")));
            scrollBarLook2.TrackAppearanceVertical.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.wt_HACCP.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.wt_HACCP.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.wt_HACCP.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_HACCP.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_HACCP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_HACCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_HACCP.ImageList = this.icone;
            this.wt_HACCP.Location = new System.Drawing.Point(0, 0);
            this.wt_HACCP.Name = "wt_HACCP";
            this.wt_HACCP.Size = new System.Drawing.Size(446, 198);
            this.wt_HACCP.TabIndex = 6;
            this.wt_HACCP.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_HACCP.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_HACCP.Visible = false;
            this.wt_HACCP.InitializePrintPreview += new Infragistics.Win.UltraWinGrid.InitializePrintPreviewEventHandler(this.wt_ElencoDati_InitializePrintPreview);
            this.wt_HACCP.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoDati_InitializeLayout);
            this.wt_HACCP.AfterRowActivate += new System.EventHandler(this.wt_ElencoDati_AfterRowActivate);
            this.wt_HACCP.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoDati_BeforeRowDeactivate);
            // 
            // saveFileExcel
            // 
            this.saveFileExcel.Filter = "Microsoft Excel|*.xls";
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.wt_info);
            this.pnlAvanzamentoComandi.Controls.Add(this.lblEsciElaborazione);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Controls.Add(this.lblAvanzamentoComando);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(175, 208);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 47;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // wt_info
            // 
            this.wt_info.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance38.ForeColor = System.Drawing.Color.White;
            appearance38.TextHAlignAsString = "Center";
            appearance38.TextVAlignAsString = "Middle";
            this.wt_info.Appearance = appearance38;
            this.wt_info.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_info.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_info.Location = new System.Drawing.Point(7, 78);
            this.wt_info.Name = "wt_info";
            this.wt_info.Size = new System.Drawing.Size(312, 16);
            this.wt_info.TabIndex = 43;
            this.wt_info.Text = "... Strumento ....";
            this.wt_info.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_info.Visible = false;
            this.wt_info.WrapText = false;
            // 
            // lblEsciElaborazione
            // 
            this.lblEsciElaborazione.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance40.Image = ((object)(resources.GetObject("appearance38.Image")));
            this.lblEsciElaborazione.Appearance = appearance40;
            this.lblEsciElaborazione.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance41.Image = ((object)(resources.GetObject("appearance39.Image")));
            this.lblEsciElaborazione.HotTrackAppearance = appearance41;
            this.lblEsciElaborazione.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsciElaborazione.Location = new System.Drawing.Point(290, 2);
            this.lblEsciElaborazione.Name = "lblEsciElaborazione";
            this.lblEsciElaborazione.Size = new System.Drawing.Size(33, 26);
            this.lblEsciElaborazione.TabIndex = 42;
            this.lblEsciElaborazione.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsciElaborazione.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsciElaborazione.Click += new System.EventHandler(this.lblEsciElaborazione_Click);
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(74, 14);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // lblAvanzamentoComando
            // 
            appearance42.FontData.Name = "Mangal";
            appearance42.ForeColor = System.Drawing.Color.White;
            appearance42.TextHAlignAsString = "Center";
            appearance42.TextVAlignAsString = "Middle";
            this.lblAvanzamentoComando.Appearance = appearance42;
            this.lblAvanzamentoComando.Location = new System.Drawing.Point(4, 78);
            this.lblAvanzamentoComando.Name = "lblAvanzamentoComando";
            this.lblAvanzamentoComando.Size = new System.Drawing.Size(316, 16);
            this.lblAvanzamentoComando.TabIndex = 0;
            // 
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.WorkerSupportsCancellation = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
            // 
            // pnlHACCP
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.Controls.Add(this.pnlAvanzamentoComandi);
            this.Controls.Add(this.pnlStep2);
            this.Controls.Add(this.pnlStep1);
            this.Controls.Add(this.pnlHeads);
            this.Controls.Add(this.pnlCommand);
            this.Name = "pnlHACCP";
            this.Size = new System.Drawing.Size(678, 518);
            this.pnlCommand.ResumeLayout(false);
            this.pnlCommand.PerformLayout();
            this.pnlHeads.ResumeLayout(false);
            this.pnlHeads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).EndInit();
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoStrumenti)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_HACCP)).EndInit();
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Applies localised texts to the date label and to the tooltips of the Excel, exit and
        /// print labels. It runs at the start of every InizializzaWizard, so a culture change shows
        /// on the next initialisation.
        /// </summary>
        private void SettaPanel()
        {
            lblInit.Text = MDIMainForm.resourceMan.getString("pnlHACCP_Data", "Da ");

            // Each label gets its own UltraToolTipInfo instance; ttInfo is replaced with a new one
            // before the next label is set.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            this.toolTipPanel.SetUltraToolTip(this.lblExcel, ttInfo);
            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
            this.toolTipPanel.SetUltraToolTip(this.lblEsci, ttInfo);
            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            this.toolTipPanel.SetUltraToolTip(this.lblStampa, ttInfo);
        }

        /// <summary>
        /// Leaves the current step, then enters the next; bAvanti moves forward by one, otherwise
        /// back by one. A failed check on step 2 returns before _iStep changes, so the user stays
        /// on that step.
        /// </summary>
        private void GestioneStep(bool bAvanti)
        {
            // First switch: the work needed when leaving the current step. It runs in both
            // directions, so going back from step 2 also checks the date and stays put if the date
            // is after today.
            switch (_iStep)
            {
                case 1:
                    // Commits any pending SEL edit to the DataTable before leaving step 1, so the
                    // worker reads the user's latest ticks.
                    wt_ElencoStrumenti.UpdateData();
                    break;
                case 2:
                    // A day after today has no readings yet, so it is rejected; today itself is
                    // allowed, since the check is strictly greater than DateTime.Today.
                    if ((DateTime)wt_init.Value > DateTime.Today)
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("pnlHACCP_ERR1", "Data incoerente."), wt_caption.Text, MessageBoxButtons.OK);
                        return;
                    }
                    break;
            }

            // No bounds are checked here; VisualizzaStep keeps _iStep between 1 and 2 by disabling
            // the back button on step 1 and the next button on step 2.
            this._iStep += bAvanti ? 1 : -1;

            // Second switch: lays out the step just entered. Any other value, such as 3 if the
            // wizard is initialised again from step 2, matches no case, and VisualizzaStep then
            // hides both step panels.
            switch (_iStep)
            {
                case 1:
                    wt_caption.Visible = true;
                    wt_caption.Text = MDIMainForm.resourceMan.getString("pnlHACCP_Sel", "Seleziona strumenti");
                    // Docking to Fill lets the step panel take the space between the header and
                    // command bars, replacing its designer position and size.
                    pnlStep1.Dock = DockStyle.Fill;
                    // Date, recalculate, Excel and print belong to the data step only, so they are
                    // hidden while instruments are being chosen.
                    lblInit.Visible = wt_init.Visible = lblRicalcola.Visible = lblExcel.Visible = lblStampa.Visible = false;
                    break;
                case 2:
                    // The caption label spans almost the whole header, so it is hidden on step 2,
                    // where lblInit, the date editor and lblRicalcola sit in the same space.
                    wt_caption.Visible = false;
                    pnlStep2.Dock = DockStyle.Fill;
                    // Excel and print are turned on here, but VisualizzaStep then sets them from
                    // wt_HACCP.Visible. Only the date controls and lblRicalcola are sure to show.
                    lblInit.Visible = wt_init.Visible = lblRicalcola.Visible = lblStampa.Visible = lblExcel.Visible = true;
                    break;
            }

            VisualizzaStep();
        }


        /// <summary>
        /// Derives panel visibility and button state from _iStep alone. On step 1 only pnlStep1
        /// shows, back is disabled and next is enabled; on step 2 it is the reverse.
        /// </summary>
        private void VisualizzaStep()
        {
            pnlStep1.Visible = _iStep == 1;
            pnlStep2.Visible = _iStep == 2;

            // Export and print follow the data grid's visibility, so they stay hidden until a load
            // has produced rows, whatever the step.
            lblExcel.Visible = lblStampa.Visible = wt_HACCP.Visible;
            wt_btnPrec.Enabled = _iStep > 1;
            wt_btnNext.Enabled = _iStep < 2;
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            GestioneStep(true);
        }

        private void btnPrev_Click(object sender, System.EventArgs e)
        {
            GestioneStep(false);
        }


        /// <summary>
        /// Setting a non-empty id switches to single-instrument mode: _iStep is set to 1 so the
        /// next step move lands on step 2, the wizard buttons are hidden, and Excel and print shift
        /// right into the freed exit slot.
        /// </summary>
        public System.Guid IDDisp
        {
            get { return _idDisp; }
            set
            {
                _idDisp = value;
                // Guid.Empty leaves the panel as it was; setting the id back to empty does not
                // restore the command bar or the label positions.
                if (_idDisp != System.Guid.Empty)
                {
                    _iStep = 1;
                    // Hiding the command bar removes back and next, so the user stays on the data
                    // step.
                    pnlCommand.Visible = false;
                    // Order matters: lblStampa takes lblExcel's old position before lblExcel moves
                    // to lblEsci's.
                    lblStampa.Left = lblExcel.Left;
                    lblExcel.Left = lblEsci.Left;
                    lblEsci.Visible = false;
                }
            }
        }

        /// <summary>
        /// Setting this copies the connection string to _dtDispositivo at once; SettaPanel assigns
        /// _conn directly and skips this copy.
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            get { return _conn; }
            set
            {
                _conn = value;
                // A null connection leaves the previous connection string on _dtDispositivo.
                if (value != null)
                {
                    _dtDispositivo.ConnectionString = value.connectionString;
                }
            }
        }

        /// <summary>
        /// Inizializza l'elenco degli strumenti.
        /// </summary>
        public void InizializzaWizard()
        {
            SettaPanel();

            // _dtDispositivo is created in the constructor, so this branch only runs if it was
            // cleared elsewhere, and needs _conn to be set.
            if (_dtDispositivo == null)
            {
                _dtDispositivo = new DBLibrary.Dati.dtDispositivo(_conn.connectionString);
            }
            // The culture name is uppercased before it reaches the data object, so it-IT is passed
            // as IT-IT.
            _dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();

            // The instrument list is loaded only in multi-instrument mode; a preset id skips step
            // 1 entirely.
            if (_idDisp == System.Guid.Empty)
            {
                // A null table is bound as a null source. DoWork later casts this grid's
                // DataSource to a DataTable and walks its rows, so a load in list mode then fails
                // and is reported by DoWork's general catch.
                System.Data.DataTable dt = _dtDispositivo.DaiStrumentiHACCP();
                // Aggiunge colonna di selezione.
                if (dt != null)
                {
                    // SEL is added on the client, not in the query, and starts true so every
                    // instrument is included by default.
                    dt.Columns.Add("SEL", typeof(bool));
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["SEL"] = true;
                    }
                }
                // Binding raises wt_ElencoStrumenti_InitializeLayout, which needs the SEL column
                // added above as well as the queried columns.
                wt_ElencoStrumenti.DataSource = dt;
            }

            // Defaults to yesterday, the most recent day that should be complete; any time part of
            // Now is carried over.
            wt_init.Value = DateTime.Now.AddDays(-1);

            // Results from any earlier load are dropped so a reopened wizard starts empty;
            // VisualizzaStep will then also hide Excel and print.
            wt_HACCP.DataSource = null;
            wt_HACCP.Visible = false;
            // Moves from the step set by the caller to the next one: 0 becomes step 1, and 1
            // (preset mode) becomes step 2.
            GestioneStep(true);
        }

        /// <summary>
        /// iStep is the step before the one to show, because InizializzaWizard always advances by
        /// one; pass 0 to open on the instrument list.
        /// </summary>
        public void SettaPanel(System.Guid idDispositivo, DBLibrary.Connessione.DBConnection conn, int iStep )
        {
            // Fields are set directly, so the IDDisp and Connessione setters do not run. The
            // command bar stays visible, and _dtDispositivo keeps whatever connection string it
            // already had.
            _idDisp = idDispositivo;
            _conn = conn;
            _iStep = iStep;
            InizializzaWizard();
        }

        private void mn_Stampa_Click(object sender, System.EventArgs e)
        {
        }

        private void lblEsci_Click(object sender, System.EventArgs e)
        {
            ChiudiPanel();
        }


        /// <summary>
        /// Null until the user confirms dlgPrinter without Default; while it is null, the preview
        /// keeps the print document's own printer.
        /// </summary>
        private System.Drawing.Printing.PrinterSettings _printer = null;
        /// <summary>
        /// While this is null, the preview forces landscape instead of applying a saved page setup.
        /// </summary>
        private System.Drawing.Printing.PageSettings _pageSetting = null;
        
        /// <summary>
        /// Print settings chosen here are kept in fields and applied in
        /// wt_ElencoDati_InitializePrintPreview; cancelling the dialog keeps the previous choice,
        /// and "Default" clears it.
        /// </summary>
        private void lblStampa_Click(object sender, System.EventArgs e)
        {
            AlnoTia.Dlg.dlgPrinter dlg = new AlnoTia.Dlg.dlgPrinter();
            DialogResult dr = dlg.ShowDialog();
            // The preview opens whatever the dialog returns; only the saved settings depend on OK.
            if (dr == DialogResult.OK)
            {
                if (!dlg.Default)
                {
                    _printer = dlg.Printer;
                    _pageSetting = dlg.PageSetting;
                }
                else
                {
                    _printer = null;
                    _pageSetting = null;
                }
            }

            // A copy of the grid's layout is changed for paper, so the on-screen grid keeps its
            // colours and row selectors.
            Infragistics.Win.UltraWinGrid.UltraGridLayout UGLayout = new Infragistics.Win.UltraWinGrid.UltraGridLayout();
            UGLayout.CopyFrom(wt_HACCP.DisplayLayout);
            UGLayout.Appearance.BackColor = Color.Transparent;
            UGLayout.Appearance.BackColor2 = Color.Transparent;
            UGLayout.Override.RowSelectorHeaderAppearance.BackColor = Color.Transparent;

            foreach (UltraGridBand band in UGLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    column.Header.Appearance.BackColor = Color.Transparent;
                    column.Header.Appearance.ForeColor = Color.Black;
                    column.Header.Appearance.BorderColor = Color.Black;
                    column.CellAppearance.BackColor = Color.Transparent;
                    column.CellAppearance.BackColor2 = Color.Transparent;
                    column.CellAppearance.BorderColor = Color.Black;
                }
                // Zero row spacing, cell spacing and selector width remove the gaps the screen
                // layout uses.
                band.Override.RowSpacingBefore = 0;
                band.Override.CellSpacing = 0;
                band.Override.RowSelectorWidth = 0;
                band.Override.RowSelectorAppearance.BackColor = Color.White;
                band.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
                // Row selectors are turned off and width zero so the printed table starts at the
                // margin.
                band.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
                band.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            }
            // White cell backgrounds at layout level sit under the transparent column appearances
            // set in the loop.
            UGLayout.Override.CellAppearance.BackColor = Color.White;

            // Opening the preview raises the grid's InitializePrintPreview event, handled by
            // wt_ElencoDati_InitializePrintPreview, where the header, footer and saved settings
            // are applied.
            wt_HACCP.PrintPreview(UGLayout);
        }

        /// <summary>
        /// Writes the grid as bound, so when the no-data table is shown, that single message row is
        /// what gets exported.
        /// </summary>
        private void lblExcel_Click(object sender, System.EventArgs e)
        {
            if (saveFileExcel.ShowDialog() == DialogResult.OK)
            {
                // The dialog's filter only offers .xls, and the export goes to whatever path the
                // user confirmed.
                wt_ExcelExporter.Export(wt_HACCP, saveFileExcel.FileName);
            }
        }


        /// <summary>
        /// Styles wt_HACCP each time a new source is bound, both for the no-data table and for real
        /// results.
        /// </summary>
        private void wt_ElencoDati_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            UltraGrid grid;
            grid = (UltraGrid)sender;

            // These grid-level settings are reapplied on every bind and match what
            // wt_ElencoStrumenti_InitializeLayout applies to the instrument list.
            grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            // 18 pixels leaves room for the row selector image taken from icone.
            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Image 0 is the inactive marker that wt_ElencoDati_BeforeRowDeactivate restores, so
            // every row starts in that state.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;


            // Cells get a raised border and a vertical grey gradient. The selected-cell look below
            // uses the same colours, so selecting a cell does not change how it looks.
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Raised;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            // Transparent row and selected-row backgrounds let the cell gradient show through
            // whether or not a row is selected.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // One column means the placeholder table from ElencoDati_Show with only EV_DESCRI;
            // anything else must be the HACCP result with its Name, UdM, min, MAX and h00 to h23
            // columns, or the indexers throw.
            if (e.Layout.Bands[0].Columns.Count == 1)
            {
                e.Layout.Bands[0].Columns["EV_DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
            }
            else
            {
                // Multi-line cells with free automatic row sizing let long measure names wrap
                // instead of being cut.
                e.Layout.Bands[0].Override.CellMultiLine = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.RowSizing = RowSizing.AutoFree;
                e.Layout.Bands[0].Override.RowSizingArea = RowSizingArea.EntireRow;
                // Rows grow to fit wrapped text up to 5 lines, then stop.
                e.Layout.Bands[0].Override.RowSizingAutoMaxLines = 5;

                e.Layout.Bands[0].Columns["HACCP_Name"].Header.Caption = MDIMainForm.resourceMan.getString("pnlHACCP_Misura", "misura");
                e.Layout.Bands[0].Columns["HACCP_UdM"].Header.Caption = MDIMainForm.resourceMan.getString("pnlHACCP_UdM", "UdM");
                e.Layout.Bands[0].Columns["HACCP_min"].Header.Caption = MDIMainForm.resourceMan.getString("pnlHACCP_min", "min");
                e.Layout.Bands[0].Columns["HACCP_MAX"].Header.Caption = MDIMainForm.resourceMan.getString("pnlHACCP_MAX", "MAX");
                e.Layout.Bands[0].Columns["HACCP_h00"].Header.Caption = "00";
                e.Layout.Bands[0].Columns["HACCP_h01"].Header.Caption = "01";
                e.Layout.Bands[0].Columns["HACCP_h02"].Header.Caption = "02";
                e.Layout.Bands[0].Columns["HACCP_h03"].Header.Caption = "03";
                e.Layout.Bands[0].Columns["HACCP_h04"].Header.Caption = "04";
                e.Layout.Bands[0].Columns["HACCP_h05"].Header.Caption = "05";
                e.Layout.Bands[0].Columns["HACCP_h06"].Header.Caption = "06";
                e.Layout.Bands[0].Columns["HACCP_h07"].Header.Caption = "07";
                e.Layout.Bands[0].Columns["HACCP_h08"].Header.Caption = "08";
                e.Layout.Bands[0].Columns["HACCP_h09"].Header.Caption = "09";
                e.Layout.Bands[0].Columns["HACCP_h10"].Header.Caption = "10";
                e.Layout.Bands[0].Columns["HACCP_h11"].Header.Caption = "11";
                e.Layout.Bands[0].Columns["HACCP_h12"].Header.Caption = "12";
                e.Layout.Bands[0].Columns["HACCP_h13"].Header.Caption = "13";
                e.Layout.Bands[0].Columns["HACCP_h14"].Header.Caption = "14";
                e.Layout.Bands[0].Columns["HACCP_h15"].Header.Caption = "15";
                e.Layout.Bands[0].Columns["HACCP_h16"].Header.Caption = "16";
                e.Layout.Bands[0].Columns["HACCP_h17"].Header.Caption = "17";
                e.Layout.Bands[0].Columns["HACCP_h18"].Header.Caption = "18";
                e.Layout.Bands[0].Columns["HACCP_h19"].Header.Caption = "19";
                e.Layout.Bands[0].Columns["HACCP_h20"].Header.Caption = "20";
                e.Layout.Bands[0].Columns["HACCP_h21"].Header.Caption = "21";
                e.Layout.Bands[0].Columns["HACCP_h22"].Header.Caption = "22";
                e.Layout.Bands[0].Columns["HACCP_h23"].Header.Caption = "23";

                // The name column gets 300 and each of the 27 value columns gets 60, so a full row
                // is about 300 + 27 × 60 = 1920 pixels before padding.
                e.Layout.Bands[0].Columns["HACCP_Name"].Width = 300;
                e.Layout.Bands[0].Columns["HACCP_UdM"].Width =
                e.Layout.Bands[0].Columns["HACCP_MAX"].Width =
                e.Layout.Bands[0].Columns["HACCP_min"].Width =
                e.Layout.Bands[0].Columns["HACCP_h00"].Width =
                e.Layout.Bands[0].Columns["HACCP_h01"].Width =
                e.Layout.Bands[0].Columns["HACCP_h02"].Width =
                e.Layout.Bands[0].Columns["HACCP_h03"].Width =
                e.Layout.Bands[0].Columns["HACCP_h04"].Width =
                e.Layout.Bands[0].Columns["HACCP_h05"].Width =
                e.Layout.Bands[0].Columns["HACCP_h06"].Width =
                e.Layout.Bands[0].Columns["HACCP_h07"].Width =
                e.Layout.Bands[0].Columns["HACCP_h08"].Width =
                e.Layout.Bands[0].Columns["HACCP_h09"].Width =
                e.Layout.Bands[0].Columns["HACCP_h10"].Width =
                e.Layout.Bands[0].Columns["HACCP_h11"].Width =
                e.Layout.Bands[0].Columns["HACCP_h12"].Width =
                e.Layout.Bands[0].Columns["HACCP_h13"].Width =
                e.Layout.Bands[0].Columns["HACCP_h14"].Width =
                e.Layout.Bands[0].Columns["HACCP_h15"].Width =
                e.Layout.Bands[0].Columns["HACCP_h16"].Width =
                e.Layout.Bands[0].Columns["HACCP_h17"].Width =
                e.Layout.Bands[0].Columns["HACCP_h18"].Width =
                e.Layout.Bands[0].Columns["HACCP_h19"].Width =
                e.Layout.Bands[0].Columns["HACCP_h20"].Width =
                e.Layout.Bands[0].Columns["HACCP_h21"].Width =
                e.Layout.Bands[0].Columns["HACCP_h22"].Width =
                e.Layout.Bands[0].Columns["HACCP_h23"].Width = 60;
            }
        }


        /// <summary>
        /// Builds the two-line page header, the page-number footer and the page setup each time a
        /// preview opens.
        /// </summary>
        private void wt_ElencoDati_InitializePrintPreview(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintPreviewEventArgs e)
        {
            // The company record is read on every preview; if the table is empty the header falls
            // back to the fixed placeholder title.
            DBLibrary.Dati.dtAzienda dt = new DBLibrary.Dati.dtAzienda(_conn);
            // Only the first row of the company table is used; any further rows are ignored.
            System.Data.DataTable dtAzi = dt.Accedi();
            string header1 = "TITOLO";
            // The date comes from wt_init in the current culture's short format. If the resource
            // returns Report HACCP del {0}, an it-IT culture turns 5 March 2024 into Report HACCP
            // del 05/03/2024.
            string header2 = string.Format(MDIMainForm.resourceMan.getString("HACCP_ReportHeader", "Report HACCP del {0}"), ((DateTime)wt_init.Value).ToShortDateString() );
            if (dtAzi.Rows.Count > 0)
            {
                // Address parts are joined with single spaces; a missing value gives an empty
                // string, so it leaves a double space and no error.
                header1 = dtAzi.Rows[0]["NOME"].ToString() + " " + dtAzi.Rows[0]["INDIRIZZO"].ToString() + " " + dtAzi.Rows[0]["CAP"].ToString() + " " + dtAzi.Rows[0]["CITTA"].ToString()+ " " + dtAzi.Rows[0]["PROVINCIA"].ToString();
            }
            // The newline splits the header into the company line and the report line; with no
            // company row, the first line is TITOLO.
            string header = string.Format("{0} \n{1}", header1, header2);

            // Make the print to fit in a single page wide
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;

            // Set the Page Header text, alignment, and border style
            e.DefaultLogicalPageLayoutInfo.PageHeader = header;
            // -1 lets the grid size the header to fit its two lines of text.
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = -1;
            // The header is 14 points and centred; the footer keeps the default size but is italic
            // and right-aligned.
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Inset;

            // Set the Page Footer text, alignment, and border style
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            // <#> in the footer text is replaced by the page number; 30 is the footer's fixed
            // height.
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 30;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Inset;

            // The saved printer is applied before the page settings, so a saved page setup is set
            // on top of it.
            if (_printer != null)
            {
                //impostazione stampante selezionata
                e.PrintDocument.PrinterSettings = _printer;
            }
            if (_pageSetting != null)
            {
                //impostazione formato pagina selezionato
                e.PrintDocument.DefaultPageSettings = _pageSetting;
            }
            else
            {
                // With no saved page setup the wide 28-column hourly table is printed landscape.
                e.PrintDocument.DefaultPageSettings.Landscape = true;
            }

            // Margins are set after the page setup is chosen, so they also override a page setup
            // the user picked.
            e.PrintDocument.DefaultPageSettings.Margins.Bottom = e.PrintDocument.DefaultPageSettings.Margins.Left = e.PrintDocument.DefaultPageSettings.Margins.Top = e.PrintDocument.DefaultPageSettings.Margins.Right = 50;

            // For example, 5 March 2024 becomes HACCP_20240305, which sorts by date.
            e.PrintDocument.DocumentName = "HACCP_" + ((DateTime)wt_init.Value).ToString("yyyyMMdd");
        }


        /// <summary>
        /// Pairs with wt_ElencoDati_BeforeRowDeactivate so that the row last activated is the one
        /// that carries image 1.
        /// </summary>
        private void wt_ElencoDati_AfterRowActivate(object sender, EventArgs e)
        {
            UltraGrid grid;
            grid = (UltraGrid)sender;

            if (grid.ActiveRow != null)
            {
                // Image indexes refer to icone: 1 marks the active row, 0 is restored on
                // deactivation.
                grid.ActiveRow.RowSelectorAppearance.Image = 1;
            }
        }

        /// <summary>
        /// Runs before the active row changes, so ActiveRow is still the row being left and its
        /// marker goes back to image 0.
        /// </summary>
        private void wt_ElencoDati_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid grid;
            grid = (UltraGrid)sender;

            if (grid.ActiveRow != null)
            {
                grid.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }


        /// <summary>
        /// Cache for GetEditorsValueList; null until its first call and kept for the panel's
        /// lifetime.
        /// </summary>
        private Infragistics.Win.ValueList editorsValueList;
        /// <summary>
        /// Built once and cached in editorsValueList; later calls return the same list. The
        /// UltraDropDown it creates is added to this panel's Controls and stays there.
        /// </summary>
        private Infragistics.Win.ValueList GetEditorsValueList()
        {
            // check if we already have one
            if (editorsValueList != null)
            {
                return editorsValueList;
            }

            Infragistics.Win.EmbeddableEditorBase     editor;
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings editorOwner;
            Infragistics.Win.ValueList                valueList;

            // create it
            editorsValueList = new Infragistics.Win.ValueList();

            // populate it
            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // The text, colour and font items are added with only their text, so that text is also
            // their data value; the later items use the editor itself as the data value. Every
            // item's Tag holds its editor.
            editorOwner.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add("Text Editor").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(System.Drawing.Color);
            editor = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add("Color").Tag = editor;

            valueList = new Infragistics.Win.ValueList();

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(string);

            // The font list is read from FontFamily.Families, so it reflects the fonts installed
            // when the list is first built.
            for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++)
            {
                valueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);
            }

            editorOwner.ValueList = valueList;

            editor = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add("Font").Tag = editor;

            
            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(decimal);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            // The mask is set after the editor is built, on the same settings object that the
            // editor's owner reads.
            editorOwner.MaskInput = "$ -nn,nnn,nnn.nn";
            this.editorsValueList.ValueListItems.Add(editor, "Currency").Tag = editor;
            

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(double);
            // Unlike the currency, integer, IPv4 and phone items, this mask is set before the
            // editor is built.
            editorOwner.MaskInput = "-nnnnnnnn.nnnn";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Double").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            editorOwner.MaskInput = "-nnnnnnnn";
            this.editorsValueList.ValueListItems.Add(editor, "Integer").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            // Backslashes make the dots literal separators between the four three-digit groups.
            editorOwner.MaskInput = @"nnn\.nnn\.nnn\.nnn";
            this.editorsValueList.ValueListItems.Add(editor, "IPv4 Address").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            editorOwner.MaskInput = "(###) ###-####";
            this.editorsValueList.ValueListItems.Add(editor, "Phone").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(bool);

            valueList = new Infragistics.Win.ValueList();
            // A bool-typed combo offering true and false as Yes and No; the next item offers the
            // same two values as an option set.
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");
            editorOwner.ValueList = valueList;

            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down Yes/No Options").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(bool);

            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");
            editorOwner.ValueList = valueList;

            editor = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Yes/No Option Set").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "True/False Checkbox").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            ((Infragistics.Win.CheckEditor)editor).ThreeState = true;
            this.editorsValueList.ValueListItems.Add(editor, "True/False/DBNull Checkbox").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(System.DateTime);
            // Month-first mask, unlike the day-first mask on wt_init.
            editorOwner.MaskInput = "mm/dd/yyyy";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Date").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(System.DateTime);
            // A masked editor rather than a DateTimeEditor, so only the time part is typed.
            editorOwner.MaskInput = "hh:mm:ss tt";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Time").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(System.DateTime);
            editorOwner.MaskInput = "dd/mm/yy hh:mm:ss";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Date & Time").Tag = editor;

            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwner.DataType = typeof(int);
            editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add( editor, "Progress Bar").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

            valueList = new Infragistics.Win.ValueList();
            // Values 0 to 5 are stored as int, matching the DataType the owner receives just
            // after.
            valueList.ValueListItems.Add(0, "Zero");
            valueList.ValueListItems.Add(1, "One");
            valueList.ValueListItems.Add(2, "Two");
            valueList.ValueListItems.Add(3, "Three");
            valueList.ValueListItems.Add(4, "Four");
            valueList.ValueListItems.Add(5, "Five");

            editorOwner.ValueList = valueList;
            editorOwner.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down using ValueList").Tag = editor;


            editorOwner = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

            Infragistics.Win.UltraWinGrid.UltraDropDown ddl = new Infragistics.Win.UltraWinGrid.UltraDropDown();

            // The drop-down is hidden, so it only appears through the combo editor that uses it as
            // its value list.
            ddl.Visible = false;
            this.Controls.Add(ddl);

            // The four Records take the next four ids from the shared counter, so their values
            // depend on how many Records were created before.
            ddl.DataSource = new pnlHACCP.Record[]
				{
					new pnlHACCP.Record("Cust 1"),
					new pnlHACCP.Record("Cust 2"),
					new pnlHACCP.Record("Cust 3"),
					new pnlHACCP.Record("Cust 4"),
				};

            // The combo stores the chosen Record's ID and shows its Data.
            ddl.ValueMember = "ID";
            ddl.DisplayMember = "Data";

            ddl.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            ddl.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            ddl.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;

            editorOwner.ValueList = ddl;
            editorOwner.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwner));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down using UltraDropDown").Tag = editor;

            return editorsValueList;
        }

        /// <summary>
        /// Styles the instrument list when InizializzaWizard binds it, then captions or hides its
        /// columns by name. IDDISPOSITIVO is hidden, but it stays in the bound DataTable, where
        /// DoWork reads it for ticked rows.
        /// </summary>
        private void wt_ElencoStrumenti_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                Infragistics.Win.UltraWinGrid.UltraGrid grid;
                grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

                grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
                grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
                grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

                e.Layout.Override.RowSelectorWidth = 18;
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

                // Five pixels before each row and two between cells separate the instruments.
                // CellPadding 0 on the band overrides the designer's 3.
                e.Layout.Bands[0].Override.RowSpacingBefore = 5;
                e.Layout.Bands[0].Override.CellSpacing = 2;
                e.Layout.Bands[0].Override.CellPadding = 0;

                
                e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
                e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;


                e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Raised;
                e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
 
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
                // Selected and active rows are bold here, unlike the results grid, where selected
                // cells stay regular.
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
                e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

                // Grid column names must match the columns returned by DaiStrumentiHACCP plus the
                // added SEL; a missing one throws and is reported by the catch below.
                this.wt_ElencoStrumenti.DisplayLayout.Bands[0].Columns["IDDISPOSITIVO"].Hidden =
                this.wt_ElencoStrumenti.DisplayLayout.Bands[0].Columns["NOME"].Hidden = true;

                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
                e.Layout.Bands[0].Columns["STRUMENTO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Strumento", "Strumento");
                // An empty caption and a width of 30 leave just enough room for the SEL checkbox.
                e.Layout.Bands[0].Columns["SEL"].Header.Caption = string.Empty;
                e.Layout.Bands[0].Columns["SEL"].Width = 30;
            }
            catch (Exception ex)
            {
                // Layout errors are shown to the user instead of being raised from the grid event,
                // so the panel stays open.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlStorico_ErrLayout", "Attenzione: errore nel caricamento del layout dell'elenco strumenti. ErrMsg: ") + ex.Message);
            }
        }

        /// <summary>
        /// Runs on every attempt to edit a cell of the instrument list, whichever column it is in.
        /// </summary>
        private void wt_ElencoStrumenti_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGridCell ActiveCell = this.wt_ElencoStrumenti.ActiveCell;
            if (ActiveCell == null)
            {
                return;
            }

            // If the cell has no UI element, for example when scrolled out of view, editing is
            // left to proceed.
            Infragistics.Win.UltraWinGrid.CellUIElement activeCellElement = (Infragistics.Win.UltraWinGrid.CellUIElement)ActiveCell.GetUIElement(this.wt_ElencoStrumenti.ActiveRowScrollRegion, this.wt_ElencoStrumenti.ActiveColScrollRegion);
            if (activeCellElement == null)
            {
                return;
            }

            // In front of the special cell
            if (ActiveCell.Column.Key != "SEL")
            {
                // Cancel the operation
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Called by Calcola before the progress overlay appears, and public so a host can hide the
        /// steps too.
        /// </summary>
        public void HideStep()
        {
            // Hides both step panels without changing _iStep; VisualizzaStep shows the right one
            // again.
            pnlStep1.Visible = pnlStep2.Visible = false;
        }

        /// <summary>
        /// Starts a load for the current date and selection; Calcola ignores the click if a load is
        /// already running.
        /// </summary>
        private void lblRicalcola_Click(object sender, System.EventArgs e)
        {
            Calcola();
        }

        /// <summary>
        /// Set on the worker thread after an abort and read on the UI thread in RunWorkerCompleted;
        /// both DoWork and RunWorkerCompleted set it back to false.
        /// </summary>
        bool _bHideAll = false;

        /// <summary>
        /// Worker body: builds the array of instrument ids, loads the readings for wt_init's day
        /// and passes them to the UI thread.
        /// </summary>
        private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Kept so lblEsciElaborazione_Click can abort this exact thread; BackgroundWorker runs
            // DoWork on a pool thread, so the field only holds a valid target while the worker is
            // busy.
            _worker = Thread.CurrentThread;
            _bHideAll = false;
            try
            {
                Guid[] selected = null;
                // A preset instrument overrides the list, so in that mode the selection grid is
                // never read and may have no DataSource.
                if (_idDisp != Guid.Empty )
                {
                    selected = new Guid[] { _idDisp };
                }
                else
                {
                    ArrayList alistStrumenti = new ArrayList();
                    // The DataSource is cast straight to DataTable, so the list grid must still
                    // hold the table that InizializzaWizard bound.
                    System.Data.DataTable dt = (DataTable)this.wt_ElencoStrumenti.DataSource;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The cast assumes SEL is never DBNull; InizializzaWizard sets it to true
                        // on every row when the column is created, and the grid only lets the user
                        // toggle it.
                        if ((bool)dr["SEL"])
                        {
                            // Ids are taken from IDDISPOSITIVO as stored, without conversion.
                            alistStrumenti.Add(dr["IDDISPOSITIVO"]);
                        }
                    }
                    // ToArray(typeof(Guid)) requires every IDDISPOSITIVO to be a boxed Guid; if
                    // none is ticked the array is empty, not null, and is still passed to
                    // DaiHACCP.
                    selected = (Guid[])alistStrumenti.ToArray(typeof(Guid));
                }

                // Runs on the worker thread and reads wt_init.Value and
                // wt_ElencoStrumenti.DataSource from there, so the grid source and date must not
                // be changed while the worker is busy.
                _dsDati = _dtDispositivo.DaiHACCP(selected, (System.DateTime)wt_init.Value );
                // The grid is bound on the UI thread through ElencoDati_Show, which marshals with
                // BeginInvoke; the result may reach the grid after RunWorkerCompleted has already
                // run.
                ElencoDati_Show(true);
            }
            catch (ThreadAbortException )
            {
                // ResetAbort stops the abort from rethrowing at the end of the catch, so DoWork
                // returns normally and RunWorkerCompleted still runs and hides the progress panel.
                Thread.ResetAbort();
                // Read by RunWorkerCompleted to show the abort warning and hide the grid; it is
                // reset at the start of each run so a prior abort does not leak into the next.
                _bHideAll = true;
            }
            catch (Exception ex)
            {
                // Restores the step panels through the UI thread and reports the load error.
                ElencoDati_Show(false);
                // MessageBox.Show runs on the worker thread and blocks it, so RunWorkerCompleted,
                // which hides the progress overlay, waits until the user closes the message.
                MessageBox.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void wt_lavoratore_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork, including after an abort.
            this.pnlAvanzamentoComandi.Visible = false;
            if (_bHideAll)
            {
                // After an abort _dsDati may hold old or partial data, so the grid is hidden
                // rather than showing it.
                wt_HACCP.Visible = false;
                MessageBox.Show(MDIMainForm.resourceMan.getString("STORICO_ABORT", "ATTENZIONE: operazione abortita dall'utente, impossibile visualizzare i dati."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Cleared here as well as at the start of DoWork, so both ends of a run leave it
            // false.
            _bHideAll = false;
        }

        private void lblEsciElaborazione_Click(object sender, System.EventArgs e)
        {
            // Aborts only when a run is in progress and its thread has been recorded; the text
            // tells the user to wait because the abort takes effect only when the worker thread is
            // interrupted.
            if (wt_lavoratore.IsBusy && _worker != null)
            {
                wt_info.Text = MDIMainForm.resourceMan.getString("wt_StrumentoStorico_abort", "Annullamento dell'elaborazione in corso. Attendere prego ...");
                wt_info.Visible = true;
                // Thread.Abort raises ThreadAbortException inside DoWork, where its first catch
                // handles it.
                _worker.Abort();
            }
        }


        /// <summary>
        /// Same signature as ElencoDati_Show, so the method can queue itself through BeginInvoke.
        /// </summary>
        private delegate void ElencoDati_ShowCbk(bool bShow);
        /// <summary>
        /// With bShow true, the latest _dsDati is bound and the results grid is shown; with false,
        /// the grid is hidden and nothing is bound.
        /// </summary>
        private void ElencoDati_Show(bool bShow)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (this.InvokeRequired)
            {
                // Re-enters this same method on the control's thread; BeginInvoke does not wait,
                // so DoWork finishes without waiting for the grid to be bound.
                ElencoDati_ShowCbk d = new ElencoDati_ShowCbk(ElencoDati_Show);
                this.BeginInvoke(d, new object[] { bShow });
            }
            else
            {
                if (bShow)
                {
                    // With no tables the grid gets a one-column table named EV_DESCRI holding a
                    // message row; wt_ElencoDati_InitializeLayout detects this case by its single
                    // column.
                    if (_dsDati.Tables.Count == 0)
                    {
                        System.Data.DataTable dt = new DataTable();
                        dt.Columns.Add("EV_DESCRI", typeof(string));
                        dt.Rows.Add(new object[] { MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun dato!") });
                        this.wt_HACCP.DataSource = dt;
                    }
                    else
                    {
                        // The grid builds its bands from the DataSet, and
                        // wt_ElencoDati_InitializeLayout then expects the HACCP_ columns in band
                        // 0.
                        this.wt_HACCP.DataSource = _dsDati;
                    }
                }
                ((Control)wt_HACCP).Visible = bShow;
                // Called after wt_HACCP.Visible changes because VisualizzaStep copies that flag to
                // the Excel and print buttons, hiding them while no data is shown.
                VisualizzaStep();
            }
        }

        /// <summary>
        /// Public entry for starting a load; hosts can call it after SettaPanel, and
        /// lblRicalcola_Click calls it from the header.
        /// </summary>
        public void Calcola()
        {
            // One load at a time; RunWorkerAsync throws if the worker is already busy.
            if (wt_lavoratore.IsBusy)
            {
                return;
            }
            // Both step panels are hidden so the progress panel shows on its own; ElencoDati_Show
            // makes step 2 visible again through VisualizzaStep once data arrives.
            HideStep();
            // Print shows only if already on step 2; VisualizzaStep later sets it from
            // wt_HACCP.Visible once ElencoDati_Show runs.
            this.lblStampa.Visible = this._iStep == 2;

            // Clears and hides any abort message left by a previous run.
            wt_info.Text = string.Empty;
            wt_info.Visible = false;

            pnlAvanzamentoComandi.Visible = true;
            // Refresh paints the progress panel at once, before the worker starts and the UI
            // thread returns to the message loop.
            pnlAvanzamentoComandi.Refresh();
            // Returns at once; DoWork then runs on a pool thread while the UI thread goes back to
            // its message loop.
            wt_lavoratore.RunWorkerAsync();
        }
    }
}
