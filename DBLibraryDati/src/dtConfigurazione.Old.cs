/*
 * Keeps the single TNET_CONFIG settings table in memory and writes it back to the database. Load
 * creates the adapter, attaches the insert and update commands and fills the local DataSet under
 * the table name "CONFIG". Callers then edit rows through TNET_Config or Datasource, and call Save
 * to push changes or Undo to discard them. Save only writes after a Load has created the adapter.
 * Every method catches all exceptions and reports the outcome as a bool.
 */
using System;
using System.Linq;
using System.Data;
using PeltaDex;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtConfigurazione
    {
        #region Query

        const string SEL = @"SELECT * FROM TNET_CONFIG ";

        const string INS = @"INSERT INTO TNET_CONFIG (SDCard_Attiva, SDCard_PathDefault, TNET_DurataStorico, ALLARME_ACUSTICO,WS_LANG) VALUES (@SDCard_Attiva, @SDCard_PathDefault, @TNET_DurataStorico, @ALLARME_ACUSTICO,@WS_LANG)";

        const string UPD = @"UPDATE TNET_CONFIG SET SDCard_Attiva=@SDCard_Attiva, SDCard_PathDefault=@SDCard_PathDefault, TNET_DurataStorico=@TNET_DurataStorico, ALLARME_ACUSTICO=@ALLARME_ACUSTICO, WS_LANG=@WS_LANG";

        #endregion

        /// <summary>
        /// Column names shared by the parameter mappings below and by callers that read or set row
        /// values.
        /// </summary>
        public const string CONFIG_SDCARD_ABI = "SDCard_Attiva";
        public const string CONFIG_SDCARD_PATH = "SDCard_PathDefault";
        public const string CONFIG_PERIODO_STOR = "TNET_DurataStorico";
        public const string CONFIG_ACU = "ALLARME_ACUSTICO";
        public const string CONFIG_WS_LANG = "WS_LANG";

        /// <summary>
        /// Name of the DataTable inside _ds; Fill creates it and the other members look it up by
        /// this name.
        /// </summary>
        const string CONFIG_TAB = "CONFIG";

        /// <summary>
        /// Created lazily by the first Load and reused afterwards; Save checks it to know whether
        /// Load has run.
        /// </summary>
        private WTDataAdapter _daTNet;

        private DBConnection _conn;

        private DataSet _ds = new DataSet();

        public dtConfigurazione(DBConnection conn)
        {
            this._conn = conn;
        }

        public DataSet Datasource
        {
            get { return this._ds; }
        }

        /// <summary>
        /// Returns null until a Load has filled the table.
        /// </summary>
        public DataTable TNET_Config
        {
            get
            {
                if (_ds.Tables.Contains(CONFIG_TAB))
                    return _ds.Tables[CONFIG_TAB];
                return null;
            }
        }

        #region Metodi

        public bool Load()
        {
            bool esito = true;
            try
            {
                if (_daTNet == null)
                {
                    _daTNet = new WTDataAdapter(SEL, this._conn);
                }


                #region Istanzi i command

                // Each parameter's last argument names the source column, so the adapter takes the
                // value from that column of the changed row.
                string sqlString = INS;
                WTCommand cmdInsert = new WTCommand(sqlString, this._conn);
                cmdInsert.AddParameter("@SDCard_Attiva", SqlDbType.Bit, 1, CONFIG_SDCARD_ABI);
                cmdInsert.AddParameter("@SDCard_PathDefault", SqlDbType.VarChar, 1000, CONFIG_SDCARD_PATH);
                cmdInsert.AddParameter("@TNET_DurataStorico", SqlDbType.Int, 4, CONFIG_PERIODO_STOR);
                cmdInsert.AddParameter("@ALLARME_ACUSTICO", SqlDbType.Char, 1, CONFIG_ACU);
                cmdInsert.AddParameter("@WS_LANG", SqlDbType.VarChar, 3, CONFIG_WS_LANG);
                this._daTNet.SetInsertCommand(cmdInsert);

                sqlString = UPD;
                WTCommand cmdUpdate = new WTCommand(sqlString, this._conn);
                cmdUpdate.AddParameter("@SDCard_Attiva", SqlDbType.Bit, 1, CONFIG_SDCARD_ABI);
                cmdUpdate.AddParameter("@SDCard_PathDefault", SqlDbType.VarChar, 1000, CONFIG_SDCARD_PATH);
                cmdUpdate.AddParameter("@TNET_DurataStorico", SqlDbType.Int, 4, CONFIG_PERIODO_STOR);
                cmdUpdate.AddParameter("@ALLARME_ACUSTICO", SqlDbType.Char, 1, CONFIG_ACU);
                cmdUpdate.AddParameter("@WS_LANG", SqlDbType.VarChar, 3, CONFIG_WS_LANG);
                this._daTNet.SetUpdateCommand(cmdUpdate);
                #endregion

                // Fill runs after the commands are attached, so the adapter can use them in a
                // later Save.
                this._daTNet.Fill(_ds, CONFIG_TAB);

            }
            catch
            {
                esito = false;
            }
            return esito;
        }

        public bool Save()
        {
            bool esito = true;
            try
            {
                // When Load was never called, this is skipped and Save still returns true without
                // writing anything.
                if (this._daTNet != null)
                {
                    this._daTNet.update(this._ds.Tables[CONFIG_TAB]);
                }

            }
            catch
            {
                esito = false;
            }
            return esito;
        }

        public bool Undo()
        {
            bool esito = true;
            try
            {
                if (_ds.Tables.Contains(CONFIG_TAB))
                {
                    // Restores every row to its last accepted state, dropping edits not yet saved;
                    // if the table is absent, Undo returns true.
                    this._ds.Tables[CONFIG_TAB].RejectChanges();
                }

            }
            catch
            {
                esito = false;
            }
            return esito;
        }
        #endregion
    }
}
