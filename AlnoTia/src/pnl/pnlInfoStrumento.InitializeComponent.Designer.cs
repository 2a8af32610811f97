using System;
namespace AlnoTia.pnl {
    public partial class pnlInfoStrumento : wt_panel {
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlInfoStrumento));
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook5 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance105 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance107 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance109 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance111 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance113 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance117 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance119 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance121 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance123 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook6 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance125 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance127 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance129 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance131 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance133 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance135 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance137 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance139 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance141 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance143 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook7 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance145 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance147 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance149 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance151 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance153 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance155 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance157 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance159 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance163 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance165 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance167 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance169 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance171 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance173 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance175 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance177 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance179 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance181 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance183 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance160 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance161 = new Infragistics.Win.Appearance();
            this.wt_StrumentoContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_ModBusTCPIP = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_ModBusProtocol = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblModBusTCPIP = new Infragistics.Win.Misc.UltraLabel();
            this.lblModBusProtocol = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Note = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Abilitato = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_MOD = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Descri = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Porta = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_Nodo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_Modulo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.lblIndirizzo = new Infragistics.Win.Misc.UltraLabel();
            this.lblPorta = new Infragistics.Win.Misc.UltraLabel();
            this.lblModulo = new Infragistics.Win.Misc.UltraLabel();
            this.lblMOD = new Infragistics.Win.Misc.UltraLabel();
            this.lblNodo = new Infragistics.Win.Misc.UltraLabel();
            this.lblDescri = new Infragistics.Win.Misc.UltraLabel();
            this.lblAbilitato = new Infragistics.Win.Misc.UltraLabel();
            this.lblNote = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Indirizzo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_NoLinkContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_DelayNoLink = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lbl_DelayNoLink = new Infragistics.Win.Misc.UltraLabel();
            this.wt_AllarmiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdAlarmDelay = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.wt_ExtraMailContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdExtraMailSetup = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_ExtraMailEnable = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lbl_ExtraMailEnable = new Infragistics.Win.Misc.UltraLabel();
            this.wt_ConfigContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdConfigStrum = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_SetupContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.grdSpinEditor = new AlnoTia.ctrl.wt_Spin();
            this.grdSetupStrum = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlCorrente = new System.Windows.Forms.Panel();
            this.wt_20mA = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.wt_4mA = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.wt_lbl4mA = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lbl20mA = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SDCardContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_SDDEscri = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_SDNote = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_SDIsSDCard = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_SDNrSerie = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_SDModulo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.lblSDNote = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDNrSerie = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDModulo = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDIsSDCard = new Infragistics.Win.Misc.UltraLabel();
            this.lblSDDEscri = new Infragistics.Win.Misc.UltraLabel();
            this.wt_PubblicaContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdPubblicaDati = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_HACCPContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdHACCPMeasures = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.wt_HACCPEnabled = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblHACCPEnabled = new Infragistics.Win.Misc.UltraLabel();
            this.wt_SDCardCustomDescription = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdSDConfigurationVariables = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.lblSave = new Infragistics.Win.Misc.UltraLabel();
            this.lblModify = new Infragistics.Win.Misc.UltraLabel();
            this.lblElimina = new Infragistics.Win.Misc.UltraLabel();
            this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.wt_StrumentoExplorer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.scrollbar = new System.Windows.Forms.ImageList(this.components);
            this.wt_StrumentoContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Porta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Nodo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Modulo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Indirizzo)).BeginInit();
            this.wt_NoLinkContainer.SuspendLayout();
            this.wt_AllarmiContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAlarmDelay)).BeginInit();
            this.wt_ExtraMailContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdExtraMailSetup)).BeginInit();
            this.wt_ConfigContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdConfigStrum)).BeginInit();
            this.wt_SetupContainer.SuspendLayout();
            this.pnlConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSetupStrum)).BeginInit();
            this.pnlCorrente.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_20mA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_4mA)).BeginInit();
            this.wt_SDCardContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_SDModulo)).BeginInit();
            this.wt_PubblicaContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPubblicaDati)).BeginInit();
            this.wt_HACCPContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdHACCPMeasures)).BeginInit();
            this.wt_SDCardCustomDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSDConfigurationVariables)).BeginInit();
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_StrumentoExplorer)).BeginInit();
            this.wt_StrumentoExplorer.SuspendLayout();
            this.pnlAvanzamentoComandi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.SuspendLayout();
            // 
            // wt_StrumentoContainer
            // 
            this.wt_StrumentoContainer.Controls.Add(this.wt_ModBusTCPIP);
            this.wt_StrumentoContainer.Controls.Add(this.wt_ModBusProtocol);
            this.wt_StrumentoContainer.Controls.Add(this.lblModBusTCPIP);
            this.wt_StrumentoContainer.Controls.Add(this.lblModBusProtocol);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Note);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Abilitato);
            this.wt_StrumentoContainer.Controls.Add(this.wt_MOD);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Descri);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Porta);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Nodo);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Modulo);
            this.wt_StrumentoContainer.Controls.Add(this.lblIndirizzo);
            this.wt_StrumentoContainer.Controls.Add(this.lblPorta);
            this.wt_StrumentoContainer.Controls.Add(this.lblModulo);
            this.wt_StrumentoContainer.Controls.Add(this.lblMOD);
            this.wt_StrumentoContainer.Controls.Add(this.lblNodo);
            this.wt_StrumentoContainer.Controls.Add(this.lblDescri);
            this.wt_StrumentoContainer.Controls.Add(this.lblAbilitato);
            this.wt_StrumentoContainer.Controls.Add(this.lblNote);
            this.wt_StrumentoContainer.Controls.Add(this.wt_Indirizzo);
            this.wt_StrumentoContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_StrumentoContainer.Name = "wt_StrumentoContainer";
            this.wt_StrumentoContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_StrumentoContainer.TabIndex = 0;
            this.wt_StrumentoContainer.Visible = false;
            // 
            // wt_ModBusTCPIP
            // 
            this.wt_ModBusTCPIP.BackColor = System.Drawing.Color.Transparent;
            this.wt_ModBusTCPIP.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_ModBusTCPIP.CheckValue = "False";
            this.wt_ModBusTCPIP.EditLock = true;
            this.wt_ModBusTCPIP.Location = new System.Drawing.Point(122, 213);
            this.wt_ModBusTCPIP.Name = "wt_ModBusTCPIP";
            this.wt_ModBusTCPIP.Size = new System.Drawing.Size(16, 20);
            this.wt_ModBusTCPIP.TabIndex = 70;
            this.wt_ModBusTCPIP.TRUEValue = "";
            this.wt_ModBusTCPIP.Value = ((object)(false));
            // 
            // wt_ModBusProtocol
            // 
            this.wt_ModBusProtocol.BackColor = System.Drawing.Color.Transparent;
            this.wt_ModBusProtocol.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_ModBusProtocol.CheckValue = "False";
            this.wt_ModBusProtocol.EditLock = true;
            this.wt_ModBusProtocol.Location = new System.Drawing.Point(122, 186);
            this.wt_ModBusProtocol.Name = "wt_ModBusProtocol";
            this.wt_ModBusProtocol.Size = new System.Drawing.Size(16, 20);
            this.wt_ModBusProtocol.TabIndex = 70;
            this.wt_ModBusProtocol.TRUEValue = "S";
            this.wt_ModBusProtocol.Value = ((object)(false));
            // 
            // lblModBusTCPIP
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.lblModBusTCPIP.Appearance = appearance1;
            this.lblModBusTCPIP.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblModBusTCPIP.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblModBusTCPIP.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblModBusTCPIP.Location = new System.Drawing.Point(4, 213);
            this.lblModBusTCPIP.Name = "lblModBusTCPIP";
            this.lblModBusTCPIP.Padding = new System.Drawing.Size(4, 0);
            this.lblModBusTCPIP.Size = new System.Drawing.Size(114, 21);
            this.lblModBusTCPIP.TabIndex = 69;
            this.lblModBusTCPIP.Text = "... ModBusTCPIP ...";
            // 
            // lblModBusProtocol
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance3.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.lblModBusProtocol.Appearance = appearance3;
            this.lblModBusProtocol.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblModBusProtocol.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblModBusProtocol.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblModBusProtocol.Location = new System.Drawing.Point(4, 186);
            this.lblModBusProtocol.Name = "lblModBusProtocol";
            this.lblModBusProtocol.Padding = new System.Drawing.Size(4, 0);
            this.lblModBusProtocol.Size = new System.Drawing.Size(114, 21);
            this.lblModBusProtocol.TabIndex = 69;
            this.lblModBusProtocol.Text = "... prot ModBus ...";
            // 
            // wt_Note
            // 
            this.wt_Note.AnchorTxt = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Note.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Note.BackColorTxt = System.Drawing.Color.White;
            this.wt_Note.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Note.Editable = true;
            this.wt_Note.EditLock = false;
            this.wt_Note.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Note.Location = new System.Drawing.Point(122, 240);
            this.wt_Note.MaxLength = 32767;
            this.wt_Note.MultilineText = true;
            this.wt_Note.Name = "wt_Note";
            this.wt_Note.PasswordChar = '\0';
            this.wt_Note.Required = false;
            this.wt_Note.Size = new System.Drawing.Size(408, 142);
            this.wt_Note.StringValue = "";
            this.wt_Note.TabIndex = 68;
            this.wt_Note.TextWidth = 408;
            this.wt_Note.Value = "";
            this.wt_Note.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
            // 
            // wt_Abilitato
            // 
            this.wt_Abilitato.BackColor = System.Drawing.Color.Transparent;
            this.wt_Abilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Abilitato.CheckValue = "False";
            this.wt_Abilitato.EditLock = false;
            this.wt_Abilitato.Location = new System.Drawing.Point(122, 160);
            this.wt_Abilitato.Name = "wt_Abilitato";
            this.wt_Abilitato.Size = new System.Drawing.Size(16, 20);
            this.wt_Abilitato.TabIndex = 67;
            this.wt_Abilitato.TRUEValue = "S";
            this.wt_Abilitato.Value = ((object)(false));
            this.wt_Abilitato.CheckedChanged += new System.EventHandler(this.wt_txtChange);
            // 
            // wt_MOD
            // 
            this.wt_MOD.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_MOD.BackColor = System.Drawing.Color.White;
            this.wt_MOD.BackColorTxt = System.Drawing.Color.White;
            this.wt_MOD.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_MOD.Editable = false;
            this.wt_MOD.EditLock = true;
            this.wt_MOD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_MOD.Location = new System.Drawing.Point(122, 134);
            this.wt_MOD.MaxLength = 32767;
            this.wt_MOD.MultilineText = false;
            this.wt_MOD.Name = "wt_MOD";
            this.wt_MOD.PasswordChar = '\0';
            this.wt_MOD.Required = false;
            this.wt_MOD.Size = new System.Drawing.Size(408, 21);
            this.wt_MOD.StringValue = "";
            this.wt_MOD.TabIndex = 66;
            this.wt_MOD.TextWidth = 408;
            this.wt_MOD.Value = "";
            this.wt_MOD.Visible = false;
            this.wt_MOD.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
            // 
            // wt_Descri
            // 
            this.wt_Descri.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Descri.BackColor = System.Drawing.Color.White;
            this.wt_Descri.BackColorTxt = System.Drawing.Color.White;
            this.wt_Descri.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Descri.Editable = true;
            this.wt_Descri.EditLock = false;
            this.wt_Descri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Descri.Location = new System.Drawing.Point(122, 108);
            this.wt_Descri.MaxLength = 32767;
            this.wt_Descri.MultilineText = false;
            this.wt_Descri.Name = "wt_Descri";
            this.wt_Descri.PasswordChar = '\0';
            this.wt_Descri.Required = false;
            this.wt_Descri.Size = new System.Drawing.Size(408, 21);
            this.wt_Descri.StringValue = "";
            this.wt_Descri.TabIndex = 66;
            this.wt_Descri.TextWidth = 408;
            this.wt_Descri.Value = "";
            this.wt_Descri.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
            // 
            // wt_Porta
            // 
            appearance5.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Porta.Appearance = appearance5;
            this.wt_Porta.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Porta.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_Porta.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Porta.Editable = true;
            this.wt_Porta.EditLock = false;
            this.wt_Porta.Location = new System.Drawing.Point(122, 30);
            this.wt_Porta.Name = "wt_Porta";
            this.wt_Porta.Required = true;
            this.wt_Porta.SelectedValue = resources.GetObject("wt_Porta.SelectedValue");
            this.wt_Porta.Size = new System.Drawing.Size(408, 21);
            this.wt_Porta.StringValue = "";
            this.wt_Porta.TabIndex = 65;
            this.wt_Porta.ValueChanged += new System.EventHandler(this.wt_Porta_ValueChanged);
            // 
            // wt_Nodo
            // 
            appearance7.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Nodo.Appearance = appearance7;
            this.wt_Nodo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Nodo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_Nodo.Editable = true;
            this.wt_Nodo.EditLock = true;
            this.wt_Nodo.Location = new System.Drawing.Point(122, 4);
            this.wt_Nodo.Name = "wt_Nodo";
            this.wt_Nodo.ReadOnly = true;
            this.wt_Nodo.Required = true;
            this.wt_Nodo.SelectedValue = resources.GetObject("wt_Nodo.SelectedValue");
            this.wt_Nodo.Size = new System.Drawing.Size(408, 21);
            this.wt_Nodo.StringValue = "";
            this.wt_Nodo.TabIndex = 63;
            // 
            // wt_Modulo
            // 
            this.wt_Modulo.AlwaysInEditMode = true;
            appearance9.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Modulo.Appearance = appearance9;
            this.wt_Modulo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Modulo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_Modulo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Modulo.Editable = true;
            this.wt_Modulo.EditLock = true;
            this.wt_Modulo.Location = new System.Drawing.Point(122, 56);
            this.wt_Modulo.Name = "wt_Modulo";
            this.wt_Modulo.Required = true;
            this.wt_Modulo.SelectedValue = resources.GetObject("wt_Modulo.SelectedValue");
            this.wt_Modulo.Size = new System.Drawing.Size(408, 21);
            this.wt_Modulo.StringValue = "";
            this.wt_Modulo.TabIndex = 62;
            this.wt_Modulo.ValueChanged += new System.EventHandler(this.wt_Modulo_ValueChanged);
            // 
            // lblIndirizzo
            // 
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance11.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance11.TextHAlignAsString = "Right";
            appearance11.TextVAlignAsString = "Middle";
            this.lblIndirizzo.Appearance = appearance11;
            this.lblIndirizzo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIndirizzo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblIndirizzo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblIndirizzo.Location = new System.Drawing.Point(4, 82);
            this.lblIndirizzo.Name = "lblIndirizzo";
            this.lblIndirizzo.Padding = new System.Drawing.Size(4, 0);
            this.lblIndirizzo.Size = new System.Drawing.Size(114, 21);
            this.lblIndirizzo.TabIndex = 60;
            this.lblIndirizzo.Text = "Indirizzo";
            // 
            // lblPorta
            // 
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance13.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.TextHAlignAsString = "Right";
            appearance13.TextVAlignAsString = "Middle";
            this.lblPorta.Appearance = appearance13;
            this.lblPorta.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPorta.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblPorta.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblPorta.Location = new System.Drawing.Point(4, 30);
            this.lblPorta.Name = "lblPorta";
            this.lblPorta.Padding = new System.Drawing.Size(4, 0);
            this.lblPorta.Size = new System.Drawing.Size(114, 21);
            this.lblPorta.TabIndex = 57;
            this.lblPorta.Text = "Porta";
            // 
            // lblModulo
            // 
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance15.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance15.TextHAlignAsString = "Right";
            appearance15.TextVAlignAsString = "Middle";
            this.lblModulo.Appearance = appearance15;
            this.lblModulo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblModulo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblModulo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblModulo.Location = new System.Drawing.Point(4, 56);
            this.lblModulo.Name = "lblModulo";
            this.lblModulo.Padding = new System.Drawing.Size(4, 0);
            this.lblModulo.Size = new System.Drawing.Size(114, 21);
            this.lblModulo.TabIndex = 55;
            this.lblModulo.Text = "Modulo";
            // 
            // lblMOD
            // 
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance17.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance17.TextHAlignAsString = "Right";
            appearance17.TextVAlignAsString = "Middle";
            this.lblMOD.Appearance = appearance17;
            this.lblMOD.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblMOD.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblMOD.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblMOD.Location = new System.Drawing.Point(4, 134);
            this.lblMOD.Name = "lblMOD";
            this.lblMOD.Padding = new System.Drawing.Size(4, 0);
            this.lblMOD.Size = new System.Drawing.Size(114, 21);
            this.lblMOD.TabIndex = 61;
            this.lblMOD.Text = "MOD";
            this.lblMOD.Visible = false;
            // 
            // lblNodo
            // 
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance19.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.TextHAlignAsString = "Right";
            appearance19.TextVAlignAsString = "Middle";
            this.lblNodo.Appearance = appearance19;
            this.lblNodo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNodo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNodo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNodo.Location = new System.Drawing.Point(4, 4);
            this.lblNodo.Name = "lblNodo";
            this.lblNodo.Padding = new System.Drawing.Size(4, 0);
            this.lblNodo.Size = new System.Drawing.Size(114, 21);
            this.lblNodo.TabIndex = 56;
            this.lblNodo.Text = "Nodo";
            // 
            // lblDescri
            // 
            appearance21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance21.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance21.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance21.TextHAlignAsString = "Right";
            appearance21.TextVAlignAsString = "Middle";
            this.lblDescri.Appearance = appearance21;
            this.lblDescri.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDescri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDescri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDescri.Location = new System.Drawing.Point(4, 108);
            this.lblDescri.Name = "lblDescri";
            this.lblDescri.Padding = new System.Drawing.Size(4, 0);
            this.lblDescri.Size = new System.Drawing.Size(114, 21);
            this.lblDescri.TabIndex = 61;
            this.lblDescri.Text = "Descrizione";
            // 
            // lblAbilitato
            // 
            appearance23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance23.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance23.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance23.TextHAlignAsString = "Right";
            appearance23.TextVAlignAsString = "Middle";
            this.lblAbilitato.Appearance = appearance23;
            this.lblAbilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAbilitato.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblAbilitato.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblAbilitato.Location = new System.Drawing.Point(4, 160);
            this.lblAbilitato.Name = "lblAbilitato";
            this.lblAbilitato.Padding = new System.Drawing.Size(4, 0);
            this.lblAbilitato.Size = new System.Drawing.Size(114, 21);
            this.lblAbilitato.TabIndex = 58;
            this.lblAbilitato.Text = "Abilitato";
            // 
            // lblNote
            // 
            appearance25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance25.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance25.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance25.TextHAlignAsString = "Right";
            appearance25.TextVAlignAsString = "Middle";
            this.lblNote.Appearance = appearance25;
            this.lblNote.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNote.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNote.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNote.Location = new System.Drawing.Point(4, 240);
            this.lblNote.Name = "lblNote";
            this.lblNote.Padding = new System.Drawing.Size(4, 0);
            this.lblNote.Size = new System.Drawing.Size(114, 21);
            this.lblNote.TabIndex = 59;
            this.lblNote.Text = "Note";
            // 
            // wt_Indirizzo
            // 
            appearance27.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Indirizzo.Appearance = appearance27;
            this.wt_Indirizzo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Indirizzo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_Indirizzo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Indirizzo.Editable = true;
            this.wt_Indirizzo.EditLock = false;
            this.wt_Indirizzo.Location = new System.Drawing.Point(122, 82);
            this.wt_Indirizzo.Name = "wt_Indirizzo";
            this.wt_Indirizzo.Required = true;
            this.wt_Indirizzo.SelectedValue = resources.GetObject("wt_Indirizzo.SelectedValue");
            this.wt_Indirizzo.Size = new System.Drawing.Size(408, 21);
            this.wt_Indirizzo.StringValue = "";
            this.wt_Indirizzo.TabIndex = 64;
            // 
            // wt_NoLinkContainer
            // 
            this.wt_NoLinkContainer.Controls.Add(this.wt_DelayNoLink);
            this.wt_NoLinkContainer.Controls.Add(this.lbl_DelayNoLink);
            this.wt_NoLinkContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_NoLinkContainer.Name = "wt_NoLinkContainer";
            this.wt_NoLinkContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_NoLinkContainer.TabIndex = 1;
            this.wt_NoLinkContainer.Visible = false;
            // 
            // wt_DelayNoLink
            // 
            this.wt_DelayNoLink.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_DelayNoLink.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_DelayNoLink.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_DelayNoLink.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_DelayNoLink.Editable = true;
            this.wt_DelayNoLink.EditLock = false;
            this.wt_DelayNoLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_DelayNoLink.Location = new System.Drawing.Point(152, 2);
            this.wt_DelayNoLink.MaxLength = 32;
            this.wt_DelayNoLink.MultilineText = false;
            this.wt_DelayNoLink.Name = "wt_DelayNoLink";
            this.wt_DelayNoLink.PasswordChar = '\0';
            this.wt_DelayNoLink.Required = true;
            this.wt_DelayNoLink.Size = new System.Drawing.Size(84, 21);
            this.wt_DelayNoLink.StringValue = "0";
            this.wt_DelayNoLink.TabIndex = 54;
            this.wt_DelayNoLink.TextWidth = 83;
            this.wt_DelayNoLink.Value = "0";
            this.wt_DelayNoLink.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_DelayNoLink_txtEditDoneEvent);
            // 
            // lbl_DelayNoLink
            // 
            appearance29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance29.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance29.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance29.TextHAlignAsString = "Right";
            appearance29.TextVAlignAsString = "Middle";
            this.lbl_DelayNoLink.Appearance = appearance29;
            this.lbl_DelayNoLink.BackColorInternal = System.Drawing.Color.Transparent;
            this.lbl_DelayNoLink.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lbl_DelayNoLink.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lbl_DelayNoLink.Location = new System.Drawing.Point(4, 2);
            this.lbl_DelayNoLink.Name = "lbl_DelayNoLink";
            this.lbl_DelayNoLink.Size = new System.Drawing.Size(146, 21);
            this.lbl_DelayNoLink.TabIndex = 53;
            this.lbl_DelayNoLink.Text = "Intert. interrogazioni (ms)";
            // 
            // wt_AllarmiContainer
            // 
            this.wt_AllarmiContainer.Controls.Add(this.grdAlarmDelay);
            this.wt_AllarmiContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_AllarmiContainer.Name = "wt_AllarmiContainer";
            this.wt_AllarmiContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_AllarmiContainer.TabIndex = 2;
            this.wt_AllarmiContainer.Visible = false;
            // 
            // grdAlarmDelay
            // 
            this.grdAlarmDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAlarmDelay.Cursor = System.Windows.Forms.Cursors.Default;
            appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance31.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdAlarmDelay.DisplayLayout.Appearance = appearance31;
            this.grdAlarmDelay.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdAlarmDelay.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdAlarmDelay.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdAlarmDelay.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance33.BorderColor = System.Drawing.Color.Transparent;
            appearance33.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance33.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.ButtonAppearance = appearance33;
            appearance35.BorderColor = System.Drawing.Color.Transparent;
            appearance35.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
            appearance35.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance35;
            appearance37.BorderColor = System.Drawing.Color.Transparent;
            appearance37.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            appearance37.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.ButtonAppearanceVertical = appearance37;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance39.BorderColor = System.Drawing.Color.Black;
            appearance39.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            appearance39.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance39;
            appearance41.BorderColor = System.Drawing.Color.Black;
            appearance41.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            appearance41.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.ThumbAppearanceVertical = appearance41;
            appearance43.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance43.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.TrackAppearanceHorizontal = appearance43;
            appearance45.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            appearance45.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook1.TrackAppearanceVertical = appearance45;
            this.grdAlarmDelay.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdAlarmDelay.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdAlarmDelay.ImageList = this.icone;
            this.grdAlarmDelay.Location = new System.Drawing.Point(4, 2);
            this.grdAlarmDelay.Name = "grdAlarmDelay";
            this.grdAlarmDelay.Size = new System.Drawing.Size(536, 360);
            this.grdAlarmDelay.TabIndex = 0;
            this.grdAlarmDelay.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdAlarmDelay.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdAlarmDelay.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdAlarmDelay_AfterCellUpdate);
            this.grdAlarmDelay.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdAlarmDelay_InitializeLayout);
            this.grdAlarmDelay.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdAlarmDelay.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grd_CellChange);
            this.grdAlarmDelay.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdAlarmDelay_BeforeEnterEditMode);
            this.grdAlarmDelay.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // icone
            // 
            this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
            this.icone.TransparentColor = System.Drawing.Color.Transparent;
            this.icone.Images.SetKeyName(0, "");
            this.icone.Images.SetKeyName(1, "");
            this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
            this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
            this.icone.Images.SetKeyName(4, "RowInEditing.bmp");
            // 
            // wt_ExtraMailContainer
            // 
            this.wt_ExtraMailContainer.Controls.Add(this.grdExtraMailSetup);
            this.wt_ExtraMailContainer.Controls.Add(this.wt_ExtraMailEnable);
            this.wt_ExtraMailContainer.Controls.Add(this.lbl_ExtraMailEnable);
            this.wt_ExtraMailContainer.Location = new System.Drawing.Point(1, 109);
            this.wt_ExtraMailContainer.Name = "wt_ExtraMailContainer";
            this.wt_ExtraMailContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_ExtraMailContainer.TabIndex = 9;
            // 
            // grdExtraMailSetup
            // 
            this.grdExtraMailSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdExtraMailSetup.Cursor = System.Windows.Forms.Cursors.Default;
            appearance47.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance47.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdExtraMailSetup.DisplayLayout.Appearance = appearance47;
            this.grdExtraMailSetup.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdExtraMailSetup.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdExtraMailSetup.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdExtraMailSetup.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdExtraMailSetup.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdExtraMailSetup.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdExtraMailSetup.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdExtraMailSetup.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdExtraMailSetup.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance49.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            scrollBarLook2.AppearanceHorizontal = appearance49;
            appearance51.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            scrollBarLook2.AppearanceVertical = appearance51;
            appearance53.BorderColor = System.Drawing.Color.Transparent;
            appearance53.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance53.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.ButtonAppearance = appearance53;
            appearance55.BorderColor = System.Drawing.Color.Transparent;
            appearance55.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance55.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.ButtonAppearanceHorizontal = appearance55;
            appearance57.BorderColor = System.Drawing.Color.Transparent;
            appearance57.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance57.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.ButtonAppearanceVertical = appearance57;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance59.BorderColor = System.Drawing.Color.Black;
            appearance59.ImageBackground = global::AlnoTia.Properties.Resources.ThumbH;
            appearance59.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.ThumbAppearanceHorizontal = appearance59;
            appearance61.BorderColor = System.Drawing.Color.Black;
            appearance61.ImageBackground = global::AlnoTia.Properties.Resources.Thumb2;
            appearance61.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.ThumbAppearanceVertical = appearance61;
            appearance63.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance63.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.TrackAppearanceHorizontal = appearance63;
            appearance65.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance65.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook2.TrackAppearanceVertical = appearance65;
            this.grdExtraMailSetup.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdExtraMailSetup.ImageList = this.icone;
            this.grdExtraMailSetup.Location = new System.Drawing.Point(4, 28);
            this.grdExtraMailSetup.Name = "grdExtraMailSetup";
            this.grdExtraMailSetup.Size = new System.Drawing.Size(536, 335);
            this.grdExtraMailSetup.TabIndex = 87;
            this.grdExtraMailSetup.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdExtraMailSetup.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdExtraMailSetup.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdExtraMailSetup.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdExtraMailSetup_AfterCellUpdate);
            this.grdExtraMailSetup.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdExtraMailSetup_InitializeLayout);
            this.grdExtraMailSetup.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdExtraMailSetup_InitializeRow);
            this.grdExtraMailSetup.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdExtraMailSetup.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdExtraMailSetup_AfterRowCollapsed);
            this.grdExtraMailSetup.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdExtraMailSetup_AfterRowExpanded);
            this.grdExtraMailSetup.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grd_CellChange);
            this.grdExtraMailSetup.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grdExtraMailSetup_BeforeCellDeactivate);
            this.grdExtraMailSetup.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdExtraMailSetup_BeforeEnterEditMode);
            this.grdExtraMailSetup.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_ExtraMailEnable
            // 
            this.wt_ExtraMailEnable.BackColor = System.Drawing.Color.Transparent;
            this.wt_ExtraMailEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_ExtraMailEnable.CheckValue = "False";
            this.wt_ExtraMailEnable.EditLock = false;
            this.wt_ExtraMailEnable.Location = new System.Drawing.Point(122, 2);
            this.wt_ExtraMailEnable.Name = "wt_ExtraMailEnable";
            this.wt_ExtraMailEnable.Size = new System.Drawing.Size(16, 20);
            this.wt_ExtraMailEnable.TabIndex = 86;
            this.wt_ExtraMailEnable.TRUEValue = "S";
            this.wt_ExtraMailEnable.Value = ((object)(false));
            this.wt_ExtraMailEnable.CheckedChanged += new System.EventHandler(this.wt_ExtraMailEnable_CheckedChanged);
            // 
            // lbl_ExtraMailEnable
            // 
            appearance67.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance67.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance67.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance67.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance67.TextHAlignAsString = "Right";
            appearance67.TextVAlignAsString = "Middle";
            this.lbl_ExtraMailEnable.Appearance = appearance67;
            this.lbl_ExtraMailEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.lbl_ExtraMailEnable.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lbl_ExtraMailEnable.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lbl_ExtraMailEnable.Location = new System.Drawing.Point(4, 2);
            this.lbl_ExtraMailEnable.Name = "lbl_ExtraMailEnable";
            this.lbl_ExtraMailEnable.Padding = new System.Drawing.Size(4, 0);
            this.lbl_ExtraMailEnable.Size = new System.Drawing.Size(114, 21);
            this.lbl_ExtraMailEnable.TabIndex = 85;
            this.lbl_ExtraMailEnable.Text = "Abilita mail+";
            // 
            // wt_ConfigContainer
            // 
            this.wt_ConfigContainer.Controls.Add(this.grdConfigStrum);
            this.wt_ConfigContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_ConfigContainer.Name = "wt_ConfigContainer";
            this.wt_ConfigContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_ConfigContainer.TabIndex = 3;
            this.wt_ConfigContainer.Visible = false;
            // 
            // grdConfigStrum
            // 
            this.grdConfigStrum.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdConfigStrum.Cursor = System.Windows.Forms.Cursors.Default;
            appearance69.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance69.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance69.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance69.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance69.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance69.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdConfigStrum.DisplayLayout.Appearance = appearance69;
            this.grdConfigStrum.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdConfigStrum.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdConfigStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdConfigStrum.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdConfigStrum.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdConfigStrum.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance71.BorderColor = System.Drawing.Color.Transparent;
            appearance71.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance36.ImageBackground")));
            appearance71.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.ButtonAppearance = appearance71;
            appearance73.BorderColor = System.Drawing.Color.Transparent;
            appearance73.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance73.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.ButtonAppearanceHorizontal = appearance73;
            appearance75.BorderColor = System.Drawing.Color.Transparent;
            appearance75.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance75.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.ButtonAppearanceVertical = appearance75;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance77.BorderColor = System.Drawing.Color.Black;
            appearance77.ImageBackground = global::AlnoTia.Properties.Resources.ThumbH;
            appearance77.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.ThumbAppearanceHorizontal = appearance77;
            appearance79.BorderColor = System.Drawing.Color.Black;
            appearance79.ImageBackground = global::AlnoTia.Properties.Resources.Thumb2;
            appearance79.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.ThumbAppearanceVertical = appearance79;
            appearance81.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance81.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.TrackAppearanceHorizontal = appearance81;
            appearance83.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance83.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook3.TrackAppearanceVertical = appearance83;
            this.grdConfigStrum.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdConfigStrum.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdConfigStrum.ImageList = this.icone;
            this.grdConfigStrum.Location = new System.Drawing.Point(4, 3);
            this.grdConfigStrum.Name = "grdConfigStrum";
            this.grdConfigStrum.Size = new System.Drawing.Size(536, 360);
            this.grdConfigStrum.TabIndex = 1;
            this.grdConfigStrum.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdConfigStrum.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdConfigStrum.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdConfigStrum_AfterCellUpdate);
            this.grdConfigStrum.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdConfigStrum_InitializeLayout);
            this.grdConfigStrum.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdConfigStrum.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grd_CellChange);
            this.grdConfigStrum.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdConfigStrum_CellListSelect);
            this.grdConfigStrum.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdConfigStrum_BeforeEnterEditMode);
            this.grdConfigStrum.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_SetupContainer
            // 
            this.wt_SetupContainer.Controls.Add(this.pnlConfig);
            this.wt_SetupContainer.Controls.Add(this.pnlCorrente);
            this.wt_SetupContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SetupContainer.Name = "wt_SetupContainer";
            this.wt_SetupContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_SetupContainer.TabIndex = 4;
            this.wt_SetupContainer.Visible = false;
            // 
            // pnlConfig
            // 
            this.pnlConfig.Controls.Add(this.grdSpinEditor);
            this.pnlConfig.Controls.Add(this.grdSetupStrum);
            this.pnlConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConfig.Location = new System.Drawing.Point(0, 62);
            this.pnlConfig.Name = "pnlConfig";
            this.pnlConfig.Size = new System.Drawing.Size(544, 303);
            this.pnlConfig.TabIndex = 70;
            // 
            // grdSpinEditor
            // 
            this.grdSpinEditor.Decimanli = 0;
            this.grdSpinEditor.GridContainer = null;
            this.grdSpinEditor.Location = new System.Drawing.Point(46, 34);
            this.grdSpinEditor.MaxVal = 0D;
            this.grdSpinEditor.MinVal = 0D;
            this.grdSpinEditor.Name = "grdSpinEditor";
            this.grdSpinEditor.Size = new System.Drawing.Size(196, 21);
            this.grdSpinEditor.Step = 0D;
            this.grdSpinEditor.TabIndex = 44;
            this.grdSpinEditor.ValoreCambiato += new AlnoTia.ctrl.wt_Spin.ValoreCambiatoEvent(this.grdSpinEditor_ValoreCambiato);
            // 
            // grdSetupStrum
            // 
            this.grdSetupStrum.Cursor = System.Windows.Forms.Cursors.Default;
            appearance85.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance85.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance85.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance85.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance85.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance85.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSetupStrum.DisplayLayout.Appearance = appearance85;
            this.grdSetupStrum.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdSetupStrum.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdSetupStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSetupStrum.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance87.BackColor = System.Drawing.Color.Transparent;
            scrollBarLook4.ButtonAppearance = appearance87;
            scrollBarLook4.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            this.grdSetupStrum.DisplayLayout.ScrollBarLook = scrollBarLook4;
            this.grdSetupStrum.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdSetupStrum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSetupStrum.ImageList = this.icone;
            this.grdSetupStrum.Location = new System.Drawing.Point(0, 0);
            this.grdSetupStrum.Name = "grdSetupStrum";
            this.grdSetupStrum.Size = new System.Drawing.Size(544, 303);
            this.grdSetupStrum.TabIndex = 2;
            this.grdSetupStrum.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdSetupStrum.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSetupStrum.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSetupStrum_InitializeLayout);
            this.grdSetupStrum.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdSetupStrum_InitializeRow);
            this.grdSetupStrum.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdSetupStrum.AfterColRegionScroll += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSetupStrum_AfterColRegionScroll);
            this.grdSetupStrum.AfterColRegionSize += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSetupStrum_AfterColRegionSize);
            this.grdSetupStrum.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSetupStrum_AfterRowRegionScroll);
            this.grdSetupStrum.AfterRowRegionSize += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSetupStrumi_AfterRowRegionSize);
            this.grdSetupStrum.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSetupStrum_AfterRowResize);
            this.grdSetupStrum.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grdSetupStrum_AfterColPosChanged);
            this.grdSetupStrum.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdSetupStrum_BeforeEnterEditMode);
            this.grdSetupStrum.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // pnlCorrente
            // 
            this.pnlCorrente.BackColor = System.Drawing.Color.Transparent;
            this.pnlCorrente.Controls.Add(this.wt_20mA);
            this.pnlCorrente.Controls.Add(this.wt_4mA);
            this.pnlCorrente.Controls.Add(this.wt_lbl4mA);
            this.pnlCorrente.Controls.Add(this.wt_lbl20mA);
            this.pnlCorrente.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCorrente.Location = new System.Drawing.Point(0, 0);
            this.pnlCorrente.Name = "pnlCorrente";
            this.pnlCorrente.Size = new System.Drawing.Size(544, 62);
            this.pnlCorrente.TabIndex = 69;
            // 
            // wt_20mA
            // 
            this.wt_20mA.FormatString = "#0.0";
            this.wt_20mA.Location = new System.Drawing.Point(124, 33);
            this.wt_20mA.MaskInput = "{LOC}-nnnnnnnnnn.n";
            this.wt_20mA.Name = "wt_20mA";
            this.wt_20mA.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.wt_20mA.PromptChar = ' ';
            this.wt_20mA.Size = new System.Drawing.Size(56, 21);
            this.wt_20mA.TabIndex = 69;
            // 
            // wt_4mA
            // 
            this.wt_4mA.FormatString = "#0.0";
            this.wt_4mA.Location = new System.Drawing.Point(124, 8);
            this.wt_4mA.MaskInput = "{LOC}-nnnnnnnnnn.n";
            this.wt_4mA.Name = "wt_4mA";
            this.wt_4mA.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.wt_4mA.PromptChar = ' ';
            this.wt_4mA.Size = new System.Drawing.Size(56, 21);
            this.wt_4mA.TabIndex = 69;
            // 
            // wt_lbl4mA
            // 
            appearance89.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance89.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance89.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance89.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance89.TextHAlignAsString = "Right";
            appearance89.TextVAlignAsString = "Middle";
            this.wt_lbl4mA.Appearance = appearance89;
            this.wt_lbl4mA.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_lbl4mA.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_lbl4mA.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_lbl4mA.Location = new System.Drawing.Point(6, 8);
            this.wt_lbl4mA.Name = "wt_lbl4mA";
            this.wt_lbl4mA.Size = new System.Drawing.Size(114, 21);
            this.wt_lbl4mA.TabIndex = 67;
            this.wt_lbl4mA.Text = "Valore 4 mA";
            // 
            // wt_lbl20mA
            // 
            appearance91.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance91.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance91.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance91.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance91.TextHAlignAsString = "Right";
            appearance91.TextVAlignAsString = "Middle";
            this.wt_lbl20mA.Appearance = appearance91;
            this.wt_lbl20mA.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_lbl20mA.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_lbl20mA.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.wt_lbl20mA.Location = new System.Drawing.Point(6, 34);
            this.wt_lbl20mA.Name = "wt_lbl20mA";
            this.wt_lbl20mA.Size = new System.Drawing.Size(114, 21);
            this.wt_lbl20mA.TabIndex = 67;
            this.wt_lbl20mA.Text = "Valore 20 mA";
            // 
            // wt_SDCardContainer
            // 
            this.wt_SDCardContainer.Controls.Add(this.wt_SDDEscri);
            this.wt_SDCardContainer.Controls.Add(this.wt_SDNote);
            this.wt_SDCardContainer.Controls.Add(this.wt_SDIsSDCard);
            this.wt_SDCardContainer.Controls.Add(this.wt_SDNrSerie);
            this.wt_SDCardContainer.Controls.Add(this.wt_SDModulo);
            this.wt_SDCardContainer.Controls.Add(this.lblSDNote);
            this.wt_SDCardContainer.Controls.Add(this.lblSDNrSerie);
            this.wt_SDCardContainer.Controls.Add(this.lblSDModulo);
            this.wt_SDCardContainer.Controls.Add(this.lblSDIsSDCard);
            this.wt_SDCardContainer.Controls.Add(this.lblSDDEscri);
            this.wt_SDCardContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SDCardContainer.Name = "wt_SDCardContainer";
            this.wt_SDCardContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_SDCardContainer.TabIndex = 5;
            this.wt_SDCardContainer.Visible = false;
            // 
            // wt_SDDEscri
            // 
            this.wt_SDDEscri.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDDEscri.BackColor = System.Drawing.Color.White;
            this.wt_SDDEscri.BackColorTxt = System.Drawing.Color.White;
            this.wt_SDDEscri.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SDDEscri.Editable = true;
            this.wt_SDDEscri.EditLock = false;
            this.wt_SDDEscri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SDDEscri.Location = new System.Drawing.Point(122, 84);
            this.wt_SDDEscri.MaxLength = 32767;
            this.wt_SDDEscri.MultilineText = false;
            this.wt_SDDEscri.Name = "wt_SDDEscri";
            this.wt_SDDEscri.PasswordChar = '\0';
            this.wt_SDDEscri.Required = false;
            this.wt_SDDEscri.Size = new System.Drawing.Size(408, 21);
            this.wt_SDDEscri.StringValue = "ultraTextEditor1";
            this.wt_SDDEscri.TabIndex = 84;
            this.wt_SDDEscri.TextWidth = 408;
            this.wt_SDDEscri.Value = "ultraTextEditor1";
            // 
            // wt_SDNote
            // 
            this.wt_SDNote.AnchorTxt = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDNote.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_SDNote.BackColorTxt = System.Drawing.Color.White;
            this.wt_SDNote.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SDNote.Editable = true;
            this.wt_SDNote.EditLock = false;
            this.wt_SDNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SDNote.Location = new System.Drawing.Point(122, 112);
            this.wt_SDNote.MaxLength = 32767;
            this.wt_SDNote.MultilineText = true;
            this.wt_SDNote.Name = "wt_SDNote";
            this.wt_SDNote.PasswordChar = '\0';
            this.wt_SDNote.Required = false;
            this.wt_SDNote.Size = new System.Drawing.Size(408, 164);
            this.wt_SDNote.StringValue = "ultraTextEditor1";
            this.wt_SDNote.TabIndex = 82;
            this.wt_SDNote.TextWidth = 408;
            this.wt_SDNote.Value = "ultraTextEditor1";
            // 
            // wt_SDIsSDCard
            // 
            this.wt_SDIsSDCard.BackColor = System.Drawing.Color.Transparent;
            this.wt_SDIsSDCard.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_SDIsSDCard.CheckValue = "False";
            this.wt_SDIsSDCard.EditLock = true;
            this.wt_SDIsSDCard.Location = new System.Drawing.Point(122, 30);
            this.wt_SDIsSDCard.Name = "wt_SDIsSDCard";
            this.wt_SDIsSDCard.Size = new System.Drawing.Size(16, 20);
            this.wt_SDIsSDCard.TabIndex = 81;
            this.wt_SDIsSDCard.TRUEValue = "S";
            this.wt_SDIsSDCard.Value = ((object)(false));
            // 
            // wt_SDNrSerie
            // 
            this.wt_SDNrSerie.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_SDNrSerie.BackColor = System.Drawing.Color.White;
            this.wt_SDNrSerie.BackColorTxt = System.Drawing.Color.White;
            this.wt_SDNrSerie.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_SDNrSerie.Editable = false;
            this.wt_SDNrSerie.EditLock = true;
            this.wt_SDNrSerie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_SDNrSerie.Location = new System.Drawing.Point(122, 56);
            this.wt_SDNrSerie.MaxLength = 32767;
            this.wt_SDNrSerie.MultilineText = false;
            this.wt_SDNrSerie.Name = "wt_SDNrSerie";
            this.wt_SDNrSerie.PasswordChar = '\0';
            this.wt_SDNrSerie.Required = false;
            this.wt_SDNrSerie.Size = new System.Drawing.Size(88, 21);
            this.wt_SDNrSerie.StringValue = "ultraTextEditor1";
            this.wt_SDNrSerie.TabIndex = 80;
            this.wt_SDNrSerie.TextWidth = 88;
            this.wt_SDNrSerie.Value = "ultraTextEditor1";
            // 
            // wt_SDModulo
            // 
            appearance93.BackColor = System.Drawing.Color.LightYellow;
            this.wt_SDModulo.Appearance = appearance93;
            this.wt_SDModulo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_SDModulo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_SDModulo.Editable = true;
            this.wt_SDModulo.EditLock = true;
            this.wt_SDModulo.Location = new System.Drawing.Point(122, 2);
            this.wt_SDModulo.Name = "wt_SDModulo";
            this.wt_SDModulo.Required = true;
            this.wt_SDModulo.SelectedValue = resources.GetObject("wt_SDModulo.SelectedValue");
            this.wt_SDModulo.Size = new System.Drawing.Size(408, 21);
            this.wt_SDModulo.StringValue = "";
            this.wt_SDModulo.TabIndex = 76;
            // 
            // lblSDNote
            // 
            appearance95.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance95.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance95.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance95.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance95.TextHAlignAsString = "Right";
            appearance95.TextVAlignAsString = "Middle";
            this.lblSDNote.Appearance = appearance95;
            this.lblSDNote.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDNote.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDNote.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDNote.Location = new System.Drawing.Point(4, 112);
            this.lblSDNote.Name = "lblSDNote";
            this.lblSDNote.Padding = new System.Drawing.Size(4, 0);
            this.lblSDNote.Size = new System.Drawing.Size(114, 21);
            this.lblSDNote.TabIndex = 74;
            this.lblSDNote.Text = "Note";
            // 
            // lblSDNrSerie
            // 
            appearance97.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance97.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance97.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance97.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance97.TextHAlignAsString = "Right";
            appearance97.TextVAlignAsString = "Middle";
            this.lblSDNrSerie.Appearance = appearance97;
            this.lblSDNrSerie.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDNrSerie.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDNrSerie.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDNrSerie.Location = new System.Drawing.Point(4, 56);
            this.lblSDNrSerie.Name = "lblSDNrSerie";
            this.lblSDNrSerie.Padding = new System.Drawing.Size(4, 0);
            this.lblSDNrSerie.Size = new System.Drawing.Size(114, 21);
            this.lblSDNrSerie.TabIndex = 71;
            this.lblSDNrSerie.Text = "Nr Serie";
            // 
            // lblSDModulo
            // 
            appearance99.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance99.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance99.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance99.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance99.TextHAlignAsString = "Right";
            appearance99.TextVAlignAsString = "Middle";
            this.lblSDModulo.Appearance = appearance99;
            this.lblSDModulo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDModulo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDModulo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDModulo.Location = new System.Drawing.Point(4, 2);
            this.lblSDModulo.Name = "lblSDModulo";
            this.lblSDModulo.Padding = new System.Drawing.Size(4, 0);
            this.lblSDModulo.Size = new System.Drawing.Size(114, 21);
            this.lblSDModulo.TabIndex = 69;
            this.lblSDModulo.Text = "Modulo";
            // 
            // lblSDIsSDCard
            // 
            appearance101.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance101.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance101.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance101.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance101.TextHAlignAsString = "Right";
            appearance101.TextVAlignAsString = "Middle";
            this.lblSDIsSDCard.Appearance = appearance101;
            this.lblSDIsSDCard.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDIsSDCard.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDIsSDCard.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDIsSDCard.Location = new System.Drawing.Point(4, 30);
            this.lblSDIsSDCard.Name = "lblSDIsSDCard";
            this.lblSDIsSDCard.Padding = new System.Drawing.Size(4, 0);
            this.lblSDIsSDCard.Size = new System.Drawing.Size(114, 21);
            this.lblSDIsSDCard.TabIndex = 70;
            this.lblSDIsSDCard.Text = "SD Card";
            // 
            // lblSDDEscri
            // 
            appearance103.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance103.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance103.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance103.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance103.TextHAlignAsString = "Right";
            appearance103.TextVAlignAsString = "Middle";
            this.lblSDDEscri.Appearance = appearance103;
            this.lblSDDEscri.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSDDEscri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSDDEscri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSDDEscri.Location = new System.Drawing.Point(4, 84);
            this.lblSDDEscri.Name = "lblSDDEscri";
            this.lblSDDEscri.Padding = new System.Drawing.Size(4, 0);
            this.lblSDDEscri.Size = new System.Drawing.Size(114, 21);
            this.lblSDDEscri.TabIndex = 83;
            this.lblSDDEscri.Text = "Descrizione";
            // 
            // wt_PubblicaContainer
            // 
            this.wt_PubblicaContainer.Controls.Add(this.grdPubblicaDati);
            this.wt_PubblicaContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_PubblicaContainer.Name = "wt_PubblicaContainer";
            this.wt_PubblicaContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_PubblicaContainer.TabIndex = 6;
            this.wt_PubblicaContainer.Visible = false;
            // 
            // grdPubblicaDati
            // 
            this.grdPubblicaDati.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdPubblicaDati.Cursor = System.Windows.Forms.Cursors.Default;
            appearance105.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance105.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance105.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance105.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance105.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance105.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdPubblicaDati.DisplayLayout.Appearance = appearance105;
            this.grdPubblicaDati.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdPubblicaDati.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdPubblicaDati.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdPubblicaDati.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance107.BorderColor = System.Drawing.Color.Transparent;
            appearance107.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance54.ImageBackground")));
            appearance107.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.ButtonAppearance = appearance107;
            appearance109.BorderColor = System.Drawing.Color.Transparent;
            appearance109.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance55.ImageBackground")));
            appearance109.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.ButtonAppearanceHorizontal = appearance109;
            appearance111.BorderColor = System.Drawing.Color.Transparent;
            appearance111.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance56.ImageBackground")));
            appearance111.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.ButtonAppearanceVertical = appearance111;
            scrollBarLook5.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance113.BorderColor = System.Drawing.Color.Black;
            appearance113.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance57.ImageBackground")));
            appearance113.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.ThumbAppearanceHorizontal = appearance113;
            appearance115.BorderColor = System.Drawing.Color.Black;
            appearance115.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance58.ImageBackground")));
            appearance115.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.ThumbAppearanceVertical = appearance115;
            appearance117.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance59.ImageBackground")));
            appearance117.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.TrackAppearanceHorizontal = appearance117;
            appearance119.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance60.ImageBackground")));
            appearance119.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook5.TrackAppearanceVertical = appearance119;
            this.grdPubblicaDati.DisplayLayout.ScrollBarLook = scrollBarLook5;
            this.grdPubblicaDati.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdPubblicaDati.ImageList = this.icone;
            this.grdPubblicaDati.Location = new System.Drawing.Point(4, 2);
            this.grdPubblicaDati.Name = "grdPubblicaDati";
            this.grdPubblicaDati.Size = new System.Drawing.Size(536, 387);
            this.grdPubblicaDati.TabIndex = 1;
            this.grdPubblicaDati.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdPubblicaDati.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdPubblicaDati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdAlarmDelay_AfterCellUpdate);
            this.grdPubblicaDati.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdPubblicaDati_InitializeLayout);
            this.grdPubblicaDati.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdPubblicaDati.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdPubblicaDati_CellChange);
            this.grdPubblicaDati.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdPubblicaDati_BeforeEnterEditMode);
            this.grdPubblicaDati.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_HACCPContainer
            // 
            this.wt_HACCPContainer.Controls.Add(this.grdHACCPMeasures);
            this.wt_HACCPContainer.Controls.Add(this.wt_HACCPEnabled);
            this.wt_HACCPContainer.Controls.Add(this.lblHACCPEnabled);
            this.wt_HACCPContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_HACCPContainer.Name = "wt_HACCPContainer";
            this.wt_HACCPContainer.Size = new System.Drawing.Size(544, 365);
            this.wt_HACCPContainer.TabIndex = 7;
            this.wt_HACCPContainer.Visible = false;
            // 
            // grdHACCPMeasures
            // 
            this.grdHACCPMeasures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdHACCPMeasures.Cursor = System.Windows.Forms.Cursors.Default;
            appearance121.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance121.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance121.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance121.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance121.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance121.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdHACCPMeasures.DisplayLayout.Appearance = appearance121;
            this.grdHACCPMeasures.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdHACCPMeasures.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance123.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            scrollBarLook6.AppearanceHorizontal = appearance123;
            appearance125.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            scrollBarLook6.AppearanceVertical = appearance125;
            appearance127.BorderColor = System.Drawing.Color.Transparent;
            appearance127.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance127.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.ButtonAppearance = appearance127;
            appearance129.BorderColor = System.Drawing.Color.Transparent;
            appearance129.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance129.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.ButtonAppearanceHorizontal = appearance129;
            appearance131.BorderColor = System.Drawing.Color.Transparent;
            appearance131.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance131.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.ButtonAppearanceVertical = appearance131;
            scrollBarLook6.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance133.BorderColor = System.Drawing.Color.Black;
            appearance133.ImageBackground = global::AlnoTia.Properties.Resources.ThumbH;
            appearance133.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.ThumbAppearanceHorizontal = appearance133;
            appearance135.BorderColor = System.Drawing.Color.Black;
            appearance135.ImageBackground = global::AlnoTia.Properties.Resources.Thumb2;
            appearance135.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.ThumbAppearanceVertical = appearance135;
            appearance137.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance137.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.TrackAppearanceHorizontal = appearance137;
            appearance139.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance139.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook6.TrackAppearanceVertical = appearance139;
            this.grdHACCPMeasures.DisplayLayout.ScrollBarLook = scrollBarLook6;
            this.grdHACCPMeasures.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdHACCPMeasures.ImageList = this.icone;
            this.grdHACCPMeasures.Location = new System.Drawing.Point(4, 28);
            this.grdHACCPMeasures.Name = "grdHACCPMeasures";
            this.grdHACCPMeasures.Size = new System.Drawing.Size(536, 335);
            this.grdHACCPMeasures.TabIndex = 84;
            this.grdHACCPMeasures.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdHACCPMeasures.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdHACCPMeasures.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdHACCPMeasures_AfterCellUpdate);
            this.grdHACCPMeasures.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdHACCPMeasures_InitializeLayout);
            this.grdHACCPMeasures.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdHACCPMeasures.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grd_CellChange);
            this.grdHACCPMeasures.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdHACCPMeasures_BeforeEnterEditMode);
            this.grdHACCPMeasures.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_HACCPEnabled
            // 
            this.wt_HACCPEnabled.BackColor = System.Drawing.Color.Transparent;
            this.wt_HACCPEnabled.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_HACCPEnabled.CheckValue = "False";
            this.wt_HACCPEnabled.EditLock = false;
            this.wt_HACCPEnabled.Location = new System.Drawing.Point(122, 2);
            this.wt_HACCPEnabled.Name = "wt_HACCPEnabled";
            this.wt_HACCPEnabled.Size = new System.Drawing.Size(16, 20);
            this.wt_HACCPEnabled.TabIndex = 83;
            this.wt_HACCPEnabled.TRUEValue = "S";
            this.wt_HACCPEnabled.Value = ((object)(false));
            this.wt_HACCPEnabled.CheckedChanged += new System.EventHandler(this.wt_HACCPEnabled_CheckedChanged);
            // 
            // lblHACCPEnabled
            // 
            appearance141.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance141.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance141.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance141.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance141.TextHAlignAsString = "Right";
            appearance141.TextVAlignAsString = "Middle";
            this.lblHACCPEnabled.Appearance = appearance141;
            this.lblHACCPEnabled.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblHACCPEnabled.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblHACCPEnabled.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblHACCPEnabled.Location = new System.Drawing.Point(4, 2);
            this.lblHACCPEnabled.Name = "lblHACCPEnabled";
            this.lblHACCPEnabled.Padding = new System.Drawing.Size(4, 0);
            this.lblHACCPEnabled.Size = new System.Drawing.Size(114, 21);
            this.lblHACCPEnabled.TabIndex = 82;
            this.lblHACCPEnabled.Text = "HACCP Abilitato";
            // 
            // wt_SDCardCustomDescription
            // 
            this.wt_SDCardCustomDescription.Controls.Add(this.grdSDConfigurationVariables);
            this.wt_SDCardCustomDescription.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SDCardCustomDescription.Name = "wt_SDCardCustomDescription";
            this.wt_SDCardCustomDescription.Size = new System.Drawing.Size(544, 365);
            this.wt_SDCardCustomDescription.TabIndex = 8;
            this.wt_SDCardCustomDescription.Visible = false;
            // 
            // grdSDConfigurationVariables
            // 
            this.grdSDConfigurationVariables.Cursor = System.Windows.Forms.Cursors.Default;
            appearance143.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance143.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance143.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance143.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance143.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance143.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSDConfigurationVariables.DisplayLayout.Appearance = appearance143;
            this.grdSDConfigurationVariables.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSDConfigurationVariables.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance145.BorderColor = System.Drawing.Color.Transparent;
            appearance145.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance145.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.ButtonAppearance = appearance145;
            appearance147.BorderColor = System.Drawing.Color.Transparent;
            appearance147.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance147.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.ButtonAppearanceHorizontal = appearance147;
            appearance149.BorderColor = System.Drawing.Color.Transparent;
            appearance149.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance149.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.ButtonAppearanceVertical = appearance149;
            scrollBarLook7.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.VariableThumbSize;
            appearance151.BorderColor = System.Drawing.Color.Black;
            appearance151.ImageBackground = global::AlnoTia.Properties.Resources.ThumbH;
            appearance151.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.ThumbAppearanceHorizontal = appearance151;
            appearance153.BorderColor = System.Drawing.Color.Black;
            appearance153.ImageBackground = global::AlnoTia.Properties.Resources.Thumb2;
            appearance153.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.ThumbAppearanceVertical = appearance153;
            appearance155.ImageBackground = global::AlnoTia.Properties.Resources.scrollBarH;
            appearance155.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.TrackAppearanceHorizontal = appearance155;
            appearance157.ImageBackground = global::AlnoTia.Properties.Resources.scrollBar;
            appearance157.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
            scrollBarLook7.TrackAppearanceVertical = appearance157;
            this.grdSDConfigurationVariables.DisplayLayout.ScrollBarLook = scrollBarLook7;
            this.grdSDConfigurationVariables.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdSDConfigurationVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSDConfigurationVariables.ImageList = this.icone;
            this.grdSDConfigurationVariables.Location = new System.Drawing.Point(0, 0);
            this.grdSDConfigurationVariables.Name = "grdSDConfigurationVariables";
            this.grdSDConfigurationVariables.Size = new System.Drawing.Size(544, 365);
            this.grdSDConfigurationVariables.TabIndex = 2;
            this.grdSDConfigurationVariables.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdSDConfigurationVariables.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSDConfigurationVariables.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.AfterCellActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdSDConfigurationVariables.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdSDConfigurationVariables_AfterCellUpdate);
            this.grdSDConfigurationVariables.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSDConfigurationVariables_InitializeLayout);
            this.grdSDConfigurationVariables.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grd_CellChange);
            this.grdSDConfigurationVariables.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdSDConfigurationVariables_BeforeEnterEditMode);
            this.grdSDConfigurationVariables.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.lblSave);
            this.pnlTabs.Controls.Add(this.lblModify);
            this.pnlTabs.Controls.Add(this.lblElimina);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Controls.Add(this.wt_lblEsci);
            this.pnlTabs.Controls.Add(this.wt_caption);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(546, 32);
            this.pnlTabs.TabIndex = 40;
            // 
            // lblSave
            // 
            this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance159.Image = resources.GetObject("appearance80.Image");
            this.lblSave.Appearance = appearance159;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance163.Image = resources.GetObject("appearance81.Image");
            this.lblSave.HotTrackAppearance = appearance163;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(470, 2);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 42;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblModify
            // 
            this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance165.Image = resources.GetObject("appearance82.Image");
            this.lblModify.Appearance = appearance165;
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance167.Image = resources.GetObject("appearance83.Image");
            this.lblModify.HotTrackAppearance = appearance167;
            this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
            this.lblModify.Location = new System.Drawing.Point(470, 2);
            this.lblModify.Name = "lblModify";
            this.lblModify.Size = new System.Drawing.Size(36, 26);
            this.lblModify.TabIndex = 43;
            this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
            // 
            // lblElimina
            // 
            this.lblElimina.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance169.Image = resources.GetObject("appearance84.Image");
            this.lblElimina.Appearance = appearance169;
            this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance171.Image = resources.GetObject("appearance85.Image");
            this.lblElimina.HotTrackAppearance = appearance171;
            this.lblElimina.ImageSize = new System.Drawing.Size(33, 26);
            this.lblElimina.Location = new System.Drawing.Point(431, 2);
            this.lblElimina.Name = "lblElimina";
            this.lblElimina.Size = new System.Drawing.Size(36, 26);
            this.lblElimina.TabIndex = 41;
            this.lblElimina.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblElimina.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblElimina.Visible = false;
            this.lblElimina.Click += new System.EventHandler(this.lblElimina_Click);
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance173.Image = resources.GetObject("appearance86.Image");
            this.lblUndo.Appearance = appearance173;
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance175.Image = resources.GetObject("appearance87.Image");
            this.lblUndo.HotTrackAppearance = appearance175;
            this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
            this.lblUndo.Location = new System.Drawing.Point(394, 2);
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Size = new System.Drawing.Size(36, 26);
            this.lblUndo.TabIndex = 40;
            this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblUndo.Visible = false;
            this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
            // 
            // wt_lblEsci
            // 
            this.wt_lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance177.Image = resources.GetObject("appearance88.Image");
            this.wt_lblEsci.Appearance = appearance177;
            this.wt_lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance179.Image = resources.GetObject("appearance89.Image");
            this.wt_lblEsci.HotTrackAppearance = appearance179;
            this.wt_lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_lblEsci.Location = new System.Drawing.Point(508, 2);
            this.wt_lblEsci.Name = "wt_lblEsci";
            this.wt_lblEsci.Size = new System.Drawing.Size(33, 26);
            this.wt_lblEsci.TabIndex = 39;
            this.wt_lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance181.ForeColor = System.Drawing.Color.White;
            appearance181.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance181;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(4, 5);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(382, 20);
            this.wt_caption.TabIndex = 27;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.WrapText = false;
            // 
            // wt_StrumentoExplorer
            // 
            appearance183.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance183.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_StrumentoExplorer.Appearance = appearance183;
            this.wt_StrumentoExplorer.Controls.Add(this.wt_StrumentoContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_NoLinkContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_AllarmiContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_ConfigContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SetupContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SDCardContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_PubblicaContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_HACCPContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SDCardCustomDescription);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_ExtraMailContainer);
            this.wt_StrumentoExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraExplorerBarGroup1.Container = this.wt_StrumentoContainer;
            ultraExplorerBarGroup1.Key = "Info";
            ultraExplorerBarGroup1.Text = "Info";
            ultraExplorerBarGroup2.Container = this.wt_NoLinkContainer;
            ultraExplorerBarGroup2.Key = "NoLink";
            ultraExplorerBarGroup2.Text = "Allarme -no link-";
            ultraExplorerBarGroup3.Container = this.wt_AllarmiContainer;
            ultraExplorerBarGroup3.Key = "StrumAlarm";
            ultraExplorerBarGroup3.Text = "Allarmi strumento";
            ultraExplorerBarGroup4.Container = this.wt_ExtraMailContainer;
            ultraExplorerBarGroup4.Key = "SetupMailAllarmi";
            ultraExplorerBarGroup4.Text = "Configura contenuto mail allarmi";
            ultraExplorerBarGroup4.Visible = false;
            ultraExplorerBarGroup5.Container = this.wt_ConfigContainer;
            ultraExplorerBarGroup5.Key = "ConfigStrum";
            ultraExplorerBarGroup5.Text = "Configura Strumento";
            ultraExplorerBarGroup5.Visible = false;
            ultraExplorerBarGroup6.Container = this.wt_SetupContainer;
            ultraExplorerBarGroup6.Key = "SetupStrum";
            ultraExplorerBarGroup6.Text = "Configura Strumento";
            ultraExplorerBarGroup7.Container = this.wt_SDCardContainer;
            ultraExplorerBarGroup7.Key = "SDCARD";
            ultraExplorerBarGroup7.Text = "Info";
            ultraExplorerBarGroup8.Container = this.wt_PubblicaContainer;
            ultraExplorerBarGroup8.Key = "SHARED";
            ultraExplorerBarGroup8.Text = "Variabii condivise";
            ultraExplorerBarGroup8.Visible = false;
            ultraExplorerBarGroup9.Container = this.wt_HACCPContainer;
            ultraExplorerBarGroup9.Key = "HACCP";
            ultraExplorerBarGroup9.Text = "HACCP";
            ultraExplorerBarGroup10.Container = this.wt_SDCardCustomDescription;
            ultraExplorerBarGroup10.Key = "SDCONFIGURATION";
            ultraExplorerBarGroup10.Text = "Configura";
            ultraExplorerBarGroup10.Visible = false;
            this.wt_StrumentoExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5,
            ultraExplorerBarGroup6,
            ultraExplorerBarGroup7,
            ultraExplorerBarGroup8,
            ultraExplorerBarGroup9,
            ultraExplorerBarGroup10});
            appearance160.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance160.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance160.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance160.FontData.BoldAsString = "True";
            appearance160.FontData.Name = "sa";
            appearance160.FontData.SizeInPoints = 9F;
            appearance160.ForeColor = System.Drawing.Color.White;
            this.wt_StrumentoExplorer.GroupSettings.AppearancesSmall.HeaderAppearance = appearance160;
            appearance161.BorderColor = System.Drawing.Color.Transparent;
            appearance161.BorderColor2 = System.Drawing.Color.Transparent;
            this.wt_StrumentoExplorer.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance161;
            this.wt_StrumentoExplorer.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_StrumentoExplorer.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            this.wt_StrumentoExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.wt_StrumentoExplorer.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.wt_StrumentoExplorer.Location = new System.Drawing.Point(0, 32);
            this.wt_StrumentoExplorer.Name = "wt_StrumentoExplorer";
            this.wt_StrumentoExplorer.ShowDefaultContextMenu = false;
            this.wt_StrumentoExplorer.Size = new System.Drawing.Size(546, 637);
            this.wt_StrumentoExplorer.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.wt_StrumentoExplorer.TabIndex = 55;
            this.wt_StrumentoExplorer.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_StrumentoExplorer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(109, 283);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 56;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // pnlProgBar
            // 
            this.pnlProgBar.Location = new System.Drawing.Point(6, 81);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 36;
            this.pnlProgBar.Text = "[Formatted]";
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
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            // 
            // scrollbar
            // 
            this.scrollbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("scrollbar.ImageStream")));
            this.scrollbar.TransparentColor = System.Drawing.Color.Transparent;
            this.scrollbar.Images.SetKeyName(0, "ThumbH.bmp");
            this.scrollbar.Images.SetKeyName(1, "Thumb2.bmp");
            this.scrollbar.Images.SetKeyName(2, "scrollBarH.bmp");
            this.scrollbar.Images.SetKeyName(3, "scrollBar.bmp");
            // 
            // pnlInfoStrumento
            // 
            this.Controls.Add(this.pnlAvanzamentoComandi);
            this.Controls.Add(this.wt_StrumentoExplorer);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlInfoStrumento";
            this.Size = new System.Drawing.Size(546, 669);
            this.wt_StrumentoContainer.ResumeLayout(false);
            this.wt_StrumentoContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Porta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Nodo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Modulo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Indirizzo)).EndInit();
            this.wt_NoLinkContainer.ResumeLayout(false);
            this.wt_AllarmiContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdAlarmDelay)).EndInit();
            this.wt_ExtraMailContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdExtraMailSetup)).EndInit();
            this.wt_ConfigContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdConfigStrum)).EndInit();
            this.wt_SetupContainer.ResumeLayout(false);
            this.pnlConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSetupStrum)).EndInit();
            this.pnlCorrente.ResumeLayout(false);
            this.pnlCorrente.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_20mA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_4mA)).EndInit();
            this.wt_SDCardContainer.ResumeLayout(false);
            this.wt_SDCardContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_SDModulo)).EndInit();
            this.wt_PubblicaContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdPubblicaDati)).EndInit();
            this.wt_HACCPContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdHACCPMeasures)).EndInit();
            this.wt_SDCardCustomDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSDConfigurationVariables)).EndInit();
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_StrumentoExplorer)).EndInit();
            this.wt_StrumentoExplorer.ResumeLayout(false);
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
