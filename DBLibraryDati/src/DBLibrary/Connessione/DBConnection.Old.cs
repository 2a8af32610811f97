/*
 * Wraps a connection built from a connection string and exposes a login step that returns an error
 * code instead of throwing. A `DBClass` holds at most one `DBConnection`, set by a constructor or
 * replaced by `CreateConnection`. `Login` reads that shared field, so a connection must exist
 * before it is called.
 */
namespace DBLibrary.Connessione
{
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using PeltaDex;

    public class DBConnection : WTConnection
    {
        public DBConnection(string connString) : base(connString)
        {
        }
    }

    /// <summary>
    /// Keeps the current connection in `_conn`, which `GetConnection` returns to callers and
    /// `Login` opens.
    /// </summary>
    public class DBClass
    {
        private DBConnection _conn;
        private ArrayList _autorizzazioni = new ArrayList();

        public DBClass()
        {
            this._conn = null;
        }

        public DBClass(string connString)
        {
            this._conn = new DBConnection(connString);
        }

        public DBClass(DBConnection conn)
        {
            this._conn = conn;
        }

        /// <summary>
        /// Returns false instead of throwing when the connection cannot be built; in that case
        /// `_conn` keeps its previous value, because the assignment never runs.
        /// </summary>
        public bool CreateConnection(string connString)
        {
            bool ret = true;
            try
            {
                this._conn = new DBConnection(connString);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        public DBConnection GetConnection()
        {
            return this._conn;
        }

        /// <summary>
        /// Checks run in a fixed order, so an empty name with no connection reports
        /// `LoginNonIndicato`. A null name is not equal to "" and passes the first check.
        /// </summary>
        public ErrorCode Login(string sLoginName, string sLoginPsw)
        {
            if (sLoginName == "")
            {
                return ErrorCode.LoginNonIndicato;
            }
            if (this._conn == null)
            {
                return ErrorCode.ConnessioneNonInizializzata;
            }
            try
            {
                // Opens the connection only when it is not already open, so repeated logins reuse
                // it; any exception from `Open` becomes `ConnessioneNonAperta`.
                if (this._conn.State != ConnectionState.Open)
                {
                    this._conn.Open();
                }
            }
            catch
            {
                return ErrorCode.ConnessioneNonAperta;
            }
            try
            {
                return ErrorCode.Nessuno;
            }
            catch
            {
                return ErrorCode.ErroreGenerico;
            }
        }

        public enum ErrorCode
        {
            Nessuno,
            ConnessioneNonInizializzata,
            LoginNonIndicato,
            ConnessioneNonAperta,
            ErroreGenerico
        }
    }
}
