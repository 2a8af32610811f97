/*
 * Runs the wizard of the history panel, which has four steps: choosing instruments, choosing a
 * time range, choosing the quantities to plot, and showing the results as a chart and a table.
 * GestioneStep first validates the step the user is leaving and stops there if it fails. Otherwise
 * it moves _iStep by one, updates the caption, brings the step's panel to the front and shows or
 * hides the print, save and Excel labels. It then hands off to VisualizzaStep. The instrument
 * grid's layout handler keeps the IDDISPOSITIVO and NOME columns hidden but present, because step
 * 1 validation reads NOME from each selected row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DBLibrary;
using BLLibrary;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl; 

namespace AlnoTia.pnl
{    
	/// <summary>
	/// Pannello di selezione degli strumenti su cui operare e degli intervalli di consumo.
	/// </summary>
	public partial class pnlStorico : wt_panel
	{
		/// <summary>
		/// bAvanti chooses the direction: true moves forward and false moves back. Validation of
		/// the current step runs in both directions, so going back from step 2 with the start date
		/// after the end date is blocked too.
		/// </summary>
		private void GestioneStep(bool bAvanti)
		{
			switch (_iStep)
			{
				case 1:	//	Selezione strumenti
					// A selection of zero rows is rejected outright. A selection of exactly one
					// row skips the node checks below, so a single instrument with an empty NOME
					// is accepted.
					if (wt_ElencoStrumenti.Selected.Rows.Count == 0)
					{
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_NoStrumenti", "Nessuno strumento selezionato."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
						return;
					}
					if (wt_ElencoStrumenti.Selected.Rows.Count > 4)
					{
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_TroppiStrumenti", "E' possibile selezionare sino ad un massimo di 4 strumenti."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
						return;
					}
					// With two to four rows, two checks run in order: every row must have a
					// non-empty NOME, and every row must share the NOME of the first row.
					if (wt_ElencoStrumenti.Selected.Rows.Count > 1)
					{
						bool bErrore = false;
						//	Verifica dei nodi selezionati (possibilit… di selezionare solo strumenti in rilevamento periodico (=nodo SD))
						for (int i = 0; !bErrore && (i < wt_ElencoStrumenti.Selected.Rows.Count); i++)
						{
							// Each loop stops at the first failing row because !bErrore is part of
							// the loop condition.
							bErrore = (wt_ElencoStrumenti.Selected.Rows[i].Cells["NOME"].Value.ToString() == string.Empty);
						}
						if (bErrore)
						{
							System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_SD", "E' possibile selezionare solo uno strumento SD!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
							return;
						}
						//	Verifica dei nodi selezionati (possibilit… di selezionare solo gli strumenti di un singolo nodo)
						string sNodo = wt_ElencoStrumenti.Selected.Rows[0].Cells["NOME"].Value.ToString();
						// bErrore is still false here, since the previous check would have
						// returned otherwise, so this loop starts clean.
						for (int i = 0; !bErrore && (i < wt_ElencoStrumenti.Selected.Rows.Count); i++)
						{
							bErrore = (wt_ElencoStrumenti.Selected.Rows[i].Cells["NOME"].Value.ToString() != sNodo);
						}
						if (bErrore)
						{
							System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_Nodo", "E' possibile selezionare strumenti multipli da un singolo nodo!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
							return;
						}
					}
					break;
				case 2: //	Selezione periodo rilevamento
					// Only a start strictly after the end is rejected, so equal start and end
					// values are allowed. Both controls are cast directly to DateTime.
					if ((DateTime)wt_init.Value > (DateTime)wt_end.Value)
					{
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_DateIncoerenti", "Non è possibile effettuare l'analisi con le date indicate."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
						return;
					}
					break;
				case 3: //	Selezione grandezze da visualizzare
					// The filter finds quantities marked for display (ST_SHOW true) that have no
					// color yet. One such row is enough to block moving on.
					DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW=true and ST_COLOR  is null", "", DataViewRowState.CurrentRows);
					if (dvGrandezze.Count > 0)
					{
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_ColoriIncoerenti", "Per ogni grandezza selezionata occorre indicare un colore!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
						return;
					}
					break;
			}
			// After validation passes, the step changes by exactly one. A resulting value outside
			// 1 to 4 matches no case below, so only VisualizzaStep runs with the default flag.
			_iStep += (bAvanti ? 1 : -1);

			// Stays true unless loading the quantities on forward entry to step 3 returns false.
			// It is then passed to VisualizzaStep.
			bool bVisualizza = true;
			switch (_iStep)
			{
				case 1: //	Selezione strumenti
					wt_caption.Text = MDIMainForm.resourceMan.getString("Storico_SelezionaStrumenti", "Seleziona strumenti");
					// Each step docks its own panel with Fill. Going back re-docks the earlier
					// panel the same way.
					pnlStep1.Dock = DockStyle.Fill;
					lblStampa.Visible = false;
					lblSave.Visible = false;
					break;
				case 2: //	Selezione periodo rilevamento
					wt_caption.Text = MDIMainForm.resourceMan.getString("Storico_SelezionaPeriodo", "Seleziona periodo");
					pnlStep2.Dock = DockStyle.Fill;
					lblStampa.Visible = false;
					lblSave.Visible = false;
					break;
				case 3: //	Selezione grandezze da visualizzare
					// Quantities are reloaded only when arriving from step 2, not when coming back
					// from step 4, so choices made in step 3 are kept on the way back.
					if (bAvanti)
						bVisualizza = CaricaGrandezze();
					wt_caption.Text = MDIMainForm.resourceMan.getString("Storico_SelezionaGrandezze", "Seleziona grandezze");
					pnlStep3.Dock = DockStyle.Fill;
					lblStampa.Visible = false;
					// Step 3 offers save only. Print and Excel export stay hidden.
					lblExcel.Visible = false;
					lblSave.Visible = true;
					break;
				case 4: //	Visualizzazione risultati in forma grafica e tabella
					// Commits pending grid edits, such as a color just typed into a cell, before
					// the chart and history data are loaded.
					wt_ElencoGrandezze.UpdateData();
					CaricaGrafico();
					CaricaStorico();
					// Both ends of the range are shown as short date plus long time. For example,
					// a start value renders as its short date, then " - ", then its time with
					// seconds.
					wt_caption.Text = string.Format(MDIMainForm.resourceMan.getString("Storico_VisualizzaGrafico", "Visualizza risultati ricerca da {0} a {1}"), 
													((DateTime)wt_init.Value).ToShortDateString()+" - "+((DateTime)wt_init.Value).ToLongTimeString(),
													((DateTime)wt_end.Value).ToShortDateString()+" - "+((DateTime)wt_end.Value).ToLongTimeString());
					pnlStep4.Dock = DockStyle.Fill;
					// Print is enabled on the results step. Save is hidden because it belongs to
					// step 3.
					lblStampa.Visible = true;
					lblSave.Visible = false;
					// Shows the Excel export only when the selected results tab is not at index 0,
					// since 0 is the chart and 1 is the table.
					lblExcel.Visible = !(wt_Risultati.SelectedTab.Index == 0); // 0-grafico, 1-tabella
					break;
			}
			VisualizzaStep(bVisualizza);
		}

		/// <summary>
		/// Styles the instrument grid when its layout is initialized, then hides the key columns
		/// and sets localized column headers. The whole body sits in one try block, so a missing
		/// column name or other error only shows a message box with the exception text.
		/// </summary>
		private void wt_ElencoStrumenti_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			try
			{
				// Grid-wide settings go through the sender. The column hiding further down uses
				// the wt_ElencoStrumenti field directly instead.
				UltraGrid wt_Grid = (UltraGrid) sender;
			
				//	Imposta il layout della griglia
				wt_Grid.UseOsThemes = DefaultableBoolean.False;
				wt_Grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
				wt_Grid.UseFlatMode = DefaultableBoolean.False;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
				wt_Grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

				//	Imposta il layout delle righe e delle colonne
				e.Layout.Override.RowSelectorWidth = 18;
				// Headers in band 0 use the same dark color for both gradient stops, so they
				// appear as a flat opaque fill with bold white text.
				e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81,94,102);
				e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81,94,102);
				e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha =  Alpha.Opaque;
				e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
				e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
				e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

				e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
				e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
				e.Layout.Override.RowSelectorAppearance.Image = 0;
				e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

				e.Layout.Bands[0].Override.RowSpacingBefore = 5;
				e.Layout.Bands[0].Override.CellSpacing = 2;
				e.Layout.Bands[0].Override.CellPadding = 0;
				// Labels sit below the cells in a separate area when the band uses row layout.
				e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Bottom;
				e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

				e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dotted;
				e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;
				e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
				// Normal, selected and active cells share the same vertical gradient. Only the
				// bold setting differs, so a selected or active row stands out through bold text
				// rather than color.
				e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
				e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173,182,187);
				e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
				e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173,182,187);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
				e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207,212,215);
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173,182,187);
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
				e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
				e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;
				// Row backgrounds and borders are transparent so the cell gradients and dotted
				// cell borders set above are what shows.
				e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

				e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
				e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
				e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
				
				//	Nasconde le colonne
				wt_ElencoStrumenti.DisplayLayout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
				wt_ElencoStrumenti.DisplayLayout.Bands[0].Columns["NOME"].Hidden = true;

				//	Visualizza le colonne
				e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
				e.Layout.Bands[0].Columns["STRUMENTO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Strumento", "Strumento");

			}
			catch(Exception err)
			{
				// The localized prefix is joined directly to err.Message. The exception is not
				// rethrown, so the grid keeps whatever layout was applied before the failure.
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlStorico_ErrLayout", "Attenzione: errore nel caricamento del layout dell'elenco strumenti. ErrMsg: ") + err.Message);
			}
		}
	}
}
