/*
 * Reads and edits the SHDATA_CONFIG table, which holds the settings for sharing data with an
 * Access or SQL database. An instance loads the table into a DataTable through an adapter, lets
 * callers add rows or revert edits on that table, and writes it back with Save. Save reuses the
 * adapter built by the last Load, so Load must come first, and only Load(false) gives that adapter
 * its insert and update commands. The static methods each open their own short-lived connection
 * from a connection string to read the enable flag, read the stored connection string, or test
 * that a connection opens.
 */
using DBLibrary.Connessione;
using System;
using System.Data;
using PeltaDex;

namespace DBLibrary.Dati
{
    public class dtDBShareConfig
    {
        #region CONSTANT VALUES
        //DB ACCESS
        public const string DB_ACCESS = "A";

        //DB SQL
        public const string DB_SQL = "S";
        
        /// <summary>
        /// These names serve as the DataTable column names that AddEmptyRow writes and as the
        /// source columns the insert and update parameters take their values from, so they must
        /// match the table's real columns.
        /// </summary>
        public const string COL_IDSHDATA = "IDSHDATA"; //ID
        public const string COL_SHDATA_ENAB = "SHDATA_ENAB"; //ABILITATO
        public const string COL_SHDATA_TIPO = "SHDATA_TIPO"; //TIPO DB (ACCESS o SQL)
        public const string COL_SHDATA_CONN = "SHDATA_CONN"; //CONN STRING SOLO SQL
        public const string COL_SHDATA_DBPATH = "SHDATA_DBPATH"; //PATH DB ACCCESS
        public const string COL_SHDATA_DBNAME = "SHDATA_DBNAME"; //NAME DB ACCESS
        #endregion

        #region Query
        private const string SEL = "SELECT * FROM SHDATA_CONFIG;";
        private const string INS = @"INSERT INTO SHDATA_CONFIG (IDSHDATA,SHDATA_ENAB,SHDATA_TIPO,SHDATA_CONN,SHDATA_DBPATH,SHDATA_DBNAME) VALUES(@IDSHDATA,@SHDATA_ENAB,@SHDATA_TIPO,@SHDATA_CONN,@SHDATA_DBPATH,@SHDATA_DBNAME)";
        private const string UPD = @"UPDATE SHDATA_CONFIG SET SHDATA_ENAB=@SHDATA_ENAB,SHDATA_TIPO = @SHDATA_TIPO, SHDATA_CONN = @SHDATA_CONN, SHDATA_DBPATH = @SHDATA_DBPATH, SHDATA_DBNAME = @SHDATA_DBNAME WHERE IDSHDATA = @IDSHDATA ";
        private const string DEL = @"DELETE FROM SHDATA_CONFIG WHERE IDSHDATA = @IDSHDATA ";

        /// <summary>
        /// TOP 1 without ORDER BY reads whichever row the database returns first, so with several
        /// configuration rows the value comes from an unspecified one.
        /// </summary>
        private const string SEL_ENABLE = "SELECT TOP 1 SHDATA_ENAB FROM SHDATA_CONFIG;";
        private const string SEL_CONNSTRING = "SELECT TOP 1 SHDATA_CONN FROM SHDATA_CONFIG;";
        #endregion

        /// <summary>
        /// State shared by Load, Save, Undo and AddEmptyRow: a private connection, the adapter from
        /// the last Load, and the table it filled; _dt stays null until the first Load.
        /// </summary>
        DBLibrary.Connessione.DBConnection _conn;
        WTDataAdapter _da;
        DataTable _dt;

        public dtDBShareConfig(DBLibrary.Connessione.DBConnection conn)
        {
            // Only the connection string is taken from the argument, so this class opens and
            // closes a connection of its own rather than the caller's.
            _conn = new DBLibrary.Connessione.DBConnection(conn.connectionString); 
        }

