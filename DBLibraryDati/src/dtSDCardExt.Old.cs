/*
 * Loads the module descriptions in one language together with their file extensions, keyed by
 * extension for lookups.
 */
namespace DBLibrary.Dati
{
    using DBLibrary.Connessione;
    using System;
    using System.Data;
    using PeltaDex;

    public class dtSDCardExt
    {
        public static string COL_EXT = "ESTENSIONE";
        public static string COL_IDMODULO = "IDMODULO";
        public static string COL_DESCRI = "DESCRI";

        public static DataTable Moduli(DBConnection conn, string sIDLingua)
        {
            DataTable table = null;
            try
            {
                // Doubles apostrophes so the value stays one SQL literal: "it'" becomes "it''". A
                // null language becomes empty.
                string sLingua = (sIDLingua ?? string.Empty).Replace("'", "''");

                WTDataAdapter adapter = new WTDataAdapter($"SELECT SDCARD_EXT.IDMODULO, MODULI_DESCRI.DESCRI, SDCARD_EXT.ESTENSIONE FROM MODULI_DESCRI {(conn.isSql ? "WITH (NOLOCK)" : string.Empty)} INNER JOIN SDCARD_EXT  {(conn.isSql ? "WITH (NOLOCK)" : string.Empty)} ON MODULI_DESCRI.IDMODULO = SDCARD_EXT.IDMODULO  WHERE (MODULI_DESCRI.IDLINGUA = '{sLingua}')", conn);
                table = new DataTable();

                adapter.Fill(table);

                // Setting the key throws if two rows share an extension; like any failure here,
                // this makes the method return null rather than a partial table.
                DataColumn[] keys = new DataColumn[] { table.Columns[COL_EXT] };
                table.PrimaryKey = keys;
            }
            catch
            {
                table = null;
            }
            return table;
        }
    }
}
