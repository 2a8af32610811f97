using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoTia.ctrl;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win;

namespace AlnoTia.pnl
{
    partial class pnlInfoStrumento
    {
        #region COMPONENT DESIGNER GENERATED CODE
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance118 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance121 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlnoTia.pnl.pnlInfoStrumento));
            Infragistics.Win.Appearance appearance119 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance120 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance124 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance126 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance128 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance125 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance127 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance129 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance130 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance132 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance131 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance134 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook5 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook6 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup8 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup9 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            this.wt_StrumentoContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_ModBusProtocol = new AlnoTia.ctrl.wt_CheckAttribute();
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
            this.wt_StrumentoContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Porta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Nodo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Modulo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Indirizzo)).BeginInit();
            this.wt_NoLinkContainer.SuspendLayout();
            this.wt_AllarmiContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAlarmDelay)).BeginInit();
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
            this.wt_StrumentoContainer.Controls.Add(this.wt_ModBusProtocol);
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
            this.wt_StrumentoContainer.Location = new System.Drawing.Point(1, 28);
            this.wt_StrumentoContainer.Name = "wt_StrumentoContainer";
            this.wt_StrumentoContainer.Size = new System.Drawing.Size(544, 392);
            this.wt_StrumentoContainer.TabIndex = 0;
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
            this.wt_ModBusProtocol.TRUEValue = "";
            this.wt_ModBusProtocol.Value = ((object)(false));
            // 
            // lblModBusProtocol
            // 
            appearance118.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance118.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance118.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance118.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance118.TextHAlignAsString = "Right";
            appearance118.TextVAlignAsString = "Middle";
            this.lblModBusProtocol.Appearance = appearance118;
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
            this.wt_Note.Location = new System.Drawing.Point(122, 212);
            this.wt_Note.MaxLength = 32767;
            this.wt_Note.MultilineText = true;
            this.wt_Note.Name = "wt_Note";
            this.wt_Note.PasswordChar = '\0';
            this.wt_Note.Required = false;
            this.wt_Note.Size = new System.Drawing.Size(408, 164);
            this.wt_Note.StringValue = "";
            this.wt_Note.TabIndex = 68;
            this.wt_Note.TextWidth = 408;
            this.wt_Note.Value = "";
            this.wt_Note.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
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
            this.wt_Abilitato.TRUEValue = "";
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
            this.wt_MOD.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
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
            this.wt_Descri.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
            // 
            // wt_Porta
            // 
            appearance121.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Porta.Appearance = appearance121;
            this.wt_Porta.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Porta.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.wt_Porta.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Porta.Editable = true;
            this.wt_Porta.EditLock = false;
            this.wt_Porta.Location = new System.Drawing.Point(122, 30);
            this.wt_Porta.Name = "wt_Porta";
            this.wt_Porta.Required = true;
            this.wt_Porta.SelectedValue = ((object)(resources.GetObject("wt_Porta.SelectedValue")));
            this.wt_Porta.Size = new System.Drawing.Size(408, 21);
            this.wt_Porta.StringValue = "";
            this.wt_Porta.TabIndex = 65;
            this.wt_Porta.ValueChanged += new System.EventHandler(this.wt_Porta_ValueChanged);
            // 
            // wt_Nodo
            // 
            appearance119.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Nodo.Appearance = appearance119;
            this.wt_Nodo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Nodo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.wt_Nodo.Editable = true;
            this.wt_Nodo.EditLock = true;
            this.wt_Nodo.Location = new System.Drawing.Point(122, 4);
            this.wt_Nodo.Name = "wt_Nodo";
            this.wt_Nodo.ReadOnly = true;
            this.wt_Nodo.Required = true;
            this.wt_Nodo.SelectedValue = ((object)(resources.GetObject("wt_Nodo.SelectedValue")));
            this.wt_Nodo.Size = new System.Drawing.Size(408, 21);
            this.wt_Nodo.StringValue = "";
            this.wt_Nodo.TabIndex = 63;
            // 
            // wt_Modulo
            // 
            this.wt_Modulo.AlwaysInEditMode = true;
            appearance120.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Modulo.Appearance = appearance120;
            this.wt_Modulo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Modulo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.wt_Modulo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Modulo.Editable = true;
            this.wt_Modulo.EditLock = true;
            this.wt_Modulo.Location = new System.Drawing.Point(122, 56);
            this.wt_Modulo.Name = "wt_Modulo";
            this.wt_Modulo.Required = true;
            this.wt_Modulo.SelectedValue = ((object)(resources.GetObject("wt_Modulo.SelectedValue")));
            this.wt_Modulo.Size = new System.Drawing.Size(408, 21);
            this.wt_Modulo.StringValue = "";
            this.wt_Modulo.TabIndex = 62;
            this.wt_Modulo.ValueChanged += new System.EventHandler(this.wt_Modulo_ValueChanged);
            // 
            // lblIndirizzo
            // 
            appearance124.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance124.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance124.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance124.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance124.TextHAlignAsString = "Right";
            appearance124.TextVAlignAsString = "Middle";
            this.lblIndirizzo.Appearance = appearance124;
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
            appearance126.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance126.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance126.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance126.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance126.TextHAlignAsString = "Right";
            appearance126.TextVAlignAsString = "Middle";
            this.lblPorta.Appearance = appearance126;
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
            appearance128.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance128.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance128.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance128.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance128.TextHAlignAsString = "Right";
            appearance128.TextVAlignAsString = "Middle";
            this.lblModulo.Appearance = appearance128;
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
            appearance125.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance125.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance125.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance125.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance125.TextHAlignAsString = "Right";
            appearance125.TextVAlignAsString = "Middle";
            this.lblMOD.Appearance = appearance125;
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
            appearance127.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance127.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance127.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance127.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance127.TextHAlignAsString = "Right";
            appearance127.TextVAlignAsString = "Middle";
            this.lblNodo.Appearance = appearance127;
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
            appearance129.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance129.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance129.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance129.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance129.TextHAlignAsString = "Right";
            appearance129.TextVAlignAsString = "Middle";
            this.lblDescri.Appearance = appearance129;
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
            appearance130.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance130.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance130.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance130.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance130.TextHAlignAsString = "Right";
            appearance130.TextVAlignAsString = "Middle";
            this.lblAbilitato.Appearance = appearance130;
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
            appearance132.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance132.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance132.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance132.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance132.TextHAlignAsString = "Right";
            appearance132.TextVAlignAsString = "Middle";
            this.lblNote.Appearance = appearance132;
            this.lblNote.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNote.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNote.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNote.Location = new System.Drawing.Point(4, 212);
            this.lblNote.Name = "lblNote";
            this.lblNote.Padding = new System.Drawing.Size(4, 0);
            this.lblNote.Size = new System.Drawing.Size(114, 21);
            this.lblNote.TabIndex = 59;
            this.lblNote.Text = "Note";
            // 
            // wt_Indirizzo
            // 
            appearance131.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Indirizzo.Appearance = appearance131;
            this.wt_Indirizzo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_Indirizzo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.wt_Indirizzo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.wt_Indirizzo.Editable = true;
            this.wt_Indirizzo.EditLock = false;
            this.wt_Indirizzo.Location = new System.Drawing.Point(122, 82);
            this.wt_Indirizzo.Name = "wt_Indirizzo";
            this.wt_Indirizzo.Required = true;
            this.wt_Indirizzo.SelectedValue = ((object)(resources.GetObject("wt_Indirizzo.SelectedValue")));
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
            this.wt_NoLinkContainer.Size = new System.Drawing.Size(544, 343);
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
            this.wt_DelayNoLink.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(this.wt_DelayNoLink_txtEditDoneEvent);
            // 
            // lbl_DelayNoLink
            // 
            appearance134.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance134.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance134.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance134.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance134.TextHAlignAsString = "Right";
            appearance134.TextVAlignAsString = "Middle";
            this.lbl_DelayNoLink.Appearance = appearance134;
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
            this.wt_AllarmiContainer.Size = new System.Drawing.Size(544, 343);
            this.wt_AllarmiContainer.TabIndex = 2;
            this.wt_AllarmiContainer.Visible = false;
            // 
            // grdAlarmDelay
            // 
            this.grdAlarmDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAlarmDelay.Cursor = System.Windows.Forms.Cursors.Default;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdAlarmDelay.DisplayLayout.Appearance = appearance1;
            this.grdAlarmDelay.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdAlarmDelay.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdAlarmDelay.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdAlarmDelay.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdAlarmDelay.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance2.BorderColor = System.Drawing.Color.Transparent;
            appearance2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearance = appearance2;
            appearance3.BorderColor = System.Drawing.Color.Transparent;
            appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance3;
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceVertical = appearance4;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance5.BorderColor = System.Drawing.Color.Black;
            appearance5.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Black;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceVertical = appearance6;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceHorizontal = appearance7;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceVertical = appearance8;
            this.grdAlarmDelay.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdAlarmDelay.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdAlarmDelay.ImageList = this.icone;
            this.grdAlarmDelay.Location = new System.Drawing.Point(4, 2);
            this.grdAlarmDelay.Name = "grdAlarmDelay";
            this.grdAlarmDelay.Size = new System.Drawing.Size(536, 338);
            this.grdAlarmDelay.TabIndex = 0;
            this.grdAlarmDelay.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdAlarmDelay.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdAlarmDelay.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdAlarmDelay.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdAlarmDelay_BeforeEnterEditMode);
            this.grdAlarmDelay.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdAlarmDelay_InitializeLayout);
            this.grdAlarmDelay.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdAlarmDelay_AfterCellUpdate);
            this.grdAlarmDelay.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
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
            // wt_ConfigContainer
            // 
            this.wt_ConfigContainer.Controls.Add(this.grdConfigStrum);
            this.wt_ConfigContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_ConfigContainer.Name = "wt_ConfigContainer";
            this.wt_ConfigContainer.Size = new System.Drawing.Size(544, 370);
            this.wt_ConfigContainer.TabIndex = 3;
            this.wt_ConfigContainer.Visible = false;
            // 
            // grdConfigStrum
            // 
            this.grdConfigStrum.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdConfigStrum.Cursor = System.Windows.Forms.Cursors.Default;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance9.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdConfigStrum.DisplayLayout.Appearance = appearance9;
            this.grdConfigStrum.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdConfigStrum.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdConfigStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdConfigStrum.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdConfigStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdConfigStrum.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdConfigStrum.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance10.BorderColor = System.Drawing.Color.Transparent;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearance = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceHorizontal = appearance11;
            appearance12.BorderColor = System.Drawing.Color.Transparent;
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceVertical = appearance12;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance13.BorderColor = System.Drawing.Color.Black;
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceHorizontal = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Black;
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceVertical = appearance14;
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.TrackAppearanceHorizontal = appearance15;
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.TrackAppearanceVertical = appearance16;
            this.grdConfigStrum.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdConfigStrum.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdConfigStrum.ImageList = this.icone;
            this.grdConfigStrum.Location = new System.Drawing.Point(4, 3);
            this.grdConfigStrum.Name = "grdConfigStrum";
            this.grdConfigStrum.Size = new System.Drawing.Size(536, 365);
            this.grdConfigStrum.TabIndex = 1;
            this.grdConfigStrum.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdConfigStrum.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdConfigStrum.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdConfigStrum_BeforeEnterEditMode);
            this.grdConfigStrum.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdConfigStrum_InitializeLayout);
            this.grdConfigStrum.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdConfigStrum_CellListSelect);
            this.grdConfigStrum.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdConfigStrum_AfterCellUpdate);
            this.grdConfigStrum.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdConfigStrum.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_SetupContainer
            // 
            this.wt_SetupContainer.Controls.Add(this.pnlConfig);
            this.wt_SetupContainer.Controls.Add(this.pnlCorrente);
            this.wt_SetupContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SetupContainer.Name = "wt_SetupContainer";
            this.wt_SetupContainer.Size = new System.Drawing.Size(544, 370);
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
            this.pnlConfig.Size = new System.Drawing.Size(544, 308);
            this.pnlConfig.TabIndex = 70;
            // 
            // grdSpinEditor
            // 
            this.grdSpinEditor.Decimanli = 0;
            this.grdSpinEditor.GridContainer = null;
            this.grdSpinEditor.Location = new System.Drawing.Point(46, 34);
            this.grdSpinEditor.MaxVal = 0;
            this.grdSpinEditor.MinVal = 0;
            this.grdSpinEditor.Name = "grdSpinEditor";
            this.grdSpinEditor.Size = new System.Drawing.Size(196, 21);
            this.grdSpinEditor.Step = 0;
            this.grdSpinEditor.TabIndex = 44;
            this.grdSpinEditor.ValoreCambiato += new ctrl.wt_Spin.ValoreCambiatoEvent(this.grdSpinEditor_ValoreCambiato);
            // 
            // grdSetupStrum
            // 
            this.grdSetupStrum.Cursor = System.Windows.Forms.Cursors.Default;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance17.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSetupStrum.DisplayLayout.Appearance = appearance17;
            this.grdSetupStrum.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdSetupStrum.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSetupStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSetupStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSetupStrum.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance18.BackColor = System.Drawing.Color.Transparent;
            scrollBarLook3.ButtonAppearance = appearance18;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            this.grdSetupStrum.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdSetupStrum.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdSetupStrum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSetupStrum.ImageList = this.icone;
            this.grdSetupStrum.Location = new System.Drawing.Point(0, 0);
            this.grdSetupStrum.Name = "grdSetupStrum";
            this.grdSetupStrum.Size = new System.Drawing.Size(544, 308);
            this.grdSetupStrum.TabIndex = 2;
            this.grdSetupStrum.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdSetupStrum.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSetupStrum.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSetupStrum.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdSetupStrum_BeforeEnterEditMode);
            this.grdSetupStrum.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdSetupStrum_AfterRowResize);
            this.grdSetupStrum.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSetupStrum_InitializeLayout);
            this.grdSetupStrum.AfterColRegionSize += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSetupStrum_AfterColRegionSize);
            this.grdSetupStrum.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grdSetupStrum_AfterColPosChanged);
            this.grdSetupStrum.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdSetupStrum.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdSetupStrum_InitializeRow);
            this.grdSetupStrum.AfterRowRegionSize += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSetupStrumi_AfterRowRegionSize);
            this.grdSetupStrum.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdSetupStrum_AfterRowRegionScroll);
            this.grdSetupStrum.AfterColRegionScroll += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdSetupStrum_AfterColRegionScroll);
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
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance19.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.TextHAlignAsString = "Right";
            appearance19.TextVAlignAsString = "Middle";
            this.wt_lbl4mA.Appearance = appearance19;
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
            appearance20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance20.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance20.TextHAlignAsString = "Right";
            appearance20.TextVAlignAsString = "Middle";
            this.wt_lbl20mA.Appearance = appearance20;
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
            this.wt_SDCardContainer.Size = new System.Drawing.Size(544, 343);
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
            this.wt_SDIsSDCard.TRUEValue = "";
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
            appearance21.BackColor = System.Drawing.Color.LightYellow;
            this.wt_SDModulo.Appearance = appearance21;
            this.wt_SDModulo.BackColor = System.Drawing.Color.LightYellow;
            this.wt_SDModulo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.wt_SDModulo.Editable = true;
            this.wt_SDModulo.EditLock = true;
            this.wt_SDModulo.Location = new System.Drawing.Point(122, 2);
            this.wt_SDModulo.Name = "wt_SDModulo";
            this.wt_SDModulo.Required = true;
            this.wt_SDModulo.SelectedValue = ((object)(resources.GetObject("wt_SDModulo.SelectedValue")));
            this.wt_SDModulo.Size = new System.Drawing.Size(408, 21);
            this.wt_SDModulo.StringValue = "";
            this.wt_SDModulo.TabIndex = 76;
            // 
            // lblSDNote
            // 
            appearance22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance22.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance22.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance22.TextHAlignAsString = "Right";
            appearance22.TextVAlignAsString = "Middle";
            this.lblSDNote.Appearance = appearance22;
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
            appearance23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance23.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance23.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance23.TextHAlignAsString = "Right";
            appearance23.TextVAlignAsString = "Middle";
            this.lblSDNrSerie.Appearance = appearance23;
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
            appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance24.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance24.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance24.TextHAlignAsString = "Right";
            appearance24.TextVAlignAsString = "Middle";
            this.lblSDModulo.Appearance = appearance24;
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
            appearance25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance25.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance25.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance25.TextHAlignAsString = "Right";
            appearance25.TextVAlignAsString = "Middle";
            this.lblSDIsSDCard.Appearance = appearance25;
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
            appearance26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance26.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance26.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance26.TextHAlignAsString = "Right";
            appearance26.TextVAlignAsString = "Middle";
            this.lblSDDEscri.Appearance = appearance26;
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
            this.wt_PubblicaContainer.Size = new System.Drawing.Size(544, 343);
            this.wt_PubblicaContainer.TabIndex = 6;
            this.wt_PubblicaContainer.Visible = false;
            // 
            // grdPubblicaDati
            // 
            this.grdPubblicaDati.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdPubblicaDati.Cursor = System.Windows.Forms.Cursors.Default;
            appearance27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance27.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance27.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance27.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance27.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance27.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdPubblicaDati.DisplayLayout.Appearance = appearance27;
            this.grdPubblicaDati.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdPubblicaDati.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdPubblicaDati.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdPubblicaDati.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdPubblicaDati.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance28.BorderColor = System.Drawing.Color.Transparent;
            appearance28.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance42.ImageBackground")));
            appearance28.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ButtonAppearance = appearance28;
            appearance29.BorderColor = System.Drawing.Color.Transparent;
            appearance29.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance43.ImageBackground")));
            appearance29.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ButtonAppearanceHorizontal = appearance29;
            appearance30.BorderColor = System.Drawing.Color.Transparent;
            appearance30.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance44.ImageBackground")));
            appearance30.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ButtonAppearanceVertical = appearance30;
            scrollBarLook4.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance31.BorderColor = System.Drawing.Color.Black;
            appearance31.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance45.ImageBackground")));
            appearance31.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ThumbAppearanceHorizontal = appearance31;
            appearance32.BorderColor = System.Drawing.Color.Black;
            appearance32.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance46.ImageBackground")));
            appearance32.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ThumbAppearanceVertical = appearance32;
            appearance33.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance47.ImageBackground")));
            appearance33.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.TrackAppearanceHorizontal = appearance33;
            appearance34.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance48.ImageBackground")));
            appearance34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.TrackAppearanceVertical = appearance34;
            this.grdPubblicaDati.DisplayLayout.ScrollBarLook = scrollBarLook4;
            this.grdPubblicaDati.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdPubblicaDati.ImageList = this.icone;
            this.grdPubblicaDati.Location = new System.Drawing.Point(4, 2);
            this.grdPubblicaDati.Name = "grdPubblicaDati";
            this.grdPubblicaDati.Size = new System.Drawing.Size(536, 365);
            this.grdPubblicaDati.TabIndex = 1;
            this.grdPubblicaDati.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdPubblicaDati.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdPubblicaDati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdPubblicaDati.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdPubblicaDati_BeforeEnterEditMode);
            this.grdPubblicaDati.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdPubblicaDati_InitializeLayout);
            this.grdPubblicaDati.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdAlarmDelay_AfterCellUpdate);
            this.grdPubblicaDati.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.grdPubblicaDati.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdPubblicaDati_CellChange);
            this.grdPubblicaDati.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // wt_HACCPContainer
            // 
            this.wt_HACCPContainer.Controls.Add(this.grdHACCPMeasures);
            this.wt_HACCPContainer.Controls.Add(this.wt_HACCPEnabled);
            this.wt_HACCPContainer.Controls.Add(this.lblHACCPEnabled);
            this.wt_HACCPContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_HACCPContainer.Name = "wt_HACCPContainer";
            this.wt_HACCPContainer.Size = new System.Drawing.Size(544, 343);
            this.wt_HACCPContainer.TabIndex = 7;
            this.wt_HACCPContainer.Visible = false;
            // 
            // grdHACCPMeasures
            // 
            this.grdHACCPMeasures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdHACCPMeasures.Cursor = System.Windows.Forms.Cursors.Default;
            appearance35.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance35.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance35.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance35.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance35.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance35.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdHACCPMeasures.DisplayLayout.Appearance = appearance35;
            this.grdHACCPMeasures.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdHACCPMeasures.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdHACCPMeasures.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdHACCPMeasures.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance36.BorderColor = System.Drawing.Color.Transparent;
            appearance36.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ButtonAppearance = appearance36;
            appearance37.BorderColor = System.Drawing.Color.Transparent;
            appearance37.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ButtonAppearanceHorizontal = appearance37;
            appearance38.BorderColor = System.Drawing.Color.Transparent;
            appearance38.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ButtonAppearanceVertical = appearance38;
            scrollBarLook5.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance39.BorderColor = System.Drawing.Color.Black;
            appearance39.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ThumbAppearanceHorizontal = appearance39;
            appearance40.BorderColor = System.Drawing.Color.Black;
            appearance40.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ThumbAppearanceVertical = appearance40;
            appearance41.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.TrackAppearanceHorizontal = appearance41;
            appearance42.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.TrackAppearanceVertical = appearance42;
            this.grdHACCPMeasures.DisplayLayout.ScrollBarLook = scrollBarLook5;
            this.grdHACCPMeasures.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdHACCPMeasures.ImageList = this.icone;
            this.grdHACCPMeasures.Location = new System.Drawing.Point(4, 28);
            this.grdHACCPMeasures.Name = "grdHACCPMeasures";
            this.grdHACCPMeasures.Size = new System.Drawing.Size(536, 313);
            this.grdHACCPMeasures.TabIndex = 84;
            this.grdHACCPMeasures.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdHACCPMeasures.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdHACCPMeasures.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdHACCPMeasures.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdHACCPMeasures_BeforeEnterEditMode);
            this.grdHACCPMeasures.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdHACCPMeasures_InitializeLayout);
            this.grdHACCPMeasures.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdHACCPMeasures_AfterCellUpdate);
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
            this.wt_HACCPEnabled.TRUEValue = "";
            this.wt_HACCPEnabled.Value = ((object)(false));
            this.wt_HACCPEnabled.CheckedChanged += new System.EventHandler(this.wt_HACCPEnabled_CheckedChanged);
            // 
            // lblHACCPEnabled
            // 
            appearance43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance43.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(183)))));
            appearance43.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance43.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance43.TextHAlignAsString = "Right";
            appearance43.TextVAlignAsString = "Middle";
            this.lblHACCPEnabled.Appearance = appearance43;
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
            this.wt_SDCardCustomDescription.Size = new System.Drawing.Size(544, 343);
            this.wt_SDCardCustomDescription.TabIndex = 8;
            this.wt_SDCardCustomDescription.Visible = false;
            // 
            // grdSDConfigurationVariables
            // 
            this.grdSDConfigurationVariables.Cursor = System.Windows.Forms.Cursors.Default;
            appearance44.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance44.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance44.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance44.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance44.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance44.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSDConfigurationVariables.DisplayLayout.Appearance = appearance44;
            this.grdSDConfigurationVariables.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSDConfigurationVariables.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSDConfigurationVariables.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSDConfigurationVariables.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance45.BorderColor = System.Drawing.Color.Transparent;
            appearance45.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ButtonAppearance = appearance45;
            appearance46.BorderColor = System.Drawing.Color.Transparent;
            appearance46.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ButtonAppearanceHorizontal = appearance46;
            appearance47.BorderColor = System.Drawing.Color.Transparent;
            appearance47.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ButtonAppearanceVertical = appearance47;
            scrollBarLook6.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance48.BorderColor = System.Drawing.Color.Black;
            appearance48.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ThumbAppearanceHorizontal = appearance48;
            appearance49.BorderColor = System.Drawing.Color.Black;
            appearance49.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ThumbAppearanceVertical = appearance49;
            appearance50.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.TrackAppearanceHorizontal = appearance50;
            appearance51.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.TrackAppearanceVertical = appearance51;
            this.grdSDConfigurationVariables.DisplayLayout.ScrollBarLook = scrollBarLook6;
            this.grdSDConfigurationVariables.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdSDConfigurationVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSDConfigurationVariables.ImageList = this.icone;
            this.grdSDConfigurationVariables.Location = new System.Drawing.Point(0, 0);
            this.grdSDConfigurationVariables.Name = "grdSDConfigurationVariables";
            this.grdSDConfigurationVariables.Size = new System.Drawing.Size(544, 343);
            this.grdSDConfigurationVariables.TabIndex = 2;
            this.grdSDConfigurationVariables.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdSDConfigurationVariables.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSDConfigurationVariables.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSDConfigurationVariables.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdSDConfigurationVariables_BeforeEnterEditMode);
            this.grdSDConfigurationVariables.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSDConfigurationVariables_InitializeLayout);
            this.grdSDConfigurationVariables.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdSDConfigurationVariables_AfterCellUpdate);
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
            appearance52.Image = ((object)(resources.GetObject("appearance66.Image")));
            this.lblSave.Appearance = appearance52;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance53.Image = ((object)(resources.GetObject("appearance67.Image")));
            this.lblSave.HotTrackAppearance = appearance53;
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
            appearance54.Image = ((object)(resources.GetObject("appearance68.Image")));
            this.lblModify.Appearance = appearance54;
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance55.Image = ((object)(resources.GetObject("appearance69.Image")));
            this.lblModify.HotTrackAppearance = appearance55;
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
            appearance56.Image = ((object)(resources.GetObject("appearance70.Image")));
            this.lblElimina.Appearance = appearance56;
            this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance57.Image = ((object)(resources.GetObject("appearance71.Image")));
            this.lblElimina.HotTrackAppearance = appearance57;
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
            appearance58.Image = ((object)(resources.GetObject("appearance72.Image")));
            this.lblUndo.Appearance = appearance58;
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance59.Image = ((object)(resources.GetObject("appearance73.Image")));
            this.lblUndo.HotTrackAppearance = appearance59;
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
            appearance60.Image = ((object)(resources.GetObject("appearance74.Image")));
            this.wt_lblEsci.Appearance = appearance60;
            this.wt_lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance61.Image = ((object)(resources.GetObject("appearance75.Image")));
            this.wt_lblEsci.HotTrackAppearance = appearance61;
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
            appearance62.ForeColor = System.Drawing.Color.White;
            appearance62.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance62;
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
            appearance63.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance63.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_StrumentoExplorer.Appearance = appearance63;
            this.wt_StrumentoExplorer.Controls.Add(this.wt_StrumentoContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_NoLinkContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_AllarmiContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_ConfigContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SetupContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SDCardContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_PubblicaContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_HACCPContainer);
            this.wt_StrumentoExplorer.Controls.Add(this.wt_SDCardCustomDescription);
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
            ultraExplorerBarGroup4.Container = this.wt_ConfigContainer;
            ultraExplorerBarGroup4.Key = "ConfigStrum";
            ultraExplorerBarGroup4.Text = "Configura Strumento";
            ultraExplorerBarGroup4.Visible = false;
            ultraExplorerBarGroup5.Container = this.wt_SetupContainer;
            ultraExplorerBarGroup5.Key = "SetupStrum";
            ultraExplorerBarGroup5.Text = "Configura Strumento";
            ultraExplorerBarGroup6.Container = this.wt_SDCardContainer;
            ultraExplorerBarGroup6.Key = "SDCARD";
            ultraExplorerBarGroup6.Text = "Info";
            ultraExplorerBarGroup7.Container = this.wt_PubblicaContainer;
            ultraExplorerBarGroup7.Key = "SHARED";
            ultraExplorerBarGroup7.Text = "Variabii condivise";
            ultraExplorerBarGroup7.Visible = false;
            ultraExplorerBarGroup8.Container = this.wt_HACCPContainer;
            ultraExplorerBarGroup8.Key = "HACCP";
            ultraExplorerBarGroup8.Text = "HACCP";
            ultraExplorerBarGroup9.Container = this.wt_SDCardCustomDescription;
            ultraExplorerBarGroup9.Key = "SDCONFIGURATION";
            ultraExplorerBarGroup9.Text = "Configura";
            ultraExplorerBarGroup9.Visible = false;
            this.wt_StrumentoExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5,
            ultraExplorerBarGroup6,
            ultraExplorerBarGroup7,
            ultraExplorerBarGroup8,
            ultraExplorerBarGroup9});
            appearance64.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance64.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance64.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop20;
            appearance64.FontData.BoldAsString = "True";
            appearance64.FontData.Name = "sa";
            appearance64.FontData.SizeInPoints = 9F;
            appearance64.ForeColor = System.Drawing.Color.White;
            this.wt_StrumentoExplorer.GroupSettings.AppearancesSmall.HeaderAppearance = appearance64;
            appearance65.BorderColor = System.Drawing.Color.Transparent;
            appearance65.BorderColor2 = System.Drawing.Color.Transparent;
            this.wt_StrumentoExplorer.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance65;
            this.wt_StrumentoExplorer.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_StrumentoExplorer.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            this.wt_StrumentoExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.wt_StrumentoExplorer.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.wt_StrumentoExplorer.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.OutlookNavigationPane;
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
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.WindowsXP;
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
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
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
        #endregion
    }
}
