/*
 * Runs three of the program's jobs that reach outside services against the local services on the
 * ports in Standins: reading the web service version, listing and downloading an update package
 * over FTP, and sending alarm mail over SMTP. The static constructor fills MDIMainForm's shared
 * resource manager before the first test of the class runs. The mail tests set MDIMainForm's
 * private static node id by reflection before sending, because whether SendMail sends depends on
 * it, and they leave it set afterwards, so each test sets it again itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AlnoTia.Mail;
using WISE.Utilities;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The program's jobs that talk to outside services, run through its own classes against the
    /// stand-ins that stubs/start.sh starts (web service, FTP update server, SMTP server).
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// Runs once per test run, before the first test here; the null check keeps a resource
        /// manager that other tests of the same process have already set.
        /// </summary>
        static ServicesTests()
        {
            // as MDIMainForm's start does before any job runs
            if (MDIMainForm.resourceMan == null)
                MDIMainForm.resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", "ENG", typeof(MDIMainForm).Assembly);
        }

        [Fact]
        public void WebServiceVersionIsReadFromTheServiceTheSettingsName()
        {
            // Goes through the program's own clsWSVersion, so the address comes from its settings;
            // the expected string is the exact text the service returns.
            Assert.Equal("2019.06.01", AlnoTia.WSConfiguration.clsWSVersion.GetWSVersion());
        }

        [Fact]
        public void UpdatePackageIsListedAndDownloadedOnlyWhenNewer()
        {
            // Local releases older than anything in the package, so an update must be offered.
            clsApplicationUpdate au = NewUpdate("2021.01.02", "2025.09.01");
            bool bUpToDate;
            Assert.True(au.UpdateAvailable("user", "password", out bUpToDate), au.Description);
            Assert.False(bUpToDate);
            // The listed file name carries both releases, and each is expected to come out as
            // 20300101.
            Assert.Equal("20300101_20300101_setup.exe", au.RemoteFilename);
            Assert.Equal("20300101", au.RemoteExeRel);
            Assert.Equal("20300101", au.RemoteDBRel);
            Assert.Equal(262144, au.RemoteFileDim);

            // A fresh folder per run, so an earlier download can never satisfy the size check.
            string dir = Path.Combine(Path.GetTempPath(), "updater_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            long lastReported = 0;
            // Keeps only the last progress value; equal to the file size afterwards, it shows the
            // final report covers the whole file.
            au.OnStatoDownload += n => lastReported = n;
            Assert.True(au.Download("user", "password", dir), au.Description);
            Assert.Equal(262144, new FileInfo(Path.Combine(dir, au.RemoteFilename)).Length);
            Assert.Equal(262144, lastReported);

            // a release that already holds the package's: nothing to download
            au = NewUpdate("2030.01.01", "2030.01.01");
            // The local releases are written dotted and the package's undotted, so this relies on
            // both counting as the same release.
            Assert.False(au.UpdateAvailable("user", "password", out bUpToDate));
            Assert.True(bUpToDate);
        }

        /// <summary>
        /// Each call builds a new update object for the FTP root; only the local releases differ
        /// between the two uses.
        /// </summary>
        static clsApplicationUpdate NewUpdate(string sExeRel, string sDBRel)
        {
            clsApplicationUpdate au = new clsApplicationUpdate();
            au.Hostname = "ftp://" + Standins.FtpHost + ":" + Standins.FtpPort + "/";
            au.RemoteFolder = "/";
            au.LocalExeRel = sExeRel;
            au.LocalDBRel = sDBRel;
            return au;
        }

        [Fact]
        public void AlarmMailReachesTheServerOfMailInfoOnlyFromTheServerNode()
        {
            // The SMTP service saves each message it receives as an .eml file in this folder,
            // which is where the test looks for the sent mail.
            string mailDir = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DIR"), "mail");
            // The private static node id of the running program, reached by reflection because
            // nothing public sets it.
            FieldInfo idNodo = typeof(MDIMainForm).GetField("_idNodo", BindingFlags.NonPublic | BindingFlags.Static);
            // A unique instrument name picks this run's message out of files left by earlier runs,
            // so Assert.Single can demand exactly one.
            string instrument = "Strumento " + Guid.NewGuid().ToString("N");
            string sErr = string.Empty;

            clsMail mail = new clsMail();
            // Loads the mail settings from the database; MailAbilitata then shows the data enables
            // mail.
            mail.AccediInfoMail(new DBLibrary.Connessione.DBConnection(Standins.SqlConn));
            Assert.True(mail.MailAbilitata);

            // another node than the MAIL_INFO server node sends nothing
            idNodo.SetValue(null, Guid.NewGuid());
            // A random node never matches, so SendMail must return false and nothing reaches the
            // folder.
            Assert.False(mail.SendMail("NODE1\\TCP\\1", instrument, "Allarme alto", "Valore 750 > 700", true, DateTime.Now.ToString(), "Azienda", ref sErr));

            // as MDIMainForm's start sets it from Configurazione.xml
            idNodo.SetValue(null, new Guid(Standins.SeedNodeId));
            Assert.True(mail.SendMail("NODE1\\TCP\\1", instrument, "Allarme alto", "Valore 750 > 700", true, DateTime.Now.ToString(), "Azienda", ref sErr), sErr);

            string[] received = Directory.GetFiles(mailDir, "*.eml").Select(File.ReadAllText).Where(m => m.Contains(instrument)).ToArray();
            string text = Assert.Single(received);
            // The subject is built as the instrument name, " - ", then the alarm text.
            Assert.Contains("Subject: " + instrument + " - Allarme alto", text);
            Assert.Contains("Valore 750 > 700", text);
        }

        [Fact]
        public void AlarmMailWithAMalformedStoredSenderTellsWhyItFailed()
        {
            FieldInfo idNodo = typeof(MDIMainForm).GetField("_idNodo", BindingFlags.NonPublic | BindingFlags.Static);
            // Set here too, so this test does not depend on what the previous test left in the
            // static field.
            idNodo.SetValue(null, new Guid(Standins.SeedNodeId));
            clsMail mail = new clsMail();
            mail.AccediInfoMail(new DBLibrary.Connessione.DBConnection(Standins.SqlConn));
            // a sender typed without its domain, in the loaded settings only
            ((System.Data.DataRow)typeof(clsMail).GetField("_dr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mail))["Mittente"] = "alnotia";

            string sErr = string.Empty;
            // The changed sender must make SendMail return false and put a reason in sErr, not end
            // in an exception.
            Assert.False(mail.SendMail("NODE1\\TCP\\1", "Strumento", "Allarme alto", "Valore 750 > 700", true, DateTime.Now.ToString(), "Azienda", ref sErr));
            Assert.NotEqual(string.Empty, sErr);
        }
    }
}
