/*
 * Shows a borderless, always-on-top dialog, centered on its parent, with two release labels over a
 * docked panel. The designer sets placeholder release texts; calling DeterminaReleaseDB with a
 * connection replaces them with the string dtRelease returns and the running product version.
 * Clicking the image label closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;

namespace AlnoTia.Dlg
{
	public class dlgInfoAlnoTia : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlTabs;
		/// <summary>
		/// Image label used as a button; HotTrackAppearance swaps its image while the pointer is
		/// over it.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel lblEsci;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel lblNome;
		private Infragistics.Win.Misc.UltraLabel lblAlnoTiaRel;
		private Infragistics.Win.Misc.UltraLabel lblDBRel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgInfoAlnoTia()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// base.Dispose also disposes child controls such as pnlTabs and its labels.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInfoAlnoTia));
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
         this.pnlTabs = new System.Windows.Forms.Panel();
         this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
         this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
         this.lblNome = new Infragistics.Win.Misc.UltraLabel();
         this.lblAlnoTiaRel = new Infragistics.Win.Misc.UltraLabel();
         this.lblDBRel = new Infragistics.Win.Misc.UltraLabel();
         this.pnlTabs.SuspendLayout();
         this.SuspendLayout();
         // 
         // pnlTabs
         // 
         this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
         this.pnlTabs.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTabs.BackgroundImage")));
         this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.pnlTabs.Controls.Add(this.lblEsci);
         this.pnlTabs.Controls.Add(this.ultraLabel1);
         this.pnlTabs.Controls.Add(this.lblNome);
         this.pnlTabs.Controls.Add(this.lblAlnoTiaRel);
         this.pnlTabs.Controls.Add(this.lblDBRel);
         this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnlTabs.Location = new System.Drawing.Point(0, 0);
         this.pnlTabs.Name = "pnlTabs";
         this.pnlTabs.Size = new System.Drawing.Size(426, 227);
         this.pnlTabs.TabIndex = 48;
         // 
         // lblEsci
         // 
         this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         appearance1.Image = resources.GetObject("appearance1.Image");
         this.lblEsci.Appearance = appearance1;
         this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
         appearance2.Image = resources.GetObject("appearance2.Image");
         this.lblEsci.HotTrackAppearance = appearance2;
         this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
         this.lblEsci.Location = new System.Drawing.Point(386, 6);
         this.lblEsci.Name = "lblEsci";
         this.lblEsci.Size = new System.Drawing.Size(33, 26);
         this.lblEsci.TabIndex = 58;
         this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
         this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
         this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
         // 
         // ultraLabel1
         // 
         appearance3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
         appearance3.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
         appearance3.FontData.BoldAsString = "True";
         appearance3.ForeColor = System.Drawing.Color.Black;
         appearance3.TextHAlignAsString = "Right";
         appearance3.TextVAlignAsString = "Middle";
         this.ultraLabel1.Appearance = appearance3;
         this.ultraLabel1.BackColorInternal = System.Drawing.Color.Transparent;
         this.ultraLabel1.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
         this.ultraLabel1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
         this.ultraLabel1.Location = new System.Drawing.Point(196, 9);
         this.ultraLabel1.Name = "ultraLabel1";
         this.ultraLabel1.Size = new System.Drawing.Size(83, 21);
         this.ultraLabel1.TabIndex = 56;
         this.ultraLabel1.Text = "DB Rel.";
         // 
         // lblNome
         // 
         appearance4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
         appearance4.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
         appearance4.FontData.BoldAsString = "True";
         appearance4.ForeColor = System.Drawing.Color.Black;
         appearance4.TextHAlignAsString = "Right";
         appearance4.TextVAlignAsString = "Middle";
         this.lblNome.Appearance = appearance4;
         this.lblNome.BackColorInternal = System.Drawing.Color.Transparent;
         this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
         this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
         this.lblNome.Location = new System.Drawing.Point(18, 9);
         this.lblNome.Name = "lblNome";
         this.lblNome.Size = new System.Drawing.Size(83, 21);
         this.lblNome.TabIndex = 55;
         this.lblNome.Text = "AlnoTia Rel.";
         // 
         // lblAlnoTiaRel
         // 
         appearance5.FontData.BoldAsString = "True";
         appearance5.ForeColor = System.Drawing.Color.White;
         appearance5.TextHAlignAsString = "Left";
         appearance5.TextVAlignAsString = "Middle";
         this.lblAlnoTiaRel.Appearance = appearance5;
         this.lblAlnoTiaRel.BackColorInternal = System.Drawing.Color.Transparent;
         this.lblAlnoTiaRel.Location = new System.Drawing.Point(106, 9);
         this.lblAlnoTiaRel.Name = "lblAlnoTiaRel";
         this.lblAlnoTiaRel.Size = new System.Drawing.Size(76, 21);
         this.lblAlnoTiaRel.TabIndex = 53;
         this.lblAlnoTiaRel.Text = "2008.11.4";
         // 
         // lblDBRel
         // 
         appearance6.FontData.BoldAsString = "True";
         appearance6.ForeColor = System.Drawing.Color.White;
         appearance6.TextHAlignAsString = "Left";
         appearance6.TextVAlignAsString = "Middle";
         this.lblDBRel.Appearance = appearance6;
         this.lblDBRel.BackColorInternal = System.Drawing.Color.Transparent;
         this.lblDBRel.Location = new System.Drawing.Point(284, 9);
         this.lblDBRel.Name = "lblDBRel";
         this.lblDBRel.Size = new System.Drawing.Size(76, 21);
         this.lblDBRel.TabIndex = 54;
         this.lblDBRel.Text = "2006.1.1";
         // 
         // dlgInfoAlnoTia
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.BackColor = System.Drawing.Color.DarkBlue;
         this.ClientSize = new System.Drawing.Size(426, 227);
         this.ControlBox = false;
         this.Controls.Add(this.pnlTabs);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Name = "dlgInfoAlnoTia";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.TopMost = true;
         this.pnlTabs.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Until this runs, both labels keep the release texts set in the designer.
		/// </summary>
		public void DeterminaReleaseDB(DBConnection conn)
		{
			dtRelease dtRel                = new dtRelease(conn);

			lblDBRel.Text = dtRel.DaiRel();
			// ProductVersion must have at least 10 characters, or Substring throws
			// ArgumentOutOfRangeException; longer versions are cut to their first 10.
			lblAlnoTiaRel.Text = Application.ProductVersion.Substring(0, 10);
			
		}

		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			// With no border and no control box, this icon is the dialog's only visible close
			// control.
			this.Close();		
		}
	}
}
