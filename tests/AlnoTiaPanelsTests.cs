using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoTia.pnl;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The statics the main window sets before it builds a panel (configuration, language texts,
    /// node settings), over the SQL Server stand-in (tests/run.sh gives the X display).
    /// </summary>
    public class PannelliFixture
    {
        /// <summary>
        /// Runs once per test class through IClassFixture, and again from tests that need English
        /// back after other panels changed the configuration's language.
        /// </summary>
        public PannelliFixture()
        {
            MDIMainForm.configFile = new XML.XMLConfig();
            // The configuration is read from the folder that holds the test assembly, so the test
            // output must carry the configuration file.
            MDIMainForm.configFile.Open(System.IO.Path.GetDirectoryName(typeof(PannelliFixture).Assembly.Location));
            // English: the language of the seed's quantity descriptions.
            MDIMainForm.resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", "EN", typeof(MDIMainForm).Assembly);
            MDIMainForm.resourceMan.setCulture("EN");
            // The configuration table is loaded from the test database here, so panels that read
            // it at construction find it filled.
            MDIMainForm._configurazione = new dtConfigurazione(new DBConnection(Standins.SqlConn));
            MDIMainForm._configurazione.Load();
        }
    }

    /// <summary>The panels' jobs through their own code: login, users, history.</summary>
    public class AlnoTiaPanelsTests : IClassFixture<PannelliFixture>
    {
        /// <summary>
        /// Fixed ids of seed rows: the instrument, its node, its T1 variable, T1's detail and T1's
        /// description; the history tests look up rows by these values.
        /// </summary>
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");
        static readonly Guid SeedNode = new Guid(Standins.SeedNodeId);
        static readonly Guid VarT1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000d1");
        static readonly Guid DettT1 = new Guid("a1a1a1a1-0000-4000-8000-000000000701");
        static readonly Guid DescriT1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000f1");

        /// <summary>
        /// Runs an action while a timer answers every message box it opens, and returns their
        /// texts (Mono's message box keeps its text in msgbox_text).
        /// </summary>
        internal static List<string> RispondiMessaggi(Action azione, DialogResult risposta = DialogResult.OK)
        {
            // Texts of the closed boxes in the order they were closed; a box with no msgbox_text
            // field gives its title instead.
            var testi = new List<string>();
            // This is the Windows Forms timer, so it ticks only while a message loop runs, such as
            // the loop of a modal box the action opens; ticks then close that box and the action
            // goes on.
            using (var t = new Timer { Interval = 50 })
            {
                // ToList takes a snapshot first, because closing a form removes it from
                // Application.OpenForms while it is being walked.
                t.Tick += (s, e) =>
                {
                    // (the progress dialog is closed by its own work, as for the user)
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is Dlg.dlgInfoWorking)).ToList())
                    {
                        var campo = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        testi.Add(campo != null ? (string)campo.GetValue(f) : f.Text);
                        // Setting DialogResult before Close makes ShowDialog return this answer,
                        // e.g. Yes to a delete question.
                        f.DialogResult = risposta;
                        f.Close();
                    }
                };
                t.Start();
                azione();
            }
            return testi;
        }

        internal static T Campo<T>(Control pannello, string nome) where T : Control
        {
            // Searches every nested child; Single throws when the name is missing or found twice,
            // so a renamed control fails the test instead of acting on the wrong one.
            return (T)pannello.Controls.Find(nome, true).Single();
        }

        internal static void Clic(Control c)
        {
            // OnClick is protected, so it is called by reflection; it raises Click and runs the
            // panel's own handlers as a user click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The panel is built inside the answered action, so boxes opened by its constructor are
        /// also collected; ok is true only if the OK event fired during Accedi.
        /// </summary>
        internal static pnlLogin Accedi(string utente, string password, out bool ok, out List<string> messaggi)
        {
            pnlLogin p = null;
            bool entrato = false;
            messaggi = RispondiMessaggi(() =>
            {
                p = new pnlLogin();
                p.OK += () => entrato = true;
                p.Accedi(utente, password);
            });
            ok = entrato;
            return p;
        }

        [Fact]
        public void LoginPanelLetsTheSeedAdminInWithItsRightsAndRefusesAWrongPassword()
        {
            // The seed admin has an empty password and holds right 0.
            pnlLogin p = Accedi("admin", "", out bool ok, out List<string> messaggi);
            Assert.Empty(messaggi);
            Assert.True(ok);
            Assert.Contains(0, p.Autorizzazioni.Cast<int>());

            // A wrong password and an unknown login each leave ok false and show exactly one box,
            // with the texts below.
            Accedi("admin", "sbagliata", out ok, out messaggi);
            Assert.False(ok);
            Assert.Equal(new[] { "Invalid password" }, messaggi);

            Accedi("nessuno", "", out ok, out messaggi);
            Assert.False(ok);
            Assert.Equal(new[] { "Login not found" }, messaggi);
        }

        /// <summary>Fills the users panel for a new user with the given rights and clicks Save.</summary>
        static List<string> NuovoUtente(string login, string password, params int[] diritti)
        {
            // Nuovo puts the panel into new-record mode before the fields are set; right d is the
            // check box named AUT_CHECK_d, e.g. rights 3 and 4 tick AUT_CHECK_3 and AUT_CHECK_4.
            // Returns the boxes the Save click shows.
            return RispondiMessaggi(() =>
            {
                var u = new pnlUser();
                u.Connessione = new DBConnection(Standins.SqlConn);
                u.Nuovo();
                Campo<ctrl.wt_SimpleAttribute>(u, "wt_Cognome").Value = "Rossi";
                Campo<ctrl.wt_SimpleAttribute>(u, "wt_Nome").Value = "Mario";
                Campo<ctrl.wt_SimpleAttribute>(u, "wt_Login").Value = login;
                Campo<ctrl.wt_CheckAttribute>(u, "wt_ChangePsw").Checked = true;
                Campo<ctrl.wt_SimpleAttribute>(u, "wt_psw").Value = password;
                Campo<ctrl.wt_SimpleAttribute>(u, "wt_rptPsw").Value = password;
                Campo<ctrl.wt_CheckAttribute>(u, "wt_Abilitato").Checked = true;
                foreach (int d in diritti)
                    Campo<ctrl.wt_CheckAttribute>(u, "AUT_CHECK_" + d).Checked = true;
                Clic(Campo<Control>(u, "lblSave"));
            });
        }

        [Fact]
        public void UsersPanelSavesANewUserWithRightsWhoThenLogsInUntilDeleted()
        {
            // "u" plus the first eight hex digits of a new Guid, e.g. "u3f9a0c12", so users saved
            // by earlier runs do not clash.
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(new[] { "Saved." }, NuovoUtente(login, "pw1", 3, 4));

            pnlLogin p = Accedi(login, "pw1", out bool ok, out List<string> messaggi);
            Assert.True(ok);
            // Rights are sorted before comparing because the panel's order is not fixed.
            Assert.Equal(new[] { 3, 4 }, p.Autorizzazioni.Cast<int>().OrderBy(i => i));
            Assert.Equal("Rossi Mario", p.userName);

            // The user opened from the users' tree and deleted, the question answered Yes.
            messaggi = RispondiMessaggi(() =>
            {
                var u = new pnlUser();
                u.Connessione = new DBConnection(Standins.SqlConn);
                // The id comes from the login that just succeeded; Accedi loads that user into the
                // panel before Delete is clicked.
                u.IDUser = p.userId.ToString();
                u.Accedi();
                Clic(Campo<Control>(u, "lblElimina"));
            }, DialogResult.Yes);
            // The delete question is the only box; after it the same credentials no longer log in.
            Assert.Single(messaggi);
            Accedi(login, "pw1", out ok, out messaggi);
            Assert.False(ok);
        }

        [Fact]
        public void UsersPanelRefusesNodeSuperAdminTogetherWithAnotherRight()
        {
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Right 5 together with right 3 gets a warning and no save, so the login below fails.
            List<string> messaggi = NuovoUtente(login, "pw1", 5, 3);
            Assert.Single(messaggi);
            Assert.StartsWith("Warning: the user holds the node super-administration authorization", messaggi[0]);

            Accedi(login, "pw1", out bool ok, out messaggi);
            Assert.False(ok);
        }

        [Fact]
        public void UsersPanelSavesAgainAfterTheDatabaseRejectedASave()
        {
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(new[] { "Saved." }, NuovoUtente(login, "pw1", 3));
            // The id is read back from UTENTI so the rights can be changed and cleaned up with
            // direct SQL.
            Guid id = new Guid(PanelsEditTests.Sql("SELECT IDUTENTE FROM UTENTI WHERE LOGIN = @L", "@L", login).ToString());
            try
            {
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    var u = new pnlUser();
                    u.Connessione = new DBConnection(Standins.SqlConn);
                    u.IDUser = id.ToString();
                    u.Accedi();
                    Clic(Campo<Control>(u, "lblModify"));
                    Campo<ctrl.wt_CheckAttribute>(u, "AUT_CHECK_4").Checked = true;
                    // Another station gives the same right meanwhile: the save is rejected; it takes it back, and Save is clicked again.
                    PanelsEditTests.Sql("INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES (@ID, 4)", "@ID", id);
                    // This first save meets the row just inserted and is rejected; no box is
                    // expected from it, since only "Saved." is asserted.
                    Clic(Campo<Control>(u, "lblSave"));
                    PanelsEditTests.Sql("DELETE FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @ID AND IDAUTORIZZAZIONE = 4", "@ID", id);
                    // After the conflicting row is deleted, the same panel saves again without
                    // being reopened.
                    Clic(Campo<Control>(u, "lblSave"));
                });
                Assert.Equal(new[] { "Saved." }, messaggi);
                // Two rights remain: 3 from creation and 4 from the second save.
                Assert.Equal(2, Convert.ToInt32(PanelsEditTests.Sql("SELECT COUNT(*) FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @ID", "@ID", id)));
            }
            finally
            {
                // In finally, so a failing assertion still removes the user; its rights rows go
                // first, then the user row.
                PanelsEditTests.Sql("DELETE FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @ID", "@ID", id);
                PanelsEditTests.Sql("DELETE FROM UTENTI WHERE IDUTENTE = @ID", "@ID", id);
            }
        }
    
        /// <summary>Logs a reading of the seed instrument's T1 now, as monitoring does.</summary>
        internal static void RegistraLettura(float val)
        {
            // Each zero asserted is the call's success result: DaiMonitoraggi fills the node's
            // monitoring data, AggiornaVariabile stores val for T1 stamped now, and the log copy
            // is then archived for the instrument.
            dtDispositivo d = new dtDispositivo(Standins.SqlConn);
            d.IDNodo = SeedNode;
            d.Lingua = "EN";
            Assert.Equal(0, d.DaiMonitoraggi());
            string msg = string.Empty;
            bool changed = false;
            d.AggiornaVariabile(SeedInstrument, VarT1, ref val, true, true, DateTime.Now, ref msg, ref changed);
            // The log clone is taken after the value is stored, so ArchiviaLog writes the new
            // reading.
            d.CloneLocalDataset(dtDispositivo.CLONE_TYPE.log);
            Assert.Equal(0, d.ArchiviaLog(SeedInstrument, "M", false, false, ref msg));
        }

        [Fact]
        public void HistoryPanelShowsTheReadingLoggedForTheInstrument()
        {
            new PannelliFixture(); // English again: opening the setup panels sets the language of the configuration
            RegistraLettura(654f);

            pnlStrumento_Storico p = null;
            using (var f = new Form())
            {
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    p = new pnlStrumento_Storico();
                    f.Controls.Add(p);
                    f.Show();
                    p.SettaPanel(SeedInstrument, new DBConnection(Standins.SqlConn), 0);
                    p.DefaultVar = DettT1;
                    // The period ends at the second the panel opens: a minute on, as the user sets it.
                    Campo<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(p, "wt_end").Value = DateTime.Now.AddMinutes(1);
                });
                // The panel's worker is read by reflection so the test can wait for each step's
                // background load.
                var lavoratore = (System.ComponentModel.BackgroundWorker)typeof(pnlStrumento_Storico).GetField("wt_lavoratore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
                // Clicks Next, then pumps messages until the worker is done or a minute has
                // passed; one more DoEvents lets the completed handlers bind the grids.
                Action avanti = () =>
                {
                    Clic(Campo<Control>(p, "wt_btnNext"));
                    DateTime limite = DateTime.Now.AddMinutes(1);
                    while (lavoratore.IsBusy && DateTime.Now < limite) Application.DoEvents();
                    Application.DoEvents();
                };
                // Step 1 lists the instrument's quantities, the default one shown; step 2 reads the history.
                messaggi.AddRange(RispondiMessaggi(avanti));
                var grandezze = (DataSet)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoGrandezze").DataSource;
                // The T1 description must be listed with ST_SHOW true, i.e. the default quantity
                // set through DefaultVar is shown.
                Assert.Contains(grandezze.Tables["GRANDEZZE"].Rows.Cast<DataRow>(), r => r["IDDESCRI"].Equals(DescriT1) && Equals(r["ST_SHOW"], true));
                messaggi.AddRange(RispondiMessaggi(avanti));
                Assert.Empty(messaggi);

                // The data grid shows the quantities (DATI_VAR) with their logged values (DATI_LOG).
                var dati = (DataSet)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoDati").DataSource;
                // 654f widens to exactly 654.0, so the equality check is exact.
                Assert.Contains(dati.Tables["DATI_LOG"].Rows.Cast<DataRow>(), r => r["IDDESCRI"].Equals(DescriT1) && Convert.ToDouble(r["VALORE"]) == 654.0);
            }
        }

        [Fact]
        public void EveryPanelTheMainWindowCreatesOpens()
        {
            // Built as CreaPanel (MDIMainForm.PanelsAndTreeIcons) builds them, plus the login panel.
            var conn = new DBConnection(Standins.SqlConn);
            // Each panel gets its own form, disposed after it; the assertion means none opens a
            // box while being built, shown and given one round of messages.
            foreach (Func<Control> crea in new Func<Control>[] { () => new pnlTPC(), () => new pnlSinottico(), () => new pnlSDCard_TPC(), () => new pnlSDCard_Import(),
                () => new pnlSDCard_Strumento(conn), () => new pnlUser(), () => new pnlNodo(), () => new pnlInfoStrumento(), () => new pnlStrumento(true, true, conn),
                () => new pnlStorico(), () => new pnlStoricoAllarmi(), () => new pnlGestioneCicli(), () => new pnlSetup(), () => new pnlSetupSDOnly(), () => new pnlNoLink(),
                () => new pnlErrorMode(), () => new pnlErrorRangeMode(), () => new pnlDisabled(), () => new pnlHACCP(), () => new pnlLogin() })
            {
                using (var f = new Form())
                {
                    Assert.Empty(RispondiMessaggi(() =>
                    {
                        Control p = crea();
                        p.Dock = DockStyle.Fill;
                        f.Controls.Add(p);
                        f.Show();
                        Application.DoEvents();
                    }));
                }
            }
        }

        [Fact]
        public void HistoryPanelOpenedAgainStillListsTheInstrumentsQuantities()
        {
            new PannelliFixture();
            RegistraLettura(432f);
            using (var f = new Form())
            {
                pnlStorico p = null;
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    p = new pnlStorico { Dock = DockStyle.Fill };
                    f.Controls.Add(p);
                    f.Show();
                    // The main window sets the mode on every visit of the history node.
                    p.Connessione = new DBConnection(Standins.SqlConn);
                    // Set twice, as repeated visits to the history node set it.
                    p.OnlyDatalogger = false;
                    p.OnlyDatalogger = false;
                    p.InizializzaWizard();
                    // The grid is read as a DataGridView to select the seed instrument's row
                    // through its bound IDDISPOSITIVO.
                    var strumenti = (DataGridView)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoStrumenti");
                    strumenti.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["IDDISPOSITIVO"], SeedInstrument)).Selected = true;
                    Clic(Campo<Control>(p, "wt_btnNext"));
                    // The end is moved a minute on so the reading logged just before falls inside
                    // the period.
                    Campo<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(p, "wt_end").Value = DateTime.Now.AddMinutes(1);
                    Clic(Campo<Control>(p, "wt_btnNext"));
                });
                Assert.Empty(messaggi);
                DataSet ds = (DataSet)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoGrandezze").DataSource;
                Assert.Contains(ds.Tables["GRANDEZZE"].Rows.Cast<DataRow>(), r => r["IDDESCRI"].Equals(DescriT1));
            }
        }

        [Fact]
        public void LoginPanelLetsInAUserWhoseEmptyPasswordComesBackPaddedWithBlanks()
        {
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(new[] { "Saved." }, NuovoUtente(login, "pw1", 3));
            // An empty password as a fixed-width column returns it.
            PanelsEditTests.Sql("UPDATE UTENTI SET PASSWORD = @P WHERE LOGIN = @L", "@P", "    ", "@L", login);

            Accedi(login, "", out bool ok, out List<string> messaggi);
            Assert.Empty(messaggi);
            Assert.True(ok);
        }
    

        [Fact]
        public void TpcConfigWizardOnADatabaseErrorSaysSoAndLeavesOnlyCancel()
        {
            // Opened as TPC_Configura (MDIMainForm) opens it: over the database, and over one that does not answer.
            foreach (string cs in new[] { Standins.SqlConn, "Data Source=127.0.0.1,1;Initial Catalog=ALNOTIA;User ID=SA;Password=test;Connect Timeout=2;" })
            {
                Dlg.dlgWiz_TPC_Config d = null;
                // The constructor loads the data and shows the error box itself, so it is built
                // inside the answered action.
                List<string> messaggi = RispondiMessaggi(() => d = new Dlg.dlgWiz_TPC_Config(new DBConnection(cs), "EN"));
                try
                {
                    d.Show();
                    Application.DoEvents();
                    if (cs == Standins.SqlConn)
                    {
                        Assert.Empty(messaggi);
                        Clic(Campo<Control>(d, "wt_btnNext"));
                        Assert.True(Campo<Control>(d, "pnlStep2").Visible);
                    }
                    else
                    {
                        // Nothing was loaded: the user is told, and Next, Back, Finish and the device lists are off.
                        Assert.Equal(new[] { "WARNING: errors occurred accessing the SQL server. Check the connection. " }, messaggi);
                        // Passes only if none of the four controls is enabled.
                        Assert.DoesNotContain(new[] { "wt_btnNext", "wt_btnPrec", "wt_btnEnd", "pnlStep1" }, n => Campo<Control>(d, n).Enabled);
                    }
                    Clic(Campo<Control>(d, "wt_btnCancel"));
                    // Cancel stays usable in both cases and closes with DialogResult Cancel.
                    Assert.Equal(DialogResult.Cancel, d.DialogResult);
                }
                finally
                {
                    // Disposed in finally, so a failed assertion does not leave the dialog open
                    // for the next connection string.
                    d.Dispose();
                }
            }
        }
}
}
