/*
 * Builds a scrollable list with one device control per row of a memory-card table, and relays each
 * control's open-instrument request to whoever listens on this panel. SettaPanel must run before
 * RicostruisciTPC, since it creates the table object the rebuild loads from and sets the localized
 * caption.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary.Dati;

namespace AlnoTia.pnl
{
    public class pnlSDCard_TPC : UserControl
    {
        /// <summary>
        /// Null until SettaPanel creates it from the connection.
        /// </summary>
        private dtSDCardTPC _dtTPC;

        private Guid _idCurrentTPC = Guid.Empty;

        private bool _bOnlyDatalogger = false;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlCaption;
        private Infragistics.Win.Misc.UltraLabel wt_lblCaption;
        private pnlWithScroll pnlWork;

        public pnlSDCard_TPC()
        {
            InitializeComponent();
        }

        public bool OnlyDatalogger
        {
            get { return _bOnlyDatalogger; }
            set { _bOnlyDatalogger = value; }
        }

        /// <summary>
        /// Reloads the table on every call and adds one control per row, named by that row's
        /// IDDISPOSITIVO value.
        /// </summary>
        public void RicostruisciTPC()
        {
            pnlWork.RemoveAll();

            AlnoTia.ctrl.wt_SDTPCCtrl ucCtrl = null;

            foreach (DataRow oRow in _dtTPC.Load().Rows)
            {
                ucCtrl = new ctrl.wt_SDTPCCtrl();
                ucCtrl.SettaPanel();
                ucCtrl.Name = oRow["IDDISPOSITIVO"].ToString();
                ucCtrl.Nome = oRow["DESCRI"].ToString();
                ucCtrl.SerialNr = oRow["SERIAL_NR"].ToString();

                // A date column holding something other than a DateTime, such as DBNull, throws on
                // the cast. A warning then names the device, for example "Probe (S.N 123)", and
                // the device is still listed, keeping only the dates set before the failing cast.
                try
                {
                    if (OnlyDatalogger)
                    {
                        ucCtrl.DateInit = (DateTime)oRow["DATA_PRIMO"];
                        ucCtrl.DateEnd = (DateTime)oRow["DATA_ULTIMO"];                        
                    }
                    else
                    {
                        ucCtrl.DateInit = (DateTime)oRow["DATA_PRIMO"];
                        ucCtrl.DateEnd = (DateTime)oRow["DATA_ULTIMO"];
                    }
                }
                catch
                {
                    MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString
                    ("wt_SD_TPC", "ATTENZIONE: ci sono errori nei dati dello strumento {0}. Si prega di verificare."),
                    oRow["DESCRI"].ToString() + " (S.N " + oRow["SERIAL_NR"].ToString() + ")"), string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Each child's request is routed through nuovoTPC_OnApriStrumento to this panel's
                // own event.
                ucCtrl.OnApriStrumento += new ctrl.wt_SDTPCCtrl.ApriStrumentoEvent(nuovoTPC_OnApriStrumento);
                pnlWork.AddCtrl(ucCtrl);
            }

        }

        public bool SettaPanel(DBConnection conn, string sLingua)
        {
            bool bRet = false;

            try
            {
                _dtTPC = new dtSDCardTPC(conn);

                _sLingua = sLingua;

                wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlSDTPC_Caption", "SDC Control");

                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        private string _sLingua = "IT";

        public delegate void ApriStrumentoEvent(string sID);
        public event ApriStrumentoEvent OnApriStrumento;

        private void nuovoTPC_OnApriStrumento(string sID)
        {
            // The check keeps the forward from throwing when nobody has subscribed.
            if (OnApriStrumento != null)
            {
                OnApriStrumento(sID);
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
        /// pnlWork is added before pnlCaption, so the caption docks first across the top 60 pixels
        /// and pnlWork fills the space left below it.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.wt_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pnlWork = new pnlWithScroll();
            this.pnlCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCaption
            // 
            this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(39, 48, 53);
            this.pnlCaption.Controls.Add(this.wt_lblCaption);
            this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCaption.Location = new System.Drawing.Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new System.Drawing.Size(755, 60);
            this.pnlCaption.TabIndex = 1;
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
            this.wt_lblCaption.Text = "SDCard Control";
            // 
            // pnlWork
            // 
            this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWork.Location = new System.Drawing.Point(0, 60);
            this.pnlWork.Name = "pnlWork";
            this.pnlWork.Size = new System.Drawing.Size(755, 367);
            this.pnlWork.TabIndex = 2;
            // 
            // pnlSDCard_TPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            this.Controls.Add(this.pnlWork);
            this.Controls.Add(this.pnlCaption);
            this.Name = "pnlSDCard_TPC";
            this.Size = new System.Drawing.Size(755, 427);
            this.pnlCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
