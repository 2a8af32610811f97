/*
 * Manages the grid of scheduled HACCP report recipients and the mail sign-in options on the setup
 * panel. The grid is bound to the DESTI table of _dtInfoMailHACCP. There is always a blank row at
 * the bottom, and each new row defaults to every weekday and zero retries. The send time and retry
 * count are not edited in the grid. Floating editors are placed over the cell instead, and
 * _currCellChange records which cell their ValueChanged handlers write back to. Every accepted
 * edit, deletion, device assignment or folder choice is reported through ModificaDatiMailHACCP.
 * The OAuth checkbox switches the SMTP fields against the OAuth timeout.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using System.Data;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTree;
using System.Globalization;
using DevExpress.XtraReports.UI;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using AlnoTia;
using AlnoTia.ctrl;
using Infragistics.Win.UltraWinExplorerBar;

namespace AlnoTia.pnl
{
    public partial class pnlSetup : wt_panel
    {
        #region Enum

        /// <summary>
        /// The values are fixed integers, so none at -1 can never collide with the two real work
        /// kinds at 1 and 2.
        /// </summary>
        private enum WorkType
        {
            none = -1,
            eliminaDati = 1,
            convalidaMailAsincrona = 2
        };

        #endregion

        public delegate void AggiornamentoTPCEvent();

        #region Gestione Mail HACCP
        /// <summary>
        /// Runs when the grid builds its layout: applies the custom colours, spacing and borders,
        /// hides the key column, and reads every caption from the resource manager. Column keys
        /// must match the DESTI column names exactly, including the accented weekday names such as
        /// "Lunedì".
        /// </summary>
        private void grdMailHACCP_Desti_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Disabilita il tema del sistema operativo
            UltraGrid grdMailHACCP_Destinatari = (UltraGrid)sender;

            // OS themes are turned off so that the appearance colours set below are actually drawn
            // instead of the system theme.
            grdMailHACCP_Destinatari.UseOsThemes = DefaultableBoolean.False;
            // Synchronized sizing means that resizing a column resizes the matching column in the
            // other bands as well.
            grdMailHACCP_Destinatari.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;

            // Disabilita la modalità flat dell'editor
            grdMailHACCP_Destinatari.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

            // Definisce che lo scrollbar non deve avere bordi
            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grdMailHACCP_Destinatari.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            // Definisce lo stile delle righe
            e.Layout.Override.RowSelectorWidth = 18;
            // Definisce lo stile per l'intestazione delle colonne
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);

            // BackColor2 equals BackColor, so the header is a flat colour even where a gradient
            // style applies.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            // Definisce lo stile per il selettore di righe
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
            // Row selector image index 0 is the resting state; the handlers below switch it to 1
            // on activation and 4 on edit, and back to 0 when a row is left.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // Definisce alcune caratteristiche spaziali delle righe e della struttura
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            // Definisce il colore delle righe in base al tipo (standard, selezionata, etc.)
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            // Cells use a vertical gradient between these two greys.
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // The selected and active appearances repeat the normal cell colours, so the only
            // visible difference is the bold font.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // Rows are transparent so that the cell gradients and the RowSpacingBefore gaps show
            // through.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // Colore dell'intestazione dei selettori di righe
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ExtendFirstColumn;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // nasconde le colonne non visibili
            e.Layout.Bands[0].Columns["IDDesti"].Hidden = true;

            // Imposta le intestazioni delle colonne
            e.Layout.Bands[0].Columns["Destinatario"].Header.Caption = MDIMainForm.resourceMan.getString("mail_Desti", "");
            e.Layout.Bands[0].Columns["OraInvio"].Header.Caption = MDIMainForm.resourceMan.getString("mail_HACCP_orarioinvio", "");
            e.Layout.Bands[0].Columns["Ritenta"].Header.Caption = MDIMainForm.resourceMan.getString("mail_HACCP_Ritenta", "");
            e.Layout.Bands[0].Columns["Lunedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_lun", "");
            e.Layout.Bands[0].Columns["Martedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mar", "");
            e.Layout.Bands[0].Columns["Mercoledì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mer", "");
            e.Layout.Bands[0].Columns["Giovedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_gio", "");
            e.Layout.Bands[0].Columns["Venerdì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_ven", "");
            e.Layout.Bands[0].Columns["Sabato"].Header.Caption = MDIMainForm.resourceMan.getString("mail_sab", "");
            e.Layout.Bands[0].Columns["Domenica"].Header.Caption = MDIMainForm.resourceMan.getString("mail_dom", "");
            e.Layout.Bands[0].Columns["Tutti"].Header.Caption = MDIMainForm.resourceMan.getString("mail_HACCP_TUTTI", "");
        }

        /// <summary>
        /// Replaces the grid's built-in delete prompt with a localized Yes/No box. Any answer other
        /// than Yes, including closing the box, cancels the deletion. The change is reported before
        /// the grid actually removes the rows.
        /// </summary>
        private void grdMailHACCP_Desti_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // Mostra la finestra di dialogo personalizzata
            e.DisplayPromptMsg = false;
            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_QuestionDelete", "Sei sicuro il destinatario selezionato?"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            // Modifica persistenza dati
            ModificaDatiMailHACCP(null, null);
        }

        /// <summary>
        /// Hides both floating editors and clears _currCellChange, so a late ValueChanged cannot
        /// write into a cell of the previously active row.
        /// </summary>
        private void grdMailHACCP_Desti_AfterRowActivate(object sender, EventArgs e)
        {
            // Nasconde i controlli delle date e degli il numero di tentativi ripetuti
            wt_MAILHACCP_ora.Visible = false;
            wt_MAILHACCP_Retry.Visible = false;
            _currCellChange = null;
            wt_MailHACCP_Destinatari.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Resets the selector image before the row loses activation; this relies on an active row
        /// existing.
        /// </summary>
        private void grdMailHACCP_Desti_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            wt_MailHACCP_Destinatari.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        private void grdMailHACCP_Desti_AfterEnterEditMode(object sender, EventArgs e)
        {
            // This fires only for columns whose edit mode is not cancelled, that is Destinatario
            // and the weekday checkboxes. OraInvio, Ritenta and Tutti are handled by the overlays
            // and the dialog instead.
            wt_MailHACCP_Destinatari.ActiveRow.RowSelectorAppearance.Image = 4;
        }

        /// <summary>
        /// Aggiunge una riga vuota in griglia che rappresenta una nuova voce in tabella DESTI
        /// </summary>
        private void AggiungiRigaVuota_MailHACCPDesti()
        {
            // Defaults for a new recipient: every weekday and Tutti checked, and Ritenta at 0.
            // Destinatario and OraInvio stay DBNull, which is how EliminaRigaVuota_MailHACCPDesti
            // recognises the blank row.
            DataRow dr = _dtInfoMailHACCP.Dati.Tables["DESTI"].NewRow();
            dr["Domenica"] = true;
            dr["Lunedì"] = true;
            dr["Martedì"] = true;
            dr["Mercoledì"] = true;
            dr["Giovedì"] = true;
            dr["Venerdì"] = true;
            dr["Sabato"] = true;
            dr["Tutti"] = true;
            dr["Ritenta"] = 0;

            // Adding the row to the bound DataTable is what makes the grid display it.
            _dtInfoMailHACCP.Dati.Tables["DESTI"].Rows.Add(dr);
        }

        #region Modifica Mail Template HACCP

        /// <summary>
        /// Looks only at the last row, and expects the table to hold at least one row. If its
        /// Destinatario is DBNull, it is deleted; a row still in the Added state is removed from
        /// the table outright by Delete.
        /// </summary>
        private void EliminaRigaVuota_MailHACCPDesti()
        {
            if (_dtInfoMailHACCP.Dati.Tables["DESTI"].Rows[_dtInfoMailHACCP.Dati.Tables["DESTI"].Rows.Count - 1]["Destinatario"] == DBNull.Value)
            {
                _dtInfoMailHACCP.Dati.Tables["DESTI"].Rows[_dtInfoMailHACCP.Dati.Tables["DESTI"].Rows.Count - 1].Delete();
            }
        }

        /// <summary>
        /// Reports every cell change. It then keeps one empty row at the bottom by appending a new
        /// one whenever the edited cell belongs to the last top-band row. Example: with 3 rows,
        /// editing row index 2 (Count - 1) adds a fourth row. Further edits to row 2 add nothing,
        /// because the last index is now 3.
        /// </summary>
        private void grdMailHACCP_Desti_CellChange(object sender, CellEventArgs e)
        {
            ModificaDatiMailHACCP(null, null);

            // aggiunge una riga vuota se si modifica l'ultima riga
            if (e.Cell.Row.Band.Index == 0 && e.Cell.Row.Index == e.Cell.Row.ParentCollection.Count - 1)
            {
                // While saving, no blank row is appended, although the change has already been
                // reported above.
                if (_bSaving) return;
                AggiungiRigaVuota_MailHACCPDesti();
            }
        }

        /// <summary>
        /// Intercepts edit mode for three columns. OraInvio and Ritenta get a floating editor
        /// placed exactly over the cell, and Tutti opens the device association dialog. In all
        /// three cases e.Cancel keeps the grid's own editor closed.
        /// </summary>
        private void grdMailHACCP_Destinatari_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid grd = sender as UltraGrid;
            UltraGridCell activeCell = grd.ActiveCell;
            if (activeCell == null) return;

            // Get the location of the cell in relation to the parent.
            CellUIElement cellElem = (CellUIElement)activeCell.GetUIElement(grd.ActiveRowScrollRegion, grd.ActiveColScrollRegion);
            if (cellElem == null) return;

            // The cell rectangle is relative to the grid, so the grid's Location is added to place
            // the overlay in the grid's parent. Example: a cell at (120, 40) in a grid at (10,
            // 200) puts the editor at (130, 240).
            int x = cellElem.RectInsideBorders.Location.X + grd.Location.X;
            int y = cellElem.RectInsideBorders.Location.Y + grd.Location.Y;
            int width = cellElem.RectInsideBorders.Width;
            int height = cellElem.RectInsideBorders.Height;
            if (activeCell.Column.Key == "OraInvio")
            {
                _currCellChange = activeCell;
                wt_MAILHACCP_ora.SetBounds(x, y, width, height);
                DateTime dtOdierna;
                if (activeCell.Value != null && activeCell.Value.ToString() != string.Empty)
                {
                    string strTemp = activeCell.Value.ToString();
                    // When the stored time has no culture separator, one is inserted before the
                    // last two digits; strTimeSeparator holds the separator plus those minutes.
                    // Example with ":": "830" (length 3) becomes "8:30", and "08.30" (length 5)
                    // becomes "08:30".
                    if (strTemp.IndexOf(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator) < 0)
                    {
                        // manca il separatore ore:minuti ==>> lo aggiungo io
                        string strTimeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator + strTemp.Substring(strTemp.Length - 2, 2);
                        if (strTemp.Length == 5)
                            strTemp = strTemp.Substring(0, 2) + strTimeSeparator;
                        else
                            strTemp = strTemp.Substring(0, strTemp.Length - 2) + strTimeSeparator;
                    }
                    // Parses with the current culture and throws on text that still is not a time.
                    DateTime dtCompare = DateTime.Parse(strTemp);
                    // Only hour and minute are kept, on a fixed date. An empty cell starts the
                    // editor at 08:00.
                    dtOdierna = new DateTime(2001, 1, 1, dtCompare.Hour, dtCompare.Minute, 0);
                }
                else
                    dtOdierna = new DateTime(2001, 1, 1, 8, 0, 0);
                // The value is assigned while the editor is still hidden, so
                // wt_MAILHACCP_ora_ValueChanged ignores it and the cell is not rewritten just by
                // opening the editor.
                wt_MAILHACCP_ora.Value = dtOdierna;
                wt_MAILHACCP_ora.Visible = true;
                wt_MAILHACCP_ora.Focus();
                wt_MAILHACCP_ora.BringToFront();
                e.Cancel = true;
            }
            else if (activeCell.Column.Key == "Ritenta")
            {
                _currCellChange = activeCell;
                wt_MAILHACCP_Retry.SetBounds(x, y, width, height);
                // Only a null value becomes 0; a DBNull value is passed through unchanged. As with
                // the time editor, it is set before Visible, so no write-back happens.
                wt_MAILHACCP_Retry.Value = (activeCell.Value == null) ? 0 : activeCell.Value;
                wt_MAILHACCP_Retry.Visible = true;
                wt_MAILHACCP_Retry.Focus();
                wt_MAILHACCP_Retry.BringToFront();
                e.Cancel = true;
            }
            else if (activeCell.Column.Key == "Tutti")
            {
                // The device list is loaded once on first use and cached for later clicks.
                if (_dtStrumentiHACCP == null)
                {
                    dtDispositivo d = new dtDispositivo(_conn.connectionString);
                    _dtStrumentiHACCP = d.DaiStrumentiHACCP();
                }
                AlnoTia.Dlg.dlgWiz_HACCPMAIL_Device f = new AlnoTia.Dlg.dlgWiz_HACCPMAIL_Device();
                // A row without an identifier gets a new Guid. Update commits it to the bound
                // DataRow before the dialog receives the row. A non-DBNull value must be a Guid
                // for the cast to work.
                if (grd.ActiveRow.Cells["IDDesti"].Value == DBNull.Value || (Guid)grd.ActiveRow.Cells["IDDesti"].Value == Guid.Empty)
                {
                    grd.ActiveRow.Cells["IDDesti"].Value = Guid.NewGuid();
                    grd.ActiveRow.Update();
                }

                // The dialog receives references to the live recipient DataRow, the shared DEVICE
                // table and the cached device list, not copies. SettaPanel is called only after
                // all three are assigned.
                f.Destinatario = (grd.ActiveRow.ListObject as DataRowView).Row;
                f.DispositiviAssociati = _dtInfoMailHACCP.Dati.Tables["DEVICE"];
                f.ElencoDispositivi = _dtStrumentiHACCP;
                f.SettaPanel();

                // Only an OK result is reported as a change.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    ModificaDatiMailHACCP(null, null);
                }
                f.Dispose();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes the chosen time back into the cell recorded in _currCellChange. It does so only
        /// while the editor is visible and that cell is still set, which filters out the value set
        /// while opening and any change after the row was left.
        /// </summary>
        private void wt_MAILHACCP_ora_ValueChanged(object sender, EventArgs e)
        {
            if (wt_MailHACCP_Destinatari.ActiveCell == null) return;
            if (wt_MAILHACCP_ora.Visible && _currCellChange != null)
            {
                // The time is formatted as two-digit hour and minute joined by _timeSeparator, for
                // example "08:30". A trailing separator is trimmed so that no hour is stored with
                // an empty minute part.
                string strTempoCorrente = wt_MAILHACCP_ora.DateTime.ToString("HH" + _timeSeparator + "mm");
                // non permetto l'H senza i minuti
                if (strTempoCorrente.EndsWith(_timeSeparator))
                    strTempoCorrente = strTempoCorrente.Substring(0, strTempoCorrente.Length - _timeSeparator.Length);
                _currCellChange.Value = strTempoCorrente;
                _currCellChange.Row.RowSelectorAppearance.Image = 4;
                ModificaDatiMailHACCP(null, null);
            }
        }

        /// <summary>
        /// The path and the change notification apply only when the user confirms the folder
        /// dialog.
        /// </summary>
        private void btn_MailHACCP_FolderDesti_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                wt_MailHACCP_FolderDesti.Value = folderBrowserDialog.SelectedPath;
                ModificaDatiMailHACCP(null, null);
            }
        }




        /// <summary>
        /// Same guards as the time editor; the numeric value is copied into the cell as-is.
        /// </summary>
        private void wt_MAILHACCP_Retry_ValueChanged(object sender, EventArgs e)
        {
            if (wt_MailHACCP_Destinatari.ActiveCell == null) return;
            if (wt_MAILHACCP_Retry.Visible && _currCellChange != null)
            {
                _currCellChange.Value = wt_MAILHACCP_Retry.Value;
                _currCellChange.Row.RowSelectorAppearance.Image = 4;
                ModificaDatiMailHACCP(null, null);
            }
        }

        #endregion

        // Metodi di accesso delle OAuth

        /// <summary>
        /// Show/Hide dei testxt di accesso e del server SMTP.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wt_OAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Checking OAuth disables the SMTP server, authentication, user, password, port, SSL
            // and default-port controls, and enables only the OAuth timeout. Unchecking reverses
            // this. The service is set to "GMail" when checked and cleared otherwise. The general
            // mail settings are then reported through ModificaDatiMail, not the HACCP method. Any
            // exception is swallowed, so a failure stops the remaining steps silently.
            try
            {
                wt_MailServer.Enabled = !wt_MailOAuth.Checked;
                wt_MailAut.Enabled = !wt_MailOAuth.Checked;
                wt_MailUser.Enabled = !wt_MailOAuth.Checked;
                wt_MailPwd.Enabled = !wt_MailOAuth.Checked;
                wt_MailPorta.Enabled = !wt_MailOAuth.Checked;
                wt_MailSSLEnabled.Enabled = !wt_MailOAuth.Checked;
                btn_MailDefaultPorta.Enabled = !wt_MailOAuth.Checked;
                wt_MailOAuth_Timeout.Enabled = wt_MailOAuth.Checked;

                if (wt_MailOAuth.Checked)
                    wt_MailOAuthService.Value = "GMail";
                else
                    wt_MailOAuthService.Value = null;

                ModificaDatiMail(null, null);
            }
            catch { }
        }

        #endregion
    }
}
