namespace AlnoTia.pnl
{
    partial class pnlStoricoAllarmi
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStoricoAllarmi));
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.wt_Tab2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.wt_grdStati = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.wt_NavAlarms = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.wt_grdNet = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.wt_TabAlarms = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_contextFinalMenu = new System.Windows.Forms.ContextMenu();
            this.mn_Stampa = new System.Windows.Forms.MenuItem();
            this.mn_PDF = new System.Windows.Forms.MenuItem();
            this.mn_XL = new System.Windows.Forms.MenuItem();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
            this.pnlHeads = new System.Windows.Forms.Panel();
            this.lblExcel = new Infragistics.Win.Misc.UltraLabel();
            this.lblStampa = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.wt_end = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_init = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblInit = new Infragistics.Win.Misc.UltraLabel();
            this.lblEnd = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.wt_Risultati = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.wt_SharedRisultati = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.saveFileExcel = new System.Windows.Forms.SaveFileDialog();
            this.wt_ExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.wt_Tab2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_NavAlarms)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdNet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TabAlarms)).BeginInit();
            this.pnlCommand.SuspendLayout();
            this.pnlHeads.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_end)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).BeginInit();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).BeginInit();
            this.wt_Risultati.SuspendLayout();
            this.SuspendLayout();
            // 
            // wt_Tab2
            // 
            this.wt_Tab2.Controls.Add(this.wt_grdStati);
            this.wt_Tab2.Controls.Add(this.wt_NavAlarms);
            this.wt_Tab2.Location = new System.Drawing.Point(1, 22);
            this.wt_Tab2.Name = "wt_Tab2";
            this.wt_Tab2.Size = new System.Drawing.Size(444, 225);
            // 
            // wt_grdStati
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.wt_grdStati.DisplayLayout.Appearance = appearance1;
            this.wt_grdStati.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.wt_grdStati.Location = new System.Drawing.Point(99, 71);
            this.wt_grdStati.Name = "wt_grdStati";
            this.wt_grdStati.Size = new System.Drawing.Size(245, 80);
            this.wt_grdStati.TabIndex = 8;
            this.wt_grdStati.Visible = false;
            // 
            // wt_NavAlarms
            // 
            this.wt_NavAlarms.Cursor = System.Windows.Forms.Cursors.Default;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance6.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance6.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance6.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance6.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_NavAlarms.DisplayLayout.Appearance = appearance6;
            this.wt_NavAlarms.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 425;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1});
            this.wt_NavAlarms.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.wt_NavAlarms.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_NavAlarms.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.wt_NavAlarms.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_NavAlarms.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_NavAlarms.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NavAlarms.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NavAlarms.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NavAlarms.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_NavAlarms.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_NavAlarms.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance13.BackColor = System.Drawing.Color.Transparent;
            this.wt_NavAlarms.DisplayLayout.Override.CardAreaAppearance = appearance13;
            this.wt_NavAlarms.DisplayLayout.Override.CellPadding = 3;
            this.wt_NavAlarms.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance14.TextHAlignAsString = "Left";
            this.wt_NavAlarms.DisplayLayout.Override.HeaderAppearance = appearance14;
            this.wt_NavAlarms.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance15.BorderColor = System.Drawing.Color.LightGray;
            appearance15.TextVAlignAsString = "Middle";
            this.wt_NavAlarms.DisplayLayout.Override.RowAppearance = appearance15;
            this.wt_NavAlarms.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance16.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance16.BorderColor = System.Drawing.Color.Black;
            appearance16.ForeColor = System.Drawing.Color.Black;
            this.wt_NavAlarms.DisplayLayout.Override.SelectedRowAppearance = appearance16;
            this.wt_NavAlarms.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_NavAlarms.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_NavAlarms.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_NavAlarms.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance7.BorderColor = System.Drawing.Color.Transparent;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Transparent;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance8;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Separate;
            appearance9.BorderColor = System.Drawing.Color.Black;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Black;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance10;
            appearance11.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance11;
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance12;
            this.wt_NavAlarms.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.wt_NavAlarms.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.wt_NavAlarms.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_NavAlarms.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_NavAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_NavAlarms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_NavAlarms.ImageList = this.icone;
            this.wt_NavAlarms.Location = new System.Drawing.Point(0, 0);
            this.wt_NavAlarms.Name = "wt_NavAlarms";
            this.wt_NavAlarms.Size = new System.Drawing.Size(444, 225);
            this.wt_NavAlarms.TabIndex = 5;
            this.wt_NavAlarms.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NavAlarms.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NavAlarms.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoEventi_AfterRowExpanded);
            this.wt_NavAlarms.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoEventi_InitializeLayout);
            this.wt_NavAlarms.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoEventi_AfterRowCollapsed);
            this.wt_NavAlarms.AfterRowActivate += new System.EventHandler(this.wt_ElencoEventi_AfterRowActivate);
            this.wt_NavAlarms.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.wt_ElencoEventi_InitializeRow);
            this.wt_NavAlarms.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoEventi_BeforeRowDeactivate);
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
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.wt_grdNet);
            this.ultraTabPageControl1.Controls.Add(this.wt_TabAlarms);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(444, 225);
            // 
            // wt_grdNet
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            this.wt_grdNet.DisplayLayout.Appearance = appearance2;
            this.wt_grdNet.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.wt_grdNet.Location = new System.Drawing.Point(100, 72);
            this.wt_grdNet.Name = "wt_grdNet";
            this.wt_grdNet.Size = new System.Drawing.Size(245, 80);
            this.wt_grdNet.TabIndex = 9;
            this.wt_grdNet.Visible = false;
            // 
            // wt_TabAlarms
            // 
            this.wt_TabAlarms.Cursor = System.Windows.Forms.Cursors.Default;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            this.wt_TabAlarms.DisplayLayout.Appearance = appearance4;
            this.wt_TabAlarms.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn2.Width = 408;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn2});
            this.wt_TabAlarms.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.wt_TabAlarms.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_TabAlarms.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.wt_TabAlarms.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_TabAlarms.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_TabAlarms.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.wt_TabAlarms.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.wt_TabAlarms.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.wt_TabAlarms.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_TabAlarms.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_TabAlarms.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.wt_TabAlarms.DisplayLayout.Override.CardAreaAppearance = appearance3;
            this.wt_TabAlarms.DisplayLayout.Override.CellPadding = 3;
            this.wt_TabAlarms.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance5.TextHAlignAsString = "Left";
            this.wt_TabAlarms.DisplayLayout.Override.HeaderAppearance = appearance5;
            this.wt_TabAlarms.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance17.BorderColor = System.Drawing.Color.LightGray;
            appearance17.TextVAlignAsString = "Middle";
            this.wt_TabAlarms.DisplayLayout.Override.RowAppearance = appearance17;
            this.wt_TabAlarms.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance18.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance18.BorderColor = System.Drawing.Color.Black;
            appearance18.ForeColor = System.Drawing.Color.Black;
            this.wt_TabAlarms.DisplayLayout.Override.SelectedRowAppearance = appearance18;
            this.wt_TabAlarms.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_TabAlarms.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_TabAlarms.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_TabAlarms.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance19.BorderColor = System.Drawing.Color.Transparent;
            appearance19.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            appearance19.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ButtonAppearanceHorizontal = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Transparent;
            appearance20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            appearance20.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ButtonAppearanceVertical = appearance20;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Separate;
            appearance21.BorderColor = System.Drawing.Color.Black;
            appearance21.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            appearance21.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ThumbAppearanceHorizontal = appearance21;
            appearance22.BorderColor = System.Drawing.Color.Black;
            appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ThumbAppearanceVertical = appearance22;
            appearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.TrackAppearanceHorizontal = appearance23;
            appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.TrackAppearanceVertical = appearance24;
            this.wt_TabAlarms.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.wt_TabAlarms.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.wt_TabAlarms.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_TabAlarms.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_TabAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_TabAlarms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_TabAlarms.ImageList = this.icone;
            this.wt_TabAlarms.Location = new System.Drawing.Point(0, 0);
            this.wt_TabAlarms.Name = "wt_TabAlarms";
            this.wt_TabAlarms.Size = new System.Drawing.Size(444, 225);
            this.wt_TabAlarms.TabIndex = 6;
            this.wt_TabAlarms.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.wt_TabAlarms.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_TabAlarms.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_TabAlarms.InitializePrintPreview += new Infragistics.Win.UltraWinGrid.InitializePrintPreviewEventHandler(this.wt_ElencoDati_InitializePrintPreview);
            this.wt_TabAlarms.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoDati_AfterRowExpanded);
            this.wt_TabAlarms.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoDati_InitializeLayout);
            this.wt_TabAlarms.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoDati_AfterRowCollapsed);
            this.wt_TabAlarms.AfterRowActivate += new System.EventHandler(this.wt_ElencoDati_AfterRowActivate);
            this.wt_TabAlarms.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoDati_BeforeRowDeactivate);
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
            appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
            this.wt_btnPrec.Appearance = appearance25;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
            this.wt_btnPrec.HotTrackAppearance = appearance26;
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
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.wt_btnNext.Appearance = appearance27;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance28.Image = ((object)(resources.GetObject("appearance28.Image")));
            this.wt_btnNext.HotTrackAppearance = appearance28;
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
            // lblExcel
            // 
            this.lblExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
            this.lblExcel.Appearance = appearance29;
            this.lblExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance30.Image = ((object)(resources.GetObject("appearance30.Image")));
            this.lblExcel.HotTrackAppearance = appearance30;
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
            appearance31.Image = ((object)(resources.GetObject("appearance31.Image")));
            this.lblStampa.Appearance = appearance31;
            this.lblStampa.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance32.Image = ((object)(resources.GetObject("appearance32.Image")));
            this.lblStampa.HotTrackAppearance = appearance32;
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
            appearance33.Image = ((object)(resources.GetObject("appearance33.Image")));
            this.lblEsci.Appearance = appearance33;
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance34.Image = ((object)(resources.GetObject("appearance34.Image")));
            this.lblEsci.HotTrackAppearance = appearance34;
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
            appearance35.ForeColor = System.Drawing.Color.White;
            appearance35.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance35;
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
            this.pnlStep1.Controls.Add(this.wt_end);
            this.pnlStep1.Controls.Add(this.wt_init);
            this.pnlStep1.Controls.Add(this.lblInit);
            this.pnlStep1.Controls.Add(this.lblEnd);
            this.pnlStep1.Location = new System.Drawing.Point(192, 52);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(456, 132);
            this.pnlStep1.TabIndex = 33;
            // 
            // wt_end
            // 
            this.wt_end.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007CalendarButton;
            this.wt_end.Location = new System.Drawing.Point(130, 37);
            this.wt_end.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
            this.wt_end.Name = "wt_end";
            this.wt_end.Size = new System.Drawing.Size(158, 19);
            this.wt_end.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.wt_end.SpinWrap = true;
            this.wt_end.TabIndex = 97;
            this.wt_end.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_end.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // wt_init
            // 
            this.wt_init.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007CalendarButton;
            this.wt_init.Location = new System.Drawing.Point(130, 9);
            this.wt_init.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
            this.wt_init.Name = "wt_init";
            this.wt_init.Size = new System.Drawing.Size(158, 19);
            this.wt_init.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.wt_init.SpinWrap = true;
            this.wt_init.TabIndex = 97;
            this.wt_init.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_init.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblInit
            // 
            appearance36.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance36.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance36.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance36.TextHAlignAsString = "Right";
            appearance36.TextVAlignAsString = "Middle";
            this.lblInit.Appearance = appearance36;
            this.lblInit.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInit.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblInit.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblInit.Location = new System.Drawing.Point(8, 8);
            this.lblInit.Name = "lblInit";
            this.lblInit.Padding = new System.Drawing.Size(4, 0);
            this.lblInit.Size = new System.Drawing.Size(114, 21);
            this.lblInit.TabIndex = 56;
            this.lblInit.Text = "Modulo";
            // 
            // lblEnd
            // 
            appearance37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance37.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance37.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance37.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance37.TextHAlignAsString = "Right";
            appearance37.TextVAlignAsString = "Middle";
            this.lblEnd.Appearance = appearance37;
            this.lblEnd.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEnd.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEnd.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEnd.Location = new System.Drawing.Point(8, 36);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Padding = new System.Drawing.Size(4, 0);
            this.lblEnd.Size = new System.Drawing.Size(114, 21);
            this.lblEnd.TabIndex = 56;
            this.lblEnd.Text = "Modulo";
            // 
            // pnlStep2
            // 
            this.pnlStep2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlStep2.Controls.Add(this.wt_Risultati);
            this.pnlStep2.Location = new System.Drawing.Point(252, 226);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(446, 248);
            this.pnlStep2.TabIndex = 33;
            // 
            // wt_Risultati
            // 
            appearance39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance39.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance39.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_Risultati.ActiveTabAppearance = appearance39;
            appearance41.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            appearance41.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            appearance41.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance41.ForeColor = System.Drawing.Color.White;
            this.wt_Risultati.Appearance = appearance41;
            this.wt_Risultati.BackColorInternal = System.Drawing.Color.Transparent;
            appearance44.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_Risultati.ClientAreaAppearance = appearance44;
            this.wt_Risultati.Controls.Add(this.wt_SharedRisultati);
            this.wt_Risultati.Controls.Add(this.wt_Tab2);
            this.wt_Risultati.Controls.Add(this.ultraTabPageControl1);
            this.wt_Risultati.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_Risultati.Location = new System.Drawing.Point(0, 0);
            this.wt_Risultati.Name = "wt_Risultati";
            appearance43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance43.FontData.BoldAsString = "True";
            appearance43.ForeColor = System.Drawing.Color.Black;
            this.wt_Risultati.SelectedTabAppearance = appearance43;
            this.wt_Risultati.SharedControlsPage = this.wt_SharedRisultati;
            this.wt_Risultati.Size = new System.Drawing.Size(446, 248);
            this.wt_Risultati.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
            this.wt_Risultati.TabIndex = 0;
            this.wt_Risultati.TabPadding = new System.Drawing.Size(4, 1);
            ultraTab1.Key = "NAV";
            ultraTab1.TabPage = this.wt_Tab2;
            ultraTab1.Text = "Eventi";
            ultraTab2.Key = "TAB";
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "Monitoraggio";
            this.wt_Risultati.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.wt_Risultati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_Risultati.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.wt_Risultati_SelectedTabChanged);
            // 
            // wt_SharedRisultati
            // 
            this.wt_SharedRisultati.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SharedRisultati.Name = "wt_SharedRisultati";
            this.wt_SharedRisultati.Size = new System.Drawing.Size(444, 225);
            // 
            // saveFileExcel
            // 
            this.saveFileExcel.Filter = "Microsoft Excel|*.xls";
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2003;
            // 
            // pnlStoricoAllarmi
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.Controls.Add(this.pnlStep2);
            this.Controls.Add(this.pnlStep1);
            this.Controls.Add(this.pnlHeads);
            this.Controls.Add(this.pnlCommand);
            this.Name = "pnlStoricoAllarmi";
            this.Size = new System.Drawing.Size(678, 518);
            this.wt_Tab2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_NavAlarms)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdNet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TabAlarms)).EndInit();
            this.pnlCommand.ResumeLayout(false);
            this.pnlCommand.PerformLayout();
            this.pnlHeads.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.pnlStep1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_end)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).EndInit();
            this.wt_Risultati.ResumeLayout(false);
            this.ResumeLayout(false);

        } 
        #endregion
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private System.Windows.Forms.Panel pnlCommand;
        private System.Windows.Forms.Panel pnlHeads;
        private System.Windows.Forms.Panel pnlStep2;
        private Infragistics.Win.Misc.UltraLabel lblEnd;
        private Infragistics.Win.Misc.UltraLabel lblInit;
        private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
        private Infragistics.Win.Misc.UltraLabel wt_btnNext;
        private System.Windows.Forms.Panel pnlStep1;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblExcel;
        private Infragistics.Win.Misc.UltraLabel lblStampa;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter wt_ExcelExporter;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl wt_Risultati;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage wt_SharedRisultati;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl wt_Tab2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.SaveFileDialog saveFileExcel;
        private System.Windows.Forms.ContextMenu wt_contextFinalMenu;
        private System.Windows.Forms.MenuItem mn_Stampa;
        private System.Windows.Forms.MenuItem mn_PDF;
        private System.Windows.Forms.MenuItem mn_XL;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_NavAlarms;
        internal Infragistics.Win.UltraWinGrid.UltraDropDown wt_grdStati;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_TabAlarms;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_init;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_end;
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.ValueList editorsValueList;
        internal Infragistics.Win.UltraWinGrid.UltraDropDown wt_grdNet;
    }
}
