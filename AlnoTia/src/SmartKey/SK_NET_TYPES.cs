namespace AlnoTia.SmartKey
{
	/// <summary>
	/// Possible TYPES OF 'INTERCONNECTION' TO SmartKeyNet
	/// </summary>
	public enum SK_NET_TYPES : byte
	{
		/// <summary>Net mode</summary>
		NET_TYPE_LOCAL = 0,
		/// <summary>Novell</summary>
		NET_TYPE_IPX   = 1,
		/// <summary>Artisoft</summary>
		NET_TYPE_ANP   = 2,
		/// <summary>TCP/IP</summary>
		NET_TYPE_TCPIP = 3,
	}
}
