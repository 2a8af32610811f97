/*
 * Loads one device's row, its configuration variables and its offset rows into the shared DataSet
 * _ds, and prepares the adapters that later write detail and configuration rows back. Dettaglio
 * opens a short-lived connection and builds three adapters, _da_DETT, _da_CONFIG and _da_OFFSET,
 * with insert and update commands shaped for either an OleDb or a SQL Server connection. It then
 * fills three named tables and closes the connection. Nuovo appends a row to the detail table that
 * Dettaglio filled, so Dettaglio must run first. Delete does not touch _ds: in one transaction it
 * copies the device into the archive table and removes it from the current table, retrying after a
 * deadlock or concurrency error up to 300 times with a pause of about two seconds.
 */
using System;
using System.Data;
using System.Threading;
using System.Data.Odbc;
using System.Data.SqlClient;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    #region Dati.Dispositivi
    public partial class dtDispositivo
    {
        #region Public
        /// <summary>
        /// Returns the detail table for IDDisp, or null if anything fails. On success, the
        /// configuration and offset tables for the same device and the language in _sLingua are
        /// also left in _ds. _da_DETT and _da_CONFIG then carry the commands built here, replacing
        /// those from any earlier call.
        /// </summary>
        public DataTable Dettaglio(Int64 IDDisp)
        {
            // Stays null unless all three fills succeed, because the assignment from _ds is the
            // last step in the try.
            DataTable dt = null;     // table1 di result set dettaglio variabile

            WTConnection WTConn = new WTConnection(_sConn);
            try
            {
                if (WTConn.State != ConnectionState.Open)
                    WTConn.Open();

                // pulisco tabelle per evitare errore in caso di ChiamataPrimaDetail - ChiamataSuccessivaDetail
                if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                {
                    // Removing the old table lets Fill build it afresh from the new query, instead
                    // of merging this device's rows into the previous device's table. The old
                    // adapter is disposed because it is about to be replaced.
                    _ds.Tables.Remove(DISP_TABDETTAGLIO);
                    _da_DETT.Dispose();
                }

                // pulisco tabelle per evitare errore in caso di ChiamataPrimaDetail - ChiamataSuccessivaDetail
                if (_ds.Tables.Contains(DISP_TABCONFIG))
                {
                    _ds.Tables.Remove(DISP_TABCONFIG);
                    _da_CONFIG.Dispose();
                }
                // pulisco tabelle per evitare errore in caso di ChiamataPrimaDetail - ChiamataSuccessivaDetail
                if (_ds.Tables.Contains(DISP_TABOFFSET))
                {
                    _ds.Tables.Remove(DISP_TABOFFSET);
                    _da_OFFSET.Dispose();
                }

                // IDDisp is an Int64, so its text is plain digits; for 42 the query ends in WHERE
                // IDDISPOSITIVO = 42.
                string SQLselect = "SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDDISPOSITIVO = " + IDDisp.ToString();
                // This adapter gets its insert and update commands next, but it is filled only at
                // the end, after every adapter has been built.
                _da_DETT = new WTDataAdapter(SQLselect, WTConn);

                // Each AddParameter call gives the parameter's name, type and size, plus the
                // detail-table column it is bound to, either as a literal or as one of the DISP_
                // constants.
                SQLselect = INS_DISP;
                WTCommand Comando = new WTCommand(SQLselect, WTConn);
                // With OleDb, IDMODULO, IDNODO and UTENTE are bound as 36-character text, the
                // length of a GUID written as text; the SQL Server branch binds them as 16-byte
                // UniqueIdentifier values.
                if (WTConn.isOleDb)
                {
                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    Comando.AddParameter("@IDMODULO", SqlDbType.VarChar, 36, "IDMODULO");
                    Comando.AddParameter("@IDNODO", SqlDbType.VarChar, 36, "IDNODO");
                    Comando.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                    Comando.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    Comando.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    Comando.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    Comando.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    Comando.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    Comando.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    Comando.AddParameter("@UTENTE", SqlDbType.VarChar, 36, DISP_USER);
                    Comando.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    Comando.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                    Comando.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    Comando.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    Comando.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    Comando.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    Comando.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    Comando.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    Comando.AddParameter("@HAVE_MOD", SqlDbType.VarChar, 1, DISP_HAVE_MOD);
                    Comando.AddParameter("@MODPOS_CODCOM", SqlDbType.VarChar, 10, DISP_MODPOS_CODCOM);
                    Comando.AddParameter("@MODPOS_TIPOAPP", SqlDbType.Int, 4, DISP_MODPOS_TIPOAPP);
                    Comando.AddParameter("@MODPOS_INIZIO", SqlDbType.Int, 4, DISP_MODPOS_INIZIO);
                    Comando.AddParameter("@ORA_COMCOM_LETT", SqlDbType.VarChar, 10, DISP_ORA_LETT_CODCOM);
                    Comando.AddParameter("@ORA_CODCOM_IMP", SqlDbType.VarChar, 10, DISP_ORA_CONFIG_CODCOM);

                    Comando.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    Comando.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");

                    Comando.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);
                    Comando.AddParameter("@MODBUS_TCPIP", SqlDbType.VarChar, 1, DISP_MODBUS_TCPIP);

                    Comando.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                }
                else
                {
                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    Comando.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    Comando.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    Comando.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                    Comando.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    Comando.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    Comando.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    Comando.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    Comando.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    Comando.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    Comando.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    Comando.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    Comando.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                    Comando.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    Comando.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    Comando.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    Comando.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    Comando.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    Comando.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    Comando.AddParameter("@HAVE_MOD", SqlDbType.VarChar, 1, DISP_HAVE_MOD);
                    Comando.AddParameter("@MODPOS_CODCOM", SqlDbType.VarChar, 10, DISP_MODPOS_CODCOM);
                    Comando.AddParameter("@MODPOS_TIPOAPP", SqlDbType.Int, 4, DISP_MODPOS_TIPOAPP);
                    Comando.AddParameter("@MODPOS_INIZIO", SqlDbType.Int, 4, DISP_MODPOS_INIZIO);
                    Comando.AddParameter("@ORA_COMCOM_LETT", SqlDbType.VarChar, 10, DISP_ORA_LETT_CODCOM);
                    Comando.AddParameter("@ORA_CODCOM_IMP", SqlDbType.VarChar, 10, DISP_ORA_CONFIG_CODCOM);

                    Comando.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    Comando.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");

                    Comando.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);
                    Comando.AddParameter("@MODBUS_TCPIP", SqlDbType.VarChar, 1, DISP_MODBUS_TCPIP);
                }

                // Attaching a command does not run it; it runs only when changed rows of the
                // detail table are written back through this adapter.
                this._da_DETT.SetInsertCommand(Comando);

                // On OleDb only DESCRI, NOTE and IDDISPOSITIVO are bound, so an update there can
                // carry no other column; the SQL Server update binds the full set.
                SQLselect = WTConn.isOleDb ? UPD_DISP_ACCESS : UPD_DISP;
                Comando = new WTCommand(SQLselect, WTConn);
                if (WTConn.isOleDb)
                {
                    // OleDb matches parameters by position, so this order, with the identifier
                    // last, must stay in step with the placeholders in UPD_DISP_ACCESS.
                    Comando.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    Comando.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);

                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                }
                else
                {
                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    Comando.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                    Comando.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    Comando.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    Comando.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    Comando.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    Comando.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    Comando.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    Comando.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    Comando.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    Comando.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    Comando.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    Comando.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    Comando.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    Comando.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);

                    Comando.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    Comando.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    Comando.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    Comando.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    Comando.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    Comando.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    Comando.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);

                    Comando.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                }

                this._da_DETT.SetUpdateCommand(Comando);

                // Chooses SEL_CONF on OleDb and SEL_CONF_NOLOCK otherwise, then appends the filter
                // and the sort. For IDDisp 42 and _sLingua "IT", the tail reads WHERE
                // (IDDISPOSITIVO = 42) AND (IDLINGUA = 'IT') ORDER BY DESCRI.
                SQLselect = WTConn.isOleDb ? SEL_CONF : SEL_CONF_NOLOCK;
                SQLselect = SQLselect + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ") AND (IDLINGUA = '" +
                            _sLingua + "') ORDER BY DESCRI";
                this._da_CONFIG = new WTDataAdapter(SQLselect, WTConn);

                SQLselect = INS_CONF;
                Comando = new WTCommand(SQLselect, WTConn);
                // Both branches bind the variable's limits, offset, alarm delay, display and HACCP
                // settings. They differ in how identifier columns are typed: 36-character text on
                // OleDb, UniqueIdentifier otherwise.
                if (WTConn.isOleDb)
                {
                    Comando.AddParameter("@ID", SqlDbType.VarChar, 36, "ID");
                    Comando.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    Comando.AddParameter("@IDDESCRI", SqlDbType.VarChar, 36, "IDDESCRI");
                    Comando.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    Comando.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    Comando.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    Comando.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    Comando.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                    Comando.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    Comando.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    Comando.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    Comando.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    Comando.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    Comando.AddParameter("@ID_MAX", SqlDbType.VarChar, 36, DETT_ID_MAX);
                    Comando.AddParameter("@ID_MIN", SqlDbType.VarChar, 36, DETT_ID_MIN);
                    Comando.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    Comando.AddParameter("@ID_OFFSET", SqlDbType.VarChar, 36, DETT_ID_OFFSET);
                    Comando.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    Comando.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    Comando.AddParameter("@ID_RITARDOALLARME", SqlDbType.VarChar, 36, DETT_IDRITARDO_ALLARME);
                    Comando.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    Comando.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    Comando.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    Comando.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    Comando.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    Comando.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    Comando.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    Comando.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    Comando.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    Comando.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    Comando.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    Comando.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    Comando.AddParameter("@EVENTO_PER", SqlDbType.VarChar, 36, DETT_EVENT_FOR);
                    Comando.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    Comando.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    Comando.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    Comando.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    Comando.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);

                    Comando.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    Comando.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");

                    Comando.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);

                    Comando.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);

                    Comando.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                }
                else
                {
                    Comando.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                    Comando.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    Comando.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    Comando.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                    Comando.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    Comando.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    Comando.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    Comando.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    Comando.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    Comando.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    Comando.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    Comando.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    Comando.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    Comando.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    Comando.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    Comando.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    Comando.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    Comando.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
                    Comando.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    Comando.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    Comando.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
                    Comando.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    Comando.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    Comando.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    Comando.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    Comando.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    Comando.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    Comando.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    Comando.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    Comando.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    Comando.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    Comando.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    Comando.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    Comando.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
                    Comando.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    Comando.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    Comando.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    Comando.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    Comando.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);

                    Comando.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    Comando.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");

                    Comando.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);

                    Comando.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                }

                this._da_CONFIG.SetInsertCommand(Comando);

                SQLselect = WTConn.isOleDb ? UPD_CONF_ACCESS : UPD_CONF;
                // Both branches bind @IDDISP and @IDVAR from the row's IDDISPOSITIVO column and
                // the variable-id column.
                WTCommand ComandoUpd = new WTCommand(SQLselect, WTConn);
                if (WTConn.isOleDb)
                {
                    // On OleDb only the custom description is bound as a value, followed by the
                    // two identifiers in the order the positional placeholders expect.
                    ComandoUpd.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);

                    ComandoUpd.AddParameter("@IDDISP", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    ComandoUpd.AddParameter("@IDVAR", SqlDbType.VarChar, 36, DETT_IDVAR);
                }
                else
                {
                    ComandoUpd.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    ComandoUpd.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    ComandoUpd.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    ComandoUpd.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    ComandoUpd.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    ComandoUpd.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    ComandoUpd.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    ComandoUpd.AddParameter("@IDDISP", SqlDbType.BigInt, 8, "IDDISPOSITIVO");
                    ComandoUpd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);

                    ComandoUpd.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);

                    ComandoUpd.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");

                    ComandoUpd.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);

                    ComandoUpd.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                }

                this._da_CONFIG.SetUpdateCommand(ComandoUpd);

                // Uses the same device and language filter as the config query, but no insert or
                // update command is attached to this adapter, so its table is only filled.
                SQLselect = WTConn.isOleDb ? SEL_CONF_OFFSET : SEL_CONF_OFFSET_NOLOCK;
                SQLselect = SQLselect + " WHERE (IDDISPOSITIVO = " + IDDisp.ToString() + ") AND (IDLINGUA = '" +
                            _sLingua + "') ORDER BY DESCRI";
                this._da_OFFSET = new WTDataAdapter(SQLselect, WTConn);

                // Filling happens only after every adapter is built, so a failure while building
                // commands fills nothing. A failure in a later fill leaves the earlier tables in
                // _ds while the method still returns null.
                this._da_DETT.Fill(this._ds, DISP_TABDETTAGLIO);
                this._da_CONFIG.Fill(this._ds, DISP_TABCONFIG);
                this._da_OFFSET.Fill(this._ds, DISP_TABOFFSET);

                // Only the detail table is returned; callers reach the config and offset tables
                // through _ds under DISP_TABCONFIG and DISP_TABOFFSET.
                dt = this._ds.Tables[DISP_TABDETTAGLIO];
            }
            catch (Exception)
            {
                // Every failure, from opening the connection to the last fill, ends here and
                // reaches the caller only as a null result.
                dt = null;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed and disposed before
                // returning; the tables already filled into _ds stay available.
                if (WTConn != null)
                {
                    WTConn.Close();
                    WTConn.Dispose();
                    WTConn = null;
                }
            }

            return dt;
        }

        /// <summary>
        /// Adds one new device row to the detail table and returns true, or false if that fails;
        /// nothing is written to the database here.
        /// </summary>
        public bool Nuovo()
        {
            bool ret = true;
            try
            {
                // If Dettaglio has not filled the table, this creates it with no columns. The
                // IDDISPOSITIVO assignment below then throws and the method returns false.
                if (!_ds.Tables.Contains(DISP_TABDETTAGLIO))
                    _ds.Tables.Add(DISP_TABDETTAGLIO);

                DataRow dr = _ds.Tables[DISP_TABDETTAGLIO].NewRow();
                // The identifier is a freshly generated Guid, so two calls never give the same
                // value.
                dr["IDDISPOSITIVO"] = Guid.NewGuid();
                // The row enters the table in the Added state, which is the state an adapter's
                // insert command acts on when changes are written back.
                _ds.Tables[DISP_TABDETTAGLIO].Rows.Add(dr);
            }
            catch
            {
                // Any exception, such as a missing column or a table constraint, is reported only
                // as false.
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Archives device IDDisp and removes it from DISPOSITIVI_CORRENTI. Returns true only when
        /// both steps commit together, and false when the attempts run out, an error other than a
        /// deadlock or concurrency error occurs, or a connection or transaction cannot be started.
        /// </summary>
        public bool Delete(Guid IDDisp)
        {
            bool ret = true;
            try
            {
                WTTransaction WTTrans = null;
                // conta counts failed attempts; end becomes true only after a commit.
                int conta = 0;
                bool end = false;

                // The loop runs while conta is 0 to 300, so there are at most 301 attempts. With
                // 300 pauses of 2.01 seconds between them, a device that keeps deadlocking holds
                // the caller for about ten minutes plus the time the attempts take.
                while (end == false && conta <= 300)
                {
                    // Each attempt opens its own connection and transaction, so the next attempt
                    // never inherits state from a failed one.
                    WTConnection WTConn = new WTConnection(_sConn);
                    if (WTConn.State != ConnectionState.Open)
                        WTConn.Open();
                    // Opening the connection and starting the transaction sit outside the inner
                    // try. A failure here is not retried: it skips the inner finally, leaves the
                    // loop through the outer catch, and the method returns false.
                    WTTrans = WTConn.BeginTrans();

                    try
                    {
                        // The archive row copies module, port, address number, description and
                        // notes from the current row and takes @DT as its decommission date. If no
                        // current row matches IDDisp, the SELECT yields nothing and zero rows are
                        // inserted.
                        string StrQuery = "INSERT INTO DISPOSITIVI_DISMESSI " +
                                          "(IDDISPOSITIVO, IDMODULO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], DATA_DISMISSIONE ) " +
                                          "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDMODULO, " +
                                          "DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, " +
                                          "DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.NOTE, @DT " +
                                          "FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" +
                                          IDDisp.ToString() + "')";
                        WTCommand WTComm = new WTCommand(StrQuery, WTConn, WTTrans);
                        // @DT is added on the underlying sqlCommand as DateTime.Today, the current
                        // date at midnight, so every device archived on the same day gets the same
                        // date.
                        WTComm.sqlCommand.Parameters.AddWithValue("@DT", DateTime.Today);
                        WTComm.ExecuteNonQuery();

                        // The delete runs after the copy in the same transaction. When no row
                        // matched, both statements affect nothing, and the commit still makes the
                        // method return true.
                        StrQuery = "DELETE FROM DISPOSITIVI_CORRENTI  WHERE (IDDISPOSITIVO = '" +
                                          IDDisp.ToString() + "')";

                        WTComm = new WTCommand(StrQuery, WTConn, WTTrans);
                        WTComm.ExecuteNonQuery();

                        // Commit is the last statement of the attempt and end is set only after
                        // it, so an exception at any earlier step leaves end false.
                        WTTrans.Commit();
                        end = true;
                    }
                    catch (SqlException ex)
                    {
                        // Rolling back undoes a copy that went through before a later step failed.
                        if (WTTrans != null)
                            WTTrans.Rollback();
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) conta = 300;

                        // Below 300 the attempt pauses and counts. When a failure happens with
                        // conta at 300, it only counts, raising conta to 301; the loop ends and
                        // the method returns false without a final pause.
                        if (conta < 300)
                        {
                            // The event is never signalled, so WaitOne blocks for the whole
                            // timeout and acts as a pause before the next attempt.
                            AutoResetEvent waitevent = new AutoResetEvent(false);
                            // The pause is 2 seconds and 10 milliseconds.
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitevent.WaitOne(ts, false);
                            waitevent.Dispose();
                            conta++;
                        }
                        else
                            conta++;
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        // Handled like a deadlock: roll back, pause if attempts remain, count the
                        // failure.
                        if (WTTrans != null)
                            WTTrans.Rollback();

                        if (conta < 300)
                        {
                            AutoResetEvent waitevent = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitevent.WaitOne(ts, false);
                            waitevent.Dispose();
                            conta++;
                        }
                        else
                            conta++;
                    }
                    catch (Exception)
                    {
                        if (WTTrans != null)
                            WTTrans.Rollback();
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        conta = 300;

                        if (conta < 300)
                        {
                            AutoResetEvent waitevent = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            waitevent.WaitOne(ts, false);
                            waitevent.Dispose();
                            conta++;
                        }
                        else
                            conta++;
                    }
                    finally
                    {
                        // Runs after every attempt. The transaction is disposed, and the
                        // connection is closed only if still open and then disposed, before the
                        // next attempt opens a new one.
                        if (WTTrans != null) WTTrans.Dispose();
                        WTTrans = null;
                        if (WTConn.State == ConnectionState.Open)
                            WTConn.Close();
                        WTConn.Dispose();
                        WTConn = null;
                    }
                }
                // end is true only when an attempt committed, so it becomes the result unless
                // something escaped the loop.
                ret = end;
            }
            catch
            {
                // Reached when opening the connection or starting the transaction throws, or when
                // a rollback or cleanup step throws; no retry follows.
                ret = false;
            }

            return ret;
        }
        #endregion
    }
    #endregion
}
