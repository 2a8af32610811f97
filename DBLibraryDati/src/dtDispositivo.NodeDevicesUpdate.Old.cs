/*
 * Updates the device list of one node. It first loads the node's device rows, their configuration
 * rows, the module catalogue and the TPC tables, then closes the connection and makes its changes
 * in memory. Listed devices are marked disabled. For each requested instrument it builds a device
 * row from its module, copies the module's parameter rows as configuration rows with their cross
 * references moved to the new row IDs, and adds rows to the TPC tables. All pending changes are
 * then written through five adapters that share one connection and one transaction, and the write
 * is tried again after a pause on deadlocks and concurrency conflicts; the method returns true
 * only when that transaction commits.
 */
using System;
using PeltaDex;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace DBLibrary.Dati
{
	public partial class dtDispositivo
	{
        /// <summary>
        /// dispToDisable is read as a list of string device IDs and moduleToAdd as a list of
        /// InfoNewInstrument items. alnotiaMon sets the monitoring flag and the starting STATO of
        /// each new device, and sNomeNodo is used only to build the TPC path text. The result is
        /// false if loading fails, if an exception escapes, or if no write attempt commits.
        /// </summary>
        public bool AggiornaDispositivi(Guid idNodo, string sNomeNodo, bool alnotiaMon, System.Collections.ArrayList dispToDisable, System.Collections.ArrayList moduleToAdd)
        {
            // bRet stays false unless the write loop runs; only that loop's finally block and the
            // outer catch assign it.
            bool bRet = false;
            WTDataAdapter ada, adaDett;
            // These three start null and are passed by ref to dtTPC.Load, which can assign them;
            // the write phase calls SetConnection, SetTransaction and update on all three.
            WTDataAdapter daDet = null;
            WTDataAdapter daRow = null;
            WTDataAdapter daHead = null;
            // Both tables are filled by ref in dtModuli.CaricaModuli. The first is searched by
            // IDMODULO for each new instrument, and the second supplies the parameter rows that
            // are copied into configuration rows.
            DataTable dtModuliCaricati = new DataTable();
            DataTable dtModuleParameter = new DataTable();
            // This data set holds the node's device table and configuration table for the whole
            // method, from the fill through to the final write.
            DataSet dsModuliConfiguratiSuNodo = new DataSet();
            // tpc_id and dsTpc are filled by dtTPC.Load. Every TPC ROW row added below takes this
            // tpc_id.
            String tpc_id = String.Empty;
            DataSet dsTpc = new DataSet();

            // bRes collects the results of the load phase; a false value skips both the in-memory
            // changes and the write.
            bool bRes = true;

            try
            {
                // This connection is used only to load data and is closed in the finally block
                // before any change is made, so each write attempt later opens its own connection.
                WTConnection conn = new WTConnection(_sConn);
                // The first query reads every device row of the node. The second reads the
                // configuration rows of those same devices by joining on IDDISPOSITIVO and
                // filtering on the node.
                String sSel = "SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDNODO = '" + idNodo + "'";
                ada = new WTDataAdapter(sSel, conn);
                sSel = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.* FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO  WHERE IDNODO = '" + idNodo + "'";
                adaDett = new WTDataAdapter(sSel, conn);

                try
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    // Insert command for device rows. Each parameter is paired with the column
                    // named in its last argument, and these are the columns filled in when a new
                    // device row is built further down.
                    String sCmdIns = INS_DISP;
                    WTCommand wtcmdInsert = new WTCommand(sCmdIns, conn);
                    wtcmdInsert.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    wtcmdInsert.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    wtcmdInsert.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    wtcmdInsert.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    wtcmdInsert.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    wtcmdInsert.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    wtcmdInsert.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    wtcmdInsert.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    wtcmdInsert.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    wtcmdInsert.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    wtcmdInsert.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    wtcmdInsert.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    wtcmdInsert.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                    wtcmdInsert.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    wtcmdInsert.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    wtcmdInsert.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    wtcmdInsert.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    wtcmdInsert.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    wtcmdInsert.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    wtcmdInsert.AddParameter("@HAVE_MOD", SqlDbType.VarChar, 1, DISP_HAVE_MOD);
                    wtcmdInsert.AddParameter("@MODPOS_CODCOM", SqlDbType.VarChar, 10, DISP_MODPOS_CODCOM);
                    wtcmdInsert.AddParameter("@MODPOS_TIPOAPP", SqlDbType.Int, 4, DISP_MODPOS_TIPOAPP);
                    wtcmdInsert.AddParameter("@MODPOS_INIZIO", SqlDbType.Int, 4, DISP_MODPOS_INIZIO);
                    wtcmdInsert.AddParameter("@ORA_COMCOM_LETT", SqlDbType.VarChar, 10, DISP_ORA_LETT_CODCOM);
                    wtcmdInsert.AddParameter("@ORA_CODCOM_IMP", SqlDbType.VarChar, 10, DISP_ORA_CONFIG_CODCOM);
                    wtcmdInsert.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    wtcmdInsert.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    wtcmdInsert.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);
                    ada.SetInsertCommand(wtcmdInsert);

                    // The update command carries a smaller set of columns than the insert: it has
                    // @VAL_MOD but no HAVE_MOD, MODPOS, ORA or MODBUS parameters. Devices switched
                    // to ABILITATO "N" reach the database through this command.
                    String SUpdateCmd = UPD_DISP;
                    WTCommand wtcmdUpdate = new WTCommand(SUpdateCmd, conn);
                    wtcmdUpdate.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    wtcmdUpdate.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    wtcmdUpdate.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    wtcmdUpdate.AddParameter("@PORTA", SqlDbType.VarChar, 10, "PORTA");
                    wtcmdUpdate.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    wtcmdUpdate.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    wtcmdUpdate.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    wtcmdUpdate.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    wtcmdUpdate.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    wtcmdUpdate.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    wtcmdUpdate.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    wtcmdUpdate.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    wtcmdUpdate.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO );
                    wtcmdUpdate.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    wtcmdUpdate.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    wtcmdUpdate.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    wtcmdUpdate.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    wtcmdUpdate.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    wtcmdUpdate.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    wtcmdUpdate.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);
                    wtcmdUpdate.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    wtcmdUpdate.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    ada.SetUpdateCommand(wtcmdUpdate);

                    // Insert command for configuration rows; every column set in the parameter
                    // copy loop below has a parameter here.
                    String sCmdInsConfig = INS_CONF;
                    WTCommand wtcmdInsertConfig = new WTCommand(sCmdInsConfig, conn);
                    wtcmdInsertConfig.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                    wtcmdInsertConfig.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    wtcmdInsertConfig.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    wtcmdInsertConfig.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                    wtcmdInsertConfig.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    wtcmdInsertConfig.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    wtcmdInsertConfig.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    wtcmdInsertConfig.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    wtcmdInsertConfig.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    wtcmdInsertConfig.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    wtcmdInsertConfig.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    wtcmdInsertConfig.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    wtcmdInsertConfig.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    wtcmdInsertConfig.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    wtcmdInsertConfig.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    wtcmdInsertConfig.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    wtcmdInsertConfig.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    wtcmdInsertConfig.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    wtcmdInsertConfig.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
                    wtcmdInsertConfig.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    wtcmdInsertConfig.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
                    wtcmdInsertConfig.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    wtcmdInsertConfig.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    wtcmdInsertConfig.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    wtcmdInsertConfig.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    wtcmdInsertConfig.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    wtcmdInsertConfig.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    wtcmdInsertConfig.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    wtcmdInsertConfig.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    wtcmdInsertConfig.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO );
                    wtcmdInsertConfig.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    wtcmdInsertConfig.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA );
                    wtcmdInsertConfig.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC );
                    wtcmdInsertConfig.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
                    wtcmdInsertConfig.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA );
                    wtcmdInsertConfig.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    wtcmdInsertConfig.AddParameter("@FORM_MIN", SqlDbType.VarChar,300,  DETT_FORM_MIN);
                    wtcmdInsertConfig.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG );
                    wtcmdInsertConfig.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                    wtcmdInsertConfig.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    wtcmdInsertConfig.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    wtcmdInsertConfig.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                    wtcmdInsertConfig.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);
                    adaDett.SetInsertCommand(wtcmdInsertConfig);

                    // For changed configuration rows only these columns are sent; @IDDISP is bound
                    // to IDDISPOSITIVO and @IDVAR to the variable ID column.
                    String sUpdateCmdConfig = UPD_CONF;
                    WTCommand wtcmdUpdateConfig = new WTCommand(sUpdateCmdConfig, conn);
                    wtcmdUpdateConfig.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    wtcmdUpdateConfig.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    wtcmdUpdateConfig.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    wtcmdUpdateConfig.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    wtcmdUpdateConfig.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    wtcmdUpdateConfig.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    wtcmdUpdateConfig.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    wtcmdUpdateConfig.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    wtcmdUpdateConfig.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    wtcmdUpdateConfig.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA );
                    wtcmdUpdateConfig.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    wtcmdUpdateConfig.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);
                    adaDett.SetUpdateCommand(wtcmdUpdateConfig);

                    // Fill creates the two tables under the names in DISP_TABDETTAGLIO and
                    // DISP_TABCONFIG, so the primary key can only be set after this step.
                    ada.Fill(dsModuliConfiguratiSuNodo, DISP_TABDETTAGLIO);
                    adaDett.Fill(dsModuliConfiguratiSuNodo, DISP_TABCONFIG);
                    // The key on IDDISPOSITIVO is what lets Rows.Find work in the disable loop,
                    // because DataRowCollection.Find throws when a table has no primary key. It
                    // also rejects a second row with the same device ID.
                    dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].PrimaryKey = new DataColumn[] { dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].Columns["IDDISPOSITIVO"] };

                    // Load is called before "&& bRes", so it runs even when CaricaModuli failed.
                    // The combined value is true only when both calls succeed: for example,
                    // CaricaModuli false and Load true gives false.
                    bRes = dtModuli.CaricaModuli(_sConn, false, false, ref dtModuliCaricati, ref dtModuleParameter);
                    bRes = dtTPC.Load(_sConn, ref tpc_id, ref dsTpc, ref daHead, ref daRow, ref daDet, _sLingua) && bRes;
                }
                catch (Exception)
                {
                    // Any exception while loading leaves bRes false, so nothing is changed or
                    // written and the method returns false.
                    bRes = false;
                }
                finally
                {
                    // The load connection is closed and disposed on both success and failure.
                    if (conn.State == System.Data.ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                    conn = null;
                }

                if (bRes)
                {
                    #region dispositivi da disabilitare
                    // Each ID is looked up by primary key. IDs not found among this node's devices
                    // are ignored, and a found row becomes Modified so its new ABILITATO value is
                    // sent by the update command.
                    foreach (string id in dispToDisable)
                    {
                        DataRow rDIS = dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].Rows.Find(id);
                        if (rDIS != null)
                        {
                            rDIS[DISP_ABILITATO] = "N";
                        }
                    }
                    #endregion

                    #region dispositivi aggiunti
                    // One pass per new instrument. The Guid created here links the device row, its
                    // configuration rows, its TPC ROW row and the view that builds its DET rows.
                    foreach (InfoNewInstrument info in moduleToAdd)
                    {
                        Guid idInstrument = System.Guid.NewGuid();
                        bool bIsMaster = false;
                        // The first module row with a matching IDMODULO is used. If none matches,
                        // indexing [0] throws, the outer catch returns false, and nothing is
                        // written because the write phase has not started.
                        DataRow rMod = dtModuliCaricati.Select("IDMODULO = '" + info.idModule + "'")[0];
                        
                        // The row is added as soon as its key is set, and the remaining fields are
                        // filled on the attached row. A fresh Guid keeps the key unique.
                        DataRow rDETT = dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].NewRow();
                        rDETT["IDDISPOSITIVO"] = idInstrument;
                        dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].Rows.Add(rDETT);
                        
                        // Flags in the device row are stored as the text "S" or "N".
                        rDETT[DISP_IO] = info.bIsIO ? "S" : "N";
                        rDETT["IDMODULO"] = info.idModule;
                        rDETT["IDNODO"] = idNodo;
                        rDETT["PORTA"] = info.sPorta;
                        rDETT["INDIRIZZO_NR"] = info.iAdd;
                        rDETT["DESCRI"] = info.sName;
                        rDETT[DISP_ABILITATO] = "S";
                        rDETT[DISP_MON] = alnotiaMon ? "S" : "N";
                        rDETT[DISP_NOTE] = string.Empty;
                        rDETT["RITARDO_ALLARME"] = info.iRitardoNoLink;
                        
                        // STATO is set to "10" only for monitored devices; otherwise it keeps the
                        // column default.
                        if (alnotiaMon)
                            rDETT["STATO"] = "10";

                        rDETT["TIMER"] = 0;
                        rDETT["HACCP_ABILITATO"] = "N";
                        // bIsMaster is false here, so MODBUS_ABILITATO is written as "N".
                        rDETT[DISP_MODBUS_ABILITATO] = bIsMaster ? "S" : "N";

                        // Module values are copied only when present. The ORA_CONFIG value is
                        // copied together with ORA_LETT under the same null check, and the three
                        // MODPOS values are copied under the check on MODPOS_CODCOM alone.
                        if (rMod[DISP_ORA_LETT_CODCOM] != System.DBNull.Value)
                        {
                            rDETT[DISP_ORA_LETT_CODCOM] = rMod[DISP_ORA_LETT_CODCOM].ToString();
                            rDETT[DISP_ORA_CONFIG_CODCOM] = rMod[DISP_ORA_CONFIG_CODCOM].ToString();
                        }
                        // HAVE_MOD and HACCP_CONSENTITO fall back to "N" when the module leaves
                        // them null, so the device row never holds null in these two columns.
                        if (rMod[DISP_HAVE_MOD] != System.DBNull.Value)
                        {
                            rDETT[DISP_HAVE_MOD] = rMod[DISP_HAVE_MOD].ToString();
                        }
                        else
                        {
                            rDETT[DISP_HAVE_MOD] = "N";
                        }
                        if (rMod[DISP_MODPOS_CODCOM] != System.DBNull.Value)
                        {
                            rDETT[DISP_MODPOS_CODCOM] = rMod[DISP_MODPOS_CODCOM].ToString();
                            rDETT[DISP_MODPOS_TIPOAPP] = rMod[DISP_MODPOS_TIPOAPP].ToString();
                            rDETT[DISP_MODPOS_INIZIO] = rMod[DISP_MODPOS_INIZIO].ToString();
                        }
                        if (rMod["HACCP_CONSENTITO"] != System.DBNull.Value)
                        {
                            rDETT["HACCP_CONSENTITO"] = rMod["HACCP_CONSENTITO"].ToString();
                        }
                        else
                        {
                            rDETT["HACCP_CONSENTITO"] = "N";
                        }
                        rDETT["HACCP_ABILITATO"] = "N";

                        //INIZIO INSERIMENTO CONFIGURAZIONE DISPOSITIVO E TPC
                        if (rMod[DISP_HAVE_MOD].ToString() != "S")
                        {
                            // This block runs when the module's HAVE_MOD value is anything but
                            // "S". A null value converts to an empty string and also enters the
                            // block. rds holds all parameter rows of this module.
                            DataRow[] rds = dtModuleParameter.Select("IDMODULO ='" + info.idModule + "'");
                            // dtIDValue is rebuilt for each instrument. It maps each copied module
                            // parameter ID to the ID of its new configuration row and to that
                            // row's starting value.
                            DataTable dtIDValue = new DataTable();
                            dtIDValue.Columns.Add("ModuloID", typeof(Guid));
                            dtIDValue.Columns.Add("DettID", typeof(Guid));
                            dtIDValue.Columns.Add("Valore", typeof(Double));
                            // The key on ModuloID makes the lookups below work. A module parameter
                            // ID that appears twice would break the key on Add, and the outer
                            // catch would then return false.
                            dtIDValue.PrimaryKey = new DataColumn[] { dtIDValue.Columns["ModuloID"] };
                            bool bAddParam = false;
                            foreach (DataRow row in rds)
                            {
                                // With bIsMaster false, a parameter is taken when PROTOCOL is
                                // null, empty, or contains "T": "T" and "MT" are taken, "M" is
                                // not. In the master case a parameter needs a non-empty PROTOCOL
                                // containing "M".
                                bAddParam = bIsMaster ? (row["PROTOCOL"] != System.DBNull.Value && !String.IsNullOrEmpty(row["PROTOCOL"].ToString()) && row["PROTOCOL"].ToString().Contains("M")) : (row["PROTOCOL"] == System.DBNull.Value || String.IsNullOrEmpty(row["PROTOCOL"].ToString()) || row["PROTOCOL"].ToString().Contains("T"));
                                if (bAddParam)
                                {
                                    // Each copied parameter gets a new row ID and points to the
                                    // new device.
                                    DataRow rDett = dsModuliConfiguratiSuNodo.Tables[DISP_TABCONFIG].NewRow();
                                    rDett["ID"] = Guid.NewGuid();
                                    rDett["NOME"] = row["NOME"];
                                    rDett["IDDISPOSITIVO"] = idInstrument;
                                    rDett["IDDESCRI"] = row["IDDESCRI"];
                                    rDett[DETT_TIPO] = row[DETT_TIPO];
                                    rDett[DETT_FROMSTRUM] = row[DETT_FROMSTRUM];
                                    // In the non-master case IMPOSTAZIONI and TOSTRUM come from
                                    // the module. In the master case both are "S" when MODBUS_RW
                                    // contains "W", and "N" otherwise.
                                    if (!bIsMaster)
                                    {
                                        rDett[DETT_IMPOSTAZIONI] = row[DETT_IMPOSTAZIONI];
                                        rDett[DETT_TOSTRUM] = row[DETT_TOSTRUM];
                                    }
                                    else
                                    {
                                        if (row["MODBUS_RW"] != System.DBNull.Value && !String.IsNullOrEmpty(row["MODBUS_RW"].ToString()) && row["MODBUS_RW"].ToString().Contains("W"))
                                        {
                                            rDett[DETT_IMPOSTAZIONI] = "S";
                                            rDett[DETT_TOSTRUM] = "S";
                                        }
                                        else
                                        {
                                            rDett[DETT_IMPOSTAZIONI] = "N";
                                            rDett[DETT_TOSTRUM] = "N";
                                        }
                                    }
                                    rDett[DETT_IDVAR] = row[DETT_IDVAR];
                                    rDett[DETT_UDM] = row[DETT_UDM];
                                    rDett[DETT_DECIMALI] = row[DETT_DECIMALI];
                                    rDett[DETT_VISUALIZZA] = row[DETT_VISUALIZZA];
                                    rDett[DETT_SALVA] = row[DETT_SALVA];
                                    rDett[DETT_PRINCIPALE] = row[DETT_PRINCIPALE];
                                    // The starting VALORE is the module's VAL_DEFAULT. This value
                                    // also goes into dtIDValue for the remap below.
                                    rDett["VALORE"] = row["VAL_DEFAULT"];
                                    // At this point ID_MAX and ID_MIN, and below ID_OFFSET and
                                    // EVENT_FOR, still hold module parameter IDs; the loop after
                                    // this one replaces them with the new configuration row IDs.
                                    rDett[DETT_ID_MAX] = row[DETT_ID_MAX];
                                    rDett[DETT_ID_MIN] = row[DETT_ID_MIN];
                                    rDett["VAL_MAX"] = row["VAL_MAX"];
                                    rDett["VAL_MIN"] = row["VAL_MIN"];
                                    // Offset values are copied only in the non-master case;
                                    // otherwise they keep the column defaults.
                                    if (!bIsMaster)
                                    {
                                        rDett[DETT_ID_OFFSET] = row[DETT_ID_OFFSET];
                                        rDett["VAL_OFFSET"] = row["VAL_OFFSET"];
                                    }
                                    // A RITARDO_ALLARME present in the module is copied as is.
                                    // When it is null, it becomes 0 if TIPO is "A" or any of
                                    // ID_MIN, ID_MAX, VAL_MAX or VAL_MIN is set, and stays null
                                    // otherwise. For example, a null delay with VAL_MAX 80 gives
                                    // 0, while a null delay with TIPO "D" and no limits stays
                                    // null.
                                    rDett["RITARDO_ALLARME"] = (row["RITARDO_ALLARME"] == System.DBNull.Value) ? ((row[DETT_TIPO].ToString() == "A" || (row[DETT_ID_MIN] != System.DBNull.Value || row[DETT_ID_MAX] != System.DBNull.Value || row["VAL_MAX"] != System.DBNull.Value || row["VAL_MIN"] != System.DBNull.Value)) ? 0 : row["RITARDO_ALLARME"]) : row["RITARDO_ALLARME"];
                                    rDett[DETT_IDRITARDO_ALLARME] = row[DETT_IDRITARDO_ALLARME];
                                    rDett[DETT_STEP] = row[DETT_STEP];
                                    rDett[DETT_INVERTI] = row[DETT_INVERTI];
                                    rDett[DETT_NRORDER] = row[DETT_NRORDER];
                                    rDett[DETT_AUTOCICLO] = row[DETT_AUTOCICLO];
                                    rDett[DETT_NRDISPLAY] = row[DETT_NRDISPLAY];
                                    rDett[DETT_NRICONA] = row[DETT_NRICONA];
                                    rDett[DETT_NRICONATPC] = row[DETT_NRICONATPC];
                                    rDett[DETT_PRIORITA_ICONA] = row[DETT_PRIORITA_ICONA];
                                    rDett[DETT_EVENT_FOR] = row[DETT_EVENT_FOR];
                                    // SHARED_DATA always starts as false for new configuration
                                    // rows.
                                    rDett[DETT_SHDATA] = false;
                                    rDett[DETT_FORM_MAX] = row[DETT_FORM_MAX];
                                    rDett[DETT_FORM_MIN] = row[DETT_FORM_MIN];
                                    rDett[DETT_SALVALOG] = row[DETT_SALVALOG];
                                    rDett["HACCP_CONSENTITO"] = row["HACCP_CONSENTITO"];
                                    // The value is stored as a boolean and is true only when
                                    // HACCP_DEFAULT is exactly "S"; a null default gives false.
                                    rDett["HACCP_ABILITATO"] = (row["HACCP_DEFAULT"].ToString() == "S");
                                    rDett[DETT_AS_ALARM] = row[DETT_AS_ALARM];
                                    rDett[DETT_CAN_DESCRI_CUSTOM] = row[DETT_CAN_DESCRI_CUSTOM];
                                    dsModuliConfiguratiSuNodo.Tables[DISP_TABCONFIG].Rows.Add(rDett);
                                    // Records the mapping. For example, module parameter P with
                                    // new row D and default 50 gives the entry P -> (D, 50).
                                    DataRow rValue = dtIDValue.NewRow();
                                    rValue["ModuloID"] = row["ID"];
                                    rValue["DettID"] = rDett["ID"];
                                    rValue["Valore"] = rDett["VALORE"];
                                    dtIDValue.Rows.Add(rValue);
                                }
                            }
                            #region Dispositivo Info
                            // The scan covers every row in the configuration table, including rows
                            // loaded from the database and rows of instruments added earlier in
                            // this call. Only references that find a match in this instrument's
                            // dtIDValue are changed.
                            foreach (DataRow rowConfigDev in dsModuliConfiguratiSuNodo.Tables[DISP_TABCONFIG].Rows)
                            {
                                if (rowConfigDev[DETT_ID_MAX] != System.DBNull.Value)
                                {
                                    DataRow rDIV = dtIDValue.Rows.Find(new object[] { rowConfigDev[DETT_ID_MAX] });
                                    if (rDIV != null)
                                    {
                                        // For example, if a row's ID_MAX holds P and dtIDValue has
                                        // P -> (D, 50), ID_MAX becomes D and VAL_MAX becomes 50. A
                                        // null Valore moves only the ID.
                                        rowConfigDev[DETT_ID_MAX] = rDIV["DettID"];
                                        if (rDIV["Valore"] != System.DBNull.Value)
                                        {
                                            rowConfigDev["VAL_MAX"] = rDIV["Valore"];
                                        }
                                    }
                                }
                                if (rowConfigDev[DETT_ID_MIN] != System.DBNull.Value)
                                {
                                    DataRow rDIV = dtIDValue.Rows.Find(new object[] { rowConfigDev[DETT_ID_MIN] });
                                    if (rDIV != null)
                                    {
                                        // The same remap is applied to the minimum reference: the
                                        // ID always moves, and VAL_MIN changes only when the
                                        // mapped value is not null.
                                        rowConfigDev[DETT_ID_MIN] = rDIV["DettID"];
                                        if (rDIV["Valore"] != System.DBNull.Value)
                                        {
                                            rowConfigDev["VAL_MIN"] = rDIV["Valore"];
                                        }
                                    }
                                }
                                if (rowConfigDev[DETT_ID_OFFSET] != System.DBNull.Value)
                                {
                                    DataRow rDIV = dtIDValue.Rows.Find(new object[] { rowConfigDev[DETT_ID_OFFSET] });
                                    if (rDIV != null)
                                    {
                                        // The offset reference is remapped in the same way, with
                                        // VAL_OFFSET taking the mapped starting value when there
                                        // is one.
                                        rowConfigDev[DETT_ID_OFFSET] = rDIV["DettID"];
                                        if (rDIV["Valore"] != System.DBNull.Value)
                                        {
                                            rowConfigDev["VAL_OFFSET"] = rDIV["Valore"];
                                        }
                                    }
                                }
                                if (rowConfigDev[DETT_EVENT_FOR] != System.DBNull.Value)
                                {
                                    DataRow rDIV = dtIDValue.Rows.Find(new object[] { rowConfigDev[DETT_EVENT_FOR] });
                                    if (rDIV != null)
                                    {
                                        // For EVENT_FOR only the referenced ID is moved; no value
                                        // is copied.
                                        rowConfigDev[DETT_EVENT_FOR] = rDIV["DettID"];
                                    }
                                }
                                if (rowConfigDev[DETT_FORM_MAX] != System.DBNull.Value)
                                {
                                    String OldFormula = rowConfigDev[DETT_FORM_MAX].ToString();
                                    // The formula text is passed with the same mapping table to
                                    // Dati.Utilities.TraduciFormula and replaced by its result.
                                    // Null formulas are left untouched.
                                    rowConfigDev[DETT_FORM_MAX] = Dati.Utilities.TraduciFormula(OldFormula, dtIDValue);
                                }
                                if (rowConfigDev[DETT_FORM_MIN] != System.DBNull.Value)
                                {
                                    // The minimum formula goes through the same translation with
                                    // the same mapping table.
                                    String OldFormula = rowConfigDev[DETT_FORM_MIN].ToString();
                                    rowConfigDev[DETT_FORM_MIN] = Dati.Utilities.TraduciFormula(OldFormula, dtIDValue);
                                }
                            }
                            #endregion
                        }

                        //INSERIMENTO TPC

                        DataRow rTPC = dsTpc.Tables["ROW"].NewRow();
                        // Every new instrument gets a TPC ROW row, even when its module has
                        // HAVE_MOD "S" and no configuration rows were copied.
                        rTPC["TPC_ROW_ID"] = System.Guid.NewGuid();
                        rTPC["TPC_ID"] = tpc_id;
                        rTPC["IDDISPOSITIVO"] = idInstrument;
                        // POS is the row count before the add, so positions are zero-based and the
                        // new row goes last: with 3 existing rows it gets POS 3.
                        rTPC["POS"] = dsTpc.Tables["ROW"].Rows.Count;
                        rTPC["DESCRI"] = info.sName;
                        // The path joins node name, port and address with backslashes: node "N1",
                        // port "COM1" and address 5 give "N1\COM1\5".
                        rTPC["DispPath"] = sNomeNodo + "\\" + info.sPorta + "\\" + info.iAdd;
                        dsTpc.Tables["ROW"].Rows.Add(rTPC);

                        // The view selects this instrument's configuration rows that have a
                        // display number and sorts them by display number. It is empty when no
                        // parameters were copied, and in that case no DET rows are added.
                        DataView dv = new DataView(dsModuliConfiguratiSuNodo.Tables[DISP_TABCONFIG], "(IDDISPOSITIVO = '" + idInstrument + "') AND (NOT (DISPLAYNR IS NULL))", DETT_NRDISPLAY, DataViewRowState.CurrentRows);
                        int i = 0;
                        foreach (DataRowView rowview in dv)
                        {
                            DataRow rowOfDett = dsTpc.Tables["DET"].NewRow();
                            rowOfDett["TPC_ROW_ID"] = rTPC["TPC_ROW_ID"];
                            rowOfDett["MIS_ID"] = rowview["ID"];
                            // MIS_POS counts 0, 1, 2 in the view's sorted order, so display order
                            // decides each measure's position in the TPC row.
                            rowOfDett["MIS_POS"] = i;
                            rowOfDett["MIS_VISIBLE"] = true;
                            dsTpc.Tables["DET"].Rows.Add(rowOfDett);
                            i++;
                        }
                    }
                    #endregion

                    #region aggiornamento database
                    // Write phase. Every attempt sends all pending changes in one transaction, so
                    // either all five tables are updated or none of them is.
                    WTTransaction trans = null;
                    bool bTransaction = false;
                    int iTry = 0;
                    // The loop runs while iTry is at most 300, so there can be up to 301 attempts.
                    // If every attempt deadlocks, the pauses of about 2 seconds add up to roughly
                    // ten minutes.
                    const int MAXTRY = 300;
                    while (!bTransaction && iTry <= MAXTRY)
                    {
                        // Each attempt opens a new connection and a new transaction, and both are
                        // released in the finally block before the next attempt starts.
                        WTConnection connUpd = new WTConnection(_sConn);
                        if (connUpd.State != ConnectionState.Open)
                            connUpd.Open();
                        trans = connUpd.BeginTrans();
                        try
                        {

                            // All five adapters are bound to the current attempt's connection and
                            // transaction, so their commands take part in the same commit or
                            // rollback.
                            ada.SetConnection(connUpd);
                            adaDett.SetConnection(connUpd);
                            daDet.SetConnection(connUpd);
                            daRow.SetConnection(connUpd);
                            daHead.SetConnection(connUpd);
                            ada.SetTransaction(trans);
                            adaDett.SetTransaction(trans);
                            daDet.SetTransaction(trans);
                            daRow.SetTransaction(trans);
                            daHead.SetTransaction(trans);

                            // Copy keeps the row states, and the original tables stay Added or
                            // Modified, so a retry sends the same changes again. Device rows go
                            // first, then configuration rows that carry IDDISPOSITIVO, then the
                            // TPC head, rows and detail rows that carry TPC_ROW_ID.
                            ada.update(dsModuliConfiguratiSuNodo.Tables[DISP_TABDETTAGLIO].Copy());
                            adaDett.update(dsModuliConfiguratiSuNodo.Tables[DISP_TABCONFIG].Copy());
                            daHead.update(dsTpc.Tables["HEAD"].Copy());
                            daRow.update(dsTpc.Tables["ROW"].Copy());
                            daDet.update(dsTpc.Tables["DET"].Copy());

                            // The commit runs only after all five updates succeed, and
                            // bTransaction is what ends the loop.
                            trans.Commit();
                            bTransaction = true;
                        }
                        catch (SqlException ex)
                        {
                            if (trans != null)
                                trans.Rollback();
                            // only a deadlock clears on its own; any other SQL error is not tried again
                            if (ex.Number != 1205) iTry = MAXTRY;
                            // The AutoResetEvent is never signalled, so WaitOne is simply a timed
                            // pause of 2 seconds and 10 milliseconds before the next attempt.
                            if (iTry < MAXTRY)
                            {
                                AutoResetEvent waitHandle1 = new AutoResetEvent(false);
                                TimeSpan interval1 = new TimeSpan(0, 0, 0, 2, 10);
                                waitHandle1.WaitOne(interval1, false);
                                waitHandle1.Close();
                                iTry++;
                            }
                            else
                                iTry++;
                        }
                        catch (DBConcurrencyException)
                        {
                            // A DBConcurrencyException, raised when an update or delete affects no
                            // rows, is retried after the same pause as a deadlock.
                            if (trans != null)
                                trans.Rollback();
                            if (iTry < MAXTRY)
                            {
                                AutoResetEvent waitHandle1 = new AutoResetEvent(false);
                                TimeSpan interval1 = new TimeSpan(0, 0, 0, 2, 10);
                                waitHandle1.WaitOne(interval1, false);
                                waitHandle1.Close();
                                iTry++;
                            }
                            else
                                iTry++;
                        }
                        catch (Exception)
                        {
                            if (trans != null)
                                trans.Rollback();
                            // a non-SQL error does not clear on its own, so no further attempt is made
                            iTry = MAXTRY;
                            if (iTry < MAXTRY)
                            {
                                AutoResetEvent waitHandle1 = new AutoResetEvent(false);
                                TimeSpan interval1 = new TimeSpan(0, 0, 0, 2, 10);
                                waitHandle1.WaitOne(interval1, false);
                                waitHandle1.Close();
                                iTry++;
                            }
                            else
                                iTry++;
                        }
                        finally
                        {
                            // The finally block runs after every attempt. bRet copies
                            // bTransaction, so after the loop it shows whether the last attempt
                            // committed.
                            trans.Dispose();
                            trans = null;
                            if (connUpd.State == ConnectionState.Open)
                                connUpd.Close();
                            connUpd.Dispose();
                            connUpd = null;
                            bRet = bTransaction;
                        }

                    }
                    #endregion
                }
            }
            catch (Exception e1)
            {
                // Any exception that escapes the inner handlers, such as one raised while the rows
                // are built in memory, makes the method return false without writing.
                string sEsc = e1.Message;
                bRet = false;
            }

            return bRet;
        }
	}
}
