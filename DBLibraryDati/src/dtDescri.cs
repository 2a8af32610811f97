/*
 * Descriptions of measures in one language (DETTAGLIO_DESCRI). GetDescri takes the ids as the
 * quoted, comma-separated list the callers write ("'id1','id2'") and returns IDDESCRI/DESCRI rows
 * keyed by IDDESCRI, or null when they cannot be read.
 */
using System;
using System.Data;

namespace DBLibrary.Dati
{
    public class dtDescri
    {
        public static DataTable GetDescri(WTConnection conn, string sLingua, string sId)
        {
            try
            {
                string[] ids = sId.Split(',');
                string sIn = string.Empty;
                for (int i = 0; i < ids.Length; i++)
                    sIn += (i > 0 ? ", " : "") + "@ID" + i;

                WTDataAdapter da = new WTDataAdapter("SELECT IDDESCRI, DESCRI FROM DETTAGLIO_DESCRI WHERE IDLINGUA = @IDLINGUA AND IDDESCRI IN (" + sIn + ")", conn);
                da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, sLingua);
                for (int i = 0; i < ids.Length; i++)
                {
                    string s = ids[i].Trim().Trim('\'');
                    Guid g;
                    // Ids that are not GUIDs (numeric ids of the datalogger database) go as text.
                    if (Guid.TryParse(s, out g))
                        da.AddSelectParameter("@ID" + i, SqlDbType.UniqueIdentifier, g);
                    else
                        da.AddSelectParameter("@ID" + i, SqlDbType.VarChar, s);
                }
                DataTable dt = new DataTable("DESCRI");
                da.Fill(dt);
                dt.PrimaryKey = new DataColumn[] { dt.Columns["IDDESCRI"] };
                return dt;
            }
            catch
            {
                return null;
            }
        }
    }
}
