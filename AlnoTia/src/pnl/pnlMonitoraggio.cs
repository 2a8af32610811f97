/*
 * Keeps an instrument's values in a two-table DataSet and shows them in an UltraGrid as a two-band
 * tree. HEAD holds the group titles and RIGHE the value rows, joined by the MonDetail relation on
 * IDHEAD, and every grid row is disabled for editing. Assigning Strum rebuilds both tables from
 * the instrument's collections and binds the grid, which raises InitializeLayout. After that, the
 * Misure, Parametri, Stato_in, Stato_out and Allarmi setters update rows in place, and Allarmi
 * also adds and drops alarm rows. All of these share _locker with the repaint in MonRefresh, which
 * moves the repaint onto the UI thread. Cell editors come from one lazily built list chosen by
 * each row's TIPO text, and Accedi opens the alarm group.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

#endregion

namespace AlnoTia.pnl
{
    ///<summary>
    ///UserControl della tab di Monitoraggio
    ///</summary>
    public class pnlMonitoraggio: wt_panel
    {
        #region Fields

        /// <summary>
        /// Instrument whose collections fill the tables. Strum sets it, and every other setter and
        /// InitializeLayout read it, so Strum must be assigned before any of them runs.
        /// </summary>
        private MDIMainForm.Strumento _str;
        /// <summary>
        /// Holds HEAD and RIGHE and is the grid's DataSource. The constructor builds its schema,
        /// and afterwards the property setters change only its rows.
        /// </summary>
        private System.Data.DataSet _ds = new System.Data.DataSet();
        /// <summary>
        /// Alpha given to a cell when it loses activation. Since 255 is opaque, 192 leaves the cell
        /// about three quarters opaque.
        /// </summary>
        const int ALPHA_LEVEL = 192; // maximum 255 = ~No Alpha
        ///<summary>
        ///Required designer variable.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMonitoraggio;
        /// <summary>
        /// Row-selector images by index: 0 and 1 mark an inactive and an active value row, 2 (keyed
        /// RowExpanded.bmp) is set when a group opens, and 3 is set on new and collapsed group
        /// rows.
        /// </summary>
        private System.Windows.Forms.ImageList icone;
        private System.Windows.Forms.ImageList scrollbar;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Cache filled by the first GetEditorsValueList call. Each item's display text names an
        /// editor kind, and its Tag holds the editor object that SettaGriglia and the expand
        /// handler assign to VALORE cells.
        /// </summary>
        private Infragistics.Win.ValueList editorsValueList;
        /// <summary>
        /// Shared by the property setters and the repaint in MonRefresh, so a background setter and
        /// the UI-thread repaint do not work on RIGHE at the same moment.
        /// </summary>
        private object _locker = new object();
        #endregion
        #region Constructor

        ///<summary>
        ///Costruttore
        ///</summary>
        public pnlMonitoraggio()
        {
            // Builds the schema once: HEAD keyed on IDHEAD, RIGHE with the value columns, then the
            // MonDetail relation. A failure goes to ShowMessage with the method prefix, and the
            // panel keeps whatever tables were added before it.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                //definiamo il dataset
                //la tabella delle intestazioni
                System.Data.DataTable tbHead = new System.Data.DataTable("HEAD");
                // IDHEAD is a string id such as MON, PAR, STATI_I, STATI_O or ALL, written by the
                // Strum setter, and it is the only link between a group row and its value rows.
                System.Data.DataColumn dtIdGroupHead = tbHead.Columns.Add("IDHEAD", typeof(System.String));
                tbHead.Columns.Add("DESCRI", typeof(System.String));
                _ds.Tables.Add(tbHead);
                //definiamo la chiave
                System.Data.DataColumn[] keysMon = new System.Data.DataColumn[1];
                keysMon[0]=dtIdGroupHead;
                // The primary key makes IDHEAD unique in HEAD, so each group id can appear once;
                // adding a second HEAD row with the same id throws a constraint error.
                tbHead.PrimaryKey = keysMon;

                //la tabella delle righe
                System.Data.DataTable tbRighe = new System.Data.DataTable("RIGHE");
                tbRighe.Columns.Add("IDHEAD", typeof(System.String));
                tbRighe.Columns.Add("DESCRI", typeof(System.String));
                tbRighe.Columns.Add("NOME", typeof(System.String));
                tbRighe.Columns.Add("VALORE", typeof(System.String));
                tbRighe.Columns.Add("TIPO", typeof(System.String));
                tbRighe.Columns.Add("UdM", typeof(System.String));
                // Nr is Int16, while the setters write nrOrder as text. The DataRow converts that
                // text to Int16 when storing it, so a value that is not a whole number within
                // -32768..32767 throws.
                tbRighe.Columns.Add("Nr", typeof(System.Int16));
                _ds.Tables.Add(tbRighe);
                
                // The relation's two columns become the grid's two bands: HEAD rows are band 0,
                // and each group's matching RIGHE rows are its children in band 1. Creating it
                // also adds a foreign-key constraint, so each RIGHE row needs an IDHEAD already
                // present in HEAD.
                _ds.Relations.Add("MonDetail",_ds.Tables["HEAD"].Columns["IDHEAD"],_ds.Tables["RIGHE"].Columns["IDHEAD"]);
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.pnlMonitoraggio: " + exc.Message,true);
            }
        }
        #endregion

        #region Metodi

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			// Only the designer container is disposed here; it owns the two image lists created
			// with it in InitializeComponent. The grid is a child control and is disposed through
			// base.Dispose.
			if( disposing )
			{
				if (components != null) 
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Web Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlMonitoraggio));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.grdMonitoraggio = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.scrollbar = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdMonitoraggio)).BeginInit();
            this.SuspendLayout();
            // 
            // grdMonitoraggio
            // 
            this.grdMonitoraggio.Cursor = System.Windows.Forms.Cursors.Default;
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdMonitoraggio.DisplayLayout.Appearance = appearance2;
            this.grdMonitoraggio.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMonitoraggio.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdMonitoraggio.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdMonitoraggio.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMonitoraggio.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMonitoraggio.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdMonitoraggio.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance3.BorderColor = System.Drawing.Color.Transparent;
            appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance3;
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance3.ImageBackground")));
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance4;
            appearance5.BorderColor = System.Drawing.Color.Transparent;
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance5;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
            appearance6.BorderColor = System.Drawing.Color.Black;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Black;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance7;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance8;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance9;
            this.grdMonitoraggio.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdMonitoraggio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMonitoraggio.ImageList = this.icone;
            this.grdMonitoraggio.Location = new System.Drawing.Point(0, 0);
            this.grdMonitoraggio.Name = "grdMonitoraggio";
            this.grdMonitoraggio.Size = new System.Drawing.Size(571, 376);
            this.grdMonitoraggio.TabIndex = 19;
            this.grdMonitoraggio.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.grdMonitoraggio.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdMonitoraggio.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdMonitoraggio.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdMonitoraggio_InitializeRow);
            this.grdMonitoraggio.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdMonitoraggio_AfterRowExpanded);
            this.grdMonitoraggio.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdMonitoraggio_InitializeLayout);
            this.grdMonitoraggio.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdMonitoraggio_AfterRowCollapsed);
            this.grdMonitoraggio.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grdMonitoraggio_BeforeCellDeactivate);
            this.grdMonitoraggio.AfterRowActivate += new System.EventHandler(this.grdMonitoraggio_AfterRowActivate);
            this.grdMonitoraggio.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grdMonitoraggio_BeforeRowDeactivate);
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
            // scrollbar
            // 
            this.scrollbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("scrollbar.ImageStream")));
            this.scrollbar.TransparentColor = System.Drawing.Color.Transparent;
            this.scrollbar.Images.SetKeyName(0, "ThumbH.bmp");
            this.scrollbar.Images.SetKeyName(1, "Thumb2.bmp");
            this.scrollbar.Images.SetKeyName(2, "scrollBarH.bmp");
            this.scrollbar.Images.SetKeyName(3, "scrollBar.bmp");
            // 
            // pnlMonitoraggio
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.grdMonitoraggio);
            this.Name = "pnlMonitoraggio";
            this.Size = new System.Drawing.Size(571, 376);
            ((System.ComponentModel.ISupportInitialize)(this.grdMonitoraggio)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region Properties

        ///<summary>
        ///Imposta la struttura Strum di pnlMonitoraggio.
        ///</summary>
        public MDIMainForm.Strumento Strum
        {
            // Returns the instrument last assigned, or null before the first assignment.
            get
            {
                return _str;
            }
            // Rebuilds the panel for a new instrument: empties both tables, recreates the group
            // rows, copies every visible item of the five collections into RIGHE, and rebinds the
            // grid. An exception stops the rebuild where it happens and is passed to ShowMessage,
            // so the tables may be partly filled.
            set 
            {
                try
                {
                    _str = value;
                    // RIGHE is emptied before HEAD because the MonDetail constraint refuses to
                    // clear parent rows that still have child rows. Only this clearing runs under
                    // _locker; the rebuilding below writes the tables without it.
                    lock (_locker)
                    {
                        if (_ds.Tables.Contains("RIGHE")) _ds.Tables["RIGHE"].Rows.Clear();
                        if (_ds.Tables.Contains("HEAD")) _ds.Tables["HEAD"].Rows.Clear();
                    }
                    System.Data.DataTable tbHead = _ds.Tables["HEAD"];
                    System.Data.DataRow headerRow;
                    // When IsStrumentoIO is true there are three groups (STATI_I, STATI_O, ALL);
                    // otherwise MON and PAR come first, for five. The order of Rows.Add sets the
                    // order of the group rows in the grid, and each caption comes from
                    // resourceMan.getString by its key.
                    if(_str.IsStrumentoIO)
                    {
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "STATI_I";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "STATI_O";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "ALL";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Allarmi", "ALLARMI");
                        tbHead.Rows.Add(headerRow);
                    }
                    else
                    {
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "MON";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Monitoraggio", "MONITORAGGIO");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "PAR";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Parametri", "PARAMETRI");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "STATI_I";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "STATI_O";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
                        tbHead.Rows.Add(headerRow);
                        headerRow = tbHead.NewRow();
                        headerRow["IDHEAD"] = "ALL";
                        headerRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Allarmi", "ALLARMI");
                        tbHead.Rows.Add(headerRow);
                    }
                    // RIGHE needs recreating here only if the constructor failed before adding it.
                    // The copy built below has the same columns and the same MonDetail relation as
                    // the one the constructor makes.
                    System.Data.DataTable tbRighe=null;
                    if (!_ds.Tables.Contains("RIGHE"))
                    {
                        tbRighe = new System.Data.DataTable("RIGHE");
                        tbRighe.Columns.Add("IDHEAD", typeof(System.String));
                        tbRighe.Columns.Add("DESCRI", typeof(System.String));
                        tbRighe.Columns.Add("NOME", typeof(System.String));
                        tbRighe.Columns.Add("VALORE", typeof(System.String));
                        tbRighe.Columns.Add("TIPO", typeof(System.String));
                        tbRighe.Columns.Add("UdM", typeof(System.String));
                        tbRighe.Columns.Add("Nr", typeof(System.Int16));
                        _ds.Tables.Add(tbRighe);

                        _ds.Relations.Add("MonDetail", _ds.Tables["HEAD"].Columns["IDHEAD"], _ds.Tables["RIGHE"].Columns["IDHEAD"]);
                    }
                    else
                        tbRighe = _ds.Tables["RIGHE"];

                    // Each collection is a Hashtable read through its enumerator, so rows arrive
                    // in hash order; the NR sort set in InitializeLayout gives the order shown.
                    // Measures, parameters and states with Visualizza false get no row, and their
                    // setters, which only update existing rows, never add one.
                    IDictionaryEnumerator en = _str.Misure.GetEnumerator();
                    System.Data.DataRow rigaRow;
                    while (en.MoveNext())
                    {
                        if (((MDIMainForm.Misura)en.Value).Visualizza) 
                        {
                            rigaRow = tbRighe.NewRow();
                            // Measure rows leave NOME unset and TIPO empty. No editor's display
                            // text is empty, so SettaGriglia and the expand handler give VALORE a
                            // null editor and the grid's default for the column.
                            rigaRow["IDHEAD"] = "MON";
                            rigaRow["DESCRI"] = ((MDIMainForm.Misura) en.Value).Nome;
                            rigaRow["VALORE"] = ((MDIMainForm.Misura) en.Value).Valore.ToString();
                            rigaRow["UdM"] = ((MDIMainForm.Misura) en.Value).UdM.ToString();
                            rigaRow["TIPO"] = "";
                            // The key NR differs in case from the column Nr. DataColumnCollection
                            // falls back to a case-insensitive match when there is no exact one,
                            // so this writes Nr.
                            rigaRow["NR"] = ((MDIMainForm.Misura) en.Value).nrOrder.ToString();
                            tbRighe.Rows.Add(rigaRow);
                        }
                    }
                    en = _str.Parametri.GetEnumerator();
                    while (en.MoveNext())
                    {
                        if (((MDIMainForm.Parametro)en.Value).Visualizza)
                        {
                            rigaRow = tbRighe.NewRow();
                            rigaRow["IDHEAD"] = "PAR";
                            rigaRow["DESCRI"] = ((MDIMainForm.Parametro) en.Value).Nome.ToString();
                            rigaRow["VALORE"] = ((MDIMainForm.Parametro) en.Value).Valore.ToString();
                            rigaRow["UdM"] = ((MDIMainForm.Parametro) en.Value).UdM.ToString();
                            rigaRow["TIPO"] = "";
                            rigaRow["NR"] = ((MDIMainForm.Parametro) en.Value).nrOrder.ToString();
                            tbRighe.Rows.Add(rigaRow);
                        }
                    }
                    en = _str.Stati_in.GetEnumerator();
                    while (en.MoveNext())
                    {
                        if (((MDIMainForm.Stato)en.Value).Visualizza) 
                        {
                            rigaRow = tbRighe.NewRow();
                            rigaRow["IDHEAD"] = "STATI_I";
                            rigaRow["DESCRI"] = ((MDIMainForm.Stato)en.Value).Nome;
                            rigaRow["VALORE"] = ((MDIMainForm.Stato)en.Value).Valore.ToString();
                            // This TIPO text equals the display text of the two-state CheckEditor
                            // entry in GetEditorsValueList, so the state's VALORE cell is drawn as
                            // a checkbox over the stored Valore text.
                            rigaRow["TIPO"] = "True/False Checkbox";
                            rigaRow["NR"] = ((MDIMainForm.Stato)en.Value).nrOrder.ToString();
                            // NOME holds the state's DescriUtente text; InitializeLayout shows the
                            // NOME column only for instruments with IsStrumentoIO true.
                            rigaRow["NOME"] = ((MDIMainForm.Stato)en.Value).DescriUtente.ToString();
                            
                            tbRighe.Rows.Add(rigaRow);
                        }
                    }
                    en = _str.Stati_out.GetEnumerator();
                    while (en.MoveNext())
                    {
                        if (((MDIMainForm.Stato)en.Value).Visualizza) 
                        {
                            rigaRow = tbRighe.NewRow();
                            rigaRow["IDHEAD"] = "STATI_O";
                            rigaRow["DESCRI"] = ((MDIMainForm.Stato)en.Value).Nome;
                            rigaRow["VALORE"] = ((MDIMainForm.Stato)en.Value).Valore.ToString();
                            rigaRow["TIPO"] = "True/False Checkbox";
                            rigaRow["NR"] = ((MDIMainForm.Stato)en.Value).nrOrder.ToString();
                            rigaRow["NOME"] = ((MDIMainForm.Stato)en.Value).DescriUtente.ToString();
                            
                            tbRighe.Rows.Add(rigaRow);
                        }
                    }
                    en = _str.Allarmi.GetEnumerator();
                    while (en.MoveNext())
                    {
                        if (((MDIMainForm.Allarme)en.Value).Visualizza) 
                        {
                            rigaRow = tbRighe.NewRow();
                            rigaRow["IDHEAD"] = "ALL";
                            rigaRow["DESCRI"] = ((MDIMainForm.Allarme)en.Value).Nome;
                            rigaRow["TIPO"] = "True/False Checkbox";
                            // Every alarm row stores true, which the string column keeps as the
                            // text True, so a listed alarm is always shown checked; the Allarmi
                            // setter removes a cleared alarm's row instead of unchecking it.
                            rigaRow["VALORE"] = true;
                            rigaRow["NR"] = ((MDIMainForm.Allarme)en.Value).nrOrder.ToString();
                            // A null DescriUtente becomes an empty NOME.
                            rigaRow["NOME"] = ((MDIMainForm.Allarme)en.Value).DescriUtente == null ? "" : ((MDIMainForm.Allarme)en.Value).DescriUtente.ToString();
                                
                            tbRighe.Rows.Add(rigaRow);
                        }
                    }
                    
                    // DataMember is cleared before DataSource is set, so the grid binds to the
                    // DataSet root and builds its two bands from HEAD and the MonDetail relation.
                    // Binding raises InitializeLayout, which reads _str; _str was assigned at the
                    // top of this setter.
                    grdMonitoraggio.DataMember = "";
                    grdMonitoraggio.DataSource = _ds;
                    if (grdMonitoraggio.Rows != null)
                    {
                        // Makes the DESCRI cell of the first group row the active cell.
                        grdMonitoraggio.ActiveCell = grdMonitoraggio.GetRow(ChildRow.First).Cells["DESCRI"];
                        //Vengono aggiunti gli editors
                        SettaGriglia();
                        //Expand di tutte le Righe a Livello Uno
                        grdMonitoraggio.Rows.ExpandAll(true);
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Strum: " + exc.Message,true);
                }
            }
        }

        ///<summary>
        ///Inserisce le Misure nella griglia.
        ///</summary>
        public System.Collections.Hashtable Misure
        {
            get
            {
                return _str.Misure;
            }
            // Replaces the instrument's measure table. For each measure, it writes Valore's text
            // into the first MON row of RIGHE, in table order, whose DESCRI equals the
            // measure's Nome. Measures with no such row are ignored, and no row is added or
            // removed.
            set 
            {
                try
                { 
                    // The table is bound to the grid, so the update runs on the UI thread.
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate { Misure = value; });
                        return;
                    }
                    // The assignment comes before the null check, so a null value still replaces
                    // _str.Misure but leaves the rows and the grid untouched.
                    _str.Misure = value;	//assegna le nuove misure
                    if (value != null)
                    {
                        IDictionaryEnumerator en = _str.Misure.GetEnumerator();
                        while (en.MoveNext())
                        {
                            bool bFind=false;
                            // The lock is taken per measure, so a repaint or another setter can
                            // run between two items; the update as a whole is not atomic.
                            lock (_locker)
                            {
                                // bFind in the loop condition stops the scan at the first match,
                                // so when two rows share a DESCRI only the earlier one is updated.
                                for (int i=0;i<_ds.Tables["RIGHE"].Rows.Count && !bFind;i++)
                                {
                                    if (_ds.Tables["RIGHE"].Rows[i]["IDHEAD"].ToString() == "MON" && _ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString() == ((MDIMainForm.Misura) en.Value).Nome)
                                    {
                                        bFind=true;
                                        _ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Misura) en.Value).Valore.ToString();
                                    }
                                }
                            }
                        }
                        // Runs once after all items, with the lock released. On the UI thread it
                        // repaints straight away; from a worker thread it posts the repaint.
                        MonRefresh();
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Misure: " + exc.Message,true);
                }
            }
        }

        ///<summary>
        ///Inserisce i Parametri nella griglia.
        ///</summary>
        public System.Collections.Hashtable Parametri
        {
            get
            {
                return _str.Parametri;
            }
            // Works like the Misure setter, keyed by each parameter's Nome in the PAR rows, but skips rows in
            // Deleted state, since reading a field of such a row throws. Unmatched parameters are
            // ignored.
            set
            {
                try
                { 
                    _str.Parametri = value;//assegna i nuovi parametri 
                    if (value != null)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate { Parametri = value; });
                            return;
                        }
                        IDictionaryEnumerator en = _str.Parametri.GetEnumerator();
                        while (en.MoveNext())
                        {
                            lock (_locker) 
                            {
                                bool bFind=false;
                                for (int i=0;i<_ds.Tables["RIGHE"].Rows.Count && !bFind;i++)
                                {
                                    if (_ds.Tables["RIGHE"].Rows[i].RowState != DataRowState.Deleted && 
                                        _ds.Tables["RIGHE"].Rows[i]["IDHEAD"].ToString() == "PAR" && _ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString() == ((MDIMainForm.Parametro) en.Value).Nome)
                                    {
                                        bFind=true;
                                        _ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Parametro) en.Value).Valore.ToString();
                                    }
                                }
                            }
                        }
                        MonRefresh();
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Parametri: " + exc.Message,true);
                }
            }
        }

        ///<summary>
        ///Inserisce gli stati di ingresso nella griglia.
        ///</summary>
        public System.Collections.Hashtable Stato_in
        {
            // For each input state, updates both VALORE and NOME of the first STATI_I row whose DESCRI
            // equals the state's Nome, so a changed user description shows without calling Strum
            // again. Unmatched states are ignored, and the lock is taken per state.
            set 
            {
                try
                { 
                    _str.Stati_in = value;//assegna i nuovi stati di ingresso
                    if (value != null)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate { Stato_in = value; });
                            return;
                        }
                        IDictionaryEnumerator en = _str.Stati_in.GetEnumerator();
                        while (en.MoveNext())
                        {
                            lock (_locker)
                            {
                                bool bFind=false;
                                for (int i=0;i<_ds.Tables["RIGHE"].Rows.Count && !bFind;i++)
                                {
                                    if (_ds.Tables["RIGHE"].Rows[i]["IDHEAD"].ToString() == "STATI_I" && _ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString() == ((MDIMainForm.Stato) en.Value).Nome)
                                    {
                                        bFind=true;
                                        _ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Stato) en.Value).Valore.ToString();
                                        _ds.Tables["RIGHE"].Rows[i]["NOME"]=((MDIMainForm.Stato) en.Value).DescriUtente.ToString();
                                    }
                                }
                            }
                        }
                        MonRefresh();
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Stato_in: " + exc.Message,true);
                }
            }
        }
        
        ///<summary>
        ///Inserisce gli stati di uscita nella griglia.
        ///</summary>
        public System.Collections.Hashtable Stato_out
        {
            // Same as Stato_in for output states, except that matching is by DESCRI within the
            // STATI_O rows only.
            set 
            {
                try
                { 
                    _str.Stati_out = value;//assegna i nuovi stati di uscita
                    if (value != null)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate { Stato_out = value; });
                            return;
                        }
                        IDictionaryEnumerator en = _str.Stati_out.GetEnumerator();
                        while (en.MoveNext())
                        {
                            lock (_locker)
                            {
                                bool bFind=false;
                                for (int i=0;i<_ds.Tables["RIGHE"].Rows.Count && !bFind;i++)
                                {
                                    if (_ds.Tables["RIGHE"].Rows[i]["IDHEAD"].ToString() == "STATI_O" &&
                                        _ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString() == ((MDIMainForm.Stato) en.Value).Nome)
                                    {
                                        bFind=true;
                                        _ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Stato) en.Value).Valore.ToString();
                                        _ds.Tables["RIGHE"].Rows[i]["NOME"]=((MDIMainForm.Stato) en.Value).DescriUtente.ToString();
                                    }
                                }
                            }
                        }
                        MonRefresh();
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Stato_out: " + exc.Message,true);
                }
            }
        }
        
        ///<summary>
        ///Inserisce gli allarmi nella griglia.
        ///</summary>
        public System.Collections.Hashtable Allarmi
        {
            // Brings the ALL group into line with the new set: rows whose alarm is no longer
            // listed are deleted, and newly listed alarms get a row. Example: with rows A and B
            // and a new set of B and C, B stays, A is deleted, and C is added with VALORE true.
            set 
            {
                try
                {                   
                    _str.Allarmi = value;//assegna i nuovi allarmi
                    if (value!=null) 
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate { Allarmi = value; });
                            return;
                        }
                        // Both passes run inside one lock, so MonRefresh cannot repaint between
                        // deleting the cleared alarms and adding the new ones.
                        lock (_locker) 
                        {
                            IDictionaryEnumerator en = _str.Allarmi.GetEnumerator();

                            //eliminare quelli che non ci sono piu'
                            bool bFind=false;
                            //si scorrono le righe al contrario perch eliminandole sfaserebbe lo scorrimento
                            for (int i=_ds.Tables["RIGHE"].Rows.Count-1;i>=0;i--)
                            {
                                System.Data.DataRow row=_ds.Tables["RIGHE"].Rows[i];

                                // Only ALL rows are candidates. For each one, the enumerator is
                                // rewound and scanned until a Nome matches, so the pass costs
                                // about rows times alarms comparisons.
                                if  (row["IDHEAD"].ToString()=="ALL")
                                {
                                    bFind=false;
                                    en.Reset();
                                    while (en.MoveNext() && !bFind)
                                    {
                                        bFind=(row["DESCRI"].ToString() == ((MDIMainForm.Allarme) en.Value).Nome);
                                    }
                                    // Delete removes a row still in Added state from the
                                    // collection at once and only marks other rows Deleted;
                                    // walking downward keeps the indices still to visit valid in
                                    // both cases.
                                    if (!bFind) row.Delete();
                                }
                            }
                            //aggiornare quelli che leggo
                            System.Data.DataView dv=new System.Data.DataView(_ds.Tables["RIGHE"],"IDHEAD = 'ALL'"  ,"", DataViewRowState.CurrentRows);

                            // The view holds only current ALL rows, so rows just deleted above are
                            // excluded. An alarm gets a new row only if no current row's DESCRI
                            // equals its Nome.
                            en.Reset();
                            while (en.MoveNext())
                            {
                                bFind=false;
                                for (int i=0;!bFind && i<dv.Count;i++)
                                {
                                    bFind=(dv[i]["DESCRI"].ToString() == ((MDIMainForm.Allarme) en.Value).Nome);
                                }
                                if (!bFind)
                                {
                                    // Alarms added here get a row whatever their Visualizza value.
                                    // The row takes the same IDHEAD, DESCRI, NOME, TIPO and VALORE
                                    // values that Strum writes for alarms.
                                    System.Data.DataRow rigaRow=_ds.Tables["RIGHE"].NewRow();
                                    rigaRow["IDHEAD"]="ALL";
                                    rigaRow["DESCRI"]=((MDIMainForm.Allarme) en.Value).Nome;
                                    rigaRow["NOME"] = ((MDIMainForm.Allarme) en.Value).DescriUtente == null ? "" : ((MDIMainForm.Allarme) en.Value).DescriUtente.ToString();
                                    rigaRow["TIPO"]="True/False Checkbox";
                                    rigaRow["VALORE"]=true;
                                    _ds.Tables["RIGHE"].Rows.Add(rigaRow);
                                }
                            }
                        }
                        // Runs after the lock is released, so the repaint sees the finished result
                        // of both passes.
                        MonRefresh();
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.Allarmi: " + exc.Message,true);
                }
            }
        }
        #endregion

        ///<summary>
        ///Configura la griglia da drop-down.
        ///</summary>
        private void SettaGriglia()
        {
            // For each child of a group row in grdMonitoraggio.Rows that has both TIPO and VALORE cells, sets
            // VALORE's editor to the list entry whose display text equals the TIPO text. When no
            // entry matches, as with an empty TIPO, the editor is set to null so the grid default
            // applies. Errors are caught per row, so one bad row does not stop the loop.
            for (int i = 0; i < grdMonitoraggio.Rows.Count; i++)
            for (UltraGridRow row = grdMonitoraggio.Rows[i].GetChild(ChildRow.First); row != null; row = row.GetSibling(SiblingRow.Next))
            {
                try
                {
                    if (row.Cells.Exists("TIPO") && row.Cells.Exists("VALORE"))
                    {
                        SettaEditore(row);
                    }
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.SettaGriglia: " + exc.Message,true);
                }
            }
        }

        ///<summary>
        ///Sets VALORE's editor to the list entry whose display text equals the row's TIPO text.
        ///</summary>
        private void SettaEditore(UltraGridRow row)
        {
            // After the first call this returns the cached list, so fetching it for every row
            // costs only the lookup.
            Infragistics.Win.ValueList vlEditors = GetEditorsValueList();
            int nEditorIndex = vlEditors.FindStringExact(row.Cells["TIPO"].Text);

            Infragistics.Win.EmbeddableEditorBase editor = null;
            // FindStringExact returns -1 when nothing matches, which leaves editor null.
            if (nEditorIndex >= 0)
            {
                editor = (Infragistics.Win.EmbeddableEditorBase)vlEditors.ValueListItems[nEditorIndex].Tag;
            }
            row.Cells["VALORE"].Editor = editor;
        }

        ///<summary>
        ///Layout iniziale della griglia.
        ///</summary>
        private void grdMonitoraggio_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Styles the grid after each bind. Band 0 is HEAD, with its column headers hidden and
            // only DESCRI shown; band 1 is RIGHE, reached through MonDetail. If any step throws,
            // the steps after it are skipped and the error goes to ShowMessage.
            try
            {

                UltraGrid grid = (UltraGrid)sender;

                // Setting this again here, and UseFlatMode False below, overrides the True that
                // InitializeComponent set, because this handler runs after the designer code.
                grid.UseOsThemes = DefaultableBoolean.False;

                //Impostazioni default
                grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                grid.UseFlatMode = DefaultableBoolean.False;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;
                // RowSelectorWidth 18 is also subtracted from band 1's width budget further down,
                // so the value columns fit beside the selectors.
                e.Layout.Override.RowSelectorWidth = 18;

                e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                // Row selectors get AlphaLevel 1, so their background is almost fully transparent,
                // while ImageAlpha Opaque keeps the icone image fully visible.
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
                // Image 0 is the default for all rows; InitializeRow and the row handlers switch
                // it to 1, 2 or 3.
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

                //Header Appearance -------------------------------------------------------
                e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Rounded1;
                //Border
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
                //Cell Normal
                e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
                //Cell Selected
                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
                //Row Active
                e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
                //Row Selected
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
                // RowSpacingBefore 20 leaves a gap above each group row, so the groups read as
                // separate blocks.
                e.Layout.Bands[0].Override.RowSpacingBefore = 20;

                //Titoli sopra le note
                e.Layout.Bands[1].Override.RowSpacingBefore = 5;
                e.Layout.Bands[1].Override.CellSpacing = 2;
                e.Layout.Bands[1].Override.CellPadding = 0;
                // Band 1 uses a row layout with each label drawn separately to the left of its
                // cell.
                e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Left;
                e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
                e.Layout.Bands[1].Override.BorderStyleCell = UIElementBorderStyle.Rounded1;
                e.Layout.Bands[1].Override.BorderStyleRow = UIElementBorderStyle.Solid;

                //Border
                e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
                //Cell Normal
                e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[1].Override.CellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.CellAppearance.TextVAlign = VAlign.Middle;
                //Cell Selected
                e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
                //Row Active             
                e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;
                //Row
                e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;
                //Row Selected
                e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

                //Find Column Header Style
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
                //Find Column Header Appearance
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

                //Nascondo le intestazioni --------------
                e.Layout.Bands[0].ColHeadersVisible = false;
                // IDHEAD stays in both bands because the relation and Accedi read it, but it is
                // never shown.
                e.Layout.Bands[0].Columns["IDHEAD"].Hidden = true;
                // Group titles take four fifths of the grid width; with the designer width of 571,
                // that is 2284 / 5 = 456 in integer arithmetic.
                e.Layout.Bands[0].Columns["DESCRI"].Width = (4 * grdMonitoraggio.Width) / 5;
                //Mostra Intestazione -------------------
                e.Layout.Bands[1].ColHeadersVisible = true;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Bands[1].Columns["IDHEAD"].Hidden = true;
                // TIPO and NR stay in the data for choosing editors and for sorting, but are
                // hidden.
                e.Layout.Bands[1].Columns["TIPO"].Hidden = true;
                e.Layout.Bands[1].Columns["NR"].Hidden = true;
                //Attributi utente --------------
               
                e.Layout.Bands[1].Columns["NOME"].Hidden = !_str.IsStrumentoIO;
                // Band 1's budget is the group width less the row selector. With a width of 571:
                // 456 - 18 = 438. Non-IO: DESCRI 3*438/5 = 262, VALORE and UDM 438/5 = 87 each,
                // 436 in all. IO: DESCRI and NOME 2*438/5 = 175 each, plus VALORE 87, 437 in all.
                int nTotalWidth = ((4 * grdMonitoraggio.Width) / 5) - e.Layout.Override.RowSelectorWidth;
                e.Layout.Bands[1].Columns["UDM"].Hidden = _str.IsStrumentoIO;
                e.Layout.Bands[1].Columns["DESCRI"].Width = _str.IsStrumentoIO ? 2*nTotalWidth / 5 : 3*nTotalWidth / 5;
                e.Layout.Bands[1].Columns["NOME"].Width = 2 * nTotalWidth / 5;
                e.Layout.Bands[1].Columns["VALORE"].Width = nTotalWidth / 5;
                e.Layout.Bands[1].Columns["UDM"].Width = nTotalWidth / 5;
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Descri", "Descrizione");
                e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Descri", "Descrizione");
                e.Layout.Bands[1].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Valore", "Valore");
                e.Layout.Bands[1].Columns["UDM"].Header.Caption = MDIMainForm.resourceMan.getString("pnlMonitoraggio_UdM", "UdM");
                e.Layout.Bands[1].Columns["NOME"].Header.Caption = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Nome", "Nome");

                //Scelta
                grid.DisplayLayout.Override.CellClickAction = CellClickAction.CellSelect;

                //Ordinamento
                e.Layout.Bands[1].SortedColumns.Add("NR", false);
                e.Layout.Bands[1].SortedColumns.Add("DESCRI", false);
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.grdMonitoraggio_InitializeLayout: " + exc.Message,true);
            }
        }

        /// <summary>
        /// Gives the cell that is losing activation its own Appearance with ALPHA_LEVEL on back and
        /// fore colours, so it looks faded after the user leaves it. No handler in this class
        /// resets that Appearance.
        /// </summary>
        private void grdMonitoraggio_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (grdMonitoraggio.ActiveCell != null)
                { 
                    grdMonitoraggio.ActiveCell.Appearance.AlphaLevel = ALPHA_LEVEL;
                    grdMonitoraggio.ActiveCell.Appearance.BackColorAlpha = Alpha.UseAlphaLevel;
                    grdMonitoraggio.ActiveCell.Appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
                }
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.grdMonitoraggio_BeforeCellDeactivate: " + exc.Message,true);
            }
        }

        ///<summary>
        ///Si attiva dopo che la riga e' stata espansa.
        ///</summary>
        private void grdMonitoraggio_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            //Notifica l'Espansione delle Righe
            e.Row.RowSelectorAppearance.Image = 2;
            // Walks the expanded row's children from the first to the last sibling and gives each
            // VALORE cell the editor its TIPO text names, with the same lookup as SettaGriglia.
            // This assignment runs again on every expansion. A row that throws is reported, and
            // the walk goes on with its next sibling.
            for (UltraGridRow row = e.Row.GetChild(ChildRow.First); (row != null); row = row.GetSibling(SiblingRow.Next))
            {
                try
                {
                    // Children of a group row are band 1 rows, which have TIPO and VALORE cells.
                    string strType = row.Cells["TIPO"].Text;

                    Infragistics.Win.ValueList vlEditors = GetEditorsValueList();
                    int nEditorIndex = vlEditors.FindStringExact(strType);

                    Infragistics.Win.EmbeddableEditorBase editor = null;
                    if (nEditorIndex >= 0)
                    {
                        editor = (Infragistics.Win.EmbeddableEditorBase)vlEditors.ValueListItems[nEditorIndex].Tag;
                    }
                    row.Cells["VALORE"].Editor = editor;
                }
                catch (System.Exception exc)
                {
                    ShowMessage("pnlMonitoraggio.grdMonitoraggio_AfterRowExpanded: " + exc.Message,true);
                }
            }
        }
        
        ///<summary>
        ///Restituisce la lista degli editor disponibili, creandola alla prima chiamata.
        ///</summary>
        private Infragistics.Win.ValueList GetEditorsValueList()
        {
            // Builds the list once and caches it; later calls return the same object. If a step
            // throws, the items added so far stay cached, and every later call returns that list
            // without trying again.
            try
            {
                if (editorsValueList != null)
                    return editorsValueList;

                Infragistics.Win.EmbeddableEditorBase editor = null;
                Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings editorOwnerSetting = null;
                Infragistics.Win.ValueList valueList = null;
                editorsValueList = new Infragistics.Win.ValueList();

                // Text Editor
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(string);
                editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                // An item added with one string has that text as both value and display text. The
                // items below store the editor as their value and the name as their display text,
                // and the lookups by TIPO match the display text.
                editorsValueList.ValueListItems.Add("Text Editor").Tag = editor;

                //Color Picker
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(Color);
                editor = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add("Color").Tag = editor;

                //Font
                valueList = new Infragistics.Win.ValueList();
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(string);
                // Adds one item for each installed font family, read at build time.
                for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++)
                    valueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);
                editorOwnerSetting.ValueList = valueList;
                editor = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add("Font").Tag = editor;

                //Currency
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(decimal);
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorOwnerSetting.MaskInput = @"$ -nn,nnn,nnn.nn";
                // The editor object serves both as the item's value and as its Tag.
                editorsValueList.ValueListItems.Add(editor,"Currency").Tag = editor;

                //Double
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(double);
                editorOwnerSetting.MaskInput = "-nnnnnnnn.nnnn";
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Double").Tag = editor;

                //Integer
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(int);
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorOwnerSetting.MaskInput = @"-nnnnnnnn";
                editorsValueList.ValueListItems.Add(editor,"Integer").Tag = editor;

                //IPv4Address
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(string);
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorOwnerSetting.MaskInput = @"nnn\.nnn\.nnn\.nnn";
                editorsValueList.ValueListItems.Add(editor,"IPv4 Address").Tag = editor;

                //Phone Number
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(string);
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorOwnerSetting.MaskInput = @"(###) ###-####";
                editorsValueList.ValueListItems.Add(editor,"Phone").Tag = editor;

                //Bool Drop
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(bool);
                valueList = new ValueList();
                valueList.ValueListItems.Add(true, "Yes");
                valueList.ValueListItems.Add(false, "No");
                editorOwnerSetting.ValueList = valueList;
                editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                // The two-item value list gives a combo limited to true shown as Yes and false
                // shown as No.
                editorsValueList.ValueListItems.Add(editor,"Drop-down Yes/No Options").Tag = editor;

                //Option Set Editor
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(bool);
                valueList = new Infragistics.Win.ValueList();
                valueList.ValueListItems.Add(true, "Yes");
                valueList.ValueListItems.Add(false, "No");
                editorOwnerSetting.ValueList = valueList;
                editor = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Yes/No Option Set").Tag = editor;

                //Check Box
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(bool);
                editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                // State and alarm rows name this entry through their TIPO text, so their VALORE
                // cells use this two-state CheckEditor.
                editorsValueList.ValueListItems.Add(editor,"True/False Checkbox").Tag = editor;

                // CheckBox con tristate
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(bool);
                editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                ((Infragistics.Win.CheckEditor) editor).ThreeState = true;
                editorsValueList.ValueListItems.Add(editor,"True/False/DBNull Checkbox").Tag = editor;

                //Date
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(System.DateTime);
                editorOwnerSetting.MaskInput = @"mm/dd/yyyy";
                editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Date").Tag = editor;

                //time
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(System.DateTime);
                editorOwnerSetting.MaskInput = @"hh:mm:ss tt";
                editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Time").Tag = editor;

                //DateTime
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(System.DateTime);
                editorOwnerSetting.MaskInput = @"mm/dd/yy hh:mm:ss";
                editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Date & Time").Tag = editor;

                //progress bar
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                editorOwnerSetting.DataType = typeof(int);
                editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Progress Bar").Tag = editor;

                //editor using ValueList
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                valueList = new ValueList();
                valueList.ValueListItems.Add(0, "Zero");
                valueList.ValueListItems.Add(1, "One");
                valueList.ValueListItems.Add(2, "Two");
                valueList.ValueListItems.Add(3, "Three");
                valueList.ValueListItems.Add(4, "Four");
                valueList.ValueListItems.Add(5, "Five");
                editorOwnerSetting.ValueList = valueList;
                editorOwnerSetting.DataType = typeof(int);
                editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Drop-down using ValueList").Tag = editor;

                //UltraComboEditor using UltraDropDown
                editorOwnerSetting = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
                // This drop-down is created along with the list and lives as a hidden child of the
                // panel, so it is disposed with the panel's controls.
                Infragistics.Win.UltraWinGrid.UltraDropDown dropDown = new Infragistics.Win.UltraWinGrid.UltraDropDown();
                dropDown.Visible = false;
                // the dropdown is placed hidden on the control
                // so that the lock mechanism of the dropdown doesnt prevent a user from interacting with the editor.
                this.Controls.Add(dropDown);

                // placeholder ds
                dropDown.DataSource = new Record[] { new Record("Cust 1"), new Record("Cust 2"), new Record("Cust 3"), new Record("Cust 4") };
                // ID gives the int value stored and Data the text shown; both are properties of
                // Record.
                dropDown.ValueMember = "ID";
                dropDown.DisplayMember = "Data";

                // set the appearance for visual context
                dropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
                dropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
                dropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;

                // The UltraDropDown itself serves as the value list, so the combo's items are its
                // bound rows.
                editorOwnerSetting.ValueList = dropDown;
                editorOwnerSetting.DataType = typeof(int);
                editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSetting));
                editorsValueList.ValueListItems.Add(editor,"Drop-down using UltraDropDown").Tag = editor;
                //-------------------------------------------------------------
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.GetEditorsValueList: "+ exc.Message,true);
            }
            return editorsValueList;
        }

        /// <summary>
        /// Row object for the drop-down. Each new instance takes the next value of a counter shared
        /// by all instances, so IDs are unique within the process, not within one list. Example:
        /// the first list built gets IDs 1 to 4, and a second panel building its list later gets 5
        /// to 8.
        /// </summary>
        public class Record
        {
            private int id;
            /// <summary>
            /// Static, so every panel's records draw from one sequence that starts at zero.
            /// </summary>
            private static int autoIncId;
            private string data;

            public Record(string data)
            {
                // Increments the shared counter and stores its new value as this record's ID in
                // one expression.
                this.id = autoIncId = autoIncId + 1;
                this.data = data;
            }

            public int ID
            {
                get { return this.id; }
            }

            public string Data 
            {
                get { return this.data; }
            }
        }

        //Si attiva prima che la riga attiva perda l'attivazione
        //e ripristina l'immagine del selettore di riga
        private void grdMonitoraggio_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only value rows in band 1 change image; a group row keeps the expanded or collapsed
            // image its own handlers set.
            try
            {
                if (grdMonitoraggio.ActiveRow != null && grdMonitoraggio.ActiveRow.Band == grdMonitoraggio.DisplayLayout.Bands[1])
                {
                    //Sfondo della rappresentazione per riga deselezionata
                    grdMonitoraggio.ActiveRow.RowSelectorAppearance.Image = 0;
                }
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.grdMonitoraggio_BeforeRowDeactivate: " + exc.Message,true);
            }
        }

        //Si attiva dopo che una riga e' diventata attiva
        //e imposta l'immagine del selettore di riga
        private void grdMonitoraggio_AfterRowActivate(object sender, System.EventArgs e)
        {
            // Pairs with BeforeRowDeactivate: image 1 when a value row becomes active and image 0
            // when it stops being active, so only the active value row shows image 1.
            try 
            {
                if (this.grdMonitoraggio.ActiveRow != null && this.grdMonitoraggio.ActiveRow.Band == grdMonitoraggio.DisplayLayout.Bands[1])
                {
                    //Sfondo della rappresentazione per riga selezionata
                    grdMonitoraggio.ActiveRow.RowSelectorAppearance.Image = 1;
                }
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.grdMonitoraggio_BeforeRowDeactivate: " + exc.Message,true);
            }
        }

        /// <summary>
        /// Image 3 is the image InitializeRow gives new group rows, so a collapsed group looks the
        /// same as a freshly loaded one.
        /// </summary>
        private void grdMonitoraggio_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            //Notifica la chiusura delle righe
            e.Row.RowSelectorAppearance.Image = 3;
        }

        //Imposta l'immagine dei titoli (righe di livello 1) e blocca l'editing delle righe
        private void grdMonitoraggio_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Runs for each row the grid initializes, including rows added later such as new
            // alarms, so every row gets the Disabled activation.
            try
            {
                // Group rows start with image 3 until an expansion sets image 2.
                if (e.Row.Band == grdMonitoraggio.DisplayLayout.Bands[0])
                {
                    e.Row.RowSelectorAppearance.Image = 3;
                }
                // Disabled activation makes every row read-only; the editors given to VALORE only
                // draw the values.
                e.Row.Activation = Activation.Disabled; //blocco editing.
                // Value rows, including rows added while their group is open, get the editor
                // their TIPO text names.
                if (e.Row.Band != grdMonitoraggio.DisplayLayout.Bands[0])
                {
                    SettaEditore(e.Row);
                }
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.grdMonitoraggio_BeforeRowDeactivate: " + exc.Message,true);
            }
        }

        //Delegata operazioni Refresh
        private delegate void MonRefreshCbk();
        //Rilancia il refresh della griglia se e' dal thread opposto
        private void MonRefresh()
        {
            // Repaints the grid on the UI thread. From another thread, it posts itself with
            // BeginInvoke and returns at once, so the caller does not wait for the repaint. On the
            // UI thread it takes _locker, so the repaint does not run while a setter holds the
            // lock.
            try
            {
                if (this.InvokeRequired)
                {
                    MonRefreshCbk d = new MonRefreshCbk(MonRefresh);
                    this.BeginInvoke(d);
                }
                else
                {
                    lock (_locker)
                    {
                        grdMonitoraggio.Refresh();
                    }
                }
            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.MonRefresh: " + exc.Message,true);
            }
        }

        /// <summary>
        /// Espande e attiva il gruppo degli Allarmi.
        /// </summary>
        /// <param name="sTipo">Tipo dell'allarme "A"</param>
        public void Accedi(string sTipo) 
        {
            // Acts only when sTipo is exactly A; any other value does nothing. It scans the group
            // rows for the first whose IDHEAD is ALL, then activates and expands it. An instrument
            // with no ALL group is left unchanged.
            try 
            {
                #region Espande e attiva il gruppo degli Allarmi
                bool bFound=false;
                if (sTipo == "A")
                {
                    for (int i = 0; !bFound && i < grdMonitoraggio.Rows.Count; i++) 
                    {
                        // IDHEAD is hidden in band 0 but still holds the group id, so it is read
                        // here.
                        if (grdMonitoraggio.Rows[i].Cells["IDHEAD"].Value.ToString() == "ALL") 
                        {
                            grdMonitoraggio.Rows[i].Activate();
                            grdMonitoraggio.Rows[i].Expanded = true;
                            bFound=true;
                        }
                    }
                }
                #endregion

            }
            catch (System.Exception exc)
            {
                ShowMessage("pnlMonitoraggio.Accedi: " + exc.Message,true);
            }
        }
        #endregion
    }
}
