/*
 * Shows a read-only list of cycles in a single-band grid and exposes the id of the selected cycle.
 * The host sets Connessione, which passes straight through to a dtCicli data object created in the
 * constructor, then calls CaricaElenco to bind the grid to the list that object returns. Binding
 * fires InitializeLayout, which restyles the grid, hides the id columns and sets localized
 * headers. Two row-activation handlers swap the row selector icon between images 0 and 1 of the
 * icone list, so only the active row shows the marker.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;

#endregion

#region Namespaces

namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello con l'elenco dei cicli.
	/// </summary>
	public class pnlCiclo_Elenco : wt_panel
	{
        /// <summary>
        /// Data-access object that holds the connection and language and produces the list bound to
        /// the grid; created once in the constructor and reused by every CaricaElenco call.
        /// </summary>
        private DBLibrary.Dati.dtCicli _dtCicli;
        private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoCicli;
        /// <summary>
        /// Images for the row selectors; the grid's ImageList points here, so the integer Image
        /// values set in this file index into it.
        /// </summary>
        private System.Windows.Forms.ImageList icone;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Usato per la connessione al DB ...
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            // No state of its own: reads and writes go to _dtCicli, so the value set here is the
            // one CaricaElenco uses when it queries.
            get { return _dtCicli.Connection; }
            set { _dtCicli.Connection = value; }
        }
        /// <summary>
        /// .. dato il cliclo selezionato restituisco l'Id...
        /// </summary>
        public System.Guid CicloSelezionato
        {
            // Gives Guid.Empty when nothing is bound or no row is selected; otherwise reads the
            // first selected row, and the grid allows at most one selected row.
            get
            {
                Guid oRetval = Guid.Empty;
                if (wt_ElencoCicli.DataSource != null && wt_ElencoCicli.Selected != null && wt_ElencoCicli.Selected.Rows.Count > 0)
                {
                    // IDCICLO is hidden in InitializeLayout but still present in the row, so its
                    // value can be read here; it is turned into text and parsed as a Guid.
                    oRetval = new Guid(wt_ElencoCicli.Selected.Rows[0].Cells["IDCICLO"].Value.ToString());
                }
                return oRetval;
            }
        }
        /// <summary>
        /// Carica l'elenco dei cicli...
        /// </summary>
        /// <param name="bInUso"></param>
        public void CaricaElenco(bool bInUso)
        {
            // Uses the culture of the same resource manager that supplies the column captions,
            // upper-cased (for example "it-IT" becomes "IT-IT"), and sets it before the query so
            // the returned list matches the UI language.
            _dtCicli.Lingua = AlnoTia.MDIMainForm.resourceMan.Culture.Name.ToUpper();
            // Assigning DataSource fires InitializeLayout, which looks up IDCICLO, IDMODULO,
            // DESCRI, INUSO, NOME and STRUMENTO by name, so the returned data is expected to
            // contain those columns.
            wt_ElencoCicli.DataSource = _dtCicli.DaiElencoCicli(bInUso);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					// The container owns the icone ImageList, which is created with it; the grid
					// itself is a child control and is released by base.Dispose.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        /// <summary>
        /// Inizializzo..
        /// </summary>
        public pnlCiclo_Elenco()
        {
            InitializeComponent();
            // Created after InitializeComponent, so Connessione can be used only once construction
            // has finished.
            _dtCicli = new DBLibrary.Dati.dtCicli();
        }
        /// <summary>
        /// Runs whenever a data source is bound, after the designer settings, so several of those
        /// are overridden here: flat mode and row selectors are switched back on and band 0 cell
        /// borders become dotted.
        /// </summary>
        private void wt_ElencoCicli_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            UltraGrid _grd = (UltraGrid)sender;
            //
            // Disable UltraGrid built-in themeing.
            //
            _grd.UseOsThemes = DefaultableBoolean.False;
            //
            // Set AllowColSizing property to Free to allow the user to resize columns.
            //
            _grd.DisplayLayout.Override.AllowColSizing = (Infragistics.Win.UltraWinGrid.AllowColSizing)((int)AllowColSizing.Free | (int)AllowColSizing.Synchronized);
            //
            // Set UseFlatMode property to False to disable flat mode borders.
            //
            _grd.UseFlatMode = DefaultableBoolean.False;
            //
            // Per il pulsante dello scroll bar tolgo il flat mode:
            //
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            // Transparent borders and a hand cursor on both scroll bar button directions, keeping
            // the images that the designer gives those buttons.
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            _grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
            //
            // Set RowSelectorWidth to 18 to make the row selector wider then
            // the default.
            //
            e.Layout.Override.RowSelectorWidth = 18;
            //
            // Set the appearance for the header row.
            //
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            // Band 0 headers get a solid dark fill with bold white text, left aligned and
            // vertically centred.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;			
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            //
            // Set row selector appearance.
            //
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = ((System.Int16)(1));
            // An alpha level of 1 leaves the row selector background nearly transparent, while the
            // image alpha below keeps its icon fully visible.
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            // Default selector icon for every row is image 0; the activation handlers switch the
            // active row to image 1 and back.
            e.Layout.Override.RowSelectorAppearance.Image = (int)(0);
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
            //
            // Nel caso il layout del controllo sia dontro a grid verticali
            // visualizzo la griglia con "grid layout style" in cui imposto
            // lo spazio di tutte le righe...
            //
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            // Spacing between rows and cells, with labels to the left of their cells, used when
            // the band is shown in row layout.
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            //
            // Set the default border style for cells in this band to 'Dotted'
            //
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            //
            // Set the default border style for rows in this band to 'Solid'.
            //
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            //
            // Set the default border color for the band to (White) (needed to make flat look)
            //
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            //
            // Set cell appearance for normal cells.
            //
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            // Normal cells get a vertical gradient from the light to the darker grey-blue, with
            // regular black text.
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = ((System.Int16)(0));
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
            //
            // Set cell appearance for selected cell.
            //
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            // Selected cells use the same gradient as normal cells and differ only by bold text.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = ((System.Int16)(0));
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
            //
            // Set cell appearance for active cell.
            //
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            // The active row looks the same as a selected cell, so the row selector icon is what
            // marks it.
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = ((System.Int16)(0));
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;
            //
            // Set cell appearance for rows.
            //
            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            // Transparent row and selected-row backgrounds let the cell gradients show through.
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            //
            // Set cell appearance for selected rows.
            //
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;
            //
            // Set the style of the row selector header.
            //
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            //
            // Set the default color for the row selector header.
            //
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;
            // Enables alpha blending so the alpha levels set above take effect.
            _grd.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Enabled;
            //
            // Set the AllowDelete and AllowAdd properties to False to insure that end user cannot delete or add rows.
            //
            _grd.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            // No rows can be added or deleted here; the designer also turns off editing, so the
            // list is read-only.
            _grd.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            _grd.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            //
            // Nascondo le colonne di contorno...
            //
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["IDCICLO"].Hidden = true;
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["IDMODULO"].Hidden = true;
            //
            // Imposto l'header delle colonne...
            //
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["DESCRI"].Header.Caption = AlnoTia.MDIMainForm.resourceMan.getString("pnlGestCicli_descri", "1Descrizione");
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["INUSO"].Header.Caption = AlnoTia.MDIMainForm.resourceMan.getString("pnlGestCicli_inuso", "1Attivo");
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["NOME"].Header.Caption = AlnoTia.MDIMainForm.resourceMan.getString("pnlGestCicli_nome", "1Nome");
            wt_ElencoCicli.DisplayLayout.Bands[0].Columns["STRUMENTO"].Header.Caption = AlnoTia.MDIMainForm.resourceMan.getString("pnlGestCicli_Strum", "1strume");
        }

        /// <summary>
        /// Puts image 1 on the selector of the newly active row; paired with
        /// grd_BeforeRowDeactivate, which restores image 0 on the row that loses activation.
        /// </summary>
        private void grd_AfterRowActivate(object sender, EventArgs e)
		{
			UltraGrid _grd = (UltraGrid)sender;
			// The active row can be null, for example when no row is active, so the image is set
			// only when one exists.
			if (_grd.ActiveRow != null)
			{
				_grd.ActiveRow.RowSelectorAppearance.Image = 1;  
			}
		}

		private void grd_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UltraGrid _grd = (UltraGrid)sender;
			if (_grd.ActiveRow != null)
			{
				// Resets the row being left to the default image 0 before activation moves
				// elsewhere; the event is never cancelled here.
				_grd.ActiveRow.RowSelectorAppearance.Image = 0;  
			}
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
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn40 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.None, false);
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlCiclo_Elenco));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.wt_ElencoCicli = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoCicli)).BeginInit();
            this.SuspendLayout();
            // 
            // wt_ElencoCicli
            // 
            this.wt_ElencoCicli.Cursor = System.Windows.Forms.Cursors.Default;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_ElencoCicli.DisplayLayout.Appearance = appearance1;
            this.wt_ElencoCicli.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn40.Header.VisiblePosition = 0;
            ultraGridColumn40.Width = 578;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn40});
            this.wt_ElencoCicli.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.wt_ElencoCicli.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.wt_ElencoCicli.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.wt_ElencoCicli.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.wt_ElencoCicli.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoCicli.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoCicli.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoCicli.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.wt_ElencoCicli.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance45.BackColor = System.Drawing.Color.Transparent;
            this.wt_ElencoCicli.DisplayLayout.Override.CardAreaAppearance = appearance45;
            this.wt_ElencoCicli.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.wt_ElencoCicli.DisplayLayout.Override.CellPadding = 3;
            this.wt_ElencoCicli.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;
            appearance46.TextHAlignAsString = "Left";
            this.wt_ElencoCicli.DisplayLayout.Override.HeaderAppearance = appearance46;
            this.wt_ElencoCicli.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance64.BorderColor = System.Drawing.Color.LightGray;
            appearance64.TextVAlignAsString = "Middle";
            this.wt_ElencoCicli.DisplayLayout.Override.RowAppearance = appearance64;
            this.wt_ElencoCicli.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance2.BorderColor = System.Drawing.Color.Black;
            appearance2.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoCicli.DisplayLayout.Override.SelectedRowAppearance = appearance2;
            this.wt_ElencoCicli.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoCicli.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoCicli.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.wt_ElencoCicli.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoCicli.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
			appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.Transparent;
			appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
			appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceHorizontal = appearance4;
			appearance5.BackColor = System.Drawing.Color.Transparent;
			appearance5.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
			appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceVertical = appearance5;
			appearance6.BorderColor = System.Drawing.Color.Black;
			appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
			appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceHorizontal = appearance6;
			appearance7.BorderColor = System.Drawing.Color.Black;
			appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
			appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceVertical = appearance7;
			appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
			appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceHorizontal = appearance8;
			appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
			appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceVertical = appearance9;
            this.wt_ElencoCicli.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.wt_ElencoCicli.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.wt_ElencoCicli.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoCicli.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoCicli.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.wt_ElencoCicli.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoCicli.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_ElencoCicli.ImageList = this.icone;
            this.wt_ElencoCicli.Location = new System.Drawing.Point(0, 0);
            this.wt_ElencoCicli.Name = "wt_ElencoCicli";
            this.wt_ElencoCicli.Size = new System.Drawing.Size(580, 268);
            this.wt_ElencoCicli.TabIndex = 4;
            this.wt_ElencoCicli.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.wt_ElencoCicli.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoCicli.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoCicli.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoCicli_InitializeLayout);
            this.wt_ElencoCicli.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivate);
            this.wt_ElencoCicli.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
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
            // pnlCiclo_Elenco
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.wt_ElencoCicli);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "pnlCiclo_Elenco";
            this.Size = new System.Drawing.Size(580, 268);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoCicli)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
#endregion
