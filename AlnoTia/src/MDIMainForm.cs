/*
 * Starts the desktop client, makes sure only one copy runs per Windows session, and after a
 * successful login builds the instrument tree that the rest of the form works on. Main checks the
 * configuration file, then handles the -W and -Z wait options and the -U, -P and -A login options
 * before running the form. When the login panel reports OK, pnlLogin_OKEvent fills the shared
 * state (_conn, _db, _user, _configurazione, _idNodo). It then calls CaricaStruttura, which fills
 * AlberoStrumenti, _strumenti and _strumentiRemoti, and starts the background loader. That loader
 * reports progress through the STR_OnShow... methods, which move the call onto the UI thread.
 * AccediNodo and AggiornaNodi work later on the same tree, whose nodes are keyed by node GUID
 * strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinProgressBar;
using System.Data.OleDb;


using AlnoTia.Utilities;

namespace AlnoTia
{
    /// <summary>
    /// Descrizione di riepilogo per MDIMainForm.
    /// </summary>
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        #region METODI

        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Any exception during startup, including a bad -Z argument, ends here as a message
            // box showing the message, source and stack trace.
            try
            {
                // Without the application configuration file nothing else can be read, so the
                // program warns and returns before any process check or login.
                if (!WSConfiguration.clsWSConfiguration.EsisteAppConfig())
                {
                    MessageBox.Show("WARNING: not exist Tele.NET configuration file!");
                    return;
                }
                // bAssocLog becomes true when another instance of this executable is found in the
                // same session; bWAIT decides whether to retry or to give up at once.
                bool bAssocLog = false;
                bool bWAIT = false;
                int iParentPid = -1;
                // -W only turns on waiting; the first matching argument is enough.
                foreach (string arg in args)
                    if (arg.StartsWith("-W"))
                    {
                        bWAIT = true;
                        break;
                    }
                // "-Z<pid>" waits 2 seconds, turns on waiting and takes the digits after the
                // prefix as the parent process id, so "-Z1234" gives 1234; non-numeric text makes
                // Convert.ToInt32 throw.
                foreach (string arg in args)
                    if (arg.StartsWith("-Z"))
                    {
                        // The event is never signalled, so WaitOne simply blocks for the whole
                        // timeout and works as a sleep.
                        System.Threading.AutoResetEvent oAttesa = new System.Threading.AutoResetEvent(false);
                        TimeSpan dtAttesa = new TimeSpan(0, 0, 0, 2);
                        oAttesa.WaitOne(dtAttesa, false);
                        bWAIT = true;
                        iParentPid = Convert.ToInt32(arg.Substring(2));
                        break;
                    }
                // Only instances in the same session count, so copies run by other logged-on users
                // never block this one.
                int currentSessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
                int count = 0;
                // Each pass scans all processes afresh; the loop repeats only while waiting is on
                // and another instance is still found.
                do
                {
                    bAssocLog = false;

                    System.Diagnostics.Process[] pArray = System.Diagnostics.Process.GetProcesses();
                    // The scan stops at the first matching instance because the loop condition
                    // checks !bAssocLog.
                    for (int x = 0; (!bAssocLog && x < pArray.Length); x++)
                        try {
                        if (pArray[x].ProcessName.Contains("AlnoTia"))
                        {
                            // The Contains test is only a prefilter; a real match needs the exact
                            // same process name, a different process id and the same session id.
                            bAssocLog = (System.Diagnostics.Process.GetCurrentProcess().ProcessName == pArray[x].ProcessName &&
                                    System.Diagnostics.Process.GetCurrentProcess().Id != pArray[x].Id &&
                                    pArray[x].SessionId == currentSessionId);
                            if (bAssocLog)
                            {
                                // Any other instance ends the scan with bAssocLog still true. The
                                // -Z parent is killed and the flag cleared, so startup goes on; if
                                // Kill throws, the flag stays true and the next pass retries.
                                if (pArray[x].Id != iParentPid)
                                    break;
                                else
                                    try
                                    {
                                        pArray[x].Kill();
                                        bAssocLog = false;
                                        break;
                                    }
                                    catch (Exception) { /* fallito killata - attendi e riprova */ break;}
                            }
                        }
                        }
                        // A process that ended since GetProcesses has no name to read (under Mono it is
                        // read when asked, and throws): it is passed over.
                        catch (InvalidOperationException) { }
                    // Retries are capped by count: count runs from 0 to 100 with a 5 second wait
                    // each time, so 101 waits (about 505 seconds). On the next pass count is 101,
                    // bWAIT goes false and the loop exits with the instance still found.
                    if (bAssocLog && bWAIT)
                    {
                        if (count > 100)
                            bWAIT = false;
                        else
                        {
                            count++;
                            System.Threading.AutoResetEvent oAttesa = new System.Threading.AutoResetEvent(false);
                            TimeSpan dtAttesa = new TimeSpan(0, 0, 0, 5);
                            oAttesa.WaitOne(dtAttesa, false);
                        }
                    }
                }
                while (bWAIT && bAssocLog);
                // The form starts only when no other instance was found; otherwise the "already
                // running" warning is shown.
                if (!bAssocLog)
                {
                    string sUser = string.Empty;
                    string sPsw = string.Empty;
                    bool bAutoOK = false;
                    // Each value is the text after its two-character prefix, e.g. "-Uadmin" gives
                    // "admin". A later duplicate overwrites an earlier one, and -A only sets the
                    // flag that goes to the constructor with the user name and password.
                    foreach (string arg in args)
                        if (arg.StartsWith("-U"))
                            sUser = arg.Substring(2);
                        else
                            if (arg.StartsWith("-P"))
                                sPsw = arg.Substring(2);
                            else
                                if (arg.StartsWith("-A"))
                                    bAutoOK = true;
                    Application.Run(new MDIMainForm(sUser, sPsw, bAutoOK));

                    // When the message loop ends, the process is killed outright, so no thread
                    // still running can keep it alive.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    MessageBox.Show("WARNING: Tele.NET already running!");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace.ToString());
            }

        }
        #region PRIVATI
        /// <summary>
        /// Runs when the login panel reports success. The order matters: the license key and
        /// connection are read first, the database compatibility check may close the form, and the
        /// web-service check only warns. RunScript, the user, title and configuration defaults
        /// follow, then menus and the tree load, which need _db, _user and _configurazione to be
        /// set.
        /// </summary>
        private void pnlLogin_OKEvent()
        {

            ///////////////
            // INIZIALIZZA
            ///////////////
            _bOnlyDatalogger = (configFile.DaiSDCardOnly() == "S"); // DATALOGGER??
            // The key is polled once here and cached in _Key.Exist; that flag later picks "Full
            // Mode" or "Client Mode" and lets the instrument root appear even when there are no
            // nodes.
            bool hasKey = _Key.DeepPolling();
            _Key.Exist = hasKey;
            // The login panel is expected at index 1 of pnlWork.Controls; the same cast is
            // repeated below to read the user id, name and rights.
            _conn = ((pnl.pnlLogin)pnlWork.Controls[1]).Connessione;
            if (_conn != null) _sConn = _conn.connectionString;
            // The configured node id is what marks instruments as local in CaricaStruttura and is
            // compared with node rows in AggiornaNodi.
            _idNodo = new Guid(configFile.DaiIDNodo());

            // Clearing both monitoring flags lets AccediNodo allow creating a new node right after
            // login.
            _bStrOnMonitoraggio = false;

            _bReadOnMonitoraggio = false;

            // With this flag false, AggiornaNodi loads the local node into _str on its first call
            // for users without the EliminaNodo right.
            _bLoadedNodo = false;

            _connBLL = new DBLibrary.Connessione.DBConnection(_conn.connectionString);

            // An incompatible database stops everything: after the message the form closes and
            // returns before the user, menus or tree are set up.
            if (!compatibileDB())
            {
                MessageBox.Show(resourceMan.getString("WARNING_DBINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del database NON è compatibile con l'eseguibile."), resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            // The web-service check is skipped in SD-card-only (data logger) mode. A mismatch only
            // warns, with the service's current and the required release put into the message format, and
            // loading continues.
            if (!_bOnlyDatalogger)
            {
                string WSrilcompatibile = string.Empty;
                string WSrilattuale = string.Empty;

                if (!compatibileWS(ref WSrilcompatibile, ref WSrilattuale))
                {
                    MessageBox.Show(string.Format(resourceMan.getString("WARNING_WSINCOMPATIBILE", "ATTENZIONE: è stato riscontrato che la versione attuale del WebServer NON è compatibile con l'eseguibile."), WSrilcompatibile, WSrilattuale), resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Runs only after the database has passed the compatibility check and before the user,
            // release and configuration are read.
            RunScript();


            _user = new clsActualUser(((pnl.pnlLogin)pnlWork.Controls[1]).userId.ToString(), ((pnl.pnlLogin)pnlWork.Controls[1]).userName, ((pnl.pnlLogin)pnlWork.Controls[1]).Autorizzazioni);
            string sRelDB;
            sRelDB = DBLibrary.Dati.dtRelease.DaiRel(_conn.connectionString);
            string sTN_REL = Application.ProductVersion.Substring(0, ICONA_SDCARD_CONN);
            // Example title suffix: " rel. <version> - DB <db release> - Client Mode - (<user>)".
            // The mode is "Data Logger" when _bOnlyDatalogger is set; otherwise it is "Full Mode"
            // with the key and "Client Mode" without it.
            this.Text += " rel. " + sTN_REL + " - DB " + sRelDB + " - " + (_bOnlyDatalogger ? "Data Logger" : (_Key.Exist ? "Full Mode" : "Client Mode")) + " - (" + _user.userName + ")";
            // The user list is given the administrator flag of the logged-on user.
            _allUsers = new clsUsers(_conn, _user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore));
            _configurazione = new DBLibrary.Dati.dtConfigurazione(_conn);
            // When the configuration loads but TNET_Config has no rows, a default row is added to
            // the in-memory table: SD card on and a history length of 7. CaricaStruttura reads
            // Rows[0]["SDCard_Attiva"], so this row makes the SD Card root appear.
            if (_configurazione.Load())
                if ((_configurazione.TNET_Config != null) && (_configurazione.TNET_Config.Rows.Count == 0))
                {
                    DataRow row = _configurazione.TNET_Config.NewRow();
                    row["SDCard_Attiva"] = true;
                    row["TNET_DurataStorico"] = 7;
                    _configurazione.TNET_Config.Rows.Add(row);
                }
            // Audio alarm and synoptic are always off in data logger mode, whatever the
            // configuration says.
            _EnableAudioAlarm = (!_bOnlyDatalogger && configFile.DaiBuzzer() == "S");
            _bSinottico_abilitato = !_bOnlyDatalogger && configFile.DaiSinotticoEnable() == "S";
            _iSinottico_Modalita = configFile.DaiSinotticoMode();
            _iSinottico_PannelloDefault = configFile.DaiSinotticoPanelDefault();
            try
            {
                //MENU
                wt_mnuExplorer.Groups["TREE_UTENTI"].Text = resourceMan.getString("MNU_TREE_Utenti", "Utenti");
                // Menu group captions are localized, with the Italian text as the fallback when a
                // resource key is missing.
                wt_mnuExplorer.Groups["TREE_RETE"].Text = resourceMan.getString("MNU_TREE_Rete", "Rete strumenti");
                wt_mnuExplorer.Groups["MNU_MON"].Text = resourceMan.getString("MNU_MON", "Monitoraggio");
                wt_mnuExplorer.Groups["MNU_SD"].Text = resourceMan.getString("MNU_SD", "SD Card");
                wt_mnuExplorer.Groups["MNU_CONTNET"].Text = resourceMan.getString("MNU_CONTNET", "Configura Tele.NET");
                wt_mnuExplorer.Groups["MNU_TPC"].Text = resourceMan.getString("MNU_TPC", "Total Panel Control");
                wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Text = resourceMan.getString("MNU_CONFIG_NET", "Configura rete");
                wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Text = resourceMan.getString("MNU_CONFIG_STR", "Configura rete");
                wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Text = resourceMan.getString("MNU_CONFIG_SD", "SD Card");
                wt_mnuExplorer.Groups["MNU_CONFIG_USER"].Text = resourceMan.getString("MNU_CONFIG_USER", "Configura utenti");
                wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Text = resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
                // Visibility by rights: an administrator who also has Comando, Configura or
                // Monitoraggio sees the users group next to the network. An administrator with
                // none of those sees only the users group. A non-administrator gets the instrument
                // tree docked to fill its area.
                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore) &&
                    (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Configura) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio)))
                {
                    wt_mnuExplorer.Groups["TREE_UTENTI"].Visible = true;
                }
                else if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
                {
                    wt_mnuExplorer.Groups["TREE_RETE"].Visible = false;
                    wt_mnuExplorer.Groups["TREE_UTENTI"].Visible = true;
                }
                else
                {
                    AlberoStrumenti.Dock  = DockStyle.Fill;
                }
                // _db must exist before CaricaStruttura, which reads nodes, ports, instruments and
                // mail info through it.
                _db = new BLLibrary.Database(_conn);
                // With any working right, the tree is built on the UI thread and the background
                // loader then starts with TypeOfWork.Load. RunWorkerAsync throws when the worker
                // is already busy, and that error is ignored. Users with none of these rights only
                // get the interface set up.
                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) ||
                    _user.IsAuthorized(clsActualUser.autorizzazioni.Configura) ||
                    _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio) ||
                    _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                {
                    CaricaStruttura(AlberoStrumenti);
                    try
                    {
                        wt_bckLoader.RunWorkerAsync(TypeOfWork.Load);
                    }
                    catch (Exception) { }
                }
                else
                    ConfiguraInterfaccia();
            }
            catch (Exception err)
            {
                // Errors are shown to the user and also passed to STR_OnShowMessage with source,
                // stack trace and any inner exception.
                MessageBox.Show(resourceMan.getString("MDIMainFormGenericError", "Errore generico:") + err.Message, resourceMan.getString("MDIMainFormCaption", "MDIMainForm"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                STR_OnShowMessage("pnlLogin_OKEvent: " + err.Message + " - " + err.Source.ToString() + " - " + err.StackTrace + " " + err.InnerException?.ToString(), false);
            }


        }
        /// <summary>
        /// Delegate used to post the call back onto the UI thread.
        /// </summary>
        public delegate void STR_OnShowTitleAdvancementPanelCbk(string sTitleCod, string sInfo, string sCaption);
        /// <summary>
        /// Callable from any thread: off the UI thread it posts itself with BeginInvoke and returns
        /// without waiting. The label shows the localized "load" prefix plus a space only when
        /// sCaption is non-empty; the caption text itself is not displayed. Example: sCaption "x",
        /// sInfo "Node A" shows "Carico:  Node A" with the default prefix.
        /// </summary>
        public void STR_OnShowTitleAdvancementPanel(string sTitleCod, string sInfo, string sCaption)
        {
            if (this.InvokeRequired)
            {
                STR_OnShowTitleAdvancementPanelCbk d = new STR_OnShowTitleAdvancementPanelCbk(STR_OnShowTitleAdvancementPanel);
                this.BeginInvoke(d, new object[] { sTitleCod, sInfo, sCaption });
            }
            else
            {
                string caption = (!string.IsNullOrEmpty(sCaption)) ? resourceMan.getString("MDIMainForm_LOAD", "Carico: ") + " " : "";
                string sTesto = caption + sInfo;
                lblAvanzamento.Text = sTesto;
            }
        }
        public delegate void STR_OnShowPercentageAdvancementPanelCbk(int iPerc);
        /// <summary>
        /// A negative percentage hides the progress bar and leaves its value unchanged; zero or
        /// more shows the bar and sets the value.
        /// </summary>
        private void STR_OnShowPercentageAdvancementPanel(int iPerc)
        {
            if (this.InvokeRequired)
            {
                STR_OnShowPercentageAdvancementPanelCbk d = new STR_OnShowPercentageAdvancementPanelCbk(STR_OnShowPercentageAdvancementPanel);
                this.BeginInvoke(d, new object[] { iPerc });
            }
            else
            {
                if (iPerc < 0)
                { pnlProgBar.Visible = false; return; }
                else
                    pnlProgBar.Visible = true;

                pnlProgBar.Value = iPerc;
            }

        }
        public delegate void STR_OnShowAdvancementPanelCbk(bool bShow);
        /// <summary>
        /// When the panel is hidden at the time of the call, its label is cleared and the bar
        /// hidden first, so each new show starts empty. BringToFront runs whether the panel is
        /// being shown or hidden.
        /// </summary>
        private void STR_OnShowAdvancementPanel(bool bShow)
        {
            if (this.InvokeRequired)
            {
                STR_OnShowAdvancementPanelCbk d = new STR_OnShowAdvancementPanelCbk(STR_OnShowAdvancementPanel);
                this.BeginInvoke(d, new object[] { bShow });
            }
            else
            {
                if (!pnlAvanzamento.Visible)
                {
                    lblAvanzamento.Text = string.Empty;
                    pnlProgBar.Visible = false;
                }
                pnlAvanzamento.Visible = bShow;
                pnlAvanzamento.BringToFront();
            }
        }
        /// <summary>
        /// Closing the form ends Application.Run, and Main then kills the process.
        /// </summary>
        private void pnlLogin_CancelEvent()
        {
            Close();
        }





        /// <summary>
        /// Rebuilds the schema from scratch: rows and columns are cleared, the columns are added
        /// again, and ID becomes the single primary key. IDs therefore must be unique and Rows.Find
        /// works by GUID. CaricaStruttura calls this once for each instrument's Dettagli table.
        /// </summary>
        private void CreaTabellaDettaglio(DataTable dt)
        {
            dt.Clear();
            dt.Columns.Clear();
            DataColumn col = dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("IDVAR", typeof(System.Guid));
            dt.Columns.Add("ID_MAX", typeof(System.Guid));
            dt.Columns.Add("ID_MIN", typeof(System.Guid));
            dt.Columns.Add("FORM_MAX", typeof(string));
            dt.Columns.Add("FORM_MIN", typeof(string));
            dt.Columns.Add("ID_OFFSET", typeof(System.Guid));
            dt.Columns.Add("DECIMALI", typeof(short));
            dt.Columns.Add("VISUALIZZA", typeof(string));
            dt.Columns.Add("SALVA", typeof(string));
            dt.Columns.Add("PRINCIPALE", typeof(string));
            dt.Columns.Add("FROMSTRUM", typeof(string));
            dt.Columns.Add("IMPOSTAZIONI", typeof(string));
            dt.Columns.Add("TOSTRUM", typeof(string));

            dt.Columns.Add("TIPO", typeof(string));
            dt.Columns.Add("STATO", typeof(string));
            dt.Columns.Add("NOME", typeof(string));
            dt.Columns.Add("DESCRIUTENTE", typeof(string));
            dt.Columns.Add("UDM", typeof(string));
            dt.Columns.Add("TIMER", typeof(int));
            dt.Columns.Add("RITARDO_ALLARME", typeof(int));

            dt.Columns.Add("VALORE", typeof(float));
            dt.Columns.Add("IMPOSTAZIONE", typeof(float));
            dt.Columns.Add("VAL_MAX", typeof(float));
            dt.Columns.Add("VAL_MIN", typeof(float));
            dt.Columns.Add("VAL_OFFSET", typeof(float));
            dt.Columns.Add("STEP", typeof(float));
            dt.Columns.Add("INVERTI", typeof(bool));
            dt.Columns.Add("ORDINE_VIS", typeof(Int16));
            dt.Columns.Add("AUT_CICLI", typeof(bool));



            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = col;
            dt.PrimaryKey = PrimaryKeyColumns;
        }
        /// <summary>
        /// The list is passed by ref, so a null field in the caller gets a new list and an existing
        /// one is emptied and reused. Any error, such as a missing column or a bad GUID, stops the
        /// loop silently and leaves the rows read so far.
        /// </summary>
        private void CreaExtraContentMailDetail(DataTable dtExtraInfoAlarms, Guid guidDataKey, ref List<ExtraInfoMail> LstExtraContentMailDetail)
        {
            try
            {

                if (LstExtraContentMailDetail == null)
                    LstExtraContentMailDetail = new List<ExtraInfoMail>();
                else
                    LstExtraContentMailDetail.Clear();
                                
                // Only current rows whose IDDISPOSITIVO matches the device GUID are kept; the GUID
                // is compared as its string form inside the filter.
                DataView dv_ExtraInfoAlarms = new DataView(dtExtraInfoAlarms, "IDDISPOSITIVO='" + guidDataKey.ToString() + "'", "", DataViewRowState.CurrentRows);
                foreach (DataRowView drv in dv_ExtraInfoAlarms)
                {
                    ExtraInfoMail LineExtraInfoMail = default(ExtraInfoMail);
                    LineExtraInfoMail.ID = new Guid(drv["ID"].ToString());
                    LineExtraInfoMail.IDVar = new Guid(drv["IDVAR"].ToString());
                    LineExtraInfoMail.Tipo = drv["TIPO"].ToString();
                    LineExtraInfoMail.Nome = drv["NOME"].ToString();
                    LstExtraContentMailDetail.Add(LineExtraInfoMail);
                }
            }
            catch
            {
                //Nessuna informazioe extra
            }
        }
        /// <summary>
        /// Builds the tree as follows: a root "Strumenti", one node per IDNodo, then up to three
        /// groups per node (AlnoTia, Modbus, Modbus TCP/IP), then ports, then instruments. Every
        /// instrument is also registered in _strumenti, and remote ones also in _strumentiRemoti.
        /// An SD Card root follows for users without the EliminaNodo right.
        /// </summary>
        private void CaricaStruttura(Infragistics.Win.UltraWinTree.UltraTree Albero)
        {
            string Testo;
            string Chiave;
            Guid idARCH;
            Infragistics.Win.UltraWinTree.UltraTreeNode aggiuntaNODO;
            Infragistics.Win.UltraWinTree.UltraTreeNode aggiunta;

            // Only the tree is cleared here; _strumenti is not, so running this again over the
            // same device ids would make _strumenti.Add throw on a duplicate key.
            AlberoStrumenti.Nodes.Clear();
            if (!_bOnlyDatalogger)
            {
                #region Struttura Strumenti
                string TestoFiglio;
                string ChiaveFiglio;
                // Ports, instruments and extra mail info are each fetched once, then narrowed per
                // node and port in memory with DataViews.
                DataTable dtContNet_Struttura = _db.DaiNodi();
                DataTable dtContNet_Struttura_Porte;
                DataTable dtContNet_Struttura_Moduli;
                DataTable dtContNet_ExtraInfoMailAlarms;
                // The root is created when at least one node exists or the key is present;
                // otherwise the status picture is hidden and no instrument branch is built.
                if ((dtContNet_Struttura.Rows.Count > 0) || (_Key.Exist))// aggiungo se non ho effettuato nessuna connessione ma il chiavetto c'è
                {
                    dtContNet_Struttura_Porte = _db.DaiPorte(Guid.Empty);
                    dtContNet_Struttura_Moduli = _db.DaiStrumenti(Guid.Empty, Guid.Empty);
                    dtContNet_ExtraInfoMailAlarms = _db.DaiExtraInfoMail(Guid.Empty);
                    Chiave = resourceMan.getString("MDIMainFormRootStrumenti", "Strumenti");
                    Testo = resourceMan.getString("MDIMainFormRootStrumenti", "Strumenti");
                    // The localized root text serves both as key and as caption, and Tag _ROOT
                    // marks the node's role.
                    aggiunta = Albero.Nodes.Add(Chiave, Testo);
                    aggiunta.DataKey = null;
                    aggiunta.Tag = _ROOT;
                    aggiunta.Override.NodeAppearance.Image = -1;
                    aggiunta.Override.NodeAppearance.Cursor = Cursors.Hand;
                    aggiunta.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                    aggiunta.Nodes.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
                    foreach (DataRow row in dtContNet_Struttura.Rows)
                    {
                        // Group slots are indexed 0 AlnoTia, 1 Modbus and 2 Modbus TCP/IP. A group
                        // node is created only the first time a port of that kind appears, so a
                        // node with no Modbus ports gets no Modbus group.
                        bool[] bPortaCreata = new bool[3];
                        Infragistics.Win.UltraWinTree.UltraTreeNode[] nPortaComunicazioni = new Infragistics.Win.UltraWinTree.UltraTreeNode[3];
                        Testo = row["Nome"].ToString();
                        Chiave = row["IDNodo"].ToString();
                        idARCH = (Guid)row["IDNodo"];

                        aggiuntaNODO = aggiunta.Nodes.Add(Chiave, Testo);
                        aggiuntaNODO.DataKey = idARCH;
                        aggiuntaNODO.Tag = _NODO;
                        aggiuntaNODO.Override.NodeAppearance.Image = -1;
                        aggiuntaNODO.Override.NodeAppearance.Cursor = Cursors.Hand;
                        aggiuntaNODO.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;

                        #region Strumenti filtrati per porta di comunicazione
                        DataView dvPorte = new DataView(dtContNet_Struttura_Porte, "IDNODO = '" + idARCH.ToString() + "'", "", DataViewRowState.CurrentRows);
                        foreach (DataRowView dr in dvPorte)
                        {
                            Infragistics.Win.UltraWinTree.UltraTreeNode nTemp;
                            // ISTCPIP wins over ISMODBUS, a null flag counts as false, and a port
                            // with neither flag goes under AlnoTia. Example: ISTCPIP null and
                            // ISMODBUS true puts the port under the Modbus group with key
                            // "<nodeGuid>_MB".
                            if (((dr["ISTCPIP"] != DBNull.Value) && Convert.ToBoolean(dr["ISTCPIP"])))
                            {
                                if (!bPortaCreata[2])
                                {
                                    bPortaCreata[2] = true;
                                    Testo = "Modbus TCP/IP";
                                    ChiaveFiglio = idARCH + "_MBTCP";
                                    nPortaComunicazioni[2] = aggiuntaNODO.Nodes.Add(ChiaveFiglio, Testo);
                                    nPortaComunicazioni[2].Tag = _MODBUSTCP;
                                    nPortaComunicazioni[2].Override.NodeAppearance.Image = -1;
                                    nPortaComunicazioni[2].Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;

                                }
                                nTemp = nPortaComunicazioni[2];
                            }
                            else
                                if ((dr["ISMODBUS"] != DBNull.Value) && Convert.ToBoolean(dr["ISMODBUS"]))
                                {
                                    if (!bPortaCreata[1])
                                    {
                                        bPortaCreata[1] = true;
                                        Testo = "Modbus";
                                        ChiaveFiglio = idARCH + "_MB";
                                        nPortaComunicazioni[1] = aggiuntaNODO.Nodes.Add(ChiaveFiglio, Testo);
                                        nPortaComunicazioni[1].Tag = _MODBUS;
                                        nPortaComunicazioni[1].Override.NodeAppearance.Image = -1;
                                        nPortaComunicazioni[1].Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                                    }
                                    nTemp = nPortaComunicazioni[1];
                                }
                                else
                                {
                                    if (!bPortaCreata[0])
                                    {
                                        bPortaCreata[0] = true;
                                        Testo = "AlnoTia";
                                        ChiaveFiglio = idARCH + "_TN";
                                        nPortaComunicazioni[0] = aggiuntaNODO.Nodes.Add(ChiaveFiglio, Testo);
                                        nPortaComunicazioni[0].Tag = _TNET;
                                        nPortaComunicazioni[0].Override.NodeAppearance.Image = -1;
                                        nPortaComunicazioni[0].Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                                    }
                                    nTemp = nPortaComunicazioni[0];
                                }
                            Testo = dr["NOMEPORTA"].ToString();
                            // Port keys are "<nodeGuid>_<port value>", so the same port number
                            // under different nodes still gets unique keys; _PORTA serves both as
                            // the column name and as the node Tag.
                            ChiaveFiglio = idARCH + "_" + dr[_PORTA].ToString();
                            Infragistics.Win.UltraWinTree.UltraTreeNode nPORTA = nTemp.Nodes.Add(ChiaveFiglio, Testo);
                            nPORTA.Tag = _PORTA;
                            nPORTA.Override.NodeAppearance.Image = -1;
                            nPORTA.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                            #endregion
                            #region Strumenti
                            // Instruments for this node and port are sorted by DESCRI, with the
                            // port value compared as text.
                            DataView dv = new DataView(dtContNet_Struttura_Moduli, "IDNodo = '" + idARCH.ToString() + "' AND Porta = '" + dr[_PORTA].ToString() + "'", "DESCRI", DataViewRowState.CurrentRows);
                            foreach (DataRowView nRow in dv)
                            {
                                // One-digit addresses are zero-padded: address 5 with DESCRI
                                // "Pump" becomes "(05) Pump", while 12 stays "(12) Pump". The tree
                                // key is the device GUID string, so GetNodeByKey finds an
                                // instrument by its id.
                                TestoFiglio = "(" + ((nRow["INDIRIZZO_NR"].ToString().Length == 1) ? "0" : "") + nRow["INDIRIZZO_NR"].ToString() + ") " + nRow["DESCRI"].ToString();
                                Guid idMOD = (Guid)nRow["IDDISPOSITIVO"];
                                Guid idMODULO = (Guid)nRow["IDMODULO"];
                                Infragistics.Win.UltraWinTree.UltraTreeNode nSTRUMENTO = nPORTA.Nodes.Add(idMOD.ToString(), TestoFiglio);
                                nSTRUMENTO.DataKey = idMOD;
                                nSTRUMENTO.Tag = _STRUMENTO;
                                nSTRUMENTO.Override.NodeAppearance.Image = -1;
                                nSTRUMENTO.Override.NodeAppearance.Cursor = Cursors.Hand;
                                Strumento newStr = default(Strumento);
                                newStr.treeNode = nSTRUMENTO;
                                newStr.Descri = TestoFiglio;
                                newStr.idDispositivo = idMOD;
                                newStr.idModulo = idMODULO;
                                // The direct (int) cast needs INDIRIZZO_NR to be stored as an int;
                                // any other type or DBNull throws InvalidCastException.
                                newStr.Indirizzo = (int)nRow["INDIRIZZO_NR"];
                                /***
                                 * 
                                 * N.B. Vedere l'oggetto clsJobs per verificare chi effetivamente richiede il campo:
                                 * IsStrumentoIO.
                                 * Il campo esiste nella tabella Moduli field IS_IO.
                                 * Il campo indica che il modulo va interrogato per conoscere i suoi parametri di configurazione e quindi occorre
                                 * gestire tutta una serie di aspetti.
                                 * 
                                 * ED ANCHE IL FLAG CICLO BLOCCABILE O NO
                                 * 
                                 */
                                newStr.IsStrumentoIO = (nRow["IS_IO"].ToString() == "S");
                                newStr.ISAbilitato= (nRow["ABILITATO"].ToString() == "S");

                                // Measurement, parameter, alarm and I/O state tables start empty
                                // for each instrument.
                                newStr.Misure = new Hashtable();
                                newStr.Parametri = new Hashtable();
                                newStr.Allarmi = new Hashtable();
                                newStr.Stati_in = new Hashtable();
                                newStr.Stati_out = new Hashtable();
                                newStr.CicloBloccabile = false;
                                newStr.CicloBloccato = false;
                                // An instrument is local only when a node id is configured (not
                                // Guid.Empty) and its IDNODO equals that id.
                                newStr.Locale = !(_idNodo == Guid.Empty) && ((new Guid(nRow["IDNODO"].ToString()) == _idNodo));
                                newStr.Nodo = aggiuntaNODO.Text;
                                newStr.Porta = nPORTA.Text;
                                //AlnoTia_v_3_20_1
                                newStr.HasExtraMailInfo = nRow["EXTRAINFOMAIL_ABILITATO"].ToString() == "S";
                                // The device's extra mail rows are loaded whatever the value of
                                // HasExtraMailInfo.
                                CreaExtraContentMailDetail(dtContNet_ExtraInfoMailAlarms, idMOD, ref newStr.LstExtraContentMailDetail);
                                //AlnoTia_v_3_20_1
                                newStr.Dettagli = new DataTable();
                                CreaTabellaDettaglio(newStr.Dettagli);
                                newStr.Formule_rif = new Hashtable();
                                newStr.Formule_Min = new Hashtable();
                                newStr.Formule_Max = new Hashtable();
                                // Date command codes are copied only when ORA_CODCOM_IMP is not
                                // null; the read code then comes from ORA_COMCOM_LETT.
                                newStr.WithCMDForDate = !(nRow["ORA_CODCOM_IMP"] == DBNull.Value);
                                if (newStr.WithCMDForDate)
                                {
                                    newStr.ToConfigData_CodCom = nRow["ORA_CODCOM_IMP"].ToString();
                                    newStr.ToReadData_CodCom = nRow["ORA_COMCOM_LETT"].ToString();
                                }
                                newStr.InErrPC = false;
                                // Only remote instruments take a refresh interval, read from the
                                // owning node row's T_RINFRESCO.
                                if (!newStr.Locale)
                                    newStr.IntervalRefresh = Convert.ToInt32(row["T_RINFRESCO"]);
                                // With Modbus off (null or "N"), the cycle is hidden unless
                                // dtModuli.AllowCycle allows it for the module; any other value
                                // always hides it.
                                if (DBNull.Value.Equals(nRow["MODBUS_ABILITATO"]) || (nRow["MODBUS_ABILITATO"].ToString() == "N"))
                                    newStr.HideCycle = !DBLibrary.Dati.dtModuli.AllowCycle(_sConn, newStr.idModulo);
                                else
                                    newStr.HideCycle = true;
                                // Instruments are registered under their device GUID; the same
                                // device appearing twice makes Add throw.
                                _strumenti.Add(idMOD, newStr);
                                // Remote instruments start with no-link and mail flags cleared, a
                                // fixed early alarm time and a zero countdown, and their id is
                                // added to _strumentiRemoti.
                                if (!newStr.Locale)
                                {
                                    newStr.REMOTE_ISNOLINK = false;
                                    newStr.REMOTE_ALARM_SendMail = newStr.REMOTE_NOLINK_SendMail = false;
                                    newStr.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 01, 01);
                                    newStr.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);
                                    _strumentiRemoti.Add(idMOD, idMOD);
                                }
                            }
                            #endregion
                        }
                    }
                }
                else
                    pictStato.Visible = false;
            }
            #endregion
            #region Struttura SD Card
            // The SD Card root is added only for users without the EliminaNodo right, and only
            // when the first configuration row has SDCard_Attiva true.
            if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))//utenti normali
            {
                if ((_configurazione.TNET_Config != null) &&
                    (_configurazione.TNET_Config.Rows.Count > 0) &&
                    Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"]))
                {
                    Testo = resourceMan.getString("MDIMainFormRootSDCard", "SD Card");
                    Chiave = _SDCARD;
                    aggiunta = Albero.Nodes.Add(Chiave, Testo);
                    aggiunta.DataKey = null;
                    aggiunta.Tag = _SDCARD;
                    aggiunta.Override.NodeAppearance.Image = 9;
                    aggiunta.Override.NodeAppearance.Cursor = Cursors.Hand;
                    aggiunta.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                    aggiunta.Nodes.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
                    // An empty filter string is passed so that AggiornaElenco_SDCard fills the new
                    // SD Card root.
                    AggiornaElenco_SDCard(string.Empty);
                }
            }
            #endregion


        }
        /// <summary>
        /// An empty id means "create a new node", which is refused while either monitoring flag is
        /// set. AccessoPnl returns the node panel's index, or -1 to do nothing. The panel gets the
        /// connection, then either Nuovo with the configured node id or the given IDNodo followed
        /// by Accedi. Panels before that index are hidden and the node panel shown; later panels
        /// are left as they are.
        /// </summary>
        private void AccediNodo(string sIDNodo)
        {
            if (sIDNodo == string.Empty) //nuovo
            {
                if (_bReadOnMonitoraggio || _bStrOnMonitoraggio)
                {
                    MessageBox.Show(resourceMan.getString("MDIMainForm_NoNuovoNodo", "ATTENZIONE: monitoraggio attivo, non è possibile creare un nuovo nodo."), "", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }
            int i = AccessoPnl(_NODO);
            if (i != -1)
            {
                ((pnl.pnlNodo)pnlWork.Controls[i]).Connessione = _conn;
                if (sIDNodo == string.Empty)//nuovo
                    ((pnl.pnlNodo)pnlWork.Controls[i]).Nuovo(new Guid(configFile.DaiIDNodo()));
                else
                {
                    ((pnl.pnlNodo)pnlWork.Controls[i]).IDNodo = new Guid(sIDNodo);
                    ((pnl.pnlNodo)pnlWork.Controls[i]).Accedi();
                }
                for (int x = 0; x < i; x++)
                    pnlWork.Controls[x].Visible = false;
                pnlWork.Controls[i].Visible = true;
            }
        }

        /// <summary>
        /// Two branches. Users with EliminaNodo get deleted nodes pruned from the tree. Others get
        /// their local node loaded once into _str, then node names refreshed and missing nodes
        /// added. Both branches expect AlberoStrumenti.Nodes[0] to be the instruments root.
        /// </summary>
        private void AggiornaNodi()
        {
            if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))//utenti normali
            {
                DataTable dt;
                dt = new DBLibrary.Dati.dtNodo(_conn).DaiElenco(false);
                DataColumn[] PrimaryKeyColumns = new DataColumn[1];
                // IDNODO as the primary key lets Rows.Find look nodes up by GUID.
                PrimaryKeyColumns[0] = dt.Columns["IDNODO"];
                dt.PrimaryKey = PrimaryKeyColumns;

                bool bTrovato = false;
                int i = 0;
                // At most one tree node is removed per call: the first child of the root whose key
                // is not a node id in the database. Every child key must parse as a GUID.
                while (!bTrovato && i < AlberoStrumenti.Nodes[0].Nodes.Count)
                {
                    Infragistics.Win.UltraWinTree.UltraTreeNode n = (AlberoStrumenti.Nodes[0].Nodes[i]);
                    if (dt.Rows.Find(new Guid(n.Key)) == null)
                    {
                        n.Remove();
                        bTrovato = true;
                    }
                    i++;
                }
            }
            else//utenti Datalogger
            {
                if (!_bLoadedNodo)
                {
                    // The local node is read once into _str; only when it loads and the key is
                    // present do users with Comando or Monitoraggio get the new-node item hidden
                    // and the monitoring item relabelled. That item is visible only with the
                    // Monitoraggio right.
                    _str.IDNodo = new Guid(configFile.DaiIDNodo());
                    if (_str.CaricaNodo(true))
                    {
                        bool hasKey = _Key.DeepPolling();
                        if ((_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio)) && hasKey)
                        {
                            wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Visible = false;
                            wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Visible = _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio);
                            wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio");
                        }
                    }
                }
                // Each node row refreshes _str when it is the local node, renames an existing tree
                // node tagged _NODO, or adds a new node under the root when the key is missing. A
                // key found with another Tag is left unchanged.
                DataTable dt = new DBLibrary.Dati.dtNodo(_conn).DaiElenco(true);
                foreach (DataRow nRow in dt.Rows)
                {
                    if (((Guid)nRow["IDNODO"]) == _idNodo)
                        _str.AggiornaNodo(nRow);

                    Infragistics.Win.UltraWinTree.UltraTreeNode nNODO;
                    nNODO = AlberoStrumenti.GetNodeByKey(nRow["IDNODO"].ToString());
                    if ((nNODO != null) && (nNODO.Tag).ToString() == _NODO)
                    {
                        nNODO.Text = nRow["NOME"].ToString();
                    }
                    else
                    {
                        if (nNODO == null)
                        {
                            string Testo = nRow["NOME"].ToString();
                            string Chiave = nRow["IDNODO"].ToString();
                            Guid idARCH = (Guid)nRow["IDNODO"];
                            nNODO = AlberoStrumenti.Nodes[0].Nodes.Add(Chiave, Testo);
                            nNODO.DataKey = idARCH;
                            nNODO.Override.NodeAppearance.Image = -1;
                            nNODO.Override.NodeAppearance.Cursor = Cursors.Hand;
                            nNODO.Tag = _NODO;
                        }
                    }
                }
                int iPnlN = -1;
                // When a node panel is open, its node is selected again in the tree after the
                // refresh.
                if (FindPanel(_PNLNODO, out iPnlN))
                {
                    Infragistics.Win.UltraWinTree.UltraTreeNode nNODO = AlberoStrumenti.GetNodeByKey(((pnl.pnlNodo)pnlWork.Controls[iPnlN]).IDNodo.ToString());
                    if (nNODO != null)
                        nNODO.Selected = true;

                }

            }
        }
        #endregion

        #endregion
    }
}
