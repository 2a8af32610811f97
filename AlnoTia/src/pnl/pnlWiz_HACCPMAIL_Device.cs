/*
 * Builds a panel where one alert recipient's links to devices are edited. The caller sets
 * Destinatario, DispositiviAssociati and ElencoDispositivi, then calls SettaPanel, which builds a
 * private grid table with one tick-box row per device, pre-ticked where a link already exists.
 * Confirming writes the "link all" flag back to the recipient row, deletes every existing link for
 * that recipient and re-adds one link per ticked device, unless "link all" is set. Risultato stays
 * Cancel unless confirmation completes, so the caller reads it after the panel closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win.UltraWinGrid;

namespace AlnoTia.pnl
{
	/// <summary>
	/// The class is not partial, so ChiudiPanel, which both buttons call, comes from wt_panel or
	/// one of its base classes.
	/// </summary>
	public class pnlWiz_HACCPMAIL_Device : wt_panel
    {
        /// <summary>
        /// Owns the two image lists and the tooltip manager, which are created with it in
        /// InitializeComponent. Dispose releases all three through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlBtn;
		private Infragistics.Win.Misc.UltraLabel lblDesti;
        private Infragistics.Win.Misc.UltraLabel lblEnable;
        /// <summary>
        /// Bound to the private table that SettaPanel builds. Its BeforeEnterEditMode handler keeps
        /// ABILITATO as the only editable column.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grdSource;
		/// <summary>
		/// A label that acts as the confirm button through its Click handler. wt_btnCancel works
		/// the same way for cancelling.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
		private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel lblCaption;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
        /// <summary>
        /// Holds the recipient box, the link-all tick box and the grid. The constructor docks it to
        /// fill panel1, and SettaPanel makes it visible.
        /// </summary>
        private System.Windows.Forms.Panel pnlStep1;
        /// <summary>
        /// Starts as Cancel and becomes OK only at the end of a confirmation that completes without
        /// throwing.
        /// </summary>
        private System.Windows.Forms.DialogResult _dlgRes = DialogResult.Cancel;
        private string _sLingua = "IT";
        /// <summary>
        /// SettaPanel shows image 0 of this list in pictCaption.
        /// </summary>
        private System.Windows.Forms.ImageList imgCaption;
        /// <summary>
        /// Assigned as grdSource.ImageList, so the row selector image indexes 0 and 1 used by the
        /// grid handlers refer to this list.
        /// </summary>
        private System.Windows.Forms.ImageList icone;
        /// <summary>
        /// Docked to fill the space between the caption bar at the top and the button bar at the
        /// bottom. It hosts pnlStep1.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private AlnoTia.ctrl.wt_CheckAttribute wt_All;
        /// <summary>
        /// Shows the recipient text only. InitializeComponent sets it as not editable.
        /// </summary>
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Desti;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;

        /// <summary>
        /// Only builds the controls. The grid stays unbound until SettaPanel runs.
        /// </summary>
        public pnlWiz_HACCPMAIL_Device()
        {
            InitializeComponent();
            // Lets the step panel fill its docked parent instead of keeping the fixed designer
            // size.
            this.pnlStep1.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Recipient row. Its "IDDesti" value is the key for links, its "Destinatario" text is
        /// shown, and its "Tutti" field must hold a bool.
        /// </summary>
        public DataRow Destinatario { get; set; }
        /// <summary>
        /// Link table shared with the caller and edited in place. Rows are matched on IDDesti and
        /// IDDISPOSITIVO.
        /// </summary>
        public DataTable DispositiviAssociati { get; set; }
        /// <summary>
        /// Every selectable device. Each row needs IDDISPOSITIVO and DESCRI.
        /// </summary>
        public DataTable ElencoDispositivi { get; set; }


        /// <summary>
        /// Leaves _dlgRes unchanged. It is still Cancel unless a confirmation has already
        /// completed.
        /// </summary>
        private void wt_btnCancel_Click(object sender, System.EventArgs e)
        {
            ChiudiPanel();
        }

        /// <summary>
        /// If any step below throws, the message is shown, the panel stays open and _dlgRes is not
        /// set to OK. Changes made before the throw, such as the Tutti value or deleted links,
        /// remain in the shared tables.
        /// </summary>
        private void wt_btnEnd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The flag is stored first. When it is set, the steps below delete the links and
                // add none back, so the flag alone records "all devices".
                this.Destinatario["Tutti"] = this.wt_All.Checked;
                // Commits a pending cell edit to the bound table, so a tick the user has just
                // clicked is counted below.
                this.grdSource.UpdateData();

                // Removes every current link for this recipient. On rows added since the last
                // AcceptChanges, Delete drops the row outright; on other rows it marks them
                // Deleted, which keeps them out of later Select results.
                foreach (DataRow r in this.DispositiviAssociati.Select("IDDesti = '" + this.Destinatario["IDDesti"].ToString() + "'"))
                {
                    r.Delete();
                }

                // Example: with devices A, B and C where only B is ticked and link-all is clear,
                // exactly one link row is added, for B.
                if (!this.wt_All.Checked)
                {
                    // Rows are read from the bound table, not from the grid view. The DESCRI sort
                    // applied in the grid therefore does not affect the order in which links are
                    // added.
                    foreach (DataRow r in (this.grdSource.DataSource as DataTable).Rows)
                    {
                        // SettaPanel fills ABILITATO with true or false for every row, so each row
                        // reaching this cast holds a value from that table.
                        if ((bool)r["ABILITATO"])
                        {
                            // Values are placed by column position, so the link table's columns
                            // must be a new key, then IDDesti, then IDDISPOSITIVO.
                            this.DispositiviAssociati.Rows.Add(new object[] { Guid.NewGuid(), this.Destinatario["IDDesti"], r["IDDISPOSITIVO"] });
                        }
                    }
                }

                // Set before ChiudiPanel, so a caller that reads Risultato after the panel closes
                // sees OK.
                _dlgRes = DialogResult.OK;
                ChiudiPanel();
            }
            catch (Exception ex)
            {
                // A retry after this message first deletes the recipient's links again, including
                // any added during the failed attempt. The retry therefore does not leave
                // duplicate links.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Must run after the three data properties are set and before the panel is shown.
        /// </summary>
        public bool SettaPanel()
        {
            // Returns true only when every step finishes. On an exception the caller gets false,
            // and the panel may be partly filled, for example with the grid bound but the tick box
            // not restored.
            bool res = false;

            try
            {
                // The grid is bound to this private copy, so ticking boxes leaves
                // DispositiviAssociati untouched until confirmation.
                DataTable tbl = new DataTable();

                // ABILITATO must be typed bool because confirmation casts it directly.
                // IDDISPOSITIVO is copied from this table into new link rows.
                tbl.Columns.Add("IDDISPOSITIVO", typeof(Guid));
                tbl.Columns.Add("DESCRI", typeof(string));
                tbl.Columns.Add("ABILITATO", typeof(bool));

                // With an empty ElencoDispositivi the grid is bound to an empty table, and
                // confirmation then adds no links.
                foreach (DataRow r in this.ElencoDispositivi.Rows)
                {
                    // A device starts ticked when at least one link row matches both the recipient
                    // and the device.
                    DataRow[] res1 = this.DispositiviAssociati.Select("IDDesti = '" + this.Destinatario["IDDesti"].ToString() + "' AND IDDISPOSITIVO = '" + r["IDDISPOSITIVO"].ToString() + "'");
                    // The tick is true whenever res1 has at least one row. Duplicate link rows for
                    // the same recipient and device still give a single grid row.
                    tbl.Rows.Add(new object[] { r["IDDISPOSITIVO"], r["DESCRI"], res1.Length != 0 });
                }

                // Binding the data source raises grdSource_InitializeLayout, which sizes, hides
                // and sorts the columns of this table.
                this.grdSource.DataSource = tbl;
                this.wt_Desti.Value = this.Destinatario["Destinatario"].ToString();
                // The cast requires "Tutti" to hold a bool. A DBNull value throws, and the catch
                // below handles it.
                this.wt_All.Checked = (bool)this.Destinatario["Tutti"];

                pnlStep1.Visible = true;
                pictCaption.Image = imgCaption.Images[0];
                // These resource texts replace the caption and label texts set in
                // InitializeComponent.
                lblCaption.Text = MDIMainForm.resourceMan.getString("pnlWiz_HACCPMAIL_Device_Caption", "");
                lblDesti.Text = MDIMainForm.resourceMan.getString("pnlWiz_HACCPMAIL_Desti", "");
                lblEnable.Text = MDIMainForm.resourceMan.getString("pnlWiz_HACCPMAIL_Enable", "");
                // Skipped if any earlier step throws, because control jumps to the catch.
                wt_btnEnd.Enabled = wt_btnCancel.Enabled = true;

                // Set explicitly as well, because CheckedChanged does not fire when the restored
                // value equals the current one.
                this.grdSource.Enabled = !this.wt_All.Checked;
                res = true;
            }
            catch
            {
                // The exception is discarded. The only signal to the caller is the false result.
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Styles the grid when it binds, and shows only the DESCRI and ABILITATO columns.
        /// </summary>
        private void grdSource_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The handler casts whichever grid raised the event, but only grdSource is wired to
            // it.
            UltraGrid grd = (UltraGrid)sender;
            grd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            grd.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            // InitializeComponent turns flat mode on, but this handler runs later, at binding, so
            // flat mode ends up off.
            grd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            grd.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            // Sets the row selector width to 18.
            e.Layout.Override.RowSelectorWidth = 18;

            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;

            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
            // AlphaLevel 1 combined with UseAlphaLevel draws the row selector background almost
            // fully transparent.
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            // Row selector images are indexes into the icone list assigned to the grid. Image 0 is
            // the resting image and image 1 marks the active row.
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;

            // Cells get a raised soft border and a vertical grey gradient with black,
            // left-aligned, vertically centred text.
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Selected cells repeat the exact cell appearance above, so selecting a cell does not
            // change how it looks.
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171, 180, 185);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

            // Rows and selected rows are drawn transparent, so only the cell appearance shows.
            // Together with the matching selected-cell colours, the active row is marked only by
            // row selector image 1.
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;

            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

            // Adds spacing of 10 before each row.
            e.Layout.Bands[0].Override.RowSpacingBefore = 10;

            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            // Hides the column headers, so the tick and description columns have no captions.
            e.Layout.Bands[0].ColHeadersVisible = false;

            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
            {
                if (col.Key == "ABILITATO")
                {
                   // Column widths are taken from the grid width using integer division. At the
                   // designer width of 679, ABILITATO gets 135 pixels (679 / 5) and DESCRI gets
                   // 407 pixels (2037 / 5). The remaining width is left empty.
                   col.Width = grd.Width / 5;
                }
                else if (col.Key == "DESCRI")
                {
                   col.Width = (3 * grd.Width) / 5;
                }
                else
                {
                   // IDDISPOSITIVO stays bound so that confirmation can read it, but it is hidden
                   // from the user.
                   col.Hidden = true;
                }
            }

            // Sorts rows by description in ascending order, since false means not descending.
            e.Layout.Bands[0].SortedColumns.Add("DESCRI", false);
        }

        /// <summary>
        /// Together with the deactivate and initialize handlers, keeps image 1 on the active row
        /// only.
        /// </summary>
        private void grd_AfterRowActivated(object sender, System.EventArgs e)
        {
            UltraGrid grd = (UltraGrid) sender;
            // ActiveRow is checked for null before its image is changed.
            if (grd.ActiveRow != null) grd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        private void grd_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid grd = (UltraGrid) sender;
            // Resets the row being left before the newly active row gets image 1.
            if (grd.ActiveRow != null) grd.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        private void grd_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Each row starts with the resting image 0 as the grid creates it, including rows
            // created when SettaPanel rebinds the grid.
            e.Row.RowSelectorAppearance.Image = 0;
        }

        private void grd_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraGrid grd = sender as UltraGrid;
            // Any cell outside ABILITATO has edit mode cancelled, so DESCRI stays read-only and
            // only the tick can change.
            if (grd.ActiveCell.Column.Key != "ABILITATO")
            {
                e.Cancel = true;
                return;
            }
            // The row being edited is also given image 1, the same marker the active row gets.
            grd.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Read by the caller once the panel has closed.
        /// </summary>
        public DialogResult Risultato
        {
            get
            {
                return _dlgRes;
            }
        }

        /// <summary>
        /// Disables the device list while "link all" is ticked, because confirmation then ignores
        /// individual ticks.
        /// </summary>
        private void wt_All_CheckedChanged(object sender, System.EventArgs e)
        {
            this.grdSource.Enabled = !this.wt_All.Checked;
        }

        /// <summary>
        /// When disposing is false, only the base class runs. The components container is released
        /// only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the click, check-changed and grid event handlers used
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlWiz_HACCPMAIL_Device));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.wt_All = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Desti = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblEnable = new Infragistics.Win.Misc.UltraLabel();
            this.lblDesti = new Infragistics.Win.Misc.UltraLabel();
            this.grdSource = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.icone = new System.Windows.Forms.ImageList(this.components);
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.imgCaption = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlBtn.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).BeginInit();
            this.pnlCaption.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBtn
            // 
            this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.pnlBtn.Controls.Add(this.wt_btnEnd);
            this.pnlBtn.Controls.Add(this.wt_btnCancel);
            this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtn.Location = new System.Drawing.Point(0, 573);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(750, 29);
            this.pnlBtn.TabIndex = 0;
            // 
            // wt_btnEnd
            // 
            appearance1.Image = resources.GetObject("appearance1.Image");
            this.wt_btnEnd.Appearance = appearance1;
            this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance2.Image = resources.GetObject("appearance2.Image");
            this.wt_btnEnd.HotTrackAppearance = appearance2;
            this.wt_btnEnd.ImageSize = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.Location = new System.Drawing.Point(712, 2);
            this.wt_btnEnd.Name = "wt_btnEnd";
            this.wt_btnEnd.Size = new System.Drawing.Size(33, 26);
            this.wt_btnEnd.TabIndex = 33;
            this.wt_btnEnd.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnEnd.Click += new System.EventHandler(this.wt_btnEnd_Click);
            // 
            // wt_btnCancel
            // 
            appearance3.Image = resources.GetObject("appearance3.Image");
            this.wt_btnCancel.Appearance = appearance3;
            this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.Image = resources.GetObject("appearance4.Image");
            this.wt_btnCancel.HotTrackAppearance = appearance4;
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
            this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.pnlStep1.Controls.Add(this.wt_All);
            this.pnlStep1.Controls.Add(this.wt_Desti);
            this.pnlStep1.Controls.Add(this.lblEnable);
            this.pnlStep1.Controls.Add(this.lblDesti);
            this.pnlStep1.Controls.Add(this.grdSource);
            this.pnlStep1.Location = new System.Drawing.Point(6, 0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(738, 500);
            this.pnlStep1.TabIndex = 1;
            // 
            // wt_All
            // 
            appearance5.ForeColor = System.Drawing.Color.White;
            this.wt_All.Appearance = appearance5;
            this.wt_All.BackColor = System.Drawing.Color.Transparent;
            this.wt_All.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_All.CheckValue = "False";
            this.wt_All.EditLock = false;
            this.wt_All.Location = new System.Drawing.Point(217, 33);
            this.wt_All.Name = "wt_All";
            this.wt_All.Size = new System.Drawing.Size(262, 20);
            this.wt_All.TabIndex = 73;
            this.wt_All.TRUEValue = "";
            this.wt_All.Value = false;
            this.wt_All.CheckedChanged += new System.EventHandler(this.wt_All_CheckedChanged);
            // 
            // wt_Desti
            // 
            this.wt_Desti.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.wt_Desti.AnchorTxt = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.wt_Desti.BackColor = System.Drawing.Color.FromArgb(191, 191, 200);
            this.wt_Desti.BackColorTxt = System.Drawing.Color.White;
            this.wt_Desti.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Desti.Editable = false;
            this.wt_Desti.EditLock = true;
            this.wt_Desti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_Desti.Location = new System.Drawing.Point(217, 5);
            this.wt_Desti.MaxLength = 255;
            this.wt_Desti.MultilineText = false;
            this.wt_Desti.Name = "wt_Desti";
            this.wt_Desti.PasswordChar = '\0';
            this.wt_Desti.Required = false;
            this.wt_Desti.Size = new System.Drawing.Size(490, 21);
            this.wt_Desti.StringValue = "ultraTextEditor1";
            this.wt_Desti.TabIndex = 72;
            this.wt_Desti.TextWidth = 489;
            this.wt_Desti.Value = "ultraTextEditor1";
            // 
            // lblEnable
            // 
            appearance6.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.TextHAlignAsString = "Right";
            appearance6.TextVAlignAsString = "Middle";
            this.lblEnable.Appearance = appearance6;
            this.lblEnable.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblEnable.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblEnable.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnable.Location = new System.Drawing.Point(28, 32);
            this.lblEnable.Name = "lblEnable";
            this.lblEnable.Size = new System.Drawing.Size(183, 21);
            this.lblEnable.TabIndex = 71;
            this.lblEnable.Text = "Associa tutti strumenti";
            // 
            // lblDesti
            // 
            appearance7.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.TextHAlignAsString = "Right";
            appearance7.TextVAlignAsString = "Middle";
            this.lblDesti.Appearance = appearance7;
            this.lblDesti.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDesti.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.None;
            this.lblDesti.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            this.lblDesti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesti.Location = new System.Drawing.Point(28, 5);
            this.lblDesti.Name = "lblDesti";
            this.lblDesti.Size = new System.Drawing.Size(183, 21);
            this.lblDesti.TabIndex = 71;
            this.lblDesti.Text = "Destinatario";
            // 
            // grdSource
            // 
            this.grdSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grdSource.Cursor = System.Windows.Forms.Cursors.Default;
            appearance8.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance8.BackColorDisabled = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance8.BackColorDisabled2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdSource.DisplayLayout.Appearance = appearance8;
            this.grdSource.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSource.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdSource.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdSource.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdSource.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance9.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook1.Appearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Transparent;
            appearance10.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Transparent;
            appearance11.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
            appearance11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance11;
            appearance12.BorderColor = System.Drawing.Color.Transparent;
            appearance12.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance12;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.Standard;
            appearance13.BorderColor = System.Drawing.Color.Black;
            appearance13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Black;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance14;
            appearance15.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance15.ImageBackground")));
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance15;
            appearance16.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance16.ImageBackground")));
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance16;
            this.grdSource.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdSource.ImageList = this.icone;
            this.grdSource.Location = new System.Drawing.Point(28, 59);
            this.grdSource.Name = "grdSource";
            this.grdSource.Size = new System.Drawing.Size(679, 434);
            this.grdSource.TabIndex = 20;
            this.grdSource.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdSource.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grdSource.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
            this.grdSource.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grd_BeforeEnterEditMode);
            this.grdSource.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
            this.grdSource.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
            this.grdSource.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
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
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            this.pnlCaption.Controls.Add(this.lblCaption);
            this.pnlCaption.Controls.Add(this.pictCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(750, 73);
            this.pnlCaption.TabIndex = 34;
            // 
            // lblCaption
            // 
            appearance17.FontData.BoldAsString = "True";
            appearance17.FontData.Name = "Microsoft Sans Serif";
            appearance17.FontData.SizeInPoints = 14F;
            appearance17.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance17;
            this.lblCaption.Location = new System.Drawing.Point(104, 25);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(618, 28);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Strumenti HACCP associati";
            // 
            // pictCaption
            // 
            this.pictCaption.BorderShadowColor = System.Drawing.Color.Empty;
            this.pictCaption.Image = resources.GetObject("pictCaption.Image");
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
            this.panel1.BackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pnlStep1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(750, 500);
            this.panel1.TabIndex = 35;
            // 
            // pnlWiz_HACCPMAIL_Device
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCaption);
            this.Controls.Add(this.pnlBtn);
            this.Name = "pnlWiz_HACCPMAIL_Device";
            this.Size = new System.Drawing.Size(750, 602);
            this.pnlBtn.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSource)).EndInit();
            this.pnlCaption.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
