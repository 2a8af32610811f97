/*
 * Fixed lengths used with the dongle. The enum is int-typed, so a member must be cast to int
 * before it can size a buffer.
 */
namespace AlnoTia.SmartKey
{
	/// <summary>
	/// Constant LENGTHS
	/// </summary>
	public enum SK_CONSTANTS : int
	{
		/// <summary>LABEL LENGTH</summary>
		LABEL_LENGTH				= 16,
		/// <summary>PASSWORD LENGTH</summary>
		PASSWORD_LENGTH			= 16,

		DATA_LENGTH					= 64,
		EXTENDED_DATA_LENGTH	= 352,

		/// <summary>Length of Scramble</summary>
		SCRAMBLE_LENGTH		= 8,
	}
}
