/*
 * Runs a two-step wizard that scans the ticked serial ports of one node for instruments that
 * answer, then saves the additions and removals the operator chooses. SettaPanel must run first:
 * it loads the node's ports and configured instruments, drops the Modbus ones, builds the
 * PORTE/STRUMENTI dataset, fills the lookup tables and binds step 1. Next starts the
 * BackgroundWorker with WORK_TO_ASK. That run seeds each ticked port with its configured
 * instruments as not found, polls addresses 0 to 31, and marks or adds whatever answers. On
 * success the completion handler binds the dataset to the step 2 grid. End starts the same worker
 * with WORK_TO_SAVE, which turns Replace and Add choices into one database update and closes the
 * panel with Risultato set to OK.
 */
#region Librerie

using DBLibrary.Connessione;
using DBLibrary.Dati;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinEditors;
using DBLibrary.Dati;
using Infragistics.Excel;
using Infragistics.Win.AppStyling;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using System.ComponentModel;
using System.Configuration;

#endregion

namespace AlnoTia.pnl
{
    public class pnlNet_wizConfig : wt_panel
    {

        #region Campi
        //Moduli
        private const string COL_SEL = "SEL";
        /// <summary>
        /// Keys of the state and operation columns, shared by the instrument table and the two
        /// lookup tables so the grid's value lists match cells by name; the cells hold
        /// single-letter codes, B/A/C for state and H/N/R/U for operation.
        /// </summary>
        private const string COL_STATO = "STATO_STRUMENTO";
        private const string COL_STATO_DESCRI = "STATO_DESCRI";
        private const string COL_OPERATION = "OPERATION_STRUMENTO";
        private const string COL_OPERATION_DESCRI = "OPERATION_STRUMENTO_DESCRI";
        /// <summary>
        /// Table names inside _dsNet; the port table is the parent of the instrument table through
        /// relation NP, which gives grdTPC ports as band 0 and their instruments as band 1.
        /// </summary>
        private const string TABLE_PORTE = "PORTE"; 
        private const string TABLE_STRUMENTI = "STRUMENTI";

        /// <summary>
        /// Value exposed by Risultato: it stays Cancel unless the save worker succeeds on the last
        /// step, where it becomes OK just before the panel closes.
        /// </summary>
        DialogResult _dlgRes = DialogResult.Cancel;

        /// <summary>
        /// Current wizard step, 1 or 2. VisualizzaStep uses it both to pick the visible panel and
        /// as a one-based index into imgCaption, so it must stay between _initStep and _endStep.
        /// </summary>
        private int _iStep = 1;
        private int _endStep = 2;
        private int _initStep = 1;

        /// <summary>
        /// Node identity and connection settings copied in by SettaPanel; every database load and
        /// the final save read them, so SettaPanel must run before any button is pressed.
        /// </summary>
        private Guid _sID = Guid.Empty;
        private string _sNomeNodo = string.Empty;
        private string _sConn;
        private string _sLingua = "IT";
        /// <summary>
        /// Timeout handed to the recognizer through SettaPorta before each port is polled.
        /// </summary>
        private int _iTimeOut = 3;

        /// <summary>
        /// Ports of the node as returned by DaiPorte, minus the Modbus ones, plus a SEL column the
        /// operator ticks in step 1; the scan walks only rows with SEL set.
        /// </summary>
        private DataTable _dtPorteTNet;
        /// <summary>
        /// Instruments already configured on the node, minus those with Modbus enabled; the scan
        /// copies each ticked port's rows into _dsNet as the starting list.
        /// </summary>
        private DataTable _dtInstrument;

        /// <summary>
        /// Working dataset built in SettaPanel and refilled by each scan; bound to grdTPC after a
        /// successful scan and read by the save branch of the worker.
        /// </summary>
        private DataSet _dsNet;

        /// <summary>
        /// Module list that serves as the IDMODULO drop-down of the step 2 grid.
        /// </summary>
        private DataTable _dtModuli;
        /// <summary>
        /// Recognition table queried by TIPO_APP and REL_SW during the scan to find which module
        /// answered.
        /// </summary>
        private DataTable _dtAuto;
        /// <summary>
        /// Lookups mapping state and operation codes to localized descriptions, built in SettaPanel
        /// and used as grid value lists.
        /// </summary>
        private DataTable _dtStatoStrumento;
        private DataTable _dtOperationStrumento;

        /// <summary>
        /// Argument passed to RunWorkerAsync; DoWork treats WORK_TO_ASK as a scan and any other
        /// value as the save.
        /// </summary>
        private const int WORK_TO_SAVE = 1;
        private const int WORK_TO_ASK = 2;
        /// <summary>
        /// Stop flag shared by the UI thread and the worker. btnExit and the worker's catch blocks
        /// set it, the scan loops test it between ports and addresses, and the completion handler
        /// reads it to ask for confirmation and then clears it.
        /// </summary>
        private bool _bAbort = false;
        /// <summary>
        /// Message of the last failure inside the worker, shown by the completion handler.
        /// </summary>
        private string _sErrore = null;
        /// <summary>
        /// Recognizer used only during a scan: created when first needed, then disposed and set
        /// back to null at the end of every scan, so btnExit checks it for null before asking it to
        /// abort.
        /// </summary>
        private BLLibrary.Strumenti.Autoriconoscimento _autoric=null;
        #endregion

        #region Pannello
        public pnlNet_wizConfig()
        {
            this.InitializeComponent();
            // The designer places both step panels at their own offsets; docking both to Fill
            // overlays them in the same area, so VisualizzaStep's Visible flags alone decide which
            // one shows.
            this.pnlStep1.Dock = DockStyle.Fill;
            this.pnlStep2.Dock = DockStyle.Fill;
            
        }
        #endregion

        #region Eventi
        #region Step settati a video

        /// <summary>
        /// Visualizza lo step 
        /// </summary>
        private void VisualizzaStep()
        {
            // Exactly one step panel is visible at a time. The caption image is picked from
            // imgCaption by _iStep - 1; that list holds two images, so step 1 uses image 0 and
            // step 2 image 1.
            this.pnlStep1.Visible = (_iStep == 1);
            this.pnlStep2.Visible = (_iStep == 2);
            pictCaption.Image = imgCaption.Images[_iStep - 1];
            if (_iStep == 1)
            {
                this.lblCaption.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Caption_1", "");
            }
            else
            {
                this.lblCaption.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Caption_2", "");                
            }

            // Button states follow from the step alone: on step 1 only Next is enabled, on step 2
            // End and Prec are enabled and Next is not. The busy handlers disable all four, and
            // the completion handler calls this method again to restore them.
            this.wt_btnEnd.Enabled = (this._iStep == this._endStep);
            this.wt_btnPrec.Enabled = (this._iStep != this._initStep);
            this.wt_btnNext.Enabled = (this._iStep != this._endStep);
        }
        #endregion

        #region Eventi dei bottoni
        /// <summary>
        /// Closes without setting _dlgRes, so Risultato still reports Cancel.
        /// </summary>
        private void wt_btnCancel_Click(object sender, System.EventArgs e)
        {
            ChiudiPanel();
        }
        /// <summary>
        /// Going back leaves _dsNet as it is; pressing Next again rescans, and DoWork clears both
        /// tables before refilling them.
        /// </summary>
        private void wt_btnPrec_Click(object sender, System.EventArgs e)
        {
            this._iStep -= 1;
            VisualizzaStep();
        }
        private void wt_btnNext_Click(object sender, System.EventArgs e)
        {
            try {
                var bOk = false;
                // grdCOM commits edits only on UpdateData, so this pushes a checkbox the operator
                // just toggled into _dtPorteTNet before SEL is read.
                grdCOM.UpdateData();
                // Every remaining port row had SEL set to true in SettaPanel, so Convert.ToBoolean
                // never sees DBNull here; the loop only asks whether at least one port is still
                // ticked.
                foreach (DataRow Row in _dtPorteTNet.Rows)
                    if (Convert.ToBoolean(Row[COL_SEL]))
                        bOk=true;

                if (bOk) {
                    // All navigation, Cancel included, is disabled while the worker runs; the
                    // completion handler restores it through VisualizzaStep and its finally block.
                    this.wt_btnEnd.Enabled = false;
                    this.wt_btnPrec.Enabled = false;
                    this.wt_btnNext.Enabled = false;
                    this.wt_btnCancel.Enabled = false;
                    lblAvanzamento.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressStart","...");
                    pnlProgBar.Value = 0;
                    // The progress panel with its Stop button is shown for the scan; from here on
                    // ProgressChanged fills its label and bar.
                    pnlAvanzamento.Visible = true;
                    // The step 2 grid is unbound so the worker refills tables no control is bound to.
                    this.grdTPC.DataSource = null;
                    this.wt_bckRequestInfo.RunWorkerAsync(WORK_TO_ASK);
                } else
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning1", "ATTENZIONE: occorre indicare almeno una porta su cui lanciare la procedura di autoriconoscimento ..."));

            }
            catch 
            {
                
            }
        }

        private void wt_btnEnd_Click(object sender, System.EventArgs e)
        {
            // Commits any operation choice still being edited in grdTPC to _dsNet before the save
            // branch reads COL_OPERATION.
            grdTPC.UpdateData();
            this.wt_btnEnd.Enabled = false;
            this.wt_btnPrec.Enabled = false;
            this.wt_btnNext.Enabled = false;
            this.wt_btnCancel.Enabled = false;
            lblAvanzamento.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressSaving_1","...");
            pnlProgBar.Value = 0;
            // The progress panel shows the save's text; the save branch reports -1, which hides
            // the bar.
            pnlAvanzamento.Visible = true;
            this.wt_bckRequestInfo.RunWorkerAsync(WORK_TO_SAVE);
                
        }

