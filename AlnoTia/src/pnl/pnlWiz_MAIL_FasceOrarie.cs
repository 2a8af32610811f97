/*
 * Edits the time slots during which e-mails are not sent to one recipient. SettaPanel copies the
 * recipient's slots from FasceOrarie into the working table _dtTMP and builds _dtDays from the
 * recipient's enabled weekdays. It then binds the grid either to _dtTMP alone (one set for every
 * day) or to a DataSet relating days to slots (one set per day). Times are typed in the floating
 * wt_ora editor, which is placed over the cell and writes its value back as text; each row that
 * gets its first value receives an id and a new blank row after it. On confirm the slots are
 * validated, the recipient's rows in FasceOrarie are replaced with the filled rows, and Risultato
 * becomes OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Globalization;
using AlnoTia.ctrl;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.pnl;
using System.Management;
using DevExpress.XtraReports.UI;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Descrizione di riepilogo per pnlWiz_MAIL_FasceOrarie.
	/// </summary>
	public partial class pnlWiz_MAIL_FasceOrarie : AlnoTia.pnl.wt_panel
	{
		
		private System.Windows.Forms.Panel pnlBtn;
		private System.Windows.Forms.Panel pnlStep1;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
		private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
		private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
		private System.Windows.Forms.Panel pnlCaption;
		private Infragistics.Win.Misc.UltraLabel lblCaption;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
		private System.Windows.Forms.ImageList imgCaption;
		/// <summary>
		/// Stays Cancel unless wt_btnEnd_Click saves successfully; Risultato exposes it.
		/// </summary>
		private System.Windows.Forms.DialogResult _dlgRes = DialogResult.Cancel;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdSource;
		private Infragistics.Win.Misc.UltraLabel lblEnable;
		private Infragistics.Win.Misc.UltraLabel lblDesti;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Desti;
		private AlnoTia.ctrl.wt_CheckAttribute wt_EnableHours;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor wt_ora;
		/// <summary>
		/// Working copy of the recipient's slots bound to the grid. A row with a null
		/// IDDestiDisable is the blank "new row" placeholder; filled or loaded rows carry a Guid.
		/// GiornoSettimana is empty in all-days mode and holds a day IDDay otherwise.
		/// </summary>
		private DataTable _dtTMP;
		/// <summary>
		/// Weekdays enabled for the recipient: IDDay "0" to "6" with a translated name. In per-day
		/// mode these are the parent rows of the grid.
		/// </summary>
		private DataTable _dtDays;
		/// <summary>
		/// Created once, the first time per-day mode is bound, and reused afterwards because
		/// _dtDays and _dtTMP already belong to it.
		/// </summary>
		private DataSet _dsTMP;
		/// <summary>
		/// Cell that wt_ora is editing. It is null whenever the overlay is hidden, which stops
		/// wt_ora_ValueChanged from writing anywhere.
		/// </summary>
		private UltraGridCell _currCellChange;
		/// <summary>
		/// Current culture's time separator, read once when the panel is created. It is used to
		/// format the values that wt_ora writes into cells.
		/// </summary>
		private String _timeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
		private System.Windows.Forms.ImageList icone;
		private AlnoTia.ctrl.wt_CheckAttribute wt_AllDays;
		private Infragistics.Win.Misc.UltraLabel lblAllDays;

		#region Costruttori, distruttori

		/// <summary>
		/// Controls are built by the designer; the step panel is then docked to fill its container,
		/// so the designer's fixed size and location no longer apply.
		/// </summary>
		public pnlWiz_MAIL_FasceOrarie()
		{
			InitializeComponent();

			pnlStep1.Dock = DockStyle.Fill;
		}
		#endregion

		#region Propriet?
		/// <summary>
		/// Recipient row being edited. It must be set before SettaPanel, which reads IDDesti,
		/// Destinatario, the two slot flags and the seven weekday columns from it.
		/// </summary>
		public DataRow Destinatario { get; set; }
		/// <summary>
		/// Shared table of all recipients' slots. It is changed only in wt_btnEnd_Click, so
		/// cancelling leaves it untouched because edits live in _dtTMP until then.
		/// </summary>
		public DataTable FasceOrarie { get; set; }
		#endregion

		#region Eventi

		private void wt_btnCancel_Click(object sender, EventArgs e)
		{
			ChiudiPanel();
		}

		private void wt_btnEnd_Click(object sender, EventArgs e)
		{
			try
			{
				// Commits any pending grid edit into _dtTMP before the rows are checked.
				grdSource.UpdateData();

				string msgError1 = string.Empty;
				string msgError2 = string.Empty;

				// Each message is stored once, however many rows fail, so the warning lists at
				// most two lines.
				foreach (DataRow drtmp in _dtTMP.Rows)
				{
					if (drtmp.RowState != DataRowState.Deleted)
					{
						// Times are "HH:mm" strings, so an ordinal-style comparison follows clock
						// order: "08:00" against "17:30" passes, while "22:00"–"06:00" and
						// "08:00"–"08:00" give a result of zero or more and are rejected. A slot
						// therefore cannot cross midnight.
						if (!string.IsNullOrEmpty(drtmp["OraInizioEsclusione"].ToString()) && !string.IsNullOrEmpty(drtmp["OraFineEsclusione"].ToString())
							&& String.Compare(drtmp["OraInizioEsclusione"].ToString(), drtmp["OraFineEsclusione"].ToString()) >= 0)
						{
							msgError1 = MDIMainForm.resourceMan.getString("pnlWiz_MailFasce_W1", "");
						}
						else if ((!string.IsNullOrEmpty(drtmp["OraInizioEsclusione"].ToString()) && string.IsNullOrEmpty(drtmp["OraFineEsclusione"].ToString()))
							|| (string.IsNullOrEmpty(drtmp["OraInizioEsclusione"].ToString()) && !string.IsNullOrEmpty(drtmp["OraFineEsclusione"].ToString())))
						{
							msgError2 = MDIMainForm.resourceMan.getString("pnlWiz_MailFasce_W2", "");
						}
					}
				}
				if (!String.IsNullOrEmpty(msgError1) || !String.IsNullOrEmpty(msgError2))
				{
                    // The incomplete-slot message is shown first, and the line break is added only
                    // when it is present.
                    MessageBox.Show(msgError2 + (!string.IsNullOrEmpty(msgError2) ? Environment.NewLine : string.Empty) + msgError1, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// The two flags are written back to the recipient even when the exclusion is
				// disabled.
				Destinatario["FasceOrarieEsclusione"] = wt_EnableHours.Checked;
				Destinatario["FasceGiornaliere"] = wt_AllDays.Checked;
				// All existing slots of this recipient are deleted and then rebuilt from _dtTMP,
				// so the save is a full replace, not a merge. If exclusion is disabled, the
				// recipient ends up with no slots.
				foreach(DataRow drCurr in FasceOrarie.Select("IDDesti = '" + Destinatario["IDDesti"].ToString() + "'"))
				{
					drCurr.Delete();
				}
				if (wt_EnableHours.Checked)
				{
					// Placeholders are removed first so they are not copied.
					EliminaRigaVuota();
					foreach (DataRow drtmp in _dtTMP.Rows)
					{
						if (drtmp.RowState != DataRowState.Deleted && drtmp["OraInizioEsclusione"] != System.DBNull.Value && drtmp["OraFineEsclusione"] != System.DBNull.Value)
						{
							// Rows are added by position, so FasceOrarie's columns must be in this
							// order: id, IDDesti, start, end, weekday. Every saved slot gets a new
							// Guid. In all-days mode the weekday is null.
							FasceOrarie.Rows.Add(Guid.NewGuid(), Destinatario["IDDesti"], drtmp["OraInizioEsclusione"], drtmp["OraFineEsclusione"], drtmp["GiornoSettimana"]);
						}
					}
				}
				
				_dlgRes = DialogResult.OK;
				ChiudiPanel();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Metodi

		/// <summary>
		/// Precondition: Destinatario and FasceOrarie are already set. It loads the data, sets the
		/// checkboxes from the recipient, translates the captions, and binds the grid in the mode
		/// chosen by wt_AllDays.
		/// </summary>
		public bool SettaPanel()
		{
			bool bRet = false;
			try
			{
				GenerateData();
				wt_Desti.Value = Destinatario["Destinatario"].ToString();
				// A null flag counts as disabled.
				wt_EnableHours.Checked = Destinatario["FasceOrarieEsclusione"] != System.DBNull.Value && (bool)Destinatario["FasceOrarieEsclusione"];
				if (wt_EnableHours.Checked)
				{
					wt_AllDays.Checked = Destinatario["FasceGiornaliere"] != System.DBNull.Value && (bool)Destinatario["FasceGiornaliere"];
				}
				else
				{
					// With exclusion disabled, the panel falls back to the single every-day set.
					wt_AllDays.Checked = true;
				}

				#region pnlStep1 --> Colors&Translations
				
				pnlStep1.Visible = true;

				pictCaption.Image = imgCaption.Images[0];
				lblCaption.Text = MDIMainForm.resourceMan.getString("pnlWiz_MAIL_FasceOrarie_Caption", "");
				lblDesti.Text = MDIMainForm.resourceMan.getString("pnlWiz_MAIL_FasceOrarie_Desti", "");
				lblEnable.Text = MDIMainForm.resourceMan.getString("pnlWiz_MAIL_FasceOrarie_Enable", "");
				lblAllDays.Text = MDIMainForm.resourceMan.getString("pnlWiz_MAIL_FasceOrarie_AllDays", "");

				wt_btnEnd.Enabled = wt_btnCancel.Enabled = true;

				// The grid and the all-days switch can be used only while exclusion is enabled;
				// wt_All_CheckedChanged keeps this in step later.
				grdSource.Enabled = wt_AllDays.Enabled = wt_EnableHours.Checked;
				SetDataSource();
				bRet = true;
				#endregion

			}
			catch (Exception ex)
			{
				bRet = false;
			}

			return bRet;
		}
        #endregion

        #region EVENTI GRID
        /// <summary>
        /// Styles the grid each time it is rebound. With two bands, band 0 holds days (headers and
        /// IDDay hidden) and band 1 holds slots. With one band, band 0 holds slots. tmpIdx picks
        /// the slot band, and only the two time columns stay visible in it.
        /// </summary>
        private void grdSource_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {

                Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
                grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
                grd.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

                e.Layout.Override.RowSelectorWidth = 18;

                e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
                e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;

                // The child band exists only in per-day mode, when the grid is bound to _dsTMP
                // with its relation.
                if (e.Layout.Bands.Count > 1)
                {
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
                    e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                    e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                }
                
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                // The row selector images index into the icone list, where 2, 3 and 4 are the
                // expanded, collapsed and in-editing images.
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

                e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
                e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;

                e.Layout.Bands[0].Override.RowSpacingBefore = 10;

                if (e.Layout.Bands.Count > 1)
                {
                    e.Layout.Bands[1].Override.RowSpacingBefore = 5;
                    e.Layout.Bands[1].Override.CellSpacing = 2;
                    e.Layout.Bands[1].Override.CellPadding = 0;
                    e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.LabelBorder;
                    e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
                    e.Layout.Bands[1].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
                    e.Layout.Bands[1].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;

                    e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                    e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                    e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                    e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = 0;
                    e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
                    e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
                    e.Layout.Bands[1].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                    e.Layout.Bands[1].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = 0;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
                    e.Layout.Bands[1].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
                    e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
                    e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;
                }

                e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

                int tmpIdx = 0;
                if (e.Layout.Bands.Count > 1)
                {
                    tmpIdx = 1;
                    e.Layout.Bands[0].ColHeadersVisible = false;
                    e.Layout.Bands[0].Columns["IDDay"].Hidden = true;
                }

                e.Layout.Bands[tmpIdx].ColHeadersVisible = true;
                e.Layout.Bands[tmpIdx].Columns["OraInizioEsclusione"].Header.Caption = MDIMainForm.resourceMan.getString("mail_orario1", "");
                e.Layout.Bands[tmpIdx].Columns["OraFineEsclusione"].Header.Caption = MDIMainForm.resourceMan.getString("mail_orario2", "");


                foreach (UltraGridColumn dr in e.Layout.Bands[tmpIdx].Columns)
                {
                    if (dr.Key == "OraInizioEsclusione")
                    {
                        // The width is an integer fifth of the grid: at the designer width of 679
                        // each time column is 135 pixels.
                        dr.Width = grd.Width / 5;

                    }
                    else if (dr.Key == "OraFineEsclusione")
                    {
                        dr.Width = grd.Width / 5;
                    }
                    else
                    {
                        dr.Hidden = true;
                    }
                }
                
            }

            catch (Exception)
            {

            }
        }
        private void grdSource_AfterRowCollapsed(object sender, RowEventArgs e)
        {
            UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            e.Row.RowSelectorAppearance.Image = 3;
        }
        private void grdSource_AfterRowExpanded(object sender, RowEventArgs e)
        {
            UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            e.Row.RowSelectorAppearance.Image = 2;
        }
        private void grd_AfterRowActivated(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid tmpGrd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (tmpGrd.ActiveRow != null)
            {
                tmpGrd.ActiveRow.RowSelectorAppearance.Image = 1;
            }
        }
        /// <summary>
        /// Resets the selector image only on slot rows, meaning every row with a single band or
        /// band 1 rows with two, so day rows keep their expanded or collapsed image.
        /// </summary>
        private void grd_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid tmpGrd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (tmpGrd.DisplayLayout.Bands.Count == 1 && tmpGrd.ActiveRow != null)
            {
                tmpGrd.ActiveRow.RowSelectorAppearance.Image = 0;
            }
            else if (tmpGrd.DisplayLayout.Bands.Count == 2 && tmpGrd.ActiveRow != null && tmpGrd.ActiveRow.Band == tmpGrd.DisplayLayout.Bands[1])
            {
                tmpGrd.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }
        /// <summary>
        /// In per-day mode, day rows that are not active start with the collapsed image.
        /// </summary>
        private void grd_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid tmpGrd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            if (tmpGrd.DisplayLayout.Bands.Count > 1 && e.Row.Band == tmpGrd.DisplayLayout.Bands[0])
            {
                if (!e.Row.Activated)
                {
                    e.Row.RowSelectorAppearance.Image = 3;
                }
            }
        }
        /// <summary>
        /// Replaces the grid's own cell editor with the wt_ora overlay. The grid's edit is always
        /// cancelled, so time cells are edited only through wt_ora and other cells cannot be edited
        /// at all.
        /// </summary>
        private void grd_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            UltraGrid grd = sender as UltraGrid;
            UltraGridCell cell = grd.ActiveCell;
            if (cell == null)
                return;

            CellUIElement celluie = (CellUIElement)cell.GetUIElement(grd.ActiveRowScrollRegion, grd.ActiveColScrollRegion);
            if (celluie == null)
                return;

            // wt_ora and grdSource are both children of pnlStep1, so adding the grid's location
            // turns the cell rectangle into coordinates for wt_ora.
            int rLoc = celluie.RectInsideBorders.Location.X + grd.Location.X;
            int tTop = celluie.RectInsideBorders.Location.Y + grd.Location.Y;
            int rWidth = celluie.RectInsideBorders.Width;
            int rHeight = celluie.RectInsideBorders.Height;


            if (cell.Column.Key == "OraInizioEsclusione" || cell.Column.Key == "OraFineEsclusione")
            {
                _currCellChange = grd.ActiveCell;
                wt_ora.SetBounds(rLoc, tTop, rWidth, rHeight);

                DateTime tmpDt;
                if (cell.Value != null && cell.Value.ToString() != string.Empty)
                {
                    string tmpTime = cell.Value.ToString();
                    // Handles stored text without the current separator. The last two characters
                    // are taken as minutes: "08.30" (5 characters) becomes "08:30", and "830"
                    // becomes "8:30" when the separator is ':'.
                    if (tmpTime.IndexOf(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator) < 0)
                    {
                        String timeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator + tmpTime.Substring(tmpTime.Length - 2, 2);
                        if (tmpTime.Length == 5)
                        {
                            tmpTime = tmpTime.Substring(0, 2) + timeSeparator;
                        }
                        else
                        {
                            tmpTime = tmpTime.Substring(0, 1) + timeSeparator;
                        }
                    }
                    tmpDt = DateTime.Parse(tmpTime);
                    // Only the hour and minute matter; the date is fixed.
                    tmpDt = new DateTime(2001, 01, 01, tmpDt.Hour, tmpDt.Minute, 0);
                }
                else
                {
                    // An empty cell opens the editor at 08:00.
                    tmpDt = new DateTime(2001, 1, 1, 8, 0, 0);
                }
                // Value is set before the editor is made visible, so loading the cell's time into
                // a hidden editor does not write back through wt_ora_ValueChanged.
                wt_ora.Value = tmpDt;
                wt_ora.Visible = true;
                wt_ora.Focus();
                wt_ora.BringToFront();
                e.Cancel = true;
                return;
            }

            e.Cancel = true;
        }
        /// <summary>
        /// Fires when a slot row changes: the last row of the single band in all-days mode, or any
        /// child row in per-day mode. The first value typed into a placeholder gives it a Guid,
        /// which makes it a real row, and adds a new placeholder under the same parent day.
        /// ParentRow is null in all-days mode.
        /// </summary>
        private void grdSource_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if ((e.Cell.Row.Band.Index == 0 && e.Cell.Row.Index == e.Cell.Row.ParentCollection.Count - 1)
                || e.Cell.Row.Band.Index == 1)
            {
                DataRow dr = (e.Cell.Row.ListObject as DataRowView).Row;
                if (dr["IDDestiDisable"] == DBNull.Value)
                {
                    dr["IDDestiDisable"] = Guid.NewGuid();
                    AggiungiRigaVuota(e.Cell.Row.ParentRow);
                }
            }
        }
        /// <summary>
        /// If the grid's own editor opens, the overlay is dismissed and the row shows the
        /// in-editing image.
        /// </summary>
        private void grdSource_AfterEnterEditMode(object sender, EventArgs e)
        {
            wt_ora.Visible = false;
            _currCellChange = null;
            grdSource.ActiveRow.RowSelectorAppearance.Image = 4;
        }
        /// <summary>
        /// The overlay's bounds were fixed when editing started. After any scroll, resize or column
        /// move it would sit over another cell, so it is hidden and its target cleared.
        /// </summary>
        private void grdSource_AfterColRegionSize(object sender, ColScrollRegionEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_AfterColRegionScroll(object sender, ColScrollRegionEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_AfterRowActivate(object sender, EventArgs e)
        {
            grdSource.ActiveRow.RowSelectorAppearance.Image = 1;
        }
        private void grdSource_AfterRowRegionSize(object sender, RowScrollRegionEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_AfterRowResize(object sender, RowEventArgs e)
        {
            HideEditControls();
        }
        private void grdSource_BeforeRowActivate(object sender, RowEventArgs e)
        {
            HideEditControls();
        }
        /// <summary>
        /// Replaces the grid's built-in delete prompt with a translated Yes/No question; any answer
        /// other than Yes keeps the rows.
        /// </summary>
        private void grdSource_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
            if (System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlWiz_MailFasce_DELETE", "Sei sicuro di eliminare la riga selezionata?"),
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Handler for wt_EnableHours. Enabling adds placeholders: one row in all-days mode, or one
        /// per enabled day otherwise. Disabling closes the overlay and removes every placeholder.
        /// </summary>
        private void wt_All_CheckedChanged(object sender, EventArgs e)
        {
            wt_AllDays.Enabled = grdSource.Enabled = wt_EnableHours.Checked;
            if (grdSource.Enabled)
            {
                AggiungiRigaVuota();
            }
            else
            {
                HideEditControls();
                EliminaRigaVuota();
            }
        }
        #endregion

        #region Proprierty
        public DialogResult Risultato
        {
            get { return _dlgRes; }
        }
        #endregion

        #region Metodi privati
        /// <summary>
        /// Appends blank placeholder rows. In all-days mode it adds one row with no weekday. In
        /// per-day mode, with no parent, it adds one row per enabled day: with Monday and Tuesday
        /// enabled (IDDay "1" and "2") that is two rows. With a parent it adds one row for that
        /// parent's day.
        /// </summary>
        private void AggiungiRigaVuota(UltraGridRow parent = null)
        {
            if (wt_AllDays.Checked)
            {
                DataRow dr = _dtTMP.NewRow();
                _dtTMP.Rows.Add(dr);
            }
            else
            {
                if (parent == null)
                {
                    foreach (DataRow dr in _dtDays.Rows)
                    {
                        DataRow myRow = _dtTMP.NewRow();
                        myRow["GiornoSettimana"] = dr["IDDay"];
                        _dtTMP.Rows.Add(myRow);
                    }
                }
                else
                {
                    DataRow drpar = (parent.ListObject as DataRowView).Row;
                    DataRow myRow = _dtTMP.NewRow();
                    myRow["GiornoSettimana"] = drpar["IDDay"];
                    _dtTMP.Rows.Add(myRow);
                }
            }
        }
        /// <summary>
        /// Removes placeholders, meaning rows whose IDDestiDisable is still null.
        /// </summary>
        private void EliminaRigaVuota()
        {
            if (wt_AllDays.Checked)
            {
                // In all-days mode only the last row is checked, because AggiungiRigaVuota appends
                // the single placeholder at the end.
                if (_dtTMP.Rows[_dtTMP.Rows.Count - 1]["IDDestiDisable"] == System.DBNull.Value)
                {
                    _dtTMP.Rows[_dtTMP.Rows.Count - 1].Delete();
                }
            }
            else
            {
                // The loop runs backwards and skips rows already marked Deleted, because reading a
                // field of a deleted DataRow throws.
                for (int i = _dtTMP.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow drCurr = _dtTMP.Rows[i];
                    if (drCurr.RowState != DataRowState.Deleted && drCurr["IDDestiDisable"] == System.DBNull.Value)
                    {
                        drCurr.Delete();
                    }
                }
            }
        }
        #endregion




        /// <summary>
        /// Writes the overlay's time into the target cell as "HH" separator "mm", for example 9:05
        /// becomes "09:05", and marks the row as in editing. The cell update then raises
        /// grdSource_AfterCellUpdate.
        /// </summary>
        private void wt_ora_ValueChanged(object sender, EventArgs e)
        {
            if (wt_ora.Visible && _currCellChange != null)
            {
                string tmpTime = wt_ora.DateTime.ToString("HH" + _timeSeparator + "mm");
                if (tmpTime.EndsWith(_timeSeparator))
                {
                    tmpTime = tmpTime.Substring(0, tmpTime.Length - _timeSeparator.Length);
                }
                _currCellChange.Value = tmpTime;
                _currCellChange.Row.RowSelectorAppearance.Image = 4;
            }
        }
        /// <summary>
        /// Shared by the scroll, resize, row-change and disable handlers.
        /// </summary>
        private void HideEditControls()
        {
            wt_ora.Visible = false;
            _currCellChange = null;
        }
        /// <summary>
        /// Rebuilds _dtTMP from the recipient's rows in FasceOrarie, sorted by start time. Loaded
        /// rows keep their IDDestiDisable, so they never count as placeholders.
        /// </summary>
        private void GenerateData()
        {
            _dtTMP = new DataTable();
            _dtTMP.Columns.Add("IDDestiDisable", typeof(Guid));
            _dtTMP.Columns.Add("OraInizioEsclusione", typeof(string));
            _dtTMP.Columns.Add("OraFineEsclusione", typeof(string));
            _dtTMP.Columns.Add("GiornoSettimana", typeof(string));

            foreach (DataRow dr in FasceOrarie.Select("IDDesti = '" + Destinatario["IDDesti"].ToString() + "'", "OraInizioEsclusione"))
            {
                _dtTMP.Rows.Add(dr["IDDestiDisable"], dr["OraInizioEsclusione"], dr["OraFineEsclusione"], dr["GiornoSettimana"]);
            }

            _dtDays = new DataTable();
            _dtDays.Columns.Add("IDDay", typeof(string));
            _dtDays.Columns.Add("Day", typeof(string));
            
            // Index 0 is Domenica through 6 Sabato, and each IDDay is the index as text. A null
            // weekday flag counts as enabled, so a recipient with no flags set gets all seven
            // days. The day name comes from the resource key ending in that index.
            for (int i=0;i<7;i++)
            {
                bool enable = true;
                switch (i)
                {
                    case 0: enable = Destinatario["Domenica"] == System.DBNull.Value || (bool)Destinatario["Domenica"]; break;
                    case 1: enable = Destinatario["Lunedì"] == System.DBNull.Value || (bool)Destinatario["Lunedì"]; break;
                    case 2: enable = Destinatario["Martedì"] == System.DBNull.Value || (bool)Destinatario["Martedì"]; break;
                    case 3: enable = Destinatario["Mercoledì"] == System.DBNull.Value || (bool)Destinatario["Mercoledì"]; break;
                    case 4: enable = Destinatario["Giovedì"] == System.DBNull.Value || (bool)Destinatario["Giovedì"]; break;
                    case 5: enable = Destinatario["Venerdì"] == System.DBNull.Value || (bool)Destinatario["Venerdì"]; break;
                    case 6: enable = Destinatario["Sabato"] == System.DBNull.Value || (bool)Destinatario["Sabato"]; break;
                    default: break;
                }
                if (enable)
                {
                    _dtDays.Rows.Add((i).ToString(), MDIMainForm.resourceMan.getString("pnlWiz_MAIL_FasceOrarie_day_" + (i).ToString(),""));
                }
            }
        }
        /// <summary>
        /// Binds the grid for the current mode and drops the rows that belong to the other mode.
        /// Switching from per-day to all-days discards the per-day slots, and switching back
        /// discards the all-days slots.
        /// </summary>
        private void SetDataSource()
        {
            try
            {
                if (wt_AllDays.Checked)
                {
                    for (int i = _dtTMP.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow drCurr = _dtTMP.Rows[i];
                        if (!string.IsNullOrEmpty(drCurr["GiornoSettimana"].ToString()))
                        {
                            drCurr.Delete();
                        }
                    }
                    // AcceptChanges commits the deletions, so later loops and index lookups on
                    // _dtTMP.Rows see only live rows.
                    _dtTMP.AcceptChanges();
                    grdSource.DataSource = _dtTMP;
                }
                else
                {
                    for (int i = _dtTMP.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow drCurr = _dtTMP.Rows[i];
                        if (string.IsNullOrEmpty(drCurr["GiornoSettimana"].ToString()))
                        {
                            drCurr.Delete();
                        }
                    }
                    _dtTMP.AcceptChanges();
                    if (_dsTMP == null)
                    {
                        _dsTMP = new DataSet();
                        _dsTMP.Tables.Add(_dtDays);
                        _dsTMP.Tables.Add(_dtTMP);
                        // The relation from IDDay to GiornoSettimana is what gives the grid its
                        // two bands: days as parents and slots as children.
                        _dsTMP.Relations.Add(_dtDays.Columns["IDDay"], _dtTMP.Columns["GiornoSettimana"]);
                    }
                    
                    grdSource.DataSource = _dsTMP;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Rebinds for the new mode, then adds the blank placeholders that mode needs.
        /// </summary>
        private void wt_AllDays_CheckedChanged(object sender, EventArgs e)
        {
            SetDataSource();
            AggiungiRigaVuota();
        }
    }
}