        public DataTable GetData
        {
            get {

                return _dt;
            }
        }
        public bool Load(bool bReadOnly)
        {
            bool bRet = false;
            if (_conn != null)
            {
                // Open sits outside the try, so a failure to connect propagates to the caller
                // instead of returning false.
                if (_conn.State != System.Data.ConnectionState.Open)
                {
                    _conn.Open();
                }
                try
                {
                    // Clearing an existing table keeps the same DataTable instance that GetData
                    // returned earlier, so a reference a caller already holds sees the reloaded
                    // rows.
                    if (_dt == null)
                    {
                        _dt = new DataTable();
                    }
                    else
                    {
                        _dt.Clear();
                    }
                    _da = new WTDataAdapter(SEL, _conn);

                    // With bReadOnly true only the select is set, so a later Save has no insert or
                    // update command to write rows with.
                    if (!bReadOnly)
                    {

                        //INSERT CONFIGURATION

                        WTCommand cmdIns = new WTCommand(INS, _conn);
                        // Each parameter is bound to a source column, so the adapter fills it from
                        // the matching field of each row it writes; the declared VarChar sizes are
                        // 1 for TIPO, 50 for DBNAME and 500 for DBPATH and CONN.
                        cmdIns.AddParameter("@IDSHDATA", SqlDbType.UniqueIdentifier, 16, COL_IDSHDATA);
                        cmdIns.AddParameter("@SHDATA_ENAB", SqlDbType.Bit, 1, COL_SHDATA_ENAB);
                        cmdIns.AddParameter("@SHDATA_TIPO", SqlDbType.VarChar, 1, COL_SHDATA_TIPO);
                        cmdIns.AddParameter("@SHDATA_DBNAME", SqlDbType.VarChar, 50, COL_SHDATA_DBNAME);
                        cmdIns.AddParameter("@SHDATA_DBPATH", SqlDbType.VarChar, 500, COL_SHDATA_DBPATH);
                        cmdIns.AddParameter("@SHDATA_CONN", SqlDbType.VarChar, 500, COL_SHDATA_CONN);
                        _da.SetInsertCommand(cmdIns);

                        //UPDATE CONFIGURATION
                        WTCommand cmdUpd = new WTCommand(UPD, _conn);
                        cmdUpd.AddParameter("@IDSHDATA", SqlDbType.UniqueIdentifier, 16, COL_IDSHDATA);
                        cmdUpd.AddParameter("@SHDATA_ENAB", SqlDbType.Bit, 1, COL_SHDATA_ENAB);
                        cmdUpd.AddParameter("@SHDATA_TIPO", SqlDbType.VarChar, 1, COL_SHDATA_TIPO);
                        cmdUpd.AddParameter("@SHDATA_DBNAME", SqlDbType.VarChar, 50, COL_SHDATA_DBNAME);
                        cmdUpd.AddParameter("@SHDATA_DBPATH", SqlDbType.VarChar, 500, COL_SHDATA_DBPATH);
                        cmdUpd.AddParameter("@SHDATA_CONN", SqlDbType.VarChar, 500, COL_SHDATA_CONN);
                        _da.SetUpdateCommand(cmdUpd);
                    }
                    _da.Fill(_dt);

                    bRet = true;

                }
                catch
                {
                    bRet = false;
                }
                // Reached after both success and a caught failure, so the connection is closed
                // whether Fill worked or not.
                _conn.Close();
            }
            return bRet;
        }

        public bool Undo()
        {
            bool bRet = false;
            try
            {
                if (_dt != null)
                {
                    // Drops rows added and reverts edits made since the table last accepted its
                    // changes, including rows from AddEmptyRow; with no table loaded the method
                    // returns false.
                    _dt.RejectChanges();
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet; 
        }
        public bool Save()
        {
            bool bRet = false;
            if (_conn != null)
            {
                if (_conn.State != System.Data.ConnectionState.Open)
                {
                    _conn.Open();
                }
                try
                {

                    // _da comes from the last Load; if Load was never called it is null, the call
                    // throws, and Save returns false.
                    _da.update(_dt);
                    bRet = true;
                }
                catch
                {
                    bRet = false;
                }
                _conn.Close();
            }
            return bRet;
        }
        public bool AddEmptyRow(string sPath,string sName,string sTipo)
        {
            bool bRet = false;
            try
            {
                if (_dt != null)
                {
                    DataRow dr = _dt.NewRow();
                    dr.BeginEdit();
                    // Each new row gets a fresh Guid as key, starts disabled with an empty
                    // connection string, and stays only in memory until Save; the type column
                    // takes a one-character code such as DB_ACCESS or DB_SQL.
                    dr[COL_IDSHDATA] = Guid.NewGuid();
                    dr[COL_SHDATA_ENAB] = false;
                    dr[COL_SHDATA_CONN] = string.Empty;
                    dr[COL_SHDATA_DBNAME] = sName;
                    dr[COL_SHDATA_DBPATH] = sPath;
                    dr[COL_SHDATA_TIPO] = sTipo;
                    dr.EndEdit();
                    _dt.Rows.Add(dr);
                    bRet = true;

                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        public static bool GetEnabledDBSharing(string sConn)
        {
            bool bRet = false;
            DBConnection conn = null;
            try
            {
                conn = new DBConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                WTCommand cmd = new WTCommand(SEL_ENABLE, conn);
                // A null result leaves false; any value that is not a boxed bool fails the cast,
                // and the catch also yields false.
                object o = cmd.ExecuteScalar();
                if (o != null)
                {
                    bRet = (bool)o;
                }
                conn.Close();
            }
            catch
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return bRet;
        }
        public static string GetConnstringDBSharing(string sConn)
        {
            string sRet = string.Empty;
            DBConnection conn = null;
            try
            {
                conn = new DBConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                WTCommand cmd = new WTCommand(SEL_CONNSTRING, conn);
                // A null result or any failure leaves the empty string, so callers cannot tell a
                // missing value from an error.
                object o = cmd.ExecuteScalar();
                if (o != null)
                {
                    sRet = o.ToString();
                }
                conn.Close();
            }
            catch
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return sRet;
        }

        public static bool ConnToDBSharing(string sConn)
        {
            bool bRet = false;
            try
            {
                // Only checks that a connection opens with sConn; nothing is queried, and any
                // exception gives false.
                DBConnection conn = new DBConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                conn.Close();
                bRet = true;
            }
            catch
            {

            }
            return bRet;
        }
    }
}
