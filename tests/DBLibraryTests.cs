/*
 * Checks the database classes against a seeded SQL Server database reached through
 * Standins.SqlConn, covering nodes, instruments, readings, cycles, mail tokens, panels and maps.
 * Tests that read the seed look rows up by the fixed GUIDs held in the static fields. Most tests
 * that add rows use fresh GUIDs and remove those rows again, so later tests still find the seed as
 * they expect. Calls that could keep retrying run on a worker task, and the test blocks on it for
 * up to 30 seconds. A retry that never ends then fails an assertion instead of hanging the run.
 */
using System;
using System.Data;
using System.Linq;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;
using Xunit;

namespace AlnoTia.Tests
{
    /// <summary>The data classes of 002 against the SQL Server stand-in and its seed.</summary>
    public class DBLibraryTests
    {
        /// <summary>
        /// The node the seeded instrument belongs to; its id comes from Standins, so this class and
        /// MonitoringTests agree on it.
        /// </summary>
        static readonly Guid SeedNode = new Guid(Standins.SeedNodeId);
        /// <summary>
        /// Ids present in the seed: an instrument of SeedNode, its module, and the variable and
        /// description row of its first measure. Tests link new rows to these ids or pick them out
        /// of query results.
        /// </summary>
        static readonly Guid SeedInstrument = new Guid("a1a1a1a1-0000-4000-8000-000000000601");
        static readonly Guid SeedModule = new Guid("a1a1a1a1-0000-4000-8000-0000000000b1");
        static readonly Guid VarT1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000d1");
        static readonly Guid DescriT1 = new Guid("a1a1a1a1-0000-4000-8000-0000000000f1");

        /// <summary>
        /// Each call gives a new DBConnection, so every object under test gets its own connection
        /// object instead of one shared across tests.
        /// </summary>
        static DBConnection Conn() { return new DBConnection(Standins.SqlConn); }

        /// <summary>The seed node's measures loaded as the monitoring loads them.</summary>
        static dtDispositivo SeedNodeMonitoring()
        {
            // IDNodo and Lingua are set before DaiMonitoraggi, which loads the node's measures. A
            // non-zero return fails the calling test here rather than later on a missing measure.
            dtDispositivo d = new dtDispositivo(Standins.SqlConn);
            d.IDNodo = SeedNode;
            d.Lingua = "EN";
            Assert.Equal(0, d.DaiMonitoraggi());
            return d;
        }

        [Fact]
        public void SeedNodeLoadsWithItsEndpointAndInstrument()
        {
            // CaricaNodo returns the node row and also fills Nodo_IndirizziIP and
            // Nodo_DispositiviAbilitati, which the following asserts read.
            dtNodo n = new dtNodo(Conn());
            DataTable nodo = n.CaricaNodo(SeedNode);
            Assert.Equal("NODE1", nodo.Rows[0]["NOME"].ToString());
            Assert.Equal("127.0.0.1", n.Nodo_IndirizziIP.Rows[0]["INDIRIZZOIP"].ToString());
            Assert.Equal(5020, Convert.ToInt32(n.Nodo_IndirizziIP.Rows[0]["PORTA"]));
            Assert.Contains(SeedInstrument, n.Nodo_DispositiviAbilitati.Rows.Cast<DataRow>().Select(r => (Guid)r["IDDISPOSITIVO"]));
            // The expected 10 is also the T_RINFRESCO value MonitoringTests writes back to this
            // node after lowering it, so this assert depends on that restore.
            Assert.Equal(10, dtNodo.DaiIntervalloRefresh(Standins.SqlConn, SeedNode));
            Assert.Equal("NODE1", dtNodo.DaiNomeNodo(Conn(), SeedNode));
        }

