/*
 * Shows one row control for each instrument of the single configured panel. The panel is first
 * rebuilt from the database and then updated piece by piece from other threads. SettaPanel must
 * run first, because it creates the data access object and sets the language that every later load
 * uses. The full RicostruisciTPC clears the scrolling area, reads the panel id, its rows,
 * measurements and icons, and adds one wt_TPCCtrl per row, named by its device id. Every later
 * update finds that control again by this name and does nothing when it is absent. Clicks on the
 * row controls and on the swap button are passed on to the host through OnApriStrumento and
 * OnCambiaVista.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Data;
using DBLibrary.Connessione;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using AlnoTia.ctrl;
using System.Collections;
using AlnoTia.Dati;

namespace AlnoTia.pnl
{
    public class pnlTPC : wt_panel
    {
        /// <summary>
        /// Data access object created in SettaPanel; it is null until then, so the rebuild methods
        /// must not run before SettaPanel.
        /// </summary>
        private DBLibrary.Dati.dtTPC _dtTPC;
        /// <summary>
        /// Last data set loaded by the full rebuild, with the tables ROW, DET and possibly ICONE.
        /// </summary>
        private DataSet _dsTPC;
        private IContainer components;
        private Panel pnlCaption;
        private UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;
        private UltraPictureBox wt_btnSwapView;
        /// <summary>
        /// Id of the loaded panel; it stays Guid.Empty until a load finds exactly one panel row.
        /// </summary>
        private Guid _idCurrentTPC = Guid.Empty;
        /// <summary>
        /// Language passed to every load; it keeps this default until SettaPanel replaces it.
        /// </summary>
        private string _sLingua = "IT";

        public pnlTPC()
        {
            this.InitializeComponent();
        }

        public int CountElement { get { return this.pnlWork.CountCtrl; } }

        /// <summary>
        /// Returns false when no control has the instrument's name, when the control is not a
        /// wt_TPCCtrl (the as cast gives null), or when the lookup throws.
        /// </summary>
        public bool ExistMeasure(Guid IDStr, Guid IDVar)
        {
            bool bRitorno = false;
            try
            {
                wt_TPCCtrl k = this.pnlWork.GetCtrl(IDStr.ToString()) as wt_TPCCtrl;
                if (k != null)
                {
                    bRitorno = k.ExistMeasure(IDVar);
                }
            }
            catch
            {
                bRitorno = false;
            }
            return bRitorno;
        }

        /// <summary>
        /// Same lookup and fallback as ExistMeasure: an absent control or an exception gives false.
        /// </summary>
        public bool NoneMeasure(Guid IDStr)
        {
            bool bRitorno = false;
            try
            {
                wt_TPCCtrl k = this.pnlWork.GetCtrl(IDStr.ToString()) as wt_TPCCtrl;
                if (k != null)
                {
                    bRitorno = k.NoneMeasure();
                }
            }
            catch
            {
                bRitorno = false;
            }
            return bRitorno;
        }

        /// <summary>
        /// Reloads only the icons of one instrument that is already shown, leaving its measurements
        /// and state untouched.
        /// </summary>
        public void RicostruisciTPC(Guid IDstr)
        {
            Control k = this.pnlWork.GetCtrl(IDstr.ToString());
            if (k != null)
            {
                DataTable dtIcone;

                // Lets this method run before a full rebuild. If the panel query does not return
                // exactly one row, the id stays Guid.Empty and the icon load below is asked for
                // that empty id.
                if (this._idCurrentTPC == Guid.Empty)
                {
                    DataTable dt = this._dtTPC.Load(false);

                    if (dt.Rows.Count == 1)
                    {
                        this._idCurrentTPC = (Guid)dt.Rows[0]["TPC_ID"];
                    }
                }

                dtIcone = this._dtTPC.LoadIcone(this._idCurrentTPC, IDstr, this._sLingua);

                // A null table leaves the current icons as they are.
                if (dtIcone != null)
                {
                    ((wt_TPCCtrl)k).AnnullaIcone();
                    if (((wt_TPCCtrl)k).IsIO)
                    {
                        ((wt_TPCCtrl)k).SettaIcone(dtIcone.Select("TIPO ='I' or TIPO ='A'", "ORDINE_VIS, ICONAPR DESC"), 7, 3, "I");
                    }
                    else
                    {
                        ((wt_TPCCtrl)k).SettaIcone(dtIcone.Select("TIPO ='I'", "ORDINE_VIS, ICONAPR DESC"), 9, 1, "I");
                    }

                    ((wt_TPCCtrl)k).SettaIcone(dtIcone.Select("TIPO ='O'", "ORDINE_VIS, ICONAPR DESC"), 0, 9, "O");
                    ((wt_TPCCtrl)k).SettaIcone(null, 10, 1, "A");
                    ((wt_TPCCtrl)k).ResettaIcone();
                }
            }
        }

        /// <summary>
        /// Hides the work area while it is emptied and filled so the rows do not redraw one by one.
        /// An exception stops the loop and keeps the controls added so far, and the finally block
        /// shows the area again in every case.
        /// </summary>
        public void RicostruisciTPC()
        {
            this.pnlWork.Visible = false;
            try
            {
                this.pnlWork.RemoveAll();
                DataTable dt = this._dtTPC.Load(false);

                // Rows are built only when exactly one panel exists. With zero or several panels
                // the area stays empty and _idCurrentTPC keeps its previous value.
                if (dt.Rows.Count == 1)
                {
                    this._idCurrentTPC = (Guid)dt.Rows[0]["TPC_ID"];
                    this._dsTPC = this._dtTPC.Load(this._idCurrentTPC.ToString(), true, this._sLingua);
                    foreach (DataRow dr in this._dsTPC.Tables["ROW"].Rows)
                    {
                        wt_TPCCtrl cStrumento = new wt_TPCCtrl();
                        // The control name is the device id, which is the key that every later
                        // update and lookup uses.
                        cStrumento.Name = dr["IDDISPOSITIVO"].ToString();
                        cStrumento.Nome = dr["DESCRI"].ToString();
                        cStrumento.Path = dr["DispPath"].ToString();
                        cStrumento.nr = (int)dr["POS"];
                        cStrumento.IsIO = dr["Is_IO"].ToString() == "S";
                        // Measurements of this row are picked from DET by TPC_ROW_ID and ordered
                        // by MIS_POS.
                        cStrumento.SettaMisure(this._dsTPC.Tables["DET"].Select("TPC_ROW_ID = '" + dr["TPC_ROW_ID"].ToString() + "'", "MIS_POS"));

                        // Only the text S marks a running cycle; DBNull or any other value means
                        // no cycle.
                        if (dr["AVVIATO"] != DBNull.Value && dr["AVVIATO"].ToString() == "S")
                        {
                            cStrumento.CicloInCorso = true;
                        }
                        else
                        {
                            cStrumento.CicloInCorso = false;
                        }

                        // Icons are optional: without an ICONE table only the A call below is
                        // made.
                        if (this._dsTPC.Tables.Contains("ICONE"))
                        {
                            if (cStrumento.IsIO)
                            {
                                // In this branch IsIO is true, so the arguments work out to 9 - 2
                                // = 7 and 1 + 2 = 3. In the else branch they stay 9 and 1.
                                cStrumento.SettaIcone(this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + dr["TPC_ROW_ID"].ToString() + "' AND (TIPO ='I' or TIPO ='A')",
                                    "ORDINE_VIS, ICONAPR DESC"), 9 - (cStrumento.IsIO ? 2 : 0), 1 + (cStrumento.IsIO ? 2 : 0), "I");
                            }
                            else
                            {
                                cStrumento.SettaIcone(this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + dr["TPC_ROW_ID"].ToString() + "' AND TIPO ='I'",
                                    "ORDINE_VIS, ICONAPR DESC"), 9 - (cStrumento.IsIO ? 2 : 0), 1 + (cStrumento.IsIO ? 2 : 0), "I");
                            }

                            cStrumento.SettaIcone(this._dsTPC.Tables["ICONE"].Select("TPC_ROW_ID = '" + dr["TPC_ROW_ID"].ToString() + "' AND TIPO ='O'",
                                "ORDINE_VIS, ICONAPR DESC"), 0, 9, "O");

                        }

                        // Made for every row, with or without an ICONE table.
                        cStrumento.SettaIcone(null, 10, 1, "A");

                        // Each row's open request is forwarded through this panel's own
                        // OnApriStrumento event.
                        cStrumento.OnApriStrumento += new wt_TPCCtrl.ApriStrumentoEvent(this.nuovoTPC_OnApriStrumento);
                        this.pnlWork.AddCtrl(cStrumento);
                    }
                }
            }
            catch { }
            finally
            {
                this.pnlWork.Visible = true;
            }
        }

        /// <summary>
        /// Must be called before any rebuild. It replaces the designer caption with the resource
        /// text pnlTPC_Caption, falling back to Total Panel Control.
        /// </summary>
        public bool SettaPanel(DBConnection conn, string sLingua)
        {
            bool bRitorno = false;
            try
            {
                this._dtTPC = new DBLibrary.Dati.dtTPC(conn);
                this._sLingua = sLingua;
                this.wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlTPC_Caption", "Total Panel Control");
                bRitorno = true;
            }
            catch
            {
                bRitorno = false;
            }
            return bRitorno;
        }

        /// <summary>
        /// Runs on the calling thread, unlike the single-instrument updates below. It touches only
        /// instruments whose Locale flag equals bLocal. Outside monitoring their state,
        /// measurements and icons are cleared; in monitoring the state follows ISAbilitato.
        /// </summary>
        public void ResettaStati(Hashtable strumenti, bool bMonitoraggio, bool bLocal)
        {
            IDictionaryEnumerator strumentiEnu = strumenti.GetEnumerator();
            while (strumentiEnu.MoveNext())
            {
                Control k = this.pnlWork.GetCtrl(strumentiEnu.Key.ToString());
                if (k != null)
                {
                    MDIMainForm.Strumento strumento = (MDIMainForm.Strumento)strumentiEnu.Value;
                    // Equivalent to strumento.Locale == bLocal.
                    if ((strumento.Locale && bLocal) || (!strumento.Locale && !bLocal))
                    {
                        if (!bMonitoraggio)
                        {
                            ((wt_TPCCtrl)k).Stato = COSTANTI.StatoStrumento.None;
                            ((wt_TPCCtrl)k).ResettaMisure();
                            ((wt_TPCCtrl)k).ResettaIcone();
                        }
                        else if (strumento.ISAbilitato == false)
                        {
                            ((wt_TPCCtrl)k).Stato = COSTANTI.StatoStrumento.Disabilitato;
                        }
                        else
                        {
                            ((wt_TPCCtrl)k).Stato = COSTANTI.StatoStrumento.Abilitato;
                        }
                    }
                }
            }
        }

        private delegate void ResettaStatoCbk(Guid IDstr, COSTANTI.StatoStrumento stato);
        /// <summary>
        /// Accepts only two transitions: any state to Disabilitato, and Disabilitato to Abilitato.
        /// For example, a control in None that receives Abilitato is left unchanged.
        /// </summary>
        public void ResettaStato(Guid IDstr, COSTANTI.StatoStrumento stato)
        {
            // Off the UI thread the call is queued with BeginInvoke and returns at once. The same
            // method then runs again on the UI thread and takes the else branch.
            if (this.InvokeRequired)
            {
                ResettaStatoCbk d = new ResettaStatoCbk(ResettaStato);
                this.BeginInvoke(d, new object[] { IDstr, stato });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(IDstr.ToString());
                if (k != null)
                {
                    if ((((wt_TPCCtrl)k).Stato == COSTANTI.StatoStrumento.Disabilitato &&
                        stato == COSTANTI.StatoStrumento.Abilitato) || stato == COSTANTI.StatoStrumento.Disabilitato)
                    {
                        ((wt_TPCCtrl)k).Stato = stato;
                    }
                }
            }
        }

        private delegate void ResettaDescriCbk(Guid IDstr, string sDescri, bool bIO);
        /// <summary>
        /// Updates the name and the IO flag only; icons are not rebuilt for a changed IO flag.
        /// </summary>
        public void ResettaDescri(Guid IDstr, string sDescri, bool bIO)
        {
            if (this.InvokeRequired)
            {
                ResettaDescriCbk d = new ResettaDescriCbk(ResettaDescri);
                this.BeginInvoke(d, new object[] { IDstr, sDescri, bIO });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(IDstr.ToString());
                if (k != null)
                {
                    ((wt_TPCCtrl)k).Nome = sDescri;
                    ((wt_TPCCtrl)k).IsIO = bIO;
                }
            }
        }

        private delegate void StatoCbk(string sIDStrumento, COSTANTI.StatoStrumento stato);
        /// <summary>
        /// Sets the state with no transition rule, unlike ResettaStato.
        /// </summary>
        public void Stato(string sIDStrumento, COSTANTI.StatoStrumento stato)
        {
            if (this.InvokeRequired)
            {
                StatoCbk d = new StatoCbk(Stato);
                this.BeginInvoke(d, new object[] { sIDStrumento, stato });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    ((wt_TPCCtrl)k).Stato = stato;
                }
            }
        }

        private delegate void StatiCbk(string sIDStrumento, Hashtable stati, string sTipo);
        public void Stati(string sIDStrumento, Hashtable stati, string sTipo)
        {
            if (this.InvokeRequired)
            {
                StatiCbk d = new StatiCbk(Stati);
                this.BeginInvoke(d, new object[] { sIDStrumento, stati, sTipo });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    if (sTipo == "I")
                    {
                        ((wt_TPCCtrl)k).Ingressi = stati;
                    }
                    else if (sTipo == "O")
                    {
                        ((wt_TPCCtrl)k).Uscite = stati;
                    }
                    else if (sTipo == "A")
                    {
                        ((wt_TPCCtrl)k).IngressiAllarme = stati;
                    }
                }
            }
        }

        private delegate void MisureCbk(string sIDStrumento, Hashtable misure);
        public void Misure(string sIDStrumento, Hashtable misure)
        {
            if (this.InvokeRequired)
            {
                MisureCbk d = new MisureCbk(Misure);
                this.BeginInvoke(d, new object[] { sIDStrumento, misure });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    ((wt_TPCCtrl)k).Misure = misure;
                }
            }
        }

        private delegate void ParametriCbk(string sIDStrumento, Hashtable Para);
        public void Parametri(string sIDStrumento, Hashtable Para)
        {
            if (this.InvokeRequired)
            {
                ParametriCbk d = new ParametriCbk(Parametri);
                this.BeginInvoke(d, new object[] { sIDStrumento, Para });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    ((wt_TPCCtrl)k).Parametri = Para;
                }
            }
        }

        private delegate void CicloCbk(string sIDStrumento, bool bInCorso);
        /// <summary>
        /// Assigns only on a real change, so the setter runs just when the cycle flag differs.
        /// </summary>
        public void Ciclo(string sIDStrumento, bool bInCorso)
        {
            if (this.InvokeRequired)
            {
                CicloCbk d = new CicloCbk(Ciclo);
                this.BeginInvoke(d, new object[] { sIDStrumento, bInCorso });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    if (((wt_TPCCtrl)k).CicloInCorso != bInCorso)
                    {
                        ((wt_TPCCtrl)k).CicloInCorso = bInCorso;
                    }
                }
            }
        }

        private delegate void AllarmeCbk(string sIDStrumento, bool bValue);
        public void Allarme(string sIDStrumento, bool bValue)
        {
            if (this.InvokeRequired)
            {
                AllarmeCbk d = new AllarmeCbk(Allarme);
                this.BeginInvoke(d, new object[] { sIDStrumento, bValue });
            }
            else
            {
                Control k = this.pnlWork.GetCtrl(sIDStrumento);
                if (k != null)
                {
                    ((wt_TPCCtrl)k).Allarme = bValue;
                }
            }

        }

        /// <summary>
        /// Shows or hides the button that switches to the overview diagram; the designer creates it
        /// hidden.
        /// </summary>
        public bool Sinottico { get { return this.wt_btnSwapView.Visible; } set { this.wt_btnSwapView.Visible = value; } }

        private void wt_btnSwapView_Click(object sender, EventArgs e)
        {
            nuovoTPC_OnCambiaVista();
        }

        /// <summary>
        /// Raised with the device id of the row control that asked to be opened.
        /// </summary>
        public delegate void ApriStrumentoEvent(string sID);
        public event ApriStrumentoEvent OnApriStrumento;
        private void nuovoTPC_OnApriStrumento(string sID)
        {
            if (this.OnApriStrumento != null)
            {
                OnApriStrumento(sID);
            }
        }

        /// <summary>
        /// This panel always raises it with the view name SINOTTICO.
        /// </summary>
        public delegate void CambiaVistaEvent(string sIDNuovaVista);
        public event CambiaVistaEvent OnCambiaVista;
        private void nuovoTPC_OnCambiaVista()
        {
            if (this.OnCambiaVista != null)
            {
                OnCambiaVista("SINOTTICO");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlCaption is added after pnlWork, so it is docked first at the top and pnlWork fills
        /// the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlTPC));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_btnSwapView = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new pnlWithScroll();
            this.pnlCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(39, 48, 53);
            this.pnlCaption.Controls.Add(this.wt_btnSwapView);
            this.pnlCaption.Controls.Add(this.wt_lblCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(755, 60);
            this.pnlCaption.TabIndex = 1;
            // 
            // wt_btnSwapView
            // 
            this.wt_btnSwapView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_btnSwapView.BackColor = System.Drawing.Color.Transparent;
            this.wt_btnSwapView.BorderShadowColor = System.Drawing.Color.Empty;
            this.wt_btnSwapView.Image = resources.GetObject("wt_btnSwapView.Image");
            this.wt_btnSwapView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wt_btnSwapView.Location = new System.Drawing.Point(684, 4);
            this.wt_btnSwapView.Name = "wt_btnSwapView";
            this.wt_btnSwapView.Size = new System.Drawing.Size(68, 51);
            this.wt_btnSwapView.TabIndex = 3;
            this.wt_btnSwapView.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnSwapView.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnSwapView.Visible = false;
            this.wt_btnSwapView.Click += new System.EventHandler(this.wt_btnSwapView_Click);
            // 
            // wt_lblCaption
            // 
            appearance1.FontData.SizeInPoints = 10F;
            appearance1.ForeColor = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance1.TextVAlignAsString = "Bottom";
            this.wt_lblCaption.Appearance = appearance1;
            this.wt_lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblCaption.Location = new System.Drawing.Point(12, 32);
            this.wt_lblCaption.Name = "wt_lblCaption";
            this.wt_lblCaption.Size = new System.Drawing.Size(340, 23);
            this.wt_lblCaption.TabIndex = 0;
            this.wt_lblCaption.Text = "Total Panel Control";
            // 
            // pnlWork
            // 
            this.pnlWork.CtrlMargin = new System.Windows.Forms.Padding(3);
            this.pnlWork.CtrlPadding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 60);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.ParentlMargin = new System.Windows.Forms.Padding(3);
            this.pnlWork.ParentPadding = new System.Windows.Forms.Padding(0);
            this.pnlWork.Size = new System.Drawing.Size(755, 367);
            this.pnlWork.TabIndex = 2;
            // 
            // pnlTPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlTPC";
            this.Size = new System.Drawing.Size(755, 427);
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
