/*
 * Node (PC) data: the NODI row of one node with its serial ports (NODI_PORTE), its Modbus TCP/IP
 * endpoints (NODI_INDIRIZZIIP) and its enabled instruments, loaded by CaricaNodo into one DataSet
 * and written back by Save (node row and ports). The statics read single node settings from a
 * connection string, and the Loading_* methods keep the NODI.LOADING flag ('S' while a node is
 * loading its instruments), which the saving threads test to give way.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtNodo
    {
        #region Costanti
        private const string SEL_NODO = "SELECT * FROM NODI WHERE IDNODO = @IDNODO";
        private const string SEL_ELENCO = "SELECT * FROM NODI ORDER BY NOME";
        private const string SEL_ELENCO_INUSO = "SELECT * FROM NODI WHERE INUSO = 'S' ORDER BY NOME";
        private const string SEL_PORTE = "SELECT * FROM NODI_PORTE WHERE IDNODO = @IDNODO ORDER BY PORTA";
        private const string SEL_IP = "SELECT * FROM NODI_INDIRIZZIIP WHERE IDNODO = @IDNODO ORDER BY NOME";
        /// <summary>
        /// Only instruments with ABILITATO = 'S' are read, and only these five columns, so the
        /// DISPABIL table holds nothing else of DISPOSITIVI_CORRENTI.
        /// </summary>
        private const string SEL_DISPABIL = "SELECT IDDISPOSITIVO, PORTA, INDIRIZZO_NR, DESCRI, MODBUS_ABILITATO FROM DISPOSITIVI_CORRENTI WHERE IDNODO = @IDNODO AND ABILITATO = 'S'";

        private const string INS_NODO = "INSERT INTO NODI (IDNODO, NOME, DESCRI, T_EV_LENTI, T_EV_VELOCI, T_SALVATAGGIO, T_RINFRESCO, T_ATTESA_RISPOSTA, T_RITARDO, INUSO, ALLARME_ACUSTICO, ALLARME_NODOTWMA, ALLARME_PORTATWMA, ALLARME_INDTWMA, ALLARME_RELE, ALLARME_RITARDO, DEBUG_SERIAL_MSG) " +
            "VALUES (@IDNODO, @NOME, @DESCRI, @T_EV_LENTI, @T_EV_VELOCI, @T_SALVATAGGIO, @T_RINFRESCO, @T_ATTESA_RISPOSTA, @T_RITARDO, @INUSO, @ALLARME_ACUSTICO, @ALLARME_NODOTWMA, @ALLARME_PORTATWMA, @ALLARME_INDTWMA, @ALLARME_RELE, @ALLARME_RITARDO, @DEBUG_SERIAL_MSG)";
        private const string UPD_NODO = "UPDATE NODI SET NOME = @NOME, DESCRI = @DESCRI, T_EV_LENTI = @T_EV_LENTI, T_EV_VELOCI = @T_EV_VELOCI, T_SALVATAGGIO = @T_SALVATAGGIO, T_RINFRESCO = @T_RINFRESCO, " +
            "T_ATTESA_RISPOSTA = @T_ATTESA_RISPOSTA, T_RITARDO = @T_RITARDO, INUSO = @INUSO, ALLARME_ACUSTICO = @ALLARME_ACUSTICO, ALLARME_NODOTWMA = @ALLARME_NODOTWMA, ALLARME_PORTATWMA = @ALLARME_PORTATWMA, " +
            "ALLARME_INDTWMA = @ALLARME_INDTWMA, ALLARME_RELE = @ALLARME_RELE, ALLARME_RITARDO = @ALLARME_RITARDO, DEBUG_SERIAL_MSG = @DEBUG_SERIAL_MSG WHERE IDNODO = @IDNODO";
        /// <summary>
        /// Port rows are inserted with their own ID and updated or deleted by that ID alone. The
        /// column is spelled PATITY here and in ParametriPorta, so a rename must change all three
        /// places together.
        /// </summary>
        private const string INS_PORTA = "INSERT INTO NODI_PORTE (ID, IDNODO, PORTA, BAUDRATE, DATABIT, PATITY, STOP, ISMODBUS) VALUES (@ID, @IDNODO, @PORTA, @BAUDRATE, @DATABIT, @PATITY, @STOP, @ISMODBUS)";
        private const string UPD_PORTA = "UPDATE NODI_PORTE SET PORTA = @PORTA, BAUDRATE = @BAUDRATE, DATABIT = @DATABIT, PATITY = @PATITY, STOP = @STOP, ISMODBUS = @ISMODBUS WHERE ID = @ID";
        private const string DEL_PORTA = "DELETE FROM NODI_PORTE WHERE ID = @ID";

        /// <summary>
        /// Counts every instrument of the node, enabled or not, unlike SEL_DISPABIL. Delete refuses
        /// while the count is above zero.
        /// </summary>
        private const string CNT_DISP = "SELECT COUNT(*) FROM DISPOSITIVI_CORRENTI WHERE IDNODO = @IDNODO";
        private const string DEL_NODO_PORTE = "DELETE FROM NODI_PORTE WHERE IDNODO = @IDNODO";
        private const string DEL_NODO_IP = "DELETE FROM NODI_INDIRIZZIIP WHERE IDNODO = @IDNODO";
        private const string DEL_NODO = "DELETE FROM NODI WHERE IDNODO = @IDNODO";

        private const string SEL_HACCP = "SELECT COUNT(*) FROM DISPOSITIVI_CORRENTI WHERE IDNODO = @IDNODO AND HACCP_ABILITATO = 'S'";
        private const string SET_LOADING = "UPDATE NODI SET LOADING = @LOADING WHERE IDNODO = @IDNODO";
        private const string RESET_LOADING = "UPDATE NODI SET LOADING = 'N'";
        private const string CNT_LOADING = "SELECT COUNT(*) FROM NODI WHERE LOADING = 'S'";

        /// <summary>
        /// Names of the tables inside _ds. The four properties look tables up by these names, so
        /// the Fill calls must use the same ones.
        /// </summary>
        private const string TAB_NODO = "NODO";
        private const string TAB_PORTE = "PORTE";
        private const string TAB_IP = "INDIRIZZIIP";
        private const string TAB_DISPABIL = "DISPABIL";
        #endregion

        private DBConnection _conn;
        /// <summary>
        /// Shared by the four table properties and emptied at the start of each CaricaNodo.
        /// </summary>
        private DataSet _ds = new DataSet();
        /// <summary>
        /// Built by CaricaNodo with their insert, update and delete commands and reused by Save.
        /// They stay null until CaricaNodo has run.
        /// </summary>
        private WTDataAdapter _daNodo;
        private WTDataAdapter _daPorte;

        /// <summary>
        /// Leaves _conn null, so Connection must be set before CaricaNodo, DaiElenco, Save or
        /// Delete are used.
        /// </summary>
        public dtNodo()
        {
        }

        public dtNodo(DBConnection conn)
        {
            _conn = conn;
        }

        public DBConnection Connection
        {
            get { return _conn; }
            set { _conn = value; }
        }

        /// <summary>
        /// Riga del nodo caricato (null prima di CaricaNodo).
        /// </summary>
        public DataTable Nodo
        {
            // The Contains check makes the property return null, not throw, before any load or
            // when a Fill never created the table.
            get { return _ds.Tables.Contains(TAB_NODO) ? _ds.Tables[TAB_NODO] : null; }
        }
        public DataTable Nodo_Porte
        {
            get { return _ds.Tables.Contains(TAB_PORTE) ? _ds.Tables[TAB_PORTE] : null; }
        }
        public DataTable Nodo_IndirizziIP
        {
            get { return _ds.Tables.Contains(TAB_IP) ? _ds.Tables[TAB_IP] : null; }
        }
        public DataTable Nodo_DispositiviAbilitati
        {
            get { return _ds.Tables.Contains(TAB_DISPABIL) ? _ds.Tables[TAB_DISPABIL] : null; }
        }

        #region Metodi
        /// <summary>
        /// Carica il nodo, le sue porte, i suoi indirizzi IP e gli strumenti abilitati; con
        /// Guid.Empty restituisce tabelle vuote con lo schema. Ritorna la tabella del nodo, null
        /// se il caricamento fallisce.
        /// </summary>
        public DataTable CaricaNodo(Guid idNodo)
        {
            try
            {
                // Drops the tables of the previous load, so loading another node does not mix its
                // rows with the earlier node's rows.
                _ds.Tables.Clear();
                _daNodo = new WTDataAdapter(SEL_NODO, _conn);
                // The select parameter takes the value idNodo. The insert and update parameters
                // added below name source columns instead, so the adapter reads their values from
                // each changed row.
                _daNodo.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                WTCommand cmd = new WTCommand(INS_NODO, _conn);
                ParametriNodo(cmd);
                _daNodo.SetInsertCommand(cmd);
                cmd = new WTCommand(UPD_NODO, _conn);
                ParametriNodo(cmd);
                _daNodo.SetUpdateCommand(cmd);
                _daNodo.Fill(_ds, TAB_NODO);

                _daPorte = new WTDataAdapter(SEL_PORTE, _conn);
                _daPorte.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                cmd = new WTCommand(INS_PORTA, _conn);
                // The insert reads ID and IDNODO from the row, so a new port row must already
                // carry both values before Save.
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                ParametriPorta(cmd);
                _daPorte.SetInsertCommand(cmd);
                cmd = new WTCommand(UPD_PORTA, _conn);
                ParametriPorta(cmd);
                // The update's WHERE uses @ID. IDNODO is not among the updated columns, so an
                // existing port cannot be moved to another node this way.
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                _daPorte.SetUpdateCommand(cmd);
                cmd = new WTCommand(DEL_PORTA, _conn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                _daPorte.SetDeleteCommand(cmd);
                _daPorte.Fill(_ds, TAB_PORTE);

                // The IP and enabled-instrument tables use a local adapter with no write commands.
                // Save never writes them, so edits to these tables are not stored.
                WTDataAdapter da = new WTDataAdapter(SEL_IP, _conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                da.Fill(_ds, TAB_IP);

                da = new WTDataAdapter(SEL_DISPABIL, _conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                da.Fill(_ds, TAB_DISPABIL);
            }
            catch
            {
                // A failure after the first Fill still leaves the earlier tables in _ds. For
                // example, if the ports query fails, Nodo still holds the node row while this
                // method returns null.
                return null;
            }
            // An unknown id gives an empty table, not null, so callers can tell "not found" (zero
            // rows) from "failed" (null).
            return Nodo;
        }

        /// <summary>
        /// Each parameter binds to the NODI column of the same name, with the type and size given
        /// here.
        /// </summary>
        private void ParametriNodo(WTCommand cmd)
        {
            cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
            cmd.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
            cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
            cmd.AddParameter("@T_EV_LENTI", SqlDbType.Int, 4, "T_EV_LENTI");
            cmd.AddParameter("@T_EV_VELOCI", SqlDbType.Int, 4, "T_EV_VELOCI");
            cmd.AddParameter("@T_SALVATAGGIO", SqlDbType.Int, 4, "T_SALVATAGGIO");
            cmd.AddParameter("@T_RINFRESCO", SqlDbType.Int, 4, "T_RINFRESCO");
            cmd.AddParameter("@T_ATTESA_RISPOSTA", SqlDbType.Int, 4, "T_ATTESA_RISPOSTA");
            cmd.AddParameter("@T_RITARDO", SqlDbType.Int, 4, "T_RITARDO");
            cmd.AddParameter("@INUSO", SqlDbType.Char, 1, "INUSO");
            cmd.AddParameter("@ALLARME_ACUSTICO", SqlDbType.Char, 1, "ALLARME_ACUSTICO");
            cmd.AddParameter("@ALLARME_NODOTWMA", SqlDbType.UniqueIdentifier, 16, "ALLARME_NODOTWMA");
            cmd.AddParameter("@ALLARME_PORTATWMA", SqlDbType.VarChar, 36, "ALLARME_PORTATWMA");
            cmd.AddParameter("@ALLARME_INDTWMA", SqlDbType.Int, 4, "ALLARME_INDTWMA");
            cmd.AddParameter("@ALLARME_RELE", SqlDbType.Char, 1, "ALLARME_RELE");
            cmd.AddParameter("@ALLARME_RITARDO", SqlDbType.Int, 4, "ALLARME_RITARDO");
            cmd.AddParameter("@DEBUG_SERIAL_MSG", SqlDbType.Char, 1, "DEBUG_SERIAL_MSG");
        }

        private void ParametriPorta(WTCommand cmd)
        {
            cmd.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
            cmd.AddParameter("@BAUDRATE", SqlDbType.Int, 4, "BAUDRATE");
            cmd.AddParameter("@DATABIT", SqlDbType.Int, 4, "DATABIT");
            cmd.AddParameter("@PATITY", SqlDbType.Int, 4, "PATITY");
            cmd.AddParameter("@STOP", SqlDbType.Int, 4, "STOP");
            cmd.AddParameter("@ISMODBUS", SqlDbType.Bit, 1, "ISMODBUS");
        }

        /// <summary>
        /// Elenco dei nodi, tutti o (bInUso) solo quelli in uso.
        /// </summary>
        public DataTable DaiElenco(bool bInUso)
        {
            // A new table on each call, kept outside _ds, so listing nodes does not disturb the
            // node already loaded.
            DataTable dt = new DataTable("NODI");
            WTDataAdapter da = new WTDataAdapter(bInUso ? SEL_ELENCO_INUSO : SEL_ELENCO, _conn);
            // No catch here: a query error reaches the caller, unlike in CaricaNodo.
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Scrive la riga del nodo e poi le sue porte; false al primo errore.
        /// </summary>
        public bool Save()
        {
            // The two updates are not in one transaction. If the port update throws, the node row
            // already written stays, and the method returns false.
            bool bRes = true;
            try
            {
                // Before CaricaNodo both adapters are null; the resulting exception is caught and
                // Save returns false.
                _daNodo.update(Nodo);
                _daPorte.update(Nodo_Porte);
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Elimina il nodo con porte e indirizzi IP in una transazione, solo se non ha strumenti:
        /// nPortRecords riporta quanti strumenti lo usano ancora.
        /// </summary>
        public bool Delete(Guid idNodo, out int nPortRecords)
        {
            // Stays 0 unless the count query returns, so 0 together with false means an error
            // rather than instruments in use.
            nPortRecords = 0;
            bool bRes = false;
            WTTransaction trans = null;
            try
            {
                WTCommand cmd = new WTCommand(CNT_DISP, _conn);
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                // Checked before any deletion. For example, a node with two disabled instruments
                // gives nPortRecords = 2 and false, and nothing is removed.
                nPortRecords = Convert.ToInt32(cmd.ExecuteScalar());
                if (nPortRecords > 0)
                    return false;

                // The transaction needs an open connection, so it is opened only when it is not
                // already open.
                if (_conn.State != ConnectionState.Open) _conn.Open();
                trans = _conn.BeginTrans();
                // Ports and IP addresses are removed before the NODI row they refer to. All three
                // statements commit together or roll back together.
                foreach (string sql in new string[] { DEL_NODO_PORTE, DEL_NODO_IP, DEL_NODO })
                {
                    cmd = new WTCommand(sql, _conn, trans);
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
                bRes = true;
            }
            catch
            {
                // trans is null when the failure happens before BeginTrans, for example in the
                // count query. In that case there is nothing to roll back and the method returns
                // false.
                if (trans != null) trans.Rollback();
            }
            return bRes;
        }
        #endregion

        #region Metodi statici
        /// <summary>
        /// Esegue sql sul nodo idNodo (se sql lo nomina) con una connessione aperta e chiusa qui;
        /// restituisce il risultato scalare o, per i comandi, il numero di righe.
        /// </summary>
        private static object Esegui(WTConnection conn, string sql, Guid idNodo, bool bScalare)
        {
            // This overload neither opens nor closes conn. The string overload creates a
            // connection per call and disposes it.
            WTCommand cmd = new WTCommand(sql, conn);
            // Lets the same helper run statements without the parameter, such as RESET_LOADING and
            // CNT_LOADING, whose callers pass Guid.Empty.
            if (sql.Contains("@IDNODO"))
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
            if (bScalare)
                return cmd.ExecuteScalar();
            // The row count comes back as a boxed int.
            return cmd.ExecuteNonQuery();
        }

        private static object Esegui(string sConn, string sql, Guid idNodo, bool bScalare)
        {
            WTConnection conn = new WTConnection(sConn);
            try
            {
                return Esegui(conn, sql, idNodo, bScalare);
            }
            finally
            {
                // The connection is closed and disposed even when the statement throws; the
                // exception still reaches the caller.
                conn.Close();
                conn.Dispose();
            }
        }

        private static int DaiValore(string sConn, Guid idNodo, string sCampo)
        {
            try
            {
                object o = Esegui(sConn, "SELECT " + sCampo + " FROM NODI WHERE IDNODO = @IDNODO", idNodo, true);
                // A missing node (null), a NULL column and any error all give 0, so callers cannot
                // tell a configured 0 from an unreadable value.
                return (o == null || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Intervallo di rinfresco del nodo (T_RINFRESCO, secondi), 0 se non letto.
        /// </summary>
        public static int DaiIntervalloRefresh(string sConn, Guid idNodo)
        {
            return DaiValore(sConn, idNodo, "T_RINFRESCO");
        }

        /// <summary>
        /// Intervallo di salvataggio del nodo (T_SALVATAGGIO, minuti), 0 se non letto.
        /// </summary>
        public static int DaiIntervalloSalvataggio(string sConn, Guid idNodo)
        {
            return DaiValore(sConn, idNodo, "T_SALVATAGGIO");
        }

        public static string DaiNomeNodo(WTConnection conn, Guid idNodo)
        {
            // There is no catch, so query errors reach the caller. A missing node or a NULL name
            // gives an empty string.
            object o = Esegui(conn, "SELECT NOME FROM NODI WHERE IDNODO = @IDNODO", idNodo, true);
            return (o == null || o == DBNull.Value) ? string.Empty : o.ToString();
        }

        /// <summary>
        /// Porte seriali del nodo (NODI_PORTE).
        /// </summary>
        public static DataTable DaiPorte(string sConn, Guid idNodo)
        {
            // A separate table named like the _ds one, filled on its own connection, with no write
            // commands.
            DataTable dt = new DataTable(TAB_PORTE);
            WTConnection conn = new WTConnection(sConn);
            try
            {
                WTDataAdapter da = new WTDataAdapter(SEL_PORTE, conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                da.Fill(dt);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// True se il nodo ha strumenti con l'HACCP abilitato.
        /// </summary>
        public static bool HaveHACCPModules(string sConn, Guid idNodo)
        {
            try
            {
                // Any error reads as false, the same answer as a node without HACCP instruments.
                return Convert.ToInt32(Esegui(sConn, SEL_HACCP, idNodo, true)) > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Segna il nodo come in caricamento.
        /// </summary>
        public static void Loading_Set(string sConn, Guid idNodo)
        {
            // Only this node's row is changed; the other nodes keep their own flags.
            Loading(sConn, idNodo, "S");
        }

        public static void Loading_Reset(string sConn, Guid idNodo)
        {
            Loading(sConn, idNodo, "N");
        }

        private static void Loading(string sConn, Guid idNodo, string sVal)
        {
            WTConnection conn = new WTConnection(sConn);
            try
            {
                WTCommand cmd = new WTCommand(SET_LOADING, conn);
                // The cast to object picks the overload that takes a value. With a plain string,
                // the call would match the overload that the parameter helpers use for
                // source-column names.
                cmd.AddParameter("@LOADING", SqlDbType.Char, 1, (object)sVal);
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Toglie il segno di caricamento da tutti i nodi (segni rimasti da un caricamento
        /// interrotto).
        /// </summary>
        public static void Loading_ResetNodes(string sConn)
        {
            try
            {
                // Guid.Empty is never used, because RESET_LOADING has no @IDNODO.
                Esegui(sConn, RESET_LOADING, Guid.Empty, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// True se almeno un nodo sta caricando i suoi strumenti.
        /// </summary>
        public static bool Loading_Nodes(string sConn)
        {
            try
            {
                // Any error reads as "no node loading", so a saving thread would not give way when
                // the count cannot be read.
                return Convert.ToInt32(Esegui(sConn, CNT_LOADING, Guid.Empty, true)) > 0;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
