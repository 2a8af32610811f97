namespace AlnoTia.pnl
{
    partial class pnlWithScroll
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlWithScroll));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.pnlWork = new System.Windows.Forms.Panel();
            this.pnlScrollBar = new System.Windows.Forms.Panel();
            this.wt_layoutPnl = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlScrollBarV = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.pnlScrollBarH = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.pnlWork.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWork
            // 
            this.pnlWork.AutoScroll = true;
            this.pnlWork.BackColor = System.Drawing.Color.Transparent;
            this.pnlWork.Controls.Add(this.pnlScrollBar);
            this.pnlWork.Controls.Add(this.wt_layoutPnl);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 0);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(565, 392);
            this.pnlWork.TabIndex = 3;
            // 
            // pnlScrollBar
            // 
            this.pnlScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlScrollBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.pnlScrollBar.Location = new System.Drawing.Point(548, 375);
            this.pnlScrollBar.Name = "pnlScrollBar";
            this.pnlScrollBar.Size = new System.Drawing.Size(17, 17);
            this.pnlScrollBar.TabIndex = 77;
            this.pnlScrollBar.Visible = false;
            // 
            // wt_layoutPnl
            // 
            this.wt_layoutPnl.AutoScroll = true;
            this.wt_layoutPnl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wt_layoutPnl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_layoutPnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_layoutPnl.Location = new System.Drawing.Point(0, 0);
            this.wt_layoutPnl.Name = "wt_layoutPnl";
            this.wt_layoutPnl.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.wt_layoutPnl.Size = new System.Drawing.Size(565, 392);
            this.wt_layoutPnl.TabIndex = 3;
            this.wt_layoutPnl.SizeChanged += new System.EventHandler(this.wt_layoutPnl_SizeChanged);
            // 
            // pnlScrollBarV
            // 
            this.pnlScrollBarV.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pnlScrollBarV.AutoDisable = true;
            this.pnlScrollBarV.AutoSize = true;
            this.pnlScrollBarV.Location = new System.Drawing.Point(548, 0);
            this.pnlScrollBarV.Name = "pnlScrollBarV";
            this.pnlScrollBarV.NonAutoSize = new System.Drawing.Size(17, 17);
            this.pnlScrollBarV.ScrollBarInfo.AutoDisable = true;
            this.pnlScrollBarV.ScrollBarInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.pnlScrollBarV.ScrollBarInfo.Enabled = true;
            this.pnlScrollBarV.ScrollBarInfo.Maximum = 10;
            this.pnlScrollBarV.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
            appearance1.BackColor = System.Drawing.Color.Transparent;
            scrollBarLook1.Appearance = appearance1;
            appearance2.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
            appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance2;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Standard;
            appearance3.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance3.ImageBackground")));
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearance = appearance3;
            appearance4.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearance = appearance4;
            this.pnlScrollBarV.ScrollBarInfo.ScrollBarLook = scrollBarLook1;
            this.pnlScrollBarV.ScrollBarInfo.SetFocusOnClick = true;
            this.pnlScrollBarV.Size = new System.Drawing.Size(17, 376);
            this.pnlScrollBarV.TabIndex = 4;
            this.pnlScrollBarV.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.pnlScrollBarV.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.pnlScrollBarV.Visible = false;
            this.pnlScrollBarV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pnlScrollBar_Scroll);
            // 
            // pnlScrollBarH
            // 
            this.pnlScrollBarH.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pnlScrollBarH.AutoDisable = true;
            this.pnlScrollBarH.AutoSize = true;
            this.pnlScrollBarH.Location = new System.Drawing.Point(0, 375);
            this.pnlScrollBarH.Name = "pnlScrollBarH";
            this.pnlScrollBarH.NonAutoSize = new System.Drawing.Size(80, 17);
            this.pnlScrollBarH.ScrollBarInfo.AutoDisable = true;
            this.pnlScrollBarH.ScrollBarInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.pnlScrollBarH.ScrollBarInfo.Enabled = true;
            appearance5.BackColor = System.Drawing.Color.Transparent;
            appearance5.BorderColor = System.Drawing.Color.Transparent;
            scrollBarLook2.Appearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Transparent;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ButtonAppearance = appearance6;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Standard;
            appearance7.BorderColor = System.Drawing.Color.Black;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ThumbAppearance = appearance7;
            appearance8.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.TrackAppearance = appearance8;
            this.pnlScrollBarH.ScrollBarInfo.ScrollBarLook = scrollBarLook2;
            this.pnlScrollBarH.ScrollBarInfo.SetFocusOnClick = true;
            this.pnlScrollBarH.Size = new System.Drawing.Size(548, 17);
            this.pnlScrollBarH.TabIndex = 79;
            this.pnlScrollBarH.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.pnlScrollBarH.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.pnlScrollBarH.Visible = false;
            this.pnlScrollBarH.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pnlScrollBarH_Scroll);
            // 
            // pnlWithScroll
            // 
            this.Controls.Add(this.pnlScrollBarH);
            this.Controls.Add(this.pnlScrollBarV);
            this.Controls.Add(this.pnlWork);
            this.Name = "pnlWithScroll";
            this.Size = new System.Drawing.Size(565, 392);
            this.pnlWork.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel pnlWork;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar pnlScrollBarV;
        private System.Windows.Forms.FlowLayoutPanel wt_layoutPnl;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar pnlScrollBarH;
        private System.Windows.Forms.Panel pnlScrollBar;
    }
}
