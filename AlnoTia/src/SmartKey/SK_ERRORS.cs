namespace AlnoTia.SmartKey
{
	/// <summary>
	/// Return values
	/// </summary>
	public enum SK_ERRORS : short
	{
		/// <summary>Successfull operation, no error</summary>
		ST_OK = 0,
		/// <summary>SmartKey not found</summary>
		ST_NONE_KEY = -1,
		/// <summary>Function or label name incorrect; file or data syntax error</summary>
		ST_SYNT_ERR = -2,
		/// <summary>The specified file name was not found under SmartKey</summary>
		ST_LABEL_FAILED = -3,
		/// <summary>Specified file password not matching with SmartKey passwords</summary>
		ST_PW_DATA_FAILED = -4,
		/// <summary>General SmartKey error</summary>
		ST_EXEC_ERROR = -16,
		/// <summary>SmartKey hardware malfunction</summary>
		ST_HW_FAILURE = -20,
	}
}
