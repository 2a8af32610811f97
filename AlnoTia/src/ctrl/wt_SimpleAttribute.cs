/*
 * Wraps one Infragistics text editor that shows a value as plain text, an integer, currency, a
 * percentage or a fixed-decimal number. Setting DataType sets the text alignment. Setting Value
 * converts the input to the chosen type, falls back to zero when conversion fails, and writes the
 * formatted string into the editor. Every text change, including those made in code, is forwarded
 * to txtEditDoneEvent. Required, Editable and BackColorTxt all write the same editor BackColor, so
 * whichever is set last wins.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlnoTia.ctrl;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Summary description for wt_SimpleAttribute.
	/// </summary>
	public class wt_SimpleAttribute : UserControl
	{
		public delegate void txtEditDone (object sender, EventArgs ce);
		/// <summary>
		/// Raised from TextChanged, so it fires for each keystroke and for every Value, StringValue
		/// or Leave assignment, not only when editing ends.
		/// </summary>
		public event txtEditDone txtEditDoneEvent;

		/// <summary>
		/// Value's setter formats according to this field, so set DataType before assigning Value.
		/// </summary>
		private TextBoxDataType _tipo = TextBoxDataType.WT_text;
		private bool nonNumberEntered = false;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtText;
		private System.ComponentModel.Container components = null;

		private bool _bEditLock;

		private void txtText_TextChanged(object sender, EventArgs e)
		{
			if (txtEditDoneEvent != null)
			{
				txtEditDoneEvent(sender, e);
			}
		}

		public wt_SimpleAttribute()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Replaces the designer placeholder text; no handler can be subscribed yet, so
			// txtEditDoneEvent does not fire here.
			txtText.Text = String.Empty;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.txtText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            this.SuspendLayout();
            // 
            // txtText
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.txtText.Appearance = appearance1;
            this.txtText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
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
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(191)))), ((int)(((byte)(200)))));
            this.Controls.Add(this.txtText);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "wt_SimpleAttribute";
            this.Size = new System.Drawing.Size(95, 21);
            this.Resize += new System.EventHandler(this.WTSimpleAttribute_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void WTSimpleAttribute_Resize(object sender, System.EventArgs e)
		{
			int iTxtText_Height = txtText.Height;
			
			if (this.Height > iTxtText_Height)
			{
				// Centres the editor vertically: a control 31 high with a 21-high editor gives Top
				// = (31 - 21) / 2 = 5. When the control is not taller, Top is left as it was.
				txtText.Top = (this.Height - iTxtText_Height) / 2;
			}
		}


		/// <summary>
		/// Set or get SimpleAttribute type
		/// </summary>
		public TextBoxDataType DataType
		{
			get
			{
				return _tipo;
			}
			set
			{
				_tipo = value;

				// Only the alignment changes here; existing text keeps its old format until Value
				// is set again.
				switch (value)
				{
					case TextBoxDataType.WT_text:
						txtText.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
						break;
					case TextBoxDataType.WT_integer:
					case TextBoxDataType.WT_currency:
					case TextBoxDataType.WT_percentage:
					case TextBoxDataType.WT_real:
					case TextBoxDataType.WT_decimal:
						txtText.Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
						break;
				}
			}
		}

		/// <summary>
		/// Set or return required flag;
		/// </summary>
		public bool Required
		{
			get
			{
				// True only while the editor colour is exactly LightYellow, so a later Editable or
				// BackColorTxt assignment turns this back to false.
				return (txtText.BackColor == Color.LightYellow);
			}
			set
			{
				if (value == true) 
					txtText.BackColor = Color.LightYellow;
				else
					txtText.BackColor = Color.White;
			}
		}

		/// <summary>
		/// Sets or retrieves the background color displayed behind the
		/// text in a TextBox control.
		/// </summary>
		public Color BackColorTxt
		{
			get{return txtText.BackColor;}
			set{txtText.BackColor = value;}
		}

		public Infragistics.Win.UltraWinEditors.UltraTextEditor txtCtrl
		{
			get
			{
				return txtText;
			}
		}

		public char PasswordChar
		{
			get
			{
				return txtText.PasswordChar;
			}
			set
			{
				txtText.PasswordChar = value;
			}
		}

		#region ------ private events --------
		private void txtText_Leave(object sender, System.EventArgs e)
		{
			// The Value getter returns the raw Text, so the same string is written back and typed
			// text is neither reparsed nor reformatted here.
			object obj = Value;
			txtText.Text = obj.ToString();
		}

		private void txtText_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters (Ctrl+C, Ctrl+V, Ctrl+X) pass, so copy and paste still work.
			if(nonNumberEntered == true && !char.IsControl(e.KeyChar))
			{
				// Stop the character from being entered into the control since it is non-numeric.
				e.Handled = true;
			}
		}
	
		private void txtText_KeyDown(object sender, KeyEventArgs e)
		{
			// Initialize the flag to false.
			nonNumberEntered = false;

			// Determine whether the keystroke is a number from the top of the keyboard.
			switch (_tipo)
			{
				case TextBoxDataType.WT_text:

					break;

				case TextBoxDataType.WT_integer:
				case TextBoxDataType.WT_currency:
				case TextBoxDataType.WT_percentage:
				case TextBoxDataType.WT_real:
				case TextBoxDataType.WT_decimal:
					if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
					{
						// Determine whether the keystroke is a number from the keypad.
						if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
						{
							// Determine whether the keystroke is a backspace.
							if (e.KeyCode == Keys.Back)
							{
								// Allow the backspace key to be processed.
								nonNumberEntered = false;
							}
							else
							{
								// Determine whether the keystroke is a decimal.
								if (e.KeyCode == Keys.Decimal)
								{
									// Allow the decimal key to be processed.
									if (_tipo == TextBoxDataType.WT_integer)
									{
										nonNumberEntered = true;
										break;
									}
									else
									{
										nonNumberEntered = false;
									}
								}
								else
								{
									nonNumberEntered = true;
								}
							}
						}
					}
					break;
			}
		}
		#endregion ------------------------

		/// <summary>
		/// Set or return value
		/// </summary>
		public object Value
		{
			get
			{
				// Returns the displayed, formatted string rather than a number: after Value = 0.5
				// with WT_percentage, this returns "50.00%".
				return txtText.Text;
			}
			set
			{
				switch (_tipo)
				{
					case TextBoxDataType.WT_text:
						// Both null and DBNull show as empty text.
						if (value != null && value != DBNull.Value) 
						{
							txtText.Text = value.ToString();
						}
						else 
						{
							txtText.Text = "";
						}
						break;

					case TextBoxDataType.WT_integer:
						int iValore = 0;
						try 
						{
							// A double is rounded, so 12.7 gives 13, but the string "12.7" throws
							// and leaves 0. DBNull and other non-convertible input also end at 0.
							iValore = Convert.ToInt32(value);
						}
						catch (Exception) 
						{
						}
						txtText.Text = iValore.ToString();
						break;

					case TextBoxDataType.WT_percentage:
						decimal dPercVal = 0;
						try 
						{
							string sPerc = (value as string ?? "").Trim();
							string sPercSym = System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol;
							if (sPerc.Length > 0 && sPerc.EndsWith(sPercSym, StringComparison.Ordinal))
								dPercVal = Convert.ToDecimal(sPerc.Substring(0, sPerc.Length - sPercSym.Length)) / 100;
							else
								dPercVal = Convert.ToDecimal(value);
						}
						catch (Exception) 
						{
						}
						// The percent format multiplies by 100: 0.125 shows as "12.50%".
						txtText.Text = dPercVal.ToString("0.00%");
						break;

					case TextBoxDataType.WT_currency:
						decimal dValoreMoney = 0;
						try 
						{
							if (value is string)
								dValoreMoney = decimal.Parse((string)value, System.Globalization.NumberStyles.Currency);
							else
								dValoreMoney = Convert.ToDecimal(value);
						}
						catch (Exception) 
						{
						}
						// The "c" format takes the currency symbol and number of decimals from the
						// current culture.
						txtText.Text = dValoreMoney.ToString("c");
						break;

					case TextBoxDataType.WT_real:

					// WT_real falls through to here, and the two types differ only in their
					// format: 3.14159 shows as "3.14" for real and "3.1" for decimal.
					case TextBoxDataType.WT_decimal:
						decimal dValore = 0;
						try 
						{
							dValore = Convert.ToDecimal(value);
						}
						catch (Exception) 
						{
						}
						if (_tipo == TextBoxDataType.WT_real)
						{
							txtText.Text = dValore.ToString("0.00");
						}
						else
						{
							txtText.Text = dValore.ToString("0.0");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Funzioni usate per il binding
		/// </summary>
		public string StringValue
		{
			get
			{
				return this.Value.ToString();
			}
			set
			{
				object valore = value;
				// The string passes through Value, so "5" with WT_currency is reparsed and shown
				// in currency format. The getter returns that formatted text.
				this.Value = valore;
			}
		}

		/// <summary>
		/// Set or return TextBox width
		/// </summary>
		public int TextWidth
		{
			get
			{
				return txtText.Width;
			}
			set
			{
				txtText.Width = value;
			}
		}

        public AnchorStyles AnchorTxt
        {
            get { return txtText.Anchor; }
            set { txtText.Anchor = value; }
        }

		[Description("Max length"), Category("PeltaDex")]
		public int MaxLength
		{
			get
			{
				return txtText.MaxLength;
			}
			set
			{
				txtText.MaxLength = value;
			}
		}

		[Description("Allow editing"), Category("PeltaDex")]
		public bool Editable
		{
			get
			{
				return !txtText.ReadOnly;
			}
			set
			{
				txtText.ReadOnly = !value;
				// This also resets the colour to White or Gainsboro, which clears the LightYellow
				// that Required relies on.
				txtText.BackColor = ((value == true) ? (Color.White) : (Color.Gainsboro));
			}
		}

        [Description("Multiline"), Category("PeltaDex")]
		public bool MultilineText
		{
			get
			{
				return txtText.Multiline;
			}
			set
			{
                txtText.Multiline = value;
                // Turning multiline off leaves any scrollbars set earlier in place.
                if (value)
                {
                    txtText.Scrollbars = System.Windows.Forms.ScrollBars.Both;
                }
			}
		}
		public bool EditLock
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
	}
}
