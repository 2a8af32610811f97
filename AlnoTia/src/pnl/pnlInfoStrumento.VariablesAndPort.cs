/*
 * Handles the settings panel's grids and the instrument's communication port. The variables grid
 * gets its appearance on layout, and only columns with a positive custom width are shown. Changing
 * the port sets the nullable flags _bIs_ModBus and _bIs_TCPIP from the chosen port's row, and
 * those flags decide which serial ports, modules and address list are offered. The e-mail grid
 * reads a two-level DataSet, built once from Strumento_Configurazione and kept in _dsExtraMail.
 * Edits to either grid, and every port change, set Modificato so the panel knows it has unsaved
 * changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace AlnoTia.pnl
{
	public partial class pnlInfoStrumento : AlnoTia.pnl.wt_panel
	{
        #region Descrizione delle colonne di Stato

        #region StatusGridLayout
        /// <summary>
        /// Runs when the grid builds its layout. It sets the look of the grid, then shows or hides
        /// each column of the first band using _colWidthCustomDescription (width) and _colMap
        /// (caption), both looked up by column key.
        /// </summary>
        private void grdSDConfigurationVariables_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// The sender is cast to the grid because some settings belong to the control itself
			// and not to e.Layout.
			Infragistics.Win.UltraWinGrid.UltraGrid grid = ( Infragistics.Win.UltraWinGrid.UltraGrid )sender;

			grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// Synchronized sizing means that dragging one column's width resizes the matching
			// columns too.
			grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
			grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;

			///Bottoni delle Scrollbar Orizzontali e Verticali trasparenti
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

			e.Layout.Override.RowSelectorWidth = 18;

			// BackColor and BackColor2 are the same colour, so the header is flat even though it
			// supports a gradient.
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
			e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
			e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			// The row selector image is set by number, in the same way the e-mail grid sets 2 and
			// 3 further down.
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.UseAlphaLevel;

			e.Layout.Bands[0].Override.RowSpacingBefore = 5;
			e.Layout.Bands[0].Override.CellSpacing = 2;
			e.Layout.Bands[0].Override.CellPadding = 0;      

			// Labels sit to the left of their cells as separate elements, so each row reads as
			// label and value pairs.
			e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

			e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;  

			// Cells shade vertically from (207,212,215) down to (173,182,187). The selected and
			// active appearances below use the same colours but bold text, so a selection shows
			// only as bold.
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);  
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
		
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);  
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
		
			e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);  
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
			e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			// Rows are transparent, so only the cells and the two-pixel cell spacing set above can
			// be seen.
			e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;

			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;

			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			grid.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
			// No rows can be added or deleted; the grid only edits the rows it was bound to.
			grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True; 

			// Example: a key whose stored width is 120 is shown 120 wide with the caption from
			// _colMap. A stored width of 0, or a key not found in the table, hides the column.
			for(int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
			{
				// Each column has its own try block. A failed cast or lookup shows its message and
				// the loop goes on with the next column, so other columns still get their setup.
				try
				{
					if(_colWidthCustomDescription.Contains(e.Layout.Bands[0].Columns[i].Key))
					{
						if((int) _colWidthCustomDescription[e.Layout.Bands[0].Columns[i].Key] > 0)
						{
							e.Layout.Bands[0].Columns[i].Width = (int) _colWidthCustomDescription[e.Layout.Bands[0].Columns[i].Key];
							e.Layout.Bands[0].Columns[i].Header.Caption = _colMap[e.Layout.Bands[0].Columns[i].Key].ToString();
						}
						else
						{
							e.Layout.Bands[0].Columns[i].Hidden = true;
						}
					}
					// Altrimenti nascondi la colonna
					else
					{
						e.Layout.Bands[0].Columns[i].Hidden = true;
					}							
				}
				catch(Exception exc)
				{
					System.Windows.Forms.MessageBox.Show(exc.Message);
				}
			}
		}

		/// <summary>
		/// Any change to any cell marks the panel as modified.
		/// </summary>
		private void grdSDConfigurationVariables_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			Modificato = true;
		}

		private void grdSDConfigurationVariables_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only the CUSTOM_DESCRI column may enter edit mode; every other cell is cancelled,
			// which keeps those cells read-only.
			if(grdSDConfigurationVariables.ActiveCell.Column.Key != "CUSTOM_DESCRI")
				e.Cancel = true;
		}

		#endregion

		#region Strumento
		//Porta ====================================================================================
		private void wt_Porta_ValueChanged(object sender, System.EventArgs e)
		{
			// Changes that clear the selection are ignored, so the flags and module list stay as
			// they were.
			if (wt_Porta.SelectedValue == DBNull.Value) return;

			// Stores the ModBus flag before any change, so the address list at the end is swapped
			// only if the flag really changes.
			bool orig_bIs_ModBus = this._bIs_ModBus.GetValueOrDefault();

			// Looks up the chosen port by its primary key to read the port's ISMODBUS and ISTCPIP
			// columns.
			DataRow r = wt_Porta.DataSource.Rows.Find(wt_Porta.SelectedValue);

			// The protocol may change only while the module combo is enabled, or disabled with no
			// module chosen. A disabled combo that holds a module falls to the error branch.
			if (wt_Modulo.Enabled || (wt_Modulo.Enabled == false && string.IsNullOrEmpty(wt_Modulo.Value.ToString())))
			{
				// Reloads when the combo is being enabled for the first time or when either
				// protocol flag differs. Example: the flags are ModBus=true, and the new port has
				// ISMODBUS=false. The flags flip, the check boxes follow them, and only AlnoTia
				// modules are listed.
				if (!wt_Modulo.Enabled || 
                    _bIs_ModBus.GetValueOrDefault() != Convert.ToBoolean(r["ISMODBUS"]) || 
                    _bIs_TCPIP.GetValueOrDefault() != Convert.ToBoolean(r["ISTCPIP"])
                    )
				{
					_bIs_ModBus = Convert.ToBoolean(r["ISMODBUS"]);
					_bIs_TCPIP = Convert.ToBoolean(r["ISTCPIP"]);

					wt_ModBusProtocol.Checked = (bool) _bIs_ModBus;
					wt_ModBusTCPIP.Checked = (bool) _bIs_TCPIP;

					wt_Modulo.DataSource = GetModuli();
					// The earlier module may not be in the new list, so the selection is cleared.
					wt_Modulo.Value = string.Empty;
				}

				wt_Modulo.Enabled = true;
			}
			else if ((!string.IsNullOrEmpty(wt_Modulo.Value.ToString())) && _bIs_ModBus.GetValueOrDefault() != Convert.ToBoolean(r["ISMODBUS"]))
			{
				// The message names the port in upper case; the Italian text is the fallback when
				// the resource is missing.
				MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_Err_Porta", "ATTENZIONE: la porta {0} non può essere selezionata in quanto non configurata in modo coerente con il protocollo di comunicazione dello strumento."), wt_Porta.SelectedValue.ToString().ToUpper()), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);

				// Puts back the port stored on the first Strumento row, or clears it when that
				// table has no rows.
				if (_dtDispositivo.Strumento.Rows.Count > 0)
					wt_Porta.SelectedValue = _dtDispositivo.Strumento.Rows[0]["PORTA"].ToString();
				else
					wt_Porta.SelectedValue = String.Empty;
			}

            // Only the ModBus flag picks the address source; a change of TCP/IP alone keeps the
            // current list.
            if (orig_bIs_ModBus != _bIs_ModBus.GetValueOrDefault())
            {
                if (_bIs_ModBus.GetValueOrDefault())
                    this.wt_Indirizzo.DataSource = MDIMainForm.IndirizziModbus;
                else
                    this.wt_Indirizzo.DataSource = MDIMainForm.Indirizzi;
            }

			// Set on every non-null change, including the branch that puts the old port back.
			Modificato = true;
		}

		/// <summary>
		/// Returns the serial ports that match the current flags. While _bIs_ModBus is null no
		/// protocol is known yet, and MDIMainForm.PorteSeriali is returned unfiltered.
		/// </summary>
		private DataTable GetPorteSeriali()
		{
			if (_bIs_ModBus == null) return MDIMainForm.PorteSeriali;

			// Clone copies only the schema; the matching rows are then imported one at a time.
			DataTable dt = MDIMainForm.PorteSeriali.Clone();

			// bool.ToString gives True or False, which the filter expression reads as boolean
			// literals. Example: ModBus=true with TCP/IP null gives "ISMODBUS = True AND ISTCPIP =
			// False".
			foreach (DataRow dr in MDIMainForm.PorteSeriali.Select("ISMODBUS = " + _bIs_ModBus.Value.ToString() + " AND ISTCPIP = " + _bIs_TCPIP.GetValueOrDefault().ToString()))
			{
				dt.ImportRow(dr);
			}

			return dt;
		}

		/// <summary>
		/// Returns a keyed copy of _dtModuli holding only modules that support the current
		/// protocol. It returns null while the protocol is unknown, which leaves the module combo
		/// with no rows.
		/// </summary>
		private DataTable GetModuli()
		{
			if (_bIs_ModBus == null) return null;

			DataTable dt = _dtModuli.Clone();
			DataRow[] rowsModuli;
			if (_bIs_ModBus == true)
				rowsModuli = _dtModuli.Select("HAVE_MODBUS = 'S'");
			else
				rowsModuli = _dtModuli.Select("HAVE_TNET = 'S'");

			foreach (DataRow dr in rowsModuli)
			{
				dt.ImportRow(dr);
				// Edits the row just imported into the copy, so _dtModuli keeps its plain
				// descriptions. Example: "X" becomes "X (protocollo ModBus)" when the fallback
				// text is used.
				dt.Rows[dt.Rows.Count - 1]["DESCRI"] = dt.Rows[dt.Rows.Count - 1]["DESCRI"] + 
					" (" + ((_bIs_ModBus == true) ? MDIMainForm.resourceMan.getString("pnlInfoStrumento_Modbus", "protocollo ModBus") : MDIMainForm.resourceMan.getString("pnlInfoStrumento_AlnoTia", "protocollo AlnoTia")) + ")";
			}

			// Keys the copy by IDMODULO so the combo can find rows by module id.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["IDMODULO"] };

			return dt;
		}
		#endregion

        #region  ExtraMail

        private void Wt_ExtraMailEnable_CheckedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the two-level source for the e-mail grid the first time, then binds it. Later
        /// calls rebind the same cached DataSet, so later changes to Strumento_Configurazione do
        /// not appear while _dsExtraMail is not null.
        /// </summary>
        private void CaricaExtraMailSetup()
        {
            try
            {
                // Sort order for the variable rows: by description.
                string filter = "DESCRI";

                if (_dsExtraMail == null)
                {
                    string filtroRighe = "";
                    _dsExtraMail = new DataSet();

                    DataTable headDt;
                    DataTable righeDt;

                    headDt = new DataTable("HEAD");
                    headDt.Columns.Add(new DataColumn("TIPO", typeof(string)));
                    headDt.Columns.Add(new DataColumn("DESCRI", typeof(string)));
                    _dsExtraMail.Tables.Add(headDt);

                    // An I/O instrument gets only input and output heads; any other instrument
                    // also gets monitoring and parameter heads. filtroRighe grows as an OR list
                    // with one term for each head added.
                    if (_bIS_IO)
                    {
                        DataRow newRow = headDt.NewRow();

                        newRow["TIPO"] = "I"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
                        headDt.Rows.Add(newRow); filtroRighe += "(TIPO = 'I')";
                        newRow = headDt.NewRow();
                        newRow["TIPO"] = "O"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
                        headDt.Rows.Add(newRow); filtroRighe += " OR (TIPO = 'O')";
                    }
                    else
                    {
                        DataRow newRow = headDt.NewRow();
                        newRow["TIPO"] = "M"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Monitoraggio", "MONITORAGGIO");
                        filtroRighe += " (TIPO = 'M')";
                        headDt.Rows.Add(newRow);

                        newRow = headDt.NewRow();
                        newRow["TIPO"] = "P"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_Parametri", "PARAMETRI");
                        headDt.Rows.Add(newRow); filtroRighe += " OR (TIPO = 'P')";

                        newRow = headDt.NewRow();
                        newRow["TIPO"] = "I"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiIngresso", "STATI INGRESSO");
                        headDt.Rows.Add(newRow); filtroRighe += " OR (TIPO = 'I')";
                        newRow = headDt.NewRow();
                        newRow["TIPO"] = "O"; newRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlMonitoraggio_StatiUscita", "STATI USCITA");
                        headDt.Rows.Add(newRow); filtroRighe += "OR (TIPO = 'O')";
                    }

                    // RIGHE takes the configuration table's schema, but only ID, TIPO, DESCRI and
                    // EXTRAINFOMAIL_ABILITATO are filled in below.
                    righeDt = _dtDispositivo.Strumento_Configurazione.Clone();
                    righeDt.TableName = "RIGHE";
                    _dsExtraMail.Tables.Add(righeDt);

                    // Keeps only current, non-deleted rows whose TIPO has a head row, sorted by
                    // DESCRI. The relation added at the end needs a parent for every child.
                    DataView dv = new DataView(_dtDispositivo.Strumento_Configurazione, filtroRighe, filter, DataViewRowState.CurrentRows);

                    foreach (DataRowView dataRowView in dv)
                    {
                        DataRow dataRow = righeDt.NewRow();
                        dataRow["ID"] = dataRowView["ID"];
                        dataRow["TIPO"] = dataRowView["TIPO"];
                        dataRow["DESCRI"] = dataRowView["DESCRI"];

                        // A missing flag is stored as false, so every variable starts from a
                        // definite off state.
                        if (dataRowView["EXTRAINFOMAIL_ABILITATO"] == DBNull.Value)
                        {
                            dataRow["EXTRAINFOMAIL_ABILITATO"] = false;
                        }
                        else
                        {
                            dataRow["EXTRAINFOMAIL_ABILITATO"] = dataRowView["EXTRAINFOMAIL_ABILITATO"];
                        }

                        righeDt.Rows.Add(dataRow);
                    }
                    
                    // The relation joins HEAD.TIPO to RIGHE.TIPO, so the grid shows the heads as
                    // the first band and their variables as the child band.
                    _dsExtraMail.Relations.Add( "MonDetail", _dsExtraMail.Tables["HEAD"].Columns["TIPO"], _dsExtraMail.Tables["RIGHE"].Columns["TIPO"] );
                }

                this.grdExtraMailSetup.DataSource = _dsExtraMail;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Before the active cell loses focus, its appearance is set with ALPHA_LEVEL (192) and
        /// transparent background and foreground alpha.
        /// </summary>
        private void grdExtraMailSetup_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            if (this.grdExtraMailSetup.ActiveCell != null)
            {
                this.grdExtraMailSetup.ActiveCell.Appearance.AlphaLevel = ALPHA_LEVEL;
                this.grdExtraMailSetup.ActiveCell.Appearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
                this.grdExtraMailSetup.ActiveCell.Appearance.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
            }
        }

        /// <summary>
        /// Image 2 marks an expanded head row and image 3 a collapsed one, the same value that
        /// InitializeRow gives at the start.
        /// </summary>
        private void grdExtraMailSetup_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 2;
        }

        private void grdExtraMailSetup_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            e.Row.RowSelectorAppearance.Image = 3;
        }

        
        /// <summary>
        /// Only first-band head rows are set to collapsed and made read-only; variable rows in the
        /// child band stay editable, so their flags can be toggled.
        /// </summary>
        private void grdExtraMailSetup_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            if (e.Row.Band == this.grdExtraMailSetup.DisplayLayout.Bands[0])
            {
                e.Row.RowSelectorAppearance.Image = 3;
                e.Row.Activation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            }
        }

        #endregion
    }
        #endregion
}
