/*
 * Stand-in for SQL Server's command-line client OSQL.exe, which AlnoTia starts for the daily
 * database backup (MDIMainForm BackupHandler) and for the setup panel's restore, with
 * "-S<server> -U<user> -P<password> -n -Q "<T-SQL>"": it runs the -Q statement on the -S server
 * through SqlClient (here the SQL Server stand-in, which takes BACKUP/RESTORE DATABASE), prints the
 * rows or the server's message as osql does, and exits with 0, or 1 on an error.
 * Only these options are read (-E, a trusted login, is taken as no password); -n has no effect here.
 */
using System;
using System.Data.SqlClient;

namespace OSQL
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = string.Empty, user = string.Empty, pwd = string.Empty, query = null, database = null;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a.Length < 2 || (a[0] != '-' && a[0] != '/'))
                    continue;
                char opt = a[1];
                // The value follows the letter (-SHOST) or comes as the next argument (-S HOST);
                // a bare -P is an empty password.
                string val = a.Length > 2 ? a.Substring(2) : (opt != 'P' && opt != 'n' && opt != 'E' && i + 1 < args.Length ? args[++i] : string.Empty);
                switch (opt)
                {
                    case 'S': server = val; break;
                    case 'U': user = val; break;
                    case 'P': pwd = val; break;
                    case 'd': database = val; break;
                    case 'Q':
                    case 'q': query = val; break;
                }
            }
            if (query == null)
            {
                Console.WriteLine("usage: OSQL -S server -U login -P password [-d database] [-n] -Q \"query\"");
                return 1;
            }
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder { DataSource = server, UserID = user, Password = pwd };
            if (database != null)
                cs.InitialCatalog = database;
            try
            {
                using (SqlConnection conn = new SqlConnection(cs.ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn) { CommandTimeout = 0 })
                    using (SqlDataReader rd = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (rd.FieldCount == 0)
                                continue;
                            string[] names = new string[rd.FieldCount];
                            for (int c = 0; c < rd.FieldCount; c++)
                                names[c] = rd.GetName(c);
                            Console.WriteLine(" " + string.Join(" ", names));
                            int n = 0;
                            while (rd.Read())
                            {
                                object[] row = new object[rd.FieldCount];
                                rd.GetValues(row);
                                Console.WriteLine(" " + string.Join(" ", row));
                                n++;
                            }
                            Console.WriteLine();
                            Console.WriteLine("(" + n + " row" + (n == 1 ? "" : "s") + " affected)");
                        } while (rd.NextResult());
                    }
                }
                return 0;
            }
            catch (SqlException e)
            {
                foreach (SqlError er in e.Errors)
                    Console.WriteLine("Msg " + er.Number + ", Level " + er.Class + ", State " + er.State + ", Server " + er.Server + ", Line " + er.LineNumber);
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
