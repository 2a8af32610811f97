/*
 * Checkbox editor that turns a stored value into a checked state: the box is checked only when the
 * value's string form equals TRUEValue. For example, with TRUEValue "S", setting CheckValue to "S"
 * checks the box. Reading it back then returns "True", not "S".
 */
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;

namespace AlnoTia.ctrl
{
    public class wt_CheckAttribute : UltraCheckEditor
    {
        private System.ComponentModel.IContainer components;

        bool _bEditLock = false;
        string _myTrue = String.Empty;


        #region Form Designer generated code
        public wt_CheckAttribute()
        {
            InitializeComponent();
        }

        
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion


        // ##############################################################
        public object Value
        {
            get
            {
                // Returns the boolean state, not the value that was assigned.
                return this.Checked;

            }
            set
            {
                // Uses case-sensitive string equality. With the default empty TRUEValue, only a
                // value whose string form is empty checks the box.
                this.Checked = ((_myTrue == (value.ToString())));
            }

        }
        public Boolean EditLock
        {
            get
            {
                return _bEditLock;
            }
            set
            {
                _bEditLock = value;
            }

        }

        public String TRUEValue
        {
            get
            {
                return _myTrue;
            }
            set
            {
                _myTrue = value;
            }
        }


        public String CheckValue
        {
            get
            {
                // Yields "True" or "False", the string form of Checked.
                return (this.Value).ToString() ;
            }
            set
            {
                object obj = value;
                this.Value = obj;
            }
        }
    }
}
