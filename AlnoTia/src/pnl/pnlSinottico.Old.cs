/*
 * Shows a map image with one marker control per device placed on it, and keeps those markers up to
 * date from outside calls. SettaPanel only stores the connection string, language and map id, so
 * it must run before RicostruisciSinottico, which disposes the old markers, loads the map and its
 * devices, and creates new markers keyed by device id in _ctrls. The update methods find a marker
 * by that key and ignore ids they do not know; most of them re-post themselves to the UI thread
 * with BeginInvoke when called from another thread. Opening a device from a marker is passed on
 * through OnApriStrumento, and the swap button raises OnCambiaVista.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
	public partial class pnlSinottico : wt_panel
	{
		#region Proprietà & Variabili private
		/// <summary>
		/// The marker that is currently selected; cleared on every rebuild and compared by Name in
		/// HighLightCtrlSynoptic.
		/// </summary>
		private ctrl.wt_SynopticCtrl _currentHighLightStrum;
		/// <summary>
		/// Holds the map image; markers become its child controls, so their Location is measured
		/// from the image's top-left corner.
		/// </summary>
		private PictureBox wt_PlanimetriaPreview = null;
		private string _sLingua = "IT";
		private string _sConn = string.Empty;
		/// <summary>
		/// Maps device id text (IDDISPOSITIVO.ToString()) to its marker; Guid callers look up with
		/// IDstr.ToString(), so both must give the same text.
		/// </summary>
		private Hashtable _ctrls = new Hashtable();
		private Guid _idmap;
		/// <summary>
		/// Copy of the DEVICE table with its rows, set only when a map image was loaded.
		/// </summary>
		private DataTable _dtStrumentiSinottico = null;
		/// <summary>
		/// Empty clone of the DEVICE table (schema without rows), set together with
		/// _dtStrumentiSinottico.
		/// </summary>
		private DataTable _dtStrumentiAllarme = null;
		#endregion

		#region Metodi & Costruttori

		public pnlSinottico()
		{
			InitializeComponent();

			pnlWork.BackColor = Color.FromArgb(107, 116, 121);
			wt_PlanimetriaPreview = new PictureBox();
			wt_PlanimetriaPreview.BackColor = Color.Transparent;
			wt_PlanimetriaPreview.Margin = new Padding(0);
			wt_PlanimetriaPreview.Padding = new Padding(0);
			wt_PlanimetriaPreview.Location = new Point(0, 0);
			wt_PlanimetriaPreview.Name = "wt_PlanimetriaPreview";
			// With AutoSize this size is replaced by the image's size once an image is set.
			wt_PlanimetriaPreview.Size = new Size(512, 274);
			wt_PlanimetriaPreview.SizeMode = PictureBoxSizeMode.AutoSize;
			wt_PlanimetriaPreview.Text = "pictureBox1";
			pnlWork.AddCtrl(wt_PlanimetriaPreview);
		}

		public Int32 CountElement
		{
			// Zero before the first rebuild and after a rebuild whose map has no image.
			get { return _ctrls.Count; }
		}

		/// <summary>
		/// Does no database work itself; returns false only if something throws, such as a null
		/// conn or a failing resource lookup.
		/// </summary>
		public Boolean SettaPanel(DBLibrary.Connessione.DBConnection conn, string sLingua, Guid idmap)
		{
			Boolean bSucc = false;

			try
			{             
				_sConn = conn.connectionString;
				_sLingua = sLingua;
				_idmap = idmap;

				//Imposta descrizione schermata
				this.wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlSinottico_caption", "Sinottico");
				bSucc = true;
			}
			catch
			{
				bSucc = false;
			}

			return bSucc;
		}
		#endregion

		#region Metodi per aggiornare GquiPanel

		/// <summary>
		/// Aggiorna devices
		/// </summary>
		public void RicostruisciSinottico()
		{
			DBLibrary.Connessione.DBConnection conn = null;

			// Layout stays suspended while markers are removed and added; the finally block
			// resumes it even after an error.
			pnlWork.SuspendLayout();

			try
			{
				// Ripulisce il sinottico
				IDictionaryEnumerator ien = _ctrls.GetEnumerator();
				ctrl.wt_SynopticCtrl wt_ctrl;
				while (ien.MoveNext())
				{
					wt_ctrl = ien.Value as ctrl.wt_SynopticCtrl;
					// The marker is detached from the picture box before disposal so the box keeps
					// no disposed child.
					if (wt_PlanimetriaPreview.Contains(wt_ctrl))
						wt_PlanimetriaPreview.Controls.Remove(wt_ctrl);
					wt_ctrl.Dispose();
				}
				_ctrls.Clear();
				// Reset so the highlight never points at a disposed marker.
				_currentHighLightStrum = null;

				if (_dtStrumentiSinottico != null)
				{
					_dtStrumentiSinottico.Dispose();
					_dtStrumentiSinottico = null;
				}
				if (_dtStrumentiAllarme != null)
				{
					_dtStrumentiAllarme.Dispose();
					_dtStrumentiAllarme = null;
				}
                // A new connection is opened for each rebuild and closed in finally.
                conn = new DBLibrary.Connessione.DBConnection(_sConn);
				DBLibrary.Dati.dtMaps clsLoad = new DBLibrary.Dati.dtMaps(conn);
				DataSet ds = clsLoad.Load(_idmap, true, _sLingua);
				// With no MAP row or a null MAPIMAGE nothing is rebuilt: the markers are already
				// gone but the previous image stays shown.
				if (ds != null && ds.Tables["MAP"].Rows.Count > 0 && !DBNull.Value.Equals(ds.Tables["MAP"].Rows[0]["MAPIMAGE"]))
				{
					System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])ds.Tables["MAP"].Rows[0]["MAPIMAGE"]);
					// The old image is disposed only after the new one is assigned, so the picture
					// box never holds a disposed image.
					Image oldImage = wt_PlanimetriaPreview.Image;
					wt_PlanimetriaPreview.Image = Image.FromStream(ms);
					if (oldImage != null)
						oldImage.Dispose();
					pnlWork.Resizing();

					DataRow[] foundRows;
					foreach (DataRow newRow in ds.Tables["DEVICE"].Rows)
					{
						// Each device's measures are the MISURE_TPC rows with the same TPC_ROW_ID,
						// sorted by MIS_POS.
						foundRows = ds.Tables["MISURE_TPC"].Select("TPC_ROW_ID = '" + newRow["TPC_ROW_ID"].ToString() + "'", "MIS_POS");
						AddCtrlSynoptic(newRow, foundRows);
					}
					// Copy takes schema and rows; Clone takes only the schema.
					_dtStrumentiSinottico = ds.Tables["DEVICE"].Copy();
					_dtStrumentiAllarme = ds.Tables["DEVICE"].Clone();
				}
			}
			catch
			{
			}
			finally
			{
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
					conn = null;
				}

				pnlWork.ResumeLayout();
			}
		}

		/// <summary>
		/// Aggiorna devices
		/// </summary>
		public void RicostruisciSinottico(Guid IDstr)
		{
		}
		#endregion

		#region Metodi: Comunicazioni con Radio Worker

		/// <summary>
		/// BeginInvoke posts the call to the UI thread and returns at once, so the caller does not
		/// wait for the update.
		/// </summary>
		public void ResettaDescri(Guid IDstr, string sDescri, Boolean bIO)
		{
			if (this.InvokeRequired)
			{
				ResettaDescriCbk d = new ResettaDescriCbk(ResettaDescri);
				this.BeginInvoke(d, new object[] { IDstr, sDescri, bIO });
			}
			else
			{
				if (_ctrls.ContainsKey(IDstr.ToString()))
				{
					Object obj = _ctrls[IDstr.ToString()];
					if (obj != null)
					{
						((ctrl.wt_SynopticCtrl)obj).Nome = sDescri;
					}
				}
			}
		}

		/// <summary>
		/// True only when the marker exists and reports no measures; an unknown id or an exception
		/// gives false.
		/// </summary>
		public Boolean NoneMeasure(Guid IDStr)
		{
			Boolean Trovato = false;

			try
			{
				if (_ctrls.ContainsKey(IDStr.ToString()))
				{
					ctrl.wt_SynopticCtrl ctrlGraph = _ctrls[IDStr.ToString()] as ctrl.wt_SynopticCtrl;
					Trovato = ctrlGraph.NoneMeasure();
				}
			}
			catch
			{
				Trovato = false;
			}

			return (Trovato);
		}

		public Boolean ExistMeasure(Guid IDStr, Guid IDVar)
		{
			Boolean Trovato = false;

			try
			{
				if (_ctrls.ContainsKey(IDStr.ToString()))
				{
					ctrl.wt_SynopticCtrl ctrlGraph = _ctrls[IDStr.ToString()] as ctrl.wt_SynopticCtrl;
					Trovato = ctrlGraph.ExistMeasure(IDVar);
				}
			}
			catch
			{
				Trovato = false;
			}

			return (Trovato);
		}

		/// <summary>
		/// Has no InvokeRequired check. Only entries whose key matches a marker and whose Locale
		/// equals bLocal are touched; each value must be an MDIMainForm.Strumento or the cast
		/// throws.
		/// </summary>
		public void ResettaStati(Hashtable strumenti, Boolean bMonitoraggio, Boolean bLocal)
		{
			IDictionaryEnumerator iDictionary = strumenti.GetEnumerator();
			while (iDictionary.MoveNext())
			{
				if (_ctrls.ContainsKey(iDictionary.Key.ToString()))
				{
					Object obj = _ctrls[iDictionary.Key.ToString()];
					MDIMainForm.Strumento valore = (MDIMainForm.Strumento)iDictionary.Value;

					if (valore.Locale == bLocal || (!valore.Locale && !bLocal))
					{
						// Outside monitoring every matching marker goes back to None with its
						// measures cleared; in monitoring its state follows ISAbilitato.
						if (!bMonitoraggio)
						{
							((ctrl.wt_SynopticCtrl)obj).Stato = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
							((ctrl.wt_SynopticCtrl)obj).ResettaMisure();
						}
						else
						{
							if (!valore.ISAbilitato)
							{
								((ctrl.wt_SynopticCtrl)obj).Stato = AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato;
							}
							else
							{
								((ctrl.wt_SynopticCtrl)obj).Stato = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
							}
						}
					}
				}
			}
		}

		public void Misure(string sIDStrumento, Hashtable misure)
		{
			if (this.InvokeRequired)
			{
				MisureCbk d = new MisureCbk(Misure);
				this.BeginInvoke(d, new object[] { sIDStrumento, misure });
			}
			else
			{
				if (_ctrls.ContainsKey(sIDStrumento))
				{
					Object obj = _ctrls[sIDStrumento];
					if (obj != null)
					{
						((ctrl.wt_SynopticCtrl)obj).Misure = misure;
					}
				}
			}
		}

		public void Parametri(string sIDStrumento, Hashtable Para)
		{
			if (this.InvokeRequired)
			{
				ParametriCbk d = new ParametriCbk(Parametri);
				this.BeginInvoke(d, new object[] { sIDStrumento, Para });
			}
			else
			{
				if (_ctrls.ContainsKey(sIDStrumento))
				{
					Object obj = _ctrls[sIDStrumento];
					if (obj != null)
					{
						((ctrl.wt_SynopticCtrl)obj).Parametri = Para;
					}
				}
			}
		}

		public void Stato(string sIDStrumento, Dati.COSTANTI.StatoStrumento stato)
		{
			if (this.InvokeRequired)
			{
				StatoCbk d = new StatoCbk(Stato);
				this.BeginInvoke(d, new object[] { sIDStrumento, stato });
			}
			else
			{
				if (_ctrls.ContainsKey(sIDStrumento))
				{
					Object obj = _ctrls[sIDStrumento];
					if (obj != null)
					{
						((ctrl.wt_SynopticCtrl)obj).Stato = stato;
					}
				}
			}
		}

		public void ResettaStato(Guid IDstr, AlnoTia.Dati.COSTANTI.StatoStrumento stato)
		{
			if (this.InvokeRequired)
			{
				ResettaStatoCbk d = new ResettaStatoCbk(ResettaStato);
				this.BeginInvoke(d, new object[] { IDstr, stato });
			}
			else
			{
				if (_ctrls.ContainsKey(IDstr.ToString()))
				{
					Object obj = _ctrls[IDstr.ToString()];
					if (obj != null)
					{
						// Only two changes are allowed: any state to Disabilitato, and
						// Disabilitato to Abilitato. A marker in Abilitato given None, for
						// example, stays Abilitato.
						if ((((ctrl.wt_SynopticCtrl)obj).Stato == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato && stato == AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato)
							|| stato == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato)
						{
							((ctrl.wt_SynopticCtrl)obj).Stato = stato;
						}
					}
				}
			}
		}

		public void Ciclo(string sIDStrumento, Boolean bInCorso)
		{
			if (this.InvokeRequired)
			{
				CicloCbk d = new CicloCbk(Ciclo);
				this.BeginInvoke(d, new object[] { sIDStrumento, bInCorso });
			}
			else
			{
				if (_ctrls.ContainsKey(sIDStrumento))
				{
					Object obj = _ctrls[sIDStrumento];
					if (obj != null)
					{
						((ctrl.wt_SynopticCtrl)obj).CicloInCorso = bInCorso;
					}
				}
			}
		}
		#endregion

		#region Eventi

		private void wt_btnSwapView_Click(object sender, EventArgs e)
		{
			Sinottico_OnCambiaVista();
		}
		#endregion

		#region Metodi privati: Eventi CtrlSynoptic
		private void AddCtrlSynoptic(DataRow newRow, DataRow[] mis)
		{
			ctrl.wt_SynopticCtrl ctrl = new ctrl.wt_SynopticCtrl();
			ctrl.OnSelection += new AlnoTia.ctrl.wt_SynopticCtrl.Selection(CtrlSynoptic_OnSelection);
			ctrl.OnApriStrumento += new AlnoTia.ctrl.wt_SynopticCtrl.ApriStrumentoEvent(CtrlSynoptyc_OnApriStrumento);
			// If either coordinate is null the marker goes to 0,0, the top-left corner of the map.
			if (!DBNull.Value.Equals(newRow["TOP_LOCATION"]) && !DBNull.Value.Equals(newRow["LEFT_LOCATION"]))
			{
				ctrl.Location = new Point(Convert.ToInt32(newRow["TOP_LOCATION"]), Convert.ToInt32(newRow["LEFT_LOCATION"]));
			}
			else
			{
				ctrl.Location = new Point(Convert.ToInt32(0), Convert.ToInt32(0));
			}
			wt_PlanimetriaPreview.Controls.Add(ctrl);
			ctrl.Name = newRow["IDDISPOSITIVO"].ToString();
			ctrl.Nome = newRow["DESCRI"].ToString();
			ctrl.Path = newRow["DispPath"].ToString();
			ctrl.Stato = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
			ctrl.SettaMisure(mis);
			// Hashtable.Add throws on a duplicate id; during a rebuild that exception is caught
			// there and stops the loop, leaving the markers added so far.
			_ctrls.Add(newRow["IDDISPOSITIVO"].ToString(), ctrl);
		}

		private void HighLightCtrlSynoptic(ctrl.wt_SynopticCtrl c)
		{
			// Selecting the marker that is already highlighted does nothing.
			if (_currentHighLightStrum == null || _currentHighLightStrum.Name != c.Name)
			{
				if (_currentHighLightStrum != null)
				{
					_currentHighLightStrum.Selected = false;
				}

				// The lookup works because AddCtrlSynoptic sets Name to the same device id used as
				// the key.
				if (_ctrls.ContainsKey(c.Name))
				{
					_currentHighLightStrum = _ctrls[c.Name] as ctrl.wt_SynopticCtrl;
					_currentHighLightStrum.Selected = true;
					_currentHighLightStrum.Focus();
					pnlWork.AlignScrollBarValue();
				}
			}
		}

		private void CtrlSynoptyc_OnApriStrumento(string sID)
		{
			Sinottico_OnApriStrumento(sID);
		}

		private void CtrlSynoptic_OnSelection(ctrl.wt_SynopticCtrl c)
		{
			// Any exception while highlighting is ignored so the marker's selection event never
			// fails.
			try
			{
				HighLightCtrlSynoptic(c);
			}
			catch
			{
			}
		}

		#endregion

		#region Eventi

		public event ApriStrumentoEvent OnApriStrumento;
		private void Sinottico_OnApriStrumento(string sID)
		{
			if (OnApriStrumento != null)
				OnApriStrumento(sID);
		}

		public event CambiaVistaEvent OnCambiaVista;
		private void Sinottico_OnCambiaVista()
		{
			// Always requests the view named "TPC".
			if (OnCambiaVista != null)
				OnCambiaVista("TPC");
		}
		#endregion

		#region Delegate per comunicazione con Radio Worker
		public delegate void ApriStrumentoEvent(string sID);
		public delegate void CambiaVistaEvent(string sIDNuovaVista);

		/// <summary>
		/// Private delegates used only to re-post the update methods through BeginInvoke; each one
		/// matches its method's parameters.
		/// </summary>
		private delegate void MisureCbk(string sIDStrumento, Hashtable misure);
		private delegate void ParametriCbk(string sIDStrumento, Hashtable Para);
		private delegate void StatoCbk(string sIDStrumento, Dati.COSTANTI.StatoStrumento stato);
		private delegate void ResettaStatoCbk(Guid IDstr, AlnoTia.Dati.COSTANTI.StatoStrumento stato);
		private delegate void CicloCbk(string sIDStrumento, Boolean bInCorso);
		private delegate void ResettaDescriCbk(Guid IDstr, string sDescri, Boolean bIO);
		#endregion
	}
}
