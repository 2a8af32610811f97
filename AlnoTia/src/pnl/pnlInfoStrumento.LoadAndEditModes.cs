/*
 * Shows one instrument's settings, fills its grids from filtered views over the device dataset,
 * and switches the panel between read-only and editing. CaricaDati and Nuovo both call Resetta,
 * fill the editors and explorer groups, and then lock the panel with SolaLettura or unlock it for
 * entry. The flags _bIS_SDCard, _bIS_IO, _bIS_SETUP, _bIS_HACCP, _bNew, _bIs_ModBus and _bIs_TCPIP
 * are shared across these methods and decide which groups are shown and which containers are
 * unlocked. Deletion goes through nested confirmation dialogs and, once confirmed, shows a
 * progress panel and starts wt_lavoratore with argument 1.
 */
namespace AlnoTia.pnl {
    using BLLibrary;
    using DBLibrary;
    using DBLibrary.Dati;
    using Infragistics.Excel;
    using Infragistics.Shared;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinExplorerBar;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTabControl;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Drawing2D;
    using System.Runtime.ExceptionServices;
    using System.Security.Authentication;
    using System.Windows.Forms;
    using AlnoTia.ctrl;
    using AlnoTia.Utilities;
    using wtProtocols;

    public partial class pnlInfoStrumento : wt_panel {
        /// <summary>
        /// Loads one instrument row into the panel between DisassociaDelegati and AssociaDelegati,
        /// and always ends read-only, not new and not modified. A null row skips all filling but
        /// still resets these states.
        /// </summary>
        public void CaricaDati(DataRow dr) {
            this.DisassociaDelegati();
            // The Modbus flags are taken from the row before CaricaCombo runs, so the combos are
            // filled while the flags hold this row's values. A null row or an SD-card panel leaves
            // the previous values in place.
            if(!_bIS_SDCard && dr != null) {
                _bIs_ModBus = dr["MODBUS_ABILITATO"].ToString() == "S";
                _bIs_TCPIP = dr["MODBUS_TCPIP"].ToString() == "S";
            }
            this.CaricaCombo();
            if(dr != null) {
                // Resetta clears the editors and reattaches the handlers before it returns, so
                // they are detached again for the assignments below.
                this.Resetta();
                this.DisassociaDelegati();
                this.wt_caption.Text = dr["DESCRI"].ToString();
                if(!_bIS_SDCard)
                {
                    this.wt_Modulo.SelectedValue = dr["IDMODULO"].ToString();
                    this.wt_Nodo.SelectedValue = dr["IDNODO"].ToString();
                    this.wt_Porta.SelectedValue = dr["PORTA"].ToString();
                    this.wt_Indirizzo.SelectedValue = dr["INDIRIZZO_NR"].ToString();
                    this.wt_Descri.Value = dr["DESCRI"].ToString();
                    this.wt_Abilitato.CheckValue = dr["ABILITATO"].ToString();
                    this.wt_Note.Value = dr["NOTE"].ToString();
                    this.wt_DelayNoLink.Value = dr["RITARDO_ALLARME"].ToString();
                    // The CheckedChanged handler is removed while the stored HACCP value is
                    // written, so loading the row does not run wt_HACCPEnabled_CheckedChanged.
                    this.wt_HACCPEnabled.CheckedChanged -= this.wt_HACCPEnabled_CheckedChanged;
                    this.wt_HACCPEnabled.CheckValue = dr["HACCP_ABILITATO"].ToString();
                    this.wt_HACCPEnabled.CheckedChanged += this.wt_HACCPEnabled_CheckedChanged;
                    this.wt_ExtraMailEnable.CheckValue = dr["EXTRAINFOMAIL_ABILITATO"].ToString();
                    this.wt_ExtraMailEnable.CheckedValueChanged += Wt_ExtraMailEnable_CheckedValueChanged;

                    // An existing instrument's module is shown but cannot be changed. Only Nuovo
                    // works with a module combo that has not been filled from a row.
                    this.wt_Modulo.ReadOnly = true;
                    this.wt_Modulo.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
                    this.wt_ModBusProtocol.CheckValue = dr["MODBUS_ABILITATO"].ToString();
                    this.wt_ModBusTCPIP.CheckValue = dr["MODBUS_TCPIP"].ToString();
                    // These three flags decide which explorer groups appear. For example, IS_IO =
                    // 'S' hides StrumAlarm and shows ConfigStrum, and HACCP_CONSENTITO = 'N' hides
                    // the HACCP group.
                    this._bIS_IO = dr["IS_IO"].ToString() == "S";
                    this._bIS_SETUP = dr["IS_SETUP"].ToString() == "S";
                    this._bIS_HACCP = dr["HACCP_CONSENTITO"].ToString() == "S";
                    // These read the same two columns as the check at the top of the method, so
                    // for a non-SD row they end with the same values.
                    _bIs_ModBus = dr["MODBUS_ABILITATO"].ToString() == "S";
                    _bIs_TCPIP = dr["MODBUS_TCPIP"].ToString() == "S";


                    // For a non-SD instrument the SD-card groups are hidden, and the info, no-link
                    // and alarm-mail groups are always shown.
                    wt_StrumentoExplorer.Groups["SDCard"].Visible = false;
                    wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = false;
                    wt_StrumentoExplorer.Groups["Info"].Visible = true;
                    wt_StrumentoExplorer.Groups["NoLink"].Visible = true;
                    this.wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = !this._bIS_IO;
                    this.wt_StrumentoExplorer.Groups["HACCP"].Visible = this._bIS_HACCP;
                    this.wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = this._bIS_IO;
                    this.wt_StrumentoExplorer.Groups["SetupStrum"].Visible = this._bIS_SETUP;
                    this.wt_StrumentoExplorer.Groups["SetupMailAllarmi"].Visible = true;


                    // The current-loop panel is hidden for the TWMT and SLIM100TL modules. The
                    // cast only works if the combo returns a Guid for the item selected from the
                    // string id.
                    if(this._bIS_SETUP) {
                        this.pnlCorrente.Visible = !((System.Guid)this.wt_Modulo.SelectedValue == ID_MODULO_TWMT || (System.Guid)this.wt_Modulo.SelectedValue == ID_MODULO_SLIM100TL);
                    }
                    if(this._bIS_SETUP) {
                        // A null probe value becomes 0. Both the 4 mA and 20 mA fields therefore
                        // always get a number when the instrument has a setup.
                        this.wt_4mA.Value = dr["VALSONDA_4"] != DBNull.Value ? dr["VALSONDA_4"] : 0;
                        this.wt_20mA.Value = dr["VALSONDA_200"] != DBNull.Value ? dr["VALSONDA_200"] : 0;
                    }
                    // When HAVE_MOD is 'S', the MOD field is shown and every row below it moves
                    // down by about 26 pixels to make room. For example, lblAbilitato moves from
                    // 134 to 160 and lblNote from 213 to 240.
                    if(dr["HAVE_MOD"] != DBNull.Value && dr["HAVE_MOD"].ToString() == "S") {
                        wt_MOD.Visible = true;
                        this.lblMOD.Visible = true;
                        this.lblAbilitato.Top = 160;
                        this.wt_Abilitato.Top = 161;
                        this.lblModBusProtocol.Top = 186;
                        this.wt_ModBusProtocol.Top = 187;
                        this.lblModBusTCPIP.Top = 213;
                        this.wt_ModBusTCPIP.Top = 214;
                        this.lblNote.Top = 240;
                        this.wt_Note.Top = 241;

                        // VAL_MOD is copied only when it is not null. Otherwise the editor keeps
                        // whatever Resetta left in it.
                        if(dr["VAL_MOD"] != DBNull.Value) {
                            wt_MOD.Value = dr["VAL_MOD"];
                        }
                    } else {
                        // Without a MOD field, the same default positions that Resetta sets are
                        // applied again.
                        this.lblAbilitato.Top = 134;
                        this.wt_Abilitato.Top = 135;
                        this.lblModBusProtocol.Top = 160;
                        this.wt_ModBusProtocol.Top = 161;
                        this.lblModBusTCPIP.Top = 186;
                        this.wt_ModBusTCPIP.Top = 187;
                        this.lblNote.Top = 213;
                        this.wt_Note.Top = 214;
                    }
                } else
                {
                    // In the SD-card layout only the SD groups are visible and the SD group is
                    // selected. The SD editors are filled, and the normal instrument fields stay
                    // cleared.
                    this.wt_StrumentoExplorer.Groups["SDCARD"].Visible = true;
                    this.wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = true;
                    this.wt_StrumentoExplorer.Groups["Info"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["NoLink"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["SetupStrum"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["HACCP"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["SetupMailAllarmi"].Visible = false;
                    this.wt_StrumentoExplorer.Groups["SDCard"].Selected = true;

                    this.wt_SDModulo.SelectedValue = dr["IDMODULO"].ToString();
                    this.wt_SDDEscri.Value = dr["DESCRI"].ToString();
                    this.wt_SDIsSDCard.CheckValue = dr["IS_SDCARD"].ToString();
                    this.wt_SDNote.Value = dr["NOTE"].ToString();
                    this.wt_SDNrSerie.Value = dr["SERIAL_NR"].ToString();
                    this.wt_Modulo.ReadOnly = true;
                    this.wt_Modulo.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
                }
            }
            // These steps run for every call, including a null row, so a load always leaves no
            // pending changes and a locked panel.
            this._bNew = false;
            this.Modificato = false;
            ModificataMail = false;
            this.SolaLettura();
            this.AssociaDelegati();
        }

        /// <summary>
        /// Fills the alarm-delay grid with every 'A' row, plus every 'M' row that has at least one
        /// of ID_MAX, ID_MIN, VAL_MAX or VAL_MIN. An 'M' row with only VAL_MIN set is listed; one
        /// with all four null is not.
        /// </summary>
        public void CaricaRitardi() {
            var _sort = "DESCRI";
            var _filter = "(TIPO = 'A') OR ((TIPO = 'M') AND (ID_MAX IS NOT NULL)) OR ((TIPO = 'M') AND (ID_MIN IS NOT NULL)) OR ((TIPO = 'M') AND (VAL_MAX IS NOT NULL)) OR ((TIPO = 'M') AND (VAL_MIN IS NOT NULL))";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Configurazione, _filter, _sort, DataViewRowState.CurrentRows);
            // The ALARM_DESCRI column is added to the underlying table at position 0 and filled
            // only on the first call. Later calls find the column and reuse the values already
            // stored.
            if(!dv.Table.Columns.Contains("ALARM_DESCRI")) {
                dv.Table.Columns.Add("ALARM_DESCRI", typeof(string)).SetOrdinal(0);
                foreach(DataRowView drv in dv) {
                    // 'M' rows get the localized alarm prefix and the other rows keep their plain
                    // description. With the default text, an 'M' row "Temp" becomes "Tele.NET -
                    // Allarme Temp".
                    drv["ALARM_DESCRI"] = (drv["TIPO"].ToString() == "M" ? MDIMainForm.resourceMan.getString("Alnotia_Allarme", "Tele.NET - Allarme ") : "") + drv["DESCRI"].ToString();
                }
            }
            this.grdAlarmDelay.DataSource = dv;
        }

        /// <summary>
        /// Lists only the configuration rows marked HACCP_CONSENTITO = 'S', sorted by description.
        /// </summary>
        private void CaricaMisureHACCP() {
            var _sort = "DESCRI";
            var _filter = "(HACCP_CONSENTITO = 'S')";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Configurazione, _filter, _sort, DataViewRowState.CurrentRows);
            this.grdHACCPMeasures.DataSource = dv;
        }
        /// <summary>
        /// The configuration grid shows rows of types A, I, Z and O only. Any other type stays in
        /// the table but is not listed.
        /// </summary>
        private void CaricaConfigurazione() {
            var _sort = "DESCRI";
            var _filter = "(TIPO = 'A') OR (TIPO = 'I') OR (TIPO = 'Z') OR (TIPO = 'O')";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Configurazione, _filter, _sort, DataViewRowState.CurrentRows);
            this.grdConfigStrum.DataSource = dv;
        }
        /// <summary>
        /// For SD cards, only the variables whose description may be customised (CAN_CUSTOM_DESCRI
        /// = 'S') are listed.
        /// </summary>
        private void CaricaConfigurazioneSD() {
            var _sort = "DESCRI";
            var _filter = "(CAN_CUSTOM_DESCRI = 'S')";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Configurazione, _filter, _sort, DataViewRowState.CurrentRows);
            this.grdSDConfigurationVariables.DataSource = dv;
        }


