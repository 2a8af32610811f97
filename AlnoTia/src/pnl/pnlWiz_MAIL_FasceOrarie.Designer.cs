using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
	partial class pnlWiz_MAIL_FasceOrarie
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlWiz_MAIL_FasceOrarie));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.wt_ora = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.wt_AllDays = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_EnableHours = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Desti = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblAllDays = new Infragistics.Win.Misc.UltraLabel();
            this.lblEnable = new Infragistics.Win.Misc.UltraLabel();
            this.lblDesti = new Infragistics.Win.Misc.UltraLabel();
            this.grdSource = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlBtn.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ora)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).BeginInit();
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
            this.pnlStep1.Controls.Add(this.wt_ora);
            this.pnlStep1.Controls.Add(this.wt_AllDays);
            this.pnlStep1.Controls.Add(this.wt_EnableHours);
            this.pnlStep1.Controls.Add(this.wt_Desti);
            this.pnlStep1.Controls.Add(this.lblAllDays);
            this.pnlStep1.Controls.Add(this.lblEnable);
            this.pnlStep1.Controls.Add(this.lblDesti);
            this.pnlStep1.Controls.Add(this.grdSource);
            this.pnlStep1.Location = new System.Drawing.Point(6, 0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(738, 500);
            this.pnlStep1.TabIndex = 1;
            // 
            // wt_ora
            // 
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance5.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance5.FontData.BoldAsString = "True";
            appearance5.FontData.Name = "Microsoft Sans Serif";
            appearance5.FontData.SizeInPoints = 9F;
            this.wt_ora.Appearance = appearance5;
            this.wt_ora.AutoSize = false;
            this.wt_ora.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_ora.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_ora.DateTime = new System.DateTime(2015, 5, 18, 0, 0, 0, 0);
            this.wt_ora.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.wt_ora.Location = new System.Drawing.Point(106, 148);
            this.wt_ora.MaskInput = "{LOC}hh:mm";
            this.wt_ora.Name = "wt_ora";
            this.wt_ora.Size = new System.Drawing.Size(158, 19);
            this.wt_ora.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.wt_ora.SpinWrap = true;
            this.wt_ora.TabIndex = 100;
            this.wt_ora.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ora.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ora.Value = new System.DateTime(2015, 5, 18, 0, 0, 0, 0);
            this.wt_ora.ValueChanged += new System.EventHandler(this.wt_ora_ValueChanged);
            // 
            // wt_AllDays
            // 
            appearance6.ForeColor = System.Drawing.Color.White;
            this.wt_AllDays.Appearance = appearance6;
            this.wt_AllDays.BackColor = System.Drawing.Color.Transparent;
            this.wt_AllDays.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_AllDays.CheckValue = "False";
            this.wt_AllDays.EditLock = false;
            this.wt_AllDays.Location = new System.Drawing.Point(217, 60);
            this.wt_AllDays.Name = "wt_AllDays";
            this.wt_AllDays.Size = new System.Drawing.Size(262, 20);
            this.wt_AllDays.TabIndex = 73;
            this.wt_AllDays.TRUEValue = "";
            this.wt_AllDays.Value = false;
            this.wt_AllDays.CheckedChanged += new System.EventHandler(this.wt_AllDays_CheckedChanged);
            // 
            // wt_EnableHours
            // 
            appearance31.ForeColor = System.Drawing.Color.White;
            this.wt_EnableHours.Appearance = appearance31;
            this.wt_EnableHours.BackColor = System.Drawing.Color.Transparent;
            this.wt_EnableHours.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_EnableHours.CheckValue = "False";
            this.wt_EnableHours.EditLock = false;
            this.wt_EnableHours.Location = new System.Drawing.Point(217, 33);
            this.wt_EnableHours.Name = "wt_EnableHours";
            this.wt_EnableHours.Size = new System.Drawing.Size(262, 20);
            this.wt_EnableHours.TabIndex = 73;
            this.wt_EnableHours.TRUEValue = "";
            this.wt_EnableHours.Value = false;
            this.wt_EnableHours.CheckedChanged += new System.EventHandler(this.wt_All_CheckedChanged);
            // 
            // wt_Desti
            // 
            this.wt_Desti.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Desti.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Desti.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Desti.BackColorTxt = System.Drawing.Color.White;
            this.wt_Desti.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Desti.Editable = false;
            this.wt_Desti.EditLock = true;
            this.wt_Desti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Desti.Location = new System.Drawing.Point(217, 5);
            this.wt_Desti.MaxLength = 255;
            this.wt_Desti.MultilineText = false;
            this.wt_Desti.Name = "wt_Desti";
            this.wt_Desti.PasswordChar = '\0';
            this.wt_Desti.Required = false;
            this.wt_Desti.Size = new System.Drawing.Size(490, 21);
            this.wt_Desti.StringValue = "ultraTextEditor1";
            this.wt_Desti.TabIndex = 72;
            this.wt_Desti.TextWidth = 489;
            this.wt_Desti.Value = "ultraTextEditor1";
            // 
            // lblAllDays
            // 
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lblAllDays.Appearance = appearance9;
            this.lblAllDays.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAllDays.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblAllDays.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblAllDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAllDays.Location = new System.Drawing.Point(28, 59);
            this.lblAllDays.Name = "lblAllDays";
            this.lblAllDays.Size = new System.Drawing.Size(183, 21);
            this.lblAllDays.TabIndex = 71;
            this.lblAllDays.Text = "Associa tutti strumenti";
            // 
            // lblEnable
            // 
            appearance12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.TextHAlignAsString = "Right";
            appearance12.TextVAlignAsString = "Middle";
            this.lblEnable.Appearance = appearance12;
            this.lblEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEnable.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEnable.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnable.Location = new System.Drawing.Point(28, 32);
            this.lblEnable.Name = "lblEnable";
            this.lblEnable.Size = new System.Drawing.Size(183, 21);
            this.lblEnable.TabIndex = 71;
            this.lblEnable.Text = "Associa tutti strumenti";
            // 
            // lblDesti
            // 
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.TextHAlignAsString = "Right";
            appearance16.TextVAlignAsString = "Middle";
            this.lblDesti.Appearance = appearance16;
            this.lblDesti.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDesti.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDesti.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDesti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesti.Location = new System.Drawing.Point(28, 5);
            this.lblDesti.Name = "lblDesti";
            this.lblDesti.Size = new System.Drawing.Size(183, 21);
            this.lblDesti.TabIndex = 71;
            this.lblDesti.Text = "Destinatario";
            // 
            // grdSource
            // 
            this.grdSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdSource.Cursor = System.Windows.Forms.Cursors.Default;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance17.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSource.DisplayLayout.Appearance = appearance17;
            this.grdSource.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSource.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdSource.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSource.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance24.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook1.Appearance = appearance24;
            appearance25.BorderColor = System.Drawing.Color.Transparent;
            appearance25.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance25;
            appearance26.BorderColor = System.Drawing.Color.Transparent;
            appearance26.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance26.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance26;
            appearance27.BorderColor = System.Drawing.Color.Transparent;
            appearance27.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance27.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance27;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ScrollBar;
            appearance28.BorderColor = System.Drawing.Color.Black;
            appearance28.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance28.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance28;
            appearance29.BorderColor = System.Drawing.Color.Black;
            appearance29.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance29.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance29;
            appearance30.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
            appearance30.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance30;
            appearance32.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            appearance32.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance32;
            this.grdSource.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdSource.ImageList = this.icone;
            this.grdSource.Location = new System.Drawing.Point(28, 86);
            this.grdSource.Name = "grdSource";
            this.grdSource.Size = new System.Drawing.Size(679, 407);
            this.grdSource.TabIndex = 20;
            this.grdSource.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSource.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSource.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdSource_AfterCellUpdate);
            this.grdSource.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdSource.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdSource.AfterEnterEditMode += new System.EventHandler(this.grdSource_AfterEnterEditMode);
            this.grdSource.AfterRowActivate += new System.EventHandler(this.grdSource_AfterRowActivate);
            this.grdSource.AfterColRegionScroll += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSource_AfterColRegionScroll);
            this.grdSource.AfterColRegionSize += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSource_AfterColRegionSize);
            this.grdSource.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSource_AfterRowRegionScroll);
            this.grdSource.AfterRowRegionSize += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSource_AfterRowRegionSize);
            this.grdSource.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSource_AfterRowCollapsed);
            this.grdSource.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSource_AfterRowExpanded);
            this.grdSource.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSource_AfterRowResize);
            this.grdSource.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSource_BeforeRowActivate);
            this.grdSource.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grd_BeforeEnterEditMode);
            this.grdSource.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            this.grdSource.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grdSource_BeforeRowsDeleted);
            this.grdSource.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grdSource_AfterColPosChanged);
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
            appearance10.FontData.BoldAsString = "True";
            appearance10.FontData.Name = "Microsoft Sans Serif";
            appearance10.FontData.SizeInPoints = 14F;
            appearance10.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance10;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(618, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Fasce orarie disabilitazione invio mail";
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
            this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007RibbonToolTip;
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
            // pnlWiz_MAIL_FasceOrarie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlBtn);
            this.Name = "pnlWiz_MAIL_FasceOrarie";
            this.Size = new System.Drawing.Size(750, 602);
            this.pnlBtn.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ora)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
	}
}
