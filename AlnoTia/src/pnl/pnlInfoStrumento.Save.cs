/*
 * Saves the instrument edited in the panel and then refreshes the panel from the database.
 * Validation and a confirmation come first. The main row in _dtDispositivo.Strumento is then found
 * or created. For a new instrument the module's default variables are copied into
 * Strumento_Configurazione, and their cross-references are remapped through a temporary lookup
 * table. Form values and pending grid edits are written into the rows, and _dtDispositivo.Salva
 * persists everything. Only after a successful save are the grids reloaded, the explorer groups
 * shown or hidden, and listeners notified. Finally the edit flags are reset, so the panel is in
 * edit mode for the next save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;

using DBLibrary.Dati;
using DBLibrary.Connessione;

using AlnoTia.ctrl;

namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : wt_panel
    {
        #region Eventi della classe

        /// <summary>
        /// Runs the whole save in one pass. Every exception inside the try ends in the generic
        /// error box. Rows already added to the DataTables before the exception stay in memory;
        /// only the variables copied for a new instrument are dropped before a retry copies them.
        /// </summary>
        private void lblSave_Click(object sender, EventArgs e)
        {
            #region Verifiche critiche

            // Stops the save when VerificaCompilazione reports incomplete input; nothing has been
            // touched yet at this point.
            if (!VerificaCompilazione()) return;

            // Asks for confirmation whenever the enabled box is unchecked on an existing
            // instrument that is not an SD card, even if it was already disabled. Answering No
            // leaves everything unchanged.
            if (!_bNew && !wt_Abilitato.Checked && !_bIS_SDCard)
            {
                if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_Disabilita", "Check if there is a cycle running before disable the instrument. Proceed?"), "", MessageBoxButtons.YesNo) ==
                    System.Windows.Forms.DialogResult.No) return;
            }

            #endregion

            try
            {
                DataRow drNew = null;

                DataRow drStrum;

                // Exactly one row means an existing instrument, which is edited in place. With
                // zero rows, or more than one, a new row with a fresh Guid is created and added.
                if (_dtDispositivo.Strumento.Rows.Count == 1)
                {
                    drStrum = _dtDispositivo.Strumento.Rows[0];
                }
                else
                {
                    drStrum = _dtDispositivo.Strumento.NewRow();
                    drStrum["IDDISPOSITIVO"] = Guid.NewGuid();
                    _dtDispositivo.Strumento.Rows.Add(drStrum);
                }

                // Takes the instrument ID from the row only if none is known yet. Datalogger-only
                // mode keeps a numeric ID instead, parsed from the same IDDISPOSITIVO column.
                if (_ID == Guid.Empty && !OnlyDatalogger)
                    _ID = new Guid(drStrum["IDDISPOSITIVO"].ToString());
                else if (_IDSQLite == -1 && OnlyDatalogger)
                    _IDSQLite = Convert.ToInt64(drStrum["IDDISPOSITIVO"].ToString());

                if (_bNew)
                {
                    // Picks the template row of the module chosen in the combo. If the Select
                    // finds nothing, indexing [0] throws and the save ends in the generic error
                    // message.
                    drNew = wt_Modulo.DataSource.Select("IDMODULO = '" + wt_Modulo.SelectedValue.ToString() + "'")[0];

                    if (drNew["ORA_COMCOM_LETT"] != DBNull.Value)
                    {
                        drStrum["ORA_COMCOM_LETT"] = drNew["ORA_COMCOM_LETT"].ToString();
                        drStrum["ORA_CODCOM_IMP"] = drNew["ORA_CODCOM_IMP"].ToString();
                    }

                    // A missing HAVE_MOD is stored as N, so the row never keeps a null there.
                    if (drNew["HAVE_MOD"] != DBNull.Value)
                    {
                        drStrum["HAVE_MOD"] = drNew["HAVE_MOD"].ToString();
                    }
                    else
                    {
                        drStrum["HAVE_MOD"] = "N";
                    }

                    if (drNew["MODPOS_CODCOM"] != DBNull.Value)
                    {
                        drStrum["MODPOS_CODCOM"] = drNew["MODPOS_CODCOM"].ToString();
                        drStrum["MODPOS_TIPOAPP"] = drNew["MODPOS_TIPOAPP"].ToString();
                        drStrum["MODPOS_INIZIO"] = drNew["MODPOS_INIZIO"].ToString();
                    }

                    // Default variables are copied unless the module's HAVE_MOD is exactly S. A
                    // null HAVE_MOD converts to an empty string, so it also triggers the copy.
                    if (drNew["HAVE_MOD"].ToString() != "S")
                    {
                        //
                        // Assegna le variabili predefinite allo strumento
                        //
                        dtModuli dtModulo = new dtModuli(_conn);
                        DataTable dtDetRel = dtModulo.DaiDettagli((Guid)wt_Modulo.SelectedValue);
                        // Lookup table that maps each template detail ID to the ID of the
                        // configuration row created from it, together with that row's default
                        // value. The later passes use it to rewrite references. Because ModuloID
                        // is the primary key, a duplicate template ID would make Rows.Add throw.
                        DataTable dtTabRel = new DataTable();
                        dtTabRel.Columns.Add("ModuloID", typeof(Guid));
                        dtTabRel.Columns.Add("DettID", typeof(Guid));
                        dtTabRel.Columns.Add("Valore", typeof(double));
                        dtTabRel.PrimaryKey = new DataColumn[] { dtTabRel.Columns["ModuloID"] };
                        for (int iOld = _dtDispositivo.Strumento_Configurazione.Rows.Count - 1; iOld >= 0; iOld--)
                        {
                            DataRow drOld = _dtDispositivo.Strumento_Configurazione.Rows[iOld];
                            if (drOld.RowState == DataRowState.Added && drOld["IDDISPOSITIVO"].ToString() == _ID.ToString())
                                drOld.Delete();
                        }
                        foreach (DataRow drModDett in dtDetRel.Rows)
                        {
                            // Keeps only the variables for the instrument's protocol. A ModBus
                            // instrument takes details whose PROTOCOL contains M. Any other
                            // instrument takes details whose PROTOCOL is null, empty or contains
                            // T. For example, PROTOCOL "TM" is taken in both cases, while "M"
                            // alone is skipped for non-ModBus instruments.
                            if ((_bIs_ModBus.GetValueOrDefault() ? (drModDett["PROTOCOL"] != DBNull.Value && !String.IsNullOrEmpty(drModDett["PROTOCOL"].ToString()) && drModDett["PROTOCOL"].ToString().Contains("M")) :
                                                          drModDett["PROTOCOL"] == DBNull.Value || String.IsNullOrEmpty(drModDett["PROTOCOL"].ToString()) || drModDett["PROTOCOL"].ToString().Contains("T")))
                            {

                                DataRow drAdd = _dtDispositivo.Strumento_Configurazione.NewRow();
                                drAdd["ID"] = Guid.NewGuid();
                                drAdd["NOME"] = drModDett["NOME"];
                                // Links the new variable to the instrument whose ID was settled
                                // above.
                                drAdd["IDDISPOSITIVO"] = _ID;
                                drAdd["IDDESCRI"] = drModDett["IDDESCRI"];
                                drAdd["TIPO"] = drModDett["TIPO"];
                                drAdd["FROMSTRUM"] = drModDett["FROMSTRUM"];
                                if (!_bIs_ModBus.GetValueOrDefault())
                                {
                                    drAdd["IMPOSTAZIONI"] = drModDett["IMPOSTAZIONI"];
                                    drAdd["TOSTRUM"] = drModDett["TOSTRUM"];
                                }
                                else
                                {
                                    // For ModBus the read/write flags come from MODBUS_RW instead.
                                    // Any value containing W (for example RW) marks the variable
                                    // as both a setting and writable to the instrument, and
                                    // everything else gets N.
                                    if (!DBNull.Value.Equals(drModDett["MODBUS_RW"]) && !String.IsNullOrEmpty(drModDett["MODBUS_RW"].ToString())
                                               && drModDett["MODBUS_RW"].ToString().Contains("W"))
                                    {
                                        drAdd["IMPOSTAZIONI"] = "S";
                                        drAdd["TOSTRUM"] = "S";
                                    }
                                    else
                                    {
                                        drAdd["IMPOSTAZIONI"] = "N";
                                        drAdd["TOSTRUM"] = "N";
                                    }
                                }
                                drAdd["IDVAR"] = drModDett["IDVAR"];
                                drAdd["UDM"] = drModDett["UDM"];
                                drAdd["DECIMALI"] = drModDett["DECIMALI"];
                                drAdd["VISUALIZZA"] = drModDett["VISUALIZZA"];
                                drAdd["SALVA"] = drModDett["SALVA"];
                                drAdd["PRINCIPALE"] = drModDett["PRINCIPALE"];
                                drAdd["VALORE"] = drModDett["VAL_DEFAULT"];
                                drAdd["ID_MAX"] = drModDett["ID_MAX"];
                                drAdd["ID_MIN"] = drModDett["ID_MIN"];
                                drAdd["VAL_MAX"] = drModDett["VAL_MAX"];
                                drAdd["VAL_MIN"] = drModDett["VAL_MIN"];
                                // Offset fields are copied only for non-ModBus instruments; ModBus
                                // rows leave them at the column default.
                                if (!_bIs_ModBus.GetValueOrDefault())
                                {
                                    drAdd["ID_OFFSET"] = drModDett["ID_OFFSET"];
                                    drAdd["VAL_OFFSET"] = drModDett["VAL_OFFSET"];
                                }
                                // A template alarm delay is kept as it is. When it is null, the
                                // delay becomes 0 if the variable is an alarm (TIPO A) or has any
                                // min/max reference or limit. Otherwise it stays null. Example:
                                // TIPO "D" with VAL_MAX 50 and no delay gets 0.
                                drAdd["RITARDO_ALLARME"] = (drModDett["RITARDO_ALLARME"] != DBNull.Value) ? drModDett["RITARDO_ALLARME"] : 
                                                       ((drModDett["TIPO"].ToString() == "A" || drModDett["ID_MIN"] != DBNull.Value || drModDett["ID_MAX"] != DBNull.Value || drModDett["VAL_MAX"] != DBNull.Value ||  drModDett["VAL_MIN"] != DBNull.Value) ? 0 : drModDett["RITARDO_ALLARME"]);
                                drAdd["ID_RITARDOALLARME"] = drModDett["ID_RITARDOALLARME"];
                                drAdd["STEP"] = drModDett["STEP"];
                                drAdd["INVERTI"] = drModDett["INVERTI"];
                                drAdd["ORDINE_VIS"] = drModDett["ORDINE_VIS"];
                                drAdd["AUT_CICLI"] = drModDett["AUT_CICLI"];
                                drAdd["DISPLAYNR"] = drModDett["DISPLAYNR"];
                                drAdd["ICONANR"] = drModDett["ICONANR"];
                                drAdd["ICONATPCNR"] = drModDett["ICONATPCNR"];
                                drAdd["ICONAPR"] = drModDett["ICONAPR"];
                                drAdd["EVENTO_PER"] = drModDett["EVENTO_PER"];
                                drAdd["SHARED_DATA"] = false;
                                drAdd["FORM_MAX"] = drModDett["FORM_MAX"];
                                drAdd["FORM_MIN"] = drModDett["FORM_MIN"];
                                drAdd["SALVA_LOG"] = drModDett["SALVA_LOG"];

                                drAdd["HACCP_CONSENTITO"] = drModDett["HACCP_CONSENTITO"];
                                // The template stores the HACCP default as S/N text, while the
                                // instrument row receives a boolean: true only for exactly S.
                                drAdd["HACCP_ABILITATO"] = drModDett["HACCP_DEFAULT"].ToString() == "S";
                                drAdd["AS_ALARM"] = drModDett["AS_ALARM"];
                                drAdd["CAN_CUSTOM_DESCRI"] = drModDett["CAN_CUSTOM_DESCRI"];

                                _dtDispositivo.Strumento_Configurazione.Rows.Add(drAdd);

                                // Records the mapping from the template ID to the new row ID and
                                // its default value, for the remapping pass below.
                                DataRow drNewRel = dtTabRel.NewRow();

                                drNewRel["ModuloID"] = drModDett["ID"];
                                drNewRel["DettID"] = drAdd["ID"];
                                drNewRel["Valore"] = drAdd["VALORE"];
                                dtTabRel.Rows.Add(drNewRel);
                            }
                        }

                        //
                        // Ristablisci le correlazione con i riferimenti in grafico e per l'allarme
                        //
                        foreach (DataRow drDInd in _dtDispositivo.Strumento_Configurazione.Rows)
                        {
                            // Rewrites ID_MAX from a template detail ID to the new configuration
                            // row ID. When that variable has a default value, it also becomes the
                            // maximum limit. References not found in the lookup table are left
                            // unchanged.
                            if (drDInd["ID_MAX"] != DBNull.Value)
                            {
                                DataRow drRel = dtTabRel.Rows.Find(drDInd["ID_MAX"]);
                                if (drRel != null)
                                {
                                    drDInd["ID_MAX"] = drRel["DettID"];
                                    if (drRel["Valore"] != DBNull.Value) drDInd["VAL_MAX"] = drRel["Valore"];
                                }
                            }

                            if (drDInd["ID_MIN"] != DBNull.Value)
                            {
                                DataRow drRel = dtTabRel.Rows.Find(drDInd["ID_MIN"]);
                                if (drRel != null)
                                {
                                    drDInd["ID_MIN"] = drRel["DettID"];
                                    if (drRel["Valore"] != DBNull.Value) drDInd["VAL_MIN"] = drRel["Valore"];
                                }
                            }

                            // Offset references are remapped the same way, and the referenced
                            // variable's default value becomes VAL_OFFSET.
                            if (drDInd["ID_OFFSET"] != DBNull.Value)
                            {
                                DataRow drRel = dtTabRel.Rows.Find(drDInd["ID_OFFSET"]);
                                if (drRel != null)
                                {
                                    drDInd["ID_OFFSET"] = drRel["DettID"];
                                    if (drRel["Valore"] != DBNull.Value) drDInd["VAL_OFFSET"] = drRel["Valore"];
                                }
                            }

                            // EVENTO_PER only has its reference remapped; no value is copied.
                            if (drDInd["EVENTO_PER"] != DBNull.Value)
                            {
                                DataRow drRel = dtTabRel.Rows.Find(drDInd["EVENTO_PER"]);
                                if (drRel != null)
                                {
                                    drDInd["EVENTO_PER"] = drRel["DettID"];
                                }
                            }

                            // Min/max formulas embed variable IDs, so they are rewritten through
                            // the same lookup table.
                            if (drDInd["FORM_MAX"] != DBNull.Value)
                            {
                                string sValFormulaMax = drDInd["FORM_MAX"].ToString();
                                drDInd["FORM_MAX"] = DBLibrary.Dati.Utilities.TraduciFormula(sValFormulaMax, dtTabRel);
                            }

                            if (drDInd["FORM_MIN"] != DBNull.Value)
                            {
                                string sValFormulaMin = drDInd["FORM_MIN"].ToString();
                                drDInd["FORM_MIN"] = DBLibrary.Dati.Utilities.TraduciFormula(sValFormulaMin, dtTabRel);
                            }
                        }
                    }
                    // SD-card instruments never allow HACCP. Otherwise the module's setting is
                    // copied, and a null value becomes N.
                    if (drNew["HACCP_CONSENTITO"] != DBNull.Value && !_bIS_SDCard)
                    {
                        drStrum["HACCP_CONSENTITO"] = drNew["HACCP_CONSENTITO"].ToString();
                    }
                    else
                    {
                        drStrum["HACCP_CONSENTITO"] = "N";
                    }
                    drStrum["HACCP_ABILITATO"] = "N";
                    // Mirrors the forced N into the checkbox, which the block below reads back
                    // into HACCP_ABILITATO. A new instrument therefore always starts with HACCP
                    // off.
                    wt_HACCPEnabled.CheckValue = drStrum["HACCP_ABILITATO"].ToString();

                    drStrum["EXTRAINFOMAIL_ABILITATO"] = "N";
                    wt_ExtraMailEnable.CheckValue = drStrum["EXTRAINFOMAIL_ABILITATO"].ToString();
                    // HACCP support decides whether the HACCP measures are loaded and the HACCP
                    // group is shown after saving.
                    _bIS_HACCP = !_bIS_SDCard && (drStrum["HACCP_CONSENTITO"].ToString() == "S");
                }
                // Regular instruments are filled from the main controls, and SD-card instruments
                // from the separate SD controls. The two sets of controls never mix in one save.
                if (!_bIS_SDCard)
                {
                    drStrum["IS_IO"] = _bIS_IO ? "S" : "N";
                    drStrum["IDMODULO"] = wt_Modulo.SelectedValue;
                    drStrum["IDNODO"] = wt_Nodo.SelectedValue;
                    drStrum["PORTA"] = wt_Porta.SelectedValue;
                    // The address must be numeric. Int32.Parse throws otherwise, and the save ends
                    // in the generic error.
                    drStrum["INDIRIZZO_NR"] = Int32.Parse(wt_Indirizzo.SelectedValue.ToString());
                    drStrum["DESCRI"] = wt_Descri.Value;
                    drStrum["ABILITATO"] = (bool)wt_Abilitato.Value ? "S" : "N";
                    // The instrument is marked as monitored only while monitoring is active and
                    // the instrument is enabled.
                    drStrum["MONITORAGGIO"] = (MDIMainForm.InMonitoraggio && (bool)wt_Abilitato.Value) ? "S" : "N";
                    drStrum["NOTE"] = wt_Note.Value;
                    drStrum["RITARDO_ALLARME"] = wt_DelayNoLink.Value;
                    if (MDIMainForm.InMonitoraggio)
                        drStrum["STATO"] = "10";	//DEFAULT sempre
                    // A disabled instrument has its TIMER reset to 0; an enabled one keeps its
                    // stored TIMER.
                    if (!(bool)wt_Abilitato.Value)
                        drStrum["TIMER"] = 0;

                    drStrum["HACCP_ABILITATO"] = (bool)wt_HACCPEnabled.Value ? "S" : "N";

                    drStrum["EXTRAINFOMAIL_ABILITATO"] = (bool)wt_ExtraMailEnable.Value ? "S" : "N";

                    // Here the nullable flags must have a value. A null makes .Value throw, and
                    // the save ends in the generic error box.
                    drStrum["MODBUS_ABILITATO"] = _bIs_ModBus.Value ? "S" : "N";
                    drStrum["MODBUS_TCPIP"] = _bIs_TCPIP.Value ? "S" : "N";
                }
                else 
                {
                    drStrum["IDMODULO"] = wt_SDModulo.SelectedValue;
                    drStrum["DESCRI"] = wt_SDDEscri.Value;
                    drStrum["IS_SDCARD"] = (bool)wt_SDIsSDCard.Value ? "S" : "N";
                    drStrum["NOTE"] = wt_SDNote.Value;
                    drStrum["SERIAL_NR"] = wt_SDNrSerie.Value;
                }

                if (_bNew && !_bIS_SDCard)
                {
                    drStrum["IS_SETUP"] = _bIS_SETUP ? "S" : "N";
                    if (_bIS_SETUP)
                    {
                        // Setup instruments of two specific modules get a default probe range. The
                        // module ID is matched in both upper- and lower-case spelling: the first
                        // module gets 0 to 100, the second 0 to 12. Other modules leave VALSONDA_4
                        // and VALSONDA_200 untouched.
                        if (wt_Modulo.SelectedValue.ToString().CompareTo("BB1AA608-559A-4717-BE1A-AE4BDF5C1525")==0 ||
                            wt_Modulo.SelectedValue.ToString().CompareTo("bb1aa608-559a-4717-be1a-ae4bdf5c1525") == 0)
                        {
                            drStrum["VALSONDA_4"] = 0;
                            drStrum["VALSONDA_200"] = 100;
                        }
                        else if (wt_Modulo.SelectedValue.ToString().CompareTo("4A8C9198-EBEB-4D77-8016-C7CFB2E65711")==0 ||
                                 wt_Modulo.SelectedValue.ToString().CompareTo("4a8c9198-ebeb-4d77-8016-c7cfb2e65711") == 0)
                        {
                            drStrum["VALSONDA_4"] = 0;
                            drStrum["VALSONDA_200"] = 12;
                        }
                    }
                }
                else //Caricamento dei dati presenti in griglia per la modifica
                {
                    // UpdateData commits edits still pending in the grids into their bound rows,
                    // so the save below includes them.
                    if (!_bIS_SDCard)
                    {
                        grdAlarmDelay.UpdateData();
                        grdConfigStrum.UpdateData();
                        grdPubblicaDati.UpdateData();
                        grdHACCPMeasures.UpdateData();
                        grdExtraMailSetup.UpdateData();

                        if (_bIS_SETUP)
                        {
                            drStrum["VALSONDA_4"] = wt_4mA.Value;
                            drStrum["VALSONDA_200"] = wt_20mA.Value;
                            grdSetupStrum.UpdateData();
                            // Each setup grid row stores a scaled value. The stored value is OFFS
                            // times VALORE: OFFS 0.1 and VALORE 25 give 2.5. It is written both to
                            // the variable itself and to every variable that uses it as its offset
                            // source.
                            foreach (DataRowView drv in (DataView)grdSetupStrum.DataSource)
                            {
                                DataView dvTemp = new DataView(_dtDispositivo.Strumento_Configurazione, "ID = '" + drv["ID"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                foreach (DataRowView drvTemp in dvTemp)
                                {
                                    drvTemp["VALORE"] = Double.Parse(drv["OFFS"].ToString()) * Double.Parse(drv["VALORE"].ToString());
                                }
                                dvTemp.Dispose();

                                dvTemp = new DataView(_dtDispositivo.Strumento_Configurazione, "ID_OFFSET = '" + drv["ID"].ToString() + "'", "", DataViewRowState.CurrentRows);
                                foreach (DataRowView drvTemp in dvTemp)
                                {
                                    drvTemp["VAL_OFFSET"] = Double.Parse(drv["OFFS"].ToString()) * Double.Parse(drv["VALORE"].ToString());
                                }
                                dvTemp.Dispose();
                            }
                        }

                        // Copies each alarm-mail row's flag onto the configuration variable with
                        // the same ID. Rows with no matching variable are skipped.
                        foreach (DataRow drExtraMailDett in _dsExtraMail.Tables["RIGHE"].Rows)
                        {
                            DataRow[] drDetStrum = _dtDispositivo.Strumento_Configurazione.Select("ID='" + drExtraMailDett["ID"].ToString() + "'");
                            if (drDetStrum.Length > 0)
                            {
                                drDetStrum[0]["EXTRAINFOMAIL_ABILITATO"] = drExtraMailDett["EXTRAINFOMAIL_ABILITATO"];
                            }
                        }
                    }
                    else
                    {
                        if (_bIS_SDCard)
                        {
                            // SD-card instruments only commit their variables grid.
                            grdSDConfigurationVariables.UpdateData();
                        }
                    }
                }

                //
                //  Salvataggio
                //
                if (_dtDispositivo.Salva())
                {
                    // The data is reloaded from the database only after Salva succeeds, so the
                    // grids show the saved state, including the IDs of newly created rows.
                    if (!_bIS_SDCard)
                    {
                        _dtDispositivo.Dettaglio(_ID);
                        // An IO instrument shows its configuration grid; other instruments show
                        // the alarm-delay grid. The explorer groups below are switched the same
                        // way.
                        if (!_bIS_IO)
                        {
                            CaricaRitardi();
                        }
                        else
                        {
                            CaricaConfigurazione();
                        }

                        if (_bIS_HACCP)
                        {
                            CaricaMisureHACCP();
                        }

                        if (_bIS_SETUP)
                        {
                            // Hides the current panel for two module IDs.
                            pnlCorrente.Visible = (Guid)wt_Modulo.SelectedValue != ID_MODULO_TWMT &&
                                                  (Guid)wt_Modulo.SelectedValue != ID_MODULO_SLIM100TL;
                            CaricaSetup();

                            // For an existing setup instrument, the new static offsets and probe
                            // range are pushed to the running instrument manager. The offset is
                            // the same OFFS times VALORE product as above, computed in float.
                            if (!_bNew)
                            {
                                foreach (DataRowView drv in (DataView)grdSetupStrum.DataSource)
                                {
                                    MDIMainForm.GestoreStrumenti.AggiornaOffsetStatico((Guid)drv["ID"], (float)(float.Parse(drv["OFFS"].ToString()) * float.Parse(drv["VALORE"].ToString())));
                                }

                                if (drStrum["VALSONDA_4"] != DBNull.Value && drStrum["VALSONDA_200"] != DBNull.Value)
                                {
                                    MDIMainForm.GestoreStrumenti.AggiornaSetupCorrenti((Guid)drStrum["IDDISPOSITIVO"],
                                        (float)float.Parse(drStrum["VALSONDA_4"].ToString()), (float)float.Parse(drStrum["VALSONDA_200"].ToString()));
                                }
                            }
                        }

                        CaricaExtraMailSetup();
                        RichiediAggiornamento("STRUMENTO");

                        wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = !_bIS_IO;
                        wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = _bIS_IO;
                        wt_StrumentoExplorer.Groups["SetupStrum"].Visible = _bIS_SETUP;
                        wt_StrumentoExplorer.Groups["HACCP"].Visible = _bIS_HACCP;
                        wt_StrumentoExplorer.Groups["SetupMailAllarmi"].Visible = true;

                        // New instruments load their variables again when database sharing is
                        // enabled for this connection.
                        if (_bNew && dtDBShareConfig.GetEnabledDBSharing(_conn.connectionString))
                        {
                            CaricaVariabili();
                        }

                        // Shows the default probe range chosen above in the input fields.
                        if (_bNew && _bIS_SETUP)
                        {
                            wt_4mA.Value = drStrum["VALSONDA_4"];
                            wt_20mA.Value = drStrum["VALSONDA_200"];
                        }

                        if (_bNew)
                        {
                            // A new instrument is offered for the control panel. AggiornaTPC is
                            // raised only if the user agrees and queuing succeeds.
                            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_AggiungoTPC", "Desideri aggiungere lo strumento al Total Panel Control?"), "",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                if (dtTPC.AccodaNuovoStrumento((Guid)drStrum["IDDISPOSITIVO"], _conn))
                                    if (AggiornaTPC != null)
                                        AggiornaTPC();
                            }
                        }
                        else
                        {
                            // An existing instrument notifies listeners with its ID, its enabled
                            // state and whether the TWMIO configuration changed.
                            if (AggiornaStrTPC != null)
                            {
                                AggiornaStrTPC(_ID, wt_Abilitato.Checked, _bModificaConfigTWMIO);
                            }

                            // The restart hint appears only when the mail content changed, this
                            // node is not the mail node, and the instrument is enabled.
                            if (ModificataMail && RichiedeIsMailNode() == false && (bool)wt_Abilitato.Value == true)
                            {
                                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ModificatoContenutoMail", "Attenzione: è stato modificato il contenuto della mail di allarme. Affinchè abbia effetto è necessario riavviare il AlnoTia del nodo gestore mail."),
                                                "", MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
                            }
                        }
                    }
                    else
                    {
                        RichiediAggiornamento("STRUMENTO");
                        CaricaConfigurazioneSD();
                    }
                    MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), Caption,
                                    MessageBoxButtons.OK, MessageBoxIcon.None);

                    //Verifica se occorre aggiornare la modifica dei dati dell'indicatore
                    if (_bModificaCritica && OnAggiornaAllarmi != null)
                    {
                        // A TWMIO configuration change also warns the user when this node has any
                        // clients.
                        if (_bModificaConfigTWMIO)
                        {
                            DataTable dtClient = dtNodiClient.ListClient(_conn, MDIMainForm.IDNodo);
                            if (dtClient != null && dtClient.Rows.Count > 0)
                            {
                                MessageBox.Show(MDIMainForm.resourceMan.getString("AggiornaIO", "Attenzione: per rendere effettive le modifiche occorre disabilitare e riabilitare il monitoraggio remoto."));
                            }
                        }
                        OnAggiornaAllarmi();
                    }

                    // Clearing the flags turns the panel into edit mode: the next save takes the
                    // existing-instrument path. Node and module stay locked from now on.
                    Modificato = false;
                    ModificataMail = false;
                    _bNew = false;
                    _bModificaCritica = false;

                    wt_caption.Text = drStrum["DESCRI"].ToString();
                    wt_Nodo.Enabled = false;
                    wt_Modulo.Enabled = false;
                    wt_Modulo.DropDownStyle = DropDownStyle.Default;
                }
                else
                {
                    // Salva returned false. The rows keep their in-memory changes, and the flags
                    // stay set, so the user can retry.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito."), Caption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + exc.Message,
                                Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Replaces every ID(guid) reference in a formula with the ID that dtRel maps it to. dtRel
        /// is searched by its single-column key, such as ModuloID. It scans from one ID( to the
        /// next, reads the GUID up to the closing parenthesis, and replaces all occurrences of that
        /// GUID text. Example: "ID(a)+ID(a)" with a mapped to b becomes "ID(b)+ID(b)". GUIDs
        /// missing from dtRel stay unchanged. A missing closing parenthesis or an invalid GUID
        /// throws, and the method then returns an empty string.
        /// </summary>
        private string TraduciFormula1(string sValFormula, DataTable dtRel)
        {
            string sRet = string.Empty;
            try
            {
                object[] oVals = new object[1];
                int iPosId = sValFormula.IndexOf("ID(");
                while (iPosId >= 0)
                {
                    iPosId += "ID(".Length;
                    int iFine = sValFormula.IndexOf(")", iPosId);
                    string sId = sValFormula.Substring(iPosId, iFine - iPosId);
                    oVals[0] = new Guid(sId);
                    DataRow dr = dtRel.Rows.Find(oVals);
                    if (dr != null)
                    {
                        sValFormula = sValFormula.Replace(sId, dr["DettID"].ToString());
                    }
                    // The search resumes after the closing parenthesis just read, so each
                    // reference is visited once.
                    iPosId = sValFormula.IndexOf("ID(", iFine);
                }
                sRet = sValFormula;
            }
            catch
            {
                sRet = String.Empty;
            }
            return sRet;
        }
    }
}
