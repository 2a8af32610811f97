/*
 * Runs a two-step wizard that picks devices and then sets the order and visibility of their
 * measures in a stored overview. In step one, two tree grids show node, port, device and measure
 * rows from an available set and a selected set, and the move buttons shift devices between them
 * through MoveInfo. Next merges the selected set into the overview data set: it drops rows for
 * devices no longer chosen, adds rows and measure details for new ones, renumbers positions and
 * binds the overview grid. In step two, the ordering buttons shift positions through Ordina, and
 * only the visibility cell can be edited; End saves and sets Risultato to OK. SettaPanel has to
 * run first, because it loads all three data sets that every handler reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;
using System.Resources;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Derives from wt_panel, which supplies ChiudiPanel; this class calls it on Cancel and after a
	/// successful save.
	/// </summary>
	public class pnlTPC_wizConfig : AlnoTia.pnl.wt_panel
	{
		#region Variabili
		/// <summary>
		/// Data object built in SettaPanel from the connection; it loads the stored overviews,
		/// lists the devices and saves in wt_btnEnd_Click.
		/// </summary>
		private DBLibrary.Dati.dtTPC _dtTPC;
		/// <summary>
		/// Overview data set with tables HEAD, ROW and DET. ROW is searched with Find by
		/// IDDISPOSITIVO, so its primary key is that column. It is bound to grdTPC, where ROW is
		/// band 0 and DET is band 1.
		/// </summary>
		private DataSet _dsTPC;
		/// <summary>
		/// Available devices as tables NODO, COM, STR and MIS, linked through the relations NP and
		/// PS; bound to grdSource.
		/// </summary>
		private DataSet _dsSource;
		/// <summary>
		/// Selected devices in the same shape as _dsSource; bound to grdDest and read by
		/// wt_btnNext_Click to build the overview.
		/// </summary>
		private DataSet _dsDesti;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Stays Cancel unless _dtTPC.Save succeeds; read by callers through Risultato.
		/// </summary>
		private DialogResult _dlgRes = DialogResult.Cancel;
		/// <summary>
		/// Current step, 1 or 2. It moves only through the Prec and Next handlers, whose buttons
		/// VisualizzaStep enables against _initStep and _endStep.
		/// </summary>
		private int _iStep=1;
		private int _endStep=2;
		private int _initStep=1;
		private System.Windows.Forms.Panel pnlBtn;
		private System.Windows.Forms.Panel pnlStep1;
		private System.Windows.Forms.Panel pnlStep2;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdSource;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdDest;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdTPC;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipPanel;
		private Infragistics.Win.Misc.UltraLabel wt_btnEnd;
		private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
		private Infragistics.Win.Misc.UltraLabel wt_btnNext;
		private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
		/// <summary>
		/// Id shared by the HEAD row and every ROW row that wt_btnNext_Click creates; SettaPanel
		/// either reuses a stored id or makes a new one.
		/// </summary>
		private Guid _idCurrentTPC=Guid.Empty;
		private Infragistics.Win.Misc.UltraLabel wt_orderLast;
		private Infragistics.Win.Misc.UltraLabel wt_orderNext;
		private Infragistics.Win.Misc.UltraLabel wt_orderPrev;
		private Infragistics.Win.Misc.UltraLabel wt_orderFirst;
		private Infragistics.Win.Misc.UltraLabel wt_collapse;
		private Infragistics.Win.Misc.UltraLabel wt_Explode;
		private Infragistics.Win.Misc.UltraLabel wt_btnAll;
		private Infragistics.Win.Misc.UltraLabel wt_btnNoneSingle;
		private Infragistics.Win.Misc.UltraLabel wt_btnSingle;
		private Infragistics.Win.Misc.UltraLabel wt_btnNoneAll;
		private System.Windows.Forms.Panel pnlCaption;
		private Infragistics.Win.Misc.UltraLabel lblCaption;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pictCaption;
		/// <summary>
		/// Caption images indexed by step minus one, so it needs at least as many images as
		/// _endStep.
		/// </summary>
		private System.Windows.Forms.ImageList imgCaption;
		private Infragistics.Win.Misc.UltraLabel lblEle1;
		private Infragistics.Win.Misc.UltraLabel lblEle2;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Row selector images for all three grids; the Image numbers set in the row handlers are
		/// indices into this list.
		/// </summary>
		private System.Windows.Forms.ImageList icone;
		/// <summary>
		/// Language code passed to _dtTPC.Load; SettaPanel replaces the default.
		/// </summary>
		private string _sLingua="IT";
		#endregion
		#region Costruttore
		/// <summary>
		/// Both step panels fill the same parent and overlap, so only the Visible flags set in
		/// VisualizzaStep decide which one the user sees.
		/// </summary>
		public pnlTPC_wizConfig()
		{
			InitializeComponent();

			// Centro i pannelli
			this.pnlStep1.Dock = DockStyle.Fill;
			this.pnlStep2.Dock = DockStyle.Fill;
		}
		#endregion
		#region Gestione Visualizzazioe Step
		/// <summary>
		/// Syncs the screen with _iStep: shows one step panel, picks the caption image and text,
		/// and enables the navigation buttons. Example: at step 1, End and Prec are off and Next is
		/// on; at step 2, End and Prec are on and Next is off.
		/// </summary>
		private void VisualizzaStep()
		{
			this.pnlStep1.Visible = _iStep == 1;
			this.pnlStep2.Visible = _iStep == 2;
			// Step 1 uses image 0 and step 2 image 1; a step outside 1 to the image count would
			// throw here.
			this.pictCaption.Image = imgCaption.Images[_iStep-1];
			if(_iStep == 1)
			{
				// Caption texts come from the resource manager with an empty fallback, so a
				// missing key leaves the caption blank.
				lblCaption.Text = MDIMainForm.resourceMan.getString("TPC_Caption1","");
			}
			else
			{
				lblCaption.Text = MDIMainForm.resourceMan.getString("TPC_Caption2","");
			}
			// End is usable only on the last step, so saving always follows a run of
			// wt_btnNext_Click that has built the overview.
			wt_btnEnd.Enabled = _iStep == _endStep;
			wt_btnPrec.Enabled = (_iStep != _initStep);
			wt_btnNext.Enabled = (_iStep != _endStep);
		}
		/// <summary>
		/// Closes without touching _dlgRes, so Risultato stays Cancel and nothing is saved.
		/// </summary>
		private void wt_btnCancel_Click(object sender, System.EventArgs e)
		{
			ChiudiPanel();
		}
		/// <summary>
		/// Returns to step one with both device sets as they were. Overview rows for devices still
		/// selected keep their order and visibility, because the next Next merges with them and
		/// does not rebuild them.
		/// </summary>
		private void wt_btnPrec_Click(object sender, System.EventArgs e)
		{
			// Prec is disabled on the first step, so _iStep does not drop below 1 through this
			// handler.
			_iStep--;
			VisualizzaStep();
		}
		/// <summary>
		/// Merges the step-one selection into _dsTPC and then shows step two. It can run again
		/// after Prec: devices still selected keep their rows, removed ones lose them and new ones
		/// are appended.
		/// </summary>
		private void wt_btnNext_Click(object sender, System.EventArgs e)
		{
			DataRow dr;
			// Assicurarsi che nell'header ci sia almeno una riga.
			if(_dsTPC.Tables["HEAD"].Rows.Count == 0)
			{
				// A first pass, or a stored overview without a header, gets a header tied to
				// _idCurrentTPC with a default description.
				dr = _dsTPC.Tables["HEAD"].NewRow();
				dr["TPC_ID"] = _idCurrentTPC;
				dr["TPC_DESCRI"]  = "TPC Default";
				_dsTPC.Tables["HEAD"].Rows.Add(dr);
			}
			// Only the first header row is updated; any others are left as loaded.
			dr = _dsTPC.Tables["HEAD"].Rows[0];

			// Impostralo se è attivo o meno
			if(_dsDesti.Tables["STR"].Rows.Count == 0)
			{
				// The active flag is N when the STR table of the selected set holds no rows, and S
				// otherwise.
				dr["TPC_ATTIVA"] = "N";
			}
			else
			{
				dr["TPC_ATTIVA"] = "S";
			}

			// One key slot is enough for both searches below, since both look up a device by
			// IDDISPOSITIVO.
			object[] keys = new object[1];
			// Cancella tutti gli strumenti che non sono presenti nella selezione finale
			for(int i=_dsTPC.Tables["ROW"].Rows.Count-1;i>=0;i--)
			{
				// Rows already marked deleted are skipped, because reading a field of a deleted
				// DataRow throws. The loop runs backwards so that deleting a row does not shift
				// the rows still to be visited.
				if(_dsTPC.Tables["ROW"].Rows[i].RowState != DataRowState.Deleted)
				{
					keys[0] = _dsTPC.Tables["ROW"].Rows[i]["IDDISPOSITIVO"];
					// Find on the STR table needs a primary key on IDDISPOSITIVO there; a device
					// missing from the final selection comes back as null and has its overview row
					// and detail rows removed.
					DataRow dr1 = _dsDesti.Tables["STR"].Rows.Find(keys);
					if(dr1 == null)
					{
						// Non c'è più quel dispositivo nella nuova selezione quindi cancella le info relative
						DataView dv = new DataView(_dsTPC.Tables["DET"], "TPC_ROW_ID = '" + _dsTPC.Tables["ROW"].Rows[i]["TPC_ROW_ID"].ToString() + "'", "", DataViewRowState.CurrentRows);
						// The view filters on CurrentRows, so every deleted detail row leaves the
						// view; going from the end keeps the remaining positions valid while
						// deleting.
						for(int j=dv.Count-1;j>=0;j--)
						{
							dv.Delete(j);
						}
						// The detail rows are removed first, then the row itself, so no detail row
						// is left pointing at a deleted row.
						_dsTPC.Tables["ROW"].Rows[i].Delete();
					}
				}
			}
			// Adesso controllare quelli nuovi
			foreach(DataRow dr1 in _dsDesti.Tables["STR"].Rows)
			{
				// Deleted device rows in the selected set are skipped, because their values cannot
				// be read.
				if(dr1.RowState != DataRowState.Deleted)
				{
					keys[0] = dr1["IDDISPOSITIVO"];
					// A device already in the overview is left untouched, with its row id,
					// position and details, so edits made in step two survive a return to step
					// one.
					DataRow dr2 = _dsTPC.Tables["ROW"].Rows.Find(keys);
					if(dr2 == null)
					{
						// A new row gets a fresh TPC_ROW_ID; its detail rows below link to it
						// through that id.
						DataRow dr3 = _dsTPC.Tables["ROW"].NewRow();
						dr3["TPC_ROW_ID"] = System.Guid.NewGuid();
						dr3["TPC_ID"] = _idCurrentTPC;
						dr3["IDDISPOSITIVO"] = dr1["IDDISPOSITIVO"];
						// The new row takes the current row count as its position; this only needs
						// to sort after the existing rows, because all positions are renumbered
						// from 1 further down.
						dr3["POS"] = _dsTPC.Tables["ROW"].Rows.Count;
						dr3["DESCRI"] = dr1["DESCRI"];
						// The device reaches its node name through two relations, PS and then NP;
						// if either parent row is missing this throws, so every selected device
						// must still have its port and node in the destination set.
						DataRow drCom = dr1.GetParentRow("PS").GetParentRow("NP");
						// The path joins node name, port and address with backslashes. Example:
						// node N1, port COM2 and address 5 give N1\COM2\5.
						dr3["DispPath"] = drCom["NOME"] + @"\" + dr1["PORTA"]  + @"\" + dr1["INDIRIZZO_NR"];
						// The row is added before its details, so DET rows referring to this
						// TPC_ROW_ID have their parent in place.
						_dsTPC.Tables["ROW"].Rows.Add(dr3);
						// Aggiungi tutte le misure come visibili
						DataView dv = new DataView(_dsDesti.Tables["MIS"], "IDDISPOSITIVO = '" + dr1["IDDISPOSITIVO"].ToString() + "'", "", DataViewRowState.CurrentRows);
						// The fallback position counts from 0 in the order the view returns the
						// measures. A stored MIS_POS of 0 is treated as no position and gets this
						// counter instead.
						int iMis_pos = 0;
						// Every current measure of the device becomes a detail row; the view
						// filters on the device id as text inside quotes.
						foreach(DataRowView drv in dv)
						{
							DataRow drTPCVar = _dsTPC.Tables["DET"].NewRow();
							drTPCVar["TPC_ROW_ID"] = dr3["TPC_ROW_ID"];
							drTPCVar["MIS_ID"] = drv["MIS_ID"];
							// The cast to int throws if MIS_POS is DBNull, so every measure in the
							// destination set must carry a position.
							drTPCVar["MIS_POS"] = (int)drv["MIS_POS"] != 0 ? drv["MIS_POS"]:iMis_pos;
							// Visibility is taken as it stands in the selected set, where MoveInfo
							// set it on the way in.
							drTPCVar["MIS_VISIBLE"] = drv["MIS_VISIBLE"];
							drTPCVar["DESCRI"] = drv["DESCRI"];
							_dsTPC.Tables["DET"].Rows.Add(drTPCVar);
							// The counter advances for every measure, whether or not it is used.
							// Example: stored positions 0, 0 and 4 become 0, 1 and 4.
							iMis_pos++;
						}
					}
				}
			}
			// Renumbers the overview rows as 1, 2, 3... in their current POS order, closing gaps
			// left by deleted rows. Example: positions 2, 5, 9 become 1, 2, 3. The ordering
			// buttons of step two rely on this.
			int iPos = 1;
			// CurrentRows leaves out the rows deleted above, so they take no part in the
			// renumbering.
			DataView dv1 = new DataView(_dsTPC.Tables["ROW"], "", "POS", DataViewRowState.CurrentRows);
			foreach(DataRowView drv1 in dv1)
			{
				// Each edit is opened and closed around a single POS change, so every row is
				// committed before the next one is numbered.
				drv1.BeginEdit();
				drv1["POS"] = iPos++;
				drv1.EndEdit();
			}
			// The grid is bound only once the header, rows and details are in their final state,
			// so its layout and row events see the completed data.
			grdTPC.DataSource = _dsTPC;

			// The step advances only after the merge completes; an exception above leaves the
			// wizard on step one.
			_iStep++;
			VisualizzaStep();
		}

		private void wt_btnEnd_Click(object sender, System.EventArgs e)
		{
			// Commits any cell still being edited into the data set before Save; without it the
			// last visibility change could be lost.
			grdTPC.UpdateData();
			// The panel closes with OK only when Save returns true; on failure it stays open and
			// the result stays Cancel.
			if(_dtTPC.Save())
			{
				// OK is set before closing, so the caller reading Risultato after the close sees
				// the saved state.
				_dlgRes = DialogResult.OK;
				ChiudiPanel();
			}
		}
		#endregion
		#region Gestione spostamento informazioni
		/// <summary>
		/// Moves every node, port, device and measure from ds1 to ds2, skipping any key already
		/// present in ds2, then empties all four tables of ds1. Both sets must have primary keys on
		/// the keys used by Find.
		/// </summary>
		private void MoveInfo(DataSet ds1, DataSet ds2)
		{
			// The key array is reallocated for each table because nodes and devices use one key
			// part and ports use two.
			object[] keys;
			// Nodi
			foreach(DataRow dr1 in ds1.Tables["NODO"].Rows)
			{
				// Parents are copied before children, first nodes, then ports, then devices, so
				// each child row added to ds2 finds its parent through the relations.
				if(dr1.RowState != DataRowState.Deleted)
				{
					keys = new object[1];
					keys[0] = dr1["IDNODO"];
					// Needs a primary key on IDNODO in the NODO table of ds2; Find throws on a
					// table without one.
					DataRow dr2 = ds2.Tables["NODO"].Rows.Find(keys);
					if(dr2 == null)
					{
						// Only IDNODO and NOME are copied, so any other column of the new node
						// keeps its default.
						DataRow dr3 = ds2.Tables["NODO"].NewRow();
						dr3["IDNODO"] = dr1["IDNODO"];
						dr3["NOME"] = dr1["NOME"];
						ds2.Tables["NODO"].Rows.Add(dr3);
					}
				}
			}
			// Porte
			foreach(DataRow dr1 in ds1.Tables["COM"].Rows)
			{
				if(dr1.RowState != DataRowState.Deleted)
				{
					// A port is identified by the pair of node and port, so the key has two parts
					// in that order.
					keys = new object[2];
					keys[0] = dr1["IDNODO"];
					keys[1] = dr1["PORTA"];
					// The parts are passed in the order of the table's key columns, node first and
					// then port.
					DataRow dr2 = ds2.Tables["COM"].Rows.Find(keys);
					if(dr2 == null)
					{
						DataRow dr3 = ds2.Tables["COM"].NewRow();
						dr3["IDNODO"] = dr1["IDNODO"];
						dr3["PORTA"] = dr1["PORTA"];
						ds2.Tables["COM"].Rows.Add(dr3);
					}
				}
			}
			// Dispositivi
			foreach(DataRow dr1 in ds1.Tables["STR"].Rows)
			{
				if(dr1.RowState != DataRowState.Deleted)
				{
					keys = new object[1];
					keys[0] = dr1["IDDISPOSITIVO"];
					DataRow dr2 = ds2.Tables["STR"].Rows.Find(keys);
					if(dr2 == null)
					{
						// Copies the five device columns used by the grids and by
						// wt_btnNext_Click: id, node, port, address and description.
						DataRow dr3 = ds2.Tables["STR"].NewRow();
						dr3["IDDISPOSITIVO"] = dr1["IDDISPOSITIVO"];
						dr3["IDNODO"] = dr1["IDNODO"];
						dr3["PORTA"] = dr1["PORTA"];
						dr3["INDIRIZZO_NR"] = dr1["INDIRIZZO_NR"];
						dr3["DESCRI"] = dr1["DESCRI"];
						ds2.Tables["STR"].Rows.Add(dr3);
					}
				}
			}
			// Misure
			{
				// Position counter within the current device and the device being counted;
				// Guid.Empty makes the first measure start a new device.
				int iPos=0;
				Guid idDev = Guid.Empty;
				// Sorting by device and then type makes each device's measures contiguous, so the
				// counter can restart at each device change.
				DataView dv = new DataView(ds1.Tables["MIS"], "", "IDDISPOSITIVO,TIPO", DataViewRowState.CurrentRows);
				foreach(DataRowView drv in dv)
				{
					// IDDISPOSITIVO must hold a Guid here; a DBNull value would make the cast
					// throw.
					if(idDev != (Guid)drv["IDDISPOSITIVO"])
					{
						idDev = (Guid)drv["IDDISPOSITIVO"];
						iPos = 0;
					}
					keys = new object[1];
					keys[0] = drv["MIS_ID"];
					// Measures are matched by MIS_ID alone, so a measure already in ds2 is neither
					// copied nor counted toward the three visible ones.
					DataRow dr1 = ds2.Tables["MIS"].Rows.Find(keys);
					if(dr1 == null)
					{
						DataRow dr2 = ds2.Tables["MIS"].NewRow();
						dr2["MIS_ID"] = drv["MIS_ID"];
						// The stored position is copied unchanged; wt_btnNext_Click later replaces
						// a 0 with its own counter.
						dr2["MIS_POS"] = drv["MIS_POS"];
						// Only the first three measures of each device, by type order, are made
						// visible when they are newly copied. Example: with measures of types A,
						// B, C, D the first three are visible and D is hidden. Measures already in
						// ds2 keep their setting.
						dr2["MIS_VISIBLE"] = iPos++<3;
						dr2["IDDISPOSITIVO"] = drv["IDDISPOSITIVO"];
						dr2["DESCRI"] = drv["DESCRI"];
						dr2["TIPO"] = drv["TIPO"];
						ds2.Tables["MIS"].Rows.Add(dr2);
					}
				}
				// Children are cleared before parents so no constraint from the relations is
				// broken while the tables empty.
				ds1.Tables["MIS"].Rows.Clear();
				// Rows.Clear removes the rows outright rather than marking them deleted, so ds1
				// ends empty, including rows that were skipped because ds2 already had them.
				ds1.Tables["STR"].Rows.Clear();
				ds1.Tables["COM"].Rows.Clear();
				ds1.Tables["NODO"].Rows.Clear();
			}
		}
		/// <summary>
		/// Moves one device, found by idStr, from ds1 to ds2 with its port, its node and all its
		/// measures. It does nothing when the device is already in ds2 or missing from ds1.
		/// </summary>
		private void MoveInfo(DataSet ds1, DataSet ds2, Guid idStr)
		{
			// The same one-part key is used for both device searches, first in ds2 and then in
			// ds1.
			object[] keys = new object[1];
			keys[0] = idStr;
			// Verificare se è già arrivato nel destinatario
			DataRow drStrD = ds2.Tables["STR"].Rows.Find(keys);
			if(drStrD != null)
			{
				// A device already selected is left as is, so a second click on the same row has
				// no effect.
				return;
			}
			// Prendi il dispositivo richiesto dalla sorgente
			DataRow drStrS = ds1.Tables["STR"].Rows.Find(keys);
			if(drStrS == null)
			{
				return;
			}
			// Prendi il nodo associato
			keys = new object[1];
			keys[0] = drStrS["IDNODO"];
			// The node is copied only when ds2 lacks it; devices under the same node then share
			// one node row there.
			DataRow dr2 = ds2.Tables["NODO"].Rows.Find(keys);
			if(dr2 == null)
			{
				// Assumes the node and port of the device exist in ds1 whenever they are missing
				// from ds2; otherwise dr1 is null and the copy throws.
				DataRow dr1 = ds1.Tables["NODO"].Rows.Find(keys);
				dr2 = ds2.Tables["NODO"].NewRow();
				dr2["IDNODO"] = dr1["IDNODO"];
				dr2["NOME"] = dr1["NOME"];
				ds2.Tables["NODO"].Rows.Add(dr2);
			}
			// Prendi la porta associata
			keys = new object[2];
			keys[0] = drStrS["IDNODO"];
			keys[1] = drStrS["PORTA"];
			// The port follows the same rule as the node, searched by the node and port pair.
			dr2 = ds2.Tables["COM"].Rows.Find(keys);
			if(dr2 == null)
			{
				DataRow dr1 = ds1.Tables["COM"].Rows.Find(keys);
				dr2 = ds2.Tables["COM"].NewRow();
				dr2["IDNODO"] = dr1["IDNODO"];
				dr2["PORTA"] = dr1["PORTA"];
				ds2.Tables["COM"].Rows.Add(dr2);
			}
			// Adesso posso salvare il dispositivo
			drStrD = ds2.Tables["STR"].NewRow();
			drStrD["IDDISPOSITIVO"] = drStrS["IDDISPOSITIVO"];
			drStrD["IDNODO"] = drStrS["IDNODO"];
			drStrD["PORTA"] = drStrS["PORTA"];
			drStrD["INDIRIZZO_NR"] = drStrS["INDIRIZZO_NR"];
			drStrD["DESCRI"] = drStrS["DESCRI"];
			ds2.Tables["STR"].Rows.Add(drStrD);
			// Porta tutte le misure del dispositivo associato alla sorgente
			DataView dv = new DataView(ds1.Tables["MIS"], "IDDISPOSITIVO = '" + drStrS["IDDISPOSITIVO"].ToString() + "'", "TIPO", DataViewRowState.CurrentRows);
			// Goes from the last row because each measure is deleted from the source as soon as it
			// is copied, which takes it out of the view.
			for(int j=dv.Count-1;j>=0;j--)
			{
				// Salvale nella destinazione
				DataRow dr1 = ds2.Tables["MIS"].NewRow();
				// Values are passed through strings to rebuild their typed form; a MIS_POS that is
				// not an integer makes int.Parse throw.
				dr1["MIS_ID"] = new Guid(dv[j]["MIS_ID"].ToString());
				dr1["MIS_POS"] = int.Parse(dv[j]["MIS_POS"].ToString());
				// Unlike the bulk move, this copies the stored visibility and position as they
				// are, instead of making the first three measures visible.
				dr1["MIS_VISIBLE"] = dv[j]["MIS_VISIBLE"].ToString();
				dr1["IDDISPOSITIVO"] = new Guid(dv[j]["IDDISPOSITIVO"].ToString());
				dr1["DESCRI"] = dv[j]["DESCRI"].ToString();
				dr1["TIPO"] = dv[j]["TIPO"].ToString();
				ds2.Tables["MIS"].Rows.Add(dr1);

				// Cancellale nella sorgente
				dv[j].Delete();
			}
			// Poi cancella il dispositivo nella sorgente
			drStrS.Delete();
			// Adesso verifica se puoi pulire anche la porta o il nodo della sorgente
			keys = new object[2];
			// Node and port are read from the new row in ds2, which holds the same values; drStrS
			// has just been deleted, and a deleted row's values can no longer be read.
			keys[0] = drStrD["IDNODO"];
			keys[1] = drStrD["PORTA"];
			DataRow drPortS = ds1.Tables["COM"].Rows.Find(keys);
			// Assumes the port still exists in ds1; GetChildRows on a null row would throw.
			DataRow[] drStrs = drPortS.GetChildRows("PS");
			// The source port is deleted only when no child rows through PS remain; the node check
			// below works the same way through NP.
			if(drStrs.Length == 0)
			{
				// Cancella la porta
				drPortS.Delete();
			}
			keys = new object[1];
			keys[0] = drStrD["IDNODO"];
			DataRow drNodoS = ds1.Tables["NODO"].Rows.Find(keys);
			// GetLength(0) on the child array is its length, so the node is deleted when it has no
			// child rows through NP.
			if(drNodoS.GetChildRows("NP").GetLength(0) == 0)
			{
				// Cancella il nodo
				drNodoS.Delete();
			}
		}
		/// <summary>
		/// Moves the active device row of the selected grid back to the available set.
		/// </summary>
		private void wt_btnNoneSingle_Click(object sender, System.EventArgs e)
		{
			// Nothing happens when no row is active.
			if(grdDest.ActiveRow == null)
			{
				return;
			}
			// Band 2 holds the devices; bands 0 and 1 are nodes and ports, which cannot be moved
			// one at a time here.
			if(grdDest.ActiveRow.Band == grdDest.DisplayLayout.Bands[2])
			{
				// The cell value is turned into text and parsed back into a Guid for MoveInfo.
				MoveInfo(_dsDesti, _dsSource, new Guid(grdDest.ActiveRow.Cells["IDDISPOSITIVO"].Value.ToString()));
			}
			else
			{
				// A node, port or measure row gives a warning and moves nothing.
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_NoStrumSel", "Attenzione: non è stato selezionato alcun strumento"));
			}
		}

		/// <summary>
		/// Empties the selected set into the available set and expands the available tree so that
		/// everything moved is visible.
		/// </summary>
		private void wt_btnNoneAll_Click(object sender, System.EventArgs e)
		{
			MoveInfo(_dsDesti, _dsSource);
			// Espandi tutto
			grdSource.Rows.ExpandAll(true);
		}

		/// <summary>
		/// Moves every available device into the selected set and expands the selected tree.
		/// </summary>
		private void wt_btnAll_Click(object sender, System.EventArgs e)
		{
			MoveInfo(_dsSource, _dsDesti);
			// Espandi tutto
			grdDest.Rows.ExpandAll(true);
		}

		/// <summary>
		/// Moves the active device of the available grid into the selected set; rows of any other
		/// band give the same warning as the reverse button.
		/// </summary>
		private void wt_btnSingle_Click(object sender, System.EventArgs e)
		{
			if(grdSource.ActiveRow == null)
			{
				return;
			}
			if(grdSource.ActiveRow.Band == grdSource.DisplayLayout.Bands[2])
			{
				MoveInfo(_dsSource, _dsDesti, new Guid(grdSource.ActiveRow.Cells["IDDISPOSITIVO"].Value.ToString()));
			}
			else
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_NoStrumSel", "Attenzione: non è stato selezionato alcun strumento"));
			}
		}
		#endregion
		#region Gestione Legami con l'esterno
		/// <summary>
		/// Loads the overview and the two device sets and prepares labels and tooltips. Every
		/// exception is caught here, and the return value is true only when loading completes;
		/// otherwise the error is shown and only Cancel is left enabled.
		/// </summary>
		public bool SettaPanel(DBConnection conn, string sLingua)
		{
			// Stays false unless every step in the try block completes and the device list has
			// exactly two entries.
			bool bRtn = false;
			
			try
			{
				DataTable dt;
				// A new data object is built from the given connection on every call.
				_dtTPC = new DBLibrary.Dati.dtTPC(conn);
				_sLingua=sLingua;
				// Carica i dispositivi usati nel TPC
				dt = _dtTPC.Load(false);
				// Exactly one stored overview is reused by its id; none or more than one leads to
				// a new id.
				if(dt.Rows.Count == 1)
				{
					_idCurrentTPC = (Guid)dt.Rows[0]["TPC_ID"];
				}
				else
				{
					_idCurrentTPC = Guid.NewGuid();
				}
				
				// Loads the overview data set for the chosen id and language; for a new id the set
				// may have no header, and wt_btnNext_Click then creates one.
				_dsTPC = _dtTPC.Load(_idCurrentTPC.ToString(), false, _sLingua);
				// Carica i dispositivi per la griglia superiore
				ArrayList alTmp = _dtTPC.Strumenti();
				// The device list must hold exactly two data sets, available first and selected
				// second; any other count (a failed load) leaves both grids and both sets unbound,
				// and the panel is then reported as not loaded below.
				if(alTmp.Count == 2)
				{
					grdSource.DataSource = alTmp[0];
					_dsSource = (DataSet)alTmp[0];
					// The tree is expanded after binding, so all levels show at once.
					grdSource.Rows.ExpandAll(true);
					grdDest.DataSource = alTmp[1];
					_dsDesti = (DataSet)alTmp[1];
					grdDest.Rows.ExpandAll(true);
				}
				// sistema titoli labels
				lblEle1.Text = MDIMainForm.resourceMan.getString("TPC_ELE1","Strumenti da aggiungere al Total Panle Control");
				lblEle2.Text = MDIMainForm.resourceMan.getString("TPC_ELE2","Strumenti presenti nel Total Panle Control");
				// tooltip
				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Primo", "Sposta in prima posizione");
				this.ToolTipPanel.SetUltraToolTip(this.wt_orderFirst, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Prec", "Sposta nella posizione precedente");
				this.ToolTipPanel.SetUltraToolTip(this.wt_orderPrev, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Succ", "Sposta nella posizione successiva");
				this.ToolTipPanel.SetUltraToolTip(this.wt_orderNext, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Last", "Sposta nell'ultima posizione");
				this.ToolTipPanel.SetUltraToolTip(this.wt_orderLast, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Explode", "Esplodi tutta la gerarchia");
				this.ToolTipPanel.SetUltraToolTip(this.wt_Explode, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Collapse", "Collassa tutta la gerarchia");
				this.ToolTipPanel.SetUltraToolTip(this.wt_collapse, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_AddAll", "Aggiungi tutti");
				this.ToolTipPanel.SetUltraToolTip(this.wt_btnAll, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Add", "Aggiungi");
				this.ToolTipPanel.SetUltraToolTip(this.wt_btnSingle, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_DeleteAll", "Togli tutti");
				this.ToolTipPanel.SetUltraToolTip(this.wt_btnNoneAll, ultraToolTipInfo1);
				ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ultraToolTipInfo1.ToolTipText = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Delete", "Togli");
				this.ToolTipPanel.SetUltraToolTip(this.wt_btnNoneSingle, ultraToolTipInfo1);
				// The screen is set up even when the device list is wrong; the failure branch
				// below then disables the steps.
				VisualizzaStep();
				bRtn = (alTmp.Count == 2);
			}
			catch
			{
				// Any exception, from loading or from binding, ends here and is reported through
				// the message below.
				bRtn = false;
			}
			if(!bRtn)
			{
				// Without the data sets the steps have nothing to work on: the error is shown and
				// only Cancel stays usable.
				MessageBox.Show(MDIMainForm.resourceMan.getString("wt_Network_ERRServer", "ATTENZIONE: sono stati riscontrati errori in sede di accesso al server SQL. Verifica la connessione. "));
				// The chained assignment disables the step-one panel and the Prec, Next and End
				// buttons together.
				pnlStep1.Enabled = wt_btnPrec.Enabled = wt_btnNext.Enabled = wt_btnEnd.Enabled = false;
			}
			
			return bRtn;
		}
		#endregion
		#region Gestione griglie
		/// <summary>
		/// Shared by grdSource and grdDest. It expects four bands, for nodes, ports, devices and
		/// measures; reading Bands[3] throws if the bound set has fewer.
		/// </summary>
		private void grdSource_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Determina le caratteristiche della griglia
			UltraGrid grid = (UltraGrid)sender; 
			// OS themes and flat mode are turned off, so the appearance settings below take
			// effect.
			grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
			grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

			// Bands
			e.Layout.Override.RowSelectorWidth = 18;
			// Only band 2 shows column headers, since bands 0 and 1 hide them below, so the dark
			// header style is set on that band alone.
			e.Layout.Bands[2].Override.HeaderAppearance.BackColor=Color.FromArgb(81,94,102);
			e.Layout.Bands[2].Override.HeaderAppearance.BackColor2=Color.FromArgb(81,94,102);
			e.Layout.Bands[2].Override.HeaderAppearance.BackColorAlpha=Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[2].Override.HeaderAppearance.FontData.Bold=Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[2].Override.HeaderAppearance.ForeColor=Color.White;
			e.Layout.Bands[2].Override.HeaderAppearance.TextHAlign=Infragistics.Win.HAlign.Left;
			e.Layout.Bands[2].Override.HeaderAppearance.TextVAlign=Infragistics.Win.VAlign.Middle;
			e.Layout.Override.HeaderAppearance.BackColorAlpha=Infragistics.Win.Alpha.Transparent;

			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
			// Every row selector starts on image 0; the row event handlers switch it to 1, 2 or 3.
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;

			e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Rounded4;
			e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(171,180,185);
			e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(171,180,185);
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			// Node rows get 20 pixels of space before them, which separates the node groups; port
			// and device rows get 5.
			e.Layout.Bands[0].Override.RowSpacingBefore = 20;

			e.Layout.Bands[1].Override.RowSpacingBefore = 5;
			e.Layout.Bands[1].Override.CellSpacing = 2;
			e.Layout.Bands[1].Override.CellPadding = 0;
			e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

			e.Layout.Bands[1].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Rounded4;
			e.Layout.Bands[1].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;

			e.Layout.Bands[1].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.CellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[1].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[1].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[1].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[1].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[1].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[1].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[1].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[1].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[1].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[1].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[1].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[1].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[1].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[1].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[1].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[1].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[1].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

			e.Layout.Bands[2].Override.RowSpacingBefore = 5;
			e.Layout.Bands[2].Override.CellSpacing = 2;
			e.Layout.Bands[2].Override.CellPadding = 0;
			e.Layout.Bands[2].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[2].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

			e.Layout.Bands[2].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Rounded4;
			e.Layout.Bands[2].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;

			e.Layout.Bands[2].Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[2].Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[2].Override.CellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[2].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[2].Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Bands[2].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[2].Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[2].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Bands[2].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[2].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[2].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[2].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[2].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[2].Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Bands[2].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[2].Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Bands[2].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[2].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[2].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;


			e.Layout.Bands[2].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Bands[2].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Bands[2].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Bands[2].Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Bands[2].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Bands[2].Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Bands[2].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Bands[2].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Bands[2].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Bands[2].Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[2].Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Bands[2].Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Bands[2].Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;



			// Colonne
			e.Layout.Bands[0].ColHeadersVisible = false;
			// Key columns are hidden, so each node shows only its name.
			e.Layout.Bands[0].Columns["IDNODO"].Hidden = true;
			// Column widths are fractions of the grid width at layout time. Example: a grid 351
			// pixels wide gives a node name of 280, a port of 210 and an address of 35.
			e.Layout.Bands[0].Columns["NOME"].Width = (4*grid.Width)/5;
			e.Layout.Bands[1].ColHeadersVisible = false;
			e.Layout.Bands[1].Columns["IDNODO"].Hidden = true;
			e.Layout.Bands[1].Columns["PORTA"].Width = (3*grid.Width)/5;
			e.Layout.Bands[2].Columns["IDNODO"].Hidden = true;
			e.Layout.Bands[2].Columns["PORTA"].Hidden = true;
			e.Layout.Bands[2].Columns["IDDISPOSITIVO"].Hidden = true;
			e.Layout.Bands[2].Columns["INDIRIZZO_NR"].Width = (int)(0.5*grid.Width/5);
			e.Layout.Bands[2].Columns["DESCRI"].Width = (3*grid.Width)/5;
			e.Layout.Bands[2].Columns["INDIRIZZO_NR"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Indirizzo", "Ind.");
			e.Layout.Bands[2].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_Descri", "Descri");
			// A click selects the whole row, which gives the move buttons an ActiveRow to act on.
			grid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
			// Ordina
			e.Layout.Bands[0].SortedColumns.Add("NOME",false);
			e.Layout.Bands[1].SortedColumns.Add("PORTA",false);
			e.Layout.Bands[2].SortedColumns.Add("INDIRIZZO_NR",false);
			// Band 3 holds the measures, which stay in the data but are not shown in the selection
			// trees.
			e.Layout.Bands[3].Hidden = true;

			// Traduci le intestazioni
			foreach(Infragistics.Win.UltraWinGrid.UltraGridBand ugb in e.Layout.Bands)
			{
				foreach(Infragistics.Win.UltraWinGrid.UltraGridColumn ugc in ugb.Columns)
				{
					// Each caption is looked up by column key, and the key itself is used when no
					// translation exists. This runs last, so it overrides the captions set above
					// whenever a translation is found.
					ugc.Header.Caption = MDIMainForm.resourceMan.getString("TPC_Config_" + ugc.Key.ToString(), ugc.Key.ToString());
				}
			}
		}

		/// <summary>
		/// Marks the newly activated device row with image 1; nodes and ports keep their expand
		/// image.
		/// </summary>
		private void grd_AfterRowActivated(object sender, System.EventArgs e)
		{
			// Se la riga attiva è un dispositivo metti l'indicatore in basso a sinistra
			UltraGrid gr = (UltraGrid)sender;
			if(gr.ActiveRow != null && gr.ActiveRow.Band == gr.DisplayLayout.Bands[2])
			{
				gr.ActiveRow.RowSelectorAppearance.Image = 1;
			}
		}

		/// <summary>
		/// Runs for rows of any band in the two selection grids.
		/// </summary>
		private void grd_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			// The image numbers index the icone list: 0 and 1 mark the active row indicator, 2
			// marks an expanded row and 3 a collapsed one.
			e.Row.RowSelectorAppearance.Image= 3;
		}

		/// <summary>
		/// Device rows are left out, so an active device keeps its indicator image.
		/// </summary>
		private void grd_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender;
			if(e.Row.Band != gr.DisplayLayout.Bands[2])
			{
				e.Row.RowSelectorAppearance.Image= 2;
			}
		}

		/// <summary>
		/// Puts an active device row back on image 0 before another row takes over; without it the
		/// old row would keep image 1.
		/// </summary>
		private void grd_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Se la riga attiva è un dispositivo togli l'indicatore in basso a sinistra
			UltraGrid gr = (UltraGrid)sender;
			if(gr.ActiveRow != null && gr.ActiveRow.Band == gr.DisplayLayout.Bands[2])
			{
				gr.ActiveRow.RowSelectorAppearance.Image = 0;
			}
		}

		/// <summary>
		/// Node and port rows start on the collapsed image, since they have children; device rows
		/// keep image 0.
		/// </summary>
		private void grd_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender; 
			if((e.Row.Band == gr.DisplayLayout.Bands[0]) || (e.Row.Band == gr.DisplayLayout.Bands[1]))
			{
				e.Row.RowSelectorAppearance.Image= 3;				
			}
		}

		private void grd_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Both selection grids are read only; every edit is cancelled.
			e.Cancel = true;
		}
		/// <summary>
		/// Any active row in the overview grid, device or measure, gets image 1.
		/// </summary>
		private void grdTPC_AfterRowActivate(object sender, System.EventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender;
			if(gr.ActiveRow != null)
			{
				gr.ActiveRow.RowSelectorAppearance.Image = 1;
			}
		}

		/// <summary>
		/// The active row keeps its indicator; grdTPC_BeforeRowDeactivate restores its expand image
		/// when it loses focus.
		/// </summary>
		private void grdTPC_AfterRowCollapsed(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender;
			if(e.Row != gr.ActiveRow)
			{
				e.Row.RowSelectorAppearance.Image= 3;
			}
		}

		/// <summary>
		/// Expanding a row other than the active one shows image 2.
		/// </summary>
		private void grdTPC_AfterRowExpanded(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender;
			if(e.Row != gr.ActiveRow)
			{
				e.Row.RowSelectorAppearance.Image = 2;
			}
		}

		private void grdTPC_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Se la riga attiva è un dispositivo togli l'indicatore in basso a sinistra
			UltraGrid gr = (UltraGrid)sender;
			if(gr.ActiveRow != null)
			{
				// In the overview grid, band 1 holds the measures, which have no expand state, so
				// they lose the indicator. Devices instead return to their expanded or collapsed
				// image.
				if(gr.ActiveRow.Band == gr.DisplayLayout.Bands[1])
				{
					gr.ActiveRow.RowSelectorAppearance.Image = 0;
				}
				else
				{
					gr.ActiveRow.RowSelectorAppearance.Image = (gr.ActiveRow.IsExpanded ? 2:3);
				}
			}
		}

		/// <summary>
		/// Styles the overview grid. It expects band 0 to be the ROW table and band 1 the DET
		/// table, with the columns named below; a missing column makes the indexer throw.
		/// </summary>
		private void grdTPC_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Determina le caratteristiche della griglia
			UltraGrid grid = (UltraGrid)sender; 
			grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
			grid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase=Color.Transparent;
			grid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

			// Bands
			e.Layout.Override.RowSelectorWidth = 18;
			// The header style is set on the whole layout, since both bands show their headers
			// here.
			e.Layout.Override.HeaderAppearance.BackColor=Color.FromArgb(81,94,102);
			e.Layout.Override.HeaderAppearance.BackColor2=Color.FromArgb(81,94,102);
			e.Layout.Override.HeaderAppearance.BackColorAlpha=Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.HeaderAppearance.FontData.Bold=Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Override.HeaderAppearance.ForeColor=Color.White;
			e.Layout.Override.HeaderAppearance.TextHAlign=Infragistics.Win.HAlign.Left;
			e.Layout.Override.HeaderAppearance.TextVAlign=Infragistics.Win.VAlign.Middle;
			e.Layout.Override.HeaderAppearance.BackColorAlpha=Infragistics.Win.Alpha.Transparent;

			e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1;
			e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
			e.Layout.Override.RowSelectorAppearance.Image = 0;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.RowSpacingBefore = 5;
			e.Layout.Override.CellSpacing = 2;
			e.Layout.Override.CellPadding = 0;

			e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
			e.Layout.Bands[1].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Left;
			e.Layout.Bands[1].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;

			e.Layout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Rounded4;
			e.Layout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;

			e.Layout.Override.CellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.CellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Override.CellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Override.CellAppearance.AlphaLevel = 0;
			e.Layout.Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.CellAppearance.ForeColor = Color.Black;
			e.Layout.Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.SelectedCellAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Override.SelectedCellAppearance.AlphaLevel = 0;
			e.Layout.Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.SelectedCellAppearance.ForeColor = Color.Black;
			e.Layout.Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
			e.Layout.Override.ActiveRowAppearance.BackColor = Color.FromArgb(207,212,215);
			e.Layout.Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173,182,187);
			e.Layout.Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			e.Layout.Override.ActiveRowAppearance.AlphaLevel = 0;
			e.Layout.Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.ActiveRowAppearance.ForeColor = Color.Black;
			e.Layout.Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			e.Layout.Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;

			e.Layout.Override.RowAppearance.BackColor = Color.Transparent;
			e.Layout.Override.RowAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.SelectedRowAppearance.BackColor = Color.Transparent;
			e.Layout.Override.SelectedRowAppearance.BorderColor = Color.Transparent;

			e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173,182,187);
			e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
			e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;


			// Colonne
			e.Layout.Bands[0].ColHeadersVisible = true;
			// Ids and internal flags are hidden; the position, description and path stay visible.
			e.Layout.Bands[0].Columns["TPC_ROW_ID"].Hidden = true;
			e.Layout.Bands[0].Columns["TPC_ID"].Hidden = true;
			e.Layout.Bands[0].Columns["IDDISPOSITIVO"].Hidden = true;
			e.Layout.Bands[0].Columns["AVVIATO"].Hidden = true;
			e.Layout.Bands[0].Columns["Is_IO"].Hidden = true;

			e.Layout.Bands[0].Columns["POS"].Hidden = false;
			e.Layout.Bands[0].Columns["POS"].Width = 50;
			// Description and path each take two fifths of the grid width. Example: a grid 702
			// pixels wide gives 280 each.
			e.Layout.Bands[0].Columns["DESCRI"].Width = (2*grid.Width)/5;
			e.Layout.Bands[0].Columns["DispPath"].Width = (2*grid.Width)/5;
			e.Layout.Bands[0].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_NomeStr", "Strumento");
			e.Layout.Bands[0].Columns["DispPath"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_PathStr", "Path");
			e.Layout.Bands[1].ColHeadersVisible = true;
			e.Layout.Bands[1].Columns["TPC_ROW_ID"].Hidden = true;
			e.Layout.Bands[1].Columns["MIS_ID"].Hidden = true;
			e.Layout.Bands[1].Columns["MIS_POS"].Hidden = true;
			e.Layout.Bands[1].Columns["DESCRI"].Width = (2*grid.Width)/5;
			// The visibility column takes one fifth of the width, 140 pixels on a 702 pixel grid.
			e.Layout.Bands[1].Columns["MIS_VISIBLE"].Width = (grid.Width)/5;
			e.Layout.Bands[1].Columns["DESCRI"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_NomeMis", "Misura");
			e.Layout.Bands[1].Columns["MIS_VISIBLE"].Header.Caption = MDIMainForm.resourceMan.getString("pnlTPC_wizConfig_VisMis", "Visibile");
			// Default click action, unlike the selection grids, so the visibility cell can be
			// edited.
			grid.DisplayLayout.Override.CellClickAction = CellClickAction.Default;

			// Ordina
			e.Layout.Bands[0].SortedColumns.Add("POS",false);
			e.Layout.Bands[1].SortedColumns.Add("MIS_POS",false);

			// Traduci le intestazioni
			foreach(Infragistics.Win.UltraWinGrid.UltraGridBand ugb in e.Layout.Bands)
			{
				foreach(Infragistics.Win.UltraWinGrid.UltraGridColumn ugc in ugb.Columns)
				{
					// Applied last, so a translated caption replaces the captions set above and a
					// missing one falls back to the column key.
					ugc.Header.Caption = MDIMainForm.resourceMan.getString("TPC_Config_" + ugc.Key.ToString(), ugc.Key.ToString());
				}
			}
		}

		/// <summary>
		/// Device rows that are not active start collapsed on image 3; measure rows keep image 0.
		/// </summary>
		private void grdTPC_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			UltraGrid gr = (UltraGrid)sender; 
			if((e.Row.Band == gr.DisplayLayout.Bands[0]) && !e.Row.Activated)
			{
				e.Row.RowSelectorAppearance.Image= 3;				
			}
		}

		/// <summary>
		/// Expands every device so that all its measures show.
		/// </summary>
		private void wt_Explode_Click(object sender, System.EventArgs e)
		{
			grdTPC.Rows.ExpandAll(true);
		}

		/// <summary>
		/// Collapses every device back to a single line.
		/// </summary>
		private void wt_collapse_Click(object sender, System.EventArgs e)
		{
			grdTPC.Rows.CollapseAll(true);
		}

		private void grdTPC_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With no active cell there is nothing to check, so editing goes ahead.
			UltraGridCell gc = ((UltraGrid)sender).ActiveCell;
			if(gc == null)
			{
				return;
			}
			// Only the visibility of a measure can be edited; positions change only through the
			// ordering buttons.
			if(gc.Column.Key != "MIS_VISIBLE")
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Moves objRow within its band. With Asc, the rows in [iInit, iEnd) move down by one and
		/// objRow takes iInit. Otherwise the rows in (iInit, iEnd] move up by one and objRow takes
		/// iEnd. Example with Asc, iInit 2 and iEnd 5: rows at 2, 3 and 4 become 3, 4 and 5, and
		/// the moved row becomes 2. Band 0 works on POS of the overview rows, band 1 on MIS_POS of
		/// one device's measures.
		/// </summary>
		private void Ordina(UltraGridRow objRow, int band, int iInit, int iEnd, bool Asc)
		{
			// Only bands 0 and 1 are handled; any other band number changes no data and only
			// refreshes that band's sort.
			switch(band)
			{
			case 0:
			  // Scorri le rimanenti posizioni e sposta quelle dello spazio
			  DataView dv;
			  if(Asc)
			  {
				// Asc shifts the half-open range from iInit up to, but not including, iEnd.
				dv  = new DataView(_dsTPC.Tables["ROW"], "POS>=" + iInit.ToString() + " AND POS<" + iEnd.ToString(), "POS", DataViewRowState.CurrentRows);
			  }
			  else
			  {
				// Without Asc the range runs from just after iInit up to iEnd. Example: iInit 2
				// and iEnd 5 lower the rows at 3, 4 and 5 to 2, 3 and 4, and the moved row becomes
				// 5.
				dv  = new DataView(_dsTPC.Tables["ROW"], "POS>" + iInit.ToString() + " AND POS<=" + iEnd.ToString(), "POS", DataViewRowState.CurrentRows);
			  }
			  // The view is sorted on the column being changed, so it is walked backwards to keep
			  // the indices valid while values move.
			  for(int i=dv.Count-1;i>=0;i--)
			  {
				// POS must hold an int; the cast throws on DBNull or another numeric type.
				dv[i]["POS"] = (int)dv[i]["POS"] + (Asc?1:-1);
			  }
			  // The moved row is found by its id after the shift. Its own position lies at the
			  // open end of the range, so the shift never touched it.
			  dv  = new DataView(_dsTPC.Tables["ROW"], "TPC_ROW_ID='" + objRow.Cells["TPC_ROW_ID"].Value.ToString() +"'", "", DataViewRowState.CurrentRows);
			  if(dv.Count > 0)
			  {
				dv[0]["POS"] = (Asc ? iInit:iEnd);
			  }
			  break;
			case 1:
			  // Scorri le rimanenti posizioni e sposta quelle dello spazio
			  if(Asc)
			  {
				// The filter keeps the shift inside one device, the one whose TPC_ROW_ID the
				// measure row carries.
				dv  = new DataView(_dsTPC.Tables["DET"], "TPC_ROW_ID = '" + objRow.Cells["TPC_ROW_ID"].Value.ToString() + "' AND MIS_POS>=" + iInit.ToString() + " AND MIS_POS<" + iEnd.ToString(), "MIS_POS", DataViewRowState.CurrentRows);
			  }
			  else
			  {
				dv  = new DataView(_dsTPC.Tables["DET"], "TPC_ROW_ID = '" + objRow.Cells["TPC_ROW_ID"].Value.ToString() + "' AND MIS_POS>" + iInit.ToString() + " AND MIS_POS<=" + iEnd.ToString(), "MIS_POS", DataViewRowState.CurrentRows);
			  }
			  for(int i=dv.Count-1;i>=0;i--)
			  {
				dv[i]["MIS_POS"] = (int)dv[i]["MIS_POS"] + (Asc?1:-1);
			  }
			  // The moved measure is found by MIS_ID; its own position lies at the open end of the
			  // range, so the shift did not touch it.
			  dv  = new DataView(_dsTPC.Tables["DET"], "MIS_ID='" + objRow.Cells["MIS_ID"].Value.ToString() +"'", "", DataViewRowState.CurrentRows);
			  if(dv.Count > 0)
			  {
				dv[0]["MIS_POS"] = (Asc ? iInit:iEnd);
			  }
				break;
			}
			// The grid does not resort on its own after positions change in the data, so the sort
			// is refreshed here.
			this.grdTPC.DisplayLayout.Bands[band].SortedColumns.RefreshSort(false);
		}

		/// <summary>
		/// Moves the active row to the first slot. Example: the device at position 4 calls Ordina
		/// with iInit 1 and iEnd 4, so the rows at 1, 2 and 3 become 2, 3 and 4, and the device
		/// becomes 1.
		/// </summary>
		private void wt_orderFirst_Click(object sender, System.EventArgs e)
		{
			// Il dispositivo corrente lo sposto in prima posizione (record numero 1)
			UltraGridRow ugr = grdTPC.ActiveRow;
			if(ugr == null)
			{
				return;
			}
			// Device positions start at 1 and measure positions at 0, so the first slot differs by
			// band.
			Ordina(ugr, ugr.Band.Index, ugr.Band.Index==0?1:0, ugr.Band.Index==0?(int)ugr.Cells["POS"].Value:(int)ugr.Cells["MIS_POS"].Value, true);
		}

		private void wt_orderPrev_Click(object sender, System.EventArgs e)
		{
			// Il dispositivo corrente lo sposto in posizione precedente (E scambio con quello che c'è)
			UltraGridRow ugr = grdTPC.ActiveRow;
			if(ugr == null)
			{
				return;
			}
			// The position is read from POS on a device row and from MIS_POS on a measure row.
			int iPos = ugr.Band.Index==0?(int)ugr.Cells["POS"].Value:(int)ugr.Cells["MIS_POS"].Value;
			// Stops at the first slot of the band, 1 for devices and 0 for measures.
			if((iPos > 1 && ugr.Band.Index == 0) || (iPos > 0 && ugr.Band.Index == 1))
			{
				// The range from iPos-1 up to, but not including, iPos holds only the previous
				// row, so the two swap. Example: a row at 3 goes to 2 and its neighbour at 2 goes
				// to 3.
				Ordina(ugr, ugr.Band.Index, iPos-1, iPos, true);
			}
		}

		private void wt_orderNext_Click(object sender, System.EventArgs e)
		{
			// Il dispositivo corrente lo sposto in posizione successiva (E scambio con quello che c'è)
			UltraGridRow ugr = grdTPC.ActiveRow;
			if(ugr == null)
			{
				return;
			}
			// Ordina with iInit iPos and iEnd iPos+1 moves only the next row. Example: a row at 3
			// goes to 4 and its neighbour at 4 goes to 3.
			int iPos = ugr.Band.Index==0?(int)ugr.Cells["POS"].Value:(int)ugr.Cells["MIS_POS"].Value;
			// There is no upper bound check: on the last row the range is empty and the row simply
			// takes the next higher position.
			Ordina(ugr, ugr.Band.Index, iPos, iPos+1, false);
		}

		private void wt_orderLast_Click(object sender, System.EventArgs e)
		{
			// Il dispositivo corrente lo sposto in ultima posizione
			UltraGridRow ugr = grdTPC.ActiveRow;
			if(ugr == null)
			{
				return;
			}
			// The target position, computed per band below.
			int iMax=0;
			if(ugr.Band.Index==0)
			{
				// The last device position equals the count of current rows, leaving out rows
				// deleted but still held in the table.
				iMax = new DataView(_dsTPC.Tables["ROW"], "", "", DataViewRowState.CurrentRows).Count;
			}
			else
			{
				// Measures counting from 0 make the count one past the last position. Example:
				// three measures at 0, 1 and 2 give a target of 3.
				DataView dv  = new DataView(_dsTPC.Tables["DET"], "TPC_ROW_ID = '" + ugr.Cells["TPC_ROW_ID"].Value.ToString() + "'", "", DataViewRowState.CurrentRows);
				// Counts only the measures of the active measure row's device, found through its
				// TPC_ROW_ID.
				iMax = dv.Count;
			}
			// The range starts at the row's own position; with Asc false this lowers every position
			// from just after the row's own one up to iMax.
			Ordina(ugr, ugr.Band.Index, ugr.Band.Index==0?(int)ugr.Cells["POS"].Value:(int)ugr.Cells["MIS_POS"].Value, iMax, false);
		}

		#endregion

		#region "proprieta"
		/// <summary>
		/// Read by the caller after the panel closes; it is OK only after wt_btnEnd_Click has
		/// saved.
		/// </summary>
		public DialogResult Risultato
		{
			get{return _dlgRes;}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Disposes resources used by this panel.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the container, which holds the image lists and the
			// tooltip manager built with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base panel always gets its own dispose, whether or not disposing is true.
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the controls and wires their events. grdSource and grdDest share the same layout
		/// and row handlers, while grdTPC has its own. All three grids use the icone list for row
		/// selector images, and grdTPC writes each cell change to its data as it happens.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlTPC_wizConfig));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook _grdSource_ScrollBarLook = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook _grdDest_ScrollBarLook = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook _grdTPC_ScrollBarLook = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
			this.pnlBtn = new System.Windows.Forms.Panel();
			this.wt_btnEnd = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.lblEle2 = new Infragistics.Win.Misc.UltraLabel();
			this.lblEle1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnAll = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnNoneSingle = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnNoneAll = new Infragistics.Win.Misc.UltraLabel();
			this.grdSource = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.icone = new System.Windows.Forms.ImageList(this.components);
			this.grdDest = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.wt_btnSingle = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.wt_orderLast = new Infragistics.Win.Misc.UltraLabel();
			this.wt_orderNext = new Infragistics.Win.Misc.UltraLabel();
			this.wt_orderPrev = new Infragistics.Win.Misc.UltraLabel();
			this.wt_orderFirst = new Infragistics.Win.Misc.UltraLabel();
			this.wt_collapse = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Explode = new Infragistics.Win.Misc.UltraLabel();
			this.grdTPC = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.pnlCaption = new System.Windows.Forms.Panel();
			this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
			this.pictCaption = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.ToolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.imgCaption = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlBtn.SuspendLayout();
			this.pnlStep1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdDest)).BeginInit();
			this.pnlStep2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdTPC)).BeginInit();
			this.pnlCaption.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBtn
			// 
			this.pnlBtn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlBtn.Controls.Add(this.wt_btnEnd);
			this.pnlBtn.Controls.Add(this.wt_btnPrec);
			this.pnlBtn.Controls.Add(this.wt_btnNext);
			this.pnlBtn.Controls.Add(this.wt_btnCancel);
			this.pnlBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBtn.Location = new System.Drawing.Point(0, 573);
			this.pnlBtn.Name = "pnlBtn";
			this.pnlBtn.Size = new System.Drawing.Size(750, 29);
			this.pnlBtn.TabIndex = 0;
			// 
			// wt_btnEnd
			// 
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			this.wt_btnEnd.Appearance = appearance1;
			this.wt_btnEnd.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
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
			// wt_btnPrec
			// 
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			this.wt_btnPrec.Appearance = appearance3;
			this.wt_btnPrec.AutoSize = true;
			this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.wt_btnPrec.HotTrackAppearance = appearance4;
			this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.Location = new System.Drawing.Point(589, 2);
			this.wt_btnPrec.Name = "wt_btnPrec";
			this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.TabIndex = 33;
			this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnPrec.Click += new System.EventHandler(this.wt_btnPrec_Click);
			// 
			// wt_btnNext
			// 
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			this.wt_btnNext.Appearance = appearance5;
			this.wt_btnNext.AutoSize = true;
			this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.wt_btnNext.HotTrackAppearance = appearance6;
			this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnNext.Location = new System.Drawing.Point(650, 2);
			this.wt_btnNext.Name = "wt_btnNext";
			this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
			this.wt_btnNext.TabIndex = 33;
			this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnNext.Click += new System.EventHandler(this.wt_btnNext_Click);
			// 
			// wt_btnCancel
			// 
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			this.wt_btnCancel.Appearance = appearance7;
			this.wt_btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
			this.wt_btnCancel.HotTrackAppearance = appearance8;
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
			this.pnlStep1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlStep1.Controls.Add(this.lblEle2);
			this.pnlStep1.Controls.Add(this.lblEle1);
			this.pnlStep1.Controls.Add(this.wt_btnAll);
			this.pnlStep1.Controls.Add(this.wt_btnNoneSingle);
			this.pnlStep1.Controls.Add(this.wt_btnNoneAll);
			this.pnlStep1.Controls.Add(this.grdSource);
			this.pnlStep1.Controls.Add(this.grdDest);
			this.pnlStep1.Controls.Add(this.wt_btnSingle);
			this.pnlStep1.Location = new System.Drawing.Point(-43, 0);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.Size = new System.Drawing.Size(750, 500);
			this.pnlStep1.TabIndex = 1;
			// 
			// lblEle2
			// 
			appearance9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			appearance9.FontData.BoldAsString = "True";
			appearance9.FontData.Name = "Microsoft Sans Serif";
			appearance9.FontData.SizeInPoints = 11F;
			appearance9.ForeColor = System.Drawing.Color.White;
			appearance9.TextVAlignAsString = "Bottom";
			this.lblEle2.Appearance = appearance9;
			this.lblEle2.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Rounded4;
			this.lblEle2.Location = new System.Drawing.Point(395, 4);
			this.lblEle2.Name = "lblEle2";
			this.lblEle2.Padding = new System.Drawing.Size(5, 0);
			this.lblEle2.Size = new System.Drawing.Size(351, 28);
			this.lblEle2.TabIndex = 34;
			this.lblEle2.Text = "Aggiunta strumenti nel Total Panel Control";
			// 
			// lblEle1
			// 
			appearance10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			appearance10.FontData.BoldAsString = "True";
			appearance10.FontData.Name = "Microsoft Sans Serif";
			appearance10.FontData.SizeInPoints = 11F;
			appearance10.ForeColor = System.Drawing.Color.White;
			appearance10.TextVAlignAsString = "Bottom";
			this.lblEle1.Appearance = appearance10;
			this.lblEle1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Rounded4;
			this.lblEle1.Location = new System.Drawing.Point(2, 4);
			this.lblEle1.Name = "lblEle1";
			this.lblEle1.Padding = new System.Drawing.Size(5, 0);
			this.lblEle1.Size = new System.Drawing.Size(351, 28);
			this.lblEle1.TabIndex = 34;
			this.lblEle1.Text = "Aggiunta strumenti nel Total Panel Control";
			// 
			// wt_btnAll
			// 
			appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
			this.wt_btnAll.Appearance = appearance11;
			this.wt_btnAll.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
			this.wt_btnAll.HotTrackAppearance = appearance12;
			this.wt_btnAll.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_btnAll.Location = new System.Drawing.Point(356, 181);
			this.wt_btnAll.Name = "wt_btnAll";
			this.wt_btnAll.Size = new System.Drawing.Size(33, 26);
			this.wt_btnAll.TabIndex = 33;
			this.wt_btnAll.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnAll.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnAll.Click += new System.EventHandler(this.wt_btnAll_Click);
			// 
			// wt_btnNoneSingle
			// 
			appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
			this.wt_btnNoneSingle.Appearance = appearance13;
			this.wt_btnNoneSingle.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
			this.wt_btnNoneSingle.HotTrackAppearance = appearance14;
			this.wt_btnNoneSingle.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_btnNoneSingle.Location = new System.Drawing.Point(356, 253);
			this.wt_btnNoneSingle.Name = "wt_btnNoneSingle";
			this.wt_btnNoneSingle.Size = new System.Drawing.Size(33, 26);
			this.wt_btnNoneSingle.TabIndex = 33;
			this.wt_btnNoneSingle.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnNoneSingle.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnNoneSingle.Click += new System.EventHandler(this.wt_btnNoneSingle_Click);
			// 
			// wt_btnNoneAll
			// 
			appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
			this.wt_btnNoneAll.Appearance = appearance15;
			this.wt_btnNoneAll.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
			this.wt_btnNoneAll.HotTrackAppearance = appearance16;
			this.wt_btnNoneAll.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_btnNoneAll.Location = new System.Drawing.Point(356, 289);
			this.wt_btnNoneAll.Name = "wt_btnNoneAll";
			this.wt_btnNoneAll.Size = new System.Drawing.Size(33, 26);
			this.wt_btnNoneAll.TabIndex = 33;
			this.wt_btnNoneAll.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnNoneAll.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnNoneAll.Click += new System.EventHandler(this.wt_btnNoneAll_Click);
			// 
			// grdSource
			// 
			this.grdSource.Cursor = System.Windows.Forms.Cursors.Default;
			appearance17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance17.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance17.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance17.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance17.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance17.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.grdSource.DisplayLayout.Appearance = appearance17;
			this.grdSource.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdSource.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
			this.grdSource.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdSource.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdSource.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdSource.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.grdSource.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
			appearance18.Cursor = System.Windows.Forms.Cursors.Hand;
			_grdSource_ScrollBarLook.Appearance = appearance18;
			appearance19.BorderColor = System.Drawing.Color.Transparent;
			appearance19.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance19.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.ButtonAppearance = appearance19;
			appearance20.BorderColor = System.Drawing.Color.Transparent;
			appearance20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
			appearance20.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.ButtonAppearanceHorizontal = appearance20;
			appearance21.BorderColor = System.Drawing.Color.Transparent;
			appearance21.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance21.ImageBackground")));
			appearance21.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.ButtonAppearanceVertical = appearance21;
			_grdSource_ScrollBarLook.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtRightBottom;
			appearance22.BorderColor = System.Drawing.Color.Black;
			appearance22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
			appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.ThumbAppearanceHorizontal = appearance22;
			appearance23.BorderColor = System.Drawing.Color.Black;
			appearance23.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
			appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.ThumbAppearanceVertical = appearance23;
			appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
			appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.TrackAppearanceHorizontal = appearance24;
			appearance25.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
			appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdSource_ScrollBarLook.TrackAppearanceVertical = appearance25;
			this.grdSource.DisplayLayout.ScrollBarLook = _grdSource_ScrollBarLook;
			this.grdSource.ImageList = this.icone;
			this.grdSource.Location = new System.Drawing.Point(2, 32);
			this.grdSource.Name = "grdSource";
			this.grdSource.Size = new System.Drawing.Size(351, 464);
			this.grdSource.TabIndex = 20;
			this.grdSource.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.grdSource.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grdSource.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
			this.grdSource.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grd_AfterRowExpanded);
			this.grdSource.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
			this.grdSource.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grd_AfterRowCollapsed);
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
			// grdDest
			// 
			this.grdDest.Cursor = System.Windows.Forms.Cursors.Default;
			appearance26.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance26.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance26.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance26.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance26.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance26.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.grdDest.DisplayLayout.Appearance = appearance26;
			this.grdDest.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdDest.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
			this.grdDest.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdDest.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdDest.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdDest.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.grdDest.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
			appearance27.Cursor = System.Windows.Forms.Cursors.Hand;
			_grdDest_ScrollBarLook.Appearance = appearance27;
			appearance28.BorderColor = System.Drawing.Color.Transparent;
			appearance28.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance28.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.ButtonAppearance = appearance28;
			appearance29.BorderColor = System.Drawing.Color.Transparent;
			appearance29.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance29.ImageBackground")));
			appearance29.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.ButtonAppearanceHorizontal = appearance29;
			appearance30.BorderColor = System.Drawing.Color.Transparent;
			appearance30.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance30.ImageBackground")));
			appearance30.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.ButtonAppearanceVertical = appearance30;
			_grdDest_ScrollBarLook.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtRightBottom;
			appearance31.BorderColor = System.Drawing.Color.Black;
			appearance31.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance31.ImageBackground")));
			appearance31.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.ThumbAppearanceHorizontal = appearance31;
			appearance32.BorderColor = System.Drawing.Color.Black;
			appearance32.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance32.ImageBackground")));
			appearance32.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.ThumbAppearanceVertical = appearance32;
			appearance33.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance33.ImageBackground")));
			appearance33.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.TrackAppearanceHorizontal = appearance33;
			appearance34.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance34.ImageBackground")));
			appearance34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdDest_ScrollBarLook.TrackAppearanceVertical = appearance34;
			this.grdDest.DisplayLayout.ScrollBarLook = _grdDest_ScrollBarLook;
			this.grdDest.ImageList = this.icone;
			this.grdDest.Location = new System.Drawing.Point(392, 32);
			this.grdDest.Name = "grdDest";
			this.grdDest.Size = new System.Drawing.Size(351, 464);
			this.grdDest.TabIndex = 20;
			this.grdDest.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.grdDest.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grdDest.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grd_InitializeRow);
			this.grdDest.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grd_AfterRowExpanded);
			this.grdDest.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdSource_InitializeLayout);
			this.grdDest.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grd_AfterRowCollapsed);
			this.grdDest.AfterRowActivate += new System.EventHandler(this.grd_AfterRowActivated);
			this.grdDest.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grd_BeforeRowDeactivate);
				// 
			// wt_btnSingle
			// 
			appearance35.Image = ((object)(resources.GetObject("appearance35.Image")));
			this.wt_btnSingle.Appearance = appearance35;
			this.wt_btnSingle.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance36.Image = ((object)(resources.GetObject("appearance36.Image")));
			this.wt_btnSingle.HotTrackAppearance = appearance36;
			this.wt_btnSingle.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_btnSingle.Location = new System.Drawing.Point(356, 217);
			this.wt_btnSingle.Name = "wt_btnSingle";
			this.wt_btnSingle.Size = new System.Drawing.Size(33, 26);
			this.wt_btnSingle.TabIndex = 33;
			this.wt_btnSingle.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnSingle.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnSingle.Click += new System.EventHandler(this.wt_btnSingle_Click);
			// 
			// pnlStep2
			// 
			this.pnlStep2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlStep2.Controls.Add(this.wt_orderLast);
			this.pnlStep2.Controls.Add(this.wt_orderNext);
			this.pnlStep2.Controls.Add(this.wt_orderPrev);
			this.pnlStep2.Controls.Add(this.wt_orderFirst);
			this.pnlStep2.Controls.Add(this.wt_collapse);
			this.pnlStep2.Controls.Add(this.wt_Explode);
			this.pnlStep2.Controls.Add(this.grdTPC);
			this.pnlStep2.Location = new System.Drawing.Point(-24, 8);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.Size = new System.Drawing.Size(750, 500);
			this.pnlStep2.TabIndex = 1;
			// 
			// wt_orderLast
			// 
			appearance37.Image = ((object)(resources.GetObject("appearance37.Image")));
			this.wt_orderLast.Appearance = appearance37;
			this.wt_orderLast.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance38.Image = ((object)(resources.GetObject("appearance38.Image")));
			this.wt_orderLast.HotTrackAppearance = appearance38;
			this.wt_orderLast.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_orderLast.Location = new System.Drawing.Point(712, 81);
			this.wt_orderLast.Name = "wt_orderLast";
			this.wt_orderLast.Size = new System.Drawing.Size(33, 26);
			this.wt_orderLast.TabIndex = 33;
			this.wt_orderLast.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_orderLast.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_orderLast.Click += new System.EventHandler(this.wt_orderLast_Click);
			// 
			// wt_orderNext
			// 
			appearance39.Image = ((object)(resources.GetObject("appearance39.Image")));
			this.wt_orderNext.Appearance = appearance39;
			this.wt_orderNext.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance40.Image = ((object)(resources.GetObject("appearance40.Image")));
			this.wt_orderNext.HotTrackAppearance = appearance40;
			this.wt_orderNext.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_orderNext.Location = new System.Drawing.Point(712, 55);
			this.wt_orderNext.Name = "wt_orderNext";
			this.wt_orderNext.Size = new System.Drawing.Size(33, 26);
			this.wt_orderNext.TabIndex = 33;
			this.wt_orderNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_orderNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_orderNext.Click += new System.EventHandler(this.wt_orderNext_Click);
			// 
			// wt_orderPrev
			// 
			appearance41.Image = ((object)(resources.GetObject("appearance41.Image")));
			this.wt_orderPrev.Appearance = appearance41;
			this.wt_orderPrev.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance42.Image = ((object)(resources.GetObject("appearance42.Image")));
			this.wt_orderPrev.HotTrackAppearance = appearance42;
			this.wt_orderPrev.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_orderPrev.Location = new System.Drawing.Point(712, 29);
			this.wt_orderPrev.Name = "wt_orderPrev";
			this.wt_orderPrev.Size = new System.Drawing.Size(33, 26);
			this.wt_orderPrev.TabIndex = 33;
			this.wt_orderPrev.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_orderPrev.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_orderPrev.Click += new System.EventHandler(this.wt_orderPrev_Click);
			// 
			// wt_orderFirst
			// 
			appearance43.Image = ((object)(resources.GetObject("appearance43.Image")));
			this.wt_orderFirst.Appearance = appearance43;
			this.wt_orderFirst.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance44.Image = ((object)(resources.GetObject("appearance44.Image")));
			this.wt_orderFirst.HotTrackAppearance = appearance44;
			this.wt_orderFirst.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_orderFirst.Location = new System.Drawing.Point(712, 3);
			this.wt_orderFirst.Name = "wt_orderFirst";
			this.wt_orderFirst.Size = new System.Drawing.Size(33, 26);
			this.wt_orderFirst.TabIndex = 33;
			this.wt_orderFirst.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_orderFirst.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_orderFirst.Click += new System.EventHandler(this.wt_orderFirst_Click);
			// 
			// wt_collapse
			// 
			appearance45.Image = ((object)(resources.GetObject("appearance45.Image")));
			this.wt_collapse.Appearance = appearance45;
			this.wt_collapse.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance46.Image = ((object)(resources.GetObject("appearance46.Image")));
			this.wt_collapse.HotTrackAppearance = appearance46;
			this.wt_collapse.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_collapse.Location = new System.Drawing.Point(712, 442);
			this.wt_collapse.Name = "wt_collapse";
			this.wt_collapse.Size = new System.Drawing.Size(33, 26);
			this.wt_collapse.TabIndex = 33;
			this.wt_collapse.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_collapse.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_collapse.Click += new System.EventHandler(this.wt_collapse_Click);
			// 
			// wt_Explode
			// 
			appearance47.Image = ((object)(resources.GetObject("appearance47.Image")));
			this.wt_Explode.Appearance = appearance47;
			this.wt_Explode.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance48.Image = ((object)(resources.GetObject("appearance48.Image")));
			this.wt_Explode.HotTrackAppearance = appearance48;
			this.wt_Explode.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_Explode.Location = new System.Drawing.Point(712, 413);
			this.wt_Explode.Name = "wt_Explode";
			this.wt_Explode.Size = new System.Drawing.Size(33, 26);
			this.wt_Explode.TabIndex = 33;
			this.wt_Explode.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_Explode.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_Explode.Click += new System.EventHandler(this.wt_Explode_Click);
			// 
			// grdTPC
			// 
			this.grdTPC.Cursor = System.Windows.Forms.Cursors.Default;
			appearance49.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColorDisabled = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.BackColorDisabled2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance49.ImageHAlign = Infragistics.Win.HAlign.Left;
			appearance49.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.grdTPC.DisplayLayout.Appearance = appearance49;
			this.grdTPC.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdTPC.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
			this.grdTPC.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdTPC.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdTPC.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdTPC.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
			this.grdTPC.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
			appearance50.Cursor = System.Windows.Forms.Cursors.Hand;
			_grdTPC_ScrollBarLook.Appearance = appearance50;
			appearance51.BorderColor = System.Drawing.Color.Transparent;
			appearance51.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance51.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance51.ImageBackground")));
			appearance51.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.ButtonAppearance = appearance51;
			appearance52.BorderColor = System.Drawing.Color.Transparent;
			appearance52.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance52.ImageBackground")));
			appearance52.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.ButtonAppearanceHorizontal = appearance52;
			appearance53.BorderColor = System.Drawing.Color.Transparent;
			appearance53.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance53.ImageBackground")));
			appearance53.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.ButtonAppearanceVertical = appearance53;
			_grdTPC_ScrollBarLook.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtRightBottom;
			appearance54.BorderColor = System.Drawing.Color.Black;
			appearance54.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance54.ImageBackground")));
			appearance54.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.ThumbAppearanceHorizontal = appearance54;
			appearance55.BorderColor = System.Drawing.Color.Black;
			appearance55.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance55.ImageBackground")));
			appearance55.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.ThumbAppearanceVertical = appearance55;
			appearance56.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance56.ImageBackground")));
			appearance56.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.TrackAppearanceHorizontal = appearance56;
			appearance57.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance57.ImageBackground")));
			appearance57.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_grdTPC_ScrollBarLook.TrackAppearanceVertical = appearance57;
			this.grdTPC.DisplayLayout.ScrollBarLook = _grdTPC_ScrollBarLook;
			this.grdTPC.ImageList = this.icone;
			this.grdTPC.Location = new System.Drawing.Point(5, 4);
			this.grdTPC.Name = "grdTPC";
			this.grdTPC.Size = new System.Drawing.Size(702, 483);
			this.grdTPC.TabIndex = 21;
			this.grdTPC.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
			this.grdTPC.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.grdTPC.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.grdTPC.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdTPC_InitializeRow);
			this.grdTPC.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeEnterEditMode);
			this.grdTPC.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowExpanded);
			this.grdTPC.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdTPC_InitializeLayout);
			this.grdTPC.AfterRowCollapsed += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdTPC_AfterRowCollapsed);
			this.grdTPC.AfterRowActivate += new System.EventHandler(this.grdTPC_AfterRowActivate);
			this.grdTPC.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.grdTPC_BeforeRowDeactivate);
			// 
			// pnlCaption
			// 
			this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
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
			appearance58.FontData.BoldAsString = "True";
			appearance58.FontData.Name = "Microsoft Sans Serif";
			appearance58.FontData.SizeInPoints = 14F;
			appearance58.ForeColor = System.Drawing.Color.White;
			this.lblCaption.Appearance = appearance58;
			this.lblCaption.Location = new System.Drawing.Point(104, 25);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(618, 28);
			this.lblCaption.TabIndex = 1;
			this.lblCaption.Text = "Aggiunta strumenti nel Total Panel Control";
			// 
			// pictCaption
			// 
			this.pictCaption.BorderShadowColor = System.Drawing.Color.Empty;
			this.pictCaption.Image = ((object)(resources.GetObject("pictCaption.Image")));
			this.pictCaption.Location = new System.Drawing.Point(10, 11);
			this.pictCaption.Name = "pictCaption";
			this.pictCaption.Size = new System.Drawing.Size(80, 56);
			this.pictCaption.TabIndex = 0;
			// 
			// ToolTipPanel
			// 
			this.ToolTipPanel.ContainingControl = this;
			this.ToolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Default;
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
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pnlStep1);
			this.panel1.Controls.Add(this.pnlStep2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 73);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(750, 500);
			this.panel1.TabIndex = 35;
			// 
			// pnlTPC_wizConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pnlCaption);
			this.Controls.Add(this.pnlBtn);
			this.Name = "pnlTPC_wizConfig";
			this.Size = new System.Drawing.Size(750, 602);
			this.pnlBtn.ResumeLayout(false);
			this.pnlBtn.PerformLayout();
			this.pnlStep1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdDest)).EndInit();
			this.pnlStep2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdTPC)).EndInit();
			this.pnlCaption.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
