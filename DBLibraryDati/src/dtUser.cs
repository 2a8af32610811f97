/*
 * Users (UTENTI) and their rights (UTENTI_AUTORIZZAZIONI). CaricaLogin and CaricaUser load one
 * user, by login or by id, into the Utente table with its rights in Autorizzazioni; an empty id
 * gives both tables empty with their schema, ready for a new user. Save writes the user row and
 * then its rights, Delete removes both in one transaction, DaiElenco lists the users keyed by ID.
 * The password is stored as the program encrypts it; checking it is the caller's job.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtUser
    {
        #region Costanti
        private const string SEL_LOGIN = "SELECT * FROM UTENTI WHERE LOGIN = @LOGIN";
        private const string SEL_USER = "SELECT * FROM UTENTI WHERE IDUTENTE = @IDUTENTE";
        private const string SEL_AUT = "SELECT * FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @IDUTENTE";
        private const string SEL_ELENCO = "SELECT IDUTENTE AS ID, LOGIN, COGNOME, NOME, INUSO FROM UTENTI ORDER BY COGNOME, NOME";
        private const string SEL_ELENCO_INUSO = "SELECT IDUTENTE AS ID, LOGIN, COGNOME, NOME, INUSO FROM UTENTI WHERE INUSO = 'S' ORDER BY COGNOME, NOME";
        private const string INS_USER = "INSERT INTO UTENTI (IDUTENTE, COGNOME, NOME, LOGIN, PASSWORD, INUSO) VALUES (@IDUTENTE, @COGNOME, @NOME, @LOGIN, @PASSWORD, @INUSO)";
        private const string UPD_USER = "UPDATE UTENTI SET COGNOME = @COGNOME, NOME = @NOME, LOGIN = @LOGIN, PASSWORD = @PASSWORD, INUSO = @INUSO WHERE IDUTENTE = @IDUTENTE";
        private const string INS_AUT = "INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES (@IDUTENTE, @IDAUTORIZZAZIONE)";
        private const string DEL_AUT = "DELETE FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @IDUTENTE AND IDAUTORIZZAZIONE = @IDAUTORIZZAZIONE";
        private const string DEL_USER_AUT = "DELETE FROM UTENTI_AUTORIZZAZIONI WHERE IDUTENTE = @IDUTENTE";
        private const string DEL_USER = "DELETE FROM UTENTI WHERE IDUTENTE = @IDUTENTE";

        private const string TAB_UTENTE = "UTENTE";
        private const string TAB_AUT = "AUTORIZZAZIONI";
        #endregion

        private DBConnection _conn;
        private DataSet _ds = new DataSet();
        private WTDataAdapter _daUser;
        private WTDataAdapter _daAut;

        public dtUser()
        {
        }

        public dtUser(DBConnection conn)
        {
            _conn = conn;
        }

        public DBConnection Connection
        {
            get { return _conn; }
            set { _conn = value; }
        }

        public DataTable Utente
        {
            get { return _ds.Tables.Contains(TAB_UTENTE) ? _ds.Tables[TAB_UTENTE] : null; }
        }

        public DataTable Autorizzazioni
        {
            get { return _ds.Tables.Contains(TAB_AUT) ? _ds.Tables[TAB_AUT] : null; }
        }

        #region Metodi
        /// <summary>
        /// Carica l'utente con la login indicata e le sue autorizzazioni.
        /// </summary>
        public void CaricaLogin(string sLogin)
        {
            Carica(SEL_LOGIN, "@LOGIN", SqlDbType.VarChar, sLogin);
        }

        /// <summary>
        /// Carica l'utente con l'id indicato; con id vuoto prepara le tabelle vuote.
        /// </summary>
        public void CaricaUser(string sIdUtente)
        {
            Guid id = (sIdUtente == null || sIdUtente == string.Empty) ? Guid.Empty : new Guid(sIdUtente);
            Carica(SEL_USER, "@IDUTENTE", SqlDbType.UniqueIdentifier, id);
        }

        private void Carica(string sSel, string sPar, SqlDbType tipo, object valore)
        {
            _ds.Tables.Clear();
            _daUser = new WTDataAdapter(sSel, _conn);
            _daUser.AddSelectParameter(sPar, tipo, valore);
            WTCommand cmd = new WTCommand(INS_USER, _conn);
            ParametriUtente(cmd);
            _daUser.SetInsertCommand(cmd);
            cmd = new WTCommand(UPD_USER, _conn);
            ParametriUtente(cmd);
            _daUser.SetUpdateCommand(cmd);
            _daUser.Fill(_ds, TAB_UTENTE);

            // The rights belong to the user just read; without one, an empty id gives the schema.
            Guid idUtente = Utente.Rows.Count > 0 ? new Guid(Utente.Rows[0]["IDUTENTE"].ToString()) : Guid.Empty;
            _daAut = new WTDataAdapter(SEL_AUT, _conn);
            _daAut.AddSelectParameter("@IDUTENTE", SqlDbType.UniqueIdentifier, idUtente);
            cmd = new WTCommand(INS_AUT, _conn);
            cmd.AddParameter("@IDUTENTE", SqlDbType.UniqueIdentifier, 16, "IDUTENTE");
            cmd.AddParameter("@IDAUTORIZZAZIONE", SqlDbType.Int, 4, "IDAUTORIZZAZIONE");
            _daAut.SetInsertCommand(cmd);
            cmd = new WTCommand(DEL_AUT, _conn);
            cmd.AddParameter("@IDUTENTE", SqlDbType.UniqueIdentifier, 16, "IDUTENTE");
            cmd.AddParameter("@IDAUTORIZZAZIONE", SqlDbType.Int, 4, "IDAUTORIZZAZIONE");
            _daAut.SetDeleteCommand(cmd);
            _daAut.Fill(_ds, TAB_AUT);
        }

        private void ParametriUtente(WTCommand cmd)
        {
            cmd.AddParameter("@IDUTENTE", SqlDbType.UniqueIdentifier, 16, "IDUTENTE");
            cmd.AddParameter("@COGNOME", SqlDbType.VarChar, 100, "COGNOME");
            cmd.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
            cmd.AddParameter("@LOGIN", SqlDbType.VarChar, 50, "LOGIN");
            cmd.AddParameter("@PASSWORD", SqlDbType.VarChar, 255, "PASSWORD");
            cmd.AddParameter("@INUSO", SqlDbType.Char, 1, "INUSO");
        }

        /// <summary>
        /// Elenco degli utenti (ID, LOGIN, COGNOME, NOME, INUSO) con chiave su ID: con
        /// _filtroNoSynoptic tutti, altrimenti solo quelli in uso.
        /// </summary>
        public DataTable DaiElenco(bool _filtroNoSynoptic)
        {
            DataTable dt = new DataTable("UTENTI");
            WTDataAdapter da = new WTDataAdapter(_filtroNoSynoptic ? SEL_ELENCO : SEL_ELENCO_INUSO, _conn);
            da.Fill(dt);
            if (dt.Columns.Contains("ID"))
                dt.PrimaryKey = new DataColumn[] { dt.Columns["ID"] };
            return dt;
        }

        /// <summary>
        /// Scrive l'utente e poi le sue autorizzazioni; false al primo errore.
        /// </summary>
        public bool Save()
        {
            bool bRes = true;
            try
            {
                _daUser.update(Utente);
                _daAut.update(Autorizzazioni);
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Elimina l'utente e le sue autorizzazioni in una transazione.
        /// </summary>
        public bool Delete(string sIdUtente)
        {
            bool bRes = false;
            WTTransaction trans = null;
            try
            {
                Guid id = new Guid(sIdUtente);
                if (_conn.State != ConnectionState.Open) _conn.Open();
                trans = _conn.BeginTrans();
                foreach (string sql in new string[] { DEL_USER_AUT, DEL_USER })
                {
                    WTCommand cmd = new WTCommand(sql, _conn, trans);
                    cmd.AddParameter("@IDUTENTE", SqlDbType.UniqueIdentifier, 16, id);
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
                bRes = true;
            }
            catch
            {
                if (trans != null) trans.Rollback();
            }
            return bRes;
        }
        #endregion
    }
}
