/*
 * Builds and caches a list of grid cell editors, keeps the chart's X-axis tick spacing readable as
 * the chart is zoomed, and styles the two-band events grid when its layout is initialised. The
 * editor list is stored in the editorsValueList field, so it is built on first use and then
 * reused. When the grid has a child band, the layout handler hides the IDDISPOSITIVO columns and
 * sets captions. It then takes the "Date & Time" editor from that cached list and attaches it to
 * the child band's DATA column. The chart scaling handler recomputes pixels per data point from
 * the chart width, the current scroll scale and _lPunti, so _lPunti must already hold the point
 * count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using DBLibrary;
using Infragistics.Win.UltraWinChart;

#region Custom Ultra Controls

using Infragistics.Win.UltraWinEditors;
#endregion

namespace AlnoTia.pnl {
    public partial class pnlStorico : wt_panel {

        /// <summary>
        /// Returns a ValueList in which every item carries an EmbeddableEditorBase in its Tag, and
        /// the item's text is the key that FindStringExact matches in the layout handler. Each
        /// editor gets its own DefaultEditorOwnerSettings and DefaultEditorOwner, so data type,
        /// mask and value list are set per editor. The first three items (Text Editor, Color, Font)
        /// are added by caption only; from Currency onward the editor is also the item's data
        /// value.
        /// </summary>
        private Infragistics.Win.ValueList GetEditorsValueList() {
            // A second call returns the same cached instance without rebuilding it. This also
            // keeps the hidden UltraDropDown created near the end from being added to the panel
            // more than once.
            if (this.editorsValueList != null)
                // Already created. Just return back to the caller.        
                return this.editorsValueList;

           
            // editor is reassigned for every entry. The object it points to at the moment of each
            // Add is the one stored in that item's Tag.
            EmbeddableEditorBase editor = null;


            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings editorOwnerSettings = null;
            // combolist is reused as a variable, but a fresh ValueList is created before each
            // entry that needs one: Font, the two Yes/No entries and the integer drop-down.
            Infragistics.Win.ValueList combolist;
            // Create ValueList (for ComboBox) of EmbeddableEditors.	
            this.editorsValueList = new Infragistics.Win.ValueList();

            // Now, fill the ValueList.
            // First: Text
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Plain text editor bound to string values.
            editorOwnerSettings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add("Text Editor").Tag = editor;

            // Color
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Colour picker whose cell value is a System.Drawing.Color.
            editorOwnerSettings.DataType = typeof(System.Drawing.Color);
            editor = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add("Color").Tag = editor;

            // Font
            combolist = new Infragistics.Win.ValueList();
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);
            // Font names are read from the fonts installed when the list is first built. Because
            // the result is cached, fonts added later do not appear.
            foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
                combolist.ValueListItems.Add(family.Name);
            editorOwnerSettings.ValueList = combolist;
            // The font-name editor offers the names collected above through the settings'
            // ValueList.
            editor = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add("Font").Tag = editor;

            // Currency
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(decimal);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            editorOwnerSettings.MaskInput = "$ -nn,nnn,nnn.nn";
            // From here on, Add receives the editor as the data value and the caption as display
            // text. The Tag is also set to the same editor, so either one can be used to get it
            // back.
            this.editorsValueList.ValueListItems.Add(editor, "Currency").Tag = editor;

            // Double
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(double);
            // The mask counts eight integer digit positions and one decimal position after an
            // optional leading sign.
            editorOwnerSettings.MaskInput = "-nnnnnnnn.n";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Double").Tag = editor;

            // Int32
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Integer editor using the same masked-text editor type as Double, with no decimal
            // part in its mask.
            editorOwnerSettings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            editorOwnerSettings.MaskInput = "-nnnnnnnn";
            this.editorsValueList.ValueListItems.Add(editor, "Integer").Tag = editor;

            // IP address
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            // The backslash-escaped dots are literal separators between four three-digit groups.
            editorOwnerSettings.MaskInput = "nnn\\.nnn\\.nnn\\.nnn";
            this.editorsValueList.ValueListItems.Add(editor, "IPv4 Address").Tag = editor;

            // USA phone
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            // The parentheses, space and hyphen are literal characters placed between the digit
            // placeholders.
            editorOwnerSettings.MaskInput = "(###) ###-####";
            this.editorsValueList.ValueListItems.Add(editor, "Phone").Tag = editor;

            // boolean ComboBox
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);
            combolist = new Infragistics.Win.ValueList();
            // The bool values true and false are shown as "Yes" and "No", matching the owner's
            // bool DataType.
            combolist.ValueListItems.Add(true, "Yes");
            combolist.ValueListItems.Add(false, "No");
            editorOwnerSettings.ValueList = combolist;
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down Yes/No Options").Tag = editor;

            // boolean OptionGroup
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);
            combolist = new Infragistics.Win.ValueList();
            combolist.ValueListItems.Add(true, "Yes");
            combolist.ValueListItems.Add(false, "No");
            editorOwnerSettings.ValueList = combolist;
            // The same Yes/No mapping as the drop-down, but shown as an option set instead of a
            // combo.
            editor = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Yes/No Option Set").Tag = editor;

            // boolean CheckBox
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "True/False Checkbox").Tag = editor;

            // boolean CheckBox, three state
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            ((Infragistics.Win.CheckEditor)editor).ThreeState = true;
            this.editorsValueList.ValueListItems.Add(editor, "True/False/DBNull Checkbox").Tag = editor;

            // DateTime
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(DateTime);
            editorOwnerSettings.MaskInput = "mm/dd/yyyy";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Date").Tag = editor;

            // Time
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(DateTime);
            // Time is entered through a masked text editor on a DateTime value rather than through
            // DateTimeEditor.
            editorOwnerSettings.MaskInput = "hh:mm:ss tt";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Time").Tag = editor;

            // DateTime
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(DateTime);
            // "Date & Time" is the item the events grid attaches to its DATA column. Renaming this
            // caption breaks that lookup, and the column then receives a null editor.
            editorOwnerSettings.MaskInput = "dd/mm/yy hh:mm:ss";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Date & Time").Tag = editor;

            // progress bar
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            editorOwnerSettings.DataType = typeof(int);
            // Progress bar editor that displays an int cell value.
            editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Progress Bar").Tag = editor;

            // oridinary ComboBox (integer)
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            combolist = new Infragistics.Win.ValueList();
            // Stored values 0 to 5 map to their English word captions. The int DataType set below
            // matches these keys.
            combolist.ValueListItems.Add(0, "Zero");
            combolist.ValueListItems.Add(1, "One");
            combolist.ValueListItems.Add(2, "Two");
            combolist.ValueListItems.Add(3, "Three");
            combolist.ValueListItems.Add(4, "Four");
            combolist.ValueListItems.Add(5, "Five");
            editorOwnerSettings.ValueList = combolist;
            editorOwnerSettings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down using ValueList").Tag = editor;

            // dropdown list
            editorOwnerSettings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            UltraDropDown dropDown;
            dropDown = new UltraDropDown();
            // The drop-down stays invisible so it never shows on the panel by itself; it only
            // supplies the rows listed by the combo editor.
            dropDown.Visible = false;
            // The drop-down is added to the panel's Controls so it sits in the control tree.
            // Thanks to the caching at the top, this happens only once per panel.
            this.Controls.Add(dropDown);
            dropDown.DataSource = new Record[] { new Record("Cust 1"), new Record("Cust 2"), new Record("Cust 3"), new Record("Cust 4") };
            // The cell stores the ID member of the chosen Record, while the list shows its Data
            // member.
            dropDown.ValueMember = "ID";
            dropDown.DisplayMember = "Data";
            // The drop-down's cells are painted with a diagonal gradient from light yellow to
            // yellow.
            dropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            dropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            dropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
            // An UltraDropDown is assigned here where the other combo entries use a plain
            // ValueList.
            editorOwnerSettings.ValueList = dropDown;
            editorOwnerSettings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(editorOwnerSettings));
            this.editorsValueList.ValueListItems.Add(editor, "Drop-down using UltraDropDown").Tag = editor;
            return this.editorsValueList;
        }

        /// <summary>
        /// Any zoom or scale change on the chart re-runs the tick density calculation, so label
        /// spacing follows the new scale.
        /// </summary>
        private void wt_Grafico_Scaling(object sender, Infragistics.UltraChart.Shared.Events.ChartScrollScaleEventArgs e) {
            GestisciDensitàLabel();
        }


        /// <summary>
        /// Picks an X-axis tick interval from how many screen pixels each data point gets, so
        /// labels thin out as points crowd together. The result is also kept in _pixelXpunto.
        /// </summary>
        private void GestisciDensitàLabel() {
            // Pixels per point is the chart width, divided by the X scroll scale, divided by the
            // point count. Example: width 800, scale 1 and 100 points give 8.0; with scale 0.5 the
            // same values give 16.0. The casts make the division floating-point, so if _lPunti is
            // zero and the width is positive the result is positive infinity, which falls into the
            // first branch.
            _pixelXpunto = (((double)wt_Grafico.Width / wt_Grafico.Axis.X.ScrollScale.Scale) / ((double)_lPunti));

            // The ranges are checked from widest spacing to narrowest, and each lower bound is the
            // next branch's upper bound, so any numeric value lands in exactly one branch.
            // Example: 8.0 falls in [5,10) and gives interval 4; 16.0 gives 0. Below 2 pixels the
            // interval doubles at each step from 16 up to 1024. Below 0.08 it becomes a third of
            // the point count, for example 1000 for 3000 points. A NaN value matches no branch and
            // leaves the previous interval in place.
            if (_pixelXpunto >= 15)
                wt_Grafico.Axis.X.TickmarkInterval = (0);
            else if (15 > _pixelXpunto && _pixelXpunto >= 10)
                wt_Grafico.Axis.X.TickmarkInterval = (2);
            else if (10 > _pixelXpunto && _pixelXpunto >= 5)
                wt_Grafico.Axis.X.TickmarkInterval = (4);
            else if (5 > _pixelXpunto && _pixelXpunto >= 2)
                wt_Grafico.Axis.X.TickmarkInterval = (8);
            else if (2 > _pixelXpunto && _pixelXpunto >= 0.8)
                wt_Grafico.Axis.X.TickmarkInterval = (16);
            else if (0.8 > _pixelXpunto && _pixelXpunto >= 0.6)
                wt_Grafico.Axis.X.TickmarkInterval = (32);
            else if (0.6 > _pixelXpunto && _pixelXpunto >= 0.4)
                wt_Grafico.Axis.X.TickmarkInterval = (64);
            else if (0.4 > _pixelXpunto && _pixelXpunto >= 0.2)
                wt_Grafico.Axis.X.TickmarkInterval = (128);
            else if (0.2 > _pixelXpunto && _pixelXpunto >= 0.1)
                wt_Grafico.Axis.X.TickmarkInterval = (256);
            else if (0.1 > _pixelXpunto && _pixelXpunto >= 0.09)
                wt_Grafico.Axis.X.TickmarkInterval = (512);
            else if (0.09 > _pixelXpunto && _pixelXpunto >= 0.08)
                wt_Grafico.Axis.X.TickmarkInterval = (1024);
            else if (0.08 > _pixelXpunto)
                wt_Grafico.Axis.X.TickmarkInterval = (_lPunti / 3);
        }

        /// <summary>
        /// Runs when the events grid builds its layout. It applies appearance settings to the whole
        /// layout and to band 0 in every case. Band 1 styling, captions, hidden columns and the
        /// date editor are applied only when a child band exists. Band 0 holds the MODULO and
        /// DESCRI columns; band 1 holds DATA, STATO, MAILSEND and DESCRI; IDDISPOSITIVO is in both.
        /// </summary>
        private void wt_ElencoEventi_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            // All steps share one try with an empty catch. If any step throws, the rest are
            // skipped without notice, and the grid keeps whatever was applied up to that point.
            try {

                //INIZIO CONFIGURAZIONE GRIGLIA
                UltraGrid grid = (UltraGrid)sender;
                // OS themes and flat mode are turned off so the grid draws the appearance settings
                // below rather than the system theme.
                grid.UseOsThemes = DefaultableBoolean.False;
                // With synchronized sizing, resizing a column in one band resizes the matching
                // columns in the other bands.
                grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
                grid.UseFlatMode = DefaultableBoolean.False;

                // Scroll bar buttons get transparent borders and a hand cursor, with the same
                // settings for both orientations.
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

                // Layout-level Override values apply to every band unless a band sets its own.
                e.Layout.Override.RowSelectorWidth = 18;

                // Bands[1] is used only when a child band exists. Without this guard the index
                // would be out of range, and the catch would skip everything after it.
                if (e.Layout.Bands.Count > 1) {
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
                }

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;

                // Row selector appearance is set at layout level, so it covers both bands.
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;

                //header style
                e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
                // Band 0 cells get a vertical gradient between two grey tones, a white 3D border
                // base, black non-bold text, and left-aligned, vertically centred text.
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;


                // These values repeat the normal cell appearance, so a selected band-0 cell looks
                // the same as an unselected one.
                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215); 
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 =Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;


                //row style
                e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;              
                // Row background and border are transparent, so only the cell gradients are
                // visible.
                e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

                // Selected rows also stay transparent, which keeps selection from adding a visible
                // highlight to band-0 rows.
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

                //row spacing
                e.Layout.Bands[0].Override.RowSpacingBefore = 20;

                //ripe di dettaglio
                if (e.Layout.Bands.Count > 1) {
                // Child rows have 5 pixels before each row, against 20 for band 0, plus 2 pixels
                // between cells and no padding.
                e.Layout.Bands[1].Override.RowSpacingBefore = 5;
                e.Layout.Bands[1].Override.CellSpacing = 2;
                e.Layout.Bands[1].Override.CellPadding = 0;

                // In row-layout mode, labels are drawn below their cells as separate elements.
                e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Bottom;
                e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

                //header style
                e.Layout.Bands[1].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
                // Band 1 cells use the same style as band 0 except for a slightly different second
                // gradient colour, and child rows have no border.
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


                // Unlike band 0, a selected child cell switches to bold text while keeping the
                // same colours.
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


                //active row style
                e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                // The active child row uses the same gradient as the cells and bold text, so the
                // current row stands out mainly by its text weight.
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
                e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
                e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
                e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;


                //row style
                e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
                // Child rows are transparent, both normally and when selected, as in band 0.
                e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;

                e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
                }



                //row selector header
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
                // The row selector header extends over the first column, with a grey background
                // and transparent borders.
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
                
                //FINE CONFIGURAZIONE GRIGLIA


                if (e.Layout.Bands.Count > 1) {

                    // Column setup runs only when both bands exist, because every column key below
                    // belongs to one of the two bands.
                    e.Layout.Bands[0].ColHeadersVisible = false;
                    // IDDISPOSITIVO is hidden in both bands but stays in the bound data.
                    e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                    e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden = true;

                    // Captions are read by key through MDIMainForm.resourceMan.getString. Both
                    // DESCRI columns use the same key, so they always show the same caption.
                    e.Layout.Bands[0].Columns["MODULO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriModulo", "Modulo");
                    e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                    e.Layout.Bands[1].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                    e.Layout.Bands[1].Columns["STATO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogStato", "Stato");
                    e.Layout.Bands[1].Columns["MAILSEND"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogMail", "Mail");
                    e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                    // MAILSEND is narrowed to 50 pixels.
                    e.Layout.Bands[1].Columns["MAILSEND"].Width = 50;


                    // This name must exactly match a caption added in GetEditorsValueList.
                    String editorname = "Date & Time";
                    // The first layout pass builds the list, which also adds the hidden drop-down
                    // to the panel; later passes reuse the cached list.
                    Infragistics.Win.ValueList editorlist = this.GetEditorsValueList();
                    // FindStringExact returns the index of the matching item, or -1 when no
                    // caption matches.
                    int ei = editorlist.FindStringExact(editorname);

                    Infragistics.Win.EmbeddableEditorBase editor = null;
                    // With no match, editor stays null and the DATA column is assigned a null
                    // editor.
                    if (ei >= 0)
                        editor = (Infragistics.Win.EmbeddableEditorBase)editorlist.ValueListItems[ei].Tag;

                    // The DATA column in band 1 gets the DateTimeEditor with the "dd/mm/yy
                    // hh:mm:ss" mask, the same instance that is stored in the cached list item.
                    e.Layout.Bands[1].Columns["DATA"].Editor = editor;

                    // This call runs last, after the columns above are set up, and anything it
                    // throws is swallowed by the same empty catch.
                    ConfigureUltraDropDown();
                }

            } catch { }
        }
    }
}
