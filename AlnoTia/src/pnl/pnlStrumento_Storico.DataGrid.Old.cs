/*
 * Event handlers for an Infragistics UltraGrid that shows history as a parent band with an
 * optional child band, plus print-preview setup for this grid and a second one. The layout handler
 * styles both bands, hides key columns and picks the DATA editor. The row handlers choose an
 * editor and text colour for each child row, based on fields read from its parent row, and move
 * each row's selector image between indices 0–3 as rows are activated, expanded or collapsed. The
 * handlers share the panel's `_conn`, `_sDescriStrumento`, `wt_ElencoGrandezze` and
 * `GetEditorsValueList`. Almost every step checks whether the layout has more than one band,
 * because a single-band grid gets a reduced setup.
 */
namespace AlnoTia.pnl {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using Infragistics.Win.UltraWinExplorerBar;
	using Infragistics.Win.UltraWinGrid;
	using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using DBLibrary.Connessione;

    public partial class pnlStrumento_Storico : wt_panel {

        /// <summary>
        /// Runs when the grid builds its layout. It applies one visual theme to band 0, repeats it
        /// for band 1 when there is one, and then either configures the parent/child columns or,
        /// for a single band, hides the column headers.
        /// </summary>
        private void wt_ElencoDati_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {
            // The cast assumes the handler is only wired to an UltraGrid; any other sender would
            // throw InvalidCastException before any styling is applied.
            Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            // OS theming is switched off so that the explicit colours, borders and cursors set
            // below are drawn instead of the system's themed look.
            grid.UseOsThemes = DefaultableBoolean.False;
            // Impostazioni grafiche
            grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            grid.UseFlatMode = DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand; // 256.226 (Cursori del Mouse per l'AD)
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand; // 256.226 (cursori Mouse per l'AD)
            // The row selector is 18 pixels wide. Image index 0 is its starting picture; the row
            // and expand/collapse handlers later switch it among indices 0, 1, 2 and 3 of the
            // grid's image list.
            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;
            // Band 0 rows get 5 pixels of space above them and 2 pixels between cells with no
            // padding, so each cell stands as a separate inset box.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Bottom;          // TRICKO per GROUP HEADER
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.InsetSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            // Cells are filled with a vertical gradient from RGB 207,212,215 at the top to
            // 173,182,187 at the bottom, with black, non-bold, left-aligned, vertically centred
            // text.
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // Selected cells reuse the normal cell gradient and colours; only the bold font
            // differs, so a selection shows as bold text rather than a colour change.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            // The active row uses the same gradient and bold text as a selected cell, so active
            // and selected cells look alike.
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // Row and selected-row backgrounds and borders are transparent, so the visible fill
            // comes only from the cell appearance and selecting a row does not paint over it.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            
            // The row selector header shows the column chooser button. Its background is RGB
            // 173,182,187, the same as the bottom of the cell gradient.
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // se presenti, formatto i figli
            if (e.Layout.Bands.Count > 1) {
                // Dark headers (RGB 81,94,102, bold white, left-aligned) are set only when a child
                // band exists; a single-band grid keeps the default header look and has its
                // headers hidden at the end.
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
                // Header transparency is also set at layout level, so it reaches every band and
                // not only the two configured by index.
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;

                // Band 1 receives exactly the same spacing, borders and cell, selected-cell,
                // active-row and row appearances as band 0; a change to one band's look has to be
                // made in both places to keep them matching.
                e.Layout.Bands[1].Override.RowSpacingBefore = 5;
                e.Layout.Bands[1].Override.CellSpacing = 2;
                e.Layout.Bands[1].Override.CellPadding = 0;
                e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Bottom;      // TRICKO per GROUP HEADER
                e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
                e.Layout.Bands[1].Override.BorderStyleCell = UIElementBorderStyle.InsetSoft;
                e.Layout.Bands[1].Override.BorderStyleRow = UIElementBorderStyle.None;
                e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[1].Override.CellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.CellAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

                e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
                
                // Re-applies the same layout-wide row selector header settings already set before
                // the band check.
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            }
            
            // The data source must supply these column names in each band. The parent columns TIPO
            // and DECIMALI and the child column STATO are hidden from view but are still read by
            // InitializeRow to choose editors and colours.
            if (e.Layout.Bands.Count > 1) {
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[0].Columns["TIPO"].Hidden = true;
                e.Layout.Bands[0].Columns["IDVAR"].Hidden = true;
                e.Layout.Bands[0].Columns["IDDESCRI"].Hidden = true;
                e.Layout.Bands[0].Columns["DECIMALI"].Hidden = true;

                e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[1].Columns["IDDESCRI"].Hidden = true;
                e.Layout.Bands[1].Columns["STATO"].Hidden = true;

                // Captions come from the resource manager by key, each call also passing an
                // Italian text as its second argument.
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                e.Layout.Bands[1].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                e.Layout.Bands[1].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogValore", "Valore");

                // The DATA column editor is found by exact text match in the editors value list.
                // When "Date & Time" is absent, FindStringExact returns -1 and the column's Editor
                // is set to null.
                string sNomeEditor;
                sNomeEditor = "Date & Time";
                ValueList vlEditor;
                vlEditor = GetEditorsValueList();
                int iIndex;
                iIndex = vlEditor.FindStringExact(sNomeEditor);
                EmbeddableEditorBase edItemEditor1;

                edItemEditor1 = null;
                if (iIndex >= 0) {
                    // Each value list item carries its editor instance in Tag; the cast requires
                    // that object to be an EmbeddableEditorBase.
                    edItemEditor1 = (EmbeddableEditorBase)vlEditor.ValueListItems[iIndex].Tag;
                }
                e.Layout.Bands[1].Columns["DATA"].Editor = edItemEditor1;
            } else {
               // With only one band there is nothing to group under headers, so the column headers
               // are hidden entirely.
               e.Layout.Bands[0].ColHeadersVisible = false;
            }
        }

