/*
 * Styles grdExtraMailSetup when its layout is built. It has a parent band of description rows with
 * hidden headers, and a child band whose visible columns, widths and captions come from
 * _colWidthExtraMail and _colMap. Editing is then limited by the BeforeEnterEditMode handler, and
 * both the grid's cell updates and the wt_ExtraMailEnable check box set the same pair of flags,
 * Modificato and ModificataMail. A grid's CellChange handler swaps the row selector image, and
 * three delegate signatures and a Record type with a process-wide ID counter complete the class
 * part.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Resources;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.Sockets;
using System.Web.Services.Description;
using System.Linq;
using System.Runtime.InteropServices;
using Infragistics.Win.UltraWinTabControl;
using DevExpress.XtraPrinting;
using Infragistics.Excel;
using Infragistics.UltraChart.Resources.Appearance;
using DBLibrary;
using BLLibrary;
using DevExpress.XtraReports;
using MimeKit;
using System.Security.Principal;
using System.Web;
using wtProtocols;

namespace AlnoTia.pnl
{
    public partial class pnlInfoStrumento : wt_panel
    {
        #region InitializeLayout
        private void grdExtraMailSetup_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The handler casts sender without checking, so it must only be wired to an UltraGrid.
            // The code below also indexes Bands[1], so the bound data must have a child band or
            // the layout step throws.
            Infragistics.Win.UltraWinGrid.UltraGrid grd = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;
            // Options set on e.Layout.Override apply to both bands. The Bands[0] and Bands[1]
            // overrides below then restyle each level separately.
            e.Layout.Override.RowSelectorWidth = 18;
            // Only the child band gets styled headers, because the parent band's headers are
            // hidden further down.
            e.Layout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[1].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            // With BackColorAlpha set to UseAlphaLevel, an alpha level of 1 out of 255 leaves the
            // row selector background almost fully see-through. The image index 0 set here is the
            // starting image that grd_CellChange later replaces.
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;

            // The parent band's normal and selected cell appearances use the same colours,
            // gradient and weight, so selecting a description row does not change how it looks.
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dashed;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            // AlphaLevel 0 has no effect here because BackColorAlpha is Opaque, which ignores the
            // alpha level.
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
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            // The 20-pixel gap above each parent row visually separates the groups. Child rows get
            // a 5-pixel gap below.
            e.Layout.Bands[0].Override.RowSpacingBefore = 20;

            e.Layout.Bands[1].Override.RowSpacingBefore = 5;
            e.Layout.Bands[1].Override.CellSpacing = 2;
            e.Layout.Bands[1].Override.CellPadding = 0;
            // Separate labels placed on the left draw each child column's caption beside its cell
            // in the row layout rather than in a shared header strip.
            e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
            e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

            e.Layout.Bands[1].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dashed;
            e.Layout.Bands[1].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[1].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[1].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[1].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            // Unlike the parent band, selected and active child cells turn bold, so the row being
            // worked on stands out while keeping the same gradient as unselected cells.
            e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            // ExtendFirstColumn merges the row selector header area into the first column header
            // instead of leaving an empty box above the selectors.
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ExtendFirstColumn;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            grd.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            // Users can neither add nor delete rows, so the grid always shows exactly the rows of
            // its data source.
            grd.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grd.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

            #region grdExtraMailSetup - Configurazione Colonne

            // The parent band shows only its description: headers are off and the TIPO column is
            // hidden but still part of each row.
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Columns["TIPO"].Hidden = true;

            // The width uses integer arithmetic. A grid 500 pixels wide gives 4*500/5 = 400, and
            // one 503 pixels wide gives 2012/5 = 402, the remainder being dropped.
            e.Layout.Bands[0].Columns["DESCRI"].Width = 4 * grd.Width / 5;

            e.Layout.Bands[1].ColHeadersVisible = true;

            // SortSingle means that clicking a header sorts by that one column and replaces any
            // earlier sort.
            e.Layout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;

            // Each child column is shown only if _colWidthExtraMail has an entry for its key with
            // a positive value. For example, an entry of 120 shows the column 120 pixels wide with
            // its caption from _colMap, an entry of 0 or less hides it, and a key with no entry is
            // hidden too. The table is read by casting to Int32, so its values must be boxed ints.
            for (int j = 0; j < e.Layout.Bands[1].Columns.Count; ++j)
            {
                // Each column has its own try block, so a failure shows a message box for that
                // column and the loop goes on with the next one.
                try
                {
                    if (_colWidthExtraMail.Contains(e.Layout.Bands[1].Columns[j].Key))
                    {
                        if ((Int32)_colWidthExtraMail[e.Layout.Bands[1].Columns[j].Key] > 0)
                        {
                            e.Layout.Bands[1].Columns[j].Width = (Int32)_colWidthExtraMail[e.Layout.Bands[1].Columns[j].Key];
                            // The caption is set only for visible columns, after the width, so a
                            // hidden column keeps its bound caption.
                            e.Layout.Bands[1].Columns[j].Header.Caption = _colMap[e.Layout.Bands[1].Columns[j].Key].ToString();
                        }
                        else
                        {
                            e.Layout.Bands[1].Columns[j].Hidden = true;
                        }
                    }
                    else
                    {
                        e.Layout.Bands[1].Columns[j].Hidden = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            #endregion
        }
        #endregion

        #region AfterRowUpdate
        #region grdExtraMailSetup
        /// <summary>
        /// Every cell except those in EXTRAINFOMAIL_ABILITATO is cancelled before entering edit
        /// mode. This makes the grid read-only apart from that column, whatever column-level
        /// settings say. The test uses ActiveCell, not the event arguments, so it depends on the
        /// grid having an active cell when editing starts.
        /// </summary>
        private void grdExtraMailSetup_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (grdExtraMailSetup.ActiveCell.Column.Key != "EXTRAINFOMAIL_ABILITATO")
            e.Cancel = true;
        }
        /// <summary>
        /// Any committed cell change sets both flags. Because of the edit-mode filter above, in
        /// practice this means a change to EXTRAINFOMAIL_ABILITATO.
        /// </summary>
        private void grdExtraMailSetup_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            Modificato = true;
            ModificataMail = true;
        }
        #endregion
        #endregion

        #region CellChange
        /// <summary>
        /// The handler takes the cell from its arguments and not from a fixed grid, so it can serve
        /// any grid it is attached to. Index 4 replaces the index 0 set for all row selectors at
        /// layout time, marking this row in its selector as soon as a cell's content changes,
        /// before the update is committed.
        /// </summary>
        private void grd_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            e.Cell.Row.RowSelectorAppearance.Image = 4;
        }
        #endregion

        #region wt_ExtraMailEnable_CheckedChanged
        /// <summary>
        /// Sets the same two flags as a grid cell update, so a change in either the check box or
        /// the grid leaves the panel in the same modified state.
        /// </summary>
        private void wt_ExtraMailEnable_CheckedChanged(object sender, EventArgs e)
        {
            Modificato = true;
            ModificataMail = true;
        }
        #endregion

        /// <summary>
        /// Parameterless callback signatures. The third delegate also carries a Guid and two
        /// booleans, which handlers receive as IDstr, Abilitato and bRicostruisci.
        /// </summary>
        public delegate void AggiornamentoAllarmi();
        public delegate void AggiornamentoTPCEvent();
        public delegate void AggiornamentoStrTPCEvent(Guid IDstr,bool Abilitato, bool bRicostruisci);
        /// <summary>
        /// Pairs a string with an ID taken from a counter shared by every Record in the process.
        /// </summary>
        public class Record
        {
            int id;
            /// <summary>
            /// Static, so the count carries across all instances and is never reset here. The first
            /// Record created gets ID 1, the next 2, and so on.
            /// </summary>
            static int autoIncId = 0;
            string data;

            public Record(string data)
            {
                // The counter is increased first and the new value is then stored, so IDs start at
                // 1, not 0, and no two Records created one after the other share an ID.
                this.id = autoIncId = autoIncId + 1;
                this.data = data;

            }

            /// <summary>
            /// The ID and Data properties are read-only, so both values are fixed for the life of
            /// the object once the constructor has set them.
            /// </summary>
            public int ID
            {
                get { return id; }

            }

            public string Data
            {
                get { return data; }
            }
        }

    }
}
