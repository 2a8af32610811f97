/*
 * Styles and drives two grids on this panel, wt_ElencoDati and wt_ElencoGrandezze, and sets up
 * print previews for wt_ElencoDati and wt_ElencoEventi. When wt_ElencoDati's layout is built, both
 * bands get the same grey cell look, key columns are hidden, and the DATA column gets an editor.
 * InitializeRow then gives each child row a VALORE editor, chosen from its parent row's TIPO and
 * DECIMALI cells, and a text colour from its own STATO cell. Every editor comes from the same
 * lookup: the exact item text in the list from GetEditorsValueList, with the editor taken from
 * that item's Tag. Row events only switch the row selector's image index, and both previews build
 * the same page header from the first dtAzienda row plus _sDescriStrumento.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using DBLibrary;
using DBLibrary.Dati;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Storico : AlnoTia.pnl.wt_panel
	{
        /// <summary>
        /// Runs when the grid builds its layout, so this styling is in place before rows are drawn.
        /// Band 1 styling, column hiding, captions and the DATA editor are applied only when the
        /// data gives the grid a second band; with one band, band 0 just loses its column headers.
        /// </summary>
        private void wt_ElencoDati_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
            // The grid is taken from sender rather than a field, so the handler works on whichever
            // UltraGrid raises the event.
            UltraGrid g = (UltraGrid)sender;

            // disable OS themes for the grid
            g.UseOsThemes = DefaultableBoolean.False;

            // enable column resizing
            g.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;

            g.UseFlatMode = DefaultableBoolean.False;

            //Set the scrollbar button colors
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            // Layout-wide row selector settings. Image = 0 is the image index every row starts
            // with until InitializeRow or the activation, expand and collapse handlers change it.
            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Opaque ;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;

            #region Banda 0
            // Band 0 leaves space before each row and between cells, so each cell's raised soft
            // border and gradient stand apart.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;

            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            // Cells fill with a vertical gradient from the lighter grey (207,212,215) at the top
            // to the darker grey (173,182,187) at the bottom.
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // Selected cells reuse the plain cell colours and only turn the text bold, so
            // selection changes the text weight, not the colour.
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

            // The active row follows the same rule: the same gradient as plain cells, with bold
            // text.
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

            // Row-level background and borders are transparent, so only the per-cell gradient and
            // raised border show around each cell.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent; ;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent; ;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent; ;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // Draws the row selector header as its own element, in the darker grey of the
            // gradient.
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            #endregion

            // Runs only when a child band exists. Band 1 copies band 0's cell, selection and
            // active-row look value for value, so a colour changed in one band must also be
            // changed in the other to keep parent and child rows alike.
            if (e.Layout.Bands.Count > 1)
            {
                #region Banda 0
                // Band 0 headers get a flat dark fill (both gradient colours equal) with white,
                // bold, left-aligned text.
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
                #endregion
                #region Banda 1
                // Child band headers use exactly the same dark fill and white bold text as band 0.
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

                // A layout-wide header setting, which applies to any band that does not set its
                // own.
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;

                e.Layout.Bands[1].Override.RowSpacingBefore = 5;
                e.Layout.Bands[1].Override.CellSpacing = 2;
                e.Layout.Bands[1].Override.CellPadding = 0;

                e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Left;
                e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

                e.Layout.Bands[1].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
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

                e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent; ;
                e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent; ;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent; ;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

                // These repeat the row selector header values already set before this block, so
                // the result is the same with one band or two.
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
                #endregion
            }

            #region Banda 0
            // Columns are hidden, not removed, so InitializeRow can still read TIPO and DECIMALI
            // from a parent row through ParentRow.Cells.
            if (e.Layout.Bands.Count > 1)
            {
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[0].Columns["TIPO"].Hidden = true;
                e.Layout.Bands[0].Columns["IDVAR"].Hidden = true;
                e.Layout.Bands[0].Columns["IDDESCRI"].Hidden = true;
                e.Layout.Bands[0].Columns["DECIMALI"].Hidden = true;

                #region Banda 1
                // The child band hides STATO from view, but InitializeRow still reads it to colour
                // each row.
                e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[1].Columns["IDDESCRI"].Hidden = true;
                e.Layout.Bands[1].Columns["STATO"].Hidden = true;
                // Captions come from MDIMainForm.resourceMan by key. Band 0's DESCRI caption is
                // set inside this two-band branch, so a one-band grid never gets it.
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                e.Layout.Bands[1].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                e.Layout.Bands[1].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogValore", "Valore");                

                // Imposto cella "DATA" come DateTimeEditor
                String key = "Date & Time";
                // The lookup matches the exact item text "Date & Time" and takes the editor from
                // that item's Tag. If no item matches, iIndex is negative and DATA's editor is set
                // to null.
                ValueList ddlEditorList = GetEditorsValueList();
                int iIndex = ddlEditorList.FindStringExact(key);
                EmbeddableEditorBase embeddableEditor = null;
                if (iIndex >= 0)
                {
                    embeddableEditor = (EmbeddableEditorBase)((SubObjectBase)(ddlEditorList.ValueListItems[iIndex])).Tag;
                }
                e.Layout.Bands[1].Columns["DATA"].Editor = embeddableEditor;
                #endregion
            }
            else
            {
                // With a single band, no columns are hidden and no captions are set. Only the
                // header row is turned off.
                e.Layout.Bands[0].ColHeadersVisible = false;
            }
            #endregion
        }

        private void wt_ElencoDati_InitializeLogicalPrintPage(object sender, CancelableLogicalPrintPageEventArgs e)
        {
        }

        /// <summary>
        /// Runs each time a preview opens and queries dtAzienda again through _conn. Only the first
        /// row is used. NOME, INDIRIZZO, CAP, CITTA and PROVINCIA are joined with single spaces,
        /// and _sDescriStrumento follows after "\n\r". If the table is empty, the header stays ""
        /// and the description is left out too.
        /// </summary>
        private void wt_ElencoDati_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
        {
            DataTable dtAzienda = new dtAzienda(_conn).Accedi();
            String sIntestazione = "";
            if (dtAzienda.Rows.Count > 0)
            {
                // Joining an object with a string calls ToString(), so a DBNull field adds nothing
                // but its spaces remain. For example, five fields N, I, C, T, P give "N I C T P",
                // and with CITTA null they give "N I C  P".
                sIntestazione = dtAzienda.Rows[0]["NOME"] + " " + dtAzienda.Rows[0]["INDIRIZZO"] + " " + dtAzienda.Rows[0]["CAP"] + " " + dtAzienda.Rows[0]["CITTA"] + " " + dtAzienda.Rows[0]["PROVINCIA"];
                sIntestazione = sIntestazione + "\n\r" + _sDescriStrumento;
            }
            // Stampa tutte le colonne su 1 pagina
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;

            // Intestazione documento
            e.DefaultLogicalPageLayoutInfo.PageHeader = sIntestazione;
            // The header band is 40 units high, with centred 14-point text and a solid border. Two
            // lines of header text must fit in that height.
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Solid;

            // Piè di pagina
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            // In an UltraGrid print footer, "<#>" is replaced by the page number, so pages read
            // "Page 1", "Page 2" and so on, right-aligned in italics inside a solid border.
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Solid;

            // Tronca i valori che si allargano su più di 1 pagina
            e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes;

            // Document name
            e.PrintDocument.DocumentName = "Document Name";
        }

        /// <summary>
        /// Gives wt_ElencoEventi exactly the same header, footer, fit-to-width and clipping as
        /// wt_ElencoDati's preview. A layout change made in one handler must be repeated in the
        /// other for the printouts to match.
        /// </summary>
        private void wt_ElencoEventi_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
        {
            DataTable dtAzienda = new dtAzienda(_conn).Accedi();
            String sIntestazione = "";
            if (dtAzienda.Rows.Count > 0)
            {
                sIntestazione = dtAzienda.Rows[0]["NOME"] + " " + dtAzienda.Rows[0]["INDIRIZZO"] + " " + dtAzienda.Rows[0]["CAP"] + " " + dtAzienda.Rows[0]["CITTA"] + " " + dtAzienda.Rows[0]["PROVINCIA"];
                sIntestazione = sIntestazione + "\n\r" + _sDescriStrumento;
            }
            // Stampa tutte le colonne su 1 pagina
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;

            // Intestazione documento
            e.DefaultLogicalPageLayoutInfo.PageHeader = sIntestazione;
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Solid;

            // Piè di pagina
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Solid;

            // Tronca i valori che si allargano su più di 1 pagina
            e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes;

            // Document name
            e.PrintDocument.DocumentName = "Document Name";
        }

        /// <summary>
        /// Runs for each row as the grid creates or refreshes it. Parent rows get image 3. Child
        /// rows get a VALORE editor and a text colour, both taken from cell values.
        /// </summary>
        private void wt_ElencoDati_InitializeRow(object sender, InitializeRowEventArgs e)
		{
            UltraGrid g = (UltraGrid)sender;
            // Bands are compared by reference. The Count check below keeps a one-band grid from
            // indexing Bands[1].
            if (e.Row.Band == g.DisplayLayout.Bands[0])
            {
                e.Row.RowSelectorAppearance.Image = 3;
            }
            else if (g.DisplayLayout.Bands.Count > 1 && e.Row.Band == g.DisplayLayout.Bands[1])
            {
                #region Banda 2
                // Imposto la cella "Valore" in base alla grandezza misurata
                String key = e.Row.ParentRow.Cells["TIPO"].Text;

                // The key starts as the parent's TIPO text. For "P", the parent's DECIMALI
                // decides: "S" gives key "DECIMALI" and "N" gives "NODECIMALI". Any other DECIMALI
                // text leaves "P", and any other TIPO, such as "I", is looked up as it stands.
                if (key == "P" && e.Row.ParentRow.Cells["DECIMALI"].Text == "S")
                {
                    key = "DECIMALI";
                }
                else if (key == "P" && e.Row.ParentRow.Cells["DECIMALI"].Text == "N")
                {
                    key = "NODECIMALI";
                }

                // The list is fetched again for every row. A key with no exactly matching item
                // leaves the editor null for this row's VALORE cell.
                ValueList ddlEditorList = GetEditorsValueList();
                int iIndex = ddlEditorList.FindStringExact(key);
                EmbeddableEditorBase embeddableEditor = null;
                if (iIndex >= 0)
                {
                    embeddableEditor = (EmbeddableEditorBase)((SubObjectBase)(ddlEditorList.ValueListItems[iIndex])).Tag;
                }
                // After the editor is set, a chained conditional colours the whole row's text by
                // STATO: DBNull gives black, "2" gray, "21" DodgerBlue, "22" red and "ES" DarkRed.
                // Any other value, for example "5", falls through to green. Values are compared as
                // ToString() text, so a numeric 21 matches "21" too.
                e.Row.Cells["VALORE"].Editor = embeddableEditor;

                // Imposto il colore in base allo stato del dispositivo
                e.Row.Appearance.ForeColor = 
                    e.Row.Cells["STATO"].Value == DBNull.Value ? Color.Black :
                    e.Row.Cells["STATO"].Value.ToString() == "2" ? Color.Gray :
                    e.Row.Cells["STATO"].Value.ToString() == "21" ? Color.DodgerBlue :
                    e.Row.Cells["STATO"].Value.ToString() == "22" ? Color.Red :
                    e.Row.Cells["STATO"].Value.ToString() == "ES" ? Color.DarkRed :
                    Color.Green;
                #endregion
            }
        }

        /// <summary>
        /// Only child band rows get image 1 when activated, so parent rows keep the 2 or 3 set by
        /// expand and collapse. ActiveRow is checked for null because activation can leave no
        /// active row.
        /// </summary>
        private void wt_ElencoDati_AfterRowActivate(object sender, EventArgs e)
		{
            UltraGrid g = (UltraGrid)sender;

            if (g.DisplayLayout.Bands.Count > 1 && g.ActiveRow != null && g.ActiveRow.Band == g.DisplayLayout.Bands[1])
                g.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Collapsing sets image 3, the same index InitializeRow gives parent rows, so a collapsed
        /// parent looks like one never expanded.
        /// </summary>
        private void wt_ElencoDati_AfterRowCollapsed(object sender, RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 3;
		}

		/// <summary>
		/// Expanding sets image 2, then walks the children from first to last and assigns each
		/// VALORE editor again.
		/// </summary>
		private void wt_ElencoDati_AfterRowExpanded(object sender, RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;

            // GetChild(First) and then GetSibling(Next) visit each direct child once and stop when
            // null is returned. A row with no children skips the loop.
            for (UltraGridRow row = e.Row.GetChild(ChildRow.First); row != null; row = row.GetSibling(SiblingRow.Next))
            {
                // Any exception raised for one child is caught and ignored, and the loop moves on
                // to the next sibling. One failing row leaves the other rows' editors as they
                // were.
                try
                {
                    // All siblings share the same parent, so if that parent has no TIPO cell none
                    // of them can use it, and the walk stops.
                    if (!row.ParentRow.Cells.Exists("TIPO"))
                        break;
                    
                    // Imposto la cella valore
                    String key = row.ParentRow.Cells["TIPO"].Text == "I" || row.ParentRow.Cells["TIPO"].Text == "A" || row.ParentRow.Cells["TIPO"].Text == "O" ? "True/False Checkbox" : "Double";
                    ValueList ddlEditorList = GetEditorsValueList();
                    int iIndex = ddlEditorList.FindStringExact(key);
                    EmbeddableEditorBase embeddableEditor = null;
                    if (iIndex >= 0)
                    {
                        embeddableEditor = (EmbeddableEditorBase)((SubObjectBase)(ddlEditorList.ValueListItems[iIndex])).Tag;
                    }
                    row.Cells["VALORE"].Editor = embeddableEditor;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fires before the active row changes. A child row goes back to image 0 before the next
        /// row gets image 1 in AfterRowActivate, so only the current child shows 1.
        /// </summary>
        private void wt_ElencoDati_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid g = (UltraGrid)sender;

            if (g.DisplayLayout.Bands.Count > 1 && g.ActiveRow != null && g.ActiveRow.Band == g.DisplayLayout.Bands[1])
                g.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Uses the wt_ElencoGrandezze field rather than sender. Band 0 rows get image 3 only when
        /// a child band exists; every other row, including every row of a one-band grid, gets 0.
        /// </summary>
        private void wt_ElencoGrandezze_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row.Band == wt_ElencoGrandezze.DisplayLayout.Bands[0] && wt_ElencoGrandezze.DisplayLayout.Bands.Count > 1)
            {
                e.Row.RowSelectorAppearance.Image = 3;
            }
            else
            {
                e.Row.RowSelectorAppearance.Image = 0;
            }
        }

        /// <summary>
        /// Unlike wt_ElencoDati, any active row gets image 1 here, whether it is a parent or a
        /// child.
        /// </summary>
        private void wt_ElencoGrandezze_AfterRowActivate(object sender, EventArgs e)
        {
            if (wt_ElencoGrandezze.ActiveRow != null)
                    wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// A collapsed row goes back to image 3, the same index InitializeRow gives parent rows in
        /// a two-band grid.
        /// </summary>
        private void wt_ElencoGrandezze_AfterRowCollapsed(object sender, RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 3;
        }

    }
}
