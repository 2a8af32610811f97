/*
 * Data of the SD-card import. Load reads the SD-card instruments (DISPOSITIVI_CORRENTI with
 * IS_SDCARD = 'S') and their SDCARD_TPC rows, and prepares empty tables for new instrument details
 * (Dettagli), readings (Dati, keyed by DATA, IDDISPOSITIVO, IDDESCRI) and events (Eventi, keyed by
 * DATA, IDDISPOSITIVO, NR). LoadDati and LoadEventi read what the database already holds for one
 * instrument and period, so the import can skip it. Save writes instruments, details, TPC rows,
 * readings and events in that order. Ids are Guids, or longs in the datalogger database.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Load has to run first: it fills the DataSet and builds the five adapters that Save relies
    /// on, and the table properties return null until it has run. The caller adds rows to the
    /// staged tables and checks them against the tables that LoadDati and LoadEventi return, so
    /// readings and events already in the database are left out. Then one Save call sends
    /// everything. The tables for instruments, details and TPC rows take their columns from their
    /// own SELECTs, and ComandoInsert turns those columns into INSERTs. Readings and events are
    /// built by hand and get hand-written commands.
    /// </summary>
    public class dtSDCardImport
    {
        #region Costanti
        private const string SEL_DISP = "SELECT IDDISPOSITIVO, IDMODULO, IDNODO, DESCRI, [NOTE], ABILITATO, DATA, UTENTE, IS_SDCARD, SERIAL_NR FROM DISPOSITIVI_CORRENTI WHERE IS_SDCARD = 'S'";
        /// <summary>
        /// The condition is never true, so the fill brings back the columns of
        /// DISPOSITIVI_CORRENTI_DETTAGLIO with no rows. That gives Dettagli the full schema for new
        /// details.
        /// </summary>
        private const string SEL_DETT = "SELECT * FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE 1 = 0";
        private const string SEL_TPC = "SELECT SDCARD_TPC.* FROM SDCARD_TPC INNER JOIN DISPOSITIVI_CORRENTI ON SDCARD_TPC.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO WHERE DISPOSITIVI_CORRENTI.IS_SDCARD = 'S'";
        private const string SEL_DATI = "SELECT IDDESCRI, DATA, IDDISPOSITIVO, VALORE, STATO FROM LOG_DISPOSITIVI_DETTAGLIO WHERE IDDISPOSITIVO = @IDDISPOSITIVO AND DATA >= @DAL AND DATA <= @AL";
        private const string SEL_EVENTI = "SELECT IDDISPOSITIVO, DATA, NR, STATO FROM LOG_DISPOSITIVI WHERE IDDISPOSITIVO = @IDDISPOSITIVO AND DATA >= @DAL AND DATA <= @AL";
        private const string SEL_NEWID = "SELECT MAX(IDDISPOSITIVO) FROM DISPOSITIVI_CORRENTI";
        private const string INS_DATI = "INSERT INTO LOG_DISPOSITIVI_DETTAGLIO (IDDISPOSITIVO, IDDESCRI, DATA, VALORE, STATO) VALUES (@IDDISPOSITIVO, @IDDESCRI, @DATA, @VALORE, @STATO)";
        private const string INS_EVENTI = "INSERT INTO LOG_DISPOSITIVI (IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, NR) VALUES (@IDDISPOSITIVO, @DATA, @IDMODULO, @IDNODO, '', 0, @DESCRI, @STATO, @NR)";
        private const string UPD_TPC = "UPDATE SDCARD_TPC SET POS = @POS, DATA_PRIMO = @DATA_PRIMO, DATA_ULTIMO = @DATA_ULTIMO WHERE ID = @ID";

        private const string TAB_DISP = "DISPOSITIVI";
        private const string TAB_DETT = "DETTAGLI";
        private const string TAB_TPC = "TPC";
        private const string TAB_DATI = "DATI";
        private const string TAB_EVENTI = "EVENTI";
        #endregion

        private DBConnection _conn;
        /// <summary>
        /// Holds the five tables under the TAB_ names. Load clears it first, so a second Load
        /// throws away any staged rows and rebuilds every table.
        /// </summary>
        private DataSet _ds = new DataSet();
        /// <summary>
        /// Load creates all five adapters. Before that they are null, so calling Save first throws
        /// inside its try and returns false.
        /// </summary>
        private WTDataAdapter _daDisp;
        private WTDataAdapter _daDett;
        private WTDataAdapter _daTPC;
        private WTDataAdapter _daDati;
        private WTDataAdapter _daEventi;

        public dtSDCardImport(DBConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// These return null until Load has added the tables.
        /// </summary>
        public DataTable Dispositivi { get { return _ds.Tables[TAB_DISP]; } }
        public DataTable Dettagli { get { return _ds.Tables[TAB_DETT]; } }
        public DataTable TPC { get { return _ds.Tables[TAB_TPC]; } }
        public DataTable Dati { get { return _ds.Tables[TAB_DATI]; } }
        public DataTable Eventi { get { return _ds.Tables[TAB_EVENTI]; } }

        #region Metodi
        /// <summary>
        /// INSERT sulla tabella con tutte le colonne di dt, ogni parametro
        /// legato alla colonna omonima.
        /// </summary>
        private WTCommand ComandoInsert(string sTabella, DataTable dt)
        {
            // Example: with columns IDDISPOSITIVO and DESCRI this builds "INSERT INTO T
            // ([IDDISPOSITIVO], [DESCRI]) VALUES (@IDDISPOSITIVO, @DESCRI)".
            string sCol = string.Empty, sPar = string.Empty;
            foreach (DataColumn c in dt.Columns)
            {
                // The brackets let a column name such as NOTE work as a column, just as SEL_DISP
                // brackets it.
                sCol += (sCol.Length > 0 ? ", " : "") + "[" + c.ColumnName + "]";
                sPar += (sPar.Length > 0 ? ", " : "") + "@" + c.ColumnName;
            }
            WTCommand cmd = new WTCommand("INSERT INTO " + sTabella + " (" + sCol + ") VALUES (" + sPar + ")", _conn);
            // Each parameter takes its value from the column with the same name, so the INSERT
            // writes every column the table holds.
            foreach (DataColumn c in dt.Columns)
                cmd.AddParameter("@" + c.ColumnName, TipoSql(c.DataType), 0, c.ColumnName);
            return cmd;
        }

        /// <summary>
        /// Only these CLR types get their own SQL type. Anything else, string included, goes as
        /// VarChar.
        /// </summary>
        private static SqlDbType TipoSql(Type t)
        {
            if (t == typeof(Guid)) return SqlDbType.UniqueIdentifier;
            if (t == typeof(int)) return SqlDbType.Int;
            if (t == typeof(long)) return SqlDbType.BigInt;
            if (t == typeof(short)) return SqlDbType.SmallInt;
            if (t == typeof(double)) return SqlDbType.Float;
            if (t == typeof(float)) return SqlDbType.Real;
            if (t == typeof(bool)) return SqlDbType.Bit;
            if (t == typeof(DateTime)) return SqlDbType.DateTime;
            return SqlDbType.VarChar;
        }

        /// <summary>
        /// Carica strumenti SD e righe TPC, e prepara le tabelle vuote di dettagli, dati ed eventi.
        /// </summary>
        public bool Load()
        {
            bool bRes = true;
            try
            {
                // Clearing the tables lets Load run again on the same object without "table
                // already exists" errors.
                _ds.Tables.Clear();
                _daDisp = new WTDataAdapter(SEL_DISP, _conn);
                _daDisp.Fill(_ds, TAB_DISP);
                // Only an insert command is set here, so Save can write new instruments from this
                // table.
                _daDisp.SetInsertCommand(ComandoInsert("DISPOSITIVI_CORRENTI", Dispositivi));

                _daDett = new WTDataAdapter(SEL_DETT, _conn);
                _daDett.Fill(_ds, TAB_DETT);
                _daDett.SetInsertCommand(ComandoInsert("DISPOSITIVI_CORRENTI_DETTAGLIO", Dettagli));

                _daTPC = new WTDataAdapter(SEL_TPC, _conn);
                _daTPC.Fill(_ds, TAB_TPC);
                _daTPC.SetInsertCommand(ComandoInsert("SDCARD_TPC", TPC));
                WTCommand cmd = new WTCommand(UPD_TPC, _conn);
                cmd.AddParameter("@POS", SqlDbType.Int, 4, "POS");
                cmd.AddParameter("@DATA_PRIMO", SqlDbType.DateTime, 8, "DATA_PRIMO");
                cmd.AddParameter("@DATA_ULTIMO", SqlDbType.DateTime, 8, "DATA_ULTIMO");
                // ID is typed from the filled TPC column, so it goes as UniqueIdentifier for Guid
                // ids and BigInt for long ids.
                cmd.AddParameter("@ID", TipoSql(TPC.Columns["ID"].DataType), 16, "ID");
                _daTPC.SetUpdateCommand(cmd);
                // The import looks its TPC row up by instrument.
                TPC.PrimaryKey = new DataColumn[] { TPC.Columns["IDDISPOSITIVO"] };

                // Readings and events are staged in memory; the caller writes the descriptor and
                // module ids as text (the database converts them), and ID only tells staged rows apart.
                Type tId = Dispositivi.Columns["IDDISPOSITIVO"].DataType;
                DataTable dt = _ds.Tables.Add(TAB_DATI);
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("IDDESCRI", typeof(string));
                dt.Columns.Add("DATA", typeof(DateTime));
                // tId comes from the filled Dispositivi table, so staged readings and events use
                // the same id type as the instruments.
                dt.Columns.Add("IDDISPOSITIVO", tId);
                dt.Columns.Add("VALORE", typeof(double));
                dt.Columns.Add("STATO", typeof(string));
                // Adding a second reading with the same DATA, IDDISPOSITIVO and IDDESCRI throws
                // ConstraintException, so each reading can be staged only once.
                dt.PrimaryKey = new DataColumn[] { dt.Columns["DATA"], dt.Columns["IDDISPOSITIVO"], dt.Columns["IDDESCRI"] };
                // SEL_DATI is only stored here. Reading goes through Leggi, and this adapter is
                // used only to insert.
                _daDati = new WTDataAdapter(SEL_DATI, _conn);
                cmd = new WTCommand(INS_DATI, _conn);
                cmd.AddParameter("@IDDISPOSITIVO", TipoSql(tId), 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDDESCRI", SqlDbType.VarChar, 0, "IDDESCRI");
                cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmd.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                _daDati.SetInsertCommand(cmd);

                dt = _ds.Tables.Add(TAB_EVENTI);
                dt.Columns.Add("IDDISPOSITIVO", tId);
                dt.Columns.Add("DATA", typeof(DateTime));
                dt.Columns.Add("NR", typeof(int));
                dt.Columns.Add("IDMODULO", typeof(string));
                dt.Columns.Add("IDNODO", typeof(Guid));
                dt.Columns.Add("STATO", typeof(string));
                dt.Columns.Add("DESCRI", typeof(string));
                // Two events for one instrument at the same DATA need different NR values to fit
                // this key.
                dt.PrimaryKey = new DataColumn[] { dt.Columns["DATA"], dt.Columns["IDDISPOSITIVO"], dt.Columns["NR"] };
                _daEventi = new WTDataAdapter(SEL_EVENTI, _conn);
                cmd = new WTCommand(INS_EVENTI, _conn);
                cmd.AddParameter("@IDDISPOSITIVO", TipoSql(tId), 16, "IDDISPOSITIVO");
                cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmd.AddParameter("@IDMODULO", SqlDbType.VarChar, 0, "IDMODULO");
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmd.AddParameter("@NR", SqlDbType.SmallInt, 2, "NR");
                _daEventi.SetInsertCommand(cmd);
            }
            catch
            {
                // A failure partway leaves the tables and adapters built so far in place.
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Letture già registrate per lo strumento nel periodo, con chiave IDDESCRI, DATA,
        /// IDDISPOSITIVO.
        /// </summary>
        public DataTable LoadDati(Guid idDisp, DateTime dal, DateTime al)
        {
            // Both ends of the period are inclusive (DATA >= dal and DATA <= al). The Guid and
            // long overloads differ only in the SQL type of @IDDISPOSITIVO.
            return Leggi(SEL_DATI, SqlDbType.UniqueIdentifier, idDisp, dal, al, "IDDESCRI", "DATA", "IDDISPOSITIVO");
        }

        public DataTable LoadDati(long idDisp, DateTime dal, DateTime al)
        {
            // The key order here is IDDESCRI, DATA, IDDISPOSITIVO, but Dati uses DATA,
            // IDDISPOSITIVO, IDDESCRI. Rows.Find values have to follow each table's own key order.
            return Leggi(SEL_DATI, SqlDbType.BigInt, idDisp, dal, al, "IDDESCRI", "DATA", "IDDISPOSITIVO");
        }

        /// <summary>
        /// Eventi già registrati per lo strumento nel periodo, con chiave DATA, IDDISPOSITIVO, NR.
        /// </summary>
        public DataTable LoadEventi(Guid idDisp, DateTime dal, DateTime al)
        {
            return Leggi(SEL_EVENTI, SqlDbType.UniqueIdentifier, idDisp, dal, al, "DATA", "IDDISPOSITIVO", "NR");
        }

        public DataTable LoadEventi(long idDisp, DateTime dal, DateTime al)
        {
            return Leggi(SEL_EVENTI, SqlDbType.BigInt, idDisp, dal, al, "DATA", "IDDISPOSITIVO", "NR");
        }

        /// <summary>
        /// chiave lists the key columns in order, and they must be columns the SELECT returns. Any
        /// failure gives null instead of a table, while a period with no rows gives an empty table.
        /// </summary>
        private DataTable Leggi(string sSel, SqlDbType tipoId, object idDisp, DateTime dal, DateTime al, params string[] chiave)
        {
            try
            {
                DataTable dt = new DataTable();
                WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                da.AddSelectParameter("@IDDISPOSITIVO", tipoId, idDisp);
                da.AddSelectParameter("@DAL", SqlDbType.DateTime, dal);
                da.AddSelectParameter("@AL", SqlDbType.DateTime, al);
                da.Fill(dt);
                // The key lets the caller test a staged row with Rows.Find instead of scanning the
                // table.
                DataColumn[] keys = new DataColumn[chiave.Length];
                for (int i = 0; i < chiave.Length; i++)
                    keys[i] = dt.Columns[chiave[i]];
                dt.PrimaryKey = keys;
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Primo id libero per uno strumento del database datalogger (id numerici).
        /// </summary>
        public long GetNewIDDispositivo()
        {
            // Errors are not caught here and reach the caller.
            object o = new WTCommand(SEL_NEWID, _conn).ExecuteScalar();
            // An empty table gives NULL, so the first id is 1. If the highest IDDISPOSITIVO is 41,
            // the result is 42.
            return (o == null || o == DBNull.Value) ? 1 : Convert.ToInt64(o) + 1;
        }

        /// <summary>
        /// Scrive strumenti nuovi, dettagli, righe TPC, letture ed eventi; false al primo errore.
        /// </summary>
        public bool Save()
        {
            bool bRes = true;
            try
            {
                // Instruments go first, so rows that carry a new IDDISPOSITIVO are written after
                // that instrument's row.
                _daDisp.update(Dispositivi);
                _daDett.update(Dettagli);
                _daTPC.update(TPC);
                _daDati.update(Dati);
                // Nothing here wraps the five updates in a transaction. If a later one throws, the
                // method returns false, and the earlier updates in this call are not undone here.
                _daEventi.update(Eventi);
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }
        #endregion
    }
}
