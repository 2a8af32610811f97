/*
 * Sets up the alarm-delay grid and the module and address pickers on the instrument panel. The
 * InitializeLayout handler styles the grid and shows only the columns that have a positive width
 * in _colWidth, with captions taken from _colMap. It then gives RITARDO_ALLARME the "Integer"
 * editor, which it looks up by display text in the list built by GetEditorsValueList. That list is
 * built on the first call, cached in editorsValueList, and the same instance is returned
 * afterwards. BeforeEnterEditMode blocks editing of the two description columns, and
 * wt_Modulo_ValueChanged resets the panel's I/O, setup and HACCP flags, then picks the address
 * source from the selected module's row.
 */
using Infragistics.Win;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : wt_panel
    {
        #region initialize grd

        private void grdAlarmDelay_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The styling goes through the sender, while the editing rules further down set the
            // same kinds of options through the grdAlarmDelay field.
            UltraGrid grid = (UltraGrid)sender;

            grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            // The row selector column is fixed at 18 pixels wide and stays visible, because
            // RowSelectors is switched on further down.
            e.Layout.Override.RowSelectorWidth = 18;

            // The header colours, font and alignment are set on band 0 only; any other band keeps
            // the layout-wide defaults, apart from the opaque header alpha set below.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            // Row selectors get a transparent background and image index 0, so only the selector
            // glyph shows over the grid background.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // The spacing values add 5 pixels above each row and 2 between cells, and the dashed
            // cell borders with no row border make each cell read as a separate box.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            // Cells get a vertical gradient running from the lighter grey to the darker grey,
            // drawn opaque with black, non-bold, left-aligned text.
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // The selected-cell and active-row appearances copy the normal cell colours exactly
            // and only turn the font bold. On the screen, selecting a cell or activating a row
            // changes only the weight of the text, never its colours.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // Rows, including selected rows, are transparent, so the cell gradients are what the
            // user sees behind the data.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // Users can edit existing values but cannot add or delete rows.
            grdAlarmDelay.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            grdAlarmDelay.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            grdAlarmDelay.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grdAlarmDelay.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

            // Each column of band 0 is shown only if _colWidth has its key with a width above
            // zero. For example, an entry of 120 makes the column 120 pixels wide and captions it
            // from _colMap, while an entry of 0, a negative entry or a missing key hides it.
            for (int iPos = 0; iPos < e.Layout.Bands[0].Columns.Count; iPos++)
            {
                // The try sits inside the loop, so an exception on one column is shown in a
                // message box and the loop goes on to the next column. That column is left as far
                // as it got before the exception.
                try
                {
                    if (_colWidth.Contains(e.Layout.Bands[0].Columns[iPos].Key))
                    {
                        if ((int)_colWidth[e.Layout.Bands[0].Columns[iPos].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[iPos].Width = (int)_colWidth[e.Layout.Bands[0].Columns[iPos].Key];
                            // The caption is replaced only for visible columns; hidden columns
                            // keep their default header text.
                            e.Layout.Bands[0].Columns[iPos].Header.Caption = _colMap[e.Layout.Bands[0].Columns[iPos].Key].ToString();
                        }
                        else
                            e.Layout.Bands[0].Columns[iPos].Hidden = true;
                    }
                    else
                        e.Layout.Bands[0].Columns[iPos].Hidden = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            //EDITORS
            string sEditor = "Integer";

            // The first call builds the whole editor catalogue, and later calls reuse the cached
            // list.
            Infragistics.Win.ValueList oVLED = GetEditorsValueList();
            // FindStringExact matches the display text given when each entry was added, so
            // "Integer" selects the masked integer editor.
            int vleIndex = oVLED.FindStringExact(sEditor);

            EmbeddableEditorBase oED = null;

            // If no entry has that text, oED stays null and null is what the column receives as
            // its editor.
            if (vleIndex >= 0) 
                oED = (EmbeddableEditorBase)oVLED.ValueListItems[vleIndex].Tag;       

            // RITARDO_ALLARME therefore takes its input rules from the "Integer" entry: int data
            // with the "-nnnnnnnn" mask.
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = oED;
            // The delay values are right-aligned, overriding the band-wide left alignment set
            // above.
            grdAlarmDelay.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = HAlign.Right;
        }

        #endregion

        #region grdAlarmDelay_BeforeEnterEditMode

        /// <summary>
        /// Cancelling here stops ALARM_DESCRI and DESCRI from ever entering edit mode, while every
        /// other visible column can still be edited. The check reads ActiveCell without a null
        /// test.
        /// </summary>
        private void grdAlarmDelay_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (grdAlarmDelay.ActiveCell.Column.Key == "ALARM_DESCRI" || grdAlarmDelay.ActiveCell.Column.Key == "DESCRI")
                e.Cancel = true;
        }

        /// <summary>
        /// Each entry's Tag holds the editor it offers. Most entries also use the editor as their
        /// data value, with the name as display text. The first three, "Text Editor", "Color" and
        /// "Font", are added by name only.
        /// </summary>
        private Infragistics.Win.ValueList GetEditorsValueList()
        {
            // Because the field is cached here, the hidden drop-down control at the end of this
            // method is created and added to the panel only once.
            if (editorsValueList != null)
                return editorsValueList;

            Infragistics.Win.EmbeddableEditorBase editor = null;
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings editorOwnerSettings = null;
            Infragistics.Win.ValueList valueList = null;
            
            //
            // TEXT EDITOR
            //
            editorsValueList = new Infragistics.Win.ValueList();

            // Each entry gets a fresh DefaultEditorOwnerSettings, so data types, masks and value
            // lists are never shared between editors.
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);

            editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add("Text Editor").Tag = editor;

            //
            // COLOR EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(System.Drawing.Color);

            editor = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add("Color").Tag = editor;

            //
            // FONT NAME EDITOR
            //
            valueList = new Infragistics.Win.ValueList();
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);

            // The font editor's choices are the names of the font families installed on the
            // machine, read when the list is first built.
            for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++)
            {
                valueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);
            }

            editorOwnerSettings.ValueList = valueList;

            editor = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add("Font").Tag = editor;

            //
            // CURRENCY EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(decimal);

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            // The currency mask is set on the settings object after the editor has already been
            // constructed from it. The Double entry below sets its mask first.
            editorOwnerSettings.MaskInput = "$ -nn,nnn,nnn.nn";

            editorsValueList.ValueListItems.Add(editor, "Currency").Tag = editor;

            //
            // DOUBLE EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(double);

            // With a leading sign, eight digit places before the decimal point and four after,
            // this double mask accepts a value such as -12345678.1234.
            editorOwnerSettings.MaskInput = "-nnnnnnnn.nnnn";

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Double").Tag = editor;

            //
            // INTEGER EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(int);

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            // This is the mask that RITARDO_ALLARME ends up using through the "Integer" lookup in
            // InitializeLayout.
            editorOwnerSettings.MaskInput = "-nnnnnnnn";

            editorsValueList.ValueListItems.Add(editor, "Integer").Tag = editor;      

            //
            // IP EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            // The escaped dots are literal separators, so the IPv4 entry takes four groups of
            // three digit places.
            editorOwnerSettings.MaskInput = @"nnn\.nnn\.nnn\.nnn";

            editorsValueList.ValueListItems.Add(editor, "IPv4 Address").Tag = editor;  
        
            //
            // PHONE EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorOwnerSettings.MaskInput = "(###) ###-####";

            editorsValueList.ValueListItems.Add(editor, "Phone").Tag = editor;  

            //
            // DROP DOWN YES/NO OPTIONS
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);
            // A new ValueList is made for each combo so that no two editors share the same Yes/No
            // items. Each item stores a bool and displays a word.
            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");
            editorOwnerSettings.ValueList = valueList;

            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Drop-down Yes/No Options").Tag = editor;

            //
            // YES/NO OPTION SET
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Same true and false items as the drop-down entry above, but shown as an option set
            // instead of a combo.
            editorOwnerSettings.DataType = typeof(bool);

            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");

            editorOwnerSettings.ValueList = valueList;

            editor = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Yes/No Option Set").Tag = editor;

            //
            // TRUE/FALSE CHECKBOX EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);

            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "True/False Checkbox").Tag = editor;

            //
            // TRUE/FALSE/NULL CHECK EDITOR
            // 
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);

            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            ((Infragistics.Win.CheckEditor)editor).ThreeState = true;

            editorsValueList.ValueListItems.Add(editor, "True/False/DBNull Checkbox").Tag = editor;

            //
            // DATE EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // The date editor's mask is in month, day, year order, and the "Date & Time" entry
            // below uses a two-digit year.
            editorOwnerSettings.DataType = typeof(DateTime);

            editorOwnerSettings.MaskInput = "mm/dd/yyyy";

            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Date").Tag = editor;

            //
            // TIME EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(DateTime);

            editorOwnerSettings.MaskInput = "hh:mm:ss tt";

            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Time").Tag = editor;

            //
            // DATE/TIME EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(DateTime);
            editorOwnerSettings.MaskInput = "mm/dd/yy hh:mm:ss";

            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Date & Time").Tag = editor;

            //
            // PROGRESSBAR EDITOR
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(int);

            editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Progress Bar").Tag = editor;

            //
            // DROP DOWN EDITOR USING VALUELIST
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

            // Here the cell stores an int from 0 to 5, and the combo shows the matching English
            // word, for example a stored 3 displays as "Three".
            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(0, "Zero");
            valueList.ValueListItems.Add(1, "One");
            valueList.ValueListItems.Add(2, "Two");
            valueList.ValueListItems.Add(3, "Three");
            valueList.ValueListItems.Add(4, "Four");
            valueList.ValueListItems.Add(5, "Five");

            editorOwnerSettings.ValueList = valueList;
            editorOwnerSettings.DataType = typeof(int);

            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Drop-down using ValueList").Tag = editor;

            //
            // USING DATASOURCE
            //
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // The drop-down is kept hidden and added to the panel's Controls so that it belongs to
            // the form while still serving as the combo's value list.
            UltraDropDown _UltraDropDown = new UltraDropDown();
            _UltraDropDown.Visible = false;
            this.Controls.Add(_UltraDropDown);
            
            // The data source is a fixed array of four Record objects.
            _UltraDropDown.DataSource = new Record[] {
				new Record("Cust 1"),
				new Record("Cust 2"),
				new Record("Cust 3"),
				new Record("Cust 4")};

            // The ID member supplies the value stored in the cell, and Data supplies the text
            // shown; the data type is set to int to match.
            _UltraDropDown.ValueMember = "ID";
            _UltraDropDown.DisplayMember = "Data";
            _UltraDropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            _UltraDropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            _UltraDropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = GradientStyle.BackwardDiagonal;

            editorOwnerSettings.ValueList = _UltraDropDown;
            editorOwnerSettings.DataType = typeof(int);

            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));

            editorsValueList.ValueListItems.Add(editor, "Drop-down using UltraDropDown").Tag = editor;



            // On every call after the first, the method returns at the cache check at the top and
            // never reaches this point.
            return editorsValueList;
        }

        #endregion       

        #region wt_Modulo_ValueChanged

        /// <summary>
        /// Runs whenever the module selection changes. It looks up the selected value through the
        /// data table's Rows.Find, which searches by primary key, and rebinds the address picker
        /// from the row it finds.
        /// </summary>
        private void wt_Modulo_ValueChanged(object sender, EventArgs e)
        {
            System.Data.DataRow oDataRowModulo = wt_Modulo.DataSource.Rows.Find(wt_Modulo.SelectedValue);

            // All three flags are cleared first, so if no row is found they all stay false. No
            // branch of this handler sets _bIS_HACCP, so it is always false when the handler
            // finishes.
            _bIS_IO = false;
            _bIS_SETUP = false;
            _bIS_HACCP = false;

            if (oDataRowModulo != null)
            {
                // When INDIRIZZO32 is "S", the extended address list is used. For example, a row
                // with ALLARME "N" and SETUP "S" binds IndirizziOver and sets both _bIS_IO and
                // _bIS_SETUP to true.
                if (oDataRowModulo["INDIRIZZO32"].ToString() == "S")
                {
                    wt_Indirizzo.DataSource = MDIMainForm.IndirizziOver;                    
                    // Any ALLARME value other than "S", including an empty one, marks the module
                    // as I/O.
                    _bIS_IO = oDataRowModulo["ALLARME"].ToString() != "S";
                    _bIS_SETUP = oDataRowModulo["SETUP"].ToString() == "S";                    
                }
                else
                {
                    // A null _bIs_ModBus is treated as not Modbus and falls through to the plain
                    // Indirizzi list. _bIS_IO stays false on this branch.
                    if (_bIs_ModBus != null && (bool)_bIs_ModBus)
                        wt_Indirizzo.DataSource = MDIMainForm.IndirizziModbus;
                    else
                        wt_Indirizzo.DataSource = MDIMainForm.Indirizzi;

                    _bIS_SETUP = oDataRowModulo["SETUP"].ToString() == "S";
                }
            }
            else
            {
                // When the selected value matches no row, the current address is cleared and the
                // picker loses its data source entirely.
                wt_Indirizzo.Value = string.Empty;
                wt_Indirizzo.DataSource = null;
            }
        }
        #endregion


    }
}
