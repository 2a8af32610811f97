using System;
using System.Runtime.InteropServices;

namespace AlnoTia.SmartKey
{
	/// <summary> 
	/// Dichiarazioni per le chiamate alla funzione msclink del driver Skeydrv.dll 
	/// </summary> 
	public class  SKEYDRV 
	{ 
		/// <summary> 
		/// Dichiarazioni per le chiamate alla funzione msclink del driver Skeydrv.dll
		/// </summary> 
		/// <param name="key"></param>
		/// <seealso cref="SKEY_DATA"/>
		[DllImport(@"skeydrv.dll", CallingConvention=CallingConvention.StdCall)]  
		public static extern void msclink(ref SKEY_DATA key);

		/// <summary>
		/// msclink for stations: each smart module can be connected via parallel port
		/// This function allows references towards one or more parallel ports to
		/// be identified, tested and interrogated. The record used is of the type
		/// SKEY_DATA and can be allocated only once.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct SKEY_DATA 
		{			
			public Int16 lpt;				// lpt port number.
			public SK_COMMANDS command;		// see SK_COMMANDS
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			public byte[] label;			// Label of SmartKey: if zero, the label is read from SmartKey
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			public byte[] password;			// Protection for SmartKey: if zero, the smart module is read unprotected.
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
			public byte[] data;				// Used for special functions
			public Int16 fail_counter;		// Integer of the failure counter
			public SK_ERRORS status;		// see SK_ERRORS
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=352)]
			public byte[] ext_data;
		}	
	}
}
