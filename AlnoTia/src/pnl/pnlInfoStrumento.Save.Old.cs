/*
 * Saves the instrument being edited in the panel. After validation and an optional confirmation,
 * it reuses or creates the single instrument row in _dtDispositivo. For a new instrument it copies
 * defaults from the selected module and, unless the module's HAVE_MOD is "S", clones the module's
 * detail rows into Strumento_Configurazione, then rewrites their cross-references from module
 * detail IDs to the new row IDs. It then copies the form fields into the row (SD-card instruments
 * use their own controls), commits pending grid edits and calls Salva. On success it reloads data,
 * sets which explorer groups show, runs the registered callbacks and clears the edit flags;
 * TraduciFormula1 rewrites ID(...) references in a formula text through a mapping table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using DBLibrary.Dati;
using Infragistics.Win.UltraWinExplorerBar;
using DBLibrary.Connessione;
using Infragistics.Win.Misc;
using AlnoTia.ctrl;
using PeltaDex;


namespace AlnoTia.pnl
{
  public partial class pnlInfoStrumento : wt_panel 
  {
    /// <summary>
    /// The order of steps matters: the instrument row and _ID must exist before cloned
    /// configuration rows point at them, and the grids must commit their edits before Salva runs.
    /// </summary>
    private void lblSave_Click(object sender, EventArgs e)
    {

      // A failed validation returns before any row is touched.
      if (!VerificaCompilazione())
      {
        return;
      }
      // The confirmation is asked only when an existing, non-SD-card instrument is saved with the
      // enabled box cleared; answering No leaves every row unchanged.
      if (!_bNew && !wt_Abilitato.Checked && !_bIS_SDCard)
      {
        if (System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_Disabilita", "Check if there is a cycle running before disable the instrument. Proceed?"), "",  System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.No) return;
      }
      

      // Any exception below is caught at the end and shown as a generic error with its message.
      try {
        //aggiungo i dettagli solo la prima volta...
        DataRow drModulo = null;
        DataRow drDispositivo;
        // Exactly one row means an existing instrument is being edited; with zero rows, or any
        // other count, a new row with a fresh GUID key is added instead.
        if (_dtDispositivo.Strumento.Rows.Count == 1)
        {
            drDispositivo = _dtDispositivo.Strumento.Rows[0];
        }
        else
        {
            drDispositivo = _dtDispositivo.Strumento.NewRow();
            drDispositivo["IDDISPOSITIVO"] = Guid.NewGuid();
            _dtDispositivo.Strumento.Rows.Add(drDispositivo);
        }
        
        // _ID is taken from the row key only while it is still empty and the panel is not
        // OnlyDatalogger; in OnlyDatalogger mode the key is parsed as a 64-bit integer into
        // _IDSQLite, but only while that is -1.
        if (_ID == Guid.Empty && !OnlyDatalogger)
            _ID = new Guid(drDispositivo["IDDISPOSITIVO"].ToString());
        else if (_IDSQLite == -1 && OnlyDatalogger)
            _IDSQLite = Convert.ToInt64(drDispositivo["IDDISPOSITIVO"].ToString());
        if (_bNew)
		{
            // The module row is found by quoting the selected ID into a Select filter; if nothing
            // matches, indexing [0] throws and the outer catch reports it.
            drModulo = wt_Modulo.DataSource.Select("IDMODULO = '" + wt_Modulo.SelectedValue.ToString() + "'")[0];
            // ORA_CODCOM_IMP is copied only when ORA_COMCOM_LETT is set, so the two fields move as
            // a pair.
            if (drModulo["ORA_COMCOM_LETT"] != DBNull.Value)
			{
                drDispositivo["ORA_COMCOM_LETT"] = drModulo["ORA_COMCOM_LETT"].ToString();
                drDispositivo["ORA_CODCOM_IMP"] = drModulo["ORA_CODCOM_IMP"].ToString(); 
			}
            // A null HAVE_MOD on the module is stored on the instrument as "N".
            if (drModulo["HAVE_MOD"] != DBNull.Value)
            {
                drDispositivo["HAVE_MOD"] = drModulo["HAVE_MOD"].ToString();
            }
            else
            {
                drDispositivo["HAVE_MOD"] = "N";
            }
            // The three MODPOS fields are copied together, gated on MODPOS_CODCOM alone.
            if (drModulo["MODPOS_CODCOM"] != DBNull.Value)
            {
                drDispositivo["MODPOS_CODCOM"] = drModulo["MODPOS_CODCOM"].ToString();
                drDispositivo["MODPOS_TIPOAPP"] = drModulo["MODPOS_TIPOAPP"].ToString();
                drDispositivo["MODPOS_INIZIO"] = drModulo["MODPOS_INIZIO"].ToString(); 
                
            }
             
           
            // The test reads the module row, not the instrument row; a null HAVE_MOD becomes an
            // empty string and so still leads to cloning.
            if (drModulo["HAVE_MOD"].ToString() != "S")
            {
               
                dtModuli dtDettsCopy = new dtModuli(_conn);
                  
                // records maps each cloned module detail ID (ModuloID) to the ID of its new
                // configuration row (DettID) and that row's starting value, for the remapping pass
                // below.
                DataTable dtModuloCopy = dtDettsCopy.DaiDettagli((Guid)wt_Modulo.SelectedValue);
                DataTable records = new DataTable();
                records.Columns.Add("ModuloID", typeof(Guid));
                records.Columns.Add("DettID", typeof(Guid));
                records.Columns.Add("Valore", typeof(double));
                // The primary key makes Rows.Find work on ModuloID; adding the same module detail
                // ID twice would throw a constraint error.
                records.PrimaryKey = new DataColumn[] { records.Columns["ModuloID"] };
                bool acceptable;
                // The loop runs backwards because Delete on an Added row removes it from Rows at
                // once, shifting the later indices; clearing rows still in Added state for this
                // instrument keeps a repeated save from cloning the details twice.
                for (int iOld = _dtDispositivo.Strumento_Configurazione.Rows.Count - 1; iOld >= 0; iOld--)
                {
                    DataRow drOld = _dtDispositivo.Strumento_Configurazione.Rows[iOld];
                    if (drOld.RowState == DataRowState.Added && drOld["IDDISPOSITIVO"].ToString() == _ID.ToString())
                        drOld.Delete();
                }
                    
                foreach (DataRow drModuloCopy in dtModuloCopy.Rows)
                {
                    // ModBus instruments accept details whose PROTOCOL contains "M"; all others
                    // accept a null or empty PROTOCOL or one containing "T". For example "MT"
                    // passes in both modes, "M" only with ModBus. A null _bIs_ModBus counts as not
                    // ModBus.
                    acceptable = (_bIs_ModBus == true && drModuloCopy["PROTOCOL"] != DBNull.Value && !string.IsNullOrEmpty(drModuloCopy["PROTOCOL"].ToString()) && drModuloCopy["PROTOCOL"].ToString().Contains("M")) ||
                    (_bIs_ModBus != true && (drModuloCopy["PROTOCOL"] == DBNull.Value || string.IsNullOrEmpty(drModuloCopy["PROTOCOL"].ToString()) || drModuloCopy["PROTOCOL"].ToString().Contains("T")));
                    if (acceptable)
                    {
                        DataRow drStrumConfigDett = _dtDispositivo.Strumento_Configurazione.NewRow();
                        drStrumConfigDett["ID"] = Guid.NewGuid();
                        drStrumConfigDett["NOME"] = drModuloCopy["NOME"];
                        drStrumConfigDett["IDDISPOSITIVO"] = _ID;
                        drStrumConfigDett["IDDESCRI"] = drModuloCopy["IDDESCRI"];
                        drStrumConfigDett["TIPO"] = drModuloCopy["TIPO"];
                        drStrumConfigDett["FROMSTRUM"] = drModuloCopy["FROMSTRUM"];
                        // Without ModBus both flags are copied from the module; with ModBus they
                        // are derived from MODBUS_RW, giving "S" or "N" for both together.
                        if (_bIs_ModBus != true)
                        {
                            drStrumConfigDett["IMPOSTAZIONI"] = drModuloCopy["IMPOSTAZIONI"];
                            drStrumConfigDett["TOSTRUM"] = drModuloCopy["TOSTRUM"];
                        }
                        else
                        {
                            // la variabile è scrivibile solo se il valore è "W"
                            if (!DBNull.Value.Equals(drModuloCopy["MODBUS_RW"]) && !string.IsNullOrEmpty(drModuloCopy["MODBUS_RW"].ToString()) && drModuloCopy["MODBUS_RW"].ToString().Contains("W"))
                            {
                                drStrumConfigDett["IMPOSTAZIONI"] = "S";
                                drStrumConfigDett["TOSTRUM"] = "S";
                            }
                            else
                            {
                                drStrumConfigDett["IMPOSTAZIONI"] = "N";
                                drStrumConfigDett["TOSTRUM"] = "N";

                            }
                        }
                        drStrumConfigDett["IDVAR"] = drModuloCopy["IDVAR"];
                        drStrumConfigDett["UDM"] = drModuloCopy["UDM"];
                        drStrumConfigDett["DECIMALI"] = drModuloCopy["DECIMALI"];
                        drStrumConfigDett["VISUALIZZA"] = drModuloCopy["VISUALIZZA"];
                        drStrumConfigDett["SALVA"] = drModuloCopy["SALVA"];
                        drStrumConfigDett["PRINCIPALE"] = drModuloCopy["PRINCIPALE"];
                        // VALORE starts from the module default; this value goes into records and
                        // later seeds VAL_MAX, VAL_MIN or VAL_OFFSET of rows that refer to this
                        // detail.
                        drStrumConfigDett["VALORE"] = drModuloCopy["VAL_DEFAULT"];                       
                        drStrumConfigDett["ID_MAX"] = drModuloCopy["ID_MAX"];
                        drStrumConfigDett["ID_MIN"] = drModuloCopy["ID_MIN"];
                        drStrumConfigDett["VAL_MAX"] = drModuloCopy["VAL_MAX"];
                        drStrumConfigDett["VAL_MIN"] = drModuloCopy["VAL_MIN"];

                        // For ModBus the offset fields are not copied and keep the new row's
                        // defaults.
                        if (_bIs_ModBus != true)
                        {
                            drStrumConfigDett["ID_OFFSET"] = drModuloCopy["ID_OFFSET"];
                            drStrumConfigDett["VAL_OFFSET"] = drModuloCopy["VAL_OFFSET"];
                        }

                        // A null module delay becomes 0 when the detail has TIPO "A" or any of
                        // ID_MIN, ID_MAX, VAL_MAX or VAL_MIN set; otherwise it stays null. For
                        // example, TIPO "A" with no delay gives 0, while a plain detail with no
                        // limits keeps DBNull.
                        drStrumConfigDett["RITARDO_ALLARME"] = drModuloCopy["RITARDO_ALLARME"] == DBNull.Value ? (drModuloCopy["TIPO"].ToString() == "A" || drModuloCopy["ID_MIN"] != DBNull.Value || drModuloCopy["ID_MAX"] != DBNull.Value  || drModuloCopy["VAL_MAX"] != DBNull.Value || drModuloCopy["VAL_MIN"] != DBNull.Value ? (object)0 : drModuloCopy["RITARDO_ALLARME"]) : drModuloCopy["RITARDO_ALLARME"];
                        drStrumConfigDett["ID_RITARDOALLARME"] = drModuloCopy["ID_RITARDOALLARME"];
                        drStrumConfigDett["STEP"] = drModuloCopy["STEP"];
                        drStrumConfigDett["INVERTI"] = drModuloCopy["INVERTI"];
                        drStrumConfigDett["ORDINE_VIS"] = drModuloCopy["ORDINE_VIS"];
                        drStrumConfigDett["AUT_CICLI"] = drModuloCopy["AUT_CICLI"];
                        drStrumConfigDett["DISPLAYNR"] = drModuloCopy["DISPLAYNR"];
                        drStrumConfigDett["ICONANR"] = drModuloCopy["ICONANR"];
                        drStrumConfigDett["ICONATPCNR"] = drModuloCopy["ICONATPCNR"];
                        drStrumConfigDett["ICONAPR"] = drModuloCopy["ICONAPR"];
                        drStrumConfigDett["EVENTO_PER"] = drModuloCopy["EVENTO_PER"];
                        // Cloned rows never start as shared.
                        drStrumConfigDett["SHARED_DATA"] = false;
                        drStrumConfigDett["FORM_MAX"] = drModuloCopy["FORM_MAX"];
                        drStrumConfigDett["FORM_MIN"] = drModuloCopy["FORM_MIN"];
                        drStrumConfigDett["SALVA_LOG"] = drModuloCopy["SALVA_LOG"];
                        drStrumConfigDett["HACCP_CONSENTITO"] = drModuloCopy["HACCP_CONSENTITO"];
                        // HACCP is enabled only when HACCP_DEFAULT is exactly "S"; null or any
                        // other text gives false.
                        drStrumConfigDett["HACCP_ABILITATO"] = (drModuloCopy["HACCP_DEFAULT"].ToString() == "S");
                        drStrumConfigDett["AS_ALARM"] = drModuloCopy["AS_ALARM"];
                        drStrumConfigDett["CAN_CUSTOM_DESCRI"] = drModuloCopy["CAN_CUSTOM_DESCRI"];
                        _dtDispositivo.Strumento_Configurazione.Rows.Add(drStrumConfigDett);
                        // Each accepted detail adds one mapping row keyed by its module detail ID.
                        DataRow rRecords = records.NewRow();
                        rRecords["ModuloID"] = drModuloCopy["ID"];
                        rRecords["DettID"] = drStrumConfigDett["ID"];
                        rRecords["Valore"] = drStrumConfigDett["VALORE"];
                        records.Rows.Add(rRecords);
                    }
                }//fine  foreach (DataRow drModuloCopy in dtModuloCopy.Rows)
                // This pass runs over every configuration row in the table, not only the new ones;
                // a reference field whose value matches a ModuloID in records is rewritten to the
                // matching DettID, and unmatched values stay as they are.
                foreach (DataRow drStrumConfig in _dtDispositivo.Strumento_Configurazione.Rows)
                {
                    if (drStrumConfig["ID_MAX"] != DBNull.Value)
                    {
                        // Example: ID_MAX holds module detail G1, and records maps G1 to D1 with
                        // Valore 50, so ID_MAX becomes D1 and VAL_MAX becomes 50; with a null
                        // Valore only the ID changes.
                        DataRow rMaxOffset = records.Rows.Find(new Object[] { drStrumConfig["ID_MAX"] });                       
                        if (rMaxOffset != null)
                        {
                            drStrumConfig["ID_MAX"] = rMaxOffset["DettID"];
                            if (rMaxOffset["Valore"] != DBNull.Value)
                            {
                                drStrumConfig["VAL_MAX"] = rMaxOffset["Valore"];
                            }
                        }
                    }

                    if (drStrumConfig["ID_MIN"] != DBNull.Value)
                    {
                        DataRow rMinOffset = records.Rows.Find(new Object[] { drStrumConfig["ID_MIN"] });                        
                        if (rMinOffset != null)
                        {
                            drStrumConfig["ID_MIN"] = rMinOffset["DettID"];
                            if (rMinOffset["Valore"] != DBNull.Value)
                            {
                                drStrumConfig["VAL_MIN"] = rMinOffset["Valore"];
                            }
                        }                       
                    }

                    if (drStrumConfig["ID_OFFSET"] != DBNull.Value)
                    {
                        DataRow rOffset = records.Rows.Find(new Object[] { drStrumConfig["ID_OFFSET"] });
                        if (rOffset != null)
                        {
                            drStrumConfig["ID_OFFSET"] = rOffset["DettID"];
                            if (rOffset["Valore"] != DBNull.Value)
                            {
                                drStrumConfig["VAL_OFFSET"] = rOffset["Valore"];
                            }
                        }
                    }

                    if (drStrumConfig["EVENTO_PER"] != DBNull.Value)
                    {
                        // EVENTO_PER is remapped like the limits, but no value is copied with it.
                        DataRow rMinOffset = records.Rows.Find(new Object[] { drStrumConfig["EVENTO_PER"] });
                        if (rMinOffset != null)
                        {
                            drStrumConfig["EVENTO_PER"] = rMinOffset["DettID"];
                           
                        }                     
                    }

                    if (drStrumConfig["FORM_MAX"] != DBNull.Value)
                    {
                        string sValFormula = drStrumConfig["FORM_MAX"].ToString();
                        // The formula text is handed to Utilities.TraduciFormula with the same
                        // mapping table, and its result replaces the stored formula.
                        drStrumConfig["FORM_MAX"] = Utilities.TraduciFormula(sValFormula, records);                                                                                              
                    }

                    if (drStrumConfig["FORM_MIN"] != DBNull.Value)
                    {
                        string sValFormula = drStrumConfig["FORM_MIN"].ToString();
                        drStrumConfig["FORM_MIN"] = Utilities.TraduciFormula(sValFormula, records);                       
                    }

                }           
            }//fine if (drModulo["HAVE_MOD"].ToString() != "S")
            // The HACCP permission comes from the module only for non-SD-card instruments;
            // otherwise it is "N".
            if (drModulo["HACCP_CONSENTITO"] != DBNull.Value && !_bIS_SDCard){
                    drDispositivo["HACCP_CONSENTITO"] = drModulo["HACCP_CONSENTITO"].ToString();
            }else{
                    drDispositivo["HACCP_CONSENTITO"] = "N";
            }               
            // A new instrument always starts with HACCP disabled, and the checkbox is synchronized
            // with the row; _bIS_HACCP then decides whether HACCP measures are loaded after
            // saving.
            drDispositivo["HACCP_ABILITATO"] = "N";
            wt_HACCPEnabled.CheckValue = drDispositivo["HACCP_ABILITATO"].ToString();
            _bIS_HACCP = (!_bIS_SDCard && drDispositivo["HACCP_CONSENTITO"].ToString() == "S");
		}

        // Non-SD-card instruments take every field from the main form controls.
        if (!_bIS_SDCard)
        {
            drDispositivo["IS_IO"] = _bIS_IO ? "S" : "N";
            drDispositivo["IDMODULO"] = wt_Modulo.SelectedValue;
            drDispositivo["IDNODO"] = wt_Nodo.SelectedValue;
            drDispositivo["PORTA"] = wt_Porta.SelectedValue;
            // The address is parsed as an int; non-numeric text throws and is reported by the
            // outer catch.
            drDispositivo["INDIRIZZO_NR"] = int.Parse(wt_Indirizzo.SelectedValue.ToString());
            drDispositivo["DESCRI"] = wt_Descri.Value;
            drDispositivo["ABILITATO"] = (bool)wt_Abilitato.Value ? "S" : "N";
            // MONITORAGGIO is "S" only while monitoring is active and the instrument is enabled;
            // STATO is set to "10" in the same monitoring case, and TIMER is zeroed when disabled.
            drDispositivo["MONITORAGGIO"] = (MDIMainForm.InMonitoraggio && (bool)wt_Abilitato.Value) ? "S" : "N";
            drDispositivo["NOTE"] = wt_Note.Value;
            drDispositivo["RITARDO_ALLARME"] = wt_DelayNoLink.Value;
            if (MDIMainForm.InMonitoraggio) drDispositivo["STATO"] = "10";
            if (!(bool)wt_Abilitato.Value) drDispositivo["TIMER"] = 0;
            drDispositivo["HACCP_ABILITATO"] = (bool)wt_HACCPEnabled.Value ? "S" : "N";
            // Reading .Value throws if _bIs_ModBus has no value.
            drDispositivo["MODBUS_ABILITATO"] = _bIs_ModBus.Value ? "S" : "N";
        }
        else
        {
            // SD-card instruments use their own set of controls and also store the SD flag and the
            // serial number.
            drDispositivo["IDMODULO"] = wt_SDModulo.SelectedValue;
            drDispositivo["DESCRI"] = wt_SDDEscri.Value;
            drDispositivo["IS_SDCARD"] = (bool)wt_SDIsSDCard.Value ? "S" : "N";
            drDispositivo["NOTE"] = wt_SDNote.Value;
            drDispositivo["SERIAL_NR"] = wt_SDNrSerie.Value;
        }

        if (_bNew && !_bIS_SDCard)
        {
          //inserimento di un nuovo strumento
          drDispositivo["IS_SETUP"] = _bIS_SETUP ? "S" : "N";

          if (_bIS_SETUP)
          {
              // Each fixed module identifier is tested in both its upper- and lowercase spelling
              // because the string comparison is case-sensitive; setup modules other than these
              // two leave both probe values unset.
              if (wt_Modulo.SelectedValue.ToString().CompareTo("BB1AA608-559A-4717-BE1A-AE4BDF5C1525") == 0 || wt_Modulo.SelectedValue.ToString().CompareTo("bb1aa608-559a-4717-be1a-ae4bdf5c1525") == 0)
              {
                  //Setup registration device 4-20mA
                  
                  drDispositivo["VALSONDA_4"] = 0;
                  drDispositivo["VALSONDA_200"] = 100;
                 
              }
              else 
              if (wt_Modulo.SelectedValue.ToString().CompareTo("4A8C9198-EBEB-4D77-8016-C7CFB2E65711") == 0 || wt_Modulo.SelectedValue.ToString().CompareTo("4a8c9198-ebeb-4d77-8016-c7cfb2e65711") == 0)
              {
                //Setup registration device 0-1.2V
        
                  drDispositivo["VALSONDA_4"] = 0;
                  drDispositivo["VALSONDA_200"] = 12;
                
              }
          }

        }
        else if (!_bIS_SDCard)
        {
          ////se non è un nuovo strumento...
          grdAlarmDelay.UpdateData();
          // UpdateData commits pending cell edits in each grid to its bound rows, so Salva stores
          // them.
          grdConfigStrum.UpdateData();
          grdPubblicaDati.UpdateData();
          grdHACCPMeasures.UpdateData();
          if (_bIS_SETUP)
          {
            drDispositivo["VALSONDA_4"] = wt_4mA.Value;
            drDispositivo["VALSONDA_200"] = wt_20mA.Value;

            grdSetupStrum.UpdateData();
            // For each setup grid row, the configuration row with the same ID gets VALORE, and
            // every row pointing to it through ID_OFFSET gets VAL_OFFSET, both set to OFFS ×
            // VALORE. For example OFFS 0.1 and VALORE 25 give 2.5. Values are parsed with
            // double.Parse, so an empty cell throws and is reported by the outer catch.
            foreach (DataRowView drv in (DataView)grdSetupStrum.DataSource)
            {
              DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, "ID = '" + drv["ID"].ToString() + "'", "", DataViewRowState.CurrentRows);
              foreach(DataRowView drOffset in dv)
              {
                drOffset["VALORE"] = (double.Parse(drv["OFFS"].ToString()) * double.Parse(drv["VALORE"].ToString()));
              }
              // Each view is disposed before the variable is reused for the second filter.
              dv.Dispose();

              dv = new DataView(_dtDispositivo.Strumento_Configurazione, "ID_OFFSET = '" + drv["ID"].ToString() + "'", "", DataViewRowState.CurrentRows);
              foreach (DataRowView drOffset in dv)
              {
                drOffset["VAL_OFFSET"] = (double.Parse(drv["OFFS"].ToString()) * double.Parse(drv["VALORE"].ToString()));
              }
              dv.Dispose();

            }

          }
        }
        else if (_bIS_SDCard)
        {
            // SD-card instruments only commit their configuration grid.
            grdSDConfigurationVariables.UpdateData();
        }

        // Everything that follows depends on the outcome of Salva.
        if (_dtDispositivo.Salva())
        {
            if (!_bIS_SDCard)
            {
                // Details are reloaded for _ID, then I/O instruments load their configuration and
                // the others load their alarm delays.
                _dtDispositivo.Dettaglio(_ID);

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
                    // The current panel is hidden for the two module IDs named here and shown for
                    // the rest.
                    pnlCorrente.Visible = ((Guid)wt_Modulo.SelectedValue != ID_MODULO_TWMT && (Guid)wt_Modulo.SelectedValue != ID_MODULO_SLIM100TL);

                    // CaricaSetup runs before grdSetupStrum.DataSource is read below, so the
                    // offsets passed on come from the reloaded data.
                    this.CaricaSetup();

                    if (!_bNew)
                    {

                        DataView dv = (DataView)grdSetupStrum.DataSource;
                        foreach (DataRowView drv in dv)
                        {
                            // Only existing instruments pass offsets to GestoreStrumenti, using
                            // the same OFFS × VALORE product computed as float; the probe values
                            // are passed only when both are non-null.
                            MDIMainForm.GestoreStrumenti.AggiornaOffsetStatico((Guid)drv["ID"], float.Parse(drv["OFFS"].ToString()) * float.Parse(drv["VALORE"].ToString()));
                        }
                        if (drDispositivo["VALSONDA_4"] != DBNull.Value && drDispositivo["VALSONDA_200"] != DBNull.Value)
                        {
                            MDIMainForm.GestoreStrumenti.AggiornaSetupCorrenti((Guid)drDispositivo["IDDISPOSITIVO"], float.Parse(drDispositivo["VALSONDA_4"].ToString()), float.Parse(drDispositivo["VALSONDA_200"].ToString()));
                        }
                    }
                }
                RichiediAggiornamento("STRUMENTO");

                // The alarm and configuration groups are mutually exclusive on _bIS_IO.
                wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = !_bIS_IO;
                wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = _bIS_IO;
                wt_StrumentoExplorer.Groups["SetupStrum"].Visible = _bIS_SETUP;
                wt_StrumentoExplorer.Groups["HACCP"].Visible = _bIS_HACCP;

                // Variables are loaded only for a new instrument, and only when DB sharing is
                // enabled for this connection.
                if (_bNew && dtDBShareConfig.GetEnabledDBSharing(((WTConnection)_conn).connectionString))
                {
                    CaricaVariabili();
                }

                if (_bNew && _bIS_SETUP)
                {
                    // A new setup instrument shows the probe values preset earlier, or null for
                    // other modules.
                    wt_4mA.Value = drDispositivo["VALSONDA_4"];
                    wt_20mA.Value = drDispositivo["VALSONDA_200"];
                }

                if (_bNew)
                {
                  // The instrument is queued on the Total Panel Control only when the user answers
                  // Yes; _aggiornamentoTPC is called only if queuing also succeeds.
                  if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_AggiungoTPC", "Desideri aggiungere lo strumento al Total Panel Control?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes && dtTPC.AccodaNuovoStrumento((Guid)drDispositivo["IDDISPOSITIVO"], (WTConnection)_conn))
                  {
                    if (_aggiornamentoTPC != null)
                      _aggiornamentoTPC();
                  }
                }
                else if (_aggiornamentoStrTPC != null)
                {
                  // An existing instrument instead reports its ID, enabled state and
                  // _bModificaConfigTWMIO through _aggiornamentoStrTPC.
                  _aggiornamentoStrTPC((Guid)_ID, (bool)wt_Abilitato.Checked, _bModificaConfigTWMIO);
                }
          }
          else
          {
            // The SD-card success path only requests the refresh and reloads the SD configuration.
            RichiediAggiornamento("STRUMENTO");
            CaricaConfigurazioneSD();
          }

          // The success message appears before the alarm callback runs.
          MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.None);

          // Critical changes notify through _aggiornamentoAllarmi. With a TWM IO configuration change
          // and remote clients present, the user is told that remote monitoring must be restarted.
          if (_bModificaCritica && _aggiornamentoAllarmi != null)
          {
              if (_bModificaConfigTWMIO)
              {
                  DataTable dtClient = dtNodiClient.ListClient((WTConnection)_conn, MDIMainForm.IDNodo);
                  if (dtClient != null && dtClient.Rows.Count > 0)
                  {
                      MessageBox.Show(MDIMainForm.resourceMan.getString("AggiornaIO", "Attenzione: per rendere effettive le modifiche occorre disabilitare e riabilitare il monitoraggio remoto."));
                  }
              }

              _aggiornamentoAllarmi();
          }

          // The flags are cleared only after a successful save; with _bNew false, the next save
          // takes the edit path, and node and module can no longer be changed.
          Modificato = false;
          _bNew = false;
          _bModificaCritica = false;
          wt_caption.Text = drDispositivo["DESCRI"].ToString();

          wt_Nodo.Enabled = false;
          wt_Modulo.Enabled = false;
          wt_Modulo.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
        }
        else
        {
            // When Salva fails nothing is reset, so the panel keeps its state and the save can be
            // tried again.
            MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
          // The localized prefix is joined directly to the exception message.
          MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }



    /// <summary>
    /// Finds each "ID(" in the formula, takes the text up to the next ")", parses it as a Guid and
    /// looks it up in dtRel, which must have a primary key. When a row is found, every occurrence
    /// of that text is replaced with the row's DettID; IDs with no row are left as they are.
    /// Example: "ID(G1)+ID(G2)" with only G1 mapped to D1 gives "ID(D1)+ID(G2)".
    /// </summary>
    string TraduciFormula1( string sValFormula, DataTable dtRel )
    {
      string sRet = string.Empty;
      try
      {
        object[] findTheseVals = new object[1];
        int startPos = sValFormula.IndexOf("ID(");
          while (startPos >= 0)
          {
            // startPos is moved past "ID(" so the substring holds only the identifier.
            startPos += "ID(".Length;
            int endPos = sValFormula.IndexOf(")", startPos);
            string IDOriginale = sValFormula.Substring(startPos, endPos - startPos);
            findTheseVals[0] = new Guid(IDOriginale);
            DataRow drModRig = dtRel.Rows.Find(findTheseVals);
            if (drModRig != null)
            {
                sValFormula = sValFormula.Replace(IDOriginale, drModRig["DettID"].ToString());
            }
            // The search resumes from the closing parenthesis found before the replacement;
            // equal-length Guid strings keep that position valid.
            startPos = sValFormula.IndexOf("ID(", endPos);
          }
          sRet = sValFormula;
      }
      catch
      {
          // A missing ")", text that is not a Guid or a failed Find ends in an empty string, never
          // a half-translated formula.
          sRet = string.Empty;
      }
      return sRet;
    }
  }
}
