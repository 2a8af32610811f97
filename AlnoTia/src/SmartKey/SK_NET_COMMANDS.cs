namespace AlnoTia.SmartKey
{
	/// <summary>
	/// OPERATION MODE IN NET VERSION:
	/// </summary>
	public enum SK_NET_COMMANDS : short
	{
		/// <summary>Open SmartKey in Net</summary>
		NET_KEY_OPEN		= 79,	//'O'
		/// <summary>Check SmartKey in the network for the specified number</summary>
		NET_KEY_ACCESS		= 65,	//'A'
		/// <summary>Close SmartKey for the specified number</summary>
		NET_KEY_CLOSE		= 67,	//'C'
		/// <summary>Returns the max number of connected users</summary>
		USER_NUMBER_MODE	= 85,	//'U'
	}
}
