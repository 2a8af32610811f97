/*
 * Loads one device's record, its language-specific detail rows and a view of those rows marked by
 * offset role into the shared DataSet _ds, and sets up insert and update commands for the first
 * two tables so that edits can be saved later through the adapters. Dettaglio first drops any
 * tables and adapters left in _ds by an earlier call, then builds three adapters on one connection
 * and fills them in order. It returns only the device table; the configuration and offset tables
 * stay in _ds for other members of the class to read. The connection string, language and adapter
 * fields are class state shared with the rest of the partial class.
 */
using System;
using System.Data;
using System.Data.SqlClient; 
using PeltaDex;
namespace DBLibrary.Dati
{
    /// <commento>
    /// Classe per la configurazione dei dispositivi del sistema
    /// </commento>
    public partial class dtDispositivo   
    {

        /// <summary>
        /// Dettaglio della lettura
        /// </summary>
        /// <param name="IDDisp"></param>
        /// <returns></returns>
        public DataTable Dettaglio(System.Guid IDDisp)
        {
            // Stays null unless every step below succeeds, so a null return is the caller's only
            // sign that loading failed.
            DataTable tb = null;
            // One connection is shared by every adapter and command built below, and the finally
            // block closes and disposes it before returning.
            WTConnection cn = new WTConnection(_sConn);
            try
            {
                // Opens only when it is not already open, so the adapters find it ready when they
                // fill.
                if (cn.State != ConnectionState.Open)
                    cn.Open();
                // Each table is removed before it is reloaded, so a second call for another device
                // starts from a fresh table and does not add its rows to the previous device's
                // rows.
                if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                {
                    _ds.Tables.Remove(DISP_TABDETTAGLIO);
                    // The old adapter still holds commands bound to the previous device's query,
                    // so it is disposed here before a new one replaces it in the field.
                    _da_DETT.Dispose();
                }

                if (_ds.Tables.Contains(DISP_TABCONFIG))
                {
                    _ds.Tables.Remove(DISP_TABCONFIG);
                    _da_CONFIG.Dispose();
                }

                if (_ds.Tables.Contains(DISP_TABOFFSET))
                {
                    _ds.Tables.Remove(DISP_TABOFFSET);
                    _da_OFFSET.Dispose();
                }
                // Doubles every single quote so the language value can sit inside the quoted SQL
                // literals below; a null language becomes an empty string, which simply matches no
                // IDLINGUA.
                string sLingua = (_sLingua ?? string.Empty).Replace("'", "''");
                // The Guid is formatted into the text between quotes, so the query returns at most
                // the rows whose IDDISPOSITIVO equals that value.
                string _stSQL = "SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = '" + IDDisp + "'";
                _da_DETT = new WTDataAdapter(_stSQL, cn);
                // Only the SELECT is built here; INS_DISP is kept elsewhere in the class, and its
                // parameter names must match the ones added below.
                _stSQL = INS_DISP;
                WTCommand cmd;
                cmd = new WTCommand(_stSQL, cn);
                // Each parameter is paired with a column name, given either as a literal or
                // through a DISP_ constant, and the adapter reads that column of each new row to
                // fill it in.
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmd.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                cmd.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmd.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                cmd.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                cmd.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                cmd.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                cmd.AddParameter("@HAVE_MOD", SqlDbType.VarChar, 1, DISP_HAVE_MOD);
                cmd.AddParameter("@MODPOS_CODCOM", SqlDbType.VarChar, 10, DISP_MODPOS_CODCOM);
                cmd.AddParameter("@MODPOS_TIPOAPP", SqlDbType.Int, 4, DISP_MODPOS_TIPOAPP);
                cmd.AddParameter("@MODPOS_INIZIO", SqlDbType.Int, 4, DISP_MODPOS_INIZIO);
                cmd.AddParameter("@ORA_COMCOM_LETT", SqlDbType.VarChar, 10, DISP_ORA_LETT_CODCOM);
                cmd.AddParameter("@ORA_CODCOM_IMP", SqlDbType.VarChar, 10, DISP_ORA_CONFIG_CODCOM);
                cmd.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                cmd.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");

                cmd.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1,DISP_MODBUS_ABILITATO);
                // Setting the insert command on _da_DETT lets a later update through the adapter
                // write rows added to the device table.
                _da_DETT.SetInsertCommand(cmd);
                
                // The update command reuses the device fields of the insert but adds @VAL_MOD and
                // leaves out HAVE_MOD, the MODPOS and ORA values and MODBUS_ABILITATO.
                _stSQL = UPD_DISP;
                cmd = new WTCommand(_stSQL, cn);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmd.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                cmd.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmd.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                cmd.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                cmd.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                cmd.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                cmd.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);
                cmd.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                cmd.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                // After this the device adapter has a select, an insert and an update, with no
                // delete command set here.
                _da_DETT.SetUpdateCommand(cmd);
                // Joins each detail row to its description so that DESCRI comes back in the chosen
                // language and rows are ordered by it; the description table is read WITH(NOLOCK).
                _stSQL = "SELECT DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.* FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI "
                + " WHERE (IDDISPOSITIVO = '" + IDDisp + "') AND (IDLINGUA = '" + sLingua + "') ORDER BY DESCRI";
                // This adapter fills the configuration table that is kept in _ds alongside the
                // device table.
                _da_CONFIG = new WTDataAdapter(_stSQL, cn);
                //insert configurazione
                string _stInsConf = INS_CONF;
                // The insert for detail rows maps about forty columns, including the ID, the
                // device and description keys, limits, offset and alarm links, display and icon
                // numbers, and the HACCP and alarm flags.
                WTCommand cmdConf = new WTCommand(_stInsConf, cn);
                cmdConf.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                cmdConf.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                cmdConf.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdConf.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                cmdConf.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                cmdConf.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                cmdConf.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                cmdConf.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                cmdConf.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                cmdConf.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                cmdConf.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                cmdConf.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                cmdConf.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                cmdConf.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                cmdConf.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                cmdConf.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                cmdConf.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                cmdConf.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                cmdConf.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
                cmdConf.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                cmdConf.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
                cmdConf.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmdConf.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                cmdConf.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmdConf.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmdConf.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmdConf.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                cmdConf.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                cmdConf.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                cmdConf.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                cmdConf.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                cmdConf.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                cmdConf.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                cmdConf.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
                cmdConf.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                cmdConf.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                cmdConf.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                cmdConf.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                cmdConf.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                cmdConf.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                cmdConf.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                cmdConf.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                cmdConf.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                // Inserts through _da_CONFIG bind to this command.
                _da_CONFIG.SetInsertCommand(cmdConf);

