// Stand-in for the Infragistics grid-to-Excel exporter AlnoTia uses: writes the grid's
// visible columns and rows (child bands below their parent row) to the .xls file it is given,
// through NPOI's HSSF writer. Written from the callers, no vendor code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Excel
{
    internal static class Placeholder { }
}
namespace Infragistics.Documents.Excel
{
    internal static class Placeholder { }
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container.Add(this); }

        /// <summary>
        /// Returns nothing, where the Infragistics exporter returns the Workbook it wrote; the file
        /// is always written in the .xls format.
        /// </summary>
        public void Export(UltraGridBase grid, string fileName)
        {
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(string.IsNullOrEmpty(grid.Name) ? "Sheet1" : grid.Name);
            ICellStyle bold = book.CreateCellStyle();
            IFont f = book.CreateFont(); f.IsBold = true; bold.SetFont(f);
            int r = 0;
            foreach (UltraGridRow row in grid.Rows) r = Write(sheet, row, r, 0, bold, row.Index == 0);
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) book.Write(fs);
        }

        static List<UltraGridColumn> Shown(UltraGridBand band)
        {
            var l = new List<UltraGridColumn>();
            foreach (UltraGridColumn c in band.Columns) if (!c.Hidden) l.Add(c);
            l.Sort((a, b) => a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition));
            return l;
        }

        static int Write(ISheet sheet, UltraGridRow row, int r, int indent, ICellStyle bold, bool header)
        {
            List<UltraGridColumn> cols = Shown(row.Band);
            if (header && row.Band.ColHeadersVisible)
            {
                IRow h = sheet.CreateRow(r++);
                for (int i = 0; i < cols.Count; i++) { ICell c = h.CreateCell(indent + i); c.SetCellValue(cols[i].Header.Caption); c.CellStyle = bold; }
            }
            IRow x = sheet.CreateRow(r++);
            for (int i = 0; i < cols.Count; i++)
            {
                object v = row.Cells[cols[i]].Value;
                ICell c = x.CreateCell(indent + i);
                // Dates are written as text in the current culture's short date and time format,
                // not as date cells as the Infragistics exporter writes them.
                if (v is double || v is float || v is int || v is short || v is long || v is decimal || v is byte) c.SetCellValue(Convert.ToDouble(v));
                else if (v is DateTime d) c.SetCellValue(d.ToString("g"));
                else c.SetCellValue(row.Cells[cols[i]].Text);
            }
            foreach (UltraGridChildBand cb in row.ChildBands)
            {
                if (cb.Band.Hidden) continue;
                bool first = true;
                foreach (UltraGridRow child in cb.Rows) { r = Write(sheet, child, r, indent + 1, bold, first); first = false; }
            }
            return r;
        }
    }
}
