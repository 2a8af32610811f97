/*
 * Shows and edits the record of a single instrument (device) in a panel; the instruction
 * configuration is not part of it. SettaPanel fills localised captions, column-header texts and
 * per-grid column-width tables, and CaricaCombo binds the lookup combos from the database.
 * AssociaDelegati and DisassociaDelegati wire edit events to wt_txtChange, which sets Modificato,
 * and VerificaCompilazione checks the required fields before a save. The connection, the flags and
 * an identifier must be set first: the Connessione setter copies the connection string into
 * _dtDispositivo, and Accedi then loads the device by Guid, or by SQLite ID when OnlyDatalogger is
 * set. Accedi then runs the loaders that match the flags.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PeltaDex;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using PeltaDex.exGrid;

using DBLibrary.Connessione;
using DBLibrary.Dati;

using AlnoTia.ctrl;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Pannello che espone le informazioni caratterizzanti uno strumento.
	///  N.B. LE INFORMAZIONI NON INCLUDONO LA CONFIGURAZIONE DELLE ISTRUZIONI
	/// </summary>
	public partial class pnlInfoStrumento : PeltaDex.wt_panel
	{
		#region "Variabili"

		/// <summary>
		/// Connection set through Connessione; CaricaCombo does nothing while it is null, and
		/// Accedi casts it to WTConnection to ask whether DB sharing is enabled.
		/// </summary>
		private DBConnection				_conn;
		/// <summary>
		/// Holds the loaded device in its Strumento table; Accedi reloads it only when row 0's
		/// IDDISPOSITIVO differs from _ID. It must be non-null before Connessione is assigned,
		/// because the setter writes its ConnectionString.
		/// </summary>
		private dtDispositivo				_dtDispositivo;

		/// <summary>
		/// Chooses Accedi's loader: false calls CaricaRitardi, true calls CaricaConfigurazione
		/// instead.
		/// </summary>
		private bool						_bIS_IO = false;
		/// <summary>
		/// When true, Accedi also calls CaricaSetup after the main data is loaded.
		/// </summary>
		private bool						_bIS_SETUP = false;
		/// <summary>
		/// When true, Accedi also calls CaricaMisureHACCP.
		/// </summary>
		private bool                        _bIS_HACCP = false;
		/// <summary>
		/// Column key to width, built by SettaPanel; only RITARDO_ALLARME and ALARM_DESCRI get a
		/// non-zero width (250 each).
		/// </summary>
		private System.Collections.Hashtable _colWidth = null;
		/// <summary>
		/// Column key to localised header text; most keys use the pnlInfoStrumento_None resource,
		/// whose default text is empty.
		/// </summary>
		private System.Collections.Hashtable _colMap = null;
		/// <summary>
		/// Widths for the configuration grid; the non-zero entries are NOME 350, TIPO 80, DESCRI
		/// 120 and RITARDO_ALLARME 100, 650 in all.
		/// </summary>
		private System.Collections.Hashtable _colWidthConfig = null;
		/// <summary>
		/// Widths for the shared-variables grid: ID 250, DESCRI 250, SHARED_DATA 100.
		/// </summary>
		private System.Collections.Hashtable _colWidthVariabili = null;
		/// <summary>
		/// Widths for the HACCP grid: DESCRI 250 and HACCP_ABILITATO 60.
		/// </summary>
		private System.Collections.Hashtable _colWidthHACCP = null;
		/// <summary>
		/// Widths for the custom-description grid: DESCRI and CUSTOM_DESCRI at 250 each.
		/// </summary>
		private System.Collections.Hashtable _colWidthCustomDescription = null;

		/// <summary>
		/// SD-card mode: CaricaCombo binds wt_SDModulo from a separate module load,
		/// VerificaCompilazione skips the port and address checks, and Accedi calls
		/// CaricaConfigurazioneSD instead of the other loaders.
		/// </summary>
		private bool _bIS_SDCard = false;
		/// <summary>
		/// Backing field of OnlyDatalogger; when true, Accedi looks the device up by _IDSQLite
		/// rather than by _ID.
		/// </summary>
		private bool _bIS_OnlySDCard = false;
		/// <summary>
		/// Module table cached by CaricaModuli on the non-SD path.
		/// </summary>
		private DataTable _dtModuli = null;
		
		/// <summary>
		/// Info-group editors; AssociaDelegati routes their edit-done or checked events to
		/// wt_txtChange.
		/// </summary>
		private AlnoTia.ctrl.wt_CheckAttribute wt_Abilitato;
		private AlnoTia.ctrl.wt_ComboAttribute wt_Modulo;
		private Infragistics.Win.Misc.UltraLabel lblIndirizzo;
		private Infragistics.Win.Misc.UltraLabel lblPorta;
		private Infragistics.Win.Misc.UltraLabel lblModulo;
		private Infragistics.Win.Misc.UltraLabel lblNodo;
		private Infragistics.Win.Misc.UltraLabel lblDescri;
		private Infragistics.Win.Misc.UltraLabel lblAbilitato;
		private Infragistics.Win.Misc.UltraLabel lblNote;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_StrumentoExplorer;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Note;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Descri;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Porta;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Nodo;
        private AlnoTia.ctrl.wt_ComboAttribute wt_Indirizzo;
        private Infragistics.Win.Misc.UltraLabel     lbl_DelayNoLink;
        private Infragistics.Win.Misc.UltraLabel     wt_lbl4mA;
		private Infragistics.Win.Misc.UltraLabel     wt_lbl20mA;
		
		private Infragistics.Win.Misc.UltraLabel wt_caption;

		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		/// <summary>
		/// SD-card module combo, bound only on the SD branch of CaricaCombo; VerificaCompilazione
		/// accepts it in place of wt_Modulo.
		/// </summary>
		private AlnoTia.ctrl.wt_ComboAttribute wt_SDModulo;
		private Infragistics.Win.Misc.UltraLabel lblSDNote;
		private Infragistics.Win.Misc.UltraLabel lblSDNrSerie;
		private Infragistics.Win.Misc.UltraLabel lblSDModulo;
		private Infragistics.Win.Misc.UltraLabel lblSDIsSDCard;
		private Infragistics.Win.Misc.UltraLabel lblSDDEscri;
		/// <summary>
		/// Its visibility is exactly what DeleteInEsecuzione reports.
		/// </summary>
		private System.Windows.Forms.Panel pnlAvanzamentoComandi;

		private Infragistics.Win.Misc.UltraLabel lblHACCPEnabled;
		#endregion


		#region "Proprietà"

		/// <summary>
		/// La proprietà mi riconsegna TRUE se sono in esecuzione le eliminazioni.
		/// </summary>
		public bool DeleteInEsecuzione { get { return pnlAvanzamentoComandi.Visible; } }

		/// <summary>
		/// Command labels; SettaPanel gives lblSave, lblElimina, lblUndo, wt_lblEsci and lblModify
		/// localised tooltips.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel lblSave;
		private Infragistics.Win.Misc.UltraLabel lblElimina;
		private Infragistics.Win.Misc.UltraLabel lblUndo;
		private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
		private Infragistics.Win.Misc.UltraLabel lblModify;
		private Infragistics.Win.Misc.UltraLabel lblModBusProtocol;
		/// <summary>
		/// Connection string taken from the WTConnection in the Connessione setter; empty when the
		/// connection is null.
		/// </summary>
		private string _sConn;
		/// <summary>
		/// Device key used by Accedi in normal mode; Guid.Empty makes Accedi show the access error
		/// instead of loading.
		/// </summary>
		private System.Guid _ID;
		/// <summary>
		/// Device key used by Accedi in datalogger mode; the value -1 is treated as unset and makes
		/// Accedi show the access error.
		/// </summary>
		private long _IDSQLite;

		/// <summary>
		/// Three-state flag: true binds the Modbus address list, false or null the standard list,
		/// and null also leaves wt_Modulo without a DataSource.
		/// </summary>
		private bool? _bIs_ModBus = null;

		/// <summary>
		/// Devo associare l'identificatore dello strumento dello pannello.
		/// </summary>
        public System.Guid IDStrumento 
		{ 
			get
			{
				return _ID;
			}

			// Assigning the ID does not load anything; Accedi compares it with the loaded row and
			// reloads only on a mismatch.
			set
			{
				_ID = value;
			}
		}

		/// <summary>
		/// Devo associare l'ID di Sqlite
		/// </summary>
		public long IDDispositivoDL
		{
			get
			{
				return _IDSQLite;
			}
			// Like IDStrumento, this only stores the key; Accedi reads it when OnlyDatalogger is
			// true.
			set
			{
				_IDSQLite = value;
			}
		}

		/// <summary>
		/// Espongo direttamente da pannello quella che e' la caption
		/// dell'info strumento.
		/// </summary>
		public string Caption 
		{ 
			get
			{
				return wt_caption.Text; 
			}
			// The same text is the title of the message boxes shown by CaricaCombo and Accedi.
			set
			{
				wt_caption.Text = value; 
			}
		}

		/// <summary>
		/// Devo forzare una connessione al database da pannello
		/// </summary>
		public DBConnection Connessione 
		{ 
			get
			{
				return _conn; 
			}

			set
			{
				// Cleared first so a null connection leaves an empty string, which makes Accedi's
				// IsNullOrEmpty check reject the access.
				_sConn = string.Empty;
				if (value != null)
				{
					// The cast means any DBConnection that is not a WTConnection throws
					// InvalidCastException here, before any field changes.
					_sConn =  ((WTConnection)value).connectionString;
				}
				
				_conn = value;
				// Pushed into _dtDispositivo so its Dettaglio lookups run against the same
				// database.
				_dtDispositivo.ConnectionString = _sConn;
			}
		}

		public bool ISSDCard 
		{ 
			get
			{
				return _bIS_SDCard;
			}
			set
			{
				// Setting the flag does not rebind anything; CaricaCombo, VerificaCompilazione and
				// Accedi read it when they run.
				_bIS_SDCard = value;
			}
		}

		public bool OnlyDatalogger
		{
			get { return _bIS_OnlySDCard; }
			set
			{
				// Only stored here; Accedi reads it through the getter to choose the SQLite-ID
				// path.
				_bIS_OnlySDCard = value;
			}
		}


		private void CaricaPorte( )
		{
		}

		//-----------------------------------
		private void CaricaModuli( )
		{
			// Built on the current _conn, so this must run after Connessione has been set.
			dtModuli dtMod= new dtModuli(_conn);
			// The upper-cased culture name of the resource manager selects the language of the
			// module descriptions.
			dtMod.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
			// The non-SD path passes false as the first argument, while the SD branch of
			// CaricaCombo passes true.
			dtMod.CaricaModuli(false, false);
			// Cached in _dtModuli; the SD branch of CaricaCombo does not update it.
			_dtModuli = dtMod.Moduli;
		}
		#endregion

		#region "Accesso ai dati"

		/// <summary>
		/// Ricarico tutte le jcombo
		/// </summary>
		private void SettaPanel( )
		{
			// Setto testo tabs..
			wt_StrumentoExplorer.Groups["Info"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabInfo","Info");
			wt_StrumentoExplorer.Groups["NoLink"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabNoLink","No Link");
			wt_StrumentoExplorer.Groups["StrumAlarm"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabAlarm","Alarm Description");
			wt_StrumentoExplorer.Groups["ConfigStrum"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabConfig","Configuration");
			wt_StrumentoExplorer.Groups["SetupStrum"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabSetup","Setup");
			// The SDCard group reuses the pnlInfoStrumento_TabInfo key, so it shows the same
			// caption as the Info group.
			wt_StrumentoExplorer.Groups["SDCard"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabInfo","Info");
			wt_StrumentoExplorer.Groups["SHARED"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabShared","Public data");
            wt_StrumentoExplorer.Groups["HACCP"].Text  = MDIMainForm.resourceMan.getString("pnlInfoStrumento_HACCP", "HACCP Setup");
            wt_StrumentoExplorer.Groups["SDCONFIGURATION"].Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_TabSDConfig", "Configuration");
			
			// Setto testo labels..
			this.lblSDModulo.Text= this.lblModulo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modulo","Modulo");
			this.lblNodo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo","Nodo");
			this.lblPorta.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta","Porta");
			this.lblIndirizzo.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo","Indirizzo");
			this.lblSDDEscri.Text = this.lblDescri.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Descrizione","Descrizione");
			this.lblAbilitato.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Abilitato","Abilitato");
			this.lblSDNote.Text = this.lblNote.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Note","Note");
			this.lbl_DelayNoLink.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_RitardoNoLink","Ritardo no link");
			this.wt_lbl4mA.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_4ma","Valore 4 mA");
			this.wt_lbl20mA.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_20ma","Valore 20 mA");
			this.lblSDIsSDCard.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_SDCard","SD Card");
			this.lblSDNrSerie.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_NrSerie","Nr Serie");
            this.lblHACCPEnabled.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_HACCPEnabled", "HACCP Enabled");
            this.lblModBusProtocol.Text = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modbus", "Protocollo Modbus");

            // Setto Map...
            _colMap = new System.Collections.Hashtable(50);
			// The tables are created again on every call, so calling SettaPanel a second time
			// replaces them instead of making Add throw on duplicate keys.
			_colWidth	= new System.Collections.Hashtable(50);
			_colWidthConfig = new System.Collections.Hashtable(50);
			_colWidthVariabili = new System.Collections.Hashtable(50);
            _colWidthHACCP	= new System.Collections.Hashtable(50);
			_colWidthCustomDescription	= new System.Collections.Hashtable();

			// Strumento normale...
			_colMap.Add("ID", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettID","ID"));
			_colMap.Add("NOME", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nome","Nome"));
			_colMap.Add("IDDISPOSITIVO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("IDDESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("TIPO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Tipo","Tipo"));
			_colMap.Add("IMPOSTAZIONI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("FROMSTRUM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("TOSTRUM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("IDVAR", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("UDM", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("DECIMALI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("VISUALIZZA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("SALVA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("PRINCIPALE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("VALORE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("ID_MAX", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("ID_MIN", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("VAL_MAX", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("VAL_MIN", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("ID_OFFSET", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("VAL_OFFSET", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("RITARDO_ALLARME", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettRitardoAllarme","Ritardo allarme [min]"));
			_colMap.Add("DATA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("STATO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("TIMER", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("STEP", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("IMPOSTAZIONE", MDIMainForm.resourceMan.getString("pnlInfoStrumento_None",""));
			_colMap.Add("DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescri","Descrizione"));
			_colMap.Add("CUSTOM_DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescriCustom","Personalizzazione"));
			_colMap.Add("SHARED_DATA", MDIMainForm.resourceMan.getString("pnlInfoStrumento_SHData", "Pubblica"));
			// ALARM_DESCRI reuses the DESCRI resource key, so both columns get the same header.
			_colMap.Add("ALARM_DESCRI", MDIMainForm.resourceMan.getString("pnlInfoStrumento_dettDescri","Descrizione"));
            // HACCP_ABILITATO reuses the text of the Abilitato label.
            _colMap.Add("HACCP_ABILITATO", MDIMainForm.resourceMan.getString("pnlInfoStrumento_Abilitato", "Abilitato"));
            
			// Larghezze colonne ungroupate...
			_colWidth.Add("ID", 0);
			_colWidth.Add("NOME", 0);
			_colWidth.Add("IDDISPOSITIVO", 0);
			_colWidth.Add("IDDESCRI", 0);
			_colWidth.Add("TIPO", 0);
			_colWidth.Add("IMPOSTAZIONI", 0);
			_colWidth.Add("FROMSTRUM", 0);
			_colWidth.Add("TOSTRUM", 0);
			_colWidth.Add("IDVAR", 0);
			_colWidth.Add("UDM", 0);
			_colWidth.Add("DECIMALI", 0);
			_colWidth.Add("VISUALIZZA", 0);
			_colWidth.Add("SALVA", 0);
			_colWidth.Add("PRINCIPALE", 0);
			_colWidth.Add("VALORE", 0);
			_colWidth.Add("ID_MAX", 0);
			_colWidth.Add("ID_MIN", 0);
			_colWidth.Add("VAL_MAX", 0);
			_colWidth.Add("VAL_MIN", 0);
			_colWidth.Add("ID_OFFSET", 0);
			_colWidth.Add("VAL_OFFSET", 0);
			// _colWidth has keys with no entry in _colMap, such as ID_RITARDOALLARME, INVERTI and
			// ICONANR, while CUSTOM_DESCRI, SHARED_DATA and HACCP_ABILITATO have headers but no
			// width here.
			_colWidth.Add("ID_RITARDOALLARME", 0);
			_colWidth.Add("RITARDO_ALLARME", 250);
			_colWidth.Add("DATA", 0);
			_colWidth.Add("STATO", 0);
			_colWidth.Add("TIMER", 0);
			_colWidth.Add("STEP", 0);
			_colWidth.Add("IMPOSTAZIONE", 0);
			_colWidth.Add("DESCRI", 0);
			_colWidth.Add("INVERTI", 0);
			_colWidth.Add("ORDINE_VIS", 0);
			_colWidth.Add("AUT_CICLI", 0);
			_colWidth.Add("INPUT_ALLARME", 0);
			_colWidth.Add("ICONANR", 0);
			_colWidth.Add("ICONATPCNR", 0);
			_colWidth.Add("DISPLAYNR", 0);
			_colWidth.Add("ALARM_DESCRI", 250);

			// Larghezze colonne configurazione....
			_colWidthConfig.Add("ID", 0);
			// Unlike _colWidth, this table gives NOME, TIPO and DESCRI a width and uses 100 rather
			// than 250 for RITARDO_ALLARME.
			_colWidthConfig.Add("NOME", 350);
			_colWidthConfig.Add("IDDISPOSITIVO", 0);
			_colWidthConfig.Add("IDDESCRI", 0);
			_colWidthConfig.Add("TIPO", 80);
			_colWidthConfig.Add("IMPOSTAZIONI", 0);
			_colWidthConfig.Add("FROMSTRUM", 0);
			_colWidthConfig.Add("TOSTRUM", 0);
			_colWidthConfig.Add("IDVAR", 0);
			_colWidthConfig.Add("UDM", 0);
			_colWidthConfig.Add("DECIMALI", 0);
			_colWidthConfig.Add("VISUALIZZA", 0);
			_colWidthConfig.Add("SALVA", 0);
			_colWidthConfig.Add("PRINCIPALE", 0);
			_colWidthConfig.Add("VALORE", 0);
			_colWidthConfig.Add("ID_MAX", 0);
			_colWidthConfig.Add("ID_MIN", 0);
			_colWidthConfig.Add("VAL_MAX", 0);
			_colWidthConfig.Add("VAL_MIN", 0);
			_colWidthConfig.Add("ID_OFFSET", 0);
			_colWidthConfig.Add("VAL_OFFSET", 0);
			_colWidthConfig.Add("ID_RITARDOALLARME", 0);
			_colWidthConfig.Add("RITARDO_ALLARME", 100);
			_colWidthConfig.Add("DATA", 0);
			_colWidthConfig.Add("STATO", 0);
			_colWidthConfig.Add("TIMER", 0);
			_colWidthConfig.Add("STEP", 0);
			_colWidthConfig.Add("IMPOSTAZIONE", 0);
			_colWidthConfig.Add("DESCRI", 120);
			_colWidthConfig.Add("INVERTI", 0);
			_colWidthConfig.Add("ORDINE_VIS", 0);
			_colWidthConfig.Add("AUT_CICLI", 0);
			_colWidthConfig.Add("INPUT_ALLARME", 0);

			_colWidthVariabili.Add("ID", 250);
			_colWidthVariabili.Add("DESCRI", 250);
			_colWidthVariabili.Add("SHARED_DATA",100);
            
            _colWidthHACCP.Add("DESCRI", 250);
            _colWidthHACCP.Add("HACCP_ABILITATO", 60);

			_colWidthCustomDescription.Add("DESCRI", 250);
			_colWidthCustomDescription.Add("CUSTOM_DESCRI", 250);

            // Each label gets its own UltraToolTipInfo; infoTT is reassigned to a new instance
            // before each SetUltraToolTip.
            UltraToolTipInfo infoTT = new UltraToolTipInfo();
            infoTT.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
            toolTipPanel.SetUltraToolTip(this.wt_lblEsci, infoTT);

			infoTT = new UltraToolTipInfo();
			infoTT.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Elimina", "Elimina");
			toolTipPanel.SetUltraToolTip(this.lblElimina, infoTT);

            infoTT = new UltraToolTipInfo();
			infoTT.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica");
			toolTipPanel.SetUltraToolTip(this.lblModify, infoTT);

			infoTT = new UltraToolTipInfo();
			infoTT.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva");
			toolTipPanel.SetUltraToolTip(this.lblSave, infoTT);

			infoTT = new UltraToolTipInfo();
			infoTT.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Annulla", "Annulla");
			toolTipPanel.SetUltraToolTip(this.lblUndo, infoTT);
			
		}

		/// <summary>
		/// Ricarico tutti i combo.
		/// </summary>
		private void CaricaCombo( )
		{
			// With no connection the method returns silently and leaves every combo unbound.
			if (_conn != null)
			{
				try
				{
					// The normal path binds four combos from the main database; the SD path binds
					// only wt_SDModulo.
					if (_bIS_SDCard == false)
					{
						// Carico i riferimenti..
						CaricaModuli();
						
						// Aggancio elenco nodi..
						dtNodo dtNodo= new dtNodo(_conn);
						// ValueMember and DisplayMember are set before DataSource on each combo,
						// so the binding uses the intended columns.
						wt_Nodo.ValueMember = "IDNODO";
						wt_Nodo.DisplayMember = "NOME";
						// The node list comes from dtNodo.DaiElenco with true as its argument.
						wt_Nodo.DataSource = dtNodo.DaiElenco(true);

						// Elenco porte..PRECISAZIONE: devo ottenere le porte recepite dal sistema
						wt_Porta.ValueMember = "PORTA";
						wt_Porta.DisplayMember = "PORTA";
						// The PORTA column serves as both key and display text, so the stored
						// value is the port name itself.
						wt_Porta.DataSource = GetPorteSeriali();
				
						// Elenco indirizzi..
						wt_Indirizzo.ValueMember = "INDIRIZZO";
						wt_Indirizzo.DisplayMember = "INDIRIZZO";
						// Only _bIs_ModBus == true selects IndirizziModbus; null and false both
						// fall to MDIMainForm.Indirizzi.
						wt_Indirizzo.DataSource = (_bIs_ModBus == true) ? MDIMainForm.IndirizziModbus : MDIMainForm.Indirizzi;

						wt_Modulo.ValueMember = "IDMODULO";
						wt_Modulo.DisplayMember = "DESCRI";
						// When _bIs_ModBus is null, wt_Modulo gets its members set but no
						// DataSource.
						if (_bIs_ModBus != null)
						{
							wt_Modulo.DataSource = GetModuli();
						}
					}
					else
					{
						// DA SQLITE!
						// Carico i riferimenti..
						dtModuli dtMod= new dtModuli(_conn);
						dtMod.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
						// A separate dtModuli is built here, with true as the first argument;
						// _dtModuli is left unchanged.
						dtMod.CaricaModuli(true, false);

						wt_SDModulo.ValueMember = "IDMODULO";
						wt_SDModulo.DisplayMember = "DESCRI";
						wt_SDModulo.DataSource = dtMod.Moduli;
					}
				}
				catch(Exception ex)
				{
					// Any exception from either branch ends up here, with Caption as the title;
					// combos bound before the failure stay bound.
					MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError","Errore generico: ") + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

				}
			}
		}

		/// <summary>
		/// Disassocio i delegati nei confronti del cambiamento di un valore (su pannello)
		/// </summary>
		private void DisassociaDelegati()
		{

			// Mirrors AssociaDelegati handler for handler. Removing with a new delegate instance
			// works because delegates compare equal by target and method.
			wt_Modulo.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
			wt_Porta.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
			wt_Indirizzo.txtEditDoneEvent -= new wt_ComboAttribute.txtEditDone(wt_txtChange);
			wt_Descri.txtEditDoneEvent -= new wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Note.txtEditDoneEvent -= new wt_SimpleAttribute.txtEditDone(wt_txtChange);
			// The checkbox uses a plain EventHandler, so wt_txtChange takes the EventArgs
			// signature shared by all these events.
			wt_Abilitato.CheckedChanged -= new EventHandler(wt_txtChange);
			
			// The port combo also has its own ValueChanged handler, besides the edit-done event
			// that sets Modificato.
			wt_Porta.ValueChanged -= new EventHandler(wt_Porta_ValueChanged);
		}

		/// <summary>
		/// Associo i delegati nei confronti del cambiamento di un valore (su pannello)
		/// </summary>
		private void AssociaDelegati()
		{
			// Associo delegati al cambiamento di un valore!
			wt_Modulo.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
			// Subscriptions add up: calling this twice without DisassociaDelegati in between runs
			// each handler twice per edit.
			wt_Porta.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
			wt_Indirizzo.txtEditDoneEvent += new wt_ComboAttribute.txtEditDone(wt_txtChange);
			wt_Descri.txtEditDoneEvent += new wt_SimpleAttribute.txtEditDone(wt_txtChange);
			wt_Note.txtEditDoneEvent += new wt_SimpleAttribute.txtEditDone(wt_txtChange);
			wt_Abilitato.CheckedChanged += new EventHandler(wt_txtChange);
			
			// wt_Porta_ValueChanged is wired separately from the edit-done handler on the same
			// combo.
			wt_Porta.ValueChanged += new EventHandler(wt_Porta_ValueChanged);
		}

		/// <summary>
		/// Verifico che tutti i dati siano in ordine per poter salvare un dispositivo.
		/// </summary>
		private bool VerificaCompilazione()
		{
			// Starts true; the else-if chain stops at the first failing check, so at most one
			// warning is shown per call.
			bool bRv = true;

			try
			{
				// Verifico Modulo.
                if (wt_Modulo.StringValue == string.Empty && wt_SDModulo.StringValue == string.Empty)
					{
						// The module is missing only when both wt_Modulo and wt_SDModulo are
						// empty; a value in either one passes.
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ModuloReq","Attenzione: il nome del modulo è un requisito essenziale!"),
							this.wt_caption.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						bRv = false;
					} else if (wt_Porta.StringValue == string.Empty && !_bIS_SDCard)
					{
						// The port is required only outside SD-card mode.
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_PortaReq","Attenzione: la porta seriale utilizzata per la comunicazione è un requisito essenziale!"),
							this.wt_caption.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						bRv = false;
					}
						// Indirizzo..
					else if (wt_Indirizzo.StringValue == string.Empty && !_bIS_SDCard)
					{
						// The address is also required only outside SD-card mode.
						MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_IndirizzoReq","Attenzione: l'indirizzo è un requisito essenziale!"),
							this.wt_caption.Text,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						bRv = false;
					}
			}
			catch (Exception wtse)
			{
				// Any exception while reading the fields is shown as a warning and counts as a
				// failed check.
				MessageBox.Show("Info Strumento - Verifica Compilazione: " + wtse.Message, this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				bRv = false;
			}
			return bRv;
		}	//fine di verifica compilazione.

		#endregion

		#region "Handler del pannello"

		/// <summary>
		/// Quando in un wt_txt del pannello avviene un cambiamento di valore.
		/// </summary>
		/// <param name="sender">Oggetto generatore del messaggio</param>
		/// <param name="ce">Parametri dell'evento</param>
		private void wt_txtChange(object sender, System.EventArgs ce)
		{
			// Every wired editor change sets the flag; nothing here ever sets it back to false.
			this.Modificato = true;
		}
		#endregion

		#region Accedi
		//-----------------------------
		public bool Accedi()
		{
			// Becomes true only when exactly one device row is loaded and passed to CaricaDati.
			bool bRv = false;
			// The language is set before Dettaglio runs, so the loaded descriptions follow the
			// current culture.
			_dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();

			// Datalogger mode looks the device up by _IDSQLite; otherwise the Guid branch below
			// uses _ID.
			if (OnlyDatalogger)
			{
				// Both a set SQLite ID (not -1) and a non-empty connection string are required,
				// else the access error below is shown.
				if ((_IDSQLite != -1) && (string.IsNullOrEmpty(_dtDispositivo.ConnectionString) == false))
				{
					// Devo verificare che il dispositivo caricato e' lo stesso di quello richiesto?
					if ((_dtDispositivo.Strumento == null) || (_dtDispositivo.Strumento.Rows.Count == 0) ||
						string.Compare(_dtDispositivo.Strumento.Rows[0]["IDDISPOSITIVO"].ToString(), this._ID.ToString()) != 0)
						_dtDispositivo.Dettaglio(_IDSQLite);
					
					// Popolo oggetto.
					if (_dtDispositivo.Strumento == null)
						this.Resetta();
					else if (_dtDispositivo.Strumento.Rows.Count == 1)
					{
						// A null table calls Resetta; exactly one row loads the data. Zero or
						// several rows do neither, so the panel keeps its old content and false is
						// returned.
						this.CaricaDati(_dtDispositivo.Strumento.Rows[0]);
						bRv = true;
						// Outside SD-card mode the flags choose extra loaders; in SD mode only
						// CaricaConfigurazioneSD runs.
						if (_bIS_SDCard == false)
						{
							// Delays and configuration are exclusive: IO devices load the
							// configuration, others the alarm delays.
							if (_bIS_IO == false)
								CaricaRitardi();
							else CaricaConfigurazione();
                            if (_bIS_HACCP)
                                CaricaMisureHACCP();
							if (_bIS_SETUP)
								CaricaSetup();
							// The variables load only if DB sharing is enabled for the connection
							// string of _conn.
							if (dtDBShareConfig.GetEnabledDBSharing(((WTConnection)_conn).connectionString))
								CaricaVariabili();
						}
						else CaricaConfigurazioneSD();
					}
				}
				else
					MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi",
						"ERRORE: si sta tentando di accedere ad uno strumento senza prima esprimerne l'identificatore e/o specificare la connessione al database."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				
			}
			else if ((this._ID != System.Guid.Empty) && (string.IsNullOrEmpty(_dtDispositivo.ConnectionString) == false))
			{
				// Devo verificare che il dispositivo caricato e' lo stesso di quello richiesto?
				if ((_dtDispositivo.Strumento == null) || (_dtDispositivo.Strumento.Rows.Count == 0) ||
					string.Compare(_dtDispositivo.Strumento.Rows[0]["IDDISPOSITIVO"].ToString(), this._ID.ToString()) != 0)
					_dtDispositivo.Dettaglio(this._ID);
					
				// Popolo oggetto.
				if (_dtDispositivo.Strumento == null)
					this.Resetta();
				else if (_dtDispositivo.Strumento.Rows.Count == 1)
				{
					// Same flow as the datalogger branch, but keyed by the Guid: Dettaglio(_ID)
					// instead of Dettaglio(_IDSQLite).
					this.CaricaDati(_dtDispositivo.Strumento.Rows[0]);
					bRv = true;
					// Same loader choice as in the datalogger branch: SD mode runs only
					// CaricaConfigurazioneSD.
					if (_bIS_SDCard == false)
					{
						if (_bIS_IO == false)
							CaricaRitardi();
						else CaricaConfigurazione();
                        if (_bIS_HACCP)
                            CaricaMisureHACCP();
						if (_bIS_SETUP)
							CaricaSetup();
						// As above, the sharing check again casts _conn to WTConnection.
						if (dtDBShareConfig.GetEnabledDBSharing(((WTConnection)_conn).connectionString))
							CaricaVariabili();
					}
					else CaricaConfigurazioneSD();
				}
			}
			else
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ErrAccedi",
					"ERRORE: si sta tentando di accedere ad uno strumento senza prima esprimerne l'identificatore e/o specificare la connessione al database."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			// False on the access error, on a null table and on any row count other than one.
			return bRv;
		}

		#endregion
    }
}
