using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using DBLibrary.Connessione;
using System.Management;
using DBLibrary.Dati;
using System.Resources;





namespace AlnoTia.pnl
{     
	/// <summary>
	/// Panel control deriving from wt_panel. The Modificato flag it sets on every edit is not
	/// declared in this class and comes from that base.
	/// </summary>
	public class pnlCiclo_Dettaglio : wt_panel
	{
		#region DataMember
		/// <summary>
		/// Variable list of the current module, and of the MOD value when one applies, rebuilt by
		/// ConfigureUltraDropDown. It feeds the IDVAR dropdown and is searched with Rows.Find
		/// whenever companion limit rows or formula arguments are created.
		/// </summary>
		private System.Data.DataTable _dtVariabili;
		private DBLibrary.Connessione.DBConnection _conn; 
		/// <summary>
		/// These four ids carry state from BeforeRowsDeleted to AfterRowsDeleted. They hold the
		/// rows referenced by IDMIN/IDMAX of the deleted detail row, or that row's own IDDETT when
		/// its limit is a formula; AfterRowsDeleted consumes each one and resets it to Guid.Empty.
		/// </summary>
		private System.Guid _idRifMin=System.Guid.Empty;
		private System.Guid _idRifMax=System.Guid.Empty;
		private System.Guid _idForMin=System.Guid.Empty;
		private System.Guid _idForMax=System.Guid.Empty;

		private DBLibrary.Dati.dtCicli _dtCiclo;
		private DBLibrary.Dati.dtModuli _dtModuli;
		private System.Guid _ID=System.Guid.Empty;
		/// <summary>
		/// True only between Nuovo and a successful Salva. It is passed to ConsentiModifica to mark
		/// the record as new, and it makes Undo clear the header instead of reloading.
		/// </summary>
		private bool _bNew = false;
		/// <summary>
		/// Cleared for the duration of Salva so that BeforeRowsDeleted neither cancels the removal
		/// of blank detail rows nor records references for them.
		/// </summary>
		private bool _bEdit = true;
		/// <summary>
		/// Editors looked up by SettaEditor; filled from Utilities.GetEditorsValueList when the
		/// grid layout is initialized, and null before that.
		/// </summary>
		private Infragistics.Win.ValueList    _editorsValueList;
		/// <summary>
		/// The VALORE cell the spin editor writes to; set when the spin editor opens and cleared by
		/// HideEditControls.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGridCell _currCellChange;
        /// <summary>
        /// The two tables hold Formula objects keyed by the IDDETT Guid of the detail row whose
        /// limit they compute. They are filled on load by CreaFormule and on variable selection by
        /// AggiungiFormula, read by DaiLimite, pruned by EliminaFormula and emptied when the module
        /// or MOD changes. Hashtable.Add throws on a repeated key.
        /// </summary>
        public System.Collections.Hashtable _Formule_Min;
        public System.Collections.Hashtable _Formule_Max;
		#endregion

		#region Controlli
		private System.Windows.Forms.Panel pnlHead;
		private AlnoTia.ctrl.wt_ComboAttribute wt_Modulo;
		private Infragistics.Win.Misc.UltraLabel lblModulo;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Nome;
		private Infragistics.Win.Misc.UltraLabel lblNome;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Descri;
		private Infragistics.Win.Misc.UltraLabel lblDescri;
		private AlnoTia.ctrl.wt_CheckAttribute wt_Abilitato;
		private Infragistics.Win.Misc.UltraLabel lblAbilitato;
		/// <summary>
		/// Main grid: band 0 shows FASI rows and band 1 shows the DETTAGLI rows of each phase, as
		/// the column keys used in the layout handler show.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid cc;
		private System.Windows.Forms.Panel pnlDett;
		/// <summary>
		/// Dropdown used as the value list of the band 1 IDVAR column, mapping IDVAR to DESCRI.
		/// </summary>
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoVariabili;
		private System.Windows.Forms.ImageList icone;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		/// <summary>
		/// Spin editor placed over a VALORE cell of a numeric variable in place of the grid's own
		/// editor.
		/// </summary>
		private AlnoTia.ctrl.wt_Spin grdSpinEditor;
		/// <summary>
		/// Combo for the MOD value; shown only when the selected module's HAVE_MOD is "S" or the
		/// loaded cycle has a MOD.
		/// </summary>
		private AlnoTia.ctrl.wt_ComboAttribute wt_MOD;
		private Infragistics.Win.Misc.UltraLabel lblMOD;
		private AlnoTia.ctrl.wt_ComboAttribute wt_ComboAttribute1;
		private System.ComponentModel.IContainer components;
		#endregion

		
		#region Costruttori
		/// <summary>
		/// _conn is still null here, so both data objects start without a connection; the
		/// Connessione setter later hands the connection to them. TRUEValue is set after
		/// InitializeComponent, which sets it to an empty string, and it matches the S that Salva
		/// writes to INUSO.
		/// </summary>
		public pnlCiclo_Dettaglio()
		{
			InitializeComponent();
			
			_dtCiclo = new DBLibrary.Dati.dtCicli(this._conn);
			_dtModuli = new dtModuli(_conn);
			wt_Abilitato.TRUEValue="S"; 
			_Formule_Max=new System.Collections.Hashtable();
			_Formule_Min=new System.Collections.Hashtable();
        }

