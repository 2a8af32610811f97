/*
 * Loads one device into the shared data set _ds as three tables: its row from
 * DISPOSITIVI_CORRENTI, its variables joined to descriptions in the language held in _sLingua, and
 * an offset view of those variables. Each call removes any tables and adapters left by an earlier
 * call, then builds new adapters on one connection, fills the three tables in order and returns
 * only the device table. The device and variable adapters also get parameterised insert and update
 * commands, so a later save through _da_DETT and _da_CONFIG writes edited rows back. The offset
 * adapter is only read from.
 */
using System.Data;
using DBLibrary.Connessione;
using System;
namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        //Richiama lo strumento
        public DataTable Dettaglio(Guid IDDisp)
        {
            // Stays null unless all three fills succeed, so callers must treat null as a failed
            // load.
            DataTable tbElenco = null;
            //apri la connessione
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                //verifica se la connessione è aperta
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                #region " DATASET STRUMENTO "
                //table STRUMENTO
                if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                {
                    // The old table is removed before a new fill, so rows from a device loaded
                    // earlier are not merged into the new device's rows.
                    _ds.Tables.Remove(DISP_TABDETTAGLIO);
                    // The adapter from the previous call is disposed before the field is given a
                    // new one, so each table has exactly one live adapter at a time.
                    _da_DETT.Dispose();
                }


                //table CONFIGURAZIONE
                if (_ds.Tables.Contains(DISP_TABCONFIG))
                {
                    _ds.Tables.Remove(DISP_TABCONFIG);
                    _da_CONFIG.Dispose();
                }

                //table OFFSET
                if (_ds.Tables.Contains(DISP_TABOFFSET))
                {
                    _ds.Tables.Remove(DISP_TABOFFSET);
                    _da_OFFSET.Dispose();
                }
                #region " STRUMENTO "
                //STRUMENTO selezione
                string sQuery = "SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = '" + IDDisp.ToString() + "'";
                // Guid.ToString gives the 36-character hyphenated form, for example
                // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, which holds no quote and goes straight
                // into the literal.
                _da_DETT = new WTDataAdapter(sQuery, conn);
                //STRUMENTO inserisci
                sQuery = INS_DISP;
                // INS_DISP supplies the SQL text. Each parameter below is paired with a column
                // name of the DISP_TABDETTAGLIO table, and sizes follow the SQL types: 16 for
                // uniqueidentifier, 8 for float and datetime, 4 for int.
                WTCommand cmdIns = new WTCommand(sQuery, conn);
                cmdIns.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdIns.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                cmdIns.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmdIns.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                cmdIns.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                cmdIns.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                // Where a class constant names the column, the parameter name is built as "@" plus
                // that constant, so the parameter and the column always carry the same name.
                cmdIns.AddParameter("@" + dtDispositivo.DISP_NOTE, SqlDbType.VarChar, 2500, dtDispositivo.DISP_NOTE);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_ABILITATO, SqlDbType.VarChar, 1, dtDispositivo.DISP_ABILITATO);
                cmdIns.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmdIns.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmdIns.AddParameter("@" + dtDispositivo.DISP_USER, SqlDbType.UniqueIdentifier, 16, dtDispositivo.DISP_USER);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_MON, SqlDbType.VarChar, 1, dtDispositivo.DISP_MON);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_DATASTATO, SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                cmdIns.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmdIns.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmdIns.AddParameter("@" + dtDispositivo.DISP_IO, SqlDbType.VarChar, 1, dtDispositivo.DISP_IO);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_SETUP, SqlDbType.VarChar, 1, dtDispositivo.DISP_SETUP);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_4, SqlDbType.Float, 8, dtDispositivo.DISP_4);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_200, SqlDbType.Float, 8, dtDispositivo.DISP_200);
                // The module flag, module position and read-time and configuration-time fields
                // from here down to the Modbus flags are given only to the insert command.
                cmdIns.AddParameter("@" + dtDispositivo.DISP_HAVE_MOD, SqlDbType.VarChar, 1, dtDispositivo.DISP_HAVE_MOD);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_MODPOS_CODCOM, SqlDbType.VarChar, 10, dtDispositivo.DISP_MODPOS_CODCOM);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_MODPOS_TIPOAPP, SqlDbType.Int, 4, dtDispositivo.DISP_MODPOS_TIPOAPP);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_MODPOS_INIZIO, SqlDbType.Int, 4, dtDispositivo.DISP_MODPOS_INIZIO);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_ORA_LETT_CODCOM, SqlDbType.VarChar, 10, dtDispositivo.DISP_ORA_LETT_CODCOM);
                cmdIns.AddParameter("@" + dtDispositivo.DISP_ORA_CONFIG_CODCOM, SqlDbType.VarChar, 10, dtDispositivo.DISP_ORA_CONFIG_CODCOM);
                cmdIns.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                cmdIns.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                cmdIns.AddParameter("@"+dtDispositivo.DISP_MODBUS_ABILITATO, SqlDbType.VarChar, 1, dtDispositivo.DISP_MODBUS_ABILITATO);
                cmdIns.AddParameter("@"+dtDispositivo.DISP_MODBUS_TCPIP, SqlDbType.VarChar, 1, dtDispositivo.DISP_MODBUS_TCPIP);
                cmdIns.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                // The insert command is attached before the update command. Both stay on _da_DETT
                // after this method returns, and are used by any later save through that adapter.
                _da_DETT.SetInsertCommand(cmdIns);
                //STRUMENTO aggiorna
                sQuery = UPD_DISP;
                // Most parameters repeat the insert list. This command leaves out the module
                // position, time and Modbus fields and adds DISP_VAL_MOD, which the insert command
                // lacks.
                WTCommand cmdUpd = new WTCommand(sQuery, conn);
                cmdUpd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdUpd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                cmdUpd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                cmdUpd.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                cmdUpd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                cmdUpd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_NOTE, SqlDbType.VarChar, 2500, dtDispositivo.DISP_NOTE);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_ABILITATO, SqlDbType.VarChar, 1, dtDispositivo.DISP_ABILITATO);
                cmdUpd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmdUpd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_USER, SqlDbType.UniqueIdentifier, 16, dtDispositivo.DISP_USER);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_MON, SqlDbType.VarChar, 1, dtDispositivo.DISP_MON);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_DATASTATO, SqlDbType.DateTime, 8, dtDispositivo.DISP_DATASTATO);
                cmdUpd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmdUpd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_IO, SqlDbType.VarChar, 1, dtDispositivo.DISP_IO);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_SETUP, SqlDbType.VarChar, 1, dtDispositivo.DISP_SETUP);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_4, SqlDbType.Float, 8, dtDispositivo.DISP_4);
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_200, SqlDbType.Float, 8, dtDispositivo.DISP_200);
                // DISP_VAL_MOD is bound as an int of size 4. Its column must be in the selected
                // device row, or a save through this adapter has no source value for it.
                cmdUpd.AddParameter("@" + dtDispositivo.DISP_VAL_MOD, SqlDbType.Int, 4, dtDispositivo.DISP_VAL_MOD);
                cmdUpd.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                cmdUpd.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                cmdUpd.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                _da_DETT.SetUpdateCommand(cmdUpd);
                #endregion

                #region " CONFIGURAZIONE "
                //CONFIGURAZIONE selezione
                sQuery = "SELECT " + "DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.* " +
                         "FROM " + "DISPOSITIVI_CORRENTI_DETTAGLIO " +
                         "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) " +
                         "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI "
                         + " WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "') AND (IDLINGUA = '" + (this._sLingua ?? string.Empty).Replace("'", "''") + "') ORDER BY DESCRI";

                // DESCRI is selected only for display and sorting. The insert command below writes
                // the key IDDESCRI instead of the text.
                _da_CONFIG = new WTDataAdapter(sQuery, conn);
                //CONFIGURAZIONE isnerisci
                sQuery = INS_CONF;
                // INS_CONF supplies the SQL text. In this table HACCP_ABILITATO and
                // EXTRAINFOMAIL_ABILITATO are bound as Bit, while the device command binds the
                // columns of the same name as one-character VarChar.
                WTCommand cmdIns2 = new WTCommand(sQuery, conn);
                cmdIns2.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                cmdIns2.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                cmdIns2.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdIns2.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                cmdIns2.AddParameter("@TIPO", SqlDbType.Char, 1, dtDispositivo.DETT_TIPO);
                cmdIns2.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, dtDispositivo.DETT_IMPOSTAZIONI);
                cmdIns2.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, dtDispositivo.DETT_FROMSTRUM);
                cmdIns2.AddParameter("@TOSTRUM", SqlDbType.Char, 1, dtDispositivo.DETT_TOSTRUM);
                cmdIns2.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);
                cmdIns2.AddParameter("@UDM", SqlDbType.VarChar, 20, dtDispositivo.DETT_UDM);
                cmdIns2.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, dtDispositivo.DETT_VISUALIZZA);
                cmdIns2.AddParameter("@SALVA", SqlDbType.Char, 1, dtDispositivo.DETT_SALVA);
                cmdIns2.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, dtDispositivo.DETT_PRINCIPALE);
                cmdIns2.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, dtDispositivo.DETT_DECIMALI);
                cmdIns2.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_ID_MAX);
                cmdIns2.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_ID_MIN);
                cmdIns2.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                cmdIns2.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                cmdIns2.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_ID_OFFSET);
                cmdIns2.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                cmdIns2.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDRITARDO_ALLARME);
                cmdIns2.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                cmdIns2.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                cmdIns2.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                cmdIns2.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                cmdIns2.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                cmdIns2.AddParameter("@STEP", SqlDbType.Float, 8, dtDispositivo.DETT_STEP);
                cmdIns2.AddParameter("@INVERTI", SqlDbType.Bit, 1, dtDispositivo.DETT_INVERTI);
                cmdIns2.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, dtDispositivo.DETT_NRORDER);
                cmdIns2.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, dtDispositivo.DETT_AUTOCICLO);
                cmdIns2.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, dtDispositivo.DETT_NRDISPLAY);
                cmdIns2.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, dtDispositivo.DETT_NRICONA);
                cmdIns2.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, dtDispositivo.DETT_NRICONATPC);
                // Event owner, shared data, formulas, log saving, icon priority and alarm flags
                // are written only on insert. The update command below does not carry them.
                cmdIns2.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_EVENT_FOR);
                cmdIns2.AddParameter("@SHARED_DATA", SqlDbType.Bit , 1, dtDispositivo.DETT_SHDATA);
                cmdIns2.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, dtDispositivo.DETT_FORM_MAX);
                cmdIns2.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, dtDispositivo.DETT_FORM_MIN);
                cmdIns2.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, dtDispositivo.DETT_SALVALOG);
                cmdIns2.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, dtDispositivo.DETT_PRIORITA_ICONA);
                cmdIns2.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                cmdIns2.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                cmdIns2.AddParameter("@AS_ALARM", SqlDbType.Char, 1, dtDispositivo.DETT_AS_ALARM);
                cmdIns2.AddParameter("@"+dtDispositivo.DETT_CAN_DESCRI_CUSTOM, SqlDbType.Char, 1, dtDispositivo.DETT_CAN_DESCRI_CUSTOM);
                cmdIns2.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                // The configuration insert command stays on _da_CONFIG after the method ends, just
                // as the device insert command stays on _da_DETT.
                _da_CONFIG.SetInsertCommand(cmdIns2);
                //CONFIGURAZIONE aggiorna
                sQuery = UPD_CONF;
                // Only thirteen parameters are given. Any other column edited in the configuration
                // table is not passed to UPD_CONF by this adapter.
                WTCommand cmdUpd2 = new WTCommand(sQuery, conn);
                cmdUpd2.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                cmdUpd2.AddParameter("@TIPO", SqlDbType.Char, 1, dtDispositivo.DETT_TIPO);
                cmdUpd2.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                cmdUpd2.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                cmdUpd2.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                cmdUpd2.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                cmdUpd2.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                // The parameter is named @IDDISP but reads the IDDISPOSITIVO column. Together with
                // @IDVAR it is the pair of values that UPD_CONF gets to pick the row.
                cmdUpd2.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                cmdUpd2.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, dtDispositivo.DETT_IDVAR);
                cmdUpd2.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, dtDispositivo.DETT_SHDATA);
                cmdUpd2.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                // The custom description comes from the DETT_DESCRI_CUSTOM column, which is
                // separate from the DESCRI text that the select query joins in.
                cmdUpd2.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, dtDispositivo.DETT_DESCRI_CUSTOM);
                cmdUpd2.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                // After this call both adapters that can save data have their commands. The offset
                // adapter that follows gets neither an insert nor an update command.
                _da_CONFIG.SetUpdateCommand(cmdUpd2);
                #endregion
                #region " CONFIGURAZIONE OFFSET "
                //CONFIGURAZIONE OFFSET selezione
                sQuery = "SELECT * " +
                         "FROM " + "(SELECT DETTAGLIO_DESCRI.DESCRI,DETTAGLIO_DESCRI.IDLINGUA,DISPOSITIVI_CORRENTI_DETTAGLIO.ID,DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO," +
                                          "DISPOSITIVI_CORRENTI_DETTAGLIO.NOME,DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI,DISPOSITIVI_CORRENTI_DETTAGLIO.UDM," +
                                          "-(1*DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE) AS VALORE,DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE," +
                                          "DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN,DISPOSITIVI_CORRENTI_DETTAGLIO.STEP,-1 AS OFFS, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
                                          "DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
                                 "FROM " + "DISPOSITIVI_CORRENTI_DETTAGLIO " +
                                 "INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) " +
                                 "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                                 "LEFT OUTER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 " +
                                 "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
                                 "WHERE (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL)) " +
                         "UNION " +
                                   "SELECT DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO," +
                                         "DISPOSITIVI_CORRENTI_DETTAGLIO.NOME,DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI,DISPOSITIVI_CORRENTI_DETTAGLIO.UDM," +
                                         " DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE,DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE,DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX," +
                                         "DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN,DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, 1 AS OFFS, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
                                         "DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
                                          "FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN " +
                                          "DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI LEFT OUTER JOIN " +
                                          "DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
                                          "WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) SETUP WHERE (IDDISPOSITIVO = '" + IDDisp.ToString() + "') AND (IDLINGUA = '" + (this._sLingua ?? string.Empty).Replace("'", "''") + "') ORDER BY DESCRI";


                // This adapter is only used to fill the offset table, so that table has no way
                // back to the database through this method.
                _da_OFFSET = new WTDataAdapter(sQuery, conn);
                #endregion

                #region " FILL "
                // Fills run in this order. If a later fill throws, the tables already filled are
                // removed from _ds and the method returns null.
                _da_DETT.Fill(_ds, DISP_TABDETTAGLIO);
                _da_CONFIG.Fill(_ds, DISP_TABCONFIG);
                // The configuration and offset tables are not returned. Callers reach them in _ds
                // through DISP_TABCONFIG and DISP_TABOFFSET.
                _da_OFFSET.Fill(_ds, DISP_TABOFFSET);
                #endregion
                //restiuisce la tabella
                tbElenco = _ds.Tables[DISP_TABDETTAGLIO];
            }
            catch (System.Exception ex)
            {
                // The exception is written to the trace output. Any failure in opening, building
                // or filling ends up here with no exception passed on to the caller.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                if (_ds != null)
                {
                    if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                        _ds.Tables.Remove(DISP_TABDETTAGLIO);
                    if (_ds.Tables.Contains(DISP_TABCONFIG))
                        _ds.Tables.Remove(DISP_TABCONFIG);
                    if (_ds.Tables.Contains(DISP_TABOFFSET))
                        _ds.Tables.Remove(DISP_TABOFFSET);
                }
                // This resets the result even if the detail table was filled before the failure,
                // so the caller gets null for any partial load.
                tbElenco = null;
            }
            finally
            {
                if (conn != null)
                {
                    // Close and Dispose run on success and on failure alike. The adapters kept in
                    // the fields still refer to this connection once it is closed.
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            // The value is the live DISP_TABDETTAGLIO table inside _ds, so the next call to this
            // method removes it from the set.
            return tbElenco;
        }
        #endregion
    }
}
