/*
 * Event handlers of the instrument info panel. The setup grid allows in-grid editing only in the
 * IMPOSTAZIONE column and puts a floating spin editor over VALORE cells. A background worker
 * deletes the instrument in one of three modes, then notifies subscribers and either asks for the
 * node to be removed or refreshed before closing the panel. The publish and alarm-delay grids get
 * the same styling, and their visible columns and widths come from width maps. Edits to alarm
 * delays mark the panel as changed. Enabling HACCP is refused when the selected node saves less
 * often than every 60 minutes.
 */
#region Using directives

using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using PeltaDex;
using AlnoTia.Utilities;
using AlnoTia.pnl.Ricettario;
using DBLibrary;
using BLLibrary;
using AlnoTia.ctrl;
using AlnoTia.Resources;
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;
using DBLibrary.Dati;
using DBLibrary.SystemObjects;
using wtMBLibrary;
using AlnoTia.Launcher;
using AlnoTia.Login;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using PeltaDex.Dati;
using Infragistics.Shared;
using System.Web;

#endregion

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : wt_panel
	{
        /// <summary>
        /// Decides how a setup-grid cell is edited. VALORE cells are edited through grdSpinEditor
        /// placed over the cell. IMPOSTAZIONE cells use the grid's own editor. Every other column
        /// is read-only.
        /// </summary>
        private void grdSetupStrum_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
			UltraGridCell oActiveCell = grdSetupStrum.ActiveCell;
			// Nothing to place the spin editor over when no cell is active or the cell has no
			// on-screen element, for example when it is scrolled out of view. In that case the
			// event is left uncancelled.
			if (oActiveCell == null) return;
			var cellElement = (CellUIElement)oActiveCell.GetUIElement(grdSetupStrum.ActiveRowScrollRegion, grdSetupStrum.ActiveColScrollRegion);
			if (cellElement == null) return;
			
			// RectInsideBorders is relative to the grid, so adding the grid's Location moves it
			// into the grid's parent coordinates. The editor lines up only if it sits in that same
			// parent. Example: a cell at (10,40) in a grid at (100,200) puts the editor at
			// (110,240).
			int xPos = cellElement.RectInsideBorders.Location.X + grdSetupStrum.Location.X;
			int yPos = cellElement.RectInsideBorders.Location.Y + grdSetupStrum.Location.Y;
			int largo = cellElement.RectInsideBorders.Width;
			int alto = cellElement.RectInsideBorders.Height;
			// The spin editor's value, limits and step are taken from the same row. Each setup row
			// therefore carries its own range in VAL_MIN and VAL_MAX and its own increment in
			// STEP.
			if (oActiveCell.Column.Key == "VALORE")
			{
				grdSpinEditor.SetBounds(xPos, yPos, largo, alto);
				// Each cell goes through ToString and then Double.Parse with the current culture.
				// VALORE, VAL_MAX, VAL_MIN and STEP must therefore all hold numeric values for
				// this row.
				grdSpinEditor.Valore = Double.Parse(oActiveCell.Row.Cells["VALORE"].Value.ToString());
				grdSpinEditor.MaxVal = Double.Parse(oActiveCell.Row.Cells["VAL_MAX"].Value.ToString());
				grdSpinEditor.MinVal = Double.Parse(oActiveCell.Row.Cells["VAL_MIN"].Value.ToString());
				grdSpinEditor.Step = Double.Parse(oActiveCell.Row.Cells["STEP"].Value.ToString());
				grdSpinEditor.Visible = true;
				grdSpinEditor.Focus();
				grdSpinEditor.BringToFront();
				// Cancelling stops the grid opening its own editor on the cell, so the user types
				// only into the spin editor that now has focus.
				e.Cancel = true;
			}
			else
			{
				// Only IMPOSTAZIONE reaches the grid's built-in editor. Any other column key
				// cancels the edit.
				if (oActiveCell.Column.Key != "IMPOSTAZIONE")
					e.Cancel = true;
			}
		}

		/// <summary>
		/// Shared by grids through sender. The newly active row's selector shows image index 1.
		/// </summary>
		private void grd_AfterRowActivate(object sender, EventArgs e)
		{
			UltraGrid oGrid = (UltraGrid)sender;
			if (oGrid.ActiveRow != null)
				oGrid.ActiveRow.RowSelectorAppearance.Image = 1;
		}

		/// <summary>
		/// Paired with grd_AfterRowActivate. The row being left gets image 0 back, the default set
		/// in the InitializeLayout handlers, so at most the active row shows image 1.
		/// </summary>
		private void grd_BeforeRowDeactivate(object sender, CancelEventArgs e)
		{
			UltraGrid oGrid = (UltraGrid)sender;
			
			if (oGrid.ActiveRow != null)
				oGrid.ActiveRow.RowSelectorAppearance.Image = 0;
		}

		/// <summary>
		/// _aggiornamentoTPC, behind this event, is invoked in wt_lavoratore_RunWorkerCompleted
		/// after a successful deletion.
		/// </summary>
		public delegate void AggiornamentoTPCEvent();
		public event AggiornamentoTPCEvent AggiornaTPC
		{
			// The events only wrap the private delegates _aggiornamentoTPC, _aggiornamentoStrTPC and
			// _aggiornamentoAllarmi, which are invoked directly elsewhere.
			add { _aggiornamentoTPC += value; }
			remove { _aggiornamentoTPC -= value; }
		}

		public delegate void AggiornamentoStrTPCEvent();
		public event AggiornamentoStrTPCEvent AggiornaStrTPC
		{
			add { _aggiornamentoStrTPC += value; }
			remove { _aggiornamentoStrTPC -= value; }
		}

		public delegate void AggiornamentoAllarmi();
		public event AggiornamentoAllarmi OnAggiornaAllarmi
		{
			add { _aggiornamentoAllarmi += value; }
			remove { _aggiornamentoAllarmi -= value; }
		}

		/// <summary>
		/// Runs on the background worker. e.Argument must be a boxed int. 3 removes only the TPC
		/// and map data, 1 does a complete device deletion, and 2 a plain device deletion. The bool
		/// put in e.Result is read by wt_lavoratore_RunWorkerCompleted. _IDSQLite is used instead
		/// of _ID whenever OnlyDatalogger is set.
		/// </summary>
		private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			bool bRes = true;
			
			if((int)e.Argument == 3)//solo tpc
			{
				_bTPC = true;

                // && short-circuits. If dtTPC.EliminaStrumento returns false,
                // dtMaps.EliminaStrumento is not called and the result is false.
                if (OnlyDatalogger)
                    e.Result = (dtTPC.EliminaStrumento(_IDSQLite, _conn) && dtMaps.EliminaStrumento(_IDSQLite,_conn));
                else
				    e.Result = (dtTPC.EliminaStrumento(_ID, _conn) && dtMaps.EliminaStrumento(_ID, _conn));
				// Returns early so the switch below is skipped and e.Result keeps the TPC/maps
				// outcome.
				return;
			}

			// Filled by DeleteComplete with a message when case 1 fails.
			string sResult = String.Empty;
			// Any argument other than 1, 2 or 3 matches no case. bRes then stays true and a
			// success is reported without deleting anything.
			switch((int)e.Argument)
			{
				case 1:
					// _bTPC is set to true only when the device is not on an SD card. For example,
					// _bIS_SDCard = true gives _bTPC = false.
					_bTPC = !_bIS_SDCard;
                    if (OnlyDatalogger)
                        bRes = _dtDispositivo.DeleteComplete(_IDSQLite,_bIS_SDCard, ref sResult);
                    else
					    bRes = _dtDispositivo.DeleteComplete(_ID, _bIS_SDCard, ref sResult);
					// The failure text from DeleteComplete is shown here, from the worker's
					// DoWork. The generic warning in RunWorkerCompleted follows it because bRes is
					// false.
					if (!bRes)
						MessageBox.Show(sResult);
					break;
				case 2:
					// Plain deletion always clears _bTPC, whatever the SD-card flag.
					_bTPC = false;
					if (OnlyDatalogger)
                        bRes = _dtDispositivo.Delete(_IDSQLite);
                    else
						bRes = _dtDispositivo.Delete(_ID);
					break;
			}
			e.Result = bRes;
		}
		private void wt_lavoratore_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{

		}

		private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Expects the bool that wt_lavoratore_DoWork stored in e.Result.
			bool bResult = (bool)e.Result;
			if (bResult)
			{
				// Subscribers added through AggiornaTPC are called only after a successful
				// deletion. The null check covers the case of no subscribers.
				if(_aggiornamentoTPC != null)
					_aggiornamentoTPC();
				// Users with the EliminaNodo permission get a removal request for the STRUMENTO
				// node identified by _ID. Users without it get only a refresh request for
				// STRUMENTO.
				if (MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
				{
					RichiediElinimazione("STRUMENTO", _ID.ToString());
				}
				else
				{
					RichiediAggiornamento("STRUMENTO");
				}
			}
			else
			{
				// The text comes from the resource manager by key, with the Italian string as
				// fallback. The panel's Text is used as the caption.
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_NoDeleteMsg", "Attenzione: eliminazione non eseguita. Controlla che lo strumento non sia ancora abilitato!"),
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Runs on both success and failure. The progress panel is hidden and the panel is
			// closed even when the deletion did not happen.
			pnlAvanzamentoComandi.Visible = false;
			ChiudiPanel();
		}
		/// <summary>
		/// Editing the no-link delay marks the panel as modified and sets _bModificaCritica as
		/// well.
		/// </summary>
		private void wt_DelayNoLink_txtEditDoneEvent(object sender, EventArgs ce)
		{
			Modificato = true;
			_bModificaCritica = true;
		}

		/// <summary>
		/// Any cell update in grdAlarmDelay sets the same two flags as a delay text edit.
		/// </summary>
		private void grdAlarmDelay_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			Modificato = true;
			_bModificaCritica = true;
		}

		#region Pubblica

		/// <summary>
		/// Edits to the ID column are undone at each keystroke with CancelUpdate, so the cell never
		/// keeps a changed value.
		/// </summary>
		private void grdPubblicaDati_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			
			if(e.Cell.Column.Key == "ID")
			{
				e.Cell.CancelUpdate();
			}
		}

		/// <summary>
		/// Blocks editing of the DESCRI column. ActiveCell is read without a null check, so an
		/// active cell is expected whenever this event fires.
		/// </summary>
		private void grdPubblicaDati_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string sColKey = grdPubblicaDati.ActiveCell.Column.Key;
			if (sColKey == "DESCRI")
				e.Cancel = true;
		}

        /// <summary>
        /// Styles the publish grid and picks its visible columns from _colWidthVariabili. Apart
        /// from the grid instance and the width map, the styling matches
        /// grdHACCPMeasures_InitializeLayout, so a look change must be made in both handlers.
        /// </summary>
        private void grdPubblicaDati_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            UltraGrid oGrid = (UltraGrid)sender;
            oGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            oGrid.UseFlatMode = DefaultableBoolean.False;

            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;

            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            // Width of the row selector column, which shows image 0 or 1 depending on whether the
            // row is active.
            e.Layout.Override.RowSelectorWidth = 18;
            
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            // Default selector image for every row. grd_AfterRowActivate switches the active row
            // to 1 and grd_BeforeRowDeactivate sets it back to 0.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;

            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Bottom;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            // Cells are filled with a vertical gradient from light grey-blue (207,212,215) to a
            // darker shade (173,182,187).
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            // Selected cells and the active row below use the same gradient colours as ordinary
            // cells. They differ only by bold text.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Row background and border are transparent, so the look of a row comes from its cells
            // and the cell spacing set above.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            grdPubblicaDati.AlphaBlendMode = AlphaBlendMode.Disabled;

            // Rows in the publish grid cannot be added or deleted from the UI; only existing rows
            // are shown.
            grdPubblicaDati.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdPubblicaDati.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grdPubblicaDati.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            // Column rule: a column is shown only if its key is in _colWidthVariabili with a width
            // above 0. It then takes that width and its caption from _colMap. A missing key or a
            // width of 0 or less hides it. Example: a map entry of 120 gives a 120-pixel column,
            // and 0 hides it.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
            {
                // Each column has its own try. A failed int cast or a missing caption in _colMap
                // shows the message and the loop goes on with the next column.
                try
                {
                    if (_colWidthVariabili.Contains(e.Layout.Bands[0].Columns[i].Key))
                    {
                        if ((int)_colWidthVariabili[e.Layout.Bands[0].Columns[i].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[i].Width = (int)_colWidthVariabili[e.Layout.Bands[0].Columns[i].Key];
                            // The width is set before the caption. If the caption lookup throws,
                            // the column stays visible with its new width and its default header.
                            e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
                        }
                        else e.Layout.Bands[0].Columns[i].Hidden = true;
                    }
                    else e.Layout.Bands[0].Columns[i].Hidden = true;

                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }

        }
		#endregion

        /// <summary>
        /// Re-checks the HACCP option each time it is ticked. Unchecking is never validated.
        /// </summary>
        private void wt_HACCPEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (wt_HACCPEnabled.Checked /* limite del salvataggio minore o uguale a 60 minuti*/) 
            {
                // Reads the save interval of the node selected in wt_Nodo, whose SelectedValue
                // must be a Guid. Per the comment above it is in minutes: 60 is accepted, 61 is
                // rejected.
                if(DBLibrary.Dati.dtNodo.DaiIntervalloSalvataggio(_sConn,(Guid)wt_Nodo.SelectedValue) > 60)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_TimeForHACCP", "ATTENZIONE: per gestire correttamente l'HACCP il tempo di salvataggio del nodo deve essere inferiore o uguale a 60 minuti."),
                    "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Unticking raises CheckedChanged again with Checked false, which leaves the
                    // handler at once, so the reset does not loop.
                    wt_HACCPEnabled.Checked = false;
                }
            }
            
        }

        /// <summary>
        /// Same styling and column rules as grdPubblicaDati_InitializeLayout, driven by
        /// _colWidthHACCP instead. It also gives RITARDO_ALLARME an integer editor.
        /// </summary>
        private void grdHACCPMeasures_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGrid oGrid = (UltraGrid)sender;
            oGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            oGrid.UseFlatMode = DefaultableBoolean.False;

            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;

            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;

            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Bottom;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            // grdAlarmDelay is named directly here and below. These settings land on that grid
            // whichever grid raised the event, while the styling above goes to the sender.
            grdAlarmDelay.AlphaBlendMode = AlphaBlendMode.Disabled;

            grdAlarmDelay.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdAlarmDelay.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grdAlarmDelay.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            // A column is shown only when _colWidthHACCP holds its key with a positive width, and
            // its caption comes from _colMap. Errors are reported per column, as in the publish
            // grid.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
            {
                try
                {
                    if (_colWidthHACCP.Contains(e.Layout.Bands[0].Columns[i].Key))
                    {
                        if ((int)_colWidthHACCP[e.Layout.Bands[0].Columns[i].Key] > 0)
                        {
                            e.Layout.Bands[0].Columns[i].Width = (int)_colWidthHACCP[e.Layout.Bands[0].Columns[i].Key];
                            e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
                        }
                        else e.Layout.Bands[0].Columns[i].Hidden = true;
                    }
                    else e.Layout.Bands[0].Columns[i].Hidden = true;

                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }

            // The editor is found by display text in the list from GetEditorsValueList, and the
            // matching item's Tag holds the editor instance.
            string sItemVal = "Integer";
            ValueList valueList = GetEditorsValueList();
            int iItemIndex = valueList.FindStringExact(sItemVal);

            EmbeddableEditorBase oEditor = null;
            // If no item reads exactly Integer, oEditor stays null and null is assigned to the
            // column's Editor below.
            if (iItemIndex >= 0)
                oEditor = (EmbeddableEditorBase)valueList.ValueListItems[iItemIndex].Tag;

            // RITARDO_ALLARME must exist in band 0, because both lines index it by key. Its values
            // are right-aligned like numbers.
            e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = oEditor;
            grdAlarmDelay.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

        }
    }
}