        private void wt_ElencoDati_InitializeLogicalPrintPage(object sender, Infragistics.Win.UltraWinGrid.CancelableLogicalPrintPageEventArgs e) {
        }

        /// <summary>
        /// Builds the print header from the first row of the company table. For example NOME "X",
        /// INDIRIZZO "Y", CAP "1", CITTA "Z" and PROVINCIA "W" give "X Y 1 Z W", followed by a line
        /// break and the instrument description. If the table has no rows, the header stays empty
        /// and the description is left out too.
        /// </summary>
        private void wt_ElencoDati_InitializePrintPreview(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintPreviewEventArgs e) {
            DBLibrary.Dati.dtAzienda daoAzienda = new DBLibrary.Dati.dtAzienda(_conn);
            System.Data.DataTable dt = daoAzienda.Accedi();

            string stesta = "";
            if (dt.Rows.Count > 0)
            {
                stesta = dt.Rows[0]["NOME"].ToString() + " " + dt.Rows[0]["INDIRIZZO"].ToString() + " " + dt.Rows[0]["CAP"].ToString() + " " + dt.Rows[0]["CITTA"].ToString() + " " + dt.Rows[0]["PROVINCIA"].ToString();
                stesta += "\n\r" + _sDescriStrumento;
            }

            // The printout is scaled so the grid's full width fits one page across. The header is
            // 40 units high, 14 point, centred, with a dashed border.
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
            e.DefaultLogicalPageLayoutInfo.PageHeader = stesta;
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Dashed;
            // The footer is right-aligned and italic; the <#> token in "Page <#>" is replaced with
            // the page number when printing.
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Dashed;
            // Clipping is forced on, so cell content that overflows its cell is clipped on the
            // printed page.
            e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes;
            e.PrintDocument.DocumentName = "Document Name";
        }

