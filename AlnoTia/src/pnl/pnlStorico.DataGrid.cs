/*
 * Styles the panel's Infragistics hierarchical grids, sets up their print preview, and swaps
 * row-selector images to mark selection and activity. The layout handler first sets scroll bar and
 * row-selector looks. It then styles band 0 and, only when they exist, bands 1 and 2; with more
 * than one band it also hides key columns, sets localized captions and gives band 2's DATA column
 * a date/time editor. Two print-preview handlers put a page header built from the first row
 * returned by dtAzienda.Accedi and a page-number footer on every page. The selection and row
 * events move row selectors between image indexes 0, 1 and 3.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;



namespace AlnoTia.pnl
{
	public partial class pnlStorico : wt_panel
	{
		#region Metodi gestione del layout griglie

		/// <summary>
		/// Runs when a grid's layout is initialized. Steps run in order inside two try blocks whose
		/// catches discard any exception. A failing step keeps the settings already applied and
		/// skips every later one.
		/// </summary>
		private void wt_ElencoDati_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			try
			{
				// The cast requires the sender to be an UltraGrid; any other sender throws here,
				// and the outer catch leaves the layout unstyled.
				UltraGrid grid=(UltraGrid)sender;
				grid.UseOsThemes=DefaultableBoolean.False;
				grid.DisplayLayout.Override.AllowColSizing=AllowColSizing.Free;
				grid.UseFlatMode=DefaultableBoolean.False;
			    grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor=Color.Transparent;
				grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase=Color.Transparent;
				grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor=Cursors.Hand;
				grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor=Color.Transparent;
				grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase=Color.Transparent;
				grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor=Cursors.Hand;	
		    
				e.Layout.Override.RowSelectorWidth=18;

				#region Livello 1 (HeaderAppearance)
				// Bands[1] exists only when the data has a child relation; indexing it without
				// this check would throw and, through the outer catch, skip all styling below.
				if(e.Layout.Bands.Count>1)
				{
				// Equal BackColor and BackColor2 give band 1 headers a solid dark fill with white
				// bold text.
				e.Layout.Bands[1].Override.HeaderAppearance.BackColor=Color.FromArgb(81,94,102);
				e.Layout.Bands[1].Override.HeaderAppearance.BackColor2=Color.FromArgb(81,94,102);
				e.Layout.Bands[1].Override.HeaderAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[1].Override.HeaderAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[1].Override.HeaderAppearance.ForeColor=System.Drawing.Color.White;
				e.Layout.Bands[1].Override.HeaderAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[1].Override.HeaderAppearance.TextVAlign=VAlign.Middle;
				}
				#endregion

				#region Livello 2 (HeaderAppearance)
				if(e.Layout.Bands.Count>2)
				{
				e.Layout.Bands[2].Override.HeaderAppearance.BackColor=Color.FromArgb(81,94,102);
				e.Layout.Bands[2].Override.HeaderAppearance.BackColor2=Color.FromArgb(81,94,102);
				e.Layout.Bands[2].Override.HeaderAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[2].Override.HeaderAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[2].Override.HeaderAppearance.ForeColor=System.Drawing.Color.White;
				e.Layout.Bands[2].Override.HeaderAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[2].Override.HeaderAppearance.TextVAlign=VAlign.Middle;
				}
				#endregion

				//Layout di base
				e.Layout.Override.HeaderAppearance.BackColorAlpha=Alpha.Opaque;
				// An integer Image is an index into the grid's image list; index 0 is the plain
				// selector that the selection handler restores on rows that lose selection.
				e.Layout.Override.RowSelectorAppearance.AlphaLevel=1;
				e.Layout.Override.RowSelectorAppearance.BackColorAlpha=Alpha.Transparent;
				e.Layout.Override.RowSelectorAppearance.Image=0;
				e.Layout.Override.RowSelectorAppearance.ImageAlpha=Alpha.Opaque;

				#region Livello 0 (Layout e Appearance)
                // Band 0 cells are drawn as raised soft boxes with a vertical gradient from
                // (207,212,215) down to (171,180,185).
                e.Layout.Bands[0].Override.BorderStyleCell=UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[0].Override.CellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[0].Override.CellAppearance.BackColor2=Color.FromArgb(171,180,185);
				e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[0].Override.CellAppearance.AlphaLevel=0;
				e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[0].Override.CellAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[0].Override.CellAppearance.FontData.Bold=DefaultableBoolean.False; 
				e.Layout.Bands[0].Override.CellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[0].Override.CellAppearance.TextVAlign=VAlign.Middle; 
			
				// Selected cells get exactly the same look as normal cells, so selection in band 0
				// shows only through the row-selector image.
				e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2=Color.FromArgb(171,180,185);
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel=0;
				e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold=DefaultableBoolean.False; 
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign=VAlign.Middle; 

				// Transparent row back and border colors let the gradient cells and the spacing
				// between rows show through.
				e.Layout.Bands[0].Override.RowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[0].Override.RowAppearance.BorderColor=Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor=Color.Transparent;

				// Leaves 20 pixels above every top-level row, separating each parent row and its
				// children from the previous one.
				e.Layout.Bands[0].Override.RowSpacingBefore=20;
				#endregion
				
				#region Livello 1 (Layout e Cell)
				if(e.Layout.Bands.Count>1)
				{
				// Child rows sit 5 pixels apart with 2 pixels between cells. Labels are drawn to
				// the left of each cell as separate elements instead of in a column header row.
				e.Layout.Bands[1].Override.RowSpacingBefore=5;
				e.Layout.Bands[1].Override.CellSpacing=2;
				e.Layout.Bands[1].Override.CellPadding=0;
				e.Layout.Bands[1].RowLayoutLabelPosition=LabelPosition.Left;
				e.Layout.Bands[1].RowLayoutLabelStyle=RowLayoutLabelStyle.Separate;
				e.Layout.Bands[1].Override.BorderStyleCell=UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[1].Override.BorderStyleRow=UIElementBorderStyle.None;

				// The band 1 gradient ends at (173,182,187), slightly lighter than band 0's end
				// color.
				e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[1].Override.CellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[1].Override.CellAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[1].Override.CellAppearance.AlphaLevel=0;
				e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[1].Override.CellAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[1].Override.CellAppearance.FontData.Bold=DefaultableBoolean.False;
				e.Layout.Bands[1].Override.CellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[1].Override.CellAppearance.TextVAlign=VAlign.Middle;

				e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel=0;
				e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor=System.Drawing.Color.Black;
				// Unlike band 0, selected and active cells in band 1 turn bold; this, together
				// with the selector image, marks the current child row.
				e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign=VAlign.Middle;

				// The active-row look repeats the cell gradient, so activating a row changes only
				// its font weight.
				e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel=0;
				e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign=VAlign.Middle;
				e.Layout.Bands[1].Override.RowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[1].Override.RowAppearance.BorderColor=Color.Transparent;
				e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor=Color.Transparent;
				}

				// These row-selector header settings sit on the layout-wide override, so they
				// apply even when the grid has a single band.
				e.Layout.Override.RowSelectorHeaderStyle=RowSelectorHeaderStyle.SeparateElement;
				e.Layout.Override.RowSelectorHeaderAppearance.BackColor=Color.FromArgb(173,182,187);
				e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor=Color.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase=Color.Transparent;
				#endregion

				#region Livello 2 (Layout e Cell)
				if(e.Layout.Bands.Count>2)
				{
				// Band 2 uses the same spacing, labels, gradient and bold selected/active look as
				// band 1.
				e.Layout.Bands[2].Override.RowSpacingBefore=5;
				e.Layout.Bands[2].Override.CellSpacing=2;
				e.Layout.Bands[2].Override.CellPadding=0;
				e.Layout.Bands[2].RowLayoutLabelPosition=LabelPosition.Left;
				e.Layout.Bands[2].RowLayoutLabelStyle=RowLayoutLabelStyle.Separate;
				e.Layout.Bands[2].Override.BorderStyleCell=UIElementBorderStyle.RaisedSoft;
				e.Layout.Bands[2].Override.BorderStyleRow=UIElementBorderStyle.None;

				e.Layout.Bands[2].Override.CellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[2].Override.CellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[2].Override.CellAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[2].Override.CellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[2].Override.CellAppearance.AlphaLevel=0;
				e.Layout.Bands[2].Override.CellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[2].Override.CellAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[2].Override.CellAppearance.FontData.Bold=DefaultableBoolean.False;
				e.Layout.Bands[2].Override.CellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[2].Override.CellAppearance.TextVAlign=VAlign.Middle;

				e.Layout.Bands[2].Override.SelectedCellAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[2].Override.SelectedCellAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[2].Override.SelectedCellAppearance.AlphaLevel=0;
				e.Layout.Bands[2].Override.SelectedCellAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[2].Override.SelectedCellAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[2].Override.SelectedCellAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[2].Override.SelectedCellAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[2].Override.SelectedCellAppearance.TextVAlign=VAlign.Middle;

				e.Layout.Bands[2].Override.ActiveRowAppearance.BorderColor3DBase=Color.White;
				e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor=Color.FromArgb(207,212,215);
				e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor2=Color.FromArgb(173,182,187);
				e.Layout.Bands[2].Override.ActiveRowAppearance.BackGradientStyle=GradientStyle.Vertical;
				e.Layout.Bands[2].Override.ActiveRowAppearance.AlphaLevel=0;
				e.Layout.Bands[2].Override.ActiveRowAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Bands[2].Override.ActiveRowAppearance.ForeColor=System.Drawing.Color.Black;
				e.Layout.Bands[2].Override.ActiveRowAppearance.FontData.Bold=DefaultableBoolean.True;
				e.Layout.Bands[2].Override.ActiveRowAppearance.TextHAlign=HAlign.Left;
				e.Layout.Bands[2].Override.ActiveRowAppearance.TextVAlign=VAlign.Middle;
				e.Layout.Bands[2].Override.RowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[2].Override.RowAppearance.BorderColor=Color.Transparent;
				e.Layout.Bands[2].Override.SelectedRowAppearance.BackColor=Color.Transparent;
				e.Layout.Bands[2].Override.SelectedRowAppearance.BorderColor=Color.Transparent;
				}

				e.Layout.Override.RowSelectorHeaderStyle=RowSelectorHeaderStyle.SeparateElement;
				e.Layout.Override.RowSelectorHeaderAppearance.BackColor=Color.FromArgb(173,182,187);
				e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha=Alpha.Opaque;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor=Color.Transparent;
				e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase=Color.Transparent;
				#endregion
				// A missing column key throws here and stops the remaining hides, captions and
				// editor assignment, while the appearance set above stays.
				try
				{
					// Band 0 rows appear without a column header row; their cells still use the
					// band 0 styling above.
					e.Layout.Bands[0].ColHeadersVisible =false;		
					// With a single band (the one-column message table) the child-band styling
					// above is skipped and so is this block.
					if(e.Layout.Bands.Count>1)
					{
						// This block requires bands 0, 1 and 2 to carry every column key named
						// below. The listed identifier and type columns stay in the data but are
						// hidden from view.
						e.Layout.Bands[1].Columns["TIPO"].Hidden=true;
						e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden=true;
						e.Layout.Bands[1].Columns["IDDISPOSITIVO"].Hidden=true;
						e.Layout.Bands[2].Columns["IDDISPOSITIVO"].Hidden=true;
						e.Layout.Bands[1].Columns["IDVAR"].Hidden=true;
						e.Layout.Bands[2].Columns["IDDESCRI"].Hidden=true;
						e.Layout.Bands[1].Columns["IDDESCRI"].Hidden=true;
						e.Layout.Bands[2].Columns["STATO"].Hidden=true;
						e.Layout.Bands[1].Columns["DECIMALI"].Hidden=true;

						// Captions are looked up by key through MDIMainForm.resourceMan; the
						// DESCRI columns of bands 0 and 1 share one key.
						e.Layout.Bands[0].Columns["MODULO"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriModulo","Modulo");
						e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo","Descrizione");
						e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_DescriDispositivo","Descrizione");
						e.Layout.Bands[2].Columns["DATA"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogData","Data");
						e.Layout.Bands[2].Columns["VALORE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlStorico_LogValore","Valore");

						// The editor is found by exact text match among the items of the list
						// returned by GetEditorsValueList. Each item carries its editor object in
						// Tag.
						string keyEditor="Date & Time";
						ValueList list=this.GetEditorsValueList();

						int itemIndex=list.FindStringExact(keyEditor);
						EmbeddableEditorBase ed=null;
						// When no item matches, itemIndex is negative and ed stays null, and that
						// null is what the DATA column receives as its editor.
						if(itemIndex>=0)
							ed=(Infragistics.Win.EmbeddableEditorBase)list.ValueListItems[itemIndex].Tag;
				
						e.Layout.Bands[2].Columns["DATA"].Editor=ed;
					}
				}
				catch{}
			}
			catch{}		
		}

		#endregion

		#region All metodi e Prop per la stampa

		/// <summary>
		/// Prepares the print preview of the data grid. The header is NOME, INDIRIZZO, CAP, CITTA
		/// and PROVINCIA from the first company row, joined by single spaces.
		/// </summary>
		private void wt_ElencoDati_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
		{
			DBLibrary.Dati.dtAzienda dtA=new DBLibrary.Dati.dtAzienda(_conn);
			DataTable dt=dtA.Accedi();
			string dati="";
			// An empty table leaves the header as an empty string. A DBNull field turns into an
			// empty string, leaving two adjacent spaces in the joined text.
			if(dt.Rows.Count>0)dati=dt.Rows[0]["NOME"].ToString()+" "+dt.Rows[0]["INDIRIZZO"].ToString()+" "+dt.Rows[0]["CAP"].ToString()+" "+dt.Rows[0]["CITTA"].ToString()+" "+dt.Rows[0]["PROVINCIA"].ToString();
			// Scales each logical page so the whole grid width fits on one printed page; height
			// still flows over as many pages as needed.
			e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1; 
			e.DefaultLogicalPageLayoutInfo.PageHeader = dati; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Solid; 
			// Infragistics replaces the <#> token with the current page number, giving footers
			// such as Page 3.
			e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>"; 
			e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40; 
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right; 
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True; 
			e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Solid; 
			// Clipping is forced on, so text that does not fit a printed cell is cut instead of
			// drawn past its bounds.
			e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes; 
			// The fixed DocumentName is what the print spooler shows for the job.
			e.PrintDocument.DocumentName = "Document Name"; 
		}
		/// <summary>
		/// Same page setup as the data grid preview, applied to the events grid; the two handlers
		/// must be edited together to keep both printouts alike.
		/// </summary>
		private void wt_ElencoEventi_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
		{
			DBLibrary.Dati.dtAzienda dtA=new DBLibrary.Dati.dtAzienda(_conn);
			DataTable dt=dtA.Accedi();
			string dati="";
			if(dt.Rows.Count>0)dati=dt.Rows[0]["NOME"].ToString()+" "+dt.Rows[0]["INDIRIZZO"].ToString()+" "+dt.Rows[0]["CAP"].ToString()+" "+dt.Rows[0]["CITTA"].ToString()+" "+dt.Rows[0]["PROVINCIA"].ToString();
			e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1; 
			e.DefaultLogicalPageLayoutInfo.PageHeader = dati; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center; 
			e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Solid; 
			e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>"; 
			e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40; 
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right; 
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True; 
			e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Solid; 
			e.DefaultLogicalPageLayoutInfo.ClippingOverride = ClippingOverride.Yes; 
			e.PrintDocument.DocumentName = "Document Name"; 
		}
		#endregion


		private void wt_ElencoStrumenti_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
        
		}

		/// <summary>
		/// Handles only row selections; cell or column selection changes pass through untouched.
		/// The handler runs before the grid applies the change, so grid.Selected still holds the
		/// old rows and e.NewSelections the new ones.
		/// </summary>
		private void wt_ElencoStrumenti_BeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
		{
			if(e.Type==typeof(UltraGridRow))
			{
				UltraGrid grid=(UltraGrid)sender;
				
				// Equal counts, as in a single click moving from row A to row B (1 and 1), swap
				// images on the first row of each set only. The old first row gets 0 and the new
				// first row gets 1.
				if(e.NewSelections.Rows.Count==grid.Selected.Rows.Count)
				{
					grid.Selected.Rows[0].RowSelectorAppearance.Image=0;
					e.NewSelections.Rows[0].RowSelectorAppearance.Image=1;
					return;
				}
				else
				{
					// With different counts each row is compared across both sets. Example: old
					// {A}, new {A, B}, so A is kept as is and only B is set to 1. With old {A, B}
					// and new {B}, A reverts to 0.
					foreach(UltraGridRow row in grid.Selected.Rows)
					{
						if(!e.NewSelections.Rows.Contains(row))
						{
							row.RowSelectorAppearance.Image=0;
							if(row.IsActiveRow)
							{
								// A row leaving the selection is also deactivated, so its
								// active-row look does not outlive its selection.
								grid.ActiveRow=null;
							}
						}
					}

					foreach(UltraGridRow row in e.NewSelections.Rows)
					{
						if(!grid.Selected.Rows.Contains(row))
						{
							row.RowSelectorAppearance.Image=1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives every top-level row of the quantities grid image 3 as it is created or refreshed;
		/// child rows keep the layout default.
		/// </summary>
		private void wt_ElencoGrandezze_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// The band is compared by reference against wt_ElencoGrandezze's own band 0, not the
			// sender's, so this only matches rows of that grid.
			if(e.Row.Band==this.wt_ElencoGrandezze.DisplayLayout.Bands[0])
			{
				e.Row.RowSelectorAppearance.Image=3;
			}
		}

		private void wt_ElencoGrandezze_AfterRowActivate(object sender, EventArgs e)
		{
			// Needs a child band, an active row and that row being in band 1. A parent-row
			// activation or a grid without children changes nothing.
			if(this.wt_ElencoGrandezze.DisplayLayout.Bands.Count>1 && this.wt_ElencoGrandezze.ActiveRow!=null && this.wt_ElencoGrandezze.ActiveRow.Band==this.wt_ElencoGrandezze.DisplayLayout.Bands[1])
			{
				// Only the newly active child row gets image 1; the image on a previously active
				// row is not reset here.
				this.wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image=1;	
			}
		}

		private void wt_ElencoGrandezze_AfterRowCollapsed(object sender, RowEventArgs e)
		{
			// A collapsed row, of any band, returns to image 3, the same image InitializeRow gives
			// band 0 rows.
			e.Row.RowSelectorAppearance.Image=3;				
		}
	}
}
