/*
 * Loads a device's recorded history for the period between wt_init and wt_end. The data goes into
 * a chart of readings and into two grids, one of events and one of monitoring data.
 * CreaStrutturaDati defines the STRUMENTO and GRANDEZZE tables in _dsGrandezze, and CaricaGrafico
 * and CaricaStorico read those tables by name, so they rely on them being defined and populated.
 * Quantities marked ST_SHOW drive both loaders. OnlyDatalogger decides throughout whether ids are
 * longs and strings or Guids. SettaPanel sets the localized captions and tooltips.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using DBLibrary.Dati;
using PeltaDex;

namespace AlnoTia.pnl
{
	public partial class pnlStorico : wt_panel
	{

		/// <summary>
		/// Rebuilds the schema of _dsGrandezze. The id column types follow OnlyDatalogger: long
		/// device ids and string quantity ids in datalogger mode, Guids otherwise. Parent and child
		/// IDDISPOSITIVO use the same condition because the relation needs matching types.
		/// </summary>
		private void CreaStrutturaDati()
		{
			// Reset drops the existing tables and relations. Without it, adding "STRUMENTO" a
			// second time would throw a DuplicateNameException.
			if (_dsGrandezze.Tables.Count > 0)
				_dsGrandezze.Reset();

			DataTable _dts1 = new DataTable("STRUMENTO");
			DataColumn _dc1 = _dts1.Columns.Add("IDDISPOSITIVO", OnlyDatalogger ? typeof(long) : typeof(Guid));
			_dts1.Columns.Add("DESCRI", typeof(string));
			_dts1.Columns.Add("STRUMENTO", typeof(string));
			_dsGrandezze.Tables.Add(_dts1);
			// The primary key makes each device id unique in STRUMENTO, so adding a duplicate
			// device throws.
			_dts1.PrimaryKey = new DataColumn[] { _dc1 };
			DataTable _dts2 = new DataTable("GRANDEZZE");
			_dts2.Columns.Add("IDDISPOSITIVO", OnlyDatalogger ? typeof(long) : typeof(Guid));
			_dts2.Columns.Add("IDDESCRI", OnlyDatalogger ? typeof(string) : typeof(Guid));
			_dts2.Columns.Add("DESCRI", typeof(string));
			_dts2.Columns.Add("UDM", typeof(string));
			_dts2.Columns.Add("TIPO", typeof(string));
			_dts2.Columns.Add("ST_COLOR", typeof(object));
			_dts2.Columns.Add("ST_SHOW", typeof(bool));
			_dts2.Columns.Add("NR", typeof(short));
			_dts2.Columns.Add("ID", OnlyDatalogger ? typeof(string) : typeof(Guid));

			_dsGrandezze.Tables.Add(_dts2);
			// By default, adding a relation also creates a foreign-key constraint. Each GRANDEZZE
			// row must therefore point to an existing STRUMENTO row.
			_dsGrandezze.Relations.Add("MonDetail", _dsGrandezze.Tables["STRUMENTO"].Columns["IDDISPOSITIVO"], _dsGrandezze.Tables["GRANDEZZE"].Columns["IDDISPOSITIVO"]);
		}
		/// <summary>
		/// Pivots readings into _dtsValori: one row per shown quantity that has readings, with a
		/// DESCRI label and one double column per distinct timestamp. It then sets the palette and
		/// the Y axis and binds the chart. The two branches differ only in id types and in how ids
		/// are quoted in filters.
		/// </summary>
		private void CaricaGrafico()
		{
			// Seeds for the running extremes, which any converted reading outside ±2000 replaces.
			// If no reading converts, max stays -2000 while min is later forced to 0.
			double _maxAsseY = -2000;
			double _minAsseY = 2000;

			try
			{
				DataTable _dtsValori = new DataTable();
				DataView _dvGrandezze;
				DataView _dvStorico;
				if (OnlyDatalogger)
				{
					// This unsorted view only collects ids for the query. The two arrays are
					// parallel, so index i pairs a device with one of its quantities.
					_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "", DataViewRowState.CurrentRows);
					var _aIDs1 = new long[_dvGrandezze.Count];
					var _aIDs2 = new string[_dvGrandezze.Count];
					for (var iCount = 0; iCount < _dvGrandezze.Count; iCount++)
					{
						_aIDs1[iCount] = Convert.ToInt64(_dvGrandezze[iCount]["IDDISPOSITIVO"]);
						_aIDs2[iCount] = _dvGrandezze[iCount]["IDDESCRI"].ToString();
					}
					// The rows that come back are read by IDDISPOSITIVO, IDDESCRI, DATA (cast to
					// DateTime), VALORE, VAL_MIN and VAL_MAX.
					DataTable _dts = _dtDispositivo.DaiMonitoraggio(_aIDs1, _aIDs2, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					_dtsValori.Columns.Add("DESCRI", typeof(string));
					_dtsValori.Columns.Add("NR", typeof(short));
					// Each distinct timestamp, keyed by its ToString text, becomes a double
					// column. The column order follows the order the rows come back in.
					foreach (DataRow _dr in _dts.Rows)
						if (!_dtsValori.Columns.Contains(_dr["DATA"].ToString()))
							_dtsValori.Columns.Add(_dr["DATA"].ToString(), typeof(double));
					Color[] _c = null;
					// The view is re-created sorted by NR, and there is one palette slot for every
					// shown quantity.
					_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "NR ASC", DataViewRowState.CurrentRows);
					if (_dvGrandezze.Count > 0)
						_c = new Color[_dvGrandezze.Count];
					int index = 0;
					_lPunti = 0;
					if (_dvGrandezze.Count > 0)
					{
						// The cut to a common end time happens only when more than one quantity is
						// shown.
						if (_dvGrandezze.Count > 1)
						{
							DateTime _ddMax = DateTime.MaxValue;
							for (int i = 0; i < _dvGrandezze.Count; i++)
							{
								// Finds the earliest "latest reading" among the shown quantities,
								// so every series can be cut to a common end time. A quantity
								// with no readings is skipped.
								_dvStorico = new DataView(_dts, "IDDISPOSITIVO = " + _dvGrandezze[i]["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + _dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);
								if (_dvStorico.Count == 0)
									continue;
								DateTime _dd = (DateTime)_dvStorico[0]["DATA"];
								if (_dd < _ddMax)
									_ddMax = _dd;
							}
							// The date is written with the invariant culture inside # delimiters,
							// as DataView filters expect. Example: if A last reads at 10:00 and B
							// at 10:30, _ddMax is 10:00, and every row after 10:00 is deleted
							// along with its column. If no quantity has readings, _ddMax stays
							// MaxValue and nothing matches.
							_dvStorico = new DataView(_dts, string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "DATA > #{0}#", _ddMax), "DATA DESC", DataViewRowState.CurrentRows);
							if (_dvStorico.Count > 0)
							{
								// The loop walks backwards because a deleted row drops out of a
								// CurrentRows view and shifts the later indexes.
								for (int i = _dvStorico.Count - 1; i >= 0; i--)
								{
									if ((DateTime)_dvStorico[i]["DATA"] > _ddMax)
									{
										if (_dtsValori.Columns.Contains(_dvStorico[i]["DATA"].ToString()))
											_dtsValori.Columns.Remove(_dvStorico[i]["DATA"].ToString());
										// Deleting the source row matters as much as removing the
										// column. The series loop below would otherwise try to
										// write into a column that no longer exists.
										_dvStorico[i].Delete();
									}
								}
							}
						}
					}
					// Devices are visited in table order and their quantities by ascending NR.
					// index advances once for each shown quantity, including quantities with no
					// readings.
					foreach (DataRow _drStrumenti in _dsGrandezze.Tables["STRUMENTO"].Rows)
					{
						// In datalogger mode the device id is a long, so it goes into the filter
						// unquoted. The Guid branch quotes it.
						_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "IDDISPOSITIVO = " + _drStrumenti["IDDISPOSITIVO"].ToString() + " AND ST_SHOW = true", "NR ASC", DataViewRowState.CurrentRows);
						if (_dvGrandezze.Count > 0)
						{
							for (int y = 0; y < _dvGrandezze.Count; y++)
							{
								_c[index] = (Color)_dvGrandezze[y]["ST_COLOR"];
								index++;
								_dvStorico = new DataView(_dts, "IDDISPOSITIVO = " + _drStrumenti["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + _dvGrandezze[y]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
								// _lPunti ends up as the largest reading count of any single
								// quantity, kept in a field for use outside this method.
								_lPunti = _lPunti < _dvStorico.Count ? _dvStorico.Count : _lPunti;
								if (_dvStorico.Count > 0)
								{
									DataRow _dr = _dtsValori.NewRow();
									_dr["NR"] = _dvGrandezze[y]["NR"];
									// Example: device "Dev1", quantity "Temp" and UDM "°C" give
									// "Dev1: Temp [°C]". An empty UDM adds no brackets.
									_dr["DESCRI"] = _drStrumenti["DESCRI"].ToString() + ": " + _dvGrandezze[y]["DESCRI"].ToString() + (_dvGrandezze[y]["UDM"].ToString() != string.Empty ? " [" + _dvGrandezze[y]["UDM"].ToString() + "]" : "");
									foreach (DataRowView _drv in _dvStorico)
									{
										try
										{
											// TIPO picks the value: "B" takes VAL_MIN, "Z" takes
											// VAL_MAX, and "I", "O" and "A" map the boolean VALORE
											// to "1" or "0". Any other TIPO takes VALORE. The text
											// is converted into the double column. If the
											// conversion fails, the catch skips that reading and
											// the cell stays empty.
											_dr[_drv["DATA"].ToString()] = _dvGrandezze[y]["TIPO"].ToString() == "B" ? _drv["VAL_MIN"].ToString() : _dvGrandezze[y]["TIPO"].ToString() == "Z" ? _drv["VAL_MAX"].ToString() : _dvGrandezze[y]["TIPO"].ToString() == "I" || _dvGrandezze[y]["TIPO"].ToString() == "O" || _dvGrandezze[y]["TIPO"].ToString() == "A" ? Convert.ToBoolean(_drv["VALORE"]) ? "1" : "0" : _drv["VALORE"].ToString();
											// The extremes span every series, so all quantities
											// share one Y axis.
											if (_maxAsseY < (double)_dr[_drv["DATA"].ToString()])
												_maxAsseY = (double)_dr[_drv["DATA"].ToString()];
											if (_minAsseY > (double)_dr[_drv["DATA"].ToString()])
												_minAsseY = (double)_dr[_drv["DATA"].ToString()];
										}
										catch (Exception ex)
										{
											string k = ex.Message;
										}
									}
									// A row is added only when the quantity has readings.
									// Quantities without readings get no series.
									_dtsValori.Rows.Add(_dr);
								}
							}
							// _c is the same shared array for every device, so each assignment
							// sets the full palette.
							wt_Grafico.ColorModel.CustomPalette = _c;
						}
					}
				}
				else
				{
					// Same flow for Guid ids. They are parsed from text, and the device ids are
					// quoted in the filters.
					_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "", DataViewRowState.CurrentRows);
					var _aIDs1 = new Guid[_dvGrandezze.Count];
					var _aIDs2 = new Guid[_dvGrandezze.Count];
					for (var iCount = 0; iCount < _dvGrandezze.Count; iCount++)
					{
						_aIDs1[iCount] = Guid.Parse(_dvGrandezze[iCount]["IDDISPOSITIVO"].ToString());
						_aIDs2[iCount] = Guid.Parse(_dvGrandezze[iCount]["IDDESCRI"].ToString());
					}
					DataTable _dts = _dtDispositivo.DaiMonitoraggio(_aIDs1, _aIDs2, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					_dtsValori.Columns.Add("DESCRI", typeof(string));
					_dtsValori.Columns.Add("NR", typeof(short));
					foreach (DataRow _dr in _dts.Rows)
						if (!_dtsValori.Columns.Contains(_dr["DATA"].ToString()))
							_dtsValori.Columns.Add(_dr["DATA"].ToString(), typeof(double));
					Color[] _c = null;
					_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "NR ASC", DataViewRowState.CurrentRows);
					if (_dvGrandezze.Count > 0)
						_c = new Color[_dvGrandezze.Count];
					int index = 0;
					_lPunti = 0;
					if (_dvGrandezze.Count > 0)
					{
						if (_dvGrandezze.Count > 1)
						{
							DateTime _ddMax = DateTime.MaxValue;
							for (int i = 0; i < _dvGrandezze.Count; i++)
							{
								_dvStorico = new DataView(_dts, "IDDISPOSITIVO = '" + _dvGrandezze[i]["IDDISPOSITIVO"] + "' AND IDDESCRI = '" + _dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);
								if (_dvStorico.Count == 0)
									continue;
								DateTime _dd = (DateTime)_dvStorico[0]["DATA"];
								if (_dd < _ddMax)
									_ddMax = _dd;
							}
							_dvStorico = new DataView(_dts, string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "DATA > #{0}#", _ddMax), "DATA DESC", DataViewRowState.CurrentRows);
							if (_dvStorico.Count > 0)
							{
								for (int i = _dvStorico.Count - 1; i >= 0; i--)
								{
									if ((DateTime)_dvStorico[i]["DATA"] > _ddMax)
									{
										if (_dtsValori.Columns.Contains(_dvStorico[i]["DATA"].ToString()))
											_dtsValori.Columns.Remove(_dvStorico[i]["DATA"].ToString());
										_dvStorico[i].Delete();
									}
								}
							}
						}
					}
					foreach (DataRow _drStrumenti in _dsGrandezze.Tables["STRUMENTO"].Rows)
					{
						_dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "IDDISPOSITIVO = '" + _drStrumenti["IDDISPOSITIVO"] + "' AND ST_SHOW = true", "NR ASC", DataViewRowState.CurrentRows);
						if (_dvGrandezze.Count > 0)
						{
							for (int y = 0; y < _dvGrandezze.Count; y++)
							{
								_c[index] = (Color)_dvGrandezze[y]["ST_COLOR"];
								index++;
								_dvStorico = new DataView(_dts, "IDDISPOSITIVO = '" + _drStrumenti["IDDISPOSITIVO"] + "' AND IDDESCRI = '" + _dvGrandezze[y]["IDDESCRI"].ToString() + "'", "", DataViewRowState.CurrentRows);
								_lPunti = _lPunti < _dvStorico.Count ? _dvStorico.Count : _lPunti;
								if (_dvStorico.Count > 0)
								{
									DataRow _dr = _dtsValori.NewRow();
									_dr["NR"] = _dvGrandezze[y]["NR"];
									_dr["DESCRI"] = _drStrumenti["DESCRI"].ToString() + ": " + _dvGrandezze[y]["DESCRI"].ToString() + (_dvGrandezze[y]["UDM"].ToString() != string.Empty ? " [" + _dvGrandezze[y]["UDM"].ToString() + "]" : "");
									foreach (DataRowView _drv in _dvStorico)
									{
										try
										{
											_dr[_drv["DATA"].ToString()] = _dvGrandezze[y]["TIPO"].ToString() == "B" ? _drv["VAL_MIN"].ToString() : _dvGrandezze[y]["TIPO"].ToString() == "Z" ? _drv["VAL_MAX"].ToString() : _dvGrandezze[y]["TIPO"].ToString() == "I" || _dvGrandezze[y]["TIPO"].ToString() == "O" || _dvGrandezze[y]["TIPO"].ToString() == "A" ? Convert.ToBoolean(_drv["VALORE"]) ? "1" : "0" : _drv["VALORE"].ToString();
											if (_maxAsseY < (double)_dr[_drv["DATA"].ToString()])
												_maxAsseY = (double)_dr[_drv["DATA"].ToString()];
											if (_minAsseY > (double)_dr[_drv["DATA"].ToString()])
												_minAsseY = (double)_dr[_drv["DATA"].ToString()];
										}
										catch (Exception ex)
										{
											string k = ex.Message;
										}
									}
									_dtsValori.Rows.Add(_dr);
								}
							}
							wt_Grafico.ColorModel.CustomPalette = _c;
						}
					}
				}
				GestisciDensitàLabel();
				// When every value is positive, the axis is stretched down to include zero.
				// Example: values 5 to 30 give a minimum of 0, then MaxValue 130 and MinValue -10.
				if (_minAsseY > 0)
					_minAsseY = 0;
				wt_Grafico.Data.MaxValue = _maxAsseY + 100;
				wt_Grafico.Data.MinValue = _minAsseY - 10;
				// When both extremes are equal, the tick interval is left as it was.
				if (_maxAsseY - _minAsseY != 0)
				{
					double _density = wt_Grafico.Height / (_maxAsseY - _minAsseY);
					// The span is measured with zero always inside it. Example: max 35 and min 0
					// give 35, so the interval is 2. Min -5 and max 12 give 17, so the interval is
					// 1.
					_density = (_maxAsseY < 0 ? 0 : _maxAsseY) - (_minAsseY > 0 ? 0 : _minAsseY);
					if (_density < 10)
						wt_Grafico.Axis.Y.TickmarkInterval = 0.5;
					else if (_density < 20)
						wt_Grafico.Axis.Y.TickmarkInterval = 1;
					else if (_density < 40)
						wt_Grafico.Axis.Y.TickmarkInterval = 2;
					else if (_density < 60)
						wt_Grafico.Axis.Y.TickmarkInterval = 3;
					else if (_density < 100)
						wt_Grafico.Axis.Y.TickmarkInterval = 5;
					else if (_density < 200)
						wt_Grafico.Axis.Y.TickmarkInterval = 10;
					else
						wt_Grafico.Axis.Y.TickmarkInterval = 100;
				}
				// NR is dropped before binding, so only the label and timestamp columns reach the
				// chart.
				_dtsValori.Columns.Remove("NR");
				// An empty result hides the chart instead of binding it.
				if (_dtsValori.Rows.Count > 0)
				{
					wt_Grafico.DataSource = _dtsValori;
					wt_Grafico.DataBind();
					wt_Grafico.Visible = true;
				}
				else
					wt_Grafico.Visible = false;
			}
			catch
			{
				// Any failure while loading hides the chart, and the exception is swallowed.
				wt_Grafico.Visible = false;
			}
		}
		/// <summary>
		/// Fills the events grid from the device rows selected in wt_ElencoStrumenti. It fills the
		/// monitoring grid from the shown quantities. When a returned DataSet has no tables, the
		/// grid instead gets a one-row table holding a localized "none recorded" message. All
		/// exceptions are swallowed, so a failure leaves the grids as they were.
		/// </summary>
		private void CaricaStorico()
		{
			try
			{
				DataView _dv;
				if (OnlyDatalogger)
				{
					// The array is sized to the selection and filled in the order the selection is
					// enumerated.
					var _aIDs = new long[wt_ElencoStrumenti.Selected.Rows.Count];
					int _sCount = 0;
					foreach (UltraGridRow _uGridRow in wt_ElencoStrumenti.Selected.Rows)
					{
						_aIDs[_sCount] = Convert.ToInt64(_uGridRow.Cells["IDDISPOSITIVO"].Value);
						_sCount++;
					}
					DataSet _ds = _dtDispositivo.DaiEventi(_aIDs, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					if (_ds.Tables.Count > 0)
					{
						wt_ElencoEventi.DataSource = _ds;
						wt_ElencoEventi.Visible = true;
					}
					else
					{
						DataTable _dt = new DataTable();
						_dt.Columns.Add("EV_DESCRI", typeof(string));
						// getString takes a resource key and a fallback text. The same message is
						// reused for the monitoring grid below.
						_dt.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
						wt_ElencoEventi.DataSource = _dt;
						wt_ElencoEventi.Visible = true;
					}
					_dv = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "", DataViewRowState.CurrentRows);
					var _aIDs2 = new string[_dv.Count];
					_sCount = 0;
					foreach (DataRowView _dr in _dv)
					{
						// Quantities are passed as "device,quantity" strings, for example "42,T1".
						_aIDs2[_sCount] = _dr["IDDISPOSITIVO"] + "," + _dr["IDDESCRI"];
						_sCount++;
					}
					DataSet _dsDati = _dtDispositivo.DaiMonitoraggi(_aIDs, _aIDs2, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					if (_dsDati.Tables.Count > 0)
					{
						// Rows in DATI_VAR get the unit appended to DESCRI when the text matches
						// the description of the same quantity in GRANDEZZE. Example: "Temp" with
						// UDM "°C" becomes "Temp [°C]". Rows whose text differs are left
						// unchanged.
						foreach (DataRow _dr in _dsDati.Tables["DATI_VAR"].Rows)
						{
							DataRow[] _ar = _dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = '" + _dr["IDDISPOSITIVO"] + "' AND IDDESCRI = '" + _dr["IDDESCRI"] + "'");
							foreach (var _Row in _ar)
							{
								if (_dr["DESCRI"].ToString() == _Row["DESCRI"].ToString())
								{
									// BeginEdit and EndEdit group the change into a single edit of
									// the row.
									_dr.BeginEdit();
									_dr["DESCRI"] = _Row["DESCRI"] + (_Row["UDM"].ToString() != string.Empty ? " [" + _Row["UDM"].ToString() + "]" : "");
									_dr.EndEdit();
								}
							}
						}
						wt_ElencoDati.DataSource = _dsDati;
						wt_ElencoDati.Visible = true;
					}
					else
					{
						DataTable _dt = new DataTable();
						_dt.Columns.Add("EV_DESCRI", typeof(string));
						_dt.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
						wt_ElencoDati.DataSource = _dt;
						wt_ElencoDati.Visible = true;
					}
				}
				else
				{
					// Same flow for Guid ids, which are parsed from the cell text.
					var _aIDs = new Guid[wt_ElencoStrumenti.Selected.Rows.Count];
					int _sCount = 0;
					foreach (UltraGridRow _uGridRow in wt_ElencoStrumenti.Selected.Rows)
					{
						_aIDs[_sCount] = Guid.Parse(_uGridRow.Cells["IDDISPOSITIVO"].Value.ToString());
						_sCount++;
					}
					DataSet _ds = _dtDispositivo.DaiEventi(_aIDs, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					if (_ds.Tables.Count > 0)
					{
						wt_ElencoEventi.DataSource = _ds;
						wt_ElencoEventi.Visible = true;
					}
					else
					{
						DataTable _dt = new DataTable();
						_dt.Columns.Add("EV_DESCRI", typeof(string));
						_dt.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
						wt_ElencoEventi.DataSource = _dt;
						wt_ElencoEventi.Visible = true;
					}
					_dv = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW = true", "", DataViewRowState.CurrentRows);
					var _aIDs2 = new string[_dv.Count];
					_sCount = 0;
					foreach (DataRowView _dr in _dv)
					{
						_aIDs2[_sCount] = _dr["IDDISPOSITIVO"] + "," + _dr["IDDESCRI"];
						_sCount++;
					}
					DataSet _dsDati = _dtDispositivo.DaiMonitoraggi(_aIDs, _aIDs2, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
					if (_dsDati.Tables.Count > 0)
					{
						foreach (DataRow _dr in _dsDati.Tables["DATI_VAR"].Rows)
						{
							DataRow[] _ar = _dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = '" + _dr["IDDISPOSITIVO"] + "' AND IDDESCRI = '" + _dr["IDDESCRI"] + "'");
							foreach (var _Row in _ar)
							{
								if (_dr["DESCRI"].ToString() == _Row["DESCRI"].ToString())
								{
									_dr.BeginEdit();
									_dr["DESCRI"] = _Row["DESCRI"] + (_Row["UDM"].ToString() != string.Empty ? " [" + _Row["UDM"].ToString() + "]" : "");
									_dr.EndEdit();
								}
							}
						}
						wt_ElencoDati.DataSource = _dsDati;
						wt_ElencoDati.Visible = true;
					}
					else
					{
						DataTable _dt = new DataTable();
						_dt.Columns.Add("EV_DESCRI", typeof(string));
						_dt.Rows.Add(MDIMainForm.resourceMan.getString("Dati_NONE", "Nel periodo indicato non è stato registrato alcun allarme!"));
						wt_ElencoDati.DataSource = _dt;
						wt_ElencoDati.Visible = true;
					}
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch
			{
			}
		}
		/// <summary>
		/// Sets the period labels and the captions of the three result tabs in order: chart,
		/// events, monitoring. It then attaches tooltips to the Excel, exit and print labels,
		/// giving each one its own UltraToolTipInfo instance.
		/// </summary>
		private void SettaPanel()
		{
			lblInit.Text = MDIMainForm.resourceMan.getString("Storico_InizioPeriodo", "Da ");
			lblEnd.Text = MDIMainForm.resourceMan.getString("Storico_FinePeriodo", "A ");
			wt_Risultati.Tabs[0].Text = MDIMainForm.resourceMan.getString("Storico_Grafico", "Grafico");
			wt_Risultati.Tabs[1].Text = MDIMainForm.resourceMan.getString("Storico_Eventi", "Eventi");
			wt_Risultati.Tabs[2].Text = MDIMainForm.resourceMan.getString("Storico_Monitoraggio", "Monitoraggio");
			
			UltraToolTipInfo tooltipInfo3 = new UltraToolTipInfo();
			tooltipInfo3.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Excel", "Esporta in formato MS Excel");
			this.toolTipPanel.SetUltraToolTip(this.lblExcel, tooltipInfo3);
			tooltipInfo3 = new UltraToolTipInfo();
			tooltipInfo3.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
			this.toolTipPanel.SetUltraToolTip(this.lblEsci, tooltipInfo3);
			tooltipInfo3 = new UltraToolTipInfo();
			tooltipInfo3.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Stampa", "Stampa");
			this.toolTipPanel.SetUltraToolTip(this.lblStampa, tooltipInfo3);
		}
	}
}
