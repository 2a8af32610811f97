using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlnoTia.ctrl;
using AlnoTia.pnl;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>The TPC panel as the main window builds it shows its instrument tiles painted.</summary>
    public class TpcPaintTests : IClassFixture<PannelliFixture>
    {
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");

        [Fact]
        public void TpcTileShowsTheInstrumentName()
        {
            // the seeded instrument on the TPC, as the TPC wizard appends it (unless a seed has it already)
            var conn = new DBConnection(Standins.SqlConn);
            var da = new WTDataAdapter("SELECT TPC_ROW_ID FROM TPC_ROW WHERE IDDISPOSITIVO=@ID", conn);
            da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, SeedInstrument);
            var righe = new DataTable();
            da.Fill(righe);
            if (righe.Rows.Count == 0) Assert.True(dtTPC.AccodaNuovoStrumento(SeedInstrument, conn));

            using (var pannello = new pnlTPC { Size = new Size(800, 600) })
            {
                pannello.SettaPanel(conn, "EN");
                pannello.RicostruisciTPC();
                var tile = (wt_TPCCtrl)pannello.Controls.Find(SeedInstrument.ToString(), true).Single();
                // the caption is white text on the tile
                var caption = tile.Controls.Find("wt_caption", false).Single();
                Assert.Equal("MBT-2 line 1", caption.Text);
                var bmp = new Bitmap(caption.Width, caption.Height);
                caption.DrawToBitmap(bmp, new Rectangle(Point.Empty, caption.Size));
                int bianchi = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == Color.White.ToArgb()) bianchi++;
                Assert.True(bianchi > 20, "caption pixels: " + bianchi);
            }
        }
    }
}
