#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;

using Infragistics.Win.Misc;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinTabs;


using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinGrid.ExcelExport;


using Infragistics.Win.UltraWinToolTip;
using PeltaDex;

#endregion // Using directives


namespace AlnoTia.pnl
{
    partial class pnlSDCard_Import
    {
        #region Fields

        private System.ComponentModel.IContainer components;

        #endregion //Fields

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSDCard_Import));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new System.Windows.Forms.Panel();
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.lblAbortImportazione = new Infragistics.Win.Misc.UltraLabel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grdFiles = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDeleteFile = new Infragistics.Win.Misc.UltraLabel();
            this.wt_DeleteFile = new AlnoTia.ctrl.wt_CheckAttribute();
            this.pnlStep0 = new System.Windows.Forms.Panel();
            this.wt_Auto = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Manuale = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblAutomatico = new Infragistics.Win.Misc.UltraLabel();
            this.lblManuale = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.btnSDPath = new System.Windows.Forms.Button();
            this.lblSDCardPathDefault = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SDCardPath = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.pnlCaption.SuspendLayout();
            this.pnlBtn.SuspendLayout();
            this.pnlWork.SuspendLayout();
            this.pnlAvanzamentoComandi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.pnlStep2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlStep0.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgCaption
            // 
            this.imgCaption.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgCaption.ImageStream")));
            this.imgCaption.TransparentColor = System.Drawing.Color.Transparent;
            this.imgCaption.Images.SetKeyName(0, "");
            this.imgCaption.Images.SetKeyName(1, "icona folder-sd.jpg");
            this.imgCaption.Images.SetKeyName(2, "icona add-sd.jpg");
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            this.pnlCaption.Controls.Add(this.lblEsci);
            this.pnlCaption.Controls.Add(this.lblCaption);
            this.pnlCaption.Controls.Add(this.pictCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(750, 73);
            this.pnlCaption.TabIndex = 35;
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.lblEsci.Appearance = appearance1;
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.lblEsci.HotTrackAppearance = appearance2;
            this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsci.Location = new System.Drawing.Point(712, 6);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(33, 26);
            this.lblEsci.TabIndex = 45;
            this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // lblCaption
            // 
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.Name = "Microsoft Sans Serif";
            appearance3.FontData.SizeInPoints = 14F;
            appearance3.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance3;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(618, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Importa dati da SDCard";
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
            this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // pnlBtn
            // 
            this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            this.pnlBtn.Controls.Add(this.wt_btnEnd);
            this.pnlBtn.Controls.Add(this.wt_btnPrec);
            this.pnlBtn.Controls.Add(this.wt_btnNext);
            this.pnlBtn.Controls.Add(this.wt_btnCancel);
            this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtn.Location = new System.Drawing.Point(0, 347);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(750, 29);
            this.pnlBtn.TabIndex = 36;
            // 
            // wt_btnEnd
            // 
            this.wt_btnEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
            this.wt_btnEnd.Appearance = appearance20;
            this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
            this.wt_btnEnd.HotTrackAppearance = appearance21;
            this.wt_btnEnd.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.Location = new System.Drawing.Point(712, 2);
            this.wt_btnEnd.Name = "wt_btnEnd";
            this.wt_btnEnd.Size = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.TabIndex = 33;
            this.wt_btnEnd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnEnd.Click += new System.EventHandler(this.wt_btnEnd_Click);
            // 
            // wt_btnPrec
            // 
            this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance22.Image = ((object)(resources.GetObject("appearance22.Image")));
            this.wt_btnPrec.Appearance = appearance22;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
            this.wt_btnPrec.HotTrackAppearance = appearance23;
            this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.Location = new System.Drawing.Point(589, 2);
            this.wt_btnPrec.Name = "wt_btnPrec";
            this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.TabIndex = 33;
            this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnPrec.Click += new System.EventHandler(this.wt_btnPrec_Click);
            // 
            // wt_btnNext
            // 
            this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance24.Image = ((object)(resources.GetObject("appearance24.Image")));
            this.wt_btnNext.Appearance = appearance24;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
            this.wt_btnNext.HotTrackAppearance = appearance25;
            this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnNext.Location = new System.Drawing.Point(650, 2);
            this.wt_btnNext.Name = "wt_btnNext";
            this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
            this.wt_btnNext.TabIndex = 33;
            this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNext.Click += new System.EventHandler(this.wt_btnNext_Click);
            // 
            // wt_btnCancel
            // 
            appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
            this.wt_btnCancel.Appearance = appearance26;
            this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.wt_btnCancel.HotTrackAppearance = appearance27;
            this.wt_btnCancel.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.Location = new System.Drawing.Point(2, 2);
            this.wt_btnCancel.Name = "wt_btnCancel";
            this.wt_btnCancel.Size = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.TabIndex = 33;
            this.wt_btnCancel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnCancel.Click += new System.EventHandler(this.wt_btnCancel_Click);
            // 
            // pnlWork
            // 
            this.pnlWork.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
            this.pnlWork.Controls.Add(this.pnlAvanzamentoComandi);
            this.pnlWork.Controls.Add(this.pnlStep2);
            this.pnlWork.Controls.Add(this.pnlStep0);
            this.pnlWork.Controls.Add(this.pnlStep1);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 73);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(750, 274);
            this.pnlWork.TabIndex = 37;
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.lblAbortImportazione);
            this.pnlAvanzamentoComandi.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(211, 86);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 47;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // lblAbortImportazione
            // 
            this.lblAbortImportazione.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.lblAbortImportazione.Appearance = appearance4;
            this.lblAbortImportazione.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.lblAbortImportazione.HotTrackAppearance = appearance5;
            this.lblAbortImportazione.ImageSize = new System.Drawing.Size(33, 26);
            this.lblAbortImportazione.Location = new System.Drawing.Point(292, 1);
            this.lblAbortImportazione.Name = "lblAbortImportazione";
            this.lblAbortImportazione.Size = new System.Drawing.Size(33, 26);
            this.lblAbortImportazione.TabIndex = 46;
            this.lblAbortImportazione.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblAbortImportazione.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAbortImportazione.Visible = false;
            this.lblAbortImportazione.Click += new System.EventHandler(this.lblAbortImportazione_Click);
            // 
            // pnlProgBar
            // 
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.pnlProgBar.Appearance = appearance6;
            appearance7.FontData.BoldAsString = "True";
            appearance7.ForeColor = System.Drawing.Color.Black;
            this.pnlProgBar.FillAppearance = appearance7;
            this.pnlProgBar.Location = new System.Drawing.Point(6, 81);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 36;
            this.pnlProgBar.Text = "[Formatted]";
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(74, 5);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.panel2);
            this.pnlStep2.Controls.Add(this.panel1);
            this.pnlStep2.Location = new System.Drawing.Point(156, 63);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(567, 181);
            this.pnlStep2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grdFiles);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(567, 151);
            this.panel2.TabIndex = 3;
            // 
            // grdFiles
            // 
            this.grdFiles.Cursor = System.Windows.Forms.Cursors.Default;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance8.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance8.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdFiles.DisplayLayout.Appearance = appearance8;
            this.grdFiles.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdFiles.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdFiles.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdFiles.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdFiles.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdFiles.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdFiles.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance9.BorderColor = System.Drawing.Color.Transparent;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Transparent;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearanceHorizontal = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearanceVertical = appearance11;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
            appearance12.BorderColor = System.Drawing.Color.Black;
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ThumbAppearanceHorizontal = appearance12;
            appearance13.BorderColor = System.Drawing.Color.Black;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ThumbAppearanceVertical = appearance13;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.TrackAppearanceHorizontal = appearance14;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.TrackAppearanceVertical = appearance15;
            this.grdFiles.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdFiles.ImageList = this.icone;
            this.grdFiles.Location = new System.Drawing.Point(0, 0);
            this.grdFiles.Name = "grdFiles";
            this.grdFiles.Size = new System.Drawing.Size(567, 151);
            this.grdFiles.TabIndex = 20;
            this.grdFiles.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdFiles.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdFiles.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdFiles.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdFiles_BeforeEnterEditMode);
            this.grdFiles.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdFiles_AfterRowExpanded);
            this.grdFiles.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdFiles_InitializeLayout);
            this.grdFiles.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdFiles_AfterRowCollapsed);
            this.grdFiles.AfterRowActivate += new System.EventHandler(this.grdFiles_AfterRowActivate);
            this.grdFiles.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdFiles_InitializeRow);
            this.grdFiles.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grdFiles_BeforeRowDeactivate);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.lblDeleteFile);
            this.panel1.Controls.Add(this.wt_DeleteFile);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 151);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(567, 30);
            this.panel1.TabIndex = 2;
            // 
            // lblDeleteFile
            // 
            appearance16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.TextHAlignAsString = "Right";
            appearance16.TextVAlignAsString = "Middle";
            this.lblDeleteFile.Appearance = appearance16;
            this.lblDeleteFile.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDeleteFile.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDeleteFile.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDeleteFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblDeleteFile.Location = new System.Drawing.Point(6, 4);
            this.lblDeleteFile.Name = "lblDeleteFile";
            this.lblDeleteFile.Padding = new System.Drawing.Size(4, 0);
            this.lblDeleteFile.Size = new System.Drawing.Size(161, 21);
            this.lblDeleteFile.TabIndex = 70;
            this.lblDeleteFile.Text = "Cancella file importati";
            // 
            // wt_DeleteFile
            // 
            this.wt_DeleteFile.BackColor = System.Drawing.Color.Transparent;
            this.wt_DeleteFile.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_DeleteFile.CheckValue = "False";
            this.wt_DeleteFile.EditLock = false;
            this.wt_DeleteFile.Location = new System.Drawing.Point(172, 4);
            this.wt_DeleteFile.Name = "wt_DeleteFile";
            this.wt_DeleteFile.Size = new System.Drawing.Size(16, 20);
            this.wt_DeleteFile.TabIndex = 71;
            this.wt_DeleteFile.TRUEValue = "S";
            this.wt_DeleteFile.Value = false;
            // 
            // pnlStep0
            // 
            this.pnlStep0.Controls.Add(this.wt_Auto);
            this.pnlStep0.Controls.Add(this.wt_Manuale);
            this.pnlStep0.Controls.Add(this.lblAutomatico);
            this.pnlStep0.Controls.Add(this.lblManuale);
            this.pnlStep0.Location = new System.Drawing.Point(122, 52);
            this.pnlStep0.Name = "pnlStep0";
            this.pnlStep0.Size = new System.Drawing.Size(507, 171);
            this.pnlStep0.TabIndex = 1;
            // 
            // wt_Auto
            // 
            this.wt_Auto.BackColor = System.Drawing.Color.Transparent;
            this.wt_Auto.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Auto.CheckValue = "False";
            this.wt_Auto.EditLock = false;
            this.wt_Auto.Location = new System.Drawing.Point(156, 32);
            this.wt_Auto.Name = "wt_Auto";
            this.wt_Auto.Size = new System.Drawing.Size(16, 20);
            this.wt_Auto.TabIndex = 71;
            this.wt_Auto.TRUEValue = "S";
            this.wt_Auto.Value = false;
            this.wt_Auto.CheckedChanged += new System.EventHandler(this.wt_Auto_CheckedChanged);
            // 
            // wt_Manuale
            // 
            this.wt_Manuale.BackColor = System.Drawing.Color.Transparent;
            this.wt_Manuale.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Manuale.CheckValue = "False";
            this.wt_Manuale.EditLock = false;
            this.wt_Manuale.Location = new System.Drawing.Point(156, 7);
            this.wt_Manuale.Name = "wt_Manuale";
            this.wt_Manuale.Size = new System.Drawing.Size(16, 20);
            this.wt_Manuale.TabIndex = 71;
            this.wt_Manuale.TRUEValue = "S";
            this.wt_Manuale.Value = false;
            this.wt_Manuale.CheckedChanged += new System.EventHandler(this.wt_Auto_CheckedChanged);
            // 
            // lblAutomatico
            // 
            appearance17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance17.TextHAlignAsString = "Right";
            appearance17.TextVAlignAsString = "Middle";
            this.lblAutomatico.Appearance = appearance17;
            this.lblAutomatico.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAutomatico.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblAutomatico.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblAutomatico.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblAutomatico.Location = new System.Drawing.Point(5, 31);
            this.lblAutomatico.Name = "lblAutomatico";
            this.lblAutomatico.Padding = new System.Drawing.Size(4, 0);
            this.lblAutomatico.Size = new System.Drawing.Size(146, 21);
            this.lblAutomatico.TabIndex = 70;
            this.lblAutomatico.Text = "Automatico";
            // 
            // lblManuale
            // 
            appearance18.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.TextHAlignAsString = "Right";
            appearance18.TextVAlignAsString = "Middle";
            this.lblManuale.Appearance = appearance18;
            this.lblManuale.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblManuale.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblManuale.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblManuale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblManuale.Location = new System.Drawing.Point(5, 6);
            this.lblManuale.Name = "lblManuale";
            this.lblManuale.Padding = new System.Drawing.Size(4, 0);
            this.lblManuale.Size = new System.Drawing.Size(146, 21);
            this.lblManuale.TabIndex = 70;
            this.lblManuale.Text = "Manuale";
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.btnSDPath);
            this.pnlStep1.Controls.Add(this.lblSDCardPathDefault);
            this.pnlStep1.Controls.Add(this.wt_SDCardPath);
            this.pnlStep1.Location = new System.Drawing.Point(19, 17);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(507, 171);
            this.pnlStep1.TabIndex = 0;
            // 
            // btnSDPath
            // 
            this.btnSDPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSDPath.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            this.btnSDPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSDPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSDPath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSDPath.Location = new System.Drawing.Point(469, 6);
            this.btnSDPath.Name = "btnSDPath";
            this.btnSDPath.Size = new System.Drawing.Size(27, 21);
            this.btnSDPath.TabIndex = 72;
            this.btnSDPath.Text = "...";
            this.btnSDPath.UseVisualStyleBackColor = false;
            this.btnSDPath.Click += new System.EventHandler(this.btnSDPath_Click);
            // 
            // lblSDCardPathDefault
            // 
            appearance19.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.TextHAlignAsString = "Right";
            appearance19.TextVAlignAsString = "Middle";
            this.lblSDCardPathDefault.Appearance = appearance19;
            this.lblSDCardPathDefault.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDCardPathDefault.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDCardPathDefault.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDCardPathDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSDCardPathDefault.Location = new System.Drawing.Point(5, 6);
            this.lblSDCardPathDefault.Name = "lblSDCardPathDefault";
            this.lblSDCardPathDefault.Padding = new System.Drawing.Size(4, 0);
            this.lblSDCardPathDefault.Size = new System.Drawing.Size(146, 21);
            this.lblSDCardPathDefault.TabIndex = 70;
            this.lblSDCardPathDefault.Text = "Path file SD Card";
            // 
            // wt_SDCardPath
            // 
            this.wt_SDCardPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDCardPath.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDCardPath.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_SDCardPath.BackColorTxt = System.Drawing.Color.White;
            this.wt_SDCardPath.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SDCardPath.Editable = false;
            this.wt_SDCardPath.EditLock = true;
            this.wt_SDCardPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_SDCardPath.Location = new System.Drawing.Point(155, 6);
            this.wt_SDCardPath.MaxLength = 255;
            this.wt_SDCardPath.MultilineText = false;
            this.wt_SDCardPath.Name = "wt_SDCardPath";
            this.wt_SDCardPath.PasswordChar = ((char)(0));
            this.wt_SDCardPath.Required = false;
            this.wt_SDCardPath.Size = new System.Drawing.Size(307, 21);
            this.wt_SDCardPath.StringValue = "ultraTextEditor1";
            this.wt_SDCardPath.TabIndex = 71;
            this.wt_SDCardPath.TextWidth = 306;
            this.wt_SDCardPath.Value = "ultraTextEditor1";
            // 
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
            // 
            // pnlSDCard_Import
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlBtn);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlSDCard_Import";
            this.Size = new System.Drawing.Size(750, 376);
            this.pnlCaption.ResumeLayout(false);
            this.pnlBtn.ResumeLayout(false);
            this.pnlBtn.PerformLayout();
            this.pnlWork.ResumeLayout(false);
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlStep0.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion // Web Form Designer generated code

        #endregion // Methods

        private System.Windows.Forms.ImageList imgCaption;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel lblCaption;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
        private System.Windows.Forms.Panel pnlWork;
        private System.Windows.Forms.Panel pnlBtn;
        private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
        private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
        private Infragistics.Win.Misc.UltraLabel wt_btnNext;
        private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Button btnSDPath;
        private Infragistics.Win.Misc.UltraLabel lblSDCardPathDefault;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_SDCardPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private Infragistics.Win.Misc.UltraLabel lblDeleteFile;
        private AlnoTia.ctrl.wt_CheckAttribute wt_DeleteFile;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdFiles;
        private System.Windows.Forms.ImageList icone;
        private System.Windows.Forms.Panel pnlStep0;
        private AlnoTia.ctrl.wt_CheckAttribute wt_Auto;
        private AlnoTia.ctrl.wt_CheckAttribute wt_Manuale;
        private Infragistics.Win.Misc.UltraLabel lblAutomatico;
        private Infragistics.Win.Misc.UltraLabel lblManuale;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private System.Windows.Forms.PictureBox pictSend;
        private System.ComponentModel.BackgroundWorker wt_lavoratore;
        private Infragistics.Win.Misc.UltraLabel lblAbortImportazione;

    } // Panel
}
