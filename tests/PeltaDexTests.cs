/*
 * Exercises WTConnection, WTCommand and WTDataAdapter from PeltaDex: one test on a local SQLite
 * file reached through a connection string with an SDLocal prefix, the rest on the SQL Server
 * named by Standins.SqlConn. The SQL Server tests check how saves, fills and commands behave under
 * repeated failure. A save whose failing row is freed between attempts must complete and leave the
 * caller's table with no pending changes. A save, fill or command that fails on each attempt must
 * end in an exception. NodiClientAdapter and ById build the adapter and the parameterised commands
 * these tests share, and each test closes its connection and removes what it created in a finally
 * block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using PeltaDex;
using Xunit;

namespace AlnoTia.Tests
{
    public class PeltaDexTests
    {
        [Fact]
        public void SDLocalConnectionStringRunsCommandsAndAdapterOnSQLite()
        {
            // The Guid in "N" format (32 hex digits, no hyphens) gives each run its own database
            // file, so parallel or repeated runs never share one.
            string file = Path.Combine(Path.GetTempPath(), "peltadex_" + Guid.NewGuid().ToString("N") + ".db");
            // The SDLocal prefix goes before the usual Data Source part; the test expects it to
            // route commands and the adapter to the SQLite file.
            WTConnection conn = new WTConnection("SDLocalData Source=" + file);
            conn.Open();
            try
            {
                new WTCommand("CREATE TABLE T (ID INTEGER PRIMARY KEY, NOME TEXT)", conn).ExecuteNonQuery();
                WTCommand ins = new WTCommand("INSERT INTO T (ID, NOME) VALUES (@ID, @NOME)", conn);
                // The (object) cast makes the value overload of AddParameter bind here, so 1 is
                // passed as the parameter's value.
                ins.AddParameter("@ID", SqlDbType.Int, 4, (object)1);
                ins.AddParameter("@NOME", SqlDbType.NVarChar, 50, (object)"uno");
                // ExecuteNonQuery is expected to return the affected row count, which is 1 for a
                // single-row insert.
                Assert.Equal(1, ins.ExecuteNonQuery());

                WTDataAdapter da = new WTDataAdapter("SELECT ID, NOME FROM T", conn);
                DataTable dt = new DataTable();
                da.Fill(dt);
                Assert.Equal("uno", dt.Rows[0]["NOME"]);
                // Convert.ToInt64 accepts whatever integer type the provider returns for COUNT(*),
                // so the comparison with 1L does not depend on it.
                Assert.Equal(1L, Convert.ToInt64(new WTCommand("SELECT COUNT(*) FROM T", conn).ExecuteScalar()));
            }
            finally
            {
                // Closing first releases the database file, so File.Delete can remove it.
                conn.Close();
                File.Delete(file);
            }
        }

        /// <summary>An adapter over NODI_CLIENT (one uniqueidentifier key) with insert and update commands, as the data classes build them.</summary>
        static WTDataAdapter NodiClientAdapter(WTConnection c, DataTable dt)
        {
            // WHERE 1 = 0 matches no rows, so Fill gives dt the IDNODO column and nothing else,
            // ready for the test to add rows.
            WTDataAdapter da = new WTDataAdapter("SELECT IDNODO FROM NODI_CLIENT WHERE 1 = 0", c);
            WTCommand ins = new WTCommand("INSERT INTO NODI_CLIENT (IDNODO) VALUES (@IDNODO)", c);
            // Unlike the (object) casts in ById, the plain string selects the overload taking a
            // column name, so each row's IDNODO value feeds the parameter when the adapter saves.
            ins.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
            da.SetInsertCommand(ins);
            // The tests add rows only, so the insert command is the one their saves run; the
            // update command completes the adapter as the data classes set it up.
            WTCommand upd = new WTCommand("UPDATE NODI_CLIENT SET IDNODO = @IDNODO WHERE IDNODO = @IDNODO", c);
            upd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
            da.SetUpdateCommand(upd);
            da.Fill(dt);
            return da;
        }

        static WTCommand ById(string sql, WTConnection c, params Guid[] ids)
        {
            WTCommand cmd = new WTCommand(sql, c);
            for (int i = 0; i < ids.Length; i++)
                cmd.AddParameter("@ID" + i, SqlDbType.UniqueIdentifier, 16, (object)ids[i]);
            return cmd;
        }

        [Fact]
        public void ASaveThatSucceedsOnARetrySavesTheRowsLeftAndAcceptsTheCallersTable()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            // b is taken, so the first attempt saves a and fails on b; b is freed before the retry.
            ById("INSERT INTO NODI_CLIENT (IDNODO) VALUES (@ID0)", c, b).ExecuteNonQuery();
            try
            {
                DataTable dt = new DataTable();
                WTDataAdapter da = NodiClientAdapter(c, dt);
                dt.Rows.Add(a);
                dt.Rows.Add(b);
                // The save runs on another task because it blocks while retrying, and the test
                // must free b meanwhile.
                var save = System.Threading.Tasks.Task.Run(() => da.update(dt));
                // The one-second pause lets the first attempt reach b and fail before b is
                // deleted.
                System.Threading.Thread.Sleep(1000);
                // A second connection does the delete, since c is in use by the save running on
                // the other task.
                WTConnection other = new WTConnection(Standins.SqlConn);
                other.Open();
                ById("DELETE FROM NODI_CLIENT WHERE IDNODO = @ID0", other, b).ExecuteNonQuery();
                other.Close();
                Assert.True(save.Wait(TimeSpan.FromSeconds(20)), "the save was still retrying after 20 s");
                // GetChanges returns null only when no row is left Added, Modified or Deleted, so
                // the save must have accepted every row of dt.
                Assert.Null(dt.GetChanges());
                // With one key column, a count of 2 means a and b each exist once; re-inserting a
                // on the retry would have hit its key again.
                Assert.Equal(2L, Convert.ToInt64(ById("SELECT COUNT(*) FROM NODI_CLIENT WHERE IDNODO IN (@ID0, @ID1)", c, a, b).ExecuteScalar()));
            }
            finally
            {
                ById("DELETE FROM NODI_CLIENT WHERE IDNODO IN (@ID0, @ID1)", c, a, b).ExecuteNonQuery();
                c.Close();
            }
        }

        [Fact]
        public void ASaveThatFailsOnEveryAttemptThrows()
        {
            Guid a = Guid.NewGuid();
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            ById("INSERT INTO NODI_CLIENT (IDNODO) VALUES (@ID0)", c, a).ExecuteNonQuery();
            try
            {
                DataTable dt = new DataTable();
                WTDataAdapter da = NodiClientAdapter(c, dt);
                dt.Rows.Add(a);     // the key is taken: every attempt fails (about a minute of retries)
                Assert.ThrowsAny<Exception>(() => da.update(dt));
            }
            finally
            {
                ById("DELETE FROM NODI_CLIENT WHERE IDNODO = @ID0", c, a).ExecuteNonQuery();
                c.Close();
            }
        }

        [Fact]
        public void AFillThatFailsOnEveryAttemptThrowsInsteadOfGivingAnEmptyTable()
        {
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            try
            {
                // The table does not exist, so every attempt fails and Fill must throw rather than
                // leave the DataTable empty.
                WTDataAdapter da = new WTDataAdapter("SELECT * FROM NO_SUCH_TABLE", c);
                // About a minute of retries.
                Assert.ThrowsAny<Exception>(() => da.Fill(new DataTable()));
            }
            finally
            {
                c.Close();
            }
        }

        [Fact]
        public void ACommandThatKeepsFailingOnSqlServerThrowsAfterItsRetries()
        {
            // The seed node again: the primary key refuses it on every attempt.
            WTConnection conn = new WTConnection(Standins.SqlConn);
            try
            {
                // conn is never opened in this test; the command is given it as it is.
                WTCommand ins = new WTCommand("INSERT INTO NODI (IDNODO, NOME) VALUES (@IDNODO, 'doppio')", conn);
                ins.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, (object)new Guid(Standins.SeedNodeId));
                // Assert.Throws requires exactly SqlException, so after its retries the command
                // must let the provider's exception itself escape, not a wrapper.
                Assert.Throws<SqlException>(() => ins.ExecuteNonQuery());
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
