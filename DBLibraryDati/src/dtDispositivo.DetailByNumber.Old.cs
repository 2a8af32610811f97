/*
 * Loads the record of one device, together with its configuration and offset rows for the current
 * language, into the shared DataSet _ds, and returns the device table. A single connection is
 * opened from _sConn, and any tables and adapters left by an earlier call are dropped. It then
 * builds three adapters: _da_DETT for the device, _da_CONFIG for its configuration and _da_OFFSET
 * for the offsets. The first two also get insert and update commands whose parameter types depend
 * on the backend (SQLite, OleDb or the default branch). All three tables are filled, the
 * connection is closed in every case, and null is returned if any step throws.
 */
using System;
using System.Data;
using PeltaDex;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        /// <summary>
        /// Estrai dati del dispositivo selezionato.
        /// </summary>
        /// <param name="IDDisp">ID del dispositivo</param>
        public DataTable Dettaglio(long IDDisp)
        {
            // Stays null unless every step up to reading the filled device table succeeds, so a
            // null return is the only failure signal this method gives its callers.
            DataTable dt = null; //oggetto di ritorno

            // The connection is created on each call from the stored connection string. It is
            // shared by all three adapters and by every command built below, and it is closed and
            // disposed in the finally block.
            WTConnection wt = new WTConnection(_sConn);

            // Everything from opening the connection to filling the tables sits in one try block,
            // so any exception ends in the catch branch with a null result instead of propagating.
            try
            {
                // Opens the connection only if it is not already open. All the backend checks
                // below (isSQLite, isOleDb) are read from this same connection object.
                if (wt.State != ConnectionState.Open)
                    wt.Open();


                // Removing the old tables means the fills below start from empty tables. Without
                // this, rows for a device selected earlier could stay mixed with those of the new
                // one in the same DataSet.
                if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                {
                    _ds.Tables.Remove(DISP_TABDETTAGLIO);
                    // The old adapter is disposed only when its table exists. This holds because
                    // this method always fills a table with the adapter created for it in the same
                    // call.
                    _da_DETT.Dispose();
                }

                if (_ds.Tables.Contains(DISP_TABCONFIG))
                {
                    _ds.Tables.Remove(DISP_TABCONFIG);
                    // Same cleanup for the configuration table and its adapter, which belong
                    // together in the same way.
                    _da_CONFIG.Dispose();
                }

                if (_ds.Tables.Contains(DISP_TABOFFSET))
                {
                    _ds.Tables.Remove(DISP_TABOFFSET);
                    // Same cleanup for the offset table. The offset adapter gets only a select
                    // query below, with no insert or update command.
                    _da_OFFSET.Dispose();
                }


                //********************************
                //PARTE DISPOSITIVO
                string sSQL = "SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = " + IDDisp.ToString() + "";

                // IDDisp is a long, so it is concatenated into the SQL as plain digits. For
                // example, 42 gives "... WHERE IDDISPOSITIVO = 42".
                _da_DETT = new WTDataAdapter(sSQL, wt);


                //Comando di INSERT
                sSQL = INS_DISP;
                // The insert command is built on the same connection as the select. The three
                // branches below give the same parameters in the same order and differ only in the
                // declared types.
                WTCommand cmd = new WTCommand(sSQL, wt);

                // SQLite declares the key-like columns (IDMODULO, IDNODO, UTENTE) as VarChar 36,
                // and the dates DATA and DATA_STATO as BigInt. The other branches use DateTime for
                // those dates.
                if (wt.isSQLite)
                {
                    // Each AddParameter call takes a parameter name, a type, a size and a column
                    // name. The column name is either a literal or one of the DISP_ constants
                    // defined elsewhere in the class.
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd.AddParameter("@IDMODULO", SqlDbType.VarChar, 36, "IDMODULO");
                    cmd.AddParameter("@IDNODO", SqlDbType.VarChar, 36, "IDNODO");
                    cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd.AddParameter("@DATA", SqlDbType.BigInt, 8, "DATA");
                    cmd.AddParameter("@UTENTE", SqlDbType.VarChar, 36, DISP_USER);
                    cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    cmd.AddParameter("@DATA_STATO", SqlDbType.BigInt, 8, DISP_DATASTATO);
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
                    cmd.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);

                }
                else if (wt.isOleDb)
                {
                    // The OleDb branch matches the SQLite one except that DATA and DATA_STATO are
                    // declared DateTime. Providers that bind parameters by position, as OleDb
                    // does, need this order to match the placeholders in INS_DISP.
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd.AddParameter("@IDMODULO", SqlDbType.VarChar, 36, "IDMODULO");
                    cmd.AddParameter("@IDNODO", SqlDbType.VarChar, 36, "IDNODO");
                    cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    cmd.AddParameter("@UTENTE", SqlDbType.VarChar, 36, DISP_USER);
                    cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    cmd.AddParameter("@DATA_STATO", SqlDbType.DateTime , 8, DISP_DATASTATO);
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
                    cmd.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);


                }
                else
                {
                    // The default branch declares IDMODULO, IDNODO and UTENTE as UniqueIdentifier
                    // with size 16, and the dates as DateTime. Columns that are not keys or dates
                    // keep the same types as in the other branches.
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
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
                    cmd.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);


                }
                // After this call, rows added to the device table can be written back through
                // INS_DISP using the parameters above.
                _da_DETT.SetInsertCommand(cmd);


                //COMANDO UPDATE
                sSQL = wt.isOleDb ? UPD_DISP_ACCESS : UPD_DISP;
                // OleDb gets its own update text, UPD_DISP_ACCESS; every other backend uses
                // UPD_DISP. The parameter lists in the three branches below differ in both length
                // and order.
                cmd = new WTCommand(sSQL, wt);
                if (wt.isSQLite)
                {
                    // The SQLite update binds VAL_MOD, which the insert does not bind. The
                    // insert's HAVE_MOD, MODPOS_* and ORA_* parameters are not part of this
                    // update, and the key @IDDISPOSITIVO comes last.
                    cmd.AddParameter("@IDMODULO", SqlDbType.VarChar, 36, "IDMODULO");
                    cmd.AddParameter("@IDNODO", SqlDbType.VarChar, 36, "IDNODO");
                    cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd.AddParameter("@DATA", SqlDbType.BigInt, 8, "DATA");
                    cmd.AddParameter("@UTENTE", SqlDbType.VarChar, 36,DISP_USER);
                    cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    cmd.AddParameter("@DATA_STATO", SqlDbType.BigInt, 8, DISP_DATASTATO);
                    cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    cmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    cmd.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    cmd.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    cmd.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    cmd.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    cmd.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);
                    cmd.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    cmd.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                }
                else if (wt.isOleDb)
                {
                    //Modifica di giovedì 10 febbraio 2011 alle 11:01//
                    //In access poichè una delle query che lancia 
                    //UPD_DISP_ACCESS contiene un self join, se metti due volte
                    //la stessa variabile mi va in errore...
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    // The OleDb branch binds only three values, so an update on that backend can
                    // carry just DESCRI, NOTE and the device key used to locate the row.
                    cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    //////////////////////////////////////////////
                }
                else
                {
                    // The default branch puts @IDDISPOSITIVO first and adds the UniqueIdentifier
                    // and DateTime parameters at the end. This order is only workable if UPD_DISP
                    // refers to its parameters by name.
                    cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    cmd.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    cmd.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    cmd.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    cmd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    cmd.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    cmd.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    cmd.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    cmd.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    cmd.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    cmd.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    cmd.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);
                    cmd.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    cmd.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    cmd.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    cmd.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    cmd.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);

                }
                // The device adapter now has its select, insert and update commands. No delete
                // command is set in this method.
                _da_DETT.SetUpdateCommand(cmd);
                //***************************************

                //PARTE DETTAGLIO
                string sLinguaSql = (_sLingua ?? "").Replace("'", "''");
                // Null in _sLingua becomes an empty string, and each single quote is doubled so
                // the value stays inside the SQL literal. For example, with IDDisp 42 and language
                // it, the filter reads "WHERE (IDDISPOSITIVO = 42) AND (IDLINGUA = 'it') ORDER BY
                // DESCRI". SQLite and OleDb take SEL_CONF, and only the default backend takes the
                // SEL_CONF_NOLOCK variant.
                sSQL = (wt.isSQLite || wt.isOleDb ? SEL_CONF : SEL_CONF_NOLOCK) + " WHERE (IDDISPOSITIVO = " + IDDisp + ") AND (IDLINGUA = '" + sLinguaSql + "') ORDER BY DESCRI";

                // The configuration adapter uses the same connection. Its rows come back sorted by
                // DESCRI and limited to the device and language chosen above.
                _da_CONFIG = new WTDataAdapter(sSQL, wt);

                //INSERT
                string sCMD;

                sCMD = INS_CONF;
                WTCommand cmd1 = new WTCommand(sCMD, wt);
                // SQLite and OleDb both declare the identifier columns (ID, IDDESCRI, IDVAR,
                // ID_MAX, ID_MIN, ID_OFFSET, ID_RITARDOALLARME, EVENTO_PER) as VarChar 36. SQLite
                // stores DATA as BigInt, while OleDb uses DateTime.
                if (wt.isSQLite)
                {
                    cmd1.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
                    cmd1.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd1.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd1.AddParameter("@IDDESCRI", SqlDbType.VarChar, 36, "IDDESCRI");
                    cmd1.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd1.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    cmd1.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    cmd1.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    cmd1.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                    cmd1.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    cmd1.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    cmd1.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    cmd1.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    cmd1.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    cmd1.AddParameter("@ID_MAX", SqlDbType.VarChar, 36, DETT_ID_MAX);
                    cmd1.AddParameter("@ID_MIN", SqlDbType.VarChar, 36, DETT_ID_MIN);
                    cmd1.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd1.AddParameter("@ID_OFFSET", SqlDbType.VarChar, 36, DETT_ID_OFFSET);
                    cmd1.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd1.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd1.AddParameter("@ID_RITARDOALLARME", SqlDbType.VarChar, 36, DETT_IDRITARDO_ALLARME);
                    cmd1.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd1.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd1.AddParameter("@DATA", SqlDbType.BigInt, 8, "DATA");
                    cmd1.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    cmd1.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    cmd1.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    // INVERTI, AUT_CICLI and SHARED_DATA are declared as Bit, while most other
                    // flags in this list, such as TIPO or VISUALIZZA, are Char 1.
                    cmd1.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    cmd1.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    cmd1.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    cmd1.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    cmd1.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    cmd1.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    cmd1.AddParameter("@EVENTO_PER", SqlDbType.VarChar, 36, DETT_EVENT_FOR);
                    cmd1.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd1.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    cmd1.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    cmd1.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    cmd1.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                    cmd1.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    cmd1.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd1.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                    cmd1.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                }
                else if (wt.isOleDb)
                {
                    cmd1.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
                    cmd1.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd1.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd1.AddParameter("@IDDESCRI", SqlDbType.VarChar, 36, "IDDESCRI");
                    cmd1.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd1.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    cmd1.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    cmd1.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    cmd1.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                    cmd1.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    cmd1.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    cmd1.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    cmd1.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    cmd1.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    cmd1.AddParameter("@ID_MAX", SqlDbType.VarChar, 36, DETT_ID_MAX);
                    cmd1.AddParameter("@ID_MIN", SqlDbType.VarChar, 36, DETT_ID_MIN);
                    cmd1.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd1.AddParameter("@ID_OFFSET", SqlDbType.VarChar, 36, DETT_ID_OFFSET);
                    cmd1.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd1.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd1.AddParameter("@ID_RITARDOALLARME", SqlDbType.VarChar, 36, DETT_IDRITARDO_ALLARME);
                    cmd1.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd1.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd1.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    cmd1.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    cmd1.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    cmd1.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    cmd1.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    cmd1.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    cmd1.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    cmd1.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    cmd1.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    cmd1.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    cmd1.AddParameter("@EVENTO_PER", SqlDbType.VarChar, 36, DETT_EVENT_FOR);
                    cmd1.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd1.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    cmd1.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    cmd1.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    cmd1.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                    cmd1.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    cmd1.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd1.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                    cmd1.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                }
                else
                {
                                        
                    // The default branch keeps the same parameter order as the SQLite and OleDb
                    // ones. It switches every identifier column to UniqueIdentifier 16 and DATA to
                    // DateTime.
                    cmd1.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                    cmd1.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd1.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd1.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                    cmd1.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd1.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    cmd1.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    cmd1.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    cmd1.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    cmd1.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    cmd1.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    cmd1.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    cmd1.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    cmd1.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    cmd1.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    cmd1.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    cmd1.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd1.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
                    cmd1.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd1.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd1.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
                    cmd1.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd1.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd1.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    cmd1.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    cmd1.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    cmd1.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    cmd1.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    cmd1.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    cmd1.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    cmd1.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    cmd1.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    cmd1.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    cmd1.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
                    cmd1.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd1.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    cmd1.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    cmd1.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    cmd1.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                    cmd1.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    cmd1.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd1.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                    cmd1.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                }

                // Inserts into the configuration table go through INS_CONF with the forty-three
                // parameters bound above.
                _da_CONFIG.SetInsertCommand(cmd1);


                //UPDATE
                
                sCMD = UPD_CONF;
                WTCommand cmd2 = new WTCommand(sCMD, wt);
                // The configuration update sets eleven fields, among them the value limits, the
                // offset, the alarm delay and the custom description. It locates the row through
                // the last two parameters, @IDDISP and @IDVAR.
                if (wt.isSQLite)
                {
                    cmd2.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd2.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd2.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd2.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd2.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd2.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd2.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd2.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd2.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd2.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);
                    // The parameter is named @IDDISP but reads from the IDDISPOSITIVO column.
                    // Together with @IDVAR it identifies the single configuration row to change.
                    cmd2.AddParameter("@IDDISP", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    // SQLite and OleDb pass IDVAR as VarChar 36. The default branch below passes
                    // it as UniqueIdentifier.
                    cmd2.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                }
                else if (wt.isOleDb)
                {
                    cmd2.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd2.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd2.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd2.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd2.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd2.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd2.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd2.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd2.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd2.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);
                    cmd2.AddParameter("@IDDISP", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd2.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                }
                else
                {
                    cmd2.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd2.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    cmd2.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    cmd2.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    cmd2.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    cmd2.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    cmd2.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    cmd2.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    cmd2.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    cmd2.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);
                    // On SQL Server the device key is BigInt and the variable key is UniqueIdentifier.
                    cmd2.AddParameter("@IDDISP", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    cmd2.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                }
                // As with the device adapter, only insert and update commands are set for the
                // configuration adapter; no delete command is added here.
                _da_CONFIG.SetUpdateCommand(cmd2);

                //*******************
                //OFFSET
                sSQL = (wt.isSQLite || wt.isOleDb ? SEL_CONF_OFFSET : SEL_CONF_OFFSET_NOLOCK) + " WHERE (IDDISPOSITIVO = " + IDDisp + ") AND (IDLINGUA = '" + sLinguaSql + "') ORDER BY DESCRI";

                // The offset query uses the same device and language filter as the configuration
                // query, including the escaped language value, and the same choice between the
                // plain and NOLOCK variants. This adapter is only used to read.
                _da_OFFSET = new WTDataAdapter(sSQL, wt);



                //***************************************

                //RIEMPIMENTO
                _da_DETT.Fill(_ds, DISP_TABDETTAGLIO);
                // Tables are filled in this order: device, configuration, offsets. If an earlier
                // fill throws, the later tables stay absent from _ds and the method returns null.
                _da_CONFIG.Fill(_ds, DISP_TABCONFIG);
                // The configuration and offset tables are not returned. After a successful call,
                // callers read them from _ds by name.
                _da_OFFSET.Fill(_ds, DISP_TABOFFSET);

                // Only the device table is handed back. It can be empty if no row matches IDDisp.
                dt = _ds.Tables[DISP_TABDETTAGLIO];
            }
            catch (Exception ex)
            {
                // The exception message is read into a local variable and not passed to the
                // caller, so the caller sees only the null result.
                String s;
                s = ex.Message;
                // Setting dt to null here also covers a failure that occurs after some tables have
                // already been filled.
                dt = null;

            }
            finally
            {
                if (wt != null)
                {
                    // The connection is closed and disposed whether the fills succeeded or failed.
                    wt.Close();
                    wt.Dispose();
                    wt = null;
                }
            }

            // Returns either the freshly filled device table from _ds or null after any exception.
            return dt;
        }
    }
}
