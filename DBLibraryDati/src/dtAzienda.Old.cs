/*
 * Loads the AZIENDA rows into a cached dataset table named ELENCO and writes the first of them
 * back. Accedi fills ELENCO once, on a connection it opens and disposes itself, and then keeps
 * returning the same table. The Azienda property exposes that table without touching the database.
 * Salva needs the table: in one transaction it deletes all AZIENDA rows and inserts row 0 again,
 * retrying SQL and concurrency errors on a fresh connection each time. Both methods build their
 * own connections from the connection string held in the DBConnection field.
 */
namespace DBLibrary.Dati
{
    using DBLibrary.Connessione;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading;
    using PeltaDex;

    public class dtAzienda
    {
        private const string SEL_GENERALE = "SELECT * FROM AZIENDA ";
        private const string INSERT = "INSERT INTO AZIENDA (NOME, INDIRIZZO, CAP, CITTA, PROVINCIA, NAZIONE) VALUES ";
        private const string DELETE = "DELETE FROM AZIENDA";
        public const string AZI_NOME = "NOME";
        public const string AZI_IND = "INDIRIZZO";
        public const string AZI_CAP = "CAP";
        public const string AZI_CITTA = "CITTA";
        public const string AZI_PROV = "PROVINCIA";
        public const string AZI_NAZ = "NAZIONE";
        private const string AZI_TAB_ELENCO = "ELENCO";
        /// <summary>
        /// Only its connectionString is read, and Accedi returns null while it is unset.
        /// </summary>
        private DBConnection _conn;
        /// <summary>
        /// Shared by Accedi, Azienda and Salva. Once filled, ELENCO stays here, so edits made to
        /// the table Accedi returns are what Salva writes.
        /// </summary>
        private DataSet _ds = new DataSet();

        public dtAzienda()
        {
        }

        public dtAzienda(DBConnection conn)
        {
            this._conn = conn;
        }

        public DBConnection Connection
        {
            get
            {
                return this._conn;
            }
            set
            {
                this._conn = value;
            }
        }

        public DataTable Azienda
        {
            get
            {
                // Returns null until a successful Accedi has added ELENCO.
                if (this._ds.Tables.Contains("ELENCO"))
                {
                    return this._ds.Tables["ELENCO"];
                }
                return null;
            }
        }

        public DataTable Accedi()
        {
            DataTable table2;
            if (this._conn == null)
            {
                return null;
            }
            // Once ELENCO exists the database is not read again, so rows added to AZIENDA later
            // are not seen by this instance.
            if (!this._ds.Tables.Contains("ELENCO"))
            {
                WTConnection connection = null;
                WTDataAdapter adapter = null;
                try
                {
                    connection = new WTConnection(this._conn.connectionString);
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }
                    // When Open leaves the connection Broken, it is closed and opened once more
                    // before the fill.
                    if (connection.State == ConnectionState.Broken)
                    {
                        connection.Close();
                        connection.Open();
                    }
                    adapter = new WTDataAdapter("SELECT * FROM AZIENDA ", connection);
                    // Fill adds ELENCO to the shared dataset, and from then on the cache check
                    // above skips the query.
                    adapter.Fill(this._ds, "ELENCO");
                }
                catch
                {
                    if (adapter != null)
                    {
                        adapter.Dispose();
                        adapter = null;
                    }
                    if (connection != null)
                    {
                        connection.Close();
                        connection.Dispose();
                        connection = null;
                    }
                    // Any failure gives null. The finally block still runs but finds the adapter
                    // and connection already released.
                    return null;
                }
                finally
                {
                    if (adapter != null)
                    {
                        adapter.Dispose();
                        adapter = null;
                    }
                    if (connection != null)
                    {
                        connection.Close();
                        connection.Dispose();
                        connection = null;
                    }
                }
            }
            table2 = this._ds.Tables["ELENCO"];
            return table2;
        }

