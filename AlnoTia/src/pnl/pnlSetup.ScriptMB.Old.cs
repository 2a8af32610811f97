/*
 * Handles two setup features: a grid of recipients in _dtMailAlive_Destinations and the import of
 * a script file picked with the .mb filter. The grid handlers style the grid, set _bModificatoMail
 * on edits and confirmed deletes, switch the active row's selector image, and keep an empty row at
 * the end for new entries. Choosing a file fills wt_PathScriptMB. Execute shows the progress
 * panels and starts the wt_runScript BackgroundWorker with that path. DoWork runs the file in
 * blocks separated by "go" lines inside one transaction on _conn and reports percent progress, and
 * RunWorkerCompleted shows the outcome, offers a restart and hides the panels.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;

using System.IO.Ports;

using AlnoTia;
using PeltaDex;
using BLLibrary;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;

using DBLibrary.Connessione;
using Infragistics.Win.UltraWinProgressBar;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Gestione Setup
	/// </summary>

	public partial class pnlSetup : wt_panel
	{
		// per aggiornare controllo TPC da Setup
		public delegate void AggiornamentoTPCEvent();
		
		#region Eventi Appearence Ultragrid

		#region Grid Dati
		#region Grid Dati
		/// <summary>
		/// Styles the recipient grid when its layout is initialized, then sets up the DESTI column.
		/// Band 0 must contain a DESTI column for the last three lines to work.
		/// </summary>
		private void grdMailAlive_Desti_InitializeLayout(
			 object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
				// Assumes the handler is attached to an UltraGrid; any other sender makes the cast
				// throw InvalidCastException.
				UltraGrid grailXX = ((UltraGrid)sender);
				grailXX.UseOsThemes = DefaultableBoolean.False;
				grailXX.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
				grailXX.UseFlatMode = DefaultableBoolean.False;

				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = System.Drawing.Color.Transparent;
				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = System.Drawing.Color.Transparent;
				grailXX.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;
                // area selettore riga
                e.Layout.Override.RowSelectorWidth = 18;

                // la banda è la porzione contenente i dati della griglia, ce ne possono essere più delle altre
                // già specificate
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;

                // The row selector images are integer indices. Index 0 is the default here, and
                // the activation and edit handlers below switch the active row among indices 0, 1
                // and 4.
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.RowSpacingBefore = 5;
                e.Layout.Bands[0].Override.CellSpacing = 2;

                // riga
                e.Layout.Bands[0].Override.CellPadding = 0;
                e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
                e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;


				// Raised cell borders with no row border, together with CellSpacing 2 and
				// RowSpacingBefore 5, make each cell look like a separate raised tile.
				e.Layout.Bands[0].Override.BorderStyleCell =
					 Infragistics.Win.UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[0].Override.BorderStyleRow =
					 Infragistics.Win.UIElementBorderStyle.None;

				#region Cella non Selezionata
				// non seleziona
				// bordo
				e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
				// sfondo
				e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
				e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
				e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
				e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
				// font
				e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
				e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
				e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
				#endregion
				#region Cella Selezionata
				// Same colours as an unselected cell, so a selected cell differs only by its bold
				// font.
				e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
				// sfondo
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
				e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
				// font
				e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
				e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
				#endregion
				#region Cella Attiva
				// Like a selected cell, the active row is marked only by bold text, because its
				// colours match the unselected cell.
				e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
				// sfondo
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
				e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
				// font
				e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
				e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
				#endregion
				#region Righe
				// riga
				// sfondo
				e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
				e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;


                // selezionata
                // sfondo
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;
                #endregion

                #region RowSelectorHeader
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;
                #endregion
                #endregion

                #region Opzioni
                // The caption comes from the resource "mail_Desti" with an empty fallback, so a
                // missing resource leaves the header blank.
                e.Layout.Bands[0].Columns["DESTI"].Hidden = false;
                e.Layout.Bands[0].Columns["DESTI"].Width = 200;
                e.Layout.Bands[0].Columns["DESTI"].Header.Caption = MDIMainForm.resourceMan.getString("mail_Desti", "");
                #endregion

		}

		/// <summary>
		/// Turns off the grid's own confirmation prompt and shows a Yes/No box instead. Any answer
		/// other than Yes cancels the delete, and Yes sets _bModificatoMail so the removal counts
		/// as an unsaved change.
		/// </summary>
		private void grdMailAlive_Desti_BeforeRowsDeleted(
			 object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
		{
			e.DisplayPromptMsg = false;
			if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_QuestionDelete", "Sei sicuro il destinatario selezionato?"), this.Text
				 , MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				e.Cancel = true;
			else
				_bModificatoMail = true;

		}
		
		/// <summary>
		/// Gives the row that has just become active selector image 1.
		/// </summary>
		private void grdMailAlive_Desti_AfterRowActivate(object sender, EventArgs e)
		{
			this.grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 1;
		}
		
		/// <summary>
		/// Puts image 0 back on the row that is losing activation, before the next row's
		/// AfterRowActivate sets image 1 on it.
		/// </summary>
		private void grdMailAlive_Desti_BeforeRowDeactivate(object sender, CancelEventArgs e)
		{
			this.grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 0;
		}
		
		/// <summary>
		/// While a cell is being edited, the active row shows image 4 until it is deactivated.
		/// </summary>
		private void grdMailAlive_Desti_AfterEnterEditMode(object sender, EventArgs e)
		{
			this.grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 4;
		}

		#endregion
		#endregion

		#region Dataset Grid

		/// <summary>
		/// NewRow fills each column with its default value, which is DBNull for a column without a
		/// DefaultValue. EliminaRigaVuota relies on this when it checks DESTI.
		/// </summary>
		private void AggiungiRigaVuota_MailAliveDesti()
		{
			DataRow MailAliveDesti_EmptyRow = _dtMailAlive_Destinations.NewRow();
			_dtMailAlive_Destinations.Rows.Add(MailAliveDesti_EmptyRow);
		}

		/// <summary>
		/// Checks only the last row and deletes it only if DESTI is still DBNull; an empty string
		/// is not DBNull, so such a row stays. A row in the Added state is removed from the table
		/// outright by Delete. The table needs at least one row, because with none Rows[Count - 1]
		/// raises IndexOutOfRangeException.
		/// </summary>
		private void EliminaRigaVuota_MailAliveDesti()
		{
			if (_dtMailAlive_Destinations.Rows[_dtMailAlive_Destinations.Rows.Count - 1]["DESTI"] == DBNull.Value)
			{
				_dtMailAlive_Destinations.Rows[_dtMailAlive_Destinations.Rows.Count - 1].Delete();
			}
		}

		/// <summary>
		/// Any keystroke in a cell marks the mail settings as modified. When the edited cell is in
		/// band 0 and on the last row of its collection, a new empty row is appended so there is
		/// always a blank row to type into. For example, with three rows, editing row index 2 adds
		/// a fourth. This is skipped while _bSaving is set, so saving adds no rows.
		/// </summary>
		private void grdMailAlive_Desti_CellChange(object sender, CellEventArgs e)
		{
			_bModificatoMail = true;
			if (e.Cell.Row.Band.Index == 0)
			{
				if (e.Cell.Row.Index == e.Cell.Row.ParentCollection.Count - 1)
				{
					if (!_bSaving) this.AggiungiRigaVuota_MailAliveDesti();
				}
			}
		}

		#endregion
		#region "btnPathScript_MB_Click"

        private void btnPathScript_MB_Click(object sender, System.EventArgs e)
        {
            // Returns at once while IsEliminazioneInCorso reports true.
            if (this.IsEliminazioneInCorso()) return;

            // The shared openRestoreFile dialog gets its filter set again on every click, and only
            // an OK result writes the chosen path.
            openRestoreFile.Filter = "Modbus|*.mb";
            if (openRestoreFile.ShowDialog() == DialogResult.OK)
            {
                this.wt_PathScriptMB.Value = openRestoreFile.FileName;
            }
        }
		#endregion
		#region "btnExecuteScript_MB_Click"
		private void btnExecute_ScriptMB_Click(object sender, System.EventArgs e)
		{
			if (this.IsEliminazioneInCorso()) return;

			// An empty path starts nothing. Calling RunWorkerAsync while the worker is still busy
			// throws InvalidOperationException.
			if (this.wt_PathScriptMB.StringValue != string.Empty)
			{
				this.pnlAvanzamentoComandi.Visible = true;
				this.pnlProgBar.Visible = true;
				// The bar is reset to 0 before the worker starts, so ProgressChanged, which
				// updates only a visible bar, starts from zero.
				this.pnlProgBar.Value = 0;
                this.wt_runScript.RunWorkerAsync(this.wt_PathScriptMB.StringValue.ToString());
            }
		}

		#endregion

		/// <summary>
		/// Runs on the worker thread and reads the file twice: the first pass counts lines for the
		/// progress denominator, and the second runs the blocks. Success leaves e.Result true.
		/// Every other case sets e.Cancel, and errors are logged only when a message was built, so
		/// an empty or missing path cancels silently.
		/// </summary>
		private void wt_runScript_DoWork(object sender, DoWorkEventArgs e)
		{
			string sMsgErrMB = string.Empty;
			bool bRes = false;
			string sFilePath = string.Empty;
            sFilePath = (string)(e.Argument);

			if (!string.IsNullOrEmpty(sFilePath) && System.IO.File.Exists(sFilePath))
			{
                try
                {
                    int nLine = 0;
                    int nProcRow = 0;
                    using (StreamReader reader = new StreamReader(sFilePath))
                    {
                        // An empty file leaves nLine at 0. The second pass then reads null at once
                        // and never divides, commits an empty transaction and returns true.
                        int nRowCnt = 0;

                        while (reader.ReadLine() != null)
                        {
                            nRowCnt++;
                        }
                        if (nRowCnt > 0)
                        {
                            nLine = nRowCnt;
                        }
                    }
                    {
                        // One transaction covers the whole file, so a failing block rolls back
                        // every block already run.
                        PeltaDex.WTTransaction myTransaction = _conn.BeginTrans();
                        bool blnTransaction = false;
                        string bufferMB = string.Empty;
                        StreamReader sr = null;
                        try
                        {
                            string myLine;
                            // Open the text file using a stream reader.
                            sr = System.IO.File.OpenText(sFilePath);
                            // Read the first line from the file.
                            myLine = sr.ReadLine();
                            // Read to the end of the file
                            while (myLine != null)
                            {
                                // Read each line and add it to the buffer.
                                bufferMB = string.Empty;
                                // Collects lines until one equals "go", ignoring case but not
                                // surrounding spaces, or until the end of the file. Lines are
                                // joined with leading spaces, so "UPDATE t", "SET a=1", "GO" give
                                // " UPDATE t SET a=1".
                                while (string.Compare(myLine, "go", true) != 0 && myLine != null)
                                {
                                    bufferMB = (string)(bufferMB + " " + myLine);
                                    myLine = sr.ReadLine();
                                    nProcRow++;
                                }

                                // Blank blocks, such as two consecutive "go" lines, run no command
                                // and report no progress.
                                if (bufferMB.Trim() != string.Empty) // se il buffer è vuoto non eseguo il comando
                                {
                                    // nProcRow counts every line consumed, "go" lines included,
                                    // and the division is integer. For example, 4 of 10 lines give
                                    // 40.
                                    this.wt_runScript.ReportProgress((nProcRow * 100) / nLine);
                                    // Create a New Command Object with the
                                    // Executable SQL - previously stored in the buffer.
                                    WTCommand objCommand = new WTCommand(bufferMB, this._conn, myTransaction);
                                    // A CommandTimeout of 0 lets a long block run without a time
                                    // limit in ADO.NET.
                                    objCommand.sqlCommand.CommandTimeout = 0;
                                    // Execute the SQL command.
                                    objCommand.ExecuteNonQuery();
                                }
                                // Read the next line from the file.
                                myLine = sr.ReadLine();
                                // After a block ends at the end of the file, this second ReadLine
                                // also returns null, so the outer loop ends too.
                                nProcRow++;

                            }
                            sr.Close();
                            // 100 is reported only after every block has run without an exception,
                            // and blnTransaction follows in the same way.
                            this.wt_runScript.ReportProgress(100);
                            blnTransaction = true;
                        }
                        catch (System.Exception ex)
                        {
                            // The second assignment appends to the first, so the log holds both the
                            // exception text and the block that failed.
                            sMsgErrMB = "RunScript MB: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException;
                            sMsgErrMB += " - Script with err: " + bufferMB;
                        }
                        finally
                        {
                            // The reader may already be closed, and closing a StreamReader again
                            // does nothing. Commit or rollback follows blnTransaction, and bRes is
                            // set only after that call returns, so a throwing Commit leaves bRes
                            // false.
                            if (sr != null) sr.Close();
                            if (blnTransaction)
                            {
                                myTransaction.Commit();
                            }
                            else
                            {
                                myTransaction.Rollback();
                            }
                            bRes = blnTransaction;
                         }
                     }
                }
                catch (System.Exception ex)
                {
                    // Catches failures of the line count, of BeginTrans, or of the commit or
                    // rollback in the inner finally, and replaces any earlier message.
                    sMsgErrMB = "RunScript MB: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException;
                 }
			}

            if (bRes)
            {
                e.Result = bRes;
            }
            else
            {
                // Setting e.Cancel makes RunWorkerCompleted see Cancelled, which is how any
                // failure reaches the UI.
                e.Cancel = true;
                if (!string.IsNullOrEmpty(sMsgErrMB))
                {
                    // The folder is LOG\ followed by the year, an underscore and the unpadded
                    // month. The file name ends with the current culture's long date string.
                    BLLibrary.LogFile.Log(sMsgErrMB, @"LOG\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString(), "IMPORT_MB_" + DateTime.Now.ToLongDateString());
                }
            }
		}
		/// <summary>
		/// Runs after DoWork finishes. Cancelled must be checked before Result, because reading
		/// Result on a cancelled run throws InvalidOperationException.
		/// </summary>
		private void wt_runScript_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            if (e.Cancelled)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("NoImportMsg", "Importazione NON eseguita!."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if ((bool)(e.Result) == true)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("ImportMsg", "Importazione eseguita!."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // A successful import takes effect only after a restart. Answering Yes closes
                    // the application through ChiudiAlnotia(true).
                    if (MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), this.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.ChiudiAlnotia(true);
                    }
                }
                else
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("NoImportMsg", "Importazione NON eseguita!."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

			// The progress panels are hidden in every outcome, after any message box has closed.
			this.pnlProgBar.Visible = false;
			this.pnlAvanzamentoComandi.Visible = false;

        }
		/// <summary>
		/// Reports that arrive after the bar has been hidden are ignored.
		/// </summary>
		private void wt_runScript_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (this.pnlProgBar.Visible)
				this.pnlProgBar.Value = e.ProgressPercentage;
		}

	}
}
