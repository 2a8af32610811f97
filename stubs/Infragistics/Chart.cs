// Stand-in for the Infragistics chart AlnoTia uses: UltraChart is a plain panel that holds
// the data it is given (DataSource, bound on DataBind) and its settings as data, and prints
// what it shows through the WinForms print classes. Written from the callers, no vendor code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.UltraChart.Shared.Styles
{
    public enum ChartType { ColumnChart, BarChart, AreaChart, LineChart, PieChart }
    public enum ColorModels { LinearRange, LinearRangeLinear, CustomLinear, CustomSkin, CustomRandom }
    public enum LegendLocation { Left, Right, Top, Bottom }
    public enum LineCapStyle { Flat, Round, Square, NoAnchor, ArrowAnchor }
    public enum LineDrawStyle { Solid, Dash, Dot, DashDot }
    public enum TextOrientation { Horizontal, VerticalLeftFacing, VerticalRightFacing, Custom }
    public enum TooltipOverflow { None, ChartArea, ClientArea }
    public enum AxisTickStyle { Smart, Percentage, DataInterval }
}

namespace Infragistics.UltraChart.Shared.Events
{
    public class ChartScrollScaleEventArgs : EventArgs { }
    public delegate void ChartScrollScaleEventHandler(object sender, ChartScrollScaleEventArgs e);
}

namespace Infragistics.UltraChart.Resources
{
    internal static class Placeholder { }
}
namespace Infragistics.UltraChart.Core.Layers
{
    internal static class Placeholder { }
}
namespace Infragistics.UltraChart.Core.Primitives
{
    internal static class Placeholder { }
}
namespace Infragistics.UltraChart.Data.Series
{
    internal static class Placeholder { }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    using Infragistics.UltraChart.Shared.Styles;

    public class PaintElement { public Color Fill { get; set; } }
    public class LineChartAppearance { public LineCapStyle EndStyle { get; set; } public LineCapStyle StartStyle { get; set; } }
    public class BorderAppearance { public Color Color { get; set; } }
    public class GridlinesAppearance
    {
        public byte AlphaLevel { get; set; }
        public Color Color { get; set; }
        public LineDrawStyle DrawStyle { get; set; }
        public bool Visible { get; set; }
    }
    public class AxisSeriesLabelAppearance
    {
        public string FormatString { get; set; }
        public StringAlignment HorizontalAlign { get; set; }
        public TextOrientation Orientation { get; set; }
        public StringAlignment VerticalAlign { get; set; }
    }
    public class AxisLabelAppearance
    {
        public StringAlignment HorizontalAlign { get; set; }
        public string ItemFormatString { get; set; }
        public TextOrientation Orientation { get; set; }
        public AxisSeriesLabelAppearance SeriesLabels { get; } = new AxisSeriesLabelAppearance();
        public StringAlignment VerticalAlign { get; set; }
    }
    public class ScrollScaleAppearance
    {
        public int Height { get; set; }
        public double Scale { get; set; } = 1;
        public bool Visible { get; set; }
    }
    public class AxisItem
    {
        public AxisLabelAppearance Labels { get; } = new AxisLabelAppearance();
        public LineCapStyle LineEndCapStyle { get; set; }
        public GridlinesAppearance MajorGridLines { get; } = new GridlinesAppearance();
        public GridlinesAppearance MinorGridLines { get; } = new GridlinesAppearance();
        public ScrollScaleAppearance ScrollScale { get; } = new ScrollScaleAppearance();
        public double TickmarkInterval { get; set; }
        public AxisTickStyle TickmarkStyle { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class AxisAppearance
    {
        public Color BackColor { get; set; }
        public PaintElement PE { get; set; } = new PaintElement();
        public AxisItem X { get; } = new AxisItem();
        public AxisItem X2 { get; } = new AxisItem();
        public AxisItem Y { get; } = new AxisItem();
        public AxisItem Y2 { get; } = new AxisItem();
        public AxisItem Z { get; } = new AxisItem();
        public AxisItem Z2 { get; } = new AxisItem();
    }
    public class ColorAppearance
    {
        public byte AlphaLevel { get; set; }
        public Color ColorBegin { get; set; }
        public Color ColorEnd { get; set; }
        public Color[] CustomPalette { get; set; }
        public ColorModels ModelStyle { get; set; }
    }
    public class DataAppearance
    {
        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public bool UseMinMax { get; set; }
        public bool UseRowLabelsColumn { get; set; }
        public bool ZeroAligned { get; set; }
    }
    public class LegendAppearance
    {
        public Color BackgroundColor { get; set; }
        public LegendLocation Location { get; set; }
        public Infragistics.Win.Margins Margins { get; } = new Infragistics.Win.Margins();
        public int SpanPercentage { get; set; }
        public bool Visible { get; set; }
    }
    public class TitleAppearance { public string Text { get; set; } public bool Visible { get; set; } = true; }
    public class TooltipsAppearance
    {
        public Font Font { get; set; }
        public string FormatString { get; set; }
        public TooltipOverflow Overflow { get; set; }
    }
}

namespace Infragistics.Win.UltraWinChart
{
    using Infragistics.UltraChart.Resources.Appearance;
    using Infragistics.UltraChart.Shared.Events;
    using Infragistics.UltraChart.Shared.Styles;

