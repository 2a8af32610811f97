/*
 * Styles and drives the editable grid of serial-port settings for the node shown by pnlNodo. When
 * the grid lays itself out, its handler styles the grid, hides the key columns, sets localized
 * captions and proportional widths, and then calls ConfigureUltraDropDown. That method binds five
 * dropdowns to the port list in MDIMainForm.PorteSeriali and to the wt_modbus baud, parity, data
 * bit and stop bit lists, styles them with LayoutCombo, and attaches them as pick lists on the
 * grid's columns. The other handlers default ISMODBUS to 1 on new rows and change the row selector
 * icon as rows activate or enter edit mode. They also give a row its ID and IDNODO on its first
 * cell edit and ask for confirmation before rows are deleted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BLLibrary;
using DBLibrary;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using wtMBLibrary;
using wt_modbus = wtProtocols.wt_modbus_RTU_Serial_Synchro;

namespace AlnoTia.pnl
{
    public partial class pnlNodo : wt_panel
    {
        #region Eventi

        #region Evento InitializeLayout
        /// <summary>
        /// Runs when the grid builds its layout, after the data source has produced the band's
        /// columns, so the column lookups by name below depend on the bound table having ID,
        /// IDNODO, PORTA, ISMODBUS, BAUDRATE, DATABIT, PATITY and STOP.
        /// </summary>
        private void wt_ElencoPorte_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;
            // With OS themes off, the grid draws its own styles, so the custom colours and borders
            // set below take effect.
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            // Leaves room in the row selector for the state icons that the row activation and edit
            // mode handlers swap in.
            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;


            

            // Every row selector starts with image index 0, the same index BeforeRowDeactivate
            // restores when a row loses focus.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // Celle
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            // Cell, selected-cell and active-row appearances share the same vertical gradient and
            // colours. Only the bold setting differs, so a selected cell or the active row stands
            // out by bold text alone.
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // Rows are transparent, so only the spaced, gradient-filled cells are visible rather
            // than a painted row strip behind them.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // Hide columns
            e.Layout.Bands[0].Columns["ID"].Hidden = true;
            e.Layout.Bands[0].Columns["IDNODO"].Hidden = true;


            // Each caption comes from MDIMainForm.resourceMan by key, with a second text passed
            // alongside the key.
            e.Layout.Bands[0].Columns["PORTA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaCom", "Porta");
            e.Layout.Bands[0].Columns["ISMODBUS"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaModBus", "ModBus");
            e.Layout.Bands[0].Columns["BAUDRATE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaVel", "Baud rate");
            e.Layout.Bands[0].Columns["DATABIT"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaLen", "Databit");
            e.Layout.Bands[0].Columns["PATITY"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaPar", "Parità");
            e.Layout.Bands[0].Columns["STOP"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaStop", "Bit stop");

            // Widths are eighteenths of the grid's current width, using integer division. With a
            // width of 360, PORTA gets 8*360/18 = 160 and each other column gets 3*360/18 = 60.
            // They are computed once per layout, so resizing the grid later does not change them.
            e.Layout.Bands[0].Columns["PORTA"].Width = (int)((8 * wt_ElencoPorte.Width) / 18);
            e.Layout.Bands[0].Columns["ISMODBUS"].Width = (int)((3 * wt_ElencoPorte.Width) / 18);
            e.Layout.Bands[0].Columns["BAUDRATE"].Width = (int)((3 * wt_ElencoPorte.Width) / 18);
            e.Layout.Bands[0].Columns["DATABIT"].Width = (int)((3 * wt_ElencoPorte.Width) / 18);
            e.Layout.Bands[0].Columns["PATITY"].Width = (int)((3 * wt_ElencoPorte.Width) / 18);
            e.Layout.Bands[0].Columns["STOP"].Width = (int)((3 * wt_ElencoPorte.Width) / 18);

            e.Layout.Bands[0].Columns["PORTA"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["ISMODBUS"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["BAUDRATE"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["DATABIT"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["PATITY"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["STOP"].CellAppearance.TextHAlign = HAlign.Left;

            // This runs last because it attaches dropdowns to columns of this same layout, and
            // those columns must already exist.
            ConfigureUltraDropDown();
            

        }
        #endregion

        #region Evento BeforeRowInsert
        /// <summary>
        /// Sets the default Modbus flag for the row about to be inserted. The new row gets its own
        /// flag after insertion.
        /// </summary>
        private void wt_ElencoPorte_BeforeRowInsert(object sender, Infragistics.Win.UltraWinGrid.BeforeRowInsertEventArgs e)
        {

            // Sets the band-wide default to 1 before the row exists, so the new row is created
            // with ISMODBUS already set.
            e.Band.Columns["ISMODBUS"].DefaultCellValue = 1;
            
        }


        /// <summary>
        /// Writes 1 into the inserted row's ISMODBUS cell as well. Together with the band default,
        /// a row added through the grid starts as Modbus even if the default is not applied to it.
        /// </summary>
        private void wt_ElencoPorte_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.Cells["ISMODBUS"].Value = 1;
        }

        #endregion

        #region Evento AfterRowActivate
        /// <summary>
        /// Marks the newly active row with image index 1. The handler reads
        /// wt_ElencoPorte.ActiveRow directly, so it relies on an active row being set whenever this
        /// event fires.
        /// </summary>
        private void wt_ElencoPorte_AfterRowActivate(object sender, EventArgs e)
        {
            wt_ElencoPorte.ActiveRow.RowSelectorAppearance.Image = 1;
        }
        #endregion

        #region Evento BeforeRowDeactivate
        /// <summary>
        /// Puts the icon of the row that is losing focus back to index 0, so only the current row
        /// carries a marker.
        /// </summary>
        private void wt_ElencoPorte_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            wt_ElencoPorte.ActiveRow.RowSelectorAppearance.Image = 0;
        }
        #endregion

        #region Evento AfterEnterEditMode
        /// <summary>
        /// Switches the active row's icon to index 4 while a cell is being edited. Activating
        /// another row sets it back through the two handlers above.
        /// </summary>
        private void wt_ElencoPorte_AfterEnterEditMode(object sender, EventArgs e)
        {
            wt_ElencoPorte.ActiveRow.RowSelectorAppearance.Image = 4;
        }
        #endregion


        /// <summary>
        /// Gives a dropdown the same look as the main grid's cells, so the pick lists match the
        /// grid they open from. Unlike the grid, it styles every band through
        /// DisplayLayout.Override, and it hides column headers so only the values appear in the
        /// list.
        /// </summary>
        private void LayoutCombo(Infragistics.Win.UltraWinGrid.UltraDropDown e)
        {
            e.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            e.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            e.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            e.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;



            // Celle
            e.DisplayLayout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            // Bands[0] exists only after a data source is bound, so callers must set DataSource
            // before calling this method, as ConfigureUltraDropDown does.
            e.DisplayLayout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;

            e.DisplayLayout.Override.CellAppearance.BorderColor3DBase = Color.White;
            e.DisplayLayout.Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.DisplayLayout.Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.DisplayLayout.Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.DisplayLayout.Override.CellAppearance.AlphaLevel = 0;
            e.DisplayLayout.Override.CellAppearance.BackColorAlpha = Alpha.Opaque;

            e.DisplayLayout.Override.CellAppearance.ForeColor = Color.Black;
            e.DisplayLayout.Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.DisplayLayout.Override.CellAppearance.TextHAlign = HAlign.Left;
            e.DisplayLayout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.DisplayLayout.Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.DisplayLayout.Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.DisplayLayout.Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.DisplayLayout.Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.DisplayLayout.Override.SelectedCellAppearance.AlphaLevel = 0;
            e.DisplayLayout.Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;

            e.DisplayLayout.Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.DisplayLayout.Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.DisplayLayout.Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.DisplayLayout.Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.DisplayLayout.Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.DisplayLayout.Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.DisplayLayout.Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.DisplayLayout.Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.DisplayLayout.Override.ActiveRowAppearance.AlphaLevel = 0;
            e.DisplayLayout.Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;

            e.DisplayLayout.Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.DisplayLayout.Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.DisplayLayout.Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.DisplayLayout.Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            e.DisplayLayout.Override.RowAppearance.BackColor = Color.Transparent;
            e.DisplayLayout.Override.RowAppearance.BorderColor = Color.Transparent;
            e.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.DisplayLayout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.DisplayLayout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.DisplayLayout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.DisplayLayout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;


            // Without headers, the open dropdown shows only the value rows.
            e.DisplayLayout.Bands[0].ColHeadersVisible = false;

        }


        /// <summary>
        /// Order matters here: bind the data, then style each dropdown, then hide or set columns by
        /// name, then attach the dropdowns to the grid. Each step needs the bands and columns that
        /// the binding step creates.
        /// </summary>
        private void ConfigureUltraDropDown()
        {
            // Clearing all sources first means repeated layout passes rebind the dropdowns from
            // scratch instead of reusing earlier bindings.
            grdElencoBaudRate.DataSource = null;
            grdElencoBitStop.DataSource = null;
            grdElencoDataBit.DataSource = null;
            grdElencoParity.DataSource = null;
            grdElencoPorte.DataSource = null;

            // Any exception ends the sequence at the failing step, so the dropdowns and columns
            // that come after it keep their earlier settings.
            try
            {

                

                // The port list binds as a data source with an ISMODBUS column, which is hidden
                // further down so the dropdown lists only the port.
                grdElencoPorte.DataSource = MDIMainForm.PorteSeriali;
             
               

                grdElencoBaudRate.DataSource = wt_modbus.GetBaudRates();
                grdElencoParity.DataSource = wt_modbus.GetParity();
                grdElencoDataBit.DataSource = wt_modbus.GetDataBits();
                grdElencoBitStop.DataSource = wt_modbus.GetStopBits();

                LayoutCombo(grdElencoPorte);

                LayoutCombo(grdElencoBaudRate);
                LayoutCombo(grdElencoParity);
                LayoutCombo(grdElencoDataBit);
                LayoutCombo(grdElencoBitStop);

                // Hides the internal columns. For parity and stop bits, the Codice column is still
                // used as the stored value below, even though it is not displayed.
                grdElencoPorte.DisplayLayout.Bands[0].Columns["ISMODBUS"].Hidden = true;
	            grdElencoParity.DisplayLayout.Bands[0].Columns["Codice"].Hidden = true;
                grdElencoBitStop.DisplayLayout.Bands[0].Columns["Codice"].Hidden = true;

                // For parity and stop bits, the grid cell stores the Codice value while the
                // dropdown and the cell show the matching Nome. The port, baud rate and data bit
                // dropdowns set neither member.
                grdElencoParity.ValueMember = "Codice";
	            grdElencoBitStop.ValueMember = "Codice";

                grdElencoParity.DisplayMember = "Nome";
	            grdElencoBitStop.DisplayMember = "Nome";

                // The first column of each single-value list, and the Nome column for parity and
                // stop bits, size to fit the rows currently visible in the dropdown.
                grdElencoPorte.DisplayLayout.Bands[0].Columns[0].AutoSizeMode=Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
	            grdElencoBaudRate.DisplayLayout.Bands[0].Columns[0].AutoSizeMode=Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
	            grdElencoDataBit.DisplayLayout.Bands[0].Columns[0].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
	            grdElencoParity.DisplayLayout.Bands[0].Columns["Nome"].AutoSizeMode=Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
                grdElencoBitStop.DisplayLayout.Bands[0].Columns["Nome"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
	


                


	            // With the DropDownList style, the PORTA cell accepts only an entry picked from
	            // grdElencoPorte and cannot take free text. The same pairing of style and list is
	            // repeated for the other four setting columns.
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["PORTA"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["PORTA"].ValueList= grdElencoPorte;

	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["BAUDRATE"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["BAUDRATE"].ValueList = grdElencoBaudRate;

	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["DATABIT"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["DATABIT"].ValueList = grdElencoDataBit;

	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["PATITY"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
	            // The grid column name PATITY is used as it appears in the bound table and in
	            // wt_ElencoPorte_InitializeLayout.
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["PATITY"].ValueList = grdElencoParity;

	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["STOP"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
	            wt_ElencoPorte.DisplayLayout.Bands[0].Columns["STOP"].ValueList = grdElencoBitStop;
	    
            }
            catch (System.Exception ex)
            {
                // The exception text is kept in a local only; nothing is shown to the user or
                // rethrown.
                string msg = ex.Message;
            }
        }

        #endregion


        #region Evento CellChange
        /// <summary>
        /// An empty ID marks a row that has never been edited. The first cell change on such a row
        /// gives it identity. For example, typing into a fresh row with ID DBNull creates a Guid,
        /// and later edits in that row see a non-empty ID and skip this block.
        /// </summary>
        private void wt_ElencoPorte_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell.Row.Cells["ID"].Value == DBNull.Value ||
                e.Cell.Row.Cells["ID"].Value.ToString() == string.Empty)
            {
                // A new Guid is generated on the client, so the row has its key before anything is
                // saved.
                e.Cell.Row.Cells["ID"].Value = Guid.NewGuid();
                // The row is tied to the node held in the first row of _dtNodo.Nodo, so that table
                // must contain at least one row at this point.
                e.Cell.Row.Cells["IDNODO"].Value = this._dtNodo.Nodo.Rows[0]["IDNODO"];

                // Called only once per row, on the edit that gives the row its ID, and not on
                // later edits.
                AggiungiRigaVuota();
            }
        }
        #endregion

        #region Evento BeforeRowsDeleted
        /// <summary>
        /// Replaces the grid's built-in delete prompt with a localized Yes/No question that uses
        /// the panel's title as the caption.
        /// </summary>
        private void wt_ElencoPorte_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
                    
            // Any answer other than Yes cancels the deletion, so closing the box or choosing No
            // keeps the rows.
            if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_QuestionDeletePorta", "Sei sicuro di eliminare la configurazione della porta selezionata?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
        }
        #endregion
    }
}
