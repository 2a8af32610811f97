/*
 * Synoptic configuration, hosted by dlgWiz_Sinottico_Config: edits one map of dtMaps (IDMap). The
 * map picture is chosen from a file; instruments of the TPC not yet on the map are listed on the
 * left and placed on the picture with "Aggiungi"; a placed marker is moved by dragging it and
 * taken off with "Rimuovi" after a click. "Salva" writes the changes through dtMaps.Save and
 * closes with OK, "Annulla" closes with Cancel and writes nothing.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;

namespace AlnoTia.pnl
{
	public class pnlSinottico_wizConfig : wt_panel
	{
		/// <summary>
		/// Starts as Cancel, so the panel reports Cancel unless Salva succeeds, whatever way it
		/// gets closed.
		/// </summary>
		private DialogResult _dlgRes = DialogResult.Cancel;
		private Guid _idMap = Guid.Empty;
		private dtMaps _dtMaps = null;
		private DataSet _ds = null;
		private DataTable _dtLiberi = null;
		/// <summary>
		/// The last marker pressed, drawn in orange. Rimuovi acts on this label, and it is null
		/// again after a removal.
		/// </summary>
		private Label _lblSelezionato = null;
		/// <summary>
		/// Where the mouse was pressed, in the marker's own coordinates. Because the label moves
		/// under the cursor, each MouseMove gets its offset from this same point. For example,
		/// pressed at (5,3) and then moved to (12,3) shifts the label right by 7.
		/// </summary>
		private Point _ptDrag;

		private ListBox lstStrumenti = new ListBox();
		private Panel pnlMappa = new Panel();
		private PictureBox picMappa = new PictureBox();
		private FlowLayoutPanel pnlPulsanti = new FlowLayoutPanel();

		public pnlSinottico_wizConfig()
		{
			lstStrumenti.Dock = DockStyle.Left;
			lstStrumenti.Width = 220;
			pnlMappa.Dock = DockStyle.Fill;
			pnlMappa.AutoScroll = true;
			picMappa.SizeMode = PictureBoxSizeMode.AutoSize;
			pnlMappa.Controls.Add(picMappa);
			pnlPulsanti.Dock = DockStyle.Bottom;
			pnlPulsanti.Height = 34;
			// With right-to-left flow, the first button added sits at the far right. So Annulla
			// ends up rightmost and Immagine leftmost.
			pnlPulsanti.FlowDirection = FlowDirection.RightToLeft;
			AggiungiPulsante("Annulla", "Annulla", new EventHandler(Annulla_Click));
			AggiungiPulsante("Salva", "Salva", new EventHandler(Salva_Click));
			AggiungiPulsante("Rimuovi", "Rimuovi", new EventHandler(Rimuovi_Click));
			AggiungiPulsante("Aggiungi", "Aggiungi", new EventHandler(Aggiungi_Click));
			AggiungiPulsante("Immagine", "Immagine...", new EventHandler(Immagine_Click));
			// Docking runs from the last control added to the first. The button bar takes the
			// bottom edge first, the list then takes the left side above it, and the map fills
			// what remains.
			Controls.Add(pnlMappa);
			Controls.Add(lstStrumenti);
			Controls.Add(pnlPulsanti);
		}

		private void AggiungiPulsante(string sKey, string sDefault, EventHandler click)
		{
			Button btn = new Button();
			btn.Name = "btn" + sKey;
			btn.Text = MDIMainForm.resourceMan.getString("pnlSinottico_wizConfig." + sKey, sDefault);
			btn.AutoSize = true;
			btn.Click += click;
			pnlPulsanti.Controls.Add(btn);
		}

		#region proprieta
		public Guid IDMap
		{
			get { return _idMap; }
			set { _idMap = value; }
		}

		public DialogResult Risultato
		{
			get { return _dlgRes; }
		}
		#endregion

		/// <summary>
		/// Carica la mappa in modifica, la sua immagine, gli strumenti posizionati e quelli liberi
		/// </summary>
		public bool SettaPanel(DBConnection conn, string sLingua, Guid idmap)
		{
			_idMap = idmap;
			_dtMaps = new dtMaps(conn);
			_ds = _dtMaps.Load(idmap, false, sLingua);
			// On a failed load, nothing is shown and the caller gets false.
			if (_ds == null)
				return false;

			DataTable dtMap = _ds.Tables[dtMaps.TABLE_MAPS];
			// The picture is set only when the first map row exists and holds image bytes.
			if (dtMap.Rows.Count > 0 && dtMap.Rows[0][dtMaps.MAP_IMAGE] != DBNull.Value)
				picMappa.Image = Image.FromStream(new MemoryStream((byte[])dtMap.Rows[0][dtMaps.MAP_IMAGE]));

			foreach (DataRow dr in _ds.Tables[dtMaps.TABLE_DEVICES].Rows)
				CreaMarcatore(dr);

			// The free list is filled only when the first returned DataSet holds the instruments
			// table. Otherwise the list stays empty and Aggiungi returns at once.
			System.Collections.ArrayList al = _dtMaps.Strumenti();
			if (al.Count > 0 && ((DataSet)al[0]).Tables.Contains(dtMaps.TABLE_STR))
			{
				_dtLiberi = ((DataSet)al[0]).Tables[dtMaps.TABLE_STR];
				lstStrumenti.DisplayMember = dtMaps.DEVICE_DESCRI;
				lstStrumenti.DataSource = _dtLiberi;
			}
			// Building the markers counts as loading, not editing, so the modified flag is reset
			// at the end.
			Modificato = false;
			return true;
		}

		private void CreaMarcatore(DataRow dr)
		{
			Label lbl = new Label();
			lbl.AutoSize = true;
			lbl.BorderStyle = BorderStyle.FixedSingle;
			lbl.BackColor = Color.LightYellow;
			lbl.Text = dr[dtMaps.DEVICE_DESCRI].ToString();
			// The marker keeps its device row, so dragging writes the position back to that row
			// and Rimuovi deletes it.
			lbl.Tag = dr;
			// Positions are stored as long values and converted to int for the label location.
			lbl.Location = new Point(Convert.ToInt32(dr[dtMaps.DEVICE_LEFT_LOCATION]), Convert.ToInt32(dr[dtMaps.DEVICE_TOP_LOCATION]));
			lbl.MouseDown += new MouseEventHandler(Marcatore_MouseDown);
			lbl.MouseMove += new MouseEventHandler(Marcatore_MouseMove);
			lbl.MouseUp += new MouseEventHandler(Marcatore_MouseUp);
			// Markers are children of the picture, so their coordinates are relative to the image
			// and scroll with it.
			picMappa.Controls.Add(lbl);
		}

		#region Eventi
		private void Marcatore_MouseDown(object sender, MouseEventArgs e)
		{
			if (_lblSelezionato != null)
				_lblSelezionato.BackColor = Color.LightYellow;
			_lblSelezionato = (Label)sender;
			_lblSelezionato.BackColor = Color.Orange;
			_ptDrag = e.Location;
		}

		private void Marcatore_MouseMove(object sender, MouseEventArgs e)
		{
			// Only a left-button drag moves the marker.
			if (e.Button == MouseButtons.Left)
			{
				Label lbl = (Label)sender;
				lbl.Left += e.X - _ptDrag.X;
				lbl.Top += e.Y - _ptDrag.Y;
			}
		}

		/// <summary>
		/// Any release on a marker writes its position and sets the modified flag, even when the
		/// marker was not moved.
		/// </summary>
		private void Marcatore_MouseUp(object sender, MouseEventArgs e)
		{
			Label lbl = (Label)sender;
			DataRow dr = (DataRow)lbl.Tag;
			dr[dtMaps.DEVICE_LEFT_LOCATION] = (long)lbl.Left;
			dr[dtMaps.DEVICE_TOP_LOCATION] = (long)lbl.Top;
			Modificato = true;
		}

		private void Immagine_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				if (dlg.ShowDialog() != DialogResult.OK)
					return;
				byte[] img = File.ReadAllBytes(dlg.FileName);
				DataTable dtMap = _ds.Tables[dtMaps.TABLE_MAPS];
				// With no map row yet, one is created for _idMap before the image bytes are stored
				// in it.
				if (dtMap.Rows.Count == 0)
				{
					DataRow dr = dtMap.NewRow();
					dr[dtMaps.MAP_ID] = _idMap;
					dtMap.Rows.Add(dr);
				}
				dtMap.Rows[0][dtMaps.MAP_IMAGE] = img;
				picMappa.Image = Image.FromStream(new MemoryStream(img));
				Modificato = true;
			}
		}

		private void Aggiungi_Click(object sender, EventArgs e)
		{
			DataRowView drv = lstStrumenti.SelectedItem as DataRowView;
			if (drv == null)
				return;
			DataRow dr = _ds.Tables[dtMaps.TABLE_DEVICES].NewRow();
			dr[dtMaps.DEVICE_IDMAPDEVICE] = Guid.NewGuid();
			dr[dtMaps.DEVICE_IDMAP] = _idMap;
			dr[dtMaps.DEVICE_TPC_ROW_ID] = drv[dtMaps.DEVICE_TPC_ROW_ID];
			dr[dtMaps.DEVICE_IDDISPOSITIVO] = drv[dtMaps.DEVICE_IDDISPOSITIVO];
			dr[dtMaps.DEVICE_DESCRI] = drv[dtMaps.DEVICE_DESCRI];
			// A new marker appears at (10,10) on the picture, to be dragged into place afterwards.
			dr[dtMaps.DEVICE_LEFT_LOCATION] = 10L;
			dr[dtMaps.DEVICE_TOP_LOCATION] = 10L;
			_ds.Tables[dtMaps.TABLE_DEVICES].Rows.Add(dr);
			CreaMarcatore(dr);
			// The list row is deleted only after its values are copied, because a deleted row's
			// values can no longer be read. Deleting it takes the instrument off the free list, so
			// it cannot be added twice.
			drv.Row.Delete();
			Modificato = true;
		}

		private void Rimuovi_Click(object sender, EventArgs e)
		{
			if (_lblSelezionato == null)
				return;
			((DataRow)_lblSelezionato.Tag).Delete();
			picMappa.Controls.Remove(_lblSelezionato);
			_lblSelezionato.Dispose();
			_lblSelezionato = null;
			Modificato = true;
		}

		private void Salva_Click(object sender, EventArgs e)
		{
			// When saving fails, the panel stays open with its edits, and the result is still
			// Cancel.
			if (_dtMaps != null && _dtMaps.Save())
			{
				_dlgRes = DialogResult.OK;
				ChiudiPanel();
			}
			else
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSinottico_wizConfig.ErrSalva", "Errore nel salvataggio del sinottico"));
		}

		private void Annulla_Click(object sender, EventArgs e)
		{
			_dlgRes = DialogResult.Cancel;
			ChiudiPanel();
		}
		#endregion
	}
}
