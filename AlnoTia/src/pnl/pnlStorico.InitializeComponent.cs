/*
 * Builds the panel's four step areas (a grid, two date editors, a grid, a tab control with a chart
 * and two grids), a top label bar and a bottom previous/next bar, and wires their events to
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

namespace AlnoTia.pnl
{
	public partial class pnlStorico : wt_panel
	{
		/// <summary>
		/// Layout and grid initialization stay suspended until every property is set, so EndInit
		/// and ResumeLayout calls must remain after all assignments.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.UltraChart.Resources.Appearance.PaintElement paintElement1 = new Infragistics.UltraChart.Resources.Appearance.PaintElement();
			Infragistics.UltraChart.Resources.Appearance.LineChartAppearance lineChartAppearance1 = new Infragistics.UltraChart.Resources.Appearance.LineChartAppearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStorico));
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
			Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
			Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance102 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
			this.wt_Tab1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.wt_Grafico = new Infragistics.Win.UltraWinChart.UltraChart();
			this.wt_Tab2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.wt_grdStati = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			this.wt_ElencoEventi = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.icone = new System.Windows.Forms.ImageList(this.components);
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.wt_ElencoDati = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.wt_contextFinalMenu = new System.Windows.Forms.ContextMenu();
			this.mn_Stampa = new System.Windows.Forms.MenuItem();
			this.mn_PDF = new System.Windows.Forms.MenuItem();
			this.mn_XL = new System.Windows.Forms.MenuItem();
			this.pnlCommand = new System.Windows.Forms.Panel();
			this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
			this.pnlHeads = new System.Windows.Forms.Panel();
			this.lblSave = new Infragistics.Win.Misc.UltraLabel();
			this.lblExcel = new Infragistics.Win.Misc.UltraLabel();
			this.lblStampa = new Infragistics.Win.Misc.UltraLabel();
			this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.wt_ElencoStrumenti = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.wt_end = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.wt_init = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.lblInit = new Infragistics.Win.Misc.UltraLabel();
			this.lblEnd = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep4 = new System.Windows.Forms.Panel();
			this.wt_Risultati = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.wt_SharedRisultati = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.pnlStep3 = new System.Windows.Forms.Panel();
			this.wt_ElencoGrandezze = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.saveFileExcel = new System.Windows.Forms.SaveFileDialog();
			this.wt_ExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.wt_Tab1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_Grafico)).BeginInit();
			this.wt_Tab2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoEventi)).BeginInit();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoDati)).BeginInit();
			this.pnlCommand.SuspendLayout();
			this.pnlHeads.SuspendLayout();
			this.pnlStep1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoStrumenti)).BeginInit();
			this.pnlStep2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_end)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_init)).BeginInit();
			this.pnlStep4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).BeginInit();
			this.wt_Risultati.SuspendLayout();
			this.pnlStep3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoGrandezze)).BeginInit();
			this.SuspendLayout();
			// 
			// wt_Tab1
			// 
			this.wt_Tab1.Controls.Add(this.wt_Grafico);
			this.wt_Tab1.Location = new System.Drawing.Point(1, 22);
			this.wt_Tab1.Name = "wt_Tab1";
			this.wt_Tab1.Size = new System.Drawing.Size(444, 225);
			// 
			// wt_Grafico
			// 
			this.wt_Grafico.ChartType = Infragistics.UltraChart.Shared.Styles.ChartType.LineChart;
			this.wt_Grafico.Axis.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			paintElement1.Fill = System.Drawing.Color.White;
			this.wt_Grafico.Axis.PE = paintElement1;
			this.wt_Grafico.Axis.X.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.X.Labels.ItemFormatString = "<ITEM_LABEL>";
			this.wt_Grafico.Axis.X.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
			this.wt_Grafico.Axis.X.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.X.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.X.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
			this.wt_Grafico.Axis.X.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.X.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.X.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.X.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.X.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.X.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.X.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.X.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.X.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Solid;
			this.wt_Grafico.Axis.X.MinorGridLines.Visible = true;
			this.wt_Grafico.Axis.X.ScrollScale.Height = 15;
			this.wt_Grafico.Axis.X.ScrollScale.Visible = true;
			this.wt_Grafico.Axis.X.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
			this.wt_Grafico.Axis.X.Visible = true;
			this.wt_Grafico.Axis.X2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.wt_Grafico.Axis.X2.Labels.ItemFormatString = "<ITEM_LABEL>";
			this.wt_Grafico.Axis.X2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
			this.wt_Grafico.Axis.X2.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.X2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.wt_Grafico.Axis.X2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
			this.wt_Grafico.Axis.X2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.X2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.X2.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.X2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.X2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.X2.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.X2.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.X2.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.X2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.X2.MinorGridLines.Visible = false;
			this.wt_Grafico.Axis.X2.Visible = false;
			this.wt_Grafico.Axis.Y.Labels.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.wt_Grafico.Axis.Y.Labels.ItemFormatString = "<DATA_VALUE:00.0>";
			this.wt_Grafico.Axis.Y.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Y.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.Y.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.wt_Grafico.Axis.Y.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Y.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Y.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Y.LineEndCapStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.NoAnchor;
			this.wt_Grafico.Axis.Y.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Y.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.Y.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Y.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.Y.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Y.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.Y.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Y.MinorGridLines.Visible = true;
			this.wt_Grafico.Axis.Y.TickmarkInterval = 2;
			this.wt_Grafico.Axis.Y.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
			this.wt_Grafico.Axis.Y.Visible = true;
			this.wt_Grafico.Axis.Y2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Y2.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
			this.wt_Grafico.Axis.Y2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Y2.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.Y2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Y2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Y2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Y2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Y2.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Y2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.Y2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Y2.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.Y2.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Y2.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.Y2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Y2.MinorGridLines.Visible = false;
			this.wt_Grafico.Axis.Y2.Visible = false;
			this.wt_Grafico.Axis.Z.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Z.Labels.ItemFormatString = "";
			this.wt_Grafico.Axis.Z.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Z.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.Z.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Z.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Z.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Z.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Z.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Z.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.Z.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Z.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.Z.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Z.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.Z.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Z.MinorGridLines.Visible = false;
			this.wt_Grafico.Axis.Z.Visible = false;
			this.wt_Grafico.Axis.Z2.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Z2.Labels.ItemFormatString = "";
			this.wt_Grafico.Axis.Z2.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Z2.Labels.SeriesLabels.FormatString = "";
			this.wt_Grafico.Axis.Z2.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.wt_Grafico.Axis.Z2.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;
			this.wt_Grafico.Axis.Z2.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Z2.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.wt_Grafico.Axis.Z2.MajorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Z2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
			this.wt_Grafico.Axis.Z2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Z2.MajorGridLines.Visible = true;
			this.wt_Grafico.Axis.Z2.MinorGridLines.AlphaLevel = ((System.Byte)(255));
			this.wt_Grafico.Axis.Z2.MinorGridLines.Color = System.Drawing.Color.LightGray;
			this.wt_Grafico.Axis.Z2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
			this.wt_Grafico.Axis.Z2.MinorGridLines.Visible = false;
			this.wt_Grafico.Axis.Z2.Visible = false;
			this.wt_Grafico.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.wt_Grafico.Border.Color = System.Drawing.Color.Transparent;
			this.wt_Grafico.ColorModel.AlphaLevel = ((System.Byte)(150));
			this.wt_Grafico.ColorModel.ColorBegin = System.Drawing.Color.CornflowerBlue;
			this.wt_Grafico.ColorModel.ColorEnd = System.Drawing.Color.Red;
			this.wt_Grafico.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
			this.wt_Grafico.Cursor = System.Windows.Forms.Cursors.Cross;
			this.wt_Grafico.Data.MaxValue = 500;
			this.wt_Grafico.Data.UseMinMax = true;
			this.wt_Grafico.Data.UseRowLabelsColumn = true;
			this.wt_Grafico.Data.ZeroAligned = true;
			this.wt_Grafico.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Grafico.EmptyChartText = "";
			this.wt_Grafico.EnableCrossHair = true;
			this.wt_Grafico.ForeColor = System.Drawing.SystemColors.ControlText;
			this.wt_Grafico.Legend.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.wt_Grafico.Legend.Location = Infragistics.UltraChart.Shared.Styles.LegendLocation.Left;
			this.wt_Grafico.Legend.Margins.Top = 40;
			this.wt_Grafico.Legend.SpanPercentage = 15;
			this.wt_Grafico.Legend.Visible = true;
			lineChartAppearance1.EndStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.Round;
			this.wt_Grafico.LineChart = lineChartAppearance1;
			this.wt_Grafico.Location = new System.Drawing.Point(0, 0);
			this.wt_Grafico.Name = "wt_Grafico";
			this.wt_Grafico.ScrollBarImage = ((System.Drawing.Bitmap)(resources.GetObject("wt_Grafico.ScrollBarImage")));
			this.wt_Grafico.Size = new System.Drawing.Size(444, 225);
			this.wt_Grafico.TabIndex = 1;
			this.wt_Grafico.TitleBottom.Visible = false;
			this.wt_Grafico.TitleTop.Visible = false;
			this.wt_Grafico.Tooltips.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.wt_Grafico.Tooltips.FormatString = "<ITEM_LABEL>: <DATA_VALUE:00.00>";
			this.wt_Grafico.Tooltips.Overflow = Infragistics.UltraChart.Shared.Styles.TooltipOverflow.ChartArea;
			this.wt_Grafico.Scaling += new Infragistics.UltraChart.Shared.Events.ChartScrollScaleEventHandler(this.wt_Grafico_Scaling);
			// 
			// wt_Tab2
			// 
			this.wt_Tab2.Controls.Add(this.wt_grdStati);
			this.wt_Tab2.Controls.Add(this.wt_ElencoEventi);
			this.wt_Tab2.Location = new System.Drawing.Point(-10000, -10000);
			this.wt_Tab2.Name = "wt_Tab2";
			this.wt_Tab2.Size = new System.Drawing.Size(444, 225);
			// 
			// wt_grdStati
			// 
			appearance7.BackColor = System.Drawing.Color.White;
			this.wt_grdStati.DisplayLayout.Appearance = appearance7;
			this.wt_grdStati.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.wt_grdStati.Location = new System.Drawing.Point(99, 71);
			this.wt_grdStati.Name = "wt_grdStati";
			this.wt_grdStati.Size = new System.Drawing.Size(245, 80);
			this.wt_grdStati.TabIndex = 8;
			this.wt_grdStati.Visible = false;
			// 
			// wt_ElencoEventi
			// 
			this.wt_ElencoEventi.Cursor = System.Windows.Forms.Cursors.Default;
			appearance16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance16.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance16.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance16.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance16.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance16.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.wt_ElencoEventi.DisplayLayout.Appearance = appearance16;
			this.wt_ElencoEventi.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Width = 408;
			ultraGridBand1.Columns.AddRange(new object[] {
															 ultraGridColumn1});
			this.wt_ElencoEventi.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.wt_ElencoEventi.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoEventi.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoEventi.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoEventi.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoEventi.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance19.BackColor = System.Drawing.Color.Transparent;
			this.wt_ElencoEventi.DisplayLayout.Override.CardAreaAppearance = appearance19;
			this.wt_ElencoEventi.DisplayLayout.Override.CellPadding = 3;
			this.wt_ElencoEventi.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			appearance20.TextHAlignAsString = "Left";
			this.wt_ElencoEventi.DisplayLayout.Override.HeaderAppearance = appearance20;
			this.wt_ElencoEventi.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance21.BorderColor = System.Drawing.Color.LightGray;
			appearance21.TextVAlignAsString = "Middle";
			this.wt_ElencoEventi.DisplayLayout.Override.RowAppearance = appearance21;
			this.wt_ElencoEventi.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			appearance22.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance22.BorderColor = System.Drawing.Color.Black;
			appearance22.ForeColor = System.Drawing.Color.Black;
			this.wt_ElencoEventi.DisplayLayout.Override.SelectedRowAppearance = appearance22;
			this.wt_ElencoEventi.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoEventi.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoEventi.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.wt_ElencoEventi.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance43.BorderColor = System.Drawing.Color.Transparent;
			appearance43.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
			appearance43.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceHorizontal = appearance43;
			appearance44.BorderColor = System.Drawing.Color.Transparent;
			appearance44.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
			appearance44.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ButtonAppearanceVertical = appearance44;
			scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
			appearance45.BorderColor = System.Drawing.Color.Black;
			appearance45.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
			appearance45.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceHorizontal = appearance45;
			appearance46.BorderColor = System.Drawing.Color.Black;
			appearance46.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
			appearance46.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.ThumbAppearanceVertical = appearance46;
			appearance47.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
			appearance47.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceHorizontal = appearance47;
			appearance48.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
			appearance48.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook1.TrackAppearanceVertical = appearance48;
			this.wt_ElencoEventi.DisplayLayout.ScrollBarLook = scrollBarLook1;
			this.wt_ElencoEventi.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.wt_ElencoEventi.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.wt_ElencoEventi.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			this.wt_ElencoEventi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_ElencoEventi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_ElencoEventi.ImageList = this.icone;
			this.wt_ElencoEventi.Location = new System.Drawing.Point(0, 0);
			this.wt_ElencoEventi.Name = "wt_ElencoEventi";
			this.wt_ElencoEventi.Size = new System.Drawing.Size(444, 225);
			this.wt_ElencoEventi.TabIndex = 5;
			this.wt_ElencoEventi.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoEventi.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoEventi.InitializePrintPreview += new Infragistics.Win.UltraWinGrid.InitializePrintPreviewEventHandler(this.wt_ElencoEventi_InitializePrintPreview);
			this.wt_ElencoEventi.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.wt_CancelEditMode);
			this.wt_ElencoEventi.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoEventi_AfterRowExpanded);
			this.wt_ElencoEventi.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoEventi_InitializeLayout);
			this.wt_ElencoEventi.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoEventi_AfterRowCollapsed);
			this.wt_ElencoEventi.AfterRowActivate += new System.EventHandler(this.wt_ElencoEventi_AfterRowActivate);
			this.wt_ElencoEventi.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.wt_ElencoEventi_InitializeRow);
			this.wt_ElencoEventi.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoEventi_BeforeRowDeactivate);
			// 
			// icone
			// 
			this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
			this.icone.TransparentColor = System.Drawing.Color.Transparent;
			this.icone.Images.SetKeyName(0, "");
			this.icone.Images.SetKeyName(1, "");
			this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
			this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
			this.icone.Images.SetKeyName(4, "RowInEditing.bmp");
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.wt_ElencoDati);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(444, 225);
			// 
			// wt_ElencoDati
			// 
			this.wt_ElencoDati.Cursor = System.Windows.Forms.Cursors.Default;
			appearance49.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BorderColor = System.Drawing.Color.Transparent;
			this.wt_ElencoDati.DisplayLayout.Appearance = appearance49;
			this.wt_ElencoDati.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn2.Header.VisiblePosition = 0;
			ultraGridColumn2.Width = 408;
			ultraGridBand2.Columns.AddRange(new object[] {
															 ultraGridColumn2});
			this.wt_ElencoDati.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
			this.wt_ElencoDati.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoDati.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.wt_ElencoDati.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.wt_ElencoDati.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.wt_ElencoDati.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoDati.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoDati.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoDati.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoDati.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoDati.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance72.BackColor = System.Drawing.Color.Transparent;
			this.wt_ElencoDati.DisplayLayout.Override.CardAreaAppearance = appearance72;
			this.wt_ElencoDati.DisplayLayout.Override.CellPadding = 3;
			this.wt_ElencoDati.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			appearance73.TextHAlignAsString = "Left";
			this.wt_ElencoDati.DisplayLayout.Override.HeaderAppearance = appearance73;
			this.wt_ElencoDati.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance74.BorderColor = System.Drawing.Color.LightGray;
			appearance74.TextVAlignAsString = "Middle";
			this.wt_ElencoDati.DisplayLayout.Override.RowAppearance = appearance74;
			this.wt_ElencoDati.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			appearance75.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance75.BorderColor = System.Drawing.Color.Black;
			appearance75.ForeColor = System.Drawing.Color.Black;
			this.wt_ElencoDati.DisplayLayout.Override.SelectedRowAppearance = appearance75;
			this.wt_ElencoDati.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoDati.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoDati.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.wt_ElencoDati.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance76.BorderColor = System.Drawing.Color.Transparent;
			appearance76.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
			appearance76.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.ButtonAppearanceHorizontal = appearance76;
			appearance77.BorderColor = System.Drawing.Color.Transparent;
			appearance77.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance19.ImageBackground")));
			appearance77.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.ButtonAppearanceVertical = appearance77;
			scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
			appearance78.BorderColor = System.Drawing.Color.Black;
			appearance78.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
			appearance78.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.ThumbAppearanceHorizontal = appearance78;
			appearance79.BorderColor = System.Drawing.Color.Black;
			appearance79.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
			appearance79.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.ThumbAppearanceVertical = appearance79;
			appearance80.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
			appearance80.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.TrackAppearanceHorizontal = appearance80;
			appearance81.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
			appearance81.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook2.TrackAppearanceVertical = appearance81;
			this.wt_ElencoDati.DisplayLayout.ScrollBarLook = scrollBarLook2;
			this.wt_ElencoDati.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.wt_ElencoDati.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.wt_ElencoDati.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			this.wt_ElencoDati.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_ElencoDati.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_ElencoDati.ImageList = this.icone;
			this.wt_ElencoDati.Location = new System.Drawing.Point(0, 0);
			this.wt_ElencoDati.Name = "wt_ElencoDati";
			this.wt_ElencoDati.Size = new System.Drawing.Size(444, 225);
			this.wt_ElencoDati.TabIndex = 6;
			this.wt_ElencoDati.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
			this.wt_ElencoDati.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoDati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoDati.InitializePrintPreview += new Infragistics.Win.UltraWinGrid.InitializePrintPreviewEventHandler(this.wt_ElencoDati_InitializePrintPreview);
			this.wt_ElencoDati.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.wt_CancelEditMode);
			this.wt_ElencoDati.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoDati_AfterRowExpanded);
			this.wt_ElencoDati.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoDati_InitializeLayout);
			this.wt_ElencoDati.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoDati_AfterRowCollapsed);
			this.wt_ElencoDati.AfterRowActivate += new System.EventHandler(this.wt_ElencoDati_AfterRowActivate);
			this.wt_ElencoDati.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.wt_ElencoDati_InitializeRow);
			this.wt_ElencoDati.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoDati_BeforeRowDeactivate);
			// 
			// wt_contextFinalMenu
			// 
			this.wt_contextFinalMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.mn_Stampa,
																								this.mn_PDF,
																								this.mn_XL});
			// 
			// mn_Stampa
			// 
			this.mn_Stampa.Index = 0;
			this.mn_Stampa.Text = "Stampa";
			this.mn_Stampa.Click += new System.EventHandler(this.mn_Stampa_Click);
			// 
			// mn_PDF
			// 
			this.mn_PDF.Index = 1;
			this.mn_PDF.Text = "Salva PDF";
			// 
			// mn_XL
			// 
			this.mn_XL.Index = 2;
			this.mn_XL.Text = "Salva XL";
			// 
			// pnlCommand
			// 
			this.pnlCommand.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCommand.Controls.Add(this.wt_btnPrec);
			this.pnlCommand.Controls.Add(this.wt_btnNext);
			this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCommand.Location = new System.Drawing.Point(0, 480);
			this.pnlCommand.Name = "pnlCommand";
			this.pnlCommand.Size = new System.Drawing.Size(678, 38);
			this.pnlCommand.TabIndex = 1;
			// 
			// wt_btnPrec
			// 
			this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance82.Image = resources.GetObject("appearance24.Image");
			this.wt_btnPrec.Appearance = appearance82;
			this.wt_btnPrec.AutoSize = true;
			this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance83.Image = resources.GetObject("appearance25.Image");
			this.wt_btnPrec.HotTrackAppearance = appearance83;
			this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.Location = new System.Drawing.Point(550, 5);
			this.wt_btnPrec.Name = "wt_btnPrec";
			this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.TabIndex = 35;
			this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnPrec.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// wt_btnNext
			// 
			this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance84.Image = resources.GetObject("appearance26.Image");
			this.wt_btnNext.Appearance = appearance84;
			this.wt_btnNext.AutoSize = true;
			this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance85.Image = resources.GetObject("appearance27.Image");
			this.wt_btnNext.HotTrackAppearance = appearance85;
			this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnNext.Location = new System.Drawing.Point(611, 5);
			this.wt_btnNext.Name = "wt_btnNext";
			this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
			this.wt_btnNext.TabIndex = 34;
			this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// pnlHeads
			// 
			this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlHeads.Controls.Add(this.lblSave);
			this.pnlHeads.Controls.Add(this.lblExcel);
			this.pnlHeads.Controls.Add(this.lblStampa);
			this.pnlHeads.Controls.Add(this.lblEsci);
			this.pnlHeads.Controls.Add(this.wt_caption);
			this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeads.Location = new System.Drawing.Point(0, 0);
			this.pnlHeads.Name = "pnlHeads";
			this.pnlHeads.Size = new System.Drawing.Size(678, 34);
			this.pnlHeads.TabIndex = 31;
			// 
			// lblSave
			// 
			this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance86.Image = resources.GetObject("appearance28.Image");
			this.lblSave.Appearance = appearance86;
			this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance87.Image = resources.GetObject("appearance29.Image");
			this.lblSave.HotTrackAppearance = appearance87;
			this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
			this.lblSave.Location = new System.Drawing.Point(599, 3);
			this.lblSave.Name = "lblSave";
			this.lblSave.Size = new System.Drawing.Size(36, 26);
			this.lblSave.TabIndex = 42;
			this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblSave.Visible = false;
			this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
			// 
			// lblExcel
			// 
			this.lblExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance67.Image = resources.GetObject("appearance30.Image");
			this.lblExcel.Appearance = appearance67;
			this.lblExcel.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance68.Image = resources.GetObject("appearance31.Image");
			this.lblExcel.HotTrackAppearance = appearance68;
			this.lblExcel.ImageSize = new System.Drawing.Size(33, 26);
			this.lblExcel.Location = new System.Drawing.Point(566, 3);
			this.lblExcel.Name = "lblExcel";
			this.lblExcel.Size = new System.Drawing.Size(33, 26);
			this.lblExcel.TabIndex = 41;
			this.lblExcel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblExcel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblExcel.Click += new System.EventHandler(this.lblExcel_Click);
			// 
			// lblStampa
			// 
			this.lblStampa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance69.Image = resources.GetObject("appearance32.Image");
			this.lblStampa.Appearance = appearance69;
			this.lblStampa.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance70.Image = resources.GetObject("appearance33.Image");
			this.lblStampa.HotTrackAppearance = appearance70;
			this.lblStampa.ImageSize = new System.Drawing.Size(33, 26);
			this.lblStampa.Location = new System.Drawing.Point(602, 3);
			this.lblStampa.Name = "lblStampa";
			this.lblStampa.Size = new System.Drawing.Size(33, 26);
			this.lblStampa.TabIndex = 41;
			this.lblStampa.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblStampa.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblStampa.Click += new System.EventHandler(this.lblStampa_Click);
			// 
			// lblEsci
			// 
			this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance71.Image = resources.GetObject("appearance34.Image");
			this.lblEsci.Appearance = appearance71;
			this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance98.Image = resources.GetObject("appearance35.Image");
			this.lblEsci.HotTrackAppearance = appearance98;
			this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
			this.lblEsci.Location = new System.Drawing.Point(638, 3);
			this.lblEsci.Name = "lblEsci";
			this.lblEsci.Size = new System.Drawing.Size(33, 26);
			this.lblEsci.TabIndex = 41;
			this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance99.ForeColor = System.Drawing.Color.White;
			appearance99.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance99;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(6, 6);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(594, 22);
			this.wt_caption.TabIndex = 26;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// pnlStep1
			// 
			this.pnlStep1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlStep1.Controls.Add(this.wt_ElencoStrumenti);
			this.pnlStep1.Location = new System.Drawing.Point(50, 84);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.Size = new System.Drawing.Size(428, 328);
			this.pnlStep1.TabIndex = 32;
			// 
			// wt_ElencoStrumenti
			// 
			this.wt_ElencoStrumenti.Cursor = System.Windows.Forms.Cursors.Default;
			appearance100.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance100.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance100.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance100.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance100.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance100.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.wt_ElencoStrumenti.DisplayLayout.Appearance = appearance100;
			this.wt_ElencoStrumenti.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn3.Header.VisiblePosition = 0;
			ultraGridColumn3.Width = 409;
			ultraGridBand3.Columns.AddRange(new object[] {
															 ultraGridColumn3});
			this.wt_ElencoStrumenti.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
			this.wt_ElencoStrumenti.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoStrumenti.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoStrumenti.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance50.BackColor = System.Drawing.Color.Transparent;
			this.wt_ElencoStrumenti.DisplayLayout.Override.CardAreaAppearance = appearance50;
			this.wt_ElencoStrumenti.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.wt_ElencoStrumenti.DisplayLayout.Override.CellPadding = 3;
			this.wt_ElencoStrumenti.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			appearance51.TextHAlignAsString = "Left";
			this.wt_ElencoStrumenti.DisplayLayout.Override.HeaderAppearance = appearance51;
			this.wt_ElencoStrumenti.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance52.BorderColor = System.Drawing.Color.LightGray;
			appearance52.TextVAlignAsString = "Middle";
			this.wt_ElencoStrumenti.DisplayLayout.Override.RowAppearance = appearance52;
			this.wt_ElencoStrumenti.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			appearance53.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance53.BorderColor = System.Drawing.Color.Black;
			appearance53.ForeColor = System.Drawing.Color.Black;
			this.wt_ElencoStrumenti.DisplayLayout.Override.SelectedRowAppearance = appearance53;
			this.wt_ElencoStrumenti.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoStrumenti.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoStrumenti.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.wt_ElencoStrumenti.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance54.BorderColor = System.Drawing.Color.Transparent;
			appearance54.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance42.ImageBackground")));
			appearance54.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.ButtonAppearanceHorizontal = appearance54;
			appearance55.BorderColor = System.Drawing.Color.Transparent;
			appearance55.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance43.ImageBackground")));
			appearance55.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.ButtonAppearanceVertical = appearance55;
			scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
			appearance56.BorderColor = System.Drawing.Color.Black;
			appearance56.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance44.ImageBackground")));
			appearance56.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.ThumbAppearanceHorizontal = appearance56;
			appearance57.BorderColor = System.Drawing.Color.Black;
			appearance57.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance45.ImageBackground")));
			appearance57.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.ThumbAppearanceVertical = appearance57;
			appearance58.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance46.ImageBackground")));
			appearance58.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.TrackAppearanceHorizontal = appearance58;
			appearance59.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance47.ImageBackground")));
			appearance59.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook3.TrackAppearanceVertical = appearance59;
			this.wt_ElencoStrumenti.DisplayLayout.ScrollBarLook = scrollBarLook3;
			this.wt_ElencoStrumenti.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.wt_ElencoStrumenti.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.wt_ElencoStrumenti.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			this.wt_ElencoStrumenti.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.wt_ElencoStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_ElencoStrumenti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_ElencoStrumenti.ImageList = this.icone;
			this.wt_ElencoStrumenti.Location = new System.Drawing.Point(0, 0);
			this.wt_ElencoStrumenti.Name = "wt_ElencoStrumenti";
			this.wt_ElencoStrumenti.Size = new System.Drawing.Size(428, 328);
			this.wt_ElencoStrumenti.TabIndex = 3;
			this.wt_ElencoStrumenti.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
			this.wt_ElencoStrumenti.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoStrumenti.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoStrumenti.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_ElencoStrumenti_InitializeLayout);
			this.wt_ElencoStrumenti.BeforeSelectChange += new Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler(this.wt_ElencoStrumenti_BeforeSelectChange);
			// 
			// pnlStep2
			// 
			this.pnlStep2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlStep2.Controls.Add(this.wt_end);
			this.pnlStep2.Controls.Add(this.wt_init);
			this.pnlStep2.Controls.Add(this.lblInit);
			this.pnlStep2.Controls.Add(this.lblEnd);
			this.pnlStep2.Location = new System.Drawing.Point(192, 52);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.Size = new System.Drawing.Size(456, 132);
			this.pnlStep2.TabIndex = 33;
			// 
			// wt_end
			// 
			this.wt_end.ButtonStyle = Infragistics.Win.UIElementButtonStyle.AutoEditSpin;
			this.wt_end.Location = new System.Drawing.Point(130, 37);
			this.wt_end.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
			this.wt_end.Name = "wt_end";
			this.wt_end.Size = new System.Drawing.Size(158, 19);
			this.wt_end.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.wt_end.SpinWrap = true;
			this.wt_end.TabIndex = 97;
			this.wt_end.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_end.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
			// 
			// wt_init
			// 
			this.wt_init.ButtonStyle = Infragistics.Win.UIElementButtonStyle.AutoEditSpin;
			this.wt_init.Location = new System.Drawing.Point(130, 9);
			this.wt_init.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
			this.wt_init.Name = "wt_init";
			this.wt_init.Size = new System.Drawing.Size(158, 19);
			this.wt_init.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.wt_init.SpinWrap = true;
			this.wt_init.TabIndex = 97;
			this.wt_init.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_init.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
			// 
			// lblInit
			// 
			appearance60.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance60.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance60.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			appearance60.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance60.TextHAlignAsString = "Right";
			appearance60.TextVAlignAsString = "Middle";
			this.lblInit.Appearance = appearance60;
			this.lblInit.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblInit.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblInit.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblInit.Location = new System.Drawing.Point(8, 8);
			this.lblInit.Name = "lblInit";
			this.lblInit.Padding = new System.Drawing.Size(4, 0);
			this.lblInit.Size = new System.Drawing.Size(114, 21);
			this.lblInit.TabIndex = 56;
			this.lblInit.Text = "Modulo";
			// 
			// lblEnd
			// 
			appearance61.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance61.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance61.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			appearance61.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance61.TextHAlignAsString = "Right";
			appearance61.TextVAlignAsString = "Middle";
			this.lblEnd.Appearance = appearance61;
			this.lblEnd.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblEnd.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
			this.lblEnd.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
			this.lblEnd.Location = new System.Drawing.Point(8, 36);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Padding = new System.Drawing.Size(4, 0);
			this.lblEnd.Size = new System.Drawing.Size(114, 21);
			this.lblEnd.TabIndex = 56;
			this.lblEnd.Text = "Modulo";
			// 
			// pnlStep4
			// 
			this.pnlStep4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlStep4.Controls.Add(this.wt_Risultati);
			this.pnlStep4.Location = new System.Drawing.Point(252, 226);
			this.pnlStep4.Name = "pnlStep4";
			this.pnlStep4.Size = new System.Drawing.Size(446, 248);
			this.pnlStep4.TabIndex = 33;
			// 
			// wt_Risultati
			// 
			appearance62.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance62.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance62.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance62.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.wt_Risultati.ActiveTabAppearance = appearance62;
			appearance64.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			appearance64.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			appearance64.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance64.ForeColor = System.Drawing.Color.White;
			this.wt_Risultati.Appearance = appearance64;
			this.wt_Risultati.BackColorInternal = System.Drawing.Color.Transparent;
			appearance65.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.wt_Risultati.ClientAreaAppearance = appearance65;
			this.wt_Risultati.Controls.Add(this.wt_SharedRisultati);
			this.wt_Risultati.Controls.Add(this.wt_Tab1);
			this.wt_Risultati.Controls.Add(this.wt_Tab2);
			this.wt_Risultati.Controls.Add(this.ultraTabPageControl1);
			this.wt_Risultati.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Risultati.Location = new System.Drawing.Point(0, 0);
			this.wt_Risultati.Name = "wt_Risultati";
			appearance66.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance66.FontData.BoldAsString = "True";
			appearance66.ForeColor = System.Drawing.Color.Black;
			this.wt_Risultati.SelectedTabAppearance = appearance66;
			this.wt_Risultati.SharedControlsPage = this.wt_SharedRisultati;
			this.wt_Risultati.Size = new System.Drawing.Size(446, 248);
			this.wt_Risultati.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.MaterialBack;
			this.wt_Risultati.TabIndex = 0;
			this.wt_Risultati.TabPadding = new System.Drawing.Size(4, 1);
			ultraTab1.Key = "Grafico";
			ultraTab1.TabPage = this.wt_Tab1;
			ultraTab1.Text = "Grafico";
			ultraTab2.Key = "Eventi";
			ultraTab2.TabPage = this.wt_Tab2;
			ultraTab2.Text = "Eventi";
			ultraTab3.Key = "Dati";
			ultraTab3.TabPage = this.ultraTabPageControl1;
			ultraTab3.Text = "Monitoraggio";
			this.wt_Risultati.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																								   ultraTab1,
																								   ultraTab2,
																								   ultraTab3});
			this.wt_Risultati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_Risultati.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.wt_Risultati_SelectedTabChanged);
			// 
			// wt_SharedRisultati
			// 
			this.wt_SharedRisultati.Location = new System.Drawing.Point(-10000, -10000);
			this.wt_SharedRisultati.Name = "wt_SharedRisultati";
			this.wt_SharedRisultati.Size = new System.Drawing.Size(444, 225);
			// 
			// pnlStep3
			// 
			this.pnlStep3.Controls.Add(this.wt_ElencoGrandezze);
			this.pnlStep3.Location = new System.Drawing.Point(20, 172);
			this.pnlStep3.Name = "pnlStep3";
			this.pnlStep3.Size = new System.Drawing.Size(240, 100);
			this.pnlStep3.TabIndex = 34;
			// 
			// wt_ElencoGrandezze
			// 
			this.wt_ElencoGrandezze.Cursor = System.Windows.Forms.Cursors.Default;
			appearance88.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance88.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance88.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance88.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance88.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance88.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.wt_ElencoGrandezze.DisplayLayout.Appearance = appearance88;
			this.wt_ElencoGrandezze.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn4.Header.VisiblePosition = 0;
			ultraGridColumn4.Width = 221;
			ultraGridBand4.Columns.AddRange(new object[] {
															 ultraGridColumn4});
			this.wt_ElencoGrandezze.DisplayLayout.BandsSerializer.Add(ultraGridBand4);
			this.wt_ElencoGrandezze.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoGrandezze.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoGrandezze.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoGrandezze.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_ElencoGrandezze.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance89.BackColor = System.Drawing.Color.Transparent;
			this.wt_ElencoGrandezze.DisplayLayout.Override.CardAreaAppearance = appearance89;
			this.wt_ElencoGrandezze.DisplayLayout.Override.CellPadding = 3;
			this.wt_ElencoGrandezze.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			appearance101.TextHAlignAsString = "Left";
			this.wt_ElencoGrandezze.DisplayLayout.Override.HeaderAppearance = appearance101;
			this.wt_ElencoGrandezze.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance102.BorderColor = System.Drawing.Color.LightGray;
			appearance102.TextVAlignAsString = "Middle";
			this.wt_ElencoGrandezze.DisplayLayout.Override.RowAppearance = appearance102;
			this.wt_ElencoGrandezze.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			appearance91.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance91.BorderColor = System.Drawing.Color.Black;
			appearance91.ForeColor = System.Drawing.Color.Black;
			this.wt_ElencoGrandezze.DisplayLayout.Override.SelectedRowAppearance = appearance91;
			this.wt_ElencoGrandezze.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoGrandezze.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.wt_ElencoGrandezze.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.wt_ElencoGrandezze.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			appearance92.BorderColor = System.Drawing.Color.Transparent;
			appearance92.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance59.ImageBackground")));
			appearance92.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.ButtonAppearanceHorizontal = appearance92;
			appearance93.BorderColor = System.Drawing.Color.Transparent;
			appearance93.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance60.ImageBackground")));
			appearance93.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.ButtonAppearanceVertical = appearance93;
			scrollBarLook4.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.OneAtEachEnd;
			appearance94.BorderColor = System.Drawing.Color.Black;
			appearance94.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance61.ImageBackground")));
			appearance94.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.ThumbAppearanceHorizontal = appearance94;
			appearance95.BorderColor = System.Drawing.Color.Black;
			appearance95.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance62.ImageBackground")));
			appearance95.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.ThumbAppearanceVertical = appearance95;
			appearance96.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance63.ImageBackground")));
			appearance96.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.TrackAppearanceHorizontal = appearance96;
			appearance97.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance64.ImageBackground")));
			appearance97.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			scrollBarLook4.TrackAppearanceVertical = appearance97;
			this.wt_ElencoGrandezze.DisplayLayout.ScrollBarLook = scrollBarLook4;
			this.wt_ElencoGrandezze.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.wt_ElencoGrandezze.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.wt_ElencoGrandezze.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
			this.wt_ElencoGrandezze.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_ElencoGrandezze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_ElencoGrandezze.ImageList = this.icone;
			this.wt_ElencoGrandezze.Location = new System.Drawing.Point(0, 0);
			this.wt_ElencoGrandezze.Name = "wt_ElencoGrandezze";
			this.wt_ElencoGrandezze.Size = new System.Drawing.Size(240, 100);
			this.wt_ElencoGrandezze.TabIndex = 4;
			this.wt_ElencoGrandezze.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
			this.wt_ElencoGrandezze.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_ElencoGrandezze.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_ElencoGrandezze.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoGrandezze_AfterRowExpanded);
			this.wt_ElencoGrandezze.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.wt_elencoGrandezze_InitializeLayout);
			this.wt_ElencoGrandezze.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.wt_ElencoGrandezze_AfterRowCollapsed);
			this.wt_ElencoGrandezze.AfterRowActivate += new System.EventHandler(this.wt_ElencoGrandezze_AfterRowActivate);
			this.wt_ElencoGrandezze.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.wt_ElencoGrandezze_InitializeRow);
			this.wt_ElencoGrandezze.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.wt_ElencoGrandezze_BeforeRowDeactivate);
			// 
			// saveFileExcel
			// 
			this.saveFileExcel.Filter = "Microsoft Excel|*.xls";
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
			// 
			// pnlStorico
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.Controls.Add(this.pnlStep3);
			this.Controls.Add(this.pnlStep4);
			this.Controls.Add(this.pnlStep2);
			this.Controls.Add(this.pnlStep1);
			this.Controls.Add(this.pnlHeads);
			this.Controls.Add(this.pnlCommand);
			this.Name = "pnlStorico";
			this.Size = new System.Drawing.Size(678, 518);
			this.wt_Tab1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_Grafico)).EndInit();
			this.wt_Tab2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoEventi)).EndInit();
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoDati)).EndInit();
			this.pnlCommand.ResumeLayout(false);
			this.pnlCommand.PerformLayout();
			this.pnlHeads.ResumeLayout(false);
			this.pnlStep1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoStrumenti)).EndInit();
			this.pnlStep2.ResumeLayout(false);
			this.pnlStep2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_end)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_init)).EndInit();
			this.pnlStep4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).EndInit();
			this.wt_Risultati.ResumeLayout(false);
			this.pnlStep3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_ElencoGrandezze)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
