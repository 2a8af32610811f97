/*
 * Command codes sent to the licence dongle as shorts. Each single-letter mode's value is the ASCII
 * code of the letter noted beside it, such as 115 for 's' in SCRAMBLING_MODE.
 */
namespace AlnoTia.SmartKey
{
	/// <summary>
	/// Procedure mode of operation.
	/// </summary>
	public enum SK_COMMANDS : short
	{
		/// <summary>File & Algorithm scrambling (Tf->TCa & Ta)</summary>
		SCRAMBLING_MODE = 115,	//'s'
		/// <summary>Freeform Data Area read (Td->Ua)</summary>
		READING_MODE = 114,	//'r'
		/// <summary>Freeform Data Area write (Ud->Da)</summary>
		WRITING_MODE = 119,	//'w'
		FIXING_MODE = 102,	//'f'
		LOCATING_MODE = 108,	//'l'
		COMPARING_MODE = 99,	//'c'
		PROGRAMMING_MODE = 112,	//'p'
		MODEL_READING_MODE = 109,	//'m'
		ENCRYPTING_MODE = 101,	//'e'
		BLOCK_READING_MODE = 29282,	//'rr'
		BLOCK_WRITING_MODE = 30562,	//'ww'
		SERIAL_NUMBER_READING_MODE = 110,	//'n'
		FIX_READING_MODE = 120,	//'x'
		EXT_MODEL_READING_MODE = 104,	//'h'
		FAIL_COUNTER_READING_MODE = 97,	//'a'
		DEACTIVATE_ACCESS_MODE = 25700,	//'dd'
		ACTIVATE_ACCESS_MODE = 24932,	//'aa'
		/// <summary>Antihacker mode</summary>
		ANTIHACKER_MODE = 116,	//'t'
	}
}
