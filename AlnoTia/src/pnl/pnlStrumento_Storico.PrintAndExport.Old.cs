/*
 * Runs the panel's calculation, print, Excel export and filter actions on the three result tabs:
 * the chart "Grafico" and the grids "Eventi" and "Dati". Calcola resets the step controls, shows
 * the progress panel and starts the background worker. The chart's scaling event recomputes the
 * X-axis tickmark interval from how many pixels each point gets. Printing and export both switch
 * on the selected tab key, and the grid branches work on their own grid. The filter keeps its
 * on/off state in _bIsFiltered between clicks and redraws its icon and tooltip from that flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.UltraChart.Shared.Events;
using AlnoTia.Dlg;
using AlnoTia.Common;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Descrizione di riepilogo per pnlStrumento_Storico.
	/// </summary>
	public partial class pnlStrumento_Storico : wt_panel
	{
		/// <summary>
		/// Starts a new run. It returns at once while the worker is busy, so a second click during
		/// a run is ignored.
		/// </summary>
		public void Calcola()
		{
			// RunWorkerAsync on a BackgroundWorker that is still running throws
			// InvalidOperationException, so this guard must stay ahead of the call below.
			if (wt_lavoratore.IsBusy)
				return;

			// all'inizio qualunque sia l'iStep in input sono tutti off
			HideStep();
			
			// e poi se necessario li rimetto on
			lblSave.Visible = _iStep == 1;
			// lblSave is turned back on only when _iStep is 1 and lblStampa only when it is 2; any
			// other step leaves both hidden after HideStep.
			lblStampa.Visible = _iStep == 2;
			wt_info.Text = string.Empty;
			wt_info.Visible = false;

			pnlAvanzamentoComandi.Visible = true;
			// Refresh repaints the progress panel now, so it shows before the worker takes over
			// and the handler returns.
			pnlAvanzamentoComandi.Refresh();

			// The value 4 reaches the worker's DoWork handler as its argument.
			wt_lavoratore.RunWorkerAsync(4);
		}

		#region INIZIALIZZAZIONE
		/// <summary>
		/// Builds the editor list once and caches it in editorsValueList, so later calls return the
		/// same instance. Every item carries its editor in Tag. Items added with an editor and a
		/// caption also use that editor as their data value, while "Text Editor", "Color" and
		/// "Font" are added with only a string. Callers should therefore read the editor from Tag.
		/// </summary>
		private Infragistics.Win.ValueList GetEditorsValueList()
		{
			if (editorsValueList != null)
				return editorsValueList;
			else
			{
				Infragistics.Win.EmbeddableEditorBase editorBase = null;
				Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings Settings = null;
				Infragistics.Win.ValueList valueList = null;

				editorsValueList = new Infragistics.Win.ValueList();

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(string);
				editorBase = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add("Text Editor").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				editorBase = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "I").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				editorBase = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "O").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				editorBase = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "A").Tag = editorBase;


				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(Color);
				editorBase = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add("Color").Tag = editorBase;

				valueList = new Infragistics.Win.ValueList();
				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(string);
				// The font list is filled from every font family installed when the list is first
				// built; fonts added later do not appear.
				for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++)
				{
					valueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);
				}

				Settings.ValueList = valueList;
				editorBase = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add("Font").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(decimal);
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				Settings.MaskInput = @"$ -nn,nnn,nnn.nn";
				editorsValueList.ValueListItems.Add(editorBase, "Currency").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(double);
				Settings.MaskInput = @"-nnnnnnnn.n";
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Double").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(int);
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				Settings.MaskInput = @"-nnnnnnnn";
				editorsValueList.ValueListItems.Add(editorBase, "Integer").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(string);
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				Settings.MaskInput = @"nnn\.nnn\.nnn\.nnn";
				editorsValueList.ValueListItems.Add(editorBase, "IPv4 Address").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(string);
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				Settings.MaskInput = @"(###) ###-####";
				editorsValueList.ValueListItems.Add(editorBase, "Phone").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				valueList = new Infragistics.Win.ValueList();
				valueList.ValueListItems.Add(true, "Yes");
				valueList.ValueListItems.Add(false, "No");
				Settings.ValueList = valueList;
				editorBase = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Drop-down Yes/No Options").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				valueList = new Infragistics.Win.ValueList();
				valueList.ValueListItems.Add(true, "Yes");
				valueList.ValueListItems.Add(false, "No");
				Settings.ValueList = valueList;
				editorBase = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Yes/No Option Set").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				editorBase = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "True/False Checkbox").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(bool);
				editorBase = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				((Infragistics.Win.CheckEditor)editorBase).ThreeState = true;
				editorsValueList.ValueListItems.Add(editorBase, "True/False/DBNull Checkbox").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(System.DateTime);
				Settings.MaskInput = @"mm/dd/yyyy";
				editorBase = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Date").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(System.DateTime);
				Settings.MaskInput = @"hh:mm:ss tt";
				editorBase = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Time").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(System.DateTime);
				Settings.MaskInput = @"dd/mm/yy hh:mm:ss";
				editorBase = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Date & Time").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				Settings.DataType = typeof(int);
				editorBase = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Progress Bar").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
				valueList = new Infragistics.Win.ValueList();
				valueList.ValueListItems.Add(0, "Zero");
				valueList.ValueListItems.Add(1, "One");
				valueList.ValueListItems.Add(2, "Two");
				valueList.ValueListItems.Add(3, "Three");
				valueList.ValueListItems.Add(4, "Four");
				valueList.ValueListItems.Add(5, "Five");
				Settings.ValueList = valueList;
				Settings.DataType = typeof(int);
				editorBase = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Drop-down using ValueList").Tag = editorBase;

				Settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

				// il dropdown deve stare nei controlli del panel per poter essere usato come lista valori
				UltraDropDown dropDown = new UltraDropDown();
				dropDown.Visible = false;
				Controls.Add(dropDown);

				// The binding below depends on Record exposing properties named ID and Data, since
				// those names are used as value and display members.
				dropDown.DataSource = new Record[] 
				{ 
					new Record("Cust 1" ),
					new Record("Cust 2" ),
					new Record("Cust 3" ),
					new Record("Cust 4" )
				};

				dropDown.ValueMember = "ID";
				dropDown.DisplayMember = "Data";

				dropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
				dropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
				dropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;

				Settings.ValueList = dropDown;
				// The data type is Int32, the type of the ID values the drop-down returns.
				Settings.DataType = typeof( Int32 );
				editorBase = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(Settings));
				editorsValueList.ValueListItems.Add(editorBase, "Drop-down using UltraDropDown").Tag = editorBase;

				return editorsValueList;
			}
		}
		#endregion

		#region EVENTI CONTROLLI
		private void wt_Grafico_Scaling(object sender, ChartScrollScaleEventArgs e)
		{
			GestisciDensitàLabel();
		}

		/// <summary>
		/// Picks how often X-axis tickmarks appear from the pixels available per data point. When
		/// called off the UI thread, it queues itself through BeginInvoke and returns, so the chart
		/// is only touched on its own thread.
		/// </summary>
		private void GestisciDensitàLabel()
		{
			if (this.InvokeRequired)
			{
				GestisciDensitàLabelCbk d = new GestisciDensitàLabelCbk(GestisciDensitàLabel);
				this.BeginInvoke(d);
				return;
			}

			// Pixels per point = chart width / scroll-scale value / point count. For example, a
			// width of 800, a scale of 1 and 200 points give 4 pixels per point, which falls in
			// the 2 to 5 band and sets an interval of 8. With 0 points and a positive width the
			// result is infinity, so the first branch applies. If it is NaN, no branch matches and
			// the interval stays as it was.
			_pixelXpunto = wt_Grafico.Width / (double)wt_Grafico.Axis.X.ScrollScale.Scale / (double)_lPunti;
		
			if (_pixelXpunto >= 15)
			{
				// At 15 or more pixels per point the interval is set to 0. The bands below are
				// checked from wide to narrow, so each returns as soon as it matches.
				wt_Grafico.Axis.X.TickmarkInterval = 0;
				return;
			}

			if (15 > _pixelXpunto && _pixelXpunto >= 10)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 2;
				return;
			}

			if (10 > _pixelXpunto && _pixelXpunto >= 5)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 4;
				return;
			}

			if (5 > _pixelXpunto && _pixelXpunto >= 2)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 8;
				return;
			}

			if (2 > _pixelXpunto && _pixelXpunto >= 0.8)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 16;
				return;
			}

			if (0.8 > _pixelXpunto && _pixelXpunto >= 0.6)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 32;
				return;
			}

			if (0.6 > _pixelXpunto && _pixelXpunto >= 0.4)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 64;
				return;
			}

			if (0.4 > _pixelXpunto && _pixelXpunto >= 0.2)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 128;
				return;
			}

			if (0.2 > _pixelXpunto && _pixelXpunto >= 0.1)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 256;
				return;
			}

			if (0.1 > _pixelXpunto && _pixelXpunto >= 0.09)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 512;
				return;
			}

			if (0.09 > _pixelXpunto && _pixelXpunto >= 0.08)
			{
				wt_Grafico.Axis.X.TickmarkInterval = 1024;
				return;
			}

			// Below 0.08 pixels per point the interval no longer doubles and is a third of the
			// point count instead.
			if (0.08 > _pixelXpunto)
			{
				wt_Grafico.Axis.X.TickmarkInterval = _lPunti / 3;
				return;
			}
		}
		
		/// <summary>
		/// String compares are case-sensitive, so the tab keys must match "Grafico" and "Dati"
		/// exactly. Excel export is offered on every tab except the chart, and the filter only on
		/// the data tab.
		/// </summary>
		private void wt_Risultati_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			lblExcel.Visible = wt_Risultati.SelectedTab.Key != "Grafico";
			lblFiltro.Visible = wt_Risultati.SelectedTab.Key == "Dati";
		}

		/// <summary>
		/// Prints the chart and then the event grid, with no printer dialog and no layout changes.
		/// </summary>
		private void mn_Stampa_Click(object sender, System.EventArgs e)
		{
			wt_Grafico.PrintChart();
			wt_ElencoEventi.Print();
		}

		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			ChiudiPanel();
		}

		/// <summary>
		/// Prints whatever the selected tab shows. The chart goes through dlgPrinter, and each grid
		/// opens a print preview of a reworked copy of its layout. The dialog is disposed at the
		/// end whichever branch ran.
		/// </summary>
		private void lblStampa_Click(object sender, System.EventArgs e)
		{
			dlgPrinter dlgStampa = new dlgPrinter();
			Infragistics.Win.UltraWinGrid.UltraGridLayout sTemp = new UltraGridLayout();

			switch(wt_Risultati.SelectedTab.Key)
			{
				case "Grafico":
					if (dlgStampa.ShowDialog() == DialogResult.OK)
					{
						// The title is shown only while printing and is hidden and emptied
						// afterwards, so the on-screen chart keeps no title.
						wt_Grafico.TitleTop.Text = _sDescriStrumento;
						wt_Grafico.TitleTop.Visible = true;

						// Default means the chart prints with its own default settings; otherwise
						// the printer and page chosen in the dialog are passed to PrintChart.
						if (dlgStampa.Default)
							wt_Grafico.PrintChart();
						else
						{
							System.Drawing.Printing.PrinterSettings sPrinterSetting;
							System.Drawing.Printing.PageSettings sPageSetting;
							sPrinterSetting = dlgStampa.Printer;
							sPageSetting = dlgStampa.PageSetting;
							wt_Grafico.PrintChart(sPrinterSetting, sPageSetting);
						}

						wt_Grafico.TitleTop.Visible = false;
						wt_Grafico.TitleTop.Text = "";
					}
					break;

				case "Eventi":
					// The print-only colour changes are made on this copy, so the on-screen grid
					// layout keeps its look.
					sTemp.CopyFrom(wt_ElencoEventi.DisplayLayout);
					sTemp.Appearance.BackColor = Color.Transparent;
					sTemp.Appearance.BackColor2 = Color.Transparent;
					sTemp.Override.RowSelectorHeaderAppearance.BackColor = Color.Transparent;

					foreach (UltraGridBand oBand in sTemp.Bands)
					{
						foreach (UltraGridColumn oCol in oBand.Columns)
						{
							oCol.Header.Appearance.BackColor = Color.Transparent;
							oCol.Header.Appearance.ForeColor = Color.Black;
							// Unlike the Dati branch, headers here get a transparent border, and
							// the row selector border below is also set to white.
							oCol.Header.Appearance.BorderColor = Color.Transparent;
							oCol.CellAppearance.BackColor = Color.Transparent;
							oCol.CellAppearance.BackColor2 = Color.Transparent;
							oCol.CellAppearance.BorderColor = Color.Black;
						}

						oBand.Override.RowSpacingBefore = 0;
						oBand.Override.CellSpacing = 0;
						// A row selector width of 0 keeps the selector column out of the printed
						// page.
						oBand.Override.RowSelectorWidth = 0;
						oBand.Override.RowSelectorAppearance.BackColor = Color.White;
						oBand.Override.RowSelectorAppearance.BorderColor = Color.White;
						oBand.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
					}

					sTemp.Override.CellAppearance.BackColor = Color.White;
					// Print preview gets the modified copy, not the grid's live DisplayLayout.
					wt_ElencoEventi.PrintPreview(sTemp);
					break;

				case "Dati":
					// Same steps as the Eventi branch but on the data grid, with black header
					// borders.
					sTemp.CopyFrom(wt_ElencoDati.DisplayLayout);
					sTemp.Appearance.BackColor = Color.Transparent;
					sTemp.Appearance.BackColor2 = Color.Transparent;
					sTemp.Override.RowSelectorHeaderAppearance.BackColor = Color.Transparent;

					foreach (UltraGridBand oBand in sTemp.Bands)
					{
						foreach (UltraGridColumn oCol in oBand.Columns)
						{
							oCol.Header.Appearance.BackColor = Color.Transparent;
							oCol.Header.Appearance.ForeColor = Color.Black;
							oCol.Header.Appearance.BorderColor = Color.Black;
							oCol.CellAppearance.BackColor = Color.Transparent;
							oCol.CellAppearance.BackColor2 = Color.Transparent;
							oCol.CellAppearance.BorderColor = Color.Black;
						}

						oBand.Override.RowSpacingBefore = 0;
						oBand.Override.CellSpacing = 0;
						oBand.Override.RowSelectorWidth = 0;
						oBand.Override.RowSelectorAppearance.BackColor = Color.White;
						oBand.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
					}

					sTemp.Override.CellAppearance.BackColor = Color.White;
					wt_ElencoDati.PrintPreview(sTemp);
					break;

				default:
					break;
			}

			dlgStampa.Dispose();
		}
		#endregion

		#region EXCEL
		/// <summary>
		/// The proposed file name is "EV_" plus _sFileName for the events tab, and "MON_" for any
		/// other tab, including Dati. Only Eventi and Dati are exported. The button is hidden on
		/// the chart tab, so the empty default branch is reached only if some other key appears.
		/// </summary>
		private void lblExcel_Click(object sender, System.EventArgs e)
		{
			if (wt_Risultati.SelectedTab.Key == "Eventi")
				saveFileExcel.FileName = "EV_" + _sFileName + ".xls";
			else
				saveFileExcel.FileName = "MON_" + _sFileName + ".xls";

			// Save to file dialog
			if (saveFileExcel.ShowDialog() == DialogResult.OK)
			{
				// Now call the method on the export component to do the export
				try
				{
					switch (wt_Risultati.SelectedTab.Key)
					{
						case "Eventi":
							wt_ExcelExporter.Export(wt_ElencoEventi, saveFileExcel.FileName);
							break;
						case "Dati":
							wt_ExcelExporter.Export(wt_ElencoDati, saveFileExcel.FileName);
							break;
						default:
							break;
					}
				}
				catch (Exception ex)
				{
					// Any export error is shown as its message alone and the handler ends; a
					// partly written file is left as it is.
					MessageBox.Show(ex.Message);
				}
			}
		}
		#endregion

		#region FILTRO
		/// <summary>
		/// Toggles a filter that shows only the child rows (band 1) whose DATA equals the DATA of
		/// the first selected row. If no band-1 row is selected and a filter is active, the click
		/// just clears it. The icon and tooltip are then set from _bIsFiltered: images 0 and 1 are
		/// the normal and hot images when unfiltered, 2 and 3 when filtered.
		/// </summary>
		private void lblFiltro_Click(object sender, System.EventArgs e)
		{
			try
			{
				// filtro delle righe di dettaglio sulla data della riga selezionata
				UltraGridBand band = wt_ElencoDati.DisplayLayout.Bands[1];

				// Only the first selected row counts, and only if it belongs to band 1; a selected
				// parent row does not start a filter.
				if (wt_ElencoDati.Selected.Rows.Count > 0 && wt_ElencoDati.Selected.Rows[0].Band == wt_ElencoDati.DisplayLayout.Bands[1])
				{
					if (!_bIsFiltered)
					{
						// Existing DATA conditions are cleared before adding the new one, so only
						// one equality condition is ever active.
						band.ColumnFilters["DATA"].FilterConditions.Clear();
						band.ColumnFilters["DATA"].FilterConditions.Add(FilterComparisionOperator.Equals, wt_ElencoDati.Selected.Rows[0].Cells["DATA"].Value);
					}
					else
						band.ColumnFilters["DATA"].FilterConditions.Clear();

					// The flag is flipped only on this path, so it follows the filter state that
					// was just applied or cleared.
					_bIsFiltered = !_bIsFiltered;
				}	
				else if (_bIsFiltered)
				{
					_bIsFiltered = false;
					band.ColumnFilters["DATA"].FilterConditions.Clear();
				}

				// Images are picked by index, so wt_imgFilter must hold at least four images.
				lblFiltro.Appearance.Image = wt_imgFilter.Images[_bIsFiltered ? 2 : 0];
				lblFiltro.HotTrackAppearance.Image = wt_imgFilter.Images[_bIsFiltered ? 3 : 1];
				UltraToolTipInfo tipPanel = new UltraToolTipInfo();
				// The tooltip text comes from the resource key for the opposite action:
				// "ToolTip_NOFiltro" while filtered, "ToolTip_Filtro" otherwise.
				tipPanel.ToolTipText = MDIMainForm.resourceMan.getString(_bIsFiltered ? "ToolTip_NOFiltro" : "ToolTip_Filtro", "Filtro");
				// Any exception in this block, for example when the layout has no band 1, is
				// swallowed by the empty catch, and the icon and tooltip updates that follow are
				// then skipped.
				toolTipPanel.SetUltraToolTip(lblFiltro, tipPanel);
			}
			catch {}
		}
		#endregion
	}
}
