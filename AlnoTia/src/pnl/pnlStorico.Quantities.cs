/*
 * Lets the user browse history through a four-step wizard: pick monitored instruments, choose a
 * date range, then view and edit the quantities each instrument recorded in that range.
 * InizializzaWizard loads the instrument list into wt_ElencoStrumenti, sets a default period and
 * calls GestioneStep. CaricaGrandezze reads the instruments selected in that grid, queries
 * _dtDispositivo for each one, and fills the STRUMENTO and GRANDEZZE tables of _dsGrandezze. It
 * binds the result, or a one-line message table when nothing was found, to wt_ElencoGrandezze,
 * whose layout handler styles the bands and sets editing rights. Connessione must be set before
 * any query so that _dtDispositivo has a connection string, and OnlyDatalogger chooses whether
 * device ids are read as Int64 or Guid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data ;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using DBLibrary.Connessione;
using DBLibrary.Dati;

using PeltaDex;

namespace AlnoTia.pnl
{
    public partial class pnlStorico : wt_panel
    {
        /// <summary>
        /// Styles the grid that raised the event, then sets editing rights and columns on
        /// wt_ElencoGrandezze. It handles two shapes of data source: the full dataset, which can
        /// give a second band of quantities under the instruments, or the one-column message table,
        /// which gives band 0 only. Every Bands[1] access is therefore guarded by a band-count
        /// check. The whole body sits in a try with an empty catch, so a missing column key ends
        /// the remaining setup without any message.
        /// </summary>
        private void wt_elencoGrandezze_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                #region Formattazione griglia
                // The sender is cast without a check, so the handler assumes it is attached only
                // to UltraGrid controls.
                UltraGrid griglia = (UltraGrid)sender;
                griglia.UseOsThemes   = Infragistics.Win.DefaultableBoolean.False;
                griglia.DisplayLayout.Override.AllowColSizing     = AllowColSizing.Free;
                griglia.UseFlatMode   = Infragistics.Win.DefaultableBoolean.False;

                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase  = Color.Transparent;
                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor             = Cursors.Hand;
                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor          = Color.Transparent;
                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase    = Color.Transparent;
                griglia.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor             = Cursors.Hand;

                e.Layout.Override.RowSelectorWidth  = 18;

                // A second band appears only when the bound source has child rows. The
                // single-table message source never has one, so this header styling is skipped in
                // that case.
                if (e.Layout.Bands.Count > 1)
                {
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColor             = Color.FromArgb(81,94,102);
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColor2            = Color.FromArgb(81,94,102);
                    e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha        = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold       = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.HeaderAppearance.ForeColor           = Color.White;
                    e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign          = Infragistics.Win.HAlign.Center;
                    e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign          = Infragistics.Win.VAlign.Middle;
                }
                e.Layout.Override.HeaderAppearance.BackColorAlpha     = Infragistics.Win.Alpha.Opaque;
                e.Layout.Override.RowSelectorAppearance.AlphaLevel        = 1;
                e.Layout.Override.RowSelectorAppearance.BackColorAlpha    = Infragistics.Win.Alpha.Transparent;
                e.Layout.Override.RowSelectorAppearance.Image         = 0;
                e.Layout.Override.RowSelectorAppearance.ImageAlpha        = Infragistics.Win.Alpha.Opaque;

                // Band 0 holds the instrument rows. Plain and selected cells get the same
                // gradient, so selecting an instrument does not change how it looks.
                e.Layout.Bands[0].Override.BorderStyleCell        = Infragistics.Win.UIElementBorderStyle.Dotted;
                e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.CellAppearance.BackColor                     = Color.FromArgb(207,212,215);
                e.Layout.Bands[0].Override.CellAppearance.BackColor2                    = Color.FromArgb(171,180,185);
                e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle         = Infragistics.Win.GradientStyle.GlassTop;
                e.Layout.Bands[0].Override.CellAppearance.AlphaLevel                    = 0;
                e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha                = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.CellAppearance.ForeColor                   = Color.Black;
                e.Layout.Bands[0].Override.CellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Override.CellAppearance.TextHAlign                = Infragistics.Win.HAlign.Center;
                e.Layout.Bands[0].Override.CellAppearance.TextVAlign                = Infragistics.Win.VAlign.Middle;

                e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor                     = Color.FromArgb(207,212,215);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2                    = Color.FromArgb(171,180,185);
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle         = Infragistics.Win.GradientStyle.GlassTop;
                e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel                    = 0;
                e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha                = Infragistics.Win.Alpha.Opaque;
                e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor                   = Color.Black;
                e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign                = Infragistics.Win.HAlign.Center;
                e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign                = Infragistics.Win.VAlign.Middle;

                e.Layout.Bands[0].Override.RowAppearance.BackColor         = Color.Transparent;
                e.Layout.Bands[0].Override.RowAppearance.BorderColor       = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor          = Color.Transparent;
                e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor        = Color.Transparent;
                // The 20-pixel gap before each band-0 row visually separates one instrument's
                // group of quantities from the next.
                e.Layout.Bands[0].Override.RowSpacingBefore               = 20;

                if (e.Layout.Bands.Count > 1)
                {
                    // Band 1 holds the quantity rows. Unlike band 0, its selected cells and active
                    // row are drawn bold, which marks the quantity being edited.
                    e.Layout.Bands[1].Override.RowSpacingBefore               = 5; 
                    e.Layout.Bands[1].Override.CellSpacing                    = 2;
                    e.Layout.Bands[1].Override.CellPadding                    = 0;
                    e.Layout.Bands[1].RowLayoutLabelPosition              = Infragistics.Win.UltraWinGrid.LabelPosition.Top ;
                    e.Layout.Bands[1].RowLayoutLabelStyle                 = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
                    e.Layout.Bands[1].Override.BorderStyleCell        = Infragistics.Win.UIElementBorderStyle.Dotted;
                    e.Layout.Bands[1].Override.BorderStyleRow         = Infragistics.Win.UIElementBorderStyle.Solid;

                    e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.CellAppearance.BackColor                     = Color.FromArgb(207,212,215);
                    e.Layout.Bands[1].Override.CellAppearance.BackColor2                    = Color.FromArgb(173,182,187);
                    e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle         = Infragistics.Win.GradientStyle.GlassTop;
                    e.Layout.Bands[1].Override.CellAppearance.AlphaLevel                    = 0;
                    e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha                = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.CellAppearance.ForeColor                   = Color.Black;
                    e.Layout.Bands[1].Override.CellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.False;
                    e.Layout.Bands[1].Override.CellAppearance.TextHAlign                = Infragistics.Win.HAlign.Center;
                    e.Layout.Bands[1].Override.CellAppearance.TextVAlign                = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor                     = Color.FromArgb(207,212,215);
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2                    = Color.FromArgb(173,182,187);
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle         = Infragistics.Win.GradientStyle.GlassTop;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel                    = 0;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha                = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor                   = Color.Black;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign                = Infragistics.Win.HAlign.Center;
                    e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign                = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor                     = Color.FromArgb(207,212,215);
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2                    = Color.FromArgb(173,182,187);
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle         = Infragistics.Win.GradientStyle.GlassTop;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel                    = 0;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha                = Infragistics.Win.Alpha.Opaque;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor                   = Color.Black;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold             = Infragistics.Win.DefaultableBoolean.True;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign                = Infragistics.Win.HAlign.Center;
                    e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign                = Infragistics.Win.VAlign.Middle;

                    e.Layout.Bands[1].Override.RowAppearance.BackColor         = Color.Transparent;
                    e.Layout.Bands[1].Override.RowAppearance.BorderColor       = Color.Transparent;
                    e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor          = Color.Transparent;
                    e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor        = Color.Transparent;
                }

                // ExtendFirstColumn lets the first column's header take up the row-selector header
                // area. The remaining lines style that area to match the band colours.
                e.Layout.Override.RowSelectorHeaderStyle               = RowSelectorHeaderStyle.ExtendFirstColumn;
                e.Layout.Override.RowSelectorHeaderAppearance.BackColor        = Color.FromArgb(173, 182, 187);
                e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha   = Infragistics.Win.Alpha.Opaque;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor                = Color.Transparent;
                e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase          = Color.Transparent;
                #endregion

                // These rights are set on the wt_ElencoGrandezze field rather than on the sender.
                // Instruments (band 0) are read-only. Quantities (band 1) accept edits but no
                // additions or deletions, so only existing values such as colour and visibility
                // can change.
                wt_ElencoGrandezze.DisplayLayout.Bands[0].ColHeadersVisible       = false;
                wt_ElencoGrandezze.DisplayLayout.Override.AllowUpdate             = DefaultableBoolean.True;
                wt_ElencoGrandezze.DisplayLayout.Override.AllowAddNew             = AllowAddNew.No;
                wt_ElencoGrandezze.DisplayLayout.Override.AllowDelete             = DefaultableBoolean.False;

                wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowUpdate     = DefaultableBoolean.False;
                wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowAddNew     = AllowAddNew.No;
                wt_ElencoGrandezze.DisplayLayout.Bands[0].Override.AllowDelete     = DefaultableBoolean.False;
            
                if (wt_ElencoGrandezze.DisplayLayout.Bands.Count > 1)
                {
                    wt_ElencoGrandezze.DisplayLayout.Bands[1].Override.AllowUpdate     = DefaultableBoolean.True;
                    wt_ElencoGrandezze.DisplayLayout.Bands[1].Override.AllowAddNew     = AllowAddNew.No;
                    wt_ElencoGrandezze.DisplayLayout.Bands[1].Override.AllowDelete     = DefaultableBoolean.False;
                    wt_ElencoGrandezze.DisplayLayout.Bands[1].Override.ButtonStyle     = UIElementButtonStyle.Button3D;
                }
                
                // A column count above one tells the real instrument band apart from the message
                // table, which has only EV_DESCRI. IDDISPOSITIVO is hidden only when it exists.
                if(e.Layout.Bands[0].Columns.Count > 1)
                {
                    e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden      = true;
                }
                
                if (e.Layout.Bands.Count > 1)
                {
                    // These key and ordering columns stay in the data for binding and sorting but
                    // are hidden. The user sees description, unit, colour and visibility.
                    e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden      = true;
                    e.Layout.Bands[1].Columns["ID"].Hidden     = true;
                    e.Layout.Bands[1].Columns["IDDESCRI"].Hidden       = true;
                    e.Layout.Bands[1].Columns["TIPO"].Hidden       = true;
                    e.Layout.Bands[1].Columns["NR"].Hidden     = true;
                }

                // The colour editor is found by the exact text "Color" in the list from
                // GetEditorsValueList, and the editor object is stored in the item's Tag. If no
                // item matches, editorObject stays null and that null is assigned to the column
                // below.
                string sKey = "Color";
                ValueList objOtherValues;
                objOtherValues = GetEditorsValueList();
                int iListIndex = objOtherValues.FindStringExact(sKey);
                EmbeddableEditorBase editorObject = null;
                if (iListIndex >= 0)
                {
                    editorObject = (EmbeddableEditorBase)objOtherValues.ValueListItems[iListIndex].Tag;
                }
                if (e.Layout.Bands.Count > 1)
                {
                    // ST_COLOR uses the shared editor as an embedded editor. Its button is always
                    // shown, so the user can open the picker without first entering the cell.
                    e.Layout.Bands[1].Columns["ST_COLOR"].Editor     = editorObject;
                    e.Layout.Bands[1].Columns["ST_COLOR"].Style      = Infragistics.Win.UltraWinGrid.ColumnStyle.Editor;
                    e.Layout.Bands[1].Columns["ST_COLOR"].Width      = 80;
                    e.Layout.Bands[1].Columns["ST_COLOR"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle .Always ;
                    e.Layout.Bands[1].Columns["ST_COLOR"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
                    e.Layout.Bands[1].Columns["ST_COLOR"].MaskDataMode    = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
                }
                // Exactly one column means the message table is bound. Only its EV_DESCRI header
                // gets a localized caption.
                if(e.Layout.Bands[0].Columns.Count == 1)
                {
                    e.Layout.Bands[0].Columns["EV_DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
                }
                if (e.Layout.Bands.Count > 1)
                {
                    // Captions come from resourceMan.getString, whose second argument is used as
                    // the default text.
                    e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Descri", "Descrizione");
                    e.Layout.Bands[1].Columns["ST_COLOR"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Colore", "Strumento");
                    e.Layout.Bands[1].Columns["ST_SHOW"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_Visualizza", "Strumento");
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Shows only the panel whose number equals _iStep; a value outside 1 to 4 hides all four.
        /// Prev is enabled from step 2 onward. Next follows bContinue but is always disabled on
        /// step 4. For example, _iStep = 4 with bContinue = true still leaves Next disabled.
        /// </summary>
        private void VisualizzaStep(bool bContinue)
        {
            pnlStep1.Visible = _iStep == 1;
            pnlStep2.Visible = _iStep == 2;
            pnlStep3.Visible = _iStep == 3;
            pnlStep4.Visible = _iStep == 4;

            wt_btnPrec.Enabled = _iStep > 1;
            wt_btnNext.Enabled = _iStep >= 4 ? false : bContinue ;
        }

        /// <summary>
        /// Next and Prev both go through GestioneStep, with true for forward and false for back.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            GestioneStep(true);
        }

        private void btnPrev_Click(object sender, System.EventArgs e)
        {
            GestioneStep(false);
        }
        
        /// <summary>
        /// Rebuilds both tables from the instruments currently selected in wt_ElencoStrumenti and
        /// the wt_init to wt_end period. Returns false, after binding a message table, when no
        /// selected instrument has any quantity. Returns true after binding _dsGrandezze otherwise.
        /// </summary>
        private bool CaricaGrandezze()
        {
            bool bReturn = true;
            // Both tables are emptied first so that running the load again, for example after
            // changing the selection or dates, does not pile new rows on top of the old ones.
            _dsGrandezze.Tables["GRANDEZZE"].Rows.Clear();
            _dsGrandezze.Tables["STRUMENTO"].Rows.Clear();
            
            // Datalogger mode reads device ids as Int64 and passes false as the last query
            // argument. The other mode reads them as Guid, passes true, and can add extra minimum
            // and maximum rows for each quantity.
            if (OnlyDatalogger )
            {
                // Nr is declared outside the instrument loop, so the count keeps running across
                // all selected instruments rather than restarting for each one.
                int Nr = 0;
                DataTable dati = new DataTable();
                // Only selected rows are read. With no selection both tables stay empty and the
                // method falls through to the message table.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow riga in wt_ElencoStrumenti.Selected.Rows)
                {
                    Int64 iIdDispositivo = Convert.ToInt64(riga.Cells["IDDISPOSITIVO"].Value);
                    // The editor values are cast straight to DateTime. The same period applies to
                    // every selected instrument.
                    dati = _dtDispositivo.DaiGrandezzeMonitorate(iIdDispositivo, (DateTime)wt_init.Value, (DateTime)wt_end.Value, false);
                    
                    // An instrument's parent row is added only when it returned at least one
                    // quantity, so instruments with nothing recorded do not show up as empty
                    // groups.
                    if (dati.Rows.Count > 0)
                    {
                        DataRow rwStrumento = _dsGrandezze.Tables["STRUMENTO"].NewRow();
                        rwStrumento["IDDISPOSITIVO"] = iIdDispositivo;
                        rwStrumento["DESCRI"]        = riga.Cells["DESCRI"].Value.ToString();
                        rwStrumento["STRUMENTO"]     = riga.Cells["STRUMENTO"].Value.ToString();
                        _dsGrandezze.Tables["STRUMENTO"].Rows.Add(rwStrumento);
                    }
                    
                    foreach(DataRow riga2 in dati.Rows)
                    {
                        // A null unit becomes an empty string. That same value is reused for the
                        // extra minimum and maximum rows in the other branch.
                        string sUdm = riga2["UDM"] == System.DBNull.Value ? string.Empty : riga2["UDM"].ToString();
                        DataRow rwDati               = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                        rwDati["IDDISPOSITIVO"]      = iIdDispositivo;
                        rwDati["ID"]                 = riga2["ID"];
                        rwDati["IDDESCRI"]           = riga2["IDDESCRI"];
                        rwDati["DESCRI"]             = riga2["DESCRI"];
                        rwDati["UDM"]                = sUdm;
                        rwDati["TIPO"]               = riga2["TIPO"];
                        // NR is an ordering key offset by TIPO: "M" keeps Nr, "A" adds 30, "I"
                        // adds 60, any other value adds 100. For example, with Nr = 2, TIPO "A"
                        // gives 32 and TIPO "X" gives 102.
                        rwDati["NR"]                 = rwDati["TIPO"].ToString() == "M" ? Nr : rwDati["TIPO"].ToString() == "A" ? 30 + Nr : rwDati["TIPO"].ToString() == "I" ? 60 + Nr : 100 + Nr;
                        // A null ST_SHOW defaults to visible. ST_COLOR is rebuilt from the stored
                        // integer with Color.FromArgb, and a null value gives black.
                        rwDati["ST_SHOW"]            = riga2["ST_SHOW"] == System.DBNull.Value ? true : Convert.ToBoolean  ( riga2["ST_SHOW"] );
                        rwDati["ST_COLOR"]           = riga2["ST_COLOR"] == System.DBNull.Value ? System.Drawing.Color.Black : Color.FromArgb(Convert.ToInt32  ( riga2["ST_COLOR"]));
                        _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rwDati);
                        
                        // Nr is incremented after every row added, whatever its TIPO, so the
                        // offsets above are added to a count that keeps rising.
                        Nr++;
                    }
                }
            }
            else
            {
                int Nr = 0;
                DataTable dati = new DataTable();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow riga in wt_ElencoStrumenti.Selected.Rows)
                {
                    // The cell text is parsed as a Guid only to run the query. The parent and
                    // child rows below store the same id as text, not as the Guid.
                    System.Guid idGUIDDispositivo = new Guid(riga.Cells["IDDISPOSITIVO"].Value.ToString());

                    // The true argument, unlike the datalogger call, asks for data that includes
                    // the VAL_MIN/VAL_MAX and DETT_* columns read further down.
                    dati = _dtDispositivo.DaiGrandezzeMonitorate(idGUIDDispositivo, (DateTime)wt_init.Value, (DateTime)wt_end.Value, true);

                    if (dati.Rows.Count > 0)
                    {
                        DataRow rwStrumento = _dsGrandezze.Tables["STRUMENTO"].NewRow();
                        rwStrumento["IDDISPOSITIVO"] = riga.Cells["IDDISPOSITIVO"].Value.ToString();
                        rwStrumento["DESCRI"]        = riga.Cells["DESCRI"].Value.ToString();
                        rwStrumento["STRUMENTO"]   = riga.Cells["STRUMENTO"].Value.ToString();
                        _dsGrandezze.Tables["STRUMENTO"].Rows.Add(rwStrumento);
                    }

                    foreach(DataRow riga2 in dati.Rows)
                    {
                        string sUdm = riga2["UDM"] == System.DBNull.Value ? string.Empty : riga2["UDM"].ToString();
                        DataRow rwDati               = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                        rwDati["IDDISPOSITIVO"]      = riga.Cells["IDDISPOSITIVO"].Value.ToString();
                        rwDati["ID"]                 = riga2["ID"];
                        rwDati["IDDESCRI"]           = riga2["IDDESCRI"];
                        rwDati["DESCRI"]             = riga2["DESCRI"];
                        rwDati["UDM"]                = sUdm;
                        rwDati["TIPO"]               = riga2["TIPO"];
                        rwDati["NR"]                 = rwDati["TIPO"].ToString() == "M" ? Nr : rwDati["TIPO"].ToString() == "A" ? 30 + Nr : rwDati["TIPO"].ToString() == "I" ? 60 + Nr : 100 + Nr;
                        rwDati["ST_SHOW"]            = riga2["ST_SHOW"] == System.DBNull.Value ? true : Convert.ToBoolean  ( riga2["ST_SHOW"] );
                        rwDati["ST_COLOR"]           = riga2["ST_COLOR"] == System.DBNull.Value ? System.Drawing.Color.Black : Color.FromArgb(Convert.ToInt32  ( riga2["ST_COLOR"]));
                        _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rwDati);
                        
                        Nr++;

                        // A minimum row is added only when both a minimum value and its
                        // description exist. It takes ID_MIN, TIPO "B" and the plain Nr with no
                        // offset, and it shares IDDESCRI and unit with its parent quantity. For
                        // example, an "M" row at Nr = 0 followed by a minimum and a maximum gives
                        // NR 0, 1 and 2, and the next quantity starts at 3.
                        if (riga2["VAL_MIN"] != System.DBNull.Value &&
                            riga2["DETT_MIN_DESCRI"] != System.DBNull.Value)
                        {
                            rwDati                       = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            rwDati["IDDISPOSITIVO"]      = riga.Cells["IDDISPOSITIVO"].Value.ToString();
                            rwDati["ID"]                 = riga2["ID_MIN"];
                            rwDati["IDDESCRI"]           = riga2["IDDESCRI"];
                            rwDati["DESCRI"]             = riga2["DETT_MIN_DESCRI"].ToString ();
                            rwDati["UDM"]                = sUdm;
                            rwDati["TIPO"]               = "B";
                            rwDati["NR"]                 = Nr;
                            // Visibility and colour for the minimum row come from its own DETT_MIN
                            // columns, with the same defaults of visible and black.
                            rwDati["ST_SHOW"]            = riga2["DETT_MIN_SHOW"] == System.DBNull.Value ? true : Convert.ToBoolean(riga2["DETT_MIN_SHOW"]);
                            rwDati["ST_COLOR"]           = riga2["DETT_MIN_COLOR"] == System.DBNull.Value ? System.Drawing.Color.Black : Color.FromArgb(Convert.ToInt32(riga2["DETT_MIN_COLOR"]));
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rwDati);
                            
                            Nr++;
                        }

                        // The maximum row follows the same rule as the minimum row, using ID_MAX,
                        // the DETT_MAX columns and TIPO "Z".
                        if (riga2["VAL_MAX"] != System.DBNull.Value &&
                            riga2["DETT_MAX_DESCRI"] != System.DBNull.Value)
                        {
                            rwDati                       = _dsGrandezze.Tables["GRANDEZZE"].NewRow();
                            rwDati["ID"]                 = riga2["ID_MAX"];
                            rwDati["IDDISPOSITIVO"]      = riga.Cells["IDDISPOSITIVO"].Value.ToString();
                            rwDati["IDDESCRI"]           = riga2["IDDESCRI"];
                            rwDati["DESCRI"]             = riga2["DETT_MAX_DESCRI"].ToString();
                            rwDati["UDM"]                = sUdm;
                            rwDati["TIPO"]               = "Z";
                            rwDati["NR"]                 = Nr;
                            rwDati["ST_SHOW"]            = riga2["DETT_MAX_SHOW"] == System.DBNull.Value ? true : Convert.ToBoolean(riga2["DETT_MAX_SHOW"]);
                            rwDati["ST_COLOR"]           = riga2["DETT_MAX_COLOR"] == System.DBNull.Value ? System.Drawing.Color.Black : Color.FromArgb(Convert.ToInt32(riga2["DETT_MAX_COLOR"]));
                            _dsGrandezze.Tables["GRANDEZZE"].Rows.Add(rwDati);
                            
                            Nr++;
                        }
                    }
                }
            }

            // With no instrument rows, the grid is bound to a new single-column table holding one
            // localized message. This binding replaces the dataset, so the layout handler sees one
            // band and one column.
            if (_dsGrandezze.Tables["STRUMENTO"].Rows.Count == 0)
            {
                DataTable dtNulla = new DataTable();
                dtNulla.Columns.Add("EV_DESCRI", typeof(string));
                dtNulla.Rows.Add (MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
                wt_ElencoGrandezze.DataSource = dtNulla;
                bReturn = false;
            }
            else
            {
                // The whole dataset is bound, not just one table, so the grid can show instruments
                // and their quantities as a hierarchy.
                wt_ElencoGrandezze.DataSource = _dsGrandezze;
            }

            return bReturn;

        }
        /// <summary>
        /// The setter keeps the connection object and passes its connectionString on to
        /// _dtDispositivo. A null value clears that string to empty, so later queries in
        /// InizializzaWizard and CaricaGrandezze have no connection to use.
        /// </summary>
        public DBLibrary.Connessione.DBConnection Connessione
        {
            set{
                _sConn = string.Empty;
                if(value != null)
                    _sConn = value.connectionString ;

                _conn = value;
                _dtDispositivo.ConnectionString = _sConn;
            }
            get
            {
                return _conn ;
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, calls CreaStrutturaDati. Set this before
        /// loading data; the getter then decides which id type and which query branch
        /// CaricaGrandezze uses.
        /// </summary>
        public bool OnlyDatalogger
        { 
            set {
                _bOnlyDatalogger = value;
                CreaStrutturaDati();
            }
            get
            {
                return _bOnlyDatalogger ;
            }
        }

        /// <summary>
        /// Must run after Connessione is set. The query language is the upper-cased current culture
        /// name. The instrument list is bound to wt_ElencoStrumenti for selection.
        /// </summary>
        public void InizializzaWizard()
        {
            _dtDispositivo.Lingua = MDIMainForm.resourceMan.Culture.Name.ToUpper();
            DataTable stazioni = _dtDispositivo.DaiStrumentiMonitorati();
            wt_ElencoStrumenti.DataSource = stazioni;
            // The default start date goes back the number of days stored in TNET_DurataStorico on
            // the first configuration row, parsed as a double. For example, "30" sets the start to
            // 30 days before now, and the end is set to now.
            wt_init.Value = wt_init.Value = DateTime.Now.AddDays(-double.Parse(MDIMainForm._configurazione.TNET_Config.Rows[0]["TNET_DurataStorico"].ToString()) );
            wt_end.Value = DateTime.Now;
            // Calls GestioneStep(true), just as the Next button does, once the list and dates are
            // in place.
            GestioneStep(true);
        }
    }
}