        [Fact]
        public void NodeIsSavedWithPortsAndDeletedOnlyWithoutInstruments()
        {
            dtNodo n = new dtNodo(Conn());
            // Loading Guid.Empty yields empty tables that carry their schema, so NewRow gives rows
            // with the columns Save writes.
            n.CaricaNodo(Guid.Empty);
            Guid id = Guid.NewGuid();
            DataRow dr = n.Nodo.NewRow();
            // The name takes the first six hex digits of the new id, so each run writes a
            // different name.
            dr["IDNODO"] = id; dr["NOME"] = "N-" + id.ToString("N").Substring(0, 6); dr["DESCRI"] = "test";
            dr["T_EV_LENTI"] = 30; dr["T_EV_VELOCI"] = 20; dr["T_SALVATAGGIO"] = 15; dr["T_RINFRESCO"] = 10;
            dr["T_ATTESA_RISPOSTA"] = 3; dr["T_RITARDO"] = 1000; dr["INUSO"] = "S"; dr["ALLARME_ACUSTICO"] = "S";
            n.Nodo.Rows.Add(dr);
            // A port row linked by IDNODO; Save writes it together with the node, and DaiPorte
            // reads it back below.
            DataRow p = n.Nodo_Porte.NewRow();
            p["ID"] = Guid.NewGuid(); p["IDNODO"] = id; p["PORTA"] = "COM3"; p["BAUDRATE"] = 9600; p["ISMODBUS"] = false;
            n.Nodo_Porte.Rows.Add(p);
            Assert.True(n.Save());

            Assert.Equal("COM3", dtNodo.DaiPorte(Standins.SqlConn, id).Rows[0]["PORTA"].ToString());
            // The 15 read back is the T_SALVATAGGIO set on the new row.
            Assert.Equal(15, dtNodo.DaiIntervalloSalvataggio(Standins.SqlConn, id));

            int nDisp;
            // Delete returns false for a node that still has instruments and reports their count
            // through nDisp. The seed node has at least one, so nothing is removed.
            Assert.False(new dtNodo(Conn()).Delete(SeedNode, out nDisp));
            Assert.True(nDisp > 0);
            // The new node has no instrument and is removed; the two reads after it check that its
            // ports went with it.
            Assert.True(new dtNodo(Conn()).Delete(id, out nDisp));
            Assert.Equal(0, new dtNodo(Conn()).CaricaNodo(id).Rows.Count);
            Assert.Equal(0, dtNodo.DaiPorte(Standins.SqlConn, id).Rows.Count);
        }

        [Fact]
        public void LoadingMarkOfANodeMakesTheSaveGiveWayUntilReset()
        {
            // After Loading_ResetNodes, Loading_Nodes reports false, so the mark set here is not
            // left behind for other tests.
            dtNodo.Loading_Set(Standins.SqlConn, SeedNode);
            Assert.True(dtNodo.Loading_Nodes(Standins.SqlConn));
            dtNodo.Loading_ResetNodes(Standins.SqlConn);
            Assert.False(dtNodo.Loading_Nodes(Standins.SqlConn));
        }

        [Fact]
        public void InstrumentIsSavedAndReadBack()
        {
            // The id is made outside the try, so the finally can delete whatever the save wrote
            // even when an assert fails.
            Guid id = Guid.NewGuid();
            try
            {
                dtDispositivo d = new dtDispositivo(Standins.SqlConn);
                d.Lingua = "EN";
                // Dettaglio(Guid.Empty) gives empty instrument tables to add to, as
                // CaricaNodo(Guid.Empty) does for nodes.
                d.Dettaglio(Guid.Empty);
                DataRow dr = d.Strumento.NewRow();
                // IDNODO is a new GUID with no node row, so the finally removes the instrument
                // rows directly.
                dr["IDDISPOSITIVO"] = id; dr["IDMODULO"] = SeedModule; dr["IDNODO"] = Guid.NewGuid();
                dr["PORTA"] = "COM9"; dr["INDIRIZZO_NR"] = 7; dr["DESCRI"] = "test instrument"; dr["ABILITATO"] = "N";
                d.Strumento.Rows.Add(dr);
                DataRow c = d.Strumento_Configurazione.NewRow();
                // One configuration row: a measure ("M") on T1 with its description id. Read back
                // in English, its DESCRI is the seed's text "Measure 1".
                c["ID"] = Guid.NewGuid(); c["IDDISPOSITIVO"] = id; c["IDDESCRI"] = DescriT1; c["IDVAR"] = VarT1;
                c["TIPO"] = "M"; c["UDM"] = "mV"; c["VAL_MAX"] = 50.0; c["SALVA_LOG"] = "S";
                d.Strumento_Configurazione.Rows.Add(c);
                Assert.True(d.Salva());

                // A second object reads from the database, so the asserts see stored values and
                // not the first object's rows in memory.
                dtDispositivo d2 = new dtDispositivo(Standins.SqlConn);
                d2.Lingua = "EN";
                DataTable t = d2.Dettaglio(id);
                Assert.Equal("test instrument", t.Rows[0]["DESCRI"].ToString());
                Assert.Equal(7, Convert.ToInt32(t.Rows[0]["INDIRIZZO_NR"]));
                Assert.Equal(1, d2.Strumento_Configurazione.Rows.Count);
                Assert.Equal("Measure 1", d2.Strumento_Configurazione.Rows[0]["DESCRI"].ToString());
                Assert.Equal(50.0, Convert.ToDouble(d2.Strumento_Configurazione.Rows[0]["VAL_MAX"]));
            }
            finally
            {
                // The instrument's node is made up: it is taken out again, as no screen lists an instrument without its node.
                PanelsEditTests.Sql("DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE IDDISPOSITIVO = @ID", "@ID", id);
                PanelsEditTests.Sql("DELETE FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = @ID", "@ID", id);
            }
        }

