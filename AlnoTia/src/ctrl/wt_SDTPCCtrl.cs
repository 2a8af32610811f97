/*
 * A WinForms user control that shows one instrument: its name, serial number and first and last
 * data timestamps, each set through a write-only property. Double-clicking the control, the
 * caption, the serial label or either date label raises OnApriStrumento. The caption labels start
 * with the designer's default text until SettaPanel loads localized strings.
 */
using System;
using System.Windows.Forms;

namespace AlnoTia.ctrl
{
    public partial class wt_SDTPCCtrl : UserControl
    {
        public delegate void ApriStrumentoEvent(string sID);
        private ApriStrumentoEvent _onApriStrumento;

        public wt_SDTPCCtrl()
        {
            InitializeComponent();
        }

        public string Nome
        {
            // The caption does not wrap, so the tooltip carries the full name in case the text is
            // clipped.
            set 
            {
                wt_caption.Text = value;

                Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipAppearance = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                toolTipAppearance = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                toolTipAppearance.ToolTipText = value;
                this.toolTipPanel.SetUltraToolTip(this.wt_caption, toolTipAppearance);
                

            }
        }

        public int nr
        {
            set
            {
                string sR = "000";
                string sNr = value.ToString();
                // Left-pads with zeros to three characters, e.g. 7 gives "00" + "7" = "007".
                // Values of four or more characters make Substring throw.
                lblNr.Text = sR.Substring(0, 3 - sNr.Length) + sNr; 

            }
        }

        public string SerialNr
        {
            set { wt_lblSerie.Text = value; }
        }

        public DateTime DateInit
        {
            set 
            {
                // Date and time formats follow the current culture.
                wt_lblDTIni1.Text = value.ToShortDateString() + " " + value.ToShortTimeString();
            }
        }

        public DateTime DateEnd
        {
            set
            {
                wt_lblDTEnd.Text = value.ToShortDateString() + " " + value.ToShortTimeString();
            }
        }

        public void SettaPanel()
        {
            wt_capSERIE.Text = MDIMainForm.resourceMan.getString("Serie", "nr Serie");
            wt_capDTIni.Text = MDIMainForm.resourceMan.getString("PrimoDato", "Primo Dato");
            wt_capDTEnd.Text = MDIMainForm.resourceMan.getString("UltimoDato", "Ultimo Dato");

        }

        public event ApriStrumentoEvent OnApriStrumento
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _onApriStrumento += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _onApriStrumento -= value; }
        }


        private void wt_TPCCtrl_DoubleClick(object sender, EventArgs e)
        {
            // Handlers get this.Name, the control's Name property, not the text set through Nome.
            if (_onApriStrumento != null)
            {
                _onApriStrumento(this.Name);
            }
        }
    }
}
