using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoTia.pnl;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;
using Xunit;
using static AlnoTia.Tests.AlnoTiaPanelsTests;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The panels' editing jobs through their own code: a new node, the history wizard's quantities,
    /// the setup saved into Configurazione.xml, a started cycle, the SD card import list.
    /// </summary>
    public class PanelsEditTests : IClassFixture<PannelliFixture>
    {
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");
        static readonly Guid SeedNode = new Guid(Standins.SeedNodeId);
        /// <summary>
        /// Kept as a string, not a Guid, because the port is stored and listed by its 36-character
        /// text: it is compared with the PORTA column and looked up in the combo with
        /// FindStringExact.
        /// </summary>
        const string SeedTcpPort = "a1a1a1a1-0000-4000-8000-0000000000e1";
        /// <summary>
        /// Identifies quantity T1 among the GRANDEZZE rows of step 3 of the history wizard.
        /// </summary>
        static readonly Guid DescriT1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000f1");

        /// <summary>Runs parameterised SQL (pairs of name and value) on the SQL Server stand-in.</summary>
        internal static object Sql(string sql, params object[] parametri)
        {
            // A new connection for every call, closed in the finally block even when the command
            // throws.
            WTConnection conn = new WTConnection(Standins.SqlConn);
            conn.Open();
            try
            {
                WTCommand cmd = new WTCommand(sql, conn);
                // The arguments alternate name and value, so ("@ID", id) makes one parameter; an
                // odd count throws IndexOutOfRangeException at i + 1.
                for (int i = 0; i < parametri.Length; i += 2)
                {
                    object v = parametri[i + 1];
                    // The SQL type comes from the value's runtime type: Guid, DateTime and int map
                    // to their own types and anything else, strings included, goes as VarChar.
                    SqlDbType t = v is Guid ? SqlDbType.UniqueIdentifier : v is DateTime ? SqlDbType.DateTime : v is int ? SqlDbType.Int : SqlDbType.VarChar;
                    // VarChar gets a size of 500 and every other type 16.
                    cmd.AddParameter((string)parametri[i], t, t == SqlDbType.VarChar ? 500 : 16, v);
                }
                // Only text beginning with upper-case "SELECT" returns the first column of the
                // first row; any other statement returns the affected-row count, boxed.
                return sql.StartsWith("SELECT") ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Reads a private instance field of the object's runtime type by name; an unknown name
        /// makes GetField return null and the call throw NullReferenceException, and a wrong T
        /// throws InvalidCastException.
        /// </summary>
        internal static T Privato<T>(object o, string nome)
        {
            return (T)o.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Sets a private static field of MDIMainForm, so the value stays for every later test in
        /// the same AppDomain.
        /// </summary>
        static void Statico(string nome, object valore)
        {
            typeof(MDIMainForm).GetField(nome, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, valore);
        }

        /// <summary>
        /// Creates a node through pnlNodo, checks its messages and the stored rows, times one save
        /// and exercises the HACCP saving-time limit on the seeded node.
        /// </summary>
        [Fact]
        public void NodePanelSavesANewNodeWithinSeconds()
        {
            // What the main window sets up after login and after the key check: the user, the
            // serial ports and alarm addresses the node's combos list.
            pnlLogin l = Accedi("admin", "", out bool ok, out List<string> messaggi);
            // The user is built from the admin login's ID, name and permissions.
            MDIMainForm._user = new Utilities.clsActualUser(l.userId.ToString(), l.userName, l.Autorizzazioni);
            var porte = new dtPorteSeriali();
            var nodo = new dtNodo(new DBConnection(Standins.SqlConn));
            nodo.CaricaNodo(SeedNode);
            // The port list offers COM7 plus the seeded node's ports and IP addresses; this is
            // what the port grid's combo lists, including SeedTcpPort.
            porte.SettaPorte(new System.Collections.ArrayList { "COM7" }, nodo.Nodo_Porte, nodo.Nodo_IndirizziIP);
            Statico("_porte", porte);
            var indirizzi = new dtIndirizzo();
            // An empty list of alarm addresses, so the alarm combos load with no items.
            indirizzi.SettaIndirizziAllarme(new System.Collections.ArrayList());
            Statico("_indirizzi", indirizzi);

            Guid id = Guid.NewGuid();
            // A name unique to this run: "N" followed by the first 8 hex digits of the new ID,
            // e.g. "N3f9c2a1b".
            string nome = "N" + id.ToString("N").Substring(0, 8);
            try
            {
                using (var f = new Form())
                {
                    var tempo = new Stopwatch();
                    // Message order inside this block: 0 name required, 1 saved, 2 not checked, 3
                    // HACCP warning, 4 saved; the assertions below take these by position.
                    messaggi = RispondiMessaggi(() =>
                    {
                        var p = new pnlNodo { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.Connessione = new DBConnection(Standins.SqlConn);
                        // The node is created with the test's own ID so the finally block can find
                        // its rows and delete them.
                        p.Nuovo(id);
                        // Lets the panel handle its pending messages before its fields are filled.
                        Application.DoEvents();
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Descri").Value = "nodo di prova";
                        // Saved without a name: refused.
                        Clic(Campo<Control>(p, "lblSave"));
                        // In the port list the user picks the seeded node's Modbus TCP/IP port (stored by its 36-character ID) for the blank row.
                        Campo<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar>(p, "wt_NodoExplorer").Groups["Porte"].Selected = true;
                        var griglia = Campo<DataGridView>(p, "wt_ElencoPorte");
                        // Row 0 is the blank row the new node offers for its first port.
                        griglia.CurrentCell = griglia.Rows[0].Cells["PORTA"];
                        // Starting the edit creates the cell's ComboBox editing control that the
                        // next lines drive.
                        griglia.BeginEdit(false);
                        // As the mouse picks it: the cell's list dropped down and the button released on the item.
                        var lista = (ComboBox)griglia.EditingControl;
                        lista.DroppedDown = true;
                        // The combo's private drop-down list control, which is the one that
                        // receives the mouse release.
                        var elenco = (Control)typeof(ComboBox).GetField("listbox_ctrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lista);
                        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(elenco,
                            new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, lista.ItemHeight * lista.FindStringExact(SeedTcpPort) + 1, 0) });
                        // The name is filled only after the first save, so that save is refused
                        // for the missing name.
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Nome").Value = nome;
                        // Only the successful save of the new node is timed, and the limit is
                        // checked against 15 seconds.
                        tempo.Start();
                        Clic(Campo<Control>(p, "lblSave"));
                        tempo.Stop();
                        // The seeded node (its instrument has HACCP on, it has no port rows): saving every 61 minutes is refused, every 60 is saved.
                        p.IDNodo = SeedNode;
                        p.Accedi();
                        Clic(Campo<Control>(p, "lblModify"));
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Descri").Value = "nodo";
                        // 61 minutes is over the 60-minute HACCP limit and gives the warning at
                        // message 3; 60 is accepted at message 4.
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Salva").Value = "61";
                        Clic(Campo<Control>(p, "lblSave"));
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_Salva").Value = "60";
                        Clic(Campo<Control>(p, "lblSave"));
                    });
                    Assert.Equal(new[] { "Warning: the node name is required!", "Saved." }, messaggi.Take(2));
                    Assert.Equal(new[] { "WARNING: to handle HACCP correctly, the node saving time must be 60 minutes or less.", "Saved." }, messaggi.Skip(3).Take(2));
                    Assert.True(tempo.Elapsed < TimeSpan.FromSeconds(15), tempo.Elapsed.ToString());
                }
                Assert.Equal(nome, Sql("SELECT NOME FROM NODI WHERE IDNODO = @ID", "@ID", id));
                Assert.Equal(SeedTcpPort, Sql("SELECT PORTA FROM NODI_PORTE WHERE IDNODO = @ID", "@ID", id));
                // The new unticked port row is stored with its ID and ModBus off.
                Assert.Equal(0, Convert.ToInt32(Sql("SELECT ISMODBUS FROM NODI_PORTE WHERE IDNODO = @ID AND ID IS NOT NULL", "@ID", id)));
            }
            finally
            {
                // Port rows go first, before the node row they belong to.
                Sql("DELETE FROM NODI_PORTE WHERE IDNODO = @ID", "@ID", id);
                Sql("DELETE FROM NODI WHERE IDNODO = @ID", "@ID", id);
                // Puts an empty description and a 15-minute saving time on the seeded node,
                // overwriting "nodo" and 60 from this test.
                Sql("UPDATE NODI SET DESCRI = '', T_SALVATAGGIO = 15 WHERE IDNODO = @ID", "@ID", SeedNode);
            }
        }

        /// <summary>
        /// Walks the history wizard to step 3, clears "show" for T1 under the seeded instrument and
        /// checks that the change reaches the grid's DataSet and that step 4 opens.
        /// </summary>
        [Fact]
        public void HistoryWizardStep3ChangesTheSelectionOfAnInstrumentsQuantity()
        {
            new PannelliFixture();
            RegistraLettura(321f);

            using (var f = new Form())
            {
                pnlStorico p = null;
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    p = new pnlStorico { Dock = DockStyle.Fill };
                    f.Controls.Add(p);
                    f.Show();
                    p.Connessione = new DBConnection(Standins.SqlConn);
                    p.OnlyDatalogger = false;
                    p.InizializzaWizard();
                    // Step 1: the user selects the instrument; step 2: the period up to a minute on.
                    var strumenti = (DataGridView)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoStrumenti");
                    // Single fails the test if the seeded instrument is missing from the list or
                    // listed twice.
                    strumenti.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["IDDISPOSITIVO"], SeedInstrument)).Selected = true;
                    Clic(Campo<Control>(p, "wt_btnNext"));
                    // The period ends a minute from now, so it reaches the present.
                    Campo<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(p, "wt_end").Value = DateTime.Now.AddMinutes(1);
                    Clic(Campo<Control>(p, "wt_btnNext"));
                    Application.DoEvents();

                    // Step 3: under the instrument's row, the user clears "show" of quantity T1.
                    var grandezze = Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoGrandezze");
                    // Making the instrument's row active shows its child grid of quantities.
                    grandezze.ActiveRow = grandezze.Rows[0];
                    // Exactly one visible child grid must be among the grid's controls, or Single
                    // throws.
                    DataGridView figli = grandezze.Controls.OfType<DataGridView>().Single(v => v.Visible);
                    DataGridViewRow t1 = figli.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["IDDESCRI"], DescriT1));
                    // Precondition: T1 starts out shown, so a false value afterwards can only come
                    // from this edit.
                    Assert.True((bool)t1.Cells["ST_SHOW"].Value);
                    figli.CurrentCell = t1.Cells["ST_SHOW"];
                    figli.BeginEdit(false);
                    ((DataGridViewCheckBoxCell)t1.Cells["ST_SHOW"]).EditingCellFormattedValue = false;
                    figli.NotifyCurrentCellDirty(true);
                    Clic(Campo<Control>(p, "wt_btnNext"));
                });
                Assert.Empty(messaggi);
                DataSet ds = (DataSet)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "wt_ElencoGrandezze").DataSource;
                // The check is on the DataSet behind the grid, not on the cell, which shows that
                // the change was stored.
                Assert.False((bool)ds.Tables["GRANDEZZE"].Select().Single(r => r["IDDESCRI"].Equals(DescriT1))["ST_SHOW"]);
                Assert.True(Campo<Control>(p, "pnlStep4").Visible);
            }
        }

        /// <summary>
        /// Saves pnlSetup with the language set to English, in a domain of its own whose program is
        /// AlnoTia.exe: the save also writes the web-service address into the program's own
        /// AlnoTia.exe.config, which the test runner's process would not find as its own.
        /// </summary>
        public class SalvaSetup : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the second domain; the class derives from MarshalByRefObject, so the
            /// test calls it through a proxy and gets back the message texts as a string array.
            /// </summary>
            public string[] Salva(string cartella)
            {
                // Static state belongs to each AppDomain, so the fixture's setup is run again
                // here, in the new domain.
                new PannelliFixture();
                MDIMainForm.backupFile = new XML.XMLBackup();
                // The backup settings start from their defaults in the given folder, the temporary
                // one the test created.
                MDIMainForm.backupFile.Default(cartella);
                using (var f = new Form())
                {
                    return RispondiMessaggi(() =>
                    {
                        var p = new pnlSetup { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.Connessione = new DBConnection(Standins.SqlConn);
                        p.Accedi(false);
                        Application.DoEvents();
                        // Modify has to be clicked before the language and backup fields can be
                        // changed.
                        Clic(Privato<Control>(p, "lblModify"));
                        Privato<Infragistics.Win.UltraWinEditors.UltraComboEditor>(p, "wt_Lingua").Value = "EN";
                        Privato<ctrl.wt_CheckAttribute>(p, "wt_BackAbilita").Checked = true;
                        // First save: the language and the enabled backup; the test expects
                        // "Saved." followed by the restart notice.
                        Clic(Privato<Control>(p, "lblSave"));
                        // The panel stays open for changes after a save (Modify is hidden until Undo).
                        Privato<ctrl.wt_SimpleAttribute>(p, "wt_Polling").Value = 12;
                        // Second save, with only the polling changed to 12; the expected messages
                        // are again "Saved." and the restart notice.
                        Clic(Privato<Control>(p, "lblSave"));
                    }).ToArray();
                }
            }
        }

        /// <summary>
        /// On a first run, with no node ID in the configuration, ending the clone-node wizard with
        /// no node chosen and answering Yes gives this PC a new node ID.
        /// </summary>
        [Fact]
        public void CloneNodeWizardOnAFirstRunGivesThisPcANewNodeWhenNoneIsChosen()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(PanelsEditTests).Assembly.Location), "Configurazione.xml");
            // Both the file text and the in-memory node ID are saved so the finally block can put
            // them back.
            string prima = File.ReadAllText(file), idPrima = MDIMainForm.configFile.DaiIDNodo();
            try
            {
                // A first run: the configuration holds no node id yet.
                MDIMainForm.configFile.SettaIDNodo("");
                var p = new pnlWiz_ClonaNodo();
                bool pronto = false;
                List<string> messaggi = RispondiMessaggi(() =>
                {
                    pronto = p.SettaPanel(new DBConnection(Standins.SqlConn), "EN");
                    // End with no node chosen; "no node for this PC?" answered Yes.
                    Clic(Campo<Control>(p, "wt_btnEnd"));
                }, DialogResult.Yes);
                Assert.True(pronto);
                Assert.Single(messaggi);
                Assert.Equal(DialogResult.OK, p.Risultato);
                // The new ID is checked only to differ from the seeded node.
                Assert.NotEqual(SeedNode, new Guid(MDIMainForm.configFile.DaiIDNodo()));
            }
            finally
            {
                // The file text is written last, so the file ends exactly as it was read, whatever
                // SettaIDNodo writes.
                MDIMainForm.configFile.SettaIDNodo(idPrima);
                File.WriteAllText(file, prima);
            }
        }

        [Fact]
        public void SetupPanelSavesLanguageAndSynopticModeIntoConfigurazione()
        {
            string cartella = Path.GetDirectoryName(typeof(PanelsEditTests).Assembly.Location);
            string file = Path.Combine(cartella, "Configurazione.xml"), exeConfig = Path.Combine(cartella, "AlnoTia.exe.config");
            string prima = File.ReadAllText(file), primaExe = File.ReadAllText(exeConfig);
            string tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // The domain's base is the test folder and its configuration file is
            // AlnoTia.exe.config, so the save finds and writes that file.
            AppDomain dominio = AppDomain.CreateDomain("setup", null, new AppDomainSetup { ApplicationBase = cartella, ConfigurationFile = exeConfig });
            try
            {
                // The schema is copied into the temporary folder where Salva sets up the backup
                // settings.
                File.Copy(Path.Combine(cartella, "Backup.xsd"), Path.Combine(tmp, "Backup.xsd"));
                // The instance is created inside the new domain; what comes back here is a proxy
                // to it.
                var salva = (SalvaSetup)dominio.CreateInstanceAndUnwrap(typeof(SalvaSetup).Assembly.FullName, typeof(SalvaSetup).FullName);
                // Both saves ask for the restart: the first for the backup, the second for the polling.
                string riavvio = "To apply the changes, AlnoTia must be restarted.";
                // Two saves, each followed by the restart notice, in this order.
                Assert.Equal(new[] { "Saved.", riavvio, "Saved.", riavvio }, salva.Salva(tmp));
                // A fresh XMLConfig opens the file from disk, so the checks read what was written,
                // not a cached copy.
                var salvata = new XML.XMLConfig();
                salvata.Open(cartella);
                Assert.Equal("EN", salvata.DaiLingua());
                Assert.Equal(12, salvata.DaiTimer());
                // Synoptic mode has no getter used here, so the file text is searched for its
                // element.
                Assert.Contains("<SINOTTICO_MODE>1</SINOTTICO_MODE>", File.ReadAllText(file));
            }
            finally
            {
                // The domain is unloaded before the files are restored, so nothing inside it
                // writes them afterwards.
                AppDomain.Unload(dominio);
                File.WriteAllText(file, prima);
                File.WriteAllText(exeConfig, primaExe);
                Directory.Delete(tmp, true);
            }
        }

        /// <summary>
        /// Seeds a cycle started 10 minutes ago on the seeded instrument and checks that
        /// pnlStrumento_Ciclo shows it as started, with its name and its remaining minutes.
        /// </summary>
        [Fact]
        public void CyclePanelLoadsAStartedCycle()
        {
            // The cycle is tied to the instrument's module; the cast throws if the instrument has
            // no row.
            Guid modulo = (Guid)Sql("SELECT IDMODULO FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = @ID", "@ID", SeedInstrument);
            Guid ciclo = Guid.NewGuid();
            DateTime inizio = DateTime.Now.AddMinutes(-10);
            try
            {
                // One cycle in use ('S') with a single 60-minute phase.
                Sql("INSERT INTO CICLI (IDCICLO, IDMODULO, NOME, DESCRI, INUSO) VALUES (@C, @M, 'Ciclo prova', 'Ciclo prova', 'S')", "@C", ciclo, "@M", modulo);
                Sql("INSERT INTO CICLI_FASI (IDFASE, IDCICLO, FASE, DESCRI, DURATA) VALUES (@F, @C, 1, 'Fase 1', 60)", "@F", Guid.NewGuid(), "@C", ciclo);
                // The planned cycle is started, not cyclic, and its phase runs from 10 minutes ago
                // to 50 minutes from now.
                Sql("INSERT INTO DISPOSITIVI_CORRENTI_CICLIPIANIFICATI (IDDISPOSITIVO, IDCICLO, AVVIATO, DATAPIANIFICAZIONE, FASE, DURATA, RESIDUO, CICLICO, DATA_INIZIO_FASE, DATA_FINE_FASE) " +
                    "VALUES (@D, @C, 'S', @I, 1, 60, 60, 'N', @I, @E)", "@D", SeedInstrument, "@C", ciclo, "@I", inizio, "@E", inizio.AddMinutes(60));

                using (var f = new Form())
                {
                    pnlStrumento_Ciclo p = null;
                    List<string> messaggi = RispondiMessaggi(() =>
                    {
                        p = new pnlStrumento_Ciclo { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.Connessione = new DBConnection(Standins.SqlConn);
                        p.IDStrumento = SeedInstrument;
                        p.CaricaCiclo();
                    });
                    Assert.Empty(messaggi);
                    Assert.True(Campo<CheckBox>(p, "wt_Avviato").Checked);
                    Assert.Equal("Ciclo prova", Campo<Control>(p, "wt_Ciclo").Text);
                    // A 60-minute phase begun 10 minutes ago leaves 50; the range down to 48
                    // allows for the time the test takes and for rounding.
                    Assert.InRange(Convert.ToInt32(Campo<ctrl.wt_SimpleAttribute>(p, "wt_Residuo").Value), 48, 50);
                }
            }
            finally
            {
                // Rows are deleted child first: the plan, the phases, then the cycle.
                Sql("DELETE FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE IDDISPOSITIVO = @D", "@D", SeedInstrument);
                Sql("DELETE FROM CICLI_FASI WHERE IDCICLO = @C", "@C", ciclo);
                Sql("DELETE FROM CICLI WHERE IDCICLO = @C", "@C", ciclo);
            }
        }

        /// <summary>
        /// Puts two datalogger files on a temporary "card" and checks that the IMPORT group of
        /// pnlSDCard_Strumento lists only the file whose name begins with the instrument's serial.
        /// </summary>
        [Fact]
        public void SdCardInstrumentImportGroupListsTheInstrumentsDataloggerFile()
        {
            // The seed's SD-card datalogger model, whose files end in P2E.
            Guid modulo = new Guid("56f6e3e9-9b9d-42a4-a451-fd06429f0227");
            string carta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // The default SD card path lives in the shared configuration row; its value is saved
            // to be put back in the finally block.
            DataRow config = MDIMainForm._configurazione.TNET_Config.Rows[0];
            object percorso = config["SDCard_PathDefault"];
            try
            {
                // The card: a file of the instrument (serial 12345, number 007) and one of another.
                File.WriteAllBytes(Path.Combine(carta, "12345007.P2E"), new byte[600]);
                File.WriteAllBytes(Path.Combine(carta, "54321001.P2E"), new byte[600]);
                // The panel looks for files in the default path, now the temporary card.
                config["SDCard_PathDefault"] = carta;

                using (var f = new Form())
                {
                    pnlSDCard_Strumento p = null;
                    List<string> messaggi = RispondiMessaggi(() =>
                    {
                        // As MDIMainForm's SDCardStrumento opens it for an instrument of the tree.
                        p = new pnlSDCard_Strumento(new DBConnection(Standins.SqlConn)) { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.IDStrumento = SeedInstrument;
                        p.IDModulo = modulo;
                        p.Serie = "12345";
                        // Selecting the IMPORT group is what fills the file grid.
                        Campo<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar>(p, "wt_MonitoraggioStrumento").Groups["IMPORT"].Selected = true;
                        Application.DoEvents();
                    });
                    Assert.Empty(messaggi);
                    var elenco = (DataSet)Campo<Infragistics.Win.UltraWinGrid.UltraGrid>(p, "grdFiles").DataSource;
                    // Single fails the test if the other serial's file is also listed or if
                    // nothing is.
                    DataRow file = elenco.Tables[0].Rows.Cast<DataRow>().Single();
                    Assert.Equal("12345007.P2E", file["FILENAME"]);
                    // The number 7 comes from "007", the last three digits of the file name.
                    Assert.Equal(7, file["PROG"]);
                }
            }
            finally
            {
                config["SDCard_PathDefault"] = percorso;
                Directory.Delete(carta, true);
            }
        }

        /// <summary>
        /// An automatic import over two files: the first read has a bad record and gives a warning,
        /// the second is imported, and a progress dialog left open fails the test instead of
        /// blocking it.
        /// </summary>
        [Fact]
        public void SdCardAutomaticImportWarnsOfABadFirstFileAndImportsTheNext()
        {
            pnlLogin l = Accedi("admin", "", out bool ok, out List<string> messaggi);
            MDIMainForm._user = new Utilities.clsActualUser(l.userId.ToString(), l.userName, l.Autorizzazioni);
            string carta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // Two instruments of the seed's SD-card model; the file the scan reads first holds a bad record
                // (day 0), the other two readings of 15 June 2024 (25.3 and 26.0).
                File.WriteAllBytes(Path.Combine(carta, "97531001.P2E"), new byte[0]);
                File.WriteAllBytes(Path.Combine(carta, "97532001.P2E"), new byte[0]);
                string[] file = Directory.GetFiles(carta);
                // A 512-byte header followed by one all-zero 7-byte record.
                File.WriteAllBytes(file[0], new byte[512 + 7]);
                bool bloccato = false;
                // The same 512-byte header followed by two 7-byte records, which gives the two
                // detail rows counted below.
                File.WriteAllBytes(file[1], new byte[512].Concat(new byte[] { 0x15, 0x06, 0x24, 0x10, 0x30, 70, 3, 0x15, 0x06, 0x24, 0x10, 0x45, 71, 0 }).ToArray());
                using (var f = new Form())
                {
                    messaggi = RispondiMessaggi(() =>
                    {
                        // As MDIMainForm's SDCard_Import(true) opens it for SD Card -> Automatico.
                        var p = new pnlSDCard_Import { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.OnlyDatalogger = false;
                        p.Auto = true;
                        p.Connessione = new DBConnection(Standins.SqlConn);
                        // The panel is set up as for automatic import, in English.
                        p.SettaPanel(true, new DBConnection(Standins.SqlConn), "EN", 1);
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_SDCardPath").Value = carta;
                        Clic(Campo<Control>(p, "wt_btnNext"));
                        // A progress dialog still open after 30 s fails the test instead of holding it.
                        var dialogo = Privato<Form>(p, "_dlgInfo");
                        // A Windows Forms timer ticks on this thread only while messages are
                        // pumped, as during the click below; after 30 s it closes a dialog that is
                        // still visible and sets the flag. The using block disposes it once End
                        // returns.
                        using (var limite = new Timer { Interval = 30000 })
                        {
                            limite.Tick += (s, e) => { limite.Stop(); if (dialogo.Visible) { bloccato = true; dialogo.Close(); } };
                            limite.Start();
                            Clic(Campo<Control>(p, "wt_btnEnd"));
                        }
                        // The import runs on a background worker; messages are pumped for up to 30
                        // s so its completion handler runs on this thread.
                        var lavoratore = Privato<System.ComponentModel.BackgroundWorker>(p, "wt_lavoratore");
                        var attesa = Stopwatch.StartNew();
                        while (lavoratore.IsBusy && attesa.Elapsed < TimeSpan.FromSeconds(30))
                            Application.DoEvents();
                    });
                }
                Assert.False(bloccato, "the progress dialog stayed open");
                // Empty messages are left out; what remains must be the warning naming the first
                // file, then the closing message.
                Assert.Equal(new[] { "WARNING: an error was found in file " + Path.GetFileName(file[0]) + " that stops the import of the data it holds.", "Import done." },
                    messaggi.Where(m => m != string.Empty));
                // The serial is the first five characters of the good file's name ("97532"); two
                // rows, one for each record.
                Assert.Equal(2, Convert.ToInt32(Sql("SELECT COUNT(*) FROM LOG_DISPOSITIVI_DETTAGLIO WHERE IDDISPOSITIVO IN (SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WHERE SERIAL_NR = @S)", "@S", Path.GetFileName(file[1]).Substring(0, 5))));
            }
            finally
            {
                // DISPOSITIVI_CORRENTI is cleared last because each delete finds its rows through
                // that table; the 9753 prefix covers both serials of this test.
                foreach (string tabella in new[] { "LOG_DISPOSITIVI_DETTAGLIO", "LOG_DISPOSITIVI", "SDCARD_TPC", "DISPOSITIVI_CORRENTI_DETTAGLIO", "DISPOSITIVI_CORRENTI" })
                    Sql("DELETE FROM " + tabella + " WHERE IDDISPOSITIVO IN (SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WHERE SERIAL_NR LIKE @S)", "@S", "9753%");
                Directory.Delete(carta, true);
            }
        }

        /// <summary>
        /// With "delete the files" ticked, the automatic import removes the good file it imported
        /// and leaves the one with the bad record.
        /// </summary>
        [Fact]
        public void SdCardImportDeletesOnlyTheFilesItImported()
        {
            pnlLogin l = Accedi("admin", "", out bool ok, out List<string> messaggi);
            MDIMainForm._user = new Utilities.clsActualUser(l.userId.ToString(), l.userName, l.Autorizzazioni);
            string carta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // As in the automatic import above, with "delete the files" ticked: one file with a bad record, one good.
                string cattivo = Path.Combine(carta, "97541001.P2E"), buono = Path.Combine(carta, "97542001.P2E");
                // Same layout as above: a 512-byte header and one all-zero 7-byte record.
                File.WriteAllBytes(cattivo, new byte[512 + 7]);
                // The header and a single good 7-byte record.
                File.WriteAllBytes(buono, new byte[512].Concat(new byte[] { 0x15, 0x06, 0x24, 0x10, 0x30, 70, 3 }).ToArray());
                using (var f = new Form())
                {
                    RispondiMessaggi(() =>
                    {
                        var p = new pnlSDCard_Import { Dock = DockStyle.Fill };
                        f.Controls.Add(p);
                        f.Show();
                        p.OnlyDatalogger = false;
                        p.Auto = true;
                        p.Connessione = new DBConnection(Standins.SqlConn);
                        p.SettaPanel(true, new DBConnection(Standins.SqlConn), "EN", 1);
                        Campo<ctrl.wt_SimpleAttribute>(p, "wt_SDCardPath").Value = carta;
                        Clic(Campo<Control>(p, "wt_btnNext"));
                        // The tick is set after Next, on the step that shows it, and before End
                        // starts the import.
                        Campo<ctrl.wt_CheckAttribute>(p, "wt_DeleteFile").Checked = true;
                        Clic(Campo<Control>(p, "wt_btnEnd"));
                        var lavoratore = Privato<System.ComponentModel.BackgroundWorker>(p, "wt_lavoratore");
                        var attesa = Stopwatch.StartNew();
                        while (lavoratore.IsBusy && attesa.Elapsed < TimeSpan.FromSeconds(30))
                            Application.DoEvents();
                    });
                }
                // The file with the bad record was not imported, so it is kept.
                Assert.True(File.Exists(cattivo));
                Assert.False(File.Exists(buono));
            }
            finally
            {
                // Same child-first clean-up as above, for the serials beginning with 9754.
                foreach (string tabella in new[] { "LOG_DISPOSITIVI_DETTAGLIO", "LOG_DISPOSITIVI", "SDCARD_TPC", "DISPOSITIVI_CORRENTI_DETTAGLIO", "DISPOSITIVI_CORRENTI" })
                    Sql("DELETE FROM " + tabella + " WHERE IDDISPOSITIVO IN (SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WHERE SERIAL_NR LIKE @S)", "@S", "9754%");
                Directory.Delete(carta, true);
            }
        }
    }
}
