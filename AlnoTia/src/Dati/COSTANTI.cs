/*
 * Gathers the application's shared constants: enums for instrument and monitoring state, panel and
 * control-type name strings, yes/no flag encodings, language codes, a grid background color, icon
 * index ranges, database names, thread identifiers and display mode codes. Nothing here runs
 * logic. Because the values are public const, each is compiled into every assembly that reads it,
 * so changing one means rebuilding those assemblies too.
 */
using System;
using System.Drawing;

namespace AlnoTia.Dati
{
	/// <summary>
	/// Summary description for COSTANTI.
	/// </summary>
	public class COSTANTI
	{
		public COSTANTI()
		{
		}

		/// <summary>
		/// Only None has an explicit value, so the rest count up from it: Abilitato is 2, Allarme
		/// 4, ErrorRangeMode 7. Inserting or reordering members shifts every later number.
		/// </summary>
		public enum StatoStrumento
		{
			None = 0,
			Disabilitato,
			Abilitato,
			NoLinlk,
			Allarme,
			PreAllarme,
			ErrorMode,
			ErrorRangeMode
		}

		/// <summary>
		/// Numbered the same way, but Allarme here is 3 while StatoStrumento.Allarme is 4. Casting
		/// a number from one enum to the other matches only None, Disabilitato and Abilitato.
		/// </summary>
		public enum StatoMonitoraggio
		{
			None = 0,
			Disabilitato,
			Abilitato,
			Allarme
		}

		public const string ADMINLOGIN_ID	= "F018E504-E15B-4659-86FE-F5A1CD3AFC6E";

		public const string PNL_UTENTE					= "UTENTE";
		public const string PNL_NODO					= "NODO";
		public const string PNL_STRUMENTO				= "STRUMENTO";
		public const string PNL_STRUMENTO_SD			= "STRUMENTO_SD";
		public const string PNL_MONITORAGGIO			= "MONITORAGGIO";
		public const string PNL_STORICO					= "STORICO";
		public const string PNL_ALLARMI					= "ALLARMI";
		public const string PNL_CICLI					= "CICLI";
		public const string PNL_SETUP					= "SETUP";
		public const string PNL_SETUPSDONLY				= "SETUP_SDONLY";
		public const string PNL_NOLINK					= "NOLINK";
		public const string PNL_ERRORMODE				= "ERRORMODE";
		public const string PNL_ERRORRANGEMODE			= "ERRORRANGEMODE";
		public const string PNL_DISABLED				= "DISABLED";
		public const string PNL_TPC						= "TPC";
		public const string PNL_SDCARD_IMPORT			= "SDCARD_IMPORT";
		public const string PNL_SDCARD_DATISTR			= "SDCARD_DATI";
		public const string PNL_SDCARD_TPC				= "SDCARD_TPC";
		public const string PNL_HACCP					= "HACCP";
		public const string PNL_SINOTTICO				= "SINOTTICO";

		public const string PNL_GENERIC					= "";

		public const string CTRL_CHK			= "wt_CheckAttribute";
		public const string CTRL_SIMPLE			= "wt_SimpleAttribute";
		public const string CTRL_COMBO			= "wt_ComboAttribute";
        public const string INFR_COMBO          = "UltraComboEditor";
		public const string CTRL_GRD			= "UltraGrid";
		public const string CTRL_NUM			= "UltraNumericEditor";
		public const string CTRL_BTN			= "Button";
		public const string CTRL_UBTN			= "UltraButton";
		public const string CTRL_DATETIME		= "UltraDateTimeEditor";
		public const string CTRL_DT_PICKER		= "DateTimePicker";

		/// <summary>
		/// Flags are one-letter strings, not bool, so checks must compare strings, and each has a
		/// matching display text.
		/// </summary>
		public const string TRUE			= "S";
		public const string FALSE			= "N";
		public const string TRUEDESCRI		= "Sì";
		public const string FALSEDESCRI		= "No";

		public const string ITALIANO		= "IT";
		public const string INGLESE			= "EN";
		public const string FRANCESE		= "FR";
		public const string TEDESCO			= "DE";

		/// <summary>
		/// FromArgb with three arguments sets alpha to 255, so the color is opaque.
		/// </summary>
		public static Color COLORE_SFONDO_GRIGLIA	= Color.FromArgb(173,182,187);

		/// <summary>
		/// Read as a start index plus a count, the ranges are: IN covers 17 to 19, OUT covers 0 to
		/// 15 and ALARM is 20 alone.
		/// </summary>
		public const int ICONE_INI_IN = 17;
		public const int ICONE_COUNT_IN = 3;
		public const int ICONE_INI_OUT = 0;
		public const int ICONE_COUNT_OUT = 16;
		public const int ICONE_INI_ALARM = 20;
		public const int ICONE_COUNT_ALARM = 1;
		public const int DISPLAY_ALARM	= 11;

		/// <summary>
		/// Read the same way, TPC OUT covers 0 to 8, TPC IN is 9 and TPC ALARM is 10.
		/// </summary>
		public const int ICONE_INI_TPC_IN	= 9;
		public const int ICONE_COUNT_TPC_IN	= 1;
		public const int ICONE_INI_TPC_OUT	= 0;
		public const int ICONE_COUNT_TPC_OUT = 9;
		public const int ICONE_INI_TPC_ALARM = 10;
		public const int ICONE_COUNT_TPC_ALARM = 1;
		public const int ICONA_ALLARME	 = 9;
		public const int TPC_ALARM = 9;		// indice dell'icona d'allarme

		public const string SHARED_TEMPLATE_ACCESSDBNAME	= "STNET.dat";
		public const string SHARED_TEMPLATE_SQLDBNAME		= "STNET_1";
		public const string SHARED_DBNAME					= "ALNOTIA_DBSHARED";
		public const string DBPATH_DEFAULT					= "Database Server AlnoTia";

		public const string IDGUID							= "ID(";

		/// <summary>
		/// Port 25 is the standard SMTP port.
		/// </summary>
		public const int MAIL_DEFAULT_PORTA = 25;

		#region REMOTE PROXY
		public const string THREAD_CLOSING	= "CLOSE_MON";
		public const string THREAD_TREE		= "TREE";
		public const string THREAD_TREEMANAGER	= "MANAGER";
		public const string THREAD_ALL		= "ALL";
		public const string THREAD_MON_MIS	= "MON_MIS";
		public const string THREAD_MON_ALARMS	= "MON_ALARMS";
		public const string THREAD_MON_NOLINK	= "MON_NOLINK";
		public const string THREAD_POLL		= "POLL";
		public const string THREAD_POLL_MIS	= "POLL_MIS";
		public const string THREAD_POLL_ALARMS	= "POLL_ALARMS";
		public const string THREAD_POLL_NOLINK	= "POLL_NOLINK";
		#endregion

		/// <summary>
		/// Both groups use the values 1 and 2 under different meanings, so a bare Int16 does not
		/// say which group it belongs to.
		/// </summary>
		public const Int16 SINOTTICO_MODALITA_LOCALE			= 2;
		public const Int16 SINOTTICO_MODALITA_RETE				= 1;
		public const Int16 SINOTTICO_PANNELLODEFAULT_TPC		= 1;
		public const Int16 SINOTTICO_PANNELLODEFAULT_SINOTTICO	= 2;
	}
}
