/*
 * Saves and tests the "mail alive" warning settings of the setup panel. AggiornaInfoMailAlive
 * writes the enable flag, subject and text from the editors into MDIMainForm.configFile. It then
 * reads three grids, each backed by a DataTable: hours, weekdays and recipients. Each grid becomes
 * a semicolon-separated string that is passed to its own configFile setter. The test button
 * commits pending grid edits, builds MailAddress objects from the recipient rows and asks clsMail
 * to send a warning mail with the current subject and text, then reports the result. Two
 * InitializeLayout handlers give the hour and weekday grids the same look and set their column
 * captions, and a cell-change handler forwards to ModificaDatiMail.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using System.Collections;
using System.Net.Mail;


namespace AlnoTia.pnl
{
    /// <summary>
	///  pannello di gestione mail
	/// </summary>
    public partial class pnlSetup : wt_panel
    {
        /// <summary>
        /// Aggiorna i dati di mailAlive
        /// </summary>
        private void AggiornaInfoMailAlive()
        {
            // The checkbox value is unboxed to bool and stored as the single letter "S" when
            // checked or "N" otherwise.
            MDIMainForm.configFile.SettaWarningPolling((bool)wt_MailAlive_Enable.Value ? "S" : "N");

            // Subject and text are saved through ToString of the editor values, so the config
            // always receives text, whatever type the editors hold.
            MDIMainForm.configFile.SettaWarningPollingSubject(wt_MailAlive_Subject.Value.ToString());
            MDIMainForm.configFile.SettaWarningPollingMsg(wt_MailAlive_Text.Value.ToString());

            // cStr is both the result and a success flag for each grid block below: null means the
            // read failed, and any other value, including empty, is the list to save.
            string cStr = string.Empty;
            try
            {
                // UpdateData commits a cell still in edit mode to the bound DataTable, so a
                // checkbox the user has just toggled is counted by the read below.
                this.grdMailAlive_Hours.UpdateData();

                // The "as" cast gives null when the data source is not a DataTable, and then cStr
                // stays empty, so an empty hours list is saved.
                DataTable dt = grdMailAlive_Hours.DataSource as System.Data.DataTable;

                // Only row 0 is read; any further rows in the table are ignored for the hours
                // setting.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Column names are padded to two digits (H00..H23), so n=7 reads "H07" and
                    // n=15 reads "H15", while the saved value is unpadded, so hour 7 is written as
                    // "7".
                    for (int n = 0; n < 24; n++)
                    {
                        if ((bool)dt.Rows[0]["H" + (n < 10 ? "0" : "") + n.ToString()])
                        {
                            // Example: with H00, H08 and H17 checked the loop builds "0;8;17;",
                            // which the trim below turns into "0;8;17".
                            cStr += n.ToString() + ";";
                        }
                    }
                    if (cStr != string.Empty)
                    {
                        // Drops the trailing semicolon. The emptiness check is needed because
                        // Substring with length -1 on an empty string would throw, and no hour
                        // checked must save an empty list.
                        cStr = cStr.Substring(0, cStr.Length - 1);
                    }
                }
            }
            catch
            {
                // Any failure, such as a cell holding DBNull that cannot be cast to bool, marks
                // the list as unread. The finally block then leaves the previous hours setting.
                cStr = null;
            }
            finally
            {
                // The hours setting is overwritten only when the grid was read successfully.
                if (cStr != null)
                    MDIMainForm.configFile.SettaWarningPollingHours(cStr);
            }

            // The weekday block repeats the hours pattern: a null cStr after a failure keeps the
            // old setting, and any other value overwrites it.
            try
            {
                // cStr is reset here because it may still be null or hold the hours list from the
                // previous block.
                cStr = string.Empty;
                this.grdMailAlive_weekDay.UpdateData();

                DataTable dt = grdMailAlive_weekDay.DataSource as System.Data.DataTable;

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Weekday columns are D0..D6 without padding. The layout handler gives D0 the
                    // mail_dom caption and D1..D6 the mail_lun..mail_sab captions, so the saved
                    // number is the column index. Example: D1 and D5 checked gives "1;5".
                    for (int n = 0; n < 7; n++)
                    {
                        if ((bool)dt.Rows[0]["D" + n.ToString()])
                        {
                            cStr += n.ToString() + ";";
                        }
                    }
                    if (cStr != string.Empty)
                    {
                        cStr = cStr.Substring(0, cStr.Length - 1);
                    }
                }
            }
            catch
            {
                // As with the hours, any failure here leaves the old weekday list in place.
                cStr = null;
            }
            finally
            {
                if (cStr != null)
                    MDIMainForm.configFile.SettaWarningPollingWeekDays(cStr);
            }

            // Unlike the two blocks above, a failure here saves an empty string rather than
            // keeping the old value, so any exception while reading clears the stored recipients.
            try
            {
                cStr = string.Empty;
                // This runs before the grid commits its edits and is read, so the string built
                // below reflects whatever this call leaves in the rows.
                EliminaRigaVuota_MailAliveDesti();

                this.grdMailAlive_Desti.UpdateData();

                DataTable dt = grdMailAlive_Desti.DataSource as System.Data.DataTable;

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Every row is read here, not just row 0. Each DESTI value goes through
                    // ToString, so a DBNull cell adds an empty entry: rows "a@x", null, "b@y" give
                    // "a@x;;b@y".
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        cStr += dt.Rows[n]["DESTI"].ToString() + ";";
                    }
                    if (cStr != string.Empty)
                    {
                        // Removes the trailing semicolon left by the loop, as in the hours and
                        // weekday blocks.
                        cStr = cStr.Substring(0, cStr.Length - 1);
                    }
                }
            }
            catch
            {
                cStr = string.Empty;
            }
            finally
            {
                // The finally block always writes the recipients, so the catch's empty string
                // replaces the previous list whenever the read throws.
                MDIMainForm.configFile.SettaWarningPollingDest(cStr);
            }
        }

        /// <summary>
        /// Effettua un prova d'invio fra quelle impostate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wt_MailAlive_TestBtn_Click(object sender, EventArgs e)
        {
            // All three grids commit their pending edits, but only the recipient table is read by
            // this handler. Hours and weekdays are not passed to the send, so the test ignores the
            // schedule.
            grdMailAlive_weekDay.UpdateData();
            grdMailAlive_Hours.UpdateData();
            grdMailAlive_Desti.UpdateData();

            // The mail object is prepared with the panel's connection string. Subject and text are
            // taken live from the editors, so a test can run before AggiornaInfoMailAlive has
            // saved them.
            AlnoTia.Mail.clsMail warnMail=new AlnoTia.Mail.clsMail();
            warnMail.AccediInfoMailForAlive(_conn.connectionString);

            // Holds MailAddress objects, one per non-empty recipient row that the MailAddress
            // constructor accepts.
            ArrayList arrDesti = new ArrayList();

            // The outer catch swallows errors reading the table, such as a missing DESTI column.
            // The test then goes ahead with the addresses gathered so far, possibly none.
            try
            {
                DataTable dt = grdMailAlive_Desti.DataSource as System.Data.DataTable;

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        try
                        {
                            // Empty cells are skipped. An address that MailAddress rejects throws
                            // and is reported to the user, then left out of the test.
                            if (!String.IsNullOrEmpty(dt.Rows[n]["DESTI"].ToString()))
                                arrDesti.Add(new System.Net.Mail.MailAddress(dt.Rows[n]["DESTI"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            // The rejected address and the exception message are shown under the
                            // panel caption. The loop then moves on to the next row, so one bad
                            // address does not stop the test.
                            MessageBox.Show(dt.Rows[n]["DESTI"].ToString() + ": " + ex.Message, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch
            { }

            // cMailErrMsg is passed by ref so SendWarningMail can fill it. It starts empty so that
            // a failure with no message can be told apart below.
            string cMailErrMsg = string.Empty;
            // The fourth argument is the fixed text "Test Mail Alive", passed alongside the
            // recipients, subject and body. The boolean return value decides which message the
            // user sees.
            bool bRisMail = warnMail.SendWarningMail(arrDesti, wt_MailAlive_Subject.Value.ToString(), wt_MailAlive_Text.Value.ToString(), "Test Mail Alive", ref cMailErrMsg);
            if (!bRisMail)
            {
                // A message returned by the sender is shown as is. When it is empty, a generic
                // error text is looked up under the key pnlSetup_MailAlive_ERR instead.
                if (cMailErrMsg.Length > 0)
                    MessageBox.Show(cMailErrMsg, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_ERR", "ATTENZIONE: controllare di avere configurato correttamente l'invio mail allarme."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Shown only when SendWarningMail returns true. The text is looked up under the
                // key pnlSetup_MailAlive_OK.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_OK", "Mail inviata! "), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region Grafica
        /// <summary>
        /// Styles the hours grid. The code matches the weekday handler line for line up to the
        /// final column loop, so a change to the look has to be made in both handlers to keep the
        /// grids alike.
        /// </summary>
        private void grdMailAlive_Hours_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The sender is cast to UltraGrid, so this handler works only when attached to an
            // UltraGrid's InitializeLayout event.
            UltraGrid cGrid = (UltraGrid)sender;
            cGrid.UseOsThemes = DefaultableBoolean.False;

            cGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            cGrid.UseFlatMode = DefaultableBoolean.False;

            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            // Header colours are set on band 0, while the opaque header alpha a few lines below is
            // set on the layout-wide override.
            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            // Row selectors get a transparent background and image index 0, so only their width of
            // 18 set above takes space.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // Five pixels before each row and two between cells, with dashed cell borders and no
            // row border, give the cells a tiled look.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;

            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            // Plain, selected and active cells share the same vertical gradient, so selecting a
            // cell does not change its colour; only the bold font marks the selected cell and the
            // active row.
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // Row and selected-row backgrounds are transparent, so only the cell gradients show
            // behind the cell spacing.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // The row selector header is merged into the first column header and coloured with the
            // lower colour of the cell gradient.
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ExtendFirstColumn;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // Unhides H00..H23 and captions each with its two-digit hour, so column H05 shows
            // "05". The names must match those read in AggiornaInfoMailAlive.
            for (int n = 0; n < 24; n++)
            {
                e.Layout.Bands[0].Columns["H" + (n < 10 ? "0" : "") + n.ToString()].Hidden = false;
                e.Layout.Bands[0].Columns["H" + (n < 10 ? "0" : "") + n.ToString()].Header.Caption = (n < 10 ? "0" : "") + n.ToString();
            }
        }

        /// <summary>
        /// Inizializza la grafica della grid Week Day
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdMailAlive_weekDay_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The weekday grid gets the same styling as the hours grid. Only the column setup at
            // the end differs.
            UltraGrid cGrid = (UltraGrid)sender;
            cGrid.UseOsThemes = DefaultableBoolean.False;

            cGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            cGrid.UseFlatMode = DefaultableBoolean.False;

            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            cGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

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
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;

            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ExtendFirstColumn;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // D0..D6 are unhidden here, and their captions are set after the loop from resource
            // keys rather than from the index.
            for (int n = 0; n < 7; n++)
            {
                e.Layout.Bands[0].Columns["D" + n.ToString()].Hidden = false;
            }
            // D1 to D6 take the keys mail_lun to mail_sab in order and D0 takes mail_dom. This
            // mapping must stay in line with the D-number stored by AggiornaInfoMailAlive.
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
        /// Aggiorna i dati della mail
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdMailAlive_Change(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Each committed cell change in the grids wired to this handler calls ModificaDatiMail
            // with null for both arguments, so that method must not rely on its sender or event
            // args.
            ModificaDatiMail(null, null);
        }
    }
}
