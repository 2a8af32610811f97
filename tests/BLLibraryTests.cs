/*
 * Tests BLLibrary's node engine (Strumenti), its formulas and thread lock, the Database poller and
 * Funzioni.HexToDec, all against the database at Standins.SqlConn and the seeded node Nodo.
 * Private members are reached through reflection, and private nested types are built with
 * Activator. The monitoring tests start an engine, then wait with time limits on ManualResetEvents
 * that the engine's event handlers set. Each of those tests stops the engine in a finally block
 * and waits for OnFinalizeCloseMonitoring, so no engine thread outlives the test. Rows they change
 * in NODI, DISPOSITIVI_CORRENTI_DETTAGLIO and the cycle and shared-data tables are restored or
 * deleted in the same finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using BLLibrary;
using DBLibrary.Connessione;
using PeltaDex;
using Xunit;
using static wtProtocols.wt_modbus_TCPIP_Class;

namespace AlnoTia.Tests
{
    public class BLLibraryTests
    {
        // A formula as the loaders build it: tokens split on spaces, "x" standing for an ID(...) argument.
        static Strumenti.Formula Formula(string testo, Guid arg)
        {
            // Both lists start empty: formula keeps every token in written order, and argomenti
            // keeps only the ids that SettaArgomento can later fill.
            Strumenti.Formula f = new Strumenti.Formula { formula = new ArrayList(), argomenti = new ArrayList() };
            foreach (string tok in testo.Split(' '))
            {
                Strumenti.ElementoFormula ef = new Strumenti.ElementoFormula();
                // An "x" token becomes an element with an empty op and the given id. That id is
                // added to argomenti once per occurrence, so "+ x * x 2" lists it twice.
                if (tok == "x")
                {
                    ef.op = string.Empty;
                    ef.idArg = arg;
                    f.argomenti.Add(arg);
                }
                else
                    ef.SetInfo(tok);
                // Constants and operators go through SetInfo, which is also the parse the culture
                // test below checks.
                f.formula.Add(ef);
            }
            return f;
        }

        [Fact]
        public void FormulaComputesPrefixNotationWithArguments()
        {
            Guid x = Guid.NewGuid();
            // In prefix order with x = 3 this reads + (* 3 2) (max 0.5 4), which is 6 + 4 = 10.
            // With x = -1 the product becomes -2 and the sum 2.
            Strumenti.Formula f = Formula("+ * x 2 max 0.5 4", x);
            Assert.True(f.SettaArgomento(x, 3));
            Assert.Equal(10, f.Calcola());
            f.SettaArgomento(x, -1);
            Assert.Equal(2, f.Calcola());
            // The engine gives 29 for daymax with these two arguments, and the test pins that
            // result.
            Assert.Equal(29, Formula("daymax 2 24", x).Calcola());
            // A negative constant is a number, not an operator.
            Assert.Equal(13, Formula("- 10 -3", x).Calcola());
        }

        [Fact]
        public void FormulaReportsErrorValue()
        {
            Guid x = Guid.NewGuid();
            // An operator short of an operand, an argument holding the error value, a month out of range.
            Assert.Equal(999999, Formula("+ 2", x).Calcola());
            // This argument is set to the error value itself, so the product must stay 999999
            // rather than become 1999998.
            Strumenti.Formula f = Formula("* 2 x", x);
            f.SettaArgomento(x, 999999);
            Assert.Equal(999999, f.Calcola());
            Assert.Equal(999999, Formula("daymax 13 24", x).Calcola());
            // SettaArgomento returns false when the id is not among the formula's arguments, and
            // "+ 2 3" has no arguments at all.
            Assert.False(Formula("+ 2 3", x).SettaArgomento(x, 1));
        }

        /// <summary>
        /// The seeded node's id. Every engine and polling test below loads or polls this node.
        /// </summary>
        static readonly Guid Nodo = new Guid(Standins.SeedNodeId);
        // Detail row of measure T1 (Modbus register 10) of the seed instrument.
        static readonly Guid DettaglioT1 = new Guid("a1a1a1a1-0000-4000-8000-000000000701");

        internal static object Esegui(string sql, Guid id, bool scalar = false)
        {
            WTConnection conn = new WTConnection(Standins.SqlConn);
            conn.Open();
            try
            {
                WTCommand cmd = new WTCommand(sql, conn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, (object)id);
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }

        [Fact]
        public void CaricaNodoBuildsNodeModelFromDatabase()
        {
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            ArrayList caricati = new ArrayList();
            // Collects each progress text the load raises, so the exact list of texts can be
            // compared afterwards.
            s.OnShowTitleAdvancementPanel += (cod, info, caption) => caricati.Add(info);
            Assert.True(s.CaricaNodo(false));
            Assert.Equal(new ArrayList { "MBT-2 line 1 - 1 di 1" }, caricati);

            // The instrument sits on the node's Modbus TCP endpoint; its three registers (same GRPBY: measures and set point) are one read job.
            object nodo = typeof(Strumenti).GetField("_infoNodo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
            // Assert.Single fails unless the loaded node has exactly one port, and it returns that
            // port for the checks that follow.
            object porta = Assert.Single((ArrayList)nodo.GetType().GetField("Porte").GetValue(nodo));
            Assert.Equal("TCP1", porta.GetType().GetField("sNome").GetValue(porta));
            wt_modbus_TCPIP tcp = (wt_modbus_TCPIP)porta.GetType().GetField("porta_modbustcpip").GetValue(porta);
            // Unit 1 must hold a single reading job. Starting at register 10 with a count of 3,
            // that job covers registers 10, 11 and 12.
            ModBusOperation op = Assert.Single(tcp.GetUnit(1).ReadingJobs);
            Assert.Equal(10, op.RegistroPartenza);
            Assert.Equal(3, op.NrRegistri);

            // A node id that is not in the database makes the load return false rather than throw.
            Assert.False(new Strumenti(new DBConnection(Standins.SqlConn), Guid.NewGuid()).CaricaNodo(false));
        }

        [Fact]
        public void AThreadQueuedOnTheEnginesLockIsWokenByTheRelease()
        {
            // Freed as the monitoring start does; the refresh thread is refused while the monitoring
            // thread holds the lock, which is then released before the refresh thread begins its
            // wait, as happens under load.
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            // semMonitoraggio releases the lock for the given thread when its first argument is
            // true. Otherwise it tries to take the lock and returns false at once if it is
            // refused. handSemMon is the waiting take.
            MethodInfo sem = typeof(Strumenti).GetMethod("semMonitoraggio", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo attendi = typeof(Strumenti).GetMethod("handSemMon", BindingFlags.NonPublic | BindingFlags.Instance);
            // A release with THREAD_ALL frees the lock, which is why MON's take on the next line
            // succeeds.
            sem.Invoke(s, new object[] { true, Strumenti.THREAD_ALL });
            Assert.True((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_MON }));
            // This refusal comes before MON's release, so the thread started afterwards begins
            // waiting on a lock that is already free.
            Assert.False((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_REFRESH }));
            sem.Invoke(s, new object[] { true, Strumenti.THREAD_MON });
            bool preso = false;
            Thread t = new Thread(() => preso = (bool)attendi.Invoke(s, new object[] { Strumenti.THREAD_REFRESH })) { IsBackground = true };
            t.Start();
            // The 10 s bound on Join keeps a lost wake-up from hanging the run. preso is read only
            // after Join has returned true.
            Assert.True(t.Join(10000) && preso, "the refresh thread was not woken by the release");
        }

        [Fact]
        public void ReleaseWakesTheQueuedThreadAfterAnotherQueuedThreadTookTheFreeLock()
        {
            // The save thread, queued behind a command, takes the lock freed for the command; the
            // refresh thread queued after it must be woken when the save thread releases.
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            MethodInfo sem = typeof(Strumenti).GetMethod("semMonitoraggio", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo attendi = typeof(Strumenti).GetMethod("handSemMon", BindingFlags.NonPublic | BindingFlags.Instance);
            sem.Invoke(s, new object[] { true, Strumenti.THREAD_ALL });
            Assert.True((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_MON }));
            // CMD and then SAVE are refused, in that order, while MON holds the lock.
            Assert.False((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_CMD }));
            Assert.False((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_SAVE }));
            sem.Invoke(s, new object[] { true, Strumenti.THREAD_MON });
            // After MON's release, SAVE takes the freed lock even though CMD was refused before
            // it. REFRESH is then refused behind SAVE.
            Assert.True((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_SAVE }));
            Assert.False((bool)sem.Invoke(s, new object[] { false, Strumenti.THREAD_REFRESH }));
            bool preso = false;
            Thread t = new Thread(() => preso = (bool)attendi.Invoke(s, new object[] { Strumenti.THREAD_REFRESH })) { IsBackground = true };
            t.Start();
            // This release, made while the refresh thread waits or is about to wait, must hand the
            // lock on to it.
            sem.Invoke(s, new object[] { true, Strumenti.THREAD_SAVE });
            Assert.True(t.Join(10000) && preso, "the refresh thread was not woken by the release");
        }

        [Fact]
        public void ModbusSetpointMessagesAreNamedAfterTheirAddressAndRegisters()
        {
            // An instrument at address 3 on a serial Modbus port, with a changed setting in each of two set point blocks.
            Func<string, object> nuovo = n => Activator.CreateInstance(typeof(Strumenti).GetNestedType(n, BindingFlags.NonPublic), true);
            // The instrument sits at address 3. Address 3 becomes the first part of every message
            // id asserted below.
            object str = nuovo("Strumento");
            str.GetType().GetField("Indirizzo").SetValue(str, 3);
            DataTable dettagli = new DataTable();
            dettagli.Columns.Add("IDVAR", typeof(Guid));
            dettagli.Columns.Add("IMPOSTAZIONE", typeof(decimal));
            dettagli.Columns.Add("VALORE", typeof(decimal));
            // Each triple is function code, start register and register count. The first block is
            // written with function 6 at register 12, one register. The second is written with
            // function 16 from register 20, two registers.
            foreach (int[] b in new[] { new[] { 6, 12, 1 }, new[] { 16, 20, 2 } })
            {
                object prot = nuovo("ProtocolloModBus"), var = nuovo("VariabileModBus");
                Guid id = Guid.NewGuid();
                prot.GetType().GetField("CodiceFunzione").SetValue(prot, (byte)b[0]);
                prot.GetType().GetField("RegistroPartenza").SetValue(prot, (ushort)b[1]);
                prot.GetType().GetField("NrRegistri").SetValue(prot, (ushort)b[2]);
                ((ArrayList)prot.GetType().GetField("Variabili").GetValue(prot)).Add(var);
                var.GetType().GetField("idVariabile").SetValue(var, id);
                var.GetType().GetField("TipoDati_ModBus").SetValue(var, DBLibrary.Dati.dtModBus.ModBus_Type.TipoUINT);
                var.GetType().GetField("Registro").SetValue(var, b[1]);
                var.GetType().GetField("Coefficente").SetValue(var, 1m);
                ((ArrayList)str.GetType().GetField("ProtCom").GetValue(str)).Add(prot);
                // Each row's IDVAR is the block's own variable. Its IMPOSTAZIONE of 5 differs from
                // its VALORE of 4.
                dettagli.Rows.Add(id, 5m, 4m);
            }
            // The ArrayList at index 3 receives the messages that are built. Reading args[3] after
            // Invoke gives the list the method filled.
            object[] args = { str, nuovo("Porta"), dettagli, new ArrayList(), string.Empty };
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            Assert.True((bool)typeof(Strumenti).GetMethod("CrateModBusMessages", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, args));
            // The id the send's result is kept under: address.function.start register.count.
            Assert.Equal(new[] { "3.6.12.1", "3.16.20.2" }, ((ArrayList)args[3]).Cast<Strumenti.ModBusMSG>().Select(m => m.IdMessaggio));
        }

        [Fact]
        public void MonitoraggioSavesReadingsRaisesAlarmStartsAPlannedCycleAndStops()
        {
            // Short cycles, and a limit every reading of the stand-in (100..900) exceeds.
            Esegui("UPDATE NODI SET T_EV_VELOCI = 1, T_RINFRESCO = 1 WHERE IDNODO = @ID", Nodo);
            // VAL_MAX 50 lies below the whole 100..900 range, so every reading of T1 is over the
            // maximum. VALORE and STATO are reset so that no earlier value is already saved.
            Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET VAL_MAX = 50, VALORE = NULL, STATO = '10' WHERE ID = @ID", DettaglioT1);
            // A cycle of the instrument planned a minute ago, whose phase 1 sets SP1 (register 12) to 950.
            Guid ciclo = Guid.NewGuid(), fase = Guid.NewGuid(), strumento = new Guid("a1a1a1a1-0000-4000-8000-000000000601");
            PanelsEditTests.Sql("INSERT INTO CICLI (IDCICLO, IDMODULO, NOME, INUSO) VALUES (@C, @M, 'SP1', 'S')", "@C", ciclo, "@M", new Guid("a1a1a1a1-0000-4000-8000-0000000000b1"));
            PanelsEditTests.Sql("INSERT INTO CICLI_FASI (IDFASE, IDCICLO, FASE, DURATA) VALUES (@F, @C, 1, 60)", "@F", fase, "@C", ciclo);
            PanelsEditTests.Sql("INSERT INTO CICLI_FASI_DETTAGLIO (IDDETT, IDFASE, IDVAR, VALORE) VALUES (@D, @F, @V, 950)", "@D", Guid.NewGuid(), "@F", fase, "@V", new Guid("a1a1a1a1-0000-4000-8000-0000000000d4"));
            // A plan dated a minute in the past, with AVVIATO 'N' and FASE 0, makes the cycle due
            // at once. All four inserted rows are deleted in finally.
            PanelsEditTests.Sql("INSERT INTO DISPOSITIVI_CORRENTI_CICLIPIANIFICATI (IDDISPOSITIVO, IDCICLO, AVVIATO, DATAPIANIFICAZIONE, FASE, DURATA, RESIDUO, CICLICO) VALUES (@D, @C, 'N', @I, 0, 60, 60, 'N')",
                "@D", strumento, "@C", ciclo, "@I", DateTime.Now.AddMinutes(-1));
            // A separate Modbus TCP connection from the wtProtocolsTests helpers. It is used only
            // with Leggi, to see the value the cycle writes to register 12.
            wt_modbus_TCPIP registro12 = wtProtocolsTests.Connect(wtProtocolsTests.Unit(12));
            Strumenti s = null;
            ManualResetEvent allarme = new ManualResetEvent(false), chiuso = new ManualResetEvent(false);
            bool avviato = false;
            try
            {
                s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
                s.OnMonitoraggio += (lett, dv, id) =>
                {
                    // The handler runs on the engine's threads. It sets the event only for measure
                    // readings that carry state '22', the state the database checks below also
                    // expect.
                    if (lett == Strumenti.TIPO_LETTURA.MISURA && dv.Count > 0 && new DataView(dv.ToTable(), "STATO = '22'", "", DataViewRowState.CurrentRows).Count > 0)
                        allarme.Set();
                };
                // As the main window does: the close notification finishes the stop.
                s.OnFinalizeCloseMonitoring += () => { s.FinalizzaChiusuraMonitoraggio(); chiuso.Set(); };
                s.Lingua = "EN";    // the language of the seed's descriptions, as the main window sets it from its configuration
                Assert.True(s.CaricaNodo(false));
                Assert.Equal(0, s.Monitoraggio(true));
                // Set only after a successful start, so finally stops the engine only when it is
                // running.
                avviato = true;
                Assert.True(allarme.WaitOne(30000), "no alarm from the readings");

                // The refresh thread saves the reading and its state.
                DateTime fine = DateTime.Now.AddSeconds(60);
                // Polls every 500 ms for up to 60 s. The assertion after the loop then reports the
                // last value if time ran out.
                while (Esegui("SELECT STATO FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID = @ID", DettaglioT1, true)?.ToString() != "22" && DateTime.Now < fine)
                    Thread.Sleep(500);
                Assert.Equal("22", Esegui("SELECT STATO FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID = @ID", DettaglioT1, true));
                Assert.InRange(Convert.ToDouble(Esegui("SELECT VALORE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ID = @ID", DettaglioT1, true)), 100, 900);

                // The cycle thread starts phase 1, writing SP1 to the instrument, then records the phase.
                fine = DateTime.Now.AddSeconds(60);
                // The loop waits for both the value on the instrument and the recorded FASE, since
                // the two are written at different moments.
                while ((wtProtocolsTests.Leggi(registro12) != 950 || Convert.ToInt32(Esegui("SELECT FASE FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE IDDISPOSITIVO = @ID", strumento, true)) != 1) && DateTime.Now < fine)
                    Thread.Sleep(500);
                Assert.Equal(950, wtProtocolsTests.Leggi(registro12));
                Assert.Equal(1, Convert.ToInt32(Esegui("SELECT FASE FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE IDDISPOSITIVO = @ID", strumento, true)));

                // Cleared before the stop, so a failing stop here is not tried again in finally.
                avviato = false;
                Assert.Equal(0, s.Monitoraggio(false));
                Assert.True(chiuso.WaitOne(20000), "monitoring did not stop");
            }
            finally
            {
                // A failed check does not leave the engine's threads running (they keep the test run alive).
                if (avviato && s.Monitoraggio(false) == 0)
                    chiuso.WaitOne(20000);
                string msg = "";
                // Stops the helper connection's job handling before disconnecting it. msg receives
                // any error text and is not checked.
                registro12.StartHandlingJob(false, false, ref msg);
                registro12.Disconnect(ref msg);
                Esegui("DELETE FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE IDDISPOSITIVO = @ID", strumento);
                Esegui("DELETE FROM CICLI_FASI_DETTAGLIO WHERE IDFASE = @ID", fase);
                Esegui("DELETE FROM CICLI_FASI WHERE IDFASE = @ID", fase);
                Esegui("DELETE FROM CICLI WHERE IDCICLO = @ID", ciclo);
                // Puts the node's cycle times back to 20 and 10, and T1's maximum back to 700.
                Esegui("UPDATE NODI SET T_EV_VELOCI = 20, T_RINFRESCO = 10 WHERE IDNODO = @ID", Nodo);
                Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET VAL_MAX = 700 WHERE ID = @ID", DettaglioT1);
            }
        }

        [Fact]
        public void AStopThatFindsTheRefreshBusyTakesTheNodesRowsOutOfTheSharedDatabase()
        {
            // Sharing on, into a SHARED_DATA table (as the setup panel creates it) of the stand-in's database, for measure T1;
            // the configuration row is the one the setup panel adds at its first load, if it is there.
            Guid config = Guid.NewGuid();
            // Created here and dropped in finally, so each run starts from an empty table.
            PanelsEditTests.Sql("CREATE TABLE SHARED_DATA (ID uniqueidentifier NULL, NodeName varchar(255) NULL, COM varchar(10) NULL, Address int NULL, InstrumentType varchar(100) NULL, InstrumentDescri varchar(500) NULL, ParName varchar(100) NULL, UoM varchar(10) NULL, Val float NULL)");
            // A configuration row is inserted only when the table has none. The DELETE in finally
            // matches this new id, so a row that was already there is kept.
            PanelsEditTests.Sql("INSERT INTO SHDATA_CONFIG (IDSHDATA, SHDATA_TIPO) SELECT @I, 'S' WHERE NOT EXISTS (SELECT * FROM SHDATA_CONFIG)", "@I", config);
            PanelsEditTests.Sql("UPDATE SHDATA_CONFIG SET SHDATA_ENAB = 1, SHDATA_CONN = @C", "@C", Standins.SqlConn);
            Esegui("UPDATE NODI SET T_RINFRESCO = 1 WHERE IDNODO = @ID", Nodo);
            Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET SHARED_DATA = 1 WHERE ID = @ID", DettaglioT1);
            Strumenti s = null;
            ManualResetEvent chiuso = new ManualResetEvent(false);
            bool avviato = false, ferma = false;
            try
            {
                s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
                s.OnFinalizeCloseMonitoring += () => { s.FinalizzaChiusuraMonitoraggio(); chiuso.Set(); };
                // The stop's cancel reaches the refresh thread at the end of a save, not in its wait.
                s.OnShowStateEvent += (m, b) =>
                {
                    // This fires only once, because ferma is cleared before the cancel. It needs
                    // the thread named REF and an empty message, which is the moment after a save.
                    if (ferma && m == "" && Thread.CurrentThread.Name == "REF")
                    {
                        ferma = false;
                        // _refreshSincroThread holds the refresh thread's CancellationTokenSource,
                        // which is read through its cTokenSource property.
                        object sincro = typeof(Strumenti).GetField("_refreshSincroThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
                        ((CancellationTokenSource)sincro.GetType().GetProperty("cTokenSource").GetValue(sincro)).Cancel();
                    }
                };
                s.Lingua = "EN";
                Assert.True(s.CaricaNodo(false));
                Assert.Equal(0, s.Monitoraggio(true));
                avviato = true;
                // The refresh thread is taken before the stop, so that its end can be joined on
                // its own.
                Thread refresh = (Thread)typeof(Strumenti).GetField("_refreshThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
                DateTime fine = DateTime.Now.AddSeconds(30);
                // Waits until the refresh thread has written T1's row into SHARED_DATA, which
                // shows that sharing is on before the stop is tested.
                while (Convert.ToInt32(Esegui("SELECT COUNT(*) FROM SHARED_DATA WHERE ID = @ID", DettaglioT1, true)) == 0 && DateTime.Now < fine)
                    Thread.Sleep(500);
                Assert.Equal(1, Convert.ToInt32(Esegui("SELECT COUNT(*) FROM SHARED_DATA WHERE ID = @ID", DettaglioT1, true)));

                ferma = true;
                // The join shows that the cancel alone ended the busy refresh thread, before
                // Monitoraggio(false) is called.
                Assert.True(refresh.Join(20000), "the refresh thread did not stop");
                avviato = false;
                Assert.Equal(0, s.Monitoraggio(false));
                Assert.True(chiuso.WaitOne(20000), "monitoring did not stop");
                // The next start inserts the node's rows anew, so the stopped engine's must be gone.
                Assert.Equal(0, Convert.ToInt32(Esegui("SELECT COUNT(*) FROM SHARED_DATA WHERE ID = @ID", DettaglioT1, true)));
            }
            finally
            {
                if (avviato && s.Monitoraggio(false) == 0)
                    chiuso.WaitOne(20000);
                PanelsEditTests.Sql("DROP TABLE SHARED_DATA");
                // Turns sharing off and clears its connection string, whether or not the
                // configuration row existed before the test.
                PanelsEditTests.Sql("UPDATE SHDATA_CONFIG SET SHDATA_ENAB = 0, SHDATA_CONN = ''");
                Esegui("DELETE FROM SHDATA_CONFIG WHERE IDSHDATA = @ID", config);
                Esegui("UPDATE NODI SET T_RINFRESCO = 10 WHERE IDNODO = @ID", Nodo);
                Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET SHARED_DATA = 0 WHERE ID = @ID", DettaglioT1);
            }
        }

        [Fact]
        public void DatabasePollingRaisesReadingsOfMonitoredNodeUntilStopped()
        {
            // The seed instrument as a monitoring node leaves it; the client polls as another node.
            Esegui("UPDATE DISPOSITIVI_CORRENTI SET MONITORAGGIO = 'S', STATO = '10' WHERE IDDISPOSITIVO = @ID", new Guid("a1a1a1a1-0000-4000-8000-000000000601"));
            // A new id, so the polling client is a different node from the one that monitors the
            // instrument.
            Guid client = Guid.NewGuid();
            Database db = new Database(new DBConnection(Standins.SqlConn));
            DataView misure = null;
            ManualResetEvent letto = new ManualResetEvent(false);
            db.OnPolling += (lett, dv) =>
            {
                if (lett == Database.TIPO_LETTURA.MISURA)
                {
                    misure = dv;
                    letto.Set();
                }
            };
            // The first start returns ERR.Nessuno. A second start while polling runs returns
            // ThreadInChiusura.
            Assert.Equal(Database.ERR.Nessuno, db.Polling(true, 1, client, "EN"));
            Assert.Equal(Database.ERR.ThreadInChiusura, db.Polling(true, 1, client, "EN"));
            Assert.True(letto.WaitOne(15000), "no readings polled");
            // The single measure event must carry two rows for the monitored instrument.
            Assert.Equal(2, misure.Count);
            Assert.Equal(Database.ERR.Nessuno, db.Polling(false, 1, client, "EN"));
            // After a stop, a new start succeeds again. The last call stops the poller so that its
            // thread does not keep running.
            Assert.Equal(Database.ERR.Nessuno, db.Polling(true, 1, client, "EN"));
            db.Polling(false, 1, client, "EN");
        }

        [Fact]
        public void CaricaNodoLoadsTheNodeAfterAFailedLoad()
        {
            // As the main window does: a load of an unknown node fails, then the configured node is set and loaded.
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Guid.NewGuid());
            ArrayList caricati = new ArrayList();
            s.OnShowTitleAdvancementPanel += (cod, info, caption) => caricati.Add(info);
            // The failed load raises no progress text, which is why the list below holds a single
            // entry.
            Assert.False(s.CaricaNodo(false));
            s.IDNodo = Nodo;
            // After IDNodo is changed, CaricaNodo(true) loads the new node on the same engine.
            Assert.True(s.CaricaNodo(true));
            Assert.Equal(new ArrayList { "MBT-2 line 1 - 1 di 1" }, caricati);
        }

        // Runs the seed node in laboratory mode, where the fast monitoring thread alone reads the
        // instruments, and tells whether two readings of the Modbus TCP instrument reached the
        // listeners within 30 s; when lanciaAllaPrima, the listener fails on the first reading, as a
        // window's handler may.
        static bool DueLettureInLaboratorio(bool lanciaAllaPrima)
        {
            // Every run starts with no saved VALORE on the instrument's rows.
            Esegui("UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET VALORE = NULL WHERE IDDISPOSITIVO = @ID", new Guid("a1a1a1a1-0000-4000-8000-000000000601"));
            int letture = 0;
            ManualResetEvent due = new ManualResetEvent(false), chiuso = new ManualResetEvent(false);
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            s.OnMonitoraggio += (lett, dv, id) =>
            {
                if (lett == Strumenti.TIPO_LETTURA.MISURA && new DataView(dv.ToTable(), "VALORE >= 100 AND VALORE <= 900", "", DataViewRowState.CurrentRows).Count > 0)
                {
                    // Interlocked is used because the handler runs on the engine's thread while
                    // the test thread waits on due.
                    int n = Interlocked.Increment(ref letture);
                    if (n == 2)
                        due.Set();
                    // The exception is thrown after the count. The second reading can therefore
                    // arrive only if the engine went on after the listener failed.
                    if (n == 1 && lanciaAllaPrima)
                        throw new InvalidOperationException("listener failed");
                }
            };
            // As the main window does for a laboratory node: the close notification finishes the fast stop.
            s.OnFinalizeCloseMonitoring += () => { s.FinalizzaChiusuraMonitoraggioVeloce(); chiuso.Set(); };
            s.Lingua = "EN";
            // IsLab is set before Monitoraggio(true) to choose laboratory mode. The close handler
            // above finishes with FinalizzaChiusuraMonitoraggioVeloce to match it.
            s.IsLab = true;
            bool avviato = false, lette;
            try
            {
                Assert.True(s.CaricaNodo(false));
                Assert.Equal(0, s.Monitoraggio(true));
                avviato = true;
                // The stop below runs whether or not two readings came, so the engine is not left
                // running. The result is returned only after the stop.
                lette = due.WaitOne(30000);
                avviato = false;
                Assert.Equal(0, s.Monitoraggio(false));
                Assert.True(chiuso.WaitOne(20000), "monitoring did not stop");
            }
            finally
            {
                if (avviato && s.Monitoraggio(false) == 0)
                    chiuso.WaitOne(20000);
            }
            return lette;
        }

        [Fact]
        public void LaboratoryMonitoringReadsTheModbusTcpInstrumentCycleAfterCycle()
        {
            Assert.True(DueLettureInLaboratorio(false), "the instrument was not read on two cycles");
        }

        [Fact]
        public void LaboratoryMonitoringGoesOnAfterAnInstrumentsExchangeThrew()
        {
            // The failed exchange must not keep the line: the next cycle reads the instrument again.
            Assert.True(DueLettureInLaboratorio(true), "the instrument was not read again");
        }

        [Fact]
        public void InviaReportsAFrameThatCouldNotBeSentAsNotSent()
        {
            // A serial line that is not open: sending the frame throws inside the send loop.
            Strumenti s = new Strumenti(new DBConnection(Standins.SqlConn), Nodo);
            // A new unsignalled ManualResetEvent is placed in _attesaRisposta before Invia runs.
            typeof(Strumenti).GetField("_attesaRisposta", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, new ManualResetEvent(false));
            Func<string, object> nuovo = n => Activator.CreateInstance(typeof(Strumenti).GetNestedType(n, BindingFlags.NonPublic), true);
            object porta = nuovo("Porta"), prot = nuovo("Protocollo");
            FieldInfo linea = porta.GetType().GetField("porta");
            // The port's line object is created but never opened, so writing the frame fails.
            linea.SetValue(porta, Activator.CreateInstance(linea.FieldType));
            prot.GetType().GetField("LenRisposta").SetValue(prot, 8);
            // The arguments are the three-byte frame, the protocol with an 8-byte reply length,
            // the port, and then the other values Invia takes.
            object[] args = { new byte[] { 1, 2, 3 }, prot, porta, "TWM", 1, false, new ArrayList() };
            // Invia must return false instead of letting the send failure escape through Invoke.
            Assert.False((bool)typeof(Strumenti).GetMethod("Invia", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, args));
        }

        [Fact]
        public void FormulaConstantsKeepTheirDecimalsWhenDisplayAndRegionalCulturesDiffer()
        {
            // Display language English, regional format Italian (decimal comma).
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture, cultura = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                // Under it-IT, double.Parse("2.5") reads the dot as a group separator and gives
                // 25. Expecting 2.5 shows that SetInfo does not parse with CurrentCulture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
                Strumenti.ElementoFormula ef = new Strumenti.ElementoFormula();
                ef.SetInfo("2.5");
                Assert.Equal(2.5, ef.dVal);
            }
            finally
            {
                // Restores both cultures even after a failed assertion, so later tests on this
                // thread see the original formats.
                Thread.CurrentThread.CurrentUICulture = ui;
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        [Fact]
        public void FormulaGivesEveryOccurrenceOfAnArgumentItsValue()
        {
            Guid x = Guid.NewGuid();
            Strumenti.Formula f = Formula("+ x * x 2", x);
            Assert.True(f.SettaArgomento(x, 3));
            // With x = 3 this is 3 + (3 * 2) = 9, so both occurrences of x take the value.
            Assert.Equal(9, f.Calcola());
        }

        [Fact]
        public void HexToDecReadsLowercaseDigits()
        {
            // "1f" is 1 * 16 + 15 = 31, which shows that lowercase hex digits are read.
            Assert.Equal(31, Funzioni.HexToDec("1f"));
        }
    }
}