        [Fact]
        public void ReadingIsLoggedAndReadAsHistory()
        {
            // The window starts one second back and ends a minute ahead, so a reading stamped with
            // DateTime.Now falls inside it.
            DateTime t0 = DateTime.Now.AddSeconds(-1);
            dtDispositivo d = SeedNodeMonitoring();
            float val = 321f;
            string msg = string.Empty;
            bool changed = false;
            // 321 is within T1's limits, so AggiornaVariabile returns 0. The log clone is taken
            // after the update and before ArchiviaLog, so the archived log holds the value just
            // set.
            Assert.Equal(0, d.AggiornaVariabile(SeedInstrument, VarT1, ref val, true, true, DateTime.Now, ref msg, ref changed));
            d.CloneLocalDataset(dtDispositivo.CLONE_TYPE.log);
            Assert.Equal(0, d.ArchiviaLog(SeedInstrument, "M", false, false, ref msg));

            // The history is queried by instrument and description id over the window opened at
            // t0.
            DataTable h = d.DaiMonitoraggio(new[] { SeedInstrument }, new[] { DescriT1 }, t0, DateTime.Now.AddMinutes(1));
            Assert.Contains(321.0, h.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["VALORE"])));
        }

        [Fact]
        public void ReadingAboveTheUpperLimitIsReported()
        {
            dtDispositivo d = SeedNodeMonitoring();
            // 701 is one above T1's VAL_MAX of 700. AggiornaVariabile then returns 4, and the view
            // DaiMisure gives for measures shows STATO "22" on the row whose IDVAR is T1.
            float val = 701f;
            string msg = string.Empty;
            bool changed = false;
            // T1 has VAL_MAX 700 in the seed.
            Assert.Equal(4, d.AggiornaVariabile(SeedInstrument, VarT1, ref val, true, true, DateTime.Now, ref msg, ref changed));
            Assert.Equal("22", d.DaiMisure("M", SeedInstrument.ToString()).Cast<DataRowView>().First(r => (Guid)r["IDVAR"] == VarT1)["STATO"].ToString());
        }

        [Fact]
        public void CycleTheDatabaseRefusesFailsWithoutMinutesOfRetries()
        {
            dtCicli c = new dtCicli(Conn());
            // CaricaCiclo(Guid.Empty) followed by Nuovo gives one new cycle row, of which only the
            // name is set.
            Assert.True(c.CaricaCiclo(Guid.Empty));
            Assert.True(c.Nuovo());
            c.Ciclo.Rows[0][dtCicli.CIC_NOME] = "no module";    // IDMODULO, NOT NULL, is left empty
            // Salva runs on a worker so the 30-second wait below bounds it. The save must end
            // within that time and return false.
            var save = System.Threading.Tasks.Task.Run(() => c.Salva());
            // Waited on this thread: an await would move the following Windows Forms tests to another thread.
            Assert.True(save.Wait(TimeSpan.FromSeconds(30)), "the save was still retrying after 30 s");
            Assert.False(save.Result);
        }

        [Fact]
        public void InstrumentRemovalTheDatabaseRefusesFailsAtOnceWithItsMessage()
        {
            // A database without the planned-cycle table (not yet updated) refuses the removal's last delete.
            PanelsEditTests.Sql("EXEC sp_rename 'DISPOSITIVI_CORRENTI_CICLIPIANIFICATI', 'CICLIPIANIFICATI_ASIDE'");
            try
            {
                string msg = string.Empty;
                // No instrument has this fresh GUID, so the removal runs only its deletes. msg is
                // written through ref on the worker and read after the wait.
                var del = System.Threading.Tasks.Task.Run(() => new dtDispositivo(Standins.SqlConn).DeleteComplete(Guid.NewGuid(), false, ref msg));
                // Waited on this thread, as above.
                Assert.True(del.Wait(TimeSpan.FromSeconds(30)), "the removal was still retrying after 30 s");
                Assert.False(del.Result);
                Assert.NotEqual(string.Empty, msg);
            }
            finally
            {
                PanelsEditTests.Sql("EXEC sp_rename 'CICLIPIANIFICATI_ASIDE', 'DISPOSITIVI_CORRENTI_CICLIPIANIFICATI'");
            }
        }

        [Fact]
        public void DeleteAllEmptiesTheMailTokens()
        {
            dtMailToken t = new dtMailToken(Conn());
            // After DeleteAll, Load returns an empty string for the address just saved, which
            // shows the token is gone.
            Assert.True(t.Save("test@example.org", "token"));
            Assert.True(t.DeleteAll());
            Assert.Equal(string.Empty, t.Load("test@example.org"));
        }

        [Fact]
        public void PortsOfANodeAreListed()
        {
            // The seed node's port list must include the one named TCP1.
            DataTable t = new dtDispositivo(Standins.SqlConn).DaiPorteSeriali(SeedNode);
            Assert.Contains("TCP1", t.Rows.Cast<DataRow>().Select(r => r["NOMEPORTA"].ToString()));
        }

        [Fact]
        public void EventDetailOfThreeLinesIsLoggedLineByLine()
        {
            Guid id = Guid.NewGuid();
            DateTime t0 = DateTime.Now.AddSeconds(-1);
            // An event for the seed node and module, filed under a new GUID that DaiEventi then
            // queries. Its three-line detail, split by "\n", must come back as one LOG row per
            // line; the rows are sorted because their order is not checked.
            Assert.True(dtDispositivo.AddEventi(Standins.SqlConn, SeedNode.ToString(), "COM1", SeedModule, id, 1, "ab\ncd\nef", "4", DateTime.Now, false));
            DataTable log = new dtDispositivo(Standins.SqlConn).DaiEventi(id, t0, DateTime.Now.AddMinutes(1)).Tables["LOG"];
            Assert.Equal(new[] { "ab", "cd", "ef" }, log.Rows.Cast<DataRow>().Select(r => r["DESCRI"].ToString()).OrderBy(x => x));
        }

        [Fact]
        public void PanelDevicesGetOnlyThatPanelsMeasuresWhenAnotherPanelHasTheInstrument()
        {
            // Inserts a second, inactive panel whose one row holds the seeded instrument with one
            // measure detail. The same open connection deletes these rows in the finally.
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            new WTCommand("INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES ('a1a1a1a1-0000-4000-8000-000000000902','second','N'); " +
                "INSERT INTO TPC_ROW (TPC_ROW_ID, TPC_ID, IDDISPOSITIVO, POS) VALUES ('a1a1a1a1-0000-4000-8000-000000000912','a1a1a1a1-0000-4000-8000-000000000902','" + SeedInstrument + "',0); " +
                "INSERT INTO TPC_ROW_DETAILS (TPC_ROW_ID, MIS_POS, MIS_ID, MIS_VISIBLE) VALUES ('a1a1a1a1-0000-4000-8000-000000000912',0,'a1a1a1a1-0000-4000-8000-000000000701',1)", c).ExecuteNonQuery();
            try
            {
                dtTPC t = new dtTPC(Conn());
                // Loads the seed's panel, not the one inserted above. Its instruments, in
                // Strumenti()[1], must carry exactly the 2 measures of that panel and not the
                // detail the second panel adds. Relation "SM" must exist.
                t.Load("a1a1a1a1-0000-4000-8000-000000000901", true, "EN");
                DataSet onPanel = (DataSet)t.Strumenti()[1];
                Assert.Equal(2, onPanel.Tables[dtTPC.TABLE_MIS].Rows.Count);
                Assert.NotNull(onPanel.Relations["SM"]);
            }
            finally
            {
                // Deletes in reverse order of the inserts, so detail rows go before the row and
                // head they point to.
                new WTCommand("DELETE FROM TPC_ROW_DETAILS WHERE TPC_ROW_ID = 'a1a1a1a1-0000-4000-8000-000000000912'; " +
                    "DELETE FROM TPC_ROW WHERE TPC_ID = 'a1a1a1a1-0000-4000-8000-000000000902'; DELETE FROM TPC_HEAD WHERE TPC_ID = 'a1a1a1a1-0000-4000-8000-000000000902'", c).ExecuteNonQuery();
                c.Close();
            }
        }

        [Fact]
        public void PanelLoadedForEditingHasEachMeasureOnceWhenDescribedInTwoLanguages()
        {
            string sID = string.Empty;
            DataSet ds = null;
            WTDataAdapter daHead = null, daRow = null, daDetail = null;
            // The refs are filled by the call, and only ds is checked. "EN" picks the English
            // text, and each measure must appear once in TABLE_DETAIL.
            Assert.True(dtTPC.Load(Standins.SqlConn, ref sID, ref ds, ref daHead, ref daRow, ref daDetail, "EN"));
            // The seed's panel shows the instrument's two measures, described in English and Italian.
            Assert.Equal(new[] { "Measure 1", "Measure 2" }, ds.Tables[dtTPC.TABLE_DETAIL].Rows.Cast<DataRow>().Select(r => r["DESCRI"].ToString()).OrderBy(x => x));
        }

        [Fact]
        public void ClientNodeIsFoundWhileTheCallersConnectionIsInATransaction()
        {
            Guid id = Guid.NewGuid();
            // Add uses its own connection, so the row is written before the transaction below
            // begins.
            Assert.True(dtNodiClient.Add(Conn(), id));
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            WTTransaction tr = c.BeginTrans();
            try
            {
                // Exist gets a connection with an open transaction. It runs on a worker with a
                // 30-second bound, so a lookup that keeps retrying fails the test. The finally
                // rolls back, closes, and deletes the added row.
                var exist = System.Threading.Tasks.Task.Run(() => dtNodiClient.Exist(c, id));
                // Waited on this thread, as above.
                Assert.True(exist.Wait(TimeSpan.FromSeconds(30)), "Exist was still retrying after 30 s");
                Assert.True(exist.Result);
            }
            finally
            {
                tr.Rollback();
                c.Close();
                dtNodiClient.Delete(Conn(), id);
            }
        }

        [Fact]
        public void HaccpOfNoInstrumentIsAnEmptyGrid()
        {
            // An empty array of instruments must give a first table with no rows.
            DataSet ds = new dtDispositivo(Standins.SqlConn).DaiHACCP(new Guid[0], DateTime.Today);
            Assert.Equal(0, ds.Tables[0].Rows.Count);
        }

        [Fact]
        public void InstrumentOnTwoPanelsIsOfferedOnceForTheMap()
        {
            WTConnection c = new WTConnection(Standins.SqlConn);
            c.Open();
            // A third panel row with the seeded instrument, so the instrument now sits on two
            // panels.
            new WTCommand("INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES ('a1a1a1a1-0000-4000-8000-000000000903','third','N'); " +
                "INSERT INTO TPC_ROW (TPC_ROW_ID, TPC_ID, IDDISPOSITIVO, POS) VALUES ('a1a1a1a1-0000-4000-8000-000000000913','a1a1a1a1-0000-4000-8000-000000000903','" + SeedInstrument + "',0)", c).ExecuteNonQuery();
            try
            {
                dtMaps m = new dtMaps(Conn());
                // Strumenti()[0] holds the instruments offered for a new map. The seeded one must
                // appear in TABLE_STR exactly once, found by a Select filter on the GUID's string
                // form. Relation "PS" must exist.
                m.Load(Guid.Empty, true, "EN");
                DataSet free = (DataSet)m.Strumenti()[0];
                Assert.Single(free.Tables[dtMaps.TABLE_STR].Select("IDDISPOSITIVO = '" + SeedInstrument + "'"));
                Assert.NotNull(free.Relations["PS"]);
            }
            finally
            {
                // Row before head, the reverse of the inserts.
                new WTCommand("DELETE FROM TPC_ROW WHERE TPC_ID = 'a1a1a1a1-0000-4000-8000-000000000903'; DELETE FROM TPC_HEAD WHERE TPC_ID = 'a1a1a1a1-0000-4000-8000-000000000903'", c).ExecuteNonQuery();
                c.Close();
            }
        }
    }
}
