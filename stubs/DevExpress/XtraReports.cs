// Stand-in for the DevExpress XtraReports calls of AlnoTia/src/Report/clsReport.cs, written
// from that caller (no vendor code): the report keeps its layout file, parameters and data table,
// shows them in a plain preview form and writes them to a PDF file through PDFsharp (caption and
// parameters at the top, then the table's columns and rows, page after page).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
    }

    // parameters by name; a name not met before is added, as the layout file would define it
    public class ParameterCollection : List<Parameter>
    {
        public Parameter this[string name]
        {
            get
            {
                Parameter p = Find(x => x.Name == name);
                if (p == null) Add(p = new Parameter { Name = name });
                return p;
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum PdfJpegImageQuality { Lowest, Low, Medium, High, Highest }
    public enum PdfACompatibility { None, PdfA1b, PdfA2b, PdfA3b }

    public class PdfDocumentOptions
    {
        public string Application { get; set; }
        public string Author { get; set; }
        public string Keywords { get; set; }
        public string Producer { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
    }

    public class PdfExportOptions
    {
        public bool ConvertImagesToJpeg { get; set; }
        public PdfJpegImageQuality ImageQuality { get; set; }
        public PdfACompatibility PdfACompatibility { get; set; }
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
        // the problems of these options: none can arise from the settings kept here
        public IList<string> Validate() => new List<string>();
    }

    public class ExportOptions
    {
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : IDisposable
    {
        public string LayoutFile { get; private set; }
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        /// <summary>
        /// Nothing in this stub reads this flag, whereas in DevExpress a true value makes the
        /// preview ask the user for the visible parameters first.
        /// </summary>
        public bool RequestParameters { get; set; } = true;
        public object DataAdapter { get; set; }
        public string DataMember { get; set; }
        public object DataSource { get; set; }
        public ExportOptions ExportOptions { get; } = new ExportOptions();

        /// <summary>
        /// Only checks that the file exists and keeps its name, unlike DevExpress, which reads the
        /// report's bands, controls and parameters from the layout file; nothing in the file is
        /// loaded or used here.
        /// </summary>
        public void LoadLayout(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
            LayoutFile = fileName;
        }

        internal DataTable Table
        {
            get
            {
                switch (DataSource)
                {
                    case DataTable t: return t;
                    case DataView v: return v.ToTable();
                    case DataSet ds: return string.IsNullOrEmpty(DataMember) ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : ds.Tables[DataMember];
                }
                return null;
            }
        }

        static string Text(object v) => v == null || v == DBNull.Value ? "" : v is DateTime d ? d.ToString("g") : v is double x ? x.ToString("0.##") : v.ToString();

        string Param(string name) => Parameters.Find(p => p.Name == name)?.Value?.ToString();

        public void ExportToPdf(string path) => ExportToPdf(path, ExportOptions.Pdf);
        /// <summary>
        /// Draws only the CAPTION and DATE_PRINT parameters and the data table's columns and rows,
        /// ignoring the layout file and the image, PDF/A, application and producer options;
        /// DevExpress instead renders the report's designed layout with those options applied.
        /// </summary>
        public void ExportToPdf(string path, PdfExportOptions options)
        {
            PdfFonts.Use();
            using (var doc = new PdfDocument())
            {
                doc.Info.Title = options.DocumentOptions.Title ?? "";
                doc.Info.Author = options.DocumentOptions.Author ?? "";
                doc.Info.Subject = options.DocumentOptions.Subject ?? "";
                doc.Info.Keywords = options.DocumentOptions.Keywords ?? "";
                var font = new XFont(PdfFonts.Family, 8);
                var bold = new XFont(PdfFonts.Family, 8, XFontStyleEx.Bold);
                var big = new XFont(PdfFonts.Family, 12, XFontStyleEx.Bold);
                DataTable t = Table;
                PdfPage page = null; XGraphics g = null; double y = 0, left = 36, lh = 12;
                double width = 0;
                var cols = new List<DataColumn>();
                if (t != null) foreach (DataColumn c in t.Columns) cols.Add(c);
                // each column as wide as its widest value, the spare width shared out; a landscape page, then a
                // smaller font, when they don't fit the portrait width, so that no value is cut
                var wide = new string[cols.Count];
                var cw = new double[cols.Count];
                bool landscape;
                using (XGraphics m = XGraphics.CreateMeasureContext(new XSize(842, 842), XGraphicsUnit.Point, XPageDirection.Downwards))
                {
                    double W(string s) => m.MeasureString(s ?? "", font).Width;
                    if (t != null) foreach (DataRow r in t.Rows) for (int i = 0; r.RowState != DataRowState.Deleted && i < cols.Count; i++) if (W(Text(r[cols[i]])) > W(wide[i])) wide[i] = Text(r[cols[i]]);
                    double need = 0, room = 595 - 2 * left;
                    foreach (string s in wide) need += W(s) + 4;
                    if (landscape = need > room) room = 842 - 2 * left;
                    if (need > room) { font = new XFont(PdfFonts.Family, 8 * (room - 4 * cols.Count) / (need - 4 * cols.Count)); bold = new XFont(PdfFonts.Family, font.Size, XFontStyleEx.Bold); }
                    for (int i = 0; i < cols.Count; i++) cw[i] = W(wide[i]) + 4 + Math.Max(0, room - need) / cols.Count;
                }

                void NewPage()
                {
                    g?.Dispose();
                    page = doc.AddPage();
                    page.Size = PdfSharp.PageSize.A4;
                    if (landscape) page.Orientation = PdfSharp.PageOrientation.Landscape;
                    g = XGraphics.FromPdfPage(page);
                    width = page.Width.Point - 2 * left;
                    y = 36;
                    string date = Param("DATE_PRINT");
                    if (!string.IsNullOrEmpty(date)) g.DrawString(date, font, XBrushes.Black, left, page.Height.Point - 24);
                }
                void Header()
                {
                    double x = left;
                    for (int i = 0; i < cols.Count; x += cw[i++]) g.DrawString(Clip(g, cols[i].Caption, bold, cw[i]), bold, XBrushes.Black, x, y);
                    y += lh;
                    g.DrawLine(XPens.Black, left, y - 9, left + width, y - 9);
                }

                NewPage();
                foreach (string line in (Param("CAPTION") ?? "").Split('\n'))
                {
                    g.DrawString(line.Trim(), big, XBrushes.Black, left, y + 4);
                    y += 16;
                }
                y += 8;
                Header();
                if (t != null)
                    foreach (DataRow r in t.Rows)
                    {
                        if (r.RowState == DataRowState.Deleted) continue;
                        if (y > page.Height.Point - 48) { NewPage(); Header(); }
                        double x = left;
                        for (int i = 0; i < cols.Count; x += cw[i++]) g.DrawString(Clip(g, Text(r[cols[i]]), font, cw[i]), font, XBrushes.Black, x, y);
                        y += lh;
                    }
                g.Dispose();
                doc.Save(path);
            }
        }

        static string Clip(XGraphics g, string s, XFont f, double w)
        {
            while (s.Length > 1 && g.MeasureString(s, f).Width > w - 4) s = s.Substring(0, s.Length - 1);
            return s;
        }

        /// <summary>
        /// Releases nothing here, unlike the DevExpress report, which disposes its components.
        /// </summary>
        public void Dispose() { }
    }

    // the report's preview: its caption and its data in a plain form
    public class PrintPreviewFormEx : Form
    {
        public bool SaveState { get; set; }
    }

    public class ReportPrintTool
    {
        readonly XtraReport _report;
        public ReportPrintTool(XtraReport report) { _report = report; }
        public PrintPreviewFormEx PreviewForm { get; } = new PrintPreviewFormEx();
        /// <summary>
        /// Shows the caption and a read-only grid of the data table, unlike DevExpress, which shows
        /// the rendered report pages with its print and export toolbar.
        /// </summary>
        public void ShowPreviewDialog()
        {
            var caption = new Label { Dock = DockStyle.Top, Height = 40, Text = _report.Parameters["CAPTION"].Value?.ToString() };
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = _report.Table, AllowUserToAddRows = false };
            PreviewForm.Controls.Add(grid);
            PreviewForm.Controls.Add(caption);
            PreviewForm.ShowDialog();
        }
    }
}

namespace DevExpress.XtraReports
{
    // PDFsharp's core build finds no fonts by itself under Mono: it is pointed at a TrueType file of the system
    internal class PdfFonts : IFontResolver
    {
        internal const string Family = "Sans";
        static readonly string[] Dirs = { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };
        static readonly string[] Regular = { "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "arial.ttf", "FreeSans.ttf" };
        static readonly string[] Bold = { "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "arialbd.ttf", "FreeSansBold.ttf" };
        static bool _set;

        internal static void Use()
        {
            if (_set) return;
            _set = true;
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PdfFonts();
        }

        static string Find(string[] names)
        {
            foreach (string d in Dirs)
            {
                if (string.IsNullOrEmpty(d) || !Directory.Exists(d)) continue;
                foreach (string n in names)
                    foreach (string f in Directory.GetFiles(d, n, SearchOption.AllDirectories)) return f;
            }
            return null;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo(isBold ? "b" : "r");

        public byte[] GetFont(string faceName)
        {
            string f = faceName == "b" ? Find(Bold) ?? Find(Regular) : Find(Regular);
            if (f == null) throw new FileNotFoundException("no TrueType font found for the PDF");
            return File.ReadAllBytes(f);
        }
    }
}
