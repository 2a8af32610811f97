/*
 * Hosts an instrument's SD card screen: a caption strip with an exit button and an icon sits above
 * a list bar whose two groups embed a history panel (key STORICO) and an SD card import panel (key
 * IMPORT). The constructor builds the controls, stores the connection and runs SettaPanel, which
 * localises texts and configures both child panels. Callers then push the ids, series and mode
 * through the setters, which also forward them to the child panels. A one-shot timer makes the
 * history panel compute after construction, and selecting the import group makes the import panel
 * recalculate for the current module and series.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using DBLibrary.Connessione;
using AlnoTia.pnl;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Descrizione di riepilogo per pnlSDCard_Strumento.
    /// </summary>    
    public class pnlSDCard_Strumento : wt_panel
    {
        // ----------------------------------------------------
        #region DATI LOCALI
        // ----------------------------------------------------        
        /// <summary>
        /// Variabile locale connessione database
        /// </summary>
        private DBConnection			_conn;
        /// <summary>
        /// Guid of the instrument, handed to the history panel when not in datalogger mode; it
        /// stays Guid.Empty until IDStrumento is set.
        /// </summary>
        private Guid				_idStrumento = Guid.Empty;
        /// <summary>
        /// Series passed to the import panel, together with the module id, each time the import
        /// group is selected; it stays empty until Serie is set.
        /// </summary>
        private string				_serie = String.Empty;
        /// <summary>
        /// Chooses which id SettaPanel hands to the history panel: the SQLite long id when true,
        /// the Guid otherwise.
        /// </summary>
        private bool				_bOnlyDatalogger = false;
        /// <summary>
        /// Contiene l'ID dello strumento memorizzato nel database SQLite
        /// </summary>
        private long				_IDStrumentoSQLite = 0;
        private System.Windows.Forms.Panel pnlWork;
        /// <summary>
        /// IDModulo selezionato
        /// </summary>
        private object				_idModulo;
        private Panel panel1;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
        private Infragistics.Win.Misc.UltraLabel wt_lblConnection;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private ImageList imgConn;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_MonitoraggioStrumento;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_MonitoraggioContainer;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
        private ImageList imgToolBar;
        private pnlSDCard_Import pnlImport;
        private pnlStrumento_Storico pnlStorico;
        private ImageList imgEnabled;
        private ImageList imgDisabled;
        /// <summary>
        /// One-shot timer: InitializeComponent enables it with a 1 ms interval, and its first tick
        /// switches it off.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        // ----------------------------------------------------
        #endregion


        // ----------------------------------------------------
        #region COSTRUTTORE
        // ----------------------------------------------------
        public pnlSDCard_Strumento(DBConnection conn)
        {            
            // The controls must exist before SettaPanel and HideStep touch pnlStorico, pnlImport
            // and the explorer bar groups.
            InitializeComponent();

            _conn			= conn;
            this.Tipo		= "SDCARD_DATI";
            this.Modificato	= false;
            // This runs before any setter can be called, so SettaPanel sees the defaults
            // (OnlyDatalogger false, empty Guid, SQLite id 0); the real ids reach the history
            // panel later through the IDStrumento and IDStrumentoDL setters.
            this.SettaPanel();
            // Il primo step va nascosto perchè nascosto e visibile sono permessi solo agli strumenti
            // e non ai dataloggers
            pnlStorico.HideStep();
        }
        // ----------------------------------------------------
        #endregion

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The image lists, tooltip manager and timer were created with the components
            // container, so they are released here only on explicit disposal.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Codice generato da Progettazione componenti

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSDCard_Strumento));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            this.wt_MonitoraggioContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.pnlStorico = new AlnoTia.pnl.pnlStrumento_Storico();
            this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.pnlImport = new AlnoTia.pnl.pnlSDCard_Import();
            this.imgToolBar = new System.Windows.Forms.ImageList(this.components);
            this.imgConn = new System.Windows.Forms.ImageList(this.components);
            this.pnlWork = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wt_MonitoraggioStrumento = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblConnection = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgEnabled = new System.Windows.Forms.ImageList(this.components);
            this.imgDisabled = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.wt_MonitoraggioContainer.SuspendLayout();
            this.ultraExplorerBarContainerControl1.SuspendLayout();
            this.pnlWork.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_MonitoraggioStrumento)).BeginInit();
            this.wt_MonitoraggioStrumento.SuspendLayout();
            this.pnlCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // wt_MonitoraggioContainer
            // 
            this.wt_MonitoraggioContainer.Controls.Add(this.pnlStorico);
            this.wt_MonitoraggioContainer.Location = new System.Drawing.Point(1, 28);
            this.wt_MonitoraggioContainer.Name = "wt_MonitoraggioContainer";
            this.wt_MonitoraggioContainer.Size = new System.Drawing.Size(768, 391);
            this.wt_MonitoraggioContainer.TabIndex = 1;
            // 
            // pnlStorico
            // 
            this.pnlStorico.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStorico.Connessione = null;
            this.pnlStorico.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStorico.Location = new System.Drawing.Point(0, 0);
            this.pnlStorico.Modificato = false;
            this.pnlStorico.Name = "pnlStorico";
            this.pnlStorico.Size = new System.Drawing.Size(768, 391);
            this.pnlStorico.TabIndex = 0;
            this.pnlStorico.Tipo = "";
            // 
            // ultraExplorerBarContainerControl1
            // 
            this.ultraExplorerBarContainerControl1.Controls.Add(this.pnlImport);
            this.ultraExplorerBarContainerControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
            this.ultraExplorerBarContainerControl1.Size = new System.Drawing.Size(768, 391);
            this.ultraExplorerBarContainerControl1.TabIndex = 4;
            this.ultraExplorerBarContainerControl1.Visible = false;
            // 
            // pnlImport
            // 
            this.pnlImport.Auto = false;
            this.pnlImport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.pnlImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlImport.Location = new System.Drawing.Point(0, 0);
            this.pnlImport.Modificato = false;
            this.pnlImport.Name = "pnlImport";
            this.pnlImport.Size = new System.Drawing.Size(768, 391);
            this.pnlImport.TabIndex = 1;
            this.pnlImport.Tipo = "SDCARD_IMPORT";
            this.pnlImport.AggiornamentoRichiesto += new AlnoTia.pnl.wt_panel.AggiornamentoElencoEvent(this.pnlImport_AggiornamentoRichiesto);
            // 
            // imgToolBar
            // 
            this.imgToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolBar.ImageStream")));
            this.imgToolBar.TransparentColor = System.Drawing.Color.Transparent;
            this.imgToolBar.Images.SetKeyName(0, "Esci.ico");
            this.imgToolBar.Images.SetKeyName(1, "EsciHT.ico");
            // 
            // imgConn
            // 
            this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
            this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
            this.imgConn.Images.SetKeyName(0, "icostato-display-SD.jpg");
            // 
            // pnlWork
            // 
            this.pnlWork.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlWork.Controls.Add(this.panel1);
            this.pnlWork.Controls.Add(this.pnlCaption);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 0);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(770, 477);
            this.pnlWork.TabIndex = 31;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.wt_MonitoraggioStrumento);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(770, 447);
            this.panel1.TabIndex = 49;
            // 
            // wt_MonitoraggioStrumento
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_MonitoraggioStrumento.Appearance = appearance1;
            this.wt_MonitoraggioStrumento.Controls.Add(this.wt_MonitoraggioContainer);
            this.wt_MonitoraggioStrumento.Controls.Add(this.ultraExplorerBarContainerControl1);
            this.wt_MonitoraggioStrumento.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraExplorerBarGroup1.Container = this.wt_MonitoraggioContainer;
            ultraExplorerBarGroup1.Key = "STORICO";
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            appearance2.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            ultraExplorerBarGroup1.Settings.AppearancesLarge.Appearance = appearance2;
            appearance3.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            ultraExplorerBarGroup1.Settings.AppearancesSmall.Appearance = appearance3;
            ultraExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup1.Text = "storico";
            ultraExplorerBarGroup3.Container = this.ultraExplorerBarContainerControl1;
            ultraExplorerBarGroup3.Key = "IMPORT";
            ultraExplorerBarGroup3.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup3.Text = "Importa da SD Card";
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup3};
            this.wt_MonitoraggioStrumento.Groups.AddRange(ultraExplorerBarGroup2);
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop37Bright;
            appearance16.FontData.BoldAsString = "True";
            appearance16.FontData.Name = "Microsoft Sans Serif";
            appearance16.FontData.SizeInPoints = 9F;
            appearance16.ForeColor = System.Drawing.Color.White;
            this.wt_MonitoraggioStrumento.GroupSettings.AppearancesSmall.HeaderAppearance = appearance16;
            appearance17.BorderColor = System.Drawing.Color.Transparent;
            appearance17.BorderColor2 = System.Drawing.Color.Transparent;
            this.wt_MonitoraggioStrumento.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance17;
            this.wt_MonitoraggioStrumento.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_MonitoraggioStrumento.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.wt_MonitoraggioStrumento.Location = new System.Drawing.Point(0, 0);
            this.wt_MonitoraggioStrumento.Name = "wt_MonitoraggioStrumento";
            this.wt_MonitoraggioStrumento.ShowDefaultContextMenu = false;
            this.wt_MonitoraggioStrumento.Size = new System.Drawing.Size(770, 447);
            this.wt_MonitoraggioStrumento.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.wt_MonitoraggioStrumento.TabIndex = 34;
            this.wt_MonitoraggioStrumento.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_MonitoraggioStrumento.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_MonitoraggioStrumento.SelectedGroupChanged += new Infragistics.Win.UltraWinExplorerBar.SelectedGroupChangedEventHandler(this.wt_MonitoraggioStrumento_SelectedGroupChanged);
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCaption.Controls.Add(this.wt_lblEsci);
            this.pnlCaption.Controls.Add(this.wt_lblConnection);
            this.pnlCaption.Controls.Add(this.wt_caption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(770, 30);
            this.pnlCaption.TabIndex = 48;
            // 
            // wt_lblEsci
            // 
            this.wt_lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance18.Image = resources.GetObject("appearance6.Image");
            this.wt_lblEsci.Appearance = appearance18;
            this.wt_lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance28.Image = resources.GetObject("appearance7.Image");
            this.wt_lblEsci.HotTrackAppearance = appearance28;
            this.wt_lblEsci.ImageList = this.imgToolBar;
            this.wt_lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_lblEsci.Location = new System.Drawing.Point(690, 1);
            this.wt_lblEsci.Name = "wt_lblEsci";
            this.wt_lblEsci.Size = new System.Drawing.Size(33, 26);
            this.wt_lblEsci.TabIndex = 29;
            this.wt_lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // wt_lblConnection
            // 
            this.wt_lblConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance31.Image = "icostato-display-SD.jpg";
            this.wt_lblConnection.Appearance = appearance31;
            this.wt_lblConnection.ImageList = this.imgConn;
            this.wt_lblConnection.ImageSize = new System.Drawing.Size(43, 28);
            this.wt_lblConnection.Location = new System.Drawing.Point(726, 0);
            this.wt_lblConnection.Name = "wt_lblConnection";
            this.wt_lblConnection.Size = new System.Drawing.Size(43, 28);
            this.wt_lblConnection.TabIndex = 29;
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance32.ForeColor = System.Drawing.Color.White;
            appearance32.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance32;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(4, 2);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(628, 22);
            this.wt_caption.TabIndex = 26;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.WrapText = false;
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            // 
            // imgEnabled
            // 
            this.imgEnabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgEnabled.ImageStream")));
            this.imgEnabled.TransparentColor = System.Drawing.Color.Magenta;
            this.imgEnabled.Images.SetKeyName(0, "");
            this.imgEnabled.Images.SetKeyName(1, "");
            this.imgEnabled.Images.SetKeyName(2, "");
            this.imgEnabled.Images.SetKeyName(3, "");
            this.imgEnabled.Images.SetKeyName(4, "");
            this.imgEnabled.Images.SetKeyName(5, "");
            this.imgEnabled.Images.SetKeyName(6, "");
            this.imgEnabled.Images.SetKeyName(7, "");
            this.imgEnabled.Images.SetKeyName(8, "");
            this.imgEnabled.Images.SetKeyName(9, "");
            this.imgEnabled.Images.SetKeyName(10, "");
            this.imgEnabled.Images.SetKeyName(11, "");
            this.imgEnabled.Images.SetKeyName(12, "");
            this.imgEnabled.Images.SetKeyName(13, "");
            this.imgEnabled.Images.SetKeyName(14, "");
            this.imgEnabled.Images.SetKeyName(15, "");
            this.imgEnabled.Images.SetKeyName(16, "");
            this.imgEnabled.Images.SetKeyName(17, "18.jpg");
            this.imgEnabled.Images.SetKeyName(18, "19.jpg");
            this.imgEnabled.Images.SetKeyName(19, "20.jpg");
            this.imgEnabled.Images.SetKeyName(20, "21.jpg");
            this.imgEnabled.Images.SetKeyName(21, "22.jpg");
            this.imgEnabled.Images.SetKeyName(22, "23.jpg");
            this.imgEnabled.Images.SetKeyName(23, "24.jpg");
            this.imgEnabled.Images.SetKeyName(24, "25.jpg");
            this.imgEnabled.Images.SetKeyName(25, "26.jpg");
            this.imgEnabled.Images.SetKeyName(26, "27.jpg");
            this.imgEnabled.Images.SetKeyName(27, "28.jpg");
            // 
            // imgDisabled
            // 
            this.imgDisabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgDisabled.ImageStream")));
            this.imgDisabled.TransparentColor = System.Drawing.Color.Magenta;
            this.imgDisabled.Images.SetKeyName(0, "1.jpg");
            this.imgDisabled.Images.SetKeyName(1, "2.jpg");
            this.imgDisabled.Images.SetKeyName(2, "3.jpg");
            this.imgDisabled.Images.SetKeyName(3, "4.jpg");
            this.imgDisabled.Images.SetKeyName(4, "5.jpg");
            this.imgDisabled.Images.SetKeyName(5, "6.jpg");
            this.imgDisabled.Images.SetKeyName(6, "8.jpg");
            this.imgDisabled.Images.SetKeyName(7, "9.jpg");
            this.imgDisabled.Images.SetKeyName(8, "10.JPG");
            this.imgDisabled.Images.SetKeyName(9, "11.JPG");
            this.imgDisabled.Images.SetKeyName(10, "12.JPG");
            this.imgDisabled.Images.SetKeyName(11, "7.jpg");
            this.imgDisabled.Images.SetKeyName(12, "4A.jpg");
            this.imgDisabled.Images.SetKeyName(13, "13.jpg");
            this.imgDisabled.Images.SetKeyName(14, "14.jpg");
            this.imgDisabled.Images.SetKeyName(15, "15.jpg");
            this.imgDisabled.Images.SetKeyName(16, "16.jpg");
            this.imgDisabled.Images.SetKeyName(17, "18.jpg");
            this.imgDisabled.Images.SetKeyName(18, "19.jpg");
            this.imgDisabled.Images.SetKeyName(19, "20.jpg");
            this.imgDisabled.Images.SetKeyName(20, "21.jpg");
            this.imgDisabled.Images.SetKeyName(21, "22.jpg");
            this.imgDisabled.Images.SetKeyName(22, "23.jpg");
            this.imgDisabled.Images.SetKeyName(23, "24.jpg");
            this.imgDisabled.Images.SetKeyName(24, "25.jpg");
            this.imgDisabled.Images.SetKeyName(25, "26.jpg");
            this.imgDisabled.Images.SetKeyName(26, "27.jpg");
            this.imgDisabled.Images.SetKeyName(27, "28.jpg");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pnlSDCard_Strumento
            // 
            this.Controls.Add(this.pnlWork);
            this.Name = "pnlSDCard_Strumento";
            this.Size = new System.Drawing.Size(770, 477);
            this.wt_MonitoraggioContainer.ResumeLayout(false);
            this.ultraExplorerBarContainerControl1.ResumeLayout(false);
            this.pnlWork.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_MonitoraggioStrumento)).EndInit();
            this.wt_MonitoraggioStrumento.ResumeLayout(false);
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // ----------------------------------------------------
        #region METODI LOCALI        
        // ----------------------------------------------------
        
        private void SettaPanel()
        {
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo panelInfoTTI;

            panelInfoTTI = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            panelInfoTTI.ToolTipText = AlnoTia.MDIMainForm.resourceMan.getString("ToolTip_Esci","Esci");
            this.toolTipPanel.SetUltraToolTip(this.wt_lblEsci, panelInfoTTI);

            // These keys must match the Key values given to the groups in InitializeComponent, and
            // so must the "IMPORT" check in the group-change handler.
            this.wt_MonitoraggioStrumento.Groups["STORICO"].Text = AlnoTia.MDIMainForm.resourceMan.getString("pnlSDCard_Strumento_Storico","Storico");
            this.wt_MonitoraggioStrumento.Groups["IMPORT"].Text = AlnoTia.MDIMainForm.resourceMan.getString("pnlSDCard_Strumento_Importa", "Importa da SD Card");

            // In datalogger mode the history is keyed by the long SQLite id; otherwise it is keyed
            // by the instrument Guid.
            if (this.OnlyDatalogger)
            {
                this.pnlStorico.SettaPanel(_IDStrumentoSQLite, _conn, pnlStrumento_Storico.enmFormatoData_Storico.ValueTime);
            }
            else
            {
                this.pnlStorico.SettaPanel(_idStrumento, _conn, pnlStrumento_Storico.enmFormatoData_Storico.ValueTime);
            }

            this.pnlStorico.IsSDCard = true;

            this.pnlImport.ShowBtnClose = false;
            this.pnlImport.StepInit		= 0;
            // The import panel gets the UI culture name in upper case, so for example "it-IT" is
            // passed as "IT-IT".
            this.pnlImport.SettaPanel(true,_conn,AlnoTia.MDIMainForm.resourceMan.Culture.Name.ToUpper(),pnlSDCard_Import.TipoProgress.ValueTime);

        }



        private void lblEsci_Click(object sender, System.EventArgs e)
        {
            // ChiudiPanel is inherited from wt_panel; the exit label is the only close control
            // here, since the import panel's own close button is hidden.
            this.ChiudiPanel();
        }


        private void wt_MonitoraggioStrumento_SelectedGroupChanged(object sender, Infragistics.Win.UltraWinExplorerBar.GroupEventArgs e)
        {
            // Only the import group triggers work here; returning to the history group recomputes
            // nothing, because the timer computes the history once.
            if (e.Group.Key == "IMPORT")
            {
                // IDModulo must be set before the user opens this group, because ToString is
                // called on _idModulo directly; the module id goes over as text, together with the
                // series.
                this.pnlImport.Ricalcola(this._idModulo.ToString(),this._serie);
            }
        }

        #endregion
        // ----------------------------------------------------


        #region PROPRIETA' PUBBLICHE
        // ----------------------------------------------------            
        /// <summary>
        /// Settaggio titolo pannello
        /// </summary>
        public String Caption
        {
            get{return this.wt_caption.Text;}
            set{this.wt_caption.Text = value;}
        }


        /// <summary>
        /// Connessione SQL-Server
        /// </summary>
        public DBConnection Connessione
        {
            set
            {
                _conn					= value;
                // Forwarded to both child panels so that all three use the same connection.
                this.pnlImport.Connessione	= value;
                this.pnlStorico.Connessione	= value;
            }
        }


        /// <summary>
        /// Se TRUE è un pannello relativo ad un datalogger
        /// </summary>
        public bool OnlyDatalogger
        {
            get
            {
                return this._bOnlyDatalogger;
            }
            set
            {
                // Forwarded to both child panels, but SettaPanel is not rerun, so its choice
                // between the two ids is not redone.
                this._bOnlyDatalogger		= value;
                this.pnlImport.OnlyDatalogger = value;
                this.pnlStorico.OnlyDatalogger = value;
            }
        }


        public Guid IDStrumento
        {
            set
            {
                _idStrumento = value;
                // The history panel gets the Guid directly, which replaces the empty value
                // SettaPanel passed during construction.
                pnlStorico.IDDispositivo = this._idStrumento;
            }
        }

        public long IDStrumentoDL
        {
            set
            {
                _IDStrumentoSQLite = value;
                // Same as IDStrumento, but for the datalogger's long SQLite id.
                pnlStorico.IDDispositivoDL = this._IDStrumentoSQLite;
            }
        }

        public object IDModulo
        {
            // Write-only; the value is kept as object and turned into text only when the import
            // group is selected.
            set{this._idModulo = value;}
        }


        public String Serie
        {
            set
            {
                this._serie = value;
            }
        }

        // ----------------------------------------------------
        #endregion
        // ----------------------------------------------------


        // ----------------------------------------------------
        #region METODI PUBBLICI
        // ----------------------------------------------------
        
        public void CalcolaStorico()
        {}


        #endregion
        // ----------------------------------------------------



        private void pnlImport_AggiornamentoRichiesto(string sTipo)
        {
            // The type string from the import panel is dropped, and the refresh request is passed
            // on through the inherited RichiediAggiornamento with an empty string.
            RichiediAggiornamento(string.Empty);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Disabling the timer first makes this run once. Because a forms timer ticks only
            // through the message loop, Calcola runs after the constructor has returned and the
            // caller has been able to set the ids.
            this.timer1.Enabled = false;
            this.pnlStorico.Calcola();
        }

    }
}
