/*
 * Disables and adds monitoring devices for one node and saves every change in a single
 * transaction. AggiornaDispositivi first loads the node's device rows and their detail rows into a
 * DataSet, then loads the module templates and the display layout tables, and closes that
 * connection before editing anything in memory. Each new instrument gets a device row, detail rows
 * copied from its module's template measures with their cross-references remapped to the new IDs,
 * and a layout row with one entry per displayed measure. The adapters are then bound to a fresh
 * connection and transaction, which is retried after a deadlock or a concurrency error; the method
 * returns true only if the commit succeeds.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using DBLibrary.Connessione;
using static DBLibrary.Dati.Utilities;

namespace DBLibrary.Dati
{
    //-------------------------------------------------------------------------
    public partial class dtDispositivo
    {
        /// <summary>
        /// Returns false if loading fails, if any step that builds rows in memory throws, or if
        /// every save attempt fails. dispToDisable must hold strings and moduleToAdd must hold
        /// InfoNewInstrument items; any other element type throws when it is cast, and the outer
        /// catch turns that into false.
        /// </summary>
        public bool AggiornaDispositivi(Guid idNodo, string sNomeNodo, bool alnotiaMon, ArrayList dispToDisable, ArrayList moduleToAdd)
        {
            WTDataAdapter da0;
            WTDataAdapter da1;
            // These stay null until dtTPC.Load fills them through its ref parameters. The save
            // step calls SetConnection and update on all three, so they must be set by then.
            WTDataAdapter daTPCDetail = null;
            WTDataAdapter daTPCRow = null;
            WTDataAdapter daTPCHead = null;

            DataTable dtElencoModuli = new DataTable();
            DataTable dtModuliConf = new DataTable();

            DataSet ds = new DataSet();
            string sLog = String.Empty;

            // Carries the load result into the editing step and then the save result out of the
            // method. Any path that throws ends with it set to false.
            bool bReturn = false;
            
            try
            {
                DataSet dsTPC = new DataSet();

                WTConnection conn = new WTConnection(_sConn);
                // Reads every device of the node. The update step writes back both these rows and
                // the new rows added to the same table.
                da0 = new WTDataAdapter("SELECT * FROM DISPOSITIVI_CORRENTI WHERE IDNODO = '" + idNodo.ToString() + "'", conn);
                // Reads the detail rows of every device on the node. This is the table the new
                // instrument measures are appended to.
                da1 = new WTDataAdapter("SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.* FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO  WHERE IDNODO = '" + idNodo.ToString() + "'", conn);
                try
                {
                    //-----------CARICO LA STRUTTURA DELLE TABELLE DISPOSITIVI E DETTAGLIO, insieme ai comandi di aggiornamento, insert ed update
                    if (conn.State != System.Data.ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    //-------------
                    string sSQL = INS_DISP;
                    //----------------------
                    //Inizio parte relativa all'aggiornamento
                    //----------------------   
                    WTCommand oINS0 = new WTCommand(sSQL, conn);
                    // Each parameter's last argument names the DataRow column the adapter reads
                    // when it inserts an added device row, so a new column must be set on oNewRowD
                    // below before it can be saved.
                    oINS0.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    oINS0.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    oINS0.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    oINS0.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                    oINS0.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    oINS0.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    oINS0.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    oINS0.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    oINS0.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    oINS0.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    oINS0.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    oINS0.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    oINS0.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                    oINS0.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    oINS0.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    oINS0.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    oINS0.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    oINS0.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    oINS0.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    oINS0.AddParameter("@HAVE_MOD", SqlDbType.VarChar, 1, DISP_HAVE_MOD);
                    oINS0.AddParameter("@MODPOS_CODCOM", SqlDbType.VarChar, 10, DISP_MODPOS_CODCOM);
                    oINS0.AddParameter("@MODPOS_TIPOAPP", SqlDbType.Int, 4, DISP_MODPOS_TIPOAPP);
                    oINS0.AddParameter("@MODPOS_INIZIO", SqlDbType.Int, 4, DISP_MODPOS_INIZIO);
                    oINS0.AddParameter("@ORA_COMCOM_LETT", SqlDbType.VarChar, 10, DISP_ORA_LETT_CODCOM);
                    oINS0.AddParameter("@ORA_CODCOM_IMP", SqlDbType.VarChar, 10, DISP_ORA_CONFIG_CODCOM);
                    oINS0.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    oINS0.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    oINS0.AddParameter("@MODBUS_ABILITATO", SqlDbType.VarChar, 1, DISP_MODBUS_ABILITATO);
                    oINS0.AddParameter("@MODBUS_TCPIP", SqlDbType.VarChar, 1, DISP_MODBUS_TCPIP);
                    oINS0.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                    da0.SetInsertCommand(oINS0);
                    //-------------
                    sSQL = UPD_DISP;
                    WTCommand oUPD0 = new WTCommand(sSQL, conn);

                    // The update command mirrors the insert but drops the Modbus, MODPOS and
                    // time-code columns and adds @VAL_MOD, so those fields are sent only when a
                    // row is first inserted.
                    oUPD0.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    oUPD0.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                    oUPD0.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                    oUPD0.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                    oUPD0.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                    oUPD0.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                    oUPD0.AddParameter("@NOTE", SqlDbType.VarChar, 2500, DISP_NOTE);
                    oUPD0.AddParameter("@ABILITATO", SqlDbType.VarChar, 1, DISP_ABILITATO);
                    oUPD0.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    oUPD0.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    oUPD0.AddParameter("@UTENTE", SqlDbType.UniqueIdentifier, 16, DISP_USER);
                    oUPD0.AddParameter("@MONITORAGGIO", SqlDbType.VarChar, 1, DISP_MON);
                    oUPD0.AddParameter("@DATA_STATO", SqlDbType.DateTime, 8, DISP_DATASTATO);
                    oUPD0.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    oUPD0.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");
                    oUPD0.AddParameter("@IS_IO", SqlDbType.VarChar, 1, DISP_IO);
                    oUPD0.AddParameter("@IS_SETUP", SqlDbType.VarChar, 1, DISP_SETUP);
                    oUPD0.AddParameter("@VALSONDA_4", SqlDbType.Float, 8, DISP_4);
                    oUPD0.AddParameter("@VALSONDA_200", SqlDbType.Float, 8, DISP_200);
                    oUPD0.AddParameter("@VAL_MOD", SqlDbType.Int, 4, DISP_VAL_MOD);
                    oUPD0.AddParameter("@HACCP_CONSENTITO", SqlDbType.VarChar, 1, "HACCP_CONSENTITO");
                    oUPD0.AddParameter("@HACCP_ABILITATO", SqlDbType.VarChar, 1, "HACCP_ABILITATO");
                    oUPD0.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.VarChar, 1, "EXTRAINFOMAIL_ABILITATO");
                    da0.SetUpdateCommand(oUPD0);
                    //-------------
                    sSQL = INS_CONF;
                    WTCommand oINS1 = new WTCommand(sSQL, conn);

                    // Insert for new detail rows. It carries the full set of template fields,
                    // including the remapped limit, offset, event and formula references.
                    oINS1.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, "ID");
                    oINS1.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    oINS1.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    oINS1.AddParameter("@IDDESCRI", SqlDbType.UniqueIdentifier, 16, "IDDESCRI");
                    oINS1.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    oINS1.AddParameter("@IMPOSTAZIONI", SqlDbType.Char, 1, DETT_IMPOSTAZIONI);
                    oINS1.AddParameter("@FROMSTRUM", SqlDbType.Char, 1, DETT_FROMSTRUM);
                    oINS1.AddParameter("@TOSTRUM", SqlDbType.Char, 1, DETT_TOSTRUM);
                    oINS1.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    oINS1.AddParameter("@UDM", SqlDbType.VarChar, 20, DETT_UDM);
                    oINS1.AddParameter("@VISUALIZZA", SqlDbType.Char, 1, DETT_VISUALIZZA);
                    oINS1.AddParameter("@SALVA", SqlDbType.Char, 1, DETT_SALVA);
                    oINS1.AddParameter("@PRINCIPALE", SqlDbType.Char, 1, DETT_PRINCIPALE);
                    oINS1.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    oINS1.AddParameter("@ID_MAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    oINS1.AddParameter("@ID_MIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    oINS1.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    oINS1.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    oINS1.AddParameter("@ID_OFFSET", SqlDbType.UniqueIdentifier, 16, DETT_ID_OFFSET);
                    oINS1.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    oINS1.AddParameter("@ID_RITARDOALLARME", SqlDbType.UniqueIdentifier, 16, DETT_IDRITARDO_ALLARME);
                    oINS1.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    oINS1.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    oINS1.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                    oINS1.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                    oINS1.AddParameter("@TIMER", SqlDbType.Int, 4, "TIMER");

                    oINS1.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    oINS1.AddParameter("@INVERTI", SqlDbType.Bit, 1, DETT_INVERTI);
                    oINS1.AddParameter("@ORDINE_VIS", SqlDbType.SmallInt, 2, DETT_NRORDER);
                    oINS1.AddParameter("@AUT_CICLI", SqlDbType.Bit, 1, DETT_AUTOCICLO);
                    oINS1.AddParameter("@DISPLAYNR", SqlDbType.SmallInt, 2, DETT_NRDISPLAY);
                    oINS1.AddParameter("@ICONANR", SqlDbType.SmallInt, 2, DETT_NRICONA);
                    oINS1.AddParameter("@ICONATPCNR", SqlDbType.SmallInt, 2, DETT_NRICONATPC);
                    oINS1.AddParameter("@EVENTO_PER", SqlDbType.UniqueIdentifier, 16, DETT_EVENT_FOR);
                    oINS1.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    oINS1.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    oINS1.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    oINS1.AddParameter("@SALVA_LOG", SqlDbType.VarChar, 1, DETT_SALVALOG);
                    oINS1.AddParameter("@ICONAPR", SqlDbType.VarChar, 1, DETT_PRIORITA_ICONA);
                    oINS1.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    oINS1.AddParameter("@HACCP_CONSENTITO", SqlDbType.Char, 1, "HACCP_CONSENTITO");
                    oINS1.AddParameter("@AS_ALARM", SqlDbType.Char, 1, DETT_AS_ALARM);
                    oINS1.AddParameter("@CAN_CUSTOM_DESCRI", SqlDbType.Char, 1, DETT_CAN_DESCRI_CUSTOM);

                    oINS1.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                    da1.SetInsertCommand(oINS1);
                    //-------------
                    sSQL = UPD_CONF;
                    WTCommand oUPD1 = new WTCommand(sSQL, conn);

                    // On update, an existing detail row sends only these values. The row is
                    // identified by @IDDISP and @IDVAR, and there is no @ID parameter.
                    oUPD1.AddParameter("@NOME", SqlDbType.VarChar, 100, "NOME");
                    oUPD1.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    oUPD1.AddParameter("@VAL_MIN", SqlDbType.Float, 8, "VAL_MIN");
                    oUPD1.AddParameter("@VAL_MAX", SqlDbType.Float, 8, "VAL_MAX");
                    oUPD1.AddParameter("@VAL_OFFSET", SqlDbType.Float, 8, "VAL_OFFSET");
                    oUPD1.AddParameter("@VALORE", SqlDbType.Float, 8, "VALORE");
                    oUPD1.AddParameter("@RITARDO_ALLARME", SqlDbType.Int, 4, "RITARDO_ALLARME");
                    oUPD1.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                    oUPD1.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    oUPD1.AddParameter("@SHARED_DATA", SqlDbType.Bit, 1, DETT_SHDATA);
                    oUPD1.AddParameter("@HACCP_ABILITATO", SqlDbType.Bit, 1, "HACCP_ABILITATO");
                    oUPD1.AddParameter("@CUSTOM_DESCRI", SqlDbType.VarChar, 500, DETT_DESCRI_CUSTOM);

                    oUPD1.AddParameter("@EXTRAINFOMAIL_ABILITATO", SqlDbType.Bit, 1, "EXTRAINFOMAIL_ABILITATO");
                    da1.SetUpdateCommand(oUPD1);
                    //-------------------
                    
                    da0.Fill(ds, DISP_TABDETTAGLIO);
                    // The PrimaryKey is set after Fill so that Rows.Find can look up a device by
                    // its ID in the disable loop.
                    da1.Fill(ds, DISP_TABCONFIG);

                    ds.Tables[DISP_TABDETTAGLIO].PrimaryKey = new DataColumn[] { ds.Tables[DISP_TABDETTAGLIO].Columns["IDDISPOSITIVO"] };

                    //------------------------  
                    bReturn = dtModuli.CaricaModuli(_sConn, false, false, ref dtElencoModuli, ref dtModuliConf);
                    // Combined with the module-load result, so editing goes ahead only when both
                    // loads succeed. The string it returns through sLog is used below as TPC_ID for
                    // the new layout rows.
                    bReturn = dtTPC.Load(_sConn, ref sLog, ref dsTPC, ref daTPCHead, ref daTPCRow, ref daTPCDetail, _sLingua) && bReturn;
                }
                catch
                {
                    // If any load step fails, nothing is edited or saved and the method returns
                    // false.
                    bReturn = false;
                }
                finally
                {                   
                    // The connection is released before editing. The adapters keep their commands
                    // until the save step rebinds them to connSave.
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }

                    conn.Dispose();
                    conn = null;
                }

                if (bReturn)
                {
                    foreach (string sDisp in dispToDisable)
                    {
                        // An ID that does not belong to this node is skipped. A found row stays in
                        // the table with its enabled flag changed to "N", so da0 sends it through
                        // the update command.
                        DataRow rDisp = ds.Tables[DISP_TABDETTAGLIO].Rows.Find(sDisp);
                        if (rDisp != null)
                        {
                            rDisp[DISP_ABILITATO] = "N";
                        }
                    }

                    foreach (InfoNewInstrument iNI in moduleToAdd)
                    {

                        // This ID links everything created for one instrument: the device row,
                        // each of its detail rows, the view filter and the layout row.
                        Guid id = Guid.NewGuid();
                        //--------- Nuovi settaggi
                        bool bIsMod = false;
                        bool bIsModTCP = false;
                        //---------
                        DataRow rowModulo = dtElencoModuli.Select("IDMODULO = '" + iNI.idModule.ToString() + "'")[0];

                        DataRow oNewRowD = ds.Tables[DISP_TABDETTAGLIO].NewRow();
                        oNewRowD["IDDISPOSITIVO"] = id;
                        // The row is added to the table before its fields are set, so it enters as
                        // Added with DBNull in every column that is not assigned afterwards.
                        ds.Tables[DISP_TABDETTAGLIO].Rows.Add(oNewRowD);

                        oNewRowD[DISP_IO] = ((iNI.bIsIO) ? "S" : "N");
                        oNewRowD["IDMODULO"] = iNI.idModule;
                        oNewRowD["IDNODO"] = idNodo;
                        oNewRowD["PORTA"] = iNI.sPorta;
                        oNewRowD["INDIRIZZO_NR"] = iNI.iAdd;
                        oNewRowD["DESCRI"] = iNI.sName;
                        oNewRowD[DISP_ABILITATO] = "S";
                        oNewRowD[DISP_MON] = ((alnotiaMon) ? "S" : "N");
                        oNewRowD[DISP_NOTE] = String.Empty;
                        oNewRowD["RITARDO_ALLARME"] = iNI.iRitardoNoLink;


                        // STATO is set to "10" only when alnotiaMon is true. Otherwise it stays
                        // DBNull.
                        if (alnotiaMon)
                        {
                            oNewRowD["STATO"] = "10";
                        }

                        oNewRowD["TIMER"] = 0;
                        oNewRowD["HACCP_ABILITATO"] = "N";
                        //----------
                        oNewRowD[DISP_MODBUS_ABILITATO] = ((bIsMod) ? "S" : "N");
                        oNewRowD[DISP_MODBUS_TCPIP] = ((bIsModTCP) ? "S" : "N");
                        // Both time codes are copied whenever the reading code is present. If the
                        // configured code is DBNull, its ToString yields an empty string, so "" is
                        // stored rather than null.
                        if (rowModulo[DISP_ORA_LETT_CODCOM] != DBNull.Value)
                        {
                            oNewRowD[DISP_ORA_LETT_CODCOM] = rowModulo[DISP_ORA_LETT_CODCOM].ToString();
                            oNewRowD[DISP_ORA_CONFIG_CODCOM] = rowModulo[DISP_ORA_CONFIG_CODCOM].ToString();
                        }


                        if (rowModulo[DISP_HAVE_MOD] != DBNull.Value)
                        {
                            oNewRowD[DISP_HAVE_MOD] = rowModulo[DISP_HAVE_MOD].ToString();
                        }
                        else
                        {
                            oNewRowD[DISP_HAVE_MOD] = "N";
                        }


                        // The three position fields are copied as strings only when the code
                        // column is set, and stay DBNull otherwise.
                        if (rowModulo[DISP_MODPOS_CODCOM] != DBNull.Value)
                        {
                            oNewRowD[DISP_MODPOS_CODCOM] = rowModulo[DISP_MODPOS_CODCOM].ToString();
                            oNewRowD[DISP_MODPOS_TIPOAPP] = rowModulo[DISP_MODPOS_TIPOAPP].ToString();
                            oNewRowD[DISP_MODPOS_INIZIO] = rowModulo[DISP_MODPOS_INIZIO].ToString();
                        }
                        //---------------
                        if (rowModulo["HACCP_CONSENTITO"] != DBNull.Value)
                        {
                            oNewRowD["HACCP_CONSENTITO"] = rowModulo["HACCP_CONSENTITO"].ToString();
                        }
                        else
                        {
                            oNewRowD["HACCP_CONSENTITO"] = "N";
                        }
                        oNewRowD["HACCP_ABILITATO"] = "N";
                        //---------------

                        if (rowModulo[DISP_HAVE_MOD].ToString() != "S")
                        {
                            // Selects every template measure of the module. These are the source
                            // rows for the new detail rows.
                            DataRow[] dtRows = dtModuliConf.Select("IDMODULO ='" + iNI.idModule.ToString() + "'");

                            DataTable oTransDT = new DataTable();
                            oTransDT.Columns.Add("ModuloID", typeof(Guid));
                            oTransDT.Columns.Add("DettID", typeof(Guid));
                            oTransDT.Columns.Add("Valore", typeof(double));
                            // Maps each template measure ID to the new detail ID and its starting
                            // value. Because ModuloID is the key, two template rows with the same
                            // ID would throw on Rows.Add.
                            oTransDT.PrimaryKey = new DataColumn[] { oTransDT.Columns["ModuloID"] };

                            bool bAdd = false;
                            foreach (DataRow drMD in dtRows)
                            {
                                // When bIsMod is set, a measure is kept only if PROTOCOL contains
                                // "M". Otherwise it is kept when PROTOCOL is null, empty or
                                // contains "T". For example, "MT" passes both filters, while "M"
                                // passes only the first.
                                if (bIsMod)
                                {
                                    bAdd = (drMD["PROTOCOL"] != System.DBNull.Value && !String.IsNullOrEmpty(drMD["PROTOCOL"].ToString()) && drMD["PROTOCOL"].ToString().Contains("M"));
                                }
                                else
                                {
                                    bAdd = (drMD["PROTOCOL"] == System.DBNull.Value || String.IsNullOrEmpty(drMD["PROTOCOL"].ToString()) || drMD["PROTOCOL"].ToString().Contains("T"));
                                }


                                if (bAdd)
                                {
                                    DataRow oNewRowC = ds.Tables[DISP_TABCONFIG].NewRow();
                                    oNewRowC["ID"] = Guid.NewGuid();
                                    oNewRowC["NOME"] = drMD["NOME"];
                                    oNewRowC["IDDISPOSITIVO"] = id;
                                    oNewRowC["IDDESCRI"] = drMD["IDDESCRI"];
                                    oNewRowC[DETT_TIPO] = drMD[DETT_TIPO];
                                    oNewRowC[DETT_FROMSTRUM] = drMD[DETT_FROMSTRUM];
                                    // When bIsMod is false, the template's settings and
                                    // write-to-instrument flags are copied as they are. In the
                                    // other branch both flags are derived from MODBUS_RW.
                                    if (!bIsMod)
                                    {
                                        oNewRowC[DETT_IMPOSTAZIONI] = drMD[DETT_IMPOSTAZIONI];
                                        oNewRowC[DETT_TOSTRUM] = drMD[DETT_TOSTRUM];
                                    }
                                    else
                                    {
                                        // Both flags become "S" only when MODBUS_RW is non-null,
                                        // non-empty and contains "W". For example, "RW" gives "S"
                                        // and "R" gives "N".
                                        if (!(System.DBNull.Value.Equals(drMD["MODBUS_RW"]) || String.IsNullOrEmpty(drMD["MODBUS_RW"].ToString()) || (!drMD["MODBUS_RW"].ToString().Contains("W"))))
                                        {
                                            oNewRowC[DETT_IMPOSTAZIONI] = "S";
                                            oNewRowC[DETT_TOSTRUM] = "S";
                                        }
                                        else
                                        {
                                            oNewRowC[DETT_IMPOSTAZIONI] = "N";
                                            oNewRowC[DETT_TOSTRUM] = "N";
                                        }
                                    }
                                    oNewRowC[DETT_IDVAR] = drMD[DETT_IDVAR];
                                    oNewRowC[DETT_UDM] = drMD[DETT_UDM];
                                    oNewRowC[DETT_DECIMALI] = drMD[DETT_DECIMALI];
                                    oNewRowC[DETT_VISUALIZZA] = drMD[DETT_VISUALIZZA];
                                    oNewRowC[DETT_SALVA] = drMD[DETT_SALVA];
                                    oNewRowC[DETT_PRINCIPALE] = drMD[DETT_PRINCIPALE];
                                    // The new measure's current value starts at the template
                                    // default. The same value is recorded in oTransDT and can
                                    // later be copied into the limits of linked measures.
                                    oNewRowC["VALORE"] = drMD["VAL_DEFAULT"];
                                    oNewRowC[DETT_ID_MAX] = drMD[DETT_ID_MAX];
                                    oNewRowC[DETT_ID_MIN] = drMD[DETT_ID_MIN];
                                    oNewRowC["VAL_MAX"] = drMD["VAL_MAX"];
                                    oNewRowC["VAL_MIN"] = drMD["VAL_MIN"];
                                    if (!bIsMod)
                                    {
                                        // Offset reference and value are copied only when bIsMod
                                        // is false. Otherwise they stay DBNull, and the offset
                                        // remap below skips them.
                                        oNewRowC[DETT_ID_OFFSET] = drMD[DETT_ID_OFFSET];
                                        oNewRowC["VAL_OFFSET"] = drMD["VAL_OFFSET"];
                                    }
                                    // A set template delay is copied. If it is null, the delay
                                    // becomes 0 when the measure has type "A" or any min/max
                                    // reference or value. Otherwise it stays DBNull. For example,
                                    // a null delay with VAL_MAX = 50 gives 0, while a null delay
                                    // with no type "A" and no limits stays null.
                                    oNewRowC["RITARDO_ALLARME"] = (drMD["RITARDO_ALLARME"] != DBNull.Value ? drMD["RITARDO_ALLARME"] : (drMD[DETT_TIPO].ToString() == "A" || drMD[DETT_ID_MIN] != System.DBNull.Value || drMD[DETT_ID_MAX] != System.DBNull.Value || drMD["VAL_MAX"] != DBNull.Value || drMD["VAL_MIN"] != DBNull.Value ? 0 : drMD["RITARDO_ALLARME"]));
                                    oNewRowC[DETT_IDRITARDO_ALLARME] = drMD[DETT_IDRITARDO_ALLARME];
                                    oNewRowC[DETT_STEP] = drMD[DETT_STEP];
                                    oNewRowC[DETT_INVERTI] = drMD[DETT_INVERTI];
                                    oNewRowC[DETT_NRORDER] = drMD[DETT_NRORDER];
                                    oNewRowC[DETT_AUTOCICLO] = drMD[DETT_AUTOCICLO];
                                    oNewRowC[DETT_NRDISPLAY] = drMD[DETT_NRDISPLAY];
                                    oNewRowC[DETT_NRICONA] = drMD[DETT_NRICONA];
                                    oNewRowC[DETT_NRICONATPC] = drMD[DETT_NRICONATPC];
                                    oNewRowC[DETT_PRIORITA_ICONA] = drMD[DETT_PRIORITA_ICONA];
                                    oNewRowC[DETT_EVENT_FOR] = drMD[DETT_EVENT_FOR];
                                    // Every new measure starts with shared data off, whatever the
                                    // template says.
                                    oNewRowC[DETT_SHDATA] = false;
                                    oNewRowC[DETT_FORM_MAX] = drMD[DETT_FORM_MAX];
                                    oNewRowC[DETT_FORM_MIN] = drMD[DETT_FORM_MIN];
                                    oNewRowC[DETT_SALVALOG] = drMD[DETT_SALVALOG];

                                    oNewRowC["HACCP_CONSENTITO"] = drMD["HACCP_CONSENTITO"];
                                    // Stored as a boolean that is true only when HACCP_DEFAULT is
                                    // exactly "S".
                                    oNewRowC["HACCP_ABILITATO"] = (drMD["HACCP_DEFAULT"].ToString() == "S");

                                    oNewRowC[DETT_AS_ALARM] = drMD[DETT_AS_ALARM];
                                    oNewRowC[DETT_CAN_DESCRI_CUSTOM] = drMD[DETT_CAN_DESCRI_CUSTOM];

                                    ds.Tables[DISP_TABCONFIG].Rows.Add(oNewRowC);

                                    // Records the template-ID to new-ID pair so that references
                                    // between measures of the same module can be redirected to the
                                    // new copies.
                                    DataRow dr = oTransDT.NewRow();
                                    dr["ModuloID"] = drMD["ID"];
                                    dr["DettID"] = oNewRowC["ID"];
                                    dr["Valore"] = oNewRowC["VALORE"];
                                    oTransDT.Rows.Add(dr);
                                }
                            }

                            //Faccio riferimento ai Table Variables di Modulo
                            foreach (DataRow dr in ds.Tables[DISP_TABCONFIG].Rows)
                            {
                                if (dr[DETT_ID_MAX] != DBNull.Value)
                                {
                                    // For example, if a new measure's max reference holds template
                                    // ID T1, and T1 was copied to new ID D1 with value 30, the
                                    // reference becomes D1 and VAL_MAX becomes 30. If T1's value
                                    // is null, VAL_MAX keeps its template value.
                                    DataRow drFound = oTransDT.Rows.Find(dr[DETT_ID_MAX]);
                                    if (drFound != null)
                                    {
                                        dr[DETT_ID_MAX] = drFound["DettID"];
                                        if (drFound["Valore"] != DBNull.Value)
                                        {
                                            dr["VAL_MAX"] = drFound["Valore"];
                                        }
                                    }
                                }
                                if (dr[DETT_ID_MIN] != DBNull.Value)
                                {
                                    DataRow drFound = oTransDT.Rows.Find(dr[DETT_ID_MIN]);
                                    if (drFound != null)
                                    {
                                        dr[DETT_ID_MIN] = drFound["DettID"];
                                        if (drFound["Valore"] != DBNull.Value)
                                        {
                                            dr["VAL_MIN"] = drFound["Valore"];
                                        }
                                    }
                                }
                                if (dr[DETT_ID_OFFSET] != DBNull.Value)
                                {
                                    DataRow drFound = oTransDT.Rows.Find(dr[DETT_ID_OFFSET]);
                                    if (drFound != null)
                                    {
                                        dr[DETT_ID_OFFSET] = drFound["DettID"];
                                        if (drFound["Valore"] != DBNull.Value)
                                        {
                                            dr["VAL_OFFSET"] = drFound["Valore"];
                                        }
                                    }
                                }
                                // Event references are remapped in the same way, but no value is
                                // copied for them.
                                if (dr[DETT_EVENT_FOR] != DBNull.Value)
                                {
                                    DataRow drFound = oTransDT.Rows.Find(dr[DETT_EVENT_FOR]);
                                    if (drFound != null)
                                    {
                                        dr[DETT_EVENT_FOR] = drFound["DettID"];
                                    }
                                }
                                if (dr[DETT_FORM_MAX] != DBNull.Value)
                                {
                                    string sLocShrt = dr[DETT_FORM_MAX].ToString();
                                    // Template references inside the formula are translated with
                                    // the same map, so the formula points at this instrument's
                                    // measures.
                                    dr[DETT_FORM_MAX] = TraduciFormula(sLocShrt, oTransDT);
                                }
                                if (dr[DETT_FORM_MIN] != DBNull.Value)
                                {
                                    string sLocShrt = dr[DETT_FORM_MIN].ToString();
                                    dr[DETT_FORM_MIN] = TraduciFormula(sLocShrt, oTransDT);
                                }
                            }
                        }

                        // Adds the instrument to the layout under the TPC_ID returned by
                        // dtTPC.Load.
                        DataRow rRowTPC = dsTPC.Tables["ROW"].NewRow();
                        rRowTPC["TPC_ROW_ID"] = Guid.NewGuid();
                        rRowTPC["TPC_ID"] = sLog;
                        rRowTPC["IDDISPOSITIVO"] = id;
                        // The position is the number of rows already in the table before this one
                        // is added. Three existing rows give POS 3, and instruments added in the
                        // same call take consecutive positions.
                        rRowTPC["POS"] = dsTPC.Tables["ROW"].Rows.Count;
                        rRowTPC["DESCRI"] = iNI.sName;
                        // Builds the device path as node, port and address joined by backslashes.
                        // For example, node "N1", port "COM2" and address 5 give "N1\COM2\5".
                        rRowTPC["DispPath"] = sNomeNodo + "\\" + iNI.sPorta + "\\" + iNI.iAdd.ToString();
                        dsTPC.Tables["ROW"].Rows.Add(rRowTPC);

                        // Lists only this instrument's measures that have a display number, sorted
                        // by DETT_NRDISPLAY. Measures without a display number get no layout
                        // entry.
                        DataView dv = new DataView(ds.Tables[DISP_TABCONFIG], "(IDDISPOSITIVO = '" + id + "') AND (NOT (DISPLAYNR IS NULL))", DETT_NRDISPLAY, DataViewRowState.CurrentRows);
                        int iPos = 0;
                        foreach (DataRowView drv in dv)
                        {
                            DataRow drDet = dsTPC.Tables["DET"].NewRow();
                            drDet["TPC_ROW_ID"] = rRowTPC["TPC_ROW_ID"];
                            drDet["MIS_ID"] = drv["ID"];
                            // Positions are zero-based and follow the sorted view. Three displayed
                            // measures get MIS_POS 0, 1 and 2, each visible.
                            drDet["MIS_POS"] = iPos;
                            drDet["MIS_VISIBLE"] = true;
                            dsTPC.Tables["DET"].Rows.Add(drDet);
                            iPos++;
                        }
                    }
                    //-------------------------
                    //-------- Aggiornamento
                    //-------------------------
                    WTTransaction oTrans = null;
                    bool bSaved = false;
                    int iRetry = 0;
                    // Allows up to 301 attempts: iRetry runs from 0 to 300, and the loop ends when
                    // a commit succeeds or iRetry reaches 301.
                    while (!bSaved && iRetry <= 300)
                    {
                        //Creo la connessione
                        WTConnection connSave = new WTConnection(_sConn);
                        if (connSave.State != System.Data.ConnectionState.Open)
                        {
                            // Opening the connection or starting the transaction happens outside
                            // the inner try. An exception there is not retried; it goes to the
                            // outer catch, which returns false.
                            connSave.Open();
                        }
                        //-----------------
                        //Creo la Transazione
                        oTrans = connSave.BeginTrans();
                        //-----------------
                        try
                        {
                            //------- Setto le transazioni de i comandi inDB
                            da0.SetConnection(connSave);
                            da1.SetConnection(connSave);
                            daTPCDetail.SetConnection(connSave);
                            daTPCRow.SetConnection(connSave);
                            daTPCHead.SetConnection(connSave);

                            da0.SetTransaction(oTrans);
                            da1.SetTransaction(oTrans);
                            daTPCDetail.SetTransaction(oTrans);
                            daTPCRow.SetTransaction(oTrans);
                            daTPCHead.SetTransaction(oTrans);
                            //--------Salvo le modifiche alle Tabelle
                            DataSet dsTry = ds.Copy();
                            DataSet dsTPCTry = dsTPC.Copy();
                            da0.update(dsTry.Tables[DISP_TABDETTAGLIO]);
                            da1.update(dsTry.Tables[DISP_TABCONFIG]);
                            daTPCHead.update(dsTPCTry.Tables["HEAD"]);
                            daTPCRow.update(dsTPCTry.Tables["ROW"]);
                            daTPCDetail.update(dsTPCTry.Tables["DET"]);

                            oTrans.Commit();
                            bSaved = true;
                        }
                        catch (System.Data.SqlClient.SqlException ex)
                        {
                            // Each catch rolls back, waits while attempts remain, then counts the
                            // attempt.
                            if (oTrans != null)
                            {
                                oTrans.Rollback();
                            }
                            // only a deadlock clears on its own; any other SQL error is not tried again
                            if (ex.Number != 1205) iRetry = 300;
                            if (iRetry < 300)
                            {
                                // The event is never signalled, so WaitOne simply blocks for the
                                // full 2.01 seconds. After 300 failures this adds up to about 603
                                // seconds before the last attempt.
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                TimeSpan tsTime = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(tsTime, false);
                                oEvent.Close();
                                iRetry += 1;
                            }
                            else
                            {
                                // After the 301st failure there is no wait. The counter reaches
                                // 301, which ends the loop with bSaved still false.
                                iRetry += 1;
                            }
                        }
                        catch (System.Data.DBConcurrencyException)
                        {
                            if (oTrans != null)
                            {
                                oTrans.Rollback();
                            }
                            if (iRetry < 300)
                            {
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                TimeSpan tsTime = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(tsTime, false);
                                oEvent.Close();
                                iRetry += 1;
                            }
                            else
                            {
                                iRetry += 1;
                            }
                        }
                        catch (System.Exception)
                        {
                            if (oTrans != null)
                            {
                                oTrans.Rollback();
                            }
                            // a non-SQL error does not clear on its own, so no further attempt is made
                            iRetry = 300;
                            if (iRetry < 300)
                            {
                                AutoResetEvent oEvent = new AutoResetEvent(false);
                                TimeSpan tsTime = new TimeSpan(0, 0, 0, 2, 10);
                                oEvent.WaitOne(tsTime, false);
                                oEvent.Close();
                                iRetry += 1;
                            }
                            else
                            {
                                iRetry += 1;
                            }
                        }
                        finally
                        {
                            // The transaction and connection are released after every attempt,
                            // successful or not. Each retry therefore starts with a new
                            // connection.
                            if (oTrans != null) oTrans.Dispose();
                            oTrans = null;

                            if (connSave.State == System.Data.ConnectionState.Open)
                            {
                                connSave.Close();
                            }

                            connSave.Dispose();
                            connSave = null;
                            
                            // Set after each attempt, so the method returns the outcome of the
                            // last attempt.
                            bReturn = bSaved;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception message is read into a local and then discarded. The caller sees
                // only false.
                bReturn = false;
            }
            return bReturn;
        }
    }
}
