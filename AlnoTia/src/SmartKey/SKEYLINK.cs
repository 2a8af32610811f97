/*
 * Describes the request block passed to the native key library and the single call that takes it.
 * The same struct carries the command, credentials and data in, and brings the status and data
 * back out.
 */
using System;
using System.Runtime.InteropServices;

namespace AlnoTia.SmartKey
{
    public class SKEYLINK
    {

        /// <summary>
        /// Sequential layout with Pack = 1 places every field at consecutive byte offsets, with no
        /// padding, matching the native block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct KEY_NET
        {
            public SK_NET_COMMANDS net_command;   // Network command.
            public int net_password;              // Network SmartLink password.
            public short lpt;                        // LPT port number (1..8) or network server number (0 - card handling routine will use first detected smartlink.
            public SK_COMMANDS command;          // SmartKey command.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] label;          // SmartKey label.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] password;       // SmartKey password.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] data;           // Input/output data buffer.
            public Int16 fail_counter;                   // Conters password failures. Valid only for reset and read commands.
            public SK_NET_ERRORS status;          // Operation status
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 352)]
            public byte[] ext_data;      //Extension field for smartlink.dll s/n and return code               
        };

        /// <summary>
        /// Pass one struct instance by ref. Allocate each byte array at its SizeConst length first,
        /// because by-value arrays are marshaled inline at exactly that size.
        /// </summary>
        [DllImport("skeylink.dll", CallingConvention = CallingConvention.StdCall)]
        extern static public Int16 smartlink(
       ref KEY_NET key
      );
    }

}
