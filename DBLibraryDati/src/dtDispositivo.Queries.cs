/*
 * Holds, as constants, the SQL text, column names and DataSet table names that dtDispositivo works
 * with for registered devices, their configured variables, device and variable logs, planned work
 * cycles and HACCP summaries. Many statements stop before a WHERE, end with a trailing space, or
 * carry a {0} composite-format slot. Filters, sort clauses such as ORD_CONF or
 * LOG_DISP_ELENCO_ORDER, or formatted conditions are therefore joined on before the text runs.
 * Several reads come in a SQL Server form and an Access form. The Access form replaces CASE with
 * IIF, nests its joins in parentheses and drops the NODI_INDIRIZZIIP lookup. SQL Server reads also
 * come in pairs with and without WITH(NOLOCK). The private DataSet and adapter fields are
 * per-instance state that persists between calls on the same object.
 */
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	/// <summary> Class(DataSet) di classes of AC access con connessione locale 
	/// </summary>
	public partial class dtDispositivo
	{
		/// <summary> char utilizzato per AS_ALARM = Off
		/// <see cref= "DataLogger.CtrlProcessi.ProcAllarmi"> ordine genAr</see>
		/// </summary>
		public const char AS_ALARM_FALSE = 'N';

		/// <summary> char utilizzato per AS_ALARM = on
		/// <see cref= "DataLogger.CtrlProcessi.ProcAllarmi"> ordine genAr</see>
		/// </summary>
		public const char AS_ALARM_TRUE = 'S';

		/// <summary> char utilizzato per AS_ALARM = on with send mail
		/// <see cref= "DataLogger.CtrlProcessi.ProcAllarmi"> ordine genAr</see>
		/// </summary>
		public const char AS_ALARM_TRUE_WITH_MAIL = 'M';

		/// <summary> Queries SQL <see cref= "dtDispositivo"> usate </see> </summary>
		#region queries
		#region Query apparecchiature
		private const string SEL_DISP = "SELECT * FROM DISPOSITIVI_CORRENTI ";
		/// <summary>
		/// Reaches the series acronym through two inner joins, device to MODULI on IDMODULO and
		/// then MODULI to SERIE on IDSERIE. A device whose module or series row is absent is
		/// dropped from the result rather than returned with a null ACRONIMO. WITH(NOLOCK) reads
		/// those two lookup tables without taking shared locks, so rows from transactions that have
		/// not committed can be seen.
		/// </summary>
		private const string SEL_DISP_SERIE = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE ";
		/// <summary>
		/// Has no WHERE, so a filter is appended to pick devices; run bare, it returns the ID of
		/// every current device.
		/// </summary>
		private const string SEL_ID = "SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI ";
		/// <summary>
		/// The inner join to NODI drops any device whose IDNODO has no node row. IDNODO, DESCRI,
		/// IDMODULO and the ORA_ columns are qualified with the table name because NODI could also
		/// supply same-named columns, which would make the select list ambiguous.
		/// </summary>
		private const string SEL_ELENCO = "SELECT IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, PORTA, INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI, IS_IO, ABILITATO, DISPOSITIVI_CORRENTI.IDMODULO, DISPOSITIVI_CORRENTI.ORA_COMCOM_LETT, DISPOSITIVI_CORRENTI.ORA_CODCOM_IMP, DISPOSITIVI_CORRENTI.MODBUS_ABILITATO, DISPOSITIVI_CORRENTI.MODBUS_TCPIP, EXTRAINFOMAIL_ABILITATO FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO ";
		/// <summary>
		/// Returns only the key and the MONITORAGGIO value. It is the narrow read matching the
		/// UP_MON write.
		/// </summary>
		private const string SEL_MON = "SELECT IDDISPOSITIVO, MONITORAGGIO FROM DISPOSITIVI_CORRENTI ";
		/// <summary>
		/// The text ends at "MONITORAGGIO = ", so the new value and any WHERE must be concatenated
		/// after it. With no WHERE appended, every device row is updated. Each run also sets TIMER
		/// and STATO to null, so changing the monitoring mode discards the state and timer held for
		/// the device.
		/// </summary>
		private const string UP_MON = "UPDATE DISPOSITIVI_CORRENTI SET TIMER = null, STATO = null, MONITORAGGIO = ";

		private const string SEL_HACCP = "SELECT  NODI.NOME, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_1.DESCRI" +
												" + ' (' + NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI_1.PORTA ELSE NODI_INDIRIZZIIP.NOME END" +
												" + '\\' + CAST(DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR AS varchar(20)) + ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento" +
												" FROM         DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN" +
																 " MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN" +
															" NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO  LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI_1.PORTA = NODI_INDIRIZZIIP.ID " +
												" WHERE (MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI_1.HACCP_ABILITATO = 'S') " +
												" GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, NODI.NOME, DISPOSITIVI_CORRENTI_1.DESCRI, DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_1.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";

		private const string INS_TO_DISM = "INSERT INTO DISPOSITIVI_DISMESSI " +
												"(IDDISPOSITIVO, IDMODULO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], DATA_DISMISSIONE ) " +
											" SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDMODULO, DISPOSITIVI_CORRENTI.PORTA, " +
												" DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.NOTE, @DT " +
											" FROM DISPOSITIVI_CORRENTI ";

		/// <summary>
		/// Has no WHERE of its own; without an appended condition it removes every current device.
		/// </summary>
		private const string DEL_DISP = "DELETE FROM DISPOSITIVI_CORRENTI ";

		/// <summary>
		/// IS_SDCARD and SERIAL_NR are written as the literals 'N' and '' rather than as
		/// parameters, so a new device always starts with those values. The device lists built from
		/// LOG_DISP_ELENCO split on SERIAL_NR, so until a serial is stored a new device appears
		/// there in its node\port\address form. Every other column takes the @ parameter of the
		/// same name, and all of those parameters must be supplied.
		/// </summary>
		private const string INS_DISP = "INSERT INTO DISPOSITIVI_CORRENTI " +
												  "(IDDISPOSITIVO, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], ABILITATO, RITARDO_ALLARME, DATA, UTENTE, MONITORAGGIO, DATA_STATO, STATO, TIMER, IS_IO, IS_SETUP, VALSONDA_4, VALSONDA_200, IS_SDCARD, SERIAL_NR, HAVE_MOD, MODPOS_CODCOM, MODPOS_TIPOAPP, MODPOS_INIZIO, ORA_COMCOM_LETT, ORA_CODCOM_IMP, HACCP_CONSENTITO, HACCP_ABILITATO, MODBUS_ABILITATO, MODBUS_TCPIP, EXTRAINFOMAIL_ABILITATO) " +
										  "VALUES (@IDDISPOSITIVO, @IDMODULO, @IDNODO, @PORTA, @INDIRIZZO_NR, @DESCRI, @NOTE, @ABILITATO, @RITARDO_ALLARME, @DATA, @UTENTE, @MONITORAGGIO, @DATA_STATO, @STATO, @TIMER, @IS_IO, @IS_SETUP, @VALSONDA_4, @VALSONDA_200, 'N', '', @HAVE_MOD, @MODPOS_CODCOM, @MODPOS_TIPOAPP, @MODPOS_INIZIO, @ORA_COMCOM_LETT, @ORA_CODCOM_IMP, @HACCP_CONSENTITO, @HACCP_ABILITATO, @MODBUS_ABILITATO, @MODBUS_TCPIP, @EXTRAINFOMAIL_ABILITATO)";

		private const string UPD_DISP = "UPDATE DISPOSITIVI_CORRENTI " +
												"SET IDMODULO=@IDMODULO, " +
													"IDNODO=@IDNODO, " +
													"PORTA=@PORTA, " +
													"INDIRIZZO_NR=@INDIRIZZO_NR, " +
													"DESCRI=@DESCRI, " +
													"[NOTE]=@NOTE, " +
													"ABILITATO=@ABILITATO, " +
													"RITARDO_ALLARME=@RITARDO_ALLARME, " +
													"DATA=@DATA, " +
													"UTENTE=@UTENTE, " +
													"MONITORAGGIO=@MONITORAGGIO, " +
													"DATA_STATO=@DATA_STATO, " +
													"STATO=@STATO, " +
													"TIMER=@TIMER, " +
													"IS_IO=@IS_IO, " +
													"IS_SETUP=@IS_SETUP, " +
													"VALSONDA_4=@VALSONDA_4, " +
													"VALSONDA_200=@VALSONDA_200, " +
													"HACCP_CONSENTITO=@HACCP_CONSENTITO, " +
													"HACCP_ABILITATO=@HACCP_ABILITATO, " +
													"EXTRAINFOMAIL_ABILITATO=@EXTRAINFOMAIL_ABILITATO " +
										"WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
		/// <summary>
		/// The Access form of the device update changes only DESCRI and NOTE, so every other column
		/// edited through UPD_DISP stays as it is on an Access database.
		/// </summary>
		private const string UPD_DISP_ACCESS = "UPDATE DISPOSITIVI_CORRENTI " +
													  "SET DESCRI=@DESCRI, " +
														   "[NOTE]=@NOTE " +
											   "WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
			#region colonne apparecchiature
		/// <summary> Selez procedura utilizzata </summary>
		public const string DISP_SEL = "SEL";
		/// <summary> Id strumento</summary>
		public const string DISP_ID = "IDDISPOSITIVO";
		/// <summary> id modulo </summary>
		public const string DISP_IDMOD = "IDMODULO";
		/// <summary> Acronimo della serie </summary>
		public const string DISP_ACROSERIE = "ACRONIMO";
		/// <summary> id nodo </summary>
		public const string DISP_IDNODO = "IDNODO";
		/// <summary> porta di comunicazione </summary>
		public const string DISP_PORTA = "PORTA";
		/// <summary> indirizzo dello strumento no la reet </summary>
		public const string DISP_IND = "INDIRIZZO_NR";
		/// <summary> descrizione dello strumento </summary>
		public const string DISP_DESCRI = "DESCRI";
		/// <summary> maggiori specifiche dello strumento </summary>
		public const string DISP_NOTE = "NOTE";
		/// <summary> utilizzo modalità monitoraggio</summary>
		public const string DISP_MON = "MONITORAGGIO";
		/// <summary> stato in cui funziona strumento </summary>
		public const string DISP_STATO = "STATO";
		/// <summary> data di inserimento </summary>
		public const string DISP_DATA = "DATA";
		/// <summary> data ultimo cambiamento stato </summary>
		public const string DISP_DATASTATO = "DATA_STATO";
		/// <summary> utente che ha inserito </summary>
		public const string DISP_USER = "UTENTE";
		/// <summary> utilizzo dello strumento </summary>
		public const string DISP_ABILITATO = "ABILITATO";
		/// <summary> secondi di  attesa prima di confermare lo stato dello strumento
		/// <see cref= "DataLogger.CtrlProcessi.ProcMonitoraggio">confronto con orario sul pc </see>
		/// </summary>
		public const string DISP_RITARDO = "RITARDO_ALLARME";
		/// <summary> time utilizzato y tiempo di confronto  vado allo stesso stato
		/// <see cref= "DataLogger.CtrlProcessi.ProcMonitoraggio">confronto con orario sul pc</see>
		/// </summary>
		public const string DISP_TIMER = "TIMER";
		/// <summary> inizio stato </summary>
		public const string DISP_IO = "IS_IO";
		/// <summary> stato del setup dello strumento attivo </summary>
		public const string DISP_SETUP = "IS_SETUP";
		/// <summary> valor analog. 4 mA </summary>
		public const string DISP_4 = "VALSONDA_4";
		/// <summary> valor analog. 20 mA </summary>
		public const string DISP_200 = "VALSONDA_200";
		/// <summary> crea il log sulla SD sul registratore </summary>
		public const string DISP_SDCARD = "IS_SDCARD";
		/// <summary> id univoco </summary>
		public const string DISP_SERIALNR = "SERIAL_NR";
		/// <summary>invio mail in fase allarme</summary>
		public const string DISP_MAIL = "MAILSEND";
		/// <summary> descrizione det stato attuale</summary>
		public const string DISP_STATO_DETT = "DETT_STATO";
		/// <summary> descrizione dello del nodo</summary>
		public const string DISP_NOMENODO = "NOME";

		
		/// <summary> modulo con modbus J bus</summary>
		public const string DISP_HAVE_MOD = "HAVE_MOD";
		/// <summary> porta di comunicazione modbus</summary>
		public const string DISP_MODPOS_CODCOM = "MODPOS_CODCOM";
		/// <summary> tipologia di variabili(modbus)</summary>
		public const string DISP_MODPOS_TIPOAPP = "MODPOS_TIPOAPP";
		/// <summary> posizione di partenza modbus</summary>
		public const string DISP_MODPOS_INIZIO = "MODPOS_INIZIO";
		/// <summary> DataSet di variabili(modbus)</summary>
		public const string DISP_VAL_MOD = "VAL_MOD";

		/// <summary> ora ultima letura dati</summary>
		public const string DISP_ORA_LETT_CODCOM = "ORA_COMCOM_LETT";
		/// <summary> ora ultima configurazione dati</summary>
		public const string DISP_ORA_CONFIG_CODCOM = "ORA_CODCOM_IMP";

		/// <summary> abilitato haccp attivo per il dispositivo</summary>
		public const string DISP_HACCP_CONSENTITO = "HACCP_CONSENTITO";
		/// <summary> Abilitato haccp dall'utente</summary>
		public const string DISP_HACCP_ABILITATO = "HACCP_ABILITATO";
		/// <summary> Abilitato allarme modbus</summary>
		public const string DISP_MODBUS_ABILITATO = "MODBUS_ABILITATO";
		/// <summary> Abilitato modbus dall'utente</summary>
		public const string DISP_MODBUS_TCPIP = "MODBUS_TCPIP";

		/// <summary> descrizione della porta seriale</summary>
		public const string DISP_NOMEPORTA = "NOME_PORTA";

		/// <summary> mail addizionale</summary>
		public const string DISP_EXTRAINFOMAIL_ABILITATO = "EXTRAINFOMAIL_ABILITATO";

		#endregion
		#endregion
		#region Query log dispositivi
		/// <summary>
		/// Has no WHERE or ORDER BY; a filter on device or date has to be appended.
		/// </summary>
		private const string LOG_DISP_SEL = "SELECT * FROM LOG_DISPOSITIVI ";
		private const string LOG_DISP_INS = "INSERT INTO LOG_DISPOSITIVI " +
													"(IDDISPOSITIVO, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, DATA, NR) " +
												"VALUES (@IDDISPOSITIVO, @IDMODULO, @IDNODO, @PORTA, @INDIRIZZO_NR, @DESCRI, @STATO, @MAILSEND, @DATA, @NR)";

		/// <summary>
		/// Same result as LOG_DISP_ELENCO, but both MODULI_DESCRI joins read WITH(NOLOCK). Both {0}
		/// slots take the same formatted text, so any extra condition (it must begin with a
		/// connector such as AND, or be empty) is applied to both branches.
		/// </summary>
		private const string LOG_DISP_ELENCO_NOLOCK = "SELECT MODULO, DESCRI, IDDISPOSITIVO " +
														"FROM (SELECT MODULI_DESCRI.DESCRI AS MODULO, DISPOSITIVI_CORRENTI.DESCRI + ' (S.N.: ' + DISPOSITIVI_CORRENTI.SERIAL_NR + ')' AS DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
																"FROM   DISPOSITIVI_CORRENTI INNER JOIN " +
																			"MODULI_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI.IDMODULO " +
																"WHERE ((DISPOSITIVI_CORRENTI.SERIAL_NR <> '') {0}) " +
																"UNION " +
																"SELECT MODULI_DESCRI_1.DESCRI AS MODULO, DISPOSITIVI_CORRENTI_1.DESCRI + ' (' + NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI_1.PORTA ELSE NODI_INDIRIZZIIP.NOME END + '\\' + CAST(DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR AS varchar(3)) + ')' AS DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO " +
																"FROM   DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN " +
																			"MODULI_DESCRI AS MODULI_DESCRI_1 WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN " +
																			"NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO  LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI_1.PORTA = NODI_INDIRIZZIIP.ID " +
																"WHERE ((DISPOSITIVI_CORRENTI_1.SERIAL_NR = '') {0})) AS DISP ";

		/// <summary>
		/// Builds one device list from two branches. Devices with a serial number are labelled
		/// 'descri (S.N.: serial)'; devices without one are labelled 'descri
		/// (node\port-or-IP-name\address)'. UNION rather than UNION ALL removes duplicate rows. The
		/// whole union sits in the derived table DISP so that LOG_DISP_ELENCO_ORDER can be appended
		/// and sort the combined rows by DESCRI. Example: serial 'A12' on 'Frigo' gives 'Frigo
		/// (S.N.: A12)'.
		/// </summary>
		private const string LOG_DISP_ELENCO = "SELECT MODULO, DESCRI, IDDISPOSITIVO " +
													"FROM (SELECT MODULI_DESCRI.DESCRI AS MODULO, DISPOSITIVI_CORRENTI.DESCRI + ' (S.N.: ' + DISPOSITIVI_CORRENTI.SERIAL_NR + ')' AS DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
															"FROM   DISPOSITIVI_CORRENTI INNER JOIN " +
																		"MODULI_DESCRI ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI.IDMODULO " +
															"WHERE ((DISPOSITIVI_CORRENTI.SERIAL_NR <> '') {0}) " +
															"UNION " +
															"SELECT MODULI_DESCRI_1.DESCRI AS MODULO, DISPOSITIVI_CORRENTI_1.DESCRI + ' (' + NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI_1.PORTA ELSE NODI_INDIRIZZIIP.NOME END  + '\\' + CAST(DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR AS varchar(3)) + ')' AS DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO " +
															"FROM   DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN " +
																		"MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN " +
																		"NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO  LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI_1.PORTA = NODI_INDIRIZZIIP.ID " +
															"WHERE ((DISPOSITIVI_CORRENTI_1.SERIAL_NR = '') {0})) AS DISP ";
		//	FORmatazione Sql
		private const string LOG_DISP_ELENCO_ACCESS = "SELECT MODULO, DESCRI, IDDISPOSITIVO " +
														"FROM   (SELECT MODULI_DESCRI.DESCRI AS MODULO, DISPOSITIVI_CORRENTI.DESCRI + ' (S.N.: ' + DISPOSITIVI_CORRENTI.SERIAL_NR + ')' AS DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
																"FROM DISPOSITIVI_CORRENTI INNER JOIN " +
																	"MODULI_DESCRI ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI.IDMODULO " +
																"WHERE ((DISPOSITIVI_CORRENTI.SERIAL_NR <> '') {0}) " +
																"UNION " +
																"SELECT MODULI_DESCRI_1.DESCRI AS MODULO, DISPOSITIVI_CORRENTI_1.DESCRI + ' (' + NODI.NOME + '\\' + DISPOSITIVI_CORRENTI_1.PORTA + '\\' + DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR  + ')' AS DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO " +
																	"FROM   (DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN " +
																	"MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO) INNER JOIN " +
																	"NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO  " +
																	"WHERE ((DISPOSITIVI_CORRENTI_1.SERIAL_NR = ''){0}) " +
																"  ) AS DISP ";
		//	FORmatazione Sql
		private const string LOG_DISP_ELENCO_ORDER = " ORDER BY DESCRI";

		private const string LOG_DISP_ELENCO_LOG = "SELECT IDDISPOSITIVO, DATA, STATO, DESCRI, MAILSEND FROM LOG_DISPOSITIVI " +
													"WHERE (DATA >= @DATAINIT) AND (DATA <= @DATAEND) ";
		/// <summary>
		/// Sorts the device log entries from LOG_DISP_ELENCO_LOG by DATA.
		/// </summary>
		private const string LOG_DISP_ELENCO_LOGORDER = " ORDER BY DATA";

		#region Query variabili analog
		/// <summary>
		/// NOLOCK variant of LOG_DISP_ELENCOVAR; only the DETTAGLIO_DESCRI description table is
		/// read without shared locks.
		/// </summary>
		private const string LOG_DISP_ELENCOVAR_NOLOCK = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
																"DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, " +
																"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
																"CASE WHEN DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI END AS DESCRI, " +
																"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
																"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI " +
														"FROM DETTAGLIO_DESCRI WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) ";
		private const string LOG_DISP_ELENCOVAR = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
															"CASE WHEN DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI END AS DESCRI, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI " +
													"FROM DETTAGLIO_DESCRI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) ";
		/// <summary>
		/// Groups on every selected column plus ORDINE_VIS. Since nothing is aggregated, this
		/// removes duplicate rows while keeping ORDINE_VIS available for sorting. The result is
		/// then ordered by display order and, within equal orders, by the resolved label.
		/// </summary>
		private const string LOG_DISP_ELENCOVAR_GROUP = " GROUP BY	DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
																	"CASE WHEN DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI END " +
													"ORDER BY " +
														"DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
														"DESCRI";

		/// <summary>
		/// Access form of the variable list. It uses IIF in place of CASE for the
		/// custom-or-standard label choice.
		/// </summary>
		private const string LOG_DISP_ELENCOVAR_ACCESS = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI," +
																" IIF(DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI) AS DESCRI, " +
																" DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI " +
														"FROM DETTAGLIO_DESCRI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) ";
		/// <summary>
		/// Access grouping and ordering. ORDER BY repeats the full IIF expression, where the SQL
		/// Server version sorts on the DESCRI alias.
		/// </summary>
		private const string LOG_DISP_ELENCOVAR_GROUP_ACCESS = " GROUP BY	DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
																	"IIF(DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI) " +
													"ORDER BY " +
														"DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
														"IIF(DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI IS NULL, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.CUSTOM_DESCRI)";
		//	FORmatazione Sql
		#endregion
		
		private const string LOG_DISP_ELENCODATI = "SELECT	IDDISPOSITIVO, " +
																"IDDESCRI, " +
																"VALORE, " +
																"DATA, " +
																"STATO " +
														"FROM LOG_DISPOSITIVI_DETTAGLIO " +
														"WHERE (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINIT AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) ";
		/// <summary>
		/// Sort clause for LOG_DISP_ELENCODATI. The text has no leading space, so it must be joined
		/// after text that ends in a space; the trailing space of the range condition provides one.
		/// </summary>
		private const string LOG_DISP_ELENCODATI_ORDER = "ORDER BY LOG_DISPOSITIVI_DETTAGLIO.DATA";

			#region colonne log dispositivo
		/// <summary> Id strumento</summary>
		public const string LOG_DISP_ID = "IDDISPOSITIVO";
		/// <summary>data esecuzione</summary>
		public const string LOG_DISP_DATA = "DATA";
		/// <summary>numero di fila</summary>
		public const string LOG_DISP_NR = "NR";
		/// <summary> id modulo </summary>
		public const string LOG_DISP_IDMOD = "IDMODULO";
		/// <summary> id nodo </summary>
		public const string LOG_DISP_IDNODO = "IDNODO";
		/// <summary> porta di comunicazione </summary>
		public const string LOG_DISP_PORTA = "PORTA";
		/// <summary> indirizzo dello strumento no la reet </summary>
		public const string LOG_DISP_IND = "INDIRIZZO_NR";
		/// <summary>descrizione dello strumento</summary>
		public const string LOG_DISP_DESCRI = "DESCRI";
		/// <summary>stato dello strumento</summary>
		public const string LOG_DISP_STATO = "STATO";
		/// <summary>descrizione del modulo</summary>
		public const string LOG_DISP_MODULO = "MODULO";
		/// <summary>mail addizionale</summary>
		public const string LOG_DISP_MAIL = "MAILSEND";

		/// <summary>nome del nodo</summary>
		public const string LOG_DISP_ROOT = "ROOT_NAME";
		/// <summary>indirizzo idel nodo</summary>
		public const string LOG_DISP_PATH = "PATH_NAME";
		/// <summary>descrizione dell'errore</summary>
		public const string LOG_DISP_ERR = "EV_DESCRI";
			#endregion

		/// <summary>
		/// The {0} slot must receive a complete condition. That condition decides which device log
		/// entries are removed, and the parentheses keep any OR inside it contained.
		/// </summary>
		private const string LOG_DISP_DEL = "DELETE FROM LOG_DISPOSITIVI WHERE ({0})";
		#endregion
		#region Query configurazione
		/// <summary>
		/// Returns the descriptive label followed by every detail column for the device variables.
		/// DETTAGLIO_DESCRI is read WITH(NOLOCK). There is no language filter, so a condition on
		/// IDLINGUA and device must be appended.
		/// </summary>
		private const string SEL_CONF_NOLOCK = "SELECT DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.* " +
													"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";
		/// <summary>
		/// Locking variant of SEL_CONF_NOLOCK with the same columns and join.
		/// </summary>
		private const string SEL_CONF = "SELECT DETTAGLIO_DESCRI.DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.* " +
													"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";
		/// <summary>
		/// Joins the detail rows to their device only so that a condition on DISPOSITIVI_CORRENTI
		/// columns, such as IDNODO, can be appended. Only the detail columns are returned.
		/// </summary>
		private const string SEL_CONF_NODO = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.* " +
													"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO ";

		/// <summary>
		/// Marks offset variables in two branches. A detail row whose ID is named in some other
		/// row's ID_OFFSET comes back with VALORE negated and OFFS = -1; every other row keeps
		/// VALORE and gets OFFS = 1. Example: an offset row with VALORE 2.5 is returned as -2.5
		/// with OFFS -1. When several rows point at the same ID, the left join repeats it, but
		/// UNION folds the identical copies. The union is wrapped as SETUP so a WHERE and ORD_CONF
		/// can be appended. The NOLOCK hint is on the first branch only.
		/// </summary>
		private const string SEL_CONF_OFFSET_NOLOCK = "SELECT * FROM (" +
															"SELECT	DETTAGLIO_DESCRI.DESCRI, " +
																	"DETTAGLIO_DESCRI.IDLINGUA, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.ID, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.NOME, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM," +
																	"-(1*DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE) AS VALORE, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, -1 AS OFFS, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
															"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI LEFT OUTER JOIN " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
															"WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) " +
															"UNION " +
															"SELECT DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.NOME, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, " +
																	"1 AS OFFS, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
														"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI LEFT OUTER JOIN " +
																	"DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
														"WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) SETUP";
		/// <summary>
		/// Same offset-marking union without NOLOCK. Its joins are parenthesised, a form both SQL
		/// Server and Access accept. Here too VALORE is negated and OFFS is -1 for rows referenced
		/// through ID_OFFSET.
		/// </summary>
		private const string SEL_CONF_OFFSET = "SELECT * FROM (" +
													"SELECT DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.NOME, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM," +
															"-(1*DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE) AS VALORE, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, " +
															"-1 AS OFFS, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
													"FROM (DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI) LEFT OUTER JOIN " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
													"WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) " +
													"UNION " +
													"SELECT DETTAGLIO_DESCRI.DESCRI, DETTAGLIO_DESCRI.IDLINGUA, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.NOME, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, " +
															"1 AS OFFS, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA " +
													"FROM (DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI) LEFT OUTER JOIN " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
													"WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET IS NULL))) SETUP";
		/// <summary>
		/// Sorts the SETUP results by their DESCRI column. The leading space lets it follow the
		/// closing alias or an appended WHERE directly.
		/// </summary>
		private const string ORD_CONF = " ORDER BY DESCRI";
		private const string UPD_CONF = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET " +
														"TIPO=@TIPO, " +
														"NOME=@NOME, " +
														"VAL_MIN = @VAL_MIN, " +
														"VAL_MAX = @VAL_MAX, " +
														"VAL_OFFSET = @VAL_OFFSET, " +
														"RITARDO_ALLARME = @RITARDO_ALLARME, " +
														"VALORE=@VALORE, " +
														"SHARED_DATA=@SHARED_DATA, " +
														"HACCP_ABILITATO=@HACCP_ABILITATO, " +
														"CUSTOM_DESCRI=@CUSTOM_DESCRI, " +
														"EXTRAINFOMAIL_ABILITATO=@EXTRAINFOMAIL_ABILITATO " +
												"WHERE (((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO)=@IDDISP) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR)=@IDVAR))";
		/// <summary>
		/// Access form of the variable update. It changes only CUSTOM_DESCRI, so limits, offset and
		/// flags edited through UPD_CONF stay unchanged on Access.
		/// </summary>
		private const string UPD_CONF_ACCESS = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET " +
														"CUSTOM_DESCRI=@CUSTOM_DESCRI " +
												"WHERE (((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO)=@IDDISP) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR)=@IDVAR))";

		/// <summary>
		/// Creates one variable row with every configuration column. Each of the listed @
		/// parameters must be given a value; AS_ALARM is expected to hold one of the AS_ALARM_ char
		/// codes.
		/// </summary>
		private const string INS_CONF = "INSERT INTO DISPOSITIVI_CORRENTI_DETTAGLIO " +
													" (ID, NOME, IDDISPOSITIVO, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, " +
													" SALVA, PRINCIPALE, ID_MAX, ID_MIN, VAL_MIN, ID_OFFSET, VAL_MAX, VAL_OFFSET, ID_RITARDOALLARME, RITARDO_ALLARME, VALORE, DATA, STATO, TIMER, STEP, INVERTI, AUT_CICLI, ORDINE_VIS, " +
													" ICONANR,ICONATPCNR,DISPLAYNR, EVENTO_PER,SHARED_DATA, FORM_MAX, FORM_MIN, SALVA_LOG, ICONAPR, HACCP_CONSENTITO, HACCP_ABILITATO, AS_ALARM, CAN_CUSTOM_DESCRI, EXTRAINFOMAIL_ABILITATO) " +
												"VALUES " +
													"(@ID, @NOME, @IDDISPOSITIVO, @IDDESCRI, @TIPO, @IMPOSTAZIONI, @FROMSTRUM, @TOSTRUM, @IDVAR, @UDM, @DECIMALI, @VISUALIZZA, " +
													"@SALVA, @PRINCIPALE, @ID_MAX, @ID_MIN, @VAL_MIN, @ID_OFFSET, @VAL_MAX, @VAL_OFFSET, @ID_RITARDOALLARME, @RITARDO_ALLARME, @VALORE, @DATA, @STATO, @TIMER, @STEP, @INVERTI, @AUT_CICLI, @ORDINE_VIS, " +
													"@ICONANR,@ICONATPCNR,@DISPLAYNR, @EVENTO_PER,@SHARED_DATA, @FORM_MAX, @FORM_MIN, @SALVA_LOG, @ICONAPR, @HACCP_CONSENTITO, @HACCP_ABILITATO, @AS_ALARM, @CAN_CUSTOM_DESCRI, @EXTRAINFOMAIL_ABILITATO)";
		/// <summary>
		/// Saves the chart colour and visibility of one variable, addressed by its ID rather than
		/// by device and IDVAR.
		/// </summary>
		private const string UPD_TEMPLATES = "UPDATE	DISPOSITIVI_CORRENTI_DETTAGLIO " +
													"SET ST_COLOR=@ST_COLOR, ST_SHOW=@ST_SHOW " +
													"WHERE (ID=@ID)";

		private const string RESET_DETT_FORNODE = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET STATO = NULL, DATA = NULL " +
														"FROM DISPOSITIVI_CORRENTI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO WHERE (IDNODO = @IDNODO)";
		/// <summary>
		/// Clears the stored state and timestamp of all variables of a single device.
		/// </summary>
		private const string RESET_DETT = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET STATO = NULL, DATA = NULL WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
		/// <summary>
		/// Picks a device's setting values that are flagged as settings, saved and shown, and not
		/// flagged to be sent to the instrument. Each flag is compared with the 'S' / 'N' character
		/// codes, and all four conditions must hold for a row to be returned.
		/// </summary>
		private const string SEL_IMPOSTAZIONI = "SELECT ID, VALORE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO) AND (IMPOSTAZIONI = 'S') AND (TOSTRUM = 'N') AND (SALVA = 'S') AND (VISUALIZZA = 'S') ";
		/// <summary>
		/// Has no WHERE; without an appended condition it removes every device's variable rows.
		/// </summary>
		private const string DEL_CONF = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO ";
		#endregion
		#region descrizioni
			#region colonne configurazione
		/// <summary> identificativo univoco descrizione</summary>
		public const string DETT_ID = "ID";
		/// <summary> descrizione personalizzata</summary>
		public const string DETT_NOME = "NOME";
		/// <summary> descrizione utente</summary>
		public const string DETT_DESCRIUTENTE = "DESCRIUTENTE";
		/// <summary> Id dell' dispositivo</summary>
		public const string DETT_IDDISPOSITIVO = "IDDISPOSITIVO";
		/// <summary> Id dell' variabile di setup</summary>
		public const string DETT_IDDESCRI = "IDDESCRI";
		/// <summary> tipologia di dato</summary>
		public const string DETT_TIPO = "TIPO";
		/// <summary>impostazione da macchina a pc</summary>
		public const string DETT_IMPOSTAZIONI = "IMPOSTAZIONI";
		/// <summary>step di modifica per aumento o decremento</summary>
		public const string DETT_STEP = "STEP";
		/// <summary>quando devo impostare dato nello strumento</summary>
		public const string DETT_FROMSTRUM = "FROMSTRUM";
		/// <summary>data di modifica da pc se abilitato</summary>
		public const string DETT_TOSTRUM = "TOSTRUM";
		/// <summary>id macchina indirizzo lan</summary>
		public const string DETT_IDVAR = "IDVAR";
		/// <summary>udm</summary>
		public const string DETT_UDM = "UDM";
		/// <summary>ordine di visualizzazione</summary>
		public const string DETT_NRORDER = "ORDINE_VIS";
		/// <summary>numero decimali</summary>
		public const string DETT_DECIMALI = "DECIMALI";
		/// <summary>visualizza in pagina web</summary>
		public const string DETT_VISUALIZZA = "VISUALIZZA";
		/// <summary>salva il dato corrente sul DB</summary>
		public const string DETT_SALVA = "SALVA";
		/// <summary>se variabile è primaria</summary>
		public const string DETT_PRINCIPALE = "PRINCIPALE";
		/// <summary>valore corrente di setup</summary>
		public const string DETT_VALORE = "VALORE";
		/// <summary>indica l'input profile.aliveignazionem deve occupare già setup</summary>
		public const string DETT_IMPOSTAZIONE = "IMPOSTAZIONE";
		/// <summary>variabile utilizzata come massimo nel grafico e allarme</summary>
		public const string DETT_ID_MAX = "ID_MAX";
		/// <summary>variabile utilizzata come minimo nel grafico e allarme</summary>
		public const string DETT_ID_MIN = "ID_MIN";
		/// <summary>valore massimo per setup</summary>
		public const string DETT_VAL_MAX = "VAL_MAX";
		/// <summary>valore minimo per setup</summary>
		public const string DETT_VAL_MIN = "VAL_MIN";
		/// <summary>variabile utilizzata come offset</summary>
		public const string DETT_ID_OFFSET = "ID_OFFSET";
		/// <summary>valore offset per setup</summary>
		public const string DETT_VAL_OFFSET = "VAL_OFFSET";
		/// <summary>variabile utilizzata come ritardo allarme, ha valenza per dispositivo</summary>
		public const string DETT_IDRITARDO_ALLARME = "ID_RITARDOALLARME";
		/// <summary>valore ritardo allarme</summary>
		public const string DETT_RITARDO_ALLARME = "RITARDO_ALLARME";
		/// <summary>ora ultimo cambiamento</summary>
		public const string DETT_DATA = "DATA";
		/// <summary>stato corrente valore (allarme,OK)</summary>
		public const string DETT_STATO = "STATO";
		/// <summary>ora ultimo cambiamento stato</summary>
		public const string DETT_TIMER = "TIMER";
		/// <summary>descrizione chiave</summary>
		public const string DETT_DESCRI = "DESCRI";
        /// <summary>descrizione utente</summary>
        public const string DETT_CAN_DESCRI_CUSTOM = "CAN_CUSTOM_DESCRI";
        /// <summary> descrizione utente</summary>
        public const string DETT_DESCRI_CUSTOM = "CUSTOM_DESCRI";
		/// <summary>state inverted ON-OUT</summary>
		public const string DETT_INVERTI = "INVERTI";
		/// <summary>autociclo</summary>
		public const string DETT_AUTOCICLO = "AUT_CICLI";
		/// <summary>input in allarme</summary>
		public const string DETT_IN_ALLARME = "INPUT_ALLARME";
		/// <summary>offset</summary>
		public const string DETT_ISOFFSET = "OFFS";

		/// <summary> numero dell'icona per la priorità 1</summary>
		public const string DETT_NRICONA = "ICONANR";
		/// <summary> numero dell'icona in caso di evento</summary>
		public const string DETT_PRIORITA_ICONA = "ICONAPR";
		/// <summary> numero dell'icona RTEO PC</summary>
		public const string DETT_NRICONATPC = "ICONATPCNR";
		/// <summary> se variabile da mostrare sul display esterno</summary>
		public const string DETT_NRDISPLAY = "DISPLAYNR";
		/// <summary> abilito il salvataggio periodico su db</summary>
		public const string DETT_SALVALOG = "SALVA_LOG";
		/// <summary> tipo di ricerca se evento o monitoraggio</summary>
		public const string DETT_EVENT_FOR = "EVENTO_PER";
		/// <summary> colore  show x grafico</summary>
		public const string DETT_GR_SHOW = "ST_SHOW";
		/// <summary> coloree visualizzazione x grafico</summary>
		public const string DETT_GR_COLOR = "ST_COLOR";
		/// <summary> se variabile da condividere per plc</summary>
		public const string DETT_SHDATA = "SHARED_DATA";
		/// <summary> minimo del form, vale sia per allarme che per configurazione</summary>
		public const string DETT_FORM_MIN = "FORM_MIN";
		/// <summary> massimo del form, vale sia per allarme che per configurazione</summary>
		public const string DETT_FORM_MAX = "FORM_MAX";
			#endregion
		#region colonne x elenco dati strumento
			/// <summary> id nodo </summary>
		public const string DETT_NODO = "IDNODO";
		/// <summary> porta di comunicazione </summary>
		public const string DETT_PORTA = "PORTA";
		/// <summary> indirizzo dello strumento no la reet </summary>
		public const string DETT_INDIRIZZO = "INDIRIZZO_NR";
			/// <summary>qualora monitoraggio la dispositiva var è analogico è DIGITALE</summary>
		public const string DETT_TIPOVAR = "TIPO_VAR";
			/// <summary>descrizione min</summary>
			public const string DETT_MIN_DESCRI = "DETT_MIN_DESCRI";
			/// <summary>colore min</summary>
			public const string DETT_MIN_COLOR = "DETT_MIN_COLOR";
			/// <summary>visualizza min</summary>
			public const string DETT_MIN_SHOW = "DETT_MIN_SHOW";
			/// <summary>descrizione max</summary>
			public const string DETT_MAX_DESCRI = "DETT_MAX_DESCRI";
			/// <summary>colore max</summary>
			public const string DETT_MAX_COLOR = "DETT_MAX_COLOR";
			/// <summary>visualizza max</summary>
			public const string DETT_MAX_SHOW = "DETT_MAX_SHOW";
		/// <summary>abilitato haccp su variabile di setup</summary>
		public const string DETT_HACCP_CONSENTITO = "HACCP_CONSENTITO";
		/// <summary>abilitato haccp su stato variabile di setup</summary>
		public const string DETT_HACCP_ABILITATO = "HACCP_ABILITATO";
		/// <summary>allarme abilitato</summary>
		public const string DETT_AS_ALARM = "AS_ALARM";
		/// <summary>mail addizionale</summary>
		public const string DETT_EXTRAINFOMAIL_ABILITATO = "EXTRAINFOMAIL_ABILITATO";
				#endregion
		#endregion
		#region queries variabili analog
		/// <summary>
		/// Returns the full runtime view of each variable together with its device's node, port and
		/// address. The detail NOME is aliased to DESCRIUTENTE and the standard
		/// DETTAGLIO_DESCRI.DESCRI is aliased to NOME, so in this result NOME holds the standard
		/// label. The inner join to VARIABILI drops any detail row whose IDVAR is absent there, and
		/// no language filter is included.
		/// </summary>
		private const string SEL_VAR = "SELECT	DISPOSITIVI_CORRENTI.IDNODO, " +
													"DISPOSITIVI_CORRENTI.PORTA, " +
													"DISPOSITIVI_CORRENTI.INDIRIZZO_NR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ID, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM,  " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET,  " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.STATO, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, " +
													"DETTAGLIO_DESCRI.DESCRI AS NOME, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, " +
													"VARIABILI.TIPO_VAR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA_LOG, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
												"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN DETTAGLIO_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
												"INNER JOIN VARIABILI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR ";
		private const string VAR_UPD = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX = @MAX, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN = @MIN, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET = @OFFSET, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE = @VAL, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DATA = @DT, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.STATO = @STATO, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER = @TIMER " +
											"WHERE (((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO)=@IDDISP) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR)=@IDVAR))";
		/// <summary>
		/// Removes a single variable row using the same device-plus-IDVAR key as VAR_UPD and
		/// UPD_CONF.
		/// </summary>
		private const string VAR_DEL = "DELETE FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (((DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO)=@IDDISP) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR)=@IDVAR))";
		private const string LINGUA = "IDLINGUA";
		#endregion
		#region queries stati dispositivo
		/// <summary>
		/// Same text as SEL_DISP. It returns every device column so the device state columns can be
		/// read; a filter must be appended.
		/// </summary>
		private const string SEL_STATO = "SELECT * FROM DISPOSITIVI_CORRENTI ";
		private const string STATO_UPD = "UPDATE DISPOSITIVI_CORRENTI SET " +
													"STATO = @STATO, " +
													"TIMER = @TIMER, " +
													"DATA_STATO = @DT " +
											"WHERE IDDISPOSITIVO=@IDDISP ";
		#endregion
		#region queries log dettaglio
		/// <summary>
		/// Unfiltered read of the variable log; a condition is appended.
		/// </summary>
		private const string LOG_SEL = "SELECT * FROM LOG_DISPOSITIVI_DETTAGLIO ";
		/// <summary>
		/// Appends one reading to the variable log, with the limits and offset in force at that
		/// moment stored beside the value.
		/// </summary>
		private const string LOG_INS = "INSERT INTO [LOG_DISPOSITIVI_DETTAGLIO] " +
													" ([IDDISPOSITIVO],[IDDESCRI],[VAL_MAX],[VAL_MIN],[VAL_OFFSET],[VALORE],[DATA],[STATO]) " +
										 "VALUES " +
													"(@IDDISPOSITIVO,@IDDESCRI,@VAL_MAX,@VAL_MIN,@VAL_OFFSET,@VALORE,@DATA,@STATO)";

		private const string LOG_ANA_MON_WITHOUT_NOLOCK = "SELECT LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO, LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI, LOG_DISPOSITIVI_DETTAGLIO.VALORE, LOG_DISPOSITIVI_DETTAGLIO.DATA, '' as DESCRI, LOG_DISPOSITIVI_DETTAGLIO.VAL_MAX, LOG_DISPOSITIVI_DETTAGLIO.VAL_MIN " +
														"FROM LOG_DISPOSITIVI_DETTAGLIO " +
														"WHERE (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINIT AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) ";
		/// <summary>
		/// NOLOCK variant of LOG_ANA_MON_WITHOUT_NOLOCK with the same range and columns.
		/// </summary>
		private const string LOG_ANA_MON = "SELECT LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO, LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI, LOG_DISPOSITIVI_DETTAGLIO.VALORE, LOG_DISPOSITIVI_DETTAGLIO.DATA, '' as DESCRI, LOG_DISPOSITIVI_DETTAGLIO.VAL_MAX, LOG_DISPOSITIVI_DETTAGLIO.VAL_MIN " +
														"FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK) " +
														"WHERE (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINIT AND LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) ";
		/// <summary>
		/// Sorts log readings chronologically.
		/// </summary>
		private const string LOG_ORDER = " ORDER BY LOG_DISPOSITIVI_DETTAGLIO.DATA";

		/// <summary>
		/// Lists the devices that have variable-log rows, in three UNION branches. The first takes
		/// decommissioned devices from DISPOSITIVI_DISMESSI. The second takes current devices with
		/// a serial number, labelled with 'S.N.'. The third takes current devices labelled with
		/// node\port-or-IP-name\address. The inner joins to the log table keep only devices with at
		/// least one reading, and GROUP BY reduces each device to one row per label. Only the first
		/// MODULI_DESCRI join is read WITH(NOLOCK).
		/// </summary>
		private const string LOG_STRUMENTI_NOLOCK = "SELECT '' as NOME, DISPOSITIVI_DISMESSI.IDDISPOSITIVO, DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI AS Strumento " +
														"FROM LOG_DISPOSITIVI_DETTAGLIO INNER JOIN DISPOSITIVI_DISMESSI ON LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_DISMESSI.IDDISPOSITIVO INNER JOIN MODULI_DESCRI WITH(NOLOCK) ON DISPOSITIVI_DISMESSI.IDMODULO = MODULI_DESCRI.IDMODULO WHERE       (MODULI_DESCRI.IDLINGUA = " +
														"@IDLINGUA) GROUP BY DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI, DISPOSITIVI_DISMESSI.IDDISPOSITIVO " +
														"UNION " +
														"SELECT '' as NOME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI + ' (S.N.: ' + DISPOSITIVI_CORRENTI.SERIAL_NR + ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento FROM  DISPOSITIVI_CORRENTI INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO WHERE       " +
														"(MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI.SERIAL_NR <> '') GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.SERIAL_NR " +
														"UNION " +
														"SELECT NODI.NOME, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_1.DESCRI + ' (' + NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI_1.PORTA ELSE NODI_INDIRIZZIIP.NOME END + '\\' + CAST(DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR AS varchar(20)) + ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento FROM DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO INNER JOIN NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI_1.PORTA = NODI_INDIRIZZIIP.ID " +
														"WHERE (MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, NODI.NOME, DISPOSITIVI_CORRENTI_1.DESCRI, DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_1.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";

		/// <summary>
		/// The same three-branch list of logged devices without lock hints. Labels are built with
		/// the || operator, and the path always uses PORTA because there is no NODI_INDIRIZZIIP
		/// join.
		/// </summary>
		private const string LOG_STRUMENTI = "SELECT '' as NOME, DISPOSITIVI_DISMESSI.IDDISPOSITIVO, DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI AS Strumento " +
													"FROM LOG_DISPOSITIVI_DETTAGLIO INNER JOIN DISPOSITIVI_DISMESSI ON LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_DISMESSI.IDDISPOSITIVO INNER JOIN MODULI_DESCRI  ON DISPOSITIVI_DISMESSI.IDMODULO = MODULI_DESCRI.IDMODULO WHERE       (MODULI_DESCRI.IDLINGUA = " +
													"@IDLINGUA) GROUP BY DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI, DISPOSITIVI_DISMESSI.IDDISPOSITIVO " +
													"UNION " +
													"SELECT '' as NOME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI || ' (S.N.: ' || DISPOSITIVI_CORRENTI.SERIAL_NR || ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento " +
													"FROM DISPOSITIVI_CORRENTI INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO WHERE       " +
													"(MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI.SERIAL_NR <> '') GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.SERIAL_NR " +
													"UNION " +
													"SELECT NODI.NOME, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_1.DESCRI || ' (' || NODI.NOME || '\\' ||  DISPOSITIVI_CORRENTI_1.PORTA || '\\' || CAST(DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR AS varchar(2)) || ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento " +
													"FROM DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO INNER JOIN NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO " +
													"WHERE (MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, NODI.NOME, DISPOSITIVI_CORRENTI_1.DESCRI, DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_1.PORTA";
		/// <summary>
		/// Access form of the logged-device list. The multi-table joins are parenthesised, and
		/// node, port and address are concatenated with + without a CAST.
		/// </summary>
		private const string LOG_STRUMENTI_ACCESS = "SELECT '' as NOME, DISPOSITIVI_DISMESSI.IDDISPOSITIVO, DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI AS Strumento " +
														"FROM (LOG_DISPOSITIVI_DETTAGLIO INNER JOIN DISPOSITIVI_DISMESSI ON LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_DISMESSI.IDDISPOSITIVO) INNER JOIN MODULI_DESCRI ON DISPOSITIVI_DISMESSI.IDMODULO = MODULI_DESCRI.IDMODULO WHERE       (MODULI_DESCRI.IDLINGUA = @IDLINGUA) GROUP BY DISPOSITIVI_DISMESSI.DESCRI, MODULI_DESCRI.DESCRI, DISPOSITIVI_DISMESSI.IDDISPOSITIVO " +
														"UNION " +
														"SELECT '' as NOME, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI + ' (S.N.: ' + DISPOSITIVI_CORRENTI.SERIAL_NR + ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento FROM  (DISPOSITIVI_CORRENTI INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI_1.IDMODULO) INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO WHERE      " +
														"(MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI.SERIAL_NR <> '') GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI, DISPOSITIVI_CORRENTI.SERIAL_NR " +
														"UNION " +
														"SELECT NODI.NOME, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_1.DESCRI + ' (' + NODI.NOME + '\\' + DISPOSITIVI_CORRENTI_1.PORTA + '\\' + DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR  + ')' AS DESCRI, MODULI_DESCRI_1.DESCRI AS Strumento " +
															"FROM ((DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 INNER JOIN MODULI_DESCRI AS MODULI_DESCRI_1 ON DISPOSITIVI_CORRENTI_1.IDMODULO = MODULI_DESCRI_1.IDMODULO) INNER JOIN LOG_DISPOSITIVI_DETTAGLIO AS LOG_DISPOSITIVI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO_1.IDDISPOSITIVO) INNER JOIN NODI ON DISPOSITIVI_CORRENTI_1.IDNODO = NODI.IDNODO " +
															"WHERE (MODULI_DESCRI_1.IDLINGUA = @IDLINGUA) GROUP BY MODULI_DESCRI_1.DESCRI, DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO, NODI.NOME, DISPOSITIVI_CORRENTI_1.DESCRI, DISPOSITIVI_CORRENTI_1.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_1.PORTA";

		/// <summary>
		/// For one device and time window, returns per variable the highest VAL_MAX and lowest
		/// VAL_MIN logged. Rows with a null VALORE are left out. Example: VAL_MAX values 8 and 9
		/// with VAL_MIN values 2 and 1 give 9 and 1.
		/// </summary>
		private const string LOG_GRANDEZZE_WITHOUT_NOLOCK = "SELECT IDDESCRI, MAX(LOG_DISPOSITIVI_DETTAGLIO.VAL_MAX) AS VAL_MAX, MIN(LOG_DISPOSITIVI_DETTAGLIO.VAL_MIN) AS VAL_MIN " +
																"FROM LOG_DISPOSITIVI_DETTAGLIO  WHERE (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINIT) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) " +
																	"AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) " +
																"GROUP BY IDDESCRI";
		/// <summary>
		/// NOLOCK variant of LOG_GRANDEZZE_WITHOUT_NOLOCK; the filters and grouping are identical.
		/// </summary>
		private const string LOG_GRANDEZZE = "SELECT IDDESCRI, MAX(LOG_DISPOSITIVI_DETTAGLIO.VAL_MAX) AS VAL_MAX, MIN(LOG_DISPOSITIVI_DETTAGLIO.VAL_MIN) AS VAL_MIN " +
													"FROM LOG_DISPOSITIVI_DETTAGLIO WITH(NOLOCK)  WHERE (LOG_DISPOSITIVI_DETTAGLIO.DATA >= @DTINIT) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDISP) " +
														"AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) AND (LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) " +
													"GROUP BY IDDESCRI";
		/// <summary> colonne  aggiunta al log </summary>
		public const string LOG_ID = "ID";
		/// <summary> Id dell' dispositivo</summary>
		public const string LOG_IDDISPOSITIVO = "IDDISPOSITIVO";
		/// <summary> Id dell' variabile di setup</summary>
		public const string LOG_IDDESCRI = "IDDESCRI";
		/// <summary>valore più alto trovato</summary>
		public const string LOG_VAL_MAX = "VAL_MAX";
		/// <summary>valore più basso trovato</summary>
		public const string LOG_VAL_MIN = "VAL_MIN";
		/// <summary>offset del sensore</summary>
		public const string LOG_VAL_OFFSET = "VAL_OFFSET";
		/// <summary>valore x analisi</summary>
		public const string LOG_VALORE = "VALORE";
		/// <summary>ora ultimo cambiamento</summary>
		public const string LOG_DATA = "DATA";
		/// <summary>stato corrente dispositivo (allarme,OK,sensore rotto)</summary>
		public const string LOG_STATO = "STATO";
		/// <summary>
		/// The {0} slot must hold a full condition choosing which variable-log rows are removed.
		/// </summary>
		private const string LOG_DEL = "DELETE FROM LOG_DISPOSITIVI_DETTAGLIO WHERE ({0})";
		/// <summary> porta di comunicazione </summary>
		public const string PORTA_ID = "PORTA";
		/// <summary> id nodo della porta </summary>
		public const string PORTA_IDNODO = "IDNODO";
		#endregion
		#region queries cicli
		/// <summary>
		/// Unfiltered read of the planned-cycle rows; a device filter is appended.
		/// </summary>
		private const string CIC_SEL = "SELECT * FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ";
		/// <summary>
		/// The RIGHT OUTER JOIN keeps every planned cycle even when no CICLI_FASI row matches its
		/// IDCICLO and current FASE. In that case DESCRI and DURATA come back null while RESIDUO
		/// and the dates are still returned.
		/// </summary>
		private const string CIC_SEL_DETT = "SELECT CICLI_FASI.DESCRI, CICLI_FASI.DURATA, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.RESIDUO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO,DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.CICLICO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATAPIANIFICAZIONE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_INIZIO_FASE, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_FINE_FASE,DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE_INIZIALE " +
										"FROM CICLI_FASI RIGHT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI_FASI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO AND CICLI_FASI.FASE = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE ";
		private const string CIC_SEL_EVENTO = "SELECT	DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.CICLICO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE_INIZIALE " +
												"FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
												"WHERE (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO = 'S') AND (DISPOSITIVI_CORRENTI.ABILITATO = 'S') AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATA_FINE_FASE <= @INIZIO) AND (DISPOSITIVI_CORRENTI.IDNODO = @IDNODO) " +
												"UNION	SELECT DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.CICLICO, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE, " +
														"DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.FASE_INIZIALE " +
												"FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
												"WHERE (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO = 'N') AND (DISPOSITIVI_CORRENTI.ABILITATO = 'S') AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.DATAPIANIFICAZIONE < @INIZIO) AND (DISPOSITIVI_CORRENTI.IDNODO = @IDNODO)";
		/// <summary>
		/// Returns the device IDs of all cycles flagged as started, across every node.
		/// </summary>
		private const string CIC_SEL_INCORSO = "SELECT     IDDISPOSITIVO FROM         DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE     (AVVIATO = 'S')";
		private const string CIC_SEL_FASE = "SELECT CICLI_FASI.DURATA, CICLI_FASI_DETTAGLIO.* FROM CICLI_FASI INNER JOIN CICLI_FASI_DETTAGLIO ON CICLI_FASI.IDFASE = CICLI_FASI_DETTAGLIO.IDFASE INNER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI_FASI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO WHERE(CICLI_FASI.FASE = @FASE) AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO = @IDDISP) ";
		/// <summary>
		/// Same as CIC_SEL_FASE but selects the phase by IDFASE and also returns its FASE number,
		/// so the caller learns which phase number the ID belongs to.
		/// </summary>
		private const string CIC_SEL_FASE_GUID = "SELECT CICLI_FASI.FASE, CICLI_FASI.DURATA, CICLI_FASI_DETTAGLIO.* FROM CICLI_FASI INNER JOIN CICLI_FASI_DETTAGLIO ON CICLI_FASI.IDFASE = CICLI_FASI_DETTAGLIO.IDFASE INNER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI_FASI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO WHERE(CICLI_FASI.IDFASE = @IDFASE) AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO = @IDDISP) ";
		/// <summary>
		/// Plans a cycle for a device. DATA_INIZIO_FASE and DATA_FINE_FASE are not set here and are
		/// filled later through CIC_UP_FASE.
		/// </summary>
		private const string CIC_INS = "INSERT INTO DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
													"(IDDISPOSITIVO,IDCICLO,AVVIATO,DATAPIANIFICAZIONE,FASE,DURATA,RESIDUO,CICLICO,FASE_INIZIALE ) " +
													"VALUES (@IDDISPOSITIVO,@IDCICLO,@AVVIATO,@DATAPIANIFICAZIONE,@FASE,@DURATA,@RESIDUO,@CICLICO, @FASE_INIZIALE )";
		/// <summary>
		/// Changes the plan but not FASE or the phase dates. It is keyed only on IDDISPOSITIVO, so
		/// it acts on every planned-cycle row of that device.
		/// </summary>
		private const string CIC_UP = "UPDATE DISPOSITIVI_CORRENTI_CICLIPIANIFICATI SET " +
													"IDCICLO=@IDCICLO," +
													"AVVIATO=@AVVIATO," +
													"DATAPIANIFICAZIONE=@DATAPIANIFICAZIONE," +
													"CICLICO=@CICLICO, " +
													"FASE_INIZIALE =@FASE_INIZIALE " +
											"WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
		private const string CIC_UP_FASE = "UPDATE DISPOSITIVI_CORRENTI_CICLIPIANIFICATI SET " +
													"AVVIATO=@AVVIATO," +
													"FASE=@FASE,DATA_INIZIO_FASE=@DATA_INIZIO_FASE,DATA_FINE_FASE=@DATA_FINE_FASE " +
											"WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
		/// <summary>
		/// Closes the cycle by setting FASE to 0 and nulling the planned date and both phase dates.
		/// With those nulls the row no longer meets either date comparison in CIC_SEL_EVENTO, so it
		/// stops being selected until it is planned again.
		/// </summary>
		private const string CIC_CHIUDI_FASE = "UPDATE DISPOSITIVI_CORRENTI_CICLIPIANIFICATI " +
													"SET AVVIATO=@AVVIATO,FASE=0,DATAPIANIFICAZIONE=null,DATA_INIZIO_FASE=null,DATA_FINE_FASE=null " +
													"WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
		/// <summary>
		/// Removes every planned-cycle row of the given device.
		/// </summary>
		private const string CIC_DEL = "DELETE FROM DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
		/// <summary> id dispositivo</summary>
		public const string CIC_IDDISPOSITIVO = "IDDISPOSITIVO";
		/// <summary> id ciclo</summary>
		public const string CIC_IDCICLO = "IDCICLO";
		/// <summary> se attivo o no attivo</summary>
		public const string CIC_AVVIATO = "AVVIATO";
		/// <summary> data start ciclo</summary>
		public const string CIC_DATAPIANIFICAZIONE = "DATAPIANIFICAZIONE";
		/// <summary> inizio fase</summary>
		public const string CIC_DATAINIZIOFASE = "DATA_INIZIO_FASE";
		/// <summary> fine fase</summary>
		public const string CIC_DATAFINEFASE = "DATA_FINE_FASE";
		/// <summary> numero fase attuale</summary>
		public const string CIC_FASE = "FASE";
		/// <summary> durata fase corrente </summary>
		public const string CIC_DURATA = "DURATA";
		/// <summary> durata assente, vuota </summary>
		public const string CIC_RESIDUO = "RESIDUO";
		/// <summary> se ciclico </summary>
		public const string CIC_CICLICO = "CICLICO";
		/// <summary> descrizione fase corrente </summary>
		public const string CIC_DESCRIFASE = "DESCRI";
		/// <summary> fase iniziale quando devo partire</summary>
		public const string CIC_FASEINI = "FASE_INIZIALE";
		#endregion
		#region queries haccp
		/// <summary>nome dispositivo</summary>
		public const string HACCP_NAME = "HACCP_Name";
		/// <summary>udm</summary>
		public const string HACCP_UdM = "HACCP_UdM";
		/// <summary>minimo</summary>
		public const string HACCP_min = "HACCP_min";
		/// <summary>massimo</summary>
		public const string HACCP_MAX = "HACCP_MAX";
		/// <summary>media 00-01</summary>
		public const string HACCP_h00 = "HACCP_h00";
		/// <summary>media 01-02</summary>
		public const string HACCP_h01 = "HACCP_h01";
		/// <summary>media 02-03</summary>
		public const string HACCP_h02 = "HACCP_h02";
		/// <summary>media 03-04</summary>
		public const string HACCP_h03 = "HACCP_h03";
		/// <summary>media 04-05</summary>
		public const string HACCP_h04 = "HACCP_h04";
		/// <summary>media 05-06</summary>
		public const string HACCP_h05 = "HACCP_h05";
		/// <summary>media 06-07</summary>
		public const string HACCP_h06 = "HACCP_h06";
		/// <summary>media 07-08</summary>
		public const string HACCP_h07 = "HACCP_h07";
		/// <summary>media 08-09</summary>
		public const string HACCP_h08 = "HACCP_h08";
		/// <summary>media 09-10</summary>
		public const string HACCP_h09 = "HACCP_h09";
		/// <summary>media 10-11</summary>
		public const string HACCP_h10 = "HACCP_h10";
		/// <summary>media 11-12</summary>
		public const string HACCP_h11 = "HACCP_h11";
		/// <summary>media 12-13</summary>
		public const string HACCP_h12 = "HACCP_h12";
		/// <summary>media 13-14</summary>
		public const string HACCP_h13 = "HACCP_h13";
		/// <summary>media 14-15</summary>
		public const string HACCP_h14 = "HACCP_h14";
		/// <summary>media 15-16</summary>
		public const string HACCP_h15 = "HACCP_h15";
		/// <summary>media 16-17</summary>
		public const string HACCP_h16 = "HACCP_h16";
		/// <summary>media 17-18</summary>
		public const string HACCP_h17 = "HACCP_h17";
		/// <summary>media 18-19</summary>
		public const string HACCP_h18 = "HACCP_h18";
		/// <summary>media 19-20</summary>
		public const string HACCP_h19 = "HACCP_h19";
		/// <summary>media 20-21</summary>
		public const string HACCP_h20 = "HACCP_h20";
		/// <summary>media 21-22</summary>
		public const string HACCP_h21 = "HACCP_h21";
		/// <summary>media 22-23</summary>
		public const string HACCP_h22 = "HACCP_h22";
		/// <summary>media 23-24</summary>
		public const string HACCP_h23 = "HACCP_h23";
		/// <summary>
		/// Lists the variables that are HACCP-enabled on the variable (HACCP_ABILITATO = 1), saved
		/// (SALVA = 'S') and on an HACCP-enabled device (HACCP_ABILITATO = 'S'), together with
		/// their unit, decimals and a node\port-or-IP-name\address PATH. The {0} slot sits before
		/// ORDER BY, so it must be empty or an AND condition. Rows are sorted by the same PATH
		/// expression and then by DISPLAYNR.
		/// </summary>
		private const string SEL_HACCP_MIS = "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, " +
													"DETTAGLIO_DESCRI.DESCRI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI.DESCRI AS NOME, " +
													"NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END  + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar(20)) AS PATH " +
												"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN " +
													"DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI INNER JOIN " +
													"DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN " +
													"NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID " +
												"WHERE (DISPOSITIVI_CORRENTI_DETTAGLIO.HACCP_ABILITATO = 1) AND (DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA = 'S') AND (DISPOSITIVI_CORRENTI.HACCP_ABILITATO = 'S') {0} " +
													"ORDER BY NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END  + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS varchar(20)), " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR";

		private const string SEL_HACCP_VAL = "SELECT AVG(LOG_DISPOSITIVI_DETTAGLIO.VALORE) AS VALUE, " +
														"DATEADD(month, (YEAR(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1900) * 12 + MONTH(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1,DAY(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1) + DATEADD(ss, { fn HOUR(LOG_DISPOSITIVI_DETTAGLIO.DATA) } * 3600, 0) AS DATA " +
												"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO AND " +
													"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI " +
												"WHERE     (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = @IDDESCRI) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDEVICE) AND (LOG_DISPOSITIVI_DETTAGLIO.DATA > @DTINI) AND (LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) " +
												"GROUP BY DATEADD(month, (YEAR(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1900) * 12 + MONTH(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1,DAY(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1) + DATEADD(ss, { fn HOUR(LOG_DISPOSITIVI_DETTAGLIO.DATA) } * 3600, 0)";

		private const string SEL_HACCP_MAXmin = "SELECT MIN(LOG_DISPOSITIVI_DETTAGLIO.VALORE) AS min, MAX(LOG_DISPOSITIVI_DETTAGLIO.VALORE) AS MAX, " +
																"DATEADD(month, (YEAR(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1900) * 12 + MONTH(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1,DAY(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1) AS DATA " +
														"FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN LOG_DISPOSITIVI_DETTAGLIO ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO AND " +
															"DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI " +
														"WHERE (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = @IDDESCRI) AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = @IDDEVICE) " +
															"AND (LOG_DISPOSITIVI_DETTAGLIO.DATA > @DTINI) AND (LOG_DISPOSITIVI_DETTAGLIO.DATA <= @DTEND) " +
														"GROUP BY DATEADD(month, (YEAR(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1900) * 12 + MONTH(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1,DAY(LOG_DISPOSITIVI_DETTAGLIO.DATA) - 1)";

		#endregion
		
		#endregion

		#region variabili
		/// <summary>
		/// Instance-level DataSets, so whatever rows they hold stay available between calls on the
		/// same dtDispositivo object until they are replaced.
		/// </summary>
		private System.Data.DataSet _dsLocalClone_REFRESH;
		private System.Data.DataSet _dsLocalClone_SINGLEREFRESH;
		private System.Data.DataSet _dsLocalClone_LOG;

		/// <summary>
		/// Adapters kept as fields rather than locals, so each one, once assigned, is reused across
		/// calls on the same instance.
		/// </summary>
		private WTDataAdapter _da_DETT;
		private WTDataAdapter _da_CONFIG;
		private WTDataAdapter _da_OFFSET;
		private WTDataAdapter _da_MON;
		private WTDataAdapter _da_STATO;
		private WTDataAdapter _da_CICLO;
		/// <summary>
		/// Starts at 0 on every new instance until some code assigns it.
		/// </summary>
		private int _iCountDeviceLASTRefresh;
		#endregion
		#region costanti
			/// <summary> <see cref= "dtDispositivo"> tabelle aggiunte </see> DataSet </summary>
			#region name table
		private const string DISP_TABELENCO = "ELENCO";
		/// <summary>
		/// Names given to DataSet tables; code that adds a table and code that reads it back must
		/// use the same constant.
		/// </summary>
		private const string DISP_TABMONI = "MONITORAGGI";
		private const string DISP_TABDETTAGLIO = "STRUMENTO";
		private const string DISP_TABCONFIG = "CONFIGURAZIONE";
		private const string DISP_TABCONFIGDESCRI = "CONFIGURAZIONE_DESCRIZIONI";
		private const string DISP_TABOFFSET = "OFFSET";
		private const string DISP_TABCICLO = "CICLO";
		private const string MON = "MON";
		private const string STATO = "STATI";

			#endregion
		#endregion
        /// <summary>
        /// Column alias that SEL_INFONET gives to the node name.
        /// </summary>
        public const string INFO_NODO = "INFO_NODO";
        /// <summary>
        /// Column alias that SEL_INFONET gives to the device description.
        /// </summary>
        public const string INFO_DISP = "INFO_DISP";
        private const string SEL_INFONET = "SELECT  DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI as INFO_DISP, MODULI_DESCRI.DESCRI, NODI.NOME as INFO_NODO FROM DISPOSITIVI_CORRENTI " +
                                                                "INNER JOIN MODULI_DESCRI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DESCRI.IDMODULO INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO WHERE       " +
                                                                "((MODULI_DESCRI.IDLINGUA = @IDLINGUA) AND (DISPOSITIVI_CORRENTI.IDNODO=@IDNODO))";
    }
}
