/*
 * Provides the panel that shows and edits one instrument or SD-card datalogger. Callers set a
 * database connection, a device key (a Guid, or a long in datalogger-only mode) and the SD-card
 * flag, then call Accedi. Accedi loads the device row through the shared _dtDispositivo object,
 * fills the fields and then loads the sections that match the device kind. SettaPanel applies
 * localized captions, grid column captions, column widths and tooltips. CaricaCombo binds the
 * module, node, port and address lists. Edits raise wt_txtChange, which sets Modificato, and
 * VerificaCompilazione checks the required fields before saving.
 */
using DBLibrary.Connessione;
using DBLibrary.Dati;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using System;
using System.Collections;
using System.Web;
using System.Windows.Forms;
using AlnoTia.ctrl;

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : wt_panel
    {
        private bool ModificataMail { get; set; }
        /// <summary>
        /// True while the command progress panel is visible, so callers can tell that a delete is
        /// still running from the panel's own UI state.
        /// </summary>
        public bool DeleteInEsecuzione
        {
            get
            {
                return pnlAvanzamentoComandi.Visible;
            }
        }
        /// <summary>
        /// Device key used when OnlyDatalogger is false; Accedi treats Guid.Empty as no device
        /// selected. Setting it does not reload anything until Accedi is called.
        /// </summary>
        public Guid IDStrumento
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        /// <summary>
        /// Numeric device key used only when OnlyDatalogger is true; Accedi treats -1 as no device
        /// selected.
        /// </summary>
        public long IDDispositivoDL
        {
            get
            {
                return this._IDSQLite;
            }
            set
            {
                this._IDSQLite = value;
            }
        }

        /// <summary>
        /// Reads and writes the text of the caption control as an UltraLabel; message boxes in this
        /// panel use this text as their title.
        /// </summary>
        public string Caption
        {
            get
            {
                return (wt_caption as Infragistics.Win.Misc.UltraLabel).Text;
            }
            set
            {
                (wt_caption as Infragistics.Win.Misc.UltraLabel).Text = value;
            }
        }

        /// <summary>
        /// Setting the connection also pushes its connection string into _dtDispositivo, which is
        /// the value Accedi checks before it loads anything.
        /// </summary>
        public DBConnection Connessione
        {
            get
            {
                return _conn;
            }
            set
            {
                // Cleared first so that a null connection leaves an empty string behind rather
                // than the previous connection's string.
                this._sConn = string.Empty;
                // Compared through object so that the check is a plain reference test against
                // null.
                if (null != (object)value)
                {
                    this._sConn = value.connectionString;
                }
                this._conn = value;
                // With a null connection this becomes empty, and Accedi then shows its error
                // message instead of querying.
                _dtDispositivo.ConnectionString = _sConn;
            }
        }

        /// <summary>
        /// Chooses between the SD-card layout and the standard instrument layout in CaricaCombo,
        /// VerificaCompilazione and Accedi.
        /// </summary>
        public bool ISSDCard
        {
            get
            {
                return _bIS_SDCard;
            }
            set
            {
                _bIS_SDCard = value;
            }
        }
        /// <summary>
        /// When true, Accedi identifies the device by IDDispositivoDL instead of IDStrumento.
        /// </summary>
        public bool OnlyDatalogger
        {
            get
            {
                return _bIS_OnlySDCard;
            }
            set
            {
                _bIS_OnlySDCard = value;
            }
        }

        private void CaricaPorte()
        {
        }
        /// <summary>
        /// Loads the module table into _dtModuli in the current UI language; CaricaCombo calls it
        /// only for non-SD devices.
        /// </summary>
        private void CaricaModuli()
        {
            dtModuli dtModuli = new dtModuli(this._conn);
            // The language code is the culture name in upper case, so a culture named "it-IT" is
            // passed as "IT-IT".
            dtModuli.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
            dtModuli.CaricaModuli(false, false);
            this._dtModuli = dtModuli.Moduli;
        }

        /// <summary>
        /// Sets every localized text on the panel and rebuilds the column caption and width maps.
        /// Each getString call takes a resource key and the fallback text to use when the key is
        /// not found.
        /// </summary>
        private void SettaPanel()
        {
            this.wt_StrumentoExplorer.Groups["Info"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabInfo", "..");
            this.wt_StrumentoExplorer.Groups["NoLink"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabNoLink", "..");
            this.wt_StrumentoExplorer.Groups["StrumAlarm"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabAlarm", "..");
            this.wt_StrumentoExplorer.Groups["ConfigStrum"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabConfig", "..");
            this.wt_StrumentoExplorer.Groups["SetupStrum"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabSetup", "..");
            // The SD-card group reuses the same resource key as the Info group, so both groups
            // show the same caption.
            this.wt_StrumentoExplorer.Groups["SDCard"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabInfo", "..");
            this.wt_StrumentoExplorer.Groups["SHARED"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabShared", "..");
            this.wt_StrumentoExplorer.Groups["HACCP"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_HACCP", "HACCP Setup");
            this.wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabSDConfig", "..");
            this.wt_StrumentoExplorer.Groups["SetupMailAllarmi"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_SetupMailAllarmi", "Mail+ Setup");

            this.lblSDModulo.Text = this.lblModulo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modulo", "Modulo");
            this.lblNodo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo", "Nodo");
            this.lblPorta.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta", "Porta");
            this.lblIndirizzo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo", "Indirizzo");
            this.lblSDDEscri.Text = this.lblDescri.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Descrizione", "Descrizione");
            this.lblAbilitato.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Abilitato", "Abilitato");
            this.lblSDNote.Text = this.lblNote.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Note", "Note");
            this.lbl_DelayNoLink.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_RitardoNoLink", "Ritardo no link");
            this.wt_lbl4mA.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_4ma", "Valore 4 mA");
            this.wt_lbl20mA.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_20ma", "Valore 20 mA");
            this.lblSDIsSDCard.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_SDCard", "SD Card");
            this.lblSDNrSerie.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_NrSerie", "Nr Serie");
            this.lblHACCPEnabled.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_HACCPEnabled", "HACCP Enabled");
            this.lblModBusProtocol.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modbus", "Protocollo Modbus");
            this.lblModBusTCPIP.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_ModbusTCPIP", "Modbus TCPIP");
            this.lbl_ExtraMailEnable.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_ExtraMailEnable", "Mail+ Enabled");

            // New tables are created on every call, so running SettaPanel again does not fail on
            // Hashtable.Add with keys that are already present.
            this._colMap = new Hashtable(50);
            this._colWidth = new Hashtable(50);
            this._colWidthConfig = new Hashtable(50);
            this._colWidthVariabili = new Hashtable(50);
            this._colWidthHACCP = new Hashtable(50);
            this._colWidthCustomDescription = new Hashtable();
            this._colWidthExtraMail = new Hashtable();

            // Maps data column names to localized grid captions. Most technical columns map to the
            // "pnlInfoStrumento_None" key, whose fallback text is empty.
            this._colMap.Add("ID", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettID", "ID"));
            this._colMap.Add("NOME", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nome", "Nome"));
            // Columns whose caption falls back to an empty string are typically also given width 0
            // in the width maps below, which keeps them out of sight.
            this._colMap.Add("IDDISPOSITIVO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("IDDESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("TIPO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Tipo", "Tipo"));
            this._colMap.Add("IMPOSTAZIONI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("FROMSTRUM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("TOSTRUM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("IDVAR", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("UDM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("DECIMALI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("VISUALIZZA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("SALVA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("PRINCIPALE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("VALORE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("ID_MAX", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("ID_MIN", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("VAL_MAX", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("VAL_MIN", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("ID_OFFSET", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("VAL_OFFSET", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("RITARDO_ALLARME", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettRitardoAllarme", "Ritardo allarme [min]"));
            this._colMap.Add("DATA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("STATO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("TIMER", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("STEP", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("IMPOSTAZIONE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None", ""));
            this._colMap.Add("DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescri", "Descrizione"));
            this._colMap.Add("CUSTOM_DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescriCustom", "Personalizzazione"));
            this._colMap.Add("SHARED_DATA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_SHData", "Pubblica"));
            this._colMap.Add("ALARM_DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescri", "Descrizione"));
            this._colMap.Add("HACCP_ABILITATO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Abilitato", "Abilitato"));
            this._colMap.Add("EXTRAINFOMAIL_ABILITATO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Abilitato", "Abilitato"));

            // Widths for the alarm-delay grid. Only RITARDO_ALLARME and ALARM_DESCRI are wider
            // than zero; every other column gets width 0. Some keys here, such as INVERTI or
            // ICONANR, have no entry in _colMap.
            this._colWidth.Add("ID", 0);
            this._colWidth.Add("NOME", 0);
            this._colWidth.Add("IDDISPOSITIVO", 0);
            this._colWidth.Add("IDDESCRI", 0);
            this._colWidth.Add("TIPO", 0);
            this._colWidth.Add("IMPOSTAZIONI", 0);
            this._colWidth.Add("FROMSTRUM", 0);
            this._colWidth.Add("TOSTRUM", 0);
            this._colWidth.Add("IDVAR", 0);
            this._colWidth.Add("UDM", 0);
            this._colWidth.Add("DECIMALI", 0);
            this._colWidth.Add("VISUALIZZA", 0);
            this._colWidth.Add("SALVA", 0);
            this._colWidth.Add("PRINCIPALE", 0);
            this._colWidth.Add("VALORE", 0);
            this._colWidth.Add("ID_MAX", 0);
            this._colWidth.Add("ID_MIN", 0);
            this._colWidth.Add("VAL_MAX", 0);
            this._colWidth.Add("VAL_MIN", 0);
            this._colWidth.Add("ID_OFFSET", 0);
            this._colWidth.Add("VAL_OFFSET", 0);
            this._colWidth.Add("ID_RITARDOALLARME", 0);
            // Only this column and ALARM_DESCRI at the end of the map get a real width (250) in
            // the alarm-delay layout.
            this._colWidth.Add("RITARDO_ALLARME", 250);
            this._colWidth.Add("DATA", 0);
            this._colWidth.Add("STATO", 0);
            this._colWidth.Add("TIMER", 0);
            this._colWidth.Add("STEP", 0);
            this._colWidth.Add("IMPOSTAZIONE", 0);
            this._colWidth.Add("DESCRI", 0);
            this._colWidth.Add("INVERTI", 0);
            this._colWidth.Add("ORDINE_VIS", 0);
            this._colWidth.Add("AUT_CICLI", 0);
            this._colWidth.Add("INPUT_ALLARME", 0);
            this._colWidth.Add("ICONANR", 0);
            this._colWidth.Add("ICONATPCNR", 0);
            this._colWidth.Add("DISPLAYNR", 0);
            this._colWidth.Add("ALARM_DESCRI", 250);

            // Widths for the configuration grid. NOME (350), TIPO (80), RITARDO_ALLARME (100) and
            // DESCRI (120) are the only columns wider than zero.
            this._colWidthConfig.Add("ID", 0);
            this._colWidthConfig.Add("NOME", 350);
            this._colWidthConfig.Add("IDDISPOSITIVO", 0);
            this._colWidthConfig.Add("IDDESCRI", 0);
            this._colWidthConfig.Add("TIPO", 80);
            this._colWidthConfig.Add("IMPOSTAZIONI", 0);
            this._colWidthConfig.Add("FROMSTRUM", 0);
            this._colWidthConfig.Add("TOSTRUM", 0);
            this._colWidthConfig.Add("IDVAR", 0);
            this._colWidthConfig.Add("UDM", 0);
            this._colWidthConfig.Add("DECIMALI", 0);
            this._colWidthConfig.Add("VISUALIZZA", 0);
            this._colWidthConfig.Add("SALVA", 0);
            this._colWidthConfig.Add("PRINCIPALE", 0);
            this._colWidthConfig.Add("VALORE", 0);
            this._colWidthConfig.Add("ID_MAX", 0);
            this._colWidthConfig.Add("ID_MIN", 0);
            this._colWidthConfig.Add("VAL_MAX", 0);
            this._colWidthConfig.Add("VAL_MIN", 0);
            this._colWidthConfig.Add("ID_OFFSET", 0);
            this._colWidthConfig.Add("VAL_OFFSET", 0);
            this._colWidthConfig.Add("ID_RITARDOALLARME", 0);
            this._colWidthConfig.Add("RITARDO_ALLARME", 100);
            this._colWidthConfig.Add("DATA", 0);
            this._colWidthConfig.Add("STATO", 0);
            this._colWidthConfig.Add("TIMER", 0);
            this._colWidthConfig.Add("STEP", 0);
            this._colWidthConfig.Add("IMPOSTAZIONE", 0);
            this._colWidthConfig.Add("DESCRI", 120);
            this._colWidthConfig.Add("INVERTI", 0);
            this._colWidthConfig.Add("ORDINE_VIS", 0);
            this._colWidthConfig.Add("AUT_CICLI", 0);
            this._colWidthConfig.Add("INPUT_ALLARME", 0);

            // The smaller maps list only the columns each grid shows: shared variables, HACCP,
            // extra mail and custom descriptions.
            this._colWidthVariabili.Add("ID", 250);
            this._colWidthVariabili.Add("DESCRI", 250);
            this._colWidthVariabili.Add("SHARED_DATA", 100);

            this._colWidthHACCP.Add("DESCRI", 250);
            this._colWidthHACCP.Add("HACCP_ABILITATO", 60);

            this._colWidthExtraMail.Add("DESCRI", 250);
            this._colWidthExtraMail.Add("EXTRAINFOMAIL_ABILITATO", 60);

            this._colWidthCustomDescription.Add("DESCRI", 250);
            this._colWidthCustomDescription.Add("CUSTOM_DESCRI", 250);

            // Each control gets its own UltraToolTipInfo instance, which is why a new one is
            // created before every SetUltraToolTip call.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            /* PANEL */
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
            toolTipPanel.SetUltraToolTip(wt_lblEsci, ttInfo);
            // The exit tooltip is already assigned above, so a new info object is built here for
            // the next control.
            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Elimina", "Elimina");
            toolTipPanel.SetUltraToolTip(lblElimina, ttInfo);

            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica");
            toolTipPanel.SetUltraToolTip(lblModify, ttInfo);
            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva");
            toolTipPanel.SetUltraToolTip(lblSave, ttInfo);
            ttInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            ttInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla");
            toolTipPanel.SetUltraToolTip(lblUndo, ttInfo);
        }

        /// <summary>
        /// Binds the selection lists for the current device kind. Nothing is bound when no
        /// connection has been set. Any exception is shown to the user and stops the remaining
        /// bindings, which can leave some combos unbound.
        /// </summary>
        private void CaricaCombo()
        {
            if (null != this._conn)
            {
                try
                {
                    // A standard instrument needs module, node, port and address lists. An SD-card
                    // device needs only the SD module list.
                    if (this._bIS_SDCard == false)
                    {
                        CaricaModuli();

                        dtNodo dtNodo = new dtNodo(this._conn);
                        wt_Nodo.ValueMember = "IDNODO";
                        wt_Nodo.DisplayMember = "NOME";
                        wt_Nodo.DataSource = dtNodo.DaiElenco(true);

                        // The serial port list comes from GetPorteSeriali and is bound with ID as
                        // the stored value and PORTA as the shown text.
                        wt_Porta.DataSource = GetPorteSeriali();
                        wt_Porta.ValueMember = "ID";
                        wt_Porta.DisplayMember = "PORTA";
                        wt_Indirizzo.ValueMember = "INDIRIZZO";
                        wt_Indirizzo.DisplayMember = "INDIRIZZO";
                        // Modbus devices take their address list from a separate Modbus list on
                        // the main form. Other devices use the standard address list.
                        if (_bIs_ModBus == true)
                        {
                            wt_Indirizzo.DataSource = MDIMainForm.IndirizziModbus;
                        }
                        else
                        {
                            wt_Indirizzo.DataSource = MDIMainForm.Indirizzi;
                        }

                        wt_Modulo.ValueMember = "IDMODULO";
                        wt_Modulo.DisplayMember = "DESCRI";
                        if (_bIs_ModBus != null)
                        {
                            wt_Modulo.DataSource = GetModuli();
                        }
                    }
                    else
                    {
                        // The SD branch loads modules with true as the first argument, where
                        // CaricaModuli passes false, and binds the result straight to wt_SDModulo
                        // without keeping it in _dtModuli.
                        dtModuli dtModuli = new dtModuli(this._conn);
                        dtModuli.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
                        dtModuli.CaricaModuli(true, false);

                        wt_SDModulo.ValueMember = "IDMODULO";
                        wt_SDModulo.DisplayMember = "DESCRI";
                        wt_SDModulo.DataSource = dtModuli.Moduli;
                    }
                }
                catch (Exception ex)
                {
                    // The generic-error text is prefixed to the exception message, and the panel
                    // caption is used as the dialog title.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Detaches the same handlers that AssociaDelegati attaches. This lets code fill the
        /// controls without wt_txtChange marking the panel as modified. Removal works with new
        /// delegate instances because delegates compare equal when they have the same target and
        /// method.
        /// </summary>
        private void DisassociaDelegati()
        {
            // Removing a handler that is not attached does nothing, so this method is harmless
            // when called before AssociaDelegati.
            wt_Modulo.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
            wt_Porta.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
            wt_Indirizzo.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
            wt_Descri.txtEditDoneEvent -= new wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Note.txtEditDoneEvent -= new wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Abilitato.CheckedChanged -= new EventHandler(wt_txtChange);
            wt_Porta.ValueChanged -= new EventHandler(wt_Porta_ValueChanged);
            wt_ExtraMailEnable.CheckedChanged -= new EventHandler(this.wt_ExtraMailEnable_CheckedChanged);
        }

        /// <summary>
        /// Attaches the change handlers. Each call adds another subscription, so calls should stay
        /// paired with DisassociaDelegati; otherwise the handlers run more than once per edit.
        /// </summary>
        private void AssociaDelegati()
        {
            this.wt_Modulo.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
            this.wt_Porta.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
            this.wt_Indirizzo.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
            this.wt_Descri.txtEditDoneEvent += new wt_SimpleAttribute.txtEditDone(wt_txtChange);
            this.wt_Note.txtEditDoneEvent += new wt_SimpleAttribute.txtEditDone(wt_txtChange);
            // The enabled checkbox shares wt_txtChange, so toggling it marks the panel modified
            // just like a text edit.
            this.wt_Abilitato.CheckedChanged += new EventHandler(wt_txtChange);
            wt_Porta.ValueChanged += new EventHandler(wt_Porta_ValueChanged);
            this.wt_ExtraMailEnable.CheckedChanged += new EventHandler(this.wt_ExtraMailEnable_CheckedChanged);
        }

        /// <summary>
        /// Checks required fields in a fixed order and reports only the first one that is missing,
        /// returning false. For example, an SD-card device with an SD module chosen and an empty
        /// port passes, because port and address are required only when ISSDCard is false.
        /// </summary>
        private bool VerificaCompilazione()
        {
            bool retVal = true;
            try
            {
                // The module check passes if either the standard module or the SD module has a
                // value, since only the combo that matches the device kind is bound.
                if ((this.wt_Modulo.StringValue == string.Empty) && (this.wt_SDModulo.StringValue == string.Empty))
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ModuloReq", "Attenzione: il nome del modulo è un requisito essenziale!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retVal = false;
                }
                else if ((this.wt_Porta.StringValue == string.Empty) && (this._bIS_SDCard == false))
                {
                    // Reached only when a module is set; port is required for non-SD devices.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_PortaReq", "Attenzione: la porta seriale utilizzata per la comunicazione è un requisito essenziale!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retVal = false;
                }
                else if ((this.wt_Indirizzo.StringValue == string.Empty) && (this._bIS_SDCard == false))
                {
                    // Reached only when module and port are set; address is required for non-SD
                    // devices.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_IndirizzoReq", "Attenzione: l'indirizzo è un requisito essenziale!"), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retVal = false;
                }
            }
            catch (Exception e)
            {
                // Any exception while reading the controls is reported and counted as a failed
                // check, so the save does not go ahead.
                MessageBox.Show("Info Strumento - Verifica Compilazione: " + e.Message, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Shared handler for every edit control. It only raises the Modificato flag, which the
        /// base panel uses to track unsaved changes.
        /// </summary>
        void wt_txtChange(object sender, EventArgs ce)
        {
            Modificato = true;
        }

        /// <summary>
        /// Loads the selected device into the panel. It picks the key by OnlyDatalogger, reuses the
        /// row already held by _dtDispositivo when it belongs to the same device, and resets the
        /// panel when the query yields no table. Only a result with exactly one row fills the
        /// fields; zero or several rows leave the controls as they were.
        /// </summary>
        public bool Accedi()
        {
            bool retVal = false;
            // Sets the language before any query, so descriptions read by Dettaglio come back in
            // the current UI culture.
            this._dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();

            // Datalogger-only mode uses the long key _IDSQLite, with -1 meaning unset.
            if (this.OnlyDatalogger)
            {
                // Needs both a key and a non-empty connection string; the string is empty when
                // Connessione was set to null or never set.
                if (_IDSQLite != -1 && false == string.IsNullOrEmpty(this._dtDispositivo.ConnectionString))
                {
                    // Queries again only when nothing is cached, the cached table is empty, or its
                    // first row's IDDISPOSITIVO text differs from the Guid key's text.
                    // Short-circuit order keeps Rows[0] from being read on an empty table.
                    if (null == this._dtDispositivo.Strumento || this._dtDispositivo.Strumento.Rows.Count == 0 ||
                           this._dtDispositivo.Strumento.Rows[0]["IDDISPOSITIVO"].ToString().CompareTo(_ID.ToString()) != 0)
                    {
                        // Dettaglio is called with the long key in this branch.
                        this._dtDispositivo.Dettaglio(_IDSQLite);
                    }
                    // A missing table after the query clears the panel through Resetta and leaves
                    // early.
                    if (_dtDispositivo.Strumento == null)
                    {
                        Resetta();
                        return retVal;
                    }
                    // Fields are filled first; the device-kind flags checked below are read only
                    // after CaricaDati has run.
                    if (1 == this._dtDispositivo.Strumento.Rows.Count)
                    {
                        this.CaricaDati(this._dtDispositivo.Strumento.Rows[0]);
                        retVal = true;

                        // Non-SD devices load either the alarm delays or the configuration,
                        // depending on _bIS_IO, and then the optional HACCP, setup and
                        // shared-variable sections. SD-card devices load only their SD
                        // configuration.
                        if (this._bIS_SDCard == false)
                        {
                            if (this._bIS_IO == false)
                            {
                                this.CaricaRitardi();
                            }
                            else
                            {
                                this.CaricaConfigurazione();
                            }
                            if (this._bIS_HACCP == true)
                                this.CaricaMisureHACCP();
                            if (this._bIS_SETUP == true)
                                this.CaricaSetup();
                            // Shared variables load only when DB sharing is enabled for the
                            // current connection string. Unlike the Guid path below, this path
                            // does not load the extra-mail setup.
                            if (DBLibrary.Dati.dtDBShareConfig.GetEnabledDBSharing(_conn.connectionString) == true)
                            {
                                this.CaricaVariabili();
                            }
                        }
                        else
                        {
                            this.CaricaConfigurazioneSD();
                        }
                    }
                }
                else
                {
                    // Shown when the key is -1 or the connection string is empty; nothing is
                    // loaded in that case.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi", "ERRORE: si sta tentando di accedere ad uno strumento senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // Standard mode uses the Guid key, with Guid.Empty meaning no device selected.
                if (Guid.Empty != this._ID && false == string.IsNullOrEmpty(this._dtDispositivo.ConnectionString))
                {
                    // Same reuse test as the datalogger branch: the cached row is kept when its
                    // IDDISPOSITIVO text matches the Guid's text.
                    if (null == this._dtDispositivo.Strumento || this._dtDispositivo.Strumento.Rows.Count == 0 ||
                           this._dtDispositivo.Strumento.Rows[0]["IDDISPOSITIVO"].ToString().CompareTo(this._ID.ToString()) != 0)
                    {
                        // Dettaglio is called with the Guid key in this branch.
                        this._dtDispositivo.Dettaglio(this._ID);
                    }

                    if (_dtDispositivo.Strumento == null)
                    {
                        Resetta();
                        return retVal;
                    }

                    // Exactly one row is required; a zero-row or multi-row result skips every
                    // loader below without resetting the panel.
                    if (1 == this._dtDispositivo.Strumento.Rows.Count)
                    {
                        this.CaricaDati(this._dtDispositivo.Strumento.Rows[0]);
                        retVal = true;

                        if (this._bIS_SDCard == false)
                        {
                            if (this._bIS_IO == false)
                            {
                                this.CaricaRitardi();
                            }
                            else
                            {
                                this.CaricaConfigurazione();
                            }
                            if (this._bIS_HACCP == true)
                                this.CaricaMisureHACCP();
                            if (this._bIS_SETUP == true)
                                this.CaricaSetup();
                            // Same condition as in the datalogger branch: DB sharing must be
                            // enabled for this connection string.
                            if (dtDBShareConfig.GetEnabledDBSharing(_conn.connectionString) == true)
                            {
                                this.CaricaVariabili();
                            }
                            // The extra-mail section is loaded for every non-SD device in Guid
                            // mode, after the other sections.
                            this.CaricaExtraMailSetup();
                        }
                        else
                        {
                            // SD-card devices skip delays, HACCP, setup, shared variables and
                            // extra mail, and load only the SD configuration.
                            this.CaricaConfigurazioneSD();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi", "ERRORE: si sta tentando di accedere ad uno strumento senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return retVal;
        }
    }
}
