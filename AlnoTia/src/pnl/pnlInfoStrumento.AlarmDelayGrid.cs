/*
 * Sets up the alarm-delay grid and reacts to a change of module on the instrument-information
 * panel. When the grid lays out its columns, the handler applies a flat gray theme, keeps only the
 * columns that have a positive width in _colWidth and captions them from _colMap. It also gives
 * the RITARDO_ALLARME column the "Integer" editor, taken from a catalogue of editors that is built
 * once and cached in editorsValueList. A separate edit-mode handler locks the two description
 * columns. The module handler resets and then sets the _bIS_IO and _bIS_SETUP flags, and binds
 * wt_Indirizzo to one of three address lists on MDIMainForm, chosen by the selected module's row
 * and the _bIs_ModBus setting.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlnoTia.ctrl;
using AlnoTia.pnl;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinProgressBar;

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : wt_panel
	{
        #region Code associated with RITARDO ALLARME

        /// <summary>
        /// Runs when the grid builds its layout, so every style and column rule here is applied
        /// again whenever the grid re-initializes its layout. Styling comes first, then column
        /// visibility and captions, then the editor for the delay column.
        /// </summary>
        private void grdAlarmDelay_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {

            // The sender is cast rather than using grdAlarmDelay, so the grid-level look settings
            // fall on whichever grid raised the event.
            UltraGrid g = (UltraGrid)sender;

            // OS themes and flat mode are turned off so the explicit appearance colours set below
            // take effect.
            g.UseOsThemes = DefaultableBoolean.False;
            g.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            g.UseFlatMode = DefaultableBoolean.False;

            // The scroll-bar buttons get no visible border and a hand cursor, in both directions.
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            g.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;


            // The row selector width is kept narrow because the row selector header is later
            // stretched over the first column.
            e.Layout.Override.RowSelectorWidth = 18;

            // COOL GRAY         
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);            
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);

            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;

            // The row selectors are drawn with a transparent background but an opaque image, so
            // only the selector glyph shows over the row.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            // These spacing values separate rows and cells, so the dashed cell borders set below
            // read as individual boxes.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;

            // Labels sit to the left of their cells and are drawn separately; this only matters
            // when the band uses a row layout.
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            // Plain cells get a vertical gray gradient with black, non-bold text, aligned left and
            // centred vertically.
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;            
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);   
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);   
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;

            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Selected cells reuse the plain-cell gradient and differ only by bold text, so
            // selection is shown by weight rather than by colour.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);   
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);   
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;

            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // The active row matches the selected-cell look: the same gradient with bold text.
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);   
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);   
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Row backgrounds and borders are transparent, so only the cell gradients are visible
            // and the space between cells stays clear.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;

            // The row selector header is merged with the first column's header instead of drawing
            // an empty corner cell.
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;

            // COOL GRAY
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;


            // Alpha blending is always on so that the Transparent and Opaque settings above are
            // applied.
            this.grdAlarmDelay.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.AlwaysAlphaBlended;
            // Users may append rows but never delete them; row selectors stay visible for each
            // row.
            grdAlarmDelay.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
            grdAlarmDelay.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grdAlarmDelay.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;

            // Column visibility is whitelist-based. A column appears only if its key is in
            // _colWidth with a width above zero. For example, a key mapped to 120 is shown 120
            // pixels wide with the caption from _colMap, a key mapped to 0 is hidden, and a key
            // missing from _colWidth is hidden as well.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
            {
                // Each column is handled inside its own try, so a failing column raises a message
                // box and the loop still goes on to the remaining columns.
                try
                {
                    if (_colWidth.Contains(e.Layout.Bands[0].Columns[i].Key))
                    {
                        // The stored width is cast to int, so _colWidth must hold boxed integers;
                        // any other type throws and lands in the catch below.
                        if ((int)_colWidth[e.Layout.Bands[0].Columns[i].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[i].Width = (int)_colWidth[e.Layout.Bands[0].Columns[i].Key];
                            // The caption is set only for visible columns, so _colMap needs
                            // entries only for keys with a positive width.
                            e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
                        }
                        else
                        {
                            // A zero or negative width is the way to list a column yet keep it
                            // hidden.
                            e.Layout.Bands[0].Columns[i].Hidden = true;
                        }
                    }
                    else
                    {
                        // Columns that come from the data source but are not configured are hidden
                        // rather than shown with default headers.
                        e.Layout.Bands[0].Columns[i].Hidden = true;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user and not rethrown, so layout initialization
                    // always finishes.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }

            // "Integer" is the display text under which GetEditorsValueList registers the integer
            // masked editor.
            string fieldName = "Integer";
            // The catalogue is built on the first call and reused after that, so looking it up
            // here on every layout pass does not rebuild the editors.
            ValueList valueList = this.GetEditorsValueList();
            // The search is on display text and must match exactly; if the text is not found,
            // index is -1 and editorBase stays null.
            int index = valueList.FindStringExact(fieldName);
            EmbeddableEditorBase editorBase = null;
            // Each catalogue item keeps its editor instance in Tag, which is why Tag is read here
            // and not the item's data value.
            if (index >= 0)
                editorBase = (EmbeddableEditorBase)valueList.ValueListItems[index].Tag;

            // RITARDO_ALLARME must exist in band 0, or the column indexer throws outside the try
            // above. A null editor leaves the column on the grid's default editor.
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = editorBase;

            // The delay value is right-aligned, unlike the left alignment set for all other cells.
            this.grdAlarmDelay.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
        }

        /// <summary>
        /// Builds, on first use, a ValueList whose items carry an embeddable editor in Tag, keyed
        /// by display text, and caches it in editorsValueList. Later calls return the same
        /// instance, so every caller shares the same editor objects. Only the "Integer" entry is
        /// read in this panel.
        /// </summary>
        private ValueList GetEditorsValueList()
        {
            // If we already initialized the editor value list, just return it.
            if (this.editorsValueList != null)
                return this.editorsValueList;

            // textEditor and sets are reused for each entry; each block creates fresh settings and
            // a fresh editor before adding its item.
            EmbeddableEditorBase textEditor = null;
            DefaultEditorOwnerSettings sets = null;

            // Lets create some value lists for some specific editors. 
            this.editorsValueList = new ValueList();

            #region TextEditor

            // Each editor is built around a DefaultEditorOwner whose settings supply the data
            // type, mask or value list that the editor uses.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(string);
            textEditor = new EditorWithText(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add("Text Editor").Tag = textEditor;

            #endregion // TextEditor

            #region ColorEditor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(Color);

            textEditor = new ColorPickerEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add("Color").Tag = textEditor;

            #endregion // ColorEditor

            #region Font

            // The font editor's drop-down lists the name of every font family installed on the
            // machine, read once when the catalogue is built.
            ValueList fontValues = new ValueList();

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(string);

            for (int i = 0; i < FontFamily.Families.Length; i++)
                fontValues.ValueListItems.Add(FontFamily.Families[i].Name);

            sets.ValueList = fontValues;

            textEditor = new FontNameEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add("Font").Tag = textEditor;

            #endregion // Font

            #region CurrencyEditor

            // Here the mask is assigned after the editor is created from these settings, unlike
            // the Double block, which sets it first.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(decimal);

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));
            sets.MaskInput = "$ -nn,nnn,nnn.nn";
            this.editorsValueList.ValueListItems.Add(textEditor, "Currency").Tag = textEditor;

            #endregion // CurrencyEditor

            #region DoubleEditor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(double);
            sets.MaskInput = "-nnnnnnnn.nnnn";

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Double").Tag = textEditor;

            #endregion // DoubleEditor

            #region IntegerEditor

            // The integer editor edits int values through the mask "-nnnnnnnn"; this is the entry
            // that grdAlarmDelay_InitializeLayout looks up by name.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(int);

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));
            sets.MaskInput = "-nnnnnnnn";
            this.editorsValueList.ValueListItems.Add(textEditor, "Integer").Tag = textEditor;

            #endregion // IntegerEditor

            #region IPv4Editor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(string);

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));
            sets.MaskInput = "nnn\\.nnn\\.nnn\\.nnn";
            this.editorsValueList.ValueListItems.Add(textEditor, "IPv4 Address").Tag = textEditor;

            #endregion // IPv4Editor

            #region PhoneEditor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(string);

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));
            sets.MaskInput = "(###) ###-####";
            this.editorsValueList.ValueListItems.Add(textEditor, "Phone").Tag = textEditor;

            #endregion // PhoneEditor

            #region EditorWithComboTrueFalse

            // The Yes/No drop-down maps the display texts to the bool values true and false.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(bool);

            ValueList tfComboDropdown = new ValueList();
            tfComboDropdown.ValueListItems.Add(true, "Yes");
            tfComboDropdown.ValueListItems.Add(false, "No");

            sets.ValueList = tfComboDropdown;

            textEditor = new EditorWithCombo(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Drop-down Yes/No Options").Tag = textEditor;

            #endregion // EditorWithComboTrueFalse

            #region OptionSetEditorTrueFalse

            // The option-set variant uses its own copy of the Yes/No list, so the two editors do
            // not share one ValueList instance.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(bool);

            ValueList tfOptionSetDropdown = new ValueList();
            tfOptionSetDropdown.ValueListItems.Add(true, "Yes");
            tfOptionSetDropdown.ValueListItems.Add(false, "No");
            sets.ValueList = tfOptionSetDropdown;

            textEditor = new OptionSetEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Yes/No Option Set").Tag = textEditor;

            #endregion // OptionSetEditorTrueFalse

            #region CheckEditorTrueFalse

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(bool);

            textEditor = new CheckEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "True/False Checkbox").Tag = textEditor;

            #endregion // CheckEditorTrueFalse

            #region CheckEditorTriState

            // Setting ThreeState adds a third, indeterminate state to the two-state checkbox; the
            // item's text names that state DBNull.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(bool);

            textEditor = new CheckEditor(new DefaultEditorOwner(sets));
            ((CheckEditor)textEditor).ThreeState = true;

            this.editorsValueList.ValueListItems.Add(textEditor, "True/False/DBNull Checkbox").Tag = textEditor;

            #endregion // CheckEditorTriState


            #region DateEditor

            // The date and date-time entries use DateTimeEditor, while the time entry uses a plain
            // masked editor over DateTime.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(DateTime);
            sets.MaskInput = "mm/dd/yyyy";

            textEditor = new DateTimeEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Date").Tag = textEditor;

            #endregion

            #region TimeEditor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(DateTime);
            sets.MaskInput = "hh:mm:ss tt";

            textEditor = new EditorWithMask(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Time").Tag = textEditor;

            #endregion

            #region DateTimeEditor

            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(DateTime);
            sets.MaskInput = "mm/dd/yy hh:mm:ss";

            textEditor = new DateTimeEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Date & Time").Tag = textEditor;

            #endregion

            #region ProgressBarEditor
            // The progress-bar editor displays int values as a bar.
            sets = new DefaultEditorOwnerSettings();
            sets.DataType = typeof(int);

            textEditor = new ProgressBarEditor(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Progress Bar").Tag = textEditor;
            #endregion

            #region EditorWithCombo

            // This combo stores int values 0 to 5 and shows their English names.
            sets = new DefaultEditorOwnerSettings();

            ValueList zeroTofiveDropdown = new ValueList();
            zeroTofiveDropdown.ValueListItems.Add(0, "Zero");
            zeroTofiveDropdown.ValueListItems.Add(1, "One");
            zeroTofiveDropdown.ValueListItems.Add(2, "Two");
            zeroTofiveDropdown.ValueListItems.Add(3, "Three");
            zeroTofiveDropdown.ValueListItems.Add(4, "Four");
            zeroTofiveDropdown.ValueListItems.Add(5, "Five");

            sets.ValueList = zeroTofiveDropdown;
            sets.DataType = typeof(int);

            textEditor = new EditorWithCombo(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Drop-down using ValueList").Tag = textEditor;

            #endregion // EditorWithCombo

            #region EditorWithComboUltraDropDown

            // This entry is backed by a grid drop-down instead of a simple ValueList.
            sets = new DefaultEditorOwnerSettings();

            UltraDropDown dropDown = new UltraDropDown();
            dropDown.Visible = false;
            // The drop-down is added to the panel's controls while hidden, so it is parented and
            // released with the panel but never drawn on its own.
            this.Controls.Add(dropDown);

            // Its rows come from a fixed array of Record objects. ValueMember and DisplayMember
            // name the Record members used as the stored value and the shown text.
            dropDown.DataSource = new pnlInfoStrumento.Record[]
					{
						new pnlInfoStrumento.Record("Cust 1"),
						new pnlInfoStrumento.Record("Cust 2"),
						new pnlInfoStrumento.Record("Cust 3"),
						new pnlInfoStrumento.Record("Cust 4")
					};
            dropDown.ValueMember = "ID";
            dropDown.DisplayMember = "Data";

            dropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            dropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            dropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = GradientStyle.ForwardDiagonal;

            // The drop-down itself serves as the editor's value list, and the stored values are
            // typed as int.
            sets.ValueList = dropDown;
            sets.DataType = typeof(int);

            textEditor = new EditorWithCombo(new DefaultEditorOwner(sets));

            this.editorsValueList.ValueListItems.Add(textEditor, "Drop-down using UltraDropDown").Tag = textEditor;

            #endregion // EditorWithComboUltraDropDown

            // The cached list is returned, so later calls skip the entire build.
            return this.editorsValueList;
        }

        /// <summary>
        /// Cancels edit mode for the two description columns, so descriptions are read-only while
        /// the other visible columns, including the delay, stay editable. It reads the grid's
        /// active cell, which is the cell about to be edited.
        /// </summary>
        private void grdAlarmDelay_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {

            if (grdAlarmDelay.ActiveCell.Column.Key == "ALARM_DESCRI" || grdAlarmDelay.ActiveCell.Column.Key == "DESCRI")
                e.Cancel = true;
        }

        /// <summary>
        /// Recomputes the module flags and the address source each time a different module is
        /// selected in wt_Modulo. The flags are cleared first, so a flag left out by a branch
        /// always ends false.
        /// </summary>
        private void wt_Modulo_ValueChanged(object sender, EventArgs e)
        {

            // _bIS_HACCP is cleared here and never set back to true in this handler.
            _bIS_IO = _bIS_SETUP = _bIS_HACCP = false;
            // The selected value is looked up by primary key in the combo's bound table; Find
            // returns null when no row matches.
            DataRow dRow = wt_Modulo.DataSource.Rows.Find(new object[] { wt_Modulo.SelectedValue });
            // With no matching module, the address value and its list are both cleared, and all
            // flags stay false.
            if (dRow == null)
            {
                wt_Indirizzo.Value = string.Empty;
                wt_Indirizzo.DataSource = null;
                return;
            }
            // A module whose INDIRIZZO32 field is exactly "S" uses the IndirizziOver list,
            // whatever the Modbus setting.
            if (dRow["INDIRIZZO32"].ToString() == "S")
            {
                wt_Indirizzo.DataSource = MDIMainForm.IndirizziOver;
                // In that case the module counts as I/O unless its ALLARME field is "S". For
                // example, ALLARME "N" gives _bIS_IO true, and ALLARME "S" gives false.
                _bIS_IO = (dRow["ALLARME"].ToString() != "S");
                _bIS_SETUP = (dRow["SETUP"].ToString() == "S");
                return;
            }
            else
            {
                // _bIs_ModBus is nullable, and a null value is treated as false, which selects the
                // standard Indirizzi list.
                if (_bIs_ModBus ?? false)
                {
                    wt_Indirizzo.DataSource = MDIMainForm.IndirizziModbus;
                }
                else
                {
                    wt_Indirizzo.DataSource = MDIMainForm.Indirizzi;
                }
                // In both branches only an exact "S" in SETUP sets the setup flag; any other
                // value, including empty, leaves it false. _bIS_IO is never set on this path.
                _bIS_SETUP = (dRow["SETUP"].ToString() == "S");
            }
        }

        #endregion Code associated with RITARDO ALLARME
    }

}
