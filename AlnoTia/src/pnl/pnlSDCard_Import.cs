/*
 * Runs a three-step wizard that scans an SD card folder for data logger files, lists them in a
 * grid and imports the checked ones into the tables of a dtSDCardImport. Step 0 picks automatic or
 * manual mode, step 1 holds the folder path, and step 2 shows what RicercaFile and EsaminaFile put
 * into _dsElencoFile: one row per module and series in automatic mode, or instrument rows with
 * file child rows joined by the relation REL in manual mode. The finish button loads _dtImport and
 * starts the BackgroundWorker, whose DoWork calls SettaStrumenti to find or create a device for
 * each checked file, then ImportaDati to decode each file's records after its first 512 bytes into
 * Dati and Eventi rows, then saves and may delete the imported files. Each id has two forms, GUID
 * strings and short numeric strings; OnlyDatalogger picks the form and whether device ids are
 * Int64 or Guid. Progress goes to a modal dlgInfoWorking dialog, and the worker thread can be
 * aborted from the progress panel.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

#endregion // Using directives

namespace AlnoTia.pnl
{
    /// <summary>
    /// Summary description for pnlSDCard_import.
    /// </summary>
    public partial class pnlSDCard_Import: wt_panel
    {
        #region Members

        /// <summary>
        /// Database connection used by every load and save. The Connessione setter always replaces
        /// it, while SettaPanel only fills it when it is still null.
        /// </summary>
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// True for automatic mode, where only the newest file of each module and series is listed
        /// in one flat table; false lists every file as a child row under its instrument.
        /// CreaStruttura, EsaminaFile, SettaStrumenti, ImportaDati and the grid handlers all read
        /// it, so the list must be rebuilt whenever it changes.
        /// </summary>
        private bool _bAuto;
        /// <summary>
        /// Chooses the id forms. When true, device ids are Int64 and variable and module ids are
        /// the short numeric *_SQLITE strings; when false, device ids are Guid and variables use
        /// the GUID strings. When true, DoWork also compacts the database after a full import.
        /// </summary>
        private bool _bOnlyDatalogger;
        /// <summary>
        /// Table of known file extensions, loaded by SettaPanel. RicercaFile looks each extension
        /// up with Rows.Find on this table, so it must be loaded before any scan.
        /// </summary>
        private DataTable _dtExt;
        /// <summary>
        /// Rows found on the card, bound to grdFiles. CreaStruttura disposes and replaces this
        /// DataSet, so the grid has to be rebound after every rebuild, which the scan callers do.
        /// </summary>
        private DataSet _dsElencoFile;
        /// <summary>
        /// Import tables (Dispositivi, TPC, Dettagli, Dati, Eventi). Created and loaded on the
        /// first finish click and then reused by every later import in the same panel.
        /// </summary>
        private DBLibrary.Dati.dtSDCardImport _dtImport;
        /// <summary>
        /// Set when the worker thread was aborted or SettaStrumenti could not read module details;
        /// RunWorkerCompleted shows the abort notice for it and then clears it.
        /// </summary>
        private bool _bAbort;
        /// <summary>
        /// Names of files whose per-file import failed. DoWork clears it at the start of each run
        /// and skips these names when deleting imported files, so they stay on the card.
        /// </summary>
        private ArrayList _fileErr = new ArrayList();

        #endregion // Members


        #region Init

        /// <summary>
        /// Table names inside _dsElencoFile; TAB_CHILD exists only in manual mode, where it holds
        /// one row per file.
        /// </summary>
        const string TAB_PARENT = "PARENT";
        const string TAB_CHILD = "CHILD";
        /// <summary>
        /// Column names of the file list. They also form the column caption resource keys, looked
        /// up as "SDCard_Import_" followed by the name in grdFiles_InitializeLayout.
        /// </summary>
        const string COL_NAME = "Nome";
        const string COL_SERIE = "Serie";
        const string COL_FILENAME = "Filename";
        const string COL_PROG = "Prog";
        const string COL_SEL = "Sel";
        const string COL_FROM = "Dal";
        const string COL_TO = "Al";
        const string COL_IDModulo = "IDModulo";
        const string COL_LEN = "LEN";

        /// <summary>
        /// Module ids in GUID form. DaiPeriodoFile and ImportaDati switch on each of them together
        /// with its _SQLITE counterpart, so a model is decoded the same way in both modes.
        /// </summary>
        const string IDPLUS200EX = "56f6e3e9-9b9d-42a4-a451-fd06429f0227";
        const string IDPLUS200DL3 = "56f6e3e9-9b9d-42a4-a451-fd06429f0228";
        const string IDNECTOR200 = "56f6e3e9-9b9d-42a4-a451-fd06429f0229";

        /// <summary>
        /// Variable ids in GUID form for the readings and flags written to Dati; each has a partner
        /// with the _SQLITE suffix used instead when OnlyDatalogger is true.
        /// </summary>
        const string PLUS200EX_AMBIENTE = "14224a68-1a41-4933-8c80-fff72892ad36";
        const string PLUS200DL3_TEMP_SONDA1 = "14224a68-1a41-4933-8c80-fff72892ad17";
        const string PLUS200DL3_ALL_SONDA1 = "14224a68-1a41-4933-8c80-fff72892ad18";
        const string PLUS200DL3_STBY_SONDA1 = "14224a68-1a41-4933-8c80-fff72892ad19";
        const string PLUS200DL3_IN_SONDA1 = "14224a68-1a41-4933-8c80-fff72892ad1a";
        const string PLUS200DL3_ERR_SONDA1 = "14224a68-1a41-4933-8c80-fff72892ad12";
        const string PLUS200DL3_TEMP_SONDA2 = "14224a68-1a41-4933-8c80-fff72892ad1b";
        const string PLUS200DL3_ALL_SONDA2 = "14224a68-1a41-4933-8c80-fff72892ad1c";
        const string PLUS200DL3_STBY_SONDA2 = "14224a68-1a41-4933-8c80-fff72892ad1d";
        const string PLUS200DL3_IN_SONDA2 = "14224a68-1a41-4933-8c80-fff72892ad1e";
        const string PLUS200DL3_ERR_SONDA2 = "14224a68-1a41-4933-8c80-fff72892ad11";
        const string PLUS200DL3_TEMP_SONDA3 = "14224a68-1a41-4933-8c80-fff72892ad16";
        const string PLUS200DL3_ALL_SONDA3 = "14224a68-1a41-4933-8c80-fff72892ad15";
        const string PLUS200DL3_STBY_SONDA3 = "14224a68-1a41-4933-8c80-fff72892ad14";
        const string PLUS200DL3_IN_SONDA3 = "14224a68-1a41-4933-8c80-fff72892ad13";
        const string PLUS200DL3_ERR_SONDA3 = "14224a68-1a41-4933-8c80-fff72892ad10";

        /// <summary>
        /// Nector200 variable ids in GUID form: four temperatures, the shared fifth value as
        /// humidity or pressure, min and max alarms, errors, standby, power on, enable flags and
        /// seven inputs.
        /// </summary>
        const string NECTOR200_TEMP_SONDA1 = "56f6e3e9-9b9d-42a4-a001-fd06429f0229";
        const string NECTOR200_TEMP_SONDA2 = "56f6e3e9-9b9d-42a4-a002-fd06429f0229";
        const string NECTOR200_TEMP_SONDA3 = "56f6e3e9-9b9d-42a4-a003-fd06429f0229";
        const string NECTOR200_TEMP_SONDA4 = "56f6e3e9-9b9d-42a4-a004-fd06429f0229";
        const string NECTOR200_UMIDIT_SONDA5 = "56f6e3e9-9b9d-42a4-a005-fd06429f0229";
        const string NECTOR200_PRESSIONE_SONDA5 = "56f6e3e9-9b9d-42a4-a006-fd06429f0229";
        const string NECTOR200_ALLARME_TEMP_MIN_SONDA1 = "56f6e3e9-9b9d-42a4-a029-fd06429f0229";
        const string NECTOR200_ALLARME_TEMP_MIN_SONDA3 = "56f6e3e9-9b9d-42a4-a030-fd06429f0229";
        const string NECTOR200_ALLARME_TEMP_MAX_SONDA1 = "56f6e3e9-9b9d-42a4-a031-fd06429f0229";
        const string NECTOR200_ALLARME_TEMP_MAX_SONDA3 = "56f6e3e9-9b9d-42a4-a032-fd06429f0229";
        const string NECTOR200_ERR_SONDA1 = "56f6e3e9-9b9d-42a4-a009-fd06429f0229";
        const string NECTOR200_ERR_SONDA2 = "56f6e3e9-9b9d-42a4-a010-fd06429f0229";
        const string NECTOR200_ERR_SONDA3 = "56f6e3e9-9b9d-42a4-a011-fd06429f0229";
        const string NECTOR200_ERR_SONDA4 = "56f6e3e9-9b9d-42a4-a012-fd06429f0229";
        const string NECTOR200_ERR_SONDA5 = "56f6e3e9-9b9d-42a4-a013-fd06429f0229";
        const string NECTOR200_STBY = "56f6e3e9-9b9d-42a4-a014-fd06429f0229";
        const string NECTOR200_POWER_ON = "56f6e3e9-9b9d-42a4-a015-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA1 = "56f6e3e9-9b9d-42a4-a016-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA2 = "56f6e3e9-9b9d-42a4-a017-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA3 = "56f6e3e9-9b9d-42a4-a018-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA4 = "56f6e3e9-9b9d-42a4-a019-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA5_U = "56f6e3e9-9b9d-42a4-a020-fd06429f0229";
        const string NECTOR200_ABILITAZIONE_SONDA5_P = "56f6e3e9-9b9d-42a4-a021-fd06429f0229";
        const string NECTOR200_IN1 = "56f6e3e9-9b9d-42a4-a022-fd06429f0229";
        const string NECTOR200_IN2 = "56f6e3e9-9b9d-42a4-a023-fd06429f0229";
        const string NECTOR200_IN3 = "56f6e3e9-9b9d-42a4-a024-fd06429f0229";
        const string NECTOR200_IN4 = "56f6e3e9-9b9d-42a4-a025-fd06429f0229";
        const string NECTOR200_IN5 = "56f6e3e9-9b9d-42a4-a026-fd06429f0229";
        const string NECTOR200_IN6 = "56f6e3e9-9b9d-42a4-a027-fd06429f0229";
        const string NECTOR200_IN7 = "56f6e3e9-9b9d-42a4-a028-fd06429f0229";

        /// <summary>
        /// Module ids in short numeric form, compared against the module id of each list row when
        /// OnlyDatalogger is true.
        /// </summary>
        const string IDPLUS200EX_SQLITE = "1";
        const string IDPLUS200DL3_SQLITE = "2";
        const string IDNECTOR200_SQLITE = "3";

        /// <summary>
        /// Variable ids in short numeric form; each one pairs with the GUID constant of the same
        /// name without the suffix, and both are passed together to SetLogInfo.
        /// </summary>
        const string PLUS200EX_AMBIENTE_SQLITE = "1";
        const string PLUS200DL3_TEMP_SONDA1_SQLITE = "2";
        const string PLUS200DL3_ALL_SONDA1_SQLITE = "3";
        const string PLUS200DL3_STBY_SONDA1_SQLITE = "4";
        const string PLUS200DL3_IN_SONDA1_SQLITE = "5";
        const string PLUS200DL3_ERR_SONDA1_SQLITE = "6";
        const string PLUS200DL3_TEMP_SONDA2_SQLITE = "7";
        const string PLUS200DL3_ALL_SONDA2_SQLITE = "8";
        const string PLUS200DL3_STBY_SONDA2_SQLITE = "9";
        const string PLUS200DL3_IN_SONDA2_SQLITE = "10";
        const string PLUS200DL3_ERR_SONDA2_SQLITE = "11";
        const string PLUS200DL3_TEMP_SONDA3_SQLITE = "12";
        const string PLUS200DL3_ALL_SONDA3_SQLITE = "13";
        const string PLUS200DL3_STBY_SONDA3_SQLITE = "14";
        const string PLUS200DL3_IN_SONDA3_SQLITE = "15";
        const string PLUS200DL3_ERR_SONDA3_SQLITE = "16";

        const string NECTOR200_TEMP_SONDA1_SQLITE = "17";
        const string NECTOR200_TEMP_SONDA2_SQLITE = "18";
        const string NECTOR200_TEMP_SONDA3_SQLITE = "19";
        const string NECTOR200_TEMP_SONDA4_SQLITE = "20";
        const string NECTOR200_UMIDIT_SONDA5_SQLITE = "21";
        const string NECTOR200_PRESSIONE_SONDA5_SQLITE = "22";
        /// <summary>
        /// These four alarm ids are numbered after the input ids; the numeric id list that
        /// ImportaDati passes to GetDescri for Nector200 starts with them.
        /// </summary>
        const string NECTOR200_ALLARME_TEMP_MIN_SONDA1_SQLITE = "45";
        const string NECTOR200_ALLARME_TEMP_MIN_SONDA3_SQLITE = "46";
        const string NECTOR200_ALLARME_TEMP_MAX_SONDA1_SQLITE = "47";
        const string NECTOR200_ALLARME_TEMP_MAX_SONDA3_SQLITE = "48";
        const string NECTOR200_ERR_SONDA1_SQLITE = "25";
        const string NECTOR200_ERR_SONDA2_SQLITE = "26";
        const string NECTOR200_ERR_SONDA3_SQLITE = "27";
        const string NECTOR200_ERR_SONDA4_SQLITE = "28";
        const string NECTOR200_ERR_SONDA5_SQLITE = "29";
        const string NECTOR200_STBY_SQLITE = "30";
        const string NECTOR200_POWER_ON_SQLITE = "31";
        const string NECTOR200_ABILITAZIONE_SONDA1_SQLITE = "32";
        const string NECTOR200_ABILITAZIONE_SONDA2_SQLITE = "33";
        const string NECTOR200_ABILITAZIONE_SONDA3_SQLITE = "34";
        const string NECTOR200_ABILITAZIONE_SONDA4_SQLITE = "35";
        const string NECTOR200_ABILITAZIONE_SONDA5_U_SQLITE = "36";
        const string NECTOR200_ABILITAZIONE_SONDA5_P_SQLITE = "37";
        const string NECTOR200_IN1_SQLITE = "38";
        const string NECTOR200_IN2_SQLITE = "39";
        const string NECTOR200_IN3_SQLITE = "40";
        const string NECTOR200_IN4_SQLITE = "41";
        const string NECTOR200_IN5_SQLITE = "42";
        const string NECTOR200_IN6_SQLITE = "43";
        const string NECTOR200_IN7_SQLITE = "44";

        /// <summary>
        /// Progress dialog shown modally by wt_btnEnd_Click while the worker runs. The worker
        /// writes to it through MSG and Chiudi, and the progress handler through ProgressChanged.
        /// </summary>
        private AlnoTia.Dlg.dlgInfoWorking _dlgInfo = new AlnoTia.Dlg.dlgInfoWorking();

        /// <summary>
        /// Current wizard step, from 0 to 2. VisualizzaStep also uses it as the index into
        /// imgCaption, which holds three images, so it must stay in that range.
        /// </summary>
        private int _iStep = 1;
        /// <summary>
        /// Passo di partenza passato a SettaPanel da pnlSDCard_Strumento, che imposta StepInit a 0:
        /// il wizard mostra l'elenco dei file (passo 1) e Indietro torna alla scelta della cartella.
        /// </summary>
        public static class TipoProgress
        {
            public const int ValueTime = 1;
        }
        /// <summary>
        /// Step on which the finish button becomes active and the next button is disabled.
        /// </summary>
        private int _endStep = (int)2;
        /// <summary>
        /// Step on which the back button is disabled. StepInit changes it, and a value above 0 also
        /// makes SettaPanel build the list structure right away.
        /// </summary>
        private int _initStep = (int)1;

        /// <summary>
        /// Module and series filters used by the next button's scan. They stay empty, which means
        /// no filter, unless Ricalcola sets them.
        /// </summary>
        private string _IDModulo = string.Empty;
        private string _Serie = string.Empty;

        /// <summary>
        /// Language code passed to dtSDCardExt.Moduli when SettaPanel loads the extension table.
        /// </summary>
        private string _sLingua = "IT";
        /// <summary>
        /// Last Int64 device id given out in numeric mode. long.MinValue means none yet, so the
        /// first new device asks _dtImport for an id and every later one adds 1 to the previous id.
        /// </summary>
        private long _iNewDevice = long.MinValue;

        /// <summary>
        /// Builds the controls, makes the three step panels fill the work area and reads the
        /// default card path. Only one step panel is shown at a time; VisualizzaStep picks it.
        /// </summary>
        public pnlSDCard_Import()
        {
            InitializeComponent();

            _conn = null;
            // An empty DataSet with no tables until CreaStruttura runs, so Ricalcola and the next
            // button's scan both depend on that call having been made first.
            _dsElencoFile = new DataSet();

            this.Tipo = "SDCARD_IMPORT";

            this.Modificato = false;

            pnlStep0.Dock = DockStyle.Fill;
            pnlStep1.Dock = DockStyle.Fill;
            pnlStep2.Dock = DockStyle.Fill;

            try
            {
				// Default path from the first row of the configuration table.
				this.wt_SDCardPath.Value = MDIMainForm._configurazione.TNET_Config.Rows[0]["SDCard_PathDefault"].ToString();
            }
            catch
            {
                // Any failure reading the configuration, such as an empty table, leaves the path
                // empty, and the next button then does not scan.
                this.wt_SDCardPath.Value = string.Empty;
            }

            // Starts on the file-list step; SettaPanel later replaces this with the step its
            // caller asks for.
            _iStep = 1;
        }

        public bool Auto
        {
            // Reads and writes _bAuto directly; setting it does not rebuild the list structure or
            // update the two mode check boxes.
            get { return _bAuto; }
            set { _bAuto = value; }
        }

        /// <summary>
        /// Write-only. It always replaces the connection, unlike SettaPanel, which keeps one that
        /// is already set.
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            set { _conn = value; }
        }

        /// <summary>
        /// Sets the step on which back is disabled. Set it before SettaPanel, which reads it to
        /// decide whether to build the list structure.
        /// </summary>
        public int StepInit
        {
            set { _initStep = value; }
        }

        public bool ShowBtnClose
        {
            // Shows or hides the bottom cancel button and the close icon in the caption together.
            set { this.wt_btnCancel.Visible = this.lblEsci.Visible = value; }
        }

        /// <summary>
        /// Setting it rebuilds the list structure at once, because the type of the IDDISPOSITIVO
        /// column depends on it; any rows already found are discarded.
        /// </summary>
        public bool OnlyDatalogger
        {
            get { return _bOnlyDatalogger; }
            set
            {
                _bOnlyDatalogger = value;
                CreaStruttura();
            }
        }

        /// <summary>
        /// Closes the panel without clearing Modificato, unlike the cancel button below, which
        /// clears it first.
        /// </summary>
        private void lblEsci_Click( object sender, EventArgs e )
        {
            ChiudiPanel();
        }

        private void wt_btnCancel_Click( object sender, EventArgs e )
        {
            this.Modificato = false;
            this.ChiudiPanel();
        }

        /// <summary>
        /// Moves back one step without touching the file list. The back button is disabled on
        /// _initStep, which keeps the step from going below it.
        /// </summary>
        private void wt_btnPrec_Click( object sender, EventArgs e )
        {
            _iStep--;
            VisualizzaStep();
        }

        /// <summary>
        /// Advances only when a path is set and the scan succeeds; the current step chooses the
        /// preparation done before scanning. Any exception, such as a missing list table, is
        /// swallowed and the step stays as it was.
        /// </summary>
        private void wt_btnNext_Click( object sender, EventArgs e )
        {
            try
            {
                switch(this._iStep)
                {
                    // Leaving the mode step: the structure is rebuilt so its shape and id types
                    // match the mode just chosen.
                    case 0:
                        this.CreaStruttura();
                        break;
                    // Scanned rows are never accepted, so they stay in the Added state;
                    // RejectChanges removes them and the rescan below does not list any file
                    // twice.
                    case 1:
                        this._dsElencoFile.RejectChanges();
                        break;
                }
                // The module and series filters are empty unless Ricalcola set them. The && stops
                // before the scan when no path is set, so no folder warning appears then.
                if ((this.wt_SDCardPath.StringValue != string.Empty) && (this.RicercaFile(this._IDModulo, this._Serie)))
                {
                    this.grdFiles.DataSource = _dsElencoFile;
                    _iStep++;
                    // The option to delete imported files is turned on each time the list is
                    // shown.
                    this.wt_DeleteFile.Checked = true;
                    VisualizzaStep();
                }
            }
            catch
            {}
		}

		/// <summary>
		/// Starts the import unless monitoring is running, in which case only a warning is shown
		/// and nothing is loaded.
		/// </summary>
		private void wt_btnEnd_Click(object sender, System.EventArgs e)
		{
			if (MDIMainForm.InMonitoraggio)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("NOImportSDCard","ATTENZIONE: prima di importare i dati dell'SDCard occorre spegnere il monitoraggio!"),"",MessageBoxButtons.OK, MessageBoxIcon.None);
			}
			else
			{
				// Loaded only once per panel; later imports reuse the same tables, whose pending
				// Dati and Eventi changes ImportaDati rejects at its start.
				if (_dtImport == null)
				{
					_dtImport = new DBLibrary.Dati.dtSDCardImport(_conn);
					_dtImport.Load();
				}

				// Commits a pending grid edit, such as a Sel check box just clicked, to the
				// DataSet before the worker reads the selection.
				grdFiles.UpdateData();
				// The dialog's window is made before the worker starts, so a MSG or Chiudi the
				// worker calls before ShowDialog still goes to the UI thread.
				IntPtr hDlg = _dlgInfo.Handle;
				// The delete-files flag is passed as e.Argument, so DoWork gets it without reading
				// the check box from the worker thread.
				wt_lavoratore.RunWorkerAsync(wt_DeleteFile.Checked);

				// Modal while the worker runs; DoWork on success and RunWorkerCompleted both call
				// Chiudi on it when it is visible.
				_dlgInfo.ShowDialog();
			}
		}

        /// <summary>
        /// Replaces the path only when the user confirms the folder dialog; cancelling keeps the
        /// old value.
        /// </summary>
        private void btnSDPath_Click( object sender, EventArgs e )
        {
            if ( this.folderBrowserDialog.ShowDialog() == DialogResult.OK )
            {
                this.wt_SDCardPath.Value = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Shows the panel, caption image and caption text for _iStep and enables the buttons from
        /// _initStep and _endStep. Example with the defaults 1 and 2: on step 1 back is off, next
        /// on and finish off; on step 2 back is on, next off and finish on.
        /// </summary>
        private void VisualizzaStep()
        {
            this.pnlStep0.Visible = (this._iStep == 0);
            this.pnlStep1.Visible = (this._iStep == 1);
            this.pnlStep2.Visible = (this._iStep == 2);

            // imgCaption holds three images, so the step doubles as the image index.
            this.pictCaption.Image = this.imgCaption.Images[this._iStep];

            switch(this._iStep)
            {
                case 0:
                    // Caption texts come only from resources, with an empty fallback.
                    this.lblCaption.Text = MDIMainForm.resourceMan.getString("SDCardImport_Caption0", "");
                    break;
                case 1:
                    this.lblCaption.Text = MDIMainForm.resourceMan.getString("SDCardImport_Caption1", "");
                    break;
                case 2:
                    this.lblCaption.Text = MDIMainForm.resourceMan.getString("SDCardImport_Caption2", "");
                    break;
            }

            this.wt_btnEnd.Enabled = (this._iStep == this._endStep);
            this.wt_btnPrec.Enabled = !(this._iStep == this._initStep);
            this.wt_btnNext.Enabled = !(this._iStep == this._endStep);
        }
        #endregion // Init

        #region Metodi

        /// <summary>
        /// Rescans with a module and series filter, but only while the list is still empty; once
        /// files are listed, later calls do nothing. It reads TAB_PARENT, so CreaStruttura must
        /// have run. The filters it stores are kept and also apply to later next clicks.
        /// </summary>
        public void Ricalcola(string sIDModulo, string sSerie)
        {
            if (this._dsElencoFile.Tables[TAB_PARENT].Rows.Count == 0)
            {
                this._IDModulo = sIDModulo;
                this._Serie = sSerie;
                
                // On a failed scan, for instance a missing folder, the grid keeps its old data
                // source and the filters stay stored.
                if (this.RicercaFile(sIDModulo, sSerie))
                {
                    this.grdFiles.DataSource = this._dsElencoFile;
                    this.wt_DeleteFile.Checked = true;
                }
            }
        }

        /// <summary>
        /// Sets the mode, connection and language, and shows the requested step. The connection is
        /// taken only if none is set yet. Returns true when the setup completes.
        /// </summary>
        public bool SettaPanel(bool bAuto, DBLibrary.Connessione.DBConnection conn, string sLingua, int iStep)
        {
            // Result is true only when every step below ran without an exception.
            bool bRes = false;
            try
            {
                // Both boxes are set; their shared CheckedChanged handler keeps _bAuto and the two
                // boxes in agreement.
                this._bAuto = bAuto;
                this.wt_Manuale.Checked = !this._bAuto;
                this.wt_Auto.Checked = this._bAuto;

                this._sLingua = sLingua;
                // A connection given earlier through Connessione wins over conn.
                if (this._conn == null)
                {
                    this._conn = conn;
                }

                _iStep = iStep;
                // Example: with _initStep 0 and iStep 0 the structure is not built here; the next
                // click on step 0 builds it for the mode then chosen.
                if (this._initStep > 0 || iStep > 0)
                {
                    CreaStruttura();
                }

                // Extension table that RicercaFile searches. An exception here or in any step
                // above makes the method return false with the panel only partly set up.
                this._dtExt = DBLibrary.Dati.dtSDCardExt.Moduli(_conn, _sLingua);
                this.wt_DeleteFile.Checked = true;

                // Label texts come from resources, with the Italian texts as fallback.
                this.lblManuale.Text = MDIMainForm.resourceMan.getString("SDCardImport_Man", "Manuale");
                this.lblAutomatico.Text = MDIMainForm.resourceMan.getString("SDCardImport_Auto", "Automatico");
                this.lblDeleteFile.Text = MDIMainForm.resourceMan.getString("SDCardImport_Del", "Cancella file importati");
                this.lblSDCardPathDefault.Text = MDIMainForm.resourceMan.getString("SDCardPAth", "Path file SD Card");
                
                VisualizzaStep();
                bRes = true;
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Discards the current list and builds an empty one shaped for _bAuto and OnlyDatalogger.
        /// Both shapes key TAB_PARENT on IDModulo and Serie, so Rows.Find in EsaminaFile finds at
        /// most one row per instrument.
        /// </summary>
        private void CreaStruttura()
        {
            // The old DataSet may still be bound to grdFiles; the callers rebind the new one after
            // a successful scan.
            this._dsElencoFile.RejectChanges();
            this._dsElencoFile.Dispose();
            this._dsElencoFile = new DataSet();

            // Automatic mode: one flat table holds the file data and the device id in the same
            // row, so the grid shows a single band.
            if (this._bAuto)
            {
                DataTable dtPar = this._dsElencoFile.Tables.Add(TAB_PARENT);
                dtPar.Columns.Add(COL_NAME, typeof(string));
                dtPar.Columns.Add(COL_SERIE, typeof(string));
                dtPar.Columns.Add(COL_PROG, typeof(int));
                dtPar.Columns.Add(COL_FROM, typeof(string));
                dtPar.Columns.Add(COL_TO, typeof(string));
                dtPar.Columns.Add(COL_SEL, typeof(bool));
                dtPar.Columns.Add(COL_FILENAME, typeof(string));
                dtPar.Columns.Add(COL_IDModulo, typeof(string));
				dtPar.Columns.Add(COL_LEN, typeof(int));
				// The column type must match what SettaStrumenti writes into it: Int64 ids in
				// numeric mode, Guid otherwise.
				if (this.OnlyDatalogger)
					dtPar.Columns.Add("IDDISPOSITIVO", typeof(Int64));
				else
					dtPar.Columns.Add("IDDISPOSITIVO", typeof(Guid));

                // The key allows one row per module and series, which EsaminaFile relies on to
                // keep only the newest file.
                DataColumn [] keys = new DataColumn[2];
			    keys[0] = dtPar.Columns[COL_IDModulo];
			    keys[1] = dtPar.Columns[COL_SERIE];

			    dtPar.PrimaryKey = keys;
            }
            else
            {
                // Manual mode: parent rows hold the instrument and its device id, child rows hold
                // each file; the grid shows them as bands 0 and 1.
                DataTable dtPar = this._dsElencoFile.Tables.Add(TAB_PARENT);
                dtPar.Columns.Add(COL_IDModulo, typeof(string));
                dtPar.Columns.Add(COL_NAME, typeof(string));
                dtPar.Columns.Add(COL_SERIE, typeof(string));
				if (this.OnlyDatalogger)
					dtPar.Columns.Add("IDDISPOSITIVO", typeof(Int64));
				else
					dtPar.Columns.Add("IDDISPOSITIVO", typeof(Guid));

                DataTable dtChild = this._dsElencoFile.Tables.Add(TAB_CHILD);
                dtChild.Columns.Add(COL_IDModulo, typeof(string));
                dtChild.Columns.Add(COL_SERIE, typeof(string));
                dtChild.Columns.Add(COL_PROG, typeof(int));
                dtChild.Columns.Add(COL_FROM, typeof(string));
                dtChild.Columns.Add(COL_TO, typeof(string));
                dtChild.Columns.Add(COL_SEL, typeof(bool));
                dtChild.Columns.Add(COL_FILENAME, typeof(string));
				dtChild.Columns.Add(COL_LEN, typeof(int));
							     
				DataColumn[] keys = new DataColumn[2];
				keys[0] = dtPar.Columns[COL_IDModulo];
				keys[1] = dtPar.Columns[COL_SERIE];

				dtPar.PrimaryKey = keys;

				DataColumn[] pcols = new DataColumn[2];
				pcols[0] = dtPar.Columns[COL_IDModulo];
				pcols[1] = dtPar.Columns[COL_SERIE];

				DataColumn[] ccols = new DataColumn[2];
				ccols[0] = dtChild.Columns[COL_IDModulo];
				ccols[1] = dtChild.Columns[COL_SERIE];

			    // SettaStrumenti and ImportaDati reach the instrument row through this relation
			    // name, so it must stay "REL".
			    this._dsElencoFile.Relations.Add("REL",pcols,ccols);
            }
        }

        /// <summary>
        /// Scans the top level of the card folder and passes each file whose extension is known,
        /// and whose module equals sIdModulo when one is given, to EsaminaFile. Example:
        /// "12345007.ABC" gives extension "ABC" and series "12345"; with sSerie "12345" or empty it
        /// is examined. Returns false only when the folder does not exist.
        /// </summary>
        private bool RicercaFile(string sIdModulo, string sSerie)
        {
            bool bRes = true;

            if (!Directory.Exists(this.wt_SDCardPath.StringValue))
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("NoDirectory", "Directory inesistente!"),"",
                    MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return false;
            }

            // Only the folder itself is read, not its subfolders.
            string [] files = Directory.GetFiles(this.wt_SDCardPath.StringValue);
            
            string sExt = string.Empty;
            DataRow dr = null;
            // Reused for every lookup in _dtExt, which is searched by the extension alone.
            object [] keys = new object[1];
            // Extensions already rejected, so each unknown extension is looked up only once per
            // scan.
            ArrayList ExtErr = new ArrayList();

            // Extensions already accepted in this scan, mapped to their module id and description.
            Hashtable htExt = new Hashtable();

            for(int ix = 0; ix< files.Length; ix++)
            {
                // The last three characters of the full path serve as the extension, without the
                // dot.
                sExt = files[ix].Substring(files[ix].Length - 3);
                
                if (sExt != string.Empty && htExt.Contains(sExt))
                {
                    // An empty sSerie matches every file; otherwise the first five characters of
                    // the file name must equal it.
                    if ((sSerie == string.Empty) || (sSerie == Path.GetFileName(files[ix]).Substring(0, 5)))
                    {
                        Estensione estensione = (Estensione) htExt[sExt];
                        EsaminaFile(files[ix], estensione.idmodulo, estensione.descri);
                    }
                }
                else
                {
                    if ((sExt != string.Empty) && !ExtErr.Contains(sExt))
                    {
                        keys[0] = sExt;
                        // First file with this extension: look it up in the extension table.
                        dr = this._dtExt.Rows.Find(keys);
                        // Rejected when the extension is unknown or, with a module filter, belongs
                        // to another module; either way it is remembered in ExtErr for the rest of
                        // the scan.
                        if (dr == null || (sIdModulo!= string.Empty && sIdModulo != dr[DBLibrary.Dati.dtSDCardExt.COL_IDMODULO].ToString()))
                        {
                            ExtErr.Add(sExt);
                        }
                        else
                        {
                            Estensione estensione;
                            estensione.descri = dr[DBLibrary.Dati.dtSDCardExt.COL_DESCRI].ToString();
                            estensione.idmodulo = dr[DBLibrary.Dati.dtSDCardExt.COL_IDMODULO].ToString();
                            // Cached once accepted, so later files with the same extension skip
                            // the table lookup.
                            htExt.Add(sExt, estensione);

                            if ((sSerie == string.Empty) || (sSerie == Path.GetFileName(files[ix]).Substring(0, 5)))
                            {
                                this.EsaminaFile(files[ix],estensione.idmodulo,estensione.descri);
                            }	
                        }
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Adds one file to the list. Name characters 0 to 4 are the series and 5 to 7 the
        /// progressive number; a name whose number does not parse is ignored. Rows are added only
        /// when DaiPeriodoFile succeeds, with the period and data length it reads; any exception,
        /// such as a name shorter than eight characters, just leaves the file out.
        /// </summary>
        private void EsaminaFile(string sNomeFile, string sIDModulo, string sDescri)
        {
            try
            {
                string sSerie = Path.GetFileName(sNomeFile).Substring(0, 5);
                int iNr = 0;
                try
                {
                    // Example: "12345007.ABC" gives series "12345" and number 7; "12345ABC.XYZ"
                    // fails to parse and the file is skipped.
                    iNr = int.Parse(Path.GetFileName(sNomeFile).Substring(5, 3));
                }
                catch
                {
                    iNr = -1;
                }

                if (iNr == -1)
                    return;

                // Defaults passed to DaiPeriodoFile; a date that fails to decode keeps this value.
                DateTime dtini = DateTime.Now;
                DateTime dtend = DateTime.Now;
                long len = 0;

                // Automatic mode keeps one row per module and series holding its highest-numbered
                // file. Example: files 003, then 001, then 005 of the same series leave the row at
                // 005.
                if (this._bAuto)
                {
                    object [] keys = new object[2];
                    keys[0] = sIDModulo;
                    keys[1] = sSerie;
                    
                    DataRow dr = this._dsElencoFile.Tables[TAB_PARENT].Rows.Find(keys);
                    // A row found without a number is treated like a missing one.
                    if (dr == null || (dr[COL_PROG] == System.DBNull.Value))
                    {
                        dr = this._dsElencoFile.Tables[TAB_PARENT].NewRow();
                        dr[COL_FILENAME] = Path.GetFileName(sNomeFile);
                        dr[COL_IDModulo] = sIDModulo;
                        dr[COL_NAME] = sDescri;
                        dr[COL_PROG] = iNr;
                        dr[COL_SEL] = true;
                        dr[COL_SERIE] = sSerie;

                        // The row is added only when the file could be opened; otherwise the file
                        // is not listed.
                        if (DaiPeriodoFile(sNomeFile, sIDModulo, ref dtini, ref dtend, ref len))
                        {
                            dr[COL_FROM] = dtini.ToString();
                            dr[COL_TO] = dtend.ToString();
                            dr[COL_LEN] = len;
                            this._dsElencoFile.Tables[TAB_PARENT].Rows.Add(dr);
                        }
                    }
                    else
                    {
                        // A higher number replaces the row's file, period and length; lower or
                        // equal numbers are ignored.
                        if (((int)dr[COL_PROG] < iNr) && DaiPeriodoFile(sNomeFile, sIDModulo, ref dtini, ref dtend, ref len))
                        {
                            dr[COL_FROM] = dtini.ToString();
                            dr[COL_TO] = dtend.ToString();
                            dr[COL_LEN] = len;
                            dr[COL_FILENAME] = Path.GetFileName(sNomeFile);
                            dr[COL_PROG] = iNr;
                        }
                    }
                }
                else
                {
                    // Manual mode adds the instrument row once, then one child row for every file,
                    // unchecked so the user picks what to import.
                    object [] keys = new object[2];
                    keys[0] = sIDModulo;
                    keys[1] = sSerie;
                    
                    DataRow dr = this._dsElencoFile.Tables[TAB_PARENT].Rows.Find(keys);
                    if(dr == null)
                    {
                        dr = this._dsElencoFile.Tables[TAB_PARENT].NewRow();
                        dr[COL_IDModulo] = sIDModulo;
                        dr[COL_NAME] = sDescri;
                        dr[COL_SERIE] = sSerie;
                        // The instrument row is added even if the child row below is not, so an
                        // instrument may appear with no files under it.
                        this._dsElencoFile.Tables[TAB_PARENT].Rows.Add(dr);
                    }

                    DataRow drChild = this._dsElencoFile.Tables[TAB_CHILD].NewRow();
                    drChild[COL_IDModulo] = sIDModulo;
                    drChild[COL_SERIE] = sSerie;
                    drChild[COL_FILENAME] = Path.GetFileName(sNomeFile);
                    drChild[COL_PROG] = iNr;
                    drChild[COL_SEL] = false;

                    // The child is added only when the file could be opened, as in automatic mode.
                    if (DaiPeriodoFile(sNomeFile, sIDModulo, ref dtini, ref dtend, ref len))
                    {
                        drChild[COL_FROM] = dtini.ToString();
                        drChild[COL_TO] = dtend.ToString();
                        drChild[COL_LEN] = len;
                        this._dsElencoFile.Tables[TAB_CHILD].Rows.Add(drChild);
                    }
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Reads the first and last record timestamps and the data length of a file. Records start
        /// at byte 512 and begin with five bytes for day, month, two-digit year, hour and minute;
        /// the last record starts 7, 11 or 15 bytes before the end for the three models. Returns
        /// false when opening or positioning throws; decode errors inside each case are swallowed,
        /// leaving the outputs as passed in, and the result stays true, as it does for an unknown
        /// module id.
        /// </summary>
        private bool DaiPeriodoFile(string sNomeFile, string sIDModulo, ref DateTime dtIni, ref DateTime dtEnd, ref long len)
        {
            bool bRes = true;
            try
            {
                FileInfo fi = new FileInfo(sNomeFile);
                // FileShare.None: the open fails, and the method returns false, if the file is
                // already open elsewhere.
                FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.None);

                switch(sIDModulo)
                {
                    case IDPLUS200EX:
                    case IDPLUS200EX_SQLITE:
                        // Skips the first 512 bytes; the first record starts here.
                        fs.Position = 512;
                        try
                        {
                            int nGG = fs.ReadByte();
                            // Each byte is written in hex and its digits read as a decimal number,
                            // so a byte of 0x24 means 24. Example: bytes 0x15, 0x03, 0x21, 0x09,
                            // 0x30 give 15 March 2021 at 09:30.
                            string sGG = nGG.ToString("x");

                            int nMM = fs.ReadByte();
                            string sMM = nMM.ToString("x");

                            int nAA = fs.ReadByte();
                            string sAA = nAA.ToString("x");

                            int nHH = fs.ReadByte();
                            string sHH = nHH.ToString("x");

                            int nNN = fs.ReadByte();
                            string sNN =nNN.ToString("x");

                            dtIni = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            // Seven bytes per record, so the last record starts seven bytes before
                            // the end. Example: a 1212-byte file has its last record at 1205 and a
                            // data length of 700.
                            fs.Position = fs.Length - 7;

                            nGG = fs.ReadByte();
                            sGG = nGG.ToString("x");

                            nMM = fs.ReadByte();
                            sMM = nMM.ToString("x");

                            nAA = fs.ReadByte();
                            sAA = nAA.ToString("x");

                            nHH = fs.ReadByte();
                            sHH = nHH.ToString("x");

                            nNN = fs.ReadByte();
                            sNN =nNN.ToString("x");

                            dtEnd = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            // Data length without the first 512 bytes; a decode error before this
                            // line leaves len as the caller passed it.
                            len = fs.Length - 512;
                        }
                        catch{}
                        break;
                    case IDPLUS200DL3:
                    case IDPLUS200DL3_SQLITE:
                        fs.Position = 512;
                        try
                        {
                            int nGG = fs.ReadByte();
                            string sGG = nGG.ToString("x");

                            int nMM = fs.ReadByte();
                            string sMM = nMM.ToString("x");

                            int nAA = fs.ReadByte();
                            string sAA = nAA.ToString("x");

                            int nHH = fs.ReadByte();
                            string sHH = nHH.ToString("x");

                            int nNN = fs.ReadByte();
                            string sNN =nNN.ToString("x");

                            dtIni = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            // Eleven bytes per record for this model.
                            fs.Position = fs.Length - 11;

                            nGG = fs.ReadByte();
                            sGG = nGG.ToString("x");

                            nMM = fs.ReadByte();
                            sMM = nMM.ToString("x");

                            nAA = fs.ReadByte();
                            sAA = nAA.ToString("x");

                            nHH = fs.ReadByte();
                            sHH = nHH.ToString("x");

                            nNN = fs.ReadByte();
                            sNN =nNN.ToString("x");

                            dtEnd = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            len = fs.Length - 512;
                        }
                        catch{}
                        break;
                    case IDNECTOR200:
                    case IDNECTOR200_SQLITE:
                        fs.Position = 512;
                        try
                        {
                            int nGG = fs.ReadByte();
                            string sGG = nGG.ToString("x");

                            int nMM = fs.ReadByte();
                            string sMM = nMM.ToString("x");

                            int nAA = fs.ReadByte();
                            string sAA = nAA.ToString("x");

                            int nHH = fs.ReadByte();
                            string sHH = nHH.ToString("x");

                            int nNN = fs.ReadByte();
                            string sNN =nNN.ToString("x");

                            dtIni = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            // Fifteen bytes per record for this model.
                            fs.Position = fs.Length - 15;

                            nGG = fs.ReadByte();
                            sGG = nGG.ToString("x");

                            nMM = fs.ReadByte();
                            sMM = nMM.ToString("x");

                            nAA = fs.ReadByte();
                            sAA = nAA.ToString("x");

                            nHH = fs.ReadByte();
                            sHH = nHH.ToString("x");

                            nNN = fs.ReadByte();
                            sNN =nNN.ToString("x");

                            dtEnd = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
                                int.Parse(sNN), 0);

                            len = fs.Length - 512;
                        }
                        catch{}
                        break;
                }
                fs.Close();
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        } 

        /// <summary>
        /// Module id and description cached per extension by RicercaFile.
        /// </summary>
        struct Estensione
        {
            public string idmodulo;
            public string descri;
        }

		/// <summary>
		/// Makes sure each checked file has a device: it matches Dispositivi on module and serial
		/// number, or creates a device with copied detail rows and a TPC row. The device id found
		/// or created is written to IDDISPOSITIVO of the automatic row or of the manual instrument
		/// row, where ImportaDati reads it. Returns false on any exception or when module details
		/// cannot be read.
		/// </summary>
		private bool SettaStrumenti()
        {
			bool bRes = true;
			try
			{
			    
				// Rows added to these tables stay in _dtImport and are written by its Save in
				// DoWork.
				DataTable dtDisp = _dtImport.Dispositivi;
				DataTable dtTPC = _dtImport.TPC;
				DataRow drChild = null;

				DataView dv;
				if (this._bAuto)
				{
					// Only checked rows; the filter names the Sel column.
					dv = new DataView(_dsElencoFile.Tables[TAB_PARENT], "Sel = True", "", DataViewRowState.CurrentRows);
				}
				else
				{
					dv = new DataView(_dsElencoFile.Tables[TAB_CHILD], "Sel = True", "", DataViewRowState.CurrentRows);
				}

				foreach(System.Data.DataRowView dr in dv)
				{
					if (!this._bAuto)
					{
						// Despite its name, drChild holds the instrument row, which carries
						// IDDISPOSITIVO and the name in manual mode.
						drChild = dr.Row.GetParentRow("REL");
					}

					bool bFound = false;
					// Linear search that stops at the first device with the same module and serial
					// number, compared as strings.
					for(int ix = 0; !bFound && ix < dtDisp.Rows.Count; ix ++)
					{
						if (dtDisp.Rows[ix]["IDMODULO"].ToString() == dr[COL_IDModulo].ToString() &&
							dtDisp.Rows[ix]["SERIAL_NR"].ToString() == dr[COL_SERIE].ToString())
						{
							bFound = true;
							if (this._bAuto)
							{
								// In automatic mode the id is written through the row view into
								// the same list row.
								dr["IDDISPOSITIVO"] = dtDisp.Rows[ix]["IDDISPOSITIVO"];
							}
							else
							{
								drChild["IDDISPOSITIVO"] = dtDisp.Rows[ix]["IDDISPOSITIVO"];
							}
						}
					}
			
					if (!bFound)
					{
						// Maps each template detail id to the id of its copy, so references
						// between details can be redirected below.
						DataTable dt = new DataTable();
						dt.Columns.Add("ModuloID", typeof(Guid));
						dt.Columns.Add("DettID", typeof(Guid));
						
						DataColumn [] keys = new DataColumn[1];
						keys[0] = dt.Columns["ModuloID"];
						dt.PrimaryKey = keys;

						DataRow drD = dtDisp.NewRow();
						// Numeric mode: the first id comes from the database and later ones count
						// up in memory; the Guid form also needs an IDNODO, set to Guid.Empty.
						if (OnlyDatalogger)
						{
							if (this._iNewDevice == long.MinValue)
								this._iNewDevice = _dtImport.GetNewIDDispositivo();
							else
								this._iNewDevice ++;
							
							drD["IDDISPOSITIVO"] = this._iNewDevice;
							drD["IDMODULO"] = dr[COL_IDModulo].ToString();
							drD["DATA"] = DateTime.Today;
						}
						else
						{
							drD["IDDISPOSITIVO"] = Guid.NewGuid();
							drD["IDNODO"] = Guid.Empty;
							drD["IDMODULO"] = new Guid(dr[COL_IDModulo].ToString());
							drD["DATA"] = DateTime.Today;
						}

						// Device description is the module description stored on the row when
						// EsaminaFile listed the file.
						drD["DESCRI"] = (this._bAuto) ? dr[COL_NAME] : drChild[COL_NAME];
						drD["NOTE"] = string.Empty;
						drD["ABILITATO"] = "S";
						drD["UTENTE"] = MDIMainForm._user.UserId;
						drD["IS_SDCARD"] = "S";
						drD["SERIAL_NR"] = dr[COL_SERIE].ToString();
						// Added before the details, so a second checked file of the same module
						// and serial number in this run matches this device in the search above
						// instead of creating another.
						dtDisp.Rows.Add(drD);

						// Template details of the module; the module id is parsed as Int64 or Guid
						// to match the mode.
						DBLibrary.Dati.dtModuli dtMod = new DBLibrary.Dati.dtModuli(_conn);
						DataTable dtMD;
						if (OnlyDatalogger)
							dtMD = dtMod.DaiDettagli(Convert.ToInt64(dr[COL_IDModulo].ToString()));
						else
							dtMD = dtMod.DaiDettagli(new Guid(dr[COL_IDModulo].ToString()));

						// Without templates the import stops; _bAbort makes RunWorkerCompleted
						// show the abort notice.
						if (dtMD == null)
						{
							_bAbort = true;
							return false;
						}

						// Arricchimento sul dischetto...
						DataTable dtDett = _dtImport.Dettagli;
						// Copies each template detail to the new device with a fresh id, records
						// the template and copy ids in dt, then rewrites references.
						if (dtDett != null)
						{
							foreach(DataRow drM in dtMD.Rows)
							{
								DataRow drDett = dtDett.NewRow();
								drDett["ID"] = Guid.NewGuid();
								drDett["NOME"] = drM["NOME"];
								drDett["IDDISPOSITIVO"] = drD["IDDISPOSITIVO"]; 
								drDett["IDDESCRI"] = drM["IDDESCRI"];
								drDett["TIPO"] = drM["TIPO"];
								drDett["IMPOSTAZIONI"] = drM["IMPOSTAZIONI"];
								drDett["FROMSTRUM"] = drM["FROMSTRUM"];
								drDett["TOSTRUM"] = drM["TOSTRUM"];
								drDett["IDVAR"] = drM["IDVAR"];
								drDett["UDM"] = drM["UDM"];
								drDett["DECIMALI"] = drM["DECIMALI"];
								drDett["VISUALIZZA"] = drM["VISUALIZZA"];
								drDett["SALVA"] = drM["SALVA"];
								drDett["PRINCIPALE"] = drM["PRINCIPALE"];
								drDett["VALORE"] = drM["VAL_DEFAULT"];
								drDett["ID_MAX"] = drM["ID_MAX"];
								drDett["ID_MIN"] = drM["ID_MIN"];
								drDett["VAL_MAX"] = drM["VAL_MAX"];
								drDett["VAL_MIN"] = drM["VAL_MIN"];
								drDett["ID_OFFSET"] = drM["ID_OFFSET"];
								drDett["VAL_OFFSET"] = drM["VAL_OFFSET"];
								drDett["RITARDO_ALLARME"] = drM["RITARDO_ALLARME"];
								drDett["ID_RITARDOALLARME"] = drM["ID_RITARDOALLARME"];
								drDett["STEP"] = drM["STEP"];
								drDett["INVERTI"] = drM["INVERTI"];
								drDett["ORDINE_VIS"] = drM["ORDINE_VIS"];
								drDett["AUT_CICLI"] = drM["AUT_CICLI"];
								drDett["DISPLAYNR"] = drM["DISPLAYNR"];
								drDett["ICONANR"] = drM["ICONANR"];
								drDett["ICONATPCNR"] = drM["ICONATPCNR"];
								drDett["EVENTO_PER"] = drM["EVENTO_PER"];
								// SHARED_DATA and SALVA_LOG are fixed rather than copied from the
								// template.
								drDett["SHARED_DATA"] = false;
								drDett["FORM_MAX"] = drM["FORM_MAX"];
								drDett["FORM_MIN"] = drM["FORM_MIN"];
								drDett["SALVA_LOG"] = "S";
								drDett["CAN_CUSTOM_DESCRI"] = drM["CAN_CUSTOM_DESCRI"];
		
								dtDett.Rows.Add(drDett);

								DataRow drKey = dt.NewRow();
								drKey["ModuloID"] = drM["ID"];
								drKey["DettID"] = drDett["ID"];
								dt.Rows.Add(drKey);
							}

							// ARRICCHIMENTO
							foreach(DataRow drDett in dtDett.Rows)
							{
								// Walks every row of Dettagli, not only the new copies; a
								// reference is rewritten only when it holds a template id of this
								// module, so other rows keep their values.
								if (drDett["ID_MAX"] != System.DBNull.Value)
								{
									object [] keys2 = new object[1]; 
									keys2[0] = drDett["ID_MAX"];
									DataRow drF = dt.Rows.Find(keys2);
									if (drF != null)
									{
										drDett["ID_MAX"] = drF["DettID"];
									}
								}
								
								if (drDett["ID_MIN"] != System.DBNull.Value)
								{
									object [] keys2 = new object[1]; 
									keys2[0] = drDett["ID_MIN"];
									DataRow drF = dt.Rows.Find(keys2);
									if (drF != null)
									{
										drDett["ID_MIN"] = drF["DettID"];
									}
								}

								if (drDett["ID_OFFSET"] != System.DBNull.Value)
								{
									object [] keys2 = new object[1]; 
									keys2[0] = drDett["ID_OFFSET"];
									DataRow drF = dt.Rows.Find(keys2);
									if (drF != null)
									{
										drDett["ID_OFFSET"] = drF["DettID"];
									}
								}

								if (drDett["EVENTO_PER"] != System.DBNull.Value)
								{
									object [] keys2 = new object[1]; 
									keys2[0] = drDett["EVENTO_PER"];
									DataRow drF = dt.Rows.Find(keys2);
									if (drF != null)
									{
										drDett["EVENTO_PER"] = drF["DettID"];
									}
								}
							}
						}
			
						// AGGIUNGO IL TPC
						DataRow drTPC = dtTPC.NewRow();
						// The new TPC row goes at the end: POS is the row count before the add, so
						// the first row gets 0.
						drTPC["ID"] = Guid.NewGuid();
						drTPC["IDDISPOSITIVO"] = drD["IDDISPOSITIVO"];
						drTPC["POS"] = dtTPC.Rows.Count;
						dtTPC.Rows.Add(drTPC);

						// Stores the new id where ImportaDati reads it.
						if (this._bAuto)
						{
							dr["IDDISPOSITIVO"] = drD["IDDISPOSITIVO"];
						}
						else
						{
							drChild["IDDISPOSITIVO"] = drD["IDDISPOSITIVO"];
						}	
					}
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				// ResetAbort cancels the abort requested by lblAbortImportazione_Click, so the
				// worker can return false normally; _bAbort tells RunWorkerCompleted why.
				System.Threading.Thread.ResetAbort();
				_bAbort = true;
				bRes = false;
			}
			catch
			{
				bRes = false;
			}

			return bRes;
        }

		/// <summary>
		/// Imports every selected file in grid order. It returns false only if every file failed,
		/// or on an unexpected exception, so a partial failure still lets DoWork save, and delete
		/// the files that were imported.
		/// </summary>
		private bool ImportaDati()
		{
			bool bRes = true;
			try
			{
				// Drops rows left unsaved by an earlier failed run, so they are not saved by this
				// one.
				_dtImport.Dati.RejectChanges();
				_dtImport.Eventi.RejectChanges();

				DataView dv;
				if (this._bAuto)
				{
					dv = new DataView(_dsElencoFile.Tables[TAB_PARENT], "Sel = True", "", DataViewRowState.CurrentRows); 
				}
				else
				{
					dv = new DataView(_dsElencoFile.Tables[TAB_CHILD], "Sel = True", "", DataViewRowState.CurrentRows);
				}

				object [] keys = new object[1];
				bool bBreak = false;
				int iNoFound = 0;
				// Files are handled in view order, one at a time; each failure is shown in the
				// dialog and added to _fileErr, and the loop goes on with the next file.
				for(int ix = 0; ix < dv.Count; ix++)
				{
					DataRowView drView = dv[ix];
					// Guid.Empty stays as the id when a manual row has no instrument row.
					object idDisp = Guid.Empty;

					// Percent 0 with the file name starts the dialog line for this file; the
					// per-file loop then reports percent only.
					wt_lavoratore.ReportProgress(0, drView[COL_FILENAME].ToString());

					// Module id as a string; the per-file method switches on it.
					object idMod = drView[COL_IDModulo].ToString();
					DataTable dt;
					DataTable dtEventi;
					if (_bOnlyDatalogger)
					{
						if (_bAuto)
						{
							idDisp = Convert.ToInt64(drView["IDDISPOSITIVO"].ToString());
						}
						else
						{
							// Despite its name, drChild is the instrument row that holds the
							// device id.
							DataRow drChild = drView.Row.GetParentRow("REL");
							if (drChild != null)
							{
								idDisp = Convert.ToInt64(drChild["IDDISPOSITIVO"].ToString());
							}
						}
						// Readings and events of this device already stored within the file's
						// period, used to skip records imported before. The period strings were
						// written with DateTime.ToString and are parsed back here.
						dt = _dtImport.LoadDati(Convert.ToInt64(idDisp), DateTime.Parse(drView[COL_FROM].ToString()), DateTime.Parse(drView[COL_TO].ToString()));
						dtEventi = _dtImport.LoadEventi(Convert.ToInt64(idDisp), DateTime.Parse(drView[COL_FROM].ToString()), DateTime.Parse(drView[COL_TO].ToString()));
					}
					else
					{
					
						idDisp = Guid.Empty;
						if (this._bAuto)
						{
							idDisp = new Guid(drView["IDDISPOSITIVO"].ToString());
						}
						else
						{
							DataRow drChild = drView.Row.GetParentRow("REL");
							if (drChild != null)
							{
								idDisp = new Guid(drChild["IDDISPOSITIVO"].ToString());
							}
						}
						dt = _dtImport.LoadDati((Guid)idDisp, DateTime.Parse(drView[COL_FROM].ToString()), DateTime.Parse(drView[COL_TO].ToString()));
						dtEventi = _dtImport.LoadEventi((Guid)idDisp, DateTime.Parse(drView[COL_FROM].ToString()), DateTime.Parse(drView[COL_TO].ToString()));
					}
					
					keys[0] = idDisp;
					// TPC row looked up with the device id as its only key value.
					DataRow drTPC = _dtImport.TPC.Rows.Find(keys);
					if (drTPC != null)
					{
						if (OnlyDatalogger)
						{
							// Widens the stored first and last dates so they cover this file's
							// period. Example: stored 10 to 20 March and a file from 5 to 12 March
							// give 5 to 20 March.
							if (drTPC["DATA_PRIMO"] == System.DBNull.Value || ((DateTime)drTPC["DATA_PRIMO"]) > DateTime.Parse(drView[COL_FROM].ToString()))
							{
								drTPC["DATA_PRIMO"] = DateTime.Parse(drView[COL_FROM].ToString());
							}
							if (drTPC["DATA_ULTIMO"] == System.DBNull.Value || ((DateTime)drTPC["DATA_ULTIMO"]) < DateTime.Parse(drView[COL_TO].ToString()))
							{
								drTPC["DATA_ULTIMO"] = DateTime.Parse(drView[COL_TO].ToString());
							}
						}
						else
						{
							if (drTPC["DATA_PRIMO"] == System.DBNull.Value || ((DateTime)drTPC["DATA_PRIMO"]) > DateTime.Parse(drView[COL_FROM].ToString()))
							{
								drTPC["DATA_PRIMO"] = DateTime.Parse(drView[COL_FROM].ToString());
							}
							if (drTPC["DATA_ULTIMO"] == System.DBNull.Value || ((DateTime)drTPC["DATA_ULTIMO"]) < DateTime.Parse(drView[COL_TO].ToString()))
							{
								drTPC["DATA_ULTIMO"] = DateTime.Parse(drView[COL_TO].ToString());
							}
						}
					}
					
					// The database checks run only when something was loaded for the period.
					bBreak = (dt != null && dt.Rows.Count > 0);
					bool bBreakEventi = (dtEventi != null && dtEventi.Rows.Count > 0);

					bRes = ImportaDati(drView[COL_FILENAME].ToString(), bBreak, idDisp, idMod, dt, bBreakEventi, dtEventi);
					if (!bRes)
					{
						// The message names the file; its data are not imported further, but the
						// other files go on.
						_dlgInfo.MSG(string.Format(MDIMainForm.resourceMan.getString("wt_SDErr_File1","ATTENZIONE: rilevato un errore nel file {0} che impedisce la continuazione dell'importazione dei dati in esso contenuti."),drView[COL_FILENAME].ToString()));
						iNoFound ++;
						_fileErr.Add(drView[COL_FILENAME].ToString());
					}
				}
				// False only when every file failed. Example: three files with one failure give 1
				// < 3, which is true.
				bRes = (iNoFound < dv.Count);
			}
			catch(System.Threading.ThreadAbortException)
			{
				System.Threading.Thread.ResetAbort();
				_bAbort = true;
				bRes = false;
			}
			catch
			{
				bRes = false;
			}

			return bRes;
		}

		/// <summary>
		/// Decodes one file record by record into _dtImport.Dati and Eventi. bVerifica and
		/// bVerificaLog turn on lookups in dtDB and dtLOGDB so readings and events already stored
		/// are not added again. A save runs every 102 inserted records and the loop ends when one
		/// fails. Returns false on any read, decode or save error.
		/// </summary>
		private bool ImportaDati(string sFile, bool bVerifica, object idDisp, object idMod, DataTable dtDB, bool bVerificaLog, DataTable dtLOGDB)
		{
			bool bRes = true;
			
			FileStream fs = null;
			try
			{
				Invalidate();
				int iSave = 0;
				// The file is opened by name from the current path joined with the name stored in
				// the list.
				FileInfo fi = new FileInfo(Path.Combine(this.wt_SDCardPath.StringValue, sFile));
				fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.None);

				switch(idMod.ToString())
				{
					case IDPLUS200EX:
					case IDPLUS200EX_SQLITE:
						fs.Position = 512;
						try
						{
							// Seed before the year 2000, so the first record never equals it:
							// parsed years are 2000 or later.
							DateTime dtPrec = new DateTime(1999,12, 31);
							bool bIns = true;
							bool bAllarme = false;
							byte [] buffer = new byte[7];
							// Stops at the first short read, which drops a trailing partial
							// record, or once a save has failed.
							while(fs.Read(buffer, 0, 7) == 7 && bRes != false)
							{
								int nGG = buffer[0];
								string sGG = nGG.ToString("x");

								int nMM = buffer[1];
								string sMM = nMM.ToString("x");

								int nAA = buffer[2];
								string sAA = nAA.ToString("x");

								int nHH = buffer[3];
								string sHH = nHH.ToString("x");

								int nNN = buffer[4];
								string sNN =nNN.ToString("x");

								DateTime dt = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
									int.Parse(sNN), 0);

								// A record with the same timestamp as the one just before it is
								// skipped.
								if (dt != dtPrec)
								{
									dtPrec = dt;
									// Reading is byte 5 minus 45 plus the low seven bits of byte 6
									// as tenths; bit 128 of byte 6 is the alarm. Example: 70 and
									// 0x83 give 70 - 45 + 0.3 = 25.3 with the alarm set.
									double iMIS = double.Parse(buffer[5].ToString()) - 45 + (double.Parse(((byte)(buffer[6] & 127)).ToString())/10);
									bAllarme = (buffer[6] & 128) == 128;

									if (bVerifica)
									{
										// Database check; the key order here is variable, date,
										// device, with the variable as a Guid in GUID mode.
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
											keys[0] = PLUS200EX_AMBIENTE_SQLITE;
										else
											keys[0] = new Guid(PLUS200EX_AMBIENTE);
										keys[1] = dt;
										keys[2] = idDisp;

										// A reading found in the database means this record was
										// imported before.
										DataRow drTrovata = dtDB.Rows.Find(keys);
										bIns = drTrovata == null;
									}
									else
									{
										bIns = true;
									}
								
									if (bIns)
									{
										// In-memory check against rows already queued, for example
										// from an overlapping file in this run; here the order is
										// date, device, variable, with the variable as a string.
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
											keys[2] = PLUS200EX_AMBIENTE_SQLITE;
										else
											keys[2] = PLUS200EX_AMBIENTE;

										keys[0] = dt;
										keys[1] = idDisp;
										DataRow drFound = _dtImport.Dati.Rows.Find(keys);
										bIns = drFound == null;
									}

									if (bIns)
									{
										// NO DATO PRESENTE
										DataRow drDato = _dtImport.Dati.NewRow();
										if (OnlyDatalogger)
										{
											drDato["IDDESCRI"] = PLUS200EX_AMBIENTE_SQLITE;
										}
										else
										{
											drDato["ID"] = Guid.NewGuid();
											drDato["IDDESCRI"] = PLUS200EX_AMBIENTE;
										}
										drDato["DATA"] = dt;
										drDato["IDDISPOSITIVO"] = idDisp;
										drDato["VALORE"] = iMIS;
										_dtImport.Dati.Rows.Add(drDato);
										
										// An event with number 0 at this time already in the
										// database means the record's event was stored before.
										if (bVerificaLog)
										{
											object [] keys = new object[3];
											keys[0] = dt;
											keys[1] = idDisp;
											keys[2] = 0;
											DataRow drFoundLog = dtLOGDB.Rows.Find(keys);
											bIns = drFoundLog == null;
										}
										else
										{
											bIns = true;
										}
										// One event per record: state A with the alarm bit,
										// otherwise 10.
										if (bIns)
										{
											// AGGIUNGO EVENTO ALLARME
											NuovoEvento(idDisp, dt, 0, idMod, (bAllarme) ? "A" : "10", string.Empty);
										}
									
										// The post-increment compares the old count, so the first
										// save happens on the 102nd inserted record and the count
										// restarts at 0. A failed save sets bRes false and ends
										// the loop.
										if (iSave++ > 100)
										{
											bRes = _dtImport.Save();
											iSave = 0;
										}
									}
								}
								// Percent of the file read so far; long arithmetic keeps it within
								// 0 to 100.
								wt_lavoratore.ReportProgress((int)(fs.Position * 100 / fs.Length));
							}
						}
						catch
						{
							bRes = false;
						}
						break;
					case IDPLUS200DL3:
					case IDPLUS200DL3_SQLITE:
						fs.Position = 512;
						try
						{
							// Descriptions for the alarm, error and standby events of probes 1 to
							// 3, indexed by probe; an entry stays null when its description is not
							// found.
							string [] sAll = new string[3];
							string [] sErr = new string[3];
							string [] sStby = new string[3];

							// Quoted id list for GetDescri, in the id form of the current mode.
							string sId = (this.OnlyDatalogger) ? "'3','8','13','6','11','16','4','9','14'" : "'14224a68-1a41-4933-8c80-fff72892ad18','14224a68-1a41-4933-8c80-fff72892ad1c','14224a68-1a41-4933-8c80-fff72892ad15','14224a68-1a41-4933-8c80-fff72892ad12','14224a68-1a41-4933-8c80-fff72892ad11','14224a68-1a41-4933-8c80-fff72892ad10','14224a68-1a41-4933-8c80-fff72892ad19','14224a68-1a41-4933-8c80-fff72892ad1d','14224a68-1a41-4933-8c80-fff72892ad14'";
							// Descriptions in the language of the configuration file, then looked
							// up by id with Rows.Find.
							DataTable dtDesc = DBLibrary.Dati.dtDescri.GetDescri((PeltaDex.WTConnection)_conn, MDIMainForm.configFile.DaiLingua(), sId);
							if (dtDesc != null && dtDesc.Rows.Count > 0)
							{
								object[] keys = new object[1];
								
								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ALL_SONDA1_SQLITE : PLUS200DL3_ALL_SONDA1;
								DataRow drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sAll[0] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ALL_SONDA2_SQLITE :PLUS200DL3_ALL_SONDA2;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sAll[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ALL_SONDA3_SQLITE : PLUS200DL3_ALL_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sAll[2] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ERR_SONDA1_SQLITE : PLUS200DL3_ERR_SONDA1;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sErr[0] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ERR_SONDA2_SQLITE : PLUS200DL3_ERR_SONDA2;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sErr[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_ERR_SONDA3_SQLITE : PLUS200DL3_ERR_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sErr[2] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_STBY_SONDA1_SQLITE : PLUS200DL3_STBY_SONDA1;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[0] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_STBY_SONDA2_SQLITE : PLUS200DL3_STBY_SONDA2;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? PLUS200DL3_STBY_SONDA3_SQLITE : PLUS200DL3_STBY_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[2] = drX["DESCRI"].ToString();
							}

							// Same seed as in the single-probe case, so the first record is never
							// skipped as a repeat.
							DateTime dtPrec = new DateTime(1999,12, 31);
							bool bIns = true;
							bool bAll1 = false, bAll2=false, bAll3=false;
							bool bErr1 = false, bErr2=false, bErr3=false;
							bool bStby1 = false, bStby2= false, bStby3=false;
							bool bIn1 = false, bIn2 = false, bIn3 = false;

							// Eleven-byte records: five date bytes, then two bytes for each of
							// three probes.
							byte [] buffer = new byte[11];
							while(fs.Read(buffer, 0, 11) == 11 && bRes != false)
							{
								string sGG = buffer[0].ToString("x");
								string sMM = buffer[1].ToString("x");
								string sAA = buffer[2].ToString("x");
								string sHH = buffer[3].ToString("x");
								string sNN = buffer[4].ToString("x");

								DateTime dt = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
									int.Parse(sNN), 0);

								if (dt != dtPrec)
								{
									dtPrec = dt;
									// Each probe is its first byte minus 45 plus the low five bits
									// of its second byte as tenths; in the second byte, bit 128 is
									// alarm, 64 standby and 32 input. Example: 70 and 0xA4 give
									// 25.4 with alarm and input set.
									double iMIS1 = double.Parse(buffer[5].ToString()) - 45 + (double.Parse(((byte)(buffer[6] & 31)).ToString())/10);
									double iMIS2 = double.Parse(buffer[7].ToString()) - 45 + (double.Parse(((byte)(buffer[8] & 31)).ToString())/10);
									double iMIS3 = double.Parse(buffer[9].ToString()) - 45 + (double.Parse(((byte)(buffer[10] & 31)).ToString())/10);
									
									// A reading that computes to 99.9 counts as a probe error.
									bErr1 = (iMIS1  == 99.9);
									bErr2 = (iMIS2  == 99.9);
									bErr3 = (iMIS3  == 99.9);
									
									bAll1 = (buffer[6] & 128) == 128;
									bAll2 = (buffer[8] & 128) == 128;
									bAll3 = (buffer[10] & 128) == 128;

									bStby1 = (buffer[6] & 64) == 64;
									bStby2 = (buffer[8] & 64) == 64;
									bStby3 = (buffer[10] & 64) == 64;

									bIn1 = (buffer[6] & 32) == 32;
									bIn2 = (buffer[8] & 32) == 32;
									bIn3 = (buffer[10] & 32) == 32;

									// The duplicate checks use probe 1's temperature as the marker
									// for the whole record.
									if (bVerifica)
									{
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
											keys[0] = PLUS200DL3_TEMP_SONDA1_SQLITE;
										else
											keys[0] = new Guid(PLUS200DL3_TEMP_SONDA1);
										
										keys[1] = dt;
										keys[2] = idDisp;

										DataRow drTrovata = dtDB.Rows.Find(keys);
										bIns = drTrovata == null;
									}
									else
									{
										bIns = true;
									}
								
									if (bIns)
									{
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
											keys[2] = PLUS200DL3_TEMP_SONDA1_SQLITE;
										else
											keys[2] = PLUS200DL3_TEMP_SONDA1;

										keys[0] = dt;
										keys[1] = idDisp;
										DataRow drFound = _dtImport.Dati.Rows.Find(keys);
										bIns = drFound == null;
									}

									if (bIns)
									{
										// drEvento is the temperature row of the probe; drDato is
										// replaced for each flag row of value 1.
										DataRow drDato = _dtImport.Dati.NewRow();
										DataRow drEvento = _dtImport.Dati.NewRow();

										if (OnlyDatalogger)
										{
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA1_SQLITE;
										}
										else
										{
											drEvento["ID"] = Guid.NewGuid();
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA1;
										}
										drEvento["DATA"] = dt;
										drEvento["IDDISPOSITIVO"] = idDisp;
										drEvento["VALORE"] = iMIS1;
									
										// State of the temperature row: A for alarm; 2 for standby
										// only without an alarm; ES for an error, set last,
										// overrides both.
										if (bAll1)
										{
											drEvento["STATO"] = "A";
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA1_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA1;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}
										
										if (bIn1)
										{
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA1_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA1;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bStby1)
										{
											if (!bAll1)
											{
												drEvento["STATO"] = "2";
											}
											
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA1_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA1;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bErr1)
										{
											drEvento["STATO"] = "ES";
									
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA1_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA1;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										// Probe 1's temperature row is added after its flag rows;
										// probes 2 and 3 repeat the same pattern.
										_dtImport.Dati.Rows.Add(drEvento);
										drEvento = _dtImport.Dati.NewRow();
										if (OnlyDatalogger)
										{
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA2_SQLITE;
										}
										else
										{
											drEvento["ID"] = Guid.NewGuid();
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA2;
										}
										drEvento["DATA"] = dt;
										drEvento["IDDISPOSITIVO"] = idDisp;
										drEvento["VALORE"] = iMIS2;

										if (bAll2)
										{
											drEvento["STATO"] = "A";
										
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA2_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA2;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bIn2)
										{
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA2_SQLITE;
											}
											else
											{
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA2;
											}
											drDato["DATA"] = dt;
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bStby2)
										{
											if (!bAll2)
											{
												drEvento["STATO"] = "2";
											}
										
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA2_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA2;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bErr2)
										{
											drEvento["STATO"] = "ES";
										
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA2_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA2;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										// Probe 2's temperature row is added after its flag rows;
										// probe 3 follows.
										_dtImport.Dati.Rows.Add(drEvento);
										drEvento = _dtImport.Dati.NewRow();
										if (OnlyDatalogger)
										{
											drEvento["DATA"] = dt;
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA3_SQLITE;
										}
										else
										{
											drEvento["DATA"] = dt;
											drEvento["ID"] = Guid.NewGuid();
											drEvento["IDDESCRI"] = PLUS200DL3_TEMP_SONDA3;
										}
										drEvento["IDDISPOSITIVO"] = idDisp;
										drEvento["VALORE"] = iMIS3;

										if (bAll3)
										{
											drEvento["STATO"] = "A";

											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA3_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ALL_SONDA3;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}
									
										if (bIn3)
										{
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA3_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_IN_SONDA3;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bStby3)
										{
											if (!bAll3)
											{
												drEvento["STATO"] = "2";
											}
									
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA3_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_STBY_SONDA3;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										if (bErr3)
										{
											drEvento["STATO"] = "ES";
										
											drDato = _dtImport.Dati.NewRow();
											if (OnlyDatalogger)
											{
												drDato["DATA"] = dt;
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA3_SQLITE;
											}
											else
											{
												drDato["DATA"] = dt;
												drDato["ID"] = Guid.NewGuid();
												drDato["IDDESCRI"] = PLUS200DL3_ERR_SONDA3;
											}
											drDato["IDDISPOSITIVO"] = idDisp;
											drDato["VALORE"] = 1;
											_dtImport.Dati.Rows.Add(drDato);
										}

										// Probe 3's temperature row ends the record's Dati rows.
										_dtImport.Dati.Rows.Add(drEvento);
										
										// Event duplicate check by date, device and number 0; both
										// branches build the same key.
										if (bVerificaLog)
										{
											object [] keys = new object[3];
											if (this._bOnlyDatalogger)
												keys[0] = dt;
											else
												keys[0] = dt;
											keys[1] = idDisp;
											keys[2] = 0;

											DataRow drFoundLog = dtLOGDB.Rows.Find(keys);
											bIns = drFoundLog == null;
										}
										
										if (bIns)
										{
											// With any alarm or error, one event per flag is added
											// in fixed order, alarms, then errors, then standby,
											// numbered from 0; standby events are written only in
											// this branch. Example: an alarm on probe 2 and
											// standby on probe 3 give event 0 with state A and
											// event 1 with state 2.
											if (bAll1 || bAll2 || bAll3 || bErr1 || bErr2 || bErr3)
											{
												// ORA AGGIUNGO UN EVENTO PER SONDA
												int iNr = 0;
												if (bAll1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sAll[0]);
													iNr++;
												}
								
												if (bAll2)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sAll[1]);
													iNr++;
												}

												if (bAll3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sAll[2]);
													iNr++;
												}

												if (bErr1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sErr[0]);
													iNr++;
												}
										
												if (bErr2)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sErr[1]);
													iNr++;
												}

												if (bErr3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sErr[2]);
													iNr++;
												}

												if (bStby1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "2", sStby[0]);
													iNr++;
												}

												if (bStby2)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "2", sStby[1]);
													iNr++;
												}

												if (bStby3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "2", sStby[2]);
													iNr++;
												}
											}
											else
											{
												// AGGIUNGO EVENTO ALLARME
												NuovoEvento(idDisp, dt, 0,idMod, "10", string.Empty);
											}
										}

										// Same save rule as above: once every 102 inserted
										// records.
										if (iSave++ > 100)
										{
											bRes = _dtImport.Save();
											iSave = 0;
										}
									}
								}
								// Percent of the file read so far, as above.
								wt_lavoratore.ReportProgress((int)(fs.Position * 100 / fs.Length));
							}
						}
						catch
						{
							bRes = false;
						}
						break;
					case IDNECTOR200:
					case IDNECTOR200_SQLITE:
						fs.Position = 512;
						try
						{
							// Descriptions for Nector200 events: sMinMaxAll holds min probe 1, min
							// probe 3, max probe 1 and max probe 3 in that order; sInErr the
							// errors of values 1 to 5; sStby the standby and the enable flags.
							string [] sMinMaxAll = new string[4];
							string [] sInErr = new string[5];
							string [] sStby = new string[7];

							string sId = (this.OnlyDatalogger) ? "'45','46','47','48','25','26','27','28','29','30','31','32','33','34','35','36','37'" : "'56f6e3e9-9b9d-42a4-a029-fd06429f0229','56f6e3e9-9b9d-42a4-a030-fd06429f0229','56f6e3e9-9b9d-42a4-a031-fd06429f0229','56f6e3e9-9b9d-42a4-a032-fd06429f0229','56f6e3e9-9b9d-42a4-a009-fd06429f0229','56f6e3e9-9b9d-42a4-a010-fd06429f0229','56f6e3e9-9b9d-42a4-a011-fd06429f0229','56f6e3e9-9b9d-42a4-a012-fd06429f0229','56f6e3e9-9b9d-42a4-a013-fd06429f0229','56f6e3e9-9b9d-42a4-a014-fd06429f0229','56f6e3e9-9b9d-42a4-a016-fd06429f0229','56f6e3e9-9b9d-42a4-a017-fd06429f0229','56f6e3e9-9b9d-42a4-a018-fd06429f0229','56f6e3e9-9b9d-42a4-a019-fd06429f0229','56f6e3e9-9b9d-42a4-a020-fd06429f0229','56f6e3e9-9b9d-42a4-a021-fd06429f0229'";
							DataTable dtDesc = DBLibrary.Dati.dtDescri.GetDescri((PeltaDex.WTConnection)_conn, MDIMainForm.configFile.DaiLingua(), sId);
							if (dtDesc != null && dtDesc.Rows.Count > 0)
							{
								object[] keys = new object[1];
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ALLARME_TEMP_MIN_SONDA1_SQLITE : NECTOR200_ALLARME_TEMP_MIN_SONDA1;
								DataRow drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sMinMaxAll[0] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ALLARME_TEMP_MIN_SONDA3_SQLITE : NECTOR200_ALLARME_TEMP_MIN_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sMinMaxAll[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ALLARME_TEMP_MAX_SONDA1_SQLITE : NECTOR200_ALLARME_TEMP_MAX_SONDA1;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sMinMaxAll[2] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ALLARME_TEMP_MAX_SONDA3_SQLITE : NECTOR200_ALLARME_TEMP_MAX_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sMinMaxAll[3] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ERR_SONDA1_SQLITE : NECTOR200_ERR_SONDA1;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sInErr[0] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ERR_SONDA2_SQLITE : NECTOR200_ERR_SONDA2;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sInErr[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ERR_SONDA3_SQLITE : NECTOR200_ERR_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sInErr[2] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ERR_SONDA4_SQLITE : NECTOR200_ERR_SONDA4;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sInErr[3] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ERR_SONDA5_SQLITE : NECTOR200_ERR_SONDA5;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sInErr[4] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_STBY_SQLITE : NECTOR200_STBY;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[0] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA1_SQLITE : NECTOR200_ABILITAZIONE_SONDA1;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[1] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA2_SQLITE : NECTOR200_ABILITAZIONE_SONDA2;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[2] = drX["DESCRI"].ToString();
								
								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA3_SQLITE : NECTOR200_ABILITAZIONE_SONDA3;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[3] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA4_SQLITE : NECTOR200_ABILITAZIONE_SONDA4;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[4] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA5_U_SQLITE : NECTOR200_ABILITAZIONE_SONDA5_U;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[5] = drX["DESCRI"].ToString();

								keys[0] = (this.OnlyDatalogger) ? NECTOR200_ABILITAZIONE_SONDA5_P_SQLITE : NECTOR200_ABILITAZIONE_SONDA5_P;
								drX = dtDesc.Rows.Find(keys);
								if (drX != null)
									sStby[6] = drX["DESCRI"].ToString();
							}

							// Same seed as above, so the first record is never skipped as a
							// repeat.
							DateTime dtPrec = new DateTime(1999,12, 31);
							bool bIns = true;

							bool bMin1 = false, bMin3 = false;
							bool bMax1 = false, bMax3 = false;
							bool bAb1 = false, bAb2 = false, bAb3 = false, bAb4 = false, bAb5 = false;
							bool bErr1 = false, bErr2 = false, bErr3 = false, bErr4 = false, bErr5 = false;
							bool bIn1 = false, bIn2 = false, bIn3 = false, bIn4 = false, bIn5 = false, bIn6 = false, bIn7 = false;
							bool bStby = false, bPowerOn = false, bUmid = false, bPress = false;

							// Fifteen-byte records: five date bytes, then two bytes for each of
							// five values.
							byte [] buffer = new byte[15];
							while(fs.Read(buffer, 0, 15) == 15 && bRes != false)
							{
								string sGG = buffer[0].ToString("x");
								string sMM = buffer[1].ToString("x");
								string sAA = buffer[2].ToString("x");
								string sHH = buffer[3].ToString("x");
								string sNN = buffer[4].ToString("x");

								DateTime dt = new DateTime(2000 + int.Parse(sAA), int.Parse(sMM), int.Parse(sGG), int.Parse(sHH),
									int.Parse(sNN), 0);

								if (dt != dtPrec)
								{
									dtPrec = dt;

									// misure
									decimal iMis1 = decimal.Parse(buffer[5].ToString()) - 45 + (decimal.Parse(((byte)(buffer[6] & 15)).ToString())/10);
									// Values use decimal and only the low four bits of the second
									// byte as tenths. Example: 67 and 0x15 give 67 - 45 + 0.5 =
									// 22.5, and since bit 16 is set there bAb1 is false.
									decimal iMis2 = decimal.Parse(buffer[7].ToString()) - 45 + (decimal.Parse(((byte)(buffer[8] & 15)).ToString())/10);
									decimal iMis3 = decimal.Parse(buffer[9].ToString()) - 45 + (decimal.Parse(((byte)(buffer[10] & 15)).ToString())/10);
									decimal iMis4 = decimal.Parse(buffer[11].ToString()) - 45 + (decimal.Parse(((byte)(buffer[12] & 15)).ToString())/10);
									decimal iMis5 = decimal.Parse(buffer[13].ToString()) - 45 + (decimal.Parse(((byte)(buffer[14] & 15)).ToString())/10);

									// bAbN is true when bit 16 of the value's second byte is
									// clear; such a value gets state 2 and is never counted as an
									// error.
									bAb1 = ((buffer[6] & 16 ) != 16);
									bAb2 = ((buffer[8] & 16 ) != 16);
									bAb3 = ((buffer[10] & 16 ) != 16);
									bAb4 = ((buffer[12] & 16 ) != 16);
									bAb5 = ((buffer[14] & 16 ) != 16);

									// new decimal(999,0,0,false,1) is 99.9; a value equal to it
									// counts as an error only when bit 16 is set.
									bErr1 = (!bAb1 && (iMis1 == new decimal(999,0,0,false,1)));
									bErr2 = (!bAb2 && (iMis2 == new decimal(999,0,0,false,1)));
									bErr3 = (!bAb3 && (iMis3 == new decimal(999,0,0,false,1)));
									bErr4 = (!bAb4 && (iMis4 == new decimal(999,0,0,false,1)));
									bErr5 = (!bAb5 && (iMis5 == new decimal(999,0,0,false,1)));

									// Flag bits by byte, as bits 32, 64 and 128: byte 6 min 1, max
									// 1, input 1; byte 8 inputs 2 to 4; byte 10 min 3, max 3,
									// power on; byte 12 inputs 5 to 7; byte 14 humidity, pressure,
									// standby.
									bMin1 = (buffer[6] & 32) == 32; 
									bMax1 = (buffer[6] & 64) == 64;

									bMin3 = (buffer[10] & 32) == 32; 
									bMax3 = (buffer[10] & 64) == 64;

									bIn1 = (buffer[6] & 128) == 128;

									bIn2 = (buffer[8] & 32) == 32; 
									bIn3 = (buffer[8] & 64) == 64; 
									bIn4 = (buffer[8] & 128) == 128;

									bIn5 = (buffer[12] & 32) == 32; 
									bIn6 = (buffer[12] & 64) == 64; 
									bIn7 = (buffer[12] & 128) == 128;

									bStby = (buffer[14] & 128) == 128;
									bPowerOn = (buffer[10] & 128) == 128;
									bUmid = (buffer[14] & 32) == 32;
									bPress = (buffer[14] & 64) == 64;

									// Temperature 1 marks the record for the database check, as in
									// the other models.
									if (bVerifica)
									{
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
										{
											keys[0] = NECTOR200_TEMP_SONDA1_SQLITE;
											keys[1] = dt;
										}
										else
										{
											keys[0] = new Guid(NECTOR200_TEMP_SONDA1);
											keys[1] = dt;
										}
										keys[2] = idDisp;

										DataRow drTrovata = dtDB.Rows.Find(keys);
										bIns = drTrovata == null;
									}
									else
									{
										bIns = true;
									}
								
									if (bIns)
									{
										object [] keys = new object[3];
										if (this._bOnlyDatalogger)
										{
											keys[0] = dt;
											keys[2] = NECTOR200_TEMP_SONDA1_SQLITE;
										}
										else
										{
											keys[0] = dt;
											keys[2] = NECTOR200_TEMP_SONDA1;
										}
										keys[1] = idDisp;
										DataRow drFound = _dtImport.Dati.Rows.Find(keys);
										bIns = drFound == null;
									}

									if (bIns)
									{
										// Each accepted record writes fifteen Dati rows: four
										// temperatures, humidity, pressure, seven inputs, standby
										// and power on.
										DataRow drDato = _dtImport.Dati.NewRow();
										DataRow drEvento = _dtImport.Dati.NewRow();

										// SetLogInfo picks the id form of the current mode for the
										// date, variable and device.
										SetLogInfo(drEvento, idDisp, NECTOR200_TEMP_SONDA1, dt, NECTOR200_TEMP_SONDA1_SQLITE, dt);
										drEvento["VALORE"] = iMis1;

										// First matching condition wins: 2, then the strings held
										// by NECTOR200_UMIDIT_SONDA5_SQLITE and
										// NECTOR200_PRESSIONE_SONDA5_SQLITE for min and max, then
										// ES.
										if (bAb1)
										{
											drEvento["STATO"] = "2";
										}
										else if (bMin1)
										{
											drEvento["STATO"] = NECTOR200_UMIDIT_SONDA5_SQLITE;
										}
										else if (bMax1)
										{
											drEvento["STATO"] = NECTOR200_PRESSIONE_SONDA5_SQLITE;
										}
										else if (bErr1)
										{
											drEvento["STATO"] = "ES";
										}
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_TEMP_SONDA2, dt, NECTOR200_TEMP_SONDA2_SQLITE, dt);
										drEvento["VALORE"] = iMis2;

										if (bAb2)
										{
											drEvento["STATO"] = "2";
										}
										else if (bErr2)
										{
											drEvento["STATO"] = "ES";
										}
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_TEMP_SONDA3, dt, NECTOR200_TEMP_SONDA3_SQLITE, dt);
										drEvento["VALORE"] = iMis3;

										if (bAb3)
										{
											drEvento["STATO"] = "2";

										}
										else if (bMin3)
										{
											drEvento["STATO"] = NECTOR200_UMIDIT_SONDA5_SQLITE;
										}
										else if (bMax3)
										{
											drEvento["STATO"] = NECTOR200_PRESSIONE_SONDA5_SQLITE;
										}
										else if (bErr3)
										{
											drEvento["STATO"] = "ES";
										}
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_TEMP_SONDA4, dt, NECTOR200_TEMP_SONDA4_SQLITE, dt);
										drEvento["VALORE"] = iMis4;

										if (bAb4)
										{
											drEvento["STATO"] = "2";
										}
										else if (bErr4)
										{
											drEvento["STATO"] = "ES";
										}
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_UMIDIT_SONDA5, dt, NECTOR200_UMIDIT_SONDA5_SQLITE, dt);
										// The fifth value goes to the humidity row when bUmid is
										// set and to the pressure row when bPress is set; the
										// other row gets 99.9. An error state is written only to
										// the row that holds the value.
										drEvento["VALORE"] = (bUmid ? iMis5 : new decimal(999,0,0,false,1));

										if (bAb5 || bPress)
										{
											drEvento["STATO"] = "2";
										}
										else if (bErr5)
										{
											if (bUmid)
											{
												drEvento["STATO"] = "ES";
											}
										}
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_PRESSIONE_SONDA5, dt, NECTOR200_PRESSIONE_SONDA5_SQLITE, dt);
										// Mirror of the humidity row: 99.9 and state 2 when the
										// value belongs to humidity.
										drEvento["VALORE"] = (bPress ? iMis5 : new decimal(999,0,0,false,1));

										if (bAb5 || bUmid)
										{
											drEvento["STATO"] = "2";
										}
										else if (bErr5)
										{
											if (bPress)
											{
												drEvento["STATO"] = "ES";
											}
										}
										_dtImport.Dati.Rows.Add(drEvento);

										// Inputs 1 to 7 become rows of value 1 or 0, one per
										// input.
										for(int x = 1; x < 8; x++)
										{
											drEvento = _dtImport.Dati.NewRow();
											switch(x) {
												case 1:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN1, dt, NECTOR200_IN1_SQLITE, dt);
													drEvento["VALORE"] = (bIn1 ? 1 : 0);
													break;
												case 2:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN2, dt, NECTOR200_IN2_SQLITE, dt);
													drEvento["VALORE"] = (bIn2 ? 1 : 0);
													break;
												case 3:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN3, dt, NECTOR200_IN3_SQLITE, dt);
													drEvento["VALORE"] = (bIn3 ? 1 : 0);
													break;
												case 4:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN4, dt, NECTOR200_IN4_SQLITE, dt);
													drEvento["VALORE"] = (bIn4 ? 1 : 0);
													break;
												case 5:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN5, dt, NECTOR200_IN5_SQLITE, dt);
													drEvento["VALORE"] = (bIn5 ? 1 : 0);
													break;
												case 6:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN6, dt, NECTOR200_IN6_SQLITE, dt);
													drEvento["VALORE"] = (bIn6 ? 1 : 0);
													break;
												case 7:
													SetLogInfo(drEvento, idDisp, NECTOR200_IN7, dt, NECTOR200_IN7_SQLITE, dt);
													drEvento["VALORE"] = (bIn7 ? 1 : 0);
													break;
											}
											_dtImport.Dati.Rows.Add(drEvento);
										}

										drEvento = _dtImport.Dati.NewRow();
										// Standby and power on are stored as 1 or 0 for every
										// record.
										SetLogInfo(drEvento, idDisp , NECTOR200_STBY, dt, NECTOR200_STBY_SQLITE, dt);
										drEvento["VALORE"] = bStby ? 1 : 0;
										_dtImport.Dati.Rows.Add(drEvento);

										drEvento = _dtImport.Dati.NewRow();
										SetLogInfo(drEvento, idDisp, NECTOR200_POWER_ON, dt, NECTOR200_POWER_ON_SQLITE, dt);
										drEvento["VALORE"] = bPowerOn ? 1 : 0;
										_dtImport.Dati.Rows.Add(drEvento);

										if (bVerificaLog)
										{
											object [] keys = new object[3];
											if (this._bOnlyDatalogger)
												keys[0] = dt;
											else
												keys[0] = dt;
											keys[1] = idDisp;
											keys[2] = 0;

											DataRow drFoundLog = dtLOGDB.Rows.Find(keys);
											bIns = drFoundLog == null;
										}
										
										if (bIns)
										{
											// Events in fixed order: min 1, max 1, min 3, max 3,
											// then errors 1 to 5. sMinMaxAll is ordered min 1, min
											// 3, max 1, max 3, hence the indexes 0, 2, 1, 3. The
											// standby and enable descriptions are not used for
											// events here.
											if (bMin1 || bMax1 || bMin3 || bMax3 || bErr1 || bErr2 || bErr3 || bErr4 || bErr5)
											{
												// ORA AGGIUNGO UN EVENTO PER SONDA
												int iNr = 0;
												if (bMin1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sMinMaxAll[0]);
													iNr++;
												}
								
												if (bMax1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sMinMaxAll[2]);
													iNr++;
												}
								
												if (bMin3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sMinMaxAll[1]);
													iNr++;
												}

												if (bMax3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sMinMaxAll[3]);
													iNr++;
												}

												if (bErr1)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sInErr[0]);
													iNr++;
												}

												if (bErr2)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sInErr[1]);
													iNr++;
												}

												if (bErr3)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sInErr[2]);
													iNr++;
												}

												if (bErr4)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sInErr[3]);
													iNr++;
												}

												if (bErr5)
												{
													NuovoEvento(idDisp, dt, iNr, idMod, "A", sInErr[4]);
													iNr++;
												}
											}
											else
											{
												// AGGIUNGO EVENTO ALLARME
												NuovoEvento(idDisp, dt, 0, idMod, "10", string.Empty);
											}
										}
									
										if (iSave++ > 100)
										{
											bRes = _dtImport.Save();
											iSave = 0;
										}
									}
								}
								// Percent of the file read so far, as above.
								wt_lavoratore.ReportProgress((int)(fs.Position * 100 / fs.Length));
							}
						}
						catch
						{
							bRes = false;
						}
						break;
				}
				fs.Close();
			}
			catch
			{
				bRes = false;
			}
			finally
			{
				// Closes the stream also when an exception skipped the close above.
				if (fs != null)
					fs.Close();
			}

			return bRes;
		}

		/// <summary>
		/// Fills the date, variable and device of a Dati row in the form of the current mode; GUID
		/// mode also gives the row a new ID. Every caller passes the same date twice.
		/// </summary>
		private void SetLogInfo(DataRow dr, object iddisp, string idvarsql, DateTime datesql, string idvarsqlite, DateTime datesqlite)
		{
			if (OnlyDatalogger)
			{
				dr["DATA"] = datesqlite;
				dr["IDDESCRI"] = idvarsqlite;
			}
			else
			{
				dr["DATA"] = datesql;
				dr["ID"] = Guid.NewGuid();
				dr["IDDESCRI"] = idvarsql;
			}
			dr["IDDISPOSITIVO"] = iddisp;
		}

		/// <summary>
		/// Queues one Eventi row. iNr numbers the events of one record from 0, and the duplicate
		/// checks look for number 0 at that time.
		/// </summary>
		private void NuovoEvento(object idDisp, DateTime dataMisura, int iNr, object idMod, string sStato, string sDescri)
		{
			DataRow drEvento = _dtImport.Eventi.NewRow();
            drEvento["IDDISPOSITIVO"] = idDisp;

			if (this._bOnlyDatalogger)
			{
				drEvento["DATA"] = dataMisura;
			}
			else
			{
				drEvento["DATA"] = dataMisura;
			}

			drEvento["NR"] = iNr;
			drEvento["IDMODULO"] = idMod;

			// IDNODO is set only in GUID mode, and always to Guid.Empty.
			if (!this.OnlyDatalogger)
				drEvento["IDNODO"] = Guid.Empty;
			
			drEvento["STATO"] = sStato;
			drEvento["DESCRI"] = sDescri;
			_dtImport.Eventi.Rows.Add(drEvento);
		}

		#endregion // Metodi

		#region Eventi.grid

		/// <summary>
		/// Row selector images come from icone: 1 marks the active file row, 0 the others, 2 and 3
		/// the expanded and collapsed instrument rows. Only file rows change here: band 0 in
		/// automatic mode, band 1 in manual mode.
		/// </summary>
		private void grdFiles_AfterRowActivate(object sender, System.EventArgs e)
		{
			if (this.grdFiles.ActiveRow != null)
			{
				if ((this._bAuto && this.grdFiles.ActiveRow.Band == this.grdFiles.DisplayLayout.Bands[0]) || this.grdFiles.ActiveRow.Band == this.grdFiles.DisplayLayout.Bands[1])
				{
					this.grdFiles.ActiveRow.RowSelectorAppearance.Image = 1;
				}
			}
		}

		private void grdFiles_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 3;
		}

		private void grdFiles_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;
		}

		/// <summary>
		/// Puts back image 0 on the file row that is about to lose activation.
		/// </summary>
		private void grdFiles_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.grdFiles.ActiveRow != null)
			{
				if ((this._bAuto && this.grdFiles.ActiveRow.Band == this.grdFiles.DisplayLayout.Bands[0]) || this.grdFiles.ActiveRow.Band == this.grdFiles.DisplayLayout.Bands[1])
				{
					this.grdFiles.ActiveRow.RowSelectorAppearance.Image = 0;
				}
			}
		}

		/// <summary>
		/// Styles the grid when data is bound: band 0 always, band 1 only in manual mode. It also
		/// hides id columns, sizes columns, sorts band 0 by name and series, and sets captions from
		/// resources.
		/// </summary>
		private void grdFiles_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid grd = (UltraGrid) sender;
			grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;

			grd.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
			grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

			e.Layout.Override.RowSelectorWidth = 18;

			if (!this._bAuto)
			{
				e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);               
				e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);				
				e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
				e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
			}

			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);               
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

			e.Layout.Override.RowSelectorAppearance.AlphaLevel =1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
			// Image 0 is the default selector image for every row.
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

			// FINE DEFAULT

			e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor =  Color.Transparent;

			e.Layout.Bands[0].Override.RowSpacingBefore = 20;

			if (!this._bAuto)
			{
				e.Layout.Bands[1].Override.RowSpacingBefore = 5;
				e.Layout.Bands[1].Override.CellSpacing = 2;
				e.Layout.Bands[1].Override.CellPadding = 0;
				e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Left;
				e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

				e.Layout.Bands[1].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[1].Override.BorderStyleRow = UIElementBorderStyle.None;
				e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
				e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
				e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = 0;
				e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
				e.Layout.Bands[1].Override.CellAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[1].Override.CellAppearance.TextVAlign = VAlign.Middle;

				e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = 0;
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
				e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

				e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
				e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
				e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
				e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
				e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

				e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;
            
				e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
				e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor =  Color.Transparent;

				//Impostazioni del RowSelector Header
				e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
				e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
				e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
			}

            // The device id is hidden on band 0 in both modes; in manual mode band 0 has no file
            // columns to hide.
            e.Layout.Bands[0].Columns[COL_IDModulo].Hidden = true;
            e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;

			if (!this._bAuto)
			{
				e.Layout.Bands[1].Columns[COL_IDModulo].Hidden = true;
				e.Layout.Bands[1].Columns[COL_SERIE].Hidden = true;
				e.Layout.Bands[1].Columns[COL_LEN].Hidden = true;
			}
			else
			{
				e.Layout.Bands[0].Columns[COL_LEN].Hidden = true;
			}

            // Columns are sized in twentieths of the grid width. Example: a 567-pixel grid gives
            // 28, so name 140, series 56, number 28, from and to 84, Sel 28 and file name 84,
            // using 18 of the 20 units.
            int iWidth = this.grdFiles.Width / 20;
            e.Layout.Bands[0].Columns[COL_NAME].Width = 5 * iWidth;
            e.Layout.Bands[0].Columns[COL_SERIE].Width = 2 * iWidth;
			if (this._bAuto)
			{
				e.Layout.Bands[0].Columns[COL_PROG].Width = 1 * iWidth;
				e.Layout.Bands[0].Columns[COL_FROM].Width = 3 * iWidth;
				e.Layout.Bands[0].Columns[COL_TO].Width = 3 * iWidth;
				e.Layout.Bands[0].Columns[COL_SEL].Width = 1 * iWidth;
			    e.Layout.Bands[0].Columns[COL_FILENAME].Width = 3 * iWidth;
			}
			else
			{
				e.Layout.Bands[1].Columns[COL_PROG].Width = 1 * iWidth;
				e.Layout.Bands[1].Columns[COL_FROM].Width = 3 * iWidth;
				e.Layout.Bands[1].Columns[COL_TO].Width = 3 * iWidth;
				e.Layout.Bands[1].Columns[COL_SEL].Width = 1 * iWidth;
				e.Layout.Bands[1].Columns[COL_FILENAME].Width = 3 * iWidth;
			}

			e.Layout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            // Sorted by name, then series, both ascending.
            e.Layout.Bands[0].SortedColumns.Add(COL_NAME, false);
			e.Layout.Bands[0].SortedColumns.Add(COL_SERIE, false);

			foreach(UltraGridBand grdb in e.Layout.Bands)
			{
				foreach(UltraGridColumn grdc in grdb.Columns)
				{
					// The caption resource key is "SDCard_Import_" plus the column key, with the
					// key itself as fallback.
					grdc.Header.Caption = MDIMainForm.resourceMan.getString("SDCard_Import_" + grdc.Key.ToString(), grdc.Key.ToString());
				}
			}

		}

		/// <summary>
		/// In manual mode instrument rows start with the collapsed image.
		/// </summary>
		private void grdFiles_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			if ((!this._bAuto) && (e.Row.Band == this.grdFiles.DisplayLayout.Bands[0]))
			{
				e.Row.RowSelectorAppearance.Image = 3;
			}
		}

		/// <summary>
		/// Only the Sel check box can be edited; entering edit mode with no active cell is
		/// cancelled too.
		/// </summary>
		private void grdFiles_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UltraGridCell cell = ((UltraGrid)sender).ActiveCell;
			if (cell == null)
			{
				e.Cancel = true;
				return;
			}
			e.Cancel = (cell.Column.Key != COL_SEL);
		}

		#endregion // Eventi.grid

		/// <summary>
		/// Keeps the two check boxes mutually exclusive and sets _bAuto from whichever one changed.
		/// Both handlers are detached while the boxes are set, so setting Checked here does not
		/// re-enter this handler. The list structure is not rebuilt here; the next button on step 0
		/// does that.
		/// </summary>
		private void wt_Auto_CheckedChanged(object sender, System.EventArgs e)
		{
			this.wt_Auto.CheckedChanged -= new System.EventHandler(this.wt_Auto_CheckedChanged);
			this.wt_Manuale.CheckedChanged -= new System.EventHandler(this.wt_Auto_CheckedChanged);

			if (((AlnoTia.ctrl.wt_CheckAttribute)sender).Name == "wt_Manuale")
			{
				// Unchecking manual selects automatic, and checking it selects manual.
				_bAuto = !((AlnoTia.ctrl.wt_CheckAttribute)sender).Checked;
			}
			else
			{
				_bAuto = ((AlnoTia.ctrl.wt_CheckAttribute)sender).Checked;
			}

			this.wt_Auto.Checked = _bAuto;
			this.wt_Manuale.Checked = !_bAuto;

			this.wt_Auto.CheckedChanged += new System.EventHandler(this.wt_Auto_CheckedChanged);
			this.wt_Manuale.CheckedChanged += new System.EventHandler(this.wt_Auto_CheckedChanged);
		}

		/// <summary>
		/// Thread running DoWork, kept so lblAbortImportazione_Click can abort it.
		/// </summary>
		private System.Threading.Thread _worker = null;

		/// <summary>
		/// Runs on the worker's thread. The three stages run in order and stop at the first false:
		/// devices, data, save. Only after all three succeed are the imported files deleted, when
		/// requested, and the database compacted in numeric mode.
		/// </summary>
		private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			_bAbort = false;
			_fileErr.Clear();
			_worker = System.Threading.Thread.CurrentThread;

			try
			{
				if (SettaStrumenti() && ImportaDati() && _dtImport.Save())
				{
					if ((bool)e.Argument)
					{
						DataView dv;
						if (this._bAuto)
						{
							dv = new DataView(_dsElencoFile.Tables[TAB_PARENT], "Sel = True", "", DataViewRowState.CurrentRows); 
						}
						else
						{
							dv = new DataView(_dsElencoFile.Tables[TAB_CHILD], "Sel = True", "", DataViewRowState.CurrentRows);
						}

						// Backwards, because deleting a row takes it out of the view and would
						// shift the later indexes.
						for(int ix = dv.Count -1; ix >= 0; ix--)
						{
							DataRowView drV = dv[ix];
							// Failed files stay on the card and in the list.
							if (_fileErr.Contains(drV[COL_FILENAME].ToString()))
								continue;
							// The file is deleted first, then its row; the row goes through
							// grdFiles.Invoke because the DataSet is bound to the grid on the UI
							// thread.
							System.IO.File.Delete(System.IO.Path.Combine(wt_SDCardPath.StringValue, drV[COL_FILENAME].ToString()));
							this.grdFiles.Invoke((MethodInvoker)delegate { drV.Delete(); });
						}
					}

					if (OnlyDatalogger)
					{
						// Percent 100 with the compacting message, shown before CompactDB runs.
						wt_lavoratore.ReportProgress(100, MDIMainForm.resourceMan.getString("DBCompact","..."));
						((PeltaDex.WTConnection)_conn).CompactDB();
					}

					// On success the dialog is closed here; RunWorkerCompleted closes it
					// otherwise.
					if (this._dlgInfo.Visible)
					{
						this._dlgInfo.Chiudi();
					}
					
					e.Result = true;
				}
				else
				{
					e.Result = false;
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				// Resetting the abort lets DoWork end normally with a false result.
				System.Threading.Thread.ResetAbort();
				_bAbort = true;
				e.Result = false;
			}
			catch
			{
				e.Result = false;
			}
		}

		/// <summary>
		/// Runs on the UI thread. A report with a file name shows that name followed by " [Percent]
		/// %"; a report without one passes an empty message with the percent.
		/// </summary>
		private void wt_lavoratore_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			try
			{
				string sMSG = string.Empty;
				if (e.UserState != null && (string)e.UserState != string.Empty)
				{
					sMSG = (string)e.UserState + " [Percent] %";
				}

				this._dlgInfo.ProgressChanged(sMSG, e.ProgressPercentage);
			}
			catch(System.Threading.ThreadAbortException)
			{
				System.Threading.Thread.ResetAbort();
				_bAbort = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on the UI thread after DoWork. Shows the abort notice if _bAbort is set, then the
		/// success or failure message; on success it asks for a refresh, clears Modificato and
		/// closes the panel.
		/// </summary>
		private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (this._dlgInfo.Visible)
			{
				this._dlgInfo.Chiudi();
			}

			if (_bAbort)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("SDIMPORT_ABORT","Salvataggio eseguito."),"",MessageBoxButtons.OK, MessageBoxIcon.None);
			}

			if ((bool)e.Result)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("ImportMsg","Salvataggio eseguito."),"",MessageBoxButtons.OK, MessageBoxIcon.None);
				this.RichiediAggiornamento(string.Empty);
                this.Modificato = false;
                this.ChiudiPanel();
			}
			else
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("NoImportMsg","Salvataggio non eseguito."),"",MessageBoxButtons.OK, MessageBoxIcon.None);
			}
			// Cleared so the next run starts without the abort notice.
			_bAbort = false;
		}

		/// <summary>
		/// Aborts the worker thread; the ThreadAbortException handlers in SettaStrumenti,
		/// ImportaDati and DoWork reset the abort and return false.
		/// </summary>
		private void lblAbortImportazione_Click(object sender, System.EventArgs e)
		{
			// _worker is set only once DoWork has started.
			if (wt_lavoratore.IsBusy && _worker != null)
			{
				_worker.Abort();
			}
		}
    }
}
