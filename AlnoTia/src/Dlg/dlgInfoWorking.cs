/*
 * A borderless, topmost progress dialog that shows an image above a progress bar and is meant to
 * be driven from another thread. ProgressChanged, Chiudi and MSG each test InvokeRequired and, off
 * the UI thread, wrap themselves in a matching delegate and run again on the UI thread.
 * ProgressChanged and Chiudi post with BeginInvoke, while MSG waits with Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace AlnoTia.Dlg
{
	/// <summary>
	/// Descrizione di riepilogo per dlgInfoWorking.
	/// </summary>
	public class dlgInfoWorking : System.Windows.Forms.Form 
	{
        /// <summary>
        /// Docked to fill the whole client area, so its slate color covers the form's DarkBlue
        /// background.
        /// </summary>
        private System.Windows.Forms.Panel pnlTabs;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        private System.Windows.Forms.PictureBox pictSend;
        /// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public dlgInfoWorking()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in InitializeComponent, so the null check is what keeps
			// this from throwing.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInfoWorking));
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.Controls.Add(this.pnlProgBar);
            this.pnlTabs.Controls.Add(this.pictSend);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(340, 111);
            this.pnlTabs.TabIndex = 48;
            // 
            // pnlProgBar
            // 
            appearance1.ForeColor = System.Drawing.Color.Black;
            this.pnlProgBar.Appearance = appearance1;
            appearance2.FontData.BoldAsString = "True";
            appearance2.ForeColor = System.Drawing.Color.Black;
            this.pnlProgBar.FillAppearance = appearance2;
            this.pnlProgBar.Location = new System.Drawing.Point(12, 88);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 38;
            this.pnlProgBar.Text = "[Formatted]";
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(80, 12);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 37;
            this.pictSend.TabStop = false;
            // 
            // dlgInfoWorking
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.ClientSize = new System.Drawing.Size(340, 111);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "dlgInfoWorking";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.ResumeLayout(false);

		}
        #region ProgressChanged
        /// <summary>
        /// Matches ProgressChanged's signature, so the method can be wrapped and re-run with its
        /// own arguments.
        /// </summary>
        private delegate void ProgressChangedCbk(string txt,int iProg);
        public void ProgressChanged(string sText, int iProg)
	    {
            if (this.InvokeRequired)
            {
                ProgressChangedCbk CallBack = new ProgressChangedCbk(this.ProgressChanged);
                // BeginInvoke queues the call on the UI thread and returns at once, so the worker
                // never waits for the update.
                this.BeginInvoke(CallBack, new object[] {sText,iProg});
            }
            else
            {
                // Only an empty string keeps the previous label; null is not equal to String.Empty
                // and gets assigned.
                if (sText != String.Empty)
                    pnlProgBar.Text = sText;
                pnlProgBar.Value = iProg;
                // Refresh paints the bar immediately rather than on a later pass of the message
                // loop.
                pnlProgBar.Refresh();
            }
	    }
        #endregion
        #region Chiudi
        private delegate void ChiudiCbk();
        public void Chiudi()
        {
            if (this.InvokeRequired)
            {
                ChiudiCbk CallBack = new ChiudiCbk(this.Chiudi);
                // Returns before the dialog has closed, so the caller cannot assume it is gone
                // when this call comes back.
                this.BeginInvoke(CallBack);
            }
            else
                this.Close();
        }
        #endregion
        #region MSG
        private delegate void MSGCbk(string msg);
        public void MSG(string msg)
        {
            if (this.InvokeRequired)
            {
                MSGCbk CallBack = new MSGCbk(this.MSG);
                // From a worker thread this returns once the user dismisses the box, so a Chiudi
                // that follows is not refused while the box is still open over the dialog.
                this.Invoke(CallBack, new object[]{msg});
            }
            else
                MessageBox.Show(this,msg,string.Empty,MessageBoxButtons.OK,MessageBoxIcon.Information);
        }
        #endregion
	}
}
