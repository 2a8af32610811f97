/*
 * Runs a Modbus script file against the database and sets up the mail grids of the setup panel.
 * Choosing a .mb file stores its path in wt_PathScriptMB, and the execute button passes that path
 * to the wt_runScript background worker. Its DoWork splits the file into batches at "go" lines and
 * runs them in one transaction, reporting percentages that ProgressChanged writes to pnlProgBar.
 * RunWorkerCompleted then reports the outcome on the UI thread and may call ChiudiAlnotia. Grid
 * edits raise the modified flags, the test button sends a report to the recipient IDs in the grid,
 * and the two InitializeLayout handlers style the day and hour grids and unhide their columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using BLLibrary;
using DBLibrary;
using DBLibrary.Connessione;
using AlnoTia.Report;


namespace AlnoTia.pnl
{
    /// <summary>
    /// Summary description for pnlSetup.
    /// </summary>
    public partial class pnlSetup : wt_panel
    {
        #region Eventi
        
        /// <summary>
        /// Marks the MailAlive data as modified on every cell edit, and keeps a blank row at the
        /// bottom of the recipients grid for the next entry.
        /// </summary>
        private void grdMailAlive_Desti_CellChange(object sender, CellEventArgs e)
        {
            // The handler is called directly, so both of its arguments are null.
            ModificaDatiMailAlive(null, null);
            // Only an edit in the last row of the top band adds a new row, so a single blank row
            // trails the list. No row is added while _bSaving is true, so a save doesn't append
            // rows.
            if ((e.Cell.Row.Band.Index == 0) && (e.Cell.Row.Index == e.Cell.Row.ParentCollection.Count - 1) && (!_bSaving))
            {
                AggiungiRigaVuota_MailAliveDesti();
            }
        }


        /// <summary>
        /// Lets the user pick a script file and stores its full path in wt_PathScriptMB, which the
        /// execute button reads later.
        /// </summary>
        private void btnPathScript_MB_Click(object sender, EventArgs e)
        {
            // Does nothing while IsEliminazioneInCorso reports true.
            if (IsEliminazioneInCorso())
                return;

            // The same dialog object may serve other buttons, so the filter is set again before
            // each use to limit the listing to .mb files.
            this.openRestoreFile.Filter = "Modbus|*.mb";
            if (openRestoreFile.ShowDialog() == DialogResult.OK)
            {
                wt_PathScriptMB.Value = openRestoreFile.FileName;
            }
        }
        /// <summary>
        /// Starts the script run in the background so the UI keeps responding and can show
        /// progress. An empty path does nothing and shows no panels.
        /// </summary>
        private void btnExecute_ScriptMB_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;
            if (wt_PathScriptMB.StringValue != "")
            {
                // The progress panels are shown and the bar is reset to 0 here; RunWorkerCompleted
                // hides them again after every run, whatever its outcome.
                pnlAvanzamentoComandi.Visible = true;
                pnlProgBar.Visible = true;
                pnlProgBar.Value = 0;
                
                // The path is handed to the worker as its argument, so DoWork takes it from
                // e.Argument and doesn't read the control from the worker thread.
                wt_runScript.RunWorkerAsync(wt_PathScriptMB.StringValue.ToString());
            }
        }
        /// <summary>
        /// Runs on the worker thread. It counts the file's lines, then sends each batch between
        /// "go" lines to the database inside one transaction. It commits only if every batch
        /// succeeds, and on failure marks the run cancelled and logs the error. An empty path or a
        /// missing file leaves result false and err empty, so the run ends cancelled and nothing is
        /// logged.
        /// </summary>
        private void wt_runScript_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string err = "";
            bool result = false;
            string _nomeFile = string.Empty;

            _nomeFile = e.Argument.ToString();
            if (!string.IsNullOrEmpty(_nomeFile) && File.Exists(_nomeFile))
            {
                try
                {
                    // The first pass only counts lines, so that totalRow can turn the current line
                    // into a percentage during the second pass. An empty file leaves totalRow at
                    // 0, but then no batch is built, so no percentage is computed from it.
                    int totalRow = 0;
                    int currentRow = 0;
                    using (StreamReader r = new StreamReader(_nomeFile))
                    {
                        int count = 0;
                        while (r.ReadLine() != null)
                        {
                            { count++; }
                        }
                        if (count > 0)
                        {
                            totalRow = count;
                        }
                    }
                    //Utilizzo transazione perché nel file si possino avere più istruzioni
                    WTTransaction tr = _conn.BeginTrans();
                    bool Done = false;
                    string riga = string.Empty;
                    StreamReader f = null;
                    try
                    {
                        string line;
                        // The second pass reads the file again from the start and builds batches
                        // line by line.
                        f = File.OpenText(_nomeFile);
                        line = f.ReadLine();
                        while (line != null)
                        {
                            riga = string.Empty;
                            // A line ends a batch only when the whole line equals "go", ignoring
                            // case. A line such as " go" or "go;" is added to the batch as text.
                            // The null check ends the last batch when the file has no closing
                            // "go".
                            while (string.Compare(line, "go", true) != 0 && line != null)
                            {
                                // Each line is prefixed with a space, so the end of one line and
                                // the start of the next don't fuse into a single token.
                                riga += " " + line;
                                line = f.ReadLine();
                                currentRow++;
                            }
                            // Blank batches, for example between two consecutive "go" lines, are
                            // skipped and don't reach the database.
                            if (riga.Trim() != string.Empty)
                            {
                                wt_runScript.ReportProgress((currentRow * 100) / totalRow);
                                // Every batch runs on the same connection and transaction, so
                                // later batches see the uncommitted changes of earlier ones.
                                WTCommand cmd = new WTCommand(riga, _conn, tr);
                                // For ADO.NET commands a timeout of 0 means no time limit, so a
                                // long batch isn't cut off.
                                cmd.sqlCommand.CommandTimeout = 0;
                                cmd.ExecuteNonQuery();
                            }
                            line = f.ReadLine();
                            currentRow++;
                        }
                        f.Close();
                        // Forces the bar to 100%, because the last reported value only covers the
                        // lines read before the last batch.
                        wt_runScript.ReportProgress(100);
                        Done = true;
                    }
                    catch (Exception ex)
                    {
                        err = "RunScript MB: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString();
                        err += Environment.NewLine + "Script with err: " + riga;
                    }
                    finally
                    {
                        f?.Close();
                        // Commits only when the loop has finished. Any exception in any batch
                        // rolls back every batch, so the script is applied completely or not at
                        // all.
                        if (Done)
                        {
                            tr.Commit();
                        }
                        else
                        {
                            tr.Rollback();
                        }
                        
                        // result mirrors Done, so the code after the try blocks sees success only
                        // when the commit path was taken.
                        result = Done;
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures outside the inner try, such as errors while counting lines
                    // or opening the transaction.
                    err = "RunScript MB: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " + ex.InnerException?.ToString();
                }
            }
            // A successful run returns true in e.Result. A failed run sets e.Cancel instead, which
            // RunWorkerCompleted sees as Cancelled.
            if (result)
            {
                e.Result = result;
            }
            else
            {
                e.Cancel = true;
                if (!string.IsNullOrEmpty(err))
                {
                    // The log folder name is built from the current year and the month number
                    // without zero padding, and the file name from the long date string of the
                    // current culture.
                    LogFile.Log(err, "LOG\\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString(), "IMPORT_MB_" + DateTime.Now.ToLongDateString());
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork ends. It reports the outcome, offers the restart the
        /// changes need, and always hides the progress panels.
        /// </summary>
        private void wt_runScript_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Cancelled must be checked first, because reading e.Result of a cancelled run throws
            // InvalidOperationException.
            if (e.Cancelled == true)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("NoImportMsg", "Importazione NON eseguita!."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if ((bool)e.Result == true)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("ImportMsg", "Importazione eseguita!."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // ChiudiAlnotia is called with true only when the user answers Yes. Otherwise the
                // imported data waits for a later restart.
                if (MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ChiudiAlnotia(true);
                }
            }
            else
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("NoImportMsg", "Importazione NON eseguita!."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            pnlProgBar.Visible = false;
            pnlAvanzamentoComandi.Visible = false;
        }
        /// <summary>
        /// Copies the percentage sent by ReportProgress to the bar. The update is skipped once the
        /// bar has been hidden.
        /// </summary>
        private void wt_runScript_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (pnlProgBar.Visible)
            {
                pnlProgBar.Value = e.ProgressPercentage;
            }
        }

        private void ModificaDatiMailHACCP(object sender, EventArgs ce)
        {
            _bModificatoMailHACCP = true;
            base.Modificato = true;
        }

        /// <summary>
        /// Sends a test report to the recipients listed in wt_MailHACCP_Destinatari and shows
        /// either a success message or the collected errors.
        /// </summary>
        private void wt_MailHACCP_TestBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Pushes any pending cell edit into the data source, so the loop below also sees a
                // recipient typed but not yet committed.
                wt_MailHACCP_Destinatari.UpdateData();
                DataTable _dt = wt_MailHACCP_Destinatari.DataSource as DataTable;
                int _index = 0;
                List<clsReport.SendResults> report = new List<clsReport.SendResults>();
                string error = string.Empty;
                // The array has one slot per row. Valid IDs are packed at the front in row order,
                // and _index counts how many were stored.
                Guid[] _idDestinatari = new Guid[_dt.Rows.Count];

                foreach (DataRow row in _dt.Rows)
                {
                    // Rows whose IDDesti doesn't parse as a Guid are skipped. A DBNull value turns
                    // into an empty string here, so its parse fails too.
                    if (row["IDDesti"] != null && Guid.TryParse(row["IDDesti"].ToString(), out _idDestinatari[_index]))
                    {
                        _index += 1;
                    }
                }
                clsReport _rpt = new clsReport();
                _rpt.ConnectionString = _conn.connectionString;

				// When the call reports success, a non-empty error text is still shown in place of
				// the success message.
				if (_rpt.CreateReport_SendMail(_idDestinatari, ref report, ref error, null, true))
                {
                    if (!string.IsNullOrEmpty(error))
                    {
                        MessageBox.Show(error);
                    }
                    else
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_MailHACCP_OK", "Mail inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    var errors = "";
                    // On failure, every entry whose report wasn't generated or whose mail wasn't
                    // sent adds its address, its error and a blank line to one combined message.
                    foreach (var rp in report)
                    {
                        if (!rp.ReportGenerated || !rp.EmailSent)
                        {
                            // The resource string takes the address as {0}. Its fallback "{0}"
                            // shows the address alone.
                            errors += string.Format(MDIMainForm.resourceMan.getString("Report_HACCP_Erorr_ADD", "{0}"), rp.AddressMail) + Environment.NewLine + rp.Error + Environment.NewLine + Environment.NewLine;
                        }
                    }
                    if (!string.IsNullOrEmpty(errors))
                    {
                        MessageBox.Show(errors);
                    }
                    // The overall error text is shown in its own box, after the per-address list.
                    if (!string.IsNullOrEmpty(error))
                    {
                        MessageBox.Show(error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        #endregion

        #region Cosmetica
            /// <summary>
            /// Styles the hour grid: flat colours, custom header, cell, selection and active-row
            /// looks, and transparent row backgrounds.
            /// </summary>
            private void grdMailHACCP_Hours_InitializeLayout(object sender, InitializeLayoutEventArgs e)
            {
                UltraGrid _grid = (UltraGrid)sender;
                _grid.UseOsThemes = DefaultableBoolean.False;
                _grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                _grid.UseFlatMode = DefaultableBoolean.False;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

                e.Layout.Override.RowSelectorWidth = 18;
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.RowSpacingBefore = 5;
                e.Layout.Bands[0].Override.CellSpacing = 2;
                e.Layout.Bands[0].Override.CellPadding = 0;
                e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
                e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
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
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
                // Unhides the 24 columns H00 to H23 and gives each its two-digit hour as caption.
                // For example, i = 7 gives the key "H07" and the caption "07". The bound data must
                // contain all 24 columns.
                for (int i = 0; i < 24; i++)
                {                    
                    e.Layout.Bands[0].Columns["H" + (i < 10 ? "0" : "") + i.ToString()].Hidden = false;
                    e.Layout.Bands[0].Columns["H" + (i < 10 ? "0" : "") + i.ToString()].Header.Caption = (i < 10 ? "0" : "") + i.ToString();
                }
            
            }


            /// <summary>
            /// Styles the weekday grid the same way as the hour grid, then unhides columns D0 to D6
            /// and sets their captions.
            /// </summary>
            private void grdMailHACCP_weekDay_InitializeLayout(object sender, InitializeLayoutEventArgs e)
            {
                UltraGrid _grid = (UltraGrid)sender;
                _grid.UseOsThemes = DefaultableBoolean.False;
                _grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                _grid.UseFlatMode = DefaultableBoolean.False;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                _grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

                e.Layout.Override.RowSelectorWidth = 18;
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.RowSpacingBefore = 5;
                e.Layout.Bands[0].Override.CellSpacing = 2;
                e.Layout.Bands[0].Override.CellPadding = 0;
                e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
                e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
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
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
                for (int j = 0; j < 7; j++)
                {
                    e.Layout.Bands[0].Columns["D" + j.ToString()].Hidden = false;
                }
                // Captions come from resource keys: D1 to D6 take mail_lun to mail_sab and D0
                // takes mail_dom. A missing key leaves the header empty, because the fallback is
                // an empty string.
                e.Layout.Bands[0].Columns["D1"].Header.Caption = MDIMainForm.resourceMan.getString("mail_lun", "");
                e.Layout.Bands[0].Columns["D2"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mar", "");
                e.Layout.Bands[0].Columns["D3"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mer", "");
                e.Layout.Bands[0].Columns["D4"].Header.Caption = MDIMainForm.resourceMan.getString("mail_gio", "");
                e.Layout.Bands[0].Columns["D5"].Header.Caption = MDIMainForm.resourceMan.getString("mail_ven", "");
                e.Layout.Bands[0].Columns["D6"].Header.Caption = MDIMainForm.resourceMan.getString("mail_sab", "");
                e.Layout.Bands[0].Columns["D0"].Header.Caption = MDIMainForm.resourceMan.getString("mail_dom", "");
            }

        #endregion

        /// <summary>
        /// Any cell change in the HACCP grids marks the mail section and the panel as modified.
        /// </summary>
        private void grdMailHACCP_Change(object sender, CellEventArgs e)
        {
            ModificaDatiMailHACCP(null, null);
        }
    }
}
