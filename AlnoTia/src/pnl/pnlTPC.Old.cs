/*
 * Shows one control per instrument in a scrolling work panel and keeps those controls in step with
 * database data and live updates. SettaPanel supplies the connection and language, and it must run
 * before either RicostruisciTPC overload, which read through _dtTPC. The parameterless overload
 * rebuilds every control from the current TPC record, and the Guid overload reloads the icons of
 * one instrument. Every state method except ResettaStati first moves itself onto the UI thread
 * with BeginInvoke, then finds the control by the instrument ID's text. Child open requests and
 * the swap-view button are relayed to subscribers through OnApriStrumento and OnCambiaVista.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using AlnoTia.Dati;

namespace AlnoTia.pnl
{
    public partial class pnlTPC : wt_panel
    {
        /// <summary>
        /// Stays Guid.Empty until a Load(false) returns exactly one row; with zero or several rows
        /// it keeps its earlier value.
        /// </summary>
        private Guid _idCurrentTPC = Guid.Empty;
        private DBLibrary.Dati.dtTPC _dtTPC;
        private DataSet _dsTPC;

        /// <summary>
        /// Default language code, replaced by SettaPanel and passed to every load that takes a
        /// language.
        /// </summary>
        private string _sLingua = "IT";

        public pnlTPC()
        {
            this.InitializeComponent();
        }

        #region Interfaccia pubblica
        /// <summary>
        /// Counts the controls held by the work panel, as reported by pnlWork.CountCtrl.
        /// </summary>
        public int CountElement
        {
            get
            {
                return this.pnlWork.CountCtrl;
            }
        }
        /// <summary>
        /// Returns false when no control matches IDStr, when the control found is not a wt_TPCCtrl
        /// (the cast throws and is caught) or when its own check throws.
        /// </summary>
        public bool ExistMeasure(Guid IDStr, Guid IDVar)
        {
            bool bOK = false;
            try
            {
                ctrl.wt_TPCCtrl ctrl = (ctrl.wt_TPCCtrl)this.pnlWork.GetCtrl(IDStr.ToString());
                if (ctrl != null)
                {
                    bOK = ctrl.ExistMeasure(IDVar);
                }
            }
            catch
            {
                bOK = false;
            }
            return bOK;
        }
        /// <summary>
        /// Returns false when the instrument has no control, because bOK keeps its default; any
        /// exception also gives false.
        /// </summary>
        public bool NoneMeasure(Guid IDStr)
        {
            bool bOK = false;
            try
            {
                ctrl.wt_TPCCtrl ctrl = (ctrl.wt_TPCCtrl)this.pnlWork.GetCtrl(IDStr.ToString());
                if (ctrl != null)
                {
                    bOK = ctrl.NoneMeasure();
                }
            }
            catch
            {
                bOK = false;
            }
            return bOK;
        }
        /// <summary>
        /// Refreshes only the icons of one existing control; if no control is found for IDstr,
        /// nothing is loaded.
        /// </summary>
        public void RicostruisciTPC(Guid IDstr)
        {
            Control ctrl = this.pnlWork.GetCtrl(IDstr.ToString());
            if (ctrl != null)
            {
                // Resolves the current TPC id lazily, so this overload also works before a full
                // rebuild has set it.
                if (this._idCurrentTPC == Guid.Empty)
                {
                    DataTable dtFound = this._dtTPC.Load(false);
                    if (dtFound.Rows.Count == 1)
                    {
                        this._idCurrentTPC = (Guid)dtFound.Rows[0]["TPC_ID"];
                    }
                }
                // Unlike the full rebuild, this table holds only this instrument's icons, so the
                // selects below filter on TIPO alone.
                DataTable dtIcone = this._dtTPC.LoadIcone(this._idCurrentTPC, (Guid)IDstr, this._sLingua);
                // A null table leaves the control's icons as they were; otherwise they are cleared
                // and set again in the same order as in the full rebuild.
                if (dtIcone != null)
                {
                    ((ctrl.wt_TPCCtrl)ctrl).AnnullaIcone();
                    // IO instruments take both 'I' and 'A' rows with arguments 7 and 3, others
                    // only 'I' rows with 9 and 1, the same pairs the full rebuild computes.
                    if (((ctrl.wt_TPCCtrl)ctrl).IsIO)
                    {
                        ((ctrl.wt_TPCCtrl)ctrl).SettaIcone(dtIcone.Select("TIPO ='I' or TIPO ='A'", "ORDINE_VIS, ICONAPR DESC"), 7, 3, "I");
                    }
                    else
                    {
                        ((ctrl.wt_TPCCtrl)ctrl).SettaIcone(dtIcone.Select("TIPO ='I'", "ORDINE_VIS, ICONAPR DESC"), 9, 1, "I");
                    }
                    ((ctrl.wt_TPCCtrl)ctrl).SettaIcone(dtIcone.Select("TIPO ='O'", "ORDINE_VIS, ICONAPR DESC"), 0, 9, "O");
                    ((ctrl.wt_TPCCtrl)ctrl).SettaIcone(null, 10, 1, "A");
                    ((ctrl.wt_TPCCtrl)ctrl).ResettaIcone();
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole panel from the database: clears it, loads the single current TPC and
        /// adds one wt_TPCCtrl per row of its ROW table.
        /// </summary>
        public void RicostruisciTPC()
        {
            //Problemi di Flickering
            this.pnlWork.Visible = false;

            // Any exception ends the rebuild silently, leaving the controls added so far; finally
            // always makes the panel visible again.
            try
            {
                // Old controls are removed first, so if the load finds zero or several TPC records
                // the panel ends up empty.
                this.pnlWork.RemoveAll();
                DataTable dtFound = this._dtTPC.Load(false);
                if (dtFound.Rows.Count == 1)
                {
                    this._idCurrentTPC = (Guid)dtFound.Rows[0]["TPC_ID"];
                    // The DataSet is read through the tables ROW and DET, and ICONE only when
                    // present.
                    this._dsTPC = this._dtTPC.Load(this._idCurrentTPC.ToString(), true, this._sLingua);
                    foreach (DataRow drTPC in this._dsTPC.Tables["ROW"].Rows)
                    {
                        ctrl.wt_TPCCtrl ctrl = new ctrl.wt_TPCCtrl();
                        // The control's Name is the device id's text, the same string form that
                        // the lookups below pass to GetCtrl.
                        ctrl.Name = drTPC["IDDISPOSITIVO"].ToString();
                        ctrl.Nome = drTPC["DESCRI"].ToString();
                        ctrl.Path = drTPC["DispPath"].ToString();
                        // Unboxing with (int) needs POS to hold an Int32 exactly; another numeric
                        // type throws and, through the outer catch, ends the loop.
                        ctrl.nr = (int)drTPC["POS"];
                        ctrl.IsIO = (drTPC["Is_IO"].ToString() == "S");
                        // Measures are the DET rows sharing this row's TPC_ROW_ID, ordered by
                        // MIS_POS.
                        ctrl.SettaMisure(
                            this._dsTPC.Tables["DET"].Select("TPC_ROW_ID = '" + drTPC["TPC_ROW_ID"].ToString() + "'", "MIS_POS")
                        );
                        // A DBNull AVVIATO or any value other than "S" means no cycle is running.
                        if ((drTPC["AVVIATO"] != DBNull.Value) && (drTPC["AVVIATO"].ToString() == "S"))
                        {
                            ctrl.CicloInCorso = true;
                        }
                        else
                        {
                            ctrl.CicloInCorso = false;
                        }
                        // Without an ICONE table, no 'I' or 'O' icon rows are set and only the 'A'
                        // call below runs.
                        if (this._dsTPC.Tables.Contains("ICONE"))
                        {
                            // Inside each branch the ternaries are fixed: IsIO gives 9-2=7 and
                            // 1+2=3, otherwise 9-0=9 and 1+0=1.
                            if (ctrl.IsIO)
                            {
                                ctrl.SettaIcone(
                                    this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + drTPC["TPC_ROW_ID"].ToString() + "' AND (TIPO ='I' or TIPO ='A')", "ORDINE_VIS, ICONAPR DESC"),
                                    9 - (ctrl.IsIO ? 2 : 0), 1 + (ctrl.IsIO ? 2 : 0),
                                    "I"
                                );
                            }
                            else
                            {
                                ctrl.SettaIcone(
                                    this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + drTPC["TPC_ROW_ID"].ToString() + "' AND TIPO ='I'", "ORDINE_VIS, ICONAPR DESC"),
                                    9 - (ctrl.IsIO ? 2 : 0), 1 + (ctrl.IsIO ? 2 : 0),
                                    "I"
                                );
                            }
                            ctrl.SettaIcone(
                                this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + drTPC["TPC_ROW_ID"].ToString() + "' AND TIPO ='O'", "ORDINE_VIS, ICONAPR DESC"),
                                0, 9,
                                "O"
                            );
                        }
                        // Runs for every row, with or without icon data.
                        ctrl.SettaIcone(null, 10, 1, "A");
                        // Each child's open request is routed through nuovoTPC_OnApriStrumento to
                        // this panel's own OnApriStrumento.
                        ctrl.OnApriStrumento += new ctrl.wt_TPCCtrl.ApriStrumentoEvent(this.nuovoTPC_OnApriStrumento);
                        this.pnlWork.AddCtrl(ctrl);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.pnlWork.Visible = true;
            }
        }

        /// <summary>
        /// Stores a new dtTPC for the connection and the language, and sets the caption from the
        /// resource text, with "Total Panel Control" as the fallback.
        /// </summary>
        public bool SettaPanel(DBLibrary.Connessione.DBConnection conn, string sLingua)
        {
            bool bOk = false;
            try
            {
                this._dtTPC = new DBLibrary.Dati.dtTPC(conn);
                this._sLingua = sLingua;
                this.wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlTPC_Caption", "Total Panel Control");
            }
            catch
            {
                bOk = false;
            }
            return bOk;
        }
        #endregion

        #region Gestione Stato
        /// <summary>
        /// Applies a bulk reset to the instruments in the table; keys are matched by their text,
        /// and each value must be an MDIMainForm.Strumento or the cast throws.
        /// </summary>
        public void ResettaStati(Hashtable strumenti, bool bMonitoraggio, bool bLocal)
        {
            foreach (DictionaryEntry item in strumenti)
            {
                Control ctrl = this.pnlWork.GetCtrl(item.Key.ToString());
                if (ctrl != null)
                {
                    MDIMainForm.Strumento strumento = (MDIMainForm.Strumento)item.Value;
                    // Only instruments whose Locale equals bLocal are touched: local ones when
                    // bLocal is true, remote ones when it is false.
                    if ((strumento.Locale && bLocal != false) || (!strumento.Locale && !bLocal))
                    {
                        // Outside monitoring the control goes to None with measures and icons
                        // reset; in monitoring only Abilitato or Disabilitato is set, from
                        // ISAbilitato.
                        if (bMonitoraggio == false)
                        {
                            ((ctrl.wt_TPCCtrl)ctrl).Stato = COSTANTI.StatoStrumento.None;
                            ((ctrl.wt_TPCCtrl)ctrl).ResettaMisure();
                            ((ctrl.wt_TPCCtrl)ctrl).ResettaIcone();
                        }
                        else
                        {
                            if (!strumento.ISAbilitato)
                            {
                                ((ctrl.wt_TPCCtrl)ctrl).Stato = COSTANTI.StatoStrumento.Disabilitato;
                            }
                            else
                            {
                                ((ctrl.wt_TPCCtrl)ctrl).Stato = COSTANTI.StatoStrumento.Abilitato;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Accepts just two changes: Disabilitato to Abilitato, or any state to Disabilitato; other
        /// requested states are ignored.
        /// </summary>
        public void ResettaStato(Guid IDstr, COSTANTI.StatoStrumento stato)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke returns at once, so the update runs later on the UI thread and the
                // caller does not wait for it.
                this.BeginInvoke(new ResettaStatoCbk(ResettaStato), new object[] { IDstr, stato });
                return;
            }

            Control ctrl = this.pnlWork.GetCtrl(IDstr.ToString());
            if (ctrl != null)
            {
                // Because && binds tighter than ||, a control in Abilitato asked for Abilitato
                // stays as it is, while a request for Disabilitato always applies.
                if ((((ctrl.wt_TPCCtrl)ctrl).Stato == COSTANTI.StatoStrumento.Disabilitato) && (stato == COSTANTI.StatoStrumento.Abilitato) ||
                    (stato == COSTANTI.StatoStrumento.Disabilitato))
                {
                    ((ctrl.wt_TPCCtrl)ctrl).Stato = stato;
                }
            }
        }
        /// <summary>
        /// Changes only the shown name and the IsIO flag of an existing control.
        /// </summary>
        public void ResettaDescri(Guid IDstr, string sDescri, bool bIO)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ResettaDescriCbk(ResettaDescri), new object[] { IDstr, sDescri, bIO });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(IDstr.ToString());
            if (ctrl != null)
            {
                ((ctrl.wt_TPCCtrl)ctrl).Nome = sDescri;
                ((ctrl.wt_TPCCtrl)ctrl).IsIO = bIO;
            }
        }
        public void Stato(string sIDStrumento, COSTANTI.StatoStrumento stato)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StatoCbk(Stato), new object[] { sIDStrumento, stato });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                ((ctrl.wt_TPCCtrl)ctrl).Stato = stato;
            }
        }
        /// <summary>
        /// sTipo selects the target: "I" inputs, "O" outputs, "A" alarm inputs; any other value
        /// changes nothing.
        /// </summary>
        public void Stati(string sIDStrumento, Hashtable stati, string sTipo)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StatiCbk(Stati), new object[] { sIDStrumento, stati, sTipo });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                if (sTipo == "I")
                {
                    ((ctrl.wt_TPCCtrl)ctrl).Ingressi = stati;
                }
                else if (sTipo == "O")
                {
                    ((ctrl.wt_TPCCtrl)ctrl).Uscite = stati;
                }
                else if (sTipo == "A")
                {
                    ((ctrl.wt_TPCCtrl)ctrl).IngressiAllarme = stati;
                }
            }
        }
        public void Misure(string sIDStrumento, Hashtable misure)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MisureCbk(Misure), new object[] { sIDStrumento, misure });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                ((ctrl.wt_TPCCtrl)ctrl).Misure = misure;
            }
        }
        public void Parametri(string sIDStrumento, Hashtable Para)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ParametriCbk(Parametri), new object[] { sIDStrumento, Para });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                ((ctrl.wt_TPCCtrl)ctrl).Parametri = Para;
            }
        }
        /// <summary>
        /// Assigns CicloInCorso only when the value differs, so repeated reports of the same state
        /// do not set it again.
        /// </summary>
        public void Ciclo(string sIDStrumento, bool bInCorso)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CicloCbk(Ciclo), new object[] { sIDStrumento, bInCorso });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                if (((ctrl.wt_TPCCtrl)ctrl).CicloInCorso != bInCorso)
                {
                    ((ctrl.wt_TPCCtrl)ctrl).CicloInCorso = bInCorso;
                }
            }
        }
        public void Allarme(string sIDStrumento, bool bValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AllarmeCbk(Allarme), new object[] { sIDStrumento, bValue });
                return;
            }
            Control ctrl = this.pnlWork.GetCtrl(sIDStrumento);
            if (ctrl != null)
            {
                ((ctrl.wt_TPCCtrl)ctrl).Allarme = bValue;
            }
        }
        #endregion

        #region Bottoni
        /// <summary>
        /// Shows or hides the swap-view button; the button starts hidden.
        /// </summary>
        public bool Sinottico
        {
            get
            {
                return this.wt_btnSwapView.Visible;
            }
            set
            {
                this.wt_btnSwapView.Visible = value;
            }
        }
        #endregion

        #region Eventi Controllo
        /// <summary>
        /// A click always asks subscribers to switch to the "SINOTTICO" view.
        /// </summary>
        private void wt_btnSwapView_Click(object sender, EventArgs e)
        {
            this.nuovoTPC_OnCambiaVista();
        }
        #endregion

        #region Eventi TPC
        public delegate void ApriStrumentoEvent(string sID);
        public event ApriStrumentoEvent OnApriStrumento;
        /// <summary>
        /// Without subscribers the request from the child control is dropped.
        /// </summary>
        private void nuovoTPC_OnApriStrumento(string sID)
        {
            if (this.OnApriStrumento != null)
            {
                this.OnApriStrumento(sID);
            }
        }

        public delegate void CambiaVistaEvent(string sIDNuovaVista);
        public event CambiaVistaEvent OnCambiaVista;
        private void nuovoTPC_OnCambiaVista()
        {
            if (this.OnCambiaVista != null)
            {
                this.OnCambiaVista("SINOTTICO");
            }
        }
        #endregion

        #region Callback
        /// <summary>
        /// Each delegate matches the signature of the method of the same stem, so BeginInvoke can
        /// re-post that call with its arguments.
        /// </summary>
        private delegate void ResettaStatoCbk(Guid IDstr, COSTANTI.StatoStrumento stato);
        private delegate void ResettaDescriCbk(Guid IDstr, string sDescri, bool bIO);
        private delegate void StatoCbk(string sIDStrumento, COSTANTI.StatoStrumento stato);
        private delegate void StatiCbk(string sIDStrumento, Hashtable stati, string sTipo);
        private delegate void MisureCbk(string sIDStrumento, Hashtable misure);
        private delegate void ParametriCbk(string sIDStrumento, Hashtable Para);
        private delegate void CicloCbk(string sIDStrumento, bool bInCorso);
        private delegate void AllarmeCbk(string sIDStrumento, bool bValue);
        #endregion
    }
}
