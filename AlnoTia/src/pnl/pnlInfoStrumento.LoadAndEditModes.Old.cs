/*
 * Shows one instrument record in a panel and handles its read-only, edit, new and delete modes.
 * The panel has two layouts, chosen by _bIS_SDCard: a regular instrument and an SD-card
 * instrument. CaricaDati copies a DataRow into the controls and picks which explorer groups to
 * show. The Carica* helpers bind grids to filtered, DESCRI-sorted DataViews over _dtDispositivo
 * tables. Resetta, SolaLettura and Modifica switch the containers between cleared, locked and
 * editable through Utilities.ConsentiModifica, while Nuovo prepares a blank row. lblElimina_Click
 * confirms a delete and hands it to the wt_lavoratore background worker.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using DBLibrary.Dati;
using AlnoTia.Utilities;
using PeltaDex;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : wt_panel
    {
        /// <summary>
        /// Fills the panel from an instrument row and always leaves it read-only, with _bNew and
        /// Modificato false. When dr is null, Resetta is skipped, so the controls keep whatever
        /// they held before, and only the combos are reloaded.
        /// </summary>
        public void CaricaDati(DataRow dr)
        {
            DisassociaDelegati();
            // The ModBus flag is worked out here, before CaricaCombo runs, so it already matches
            // the row while the combos load.
            if (!_bIS_SDCard && dr != null)
            {
                 _bIs_ModBus =  dr["MODBUS_ABILITATO"].ToString() == "S"; 
            }
            CaricaCombo();
            if (dr != null)
            {
                // Resetta ends by calling AssociaDelegati, so DisassociaDelegati has to be called
                // again on the next line before the controls are written.
                Resetta();
                DisassociaDelegati();
                wt_caption.Text = dr["DESCRI"].ToString();
                if (!_bIS_SDCard)
                {
                    wt_Modulo.SelectedValue = dr["IDMODULO"].ToString();
                    wt_Nodo.SelectedValue = dr["IDNODO"].ToString();
                    wt_Porta.SelectedValue = dr["PORTA"].ToString();
                    wt_Indirizzo.SelectedValue = dr["INDIRIZZO_NR"].ToString();
                    wt_Descri.Value = dr["DESCRI"].ToString();
                    wt_Abilitato.CheckValue = dr["ABILITATO"].ToString();
                    wt_Note.Value = dr["NOTE"].ToString();
                    wt_DelayNoLink.Value = dr["RITARDO_ALLARME"].ToString();
                    // The HACCP checkbox is written with its CheckedChanged handler removed, so
                    // loading the value does not run wt_HACCPEnabled_CheckedChanged as if the user
                    // had clicked it.
                    wt_HACCPEnabled.CheckedChanged -= new EventHandler(wt_HACCPEnabled_CheckedChanged);
                    wt_HACCPEnabled.CheckValue = dr["HACCP_ABILITATO"].ToString();
                    wt_HACCPEnabled.CheckedChanged += new EventHandler(wt_HACCPEnabled_CheckedChanged);
                    // Once an instrument exists its module is locked, and the same happens in the
                    // SD-card branch.
                    wt_Modulo.ReadOnly = true;
                    wt_Modulo.DropDownStyle = DropDownStyle.Default;
                    wt_ModBusProtocol.CheckValue = dr["MODBUS_ABILITATO"].ToString();
                    _bIS_IO = (dr["IS_IO"].ToString() == "S");
                    _bIS_SETUP = (dr["IS_SETUP"].ToString() == "S");
                    _bIS_HACCP = (dr["HACCP_CONSENTITO"].ToString() == "S");
                    _bIs_ModBus =  (dr["MODBUS_ABILITATO"].ToString() == "S");
                    wt_StrumentoExplorer.Groups["SDCard"].Visible = false;
                    wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = false;
                    wt_StrumentoExplorer.Groups["Info"].Visible = true;
                    wt_StrumentoExplorer.Groups["NoLink"].Visible = true;
                    // StrumAlarm and ConfigStrum are opposites: an IO instrument shows only
                    // ConfigStrum, and any other instrument shows only StrumAlarm.
                    wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = !_bIS_IO;
                    wt_StrumentoExplorer.Groups["HACCP"].Visible = _bIS_HACCP;
                    wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = _bIS_IO;
                    wt_StrumentoExplorer.Groups["SetupStrum"].Visible = _bIS_SETUP;
                    // The current panel is shown only when the selected module is neither
                    // ID_MODULO_TWMT nor ID_MODULO_SLIM100TL, and only for setup instruments.
                    if (_bIS_SETUP)
                        pnlCorrente.Visible = (((System.Guid)wt_Modulo.SelectedValue != ID_MODULO_TWMT) && ((System.Guid)wt_Modulo.SelectedValue != ID_MODULO_SLIM100TL));
                    if (_bIS_SETUP)
                    {
                        // A null probe value in the database is shown as 0.
                        wt_4mA.Value = (dr["VALSONDA_4"] != System.DBNull.Value ? dr["VALSONDA_4"] : 0);
                        wt_20mA.Value = (dr["VALSONDA_200"] != System.DBNull.Value ? dr["VALSONDA_200"] : 0);
                    }

                    // When a MOD field exists, the Abilitato, ModBus and Note rows each move down
                    // 26 pixels to make room for it. For example, lblAbilitato goes from 134 to
                    // 160 and lblNote from 186 to 212.
                    if (dr["HAVE_MOD"] != System.DBNull.Value && dr["HAVE_MOD"].ToString() == "S")
                    {
                        wt_MOD.Visible = true;
                        lblMOD.Visible = true;
                        lblAbilitato.Top = 160;
                        wt_Abilitato.Top = 161;
                        lblModBusProtocol.Top = 186;
                        wt_ModBusProtocol.Top = 187;
                        lblNote.Top = 212;
                        wt_Note.Top = 213;
                        // If VAL_MOD is null, the MOD editor is left with the value Resetta gave
                        // it.
                        if (dr["VAL_MOD"] != System.DBNull.Value)
                        {
                            wt_MOD.Value = dr["VAL_MOD"];
                        }
                    }
                    else
                    {
                        // These positions are the no-MOD layout, the same ones Resetta sets.
                        lblAbilitato.Top = 134;
                        wt_Abilitato.Top = 135;
                        lblModBusProtocol.Top = 160;
                        wt_ModBusProtocol.Top = 161;
                        lblNote.Top = 186;
                        wt_Note.Top = 187;
                    }
                }
                else
                {
                    // SD-card layout: only the SD groups are visible, and the SDCard group is
                    // selected so its page opens first.
                    wt_StrumentoExplorer.Groups["SDCARD"].Visible = true;
                    wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = true;
                    wt_StrumentoExplorer.Groups["Info"].Visible = false;
                    wt_StrumentoExplorer.Groups["NoLink"].Visible = false;
                    wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = false;
                    wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = false;
                    wt_StrumentoExplorer.Groups["SetupStrum"].Visible = false;
                    wt_StrumentoExplorer.Groups["HACCP"].Visible = false;
                    wt_StrumentoExplorer.Groups["SDCard"].Selected = true;


                    wt_SDModulo.SelectedValue = dr["IDMODULO"].ToString();
                    wt_SDDEscri.Value = dr["DESCRI"].ToString();
                    wt_SDIsSDCard.CheckValue = dr["IS_SDCARD"].ToString();
                    wt_SDNote.Value = dr["NOTE"].ToString();
                    wt_SDNrSerie.Value = dr["SERIAL_NR"].ToString();

                    wt_Modulo.ReadOnly = true;
                    wt_Modulo.DropDownStyle = DropDownStyle.Default;
                }
            }
            // Whichever branch ran, the panel ends in read-only mode and the delegates are
            // re-associated last.
            _bNew = false;
            Modificato = false;
            SolaLettura();
            AssociaDelegati();
        }

        /// <summary>
        /// Binds the alarm-delay grid to configuration rows of type A, plus type M rows that have
        /// at least one of ID_MAX, ID_MIN, VAL_MAX or VAL_MIN set.
        /// </summary>
        public void CaricaRitardi()
        {
            string strSort = "DESCRI";
            string strFilter = "(TIPO = 'A') OR " +
                               "((TIPO = 'M') AND (ID_MAX IS NOT NULL)) OR " +
                               "((TIPO = 'M') AND (ID_MIN IS NOT NULL)) OR " +
                               "((TIPO = 'M') AND (VAL_MAX IS NOT NULL)) OR " +
                               "((TIPO = 'M') AND (VAL_MIN IS NOT NULL))";
            DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, strFilter, strSort, DataViewRowState.CurrentRows);
            // ALARM_DESCRI is added to the underlying table at ordinal 0 only on the first call.
            // It is filled only for rows that pass the filter at that moment, so rows added later
            // are not filled by later calls. A type M row with DESCRI "Temp" gets the localized
            // alarm prefix followed by "Temp", while a type A row gets just "Temp".
            if (!dv.Table.Columns.Contains("ALARM_DESCRI"))
            {
                DataColumn dc = dv.Table.Columns.Add("ALARM_DESCRI", typeof(System.String));
                dc.SetOrdinal(0);
                foreach (DataRowView drv in dv)
                {
                    drv["ALARM_DESCRI"] = ((drv["TIPO"].ToString() == "M") ? MDIMainForm.resourceMan.getString("Alnotia_Allarme", "Tele.NET - Allarme ") : "") + drv["DESCRI"].ToString();
                }
            }
            grdAlarmDelay.DataSource = dv;
        }

        /// <summary>
        /// Binds the HACCP grid to configuration rows whose HACCP_CONSENTITO is 'S'. CurrentRows
        /// hides deleted rows and shows added ones.
        /// </summary>
        private void CaricaMisureHACCP()
        {
            string strSort = "DESCRI";
            string strFilter = "(HACCP_CONSENTITO = 'S')";
            DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, strFilter, strSort, DataViewRowState.CurrentRows);
            grdHACCPMeasures.DataSource = dv;
        }

        /// <summary>
        /// Binds the configuration grid to rows of type A, I, Z or O.
        /// </summary>
        private void CaricaConfigurazione()
        {
            string strSort = "DESCRI";
            string strFilter = "(TIPO = 'A') OR (TIPO = 'I') OR (TIPO = 'Z') OR (TIPO = 'O')";
            DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, strFilter, strSort, DataViewRowState.CurrentRows);
            grdConfigStrum.DataSource = dv;
        }

        /// <summary>
        /// Binds the SD configuration grid to the variables that allow a custom description.
        /// </summary>
        private void CaricaConfigurazioneSD()
        {
            string strSort = "DESCRI";
            string strFilter = "(CAN_CUSTOM_DESCRI = 'S')";
            DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, strFilter, strSort, DataViewRowState.CurrentRows);
            grdSDConfigurationVariables.DataSource = dv;
        }

        /// <summary>
        /// Unlike the other helpers, this one reads Strumento_Offset: type P rows marked as
        /// settings (IMPOSTAZIONI = 'S') that are not displayed (VISUALIZZA = 'N').
        /// </summary>
        private void CaricaSetup()
        {
            string strSort = "DESCRI";
            string strFilter = "(TIPO = 'P') AND (IMPOSTAZIONI = 'S') AND (VISUALIZZA = 'N')";
            DataView dv = new DataView(_dtDispositivo.Strumento_Offset, strFilter, strSort, DataViewRowState.CurrentRows);
            grdSetupStrum.DataSource = dv;
        }

        /// <summary>
        /// As a side effect, this makes the SHARED explorer group visible, then binds the grid to
        /// the displayed (VISUALIZZA = 'S') configuration rows.
        /// </summary>
        private void CaricaVariabili()
        {
            wt_StrumentoExplorer.Groups["SHARED"].Visible = true;

            string strSort = "DESCRI";
            string strFilter = "(VISUALIZZA = 'S')";
            DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, strFilter, strSort, DataViewRowState.CurrentRows);
            grdPubblicaDati.DataSource = dv;
        }

        /// <summary>
        /// Clears every container, puts the caption and the MOD rows back to the no-MOD layout, and
        /// clears the IO, setup and HACCP flags. _bIs_ModBus, _bIS_SDCard and _bNew are not
        /// touched, so the current mode survives a reset.
        /// </summary>
        public void Resetta()
        {
            DisassociaDelegati();
            Utilities.Utilities.ResettaPnl(wt_StrumentoContainer);
            Utilities.Utilities.ResettaPnl(wt_DelayNoLink);
            Utilities.Utilities.ResettaPnl(wt_AllarmiContainer);
            Utilities.Utilities.ResettaPnl(wt_ConfigContainer);
            Utilities.Utilities.ResettaPnl(wt_SDCardContainer);
            Utilities.Utilities.ResettaPnl(wt_SDCardContainer);
            Utilities.Utilities.ResettaPnl(wt_HACCPContainer);
            wt_caption.Text = string.Empty;
            lblMOD.Visible = false;
            wt_MOD.Visible = false;
            lblAbilitato.Top = 134;
            wt_Abilitato.Top = 135;
            lblModBusProtocol.Top = 160;
            wt_ModBusProtocol.Top = 161;
            lblNote.Top = 186;
            wt_Note.Top = 187;
            _bIS_IO = false;
            _bIS_SETUP = false;
            _bIS_HACCP = false;
            // The delegates are re-associated before SolaLettura, so the panel always ends a reset
            // locked.
            AssociaDelegati();
            SolaLettura();
        }

        /// <summary>
        /// Locks only the containers of the current layout, passing _bNew through to
        /// ConsentiModifica.
        /// </summary>
        public void SolaLettura()
        {
            if (!_bIS_SDCard)
            {
                Utilities.Utilities.ConsentiModifica(wt_StrumentoContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_NoLinkContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_AllarmiContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_ConfigContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_SetupContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(pnlCorrente, false, _bNew);
                Utilities.Utilities.ConsentiModifica(pnlConfig, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_PubblicaContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_HACCPContainer, false, _bNew);
            }
            else
            {
                Utilities.Utilities.ConsentiModifica(wt_SDCardContainer, false, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_SDCardCustomDescription, false, _bNew);
            }
            lblUndo.Visible = false;
            lblSave.Visible = false;
            // Users with the EliminaNodo right see Elimina, moved into Modify's position, instead
            // of Modify. Other users see only Modify.
            lblModify.Visible = !MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
            lblElimina.Visible = MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
            if (MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)) lblElimina.Left = lblModify.Left;
        }

        /// <summary>
        /// Switches to edit mode, but only when a record is loaded. Without datalogger mode this
        /// needs a non-empty _ID; in datalogger mode it needs _IDSQLite other than -1. Otherwise it
        /// returns with nothing changed.
        /// </summary>
        public void Modifica()
        {
            if (!OnlyDatalogger)
            {
                if (_ID == System.Guid.Empty)
                    return;
            }
            else
            {
                if (_IDSQLite == -1)
                    return;
            }

            if (!_bIS_SDCard)
            {
                Utilities.Utilities.ConsentiModifica(wt_StrumentoContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_NoLinkContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_AllarmiContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_ConfigContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_HACCPContainer, true, _bNew);
                // While monitoring is running, the setup, current, config and publish containers
                // stay locked. Only the identity, no-link, alarm, configuration and HACCP
                // containers open.
                if (!MDIMainForm.InMonitoraggio)
                {
                    Utilities.Utilities.ConsentiModifica(wt_SetupContainer, true, _bNew);
                    Utilities.Utilities.ConsentiModifica(pnlCorrente, true, _bNew);
                    Utilities.Utilities.ConsentiModifica(pnlConfig, true, _bNew);
                    Utilities.Utilities.ConsentiModifica(wt_PubblicaContainer, true, _bNew);
                }
            }
            else
            {
                Utilities.Utilities.ConsentiModifica(wt_SDCardContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_SDCardCustomDescription, true, _bNew);
            }
            // In edit mode, Elimina is shown to every user, whatever their rights.
            lblUndo.Visible = true;
            lblSave.Visible = true;
            lblModify.Visible = false;
            lblElimina.Visible = true;
        }

        /// <summary>
        /// Prepares the panel for a new instrument under the node idNodo. This needs a database
        /// connection string; without one, only a warning is shown.
        /// </summary>
        public void Nuovo(System.Guid idNodo)
        {
            if (!String.IsNullOrEmpty(_dtDispositivo.ConnectionString))
            {
                // _bNew is set first, so the Resetta and ConsentiModifica calls below already see
                // the panel as new.
                _bNew = true;

                CaricaCombo();
                Resetta();
                wt_StrumentoExplorer.Groups["SDCARD"].Visible = false;
                wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = false;
                wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = false;
                wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = false;
                wt_StrumentoExplorer.Groups["SetupStrum"].Visible = false;
                wt_StrumentoExplorer.Groups["HACCP"].Visible = false;
                // Loads details for an empty id, then appends a new Strumento row with a fresh
                // IDDISPOSITIVO.
                _dtDispositivo.Dettaglio(System.Guid.Empty);
                DataRow dr = _dtDispositivo.Strumento.NewRow();
                dr["IDDISPOSITIVO"] = System.Guid.NewGuid();
                _dtDispositivo.Strumento.Rows.Add(dr);
                // _ID stays empty while the record is new, so Modifica returns at once until the
                // record has an id.
                _ID = System.Guid.Empty;
                wt_caption.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_NuovoStrumento", "Nuovo strumento ...");
                wt_Nodo.SelectedValue = idNodo;
                Utilities.Utilities.ConsentiModifica(wt_StrumentoContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_NoLinkContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_AllarmiContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_ConfigContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_SetupContainer, true, _bNew);
                Utilities.Utilities.ConsentiModifica(wt_HACCPContainer, true, _bNew);
                // The node is fixed to the parent, and the module is disabled, so the user cannot
                // pick a node.
                wt_Nodo.Enabled = false;
                wt_Modulo.Enabled = false;
                // A new record offers only Save: Undo, Modify and Elimina are hidden.
                lblUndo.Visible = false;
                lblSave.Visible = true;
                lblModify.Visible = false;
                lblElimina.Visible = false;
            }
            else
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi", "ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void lblEsci_Click(object sender, EventArgs e)
        {
            ChiudiPanel();
        }

        /// <summary>
        /// Discards edits. A new record is simply cleared, and _bNew stays true. An existing record
        /// is reloaded through Accedi and locked again.
        /// </summary>
        private void lblUndo_Click(object sender, EventArgs e)
        {
            if (_bNew)
            {
                Resetta();
            }
            else
            {
                Accedi();
                SolaLettura();
            }
            Modificato = false;
        }

        /// <summary>
        /// Returns true, after warning the user, while a delete is already running. The caller then
        /// stops.
        /// </summary>
        private bool IsEliminazioneInCorso()
        {
            if (DeleteInEsecuzione)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirms and starts a delete. Users with the EliminaNodo right get two confirmations,
        /// plus extra warnings if the instrument is being monitored. Other users can delete an
        /// SD-card instrument after two confirmations. Another instrument can be deleted only if it
        /// is disabled and has no unsaved edits.
        /// </summary>
        private void lblElimina_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
                return;
            if (MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
            {
                if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_QuestionDelete", "Sei sicuro di eliminare lo strumento corrente?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // bEsegui turns true only when every prompt on the chosen path gets Yes.
                        // An unmonitored instrument needs 2 Yes answers. A monitored one needs 5
                        // when a last log date is known, and 4 when it is not.
                        bool bEsegui = false;
                        if (_dtDispositivo.IsMonitoraggio(_ID))
                        {
                            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_InMON", "ATTENZIONE: Lo strumento risulta in monitoraggio! Confermi di voler rimuovere completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                DateTime dt = _dtDispositivo.DaiUltimoLog(_ID);
                                // DateTime.MinValue from DaiUltimoLog means no last log is known,
                                // so the prompt with the date is skipped and only the monitoring
                                // warning is asked.
                                if (dt != DateTime.MinValue)
                                {
                                    if (MessageBox.Show(
                                        string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_LastLog", "ATTENZIONE: Risulta che l'ultimo log sia stato registrato il {0}! Confermi di voler rimuovere completamente lo strumento?"), dt.ToString()),
                                        this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                    {
                                        if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_MonAlert", "ATTENZIONE: Se non si blocca il monitoraggio dello strumento il client che lo sta eseguendo potrebbe avere malfunzionamenti! Confermi di voler rimuovere completamente lo strumento?"),
                                            this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                        {
                                            bEsegui = true;
                                        }
                                    }
                                }
                                else if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_MonAlert", "ATTENZIONE: Se non si blocca il monitoraggio dello strumento il client che lo sta eseguendo potrebbe avere malfunzionamenti! Confermi di voler rimuovere completamente lo strumento?"),
                                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                {
                                    bEsegui = true;
                                }
                            }
                        }
                        else
                        {
                            bEsegui = true;
                        }
                        if (bEsegui)
                        {
                            // The progress panel is shown, and the worker is started with argument
                            // 1, which every delete path here passes.
                            pnlAvanzamentoComandi.Visible = true;
                            wt_lavoratore.RunWorkerAsync(1);
                        }
                    }
                }
            }
            else
            {
                if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_QuestionDelete", "Sei sicuro di eliminare lo strumento corrente?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {   
                    if (_bIS_SDCard)
                    {
                        if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            pnlAvanzamentoComandi.Visible = true;
                            wt_lavoratore.RunWorkerAsync(1);
                        }
                    }
                    else
                    {
                        // The enabled checkbox value is read as a bool. Deleting a regular
                        // instrument needs it unchecked and Modificato false.
                        if (!(bool)wt_Abilitato.Value && !Modificato)
                        {
                            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                pnlAvanzamentoComandi.Visible = true;
                                wt_lavoratore.RunWorkerAsync(1);
                            }
                        }
                        else
                        {
                            MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_NoDeleteMsg", "Attenzione: eliminazione non eseguita. Controlla che lo strumento non sia ancora abilitato!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enters edit mode, then sets the configuration grid cursor back to the default one.
        /// </summary>
        private void lblModify_Click(object sender, EventArgs e)
        {
            Modifica();
            grdConfigStrum.Cursor = Cursors.Default;
        }
    }
}
