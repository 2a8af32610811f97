/*
 * Edits the mail alarm recipient grid, loads the shared-database and SD card settings into their
 * controls, and runs data deletion or a test mail on the background worker wt_lavoratore. Grid
 * events style the recipient table and give new rows defaults. Exclusion start and end times are
 * edited in a floating wt_ora editor placed over the cell, with _currCellChange naming the cell it
 * writes to. The exclusion slots cell opens a detail dialog instead. Any scroll, resize or row
 * change hides the editor and clears that cell reference. Deleting data needs two confirmations
 * and a check of active nodes before the worker starts; DoWork records the job kind and message in
 * _currentWT and _sMSG.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using DBLibrary;
using DBLibrary.Connessione;
using DBLibrary.Dati;

namespace AlnoTia.pnl
{
	public partial class pnlSetup : wt_panel
	{
		#region Sender  /  Destinatari

		/// <summary>
		/// Styles the grid and band 0, hides the key and time columns, and sets localized captions.
		/// The column keys used here and in the other handlers must match the bound table's column
		/// names.
		/// </summary>
		private void wt_MailDestinatari_InitializeLayout( object sender, InitializeLayoutEventArgs e )
		{
			UltraGrid grid = ( UltraGrid )sender;
			grid.UseOsThemes = DefaultableBoolean.False;
			grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
			grid.UseFlatMode = DefaultableBoolean.False;
			
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

			// Imposto la RowSelectorWidth
			e.Layout.Override.RowSelectorWidth = 18;

			// Style Header and Footers
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb( 81, 94, 102 );
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb( 81, 94, 102 );
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;

			// Row selector image 0 is the resting state; BeforeRowDeactivate restores it,
			// AfterRowActivate sets 1 and the edit paths set 4.
			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;

			e.Layout.Bands[0].Override.RowSpacingBefore = 5;
			e.Layout.Bands[0].Override.CellSpacing = 2;
			e.Layout.Bands[0].Override.CellPadding = 0;

			e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Bottom;
			e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

			e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb( 207, 212, 215 );
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb( 173, 182, 187 );
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb( 207, 212, 215 );
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb( 173, 182, 187 );
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Transparent;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb( 207, 212, 215 );
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb( 173, 182, 187 );
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Transparent;
			e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			// The row selector header becomes a column chooser button, so a user can bring back
			// hidden columns; the two time columns, if shown, are still routed to wt_ora by
			// BeforeEnterEditMode.
			e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb( 173, 182, 187 );
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			// IDDesti is the recipient key and is filled on demand when the exclusion slot dialog
			// opens; the time columns are written only through wt_ora.
			e.Layout.Bands[0].Columns["IDDesti"].Hidden = true;
			e.Layout.Bands[0].Columns["RitardoRientro"].Hidden = true;
			e.Layout.Bands[0].Columns["OraInizioEsclusione"].Hidden = true;
			e.Layout.Bands[0].Columns["OraFineEsclusione"].Hidden = true;
			e.Layout.Bands[0].Columns["FasceGiornaliere"].Hidden = true;

			//------ Localizzazioni ------
			e.Layout.Bands[0].Columns["Destinatario"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_Desti" );
			e.Layout.Bands[0].Columns["AbilitoAllarmi"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_alarm" );
			e.Layout.Bands[0].Columns["RientroAllarmi"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_rientro" );
			e.Layout.Bands[0].Columns["Lunedì"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_lun" );
			e.Layout.Bands[0].Columns["Martedì"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_mar" );
			e.Layout.Bands[0].Columns["Mercoledì"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_mer" );
			e.Layout.Bands[0].Columns["Giovedì"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_gio" );
			e.Layout.Bands[0].Columns["Venerdì"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_ven" );
			e.Layout.Bands[0].Columns["Sabato"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_sab" );
			e.Layout.Bands[0].Columns["Domenica"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_dom" );
			e.Layout.Bands[0].Columns["FasceOrarieEsclusione"].Header.Caption = MDIMainForm.resourceMan.getString( "mail_fasce" );
		}

		private void wt_MailDestinatari_BeforeRowInsert( object sender, BeforeRowInsertEventArgs e )
		{
			e.Band.Columns["AbilitoAllarmi"].DefaultCellValue = 1;
			e.Band.Columns["RientroAllarmi"].DefaultCellValue = 1;
		}

		/// <summary>
		/// A new recipient starts with alarm and return mails enabled on all seven days, and with
		/// no exclusion slots (FasceOrarieEsclusione and FasceGiornaliere both 0).
		/// </summary>
		private void wt_MailDestinatari_AfterRowInsert( object sender, RowEventArgs e )
		{
			e.Row.Cells["AbilitoAllarmi"].Value = 1;
			e.Row.Cells["RientroAllarmi"].Value = 1;
			e.Row.Cells["Lunedì"].Value = 1;
			e.Row.Cells["Martedì"].Value = 1;
			e.Row.Cells["Mercoledì"].Value = 1;
			e.Row.Cells["Giovedì"].Value = 1;
			e.Row.Cells["Venerdì"].Value = 1;
			e.Row.Cells["Sabato"].Value = 1;
			e.Row.Cells["Domenica"].Value = 1;
			e.Row.Cells["FasceOrarieEsclusione"].Value = 0;
			e.Row.Cells["FasceGiornaliere"].Value = 0;
		}

		private void wt_MailDestinatari_AfterRowActivate( object sender, EventArgs e )
		{
			wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 1;
		}

		private void wt_MailDestinatari_BeforeRowDeactivate( object sender, System.ComponentModel.CancelEventArgs e )
		{
			wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 0;
		}
		/// <summary>
		/// Ordinary in-grid editing hides wt_ora and clears _currCellChange, so a later wt_ora
		/// ValueChanged cannot write into a cell the user has left; image 4 marks the row as being
		/// edited.
		/// </summary>
		private void wt_MailDestinatari_AfterEnterEditMode( object sender, EventArgs e )
		{
			wt_ora.Visible = false;
			_currCellChange = null;
			wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 4;
		}

		/// <summary>
		/// Picks the editor for the cell about to be edited: the time columns get wt_ora, the
		/// exclusion slot column gets a dialog, and both cancel the grid's own editor; other
		/// columns edit normally.
		/// </summary>
		private void wt_MailDestinatari_BeforeEnterEditMode( object sender, System.ComponentModel.CancelEventArgs e )
		{
			UltraGrid ultraGrid = sender as UltraGrid;
			UltraGridCell activeCell = ultraGrid.ActiveCell;
			if( null == activeCell )
			{
				return;
			}
			// With no UI element, for example when the cell is scrolled out of view, the method
			// returns and the grid edits the cell itself.
			CellUIElement cellUIElement = ( CellUIElement )activeCell.GetUIElement( ultraGrid.ActiveRowScrollRegion, ultraGrid.ActiveColScrollRegion );
			if( null == cellUIElement )
			{
				return;
			}
			// The cell rectangle is relative to the grid; adding the grid's location gives
			// coordinates in the grid's container, where SetBounds places wt_ora so it covers the
			// cell.
			int left = cellUIElement.RectInsideBorders.Location.X + ultraGrid.Location.X;
			int top = cellUIElement.RectInsideBorders.Location.Y + ultraGrid.Location.Y;
			int width = cellUIElement.RectInsideBorders.Width;
			int height = cellUIElement.RectInsideBorders.Height;

			if( activeCell.Column.Key == "OraInizioEsclusione" || activeCell.Column.Key == "OraFineEsclusione" )
			{
				// The target cell is stored before wt_ora is shown, because wt_ora_ValueChanged
				// writes only into _currCellChange.
				_currCellChange = wt_MailDestinatari.ActiveCell;
				wt_ora.SetBounds( left, top, width, height );
				DateTime dt;
				if( activeCell.Value != null && activeCell.Value.ToString() != String.Empty )
				{
					String sValue = activeCell.Value.ToString();
					// A value without the current time separator is split so its last two
					// characters are the minutes: with ":" as separator, "08.30" (length 5)
					// becomes "08:30" and "830" becomes "8:30".
					if( sValue.IndexOf( DateTimeFormatInfo.CurrentInfo.TimeSeparator ) < 0 )
					{
						String s = DateTimeFormatInfo.CurrentInfo.TimeSeparator + sValue.Substring( sValue.Length - 2, 2 );
						if( sValue.Length == 5 || ( sValue.Length == 4 && Char.IsDigit( sValue[1] ) ) )
						{
							sValue = sValue.Substring( 0, 2 ) + s;
						}
						else
						{
							sValue = sValue.Substring( 0, 1 ) + s;
						}
					}
					// DateTime.Parse uses the current culture; a value that still doesn't parse
					// throws from this handler.
					dt = DateTime.Parse( sValue );
					// The date is fixed to 1 January 2001 so the editor only carries hour and
					// minute.
					dt = new DateTime( 2001, 1, 1, dt.Hour, dt.Minute, 0 );
				}
				else
				{
					// An empty cell opens the editor at 08:00.
					dt = new DateTime( 2001, 1, 1, 8, 0, 0 );
				}
				wt_ora.Value = dt;
				wt_ora.Visible = true;
				wt_ora.Focus();
				wt_ora.BringToFront();
				// Cancelling keeps the grid's own editor closed; the cell changes only through
				// wt_ora.
				e.Cancel = true;
			}
			else if( activeCell.Column.Key == "FasceOrarieEsclusione" )
			{
				// Finestra di edit di dettaglio
				Dlg.dlgWiz_MAIL_FasceOrarie dlg = new Dlg.dlgWiz_MAIL_FasceOrarie();
				// agg forzato per pazzia di xchng su rientro allarme
				if( ultraGrid.ActiveRow.Cells["IDDesti"].Value == System.DBNull.Value
					|| ( Guid )ultraGrid.ActiveRow.Cells["IDDesti"].Value == Guid.Empty
					)
				{
					// A row with a null or empty IDDesti gets a new Guid and is committed with
					// Update, so the DataRow handed to the dialog carries a non-empty key.
					ultraGrid.ActiveRow.Cells["IDDesti"].Value = Guid.NewGuid();
					ultraGrid.ActiveRow.Update();
				}
				// The dialog receives the recipient's underlying DataRow and the shared FASCE
				// table; SettaPanel is called only after both are set.
				dlg.Destinatario = ( ultraGrid.ActiveRow.ListObject as DataRowView ).Row;
				dlg.FasceOrarie = _dtInfoMail.Dati.Tables["FASCE"];
				dlg.SettaPanel();
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					// Only an OK result calls ModificaDatiMail, the same call made after a
					// recipient deletion is confirmed.
					ModificaDatiMail( null, null );
				}
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Writes wt_ora's time into the remembered cell as two-digit hours and minutes, for
		/// example 8:05 as "08:05"; nothing is written unless wt_ora is visible and a target cell
		/// is set.
		/// </summary>
		private void wt_ora_ValueChanged( object sender, EventArgs e )
		{
			if( null == wt_MailDestinatari.ActiveCell )
				return;

			if( wt_ora.Visible && _currCellChange != null )
			{
				String sTimeSeparator = _timeSeparator;
				String dttime = wt_ora.DateTime.ToString( "HH" + sTimeSeparator + "mm" );
				// la maskedit lascia residui....
				if( dttime.EndsWith( sTimeSeparator ) )
				{
					// With ":" as separator, "08:30:" is cut back to "08:30".
					dttime = dttime.Substring( 0, dttime.Length - sTimeSeparator.Length );
				}
				_currCellChange.Value = dttime;
				_currCellChange.Row.RowSelectorAppearance.Image = 4;
			}
		}
		/// <summary>
		/// Hides every floating editor and drops the target cell, so no later ValueChanged writes
		/// into a cell that has moved or been left.
		/// </summary>
		private void HideEditControls()
		{
			wt_ora.Visible = false;
			wt_MAILHACCP_ora.Visible = false;
			wt_MAILHACCP_Retry.Visible = false;
			_currCellChange = null;
		}

		/// <summary>
		/// wt_ora's bounds are fixed when editing starts; any column move, scroll, resize or row
		/// change would leave it over the wrong place, so each of these handlers closes it.
		/// </summary>
		private void wt_MailDestinatari_AfterColPosChanged( object sender, AfterColPosChangedEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterColRegionScroll( object sender, ColScrollRegionEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterColRegionSize( object sender, ColScrollRegionEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowRegionSize( object sender, RowScrollRegionEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowRegionScroll( object sender, RowScrollRegionEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowResize( object sender, RowEventArgs e )
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_BeforeRowActivate( object sender, RowEventArgs e )
		{
			HideEditControls();
		}
		#endregion

		#region Sharing Database
		/// <summary>
		/// Copies the first row of the shared database settings into the controls. SHDATA_TIPO "A"
		/// checks the Access option, "S" the SQL option, any other value leaves both as they were.
		/// </summary>
		public void CaricaInfoDBSharedConfig()
		{
			// Any exception, such as an empty table, ends loading silently; controls set before the
			// failure keep their new values. A DBNull SHDATA_ENAB leaves the box unticked.
			try
			{
				DataRow dr = _dtDBSharedConfig.GetData.Rows[0];
				wt_SHData_Enable.Checked = dr["SHDATA_ENAB"] != DBNull.Value && ( bool )dr["SHDATA_ENAB"];
				wt_SHDATA_SQL_DB.Text = dr["SHDATA_DBNAME"].ToString();
				wt_SHDATA_ACCESS_PATH.StringValue = dr["SHDATA_DBPATH"].ToString();
				switch( dr["SHDATA_TIPO"].ToString() )
				{
					case "A":
						wt_SHDATA_ACCESS_CHK.Checked = true;
						break;
					case "S":
						wt_SHDATA_SQL_CHK.Checked = true;
						break;
					default:
						break;
				}
			}
			catch( Exception )
			{
			}
		}
		#endregion

		#region SD Card
		/// <summary>
		/// Loads SD card, history length and web language settings from the first configuration
		/// row; SD-card-only mode comes from the configuration file and is checked only when it
		/// returns "S".
		/// </summary>
		public void CaricaInfoConfig()
		{
			try
			{
				DataRow dr = _dtConfig.TNET_Config.Rows[0];
				wt_SDCardAbilitata.Checked = dr["SDCard_Attiva"] != DBNull.Value && ( bool )dr["SDCard_Attiva"];
				wt_SDCardOnly.Checked = "S" == MDIMainForm.configFile.DaiSDCardOnly();
				wt_SDCardPathDefault.Value = dr["SDCard_PathDefault"].ToString();
				if( dr["TNET_DurataStorico"] != DBNull.Value )
					wt_PeriodoStorico.Value = ( int )dr["TNET_DurataStorico"];
				// A missing ALLARME_ACUSTICO is written back into the table as "S", so loading
				// also changes the data, not only the controls.
				if( _dtConfig.TNET_Config.Rows[0]["ALLARME_ACUSTICO"] == DBNull.Value )
					_dtConfig.TNET_Config.Rows[0]["ALLARME_ACUSTICO"] = "S";
				wt_ServerWEBLingua.Value = _dtConfig.TNET_Config.Rows[0]["WS_LANG"].ToString();
			}
			catch
			{
			}
		}

		#endregion

		/// <summary>
		/// An empty history length is turned into 0 before edit mode ends, so the control never
		/// leaves editing with DBNull.
		/// </summary>
		private void wt_PeriodoStorico_BeforeExitEditMode( object sender, BeforeExitEditModeEventArgs e )
		{
			if( wt_PeriodoStorico.Value == DBNull.Value )
			{
				wt_PeriodoStorico.Value = 0;
			}
		}

		private void btnSDPath_Click( object sender, EventArgs e )
		{
			if( folderBrowserDialog.ShowDialog() == DialogResult.OK )
			{
				wt_SDCardPathDefault.Value = folderBrowserDialog.SelectedPath;
			}
		}

		/// <summary>
		/// The grid's built-in prompt is suppressed in favour of a localized Yes/No question;
		/// anything but Yes cancels the deletion.
		/// </summary>
		private void wt_MailDestinatari_BeforeRowsDeleted( object sender, BeforeRowsDeletedEventArgs e )
		{
			e.DisplayPromptMsg = false;
			if( DialogResult.Yes != MessageBox.Show( MDIMainForm.resourceMan.getString( "pnlSetup_QuestionDelete", "Sei sicuro il destinatario selezionato?" ),
				Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) )
			{
				e.Cancel = true;
				return;
			}
			ModificaDatiMail( null, null );
		}

		#region Update
		/// <summary>
		/// Only one updater window exists at a time: a new one is created only when none exists or
		/// the previous one is hidden. It is shown modeless and then asked to check for updates.
		/// </summary>
		private void lblUpdate_Click( object sender, EventArgs e )
		{
			if( null == dlg || !dlg.Visible )
			{
				dlg = new Dlg.dlgUpdateApplications( wt_DBVersion.StringValue, wt_EXEVersion.StringValue );
				dlg.Show();
				dlg.VerificaAggiornamento();
			}
		}
		#endregion

		#region delete storico
		/// <summary>
		/// Returns true, after warning the user, while a deletion is flagged as running; callers
		/// stop at once on true.
		/// </summary>
		private bool IsEliminazioneInCorso()
		{
			if( DeleteInEsecuzione )
			{
				MessageBox.Show(
					MDIMainForm.resourceMan.getString( "wt_DeleteDB_Running", "Comando in invio" ),
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation );
				return true;
			}
			return false;
		}

		#region DB Size
		/// <summary>
		/// Asks Utilities for the database size using the connection string of _conn, which must be
		/// a WTConnection for the cast to succeed.
		/// </summary>
		private void wt_SizeDB_Click( object sender, EventArgs e )
		{
			wt_SizeDBValue.Value = DBLibrary.Dati.Utilities.DaiDimensioniDB( ( ( WTConnection )_conn ).connectionString );
		}
		#endregion

		/// <summary>
		/// Deleting data needs two confirmations showing the cut-off date, then a check of active
		/// nodes, before the worker is started.
		/// </summary>
		private void wt_btnDelete_Click( object sender, EventArgs e )
		{
			if( IsEliminazioneInCorso() )
			{
				return;
			}

			if( DialogResult.Yes == MessageBox.Show(
				String.Format(
					MDIMainForm.resourceMan.getString( "wt_DeleteDB_Conferma1", "Sei sicuro di eliminare TUTTI i dati fino a tutto il {0} compreso?" ),
					wt_DeleteDBFrom.Value.ToShortDateString() ),
				String.Empty,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question ) )
			{
				if( DialogResult.Yes == MessageBox.Show(
					String.Format(
						MDIMainForm.resourceMan.getString( "wt_DeleteDB_Conferma2", "CONFERMI la volontà di eliminare TUTTI i dati fino a tutto il {0} compreso?" ),
						wt_DeleteDBFrom.Value.ToShortDateString() ),
					String.Empty,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question ) )
				{

					// A null list means the active nodes can't be determined and the deletion is
					// abandoned; an empty list lets it proceed with no further question.
					DataTable dtNodi = dtNodiClient.List( ( WTConnection )_conn, _currentNodoID );
					if( null == dtNodi )
					{
						MessageBox.Show( MDIMainForm.resourceMan.getString( "wt_DeleteDB_ErroNodi", "ATTENZIONE: non è possibile identificare l'elenco dei nodi attivi." ),
							String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return;
					}
					Boolean go = ( dtNodi.Rows.Count == 0 );
					if( !go )
					{
						String sNodi = String.Empty;
						// With nodes named A and B the list reads "\r\n\tA\r\n\tB\r\n", inserted
						// into a third confirmation that advises closing each client first.
						foreach( DataRow dr in dtNodi.Rows )
						{
							sNodi += String.Format( "\r\n\t{0}", dr["NOME"].ToString() );
						}
						sNodi += String.Format( "\r\n" );
						go = ( DialogResult.Yes == MessageBox.Show(
							String.Format(
								MDIMainForm.resourceMan.getString( "wt_DeleteDB_ElencoNodiAttivi", "ATTENZIONE: è stata rilevata la presenza dei seguenti nodi correntemente attivi:\r\n\r\n {0} \r\nSi consiglia di chiudere ogni singolo client prima di procedere alla cancellazione. \r\n\r\n CONFERMI la volontà di procedere con la attività di eliminazione?" ),
								sNodi ),
							String.Empty,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning ) );
					}
					if( go )
					{
						pnlAvanzamentoComandi.Visible = true;
						// The progress panel is shown before the worker starts; RunWorkerAsync
						// throws if the worker is already busy.
						wt_lavoratore.RunWorkerAsync( WorkType.eliminaDati );
					}
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread and handles one job per call, chosen by the WorkType argument.
		/// The job kind and message stay in _currentWT and _sMSG after the call. An exception is
		/// swallowed, leaving e.Result null and _sMSG as last written.
		/// </summary>
		private void wt_lavoratore_DoWork( object sender, System.ComponentModel.DoWorkEventArgs e )
		{
			try
			{
				_currentWT = ( WorkType )e.Argument;
				_sMSG = String.Empty;

				switch( _currentWT )
				{
					case WorkType.eliminaDati:
						dtDispositivo dtD = new dtDispositivo( _sConn );
						// Only the calendar day of wt_DeleteDBFrom reaches DeteteLog; the time
						// part is dropped.
						DateTime data = DateTime.MinValue;
						Invoke( ( MethodInvoker )delegate { data = new DateTime( wt_DeleteDBFrom.Value.Year, wt_DeleteDBFrom.Value.Month, wt_DeleteDBFrom.Value.Day ); } );
						_sMSG = String.Empty;
						// A successful deletion returns the result of AllineaTPC on the same
						// connection; a failed one returns false without aligning.
						if( dtD.DeteteLog( data, out _sMSG ) )
						{
							e.Result = dtSDCardTPC.AllineaTPC( _conn as WTConnection );
						}
						else
						{
							e.Result = false;
						}
						break;
					case WorkType.convalidaMailAsincrona:
						// The error code is reset to none before sending, so a code left by an
						// earlier attempt can't be read afterwards.
						_gmailError = AlnoTia.Mail.clsGMailOAuth.ErrorCode.none;
						DataView dwListaDestinatari = null;
						String sMittente = null;
						Object oTimeout = null;
						Invoke( ( MethodInvoker )delegate
						{
							dwListaDestinatari = new DataView( ( ( DataTable )wt_MailDestinatari.DataSource ).Copy() );
							sMittente = ( string )wt_MailMittente.StringValue;
							oTimeout = wt_MailOAuth_Timeout.Value;
						} );
						AlnoTia.Mail.clsGMailOAuth mailOAuth = new AlnoTia.Mail.clsGMailOAuth( _sConn );
						// An empty timeout means 60; a non-numeric value throws from
						// Convert.ToInt32 and ends the job through the catch.
						mailOAuth.TIMEOUT = String.IsNullOrEmpty( oTimeout.ToString() ) ? 60 : Convert.ToInt32( oTimeout ) ;
						// The test mail goes from the sender field to every row of the grid's
						// recipient table, through a new DataView over a copy of that table; the message and
						// error code come back through _sMSG and _gmailError.
						e.Result = mailOAuth.SendMail( sMittente, dwListaDestinatari, "Tele.NET Test mail", String.Format( "Tele.NET Test mail: {0} - {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString() ), ref _sMSG, out _gmailError );
						break;
				}
			}
			catch( Exception )
			{
			}
		}
		#endregion
	}
}
