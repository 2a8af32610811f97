/*
 * Loads the history view of an instrument in the background and shows the results. A
 * BackgroundWorker builds the list of monitored quantities, the history and the chart on a
 * separate thread. It reports integer codes through ReportProgress, and
 * wt_lavoratore_ProgressChanged maps each code to a UI update. Each UI-update method re-posts
 * itself with BeginInvoke when it is called off the UI thread. It then binds either the loaded
 * data or a one-row placeholder table holding a localized no-data message. The worker stores its
 * thread in _worker so the cancel label can abort it, and an abort or a failed step sets
 * _bHideAll, which RunWorkerCompleted turns into hiding every view and warning the user.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using System.Threading;

using DBLibrary.Dati;
using System.Drawing.Imaging;
using PrintDocument = System.Drawing.Printing.PrintDocument;


using BLLibrary;
using Infragistics.Win.UltraWinChart;

namespace AlnoTia.pnl
{
    public partial class pnlStrumento_Storico : wt_panel
    {
        /// <summary>
        /// Row selector image indexes used by these handlers are 0 for a plain row, 1 for the
        /// active row, 2 for an expanded row and 3 for a collapsed row.
        /// </summary>
        private void wt_ElencoGrandezze_AfterRowActivate(object sender, EventArgs e)
        {
            if (wt_ElencoGrandezze.ActiveRow != null) wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        private void wt_ElencoGrandezze_AfterRowCollapsed(object sender, RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 3;
        }

        private void wt_ElencoGrandezze_AfterRowExpanded(object sender, RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 2;
        }

        /// <summary>
        /// Only rows of the top band go back to image 0 here, so a child-band row that was
        /// activated keeps image 1 after it loses focus.
        /// </summary>
        private void wt_ElencoGrandezze_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (wt_ElencoGrandezze.ActiveRow != null && wt_ElencoGrandezze.ActiveRow.Band == wt_ElencoGrandezze.DisplayLayout.Bands[0])
            {
                wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }

        private void GrandezzeDatasource()
        {
            // From the worker thread the method queues itself on the UI thread with BeginInvoke
            // and returns at once, so the worker does not wait for the grid to bind.
            if (InvokeRequired)
            {    // this is worker thread            
                //delega per caricare la grid
                GrandezzeDatasourceCbk cbk = new GrandezzeDatasourceCbk(GrandezzeDatasource);
                BeginInvoke(cbk);
                return;
            }
            // An empty GRANDEZZE table is swapped for a one-column, one-row table holding the
            // localized no-data text, so the grid shows a message instead of an empty band.
            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count == 0)
            {
                DataTable dtInfo_none = new DataTable();
                dtInfo_none.Columns.Add("EV_DESCRI", typeof(string));
                dtInfo_none.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                wt_ElencoGrandezze.DataSource = dtInfo_none;
            }
            else
            {
                wt_ElencoGrandezze.DataSource = _dsGrandezze;
            }
            // ReloadData with the recursive flag set makes the grid re-read every row, child bands
            // included, from the source just assigned.
            wt_ElencoGrandezze.Rows.Refresh(RefreshRow.ReloadData, true);
        }

        private void ElencoEventi_Show(bool bShow)
        {
            // Same marshalling as GrandezzeDatasource; bShow is passed with the posted delegate so
            // the UI-thread call repeats the same request.
            if (InvokeRequired)
            {    // this is worker thread            
                //delega per caricare la grid
                ElencoEventi_ShowCbk cbk = new ElencoEventi_ShowCbk(ElencoEventi_Show);
                BeginInvoke(cbk, bShow);
                return;
            }
            // Hiding leaves the current DataSource untouched; only a show request rebinds the
            // grid.
            if (bShow)
            {
                // The placeholder has the single column EV_DESCRI, which is what
                // wt_ElencoEventi_InitializeLayout checks in order to hide the column headers.
                if (_dsInfo.Tables[0].Rows.Count == 0)
                {
                    DataTable dtInfo_none = new DataTable();
                    dtInfo_none.Columns.Add("EV_DESCRI", typeof(string));
                    dtInfo_none.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                    wt_ElencoEventi.DataSource = dtInfo_none;
                }
                else
                {
                    wt_ElencoEventi.DataSource = _dsInfo;
                }
            }
            wt_ElencoEventi.Visible = bShow;
        }

        private void Grafico_DataSource()
        {
            // Binds _dtGrafico to the chart on the UI thread; DataBind is needed so the chart
            // rebuilds from the new source. Code 3 in wt_lavoratore_ProgressChanged calls this
            // before deciding visibility.
            if (InvokeRequired)
            {    // this is worker thread            
                //delega per caricare la grid
                Grafico_DataSourceCbk cbk = new Grafico_DataSourceCbk(Grafico_DataSource);
                BeginInvoke(cbk);
                return;
            }
            wt_Grafico.DataSource = _dtGrafico;
            wt_Grafico.DataBind();
        }

        private void Grafico_Show(bool bShow)
        {
            if (InvokeRequired)
            {    // this is worker thread            
                //delega per caricare la grid
                Grafico_ShowCbk cbk = new Grafico_ShowCbk(Grafico_Show);
                BeginInvoke(cbk, bShow);
                return;
            }
            wt_Grafico.Visible = bShow;
        }

        /// <summary>
        /// Marshalled like the other show methods; hiding only changes Visible and keeps the
        /// current data source.
        /// </summary>
        private void ElencoDati_Show(bool bShow)
        {
            if (InvokeRequired)
            {    // this is worker thread            
                ElencoDati_ShowCbk cbk = new ElencoDati_ShowCbk(ElencoDati_Show);
                BeginInvoke(cbk, bShow);
                return;
            }
            if (bShow)
            {
                // The placeholder is picked only when the dataset holds no tables at all; a
                // dataset whose tables exist but are empty is bound as it is.
                if (_dsDati.Tables.Count == 0)
                {
                    DataTable dtInfo_none = new DataTable();
                    dtInfo_none.Columns.Add("EV_DESCRI", typeof(string));
                    dtInfo_none.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                    wt_ElencoDati.DataSource = dtInfo_none;
                }
                else
                {
                    wt_ElencoDati.DataSource = _dsDati;
                }
            }
            wt_ElencoDati.Visible = bShow;
        }

        /// <summary>
        /// Styles the events grid each time a data source is bound: flat scrollbars with hand
        /// cursors, dark headers with white bold text, gradient cells that look the same whether
        /// normal, selected or active, and transparent row backgrounds. Column setup then depends
        /// on whether real data or the placeholder was bound.
        /// </summary>
        private void wt_ElencoEventi_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            /////////////////////////////////////////////////////////////
            //stile della grglia e scrollbar
            UltraGrid grid = (UltraGrid)sender;
            grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            //Content Area
            e.Layout.Override.RowSelectorWidth = 18;

            // ***** IMPOSTAZIONI HEADER ******
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            // *** IMPOSTAZIONI ROW SELECTOR ***
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            // Alpha level 1 with UseAlphaLevel makes the selector background almost fully
            // transparent, while ImageAlpha keeps the selector image itself opaque.
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
            // Every row starts with image 0; the activate and deactivate handlers of this grid
            // then switch between 1 and 0.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // ***** IMPOSTAZIONI BORDI ******
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Etched;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.Dotted;

            // ***** IMPOSTAZIONI COLORE CELLE (NOT ACTIVE)******
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // ***** IMPOSTAZIONI COLORE CELLE (SELECTED)******
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            // ***** IMPOSTAZIONI COLORE CELLE (ACTIVE)******
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            // ***** IMPOSTAZIONI COLORE SFONDO record ******
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // ***** PERSONALIZZAZIONE ROW SELECTOR ******
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;

            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // More than one column means real event data. The placeholder from ElencoEventi_Show
            // has only EV_DESCRI, so it takes the else branch.
            if (e.Layout.Bands[0].Columns.Count > 1)
            {
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[0].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                e.Layout.Bands[0].Columns["STATO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogStato", "Stato");
                e.Layout.Bands[0].Columns["MAILSEND"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogMail", "Mail");
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                e.Layout.Bands[0].Columns["MAILSEND"].Width = 50;

                // CREO EDITOR PER COLONNA "DATA"
                String keyDateTime = "Date & Time";
                // The DATA editor is found by the display text "Date & Time" in the list from
                // GetEditorsValueList and taken from that item's Tag. If the text is absent, index
                // is -1 and the column gets a null editor, so the grid uses its default one.
                ValueList vl = GetEditorsValueList();
                int index = vl.FindStringExact(keyDateTime);
                EmbeddableEditorBase editor = null;
                if (index >= 0)
                {
                    editor = (EmbeddableEditorBase)(vl.ValueListItems[index].Tag);
                }
                e.Layout.Bands[0].Columns["DATA"].Editor = editor;

                ConfigureUltraDropDown();
            }
            else
            {
                // With the placeholder bound, the lone message column is shown without a header.
                e.Layout.Bands[0].ColHeadersVisible = false;
            }
        }

        /// <summary>
        /// Has no body, so rows keep the band-level appearance set in InitializeLayout.
        /// </summary>
        private void wt_ElencoEventi_InitializeRow(object sender, InitializeRowEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the quantities grid, this resets the selector image for the active row of any
        /// band.
        /// </summary>
        private void wt_ElencoEventi_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //--- ROW SELECTOR --------------------------------------
            UltraGrid wt_ElencoSetup = (UltraGrid)sender;
            if (wt_ElencoSetup.ActiveRow != null)
            {
                wt_ElencoSetup.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }

        private void wt_ElencoEventi_AfterRowActivate(object sender, EventArgs e)
        {
            //--- ROW SELECTOR --------------------------------------
            UltraGrid wt_ElencoSetup = (UltraGrid)sender;
            if (wt_ElencoSetup.ActiveRow != null)
            {
                wt_ElencoSetup.ActiveRow.RowSelectorAppearance.Image = 1;
            }
        }

        /// <summary>
        /// No-op handlers: the events grid does not swap images on expand or collapse.
        /// </summary>
        private void wt_ElencoEventi_AfterRowCollapsed(object sender, RowEventArgs e) { }
        private void wt_ElencoEventi_AfterRowExpanded(object sender, RowEventArgs e) { }

        /// <summary>
        /// Sets Cancel on every call, so any cancellable grid event wired to this handler never
        /// goes ahead.
        /// </summary>
        private void wt_CancelEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void lblRicalcola_Click(object sender, EventArgs e)
        {
            // With the table emptied, LAVORATORE_CaricaGrandezze no longer returns early on its
            // cached rows and rebuilds the list from the database whenever the load reaches it.
            _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear(); //forza il ricalcolo di grandezze e nuovo grafico
            Calcola();
        }

        /// <summary>
        /// Runs on the worker thread and selects the load steps from the integer argument. The
        /// steps run in order, and each later step runs only if the earlier one returned true.
        /// </summary>
        private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The thread is stored so lblEsciElaborazione_Click can abort it. The finally block
            // clears it again, so a finished worker can no longer be aborted.
            _worker = Thread.CurrentThread;
            _bHideAll = false;

            // An argument other than 1, 3 or 4 matches no case and does nothing. Exceptions other
            // than an abort are swallowed without setting _bHideAll, so no warning follows them.
            try
            {
                //------------ CARICA SOLO GRANDEZZE -------------
                switch ((int)e.Argument)
                {
                    case 1:
                        // Only the quantities are loaded here, and a false return is ignored, so
                        // _bHideAll stays false even if the load fails.
                        LAVORATORE_CaricaGrandezze();
                        break;

                    //------------ SOLO GRAFICI ------------
                    case 3:
                        // If the history cannot be loaded the chart step is skipped and every view
                        // is hidden on completion.
                        if (LAVORATORE_CaricaStorico()) LAVORATORE_CaricaGrafico();
                        else _bHideAll = true;
                        break;

                    //------------ CARICAMENTO COMPLETO ------------
                    case 4:
                        // The && short-circuits, so if the quantities fail the history is not
                        // loaded either. Either failure sets _bHideAll.
                        if (LAVORATORE_CaricaGrandezze() && LAVORATORE_CaricaStorico()) LAVORATORE_CaricaGrafico();
                        else _bHideAll = true;
                        break;
                }
            }
            catch (ThreadAbortException x)
            {
                // ResetAbort cancels the pending re-raise of the abort, so DoWork returns normally
                // and RunWorkerCompleted still runs, which then hides every view because of
                // _bHideAll.
                Thread.ResetAbort();
                _bHideAll = true;
            }
            catch { }
            finally { _worker = null; }
        }

        /// <summary>
        /// Turns the codes sent with ReportProgress into UI updates. The UserState carries the
        /// code, and the percentage argument is not read.
        /// </summary>
        private void wt_lavoratore_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            try
            {
                // Codes 30 and 31 both show the events grid, and 20 and 21 both show the data
                // grid; the show methods choose between data and placeholder. Codes 2 and 4 and
                // any unknown code cause no action.
                switch ((int)e.UserState)
                {
                    //------------ Carica griglia COLONNE ------------
                    case 1:
                        GrandezzeDatasource();
                        break;

                    //------------ Carica Eventi ------------
                    case 31:
                        ElencoEventi_Show(true);
                        break;

                    //------------ Griglia eventi: NON ci sono dati ------------
                    case 30:
                        ElencoEventi_Show(true);
                        break;

                    //------------ Carica Dati ------------
                    case 21:
                        ElencoDati_Show(true);
                        break;

                    //------------ Griglia dati: NON ci sono dati ------------
                    case 20:
                        ElencoDati_Show(true);
                        break;

                    //------------ Carica grafico ------------
                    case 3:
                        // Code 3 sets the density labels, rebinds the chart and makes it visible
                        // only if _dtGrafico has at least one row, so an empty result hides the
                        // chart.
                        GestisciDensitàLabel();
                        Grafico_DataSource();
                        Grafico_Show(_dtGrafico.Rows.Count > 0);
                        break;

                    //------------ Grafico: NON ci sono dati ------------
                    case 32:
                        // Code 32 hides the chart without touching its data source.
                        Grafico_Show(false);
                        break;

                    //------------ Applico palette ------------
                    case 5:
                        // Code 5 applies the palette held in _paletta to the chart.
                        wt_Grafico.ColorModel.CustomPalette = _paletta;
                        break;

                    //------------ INIZIO LAVORAZIONE (provvisorio) ------------
                    case 2:
                        break;

                    //------------ FINE LAVORAZIONE (provvisorio) ------------
                    case 4:
                        break;
                }
            }
            catch (ThreadAbortException x)
            {
                // Any exception during an update is swallowed, so a failed step leaves that view
                // as it was; only an abort sets _bHideAll.
                Thread.ResetAbort();
                _bHideAll = true;
            }
            catch { }
            finally { }
        }

        /// <summary>
        /// Runs once the worker finishes, whether it ended normally or by abort.
        /// </summary>
        private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            VisualizzaStep();
            pnlAvanzamentoComandi.Visible = false;

            // _bHideAll is set both by a user abort and by a load step that returned false, and in
            // both cases the same abort warning is shown.
            if (_bHideAll)
            {
                Grafico_Show(false);
                ElencoEventi_Show(false);
                ElencoDati_Show(false);
                MessageBox.Show(MDIMainForm.resourceMan.getString("STORICO_ABORT", "ATTENZIONE: operazione abortita dall'utente, impossibile visualizzare i dati."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The flag is cleared so the next run starts clean, though DoWork also resets it on
            // entry.
            _bHideAll = false;
        }

        private void lblEsciElaborazione_Click(object sender, EventArgs e)
        {
            // The check on _worker skips the abort when the worker thread has not yet stored
            // itself or has already cleared the field in its finally block.
            if (wt_lavoratore.IsBusy && _worker != null)
            {
                wt_info.Text = MDIMainForm.resourceMan.getString("wt_StrumentoStorico_abort", "Annullamento dell'elaborazione in corso. Attendere prego ...");
                wt_info.Visible = true;
                // Thread.Abort raises ThreadAbortException inside the worker. Depending on where
                // the worker is, it is caught either in LAVORATORE_CaricaGrandezze, which returns
                // false, or in DoWork. Either path sets _bHideAll before completion.
                _worker.Abort();
            }
        }

        /// <summary>
        /// Runs on the worker thread and rebuilds the GRANDEZZE table of _dsGrandezze for the
        /// interval from wt_init to wt_end. It returns true on success or on reuse of rows already
        /// loaded, and false on abort or any exception.
        /// </summary>
        private bool LAVORATORE_CaricaGrandezze()
        {
            // Rows already present are reused, so changing only the chart does not query the
            // database again. lblRicalcola_Click empties the table to force a rebuild.
            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0)
            {
                //------------ SE HO GIA CARICATO L'ELENCO GRANDEZZE NON CE BISOGNO DI RICARICARLO -------------
                //------------ SE NON CI SONO DATI IN MODO REATTIVO TORNO COMUNQUE OK TRUE -------------
                return true;
            }

            bool bReturn = true;
            // Invoke is synchronous, so the worker waits until the grid has dropped its binding
            // before the table is cleared and refilled. If an exception skips ReportProgress, the
            // grid stays unbound.
            try
            {
                // The grid is unbound on the UI thread while the table is rebuilt here;
                // ReportProgress(0, 1) binds it again.
                Invoke((MethodInvoker)delegate { wt_ElencoGrandezze.DataSource = null; });
                //---------------------- LOG DATALOGGER -----------------
                if (OnlyDatalogger)
                {
                    // Datalogger branch: the quantities come from the datalogger id
                    // _IDStrumentoSQLite.
                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
                    int nr = 0;
                    DataTable dtElencoGrandezzeSQLite = new DataTable();

                    dtElencoGrandezzeSQLite = _dtDispositivo.DaiGrandezzeMonitorate(_IDStrumentoSQLite, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    // A result with no columns is retried once with the same arguments; a second
                    // empty result just yields no rows.
                    if (dtElencoGrandezzeSQLite.Columns.Count == 0)
                    {
                        dtElencoGrandezzeSQLite = _dtDispositivo.DaiGrandezzeMonitorate(_IDStrumentoSQLite, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    }
                    
                    // Rows are copied only for an SD card source; otherwise the table stays empty
                    // and GrandezzeDatasource shows the no-data placeholder.
                    if (IsSDCard)
                    {
                        DataView dv = new DataView(dtElencoGrandezzeSQLite, "", "", DataViewRowState.CurrentRows);
                        foreach (DataRowView r in dv)
                        {
                            DataRow rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            rNew["IDDISPOSITIVO"] = _IDStrumentoSQLite.ToString();
                            rNew["ID"] = r["ID"];
                            rNew["IDDESCRI"] = r["IDDESCRI"];
                            rNew["DESCRI"] = r["DESCRI"];
                            rNew["TIPO"] = r["TIPO"];
                            rNew["nr"] = rNew["TIPO"].ToString() == "M" ? nr : rNew["TIPO"].ToString() == "A" ? EVENTI_OK + nr : rNew["TIPO"].ToString() == "I" ? 60 + nr : 100 + nr;

                            //valori letti da sqlite
                            rNew["ST_SHOW"] = r["ST_SHOW"] == System.DBNull.Value ? (rNew["TIPO"].ToString() == "M" ? true : false) : Convert.ToBoolean(r["ST_SHOW"]); //NON C'ERA ALCUNA CONFIGURAZIONE MOSTRO SOLO I VALORI FISICI
                            // A null colour defaults to black; otherwise the stored integer is
                            // read as an ARGB value.
                            rNew["ST_COLOR"] = r["ST_COLOR"] == System.DBNull.Value ? Color.Black : Color.FromArgb(Convert.ToInt32(r["ST_COLOR"]));
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                            nr++;
                        }
                    }
                }
                //---------------------- LOG NORMALE -----------------
                else
                {
                    // Normal-log branch: the quantities come from _IDStrumento. gdDefaultLente
                    // stays empty unless a default quantity id is set.
                    Guid gdDefaultLente = Guid.Empty;
                    DataView dvGrandezzeShow = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);
                    // If more than one quantity is currently flagged visible, the default quantity
                    // id is discarded, so no single default is pushed.
                    if (dvGrandezzeShow.Count > 1)
                    {
                        _IDGrandezzaDefault = Guid.Empty;
                    }
                    // The table is cleared before refilling, and nr restarts at 0.
                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
                    int nr = 0;
                    DataTable dtElencoGrandezzeSQLite = new DataTable();

                    Guid gdIDStrumento = _IDStrumento;
                    dtElencoGrandezzeSQLite = _dtDispositivo.DaiGrandezzeMonitorate(gdIDStrumento, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    // Same single retry as the datalogger branch when the result has no columns.
                    if (dtElencoGrandezzeSQLite.Columns.Count == 0)
                    {
                        dtElencoGrandezzeSQLite = _dtDispositivo.DaiGrandezzeMonitorate(gdIDStrumento, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    }

                    //questo valore lo leggo solo
                    if(_IDGrandezzaDefault != Guid.Empty)
                    {
                        // The default quantity id is mapped to its description id, which the rows'
                        // IDDESCRI is compared with below.
                        gdDefaultLente = _dtDispositivo.DaiIDDescri(_IDGrandezzaDefault);
                    }

                    // Rows are copied only when a default description id was resolved or the
                    // source is an SD card; otherwise the table stays empty and the placeholder is
                    // shown.
                    if (gdDefaultLente != Guid.Empty || IsSDCard)
                    {
                        DataView dv = new DataView(dtElencoGrandezzeSQLite, "", "", DataViewRowState.CurrentRows);
                        foreach (DataRowView r in dv)
                        {
                            DataRow rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();
                            rNew["ID"] = r["ID"];
                            rNew["IDDESCRI"] = r["IDDESCRI"];
                            rNew["DESCRI"] = r["DESCRI"];
                            rNew["TIPO"] = r["TIPO"];
                            // nr uses the same offsets as the datalogger branch. When ST_SHOW is
                            // null, only type M rows are shown, and only if no default is set or
                            // the row's IDDESCRI equals it. The Guid cast is evaluated only for M
                            // rows.
                            rNew["nr"] = rNew["TIPO"].ToString() == "M" ? nr : rNew["TIPO"].ToString() == "A" ? EVENTI_OK + nr : rNew["TIPO"].ToString() == "I" ? 60 + nr : 100 + nr;

                            //valori letti da sqlite
                            rNew["ST_SHOW"] = r["ST_SHOW"] == System.DBNull.Value ? (rNew["TIPO"].ToString() == "M" && (gdDefaultLente == Guid.Empty || gdDefaultLente == (Guid)r["IDDESCRI"]) ? true : false) : Convert.ToBoolean(r["ST_SHOW"]);
                            //Default visualizzo gli effettivi - SE MI ARRIVO IL CONFIGURATORE VISUALIZZO SOLO QUELLO
                            rNew["ST_COLOR"] = r["ST_COLOR"] == System.DBNull.Value ? Color.Black : Color.FromArgb(Convert.ToInt32(r["ST_COLOR"]));
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                            nr++;

                            //IL CONFIGURATORE DEVE VENIR FATTO DAL DB NO STRUMENTO PERCHE CI VA SOPRATTUTTO CON IL MAX E MIN
                            //LA DIVERSIFICAZIONE TRA GLI STRUMENTI L'HO SEMPRE CON IL DB IN STRUMENTO.


                            bool bMin = false;
                            bool bMax = false;
                            // Asks whether minimum and maximum series exist for this quantity in
                            // the interval; the two flags are set through ref.
                            _dtDispositivo.DaiMinMax(gdIDStrumento,
                                new Guid(r["IDDESCRI"].ToString()),
                                (DateTime)wt_init.Value,
                                (DateTime)wt_end.Value,
                                ref bMin,
                                ref bMax);
                            // For each flag set, a bound row follows its quantity, but only when
                            // GetInfoBound returns an entry (false asks for the minimum, true for
                            // the maximum). Its description, id, visibility and colour come from
                            // that entry, and a colour of 0 becomes black.
                            if (bMin)
                            {
                                DBLibrary.Dati.dtDispositivo.InfoBound il = _dtDispositivo.GetInfoBound(_IDStrumento, new Guid(r["IDDESCRI"].ToString()), false);
                                if(il != null)
                                {
                                    rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                                    rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();
                                    rNew["IDDESCRI"] = r["IDDESCRI"];
                                    rNew["DESCRI"] = (il == null ? "MIN - " + r["DESCRI"] : il.descri);
                                    rNew["TIPO"] = GRANDEZZA_MIN;
                                    // Bound rows take the plain running nr with no type offset. An
                                    // M row at nr 0 with both bounds gives nr 1 for MIN and 2 for
                                    // MAX, and the next quantity gets 3.
                                    rNew["nr"] = nr;

                                    rNew["ID"] = (il == null ? Guid.Empty : il.id);
                                    rNew["ST_SHOW"] = (il == null ? gdDefaultLente == Guid.Empty : il.show);
                                    rNew["ST_COLOR"] = (il == null || il.color == 0 ? Color.Black : Color.FromArgb(il.color));
                                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                                    nr++;
                                }
                            }
                            if (bMax)
                            {
                                DBLibrary.Dati.dtDispositivo.InfoBound il = _dtDispositivo.GetInfoBound(_IDStrumento, new Guid(r["IDDESCRI"].ToString()), true);
                                if (il != null)
                                {
                                    rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                                    rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();
                                    rNew["IDDESCRI"] = r["IDDESCRI"];
                                    rNew["DESCRI"] = (il == null ? "MAX - " + r["DESCRI"] : il.descri);
                                    rNew["TIPO"] = GRANDEZZA_MAX;
                                    rNew["nr"] = nr;

                                    rNew["ID"] = (il == null ? Guid.Empty : il.id);
                                    rNew["ST_SHOW"] = (il == null ? gdDefaultLente == Guid.Empty : il.show);
                                    rNew["ST_COLOR"] = (il == null || il.color == 0 ? Color.Black : Color.FromArgb(il.color));
                                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                                    nr++;
                                }
                            }
                        }
                    }
                } 
                // Code 1 makes wt_lavoratore_ProgressChanged call GrandezzeDatasource, which
                // rebinds the grid on the UI thread.
                wt_lavoratore.ReportProgress(0, 1); //carica grid
            }
            catch (ThreadAbortException x)
            {
                // After ResetAbort the method returns false instead of ending the thread, so
                // DoWork's case 4 skips the history and sets _bHideAll.
                Thread.ResetAbort();
                bReturn = false;
            }
            catch { bReturn = false; }
            finally { }
            return bReturn;
        }
    }
}