        /// <summary>
        /// The setup grid reads the offset table rather than the configuration table. It takes 'P'
        /// rows that are settings and are not shown elsewhere (VISUALIZZA = 'N').
        /// </summary>
        private void CaricaSetup() {
            var _sort = "DESCRI";
            var _filter = "(TIPO = 'P') AND (IMPOSTAZIONI = 'S') AND (VISUALIZZA = 'N')";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Offset, _filter, _sort, DataViewRowState.CurrentRows);
            this.grdSetupStrum.DataSource = dv;
        }

        /// <summary>
        /// Makes the shared-values group visible whenever it runs, and lists the configuration rows
        /// with VISUALIZZA = 'S'.
        /// </summary>
        private void CaricaVariabili() {
            this.wt_StrumentoExplorer.Groups["SHARED"].Visible = true;
            var _sort = "DESCRI";
            var _filter = "(VISUALIZZA = 'S')";
            DataView dv = new DataView(this._dtDispositivo.Strumento_Configurazione, _filter, _sort, DataViewRowState.CurrentRows);
            this.grdPubblicaDati.DataSource = dv;
        }

        /// <summary>
        /// Clears the containers and caption, hides the MOD field, and restores the layout with no
        /// MOD field. It also clears the IO, setup and HACCP flags, then reattaches the handlers
        /// and locks the panel. _bIS_SDCard, _bNew and the Modbus flags are not changed here.
        /// </summary>
        public void Resetta() {
            this.DisassociaDelegati();
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_StrumentoContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_DelayNoLink);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_AllarmiContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_ConfigContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_SDCardContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_SDCardContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_HACCPContainer);
            AlnoTia.Utilities.Utilities.ResettaPnl(this.wt_ExtraMailContainer);
            this.wt_caption.Text = string.Empty;
            this.lblMOD.Visible = false;
            this.wt_MOD.Visible = false;
            this.lblAbilitato.Top = 134;
            this.wt_Abilitato.Top = 135;
            this.lblModBusProtocol.Top = 160;
            this.wt_ModBusProtocol.Top = 161;
            this.lblModBusTCPIP.Top = 186;
            this.wt_ModBusTCPIP.Top = 187;
            this.lblNote.Top = 213;
            this.wt_Note.Top = 214;
            this._bIS_IO = false;
            this._bIS_SETUP = false;
            this._bIS_HACCP = false;
            this.AssociaDelegati();
            this.SolaLettura();
        }
        /// <summary>
        /// Locks either the normal containers or the SD-card containers, chosen by _bIS_SDCard, and
        /// passes _bNew on to ConsentiModifica.
        /// </summary>
        public void SolaLettura() {
            if(!this._bIS_SDCard)
            {
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_StrumentoContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_NoLinkContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_AllarmiContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ConfigContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SetupContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlCorrente, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlConfig, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_PubblicaContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_HACCPContainer, false, _bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ExtraMailContainer, false, this._bNew);
            } else
            {
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SDCardContainer, false, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SDCardCustomDescription, false, this._bNew);
            }
            this.lblUndo.Visible = false;
            this.lblSave.Visible = false;
            // A user with EliminaNodo rights sees Delete in the place of Modify. Every other user
            // sees only Modify.
            this.lblModify.Visible = !MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
            this.lblElimina.Visible = MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo);
            if (MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)) {
                this.lblElimina.Left = this.lblModify.Left;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the method returns early when the id is empty
        /// in normal mode, or when the SQLite id is -1 in datalogger-only mode. For example, a
        /// panel from Nuovo (_ID empty, OnlyDatalogger false) stays as it is.
        /// </summary>
        public void Modifica() {
            if(this._ID == Guid.Empty && !OnlyDatalogger || this._IDSQLite == -1 && OnlyDatalogger) {
                return;
            }
            if(!this._bIS_SDCard)
            {
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_StrumentoContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_NoLinkContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_AllarmiContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ConfigContainer, true, this._bNew);
                // While monitoring is running, only the instrument, no-link, alarm and
                // configuration containers unlock. Setup, current loop, configuration panel,
                // shared values, extra mail and HACCP stay locked.
                if (!MDIMainForm.InMonitoraggio) {
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SetupContainer, true, this._bNew);
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlCorrente, true, this._bNew);
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.pnlConfig, true, this._bNew);
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_PubblicaContainer, true, this._bNew);
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ExtraMailContainer, true, this._bNew);
                    AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_HACCPContainer, true, this._bNew);
                }
            } else
            {
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SDCardContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SDCardCustomDescription, true, this._bNew);
            }
            // Editing shows Undo, Save and Delete for every user and hides Modify, whatever the
            // user's rights.
            this.lblUndo.Visible = true;
            this.lblSave.Visible = true;
            this.lblModify.Visible = false;
            this.lblElimina.Visible = true;
        }
        /// <summary>
        /// Starts a new instrument under the node idNodo, and only works when the device dataset
        /// has a connection string.
        /// </summary>
        public void Nuovo(Guid idNodo) {
            if (!string.IsNullOrEmpty(this._dtDispositivo.ConnectionString)) {
                // _bNew is set before Resetta, so the SolaLettura call inside Resetta already
                // passes true to ConsentiModifica.
                _bNew = true;
                this.CaricaCombo();
                this.Resetta();
                // A new instrument starts with only the basic groups. The alarm, configuration,
                // setup, HACCP and mail groups stay hidden until a real row is loaded.
                this.wt_StrumentoExplorer.Groups["SDCARD"].Visible = false;
                this.wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Visible = false;
                this.wt_StrumentoExplorer.Groups["StrumAlarm"].Visible = false;
                this.wt_StrumentoExplorer.Groups["ConfigStrum"].Visible = false;
                this.wt_StrumentoExplorer.Groups["SetupStrum"].Visible = false;
                this.wt_StrumentoExplorer.Groups["HACCP"].Visible = false;
                this.wt_StrumentoExplorer.Groups["SetupMailAllarmi"].Visible = false;

                // Detail is loaded for an empty id. A fresh row with a new IDDISPOSITIVO is then
                // added, while _ID stays empty until a row is loaded again.
                this._dtDispositivo.Dettaglio(Guid.Empty);
                DataRow dr = this._dtDispositivo.Strumento.NewRow();
                dr["IDDISPOSITIVO"] = Guid.NewGuid();
                this._dtDispositivo.Strumento.Rows.Add(dr);
                this._ID = Guid.Empty;
                this.wt_caption.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_NuovoStrumento", "Nuovo strumento ...");
                // The node is preselected and then both node and module are disabled, so the user
                // cannot move the new instrument to another node.
                this.wt_Nodo.SelectedValue = idNodo;
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_StrumentoContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_NoLinkContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_AllarmiContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ConfigContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_SetupContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_HACCPContainer, true, this._bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(this.wt_ExtraMailContainer, true, this._bNew);
                this.wt_Nodo.Enabled = false;
                this.wt_Modulo.Enabled = false;
                // Only Save is offered. There is nothing to undo or delete for a row that has not
                // been stored yet.
                this.lblUndo.Visible = false;
                this.lblSave.Visible = true;
                this.lblModify.Visible = false;
                this.lblElimina.Visible = false;
            } else {
                // Without a connection string only a warning is shown and the panel is left
                // unchanged.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi", "ERRORE: si sta tentando di accedere ad un nodo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void lblEsci_Click(object sender, EventArgs e) {
            ChiudiPanel();
        }

        /// <summary>
        /// Undo on a new instrument clears the form. On an existing instrument it reloads the data
        /// through Accedi and locks the panel again. Both paths then clear the change flags.
        /// </summary>
        private void lblUndo_Click(object sender, EventArgs e) {
            if(this._bNew) {
                this.Resetta();
            } else {
                this.Accedi();
                this.SolaLettura();
            }
            this.Modificato = false;
            ModificataMail = false;
        }

        /// <summary>
        /// Warns and returns true while DeleteInEsecuzione is set, so callers stop before asking
        /// anything else.
        /// </summary>
        private bool IsEliminazioneInCorso() {
            if(DeleteInEsecuzione) {
                MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            return false;
        }


        private void lblElimina_Click(object sender, EventArgs e) {
            if(IsEliminazioneInCorso()) {
                return;
            }
            // A user with EliminaNodo rights answers two questions first. The further checks
            // depend on whether the instrument is being monitored.
            if(MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo)) {
                if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_QuestionDelete", "Sei sicuro di eliminare lo strumento corrente?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                        bool flagEliminazioneConfermata = false;
                        //***************************** GESTIONE ELIMINAZIONE ASSOCIATA A MONITORAGGIO
                        if(this._dtDispositivo.IsMonitoraggio(this._ID)) {
                            // A monitored instrument needs an extra warning. If a last log exists,
                            // two more questions follow, so the longest path has five Yes answers.
                            if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_InMON", "ATTENZIONE: Lo strumento risulta in monitoraggio! Confermi di voler rimuovere completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                                DateTime lastLog = this._dtDispositivo.DaiUltimoLog(this._ID);
                                // DateTime.MinValue from DaiUltimoLog means no log date was found,
                                // so the last-log question is skipped and only the monitoring
                                // alert is asked.
                                if(lastLog != DateTime.MinValue) {
                                    // The && stops at the first No, so the monitoring alert
                                    // appears only after the last-log question gets Yes.
                                    if(MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_LastLog", "ATTENZIONE: Risulta che l'ultimo log sia stato registrato il {0}! Confermi di voler rimuovere completamente lo strumento?"), lastLog.ToString()), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes && MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_MonAlert", "ATTENZIONE: Se non si blocca il monitoraggio dello strumento il client che lo sta eseguendo potrebbe avere malfunzionamenti! Confermi di voler rimuovere completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                                        flagEliminazioneConfermata = true;
                                    }
                                } else {
                                    if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_MonAlert", "ATTENZIONE: Se non si blocca il monitoraggio dello strumento il client che lo sta eseguendo potrebbe avere malfunzionamenti! Confermi di voler rimuovere completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                                        flagEliminazioneConfermata = true;
                                    }
                                }
                            }
                        } else {
                            // An instrument that is not monitored is confirmed by the two earlier
                            // questions alone.
                            flagEliminazioneConfermata = true;
                        }
                        //***************************** GESTIONE ELIMINAZIONE ASSOCIATA A MONITORAGGIO

                        if(flagEliminazioneConfermata) {
                            // Deletion itself runs in the background worker with argument 1, and
                            // the progress panel is shown while it runs.
                            this.pnlAvanzamentoComandi.Visible = true;
                            this.wt_lavoratore.RunWorkerAsync(1);
                        }
                    }
                }
            } else
            {
                // Users without EliminaNodo rights are asked once. After that, an SD card needs
                // one more confirmation, and any other instrument must also pass the check below.
                if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_QuestionDelete", "Sei sicuro di eliminare lo strumento corrente?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    if(_bIS_SDCard) {
                        if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                            this.pnlAvanzamentoComandi.Visible = true;
                            this.wt_lavoratore.RunWorkerAsync(1);
                        }
                    }
                    else
                    {
                        // A non-SD instrument can be deleted here only if it is disabled and has
                        // no unsaved changes. For example, an enabled instrument gets the warning
                        // instead. The cast needs wt_Abilitato.Value to hold a boolean.
                        if(!(bool)this.wt_Abilitato.Value && !this.Modificato)
                        {
                            if(MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSDInfoStrumento_QuestionDelete", "Rimuovo completamente lo strumento?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                this.pnlAvanzamentoComandi.Visible = true;
                                this.wt_lavoratore.RunWorkerAsync(1);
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
        /// Switches the panel to editing and restores the default cursor on the configuration grid.
        /// </summary>
        private void lblModify_Click(object sender, EventArgs e) {
            this.Modifica();
            this.grdConfigStrum.Cursor = Cursors.Default;
        }


    }
}
