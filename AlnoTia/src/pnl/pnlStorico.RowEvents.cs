/*
 * Handles row events for three Infragistics grids on this panel, changing each row selector's
 * image index as rows are initialized, activated, deactivated, expanded and collapsed, and saves
 * the GRANDEZZE table. When a row of the data grid expands, each of its child rows gets an editor
 * for its VALORE cell, picked from the parent row's TIPO value. The nested Record class numbers
 * its instances from one shared static counter.
 */
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
namespace AlnoTia.pnl
{
	public partial class pnlStorico : wt_panel
	{
		/// <summary>
		/// Each new Record takes the next value of a static counter shared by every instance, so
		/// IDs run 1, 2, 3 in creation order for the life of the process.
		/// </summary>
		public class Record 
		{
			private int id;
			private static int autoIncId = 0;
			string data;
			public Record(string data) 
			{
				// The counter is incremented first and the new value stored, so with the counter
				// at 0 the first Record gets ID 1.
				this.id = autoIncId = autoIncId+1;
				this.data = data;
			}

			public int ID 
			{
				get 
				{
					return this.id;
				}
			}	
			public string Data 
			{
				get 
				{
					return this.data;
				}
			}	
		}


		private void wt_ElencoGrandezze_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;
		}

		private void wt_ElencoGrandezze_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The band count is checked before indexing Bands[1], so a single-band layout skips
			// the reset; only second-band rows go back to image 0 when they lose activation.
			if (wt_ElencoGrandezze.DisplayLayout.Bands.Count > 1 && wt_ElencoGrandezze.ActiveRow != null && wt_ElencoGrandezze.ActiveRow.Band == wt_ElencoGrandezze.DisplayLayout.Bands[1])
			{
				wt_ElencoGrandezze.ActiveRow.RowSelectorAppearance.Image = 0;
			}
		}

		private void wt_ElencoDati_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			// Works on the grid that raised the event rather than the field of the same name, so
			// the handler can serve any grid it is wired to.
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoDati = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if ((e.Row.Band == wt_ElencoDati.DisplayLayout.Bands[0]) || (e.Row.Band == wt_ElencoDati.DisplayLayout.Bands[1]))
			{
				e.Row.RowSelectorAppearance.Image = 3;
			}
		}

		private void wt_ElencoDati_AfterRowActivate(object sender, System.EventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoDati = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			// A third-band row shows image 1 while active; wt_ElencoDati_BeforeRowDeactivate sets
			// it back to 0 for the same band.
			if (wt_ElencoDati.DisplayLayout.Bands.Count > 2 && wt_ElencoDati.ActiveRow != null && wt_ElencoDati.ActiveRow.Band == wt_ElencoDati.DisplayLayout.Bands[2])
			{
				wt_ElencoDati.ActiveRow.RowSelectorAppearance.Image = 1;
			}
		}

		private void wt_ElencoDati_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 3;
		}

		private void wt_ElencoDati_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;
			// Walks every child of the expanded row, from the first child through its next
			// siblings.
			UltraGridRow childRow = e.Row.GetChild(ChildRow.First);
			while (childRow != null)
			{
				try 
				{
					// All children share one parent, so a missing TIPO cell ends the whole loop
					// and no child gets an editor.
					if (!childRow.ParentRow.Cells.Exists("TIPO")) break;
					// TIPO "I", "A" or "O" picks the checkbox editor; anything else, such as "X"
					// or empty text, picks "Double".
					string EditorType = childRow.ParentRow.Cells["TIPO"].Text == "I" || childRow.ParentRow.Cells["TIPO"].Text == "A" || childRow.ParentRow.Cells["TIPO"].Text == "O" ? "True/False Checkbox" : "Double";
					ValueList vlEditors = GetEditorsValueList();
					// FindStringExact gives -1 when no item matches, which leaves ed null and
					// assigns null as the VALORE editor.
					int ix = vlEditors.FindStringExact(EditorType);
					EmbeddableEditorBase ed = null;
					if (ix >= 0) ed = (EmbeddableEditorBase)vlEditors.ValueListItems[ix].Tag;
					childRow.Cells["VALORE"].Editor = ed;
				}
				catch {}
				// Advancing sits outside the try, so an exception on one child, which the empty
				// catch drops, still moves on to the next sibling instead of looping forever.
				childRow = childRow.GetSibling(SiblingRow.Next);
			}
		}

		private void wt_ElencoDati_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoDati = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if (wt_ElencoDati.DisplayLayout.Bands.Count > 2 && wt_ElencoDati.ActiveRow != null && wt_ElencoDati.ActiveRow.Band == wt_ElencoDati.DisplayLayout.Bands[2])
			{
				wt_ElencoDati.ActiveRow.RowSelectorAppearance.Image = 0;
			}
		}
		private void wt_ElencoEventi_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoEventi = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if (e.Row.Band == wt_ElencoEventi.DisplayLayout.Bands[0])
			{
				e.Row.RowSelectorAppearance.Image = 3;
			}
		}

		private void wt_ElencoEventi_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoEventi = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if (wt_ElencoEventi.DisplayLayout.Bands.Count > 1 && wt_ElencoEventi.ActiveRow != null && wt_ElencoEventi.ActiveRow.Band == wt_ElencoEventi.DisplayLayout.Bands[1])
			{
				wt_ElencoEventi.ActiveRow.RowSelectorAppearance.Image = 0;
			}
		}

		private void wt_ElencoEventi_AfterRowActivate(object sender, System.EventArgs e)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoEventi = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
			if (wt_ElencoEventi.DisplayLayout.Bands.Count > 1 && wt_ElencoEventi.ActiveRow != null && wt_ElencoEventi.ActiveRow.Band == wt_ElencoEventi.DisplayLayout.Bands[1])
			{
				wt_ElencoEventi.ActiveRow.RowSelectorAppearance.Image = 1;
			}
		}

		private void wt_ElencoEventi_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 3;
		}

		private void wt_ElencoEventi_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.RowSelectorAppearance.Image = 2;
		}

		#region common events
		private void lblSave_Click(object sender, System.EventArgs e)
		{
			DBLibrary.Dati.dtDispositivo odtDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
			// Commits pending grid edits to the bound data first, so a cell still being edited is
			// included in the saved table.
			wt_ElencoGrandezze.UpdateData();
			// The boolean from SalvaTemplates picks the message; each text comes from the resource
			// manager, with the given Italian text as fallback.
			if (odtDispositivo.SalvaTemplates(_dsGrandezze.Tables["GRANDEZZE"])) 
			{
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_OK", "Salvataggio completato con successo!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else 
			{
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_NO", "ATTENZIONE: impossibile completare il salvataggio richiesto."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}
		private void wt_CancelEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancels the event unconditionally, so whatever action it is attached to never
			// happens.
			e.Cancel = true;
		}
		#endregion

	}
}