		/// <summary>
		/// components holds the image list and the tooltip manager, which are not child controls
		/// and are disposed here before the base class runs its own disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Codice generato da Progettazione componenti
		/// <summary>
		/// Designer-built layout: pnlHead is docked at the top with the header fields, and pnlDett
		/// fills the rest with the grid, the hidden variable dropdown and the spin editor. Every
		/// grid event is wired to its handler here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlCiclo_Dettaglio));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.None, false);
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
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			this.pnlHead = new System.Windows.Forms.Panel();
			this.wt_MOD = new AlnoTia.ctrl.wt_ComboAttribute();
			this.lblMOD = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Abilitato = new AlnoTia.ctrl.wt_CheckAttribute();
			this.lblAbilitato = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri = new AlnoTia.ctrl.wt_SimpleAttribute();
			this.lblDescri = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Nome = new AlnoTia.ctrl.wt_SimpleAttribute();
			this.lblNome = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Modulo = new AlnoTia.ctrl.wt_ComboAttribute();
			this.lblModulo = new Infragistics.Win.Misc.UltraLabel();
			this.cc = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.icone = new System.Windows.Forms.ImageList(this.components);
			this.pnlDett = new System.Windows.Forms.Panel();
			this.grdElencoVariabili = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			this.grdSpinEditor = new AlnoTia.ctrl.wt_Spin();
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.wt_ComboAttribute1 = new AlnoTia.ctrl.wt_ComboAttribute();
			this.pnlHead.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_MOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_Modulo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cc)).BeginInit();
			this.pnlDett.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdElencoVariabili)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_ComboAttribute1)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlHead
			// 
			this.pnlHead.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
			this.pnlHead.Controls.Add(this.wt_MOD);
			this.pnlHead.Controls.Add(this.lblMOD);
			this.pnlHead.Controls.Add(this.wt_Abilitato);
			this.pnlHead.Controls.Add(this.lblAbilitato);
			this.pnlHead.Controls.Add(this.wt_Descri);
			this.pnlHead.Controls.Add(this.lblDescri);
			this.pnlHead.Controls.Add(this.wt_Nome);
			this.pnlHead.Controls.Add(this.lblNome);
			this.pnlHead.Controls.Add(this.wt_Modulo);
			this.pnlHead.Controls.Add(this.lblModulo);
			this.pnlHead.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHead.Location = new System.Drawing.Point(0, 0);
			this.pnlHead.Name = "pnlHead";
			this.pnlHead.Size = new System.Drawing.Size(690, 130);
			this.pnlHead.TabIndex = 0;
			// 
			// wt_MOD
			// 
			appearance1.BackColor = System.Drawing.Color.LightYellow;
			this.wt_MOD.Appearance = appearance1;
			this.wt_MOD.BackColor = System.Drawing.Color.LightYellow;
			this.wt_MOD.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003BorderlessButton;
			this.wt_MOD.Editable = true;
			this.wt_MOD.EditLock = true;
			this.wt_MOD.Location = new System.Drawing.Point(595, 10);
			this.wt_MOD.Name = "wt_MOD";
			this.wt_MOD.Required = true;
			this.wt_MOD.SelectedValue = resources.GetObject("wt_MOD.SelectedValue");
			this.wt_MOD.Size = new System.Drawing.Size(64, 21);
			this.wt_MOD.StringValue = "";
			this.wt_MOD.TabIndex = 74;
			this.wt_MOD.Visible = false;
			this.wt_MOD.SelectionChanged += new System.EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_MOD.txtSelectedIndexChangedEvent += new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(this.wt_Modulo_txtSelectedIndexChangedEvent);
			// 
			// lblMOD
			// 
			appearance2.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance2.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.TextHAlignAsString = "Right";
			appearance2.TextVAlignAsString = "Middle";
			this.lblMOD.Appearance = appearance2;
			this.lblMOD.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblMOD.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblMOD.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblMOD.Location = new System.Drawing.Point(538, 10);
			this.lblMOD.Name = "lblMOD";
			this.lblMOD.Size = new System.Drawing.Size(51, 21);
			this.lblMOD.TabIndex = 73;
			this.lblMOD.Text = "MOD";
			this.lblMOD.Visible = false;
			// 
			// wt_Abilitato
			// 
			this.wt_Abilitato.BackColor = System.Drawing.Color.Transparent;
			this.wt_Abilitato.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_Abilitato.CheckValue = "False";
			this.wt_Abilitato.EditLock = false;
			this.wt_Abilitato.Location = new System.Drawing.Point(124, 92);
			this.wt_Abilitato.Name = "wt_Abilitato";
			this.wt_Abilitato.Size = new System.Drawing.Size(16, 20);
			this.wt_Abilitato.TabIndex = 72;
			this.wt_Abilitato.TRUEValue = "";
			this.wt_Abilitato.Value = false;
			this.wt_Abilitato.Click += new System.EventHandler(this.wt_txtChange);
			// 
			// lblAbilitato
			// 
			appearance3.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance3.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance3.TextHAlignAsString = "Right";
			appearance3.TextVAlignAsString = "Middle";
			this.lblAbilitato.Appearance = appearance3;
			this.lblAbilitato.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblAbilitato.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblAbilitato.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblAbilitato.Location = new System.Drawing.Point(4, 92);
			this.lblAbilitato.Name = "lblAbilitato";
			this.lblAbilitato.Size = new System.Drawing.Size(114, 21);
			this.lblAbilitato.TabIndex = 71;
			this.lblAbilitato.Text = "Abilitato";
			// 
			// wt_Descri
			// 
			this.wt_Descri.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.wt_Descri.BackColor = System.Drawing.Color.White;
			this.wt_Descri.BackColorTxt = System.Drawing.Color.LightYellow;
			this.wt_Descri.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
			this.wt_Descri.Editable = true;
			this.wt_Descri.EditLock = false;
			this.wt_Descri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_Descri.Location = new System.Drawing.Point(124, 64);
			this.wt_Descri.MaxLength = 32767;
			this.wt_Descri.MultilineText = false;
			this.wt_Descri.Name = "wt_Descri";
			this.wt_Descri.PasswordChar = '\0';
			this.wt_Descri.Required = true;
			this.wt_Descri.Size = new System.Drawing.Size(408, 21);
			this.wt_Descri.StringValue = "";
			this.wt_Descri.TabIndex = 70;
			this.wt_Descri.TextWidth = 408;
			this.wt_Descri.Value = "";
			this.wt_Descri.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			// 
			// lblDescri
			// 
			appearance4.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.TextHAlignAsString = "Right";
			appearance4.TextVAlignAsString = "Middle";
			this.lblDescri.Appearance = appearance4;
			this.lblDescri.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblDescri.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblDescri.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblDescri.Location = new System.Drawing.Point(4, 64);
			this.lblDescri.Name = "lblDescri";
			this.lblDescri.Size = new System.Drawing.Size(114, 21);
			this.lblDescri.TabIndex = 69;
			this.lblDescri.Text = "Descrizione";
			// 
			// wt_Nome
			// 
			this.wt_Nome.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.wt_Nome.BackColor = System.Drawing.Color.White;
			this.wt_Nome.BackColorTxt = System.Drawing.Color.LightYellow;
			this.wt_Nome.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
			this.wt_Nome.Editable = true;
			this.wt_Nome.EditLock = false;
			this.wt_Nome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_Nome.Location = new System.Drawing.Point(124, 36);
			this.wt_Nome.MaxLength = 32767;
			this.wt_Nome.MultilineText = false;
			this.wt_Nome.Name = "wt_Nome";
			this.wt_Nome.PasswordChar = '\0';
			this.wt_Nome.Required = true;
			this.wt_Nome.Size = new System.Drawing.Size(408, 21);
			this.wt_Nome.StringValue = "";
			this.wt_Nome.TabIndex = 68;
			this.wt_Nome.TextWidth = 408;
			this.wt_Nome.Value = "";
			this.wt_Nome.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
			// 
			// lblNome
			// 
			appearance5.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance5.TextHAlignAsString = "Right";
			appearance5.TextVAlignAsString = "Middle";
			this.lblNome.Appearance = appearance5;
			this.lblNome.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblNome.Location = new System.Drawing.Point(4, 36);
			this.lblNome.Name = "lblNome";
			this.lblNome.Size = new System.Drawing.Size(114, 21);
			this.lblNome.TabIndex = 67;
			this.lblNome.Text = "Descrizione";
			// 
			// wt_Modulo
			// 
			appearance6.BackColor = System.Drawing.Color.LightYellow;
			this.wt_Modulo.Appearance = appearance6;
			this.wt_Modulo.BackColor = System.Drawing.Color.LightYellow;
			this.wt_Modulo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003BorderlessButton;
			this.wt_Modulo.Editable = true;
			this.wt_Modulo.EditLock = true;
			this.wt_Modulo.Location = new System.Drawing.Point(124, 10);
			this.wt_Modulo.Name = "wt_Modulo";
			this.wt_Modulo.Required = true;
			this.wt_Modulo.SelectedValue = resources.GetObject("wt_Modulo.SelectedValue");
			this.wt_Modulo.Size = new System.Drawing.Size(408, 21);
			this.wt_Modulo.StringValue = "";
			this.wt_Modulo.TabIndex = 64;
			this.wt_Modulo.SelectionChanged += new System.EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_Modulo.txtSelectedIndexChangedEvent += new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(this.wt_Modulo_txtSelectedIndexChangedEvent);
			// 
			// lblModulo
			// 
			appearance7.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance7.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance7.TextHAlignAsString = "Right";
			appearance7.TextVAlignAsString = "Middle";
			this.lblModulo.Appearance = appearance7;
			this.lblModulo.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblModulo.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblModulo.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblModulo.Location = new System.Drawing.Point(4, 10);
			this.lblModulo.Name = "lblModulo";
			this.lblModulo.Size = new System.Drawing.Size(114, 21);
			this.lblModulo.TabIndex = 63;
			this.lblModulo.Text = "Modulo";
			// 
			// cc
			// 
			this.cc.Cursor = System.Windows.Forms.Cursors.Default;
			appearance8.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance8.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance8.BackColorDisabled = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance8.BackColorDisabled2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance8.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance8.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.cc.DisplayLayout.Appearance = appearance8;
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Width = 651;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1});
			this.cc.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.cc.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.cc.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.cc.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.cc.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.cc.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.cc.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.cc.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
			this.cc.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
			this.cc.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.cc.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			this.cc.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.cc.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.cc.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance9.BackColor = System.Drawing.Color.Transparent;
			this.cc.DisplayLayout.Override.CardAreaAppearance = appearance9;
			this.cc.DisplayLayout.Override.CellPadding = 3;
			appearance10.TextHAlignAsString = "Left";
			this.cc.DisplayLayout.Override.HeaderAppearance = appearance10;
			appearance11.BorderColor = System.Drawing.Color.LightGray;
			appearance11.TextVAlignAsString = "Middle";
			this.cc.DisplayLayout.Override.RowAppearance = appearance11;
			this.cc.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			appearance12.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance12.BorderColor = System.Drawing.Color.Black;
			appearance12.ForeColor = System.Drawing.Color.Black;
			this.cc.DisplayLayout.Override.SelectedRowAppearance = appearance12;
			this.cc.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.cc.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.cc.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.cc.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.cc.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance13.BackColor = System.Drawing.Color.Transparent;
			appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
			appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.ButtonAppearanceHorizontal = appearance13;
			appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
			appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.ButtonAppearanceVertical = appearance14;
			scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
			appearance15.BorderColor = System.Drawing.Color.Black;
			appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
			appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.ThumbAppearanceHorizontal = appearance15;
			appearance16.BorderColor = System.Drawing.Color.Black;
			appearance16.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
			appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.ThumbAppearanceVertical = appearance16;
			appearance17.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
			appearance17.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.TrackAppearanceHorizontal = appearance17;
			appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
			appearance18.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook1.TrackAppearanceVertical = appearance18;
			this.cc.DisplayLayout.ScrollBarLook = scrollBarLook1;
			this.cc.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.cc.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.cc.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			this.cc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cc.ImageList = this.icone;
			this.cc.Location = new System.Drawing.Point(0, 0);
			this.cc.Name = "cc";
			this.cc.Size = new System.Drawing.Size(690, 312);
			this.cc.TabIndex = 5;
			this.cc.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
			this.cc.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.cc.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.cc.AfterRowsDeleted += new System.EventHandler(this.wt_ElencoImpostazioni_AfterRowsDeleted);
			this.cc.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.wt_ElencoImpostazioni_BeforeCellUpdate);
			this.cc.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.wt_ElencoImpostazioni_BeforeEnterEditMode);
			this.cc.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoImpostazioni_AfterRowResize);
			this.cc.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoImpostazioni_AfterRowExpanded);
			this.cc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoImpostazioni_InitializeLayout);
			this.cc.AfterColRegionSize += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.wt_ElencoImpostazioni_AfterColRegionSize);
			this.cc.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoImpostazioni_AfterRowCollapsed);
			this.cc.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.wt_ElencoImpostazioni_BeforeRowsDeleted);
			this.cc.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.wt_ElencoImpostazioni_AfterCellListCloseUp);
			this.cc.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.wt_ElencoImpostazioni_AfterColPosChanged);
			this.cc.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoImpostazioni_BeforeCellDeactivate);
			this.cc.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.wt_ElencoImpostazioni_AfterCellUpdate);
			this.cc.AfterRowActivate += new System.EventHandler(this.wt_ElencoImpostazioni_AfterRowActivate);
			this.cc.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.wt_ElencoImpostazioni_InitializeRow);
			this.cc.AfterRowRegionSize += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.wt_ElencoImpostazioni_AfterRowRegionSize);
			this.cc.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.wt_ElencoImpostazioni_CellChange);
			this.cc.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.wt_ElencoImpostazioni_AfterRowRegionScroll);
			this.cc.AfterColRegionScroll += new Infragistics.Win.UltraWinGrid.ColScrollRegionEventHandler(this.wt_ElencoImpostazioni_AfterColRegionScroll);
			this.cc.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoImpostazioni_BeforeRowDeactivate);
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
			// pnlDett
			// 
			this.pnlDett.Controls.Add(this.grdElencoVariabili);
			this.pnlDett.Controls.Add(this.grdSpinEditor);
			this.pnlDett.Controls.Add(this.cc);
			this.pnlDett.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDett.Location = new System.Drawing.Point(0, 130);
			this.pnlDett.Name = "pnlDett";
			this.pnlDett.Size = new System.Drawing.Size(690, 312);
			this.pnlDett.TabIndex = 6;
			// 
			// grdElencoVariabili
			// 
			appearance19.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance19.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grdElencoVariabili.DisplayLayout.Appearance = appearance19;
			this.grdElencoVariabili.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance20.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			appearance20.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
			appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grdElencoVariabili.DisplayLayout.Override.CellAppearance = appearance20;
			appearance21.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
			appearance21.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
			appearance21.FontData.BoldAsString = "True";
			appearance21.ForeColor = System.Drawing.Color.White;
			appearance21.TextHAlignAsString = "Left";
			appearance21.TextVAlignAsString = "Middle";
			this.grdElencoVariabili.DisplayLayout.Override.HeaderAppearance = appearance21;
			appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
			appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook2.AppearanceVertical = appearance22;
			appearance23.BorderColor = System.Drawing.Color.Transparent;
			appearance23.BorderColor2 = System.Drawing.Color.Transparent;
			scrollBarLook2.ButtonAppearance = appearance23;
			appearance24.BackColor = System.Drawing.Color.Transparent;
			appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
			appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook2.ButtonAppearanceVertical = appearance24;
			scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
			appearance25.BackColor = System.Drawing.Color.Black;
			appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
			appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Tiled;
			scrollBarLook2.ThumbAppearanceVertical = appearance25;
			this.grdElencoVariabili.DisplayLayout.ScrollBarLook = scrollBarLook2;
			this.grdElencoVariabili.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Horizontal;
			this.grdElencoVariabili.Location = new System.Drawing.Point(60, 62);
			this.grdElencoVariabili.Name = "grdElencoVariabili";
			this.grdElencoVariabili.Size = new System.Drawing.Size(339, 150);
			this.grdElencoVariabili.TabIndex = 7;
			this.grdElencoVariabili.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.grdElencoVariabili.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grdElencoVariabili.Visible = false;
			this.grdElencoVariabili.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdElencoVariabili_InitializeLayout);
			// 
			// grdSpinEditor
			// 
			this.grdSpinEditor.Decimanli = 0;
			this.grdSpinEditor.GridContainer = null;
			this.grdSpinEditor.Location = new System.Drawing.Point(432, 78);
			this.grdSpinEditor.MaxVal = 0;
			this.grdSpinEditor.MinVal = 0;
			this.grdSpinEditor.Name = "grdSpinEditor";
			this.grdSpinEditor.Size = new System.Drawing.Size(196, 21);
			this.grdSpinEditor.Step = 0;
			this.grdSpinEditor.TabIndex = 44;
			this.grdSpinEditor.ValoreCambiato += new AlnoTia.ctrl.wt_Spin.ValoreCambiatoEvent(this.grdSpinEditor_ValoreCambiato);
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
			// 
			// wt_ComboAttribute1
			// 
			appearance26.BackColor = System.Drawing.Color.LightYellow;
			this.wt_ComboAttribute1.Appearance = appearance26;
			this.wt_ComboAttribute1.BackColor = System.Drawing.Color.LightYellow;
			this.wt_ComboAttribute1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003BorderlessButton;
			this.wt_ComboAttribute1.Editable = true;
			this.wt_ComboAttribute1.EditLock = true;
			this.wt_ComboAttribute1.Location = new System.Drawing.Point(595, 10);
			this.wt_ComboAttribute1.Name = "wt_ComboAttribute1";
			this.wt_ComboAttribute1.Required = true;
			this.wt_ComboAttribute1.SelectedValue = resources.GetObject("wt_ComboAttribute1.SelectedValue");
			this.wt_ComboAttribute1.Size = new System.Drawing.Size(64, 21);
			this.wt_ComboAttribute1.StringValue = "";
			this.wt_ComboAttribute1.TabIndex = 74;
			this.wt_ComboAttribute1.Visible = false;
			// 
			// pnlCiclo_Dettaglio
			// 
			this.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
			this.Controls.Add(this.pnlDett);
			this.Controls.Add(this.pnlHead);
			this.Name = "pnlCiclo_Dettaglio";
			this.Size = new System.Drawing.Size(690, 442);
			this.pnlHead.ResumeLayout(false);
			this.pnlHead.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_MOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_Modulo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cc)).EndInit();
			this.pnlDett.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdElencoVariabili)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_ComboAttribute1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Proprieta'
		/// <summary>
		/// Id of the cycle to load; Accedi reads it and Nuovo replaces it with a new Guid. Setting
		/// it loads nothing.
		/// </summary>
		public Guid IDCiclo
		{
			
			get{return _ID;}
			set {_ID = value;}
		}
		/// <summary>
		/// The setter also hands the connection to the two data objects built with a null
		/// connection in the constructor. Accedi and Nuovo check that connection before loading.
		/// </summary>
		public DBLibrary.Connessione.DBConnection Connessione
		{
			
			get {return this._conn;}
			set 
			{
				this._conn = value;
				if(_dtCiclo != null) _dtCiclo.Connection = value;
				if(_dtModuli != null) _dtModuli.Connection = value;
			}
		}

		/// <summary>
		/// Setting ReadOnly true enables the grid for browsing and blocks its updates, as the cycle
		/// information dialog needs after loading; false leaves the grid disabled until editing.
		/// </summary>
		public bool ReadOnly
		{
			get{return cc.DisplayLayout.Override.AllowUpdate != Infragistics.Win.DefaultableBoolean.True;}
			set
			{
				this.cc.Enabled  = value;
				this.cc.DisplayLayout.Override.AllowUpdate = value ? Infragistics.Win.DefaultableBoolean.False : Infragistics.Win.DefaultableBoolean.True;
			}
		}
		/// <summary>
		/// Description text as currently typed in the header, not the saved value.
		/// </summary>
		public string Descrizione
		{
			get{return this.wt_Descri.StringValue;}
		}
		#endregion

		#region Gestione Logica Pannello
		/// <summary>
		/// Replaces label texts with localized strings, falling back to the given defaults. lblNome
		/// gets its Nome text only here, since the designer gives it "Descrizione".
		/// </summary>
		private void SettaPanel()
		{
			this.lblModulo.Text = MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_Modulo","Modulo");
			this.lblNome.Text=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_Nome","Nome");
			this.lblDescri.Text=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_Descrizione","Descrizione");
			this.lblAbilitato.Text=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_Abilitato","Abilitato");
			this.wt_Nome.Required= true;
			this.wt_Descri.Required = true;
		}
		
		/// <summary>
		/// Reloads the module list in the current UI language and binds it to wt_Modulo by IDMODULO
		/// and DESCRI. It does nothing without a connection and shows a load error in a message box
		/// instead of throwing. wt_MOD only gets its members here; its rows are bound when a module
		/// with MOD values is chosen.
		/// </summary>
		private void CaricaCombo()
		{
			if( this._conn!=null)
			{
				try
				{
					if(this.wt_Modulo.DataSource != null) wt_Modulo.DataSource = null;
					this._dtModuli.Lingua=MDIMainForm.resourceMan.Culture.Name.ToUpper();
					this._dtModuli.CaricaModuli(false,true) ;
					this.wt_Modulo.ValueMember ="IDMODULO";
					this.wt_Modulo.DisplayMember="DESCRI";
					this.wt_Modulo.DataSource=this._dtModuli.Moduli;

					this.wt_MOD.ValueMember ="VAL_MOD";
					this.wt_MOD.DisplayMember="VAL_MOD";
					
				}
				catch (Exception e)
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ")+e.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Detaches the header change handlers. Must be paired with AssociaDelegati: attaching
		/// twice would make each handler run twice per event.
		/// </summary>
		private void DisassociaDelegati(){
			this.wt_Modulo.txtEditDoneEvent		-=new AlnoTia.ctrl.wt_ComboAttribute.txtEditDone(wt_txtChange);
			this.wt_Modulo.txtSelectedIndexChangedEvent -=new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_Modulo.SelectionChanged-=new EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_MOD.txtSelectedIndexChangedEvent -=new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_MOD.SelectionChanged-=new EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_Nome.txtEditDoneEvent		-=new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);	
			this.wt_Descri.txtEditDoneEvent		-=new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
			this.wt_Abilitato.CheckedChanged	-=new EventHandler(wt_txtChange);
		}
		private void AssociaDelegati(){
			this.wt_Modulo.txtEditDoneEvent		+=new AlnoTia.ctrl.wt_ComboAttribute.txtEditDone(wt_txtChange);
			this.wt_Modulo.txtSelectedIndexChangedEvent +=new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_Modulo.SelectionChanged+=new EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_MOD.txtSelectedIndexChangedEvent +=new AlnoTia.ctrl.wt_ComboAttribute.txtSelectedIndexChanged(wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_MOD.SelectionChanged+=new EventHandler(this.wt_Modulo_txtSelectedIndexChangedEvent);
			this.wt_Nome.txtEditDoneEvent		+=new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);	
			this.wt_Descri.txtEditDoneEvent		+=new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
			this.wt_Abilitato.CheckedChanged	+=new EventHandler(wt_txtChange);
		}

		/// <summary>
		/// Any header edit, including a module or MOD change, marks the panel as modified through
		/// the inherited flag.
		/// </summary>
		private void wt_txtChange(object sender, EventArgs ce)
		{
			this.Modificato=true;
		}
        
		/// <summary>
		/// Shared by wt_Modulo and wt_MOD. A module change first decides whether wt_MOD applies.
		/// Either change then discards every detail row that already has a variable, rebuilds the
		/// variable dropdown and empties both formula tables, because those rows and formulas were
		/// built from the previous variable list.
		/// </summary>
		private void wt_Modulo_txtSelectedIndexChangedEvent(object sender, EventArgs ce)
		{
        	AlnoTia.ctrl.wt_ComboAttribute wt_thisCtrl = sender as AlnoTia.ctrl.wt_ComboAttribute;
			DataRow[] drUtilita;
        	
       		// Only the module combo changes MOD visibility; a MOD change goes straight to the row
       		// cleanup.
       		if(wt_thisCtrl.Name != "wt_MOD"){
				if(wt_Modulo.SelectedIndex==-1){
					this.wt_MOD.Visible = this.lblMOD.Visible=false;
				}
				else {
					drUtilita = wt_Modulo.DataSource.Select("IDMODULO = '" + this.wt_Modulo.SelectedValue.ToString() + "'");
					if(drUtilita.Length>0){
						// The nested expression maps HAVE_MOD to 1 only for the exact string "S",
						// and to 0 for DBNull or any other text, so any other value hides the MOD
						// fields.
						wt_MOD.Visible = lblMOD.Visible =  (drUtilita[0]["HAVE_MOD"]==System.DBNull.Value?0:((drUtilita[0]["HAVE_MOD"].ToString() == "S")?1:0))==1;
						
						if(wt_MOD.Visible){
							// The MOD list depends on the module, so it is rebound whenever the
							// combo becomes visible.
							wt_MOD.DataSource = _dtModuli.DaiMOD(new Guid(wt_Modulo.SelectedValue.ToString()));
						}
					} else {
						this.wt_MOD.Visible = this.lblMOD.Visible=false;
					}
				}
			}
			
			// Commits any pending cell edit first so the Select below sees current values.
			this.cc.UpdateData();
			if(this.cc.DataSource != null)
			{
				// Blank entry rows have a null IDVAR and survive, so each phase keeps its entry
				// row.
				DataRow[] drs = ((DataSet) this.cc.DataSource).Tables["DETTAGLI"].Select("NOT IDVAR IS NULL");
				for(int iRow = drs.Length -1 ; iRow >= 0; iRow-- )
				{
					drs[iRow].Delete();
				}
				ConfigureUltraDropDown();
                // The formula keys are IDDETT values of the rows just deleted, so the tables would
                // otherwise point at missing rows.
                if (_Formule_Max.Count > 0) _Formule_Max.Clear();
                if (_Formule_Min.Count > 0) _Formule_Min.Clear();
			}
			this.wt_txtChange(sender, ce);
		}
        

		/// <summary>
		/// Runs when a data source is bound to the grid. It styles both bands, hides the key, type
		/// and limit columns, localizes the headers and sizes columns in fifteenths of the grid
		/// width. It needs a DataSet with both bands and all the named columns, or an indexer
		/// throws. It also loads the editors list and the variable dropdown.
		/// </summary>
		private void wt_ElencoImpostazioni_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase= Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

			e.Layout.Override.RowSelectorWidth = 18;
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81,94,102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81,94,102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81,94,102);
			e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81,94,102);
			e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

			e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
					
			e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb (171,180,185);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold  = DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign= Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171,180,185);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold  = DefaultableBoolean.False;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			e.Layout.Bands[0].Override.RowSpacingBefore = 10;
			e.Layout.Bands[1].Override.RowSpacingBefore = 5;
			e.Layout.Bands[1].Override.CellSpacing = 2;
			e.Layout.Bands[1].Override.CellPadding = 0;
			e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
			e.Layout.Bands[1].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[1].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = (short)0;
			e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.CellAppearance.FontData.Bold  = DefaultableBoolean.False;
			e.Layout.Bands[1].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;					
			e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = (short)0;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold  = DefaultableBoolean.True;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = (short)0;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;

			e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
			
			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;						
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
			
			e.Layout.Bands[0].Columns["IDFASE"].Hidden = true;
			e.Layout.Bands[0].Columns["IDCICLO"].Hidden = true;

			e.Layout.Bands[1].Columns["IDDETT"].Hidden = true;
			e.Layout.Bands[1].Columns["IDFASE"].Hidden = true;
			e.Layout.Bands[1].Columns["TIPO"].Hidden = true;
			e.Layout.Bands[1].Columns["DECIMALI"].Hidden = true;
			e.Layout.Bands[1].Columns["STEP"].Hidden = true;
			e.Layout.Bands[1].Columns["VAL_MAX"].Hidden = true;
			e.Layout.Bands[1].Columns["VAL_MIN"].Hidden = true;
			e.Layout.Bands[1].Columns["IDMAX"].Hidden = true;
			e.Layout.Bands[1].Columns["IDMIN"].Hidden = true;
			e.Layout.Bands[1].Columns["FORM_MAX"].Hidden = true;
			e.Layout.Bands[1].Columns["FORM_MIN"].Hidden = true;

			e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_DescriFase","Descrizione");
			e.Layout.Bands[0].Columns["DURATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_DurataFase","Durata");
			e.Layout.Bands[0].Columns["FASE"].Header.Caption=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_NrFase","Nr");
			e.Layout.Bands[1].Columns["IDVAR"].Header.Caption=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_VariabileFase","Variabile");
			e.Layout.Bands[1].Columns["VALORE"].Header.Caption=MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_ValoraFase","Valore");

			// Widths are multiplied before the integer division to keep precision. With the
			// designer width of 690, FASE gets 2*690/15 = 92, DESCRI 598 and DURATA 230 pixels, a
			// total of 920; in band 1, IDVAR gets 598 and VALORE 368.
			e.Layout.Bands[0].Columns["FASE"].Width = 2 * this.cc.Width/15;
			e.Layout.Bands[0].Columns["DESCRI"].Width = 13 * this.cc.Width/15;
			e.Layout.Bands[0].Columns["DURATA"].Width = 5 * this.cc.Width/15;
			
			e.Layout.Bands[1].Columns["IDVAR"].Width = 13 * this.cc.Width/15;
			e.Layout.Bands[1].Columns["VALORE"].Width = 8 * this.cc.Width/15;

			e.Layout.Bands[0].Columns["FASE"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["DESCRI"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Columns["DURATA"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			
			e.Layout.Bands[1].Columns["IDVAR"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Columns["VALORE"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;


			// SettaEditor reads this list for band 1 rows, and the list is null until this handler
			// has run.
			this._editorsValueList = AlnoTia.Utilities.Utilities.GetEditorsValueList();
			this.ConfigureUltraDropDown();
			
            }
		/// <summary>
		/// Rebinds the IDVAR dropdown to the variables of the current module and MOD. With no
		/// module selected, or with MOD shown but not chosen, it returns right after clearing the
		/// dropdown, so the IDVAR column offers nothing. Any exception is swallowed and leaves the
		/// dropdown configured only as far as it got.
		/// </summary>
		private void ConfigureUltraDropDown()
		{
			this.grdElencoVariabili.DataSource =null;

			if (  this.wt_Modulo.SelectedIndex ==-1 || 
				(this.wt_MOD.Visible && this.wt_MOD.SelectedIndex == -1)
				) return;

			try
			{
				if(wt_MOD.Visible){
					_dtVariabili=_dtModuli.DaiVariabiliProgrammabili(new Guid(this.wt_Modulo.SelectedValue.ToString()),Convert.ToInt32(this.wt_MOD.SelectedValue)); 
				} else {
					// With wt_MOD hidden, a MOD stored on the loaded cycle row still selects the
					// MOD overload, using wt_MOD's selected value. This branch needs a first row
					// in _dtCiclo.Ciclo.
					if(_dtCiclo.Ciclo.Rows[0]["MOD"] != System.DBNull.Value)
						_dtVariabili=_dtModuli.DaiVariabiliProgrammabili(new Guid(this.wt_Modulo.SelectedValue.ToString()),Convert.ToInt32(this.wt_MOD.SelectedValue)); 
					else
						_dtVariabili=_dtModuli.DaiVariabiliProgrammabili(new Guid(this.wt_Modulo.SelectedValue.ToString())); 
				}

				this.grdElencoVariabili.DataSource =_dtVariabili;	
				this.grdElencoVariabili.DisplayLayout.Bands[0].HeaderVisible =false;


				grdElencoVariabili.DisplayLayout.Bands[0].Columns["IDVAR"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["TIPO"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["DECIMALI"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["STEP"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["UDM"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["VAL_DEFAULT"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["VAL_MAX"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["VAL_MIN"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["ID_MAX"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["ID_MIN"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["ID"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["FORM_MAX"].Hidden=true ;
				grdElencoVariabili.DisplayLayout.Bands[0].Columns["FORM_MIN"].Hidden=true ;

				this.grdElencoVariabili.ValueMember = "IDVAR";
				this.grdElencoVariabili.DisplayMember = "DESCRI";
				this.grdElencoVariabili.DisplayLayout.Bands[0].Columns["DESCRI"].Width = 450;

				// Attaching the dropdown as the column's value list is what makes IDVAR cells show
				// DESCRI and open the list.
				this.cc.DisplayLayout.Bands[1].Columns["IDVAR"].ValueList = this.grdElencoVariabili;
			}					
		
			catch (Exception e) {string msgErr = e.Message;}
		}
		#endregion
		
		#region Eventi griglia
		
		/// <summary>
		/// Decides how a cell is edited. FASE and UDM are never edited. IDVAR is editable only
		/// while empty, which together with BeforeCellUpdate makes a chosen variable permanent in
		/// its row. A VALORE cell of a row with TIPO "P" is edited through the spin editor, and
		/// every other cell uses the grid's own editor.
		/// </summary>
		private void wt_ElencoImpostazioni_BeforeEnterEditMode(object sender, CancelEventArgs e){
			UltraGridCell ulgc = ((UltraGrid)sender).ActiveCell;
		
			if(ulgc == null) return;
			if(ulgc.Column.Key =="FASE" || ulgc.Column.Key == "UDM"  ) { //colonna che non deve essere modificata
				e.Cancel=true;
				return;
			}
			//colonne modificabili
			if(ulgc.Column.Key == "IDVAR") {
				if(ulgc.Value != DBNull.Value  && ulgc.Value.ToString()!=String.Empty) e.Cancel=true; //se non e' vuota
				// The dropdown is widened before it opens.
				this.grdElencoVariabili.Width = 900;
			}
			else if(ulgc.Column.Key == "VALORE" && ulgc.Row.Cells["TIPO"].Value.ToString() == "P") {
				// The spin editor is a sibling of the grid in pnlDett, so the cell rectangle,
				// which is relative to the grid, is shifted by the grid's location. When the cell
				// has no UI element it is not displayed; the method then returns without
				// cancelling and grid editing goes on.
				Infragistics.Win.UltraWinGrid.CellUIElement celluiel = (Infragistics.Win.UltraWinGrid.CellUIElement)ulgc.GetUIElement(cc.ActiveRowScrollRegion,cc.ActiveColScrollRegion);
				if(celluiel== null) return;
				
                int iLeft = celluiel.RectInsideBorders.Location.X + this.cc.Location.X;
                int iTop = celluiel.RectInsideBorders.Location.Y + this.cc.Location.Y;

                int iWidth = celluiel.RectInsideBorders.Width;
				int iHeight = celluiel.RectInsideBorders.Height;
                this._currCellChange = cc.ActiveCell;
                grdSpinEditor.SetBounds(iLeft,iTop,iWidth,iHeight );
                string idLimite = string.Empty;
                // A null value starts at 0 so double.Parse has text to read.
                if (ulgc.Row.Cells["VALORE"].Value == DBNull.Value)
                    ulgc.Row.Cells["VALORE"].Value = 0;
                grdSpinEditor.Valore = double.Parse(ulgc.Row.Cells["VALORE"].Value.ToString());
                //Limiti MAX
                if ((ulgc.Row.Cells["FORM_MAX"].Value != DBNull.Value) && (ulgc.Row.Cells["FORM_MAX"].Value.ToString() != string.Empty))
                {
                    double valMax = DaiLimite((Guid)ulgc.Row.Cells["IDDETT"].Value, false);
                    grdSpinEditor.MaxVal = (valMax != 999999) ? valMax : double.Parse(ulgc.Row.Cells["VAL_MAX"].Value.ToString());
                }
                else if ((ulgc.Row.Cells["VAL_MAX"].Value != DBNull.Value) && (ulgc.Row.Cells["VAL_MAX"].Value.ToString() != string.Empty))
                {
                    grdSpinEditor.MaxVal = double.Parse(ulgc.Row.Cells["VAL_MAX"].Value.ToString());
                }
                else if ((ulgc.Row.Cells["IDMAX"].Value != DBNull.Value) || (ulgc.Row.Cells["IDMAX"].Value.ToString() != string.Empty))
                {
                    idLimite = ulgc.Row.Cells["IDMAX"].Value.ToString();
                    bool bFound = false;
                    int iPos = -1;
                    int i = 0;
                    DataTable dtDettaglio = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"];
                    while (!bFound && i < dtDettaglio.Rows.Count)
                    {
                        // Comparison is on the string form of the Guid; deleted rows are
                        // skipped.
                        if (dtDettaglio.Rows[i].RowState != DataRowState.Deleted && dtDettaglio.Rows[i]["IDDETT"].ToString().CompareTo(idLimite) == 0)
                        {
                            bFound = true;
                            iPos = i;
                        }
                        else i++;
                    }
                    // When no live row matches, MaxVal keeps whatever the previous edit left on
                    // the shared spin editor.
                    if (bFound)
                        grdSpinEditor.MaxVal = double.Parse(dtDettaglio.Rows[iPos]["VALORE"].ToString());
                }


                //Limiti MIN
                if ((ulgc.Row.Cells["FORM_MIN"].Value != DBNull.Value) && (ulgc.Row.Cells["FORM_MIN"].Value.ToString() != string.Empty))
                {
                    double valMin = DaiLimite((Guid)ulgc.Row.Cells["IDDETT"].Value, true);
                    grdSpinEditor.MinVal = (valMin != 999999) ? valMin : double.Parse(ulgc.Row.Cells["VAL_MIN"].Value.ToString());
                }
                else if ((ulgc.Row.Cells["VAL_MIN"].Value != DBNull.Value) && (ulgc.Row.Cells["VAL_MIN"].Value.ToString() != string.Empty))
                {
                    grdSpinEditor.MinVal = double.Parse(ulgc.Row.Cells["VAL_MIN"].Value.ToString());
                }
                else if ((ulgc.Row.Cells["IDMIN"].Value != DBNull.Value) || (ulgc.Row.Cells["IDMIN"].Value.ToString() != string.Empty))
                {
                    idLimite = ulgc.Row.Cells["IDMIN"].Value.ToString();
                    bool bFound = false;
                    int iPos = -1;
                    int i = 0;
                    DataTable dtDettaglio = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"];
                    while (!bFound && i < dtDettaglio.Rows.Count)
                    {
                        if (dtDettaglio.Rows[i].RowState != DataRowState.Deleted && dtDettaglio.Rows[i]["IDDETT"].ToString().CompareTo(idLimite) == 0)
                        {
                            bFound = true;
                            iPos = i;
                        }
                        else i++;
                    }
                    if (bFound)
                        grdSpinEditor.MinVal = double.Parse(dtDettaglio.Rows[iPos]["VALORE"].ToString());
                }
                // A null STEP defaults to 1.
                grdSpinEditor.Step = (ulgc.Row.Cells["STEP"].Value != System.DBNull.Value) ? double.Parse(ulgc.Row.Cells["STEP"].Value.ToString()) : 1;
                grdSpinEditor.Visible = true;
                grdSpinEditor.Focus();
                grdSpinEditor.BringToFront();
				// Cancelling keeps the grid's own editor closed while the spin editor has focus;
				// the value comes back through grdSpinEditor_ValoreCambiato.
				e.Cancel=true;
				return;
			} 
		}
		
		/// <summary>
		/// Keeps the entry rows in place while typing. The first change in the blank phase row, the
		/// one with no FASE, numbers it, adds a blank detail row under it and adds a new blank
		/// phase row below. A change in a detail row appends a fresh blank detail row once the
		/// phase's last detail row has a variable or a value.
		/// </summary>
		private void wt_ElencoImpostazioni_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if( e.Cell.Row.Band.Index == 0 && e.Cell.Row.Cells["FASE"].Value.ToString()== String.Empty){
				// The detail row is added before the new phase row because AggiungiRigaVuota(1)
				// takes its phase from the active row, which is still the one being edited.
				this.NumeraRiga();
				this.AggiungiRigaVuota(1);
				this.AggiungiRigaVuota(0);
				
			}
			else if( e.Cell.Row.Band.Index == 1 ){
				// ultimaRiga is the last detail row under the edited row's phase, not necessarily
				// the edited row.
				UltraGridRow ultimaRiga = e.Cell.Row.ParentRow.ChildBands[0].Rows[e.Cell.Row.ParentRow.ChildBands[0].Rows.Count-1];
				if( (ultimaRiga.Cells["IDVAR"].Value != System.DBNull.Value ) ||
					(ultimaRiga.Cells["VALORE"].Value != System.DBNull.Value ) ) this.AggiungiRigaVuota(1);
			}
			// Image 4 is keyed RowInEditing.bmp in the image list.
			e.Cell.Row.RowSelectorAppearance.Image=4;
		}
		/// <summary>
		/// Deletes the live detail row whose IDDETT equals idRif, then follows that row's IDMAX and
		/// IDMIN to delete the rows they name. Rows already deleted never match, which ends the
		/// walk. For example, deleting P with IDMAX = M reaches M, whose IDMIN is P, and the
		/// recursion on P finds nothing.
		/// </summary>
		private void EliminaRiferimento(Guid idRif)
		{
			if(idRif != Guid.Empty)
			{
				string strFiltro = idRif.ToString();
				DataTable dt = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"];
				bool bFound = false;
				int i = 0;
				while (!bFound && i < dt.Rows.Count)
				{
					if(dt.Rows[i].RowState != DataRowState.Deleted && dt.Rows[i]["IDDETT"].ToString().CompareTo(strFiltro) == 0)
					{
						bFound = true;
                        Guid idRifMax= Guid.Empty;
                        Guid idRifMin= Guid.Empty;
                        // Both references are read before Delete, because a deleted row's current
                        // values can no longer be read.
                        if (dt.Rows[i]["IDMAX"] != System.DBNull.Value && Guid.Empty != (Guid)dt.Rows[i]["IDMAX"])
						{
                            idRifMax = (Guid)dt.Rows[i]["IDMAX"];
						}
						if(dt.Rows[i]["IDMIN"] != System.DBNull.Value && Guid.Empty !=  (Guid)dt.Rows[i]["IDMIN"] )
						{
                            idRifMin = (Guid)dt.Rows[i]["IDMIN"];
						}
						dt.Rows[i].Delete();
                        this.EliminaRiferimento(idRifMax);
                        this.EliminaRiferimento(idRifMin);
					}
					else i++;
				}
			}
		}
        /// <summary>
        /// Removes the formula registered for idFormRif in the min or max table and deletes the
        /// detail row of each of its arguments, searching from the end of DETTAGLI. An argument row
        /// that has formulas of its own is followed recursively with its own IDDETT, so nested
        /// formula arguments are removed too. Nothing happens when no formula is registered.
        /// Removing the entry first means a formula is never processed twice.
        /// </summary>
        private void EliminaFormula(Guid idFormRif,bool bIsMin)
        {
            if (idFormRif != Guid.Empty)
            {
                BLLibrary.Strumenti.Formula f = null;
                if (bIsMin && this._Formule_Min.Contains(idFormRif))
                    f = (BLLibrary.Strumenti.Formula)this._Formule_Min[idFormRif];
                else if (!bIsMin && this._Formule_Max.Contains(idFormRif))
                    f = (BLLibrary.Strumenti.Formula)this._Formule_Max[idFormRif];
                if (f != null)
                {
                    if (bIsMin) this._Formule_Min.Remove(idFormRif);
                    else this._Formule_Max.Remove(idFormRif);
                    string strFiltro;
                    DataTable dt = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"];
                    bool bFound = false;
					int i = 0;
                    for (int idx = 0; idx < f.argomenti.Count; idx++)
                    {
                        bFound = false;
                        i = dt.Rows.Count - 1;
                        strFiltro = ((Guid)f.argomenti[idx]).ToString();
                        while (!bFound && i >= 0)
                        {
                            if (dt.Rows[i].RowState != DataRowState.Deleted && dt.Rows[i]["IDDETT"].ToString().CompareTo(strFiltro) == 0)
                            {
                                bFound = true;
                                Guid idRifMax = Guid.Empty;
                                Guid idRifMin = Guid.Empty;
                                // Both formula columns are checked before Delete, while the row
                                // can still be read.
                                if (dt.Rows[i]["FORM_MAX"] != System.DBNull.Value && string.Empty != dt.Rows[i]["FORM_MAX"].ToString())
                                {
                                    idRifMax = (Guid)dt.Rows[i]["IDDETT"];
                                }
                                if (dt.Rows[i]["FORM_MIN"] != System.DBNull.Value && string.Empty != dt.Rows[i]["FORM_MIN"].ToString())
                                {
                                    idRifMin = (Guid)dt.Rows[i]["IDDETT"];
                                }
                                dt.Rows[i].Delete();
                                this.EliminaFormula(idRifMax, false);
                                this.EliminaFormula(idRifMin, true);
                            }
                            else i--;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Runs after the grid has removed rows. It renumbers the phases, removes the rows and
		/// formulas recorded by BeforeRowsDeleted, and resets each id, so a later deletion without
		/// links removes nothing more.
		/// </summary>
		private void wt_ElencoImpostazioni_AfterRowsDeleted(object sender, System.EventArgs e) 
		{
			// Phase numbering runs first; after a detail row deletion it rewrites the same
			// numbers.
			this.RinumeraRighe();
			this.EliminaRiferimento(this._idRifMax);
			this._idRifMax = Guid.Empty;
			this.EliminaRiferimento(this._idRifMin);
			this._idRifMin = Guid.Empty;
            this.EliminaFormula(this._idForMin, true);
            this._idForMin = Guid.Empty;
            this.EliminaFormula(this._idForMax, false);
            this._idForMax = Guid.Empty;

		}
		
		/// <summary>
		/// Only the first row in e.Rows is examined; the grid's row selection type is Single. While
		/// editing, a blank detail row cannot be deleted, so each phase keeps its entry row. For a
		/// detail row, a formula limit is recorded by the row's own IDDETT, which is its formula
		/// key; otherwise the row named by IDMAX or IDMIN is recorded.
		/// </summary>
		private void wt_ElencoImpostazioni_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
		{
			if(_bEdit && e.Rows[0].Band == this.cc.DisplayLayout.Bands[1] && e.Rows[0].Cells["IDVAR"].Value.ToString() == String.Empty )
			{
				e.Cancel = true;
				return;
			}
			
			// The grid's confirmation prompt is turned off.
			e.DisplayPromptMsg = false;
			if(_bEdit && e.Rows[0].Band == this.cc.DisplayLayout.Bands[1])
			{
			    // All four ids are reset first so nothing from an earlier deletion is reused.
			    this._idForMax = this._idForMin = this._idRifMin = this._idRifMax = Guid.Empty;
    			if(e.Rows[0].Cells["FORM_MAX"].Value != System.DBNull.Value && string.Empty != e.Rows[0].Cells["FORM_MAX"].Value.ToString())
	    		{
		    		this._idForMax = (Guid)e.Rows[0].Cells["IDDETT"].Value;
			    }
                else if (e.Rows[0].Cells["IDMAX"].Value.ToString() != String.Empty && Guid.Empty != (Guid)e.Rows[0].Cells["IDMAX"].Value)
                {
				    this._idRifMax = (Guid)e.Rows[0].Cells["IDMAX"].Value;
        		}
		    	if(e.Rows[0].Cells["FORM_MIN"].Value != System.DBNull.Value && string.Empty != e.Rows[0].Cells["FORM_MIN"].Value.ToString())
			    {
				    this._idForMin = (Guid)e.Rows[0].Cells["IDDETT"].Value;
			    }
		    	else if(e.Rows[0].Cells["IDMIN"].Value.ToString() != String.Empty && Guid.Empty !=  (Guid)e.Rows[0].Cells["IDMIN"].Value )
			    {
				    this._idRifMin=(Guid)e.Rows[0].Cells["IDMIN"].Value;
        		}
			}
		}
		
		/// <summary>
		/// Band 1 rows get the editor matching their type. Phase rows get image 2 (RowExpanded.bmp)
		/// when expanded and image 3 otherwise.
		/// </summary>
		private void wt_ElencoImpostazioni_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			if(e.Row.Band.Index == 1) SettaEditor(e.Row);
			if(e.Row.Band == this.cc.DisplayLayout.Bands[0]) e.Row.RowSelectorAppearance.Image = e.Row.Expanded ? 2 : 3;
		}

		/// <summary>
		/// A changed variable can change the row's type, so the VALORE editor is chosen again.
		/// </summary>
		private void wt_ElencoImpostazioni_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(e.Cell.Row.Band.Index == 1 && e.Cell.Column.Key == "IDVAR"){
				SettaEditor(e.Cell.Row);
			}
		}

		/// <summary>
		/// Picks the VALORE editor by key. TIPO "P" becomes "DECIMALI" or "NODECIMALI" depending on
		/// the DECIMALI flag S or N, and any other TIPO is used as it is; for example, TIPO "P"
		/// with DECIMALI "N" looks up "NODECIMALI". The editor is the Tag of the item whose text
		/// matches exactly, and with no match the cell editor is set to null.
		/// </summary>
		private void SettaEditor(UltraGridRow row){
			string Filtro = row.Cells["TIPO"].Text;
			if(Filtro == "P" && row.Cells["DECIMALI"].Text == "S") Filtro = "DECIMALI";
			else if(Filtro == "P" && row.Cells["DECIMALI"].Text == "N") Filtro = "NODECIMALI";
			
			int idx = this._editorsValueList.FindStringExact(Filtro);
			Infragistics.Win.EmbeddableEditorBase ed = null;
			if(idx >= 0) ed = (Infragistics.Win.EmbeddableEditorBase)this._editorsValueList.ValueListItems[idx].Tag;
			
			row.Cells["VALORE"].Editor=ed;
		}
		#endregion

		#region Eventi Grid	

		/// <summary>
		/// Appends one blank detail row, with a new IDDETT, under every phase row shown in the
		/// grid. Modifica and Salva call it before adding the blank phase row, so that row gets no
		/// detail of its own.
		/// </summary>
		private void AggiungiRigheVuote()
		{
			foreach(UltraGridRow r in this.cc.Rows)
			{				
				Guid idFase=new Guid(r.Cells["IDFASE"].Value.ToString());
					
				DataRow drDett = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"].NewRow();
				drDett["IDDETT"]=System.Guid.NewGuid();
				drDett["IDFASE"]=idFase;
				((DataSet)this.cc.DataSource).Tables["DETTAGLI"].Rows.Add(drDett);
                
			}
		}
		/// <summary>
		/// Returns false at the first phase that has a duration but no description. Phases with a
		/// null DURATA, such as the blank entry row, are not checked, and an empty table passes.
		/// </summary>
		private bool DescrizioniFasi()
		{
			bool bretVal = true;
			DataTable dt = ((DataSet)this.cc.DataSource).Tables["FASI"];
			foreach(DataRow e in dt.Rows)
			{
				if(e["DURATA"] != DBNull.Value)
				{
					if(e["DESCRI"] == DBNull.Value || e["DESCRI"].ToString() == String.Empty)
					{
						bretVal= false;
						break;
					}
				}
			}
			return bretVal;
		}
		/// <summary>
		/// Adds an entry row. For band 0 it adds a FASI row with a new IDFASE tied to the current
		/// cycle. For any other value it adds a DETTAGLI row with a new IDDETT under the phase of
		/// the active row, or of its parent when a detail row is active; that case needs an active
		/// grid row.
		/// </summary>
		private void AggiungiRigaVuota(int Banda)
		{
			DataRow dr;
			if(Banda == 0)
			{
				dr = ((DataSet)this.cc.DataSource).Tables["FASI"].NewRow();
				dr["IDFASE"]=System.Guid.NewGuid();
				dr["IDCICLO"]=_ID;
				((DataSet)this.cc.DataSource).Tables["FASI"].Rows.Add(dr);
			}
			else 
			{
				Guid idFase;
				if(cc.ActiveRow.Band.Index == 0)
				{
					idFase = new Guid(this.cc.ActiveRow.Cells["IDFASE"].Value.ToString());
				} 
				else 
				{
					idFase = new Guid(this.cc.ActiveRow.ParentRow.Cells["IDFASE"].Value.ToString());
				}
	
				DataRow drDett = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"].NewRow();
				drDett["IDDETT"]=System.Guid.NewGuid();
				drDett["IDFASE"]=idFase;

				((DataSet)this.cc.DataSource).Tables["DETTAGLI"].Rows.Add(drDett);
			}
		}
		/// <summary>
		/// Adds a detail row for variable dr and, recursively, for the variable on its other limit
		/// side, returning the new IDDETT, or Guid.Empty when Banda is 0. rif is the IDDETT of the
		/// row that asked for this one. With bMin the new row is that row's minimum partner, so its
		/// IDMAX is rif and only ID_MIN is followed; without bMin its IDMIN is rif and only ID_MAX
		/// is followed.
		/// </summary>
		private Guid AggiungiRiga(int Banda, DataRow dr, bool bMin, Guid rif)
		{
			Guid idRif = System.Guid.Empty;
			if (Banda != 0)
			{
				Guid idFase;
				if (cc.ActiveRow.Band.Index == 0)
				{
					idFase = new Guid(this.cc.ActiveRow.Cells["IDFASE"].Value.ToString());
				}
				else
				{
					idFase = new Guid(this.cc.ActiveRow.ParentRow.Cells["IDFASE"].Value.ToString());
				}

				DataRow drDett = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"].NewRow();
				idRif = Guid.NewGuid();
				drDett["IDDETT"] = idRif;
				drDett["IDFASE"] = idFase;
				drDett["IDVAR"] = dr["IDVAR"];
				drDett["TIPO"] = dr["TIPO"];
				drDett["DECIMALI"] = dr["DECIMALI"];
				object[] keys = new object[1];
				//cerco variabile max
				if (bMin)
				{
					drDett["IDMAX"] = rif; // assegno il riferimento corrente
				}
				else if (dr["ID_MAX"] != System.DBNull.Value)
				{
					// For example, selecting A whose ID_MAX is B creates B' with IDMIN set to A's
					// IDDETT. If B has an ID_MAX C, C' is created with IDMIN set to B', and B'
					// gets C' as IDMAX. The chain stops at a null or unknown key, where the link
					// is Guid.Empty.
					keys[0] = dr["ID_MAX"];
					DataRow drMax = _dtVariabili.Rows.Find(keys);
					if (drMax != null)
						drDett["IDMAX"] = this.AggiungiRiga(Banda, drMax, false, idRif);
					else drDett["IDMAX"] = Guid.Empty;
				}
				else drDett["IDMAX"] = Guid.Empty;

				//cerco variabile min
				if (!bMin)
				{
					drDett["IDMIN"] = rif; // assegno il riferimento corrente
				}
				else if (dr["ID_MIN"] != System.DBNull.Value)
				{
					keys[0] = dr["ID_MIN"];
					DataRow drMin = _dtVariabili.Rows.Find(keys);
					if (drMin != null)
						drDett["IDMIN"] = this.AggiungiRiga(Banda, drMin, true, idRif);
					else drDett["IDMIN"] = Guid.Empty;
				}
				else drDett["IDMIN"] = Guid.Empty;

				// Limits, unit and step are copied from the variable, and VAL_DEFAULT becomes the
				// starting VALORE.
				drDett["VAL_MAX"] = dr["VAL_MAX"];
				drDett["VAL_MIN"] = dr["VAL_MIN"];
				drDett["VALORE"] = dr["VAL_DEFAULT"];
				drDett["UDM"] = dr["UDM"];
				drDett["STEP"] = dr["STEP"];

				((DataSet)this.cc.DataSource).Tables["DETTAGLI"].Rows.Add(drDett);
			}
			return idRif;
		}
		
        /// <summary>
        /// Parses a formula text for detail row idRif and registers it in the min or max table. The
        /// text is split on single spaces. A token containing ID( is a variable argument: it is
        /// matched to a live detail row of the same phase through the IDVAR returned by getIDVar,
        /// or added as a new row from _dtVariabili when none exists. Any other token goes to
        /// SetInfo. The method returns the text unchanged, or an empty string on any failure, and
        /// callers write the result back into FORM_MIN or FORM_MAX.
        /// </summary>
        private string AggiungiFormula(int Banda, Guid idRif, string sValFormula, bool bIsMin)
        {
            string sValFormulaUart = sValFormula;
            try
            {
                if (Banda != 0)
                {
                    Guid idFase;
                    if (cc.ActiveRow.Band.Index == 0)
                    {
                        idFase = new Guid(this.cc.ActiveRow.Cells["IDFASE"].Value.ToString());
                    }
                    else
                    {
                        idFase = new Guid(this.cc.ActiveRow.ParentRow.Cells["IDFASE"].Value.ToString());
                    }
                    string strFiltro = "IDFASE = '" + idFase.ToString() + "'";
                    DataView dv = new DataView(((DataSet)this.cc.DataSource).Tables["DETTAGLI"], strFiltro, "", DataViewRowState.CurrentRows);
                    BLLibrary.Strumenti.Formula f = new BLLibrary.Strumenti.Formula();
                    f.formula = new System.Collections.ArrayList();
                    f.argomenti = new System.Collections.ArrayList();
                    int iPos = 0;
                    int iSpacePos;
                    string sTraduci = string.Empty;
                    while (iPos >= 0)
                    {
                        iSpacePos = sValFormula.IndexOf(" ", iPos);
                        if (iSpacePos > 0) sTraduci = sValFormula.Substring(iPos, iSpacePos - iPos);
                        else sTraduci = sValFormula.Substring(iPos);
                        BLLibrary.Strumenti.ElementoFormula elForm = new BLLibrary.Strumenti.ElementoFormula();

                        if (sTraduci.Contains("ID("))
                        {
                            // The Substring length uses the untrimmed token. For "ID(g)", length
                            // 5, it skips three characters and takes 5 - 4 = 1, leaving g, the
                            // Guid text between the parentheses.
                            sTraduci = sTraduci.Trim().Substring("ID(".Length, sTraduci.Length - ("ID(".Length + 1));
                            elForm.op = string.Empty;
                            Guid idArg = Guid.Empty;
                            Guid idVar = _dtModuli.getIDVar(new Guid(sTraduci));
                            // The first live row with that IDVAR wins; the view holds current rows
                            // only.
                            for (int i = 0; i < dv.Count && idArg == Guid.Empty; i++)
                            {
                                if ((Guid)dv[i]["IDVAR"] == idVar)
                                {
                                    idArg = (Guid)dv[i]["IDDETT"];
                                }
                            }
                            // With neither a matching row nor a variable found, the argument is
                            // Guid.Empty.
                            if (idArg == Guid.Empty)
                            {
                                object[] keys = new object[1] { new Guid(sTraduci) };
                                DataRow drNew = _dtVariabili.Rows.Find(keys);
                                if (drNew != null)
                                    idArg = this.AggiungiRigaArgomento(Banda, drNew);
                            }
                            elForm.idArg = idArg;
                            // Arguments are kept in order of appearance; DaiLimite and
                            // EliminaFormula walk this list.
                            f.argomenti.Add(idArg);

                        }
                        else
                        {
                            elForm.SetInfo(sTraduci.Trim());
                            elForm.idArg = Guid.Empty;
                        }
                        f.formula.Add(elForm);
                        // A formula "ID(g) * 2" yields the argument g, then the tokens "*" and
                        // "2". The loop ends after the token that has no following space.
                        if (iSpacePos > 0) iPos = iSpacePos + 1;
                        else iPos = -1;
                    }
                    // Add throws if idRif already has a formula, and the catch then returns an
                    // empty string.
                    if (bIsMin) _Formule_Min.Add(idRif, f);
                    else _Formule_Max.Add(idRif, f);
                }
            }
            catch
            {
                sValFormulaUart = string.Empty;
            }
            return sValFormulaUart;
        }
        /// <summary>
        /// Adds a detail row for a formula argument variable, copying its limits, default,
        /// references and formulas, and returns the new IDDETT. After the row is added, its own
        /// limits are built as for a selected variable: either a formula is registered for the new
        /// row, or the referenced limit variable gets a companion row whose id replaces the copied
        /// IDMIN or IDMAX.
        /// </summary>
        private Guid AggiungiRigaArgomento(int Banda, DataRow dr)
        {
            Guid idRif = System.Guid.Empty;
            if (Banda != 0)
            {
                Guid idFase;
                if (cc.ActiveRow.Band.Index == 0)
                {
                    idFase = new Guid(this.cc.ActiveRow.Cells["IDFASE"].Value.ToString());
                }
                else
                {
                    idFase = new Guid(this.cc.ActiveRow.ParentRow.Cells["IDFASE"].Value.ToString());
                }

                DataRow drDett = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"].NewRow();
                idRif = Guid.NewGuid();
                drDett["IDDETT"] = idRif;
                drDett["IDFASE"] = idFase;
                drDett["IDVAR"] = dr["IDVAR"];
                drDett["TIPO"] = dr["TIPO"];
                drDett["DECIMALI"] = dr["DECIMALI"];
                drDett["VAL_MAX"] = dr["VAL_MAX"];
                drDett["VAL_MIN"] = dr["VAL_MIN"];
                drDett["VALORE"] = dr["VAL_DEFAULT"];
                drDett["UDM"] = dr["UDM"];
                drDett["STEP"] = dr["STEP"];
                drDett["VAL_MAX"] = dr["VAL_MAX"];
                drDett["VAL_MIN"] = dr["VAL_MIN"];
                drDett["VALORE"] = dr["VAL_DEFAULT"];
                drDett["UDM"] = dr["UDM"];
                drDett["STEP"] = dr["STEP"];
                drDett["IDMIN"] = dr["ID_MIN"];
                drDett["IDMAX"] = dr["ID_MAX"];
                drDett["FORM_MIN"] = dr["FORM_MIN"];
                drDett["FORM_MAX"] = dr["FORM_MAX"];
				((DataSet)this.cc.DataSource).Tables["DETTAGLI"].Rows.Add(drDett);
				
				// Rows.Find needs _dtVariabili to have a primary key.
				object[] keys=new object[1];

                if (dr["FORM_MIN"] != System.DBNull.Value)
                {
                    this.AggiungiFormula(1, idRif, dr["FORM_MIN"].ToString(), true);
                }
                else if (dr["ID_MIN"] != System.DBNull.Value)
                {
                    keys[0] = dr["ID_MIN"];
                    DataRow drChild = _dtVariabili.Rows.Find(keys);
                    if (drChild != null)
                        drDett["IDMIN"] = this.AggiungiRiga(1, drChild, true, idRif);
                }
                if (dr["FORM_MAX"] != System.DBNull.Value)
                {
                    this.AggiungiFormula(1, idRif, dr["FORM_MAX"].ToString(), false);
                }
                else if (dr["ID_MAX"] != System.DBNull.Value)
                {
                    keys[0] = dr["ID_MAX"];
                    DataRow drChild;
                    try
                    {
                        drChild = _dtVariabili.Rows.Find(keys);
                    }
                    catch
                    {
                        drChild = null;
                    }
                    if (drChild != null)
                        drDett["IDMAX"] = this.AggiungiRiga(1, drChild, false, idRif);
                }
            }
            return idRif;
        }
        /// <summary>
        /// Rebuilds the formula tables after loading. Each current detail row with a non-empty
        /// FORM_MAX or FORM_MIN gets a Formula built against the detail rows of its own phase.
        /// CreaFormula swallows a failure in any single formula, and a failure here stops the
        /// rebuild silently, leaving the tables partly filled.
        /// </summary>
        private void CreaFormule()
        {
            try
            {
                foreach (DataRow dr in _dtCiclo.Dettaglio.Tables["FASI"].Rows)
                {
                    string strFiltro = "IDFASE = '" + dr["IDFASE"].ToString() + "'";
                    DataView dv = new DataView(_dtCiclo.Dettaglio.Tables["DETTAGLI"], strFiltro, "", DataViewRowState.CurrentRows);
                    foreach (DataRowView drv in dv)
                    {

                        if (drv["FORM_MAX"] != System.DBNull.Value && drv["FORM_MAX"].ToString() != string.Empty)
                        {
                            CreaFormula(dv, (Guid)drv["IDDETT"], drv["FORM_MAX"].ToString(), false);
                        }
                        if (drv["FORM_MIN"] != System.DBNull.Value && drv["FORM_MIN"].ToString() != string.Empty)
                        {
                            CreaFormula(dv, (Guid)drv["IDDETT"], drv["FORM_MIN"].ToString(), true);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Uses the same parsing as AggiungiFormula, but against a given phase view and without a
        /// return value; a failure drops that one formula.
        /// </summary>
        private void CreaFormula(DataView dvDettaglio, Guid idRif, string sValFormula, bool bIsMin)
        {
            try
            {
                BLLibrary.Strumenti.Formula f = new BLLibrary.Strumenti.Formula();
                f.formula = new System.Collections.ArrayList();
                f.argomenti = new System.Collections.ArrayList();
                int iPos = 0;
                int iSpacePos;
                string sTraduci = string.Empty;
                while (iPos >= 0)
                {
                    iSpacePos = sValFormula.IndexOf(" ", iPos);
                    if (iSpacePos > 0) sTraduci = sValFormula.Substring(iPos, iSpacePos - iPos);
                    else sTraduci = sValFormula.Substring(iPos);
                    BLLibrary.Strumenti.ElementoFormula elForm = new BLLibrary.Strumenti.ElementoFormula();

                    if (sTraduci.Contains("ID("))
                    {
                        sTraduci = sTraduci.Trim().Substring("ID(".Length, sTraduci.Length - ("ID(".Length + 1));
                        elForm.op = string.Empty;
                        Guid idArg = Guid.Empty;
                        Guid idVar = _dtModuli.getIDVar(new Guid(sTraduci));
                        for (int i = 0; i < dvDettaglio.Count && idArg == Guid.Empty; i++)
                        {
                            if ((Guid)dvDettaglio[i]["IDVAR"] == idVar)
                            {
                                idArg = (Guid)dvDettaglio[i]["IDDETT"];
                            }
                        }
                        if (idArg == Guid.Empty)
                        {
                            object[] keys = new object[1] { new Guid(sTraduci) };
                            DataRow drNew = _dtVariabili.Rows.Find(keys);
                            if (drNew != null)
                                idArg = this.AggiungiRigaArgomento(1, drNew);
                        }
                        elForm.idArg = idArg;
                        f.argomenti.Add(idArg);

                    }
                    else
                    {
                        elForm.SetInfo(sTraduci.Trim());
                        elForm.idArg = Guid.Empty;
                    }
                    f.formula.Add(elForm);
                    if (iSpacePos > 0) iPos = iSpacePos + 1;
                    else iPos = -1;
                }
                if (bIsMin) _Formule_Min.Add(idRif, f);
                else _Formule_Max.Add(idRif, f);
            }
            catch { }
        }

		private Guid AggiungiRigaComplementare(int Banda, DataRow dr, bool bMin, Guid rif)
		{
			Guid idRif = System.Guid.Empty;
			if (Banda != 0)
			{
				Guid idFase;
				if (cc.ActiveRow.Band.Index == 0)
				{
					idFase = new Guid(this.cc.ActiveRow.Cells["IDFASE"].Value.ToString());
				}
				else
				{
					idFase = new Guid(this.cc.ActiveRow.ParentRow.Cells["IDFASE"].Value.ToString());
				}

				DataRow drDett = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"].NewRow();
				idRif = Guid.NewGuid();
				drDett["IDDETT"] = idRif;
				drDett["IDFASE"] = idFase;
				drDett["IDVAR"] = dr["IDVAR"];
				drDett["TIPO"] = dr["TIPO"];
				drDett["DECIMALI"] = dr["DECIMALI"];
				if (bMin) drDett["IDMAX"] = rif;
				else drDett["IDMAX"] = Guid.Empty;
				if (!bMin) drDett["IDMIN"] = rif;
				else drDett["IDMIN"] = Guid.Empty;
				drDett["VAL_MAX"] = dr["VAL_MAX"];
				drDett["VAL_MIN"] = dr["VAL_MIN"];
				drDett["VALORE"] = dr["VAL_DEFAULT"];
				drDett["UDM"] = dr["UDM"];
				drDett["STEP"] = dr["STEP"];
				((DataSet)this.cc.DataSource).Tables["DETTAGLI"].Rows.Add(drDett);
			}
			return idRif;
		}

        /// <summary>
        /// Removes the entry rows: the last phase row when it has no FASE, and in each phase the
        /// last detail row when it has no variable. Only last rows are checked, and with no phase
        /// rows nothing is removed.
        /// </summary>
        private void EliminaRigheVuote()
		{
			if(this.cc.Rows.Count == 0) return;
			UltraGridRow r = this.cc.Rows[this.cc.Rows.Count-1];
			if(r.Cells["FASE"].Value.ToString() == String.Empty) r.Delete(false);
			
			foreach(UltraGridRow re in this.cc.Rows)
			{
				if(re.ChildBands[0].Rows.Count>0)
				{
					r = re.ChildBands[0].Rows[re.ChildBands[0].Rows.Count- 1];
					if(r.Cells["IDVAR"].Value.ToString() == String.Empty) r.Delete(false);
				}
			}
		}
		/// <summary>
		/// Numbers the last phase with the count of rows not deleted, so the N-th phase gets N;
		/// deleted rows still in the table are not counted.
		/// </summary>
		private void NumeraRiga()
		{
			if(((DataSet)this.cc.DataSource).Tables["FASI"].Rows.Count == 0) return;
			DataRow dr = ((DataSet)this.cc.DataSource).Tables["FASI"].Rows[((DataSet)this.cc.DataSource).Tables["FASI"].Rows.Count-1];
			if(dr["FASE"].ToString() == String.Empty)
			{
				dr["FASE"]=((DataSet)this.cc.DataSource).Tables["FASI"].Select().Length;
			}
		}

		/// <summary>
		/// Numbers phases 1, 2, 3 in grid order and leaves the last row alone; with four rows the
		/// first three get 1 to 3. Each row is updated at once so the value reaches the table.
		/// </summary>
		private void RinumeraRighe()
		{
			for(int i=0;i<this.cc.Rows.Count-1;i++)
			{
				this.cc.Rows[i].Cells["FASE"].Value=i+1;
				this.cc.Rows[i].Update();
			}
		}
        /// <summary>
        /// Evaluates the formula registered for a detail row. Each argument is set to the VALORE of
        /// its live row, parsed as a double, and Calcola gives the limit. It returns 999999 when no
        /// formula is registered or anything fails, such as an empty VALORE, and callers then fall
        /// back to the fixed limit. Arguments without a live row are left unset.
        /// </summary>
        private double DaiLimite(Guid idDett, bool bIsMin)
        {
            double ret = 999999;
            try
            {
                BLLibrary.Strumenti.Formula f = null;
                // A min request looks only in the min table and a max request only in the max
                // table.
                if (bIsMin && this._Formule_Min.Contains(idDett))
                    f = (BLLibrary.Strumenti.Formula)this._Formule_Min[idDett];
                else if (!bIsMin && this._Formule_Max.Contains(idDett))
                    f = (BLLibrary.Strumenti.Formula)this._Formule_Max[idDett];
                if (f != null)
                {
                    string strFiltro;
                    DataTable dt = ((DataSet)this.cc.DataSource).Tables["DETTAGLI"];
                    bool bFound = false ;
					int i = 0;
                    for (int idx = 0; idx < f.argomenti.Count; idx++)
                    {
                        bFound = false;
                        strFiltro = ((Guid)f.argomenti[idx]).ToString();
                        i = 0;
                        while (!bFound && i < dt.Rows.Count)
                        {
                            if (dt.Rows[i].RowState != DataRowState.Deleted && dt.Rows[i]["IDDETT"].ToString().CompareTo(strFiltro) == 0)
                            {
                                bFound = true;
                                // With one argument whose row holds VALORE "12", SettaArgomento
                                // receives 12 before Calcola runs.
                                f.SettaArgomento((Guid)f.argomenti[idx], double.Parse(dt.Rows[i]["VALORE"].ToString()));
                            }
                            else i++;
                        }
                    }
                    ret = f.Calcola();
                }
            }
            catch
            {
                ret = 999999;
            }
            return ret;
        }
		#endregion

		#region Metodi Pubblici
		/// <summary>
		/// Loads the cycle identified by _ID, reloading only when a different cycle is cached. It
		/// needs both an id and a connection. The result is true when the cycle is loaded.
		/// </summary>
		public bool Accedi()
		{
			bool bRetVal=false;

			// Both data objects get the culture name in upper case, for example IT-IT for it-IT.
			this._dtCiclo.Lingua=MDIMainForm.resourceMan.Culture.Name.ToUpper();
			this._dtModuli.Lingua=MDIMainForm.resourceMan.Culture.Name.ToUpper();

			if(this._ID !=System.Guid.Empty && this._dtCiclo.Connection != null)
			{
				// Loads when nothing is cached, the cached table is empty, or it holds another
				// cycle; otherwise the cached data is shown again.
				if(	this._dtCiclo.Ciclo == null || 
					this._dtCiclo.Ciclo.Rows.Count == 0 ||
					this._dtCiclo.Ciclo.Rows[0]["IDCICLO"].ToString().CompareTo(this._ID.ToString()) != 0 )
				{
					this._dtCiclo.Lingua=MDIMainForm.resourceMan.Culture.Name.ToUpper();
					this._dtCiclo.CaricaCiclo(this._ID);
				}
                if (this._dtCiclo.Ciclo == null)
                {
                    Resetta();
                }
				else if( this._dtCiclo.Ciclo.Rows.Count == 1)
				{
					CaricaDati(this._dtCiclo.Ciclo.Rows[0]);
					// The dropdown is configured after CaricaDati so it sees the module and MOD
					// just set.
					this.ConfigureUltraDropDown();
					bRetVal = true;
															
					
				}
			}
			else System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_ErrAccedi","ERRORE: si sta tentando di accedere ad uno strumento senza prima esprimerne l'identificatore e/o specificare la connessione al database."),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);

			return bRetVal;
		}
		
		/// <summary>
		/// Fills the header and binds the grid from cycle row dr with the change handlers detached,
		/// then locks the panel and clears the modified flag. With a null dr it only refreshes the
		/// labels and module list and locks the panel.
		/// </summary>
		public void CaricaDati(DataRow dr)
		{
			// Detaching first matters: setting wt_Modulo below would otherwise run the
			// module-change handler, delete the loaded detail rows and mark the panel modified.
			this.DisassociaDelegati();
			this.SettaPanel();
			this.CaricaCombo();

			if(dr != null)
			{
				this.Resetta();

				this.wt_Modulo.SelectedValue=dr["IDMODULO"].ToString();
				this.wt_Nome.Value=dr["NOME"].ToString();
				this.wt_Descri.Value=dr["DESCRI"].ToString();
				this.wt_Abilitato.CheckValue=dr["INUSO"].ToString();
				// MOD is shown whenever the cycle has one, regardless of the module's HAVE_MOD
				// flag.
				if(dr["MOD"] != System.DBNull.Value){
					wt_MOD.Visible=lblMOD.Visible=true;
					wt_MOD.DataSource = _dtModuli.DaiMOD(new Guid(wt_Modulo.SelectedValue.ToString()));
					wt_MOD.SelectedValue = Convert.ToInt32(dr["MOD"]);
				}
                // The module of a loaded cycle cannot be changed; only Nuovo makes the combo
                // writable.
                wt_Modulo.ReadOnly = true;
				this.cc.DataSource = this._dtCiclo.Dettaglio;
                // Formulas are rebuilt after binding because their keys are IDDETT values of the
                // bound rows.
                this.CreaFormule();
			}
			this._bNew=false;
			this.SolaLettura();
			
			this.AssociaDelegati();
			this.Modificato=false;
		}


		/// <summary>
		/// Clears the header fields through ResettaPnl; the grid is not touched.
		/// </summary>
		public void Resetta()
		{
			AlnoTia.Utilities.Utilities.ResettaPnl(this.pnlHead);
		}
		/// <summary>
		/// Locks both panels and drops the entry rows.
		/// </summary>
		public void SolaLettura()
		{
			AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlHead,false,this._bNew);
			AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlDett,false,this._bNew);
			this.EliminaRigheVuote();
		}
		/// <summary>
		/// Unlocks editing unless _dtCiclo.Avviato reports the cycle, in which case it warns and
		/// returns false; with no id it returns true and changes nothing. It then adds the entry
		/// rows: one blank detail row per phase and a blank phase row at the end.
		/// </summary>
		public bool Modifica()
		{
			bool bretVal=true;
			if(this._ID==System.Guid.Empty) return bretVal; 
			if(this._dtCiclo.Avviato(this._ID))
			{
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_CicloAvviato","Attenzione: il ciclo è avviato, non sono consentite modifiche. Qualora fosse necessario modificare il ciclo occorre bloccare preventivamente il ciclo."),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlHead,true,this._bNew);
			AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlDett,true,this._bNew);
			this.AggiungiRigheVuote();
			this.AggiungiRigaVuota(0);
			return bretVal;
		}

		/// <summary>
		/// Saves after validating the module, the name and the phase descriptions, in that order;
		/// the first failure shows a warning and returns false. The entry rows are removed only for
		/// the save and are added back whether or not _dtCiclo.Salva succeeds. The flag lets the
		/// catch add them back only when they were removed and not yet restored.
		/// </summary>
		public bool Salva()
		{
			this._bEdit=false;
			bool bretVal=true;
			bool bRigheVuoteEliminate=false;
			try
			{
				// Commits the cell being edited so its value is part of the save.
				this.cc.UpdateData();
				if(this.wt_Modulo.StringValue == String.Empty) 
				{
					System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_ModuloReq","Attenzione: il nome del modulo è un requisito essenziale!"),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					bretVal= false;
				}
                else if (this.wt_Nome.StringValue == String.Empty)
                {
                    System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_NomeReq", "Attenzione: il nome del ciclo è un requisito essenziale!"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bretVal = false;
                }
                else if (!this.DescrizioniFasi())
				{
					System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_NomeFase","Attenzione: definire il nome di ogni fase è un requisito essenziale!"),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					bretVal= false;
				}
				else
				{
					//cancellazione variabili vuote
					this.EliminaRigheVuote();
					bRigheVuoteEliminate=true;

					this._dtCiclo.Ciclo.Rows[0]["IDMODULO"]=this.wt_Modulo.SelectedValue;
					this._dtCiclo.Ciclo.Rows[0]["DESCRI"]=this.wt_Descri.Value;
					this._dtCiclo.Ciclo.Rows[0]["NOME"]=this.wt_Nome.Value;
					// INUSO stores S or N.
					this._dtCiclo.Ciclo.Rows[0]["INUSO"]=(bool)this.wt_Abilitato.Value?"S":"N";
					// MOD is written only while its combo is shown; a hidden combo leaves the
					// stored MOD as it was.
					if(this.wt_MOD.Visible){
						this._dtCiclo.Ciclo.Rows[0]["MOD"]=this.wt_MOD.SelectedValue;
					}
					bretVal=this._dtCiclo.Salva();
					if(bretVal)
					{
						this.Modificato=false;
						this._bNew=false;
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg","Salvataggio eseguito."),"",MessageBoxButtons.OK,MessageBoxIcon.None);
					}
					//reinserimento variabili vuote 
					this.AggiungiRigheVuote();
					this.AggiungiRigaVuota(0);
					bRigheVuoteEliminate=false;
				}
			}
			catch (Exception ex)
			{
				bretVal = false;
				MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ")+ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
				if(bRigheVuoteEliminate)
				{
					this.AggiungiRigheVuote();
					this.AggiungiRigaVuota(0);
				}
			}
			// _bEdit is restored on every path, including after an exception.
			this._bEdit=true;
			return bretVal;
		}
		/// <summary>
		/// A new cycle only has its header cleared; a loaded one has its changes undone by
		/// _dtCiclo.Undo and is loaded again. Any exception gives false, and the modified flag is
		/// cleared either way.
		/// </summary>
		public  bool Undo()
		{
			bool bretVal=true;
			try
			{
				if(this._bNew)
				{
					this.Resetta();
				}
				else 
				{
					this._dtCiclo.Undo();
					this.Accedi();
					this.SolaLettura();
				}
			}
			catch (Exception) {bretVal = false;}

			this.Modificato=false;
			return bretVal;
		}
		/// <summary>
		/// Asks for confirmation; answering No returns false without deleting. The panel's contents
		/// are left as they are.
		/// </summary>
		public bool Elimina()
		{
			bool bretVal=false;
			if(System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_QuestionEliminaCiclo","Vuoi eliminare il ciclo corrente?"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
			{
				bretVal=this._dtCiclo.DeleteCiclo(this._ID); 
			}
			return bretVal;
		}
		/// <summary>
		/// Starts a new cycle: loads an empty cycle set, adds a cycle row with a new id, binds the
		/// grid and adds the first blank phase row. Without a connection it only shows a warning.
		/// The panels are unlocked even when the load fails and false is returned.
		/// </summary>
		public bool Nuovo()
		{
			bool bretVal=true;

			if(this._dtCiclo.Connection != null)
			{
				this._bNew=true;

				this.SettaPanel();
				this.CaricaCombo();
				this.Resetta();
				try
				{
					this._dtCiclo.CaricaCiclo(System.Guid.Empty);
					
					DataRow dr = _dtCiclo.Ciclo.NewRow();
					// The new id also becomes IDCiclo, so AggiungiRigaVuota ties the phase rows to
					// it.
					this._ID=System.Guid.NewGuid();
					dr["IDCICLO"]=this._ID;
					_dtCiclo.Ciclo.Rows.Add(dr);
					this.cc.DataSource=this._dtCiclo.Dettaglio;
				
					AggiungiRigaVuota(0);
                    this.wt_Modulo.ReadOnly = false;
				}
				catch
				{
					bretVal=false;
				}
				AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlHead,true,this._bNew);
				AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlDett,true,this._bNew);
			}
			else System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_ErrAccedi","ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			return bretVal;
		}
		#endregion

		/// <summary>
		/// Runs after a variable is picked from the dropdown. It copies the variable's type,
		/// limits, references, formulas, default, unit and step into the row and gives the row a
		/// new IDDETT. It then builds the limits: a formula text is parsed and registered, and the
		/// return value is written back, so a failed parse empties the formula column. Otherwise a
		/// referenced limit variable gets a companion row whose id replaces the variable id in
		/// IDMIN or IDMAX. Finally a new entry row is added and the cell is deactivated.
		/// </summary>
		private void wt_ElencoImpostazioni_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(this.grdElencoVariabili.SelectedRow != null)
            {
                e.Cell.Row.Cells["TIPO"].Value = this.grdElencoVariabili.SelectedRow.Cells["TIPO"].Value;
                e.Cell.Row.Cells["DECIMALI"].Value = this.grdElencoVariabili.SelectedRow.Cells["DECIMALI"].Value;
                e.Cell.Row.Cells["IDMAX"].Value = this.grdElencoVariabili.SelectedRow.Cells["ID_MAX"].Value;
                e.Cell.Row.Cells["IDMIN"].Value = this.grdElencoVariabili.SelectedRow.Cells["ID_MIN"].Value;
                e.Cell.Row.Cells["FORM_MAX"].Value = this.grdElencoVariabili.SelectedRow.Cells["FORM_MAX"].Value;
                e.Cell.Row.Cells["FORM_MIN"].Value = this.grdElencoVariabili.SelectedRow.Cells["FORM_MIN"].Value;
                e.Cell.Row.Cells["VAL_MAX"].Value = this.grdElencoVariabili.SelectedRow.Cells["VAL_MAX"].Value;
                e.Cell.Row.Cells["VAL_MIN"].Value = this.grdElencoVariabili.SelectedRow.Cells["VAL_MIN"].Value;
                e.Cell.Row.Cells["VALORE"].Value = this.grdElencoVariabili.SelectedRow.Cells["VAL_DEFAULT"].Value;
                e.Cell.Row.Cells["UDM"].Value = this.grdElencoVariabili.SelectedRow.Cells["UDM"].Value;
                e.Cell.Row.Cells["STEP"].Value = this.grdElencoVariabili.SelectedRow.Cells["STEP"].Value;
                e.Cell.Row.Cells["IDVAR"].Value = this.grdElencoVariabili.SelectedRow.Cells["IDVAR"].Value;
                // The new IDDETT must be set before the formula and companion rows, which are
                // linked through it.
                e.Cell.Row.Cells["IDDETT"].Value = System.Guid.NewGuid();

                if (e.Cell.Row.Cells["TIPO"].Value.ToString() == "I" || e.Cell.Row.Cells["TIPO"].Value.ToString() == "O")
                {
                    if (e.Cell.Row.Cells["VALORE"].Value == DBNull.Value)
                        e.Cell.Row.Cells["VALORE"].Value = false;
                }

                object[] key = new object[1];
				if (e.Cell.Row.Cells["FORM_MIN"].Value != System.DBNull.Value)
				{
                    e.Cell.Row.Cells["FORM_MIN"].Value = this.AggiungiFormula(1, (Guid)e.Cell.Row.Cells["IDDETT"].Value, e.Cell.Row.Cells["FORM_MIN"].Value.ToString(),true);
				}
				else if (e.Cell.Row.Cells["IDMIN"].Value != System.DBNull.Value)
				{
					key[0] = e.Cell.Row.Cells["IDMIN"].Value;
					DataRow dr = _dtVariabili.Rows.Find(key);
					if(dr != null)
                        e.Cell.Row.Cells["IDMIN"].Value = this.AggiungiRiga(1, dr, true, (Guid)e.Cell.Row.Cells["IDDETT"].Value);
				}
                if (e.Cell.Row.Cells["FORM_MAX"].Value != System.DBNull.Value)
                {
                    e.Cell.Row.Cells["FORM_MAX"].Value = this.AggiungiFormula(1, (Guid)e.Cell.Row.Cells["IDDETT"].Value, e.Cell.Row.Cells["FORM_MAX"].Value.ToString(), false);
                }
                else if (e.Cell.Row.Cells["IDMAX"].Value != System.DBNull.Value)
				{
					key[0] = e.Cell.Row.Cells["IDMAX"].Value;
					DataRow dr;
					try
					{
						dr = _dtVariabili.Rows.Find(key);
					}
					catch
					{
						dr = null;
					}
					if(dr != null)
                        e.Cell.Row.Cells["IDMAX"].Value = this.AggiungiRiga(1, dr, false, (Guid)e.Cell.Row.Cells["IDDETT"].Value);
				}
				this.AggiungiRigaVuota(1);
                e.Cell.Activated = false;
			}


		}

		/// <summary>
		/// A detail row shows image 1 while active; BeforeRowDeactivate sets it back to 0.
		/// </summary>
		private void wt_ElencoImpostazioni_AfterRowActivate(object sender, EventArgs e)
		{
			if(this.cc.ActiveRow != null && this.cc.ActiveRow.Band == this.cc.DisplayLayout.Bands[1]) this.cc.ActiveRow.RowSelectorAppearance.Image = 1;
		}

		private void wt_ElencoImpostazioni_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{

			this.HideEditControls();
            e.Row.RowSelectorAppearance.Image = 3;

		}

		private void wt_ElencoImpostazioni_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;
		}

		/// <summary>
		/// Leaving a numbered phase row with no duration is refused with a warning; the blank entry
		/// row has no FASE and is not checked.
		/// </summary>
		private void wt_ElencoImpostazioni_BeforeRowDeactivate(object sender, CancelEventArgs e)
		{
            if (this.cc.ActiveRow != null && this.cc.ActiveRow.Band == this.cc.DisplayLayout.Bands[1]) this.cc.ActiveRow.RowSelectorAppearance.Image = 0;
            if (this.cc.ActiveRow != null && this.cc.ActiveRow.Band == this.cc.DisplayLayout.Bands[0] && this.cc.ActiveRow.Cells["FASE"].Value != System.DBNull.Value)
            {
                if (this.cc.ActiveRow.Cells["DURATA"].Value == null || this.cc.ActiveRow.Cells["DURATA"].Value == System.DBNull.Value)
                {
                    System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlCiclo_Dettaglio_ErrDurata", "ATTENZIONE: occorre specificare la durata della fase!"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
		}
        /// <summary>
        /// Writes the spin value back into the remembered cell and marks the row as being edited.
        /// Nothing happens when the grid has no active cell or the spin editor is hidden.
        /// </summary>
        private void grdSpinEditor_ValoreCambiato()
        {
            if (this.cc.ActiveCell == null) return;
            if (this.grdSpinEditor.Visible && this._currCellChange != null)
            {
                this._currCellChange.Value = grdSpinEditor.DaiValore();
                this._currCellChange.Row.RowSelectorAppearance.Image = 4;
            }
        }
		/// <summary>
		/// Hides the spin editor and forgets its cell. The scroll, resize, column move, collapse
		/// and cell-leave handlers call this because the editor was placed at fixed coordinates
		/// over the cell and would no longer line up with it.
		/// </summary>
		private void HideEditControls()
		{
			this.grdSpinEditor.Visible = false;
			this._currCellChange = null;
		}

		private void wt_ElencoImpostazioni_BeforeCellDeactivate(object sender, CancelEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterColRegionScroll(object sender, Infragistics.Win.UltraWinGrid.ColScrollRegionEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterColRegionSize(object sender, Infragistics.Win.UltraWinGrid.ColScrollRegionEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterRowRegionSize(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterRowRegionScroll(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
		{
			this.HideEditControls();
		}

		private void wt_ElencoImpostazioni_AfterRowResize(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			this.HideEditControls();
		}

		private void grdElencoVariabili_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
		}

        /// <summary>
        /// Refuses to overwrite an IDVAR that already has a value, so a detail row's variable
        /// cannot be swapped; the row has to be deleted instead.
        /// </summary>
        private void wt_ElencoImpostazioni_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
			if (e.Cell.Column.Key == "IDVAR" && e.Cell.Value.ToString() != String.Empty)
			{
				e.Cancel = true;
			}
        }


    }

}
