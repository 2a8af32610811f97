/*
 * Wraps one database connection whose provider (SQL Server, SQLite or OLE DB) is chosen from the
 * connection string. Calls to close, dispose, open, state and begin-transaction are forwarded to
 * whichever connection exists. The constructor sets exactly one provider field, and most members
 * test the fields in turn to find it. Transactions come back wrapped, so callers can commit or
 * roll back without knowing the provider. For OLE DB files, a compaction routine rewrites the
 * database file in place.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data;

namespace PeltaDex
{
    public class WTConnection : IDisposable
    {
        private SqlConnection       _sqlConn;
        private OleDbConnection     _oleDbConn;
        private SQLiteConnection    _sqliteConn;
        private String              _cnn;


        public WTConnection(string connString)
        {
            _cnn = connString;

            // A leading "SDLocal" marker selects SQLite and is stripped, so "SDLocalData
            // Source=a.db" opens "Data Source=a.db", while connectionString still returns the
            // unstripped text; otherwise any "Provider" keyword selects OLE DB and anything else
            // goes to SqlClient.
            if (connString.StartsWith("SDLocal"))
            {
                _sqliteConn = new SQLiteConnection(connString.Substring("SDLocal".Length));
            }
            else
                if (connString.IndexOf("Provider") >= 0)
                    _oleDbConn = new OleDbConnection(_cnn);
                else
                    _sqlConn = new SqlConnection(connString);
        }

        public String connectionString { get { return _cnn; } }

        public SqlConnection sql { get { return _sqlConn; } }
        public bool isSql { get { return (_sqlConn != null); } }

        public OleDbConnection oleDb { get { return _oleDbConn; } }
        public bool isOleDb { get { return (_oleDbConn != null); } }

        public SQLiteConnection sqlite { get { return _sqliteConn; } }
        public bool isSQLite { get { return (_sqliteConn != null); } }

        public void Close()
        {
            if (_sqlConn != null) _sqlConn.Close();
            else
                if (_sqliteConn != null) _sqliteConn.Close();
                else
                    if (_oleDbConn != null) _oleDbConn.Close();

        }
        public void Dispose()
        {
            if (_sqlConn != null) _sqlConn.Dispose();
            else
                if (_sqliteConn != null) _sqliteConn.Dispose();
                else
                    if (_oleDbConn != null) _oleDbConn.Dispose();
        }

        /// <summary>
        /// Returns null instead of throwing when the transaction cannot start or no connection
        /// exists, so callers must test the result.
        /// </summary>
        public WTTransaction BeginTrans()
        {
            if (_sqlConn != null)
            {
                try
                {
                    return new WTTransaction(_sqlConn.BeginTransaction());
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                if (_sqliteConn != null)
                {
                    try
                    {
                        return new WTTransaction(_sqliteConn.BeginTransaction());
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                else
                {
                    if (_oleDbConn != null)
                    {
                        try
                        {
                            return new WTTransaction(_oleDbConn.BeginTransaction());
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                    else return null;
                }
            }
        }
        /// <summary>
        /// Reports Closed when no provider connection is present.
        /// </summary>
        public ConnectionState State
        {
            get
            {
                if (_sqlConn != null)
                    return _sqlConn.State;
                else
                    if (_sqliteConn != null) return _sqliteConn.State;
                    else
                        if (oleDb != null) return _oleDbConn.State;
            return ConnectionState.Closed;
        }
    }

    /// <summary>
    /// Only a closed connection is opened, so calling this on an open one does nothing.
    /// </summary>
    public void Open()
    {
        if (_sqlConn != null)
        {
            if (_sqlConn.State == ConnectionState.Closed) _sqlConn.Open();
        }
        if (_sqliteConn != null)
        {
            if (_sqliteConn.State == ConnectionState.Closed) _sqliteConn.Open();
        }
        else
            if (_oleDbConn != null)
                if (_oleDbConn.State == ConnectionState.Closed) _oleDbConn.Open();

    }

    /// <summary>
    /// Only OLE DB databases are compacted, and the connection is closed first because the engine
    /// compacts a closed file.
    /// </summary>
    public void CompactDB()
    {
        if (_oleDbConn != null)
        {
            try
            {
                if (_oleDbConn.State == ConnectionState.Open)
                    _oleDbConn.Close();

                JRO.JetEngine jro = new JRO.JetEngineClass();

                // The compacted copy is written to the same folder under a fixed name, made by
                // replacing the file name inside the data source path.
                string sourceFilename = _oleDbConn.DataSource.Replace(System.IO.Path.GetFileName(_oleDbConn.DataSource), "CSDAlnotia.tnet");
                jro.CompactDatabase("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + _oleDbConn.DataSource + ";Jet OLEDB:Database Password=<DB_PASSWORD>", "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sourceFilename + ";Jet OLEDB:Database Password=<DB_PASSWORD>");

                // The original file is deleted and the compacted copy moved into its place; any
                // exception from these steps is caught and ignored.
                System.IO.File.Delete(_oleDbConn.DataSource);
                System.IO.File.Move(sourceFilename, _oleDbConn.DataSource);
            }
            catch { }
        }
    }
}
}
