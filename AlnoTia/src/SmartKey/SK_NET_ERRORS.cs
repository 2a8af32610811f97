/*
 * Result codes for the networked dongle. They include the single-key codes with the same names and
 * values as SK_ERRORS: 0, -1 to -4, -16 and -20. Net-specific codes fill -5 to -15 and -21 to -26,
 * so the two groups interleave and -17 to -19 are unused. Because the shared values match, a short
 * result can be cast to either enum and a shared code keeps its name.
 */
namespace AlnoTia.SmartKey
{
	/// <summary>
	/// Codici di errore per la versione NET del SmartKey.
	/// Inclusi quelli dal singolo SmartKey.
	/// </summary>
	public enum SK_NET_ERRORS : short
	{
		#region --- Errori relativi al singolo SmartKey incluso in questo enum ---
		/// <summary>Successful operation, no error</summary>
		ST_OK				=  0,
		/// <summary>SmartKey not found</summary>
		ST_NONE_KEY			= -1,
		/// <summary>Function or label name incorrect; file or data syntax error</summary>
		ST_SYNT_ERR			= -2,
		/// <summary>The specified file name was not found under SmartKey</summary>
		ST_LABEL_FAILED		= -3,
		/// <summary>Specified file password not matching with SmartKey passwords</summary>
		ST_PW_DATA_FAILED	= -4,
		/// <summary>General SmartKey error</summary>
		ST_EXEC_ERROR		= -16,
		/// <summary>SmartKey hardware malfunction</summary>
		ST_HW_FAILURE		= -20,
		#endregion --------------------------

		#region --- Errori specifici del SmartKey NET ---
		/// <summary>General SmartKeyNET error</summary>
		ST_NET_ERROR		=  -5,
		/// <summary>SmartKey not closed</summary>
		ST_CLOSE_ERROR		=  -6,
		/// <summary>Function sequence incorrect; SmartKey not opened</summary>
		ST_ACCESS_ERROR		=  -7,
		/// <summary>Function KeyAccessUser() error</summary>
		ST_USER_ERROR		=  -8,
		/// <summary>Wrong the SmartKeyNET password</summary>
		ST_NET_PWD_ERR		=  -9,
		/// <summary>KEYAPI.TSR not installed in the local computer</summary>
		ST_TSR_NOT_INST		= -10,
		/// <summary>Not open or Access the net SmartKey</summary>
		ST_INIT_ERROR		= -11,
		/// <summary>Wrong path in the SKNET.INI file</summary>
		ST_PATH_ERR			= -12,
		/// <summary>SMARTKEY.SYS not installed in local station; only for Windows</summary>
		ST_DRIVER_NOT_INST	= -13,
		/// <summary>Object constructor error; only for Java</summary>
		ST_TOO_MANY_OPEN_KEY= -14,
		/// <summary>Wrong net password defining in the SKNET.INI file</summary>
		ST_NET_PASS_INVALID	= -15,
		/// <summary>No matched SmartKey found, wrong net password</summary>
		ST_NET_CONF_ERROR	= -21,
		/// <summary>ANP driver not activated</summary>
		ST_NET_ANP_INIT_ERROR		= -22,
		/// <summary>MS TCP/IP driver not activated</summary>
		ST_NET_TCPIP_INIT_ERROR		= -23,
		/// <summary>Novell IPX driver  not activated</summary>
		ST_NET_NOVELL_INIT_ERROR	= -24,
		/// <summary>NetSmartKey in 'LOCAL MODE'</summary>
		ST_NET_LOCAL_INIT_ERROR		= -25,
		/// <summary>
		/// The lowest code, -26, and the only net-specific member without a description.
		/// </summary>
		ST_NET_KEY_NOT_MAP			= -26,
		#endregion --------------------------------
	}
}
