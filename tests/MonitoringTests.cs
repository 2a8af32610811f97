/*
 * Drives MDIMainForm end to end: Client Mode monitoring on a station set up as another node, the
 * HACCP mail schedule and report, and the monitor panel's state rows. Esegui runs the form's
 * message loop with a 500 ms timer that closes modal forms and calls a step function each tick.
 * The loop stops when the step returns true or the time is up, then runs an optional finish action
 * and closes the form. Private members are reached by reflection. PostazioneClient moves the
 * current directory to a temporary configuration with a different node id, and the client tests
 * put it back in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLLibrary;
using DBLibrary.Connessione;
using PeltaDex;
using Xunit;
using static AlnoTia.Tests.PanelsEditTests;

namespace AlnoTia.Tests
{
    /// <summary>
    /// Client Mode monitoring and the HACCP mail schedule through the main form's own start
    /// (SQL Server, instrument and SMTP stand-ins; tests/run.sh gives the X display).
    /// </summary>
    public class MonitoringTests
    {
        static readonly Guid Nodo = new Guid(Standins.SeedNodeId);
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");

        static object Campo(MDIMainForm frm, string nome)
        {
            // GetField returns null for a wrong name, so a misspelt field throws a
            // NullReferenceException here.
            return typeof(MDIMainForm).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
        }

        /// <summary>Runs the form's loop (closing message boxes) until passo returns true or the time is up.</summary>
        static void Esegui(MDIMainForm frm, int secondi, Func<bool> passo, Action fine = null)
        {
            // The deadline counts from the call, so the form's start-up is part of the time
            // allowed.
            DateTime limite = DateTime.Now.AddSeconds(secondi);
            Timer t = new Timer { Interval = 500 };
            t.Tick += delegate
            {
                // Only modal forms other than the main one are closed, before the step runs.
                foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o != frm && o.Visible && o.Modal).ToArray())
                    o.Close();
                // The deadline is checked first, so passo is not called once the time is up. fine
                // runs before the form closes, while the form's fields still hold their values.
                if (DateTime.Now > limite || passo())
                {
                    t.Stop();
                    fine?.Invoke();
                    frm.Close();
                }
            };
            t.Start();
            Application.Run(frm);
        }

        /// <summary>
        /// Makes the current directory a client station: another node in its Configurazione.xml, as
        /// started with -A. Returns the tests' own folder, to go back to.
        /// </summary>
        static string PostazioneClient()
        {
            string bin = Path.GetDirectoryName(typeof(MonitoringTests).Assembly.Location);
            // A folder with a new name on each call; only the two schemas and the configuration
            // are copied into it.
            string dir = Path.Combine(Path.GetTempPath(), "client" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "Configurazione.xsd", "Backup.xsd" })
                File.Copy(Path.Combine(bin, f), Path.Combine(dir, f));
            // Every occurrence of the seed node id becomes a new GUID, so this station is not the
            // seeded node.
            File.WriteAllText(Path.Combine(dir, "Configurazione.xml"), File.ReadAllText(Path.Combine(bin, "Configurazione.xml")).Replace(Standins.SeedNodeId, Guid.NewGuid().ToString()));
            Environment.CurrentDirectory = dir;
            return bin;
        }

        [Fact]
        public void ClientPollingStopsWhileAReadingWaitsForTheTree()
        {
            // The database polling of a client station reads while a tree update holds the tree;
            // the polling is stopped then, as the monitoring toggle stops it.
            string bin = PostazioneClient();
            // statico reads a private static field of the form. albero is the form's tree method,
            // called with (false, true, "TEST") to take the tree and with (true, false, "ALL") to
            // give it back; its bool result tells whether the tree was taken.
            Func<string, object> statico = n => typeof(MDIMainForm).GetField(n, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            MethodInfo albero = typeof(MDIMainForm).GetMethod("LiberaAlberoStrumenti", BindingFlags.NonPublic | BindingFlags.Instance);
            bool preso = false, fermato = false;
            System.Threading.Tasks.Task<Database.ERR> stop = null;
            DateTime limite = DateTime.MaxValue;
            try
            {
                MDIMainForm frm = new MDIMainForm("admin", "", true);
                Esegui(frm, 120, () =>
                {
                    if (!preso)
                    {
                        // The tree is taken only once _bReadOnMonitoraggio shows that polling is
                        // reading.
                        preso = (bool)statico("_bReadOnMonitoraggio") && (bool)albero.Invoke(frm, new object[] { false, true, "TEST" });
                        return false;
                    }
                    if (stop == null)
                    {
                        // The reading thread has asked for the tree and waits for it.
                        if (((System.Collections.ArrayList)Campo(frm, "_waitTreePollingQueue")).Count == 0) return false;
                        Database db = (Database)Campo(frm, "_db");
                        // Polling(false, …) runs on a worker with the form's static interval and
                        // node id, while the tree is still held. The 60 s limit ends the loop if
                        // the stop never completes.
                        stop = System.Threading.Tasks.Task.Run(() => db.Polling(false, (int)statico("_IntervalSecond"), (Guid)statico("_idNodo"), string.Empty));
                        limite = DateTime.Now.AddSeconds(60);
                        return false;
                    }
                    // The loop ends either way; the asserts after the run judge fermato and the
                    // stop's result.
                    fermato = stop.IsCompleted;
                    return fermato || DateTime.Now > limite;
                }, () =>
                {
                    // The tree is given back, and the form sees its polling off, as after the toggle.
                    if (preso) albero.Invoke(frm, new object[] { true, false, "ALL" });
                    typeof(MDIMainForm).GetField("_bReadOnMonitoraggio", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                });
            }
            finally
            {
                Environment.CurrentDirectory = bin;
            }
            Assert.NotNull(stop);
            Assert.True(fermato, "the polling was still stopping after 60 s");
            // The stop must end with ERR.Nessuno.
            Assert.Equal(Database.ERR.Nessuno, stop.Result);
        }

        [Fact]
        public void ClientModeShowsTheEngineReadingInTheTreeAndOpensTheInstrument()
        {
            // 001's engine monitors the seeded node, as the node's own station does after the key check.
            Sql("UPDATE NODI SET T_EV_VELOCI = 1, T_RINFRESCO = 1 WHERE IDNODO = @P0", "@P0", Nodo);
            // No engine event is left without a handler. OnGetMessageEvent returns the default
            // text, OnGetLocaleDescri returns the id, and closing calls back into
            // FinalizzaChiusuraMonitoraggio.
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            s.OnShowMessageEvent += (m, b) => { };
            s.OnShowStateEvent += (m, b) => { };
            s.OnMonitoraggio += (l, dv, id) => { };
            s.OnGetMessageEvent += (id, def) => def;
            s.OnGetLocaleDescri += id => id;
            s.OnFinalizeCloseMonitoring += () => s.FinalizzaChiusuraMonitoraggio();
            s.Lingua = "IT";
            // The engine must load the node and start monitoring before the client form starts;
            // Monitoraggio(false) in the finally stops it.
            Assert.True(s.CaricaNodo(false));
            Assert.Equal(0, s.Monitoraggio(true));

            string bin = PostazioneClient();
            string lettura = null;
            Control pannello = null;
            int misure = 0;
            string[] valore = null;
            object grandezze = null;
            string[] seguente = null;
            System.Collections.Generic.List<string> aperti = new System.Collections.Generic.List<string>(), messaggi = new System.Collections.Generic.List<string>();
            try
            {
                MDIMainForm frm = new MDIMainForm("admin", "", true);
                Esegui(frm, 90, () =>
                {
                    TreeView albero = (TreeView)Campo(frm, "AlberoStrumenti");
                    // The instrument is searched at any depth of the form's tree, through
                    // Discendenti.
                    TreeNode strumento = albero.Nodes.Cast<TreeNode>().SelectMany(Discendenti).FirstOrDefault(n => n.Text.Contains("MBT-2 line 1"));
                    // First phase: wait until the instrument shows a "Misura 1 = " child, then
                    // select the instrument so that its pnlStrumento opens.
                    if (lettura == null)
                    {
                        lettura = strumento?.Nodes.Cast<TreeNode>().Select(n => n.Text).FirstOrDefault(x => x.StartsWith("Misura 1 = "));
                        if (lettura != null) albero.SelectedNode = strumento;
                        return false;
                    }
                    pannello = ((Control)Campo(frm, "pnlWork")).Controls.Cast<Control>().FirstOrDefault(c => c is pnl.pnlStrumento && c.Visible);
                    if (pannello == null) return false;
                    // Third phase, once groups are open. It waits until the history worker is idle
                    // and the display label differs from the first value saved. Then it records
                    // the label and value and reads the quantities grid's DataSource.
                    if (aperti.Count > 0)
                    {
                        // The history computes on its own worker, then lists the instrument's quantities (or says there are none).
                        object storico = typeof(pnl.pnlStrumento).GetField("pnlStorico", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pannello);
                        if (((System.ComponentModel.BackgroundWorker)storico.GetType().GetField("wt_lavoratore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(storico)).IsBusy) return false;
                        // The display follows the next readings.
                        MDIMainForm.Misura ora = ((pnl.pnlStrumento)pannello).Strumento.Misure.Values.Cast<MDIMainForm.Misura>().First(x => x.nrDisplay == 1);
                        seguente = new[] { pannello.Controls.Find("wt_lblMis1", true).Single().Text, ora.Valore.ToString("#0") };
                        // An unchanged label means no new reading has arrived yet.
                        if (seguente[0] == valore[0]) return false;
                        grandezze = ((Infragistics.Win.UltraWinGrid.UltraGrid)pannello.Controls.Find("wt_ElencoGrandezze", true).Single()).DataSource;
                        return true;
                    }
                    // Second phase, once the panel is visible. It saves the measure count and the
                    // first display's label, value and tree text. Then it selects each visible
                    // group, keeping any messages and the keys of groups whose container shows a
                    // control.
                    misure = ((pnl.pnlStrumento)pannello).Strumento.Misure.Count;
                    // The panel's first display shows the reading the tree shows; then the user opens each group shown.
                    MDIMainForm.Misura m = ((pnl.pnlStrumento)pannello).Strumento.Misure.Values.Cast<MDIMainForm.Misura>().First(x => x.nrDisplay == 1);
                    // valore holds the label, the value formatted "#0", the tree line for the
                    // measure, and the line expected as "Nome = Valore UdM". A Valore of 21.4 must
                    // give label "21".
                    valore = new[] { pannello.Controls.Find("wt_lblMis1", true).Single().Text, m.Valore.ToString("#0"),
                        strumento.Nodes.Cast<TreeNode>().Select(n => n.Text).FirstOrDefault(x => x.StartsWith(m.Nome + " = ")), m.Nome + " = " + m.Valore + " " + m.UdM };
                    Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar barra = (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar)pannello.Controls.Find("wt_MonitoraggioStrumento", true).Single();
                    foreach (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup g in barra.Groups)
                        if (g.Visible)
                        {
                            // RispondiMessaggi runs the selection and returns the texts of the
                            // messages it answered; any text fails Assert.Empty below.
                            messaggi.AddRange(AlnoTiaPanelsTests.RispondiMessaggi(() => g.Selected = true));
                            if (g.Container.Visible && g.Container.Controls.Cast<Control>().Any(c => c.Visible)) aperti.Add(g.Key);
                        }
                    return false;
                }, () => typeof(MDIMainForm).GetMethod("GestioneMonitoraggio", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null));
            }
            finally
            {
                // Runs even when the form's loop throws: stops the engine, restores the directory
                // and restores the node's times.
                s.Monitoraggio(false);
                Environment.CurrentDirectory = bin;
                Sql("UPDATE NODI SET T_EV_VELOCI = 20, T_RINFRESCO = 10 WHERE IDNODO = @P0", "@P0", Nodo);
            }
            Assert.NotNull(lettura);
            Assert.NotNull(pannello);
            MDIMainForm.Strumento st = ((pnl.pnlStrumento)pannello).Strumento;
            Assert.Equal(SeedInstrument, st.idDispositivo);
            Assert.True(misure > 0);
            // The first label must equal its formatted value, the tree line must match the
            // expected text, and the later label must differ from the first and match its own
            // value.
            Assert.Equal(valore[1], valore[0]);
            Assert.Equal(valore[3], valore[2]);
            Assert.NotEqual(valore[0], seguente[0]);
            Assert.Equal(seguente[1], seguente[0]);
            // Another node's instrument: read only (no commands, no clock setting; a Modbus instrument has no cycles).
            Assert.Equal(new[] { "Monitoraggio", "STORICO", "HACCP" }, aperti);
            Assert.Empty(messaggi);
            Assert.NotNull(grandezze);
        }

        static System.Collections.Generic.IEnumerable<TreeNode> Discendenti(TreeNode n)
        {
            // Yields the node, then all its descendants depth first.
            return new[] { n }.Concat(n.Nodes.Cast<TreeNode>().SelectMany(Discendenti));
        }

        [Fact]
        public void HaccpScheduleMailsTheReportToARecipientDueNow()
        {
            // The address carries a random part, so the mail found belongs to this run.
            string destinatario = "haccp" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost";
            Guid idDesti = Guid.NewGuid();
            // Clears MAIL_HACCP so that the enabled row inserted next is its only row.
            Sql("DELETE FROM MAIL_HACCP");
            Sql("INSERT INTO MAIL_HACCP (Mail_Enable, Mail_Subject, Mail_Text, Mail_FolderDesti, Mail_FolderSource) VALUES (1, 'HACCP', 'Report', '', '')");
            // Due at a minute that starts at least 30 s on (the start of the form must come first), every day.
            Sql("INSERT INTO MAIL_HACCP_DESTINATARI (IDDesti, Destinatario, OraInvio, [Lunedì], [Martedì], [Mercoledì], [Giovedì], [Venerdì], Sabato, Domenica, Tutti, Ritenta) VALUES (@P0, @P1, @P2, 1, 1, 1, 1, 1, 1, 1, 0, 0)",
                "@P0", idDesti, "@P1", destinatario, "@P2", DateTime.Now.AddSeconds(90).ToString("HH:mm"));
            // Links the recipient to the seeded instrument. OraInvio is now plus 90 s cut to the
            // minute: at 10:15:29 it is 10:16, 31 s away, and at 10:15:30 it is 10:17, 90 s away.
            Sql("INSERT INTO MAIL_HACCP_DISPOSITIVI_DESTINATARIO (IDDestiDispositivo, IDDesti, IDDISPOSITIVO) VALUES (@P0, @P1, @P2)", "@P0", Guid.NewGuid(), "@P1", idDesti, "@P2", SeedInstrument);
            string cartella = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DIR"), "mail");
            // Sent mails are files in the mail folder under STANDIN_DIR. posta returns the first
            // file containing the address, or null while the folder is missing.
            Func<string> posta = () => Directory.Exists(cartella) ? Directory.GetFiles(cartella).Select(File.ReadAllText).FirstOrDefault(m => m.Contains(destinatario)) : null;
            string mail = null;
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(MonitoringTests).Assembly.Location);
            try
            {
                // The loop ends as soon as such a mail appears, or after 180 s.
                Esegui(new MDIMainForm("admin", "", false), 180, () => (mail = posta()) != null);
            }
            finally
            {
                Sql("DELETE FROM MAIL_HACCP");
                Sql("DELETE FROM MAIL_HACCP_DESTINATARI WHERE IDDesti = @P0", "@P0", idDesti);
            }
            Assert.NotNull(mail);
            // The report must be attached, which shows as ".pdf" in the mail's text.
            Assert.Contains(".pdf", mail);
        }

        [Fact]
        public void HaccpReportMailsTheRecipientsAfterOneWithAMalformedAddress()
        {
            // Two recipients of the seeded instrument's report; the first typed without its domain.
            string buono = "haccp" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost";
            // Two recipient ids: the first gets the address "haccp" with no domain, the second a
            // valid address.
            Guid[] desti = { Guid.NewGuid(), Guid.NewGuid() };
            Sql("DELETE FROM MAIL_HACCP");
            Sql("INSERT INTO MAIL_HACCP (Mail_Enable, Mail_Subject, Mail_Text, Mail_FolderDesti, Mail_FolderSource) VALUES (1, 'HACCP', 'Report', '', '')");
            for (int i = 0; i < 2; i++)
            {
                // OraInvio is 08:00 and no weekday is set; the report is run directly below, not
                // through the schedule.
                Sql("INSERT INTO MAIL_HACCP_DESTINATARI (IDDesti, Destinatario, OraInvio, Tutti, Ritenta) VALUES (@P0, @P1, '08:00', 0, 0)", "@P0", desti[i], "@P1", i == 0 ? "haccp" : buono);
                Sql("INSERT INTO MAIL_HACCP_DISPOSITIVI_DESTINATARIO (IDDestiDispositivo, IDDesti, IDDISPOSITIVO) VALUES (@P0, @P1, @P2)", "@P0", Guid.NewGuid(), "@P1", desti[i], "@P2", SeedInstrument);
            }
            // resourceMan is set only when no earlier test has set it.
            if (MDIMainForm.resourceMan == null)
                MDIMainForm.resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", "ENG", typeof(MDIMainForm).Assembly);
            typeof(MDIMainForm).GetField("_idNodo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Nodo);
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(MonitoringTests).Assembly.Location);
            // The report class is internal to the program: run as the schedule runs it.
            Type report = typeof(MDIMainForm).Assembly.GetType("AlnoTia.Report.clsReport");
            // Passing true lets Activator use a non-public constructor.
            object rpt = Activator.CreateInstance(report, true);
            report.GetProperty("ConnectionString").SetValue(rpt, Standins.SqlConn);
            // The arguments are the ids, an empty List of the nested SendResults type that
            // collects one result per recipient, an empty string, null and false. The array is
            // kept so the list can be read after the call.
            object[] argomenti = { desti, Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(report.GetNestedType("SendResults", BindingFlags.NonPublic | BindingFlags.Public))), string.Empty, null, false };
            try
            {
                // Must return false, as one recipient fails.
                Assert.False((bool)report.GetMethod("CreateReport_SendMail").Invoke(rpt, argomenti));
            }
            finally
            {
                Sql("DELETE FROM MAIL_HACCP");
                foreach (Guid id in desti)
                {
                    Sql("DELETE FROM MAIL_HACCP_DESTINATARI WHERE IDDesti = @P0", "@P0", id);
                    Sql("DELETE FROM MAIL_HACCP_DISPOSITIVI_DESTINATARIO WHERE IDDesti = @P0", "@P0", id);
                }
            }
            // EmailSent in order must be false for the address without a domain and true for the
            // valid one. The first failure did not stop the second mail, whose file then exists.
            Assert.Equal(new object[] { false, true }, ((System.Collections.IEnumerable)argomenti[1]).Cast<object>().Select(r => r.GetType().GetProperty("EmailSent").GetValue(r)));
            string cartella = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DIR"), "mail");
            Assert.Contains(Directory.GetFiles(cartella).Select(File.ReadAllText), m => m.Contains(buono));
        }

        [Fact]
        public void MonitorPanelShowsAnOutputStateInItsOwnRowWhenAnInputHasTheSameName()
        {
            new PannelliFixture();
            // A visible state named "Stato 1". The input 1 and the output 2 both use it, so the
            // two share one name.
            Func<bool, MDIMainForm.Stato> stato = v => new MDIMainForm.Stato { Nome = "Stato 1", DescriUtente = "", Valore = v, Visualizza = true };
            var str = new MDIMainForm.Strumento { IsStrumentoIO = true, Misure = new System.Collections.Hashtable(), Parametri = new System.Collections.Hashtable(), Allarmi = new System.Collections.Hashtable(),
                Stati_in = new System.Collections.Hashtable { { 1, stato(false) } }, Stati_out = new System.Collections.Hashtable { { 2, stato(false) } } };
            DataTable righe = null;
            using (var f = new Form())
            {
                Assert.Empty(AlnoTiaPanelsTests.RispondiMessaggi(() =>
                {
                    var p = new pnl.pnlMonitoraggio();
                    f.Controls.Add(p);
                    f.Show();
                    p.Strum = str;
                    // The output goes on; the input stays off.
                    p.Stato_out = new System.Collections.Hashtable { { 2, stato(true) } };
                    righe = ((DataSet)typeof(pnl.pnlMonitoraggio).GetField("_ds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).Tables["RIGHE"];
                }));
            }
            // Sorted, so the order of rows in RIGHE does not matter.
            Assert.Equal(new[] { "STATI_I False", "STATI_O True" }, righe.Rows.Cast<DataRow>().Select(r => r["IDHEAD"] + " " + r["VALORE"]).OrderBy(x => x).ToArray());
        }
    }
}
