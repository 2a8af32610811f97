/*
 * A user control that stacks a setup strip and a caption bar at the top, an alarm strip at the
 * bottom, and a plant area filling the rest. The plant area holds a hidden, auto-sizing picture
 * box and two scroll bars. Scrolling moves the picture by setting its Left or Top to the negative
 * of the bar's value. The scroll ranges come from the picture's size at the moment the
 * initializers run.
 */
namespace AlnoTia.pnl {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTabControl;
    using BLLibrary;

    public class pnlSynoptic : System.Windows.Forms.UserControl {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlSetup;
        private System.Windows.Forms.Panel pnlAlarmGrid;
        private System.Windows.Forms.Panel pnlPlant;
        private System.Windows.Forms.PictureBox wt_plant;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar scrlbar_Vertical;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar scrlbar_Horizontal;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollbarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollbarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSynoptic));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            this.pnlSetup = new System.Windows.Forms.Panel();
            this.pnlAlarmGrid = new System.Windows.Forms.Panel();
            this.pnlPlant = new System.Windows.Forms.Panel();
            this.wt_plant = new System.Windows.Forms.PictureBox();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.scrlbar_Vertical = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.scrlbar_Horizontal = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.pnlPlant.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_plant)).BeginInit();
            this.pnlCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSetup
            // 
            this.pnlSetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.pnlSetup.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSetup.Location = new System.Drawing.Point(0, 0);
            this.pnlSetup.Name = "pnlSetup";
            this.pnlSetup.Size = new System.Drawing.Size(719, 49);
            this.pnlSetup.TabIndex = 1;
            // 
            // pnlAlarmGrid
            // 
            this.pnlAlarmGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.pnlAlarmGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAlarmGrid.Location = new System.Drawing.Point(0, 381);
            this.pnlAlarmGrid.Name = "pnlAlarmGrid";
            this.pnlAlarmGrid.Size = new System.Drawing.Size(719, 100);
            this.pnlAlarmGrid.TabIndex = 2;
            // 
            // pnlPlant
            // 
            this.pnlPlant.Controls.Add(this.scrlbar_Horizontal);
            this.pnlPlant.Controls.Add(this.scrlbar_Vertical);
            this.pnlPlant.Controls.Add(this.wt_plant);
            this.pnlPlant.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPlant.Location = new System.Drawing.Point(0, 109);
            this.pnlPlant.Name = "pnlPlant";
            this.pnlPlant.Size = new System.Drawing.Size(719, 272);
            this.pnlPlant.TabIndex = 3;
            // 
            // wt_plant
            // 
            this.wt_plant.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.wt_plant.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_plant.Location = new System.Drawing.Point(0, 0);
            this.wt_plant.Name = "wt_plant";
            this.wt_plant.Size = new System.Drawing.Size(719, 272);
            this.wt_plant.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.wt_plant.TabIndex = 0;
            this.wt_plant.TabStop = false;
            this.wt_plant.Visible = false;
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(48)))), ((int)(((byte)(53)))));
            this.pnlCaption.Controls.Add(this.wt_lblCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 49);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(719, 60);
            this.pnlCaption.TabIndex = 4;
            // 
            // wt_lblCaption
            // 
            appearance18.FontData.SizeInPoints = 10F;
            appearance18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance18.TextVAlignAsString = "Bottom";
            this.wt_lblCaption.Appearance = appearance18;
            this.wt_lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblCaption.Location = new System.Drawing.Point(12, 32);
            this.wt_lblCaption.Name = "wt_lblCaption";
            this.wt_lblCaption.Size = new System.Drawing.Size(670, 23);
            this.wt_lblCaption.TabIndex = 0;
            this.wt_lblCaption.Text = "Sinottico";
            // 
            // scrlbar_Vertical
            // 
            this.scrlbar_Vertical.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrlbar_Vertical.Location = new System.Drawing.Point(702, 0);
            this.scrlbar_Vertical.Name = "scrlbar_Vertical";
            this.scrlbar_Vertical.NonAutoSize = new System.Drawing.Size(80, 17);
            this.scrlbar_Vertical.ScrollBarInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.scrlbar_Vertical.ScrollBarInfo.Enabled = true;
            this.scrlbar_Vertical.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
            appearance52.BorderColor = System.Drawing.Color.Transparent;
            appearance52.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            appearance52.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook4.ButtonAppearance = appearance52;
            scrollbarLook4.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ThemedArrows;
            appearance54.BorderColor = System.Drawing.Color.Black;
            appearance54.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance54.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook4.ThumbAppearance = appearance54;
            appearance53.BorderColor = System.Drawing.Color.Black;
            appearance53.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance53.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook4.TrackAppearance = appearance53;
            this.scrlbar_Vertical.ScrollBarInfo.ScrollBarLook = scrollbarLook4;
            this.scrlbar_Vertical.ScrollBarInfo.SetFocusOnClick = true;
            this.scrlbar_Vertical.Size = new System.Drawing.Size(17, 272);
            this.scrlbar_Vertical.TabIndex = 17;
            this.scrlbar_Vertical.UseAppStyling = false;
            this.scrlbar_Vertical.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.scrlbar_Vertical.Visible = false;
            this.scrlbar_Vertical.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrlbar_Vertical_Scroll);
            // 
            // scrlbar_Horizontal
            // 
            this.scrlbar_Horizontal.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Opaque;
            this.scrlbar_Horizontal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrlbar_Horizontal.AutoSize = true;
            this.scrlbar_Horizontal.Location = new System.Drawing.Point(0, 255);
            this.scrlbar_Horizontal.Name = "scrlbar_Horizontal";
            this.scrlbar_Horizontal.NonAutoSize = new System.Drawing.Size(80, 17);
            this.scrlbar_Horizontal.ScrollBarInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.scrlbar_Horizontal.ScrollBarInfo.Enabled = true;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            scrollbarLook3.Appearance = appearance11;
            appearance3.BorderColor = System.Drawing.Color.Transparent;
            appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook3.ButtonAppearance = appearance3;
            scrollbarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ThemedArrows;
            appearance13.BorderColor = System.Drawing.Color.Black;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance3.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook3.ThumbAppearance = appearance13;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollbarLook3.TrackAppearance = appearance15;
            this.scrlbar_Horizontal.ScrollBarInfo.ScrollBarLook = scrollbarLook3;
            this.scrlbar_Horizontal.ScrollBarInfo.SetFocusOnClick = true;
            this.scrlbar_Horizontal.Size = new System.Drawing.Size(719, 17);
            this.scrlbar_Horizontal.StyleSetName = "HScroll";
            this.scrlbar_Horizontal.TabIndex = 18;
            this.scrlbar_Horizontal.UseAppStyling = false;
            this.scrlbar_Horizontal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.scrlbar_Horizontal.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrllbar_Horizontal_Scroll);
            // 
            // pnlSynoptic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPlant);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlAlarmGrid);
            this.Controls.Add(this.pnlSetup);
            this.Name = "pnlSynoptic";
            this.Size = new System.Drawing.Size(719, 481);
            this.pnlPlant.ResumeLayout(false);
            this.pnlPlant.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_plant)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public pnlSynoptic() : base() {
            InitializeComponent();
        }

        private void CenterControl() {
        }

        private void InitializeHorizontalScrollBar() {
            int minimum = 0;
            // Horizontal range is only the width the picture overflows the panel; e.g. picture
            // 1000, panel 719 gives 281 with small change 2, while a fitting picture falls back to
            // 1.
            int pictureWidth = wt_plant.Width - pnlPlant.Width;
            int smallChange = Math.Max((int)pictureWidth / 100, 1);
            int maximumValue = pictureWidth > 0 ? pictureWidth : 1;
            scrlbar_Horizontal.Initialize(minimum, pictureWidth > 0 ? pictureWidth : 1, smallChange, maximumValue);
            scrlbar_Horizontal.AutoDisable = true;
        }

        private void InitializeVerticalScrollBar() {
            int minimum = 0;
            // Vertical range uses the full picture height; e.g. 500 gives small change 5, and any
            // height under 200 clamps it to 1.
            int pictureHeight = wt_plant.Height;
            int smallChange = Math.Max((int)pictureHeight / 100, 1);
            int maximumValue = pictureHeight;
            scrlbar_Vertical.Initialize(minimum, pictureHeight, smallChange, maximumValue);            
        }

        private void scrlbar_Vertical_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
            Infragistics.Win.UltraWinScrollBar.UltraScrollBar scroller = sender as Infragistics.Win.UltraWinScrollBar.UltraScrollBar;
            // A value of 40 puts the picture's top at -40, sliding it up within the panel.
            wt_plant.Top = - scroller.Value;
        }

        private void scrllbar_Horizontal_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
            Infragistics.Win.UltraWinScrollBar.UltraScrollBar scroller = sender as Infragistics.Win.UltraWinScrollBar.UltraScrollBar;
            wt_plant.Left = - scroller.Value;
        }
    }
}
