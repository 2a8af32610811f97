/*
 * Hosts child controls in an inner panel, wt_layoutPnl, and shows its scroll state on separate
 * custom bars: a vertical bar, a horizontal bar and a corner square. Adding, removing or resizing
 * calls GestioneInfoScrollBar, which copies visibility, ranges and step sizes from the panel's
 * native scroll bars and lays out the custom bars. The Scroll handlers write a custom bar's value
 * back into the panel, while the wheel handler reads the panel's position onto the custom bars.
 * _iCount is kept in step by AddCtrl, RemoveCtrl and RemoveAll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Summary description for pnlWithScroll.
    /// </summary>
    public partial class pnlWithScroll : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Counts children added through AddCtrl; it starts at 0, goes down only when RemoveCtrl
        /// finds the control, and is reset to 0 by RemoveAll.
        /// </summary>
        private int _iCount;

        public pnlWithScroll()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The wheel scrolls the inner panel by itself, so this handler is needed to copy the
            // new position onto the custom bars.
            wt_layoutPnl.MouseWheel += new MouseEventHandler(wt_layoutPnl_MouseWheel);
        }

        #region properties

        public override System.Drawing.Color BackColor
        {
            get
            {
                return wt_layoutPnl.BackColor;
            }
            set
            {
                // The corner square gets the same colour so it blends into the background.
                base.BackColor = value;
                this.wt_layoutPnl.BackColor = value;
                this.pnlScrollBar.BackColor = value;
            }
        }
        public System.Windows.Forms.Padding CtrlPadding
        {
            get{return wt_layoutPnl.Padding;}
            set
            {
                // Any error from the assignment is swallowed and the padding keeps its previous
                // value; the other three setters below do the same.
                try
                {
                    wt_layoutPnl.Padding = value;
                }
                catch { }
            }
        }
        public System.Windows.Forms.Padding CtrlMargin
        {
            get { return wt_layoutPnl.Margin; }
            set
            {
                try
                {
                    wt_layoutPnl.Margin = value;
                }
                catch { }
            }
        }
        public System.Windows.Forms.Padding ParentPadding
        {
            get { return pnlWork.Padding; }
            set
            {
                try
                {
                    pnlWork.Padding = value;
                }
                catch { }
            }
        }
        public System.Windows.Forms.Padding ParentlMargin
        {
            get { return pnlWork.Margin; }
            set
            {
                try
                {
                    pnlWork.Margin = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Ritorna il numero di controlli aggiunti
        /// </summary>
        public int CountCtrl
        {
            get { return _iCount; }
        }

        #endregion

        #region funzioni utente

        /// <summary>
        /// Aggiungo il controllo corrente passatomi come parametro
        /// </summary>
        /// <param name="ctrl">Controllo da aggiungere all'interno del pannello con scroll</param>
        /// <returns>True se ho aggianto il controllo</returns>
        public bool AddCtrl(Control ctrl)
        {
            bool bRtn = true;
            try
            {
                // Children are keyed by Name, so a control whose name is already present is
                // skipped, yet the method still returns true.
                if (!wt_layoutPnl.Controls.ContainsKey(ctrl.Name))
                {
                    wt_layoutPnl.Controls.Add(ctrl);
                    GestioneInfoScrollBar();
                    // The count grows only when a control is really added, after the bars have
                    // been refreshed.
                    _iCount++;
                }
            }
            catch
            {
                // Any exception, for example a null ctrl failing on ctrl.Name, makes the method
                // return false.
                bRtn = false;
            }
            return bRtn;
        }

        /// <summary>
        /// Rimuovo il controllo corrente passatomi come parametro
        /// </summary>
        /// <param name="ctrl">Controllo da rimuovere</param>
        public void RemoveCtrl(Control ctrl)
        {
            // A control that is not a child changes nothing but still triggers a refresh of the
            // bars; a removed control is not disposed and stays with the caller.
            if (wt_layoutPnl.Controls.Contains(ctrl))
            {
                wt_layoutPnl.Controls.Remove(ctrl);
                _iCount--;
            }
            GestioneInfoScrollBar();
        }

        /// <summary>
        /// Rimuovo tutti i controlli aggiunti
        /// </summary>
        public void RemoveAll()
        {
            // The count is read before the loop because each removal shrinks Controls, and index 0
            // is taken every time because the remaining children shift down. Unlike RemoveCtrl,
            // each child is disposed.
            int iMax = wt_layoutPnl.Controls.Count;
            for (int i = 0; i < iMax; i++)
            {
                Control ctrl = wt_layoutPnl.Controls[0];
                wt_layoutPnl.Controls.Remove(ctrl);
                ctrl.Dispose();
            }
            wt_layoutPnl.Controls.Clear();
            _iCount = 0;
            GestioneInfoScrollBar();
        }

        public void Resizing()
        {
            GestioneInfoScrollBar();
        }

        /// <summary>
        /// Ritorno il controllo parametrato se presente
        /// </summary>
        /// <param name="sKey">Controllo da restituire</param>
        /// <returns>Il controllo se presente</returns>
        public Control GetCtrl(string sKey)
        {
            if (wt_layoutPnl.Controls.ContainsKey(sKey))
            {
                return wt_layoutPnl.Controls[sKey];
            }
            return null;
        }

        #endregion;

        #region cliccando sullo ScrollBar

        private void pnlScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Values map one to one because GestioneInfoScrollBar gives the custom bar the same
            // Minimum and Maximum as the native one.
            wt_layoutPnl.VerticalScroll.Value = pnlScrollBarV.Value;
        }
        private void pnlScrollBarH_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            wt_layoutPnl.HorizontalScroll.Value = pnlScrollBarH.Value;
        }

        #endregion

        #region Se ho modificato la dimensione del controllo riaggiorno le info

        private void wt_layoutPnl_SizeChanged(object sender, System.EventArgs e)
        {
            Resizing();
        }
        #endregion

        #region gestioni particolari per allineamento scroll a movimento mouse

        private void wt_layoutPnl_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Only one bar is synced per wheel event, and vertical wins when both are visible.
                if (wt_layoutPnl.VerticalScroll.Visible)
                {
                    // The value is clamped so the custom bar is never given more than its own
                    // Maximum.
                    if (wt_layoutPnl.VerticalScroll.Value > pnlScrollBarV.Maximum)
                        pnlScrollBarV.Value = pnlScrollBarV.Maximum;
                    else
                        pnlScrollBarV.Value = wt_layoutPnl.VerticalScroll.Value;
                }
                else if (wt_layoutPnl.HorizontalScroll.Visible)
                {
                    if (wt_layoutPnl.HorizontalScroll.Value > pnlScrollBarH.Maximum)
                        pnlScrollBarH.Value = pnlScrollBarH.Maximum;
                    else
                        pnlScrollBarH.Value = wt_layoutPnl.HorizontalScroll.Value;
                }
            }
            catch { }
        }

        #endregion

        #region dimensionamento scroll

        /// <summary>
        /// 21/09/2020: fix visualizzazione scroll orizzontali / verticale
        /// </summary>
        private void GestioneInfoScrollBar()
        {
            pnlScrollBarV.Visible = wt_layoutPnl.VerticalScroll.Visible;
            pnlScrollBarH.Visible = wt_layoutPnl.HorizontalScroll.Visible;
            // The corner square fills the gap where the two bars meet, so it shows only when both
            // are visible.
            pnlScrollBar.Visible = wt_layoutPnl.HorizontalScroll.Visible && wt_layoutPnl.VerticalScroll.Visible;
            // With only one bar visible, docking lets it span the whole edge; the manual layout
            // below is used only when both are visible.
            if (!wt_layoutPnl.HorizontalScroll.Visible)
            {
                pnlScrollBarV.Dock = DockStyle.Right;
            }
            else if (!wt_layoutPnl.VerticalScroll.Visible)
            {
                pnlScrollBarH.Dock = DockStyle.Bottom;
            }
            else
            {
                pnlScrollBarV.Dock = DockStyle.None;
                pnlScrollBarH.Dock = DockStyle.None;
                pnlScrollBarV.Top = 0;
                // 18 px leaves room for each bar. In this branch both bars are visible, so on a
                // 565x392 control the vertical bar sits at Left 547 with Height 374, and the
                // horizontal bar at Top 374 with Width 547.
                pnlScrollBarV.Left = this.Width - 18;
                pnlScrollBarV.Height = this.Height - (wt_layoutPnl.HorizontalScroll.Visible ? 18 : 0);
                pnlScrollBarH.Top = this.Height - 18;
                pnlScrollBarH.Left = 0;
                pnlScrollBarH.Width = this.Width - (wt_layoutPnl.VerticalScroll.Visible ? 18 : 0);
            }


            // Minimum, Maximum, SmallChange and LargeChange are copied on every call, so the
            // ranges stay current after each add, remove or resize.
            pnlScrollBarV.Minimum = wt_layoutPnl.VerticalScroll.Minimum;
            pnlScrollBarV.Maximum = wt_layoutPnl.VerticalScroll.Maximum;
            pnlScrollBarV.SmallChange = wt_layoutPnl.VerticalScroll.SmallChange;
            pnlScrollBarV.LargeChange = wt_layoutPnl.VerticalScroll.LargeChange;

            pnlScrollBarH.Minimum = wt_layoutPnl.HorizontalScroll.Minimum;
            pnlScrollBarH.Maximum = wt_layoutPnl.HorizontalScroll.Maximum;
            pnlScrollBarH.SmallChange = wt_layoutPnl.HorizontalScroll.SmallChange;
            pnlScrollBarH.LargeChange = wt_layoutPnl.HorizontalScroll.LargeChange;
        }

        #endregion;

        #region altre funzioni pubbliche

        /// <summary>
        /// Uso questa funzione per allineare a giro i valori di scroll
        /// </summary>
        public void AlignScrollBarValue()
        {
            // Both values are copied whether or not the bars are visible.
            pnlScrollBarV.Value = wt_layoutPnl.VerticalScroll.Value;
            pnlScrollBarH.Value = wt_layoutPnl.HorizontalScroll.Value;
        }

        #endregion;
    }
}
