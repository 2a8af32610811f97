/*
 * Handles one instrument's detail panel: it overlays a spin editor on the value cells of the setup
 * grid, limits which cells of the other grids can be edited, and marks the panel modified when
 * delay or HACCP values change. Deletions run on a background worker whose integer argument picks
 * the mode. The completion handler then reports the outcome, notifies listeners and closes the
 * panel. The two InitializeLayout handlers apply the same look, then show or hide each column from
 * a width map and take captions from the shared _colMap. Enabling HACCP is refused when the
 * selected node's save interval exceeds 60.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using System.Data.SqlClient;
using DBLibrary.Dati;
using DBLibrary.Connessione;
using Infragistics.Win;
using AlnoTia.Utilities;
using System.Drawing.Drawing2D;

namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : AlnoTia.pnl.wt_panel
    {
        #region Set Abilitazione Grid Setup
        /// <summary>
        /// Replaces in-place editing of the VALORE column with the floating grdSpinEditor and lets
        /// only IMPOSTAZIONE edit inside the grid itself; every other column is kept read-only by
        /// cancelling the event.
        /// </summary>
        private void grdSetupStrum_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGridCell cella = grdSetupStrum.ActiveCell;
            // With no active cell the handler returns without cancelling, so the grid's own
            // handling goes on unchanged.
            if (cella == null)
                return;

            // The UI element gives the cell's drawn rectangle within the grid for the current
            // scroll regions; when it is null the handler returns without cancelling.
            CellUIElement cuie = (CellUIElement)cella.GetUIElement(this.grdSetupStrum.ActiveRowScrollRegion, this.grdSetupStrum.ActiveColScrollRegion);

            if (cuie == null)
                return;

            // Adding the grid's Location turns the cell rectangle from grid coordinates into those
            // of the grid's container, where SetBounds places the editor when it shares that
            // container: a cell at (120, 40) in a grid located at (10, 200) puts the editor at
            // (130, 240).
            int nPosX = cuie.RectInsideBorders.Location.X + this.grdSetupStrum.Location.X;
            int nY = cuie.RectInsideBorders.Location.Y + this.grdSetupStrum.Location.Y;
            // RectInsideBorders leaves out the cell border, so the editor covers only the cell's
            // content area.
            int nDimX = cuie.RectInsideBorders.Width;
            int nAltezza = cuie.RectInsideBorders.Height;

            if (cella.Column.Key == "VALORE")
            {
                grdSpinEditor.SetBounds(nPosX, nY, nDimX, nAltezza);
                // Value, limits and step are read as text from the same row and parsed with
                // double.Parse, so VALORE, VAL_MAX, VAL_MIN and STEP must all hold text that
                // parses as a number in the current culture before the editor can appear.
                this.grdSpinEditor.Valore = double.Parse(cella.Row.Cells["VALORE"].Value.ToString());
                this.grdSpinEditor.MaxVal = double.Parse(cella.Row.Cells["VAL_MAX"].Value.ToString());
                this.grdSpinEditor.MinVal = double.Parse(cella.Row.Cells["VAL_MIN"].Value.ToString());
                this.grdSpinEditor.Step = double.Parse(cella.Row.Cells["STEP"].Value.ToString());
                // Shown, focused and raised above the grid so it sits on top of the cell it stands
                // in for and receives keyboard input at once.
                this.grdSpinEditor.Visible = true;
                this.grdSpinEditor.Focus();
                this.grdSpinEditor.BringToFront();
                // Cancelling keeps the grid's own cell editor closed, so the value changes only
                // through the overlay.
                e.Cancel = true;
            }
            else
            {
                // IMPOSTAZIONE is the only column allowed to enter the grid's own edit mode.
                if (cella.Column.Key != "IMPOSTAZIONE")
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion 

        #region Highlight riga selezionata
        /// <summary>
        /// The grid is taken from sender, so any grid wired to this handler gets the Arrow resource
        /// image on the row selector of its newly active row.
        /// </summary>
        private void grd_AfterRowActivate(object sender, EventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;
            if (grd.ActiveRow != null)
            {
                grd.ActiveRow.RowSelectorAppearance.Image = AlnoTia.Properties.Resources.Arrow;
            }
        }

        /// <summary>
        /// Fires while the departing row is still ActiveRow, so the arrow is cleared from the row
        /// being left before AfterRowActivate puts it on the next one.
        /// </summary>
        private void grd_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;
            if (grd.ActiveRow != null)
            {
                grd.ActiveRow.RowSelectorAppearance.Image = null;
            }
        }
        #endregion

        /// <summary>
        /// Raised by the worker's completion handler after every successful run, before the node
        /// deletion or refresh is requested.
        /// </summary>
        public event AggiornamentoTPCEvent AggiornaTPC;
        public event AggiornamentoStrTPCEvent AggiornaStrTPC;
        public event AggiornamentoAllarmi OnAggiornaAllarmi;

        /// <summary>
        /// Runs on the worker thread; e.Argument selects the operation (3 removes the instrument
        /// from dtTPC and dtMaps, 1 deletes it completely, 2 deletes its data) and e.Result always
        /// receives a bool that RunWorkerCompleted reads. In every branch OnlyDatalogger decides
        /// whether _IDSQLite or _ID identifies the instrument.
        /// </summary>
        private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Starts true, so an argument other than 1, 2 or 3 reports success without doing any
            // work.
            bool bRisultato = true;

            if ((int)e.Argument == 3)
            {
                _bTPC = true;
                if (OnlyDatalogger)
                {
                    // The && short-circuits: the dtMaps removal is attempted only if the dtTPC
                    // removal returned true, and the result is true only when both did.
                    e.Result = (dtTPC.EliminaStrumento(_IDSQLite, _conn) && dtMaps.EliminaStrumento(_IDSQLite, _conn));
                }
                else
                {
                    e.Result = (dtTPC.EliminaStrumento(_ID, _conn) && dtMaps.EliminaStrumento(_ID, _conn));
                }
            }
            else
            {
                string errorMess = String.Empty;
                switch ((int)e.Argument)
                {
                    case 1: //Elimina strumento completo
                        // _bTPC is cleared for SD-card instruments and set otherwise, and
                        // _bIS_SDCard is also passed to DeleteComplete.
                        _bTPC = !_bIS_SDCard;
                        if (OnlyDatalogger)
                        {
                            // errorMess is filled by reference with the failure text shown just
                            // below when the call returns false.
                            bRisultato = _dtDispositivo.DeleteComplete(this._IDSQLite, _bIS_SDCard, ref errorMess);
                        }
                        else
                        {
                            bRisultato = _dtDispositivo.DeleteComplete(this._ID, _bIS_SDCard, ref errorMess);
                        }
                        if (!bRisultato)
                        {
                            MessageBox.Show(errorMess);
                        }
                        break;
                    // Removes only the instrument's data through Delete instead of DeleteComplete,
                    // and always clears _bTPC.
                    case 2: //Elimina dati
                        _bTPC = false;
                        if (OnlyDatalogger)
                        {
                            bRisultato = this._dtDispositivo.Delete(this._IDSQLite);
                        }
                        else
                        {
                            bRisultato = this._dtDispositivo.Delete(this._ID);
                        }
                        break;
                }
                // Only modes 1 and 2 reach this assignment; mode 3 has already set e.Result
                // directly.
                e.Result = bRisultato;
            }
        }
        private void wt_lavoratore_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs back on the UI thread when the worker was started from it; e.Result is the bool set
        /// in DoWork.
        /// </summary>
        private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && (bool)e.Result)
            {
                // The null check skips the call when nobody has subscribed to AggiornaTPC.
                if (AggiornaTPC != null)
                {
                    AggiornaTPC();
                }

                // With the EliminaNodo permission the deletion of STRUMENTO is requested for this
                // instrument's _ID, even when OnlyDatalogger chose _IDSQLite for the work itself;
                // without it only a refresh of STRUMENTO is requested.
                if (MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    RichiediElinimazione("STRUMENTO", _ID.ToString());
                else
                    RichiediAggiornamento("STRUMENTO");
            }
            else
            {
                // Shown for any false result, including mode 1 after DoWork has already shown its
                // own error text.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_NoDeleteMsg", "Attenzione: eliminazione non eseguita. Controlla che lo strumento non sia ancora abilitato!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Reached on both outcomes: the progress panel is hidden and the panel is closed
            // whether or not the deletion succeeded.
            pnlAvanzamentoComandi.Visible = false;
            ChiudiPanel();
        }

        /// <summary>
        /// Editing the no-link delay marks the panel modified and also flags the change as
        /// critical, as a change in grdAlarmDelay does.
        /// </summary>
        private void wt_DelayNoLink_txtEditDoneEvent(object sender, EventArgs ce)
        {
            Modificato = true;
            this._bModificaCritica = true;
        }

        /// <summary>
        /// Any committed cell update in grdAlarmDelay counts as a critical change.
        /// </summary>
        private void grdAlarmDelay_AfterCellUpdate(object sender, CellEventArgs e)
        {
            Modificato = true;
            this._bModificaCritica = true;
        }

        #region PUBBLICA DATI
        /// <summary>
        /// Each change typed into the ID column is rolled back at once by CancelUpdate, keeping IDs
        /// fixed while the other columns stay editable.
        /// </summary>
        private void grdPubblicaDati_CellChange(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "ID")
            {
                e.Cell.CancelUpdate();
            }
        }

        /// <summary>
        /// DESCRI never enters edit mode; ActiveCell is read without a null check, so an active
        /// cell must exist when this event fires.
        /// </summary>
        private void grdPubblicaDati_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.grdPubblicaDati.ActiveCell.Column.Key == "DESCRI")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Styles the first band of grdPubblicaDati and decides which columns appear;
        /// grdHACCPMeasures_InitializeLayout repeats the same appearance settings, so a visual
        /// change made here needs the same change there.
        /// </summary>
        private void grdPubblicaDati_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;

            // OS themes and flat mode are off so that the custom appearances set below are the
            // ones drawn.
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;


            e.Layout.Override.RowSelectorWidth = 18;

            // These band-level header settings take precedence over the layout-level override,
            // which only forces an opaque header background.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;


            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            // AlphaLevel 1 with UseAlphaLevel leaves the row-selector background almost fully
            // transparent; its image starts empty and grd_AfterRowActivate later sets it on the
            // active row only.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = null;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Bottom;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            // Cells, selected cells and the active row share the same vertical gradient, so
            // selection shows only as bold text, not as a change of colour.
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Row backgrounds and borders are transparent, so only the spaced, raised cells stand
            // out.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            //Row selector header color
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            grdPubblicaDati.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;

            // Users can append rows but never delete them, and row selectors stay visible so the
            // active-row arrow has a place to show.
            grdPubblicaDati.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
            grdPubblicaDati.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grdPubblicaDati.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;

            // A column is shown only when _colWidthVariabili holds its key with a positive width,
            // which then sets the width and takes the header caption from _colMap; a width of 0 or
            // less, or a missing key, hides it. An entry of 120 gives a 120-wide column, and 0
            // hides it.
            for (int nI = 0; nI < e.Layout.Bands[0].Columns.Count; nI++)
            {
                // An exception for one column, such as a width entry that is not a boxed int, is
                // shown in a message box and the loop moves on to the next column.
                try
                {
                    if (_colWidthVariabili.Contains(e.Layout.Bands[0].Columns[nI].Key))
                    {
                        if ((int)_colWidthVariabili[e.Layout.Bands[0].Columns[nI].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[nI].Width = (int)_colWidthVariabili[e.Layout.Bands[0].Columns[nI].Key];
                            e.Layout.Bands[0].Columns[nI].Header.Caption = _colMap[e.Layout.Bands[0].Columns[nI].Key].ToString();
                        }
                        else
                        {
                            e.Layout.Bands[0].Columns[nI].Hidden = true;
                        }
                    }
                    else
                    {
                        e.Layout.Bands[0].Columns[nI].Hidden = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        } 

        #endregion

        #region HACCP
        /// <summary>
        /// Checking the box asks dtNodo for the save interval of the node chosen in wt_Nodo, whose
        /// SelectedValue must be a Guid. A value above 60 (minutes, per the message) is refused: 90
        /// unchecks the box, while 60 keeps it.
        /// </summary>
        private void wt_HACCPEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (wt_HACCPEnabled.Checked)
            {
                if (dtNodo.DaiIntervalloSalvataggio(_sConn, (Guid)wt_Nodo.SelectedValue) > 60)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_TimeForHACCP", "ATTENZIONE: per gestire correttamente l'HACCP il tempo di salvataggio del nodo deve essere inferiore o uguale a 60 minuti."), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Unchecking raises CheckedChanged again, but with Checked false the interval
                    // check is skipped, so the handler does not loop.
                    wt_HACCPEnabled.Checked = false;
                }
            }
        }

        /// <summary>
        /// Applies the same styling as grdPubblicaDati_InitializeLayout but through sender, uses
        /// _colWidthHACCP as the width map, and then gives RITARDO_ALLARME an integer editor.
        /// </summary>
        private void grdHACCPMeasures_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;

            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;


            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;


            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = null;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;

            
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Bottom;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            //Row selector header color
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            grd.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;

            grd.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
            grd.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grd.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;

            for (int nI = 0; nI < e.Layout.Bands[0].Columns.Count; nI++)
            {
                try
                {
                    // Same show-or-hide rule as the publish grid: a positive entry in
                    // _colWidthHACCP sets the width and the _colMap caption, and anything else
                    // hides the column.
                    if (_colWidthHACCP.Contains(e.Layout.Bands[0].Columns[nI].Key))
                    {
                        if ((int)_colWidthHACCP[e.Layout.Bands[0].Columns[nI].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[nI].Width = (int)_colWidthHACCP[e.Layout.Bands[0].Columns[nI].Key];
                            e.Layout.Bands[0].Columns[nI].Header.Caption = _colMap[e.Layout.Bands[0].Columns[nI].Key].ToString();
                        }
                        else
                        {
                            e.Layout.Bands[0].Columns[nI].Hidden = true;
                        }
                    }
                    else
                    {
                        e.Layout.Bands[0].Columns[nI].Hidden = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }


            // The editor is found by its exact display text in the list from GetEditorsValueList,
            // whose item Tag holds the editor instance; when no item matches, editor stays null
            // and that null is what gets assigned.
            string strRitardoAllarme = "Integer";
            Infragistics.Win.ValueList cmb = GetEditorsValueList();
            int nIdxRA = cmb.FindStringExact(strRitardoAllarme);
            EmbeddableEditorBase editor = null;
            if (nIdxRA >= 0)
            {
                editor = (EmbeddableEditorBase)cmb.ValueListItems[nIdxRA].Tag;
            }       
            // The band must contain RITARDO_ALLARME, because this key lookup sits outside the
            // per-column try blocks.
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = editor;
            // Right alignment goes to the RITARDO_ALLARME column of grdAlarmDelay, not of this
            // grid, so grdAlarmDelay's layout must already have that column when this runs.
            grdAlarmDelay.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

        }

        /// <summary>
        /// Only HACCP_ABILITATO can enter edit mode; every other measure column stays read-only.
        /// </summary>
        private void grdHACCPMeasures_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (grdHACCPMeasures.ActiveCell.Column.Key != "HACCP_ABILITATO")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Sets Modificato only, without the critical flag that the delay handlers also raise.
        /// </summary>
        private void grdHACCPMeasures_AfterCellUpdate(object sender, CellEventArgs e)
        {
            Modificato = true;
        }
        #endregion
    }
}
