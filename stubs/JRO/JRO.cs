/*
 * Stand-in for the JRO COM library (Jet Replication Objects). Jet and OLE DB do not exist under
 * Mono, so there is no Jet database to compact here: CompactDatabase copies the source file to the
 * destination named in the second connection string, which is what the caller then moves back.
 */
using System.Text.RegularExpressions;

namespace JRO
{
    public interface JetEngine
    {
        void CompactDatabase(string SourceConnection, string Destconnection);
    }

    public class JetEngineClass : JetEngine
    {
        public void CompactDatabase(string SourceConnection, string Destconnection)
        {
            System.IO.File.Copy(DataSource(SourceConnection), DataSource(Destconnection), true);
        }

        private static string DataSource(string connection)
        {
            return Regex.Match(connection, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
        }
    }
}
