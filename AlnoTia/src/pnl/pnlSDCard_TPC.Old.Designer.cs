namespace AlnoTia.pnl
{
    partial class pnlSDCard_TPC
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new AlnoTia.pnl.pnlWithScroll();
            this.pnlCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(48)))), ((int)(((byte)(53)))));
            this.pnlCaption.Controls.Add(this.wt_lblCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(755, 60);
            this.pnlCaption.TabIndex = 1;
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
            this.wt_lblCaption.Text = "SDCard Control";
            // 
            // pnlWork
            // 
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 60);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(755, 367);
            this.pnlWork.TabIndex = 2;
            // 
            // pnlSDCard_TPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlSDCard_TPC";
            this.Size = new System.Drawing.Size(755, 427);
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;
    }
}
