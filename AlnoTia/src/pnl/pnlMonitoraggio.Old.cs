/*
 * Builds and keeps current a two-level grid of one instrument's measures, parameters, input
 * states, output states and alarms. No row in it can be activated. Setting Strum refills an
 * in-memory DataSet of header rows (HEAD) and detail rows (RIGHE) linked by IDHEAD, binds it to
 * the grid and expands every group. Expanding a group gives each detail row's VALORE cell an
 * editor picked by its TIPO text. The Misure, Parametri, Stato_in, Stato_out and Allarmi setters
 * can be called from any thread: they move onto the UI thread, update matching RIGHE rows by name
 * and queue a repaint. Allarmi also removes and adds alarm rows. Strum must be set before any of
 * these setters, since they all write through _str.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using UltraWinEditors = Infragistics.Win.UltraWinEditors;


namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlMonitoraggio.
	/// </summary>
	public class pnlMonitoraggio : wt_panel {
		/// <summary>
		/// Alpha level given to a cell's background and foreground when the cell is left, in
		/// grdMonitoraggio_BeforeCellDeactivate.
		/// </summary>
		private const int ALPHA_LEVEL = 192;
		#region Dichiarazione varibili private 
		/// <summary>
		/// Instrument currently shown. It is assigned by Strum, and every other property and the
		/// layout handler read or write through it, so it must be set first.
		/// </summary>
		private MDIMainForm.Strumento _str;
		//DATABASE							
		private System.Data.DataSet _ds=new System.Data.DataSet();
		/// <summary>
		/// Bound to _ds. Band 0 holds the HEAD rows and band 1 holds the RIGHE rows reached through
		/// the MonDetail relation.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid grdMonitoraggio;
		/// <summary>
		/// Row-selector images: 0 and 1 mark inactive and active detail rows, 2 marks expanded
		/// groups and 3 marks collapsed groups.
		/// </summary>
		private System.Windows.Forms.ImageList icone;
		private System.Windows.Forms.ImageList scrollbar;
		#endregion

		#region Dichiarazione variabili protected


		#endregion
		
		/// <summary>
		/// Owns the two image lists, so disposing it in Dispose releases them.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Creates both tables and their relation once, so that Strum only has to clear and refill
		/// rows.
		/// </summary>
		public pnlMonitoraggio()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//IMPOSTA LEGAME FRA CHIAVE DEI DATATABLE
			System.Data.DataTable	dtHEAD=new System.Data.DataTable("HEAD");
			// IDHEAD keys a group. Each RIGHE row points at its group through a column of the same
			// name.
			System.Data.DataColumn dcIDHEAD = dtHEAD.Columns.Add("IDHEAD",typeof (string));
			dtHEAD.Columns.Add("DESCRI",typeof (System.String));
			_ds.Tables.Add(dtHEAD);
			// Making IDHEAD the primary key means two header rows with the same IDHEAD are
			// rejected.
			System.Data.DataColumn[] dca = new System.Data.DataColumn[1];
			dca[0]=dcIDHEAD;
			dtHEAD.PrimaryKey =  dca;
			

			// Same column layout as the RIGHE table that Strum builds when it finds none.
			System.Data.DataTable	dtLINE=new System.Data.DataTable("RIGHE");
			dtLINE.Columns.Add("IDHEAD",typeof (string));
			dtLINE.Columns.Add("DESCRI",typeof (System.String));
			dtLINE.Columns.Add("NOME",typeof (System.String));
			dtLINE.Columns.Add("VALORE",typeof (System.String));
			dtLINE.Columns.Add("TIPO",typeof (System.String));
			dtLINE.Columns.Add("UdM",typeof (System.String));
			// Holds each item's display order; the layout handler sorts detail rows on this column
			// first.
			dtLINE.Columns.Add("Nr",typeof (System.Int16));
			_ds.Tables.Add(dtLINE);
			// With default settings this relation also adds a foreign-key constraint, so every
			// RIGHE row's IDHEAD must match an existing HEAD row when it is added.
			_ds.Relations.Add("MonDetail",_ds.Tables["HEAD"].Columns["IDHEAD"],_ds.Tables["RIGHE"].Columns["IDHEAD"]);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Managed components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlMonitoraggio));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.grdMonitoraggio = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.scrollbar = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdMonitoraggio)).BeginInit();
            this.SuspendLayout();
            // 
            // grdMonitoraggio
            // 
            this.grdMonitoraggio.Cursor = System.Windows.Forms.Cursors.Default;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdMonitoraggio.DisplayLayout.Appearance = appearance1;
            this.grdMonitoraggio.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdMonitoraggio.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdMonitoraggio.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdMonitoraggio.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdMonitoraggio.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdMonitoraggio.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdMonitoraggio.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance2.BorderColor = System.Drawing.Color.Transparent;
            appearance2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
            appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearance = appearance2;
            appearance3.BorderColor = System.Drawing.Color.Transparent;
            appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance3.ImageBackground")));
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance3;
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ButtonAppearanceVertical = appearance4;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.MultipleArrowsAtEachEnd;
            appearance5.BorderColor = System.Drawing.Color.Black;
            appearance5.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Black;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.ThumbAppearanceVertical = appearance6;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceHorizontal = appearance7;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook1.TrackAppearanceVertical = appearance8;
            this.grdMonitoraggio.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdMonitoraggio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMonitoraggio.ImageList = this.icone;
            this.grdMonitoraggio.Location = new System.Drawing.Point(0, 0);
            this.grdMonitoraggio.Name = "grdMonitoraggio";
            this.grdMonitoraggio.Size = new System.Drawing.Size(571, 376);
            this.grdMonitoraggio.TabIndex = 19;
            this.grdMonitoraggio.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChange;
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

		#region DICHIARAZIONE PROPRIETA'
		/// <summary>
		/// Setting an instrument throws away all current rows and rebuilds the groups and detail
		/// rows from its collections. It then rebinds the grid and expands everything. The getter
		/// returns the stored instrument.
		/// </summary>
		public MDIMainForm.Strumento Strum{
			set{
				_str=value;
				
				// Detail rows are cleared before header rows, so no RIGHE row is ever left
				// pointing at a missing header.
				if (_ds.Tables.Contains("RIGHE")) _ds.Tables["RIGHE"].Rows.Clear();
				if (_ds.Tables.Contains("HEAD")) _ds.Tables["HEAD"].Rows.Clear();
				
				//IMPOSTA GRIGLIA  
				System.Data.DataTable dtHEAD=_ds.Tables["HEAD"];
				//riga di testata
				System.Data.DataRow drHEAD;
				//se strumento di IO
				if (_str.IsStrumentoIO) {
					// IO instruments get three groups: input states, output states and alarms.
					// Captions come from the resource manager, with the second argument used as
					// the fallback text.
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="STATI_I";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="STATI_O";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="ALL";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Allarmi", "ALLARMI");
					dtHEAD.Rows.Add(drHEAD);
					
				}else{
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					// Other instruments get five groups: measures and parameters first, then the
					// same three as IO instruments.
					drHEAD["IDHEAD"]="MON";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Monitoraggio", "MONITORAGGIO");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="PAR";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Parametri", "PARAMETRI");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="STATI_I";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="STATI_O";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
					dtHEAD.Rows.Add(drHEAD);
					//riga di testata
					drHEAD=dtHEAD.NewRow();
					drHEAD["IDHEAD"]="ALL";
					drHEAD["DESCRI"]=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Allarmi", "ALLARMI");
					dtHEAD.Rows.Add(drHEAD);
				}
				//righe di dettaglio
				System.Data.DataTable dtLINE=null;
				// The constructor always creates RIGHE, so this branch only rebuilds the table and
				// relation if RIGHE has gone missing; otherwise the existing table is reused.
				if(!_ds.Tables.Contains("RIGHE")) {
					dtLINE=new System.Data.DataTable("RIGHE");
					dtLINE.Columns.Add("IDHEAD",typeof (string));
					dtLINE.Columns.Add("DESCRI",typeof (System.String));
					dtLINE.Columns.Add("NOME",typeof (System.String));
					dtLINE.Columns.Add("VALORE",typeof (System.String));
					dtLINE.Columns.Add("TIPO",typeof (System.String));
					dtLINE.Columns.Add("UdM",typeof (System.String));
					dtLINE.Columns.Add("Nr",typeof (System.Int16));
					_ds.Tables.Add(dtLINE);
					_ds.Relations.Add("MonDetail",_ds.Tables["HEAD"].Columns["IDHEAD"],_ds.Tables["RIGHE"].Columns["IDHEAD"]);
				}else{
					dtLINE=_ds.Tables["RIGHE"];
				}
				// All five row variables are reused inside the loops below, and each loop makes a
				// fresh row per item.
				System.Data.DataRow drLineMis;  //riga di dettaglio MISURE
				System.Data.DataRow drLinePar;  //riga di dettaglio PARAMETRI
				System.Data.DataRow drLineSt;   //riga di dettaglio STATI
				System.Data.DataRow drLineStO;  //riga di dettaglio STATI USCITA 
				System.Data.DataRow drLineAll;  //riga di dettaglio ALLARMI

				//MISURE
				IDictionaryEnumerator iMisu =_str.Misure.GetEnumerator();
				// Only items whose Visualizza flag is set get a row. Hidden items have no row, so
				// later value updates for them find no match and change nothing.
				while (iMisu.MoveNext()) {
					if (((MDIMainForm.Misura)iMisu.Value).Visualizza)
					{
						drLineMis=dtLINE.NewRow();
						drLineMis["IDHEAD"]="MON";
						drLineMis["DESCRI"]=((MDIMainForm.Misura)iMisu.Value).Nome; 
						drLineMis["VALORE"]=((MDIMainForm.Misura)iMisu.Value).Valore.ToString(); 
						drLineMis["UdM"]=((MDIMainForm.Misura)iMisu.Value).UdM.ToString(); 
						drLineMis["TIPO"]="";
						// "NR" finds the "Nr" column because DataColumnCollection falls back to a
						// case-insensitive name match. The order text is converted to Int16 when
						// it is stored.
						drLineMis["NR"]=((MDIMainForm.Misura)iMisu.Value).nrOrder.ToString();
						dtLINE.Rows.Add(drLineMis);
					}
				}
				//PARAMETRI
				iMisu =_str.Parametri.GetEnumerator();
				while (iMisu.MoveNext()) {
					if (((MDIMainForm.Parametro)iMisu.Value).Visualizza)
					{
						drLinePar=dtLINE.NewRow();
						drLinePar["IDHEAD"]="PAR";
						drLinePar["DESCRI"]=((MDIMainForm.Parametro)iMisu.Value).Nome.ToString(); 
						drLinePar["VALORE"]=((MDIMainForm.Parametro)iMisu.Value).Valore.ToString(); 
						drLinePar["UdM"]=((MDIMainForm.Parametro)iMisu.Value).UdM.ToString(); 
						drLinePar["TIPO"]="";
						drLinePar["NR"]=((MDIMainForm.Parametro)iMisu.Value).nrOrder.ToString();
						dtLINE.Rows.Add(drLinePar);
					}
				}
				//STATI INGRESSO
				iMisu =_str.Stati_in.GetEnumerator();
				while (iMisu.MoveNext()) {
					if (((MDIMainForm.Stato)iMisu.Value).Visualizza)
					{
						drLineSt=dtLINE.NewRow();
						drLineSt["IDHEAD"]="STATI_I";
						drLineSt["DESCRI"]=((MDIMainForm.Stato)iMisu.Value).Nome; 
						drLineSt["VALORE"]=((MDIMainForm.Stato)iMisu.Value).Valore.ToString(); 
						// This TIPO text picks the checkbox editor for VALORE when the group is
						// expanded. Measure and parameter rows get an empty TIPO and so no special
						// editor.
						drLineSt["TIPO"]="True/False Checkbox";
						drLineSt["NR"]=((MDIMainForm.Stato)iMisu.Value).nrOrder.ToString();
						// Only state and alarm rows fill NOME. The layout handler shows that
						// column only for IO instruments.
						drLineSt["NOME"]=((MDIMainForm.Stato)iMisu.Value).DescriUtente.ToString();
						dtLINE.Rows.Add(drLineSt);
					}
				}
				//STATI USCITA
				iMisu =_str.Stati_out.GetEnumerator();
				while (iMisu.MoveNext()) {
					if (((MDIMainForm.Stato)iMisu.Value).Visualizza)
					{
						drLineStO=dtLINE.NewRow();
						drLineStO["IDHEAD"]="STATI_O";
						drLineStO["DESCRI"]=((MDIMainForm.Stato)iMisu.Value).Nome; 
						drLineStO["VALORE"]=((MDIMainForm.Stato)iMisu.Value).Valore.ToString(); 
						drLineStO["TIPO"]="True/False Checkbox";
						drLineStO["NR"]=((MDIMainForm.Stato)iMisu.Value).nrOrder.ToString();
						drLineStO["NOME"]=((MDIMainForm.Stato)iMisu.Value).DescriUtente.ToString();
						dtLINE.Rows.Add(drLineStO);
					}
				}
				//ALLARMI ATTIVI
				iMisu =_str.Allarmi.GetEnumerator();
				while (iMisu.MoveNext()) {
					if (((MDIMainForm.Allarme)iMisu.Value).Visualizza)
					{
						drLineAll=dtLINE.NewRow();
						drLineAll["IDHEAD"]="ALL";
						drLineAll["DESCRI"]=((MDIMainForm.Allarme)iMisu.Value).Nome;
						drLineAll["TIPO"]="True/False Checkbox";
						// An alarm present in the collection is always shown as checked. The
						// Allarmi setter keeps the list current by adding and removing rows rather
						// than changing this value.
						drLineAll["VALORE"]="True";
						drLineAll["NR"]=((MDIMainForm.Allarme)iMisu.Value).nrOrder.ToString();
						// A missing user description becomes an empty string, unlike the state
						// rows above, which call ToString on DescriUtente directly.
						drLineAll["NOME"]=(((MDIMainForm.Allarme)iMisu.Value).DescriUtente==null?"":((MDIMainForm.Allarme)iMisu.Value).DescriUtente.ToString());
						dtLINE.Rows.Add(drLineAll);
					}
				}




				// With an empty DataMember the grid binds to the whole DataSet. HEAD becomes the
				// root band, being the first table added, and RIGHE becomes its child band through
				// MonDetail.
				grdMonitoraggio.DataMember="";
				grdMonitoraggio.DataSource=_ds;
				if (grdMonitoraggio.Rows!=null){ 
					// Places the active cell on the first group's description before editors are
					// applied and rows expanded.
					grdMonitoraggio.ActiveCell   =    grdMonitoraggio.GetRow(ChildRow.First).Cells["DESCRI"];
					SettaGriglia();
					// ExpandAll(true) expands every group, which raises AfterRowExpanded for each
					// one. That handler is where the detail rows actually get their VALORE
					// editors.
					grdMonitoraggio.Rows.ExpandAll(true);
					
				}
			}
			// Returns the stored instrument as it is, without copying it.
			get {
				return _str;
			}
		}
		/// <summary>
		/// The getter reads the instrument's measure table. The setter stores the new table on the
		/// instrument, then copies each measure's Valore into VALORE.
		/// </summary>
		public System.Collections.Hashtable Misure{
			get{
				return _str.Misure;
			}
			set{
				// Called from a worker thread, the setter re-runs itself on the UI thread through
				// a blocking Invoke and returns. All DataSet and grid work below therefore runs on
				// the UI thread.
				if (this.InvokeRequired) {
					this.Invoke(new MethodInvoker(delegate { Misure = value; }));
					return;
				}
				_str.Misure=value;
				if (value!=null){
					//MONITORAGGIO Di MISURE [AGGIORNAMENTO grdMonitoraggio L'UTILIZZO DELLA TABELLA RIGHE]
					IDictionaryEnumerator iMisu =_str.Misure.GetEnumerator();
					while (iMisu.MoveNext()) {
						bool Trovato=false;
						// Matching uses DESCRI alone across every RIGHE row, whatever its group.
						// The first row whose DESCRI equals the measure's Nome gets the value, so
						// a parameter or state with the same name could be hit instead.
						for (int i=0;((i<_ds.Tables["RIGHE"].Rows.Count) && ! Trovato);i++) {
							if(_ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString()==((MDIMainForm.Misura)iMisu.Value).Nome){
								Trovato=true;
								_ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Misura)iMisu.Value).Valore.ToString();
							}
						}
					}
					// Only a repaint is queued; no rows are added or removed, so measures without
					// a row stay invisible.
					MonRefresh();
				}
			}
		} 
		

		/// <summary>
		/// Same update pattern as Misure, applied to the instrument's parameter table.
		/// </summary>
		public System.Collections.Hashtable Parametri{
			get{
				return _str.Parametri;
			}

			// A null value is still stored on the instrument, but the grid is left as it is and
			// not repainted.
			set{
				if (this.InvokeRequired) {
					this.Invoke(new MethodInvoker(delegate { Parametri = value; }));
					return;
				}
				_str.Parametri=value;

				
				//MONITORAGGIO Di PARAMETRI [AGGIORNAMENTO grdMonitoraggio L'UTILIZZO DELLA TABELLA RIGHE]
				if (value!=null){
					IDictionaryEnumerator iMisu =_str.Parametri.GetEnumerator();
					while (iMisu.MoveNext()) {
						bool Trovato=false;
						for (int i=0;((i<_ds.Tables["RIGHE"].Rows.Count) && ! Trovato);i++) {
							// Rows marked Deleted, such as alarm rows removed by the Allarmi
							// setter, are skipped, because reading a Deleted row's current values
							// throws.
							if ((_ds.Tables["RIGHE"].Rows[i].RowState!=DataRowState.Deleted) && (_ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString()==((MDIMainForm.Parametro)iMisu.Value).Nome)) {
									Trovato=true;
									_ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Parametro)iMisu.Value).Valore.ToString();
							}
						}
					}
					MonRefresh();
				}
			}
		}

		/// <summary>
		/// Write-only. Stores the input-state table, then refreshes both VALORE and the user
		/// description in NOME for each matching row.
		/// </summary>
		public System.Collections.Hashtable Stato_in{

			set{
				

				if (this.InvokeRequired) {
					this.Invoke(new MethodInvoker(delegate { Stato_in = value; }));
					return;
				}
				_str.Stati_in=value;

				//MONITORAGGIO Di STATI INGRESSO [AGGIORNAMENTO grdMonitoraggio L'UTILIZZO DELLA TABELLA RIGHE]
				if (value!=null){
					IDictionaryEnumerator iMisu =_str.Stati_in.GetEnumerator();
					while (iMisu.MoveNext()) {
						bool Trovato=false;
						for (int i=0;((i<_ds.Tables["RIGHE"].Rows.Count) && ! Trovato);i++) {
							// Matches on DESCRI across all groups, like the other setters. The
							// first row with this name is updated, even if it belongs to the
							// output states.
							if(_ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString()==((MDIMainForm.Stato)iMisu.Value).Nome){
								Trovato=true;
								_ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Stato)iMisu.Value).Valore.ToString();
								// DescriUtente is converted with ToString directly, so a state
								// with no description fails here.
								_ds.Tables["RIGHE"].Rows[i]["NOME"]=((MDIMainForm.Stato)iMisu.Value).DescriUtente.ToString();
							}
						}
					}
					MonRefresh();
				}
			}
		}

		/// <summary>
		/// Write-only counterpart of Stato_in for the output-state table. It uses the same name
		/// lookup over every RIGHE row.
		/// </summary>
		public System.Collections.Hashtable Stato_out{

			set{
				

				if (this.InvokeRequired) {
					this.Invoke(new MethodInvoker(delegate { Stato_out = value; }));
					return;
				}
				_str.Stati_out=value;

				//MONITORAGGIO Di STATI USCITA [AGGIORNAMENTO grdMonitoraggio L'UTILIZZO DELLA TABELLA RIGHE]
				if (value!=null){
					IDictionaryEnumerator iMisu =_str.Stati_out.GetEnumerator();
					while (iMisu.MoveNext()) {
						bool Trovato=false;
						for (int i=0;((i<_ds.Tables["RIGHE"].Rows.Count) && ! Trovato);i++) {
							if(_ds.Tables["RIGHE"].Rows[i]["DESCRI"].ToString()==((MDIMainForm.Stato)iMisu.Value).Nome){
								Trovato=true;
								_ds.Tables["RIGHE"].Rows[i]["VALORE"]=((MDIMainForm.Stato)iMisu.Value).Valore.ToString();
								_ds.Tables["RIGHE"].Rows[i]["NOME"]=((MDIMainForm.Stato)iMisu.Value).DescriUtente.ToString();
							}
						}
					}
					MonRefresh();
				}
			}
		}
		/// <summary>
		/// Write-only. Unlike the other setters, this one keeps the ALL group in step with the
		/// table: rows for alarms that are gone are deleted, and rows for new alarms are added. For
		/// example, with rows for A and B and a new table holding B and C, A is deleted, B is kept
		/// and C is added.
		/// </summary>
		public System.Collections.Hashtable Allarmi{

			set
			{
				if (this.InvokeRequired) {
					this.Invoke(new MethodInvoker(delegate { Allarmi = value; }));
					return;
				}
				_str.Allarmi=value;

				//MONITORAGGIO Di ALLARMI [AGGIORNAMENTO grdMonitoraggio L'UTILIZZO DELLA TABELLA RIGHE]
				if (value!=null){
					// The same enumerator is rewound with Reset for every row checked, and again
					// before the add pass.
					IDictionaryEnumerator iAll =_str.Allarmi.GetEnumerator();
					//TOLGO LE RIGHE CHE NON SONO PIU PRESENTI
					bool bTrovaAll=false;
					DataRow drRigaAll;
					// Walks backwards, so deleting a newly added row, which removes it from the
					// collection at once, does not shift the rows still to be visited.
					for (int x=_ds.Tables["RIGHE"].Rows.Count-1;x>=0;x--){	
						drRigaAll=_ds.Tables["RIGHE"].Rows[x];
						if (drRigaAll["IDHEAD"].ToString()=="ALL"){
							bTrovaAll=false;
							iAll.Reset();
							// Stops at the first alarm whose Nome equals the row's DESCRI. An
							// empty alarm table matches nothing, so every ALL row is deleted.
							while (iAll.MoveNext() && !bTrovaAll){
								bTrovaAll=(drRigaAll["DESCRI"].ToString()==((MDIMainForm.Allarme)iAll.Value).Nome);
							}
							if (!bTrovaAll){
								//cancella la riga dell'allarme non presente
								drRigaAll.Delete();
							}
						}
					}

					// The view holds only current rows of the ALL group, so rows deleted above are
					// not counted as present when looking for new alarms.
					DataView driGrigliaAll=new DataView(_ds.Tables["RIGHE"],"IDHEAD = 'ALL'","",DataViewRowState.CurrentRows);
					//AGIUNGO QUELLE NUOVE
					iAll.Reset();
					while (iAll.MoveNext()) {
						bool Trovato=false;
						for (int i=0;(!Trovato && i<driGrigliaAll.Count);i++) {
							Trovato=driGrigliaAll[i]["DESCRI"].ToString()==((MDIMainForm.Allarme)iAll.Value).Nome;
						}
						// Added rows carry no NR, so in the sort on NR they sit apart from rows
						// that have an order.
						if (!Trovato){
							DataRow drNuovoAll;
							drNuovoAll=_ds.Tables["RIGHE"].NewRow();
							drNuovoAll["IDHEAD"] = "ALL";
							drNuovoAll["DESCRI"] = ((MDIMainForm.Allarme)iAll.Value).Nome;
							drNuovoAll["NOME"] = (((MDIMainForm.Allarme)iAll.Value).DescriUtente==null?"":((MDIMainForm.Allarme)iAll.Value).DescriUtente.ToString());
							drNuovoAll["TIPO"]="True/False Checkbox";
							// As when the grid is first filled, an active alarm is always shown as
							// checked.
							drNuovoAll["VALORE"]="True";
							_ds.Tables["RIGHE"].Rows.Add(drNuovoAll);
						}
					}
					// Rows added here get their VALORE editor only when the ALL group is next
					// expanded.
					MonRefresh();
				}
			}
		}

		#endregion
		
		#region DICHIARAZIONE PRIVATE
		/// <summary>
		/// For each row in the grid's Rows collection that has both TIPO and VALORE cells, sets the
		/// VALORE editor to the cached editor whose item text exactly matches TIPO.
		/// </summary>
		private void SettaGriglia() {
			//VISUALIZZA I CONTROLI
			for (int i=0;i<grdMonitoraggio.Rows.Count;i++) {
				// Any exception for a row is swallowed, so one bad row does not stop the rest.
				try{
					if (grdMonitoraggio.Rows[i].Cells.Exists("TIPO") && grdMonitoraggio.Rows[i].Cells.Exists("VALORE")){
						string editor =grdMonitoraggio.Rows[i].Cells["TIPO"].Text;
						// Get the Value List and find the index for the item with the
						// value of Button as the cell's value.
						ValueList valueList = GetEditorsValueList();
						// Lookup is by the item's display text. TIPO text with no match leaves
						// edit null, which clears any editor set on the cell.
						int valueIndex = valueList.FindStringExact(editor);

						// Set the editor accordingly.
						EmbeddableEditorBase edit=null;
						if (valueIndex >= 0) {
							edit=(EmbeddableEditorBase)valueList.ValueListItems[valueIndex].Tag;
						}
						grdMonitoraggio.Rows[i].Cells["VALORE"].Editor =edit;
					}
				}catch{}
			}
		}

		#endregion

		#region EVENTI GRIGLIA
		/// <summary>
		/// Runs when the grid builds its layout after binding. It styles both bands, hides key and
		/// helper columns, sizes the visible columns from the grid width and sorts detail rows by
		/// NR and then DESCRI.
		/// </summary>
		private void grdMonitoraggio_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			UltraGrid grid = (UltraGrid)sender;
			grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
			grid.UseFlatMode                                 = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor=Cursors.Hand;
			
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor=Cursors.Hand;
			
			// Set the default RowSelectorWidth
			//
			e.Layout.Override.RowSelectorWidth               = 18;

			// Set the header backcolors, fonts and alignments
			//
			e.Layout.Bands[1].Override.HeaderAppearance.BackColor    =Color.FromArgb(81,94,102);
			e.Layout.Bands[1].Override.HeaderAppearance.BackColor2   =Color.FromArgb(81,94,102);
			e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign   = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign   = Infragistics.Win.VAlign.Middle;
			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

			// Row selectors get a near-transparent background but a fully opaque image, so only
			// the expand, collapse and active icons show.
			e.Layout.Override.RowSelectorAppearance.AlphaLevel=(short)1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha=Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorAppearance.Image=(int)0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha=Alpha.Opaque;
			
			e.Layout.Bands[0].Override.BorderStyleCell              =Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase=Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor       =Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2      =Color.FromArgb(171, 180, 185);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle=Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel      =0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha  =Alpha.Opaque;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor       =Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold   =Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign      =Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign      =Infragistics.Win.VAlign.Middle;
			
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase=Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor       =Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2      =Color.FromArgb(171, 180, 185);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle=Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel      =0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha  =Alpha.Opaque;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor       =Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold   =Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign      =Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign      =Infragistics.Win.VAlign.Middle;
			
			e.Layout.Bands[0].Override.RowAppearance.BackColor        =Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor      =Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor        =Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor      =Color.Transparent;

			// Puts 20 pixels of space above each group row and 5 above each detail row.
			e.Layout.Bands[0].Override.RowSpacingBefore=20;
			
			e.Layout.Bands[1].Override.RowSpacingBefore=5;
			e.Layout.Bands[1].Override.CellSpacing=2;
			e.Layout.Bands[1].Override.CellPadding=0;
			e.Layout.Bands[1].RowLayoutLabelPosition=Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly;
			e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
			e.Layout.Bands[1].Override.BorderStyleCell              =Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[1].Override.BorderStyleRow				=Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase=Color.White;
			e.Layout.Bands[1].Override.CellAppearance.BackColor       =Color.FromArgb(207, 212, 215);
			e.Layout.Bands[1].Override.CellAppearance.BackColor2      =Color.FromArgb(173, 182, 187);
			e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle=Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.CellAppearance.AlphaLevel      =0;
			e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha  =Alpha.Opaque;
			e.Layout.Bands[1].Override.CellAppearance.ForeColor       =Color.Black;
			e.Layout.Bands[1].Override.CellAppearance.FontData.Bold   =Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[1].Override.CellAppearance.TextHAlign      =Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.CellAppearance.TextVAlign      =Infragistics.Win.VAlign.Middle;
			
			e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase=Color.White;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor       =Color.FromArgb(207, 212, 215);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2      =Color.FromArgb(173, 182, 187);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle=Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel      =0;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha  =Alpha.Opaque;
			e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor       =Color.Black;
			e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold   =Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign      =Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign      =Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase=Color.White;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor       =Color.FromArgb(207, 212, 215);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2      =Color.FromArgb(173, 182, 187);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle=Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel      =0;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha  =Alpha.Opaque;
			e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor       =Color.Black;
			e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold   =Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign      =Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign      =Infragistics.Win.VAlign.Middle;
			
			e.Layout.Bands[1].Override.RowAppearance.BackColor        =Color.Transparent;
			e.Layout.Bands[1].Override.RowAppearance.BorderColor      =Color.Transparent;
			e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor        =Color.Transparent;
			e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor      =Color.Transparent;
			
			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor=Color.FromArgb(173, 182, 187);;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha=Alpha.Opaque;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor=Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase=Color.Transparent;

			

			// Hide common columns
			e.Layout.Bands[0].ColHeadersVisible=false;
			// Groups show only their caption. IDHEAD is the hidden key that joins each group to
			// its detail rows.
			e.Layout.Bands[0].Columns["IDHEAD"].Hidden = true;
			// The group caption column takes four fifths of the grid width; for example 4*571/5
			// gives 456 with integer division.
			e.Layout.Bands[0].Columns["DESCRI"].Width = (4 * grdMonitoraggio.Width) / 5;

			e.Layout.Bands[1].ColHeadersVisible=true;
			e.Layout.Override.HeaderClickAction =Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			e.Layout.Bands[1].Columns["IDHEAD"].Hidden = true;
			e.Layout.Bands[1].Columns["TIPO"].Hidden = true;
			e.Layout.Bands[1].Columns["NR"].Hidden= true;
			// NOME, the user description, is shown only for IO instruments, which in turn hide
			// UDM.
			e.Layout.Bands[1].Columns["NOME"].Hidden=!_str.IsStrumentoIO;

			// Space left for detail columns once the row selector is taken off. With a 571-pixel
			// grid and the 18-pixel selector set above, this is 456-18=438.
			int taleft= ((4 * grdMonitoraggio.Width) / 5) -e.Layout.Override.RowSelectorWidth;
			//COLONNE SE STRUMENTO DI IO
			e.Layout.Bands[1].Columns["UDM"].Hidden = _str.IsStrumentoIO;
			// Continuing the 438 example: for IO instruments DESCRI and NOME get 175 each and
			// VALORE gets 87. Otherwise DESCRI gets 262, VALORE 87 and UDM 87.
			e.Layout.Bands[1].Columns["DESCRI"].Width = _str.IsStrumentoIO?( (2 * taleft) / 5):( (3 * taleft) / 5);
			e.Layout.Bands[1].Columns["NOME"].Width = ((2 * taleft) / 5);
			e.Layout.Bands[1].Columns["VALORE"].Width = (taleft / 5);
			e.Layout.Bands[1].Columns["UDM"].Width = (taleft / 5);

			e.Layout.Bands[0].Columns["DESCRI"].Header.Caption=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Descri", "Descrizione");
			e.Layout.Bands[1].Columns["DESCRI"].Header.Caption=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Descri", "Descrizione");
			e.Layout.Bands[1].Columns["VALORE"].Header.Caption=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Valore", "Valore");
			e.Layout.Bands[1].Columns["UDM"].Header.Caption=MDIMainForm.resourceMan.getString("pnlMonitoraggio_UdM", "UdM");
			e.Layout.Bands[1].Columns["NOME"].Header.Caption=MDIMainForm.resourceMan.getString("pnlMonitoraggio_Nome", "Nome");
		
			grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
			// The false argument sorts ascending. Rows are ordered by NR first, and DESCRI breaks
			// ties.
			e.Layout.Bands[1].SortedColumns.Add("NR",false);	
			e.Layout.Bands[1].SortedColumns.Add("DESCRI",false);	
		}

		/// <summary>
		/// Before the active cell loses focus, its background and foreground are switched to
		/// ALPHA_LEVEL transparency. The change stays on the cell's own appearance afterwards.
		/// </summary>
		private void grdMonitoraggio_BeforeCellDeactivate(object sender, CancelEventArgs e) {
			if (this.grdMonitoraggio.ActiveCell!=null){
				grdMonitoraggio.ActiveCell.Appearance.AlphaLevel     =ALPHA_LEVEL;
				grdMonitoraggio.ActiveCell.Appearance.BackColorAlpha =Alpha.UseAlphaLevel;
				grdMonitoraggio.ActiveCell.Appearance.ForegroundAlpha =Alpha.UseAlphaLevel;
			}
		}

		/// <summary>
		/// Shows the expanded icon on the group, then walks its child rows from first to last
		/// sibling and gives each VALORE cell the editor named by its TIPO.
		/// </summary>
		private void grdMonitoraggio_AfterRowExpanded(object sender, RowEventArgs e) 
		{
			e.Row.RowSelectorAppearance.Image=(int)2;
			// GetChild returns null for a group with no detail rows, so the loop body never runs.
			for (UltraGridRow thisRow = e.Row.GetChild(ChildRow.First);  thisRow != null;	thisRow = thisRow.GetSibling(SiblingRow.Next)) 
			{
				// Each row is handled on its own: an exception, for example a missing column, is
				// swallowed and the loop moves on.
				try{
					// Get the editor's name from the editor list.
					string editor =thisRow.Cells["TIPO"].Text;

					// Get the Value List and find the index for the item with the
					// value of Button as the cell's value.
					ValueList valueList = GetEditorsValueList();
					int valueIndex = valueList.FindStringExact(editor);

					// Set the editor accordingly.
					EmbeddableEditorBase edit=null;
					if (valueIndex >= 0) {
						edit=(EmbeddableEditorBase)valueList.ValueListItems[valueIndex].Tag;
					}
					thisRow.Cells["VALORE"].Editor = edit;
				}catch{}
			}

		}

		// This method returns a value list with editors.
		private ValueList editorsValueList;
		/// <summary>
		/// Builds the list of named editors the first time it is needed and returns the same cached
		/// instance after that. Each item's Tag holds its editor, and callers look items up by
		/// display text.
		/// </summary>
		private ValueList GetEditorsValueList() 
		{
			// Later calls skip all construction, so the editors, value lists and hidden drop-down
			// below are made once per panel.
			if (this.editorsValueList != null) {
				return editorsValueList;
			}

			EmbeddableEditorBase tempEditor;
			UltraWinEditors.DefaultEditorOwnerSettings customOwner;
			ValueList tempValueList;

			// Create a new value list to return.
			this.editorsValueList = new ValueList();

			// Create a custom owner for the text editor and initialize it
			// with the data type and assign the owner to the text editor.
			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(string);
			tempEditor = new EditorWithText(new UltraWinEditors.DefaultEditorOwner(customOwner));
			// This item is added by display text only. Most items below pass the editor as the
			// data value and the name as the display text.
			this.editorsValueList.ValueListItems.Add("Text Editor").Tag = tempEditor;

			// Create the other editors, passing in the owner.
			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(Color);
			tempEditor = new ColorPickerEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add("Color").Tag = tempEditor;

			tempValueList = new ValueList();
			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(string);
			// Put all the system font families in a ValueList
			for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++) {
				tempValueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);
			}
			customOwner.ValueList=tempValueList;

			tempEditor = new FontNameEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add("Font").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(System.Decimal);
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			customOwner.MaskInput = "$ -nn,nnn,nnn.nn";
			// FindStringExact in the callers searches the second argument, the display text, so
			// TIPO values must equal these names exactly.
			this.editorsValueList.ValueListItems.Add(tempEditor,"Currency").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(System.Double);
			customOwner.MaskInput = "-nnnnnnnn.nnnn";
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Double").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(System.Int32);
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			customOwner.MaskInput = "-nnnnnnnn";
			this.editorsValueList.ValueListItems.Add(tempEditor,"Integer").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(string);
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			customOwner.MaskInput = "nnn\\.nnn\\.nnn\\.nnn";
			this.editorsValueList.ValueListItems.Add(tempEditor,"IPv4 Address").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(string);
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			customOwner.MaskInput = "(###) ###-####";
			this.editorsValueList.ValueListItems.Add(tempEditor,"Phone").Tag = tempEditor;

			// Create the combo editor with a Value List
			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(bool);
			tempValueList = new ValueList();
			tempValueList.ValueListItems.Add(true, "Yes");
			tempValueList.ValueListItems.Add(false, "No");
			customOwner.ValueList=tempValueList;

			tempEditor = new EditorWithCombo(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Drop-down Yes/No Options").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(bool);
			tempValueList = new ValueList();
			tempValueList.ValueListItems.Add(true, "Yes");
			tempValueList.ValueListItems.Add(false, "No");
			customOwner.ValueList=tempValueList;

			tempEditor = new OptionSetEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Yes/No Option Set").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(bool);
			tempEditor = new CheckEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			// Two-state checkbox. It is the editor picked by the "True/False Checkbox" TIPO
			// written for state and alarm rows.
			this.editorsValueList.ValueListItems.Add(tempEditor,"True/False Checkbox").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(bool);
			tempEditor = new CheckEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			((CheckEditor)tempEditor).ThreeState = true;
			// Same checkbox allowing a third, indeterminate state.
			this.editorsValueList.ValueListItems.Add(tempEditor,"True/False/DBNull Checkbox").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(DateTime);
			customOwner.MaskInput = "mm/dd/yyyy";
			tempEditor = new DateTimeEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Date").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(DateTime);
			customOwner.MaskInput = "hh:mm:ss tt";
			tempEditor = new EditorWithMask(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Time").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(DateTime);
			customOwner.MaskInput = "mm/dd/yy hh:mm:ss";
			tempEditor = new DateTimeEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Date & Time").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			customOwner.DataType = typeof(int);
			tempEditor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Progress Bar").Tag = tempEditor;

			// Create a value list to be owned by the editor
			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			tempValueList = new ValueList();
			tempValueList.ValueListItems.Add(0, "Zero");
			tempValueList.ValueListItems.Add(1, "One");
			tempValueList.ValueListItems.Add(2, "Two");
			tempValueList.ValueListItems.Add(3, "Three");
			tempValueList.ValueListItems.Add(4, "Four");
			tempValueList.ValueListItems.Add(5, "Five");
			customOwner.ValueList=tempValueList;
			customOwner.DataType = typeof(int);
			tempEditor = new EditorWithCombo(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Drop-down using ValueList").Tag = tempEditor;

			customOwner = new UltraWinEditors.DefaultEditorOwnerSettings();
			// Hidden drop-down, added to the panel's controls and bound to four Record objects,
			// with ID as the value and Data as the shown text.
			UltraDropDown ddControl=new UltraDropDown();
			ddControl.Visible=false;
			this.Controls.Add(ddControl);
			ddControl.DataSource = new pnlMonitoraggio.Record[]{
																   new pnlMonitoraggio.Record("Cust 1"), 
																   new pnlMonitoraggio.Record("Cust 2"),
																   new pnlMonitoraggio.Record("Cust 3"),
																   new pnlMonitoraggio.Record("Cust 4")};
			ddControl.ValueMember = "ID";
			ddControl.DisplayMember = "Data";
			ddControl.DisplayLayout.Override.CellAppearance.BackColor = System.Drawing.Color.LightYellow;
			ddControl.DisplayLayout.Override.CellAppearance.BackColor2 = System.Drawing.Color.Yellow;
			ddControl.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
			// The drop-down control itself serves as this editor's value list.
			customOwner.ValueList=ddControl;				
			customOwner.DataType = typeof(int);
			tempEditor = new EditorWithCombo(new UltraWinEditors.DefaultEditorOwner(customOwner));
			this.editorsValueList.ValueListItems.Add(tempEditor,"Drop-down using UltraDropDown").Tag = tempEditor;
			return editorsValueList;
		}


		/// <summary>
		/// When a detail row loses activation, its selector goes back to image 0. Group rows are
		/// left alone because their selector shows the expand or collapse icon.
		/// </summary>
		private void grdMonitoraggio_BeforeRowDeactivate(object sender, CancelEventArgs e) 
		{
			if(grdMonitoraggio.ActiveRow!=null)
				if (grdMonitoraggio.ActiveRow.Band==grdMonitoraggio.DisplayLayout.Bands[1])
				{
					grdMonitoraggio.ActiveRow.RowSelectorAppearance.Image=0;
				}
		}

		/// <summary>
		/// A newly active detail row shows selector image 1. The check on band 1 keeps group icons
		/// unchanged.
		/// </summary>
		private void grdMonitoraggio_AfterRowActivate(object sender, System.EventArgs e) 
		{
			if(grdMonitoraggio.ActiveRow!=null)
				if (grdMonitoraggio.ActiveRow.Band==grdMonitoraggio.DisplayLayout.Bands[1])
				{
					grdMonitoraggio.ActiveRow.RowSelectorAppearance.Image=1;
				}
		}

		/// <summary>
		/// Puts the collapsed icon on the group's row selector.
		/// </summary>
		private void grdMonitoraggio_AfterRowCollapsed(object sender, RowEventArgs e) 
		{
			e.Row.RowSelectorAppearance.Image=(int)3;
		}
		/// <summary>
		/// Runs for each row as it is created. Group rows start with the collapsed icon until
		/// AfterRowExpanded replaces it.
		/// </summary>
		private void grdMonitoraggio_InitializeRow(object sender, InitializeRowEventArgs e) 
		{
			if (e.Row.Band==grdMonitoraggio.DisplayLayout.Bands[0]) e.Row.RowSelectorAppearance.Image=(int)3;
			// Every row, group or detail, is disabled, so the grid only displays values and cannot
			// be edited through it.
			e.Row.Activation=Infragistics.Win.UltraWinGrid.Activation.Disabled;
		}

		#endregion

    
		/// <summary>
		/// Item bound to the hidden drop-down in GetEditorsValueList: an auto-numbered ID and a
		/// text value.
		/// </summary>
		public class Record {

			
			public Record(string data) {
				// The counter is static and shared by every Record. IDs keep rising across panels:
				// the first four records get 1 to 4, and a second panel's list continues from 5.
				this.id = ++autoIncId;
				this.data = data;
			}

			public int ID {
				get {
					return this.id;
				}
			}

			public string Data {
				get {
					return this.data;
				}
			}
    
			private int id;

			/// <summary>
			/// Starts at 0 and is only ever incremented, never reset.
			/// </summary>
			private static int autoIncId;

			private string data;
		}

		/// <summary>
		/// Delegate used so MonRefresh can queue itself onto the UI thread.
		/// </summary>
		delegate void MonRefreshCbk();
		/// <summary>
		/// Repaints the grid, moving to the UI thread first when needed. Any exception, for example
		/// from a disposed control, is swallowed.
		/// </summary>
		private void MonRefresh(){
			try{
				if (this.InvokeRequired) {
					MonRefreshCbk d = new MonRefreshCbk(MonRefresh);
					// BeginInvoke queues the call and returns at once, so callers do not wait for
					// the repaint.
					this.BeginInvoke(d);
				}else{
					grdMonitoraggio.Refresh();
				}
			}catch{
			}
		}

		/// <summary>
		/// Moves to a group by code. "A" activates and expands the first top-level row whose IDHEAD
		/// is ALL; any other code does nothing.
		/// </summary>
		public void Accedi(string sTipo){
			bool w_trovato=false;
			int i;
			switch(sTipo)
			{
				case "A":
					// The loop stops after the first match; with no ALL group, nothing is
					// activated.
					for (i=0;!w_trovato && i<grdMonitoraggio.Rows.Count;i++) {
						if (grdMonitoraggio.Rows[i].Cells["IDHEAD"].Value.ToString()=="ALL") {
							grdMonitoraggio.Rows[i].Activate();
							grdMonitoraggio.Rows[i].Expanded=true;
							w_trovato=true;
						}
					}
					break;
				default:
					break;
			}
		}


		

	}

}
