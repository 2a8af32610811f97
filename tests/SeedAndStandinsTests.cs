/*
 * Drives the program's own panels, monitoring engine, backup thread and combo control against the
 * seeded database, whose rows the tests find through fixed Guid keys. Helpers imported from
 * AlnoTiaPanelsTests and BLLibraryTests answer message boxes (RispondiMessaggi), reach private
 * controls (Campo), click them (Clic) and run SQL with one Guid parameter (Esegui). Several tests
 * set static state of MDIMainForm, directly or by reflection, in place of the main window's
 * startup. _user, _idNodo and backupFile are put back in finally blocks, as are the seed rows the
 * engine test alters. Panels are hosted on a shown Form so their controls get created and can be
 * used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlnoTia.pnl;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;
using Xunit;
using static AlnoTia.Tests.AlnoTiaPanelsTests;
using static AlnoTia.Tests.BLLibraryTests;

namespace AlnoTia.Tests
{
    /// <summary>The jobs the seed and the stand-ins make possible, through the program's own classes.</summary>
    public class SeedAndStandinsTests : IClassFixture<PannelliFixture>
    {
        /// <summary>
        /// Keys of seeded rows. VarSP1 is the only IDVAR the cycle editor is expected to list,
        /// VarAL1 the id the engine must put in its alarm list, and DettAL1 the detail row whose
        /// alarm delay the engine test zeroes.
        /// </summary>
        static readonly Guid SeedNode = new Guid(Standins.SeedNodeId);
        static readonly Guid SeedModel = new Guid("a1a1a1a1-0000-4000-8000-0000000000b1");
        static readonly Guid SeedEndpoint = new Guid("a1a1a1a1-0000-4000-8000-0000000000e1");
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");
        static readonly Guid VarAL1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000d3");
        static readonly Guid DettAL1 = new Guid("a1a1a1a1-0000-4000-8000-000000000703");
        static readonly Guid VarSP1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000d4");

        /// <summary>
        /// Sets a private static field of MDIMainForm by name; GetField returns null for an unknown
        /// name, so a misspelt name fails with a NullReferenceException.
        /// </summary>
        static void Statico(string nome, object valore)
        {
            typeof(MDIMainForm).GetField(nome, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, valore);
        }

        [Fact]
        public void InstrumentPanelCreatesAnInstrumentOfTheSeededModelOnTheSeededNode()
        {
            // The node's ports and the address lists, as the main window loads them after the key check.
            var conn = new DBConnection(Standins.SqlConn);
            var str = new BLLibrary.Strumenti(conn, SeedNode);
            Assert.True(str.CaricaNodo(false));
            var nodo = new dtNodo(conn);
            nodo.CaricaNodo(SeedNode);
            var porte = new dtPorteSeriali();
            porte.SettaPorte(str.DaiPorteSeriali(), nodo.Nodo_Porte, nodo.Nodo_IndirizziIP);
            Statico("_porte", porte);
            var indirizzi = new dtIndirizzo();
            // Enumerable.Range(1, 254) yields 1 through 254, passed as strings, so "2" picked
            // below is in the list.
            indirizzi.SettaIndirizziMB(new ArrayList(Enumerable.Range(1, 254).Select(i => i.ToString()).ToList()));
            Statico("_indirizzi", indirizzi);

            // The seeded admin logged in, as the main window keeps the user.
            var login = new pnlLogin();
            RispondiMessaggi(() => login.Accedi("admin", ""));
            // The previous user is kept so the finally block can restore it after this test
            // replaces it.
            var utente = MDIMainForm._user;
            MDIMainForm._user = new Utilities.clsActualUser(login.userId.ToString(), login.userName, login.Autorizzazioni);

            // The first 8 hex digits of a new Guid make the description unique, so the query after
            // the save finds this run's instrument only.
            string descri = "New " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Stays Guid.Empty if the save fails, so the cleanup deletes then match no rows.
            Guid nuovo = Guid.Empty;
            try
            {
                using (var f = new Form())
                {
                    List<string> messaggi = RispondiMessaggi(() =>
                    {
                        var p = new pnlInfoStrumento();
                        f.Controls.Add(p);
                        f.Show();
                        // The connection is set after the panel is shown and before Nuovo starts
                        // the new instrument on the seeded node.
                        p.Connessione = conn;
                        p.Nuovo(SeedNode);
                        // The user picks the node's Modbus TCP endpoint, then the model it offers, an address and a name.
                        Campo<ctrl.wt_ComboAttribute>(p, "wt_Porta").SelectedValue = SeedEndpoint;
                        var modulo = Campo<ctrl.wt_ComboAttribute>(p, "wt_Modulo");
                        Assert.True(modulo.Enabled);
                        // (chosen by its text: the stand-in combo keeps item 0 selected once its text is cleared)
                        modulo.Text = modulo.DataSource.Rows.Find(SeedModel)["DESCRI"].ToString();
                        Campo<ctrl.wt_ComboAttribute>(p, "wt_Indirizzo").SelectedValue = "2";
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Descri").Value = descri;
                        Clic(Campo<Control>(p, "lblSave"));
                    });
                    // (the panel asks whether to add it to the TPC too, and confirms the save)
                    Assert.Equal("Saved.", messaggi.Last());
                    // Esegui with true returns the scalar; the description is concatenated into
                    // the SQL, while the node goes in as @ID.
                    nuovo = (Guid)Esegui("SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WHERE IDNODO = @ID AND DESCRI = '" + descri + "'", SeedNode, true);
                }
                // The new instrument must have 4 detail rows.
                Assert.Equal(4L, Convert.ToInt64(Esegui("SELECT COUNT(*) FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE IDDISPOSITIVO = @ID", nuovo, true)));
            }
            finally
            {
                // Rows are deleted children first, TPC row details before TPC rows and details
                // before the instrument, so no row is removed while others still refer to it.
                foreach (string sql in new[] { "DELETE FROM TPC_ROW_DETAILS WHERE TPC_ROW_ID IN (SELECT TPC_ROW_ID FROM TPC_ROW WHERE IDDISPOSITIVO = @ID)",
                    "DELETE FROM TPC_ROW WHERE IDDISPOSITIVO = @ID", "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE IDDISPOSITIVO = @ID",
                    "DELETE FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = @ID" })
                    Esegui(sql, nuovo);
                MDIMainForm._user = utente;
            }
        }

        [Fact]
        public void TpcShowsTheSeededInstrumentsTilePaintedWithItsMeasures()
        {
            using (var f = new Form())
            {
                var p = new pnlTPC();
                f.Controls.Add(p);
                f.Show();
                p.SettaPanel(new DBConnection(Standins.SqlConn), "EN");
                p.RicostruisciTPC();
                // The rebuilt TPC must hold both measures of the seeded instrument.
                Assert.True(p.ExistMeasure(SeedInstrument, new Guid("a1a1a1a1-0000-4000-8000-000000000701")));
                Assert.True(p.ExistMeasure(SeedInstrument, new Guid("a1a1a1a1-0000-4000-8000-000000000702")));
                // the tile's caption is painted: white text on the tile
                var tile = (ctrl.wt_TPCCtrl)p.Controls.Find(SeedInstrument.ToString(), true).Single();
                var caption = tile.Controls.Find("wt_caption", false).Single();
                Assert.Equal("MBT-2 line 1", caption.Text);
                // The caption is rendered off screen and its exact-white pixels counted; more than
                // 20 means white text was drawn, whereas a caption painted without it would leave
                // few or none.
                var bmp = new System.Drawing.Bitmap(caption.Width, caption.Height);
                caption.DrawToBitmap(bmp, new System.Drawing.Rectangle(System.Drawing.Point.Empty, caption.Size));
                int bianchi = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == System.Drawing.Color.White.ToArgb()) bianchi++;
                Assert.True(bianchi > 20, "caption pixels: " + bianchi);
            }
        }

        [Fact]
        public void CycleEditorListsTheProgrammableVariablesOfTheChosenModel()
        {
            using (var f = new Form())
            {
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    var p = new pnlCiclo_Dettaglio();
                    f.Controls.Add(p);
                    f.Show();
                    p.Connessione = new DBConnection(Standins.SqlConn);
                    Assert.True(p.Nuovo());
                    var modulo = Campo<ctrl.wt_ComboAttribute>(p, "wt_Modulo");
                    // Clearing the selection first makes setting SeedModel a change even if the
                    // combo had already chosen it.
                    modulo.SelectedIndex = -1;
                    modulo.SelectedValue = SeedModel;
                    var variabili = (DataTable)Campo<Infragistics.Win.UltraWinGrid.UltraDropDown>(p, "grdElencoVariabili").DataSource;
                    // The variable list must hold exactly VarSP1, in a one-element array.
                    Assert.Equal(new object[] { VarSP1 }, variabili.Rows.Cast<DataRow>().Select(r => r["IDVAR"]).ToArray());
                });
                // No message box may appear while the editor loads the model's variables.
                Assert.Empty(messaggi);
            }
        }

        [Fact]
        public void EngineRaisesTheInstrumentsAlarmLogsItAndMailsIt()
        {
            // Short cycles; the alarm AL1 shown at once (no delay), so it is mailed once it is a minute old.
            Esegui("UPDATE NODI SET T_EV_VELOCI = 1, T_RINFRESCO = 1 WHERE IDNODO = @ID", SeedNode);
            Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET RITARDO_ALLARME = 0 WHERE ID = @ID", DettAL1);
            // _idNodo is read first so the finally block can restore it.
            FieldInfo idNodo = typeof(MDIMainForm).GetField("_idNodo", BindingFlags.NonPublic | BindingFlags.Static);
            object nodoPrima = idNodo.GetValue(null);
            idNodo.SetValue(null, SeedNode);    // the node of Configurazione.xml, the mail server node
            // Starting one second early keeps mails and log rows written in the same second as the
            // start inside the checks below.
            DateTime inizio = DateTime.Now.AddSeconds(-1);
            // Path.Combine throws if STANDIN_DIR is not set.
            string mailDir = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DIR"), "mail");
            var conn = new DBConnection(Standins.SqlConn);
            var s = new BLLibrary.Strumenti(conn, SeedNode);
            // inviata is set once a mail listing AL1 is sent, and chiuso once the engine has
            // finished closing monitoring.
            ManualResetEvent inviata = new ManualResetEvent(false), chiuso = new ManualResetEvent(false);
            // True only while monitoring runs, so the finally block stops it only if an assertion
            // failed in between.
            bool avviato = false;
            try
            {
                var mail = new Mail.clsMail();
                mail.AccediInfoMail(conn);
                // As the main window joins the engine: readings shown, texts, mails through clsMail.
                s.OnMonitoraggio += (lett, dv, id) => { };
                s.OnGetLocaleDescri += k => MDIMainForm.resourceMan.getString(k, k);
                s.OnSendMail += (Guid id, ArrayList allarmi, ArrayList ids, out string dett) =>
                {
                    // An empty alarm list gives the text "Stato normale" and a non-alarm mail;
                    // otherwise the alarms are listed after "Allarme".
                    dett = allarmi.Count == 0 ? "Stato normale" : "Allarme " + string.Join(", ", allarmi.Cast<object>());
                    string err = string.Empty;
                    bool ok = mail.SendMail("NODE1\\TCP1\\1", "MBT-2 line 1", dett, dett, allarmi.Count > 0, DateTime.Now.ToString(), string.Empty, ref err);
                    if (ok && allarmi.Contains(VarAL1))
                        inviata.Set();
                    return ok;
                };
                // FinalizzaChiusuraMonitoraggio runs before chiuso is signalled, so a test waiting
                // on chiuso sees the close completed.
                s.OnFinalizeCloseMonitoring += () => { s.FinalizzaChiusuraMonitoraggio(); chiuso.Set(); };
                s.Lingua = "EN";
                Assert.True(s.CaricaNodo(false));
                // Monitoraggio returns 0 when it starts (true) or stops (false) successfully.
                Assert.Equal(0, s.Monitoraggio(true));
                avviato = true;
                // The stand-in holds the alarm 140 s and clears it 20 s: within one round it lasts its minute.
                Assert.True(inviata.WaitOne(TimeSpan.FromSeconds(240)), "no alarm mail");
                // Cleared before the stop so the finally block does not stop monitoring a second
                // time.
                avviato = false;
                Assert.Equal(0, s.Monitoraggio(false));
                Assert.True(chiuso.WaitOne(20000), "monitoring did not stop");

                // At least one .eml written since the start must name the instrument's caption and
                // AL1's id.
                Assert.Contains(Directory.GetFiles(mailDir, "*.eml").Where(m => File.GetLastWriteTime(m) >= inizio).Select(File.ReadAllText),
                    m => m.Contains("MBT-2 line 1") && m.Contains(VarAL1.ToString()));
                WTConnection c = new WTConnection(Standins.SqlConn);
                c.Open();
                try
                {
                    // The engine must also have logged an 'A' state for the instrument since the
                    // start.
                    WTCommand cmd = new WTCommand("SELECT COUNT(*) FROM LOG_DISPOSITIVI WHERE IDDISPOSITIVO = @ID AND STATO = 'A' AND DATA >= @DATA", c);
                    cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, (object)SeedInstrument);
                    cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, (object)inizio);
                    Assert.True(Convert.ToInt32(cmd.ExecuteScalar()) > 0, "no alarm in LOG_DISPOSITIVI");
                }
                finally
                {
                    c.Close();
                }
            }
            finally
            {
                if (avviato && s.Monitoraggio(false) == 0)
                    chiuso.WaitOne(20000);
                idNodo.SetValue(null, nodoPrima);
                // Puts the cycle times, the instrument's state and AL1's delay back to fixed
                // values so later runs start from the same seed.
                Esegui("UPDATE NODI SET T_EV_VELOCI = 20, T_RINFRESCO = 10 WHERE IDNODO = @ID", SeedNode);
                Esegui("UPDATE DISPOSITIVI_CORRENTI SET STATO = '10' WHERE IDDISPOSITIVO = @ID", SeedInstrument);
                Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET RITARDO_ALLARME = 1 WHERE ID = @ID", DettAL1);
            }
        }

        [Fact]
        public void DailyBackupWritesTheBackupFileThroughOsql()
        {
            // The backup settings a user gives: enabled, at the next minute, into a folder.
            string bin = Path.GetDirectoryName(typeof(SeedAndStandinsTests).Assembly.Location);
            string dir = Path.Combine(Path.GetTempPath(), "backup" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(bin, "Backup.xsd"), Path.Combine(dir, "Backup.xsd"));
            var backup = new XML.XMLBackup();
            backup.Default(dir);
            backup.SettaAbilitato(true);
            // The start is minutes since midnight plus one; at 14:30:40, TotalMinutes is 870.67,
            // the cast gives 870, and the backup is set for 871, 14:31.
            backup.SettaInizio((int)DateTime.Now.TimeOfDay.TotalMinutes + 1);
            backup.SettaPath(dir);
            // The previous backup settings are kept for the finally block.
            var bakPrima = MDIMainForm.backupFile;
            MDIMainForm.backupFile = backup;

            // The main window's backup thread, started from the program's folder, where OSQL.exe is.
            var form = (MDIMainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MDIMainForm));
            // Its finalizer is suppressed because the constructor never set the object up.
            GC.SuppressFinalize(form);
            typeof(MDIMainForm).GetField("_conn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new DBConnection(Standins.SqlConn));
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = bin;
            try
            {
                // (after its run the thread waits hours before it checks the file: it is interrupted at the end)
                var t = new Thread(() =>
                {
                    try { typeof(MDIMainForm).GetMethod("BackupHandler", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null); }
                    catch (TargetInvocationException) { }
                }) { IsBackground = true };
                t.Start();
                // Polls every 500 ms for up to 100 s, enough for the minute set above to arrive.
                DateTime limite = DateTime.Now.AddSeconds(100);
                while (Directory.GetFiles(dir, "ALNOTIA*.dat_bak").Length == 0 && DateTime.Now < limite)
                    Thread.Sleep(500);
                string copia = Assert.Single(Directory.GetFiles(dir, "ALNOTIA*.dat_bak"));
                // The one-second pause gives the backup time to write data before the length
                // check.
                Thread.Sleep(1000);
                Assert.True(new FileInfo(copia).Length > 0);
                t.Interrupt();
                t.Join(5000);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                MDIMainForm.backupFile = bakPrima;
            }
        }

        [Fact]
        public void SetupPanelsDatabaseSizeComesFromTheServersDataFiles()
        {
            // The size comes back as a string; double.Parse reads it with the current culture and
            // it must be above zero.
            Assert.True(double.Parse(DBLibrary.Dati.Utilities.DaiDimensioniDB(Standins.SqlConn)) > 0);
        }

        [Fact]
        public void ComboSelectsTheValuesItemWhileAnEarlierRowIsDeletedAndNotSaved()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("DESCRI", typeof(string));
            dt.Rows.Add(1, "uno");
            dt.Rows.Add(2, "due");
            dt.Rows.Add(3, "tre");
            dt.Rows.Add(4, "quattro");
            // AcceptChanges makes row 0 an unchanged row, so Delete only marks it Deleted: it
            // stays in dt.Rows but leaves the default view.
            dt.AcceptChanges();
            dt.Rows[0].Delete();
            using (Form f = new Form())
            {
                var combo = new AlnoTia.ctrl.wt_ComboAttribute();
                f.Controls.Add(combo);
                combo.ValueMember = "ID";
                combo.DisplayMember = "DESCRI";
                combo.DataSource = dt;
                // dt.Rows holds uno(deleted), due, tre, while the view holds due, tre, quattro;
                // the value 3 sits at position 2 in dt.Rows, but position 2 in the view is
                // quattro, so the combo must select tre by its value.
                combo.SelectedValue = 3;
                Assert.Equal("tre", combo.Text);
            }
        }
    }
}
