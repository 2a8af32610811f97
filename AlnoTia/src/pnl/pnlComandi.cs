/*
 * Shows a grid of settings, lets the operator edit pending values and raises an event to send
 * them. The host sets Is_IO and then Dettaglio. Binding the filtered view runs the grid's layout
 * handler, which sizes the columns, and the row handler, which attaches an editor chosen by TIPO.
 * Numeric pending values are edited through a spin control laid over the cell. Its limits come
 * from formula tables, linked rows or fixed columns, and its changes go back to the cell it was
 * opened on. A send shows a progress panel and raises InvioRichiesto. The host then reports
 * progress through StatoAvanzamentoComando until the timer, btnExit or an unknown state hides the
 * panel.
 */
namespace AlnoTia.pnl {
    using DBLibrary.Dati;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using AlnoTia.ctrl;

    /// <summary>
    /// The host pushes state in through setters and the Dettaglio table. It gets edits back through
    /// the rows of that same table, and the two parameterless events tell it when to act.
    /// </summary>
    public class pnlComandi : wt_panel {
        private System.Windows.Forms.Panel pnlTabs;
        private AlnoTia.ctrl.wt_Spin grdSpinEditor;
        private System.Windows.Forms.Label lblUndo;
        private System.Windows.Forms.Label lblConferma;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdComandi;
        private Panel panel1;
        private ImageList icone;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
        /// <summary>
        /// The full table passed to Dettaglio. ResettaImpostazioni walks all its rows, and
        /// DaiDettaglio searches it when a linked or formula row is not among the visible settings.
        /// </summary>
        private System.Data.DataTable _dettaglio;
        /// <summary>
        /// A filtered, sorted view over _dettaglio and the grid's data source. Edits the operator
        /// makes reach _dettaglio through it, and the linear searches read pending IMPOSTAZIONE
        /// values from it.
        /// </summary>
        private System.Data.DataView _impostazioni;
        private UltraLabel btnComando;
        private UltraLabel btnAggiorna;
        /// <summary>
        /// Minimum formulas keyed by a row's ID Guid; DaiLimite casts each value to
        /// BLLibrary.Strumenti.Formula. Both tables start empty, so until the host supplies them
        /// every formula lookup yields the 999999 sentinel.
        /// </summary>
        private Hashtable Form_min = new Hashtable();
        private Hashtable Form_max = new Hashtable();
        private DataTable _dt = new DataTable("IMPOSTAZIONI");
        public delegate void InviaEvent();
        /// <summary>
        /// Raised only from btnConferma_Click, after pending cell edits are committed and the
        /// progress panel is shown. It carries no data, so a handler reads the new settings from
        /// the table it passed to Dettaglio.
        /// </summary>
        public event InviaEvent InvioRichiesto;
        public delegate void EnterParameter();
        /// <summary>
        /// Raised from grdComandi_BeforeEnterEditMode on every edit attempt, whatever the column.
        /// </summary>
        public event EnterParameter OnEnterParameter;
        private Panel pnlAvanzamentoComandi;
        private UltraLabel lblAvanzamentoComando;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// While true, both a send and any cell edit are refused with the same message. Only the
        /// CicloAttivo setter changes it.
        /// </summary>
        private bool _bCicloAttivo;
        /// <summary>
        /// Enabled only in the done branch of StatoAvanzamentoComando and disabled only in its own
        /// tick handler.
        /// </summary>
        private Timer tmrCloseCmd;
        private PictureBox pictSend;
        private PictureBox pictOK;
        private PictureBox pictNO;
        private UltraLabel btnExit;
        /// <summary>
        /// Read only in grdComandi_InitializeLayout, where it picks the unit or user-description
        /// column and the width split. A change after binding shows only when the layout is
        /// initialised again.
        /// </summary>
        private bool _bIs_IO;