        /// <summary>
        /// Same print-preview setup as for wt_ElencoDati, applied to the events grid; the two
        /// handlers hold identical code and must be changed together to keep the printouts
        /// consistent.
        /// </summary>
        private void wt_ElencoEventi_InitializePrintPreview(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintPreviewEventArgs e) {
            DBLibrary.Dati.dtAzienda daoAzienda = new DBLibrary.Dati.dtAzienda(_conn);
            System.Data.DataTable dt = daoAzienda.Accedi();

            string stesta = "";
            if (dt.Rows.Count > 0) {
                stesta = dt.Rows[0]["NOME"].ToString() + " " + dt.Rows[0]["INDIRIZZO"].ToString() + " " + dt.Rows[0]["CAP"].ToString() + " " + dt.Rows[0]["CITTA"].ToString() + " " + dt.Rows[0]["PROVINCIA"].ToString();
                stesta += "\n\r" + _sDescriStrumento;
            }

            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
            e.DefaultLogicalPageLayoutInfo.PageHeader = stesta;
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Dashed;
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Dashed;
            e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes;
            e.PrintDocument.DocumentName = "Document Name";
        }

        /// <summary>
        /// Runs for every row as it is initialised. Parent rows only get selector image 3. Child
        /// rows get a VALORE editor chosen from the parent's TIPO and DECIMALI fields and a text
        /// colour chosen from their own STATO value.
        /// </summary>
        private void wt_ElencoDati_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e) {
            Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            // Rows are told apart by comparing their band with the layout's bands; in a
            // single-band grid every row matches band 0.
            if(e.Row.Band == grid.DisplayLayout.Bands[0]) {
                e.Row.RowSelectorAppearance.Image = 3;	
            } else {
                // The count check keeps Bands[1] from being indexed when the layout has only one
                // band.
                if (grid.DisplayLayout.Bands.Count > 1 && e.Row.Band == grid.DisplayLayout.Bands[1]) {

                    string sNomeEditor;
                    // The editor name starts as the parent's TIPO text. Only "P" is refined: with
                    // DECIMALI "S" it becomes "DECIMALI", with "N" it becomes "NODECIMALI", and
                    // with any other DECIMALI text it stays "P". Every other TIPO is looked up
                    // unchanged.
                    sNomeEditor = e.Row.ParentRow.Cells["TIPO"].Text;
                    if (sNomeEditor == "P" && e.Row.ParentRow.Cells["DECIMALI"].Text=="S" ) sNomeEditor="DECIMALI";
                    if (sNomeEditor == "P" && e.Row.ParentRow.Cells["DECIMALI"].Text=="N" ) sNomeEditor="NODECIMALI";
                    
                    ValueList vlEditor;
                    vlEditor = GetEditorsValueList();
                    int iIndex;
                    // When no item matches the name, iIndex is -1 and the VALORE cell's Editor is
                    // set to null.
                    iIndex = vlEditor.FindStringExact(sNomeEditor);
                    EmbeddableEditorBase edItemEditor1;
                    edItemEditor1 = null;
                    if (iIndex >= 0) {
                        edItemEditor1 = (EmbeddableEditorBase)vlEditor.ValueListItems[iIndex].Tag;
                    }

                    e.Row.Cells["VALORE"].Editor = edItemEditor1;
                    // STATO chooses the text colour: DBNull gives Black, "2" Gray, "21"
                    // DodgerBlue, "22" Red, "ES" DarkRed, and any other value Green. For example
                    // STATO 21 gives DodgerBlue, and STATO "5" gives Green.
                    e.Row.Appearance.ForeColor = e.Row.Cells["STATO"].Value == System.DBNull.Value ? Color.Black : e.Row.Cells["STATO"].Value.ToString() == "2" ? Color.Gray : e.Row.Cells["STATO"].Value.ToString() == "21" ? Color.DodgerBlue : e.Row.Cells["STATO"].Value.ToString() == "22" ? Color.Red: e.Row.Cells["STATO"].Value.ToString()=="ES" ? Color.DarkRed:Color.Green;
                }
            }
        }

