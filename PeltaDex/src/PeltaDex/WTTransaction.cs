/*
 * Wraps a transaction from one of three providers and forwards commit, rollback and dispose to the
 * one supplied. The typed properties expose the underlying transaction and are null for the other
 * two providers.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.SQLite;

namespace PeltaDex
{
    public class WTTransaction
    {
        private         SqlTransaction      _sqlTrans;
        private         OleDbTransaction    _oleDbTrans;
        private         SQLiteTransaction   _sqliteTrans;

        public WTTransaction(SqlTransaction sql) { _sqlTrans = sql; }

        public WTTransaction(OleDbTransaction oledb) { _oleDbTrans = oledb; }

        public WTTransaction(SQLiteTransaction sqlite) { _sqliteTrans = sqlite; }

        /// <summary>
        /// SQL Server and SQLite are checked first; when neither is set, the OLE DB transaction is
        /// used, since each constructor sets exactly one field.
        /// </summary>
        public void Commit()
        {
            if (_sqlTrans != null)
                _sqlTrans.Commit();
            else if (_sqliteTrans != null)
                _sqliteTrans.Commit();
            else
                _oleDbTrans.Commit();

        }
        public void Rollback()
        {
            if (_sqlTrans != null)
                _sqlTrans.Rollback();
            else
                if (_sqliteTrans != null)
                    _sqliteTrans.Rollback();
                else
                    _oleDbTrans.Rollback();

        }
        /// <summary>
        /// Uses the same precedence as Commit and Rollback.
        /// </summary>
        public void Dispose()
        {
            if (_sqlTrans != null)
                _sqlTrans.Dispose();
            else if (_sqliteTrans != null)
                _sqliteTrans.Dispose();
            else
                _oleDbTrans.Dispose();
        }
        public SqlTransaction sql { get { return _sqlTrans; } }
        public SQLiteTransaction sqlite { get { return _sqliteTrans; } }
        public OleDbTransaction oleDb { get { return _oleDbTrans; } }
    }
}
