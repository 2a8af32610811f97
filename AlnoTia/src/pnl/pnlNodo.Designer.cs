namespace AlnoTia.pnl
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinExplorerBar;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinScrollBar;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AlnoTia.ctrl;

    public partial class pnlNodo : wt_panel
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook5 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook6 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlNodo));
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            this.wt_Nodo_InfoContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_EvVeloci = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_EvLenti = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Nome = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Descri = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Abilitato = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Salva = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Attesa = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Intertempo = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Refresh = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblEvVeloci = new Infragistics.Win.Misc.UltraLabel();
            this.lblAbilitato = new Infragistics.Win.Misc.UltraLabel();
            this.lblEvLenti = new Infragistics.Win.Misc.UltraLabel();
            this.lblNome = new Infragistics.Win.Misc.UltraLabel();
            this.lblDescri = new Infragistics.Win.Misc.UltraLabel();
            this.lblSalva = new Infragistics.Win.Misc.UltraLabel();
            this.lblAttesa = new Infragistics.Win.Misc.UltraLabel();
            this.lblIntertempo = new Infragistics.Win.Misc.UltraLabel();
            this.lbRefreshl = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Nodo_PorteContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.grdElencoBitStop = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdElencoParity = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdElencoDataBit = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdElencoBaudRate = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdElencoPorte = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.wt_ElencoPorte = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.wt_NetWizard = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.btnLoadNet = new Infragistics.Win.Misc.UltraButton();
            this.lblLoadNet = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Nodo_AllarmiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.btnTest = new Infragistics.Win.Misc.UltraButton();
            this.lblTWMARitardo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_TWMARitardo = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_TWMARele = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_TWMAPorta = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_TWMANodo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.lblTWMAIndirizzo = new Infragistics.Win.Misc.UltraLabel();
            this.lblTWMAPorta = new Infragistics.Win.Misc.UltraLabel();
            this.lblTWMANodo = new Infragistics.Win.Misc.UltraLabel();
            this.lblTWMARele = new Infragistics.Win.Misc.UltraLabel();
            this.wt_TWMAIndirizzo = new AlnoTia.ctrl.wt_ComboAttribute();
            this.wt_Nodo_DebugContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_DebugSerialPort = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblDebugSerialPort = new Infragistics.Win.Misc.UltraLabel();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.lblModify = new Infragistics.Win.Misc.UltraLabel();
            this.lblSave = new Infragistics.Win.Misc.UltraLabel();
            this.lblElimina = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new System.Windows.Forms.ToolTip(this.components);
            this.wt_NodoExplorer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.wt_Nodo_InfoContainer.SuspendLayout();
            this.wt_Nodo_PorteContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoBitStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoParity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoDataBit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoBaudRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoPorte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoPorte)).BeginInit();
            this.wt_NetWizard.SuspendLayout();
            this.wt_Nodo_AllarmiContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMAPorta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMANodo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMAIndirizzo)).BeginInit();
            this.wt_Nodo_DebugContainer.SuspendLayout();
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_NodoExplorer)).BeginInit();
            this.wt_NodoExplorer.SuspendLayout();
            this.SuspendLayout();
            // 
            // wt_Nodo_InfoContainer
            // 
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_EvVeloci);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_EvLenti);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Nome);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Descri);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Abilitato);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Salva);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Attesa);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Intertempo);
            this.wt_Nodo_InfoContainer.Controls.Add(this.wt_Refresh);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblEvVeloci);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblAbilitato);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblEvLenti);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblNome);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblDescri);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblSalva);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblAttesa);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lblIntertempo);
            this.wt_Nodo_InfoContainer.Controls.Add(this.lbRefreshl);
            this.wt_Nodo_InfoContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_InfoContainer.Name = "wt_Nodo_InfoContainer";
            this.wt_Nodo_InfoContainer.Size = new System.Drawing.Size(544, 237);
            this.wt_Nodo_InfoContainer.TabIndex = 0;
            this.wt_Nodo_InfoContainer.Visible = false;
            // 
            // wt_EvVeloci
            // 
            this.wt_EvVeloci.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_EvVeloci.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_EvVeloci.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_EvVeloci.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_EvVeloci.Editable = true;
            this.wt_EvVeloci.EditLock = false;
            this.wt_EvVeloci.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_EvVeloci.Location = new System.Drawing.Point(186, 85);
            this.wt_EvVeloci.MaxLength = 32;
            this.wt_EvVeloci.MultilineText = false;
            this.wt_EvVeloci.Name = "wt_EvVeloci";
            this.wt_EvVeloci.PasswordChar = '\0';
            this.wt_EvVeloci.Required = true;
            this.wt_EvVeloci.Size = new System.Drawing.Size(84, 21);
            this.wt_EvVeloci.StringValue = "0";
            this.wt_EvVeloci.TabIndex = 53;
            this.wt_EvVeloci.TextWidth = 83;
            this.wt_EvVeloci.Value = "0";
            // 
            // wt_EvLenti
            // 
            this.wt_EvLenti.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_EvLenti.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_EvLenti.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_EvLenti.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_EvLenti.Editable = true;
            this.wt_EvLenti.EditLock = false;
            this.wt_EvLenti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_EvLenti.Location = new System.Drawing.Point(186, 59);
            this.wt_EvLenti.MaxLength = 32;
            this.wt_EvLenti.MultilineText = false;
            this.wt_EvLenti.Name = "wt_EvLenti";
            this.wt_EvLenti.PasswordChar = '\0';
            this.wt_EvLenti.Required = true;
            this.wt_EvLenti.Size = new System.Drawing.Size(84, 21);
            this.wt_EvLenti.StringValue = "0";
            this.wt_EvLenti.TabIndex = 45;
            this.wt_EvLenti.TextWidth = 83;
            this.wt_EvLenti.Value = "0";
            // 
            // wt_Nome
            // 
            this.wt_Nome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nome.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nome.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Nome.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Nome.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Nome.Editable = true;
            this.wt_Nome.EditLock = false;
            this.wt_Nome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Nome.Location = new System.Drawing.Point(186, 5);
            this.wt_Nome.MaxLength = 255;
            this.wt_Nome.MultilineText = false;
            this.wt_Nome.Name = "wt_Nome";
            this.wt_Nome.PasswordChar = '\0';
            this.wt_Nome.Required = true;
            this.wt_Nome.Size = new System.Drawing.Size(352, 21);
            this.wt_Nome.StringValue = "ultraTextEditor1";
            this.wt_Nome.TabIndex = 43;
            this.wt_Nome.TextWidth = 351;
            this.wt_Nome.Value = "ultraTextEditor1";
            // 
            // wt_Descri
            // 
            this.wt_Descri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Descri.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Descri.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Descri.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Descri.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Descri.Editable = true;
            this.wt_Descri.EditLock = false;
            this.wt_Descri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Descri.Location = new System.Drawing.Point(186, 33);
            this.wt_Descri.MaxLength = 255;
            this.wt_Descri.MultilineText = false;
            this.wt_Descri.Name = "wt_Descri";
            this.wt_Descri.PasswordChar = '\0';
            this.wt_Descri.Required = true;
            this.wt_Descri.Size = new System.Drawing.Size(352, 21);
            this.wt_Descri.StringValue = "ultraTextEditor1";
            this.wt_Descri.TabIndex = 42;
            this.wt_Descri.TextWidth = 351;
            this.wt_Descri.Value = "ultraTextEditor1";
            // 
            // wt_Abilitato
            // 
            this.wt_Abilitato.BackColor = System.Drawing.Color.Transparent;
            this.wt_Abilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Abilitato.CheckValue = "False";
            this.wt_Abilitato.EditLock = false;
            this.wt_Abilitato.Location = new System.Drawing.Point(186, 221);
            this.wt_Abilitato.Name = "wt_Abilitato";
            this.wt_Abilitato.Size = new System.Drawing.Size(16, 20);
            this.wt_Abilitato.TabIndex = 47;
            this.wt_Abilitato.TRUEValue = "S";
            this.wt_Abilitato.Value = false;
            this.wt_Abilitato.CheckStateChanged += new System.EventHandler(this.wt_Abilitato_CheckStateChanged);
            // 
            // wt_Salva
            // 
            this.wt_Salva.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Salva.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Salva.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Salva.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Salva.Editable = true;
            this.wt_Salva.EditLock = false;
            this.wt_Salva.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Salva.Location = new System.Drawing.Point(186, 113);
            this.wt_Salva.MaxLength = 32;
            this.wt_Salva.MultilineText = false;
            this.wt_Salva.Name = "wt_Salva";
            this.wt_Salva.PasswordChar = '\0';
            this.wt_Salva.Required = true;
            this.wt_Salva.Size = new System.Drawing.Size(84, 21);
            this.wt_Salva.StringValue = "0";
            this.wt_Salva.TabIndex = 54;
            this.wt_Salva.TextWidth = 83;
            this.wt_Salva.Value = "0";
            // 
            // wt_Attesa
            // 
            this.wt_Attesa.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Attesa.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Attesa.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Attesa.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Attesa.Editable = true;
            this.wt_Attesa.EditLock = false;
            this.wt_Attesa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Attesa.Location = new System.Drawing.Point(186, 167);
            this.wt_Attesa.MaxLength = 32;
            this.wt_Attesa.MultilineText = false;
            this.wt_Attesa.Name = "wt_Attesa";
            this.wt_Attesa.PasswordChar = '\0';
            this.wt_Attesa.Required = true;
            this.wt_Attesa.Size = new System.Drawing.Size(84, 21);
            this.wt_Attesa.StringValue = "0";
            this.wt_Attesa.TabIndex = 55;
            this.wt_Attesa.TextWidth = 83;
            this.wt_Attesa.Value = "0";
            // 
            // wt_Intertempo
            // 
            this.wt_Intertempo.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Intertempo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Intertempo.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Intertempo.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Intertempo.Editable = true;
            this.wt_Intertempo.EditLock = false;
            this.wt_Intertempo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Intertempo.Location = new System.Drawing.Point(186, 194);
            this.wt_Intertempo.MaxLength = 32;
            this.wt_Intertempo.MultilineText = false;
            this.wt_Intertempo.Name = "wt_Intertempo";
            this.wt_Intertempo.PasswordChar = '\0';
            this.wt_Intertempo.Required = true;
            this.wt_Intertempo.Size = new System.Drawing.Size(84, 21);
            this.wt_Intertempo.StringValue = "0";
            this.wt_Intertempo.TabIndex = 52;
            this.wt_Intertempo.TextWidth = 83;
            this.wt_Intertempo.Value = "0";
            // 
            // wt_Refresh
            // 
            this.wt_Refresh.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Refresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_Refresh.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Refresh.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_Refresh.Editable = true;
            this.wt_Refresh.EditLock = false;
            this.wt_Refresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Refresh.Location = new System.Drawing.Point(186, 141);
            this.wt_Refresh.MaxLength = 32;
            this.wt_Refresh.MultilineText = false;
            this.wt_Refresh.Name = "wt_Refresh";
            this.wt_Refresh.PasswordChar = '\0';
            this.wt_Refresh.Required = true;
            this.wt_Refresh.Size = new System.Drawing.Size(84, 21);
            this.wt_Refresh.StringValue = "0";
            this.wt_Refresh.TabIndex = 54;
            this.wt_Refresh.TextWidth = 83;
            this.wt_Refresh.Value = "0";
            // 
            // lblEvVeloci
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.lblEvVeloci.Appearance = appearance1;
            this.lblEvVeloci.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEvVeloci.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEvVeloci.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEvVeloci.Location = new System.Drawing.Point(8, 86);
            this.lblEvVeloci.Name = "lblEvVeloci";
            this.lblEvVeloci.Size = new System.Drawing.Size(174, 21);
            this.lblEvVeloci.TabIndex = 50;
            this.lblEvVeloci.Text = "Temp. eventi veloci (s)";
            // 
            // lblAbilitato
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.lblAbilitato.Appearance = appearance2;
            this.lblAbilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAbilitato.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblAbilitato.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblAbilitato.Location = new System.Drawing.Point(8, 221);
            this.lblAbilitato.Name = "lblAbilitato";
            this.lblAbilitato.Size = new System.Drawing.Size(174, 21);
            this.lblAbilitato.TabIndex = 46;
            this.lblAbilitato.Text = "Abilitato";
            // 
            // lblEvLenti
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance3.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.lblEvLenti.Appearance = appearance3;
            this.lblEvLenti.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEvLenti.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEvLenti.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEvLenti.Location = new System.Drawing.Point(8, 59);
            this.lblEvLenti.Name = "lblEvLenti";
            this.lblEvLenti.Size = new System.Drawing.Size(174, 21);
            this.lblEvLenti.TabIndex = 44;
            this.lblEvLenti.Text = "Temp. eventi lenti (s)";
            // 
            // lblNome
            // 
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance4.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.TextHAlignAsString = "Right";
            appearance4.TextVAlignAsString = "Middle";
            this.lblNome.Appearance = appearance4;
            this.lblNome.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblNome.Location = new System.Drawing.Point(8, 5);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(174, 21);
            this.lblNome.TabIndex = 40;
            this.lblNome.Text = "Nome";
            // 
            // lblDescri
            // 
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance5.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.TextHAlignAsString = "Right";
            appearance5.TextVAlignAsString = "Middle";
            this.lblDescri.Appearance = appearance5;
            this.lblDescri.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDescri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDescri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDescri.Location = new System.Drawing.Point(8, 32);
            this.lblDescri.Name = "lblDescri";
            this.lblDescri.Size = new System.Drawing.Size(174, 21);
            this.lblDescri.TabIndex = 41;
            this.lblDescri.Text = "Descrizione";
            // 
            // lblSalva
            // 
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance6.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.TextHAlignAsString = "Right";
            appearance6.TextVAlignAsString = "Middle";
            this.lblSalva.Appearance = appearance6;
            this.lblSalva.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSalva.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblSalva.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblSalva.Location = new System.Drawing.Point(8, 113);
            this.lblSalva.Name = "lblSalva";
            this.lblSalva.Size = new System.Drawing.Size(174, 21);
            this.lblSalva.TabIndex = 48;
            this.lblSalva.Text = "Temp. salvataggio (min)";
            // 
            // lblAttesa
            // 
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance7.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.TextHAlignAsString = "Right";
            appearance7.TextVAlignAsString = "Middle";
            this.lblAttesa.Appearance = appearance7;
            this.lblAttesa.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAttesa.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblAttesa.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblAttesa.Location = new System.Drawing.Point(8, 167);
            this.lblAttesa.Name = "lblAttesa";
            this.lblAttesa.Size = new System.Drawing.Size(174, 21);
            this.lblAttesa.TabIndex = 49;
            this.lblAttesa.Text = "Temp. attesa risposta (s)";
            // 
            // lblIntertempo
            // 
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.TextHAlignAsString = "Right";
            appearance8.TextVAlignAsString = "Middle";
            this.lblIntertempo.Appearance = appearance8;
            this.lblIntertempo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIntertempo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblIntertempo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblIntertempo.Location = new System.Drawing.Point(8, 194);
            this.lblIntertempo.Name = "lblIntertempo";
            this.lblIntertempo.Size = new System.Drawing.Size(174, 21);
            this.lblIntertempo.TabIndex = 51;
            this.lblIntertempo.Text = "Intert. interrogazioni (ms)";
            // 
            // lbRefreshl
            // 
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lbRefreshl.Appearance = appearance9;
            this.lbRefreshl.BackColorInternal = System.Drawing.Color.Transparent;
            this.lbRefreshl.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lbRefreshl.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lbRefreshl.Location = new System.Drawing.Point(8, 140);
            this.lbRefreshl.Name = "lbRefreshl";
            this.lbRefreshl.Size = new System.Drawing.Size(174, 21);
            this.lbRefreshl.TabIndex = 48;
            this.lbRefreshl.Text = "Temp. salvataggio (min)";
            // 
            // wt_Nodo_PorteContainer
            // 
            this.wt_Nodo_PorteContainer.Controls.Add(this.grdElencoBitStop);
            this.wt_Nodo_PorteContainer.Controls.Add(this.grdElencoParity);
            this.wt_Nodo_PorteContainer.Controls.Add(this.grdElencoDataBit);
            this.wt_Nodo_PorteContainer.Controls.Add(this.grdElencoBaudRate);
            this.wt_Nodo_PorteContainer.Controls.Add(this.grdElencoPorte);
            this.wt_Nodo_PorteContainer.Controls.Add(this.wt_ElencoPorte);
            this.wt_Nodo_PorteContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_PorteContainer.Name = "wt_Nodo_PorteContainer";
            this.wt_Nodo_PorteContainer.Size = new System.Drawing.Size(544, 237);
            this.wt_Nodo_PorteContainer.TabIndex = 3;
            this.wt_Nodo_PorteContainer.Visible = false;
            // 
            // grdElencoBitStop
            // 
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance10.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoBitStop.DisplayLayout.Appearance = appearance10;
            this.grdElencoBitStop.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoBitStop.DisplayLayout.Override.CellAppearance = appearance11;
            appearance12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance12.FontData.BoldAsString = "True";
            appearance12.ForeColor = System.Drawing.Color.White;
            appearance12.TextHAlignAsString = "Left";
            appearance12.TextVAlignAsString = "Middle";
            this.grdElencoBitStop.DisplayLayout.Override.HeaderAppearance = appearance12;
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.AppearanceVertical = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Transparent;
            appearance14.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook1.ButtonAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceVertical = appearance15;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance16.BackColor = System.Drawing.Color.Black;
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceVertical = appearance16;
            this.grdElencoBitStop.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdElencoBitStop.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoBitStop.Location = new System.Drawing.Point(103, 57);
            this.grdElencoBitStop.Name = "grdElencoBitStop";
            this.grdElencoBitStop.Size = new System.Drawing.Size(112, 150);
            this.grdElencoBitStop.TabIndex = 12;
            this.grdElencoBitStop.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoBitStop.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoBitStop.Visible = false;
            // 
            // grdElencoParity
            // 
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoParity.DisplayLayout.Appearance = appearance17;
            this.grdElencoParity.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoParity.DisplayLayout.Override.CellAppearance = appearance18;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance19.FontData.BoldAsString = "True";
            appearance19.ForeColor = System.Drawing.Color.White;
            appearance19.TextHAlignAsString = "Left";
            appearance19.TextVAlignAsString = "Middle";
            this.grdElencoParity.DisplayLayout.Override.HeaderAppearance = appearance19;
            appearance20.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.AppearanceVertical = appearance20;
            appearance21.BorderColor = System.Drawing.Color.Transparent;
            appearance21.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook2.ButtonAppearance = appearance21;
            appearance22.BackColor = System.Drawing.Color.Transparent;
            appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceVertical = appearance22;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance23.BackColor = System.Drawing.Color.Black;
            appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceVertical = appearance23;
            this.grdElencoParity.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdElencoParity.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoParity.Location = new System.Drawing.Point(406, 47);
            this.grdElencoParity.Name = "grdElencoParity";
            this.grdElencoParity.Size = new System.Drawing.Size(118, 150);
            this.grdElencoParity.TabIndex = 11;
            this.grdElencoParity.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoParity.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoParity.Visible = false;
            // 
            // grdElencoDataBit
            // 
            appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance24.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoDataBit.DisplayLayout.Appearance = appearance24;
            this.grdElencoDataBit.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance25.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoDataBit.DisplayLayout.Override.CellAppearance = appearance25;
            appearance26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance26.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance26.FontData.BoldAsString = "True";
            appearance26.ForeColor = System.Drawing.Color.White;
            appearance26.TextHAlignAsString = "Left";
            appearance26.TextVAlignAsString = "Middle";
            this.grdElencoDataBit.DisplayLayout.Override.HeaderAppearance = appearance26;
            appearance27.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.AppearanceVertical = appearance27;
            appearance28.BorderColor = System.Drawing.Color.Transparent;
            appearance28.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook3.ButtonAppearance = appearance28;
            appearance29.BackColor = System.Drawing.Color.Transparent;
            appearance29.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearanceVertical = appearance29;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance30.BackColor = System.Drawing.Color.Black;
            appearance30.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ThumbAppearanceVertical = appearance30;
            this.grdElencoDataBit.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdElencoDataBit.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoDataBit.Location = new System.Drawing.Point(286, 47);
            this.grdElencoDataBit.Name = "grdElencoDataBit";
            this.grdElencoDataBit.Size = new System.Drawing.Size(114, 150);
            this.grdElencoDataBit.TabIndex = 10;
            this.grdElencoDataBit.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoDataBit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoDataBit.Visible = false;
            // 
            // grdElencoBaudRate
            // 
            appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance31.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoBaudRate.DisplayLayout.Appearance = appearance31;
            this.grdElencoBaudRate.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance32.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance32.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoBaudRate.DisplayLayout.Override.CellAppearance = appearance32;
            appearance33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance33.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance33.FontData.BoldAsString = "True";
            appearance33.ForeColor = System.Drawing.Color.White;
            appearance33.TextHAlignAsString = "Left";
            appearance33.TextVAlignAsString = "Middle";
            this.grdElencoBaudRate.DisplayLayout.Override.HeaderAppearance = appearance33;
            appearance34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.AppearanceVertical = appearance34;
            appearance35.BorderColor = System.Drawing.Color.Transparent;
            appearance35.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook4.ButtonAppearance = appearance35;
            appearance36.BackColor = System.Drawing.Color.Transparent;
            appearance36.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ButtonAppearanceVertical = appearance36;
            scrollBarLook4.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance37.BackColor = System.Drawing.Color.Black;
            appearance37.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook4.ThumbAppearanceVertical = appearance37;
            this.grdElencoBaudRate.DisplayLayout.ScrollBarLook = scrollBarLook4;
            this.grdElencoBaudRate.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoBaudRate.Location = new System.Drawing.Point(152, 47);
            this.grdElencoBaudRate.Name = "grdElencoBaudRate";
            this.grdElencoBaudRate.Size = new System.Drawing.Size(128, 150);
            this.grdElencoBaudRate.TabIndex = 9;
            this.grdElencoBaudRate.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoBaudRate.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoBaudRate.Visible = false;
            // 
            // grdElencoPorte
            // 
            appearance38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance38.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance38.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoPorte.DisplayLayout.Appearance = appearance38;
            this.grdElencoPorte.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance39.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoPorte.DisplayLayout.Override.CellAppearance = appearance39;
            appearance40.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance40.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance40.FontData.BoldAsString = "True";
            appearance40.ForeColor = System.Drawing.Color.White;
            appearance40.TextHAlignAsString = "Left";
            appearance40.TextVAlignAsString = "Middle";
            this.grdElencoPorte.DisplayLayout.Override.HeaderAppearance = appearance40;
            appearance41.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.AppearanceVertical = appearance41;
            appearance42.BorderColor = System.Drawing.Color.Transparent;
            appearance42.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook5.ButtonAppearance = appearance42;
            appearance43.BackColor = System.Drawing.Color.Transparent;
            appearance43.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ButtonAppearanceVertical = appearance43;
            scrollBarLook5.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance44.BackColor = System.Drawing.Color.Black;
            appearance44.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook5.ThumbAppearanceVertical = appearance44;
            this.grdElencoPorte.DisplayLayout.ScrollBarLook = scrollBarLook5;
            this.grdElencoPorte.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoPorte.Location = new System.Drawing.Point(21, 47);
            this.grdElencoPorte.Name = "grdElencoPorte";
            this.grdElencoPorte.Size = new System.Drawing.Size(125, 150);
            this.grdElencoPorte.TabIndex = 8;
            this.grdElencoPorte.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoPorte.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoPorte.Visible = false;
            // 
            // wt_ElencoPorte
            // 
            this.wt_ElencoPorte.Cursor = System.Windows.Forms.Cursors.Default;
            appearance45.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance45.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance45.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance45.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance45.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance45.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.wt_ElencoPorte.DisplayLayout.Appearance = appearance45;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 651;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1});
            this.wt_ElencoPorte.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.wt_ElencoPorte.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoPorte.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoPorte.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_ElencoPorte.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_ElencoPorte.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance46.BackColor = System.Drawing.Color.Transparent;
            this.wt_ElencoPorte.DisplayLayout.Override.CardAreaAppearance = appearance46;
            this.wt_ElencoPorte.DisplayLayout.Override.CellPadding = 3;
            appearance47.TextHAlignAsString = "Left";
            this.wt_ElencoPorte.DisplayLayout.Override.HeaderAppearance = appearance47;
            appearance48.BorderColor = System.Drawing.Color.LightGray;
            appearance48.TextVAlignAsString = "Middle";
            this.wt_ElencoPorte.DisplayLayout.Override.RowAppearance = appearance48;
            this.wt_ElencoPorte.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance49.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance49.BorderColor = System.Drawing.Color.Black;
            appearance49.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoPorte.DisplayLayout.Override.SelectedRowAppearance = appearance49;
            this.wt_ElencoPorte.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoPorte.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoPorte.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.wt_ElencoPorte.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoPorte.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance50.BackColor = System.Drawing.Color.Transparent;
            appearance50.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ButtonAppearanceHorizontal = appearance50;
            appearance51.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ButtonAppearanceVertical = appearance51;
            scrollBarLook6.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance52.BorderColor = System.Drawing.Color.Black;
            appearance52.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ThumbAppearanceHorizontal = appearance52;
            appearance53.BorderColor = System.Drawing.Color.Black;
            appearance53.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.ThumbAppearanceVertical = appearance53;
            appearance54.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.TrackAppearanceHorizontal = appearance54;
            appearance55.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook6.TrackAppearanceVertical = appearance55;
            this.wt_ElencoPorte.DisplayLayout.ScrollBarLook = scrollBarLook6;
            this.wt_ElencoPorte.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.wt_ElencoPorte.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoPorte.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoPorte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoPorte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_ElencoPorte.ImageList = this.icone;
            this.wt_ElencoPorte.Location = new System.Drawing.Point(0, 0);
            this.wt_ElencoPorte.Name = "wt_ElencoPorte";
            this.wt_ElencoPorte.Size = new System.Drawing.Size(544, 237);
            this.wt_ElencoPorte.TabIndex = 6;
            this.wt_ElencoPorte.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.wt_ElencoPorte.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoPorte.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoPorte.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.wt_ElencoPorte_BeforeEnterEditMode);
            this.wt_ElencoPorte.AfterEnterEditMode += new System.EventHandler(this.wt_ElencoPorte_AfterEnterEditMode);
            this.wt_ElencoPorte.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoPorte_AfterRowInsert);
            this.wt_ElencoPorte.BeforeRowInsert += new Infragistics.Win.UltraWinGrid.BeforeRowInsertEventHandler(this.wt_ElencoPorte_BeforeRowInsert);
            this.wt_ElencoPorte.AfterRowActivate += new System.EventHandler(this.wt_ElencoPorte_AfterRowActivate);
            this.wt_ElencoPorte.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.wt_ElencoPorte_CellChange);
            this.wt_ElencoPorte.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.wt_ElencoPorte_BeforeRowsDeleted);
            this.wt_ElencoPorte.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.wt_ElencoPorte_BeforeRowUpdate);
            this.wt_ElencoPorte.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoPorte_InitializeLayout);
            this.wt_ElencoPorte.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoPorte_BeforeRowDeactivate);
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
            // wt_NetWizard
            // 
            this.wt_NetWizard.Controls.Add(this.btnLoadNet);
            this.wt_NetWizard.Controls.Add(this.lblLoadNet);
            this.wt_NetWizard.Location = new System.Drawing.Point(1, 82);
            this.wt_NetWizard.Name = "wt_NetWizard";
            this.wt_NetWizard.Size = new System.Drawing.Size(544, 237);
            this.wt_NetWizard.TabIndex = 4;
            // 
            // btnLoadNet
            // 
            this.btnLoadNet.Location = new System.Drawing.Point(186, 5);
            this.btnLoadNet.Name = "btnLoadNet";
            this.btnLoadNet.Size = new System.Drawing.Size(84, 21);
            this.btnLoadNet.TabIndex = 84;
            this.btnLoadNet.Text = "!!!Avvio!!!";
            this.btnLoadNet.Click += new System.EventHandler(this.btnLoadNet_Click);
            // 
            // lblLoadNet
            // 
            appearance56.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance56.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance56.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance56.TextHAlignAsString = "Right";
            appearance56.TextVAlignAsString = "Middle";
            this.lblLoadNet.Appearance = appearance56;
            this.lblLoadNet.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblLoadNet.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblLoadNet.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblLoadNet.Location = new System.Drawing.Point(8, 5);
            this.lblLoadNet.Name = "lblLoadNet";
            this.lblLoadNet.Size = new System.Drawing.Size(174, 21);
            this.lblLoadNet.TabIndex = 83;
            this.lblLoadNet.Text = "!!!Ricostruisci rete strumenti:!!!";
            // 
            // wt_Nodo_AllarmiContainer
            // 
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.btnTest);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMARitardo);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_TWMARitardo);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_TWMARele);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_TWMAPorta);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_TWMANodo);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMAIndirizzo);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMAPorta);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMANodo);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.lblTWMARele);
            this.wt_Nodo_AllarmiContainer.Controls.Add(this.wt_TWMAIndirizzo);
            this.wt_Nodo_AllarmiContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_AllarmiContainer.Name = "wt_Nodo_AllarmiContainer";
            this.wt_Nodo_AllarmiContainer.Size = new System.Drawing.Size(544, 239);
            this.wt_Nodo_AllarmiContainer.TabIndex = 1;
            this.wt_Nodo_AllarmiContainer.Visible = false;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(212, 57);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(58, 20);
            this.btnTest.TabIndex = 80;
            this.btnTest.Text = "Test";
            this.btnTest.Click += new System.EventHandler(this.lblTry_Click);
            // 
            // lblTWMARitardo
            // 
            appearance57.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance57.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance57.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance57.TextHAlignAsString = "Right";
            appearance57.TextVAlignAsString = "Middle";
            this.lblTWMARitardo.Appearance = appearance57;
            this.lblTWMARitardo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblTWMARitardo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblTWMARitardo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblTWMARitardo.Location = new System.Drawing.Point(8, 83);
            this.lblTWMARitardo.Name = "lblTWMARitardo";
            this.lblTWMARitardo.Size = new System.Drawing.Size(174, 21);
            this.lblTWMARitardo.TabIndex = 78;
            this.lblTWMARitardo.Text = "Ritardo";
            // 
            // wt_TWMARitardo
            // 
            this.wt_TWMARitardo.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_TWMARitardo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.wt_TWMARitardo.BackColorTxt = System.Drawing.Color.White;
            this.wt_TWMARitardo.DataType = AlnoTia.ctrl.TextBoxDataType.WT_integer;
            this.wt_TWMARitardo.Editable = true;
            this.wt_TWMARitardo.EditLock = false;
            this.wt_TWMARitardo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_TWMARitardo.Location = new System.Drawing.Point(186, 83);
            this.wt_TWMARitardo.MaxLength = 32;
            this.wt_TWMARitardo.MultilineText = false;
            this.wt_TWMARitardo.Name = "wt_TWMARitardo";
            this.wt_TWMARitardo.PasswordChar = '\0';
            this.wt_TWMARitardo.Required = false;
            this.wt_TWMARitardo.Size = new System.Drawing.Size(84, 21);
            this.wt_TWMARitardo.StringValue = "0";
            this.wt_TWMARitardo.TabIndex = 79;
            this.wt_TWMARitardo.TextWidth = 83;
            this.wt_TWMARitardo.Value = "0";
            // 
            // wt_TWMARele
            // 
            this.wt_TWMARele.BackColor = System.Drawing.Color.Transparent;
            this.wt_TWMARele.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_TWMARele.CheckValue = "False";
            this.wt_TWMARele.EditLock = false;
            this.wt_TWMARele.Location = new System.Drawing.Point(186, 57);
            this.wt_TWMARele.Name = "wt_TWMARele";
            this.wt_TWMARele.Size = new System.Drawing.Size(16, 20);
            this.wt_TWMARele.TabIndex = 75;
            this.wt_TWMARele.TRUEValue = "S";
            this.wt_TWMARele.Value = false;
            // 
            // wt_TWMAPorta
            // 
            appearance58.BackColor = System.Drawing.Color.White;
            this.wt_TWMAPorta.Appearance = appearance58;
            this.wt_TWMAPorta.BackColor = System.Drawing.Color.White;
            this.wt_TWMAPorta.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_TWMAPorta.Editable = true;
            this.wt_TWMAPorta.EditLock = false;
            this.wt_TWMAPorta.Location = new System.Drawing.Point(186, 5);
            this.wt_TWMAPorta.Name = "wt_TWMAPorta";
            this.wt_TWMAPorta.Required = false;
            this.wt_TWMAPorta.SelectedValue = ((object)(resources.GetObject("wt_TWMAPorta.SelectedValue")));
            this.wt_TWMAPorta.Size = new System.Drawing.Size(352, 21);
            this.wt_TWMAPorta.StringValue = "";
            this.wt_TWMAPorta.TabIndex = 74;
            // 
            // wt_TWMANodo
            // 
            appearance59.BackColor = System.Drawing.Color.White;
            this.wt_TWMANodo.Appearance = appearance59;
            this.wt_TWMANodo.BackColor = System.Drawing.Color.White;
            this.wt_TWMANodo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_TWMANodo.Editable = true;
            this.wt_TWMANodo.EditLock = false;
            this.wt_TWMANodo.Location = new System.Drawing.Point(186, 181);
            this.wt_TWMANodo.Name = "wt_TWMANodo";
            this.wt_TWMANodo.Required = false;
            this.wt_TWMANodo.SelectedValue = ((object)(resources.GetObject("wt_TWMANodo.SelectedValue")));
            this.wt_TWMANodo.Size = new System.Drawing.Size(352, 21);
            this.wt_TWMANodo.StringValue = "";
            this.wt_TWMANodo.TabIndex = 72;
            this.wt_TWMANodo.Visible = false;
            // 
            // lblTWMAIndirizzo
            // 
            appearance60.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance60.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance60.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance60.TextHAlignAsString = "Right";
            appearance60.TextVAlignAsString = "Middle";
            this.lblTWMAIndirizzo.Appearance = appearance60;
            this.lblTWMAIndirizzo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblTWMAIndirizzo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblTWMAIndirizzo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblTWMAIndirizzo.Location = new System.Drawing.Point(8, 31);
            this.lblTWMAIndirizzo.Name = "lblTWMAIndirizzo";
            this.lblTWMAIndirizzo.Size = new System.Drawing.Size(174, 21);
            this.lblTWMAIndirizzo.TabIndex = 71;
            this.lblTWMAIndirizzo.Text = "Indirizzo TWMA";
            // 
            // lblTWMAPorta
            // 
            appearance61.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance61.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance61.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance61.TextHAlignAsString = "Right";
            appearance61.TextVAlignAsString = "Middle";
            this.lblTWMAPorta.Appearance = appearance61;
            this.lblTWMAPorta.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblTWMAPorta.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblTWMAPorta.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblTWMAPorta.Location = new System.Drawing.Point(8, 5);
            this.lblTWMAPorta.Name = "lblTWMAPorta";
            this.lblTWMAPorta.Size = new System.Drawing.Size(174, 21);
            this.lblTWMAPorta.TabIndex = 69;
            this.lblTWMAPorta.Text = "Porta TWMA";
            // 
            // lblTWMANodo
            // 
            appearance62.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance62.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance62.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance62.TextHAlignAsString = "Right";
            appearance62.TextVAlignAsString = "Middle";
            this.lblTWMANodo.Appearance = appearance62;
            this.lblTWMANodo.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblTWMANodo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblTWMANodo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblTWMANodo.Location = new System.Drawing.Point(8, 181);
            this.lblTWMANodo.Name = "lblTWMANodo";
            this.lblTWMANodo.Size = new System.Drawing.Size(174, 21);
            this.lblTWMANodo.TabIndex = 68;
            this.lblTWMANodo.Text = "Nodo TWMA";
            this.lblTWMANodo.Visible = false;
            // 
            // lblTWMARele
            // 
            appearance63.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance63.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance63.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance63.TextHAlignAsString = "Right";
            appearance63.TextVAlignAsString = "Middle";
            this.lblTWMARele.Appearance = appearance63;
            this.lblTWMARele.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblTWMARele.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblTWMARele.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblTWMARele.Location = new System.Drawing.Point(8, 57);
            this.lblTWMARele.Name = "lblTWMARele";
            this.lblTWMARele.Size = new System.Drawing.Size(174, 21);
            this.lblTWMARele.TabIndex = 70;
            this.lblTWMARele.Text = "Eccitazione relè";
            // 
            // wt_TWMAIndirizzo
            // 
            appearance64.BackColor = System.Drawing.Color.White;
            this.wt_TWMAIndirizzo.Appearance = appearance64;
            this.wt_TWMAIndirizzo.BackColor = System.Drawing.Color.White;
            this.wt_TWMAIndirizzo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.wt_TWMAIndirizzo.Editable = true;
            this.wt_TWMAIndirizzo.EditLock = false;
            this.wt_TWMAIndirizzo.Location = new System.Drawing.Point(186, 31);
            this.wt_TWMAIndirizzo.Name = "wt_TWMAIndirizzo";
            this.wt_TWMAIndirizzo.Required = false;
            this.wt_TWMAIndirizzo.SelectedValue = ((object)(resources.GetObject("wt_TWMAIndirizzo.SelectedValue")));
            this.wt_TWMAIndirizzo.Size = new System.Drawing.Size(352, 21);
            this.wt_TWMAIndirizzo.StringValue = "";
            this.wt_TWMAIndirizzo.TabIndex = 73;
            // 
            // wt_Nodo_DebugContainer
            // 
            this.wt_Nodo_DebugContainer.Controls.Add(this.wt_DebugSerialPort);
            this.wt_Nodo_DebugContainer.Controls.Add(this.lblDebugSerialPort);
            this.wt_Nodo_DebugContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_Nodo_DebugContainer.Name = "wt_Nodo_DebugContainer";
            this.wt_Nodo_DebugContainer.Size = new System.Drawing.Size(544, 239);
            this.wt_Nodo_DebugContainer.TabIndex = 2;
            this.wt_Nodo_DebugContainer.Visible = false;
            // 
            // wt_DebugSerialPort
            // 
            this.wt_DebugSerialPort.BackColor = System.Drawing.Color.Transparent;
            this.wt_DebugSerialPort.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_DebugSerialPort.CheckValue = "False";
            this.wt_DebugSerialPort.EditLock = false;
            this.wt_DebugSerialPort.Location = new System.Drawing.Point(256, 5);
            this.wt_DebugSerialPort.Name = "wt_DebugSerialPort";
            this.wt_DebugSerialPort.Size = new System.Drawing.Size(16, 20);
            this.wt_DebugSerialPort.TabIndex = 79;
            this.wt_DebugSerialPort.TRUEValue = "S";
            this.wt_DebugSerialPort.Value = false;
            // 
            // lblDebugSerialPort
            // 
            appearance65.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance65.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance65.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance65.TextHAlignAsString = "Right";
            appearance65.TextVAlignAsString = "Middle";
            this.lblDebugSerialPort.Appearance = appearance65;
            this.lblDebugSerialPort.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDebugSerialPort.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDebugSerialPort.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDebugSerialPort.Location = new System.Drawing.Point(8, 5);
            this.lblDebugSerialPort.Name = "lblDebugSerialPort";
            this.lblDebugSerialPort.Size = new System.Drawing.Size(240, 21);
            this.lblDebugSerialPort.TabIndex = 78;
            this.lblDebugSerialPort.Text = "Désactiver lasignalisation du message \"break\"";
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.lblModify);
            this.pnlTabs.Controls.Add(this.lblSave);
            this.pnlTabs.Controls.Add(this.lblElimina);
            this.pnlTabs.Controls.Add(this.lblEsci);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Controls.Add(this.wt_caption);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(546, 30);
            this.pnlTabs.TabIndex = 29;
            // 
            // lblModify
            // 
            this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance66.Image = ((object)(resources.GetObject("appearance66.Image")));
            this.lblModify.Appearance = appearance66;
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance67.Image = ((object)(resources.GetObject("appearance67.Image")));
            this.lblModify.HotTrackAppearance = appearance67;
            this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
            this.lblModify.Location = new System.Drawing.Point(473, 2);
            this.lblModify.Name = "lblModify";
            this.lblModify.Size = new System.Drawing.Size(36, 26);
            this.lblModify.TabIndex = 44;
            this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
            // 
            // lblSave
            // 
            this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance68.Image = ((object)(resources.GetObject("appearance68.Image")));
            this.lblSave.Appearance = appearance68;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance69.Image = ((object)(resources.GetObject("appearance69.Image")));
            this.lblSave.HotTrackAppearance = appearance69;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(473, 2);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 43;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblElimina
            // 
            this.lblElimina.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance70.Image = ((object)(resources.GetObject("appearance70.Image")));
            this.lblElimina.Appearance = appearance70;
            this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance71.Image = ((object)(resources.GetObject("appearance71.Image")));
            this.lblElimina.HotTrackAppearance = appearance71;
            this.lblElimina.ImageSize = new System.Drawing.Size(33, 26);
            this.lblElimina.Location = new System.Drawing.Point(473, 2);
            this.lblElimina.Name = "lblElimina";
            this.lblElimina.Size = new System.Drawing.Size(36, 26);
            this.lblElimina.TabIndex = 42;
            this.lblElimina.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblElimina.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblElimina.Visible = false;
            this.lblElimina.Click += new System.EventHandler(this.lblElimina_Click);
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance72.Image = ((object)(resources.GetObject("appearance72.Image")));
            this.lblEsci.Appearance = appearance72;
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance73.Image = ((object)(resources.GetObject("appearance73.Image")));
            this.lblEsci.HotTrackAppearance = appearance73;
            this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsci.Location = new System.Drawing.Point(508, 2);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(33, 26);
            this.lblEsci.TabIndex = 41;
            this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance74.Image = ((object)(resources.GetObject("appearance74.Image")));
            this.lblUndo.Appearance = appearance74;
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance75.Image = ((object)(resources.GetObject("appearance75.Image")));
            this.lblUndo.HotTrackAppearance = appearance75;
            this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
            this.lblUndo.Location = new System.Drawing.Point(438, 2);
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Size = new System.Drawing.Size(36, 26);
            this.lblUndo.TabIndex = 40;
            this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblUndo.Visible = false;
            this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance76.ForeColor = System.Drawing.Color.White;
            appearance76.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance76;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(6, 4);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(380, 22);
            this.wt_caption.TabIndex = 25;
            this.wt_caption.Text = "... NODO ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // wt_NodoExplorer
            // 
            this.wt_NodoExplorer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance77.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance77.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_NodoExplorer.Appearance = appearance77;
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_InfoContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_AllarmiContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_DebugContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_Nodo_PorteContainer);
            this.wt_NodoExplorer.Controls.Add(this.wt_NetWizard);
            ultraExplorerBarGroup1.Container = this.wt_Nodo_InfoContainer;
            ultraExplorerBarGroup1.Key = "Info";
            appearance78.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance78.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance78.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance78.FontData.BoldAsString = "True";
            appearance78.FontData.Name = "Microsoft Sans Serif";
            appearance78.FontData.SizeInPoints = 9F;
            appearance78.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup1.Settings.AppearancesSmall.HeaderAppearance = appearance78;
            ultraExplorerBarGroup1.Settings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            ultraExplorerBarGroup1.Text = "Info";
            ultraExplorerBarGroup2.Container = this.wt_Nodo_PorteContainer;
            ultraExplorerBarGroup2.Key = "Porte";
            appearance79.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance79.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance79.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance79.FontData.BoldAsString = "True";
            appearance79.FontData.Name = "Microsoft Sans Serif";
            appearance79.FontData.SizeInPoints = 9F;
            appearance79.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup2.Settings.AppearancesSmall.HeaderAppearance = appearance79;
            ultraExplorerBarGroup2.Settings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            ultraExplorerBarGroup2.Text = "!!!Porte!!!";
            ultraExplorerBarGroup3.Container = this.wt_NetWizard;
            ultraExplorerBarGroup3.Key = "NET";
            appearance80.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance80.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance80.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance80.FontData.BoldAsString = "True";
            appearance80.FontData.Name = "Microsoft Sans Serif";
            appearance80.FontData.SizeInPoints = 9F;
            appearance80.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup3.Settings.AppearancesSmall.HeaderAppearance = appearance80;
            ultraExplorerBarGroup3.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup3.Text = "!!!RETE STRUMENTI\"\"\"";
            ultraExplorerBarGroup4.Container = this.wt_Nodo_AllarmiContainer;
            ultraExplorerBarGroup4.Key = "Allarmi";
            appearance81.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance81.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance81.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance81.FontData.BoldAsString = "True";
            appearance81.FontData.Name = "Microsoft Sans Serif";
            appearance81.FontData.SizeInPoints = 9F;
            appearance81.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup4.Settings.AppearancesSmall.HeaderAppearance = appearance81;
            ultraExplorerBarGroup4.Text = "Allarmi";
            ultraExplorerBarGroup5.Container = this.wt_Nodo_DebugContainer;
            ultraExplorerBarGroup5.Key = "Debug";
            appearance82.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance82.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance82.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance82.FontData.BoldAsString = "True";
            appearance82.FontData.Name = "Microsoft Sans Serif";
            appearance82.FontData.SizeInPoints = 9F;
            appearance82.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup5.Settings.AppearancesSmall.HeaderAppearance = appearance82;
            ultraExplorerBarGroup5.Text = "Debug";
            this.wt_NodoExplorer.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5});
            appearance83.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(133)))), ((int)(((byte)(138)))));
            appearance83.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance83.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance83.FontData.BoldAsString = "True";
            appearance83.FontData.Name = "Microsoft Sans Serif";
            appearance83.FontData.SizeInPoints = 9F;
            appearance83.ForeColor = System.Drawing.Color.White;
            this.wt_NodoExplorer.GroupSettings.AppearancesLarge.HeaderAppearance = appearance83;
            appearance84.BackColor = System.Drawing.Color.Transparent;
            appearance84.BackColor2 = System.Drawing.Color.Transparent;
            this.wt_NodoExplorer.GroupSettings.AppearancesLarge.HotTrackAppearance = appearance84;
            this.wt_NodoExplorer.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_NodoExplorer.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NodoExplorer.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.wt_NodoExplorer.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.wt_NodoExplorer.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.wt_NodoExplorer.Location = new System.Drawing.Point(0, 30);
            this.wt_NodoExplorer.Name = "wt_NodoExplorer";
            this.wt_NodoExplorer.ShowDefaultContextMenu = false;
            this.wt_NodoExplorer.Size = new System.Drawing.Size(546, 374);
            this.wt_NodoExplorer.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.wt_NodoExplorer.TabIndex = 56;
            this.wt_NodoExplorer.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_NodoExplorer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // pnlNodo
            // 
            this.Controls.Add(this.wt_NodoExplorer);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlNodo";
            this.Size = new System.Drawing.Size(546, 404);
            this.wt_Nodo_InfoContainer.ResumeLayout(false);
            this.wt_Nodo_PorteContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoBitStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoParity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoDataBit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoBaudRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoPorte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoPorte)).EndInit();
            this.wt_NetWizard.ResumeLayout(false);
            this.wt_Nodo_AllarmiContainer.ResumeLayout(false);
            this.wt_Nodo_AllarmiContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMAPorta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMANodo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_TWMAIndirizzo)).EndInit();
            this.wt_Nodo_DebugContainer.ResumeLayout(false);
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_NodoExplorer)).EndInit();
            this.wt_NodoExplorer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
