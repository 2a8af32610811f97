/*
 * Shows a floor-plan image loaded from the database, with one marker control per device placed on
 * it, and keeps those markers current from calls that may arrive on other threads. SettaPanel
 * stores the connection string, language and map id, and RicostruisciSinottico uses them to reload
 * the image, rebuild every marker and refill _ctrls, which maps device id strings to markers. The
 * update methods move themselves onto the UI thread with BeginInvoke, look the device up in _ctrls
 * and silently skip ids they do not find. Marker clicks come back here for highlighting, while
 * open-device and swap-view requests go out to the host through the two public events. SettaPanel
 * has to run before the first rebuild, and updates only reach devices present at the last rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using DBLibrary.Connessione;
using System.IO;
using AlnoTia;
using AlnoTia.Dati;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.ctrl;
using System.Collections;

namespace AlnoTia.pnl
{
    public class pnlSinottico : wt_panel
    {
        /// <summary>
        /// Raised with the id a marker passes when it asks to open its device, and only when a
        /// handler is attached.
        /// </summary>
        public delegate void ApriStrumentoEvent(string sID);
        public event ApriStrumentoEvent OnApriStrumento;
        /// <summary>
        /// Raised by the swap-view button, always with "TPC" as the new view id.
        /// </summary>
        public delegate void CambiaVistaEvent(string sIDNuovaVista);
        public event CambiaVistaEvent OnCambiaVista;

        #region Variabili Private

        /// <summary>
        /// Map whose image and devices RicostruisciSinottico loads; set only by SettaPanel.
        /// </summary>
        Guid _idmap;
        /// <summary>
        /// Null until the first selection. Markers are compared by Name, so selecting the marker
        /// that is already highlighted does nothing.
        /// </summary>
        private wt_SynopticCtrl _currentHighLightStrum = null;
        /// <summary>
        /// AutoSize makes the picture take the image's size, and markers are its children, so
        /// marker locations are in image pixels.
        /// </summary>
        private PictureBox wt_PlanimetriaPreview;
        /// <summary>
        /// Copy of the DEVICE table from the last successful rebuild, disposed and replaced on each
        /// rebuild.
        /// </summary>
        private DataTable _dtStrumentiSinottico;
        private DataTable _dtStrumentiAllarme;
        private string _sLingua = "IT";

        //Gestisce la validità del pannello
        private string _sConn = string.Empty;

        //Tabella degli oggetti sul sinottico
        private Hashtable _ctrls = new Hashtable();

        #endregion Variabili Private

        #region Costruttori
        /// <summary>
        /// The picture box is created here instead of in InitializeComponent and handed to pnlWork
        /// through AddCtrl. Its initial size is replaced as soon as an image is assigned.
        /// </summary>
        public pnlSinottico()
        {
            InitializeComponent();
            this.pnlWork.BackColor = Color.FromArgb(107, 116, 121);
            this.wt_PlanimetriaPreview = new PictureBox();
            this.wt_PlanimetriaPreview.BackColor = Color.Transparent;
            this.wt_PlanimetriaPreview.Margin = new Padding(0);
            this.wt_PlanimetriaPreview.Padding = new Padding(0);
            this.wt_PlanimetriaPreview.Location = new Point(0, 0);
            this.wt_PlanimetriaPreview.Name = "wt_PlanimetriaPreview";
            this.wt_PlanimetriaPreview.Size = new System.Drawing.Size(512, 274);
            this.wt_PlanimetriaPreview.SizeMode = PictureBoxSizeMode.AutoSize;
            this.wt_PlanimetriaPreview.Text = "pictureBox1";
            this.pnlWork.AddCtrl(this.wt_PlanimetriaPreview);
        }
        #endregion Costruttori

        #region Proprietà
        /// <summary>
        /// Number of markers built by the last rebuild; 0 before any rebuild or when the map had no
        /// image.
        /// </summary>
        public int CountElement
        {
            get
            {
                return this._ctrls.Count;

            }
        }
        #endregion Proprietà

        #region Public Methods
        /// <summary>
        /// Setta i valori del pannello dall'esterno
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public bool SettaPanel(DBConnection conn, string sLingua, Guid idmap)
        {
            bool bRet = false;

            try
            {
                // conn has to be a WTConnection. Any other type throws here, the catch swallows
                // it, and the language and map id keep their old values. Only the connection
                // string is kept, because each rebuild opens its own connection.
                this._sConn = ((WTConnection)conn).connectionString;
                this._sLingua = sLingua;
                this._idmap = idmap;
                wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlSinottico_caption", "Sinottico");
                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        public void RicostruisciSinottico()
        {
            DBConnection conn = null;
            // Layout stays suspended while markers are removed and added, and the finally block
            // always resumes it, even when loading fails.
            this.pnlWork.SuspendLayout();
            try
            {
                // Old markers are detached from the picture and disposed, and _ctrls is emptied,
                // before any new key is added. Hashtable.Add would throw if an old key were still
                // present.
                System.Collections.IDictionaryEnumerator de = this._ctrls.GetEnumerator();
                while (de.MoveNext())
                {
                    wt_SynopticCtrl ctrl = de.Value as wt_SynopticCtrl;
                    if (this.wt_PlanimetriaPreview.Contains(ctrl))
                        this.wt_PlanimetriaPreview.Controls.Remove(ctrl);
                    ctrl.Dispose();
                }
                this._ctrls.Clear();
                this._currentHighLightStrum = null;

                if (this._dtStrumentiSinottico != null)
                {
                    this._dtStrumentiSinottico.Dispose();
                    this._dtStrumentiSinottico = null;
                }
                if (this._dtStrumentiAllarme != null)
                {
                    this._dtStrumentiAllarme.Dispose();
                    this._dtStrumentiAllarme = null;
                }

                conn = new DBConnection(this._sConn);
                DataSet dsMappa = new DBLibrary.Dati.dtMaps(conn).Load(this._idmap, true, this._sLingua);
                // Markers are rebuilt only when there is a MAP row with a non-null MAPIMAGE.
                // Otherwise _ctrls stays empty and the previous image stays on screen.
                if (dsMappa != null && dsMappa.Tables["MAP"].Rows.Count > 0 && !DBNull.Value.Equals(dsMappa.Tables["MAP"].Rows[0]["MAPIMAGE"]))
                {
                    // The stream is not disposed because Image.FromStream needs it to stay open
                    // for as long as the image is in use.
                    MemoryStream ms = new MemoryStream((byte[])dsMappa.Tables["MAP"].Rows[0]["MAPIMAGE"]);
                    Image oldImage = this.wt_PlanimetriaPreview.Image;
                    this.wt_PlanimetriaPreview.Image = Image.FromStream(ms);
                    if (oldImage != null)
                        oldImage.Dispose();
                    // Called after the image is assigned, when the picture box has already taken
                    // the image's size.
                    this.pnlWork.Resizing();

                    foreach (DataRow drS in dsMappa.Tables["DEVICE"].Rows)
                    {
                        // Gets the measures for this device: MISURE_TPC rows with the same
                        // TPC_ROW_ID, sorted by MIS_POS. The id is quoted as text, so an id of 42
                        // gives the filter "TPC_ROW_ID = '42'".
                        DataRow[] drMisure = dsMappa.Tables["MISURE_TPC"].Select("TPC_ROW_ID = '" + drS["TPC_ROW_ID"].ToString() + "'", "MIS_POS");
                        AddCtrlSynoptic(drS, drMisure);
                    }
                    this._dtStrumentiSinottico = dsMappa.Tables["DEVICE"].Copy();
                    // Clone copies only the schema, so this table starts with DEVICE's columns and
                    // no rows.
                    this._dtStrumentiAllarme = dsMappa.Tables["DEVICE"].Clone();
                }
            }
            catch
            {
            }
            finally
            {
                // The connection is closed and disposed whether the load succeeded or threw.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
                this.pnlWork.ResumeLayout();
            }
        }
        public void RicostruisciSinottico(Guid IDstr)
        {
        }
        /// <summary>
        /// Necessario per il settaggio delle descrizioni agli oggetti nel pannello
        /// </summary>
        /// <param name="IDstr"></param>
        /// <param name="sDescri"></param>
        /// <param name="bIO"></param>
        public void ResettaDescri(Guid IDstr, string sDescri, bool bIO)
        {
            // If called from a non-UI thread, the same call is queued on the UI thread and this
            // one returns at once, so the caller does not wait. The other update methods below
            // follow the same pattern.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ResettaDescriCbk(this.ResettaDescri), new object[] { IDstr, sDescri, bIO });
                return;
            }

            // Ids with no marker are ignored. bIO is accepted but never read here.
            if (this._ctrls.ContainsKey(IDstr.ToString()))
            {
                object ctrl = this._ctrls[IDstr.ToString()];
                if (ctrl != null)
                    (ctrl as wt_SynopticCtrl).Nome = sDescri;
            }
        }

        /// <summary>
        /// Runs on the calling thread without marshalling. It returns false both for an unknown
        /// device and when the marker throws.
        /// </summary>
        public bool NoneMeasure(Guid IDStr)
        {
            bool bRet = false;
            try
            {
                if (this._ctrls.ContainsKey(IDStr.ToString()))
                    bRet = (this._ctrls[IDStr.ToString()] as wt_SynopticCtrl).NoneMeasure();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Same lookup rules as NoneMeasure, passing IDVar on to the marker.
        /// </summary>
        public bool ExistMeasure(Guid IDStr, Guid IDVar)
        {
            bool bRet = false;
            try
            {
                if (this._ctrls.ContainsKey(IDStr.ToString()))
                    bRet = (this._ctrls[IDStr.ToString()] as wt_SynopticCtrl).ExistMeasure(IDVar);
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Estare lo stato negli oggetti in base alla liste presente nei panelli
        /// </summary>
        /// <param name="strumenti"></param>
        /// <param name="bMonitoraggio"></param>
        public void ResettaStati(Hashtable strumenti, bool bMonitoraggio, bool bLocal)
        {
            // There is no InvokeRequired check here, so the caller has to already be on the UI
            // thread.
            System.Collections.IDictionaryEnumerator de = strumenti.GetEnumerator();
            while (de.MoveNext())
            {
                if (this._ctrls.ContainsKey(de.Key.ToString()))
                {
                    object ctrl = this._ctrls[de.Key.ToString()];
                    MDIMainForm.Strumento str = (MDIMainForm.Strumento)de.Value;
                    // Only devices whose Locale matches bLocal change. For example, bLocal true
                    // leaves every remote device untouched.
                    if ((str.Locale && bLocal) || (!str.Locale && !bLocal))
                    {
                        // Outside monitoring a marker goes to None and its measures are cleared.
                        // During monitoring its state follows ISAbilitato.
                        if (!bMonitoraggio)
                        {
                            (ctrl as wt_SynopticCtrl).Stato = COSTANTI.StatoStrumento.None;
                            (ctrl as wt_SynopticCtrl).ResettaMisure();
                        }
                        else
                        {
                            if (!str.ISAbilitato)
                                (ctrl as wt_SynopticCtrl).Stato = COSTANTI.StatoStrumento.Disabilitato;
                            else
                                (ctrl as wt_SynopticCtrl).Stato = COSTANTI.StatoStrumento.Abilitato;
                        }
                    }
                }
            }
        }

        public void Misure(string sIDStrumento, Hashtable misure)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new MisureCbk(this.Misure), new object[] { sIDStrumento, misure });
                return;
            }
            if (this._ctrls.ContainsKey(sIDStrumento))
            {
                object ctrl = this._ctrls[sIDStrumento];
                if (ctrl != null)
                   (ctrl as wt_SynopticCtrl).Misure = misure;
            }
        }

        public void Parametri(string sIDStrumento, Hashtable Para)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new ParametriCbk(this.Parametri), new object[] { sIDStrumento, Para });
                return;
            }
            if (this._ctrls.ContainsKey(sIDStrumento))
            {
                object ctrl = this._ctrls[sIDStrumento];
                if (ctrl != null)
                    (ctrl as wt_SynopticCtrl).Parametri = Para;
            }
        }

        public void Stato(string sIDStrumento, COSTANTI.StatoStrumento stato)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new StatoCbk(this.Stato), new object[] { sIDStrumento, stato });
                return;
            }
            if (this._ctrls.ContainsKey(sIDStrumento))
            {
                object ctrl = this._ctrls[sIDStrumento];
                if (ctrl != null)
                    (ctrl as wt_SynopticCtrl).Stato = stato;
            }
        }

        /// <summary>
        /// Necessario per il settaggio dello stato aggiornamento/acquisizione manuale
        /// </summary>
        /// <param name="IDstr"></param>
        /// <param name="stato"></param>
        public void ResettaStato(Guid IDstr, COSTANTI.StatoStrumento stato)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new ResettaStatoCbk(this.ResettaStato), new object[] { IDstr, stato });
                return;
            }

            if (this._ctrls.ContainsKey(IDstr.ToString()))
            {
                object ctrl = this._ctrls[IDstr.ToString()];
                if (ctrl != null)
                {
                    // A marker may always move to Disabilitato, but it moves to Abilitato only
                    // from Disabilitato. Any other request is ignored; for example, a marker in
                    // None that receives Abilitato keeps None.
                    if ((((wt_SynopticCtrl)ctrl).Stato == COSTANTI.StatoStrumento.Disabilitato && stato == COSTANTI.StatoStrumento.Abilitato) ||
                        (stato == COSTANTI.StatoStrumento.Disabilitato))
                    {
                        (ctrl as wt_SynopticCtrl).Stato = stato;
                    }
                }
            }
        }

        public void Ciclo(string sIDStrumento, bool bInCorso)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new CicloCbk(this.Ciclo), new object[] { sIDStrumento, bInCorso });
                return;
            }
            if (this._ctrls.ContainsKey(sIDStrumento))
            {
                object ctrl = this._ctrls[sIDStrumento];
                if (ctrl != null)
                    (ctrl as wt_SynopticCtrl).CicloInCorso = bInCorso;
            }
        }

        #endregion Public Methods

        #region Eventi

        private void wt_btnSwapView_Click(object sender, EventArgs e)
        {
            // Clicking the swap-view picture asks the host to switch to the "TPC" view.
            Sinottico_OnCambiaVista();
        }
        #endregion Eventi

        #region Delegate

        /// <summary>
        /// I delegate sono stati creati per risolvere le chiamate asincrone lanciate dal client
        /// </summary>
        /// <param name="IDstr"></param>
        /// <param name="sDescri"></param>
        private delegate void ResettaDescriCbk(Guid IDstr, string sDescri, bool bIO);
        /// <summary>
        /// Each delegate matches the signature of the method it re-queues with BeginInvoke.
        /// </summary>
        private delegate void StatoCbk(string sIDStrumento, COSTANTI.StatoStrumento stato);
        private delegate void ResettaStatoCbk(Guid IDstr, COSTANTI.StatoStrumento stato);
        private delegate void MisureCbk(string sIDStrumento, Hashtable misure);
        private delegate void ParametriCbk(string sIDStrumento, Hashtable Para);
        private delegate void CicloCbk(string sIDStrumento, bool bInCorso);
        #endregion Delegate

        #region Private Methods
        private void AddCtrlSynoptic(DataRow newRow, DataRow[] mis)
        {
            wt_SynopticCtrl ctrlSinottico = new wt_SynopticCtrl();
            // Handlers are attached before the marker is shown, so its first selection or open
            // request already reaches this panel.
            ctrlSinottico.OnSelection += new wt_SynopticCtrl.Selection(CtrlSynoptic_OnSelection);
            ctrlSinottico.OnApriStrumento += new wt_SynopticCtrl.ApriStrumentoEvent(CtrlSynoptyc_OnApriStrumento);
            // Position comes from TOP_LOCATION and LEFT_LOCATION. If either is null, the marker
            // goes to (0,0). The marker's own Location takes the point as (top, left).
            if (!DBNull.Value.Equals(newRow["TOP_LOCATION"]) && !DBNull.Value.Equals(newRow["LEFT_LOCATION"]))
                ctrlSinottico.Location = new Point(Convert.ToInt32(newRow["TOP_LOCATION"]), Convert.ToInt32(newRow["LEFT_LOCATION"]));
            else
                ctrlSinottico.Location = new Point(Convert.ToInt32(0), Convert.ToInt32(0));
            // Because the marker is a child of the picture, its location is measured from the
            // image's top-left corner and it scrolls with the image.
            this.wt_PlanimetriaPreview.Controls.Add(ctrlSinottico);
            ctrlSinottico.Name = newRow["IDDISPOSITIVO"].ToString();
            ctrlSinottico.Nome = newRow["DESCRI"].ToString();
            ctrlSinottico.Path = newRow["DispPath"].ToString();
            ctrlSinottico.Stato = COSTANTI.StatoStrumento.None;
            // The marker receives the measure rows already sorted by MIS_POS.
            ctrlSinottico.SettaMisure(mis);

            // A repeated IDDISPOSITIVO makes Add throw after the marker is already on the picture.
            // That ends the rebuild loop, and the earlier markers stay in place.
            this._ctrls.Add(newRow["IDDISPOSITIVO"].ToString(), ctrlSinottico);
        }
        /// <summary>
        /// Clears the previous highlight, then selects and focuses the new marker and realigns
        /// pnlWork's scroll bars. The marker is fetched again from _ctrls by Name, so a marker
        /// missing from the table is never highlighted.
        /// </summary>
        private void HighLightCtrlSynoptic(wt_SynopticCtrl c)
        {
            if (this._currentHighLightStrum == null || this._currentHighLightStrum.Name != c.Name)
            {
                if (this._currentHighLightStrum != null)
                    this._currentHighLightStrum.Selected = false;

                if (this._ctrls.ContainsKey(c.Name))
                {
                    this._currentHighLightStrum = this._ctrls[c.Name] as wt_SynopticCtrl;
                    this._currentHighLightStrum.Selected = true;
                    this._currentHighLightStrum.Focus();

                    pnlWork.AlignScrollBarValue();
                }
            }
        }
        #endregion Private Methods

        #region Metodi per la gestione degli eventi

        private void CtrlSynoptyc_OnApriStrumento(string sID)
        {
            Sinottico_OnApriStrumento(sID);
        }

        /// <summary>
        /// Any exception raised while highlighting is caught and dropped here.
        /// </summary>
        private void CtrlSynoptic_OnSelection(wt_SynopticCtrl c)
        {
            try
            {
                HighLightCtrlSynoptic(c);
            }
            catch
            {}
        }

        private void Sinottico_OnApriStrumento(string sID)
        {
            // Passes the marker's id to the host unchanged.
            if (OnApriStrumento != null)
                OnApriStrumento(sID);
        }

        private void Sinottico_OnCambiaVista()
        {
            if (OnCambiaVista != null)
                OnCambiaVista("TPC");
        }
        #endregion Metodi per la gestione degli eventi

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container and then the control tree. In Windows Forms this also
        /// disposes child controls such as the picture and its markers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a caption strip docked on top with the label and a swap button
        /// anchored top-right, pnlWork filling the remaining space, and a grid panel with a 3-pixel
        /// separator docked right, both hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlSinottico));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_btnSwapView = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new pnlWithScroll();
            this.pnlGridStrumenti = new System.Windows.Forms.Panel();
            this.grdStrumenti = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlSeparator = new System.Windows.Forms.Panel();
            this.pnlCaption.SuspendLayout();
            this.pnlGridStrumenti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdStrumenti)).BeginInit();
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
            this.wt_btnSwapView.TabIndex = 2;
            this.wt_btnSwapView.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_btnSwapView.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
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
            this.wt_lblCaption.Text = "Sinottico";
            // 
            // pnlWork
            // 
            this.pnlWork.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            this.pnlWork.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlWork.CtrlMargin = new System.Windows.Forms.Padding(0);
            this.pnlWork.CtrlPadding = new System.Windows.Forms.Padding(0);
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 60);
            this.pnlWork.Margin = new System.Windows.Forms.Padding(0);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.ParentlMargin = new System.Windows.Forms.Padding(0);
            this.pnlWork.ParentPadding = new System.Windows.Forms.Padding(0);
            this.pnlWork.Size = new System.Drawing.Size(610, 367);
            this.pnlWork.TabIndex = 2;
            // 
            // pnlGridStrumenti
            // 
            this.pnlGridStrumenti.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGridStrumenti.Controls.Add(this.grdStrumenti);
            this.pnlGridStrumenti.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlGridStrumenti.Location = new System.Drawing.Point(613, 60);
            this.pnlGridStrumenti.Name = "pnlGridStrumenti";
            this.pnlGridStrumenti.Size = new System.Drawing.Size(142, 367);
            this.pnlGridStrumenti.TabIndex = 78;
            this.pnlGridStrumenti.Visible = false;
            // 
            // grdStrumenti
            // 
            this.grdStrumenti.Cursor = System.Windows.Forms.Cursors.Default;
            appearance2.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance2.BackColorDisabled = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance2.BackColorDisabled2 = System.Drawing.Color.FromArgb(173, 182, 187);
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.grdStrumenti.DisplayLayout.Appearance = appearance2;
            this.grdStrumenti.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdStrumenti.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdStrumenti.DisplayLayout.Override.BorderStyleCardArea = Infragistics.Win.UIElementBorderStyle.None;
            this.grdStrumenti.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            this.grdStrumenti.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.grdStrumenti.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.grdStrumenti.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdStrumenti.DisplayLayout.RowConnectorColor = System.Drawing.Color.White;
            this.grdStrumenti.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            appearance3.Cursor = System.Windows.Forms.Cursors.Hand;
            scrollBarLook1.Appearance = appearance3;
            appearance4.BorderColor = System.Drawing.Color.Transparent;
            appearance4.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearance = appearance4;
            appearance5.BorderColor = System.Drawing.Color.Transparent;
            appearance5.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance5.ImageBackground")));
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Transparent;
            appearance6.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance6.ImageBackground")));
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ButtonAppearanceVertical = appearance6;
            scrollBarLook1.ScrollBarArrowStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarArrowStyle.BothAtLeftTop;
            appearance7.BorderColor = System.Drawing.Color.Black;
            appearance7.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance7.ImageBackground")));
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceHorizontal = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Black;
            appearance8.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance8.ImageBackground")));
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.ThumbAppearanceVertical = appearance8;
            appearance9.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance9.ImageBackground")));
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceHorizontal = appearance9;
            appearance10.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance10.ImageBackground")));
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            scrollBarLook1.TrackAppearanceVertical = appearance10;
            this.grdStrumenti.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.grdStrumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdStrumenti.Location = new System.Drawing.Point(0, 0);
            this.grdStrumenti.Name = "grdStrumenti";
            this.grdStrumenti.Size = new System.Drawing.Size(140, 365);
            this.grdStrumenti.TabIndex = 21;
            this.grdStrumenti.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdStrumenti.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // pnlSeparator
            // 
            this.pnlSeparator.BackColor = System.Drawing.Color.FromArgb(107, 116, 121);
            this.pnlSeparator.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSeparator.Location = new System.Drawing.Point(610, 60);
            this.pnlSeparator.Name = "pnlSeparator";
            this.pnlSeparator.Size = new System.Drawing.Size(3, 367);
            this.pnlSeparator.TabIndex = 79;
            this.pnlSeparator.Visible = false;
            // 
            // pnlSinottico
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlSeparator);
            this.Controls.Add(this.pnlGridStrumenti);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlSinottico";
            this.Size = new System.Drawing.Size(755, 427);
            this.pnlCaption.ResumeLayout(false);
            this.pnlGridStrumenti.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdStrumenti)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controls created in InitializeComponent. Of these, only pnlWork, wt_lblCaption and
        /// wt_btnSwapView are used elsewhere in this class.
        /// </summary>
        private System.Windows.Forms.Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_btnSwapView;
        private System.Windows.Forms.Panel pnlGridStrumenti;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdStrumenti;
        private System.Windows.Forms.Panel pnlSeparator;

        #endregion
    }
}
