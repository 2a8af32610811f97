/*
 * Loads the event and reading history of one instrument for the period between wt_init and wt_end.
 * It then turns the shown quantities into a chart table where each row is a quantity and each
 * column is a timestamp. LAVORATORE_CaricaStorico fills _dsInfo and _dsDati and reports each
 * outcome through wt_lavoratore. LAVORATORE_CaricaGrafico rebuilds _dtGrafico, _paletta and
 * _lPunti and sets the chart's Y range and tick interval. Both read the GRANDEZZE table of
 * _dsGrandezze, filtered to rows with ST_SHOW true, and branch on OnlyDatalogger between numeric
 * identifiers and Guid identifiers. lblSave_Click writes the edited GRANDEZZE settings back.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using DBLibrary.Connessione;
using DBLibrary.Dati;

#endregion

namespace AlnoTia.pnl
{
  public partial class pnlStrumento_Storico : wt_panel
  {
    #region Eventi

    #region Lavoratore
    /// <summary>
    /// Returns true only when the period's events were read and the run was not aborted. Readings
    /// are then in _dsDati, or _dsDati is an empty DataSet when no quantity is shown. Any exception
    /// reports both DATI_NO and EVENTI_NO and returns false.
    /// </summary>
    private bool LAVORATORE_CaricaStorico()
    {
      bool b_return = false;

      try
      {
        // Datalogger branch: the instrument is looked up by _IDStrumentoSQLite and the quantity
        // identifiers are numeric, so the filters below compare IDDISPOSITIVO without quotes.
        if (OnlyDatalogger)
        {
          // The title and file name are built once and kept for later loads; they are recomputed
          // only while either one is still empty.
          if (this._sFileName == string.Empty || this._sDescriStrumento == string.Empty)
          {
            DataTable dtIndirizzi;

            dtIndirizzi = this._dtDispositivo.Dettaglio(this._IDStrumentoSQLite);
            // A null detail table stops the load, while an empty one leaves the names as they were
            // and loading goes on.
            if (dtIndirizzi != null)
            {
              if (dtIndirizzi.Rows.Count > 0)
              {
                this._sFileName = dtIndirizzi.Rows[0]["DESCRI"].ToString();
                this._sDescriStrumento = this._sFileName;
                // With a serial number, e.g. DESCRI 'Logger' and SERIAL_NR '123', the title gains
                // the localised serial label and the file name becomes 'Logger_SR123'.
                if (dtIndirizzi.Rows[0]["SERIAL_NR"] != DBNull.Value && dtIndirizzi.Rows[0]["SERIAL_NR"].ToString() != string.Empty)
                {
                  this._sDescriStrumento = this._sDescriStrumento + " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + dtIndirizzi.Rows[0]["SERIAL_NR"].ToString();
                  this._sFileName = this._sFileName + "_SR" + dtIndirizzi.Rows[0]["SERIAL_NR"].ToString();
                }
              }
            }
            else
            {
              return false;
            }
          }

          // _bAbort is checked before each database read, so a stop request skips the remaining
          // work.
          if (!this._bAbort)
          {
            // Events are required: an empty DataSet ends the load with false before any reading is
            // fetched.
            this._dsInfo = this._dtDispositivo.DaiEventi(this._IDStrumentoSQLite, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);
            if (this._dsInfo.Tables.Count > 0)
            {
              this.wt_lavoratore.ReportProgress(0, EVENTI_OK);
            }
            else
            {
              this.wt_lavoratore.ReportProgress(0, EVENTI_NO);
              return false;
            }

            // Only quantities marked ST_SHOW are requested, ordered by nr, and each is encoded as
            // 'IDDISPOSITIVO,IDDESCRI'.
            DataView dvDispositivi = new DataView(this._dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "nr", DataViewRowState.CurrentRows);
            string[] sInfo = new string[dvDispositivi.Count];
            int i = 0;
            foreach (DataRowView dr in dvDispositivi)
            {
              sInfo[i] = dr["IDDISPOSITIVO"] + "," + dr["IDDESCRI"];
              i++;
            }

            // With no shown quantities no readings are fetched, _dsDati is replaced by an empty
            // DataSet and DATI_NO is reported, yet the method still returns true if not aborted.
            if (sInfo.Length > 0 && !this._bAbort)
            {
              this._dsDati = this._dtDispositivo.DaiMonitoraggio(sInfo, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);
              if (this._dsDati.Tables.Count > 0)
              {
                // Copies the display name from the GRANDEZZE settings onto each reading row,
                // matched on device and IDDESCRI and also on TIPO. A min and a max setting for the
                // same variable therefore each label only their own rows.
                foreach (DataRow drDati in this._dsDati.Tables["DATI_VAR"].Rows)
                {
                  foreach (DataRow drTemplate in this._dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = " + drDati["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + drDati["IDDESCRI"].ToString() + "'"))
                  {
                    if (drDati["TIPO"].ToString() == drTemplate["TIPO"].ToString())
                    {
                      drDati.BeginEdit();
                      drDati["DESCRI"] = drTemplate["DESCRI"];
                      drDati.EndEdit();
                    }
                  }
                }

                this.wt_lavoratore.ReportProgress(0, DATI_OK);
              }
              else
              {
                this.wt_lavoratore.ReportProgress(0, DATI_NO);
                return false;
              }
            }
            else
            {
              this._dsDati.Dispose();
              this._dsDati = new DataSet();
              this.wt_lavoratore.ReportProgress(0, DATI_NO);
            }
          }
        }
        else
        {
          // Networked branch: the instrument is looked up by _IDStrumento and the identifiers are
          // Guid strings, so the filters quote IDDISPOSITIVO.
          if (this._sFileName == string.Empty || this._sDescriStrumento == string.Empty)
          {
            DataTable dtIndirizzi;

            dtIndirizzi = this._dtDispositivo.Dettaglio(this._IDStrumento);
            if (dtIndirizzi != null)
            {
              if (dtIndirizzi.Rows.Count > 0)
              {
                this._sFileName = dtIndirizzi.Rows[0]["DESCRI"].ToString();
                this._sDescriStrumento = this._sFileName;
                if (dtIndirizzi.Rows[0]["SERIAL_NR"] != DBNull.Value && dtIndirizzi.Rows[0]["SERIAL_NR"].ToString() != string.Empty)
                {
                  this._sDescriStrumento = this._sDescriStrumento + " - " + MDIMainForm.resourceMan.getString("SDCard_Import_Serie", "serie...") + ": " + dtIndirizzi.Rows[0]["SERIAL_NR"].ToString();
                  this._sFileName = this._sFileName + "_SR" + dtIndirizzi.Rows[0]["SERIAL_NR"].ToString();
                }
                else
                {
                  // Without a serial number the title shows the node name, port and address
                  // instead, and the file name takes '_ADD' plus INDIRIZZO_NR, e.g. 'Sensor_ADD7'.
                  // IDNODO must parse as a Guid or the outer catch ends the load.
                  string strNodoStrumento = MDIMainForm.resourceMan.getString("pnlInfoStrumento_Nodo", "nodo...") + ": " + dtNodo.DaiNomeNodo((WTConnection)this._conn, new Guid(dtIndirizzi.Rows[0]["IDNODO"].ToString()));
                  this._sDescriStrumento = this._sDescriStrumento + " - " + strNodoStrumento + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Porta", "serie...") + ": " + dtIndirizzi.Rows[0]["PORTA"] + " " + MDIMainForm.resourceMan.getString("pnlInfoStrumento_Indirizzo", "serie...") + ": " + dtIndirizzi.Rows[0]["INDIRIZZO_NR"];
                  this._sFileName = this._sFileName + "_ADD" + dtIndirizzi.Rows[0]["INDIRIZZO_NR"];
                }
              }
            }
            else
            {
              return false;
            }
          }

          if (!this._bAbort)
          {
            this._dsInfo = this._dtDispositivo.DaiEventi(this._IDStrumento, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);
            if (this._dsInfo.Tables.Count > 0)
            {
              this.wt_lavoratore.ReportProgress(0, EVENTI_OK);
            }
            else
            {
              this.wt_lavoratore.ReportProgress(0, EVENTI_NO);
              return false;
            }

            DataView dvDispositivi = new DataView(this._dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "nr", DataViewRowState.CurrentRows);
            string[] sInfo = new string[dvDispositivi.Count];
            int i = 0;
            foreach (DataRowView dr in dvDispositivi)
            {
              sInfo[i] = dr["IDDISPOSITIVO"] + "," + dr["IDDESCRI"];
              i++;
            }

            if (sInfo.Length > 0 && !this._bAbort)
            {
              this._dsDati = this._dtDispositivo.DaiMonitoraggio(sInfo, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);
              if (this._dsDati.Tables.Count > 0)
              {
                foreach (DataRow drDati in this._dsDati.Tables["DATI_VAR"].Rows)
                {
                  foreach (DataRow drTemplate in this._dsGrandezze.Tables["GRANDEZZE"].Select("IDDISPOSITIVO = '" + drDati["IDDISPOSITIVO"].ToString() + "' AND IDDESCRI = '" + drDati["IDDESCRI"].ToString() + "'"))
                  {
                    if (drDati["TIPO"].ToString() == drTemplate["TIPO"].ToString())
                    {
                      drDati.BeginEdit();
                      drDati["DESCRI"] = drTemplate["DESCRI"];
                      drDati.EndEdit();
                    }
                  }
                }


                this.wt_lavoratore.ReportProgress(0, DATI_OK);
              }
              else
              {
                this.wt_lavoratore.ReportProgress(0, DATI_NO);
                return false;
              }
            }
            else
            {
              this._dsDati.Dispose();
              this._dsDati = new DataSet();
              this.wt_lavoratore.ReportProgress(0, DATI_NO);
            }
          }
        }

        // Reaching here with _bAbort set returns false even if every report was OK.
        return !this._bAbort;
      }
      catch (ThreadAbortException)
      {
        // Messaggi di errore
        Thread.ResetAbort();
        // After ResetAbort cancels the abort so the thread keeps running, both failure codes are
        // reported and b_return, still false, is returned.
        this.wt_lavoratore.ReportProgress(0, DATI_NO);
        this.wt_lavoratore.ReportProgress(0, EVENTI_NO);
      }
      catch
      {
        // Messaggi di errore
        this.wt_lavoratore.ReportProgress(0, DATI_NO);
        this.wt_lavoratore.ReportProgress(0, EVENTI_NO);
      }

      return b_return;
    }
    /// <summary>
    /// Rebuilds _dtGrafico with one row per shown quantity that has readings, labelled in DESCRI,
    /// and one double column per reading timestamp, then sets _paletta, _lPunti and the Y axis. Any
    /// exception abandons the build silently and leaves the chart settings unchanged.
    /// </summary>
    private void LAVORATORE_CaricaGrafico()
    {
      try
      {
        // Variabili
        Double dMaxValue, dMinValue;

        // Both bounds start at 0, so the computed range always contains zero even when every
        // reading is positive or every reading is negative.
        dMaxValue = 0;
        dMinValue = 0;
        if (OnlyDatalogger)
        {
          DataView dvGrandezze = new DataView(_dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);
          long[] lIDs = new long[dvGrandezze.Count];
          string[] lIDDescri = new string[dvGrandezze.Count];
          for (int i = 0; i < dvGrandezze.Count; i++)
          {
            lIDs[i] = Convert.ToInt64(dvGrandezze[i]["IDDISPOSITIVO"].ToString());
            lIDDescri[i] = dvGrandezze[i]["IDDESCRI"].ToString();
          }

          // Fetches the readings of all shown quantities for the period in one table carrying
          // DATA, IDDISPOSITIVO, IDDESCRI and the value columns.
          DataTable dtAppoggio = this._dtDispositivo.DaiMonitoraggio(lIDs, lIDDescri, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);

          // The old table is disposed and replaced, so anything still bound to it must be rebound
          // to the new _dtGrafico.
          this._dtGrafico.Dispose();
          this._dtGrafico = new DataTable();
          this._dtGrafico.Columns.Add("DESCRI", typeof(string));
          // NR holds the quantity's order only while the rows are built and is removed at the end.
          this._dtGrafico.Columns.Add("NR", typeof(Int16));

          // Each distinct timestamp becomes a double column named by DateTime.ToString() in the
          // current culture. The same text is used later as the key when values are written, so
          // both steps must run under the same culture.
          foreach (DataRow dr in dtAppoggio.Rows)
          {
            DateTime xdate = (DateTime)dr["DATA"];
            var theDate = xdate.ToString();
            if (!this._dtGrafico.Columns.Contains(theDate))
            {
              this._dtGrafico.Columns.Add(theDate, typeof(double));
            }
          }

          dvGrandezze = new DataView(this._dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true ", "nr ASC", DataViewRowState.CurrentRows);

          if (dvGrandezze.Count > 0)
          {
            // One colour per shown quantity; with none shown, the previous palette is kept.
            this._paletta = new Color[dvGrandezze.Count];
          }

          int k;

          k = 0;

          this._lPunti = 0;

          if (dvGrandezze.Count > 0)
          {
            // With two or more quantities the series are cut to a common end. dt5 is sorted by
            // DATA descending, so dt5[0] is a quantity's latest reading, and dtAppoggio1 becomes
            // the earliest of these. A quantity with no readings is skipped here.
            // Example: latest readings at 10:00 and 10:30 give 10:00, and
            // the 10:30 column is dropped.
            if (dvGrandezze.Count > 1)
            {
              DateTime dtAppoggio1;

              dtAppoggio1 = DateTime.MaxValue;

              for (int i = 0; i < dvGrandezze.Count; i++)
              {
                DataView dt5 = new DataView(dtAppoggio, "IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);

                if (dt5.Count > 0 && (DateTime)dt5[0]["DATA"] < dtAppoggio1)
                  dtAppoggio1 = (DateTime)dt5[0]["DATA"];
              }

              // The invariant culture formats the date in a form the DataView filter's #...#
              // literal accepts whatever the user's locale.
              String buildDateString = String.Format(CultureInfo.InvariantCulture.DateTimeFormat, "DATA > #{0}#", dtAppoggio1);
              DataView dt2 = new DataView(dtAppoggio, buildDateString, "DATA DESC", DataViewRowState.CurrentRows);

              if (dt2.Count > 0)
              {
                // Walks backward because a deleted row leaves the CurrentRows view and shifts the
                // later indexes. Each removed reading also drops its timestamp column from
                // _dtGrafico.
                for (int j = dt2.Count - 1; j >= 0; j--)
                {
                  if ((DateTime)dt2[j]["DATA"] > dtAppoggio1)
                  {
                    DateTime xdate = (DateTime)dt2[j]["DATA"];
                    var theDate = xdate.ToString();
                    if (this._dtGrafico.Columns.Contains(theDate))
                    {
                      this._dtGrafico.Columns.Remove(theDate);
                    }
                    dt2[j].Delete();
                  }
                }
              }
            }

            // These views are built after the trim, so deleted readings are excluded and _lPunti
            // ends as the largest point count among the quantities.
            for (int i = 0; i < dvGrandezze.Count; i++)
            {
              this._paletta[k] = (Color)dvGrandezze[i]["ST_COLOR"];
              k++;

              DataView dt1 = new DataView(dtAppoggio, "IDDISPOSITIVO = " + dvGrandezze[i]["IDDISPOSITIVO"].ToString() + " AND IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA", DataViewRowState.CurrentRows);

              this._lPunti = this._lPunti < dt1.Count ? dt1.Count : this._lPunti;
              if (dt1.Count > 0)
              {
                DataRow dr = this._dtGrafico.NewRow();
                dr["NR"] = dvGrandezze[i]["nr"];
                // The label gets 'Min - ' or 'MAX - ' when TIPO is GRANDEZZA_MIN or GRANDEZZA_MAX.
                dr["DESCRI"] = (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ? "Min - " : (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? "MAX - " : "")) + dvGrandezze[i]["DESCRI"].ToString();
                foreach (DataRowView dvr1 in dt1)
                {
                  // A value that fails to convert is skipped, leaving that timestamp empty for
                  // this quantity.
                  try
                  {
                    DateTime xdate = (DateTime)dvr1["DATA"];
                    var theDate = xdate.ToString();
                    // Min and max settings take VAL_MIN or VAL_MAX. TIPO I, O or A reads VALORE as
                    // a boolean and stores 1 or 0, and any other TIPO uses VALORE. The string is
                    // converted by the double-typed column on assignment.
                    dr[theDate] = dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ?
                                  dvr1["VAL_MIN"].ToString() :
                                  (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ?
                                       dvr1["VAL_MAX"].ToString() :
                                       ((dvGrandezze[i]["TIPO"].ToString() == "I" || dvGrandezze[i]["TIPO"].ToString() == "O" || dvGrandezze[i]["TIPO"].ToString() == "A") ? (Convert.ToBoolean(dvr1["VALORE"]) ? "1" : "0") : dvr1["VALORE"].ToString()));

                    // Max and min are tracked across all quantities together, so they give one
                    // shared axis range.
                    if (dMaxValue < (double)dr[theDate])
                      dMaxValue = (double)dr[theDate];

                    if (dMinValue > (double)dr[theDate])
                      dMinValue = (double)dr[theDate];
                  }
                  catch (Exception ex)
                  {
                    string sDato = ex.Message;
                  }
                }
                this._dtGrafico.Rows.Add(dr);
              }
            }

            // Progress value 5 is reported only when at least one quantity is shown.
            this.wt_lavoratore.ReportProgress(0, 5);
          }

          // Removed here so the finished table holds only DESCRI and the timestamp columns.
          this._dtGrafico.Columns.Remove("NR");
        }
        else
        {
          // Networked branch: the same steps with Guid identifiers, quoted filters, and column
          // names taken from DATA's ToString().
          DataView dvGrandezze = new DataView(this._dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true", "", DataViewRowState.CurrentRows);

          Guid[] lIDs = new Guid[dvGrandezze.Count];
          Guid[] lIDDescri = new Guid[dvGrandezze.Count];

          for (int i = 0; i < dvGrandezze.Count; i++)
          {
            lIDs[i] = new Guid(dvGrandezze[i]["IDDISPOSITIVO"].ToString());
            lIDDescri[i] = new Guid(dvGrandezze[i]["IDDESCRI"].ToString());
          }


          DataTable dtAppoggio = this._dtDispositivo.DaiMonitoraggio(lIDs, lIDDescri, (DateTime)this.wt_init.Value, (DateTime)this.wt_end.Value);

          this._dtGrafico.Dispose();
          this._dtGrafico = new DataTable();
          this._dtGrafico.Columns.Add("DESCRI", typeof(string));
          this._dtGrafico.Columns.Add("NR", typeof(Int16));

          foreach (DataRow dr in dtAppoggio.Rows)
          {
            if (!this._dtGrafico.Columns.Contains(dr["DATA"].ToString()))
              this._dtGrafico.Columns.Add(dr["DATA"].ToString(), typeof(double));
          }

          dvGrandezze = new DataView(this._dsGrandezze.Tables["GRANDEZZE"], "ST_SHOW= true ", "nr ASC", DataViewRowState.CurrentRows);

          if (dvGrandezze.Count > 0)
          {
            this._paletta = new Color[dvGrandezze.Count];
          }

          {
            int k;

            k = 0;

            this._lPunti = 0;

            if (dvGrandezze.Count > 0)
            {
              if (dvGrandezze.Count > 1)
              {
                DateTime dtAppoggio1;

                dtAppoggio1 = DateTime.MaxValue;

                for (int i = 0; i < dvGrandezze.Count; i++)
                {
                  DataView dt5 = new DataView(dtAppoggio, "IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA DESC", DataViewRowState.CurrentRows);

                  if (dt5.Count > 0 && (DateTime)dt5[0]["DATA"] < dtAppoggio1)
                    dtAppoggio1 = (DateTime)dt5[0]["DATA"];
                }

                String buildDateString = String.Format(CultureInfo.InvariantCulture.DateTimeFormat, "DATA > #{0}#", dtAppoggio1);
                DataView dt2 = new DataView(dtAppoggio, buildDateString, "DATA DESC", DataViewRowState.CurrentRows);

                if (dt2.Count > 0)
                {
                  for (int j = dt2.Count - 1; j >= 0; j--)
                  {
                    if ((DateTime)dt2[j]["DATA"] > dtAppoggio1)
                    {
                      if (this._dtGrafico.Columns.Contains(dt2[j]["DATA"].ToString()))
                        this._dtGrafico.Columns.Remove(dt2[j]["DATA"].ToString());
                      dt2[j].Delete();
                    }
                  }
                }
              }

              for (int i = 0; i < dvGrandezze.Count; i++)
              {
                this._paletta[k] = (Color)dvGrandezze[i]["ST_COLOR"];
                k++;

                DataView dt1 = new DataView(dtAppoggio, "IDDISPOSITIVO = '" + dvGrandezze[i]["IDDISPOSITIVO"].ToString() + "' AND IDDESCRI = '" + dvGrandezze[i]["IDDESCRI"].ToString() + "'", "DATA", DataViewRowState.CurrentRows);

                this._lPunti = this._lPunti < dt1.Count ? dt1.Count : this._lPunti;
                if (dt1.Count > 0)
                {
                  DataRow dr = this._dtGrafico.NewRow();
                  dr["NR"] = dvGrandezze[i]["nr"];
                  dr["DESCRI"] = (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ? "Min - " : (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ? "MAX - " : "")) + dvGrandezze[i]["DESCRI"].ToString();
                  foreach (DataRowView dvr1 in dt1)
                  {
                    try
                    {
                      dr[dvr1["DATA"].ToString()] = dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MIN ?
                                                    dvr1["VAL_MIN"].ToString() :
                                                    (dvGrandezze[i]["TIPO"].ToString() == GRANDEZZA_MAX ?
                                                         dvr1["VAL_MAX"].ToString() :
                                                         ((dvGrandezze[i]["TIPO"].ToString() == "I" || dvGrandezze[i]["TIPO"].ToString() == "O" || dvGrandezze[i]["TIPO"].ToString() == "A") ? (Convert.ToBoolean(dvr1["VALORE"]) ? "1" : "0") : dvr1["VALORE"].ToString()));
                      if (dMaxValue < (double)dr[dvr1["DATA"].ToString()])
                        dMaxValue = (double)dr[dvr1["DATA"].ToString()];

                      if (dMinValue > (double)dr[dvr1["DATA"].ToString()])
                        dMinValue = (double)dr[dvr1["DATA"].ToString()];
                    }
                    catch (Exception ex)
                    {
                      string sDato = ex.Message;
                    }
                  }
                  this._dtGrafico.Rows.Add(dr);
                }
              }

              this.wt_lavoratore.ReportProgress(0, 5);
            }

            this._dtGrafico.Columns.Remove("NR");
          }
        }

        if (dMinValue > 0) dMinValue = 0;
        // Adds margins of 100 above and 10 below; e.g. readings from -3 to 45 give an axis from
        // -13 to 145.
        this.wt_Grafico.Data.MaxValue = dMaxValue + 100;
        this.wt_Grafico.Data.MinValue = dMinValue - 10;

        if (dMaxValue - dMinValue != 0)
        {
          Double dZoom = wt_Grafico.Height / (dMaxValue - dMinValue);

          // The span, with both ends clamped to include zero, picks the Y tick interval. For
          // readings from -3 to 45 the span is 48, which falls under 60 and gives a tick every 3.
          dZoom = (dMaxValue < 0 ? 0 : dMaxValue) - (dMinValue > 0 ? 0 : dMinValue);
          if (dZoom < 10)
            wt_Grafico.Axis.Y.TickmarkInterval = 0.5;
          else if (dZoom < 20)
            wt_Grafico.Axis.Y.TickmarkInterval = 1;
          else if (dZoom < 40)
            wt_Grafico.Axis.Y.TickmarkInterval = 2;
          else if (dZoom < 60)
            wt_Grafico.Axis.Y.TickmarkInterval = 3;
          else if (dZoom < 100)
            wt_Grafico.Axis.Y.TickmarkInterval = 5;
          else if (dZoom < 200)
            wt_Grafico.Axis.Y.TickmarkInterval = 10;
          else
            wt_Grafico.Axis.Y.TickmarkInterval = 100;
        }

        // Progress value 3 is reported after the axis is set, including when no quantity is shown.
        this.wt_lavoratore.ReportProgress(0, 3);
      }
      catch (ThreadAbortException)
      {
        // ResetAbort keeps the abort from ending the thread; the remaining chart steps are
        // skipped.
        Thread.ResetAbort();
      }
      catch
      {
      }
    }
    #endregion

    #region Comandi - Button - Pulsanti
    /// <summary>
    /// UpdateData commits any cell still being edited in wt_ElencoGrandezze before the GRANDEZZE
    /// table is saved. The save runs through a new dtDispositivo on _sConn, whose local variable
    /// hides the field of the same name, and the result is shown in a message box.
    /// </summary>
    private void lblSave_Click(object sender, System.EventArgs e)
    {
      dtDispositivo _dtDispositivo = new dtDispositivo(this._sConn);

      this.wt_ElencoGrandezze.UpdateData();
      if (_dtDispositivo.SalvaTemplates(this._dsGrandezze.Tables["GRANDEZZE"]))
      {
        MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_OK", "Salvataggio completato con successo!"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
      {
        MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TEMPLATES_SAVE_NO", "ATTENZIONE: impossibile completare il salvataggio richiesto."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }
    #endregion

    #endregion

    #region classe Record

    /// <summary>
    /// Pairs a text value with an ID from a counter shared by all instances: the first Record gets
    /// 1, the next 2, and so on while the process runs.
    /// </summary>
    public class Record
    {
      private int id;
      private static int autoIncId;
      private string data;

      public Record(string data)
      {
        this.id = ++autoIncId;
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
    #endregion

    #region Delegati
    #region ElencoDati_Show
    #endregion

    #region ElencoEventi_Show
    #endregion

    #region GestisciDensitàLabel
    private delegate void GestisciDensitàLabelCbk();
    #endregion

    #region Grafico_DataSource
    #endregion

    #region Grafico_Show
    #endregion

    #region GrandezzeDatasource
    #endregion
    #endregion
  }
}
