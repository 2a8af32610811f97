/*
 * Implements a two-step history viewer for one device. In step 1 the user picks which quantities
 * to show and gives each a colour; step 2 shows the results in graph, events and monitoring tabs.
 * The shared dataset `_dsGrandezze` holds a "GRANDEZZE" table whose ID columns are `long`/`string`
 * in datalogger mode and `Guid` otherwise. `CreaStrutturaDati` builds or rebuilds that table
 * whenever the mode may have changed. Either `SettaPanel` overload must run before `SettaNames`,
 * because it resets the file name and description that `SettaNames` fills in. `GestioneStep`
 * checks the colour rule on leaving step 1, moves `_iStep`, and starts the background worker with
 * an argument of 1 or 3.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using DBLibrary.Connessione;
using DBLibrary.Lookup;
using DBLibrary.Common;
using AlnoTia;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using C1.Win.C1Command;
using Infragistics.Win;
using System.Data;
using System.Management;
using Infragistics.Win.UltraWinMaskedEdit;
using AlnoTia.ClassiAusiliarie;
using System.Net.Sockets;
using Infragistics.Win.UltraWinToolTip;


namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Storico : wt_panel
	{

        #region Gestione Componenti
        /// <summary>
        /// Makes sure the "GRANDEZZE" table exists with column types matching the current mode. It
        /// is called from both `SettaPanel` overloads and from the `OnlyDatalogger` setter, so
        /// later code can index `Tables["GRANDEZZE"]` directly.
        /// </summary>
        private void CreaStrutturaDati()
        {

            try
            {
                // The table is dropped, with its rows, whenever datalogger mode is on, or when its
                // `IDDISPOSITIVO` column is not `Guid`. For example, switching from datalogger
                // mode (`long` column) back to normal mode fails the Guid check and forces a
                // rebuild with `Guid` columns. In datalogger mode the table is rebuilt on every
                // call, so existing rows never survive.
                if (_dsGrandezze.Tables.Contains("GRANDEZZE") && (_bOnlyDatalogger || _dsGrandezze.Tables["GRANDEZZE"].Columns["IDDISPOSITIVO"].DataType != typeof(Guid))) _dsGrandezze.Tables.Remove("GRANDEZZE");
                if (!_dsGrandezze.Tables.Contains("GRANDEZZE"))
                {
                    DataTable dtGrandezze = new DataTable("GRANDEZZE");

                    // Datalogger devices use numeric device ids and string description ids; the
                    // other mode uses `Guid` for both.
                    if (OnlyDatalogger)
                    {
                        dtGrandezze.Columns.Add("IDDISPOSITIVO", typeof(long));
                        dtGrandezze.Columns.Add("IDDESCRI", typeof(string));
                    }
                    else
                    {
                        dtGrandezze.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                        dtGrandezze.Columns.Add("IDDESCRI", typeof(Guid));
                    }
                    
                    dtGrandezze.Columns.Add("DESCRI", typeof(String));
                    dtGrandezze.Columns.Add("TIPO", typeof(string));
                    // Typed as `object` so the column can hold whatever value the colour editor
                    // produces. A null here marks a quantity with no colour chosen, which
                    // `GestioneStep` rejects for rows that are shown.
                    dtGrandezze.Columns.Add("ST_COLOR", typeof(System.Object));
                    dtGrandezze.Columns.Add("ST_SHOW", typeof(Boolean));
                    // The row key follows the same mode split as the device id: `string` for
                    // dataloggers, `Guid` otherwise.
                    dtGrandezze.Columns.Add("ID", OnlyDatalogger? typeof(string) : typeof(Guid));
                    dtGrandezze.Columns.Add("nr", typeof(short));
                    _dsGrandezze.Tables.Add(dtGrandezze);
                }

            }
            catch
            {
            }
        }

		/// <summary>
		/// Prepares the panel for a device identified by a `Guid`. It ensures the table exists,
		/// stores the connection, resets names, localises labels and tooltips, sets the default
		/// date range and empties the quantity list.
		/// </summary>
		public void SettaPanel(Guid idDispositivo, DBConnection conn, int iStep)
		{
            // Must come first, because the last line of this method reads `Tables["GRANDEZZE"]`,
            // which would not exist yet on a first call.
            CreaStrutturaDati();
			_IDStrumento= idDispositivo;
			_conn= conn;
			// A null connection is allowed; the connection string becomes empty, and that empty
			// string is also passed to `_dtDispositivo`.
			if (conn!=null) _sConn= conn.connectionString; else _sConn= String.Empty;
            _dtDispositivo.ConnectionString = _sConn;
			_iStep = iStep;
			// Both names are cleared here, so `SettaNames` has to be called after this method, not
			// before.
			_sFileName = string.Empty;
			_sDescriStrumento = string.Empty;

            lblInit.Text = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
			lblEnd.Text = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
            wt_Risultati.Tabs[0].Text = MDIMainForm.resourceMan.getString("Storico_Grafico", "Grafico");
            wt_Risultati.Tabs[1].Text = MDIMainForm.resourceMan.getString("Storico_Eventi", "Eventi");
            wt_Risultati.Tabs[2].Text = MDIMainForm.resourceMan.getString("Storico_Monitoraggio", "Monitoraggio");
            UltraToolTipInfo sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            toolTipPanel.SetUltraToolTip(lblExcel, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Data", "Avvia analisi per data");
            toolTipPanel.SetUltraToolTip(lblRicalcola, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            toolTipPanel.SetUltraToolTip(lblStampa, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Filtro", "Filtro");
            toolTipPanel.SetUltraToolTip(lblFiltro, sTip);

			// The period ends now and starts a configurable number of days earlier. If there is no
			// configuration row it starts 7 days back; if `TNET_DurataStorico` is "30", the start
			// is now minus 30 days.
			wt_end.Value = DateTime.Now;
			if(MDIMainForm._configurazione.TNET_Config.Rows.Count == 0)
			{
                wt_init.Value = DateTime.Now.AddDays(-7);
			}
			else
			{
                wt_init.Value = DateTime.Now.AddDays(-Convert.ToDouble(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()));
			}

            // Old rows are removed so the next load of step 1 starts from an empty list for the
            // new device.
            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
		}

		/// <summary>
		/// Same setup as the `Guid` overload, except the device id goes into `_IDStrumentoSQLite`.
		/// Any change to one overload's setup sequence needs to be mirrored in the other.
		/// </summary>
		public void SettaPanel(long idDispositivo, DBConnection conn, int iStep)
		{
            CreaStrutturaDati();
			_IDStrumentoSQLite = idDispositivo;
			_conn = conn;
			if (conn != null) _sConn = conn.connectionString; else _sConn = String.Empty;
            _dtDispositivo.ConnectionString = _sConn;
			_iStep = iStep;
			_sFileName = string.Empty;
			_sDescriStrumento = string.Empty;

            lblInit.Text = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
            lblEnd.Text = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
            wt_Risultati.Tabs[0].Text = MDIMainForm.resourceMan.getString("Storico_Grafico", "Grafico");
            wt_Risultati.Tabs[1].Text = MDIMainForm.resourceMan.getString("Storico_Eventi", "Eventi");
            wt_Risultati.Tabs[2].Text = MDIMainForm.resourceMan.getString("Storico_Monitoraggio", "Monitoraggio");
            UltraToolTipInfo sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
            toolTipPanel.SetUltraToolTip(lblExcel, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Data", "Avvia analisi per data");
            toolTipPanel.SetUltraToolTip(lblRicalcola, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
            toolTipPanel.SetUltraToolTip(lblStampa, sTip);
            sTip = new UltraToolTipInfo();
            sTip.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Filtro", "Filtro");
            toolTipPanel.SetUltraToolTip(lblFiltro, sTip);

			wt_end.Value = DateTime.Now;
			if (MDIMainForm._configurazione.TNET_Config.Rows.Count == 0)
			{
				wt_init.Value = DateTime.Now.AddDays(-7);
			}
			else
			{
				wt_init.Value = DateTime.Now.AddDays(-Convert.ToDouble(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()));
			}

            if (_dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
		}

		/// <summary>
		/// Builds the display description and a base file name from the device data. A serial
		/// number, when given, takes precedence over node, port and address.
		/// </summary>
		public void SettaNames(string sDescri, string sAddress, string sNode, string sCOM, string sSN)
		{
            _sFileName = sDescri;
            _sDescriStrumento = sDescri;
            // Example: with `sDescri` "Cella1" and `sSN` "123", the file name becomes
            // "Cella1_SR123" and the description gets " - <serial label>: 123" appended.
            if (!string.IsNullOrEmpty(sSN))
            {
                _sDescriStrumento += " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + sSN;
                _sFileName += "_SR" + sSN;
            }
            else
            {
                // With no serial number, the description lists node, port and address, but only
                // the address goes into the file name. For example, "Cella1" with address "5"
                // gives "Cella1_ADD5".
                string sVal = AlnoTia.MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo", "nodo...") + ": " + sNode;
                _sDescriStrumento = _sDescriStrumento + " - " + sVal + " " +
                    AlnoTia.MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta", "serie...") + ": " + sCOM + " " +
                    AlnoTia.MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo", "serie...") + ": " + sAddress;
                _sFileName += "_ADD" + sAddress;
            }
			
		}

		/// <summary>
		/// Moves the wizard one step forward (true) or back (false). Before leaving step 1 it
		/// validates the selection; it then configures the panel for the new step.
		/// </summary>
		private void GestioneStep(bool bAvanti)
		{
			switch(_iStep)
			{
				// This check runs whenever the current step is 1, in either direction. So even
				// going back from step 1 is blocked while a shown quantity has no colour.
				case 1:							// CHIUSURA STEP 1
                    // Selects rows that are shown but have a null colour. Any match stops the
                    // move, and `_iStep` stays unchanged because the increment below is never
                    // reached.
                    DataView dataview = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW=true and ST_COLOR is null", "", DataViewRowState.CurrentRows);
					if (dataview.Count > 0)
					{
                        System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_ColoriIncoerenti", "Per ogni grandezza selezionata occorre indicare un colore!"), "");
						return;
					}
					break;
			}
				
			// The step is changed before the second switch, which therefore acts on the
			// destination step.
			_iStep += bAvanti? 1 : -1;
			
			switch(_iStep)
			{
				// Step 1 is entered forward only from step 0; only then is the background worker
				// started with argument 1. Coming back from step 2 just re-docks the panel without
				// starting the worker.
				case 1:							// APERTURA STEP 1
					if (bAvanti)
					{
						wt_info.Text = string.Empty;
						wt_info.Visible = false;
						// The progress panel is shown and repainted immediately, before the
						// asynchronous work starts.
						pnlAvanzamentoComandi.Visible = true;
						pnlAvanzamentoComandi.Refresh();
                        wt_lavoratore.RunWorkerAsync(1);
					}
					pnlStep1.Dock = DockStyle.Fill;
                    lblStampa.Visible = false;
                    lblExcel.Visible = false;
                    lblFiltro.Visible = false;
                    lblSave.Visible = true;
					break;

				case 2:							// APERTURA STEP 2
					// `UpdateData` commits any pending cell edit in the quantity grid to its bound
					// table. This makes a colour or checkbox change still being edited part of the
					// data when step 2 starts.
					wt_ElencoGrandezze.UpdateData();
					wt_info.Text = string.Empty;
					wt_info.Visible = false;
					pnlAvanzamentoComandi.Visible = true;
					pnlAvanzamentoComandi.Refresh();
                    // Step 2 always starts the worker, with argument 3, whichever direction it was
                    // reached from.
                    wt_lavoratore.RunWorkerAsync(3);
					pnlStep2.Dock = DockStyle.Fill;

                                            lblStampa.Visible = true;
                    // Excel export is offered on every results tab except the first. The filter is
                    // offered only when the selected tab's key is "Dati".
                    lblExcel.Visible = wt_Risultati.SelectedTab.Index!= 0;
					lblFiltro.Visible =(wt_Risultati.SelectedTab.Key == "Dati");
                    lblSave.Visible = false;
					break;
			}
			// Only a backward move refreshes panel visibility and button states here. Going back
			// from step 1 leaves `_iStep` at 0, which hides both panels and disables the previous
			// button.
			if(!bAvanti) VisualizzaStep();
		}

		/// <summary>
		/// Inizializzazione della Grid elenco grandezze
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void wt_elencoGrandezze_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			UltraGrid ultraGrid = (UltraGrid)sender;

			#region Setta la visualizzazione della Grid

			// Turning off OS themes lets the explicit colours set below take effect instead of the
			// system style.
			ultraGrid.UseOsThemes = DefaultableBoolean.False;

			/* Resizing delle colonne della griglia
			 * Gestione del resize delle colonne col drag and drop nella Title area*/
			ultraGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
			ultraGrid.UseFlatMode = DefaultableBoolean.False;
			/* Gestione degli scrollbar della griglia:
			 * Vertical ed Orizzontal*/
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

			/* Aspetto della colonna utilizzata per visualizzare l'indicatore di
			 * riga e per la selezione delle righe
			 * */
			e.Layout.Override.RowSelectorWidth = 18;

			/* Aspetto dell'Header
			 * - colore
			 * - opacita
			 * - colore caratteri
			 * - stile allineamento testo
			 * - stile formattazione testo
			 * */
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81,94,102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81,94,102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;

			/* Aspetto del titolo della griglia
			 * - colore
			 * - opacita
			 * */
			e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

			/* Aspetto della colonna utilizzata per visualizzare l'indicatore di
			 * riga e per la selezione delle righe
			 * */
			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

			/* Aspetto delle caselle della griglia
			 * - spazio tra le caselle
			 * - padding all'interno delle caselle
			 * - collocazione etichetta
			 * - tipologia etichetta
			 * - attivazione bordo caselle
			 * - colore caselle
			 * - colore caratteri
			 * - stile formattazione testo
			 * - stile allineamento testo
			 * */
			e.Layout.Bands[0].Override.RowSpacingBefore = 5;
			e.Layout.Bands[0].Override.CellSpacing = 2;
			e.Layout.Bands[0].Override.CellPadding = 0;	
			e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Top;
			e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
			e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.Dashed;
			e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;

			/* Aspetto standard delle caselle della griglia */
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

			/* Aspetto delle caselle della griglia in modalità edit */
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

			/* Aspetto delle caselle della griglia della riga attiva */
			e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
			e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

			/* Aspetto standard della riga */
			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent; 

			/* Aspetto dell'header della colonna utilizzata per visualizzare l'indicatore di
			 * riga e per la selezione delle righe
			 * */
			e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			#endregion

			#region Gestione Proprietà Navigazione

			/* Update attivato o no a livello di grid */
			wt_ElencoGrandezze.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
			
			/* AddNew attivato o no a livello di grid */
			wt_ElencoGrandezze.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
			
			/* Delete attivato o no a livello di grid */
			wt_ElencoGrandezze.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;

			/* Update attivato o no a livello di banda principale */
			wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowUpdate = DefaultableBoolean.True;
			
			/* AddNew attivato o no a livello di banda principale */
			wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowAddNew = AllowAddNew.No;
			
			/* Delete attivato o no a livello di banda principale */
			wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowDelete = DefaultableBoolean.False;

			/* Controllo ricerca a bottone su celle della banda principale */
			wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.ButtonStyle = UIElementButtonStyle.OfficeXPButton;

			#endregion
			
			#region Gestione Colonne

			// More than one column means the grid is bound to the "GRANDEZZE" table, so those
			// named columns exist. Otherwise column headers are simply hidden, because the lookups
			// by name below would not find their columns.
			if (e.Layout.Bands[0].Columns.Count > 1)
			{
				/* Nascondo colonne */
				e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
				e.Layout.Bands[0].Columns["ID"].Hidden = true;
				e.Layout.Bands[0].Columns["IDDESCRI"].Hidden = true;
                e.Layout.Bands[0].Columns["TIPO"].Hidden = true;
				e.Layout.Bands[0].Columns["nr"].Hidden = true;

				string sKey = "Color";
				// Looks up the editor stored under the "Color" key in the value list's item `Tag`.
				// If `FindStringExact` finds no such item it returns -1, so `editor` stays null
				// and the column keeps its default editor.
				ValueList toggleButtonEditors = GetEditorsValueList();
				int nIndex;
				EmbeddableEditorBase editor = null;
				if((nIndex = toggleButtonEditors.FindStringExact(sKey))>=0)
				{
					editor = (EmbeddableEditorBase)toggleButtonEditors.ValueListItems[nIndex].Tag;
				}
				e.Layout.Bands[0].Columns["ST_COLOR"].Editor = editor;

				// The colour cell is drawn as an always-visible button, so the user can open the
				// colour editor from any row without entering edit mode first.
				e.Layout.Bands[0].Columns["ST_COLOR"].Style = ColumnStyle.Button;
				e.Layout.Bands[0].Columns["ST_COLOR"].Width = 80;
				e.Layout.Bands[0].Columns["ST_COLOR"].ButtonDisplayStyle = ButtonDisplayStyle.Always;

				e.Layout.Bands[0].Columns["ST_COLOR"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
				e.Layout.Bands[0].Columns["ST_COLOR"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;

				/* Aspetto header delle colonne */
				e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
				e.Layout.Bands[0].Columns["ST_COLOR"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Colore", "Strumento");
				e.Layout.Bands[0].Columns["ST_SHOW"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Visualizza", "Strumento");
			}
			else
			{
				wt_ElencoGrandezze.DisplayLayout.Bands[0].ColHeadersVisible = false;
			}
			#endregion

		}
		
		/// <summary>
		/// Derives panel visibility and navigation from `_iStep`. For example, at step 2 only
		/// `pnlStep2` is visible, the previous button is enabled and the next button is disabled.
		/// </summary>
		private void VisualizzaStep()
		{
			pnlStep1.Visible = (_iStep == 1);
			pnlStep2.Visible = (_iStep == 2);
			wt_btnPrec.Enabled = (_iStep > 1);
			wt_btnNext.Enabled = (_iStep < 2);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			GestioneStep(true);
		}


		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			GestioneStep(false);
		}

		/// <summary>
		/// Builds a lookup of event state codes to localised descriptions and binds it as the value
		/// list of the events grid's `STATO` column. Stored codes are then displayed as text.
		/// </summary>
		private void ConfigureUltraDropDown()
		{
			try
			{
				DataTable dtb = new DataTable();
				// The codes are strings, including numeric ones such as "12". A `STATO` cell is
				// shown with a description only when its value matches one of these `ID`s.
				dtb.Columns.Add("ID", typeof(string));
				dtb.Columns.Add("DESCRI", typeof(string));
	
				DataRow dr = dtb.NewRow();
				
                dr["ID"] = "A";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_A", "Allarme");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "I";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_I", "Inizio Monitoraggio");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "F";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_F", "Fine Monitoraggio");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "IM";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "FM";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "S";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_S", "Inizio No Link");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "E";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_E", "Fine No Link");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "0";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_0", "Disattivo");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "1";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_1", "No Link");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "2";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_2", "Standby");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "3";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_3", "Defrost");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "4";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_4", "Err. porta seriale");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "12";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_12", "Err. sonda");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "11";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_11", "Err. sonda aperta");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "10";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_10", "Stato normale");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "21";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_21", "Allarme minima");
                dtb.Rows.Add(dr);

                dr = dtb.NewRow();
                dr["ID"] = "22";
                dr["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_22", "Allarme massima");
                dtb.Rows.Add(dr);

				// `ValueMember` must match the values stored in `STATO`; `DisplayMember` is what
				// the user sees.
				wt_grdStati.DataSource = dtb;
				wt_grdStati.DisplayLayout.Bands[0].HeaderVisible = false;
				
				wt_grdStati.ValueMember = "ID";
				wt_grdStati.DisplayMember = "DESCRI";
				
				// Expects the events grid to already have a `STATO` column. If the lookup throws,
				// the exception is caught below, its message is kept only in a local, and the
				// column is left without a value list.
				wt_ElencoEventi.DisplayLayout.Bands[0].Columns["STATO"].ValueList = wt_grdStati;
			}
			catch(Exception x)
			{
                string strErr = x.Message;
			}
		}


		/// <summary>
		/// Write-only alternative to `SettaPanel` for changing the `Guid` device. It clears the
		/// names, so `SettaNames` must follow it.
		/// </summary>
		public Guid IDDispositivo
		{
			set
			{
				_IDStrumento = value;
				_sFileName = string.Empty;
				_sDescriStrumento = string.Empty;
			}
		}
        /// <summary>
        /// Indica se ci serviamo solo del db dei dataloggers per visualizzare il tipo dispositivo
        /// </summary>
        public bool OnlyDatalogger
        {
            get { return _bOnlyDatalogger; }
            // Setting the mode immediately rebuilds the table structure through
            // `CreaStrutturaDati`. Set this before loading quantities, because setting it to true
            // always drops the table and its rows.
            set
            {
                _bOnlyDatalogger = value;
                CreaStrutturaDati();
            }
        }

        /// <summary>
        /// Write-only counterpart of `IDDispositivo` for datalogger ids; it also clears both names.
        /// </summary>
        public long IDDispositivoDL
        {
            set
            {
                _IDStrumentoSQLite = value;
                _sFileName = string.Empty;
                _sDescriStrumento = string.Empty;
            }
        }

        /// <summary>
        /// Connessione al db utilizzata dal pannello
        /// </summary>
        public DBConnection Connessione
        {
            get { return _conn; }
            // Applies the same null handling as `SettaPanel`: a null connection yields an empty
            // connection string, which is also pushed to `_dtDispositivo`.
            set
            {
                _conn = value;

                    if (value != null) _sConn = value.connectionString; else _sConn = String.Empty;
                    _dtDispositivo.ConnectionString = _sConn;
            }
        }

        /// <summary>
        /// Plain flag; nothing in these members reads it.
        /// </summary>
        public bool IsSDCard
        {
            set { _bIsSDCard = value; }
            get { return _bIsSDCard; }
        }
		#endregion

        /// <summary>
        /// Changing the default quantity empties the current quantity list. The `Contains` check
        /// keeps this from failing when the table has not been built yet.
        /// </summary>
        public Guid DefaultVar
        {
            get { return _IDGrandezzaDefault; }
            set
            {
                _IDGrandezzaDefault = value;
                if (_dsGrandezze.Tables.Contains("GRANDEZZE") && _dsGrandezze.Tables["GRANDEZZE"].Rows.Count > 0) _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear(); 
            }
        }

        /// <summary>
        /// Hides both step panels without changing `_iStep` or the navigation buttons.
        /// </summary>
        public void HideStep()
        {
            pnlStep1.Visible = pnlStep2.Visible = false;
        }
	}
}
