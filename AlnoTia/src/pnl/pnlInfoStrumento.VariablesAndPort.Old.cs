/*
 * Part of the pnlInfoStrumento panel. It handles two grids and a serial-port selector that keeps
 * the instrument's protocol (ModBus or AlnoTia) consistent with its port and module. The HACCP
 * grid and the configuration-variables grid each allow editing of one column only, and any
 * committed change sets Modificato. The configuration grid's visible columns, widths and captions
 * come from _colWidthCustomDescription and _colMap. On a port change, the nullable _bIs_ModBus is
 * reconciled with the port's ISMODBUS flag, the module list is refiltered through GetModuli and
 * the address list is swapped. GetPorteSeriali and GetModuli both build filtered copies of shared
 * tables from _bIs_ModBus.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using BLLibrary;

namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : wt_panel
	{
		public delegate void AggiornamentoTPCEvent();
		public delegate void AggiornamentoAllarmi();
		public delegate void AggiornamentoStrTPCEvent(Guid IDstr, Boolean Abilitato, bool bRicostruisci);

        #region KlasRegion pnlInfoStrumento

        /// <summary>
        /// Simple holder that pairs a string with an ID, taken from a counter shared by every
        /// Record instance.
        /// </summary>
        public class Record
        {
            private int id;
            /// <summary>
            /// Shared by all instances and never reset here, so IDs keep rising for the process
            /// lifetime.
            /// </summary>
            private static int autoIncId;
            private String data;

            public Record(String data)
            {
                // Pre-increment means the first Record gets ID 1, the second 2, and so on.
                this.id = ++autoIncId;
                this.data = data;
            }

            public int ID
            {
                get
                {
                    return this.id;
                }
            }

            public String Data
            {
                get
                {
                    return this.data;
                }
            }
        }

        /// <summary>
        /// Cancels editing for every cell outside the HACCP_ABILITATO column, so that flag is the
        /// only editable value in this grid.
        /// </summary>
        private void grdHACCPMeasures_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (grdHACCPMeasures.ActiveCell.Column.Key != "HACCP_ABILITATO")
                e.Cancel = true;
        }

        /// <summary>
        /// Any committed cell change flags the panel as modified through Modificato.
        /// </summary>
        private void grdHACCPMeasures_AfterCellUpdate(object sender, CellEventArgs e)
        {
            Modificato = true;
        }

        /// <summary>
        /// Applies a fixed visual style to the configuration-variables grid, mostly on band 0. It
        /// then decides per column whether to show it, from the width map.
        /// </summary>
        private void grdSDConfigurationVariables_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGrid grd = (UltraGrid)sender;

            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = System.Drawing.Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = System.Drawing.Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            // Row selectors are kept at a narrow fixed width of 18.
            e.Layout.Override.RowSelectorWidth = 18;
            //Header
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81,94,102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81,94,102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;

            //Selectors
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;

            // Row-layout labels sit to the left of their cells as separate elements, with small
            // spacing between rows and cells.
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;

            //Celle
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;

            // Selected cells keep the normal cell gradient and differ only by bold text.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;

            //ActiveRow
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;

            //Row
            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;

            //SelectedRow
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;

            //RowSelectorHeaderStyle
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;

            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;

            grd.AlphaBlendMode = AlphaBlendMode.AlphaBlendingEnabled;
            // The grid is display and edit only: rows cannot be added or deleted from it.
            grd.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            grd.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

            // Each column is shown only if its key has a positive width in
            // _colWidthCustomDescription; a missing key or a width of 0 or less hides it. For
            // example, a width of 120 shows the column 120 wide, captioned from _colMap.
            for (int j = 0; j < e.Layout.Bands[0].Columns.Count; j++)
            {
                try
                {
                    if (_colWidthCustomDescription.Contains(e.Layout.Bands[0].Columns[j].Key))
                    {
                        if ((int)(_colWidthCustomDescription[e.Layout.Bands[0].Columns[j].Key]) > 0)
                        {
                            // The width is set before the caption lookup. If reading _colMap
                            // throws, the column keeps its new width and its default caption.
                            e.Layout.Bands[0].Columns[j].Width = (int)(_colWidthCustomDescription[e.Layout.Bands[0].Columns[j].Key]);
                            e.Layout.Bands[0].Columns[j].Header.Caption = _colMap[e.Layout.Bands[0].Columns[j].Key].ToString();
                        }
                        else
                        {
                            e.Layout.Bands[0].Columns[j].Hidden = true;
                        }
                    }
                    else
                    {
                        e.Layout.Bands[0].Columns[j].Hidden = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one column is reported in a message box and the loop continues
                    // with the next column, so layout never aborts halfway.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Like the HACCP grid, any committed edit sets Modificato.
        /// </summary>
        private void grdSDConfigurationVariables_AfterCellUpdate(object sender, CellEventArgs e)
        {
            Modificato = true;
        }

        private void grdSDConfigurationVariables_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Only CUSTOM_DESCRI may be edited; entering edit mode on any other column is
            // cancelled.
            if (grdSDConfigurationVariables.ActiveCell.Column.Key != "CUSTOM_DESCRI")
                e.Cancel = true;
        }

        /// <summary>
        /// Reconciles the chosen port with the protocol. While the module is free to change, the
        /// port decides the protocol. Once a module is locked in, a port with the other protocol is
        /// refused.
        /// </summary>
        private void wt_Porta_ValueChanged(object sender, EventArgs e)
        {
            // With no selection, nothing changes and Modificato is left as it was.
            if (wt_Porta.SelectedValue == null)
                return;
            // Snapshot of the protocol before any change, with an unknown protocol counted as
            // AlnoTia (false), so the address list is swapped only when the effective protocol
            // actually flips.
            bool bCambiato = _bIs_ModBus ?? false;
            // Find looks the port up by the table's primary key, so the port table must be keyed
            // on the selected value.
            DataRow dr = wt_Porta.DataSource.Rows.Find(wt_Porta.SelectedValue);
            // Either the module combo is active, or it is disabled and still empty. In both cases
            // the port may set the protocol.
            if (wt_Modulo.Enabled || (!wt_Modulo.Enabled && string.IsNullOrEmpty(wt_Modulo.Value.ToString())))
            {
                // A disabled module combo means this is the first port choice, so the port's flag
                // is always adopted. Otherwise it is adopted only on a mismatch. For example, with
                // _bIs_ModBus null and ISMODBUS true, the protocol becomes ModBus, the module list
                // is refiltered and the module is cleared.
                if (!wt_Modulo.Enabled || (_bIs_ModBus ?? false) != Convert.ToBoolean(dr["ISMODBUS"]))
                {
                    _bIs_ModBus = Convert.ToBoolean(dr["ISMODBUS"]);
                    wt_ModBusProtocol.Checked = _bIs_ModBus ?? false;
                    wt_Modulo.DataSource = GetModuli();
                    wt_Modulo.Value = "";
                }

                // After any valid port choice the user can pick a module.
                wt_Modulo.Enabled = true;

            }
            else
            {
                // Here the module combo is disabled but holds a value, so the protocol is fixed by
                // that module. A port with a different ISMODBUS flag is rejected.
                if (!string.IsNullOrEmpty(wt_Modulo.Value.ToString()))
                {
                    if ((_bIs_ModBus ?? false) != Convert.ToBoolean(dr["ISMODBUS"]))
                    {
                        System.Windows.Forms.MessageBox.Show(
                                                        string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_Err_Porta", "ATTENZIONE: la porta {0} non può essere selezionata in quanto non configurata in modo coerente con il protocollo di comunicazione dello strumento."), 
                                                        wt_Porta.SelectedValue.ToString().ToUpper()), 
                                                        "", 
                                                        MessageBoxButtons.OK, 
                                                        MessageBoxIcon.Stop);
                        // Reverts to the port stored on the instrument record, or to an empty
                        // selection if there is no such record.
                        if (_dtDispositivo.Strumento.Rows.Count > 0)
                            wt_Porta.SelectedValue = _dtDispositivo.Strumento.Rows[0]["PORTA"].ToString();
                        else
                            wt_Porta.SelectedValue = "";
                    }
                }
            }
            // Compares the value before and after the change. For example, false before and true
            // after selects IndirizziModbus; with no flip, the address list is left alone.
            if (bCambiato != (_bIs_ModBus ?? false))
                if (_bIs_ModBus ?? false)
                    wt_Indirizzo.DataSource = MDIMainForm.IndirizziModbus;
                else
                    wt_Indirizzo.DataSource = MDIMainForm.Indirizzi;
            // This is set on every path past the null check, including when the port was rejected
            // and reverted.
            Modificato = true;
        }

        /// <summary>
        /// With the protocol still unknown, returns the shared port table itself. Otherwise it
        /// returns a new table with the same schema holding only ports whose ISMODBUS matches.
        /// </summary>
        private DataTable GetPorteSeriali()
        {
            if (!_bIs_ModBus.HasValue)
                return MDIMainForm.PorteSeriali;
            else
            {
                DataTable dtPorte = MDIMainForm.PorteSeriali.Clone();
                // The boolean formats as True or False, giving a filter such as ISMODBUS = True.
                foreach (DataRow dr in MDIMainForm.PorteSeriali.Select("ISMODBUS = " + (_bIs_ModBus ?? false)))
                    dtPorte.ImportRow(dr);
                return dtPorte;
            }
        }

        /// <summary>
        /// Returns null while the protocol is unknown, which leaves the module combo with no data.
        /// Otherwise it copies the modules that support the current protocol (HAVE_MODBUS or
        /// HAVE_TNET equal to S).
        /// </summary>
        private DataTable GetModuli()
        {
            if (!_bIs_ModBus.HasValue)
                return null;
            else
            {
                DataTable dtModuli = _dtModuli.Clone();
                foreach (DataRow dr in _bIs_ModBus ?? false ? _dtModuli.Select("HAVE_MODBUS = 'S'") : _dtModuli.Select("HAVE_TNET = 'S'"))
                {
                    dtModuli.ImportRow(dr);
                    // ImportRow appends at the end, so the last row is the one just imported. Only
                    // the copy's description is changed; _dtModuli itself is untouched.
                    DataRow drModuli = dtModuli.Rows[dtModuli.Rows.Count - 1];
                    // Adds the protocol label in parentheses to each description, so a module "X"
                    // appears as "X (protocollo ModBus)" or "X (protocollo AlnoTia)" with the
                    // resource text.
                    drModuli["DESCRI"] = dtModuli.Rows[dtModuli.Rows.Count - 1]["DESCRI"] + " ("
                        + ((_bIs_ModBus ?? false) ? MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modbus", "protocollo ModBus") : MDIMainForm.resourceMan.getString("pnlInfoStrumento_AlnoTia", "protocollo AlnoTia")) + ")";
                }

                // Keys the copy on IDMODULO so rows can be found by module ID.
                dtModuli.PrimaryKey = new DataColumn[] { dtModuli.Columns["IDMODULO"] };
                return dtModuli;
            }
        }

        #endregion
    }
}
