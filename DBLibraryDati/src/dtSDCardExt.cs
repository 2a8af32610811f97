/*
 * Reads, for one language, each storage-card file extension with its module id and module
 * description by joining SDCARD_EXT to MODULI_DESCRI, and returns a table keyed by extension.
 */
using System;
using System.Data;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Summary description for dtSDCardExt.
    /// </summary>
    public class dtSDCardExt
    {
        public static string COL_EXT = "ESTENSIONE";
        public static string COL_IDMODULO = "IDMODULO";
        public static string COL_DESCRI = "DESCRI";

        public static DataTable Moduli(DBConnection conn, string sIDLingua)
        {
            DataTable tb = null;

            try
            {
                // Doubling single quotes keeps the language id from closing the quoted literal it
                // is pasted into.
                string sLingua = sIDLingua == null ? null : sIDLingua.Replace("'", "''");
                WTDataAdapter da = new WTDataAdapter("SELECT SDCARD_EXT.IDMODULO, MODULI_DESCRI.DESCRI, SDCARD_EXT.ESTENSIONE FROM MODULI_DESCRI " + (conn.isSql ? "WITH (NOLOCK)" : string.Empty) + " INNER JOIN SDCARD_EXT  " + (conn.isSql ? "WITH (NOLOCK)" : string.Empty) + " ON MODULI_DESCRI.IDMODULO = SDCARD_EXT.IDMODULO  WHERE (MODULI_DESCRI.IDLINGUA = '" + sLingua + "')", conn);
                tb = new DataTable();
                da.Fill(tb);
                // Keying on ESTENSIONE allows lookup with Rows.Find; duplicate extensions make
                // this throw, and the catch then returns null.
                tb.PrimaryKey = new DataColumn[] { tb.Columns[COL_EXT] };
            }
            catch
            {
                tb = null;
            }

            return tb;
        }
    }
}
