/*
 * Sets up and governs two Infragistics grids on the instrument panel: grdConfigStrum and
 * grdSetupStrum. For grdConfigStrum, the layout handler styles the grid and shows only the columns
 * that have a positive width in _colWidthConfig, using captions from _colMap. It also gives
 * RITARDO_ALLARME an Integer editor and gives TIPO a four-item dropdown. The edit handlers then
 * decide which cells may change, reject one dropdown choice, and raise the panel's modified flags.
 * For grdSetupStrum, column widths are fractions of grdConfigStrum's width, and each row picks its
 * editor from TIPO and DECIMALI through GetEditorsValueList. The separate spinner control
 * grdSpinEditor writes into the active cell only while it is visible, and it is hidden whenever
 * the grid scrolls, resizes or moves columns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.Sockets;
using System.Management;
using AlnoTia.cls;
using DB = DBLibrary.Database;
using BL = BLLibrary.BusinessLogic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento: wt_panel
	{
		#region grdConfigStrum
		/// <summary>
		/// Runs when the grid lays out its bands: first the shared styling, then the column
		/// visibility loop, then the two column editors. The styling goes through the sender, but
		/// the later grid-wide settings name grdConfigStrum directly.
		/// </summary>
		private void grdConfigStrum_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			UltraGrid ugGrid = (UltraGrid)sender;

			// Turning off OS themes and flat mode makes the grid draw with the appearance settings
			// below rather than the system theme.
			ugGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			ugGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
			ugGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			//--> Imposto lo stile dello scroll
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
			//--> Fine stile scroll
			e.Layout.Override.RowSelectorWidth = 18;

			//--> Stile Riga Intestazione
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
			// BackColor and BackColor2 are the same, so the header stays one flat color even if a
			// gradient style applies.
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			// Alpha levels run from 0 to 255, and with UseAlphaLevel a level of 1 leaves the row
			// selector background almost fully transparent.
			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
			// fine
			// Stile spaziatura righe tabella
			e.Layout.Bands[0].Override.RowSpacingBefore = 5;
			// spaziatura intranella tabella
			e.Layout.Bands[0].Override.CellSpacing = 2;
			e.Layout.Bands[0].Override.CellPadding = 0;
			e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
			// Stile celle tabella
			e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			// Cells get a vertical gradient from the lighter grey at the top to the darker grey at
			// the bottom.
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			// BackColorAlpha is Opaque, so the background is drawn fully opaque and this
			// AlphaLevel of 0 does not fade it.
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile cella selezionata
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			// Selected cells reuse the normal cell gradient, and the bold font set a few lines
			// below is what sets them apart.
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile Riga Attiva
			e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			// The active row also keeps the normal cell colors; only its bold font differs from an
			// ordinary row.
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile righe tabella
			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			// Rows are transparent, so only the cell backgrounds, spaced 2 apart with 5 before
			// each row, show through.
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
			//fine

			// Stile Riga Intestazione Selettiva
			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			// Stile Colonna Selettiva
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			// These grid-wide settings apply only to grdConfigStrum; the setup grid's handler does
			// not set the background image options or the cursor.
			grdConfigStrum.DisplayLayout.Appearance.ImageBackgroundOrigin = ImageBackgroundOrigin.Container;
			grdConfigStrum.DisplayLayout.Appearance.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
			grdConfigStrum.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
			// Users can add rows here but cannot delete them from the grid.
			grdConfigStrum.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
			grdConfigStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			grdConfigStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			grdConfigStrum.Cursor = Cursors.Default;

			// A column is shown only when its key is in _colWidthConfig with a positive width. For
			// example, a width of 80 shows the column at 80 pixels with its _colMap caption, while
			// 0, a negative value or a missing key hides it. Any exception for one column goes to
			// a message box and the loop goes on to the next column.
			for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
			{
				try
				{
					if (_colWidthConfig.Contains(e.Layout.Bands[0].Columns[i].Key)) //visibile solo se il campo è definito nella configurazione
					{
						if ((int)_colWidthConfig[e.Layout.Bands[0].Columns[i].Key] > 0) //imposta la cella secondo larghezze assegnate
						{
							// The width is set before the caption, so if the caption lookup
							// throws, the column keeps its new width but its default caption.
							e.Layout.Bands[0].Columns[i].Width = (int)_colWidthConfig[e.Layout.Bands[0].Columns[i].Key];
							e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
						}
						else
							e.Layout.Bands[0].Columns[i].Hidden = true;
					}
					else
						e.Layout.Bands[0].Columns[i].Hidden = true;

				}
				catch (Exception e1)
				{
					// A message box appears once for each column that fails, so several bad
					// entries give several boxes in a row.
					MessageBox.Show(e1.Message);
				}
			}

			#region Editor Colonna Intervallo Test
			//MaskedEdit Integer Editor
			string listItem = "Integer";
			// Each GetEditorsValueList item carries an editor object in its Tag and is found by
			// exact display text, here "Integer". When nothing matches, idx is -1, Editor stays
			// null and the column gets a null editor.
			Infragistics.Win.ValueList editors = GetEditorsValueList();
			int idx = editors.FindStringExact(listItem);
			EmbeddableEditorBase Editor = null;

			if (idx >= 0)
			{
				Editor = (EmbeddableEditorBase)editors.ValueListItems[idx].Tag;
			}
			// RITARDO_ALLARME and TIPO are looked up by key outside the try block, so band 0 must
			// contain both columns.
			e.Layout.Bands[0].Columns["RITARDO_ALLARME"].Editor = Editor;
			// Right alignment replaces the band-wide centered text for this numeric column only.
			grdConfigStrum.DisplayLayout.Bands[0].Columns["RITARDO_ALLARME"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			#endregion

			#region Combobox Tipo simulazione
			// The null check builds the list only when TIPO has none yet, so a later layout pass
			// reuses the list already attached instead of adding "VL1" again.
			if (e.Layout.Bands[0].Columns["TIPO"].ValueList == null)
			{
				Infragistics.Win.ValueList valList = grdConfigStrum.DisplayLayout.ValueLists.Add("VL1");

				valList.ValueListItems.Add("A", MDIMainForm.resourceMan.getString("","Allarme"));
				valList.ValueListItems.Add("I", MDIMainForm.resourceMan.getString("","Stato"));
				valList.ValueListItems.Add("Z", MDIMainForm.resourceMan.getString("","Inattivo"));
				valList.ValueListItems.Add("O", MDIMainForm.resourceMan.getString("","Uscita"));

				// Set the column's ValueList to the one we just defined.
				e.Layout.Bands[0].Columns["TIPO"].ValueList = valList;

				// Set the column's Style to DropDownList.
				e.Layout.Bands[0].Columns["TIPO"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
			}

			#endregion
		}
		/// <summary>
		/// Cancels editing for locked cells: DESCRI is never editable, RITARDO_ALLARME only when
		/// the row's TIPO is "A", and TIPO not once it is "O". For example, in a row with TIPO "I",
		/// clicking RITARDO_ALLARME does not open the editor. If the active cell has no UI element,
		/// the handler returns without cancelling.
		/// </summary>
		private void grdConfigStrum_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UltraGridCell oActiveCell = grdConfigStrum.ActiveCell;
			if (oActiveCell == null)
				return;
			CellUIElement oCellElement = (CellUIElement)oActiveCell.GetUIElement(grdConfigStrum.ActiveRowScrollRegion, grdConfigStrum.ActiveColScrollRegion);
			if (oCellElement == null)
				return;

			// A DBNull TIPO value turns into an empty string, which is not "A", so RITARDO_ALLARME
			// stays locked in such rows.
			if (oActiveCell.Column.Key == "DESCRI")
				e.Cancel = true;
			else if (oActiveCell.Column.Key == "RITARDO_ALLARME" && oActiveCell.Row.Cells["TIPO"].Value.ToString() != "A")
				e.Cancel = true;
			else if (oActiveCell.Column.Key == "TIPO" && oActiveCell.Row.Cells["TIPO"].Value.ToString() == "O")
				e.Cancel = true;
		}
		/// <summary>
		/// Any cell change marks the panel as Modificato and sets both _bModificaCritica and
		/// _bModificaConfigTWMIO through the chained assignment. Nothing here sets them back to
		/// false.
		/// </summary>
		private void grdConfigStrum_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			Modificato = true;
			_bModificaCritica = _bModificaConfigTWMIO = true;
		}
		private void grdConfigStrum_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
		}
		/// <summary>
		/// Runs when the user picks from a cell's dropdown, for any column that has a value list;
		/// in this layout only TIPO gets one. Index 3 is the "O" entry, so it is refused and
		/// CancelUpdate restores the cell's earlier value. Together with BeforeEnterEditMode, "O"
		/// can never be chosen here, and rows already set to "O" cannot change their TIPO.
		/// </summary>
		private void grdConfigStrum_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if (e.Cell.Column.ValueList != null)
			{
				int idx = e.Cell.Column.ValueList.SelectedItemIndex;
				if (idx == 3) //uscita
				{
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrTipoUscita", "Attenzione: non è possibile selezionare il tipo uscita."));
					e.Cell.CancelUpdate();
				}
			}
		}
		#endregion

		#region grdSetupStrum
		/// <summary>
		/// Captions come from resources with Italian defaults, and only NOME, VALORE and UDM stay
		/// visible. Widths are fractions of grdConfigStrum's width, not of this grid's width.
		/// </summary>
		private void grdSetupStrum_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].ColHeadersVisible = true;
			e.Layout.Bands[0].Columns["NOME"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_Descri","Nome");
			e.Layout.Bands[0].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_Valore", "Valore");
			e.Layout.Bands[0].Columns["UDM"].Header.Caption = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Colonna_UdM", "UdM");

			// RowSelectorWidth is set before the width is computed so that the subtraction uses
			// 18. It is set again to the same value in the styling below.
			e.Layout.Override.RowSelectorWidth = 18;
			// In integer arithmetic, multiplying before dividing keeps precision. With a config
			// grid 521 wide, width is 503, NOME and VALORE get 503*2/5 = 201 each and UDM gets 50,
			// for 452 in total. Dividing first would give 200 each.
			int width = grdConfigStrum.Width - e.Layout.Override.RowSelectorWidth;

			for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
			{
				try
				{
					if (e.Layout.Bands[0].Columns[i].Key == "NOME")
						e.Layout.Bands[0].Columns[i].Width = width * 2/ 5;
					else if (e.Layout.Bands[0].Columns[i].Key == "VALORE")
						e.Layout.Bands[0].Columns[i].Width = width * 2 / 5;
					else if (e.Layout.Bands[0].Columns[i].Key == "UDM")
						e.Layout.Bands[0].Columns[i].Width = width / 10;
					else
						e.Layout.Bands[0].Columns[i].Hidden = true;
				}
				catch (Exception e1)
				{
					MessageBox.Show(e1.Message);
				}
			}

			// From here the styling matches grdConfigStrum_InitializeLayout setting for setting,
			// so a change to the look must be made in both handlers.
			UltraGrid ugGrid = (UltraGrid)sender;

			ugGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			ugGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
			ugGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			//--> Imposto lo stile dello scroll
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			ugGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
			//--> Fine stile scroll
			e.Layout.Override.RowSelectorWidth = 18;

			//--> Stile Riga Intestazione
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
			// fine
			// Stile spaziatura righe tabella
			e.Layout.Bands[0].Override.RowSpacingBefore = 5;
			// spaziatura intranella tabella
			e.Layout.Bands[0].Override.CellSpacing = 2;
			e.Layout.Bands[0].Override.CellPadding = 0;
			e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
			// Stile celle tabella
			e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile cella selezionata
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile Riga Attiva
			e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// Stile righe tabella
			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
			//fine

			// Stile Riga Intestazione Selettiva
			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			// Stile Colonna Selettiva
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			// As on the config grid, rows can be added but not deleted.
			grdSetupStrum.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
			grdSetupStrum.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
			grdSetupStrum.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			grdSetupStrum.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

		}
		/// <summary>
		/// Leaving a cell hides the spinner and dims the cell being left, with ALPHA_LEVEL on both
		/// its background and foreground. Nothing in these handlers restores that cell's appearance
		/// afterwards.
		/// </summary>
		private void grdSetupStrum_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{

			grdSpinEditor.Visible = false; // spinner

			if (grdSetupStrum.ActiveCell != null)
			{
				grdSetupStrum.ActiveCell.Appearance.AlphaLevel = ALPHA_LEVEL;
				grdSetupStrum.ActiveCell.Appearance.BackColorAlpha = Alpha.UseAlphaLevel;
				grdSetupStrum.ActiveCell.Appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
			}
		}
		/// <summary>
		/// Copies the spinner's DaiValore into the active cell, but only while the spinner is
		/// visible. Once a deactivation or HideEditControls has hidden it, later spinner changes
		/// leave the grid alone.
		/// </summary>
		private void grdSpinEditor_ValoreCambiato()
		{
			if (grdSetupStrum.ActiveCell == null)
				return;
			if (grdSpinEditor.Visible)
				grdSetupStrum.ActiveCell.Value = grdSpinEditor.DaiValore();
		}
		/// <summary>
		/// Picks each row's editor from its TIPO text. "P" becomes "DECIMALI" when DECIMALI is "S"
		/// and "NODECIMALI" when it is "N"; any other TIPO, or "P" with some other DECIMALI value,
		/// is looked up as it stands. For example, TIPO "P" with DECIMALI "S" looks up "DECIMALI".
		/// When nothing matches, both cells get a null editor.
		/// </summary>
		private void grdSetupStrum_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			string listItem = e.Row.Cells["TIPO"].Text;
			if (listItem == "P" && e.Row.Cells["DECIMALI"].Text == "S")
				listItem = "DECIMALI";
			else if (listItem == "P" && e.Row.Cells["DECIMALI"].Text == "N")
				listItem = "NODECIMALI";
			Infragistics.Win.ValueList editors = GetEditorsValueList();
			int idx = editors.FindStringExact(listItem);
			EmbeddableEditorBase Editor = null;
			if (idx >= 0)
			{
				Editor = (EmbeddableEditorBase)editors.ValueListItems[idx].Tag;
			}

			// VALORE and IMPOSTAZIONE always receive the same editor object taken from the list
			// item's Tag.
			e.Row.Cells["VALORE"].Editor = Editor;
			e.Row.Cells["IMPOSTAZIONE"].Editor = Editor;
		}
		/// <summary>
		/// grdSpinEditor is a control of its own rather than a cell editor, so once columns move or
		/// regions scroll or resize, its position no longer matches the cell. The handlers below
		/// hide it through this one method.
		/// </summary>
		private void HideEditControls()
		{
			grdSpinEditor.Visible = false;
		}
		/// <summary>
		/// Moving a column shifts the cells under the spinner, so it is hidden.
		/// </summary>
		private void grdSetupStrum_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e)
		{
			HideEditControls();
		}
		private void grdSetupStrum_AfterColRegionScroll(object sender, Infragistics.Win.UltraWinGrid.ColScrollRegionEventArgs e)
		{
			HideEditControls();
		}
		private void grdSetupStrum_AfterColRegionSize(object sender, Infragistics.Win.UltraWinGrid.ColScrollRegionEventArgs e)
		{
			HideEditControls();
		}
		private void grdSetupStrumi_AfterRowRegionSize(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
		{
			HideEditControls();
		}
		private void grdSetupStrum_AfterRowRegionScroll(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
		{
			HideEditControls();
		}
		/// <summary>
		/// Resizing a row changes cell heights and positions, so the spinner is hidden here too.
		/// </summary>
		private void grdSetupStrum_AfterRowResize(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			HideEditControls();
		}
		#endregion		
	}
}
