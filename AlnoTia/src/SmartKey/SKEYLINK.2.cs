using System.Runtime.InteropServices;

namespace AlnoTia.SmartKey
{
	//Dichiarazioni per le chiamate alla funzione smartlink del driver skeylink.dll 
	/// <summary>
	/// smartlink for stations: smartlink represents the "link" between the workstation and an
	/// adjacent device remote via an IPX network or TCP/IP. This function also
	/// allows detection of remote printers directly connected to PC or LAN via
	/// software. The record used is of the type KEY_NET and can be allocated
	/// only once. To allow the test to complete, the function must be
	/// cyclically called until it returns a value different from zero.
	/// </summary>
	public class SKEYLINK
	{
		[DllImport(@"skeylink.dll", CallingConvention=CallingConvention.StdCall)]
		public static extern short smartlink(ref KEY_NET key);

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct KEY_NET
		{
			public SK_NET_COMMANDS net_command;	
			public int net_password;				
			public short lpt;	
			public SK_COMMANDS command;	
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			public byte[] label;				
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			public byte[] password;				
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
			public byte[] data;					
			public short fail_counter;			
			public SK_NET_ERRORS status;			
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=352)]
			public byte[] ext_data;						
		}
	}
}
