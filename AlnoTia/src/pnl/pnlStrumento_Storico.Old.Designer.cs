using System;
using DataSources;
using System.Data.OleDb;
using System.Windows.Forms;
using Tn_Library;
using TnLg;
using System.Drawing;
using AlnoTia;
using wtMBLibrary;
using PeltaDex;
using System.Collections.Generic;


namespace AlnoTia.pnl
{ 
    public partial class pnlStrumento_Storico : wt_panel
    {
       private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.UltraChart.Resources.Appearance.PaintElement paintElement3 = new Infragistics.UltraChart.Resources.Appearance.PaintElement();
            Infragistics.UltraChart.Resources.Appearance.LineChartAppearance lineChartAppearance1 = new Infragistics.UltraChart.Resources.Appearance.LineChartAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStrumento_Storico));
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn71 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook7 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand5 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn72 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook8 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand6 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn73 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook9 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance102 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance104 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance105 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance106 = new Infragistics.Win.Appearance();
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
            this.lblFiltro = new Infragistics.Win.Misc.UltraLabel();
            this.lblRicalcola = new Infragistics.Win.Misc.UltraLabel();
            this.lblExcel = new Infragistics.Win.Misc.UltraLabel();
            this.lblStampa = new Infragistics.Win.Misc.UltraLabel();
            this.wt_end = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_init = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblInit = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.wt_Risultati = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.wt_SharedRisultati = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.wt_ElencoGrandezze = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.saveFileExcel = new System.Windows.Forms.SaveFileDialog();
            this.wt_ExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.lblAvanzamentoComando = new Infragistics.Win.Misc.UltraLabel();
            this.pictSend = new System.Windows.Forms.PictureBox();
            this.pnlAvanzamentoComandi = new System.Windows.Forms.Panel();
            this.wt_info = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsciElaborazione = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lavoratore = new System.ComponentModel.BackgroundWorker();
            this.wt_imgFilter = new System.Windows.Forms.ImageList(this.components);
            this.wt_Tab1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Grafico)).BeginInit();
            this.wt_Tab2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoEventi)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoDati)).BeginInit();
            this.pnlCommand.SuspendLayout();
            this.pnlHeads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_end)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).BeginInit();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).BeginInit();
            this.wt_Risultati.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoGrandezze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).BeginInit();
            this.pnlAvanzamentoComandi.SuspendLayout();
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
            this.wt_Grafico.AutoSize = true;
            this.wt_Grafico.Axis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            paintElement3.Fill = System.Drawing.Color.White;
            this.wt_Grafico.Axis.PE = paintElement3;
            this.wt_Grafico.Axis.X.Labels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.wt_Grafico.Axis.X.Labels.ItemFormatString = "<ITEM_LABEL>";
            this.wt_Grafico.Axis.X.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.wt_Grafico.Axis.X.Labels.SeriesLabels.FormatString = "";
            this.wt_Grafico.Axis.X.Labels.SeriesLabels.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.wt_Grafico.Axis.X.Labels.SeriesLabels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.Horizontal;
            this.wt_Grafico.Axis.X.Labels.SeriesLabels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.wt_Grafico.Axis.X.Labels.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.wt_Grafico.Axis.X.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.X.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.X.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.X.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.X.MinorGridLines.AlphaLevel = ((byte)(255));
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
            this.wt_Grafico.Axis.X2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.X2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.X2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.X2.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.X2.MinorGridLines.AlphaLevel = ((byte)(255));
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
            this.wt_Grafico.Axis.Y.LineEndCapStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.Round;
            this.wt_Grafico.Axis.Y.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Y.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.Y.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Y.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.Y.MinorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Y.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.wt_Grafico.Axis.Y.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Y.MinorGridLines.Visible = true;
            this.wt_Grafico.Axis.Y.TickmarkInterval = 2D;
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
            this.wt_Grafico.Axis.Y2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Y2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.Y2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Y2.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.Y2.MinorGridLines.AlphaLevel = ((byte)(255));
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
            this.wt_Grafico.Axis.Z.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Z.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.Z.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Z.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.Z.MinorGridLines.AlphaLevel = ((byte)(255));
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
            this.wt_Grafico.Axis.Z2.MajorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Z2.MajorGridLines.Color = System.Drawing.Color.Gainsboro;
            this.wt_Grafico.Axis.Z2.MajorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Z2.MajorGridLines.Visible = true;
            this.wt_Grafico.Axis.Z2.MinorGridLines.AlphaLevel = ((byte)(255));
            this.wt_Grafico.Axis.Z2.MinorGridLines.Color = System.Drawing.Color.LightGray;
            this.wt_Grafico.Axis.Z2.MinorGridLines.DrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Dot;
            this.wt_Grafico.Axis.Z2.MinorGridLines.Visible = false;
            this.wt_Grafico.Axis.Z2.Visible = false;
            this.wt_Grafico.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_Grafico.Border.Color = System.Drawing.Color.Transparent;
            this.wt_Grafico.ColorModel.AlphaLevel = ((byte)(150));
            this.wt_Grafico.ColorModel.ColorBegin = System.Drawing.Color.CornflowerBlue;
            this.wt_Grafico.ColorModel.ColorEnd = System.Drawing.Color.Red;
            this.wt_Grafico.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.LinearRangeLinear;
            this.wt_Grafico.Cursor = System.Windows.Forms.Cursors.Cross;
            this.wt_Grafico.Data.MaxValue = 500D;
            this.wt_Grafico.Data.UseMinMax = true;
            this.wt_Grafico.Data.UseRowLabelsColumn = true;
            this.wt_Grafico.Data.ZeroAligned = true;
            this.wt_Grafico.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_Grafico.EmptyChartText = "";
            this.wt_Grafico.EnableCrossHair = true;
            this.wt_Grafico.ForeColor = System.Drawing.SystemColors.ControlText;
            this.wt_Grafico.Legend.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.wt_Grafico.Legend.Location = Infragistics.UltraChart.Shared.Styles.LegendLocation.Top;
            this.wt_Grafico.Legend.Margins.Top = 40;
            this.wt_Grafico.Legend.SpanPercentage = 15;
            this.wt_Grafico.Legend.Visible = true;
            lineChartAppearance1.EndStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.NoAnchor;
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
            this.wt_grdStati.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.wt_grdStati.Location = new System.Drawing.Point(99, 71);
            this.wt_grdStati.Name = "wt_grdStati";
            this.wt_grdStati.Size = new System.Drawing.Size(245, 80);
            this.wt_grdStati.TabIndex = 8;
            this.wt_grdStati.Visible = false;
            // 
            // wt_ElencoEventi
            // 
            this.wt_ElencoEventi.Cursor = System.Windows.Forms.Cursors.Default;
            appearance48.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance48.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance48.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance48.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance48.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance48.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_ElencoEventi.DisplayLayout.Appearance = appearance48;
            this.wt_ElencoEventi.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn71.Header.VisiblePosition = 0;
            ultraGridColumn71.Width = 408;
            ultraGridBand4.Columns.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridColumn[] {
            ultraGridColumn71});
            this.wt_ElencoEventi.DisplayLayout.BandsSerializer.Add(ultraGridBand4);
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
            appearance49.BackColor = System.Drawing.Color.Transparent;
            this.wt_ElencoEventi.DisplayLayout.Override.CardAreaAppearance = appearance49;
            this.wt_ElencoEventi.DisplayLayout.Override.CellPadding = 3;
            this.wt_ElencoEventi.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.SiblingRowsOnly;
            appearance50.TextHAlignAsString = "Left";
            this.wt_ElencoEventi.DisplayLayout.Override.HeaderAppearance = appearance50;
            this.wt_ElencoEventi.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance51.BorderColor = System.Drawing.Color.LightGray;
            appearance51.TextVAlignAsString = "Middle";
            this.wt_ElencoEventi.DisplayLayout.Override.RowAppearance = appearance51;
            this.wt_ElencoEventi.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance52.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance52.BorderColor = System.Drawing.Color.Black;
            appearance52.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoEventi.DisplayLayout.Override.SelectedRowAppearance = appearance52;
            this.wt_ElencoEventi.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoEventi.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoEventi.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoEventi.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
            appearance53.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance53.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.AppearanceHorizontal = appearance53;
            appearance54.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance54.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.AppearanceVertical = appearance54;
            appearance55.BorderColor = System.Drawing.Color.Transparent;
            appearance55.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance55.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.ButtonAppearanceHorizontal = appearance55;
            appearance56.BorderColor = System.Drawing.Color.Transparent;
            appearance56.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance56.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.ButtonAppearanceVertical = appearance56;
            scrollBarLook7.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ResizableFlat;
            appearance57.BorderColor = System.Drawing.Color.Black;
            appearance57.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
            appearance57.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.ThumbAppearanceHorizontal = appearance57;
            appearance58.BorderColor = System.Drawing.Color.Black;
            appearance58.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance58.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.ThumbAppearanceVertical = appearance58;
            appearance59.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance59.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.TrackAppearanceHorizontal = appearance59;
            appearance60.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance60.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook7.TrackAppearanceVertical = appearance60;
            this.wt_ElencoEventi.DisplayLayout.ScrollBarLook = scrollBarLook7;
            this.wt_ElencoEventi.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.MinimumExtent;
            this.wt_ElencoEventi.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoEventi.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoEventi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoEventi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            appearance61.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance61.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance61.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance61.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance61.BorderColor = System.Drawing.Color.Transparent;
            this.wt_ElencoDati.DisplayLayout.Appearance = appearance61;
            this.wt_ElencoDati.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn72.Header.VisiblePosition = 0;
            ultraGridColumn72.Width = 408;
            ultraGridBand5.Columns.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridColumn[] {
            ultraGridColumn72});
            this.wt_ElencoDati.DisplayLayout.BandsSerializer.Add(ultraGridBand5);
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
            appearance62.BackColor = System.Drawing.Color.Transparent;
            this.wt_ElencoDati.DisplayLayout.Override.CardAreaAppearance = appearance62;
            this.wt_ElencoDati.DisplayLayout.Override.CellPadding = 3;
            this.wt_ElencoDati.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.SiblingRowsOnly;
            appearance63.TextHAlignAsString = "Left";
            this.wt_ElencoDati.DisplayLayout.Override.HeaderAppearance = appearance63;
            this.wt_ElencoDati.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance64.BorderColor = System.Drawing.Color.LightGray;
            appearance64.TextVAlignAsString = "Middle";
            this.wt_ElencoDati.DisplayLayout.Override.RowAppearance = appearance64;
            this.wt_ElencoDati.DisplayLayout.Override.RowFilterMode = Infragistics.Win.UltraWinGrid.RowFilterMode.AllRowsInBand;
            this.wt_ElencoDati.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance65.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance65.BorderColor = System.Drawing.Color.Black;
            appearance65.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoDati.DisplayLayout.Override.SelectedRowAppearance = appearance65;
            this.wt_ElencoDati.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoDati.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoDati.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoDati.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
            appearance66.BorderColor = System.Drawing.Color.Transparent;
            appearance66.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
            appearance66.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.ButtonAppearanceHorizontal = appearance66;
            appearance67.BorderColor = System.Drawing.Color.Transparent;
            appearance67.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
            appearance67.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.ButtonAppearanceVertical = appearance67;
            scrollBarLook8.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ResizableFlat;
            appearance68.BorderColor = System.Drawing.Color.Black;
            appearance68.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance68.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.ThumbAppearanceHorizontal = appearance68;
            appearance69.BorderColor = System.Drawing.Color.Black;
            appearance69.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            appearance69.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.ThumbAppearanceVertical = appearance69;
            appearance70.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance70.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.TrackAppearanceHorizontal = appearance70;
            appearance71.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            appearance71.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook8.TrackAppearanceVertical = appearance71;
            this.wt_ElencoDati.DisplayLayout.ScrollBarLook = scrollBarLook8;
            this.wt_ElencoDati.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.MinimumExtent;
            this.wt_ElencoDati.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoDati.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoDati.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoDati.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_ElencoDati.ImageList = this.icone;
            this.wt_ElencoDati.Location = new System.Drawing.Point(0, 0);
            this.wt_ElencoDati.Name = "wt_ElencoDati";
            this.wt_ElencoDati.Size = new System.Drawing.Size(444, 225);
            this.wt_ElencoDati.TabIndex = 6;
            this.wt_ElencoDati.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChange;
            this.wt_ElencoDati.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_ElencoDati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_ElencoDati.InitializeLogicalPrintPage += new Infragistics.Win.UltraWinGrid.InitializeLogicalPrintPageEventHandler(this.wt_ElencoDati_InitializeLogicalPrintPage);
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
            this.pnlCommand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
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
            appearance72.Image = resources.GetObject("appearance26.Image");
            this.wt_btnPrec.Appearance = appearance72;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance73.Image = resources.GetObject("appearance27.Image");
            this.wt_btnPrec.HotTrackAppearance = appearance73;
            this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.Location = new System.Drawing.Point(552, 5);
            this.wt_btnPrec.Name = "wt_btnPrec";
            this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.TabIndex = 37;
            this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnPrec.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // wt_btnNext
            // 
            this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance74.Image = resources.GetObject("appearance28.Image");
            this.wt_btnNext.Appearance = appearance74;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance75.Image = resources.GetObject("appearance29.Image");
            this.wt_btnNext.HotTrackAppearance = appearance75;
            this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnNext.Location = new System.Drawing.Point(613, 5);
            this.wt_btnNext.Name = "wt_btnNext";
            this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
            this.wt_btnNext.TabIndex = 36;
            this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlHeads
            // 
            this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeads.Controls.Add(this.lblSave);
            this.pnlHeads.Controls.Add(this.lblFiltro);
            this.pnlHeads.Controls.Add(this.lblRicalcola);
            this.pnlHeads.Controls.Add(this.lblExcel);
            this.pnlHeads.Controls.Add(this.lblStampa);
            this.pnlHeads.Controls.Add(this.wt_end);
            this.pnlHeads.Controls.Add(this.lblEnd);
            this.pnlHeads.Controls.Add(this.wt_init);
            this.pnlHeads.Controls.Add(this.lblInit);
            this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeads.Location = new System.Drawing.Point(0, 0);
            this.pnlHeads.Name = "pnlHeads";
            this.pnlHeads.Size = new System.Drawing.Size(678, 34);
            this.pnlHeads.TabIndex = EVENTI_NO;
            // 
            // lblSave
            // 
            this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance76.Image = resources.GetObject("appearance30.Image");
            this.lblSave.Appearance = appearance76;
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance77.Image = resources.GetObject("appearance31.Image");
            this.lblSave.HotTrackAppearance = appearance77;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(637, 3);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 100;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblFiltro
            // 
            appearance78.Image = resources.GetObject("appearance32.Image");
            this.lblFiltro.Appearance = appearance78;
            this.lblFiltro.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance79.Image = resources.GetObject("appearance33.Image");
            this.lblFiltro.HotTrackAppearance = appearance79;
            this.lblFiltro.ImageSize = new System.Drawing.Size(33, 26);
            this.lblFiltro.Location = new System.Drawing.Point(480, 4);
            this.lblFiltro.Name = "lblFiltro";
            this.lblFiltro.Size = new System.Drawing.Size(33, 26);
            this.lblFiltro.TabIndex = 99;
            this.lblFiltro.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblFiltro.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblFiltro.Click += new System.EventHandler(this.lblFiltro_Click);
            // 
            // lblRicalcola
            // 
            appearance80.Image = resources.GetObject("appearance34.Image");
            this.lblRicalcola.Appearance = appearance80;
            this.lblRicalcola.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance81.Image = resources.GetObject("appearance35.Image");
            this.lblRicalcola.HotTrackAppearance = appearance81;
            this.lblRicalcola.ImageSize = new System.Drawing.Size(33, 26);
            this.lblRicalcola.Location = new System.Drawing.Point(446, 4);
            this.lblRicalcola.Name = "lblRicalcola";
            this.lblRicalcola.Size = new System.Drawing.Size(33, 26);
            this.lblRicalcola.TabIndex = 99;
            this.lblRicalcola.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblRicalcola.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblRicalcola.Click += new System.EventHandler(this.lblRicalcola_Click);
            // 
            // lblExcel
            // 
            this.lblExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance82.Image = resources.GetObject("appearance36.Image");
            this.lblExcel.Appearance = appearance82;
            this.lblExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance46.Image = resources.GetObject("appearance37.Image");
            this.lblExcel.HotTrackAppearance = appearance46;
            this.lblExcel.ImageSize = new System.Drawing.Size(33, 26);
            this.lblExcel.Location = new System.Drawing.Point(604, 3);
            this.lblExcel.Name = "lblExcel";
            this.lblExcel.Size = new System.Drawing.Size(33, 26);
            this.lblExcel.TabIndex = 99;
            this.lblExcel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblExcel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblExcel.Click += new System.EventHandler(this.lblExcel_Click);
            // 
            // lblStampa
            // 
            this.lblStampa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance83.Image = resources.GetObject("appearance38.Image");
            this.lblStampa.Appearance = appearance83;
            this.lblStampa.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance100.Image = resources.GetObject("appearance39.Image");
            this.lblStampa.HotTrackAppearance = appearance100;
            this.lblStampa.ImageSize = new System.Drawing.Size(33, 26);
            this.lblStampa.Location = new System.Drawing.Point(640, 3);
            this.lblStampa.Name = "lblStampa";
            this.lblStampa.Size = new System.Drawing.Size(33, 26);
            this.lblStampa.TabIndex = 98;
            this.lblStampa.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblStampa.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblStampa.Click += new System.EventHandler(this.lblStampa_Click);
            // 
            // wt_end
            // 
            this.wt_end.ButtonStyle = Infragistics.Win.UIElementButtonStyle.ButtonUber;
            this.wt_end.Location = new System.Drawing.Point(282, 7);
            this.wt_end.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
            this.wt_end.Name = "wt_end";
            this.wt_end.Size = new System.Drawing.Size(158, 19);
            this.wt_end.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.wt_end.SpinWrap = true;
            this.wt_end.TabIndex = 97;
            this.wt_end.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_end.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblEnd
            // 
            appearance104.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance104.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance104.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance104.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance104.TextHAlignAsString = "Right";
            appearance104.TextVAlignAsString = "Middle";
            this.lblEnd.Appearance = appearance104;
            this.lblEnd.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEnd.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEnd.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEnd.Location = new System.Drawing.Point(229, 6);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Padding = new System.Drawing.Size(4, 0);
            this.lblEnd.Size = new System.Drawing.Size(51, DATI_NO);
            this.lblEnd.TabIndex = 56;
            this.lblEnd.Text = "Modulo";
            // 
            // wt_init
            // 
            this.wt_init.ButtonStyle = Infragistics.Win.UIElementButtonStyle.ButtonUber;
            this.wt_init.Location = new System.Drawing.Point(60, 7);
            this.wt_init.MaskInput = "{LOC}dd/mm/yyyy hh:mm:ss tt";
            this.wt_init.Name = "wt_init";
            this.wt_init.Size = new System.Drawing.Size(158, 19);
            this.wt_init.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.wt_init.SpinWrap = true;
            this.wt_init.TabIndex = 97;
            this.wt_init.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_init.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // lblInit
            // 
            appearance47.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance47.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance47.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance47.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance47.TextHAlignAsString = "Right";
            appearance47.TextVAlignAsString = "Middle";
            this.lblInit.Appearance = appearance47;
            this.lblInit.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInit.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblInit.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblInit.Location = new System.Drawing.Point(6, 6);
            this.lblInit.Name = "lblInit";
            this.lblInit.Padding = new System.Drawing.Size(4, 0);
            this.lblInit.Size = new System.Drawing.Size(51, DATI_NO);
            this.lblInit.TabIndex = 56;
            this.lblInit.Text = "Modulo";
            // 
            // pnlStep2
            // 
            this.pnlStep2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlStep2.Controls.Add(this.wt_Risultati);
            this.pnlStep2.Location = new System.Drawing.Point(252, 226);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(446, 248);
            this.pnlStep2.TabIndex = 33;
            // 
            // wt_Risultati
            // 
            appearance84.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance84.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance84.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance84.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_Risultati.ActiveTabAppearance = appearance84;
            appearance85.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            appearance85.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            appearance85.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance85.ForeColor = System.Drawing.Color.White;
            this.wt_Risultati.Appearance = appearance85;
            this.wt_Risultati.BackColorInternal = System.Drawing.Color.Transparent;
            appearance86.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.wt_Risultati.ClientAreaAppearance = appearance86;
            this.wt_Risultati.Controls.Add(this.wt_SharedRisultati);
            this.wt_Risultati.Controls.Add(this.wt_Tab1);
            this.wt_Risultati.Controls.Add(this.wt_Tab2);
            this.wt_Risultati.Controls.Add(this.ultraTabPageControl1);
            this.wt_Risultati.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_Risultati.Location = new System.Drawing.Point(0, 0);
            this.wt_Risultati.Name = "wt_Risultati";
            appearance87.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance87.FontData.BoldAsString = "True";
            appearance87.ForeColor = System.Drawing.Color.Black;
            this.wt_Risultati.SelectedTabAppearance = appearance87;
            this.wt_Risultati.SharedControlsPage = this.wt_SharedRisultati;
            this.wt_Risultati.Size = new System.Drawing.Size(446, 248);
            this.wt_Risultati.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.WindowsXPCommand;
            this.wt_Risultati.TabIndex = 0;
            this.wt_Risultati.TabPadding = new System.Drawing.Size(4, 1);
            ultraTab5.Key = "Grafico";
            ultraTab5.TabPage = this.wt_Tab1;
            ultraTab5.Text = "Grafico";
            ultraTab6.Key = "Eventi";
            ultraTab6.TabPage = this.wt_Tab2;
            ultraTab6.Text = "Eventi";
            ultraTab7.Key = "Dati";
            ultraTab7.TabPage = this.ultraTabPageControl1;
            ultraTab7.Text = "Monitoraggio";
            this.wt_Risultati.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab5,
            ultraTab6,
            ultraTab7});
            this.wt_Risultati.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_Risultati.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.wt_Risultati_SelectedTabChanged);
            // 
            // wt_SharedRisultati
            // 
            this.wt_SharedRisultati.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_SharedRisultati.Name = "wt_SharedRisultati";
            this.wt_SharedRisultati.Size = new System.Drawing.Size(444, 225);
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.wt_ElencoGrandezze);
            this.pnlStep1.Location = new System.Drawing.Point(DATI_OK, 172);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(240, 100);
            this.pnlStep1.TabIndex = 34;
            // 
            // wt_ElencoGrandezze
            // 
            this.wt_ElencoGrandezze.Cursor = System.Windows.Forms.Cursors.Default;
            appearance88.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance88.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance88.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance88.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance88.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance88.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_ElencoGrandezze.DisplayLayout.Appearance = appearance88;
            this.wt_ElencoGrandezze.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn73.Header.VisiblePosition = 0;
            ultraGridColumn73.Width = 221;
            ultraGridBand6.Columns.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridColumn[] {
            ultraGridColumn73});
            this.wt_ElencoGrandezze.DisplayLayout.BandsSerializer.Add(ultraGridBand6);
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
            this.wt_ElencoGrandezze.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.SiblingRowsOnly;
            appearance90.TextHAlignAsString = "Left";
            this.wt_ElencoGrandezze.DisplayLayout.Override.HeaderAppearance = appearance90;
            this.wt_ElencoGrandezze.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance91.BorderColor = System.Drawing.Color.LightGray;
            appearance91.TextVAlignAsString = "Middle";
            this.wt_ElencoGrandezze.DisplayLayout.Override.RowAppearance = appearance91;
            this.wt_ElencoGrandezze.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance92.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance92.BorderColor = System.Drawing.Color.Black;
            appearance92.ForeColor = System.Drawing.Color.Black;
            this.wt_ElencoGrandezze.DisplayLayout.Override.SelectedRowAppearance = appearance92;
            this.wt_ElencoGrandezze.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoGrandezze.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.wt_ElencoGrandezze.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.wt_ElencoGrandezze.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
            appearance93.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance51.ImageBackground")));
            appearance93.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.AppearanceHorizontal = appearance93;
            appearance94.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance52.ImageBackground")));
            appearance94.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.AppearanceVertical = appearance94;
            appearance95.BorderColor = System.Drawing.Color.Transparent;
            appearance95.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance53.ImageBackground")));
            appearance95.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.ButtonAppearanceHorizontal = appearance95;
            appearance96.BorderColor = System.Drawing.Color.Transparent;
            appearance96.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance54.ImageBackground")));
            appearance96.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.ButtonAppearanceVertical = appearance96;
            scrollBarLook9.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.ResizableFlat;
            appearance97.BorderColor = System.Drawing.Color.Black;
            appearance97.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance55.ImageBackground")));
            appearance97.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.ThumbAppearanceHorizontal = appearance97;
            appearance98.BorderColor = System.Drawing.Color.Black;
            appearance98.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance56.ImageBackground")));
            appearance98.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.ThumbAppearanceVertical = appearance98;
            appearance99.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance57.ImageBackground")));
            appearance99.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.TrackAppearanceHorizontal = appearance99;
            appearance105.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance58.ImageBackground")));
            appearance105.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            scrollBarLook9.TrackAppearanceVertical = appearance105;
            this.wt_ElencoGrandezze.DisplayLayout.ScrollBarLook = scrollBarLook9;
            this.wt_ElencoGrandezze.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.MinimumExtent;
            this.wt_ElencoGrandezze.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.wt_ElencoGrandezze.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.wt_ElencoGrandezze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wt_ElencoGrandezze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_ElencoGrandezze.ImageList = this.icone;
            this.wt_ElencoGrandezze.Location = new System.Drawing.Point(0, 0);
            this.wt_ElencoGrandezze.Name = "wt_ElencoGrandezze";
            this.wt_ElencoGrandezze.Size = new System.Drawing.Size(240, 100);
            this.wt_ElencoGrandezze.TabIndex = 4;
            this.wt_ElencoGrandezze.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChange;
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
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Default;
            // 
            // lblAvanzamentoComando
            // 
            appearance106.FontData.Name = "Mangal";
            appearance106.ForeColor = System.Drawing.Color.White;
            appearance106.TextHAlignAsString = "Center";
            appearance106.TextVAlignAsString = "Middle";
            this.lblAvanzamentoComando.Appearance = appearance106;
            this.lblAvanzamentoComando.Location = new System.Drawing.Point(4, 78);
            this.lblAvanzamentoComando.Name = "lblAvanzamentoComando";
            this.lblAvanzamentoComando.Size = new System.Drawing.Size(316, 16);
            this.lblAvanzamentoComando.TabIndex = 0;
            // 
            // pictSend
            // 
            this.pictSend.Image = ((System.Drawing.Image)(resources.GetObject("pictSend.Image")));
            this.pictSend.Location = new System.Drawing.Point(74, 14);
            this.pictSend.Name = "pictSend";
            this.pictSend.Size = new System.Drawing.Size(180, 74);
            this.pictSend.TabIndex = 35;
            this.pictSend.TabStop = false;
            // 
            // pnlAvanzamentoComandi
            // 
            this.pnlAvanzamentoComandi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamentoComandi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamentoComandi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamentoComandi.Controls.Add(this.wt_info);
            this.pnlAvanzamentoComandi.Controls.Add(this.lblEsciElaborazione);
            this.pnlAvanzamentoComandi.Controls.Add(this.pictSend);
            this.pnlAvanzamentoComandi.Controls.Add(this.lblAvanzamentoComando);
            this.pnlAvanzamentoComandi.Location = new System.Drawing.Point(175, 208);
            this.pnlAvanzamentoComandi.Name = "pnlAvanzamentoComandi";
            this.pnlAvanzamentoComandi.Size = new System.Drawing.Size(328, 102);
            this.pnlAvanzamentoComandi.TabIndex = 46;
            this.pnlAvanzamentoComandi.Visible = false;
            // 
            // wt_info
            // 
            this.wt_info.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance101.ForeColor = System.Drawing.Color.White;
            appearance101.TextHAlignAsString = "Center";
            appearance101.TextVAlignAsString = "Middle";
            this.wt_info.Appearance = appearance101;
            this.wt_info.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_info.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_info.Location = new System.Drawing.Point(7, 78);
            this.wt_info.Name = "wt_info";
            this.wt_info.Size = new System.Drawing.Size(312, 16);
            this.wt_info.TabIndex = 43;
            this.wt_info.Text = "... Strumento ....";
            this.wt_info.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_info.Visible = false;
            this.wt_info.WrapText = false;
            // 
            // lblEsciElaborazione
            // 
            this.lblEsciElaborazione.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance102.Image = resources.GetObject("appearance60.Image");
            this.lblEsciElaborazione.Appearance = appearance102;
            this.lblEsciElaborazione.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance103.Image = resources.GetObject("appearance61.Image");
            this.lblEsciElaborazione.HotTrackAppearance = appearance103;
            this.lblEsciElaborazione.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsciElaborazione.Location = new System.Drawing.Point(290, 2);
            this.lblEsciElaborazione.Name = "lblEsciElaborazione";
            this.lblEsciElaborazione.Size = new System.Drawing.Size(33, 26);
            this.lblEsciElaborazione.TabIndex = 42;
            this.lblEsciElaborazione.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsciElaborazione.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsciElaborazione.Click += new System.EventHandler(this.lblEsciElaborazione_Click);
            // 
            // wt_lavoratore
            // 
            this.wt_lavoratore.WorkerReportsProgress = true;
            this.wt_lavoratore.WorkerSupportsCancellation = true;
            this.wt_lavoratore.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_lavoratore_DoWork);
            this.wt_lavoratore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_lavoratore_RunWorkerCompleted);
            this.wt_lavoratore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_lavoratore_ProgressChanged);
            // 
            // wt_imgFilter
            // 
            this.wt_imgFilter.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("wt_imgFilter.ImageStream")));
            this.wt_imgFilter.TransparentColor = System.Drawing.Color.Transparent;
            this.wt_imgFilter.Images.SetKeyName(0, "Pul-fg1-filtro-on-0.jpg");
            this.wt_imgFilter.Images.SetKeyName(1, "Pul-fg1-filtro-on-1.jpg");
            this.wt_imgFilter.Images.SetKeyName(2, "Pul-fg1-filtro-off-0.jpg");
            this.wt_imgFilter.Images.SetKeyName(3, "Pul-fg1-filtro-off-1.jpg");
            // 
            // pnlStrumento_Storico
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.Controls.Add(this.pnlAvanzamentoComandi);
            this.Controls.Add(this.pnlStep1);
            this.Controls.Add(this.pnlStep2);
            this.Controls.Add(this.pnlHeads);
            this.Controls.Add(this.pnlCommand);
            this.Name = "pnlStrumento_Storico";
            this.Size = new System.Drawing.Size(678, 518);
            this.wt_Tab1.ResumeLayout(false);
            this.wt_Tab1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_Grafico)).EndInit();
            this.wt_Tab2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_grdStati)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoEventi)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoDati)).EndInit();
            this.pnlCommand.ResumeLayout(false);
            this.pnlCommand.PerformLayout();
            this.pnlHeads.ResumeLayout(false);
            this.pnlHeads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wt_end)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wt_init)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_Risultati)).EndInit();
            this.wt_Risultati.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wt_ElencoGrandezze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSend)).EndInit();
            this.pnlAvanzamentoComandi.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
