using System;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>PeltaDex's SqlClient branch against the SQL Server stand-in (database ALNOTIA with its seed).</summary>
    public class SqlServerTests
    {
        private static WTConnection Open()
        {
            WTConnection conn = new WTConnection(Standins.SqlConn);
            conn.Open();
            return conn;
        }

        [Fact]
        public void SelectWithTopAndNolockFillsTypedRows()
        {
            WTConnection conn = Open();
            try
            {
                DataTable dt = new DataTable();
                new WTDataAdapter("SELECT TOP 2 * FROM dbo.AUTORIZZAZIONI WITH(NOLOCK) ORDER BY DESCRI", conn).Fill(dt);
                Assert.Equal(2, dt.Rows.Count);
                Assert.Equal("Amministratore", dt.Rows[0]["DESCRI"]);
                Assert.Equal(4, (int)dt.Rows[1]["IDAUTORIZZAZIONE"]);
            }
            finally { conn.Close(); }
        }

        [Fact]
        public void InsertWithParametersInTransactionIsSeenInsideAndUndoneByRollback()
        {
            WTConnection conn = Open();
            try
            {
                foreach (bool commit in new[] { false, true })
                {
                    WTTransaction tr = conn.BeginTrans();
                    WTCommand ins = new WTCommand("INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (@ID, @DESCRI)", conn, tr);
                    ins.AddParameter("@ID", SqlDbType.Int, 4, (object)90);
                    ins.AddParameter("@DESCRI", SqlDbType.VarChar, 200, (object)"Prova");
                    Assert.Equal(1, ins.ExecuteNonQuery());
                    Assert.Equal(1, (int)new WTCommand("SELECT COUNT(*) FROM AUTORIZZAZIONI WHERE IDAUTORIZZAZIONE = 90", conn, tr).ExecuteScalar());
                    if (commit) tr.Commit(); else tr.Rollback();
                    Assert.Equal(commit ? 1 : 0, (int)new WTCommand("SELECT COUNT(*) FROM AUTORIZZAZIONI WHERE IDAUTORIZZAZIONE = 90", conn).ExecuteScalar());
                }
            }
            finally
            {
                new WTCommand("DELETE FROM AUTORIZZAZIONI WHERE IDAUTORIZZAZIONE = 90", conn).ExecuteNonQuery();
                conn.Close();
            }
        }

        [Fact]
        public void DataAdapterUpdateThroughCommandBuilderWritesTheChangedRow()
        {
            WTConnection conn = Open();
            try
            {
                WTDataAdapter da = new WTDataAdapter("SELECT * FROM AUTORIZZAZIONI WITH(NOLOCK) ORDER BY DESCRI", conn);
                new WTCommandBuilder(da);
                DataTable dt = new DataTable("AUTORIZZAZIONI");
                da.Fill(dt);
                dt.Select("IDAUTORIZZAZIONE = 5")[0]["DESCRI"] = "EliminaNodo2";
                da.update(dt);
                Assert.Equal("EliminaNodo2", new WTCommand("SELECT DESCRI FROM AUTORIZZAZIONI WHERE IDAUTORIZZAZIONE = 5", conn).ExecuteScalar());
            }
            finally
            {
                new WTCommand("UPDATE AUTORIZZAZIONI SET DESCRI = 'EliminaNodo' WHERE IDAUTORIZZAZIONE = 5", conn).ExecuteNonQuery();
                conn.Close();
            }
        }

        [Fact]
        public void GuidDateTimeAndBitComeBackTypedAndGuidsCompareIgnoringCase()
        {
            WTConnection conn = Open();
            Guid id = Guid.NewGuid();
            DateTime when = new DateTime(2025, 9, 1, 10, 20, 30, 500);
            try
            {
                WTCommand ins = new WTCommand("INSERT INTO LOG_DISPOSITIVI (IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, STATO, MAILSEND, NR) " +
                    "VALUES (@ID, @DATA, @ID, @ID, 'COM1', 1, '22', @MAIL, 0)", conn);
                ins.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, (object)id);
                ins.AddParameter("@DATA", SqlDbType.DateTime, 8, (object)when);
                ins.AddParameter("@MAIL", SqlDbType.Bit, 1, (object)true);
                Assert.Equal(1, ins.ExecuteNonQuery());

                DataTable dt = new DataTable();
                new WTDataAdapter("SELECT IDDISPOSITIVO, DATA, MAILSEND, NR FROM LOG_DISPOSITIVI WHERE IDDISPOSITIVO = '" + id.ToString().ToUpper() + "'", conn).Fill(dt);
                Assert.Equal(id, (Guid)dt.Rows[0]["IDDISPOSITIVO"]);
                Assert.Equal(when, (DateTime)dt.Rows[0]["DATA"]);
                Assert.True((bool)dt.Rows[0]["MAILSEND"]);
            }
            finally
            {
                new WTCommand("DELETE FROM LOG_DISPOSITIVI WHERE IDDISPOSITIVO = '" + id + "'", conn).ExecuteNonQuery();
                conn.Close();
            }
        }

        [Fact]
        public void FailingStatementRaisesSqlException()
        {
            WTConnection conn = Open();
            try
            {
                Assert.Throws<SqlException>(() => new WTCommand("SELECT * FROM TABELLA_ASSENTE", conn).sqlCommand.ExecuteScalar());
            }
            finally { conn.Close(); }
        }
    }
}