                //update config
                _stSQL = UPD_CONF;
                // The update sets a smaller set of fields than the insert: name, type, limits,
                // offset, value, alarm delay, shared flag, HACCP flag and custom description.
                WTCommand cmdUpdFdr = new WTCommand(_stSQL, cn);
                cmdUpdFdr.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                cmdUpdFdr.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                cmdUpdFdr.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                cmdUpdFdr.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                cmdUpdFdr.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                cmdUpdFdr.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                cmdUpdFdr.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                // The parameter is named @IDDISP but reads the IDDISPOSITIVO column, so UPD_CONF
                // must use @IDDISP.
                cmdUpdFdr.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdUpdFdr.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                cmdUpdFdr.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                cmdUpdFdr.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");

                cmdUpdFdr.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);
                // Only updates and inserts are bound on the configuration adapter; deleted rows
                // have no command here.
                _da_CONFIG.SetUpdateCommand(cmdUpdFdr);
                // The inner UNION splits detail rows in two: a row whose ID is used as ID_OFFSET
                // by another row gets OFFS -1 and its VALORE negated, so 2.5 becomes -2.5, while
                // every other row gets OFFS 1 and keeps its value. UNION also drops identical
                // rows, so a row used as offset by several rows appears once. The device and
                // language filters and the ordering are applied to the derived table SETUP.
                _stSQL = @"SELECT * FROM (SELECT DETTAGLIO_DESCRI.DESCRI,DETTAGLIO_DESCRI.IDLINGUA,DISPOSITIVI_CORRENTI_DETTAGLIO.ID,DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO,DISPOSITIVI_CORRENTI_DETTAGLIO.NOME,DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI,DISPOSITIVI_CORRENTI_DETTAGLIO.UDM,-(1*DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE) AS VALORE,DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN,DISPOSITIVI_CORRENTI_DETTAGLIO.STEP,-1 AS OFFS, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI"+
                " LEFT OUTER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1"+
                " ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET WHERE (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))"+
                " UNION SELECT DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO,DISPOSITIVI_CORRENTI_DETTAGLIO.NOME,DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI,DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE,DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN,DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, 1 AS OFFS, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI LEFT OUTER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1"+
                " ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) SETUP"+
                " WHERE (IDDISPOSITIVO = '" + IDDisp + "') AND (IDLINGUA = '" + sLingua + "') ORDER BY DESCRI";
                // This adapter only reads; no insert or update command is set on it.
                _da_OFFSET = new WTDataAdapter(_stSQL, cn);
                // Order of filling follows the order of the adapters, and all three tables land in
                // the same DataSet under the names in the DISP_TAB constants.
                _da_DETT.Fill(_ds, DISP_TABDETTAGLIO);
                _da_CONFIG.Fill(_ds, DISP_TABCONFIG);
                _da_OFFSET.Fill(_ds, DISP_TABOFFSET);
                // Only the device table is returned; the configuration and offset tables are
                // reached through _ds.
                tb = _ds.Tables[DISP_TABDETTAGLIO];
            }
            catch (System.Exception ex)
            {
                // The message is kept in a local only and the exception goes no further, so any
                // failure in opening, building or filling ends as a null return.
                string _s = ex.Message;
                // Tables filled before the failure may still remain in _ds, but the caller
                // receives nothing.
                tb = null;
            }
            finally
            {
                // Runs on success and on failure alike, so the connection is closed and disposed
                // before the method returns either way.
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            // Null on failure; otherwise the table for this device, with zero rows when no device
            // has that ID.
            return tb;
        }
    }

}
