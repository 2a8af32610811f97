/*
 * Shows a caption bar above a large fixed "NO LINK" label that fills the rest of the panel.
 * Setting Strumento puts the instrument description into the caption and attaches a balloon
 * tooltip built from its node, port and description to the connection icon. Clicking the exit
 * label closes the panel through ChiudiPanel.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello di visualizzazione dello strumento indipendentemente dall'abilitazione e dalla presenza di uno strumento
	/// </summary>
	public class pnlNoLink : wt_panel
	{
		
		private System.Windows.Forms.Panel pnlCaption;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private System.Windows.Forms.ImageList imgToolBar;
		private Infragistics.Win.Misc.UltraLabel wt_lblConnection;
		private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
		private System.Windows.Forms.ImageList imgConn;

		#region "Constructor"

		public pnlNoLink()
		{
			
			InitializeComponent();
		    // Runs after InitializeComponent, so the designer controls already exist when the
		    // panel's type tag is set to "NOLINK".
		    this.Tipo = "NOLINK";
		}

		#endregion

		#region "Eventi"

		private void wt_lblEsci_Click(object sender, System.EventArgs e)
		{
		    this.ChiudiPanel();
		}

		#endregion

		#region METODI
		
		/// <summary>
		/// Write-only: no getter and no field keep the instrument, so only the caption text and the
		/// tooltip reflect it. A null value throws at the first member access.
		/// </summary>
		public MDIMainForm.Strumento Strumento
		{
			set
			{
			    Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
			    this.wt_caption.Text = value.Descri;
			    // Parts are joined with backslashes; for example Nodo "N1", Porta "3" and Descri
			    // "Pump" give the tooltip "N1\3\Pump".
			    ToolTipInfo1.ToolTipText = value.Nodo + "\\" + value.Porta + "\\" + value.Descri;
			    this.toolTipPanel.SetUltraToolTip(this.wt_lblConnection, ToolTipInfo1);			         
			    
			}
		}
		#endregion
		#region " Codice generato da Progettazione Windows Form "
		private System.ComponentModel.IContainer components;

		//UserControl esegue l'override del metodo Dispose per pulire l'elenco dei componenti.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Richiesto da Progettazione Windows Form
		//NOTA: la procedura che segue è richiesta da Progettazione Windows Form
		//Può essere modificata in Progettazione Windows Form.  
		//Non modificarla nell'editor di codice.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlNoLink));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			this.pnlCaption = new System.Windows.Forms.Panel();
			this.wt_lblEsci = new Infragistics.Win.Misc.UltraLabel();
			this.imgToolBar = new System.Windows.Forms.ImageList(this.components);
			this.wt_lblConnection = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.imgConn = new System.Windows.Forms.ImageList(this.components);
			this.pnlCaption.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlCaption
			// 
			this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((byte)(81)), ((byte)(94)), ((byte)(102)));
			this.pnlCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCaption.Controls.Add(this.wt_lblEsci);
			this.pnlCaption.Controls.Add(this.wt_lblConnection);
			this.pnlCaption.Controls.Add(this.wt_caption);
			this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCaption.Location = new System.Drawing.Point(0, 0);
			this.pnlCaption.Name = "pnlCaption";
			this.pnlCaption.Size = new System.Drawing.Size(642, 28);
			this.pnlCaption.TabIndex = 29;
			// 
			// wt_lblEsci
			// 
			this.wt_lblEsci.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.wt_lblEsci.Appearance = appearance1;
			this.wt_lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			this.wt_lblEsci.HotTrackAppearance = appearance2;
			this.wt_lblEsci.ImageList = this.imgToolBar;
			this.wt_lblEsci.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_lblEsci.Location = new System.Drawing.Point(561, 0);
			this.wt_lblEsci.Name = "wt_lblEsci";
			this.wt_lblEsci.Size = new System.Drawing.Size(33, 26);
			this.wt_lblEsci.TabIndex = 32;
			this.wt_lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_lblEsci.Click += new System.EventHandler(this.wt_lblEsci_Click);
			// 
			// imgToolBar
			// 
			this.imgToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolBar.ImageStream")));
			this.imgToolBar.TransparentColor = System.Drawing.Color.Transparent;
			this.imgToolBar.Images.SetKeyName(0, "Esci.ico");
			this.imgToolBar.Images.SetKeyName(1, "EsciHT.ico");
			// 
			// wt_lblConnection
			// 
			this.wt_lblConnection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			appearance3.Image = "icostato-display-r.jpg";
			this.wt_lblConnection.Appearance = appearance3;
			this.wt_lblConnection.ImageList = this.imgConn;
			this.wt_lblConnection.ImageSize = new System.Drawing.Size(42, 16);
			this.wt_lblConnection.Location = new System.Drawing.Point(598, 0);
			this.wt_lblConnection.Name = "wt_lblConnection";
			this.wt_lblConnection.Size = new System.Drawing.Size(42, 16);
			this.wt_lblConnection.TabIndex = 31;
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance4;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(4, 2);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(500, 22);
			this.wt_caption.TabIndex = 26;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
			// 
			// ultraLabel1
			// 
			appearance5.FontData.Name = "LcdD";
			appearance5.FontData.SizeInPoints = 100F;
			appearance5.ForeColor = System.Drawing.Color.Yellow;
			appearance5.TextHAlignAsString = "Center";
			appearance5.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance5;
			this.ultraLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 28);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(642, 268);
			this.ultraLabel1.TabIndex = 30;
			this.ultraLabel1.Text = "NO LINK";
			// 
			// imgConn
			// 
			this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
			this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
			this.imgConn.Images.SetKeyName(0, "icostato-display-v.jpg");
			this.imgConn.Images.SetKeyName(1, "icostato-display-r.jpg");
			this.imgConn.Images.SetKeyName(2, "icostato-display-g.jpg");
			// 
			// pnlNoLink
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((byte)(107)), ((byte)(116)), ((byte)(121)));
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.pnlCaption);
			this.Name = "pnlNoLink";
			this.Size = new System.Drawing.Size(642, 296);
			this.pnlCaption.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
