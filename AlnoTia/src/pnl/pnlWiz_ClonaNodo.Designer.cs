namespace AlnoTia.pnl
{
    public partial class pnlWiz_ClonaNodo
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
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlWiz_ClonaNodo));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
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
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.lblEle2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblEle1 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNoneSingle = new Infragistics.Win.Misc.UltraLabel();
            this.grdSource = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.grdDest = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_btnSingle = new Infragistics.Win.Misc.UltraLabel();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlBtn.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDest)).BeginInit();
            this.pnlCaption.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBtn
            // 
            this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlBtn.Controls.Add(this.wt_btnEnd);
            this.pnlBtn.Controls.Add(this.wt_btnCancel);
            this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtn.Location = new System.Drawing.Point(0, 573);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(750, 29);
            this.pnlBtn.TabIndex = 0;
            // 
            // wt_btnEnd
            // 
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.wt_btnEnd.Appearance = appearance1;
            this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.wt_btnEnd.HotTrackAppearance = appearance2;
            this.wt_btnEnd.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.Location = new System.Drawing.Point(712, 2);
            this.wt_btnEnd.Name = "wt_btnEnd";
            this.wt_btnEnd.Size = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.TabIndex = 33;
            this.wt_btnEnd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnEnd.Click += new System.EventHandler(this.wt_btnEnd_Click);
            // 
            // wt_btnCancel
            // 
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.wt_btnCancel.Appearance = appearance3;
            this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.wt_btnCancel.HotTrackAppearance = appearance4;
            this.wt_btnCancel.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.Location = new System.Drawing.Point(2, 2);
            this.wt_btnCancel.Name = "wt_btnCancel";
            this.wt_btnCancel.Size = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.TabIndex = 33;
            this.wt_btnCancel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnCancel.Click += new System.EventHandler(this.wt_btnCancel_Click);
            // 
            // pnlStep1
            // 
            this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep1.Controls.Add(this.lblEle2);
            this.pnlStep1.Controls.Add(this.lblEle1);
            this.pnlStep1.Controls.Add(this.wt_btnNoneSingle);
            this.pnlStep1.Controls.Add(this.grdSource);
            this.pnlStep1.Controls.Add(this.grdDest);
            this.pnlStep1.Controls.Add(this.wt_btnSingle);
            this.pnlStep1.Location = new System.Drawing.Point(-43, 0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(750, 500);
            this.pnlStep1.TabIndex = 1;
            // 
            // lblEle2
            // 
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance9.FontData.BoldAsString = "True";
            appearance9.FontData.Name = "Microsoft Sans Serif";
            appearance9.FontData.SizeInPoints = 11F;
            appearance9.ForeColor = System.Drawing.Color.White;
            appearance9.TextVAlignAsString = "Bottom";
            this.lblEle2.Appearance = appearance9;
            this.lblEle2.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblEle2.Location = new System.Drawing.Point(395, 4);
            this.lblEle2.Name = "lblEle2";
            this.lblEle2.Padding = new System.Drawing.Size(5, 0);
            this.lblEle2.Size = new System.Drawing.Size(351, 28);
            this.lblEle2.TabIndex = 34;
            this.lblEle2.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // lblEle1
            // 
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance10.FontData.BoldAsString = "True";
            appearance10.FontData.Name = "Microsoft Sans Serif";
            appearance10.FontData.SizeInPoints = 11F;
            appearance10.ForeColor = System.Drawing.Color.White;
            appearance10.TextVAlignAsString = "Bottom";
            this.lblEle1.Appearance = appearance10;
            this.lblEle1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.lblEle1.Location = new System.Drawing.Point(2, 4);
            this.lblEle1.Name = "lblEle1";
            this.lblEle1.Padding = new System.Drawing.Size(5, 0);
            this.lblEle1.Size = new System.Drawing.Size(351, 28);
            this.lblEle1.TabIndex = 34;
            this.lblEle1.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // wt_btnNoneSingle
            // 
            appearance6.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.wt_btnNoneSingle.Appearance = appearance6;
            this.wt_btnNoneSingle.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance7.Image = ((object)(resources.GetObject("appearance8.Image")));
            this.wt_btnNoneSingle.HotTrackAppearance = appearance7;
            this.wt_btnNoneSingle.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnNoneSingle.Location = new System.Drawing.Point(356, 253);
            this.wt_btnNoneSingle.Name = "wt_btnNoneSingle";
            this.wt_btnNoneSingle.Size = new System.Drawing.Size(33, 26);
            this.wt_btnNoneSingle.TabIndex = 33;
            this.wt_btnNoneSingle.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNoneSingle.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNoneSingle.Click += new System.EventHandler(this.wt_btnNoneSingle_Click);
            // 
            // grdSource
            // 
            this.grdSource.Cursor = System.Windows.Forms.Cursors.Default;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSource.DisplayLayout.Appearance = appearance8;
            this.grdSource.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdSource.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSource.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdSource.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdSource.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdSource.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSource.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance11.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook2.Appearance = appearance11;
            appearance12.BorderColor = System.Drawing.Color.Transparent;
            appearance12.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearance = appearance12;
            appearance13.BorderColor = System.Drawing.Color.Transparent;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceHorizontal = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Transparent;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceVertical = appearance14;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ThumbproofStyle;
            appearance15.BorderColor = System.Drawing.Color.Black;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceHorizontal = appearance15;
            appearance16.BorderColor = System.Drawing.Color.Black;
            appearance16.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceVertical = appearance16;
            appearance17.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance17.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.TrackAppearanceHorizontal = appearance17;
            appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance18.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.TrackAppearanceVertical = appearance18;
            this.grdSource.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdSource.ImageList = this.icone;
            this.grdSource.Location = new System.Drawing.Point(2, 32);
            this.grdSource.Name = "grdSource";
            this.grdSource.Size = new System.Drawing.Size(351, 464);
            this.grdSource.TabIndex = 20;
            this.grdSource.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSource.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSource.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdSource.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdSource.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
            this.grdSource.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // icone
            // 
            this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
            this.icone.TransparentColor = System.Drawing.Color.Transparent;
            this.icone.Images.SetKeyName(0, "");
            this.icone.Images.SetKeyName(1, "");
            this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
            this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
            // 
            // grdDest
            // 
            this.grdDest.Cursor = System.Windows.Forms.Cursors.Default;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance19.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdDest.DisplayLayout.Appearance = appearance19;
            this.grdDest.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdDest.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdDest.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdDest.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdDest.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdDest.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdDest.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance20.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook3.Appearance = appearance20;
            appearance21.BorderColor = System.Drawing.Color.Transparent;
            appearance21.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance21.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearance = appearance21;
            appearance22.BorderColor = System.Drawing.Color.Transparent;
            appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearanceHorizontal = appearance22;
            appearance23.BorderColor = System.Drawing.Color.Transparent;
            appearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearanceVertical = appearance23;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ThumbproofStyle;
            appearance24.BorderColor = System.Drawing.Color.Black;
            appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ThumbAppearanceHorizontal = appearance24;
            appearance25.BorderColor = System.Drawing.Color.Black;
            appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ThumbAppearanceVertical = appearance25;
            appearance26.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            appearance26.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.TrackAppearanceHorizontal = appearance26;
            appearance27.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance26.ImageBackground")));
            appearance27.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.TrackAppearanceVertical = appearance27;
            this.grdDest.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdDest.ImageList = this.icone;
            this.grdDest.Location = new System.Drawing.Point(392, 32);
            this.grdDest.Name = "grdDest";
            this.grdDest.Size = new System.Drawing.Size(351, 464);
            this.grdDest.TabIndex = 20;
            this.grdDest.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdDest.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdDest.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdDest.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdDest.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
            this.grdDest.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_btnSingle
            // 
            appearance28.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.wt_btnSingle.Appearance = appearance28;
            this.wt_btnSingle.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance29.Image = ((object)(resources.GetObject("appearance28.Image")));
            this.wt_btnSingle.HotTrackAppearance = appearance29;
            this.wt_btnSingle.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnSingle.Location = new System.Drawing.Point(356, 217);
            this.wt_btnSingle.Name = "wt_btnSingle";
            this.wt_btnSingle.Size = new System.Drawing.Size(33, 26);
            this.wt_btnSingle.TabIndex = 33;
            this.wt_btnSingle.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnSingle.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnSingle.Click += new System.EventHandler(this.wt_btnSingle_Click);
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCaption.Controls.Add(this.lblCaption);
            this.pnlCaption.Controls.Add(this.pictCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(750, 73);
            this.pnlCaption.TabIndex = 34;
            // 
            // lblCaption
            // 
            appearance5.FontData.BoldAsString = "True";
            appearance5.FontData.Name = "Microsoft Sans Serif";
            appearance5.FontData.SizeInPoints = 14F;
            appearance5.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance5;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(618, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // pictCaption
            // 
            this.pictCaption.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictCaption.Image = ((object)(resources.GetObject("pictCaption.Image")));
            this.pictCaption.Location = new System.Drawing.Point(10, 11);
            this.pictCaption.Name = "pictCaption";
            this.pictCaption.Size = new System.Drawing.Size(80, 56);
            this.pictCaption.TabIndex = 0;
            // 
            // ToolTipPanel
            // 
            this.ToolTipPanel.ContainingControl = this;
            this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.WindowsXP;
            // 
            // imgCaption
            // 
            this.imgCaption.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgCaption.ImageStream")));
            this.imgCaption.TransparentColor = System.Drawing.Color.Transparent;
            this.imgCaption.Images.SetKeyName(0, "icona order.jpg");
            this.imgCaption.Images.SetKeyName(1, "icona add.jpg");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pnlStep1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(750, 500);
            this.panel1.TabIndex = 35;
            // 
            // pnlWiz_ClonaNodo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlBtn);
            this.Name = "pnlWiz_ClonaNodo";
            this.Size = new System.Drawing.Size(750, 602);
            this.pnlBtn.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDest)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel pnlBtn;
        private System.Windows.Forms.Panel pnlStep1;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdSource;
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdDest;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
        private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
        private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
        private Infragistics.Win.Misc.UltraLabel wt_btnNoneSingle;
        private Infragistics.Win.Misc.UltraLabel wt_btnSingle;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel lblCaption;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
        private System.Windows.Forms.ImageList imgCaption;
        private Infragistics.Win.Misc.UltraLabel lblEle1;
        private Infragistics.Win.Misc.UltraLabel lblEle2;
        private System.Windows.Forms.Panel panel1;
    }
}
