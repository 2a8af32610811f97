/*
 * Tests the restore tool on an installation built by the InstallazioneTest base class. Each test
 * may back the installation up with the updater, change its files and database, then run the
 * restore and check the messages it reported, in order, and the state it left.
 */
using System;
using System.IO;
using Restore;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The restore tool on a made-up installation backed up as the updater backs it up.
    /// </summary>
    public class RestoreTests : InstallazioneTest
    {
        /// <summary>
        /// Runs the restore with English messages and appends the text of each message it reports
        /// to Messaggi, dropping the integer argument.
        /// </summary>
        bool Ripristina(string sPathApp)
        {
            return Main_Restore.Ripristina(sPathApp, new Restore.Utilities.clsMessages("EN"), (i, s) => Messaggi.Add(s));
        }

        [Fact]
        public void RestorePutsBackTheFilesAndTheDatabaseOfTheUpdatersBackup()
        {
            string sApp = Installazione("AlnoTia", "vecchio");
            // The backup is taken first, so it holds the file text "vecchio" and the database
            // before DBREL is overwritten.
            Updater.Main_Updater.Backup(sApp, Standins.SqlConn);
            // Both the program file and DBREL change after the backup, so a passing restore must
            // have put back files and database alike.
            File.WriteAllText(Path.Combine(sApp, "AlnoTia.exe"), "nuovo");
            Sql(Standins.SqlConn, "UPDATE DBREL SET DBREL = '2099.01.01'");

            Assert.True(Ripristina(sApp), string.Join("\n", Messaggi));
            Assert.Equal("Recovery correctly done", Messaggi[Messaggi.Count - 1]);
            Assert.Equal("vecchio", File.ReadAllText(Path.Combine(sApp, "AlnoTia.exe")));
            Assert.NotEqual("2099.01.01", Scalar("SELECT DBREL FROM DBREL"));
            // After a successful restore, no ALNOTIA.dat_bak may remain in the installation
            // folder.
            Assert.False(File.Exists(Path.Combine(sApp, "ALNOTIA.dat_bak")));
        }

        [Fact]
        public void RestoreWithNoBackupReportsNoBackupAndAborts()
        {
            string sApp = Installazione("AlnoTia", "vecchio");

            Assert.False(Ripristina(sApp));
            // Exactly two messages are expected, the no-backup text (name as it stands) and then
            // the abort warning.
            Assert.Equal(new[] { new Restore.Utilities.clsMessages("EN").EN_MSG_NOBAKCUP, "WARNING: Recovery aborted!" }, Messaggi);
        }
    }
}
