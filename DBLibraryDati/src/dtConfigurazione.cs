/*
 * Loads the TNET_CONFIG settings into a DataSet and writes edits back through a data adapter. Load
 * must run first. It creates the adapter once, rebuilds the insert and update commands on every
 * call, and fills a table named CONFIG inside the DataSet that both properties expose. Save pushes
 * that table's changes through the adapter. Undo discards them in memory without touching the
 * database. Every method reports failure by returning false instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Classe che gestisce i dati della tabella CONFIG 
    /// </summary>
    public class dtConfigurazione
    {
        /// <summary>
        /// Comando di Selezione
        /// </summary>
        const string SEL = "SELECT * FROM TNET_CONFIG ";

        /// <summary>
        /// Comando di Aggiornamento
        /// </summary>
        const string UPD = "UPDATE TNET_CONFIG SET SDCard_Attiva=@SDCard_Attiva, SDCard_PathDefault=@SDCard_PathDefault, TNET_DurataStorico=@TNET_DurataStorico, ALLARME_ACUSTICO=@ALLARME_ACUSTICO, WS_LANG=@WS_LANG";

        /// <summary>
        /// Comando di Inserimento
        /// </summary>
        const string INS = "INSERT INTO TNET_CONFIG (SDCard_Attiva, SDCard_PathDefault, TNET_DurataStorico, ALLARME_ACUSTICO,WS_LANG) VALUES (@SDCard_Attiva, @SDCard_PathDefault, @TNET_DurataStorico, @ALLARME_ACUSTICO,@WS_LANG)";
        /// <summary>
        /// Denominazioni dei campi 
        /// </summary>
        public const string CONFIG_SDCARD_ABI = "SDCard_Attiva";
        public const string CONFIG_SDCARD_PATH = "SDCard_PathDefault";
        public const string CONFIG_PERIODO_STOR = "TNET_DurataStorico";
        public const string CONFIG_ACU = "ALLARME_ACUSTICO";
        public const string CONFIG_WS_LANG = "WS_LANG";

        /// <summary>
        /// Nome tabella 
        /// </summary>
        const string CONFIG_TAB = "CONFIG";

        /// <summary>
        /// Created on the first Load and reused by later loads and saves; while it is still null,
        /// Save does nothing and returns true.
        /// </summary>
        private WTDataAdapter _daTNet = null;

        private DBLibrary.Connessione.DBConnection _conn;
        private DataSet _ds = new DataSet();

        public dtConfigurazione(DBLibrary.Connessione.DBConnection conn)
        {
            _conn = conn;
        }
        /// <summary>
        /// DataSource
        /// </summary>
        public DataSet Datasource
        {
            get { return _ds; }
        }
        public DataTable TNET_Config
        {
            get
            {
                // Returns null until Load has filled the CONFIG table into the DataSet.
                if (_ds.Tables.Contains(CONFIG_TAB)) return _ds.Tables[CONFIG_TAB];
                return null;
            }
        }
        /// <summary>
        /// Carica i dati dal Database
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            bool bRes = true;
            try
            {
                if (_daTNet == null)
                {
                    _daTNet = new WTDataAdapter(SEL, _conn);
                }
                #region INS UPD
                // Each parameter is paired with the DataTable column whose name constant is
                // passed, so rows added to the table are written with this INSERT on Save.
                string strCommand = INS;
                WTCommand cmd = new WTCommand(strCommand, _conn);

                cmd.AddParameter("@SDCard_Attiva", SqlDbType.Bit, 1, CONFIG_SDCARD_ABI);
                cmd.AddParameter("@SDCard_PathDefault", SqlDbType.VarChar, 1000, CONFIG_SDCARD_PATH);
                cmd.AddParameter("@TNET_DurataStorico", SqlDbType.Int, 4, CONFIG_PERIODO_STOR);
                cmd.AddParameter("@ALLARME_ACUSTICO", SqlDbType.Char, 1, CONFIG_ACU);
                cmd.AddParameter("@WS_LANG", SqlDbType.VarChar, 3, CONFIG_WS_LANG);
                _daTNet.SetInsertCommand(cmd);

                // UPD has no WHERE clause, so saving any modified row writes its values to every
                // row of TNET_CONFIG.
                strCommand = UPD;
                cmd = new WTCommand(strCommand, _conn);
                cmd.AddParameter("@SDCard_Attiva", SqlDbType.Bit, 1, CONFIG_SDCARD_ABI);
                cmd.AddParameter("@SDCard_PathDefault", SqlDbType.VarChar,1000, CONFIG_SDCARD_PATH);
                cmd.AddParameter("@TNET_DurataStorico", SqlDbType.Int, 4, CONFIG_PERIODO_STOR);
                cmd.AddParameter("@ALLARME_ACUSTICO", SqlDbType.Char, 1, CONFIG_ACU);
                cmd.AddParameter("@WS_LANG", SqlDbType.VarChar, 3, CONFIG_WS_LANG);
                _daTNet.SetUpdateCommand(cmd);
                #endregion

                // Fills the table under the name CONFIG, which TNET_Config, Save and Undo all look
                // up.
                _daTNet.Fill(_ds, CONFIG_TAB);
            }
            catch
            {
                // Any failure, including the command setup above, is swallowed, and the caller
                // only sees false.
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// salva le modifiche su DataBase
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            bool bRes = true;
            try
            {
                // Runs only after Load has created the adapter; a database error during the write
                // is caught and returned as false.
                if (_daTNet != null) _daTNet.update(_ds.Tables[CONFIG_TAB]);
            }
            catch
            {
                bRes = false;
            }
            return bRes;

        }
        /// <summary>
        /// Azzera tutte le modifiche
        /// </summary>
        /// <returns></returns>
        public bool Undo()
        {
            bool bRes = true;
            try
            {
                // RejectChanges restores each row to its last accepted values and drops rows added
                // since then, without contacting the database; with no CONFIG table there is
                // nothing to undo and the result is still true.
                if (_ds.Tables.Contains(CONFIG_TAB)) _ds.Tables[CONFIG_TAB].RejectChanges();
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

    }
}