        /// <summary>
        /// When a child-band row becomes active, its selector switches to image 1.
        /// BeforeRowDeactivate sets it back to 0, so only the current child row shows image 1;
        /// parent rows are left unchanged.
        /// </summary>
        private void wt_ElencoDati_AfterRowActivate(object sender, System.EventArgs e) {
            Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (grid.DisplayLayout.Bands.Count > 1) {
                if (grid.ActiveRow != null) {
                    if (grid.ActiveRow.Band == grid.DisplayLayout.Bands[1]) {
                        grid.ActiveRow.RowSelectorAppearance.Image = 1;	
                    }
                }
            }
        }

        /// <summary>
        /// Collapsing restores image 3, the same index InitializeRow gives parent rows, while
        /// expanding sets image 2, so the selector reflects the row's expanded state.
        /// </summary>
        private void wt_ElencoDati_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e) {
            e.Row.RowSelectorAppearance.Image = 3;	
        }

        /// <summary>
        /// On expansion, also sets a VALORE editor on each child. Parent TIPO "I", "A" or "O"
        /// selects "True/False Checkbox", and any other TIPO selects "Double". This assignment and
        /// the one in InitializeRow target the same cell, so whichever runs last decides the
        /// editor.
        /// </summary>
        private void wt_ElencoDati_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e) {
            e.Row.RowSelectorAppearance.Image = 2;	

            // Children are walked from the first child through next siblings until GetSibling
            // returns null, so every direct child of the expanded row is visited once.
            for (UltraGridRow child = e.Row.GetChild(ChildRow.First); child != null; child = child.GetSibling(SiblingRow.Next)) {
                // Any exception while handling a child is caught and ignored, and the loop moves
                // on to the next sibling.
                try {
                    // All children share one parent, so if that parent lacks a TIPO cell the check
                    // fails for the first child and break ends the whole loop.
                    if (!child.ParentRow.Cells.Exists("TIPO")) break;   // Evito di fare delle inutili operazioni se il gruppo è vuoto
                    string sNomeEditor;
                    sNomeEditor = child.ParentRow.Cells["TIPO"].Text == "I" || child.ParentRow.Cells["TIPO"].Text == "A" || child.ParentRow.Cells["TIPO"].Text == "O" ? "True/False Checkbox" : "Double";
                    ValueList vlEditor;
                    vlEditor = GetEditorsValueList();
                    int iIndex;
                    iIndex = vlEditor.FindStringExact(sNomeEditor);
                    EmbeddableEditorBase edItemEditor1;
                    edItemEditor1 = null;
                    if (iIndex >= 0) {
                        edItemEditor1 = (EmbeddableEditorBase)vlEditor.ValueListItems[iIndex].Tag;
                    }

                    child.Cells["VALORE"].Editor = edItemEditor1;
                } catch {
                }
            }
        }

        /// <summary>
        /// Resets the outgoing active child row's selector to image 0 before activation moves to
        /// another row, undoing the image 1 set in AfterRowActivate.
        /// </summary>
        private void wt_ElencoDati_BeforeRowDeactivate(object sender, CancelEventArgs e) {
            Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (grid.DisplayLayout.Bands.Count > 1) {
                if (grid.ActiveRow != null) {
                    if (grid.ActiveRow.Band == grid.DisplayLayout.Bands[1]) {
                        grid.ActiveRow.RowSelectorAppearance.Image = 0;	
                    }
                }
            }
        }

        /// <summary>
        /// Reads the layout from the wt_ElencoGrandezze field rather than from sender. Parent rows
        /// get image 3 only when a child band exists; every other row, including all rows of a
        /// single-band grid, gets image 0.
        /// </summary>
        private void wt_ElencoGrandezze_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e) {
            if (e.Row.Band == wt_ElencoGrandezze.DisplayLayout.Bands[0] && wt_ElencoGrandezze.DisplayLayout.Bands.Count > 1) {
                e.Row.RowSelectorAppearance.Image = 3;	// otteniamo l'icona freccia bianca con punto verde
            } else {
                e.Row.RowSelectorAppearance.Image = 0;
            }
        }

    }
}
