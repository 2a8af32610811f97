/*
 * Release of the database structure: the single row of DBREL ("yyyy.MM.dd"). DaiRel gives it as
 * text, or an empty string when it cannot be read, from the held connection or, as a static, from
 * a connection string.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtRelease
    {
        private const string SEL = "SELECT DBREL FROM DBREL";

        private DBConnection _conn;

        public dtRelease(DBConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Release del database letta con la connessione dell'oggetto.
        /// </summary>
        public string DaiRel()
        {
            return DaiRel(_conn);
        }

        /// <summary>
        /// Release del database letta con una connessione aperta e chiusa qui.
        /// </summary>
        public static string DaiRel(string sConn)
        {
            WTConnection conn = new WTConnection(sConn);
            try
            {
                return DaiRel(conn);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        private static string DaiRel(WTConnection conn)
        {
            try
            {
                DataTable dt = new DataTable();
                new WTDataAdapter(SEL, conn).Fill(dt);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["DBREL"].ToString();
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
