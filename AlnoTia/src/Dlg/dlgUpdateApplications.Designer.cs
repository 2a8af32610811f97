namespace AlnoTia.Dlg
{
    partial class dlgUpdateApplications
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

        #region Codice generato da Progettazione Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgUpdateApplications));
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.img = new System.Windows.Forms.Label();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnInstall = new System.Windows.Forms.Button();
            this.continueList = new System.Windows.Forms.ImageList(this.components);
            this.pnlDownload = new System.Windows.Forms.Panel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.lblUPDownload = new Infragistics.Win.Misc.UltraLabel();
            this.lblUPDim = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UPDownload = new Infragistics.Win.Misc.UltraLabel();
            this.lblUPrelDB = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UPDim = new Infragistics.Win.Misc.UltraLabel();
            this.lblUPrelEXE = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UPrelDB = new Infragistics.Win.Misc.UltraLabel();
            this.lblUPDescri = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UPrelEXE = new Infragistics.Win.Misc.UltraLabel();
            this.wt_UPDescri = new Infragistics.Win.Misc.UltraLabel();
            this.btnList = new System.Windows.Forms.ImageList(this.components);
            this.wt_caption = new System.Windows.Forms.Label();
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.pnlHeads = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.wt_txt = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wt_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.pnlDownload.SuspendLayout();
            this.pnlAvanzamentoComandi.SuspendLayout();
            this.pnlHeads.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(150, 0);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 65);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(127, 11);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(336, 128);
            this.lblInfo.TabIndex = 4;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 144);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(459, 2);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // img
            // 
            this.img.ImageIndex = 0;
            this.img.ImageList = this.imgList;
            this.img.Location = new System.Drawing.Point(5, 3);
            this.img.Name = "img";
            this.img.Size = new System.Drawing.Size(107, 132);
            this.img.TabIndex = 1;
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.DeepPink;
            this.imgList.Images.SetKeyName(0, "Icon-fg3_Alnotia.jpg");
            this.imgList.Images.SetKeyName(1, "Icon-fg3_FTP_Search.jpg");
            this.imgList.Images.SetKeyName(2, "Icon-fg3_FTP_Trovato.jpg");
            this.imgList.Images.SetKeyName(3, "Icon-fg3_FTP_Connessione_FallitaTrovato.jpg");
            this.imgList.Images.SetKeyName(4, "Icon-fg3_FTP_Download.jpg");
            this.imgList.Images.SetKeyName(5, "Icon-fg3_FTP_Download_fallito.jpg");
            this.imgList.Images.SetKeyName(6, "Icon-fg3_Alnotia_Aggiornamento_OK.jpg");
            this.imgList.Images.SetKeyName(7, "Icon-fg3_Alnotia_Sincronizzazione.jpg");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnInstall);
            this.panel2.Controls.Add(this.pnlDownload);
            this.panel2.Location = new System.Drawing.Point(2, 147);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(467, 67);
            this.panel2.TabIndex = 2;
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInstall.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnInstall.FlatAppearance.BorderSize = 0;
            this.btnInstall.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnInstall.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstall.ImageKey = "Pul-fg3_Install-0.jpg";
            this.btnInstall.ImageList = this.continueList;
            this.btnInstall.Location = new System.Drawing.Point(366, 9);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(98, 44);
            this.btnInstall.TabIndex = 44;
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.Visible = false;
            this.btnInstall.MouseLeave += new System.EventHandler(this.btnInstall_MouseLeave);
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            this.btnInstall.MouseEnter += new System.EventHandler(this.btnInstall_MouseEnter);
            // 
            // continueList
            // 
            this.continueList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("continueList.ImageStream")));
            this.continueList.TransparentColor = System.Drawing.Color.DeepPink;
            this.continueList.Images.SetKeyName(0, "Pul-fg3_Download-00.jpg");
            this.continueList.Images.SetKeyName(1, "Pul-fg3_Download-0.jpg");
            this.continueList.Images.SetKeyName(2, "Pul-fg3_Download-1.jpg");
            this.continueList.Images.SetKeyName(3, "Pul-fg3_Install-00.jpg");
            this.continueList.Images.SetKeyName(4, "Pul-fg3_Install-0.jpg");
            this.continueList.Images.SetKeyName(5, "Pul-fg3_Install-1.jpg");
            // 
            // pnlDownload
            // 
            this.pnlDownload.Controls.Add(this.btnDownload);
            this.pnlDownload.Controls.Add(this.lblUPDownload);
            this.pnlDownload.Controls.Add(this.lblUPDim);
            this.pnlDownload.Controls.Add(this.wt_UPDownload);
            this.pnlDownload.Controls.Add(this.lblUPrelDB);
            this.pnlDownload.Controls.Add(this.wt_UPDim);
            this.pnlDownload.Controls.Add(this.lblUPrelEXE);
            this.pnlDownload.Controls.Add(this.wt_UPrelDB);
            this.pnlDownload.Controls.Add(this.lblUPDescri);
            this.pnlDownload.Controls.Add(this.wt_UPrelEXE);
            this.pnlDownload.Controls.Add(this.wt_UPDescri);
            this.pnlDownload.Location = new System.Drawing.Point(4, 2);
            this.pnlDownload.Name = "pnlDownload";
            this.pnlDownload.Size = new System.Drawing.Size(462, 60);
            this.pnlDownload.TabIndex = 4;
            this.pnlDownload.Visible = false;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDownload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDownload.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDownload.FlatAppearance.BorderSize = 0;
            this.btnDownload.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDownload.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.ImageKey = "Pul-fg3_Download-0.jpg";
            this.btnDownload.ImageList = this.continueList;
            this.btnDownload.Location = new System.Drawing.Point(362, 7);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(98, 44);
            this.btnDownload.TabIndex = 43;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.MouseLeave += new System.EventHandler(this.btnUpdate_MouseLeave);
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            this.btnDownload.MouseEnter += new System.EventHandler(this.btnUpdate_MouseEnter);
            // 
            // lblUPDownload
            // 
            appearance40.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance40.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance40.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance40.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance40.TextVAlignAsString = "Middle";
            this.lblUPDownload.Appearance = appearance40;
            this.lblUPDownload.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUPDownload.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblUPDownload.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblUPDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPDownload.Location = new System.Drawing.Point(309, 9);
            this.lblUPDownload.Name = "lblUPDownload";
            this.lblUPDownload.Size = new System.Drawing.Size(46, 21);
            this.lblUPDownload.TabIndex = 42;
            this.lblUPDownload.Text = "Downl.";
            // 
            // lblUPDim
            // 
            appearance77.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance77.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance77.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance77.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance77.TextVAlignAsString = "Middle";
            this.lblUPDim.Appearance = appearance77;
            this.lblUPDim.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUPDim.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblUPDim.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblUPDim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPDim.Location = new System.Drawing.Point(260, 9);
            this.lblUPDim.Name = "lblUPDim";
            this.lblUPDim.Size = new System.Drawing.Size(46, 21);
            this.lblUPDim.TabIndex = 42;
            this.lblUPDim.Text = "45Mb";
            // 
            // wt_UPDownload
            // 
            appearance39.BackColor = System.Drawing.Color.FromArgb(202, 212, 215);
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance39.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance39.TextVAlignAsString = "Middle";
            this.wt_UPDownload.Appearance = appearance39;
            this.wt_UPDownload.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_UPDownload.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_UPDownload.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_UPDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_UPDownload.Location = new System.Drawing.Point(309, 31);
            this.wt_UPDownload.Name = "wt_UPDownload";
            this.wt_UPDownload.Size = new System.Drawing.Size(46, 21);
            this.wt_UPDownload.TabIndex = 42;
            this.wt_UPDownload.Text = "100%";
            // 
            // lblUPrelDB
            // 
            appearance78.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance78.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance78.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance78.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance78.TextVAlignAsString = "Middle";
            this.lblUPrelDB.Appearance = appearance78;
            this.lblUPrelDB.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUPrelDB.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblUPrelDB.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblUPrelDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPrelDB.Location = new System.Drawing.Point(192, 9);
            this.lblUPrelDB.Name = "lblUPrelDB";
            this.lblUPrelDB.Size = new System.Drawing.Size(65, 21);
            this.lblUPrelDB.TabIndex = 42;
            this.lblUPrelDB.Text = "2009.01.01";
            // 
            // wt_UPDim
            // 
            appearance80.BackColor = System.Drawing.Color.FromArgb(202, 212, 215);
            appearance80.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance80.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance80.TextVAlignAsString = "Middle";
            this.wt_UPDim.Appearance = appearance80;
            this.wt_UPDim.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_UPDim.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_UPDim.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_UPDim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_UPDim.Location = new System.Drawing.Point(260, 31);
            this.wt_UPDim.Name = "wt_UPDim";
            this.wt_UPDim.Size = new System.Drawing.Size(46, 21);
            this.wt_UPDim.TabIndex = 42;
            this.wt_UPDim.Text = "45Mb";
            // 
            // lblUPrelEXE
            // 
            appearance79.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance79.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance79.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance79.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance79.TextVAlignAsString = "Middle";
            this.lblUPrelEXE.Appearance = appearance79;
            this.lblUPrelEXE.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUPrelEXE.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblUPrelEXE.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblUPrelEXE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPrelEXE.Location = new System.Drawing.Point(124, 9);
            this.lblUPrelEXE.Name = "lblUPrelEXE";
            this.lblUPrelEXE.Size = new System.Drawing.Size(65, 21);
            this.lblUPrelEXE.TabIndex = 42;
            this.lblUPrelEXE.Text = "2009.01.01";
            // 
            // wt_UPrelDB
            // 
            appearance81.BackColor = System.Drawing.Color.FromArgb(202, 212, 215);
            appearance81.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance81.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance81.TextVAlignAsString = "Middle";
            this.wt_UPrelDB.Appearance = appearance81;
            this.wt_UPrelDB.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_UPrelDB.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_UPrelDB.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_UPrelDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_UPrelDB.Location = new System.Drawing.Point(192, 31);
            this.wt_UPrelDB.Name = "wt_UPrelDB";
            this.wt_UPrelDB.Size = new System.Drawing.Size(65, 21);
            this.wt_UPrelDB.TabIndex = 42;
            this.wt_UPrelDB.Text = "2009.01.01";
            // 
            // lblUPDescri
            // 
            appearance82.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance82.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            appearance82.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance82.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance82.TextVAlignAsString = "Middle";
            this.lblUPDescri.Appearance = appearance82;
            this.lblUPDescri.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblUPDescri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblUPDescri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblUPDescri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUPDescri.Location = new System.Drawing.Point(4, 9);
            this.lblUPDescri.Name = "lblUPDescri";
            this.lblUPDescri.Size = new System.Drawing.Size(117, 21);
            this.lblUPDescri.TabIndex = 42;
            this.lblUPDescri.Text = "Update AlnoTia";
            // 
            // wt_UPrelEXE
            // 
            appearance83.BackColor = System.Drawing.Color.FromArgb(202, 212, 215);
            appearance83.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance83.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance83.TextVAlignAsString = "Middle";
            this.wt_UPrelEXE.Appearance = appearance83;
            this.wt_UPrelEXE.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_UPrelEXE.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_UPrelEXE.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_UPrelEXE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_UPrelEXE.Location = new System.Drawing.Point(124, 31);
            this.wt_UPrelEXE.Name = "wt_UPrelEXE";
            this.wt_UPrelEXE.Size = new System.Drawing.Size(65, 21);
            this.wt_UPrelEXE.TabIndex = 42;
            this.wt_UPrelEXE.Text = "2009.01.01";
            // 
            // wt_UPDescri
            // 
            appearance84.BackColor = System.Drawing.Color.FromArgb(202, 212, 215);
            appearance84.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance84.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance84.TextVAlignAsString = "Middle";
            this.wt_UPDescri.Appearance = appearance84;
            this.wt_UPDescri.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_UPDescri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_UPDescri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_UPDescri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_UPDescri.Location = new System.Drawing.Point(4, 31);
            this.wt_UPDescri.Name = "wt_UPDescri";
            this.wt_UPDescri.Size = new System.Drawing.Size(117, 21);
            this.wt_UPDescri.TabIndex = 42;
            this.wt_UPDescri.Text = "Update AlnoTia";
            // 
            // btnList
            // 
            this.btnList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("btnList.ImageStream")));
            this.btnList.TransparentColor = System.Drawing.Color.Transparent;
            this.btnList.Images.SetKeyName(0, "Pul-fg1-esci o annulla-00.jpg");
            this.btnList.Images.SetKeyName(1, "Pul-fg1-esci o annulla-0.jpg");
            this.btnList.Images.SetKeyName(2, "Pul-fg1-esci o annulla-1.jpg");
            this.btnList.Images.SetKeyName(3, "Pul-fg1-copy-0.jpg");
            this.btnList.Images.SetKeyName(4, "Pul-fg1-copy-1.jpg");
            this.btnList.Images.SetKeyName(5, "Pul-fg1-apri-00.jpg");
            this.btnList.Images.SetKeyName(6, "Pul-fg1-apri-0.jpg");
            this.btnList.Images.SetKeyName(7, "Pul-fg1-apri-1.jpg");
            // 
            // wt_caption
            // 
            this.wt_caption.AutoSize = true;
            this.wt_caption.ForeColor = System.Drawing.Color.Gainsboro;
            this.wt_caption.Location = new System.Drawing.Point(3, 9);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(35, 13);
            this.wt_caption.TabIndex = 2;
            this.wt_caption.Text = "label1";
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(2, 148);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(466, 67);
            this.pnlAvanzamentoComandi.TabIndex = 59;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // pnlHeads
            // 
            this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeads.Controls.Add(this.wt_caption);
            this.pnlHeads.Controls.Add(this.btnClose);
            this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeads.Location = new System.Drawing.Point(0, 0);
            this.pnlHeads.Name = "pnlHeads";
            this.pnlHeads.Size = new System.Drawing.Size(477, 34);
            this.pnlHeads.TabIndex = 63;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ImageKey = "Pul-fg1-esci o annulla-0.jpg";
            this.btnClose.ImageList = this.btnList;
            this.btnClose.Location = new System.Drawing.Point(438, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(35, 27);
            this.btnClose.TabIndex = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCopy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCopy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.ImageKey = "Pul-fg1-copy-0.jpg";
            this.btnCopy.ImageList = this.btnList;
            this.btnCopy.Location = new System.Drawing.Point(440, 258);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(35, 27);
            this.btnCopy.TabIndex = 62;
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new System.EventHandler(this.lblCopia_Click);
            // 
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
            // 
            // wt_txt
            // 
            this.wt_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_txt.Location = new System.Drawing.Point(4, 286);
            this.wt_txt.Multiline = true;
            this.wt_txt.Name = "wt_txt";
            this.wt_txt.ReadOnly = true;
            this.wt_txt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.wt_txt.Size = new System.Drawing.Size(472, 111);
            this.wt_txt.TabIndex = 64;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pnlAvanzamentoComandi);
            this.panel1.Controls.Add(this.lblInfo);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.img);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(4, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(472, 217);
            this.panel1.TabIndex = 65;
            // 
            // dlgUpdateApplications
            // 
            this.BackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.ClientSize = new System.Drawing.Size(477, 397);
            this.ControlBox = false;
            this.Controls.Add(this.pnlHeads);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.wt_txt);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgUpdateApplications";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = " ";
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.pnlDownload.ResumeLayout(false);
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            this.pnlHeads.ResumeLayout(false);
            this.pnlHeads.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictSend;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label img;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ImageList continueList;
        private System.Windows.Forms.ImageList btnList;
        private System.Windows.Forms.Label wt_caption;
        private System.Windows.Forms.Panel pnlAvanzamentoComandi;
        private System.Windows.Forms.Panel pnlHeads;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCopy;
        private System.ComponentModel.BackgroundWorker wt_lavoratore;
        private System.Windows.Forms.TextBox wt_txt;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip wt_toolTip;
        private System.Windows.Forms.Panel pnlDownload;
        private Infragistics.Win.Misc.UltraLabel wt_UPDownload;
        private Infragistics.Win.Misc.UltraLabel wt_UPDim;
        private Infragistics.Win.Misc.UltraLabel wt_UPrelDB;
        private Infragistics.Win.Misc.UltraLabel wt_UPrelEXE;
        private Infragistics.Win.Misc.UltraLabel wt_UPDescri;
        private Infragistics.Win.Misc.UltraLabel lblUPDownload;
        private Infragistics.Win.Misc.UltraLabel lblUPDim;
        private Infragistics.Win.Misc.UltraLabel lblUPrelDB;
        private Infragistics.Win.Misc.UltraLabel lblUPrelEXE;
        private Infragistics.Win.Misc.UltraLabel lblUPDescri;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnInstall;
    }
}
