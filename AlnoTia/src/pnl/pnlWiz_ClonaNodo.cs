/*
 * Lets the user pick the node this PC is assigned to and saves that choice through
 * MDIMainForm.configFile. SettaPanel must run first: it loads the node list into grdSource, binds
 * an empty copy of its schema to grdDest and moves the node already configured into grdDest. The
 * arrow buttons call MoveInfo to move one row at a time between the two DataTables, keyed on
 * IDNODO, and grdDest never holds more than one row. The end button writes the chosen id, or a new
 * id that matches no node, and Risultato reports OK only after that save succeeds.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;

using DBLibrary.Connessione;
using DBLibrary.Dati;


namespace AlnoTia.pnl {
    public partial class pnlWiz_ClonaNodo : wt_panel{
        /// <summary>
        /// Starts as Cancel and becomes OK only in wt_btnEnd_Click after configFile.Save() returns
        /// true; Risultato exposes it.
        /// </summary>
        DialogResult _dlgRes = DialogResult.Cancel;
        private string _sLingua = "IT";
        #region COSTRUZIONE
        /// <summary>
        /// Docking to fill replaces the designer's fixed size and negative offset, so the step
        /// panel follows panel1's size.
        /// </summary>
        public pnlWiz_ClonaNodo() { 
            InitializeComponent();
            pnlStep1.Dock = DockStyle.Fill;
        }
        #endregion
        #region PRIVATE_EVENTS

        /// <summary>
        /// Leaves _dlgRes unchanged, so Risultato keeps reporting Cancel.
        /// </summary>
        private void wt_btnCancel_Click(object sender, EventArgs e) {
            ChiudiPanel();
        }

        /// <summary>
        /// Both DataSource casts assume SettaPanel has already bound the grids. If Save() returns
        /// false, the panel stays open and _dlgRes stays Cancel, in either branch.
        /// </summary>
        private void wt_btnEnd_Click(object sender, EventArgs e) {
            if (((System.Data.DataTable)grdDest.DataSource).Rows.Count > 0) {
                // grdDest can hold at most one row (see wt_btnSingle_Click), so row 0 is the
                // chosen node.
                MDIMainForm.configFile.SettaIDNodo(((System.Data.DataTable)grdDest.DataSource).Rows[0]["IDNODO"].ToString());
                if (MDIMainForm.configFile.Save()) {
                    _dlgRes = DialogResult.OK;
                    ChiudiPanel();
                }
            }
            else if (MessageBox.Show(MDIMainForm.resourceMan.getString("CLONANODO_NOSEL", "Attenzione: non è stato selezionato alcun nodo, si desidera che nessun nodo sia assegnato a questo PC?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                // With no node chosen, the PC gets a new id instead, drawn again until it matches
                // no IDNODO key in the source table, so no existing node is ever assigned by
                // accident.
                Guid gNodo = Guid.NewGuid();
                bool bStop = true;
                while (bStop) {
                    // Find looks up by the primary key that MoveInfo set on the source table
                    // during SettaPanel.
                    System.Data.DataRow rowX = ((System.Data.DataTable)grdSource.DataSource).Rows.Find(gNodo);
                    if (rowX == null) {
                        bStop = false;
                        break;
                    }
                    gNodo = Guid.NewGuid();
                }
                MDIMainForm.configFile.SettaIDNodo(gNodo.ToString());
                if (MDIMainForm.configFile.Save()) {
                    _dlgRes = DialogResult.OK;
                    ChiudiPanel();
                }
            }
        }

        /// <summary>
        /// Moves the node idNode from dt1 to dt2. Both tables are keyed on IDNODO first, if they
        /// have no key yet, so Rows.Find works. Nothing happens if dt2 already has the node or dt1
        /// does not. Only IDNODO and NOME are copied into the new row, so any other column of the
        /// cloned schema is left unset in the moved row. The new row is added to dt2 before the old
        /// row is deleted from dt1.
        /// </summary>
        private void MoveInfo(System.Data.DataTable dt1, System.Data.DataTable dt2, Guid idNode) {
            if (dt1.PrimaryKey.GetLength(0) == 0)
                dt1.PrimaryKey = new System.Data.DataColumn[1] { dt1.Columns["IDNODO"] };
            if (dt2.PrimaryKey.GetLength(0) == 0)
                dt2.PrimaryKey = new System.Data.DataColumn[1] { dt2.Columns["IDNODO"] };
            System.Data.DataRow dr = dt2.Rows.Find(idNode);
            if (dr != null)
                return;
            dr = dt1.Rows.Find(idNode);
            if (dr == null)
                return;
            // NewRow gives a row with dt2's schema, which matches dt1 because the two tables come
            // from one Clone.
            System.Data.DataRow drX = dt2.NewRow();
            drX["IDNODO"] = dr["IDNODO"];
            drX["NOME"] = dr["NOME"];
            dt2.Rows.Add(drX);
            dr.Delete();
        }

        /// <summary>
        /// Moves the active chosen node back to the source list. The IDNODO cell text must parse as
        /// a Guid, or the Guid constructor throws.
        /// </summary>
        private void wt_btnNoneSingle_Click(object sender, EventArgs e) {
            if (grdDest.ActiveRow != null) {
                MoveInfo((System.Data.DataTable)grdDest.DataSource, (System.Data.DataTable)grdSource.DataSource, new Guid(grdDest.ActiveRow.Cells["IDNODO"].Value.ToString()));
            }
            else
                MessageBox.Show(MDIMainForm.resourceMan.getString("CLONANODO_NOSEL", "Attenzione: non è stato selezionato alcun nodo"));
        }

        /// <summary>
        /// Adds the active source node only while grdDest is empty, which keeps the choice to a
        /// single node. Otherwise it shows the CLONANODO_DUPLI message.
        /// </summary>
        private void wt_btnSingle_Click(object sender, EventArgs e) {
            if (grdSource.ActiveRow != null) {
                if (((System.Data.DataTable)grdDest.DataSource).Rows.Count == 0) {
                    MoveInfo((System.Data.DataTable)grdSource.DataSource, (System.Data.DataTable)grdDest.DataSource, new Guid(grdSource.ActiveRow.Cells["IDNODO"].Value.ToString()));
                    return;
                }
                else
                    MessageBox.Show(MDIMainForm.resourceMan.getString("CLONANODO_DUPLI", "Attenzione: non è stato selezionato alcun nodo"));
            }
            else
                MessageBox.Show(MDIMainForm.resourceMan.getString("CLONANODO_NOSEL", "Attenzione: non è stato selezionato alcun nodo"));
        }
        #endregion
        #region PUBLIC_METHODS
        /// <summary>
        /// Binds both grids, preselects the configured node, then sets the localized labels,
        /// tooltips and caption. It returns true only if every step completes. Any exception is
        /// swallowed and yields false, and the grids may then be left partly bound.
        /// </summary>
        public bool SettaPanel(DBConnection conn, string sLingua) {
            bool r = false;
            try {
                _sLingua = sLingua;
                dtNodo tb = new DBLibrary.Dati.dtNodo(conn);
                System.Data.DataTable dtSource = tb.DaiElenco(false);
                grdSource.DataSource = dtSource;
                // Passing true expands child rows at every level, not only the top one.
                grdSource.Rows.ExpandAll(true);
                System.Data.DataTable dt1 = new System.Data.DataTable();
                // Clone copies columns and constraints but no rows, so grdDest starts empty with
                // the same fields that MoveInfo copies.
                dt1 = dtSource.Clone();
                grdDest.DataSource = dt1;
                // Preselects the node this PC is already configured with. If the stored id is not
                // a valid Guid, no node is preselected and the rest of the setup still runs; MoveInfo
                // still sets the IDNODO keys that wt_btnEnd_Click's Rows.Find needs.
                Guid gNodoCfg;
                Guid.TryParse(MDIMainForm.configFile.DaiIDNodo(), out gNodoCfg);
                MoveInfo((System.Data.DataTable)grdSource.DataSource, (System.Data.DataTable)grdDest.DataSource, gNodoCfg);

                lblEle1.Text = MDIMainForm.resourceMan.getString("CLONANODO_ELE1", "Strumenti da aggiungere al Total Panle Control");
                lblEle2.Text = MDIMainForm.resourceMan.getString("CLONANODO_ELE2", "Strumenti presenti nel Total Panle Control");
                // Each button gets its own UltraToolTipInfo instance, so the second text does not
                // replace the first.
                Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Add", "Aggiungi");
                ToolTipPanel.SetUltraToolTip(wt_btnSingle, ultraToolTipInfo1);
                ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Delete", "Togli");
                ToolTipPanel.SetUltraToolTip(wt_btnNoneSingle, ultraToolTipInfo1);

                pnlStep1.Visible = true;

                // Image 0 of imgCaption is used for the caption picture.
                pictCaption.Image = imgCaption.Images[0];
                lblCaption.Text = MDIMainForm.resourceMan.getString("CLONANODO_CAPTION", "");
                wt_btnEnd.Enabled = true;
                r = true;

            }
            catch {
                r = false;
            }
            return r;
        }

        /// <summary>
        /// Both grids use this handler (it is wired for grdSource and grdDest). All columns except
        /// NOME are hidden, and NOME takes four fifths of the grid width. With integer division, a
        /// 351-pixel grid gives 4*351/5 = 280. Rows are sorted ascending by NOME, and clicking a
        /// cell selects the whole row.
        /// </summary>
        private void grdSource_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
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

            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            // Image 0 of icone is the default row-selector image. The activation handlers below
            // switch it to 1 only for the active row.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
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
            e.Layout.Bands[0].Override.RowSpacingBefore = 10;
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;
            // Column headers are hidden, so the labels lblEle1 and lblEle2 serve as the captions
            // for the two grids.
            e.Layout.Bands[0].ColHeadersVisible = false;
            foreach (UltraGridColumn dc in e.Layout.Bands[0].Columns) {
                if (dc.Key == "NOME")
                    dc.Width = 4 * grd.Width / 5;
                else
                    dc.Hidden = true;
            }
            e.Layout.Bands[0].SortedColumns.Add("NOME", false);
            grd.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
        }

        /// <summary>
        /// Together with grd_BeforeRowDeactivate and grd_InitializeRow, this keeps image 1 on the
        /// active row only, while every other row shows image 0.
        /// </summary>
        private void grd_AfterRowActivated(object sender, EventArgs e) {
            UltraGrid grd = (UltraGrid)sender;
            if (grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Resets the row being left before activation moves on. The event is not cancelled, so the
        /// move always proceeds.
        /// </summary>
        private void grd_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e) {
            UltraGrid grd = (UltraGrid)sender;
            if (grd.ActiveRow != null)
                grd.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed, including rows that MoveInfo adds, so
        /// each one starts with the default image.
        /// </summary>
        private void grd_InitializeRow(object sender, InitializeRowEventArgs e) {
            e.Row.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Setting Cancel blocks in-cell editing on any grid this handler is attached to.
        /// </summary>
        private void grd_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
            e.Cancel = true;
        }
        #endregion
        #region PUBLIC_PROPERTIES
        /// <summary>
        /// Read after the panel closes to tell whether a node id was actually saved.
        /// </summary>
        public DialogResult Risultato {
            get { return _dlgRes; }
        }
        #endregion
    }
}
