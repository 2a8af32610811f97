/*
 * Wraps one ADO.NET data adapter and forwards calls to it. The constructor picks SQL Server,
 * SQLite or OLE DB from the first connection the WTConnection carries, and every method tests them
 * in that same order. Callers set commands, a transaction or a connection from the WT wrapper
 * types on the inner adapter, then fill or save. For SQL Server and SQLite, fill and update open
 * the connection themselves. Outside a transaction they retry a failed call up to
 * WTCostanti.DB_MAXNR_ATTEMPTS times, pausing 2.01 seconds between attempts and rethrowing the
 * last error; update(DataTable) retries for OLE DB as well. A separate slot keeps one copy of a
 * table or data set that the caller can restore later.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Data.OleDb;
using System.Threading;

namespace PeltaDex
{
    /// <summary>
    /// The constructor sets exactly one of the three adapter fields, and no method assigns them
    /// afterwards, so each branch test below picks the same provider for the life of the object.
    /// </summary>
    public class WTDataAdapter
    {
        /// <summary>
        /// SQL Server adapter, built only when xConn.sql is non-null; when set it takes precedence
        /// over the other two in every method.
        /// </summary>
        SqlDataAdapter _da;
        /// <summary>
        /// SQLite adapter, built only when xConn.sql is null and xConn.sqlite is not.
        /// </summary>
        SQLiteDataAdapter _dalite;
        /// <summary>
        /// OLE DB adapter, built whenever neither of the other two connections is present.
        /// </summary>
        OleDbDataAdapter _daOleDb;

        /// <summary>
        /// Holds at most one snapshot, always under key 0, taken and restored by the caller.
        /// </summary>
        private Hashtable _DataBackup = new Hashtable();

        /// <summary>
        /// The query text becomes the SelectCommand of the new adapter. That adapter is bound to
        /// the first non-null member of xConn in the order sql, sqlite, oleDb. If sql and sqlite
        /// are both null, an OLE DB adapter is built even when oleDb is null as well.
        /// </summary>
        public WTDataAdapter(string queryString, WTConnection xConn)
        {
            if (xConn.sql != null)
            {
                _da = new SqlDataAdapter(queryString, xConn.sql);
                // A SqlCommand CommandTimeout of 0 lets the select run with no time limit. The
                // SQLite branch gets the same zero setting, and the OLE DB branch keeps its
                // provider default.
                _da.SelectCommand.CommandTimeout = 0;
               
            }
            else if (xConn.sqlite != null)
            {

                _dalite = new SQLiteDataAdapter(queryString, xConn.sqlite);
                _dalite.SelectCommand.CommandTimeout = 0;
              
            }
            else
            {
                _daOleDb = new OleDbDataAdapter(queryString, xConn.oleDb);
            }
        }

        /// <summary>
        /// These three getters return the inner adapters as they are; only the one matching the
        /// connection type is non-null, so a caller using provider-specific members must check
        /// which one it got.
        /// </summary>
        public SqlDataAdapter sqlAdapter
        {
            get { return _da; }
        }

        public SQLiteDataAdapter sqliteAdapter
        {
            get { return _dalite; }
        }

        public OleDbDataAdapter oleDbDataAdapter
        {
            get { return _daOleDb; }
        }


        /// <summary>
        /// Each Set*Command method assigns the member of comm that matches this adapter's provider
        /// and ignores the other two, so comm must come from the same kind of connection. The
        /// insert, update and delete commands set here are the ones update later inspects for an
        /// enlisted transaction.
        /// </summary>
        public void SetInsertCommand(WTCommand comm)
        {
            if (_da != null)
                _da.InsertCommand = comm.sqlCommand;
            else if (_dalite != null)
                _dalite.InsertCommand = comm.sqliteCommand;
            else
                if (_daOleDb != null)
                    _daOleDb.InsertCommand = comm.oledbCommand;
        }

        public void SetDeleteCommand(WTCommand comm)
        {
            if (_da != null)
                _da.DeleteCommand = comm.sqlCommand;
            else if (_dalite != null)
                _dalite.DeleteCommand = comm.sqliteCommand;

            else
                if (_daOleDb != null)
                    _daOleDb.DeleteCommand = comm.oledbCommand;
        }

        public void SetUpdateCommand(WTCommand comm)
        {
            if (_da != null)
                _da.UpdateCommand = comm.sqlCommand;
            else if (_dalite != null)
                _dalite.UpdateCommand = comm.sqliteCommand;

            else
                if (_daOleDb != null)
                    _daOleDb.UpdateCommand = comm.oledbCommand;
        }

        /// <summary>
        /// Only the SQL Server branch forces the timeout to 0 on the replacement select; the SQLite
        /// and OLE DB selects keep whatever timeout comm already had.
        /// </summary>
        public void SetSelectCommand(WTCommand comm)
        {
            if (_da != null)
            {
                comm.sqlCommand.CommandTimeout = 0;
                _da.SelectCommand = comm.sqlCommand;
            }
            else if (_dalite != null)
                _dalite.SelectCommand = comm.sqliteCommand;

            else
                if (_daOleDb != null)
                    _daOleDb.SelectCommand = comm.oledbCommand;

        }

        /// <summary>
        /// Loads the select result into dt. For SQL Server and SQLite the connection is opened
        /// first if needed and left open afterwards, because DbDataAdapter.Fill closes only
        /// connections it opened itself. OLE DB makes one attempt and lets Fill open and close the
        /// connection.
        /// </summary>
        public void Fill(DataTable dt)
        {
            // This outer catch passes every exception on to the caller, including an OLE DB
            // failure. When all attempts fail, the last error is thrown, so callers can detect
            // failure.
            try
            {
                if (_da != null)
                {
                    // xi counts failed attempts and xsukses ends the loop, so with a limit of M at
                    // most M attempts run. A limit of zero or less skips the loop entirely, and
                    // the method returns with nothing loaded and no error.
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            // A retry fills the same dt again, so rows loaded before an error stay
                            // in it; the next Fill appends rows, or merges them by key where dt
                            // has a primary key.
                            if (_da.SelectCommand.Connection.State != ConnectionState.Open)
                                _da.SelectCommand.Connection.Open();
                            // If Open returned without reaching the Open state, Fill is skipped
                            // but the attempt still counts as a success, so dt can come back
                            // unchanged with no exception.
                            if (_da.SelectCommand.Connection.State == ConnectionState.Open )
                                _da.Fill(dt);
                            xsukses = true;
                        }
                        catch (System.Data.SqlClient.SqlException xe2)
                        {
                            // Each catch does the same thing: it counts the failure and, while
                            // attempts remain, waits 2 seconds and 10 milliseconds on an
                            // AutoResetEvent that nothing signals, which acts as a plain sleep.
                            // The last failure is rethrown with its stack trace. Example: with a
                            // limit of 3, two pauses of 2.01 s come before the third error is
                            // rethrown.
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                }
                else if (_dalite != null)
                {
                    // The SQLite branch mirrors the SQL Server one, with SQLiteException in place
                    // of SqlException. All three catches act alike, so every exception type gets
                    // the same retries.
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_dalite.SelectCommand.Connection.State != ConnectionState.Open)
                                _dalite.SelectCommand.Connection.Open();
                            if (_dalite.SelectCommand.Connection.State == ConnectionState.Open)
                                _dalite.Fill(dt);
                            xsukses = true;
                        }
                        catch (System.Data.SQLite.SQLiteException xe2)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                }
                else
                {
                    // OLE DB gets neither the open step nor the retry loop, so any error goes
                    // straight to the outer catch.
                    _daOleDb.Fill(dt);
                }
            }
            catch (Exception)
            {
               throw;
            }
        }

        /// <summary>
        /// Same retry scheme as Fill(DataTable). Unlike that overload, there is no outer catch
        /// here: OLE DB errors reach the caller at once, and SQL Server and SQLite failures reach
        /// it after 30 attempts.
        /// </summary>
        public void Fill(DataSet ds)
        {
            // Same branch order, open step and loop as Fill(DataTable);
            // DbDataAdapter.Fill(DataSet) loads the result into the data set's default table
            // mapping and creates that table if it is missing.
            if (_da != null)
            {
                int xi = 0;
                bool xsukses = false;
                while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                {
                    try
                    {
                        if (_da.SelectCommand.Connection.State != ConnectionState.Open)
                                 _da.SelectCommand.Connection.Open();
                        // A retry fills ds again, so tables and rows created by an earlier failed
                        // attempt remain in it.
                        if (_da.SelectCommand.Connection.State == ConnectionState.Open)
                            _da.Fill(ds);
                        xsukses = true;
                    }
                    catch (System.Data.SqlClient.SqlException xe2)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (System.Data.DBConcurrencyException xe1)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (Exception xe)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                }
            }
            else if (_dalite != null)
            {
                int xi = 0;
                bool xsukses = false;
                while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                {
                    try
                    {
                        if (_dalite.SelectCommand.Connection.State != ConnectionState.Open)
                            _dalite.SelectCommand.Connection.Open();
                        if (_dalite.SelectCommand.Connection.State == ConnectionState.Open)
                            _dalite.Fill(ds);
                        xsukses = true;
                    }
                    catch (System.Data.SQLite.SQLiteException xe2)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (System.Data.DBConcurrencyException xe1)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (Exception xe)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                }
            }
            else
            {
                // A single attempt: any OLE DB error leaves this method at once.
                _daOleDb.Fill(ds);
            }
        }

        /// <summary>
        /// Fills, or creates, the table named sNameDataTable inside ds instead of the default one.
        /// It uses the same open step, attempt limit and 2.01 s pause as the other overloads, while
        /// OLE DB again gets one attempt. Repeated calls with the same name add to that table
        /// rather than replacing it.
        /// </summary>
        public void Fill(DataSet ds, string sNameDataTable)
        {
            if (_da != null)
            {
                int xi = 0;
                bool xsukses = false;
                while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                {
                    try
                    {
                        if (_da.SelectCommand.Connection.State != ConnectionState.Open)
                                 _da.SelectCommand.Connection.Open();
                            if (_da.SelectCommand.Connection.State == ConnectionState.Open)
                                _da.Fill(ds, sNameDataTable);
                        xsukses = true;
                    }
                    catch (System.Data.SqlClient.SqlException xe2)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (System.Data.DBConcurrencyException xe1)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (Exception xe)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                }
            }
            else if (_dalite != null)
            {
                int xi = 0;
                bool xsukses = false;
                while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                {
                    try
                    {
                        if (_dalite.SelectCommand.Connection.State != ConnectionState.Open)
                            _dalite.SelectCommand.Connection.Open();
                        if (_dalite.SelectCommand.Connection.State == ConnectionState.Open)
                            _dalite.Fill(ds, sNameDataTable);
                        xsukses = true;
                    }
                    catch (System.Data.SQLite.SQLiteException xe2)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (System.Data.DBConcurrencyException xe1)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                    catch (Exception xe)
                    {
                        xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                    }
                }
            }
            else
            {
                _daOleDb.Fill(ds, sNameDataTable);
            }
        }

        /// <summary>
        /// Disposes only the adapter in use, not the connection. The class declares no interface,
        /// so it cannot sit in a using statement, and callers must call this method themselves.
        /// </summary>
        public void Dispose()
        {
            if (_da != null)
                _da.Dispose();
            else if (_dalite != null)
                _dalite.Dispose();

            else
                _daOleDb.Dispose();
        }

        /// <summary>
        /// Saves the pending changes in ds. If any insert, update or delete command is enlisted in
        /// a transaction, a single attempt is made and errors reach the caller. Otherwise the save
        /// is retried up to 30 times, and the last failure reaches the caller.
        /// </summary>
        public int update(DataSet ds)
        {
            if (_da != null)
            {
                // A command counts as enlisted when it is set and its Transaction is non-null,
                // which is what SetTransaction does to every command already present. Inside a
                // transaction there is no retry: the first error reaches the caller, and commit or
                // rollback is left to the code holding the transaction.
                if ((_da.InsertCommand != null && _da.InsertCommand.Transaction != null) | (_da.UpdateCommand != null && _da.UpdateCommand.Transaction != null) | (_da.DeleteCommand != null && _da.DeleteCommand.Transaction != null))
                {
                    // Only UpdateCommand's connection is opened explicitly; without it,
                    // DbDataAdapter.Update opens and closes the connection for the insert and
                    // delete commands on its own. If the connection is still not open after Open,
                    // the method returns 0 without saving anything.
                    if (_da.UpdateCommand != null)
                    {
                        if (_da.UpdateCommand.Connection.State != ConnectionState.Open)
                            _da.UpdateCommand.Connection.Open();
                        if (_da.UpdateCommand.Connection.State == ConnectionState.Open)
                        {
                            return _da.Update(ds);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        return _da.Update(ds);
                    }
                }
                else
                {
                    // xupdate is assigned only when Update returns, so the value returned is the
                    // row count of the attempt that got through, never one from a failed attempt.
                    int xupdate = 0;
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_da.UpdateCommand != null)
                            {
                                if (_da.UpdateCommand.Connection.State != ConnectionState.Open)
                                    _da.UpdateCommand.Connection.Open();
                                if (_da.UpdateCommand.Connection.State == ConnectionState.Open)
                                    xupdate = _da.Update(ds);
                                else
                                    xupdate = 0;
                            }
                            else
                            {
                                xupdate = _da.Update(ds);
                            }
                            xsukses = true;
                        }
                        catch (System.Data.SqlClient.SqlException xe2)
                        {
                            // Example of a partial save: with 10 pending rows, a first attempt
                            // that saves 4 and then fails leaves those 4 accepted, so the next
                            // attempt sends the other 6 and returns 6. A DBConcurrencyException,
                            // raised when an update or delete affects no row, leaves that row
                            // pending, so later attempts send it again.
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                    // This is the count from the successful attempt.
                    return xupdate;
                }
            }
            else if (_dalite != null)
            {
                // The SQLite save uses the same transaction test and the same split between a
                // single attempt and the retry loop as SQL Server.
                if ((_dalite.InsertCommand != null && _dalite.InsertCommand.Transaction != null) | (_dalite.UpdateCommand != null && _dalite.UpdateCommand.Transaction != null) | (_dalite.DeleteCommand != null && _dalite.DeleteCommand.Transaction != null))
                {
                    if (_dalite.UpdateCommand != null)
                    {
                        if (_dalite.UpdateCommand.Connection.State != ConnectionState.Open)
                            _dalite.UpdateCommand.Connection.Open();
                        if (_dalite.UpdateCommand.Connection.State == ConnectionState.Open)
                        {
                            return _dalite.Update(ds);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        return _dalite.Update(ds);
                    }
                }
                else
                {
                    int xupdate = 0;
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_dalite.UpdateCommand != null)
                            {
                                if (_dalite.UpdateCommand.Connection.State != ConnectionState.Open)
                                    _dalite.UpdateCommand.Connection.Open();
                                if (_dalite.UpdateCommand.Connection.State == ConnectionState.Open)
                                    xupdate = _dalite.Update(ds);
                                else
                                    xupdate = 0;
                            }
                            else
                            {
                                xupdate = _dalite.Update(ds);
                            }
                            xsukses = true;
                        }
                        catch (System.Data.SQLite.SQLiteException xe2)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                    return xupdate;
                }
            }
            else
            {
                // OLE DB saves a data set with one plain Update call: no transaction test, no open
                // step and no retry.
                return _daOleDb.Update(ds);
            }
        }

        /// <summary>
        /// Saves a single table. When no command is enlisted in a transaction, a failed attempt is
        /// retried on dt itself, so only the rows still pending are sent again, and the last error
        /// reaches the caller. All three providers retry here, OLE DB included.
        /// </summary>
        public int update(DataTable dt)
        {
            if (_da != null)
            {
                // Same transaction test as update(DataSet): any enlisted insert, update or delete
                // command means one attempt, with errors passed straight out.
                if ((_da.InsertCommand != null && _da.InsertCommand.Transaction != null) | (_da.UpdateCommand != null && _da.UpdateCommand.Transaction != null) | (_da.DeleteCommand != null && _da.DeleteCommand.Transaction != null))
                {
                    if (_da.UpdateCommand != null)
                    {
                        if (_da.UpdateCommand.Connection.State != ConnectionState.Open)
                            _da.UpdateCommand.Connection.Open();
                        if (_da.UpdateCommand.Connection.State == ConnectionState.Open)
                        {
                            return _da.Update(dt);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        return _da.Update(dt);
                    }
                }
                else
                {
                    int xupdate = 0;
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_da.UpdateCommand != null)
                            {
                                // A failed attempt may already have saved and accepted changes
                                // on some rows, so a retry sends only the rows of dt still pending.
                                if (_da.UpdateCommand.Connection.State != ConnectionState.Open)
                                    _da.UpdateCommand.Connection.Open();
                                if (_da.UpdateCommand.Connection.State == ConnectionState.Open)
                                    xupdate = _da.Update(dt);
                                else
                                    xupdate = 0;
                                
                            }
                            else
                            {
                                // Without an UpdateCommand there is no explicit open;
                                // DbDataAdapter.Update opens and closes the connection for the
                                // insert and delete commands it runs.
                                xupdate = _da.Update(dt);
                            }
                            xsukses = true;
                        }
                        catch (System.Data.SqlClient.SqlException xe2)
                        {
                            xi ++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                    // After a partial failure, this count covers only the rows that were still
                    // pending at the successful attempt.
                    return xupdate;
                }
            }
            else if (_dalite != null)
            {
                if ((_dalite.InsertCommand != null && _dalite.InsertCommand.Transaction != null) | (_dalite.UpdateCommand != null && _dalite.UpdateCommand.Transaction != null) | (_dalite.DeleteCommand != null && _dalite.DeleteCommand.Transaction != null))
                {
                    if (_dalite.UpdateCommand != null)
                    {
                        if (_dalite.UpdateCommand.Connection.State != ConnectionState.Open)
                            _dalite.UpdateCommand.Connection.Open();
                        if (_dalite.UpdateCommand.Connection.State == ConnectionState.Open)
                        {
                            return _dalite.Update(dt);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        return _dalite.Update(dt);
                    }
                }
                else
                {
                    int xupdate = 0;
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_dalite.UpdateCommand != null)
                            {
                                if (_dalite.UpdateCommand.Connection.State != ConnectionState.Open)
                                    _dalite.UpdateCommand.Connection.Open();
                                if (_dalite.UpdateCommand.Connection.State == ConnectionState.Open)
                                    xupdate = _dalite.Update(dt);
                                else
                                    xupdate = 0;

                            }
                            else
                            {
                                xupdate = _dalite.Update(dt);
                            }
                            xsukses = true;
                        }
                        catch (System.Data.SQLite.SQLiteException xe2)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                    return xupdate;
                }
            }
            else
            {
                // Unlike update(DataSet), the OLE DB branch here repeats the full SQL Server
                // logic, so an enlisted OLE DB command also means a single attempt.
                if ((_daOleDb.InsertCommand != null && _daOleDb.InsertCommand.Transaction != null) | (_daOleDb.UpdateCommand != null && _daOleDb.UpdateCommand.Transaction != null) | (_daOleDb.DeleteCommand != null && _daOleDb.DeleteCommand.Transaction != null))
                {
                    if (_daOleDb.UpdateCommand != null)
                    {
                        if (_daOleDb.UpdateCommand.Connection.State != ConnectionState.Open)
                            _daOleDb.UpdateCommand.Connection.Open();
                        if (_daOleDb.UpdateCommand.Connection.State == ConnectionState.Open)
                        {
                            return _daOleDb.Update(dt);
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        return _daOleDb.Update(dt);
                    }
                }
                else
                {
                    // Outside a transaction, a data table saved through OLE DB gets the same
                    // attempt limit and 2.01 s pause as the other two providers.
                    int xupdate = 0;
                    int xi = 0;
                    bool xsukses = false;
                    while (xsukses == false && xi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_daOleDb.UpdateCommand != null)
                            {
                                if (_daOleDb.UpdateCommand.Connection.State != ConnectionState.Open)
                                    _daOleDb.UpdateCommand.Connection.Open();
                                if (_daOleDb.UpdateCommand.Connection.State == ConnectionState.Open)
                                    xupdate = _daOleDb.Update(dt);
                                else
                                    xupdate = 0;
                            }
                            else
                            {
                                xupdate = _daOleDb.Update(dt);
                            }
                            xsukses = true;
                        }
                        catch (System.Data.SqlClient.SqlException xe2)
                        {
                            // An OLE DB failure is not a SqlException, so the general Exception
                            // catch below handles it, with the same count, pause and rethrow.
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (System.Data.DBConcurrencyException xe1)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                        catch (Exception xe)
                        {
                            xi++; if (xi < WTCostanti.DB_MAXNR_ATTEMPTS) { System.Threading.AutoResetEvent autoEvent = new System.Threading.AutoResetEvent(false); System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 2, 10); autoEvent.WaitOne(timeSpan, false); } else throw;
                        }
                    }
                    return xupdate;
                }
            }
        }

        /// <summary>
        /// Replaces only the text of the current SelectCommand. Parameters already added through
        /// AddSelectParameter stay attached, and so does the timeout set earlier.
        /// </summary>
        public void SetCommandText(string cmd)
        {
            if (_da != null)
                _da.SelectCommand.CommandText = cmd;
            else if (_dalite != null)
                _dalite.SelectCommand.CommandText = cmd;

            else
                _daOleDb.SelectCommand.CommandText = cmd;
        }

        /// <summary>
        /// Adds a named parameter to the select and sets its value. The type is always given as a
        /// SqlDbType, and the SQLite and OLE DB branches translate it into their own type enums.
        /// </summary>
        public void AddSelectParameter(string name, SqlDbType type, object v)
        {
            if (_da != null)
            {
                // The parameter is added first and then looked up by name to set its value.
                _da.SelectCommand.Parameters.Add(name, type);
                _da.SelectCommand.Parameters[name].Value = v;
            }
            else if (_dalite != null)
            {
                // Any SqlDbType without a case, such as Bit or Float, keeps the DbType.String
                // default. Example: AddSelectParameter("@id", SqlDbType.Int, 5) adds a
                // DbType.Int64 parameter with value 5.
                DbType xdbType=DbType.String;
                switch (type)
                {
                    case SqlDbType.Char:
                       xdbType=DbType.String;
                       break;
                   case SqlDbType.DateTime :
                       xdbType=DbType.Date;
                       break;
                   case SqlDbType.Int :
                       xdbType=DbType.Int64;
                       break;
                   case SqlDbType.UniqueIdentifier :
                       xdbType= DbType.Guid;
                       break;
                   case SqlDbType.VarChar :
                     xdbType=DbType.String;
                       break;
               }
                _dalite.SelectCommand.Parameters.Add(name, xdbType);
                _dalite.SelectCommand.Parameters[name].Value = v;
            }

            else
            {
                // Types without a case, and listed types with an empty body such as NVarChar or
                // Money, keep the VarChar default. Int widens to BigInt here, as it widens to
                // Int64 for SQLite.
                System.Data.OleDb.OleDbType xtype = OleDbType.VarChar;
                switch (type)
                {
                    case SqlDbType.Bit: xtype = OleDbType.Boolean; break;
                    case SqlDbType.Int: xtype = OleDbType.BigInt; break;
                    case SqlDbType.BigInt: xtype = OleDbType.BigInt; break;
                    case SqlDbType.Float: xtype = OleDbType.Double; break;
                    case SqlDbType.Real: xtype = OleDbType.Single; break;
                    case SqlDbType.Decimal: xtype = OleDbType.Decimal; break;
                    case SqlDbType.Char: xtype = OleDbType.VarChar; break;
                    case SqlDbType.VarChar: xtype = OleDbType.VarChar; break;
                    case SqlDbType.UniqueIdentifier: xtype = OleDbType.Guid; break;
                    case SqlDbType.DateTime: xtype = OleDbType.Date; break;
                    case SqlDbType.Binary: break;
                    case SqlDbType.Image: break;
                    case SqlDbType.Money: break;
                    case SqlDbType.NChar: break;
                    case SqlDbType.NText: break;
                    case SqlDbType.NVarChar: break;
                }
                _daOleDb.SelectCommand.Parameters.Add(name, xtype);
                _daOleDb.SelectCommand.Parameters[name].Value = v;
            }
        }

        /// <summary>
        /// Gives the select, and whichever of insert, update and delete are already set, the member
        /// of t that matches this provider. A command set afterwards through a Set*Command method
        /// keeps its own transaction, so set the commands before calling this if all must share t.
        /// Once any of those three carries a transaction, update stops retrying.
        /// </summary>
        public void SetTransaction(WTTransaction t)
        {
            if (_da != null)
            {
                _da.SelectCommand.Transaction = t.sql;
                if (_da.InsertCommand != null)
                    _da.InsertCommand.Transaction = t.sql;
                if (_da.UpdateCommand != null)
                    _da.UpdateCommand.Transaction = t.sql;
                if (_da.DeleteCommand != null)
                    _da.DeleteCommand.Transaction = t.sql;
            }
            else if (_dalite != null)
            {
                _dalite.SelectCommand.Transaction = t.sqlite;
                if (_dalite.InsertCommand != null)
                    _dalite.InsertCommand.Transaction = t.sqlite;
                if (_dalite.UpdateCommand != null)
                    _dalite.UpdateCommand.Transaction = t.sqlite;
                if (_dalite.DeleteCommand != null)
                    _dalite.DeleteCommand.Transaction = t.sqlite;
            }

            else
            {
                _daOleDb.SelectCommand.Transaction = t.oleDb;
                if (_daOleDb.InsertCommand != null)
                    _daOleDb.InsertCommand.Transaction = t.oleDb;
                if (_daOleDb.UpdateCommand != null)
                    _daOleDb.UpdateCommand.Transaction = t.oleDb;
                if (_daOleDb.DeleteCommand != null)
                    _daOleDb.DeleteCommand.Transaction = t.oleDb;
            }
        }

        /// <summary>
        /// Moves the select and every command already present onto the matching member of conn.
        /// Like SetTransaction, it touches only commands set before the call.
        /// </summary>
        public void SetConnection(WTConnection conn)
        {
            if (_da != null)
            {
                _da.SelectCommand.Connection = conn.sql;
                if (_da.InsertCommand != null)
                    _da.InsertCommand.Connection = conn.sql;
                if (_da.UpdateCommand != null)
                    _da.UpdateCommand.Connection = conn.sql;
                if (_da.DeleteCommand != null)
                    _da.DeleteCommand.Connection = conn.sql;
            }
            else if (_dalite != null)
            {
                _dalite.SelectCommand.Connection = conn.sqlite;
                if (_dalite.InsertCommand != null)
                    _dalite.InsertCommand.Connection = conn.sqlite;
                if (_dalite.UpdateCommand != null)
                    _dalite.UpdateCommand.Connection = conn.sqlite;
                if (_dalite.DeleteCommand != null)
                    _dalite.DeleteCommand.Connection = conn.sqlite;
            }
            else
            {
                _daOleDb.SelectCommand.Connection = conn.oleDb;
                if (_daOleDb.InsertCommand != null)
                    _daOleDb.InsertCommand.Connection = conn.oleDb;
                if (_daOleDb.UpdateCommand != null)
                    _daOleDb.UpdateCommand.Connection = conn.oleDb;
                if (_daOleDb.DeleteCommand != null)
                    _daOleDb.DeleteCommand.Connection = conn.oleDb;
            }
        }

        /// <summary>
        /// Empties the snapshot slot, after which both Restore overloads return false.
        /// </summary>
        public void DataBackup_Reset()
        {
            _DataBackup.Clear();
        }

        /// <summary>
        /// Clears any earlier snapshot, then stores a copy of dt's schema and rows under key 0, so
        /// later edits to dt do not reach it. A table snapshot replaces a data set snapshot, and
        /// vice versa.
        /// </summary>
        public void DataBackup_Backup(DataTable dt)
        {
            DataBackup_Reset();
            _DataBackup.Add(0, dt.Copy());
        }

        public void DataBackup_Backup(DataSet ds)
        {
            DataBackup_Reset();
            _DataBackup.Add(0, ds.Copy());
        }

        /// <summary>
        /// Replaces the caller's variable with a new copy of the snapshot, so the stored copy stays
        /// intact for further restores; other references to the old table still point at the old
        /// object. If the slot is empty or holds a DataSet, it returns false and leaves dt as it
        /// was: the cast yields null, Copy throws, and the empty catch swallows the error.
        /// </summary>
        public bool DataBackup_Restore(ref DataTable dt)
        {
            bool xret = false;
            if (_DataBackup.Count > 0)
            {
                try
                {
                    dt = (_DataBackup[0] as DataTable).Copy();
                    xret = true;
                }
                catch { }
            }
            return xret;
        }

        /// <summary>
        /// Mirror of the DataTable overload: an empty slot or a table snapshot makes it return
        /// false with ds unchanged; otherwise ds is replaced by a fresh copy of the stored data
        /// set.
        /// </summary>
        public bool DataBackup_Restore(ref DataSet ds)
        {
            bool xret = false;
            if (_DataBackup.Count > 0)
            {
                try
                {
                    ds = (_DataBackup[0] as DataSet).Copy();
                    xret = true;
                }
                catch { }
            }
            return xret;
        }

    }
}
