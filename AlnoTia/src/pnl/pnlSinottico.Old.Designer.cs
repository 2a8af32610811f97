namespace AlnoTia.pnl
{
    partial class pnlSinottico
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSinottico));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			this.pnlCaption = new System.Windows.Forms.Panel();
			this.wt_btnSwapView = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
			this.pnlWork = new AlnoTia.pnlWithScroll();
			this.pnlGridStrumenti = new System.Windows.Forms.Panel();
			this.grdStrumenti = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.pnlSeparator = new System.Windows.Forms.Panel();
			this.pnlCaption.SuspendLayout();
			this.pnlGridStrumenti.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdStrumenti)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlCaption
			// 
			this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(48)))), ((int)(((byte)(53)))));
			this.pnlCaption.Controls.Add(this.wt_btnSwapView);
			this.pnlCaption.Controls.Add(this.wt_lblCaption);
			this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCaption.Location = new System.Drawing.Point(0, 0);
			this.pnlCaption.Name = "pnlCaption";
			this.pnlCaption.Size = new System.Drawing.Size(755, 60);
			this.pnlCaption.TabIndex = 1;
			// 
			// wt_btnSwapView
			// 
			this.wt_btnSwapView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.wt_btnSwapView.BackColor = System.Drawing.Color.Transparent;
			this.wt_btnSwapView.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_btnSwapView.Image = ((object)(resources.GetObject("wt_btnSwapView.Image")));
			this.wt_btnSwapView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_btnSwapView.Location = new System.Drawing.Point(684, 4);
			this.wt_btnSwapView.Name = "wt_btnSwapView";
			this.wt_btnSwapView.Size = new System.Drawing.Size(68, 51);
			this.wt_btnSwapView.TabIndex = 2;
			this.wt_btnSwapView.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnSwapView.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnSwapView.Click += new System.EventHandler(this.wt_btnSwapView_Click);
			// 
			// wt_lblCaption
			// 
			appearance1.FontData.SizeInPoints = 10F;
			appearance1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance1.TextVAlignAsString = "Bottom";
			this.wt_lblCaption.Appearance = appearance1;
			this.wt_lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_lblCaption.Location = new System.Drawing.Point(12, 32);
			this.wt_lblCaption.Name = "wt_lblCaption";
			this.wt_lblCaption.Size = new System.Drawing.Size(340, 23);
			this.wt_lblCaption.TabIndex = 0;
			this.wt_lblCaption.Text = "Sinottico";
			// 
			// pnlWork
			// 
			this.pnlWork.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			this.pnlWork.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlWork.CtrlMargin = new System.Windows.Forms.Padding(0);
			this.pnlWork.CtrlPadding = new System.Windows.Forms.Padding(0);
			this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlWork.Location = new System.Drawing.Point(0, 60);
			this.pnlWork.Margin = new System.Windows.Forms.Padding(0);
			this.pnlWork.Name = "pnlWork";
			this.pnlWork.ParentlMargin = new System.Windows.Forms.Padding(0);
			this.pnlWork.ParentPadding = new System.Windows.Forms.Padding(0);
			this.pnlWork.Size = new System.Drawing.Size(610, 367);
			this.pnlWork.TabIndex = 2;
			// 
			// pnlGridStrumenti
			// 
			this.pnlGridStrumenti.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlGridStrumenti.Controls.Add(this.grdStrumenti);
			this.pnlGridStrumenti.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlGridStrumenti.Location = new System.Drawing.Point(613, 60);
			this.pnlGridStrumenti.Name = "pnlGridStrumenti";
			this.pnlGridStrumenti.Size = new System.Drawing.Size(142, 367);
			this.pnlGridStrumenti.TabIndex = 78;
			this.pnlGridStrumenti.Visible = false;
			// 
			// grdStrumenti
			// 
			this.grdStrumenti.Cursor = System.Windows.Forms.Cursors.Default;
			appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance2.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance2.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.grdStrumenti.DisplayLayout.Appearance = appearance2;
			this.grdStrumenti.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdStrumenti.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.grdStrumenti.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdStrumenti.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdStrumenti.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			this.grdStrumenti.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
			this.grdStrumenti.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdStrumenti.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.grdStrumenti.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dash;
			appearance13.Cursor = System.Windows.Forms.Cursors.Hand;
			scrollBarLook1.Appearance = appearance13;
			appearance14.BorderColor = System.Drawing.Color.Transparent;
			appearance14.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearance = appearance14;
			appearance5.BorderColor = System.Drawing.Color.Transparent;
			appearance5.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
			appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceHorizontal = appearance5;
			appearance6.BorderColor = System.Drawing.Color.Transparent;
			appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
			appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceVertical = appearance6;
			scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Thin;
			appearance7.BorderColor = System.Drawing.Color.Black;
			appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
			appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceHorizontal = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Black;
			appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
			appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceVertical = appearance8;
			appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
			appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceHorizontal = appearance9;
			appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
			appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceVertical = appearance10;
			this.grdStrumenti.DisplayLayout.ScrollBarLook = scrollBarLook1;
			this.grdStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdStrumenti.Location = new System.Drawing.Point(0, 0);
			this.grdStrumenti.Name = "grdStrumenti";
			this.grdStrumenti.Size = new System.Drawing.Size(140, 365);
			this.grdStrumenti.TabIndex = 21;
			this.grdStrumenti.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.grdStrumenti.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// pnlSeparator
			// 
			this.pnlSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
			this.pnlSeparator.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlSeparator.Location = new System.Drawing.Point(610, 60);
			this.pnlSeparator.Name = "pnlSeparator";
			this.pnlSeparator.Size = new System.Drawing.Size(3, 367);
			this.pnlSeparator.TabIndex = 79;
			this.pnlSeparator.Visible = false;
			// 
			// pnlSinottico
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			this.Controls.Add(this.pnlWork);
			this.Controls.Add(this.pnlSeparator);
			this.Controls.Add(this.pnlGridStrumenti);
			this.Controls.Add(this.pnlCaption);
			this.Name = "pnlSinottico";
			this.Size = new System.Drawing.Size(755, 427);
			this.pnlCaption.ResumeLayout(false);
			this.pnlGridStrumenti.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdStrumenti)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_btnSwapView;
		private System.Windows.Forms.Panel pnlGridStrumenti;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdStrumenti;
		private System.Windows.Forms.Panel pnlSeparator;
    }
}
