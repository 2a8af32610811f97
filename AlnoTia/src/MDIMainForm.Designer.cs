namespace AlnoTia
{
	partial class MDIMainForm
	{
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem11 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem12 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem13 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem14 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem15 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem16 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem17 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem18 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup11 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem20 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem ultraExplorerBarItem19 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIMainForm));

            this.wt_ReteContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.wt_StatusMonitoraggio = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.AlberoStrumenti = new Infragistics.Win.UltraWinTree.UltraTree();
            this.wt_StrumImageList = new System.Windows.Forms.ImageList(this.components);
            this.wt_UtentiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.AlberoUtenti = new Infragistics.Win.UltraWinTree.UltraTree();
            this.wt_UserImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlTitolo = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picAllarmeSonoro = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.pictStato = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.wt_MenuImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlTree = new System.Windows.Forms.Panel();
            this.wt_mnuExplorer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.imgLstMenu = new System.Windows.Forms.ImageList(this.components);
            this.pnlLogo = new System.Windows.Forms.Panel();
            this.pictLogo = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.pnlWork = new System.Windows.Forms.Panel();
            this.pnlMonitoraggio = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.wt_splitt = new System.Windows.Forms.Splitter();
            this.timerMsg = new System.Windows.Forms.Timer(this.components);
            this.timerKey = new System.Windows.Forms.Timer(this.components);
            this.timerMonitoraggio = new System.Windows.Forms.Timer(this.components);
            this.imgLstStato = new System.Windows.Forms.ImageList(this.components);
            this.imgLstAlarm = new System.Windows.Forms.ImageList(this.components);
            this.pnlAvanzamento = new System.Windows.Forms.Panel();
            this.lblAvanzamento = new Infragistics.Win.Misc.UltraLabel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.wt_bckLoader = new System.ComponentModel.BackgroundWorker();
            this.timerPolling = new System.Windows.Forms.Timer(this.components);
            this.wt_ReteContainer.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlberoStrumenti)).BeginInit();
            this.wt_UtentiContainer.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlberoUtenti)).BeginInit();
            this.pnlTitolo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_mnuExplorer)).BeginInit();
            this.wt_mnuExplorer.SuspendLayout();
            this.pnlLogo.SuspendLayout();
            this.pnlWork.SuspendLayout();
            this.pnlAvanzamento.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.SuspendLayout();
            // 
            // wt_ReteContainer
            // 
            this.wt_ReteContainer.Controls.Add(this.panel3);
            this.wt_ReteContainer.Controls.Add(this.panel1);
            this.wt_ReteContainer.Location = new System.Drawing.Point(7, 32);
            this.wt_ReteContainer.Name = "wt_ReteContainer";
            this.wt_ReteContainer.Size = new System.Drawing.Size(249, 251);
            this.wt_ReteContainer.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.wt_StatusMonitoraggio);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 227);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(249, 24);
            this.panel3.TabIndex = ICONA_ERRORRANGEMODE;
            // 
            // wt_StatusMonitoraggio
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BackColor2 = System.Drawing.Color.Transparent;
            this.wt_StatusMonitoraggio.Appearance = appearance1;
            this.wt_StatusMonitoraggio.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_StatusMonitoraggio.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_StatusMonitoraggio.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.wt_StatusMonitoraggio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_StatusMonitoraggio.Location = new System.Drawing.Point(0, 0);
            this.wt_StatusMonitoraggio.Name = "wt_StatusMonitoraggio";
            this.wt_StatusMonitoraggio.Size = new System.Drawing.Size(249, 24);
            this.wt_StatusMonitoraggio.TabIndex = ICONA_ERRORMODE;
            this.wt_StatusMonitoraggio.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.AlberoStrumenti);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(249, 226);
            this.panel1.TabIndex = ICONA_ERRORMODE;
            // 
            // AlberoStrumenti
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            appearance2.BackColor2 = System.Drawing.Color.White;
            this.AlberoStrumenti.Appearance = appearance2;
            this.AlberoStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlberoStrumenti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AlberoStrumenti.ImageList = this.wt_StrumImageList;
            this.AlberoStrumenti.Location = new System.Drawing.Point(0, 0);
            this.AlberoStrumenti.Name = "AlberoStrumenti";
            appearance3.Cursor = System.Windows.Forms.Cursors.Hand;
            override2.HotTrackingNodeAppearance = appearance3;
            this.AlberoStrumenti.Override = override2;
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
            scrollBarLook1.ButtonAppearance = appearance4;
            appearance6.BorderColor = System.Drawing.Color.Transparent;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            scrollBarLook1.ButtonAppearanceHorizontal = appearance6;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Windows7;
            appearance7.BorderColor = System.Drawing.Color.Black;
            appearance7.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            scrollBarLook1.ThumbAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Black;
            appearance8.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            scrollBarLook1.ThumbAppearanceHorizontal = appearance8;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearance = appearance9;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance10;
            this.AlberoStrumenti.ScrollBarLook = scrollBarLook1;
            this.AlberoStrumenti.Size = new System.Drawing.Size(249, 226);
            this.AlberoStrumenti.TabIndex = 6;
            this.AlberoStrumenti.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.AlberoStrumenti.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.AlberoStrumenti.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.AlberoStrumenti_BeforeSelect);
            // 
            // wt_StrumImageList
            // 
            this.wt_StrumImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("wt_StrumImageList.ImageStream")));
            this.wt_StrumImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.wt_StrumImageList.Images.SetKeyName(0, "Network MIROVAN (connected).ico");
            this.wt_StrumImageList.Images.SetKeyName(1, "Network MIROVAN (offline).ico");
            this.wt_StrumImageList.Images.SetKeyName(2, "");
            this.wt_StrumImageList.Images.SetKeyName(3, "");
            this.wt_StrumImageList.Images.SetKeyName(4, "");
            this.wt_StrumImageList.Images.SetKeyName(5, "Network MIROVAN (disable).ico");
            this.wt_StrumImageList.Images.SetKeyName(6, "nodo-mirovan.ico");
            this.wt_StrumImageList.Images.SetKeyName(7, "porta-com.ico");
            this.wt_StrumImageList.Images.SetKeyName(8, "rete-mirovan.ico");
            this.wt_StrumImageList.Images.SetKeyName(9, "rete-SD.ico");
            this.wt_StrumImageList.Images.SetKeyName(ICONA_SDCARD_CONN, "Network SD.ico");
            this.wt_StrumImageList.Images.SetKeyName(ICONA_ERRORMODE, "Network MIROVAN (offline).ico");
            this.wt_StrumImageList.Images.SetKeyName(ICONA_ERRORRANGEMODE, "Network MIROVAN (offline).ico");
            this.wt_StrumImageList.Images.SetKeyName(ICONA_MODBUS, "Modbus.ico");
            this.wt_StrumImageList.Images.SetKeyName(ICONA_MODBUS_TCPIP, "modbus_tcp4.ico");
            // 
            // wt_UtentiContainer
            // 
            this.wt_UtentiContainer.Controls.Add(this.panel2);
            this.wt_UtentiContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_UtentiContainer.Name = "wt_UtentiContainer";
            this.wt_UtentiContainer.Size = new System.Drawing.Size(249, 180);
            this.wt_UtentiContainer.TabIndex = 1;
            this.wt_UtentiContainer.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.AlberoUtenti);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(249, 180);
            this.panel2.TabIndex = 7;
            // 
            // AlberoUtenti
            // 
            this.AlberoUtenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlberoUtenti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AlberoUtenti.ImageList = this.wt_UserImageList;
            this.AlberoUtenti.Location = new System.Drawing.Point(0, 0);
            this.AlberoUtenti.Name = "AlberoUtenti";
            this.AlberoUtenti.Size = new System.Drawing.Size(249, 180);
            this.AlberoUtenti.TabIndex = 6;
            // 
            // wt_UserImageList
            // 
            this.wt_UserImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("wt_UserImageList.ImageStream")));
            this.wt_UserImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.wt_UserImageList.Images.SetKeyName(0, "");
            this.wt_UserImageList.Images.SetKeyName(1, "");
            // 
            // pnlTitolo
            // 
            this.pnlTitolo.BackColor = System.Drawing.Color.Transparent;
            this.pnlTitolo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTitolo.BackgroundImage")));
            this.pnlTitolo.Controls.Add(this.pictureBox2);
            this.pnlTitolo.Controls.Add(this.picAllarmeSonoro);
            this.pnlTitolo.Controls.Add(this.pictStato);
            this.pnlTitolo.Controls.Add(this.pictureBox1);
            this.pnlTitolo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitolo.ForeColor = System.Drawing.Color.Transparent;
            this.pnlTitolo.Location = new System.Drawing.Point(0, 0);
            this.pnlTitolo.Name = "pnlTitolo";
            this.pnlTitolo.Size = new System.Drawing.Size(1016, 40);
            this.pnlTitolo.TabIndex = 2;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(492, 40);
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // picAllarmeSonoro
            // 
            this.picAllarmeSonoro.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAllarmeSonoro.BackColor = System.Drawing.Color.Transparent;
            this.picAllarmeSonoro.BorderShadowColor = System.Drawing.Color.Empty;
            this.picAllarmeSonoro.Image = ((object)(resources.GetObject("picAllarmeSonoro.Image")));
            this.picAllarmeSonoro.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.picAllarmeSonoro.Location = new System.Drawing.Point(822, 4);
            this.picAllarmeSonoro.Name = "picAllarmeSonoro";
            this.picAllarmeSonoro.ScaleImage = Infragistics.Win.ScaleImage.Always;
            this.picAllarmeSonoro.Size = new System.Drawing.Size(49, 31);
            this.picAllarmeSonoro.TabIndex = 2;
            this.picAllarmeSonoro.Tag = "ON";
            this.picAllarmeSonoro.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.picAllarmeSonoro.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.picAllarmeSonoro.Visible = false;
            this.picAllarmeSonoro.Click += new System.EventHandler(this.picAllarmeSonoro_Click);
            this.picAllarmeSonoro.MouseEnter += new System.EventHandler(this.picAllarmeSonoro_MouseEnter);
            this.picAllarmeSonoro.MouseLeave += new System.EventHandler(this.picAllarmeSonoro_MouseLeave);
            // 
            // pictStato
            // 
            this.pictStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictStato.BackColor = System.Drawing.Color.Transparent;
            this.pictStato.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictStato.Image = ((object)(resources.GetObject("pictStato.Image")));
            this.pictStato.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pictStato.Location = new System.Drawing.Point(878, 1);
            this.pictStato.Name = "pictStato";
            this.pictStato.Size = new System.Drawing.Size(139, 36);
            this.pictStato.TabIndex = 1;
            this.pictStato.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.pictStato.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(728, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(288, 40);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // wt_MenuImageList
            // 
            this.wt_MenuImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.wt_MenuImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.wt_MenuImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlTree
            // 
            this.pnlTree.BackColor = System.Drawing.Color.Transparent;
            this.pnlTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTree.BackgroundImage")));
            this.pnlTree.Controls.Add(this.wt_mnuExplorer);
            this.pnlTree.Controls.Add(this.pnlLogo);
            this.pnlTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlTree.Location = new System.Drawing.Point(0, 40);
            this.pnlTree.Name = "pnlTree";
            this.pnlTree.Size = new System.Drawing.Size(280, 694);
            this.pnlTree.TabIndex = ICONA_ERRORRANGEMODE;
            this.pnlTree.Visible = false;
            // 
            // wt_mnuExplorer
            // 
            appearance12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            appearance12.FontData.BoldAsString = "True";
            appearance12.FontData.Name = "Microsoft Sans Serif";
            appearance12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance12.TextHAlignAsString = "Left";
            this.wt_mnuExplorer.Appearance = appearance12;
            this.wt_mnuExplorer.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_mnuExplorer.Controls.Add(this.wt_ReteContainer);
            this.wt_mnuExplorer.Controls.Add(this.wt_UtentiContainer);
            this.wt_mnuExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraExplorerBarGroup1.Container = this.wt_ReteContainer;
            appearance15.BorderColor = System.Drawing.Color.Transparent;
            ultraExplorerBarGroup1.ItemSettings.AppearancesSmall.ActiveAppearance = appearance15;
            ultraExplorerBarGroup1.Key = "TREE_RETE";
            ultraExplorerBarGroup1.Settings.ContainerHeight = 251;
            ultraExplorerBarGroup1.Settings.ItemAreaInnerMargins.Bottom = 0;
            ultraExplorerBarGroup1.Settings.ItemAreaInnerMargins.Left = 0;
            ultraExplorerBarGroup1.Settings.ItemAreaInnerMargins.Right = 0;
            ultraExplorerBarGroup1.Settings.ItemAreaInnerMargins.Top = 0;
            ultraExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup1.Text = "Rete strumenti";
            ultraExplorerBarItem1.Key = "MNU_CONFIG_NET_NEWNODO";
            ultraExplorerBarItem1.Text = "Nuovo nodo";
            ultraExplorerBarItem1.Visible = false;
            ultraExplorerBarItem2.Key = "MNU_CONFIG_NET_CLONENODO";
            ultraExplorerBarItem2.Text = "Clona nodo";
            ultraExplorerBarItem3.Key = "MNU_MON_MON";
            ultraExplorerBarItem3.Settings.HotTrackStyle = Infragistics.Win.UltraWinExplorerBar.ItemHotTrackStyle.Underlined;
            ultraExplorerBarItem3.Text = "Abilita monitoraggio";
            ultraExplorerBarItem3.Visible = false;
            ultraExplorerBarItem4.Key = "MNU_MON_REM";
            ultraExplorerBarItem4.Text = "Accedi monitoraggio remoto";
            ultraExplorerBarItem4.Visible = false;
            ultraExplorerBarItem5.Key = "MNU_MON_STO";
            ultraExplorerBarItem5.Text = "Accedi storico";
            ultraExplorerBarItem5.Visible = false;
            ultraExplorerBarItem6.Key = "MNU_MON_HACCP";
            ultraExplorerBarItem6.Text = "HACCP";
            ultraExplorerBarItem6.Visible = false;
            ultraExplorerBarItem7.Key = "MNU_MON_ALA";
            ultraExplorerBarItem7.Text = "Navigatore Allarmi";
            ultraExplorerBarItem7.Visible = false;
            ultraExplorerBarItem8.Key = "MNU_MON_CIC";
            ultraExplorerBarItem8.Text = "Gestione cicli";
            ultraExplorerBarItem8.Visible = false;
            ultraExplorerBarGroup2.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem1,
            ultraExplorerBarItem2,
            ultraExplorerBarItem3,
            ultraExplorerBarItem4,
            ultraExplorerBarItem5,
            ultraExplorerBarItem6,
            ultraExplorerBarItem7,
            ultraExplorerBarItem8});
            ultraExplorerBarGroup2.Key = "MNU_MON";
            ultraExplorerBarGroup2.Settings.AllowDrag = Infragistics.Win.DefaultableBoolean.False;
            ultraExplorerBarGroup2.Settings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            ultraExplorerBarGroup2.Settings.AllowItemDrop = Infragistics.Win.DefaultableBoolean.False;
            ultraExplorerBarGroup2.Settings.AllowItemUncheck = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(75)))), ((int)(((byte)(83)))));
            appearance18.BorderColor = System.Drawing.Color.Transparent;
            ultraExplorerBarGroup2.Settings.AppearancesSmall.HeaderHotTrackAppearance = appearance18;
            appearance42.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance42.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance42.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance42.BorderColor = System.Drawing.Color.Black;
            ultraExplorerBarGroup2.Settings.AppearancesSmall.ItemAreaAppearance = appearance42;
            ultraExplorerBarGroup2.Settings.HeaderButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            ultraExplorerBarGroup2.Settings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            ultraExplorerBarGroup2.Settings.ItemAreaInnerMargins.Bottom = 5;
            ultraExplorerBarGroup2.Settings.ItemAreaInnerMargins.Left = ICONA_SDCARD_CONN;
            ultraExplorerBarGroup2.Settings.ItemAreaInnerMargins.Right = ICONA_SDCARD_CONN;
            ultraExplorerBarGroup2.Settings.ItemAreaInnerMargins.Top = 5;
            ultraExplorerBarGroup2.Settings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.False;
            ultraExplorerBarGroup2.Settings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.True;
            ultraExplorerBarGroup2.Text = "Monitoraggio";
            ultraExplorerBarGroup2.Visible = false;
            ultraExplorerBarItem9.Key = "MNU_SD_AUTO";
            ultraExplorerBarItem9.Text = "Importa Automatico";
            ultraExplorerBarItem10.Key = "MNU_SD_MAN";
            ultraExplorerBarItem10.Text = "Importa Manuale";
            ultraExplorerBarItem11.Key = "MNU_SD_STO";
            ultraExplorerBarItem11.Text = "Accedi storico";
            ultraExplorerBarItem12.Key = "MNU_SD_ALA";
            ultraExplorerBarItem12.Text = "Accedi Allarmi";
            ultraExplorerBarGroup3.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem9,
            ultraExplorerBarItem10,
            ultraExplorerBarItem11,
            ultraExplorerBarItem12});
            ultraExplorerBarGroup3.Key = "MNU_SD";
            ultraExplorerBarGroup3.Text = "SD Card";
            ultraExplorerBarGroup3.Visible = false;
            ultraExplorerBarItem13.Key = "MNU_CONTNET_CON";
            ultraExplorerBarItem13.Text = "Configura";
            ultraExplorerBarItem13.Visible = false;
            ultraExplorerBarGroup4.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem13});
            ultraExplorerBarGroup4.Key = "MNU_CONTNET";
            ultraExplorerBarGroup4.Text = "Configura Tele.NET";
            ultraExplorerBarGroup4.Visible = false;
            ultraExplorerBarItem14.Key = "MNU_TPC_CON";
            ultraExplorerBarItem14.Text = "Configura";
            ultraExplorerBarItem14.Visible = false;
            ultraExplorerBarGroup5.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem14});
            ultraExplorerBarGroup5.Key = "MNU_TPC";
            ultraExplorerBarGroup5.Text = "Total  Panel  Control";
            ultraExplorerBarGroup5.Visible = false;
            ultraExplorerBarItem15.Key = "MNU_SYNOPTIC_CON";
            ultraExplorerBarItem15.Text = "Configura Sinottico";
            ultraExplorerBarGroup6.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem15});
            ultraExplorerBarGroup6.Key = "MNU_SYNOPTIC";
            ultraExplorerBarGroup6.Text = "Sinottico";
            ultraExplorerBarGroup6.Visible = false;
            ultraExplorerBarItem16.Key = "MNU_CONFIG_NET_MODNODO";
            ultraExplorerBarItem16.Text = "Modifica nodo";
            ultraExplorerBarItem16.Visible = false;
            ultraExplorerBarItem17.Key = "MNU_CONFIG_NET_NEWSTR";
            ultraExplorerBarItem17.Text = "Nuovo strumento";
            ultraExplorerBarItem17.Visible = false;
            ultraExplorerBarGroup7.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem16,
            ultraExplorerBarItem17});
            ultraExplorerBarGroup7.Key = "MNU_CONFIG_NET";
            ultraExplorerBarGroup7.Text = "Configura rete";
            ultraExplorerBarGroup7.Visible = false;
            ultraExplorerBarItem18.Key = "MNU_CONFIG_STR_MODSTR";
            ultraExplorerBarItem18.Text = "Modifica strumento";
            ultraExplorerBarItem18.Visible = false;
            ultraExplorerBarGroup8.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem18});
            ultraExplorerBarGroup8.Key = "MNU_CONFIG_STR";
            ultraExplorerBarGroup8.Text = "Configura rete";
            ultraExplorerBarGroup8.Visible = false;
            ultraExplorerBarItem20.Key = "MNU_CONFIG_SD_MODSTR";
            ultraExplorerBarItem20.Text = "Modifica strumento";
            ultraExplorerBarGroup11.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem20});
            ultraExplorerBarGroup11.Key = "MNU_CONFIG_SD";
            ultraExplorerBarGroup11.Text = "SD Card";
            ultraExplorerBarGroup11.Visible = false;
            ultraExplorerBarGroup9.Container = this.wt_UtentiContainer;
            ultraExplorerBarGroup9.Key = "TREE_UTENTI";
            ultraExplorerBarGroup9.Settings.ContainerHeight = 180;
            ultraExplorerBarGroup9.Settings.ItemAreaInnerMargins.Bottom = 0;
            ultraExplorerBarGroup9.Settings.ItemAreaInnerMargins.Left = 0;
            ultraExplorerBarGroup9.Settings.ItemAreaInnerMargins.Right = 0;
            ultraExplorerBarGroup9.Settings.ItemAreaInnerMargins.Top = 0;
            ultraExplorerBarGroup9.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup9.Text = "Utenti";
            ultraExplorerBarGroup9.Visible = false;
            ultraExplorerBarItem19.Key = "MNU_CONFIG_USER_NEW";
            ultraExplorerBarItem19.Text = "Nuovo utente";
            ultraExplorerBarGroup10.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            ultraExplorerBarItem19});
            ultraExplorerBarGroup10.Key = "MNU_CONFIG_USER";
            ultraExplorerBarGroup10.Text = "Configura utenti";
            ultraExplorerBarGroup10.Visible = false;
            this.wt_mnuExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5,
            ultraExplorerBarGroup6,
            ultraExplorerBarGroup7,
            ultraExplorerBarGroup8,
            ultraExplorerBarGroup11,
            ultraExplorerBarGroup9,
            ultraExplorerBarGroup10});
            this.wt_mnuExplorer.GroupSettings.AllowDrag = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowItemDrop = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowItemUncheck = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(47)))), ((int)(((byte)(52)))));
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.HeaderAppearance = appearance11;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(75)))), ((int)(((byte)(83)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance13.BorderColor = System.Drawing.Color.Transparent;
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance13;
            appearance14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance14.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance14.BorderColor = System.Drawing.Color.Black;
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.ItemAreaAppearance = appearance14;
            this.wt_mnuExplorer.GroupSettings.HeaderButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.wt_mnuExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Bottom = 5;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Left = ICONA_SDCARD_CONN;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Right = ICONA_SDCARD_CONN;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Top = 5;
            this.wt_mnuExplorer.GroupSettings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.ImageListSmall = this.imgLstMenu;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance16.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.FontData.BoldAsString = "False";
            appearance16.FontData.Name = "Microsoft Sans Serif";
            appearance16.ForeColor = System.Drawing.Color.White;
            appearance16.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance16.ImageVAlign = Infragistics.Win.VAlign.Middle;
            appearance16.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            this.wt_mnuExplorer.ItemSettings.AppearancesSmall.Appearance = appearance16;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(75)))), ((int)(((byte)(83)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(149)))), ((int)(((byte)(154)))));
            appearance19.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance19.BorderColor = System.Drawing.Color.Transparent;
            appearance19.FontData.UnderlineAsString = "False";
            this.wt_mnuExplorer.ItemSettings.AppearancesSmall.HotTrackAppearance = appearance19;
            this.wt_mnuExplorer.ItemSettings.Height = 30;
            this.wt_mnuExplorer.ItemSettings.HotTrackBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_mnuExplorer.ItemSettings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.ItemSettings.HotTrackStyle = Infragistics.Win.UltraWinExplorerBar.ItemHotTrackStyle.Underlined;
            this.wt_mnuExplorer.ItemSettings.Indent = 1;
            this.wt_mnuExplorer.ItemSettings.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.ItemSettings.SeparatorStyle = Infragistics.Win.UltraWinExplorerBar.SeparatorStyle.Dotted;
            this.wt_mnuExplorer.ItemSettings.Style = Infragistics.Win.UltraWinExplorerBar.ItemStyle.Link;
            this.wt_mnuExplorer.ItemSettings.UseDefaultImage = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.Location = new System.Drawing.Point(0, 0);
            this.wt_mnuExplorer.Margins.Bottom = 5;
            this.wt_mnuExplorer.Margins.Left = 5;
            this.wt_mnuExplorer.Margins.Right = 5;
            this.wt_mnuExplorer.Margins.Top = 5;
            this.wt_mnuExplorer.Name = "wt_mnuExplorer";
            appearance20.BorderColor = System.Drawing.Color.Transparent;
            appearance20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            scrollBarLook2.ButtonAppearance = appearance20;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Windows7;
            appearance21.BorderColor = System.Drawing.Color.Black;
            appearance21.BorderColor3DBase = System.Drawing.Color.Transparent;
            appearance21.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            scrollBarLook2.ThumbAppearance = appearance21;
            appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            scrollBarLook2.TrackAppearance = appearance22;
            this.wt_mnuExplorer.ScrollBarLook = scrollBarLook2;
            this.wt_mnuExplorer.ShowDefaultContextMenu = false;
            this.wt_mnuExplorer.Size = new System.Drawing.Size(280, 594);
            this.wt_mnuExplorer.TabIndex = ICONA_ERRORMODE;
            this.wt_mnuExplorer.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.OutlookNavigationPaneWord2007;
            this.wt_mnuExplorer.GroupCollapsed += new Infragistics.Win.UltraWinExplorerBar.GroupCollapsedEventHandler(this.wt_mnuExplorer_GroupCollapsed);
            this.wt_mnuExplorer.ItemClick += new Infragistics.Win.UltraWinExplorerBar.ItemClickEventHandler(this.wt_mnuExplorer_ItemClick);
            // 
            // imgLstMenu
            // 
            this.imgLstMenu.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgLstMenu.ImageSize = new System.Drawing.Size(16, 16);
            this.imgLstMenu.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlLogo
            // 
            this.pnlLogo.BackColor = System.Drawing.Color.Transparent;
            this.pnlLogo.Controls.Add(this.pictLogo);
            this.pnlLogo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLogo.Location = new System.Drawing.Point(0, 594);
            this.pnlLogo.Name = "pnlLogo";
            this.pnlLogo.Size = new System.Drawing.Size(280, 100);
            this.pnlLogo.TabIndex = ICONA_SDCARD_CONN;
            // 
            // pictLogo
            // 
            appearance23.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance23.ImageVAlign = Infragistics.Win.VAlign.Middle;
            appearance23.TextHAlignAsString = "Left";
            this.pictLogo.Appearance = appearance23;
            this.pictLogo.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictLogo.Image = ((object)(resources.GetObject("pictLogo.Image")));
            this.pictLogo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pictLogo.Location = new System.Drawing.Point(8, 8);
            this.pictLogo.Name = "pictLogo";
            this.pictLogo.Size = new System.Drawing.Size(266, 88);
            this.pictLogo.TabIndex = 0;
            // 
            // pnlWork
            // 
            this.pnlWork.Controls.Add(this.pnlMonitoraggio);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(280, 40);
            this.pnlWork.MinimumSize = new System.Drawing.Size(300, 300);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(736, 694);
            this.pnlWork.TabIndex = ICONA_MODBUS;
            // 
            // pnlMonitoraggio
            // 
            appearance24.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance24.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.pnlMonitoraggio.Appearance = appearance24;
            this.pnlMonitoraggio.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(207)))), ((int)(((byte)(210)))));
            this.pnlMonitoraggio.BorderShadowColor = System.Drawing.Color.Empty;
            this.pnlMonitoraggio.Image = ((object)(resources.GetObject("pnlMonitoraggio.Image")));
            this.pnlMonitoraggio.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.pnlMonitoraggio.Location = new System.Drawing.Point(0, 0);
            this.pnlMonitoraggio.Name = "pnlMonitoraggio";
            this.pnlMonitoraggio.Size = new System.Drawing.Size(816, 696);
            this.pnlMonitoraggio.TabIndex = 0;
            this.pnlMonitoraggio.Visible = false;
            // 
            // wt_splitt
            // 
            this.wt_splitt.Location = new System.Drawing.Point(280, 40);
            this.wt_splitt.Name = "wt_splitt";
            this.wt_splitt.Size = new System.Drawing.Size(3, 694);
            this.wt_splitt.TabIndex = ICONA_MODBUS_TCPIP;
            this.wt_splitt.TabStop = false;
            this.wt_splitt.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.wt_splitt_SplitterMoving);
            this.wt_splitt.DoubleClick += new System.EventHandler(this.wt_splitt_DoubleClick);
            // 
            // timerMsg
            // 
            this.timerMsg.Interval = 1000;
            this.timerMsg.Tick += new System.EventHandler(this.timerMsg_Tick);
            // 
            // timerKey
            // 
            this.timerKey.Interval = 10000;
            this.timerKey.Tick += new System.EventHandler(this.timerKey_Tick);
            // 
            // timerMonitoraggio
            // 
            this.timerMonitoraggio.Interval = 60000;
            this.timerMonitoraggio.Tick += new System.EventHandler(this.timerMonitoraggio_Tick);
            // 
            // imgLstStato
            // 
            this.imgLstStato.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstStato.ImageStream")));
            this.imgLstStato.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLstStato.Images.SetKeyName(0, "icona2-disabilitato.jpg");
            this.imgLstStato.Images.SetKeyName(1, "icona2-ok.jpg");
            this.imgLstStato.Images.SetKeyName(2, "icona2-allarme.jpg");
            this.imgLstStato.Images.SetKeyName(3, "icona2-neutro.jpg");
            // 
            // imgLstAlarm
            // 
            this.imgLstAlarm.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstAlarm.ImageStream")));
            this.imgLstAlarm.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLstAlarm.Images.SetKeyName(0, "Pulsante-Tacito_00.jpg");
            this.imgLstAlarm.Images.SetKeyName(1, "Pulsante-Tacito_0.jpg");
            this.imgLstAlarm.Images.SetKeyName(2, "Pulsante-Tacito_1.jpg");
            // 
            // pnlAvanzamento
            // 
            this.pnlAvanzamento.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamento.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamento.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamento.Controls.Add(this.lblAvanzamento);
            this.pnlAvanzamento.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamento.Controls.Add(this.pictSend);
            this.pnlAvanzamento.Location = new System.Drawing.Point(344, 316);
            this.pnlAvanzamento.Name = "pnlAvanzamento";
            this.pnlAvanzamento.Size = new System.Drawing.Size(328, 124);
            this.pnlAvanzamento.TabIndex = 57;
            this.pnlAvanzamento.Visible = false;
            // 
            // lblAvanzamento
            // 
            appearance25.FontData.Name = "Mangal";
            appearance25.ForeColor = System.Drawing.Color.White;
            appearance25.TextHAlignAsString = "Center";
            appearance25.TextVAlignAsString = "Middle";
            this.lblAvanzamento.Appearance = appearance25;
            this.lblAvanzamento.Location = new System.Drawing.Point(5, 68);
            this.lblAvanzamento.Name = "lblAvanzamento";
            this.lblAvanzamento.Size = new System.Drawing.Size(316, 28);
            this.lblAvanzamento.TabIndex = 37;
            // 
            // pnlProgBar
            // 
            this.pnlProgBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlProgBar.Location = new System.Drawing.Point(6, 103);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 36;
            this.pnlProgBar.Text = "[Formatted]";
            this.pnlProgBar.Value = ICONA_SDCARD_CONN;
            this.pnlProgBar.Visible = false;
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(74, 5);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // wt_bckLoader
            // 
            this.wt_bckLoader.WorkerReportsProgress = true;
            this.wt_bckLoader.WorkerSupportsCancellation = true;
            this.wt_bckLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_bckLoader_DoWork);
            this.wt_bckLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_bckLoader_ProgressChanged);
            this.wt_bckLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_bckLoader_RunWorkerCompleted);
            // 
            // timerPolling
            // 
            this.timerPolling.Interval = 3600000;
            this.timerPolling.Tick += new System.EventHandler(this.timerPolling_Tick);
            // 
            // MDIMainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, ICONA_MODBUS);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(207)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.pnlAvanzamento);
            this.Controls.Add(this.wt_splitt);
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlTree);
            this.Controls.Add(this.pnlTitolo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "MDIMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AlnoTia";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MDIMainForm_Closing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MDIMainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MDIMainForm_Shown);
            this.wt_ReteContainer.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AlberoStrumenti)).EndInit();
            this.wt_UtentiContainer.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AlberoUtenti)).EndInit();
            this.pnlTitolo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_mnuExplorer)).EndInit();
            this.wt_mnuExplorer.ResumeLayout(false);
            this.pnlLogo.ResumeLayout(false);
            this.pnlWork.ResumeLayout(false);
            this.pnlAvanzamento.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
