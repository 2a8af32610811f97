/*
 * Collects messages in a multiline, vertically scrolling box, each stamped with the current long
 * date and time. Closing clears the box. The copy button puts the whole text on the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
    public class dlgMessage : Form
    {
        private IContainer components;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMsg;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblCopia; 
        private Panel pnlHeads;
        private Infragistics.Win.Misc.UltraLabel wt_caption;

        public dlgMessage()
        {
            InitializeComponent();
            ((Control)this.wt_caption).Text = MDIMainForm.resourceMan.getString("msgAlnoTia", "Messaggi di AlnoTia"); //lo setto in italiano sperando che nessuno abbia scelto l'inglese come lingua di default del database!
            this.Text = MDIMainForm.resourceMan.getString("msgAlnoTia", "Messaggi di AlnoTia");
        }

        public void AggiungiMessaggio(string sMsg)
        {
            // Appending the line break only when text already exists keeps the box from starting
            // with an empty line. After "A" and then "B" the text is "date time\r\nA\r\ndate
            // time\r\nB".
            if (((Control)this.txtMsg).Text.Length > 0)
            {
                ((Control)this.txtMsg).Text += "\r\n";
            }
            Infragistics.Win.UltraWinEditors.UltraTextEditor obj = this.txtMsg;
            ((Control)obj).Text = ((Control)obj).Text + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + "\r\n";
            ((Control)this.txtMsg).Text += sMsg;
        }

        /// <summary>
        /// Emptying the box on close stops old messages from reappearing if the same instance is
        /// shown again.
        /// </summary>
        private void dlgMessage_FormClosing(object sender, FormClosingEventArgs e)
        {
            ((Control)txtMsg).Text = string.Empty;
        }

        private void lblEsci_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lblCopia_Click(object sender, EventArgs e)
        {
            // Passing true keeps the copied text on the clipboard after the application exits.
            Clipboard.SetDataObject((object)((Control)this.txtMsg).Text, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        } 

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(dlgMessage));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.txtMsg = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.lblCopia = new Infragistics.Win.Misc.UltraLabel();
            this.pnlHeads = new System.Windows.Forms.Panel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.txtMsg)).BeginInit();
            this.pnlHeads.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtMsg
            // 
            ((Control)this.txtMsg).Location = new System.Drawing.Point(4, 39);
            this.txtMsg.Multiline = true;
            ((Control)this.txtMsg).Name = "txtMsg";
            this.txtMsg.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            ((Control)this.txtMsg).Size = new System.Drawing.Size(477, 273);
            ((Control)this.txtMsg).TabIndex = 0;
            ((Control)this.lblEsci).Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            appearance1.Image = componentResourceManager.GetObject("appearance1.Image");
            ((Infragistics.Win.Misc.ControlBase)this.lblEsci).Appearance = appearance1;
            ((Control)this.lblEsci).Cursor = Cursors.Hand;
            appearance2.Image = componentResourceManager.GetObject("appearance2.Image");
            ((Infragistics.Win.Misc.ControlBase)this.lblEsci).HotTrackAppearance = appearance2;
            ((Infragistics.Win.Misc.ControlBase)this.lblEsci).ImageSize = new System.Drawing.Size(33, 26);
            ((Control)this.lblEsci).Location = new System.Drawing.Point(446, 3);
            ((Control)this.lblEsci).Name = "lblEsci";
            ((Control)this.lblEsci).Size = new System.Drawing.Size(33, 26);
            ((Control)this.lblEsci).TabIndex = 41;
            ((Infragistics.Win.Misc.ControlBase)this.lblEsci).UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            ((Infragistics.Win.UltraControlBase)this.lblEsci).UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // lblCopia
            // 
            ((Control)this.lblCopia).Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            appearance3.Image = componentResourceManager.GetObject("appearance3.Image");
            ((Infragistics.Win.Misc.ControlBase)this.lblCopia).Appearance = appearance3;
            ((Control)this.lblCopia).Cursor = Cursors.Hand;
            appearance4.Image = componentResourceManager.GetObject("appearance4.Image");
            ((Infragistics.Win.Misc.ControlBase)this.lblCopia).HotTrackAppearance = appearance4;
            ((Infragistics.Win.Misc.ControlBase)this.lblCopia).ImageSize = new System.Drawing.Size(33, 26);
            ((Control)this.lblCopia).Location = new System.Drawing.Point(410, 3);
            ((Control)this.lblCopia).Name = "lblCopia";
            ((Control)this.lblCopia).Size = new System.Drawing.Size(33, 26);
            ((Control)this.lblCopia).TabIndex = 41;
            ((Infragistics.Win.Misc.ControlBase)this.lblCopia).UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            ((Infragistics.Win.UltraControlBase)this.lblCopia).UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblCopia.Click += new System.EventHandler(this.lblCopia_Click);
            // 
            // pnlHeads
            // 
            this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeads.Controls.Add(this.lblCopia);
            this.pnlHeads.Controls.Add(this.lblEsci);
            this.pnlHeads.Controls.Add(this.wt_caption);
            this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeads.Location = new System.Drawing.Point(0, 0);
            this.pnlHeads.Name = "pnlHeads";
            this.pnlHeads.Size = new System.Drawing.Size(486, 34);
            this.pnlHeads.TabIndex = 32;
            // 
            // wt_caption
            // 
            ((Control)this.wt_caption).Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            appearance5.ForeColor = System.Drawing.Color.White;
            appearance5.TextVAlignAsString = "Middle";
            ((Infragistics.Win.Misc.ControlBase)this.wt_caption).Appearance = appearance5;
            ((Infragistics.Win.Misc.ControlBase)this.wt_caption).BackColorInternal = System.Drawing.Color.Transparent;
            ((Control)this.wt_caption).Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ((Control)this.wt_caption).Location = new System.Drawing.Point(6, 6);
            ((Control)this.wt_caption).Name = "wt_caption";
            ((Control)this.wt_caption).Size = new System.Drawing.Size(402, 22);
            ((Control)this.wt_caption).TabIndex = 26;
            ((Control)this.wt_caption).Text = "... Strumento ....";
            ((Infragistics.Win.UltraControlBase)this.wt_caption).UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // dlgMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.ClientSize = new System.Drawing.Size(486, 318);
            this.ControlBox = false;
            this.Controls.Add(this.pnlHeads);
            this.Controls.Add(this.txtMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "dlgMessage";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgMessage_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.txtMsg)).EndInit();
            this.pnlHeads.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
