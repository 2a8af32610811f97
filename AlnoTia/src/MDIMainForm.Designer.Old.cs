/*
 * Builds the main window: a title bar, a left menu bar holding two tree containers, a work area,
 * timers and a background loader.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using BLLibrary;
using wtMBLibrary;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;



namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Layout is suspended first and resumed last, so docking is worked out only after every
        /// control is set up.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance coreAppearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override coreOverride1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance coreAppearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook coreScrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance coreAppearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance11 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIMainForm));
            Infragistics.Win.Appearance coreAppearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance coreAppearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.Appearance coreAppearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem11 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem12 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem13 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem14 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem15 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem16 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem17 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem18 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem19 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup coreExplorerBarGroup11 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem coreExplorerBarItem20 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
            Infragistics.Win.Appearance coreAppearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook coreScrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance coreAppearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance coreAppearance28 = new Infragistics.Win.Appearance();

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
            this.wt_CommandHolder = new C1.Win.C1Command.C1CommandHolder();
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
            ((System.ComponentModel.ISupportInitialize)(this.wt_CommandHolder)).BeginInit();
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
            this.wt_ReteContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_ReteContainer.Name = "wt_ReteContainer";
            this.wt_ReteContainer.Size = new System.Drawing.Size(249, 251);
            this.wt_ReteContainer.TabIndex = 0;
            this.wt_ReteContainer.Visible = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.wt_StatusMonitoraggio);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 227);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(249, 24);
            this.panel3.TabIndex = 12;
            // 
            // wt_StatusMonitoraggio
            // 
            coreAppearance1.BackColor = System.Drawing.Color.Transparent;
            coreAppearance1.BackColor2 = System.Drawing.Color.Transparent;
            this.wt_StatusMonitoraggio.Appearance = coreAppearance1;
            this.wt_StatusMonitoraggio.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_StatusMonitoraggio.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.Etched;
            this.wt_StatusMonitoraggio.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.wt_StatusMonitoraggio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_StatusMonitoraggio.Location = new System.Drawing.Point(0, 0);
            this.wt_StatusMonitoraggio.Name = "wt_StatusMonitoraggio";
            this.wt_StatusMonitoraggio.Size = new System.Drawing.Size(249, 24);
            this.wt_StatusMonitoraggio.TabIndex = 11;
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
            this.panel1.TabIndex = 11;
            // 
            // AlberoStrumenti
            // 
            coreAppearance3.BackColor = System.Drawing.Color.White;
            coreAppearance3.BackColor2 = System.Drawing.Color.White;
            this.AlberoStrumenti.Appearance = coreAppearance3;
            this.AlberoStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlberoStrumenti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.AlberoStrumenti.ImageList = this.wt_StrumImageList;
            this.AlberoStrumenti.Location = new System.Drawing.Point(0, 0);
            this.AlberoStrumenti.Name = "AlberoStrumenti";
            coreAppearance5.Cursor = System.Windows.Forms.Cursors.Hand;
            coreOverride1.HotTrackingNodeAppearance = coreAppearance5;
            this.AlberoStrumenti.Override = coreOverride1;
            coreAppearance6.BorderColor = System.Drawing.Color.Transparent;
            coreAppearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
            coreScrollBarLook1.ButtonAppearance = coreAppearance6;
            coreAppearance7.BorderColor = System.Drawing.Color.Transparent;
            coreAppearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            coreScrollBarLook1.ButtonAppearanceHorizontal = coreAppearance7;
            coreScrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.RaisedSoftWithDarkBackground;
            coreAppearance8.BorderColor = System.Drawing.Color.Black;
            coreAppearance8.BorderColor3DBase = System.Drawing.Color.Transparent;
            coreAppearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            coreScrollBarLook1.ThumbAppearance = coreAppearance8;
            coreAppearance9.BorderColor = System.Drawing.Color.Black;
            coreAppearance9.BorderColor3DBase = System.Drawing.Color.Transparent;
            coreAppearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            coreScrollBarLook1.ThumbAppearanceHorizontal = coreAppearance9;
            coreAppearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            coreAppearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            coreScrollBarLook1.TrackAppearance = coreAppearance10;
            coreAppearance11.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            coreAppearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            coreScrollBarLook1.TrackAppearanceHorizontal = coreAppearance11;
            this.AlberoStrumenti.ScrollBarLook = coreScrollBarLook1;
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
            this.wt_StrumImageList.Images.SetKeyName(10, "Network SD.ico");
            this.wt_StrumImageList.Images.SetKeyName(11, "Network MIROVAN (offline).ico");
            this.wt_StrumImageList.Images.SetKeyName(12, "Network MIROVAN (offline).ico");
            this.wt_StrumImageList.Images.SetKeyName(13, "Modbus.ico");
            // 
            // wt_UtentiContainer
            // 
            this.wt_UtentiContainer.Controls.Add(this.panel2);
            this.wt_UtentiContainer.Location = new System.Drawing.Point(7, 483);
            this.wt_UtentiContainer.Name = "wt_UtentiContainer";
            this.wt_UtentiContainer.Size = new System.Drawing.Size(249, 180);
            this.wt_UtentiContainer.TabIndex = 1;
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
            this.AlberoUtenti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            this.picAllarmeSonoro.ScaleImage = Infragistics.Win.ScaleImage.Never;
            this.picAllarmeSonoro.Size = new System.Drawing.Size(49, 31);
            this.picAllarmeSonoro.TabIndex = 2;
            this.picAllarmeSonoro.Tag = "ON";
            this.picAllarmeSonoro.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.picAllarmeSonoro.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.picAllarmeSonoro.Visible = false;
            this.picAllarmeSonoro.MouseLeave += new System.EventHandler(this.picAllarmeSonoro_MouseLeave);
            this.picAllarmeSonoro.Click += new System.EventHandler(this.picAllarmeSonoro_Click);
            this.picAllarmeSonoro.MouseEnter += new System.EventHandler(this.picAllarmeSonoro_MouseEnter);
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
            // wt_CommandHolder
            // 
            this.wt_CommandHolder.ImageList = this.wt_MenuImageList;
            this.wt_CommandHolder.Owner = this;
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
            this.pnlTree.TabIndex = 12;
            this.pnlTree.Visible = false;
            // 
            // wt_mnuExplorer
            // 
            coreAppearance12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(47)), ((System.Byte)(52)));
            coreAppearance12.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(47)), ((System.Byte)(52)));
            coreAppearance12.FontData.BoldAsString = "True";
            coreAppearance12.FontData.Name = "Microsoft Sans Serif";
            coreAppearance12.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            coreAppearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            coreAppearance12.TextHAlignAsString = "Left";
            this.wt_mnuExplorer.Appearance = coreAppearance12;
            this.wt_mnuExplorer.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_mnuExplorer.Controls.Add(this.wt_ReteContainer);
            this.wt_mnuExplorer.Controls.Add(this.wt_UtentiContainer);
            this.wt_mnuExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            coreExplorerBarGroup1.Container = this.wt_ReteContainer;
            coreAppearance14.BorderColor = System.Drawing.Color.Transparent;
            coreExplorerBarGroup1.ItemSettings.AppearancesSmall.ActiveAppearance = coreAppearance14;
            coreExplorerBarGroup1.Key = "TREE_RETE";
            coreExplorerBarGroup1.Settings.ContainerHeight = 251;
            coreExplorerBarGroup1.Settings.ItemAreaInnerMargins.Bottom = 0;
            coreExplorerBarGroup1.Settings.ItemAreaInnerMargins.Left = 0;
            coreExplorerBarGroup1.Settings.ItemAreaInnerMargins.Right = 0;
            coreExplorerBarGroup1.Settings.ItemAreaInnerMargins.Top = 0;
            coreExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            coreExplorerBarGroup1.Text = "Rete strumenti";
            coreExplorerBarItem1.Key = "MNU_CONFIG_NET_NEWNODO";
            coreExplorerBarItem1.Text = "Nuovo nodo";
            coreExplorerBarItem1.Visible = false;
            coreExplorerBarItem2.Key = "MNU_CONFIG_NET_CLONENODO";
            coreExplorerBarItem2.Text = "Clona nodo";
            coreExplorerBarItem3.Key = "MNU_MON_MON";
            coreExplorerBarItem3.Settings.HotTrackStyle = Infragistics.Win.UltraWinExplorerBar.ItemHotTrackStyle.AppearanceAndEmbellishment;
            coreExplorerBarItem3.Text = "Abilita monitoraggio";
            coreExplorerBarItem3.Visible = false;
            coreExplorerBarItem4.Key = "MNU_MON_REM";
            coreExplorerBarItem4.Text = "Accedi monitoraggio remoto";
            coreExplorerBarItem4.Visible = false;
            coreExplorerBarItem5.Key = "MNU_MON_STO";
            coreExplorerBarItem5.Text = "Accedi storico";
            coreExplorerBarItem5.Visible = false;
            coreExplorerBarItem6.Key = "MNU_MON_HACCP";
            coreExplorerBarItem6.Text = "HACCP";
            coreExplorerBarItem6.Visible = false;
            coreExplorerBarItem7.Key = "MNU_MON_ALA";
            coreExplorerBarItem7.Text = "Navigatore Allarmi";
            coreExplorerBarItem7.Visible = false;
            coreExplorerBarItem8.Key = "MNU_MON_CIC";
            coreExplorerBarItem8.Text = "Gestione cicli";
            coreExplorerBarItem8.Visible = false;
            coreExplorerBarGroup2.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem1,
            coreExplorerBarItem2,
            coreExplorerBarItem3,
            coreExplorerBarItem4,
            coreExplorerBarItem5,
            coreExplorerBarItem6,
            coreExplorerBarItem7,
            coreExplorerBarItem8});
            coreExplorerBarGroup2.Key = "MNU_MON";
            coreExplorerBarGroup2.Settings.AllowDrag = Infragistics.Win.DefaultableBoolean.False;
            coreExplorerBarGroup2.Settings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            coreExplorerBarGroup2.Settings.AllowItemDrop = Infragistics.Win.DefaultableBoolean.False;
            coreExplorerBarGroup2.Settings.AllowItemUncheck = Infragistics.Win.DefaultableBoolean.False;
            coreAppearance16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(62)), ((System.Byte)(75)), ((System.Byte)(83)));
            coreAppearance16.BorderColor = System.Drawing.Color.Transparent;
            coreExplorerBarGroup2.Settings.AppearancesSmall.HeaderHotTrackAppearance = coreAppearance16;
            coreAppearance17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance17.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            coreAppearance17.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            coreAppearance17.BorderColor = System.Drawing.Color.Black;
            coreExplorerBarGroup2.Settings.AppearancesSmall.ItemAreaAppearance = coreAppearance17;
            coreExplorerBarGroup2.Settings.HeaderButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            coreExplorerBarGroup2.Settings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            coreExplorerBarGroup2.Settings.ItemAreaInnerMargins.Bottom = 5;
            coreExplorerBarGroup2.Settings.ItemAreaInnerMargins.Left = 10;
            coreExplorerBarGroup2.Settings.ItemAreaInnerMargins.Right = 10;
            coreExplorerBarGroup2.Settings.ItemAreaInnerMargins.Top = 5;
            coreExplorerBarGroup2.Settings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.False;
            coreExplorerBarGroup2.Settings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.True;
            coreExplorerBarGroup2.Text = "Monitoraggio";
            coreExplorerBarGroup2.Visible = false;
            coreExplorerBarItem9.Key = "MNU_SD_AUTO";
            coreExplorerBarItem9.Text = "Importa Automatico";
            coreExplorerBarItem10.Key = "MNU_SD_MAN";
            coreExplorerBarItem10.Text = "Importa Manuale";
            coreExplorerBarItem11.Key = "MNU_SD_STO";
            coreExplorerBarItem11.Text = "Accedi storico";
            coreExplorerBarItem12.Key = "MNU_SD_ALA";
            coreExplorerBarItem12.Text = "Accedi Allarmi";
            coreExplorerBarGroup3.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem9,
            coreExplorerBarItem10,
            coreExplorerBarItem11,
            coreExplorerBarItem12});
            coreExplorerBarGroup3.Key = "MNU_SD";
            coreExplorerBarGroup3.Text = "SD Card";
            coreExplorerBarGroup3.Visible = false;
            coreExplorerBarItem13.Key = "MNU_CONTNET_CON";
            coreExplorerBarItem13.Text = "Configura";
            coreExplorerBarItem13.Visible = false;
            coreExplorerBarGroup4.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem13});
            coreExplorerBarGroup4.Key = "MNU_CONTNET";
            coreExplorerBarGroup4.Text = "Configura Tele.NET";
            coreExplorerBarGroup4.Visible = false;
            coreExplorerBarItem14.Key = "MNU_TPC_CON";
            coreExplorerBarItem14.Text = "Configura";
            coreExplorerBarItem14.Visible = false;
            coreExplorerBarGroup5.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem14});
            coreExplorerBarGroup5.Key = "MNU_TPC";
            coreExplorerBarGroup5.Text = "Total  Panel  Control";
            coreExplorerBarGroup5.Visible = false;
            coreExplorerBarItem15.Key = "MNU_SYNOPTIC_CON";
            coreExplorerBarItem15.Text = "Configura Sinottico";
            coreExplorerBarGroup6.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem15});
            coreExplorerBarGroup6.Key = "MNU_SYNOPTIC";
            coreExplorerBarGroup6.Text = "Sinottico";
            coreExplorerBarGroup6.Visible = false;
            coreExplorerBarItem16.Key = "MNU_CONFIG_NET_MODNODO";
            coreExplorerBarItem16.Text = "Modifica nodo";
            coreExplorerBarItem16.Visible = false;
            coreExplorerBarItem17.Key = "MNU_CONFIG_NET_NEWSTR";
            coreExplorerBarItem17.Text = "Nuovo strumento";
            coreExplorerBarItem17.Visible = false;
            coreExplorerBarGroup7.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem16,
            coreExplorerBarItem17});
            coreExplorerBarGroup7.Key = "MNU_CONFIG_NET";
            coreExplorerBarGroup7.Text = "Configura rete";
            coreExplorerBarGroup7.Visible = false;
            coreExplorerBarItem18.Key = "MNU_CONFIG_STR_MODSTR";
            coreExplorerBarItem18.Text = "Modifica strumento";
            coreExplorerBarItem18.Visible = false;
            coreExplorerBarGroup8.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem18});
            coreExplorerBarGroup8.Key = "MNU_CONFIG_STR";
            coreExplorerBarGroup8.Text = "Configura rete";
            coreExplorerBarGroup8.Visible = false;
            coreExplorerBarItem19.Key = "MNU_CONFIG_SD_MODSTR";
            coreExplorerBarItem19.Text = "Modifica strumento";
            coreExplorerBarGroup9.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem19});
            coreExplorerBarGroup9.Key = "MNU_CONFIG_SD";
            coreExplorerBarGroup9.Text = "SD Card";
            coreExplorerBarGroup9.Visible = false;
            coreExplorerBarGroup10.Container = this.wt_UtentiContainer;
            coreExplorerBarGroup10.Key = "TREE_UTENTI";
            coreExplorerBarGroup10.Settings.ContainerHeight = 180;
            coreExplorerBarGroup10.Settings.ItemAreaInnerMargins.Bottom = 0;
            coreExplorerBarGroup10.Settings.ItemAreaInnerMargins.Left = 0;
            coreExplorerBarGroup10.Settings.ItemAreaInnerMargins.Right = 0;
            coreExplorerBarGroup10.Settings.ItemAreaInnerMargins.Top = 0;
            coreExplorerBarGroup10.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            coreExplorerBarGroup10.Text = "Utenti";
            coreExplorerBarGroup10.Visible = false;
            coreExplorerBarItem20.Key = "MNU_CONFIG_USER_NEW";
            coreExplorerBarItem20.Text = "Nuovo utente";
            coreExplorerBarGroup11.Items.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem[] {
            coreExplorerBarItem20});
            coreExplorerBarGroup11.Key = "MNU_CONFIG_USER";
            coreExplorerBarGroup11.Text = "Configura utenti";
            coreExplorerBarGroup11.Visible = false;
            this.wt_mnuExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            coreExplorerBarGroup1,
            coreExplorerBarGroup2,
            coreExplorerBarGroup3,
            coreExplorerBarGroup4,
            coreExplorerBarGroup5,
            coreExplorerBarGroup6,
            coreExplorerBarGroup7,
            coreExplorerBarGroup8,
            coreExplorerBarGroup9,
            coreExplorerBarGroup10,
            coreExplorerBarGroup11});
            this.wt_mnuExplorer.GroupSettings.AllowDrag = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowItemDrop = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.AllowItemUncheck = Infragistics.Win.DefaultableBoolean.False;
            coreAppearance18.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(47)), ((System.Byte)(52)));
            coreAppearance18.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(47)), ((System.Byte)(52)));
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.HeaderAppearance = coreAppearance18;
            coreAppearance19.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(62)), ((System.Byte)(75)), ((System.Byte)(83)));
            coreAppearance19.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop20;
            coreAppearance19.BorderColor = System.Drawing.Color.Transparent;
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = coreAppearance19;
            coreAppearance20.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance20.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            coreAppearance20.BorderColor = System.Drawing.Color.Black;
            this.wt_mnuExplorer.GroupSettings.AppearancesSmall.ItemAreaAppearance = coreAppearance20;
            this.wt_mnuExplorer.GroupSettings.HeaderButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.wt_mnuExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Bottom = 5;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Left = 10;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Right = 10;
            this.wt_mnuExplorer.GroupSettings.ItemAreaInnerMargins.Top = 5;
            this.wt_mnuExplorer.GroupSettings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.GroupSettings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.ImageListSmall = this.imgLstMenu;
            coreAppearance21.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance21.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance21.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            coreAppearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            coreAppearance21.FontData.BoldAsString = "False";
            coreAppearance21.FontData.Name = "Microsoft Sans Serif";
            coreAppearance21.ForeColor = System.Drawing.Color.White;
            coreAppearance21.ImageHAlign = Infragistics.Win.HAlign.Center;
            coreAppearance21.ImageVAlign = Infragistics.Win.VAlign.Middle;
            coreAppearance21.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.wt_mnuExplorer.ItemSettings.AppearancesSmall.Appearance = coreAppearance21;
            coreAppearance22.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(62)), ((System.Byte)(75)), ((System.Byte)(83)));
            coreAppearance22.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(140)), ((System.Byte)(149)), ((System.Byte)(154)));
            coreAppearance22.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            coreAppearance22.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop20;
            coreAppearance22.BorderColor = System.Drawing.Color.Transparent;
            coreAppearance22.FontData.UnderlineAsString = "False";
            this.wt_mnuExplorer.ItemSettings.AppearancesSmall.HotTrackAppearance = coreAppearance22;
            this.wt_mnuExplorer.ItemSettings.Height = 30;
            this.wt_mnuExplorer.ItemSettings.HotTrackBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_mnuExplorer.ItemSettings.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.ItemSettings.HotTrackStyle = Infragistics.Win.UltraWinExplorerBar.ItemHotTrackStyle.AppearanceAndEmbellishment;
            this.wt_mnuExplorer.ItemSettings.Indent = 1;
            this.wt_mnuExplorer.ItemSettings.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.ItemSettings.SeparatorStyle = Infragistics.Win.UltraWinExplorerBar.SeparatorStyle.DottedLine;
            this.wt_mnuExplorer.ItemSettings.Style = Infragistics.Win.UltraWinExplorerBar.ItemStyle.Download;
            this.wt_mnuExplorer.ItemSettings.UseDefaultImage = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.Location = new System.Drawing.Point(0, 0);
            this.wt_mnuExplorer.Margins.Bottom = 5;
            this.wt_mnuExplorer.Margins.Left = 5;
            this.wt_mnuExplorer.Margins.Right = 5;
            this.wt_mnuExplorer.Margins.Top = 5;
            this.wt_mnuExplorer.Name = "wt_mnuExplorer";
            coreAppearance23.BorderColor = System.Drawing.Color.Transparent;
            coreAppearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            coreScrollBarLook2.ButtonAppearance = coreAppearance23;
            coreScrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.RaisedSoftWithDarkBackground;
            coreAppearance24.BorderColor = System.Drawing.Color.Black;
            coreAppearance24.BorderColor3DBase = System.Drawing.Color.Transparent;
            coreAppearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            coreScrollBarLook2.ThumbAppearance = coreAppearance24;
            coreAppearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            coreScrollBarLook2.TrackAppearance = coreAppearance25;
            this.wt_mnuExplorer.ScrollBarLook = coreScrollBarLook2;
            this.wt_mnuExplorer.ShowDefaultContextMenu = false;
            this.wt_mnuExplorer.Size = new System.Drawing.Size(280, 594);
            this.wt_mnuExplorer.TabIndex = 11;
            this.wt_mnuExplorer.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_mnuExplorer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_mnuExplorer.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.OutlookExpress;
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
            this.pnlLogo.TabIndex = 10;
            // 
            // pictLogo
            // 
            coreAppearance26.ImageHAlign = Infragistics.Win.HAlign.Left;
            coreAppearance26.ImageVAlign = Infragistics.Win.VAlign.Middle;
            coreAppearance26.TextHAlignAsString = "Left";
            this.pictLogo.Appearance = coreAppearance26;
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
            this.pnlWork.TabIndex = 13;
            // 
            // pnlMonitoraggio
            // 
            coreAppearance28.ImageHAlign = Infragistics.Win.HAlign.Left;
            coreAppearance28.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.pnlMonitoraggio.Appearance = coreAppearance28;
            this.pnlMonitoraggio.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(207)), ((System.Byte)(210)));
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
            this.wt_splitt.TabIndex = 14;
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
            this.timerMonitoraggio.Interval = 3600000;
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
            this.pnlAvanzamento.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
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
            coreAppearance27.FontData.Name = "Mangal";
            coreAppearance27.ForeColor = System.Drawing.Color.White;
            coreAppearance27.TextHAlignAsString = "Center";
            coreAppearance27.TextVAlignAsString = "Middle";
            this.lblAvanzamento.Appearance = coreAppearance27;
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
            this.pnlProgBar.Value = 10;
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
            this.wt_bckLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_bckLoader_RunWorkerCompleted);
            this.wt_bckLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_bckLoader_ProgressChanged);
            // 
            // timerPolling
            // 
            this.timerPolling.Interval = 3600000;
            this.timerPolling.Tick += new System.EventHandler(this.timerPolling_Tick);
            // 
            // MDIMainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(207)), ((System.Byte)(210)));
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
            this.Shown += new System.EventHandler(this.MDIMainForm_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MDIMainForm_Closing);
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
            ((System.ComponentModel.ISupportInitialize)(this.wt_CommandHolder)).EndInit();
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