        /// <summary>
        /// Copies every current NODO, COM, STR and MIS row of ds1 whose key is not yet in ds2, then
        /// empties the four ds1 tables. Both datasets need these tables with primary keys, since
        /// Rows.Find requires one. Rows marked Deleted are skipped, and a key already present in
        /// ds2 keeps its existing row rather than being overwritten.
        /// </summary>
        private void MoveInfo(DataSet ds1, DataSet ds2)
        {
            Guid idAve = Guid.Empty;
            int iCnt = 0;
            //NODO
            System.Data.DataRow dr;
            foreach (DataRow row in ds1.Tables["NODO"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (ds2.Tables["NODO"].Rows.Find(new object[] { row["IDNODO"] }) == null)
                    {
                        dr = ds2.Tables["NODO"].NewRow();
                        dr["IDNODO"] = row["IDNODO"];
                        dr["NOME"] = row["NOME"];
                        ds2.Tables["NODO"].Rows.Add(dr);
                    }
                }
            }
            //COM
            foreach (DataRow row in ds1.Tables["COM"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (ds2.Tables["COM"].Rows.Find(new object[] { row["IDNODO"], row["PORTA"] }) == null)
                    {
                        dr = ds2.Tables["COM"].NewRow();
                        dr["IDNODO"] = row["IDNODO"];
                        dr["PORTA"] = row["PORTA"];
                        ds2.Tables["COM"].Rows.Add(dr);
                    }
                }
            }
            //STR
            foreach (DataRow row in ds1.Tables["STR"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (ds2.Tables["STR"].Rows.Find(new object[] { row["IDDISPOSITIVO"] }) == null)
                    {
                        dr = ds2.Tables["STR"].NewRow();
                        dr["IDDISPOSITIVO"] = row["IDDISPOSITIVO"];
                        dr["IDNODO"] = row["IDNODO"];
                        dr["PORTA"] = row["PORTA"];
                        dr["INDIRIZZO_NR"] = row["INDIRIZZO_NR"];
                        dr["DESCRI"] = row["DESCRI"];
                        ds2.Tables["STR"].Rows.Add(dr);
                    }
                }
            }
            //MIS
            iCnt = 0;
            idAve = Guid.Empty;
        
            // A CurrentRows view already leaves out deleted rows and sorts by device and then
            // TIPO, so one device's measures arrive together. iCnt restarts at each new device and
            // counts only rows actually inserted: with five new measures for one device, iCnt 0, 1
            // and 2 give MIS_VISIBLE true and the last two get false.
            foreach (DataRowView drv in new DataView(ds1.Tables["MIS"], "", "IDDISPOSITIVO,TIPO", DataViewRowState.CurrentRows))
            {
                if (idAve != (Guid)drv["IDDISPOSITIVO"])
                {
                    idAve = (Guid)drv["IDDISPOSITIVO"];
                    iCnt = 0;
                }
                if (ds2.Tables["MIS"].Rows.Find(new object[] { drv["MIS_ID"] }) == null)
                {
                    dr = ds2.Tables["MIS"].NewRow();
                    dr["MIS_ID"] = drv["MIS_ID"];
                    dr["MIS_POS"] = drv["MIS_POS"];
                    dr["MIS_VISIBLE"] = iCnt++ < 3;
                    dr["IDDISPOSITIVO"] = drv["IDDISPOSITIVO"];
                    dr["DESCRI"] = drv["DESCRI"];
                    dr["TIPO"] = drv["TIPO"];
                    ds2.Tables["MIS"].Rows.Add(dr);
                }
            }
            
            
            //
            // anche la "restituzione" della riga cancellata va fatta a tutti i livelli...
            //
            ds1.Tables["MIS"].Rows.Clear();
            // Measures were emptied just above; instruments, ports and nodes follow, children
            // before parents, so no parent row is removed while rows that refer to it remain.
            ds1.Tables["STR"].Rows.Clear();
            ds1.Tables["COM"].Rows.Clear();
            ds1.Tables["NODO"].Rows.Clear();
        }
        /// <summary>
        /// Moves one instrument, found by IDDISPOSITIVO, from ds1 to ds2 with its node and port
        /// rows and all its measures. It then deletes the instrument from ds1 and prunes a port and
        /// node left without children. It does nothing when the instrument is already in ds2 or
        /// absent from ds1. Whenever the node or port is missing from ds2, ds1 must hold it, and
        /// ds1 needs relations named PS and NP.
        /// </summary>
        private void MoveInfo(DataSet ds1, DataSet ds2,Guid idStr)
        {
            //STRUMENTO
            DataRow drStr;
            DataRow drNOdo;
            DataRow drCom;

            drStr = ds2.Tables["STR"].Rows.Find(new object[]{ idStr });
            if (drStr != null)
                return;            
            drStr = ds1.Tables["STR"].Rows.Find(new object[] { idStr });
            if (drStr == null)
                return;            
            //NODO
            drNOdo = ds2.Tables["NODO"].Rows.Find(new object[] { drStr["IDNODO"] });
            // Parents go into ds2 first, then the instrument, then its measures, so each row's
            // parents already exist when it is added.
            if (drNOdo == null)
            {
                drNOdo = ds1.Tables["NODO"].Rows.Find(new object[] { drStr["IDNODO"] });
                DataRow dr = ds2.Tables["NODO"].NewRow();
                dr["IDNODO"] = drNOdo["IDNODO"];
                dr["NOME"] = drNOdo["NOME"];
                ds2.Tables["NODO"].Rows.Add(dr);
            }
            //COM
            drCom = ds2.Tables["COM"].Rows.Find(new object[] { drStr["IDNODO"], drStr["PORTA"] });
            if (drCom == null)
            {
                drCom = ds1.Tables["COM"].Rows.Find(new object[] { drStr["IDNODO"], drStr["PORTA"] });
                DataRow dr = ds2.Tables["COM"].NewRow();
                dr["IDNODO"] = drCom["IDNODO"];
                dr["PORTA"] = drCom["PORTA"];
                ds2.Tables["COM"].Rows.Add(dr);
            }
            //STRUMENTO
            DataRow dr2= ds2.Tables["STR"].NewRow();
            dr2["IDDISPOSITIVO"] = drStr["IDDISPOSITIVO"];
            dr2["IDNODO"] = drStr["IDNODO"];
            dr2["PORTA"] = drStr["PORTA"];
            dr2["INDIRIZZO_NR"] = drStr["INDIRIZZO_NR"];
            dr2["DESCRI"] = drStr["DESCRI"];
            ds2.Tables["STR"].Rows.Add(dr2);
            //MIS
            DataView dv = new DataView(ds1.Tables["MIS"], "IDDISPOSITIVO = '" + drStr["IDDISPOSITIVO"].ToString() + "'", "TIPO", DataViewRowState.CurrentRows);
            // The view holds only this instrument's current measures ordered by TIPO. It is walked
            // from the end because each Delete drops a row from a CurrentRows view, and going
            // upward keeps the indices still to visit valid. Measures therefore reach ds2 in
            // descending TIPO order, and MIS_VISIBLE is copied as it is rather than recomputed as
            // in the bulk overload.
            for (int i = dv.Count - 1; i >= 0; i--)
            {
                DataRow dr = ds2.Tables["MIS"].NewRow();
                dr["MIS_ID"] = new Guid(dv[i]["MIS_ID"].ToString());
                dr["MIS_POS"] = Int32.Parse(dv[i]["MIS_POS"].ToString());
                dr["MIS_VISIBLE"] = dv[i]["MIS_VISIBLE"].ToString();
                dr["IDDISPOSITIVO"] = new Guid(dv[i]["IDDISPOSITIVO"].ToString());
                dr["DESCRI"] = dv[i]["DESCRI"].ToString();
                dr["TIPO"] = dv[i]["TIPO"].ToString();
                ds2.Tables["MIS"].Rows.Add(dr);

                dv[i].Delete();
            }

            //STRUMENTO
            drStr.Delete();
            // After the instrument row is deleted, its port is looked up again through dr2's
            // values. A port with no child rows left under relation PS is deleted, and then a node
            // with none left under NP.
            drCom = ds1.Tables["COM"].Rows.Find(new object[] { dr2["IDNODO"], dr2["PORTA"] });
            drCom.GetChildRows("PS");
            if (drCom.GetChildRows("PS").Length == 0)
                drCom.Delete();

            drNOdo = ds1.Tables["NODO"].Rows.Find(new object[] { dr2["IDNODO"] });
            if (drNOdo.GetChildRows("NP").GetLength(0) == 0)
                drNOdo.Delete();

        }

