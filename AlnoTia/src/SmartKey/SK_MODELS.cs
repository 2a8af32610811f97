/*
 * Model numbers are single-byte characters: the digits 0x30 to 0x39, then the letters A to C.
 */
namespace AlnoTia.SmartKey
{
	/// <summary>
	/// SmartKey MODEL NUMBERS
	/// </summary>
	public enum SK_MODELS : byte
	{
		SKEY_NONE	= 0x30,
		SKEY_FX		= 0x31,
		SKEY_PR		= 0x32,
		SKEY_EP		= 0x33,
		SKEY_NET_5	= 0x34,
		SKEY_NET_10	= 0x35,
		SKEY_NET_25	= 0x36,
		SKEY_NET_50	= 0x37,
		SKEY_NET_NL	= 0x38,
		SKEY_SP		= 0x39,

		SKEY_NET	= 0x41,	//A
		SKEY_SB		= 0x42,	//B
		SKEY_WI		= 0x43, //C
	}
}
