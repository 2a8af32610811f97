/*
 * Loads on a BackgroundWorker the quantities that the selected instrument or datalogger recorded
 * between wt_init and wt_end, together with their MIN/MAX bound rows, into the GRANDEZZE table,
 * then shows the results in the quantities grid, event list, data list and chart. DoWork runs the
 * loading steps chosen by its integer argument. Each step sends a numeric code through
 * ReportProgress, and ProgressChanged turns that code into one UI update. Every UI method re-posts
 * itself with BeginInvoke when called off the UI thread. The flags _bAbort and _bHideAll are
 * shared by the worker and the UI, and in RunWorkerCompleted they decide whether every view is
 * hidden with a warning.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;

using TreeAppearance = Infragistics.Win.UltraWinTree.Appearance;
using HeaderBase = Infragistics.Win.UltraWinGrid.HeaderBase;

using DBLibrary.Dati;


namespace AlnoTia.pnl
{
    public partial class pnlStrumento_Storico : wt_panel
    {
        /// <summary>
        /// Row selector images are indexes: 0 marks a plain row, 1 the active row in the event
        /// list, and 2 an expanded row in the quantities grid.
        /// </summary>
        private void wt_ElencoGrandezze_AfterRowExpanded(object sender, RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 2;
        }

        private void wt_ElencoGrandezze_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            // Only top-band rows get their selector image reset when they lose activation, so an
            // expanded top-band row goes back from image 2 to 0, while child-band rows keep
            // theirs.
            if (wt_ElencoGrandezze.ActiveRow != null && wt_ElencoGrandezze.ActiveRow.Band == wt_ElencoGrandezze.DisplayLayout.Bands[0])
            {
                wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }

        // ======================================

        private delegate void GrandezzeDatasourceCbk();
        /// <summary>
        /// Binds the quantities grid to _dsGrandezze once the worker has filled it. The worker
        /// thread reaches this through ProgressChanged code 1. If the call still arrives on another
        /// thread, it queues itself on the UI thread and returns at once, so the caller never waits
        /// for the binding.
        /// </summary>
        private void GrandezzeDatasource()
        {
            if (this.InvokeRequired)
            {
                GrandezzeDatasourceCbk d = new GrandezzeDatasourceCbk(GrandezzeDatasource);
                this.BeginInvoke(d);
                return;
            }

            // With no quantity rows, a one-column table holding a single localized message is
            // bound instead. The grid then shows that text rather than an empty band, and because
            // it has only one column, InitializeLayout hides its headers.
            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count == 0)
            {
                DataTable dtMsg = new DataTable();
                dtMsg.Columns.Add("EV_DESCRI", typeof(string));
                dtMsg.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                wt_ElencoGrandezze.DataSource = dtMsg;
            }
            else
            {
                wt_ElencoGrandezze.DataSource = _dsGrandezze;
            }
            // Reloads the rows from the newly bound source, so rows appear even when the same
            // DataSet object is bound again after being refilled.
            wt_ElencoGrandezze.Rows.Refresh(RefreshRow.ReloadData, true);
        }

        private delegate void ElencoEventi_ShowCbk(bool bShow);
        /// <summary>
        /// Fills and shows or hides the event list. With bShow false it only hides the grid and
        /// leaves the current binding in place, which is how RunWorkerCompleted clears the view
        /// after a failure.
        /// </summary>
        private void ElencoEventi_Show(bool bShow)
        {
            if (this.InvokeRequired)
            {
                ElencoEventi_ShowCbk d = new ElencoEventi_ShowCbk(ElencoEventi_Show);
                this.BeginInvoke(d, new object[] { bShow });
                return;
            }

            if (bShow)
            {
                // Reads the first table of _dsInfo, so _dsInfo must hold at least one table here.
                // No events in that table means the message placeholder is bound instead.
                if (_dsInfo.Tables[0].Rows.Count == 0)
                {
                    DataTable dtMsg = new DataTable();
                    dtMsg.Columns.Add("EV_DESCRI", typeof(string));
                    dtMsg.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                    wt_ElencoEventi.DataSource = dtMsg;
                }
                else
                {
                    wt_ElencoEventi.DataSource = _dsInfo;
                }
            }
            wt_ElencoEventi.Visible = bShow;
        }

        private delegate void Grafico_DataSourceCbk();
        /// <summary>
        /// Hands _dtGrafico to the chart and rebinds it. It runs on the UI thread after the worker
        /// has filled the table, and ProgressChanged code 3 calls it right before the chart
        /// visibility is decided.
        /// </summary>
        private void Grafico_DataSource()
        {
            if (this.InvokeRequired)
            {
                Grafico_DataSourceCbk d = new Grafico_DataSourceCbk(Grafico_DataSource);
                this.BeginInvoke(d);
                return;
            }

            wt_Grafico.DataSource = _dtGrafico;
            wt_Grafico.DataBind();
        }

        private delegate void Grafico_ShowCbk(bool bShow);
        /// <summary>
        /// Only toggles chart visibility. ProgressChanged passes true only when _dtGrafico has
        /// rows, and RunWorkerCompleted passes false after an abort or failure.
        /// </summary>
        private void Grafico_Show(bool bShow)
        {
            if (this.InvokeRequired)
            {
                Grafico_ShowCbk d = new Grafico_ShowCbk(Grafico_Show);
                this.BeginInvoke(d, new object[] { bShow });
                return;
            }

            wt_Grafico.Visible = bShow;
        }

        private delegate void ElencoDati_ShowCbk(bool bShow);
        private void ElencoDati_Show(bool bShow)
        {
            if (this.InvokeRequired)
            {
                ElencoDati_ShowCbk d = new ElencoDati_ShowCbk(ElencoDati_Show);
                this.BeginInvoke(d, new object[] { bShow });
                return;
            }

            if (bShow)
            {
                // This test is on the number of tables, not rows. A _dsDati holding an empty table
                // is bound as it is, and the placeholder appears only when no table was produced
                // at all.
                if (_dsDati.Tables.Count == 0)
                {
                    DataTable dtMsg = new DataTable();
                    dtMsg.Columns.Add("EV_DESCRI", typeof(string));
                    dtMsg.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                    wt_ElencoDati.DataSource = dtMsg;
                }
                else
                {
                    wt_ElencoDati.DataSource = _dsDati;
                }
            }
            wt_ElencoDati.Visible = bShow;
        }

        // -----------------------------------

        private void wt_ElencoEventi_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The grid comes from sender, so the same layout code works for any grid whose
            // InitializeLayout is wired here.
            UltraGrid grid = (UltraGrid)sender;

            grid.UseOsThemes = DefaultableBoolean.False;

            grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            grid.UseFlatMode = DefaultableBoolean.False;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;


            // The header rows use a dark solid colour with bold white text. Cells get a vertical
            // grey gradient with raised borders, while rows stay transparent, so with
            // RowSpacingBefore 5 and CellSpacing 2 the gaps show between cells. Selected and
            // active cells keep the plain cell colours and only turn bold.
            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;

            //cromature strass
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            // Every row starts with selector image 0. AfterRowActivate and BeforeRowDeactivate
            // then switch the active row between 1 and 0.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;


            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // More than one column means real event data is bound. The single-column message
            // placeholder takes the else branch and hides its headers. The real source must
            // therefore contain the IDDISPOSITIVO, DATA, STATO, MAILSEND and DESCRI columns.
            if (e.Layout.Bands[0].Columns.Count > 1)
            {
                e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
                e.Layout.Bands[0].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData", "Data");
                e.Layout.Bands[0].Columns["STATO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogStato", "Stato");
                e.Layout.Bands[0].Columns["MAILSEND"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogMail", "Mail");
                e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo", "Descrizione");
                e.Layout.Bands[0].Columns["MAILSEND"].Width = 50;

                // date time editor
                string s = "Date & Time";
                // The date/time editor is looked up by its display text in the editors value list.
                // If "Date & Time" isn't found, the index is negative and the DATA column gets a
                // null editor.
                ValueList list = GetEditorsValueList();
                int i = list.FindStringExact(s);
                EmbeddableEditorBase dateTimeEditor = null;
                if (i >= 0)
                {
                    dateTimeEditor = (EmbeddableEditorBase)list.ValueListItems[i].Tag;
                }
                e.Layout.Bands[0].Columns["DATA"].Editor = dateTimeEditor;

                ConfigureUltraDropDown();
            }
            else
            {
                e.Layout.Bands[0].ColHeadersVisible = false;
            }
        }

        private void wt_ElencoEventi_InitializeRow(object sender, InitializeRowEventArgs e)
        {
        }

        private void wt_ElencoEventi_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            // Resets the outgoing active row to image 0 before another row becomes active.
            // Together with AfterRowActivate, this keeps at most one row showing image 1.
            UltraGrid wt = (UltraGrid)sender;
            if (wt.ActiveRow != null)
            {
                wt.ActiveRow.RowSelectorAppearance.Image = 0;
            }
        }

        private void wt_ElencoEventi_AfterRowActivate(object sender, EventArgs e)
        {
            UltraGrid wt = (UltraGrid)sender;
            if (wt.ActiveRow != null)
            {
                wt.ActiveRow.RowSelectorAppearance.Image = 1;
            }
        }

        private void wt_ElencoEventi_AfterRowCollapsed(object sender, RowEventArgs e)
        {
        }
        
        private void wt_ElencoEventi_AfterRowExpanded(object sender, RowEventArgs e)
        {
        }

        //--------------------------------------------------

        private void wt_CancelEditMode(object sender, CancelEventArgs e)
        {
            // Cancels every cancellable event wired to it, so the action that the event comes
            // before is blocked every time, with no checks.
            e.Cancel = true;
        }

        private void lblRicalcola_Click(object sender, EventArgs e)
        {
            // Clearing the rows first matters because LAVORATORE_CaricaGrandezze returns at once
            // when GRANDEZZE already has rows. Without this, Calcola would reuse the cached
            // quantities instead of querying the period again.
            _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
            Calcola();
        }

        // ------------------

        private void wt_lavoratore_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both flags are reset at the start of each run, so an abort left over from the
            // previous run can't stop this one. Any abort request that arrives before this line is
            // lost.
            _bAbort = false;
            _bHideAll = false;
            try
            {
                // Argument 1 loads only the quantities. Argument 3 loads the history and then the
                // chart. Argument 4 loads the quantities, then the history, then the chart. Any
                // other value does nothing. The argument must be a boxed int, otherwise the cast
                // throws and the bare catch below swallows it.
                switch ((int)e.Argument)
                {
                    case 1:
                        if (!LAVORATORE_CaricaGrandezze())
                            _bHideAll = true;
                        break;
                    case 3:
                        // The chart is built only when the history step succeeds and no abort
                        // arrived meanwhile. Anything else marks every view for hiding in
                        // RunWorkerCompleted.
                        if ((LAVORATORE_CaricaStorico()) && (!_bAbort))
                            LAVORATORE_CaricaGrafico();
                        else
                            _bHideAll = true;
                        break;
                    case 4:
                        // The && short-circuits: if loading the quantities fails or is aborted,
                        // the history is never loaded and everything is hidden.
                        if ((LAVORATORE_CaricaGrandezze()) && (LAVORATORE_CaricaStorico()) && (!_bAbort))
                            LAVORATORE_CaricaGrafico();
                        else
                            _bHideAll = true;
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                // ResetAbort cancels the pending thread abort so the worker can finish normally
                // and raise RunWorkerCompleted, which then hides the views because _bHideAll is
                // set.
                Thread.ResetAbort();
                _bHideAll = true;
            }
            catch { }
            // Other exceptions are swallowed without setting _bHideAll, so after such a failure
            // only an abort request makes RunWorkerCompleted hide the views. For argument 1, a
            // failed or aborted load already sets _bHideAll through the loader's return value.
            if (!_bHideAll)
                _bHideAll = _bAbort;
        }

        private void wt_lavoratore_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Once an abort is requested, later progress codes are dropped, so a partially
                // filled table is never bound. This includes the code 1 that
                // LAVORATORE_CaricaGrandezze still sends after breaking out of its loop.
                if (_bAbort)
                    return;

                // The user state is the code passed to ReportProgress. Code 1 means quantities are
                // ready. EVENTI_OK and EVENTI_OK+1 show the event list, and 20 and 21 show the
                // data list. Code 3 binds the chart and shows it only if it has rows. EVENTI_OK+2
                // hides the chart, and 5 applies the chart palette. The case labels must all stay
                // distinct constants.
                switch ((int)e.UserState)
                {
                    case 1:
                        GrandezzeDatasource();
                        break;

                    case EVENTI_OK + 1:
                        ElencoEventi_Show(true);
                        break;
                    case EVENTI_OK:
                        ElencoEventi_Show(true);
                        break;

                    case 20 + 1:
                        ElencoDati_Show(true);
                        break;
                    case 20:
                        ElencoDati_Show(true);
                        break;

                    case 3:
                        GestisciDensitàLabel();
                        Grafico_DataSource();
                        Grafico_Show(_dtGrafico.Rows.Count > 0);
                        break;

                    case EVENTI_OK + 2:
                        Grafico_Show(false);
                        break;

                    case 5:
                        // The palette is assigned here rather than on the worker so that the chart
                        // is only touched on the UI thread.
                        wt_Grafico.ColorModel.CustomPalette = _paletta;
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                _bHideAll = true;
            }
            catch { }
            // Copies a pending abort into _bHideAll, just as at the end of DoWork, so an abort
            // requested while an update was running still hides the views at completion.
            if (!_bHideAll)
                _bHideAll = _bAbort;
        }

        private void wt_lavoratore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork ends, either normally, by failure or by abort.
            // The progress panel is always hidden, and _bHideAll decides whether all three views
            // are hidden with the abort warning.
            VisualizzaStep();
            pnlAvanzamentoComandi.Visible = false;
            if (_bHideAll)
            {
                Grafico_Show(false);
                ElencoEventi_Show(false);
                ElencoDati_Show(false);
                MessageBox.Show(MDIMainForm.resourceMan.getString("STORICO_ABORT", "ATTENZIONE: operazione abortita dall'utente, impossibile visualizzare i dati."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Cleared here so the next run starts without a leftover hide request.
            _bHideAll = false;
        }

        private void lblEsciElaborazione_Click(object sender, EventArgs e)
        {
            // The abort only raises _bAbort, and the worker notices it at its next check: between
            // steps, before a retry, or at the top of each loop iteration. That is why a "please
            // wait" message appears until RunWorkerCompleted runs. Clicking while the worker is
            // idle does nothing.
            if (wt_lavoratore.IsBusy)
            {
                wt_info.Text = MDIMainForm.resourceMan.getString("wt_StrumentoStorico_abort", "Annullamento dell'elaborazione in corso. Attendere prego ...");
                wt_info.Visible = true;
                _bAbort = true;
            }
        }

        // ------------------

        private bool LAVORATORE_CaricaGrandezze()
        {
            // Existing rows are treated as a cache: the method reports success without querying or
            // sending progress again. lblRicalcola_Click empties the table to force a reload.
            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0)
            {
                return true;
            }

            bool bOK = true;
            try
            {
                if (OnlyDatalogger)
                {
                    // ---------------------
                    // Datalogger
                    // ---------------------

                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();

                    int Righe = 0;
                    DataTable dt = new DataTable();
                    // If the first query returns a table with no columns, it is repeated once,
                    // unless an abort has arrived. A second empty result simply adds no rows.
                    dt = _dtDispositivo.DaiGrandezzeMonitorate(_IDStrumentoSQLite, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    if ((dt.Columns.Count == 0) && (!_bAbort))
                        dt = _dtDispositivo.DaiGrandezzeMonitorate(_IDStrumentoSQLite, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);

                    // In the datalogger branch, rows are copied only when IsSDCard holds.
                    // Otherwise GRANDEZZE stays empty and the grid shows the message placeholder.
                    if (IsSDCard)///tutto quello che arriva è Datalogger
                    {
                        foreach (DataRowView r in new DataView(dt))
                        {
                            if (_bAbort)
                                break;

                            DataRow rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            {
                                rNew["IDDISPOSITIVO"] = _IDStrumentoSQLite.ToString();

                                rNew["ID"] = r["ID"];/// metto il dato per non perderlo nel caso di caricamento campi; ma <> dal botton
                                rNew["IDDESCRI"] = r["IDDESCRI"];
                                rNew["DESCRI"] = r["DESCRI"];
                                rNew["TIPO"] = r["TIPO"];

                                ///segnalazioni per ultimo STRUMENTO SELEZIONATO E VISUALIZZATO (UNO per volta!!)
                                rNew["nr"] = (rNew["TIPO"].ToString() == "M" ? Righe : (rNew["TIPO"].ToString() == "A" ? (EVENTI_OK + Righe) : (rNew["TIPO"].ToString() == "I" ? (60 + Righe) : (100 + Righe))));
                                // A missing ST_SHOW makes only M-type quantities visible by
                                // default. A missing ST_COLOR falls back to black, and a stored
                                // value is read as a packed ARGB integer.
                                rNew["ST_SHOW"] = r["ST_SHOW"] == DBNull.Value ? rNew["TIPO"].ToString() == "M" : Convert.ToBoolean(r["ST_SHOW"]);
                                rNew["ST_COLOR"] = r["ST_COLOR"] == DBNull.Value ? Color.Black : Color.FromArgb(Convert.ToInt32(r["ST_COLOR"]));
                            }
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                            Righe++;
                        }
                    }

                    // ---------------------
                }
                else
                {
                    // ---------------------
                    // w>Strumenti
                    // ---------------------
                    /// ricavo unica grandezza selezionata se ne esiste
                    Guid IDGrandezzaSelezionata = Guid.Empty;
                    DataView viewSTshow = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);
                    if (viewSTshow.Count > 1)
                        _IDGrandezzaDefault = Guid.Empty;


                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();

                    int Righe = 0;
                    DataTable dt = new DataTable();
                    Guid IDStrumento = _IDStrumento;
                    // The instrument branch queries by _IDStrumento rather than by the datalogger
                    // id, with the same single retry when the result has no columns.
                    dt = _dtDispositivo.DaiGrandezzeMonitorate(IDStrumento, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    if ((dt.Columns.Count == 0) && (!_bAbort))
                        dt = _dtDispositivo.DaiGrandezzeMonitorate(IDStrumento, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);

                    // A default quantity is turned into the matching description id with
                    // DaiIDDescri, and that id becomes the single quantity selected for display.
                    // The lookup is skipped once an abort is requested.
                    if (_IDGrandezzaDefault != Guid.Empty && !_bAbort)
                        IDGrandezzaSelezionata = _dtDispositivo.DaiIDDescri(_IDGrandezzaDefault);

                    // Rows are copied only when a quantity is selected or the source is an SD
                    // card. With neither, GRANDEZZE stays empty and the placeholder is shown.
                    if (IDGrandezzaSelezionata != Guid.Empty || IsSDCard)
                        foreach (DataRowView r in new DataView(dt))
                        {
                            if (_bAbort)
                                break;

                            DataRow rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            // MISURE-ALLARMI-INGRESSI
                            {
                                rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();

                                rNew["ID"] = r["ID"];/// metto il dato per non perderlo nel caso di caricamento campi manuale; ma <> dal botton
                                rNew["IDDESCRI"] = r["IDDESCRI"];
                                rNew["DESCRI"] = r["DESCRI"];
                                rNew["TIPO"] = r["TIPO"];

                                rNew["nr"] = (rNew["TIPO"].ToString() == "M" ? Righe : (rNew["TIPO"].ToString() == "A" ? (EVENTI_OK + Righe) : (rNew["TIPO"].ToString() == "I" ? (60 + Righe) : (100 + Righe))));

                                /// segnalazioni per ultimo STRUMENTO SELEZIONATO E VISUALIZZATO (MISURA UNA per volta!!)
                                rNew["ST_SHOW"] = r["ST_SHOW"] == DBNull.Value ? rNew["TIPO"].ToString() == "M" && (IDGrandezzaSelezionata == Guid.Empty || IDGrandezzaSelezionata == (Guid)r["IDDESCRI"]) : Convert.ToBoolean(r["ST_SHOW"]);
                                rNew["ST_COLOR"] = r["ST_COLOR"] == DBNull.Value ? Color.Black : Color.FromArgb(Convert.ToInt32(r["ST_COLOR"]));
                            }
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                            Righe++;

                            bool bExistMIN = false;
                            bool bExistMAX = false;
                            // DaiMinMax reports through its two ref flags whether MIN and MAX data
                            // exist for this quantity in the period. Each flag that comes back
                            // true leads to one extra bound row right after the quantity row.
                            _dtDispositivo.DaiMinMax(_IDStrumento, new Guid(r["IDDESCRI"].ToString()), (DateTime)wt_init.Value, (DateTime)wt_end.Value, ref bExistMIN, ref bExistMAX);

                            if (bExistMIN)
                            {
                                // The false argument asks for the MIN bound info, and the true
                                // argument in the MAX block asks for the MAX one. A bound row is
                                // added only when that info exists.
                                dtDispositivo.InfoBound info = _dtDispositivo.GetInfoBound(_IDStrumento, new Guid(r["IDDESCRI"].ToString()), false);
                                if (info != null)
                                {
                                    rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                                    rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();
                                    rNew["IDDESCRI"] = r["IDDESCRI"];
                                    rNew["DESCRI"] = info == null ? "MIN - " + r["DESCRI"] : info.descri;
                                    rNew["TIPO"] = GRANDEZZA_MIN;
                                    // Bound rows take the plain running count, with no type
                                    // offset. For example, an M row at count 0 with both bounds
                                    // gives nr 0, then MIN 1 and MAX 2, and the next quantity
                                    // starts at count 3.
                                    rNew["nr"] = Righe;

                                    // segnalazioni per ultimo STRUMENTO SELEZIONATO E VISUALIZZATO (MIN-MAX due per volta)!!
                                    rNew["ID"] = info == null ? Guid.Empty : info.id;
                                    rNew["ST_SHOW"] = info == null ? IDGrandezzaSelezionata == Guid.Empty : info.show;
                                    // A colour value of 0 is treated as unset and drawn black. Any
                                    // other value is read as a packed ARGB integer.
                                    rNew["ST_COLOR"] = info == null || info.color == 0 ? Color.Black : Color.FromArgb(info.color);
                                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                                    Righe++;
                                }
                            }

                            if (bExistMAX)
                            {
                                dtDispositivo.InfoBound info = _dtDispositivo.GetInfoBound(_IDStrumento, new Guid(r["IDDESCRI"].ToString()), true);
                                if (info != null)
                                {
                                    rNew = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                                    rNew["IDDISPOSITIVO"] = _IDStrumento.ToString();
                                    rNew["IDDESCRI"] = r["IDDESCRI"];
                                    rNew["DESCRI"] = info == null ? "MAX - " + r["DESCRI"] : info.descri;
                                    rNew["TIPO"] = GRANDEZZA_MAX;
                                    rNew["nr"] = Righe;

                                    // segnalazioni per ultimo STRUMENTO SELEZIONATO E VISUALIZZATO (MIN-MAX due per volta!!)
                                    rNew["ID"] = info == null ? Guid.Empty : info.id;
                                    rNew["ST_SHOW"] = info == null ? IDGrandezzaSelezionata == Guid.Empty : info.show;
                                    rNew["ST_COLOR"] = info == null || info.color == 0 ? Color.Black : Color.FromArgb(info.color);
                                    _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rNew);
                                    Righe++;
                                }
                            }
                        }
                    // ---------------------
                }
                // Progress code 1 makes ProgressChanged bind the grid on the UI thread. It is sent
                // even after a loop broke on abort, and ProgressChanged then drops it.
                wt_lavoratore.ReportProgress(0, 1);
            }
            catch (ThreadAbortException)
            {
                // Any failure, including a thread abort that is reset here, makes the method
                // return false. In DoWork that skips the later steps and hides all views.
                Thread.ResetAbort();
                bOK = false;
            }
            catch
            {
                bOK = false;
            }
            // Success also requires that no abort arrived, so a load cut short never counts as
            // complete.
            return bOK && !_bAbort;
        }
    }
}
