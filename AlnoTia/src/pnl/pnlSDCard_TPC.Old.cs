/*
 * Shows one control per row of an SD card TPC data table inside a scrolling panel, and passes each
 * control's open request on to this panel's own subscribers. SettaPanel must succeed first,
 * because it creates the data table object that RicostruisciTPC loads from; before that the object
 * is null. Each rebuild clears the scroll panel and creates every child control again, so no
 * control is kept between rebuilds.
 */
namespace AlnoTia.pnl
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Windows.Forms;
    using DBLibrary.Connessione;


    #endregion

    public partial class pnlSDCard_TPC : UserControl
    {

        #region  Declarations 

        private Guid _idCurrentTPC = Guid.Empty;
        public delegate void ApriStrumentoEvent(string sID);
        private DBLibrary.Dati.dtSDCardTPC _dtTPC;
        /// <summary>
        /// Backing delegate for OnApriStrumento; it stays null until a handler is added.
        /// </summary>
        private ApriStrumentoEvent ax;
        private string _sLingua = "IT";
        private bool _bOnlyDatalogger;
        #endregion 

        #region Constructor
        public pnlSDCard_TPC()
        {
            InitializeComponent();
        }
        #endregion 


        #region Properties

        public bool OnlyDatalogger
        {
            get { return _bOnlyDatalogger; }
            set { _bOnlyDatalogger = value; }
        }
 
        #endregion


        #region Events
        public event ApriStrumentoEvent OnApriStrumento
        {
            add { ax += value; }
            remove { ax -= value; }
        }

        /// <summary>
        /// Passes a child control's request on with its ID unchanged; with no subscribers it does
        /// nothing.
        /// </summary>
        private void nuovoTPC_OnApriStrumento(string sID)
        {
            if (ax != null)
                ax(sID);
        }
        #endregion

        #region Methodss
        public void RicostruisciTPC()
        {

            pnlWork.RemoveAll();
            DataTable objDatiTPC;
            objDatiTPC = _dtTPC.Load();
            foreach (DataRow row in objDatiTPC.Rows)
            {
                AlnoTia.ctrl.wt_SDTPCCtrl wt_SDTPCCtrl1;
                wt_SDTPCCtrl1 = new AlnoTia.ctrl.wt_SDTPCCtrl();
                wt_SDTPCCtrl1.SettaPanel();
                wt_SDTPCCtrl1.Name = row["IDDISPOSITIVO"].ToString(); 
                wt_SDTPCCtrl1.Nome = row["DESCRI"].ToString();
                wt_SDTPCCtrl1.SerialNr = row["SERIAL_NR"].ToString();
                // A date cast fails when the column holds DBNull or a non-date value; the warning
                // names the device by description and serial, and the control is still added,
                // keeping any date that was set before the failure.
                try
                {
                    if (OnlyDatalogger)
                    {
                        wt_SDTPCCtrl1.DateInit = (DateTime)row["DATA_PRIMO"];
                        wt_SDTPCCtrl1.DateEnd = (DateTime)row["DATA_ULTIMO"];
                    }
                    else
                    {
                        wt_SDTPCCtrl1.DateInit = (DateTime)row["DATA_PRIMO"];
                        wt_SDTPCCtrl1.DateEnd = (DateTime)row["DATA_ULTIMO"];
                    }
                }
                catch
                {
                    MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("wt_SD_TPC", "ATTENZIONE: ci sono errori nei dati dello strumento {0}. Si prega di verificare."), row["DESCRI"].ToString() + " (S.N " + row["SERIAL_NR"].ToString() + ")"), string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                // The handler is attached before the control is added, so every added control
                // already sends its open requests through nuovoTPC_OnApriStrumento.
                wt_SDTPCCtrl1.OnApriStrumento+= new AlnoTia.ctrl.wt_SDTPCCtrl.ApriStrumentoEvent(nuovoTPC_OnApriStrumento);
                pnlWork.AddCtrl(wt_SDTPCCtrl1);
            }
        }

        /// <summary>
        /// Returns false instead of throwing when any step fails; steps that ran before the
        /// failure, such as assigning _dtTPC, stay in effect.
        /// </summary>
        public bool SettaPanel(DBConnection conn, string sLingua)
        {
            bool bOK = false;
 
            try
            {
                _dtTPC = new DBLibrary.Dati.dtSDCardTPC(conn);                
                _sLingua = sLingua;
                wt_lblCaption.Text = MDIMainForm.resourceMan.getString("pnlSDTPC_Caption", "SDC Control");
                bOK = true;
            }
            catch 
            {
                bOK = false;
            }
 
            return bOK;
 
        }

        #endregion




    }
}
