/*
 * Runs a two-step wizard that compares the instruments configured on one node with the devices
 * that answer on its ports. SettaPanel must be called first. It loads the node's ports and enabled
 * instruments, drops MODBUS entries, builds the PORTE/STRUMENTI DataSet and binds the port list.
 * On step 1 Next starts the background worker in scan mode, which polls addresses 0 to 31 on each
 * ticked port and marks each instrument as found, new or not found. On step 2 the user picks an
 * operation per instrument, and End runs the same worker in save mode. RunWorkerCompleted uses
 * _iStep to tell the two jobs apart.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Infragistics.Win.UltraWinToolTip;
using DBLibrary.Dati;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Inherits wt_panel, whose ChiudiPanel closes it. The caller reads the outcome through
    /// Risultato after closing.
    /// </summary>
    public class pnlNet_wizConfig : AlnoTia.pnl.wt_panel
	{
        #region Const 

            /// <summary>
            /// Bool column added to the port table. Only ticked rows are scanned by the worker.
            /// </summary>
            private const string COL_SEL = "SEL";
            /// <summary>
            /// Column in STRUMENTI holding a one-letter state code taken from _dtStatoStrumento.
            /// </summary>
            private const string COL_STATO = "STATO_STRUMENTO";
            /// <summary>
            /// Display column of _dtStatoStrumento, shown in the state combo in place of the code.
            /// </summary>
            private const string COL_STATO_DESCRI = "STATO_DESCRI";
            /// <summary>
            /// Column in STRUMENTI holding a one-letter operation code. It is edited through
            /// grdElencoOperazioni and read by the save branch.
            /// </summary>
            private const string COL_OPERATION = "OPERATION_STRUMENTO";
            /// <summary>
            /// Display column of _dtOperationStrumento, the only column the operation dropdown
            /// shows.
            /// </summary>
            private const string COL_OPERATION_DESCRI = "OPERATION_STRUMENTO_DESCRI";

            /// <summary>
            /// Table names inside _dsNet. PORTE is the parent and STRUMENTI the child of relation
            /// NP, so grdTPC shows ports as band 0 and instruments as band 1.
            /// </summary>
            private const string TABLE_PORTE = "PORTE";
            private const string TABLE_STRUMENTI = "STRUMENTI";

            /// <summary>
            /// Arguments passed to RunWorkerAsync. DoWork treats WORK_TO_ASK as the scan and any
            /// other value as the save.
            /// </summary>
            private const int WORK_TO_SAVE = 1;
            private const int WORK_TO_ASK = 2;
        #endregion

        #region Attributi
            /// <summary>
            /// Outcome read through Risultato. It starts as Cancel and becomes OK only when the
            /// save succeeds on the last step.
            /// </summary>
            private DialogResult _dlgRes = DialogResult.Cancel;
        
            private System.Windows.Forms.Panel pnlBtn;
		    /// <summary>
		    /// Required designer variable.
		    /// </summary>
		    private System.ComponentModel.Container components = null;
		    private System.Windows.Forms.Panel pnlStep1;
		    private System.Windows.Forms.Panel pnlStep2;
		    private Infragistics.Win.UltraWinGrid.UltraGrid grdCOM;
		    private System.Windows.Forms.ImageList icone;
		    private Infragistics.Win.UltraWinGrid.UltraGrid grdTPC;
		    private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
		    private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
		    private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
		    private Infragistics.Win.Misc.UltraLabel wt_btnNext;
		    private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
		    private Infragistics.Win.Misc.UltraLabel wt_collapse;
		    private Infragistics.Win.Misc.UltraLabel wt_Explode;
		    private System.Windows.Forms.Panel pnlCaption;
		    private Infragistics.Win.Misc.UltraLabel lblCaption;
		    private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
		    private System.Windows.Forms.ImageList imgCaption;
		    /// <summary>
		    /// Current wizard step, 1 or 2. Back decrements it and a successful scan increments it.
		    /// VisualizzaStep and RunWorkerCompleted read it to choose between moving on and
		    /// closing.
		    /// </summary>
		    private int _iStep = 1;
		    /// <summary>
		    /// Last step. End is enabled only here, and a successful worker run on this step closes
		    /// the panel.
		    /// </summary>
		    private int _endStep = 2;
		    /// <summary>
		    /// First step. Back is disabled while _iStep equals it.
		    /// </summary>
		    private int _initStep = 1;
		    private Infragistics.Win.Misc.UltraLabel lblListCOM;
		    private System.Windows.Forms.Panel panel1;
		    /// <summary>
		    /// Node id given to SettaPanel. It is used to load ports and instruments and as the
		    /// target of the save.
		    /// </summary>
		    private Guid _sID = Guid.Empty;
		    /// <summary>
		    /// Node name given to SettaPanel and passed on to AggiornaDispositivi.
		    /// </summary>
		    private string _sNomeNodo = string.Empty;
		    private System.Windows.Forms.Panel pnlAvanzamento;
		    private Infragistics.Win.Misc.UltraLabel lblAvanzamento;
		    private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
		    private string _sLingua = "IT";
            /// <summary>
            /// Connection string used by every database call in SettaPanel, CaricaModuli and the
            /// save.
            /// </summary>
            private string _sConn;
		
		    /// <summary>
		    /// Ports of the node as returned by dtNodo.DaiPorte, plus the SEL column. It is bound
		    /// to grdCOM and filtered on SEL when the scan starts.
		    /// </summary>
		    private System.Data.DataTable _dtPorteTNet;
		    /// <summary>
		    /// Enabled instruments of the node, without MODBUS ones. The scan copies them per port
		    /// into STRUMENTI as the configured baseline.
		    /// </summary>
		    private System.Data.DataTable _dtInstrument;
		
		    /// <summary>
		    /// Scan result with PORTE and STRUMENTI linked by NP. The worker rebuilds it on each
		    /// scan, grdTPC edits it on step 2 and the save reads its operation codes.
		    /// </summary>
		    private DataSet _dsNet;
		    /// <summary>
		    /// Module catalogue with IDMODULO and DESCRI. It is the value list of the module column
		    /// in grdTPC.
		    /// </summary>
		    private DataTable _dtModuli;
		    /// <summary>
		    /// Lookup rows with TIPO_APP, REL_SW, IDMODULO and DESCRI. The scan selects on the
		    /// first two and reads the module and its name from the match.
		    /// </summary>
		    private DataTable _dtAuto;
		
		    /// <summary>
		    /// State codes with translated descriptions, built in SettaPanel and used as the state
		    /// combo of grdTPC.
		    /// </summary>
		    private DataTable _dtStatoStrumento;
		    /// <summary>
		    /// Operation codes with translated descriptions, built in SettaPanel and bound to
		    /// grdElencoOperazioni.
		    /// </summary>
		    private DataTable _dtOperationStrumento;
            
		    /// <summary>
		    /// Timeout passed to SettaPorta for each port. SettaPanel replaces the default.
		    /// </summary>
		    private int _iTimeOut = 3;
		    private System.ComponentModel.BackgroundWorker wt_bckRequestInfo;
		    /// <summary>
		    /// Set by DoWork when a run was aborted or failed. RunWorkerCompleted reads it and
		    /// clears it at its end.
		    /// </summary>
		    private bool _bAbort = false;
		    /// <summary>
		    /// Thread running DoWork, stored so btnExit can abort it. It keeps pointing at that
		    /// thread after the run ends.
		    /// </summary>
		    private System.Threading.Thread _worker;
            private Infragistics.Win.Misc.UltraLabel btnExit;
            private PictureBox pictureBox1;
            /// <summary>
            /// Hidden dropdown bound to _dtOperationStrumento. grdTPC uses it as the value list of
            /// the operation column.
            /// </summary>
            internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoOperazioni;
        #endregion
        
        /// <summary>
        /// Disposes the designer container, which owns the image lists and the tooltip manager
        /// created with it, then lets the base class dispose the controls.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlNet_wizConfig));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.grdCOM = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.lblListCOM = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.grdElencoOperazioni = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.wt_collapse = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Explode = new Infragistics.Win.Misc.UltraLabel();
            this.grdTPC = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlAvanzamento = new System.Windows.Forms.Panel();
            this.lblAvanzamento = new Infragistics.Win.Misc.UltraLabel();
            this.btnExit = new Infragistics.Win.Misc.UltraLabel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.wt_bckRequestInfo = new System.ComponentModel.BackgroundWorker();
            this.pnlBtn.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdCOM)).BeginInit();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoOperazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTPC)).BeginInit();
            this.pnlCaption.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlAvanzamento.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBtn
            // 
            this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlBtn.Controls.Add(this.wt_btnEnd);
            this.pnlBtn.Controls.Add(this.wt_btnPrec);
            this.pnlBtn.Controls.Add(this.wt_btnNext);
            this.pnlBtn.Controls.Add(this.wt_btnCancel);
            this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtn.Location = new System.Drawing.Point(0, 573);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(790, 29);
            this.pnlBtn.TabIndex = 0;
            // 
            // wt_btnEnd
            // 
            this.wt_btnEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.wt_btnEnd.Appearance = appearance1;
            this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.wt_btnEnd.HotTrackAppearance = appearance2;
            this.wt_btnEnd.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.Location = new System.Drawing.Point(752, 2);
            this.wt_btnEnd.Name = "wt_btnEnd";
            this.wt_btnEnd.Size = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.TabIndex = 33;
            this.wt_btnEnd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnEnd.Click += new System.EventHandler(this.wt_btnEnd_Click);
            // 
            // wt_btnPrec
            // 
            this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.wt_btnPrec.Appearance = appearance3;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.wt_btnPrec.HotTrackAppearance = appearance4;
            this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.Location = new System.Drawing.Point(629, 2);
            this.wt_btnPrec.Name = "wt_btnPrec";
            this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.TabIndex = 33;
            this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnPrec.Click += new System.EventHandler(this.wt_btnPrec_Click);
            // 
            // wt_btnNext
            // 
            this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.wt_btnNext.Appearance = appearance5;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            this.wt_btnNext.HotTrackAppearance = appearance6;
            this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnNext.Location = new System.Drawing.Point(690, 2);
            this.wt_btnNext.Name = "wt_btnNext";
            this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
            this.wt_btnNext.TabIndex = 33;
            this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNext.Click += new System.EventHandler(this.wt_btnNext_Click);
            // 
            // wt_btnCancel
            // 
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.wt_btnCancel.Appearance = appearance7;
            this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            this.wt_btnCancel.HotTrackAppearance = appearance8;
            this.wt_btnCancel.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.Location = new System.Drawing.Point(2, 2);
            this.wt_btnCancel.Name = "wt_btnCancel";
            this.wt_btnCancel.Size = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.TabIndex = 33;
            this.wt_btnCancel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnCancel.Click += new System.EventHandler(this.wt_btnCancel_Click);
            // 
            // pnlStep1
            // 
            this.pnlStep1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep1.Controls.Add(this.grdCOM);
            this.pnlStep1.Controls.Add(this.lblListCOM);
            this.pnlStep1.Location = new System.Drawing.Point(-43, 0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(828, 500);
            this.pnlStep1.TabIndex = 1;
            // 
            // grdCOM
            // 
            this.grdCOM.Cursor = System.Windows.Forms.Cursors.Default;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance9.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance9.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdCOM.DisplayLayout.Appearance = appearance9;
            this.grdCOM.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdCOM.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdCOM.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdCOM.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdCOM.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdCOM.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdCOM.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance10.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook1.Appearance = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            appearance11.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearance = appearance11;
            appearance12.BorderColor = System.Drawing.Color.Transparent;
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance12;
            appearance13.BorderColor = System.Drawing.Color.Transparent;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceVertical = appearance13;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OppositeEnds;
            appearance14.BorderColor = System.Drawing.Color.Black;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance14;
            appearance15.BorderColor = System.Drawing.Color.Black;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceVertical = appearance15;
            appearance16.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceHorizontal = appearance16;
            appearance17.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance17.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceVertical = appearance17;
            this.grdCOM.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdCOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdCOM.ImageList = this.icone;
            this.grdCOM.Location = new System.Drawing.Point(0, 40);
            this.grdCOM.Name = "grdCOM";
            this.grdCOM.Size = new System.Drawing.Size(828, 460);
            this.grdCOM.TabIndex = 20;
            this.grdCOM.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdCOM.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdCOM.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdCOM.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grd_BeforeEnterEditMode);
            this.grdCOM.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdCOM.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
            this.grdCOM.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdCOM.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // icone
            // 
            this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
            this.icone.TransparentColor = System.Drawing.Color.Transparent;
            this.icone.Images.SetKeyName(0, "");
            this.icone.Images.SetKeyName(1, "");
            this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
            this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
            // 
            // lblListCOM
            // 
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance18.FontData.BoldAsString = "True";
            appearance18.FontData.Name = "Microsoft Sans Serif";
            appearance18.FontData.SizeInPoints = 11F;
            appearance18.ForeColor = System.Drawing.Color.White;
            appearance18.TextVAlignAsString = "Middle";
            this.lblListCOM.Appearance = appearance18;
            this.lblListCOM.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblListCOM.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblListCOM.Location = new System.Drawing.Point(0, 0);
            this.lblListCOM.Name = "lblListCOM";
            this.lblListCOM.Padding = new System.Drawing.Size(5, 0);
            this.lblListCOM.Size = new System.Drawing.Size(828, 40);
            this.lblListCOM.TabIndex = 34;
            this.lblListCOM.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // pnlStep2
            // 
            this.pnlStep2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStep2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep2.Controls.Add(this.grdElencoOperazioni);
            this.pnlStep2.Controls.Add(this.wt_collapse);
            this.pnlStep2.Controls.Add(this.wt_Explode);
            this.pnlStep2.Controls.Add(this.grdTPC);
            this.pnlStep2.Location = new System.Drawing.Point(-24, 8);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(727, 500);
            this.pnlStep2.TabIndex = 1;
            // 
            // grdElencoOperazioni
            // 
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.grdElencoOperazioni.DisplayLayout.Appearance = appearance19;
            this.grdElencoOperazioni.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.grdElencoOperazioni.DisplayLayout.Override.CellAppearance = appearance20;
            appearance21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance21.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance21.FontData.BoldAsString = "True";
            appearance21.ForeColor = System.Drawing.Color.White;
            appearance21.TextHAlignAsString = "Left";
            appearance21.TextVAlignAsString = "Middle";
            this.grdElencoOperazioni.DisplayLayout.Override.HeaderAppearance = appearance21;
            appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.AppearanceVertical = appearance22;
            appearance23.BorderColor = System.Drawing.Color.Transparent;
            appearance23.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook2.ButtonAppearance = appearance23;
            appearance24.BackColor = System.Drawing.Color.Transparent;
            appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ButtonAppearanceVertical = appearance24;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OppositeEnds;
            appearance25.BackColor = System.Drawing.Color.Black;
            appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook2.ThumbAppearanceVertical = appearance25;
            this.grdElencoOperazioni.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdElencoOperazioni.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoOperazioni.Location = new System.Drawing.Point(47, 282);
            this.grdElencoOperazioni.Name = "grdElencoOperazioni";
            this.grdElencoOperazioni.Size = new System.Drawing.Size(339, 150);
            this.grdElencoOperazioni.TabIndex = 34;
            this.grdElencoOperazioni.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoOperazioni.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoOperazioni.Visible = false;
            this.grdElencoOperazioni.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdElencoStati_InitializeLayout);
            // 
            // wt_collapse
            // 
            this.wt_collapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
            this.wt_collapse.Appearance = appearance26;
            this.wt_collapse.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.wt_collapse.HotTrackAppearance = appearance27;
            this.wt_collapse.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_collapse.Location = new System.Drawing.Point(689, 442);
            this.wt_collapse.Name = "wt_collapse";
            this.wt_collapse.Size = new System.Drawing.Size(33, 26);
            this.wt_collapse.TabIndex = 33;
            this.wt_collapse.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_collapse.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_collapse.Click += new System.EventHandler(this.wt_collapse_Click);
            // 
            // wt_Explode
            // 
            this.wt_Explode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance28.Image = ((object)(resources.GetObject("appearance28.Image")));
            this.wt_Explode.Appearance = appearance28;
            this.wt_Explode.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
            this.wt_Explode.HotTrackAppearance = appearance29;
            this.wt_Explode.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_Explode.Location = new System.Drawing.Point(689, 413);
            this.wt_Explode.Name = "wt_Explode";
            this.wt_Explode.Size = new System.Drawing.Size(33, 26);
            this.wt_Explode.TabIndex = 33;
            this.wt_Explode.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_Explode.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_Explode.Click += new System.EventHandler(this.wt_Explode_Click);
            // 
            // grdTPC
            // 
            this.grdTPC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTPC.Cursor = System.Windows.Forms.Cursors.Default;
            appearance30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance30.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance30.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance30.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance30.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance30.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdTPC.DisplayLayout.Appearance = appearance30;
            this.grdTPC.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdTPC.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdTPC.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdTPC.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdTPC.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdTPC.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdTPC.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance31.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook3.Appearance = appearance31;
            appearance32.BorderColor = System.Drawing.Color.Transparent;
            appearance32.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance32.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance32.ImageBackground")));
            appearance32.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearance = appearance32;
            appearance33.BorderColor = System.Drawing.Color.Transparent;
            appearance33.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance33.ImageBackground")));
            appearance33.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearanceHorizontal = appearance33;
            appearance34.BorderColor = System.Drawing.Color.Transparent;
            appearance34.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance34.ImageBackground")));
            appearance34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ButtonAppearanceVertical = appearance34;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OppositeEnds;
            appearance35.BorderColor = System.Drawing.Color.Black;
            appearance35.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance35.ImageBackground")));
            appearance35.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ThumbAppearanceHorizontal = appearance35;
            appearance36.BorderColor = System.Drawing.Color.Black;
            appearance36.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance36.ImageBackground")));
            appearance36.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.ThumbAppearanceVertical = appearance36;
            appearance37.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance37.ImageBackground")));
            appearance37.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.TrackAppearanceHorizontal = appearance37;
            appearance38.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance38.ImageBackground")));
            appearance38.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook3.TrackAppearanceVertical = appearance38;
            this.grdTPC.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdTPC.ImageList = this.icone;
            this.grdTPC.Location = new System.Drawing.Point(5, 4);
            this.grdTPC.Name = "grdTPC";
            this.grdTPC.Size = new System.Drawing.Size(679, 483);
            this.grdTPC.TabIndex = 21;
            this.grdTPC.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.grdTPC.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdTPC.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdTPC.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grdTPC_BeforeCellUpdate);
            this.grdTPC.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeEnterEditMode);
            this.grdTPC.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowExpanded);
            this.grdTPC.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdTPC_InitializeLayout);
            this.grdTPC.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowCollapsed);
            this.grdTPC.AfterRowActivate += new System.EventHandler(this.grdTPC_AfterRowActivate);
            this.grdTPC.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdTPC_InitializeRow);
            this.grdTPC.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeRowDeactivate);
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCaption.Controls.Add(this.lblCaption);
            this.pnlCaption.Controls.Add(this.pictCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(790, 73);
            this.pnlCaption.TabIndex = 34;
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance39.FontData.BoldAsString = "True";
            appearance39.FontData.Name = "Microsoft Sans Serif";
            appearance39.FontData.SizeInPoints = 14F;
            appearance39.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance39;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(595, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // pictCaption
            // 
            this.pictCaption.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictCaption.Image = ((object)(resources.GetObject("pictCaption.Image")));
            this.pictCaption.Location = new System.Drawing.Point(10, 11);
            this.pictCaption.Name = "pictCaption";
            this.pictCaption.Size = new System.Drawing.Size(80, 56);
            this.pictCaption.TabIndex = 0;
            // 
            // ToolTipPanel
            // 
            this.ToolTipPanel.ContainingControl = this;
            this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // imgCaption
            // 
            this.imgCaption.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgCaption.ImageStream")));
            this.imgCaption.TransparentColor = System.Drawing.Color.Transparent;
            this.imgCaption.Images.SetKeyName(0, "icona order.jpg");
            this.imgCaption.Images.SetKeyName(1, "icona add.jpg");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pnlStep2);
            this.panel1.Controls.Add(this.pnlStep1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(790, 500);
            this.panel1.TabIndex = 35;
            // 
            // pnlAvanzamento
            // 
            this.pnlAvanzamento.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamento.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamento.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamento.Controls.Add(this.lblAvanzamento);
            this.pnlAvanzamento.Controls.Add(this.btnExit);
            this.pnlAvanzamento.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamento.Controls.Add(this.pictureBox1);
            this.pnlAvanzamento.Location = new System.Drawing.Point(231, 239);
            this.pnlAvanzamento.Name = "pnlAvanzamento";
            this.pnlAvanzamento.Size = new System.Drawing.Size(328, 124);
            this.pnlAvanzamento.TabIndex = 58;
            this.pnlAvanzamento.Visible = false;
            // 
            // lblAvanzamento
            // 
            appearance40.FontData.Name = "Mangal";
            appearance40.ForeColor = System.Drawing.Color.White;
            appearance40.TextHAlignAsString = "Center";
            appearance40.TextVAlignAsString = "Middle";
            this.lblAvanzamento.Appearance = appearance40;
            this.lblAvanzamento.Location = new System.Drawing.Point(5, 68);
            this.lblAvanzamento.Name = "lblAvanzamento";
            this.lblAvanzamento.Size = new System.Drawing.Size(316, 28);
            this.lblAvanzamento.TabIndex = 37;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance41.Image = ((object)(resources.GetObject("appearance41.Image")));
            this.btnExit.Appearance = appearance41;
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance42.Image = ((object)(resources.GetObject("appearance42.Image")));
            this.btnExit.HotTrackAppearance = appearance42;
            this.btnExit.ImageSize = new System.Drawing.Size(33, 26);
            this.btnExit.Location = new System.Drawing.Point(290, 3);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(33, 26);
            this.btnExit.TabIndex = 33;
            this.btnExit.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnExit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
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
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImageLocation = "";
            this.pictureBox1.Location = new System.Drawing.Point(72, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(180, 74);
            this.pictureBox1.TabIndex = 35;
            this.pictureBox1.TabStop = false;
            // 
            // wt_bckRequestInfo
            // 
            this.wt_bckRequestInfo.WorkerReportsProgress = true;
            this.wt_bckRequestInfo.WorkerSupportsCancellation = true;
            this.wt_bckRequestInfo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_bckRequestInfo_DoWork);
            this.wt_bckRequestInfo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_bckRequestInfo_RunWorkerCompleted);
            this.wt_bckRequestInfo.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_bckRequestInfo_ProgressChanged);
            // 
            // pnlNet_wizConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.pnlAvanzamento);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlBtn);
            this.Name = "pnlNet_wizConfig";
            this.Size = new System.Drawing.Size(790, 602);
            this.pnlBtn.ResumeLayout(false);
            this.pnlBtn.PerformLayout();
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdCOM)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoOperazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTPC)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlAvanzamento.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		
        #region COSTRUTTORE

		    /// <summary>
		    /// Builds the controls only. The grids get their data in SettaPanel, which must run
		    /// before the panel is shown.
		    /// </summary>
		    public pnlNet_wizConfig()
		    {
			    //
			    // Required for Windows Form Designer support
			    //
			    InitializeComponent();
			
			    // Both step panels fill the same area. VisualizzaStep shows only the one for the
			    // current step.
			    pnlStep1.Dock = DockStyle.Fill;
			    pnlStep2.Dock = DockStyle.Fill;
		    }
	    #endregion
        
        /// <summary>
        /// Shows the panel of the current step, loads its caption from the resource manager and
        /// sets the navigation buttons from _iStep, _initStep and _endStep. RunWorkerCompleted
        /// calls it after every run to restore the buttons that Next and End disabled.
        /// </summary>
        private void VisualizzaStep()
		{
			pnlStep1.Visible = _iStep ==1;
			pnlStep2.Visible = _iStep ==2;
			
			// imgCaption holds one image per step, so step n uses index n - 1.
			pictCaption.Image = imgCaption.Images[_iStep-1];
			if(_iStep ==1)
			{
				lblCaption.Text =MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Caption_1", "");
			}
			else
			{
                lblCaption.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Caption_2", "");
			}			
			// End is enabled only on the last step, Next on every other step, and Back on every
			// step except the first.
			wt_btnEnd.Enabled = _iStep == _endStep;
			wt_btnPrec.Enabled = _iStep != _initStep;
			wt_btnNext.Enabled = _iStep != _endStep;
		}

		/// <summary>
		/// Closes without touching _dlgRes, so Risultato stays Cancel unless a save already
		/// succeeded.
		/// </summary>
		private void wt_btnCancel_Click(object sender, EventArgs e)
		{
			ChiudiPanel();
		}

		/// <summary>
		/// No lower-bound check is needed because VisualizzaStep disables Back on the first step.
		/// Going back keeps _dsNet as it is. A later Next rescans and rebuilds it.
		/// </summary>
		private void wt_btnPrec_Click(object sender, EventArgs e)
		{
			_iStep --;
			VisualizzaStep();
		}

		/// <summary>
		/// Starts the scan from step 1. At least one ticked port is required. Otherwise only a
		/// warning is shown and the step stays the same.
		/// </summary>
		private void wt_btnNext_Click(object sender, EventArgs e)
		{
			try
			{
				bool bToContinue = false;
								
				// UpdateData commits a pending check-box edit to _dtPorteTNet before the SEL
				// values are read.
				grdCOM.UpdateData();
															
				// The loop only looks for any ticked row. A single one is enough to start.
				foreach(DataRow dr in _dtPorteTNet.Rows)
				{
					if(Convert.ToBoolean(dr[COL_SEL]))
						bToContinue = true;					
				}
			
				if(bToContinue)
				{
					// All navigation is disabled while the worker runs. RunWorkerCompleted
					// restores it through VisualizzaStep.
					wt_btnEnd.Enabled = false;
					wt_btnPrec.Enabled = false;
					// Disabling Next and End also stops RunWorkerAsync from being called again
					// while the worker is busy, which would throw InvalidOperationException.
					wt_btnNext.Enabled = false;
					// Cancel is disabled too, so the panel cannot close while the worker is still
					// writing to _dsNet.
					wt_btnCancel.Enabled = false;
                    lblAvanzamento.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressStart", "...");
                    // The bar restarts at 0. ProgressChanged makes it visible on the first report.
                    pnlProgBar.Value = 0;
					// The overlay covers the steps and holds btnExit, which is the only way to
					// stop a running job.
					pnlAvanzamento.Visible = true;
					// grdTPC is unbound while the worker rebuilds _dsNet. RunWorkerCompleted binds
					// it again.
					grdTPC.DataSource = null;
					// The argument selects the branch in DoWork: WORK_TO_ASK scans, WORK_TO_SAVE
					// saves.
					wt_bckRequestInfo.RunWorkerAsync(WORK_TO_ASK);
				}
				else
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning1", "ATTENZIONE: occorre indicare almeno una porta su cui lanciare la procedura di autoriconoscimento ..."));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Starts the save. End is enabled only on the last step, so _dsNet already holds a
		/// finished scan here. On success RunWorkerCompleted sets OK and closes the panel.
		/// </summary>
		private void wt_btnEnd_Click(object sender, EventArgs e)
		{
			// Commits any pending edit in grdTPC so the save sees the last chosen operation.
			grdTPC.UpdateData();
			wt_btnEnd.Enabled = false;
			wt_btnPrec.Enabled = false;
			wt_btnNext.Enabled = false;
			wt_btnCancel.Enabled = false;
            lblAvanzamento.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressSaving_1", "...");
            pnlProgBar.Value =0;
			pnlAvanzamento.Visible = true;
			// The save branch sends only the rows marked R and N to the device layer.
			wt_bckRequestInfo.RunWorkerAsync(WORK_TO_SAVE);
		}

		/// <summary>
		/// Merges every non-deleted NODO, COM, STR and MIS row of ds1 into ds2 when ds2 has no row
		/// with the same primary key, then empties ds1. Rows.Find needs a primary key on each of
		/// these tables in ds2. For COM the key is IDNODO plus PORTA. Rows already present in ds2
		/// are skipped, not overwritten.
		/// </summary>
		private void MoveInfo(DataSet ds1,DataSet ds2)
		{
			object[] values;
			DataRow r,row;

			// Nodes go first, then ports, devices and measures, so each parent row is already in
			// ds2 when its children are added.
			foreach(DataRow row1 in ds1.Tables["NODO"].Rows)
			{
				if(row1.RowState != DataRowState.Deleted)
				{
					values = new object[1];
					values[0] = row1["IDNODO"];

					r = ds2.Tables["NODO"].Rows.Find(values);
					if(r==null)
					{
						row = ds2.Tables["NODO"].NewRow();
						row["IDNODO"] = row1["IDNODO"];
						row["NOME"] = row1["NOME"];	 
						ds2.Tables["NODO"].Rows.Add(row);							
					}
				}
			}

			foreach(DataRow row2 in ds1.Tables["COM"].Rows)
			{
				if(row2.RowState != DataRowState.Deleted)
				{
					values = new object[2];
					values[0] = row2["IDNODO"];
					values[1] = row2["PORTA"];

					r = ds2.Tables["COM"].Rows.Find(values);
					if(r==null)
					{
						row = ds2.Tables["COM"].NewRow();
						row["IDNODO"] = row2["IDNODO"];
						row["PORTA"] = row2["PORTA"];	 
						ds2.Tables["COM"].Rows.Add(row);							
					}
				}
			}

			foreach(DataRow rowS in ds1.Tables["STR"].Rows)
			{
				if(rowS.RowState != DataRowState.Deleted)
				{
					values = new object[1];
					values[0] = rowS["IDDISPOSITIVO"];
					
					DataRow r3 = ds2.Tables["STR"].Rows.Find(values);
					if(r3==null)
					{
						DataRow rowT = ds2.Tables["STR"].NewRow();
						rowT["IDDISPOSITIVO"] = rowS["IDDISPOSITIVO"];
						rowT["IDNODO"] = rowS["IDNODO"];
						rowT["PORTA"] = rowS["PORTA"];
						rowT["INDIRIZZO_NR"] = rowS["INDIRIZZO_NR"];
						rowT["DESCRI"] = rowS["DESCRI"]; 
						ds2.Tables["STR"].Rows.Add(rowT);							
					}
				}		
			}
			
			// pos counts the measures added for the device in _idDisp. It restarts at 0 when the
			// sorted view reaches another device.
			int pos=0;
			Guid _idDisp = Guid.Empty;
			// sposto anche le misure
			foreach(DataRowView row3 in new DataView(ds1.Tables["MIS"],"","IDDISPOSITIVO,TIPO",DataViewRowState.CurrentRows))
			{
				// This detects a device change. It works because the view is sorted by
				// IDDISPOSITIVO.
				if(_idDisp != (Guid)row3["IDDISPOSITIVO"])
				{
					_idDisp = (Guid)row3["IDDISPOSITIVO"];
					pos = 0;
				}
				values = new object[1];
				// MIS is keyed by MIS_ID alone, so a measure already in ds2 is skipped and does
				// not advance pos. Example: if the first of five measures already exists, the
				// other four get true, true, true, false.
				values[0] = row3["MIS_ID"];
					
				DataRow r3 = ds2.Tables["MIS"].Rows.Find(values);
				if(r3==null)
				{
					DataRow rowT = ds2.Tables["MIS"].NewRow();
					rowT["MIS_ID"] = row3["MIS_ID"];
					rowT["MIS_POS"] = row3["MIS_POS"];
					// Measures are read sorted by device and type, and pos restarts at each new
					// device. Only the first three measures of each device are marked visible.
					// Example: a device with 5 measures gives true, true, true, false, false.
					rowT["MIS_VISIBLE"] = pos++ <3; // visualizzo solo le prime 3 misure di ogni dispositivo
					rowT["IDDISPOSITIVO"] = row3["IDDISPOSITIVO"];
					rowT["DESCRI"] = row3["DESCRI"];
					rowT["TIPO"] = row3["TIPO"];
					ds2.Tables["MIS"].Rows.Add(rowT);							
				}
			}

			// ripulisco il dataset sorgente
			ds1.Tables["MIS"].Rows.Clear();
			// Measures, devices, ports and nodes are cleared in child-to-parent order.
			ds1.Tables["STR"].Rows.Clear();
			ds1.Tables["COM"].Rows.Clear();
			ds1.Tables["NODO"].Rows.Clear();
		}

		/// <summary>
		/// Moves one device, idStr, from ds1 to ds2. It copies the device's node and port when ds2
		/// lacks them, adds the device, moves its measures and deletes the device in ds1. It then
		/// deletes the port and node there once they have no children. ds1 must carry relation PS
		/// on COM rows and NP on NODO rows for those last checks.
		/// </summary>
		private void MoveInfo(DataSet ds1,DataSet ds2,Guid idStr)
		{
			// cerco il dispositivo nel dataset di destinazione
			object[] values = new object[1];
			values[0] = idStr;
			
			// If the device already exists in the destination, nothing is copied or removed.
			DataRow r = ds2.Tables["STR"].Rows.Find(values);
			if(r!=null)
			{
				// il dispositivo è già stato agiunto nel TPC
				// non devo fare nulla
				return;
			}

			// cerco il dispositivo nel dataset sorgente
			r = ds1.Tables["STR"].Rows.Find(values);
			if(r == null)
			{
				// il dispositivo cercato non è stato trovato
				return;
			}

			DataRow row;
			// copio i dati dalla sorgente alla destinazione
			// duplico il nodo specificato
			values = new object[1];
			values[0] = r["IDNODO"];

			// The node and port are copied only when they are missing from the destination, so
			// devices on the same port share one node row and one port row.
			DataRow rowNodo = ds2.Tables["NODO"].Rows.Find(values);
			if (rowNodo == null)
			{
				rowNodo = ds1.Tables["NODO"].Rows.Find(values);
				row = ds2.Tables["NODO"].NewRow();
				row["IDNODO"] = rowNodo["IDNODO"];
				row["NOME"] = rowNodo["NOME"];
				ds2.Tables["NODO"].Rows.Add(row);
			}

			// duplico la com associata al dispositivo
			values = new object[2];
			values[0] = r["IDNODO"];
			values[1] = r["PORTA"];

			DataRow rowCom = ds2.Tables["COM"].Rows.Find(values);
			if (rowCom == null)
			{
				rowCom = ds1.Tables["COM"].Rows.Find(values);
				row = ds2.Tables["COM"].NewRow();
				row["IDNODO"] = rowCom["IDNODO"];
				row["PORTA"] = rowCom["PORTA"];
				ds2.Tables["COM"].Rows.Add(row);
			}

			// The device copy is added after its node and port, so its parent rows are already
			// present in ds2.
			row = ds2.Tables["STR"].NewRow();
			row["IDDISPOSITIVO"] = r["IDDISPOSITIVO"];
			row["IDNODO"] = r["IDNODO"];
			row["PORTA"] = r["PORTA"];
			row["INDIRIZZO_NR"] = r["INDIRIZZO_NR"];
			row["DESCRI"] = r["DESCRI"];
			ds2.Tables["STR"].Rows.Add(row);
			
			// rimuovo il dispositivo dal sorgente e
			// sposto le misure

			// sposto anche le misure
			DataView dvMis = new DataView(ds1.Tables["MIS"],"IDDISPOSITIVO = '" + r["IDDISPOSITIVO"].ToString() + "'","TIPO",DataViewRowState.CurrentRows);
			// The loop runs backwards because row3.Delete() removes the row from the CurrentRows
			// view and shifts the later indexes.
			for(int i = dvMis.Count - 1; i >= 0; i--)
			{
				DataRowView row3 = dvMis[i];
				DataRow rowT = ds2.Tables["MIS"].NewRow();
				// Values are rebuilt from strings, so MIS_ID and IDDISPOSITIVO must hold valid
				// Guid text and MIS_POS valid integer text.
				rowT["MIS_ID"] = new Guid(row3["MIS_ID"].ToString());
				rowT["MIS_POS"] = int.Parse(row3["MIS_POS"].ToString());
				rowT["MIS_VISIBLE"] = row3["MIS_VISIBLE"].ToString();
				rowT["IDDISPOSITIVO"] =new Guid(row3["IDDISPOSITIVO"].ToString());
				rowT["DESCRI"] = row3["DESCRI"].ToString();
				rowT["TIPO"] = row3["TIPO"].ToString();
				ds2.Tables["MIS"].Rows.Add(rowT);							
				// Delete removes a never-accepted row at once and marks an accepted row Deleted.
				// Either way the row leaves the CurrentRows view, which is why the loop counts
				// down.
				row3.Delete();
			}

			// The source device is deleted after its measures are moved. Then its port and node
			// are removed once they have no children left.
			r.Delete();
						
			// elimino la com se non ci sono più strumenti connessi
			values = new object[2];
			// row is the copy in ds2. Its IDNODO and PORTA are read because r is now deleted and
			// its current values can no longer be read.
			values[0] = row["IDNODO"];
			values[1] = row["PORTA"];

			rowCom = ds1.Tables["COM"].Rows.Find(values);
									
			if(rowCom.GetChildRows("PS").Length ==0)
				rowCom.Delete();
				
			// elimino il nodo se non ci sono porte
			values = new object[1];
			values[0] = row["IDNODO"];

			rowNodo = ds1.Tables["NODO"].Rows.Find(values);
			if(rowNodo.GetChildRows("NP").GetLength(0) == 0)
				rowNodo.Delete();
		}

		private void wt_btnNoneSingle_Click(object sender, EventArgs e)
		{

		}

		private void wt_btnNoneAll_Click(object sender, EventArgs e)
		{

		}

		private void wt_btnAll_Click(object sender, EventArgs e)
		{

		}

		private void wt_btnSingle_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Loads everything the wizard needs and shows the current step. It returns true when every
		/// load succeeded, and any exception makes it return false.
		/// </summary>
		public bool SettaPanel(Guid sID,string sNomeNodo, string sconn, string sLingua, int iTimeout)
		{
			bool bRes = false;
			
			try
			{
				// The settings are stored first, because CaricaModuli and the later loads read
				// _sConn and _sID.
				_sID = sID;
				_sNomeNodo = sNomeNodo;
				_sConn = sconn;				
				_sLingua = sLingua;
				_iTimeOut = iTimeout; 
				
				// A new DataSet is made on each call, so calling it again drops any earlier scan.
				_dsNet = new DataSet();
				DataTable dtPorte= new DataTable(TABLE_PORTE);
				dtPorte.Columns.Add("PORTA",typeof(string));
				_dsNet.Tables.Add(dtPorte);

				DataTable dtStrumenti = new DataTable(TABLE_STRUMENTI);
				dtStrumenti.Columns.Add("IDDISPOSITIVO",typeof(Guid));
				dtStrumenti.Columns.Add("PORTA",typeof(string));
				dtStrumenti.Columns.Add("INDIRIZZO_NR",typeof(int));
				dtStrumenti.Columns.Add("IDMODULO",typeof(Guid));
				dtStrumenti.Columns.Add("DESCRI",typeof(string));
				dtStrumenti.Columns.Add(COL_STATO,typeof(string));
                dtStrumenti.Columns.Add(COL_OPERATION,typeof(string));
                dtStrumenti.Columns.Add("TIPO_APP",typeof(int));
				dtStrumenti.Columns.Add("REL_SW",typeof(int));
                _dsNet.Tables.Add(dtStrumenti);

				// PORTA is the primary key of PORTE, so each port can appear once. Adding the same
				// port again throws a ConstraintException.
				DataColumn[] keys1 = new DataColumn[1];
				keys1[0] = _dsNet.Tables[TABLE_PORTE].Columns["PORTA"];
				_dsNet.Tables[TABLE_PORTE].PrimaryKey = keys1;

				// Relation "NP" links each instrument to its port. It gives grdTPC its second band
				// and requires the port row to exist first.
				_dsNet.Relations.Add("NP",
					_dsNet.Tables[TABLE_PORTE].Columns["PORTA"],
					_dsNet.Tables[TABLE_STRUMENTI].Columns["PORTA"]);

				// carico tutti i moduli
				this.CaricaModuli();
				
				// Lookup for the state column, pairing each code with its translated description.
				_dtStatoStrumento = new DataTable();
                _dtStatoStrumento.Columns.Add(COL_STATO,typeof(string));
                _dtStatoStrumento.Columns.Add(COL_STATO_DESCRI,typeof(string));

                // State codes used by the scan: "B" found, "A" new, "C" not found. The operation
                // rules in grdTPC_BeforeCellUpdate depend on these letters.
                _dtStatoStrumento.Rows.Add("B", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_FOUND","found"));
				_dtStatoStrumento.Rows.Add("A", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_NEW","New"));
				_dtStatoStrumento.Rows.Add("C", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_NOFOUND","no Found"));

				_dtOperationStrumento = new DataTable();
                _dtOperationStrumento.Columns.Add(COL_OPERATION, typeof(string));
                _dtOperationStrumento.Columns.Add(COL_OPERATION_DESCRI, typeof(string));

                // Operation codes: "H" keep, "N" add, "R" replace, "U" undo. The save step reads
                // "R" and "N".
                _dtOperationStrumento.Rows.Add("H", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_HOLD", "Keep"));
                _dtOperationStrumento.Rows.Add("N", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_ADD", "Add"));
                _dtOperationStrumento.Rows.Add("R", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_REPLACE", "Replace"));
                _dtOperationStrumento.Rows.Add("U", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_UNDO", "Undo"));

                // Bound here, before any scan, so grdTPC_InitializeLayout can use it as a value
                // list when the scan result is bound.
                grdElencoOperazioni.DataSource = _dtOperationStrumento;

				// Only the rows kept from this table can ever be ticked and polled by the scan.
				_dtPorteTNet = DBLibrary.Dati.dtNodo.DaiPorte(_sConn,_sID);
                // The SEL column backs the check box in grdCOM. Every kept port starts ticked.
                _dtPorteTNet.Columns.Add(COL_SEL,typeof(bool));

				if(_dtPorteTNet != null && _dtPorteTNet.Columns.Count > 0)
				{
					foreach(DataRow row in _dtPorteTNet.Rows)
					{
							// MODBUS ports are removed from the list rather than unticked, so they
							// are never shown or polled.
							if(Convert.ToBoolean(row["ISMODBUS"]))
								row.Delete();
							else
								row[COL_SEL] = true;
					}
				}
				// AcceptChanges makes the deletions final, so the deleted rows leave the table and
				// the grid.
				_dtPorteTNet.AcceptChanges();

				// Instruments enabled on the node. Their PORTA must match the PORTA text of
				// _dtPorteTNet exactly, because the scan selects them by that text.
				_dtInstrument = DBLibrary.Dati.dtDispositivo.DaiStrumentiAbilitati(_sConn,sID);
                
                if (_dtInstrument != null && _dtInstrument.Columns.Count > 0)
				{
					foreach(DataRow row in _dtInstrument.Rows)
					{
						// Instruments with MODBUS enabled are dropped the same way, so they never
						// appear as configured instruments in the comparison.
						if(row["MODBUS_ABILITATO"].ToString() == "S")
							row.Delete();
					}
				}
				_dtInstrument.AcceptChanges();

				// Binding fires grdSource_InitializeLayout, which hides the technical columns and
				// sorts the ports.
				grdCOM.DataSource = _dtPorteTNet;
                
                lblListCOM.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_lblStep1","Strumenti da aggiungere al Total Panle Control");

                // Tooltips for the expand-all and collapse-all buttons of step 2.
                UltraToolTipInfo tti;
                tti = new UltraToolTipInfo();
                tti = new UltraToolTipInfo();
                tti.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Explode", "Esplodi tutta la gerarchia");
                ToolTipPanel.SetUltraToolTip(wt_Explode,tti);

                tti = new UltraToolTipInfo();
                tti.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Collapse", "Collassa tutta la gerarchia");
                ToolTipPanel.SetUltraToolTip(wt_collapse,tti);

                // Shows the step that _iStep holds, which is step 1 on the first call.
                VisualizzaStep();
                bRes = true;
			}
			catch
			{
				bRes = false;
			}
			return bRes;
		}

		/// <summary>
		/// Styles grdCOM each time it is bound. The grid has a single band, only the port name and
		/// the SEL check box stay visible, and row selectors use images from icone.
		/// </summary>
		private void grdSource_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			try
			{
				Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

				grd.UseOsThemes =Infragistics.Win.DefaultableBoolean.False;
				grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
				grd.UseFlatMode =Infragistics.Win.DefaultableBoolean.False;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
				grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
					
				
				// Row selectors show images from icone. Index 0 is the plain image set here as the
				// default.
				e.Layout.Override.RowSelectorWidth = 18;
					
				e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;

				e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
				e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
				e.Layout.Override.RowSelectorAppearance.Image = 0;
				e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;
				
				e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
				e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
				e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
				e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
				e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
				e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                    
				e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
				e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
				e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
					
				e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
				e.Layout.Bands[0].Override.RowSpacingBefore = 20;

				e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
				e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
				e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

				e.Layout.Bands[0].ColHeadersVisible = true;
				// These columns come from dtNodo.DaiPorte. Only PORTA and SEL stay visible, and
				// headers are hidden again below.
				e.Layout.Bands[0].Columns["ID"].Hidden=true;
				e.Layout.Bands[0].Columns["BAUDRATE"].Hidden=true;
				e.Layout.Bands[0].Columns["DATABIT"].Hidden=true;
				e.Layout.Bands[0].Columns["IDNODO"].Hidden=true;
				e.Layout.Bands[0].Columns["ISMODBUS"].Hidden=true;
				e.Layout.Bands[0].Columns["PATITY"].Hidden=true;
				e.Layout.Bands[0].Columns["STOP"].Hidden=true;
				e.Layout.Bands[0].ColHeadersVisible = false;

				// Edit on click, together with grd_BeforeEnterEditMode, means a single click on
				// SEL toggles the box at once.
				grd.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
					
				// false means ascending order on PORTA.
				e.Layout.Bands[0].SortedColumns.Add("PORTA",false);

			}
			catch
			{}
		}

        /// <summary>
        /// Marks the newly active row with image 1 of icone. grd_BeforeRowDeactivate puts it back
        /// to 0, so only one row shows it.
        /// </summary>
        private void grd_AfterRowActivated(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Runs before another row becomes active and resets the leaving row to the plain image.
        /// </summary>
        private void grd_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = 0;
        }

		/// <summary>
		/// Gives each band-0 row the plain selector image when the grid creates or refreshes it.
		/// </summary>
		private void grd_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if(e.Row.Band == grd.DisplayLayout.Bands[0])
            {
				e.Row.RowSelectorAppearance.Image = 0;
            }
		}

		private void grd_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGridCell cl = ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).ActiveCell;
			
			// In grdCOM only the SEL check box can be edited. All other cells refuse edit mode.
			if(cl.Column.Key !=COL_SEL)
            {
                e.Cancel=true;
            }
		}

		/// <summary>
		/// Styles the dropdown used as a value list, with flat cells, a bold active row and no
		/// headers. Hiding the code column leaves only the translated description for the user to
		/// pick.
		/// </summary>
		private void grdElencoStati_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraDropDown grd = (Infragistics.Win.UltraWinGrid.UltraDropDown)sender;

			grd.UseOsThemes =Infragistics.Win.DefaultableBoolean.False;
			grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			grd.UseFlatMode =Infragistics.Win.DefaultableBoolean.False;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
					
			e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
			e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

			e.Layout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			e.Layout.Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                    
			e.Layout.Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			e.Layout.Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			e.Layout.Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;
				

			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			e.Layout.Bands[0].ColHeadersVisible = false;

            // This handler is shared by name. Only the code column of the matching list is hidden.
            if (grd.Name == "grdElencoStati")
            {
                e.Layout.Bands[0].Columns[COL_STATO].Hidden = true;
            }
            else if (grd.Name == "grdElencoOperazioni" )
            {
                e.Layout.Bands[0].Columns[COL_OPERATION].Hidden = true;
            }

		}

        /// <summary>
        /// Same active-row image as grd_AfterRowActivated, here for grdTPC.
        /// </summary>
        private void grdTPC_AfterRowActivate(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Runs after a port row is collapsed, either by the user or by wt_collapse.
        /// </summary>
        private void grdTPC_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            // The active row keeps its active image, so the expand or collapse image is set only
            // on the other rows.
            if (e.Row != grd.ActiveRow)
                e.Row.RowSelectorAppearance.Image = 3;
        }

        private void grdTPC_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (e.Row != grd.ActiveRow)
                e.Row.RowSelectorAppearance.Image = 2;
        }

        private void grdTPC_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            // Row selector images follow the icone list: 0 plain, 1 active, 2 expanded, 3
            // collapsed. A port row that loses focus shows its expand state, an instrument row
            // shows the plain image.
            if (grd.ActiveRow != null && grd.ActiveRow.Band == grd.DisplayLayout.Bands[1])
                grd.ActiveRow.RowSelectorAppearance.Image = 0;
            else if(grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = grd.ActiveRow.IsExpanded ? 2:3;
        }

		/// <summary>
		/// Sets styles, captions, column order and editors for both bands of grdTPC. It runs on
		/// each bind, so each scan result gets new module and state combos.
		/// </summary>
		private void grdTPC_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
               
            #region CONFIGURAZIONE GENERALE
                e.Layout.Override.RowSelectorWidth = 18;
                
                e.Layout.Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSpacingBefore = 5;
                e.Layout.Override.CellSpacing = 2;
                e.Layout.Override.CellPadding = 0;
                    
                e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
                e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
                e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
                e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            
                e.Layout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
                e.Layout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
                e.Layout.Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
                e.Layout.Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                    
                e.Layout.Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
                e.Layout.Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                e.Layout.Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
                e.Layout.Override.ActiveRowAppearance.AlphaLevel = 0;
                e.Layout.Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.ActiveRowAppearance.ForeColor = Color.Black;
                e.Layout.Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Override.RowAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;
				

                e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            #endregion			
			
            #region BAND 0
                e.Layout.Bands[0].ColHeadersVisible = true;
                e.Layout.Bands[0].Columns["PORTA"].Hidden=false;
                // The header caption comes from the resource manager, with the fallback text used
                // when the key is missing.
                e.Layout.Bands[0].Columns["PORTA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaCom","Porta");
            #endregion

            #region BAND 1
                e.Layout.Bands[1].ColHeadersVisible = true;
                // IDDISPOSITIVO, PORTA, TIPO_APP and REL_SW stay in the rows for the save but are
                // hidden. The port is already shown by the parent row.
                e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden=true;
                e.Layout.Bands[1].Columns["PORTA"].Hidden=true;
                e.Layout.Bands[1].Columns["TIPO_APP"].Hidden=true;
                e.Layout.Bands[1].Columns["REL_SW"].Hidden=true;

                e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Hidden=false;
                // Visible band-1 columns take 1 + 1 + 4 + 2 + 1 = 9 tenths of the grid width.
                e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Width=grd.Width/10;
                
                e.Layout.Bands[1].Columns[COL_STATO].Hidden=false;
                // Widths use the grid width at layout time. Example: a 679-pixel grid gives 67 for
                // address, state and operation, 271 for the module and 135 for the name.
                e.Layout.Bands[1].Columns[COL_STATO].Width=grd.Width/10;
                
                e.Layout.Bands[1].Columns["IDMODULO"].Hidden=false;
                e.Layout.Bands[1].Columns["IDMODULO"].Width=(4*grd.Width)/10;
                            
                e.Layout.Bands[1].Columns["DESCRI"].Hidden=false;
                e.Layout.Bands[1].Columns["DESCRI"].Width=(2*grd.Width)/10;

                e.Layout.Bands[1].Columns[COL_OPERATION].Hidden=false;
                e.Layout.Bands[1].Columns[COL_OPERATION].Width=grd.Width/10;

                e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Header.Caption = MDIMainForm.resourceMan.getString("Indirizzo","Indirizzo");
                e.Layout.Bands[1].Columns["IDMODULO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_NomeModulo","Modulo");
                e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Descri","Nome");
                e.Layout.Bands[1].Columns[COL_STATO].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_COL_STATO","Stato");
                e.Layout.Bands[1].Columns[COL_OPERATION].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_COL_OP","Operazione");

                // Fixes the column order: address, state, module, name, operation.
                e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Header.VisiblePosition = 0;
                e.Layout.Bands[1].Columns[COL_STATO].Header.VisiblePosition = 1;
                e.Layout.Bands[1].Columns["IDMODULO"].Header.VisiblePosition=2;
                e.Layout.Bands[1].Columns["DESCRI"].Header.VisiblePosition=3;
                e.Layout.Bands[1].Columns[COL_OPERATION].Header.VisiblePosition = 4;
                
                // elenco dei moduli
                Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings mdlEditorSettings = null;
                mdlEditorSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

                // grdMOD is never added to Controls. It serves only as the value list that maps
                // IDMODULO to the module's DESCRI text.
                Infragistics.Win.UltraWinGrid.UltraDropDown grdMOD = new Infragistics.Win.UltraWinGrid.UltraDropDown();
                grdMOD.Visible=false;
                grdMOD.DataSource = _dtModuli;
                grdMOD.ValueMember = "IDMODULO";
                grdMOD.DisplayMember = "DESCRI";

                mdlEditorSettings.ValueList = grdMOD;
                mdlEditorSettings.DataType = typeof(int);
                Infragistics.Win.EmbeddableEditorBase mdlEditor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(mdlEditorSettings));
                // The module column shows the module description. grdTPC_BeforeEnterEditMode keeps
                // it read-only.
                e.Layout.Bands[1].Columns["IDMODULO"].Editor = mdlEditor;

				Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings strumentoEditorSettings = null;
				strumentoEditorSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

				Infragistics.Win.UltraWinGrid.UltraDropDown grdSTATO = new Infragistics.Win.UltraWinGrid.UltraDropDown();
				grdSTATO.Visible=false;
                // The state column shows the description but stores the letter code that the
                // operation rules test.
                grdSTATO.DataSource = _dtStatoStrumento;
                grdSTATO.ValueMember = COL_STATO;
                grdSTATO.DisplayMember = COL_STATO_DESCRI;

				strumentoEditorSettings.ValueList = grdSTATO;
				strumentoEditorSettings.DataType = typeof(string);
				Infragistics.Win.EmbeddableEditorBase strumentoEditor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(strumentoEditorSettings));
                // Edit mode is refused on the state column too, so this combo only turns stored
                // codes into descriptions.
                e.Layout.Bands[1].Columns[COL_STATO].Editor = strumentoEditor;

                // The dropdown stores the operation code and shows its translated description.
                grdElencoOperazioni.ValueMember = COL_OPERATION;
                grdElencoOperazioni.DisplayMember = COL_OPERATION_DESCRI;
                // The description column of the dropdown grows to fit its visible rows.
                grdElencoOperazioni.DisplayLayout.Bands[0].Columns[COL_OPERATION_DESCRI].AutoSizeMode=Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;

                // DropDownValidate limits the operation cell to values in grdElencoOperazioni,
                // which is bound to _dtOperationStrumento.
                grd.DisplayLayout.Bands[1].Columns[COL_OPERATION].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
                grd.DisplayLayout.Bands[1].Columns[COL_OPERATION].ValueList = this.grdElencoOperazioni;

            #endregion

            #region COMPILO LA GRIGLIA		
                // Unlike grdCOM, the default click action is used here, so editing follows the
                // grid's normal rules and the checks in grdTPC_BeforeEnterEditMode.
                grd.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Default;

                // PORTA is a string column, so ports sort as text. Instruments sort by address and
                // then by state code, so at a shared address a new "A" row is listed before the
                // configured "C" row.
                e.Layout.Bands[0].SortedColumns.Add("PORTA",false);
                e.Layout.Bands[1].SortedColumns.Add("INDIRIZZO_NR",false);
                e.Layout.Bands[1].SortedColumns.Add(COL_STATO,false);
                #endregion

        }

		private void grdTPC_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			// Port rows start with the collapsed image unless they are the active row.
			if(e.Row.Band == grd.DisplayLayout.Bands[0] && !e.Row.Activated)
            {
				e.Row.RowSelectorAppearance.Image = 3;
            }
		}

		/// <summary>
		/// The argument true makes ExpandAll recurse into child bands, so each instrument row
		/// becomes visible.
		/// </summary>
		private void wt_Explode_Click(object sender, EventArgs e)
		{
			grdTPC.Rows.ExpandAll(true);
		}

		private void wt_collapse_Click(object sender, EventArgs e)
		{
			grdTPC.Rows.CollapseAll(true);
		}

        private void grdTPC_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // ActiveCell can be null, for example on a band header. In that case edit mode is left
            // alone.
            Infragistics.Win.UltraWinGrid.UltraGridCell cl = ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).ActiveCell;

            if (cl == null)
                return;

            // In grdTPC only the name and the operation can be edited. Address, state and module
            // stay as detected.
            if (cl.Column.Key != "DESCRI" && cl.Column.Key != COL_OPERATION)
                e.Cancel = true;
        }

        /// <summary>
        /// Runs before an edited value is written back to _dsNet. Only the operation column is
        /// checked, so name edits always pass. Example: a "C" row changed to "N" is cancelled and
        /// keeps its old value.
        /// </summary>
        private void grdTPC_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == COL_OPERATION)
            {
                // Operation rules by state: found ("B") can never change. Not found ("C") accepts
                // only keep or replace. New ("A") accepts only add or undo.
                if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "B")
                {
                    e.Cancel = true;
                    return;
                }
                else if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "C")
                {
                    if (e.NewValue.ToString() == "N" || e.NewValue.ToString() == "U")
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "A")
                {
                    if (e.NewValue.ToString() == "H" || e.NewValue.ToString() == "R")
                    {
                        e.Cancel = true;
                        return;
                    }
                }
		}
		}
        #region Proprieta'

			/// <summary>
			/// Read by the caller after the panel closes.
			/// </summary>
			public DialogResult Risultato	{get{return _dlgRes;}}
		#endregion

		
        /// <summary>
        /// Funzione che permette di caricare le informazioni sui moduli
        /// </summary>
        private void CaricaModuli()
        {
            // Fills _dtModuli and _dtAuto from the database. SettaPanel calls it before any grid
            // is bound, because grdTPC_InitializeLayout and the scan read both tables.
            DBLibrary.Connessione.DBConnection dtCon = new DBLibrary.Connessione.DBConnection(_sConn);

			DBLibrary.Dati.dtModuli dtMdl = new DBLibrary.Dati.dtModuli(dtCon);
			// Modules are loaded in the UI culture, so their DESCRI texts match the language on
			// screen.
			dtMdl.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
			dtMdl.CaricaModuli(false,false);
			_dtModuli = dtMdl.Moduli;
            // _dtAuto maps TIPO_APP and REL_SW from a reply to a module. The scan depends on it.
            _dtAuto = dtMdl.CaricaAutoriconoscimento();
		}

		

		/// <summary>
		/// Runs on a thread-pool thread. e.Argument chooses the job. The scan fills _dsNet from
		/// device replies, and the save turns the operation codes of _dsNet into the lists passed
		/// to AggiornaDispositivi. Results reach the UI only through e.Result, ReportProgress and
		/// Invoke.
		/// </summary>
		private void wt_bckRequestInfo_DoWork(object sender, DoWorkEventArgs e)
		{
            #region Variabili
                // bRes is set to true by each reply and cleared when the reply matches a
                // configured instrument. It selects the new-row branch.
                bool bRes = false;
                BLLibrary.Strumenti.Autoriconoscimento id;
                AutoResetEvent watchdog;
                int iAvanzamento = 0;

                string sMsg;
                int iSw, iTipo;                

                // Cleared at the start so a previous abort does not carry over into this run.
                _bAbort = false;

                // The worker thread is kept so that btnExit can abort it. The ThreadAbortException
                // handlers below reset the abort, so RunWorkerCompleted still runs with Result
                // false.
                _worker = Thread.CurrentThread;

                DataRow[] rows;
            #endregion

            #region Step2
			if ((int)e.Argument == WORK_TO_ASK)
			{
                #region Fase 2
				// One Autoriconoscimento object serves all ports of this run. SettaPorta switches
				// it to each port in turn.
				id = new BLLibrary.Strumenti.Autoriconoscimento();
				id.DeepLog = MDIMainForm.configFile.DaiDeepLog();

                id.OnShowMessageDecode += delegate(string keyMsg, string sPorta, int iAddress, int iAttempNr, bool bShow)
                    {
                        // Progress 101 means "message only". ProgressChanged shows the bar but
                        // does not set a value above 100.
                        wt_bckRequestInfo.ReportProgress(101, string.Format(MDIMainForm.resourceMan.getString(keyMsg, "..."), iAttempNr.ToString(), sPorta, iAddress.ToString()));
                    };

                id.OnShowMessage += delegate(string Msg, bool bShow)
                    {
                        wt_bckRequestInfo.ReportProgress(101, Msg);
                    };
                
				
                try
                {
                    // Instruments are cleared before ports so no instrument row is left pointing
                    // at a removed port when the scan is run again.
                    _dsNet.Tables[TABLE_STRUMENTI].Rows.Clear();
                    _dsNet.Tables[TABLE_PORTE].Rows.Clear();
                    
				    watchdog = new AutoResetEvent(false);

                    // Only ticked ports are polled, in port order. The count of these rows is also
                    // the divisor for every progress value, so it is never zero here: the Next
                    // button refuses to start with no port ticked.
                    rows = _dtPorteTNet.Select("SEL = true", "PORTA");
                    // Each pass handles one port completely: port row, configured instruments,
                    // polls of addresses 0 to 31, then its share of the progress.
                    foreach (DataRow row in rows)
				    {
					    string sPorta = row["PORTA"].ToString();									
					    id.SettaPorta(sPorta, _iTimeOut,false);
					    
                        // The port row must exist before its instruments are added, because the NP
                        // relation ties STRUMENTI.PORTA to PORTE.PORTA.
                        DataRow rowPorta = _dsNet.Tables[TABLE_PORTE].NewRow();
					    rowPorta["PORTA"] = sPorta;
					    _dsNet.Tables[TABLE_PORTE].Rows.Add(rowPorta);
                        _dsNet.Tables[TABLE_PORTE].AcceptChanges();
					    				    
                        // The filter is built from the port text, so configured instruments are
                        // matched by the exact PORTA string and read in address order.
                        DataRow[] dr2 = _dtInstrument.Select("PORTA = '" + sPorta + "'", "INDIRIZZO_NR");
					    foreach (DataRow dr1 in dr2)
					    {
						    DataRow[] rwMod = _dtModuli.Select("IDMODULO = '" + dr1["IDMODULO"] + "'");
						
						    DataRow rwS = _dsNet.Tables[TABLE_STRUMENTI].NewRow();
						    rwS["IDDISPOSITIVO"] = dr1["IDDISPOSITIVO"];
						    rwS["PORTA"] = dr1["PORTA"];
						    rwS["INDIRIZZO_NR"] = dr1["INDIRIZZO_NR"];
						    rwS["IDMODULO"] = dr1["IDMODULO"];
						    rwS["DESCRI"] = dr1["DESCRI"];
                            // TIPO_APP and REL_SW stay null until a matching reply fills them in.
                            rwS["TIPO_APP"] = DBNull.Value;
                            rwS["REL_SW"] = DBNull.Value;
                            // Every configured instrument starts as not found ("C") with keep
                            // ("H"). Only an answer at its address moves it to "B".
                            rwS[COL_STATO] = "C";
                            rwS[COL_OPERATION] = "H";		
						    _dsNet.Tables[TABLE_STRUMENTI].Rows.Add(rwS);
					    }

					    _dsNet.Tables[TABLE_PORTE].AcceptChanges();

					    // Opens the recognition pass on this port. TerminaAutoriconoscimento
					    // closes it after address 31 and in both catch blocks.
					    id.IniziaAutoriconoscimento();

					    // Addresses 0 to 31 are polled on every port, whether or not an instrument
					    // is configured there.
					    for (int i = 0; i <= 31; i++)
					    {
						    // Progress is the finished ports' share plus the address fraction.
						    // Example with 2 ports and i = 31: 0 + 3100 / 80 = 38, so each port
						    // fills less than its 50 % slot before the jump at the end of the
						    // port.
						    wt_bckRequestInfo.ReportProgress(iAvanzamento + (100 * i)/(40 * rows.Length),string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Progress","..."),1.ToString(),sPorta,i.ToString()));						    
						    
						    sMsg = string.Empty;
						    // sMsg is passed by reference and cleared before each call. A true
						    // result means a device answered at address i and iTipo and iSw hold
						    // its reply.
						    if (id.InviaAutoriconoscimento(i ,out iTipo, out iSw,ref sMsg))
						    {
                                
                                bRes = true;

                                // Finds the configured row copied above for this port and address.
                                // dr2 is empty when nothing is configured there.
                                dr2 = _dsNet.Tables[TABLE_STRUMENTI].Select("PORTA = '" + sPorta + "' and INDIRIZZO_NR = " + i.ToString(), "INDIRIZZO_NR");
                                // Turns the reply into catalogue rows. An empty result means this
                                // type and release are not in _dtAuto.
                                DataRow[] rws = _dtAuto.Select("TIPO_APP = " + iTipo.ToString() + " AND REL_SW = " + iSw.ToString());
                            
                                // An instrument counts as found ("B") only when a configured
                                // instrument sits at this port and address and the module derived
                                // from the reply is the same. Clearing bRes then stops the new-row
                                // branch below.
                                if (dr2.Length > 0 && rws.Length > 0 && dr2[0]["IDMODULO"].ToString() == rws[0]["IDMODULO"].ToString())
                                {
                                    wt_bckRequestInfo.ReportProgress(iAvanzamento + (100 * i)/(40 * rows.Length), string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning2","{0} - {1} "), rws[0]["DESCRI"] , sPorta + i.ToString()));									
                                    dr2[0]["TIPO_APP"] = rws[0]["TIPO_APP"];
                                    dr2[0]["REL_SW"] = rws[0]["REL_SW"];
                                    dr2[0][COL_STATO] = "B";
                                    bRes = false;
                                }

                                if (bRes)
                                {
                                    // Every reply that is not a match is listed with state "A",
                                    // new.
                                    string sStato = "A";
                                    // A reply whose type and software release match no module in
                                    // _dtAuto is only reported. No row is added, because there is
                                    // no module to assign.
                                    if (rws.Length == 0)
                                    {
                                        wt_bckRequestInfo.ReportProgress(iAvanzamento + (100 * i)/(40 * rows.Length), string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning5", "{0} - {1} - {2} "), sPorta + i.ToString(), iTipo.ToString(), iSw.ToString()));                                        
                                    }
                                    else
                                    {
                                        // dr2 chooses the message. Empty means a device at a free
                                        // address. Otherwise a different module answered where
                                        // another one is configured.
                                        if (dr2.Length == 0)
                                            wt_bckRequestInfo.ReportProgress(iAvanzamento + (100 * i) / (40 * rows.Length), string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning3", "{0} - {1} "), rws[0]["DESCRI"], sPorta + i.ToString()));
                                        else
                                            wt_bckRequestInfo.ReportProgress(iAvanzamento + (100 * i) / (40 * rows.Length), string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning4", "{0} - {1} "), rws[0]["DESCRI"], sPorta + i.ToString()));                                        

                                        DataRow rw2 = _dsNet.Tables[TABLE_STRUMENTI].NewRow();
                                        rw2["IDDISPOSITIVO"] = DBNull.Value;
                                        rw2["PORTA"] = sPorta;
                                        rw2["INDIRIZZO_NR"] = i;
                                        rw2["IDMODULO"] = rws[0]["IDMODULO"];
                                        // The default name is the module description with the
                                        // address in brackets. Example: address 7 gives DESCRI
                                        // followed by "[7]". The user can edit it on step 2.
                                        rw2["DESCRI"] = rws[0]["DESCRI"] + "[" + i.ToString() + "]";
                                        rw2["TIPO_APP"] = rws[0]["TIPO_APP"];
                                        rw2["REL_SW"] = rws[0]["REL_SW"];
                                        rw2[COL_STATO] = sStato;
                                        // A reply with no configured instrument at the address
                                        // gives "N" (add). A reply at an address whose configured
                                        // instrument has a different module gives "U" (undo), next
                                        // to the configured row that stays "C".
                                        rw2[COL_OPERATION] = ((dr2.Length == 0) ? "N" : "U");
                                        _dsNet.Tables[TABLE_STRUMENTI].Rows.Add(rw2);
                                        _dsNet.Tables[TABLE_STRUMENTI].AcceptChanges();
                                    }
                                }
                                // After each reply the worker pauses up to 5 seconds. Nothing sets
                                // the event, so the wait always runs to its timeout.
                                watchdog.WaitOne(new TimeSpan(0, 0, 0, 5, 0), false);
						    }
					    }
                        // Closes the pass on this port before the progress moves on to the next
                        // one.
                        id.TerminaAutoriconoscimento();

					    // Each finished port adds its share with integer division. Example: 3
					    // ports add 33 each, so the total stops at 99.
					    iAvanzamento += (100/rows.Length);

				    }					
					// The scan counts as successful even when no device answered. Step 2 then
					// shows each configured instrument as not found.
					e.Result = true;
                }
                catch (ThreadAbortException )
                {
                    // Closes the open pass before the abort is cancelled.
                    id.TerminaAutoriconoscimento();
                    // ResetAbort cancels the abort, so the worker returns normally and the UI is
                    // restored in RunWorkerCompleted.
                    Thread.ResetAbort();
					_bAbort = true;
					e.Result = false;
                }
                catch (Exception ex)
                {
                    id.TerminaAutoriconoscimento();
                    // Result false keeps the wizard on step 1. The message goes through Invoke
                    // because this code runs off the UI thread.
                    _bAbort = true;
				    e.Result = false;
                    this.Invoke((MethodInvoker)delegate { MessageBox.Show(ex.Message); });
				}
				#endregion
            }//chiuso WORK_TO_ASK
            #endregion
			else
			{
                #region WORK_TO_SAVE
                // alCambio gets, as strings, the device ids of rows marked replace. alAdded gets
                // InfoNewInstrument records for rows marked add.
                ArrayList alCambio = new ArrayList();
                ArrayList alAdded = new ArrayList();

                dtDispositivo.InfoNewInstrument infoD;
                dtDispositivo dtNuovoDispositivo = null;

                try
                {
                    foreach (DataRow row in _dsNet.Tables[TABLE_STRUMENTI].Rows)
                    {
                        // Only "R" and "N" rows are saved. "R" passes the existing device id for
                        // replacement, "N" builds a new-instrument record. "H" and "U" rows are
                        // left out of both lists.
                        if(row[COL_OPERATION].ToString() == "R")
                        {
                            // Only "C" rows accept "R", and those were copied from configured
                            // instruments, so each id here belongs to an existing device.
                            alCambio.Add(row["IDDISPOSITIVO"].ToString());
                        }
                        else if(row[COL_OPERATION].ToString() == "N")
                        {
                            // Only "A" rows accept "N", and those rows were built from a reply
                            // with a module and an address.
                            infoD = new dtDispositivo.InfoNewInstrument();
						    infoD.bIsIO = false;
						    // The casts need IDMODULO and INDIRIZZO_NR to be non-null in every "N"
						    // row. Rows built by the scan always set both.
						    infoD.idModule = (Guid)row["IDMODULO"];
						    infoD.iAdd = (int)row["INDIRIZZO_NR"];
						    infoD.sName = row["DESCRI"].ToString();
						    infoD.iRitardoNoLink = 0;
						    infoD.sPorta = row["PORTA"].ToString();
						    alAdded.Add(infoD);                        
                        }
                    }

                    // A negative progress hides the bar while the save runs, because no percentage
                    // is known.
                    wt_bckRequestInfo.ReportProgress(-1, MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressSaving_2","..."));

                    dtNuovoDispositivo = new dtDispositivo(_sConn);
                    // The node id and name, MDIMainForm.InMonitoraggio and both lists go to the
                    // device layer in one call. Its bool answer becomes e.Result.
                    e.Result = dtNuovoDispositivo.AggiornaDispositivi(_sID, _sNomeNodo, MDIMainForm.InMonitoraggio, alCambio, alAdded);
                    // A false answer is shown to the user, and the panel stays open on the last
                    // step.
                    if (!(bool)e.Result)
                        this.Invoke((MethodInvoker)delegate { MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito.")); });
                }
                catch (ThreadAbortException )
                {
                    // ResetAbort here too lets the save end normally with Result false.
                    Thread.ResetAbort();
					_bAbort = true;
                    e.Result = false;
                }
                catch (Exception ex)
                {
					_bAbort = true;
				    e.Result = false;
                    this.Invoke((MethodInvoker)delegate { MessageBox.Show(ex.Message); });
				}
                #endregion
            }//chiudo else
		}
		
		/// <summary>
		/// Runs on the UI thread for each ReportProgress call. Three ranges are used: 0 to 100 move
		/// the bar, 101 updates only the text, and -1 hides the bar.
		/// </summary>
		private void wt_bckRequestInfo_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				string sMessage = string.Empty;

				// A null or empty UserState clears the label.
				if(e.UserState != null && (string)e.UserState != string.Empty)
					sMessage = (string)e.UserState;
                
				lblAvanzamento.Text = sMessage;
				// Negative values hide the bar. Values above 100 only update the text and leave
				// the bar where it was.
				if(e.ProgressPercentage < 0)				
					pnlProgBar.Visible = false;				
				else
				{
					pnlProgBar.Visible = true;
					if(e.ProgressPercentage <= 100)
                    	pnlProgBar.Value = e.ProgressPercentage;
				}
			}
			catch(ThreadAbortException )
			{
                Thread.ResetAbort();
				_bAbort = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on the UI thread after either job. Success while _iStep is below _endStep means a
		/// scan finished, and success on _endStep means the save finished. A false result leaves
		/// the step unchanged, so a failed scan stays on step 1 with grdTPC still unbound.
		/// </summary>
		private void wt_bckRequestInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bool bRes = false;
            try
            {
                // Reading e.Result throws if DoWork ended with an unhandled exception. The catch
                // below then counts the run as failed.
                bRes = (bool)e.Result;
                // When a run both succeeded and was flagged as aborted, the user confirms before
                // the wizard moves on.
                if (bRes && _bAbort)
                    bRes = MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Abort","Salvataggio eseguito."), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

                if (bRes)
                {
                    // The same completion handler serves both jobs. After the save (last step) it
                    // closes with OK. After the scan it moves to step 2 and binds the scan result.
                    if (_iStep == _endStep)
                    {
                        _dlgRes = DialogResult.OK;
                        ChiudiPanel();
                    }
                    else
                    {
                        // Incremented before the bind and before VisualizzaStep in finally, so
                        // step 2 appears with the new data.
                        _iStep++;
                        // Binding the whole DataSet shows PORTE as band 0 and its STRUMENTI as
                        // band 1 through the NP relation. grdTPC_InitializeLayout relies on both
                        // bands existing.
                        grdTPC.DataSource = _dsNet;
                    }
                }
            }
			catch
			{
				bRes = false;
			}
			finally
			{
				// Runs on every path. It hides the progress overlay and restores the buttons for
				// the step now current.
				ChiudiWorkingPnl();
				VisualizzaStep();
				// VisualizzaStep does not touch Cancel, so it is enabled again here.
				wt_btnCancel.Enabled = true;				
			}			
            // The abort flag is cleared only after the result has been read, so the next run
            // starts clean.
            _bAbort = false;
		}

		/// <summary>
		/// Abort raises ThreadAbortException inside DoWork. Its handlers close the pass and set
		/// Result false.
		/// </summary>
		private void btnExit_Click(object sender, EventArgs e)
		{
			if (wt_bckRequestInfo.IsBusy)
			{
				// Abort works only while the worker is running, because _worker is set at the
				// start of DoWork.
				if (_worker != null)
					_worker.Abort();
			}
		}

		/// <summary>
		/// Hides the progress overlay. It is called only from RunWorkerCompleted.
		/// </summary>
		private void ChiudiWorkingPnl()
		{
			pnlAvanzamento.Visible = false;
		}
    }
}
