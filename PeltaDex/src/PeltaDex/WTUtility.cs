/*
 * Exposes fixed numeric values through static properties and a constant, so other code can compare
 * against them or use them as a limit without repeating the literals.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.SQLite;

namespace PeltaDex
{
    public class WTSQLError
    {
        public WTSQLError() { }
        public static long ERR_KEYDUPLICATE
        {
            get { return 2627; }
        }
        public static long ERR_KEYREQUEST
        {
            get { return 547; }
        }
    }
    public class WTCostanti
    {
        public const int DB_MAXNR_ATTEMPTS = 30;
        public WTCostanti()
        {
        }
    }
}
