/*
 * Shows one value in a single UltraTextEditor, formatted by a chosen data type, and filters
 * keystrokes for the numeric types. DataType stores the type and sets the text alignment. The
 * Value setter converts and formats by that type, while the getter returns the raw text, so
 * formatting only goes one way. KeyDown sets nonNumberEntered and the KeyPress that follows reads
 * it to swallow the character. Each TextChanged of the editor is forwarded to txtEditDoneEvent
 * subscribers, and Required, Editable and BackColorTxt all share the editor's back color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBLibrary.Dati;
using AlnoTia.Dati;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Text box that formats its value by data type and blocks non-digit keys for numeric types.
	/// </summary>
	public class wt_SimpleAttribute : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Reset to false on every KeyDown, so a rejection applies only to the KeyPress of that
		/// same key.
		/// </summary>
		private bool nonNumberEntered = false;
		private bool _bEditLock = false;
		private System.ComponentModel.Container components = null;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtText;
		
		#region Events and delegates
		public delegate void txtEditDone(object sender, System.EventArgs ce);
        
		/// <summary>
		/// Backing multicast delegate for txtEditDoneEvent; it stays null until the first handler
		/// is added.
		/// </summary>
		private txtEditDone bl;

		public event txtEditDone txtEditDoneEvent
		{
			add { this.bl += value; }
			remove { this.bl -= value; }
		}

		private void txtText_TextChanged(object sender, EventArgs e)
		{
			if (bl != null)
			{
				// Subscribers receive the inner editor as sender, not this control.
				bl(sender, e);
			}
		}

		#endregion

		public wt_SimpleAttribute()
		{
			InitializeComponent();
			// Must come after InitializeComponent, which fills the editor with placeholder text.
			this.txtText.Text = string.Empty;
		}

		private void WTSimpleAttribute_Resize(object sender, EventArgs e)
		{
			int h = this.txtText.Height;
			// Centres the editor vertically only when the control is taller, e.g. Height 31 and
			// editor 21 give Top 5; otherwise Top keeps its last value.
			if (this.Height > h)
			{
				this.txtText.Top = (this.Height - h) / 2;
			}
		}

		/// <summary>
		/// On leaving, the text is written back through Value's getter, which returns the raw text.
		/// </summary>
		private void txtText_Leave(object sender, System.EventArgs e)
		{
			object testoInserito = this.Value;
			this.txtText.Text = testoInserito.ToString();
		}

		private void txtText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (nonNumberEntered == true && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// KeyDown decides whether the following KeyPress is swallowed; digits, numpad digits,
		/// Backspace, the numpad decimal key (except for integers) and control characters pass.
		/// </summary>
		private void txtText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			nonNumberEntered = false;
			switch (_tipo)
			{
				case TextBoxDataType.WT_text:
					break;
				case TextBoxDataType.WT_integer:
				case TextBoxDataType.WT_currency:
				case TextBoxDataType.WT_percentage:
				case TextBoxDataType.WT_real:
				case TextBoxDataType.WT_decimal:
					// Example for WT_integer: 'A', the main-keyboard period and the minus key all
					// fall through to the else branch and are blocked, because only Keys.Decimal
					// on the numpad is allowed.
					if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
					{
						if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
						{
							if (e.KeyCode == Keys.Back)	// BACK SPACE
							{
								nonNumberEntered = false;
							}
							else if (e.KeyCode == Keys.Decimal && _tipo != TextBoxDataType.WT_integer)
							{
								nonNumberEntered = false;
							}
							else
							{
								nonNumberEntered = true;
							}
						}
					}
					break;
				default:
					break;
			}
		}

		#region Componenti disegnati

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
			this.txtText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			this.SuspendLayout();
			// 
			// txtText
			// 
			appearance37.BackColor = System.Drawing.Color.White;
			appearance37.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.txtText.Appearance = appearance37;
			this.txtText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
			this.txtText.Location = new System.Drawing.Point(0, 0);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(95, 21);
			this.txtText.TabIndex = 2;
			this.txtText.Text = "ultraTextEditor1";
			this.txtText.Leave += new System.EventHandler(this.txtText_Leave);
			this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
			this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
			this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
			// 
			// wt_SimpleAttribute
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
			this.Controls.Add(this.txtText);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "wt_SimpleAttribute";
			this.Size = new System.Drawing.Size(95, 21);
			this.Resize += new System.EventHandler(this.WTSimpleAttribute_Resize);
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Propieta pubbliche
		/// <summary>
		/// Exposes the inner editor itself, so callers can set Text directly and skip the type
		/// formatting.
		/// </summary>
		public UltraTextEditor txtCtrl
		{
			get {return this.txtText;}
		}
		public char PasswordChar
		{
			get{return this.txtText.PasswordChar;}
			set{this.txtText.PasswordChar = value;}
		}

		public System.Windows.Forms.AnchorStyles AnchorTxt
		{
			get{return this.txtText.Anchor;}
			set{this.txtText.Anchor = value;}
		}

		private TextBoxDataType _tipo = TextBoxDataType.WT_text;

		/// <summary>
		/// The getter returns the raw text; the setter formats by type, and a value that fails to
		/// convert shows as zero, e.g. "abc" as a percentage shows 0.00%.
		/// </summary>
		public object Value
		{
			get
			{
				return this.txtText.Text;
			}
			set
			{
				switch (_tipo)
				{
					case TextBoxDataType.WT_text:
						// Only the text type shows null and DBNull as empty text. For the other
						// types, Convert returns 0 for null and throws for DBNull, which the catch
						// turns into 0.
						if (value != null && value != System.DBNull.Value)
						{
							this.txtText.Text = value.ToString();
						}
						else
						{
							this.txtText.Text = "";
						}
						break;
					case TextBoxDataType.WT_integer:
						Int32 iIntValue = 0;
						try
						{
							// A string such as "3.7" fails to parse and leaves 0, while a decimal
							// 3.7 is rounded to 4. Values outside the Int32 range throw and also
							// give 0.
							iIntValue = System.Convert.ToInt32(value);
						}
						catch (System.Exception)
						{
							;
						}
						this.txtText.Text = iIntValue.ToString();
						break;
					case TextBoxDataType.WT_percentage:
						Decimal dPerc = (decimal)0.00;
						try
						{
							dPerc = System.Convert.ToDecimal(value);
						}
						catch (System.Exception)
						{
							;
						}
						// The percent format multiplies by 100, so 0.125 is shown as 12.50%.
						this.txtText.Text = dPerc.ToString("0.00%");
						break;
					case TextBoxDataType.WT_currency:
						Decimal dMonetaryValue = (decimal)0.00;
						try
						{
							dMonetaryValue = System.Convert.ToDecimal(value);
						}
						catch (System.Exception)
						{
							;
						}
						// Currency uses the current culture's symbol and decimal places.
						this.txtText.Text = dMonetaryValue.ToString("c");
						break;
					case TextBoxDataType.WT_real:
						Decimal dRealValue = (decimal)0;
						try
						{
							dRealValue = System.Convert.ToDecimal(value);
						}
						catch (System.Exception)
						{
							;
						}
						// Rounds to two places using the current culture's decimal separator, e.g.
						// 3.14159 shows as 3.14.
						this.txtText.Text = dRealValue.ToString("0.00");
						break;
                    case TextBoxDataType.WT_decimal:
                        Decimal dDecimalValue = (decimal) 0;
                        try
                        {
                            dDecimalValue = System.Convert.ToDecimal(value);
                        }
                        catch (System.Exception)
                        {
                            ;
                        }
                        // Keeps one decimal place, e.g. 2.24 shows as 2.2.
                        this.txtText.Text = dDecimalValue.ToString("0.0");
                        break;

					default:
						break;
				}
			}
		}

		public string StringValue
		{
			// Goes through Value's getter, so it returns the displayed text, not a formatted or
			// parsed value.
			get{return this.Value.ToString();}
			// For numeric types the string is parsed by Convert with the current culture, and an
			// unparsable string shows as zero.
			set{this.Value = value;}
		}

		public int TextWidth
		{
			get{return this.txtText.Width;}
			set{this.txtText.Width = value;}
		}

		public TextBoxDataType DataType
		{
			get
			{
				return this._tipo;
			}	
			set
			{
				this._tipo = value;
				// Numeric types are right aligned and text is left aligned; setting the type does
				// not reformat text already shown.
				switch (value)
				{
					case TextBoxDataType.WT_text:
						this.txtText.Appearance.TextHAlign = HAlign.Left;
						break;
					case TextBoxDataType.WT_integer:
					case TextBoxDataType.WT_currency:
					case TextBoxDataType.WT_percentage:
					case TextBoxDataType.WT_real:
					case TextBoxDataType.WT_decimal:
						this.txtText.Appearance.TextHAlign = HAlign.Right;
						break;
					default:
						break;
				}
			}
		}

		public bool Required
		{
			get
			{
				// Required is inferred from the back color, so setting BackColorTxt or Editable
				// changes what this returns.
				return this.txtText.BackColor == Color.LightYellow;
			}
			set
			{
				if (value == true)
				{
					this.txtText.BackColor = Color.LightYellow;
				}
				else
				{
					// Setting false always paints white, even on a read-only editor that Editable
					// had painted Gainsboro.
					this.txtText.BackColor = Color.White;
				}
			}
		}

		public Color BackColorTxt
		{
			get
			{
				return this.txtText.BackColor;
			}
			set
			{
				this.txtText.BackColor = value;
			}
		}

		#region Proprietà BASE
		[System.ComponentModel.Category("PeltaDex"), System.ComponentModel.Description("Max length")] 
		public int MaxLength
		{
			get { return this.txtText.MaxLength; }
			set { txtText.MaxLength = value; }
		}

		[System.ComponentModel.Category("PeltaDex"), System.ComponentModel.Description("Allow editing")] 
		public bool Editable
		{
			get
			{
				return !this.txtText.ReadOnly;
			}
			set
			{
				this.txtText.ReadOnly = !value;
				// Overwrites the colour Required relies on, so setting Editable after Required
				// makes Required read false.
				this.txtText.BackColor = value ? Color.White: Color.Gainsboro;
			}
		}
		
		[System.ComponentModel.Category("PeltaDex"), System.ComponentModel.Description("Multiline")] 
		public bool MultilineText
		{
			get
			{
				return txtText.Multiline;
			}
			set
			{
				txtText.Multiline = value;
				if (value == true)
				{
					// Scrollbars are set only when turning multiline on; turning it off leaves
					// them as Both.
					txtText.Scrollbars = ScrollBars.Both;
				}
			}
		}
		#endregion

		#region Propietà Comportamentali
		public bool EditLock
		{
			get{return _bEditLock;}
			set{_bEditLock = value;}
		}
		#endregion
		#endregion
	}
}
