using System;
using System.Windows.Forms;

namespace AlnoTia.ctrl
{
	#region public enum TextBoxDataType
	/// <summary>
	/// Type of data that this textbox contains
	/// </summary>
	public enum TextBoxDataType { WT_text=1, WT_integer, WT_currency, WT_percentage, WT_real, WT_decimal};
	#endregion
}
