using AlnoTia.Dati;
using AlnoTia.ctrl;

namespace AlnoTia.pnl
{
    partial class pnlTPC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlTPC));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_btnSwapView = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new AlnoTia.pnl.pnlWithScroll();
            this.pnlCaption.SuspendLayout();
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
            this.wt_btnSwapView.TabIndex = 3;
            this.wt_btnSwapView.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnSwapView.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnSwapView.Visible = false;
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
            this.wt_lblCaption.Text = "Total Panel Control";
            // 
            // pnlWork
            // 
            this.pnlWork.CtrlMargin = new System.Windows.Forms.Padding(3);
            this.pnlWork.CtrlPadding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 60);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.ParentlMargin = new System.Windows.Forms.Padding(3);
            this.pnlWork.ParentPadding = new System.Windows.Forms.Padding(0);
            this.pnlWork.Size = new System.Drawing.Size(755, 367);
            this.pnlWork.TabIndex = 2;
            // 
            // pnlTPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlTPC";
            this.Size = new System.Drawing.Size(755, 427);
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_btnSwapView;
    }
}
