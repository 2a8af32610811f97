/*
 * Part of the history panel: it thins the chart's X-axis labels as the user zooms, shows or hides
 * the export and filter labels to match the selected tab, and prints the chart or either grid. It
 * also exports the events or data grid to a spreadsheet and toggles a date filter on the data
 * grid's second band. The tab keys "Grafico", "Eventi" and "Dati" choose what each click handler
 * acts on. The handlers share the fields _bIsFiltered, _pixelXpunto, _lPunti, _sFileName and
 * _sDescriStrumento, and editorsValueList caches the list built by GetEditorsValueList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.Sql;
using System.Data.SqlClient ;
using System.Windows.Forms;
using System.Resources;

using AlnoTia.Dlg;


using DBLibrary;
using Infragistics.UltraChart.Resources.Appearance ;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.UltraChart.Core.Layers;


namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Storico : wt_panel
	{
    #region Metodi

    /// <summary>
    /// Builds the editor list once and caches it in editorsValueList. Every item carries its
    /// embeddable editor in Tag, so a caller can read the editor from the chosen item. Each editor
    /// gets its own settings object, so no two editors share data type, mask or value list.
    /// </summary>
    private ValueList GetEditorsValueList ()
    {
      // Later calls return the cached list, so the editors and the hidden drop-down below are
      // created only on the first call.
      if( this.editorsValueList != null )
        return this.editorsValueList;
      
      EmbeddableEditorBase editor = null;
      DefaultEditorOwnerSettings settings = null;
      ValueList list = null;

      this.editorsValueList = new ValueList();

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(string);
      editor = new Infragistics.Win.EditorWithText (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add ("Text Editor").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      editor       = new Infragistics.Win.CheckEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor,      "I").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      editor       = new Infragistics.Win.CheckEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor,      "O").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      editor       = new Infragistics.Win.CheckEditor(new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor,      "A").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(System.Drawing.Color);
      editor = new Infragistics.Win.ColorPickerEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add ("Color").Tag = editor;

      list = new ValueList();
      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(string);
      // One entry per font family installed on the machine, so the font editor's choices depend on
      // where the program runs.
      for ( int i = 0; i < System.Drawing.FontFamily.Families.Length; i++ )
      {
        list.ValueListItems.Add (System.Drawing.FontFamily.Families[i].Name);
      }
        
      settings.ValueList = list;
      editor = new Infragistics.Win.FontNameEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add ("Font").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(decimal);
      editor = new Infragistics.Win.EditorWithMask (new DefaultEditorOwner (settings));
      settings.MaskInput = "$ -nn,nnn,nnn.nn";
      this.editorsValueList.ValueListItems.Add (editor, "Currency").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(double);
      settings.MaskInput = "-nnnnnnnn.n";
      editor = new Infragistics.Win.EditorWithMask(new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Double").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(int);
      editor = new Infragistics.Win.EditorWithMask (new DefaultEditorOwner (settings));
      settings.MaskInput = "-nnnnnnnn";
      this.editorsValueList.ValueListItems.Add (editor, "Integer").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(string);
      editor = new Infragistics.Win.EditorWithMask (new DefaultEditorOwner (settings));
      settings.MaskInput = @"nnn\.nnn\.nnn\.nnn";
      this.editorsValueList.ValueListItems.Add (editor, "IPv4 Address").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(string);
      editor = new Infragistics.Win.EditorWithMask (new DefaultEditorOwner (settings));
      settings.MaskInput = "(###) ###-####";
      this.editorsValueList.ValueListItems.Add (editor, "Phone").Tag = editor;

      // The same Yes/No pair feeds two editors: a drop-down combo here and a set of option buttons
      // in the next block.
      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      list = new ValueList();
      list.ValueListItems.Add (true, "Yes");
      list.ValueListItems.Add (false, "No");
      settings.ValueList = list;
      editor = new Infragistics.Win.EditorWithCombo (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Drop-down Yes/No Options").Tag = editor;

      
      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      list = new ValueList();
      list.ValueListItems.Add (true, "Yes");
      list.ValueListItems.Add (false, "No");
      settings.ValueList = list;
      editor = new Infragistics.Win.OptionSetEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Yes/No Option Set").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      editor = new Infragistics.Win.CheckEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "True/False Checkbox").Tag = editor;

      // ThreeState lets this checkbox hold a third, null state besides true and false.
      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(bool);
      editor = new Infragistics.Win.CheckEditor (new DefaultEditorOwner (settings));
      ((Infragistics.Win.CheckEditor)editor).ThreeState = true;
      this.editorsValueList.ValueListItems.Add (editor, "True/False/DBNull Checkbox").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(System.DateTime);
      settings.MaskInput = "mm/dd/yyyy";
      editor = new Infragistics.Win.DateTimeEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Date").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(System.DateTime);
      settings.MaskInput =  "hh:mm:ss tt";
      editor = new Infragistics.Win.EditorWithMask(new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Time").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(System.DateTime);
      settings.MaskInput = "dd/mm/yy hh:mm:ss";
      editor = new Infragistics.Win.DateTimeEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Date & Time").Tag = editor;

      settings = new DefaultEditorOwnerSettings();
      settings.DataType = typeof(int);
      editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Progress Bar").Tag = editor;

      // The combo stores the integer from 0 to 5 and shows its word, so choosing "Three" stores 3.
      settings = new DefaultEditorOwnerSettings();
      list = new ValueList();
      list.ValueListItems.Add (0, "Zero");
      list.ValueListItems.Add (1, "One");
      list.ValueListItems.Add (2, "Two");
      list.ValueListItems.Add (3, "Three");
      list.ValueListItems.Add (4, "Four");
      list.ValueListItems.Add (5, "Five");
      settings.ValueList = list;
      settings.DataType = typeof(int);
      editor = new Infragistics.Win.EditorWithCombo (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Drop-down using ValueList").Tag = editor;


      settings = new DefaultEditorOwnerSettings();

      // This drop-down is never shown; it only serves as the value list of the combo editor below,
      // and it is added to the panel's Controls so the panel owns it.
      UltraDropDown secondaryDropDown = new UltraDropDown();

      secondaryDropDown.Visible = false;
      this.Controls.Add (secondaryDropDown);

      // ValueMember "ID" and DisplayMember "Data" below must match property names of Record, or
      // the drop-down will not bind.
      secondaryDropDown.DataSource = new Record[]
        {
          new Record("Cust 1"),
          new Record("Cust 2"),
          new Record("Cust 3"),
          new Record("Cust 4"),
        };

      secondaryDropDown.ValueMember = "ID";
      secondaryDropDown.DisplayMember = "Data";

      secondaryDropDown.DisplayLayout.Override.CellAppearance.BackColor = System.Drawing.Color.LightYellow;
      secondaryDropDown.DisplayLayout.Override.CellAppearance.BackColor2 = System.Drawing.Color.Yellow;
      secondaryDropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;

      settings.ValueList = secondaryDropDown;
      settings.DataType = typeof(int);
      editor = new Infragistics.Win.EditorWithCombo (new DefaultEditorOwner (settings));
      this.editorsValueList.ValueListItems.Add (editor, "Drop-down using UltraDropDown").Tag = editor;

      return this.editorsValueList;
    }

    /// <summary>
    /// Runs on every zoom or scroll-scale change of the chart, so label spacing follows the zoom
    /// level.
    /// </summary>
    private void wt_Grafico_Scaling(object sender, ChartScrollScaleEventArgs e)
    {
      GestisciDensitàLabel();
    }

    /// <summary>
    /// Sets the X-axis tickmark interval from how many pixels each data point gets at the current
    /// zoom. Fewer pixels per point means a larger interval, so labels do not overlap.
    /// </summary>
    private void GestisciDensitàLabel()
    {
      // When called from a thread other than the UI thread, the call is queued on the UI thread
      // with BeginInvoke and this call returns at once. The chart is then changed only on the
      // thread that owns it.
      if( InvokeRequired )
      {
        GestisciDensitàLabelCbk d = new GestisciDensitàLabelCbk (GestisciDensitàLabel);
        BeginInvoke (d);
        return;
      }
      // Width divided by the visible fraction of the axis gives the full virtual width, and
      // dividing by the point count gives pixels per point. Example: 800 px, Scale 0.5 and 200
      // points give 800 / 0.5 / 200 = 8.
      _pixelXpunto = wt_Grafico.Width / wt_Grafico.Axis.X.ScrollScale.Scale / _lPunti;

      // The bands run from high density to low and touch at their edges, so exactly one branch
      // matches. With 8 pixels per point the 10–5 band sets an interval of 4.
      if( _pixelXpunto >= 15 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 0;
      }
      else if( 15 > _pixelXpunto && _pixelXpunto >= 10 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 2;
      }
      else if( 10 > _pixelXpunto && _pixelXpunto >= 5 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 4;
      }
      else if( 5 > _pixelXpunto && _pixelXpunto >= 2 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 8;
      }
      else if( 2 > _pixelXpunto && _pixelXpunto >= 0.8 )
      {
        // From here the interval keeps growing as points crowd together; 1.2 pixels per point
        // gives 16.
        this.wt_Grafico.Axis.X.TickmarkInterval = 16;
      }
      else if( 0.8 > _pixelXpunto && _pixelXpunto >= 0.6 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 32;
      }
      else if( 0.6 > _pixelXpunto && _pixelXpunto >= 0.4 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 64;
      }
      else if( 0.4 > _pixelXpunto && _pixelXpunto >= 0.2 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 128;
      }
      else if( 0.2 > _pixelXpunto && _pixelXpunto >= 0.1 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 256;
      }
      else if( 0.1 > _pixelXpunto && _pixelXpunto >= 0.09 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 512;
      }
      else if( 0.09 > _pixelXpunto && _pixelXpunto >= 0.08 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = 1024;
      }
      else if( _pixelXpunto < 0.08 )
      {
        this.wt_Grafico.Axis.X.TickmarkInterval = _lPunti/3;
      }

    }

    /// <summary>
    /// Only the two grids can be exported, so the Excel label is hidden on the chart tab; the date
    /// filter applies only to the data grid.
    /// </summary>
    private void wt_Risultati_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
    {
      this.lblExcel.Visible = wt_Risultati.SelectedTab.Key != "Grafico";
      this.lblFiltro.Visible = wt_Risultati.SelectedTab.Key == "Dati";
    }
    #endregion

    #region Click
    /// <summary>
    /// Prints the chart and then the events grid straight away, without a printer dialog or
    /// preview.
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
    /// Prints whatever the selected tab shows. The chart goes through the printer dialog; each grid
    /// goes to a print preview with a print-only layout.
    /// </summary>
    private void lblStampa_Click(object sender, System.EventArgs e)
    {
      using (dlgPrinter printDialog = new dlgPrinter ())
      {
      // Used only by the two grid cases, which copy the grid's layout into it and change that
      // copy.
      UltraGridLayout printLayout = new UltraGridLayout ();

      switch (wt_Risultati.SelectedTab.Key )
      {
        case "Grafico":
          // Cancelling the dialog leaves before the title is touched, so the chart on screen keeps
          // its state.
          if( printDialog.ShowDialog() != DialogResult.OK )
            return;
          // The instrument description is shown as the title only while printing. It is hidden and
          // cleared afterwards so the chart on screen shows no title.
          wt_Grafico.TitleTop.Text = _sDescriStrumento;
          wt_Grafico.TitleTop.Visible = true;

          // With the dialog's default choice the chart prints with its standard settings;
          // otherwise the printer and page picked in the dialog are passed in.
          if( printDialog.Default )
          {
            wt_Grafico.PrintChart();
          }
          else
          {
            System.Drawing.Printing.PrinterSettings pSett = printDialog.Printer;
            System.Drawing.Printing.PageSettings pageSetting = printDialog.PageSetting;
            wt_Grafico.PrintChart (pSett, pageSetting);
          }
          wt_Grafico.TitleTop.Visible = false;
          wt_Grafico.TitleTop.Text = "";
          break;
        case "Eventi":
          // Working on a copy of the display layout keeps these print colours off the on-screen
          // grid.
          printLayout.CopyFrom(wt_ElencoEventi.DisplayLayout);
          printLayout.Appearance.BackColor = System.Drawing.Color.Transparent;
          printLayout.Appearance.BackColor2 = System.Drawing.Color.Transparent;
          printLayout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.Transparent;

          // Every band and column gets clear backgrounds, black text and black cell borders. Row
          // selectors and row and cell spacing are removed so only the data prints.
          foreach( UltraGridBand band in printLayout.Bands )
          {
            foreach( UltraGridColumn column in band.Columns )
            {
              column.Header.Appearance.BackColor = System.Drawing.Color.Transparent;
              column.Header.Appearance.ForeColor = System.Drawing.Color.Black;
              column.Header.Appearance.BorderColor = System.Drawing.Color.Transparent;
              column.CellAppearance.BackColor = System.Drawing.Color.Transparent;
              column.CellAppearance.BackColor2 = System.Drawing.Color.Transparent;
              column.CellAppearance.BorderColor = System.Drawing.Color.Black;
            }

            band.Override.RowSpacingBefore = 0;
            band.Override.CellSpacing = 0;
            band.Override.RowSelectorWidth = 0;
            band.Override.RowSelectorAppearance.BackColor = System.Drawing.Color.White;
            band.Override.RowSelectorAppearance.BorderColor = System.Drawing.Color.White;
            band.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;

          }

          printLayout.Override.CellAppearance.BackColor = System.Drawing.Color.White;
          // The preview prints with printLayout, while the grid itself keeps its display layout.
          wt_ElencoEventi.PrintPreview(printLayout);
          break;
        case "Dati":
          // Same print styling as the events grid, except that header borders here are black and
          // row-selector borders keep their colour.
          printLayout.CopyFrom(wt_ElencoDati.DisplayLayout);
          printLayout.Appearance.BackColor = System.Drawing.Color.Transparent;
          printLayout.Appearance.BackColor2 = System.Drawing.Color.Transparent;
          printLayout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.Transparent;

          foreach( UltraGridBand band in printLayout.Bands )
          {
            foreach( UltraGridColumn column in band.Columns )
            {
              column.Header.Appearance.BackColor = System.Drawing.Color.Transparent;
              column.Header.Appearance.ForeColor = System.Drawing.Color.Black;
              column.Header.Appearance.BorderColor = System.Drawing.Color.Black;
              column.CellAppearance.BackColor = System.Drawing.Color.Transparent;
              column.CellAppearance.BackColor2 = System.Drawing.Color.Transparent;
              column.CellAppearance.BorderColor = System.Drawing.Color.Black;
            }
            band.Override.RowSpacingBefore = 0;
            band.Override.CellSpacing = 0;
            band.Override.RowSelectorWidth = 0;
            band.Override.RowSelectorAppearance.BackColor = System.Drawing.Color.White;
            band.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;

          }

          printLayout.Override.CellAppearance.BackColor = System.Drawing.Color.White;
          wt_ElencoDati.PrintPreview(printLayout);
          break;
      }
      }
    }

    /// <summary>
    /// Exports the list on the selected tab to a file the user picks in the save dialog.
    /// </summary>
    private void lblExcel_Click(object sender, System.EventArgs e)
    {
      // The suggested name gets "EV_" for events and "MON_" otherwise, then _sFileName and ".xls".
      // For example, "X" becomes "EV_X.xls" on the events tab.
      if( wt_Risultati.SelectedTab.Key == "Eventi" )
        saveFileExcel.FileName = "EV_" + _sFileName + ".xls";
      else
        saveFileExcel.FileName = "MON_" + _sFileName + ".xls";

      if (saveFileExcel.ShowDialog () == DialogResult.OK )
      {
        try
        {
          // The tab is read again after the dialog. On any tab other than the two grids the
          // default case writes nothing.
          switch( wt_Risultati.SelectedTab.Key )
          {
            case   "Eventi" :
              wt_ExcelExporter.Export (wt_ElencoEventi, saveFileExcel.FileName);
              break;
            case "Dati":
              wt_ExcelExporter.Export (wt_ElencoDati, saveFileExcel.FileName);
              break;

            default:
              break;
          }
          
        }
        catch (Exception ex)
        {        
          MessageBox.Show (ex.Message);
        }        
      }
    }

    /// <summary>
    /// Each click turns a filter on the data grid's second band on or off. When on, only rows whose
    /// DATA equals the DATA of the selected row are shown.
    /// </summary>
    private void lblFiltro_Click(object sender, System.EventArgs e)
    {
      try
      {
        // If the grid has fewer than two bands this index throws before anything changes, and the
        // catch below leaves filter and icons as they were.
        UltraGridBand band = wt_ElencoDati.DisplayLayout.Bands[1];
        // A toggle needs a selected row from the second band; only the first selected row is used.
        if( wt_ElencoDati.Selected.Rows.Count > 0 && wt_ElencoDati.Selected.Rows[0].Band == wt_ElencoDati.DisplayLayout.Bands[1] )
        {
          if( !_bIsFiltered )
          {
            // Clearing first keeps a single condition on DATA. Example: a selected row with DATA d
            // leaves only the rows whose DATA equals d.
            band.ColumnFilters["DATA"].FilterConditions.Clear();
            band.ColumnFilters["DATA"].FilterConditions.Add (FilterComparisionOperator.Equals, wt_ElencoDati.Selected.Rows[0].Cells["DATA"].Value);
          }
          else
          {
            band.ColumnFilters["DATA"].FilterConditions.Clear();
          }
          // The flag flips only after the filter has changed, so it always matches whether a
          // condition is in place.
          _bIsFiltered = !_bIsFiltered;
        }
        else
        {
          // A click with no suitable row selected can only switch the filter off; it never
          // switches it on.
          if( _bIsFiltered )
          {
            _bIsFiltered = false;
            band.ColumnFilters["DATA"].FilterConditions.Clear();
          }
        }

        // Images 0 and 1 are the normal and hover icons without a filter; 2 and 3 are used while
        // it is on.
        this.lblFiltro.Appearance.Image = wt_imgFilter.Images[_bIsFiltered == true ? 2 : 0];
        this.lblFiltro.HotTrackAppearance.Image = wt_imgFilter.Images[_bIsFiltered == true ? 3 : 1];

        UltraToolTipInfo info = new UltraToolTipInfo ();
        // The tooltip describes what the next click will do: while filtered it uses the
        // "ToolTip_NOFiltro" text, otherwise "ToolTip_Filtro".
        info.ToolTipText = MDIMainForm.resourceMan.getString( _bIsFiltered ? "ToolTip_NOFiltro" : "ToolTip_Filtro", "Filtro");
        toolTipPanel.SetUltraToolTip (this.lblFiltro, info);
      }
      catch
      {        
      }
    }
    #endregion
  }
}
