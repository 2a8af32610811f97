/*
 * A user control that lays child controls out in a flow panel and shows that panel's native scroll
 * state on two styled Infragistics scrollbars. Adding, removing and resizing all call
 * GestioneInfoScrollBar, which copies visibility, range and step sizes from wt_layoutPnl's
 * VerticalScroll and HorizontalScroll onto pnlScrollBarV and pnlScrollBarH and places them.
 * Dragging a styled bar writes its value into the flow panel's scroll position. Wheel scrolling
 * moves the panel natively, and the wheel handler copies the new position back to the styled bar.
 * _iCount tracks only controls added through AddCtrl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace AlnoTia.pnl
{
    public partial class pnlWithScroll : UserControl
    {
        /// <summary>
        /// Goes up only when AddCtrl actually adds, and down only when RemoveCtrl finds the
        /// control. RemoveAll resets it to 0, so controls added straight to wt_layoutPnl are never
        /// counted.
        /// </summary>
        private int _iCount = 0;

        public pnlWithScroll() :base()
        {
            InitializeComponent();
            // The wheel scrolls wt_layoutPnl natively, and this handler then moves the styled bar
            // to match.
            wt_layoutPnl.MouseWheel += new MouseEventHandler(wt_layoutPnl_MouseWheel);
        }

        /// <summary>
        /// The getter reads the flow panel. The setter also colours the control itself and the
        /// corner square, so all three stay the same colour.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return wt_layoutPnl.BackColor;
            }

            set
            {
                base.BackColor = value;
                wt_layoutPnl.BackColor = value;
                pnlScrollBar.BackColor = value;
            }
        }

        /// <summary>
        /// Any exception from the assignment is swallowed, leaving the previous padding; the three
        /// properties below do the same.
        /// </summary>
        public System.Windows.Forms.Padding CtrlPadding
        {
            get
            {
                return wt_layoutPnl.Padding;
            }

            set
            {
                try
                {
                    wt_layoutPnl.Padding = value;
                }
                catch
                {

                }
            }
        }
        public System.Windows.Forms.Padding CtrlMargin
        {
            get
            {
                return wt_layoutPnl.Margin;
            }

            set
            {
                try
                {
                    wt_layoutPnl.Margin = value;
                }
                catch
                {
                }
            }
        }
        public System.Windows.Forms.Padding ParentPadding
        {
            get
            {
                return pnlWork.Padding;
            }

            set
            {
                try
                {
                    pnlWork.Padding = value;
                }
                catch
                {
                }
            }
        }
        public System.Windows.Forms.Padding ParentlMargin
        {
            get
            {
                return pnlWork.Margin;
            }

            set
            {
                try
                {
                    pnlWork.Margin = value;
                }
                catch
                {
                }
            }
        }

        public int CountCtrl
        {
            get
            {
                return _iCount;
            }
        }

        /// <summary>
        /// If a control with the same Name is already present, nothing is added and true is still
        /// returned. False comes only from an exception, such as a null ctrl failing on ctrl.Name.
        /// </summary>
        public bool AddCtrl(Control ctrl)
        {
            bool bReturn = true;
            try
            {
                if (!wt_layoutPnl.Controls.ContainsKey(ctrl.Name))
                {
                    wt_layoutPnl.Controls.Add(ctrl);
                    // The scrollbars are refreshed before the count goes up. If this call throws,
                    // ctrl stays in the panel but _iCount is not increased and false is returned.
                    GestioneInfoScrollBar();

                    _iCount = _iCount + 1;
                }

            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }
        /// <summary>
        /// Removing a control that is absent does nothing. Unlike RemoveAll, the control is not
        /// disposed, so the caller still owns it.
        /// </summary>
        public void RemoveCtrl(Control ctrl)
        {
            if (wt_layoutPnl.Controls.Contains(ctrl))
            {
                _iCount = _iCount - 1;
            }
            wt_layoutPnl.Controls.Remove(ctrl);
            GestioneInfoScrollBar();
        }
        public void RemoveAll()
        {

            Control ctrl;
            // The count is read once because each removal shifts the others down, so index 0 is
            // always the next one. With 3 children, index 0 is removed and disposed three times.
            int iDim = wt_layoutPnl.Controls.Count;

            for (int i = 0; i < iDim; i++)
            {
                ctrl = wt_layoutPnl.Controls[0];
                wt_layoutPnl.Controls.Remove(ctrl);
                ctrl.Dispose();
            }
            wt_layoutPnl.Controls.Clear();
            _iCount = 0;
            GestioneInfoScrollBar();
        }

        /// <summary>
        /// Public so callers can refresh the styled bars after layout changes that do not raise
        /// SizeChanged.
        /// </summary>
        public void Resizing()
        {
            GestioneInfoScrollBar();
        }

        public Control GetCtrl(string sKey)
        {
            if (wt_layoutPnl.Controls.ContainsKey(sKey))
            {
                return wt_layoutPnl.Controls[sKey];
            }
            return null;
        }
        #region Gestione barre di scorrimento
        //Scroll verticale
        private void pnlScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // GestioneInfoScrollBar gave both bars the same Minimum and Maximum, so a value maps
            // one-to-one onto the panel's scroll position.
            wt_layoutPnl.VerticalScroll.Value = pnlScrollBarV.Value;
        }
        //Scroll orizzonatale
        private void pnlScrollBarH_Scroll(object sender, ScrollEventArgs e)
        {
            wt_layoutPnl.HorizontalScroll.Value = pnlScrollBarH.Value;
        }

        void wt_layoutPnl_SizeChanged(object sender, EventArgs e)
        {
            Resizing();
        }

        private void wt_layoutPnl_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Vertical takes priority, and the horizontal bar follows the wheel only when no
                // vertical scrollbar is shown. The value is clamped to the styled bar's Maximum,
                // and any exception from the assignment is ignored.
                if (wt_layoutPnl.VerticalScroll.Visible)
                {
                    if (wt_layoutPnl.VerticalScroll.Value > pnlScrollBarV.Maximum)
                    {
                        pnlScrollBarV.Value = pnlScrollBarV.Maximum;
                    }
                    else
                    {
                        pnlScrollBarV.Value = wt_layoutPnl.VerticalScroll.Value;
                    }
                }
                else if (wt_layoutPnl.HorizontalScroll.Visible)
                {
                    if (wt_layoutPnl.HorizontalScroll.Value > pnlScrollBarH.Maximum)
                    {
                        pnlScrollBarH.Value = pnlScrollBarH.Maximum;
                    }
                    else
                    {
                        pnlScrollBarH.Value = wt_layoutPnl.HorizontalScroll.Value;
                    }

                }
            }
            catch
            {
            }

        }

        private void GestioneInfoScrollBar()
        {
            // The corner square fills the gap where the two bars meet, so it shows only when both
            // are visible.
            pnlScrollBarV.Visible = wt_layoutPnl.VerticalScroll.Visible;
            pnlScrollBarH.Visible = wt_layoutPnl.HorizontalScroll.Visible;
            pnlScrollBar.Visible = wt_layoutPnl.HorizontalScroll.Visible && wt_layoutPnl.VerticalScroll.Visible;


            //Per gestire il caso in cui le barre sono separate è necessario effettuare ondock barre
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
                pnlScrollBarV.Left = this.Width - 18;
                pnlScrollBarV.Height = this.Height - (wt_layoutPnl.HorizontalScroll.Visible ? 18 : 0);

                pnlScrollBarH.Top = this.Height - 18;
                pnlScrollBarH.Left = 0;
                pnlScrollBarH.Width = this.Width - (wt_layoutPnl.VerticalScroll.Visible ? 18 : 0);
            }

            //scroll verticale
            pnlScrollBarV.Minimum = wt_layoutPnl.VerticalScroll.Minimum;
            // Copying the whole range keeps the styled bars' values in the same units as the
            // panel's scroll positions used by the Scroll handlers.
            pnlScrollBarV.Maximum = wt_layoutPnl.VerticalScroll.Maximum;
            pnlScrollBarV.SmallChange = wt_layoutPnl.VerticalScroll.SmallChange;
            pnlScrollBarV.LargeChange = wt_layoutPnl.VerticalScroll.LargeChange;

            //scroll orizonatale
            pnlScrollBarH.Minimum = wt_layoutPnl.HorizontalScroll.Minimum;
            pnlScrollBarH.Maximum = wt_layoutPnl.HorizontalScroll.Maximum;
            pnlScrollBarH.SmallChange = wt_layoutPnl.HorizontalScroll.SmallChange;
            pnlScrollBarH.LargeChange = wt_layoutPnl.HorizontalScroll.LargeChange;
        }

        #endregion

        /// <summary>
        /// The ranges are not refreshed here, so they are whatever the last GestioneInfoScrollBar
        /// call set.
        /// </summary>
        public void AlignScrollBarValue()
        {
            pnlScrollBarV.Value = wt_layoutPnl.VerticalScroll.Value;
            pnlScrollBarH.Value = wt_layoutPnl.HorizontalScroll.Value;
        }
    }
}