    public class UltraChart : Panel, ISupportInitialize
    {
        public UltraChart() { DoubleBuffered = true; }
        public ChartType ChartType { get; set; }
        public AxisAppearance Axis { get; } = new AxisAppearance();
        public BorderAppearance Border { get; } = new BorderAppearance();
        public ColorAppearance ColorModel { get; } = new ColorAppearance();
        public DataAppearance Data { get; } = new DataAppearance();
        public LegendAppearance Legend { get; } = new LegendAppearance();
        public LineChartAppearance LineChart { get; set; } = new LineChartAppearance();
        public TitleAppearance TitleTop { get; } = new TitleAppearance();
        public TitleAppearance TitleBottom { get; } = new TitleAppearance();
        public TooltipsAppearance Tooltips { get; } = new TooltipsAppearance();
        public string EmptyChartText { get; set; }
        public bool EnableCrossHair { get; set; }
        public Bitmap ScrollBarImage { get; set; }
        public object DataSource { get; set; }
        // the data taken by the last DataBind
        public object BoundData { get; private set; }
        /// <summary>
        /// Nothing in this stub raises Scaling, so its handlers never run; in Infragistics it fires
        /// when the user scrolls or scales an axis.
        /// </summary>
        public event ChartScrollScaleEventHandler Scaling;

        public void DataBind() { BoundData = DataSource; Invalidate(); }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Only the top title is drawn, so the bound data, axes, legend, colours and ChartType
        /// never reach the screen in this stub; Infragistics renders the whole chart from them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = TitleTop.Visible ? TitleTop.Text : null;
            if (!string.IsNullOrEmpty(text)) e.Graphics.DrawString(text, Font, Brushes.Black, 4, 4);
        }

        public void PrintChart() => PrintChart(new PrinterSettings(), new PageSettings());
        /// <summary>
        /// Prints a bitmap snapshot of the panel, so the page holds only the title that OnPaint
        /// draws and not a chart as Infragistics prints it. The image is shrunk to fit the margins
        /// but never enlarged: an 800×600 panel in 650×900 margins gives k = min(1, 0.8125, 1.5) =
        /// 0.8125, so it prints at 650×487.5.
        /// </summary>
        public void PrintChart(PrinterSettings printer, PageSettings page)
        {
            using (var doc = new PrintDocument { PrinterSettings = printer, DefaultPageSettings = page })
            using (var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                doc.PrintPage += (s, e) =>
                {
                    Rectangle m = e.MarginBounds;
                    float k = Math.Min(1f, Math.Min(m.Width / (float)bmp.Width, m.Height / (float)bmp.Height));
                    e.Graphics.DrawImage(bmp, m.Left, m.Top, bmp.Width * k, bmp.Height * k);
                };
                doc.Print();
            }
        }
    }
}
