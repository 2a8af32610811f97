/*
 * Helpers of the data layer. TraduciFormula serves the device copies (dtDispositivo.NodeDevicesUpdate
 * and .ConfigureAndArchive, the instrument panel): a formula names other measures as ID(guid), and when measures are copied
 * to a new device each reference must point at the copy; the map table is keyed by the old detail
 * ID and holds the new one in DettID. DaiDimensioniDB gives the size of the database in MB.
 */
using System;
using System.Data;

namespace DBLibrary.Dati
{
    public class Utilities
    {
        // Pages of 8 KB on SQL Server; page count by page size on SQLite.
        private const string SIZE_SQL = "SELECT SUM(CAST(size AS float)) * 8 / 1024 FROM sys.database_files";
        private const string SIZE_SQLITE = "SELECT CAST(page_count AS REAL) * page_size / 1048576 FROM pragma_page_count(), pragma_page_size()";

        /// <summary>
        /// Sostituisce in sValFormula ogni ID(guid) trovato in dtRel con il DettID corrispondente.
        /// Gli ID non presenti restano invariati; un ID( senza ')' chiude la scansione; un GUID non valido restituisce stringa vuota.
        /// </summary>
        public static string TraduciFormula(string sValFormula, DataTable dtRel)
        {
            string sRet = string.Empty;
            try
            {
                object[] oVals = new object[1];
                int iPosId = sValFormula.IndexOf("ID(");
                while (iPosId >= 0)
                {
                    iPosId += "ID(".Length;
                    int iFine = sValFormula.IndexOf(")", iPosId);
                    if (iFine < 0) break;
                    string sId = sValFormula.Substring(iPosId, iFine - iPosId);
                    oVals[0] = new Guid(sId);
                    DataRow dr = dtRel.Rows.Find(oVals);
                    if (dr != null)
                    {
                        sValFormula = sValFormula.Replace(sId, dr["DettID"].ToString());
                    }
                    iPosId = sValFormula.IndexOf("ID(", iFine);
                }
                sRet = sValFormula;
            }
            catch
            {
                sRet = String.Empty;
            }
            return sRet;
        }

        /// <summary>
        /// Dimensione del database in MB, con due decimali; 0 se non si riesce a leggerla.
        /// </summary>
        public static string DaiDimensioniDB(string sConn)
        {
            double dMB = 0;
            WTConnection conn = new WTConnection(sConn);
            try
            {
                object o = new WTCommand(conn.isSQLite ? SIZE_SQLITE : SIZE_SQL, conn).ExecuteScalar();
                if (o != null && o != DBNull.Value)
                    dMB = Convert.ToDouble(o);
            }
            catch
            {
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
            return dMB.ToString("N2");
        }
    }
}
