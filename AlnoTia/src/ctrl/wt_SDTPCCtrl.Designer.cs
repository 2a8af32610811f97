namespace AlnoTia.ctrl
{
    partial class wt_SDTPCCtrl
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_SDTPCCtrl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.imgConn = new System.Windows.Forms.ImageList(this.components);
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblSerie = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblDTIni1 = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblDTEnd = new Infragistics.Win.Misc.UltraLabel();
            this.lblNr = new Infragistics.Win.Misc.UltraLabel();
            this.wt_capSERIE = new Infragistics.Win.Misc.UltraLabel();
            this.wt_capDTIni = new Infragistics.Win.Misc.UltraLabel();
            this.wt_capDTEnd = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            // 
            // imgConn
            // 
            this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
            this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
            this.imgConn.Images.SetKeyName(0, "");
            this.imgConn.Images.SetKeyName(1, "");
            this.imgConn.Images.SetKeyName(2, "");
            this.imgConn.Images.SetKeyName(3, "");
            this.imgConn.Images.SetKeyName(4, "icostato-tcp-azzurra.jpg");
            this.imgConn.Images.SetKeyName(5, "icostato-tcp-gialla.jpg");
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ForeColor = System.Drawing.Color.White;
            appearance1.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance1;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(9, 12);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(182, 14);
            this.wt_caption.TabIndex = 31;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.WrapText = false;
            this.wt_caption.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            // 
            // wt_lblSerie
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.FontData.BoldAsString = "True";
            appearance2.FontData.ItalicAsString = "False";
            appearance2.FontData.Name = "LcdD";
            appearance2.FontData.SizeInPoints = 20F;
            appearance2.ForeColor = System.Drawing.Color.Black;
            appearance2.TextHAlignAsString = "Center";
            appearance2.TextVAlignAsString = "Middle";
            this.wt_lblSerie.Appearance = appearance2;
            this.wt_lblSerie.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblSerie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblSerie.Location = new System.Drawing.Point(4, 47);
            this.wt_lblSerie.Name = "wt_lblSerie";
            this.wt_lblSerie.Size = new System.Drawing.Size(121, 35);
            this.wt_lblSerie.TabIndex = 37;
            this.wt_lblSerie.Text = "01234";
            this.wt_lblSerie.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            // 
            // wt_lblDTIni1
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.FontData.BoldAsString = "False";
            appearance3.FontData.ItalicAsString = "False";
            appearance3.FontData.Name = "LcdD";
            appearance3.FontData.SizeInPoints = 14F;
            appearance3.ForeColor = System.Drawing.Color.Black;
            appearance3.TextHAlignAsString = "Center";
            appearance3.TextVAlignAsString = "Middle";
            this.wt_lblDTIni1.Appearance = appearance3;
            this.wt_lblDTIni1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblDTIni1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblDTIni1.Location = new System.Drawing.Point(-4, 81);
            this.wt_lblDTIni1.Name = "wt_lblDTIni1";
            this.wt_lblDTIni1.Size = new System.Drawing.Size(156, 26);
            this.wt_lblDTIni1.TabIndex = 37;
            this.wt_lblDTIni1.Text = "00/00/0000 00.00";
            this.wt_lblDTIni1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            // 
            // wt_lblDTEnd
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.FontData.BoldAsString = "False";
            appearance4.FontData.ItalicAsString = "False";
            appearance4.FontData.Name = "LcdD";
            appearance4.FontData.SizeInPoints = 14F;
            appearance4.ForeColor = System.Drawing.Color.Black;
            appearance4.TextHAlignAsString = "Center";
            appearance4.TextVAlignAsString = "Middle";
            this.wt_lblDTEnd.Appearance = appearance4;
            this.wt_lblDTEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblDTEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblDTEnd.Location = new System.Drawing.Point(-4, 110);
            this.wt_lblDTEnd.Name = "wt_lblDTEnd";
            this.wt_lblDTEnd.Size = new System.Drawing.Size(156, 26);
            this.wt_lblDTEnd.TabIndex = 40;
            this.wt_lblDTEnd.Text = "00/00/0000 00.00";
            this.wt_lblDTEnd.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            // 
            // lblNr
            // 
            appearance9.BackColor = System.Drawing.Color.Transparent;
            appearance9.FontData.Name = "Microsoft Sans Serif";
            appearance9.FontData.SizeInPoints = 7F;
            appearance9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lblNr.Appearance = appearance9;
            this.lblNr.Location = new System.Drawing.Point(182, 14);
            this.lblNr.Name = "lblNr";
            this.lblNr.Size = new System.Drawing.Size(20, 10);
            this.lblNr.TabIndex = 53;
            this.lblNr.Text = "001";
            this.lblNr.Visible = false;
            // 
            // wt_capSERIE
            // 
            appearance10.BackColor = System.Drawing.Color.Transparent;
            appearance10.FontData.BoldAsString = "True";
            appearance10.FontData.SizeInPoints = 8F;
            appearance10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
            appearance10.TextHAlignAsString = "Left";
            appearance10.TextVAlignAsString = "Bottom";
            this.wt_capSERIE.Appearance = appearance10;
            this.wt_capSERIE.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_capSERIE.Location = new System.Drawing.Point(157, 51);
            this.wt_capSERIE.Name = "wt_capSERIE";
            this.wt_capSERIE.Size = new System.Drawing.Size(67, 25);
            this.wt_capSERIE.TabIndex = 54;
            this.wt_capSERIE.Text = "Serie";
            // 
            // wt_capDTIni
            // 
            appearance11.BackColor = System.Drawing.Color.Transparent;
            appearance11.FontData.BoldAsString = "True";
            appearance11.FontData.SizeInPoints = 8F;
            appearance11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
            appearance11.TextHAlignAsString = "Left";
            appearance11.TextVAlignAsString = "Bottom";
            this.wt_capDTIni.Appearance = appearance11;
            this.wt_capDTIni.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_capDTIni.Location = new System.Drawing.Point(157, 78);
            this.wt_capDTIni.Name = "wt_capDTIni";
            this.wt_capDTIni.Size = new System.Drawing.Size(67, 25);
            this.wt_capDTIni.TabIndex = 54;
            this.wt_capDTIni.Text = "primo dato";
            // 
            // wt_capDTEnd
            // 
            appearance12.BackColor = System.Drawing.Color.Transparent;
            appearance12.FontData.BoldAsString = "True";
            appearance12.FontData.SizeInPoints = 8F;
            appearance12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
            appearance12.TextHAlignAsString = "Left";
            appearance12.TextVAlignAsString = "Bottom";
            this.wt_capDTEnd.Appearance = appearance12;
            this.wt_capDTEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_capDTEnd.Location = new System.Drawing.Point(157, 107);
            this.wt_capDTEnd.Name = "wt_capDTEnd";
            this.wt_capDTEnd.Size = new System.Drawing.Size(67, 25);
            this.wt_capDTEnd.TabIndex = 54;
            this.wt_capDTEnd.Text = "ultimo dato";
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
            // 
            // wt_SDTPCCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.wt_lblDTEnd);
            this.Controls.Add(this.wt_lblDTIni1);
            this.Controls.Add(this.wt_capDTEnd);
            this.Controls.Add(this.wt_capDTIni);
            this.Controls.Add(this.wt_capSERIE);
            this.Controls.Add(this.lblNr);
            this.Controls.Add(this.wt_lblSerie);
            this.Controls.Add(this.wt_caption);
            this.Name = "wt_SDTPCCtrl";
            this.Size = new System.Drawing.Size(242, 156);
            this.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imgConn;
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private Infragistics.Win.Misc.UltraLabel wt_lblSerie;
        private Infragistics.Win.Misc.UltraLabel wt_lblDTIni1;
        private Infragistics.Win.Misc.UltraLabel wt_lblDTEnd;
        private Infragistics.Win.Misc.UltraLabel lblNr;
        private Infragistics.Win.Misc.UltraLabel wt_capDTEnd;
        private Infragistics.Win.Misc.UltraLabel wt_capDTIni;
        private Infragistics.Win.Misc.UltraLabel wt_capSERIE;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
    }
}