        private void wt_btnNoneSingle_Click(object sender, System.EventArgs e)
        {

        }
        private void wt_btnNoneAll_Click(object sender, System.EventArgs e)
        {

        }
        private void wt_btnAll_Click(object sender, System.EventArgs e)
        {

        }
        private void wt_btnSingle_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Must be called once before the panel is shown. It stores the node settings, builds
        /// _dsNet, loads modules first (the step 2 layout and the scan both read them), then ports
        /// and instruments, fills the lookup tables and binds step 1. Any exception inside is
        /// caught here and does not reach the caller.
        /// </summary>
        public bool SettaPanel(Guid sID, string sNomeNodo, string sconn, string sLingua, int iTimeout)
        {

            var res = false;
            try
            {
                _sID = sID;
                _sNomeNodo = sNomeNodo;
                _sConn = sconn;
                _sLingua = sLingua;
                _iTimeOut = iTimeout;
                _dsNet = new DataSet();

                //Creazione dei datatable

                //Datatable delle porte
                DataTable dt = new DataTable(TABLE_PORTE);
                // The port table carries only PORTA; each scan refills it with the ticked ports.
                dt.Columns.Add("PORTA", typeof(string));
                _dsNet.Tables.Add(dt);

                //Datatable degli strumenti
                DataTable dtstr = new DataTable(TABLE_STRUMENTI);
                // IDDISPOSITIVO stays DBNull for instruments the scan finds that are not
                // configured. IDMODULO and INDIRIZZO_NR are typed Guid and int because the save
                // branch unboxes them with exactly those casts.
                dtstr.Columns.Add("IDDISPOSITIVO", typeof(Guid));                
                dtstr.Columns.Add("PORTA", typeof(string));
                dtstr.Columns.Add("INDIRIZZO_NR", typeof(int));
                dtstr.Columns.Add("IDMODULO", typeof(Guid));
                dtstr.Columns.Add("DESCRI", typeof(string));
                // State and operation hold single-letter codes; TIPO_APP and REL_SW stay DBNull
                // until an answering model is recognized.
                dtstr.Columns.Add(COL_STATO, typeof(string));
                dtstr.Columns.Add(COL_OPERATION, typeof(string));
                dtstr.Columns.Add("TIPO_APP", typeof(int));
                dtstr.Columns.Add("REL_SW", typeof(int));
                _dsNet.Tables.Add(dtstr);


                //PK,FK e relazioni
                //la primary key della tabella delle porte è sulla porta seriale
                DataColumn[] colnPorte = new DataColumn[1];
                // PORTA is the key of the port table, so each port appears once per scan.
                colnPorte[0] = this._dsNet.Tables[TABLE_PORTE].Columns["PORTA"];
                // The unique key also backs relation NP, added next, which makes each instrument a
                // child of its port and gives grdTPC its two bands. Relations.Add also creates a
                // foreign key, so an instrument row can be added only after its port row exists,
                // and ports can be cleared only after their instruments; DoWork keeps both orders.
                this._dsNet.Tables[TABLE_PORTE].PrimaryKey = colnPorte;

                //tra  porte e strumenti  
                this._dsNet.Relations.Add("NP", this._dsNet.Tables[TABLE_PORTE].Columns["PORTA"], this._dsNet.Tables[TABLE_STRUMENTI].Columns["PORTA"]);

                
                //caricamento dei dati

                //Moduli              
                CaricaModuli();


                //Stati
                _dtStatoStrumento = new DataTable();
                // State lookup: B found, A new, C not found, each with a localized description; it
                // feeds the state column's combo in grdTPC.
                _dtStatoStrumento.Columns.Add(COL_STATO, typeof(string));
                _dtStatoStrumento.Columns.Add(COL_STATO_DESCRI, typeof(string));
                _dtStatoStrumento.Rows.Add(new object[] { "B", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_FOUND", "found") });
                _dtStatoStrumento.Rows.Add(new object[] { "A", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_NEW", "New") });
                _dtStatoStrumento.Rows.Add(new object[] { "C", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_STATO_NOFOUND", "no Found") });

                //Operazioni
                _dtOperationStrumento = new DataTable();
                // Operation lookup: H keep, N add, R replace, U undo. It is bound to the hidden
                // grdElencoOperazioni, which grdTPC_InitializeLayout turns into the operation
                // column's value list; only N and R change anything at save time.
                _dtOperationStrumento.Columns.Add(COL_OPERATION, typeof(string));
                _dtOperationStrumento.Columns.Add(COL_OPERATION_DESCRI, typeof(string));
                _dtOperationStrumento.Rows.Add(new object[] { "H", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_HOLD", "Keep") });
                _dtOperationStrumento.Rows.Add(new object[] { "N", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_ADD", "Add") });
                _dtOperationStrumento.Rows.Add(new object[] { "R", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_REPLACE", "Replace") });
                _dtOperationStrumento.Rows.Add(new object[] { "U", MDIMainForm.resourceMan.getString("AUTORICONOSCIMENTO_OPERATION_UNDO", "Undo") });
                

                grdElencoOperazioni.DataSource = _dtOperationStrumento;

                //COM
                _dtPorteTNet = dtNodo.DaiPorte(_sConn, _sID);                
                // SEL is added to the table DaiPorte returns and starts as DBNull; the loop below
                // fills it for every row it keeps.
                _dtPorteTNet.Columns.Add(COL_SEL, typeof(bool));

                //cancelliamo le modbus
                if(_dtPorteTNet!=null && _dtPorteTNet.Columns.Count > 0)
                    foreach (DataRow Row in _dtPorteTNet.Rows)
                    {
                        // Each row is either marked deleted, when ISMODBUS is true, or ticked by
                        // default, never both. ISMODBUS must be non-null, since Convert.ToBoolean
                        // throws on DBNull.
                        if (Convert.ToBoolean(Row["ISMODBUS"]))
                            Row.Delete();
                        else
                            Row[COL_SEL] = true;
                    }
                
                // Accepting removes the deleted Modbus rows for good; otherwise they would stay in
                // Rows, and reading SEL from them in the Next handler would throw
                // DeletedRowInaccessibleException.
                _dtPorteTNet.AcceptChanges();

                //Strumentit
                _dtInstrument = dtDispositivo.DaiStrumentiAbilitati(_sConn, sID);

                //cancelliamo i modbus
                if (_dtInstrument != null && _dtInstrument.Columns.Count > 0)
                    foreach (DataRow Row in _dtInstrument.Rows)
                        if (Row["MODBUS_ABILITATO"].ToString() == "S")
                            Row.Delete();
                // Instruments whose MODBUS_ABILITATO is S are removed from the table, so the scan
                // never seeds them.
                _dtInstrument.AcceptChanges();



                // Binding fires grdSource_InitializeLayout, which hides columns by the names
                // DaiPorte returns.
                grdCOM.DataSource = _dtPorteTNet;

                this.lblListCOM.Text = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_lblStep1", "Strumenti da aggiungere al Total Panle Control");

                UltraToolTipInfo Info;
                Info = new UltraToolTipInfo();
                Info = new UltraToolTipInfo();
                // Localized tooltips for the expand-all and collapse-all buttons of step 2.
                Info.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Explode", "Esplodi tutta la gerarchia");
                ToolTipPanel.SetUltraToolTip(this.wt_Explode, Info);
                Info = new UltraToolTipInfo();
                Info.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Collapse", "Collassa tutta la gerarchia");
                ToolTipPanel.SetUltraToolTip(this.wt_collapse, Info);

                // _iStep is still 1 here, so the wizard opens on the port list with only Next
                // enabled.
                VisualizzaStep();
                res = true;
            }
            catch {
                res = false;
            }

            return res;

        }



        #endregion

        #region Caricamento delle tabelle

        

        #endregion

        #region Griglie
        #region Setting

        /// <summary>
        /// Lays out grdCOM with a flat look, uniform cell colours, row selector image 0, and only
        /// the port name and SEL visible. Every column hidden below must exist in the table from
        /// DaiPorte; a missing one throws, and the catch skips the remaining steps, including the
        /// edit click action and the sort.
        /// </summary>
        private void grdSource_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {

            try
            {
                UltraGrid grdTemp = (UltraGrid)sender;

                grdTemp.UseOsThemes = DefaultableBoolean.False;
                //se la griglia ha delle colonne può essere ridimensionata
                grdTemp.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;

                grdTemp.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
                grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;


                // Row selectors show images from icone: 0 on inactive rows, while the activation
                // handlers switch the active row to 1.
                e.Layout.Override.RowSelectorWidth = 18;
                //Header e colonna di selezione
                e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
                e.Layout.Override.RowSelectorAppearance.Image = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;


                e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.None;
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
                e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.False;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;



                e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;


                e.Layout.Bands[0].Override.RowSpacingBefore = 20;
                e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;




                e.Layout.Bands[0].ColHeadersVisible = true;
                // Port settings are hidden, leaving the port name and the SEL checkbox visible.
                e.Layout.Bands[0].Columns[("ID")].Hidden = true;
                e.Layout.Bands[0].Columns[("BAUDRATE")].Hidden = true;
                e.Layout.Bands[0].Columns[("DATABIT")].Hidden = true;
                e.Layout.Bands[0].Columns[("IDNODO")].Hidden = true;

                e.Layout.Bands[0].Columns[("ISMODBUS")].Hidden = true;

                e.Layout.Bands[0].Columns[("PATITY")].Hidden = true;
                e.Layout.Bands[0].Columns[("STOP")].Hidden = true;
                // Headers end up hidden. The Edit click action set next lets a single click toggle
                // SEL, while grd_BeforeEnterEditMode refuses edits in any other column; rows are
                // sorted by PORTA ascending.
                e.Layout.Bands[0].ColHeadersVisible = false;


                //Tutte le info gridlines devono apparire di default nel codice visualizzato dal designer
                grdTemp.DisplayLayout.Override.CellClickAction = CellClickAction.Edit;
                //ordine di visualizzazione delle colonne
                e.Layout.Bands[0].SortedColumns.Add("PORTA", false);


            }
            catch { }
        }


        /// <summary>
        /// Together with grd_BeforeRowDeactivate and grd_InitializeRow, keeps image 1 on the active
        /// row's selector and image 0 on all other rows.
        /// </summary>
        private void grd_AfterRowActivated(object sender, System.EventArgs e)
        {
            UltraGrid grdTemp = (UltraGrid)sender;

            if (grdTemp.ActiveRow != null)
            {
                grdTemp.ActiveRow.RowSelectorAppearance.Image = 1;
            }

        }

        private void grd_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid grdTemp = (UltraGrid)sender;
            if (grdTemp.ActiveRow != null)
            {
                grdTemp.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }

        private void grd_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraGrid grdTemp = (UltraGrid)sender;
            // grdCOM has a single band, so every new row starts with the inactive image.
            if (e.Row.Band == grdTemp.DisplayLayout.Bands[0]) e.Row.RowSelectorAppearance.Image = 0;


        }
        /// <summary>
        /// Only the SEL column may enter edit mode; other cells stay read-only even though a click
        /// tries to edit them.
        /// </summary>
        private void grd_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var grd = ((UltraGrid)sender);
            if (grd.ActiveCell.Column.Key != COL_SEL)
                e.Cancel = true;
        }
        /// <summary>
        /// Styles the hidden drop-downs used as value lists. It is wired to grdElencoOperazioni and
        /// tells controls apart by Name, so renaming one in the designer skips its branch.
        /// </summary>
        private void grdElencoStati_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {

            UltraDropDown graTemp = (UltraDropDown)sender;
            graTemp.UseOsThemes = DefaultableBoolean.False;
            //se la griglia ha delle colonne può essere ridimensionata
            graTemp.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            //Come sopra, nascondo il bordo della griglia
            graTemp.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            graTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;


            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

            e.Layout.Override.BorderStyleCell = UIElementBorderStyle.None;
            e.Layout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
            e.Layout.Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;


            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;




            e.Layout.Bands[0].ColHeadersVisible = false;

            
            // The code column is hidden so the list shows only the localized description, while
            // the cell still stores the code.
            if (graTemp.Name == "grdElencoStati")
            {
                e.Layout.Bands[0].Columns[COL_STATO].Hidden = true;

            }

            
            else if (graTemp.Name == "grdElencoOperazioni")
            {
                e.Layout.Bands[0].Columns[COL_OPERATION].Hidden = true;
            }
                
        }
        /// <summary>
        /// Same marker rule as grdCOM: the active row shows image 1.
        /// </summary>
        private void grdTPC_AfterRowActivate(object sender, System.EventArgs e)
        {
            UltraGrid grdTemp = (UltraGrid)sender;

            if (grdTemp.ActiveRow != null)
            {
                grdTemp.ActiveRow.RowSelectorAppearance.Image = 1;
            }
        }

        /// <summary>
        /// A port row that is not active shows image 3, keyed in icone as the collapsed-row bitmap;
        /// the active row keeps image 1 until it is left.
        /// </summary>
        private void grdTPC_AfterRowCollapsed(object sender, RowEventArgs e)
        {
            var grdTemp = (UltraGrid)sender;
            if (e.Row != grdTemp.ActiveRow)
            {
                e.Row.RowSelectorAppearance.Image = 3;
            }
        }

        /// <summary>
        /// Expanding sets image 2, the expanded-row bitmap, on a row that is not active.
        /// </summary>
        private void grdTPC_AfterRowExpanded(object sender, RowEventArgs e)
        {
            var grdTemp = (UltraGrid)sender;
            if (e.Row != grdTemp.ActiveRow)
            {
                e.Row.RowSelectorAppearance.Image = 2;
            }
        }

        /// <summary>
        /// When a row loses focus, its selector returns to its resting image: 0 for instrument rows
        /// in band 1, and 2 or 3 for port rows depending on whether they are expanded. Example:
        /// leaving a collapsed port row sets image 3.
        /// </summary>
        private void grdTPC_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var grdTemp = (UltraGrid)sender;

            if (grdTemp.ActiveRow != null && grdTemp.ActiveRow.Band == grdTemp.DisplayLayout.Bands[1])
            {
                grdTemp.ActiveRow.RowSelectorAppearance.Image = 0;
            }
            else if (grdTemp.ActiveRow != null) grdTemp.ActiveRow.RowSelectorAppearance.Image = grdTemp.ActiveRow.IsExpanded ? 2 : 3;
        }

        /// <summary>
        /// Lays out grdTPC once _dsNet is bound, with band 0 for ports and band 1 for instruments
        /// under relation NP. It must run after SettaPanel, because it attaches _dtModuli,
        /// _dtStatoStrumento and grdElencoOperazioni as the editors of the module, state and
        /// operation columns.
        /// </summary>
        private void grdTPC_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {

            var grdTemp = (UltraGrid)sender;

            grdTemp.UseOsThemes = DefaultableBoolean.False;
            //se la griglia ha delle colonne può essere ridimensionata
            grdTemp.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            //Come sopra, nascondo il bordo della griglia
            grdTemp.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grdTemp.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;


            e.Layout.Override.RowSelectorWidth = 18;
            //Header e colonna di selezione
            e.Layout.Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;



            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            e.Layout.Override.RowSpacingBefore = 5;
            e.Layout.Override.CellSpacing = 2;
            e.Layout.Override.CellPadding = 0;


            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[1].RowLayoutLabelPosition = LabelPosition.Top;
            e.Layout.Bands[1].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Override.BorderStyleCell = UIElementBorderStyle.None;
            e.Layout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
            e.Layout.Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;


            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;


            e.Layout.Bands[0].ColHeadersVisible = true;

            e.Layout.Bands[0].Columns[("PORTA")].Hidden = false;
            e.Layout.Bands[0].Columns[("PORTA")].Header.Caption = MDIMainForm.resourceMan.getString("pnlNodo_PortaCom", "Porta");



            e.Layout.Bands[1].ColHeadersVisible = true;
            // Keys and recognition data stay hidden; the operator sees address, state, module,
            // name and operation, in that order.
            e.Layout.Bands[1].Columns[("IDDISPOSITIVO")].Hidden = true;
            e.Layout.Bands[1].Columns[("PORTA")].Hidden = true;
            e.Layout.Bands[1].Columns[("TIPO_APP")].Hidden = true;
            e.Layout.Bands[1].Columns[("REL_SW")].Hidden = true;


            e.Layout.Bands[1].Columns[("INDIRIZZO_NR")].Hidden = false;
            // Widths are tenths of the grid width, 1+1+4+2+1 = 9 tenths in all. With the designer
            // width of 679, integer division gives 67, 67, 271, 135 and 67 pixels.
            e.Layout.Bands[1].Columns[("INDIRIZZO_NR")].Width = grdTemp.Width / 10;
            e.Layout.Bands[1].Columns[COL_STATO].Hidden = false;
            e.Layout.Bands[1].Columns[COL_STATO].Width = grdTemp.Width / 10;
            e.Layout.Bands[1].Columns["IDMODULO"].Hidden = false;
            e.Layout.Bands[1].Columns["IDMODULO"].Width = (4 * grdTemp.Width / 10);
            e.Layout.Bands[1].Columns["DESCRI"].Hidden = false;
            e.Layout.Bands[1].Columns["DESCRI"].Width = (2 * grdTemp.Width / 10);
            e.Layout.Bands[1].Columns[COL_OPERATION].Hidden = false;
            e.Layout.Bands[1].Columns[COL_OPERATION].Width = grdTemp.Width / 10;
            e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Header.Caption = MDIMainForm.resourceMan.getString("Indirizzo", "Indirizzo");
            e.Layout.Bands[1].Columns["IDMODULO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_NomeModulo", "Modulo");
            e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Descri", "Nome");
            e.Layout.Bands[1].Columns[COL_OPERATION].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_COL_OP", "Operazione");
            e.Layout.Bands[1].Columns[COL_STATO].Header.Caption = MDIMainForm.resourceMan.getString("pnlNet_wizConfig_COL_STATO", "Stato");

            e.Layout.Bands[1].Columns["INDIRIZZO_NR"].Header.VisiblePosition = 0;
            e.Layout.Bands[1].Columns[COL_STATO].Header.VisiblePosition = 1;
            e.Layout.Bands[1].Columns["IDMODULO"].Header.VisiblePosition = 2;
            e.Layout.Bands[1].Columns["DESCRI"].Header.VisiblePosition = 3;
            e.Layout.Bands[1].Columns[COL_OPERATION].Header.VisiblePosition = 4;

            // The module cell keeps IDMODULO but shows the matching DESCRI from _dtModuli through
            // a combo editor; the UltraDropDown is a value list only and never appears on its own.
            DefaultEditorOwnerSettings eosModuli= new DefaultEditorOwnerSettings();
            UltraDropDown udpdModuli = new UltraDropDown();
            udpdModuli.Visible = false;
            udpdModuli.DataSource = _dtModuli;
            udpdModuli.ValueMember = "IDMODULO";
            udpdModuli.DisplayMember = "DESCRI";
            eosModuli.ValueList = udpdModuli;
            eosModuli.DataType = typeof(int);
            EmbeddableEditorBase cbbModuli = new EditorWithCombo(new DefaultEditorOwner(eosModuli));
            e.Layout.Bands[1].Columns["IDMODULO"].Editor = cbbModuli;

            // The state cell is shown the same way, mapping B, A and C to their localized
            // descriptions.
            DefaultEditorOwnerSettings eosStato = new DefaultEditorOwnerSettings();
            UltraDropDown udpdStato = new UltraDropDown();
            udpdStato.Visible = false;
            udpdStato.DataSource = _dtStatoStrumento;
            udpdStato.ValueMember = COL_STATO;
            udpdStato.DisplayMember = COL_STATO_DESCRI;
            eosStato.ValueList = udpdStato;
            eosStato.DataType = typeof(string);
            EmbeddableEditorBase cbbStato = new EditorWithCombo(new DefaultEditorOwner(eosStato));
            e.Layout.Bands[1].Columns[COL_STATO].Editor = cbbStato;

            // The operation column is a drop-down list bound to grdElencoOperazioni, so only one
            // of the four codes can be picked; grdTPC_BeforeCellUpdate then refuses choices that
            // do not fit the row's state.
            grdElencoOperazioni.ValueMember = COL_OPERATION;
            grdElencoOperazioni.DisplayMember = COL_OPERATION_DESCRI;
            grdElencoOperazioni.DisplayLayout.Bands[0].Columns[COL_OPERATION_DESCRI].AutoSizeMode = ColumnAutoSizeMode.VisibleRows;
            grdTemp.DisplayLayout.Bands[1].Columns[COL_OPERATION].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            grdTemp.DisplayLayout.Bands[1].Columns[COL_OPERATION].ValueList = grdElencoOperazioni;

            //Tutte le info gridlines devono apparire di default nel codice visualizzato dal designer
            grdTemp.DisplayLayout.Override.CellClickAction = CellClickAction.Default;
            //ordine di visualizzazione delle colonne
            e.Layout.Bands[0].SortedColumns.Add("PORTA", false);
            // Ports are sorted by PORTA, and instruments by address and then state. A new
            // instrument found at a configured address (state A) therefore sits just above the
            // configured one (state C).
            e.Layout.Bands[1].SortedColumns.Add("INDIRIZZO_NR", false);
            e.Layout.Bands[1].SortedColumns.Add(COL_STATO, false);

        }
        #endregion


        /// <summary>
        /// Port rows start with the collapsed image 3 unless they are the active row.
        /// </summary>
        private void grdTPC_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            var grdTemp = (UltraGrid)sender;
            if (e.Row.Band == grdTemp.DisplayLayout.Bands[0] && !e.Row.Activated) e.Row.RowSelectorAppearance.Image = 3;
        }
        
        private void wt_Explode_Click(object sender, System.EventArgs e)
        {
            // Passing true expands, or in wt_collapse_Click collapses, every level rather than
            // only the port rows.
            grdTPC.Rows.ExpandAll(true);
        }

        private void wt_collapse_Click(object sender, System.EventArgs e)
        {
            grdTPC.Rows.CollapseAll(true);
        }

        /// <summary>
        /// In step 2 only the name and the operation may be edited; when no cell is active, the
        /// event passes unchanged.
        /// </summary>
        private void grdTPC_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGridCell cell = ((UltraGrid)sender).ActiveCell;
            if (cell is null)
                return;
            if(cell.Column.Key != "DESCRI" && cell.Column.Key != COL_OPERATION)
                e.Cancel = true;
        }

        /// <summary>
        /// Enforces which operations each state allows. Found (B): the operation cannot change and
        /// stays H. Not found (C): N and U are refused, leaving keep or replace. New (A): H and R
        /// are refused, leaving add or undo. Example: a configured instrument that did not answer
        /// can switch from H to R, which the save turns into a removal.
        /// </summary>
        private void grdTPC_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == COL_OPERATION)
            {
                // States are compared through ToString, so a DBNull state gives an empty string
                // and no rule applies; every row the scan builds has a state.
                if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "B")//found
                {
                    e.Cancel = true;
                    return;
                } else if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "C") //no found
                {
                    if (e.NewValue.ToString() == "N" || e.NewValue.ToString() == "U")
                    {
                        e.Cancel = true;
                        return;
                    }
                } else if (e.Cell.Row.Cells[COL_STATO].Value.ToString() == "A") //New
	            {
		            if(e.NewValue.ToString() == "H" || e.NewValue.ToString() == "R")
                    {
                        e.Cancel = true;
                    }
	            }

            }
        }
        #endregion
                
        #endregion

        #region Accessori
        /// <summary>
        /// Metodo pubblico che restituisce il risultato del pannello
        /// </summary>
        /// 
        public System.Windows.Forms.DialogResult Risultato
        {
            get
            {
                // OK only after a successful save on the last step; Cancel in every other case.
                return _dlgRes;
            }
        }

        /// <summary>
        /// Loads the module list and the recognition table through dtModuli, using the UI culture
        /// name in upper case as the language, so it-IT becomes IT-IT.
        /// </summary>
        private void CaricaModuli()
        {
            dtModuli dtTemp = new dtModuli(new DBConnection(_sConn));
            dtTemp.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
            dtTemp.CaricaModuli(false, false);
            this._dtModuli = dtTemp.Moduli;
            this._dtAuto = dtTemp.CaricaAutoriconoscimento();
        }

        #endregion

        #region Backgrounds
        /// <summary>
        /// Runs on a worker thread for both jobs: a scan when the argument is WORK_TO_ASK,
        /// otherwise a save. Both branches catch every exception and always set e.Result to true or
        /// false, which RunWorkerCompleted unboxes; _bAbort tells it whether the run was stopped.
        /// </summary>
        private void wt_bckRequestInfo_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // Cleared at the start so that only a stop requested during this run counts.
            _bAbort = false;
            _sErrore = null;
            if ((int)e.Argument == WORK_TO_ASK) {
                if (_autoric == null)
                {
                    _autoric = new BLLibrary.Strumenti.Autoriconoscimento();
                }
                _autoric.Abort = false;

                _autoric.DeepLog = MDIMainForm.configFile.DaiDeepLog();
                // Recognizer messages are reported with percentage 101: ProgressChanged shows the
                // text but sets bar values only up to 100, so the bar keeps its position. Attempt,
                // port and address fill format slots {0}, {1} and {2}.
                _autoric.OnShowMessageDecode += new BLLibrary.Strumenti.Autoriconoscimento.ShowMessageDecode((keyMsg, sPorta, iAddress,iAttempNr, bShow) =>
                {
                    this.wt_bckRequestInfo.ReportProgress(101,string.Format(MDIMainForm.resourceMan.getString(keyMsg, "..."),
                        iAttempNr.ToString(), sPorta, iAddress.ToString()));
                });
                // Plain recognizer messages reach the label the same way, with the bar left
                // unchanged.
                _autoric.OnShowMessage += new BLLibrary.Strumenti.Autoriconoscimento.ShowMessage((Msg, bShow) =>
                {
                    this.wt_bckRequestInfo.ReportProgress(101, Msg);
                });
                

                try {
                    // Instruments are cleared before ports because relation NP forbids removing a
                    // port that still has instrument rows.
                    _dsNet.Tables[TABLE_STRUMENTI].Rows.Clear();
                    _dsNet.Tables[TABLE_PORTE].Rows.Clear();
                    // Nothing signals this event, so each WaitOne on it waits the full 5 seconds.
                    var are = new AutoResetEvent(false);
                    // iBase is the progress already credited to finished ports; it grows by 100 /
                    // port count after each port.
                    int iBase=0;
                    int tipoApp = 0;
                    int relSW = 0;
                    // Only ticked ports are scanned, in PORTA order.
                    DataRow[] drPorte = this._dtPorteTNet.Select("SEL = true", "PORTA");
                    foreach (var row in drPorte)
                    {
                        // _bAbort is tested before each port here and before each address below.
                        if (_bAbort)
                            break;
                        var sPorta = row["PORTA"].ToString();
                        _autoric.SettaPorta(sPorta, _iTimeOut,false);
                        //Creiamo le porte che verranno usate nella grid
                        var drPort = _dsNet.Tables[TABLE_PORTE].NewRow();
                        // The port row goes in before its instruments, as relation NP requires, so
                        // every ticked port appears in step 2 even if nothing answers on it.
                        drPort["PORTA"] = sPorta;
                        _dsNet.Tables[TABLE_PORTE].Rows.Add(drPort);
                        _dsNet.Tables[TABLE_PORTE].AcceptChanges();

                        //Creiamo gli strumenti di default tutti in stato C[no found] e Operazione md H[Hold]
                        DataRow[] drs = _dtInstrument.Select("PORTA = '" + sPorta + "'", "INDIRIZZO_NR");
                        // The port's configured instruments, ordered by address, become the
                        // starting rows with state C and operation H. Any that never answer stay
                        // marked not found and are kept unless the operator picks Replace.
                        foreach (var row2 in drs)
                        {
                            _dtModuli.Select("IDMODULO = '" + row2["IDMODULO"] + "'");
                            var drStruNew = _dsNet.Tables[TABLE_STRUMENTI].NewRow();
                            drStruNew["IDDISPOSITIVO"] = row2["IDDISPOSITIVO"];
                            drStruNew["PORTA"] = row2["PORTA"];
                            drStruNew["INDIRIZZO_NR"] = row2["INDIRIZZO_NR"];
                            drStruNew["IDMODULO"] = row2["IDMODULO"];
                            drStruNew["DESCRI"] = row2["DESCRI"];
                            drStruNew["TIPO_APP"] = DBNull.Value;
                            drStruNew["REL_SW"] = DBNull.Value;
                            drStruNew[COL_STATO] = "C";
                            drStruNew[COL_OPERATION] = "H";
                            _dsNet.Tables[TABLE_STRUMENTI].Rows.Add(drStruNew);
                        }

                        _dsNet.Tables[TABLE_PORTE].AcceptChanges();
                        // Polling of each port is bracketed by IniziaAutoriconoscimento and
                        // TerminaAutoriconoscimento; the catch blocks call the closing one too.
                        _autoric.IniziaAutoriconoscimento();

                        //Interroghiamo tutti i possibili strumenti...
                        for (int i = 0; i <= 31; i++)
                        {
                            // Addresses 0 through 31 are polled, 32 per port.
                            if (_bAbort)
                                break;
                            // Progress is iBase plus an integer share of this port's slice, and
                            // the first format argument is always 1. With 2 ports at address 16: 0
                            // + 100*16/(40*2) = 1600/80 = 20; on the second port iBase is 50,
                            // giving 70. At address 31 the share is 3100/80 = 38, still below the
                            // next port's base.
                            wt_bckRequestInfo.ReportProgress(iBase + 100 * i / (40 * drPorte.Length),
                                string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Progress", "..."), 1.ToString(), sPorta, i.ToString()));
                            var strModello = string.Empty;
                            // True when something answered at address i; tipoApp, relSW and
                            // strModello come back through the out and ref parameters.
                            if (_autoric.InviaAutoriconoscimento(i, out tipoApp, out relSW, ref strModello))
                            {

                                var bInsert = true;
                                //Se lo troviamo dobbiamo aggiornare il nodo come stato =1 e nel caso come op se già esiste prendiamo quello
                                //se no, se no troviam stato 1 ma fuori lista prendiamo quello dal par autoric
                                DataRow[] drStru= _dsNet.Tables[TABLE_STRUMENTI].Select("PORTA = '" + sPorta + "' and INDIRIZZO_NR = " + i, "INDIRIZZO_NR");
                                // drStru holds the configured row at this port and address, if
                                // any, and drModRec the modules whose TIPO_APP and REL_SW match
                                // what answered; only the first match of each is used.
                                DataRow[] drModRec = _dtAuto.Select("TIPO_APP = " + tipoApp + " AND REL_SW = " + relSW);
                                // Same module as configured: the existing row becomes found (B)
                                // and takes the recognized TIPO_APP and REL_SW. It keeps operation
                                // H, and no row is added.
                                if (drStru.Length != 0 && drModRec.Length != 0 && drStru[0]["IDMODULO"].ToString() == drModRec[0]["IDMODULO"].ToString())
                                {
                                    this.wt_bckRequestInfo.ReportProgress(iBase + 100 * i / (40 * drPorte.Length),
                                    string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning2", "{0} - {1} "), drModRec[0]["DESCRI"], sPorta+i.ToString()));
                                    //Aggiorniamo lo stato
                                    drStru[0]["TIPO_APP"] = drModRec[0]["TIPO_APP"];
                                    drStru[0]["REL_SW"] = drModRec[0]["REL_SW"];
                                    drStru[0][COL_STATO] = "B";
                                    bInsert = false;

                                }

                                if (bInsert)
                                {  
                                    //if existing porta e indirizzo then caso in cui error, altrimenti caso in cui flottante riconosciuto
                                    var sStatoStrumento = "A";//new
                                    // An unrecognized TIPO_APP/REL_SW pair only produces a message
                                    // with port and address, type and release; nothing is added,
                                    // so a configured instrument at that address stays not found.
                                    if (drModRec.Length == 0)
                                    {
                                        wt_bckRequestInfo.ReportProgress(iBase + 100 * i / (40 * drPorte.Length), string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning5", "{0} - {1} - {2} "), sPorta + i, tipoApp, relSW));
                                    } else {
                                        // Recognized module: with no configured row at this
                                        // address, the new row is proposed as Add (N). With a
                                        // configured row of another module, the new row is
                                        // proposed as Undo (U), next to the configured row left at
                                        // C/H. Example: module X answers where Y is configured;
                                        // setting Y to R and the new X row to N makes the save
                                        // remove Y and insert X.
                                        if (drStru.Length == 0)
                                            this.wt_bckRequestInfo.ReportProgress(iBase + 100 * i / (40 * drPorte.Length),
                                                string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning3", "{0} - {1} "), drModRec[0]["DESCRI"], sPorta+i.ToString()));
                                        else
                                        {
                                            this.wt_bckRequestInfo.ReportProgress(iBase + 100 * i / (40 * drPorte.Length),
                                                string.Format(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Warning4", "{0} - {1} "), drModRec[0]["DESCRI"], sPorta+i.ToString()));
                                        }

                                        var drStruNew = _dsNet.Tables[TABLE_STRUMENTI].NewRow();
                                        // There is no device id yet; the save creates the
                                        // instrument from module, address, name and port.
                                        drStruNew["IDDISPOSITIVO"] = DBNull.Value;
                                        drStruNew["PORTA"] = sPorta;
                                        drStruNew["INDIRIZZO_NR"] = i;
                                        drStruNew["IDMODULO"] = drModRec[0]["IDMODULO"];

                                        // The proposed name is the module description followed by
                                        // the address in brackets, so address 7 appends [7].
                                        drStruNew["DESCRI"] = drModRec[0]["DESCRI"]+"["+i.ToString()+"]";
                                        drStruNew["TIPO_APP"] = drModRec[0]["TIPO_APP"];
                                        drStruNew["REL_SW"] = drModRec[0]["REL_SW"];
                                        drStruNew[COL_STATO] = sStatoStrumento;
                                        drStruNew[COL_OPERATION] = drStru.Length == 0 ? "N" : "U"; //new o undo
                                        _dsNet.Tables[TABLE_STRUMENTI].Rows.Add(drStruNew);
                                        _dsNet.Tables[TABLE_STRUMENTI].AcceptChanges();
                                    }

                                }
                                // After every answering address the scan pauses 5 seconds before
                                // polling the next; silent addresses add no pause here.
                                are.WaitOne(new TimeSpan(0, 0, 0, 5, 0), false);

                            }
                        }
                        _autoric.TerminaAutoriconoscimento();
                        // Integer division: with 3 ports the base goes 0, 33, 66, so the last
                        // port's reports end below 100.
                        iBase +=(100/drPorte.Length);
                    }
                    
                    // Also reached when a stop breaks the loops. The result is then true with
                    // _bAbort set, which makes the completion handler ask whether to go on with
                    // the partial results.
                    e.Result = true;

                }
                catch (ThreadAbortException)
                {
                    // The port session is closed, then ResetAbort cancels the pending thread abort
                    // so the worker can set its result and return normally.
                    _autoric.TerminaAutoriconoscimento();
                    System.Threading.Thread.ResetAbort();// In caso di cancellazione ripristino il thread come da codice microsoft
                    _bAbort = true;
                    e.Result = false;
                }
                catch (Exception ex) { //Interrompo il backgroud!
                    // Any other failure closes the port session and reports false, so the wizard
                    // stays on step 1.
                    _sErrore = ex.Message;
                    _autoric.TerminaAutoriconoscimento();
                    _bAbort = true;
                    e.Result = false;
                }

                // Reached after success and after both catches; the next scan builds a new
                // recognizer and subscribes its message handlers again.
                _autoric.Dispose();
                _autoric = null;
            } else //Salvataggio dei dati nel DB...
              {
                // The choices in _dsNet become two lists: device ids to remove for Replace rows,
                // and new-instrument records for Add rows. Keep (H) and undo (U) rows contribute
                // nothing.
                System.Collections.ArrayList arrInfoRimuovi = new System.Collections.ArrayList();
                System.Collections.ArrayList arrInfoInserisci = new System.Collections.ArrayList();
                try
                {
                    foreach (DataRow drUse in _dsNet.Tables[TABLE_STRUMENTI].Rows)
                    {
                        // Replace is accepted only on not-found rows, which came from the
                        // configured list and so carry an IDDISPOSITIVO.
                        if (drUse[COL_OPERATION].ToString()== "R")
                        {
                            arrInfoRimuovi.Add(drUse["IDDISPOSITIVO"].ToString());
                        }
                        else if (drUse[COL_OPERATION].ToString() == "N")
                        {
                            // Add is accepted only on new rows, whose IDMODULO came from the
                            // recognition table; the unboxing casts rely on the Guid and int
                            // column types set in SettaPanel. A new row at address 7 becomes a
                            // record with that module, address 7, its edited name and its port,
                            // with bIsIO false and iRitardoNoLink 0.
                            var info = new dtDispositivo.InfoNewInstrument();
                            info.bIsIO = false;
                            info.idModule = (Guid)drUse["IDMODULO"];
                            info.iAdd = (int)drUse["INDIRIZZO_NR"];
                            info.sName = drUse["DESCRI"].ToString();
                            info.iRitardoNoLink = 0;
                            info.sPorta = drUse["PORTA"].ToString();
                            arrInfoInserisci.Add(info);
                        }
                        
                    }
                    // A negative percentage makes ProgressChanged hide the bar and show only this
                    // text.
                    wt_bckRequestInfo.ReportProgress(-1, MDIMainForm.resourceMan.getString("pnlNet_wizConfig_ProgressSaving_2", "..."));

                    var dtDisp = new dtDispositivo(_sConn);
                    // Removals and insertions for the node go to the database in one call,
                    // together with the current monitoring flag.
                    e.Result = dtDisp.AggiornaDispositivi(this._sID, this._sNomeNodo, MDIMainForm.InMonitoraggio, arrInfoRimuovi, arrInfoInserisci);
                    if (!(bool)e.Result)
                        _sErrore = MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito.");
                }
                catch (ThreadAbortException)
                {
                    System.Threading.Thread.ResetAbort();// In caso di cancellazione ripristino il thread come da codice microsoft
                    _bAbort = true;
                    e.Result = false;
                }
                catch (Exception ex) {
                    _sErrore = ex.Message;
                    _bAbort = true; e.Result = false;
                }

            }
        }

        /// <summary>
        /// Runs on the UI thread, where BackgroundWorker raises ProgressChanged when it was started
        /// from that thread, so it may touch the controls. A null or empty text clears the label. A
        /// negative percentage hides the bar, 0 to 100 moves it, and 101 from recognizer messages
        /// shows the bar but leaves its value.
        /// </summary>
        private void wt_bckRequestInfo_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                string sStrumento = string.Empty;
                // UserState is cast to string, so every ReportProgress call must pass a string or
                // null.
                if (e.UserState != null && (string)e.UserState != string.Empty)
                {
                    sStrumento = (string)e.UserState;
                }
                lblAvanzamento.Text = sStrumento;
                if (e.ProgressPercentage < 0)
                    pnlProgBar.Visible = false;
                else
                {
                    pnlProgBar.Visible = true;
                    if (e.ProgressPercentage <= 100)
                        pnlProgBar.Value = e.ProgressPercentage;
                }
            }
            catch (ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();// In caso di cancellazione ripristino il thread come da codice microsoft
                _bAbort = true;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Decides where the wizard goes after a run. A successful save on the last step sets OK
        /// and closes; a successful scan advances to step 2 and binds _dsNet to grdTPC, which lays
        /// the grid out. In every case the finally block hides the progress panel and restores the
        /// buttons for the step now current.
        /// </summary>
        private void wt_bckRequestInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bOk = false;
            try
            {
                bOk = (bool)e.Result;
                if (_sErrore != null)
                    MessageBox.Show(_sErrore);
                // A stopped run that still returned true asks Yes/No, and Yes counts as success.
                // Example: Stop pressed mid-scan gives Result true with _bAbort set; answering No
                // keeps step 1, with the partial data left in _dsNet.
                if (bOk && _bAbort)
                {
                    bOk = MessageBox.Show(MDIMainForm.resourceMan.getString("pnlNet_wizConfig_Abort", "Salvataggio eseguito."),
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }

                if (bOk)
                {
                    if (this._iStep == this._endStep)
                    {
                        _dlgRes = DialogResult.OK;
                        ChiudiPanel();
                    }
                    else
                    {
                        _iStep += 1;
                        // Assigned after every successful scan; the grid reads the tables the scan
                        // has just refilled.
                        this.grdTPC.DataSource = this._dsNet;
                    }
                }
            }
            catch {
                bOk = false;
            }
            finally
            {
                // The buttons are restored here, after _iStep may have changed, so they match the
                // step now shown.
                ChiudiWorkingPnl();
                VisualizzaStep();
                this.wt_btnCancel.Enabled = true;
            }
            // Cleared last so the next run starts without a stale stop request.
            _bAbort = false;
        }
        #endregion

        #region Event for graphic panel working

        /// <summary>
        /// Stop button of the progress panel. It acts only while the worker runs, setting _bAbort
        /// for the scan loops and, when a recognizer exists, its own Abort flag.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            
            if (this.wt_bckRequestInfo.IsBusy)
            {
                _bAbort = true;
                if (_autoric!=null)
                    _autoric.Abort=true;
            }
        }

        #endregion

        #region Accessori

        /// <summary>
        /// Chidi il pannello grafico di lavoro
        /// </summary>
        /// 
        private void ChiudiWorkingPnl()
        {
            // Hides only the progress panel; the completion handler restores the buttons.
            this.pnlAvanzamento.Visible = false;
        }

        #endregion

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, which owns the two image lists and the tooltip
            // manager, before the base class disposes the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlNet_wizConfig));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.grdCOM = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.lblListCOM = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.grdElencoOperazioni = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.wt_collapse = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Explode = new Infragistics.Win.Misc.UltraLabel();
            this.grdTPC = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlAvanzamento = new System.Windows.Forms.Panel();
            this.lblAvanzamento = new Infragistics.Win.Misc.UltraLabel();
            this.btnExit = new Infragistics.Win.Misc.UltraLabel();
            this.pnlProgBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.wt_bckRequestInfo = new System.ComponentModel.BackgroundWorker();
            this.pnlBtn.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdCOM)).BeginInit();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoOperazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTPC)).BeginInit();
            this.pnlCaption.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlAvanzamento.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBtn
            // 
            this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlBtn.Controls.Add(this.wt_btnEnd);
            this.pnlBtn.Controls.Add(this.wt_btnPrec);
            this.pnlBtn.Controls.Add(this.wt_btnNext);
            this.pnlBtn.Controls.Add(this.wt_btnCancel);
            this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtn.Location = new System.Drawing.Point(0, 573);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(790, 29);
            this.pnlBtn.TabIndex = 0;
            // 
            // wt_btnEnd
            // 
            this.wt_btnEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.wt_btnEnd.Appearance = appearance1;
            this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.wt_btnEnd.HotTrackAppearance = appearance2;
            this.wt_btnEnd.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.Location = new System.Drawing.Point(752, 2);
            this.wt_btnEnd.Name = "wt_btnEnd";
            this.wt_btnEnd.Size = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.TabIndex = 33;
            this.wt_btnEnd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnEnd.Click += new System.EventHandler(this.wt_btnEnd_Click);
            // 
            // wt_btnPrec
            // 
            this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.wt_btnPrec.Appearance = appearance3;
            this.wt_btnPrec.AutoSize = true;
            this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.wt_btnPrec.HotTrackAppearance = appearance4;
            this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.Location = new System.Drawing.Point(629, 2);
            this.wt_btnPrec.Name = "wt_btnPrec";
            this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
            this.wt_btnPrec.TabIndex = 33;
            this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnPrec.Click += new System.EventHandler(this.wt_btnPrec_Click);
            // 
            // wt_btnNext
            // 
            this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.wt_btnNext.Appearance = appearance5;
            this.wt_btnNext.AutoSize = true;
            this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            this.wt_btnNext.HotTrackAppearance = appearance6;
            this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
            this.wt_btnNext.Location = new System.Drawing.Point(690, 2);
            this.wt_btnNext.Name = "wt_btnNext";
            this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
            this.wt_btnNext.TabIndex = 33;
            this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnNext.Click += new System.EventHandler(this.wt_btnNext_Click);
            // 
            // wt_btnCancel
            // 
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.wt_btnCancel.Appearance = appearance7;
            this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            this.wt_btnCancel.HotTrackAppearance = appearance8;
            this.wt_btnCancel.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.Location = new System.Drawing.Point(2, 2);
            this.wt_btnCancel.Name = "wt_btnCancel";
            this.wt_btnCancel.Size = new System.Drawing.Size(33, 26);
            this.wt_btnCancel.TabIndex = 33;
            this.wt_btnCancel.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnCancel.Click += new System.EventHandler(this.wt_btnCancel_Click);
            // 
            // pnlStep1
            // 
            this.pnlStep1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep1.Controls.Add(this.grdCOM);
            this.pnlStep1.Controls.Add(this.lblListCOM);
            this.pnlStep1.Location = new System.Drawing.Point(-43, 0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(828, 500);
            this.pnlStep1.TabIndex = 1;
            // 
            // grdCOM
            // 
            this.grdCOM.Cursor = System.Windows.Forms.Cursors.Default;
            appearance80.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance80.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance80.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance80.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance80.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance80.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdCOM.DisplayLayout.Appearance = appearance80;
            this.grdCOM.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdCOM.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdCOM.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdCOM.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdCOM.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdCOM.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdCOM.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance9.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook1.Appearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Transparent;
            appearance10.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance10;
            appearance14.BorderColor = System.Drawing.Color.Transparent;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance14;
            appearance15.BorderColor = System.Drawing.Color.Transparent;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance15;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Style3;
            appearance16.BorderColor = System.Drawing.Color.Black;
            appearance16.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance16;
            appearance17.BorderColor = System.Drawing.Color.Black;
            appearance17.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance17.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance17;
            appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance18.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance18;
            appearance19.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance19.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance19;
            this.grdCOM.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdCOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdCOM.ImageList = this.icone;
            this.grdCOM.Location = new System.Drawing.Point(0, 40);
            this.grdCOM.Name = "grdCOM";
            this.grdCOM.Size = new System.Drawing.Size(828, 460);
            this.grdCOM.TabIndex = 20;
            this.grdCOM.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.grdCOM.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdCOM.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdCOM.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grd_BeforeEnterEditMode);
            this.grdCOM.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdCOM.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
            this.grdCOM.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdCOM.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
            // 
            // icone
            // 
            this.icone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icone.ImageStream")));
            this.icone.TransparentColor = System.Drawing.Color.Transparent;
            this.icone.Images.SetKeyName(0, "");
            this.icone.Images.SetKeyName(1, "");
            this.icone.Images.SetKeyName(2, "RowExpanded.bmp");
            this.icone.Images.SetKeyName(3, "RowCollapèsed.bmp");
            // 
            // lblListCOM
            // 
            appearance20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance20.FontData.BoldAsString = "True";
            appearance20.FontData.Name = "Microsoft Sans Serif";
            appearance20.FontData.SizeInPoints = 11F;
            appearance20.ForeColor = System.Drawing.Color.White;
            appearance20.TextVAlignAsString = "Middle";
            this.lblListCOM.Appearance = appearance20;
            this.lblListCOM.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.None;
            this.lblListCOM.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblListCOM.Location = new System.Drawing.Point(0, 0);
            this.lblListCOM.Name = "lblListCOM";
            this.lblListCOM.Padding = new System.Drawing.Size(5, 0);
            this.lblListCOM.Size = new System.Drawing.Size(828, 40);
            this.lblListCOM.TabIndex = 34;
            this.lblListCOM.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // pnlStep2
            // 
            this.pnlStep2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStep2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.pnlStep2.Controls.Add(this.grdElencoOperazioni);
            this.pnlStep2.Controls.Add(this.wt_collapse);
            this.pnlStep2.Controls.Add(this.wt_Explode);
            this.pnlStep2.Controls.Add(this.grdTPC);
            this.pnlStep2.Location = new System.Drawing.Point(-24, 8);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(727, 500);
            this.pnlStep2.TabIndex = 1;
            // 
            // grdElencoOperazioni
            // 
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoOperazioni.DisplayLayout.Appearance = appearance13;
            this.grdElencoOperazioni.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Inset;
            appearance21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance21.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grdElencoOperazioni.DisplayLayout.Override.CellAppearance = appearance21;
            appearance22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance22.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            appearance22.FontData.BoldAsString = "True";
            appearance22.ForeColor = System.Drawing.Color.White;
            appearance22.TextHAlignAsString = "Left";
            appearance22.TextVAlignAsString = "Middle";
            this.grdElencoOperazioni.DisplayLayout.Override.HeaderAppearance = appearance22;
            appearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.AppearanceVertical = appearance23;
            appearance24.BorderColor = System.Drawing.Color.Transparent;
            appearance24.BorderColor2 = System.Drawing.Color.Transparent;
            scrollBarLook2.ButtonAppearance = appearance24;
            appearance25.BackColor = System.Drawing.Color.Transparent;
            appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ButtonAppearanceVertical = appearance25;
            scrollBarLook2.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Style3;
            appearance26.BackColor = System.Drawing.Color.Black;
            appearance26.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            appearance26.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook2.ThumbAppearanceVertical = appearance26;
            this.grdElencoOperazioni.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.grdElencoOperazioni.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.grdElencoOperazioni.Location = new System.Drawing.Point(47, 282);
            this.grdElencoOperazioni.Name = "grdElencoOperazioni";
            this.grdElencoOperazioni.Size = new System.Drawing.Size(339, 150);
            this.grdElencoOperazioni.TabIndex = 34;
            this.grdElencoOperazioni.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdElencoOperazioni.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdElencoOperazioni.Visible = false;
            this.grdElencoOperazioni.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdElencoStati_InitializeLayout);
            // 
            // wt_collapse
            // 
            this.wt_collapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance27.Image = ((object)(resources.GetObject("appearance26.Image")));
            this.wt_collapse.Appearance = appearance27;
            this.wt_collapse.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance28.Image = ((object)(resources.GetObject("appearance27.Image")));
            this.wt_collapse.HotTrackAppearance = appearance28;
            this.wt_collapse.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_collapse.Location = new System.Drawing.Point(689, 442);
            this.wt_collapse.Name = "wt_collapse";
            this.wt_collapse.Size = new System.Drawing.Size(33, 26);
            this.wt_collapse.TabIndex = 33;
            this.wt_collapse.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_collapse.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_collapse.Click += new System.EventHandler(this.wt_collapse_Click);
            // 
            // wt_Explode
            // 
            this.wt_Explode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance29.Image = ((object)(resources.GetObject("appearance28.Image")));
            this.wt_Explode.Appearance = appearance29;
            this.wt_Explode.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance30.Image = ((object)(resources.GetObject("appearance29.Image")));
            this.wt_Explode.HotTrackAppearance = appearance30;
            this.wt_Explode.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_Explode.Location = new System.Drawing.Point(689, 413);
            this.wt_Explode.Name = "wt_Explode";
            this.wt_Explode.Size = new System.Drawing.Size(33, 26);
            this.wt_Explode.TabIndex = 33;
            this.wt_Explode.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_Explode.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_Explode.Click += new System.EventHandler(this.wt_Explode_Click);
            // 
            // grdTPC
            // 
            this.grdTPC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTPC.Cursor = System.Windows.Forms.Cursors.Default;
            appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance31.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance31.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdTPC.DisplayLayout.Appearance = appearance31;
            this.grdTPC.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdTPC.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdTPC.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdTPC.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdTPC.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdTPC.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdTPC.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance32.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook3.Appearance = appearance32;
            appearance33.BorderColor = System.Drawing.Color.Transparent;
            appearance33.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance33.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance32.ImageBackground")));
            appearance33.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearance = appearance33;
            appearance34.BorderColor = System.Drawing.Color.Transparent;
            appearance34.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance33.ImageBackground")));
            appearance34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearanceHorizontal = appearance34;
            appearance35.BorderColor = System.Drawing.Color.Transparent;
            appearance35.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance34.ImageBackground")));
            appearance35.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ButtonAppearanceVertical = appearance35;
            scrollBarLook3.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Style3;
            appearance36.BorderColor = System.Drawing.Color.Black;
            appearance36.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance35.ImageBackground")));
            appearance36.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ThumbAppearanceHorizontal = appearance36;
            appearance37.BorderColor = System.Drawing.Color.Black;
            appearance37.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance36.ImageBackground")));
            appearance37.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.ThumbAppearanceVertical = appearance37;
            appearance38.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance37.ImageBackground")));
            appearance38.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.TrackAppearanceHorizontal = appearance38;
            appearance39.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance38.ImageBackground")));
            appearance39.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook3.TrackAppearanceVertical = appearance39;
            this.grdTPC.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.grdTPC.ImageList = this.icone;
            this.grdTPC.Location = new System.Drawing.Point(5, 4);
            this.grdTPC.Name = "grdTPC";
            this.grdTPC.Size = new System.Drawing.Size(679, 483);
            this.grdTPC.TabIndex = 21;
            this.grdTPC.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.grdTPC.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdTPC.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdTPC.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grdTPC_BeforeCellUpdate);
            this.grdTPC.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeEnterEditMode);
            this.grdTPC.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowExpanded);
            this.grdTPC.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdTPC_InitializeLayout);
            this.grdTPC.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowCollapsed);
            this.grdTPC.AfterRowActivate += new System.EventHandler(this.grdTPC_AfterRowActivate);
            this.grdTPC.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdTPC_InitializeRow);
            this.grdTPC.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeRowDeactivate);
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlCaption.Controls.Add(this.lblCaption);
            this.pnlCaption.Controls.Add(this.pictCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(790, 73);
            this.pnlCaption.TabIndex = 34;
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance12.FontData.BoldAsString = "True";
            appearance12.FontData.Name = "Microsoft Sans Serif";
            appearance12.FontData.SizeInPoints = 14F;
            appearance12.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance12;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(595, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Aggiunta strumenti nel Total Panel Control";
            // 
            // pictCaption
            // 
            this.pictCaption.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictCaption.Image = ((object)(resources.GetObject("pictCaption.Image")));
            this.pictCaption.Location = new System.Drawing.Point(10, 11);
            this.pictCaption.Name = "pictCaption";
            this.pictCaption.Size = new System.Drawing.Size(80, 56);
            this.pictCaption.TabIndex = 0;
            // 
            // ToolTipPanel
            // 
            this.ToolTipPanel.ContainingControl = this;
            this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // imgCaption
            // 
            this.imgCaption.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgCaption.ImageStream")));
            this.imgCaption.TransparentColor = System.Drawing.Color.Transparent;
            this.imgCaption.Images.SetKeyName(0, "icona order.jpg");
            this.imgCaption.Images.SetKeyName(1, "icona add.jpg");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(116)))), ((int)(((byte)(121)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pnlStep2);
            this.panel1.Controls.Add(this.pnlStep1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(790, 500);
            this.panel1.TabIndex = 35;
            // 
            // pnlAvanzamento
            // 
            this.pnlAvanzamento.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAvanzamento.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(94)))), ((int)(((byte)(102)))));
            this.pnlAvanzamento.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAvanzamento.Controls.Add(this.lblAvanzamento);
            this.pnlAvanzamento.Controls.Add(this.btnExit);
            this.pnlAvanzamento.Controls.Add(this.pnlProgBar);
            this.pnlAvanzamento.Controls.Add(this.pictureBox1);
            this.pnlAvanzamento.Location = new System.Drawing.Point(231, 239);
            this.pnlAvanzamento.Name = "pnlAvanzamento";
            this.pnlAvanzamento.Size = new System.Drawing.Size(328, 124);
            this.pnlAvanzamento.TabIndex = 58;
            this.pnlAvanzamento.Visible = false;
            // 
            // lblAvanzamento
            // 
            appearance40.FontData.Name = "Mangal";
            appearance40.ForeColor = System.Drawing.Color.White;
            appearance40.TextHAlignAsString = "Center";
            appearance40.TextVAlignAsString = "Middle";
            this.lblAvanzamento.Appearance = appearance40;
            this.lblAvanzamento.Location = new System.Drawing.Point(5, 68);
            this.lblAvanzamento.Name = "lblAvanzamento";
            this.lblAvanzamento.Size = new System.Drawing.Size(316, 28);
            this.lblAvanzamento.TabIndex = 37;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance48.Image = ((object)(resources.GetObject("appearance41.Image")));
            this.btnExit.Appearance = appearance48;
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance64.Image = ((object)(resources.GetObject("appearance42.Image")));
            this.btnExit.HotTrackAppearance = appearance64;
            this.btnExit.ImageSize = new System.Drawing.Size(33, 26);
            this.btnExit.Location = new System.Drawing.Point(290, 3);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(33, 26);
            this.btnExit.TabIndex = 33;
            this.btnExit.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnExit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pnlProgBar
            // 
            this.pnlProgBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlProgBar.Location = new System.Drawing.Point(6, 103);
            this.pnlProgBar.Name = "pnlProgBar";
            this.pnlProgBar.Size = new System.Drawing.Size(317, 15);
            this.pnlProgBar.TabIndex = 36;
            this.pnlProgBar.Text = "[Formatted]";
            this.pnlProgBar.Value = 10;
            this.pnlProgBar.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImageLocation = "";
            this.pictureBox1.Location = new System.Drawing.Point(72, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(180, 74);
            this.pictureBox1.TabIndex = 35;
            this.pictureBox1.TabStop = false;
            // 
            // wt_bckRequestInfo
            // 
            this.wt_bckRequestInfo.WorkerReportsProgress = true;
            this.wt_bckRequestInfo.WorkerSupportsCancellation = true;
            this.wt_bckRequestInfo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.wt_bckRequestInfo_DoWork);
            this.wt_bckRequestInfo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.wt_bckRequestInfo_RunWorkerCompleted);
            this.wt_bckRequestInfo.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.wt_bckRequestInfo_ProgressChanged);
            // 
            // pnlNet_wizConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            this.Controls.Add(this.pnlAvanzamento);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlBtn);
            this.Name = "pnlNet_wizConfig";
            this.Size = new System.Drawing.Size(790, 602);
            this.pnlBtn.ResumeLayout(false);
            this.pnlBtn.PerformLayout();
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdCOM)).EndInit();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdElencoOperazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTPC)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlAvanzamento.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlBtn;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.Panel pnlStep2;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdCOM;
        /// <summary>
        /// Row selector images: 1 marks the active row, 2 an expanded port row, 3 a collapsed one,
        /// and 0 is the resting image of other rows.
        /// </summary>
        private System.Windows.Forms.ImageList icone;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdTPC;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
        private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
        private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
        private Infragistics.Win.Misc.UltraLabel wt_btnNext;
        private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
        private Infragistics.Win.Misc.UltraLabel wt_collapse;
        private Infragistics.Win.Misc.UltraLabel wt_Explode;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel lblCaption;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
        /// <summary>
        /// Caption images, indexed by _iStep - 1.
        /// </summary>
        private System.Windows.Forms.ImageList imgCaption;
        private Infragistics.Win.Misc.UltraLabel lblListCOM;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlAvanzamento;
        private Infragistics.Win.Misc.UltraLabel lblAvanzamento;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pnlProgBar;
        /// <summary>
        /// A single worker serves both scan and save. The buttons stay disabled while it runs,
        /// since RunWorkerAsync on a busy worker throws.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wt_bckRequestInfo;
        private Infragistics.Win.Misc.UltraLabel btnExit;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Hidden drop-down that serves as the operation column's value list; it is never shown on
        /// its own.
        /// </summary>
        internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoOperazioni;

        #endregion
    }
}