        public bool Salva()
        {
            WTTransaction transaction = null;
            int numTry = 0;
            bool bFine = false;
            // numTry counts failed attempts from 0 to 300, so at most 301 attempts run. For
            // example, 301 SQL errors in a row pause 300 times for 2.010 s each, about 603 s,
            // before Salva returns false.
            while (!bFine && (numTry <= 300))
            {
                // Each attempt gets a new connection and transaction, and the finally block
                // releases both, so a rolled-back attempt leaves nothing open for the next one.
                WTConnection conn = new WTConnection(this._conn.connectionString);
                try
                {
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    // Delete and insert share this transaction, so if the insert fails the
                    // rollback brings the deleted record back.
                    transaction = conn.BeginTrans();
                    WTCommand command = new WTCommand("DELETE FROM AZIENDA", conn, transaction);
                    command.ExecuteNonQuery();
                    // With no cached rows only the delete is committed, which leaves AZIENDA
                    // empty. If ELENCO was never loaded, this lookup throws, the general catch
                    // ends the loop and Salva returns false.
                    if (this._ds.Tables["ELENCO"].Rows.Count > 0)
                    {
                        // Only row 0 is written, and every column is sent as VarChar of 0xff, that
                        // is 255.
                        string sCom = "INSERT INTO AZIENDA (NOME, INDIRIZZO, CAP, CITTA, PROVINCIA, NAZIONE) VALUES (@NOME,@INDIRIZZO,@CAP,@CITTA,@PROVINCIA,@NAZIONE)";
                        command = new WTCommand(sCom, conn, transaction);
                        command.AddParameter("@NOME", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["NOME"]);
                        command.AddParameter("@INDIRIZZO", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["INDIRIZZO"]);
                        command.AddParameter("@CAP", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["CAP"]);
                        command.AddParameter("@CITTA", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["CITTA"]);
                        command.AddParameter("@PROVINCIA", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["PROVINCIA"]);
                        command.AddParameter("@NAZIONE", System.Data.SqlDbType.VarChar, 0xff, this._ds.Tables["ELENCO"].Rows[0]["NAZIONE"]);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    // The continue passes through finally and then reaches the loop test, which
                    // stops because bFine is now true.
                    bFine = true;
                    continue;
                }
                catch (SqlException)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    // Every SqlException is retried. On the last allowed attempt the counter just
                    // moves past 300 without waiting, which ends the loop.
                    if (numTry >= 300)
                    {
                        numTry++;
                    }
                    else
                    {
                        AutoResetEvent event2 = new AutoResetEvent(false);
                        // The arguments are days, hours, minutes, seconds and milliseconds, giving
                        // a pause of 2 s and 10 ms.
                        TimeSpan timeout = new TimeSpan(0, 0, 0, 2, 10);
                        event2.WaitOne(timeout, false);
                        event2.Close();
                        numTry++;
                    }
                    continue;
                }
                catch (DBConcurrencyException)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    if (numTry >= 300)
                    {
                        numTry++;
                    }
                    else
                    {
                        AutoResetEvent event3 = new AutoResetEvent(false);
                        TimeSpan span2 = new TimeSpan(0, 0, 0, 2, 10);
                        event3.WaitOne(span2, false);
                        event3.Close();
                        numTry++;
                    }
                    continue;
                }
                catch (System.Exception)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    // Setting 300 and then incrementing to 301 ends the loop at once, so any other
                    // error gets no retry and the wait branch is not reached.
                    numTry = 300;
                    if (numTry >= 300)
                    {
                        numTry++;
                    }
                    else
                    {
                        AutoResetEvent event4 = new AutoResetEvent(false);
                        TimeSpan span3 = new TimeSpan(0, 0, 0, 2, 10);
                        event4.WaitOne(span3, false);
                        event4.Close();
                        numTry++;
                    }
                    continue;
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                    transaction = null;
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }
            }
            return bFine;
        }
    }
}
