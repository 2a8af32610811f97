/*
 * Extends an Infragistics combo editor so it keeps its own copy of a bound DataTable and of the
 * display and value column names, and uses them to map between shown text and stored value. Value
 * and StringValue both read and write Text, so the control's value is the text it shows.
 * SelectedValue searches the table by text on read and selects a list entry by value on write, so
 * DisplayMember, ValueMember and DataSource must be set before it is used. Three events are
 * relayed from private handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace AlnoTia.ctrl
{
	public class wt_ComboAttribute : Infragistics.Win.UltraWinEditors.UltraComboEditor
	{
		/// <summary>
		/// Gates customizeComboEvent in lblCaption_Click; while false, that event is not raised.
		/// </summary>
		private bool _bCustTable;
		private System.ComponentModel.Container components = null;
		private string _displayColumn;
		private string _valueColumn;
		private DataTable _dtValues;
		private bool _bEditLock = false;
		public wt_ComboAttribute()
		{
			InitializeComponent();
			this.Text = string.Empty;
            this.StringValue = string.Empty;
			
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		

		#region Events
			public delegate void txtEditDone(object sender, System.EventArgs ce);
			public event txtEditDone txtEditDoneEvent;

			public delegate void customizeComboContents(object sender, System.EventArgs ce);
			public event customizeComboContents customizeComboEvent;

			public delegate void txtSelectedIndexChanged(object sender, System.EventArgs ce);
			public event txtSelectedIndexChanged txtSelectedIndexChangedEvent;


			private void txtText_SelectedIndexChanged(object sender, System.EventArgs e)
			{
				if(this.txtSelectedIndexChangedEvent != null)
				{
					this.txtSelectedIndexChangedEvent(sender, e);
				}
			}

			private void txtText_SelectionChangeCommitted(object sender, System.EventArgs e)
			{
				if(this.txtSelectedIndexChangedEvent != null)
				{
					this.txtSelectedIndexChangedEvent(sender, e);
				}
			}

			private void txtText_TextChanged(object sender, System.EventArgs e)
			{
				if(this.txtEditDoneEvent != null)
				{
					this.txtEditDoneEvent(sender, e);
				}
			}

			private void lblCaption_Click(object sender, System.EventArgs e)
			{
				if( (_bCustTable == true) && (this.customizeComboEvent != null) )
				{
					this.customizeComboEvent(sender, e);
				}
			}
		#endregion
		#region Public Property

			public bool Editable
			{
				// Maps to Enabled, so turning it off disables the whole control rather than only
				// typing.
				get {return this.Enabled;}
				set {this.Enabled = value;}
			}

			public override object Value
			{
				get {return this.Text;}
				// A null value throws NullReferenceException from ToString.
				set {this.Text = value.ToString();}
			}

			public string StringValue
			{
				get {return this.Value.ToString();}
				set { this.Value = value;;}
			}

			public bool Required
			{
				// Reads true only for exactly LightYellow; setting false paints White, so any
				// other color reads as not required.
				get {return (this.BackColor == Color.LightYellow);}
				set
				{
					if(value == true)
						this.BackColor = Color.LightYellow;
					else
						this.BackColor = Color.White;
				}
			}

			public string DisplayMember
			{
				get {return _displayColumn;}
				// SelectedValue uses this stored copy rather than the base property.
				set {_displayColumn = value; base.DisplayMember = value;}
			}

			public string ValueMember
			{
				get {return _valueColumn;}
				set {_valueColumn = value; base.ValueMember = value;}
			}

			public DataTable DataSource 
			{ 
				get
				{
					return _dtValues;
				}
				set		//value must be datable
				{
					// A null table is ignored, leaving the previous table and binding in place.
					if(value == null) return;

					_dtValues = value;
					base.DataSource = value;
				}
			}

			public object SelectedValue
			{
				get
				{
					// Returns the value column of the first live row whose display text equals
					// Text, skipping deleted rows and DBNull cells; e.g. rows (1,"Red"),(2,"Blue")
					// with Text "Blue" give 2. Empty text, no table or no match give DBNull.Value.
					string sText = this.Text;
					if(sText == null)
						return DBNull.Value;
					else if(sText == "")
						return DBNull.Value;

					if(_dtValues == null)
						return DBNull.Value;

					for(int i = 0; i < _dtValues.Rows.Count; i++)
					{
						if(_dtValues.Rows[i].RowState != DataRowState.Deleted)
						{
							if(_dtValues.Rows[i][_displayColumn] != DBNull.Value)
							{
								if(_dtValues.Rows[i][_displayColumn].ToString() == sText)
								{
									return _dtValues.Rows[i][_valueColumn];
								}
							}
						}
					}			
					return DBNull.Value;
				}
				set
				{
					string sText = "";
					object oSearchValue = value;

					if(_dtValues == null) return;

					int nFindIndex = -1;
					int nLiveIndex = -1;
					// The loop stops at the first match only because sText becomes non-empty; a
					// match whose display text is empty lets the search go on.
					for(int i = 0; i < _dtValues.Rows.Count && sText == ""; i++)
					{
						if(_dtValues.Rows[i].RowState != DataRowState.Deleted)
						{
							// Counts only non-deleted rows; with rows A (deleted), B=5, C=7,
							// setting 7 gives index 1.
							nLiveIndex++;
							if(_dtValues.Rows[i][_valueColumn].ToString() == oSearchValue.ToString())
							{
								sText = _dtValues.Rows[i][_displayColumn].ToString();
								nFindIndex = nLiveIndex;
							}
						}
					}
					// The index among live rows is used as the list index, which holds only while
					// the bound list keeps the table's row order and contains no filtered rows.
					if(nFindIndex >= 0)
						this.SelectedIndex = nFindIndex;
					else
                        this.SelectedIndex = ( - 1);					
				}
			}

			public bool EditLock
			{
				get {return _bEditLock;}
				set {_bEditLock = value;}
			}

		#endregion
	}
}
