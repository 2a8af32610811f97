/*
 * Loads an instrument's history on the background worker and turns it into chart data.
 * LAVORATORE_CaricaStorico builds the instrument's file name and description once, then fetches
 * events and monitoring rows for the visible quantities between wt_init and wt_end, reporting each
 * outcome through wt_lavoratore.ReportProgress codes. LAVORATORE_CaricaGrafico pivots the
 * monitoring rows into _dtGrafico, with one row per visible quantity and one double column per
 * timestamp, and sets the chart's value range and tick interval. Both methods branch on
 * OnlyDatalogger: numeric ids from _IDStrumentoSQLite versus Guid ids from _IDStrumento, which
 * changes how the filter strings quote the device id. lblSave_Click writes the quantity table back
 * as templates.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PeltaDex;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Globalization;
using DBLibrary.Dati;
using Infragistics.Win;
using Infragistics.Win.UltraWinChart;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using DBLibrary.Connessione;
using C1.Win.C1Command;
using BLLibrary;

namespace AlnoTia.pnl
{
	public partial class pnlStrumento_Storico : wt_panel
	{
		/// <summary>
		/// Small value holder whose ID comes from a counter shared by all instances, so IDs are
		/// unique within the process and increase in creation order.
		/// </summary>
		public class Record
		{
			private int id;
			/// <summary>
			/// Static, so it is never reset by creating a new Record; the pre-increment below makes
			/// the first Record get ID 1, the second ID 2, and so on.
			/// </summary>
			private static int autoIncId;
			private string data;

			public Record(string data)
			{
				 id = ++autoIncId;
				 this.data = data;
			}
			
			public int ID
			{
				get
				{
					 return id;
				}
			}

			public string Data
			{
				get
				{
					 return data;
				}
			}
		}

		#region Lavoratori

		#region Lavoratore Carica Storico
		private delegate bool LAVORATORE_CaricaStoricoCbk();
		/// <summary>
		/// Returns true when events were loaded and either data was loaded or no quantity is
		/// visible. Returns false when the device detail query returns null, the events dataset has
		/// no tables, the data dataset has no tables, or anything throws.
		/// </summary>
		private bool LAVORATORE_CaricaStorico()
		{
			bool bRet = false;
			
			try
			{
				if (OnlyDatalogger)
				{
					long[] d = { _IDStrumentoSQLite };
					// The name and description are built only while one of them is still empty, so
					// later reloads reuse them. Example: DESCRI "Logger1" and SERIAL_NR "123" give
					// file name "Logger1_SR123" and description "Logger1 - <serie label>: 123".
					if (_sFileName == string.Empty || _sDescriStrumento == string.Empty)
					{
						DataTable dtInfoDispositivo = _dtDispositivo.Dettaglio(_IDStrumentoSQLite);
						// An empty but non-null detail table is not an error: the names stay as
						// they were and loading continues.
						if (dtInfoDispositivo != null && dtInfoDispositivo.Rows.Count > 0)
						{
							_sFileName = dtInfoDispositivo.Rows[0]["DESCRI"].ToString();
							_sDescriStrumento = _sFileName;
							if (dtInfoDispositivo.Rows[0]["SERIAL_NR"] != DBNull.Value && dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString() != string.Empty)
							{
								_sDescriStrumento += " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString();
								_sFileName += "_SR" + dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString();
							}
						}
						else if (dtInfoDispositivo == null)
						{
							return false;
						}
					}

					// The casts on wt_init and wt_end throw if either control has no value; the
					// general catch then reports both failure codes.
					_dsInfo = _dtDispositivo.DaiEventi(_IDStrumentoSQLite, (DateTime)wt_init.Value, (DateTime)wt_end.Value);

					if (_dsInfo.Tables.Count > 0)
					{
						wt_lavoratore.ReportProgress(0, EVENTI_OK);
					}
					else
					{
						wt_lavoratore.ReportProgress(0, EVENTI_NO);
						return false;
					}

					//guid dispositivo e descri                
					DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "nr", DataViewRowState.CurrentRows);
					//creo dei guid da passare come parametri alla query
					string[] sIDDescritori = new string[dvGrandezze.Count];
					// Each key is "IDDISPOSITIVO,IDDESCRI" for one quantity with ST_SHOW true,
					// taken in nr order.
					int i = 0;

					foreach (DataRowView row in dvGrandezze)
					{
						sIDDescritori[i] = row["IDDISPOSITIVO"] + "," + row["IDDESCRI"];
						i++;
					}

					if (sIDDescritori.Length > 0)
					{
						_dsDati = _dtDispositivo.DaiMonitoraggio(sIDDescritori, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
	
						if (_dsDati.Tables.Count > 0)
						{
							//alimento il titolo delle grandezze, prendendolo dell'elenco delle grandezze
							//nel caso di descrizioni che hanno caratteri speciali, non scrivibili in XML, 
							//non devo saverle nella tabella dati salvo magari ricostruirle da NOTE, TIPO, variabile
							//procedura aggirabile in attesa di reperire veri motivi del problema
							foreach (DataRow dr in _dsDati.Tables["DATI_VAR"].Rows)
							{
								// In the datalogger branch the device id is numeric, so it is left
								// unquoted in the filter; the Guid branch quotes it. A data row
								// takes the DESCRI of the matching quantity only when TIPO also
								// matches.
								DataRow[] newrows = _dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = " + dr["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + dr["IDDESCRI"].ToString() + "'");
								foreach (DataRow dr1 in newrows)
								{
									if (dr["TIPO"].ToString() == dr1["TIPO"].ToString())
									{
										dr.BeginEdit();
										dr["DESCRI"] = dr1["DESCRI"];
										dr.EndEdit();
									}
								}
							}
							wt_lavoratore.ReportProgress(0, DATI_OK);
						}
						else
						{
							wt_lavoratore.ReportProgress(0, DATI_NO);
							return false;
						}
					}
					else
					{
						// With no visible quantity the previous data is discarded and replaced by
						// an empty set. DATI_NO is reported, but the method still returns true.
						_dsDati.Dispose();
						_dsDati = new DataSet();//svuoto il dataset dati visto non ci sono grandezze attive
						wt_lavoratore.ReportProgress(0, DATI_NO);
					}
				}
				else
				{
					Guid[] dgsIDStrumento = { _IDStrumento };

					if (_sFileName == string.Empty || _sDescriStrumento == string.Empty)
					{
						DataTable dtInfoDispositivo = _dtDispositivo.Dettaglio(_IDStrumento);
						if (dtInfoDispositivo != null && dtInfoDispositivo.Rows.Count > 0)
						{
							_sFileName = dtInfoDispositivo.Rows[0]["DESCRI"].ToString();
							_sDescriStrumento = _sFileName;
							if (dtInfoDispositivo.Rows[0]["SERIAL_NR"] != DBNull.Value && dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString() != string.Empty)
							{
								_sDescriStrumento += " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString();
								_sFileName += "_SR" + dtInfoDispositivo.Rows[0]["SERIAL_NR"].ToString();
							}
							else
							{
								// Without a serial number the description is built from node name,
								// port and address, and the file name gets "_ADD" plus the
								// address. Example: "Sensor" at address 5 gives file name
								// "Sensor_ADD5". The IDNODO value must parse as a Guid, or the
								// catch below ends the load.
								string sNodo = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo", "nodo...") + ": " + dtNodo.DaiNomeNodo(_conn, new Guid(dtInfoDispositivo.Rows[0]["IDNODO"].ToString()));
								_sDescriStrumento += " - " + sNodo + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta", "serie...") + ": " + dtInfoDispositivo.Rows[0]["PORTA"].ToString() + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo", "serie...") + ": " + dtInfoDispositivo.Rows[0]["INDIRIZZO_NR"].ToString();
								_sFileName += "_ADD" + dtInfoDispositivo.Rows[0]["INDIRIZZO_NR"].ToString();
							}
						}
						else if (dtInfoDispositivo == null)
						{
							return false;
						}
					}

					_dsInfo = _dtDispositivo.DaiEventi(_IDStrumento, (DateTime)wt_init.Value, (DateTime)wt_end.Value);

					if (_dsInfo.Tables.Count > 0)
					{
						wt_lavoratore.ReportProgress(0, EVENTI_OK);
					}
					else
					{
						wt_lavoratore.ReportProgress(0, EVENTI_NO);
						return false;
					}

					//guid dispositivo e descri
                    DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"],
                        "ST_SHOW= true", "nr", DataViewRowState.CurrentRows);

					//creo dei guid da passare come parametri alla query
					string[] sIDDescritori = new string[dvGrandezze.Count];
					int i = 0;

					foreach (DataRowView row in dvGrandezze)
					{
						sIDDescritori[i] = row["IDDISPOSITIVO"] + "," + row["IDDESCRI"];
						i++;
					}

					if (sIDDescritori.Length > 0)
					{
						_dsDati = _dtDispositivo.DaiMonitoraggio(sIDDescritori, (DateTime)wt_init.Value, (DateTime)wt_end.Value);

						if (_dsDati.Tables.Count > 0)
						{
							//alimento il titolo delle grandezze, prendendolo dell'elenco delle grandezze
							//nel caso di descrizioni che hanno caratteri speciali, non scrivibili in XML, 
							//non devo saverle nella tabella dati salvo magari ricostruirle da NOTE, TIPO, variabile
							//procedura aggirabile in attesa di reperire veri motivi del problema
							foreach (DataRow dr in _dsDati.Tables["DATI_VAR"].Rows)
							{
								// Same name-copying step as the datalogger branch, except that the
								// device id is a Guid and is therefore quoted.
								DataRow[] tempRows = _dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = '" + dr["IDDISPOSITIVO"].ToString() + "' AND IDDESCRI = '" + dr["IDDESCRI"].ToString() + "'");
								foreach (DataRow dr1 in tempRows)
								{
									if (dr["TIPO"].ToString() == dr1["TIPO"].ToString())
									{
										dr.BeginEdit();
										dr["DESCRI"] = dr1["DESCRI"];
										dr.EndEdit();
									}
								}
							}
							wt_lavoratore.ReportProgress(0, DATI_OK);
						}
						else
						{
							wt_lavoratore.ReportProgress(0, DATI_NO);
							return false;
						}
					}
					else
					{
						_dsDati.Dispose();
						_dsDati = new DataSet();//svuoto il dataset dati visto non ci sono grandezze attive
						wt_lavoratore.ReportProgress(0, DATI_NO);
					}
				}
				// Reached only when no early return fired.
				bRet = true;
			}
			catch (ThreadAbortException)
			{
			    // ResetAbort cancels the pending abort so the thread can finish normally. Both
			    // failure codes are reported and false is returned.
			    Thread.ResetAbort();
			    wt_lavoratore.ReportProgress(0, DATI_NO);
			    wt_lavoratore.ReportProgress(0, EVENTI_NO);
			}
			catch
			{
				wt_lavoratore.ReportProgress(0, DATI_NO);
				wt_lavoratore.ReportProgress(0, EVENTI_NO);
			}
			return bRet;
		}
		#endregion
		#region Lavoratore Carica Grafico
		/// <summary>
		/// Produces its results through fields: _dtGrafico, _paletta, _lPunti and the wt_Grafico
		/// axis settings. It reports progress 5 after building the rows and 3 after setting the
		/// axis. Any exception is swallowed, and progress 3 is then never reported.
		/// </summary>
		private void LAVORATORE_CaricaGrafico()
		{
			try
			{
				double dMax = 0, dMin = 0;
				
				if (OnlyDatalogger)
				{
					DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);
					//creo dei guid da passare come parametri alla query
					long[] sIDDisposizione = new long[dvGrandezze.Count];
					string[] sIDDescritori = new string[dvGrandezze.Count];

					for (int i = 0; i < dvGrandezze.Count; i++)
					{
						// Datalogger ids must parse as Int64; a failure skips the whole chart
						// build.
						sIDDisposizione[i] = Convert.ToInt64(dvGrandezze[i]["IDDISPOSITIVO"].ToString());
						sIDDescritori[i] = dvGrandezze[i]["IDDESCRI"].ToString();
					}

					DataTable dsGrafico = _dtDispositivo.DaiMonitoraggio(sIDDisposizione, sIDDescritori, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
	
					// The old table is replaced by a new one: DESCRI, NR, then one double column
					// per distinct timestamp, added in the order the rows arrive. Column names
					// come from DateTime.ToString() in the current culture, and the same call is
					// used below when filling cells, so the names match.
					_dtGrafico.Dispose();
					_dtGrafico = new DataTable();
					_dtGrafico.Columns.Add("DESCRI", typeof(string));
					_dtGrafico.Columns.Add("NR", typeof(System.Int16));
	
					foreach (DataRow dr in dsGrafico.Rows)
					{
						DateTime dData = (DateTime)dr["DATA"];
						string sCol = dData.ToString();
						if (!_dtGrafico.Columns.Contains(sCol))
						{
							_dtGrafico.Columns.Add(sCol, typeof(System.Double));
						}
					}

					//creo i colori per le serie registrate
					dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true ", "nr ASC", DataViewRowState.CurrentRows);

					if (dvGrandezze.Count > 0)
					{
						// When no quantity is visible, _paletta is not reallocated and keeps its
						// previous colors.
						_paletta = new Color[dvGrandezze.Count];
					}
					int nn = 0;
					_lPunti = 0;
					if (dvGrandezze.Count > 0)
					{
						// With more than one series, finds the earliest of each series' latest
						// timestamp and then drops every later row and column, so all series end
						// at the same time. Example: A ends at 10:00 and B at 09:50, so everything
						// after 09:50 is removed. Series are matched here by IDDESCRI only.
						if (dvGrandezze.Count > 1)
						{
							DateTime dMax1 = DateTime.MaxValue;
							for (int ii = 0; ii < dvGrandezze.Count; ii++)
							{
								DataView dvMax1 = new DataView(dsGrafico, "IDDESCRI = '" + dvGrandezze[ii]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);
								if (dvMax1.Count == 0)
									continue;
								DateTime dMax2 = (DateTime)dvMax1[0]["DATA"];
								if (dMax2 < dMax1)
								{
									dMax1 = dMax2;
								}
							}
							// The DataView expression syntax needs #...# date literals, so the
							// date is written in the invariant format. If no series had rows,
							// dMax1 stays at DateTime.MaxValue and nothing matches.
							DataView dvMax = new DataView(dsGrafico, "DATA > #" + dMax1.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + "#", "DATA DESC", DataViewRowState.CurrentRows);
							if (dvMax.Count > 0)
							{
								// Walks backwards because Delete drops the row from a CurrentRows
								// view, which would shift later indexes.
								for (int i = dvMax.Count - 1; i >= 0; i--)
								{
									if ((DateTime)dvMax[i]["DATA"] > dMax1)
									{
										string sTemp = ((DateTime)dvMax[i]["DATA"]).ToString();
										if (_dtGrafico.Columns.Contains(sTemp))
										{
											_dtGrafico.Columns.Remove(sTemp);
										}
										dvMax[i].Delete();
									}
								}
							}
						}


						for (int i = 0; i < dvGrandezze.Count; i++)
						{
							_paletta[nn] = (Color)dvGrandezze[i]["ST_COLOR"];
							nn++;
							DataView dvOrdinato = new DataView(dsGrafico, "IDDISPOSITIVO = " + dvGrandezze[i]["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA",DataViewRowState.CurrentRows);
							// _lPunti ends up as the largest point count of any single series,
							// counted after trimming.
							_lPunti = _lPunti < dvOrdinato.Count ? dvOrdinato.Count : _lPunti;
							if (dvOrdinato.Count > 0)
							{
								DataRow newrow = _dtGrafico.NewRow();
								newrow["NR"] = dvGrandezze[i]["nr"];
								// Min and max quantities are labelled with a "Min - " or "MAX - "
								// prefix so they can be told apart from the plain series of the
								// same name.
								newrow["DESCRI"] = ((dvGrandezze[i]["TIPO"].ToString()== GRANDEZZA_MIN ? "Min - " : dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? "MAX - " : "") + dvGrandezze[i]["DESCRI"].ToString());
								foreach (DataRowView dr in dvOrdinato)
								{
									try
									{
										string sData = ((DateTime)dr["DATA"]).ToString();
										// Min types read VAL_MIN and max types read VAL_MAX. TIPO
										// I, O or A is boolean and maps to "1" or "0"; anything
										// else reads VALORE. The string is converted by the double
										// column, and a point that fails to convert is skipped by
										// the inner catch, leaving its cell empty.
										newrow[sData] = (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ? dr["VAL_MIN"].ToString() : dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? dr["VAL_MAX"].ToString() : dvGrandezze[i]["TIPO"].ToString() == "I" || dvGrandezze[i]["TIPO"].ToString() == "O" || dvGrandezze[i]["TIPO"].ToString() == "A" ? Convert.ToBoolean(dr["VALORE"]) ? "1" : "0" : dr["VALORE"].ToString());
										// dMax and dMin start at 0, so the tracked range always
										// includes zero.
										if (dMax < (double)newrow[sData])
											dMax = (double)newrow[sData];
										if (dMin > (double)newrow[sData])
											dMin = (double)newrow[sData];
									}
									catch (Exception ex)
									{
										string s = ex.Message;
									}
								}
								_dtGrafico.Rows.Add(newrow);
							}
						}
						wt_lavoratore.ReportProgress(0, 5);
					}
					// The finished table holds only DESCRI plus timestamp columns, with rows
					// already in nr order.
					_dtGrafico.Columns.Remove("NR");
				}
				else
				{
					DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);
					//creo dei guid da passare come parametri alla query
					Guid[] sIDDisposizione = new Guid[dvGrandezze.Count];
					Guid[] sIDDescritori = new Guid[dvGrandezze.Count];
                    for (int i = 0; i < dvGrandezze.Count; i++)
					{
						sIDDisposizione[i] = new Guid(dvGrandezze[i]["IDDISPOSITIVO"].ToString());
						sIDDescritori[i] = new Guid(dvGrandezze[i]["IDDESCRI"].ToString());
					}

					DataTable dsGrafico = _dtDispositivo.DaiMonitoraggio(sIDDisposizione, sIDDescritori, (DateTime)wt_init.Value, (DateTime)wt_end.Value);
	
					_dtGrafico.Dispose();
					_dtGrafico = new DataTable();
					_dtGrafico.Columns.Add("DESCRI", typeof(string));
					_dtGrafico.Columns.Add("NR", typeof(System.Int16));
	
					foreach (DataRow dr in dsGrafico.Rows)
					{
						if (!_dtGrafico.Columns.Contains(dr["DATA"].ToString()))
						{				
							// dr["DATA"].ToString() gives the same current-culture text as the
							// datalogger branch, so column names and cell keys agree.
							_dtGrafico.Columns.Add(dr["DATA"].ToString(), typeof(System.Double));
						}
					}

					//creo i colori per le serie registrate
					dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true ", "nr ASC", DataViewRowState.CurrentRows);
					if (dvGrandezze.Count > 0)
					{
						_paletta = new Color[dvGrandezze.Count];
					}
					int nn = 0;
					_lPunti = 0;
					if (dvGrandezze.Count > 0)
					{
						if (dvGrandezze.Count > 1)
						{
							DateTime dMax1 = DateTime.MaxValue;
							for (int ii = 0; ii < dvGrandezze.Count; ii++)
							{
								DataView dvMax1 = new DataView(dsGrafico, "IDDESCRI = '" + dvGrandezze[ii]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);
								if (dvMax1.Count == 0)
									continue;
								DateTime dMax2 = (DateTime)dvMax1[0]["DATA"];
								if (dMax2 < dMax1)
								{
									dMax1 = dMax2;
								}
							}
							DataView dvMax = new DataView(dsGrafico, "DATA > #" + dMax1.ToString(CultureInfo.InvariantCulture.DateTimeFormat) + "#", "DATA DESC", DataViewRowState.CurrentRows);
							if (dvMax.Count > 0)
							{
								for (int i = dvMax.Count - 1; i >= 0; i--)
								{
									if ((DateTime)dvMax[i]["DATA"] > dMax1)
									{
										if (_dtGrafico.Columns.Contains(dvMax[i]["DATA"].ToString()))
										{
											_dtGrafico.Columns.Remove(dvMax[i]["DATA"].ToString());
										}
										dvMax[i].Delete();
									}
								}
							}
						}


						for (int i = 0; i < dvGrandezze.Count; i++)
						{
							_paletta[nn] = (Color)dvGrandezze[i]["ST_COLOR"];
							nn++;
							DataView dvOrdinato = new DataView(dsGrafico, "IDDISPOSITIVO = '" + dvGrandezze[i]["IDDISPOSITIVO"].ToString() + "' AND IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA",DataViewRowState.CurrentRows);
							_lPunti = _lPunti < dvOrdinato.Count ? dvOrdinato.Count : _lPunti;
							if (dvOrdinato.Count > 0)
							{
								DataRow newrow = _dtGrafico.NewRow();
								newrow["NR"] = dvGrandezze[i]["nr"];
								newrow["DESCRI"] = ((dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ? "Min - " : dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? "MAX - " : "") + dvGrandezze[i]["DESCRI"].ToString());
								foreach (DataRowView dr in dvOrdinato)
								{
									try
									{
										// Same value selection and range tracking as the
										// datalogger branch, with the timestamp text used directly
										// as the column key.
										newrow[dr["DATA"].ToString()] = (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ? dr["VAL_MIN"].ToString() : dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? dr["VAL_MAX"].ToString() : dvGrandezze[i]["TIPO"].ToString() == "I" || dvGrandezze[i]["TIPO"].ToString() == "O" || dvGrandezze[i]["TIPO"].ToString() == "A" ? Convert.ToBoolean(dr["VALORE"]) ? "1" : "0" : dr["VALORE"].ToString());
                                        if (dMax < (double)newrow[dr["DATA"].ToString()])
											dMax = (double)newrow[dr["DATA"].ToString()];
										if (dMin > (double)newrow[dr["DATA"].ToString()])
											dMin = (double)newrow[dr["DATA"].ToString()];
									}
									catch (Exception ex)
									{
										string s = ex.Message;
									}
								}
								_dtGrafico.Rows.Add(newrow);
							}
						}
						wt_lavoratore.ReportProgress(0, 5);
					}
					_dtGrafico.Columns.Remove("NR");
				}

				if (dMin > 0)
				{
					dMin = 0;
				}

				// Pads the range by 100 above and 10 below. Example: values from -5 to 35 give
				// MaxValue 135 and MinValue -15.
				wt_Grafico.Data.MaxValue = dMax + 100;
				wt_Grafico.Data.MinValue = dMin - 10;
				// A zero span happens when no value moved either bound off 0; the tick interval
				// then keeps its previous setting.
				if (dMax - dMin != 0)
				{
					double dHeight = wt_Grafico.Height/(dMax - dMin);
					// The span is measured with the max clamped at 0 or above and the min at 0 or
					// below. Example: dMax 35 and dMin -5 give 40, which falls in the "< 60" band
					// and sets an interval of 3.
					dHeight = (dMax < 0 ? 0 : dMax) - (dMin > 0 ? 0 : dMin);
					if ( dHeight < 10)
						wt_Grafico.Axis.Y.TickmarkInterval = 0.5;
					else if (dHeight < 20)
						wt_Grafico.Axis.Y.TickmarkInterval = 1;
					else if (dHeight < 40)
						wt_Grafico.Axis.Y.TickmarkInterval = 2;
					else if (dHeight < 60)
						wt_Grafico.Axis.Y.TickmarkInterval = 3;
					else if (dHeight < 100)
						wt_Grafico.Axis.Y.TickmarkInterval = 5;
					else if (dHeight < 200)
						wt_Grafico.Axis.Y.TickmarkInterval = 10;
					else
						wt_Grafico.Axis.Y.TickmarkInterval = 100;
				}
				wt_lavoratore.ReportProgress(0, 3);
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
			}
			catch
			{

			}
		}
		#endregion

		#endregion

		#region ElencoDati - Metodi delegati
		private delegate void ElencoDati_ShowCbk(bool bShow);
		#endregion
		#region ElencoEventi - Metodi delegati
		private delegate void ElencoEventi_ShowCbk(bool bShow);
		#endregion
		#region Grandezze - Metodi delegati
		private delegate void GrandezzeDatasourceCbk();
		#endregion
		#region Grafico - Metodi delegati
		private delegate void Grafico_ShowCbk(bool bShow);
		private delegate void Grafico_DataSourceCbk();
		#endregion
		#region gestisciDensitàLabel
		private delegate void GestisciDensitàLabelCbk();
		#endregion
		/// <summary>
		/// UpdateData commits any pending grid edit into the bound GRANDEZZE table before saving,
		/// so the last edited cell is included. A message box reports success or failure depending
		/// on what SalvaTemplates returns.
		/// </summary>
		private void lblSave_Click(object sender, EventArgs e)
		{
			dtDispositivo dtSalvaESalva = new dtDispositivo(_sConn);
			this.wt_ElencoGrandezze.UpdateData();
			if (dtSalvaESalva.SalvaTemplates(_dsGrandezze.Tables["GRANDEZZE"]))
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_OK", "Salvataggio completato con successo!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_NO", "ATTENZIONE: impossibile completare il salvataggio richiesto."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
