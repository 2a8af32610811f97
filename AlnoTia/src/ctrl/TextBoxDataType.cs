/*
 * Chooses how wt_SimpleAttribute aligns and formats its text. The values start at 1.
 */
namespace AlnoTia.ctrl
{
	/// <summary>
	/// Data type shown by wt_SimpleAttribute.
	/// </summary>
	public enum TextBoxDataType : int
	{
		WT_text = 1,
		WT_integer = 2, 
		WT_currency = 3,
		WT_percentage = 4,
		WT_real = 5,
		WT_decimal = 6,
	}
}
