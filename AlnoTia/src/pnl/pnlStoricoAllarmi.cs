/*
 * Shows a two-step alarm history: step 1 takes a start and end date, and step 2 loads the alarms
 * in that range through dtDispositivo into two tabs, a three-level navigator grid and a flat table
 * grid. GestioneStep drives the steps from the Next and Back labels. Entering step 2 runs
 * ConfigureUltraDropDown, which builds the status and root lookups and the ROOT table once, then
 * CaricaStorico, which rebuilds the STR and DATA tables in the shared _dsBrowser and binds a
 * related copy of it to the navigator. The grid handlers style each band, set captions and
 * editors, and swap row selector images from the icone list. Callers construct the panel, set
 * Connessione and OnlyDatalogger, then call InizializzaWizard; the header labels export to Excel,
 * open a print preview of the table tab, or close the panel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;

using System.Drawing.Imaging;
using System.Xml.Serialization;

using System.Net.NetworkInformation;
using Infragistics.Excel;

using DBLibrary.Connessione;
using DBLibrary.Dati;
using PeltaDex;



namespace AlnoTia.pnl
{
    public partial class pnlStoricoAllarmi : wt_panel
    {
        #region VARIABILI
        /// <summary>
        /// Connection handed in through Connessione; it is also passed straight to dtAzienda when
        /// the print preview header is built.
        /// </summary>
        DBConnection _conn;
        /// <summary>
        /// Connection string pushed into _dtDispositivo; it stays empty until Connessione is set
        /// with a non-null value.
        /// </summary>
        private string _sConn = string.Empty;

        /// <summary>
        /// Data access object for the alarm query. It is created in the constructor, gets its
        /// connection string from the Connessione setter and its language from InizializzaWizard.
        /// </summary>
        dtDispositivo _dtDispositivo;

        /// <summary>
        /// Selects the datalogger-only layout: IDDISPOSITIVO is typed int instead of Guid, and the
        /// ROOT table gets only the SD Card row. ROOT and STR are built only once, on the first
        /// entry to step 2, so this flag must be set before then.
        /// </summary>
        private bool _bOnlyDatalogger = false;
        
        /// <summary>
        /// Current wizard step: 0 before InizializzaWizard, 1 for the date selection, 2 for the
        /// results. GestioneStep changes it and VisualizzaStep shows the matching panel and enables
        /// the buttons.
        /// </summary>
        private int _iStep = 0;
        /// <summary>
        /// Long-lived DataSet holding ROOT (built once), STR (emptied and refilled on each load)
        /// and DATA (replaced on each load). The relations the navigator needs are added to a copy
        /// of it, not to this instance.
        /// </summary>
        private DataSet _dsBrowser = new DataSet();

        /// <summary>
        /// Table names inside _dsBrowser. They form the chain ROOT.ID to STR.ROOT_NAME to
        /// STR.IDDISPOSITIVO to DATA.IDDISPOSITIVO, which the navigator grid shows as bands 0, 1
        /// and 2.
        /// </summary>
        private const string TAB_ROOT = "ROOT";

        private const string TAB_STR = "STR";
        /// <summary>
        /// Besides naming the alarm table, the same string is used as the name of the alarm date
        /// column, both in the navigator's band 2 and in the table grid.
        /// </summary>
        private const string TAB_DATA = "DATA";
        #endregion

        public pnlStoricoAllarmi()
        {
            InitializeComponent();

            // SettaPanel reads MDIMainForm.resourceMan, so the resource manager must exist before
            // this panel is constructed.
            SettaPanel();

            // _sConn is still empty here; the Connessione setter later writes the real connection
            // string into this same instance.
            _dtDispositivo = new dtDispositivo(_sConn);
        }

        
        #region CARICAMENTO RISULTATI
        /// <summary>
        /// Queries the alarms between the two dates and binds them. The flat result always goes to
        /// wt_TabAlarms; when rows exist, a ROOT/STR/DATA hierarchy also goes to wt_NavAlarms.
        /// ConfigureUltraDropDown must have added the ROOT table first, because the first relation
        /// links to it.
        /// </summary>
        private void CaricaStorico()
        {
            try
            {
                // Both editors must hold a DateTime; the casts throw otherwise. Any exception in
                // this method is shown to the user by the catch, which leaves the grids as they
                // were.
                DataTable dtStorico = _dtDispositivo.DaiAllarmi((System.DateTime)wt_init.Value, (System.DateTime)wt_end.Value);
                // A null or empty result takes the else branch, which shows a single message row
                // instead of data.
                if (dtStorico != null && dtStorico.Rows.Count > 0)
                {
                    // The table grid is bound to the query table itself, while the navigator gets
                    // a copy of _dsBrowser further down, so the two grids do not share rows.
                    wt_TabAlarms.DataSource = dtStorico;
                    wt_TabAlarms.Visible= true;

                    // Removing a table or clearing rows that take part in a relation can throw, so
                    // any relations on _dsBrowser are taken off first; the code removes the first
                    // two, matching the two relations the navigator's copy carries.
                    if (_dsBrowser.Relations.Count > 0)
                    {
                        _dsBrowser.Relations.RemoveAt(0);
                        _dsBrowser.Relations.RemoveAt(0);
                    }
                    // A DataSet cannot hold two tables with the same name, so the previous load's
                    // DATA table is taken out before the new one is added at the end.
                    if (_dsBrowser.Tables.Contains(TAB_DATA)) 
                        _dsBrowser.Tables.Remove(TAB_DATA);
                    // STR is kept between loads and only emptied, so its IDDISPOSITIVO type stays
                    // the one chosen on the first load even if OnlyDatalogger changes later.
                    if (_dsBrowser.Tables.Contains(TAB_STR))
                        _dsBrowser.Tables[TAB_STR].Rows.Clear();
                    else
                    {
                        // First load only: builds the device level. ROOT_NAME links each device to
                        // a ROOT row, and IDDISPOSITIVO links it to its alarm rows.
                        DataTable dtDispositivi = new DataTable(TAB_STR);
                        dtDispositivi.Columns.Add("ROOT_NAME", typeof(string));
                        // The key type must match the query's IDDISPOSITIVO column, because a
                        // DataRelation requires parent and child columns of the same type.
                        if (OnlyDatalogger)
                            dtDispositivi.Columns.Add("IDDISPOSITIVO", typeof(int));
                        else
                            dtDispositivi.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                        dtDispositivi.Columns.Add("DESCRI", typeof(string));
                        dtDispositivi.Columns.Add("PATH_NAME", typeof(string)); 
                        _dsBrowser.Tables.Add(dtDispositivi);
                    }
                    // Sorted by DESCRI and then IDDISPOSITIVO so that the alarm rows of one device
                    // sit next to each other; the loops below compare each row only with the
                    // previous one.
                    DataRow[] rDispositivi = dtStorico.Select("", "DESCRI, IDDISPOSITIVO");
                    // Both branches run the same grouping loop and differ only in how the key is
                    // read: Convert.ToInt64 for datalogger ids, a Guid cast otherwise. Either
                    // throws on a DBNull id, and the catch then shows the message.
                    if (OnlyDatalogger)
                    {
                        Int64 iAppID = Int64.MinValue;
                        foreach (DataRow rw in rDispositivi)
                        {
                            // Example: sorted ids 5, 5, 5, 9 produce two STR rows, one for 5 and
                            // one for 9; the three alarm rows of device 5 later become its
                            // children through the second relation.
                            if (Convert.ToInt64(rw["IDDISPOSITIVO"]) != iAppID)
                            {
                                DataRow rNew = _dsBrowser.Tables[TAB_STR].NewRow();
                                rNew["ROOT_NAME"] = rw["ROOT_NAME"];
                                rNew["IDDISPOSITIVO"] = rw["IDDISPOSITIVO"];
                                rNew["DESCRI"] = rw["DESCRI"];
                                rNew["PATH_NAME"] = rw["PATH_NAME"];
                                _dsBrowser.Tables[TAB_STR].Rows.Add(rNew);
                                // Remembers the id just added, so the following rows of the same
                                // device add nothing.
                                iAppID = Convert.ToInt64(rw["IDDISPOSITIVO"]);
                            }
                        }
                    }
                    else
                    {
                        Guid gAppID = Guid.Empty;
                        foreach (DataRow rw in rDispositivi)
                        {
                            // Same grouping as the datalogger branch, keyed on the Guid.
                            if ((Guid)rw["IDDISPOSITIVO"] != gAppID)
                            {
                                DataRow rNew = _dsBrowser.Tables[TAB_STR].NewRow();
                                rNew["ROOT_NAME"] = rw["ROOT_NAME"];
                                rNew["IDDISPOSITIVO"] = rw["IDDISPOSITIVO"];
                                rNew["DESCRI"] = rw["DESCRI"];
                                rNew["PATH_NAME"] = rw["PATH_NAME"];
                                _dsBrowser.Tables[TAB_STR].Rows.Add(rNew);
                                // Remembers the Guid just added so the rest of that device's rows
                                // are skipped.
                                gAppID = (Guid)rw["IDDISPOSITIVO"];
                            }
                        }
                    }

                    // Renamed so that the relation below and the band 2 layout can find it as
                    // DATA; from here the table is both wt_TabAlarms's source and a member of
                    // _dsBrowser.
                    dtStorico.TableName = TAB_DATA;
                    _dsBrowser.Tables.Add(dtStorico);

                    // Relations are built on a full copy, so _dsBrowser itself is free of them for
                    // the next load, and each load binds a fresh copy to the navigator.
                    DataSet dsBrw = _dsBrowser.Copy();
                    // Adding a relation also adds a unique constraint on ROOT.ID and a foreign key
                    // on STR.ROOT_NAME, so every device's ROOT_NAME must be one of the ROOT ids,
                    // NET or SD, or only SD in datalogger mode, or Add throws.
                    dsBrw.Relations.Add(dsBrw.Tables[TAB_ROOT].Columns["ID"], dsBrw.Tables[TAB_STR].Columns["ROOT_NAME"]);
                    // The unique constraint on the parent needs one STR row per IDDISPOSITIVO,
                    // which the grouping above provides; each alarm row then hangs under its
                    // device.
                    dsBrw.Relations.Add(dsBrw.Tables[TAB_STR].Columns["IDDISPOSITIVO"], dsBrw.Tables[TAB_DATA].Columns["IDDISPOSITIVO"]);
                    // Binding raises wt_ElencoEventi_InitializeLayout, which addresses Bands[1]
                    // and Bands[2] and so needs both relations already in place.
                    wt_NavAlarms.DataSource = dsBrw;
                    wt_NavAlarms.Visible = true;
                }
                else
                {
                    // Empty period: a one-column table carrying the localized message.
                    // wt_ElencoDati_InitializeLayout recognises this shape by its single column.
                    dtStorico = new DataTable();
                    dtStorico.Columns.Add("EV_DESCRI", typeof(string));
                    dtStorico.Rows.Add(MDIMainForm.resourceMan.getString("Allarmi_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                    wt_TabAlarms.DataSource = dtStorico;
                    wt_TabAlarms.Visible = true;
                    // The navigator keeps its previous DataSource but is hidden.
                    wt_NavAlarms.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // GestioneStep still completes step 2 after this, so the caption and panel change
                // even when loading failed.
                MessageBox.Show(ex.Message, this.wt_caption.Text);
            }
        }
        #endregion

        #region CONFIGURAZIONI INIZIALI
        /// <summary>
        /// Builds the lookups shared by both grids and the ROOT table of _dsBrowser. The presence
        /// of ROOT marks that this work is done, so the method does its work once per panel and
        /// later loads reuse the same lookups.
        /// </summary>
        private void ConfigureUltraDropDown()
        {
            try
            {
                if (_dsBrowser.Tables.Contains(TAB_ROOT)) return;
                // Status lookup: ID holds the code found in the alarms' STATO column and DESCRI
                // the localized text shown in its place.
                DataTable dtStati = new DataTable();
                dtStati.Columns.Add("ID", typeof(string));
                dtStati.Columns.Add("DESCRI", typeof(string));

                // Each code's text is read through resourceMan.getString with the key pnlStorico_
                // followed by the code itself.
                DataRow rNew = dtStati.NewRow();
                rNew["ID"] = "A";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_A", "Allarme");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "I";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_I", "Inizio Monitoraggio");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "F";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_F", "Fine Monitoraggio");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "IM";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "FM";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "S";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_S", "Inizio No Link");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "E";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_E", "Fine No Link");
                dtStati.Rows.Add(rNew);


                rNew = dtStati.NewRow();
                // The numeric codes are stored as strings, like the letter codes, because the ID
                // column is typed string.
                rNew["ID"] = "0";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_0", "Disattivo");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "1";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_1", "No Link");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "2";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_2", "Standby");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "3";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_3", "Defrost");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "4";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_4", "Err. porta seriale");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "12";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_12", "Err. sonda");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "11";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_11", "Err. sonda aperta");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "10";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_10", "Stato normale");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "21";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_21", "Allarme minima");
                dtStati.Rows.Add(rNew);

                rNew = dtStati.NewRow();
                rNew["ID"] = "22";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_22", "Allarme massima");
                dtStati.Rows.Add(rNew);

                // Used as the ValueList of the STATO column in both grids: a cell whose value
                // matches ID 21 shows the pnlStorico_21 text instead of the code.
                wt_grdStati.DataSource = dtStati;
                wt_grdStati.DisplayLayout.Bands[0].HeaderVisible = false;
                wt_grdStati.ValueMember = "ID";
                wt_grdStati.DisplayMember = "DESCRI";

                // Top level of the navigator and lookup for ROOT_NAME. Every device's ROOT_NAME
                // must equal one of these ids for the relation in CaricaStorico to be built.
                DataTable dtBrowser = new DataTable(TAB_ROOT);
                dtBrowser.Columns.Add("ID", typeof(string));
                dtBrowser.Columns.Add("DESCRI", typeof(string));
                // In datalogger mode only the SD row is added; since this code runs once, changing
                // OnlyDatalogger afterwards does not change these rows.
                if (!OnlyDatalogger)
                {                
                    rNew = dtBrowser.NewRow();
                    rNew["ID"] = "NET";
                    rNew["DESCRI"] = MDIMainForm.resourceMan.getString("MDIMainFormRootStrumenti", "Network");
                    dtBrowser.Rows.Add(rNew);
                }
                rNew = dtBrowser.NewRow();
                rNew["ID"] = "SD";
                rNew["DESCRI"] = MDIMainForm.resourceMan.getString("MDIMainFormRootSDCard", "SD Card");
                dtBrowser.Rows.Add(rNew);

                // Adding ROOT here is what makes the early return at the top skip every later
                // call.
                _dsBrowser.Tables.Add(dtBrowser);
                
                // The same DataTable also serves as the ROOT_NAME lookup in the table grid,
                // showing Network or SD Card instead of the id.
                wt_grdNet.DataSource = dtBrowser;
                wt_grdNet.DisplayLayout.Bands[0].HeaderVisible = false;
                wt_grdNet.ValueMember = "ID";
                wt_grdNet.DisplayMember = "DESCRI";
            }
            catch (Exception ex)
            {
                // Errors are caught here and shown to the user.
                string sMsge = ex.Message;
                MessageBox.Show(sMsge, this.wt_caption.Text);
            }
        }
        #endregion

        #region PROPRIETA'
        /// <summary>
        /// Setting the connection also refreshes _dtDispositivo's connection string; a null value
        /// clears it to empty.
        /// </summary>
        public DBConnection Connessione
        {
            get { return _conn; }
            set
            {
                _conn = value;
                _sConn = string.Empty;
                if (value != null)
                    _sConn = _conn.connectionString;
                // _dtDispositivo exists from the constructor on, so this setter can run at any
                // time after construction.
                _dtDispositivo.ConnectionString = _sConn;
            }
        }

        /// <summary>
        /// Plain flag with no side effects; _bOnlyDatalogger describes when it must be set.
        /// </summary>
        public bool OnlyDatalogger
        {
            get { return _bOnlyDatalogger; }
            set { _bOnlyDatalogger = value; }
        }
       

        #endregion
                
        //-- INIZIALIZZA WIZARD
        public void InizializzaWizard()
        {
            // Prepares and opens step 1. The query language follows the UI culture name in upper
            // case, so a culture named it-IT gives IT-IT.
            _dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
            // Default range: the first TNET_Config row's TNET_DurataStorico gives the days back,
            // so 30 puts the start 30 days before now; with no row the range is the last 7 days.
            // Double.Parse uses the current culture's number format.
            if (MDIMainForm._configurazione.TNET_Config.Rows.Count==0)
                wt_init.Value = System.DateTime.Now.AddDays(-7);
            else
                wt_init.Value = System.DateTime.Now.AddDays(-Double.Parse(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()));
            // End of the default range is the moment the wizard opens.
            wt_end.Value = System.DateTime.Now;
            // _iStep goes from 0 to 1; the date check in GestioneStep only applies when leaving
            // step 1, so it does not apply here.
            GestioneStep(true);
        }

        #region Gestione Elenco allarmi

        /// <summary>
        /// Styles the navigator on each binding: band 0 is ROOT, band 1 the devices of STR, band 2
        /// the alarms of DATA. Every Bands[1] and Bands[2] access needs both relations from
        /// CaricaStorico, and the column names used are those of the query result.
        /// </summary>
        private void wt_ElencoEventi_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            // Replaces the designer's flat mode and theme settings at run time, before the band
            // styling below.
            gd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            gd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            gd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;
            
            #region Layout Override
            // The row selector shows icone images by index; 0 is the starting image, which the row
            // handlers later switch to 1, 2 or 3.
            e.Layout.Override.RowSelectorWidth = 18;

            // Band 2 is the only band whose column headers stay visible, since bands 0 and 1 hide
            // theirs further down, so only it gets the dark header style.
            e.Layout.Bands[2].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[2].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[2].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[2].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[2].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[2].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[2].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            // Makes every band's header background opaque, including band 2's dark header.
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;

            // AlphaLevel 1 with UseAlphaLevel leaves the selector background almost fully
            // transparent, while the selector image stays opaque.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            // Band 0 cells are drawn as raised gradient tiles, with the same look when selected,
            // so selecting a root row does not change its look.
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White ;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);

            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);

            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            // Row backgrounds and borders are transparent so only the cell tiles show against the
            // grid background.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;

            // Spacing before each row sets root tiles 20 pixels apart, and device and alarm rows 5
            // apart.
            e.Layout.Bands[0].Override.RowSpacingBefore = 20;
            e.Layout.Bands[1].Override.RowSpacingBefore = 5;
            e.Layout.Bands[1].Override.CellSpacing = 2;
            e.Layout.Bands[1].Override.CellPadding = 0;
            // Labels sit to the left of the cells in separate elements, in the row layout used by
            // bands 1 and 2.
            e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
            e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[1].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[1].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;


            e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase= System.Drawing.Color.White;
            e.Layout.Bands[1].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle= Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha= Infragistics.Win.Alpha.Opaque;

            e.Layout.Bands[1].Override.CellAppearance.ForeColor= System.Drawing.Color.Black;
            e.Layout.Bands[1].Override.CellAppearance.FontData.Bold= Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[1].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha= Infragistics.Win.Alpha.Opaque;

            e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor= System.Drawing.Color.Black;
            // Selected and active device rows switch to bold text; apart from the selector image
            // this is the only visible change.
            e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold= Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor= System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor= System.Drawing.Color.Black;
            e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[1].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[1].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent; 

            #endregion // Layout Override

            // The row selector header gets its own element, coloured like the grid background with
            // no border.
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;



            // Band 2 repeats the band 1 tile look, again with bold text for selected and active
            // rows.
            e.Layout.Bands[2].Override.RowSpacingBefore = 5;
            e.Layout.Bands[2].Override.CellSpacing = 2;
            e.Layout.Bands[2].Override.CellPadding = 0;
            e.Layout.Bands[2].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
            e.Layout.Bands[2].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[2].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[2].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;


            e.Layout.Bands[2].Override.CellAppearance.BorderColor3DBase= System.Drawing.Color.White;
            e.Layout.Bands[2].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[2].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[2].Override.CellAppearance.BackGradientStyle= Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[2].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[2].Override.CellAppearance.BackColorAlpha= Infragistics.Win.Alpha.Opaque;

            e.Layout.Bands[2].Override.CellAppearance.ForeColor= System.Drawing.Color.Black;
            e.Layout.Bands[2].Override.CellAppearance.FontData.Bold= Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[2].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[2].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[2].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[2].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[2].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[2].Override.SelectedCellAppearance.BackColorAlpha= Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[2].Override.SelectedCellAppearance.ForeColor= System.Drawing.Color.Black;
            e.Layout.Bands[2].Override.SelectedCellAppearance.FontData.Bold= Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[2].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[2].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[2].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor= System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[2].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[2].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[2].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[2].Override.ActiveRowAppearance.ForeColor= System.Drawing.Color.Black;
            e.Layout.Bands[2].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[2].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[2].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[2].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[2].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[2].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[2].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent; 

            // Only band 2 keeps column headers; root and device rows show their text without
            // captions.
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[1].ColHeadersVisible = false;
            // Key columns stay in the data for the relations but are hidden; band 2 also hides the
            // device fields that repeat its parent row.
            e.Layout.Bands[0].Columns["ID"].Hidden = true;

            e.Layout.Bands[1].Columns["ROOT_NAME"].Hidden = true;
            e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden = true;

            e.Layout.Bands[2].Columns["ROOT_NAME"].Hidden = true;
            e.Layout.Bands[2].Columns["IDDISPOSITIVO"].Hidden = true;
            e.Layout.Bands[2].Columns["DESCRI"].Hidden = true;
            e.Layout.Bands[2].Columns["PATH_NAME"].Hidden = true;

            // TAB_DATA names the alarm date column here, not the table.
            e.Layout.Bands[2].Columns[TAB_DATA].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
            e.Layout.Bands[2].Columns["STATO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogStato", "Stato");
            e.Layout.Bands[2].Columns["MAILSEND"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogMail", "Mail");
            e.Layout.Bands[2].Columns["EV_DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");

            // Fixed narrow width for the mail flag column.
            e.Layout.Bands[2].Columns["MAILSEND"].Width = 50;

            const string FORMAT_STYLE_DATETIME = @"Date & Time";

            // Looks up the cached editor whose display text is Date & Time; if it is not found,
            // cEditor stays null and the column keeps its default editor.
            Infragistics.Win.ValueList editorsValueList = GetEditorsValueList();
            int index = editorsValueList.FindStringExact(FORMAT_STYLE_DATETIME);
            Infragistics.Win.EmbeddableEditorBase cEditor = null;
            if (index >= 0)
                cEditor = (Infragistics.Win.EmbeddableEditorBase)editorsValueList.ValueListItems[index].Tag;
            // The editor uses the dd/mm/yy hh:mm:ss mask set in GetEditorsValueList, and the same
            // instance is shared with the table grid.
            e.Layout.Bands[2].Columns[TAB_DATA].Editor = cEditor;
            // STATO codes are shown through the status lookup built by ConfigureUltraDropDown.
            e.Layout.Bands[2].Columns["STATO"].ValueList = this.wt_grdStati;
        }

        /// <summary>
        /// New root rows start with image 3, the one keyed RowCollapèsed.bmp in icone;
        /// AfterRowExpanded and AfterRowCollapsed swap it afterwards.
        /// </summary>
        private void wt_ElencoEventi_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (e.Row.Band == gd.DisplayLayout.Bands[0]) 
                e.Row.RowSelectorAppearance.Image = 3;
        }

        /// <summary>
        /// Resets a device row's selector to image 0 as it loses activation; rows of other bands
        /// keep their expand or collapse image.
        /// </summary>
        private void wt_ElencoEventi_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (gd.ActiveRow != null && gd.ActiveRow.Band == gd.DisplayLayout.Bands[1]) 
                gd.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Marks the newly active device row with image 1; together with the reset above, only the
        /// active device row shows it.
        /// </summary>
        private void wt_ElencoEventi_AfterRowActivate(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (gd.ActiveRow != null && gd.ActiveRow.Band == gd.DisplayLayout.Bands[1]) 
                gd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Any expanded row gets image 2 and any collapsed row gets image 3.
        /// </summary>
        private void wt_ElencoEventi_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 3;
        }

        /// <summary>
        /// Image 2 is keyed RowExpanded.bmp in icone.
        /// </summary>
        private void wt_ElencoEventi_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 2;
        }

        #endregion


        #region AZIONI MENU CONTESTUALE

        /// <summary>
        /// Prints the navigator grid with its on-screen layout; raised by the first item of
        /// wt_contextFinalMenu.
        /// </summary>
        private void mn_Stampa_Click(object sender, EventArgs e)
        {
            this.wt_NavAlarms.Print();
        }
        #endregion



        #region EVENT HANDLER

        /// <summary>
        /// Fills the localized texts that the designer leaves as placeholders: the two date labels,
        /// the two tab captions and the tooltips of the Excel, exit and print labels. Tabs[0] is
        /// the tab keyed NAV and Tabs[1] the one keyed TAB.
        /// </summary>
        private void SettaPanel()
        {
            this.lblInit.Text = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
            this.lblEnd.Text = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
           
            this.wt_Risultati.Tabs[0].Text = MDIMainForm.resourceMan.getString("Allarmi_TABNAV", "Navigatore allarmi");
            this.wt_Risultati.Tabs[1].Text = MDIMainForm.resourceMan.getString("Allarmi_TABDAT", "Tabella allarmi");

            // A fresh UltraToolTipInfo is created for each label.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo tipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            tipInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            this.toolTipPanel.SetUltraToolTip(this.lblExcel, tipInfo);
            tipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            tipInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
            this.toolTipPanel.SetUltraToolTip(this.lblEsci, tipInfo);
            tipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            tipInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            this.toolTipPanel.SetUltraToolTip(this.lblStampa, tipInfo);
        }

        /// <summary>
        /// Moves one step forward or back, then updates caption, panel and header labels;
        /// VisualizzaStep shows only the current step's panel and enables the buttons. Example: at
        /// step 1 with the start later than the end, the message appears and _iStep stays 1.
        /// </summary>
        private void GestioneStep(bool bAvanti)
        {
            int iOldStep = _iStep;
            // Only leaving step 1 is checked, so going back from step 2 is never blocked; equal
            // start and end dates pass.
            if (iOldStep == 1 && (System.DateTime)wt_init.Value > (System.DateTime)wt_end.Value)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_DateIncoerenti", "Non è possibile effettuare l'analisi con le date indicate."), this.wt_caption.Text);
                return;
            }

            // The buttons keep this within 1 and 2, because VisualizzaStep disables Back at step 1
            // and Next at step 2.
            _iStep = _iStep + (bAvanti ? 1 : -1);
            switch (_iStep)

            {
                case 1:
                    this.wt_caption.Text = MDIMainForm.resourceMan.getString("Allarmi_SELPER", "Seleziona periodo ricecra allarmi");
                    // Docking fills the panel; the other step's panel is hidden by VisualizzaStep.
                    pnlStep1.Dock = DockStyle.Fill;
                    // Export and print are hidden on the date step; step 2 shows them again.
                    lblExcel.Visible = lblStampa.Visible = false;
                    break;
                    
                case 2:
                    // Order matters: the lookups and the ROOT table must exist before
                    // CaricaStorico builds the relations and the grids bind STATO and ROOT_NAME to
                    // them.
                    ConfigureUltraDropDown();
                    CaricaStorico();

                    // Each date is shown as short date plus long time; wt_init and wt_end must
                    // hold DateTime values, as for the query.
                    this.wt_caption.Text = string.Format(MDIMainForm.resourceMan.getString("Allarmi_VIS", "Visualizza risultati ricerca da {0} a {1}"), ((System.DateTime)wt_init.Value).ToShortDateString() + " - " + ((System.DateTime)wt_init.Value).ToLongTimeString() ,
                                                                                      ((System.DateTime)wt_end.Value).ToShortDateString() + " - " + ((System.DateTime)wt_end.Value).ToLongTimeString());
                    pnlStep2.Dock = DockStyle.Fill;
                    lblExcel.Visible = true;
                    // Print works only on the table tab, so the label follows the selected tab, as
                    // in wt_Risultati_SelectedTabChanged.
                    lblStampa.Visible = this.wt_Risultati.SelectedTab.Key == "TAB";
                    break;
            }
            VisualizzaStep();
        }

        private void VisualizzaStep()
        {
            // Exactly one step panel is visible for steps 1 and 2.
            pnlStep1.Visible = _iStep == 1;
            pnlStep2.Visible = _iStep == 2;
            // Back is enabled only past step 1 and Next only before step 2.
            this.wt_btnPrec.Enabled = _iStep > 1;
            this.wt_btnNext.Enabled = _iStep < 2;
        }

        

        /// <summary>
        /// Next always asks for a forward step; the date check happens inside GestioneStep.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            GestioneStep(true);
        }

        /// <summary>
        /// Back from step 2 returns to the date selection without reloading anything.
        /// </summary>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            GestioneStep(false);
        }

        private void lblEsci_Click(object sender, EventArgs e)
        {
           this.ChiudiPanel();
        }

        /// <summary>
        /// Exports the grid of the selected tab, with its current layout, to the chosen .xls file.
        /// A cancelled dialog exports nothing, and an unknown tab key does nothing.
        /// </summary>
        private void lblExcel_Click(object sender, EventArgs e)
        {
            if (saveFileExcel.ShowDialog() != DialogResult.OK)
                return;

            switch (this.wt_Risultati.SelectedTab.Key)
            {
                case "NAV":
                    wt_ExcelExporter.Export(this.wt_NavAlarms, saveFileExcel.FileName);
                    break;
                case "TAB":
                    wt_ExcelExporter.Export(this.wt_TabAlarms, saveFileExcel.FileName);
                    break;
                default:
                    break;
            }
        
        }

        /// <summary>
        /// Opens a print preview for the table tab only; on the navigator tab nothing is shown. The
        /// preview raises InitializePrintPreview, handled by wt_ElencoDati_InitializePrintPreview,
        /// which adds the page header and footer.
        /// </summary>
        private void lblStampa_Click(object sender, EventArgs e)
        {          
            AlnoTia.Dlg.dlgPrinter dlgPrinter= new AlnoTia.Dlg.dlgPrinter();
            
            // Printing uses a separate layout copied from the grid, so the print look does not
            // change the grid on screen.
            Infragistics.Win.UltraWinGrid.UltraGridLayout tmpLayout = new Infragistics.Win.UltraWinGrid.UltraGridLayout();

            switch (this.wt_Risultati.SelectedTab.Key)
            {
                case "TAB":
                    
                    tmpLayout.CopyFrom(this.wt_TabAlarms.DisplayLayout);
                    tmpLayout.Appearance.BackColor = Color.Transparent;
                    tmpLayout.Appearance.BackColor2 = Color.Transparent;
                    tmpLayout.Override.RowSelectorHeaderAppearance.BackColor = Color.Transparent;
                    // Every band and column gets black text and borders on a transparent or white
                    // background, with no spacing and zero-width row selectors, for paper output.
                    foreach (Infragistics.Win.UltraWinGrid.UltraGridBand band in tmpLayout.Bands)
                    {
                        foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn cls in band.Columns)
                        {
                            cls.Header.Appearance.BackColor = Color.Transparent;
                            cls.Header.Appearance.ForeColor = Color.Black;
                            cls.Header.Appearance.BorderColor = Color.Black;
                            cls.CellAppearance.BackColor = Color.Transparent;
                            cls.CellAppearance.BackColor2 = Color.Transparent;
                            cls.CellAppearance.BorderColor = Color.Black;
                        }
                        band.Override.RowSpacingBefore = 0;
                        band.Override.CellSpacing = 0;
                        band.Override.RowSelectorWidth = 0;
                        band.Override.RowSelectorAppearance.BackColor= Color.White;
                        band.Override.RowSelectorAppearance.ImageAlpha =  Infragistics.Win.Alpha.Transparent;
                    }
                    // White cells as the layout-wide default for the printout.
                    tmpLayout.Override.CellAppearance.BackColor = Color.White;

                    // The preview uses tmpLayout, not the grid's DisplayLayout.
                    this.wt_TabAlarms.PrintPreview(tmpLayout);
                break;
            }
            dlgPrinter.Dispose();
        }

        /// <summary>
        /// Keeps the print label visible only while the TAB tab is selected.
        /// </summary>
        private void wt_Risultati_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            this.lblStampa.Visible  = this.wt_Risultati.SelectedTab.Key == "TAB";
        }
        #endregion

        /// <summary>
        /// Styles the table grid, which holds either the alarm rows or the one-column message table
        /// from CaricaStorico. The column count tells them apart: with one column only EV_DESCRI
        /// gets a caption, otherwise the alarm columns get captions, widths, an editor and lookups.
        /// </summary>
        private void wt_ElencoDati_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            // Same run-time overrides of the designer settings as in the navigator handler.
            gd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            gd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            gd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = System.Drawing.Color.Transparent;
            gd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            #region Layout Override
            // The single band uses the same selector images and header style as the navigator's
            // alarm band.
            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            // Every row starts with image 0; the activation handlers switch it to 1 and back.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            // Band 0 is the only band here, styled like the navigator's root tiles.
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;

            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);

            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);

            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;
            #endregion // Layout Override

            // One column means the empty-period message table.
            if (e.Layout.Bands[0].Columns.Count == 1)
            {
                e.Layout.Bands[0].Columns["EV_DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
            }
            else
            {
                // The device id is hidden; ROOT_NAME stays visible and shows Network or SD Card
                // through wt_grdNet.
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[0].Columns["ROOT_NAME"].Header.Caption = MDIMainForm.resourceMan.getString("Allarmi_ROOT", "Root");
                e.Layout.Bands[0].Columns["PATH_NAME"].Header.Caption = MDIMainForm.resourceMan.getString("Allarmi_RIF", "Rif.");
                e.Layout.Bands[0].Columns[TAB_DATA].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                e.Layout.Bands[0].Columns["STATO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogStato", "Stato");
                e.Layout.Bands[0].Columns["MAILSEND"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogMail", "Mail");
                // DESCRI and EV_DESCRI get the same caption from the same resource key.
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                e.Layout.Bands[0].Columns["EV_DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");

                // Fixed widths for the narrow mail and root columns.
                e.Layout.Bands[0].Columns["MAILSEND"].Width = 50;
                e.Layout.Bands[0].Columns["ROOT_NAME"].Width = 90;

                const string FORMAT_STYLE_DATETIME = @"Date & Time";

                // Same lookup as in the navigator: a missing Date & Time entry leaves the column's
                // default editor.
                Infragistics.Win.ValueList editorsValueList = GetEditorsValueList();
                int index = editorsValueList.FindStringExact(FORMAT_STYLE_DATETIME);
                Infragistics.Win.EmbeddableEditorBase cEditor = null;
                if (index >= 0)
                    cEditor = (Infragistics.Win.EmbeddableEditorBase)editorsValueList.ValueListItems[index].Tag;
                e.Layout.Bands[0].Columns[TAB_DATA].Editor = cEditor;

                // Both lookups come from ConfigureUltraDropDown, which GestioneStep runs before
                // the data is bound.
                e.Layout.Bands[0].Columns["ROOT_NAME"].ValueList = this.wt_grdNet;
                e.Layout.Bands[0].Columns["STATO"].ValueList = this.wt_grdStati;
            }
        }

        /// <summary>
        /// Builds the page header and footer for the print preview of wt_TabAlarms. The header is
        /// the company line from dtAzienda, or TITOLO when the table has no rows, followed on a new
        /// line by the localized title with both dates.
        /// </summary>
        private void wt_ElencoDati_InitializePrintPreview(object sender, Infragistics.Win.UltraWinGrid.CancelablePrintPreviewEventArgs e)
        {
            // Uses _conn directly, so Connessione must have been set before printing.
            DBLibrary.Dati.dtAzienda daAz = new DBLibrary.Dati.dtAzienda(_conn);
            DataTable dtAzienda=daAz.Accedi();

            string sAzienda = "TITOLO";
            // wt_init.Value.ToString() formats with the current culture, not with the editors'
            // mask.
            string sTitolo = string.Format(MDIMainForm.resourceMan.getString("Allarmi_HADER", "Report allarmi registrati da {0} a {1}"), wt_init.Value.ToString(), wt_end.Value.ToString());
            // The first row's fields are joined with single spaces in the order NOME, INDIRIZZO,
            // CAP, CITTA, PROVINCIA; an empty field leaves a double space.
            if (dtAzienda.Rows.Count>0)
                sAzienda = dtAzienda.Rows[0]["NOME"].ToString() + " " + dtAzienda.Rows[0]["INDIRIZZO"].ToString() + " " + dtAzienda.Rows[0]["CAP"].ToString() + " " + dtAzienda.Rows[0]["CITTA"].ToString() + " " + dtAzienda.Rows[0]["PROVINCIA"].ToString();
            // The newline puts the company line above the title.
            string sPageHeader = string.Format("{0} \n{1}", sAzienda, sTitolo);

            // Columns are scaled so the report is one page wide.
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
            e.DefaultLogicalPageLayoutInfo.PageHeader = sPageHeader;
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = -1;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;

            // The grid's print engine replaces <#> with the page number.
            e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>";
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;

            e.DefaultLogicalPageLayoutInfo.ClippingOverride = Infragistics.Win.UltraWinGrid.ClippingOverride.Yes;

            // Name given to the print document.
            e.PrintDocument.DocumentName = "Document Name";
        }

        /// <summary>
        /// Unlike the navigator, every row of the table grid gets image 1 when it becomes active.
        /// </summary>
        private void wt_ElencoDati_AfterRowActivate(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (gd.ActiveRow != null)
                gd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Kept for symmetry with the navigator; a single-band table has no child rows to collapse.
        /// </summary>
        private void wt_ElencoDati_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 3;
        }

        private void wt_ElencoDati_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 2;
        }

        /// <summary>
        /// Any row losing activation goes back to image 0.
        /// </summary>
        private void wt_ElencoDati_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid gd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            if (gd.ActiveRow != null) gd.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Builds once, and caches in the editorsValueList field, a list of editors, each stored in
        /// the Tag of an item named for its kind; the layout handlers only look up Date &amp; Time.
        /// The cache means both grids share the same editor instances, and the hidden UltraDropDown
        /// at the end is added to this panel only on the first call.
        /// </summary>
        private Infragistics.Win.ValueList GetEditorsValueList()
        {
            if (editorsValueList != null)
                return editorsValueList;

            Infragistics.Win.EmbeddableEditorBase editor = null;
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings = null;
            Infragistics.Win.ValueList valueList = null;

            // Assigned before anything is added, so the cache check at the top returns this list
            // on every later call.
            editorsValueList = new Infragistics.Win.ValueList();

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            // Add with one argument uses the text as both value and display text; the later
            // Add(editor, name) calls make the editor the value. FindStringExact matches the
            // display text in both cases.
            editorsValueList.ValueListItems.Add("Text Editor").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(Color);
            editor = new Infragistics.Win.ColorPickerEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add("Color").Tag = editor;

            valueList = new Infragistics.Win.ValueList();
            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);

            // The font editor's list holds the name of every installed font family.
            for (int i = 0; i < System.Drawing.FontFamily.Families.Length; i++)
                valueList.ValueListItems.Add(System.Drawing.FontFamily.Families[i].Name);

            settings.ValueList = valueList;
            editor = new Infragistics.Win.FontNameEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add("Font").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(decimal);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            settings.MaskInput = "$ -nn,nnn,nnn.nn";
            editorsValueList.ValueListItems.Add(editor, "Currency").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(double);
            settings.MaskInput = "-nnnnnnnn.nnnn";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Double").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            settings.MaskInput = "-nnnnnnnn";
            editorsValueList.ValueListItems.Add(editor, "Integer").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            settings.MaskInput = @"nnn\.nnn\.nnn\.nnn";
            editorsValueList.ValueListItems.Add(editor, "IPv4 Address").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            settings.MaskInput = "(###) ###-####";
            editorsValueList.ValueListItems.Add(editor, "Phone").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(bool);
            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");
            settings.ValueList = valueList;
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Drop-down Yes/No Options").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(bool);
            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(true, "Yes");
            valueList.ValueListItems.Add(false, "No");
            settings.ValueList = valueList;
            editor = new Infragistics.Win.OptionSetEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Yes/No Option Set").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "True/False Checkbox").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(bool);
            editor = new Infragistics.Win.CheckEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            ((Infragistics.Win.CheckEditor)editor).ThreeState = true;
            editorsValueList.ValueListItems.Add(editor, "True/False/DBNull Checkbox").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(DateTime);
            settings.MaskInput = "mm/dd/yyyy";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Date").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(DateTime);
            settings.MaskInput = "hh:mm:ss tt";
            editor = new Infragistics.Win.EditorWithMask(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Time").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(DateTime);
            // The editor fetched for the alarm date columns: day, month, two-digit year and time
            // with seconds.
            settings.MaskInput = "dd/mm/yy hh:mm:ss";
            editor = new Infragistics.Win.DateTimeEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Date & Time").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(int);
            editor = new Infragistics.Win.UltraWinProgressBar.ProgressBarEditor(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Progress Bar").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            valueList = new Infragistics.Win.ValueList();
            valueList.ValueListItems.Add(0, "Zero");
            valueList.ValueListItems.Add(1, "One");
            valueList.ValueListItems.Add(2, "Two");
            valueList.ValueListItems.Add(3, "Three");
            valueList.ValueListItems.Add(4, "Four");
            valueList.ValueListItems.Add(5, "Five");
            settings.ValueList = valueList;
            settings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Drop-down using ValueList").Tag = editor;

            settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            // Hidden drop-down filled with four Record objects; adding it to this.Controls gives
            // it a parent, and the cache above ensures it is added only once.
            Infragistics.Win.UltraWinGrid.UltraDropDown dropdown = new Infragistics.Win.UltraWinGrid.UltraDropDown();

            dropdown.Visible = false;
            this.Controls.Add(dropdown);
            // Record ids come from a static counter: in a fresh process these four get ids 1 to 4,
            // which serve as ValueMember.
            dropdown.DataSource = new Record[] { new Record("Cust 1"), new Record("Cust 2"), new Record("Cust 3"), new Record("Cust 4") };
            dropdown.ValueMember = "ID";
            dropdown.DisplayMember = "Data";
            dropdown.DisplayLayout.Override.CellAppearance.BackColor = System.Drawing.Color.LightYellow;
            dropdown.DisplayLayout.Override.CellAppearance.BackColor2 = System.Drawing.Color.Yellow;
            dropdown.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            settings.ValueList = dropdown;
            settings.DataType = typeof(int);
            editor = new Infragistics.Win.EditorWithCombo(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            editorsValueList.ValueListItems.Add(editor, "Drop-down using UltraDropDown").Tag = editor;
            
            // Later calls return this same list from the cache check at the top.
            return editorsValueList;
        }

        /// <summary>
        /// Item type for the drop-down built in GetEditorsValueList: ID comes from a static counter
        /// shared by all instances, and Data is the text given to the constructor.
        /// </summary>
        public class Record
        {
            private int id;
            /// <summary>
            /// Static, so ids keep increasing across every Record created in the process.
            /// </summary>
            static private int autoIncId = 0;
            public Record(string data)
            {
                // Pre-increment: the first Record created gets 1.
                this.id = ++autoIncId;
                this.data = data;
            }
            public int ID
            {
                get { return id; }
            }

            private string data;
            public string Data
            {
                get { return data; }
            }

        }
    }
}
