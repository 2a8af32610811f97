using System;
using System.Data;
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
            string file = Path.Combine(Path.GetTempPath(), "peltadex_" + Guid.NewGuid().ToString("N") + ".db");
            WTConnection conn = new WTConnection("SDLocalData Source=" + file);
            conn.Open();
            try
            {
                new WTCommand("CREATE TABLE T (ID INTEGER PRIMARY KEY, NOME TEXT)", conn).ExecuteNonQuery();
                WTCommand ins = new WTCommand("INSERT INTO T (ID, NOME) VALUES (@ID, @NOME)", conn);
                ins.AddParameter("@ID", SqlDbType.Int, 4, (object)1);
                ins.AddParameter("@NOME", SqlDbType.NVarChar, 50, (object)"uno");
                Assert.Equal(1, ins.ExecuteNonQuery());

                WTDataAdapter da = new WTDataAdapter("SELECT ID, NOME FROM T", conn);
                DataTable dt = new DataTable();
                da.Fill(dt);
                Assert.Equal("uno", dt.Rows[0]["NOME"]);
                Assert.Equal(1L, Convert.ToInt64(new WTCommand("SELECT COUNT(*) FROM T", conn).ExecuteScalar()));
            }
            finally
            {
                conn.Close();
                File.Delete(file);
            }
        }
    }
}
