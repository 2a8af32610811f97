/*
 * A topmost message dialog that collects timestamped entries in a multiline text box. Callers
 * append through AggiungiMessaggio; the copy label puts the whole log on the clipboard, and the
 * exit label closes the form. The closing handler empties the text, so each later showing starts
 * blank. Caption and title are looked up through MDIMainForm.resourceMan.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AlnoTia.Dlg
{
	public class dlgMessage : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMsg;
		private Infragistics.Win.Misc.UltraLabel lblEsci;
		private Infragistics.Win.Misc.UltraLabel lblCopia;
		private System.Windows.Forms.Panel pnlHeads;
		private Infragistics.Win.Misc.UltraLabel wt_caption;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgMessage));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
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
			this.txtMsg.Location = new System.Drawing.Point(4, 39);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMsg.Size = new System.Drawing.Size(477, 273);
			this.txtMsg.TabIndex = 0;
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
			this.lblEsci.Location = new System.Drawing.Point(446, 3);
			this.lblEsci.Name = "lblEsci";
			this.lblEsci.Size = new System.Drawing.Size(33, 26);
			this.lblEsci.TabIndex = 41;
			this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// lblCopia
			// 
			this.lblCopia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			this.lblCopia.Appearance = appearance3;
			this.lblCopia.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.lblCopia.HotTrackAppearance = appearance4;
			this.lblCopia.ImageSize = new System.Drawing.Size(33, 26);
			this.lblCopia.Location = new System.Drawing.Point(410, 3);
			this.lblCopia.Name = "lblCopia";
			this.lblCopia.Size = new System.Drawing.Size(33, 26);
			this.lblCopia.TabIndex = 41;
			this.lblCopia.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblCopia.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblCopia.Click += new System.EventHandler(this.lblCopia_Click);
			// 
			// pnlHeads
			// 
			this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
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
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance6.ForeColor = System.Drawing.Color.White;
			appearance6.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance6;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(6, 6);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(402, 22);
			this.wt_caption.TabIndex = 26;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// dlgMessage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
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
		#endregion

		public dlgMessage()
		{
			InitializeComponent();
			this.wt_caption.Text = MDIMainForm.resourceMan.getString("msgAlnoTia", "Messaggi di AlnoTia");
			this.Text = MDIMainForm.resourceMan.getString("msgAlnoTia", "Messaggi di AlnoTia");
		}

		public void AggiungiMessaggio(string sMsg)
		{
			// Adds a separator only when text already exists, so the first entry has no leading
			// blank line.
			if (this.txtMsg.Text.Length != 0)
				this.txtMsg.Text += "\r\n";
			// Each entry starts with its own long date and time line, and the message follows on
			// the next line.
			this.txtMsg.Text = this.txtMsg.Text + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + "\r\n";
			this.txtMsg.Text += sMsg;
		}

		private void dlgMessage_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			this.txtMsg.Text = string.Empty;
		}

		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void lblCopia_Click(object sender, System.EventArgs e)
		{
			// Passing true asks Windows to keep the text on the clipboard after the application
			// exits.
			Clipboard.SetDataObject(this.txtMsg.Text, true);
		}
	}
}
