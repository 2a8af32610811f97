/*
 * Attaches insert, delete and update commands to a wrapped data adapter for whichever backend it
 * holds, checked in the order SQL Server, SQLite, then OLE DB. One constructor lets the provider's
 * command builder generate the statements from the adapter's select command; the other assigns
 * three commands the caller supplies.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.SQLite;

namespace PeltaDex
{
    public class WTCommandBuilder
    {
        private SqlCommandBuilder      _cmd;
        private SQLiteCommandBuilder   _cmdlite;
        private OleDbCommandBuilder    _cmdOleDb;

        /// <summary>
        /// Creating the provider builder on the adapter is what links the two; the fields only keep
        /// the builder alive with this object.
        /// </summary>
        public WTCommandBuilder(WTDataAdapter da)
        {
            if (da.sqlAdapter != null)
                _cmd = new SqlCommandBuilder(da.sqlAdapter);
            else
            {
                if (da.sqliteAdapter != null)
                    _cmdlite = new SQLiteCommandBuilder(da.sqliteAdapter);
                else _cmdOleDb = new OleDbCommandBuilder(da.oleDbDataAdapter);
            }
        }

        /// <summary>
        /// Each command wrapper must hold a command for the same provider as the adapter, because
        /// only that provider's property is read.
        /// </summary>
        public WTCommandBuilder(WTDataAdapter da, WTCommand sqlInsertCommand, WTCommand sqlDeleteCommand, WTCommand sqlUpdateCommand)
        {
            if (da.sqlAdapter != null)
            {
                da.sqlAdapter.InsertCommand = sqlInsertCommand.sqlCommand;
                da.sqlAdapter.DeleteCommand = sqlDeleteCommand.sqlCommand;
                da.sqlAdapter.UpdateCommand = sqlUpdateCommand.sqlCommand;
            }
            else
            {
                if (da.sqliteAdapter != null)
                {
                    da.sqliteAdapter.InsertCommand = sqlInsertCommand.sqliteCommand;
                    da.sqliteAdapter.DeleteCommand = sqlDeleteCommand.sqliteCommand;
                    da.sqliteAdapter.UpdateCommand = sqlUpdateCommand.sqliteCommand;
                }
                else
                {
                    da.oleDbDataAdapter.InsertCommand = sqlInsertCommand.oledbCommand;
                    da.oleDbDataAdapter.DeleteCommand = sqlDeleteCommand.oledbCommand;
                    da.oleDbDataAdapter.UpdateCommand = sqlUpdateCommand.oledbCommand;
                }
            }
        }
    }
}