        /// <summary>
        /// Alpha level given to the active cell's own appearance in
        /// grdComandi_BeforeCellDeactivate.
        /// </summary>
        private const int ALPHA_LEVEL = 192;
        /// <summary>
        /// The cell the spin overlay writes to. It is set when the overlay opens and cleared by
        /// HideEditControls and grdComandi_BeforeCellDeactivate. While it is null, spin changes are
        /// dropped.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGridCell _currCellChange;
        /// <summary>
        /// Cache of per-type editors. It is filled on the first call to GetEditorsValueList and
        /// kept across later Dettaglio assignments.
        /// </summary>
        private Infragistics.Win.ValueList editorsValueList;
        public pnlComandi() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns the image list, tooltip manager and timer, because they were created
            // with it.
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti
        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto di questo metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlComandi));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.btnComando = new Infragistics.Win.Misc.UltraLabel();
            this.btnAggiorna = new Infragistics.Win.Misc.UltraLabel();
            this.lblConferma = new System.Windows.Forms.Label();
            this.lblUndo = new System.Windows.Forms.Label();
            this.grdSpinEditor = new AlnoTia.ctrl.wt_Spin();
            this.grdComandi = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.btnExit = new Infragistics.Win.Misc.UltraLabel();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.pictNO = new System.Windows.Forms.PictureBox();
            this.pictOK = new System.Windows.Forms.PictureBox();
            this.lblAvanzamentoComando = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.tmrCloseCmd = new System.Windows.Forms.Timer(this.components);
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdComandi)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlAvanzamentoComandi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictNO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOK)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.btnComando);
            this.pnlTabs.Controls.Add(this.btnAggiorna);
            this.pnlTabs.Controls.Add(this.lblConferma);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(348, 32);
            this.pnlTabs.TabIndex = 41;
            // 
            // btnComando
            // 
            this.btnComando.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.btnComando.Appearance = appearance1;
            this.btnComando.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.btnComando.HotTrackAppearance = appearance2;
            this.btnComando.ImageSize = new System.Drawing.Size(33, 26);
            this.btnComando.Location = new System.Drawing.Point(310, 2);
            this.btnComando.Name = "btnComando";
            this.btnComando.Size = new System.Drawing.Size(33, 26);
            this.btnComando.TabIndex = 33;
            this.btnComando.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnComando.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnComando.Click += new System.EventHandler(this.btnConferma_Click);
            // 
            // btnAggiorna
            // 
            this.btnAggiorna.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.btnAggiorna.Appearance = appearance3;
            this.btnAggiorna.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.btnAggiorna.HotTrackAppearance = appearance4;
            this.btnAggiorna.ImageSize = new System.Drawing.Size(33, 26);
            this.btnAggiorna.Location = new System.Drawing.Point(274, 2);
            this.btnAggiorna.Name = "btnAggiorna";
            this.btnAggiorna.Size = new System.Drawing.Size(33, 26);
            this.btnAggiorna.TabIndex = 33;
            this.btnAggiorna.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnAggiorna.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnAggiorna.Click += new System.EventHandler(this.btnAggiorna_Click);
            //
            // lblConferma
            //
            this.lblConferma.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblConferma.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConferma.Image = ((System.Drawing.Image)(resources.GetObject("lblConferma.Image")));
            this.lblConferma.Location = new System.Drawing.Point(148, 3);
            this.lblConferma.Name = "lblConferma";
            this.lblConferma.Size = new System.Drawing.Size(18, 18);
            this.lblConferma.TabIndex = 31;
            this.lblConferma.Visible = false;
            this.lblConferma.Click += new System.EventHandler(this.btnConferma_Click);
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblUndo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblUndo.Image = ((System.Drawing.Image)(resources.GetObject("lblUndo.Image")));
            this.lblUndo.Location = new System.Drawing.Point(126, 3);
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Size = new System.Drawing.Size(18, 18);
            this.lblUndo.TabIndex = 30;
            this.lblUndo.Visible = false;
            this.lblUndo.Click += new System.EventHandler(this.btnAggiorna_Click);
            // 
            // grdSpinEditor
            // 
            this.grdSpinEditor.Decimanli = 0;
            this.grdSpinEditor.GridContainer = null;
            this.grdSpinEditor.Location = new System.Drawing.Point(110, 6);
            this.grdSpinEditor.MaxVal = 0;
            this.grdSpinEditor.MinVal = 0;
            this.grdSpinEditor.Name = "grdSpinEditor";
            this.grdSpinEditor.Size = new System.Drawing.Size(196, 21);
            this.grdSpinEditor.Step = 0;
            this.grdSpinEditor.TabIndex = 43;
            this.grdSpinEditor.ValoreCambiato += new AlnoTia.ctrl.wt_Spin.ValoreCambiatoEvent(this.grdSpinEditor_ValoreCambiato);
            // 
            // grdComandi
            // 
            this.grdComandi.Cursor = System.Windows.Forms.Cursors.Default;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdComandi.DisplayLayout.Appearance = appearance8;
            this.grdComandi.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdComandi.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdComandi.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdComandi.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdComandi.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdComandi.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdComandi.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdComandi.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance9.BorderColor = System.Drawing.Color.Transparent;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Transparent;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance11;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance12.BorderColor = System.Drawing.Color.Black;
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance12;
            appearance13.BorderColor = System.Drawing.Color.Black;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance13;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance14;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance15;
            this.grdComandi.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdComandi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdComandi.ImageList = this.icone;
            this.grdComandi.Location = new System.Drawing.Point(0, 0);
            this.grdComandi.Name = "grdComandi";
            this.grdComandi.Size = new System.Drawing.Size(348, 163);
            this.grdComandi.TabIndex = 44;
            this.grdComandi.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.grdComandi.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdComandi.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdComandi.AfterColRegionScroll += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdComandi_AfterColRegionScroll);
            this.grdComandi.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdComandi_InitializeRow);
            this.grdComandi.BeforeEnterEditMode += new CancelEventHandler(this.grdComandi_BeforeEnterEditMode);
            this.grdComandi.AfterColRegionSize += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.grdComandi_AfterColRegionSize);
            this.grdComandi.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdComandi_InitializeLayout);
            this.grdComandi.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grdComandi_AfterColPosChanged);
            this.grdComandi.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdComandi_BeforeRowActivate);
            this.grdComandi.AfterRowRegionSize += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdComandi_AfterRowRegionSize);
            this.grdComandi.AfterRowActivate += new System.EventHandler(this.grdComandi_AfterRowActivate);
            this.grdComandi.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.grdComandi_AfterRowRegionScroll);
            this.grdComandi.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdComandi_AfterRowResize);
            this.grdComandi.BeforeRowDeactivate += new CancelEventHandler(this.grdComandi_BeforeRowDeactivate);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlAvanzamentoComandi);
            this.panel1.Controls.Add(this.grdSpinEditor);
            this.panel1.Controls.Add(this.grdComandi);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(348, 163);
            this.panel1.TabIndex = 45;
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.btnExit);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictNO);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictOK);
            this.pnlAvanzamentoComandi.Controls.Add(this.lblAvanzamentoComando);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(10, 28);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 45;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.Image = ((object)(resources.GetObject("appearance13.Image")));
            this.btnExit.Appearance = appearance6;
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance7.Image = ((object)(resources.GetObject("appearance14.Image")));
            this.btnExit.HotTrackAppearance = appearance7;
            this.btnExit.ImageSize = new System.Drawing.Size(33, 26);
            this.btnExit.Location = new System.Drawing.Point(294, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(33, 26);
            this.btnExit.TabIndex = 33;
            this.btnExit.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnExit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnExit.Visible = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.ImageLocation = "";
            this.pictSend.Location = new System.Drawing.Point(72, 0);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // pictNO
            // 
            this.pictNO.Image = ((System.Drawing.Image)(resources.GetObject("pictNO.Image")));
            this.pictNO.Location = new System.Drawing.Point(72, 0);
            this.pictNO.Name = "pictNO";
            this.pictNO.Size = new System.Drawing.Size(180, 74);
            this.pictNO.TabIndex = 35;
            this.pictNO.TabStop = false;
            this.pictNO.Visible = false;
            // 
            // pictOK
            // 
            this.pictOK.Image = ((System.Drawing.Image)(resources.GetObject("pictOK.Image")));
            this.pictOK.Location = new System.Drawing.Point(72, 0);
            this.pictOK.Name = "pictOK";
            this.pictOK.Size = new System.Drawing.Size(180, 74);
            this.pictOK.TabIndex = 35;
            this.pictOK.TabStop = false;
            this.pictOK.Visible = false;
            // 
            // lblAvanzamentoComando
            // 
            appearance5.FontData.Name = "Mangal";
            appearance5.ForeColor = System.Drawing.Color.White;
            appearance5.TextHAlignAsString = "Center";
            appearance5.TextVAlignAsString = "Middle";
            this.lblAvanzamentoComando.Appearance = appearance5;
            this.lblAvanzamentoComando.Location = new System.Drawing.Point(4, 78);
            this.lblAvanzamentoComando.Name = "lblAvanzamentoComando";
            this.lblAvanzamentoComando.Size = new System.Drawing.Size(316, 16);
            this.lblAvanzamentoComando.TabIndex = 0;
            // 
            // toolTipPanel
            // 
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
            // 
            // tmrCloseCmd
            // 
            this.tmrCloseCmd.Interval = 3000;
            this.tmrCloseCmd.Tick += new EventHandler(this.tmrCloseCmd_Tick);
            // 
            // PnlComandi
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlComandi";
            this.Size = new System.Drawing.Size(348, 195);
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdComandi)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictNO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOK)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Write-only. Each assignment builds a new view and rebinds the grid, which runs the
        /// layout and row initialisation handlers for the new rows.
        /// </summary>
        public DataTable Dettaglio {
            set {
                _dettaglio = value;
                // The reset runs before the view is built, so every row's IMPOSTAZIONE starts
                // equal to its current VALORE.
                ResettaImpostazioni();
                // Only rows flagged IMPOSTAZIONI = 'S' and VISUALIZZA = 'S' are shown, sorted by
                // ORDINE_VIS. Hidden rows stay in _dettaglio and can still be used to resolve
                // limits.
                _impostazioni = new DataView(_dettaglio, "IMPOSTAZIONI = 'S' AND VISUALIZZA = 'S'", "ORDINE_VIS", DataViewRowState.CurrentRows);
                // Clearing DataMember first makes the grid bind to the view itself rather than to
                // a named member of a previous source.
                this.grdComandi.DataMember = "";
                this.grdComandi.DataSource = _impostazioni;
                grdComandi.AlphaBlendMode = AlphaBlendMode.Standard;
                // GetRow(ChildRow.First) needs at least one visible row, so an empty view leaves
                // no active cell.
                if(_impostazioni.Count > 0)
                    this.grdComandi.ActiveCell = this.grdComandi.GetRow(ChildRow.First).Cells["NOME"];
                SettaGriglia();
            }
        }

        /// <summary>
        /// Write-only. btnConferma_Click and grdComandi_BeforeEnterEditMode read it at the moment
        /// of the click or edit.
        /// </summary>
        public bool CicloAttivo {
            set {
                _bCicloAttivo = value;
            }
        }

        /// <summary>
        /// Write-only. It must be set before the grid is bound to take effect.
        /// </summary>
        public bool Is_IO {
            set {
                _bIs_IO = value;
            }
        }

        /// <summary>
        /// The visibility of the progress panel doubles as the send-in-progress flag. It is cleared
        /// by the timer, by btnExit or by an unrecognised state.
        /// </summary>
        public bool ComandoInInvio {
            get {
                return pnlAvanzamentoComandi.Visible;
            }
        }

        /// <summary>
        /// Replaces the table reference rather than copying entries. DaiLimite reads it each time a
        /// numeric edit opens, so a new table applies from the next edit. A value that is not a
        /// Formula makes DaiLimite's cast throw, which it catches and turns into the sentinel.
        /// </summary>
        public Hashtable FormuleMinimi {
            set {
                this.Form_min = value;
            }
        }

        public Hashtable FormuleMassimi {
            set {
                this.Form_max = value;
            }
        }

        /// <summary>
        /// Sending is refused while a cycle is active or while a previous send is still showing
        /// progress.
        /// </summary>
        private void btnConferma_Click(object sender, EventArgs e) {
            // The cycle check comes first. With a cycle active, the operator sees the cycle
            // message even when a send is already in progress.
            if(_bCicloAttivo) {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlComandi_CicloAttivo", "ATTENZIONE: ciclo attivo non è possibile effettuare cambiamenti manuali."));
                return;
            }
            if(!ComandoInInvio) {
                //SALVO GLI EVENTUALI VALORI DI CELLA IN EDITING
                grdComandi.UpdateData();
                // Hiding the overlay leaves _currCellChange set, but grdSpinEditor_ValoreCambiato
                // checks Visible, so a late spin change is ignored. If nothing subscribes to
                // InvioRichiesto, the click stops here with no panel and no message.
                grdSpinEditor.Visible = false;
                //INVIO L'EVENTO
                if(InvioRichiesto != null) {
                    // The progress panel is shown before the event is raised. This makes
                    // ComandoInInvio true during the send, so repeated clicks are rejected.
                    StatoAvanzamentoComando(Costanti.STATO_INVIO.INIZIO);
                    // Raised synchronously from the click. The panel stays up until
                    // StatoAvanzamentoComando gets a closing state, or until the operator presses
                    // btnExit after an error.
                    InvioRichiesto();
                }
            } else
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Also wired to lblUndo. It reverts pending values without rebinding, and the grid shows
        /// the reverted IMPOSTAZIONE through the bound view.
        /// </summary>
        private void btnAggiorna_Click(object sender, EventArgs e) {
            ResettaImpostazioni();
        }


        /// <summary>
        /// Builds new tooltip info on each call, replacing what the buttons had. It runs from
        /// ResettaImpostazioni, so tooltips are set on the first Dettaglio assignment and again on
        /// every reset.
        /// </summary>
        private void SettaPanel() {
            //btnConferma
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            info.ToolTipText = MDIMainForm.resourceMan.getString("pnlComandi_btnComandi_ToolTip", "Invia comando allo strumento"); ;
            this.toolTipPanel.SetUltraToolTip(this.btnComando, info);

            //btnAnnullaComando
            info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            info.ToolTipText = MDIMainForm.resourceMan.getString("pnlComandi_btnAnnullaComando_ToolTip", "Annulla impostazioni e ripristina valori"); ;
            this.toolTipPanel.SetUltraToolTip(this.btnAggiorna, info);
        }


        /// <summary>
        /// Runs when the grid is bound to the view. It looks up columns by key, so the table must
        /// contain every column named below.
        /// </summary>
        private void grdComandi_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {
            UltraGrid grid = (UltraGrid)sender;
            // These override the designer values. For example, flat mode is set true in
            // InitializeComponent and switched off here.
            grid.UseOsThemes = DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            grid.UseFlatMode = DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
            // This width is subtracted from the grid width when the columns are sized further
            // down.
            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Opaque;
            // Row selectors start with image 0 of icone. The row activate and deactivate handlers
            // switch between 1 and 0, and grdSpinEditor_ValoreCambiato sets 4.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            //HEADERZ
            e.Layout.Bands[0].ColHeadersVisible = true;

            e.Layout.Bands[0].Columns["NOME"].Header.Caption = MDIMainForm.resourceMan.getString("pnlComandi_Colonna_Descri", "Nome"); ;
            e.Layout.Bands[0].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlComandi_Colonna_Valore", "Valore"); ;
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlComandi_Colonna_Impostazioni", "Impostazione"); ;
            e.Layout.Bands[0].Columns["UDM"].Header.Caption = MDIMainForm.resourceMan.getString("pnlComandi_Colonna_UdM", "UdM"); ;
            e.Layout.Bands[0].Columns["DESCRIUTENTE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlComandi_Colonna_DescriUtente", "UdM"); ;

            // These columns stay bound, and the limit, editor and filter logic still reads them
            // from rows by key. They are only kept off screen.
            e.Layout.Bands[0].Columns["ID"].Hidden = true;
            e.Layout.Bands[0].Columns["IDVAR"].Hidden = true;
            e.Layout.Bands[0].Columns["ID_MAX"].Hidden = true;
            e.Layout.Bands[0].Columns["ID_MIN"].Hidden = true;
            e.Layout.Bands[0].Columns["ID_OFFSET"].Hidden = true;
            e.Layout.Bands[0].Columns["VAL_MAX"].Hidden = true;
            e.Layout.Bands[0].Columns["VAL_MIN"].Hidden = true;
            e.Layout.Bands[0].Columns["VAL_OFFSET"].Hidden = true;
            e.Layout.Bands[0].Columns["STEP"].Hidden = true;
            e.Layout.Bands[0].Columns["DECIMALI"].Hidden = true;
            e.Layout.Bands[0].Columns["VISUALIZZA"].Hidden = true;
            e.Layout.Bands[0].Columns["SALVA"].Hidden = true;
            e.Layout.Bands[0].Columns["PRINCIPALE"].Hidden = true;
            e.Layout.Bands[0].Columns["FROMSTRUM"].Hidden = true;
            e.Layout.Bands[0].Columns["IMPOSTAZIONI"].Hidden = true;
            e.Layout.Bands[0].Columns["TOSTRUM"].Hidden = true;
            e.Layout.Bands[0].Columns["TIPO"].Hidden = true;
            e.Layout.Bands[0].Columns["STATO"].Hidden = true;
            e.Layout.Bands[0].Columns["TIMER"].Hidden = true;
            e.Layout.Bands[0].Columns["INVERTI"].Hidden = true;
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Hidden = true;
            e.Layout.Bands[0].Columns["ORDINE_VIS"].Hidden = true;
            e.Layout.Bands[0].Columns["AUT_CICLI"].Hidden = true;
            e.Layout.Bands[0].Columns["FORM_MAX"].Hidden = true;
            e.Layout.Bands[0].Columns["FORM_MIN"].Hidden = true;

            // Is_IO must be set before Dettaglio. Binding the data source triggers this layout
            // handler, which reads _bIs_IO to choose between the UDM and DESCRIUTENTE columns.
            e.Layout.Bands[0].Columns["UDM"].Hidden = _bIs_IO;
            e.Layout.Bands[0].Columns["DESCRIUTENTE"].Hidden = !_bIs_IO;

            // Widths are in twentieths of the space left after the row selector. For example, with
            // a width of 348 the space is 330. Non-I/O gives NOME 115, VALORE 49, UDM 33 and
            // IMPOSTAZIONE 115. I/O gives NOME 66, DESCRIUTENTE 132, VALORE 49 and IMPOSTAZIONE
            // 66. Integer division drops the remainders.
            int nTotWidth = grdComandi.Width - e.Layout.Override.RowSelectorWidth;
            e.Layout.Bands[0].Columns["NOME"].Width = _bIs_IO ? 4 * nTotWidth / 20 : 7 * nTotWidth / 20;
            e.Layout.Bands[0].Columns["DESCRIUTENTE"].Width = _bIs_IO ? 8 * nTotWidth / 20 : 0;
            e.Layout.Bands[0].Columns["VALORE"].Width = 3 * nTotWidth / 20;
            e.Layout.Bands[0].Columns["UDM"].Width = _bIs_IO ? 0 : 2 * nTotWidth / 20;
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].Width = _bIs_IO ? 4 * nTotWidth / 20 : 7 * nTotWidth / 20;
            // Only IMPOSTAZIONE is centred, overriding the band-wide left alignment set above.
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].CellAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["IMPOSTAZIONE"].CellAppearance.ImageVAlign = VAlign.Middle;


            grdComandi.AlphaBlendMode = AlphaBlendMode.Standard;
        }

        /// <summary>
        /// Hides the overlay, drops its target and makes the active cell opaque at ALPHA_LEVEL. The
        /// appearance is set on the cell object itself, so it stays on that cell after the cell is
        /// left.
        /// </summary>
        private void grdComandi_BeforeCellDeactivate(object sender, CancelEventArgs e) {
            grdSpinEditor.Visible = false;
            _currCellChange = null;
            if(grdComandi.ActiveCell != null) {
                grdComandi.ActiveCell.Appearance.AlphaLevel = ALPHA_LEVEL;
                grdComandi.ActiveCell.Appearance.BackColorAlpha = Alpha.Opaque;
                grdComandi.ActiveCell.Appearance.ForegroundAlpha = Alpha.Opaque;
            }
        }

        private void SettaGriglia() {
        }

        /// <summary>
        /// Changes are ignored once the overlay has been hidden or its target cell cleared. This
        /// prevents a late value from being written to another cell.
        /// </summary>
        private void grdSpinEditor_ValoreCambiato() {
            // With no active cell nothing is written, even if the overlay still has a target.
            if(grdComandi.ActiveCell == null)
                return;
            if(grdSpinEditor.Visible && _currCellChange != null) {
                // The value goes to the cell the overlay was opened on, which need not be the
                // active cell at this moment.
                _currCellChange.Value = grdSpinEditor.DaiValore();
                // Image 4 marks the row as edited. Images 1 and 0 mark the active and inactive
                // rows.
                _currCellChange.Row.RowSelectorAppearance.Image = 4;
            }
        }

        /// <summary>
        /// Picks the editor for VALORE and IMPOSTAZIONE from TIPO. A "P" type becomes DECIMALI or
        /// NODECIMALI according to the DECIMALI flag, and "I" and "O" get check editors. Any other
        /// type finds no item, so the editor is null.
        /// </summary>
        private void grdComandi_InitializeRow(object sender, InitializeRowEventArgs e) {
            // The type comes from the cell text. A "P" row whose DECIMALI is neither "S" nor "N"
            // keeps "P", which matches no list item, so it gets no editor.
            string sTipo = e.Row.Cells["TIPO"].Text;
            if(sTipo == "P" && e.Row.Cells["DECIMALI"].Text == "S")
                sTipo = "DECIMALI";
            else if(sTipo == "P" && e.Row.Cells["DECIMALI"].Text == "N")
                sTipo = "NODECIMALI";
            Infragistics.Win.ValueList valueList1 = GetEditorsValueList();
            int index = valueList1.FindStringExact(sTipo);
            Infragistics.Win.EmbeddableEditorBase editor = null;
            if(index >= 0) {
                editor = (Infragistics.Win.EmbeddableEditorBase)valueList1.ValueListItems[index].Tag;
            }
            // VALORE and IMPOSTAZIONE share one editor instance, and every row of the same type
            // uses that same cached instance.
            e.Row.Cells["VALORE"].Editor = editor;
            e.Row.Cells["IMPOSTAZIONE"].Editor = editor;
        }

        /// <summary>
        /// The overlay is placed in fixed pixels. Any scroll, resize or column move therefore hides
        /// it rather than leave it over the wrong cell.
        /// </summary>
        private void HideEditControls() {
            // The row-selector image is left as it is, so an edited marker (4) stays until the row
            // is activated or deactivated.
            grdSpinEditor.Visible = false;
            _currCellChange = null;
        }

        private void grdComandi_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e) {
            HideEditControls();
        }

        private void grdComandi_AfterColRegionScroll(object sender, ColScrollRegionEventArgs e) {
            HideEditControls();
        }

        private void grdComandi_AfterColRegionSize(object sender, ColScrollRegionEventArgs e) {
            HideEditControls();
        }

        private void grdComandi_AfterRowRegionSize(object sender, RowScrollRegionEventArgs e) {
            HideEditControls();
        }

        private void grdComandi_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e) {
            HideEditControls();
        }

        private void grdComandi_AfterRowResize(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e) {
            HideEditControls();
        }

        /// <summary>
        /// Numeric settings are not edited in place. A spin control is laid over the cell instead,
        /// and its limits are worked out fresh every time editing starts.
        /// </summary>
        private void grdComandi_BeforeEnterEditMode(object sender, CancelEventArgs e) {

            // This is raised before the cycle check, so listeners are notified even when the edit
            // is then refused.
            if(OnEnterParameter != null)
                OnEnterParameter();

            if(_bCicloAttivo) {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlComandi_CicloAttivo", "ATTENZIONE: ciclo attivo non è possibile effettuare cambiamenti manuali."));
                e.Cancel = true;
                return;
            }



            // The target is the grid's active cell, not a cell taken from the event arguments.
            UltraGridCell cell = grdComandi.ActiveCell;
            // Returning without setting Cancel lets the grid enter its own edit mode with the
            // row's editor. The same happens below when the cell has no UI element.
            if(cell == null)
                return;
            CellUIElement cellUIElement = (CellUIElement)cell.GetUIElement(grdComandi.ActiveRowScrollRegion, grdComandi.ActiveColScrollRegion);
            if(cellUIElement == null)
                return;

            // The spin editor sits in panel1, not inside the grid. The cell rectangle is therefore
            // shifted by the grid's location to get panel1 coordinates.
            int nX = cellUIElement.RectInsideBorders.Location.X + grdComandi.Location.X;
            int nY = cellUIElement.RectInsideBorders.Location.Y + grdComandi.Location.Y;
            int nWidth = cellUIElement.RectInsideBorders.Width;
            int nHeight = cellUIElement.RectInsideBorders.Height;
            // Only numeric "P" rows get the overlay, and only in IMPOSTAZIONE. VALORE is never
            // editable, whatever its type.
            if(cell.Column.Key == "IMPOSTAZIONE" && cell.Row.Cells["TIPO"].Value.ToString() == "P") {
                // The overlay is made visible only after value, limits and step are set. If
                // setting them raises ValoreCambiato while the overlay is hidden, the handler
                // ignores it. A parse failure in any of these columns throws out of this handler
                // with the overlay still hidden.
                _currCellChange = grdComandi.ActiveCell;
                grdSpinEditor.SetBounds(nX, nY, nWidth, nHeight);

                // These locals are shared by the maximum and minimum searches and are reset before
                // each one.
                string sIDToWant = string.Empty;
                double dVal = 0;
                bool bTrovato = false;
                int nPos = -1;
                int nCont = 0;
                // Double.Parse throws if IMPOSTAZIONE is empty or not numeric.
                grdSpinEditor.Valore = Double.Parse(cell.Row.Cells["IMPOSTAZIONE"].Value.ToString());

                // The maximum is chosen in priority order: a formula first, then a linked setting
                // given by ID_MAX, then the fixed VAL_MAX.
                if(cell.Row.Cells["FORM_MAX"].Value != DBNull.Value &&
                    cell.Row.Cells["FORM_MAX"].Value.ToString() != string.Empty) {
                    // ID is unboxed as a Guid to key Form_max. For example, with FORM_MAX filled
                    // but no entry for that Guid, DaiLimite returns 999999, and a VAL_MAX of "100"
                    // gives a maximum of 100.
                    dVal = DaiLimite((System.Guid)cell.Row.Cells["ID"].Value, false);
                    // 999999 is the value DaiLimite returns when it produces no result or its
                    // evaluation fails. In that case the fixed VAL_MAX is used.
                    grdSpinEditor.MaxVal = (dVal != 999999d) ?
                                            dVal : Double.Parse(cell.Row.Cells["VAL_MAX"].Value.ToString());
                } else if(cell.Row.Cells["ID_MAX"].Value != DBNull.Value &&
                            cell.Row.Cells["ID_MAX"].Value.ToString() != string.Empty) {
                    // Example: ID_MAX names a visible row whose pending IMPOSTAZIONE is "50" and
                    // whose VALORE is still 40, so the maximum is 50. If that row is hidden, its
                    // VALORE gives 40. If no row has that ID, the maximum is 0.
                    sIDToWant = cell.Row.Cells["ID_MAX"].Value.ToString();
                    bTrovato = false;
                    nPos = -1;
                    nCont = 0;
                    // Linear search over the visible settings. A linked row found here contributes
                    // its pending IMPOSTAZIONE, so the limit follows edits that have not been sent
                    // yet.
                    while(!bTrovato && nCont < _impostazioni.Count) {
                        // IDs are matched by their string forms, so ID_MAX must hold the same text
                        // the ID column produces.
                        if(_impostazioni[nCont]["ID"].ToString().CompareTo(sIDToWant) == 0) {
                            bTrovato = true;
                            nPos = nCont;
                        } else
                            nCont++;
                    }
                    // A linked row that is not visible contributes its current VALORE from the
                    // full table instead.
                    if(bTrovato)
                        grdSpinEditor.MaxVal = Double.Parse(_impostazioni[nPos]["IMPOSTAZIONE"].ToString());
                    else
                        grdSpinEditor.MaxVal = DaiDettaglio(sIDToWant);
                } else
                    grdSpinEditor.MaxVal = Double.Parse(cell.Row.Cells["VAL_MAX"].Value.ToString());


                // The minimum uses the same priority as the maximum: FORM_MIN, then ID_MIN, then
                // VAL_MIN.
                if(cell.Row.Cells["FORM_MIN"].Value != DBNull.Value &&
                    cell.Row.Cells["FORM_MIN"].Value.ToString() != string.Empty) {
                    dVal = DaiLimite((System.Guid)cell.Row.Cells["ID"].Value, true);
                    grdSpinEditor.MinVal = (dVal != 999999d) ?
                                            dVal : Double.Parse(cell.Row.Cells["VAL_MIN"].Value.ToString());
                } else if(cell.Row.Cells["ID_MIN"].Value != DBNull.Value &&
                    cell.Row.Cells["ID_MIN"].Value.ToString() != string.Empty) {
                    sIDToWant = cell.Row.Cells["ID_MIN"].Value.ToString();
                    bTrovato = false;
                    nPos = -1;
                    nCont = 0;
                    while(!bTrovato && nCont < _impostazioni.Count) {
                        if(_impostazioni[nCont]["ID"].ToString().CompareTo(sIDToWant) == 0) {
                            bTrovato = true;
                            nPos = nCont;
                        } else
                            nCont++;
                    }
                    if(bTrovato)
                        grdSpinEditor.MinVal = Double.Parse(_impostazioni[nPos]["IMPOSTAZIONE"].ToString());
                    else
                        grdSpinEditor.MinVal = DaiDettaglio(sIDToWant);
                } else
                    grdSpinEditor.MinVal = Double.Parse(cell.Row.Cells["VAL_MIN"].Value.ToString());

                // STEP must parse as a number, so an empty or non-numeric value throws here.
                grdSpinEditor.Step = Double.Parse(cell.Row.Cells["STEP"].Value.ToString());

                // BringToFront also lifts the overlay above the progress panel, which is also a
                // child of panel1.
                grdSpinEditor.Visible = true;
                grdSpinEditor.Focus();
                grdSpinEditor.BringToFront();

                // The grid's own edit mode is cancelled because the overlay does the editing.
                // Values come back through grdSpinEditor_ValoreCambiato.
                e.Cancel = true;
                return;
            } else {
                // Columns other than IMPOSTAZIONE are never editable. A non-"P" IMPOSTAZIONE cell
                // falls through to the row's own editor, such as the check box.
                if(cell.Column.Key != "IMPOSTAZIONE")
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Built once on first use and then shared by every row. Each item is found by its display
        /// text, and its Tag holds the editor.
        /// </summary>
        private Infragistics.Win.ValueList GetEditorsValueList() {
            // The list and its editors are created once. Every row's cells then refer to these
            // same instances.
            if(this.editorsValueList != null)
                return editorsValueList;

            Infragistics.Win.EmbeddableEditorBase editor = null;
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings = null;
            this.editorsValueList = new Infragistics.Win.ValueList();

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(System.Double);
            // Double editor for "P" rows with decimals. The mask takes a sign, up to eight integer
            // digits and four decimals.
            settings.MaskInput = "-nnnnnnnn.nnnn";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            this.editorsValueList.ValueListItems.Add(editor, "DECIMALI").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Int32 editor for "P" rows without decimals. Its mask takes a sign and up to eight
            // digits.
            settings.DataType = typeof(System.Int32);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            settings.MaskInput = "-nnnnnnnn";
            this.editorsValueList.ValueListItems.Add(editor, "NODECIMALI").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(System.Boolean);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            // "I" and "O" each get their own Boolean check editor, configured alike.
            this.editorsValueList.ValueListItems.Add(editor, "I").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(System.Boolean);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            this.editorsValueList.ValueListItems.Add(editor, "O").Tag = editor;
            return this.editorsValueList;
        }

        /// <summary>
        /// Changing row also hides the overlay, so a spin change can no longer reach the row that
        /// was left.
        /// </summary>
        private void grdComandi_BeforeRowActivate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e) {
            HideEditControls();
        }

        /// <summary>
        /// Image 1 marks the newly active row and replaces any edited marker (4) the row had.
        /// </summary>
        private void grdComandi_AfterRowActivate(object sender, EventArgs e) {
            if(grdComandi.ActiveRow != null)
                grdComandi.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// The row being left gets image 0, which also clears an edited marker set on it.
        /// </summary>
        private void grdComandi_BeforeRowDeactivate(object sender, CancelEventArgs e) {
            if(grdComandi.ActiveRow != null)
                grdComandi.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Returns VALORE from the first row in the full table whose ID matches. If nothing matches
        /// it returns 0, which then acts as the limit.
        /// </summary>
        private double DaiDettaglio(string sIDToWant) {
            // Used for linked limits and formula arguments, and the search stops at the first
            // match. If the matching row has an empty or non-numeric VALORE, Double.Parse throws,
            // and only the call from DaiLimite catches it.
            double dRis = 0;
            bool bTrovato = false;
            int nCont = 0;
            bTrovato = false;
            while(!bTrovato && nCont < _dettaglio.Rows.Count) {
                if(_dettaglio.Rows[nCont]["ID"].ToString().CompareTo(sIDToWant) == 0) {
                    bTrovato = true;
                    dRis = Double.Parse(_dettaglio.Rows[nCont]["VALORE"].ToString());
                } else
                    nCont++;
            }
            return dRis;
        }

        /// <summary>
        /// Evaluates the min or max formula for the variable. Form_min and Form_max are keyed by
        /// the row's ID Guid.
        /// </summary>
        private double DaiLimite(System.Guid idVar, bool bIsMin) {
            // This sentinel value means no formula result. Callers compare against it to fall back
            // to the fixed limit.
            double dRis = 999999d;
            try {
                BLLibrary.Strumenti.Formula oForm = null;
                // With no entry for the Guid, oForm stays null and the sentinel is returned
                // without evaluating anything.
                if(bIsMin && Form_min.Contains(idVar))
                    oForm = (BLLibrary.Strumenti.Formula)Form_min[idVar];
                else if(!bIsMin && Form_max.Contains(idVar))
                    oForm = (BLLibrary.Strumenti.Formula)Form_max[idVar];

                if(oForm != null) {
                    bool bTrovato;
                    int nCont = 0;
                    string sLoc;
                    // Each formula argument is first looked up among the visible settings by
                    // IDVAR, using the pending IMPOSTAZIONE. Otherwise DaiDettaglio supplies a
                    // value.
                    for(int nArg = 0; nArg < oForm.argomenti.Count; nArg++) {
                        bTrovato = false;
                        // Arguments are unboxed as Guids and compared by string form with IDVAR in
                        // the visible view. The fallback, DaiDettaglio, compares the same text
                        // against the ID column of the full table.
                        sLoc = ((System.Guid)oForm.argomenti[nArg]).ToString();
                        nCont = 0;
                        while(!bTrovato && nCont < _impostazioni.Count) {
                            if(_impostazioni[nCont]["IDVAR"].ToString().CompareTo(sLoc) == 0) {
                                bTrovato = true;
                                oForm.SettaArgomento((System.Guid)oForm.argomenti[nArg], Double.Parse(_impostazioni[nCont]["IMPOSTAZIONE"].ToString()));
                            } else {
                                nCont++;
                            }
                        }
                        if(!bTrovato) {
                            double dLoc = DaiDettaglio(sLoc);
                            oForm.SettaArgomento((System.Guid)oForm.argomenti[nArg], dLoc);
                        }
                    }
                    // Calcola runs only after every argument has been set from a visible or
                    // full-table row.
                    dRis = oForm.Calcola();
                }
            } catch(Exception exc) {
                // Any failure, including a bad cast, a parse error in a linked value or an error
                // in Calcola, shows its message and returns the sentinel. The caller then falls
                // back to the fixed limit.
                MessageBox.Show(exc.Message);
                dRis = 999999d;
            }
            return dRis;
        }



        /// <summary>
        /// Called by the host as a send goes on. Only INIZIO opens the panel. The middle states
        /// change the text only, so they show nothing while the panel is hidden.
        /// </summary>
        public void StatoAvanzamentoComando(Costanti.STATO_INVIO stato) {
            switch(stato) {
                case Costanti.STATO_INVIO.INIZIO:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AvvioComando", "Avvio Comando");
                    pictSend.Visible = true;
                    pictOK.Visible = false;
                    pictNO.Visible = false;
                    pnlAvanzamentoComandi.Visible = true;
                    // INIZIO also hides btnExit and the result pictures, which resets the panel
                    // after an earlier error.
                    btnExit.Visible = false;
                    break;
                case Costanti.STATO_INVIO.ATTENDI_RISORSE:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AttendiRisorse", "Attendi Risorse");
                    break;
                case Costanti.STATO_INVIO.INVIO_COMANDO:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_InvioComando", "Invio comando");
                    break;
                case Costanti.STATO_INVIO.ATTENDI_RISPOSTA:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_AttendiRisposta", "Attendi risposta");
                    break;
                case Costanti.STATO_INVIO.REINVIO_COMANDO:
                    // A failed attempt only changes the text. The panel stays open while the send
                    // is retried.
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ReinviaComando", "Reinvio comando");
                    break;
                case Costanti.STATO_INVIO.ADC_STATE_COMMAND_DONE:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ChiudiPositivamente", "Comando inviato correttamente");
                    pictSend.Visible = false;
                    pictOK.Visible = true;
                    pictNO.Visible = false;
                    // On success the panel closes by itself after the 3000 ms timer tick.
                    tmrCloseCmd.Enabled = true;
                    break;
                case Costanti.STATO_INVIO.ADC_STATE_COMMAND_ERROR:
                    lblAvanzamentoComando.Text = MDIMainForm.resourceMan.getString("wt_pnlComandi_ChiudiNegativamente", "Comando non inviato");
                    pictSend.Visible = false;
                    pictOK.Visible = false;
                    pictNO.Visible = true;
                    // On failure the panel stays open until the operator presses btnExit.
                    btnExit.Visible = true;
                    break;
                default:
                    // Any other state closes the panel at once.
                    pnlAvanzamentoComandi.Visible = false;
                    break;
            }


        }

        #region Gestione Comandi

        /// <summary>
        /// Discards the operator's edits by copying VALORE into IMPOSTAZIONE for every row, hidden
        /// ones included. With no table set, only the tooltips are refreshed.
        /// </summary>
        public void ResettaImpostazioni() {
            SettaPanel();
            if(_dettaglio != null)
                foreach(DataRow row in _dettaglio.Rows) {
                    // The value is copied as an object, so a DBNull VALORE gives a DBNull
                    // IMPOSTAZIONE, which Double.Parse rejects when that row is next edited.
                    row["IMPOSTAZIONE"] = row["VALORE"];
                }
        }


        #endregion


        private void tmrCloseCmd_Tick(object sender, EventArgs e) {
            // The timer is stopped here so it fires only once per successful send.
            pnlAvanzamentoComandi.Visible = false;
            tmrCloseCmd.Enabled = false;
        }

        /// <summary>
        /// Shown only by the error state. Hiding the panel makes ComandoInInvio false, so the next
        /// click can send again.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e) {
            pnlAvanzamentoComandi.Visible = false;
        }



    }
}
