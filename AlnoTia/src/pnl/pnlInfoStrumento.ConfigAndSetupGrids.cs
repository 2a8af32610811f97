/*
 * Configures and guards the two instrument grids on this panel: a configuration grid
 * (grdConfigStrum) and a setup grid (grdSetupStrum). For the configuration grid, the
 * InitializeLayout handler styles the grid, shows only the columns that have a positive width in
 * _colWidthConfig, gives RITARDO_ALLARME an integer editor and binds TIPO to a fixed A/I/Z/O list.
 * BeforeEnterEditMode and CellListSelect then veto edits the rules forbid, and AfterCellUpdate
 * marks the panel as changed. For the setup grid, the layout takes its column widths from the
 * configuration grid's current width, and InitializeRow picks a cell editor for each row from
 * GetEditorsValueList. Several scroll, resize and deactivate events hide the floating
 * grdSpinEditor, whose value reaches the active cell only while it is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using DBLibrary;
using BLLibrary;
using System.ComponentModel;
using System.Drawing.Printing;

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : wt_panel
	{
        #region GRIGLIA

        /// <summary>
        /// Builds the whole look and column setup of grdConfigStrum whenever the grid creates its
        /// layout. The style part goes through the sender cast, while the column part goes through
        /// the grdConfigStrum field, so both parts act on the same grid only while this handler is
        /// wired to grdConfigStrum alone.
        /// </summary>
        private void grdConfigStrum_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            #region stile griglia
            UltraGrid grd = (UltraGrid)sender;
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;

            // Synchronized sizing keeps a column's width the same across bands when the user drags
            // it.
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;


            // The setup grid's layout handler sets this same value on its own layout, but only
            // after it has already read the width for its column calculation.
            e.Layout.Override.RowSelectorWidth = 18;

            // BackColor and BackColor2 are equal, so any header gradient renders as a flat dark
            // colour under the white bold text.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            // Row selectors get a transparent background, so only their glyphs show over the
            // cells' gradient.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            // posiziona le label con il controllo interno al layout
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            // In row-layout mode, column labels are drawn to the left of their cells as separate
            // elements instead of inside the cell area.
            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

            // cella non ricoperta dal controllo interno al layout
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;

            // Every cell gets a vertical gradient from the lighter grey down to the darker grey
            // set on the next line.
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Selected cells and the active row below reuse exactly the normal cell colours and
            // change only FontData.Bold to True, so selection is shown by bold text alone.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Plain and selected rows are fully transparent, so the cell gradient is all the user
            // sees behind the text.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;

            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            grdConfigStrum.DisplayLayout.Appearance.ImageBackgroundOrigin = Infragistics.Win.ImageBackgroundOrigin.Container;
            grdConfigStrum.DisplayLayout.Appearance.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            // Standard alpha blending is what the UseAlphaLevel and Transparent settings above
            // depend on to be drawn blended.
            grdConfigStrum.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
            #endregion

            #region layout griglia
            // Rows can be neither added nor deleted; the user can only change values in rows the
            // data source already holds.
            grdConfigStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdConfigStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

            grdConfigStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

            grdConfigStrum.Cursor = Cursors.Default;

            #region colonne
            // Each column key is looked up in _colWidthConfig. A missing key or a width of zero or
            // less hides the column, and a positive width both sizes the column and takes its
            // caption from _colMap. For example, an entry of 120 shows the column 120 pixels wide
            // with its mapped caption, while an entry of 0 hides it.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
            {
                // The try is inside the loop, so a failing column (for example a failed cast or
                // lookup) shows its message and the loop goes on with the next column. If only the
                // caption step fails, the width may already be applied.
                try
                {
                    if (_colWidthConfig.Contains(e.Layout.Bands[0].Columns[i].Key))
                    {
                        // The stored value is cast to int before comparing, so each entry must
                        // hold a boxed int; anything else throws and is reported by the catch
                        // below.
                        if ((int)_colWidthConfig[e.Layout.Bands[0].Columns[i].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[i].Width = (int)_colWidthConfig[e.Layout.Bands[0].Columns[i].Key];
                            e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
                        }
                        else
                        {
                            e.Layout.Bands[0].Columns[i].Hidden = true;
                        }
                    }
                    else
                    {
                        e.Layout.Bands[0].Columns[i].Hidden = true;
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }

            string strValueListEditorIntero;
            Infragistics.Win.ValueList cmbEditorsIntero;

            strValueListEditorIntero = "Integer";
            // Items in the editors list are matched by their display text, and each item's Tag
            // holds the editor instance. FindStringExact returns -1 when no item reads exactly
            // "Integer".
            cmbEditorsIntero = this.GetEditorsValueList();
            int i2 = cmbEditorsIntero.FindStringExact(strValueListEditorIntero);
            Infragistics.Win.EmbeddableEditorBase vEditoreIntero = null;
            // When there is no match, vEditoreIntero stays null, and that null is what gets
            // assigned to the column's Editor on the next step.
            if (i2 >= 0)
            {
                vEditoreIntero = (Infragistics.Win.EmbeddableEditorBase)cmbEditorsIntero.ValueListItems[i2].Tag;
            }
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = vEditoreIntero;
            // This goes through the grdConfigStrum field rather than e.Layout; both refer to the
            // same layout while this handler serves grdConfigStrum.
            this.grdConfigStrum.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The list is built only when TIPO has none yet, so a later layout pass on a column
            // that already has its list does not add another "VL1" entry.
            if (e.Layout.Bands[0].Columns["TIPO"].ValueList == null)
            {
                Infragistics.Win.ValueList vl = this.grdConfigStrum.DisplayLayout.ValueLists.Add("VL1");
                // The first argument of each item is the value stored in the data, and the second
                // is the localized text shown. Their order matters, because CellListSelect treats
                // index 3, the "O" item, as forbidden.
                vl.ValueListItems.Add("A", MDIMainForm.resourceMan.getString("", "Allarme"));
                vl.ValueListItems.Add("I", MDIMainForm.resourceMan.getString("", "Stato"));
                vl.ValueListItems.Add("Z", MDIMainForm.resourceMan.getString("", "Inattivo"));
                vl.ValueListItems.Add("O", MDIMainForm.resourceMan.getString("", "Uscita"));
                e.Layout.Bands[0].Columns["TIPO"].ValueList = vl;
                // DropDownList limits the cell to these four items, so no free text can be typed
                // into TIPO.
                e.Layout.Bands[0].Columns["TIPO"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            }
            #endregion

            #endregion

        }

        /// <summary>
        /// Cancels entry into edit mode for cells the rules keep read-only. Setting e.Cancel leaves
        /// the cell showing its value but not editable.
        /// </summary>
        private void grdConfigStrum_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGridCell cellActive = grdConfigStrum.ActiveCell;

            if (cellActive == null)
            {
                return;
            }

            // When the active cell has no UI element in the active scroll regions, the handler
            // returns without setting Cancel, so none of the column rules below are applied.
            if (cellActive.GetUIElement(grdConfigStrum.ActiveRowScrollRegion, grdConfigStrum.ActiveColScrollRegion) == null)
            {
                return;
            }

            // DESCRI can never be edited from this grid.
            if (cellActive.Column.Key == "DESCRI")
            {
                e.Cancel = true;
                return;
            }

            // The alarm delay can be edited only on rows whose stored TIPO value is "A". For
            // example, a row with TIPO "I" or "Z" cancels the edit.
            if (cellActive.Column.Key == "RITARDO_ALLARME")
            {
                if (cellActive.Row.Cells["TIPO"].Value.ToString() != "A")
                {
                    e.Cancel = true;
                    return;
                }
            }

            // A row already of type "O" cannot have its type changed. Together with CellListSelect
            // refusing to pick "O", no row can move into or out of that type through the grid.
            if (cellActive.Column.Key == "TIPO")
            {
                if (cellActive.Row.Cells["TIPO"].Value.ToString() == "O")
                {
                    e.Cancel = true;
                    return;
                }
            }

        }

        /// <summary>
        /// Fires after any committed cell change, whatever the column, so every edit counts as both
        /// a critical change and a configuration change.
        /// </summary>
        private void grdConfigStrum_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Modificato attivo anche per modifiche strumenti non critici (senza controllo su _bModificaCritica)
            Modificato = true;
            // The chained assignment sets _bModificaConfigTWMIO to true and then _bModificaCritica
            // to that same value.
            _bModificaCritica = _bModificaConfigTWMIO = true;
        }

        private void grdConfigStrum_ClickCellButton(object sender, CellEventArgs e)
        {
            // no action
        }

        /// <summary>
        /// Runs when the user picks an item from a cell's dropdown, before the value is committed.
        /// Every column with a ValueList goes through this check, and in this grid the only list
        /// assigned here is the TIPO one.
        /// </summary>
        private void grdConfigStrum_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.ValueList != null)
            {
                // controlla che non sia stata scelta la scelta del tipo "O"
                if (e.Cell.Column.ValueList.SelectedItemIndex == 3)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrTipoUscita", "Attenzione: non è possibile selezionare il tipo uscita."));
                    e.Cell.CancelUpdate();
                }
            }
        }
        #endregion

        #region grdSetupStrum

        /// <summary>
        /// Sets captions, column widths, styling and the add/delete rules for grdSetupStrum. Only
        /// NOME, VALORE and UDM stay visible.
        /// </summary>
        private void grdSetupStrum_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].ColHeadersVisible = true;
            // Captions come from localized resources, with the Italian text passed as the
            // fallback.
            e.Layout.Bands[0].Columns["NOME"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_Descri", "Nome");
            e.Layout.Bands[0].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_Valore", "Valore");
            e.Layout.Bands[0].Columns["UDM"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_UdM", "UdM");

            // The available width comes from the configuration grid, not from this grid, so both
            // grids line up when they share a width, less this layout's 18 px row selector.
            e.Layout.Override.RowSelectorWidth = 18;
            int gridWidth = grdConfigStrum.Width - e.Layout.Override.RowSelectorWidth;

            // Worked example: a gridWidth of 500 gives NOME 200, VALORE 200 and UDM 50, which
            // leaves 50 pixels (one tenth) free. The multiplication comes before the integer
            // division, so a gridWidth of 503 gives 1006 / 5 = 201.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
            {
                try
                {
                    if (e.Layout.Bands[0].Columns[i].Key == "NOME")
                    {
                        e.Layout.Bands[0].Columns[i].Width = 2 * gridWidth / 5;
                    }
                    else if (e.Layout.Bands[0].Columns[i].Key == "VALORE")
                    {
                        e.Layout.Bands[0].Columns[i].Width = 2 * gridWidth / 5;
                    }
                    else if (e.Layout.Bands[0].Columns[i].Key == "UDM")
                    {
                        e.Layout.Bands[0].Columns[i].Width = gridWidth / 10;
                    }
                    else
                    {
                        // Every other column is hidden, including TIPO, DECIMALI and IMPOSTAZIONE.
                        // Hidden columns still hold the row data that InitializeRow reads and
                        // edits.
                        e.Layout.Bands[0].Columns[i].Hidden = true;
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }

            // From here on the styling matches the configuration grid setting for setting.
            UltraGrid grd = (UltraGrid)sender;
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;

            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;


            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            // posiziona le label con il controllo interno al layout
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

            // cella non ricoperta dal controllo interno al layout
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;

            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;

            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            this.grdSetupStrum.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
            #region layout griglia
            // As with the configuration grid, rows can be neither added nor deleted.
            grdSetupStrum.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdSetupStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

            grdSetupStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            #endregion
        }

        /// <summary>
        /// Runs while the old cell is still the ActiveCell, so the appearance changes below apply
        /// to the cell being left, not the one being entered.
        /// </summary>
        private void grdSetupStrum_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Hiding the spin editor here also stops grdSpinEditor_ValoreCambiato from writing
            // into the next cell.
            grdSpinEditor.Visible = false;
            if (this.grdSetupStrum.ActiveCell != null)
            {
                // The cell being left is drawn with ALPHA_LEVEL and transparent background and
                // foreground alpha.
                this.grdSetupStrum.ActiveCell.Appearance.AlphaLevel = ALPHA_LEVEL;
                this.grdSetupStrum.ActiveCell.Appearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                this.grdSetupStrum.ActiveCell.Appearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
            }
        }

        /// <summary>
        /// Copies the spin editor's value into the active setup cell. It does nothing when no cell
        /// is active or when the spin editor is hidden, so once any of the hide handlers has run,
        /// later spin changes are dropped.
        /// </summary>
        private void grdSpinEditor_ValoreCambiato()
        {
            if (this.grdSetupStrum.ActiveCell == null)
            {
                return;
            }
            if (this.grdSpinEditor.Visible)
            {
                this.grdSetupStrum.ActiveCell.Value = grdSpinEditor.DaiValore();
            }
        }

        /// <summary>
        /// Picks one editor per row from that row's TIPO and DECIMALI text and applies it to both
        /// the VALORE and IMPOSTAZIONE cells.
        /// </summary>
        private void grdSetupStrum_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            string tipo = e.Row.Cells["TIPO"].Text;
            // Type "P" is split by DECIMALI: "S" becomes the lookup key "DECIMALI" and "N" becomes
            // "NODECIMALI". A "P" row with any other DECIMALI text, and every other TIPO, is
            // looked up by the TIPO text as it is.
            if (tipo == "P" && e.Row.Cells["DECIMALI"].Text == "S")
            {
                tipo = "DECIMALI";
            }
            else if (tipo == "P" && e.Row.Cells["DECIMALI"].Text == "N")
            {
                tipo = "NODECIMALI";
            }

            Infragistics.Win.ValueList cmbEditors = this.GetEditorsValueList();
            // The key must match an item's display text exactly. For example, TIPO "P" with
            // DECIMALI "S" looks up "DECIMALI", and a key with no match leaves vEditore null for
            // both cells.
            int i = cmbEditors.FindStringExact(tipo);
            Infragistics.Win.EmbeddableEditorBase vEditore = null;
            if (i >= 0)
            {
                vEditore = (Infragistics.Win.EmbeddableEditorBase)cmbEditors.ValueListItems[i].Tag;
            }
            e.Row.Cells["VALORE"].Editor = vEditore;
            e.Row.Cells["IMPOSTAZIONE"].Editor = vEditore;
        }

        /// <summary>
        /// Shared by every event below that moves or resizes cells on screen, so the spin editor is
        /// hidden whenever the grid's visible layout shifts.
        /// </summary>
        private void HideEditControls()
        {
            grdSpinEditor.Visible = false;
        }

        /// <summary>
        /// Moving a column hides the spin editor.
        /// </summary>
        private void grdSetupStrum_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            HideEditControls();
        }

        /// <summary>
        /// Scrolling a column region hides the spin editor.
        /// </summary>
        private void grdSetupStrum_AfterColRegionScroll(object sender, ColScrollRegionEventArgs e)
        {
            HideEditControls();
        }

        /// <summary>
        /// Resizing a column region hides the spin editor.
        /// </summary>
        private void grdSetupStrum_AfterColRegionSize(object sender, ColScrollRegionEventArgs e)
        {
            HideEditControls();
        }

        /// <summary>
        /// Resizing a row region hides the spin editor.
        /// </summary>
        private void grdSetupStrumi_AfterRowRegionSize(object sender, RowScrollRegionEventArgs e)
        {
            HideEditControls();
        }

        /// <summary>
        /// Scrolling a row region hides the spin editor.
        /// </summary>
        private void grdSetupStrum_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            HideEditControls();
        }

        /// <summary>
        /// Resizing a row hides the spin editor, so later spin changes no longer reach the active
        /// cell.
        /// </summary>
        private void grdSetupStrum_AfterRowResize(object sender, RowEventArgs e)
        {
            HideEditControls();
        }
        #endregion
    }
}
