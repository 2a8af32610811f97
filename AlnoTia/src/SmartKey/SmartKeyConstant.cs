using System;
using System.Windows.Forms;
 
// We use namespace to group together all the objects dealing with Smartkey 
namespace AlnoTia.SmartKey
{
    #region Enumerations
    /// <summary>
    /// Enum used to determinate Constants
    /// </summary>
    public enum SK_CONSTANTS : int 
    {
				LABEL_LENGTH=16,
				PASSWORD_LENGTH=16, 
				DATA_LENGTH=64, 
				EXTENDED_DATA_LENGTH=352,
				SCRAMBLE_LENGTH=8 
		};
    
  
    /// <summary>
    /// Enum used to determinate Commands
    /// </summary>
    public enum SK_COMMANDS : short {
      /// <summary>
      /// Single-letter commands hold the character code, so 's' is 115.
      /// </summary>
      SCRAMBLING_MODE=(short)'s',
      READING_MODE=(short)'r',
      WRITING_MODE=(short)'w',
      FIXING_MODE=(short)'f',
      LOCATING_MODE=(short)'l',
      COMPARING_MODE=(short)'c',
      PROGRAMMING_MODE=(short)'p',
      MODEL_READING_MODE=(short)'m',
      ENCRYPTING_MODE=(short)'e',
      /// <summary>
      /// Two-letter commands put the first letter in the low byte and the second in the high byte,
      /// so 'b','r' gives 0x7262.
      /// </summary>
      BLOCK_READING_MODE=((short)(((byte)('b'))|((short)((byte)('r'))<<8))),
      BLOCK_WRITING_MODE=((short)(((byte)('b'))|((short)((byte)('w'))<<8))),
      SERIAL_NUMBER_READING_MODE=(short)'n',
      FIX_READING_MODE=(short)'x',
      EXT_MODEL_READING_MODE=(short)'h',
      FAIL_COUNTER_READING_MODE=(short)'a',
      /// <summary>
      /// These use the same packing: 'd','d' gives 0x6464, and 'd','a' below gives 0x6164. Both
      /// stay positive within a short.
      /// </summary>
      DEACTIVATE_ACCESS_MODE=((short)(((byte)('d'))|((short)((byte)('d'))<<8))),
      ACTIVATE_ACCESS_MODE=((short)(((byte)('d'))|((short)((byte)('a'))<<8))),
      ANTIHACKER_MODE=(short)'t',
    };
    
    /// <summary>
    /// Enum used to determinate the different models of Smartkey
    /// </summary>
    public enum SK_MODELS : byte {
      /// <summary>
      /// Model codes are ASCII characters, so SKEY_NONE is byte 48, not 0.
      /// </summary>
      SKEY_NONE=(byte)'0',
      SKEY_FX=(byte)'1',
      SKEY_PR=(byte)'2',
      SKEY_EP=(byte)'3',
      SKEY_NET_5=(byte)'4',
      SKEY_NET_10=(byte)'5',
      SKEY_NET_25=(byte)'6',
      SKEY_NET_50=(byte)'7',
      SKEY_NET_NL=(byte)'8',
      SKEY_SP=(byte)'9',
      SKEY_NET=(byte)'A',
      SKEY_SB=(byte)'B',
      SKEY_WI=(byte)'C',
    };
    /// <summary>
    /// Enum used for error's constant
    /// </summary>
    public enum SK_ERRORS : short {
      ST_OK=0,
		  ST_NONE_KEY=-1,
		  ST_SYNT_ERR=-2,
		  ST_LABEL_FAILED=-3,
		  ST_PW_DATA_FAILED=-4,
		  ST_EXEC_ERROR=-16,
		  ST_HW_FAILURE=-20
    };
    #endregion

    /// <summary>
    /// Enum used to determinate Commands
    /// </summary>
    public enum SK_NET_COMMANDS : short {
      NET_KEY_OPEN=(short)'O',
		  NET_KEY_ACCESS=(short)'A',
		  NET_KEY_CLOSE=(short)'C',
		  USER_NUMBER_MODE=(short)'U'
    };  
    /// <summary>
    /// Enum used to determinate the network types of Smartkey
    /// </summary>
    public enum SK_NET_TYPES : byte {
      /// <summary>
      /// Network types are plain numbers from 0 to 3, not character codes.
      /// </summary>
      NET_TYPE_LOCAL=0,
		  NET_TYPE_IPX=1,
		  NET_TYPE_ANP=2,
		  NET_TYPE_TCPIP=3
    };
    /// <summary>
    /// Enum used for error's constant
    /// </summary>
    public enum SK_NET_ERRORS:short
    {
      /// <summary>
      /// The first seven codes match SK_ERRORS value for value, so keep both enums equal when
      /// editing either.
      /// </summary>
      ST_OK=0,
		  ST_NONE_KEY=-1,
		  ST_SYNT_ERR=-2,
		  ST_LABEL_FAILED=-3,
		  ST_PW_DATA_FAILED=-4,
		  ST_EXEC_ERROR=-16,
		  ST_HW_FAILURE=-20,
		  ST_NET_ERROR=-5,
		  ST_CLOSE_ERROR=-6,
		  ST_ACCESS_ERROR=-7,
		  ST_USER_ERROR=-8,
		  ST_NET_PWD_ERR=-9,
		  ST_TSR_NOT_INST=-10,
		  ST_INIT_ERROR=-11,
		  ST_PATH_ERR=-12,
		  ST_DRIVER_NOT_INST=-13,
		  ST_TOO_MANY_OPEN_KEY=-14,
		  ST_NET_PASS_INVALID=-15,
		  ST_NET_CONF_ERROR=-21,
		  ST_NET_ANP_INIT_ERROR=-22,
		  ST_NET_TCPIP_INIT_ERROR=-23,
		  ST_NET_NOVELL_INIT_ERROR=-24,
		  ST_NET_LOCAL_INIT_ERROR=-25,
		  ST_NET_KEY_NOT_MAP=-26
    };
}
