/*
 * Drives a two-step history analysis for one device. Step 1 lists measured quantities in the
 * GRANDEZZE table of _dsGrandezze, where the user ticks which to show and picks a colour for each.
 * Step 2 runs a background job and fills the chart, events and monitoring tabs. A SettaPanel
 * overload, one per kind of device identifier, rebuilds that table, stores the connection and
 * starting step, localizes labels and sets the default date range; SettaNames then builds the
 * description and export file name. GestioneStep moves _iStep by one, starts wt_lavoratore with a
 * numeric job code and, when going back, lets VisualizzaStep sync the panels and buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using BLLibrary;
using DBLibrary.Connessione;

namespace AlnoTia.pnl
{
    public partial class pnlStrumento_Storico : wt_panel
    {
        #region Proprietà
        /// <summary>
        /// Makes sure the GRANDEZZE table exists with column types that match the current mode; an
        /// existing table is kept unless datalogger mode is on or its key columns are not Guids.
        /// </summary>
        private void CreaStrutturaDati()
        {
            try
            {
                //Rimuovo la tale DATALOGGER Attive
                if (_dsGrandezze.Tables.Contains("GRANDEZZE") == true && (_bOnlyDatalogger || _dsGrandezze.Tables["GRANDEZZE"].Columns["IDDISPOSITIVO"].DataType != typeof(Guid))) { _dsGrandezze.Tables.Remove("GRANDEZZE"); }
                //Nuova struttura dati
                if (_dsGrandezze.Tables.Contains("GRANDEZZE") == false)
                {
                    DataTable dtGrandezze = new DataTable("GRANDEZZE");
                    // Datalogger devices use an Int64 device id and a string descriptor id;
                    // instruments use Guid for both. The ID column below follows the same switch.
                    if (OnlyDatalogger == true)
                    {
                        dtGrandezze.Columns.Add("IDDISPOSITIVO", typeof(System.Int64));
                        dtGrandezze.Columns.Add("IDDESCRI", typeof(System.String));
                    }
                    else
                    {
                        dtGrandezze.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                        dtGrandezze.Columns.Add("IDDESCRI", typeof(Guid));
                    }
                    dtGrandezze.Columns.Add("DESCRI"        , typeof(System.String));
                    dtGrandezze.Columns.Add("TIPO"          , typeof(System.String));
                    // Holds the value chosen through the grid's colour editor; null means no
                    // colour yet, which GestioneStep rejects for any row marked to show.
                    dtGrandezze.Columns.Add("ST_COLOR"      , typeof(System.Object));
                    // Marks the quantities the user wants plotted; GestioneStep filters on it
                    // together with ST_COLOR.
                    dtGrandezze.Columns.Add("ST_SHOW"       , typeof(System.Boolean));
                    dtGrandezze.Columns.Add("ID"            , (OnlyDatalogger == true ? typeof(System.String) : typeof(Guid)));
                    // Kept in the table but hidden in the grid, like the id and TIPO columns.
                    dtGrandezze.Columns.Add("nr"            , typeof(System.Int16));
                    _dsGrandezze.Tables.Add(dtGrandezze);
                }
            }
            catch {}
        }
        
        /// <summary>
        /// Prepares the panel for an instrument identified by Guid. CreaStrutturaDati runs first
        /// because the last line indexes the GRANDEZZE table directly. The name and description are
        /// reset here, so SettaNames must be called afterwards to label the device.
        /// </summary>
        public void SettaPanel(Guid idDispositivo, DBConnection conn, Int32 iStep)
        {
            CreaStrutturaDati();
            this._IDStrumento   = idDispositivo;
            this._conn          = conn;
            // A null connection leaves an empty connection string, and that empty string is still
            // passed on to _dtDispositivo.
            if (conn != null) { this._sConn = conn.connectionString; } else { this._sConn = string.Empty; }
            this._dtDispositivo.ConnectionString = _sConn;
            // Sets the starting step; GestioneStep adds or subtracts one from this value, and
            // VisualizzaStep reads it.
            this._iStep         = iStep;
            this._sFileName     = string.Empty;
            this._sDescriStrumento = string.Empty;
            //LABEL       
            lblInit.Text                            = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
            lblEnd.Text                             = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
            this.wt_Risultati.Tabs[0].Text          = MDIMainForm.resourceMan.getString("Storico_Grafico", "Grafico");
            this.wt_Risultati.Tabs[1].Text          = MDIMainForm.resourceMan.getString("Storico_Eventi", "Eventi");
            this.wt_Risultati.Tabs[2].Text          = MDIMainForm.resourceMan.getString("Storico_Monitoraggio", "Monitoraggio");
            //ToolTip
            UltraToolTipInfo toolTip    = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            this.toolTipPanel.SetUltraToolTip(this.lblExcel, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Data", "Avvia analisi per data");
            this.toolTipPanel.SetUltraToolTip(this.lblRicalcola, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            this.toolTipPanel.SetUltraToolTip(this.lblStampa, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Filtro", "Filtro");
            this.toolTipPanel.SetUltraToolTip(this.lblFiltro, toolTip);
            // The range ends now and starts TNET_DurataStorico days earlier, read from the first
            // config row; for example, a value of 30 gives a start 30 days ago. With no config
            // rows it falls back to 7 days. double.Parse uses the current culture and throws on a
            // non-numeric value.
            this.wt_end.Value           = DateTime.Now;
            if (MDIMainForm._configurazione.TNET_Config.Rows.Count == 0) {  this.wt_init.Value = DateTime.Now.AddDays(-7); }
            else { this.wt_init.Value = DateTime.Now.AddDays(double.Parse(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()) * -1); }
            // Empties the quantities left from a previously shown device, so step 1 starts from an
            // empty list.
            if (this._dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) { this._dsGrandezze.Tables["GRANDEZZE"].Rows.Clear(); }
        }

        /// <summary>Analisi Dati Datalogger</summary>
        public void SettaPanel(System.Int64 idDispositivo, DBConnection conn, Int32 iStep)
        {
            // Same steps as the Guid overload, but the id goes to _IDStrumentoSQLite and
            // _IDStrumento is not touched. The column types come from OnlyDatalogger, not from
            // which overload is called, so OnlyDatalogger has to be set first for the Int64
            // columns to exist.
            CreaStrutturaDati();
            this._IDStrumentoSQLite = idDispositivo;
            this._conn          = conn;
            if (conn != null) { this._sConn = conn.connectionString; } else { this._sConn = string.Empty; }
            this._dtDispositivo.ConnectionString = _sConn;
            this._iStep         = iStep;
            this._sFileName     = string.Empty;
            this._sDescriStrumento = string.Empty;
            //LABEL       
            lblInit.Text                            = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
            lblEnd.Text                             = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
            this.wt_Risultati.Tabs[0].Text          = MDIMainForm.resourceMan.getString("Storico_Grafico", "Grafico");
            this.wt_Risultati.Tabs[1].Text          = MDIMainForm.resourceMan.getString("Storico_Eventi", "Eventi");
            this.wt_Risultati.Tabs[2].Text          = MDIMainForm.resourceMan.getString("Storico_Monitoraggio", "Monitoraggio");
            //ToolTip
            UltraToolTipInfo toolTip    = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            this.toolTipPanel.SetUltraToolTip(this.lblExcel, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Data", "Avvia analisi per data");
            this.toolTipPanel.SetUltraToolTip(this.lblRicalcola, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            this.toolTipPanel.SetUltraToolTip(this.lblStampa, toolTip);
            toolTip                     = new UltraToolTipInfo();
            toolTip.ToolTipText         = MDIMainForm.resourceMan.getString("ToolTip_Filtro", "Filtro");
            this.toolTipPanel.SetUltraToolTip(this.lblFiltro, toolTip);
            this.wt_end.Value           = DateTime.Now;
            // Same date range rule as the other overload: TNET_DurataStorico days back from now,
            // or 7 days with no config rows.
            if (MDIMainForm._configurazione.TNET_Config.Rows.Count == 0) { this.wt_init.Value = DateTime.Now.AddDays(-7); }
            else { this.wt_init.Value = DateTime.Now.AddDays(double.Parse(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()) * -1); }
            if (this._dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) { this._dsGrandezze.Tables["GRANDEZZE"].Rows.Clear(); }
        }
        
        /// <summary>
        /// Builds two strings from the device data: _sDescriStrumento for display and _sFileName
        /// for export. For example, sDescri "Cella" with sSN "123" gives the file name
        /// "Cella_SR123". With no serial number and sAddress "5", it gives "Cella_ADD5".
        /// </summary>
        public void SettaNames(String sDescri, String sAddress, String sNode, String sCOM, String sSN)
        {
            _sFileName = sDescri;
            _sDescriStrumento = sDescri;
            //Calcolo info a seconda del tipo protocollo
            if (!string.IsNullOrEmpty(sSN))
            {
                _sDescriStrumento += " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + sSN;
                _sFileName += "_SR" + sSN;
            }
            else
            {
                // The node label starts the description text; the port (sCOM) and address follow
                // it, each with its own localized label.
                String sLabel = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo", "nodo...") + ": " + sNode;//Seriale e modbus
                _sDescriStrumento += " - " + sLabel
                    + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta", "serie...") + ": " + sCOM
                    + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo", "serie...") + ": " + sAddress;
                // Only the address goes into the file name; the node and port appear only in the
                // description.
                _sFileName += "_ADD" + sAddress;
            }
        }

        /// <summary>
        /// Moves the wizard one step forward or back. While on step 1, in either direction, it
        /// first counts through a DataView the rows with ST_SHOW true and ST_COLOR null. If there
        /// are any, it shows a message and returns with _iStep unchanged.
        /// </summary>
        private void GestioneStep(Boolean bAvanti)
        {
            if (_iStep == 1 && (new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW=true AND ST_COLOR is null", "", DataViewRowState.CurrentRows)).Count > 0)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_ColoriIncoerenti", "Per ogni grandezza selezionata occorre indicare un colore!"));
                return;
            }
            // For example, going forward from 1 gives 2, and going back from 2 gives 1. A value
            // outside 1 and 2 matches no case below, so only the number changes.
            _iStep += (bAvanti == true ? 1 : -1);
            switch (_iStep)
            {
                case 1:
                    // The list reload (job code 1) runs only when arriving forward at step 1;
                    // coming back from step 2 keeps the rows and colours already chosen.
                    if (bAvanti == true)
                    {
                        wt_info.Text        = string.Empty;
                        wt_info.Visible     = false;
                        this.pnlAvanzamentoComandi.Visible = true;
                        this.pnlAvanzamentoComandi.Refresh();
                        wt_lavoratore.RunWorkerAsync(1);
                    }
                    // On step 1 only the save icon is offered; print, Excel and filter belong to
                    // the results step.
                    this.pnlStep1.Dock  = DockStyle.Fill;
                    lblStampa.Visible   = false;
                    lblExcel.Visible    = false;
                    lblFiltro.Visible   = false;
                    lblSave.Visible     = true;
                    break;
                case 2:
                    // Commits any cell edit still open in the quantities grid into the GRANDEZZE
                    // rows, so the job started below sees the last ticked box or chosen colour.
                    wt_ElencoGrandezze.UpdateData();
                    wt_info.Text = string.Empty;
                    wt_info.Visible = false;
                    pnlAvanzamentoComandi.Visible = true;
                    pnlAvanzamentoComandi.Refresh();
                    // Job code 3 is started for the results step. BackgroundWorker.RunWorkerAsync
                    // throws InvalidOperationException if the worker is still running.
                    wt_lavoratore.RunWorkerAsync(3);
                    this.pnlStep2.Dock = DockStyle.Fill;
                    lblStampa.Visible = true;
                    lblExcel.Visible  = (wt_Risultati.SelectedTab.Index != 0);
                    // The filter icon is shown only when the selected results tab has the key
                    // "Dati".
                    lblFiltro.Visible = (wt_Risultati.SelectedTab.Key == "Dati");
                    lblSave.Visible   = false;
                    break;
            }
            // Only the backward move updates panel visibility and buttons here; a forward move
            // leaves them as they were in this method.
            if (!bAvanti) { VisualizzaStep(); }
        }
        #endregion

        #region Metodi
        /// <summary>
        /// Styles the quantities grid and sets it up for editing. Rows can be edited but not added
        /// or deleted, the id columns are hidden, and ST_COLOR gets a colour drop-down.
        /// </summary>
        private void wt_elencoGrandezze_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
        {
            //Gestione visuale
            UltraGrid theUltraGrid = (UltraGrid)sender;
            theUltraGrid.UseOsThemes = DefaultableBoolean.False;
            theUltraGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            theUltraGrid.UseFlatMode = DefaultableBoolean.False;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            theUltraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
            //Configurazione griglia
            e.Layout.Override.RowSelectorWidth      = 18;
            // Both gradient colours are the same, so the headers get a flat dark fill with bold
            // white text.
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor  = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold  = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor  = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            // An alpha level of 1 with UseAlphaLevel makes the row selector background almost
            // fully transparent.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel          = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha      = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image               = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha          = Alpha.Opaque;
            e.Layout.Bands[0].Override.RowSpacingBefore                 = 5;
            e.Layout.Bands[0].Override.CellSpacing                      = 2;
            e.Layout.Bands[0].Override.CellPadding                      = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition                    = LabelPosition.LabelOnly;
            e.Layout.Bands[0].RowLayoutLabelStyle                       = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell                  = UIElementBorderStyle.Dotted;
            e.Layout.Bands[0].Override.BorderStyleRow                   = UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor         = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2        = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel        = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha    = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor         = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
            // The selected cell and active row reuse the normal cell gradient; only the bold font
            // tells them apart from other rows.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor         = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2        = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel        = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha    = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor         = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor         = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2        = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel        = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha    = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor         = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.RowAppearance.BackColor              = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor            = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor      = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor    = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderStyle                        = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor         = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha    = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor       = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;
            //Read Only
            wt_ElencoGrandezze.DisplayLayout.Override.AllowUpdate   = DefaultableBoolean.True;
            wt_ElencoGrandezze.DisplayLayout.Override.AllowAddNew   = AllowAddNew.No;
            wt_ElencoGrandezze.DisplayLayout.Override.AllowDelete   = DefaultableBoolean.False;
            wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowUpdate  = DefaultableBoolean.True;
            wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowAddNew  = AllowAddNew.No;
            wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowDelete  = DefaultableBoolean.False;
            wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.ButtonStyle  = UIElementButtonStyle.FlatBorderless;
            // The named columns exist only when the grid is bound to the GRANDEZZE table; with one
            // column or none, the column headers are just hidden.
            if (e.Layout.Bands[0].Columns.Count > 1)
            {
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden   = true;
                e.Layout.Bands[0].Columns["ID"].Hidden              = true;
                e.Layout.Bands[0].Columns["IDDESCRI"].Hidden        = true;
                e.Layout.Bands[0].Columns["TIPO"].Hidden            = true;
                e.Layout.Bands[0].Columns["nr"].Hidden              = true;
                //Recupero editor colori
                String strEditor = "Color";
                // The editor is found by exact text "Color" in the list returned by
                // GetEditorsValueList and taken from that item's Tag. If the text is not found,
                // the column's Editor is set to null.
                ValueList objVL  = GetEditorsValueList();
                Int32 index      = objVL.FindStringExact(strEditor);
                EmbeddableEditorBase objEditor = null;
                if (index >= 0) { objEditor = (EmbeddableEditorBase)objVL.ValueListItems[index].Tag; }
                e.Layout.Bands[0].Columns["ST_COLOR"].Editor            = objEditor;
                e.Layout.Bands[0].Columns["ST_COLOR"].Style             = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                e.Layout.Bands[0].Columns["ST_COLOR"].Width             = 80;
                // The drop-down button appears only on the active row, which keeps the colour
                // column plain elsewhere.
                e.Layout.Bands[0].Columns["ST_COLOR"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnRowActivate;
                e.Layout.Bands[0].Columns["ST_COLOR"].MaskDisplayMode   = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
                e.Layout.Bands[0].Columns["ST_COLOR"].MaskDataMode      = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
                //Descrizione colonne
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption      = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
                e.Layout.Bands[0].Columns["ST_COLOR"].Header.Caption    = MDIMainForm.resourceMan.getString("pnlStorico_Colore", "Strumento");
                e.Layout.Bands[0].Columns["ST_SHOW"].Header.Caption     = MDIMainForm.resourceMan.getString("pnlStorico_Visualizza", "Strumento");
            }
            else { wt_ElencoGrandezze.DisplayLayout.Bands[0].ColHeadersVisible = false; }
        }

        /// <summary>
        /// Shows the panel for the current step and enables Prev only above step 1 and Next only
        /// below step 2. For example, on step 2 Prev is enabled and Next is disabled. A step
        /// outside 1 and 2 hides both panels.
        /// </summary>
        private void VisualizzaStep() {
            this.pnlStep1.Visible = (this._iStep == 1);
            this.pnlStep2.Visible = (this._iStep == 2);
            this.wt_btnPrec.Enabled = (this._iStep > 1);
            this.wt_btnNext.Enabled = (this._iStep < 2);
        }

        /// <summary>
        /// Both buttons go through GestioneStep, so the colour check and job start apply to clicks
        /// as well.
        /// </summary>
        private void btnNext_Click(Object sender, System.EventArgs e) { GestioneStep(true); }
        private void btnPrev_Click(Object sender, System.EventArgs e) { GestioneStep(false); }

        /// <summary>
        /// Builds a lookup from event and status codes to localized text and binds it as the value
        /// list of the STATO column in the events grid. The grid keeps the stored code and shows
        /// the matching DESCRI. Codes are strings, letters for events and numbers for states, so
        /// STATO values must equal these strings exactly to get a description.
        /// </summary>
        private void ConfigureUltraDropDown()
        {
            try
            {
                //Lista Stati Analisi Eventi
                DataTable _dtEventi = new DataTable();
                _dtEventi.Columns.Add("ID", typeof(System.String));
                _dtEventi.Columns.Add("DESCRI", typeof(System.String));
                DataRow drNew = _dtEventi.NewRow();
                drNew["ID"] = "A"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_A", "Allarme"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "I"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_I", "Inizio Monitoraggio"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "F"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_F", "Fine Monitoraggio"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "IM"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "FM"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "S"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_S", "Inizio No Link"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "E"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_E", "Fine No Link"); _dtEventi.Rows.Add(drNew);
                //Stati standard
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "0"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_0", "Disattivo"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "1"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_1", "No Link"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "2"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_2", "Standby"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "3"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_3", "Defrost"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "4"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_4", "Err. porta seriale"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "12"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_12", "Err. sonda"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "11"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_11", "Err. sonda aperta"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "10"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_10", "Stato normale"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "21"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_21", "Allarme minima"); _dtEventi.Rows.Add(drNew);
                drNew = _dtEventi.NewRow();
                drNew["ID"] = "22"; drNew["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_22", "Allarme massima"); _dtEventi.Rows.Add(drNew);
                //Bounding sui filtri
                this.wt_grdStati.DataSource = _dtEventi;
                this.wt_grdStati.DisplayLayout.Bands[0].HeaderVisible = false;
                this.wt_grdStati.ValueMember = "ID";
                this.wt_grdStati.DisplayMember = "DESCRI";
                this.wt_ElencoEventi.DisplayLayout.Bands[0].Columns["STATO"].ValueList = this.wt_grdStati;
            }
            catch (Exception ex)
            {
                String sMessage = ex.Message;
            }
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Write-only. Changing the instrument id clears the description and file name, so
        /// SettaNames has to run again; the GRANDEZZE rows are left as they are.
        /// </summary>
        public Guid IDDispositivo { set { _IDStrumento = value; _sFileName = string.Empty; _sDescriStrumento = string.Empty; } }
        /// <summary>
        /// Setting this rebuilds the table structure. Setting it to true always drops the existing
        /// table and its rows.
        /// </summary>
        public Boolean OnlyDatalogger { get { return _bOnlyDatalogger; } set { _bOnlyDatalogger = value; CreaStrutturaDati(); } }
        public Int64 IDDispositivoDL { set { _IDStrumentoSQLite = value; _sFileName = string.Empty; _sDescriStrumento = string.Empty; } }
        /// <summary>
        /// Applies the same null handling as SettaPanel: a null connection gives an empty
        /// connection string for _dtDispositivo.
        /// </summary>
        public DBConnection Connessione { get { return _conn; } set { _conn = value; if (value != null) { _sConn = value.connectionString; } else { _sConn = string.Empty; } this._dtDispositivo.ConnectionString = _sConn; } }
        public Boolean IsSDCard { get { return _bIsSDCard; } set { _bIsSDCard = value; } }
        /// <summary>
        /// Changing the default quantity empties the GRANDEZZE rows, so the list is loaded again.
        /// </summary>
        public Guid DefaultVar { get { return _IDGrandezzaDefault; } set { _IDGrandezzaDefault = value; if (_dsGrandezze.Tables.Contains("GRANDEZZE") == true && _dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) { _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear(); } } }
        #endregion

        #region Metodi
        /// <summary>
        /// Hides both step panels without changing _iStep; VisualizzaStep makes the right one
        /// visible again.
        /// </summary>
        public void HideStep() { this.pnlStep1.Visible = this.pnlStep2.Visible = false; }

        /// <summary>
        /// Reruns the analysis with job code 4, but only while the worker is idle; a call during a
        /// running job does nothing. The save icon follows step 1 and the print icon follows step
        /// 2.
        /// </summary>
        public void Calcola() {
            if (this.wt_lavoratore.IsBusy == false)
            {
                HideStep();
                this.lblSave.Visible = (this._iStep == 1); 
                this.lblStampa.Visible    = (this._iStep == 2);
                this.wt_info.Text          = string.Empty;
                this.wt_info.Visible       = false;
                this.pnlAvanzamentoComandi.Visible = true;
                this.pnlAvanzamentoComandi.Refresh();
                this.wt_lavoratore.RunWorkerAsync(4);
            }
        }
        #endregion
    }
}
