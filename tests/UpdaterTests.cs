/*
 * Runs the updater against made-up installations and checks what it does to the ALNOTIA database
 * and the application folder. InstallazioneTest backs ALNOTIA up in its constructor and restores
 * it in Dispose; xUnit builds a new instance for each test, so each test starts from the same
 * data. Pacchetto writes a package beside an installation: a new AlnoTia.exe and a database file
 * that is attached as ALNOTIA_MASTER, changed with the given SQL, then detached. Aggiorna runs the
 * updater on the installation and the package and collects its messages in Messaggi, which the
 * tests search for exact texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Updater;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>
    /// Made-up installations against the SQL Server stand-in, whose ALNOTIA is put back as it was
    /// after each test.
    /// </summary>
    public abstract class InstallazioneTest : IDisposable
    {
        /// <summary>
        /// The server part of the connection string (host and port), written into each
        /// installation's Configurazione.xml.
        /// </summary>
        internal static readonly string Server = new SqlConnectionStringBuilder(Standins.SqlConn).DataSource;
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "upd_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initialisers run before the constructor body, so _cwd holds the working directory
        /// from before the constructor changes it.
        /// </summary>
        readonly string _bak, _cwd = Environment.CurrentDirectory;
        /// <summary>
        /// Every message the updater reports, in order; the tests read the last one as the outcome.
        /// </summary>
        internal readonly List<string> Messaggi = new List<string>();

        protected InstallazioneTest()
        {
            Directory.CreateDirectory(Dir);
            // clsSincro writes its log under c:\Updater, here a folder of the current one
            Environment.CurrentDirectory = Path.GetTempPath();
            _bak = Path.Combine(Dir, "stato.dat_bak");
            // The backup lands in this test's own folder, so concurrent instances never share a
            // backup file.
            Sql(Standins.SqlConn, "BACKUP DATABASE ALNOTIA TO DISK = '" + _bak + "'");
        }

        public void Dispose()
        {
            // Pooled connections to ALNOTIA would keep the database in use and make the restore
            // fail, so they are closed first.
            SqlConnection.ClearAllPools();
            // Runs from master, since a connection whose catalog is ALNOTIA would itself hold the
            // database being restored; this must come before the folder holding the backup is
            // deleted.
            Sql(Standins.SqlConn.Replace("ALNOTIA", "master"), "RESTORE DATABASE ALNOTIA FROM DISK = '" + _bak + "' WITH REPLACE");
            Environment.CurrentDirectory = _cwd;
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// A new connection per statement, closed when the using block ends, so no statement shares
        /// a transaction with another.
        /// </summary>
        internal static void Sql(string sConn, string sSql)
        {
            using (SqlConnection conn = new SqlConnection(sConn))
            {
                conn.Open();
                new SqlCommand(sSql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Always against ALNOTIA; returns the first column of the first row, or null when no row
        /// comes back.
        /// </summary>
        internal static object Scalar(string sSql)
        {
            using (SqlConnection conn = new SqlConnection(Standins.SqlConn))
            {
                conn.Open();
                return new SqlCommand(sSql, conn).ExecuteScalar();
            }
        }

        /// <summary>An installation: AlnoTia.exe holding sExe and a Configurazione.xml for the stand-in.</summary>
        internal string Installazione(string sNome, string sExe)
        {
            string sPath = Path.Combine(Dir, sNome);
            Directory.CreateDirectory(sPath);
            // Not a program: its text is a marker the tests read back to see whether the updater
            // replaced or backed up the file.
            File.WriteAllText(Path.Combine(sPath, "AlnoTia.exe"), sExe);
            File.WriteAllText(Path.Combine(sPath, "Configurazione.xml"), "<NewDataSet><NODO><LINGUA>EN</LINGUA><ConnString>" + Standins.SqlConn +
                "</ConnString><Server>" + Server + "</Server><USRID>SA</USRID><USRPWD>test</USRPWD></NODO></NewDataSet>");
            return sPath;
        }

    }

    /// <summary>
    /// The updater: a package holding a reference database made from a copy of ALNOTIA with the
    /// changes a test gives.
    /// </summary>
    public class UpdaterTests : InstallazioneTest
    {
        /// <summary>The update package below sPathApp: a new AlnoTia.exe and ALNOTIA_MASTER.mdf, ALNOTIA with aModifiche run on it.</summary>
        string Pacchetto(string sPathApp, params string[] aModifiche)
        {
            string sPath = Path.Combine(sPathApp, "Patch");
            Directory.CreateDirectory(sPath);
            File.WriteAllText(Path.Combine(sPath, "AlnoTia.exe"), "nuovo");
            string sFile = Path.Combine(sPath, "ALNOTIA_MASTER.mdf");
            // The file is written by the server from the current ALNOTIA, so the reference starts
            // equal to the target before the changes.
            Sql(Standins.SqlConn, "BACKUP DATABASE ALNOTIA TO DISK = '" + sFile + "'");
            Sql(Standins.SqlConn, "EXEC sp_attach_db @dbname = N'ALNOTIA_MASTER', @filename1 = N'" + sFile + "'");
            // Each change goes through a connection whose catalog is ALNOTIA_MASTER, so the target
            // itself is left as it was.
            foreach (string s in aModifiche)
                Sql(Standins.SqlConn.Replace("ALNOTIA", "ALNOTIA_MASTER"), s);
            // Open pooled connections to ALNOTIA_MASTER would block the detach.
            SqlConnection.ClearAllPools();
            // Detaching frees the file and leaves no ALNOTIA_MASTER database behind for the
            // updater or the next test.
            Sql(Standins.SqlConn, "EXEC sp_detach_db @dbname = N'ALNOTIA_MASTER'");
            return sPath;
        }

        internal bool Aggiorna(string sPathApp, string sPathUpd, bool bBackup)
        {
            // English messages; the callback drops the numeric first argument and keeps only the
            // text.
            return Main_Updater.Aggiorna(sPathApp, sPathUpd, bBackup, new Updater.Utilities.clsMessages("EN"), (i, s) => Messaggi.Add(s));
        }

        [Fact]
        public void UpdateAddsTheReferenceColumnTableAndRowsThenASecondRunFindsTheDBUpdated()
        {
            string sApp = Installazione("AlnoTia", "vecchio");
            string sUpd = Pacchetto(sApp, "ALTER TABLE AZIENDA ADD NUOVA_COLONNA varchar(50) NULL",
                "CREATE TABLE NUOVA_TABELLA (ID int NOT NULL, NOME varchar(20) NULL, CONSTRAINT PK_NUOVA_TABELLA PRIMARY KEY (ID))",
                "INSERT INTO SERIE (IDSERIE, ACRONIMO) VALUES ('b2b2b2b2-0000-4000-8000-000000000002', 'NUOVA')",
                "UPDATE DBREL SET DBREL = '2099.01.01'");

            // Backup on, so the old program and the database are copied into the installation's
            // Backup folder.
            Assert.True(Aggiorna(sApp, sUpd, true), string.Join("\n", Messaggi));
            Assert.Equal("Updating correctly done", Messaggi[Messaggi.Count - 1]);
            // COUNT of a column counts non-null values, so 0 shows the column now exists (the
            // query would fail otherwise) and holds only nulls.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(NUOVA_COLONNA) FROM AZIENDA")));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM NUOVA_TABELLA")));
            Assert.Equal("NUOVA", Scalar("SELECT ACRONIMO FROM SERIE WHERE IDSERIE = 'b2b2b2b2-0000-4000-8000-000000000002'"));
            // The release copied from the reference is what the second run compares with.
            Assert.Equal("2099.01.01", Scalar("SELECT DBREL FROM DBREL"));
            Assert.Equal("nuovo", File.ReadAllText(Path.Combine(sApp, "AlnoTia.exe")));
            Assert.Equal("vecchio", File.ReadAllText(Path.Combine(sApp, "Backup", "AlnoTia.exe")));
            Assert.True(File.Exists(Path.Combine(sApp, "Backup", "ALNOTIA.dat_bak")));

            Messaggi.Clear();
            // The same package again: the releases now match, so the updater warns and still
            // reports success.
            Assert.True(Aggiorna(sApp, sUpd, false), string.Join("\n", Messaggi));
            Assert.Contains("WARNING: the DB has been already updated!", Messaggi);
        }

        [Fact]
        public void UpdateStopsOnADowngradeAndCopiesNoFiles()
        {
            string sApp = Installazione("AlnoTia", "vecchio");
            string sUpd = Pacchetto(sApp, "UPDATE DBREL SET DBREL = '2000.01.01'");

            Assert.False(Aggiorna(sApp, sUpd, false));
            // The doubled prefix is the exact text the updater reports.
            Assert.Contains("ERROR: ERROR: try to DB downgrade!", Messaggi);
            Assert.Equal("WARNING: Updating NOT correctly done", Messaggi[Messaggi.Count - 1]);
            // The release check fails before any file is copied, so the old program stays.
            Assert.Equal("vecchio", File.ReadAllText(Path.Combine(sApp, "AlnoTia.exe")));
        }

        [Fact]
        public void UpdateCreatesANewTableWhoseTwoIndexesInterleaveByColumnName()
        {
            string sApp = Installazione("AlnoTia", "vecchio");
            // The indexes on (A, C) and on (B) have columns that fall between each other in
            // alphabetical order, A, B, C; the update must still create the table.
            string sUpd = Pacchetto(sApp, "CREATE TABLE NUOVA_TABELLA (ID int NOT NULL, A int NULL, B int NULL, C int NULL, CONSTRAINT PK_NUOVA_TABELLA PRIMARY KEY (ID))",
                "CREATE INDEX IX_NUOVA_TABELLA_AC ON NUOVA_TABELLA (A, C)", "CREATE INDEX IX_NUOVA_TABELLA_B ON NUOVA_TABELLA (B)",
                "UPDATE DBREL SET DBREL = '2099.01.01'");

            Assert.True(Aggiorna(sApp, sUpd, false), string.Join("\n", Messaggi));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM NUOVA_TABELLA")));
        }

        [Fact]
        public void UpdateDropsATargetIndexThatTheReferenceLacksAndGoesOn()
        {
            string sApp = Installazione("AlnoTia", "vecchio");
            string sUpd = Pacchetto(sApp, "UPDATE DBREL SET DBREL = '2099.01.01'");
            // Made after the package, so only the target has this index and the reference lacks
            // it.
            Sql(Standins.SqlConn, "CREATE INDEX IX_SERIE_ACRONIMO ON SERIE (ACRONIMO)");

            Assert.True(Aggiorna(sApp, sUpd, false), string.Join("\n", Messaggi));
            // sysindexes lists every index by name; no row means the update dropped it.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM sysindexes WHERE name = 'IX_SERIE_ACRONIMO'")));
        }

        [Fact]
        public void ContentSyncSubstituteWithNoKeyColumnsLeavesTheTargetRows()
        {
            // A package with no changes, so reference and target hold the same SERIE data.
            string sFile = Path.Combine(Pacchetto(Installazione("AlnoTia", "vecchio")), "ALNOTIA_MASTER.mdf");
            Sql(Standins.SqlConn, "EXEC sp_attach_db @dbname = N'ALNOTIA_MASTER', @filename1 = N'" + sFile + "'");
            string sMsg;
            // Substitute mode with both key column lists empty, calling the sync directly rather
            // than through the whole update.
            bool bOK = Updater.Dati.clsSincro.SincroContenuto(Standins.SqlConn.Replace("ALNOTIA", "ALNOTIA_MASTER"), Standins.SqlConn, "SERIE",
                Updater.Dati.clsSincro.DBTipo.MSSQL, Updater.Dati.clsSincro.DBUpdate.substitute, new string[0], new string[0], out sMsg);
            SqlConnection.ClearAllPools();
            Sql(Standins.SqlConn, "EXEC sp_detach_db @dbname = N'ALNOTIA_MASTER'");

            Assert.True(bOK, sMsg);
            // The rows of SERIE are expected to be left in place, one row here.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM SERIE")));
        }

        [Fact]
        public void LimitsCheckKeepsAFormulaWhoseIdHasNoClosingParenthesis()
        {
            // This release makes the limits check treat the database as one to correct.
            Sql(Standins.SqlConn, "UPDATE DBREL SET DBREL = '2011.07.01'");
            Sql(Standins.SqlConn, "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET FORM_MIN = 'ID(A1' WHERE ID = 'a1a1a1a1-0000-4000-8000-000000000701'");

            new Updater.Utilities.clsCheckCorrectLimits().CheckLimits_rel20110701(Standins.SqlConn);

            // A formula whose ID( is never closed must come back exactly as stored.
            Assert.Equal("ID(A1", Scalar("SELECT FORM_MIN FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID = 'a1a1a1a1-0000-4000-8000-000000000701'"));
        }
    }
}
