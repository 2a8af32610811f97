/*
 * Reads the configuration of field devices from SQL Server through one DBConnection held by each
 * dtComando instance. It covers the commands of a module, a command's protocol header and its
 * ordered frame elements, and the variables, bit-coded states, min/max limits, offsets, conversion
 * formulas and constants bound to a device and protocol. Every public query method builds a SQL
 * string by concatenation, passes it with the stored connection to a WTDataAdapter and fills a new
 * DataTable, which it returns. Any exception ends in the method's catch, which returns null (or 0
 * for Costante), so an empty table means the query ran and matched nothing. The public string
 * constants name the columns of the returned tables, and the char constants are the codes the
 * queries compare with TIPO columns.
 */
using System ;
using System.Collections.Generic ;
using System.Data ;

namespace DBLibrary.Dati
	{
		/// <summary>
		/// Holds no state besides the connection, so its queries can run in any order, nothing is
		/// cached and each call returns a new table. The char codes declared below reuse letters
		/// across regions: 'I' is both P_INDIRIZZO and P_STATO_I, and 'L' is both MON and
		/// P_LUNGHEZZA. A code therefore only has a meaning together with the column it is compared
		/// with.
		/// </summary>
		public class dtComando
		{
			#region Final Variabili

			#region Reparti Stack STM e SC
			/// <summary>
			/// Monitoraggio
			/// </summary>
			public const char MON = 'L' ;
			/// <summary>
			/// Parametrizzazione
			/// </summary>
			public const char PAR = 'P' ;
			/// <summary>
			/// Comunicazione 
			/// </summary>
			public const char COM = 'C' ;
			/// <summary>
			/// Diagnostica
			/// </summary>
			public const char DOM = 'D' ;
			/// <summary>
			/// Risorse
			/// </summary>
			public const char RIS = 'R' ;
			#endregion

			#region Protocolli
			/// <summary>
			/// Codice Comando
			/// </summary>
			public const char P_CODICECOM = 'C' ;
			/// <summary>
			/// Header
			/// </summary>
			public const char P_HEADER = 'H' ;
			/// <summary>
			/// Terminatore
			/// </summary>
			public const char P_END = 'E' ;
			/// <summary>
			/// Indirizzo
			/// </summary>
			public const char P_INDIRIZZO = 'I' ;
			/// <summary>
			/// Lunghezza
			/// </summary>
			public const char P_LUNGHEZZA = 'L' ;
			/// <summary>
			/// Checksum
			/// </summary>
			public const char P_CHECKSUM = 'S' ;
			/// <summary>
			/// Checksum Comando
			/// </summary>
			public const char P_CHECKSUMCOM = 'D' ;
			/// <summary>
			/// Misure
			/// </summary>
			public const char P_MISURA = 'M' ;
			/// <summary>
			/// Parametri
			/// </summary>
			public const char P_PARAMETRO = 'P' ;
			/// <summary>
			/// Parametri Booleani
			/// </summary>
			public const char P_PARAMETRO_BOOL = 'B' ;
			/// <summary>
			/// Stati di Input
			/// </summary>
			public const char P_STATO_I = 'I' ;
			/// <summary>
			/// Stati di Output
			/// </summary>
			public const char P_STATO_O = 'O' ;
			/// <summary>
			/// Allarmi
			/// </summary>
			public const char P_ALLARME = 'A' ;
			/// <summary>
			/// Maschera ( Risorsa )
			/// </summary>
			public const char P_MASCHERA = 'R' ;
			/// <summary>
			/// Altro
			/// </summary>
			public const char P_ALTRO = 'Z' ;
			#endregion

			#region DecCode
			/// <summary>
			/// ASCII
			/// </summary>
			public const char ASCII = 'A' ;
			/// <summary>
			/// ESADECIMALE
			/// </summary>
			public const char ESADECIMALE = 'H' ;
			/// <summary>
			/// DECIMALE
			/// </summary>
			public const char DECIMALE = 'D' ;
			#endregion


			#endregion

			#region Comandi
			/// <summary>
			/// Commands reach a module only through its series: COMANDI_SERIE links each command to
			/// the series that MODULI.IDSERIE points at, so every module of one series gets the
			/// same command set. The string stops before any WHERE so DaiComandi can append its own
			/// filter and ordering.
			/// </summary>
			private const string COM_MODULO_SEL		= "SELECT COMANDI.* " +
													  "FROM COMANDI WITH(NOLOCK) " +
													  "INNER JOIN COMANDI_SERIE WITH(NOLOCK) " +
													  "ON COMANDI.IDCOMANDO = COMANDI_SERIE.IDCOMANDO " +
													  "INNER JOIN MODULI WITH(NOLOCK) " +
													  "ON COMANDI_SERIE.IDSERIE = MODULI.IDSERIE " ;

			/// <summary>
			/// Base of DaiComando. It selects every COMANDI column, so the returned rows carry the
			/// COM_* columns below.
			/// </summary>
			private const string COM_SEL			= "SELECT COMANDI.* " +
													  "FROM COMANDI WITH(NOLOCK) " ;

			/// <summary>
			/// Column names of the COMANDI rows returned by DaiComandi and DaiComando, used by
			/// callers to index the returned DataRow objects.
			/// </summary>
			public const string COM_ID			= "IDCOMANDO" ;
			public const string COM_COD			= "CODICE" ;
			public const string COM_TIPO		= "TIPOAPP" ;
			public const string COM_DESCRI		= "DESCRI" ;
			public const string COM_ACR			= "ACRONIMO" ;
			public const string COM_TCOM		= "TIPOCOM" ;
			public const string COM_SEQ			= "NRSEQ" ;
			private const string COM_IDMOD		= "IDMODULO" ;
			#endregion

			#region DispCmd Elprotocollo
			private const string ELPROT_COM_SEL		= "SELECT ELEMENTO_PROTOCOLLO.IDELEMENTO, ELEMENTO_PROTOCOLLO.NR_STRING, " +
													  "ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.LUNGHEZZA, " +
													  "ELEMENTO_PROTOCOLLO.CODIFICA, ELEMENTO_PROTOCOLLO.TIPO, ELEMENTO_PROTOCOLLO.DESCRI, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN PROTOCOLLO WITH (NOLOCK) " +
													  "ON ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = PROTOCOLLO.IDPROTOCOLLO " ;
			private const string ELPROT_COM_ORD		= "ORDER BY ELEMENTO_PROTOCOLLO.NR_STRING, ELEMENTO_PROTOCOLLO.INIZIO" ;
			
			/// <summary>
			/// Column names of the frame-element table from DaiElementiProtocollo, whose select
			/// list returns exactly these eight columns.
			/// </summary>
			public const string ELPROT_ID		= "IDELEMENTO" ;
			public const string ELPROT_NRSTRINGA = "NR_STRING" ;
			public const string ELPROT_INIZIO	= "INIZIO" ;
			public const string ELPROT_LEN	    = "LUNGHEZZA" ;
			public const string ELPROT_CODIFICA = "CODIFICA" ;
			public const string ELPROT_TIPOINFO	= "TIPO" ;
			public const string ELPROT_DESCRI	= "DESCRI" ;
			public const string ELPROT_VALORE	= "DEFAULT_VALUE" ;
			#endregion

			#region DispCmd Protocollo
			private const string PROT_COM_SEL	= "SELECT * " +
												  "FROM PROTOCOLLO WITH (NOLOCK) " ;
						
			/// <summary>
			/// Column names of the PROTOCOLLO rows that DaiInfoProtocollo returns with SELECT *.
			/// TIPOPROTOCOLLO is also the column that method filters on.
			/// </summary>
			public const string PROT_ID			= "IDPROTOCOLLO" ;
			public const string PROT_TIPO		= "TIPOPROTOCOLLO" ;
			public const string PROT_LEN		= "LUNGHEZZA" ;
			public const string PROT_INICHK		= "INIZIOCHKSUM" ;
			public const string PROT_LENCHK		= "LUNGHCHKSUM" ;
			public const string PROT_IDDISP		= "IDDISPOSITIVO" ;
			#endregion

			#region DispCmd Var
			private const string VAR_SEL		= "SELECT VARIABILI.IDVAR, " +
													  "VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, ELEMENTI_VARIABILI.COEFF_MOLT, " +
													  "ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE " +
													  "FROM VARIABILI WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON VARIABILI.IDVAR = ELEMENTI_VARIABILI.IDVAR " +
													  "INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " ;
			private const string VAR_SEL_ALG	= "SELECT ELEMENTI_VARIABILI.IDVAR, ELEMENTI_VARIABILI.COEFF_MOLT " +
													  "FROM ELEMENTI_VARIABILI WITH (NOLOCK) " ;
			private const string VAR_ORD		= "ORDER BY VARIABILI.IDVAR" ;

			/// <summary>
			/// Column names of the measure and parameter table from DaiAlgoritmo for codes 'M' and
			/// 'P'. IDVAR and NOME come from VARIABILI; UDM, PRINCIPALE, VISUALIZZA and SALVA come
			/// from the device detail row; COEFF_MOLT comes from the variable-element link; INIZIO
			/// and DEFAULT_VALUE come from the protocol element.
			/// </summary>
			public const string VAR_ID			= "IDVAR" ;
			public const string VAR_NOME		= "NOME" ;
			public const string VAR_POSEL		= "INIZIO" ;
			public const string VAR_DEFVALUE	= "DEFAULT_VALUE" ;
			/// <summary>
			/// Also names the coefficient column of the table returned by the one-argument
			/// DaiAlgoritmo.
			/// </summary>
			public const string VAR_COEFFEL		= "COEFF_MOLT" ;
			public const string VAR_IDEL		= "ELEMENTI_VARIABILI.IDELEMENTO" ;
			public const string VAR_UDM			= "UDM" ;
			public const string VAR_PRI			= "PRINCIPALE" ;
			public const string VAR_SAV			= "SALVA" ;
			public const string VAR_VIS			= "VISUALIZZA" ;
			public const string VAR_TIP			= "VARIABILI.TIPO" ;
			public const string VAR_LINGUA		= "IDLINGUA" ;
			#endregion

			#region DispLimMinMax
			/// <summary>
			/// Self-join of DISPOSITIVI_CORRENTI_DETTAGLIO. The plain alias is the parameter's own
			/// detail row, reached from a protocol element through ELEMENTI_VARIABILI and
			/// VARIABILI. DISPOSITIVI_CORRENTI_DETTAGLIO_1 is any detail row whose ID_MAX
			/// references that row. Each result row pairs the parameter's IDVAR (as PARAMETRO) with
			/// the ID and TIPO of the linked row. A parameter that no row references yields
			/// nothing, because every join is inner.
			/// </summary>
			private const string LIMMAX_SEL		= "SELECT VARIABILI.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO " +
														  "ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX " ;

			/// <summary>
			/// Same as LIMMAX_SEL except that the link column is ID_MIN. DaiLimiti picks between
			/// the two with its bIsMin flag.
			/// </summary>
			private const string LIMMIN_SEL		= "SELECT VARIABILI.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO " +
														  "ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN " ;

			/// <summary>
			/// Same self-join without the protocol-element and VARIABILI tables, so the rows are
			/// not tied to a protocol. PARAMETRO comes from the detail row's own IDVAR. Used by the
			/// two-argument DaiLimiti.
			/// </summary>
			private const string LIMMIN_MB_SEL	= "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH (NOLOCK) " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH (NOLOCK) " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN " ;

			/// <summary>
			/// ID_MAX counterpart of LIMMIN_MB_SEL, chosen when bIsMin is false.
			/// </summary>
			private const string LIMMAX_MB_SEL	= "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH (NOLOCK) " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH (NOLOCK) " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX " ;

			#endregion

			#region DispOffset
			private const string OFFSET_SEL		= "SELECT VARIABILI.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO " +
														  "ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " ;
			#endregion

			#region Formule x Decodificatori
			private const string FORMULE_SEL		= "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL)))  "
													  ;

			private const string FORMULE_ALNOTIA	= "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) " +
													  "AND (DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM = 'N')" ;


			private const string FORMULE_MODBUS		= "SELECT ID, TIPO, FORM_MIN, FORM_MAX " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) "
													  ;
			#endregion

			#region DispLimitiMinMax
			private const string LIM_GROUP		= " " ;

			/// <summary>
			/// Columns of the tables from DaiLimiti and DaiOffset. PARAMETRO is the aliased IDVAR
			/// of the parameter, while ID and TIPO belong to the linked detail row. ID and TIPO are
			/// also two of the four columns returned by the DaiFormule methods.
			/// </summary>
			public const string LIM_PAR		= "PARAMETRO" ;
			public const string LIM_VAR			= "ID" ;
			public const string LIM_VARTIPO		= "TIPO" ;
			#endregion

			#region DispStati
			private const string STATO_SEL			= "SELECT VARIABILI.IDVAR, VARIABILI.NOME, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO.AS_ALARM, CODIFICA_STATO.[BIT] AS POSBIT, ELEMENTO_PROTOCOLLO.INIZIO " +
													  "FROM VARIABILI WITH (NOLOCK) " +
													  "INNER JOIN CODIFICA_STATO WITH (NOLOCK) ON VARIABILI.IDVAR = CODIFICA_STATO.IDVAR " +
													  "INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON CODIFICA_STATO.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " ;
			
			private const string STATO_ORD			= "ORDER BY ELEMENTO_PROTOCOLLO.INIZIO" ;

			/// <summary>
			/// Column names of the bit-coded tables from DaiAlgoritmo for codes 'B', 'A', 'I' and
			/// 'O'. POSBIT is the alias those queries give to CODIFICA_STATO.[BIT], and INIZIO is
			/// the element start that orders the rows.
			/// </summary>
			public const string STATO_IDVAR			= "IDVAR" ;
			public const string STATO_NOME			= "NOME" ;
			public const string STATO_SAV			= "SALVA" ;
			public const string STATO_VIS			= "VISUALIZZA" ;
			public const string STATO_POSEL		    = "INIZIO" ;
			public const string STATO_BIT		    = "POSBIT" ;
			public const string STATO_IDEL			= "ELEMENTI_VARIABILI.IDELEMENTO" ;
			#endregion


			/// <summary>
			/// Connection handed to every WTDataAdapter. It is set only by the one-argument
			/// constructor and never reassigned, so all queries of an instance go through the same
			/// connection.
			/// </summary>
			private DBLibrary.Connessione.DBConnection _conn ;

			/// <summary>
			/// Leaves _conn null with no way to set it later, so an instance built this way passes
			/// a null connection to every adapter it creates.
			/// </summary>
			public dtComando( )
			{
			}

			/// <summary>
			/// Stores the reference only. This class never opens, closes or disposes the
			/// connection, so its lifetime stays with the caller.
			/// </summary>
			public dtComando( DBLibrary.Connessione.DBConnection conn )
			{
				this._conn = conn ;
			}

			/// <summary>
			/// Doubles every single quote so a text value can sit inside a '...' SQL literal. For
			/// example, A'B becomes A''B, and the literal 'A''B' reads back as A'B. Null passes
			/// through unchanged, and string concatenation then renders it as nothing.
			/// </summary>
			private static string SqlText( string valore )
			{
				return ( valore == null ) ? null : valore.Replace( "'", "''" ) ;
			}

			/// <summary>
			/// Returns every command of the series the module belongs to, ordered by CODICE. The
			/// Guid is written inside quotes in its default hyphenated form. An unknown module
			/// gives an empty table, and any failure gives null.
			/// </summary>
			public System.Data.DataTable DaiComandi( System.Guid idModulo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = COM_MODULO_SEL + 
						" WHERE (IDMODULO = '" + idModulo.ToString() + "') " +
						"ORDER BY CODICE" ;
					// The adapter gets the finished SQL text and the shared connection. Fill loads
					// the result rows into the empty table created above, which is then returned
					// to the caller.
					PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
					dbAdapter.Fill( dtTemp ) ;
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Looks up commands by code, narrowed by application type unless TipoApp is exactly
			/// the empty string. Both values go through SqlText before they enter the literals.
			/// </summary>
			public System.Data.DataTable DaiComando( string CodCMD, string TipoApp )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					// A null TipoApp is not equal to String.Empty, so the filter is still added.
					// Because concatenating null adds nothing, it becomes TIPOAPP = ''. A null
					// CodCMD likewise turns into CODICE = ''.
					string strSqlCmd = COM_SEL + 
						" WHERE (CODICE = '" + SqlText( CodCMD ) + "')" + 
						((TipoApp != String.Empty) ? " AND ( TIPOAPP = '" + SqlText( TipoApp ) + "')" : "" ) ;
					PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
					dbAdapter.Fill( dtTemp ) ;
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Walks from the module's current-device row through its series to every command, then
			/// to that command's protocols of type 'D' and their elements of type 'i'. Each row
			/// holds CODICE, TIPOAPP, NrSeq and the element's INIZIO. Nothing groups the inner
			/// joins, so a command appears once per matching element and per current-device row of
			/// the module.
			/// </summary>
			public System.Data.DataTable DaiPosIndirizzo( System.Guid idModulo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = "SELECT COMANDI.CODICE, " +
						"COMANDI.TIPOAPP, COMANDI.NrSeq, ELEMENTO_PROTOCOLLO.INIZIO " +
						"FROM MODULI WITH (NOLOCK) " +
						"INNER JOIN  DISPOSITIVI_CORRENTI " +
						"ON MODULI.IDMODULO = DISPOSITIVI_CORRENTI.IDMODULO " +
						"INNER JOIN SERIE WITH (NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE " +
						"INNER JOIN COMANDI_SERIE WITH (NOLOCK) ON SERIE.IDSERIE = COMANDI_SERIE.IDSERIE " +
						"INNER JOIN COMANDI WITH (NOLOCK) ON COMANDI_SERIE.IDCOMANDO = COMANDI.IDCOMANDO " +
						"INNER JOIN PROTOCOLLO WITH (NOLOCK) ON COMANDI.IDCOMANDO = PROTOCOLLO.IDCOMANDO " +
						"INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON PROTOCOLLO.IDPROTOCOLLO = ELEMENTO_PROTOCOLLO.IDPROTOCOLLO " ;
					strSqlCmd = strSqlCmd + " WHERE (DISPOSITIVI_CORRENTI.IDModulo = '" + idModulo.ToString() + "') " +
						"AND (PROTOCOLLO.TIPOPROTOCOLLO = 'D') AND (ELEMENTO_PROTOCOLLO.TIPO = 'i')" ;
					PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
					dbAdapter.Fill( dtTemp ) ;
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Returns all columns of the PROTOCOLLO rows for one command and protocol type, so the
			/// PROT_* names apply. sTipo is escaped, and a null sTipo compares TIPOPROTOCOLLO with
			/// ''. Zero rows means the command has no protocol of that type.
			/// </summary>
			public System.Data.DataTable DaiInfoProtocollo( System.Guid IDComando, string sTipo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = "SELECT * FROM PROTOCOLLO WITH (NOLOCK) " +
						" WHERE (IDCOMANDO = '" + IDComando.ToString() + "' AND TIPOPROTOCOLLO = '" + SqlText( sTipo ) + "')" ;
					PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
					dbAdapter.Fill( dtTemp ) ;
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Returns the frame elements of the command's protocol of type sTipo, ordered by
			/// NR_STRING and then INIZIO. Elements of one string therefore come together in start
			/// order, and a caller can walk them to rebuild the frame layout. If the command has
			/// several protocols of that type, their elements are merged into this single ordering.
			/// </summary>
			public System.Data.DataTable DaiElementiProtocollo( System.Guid IDComando, string sTipo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = "SELECT ELEMENTO_PROTOCOLLO.IDELEMENTO, ELEMENTO_PROTOCOLLO.NR_STRING, " +
						"ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.LUNGHEZZA, " +
						"ELEMENTO_PROTOCOLLO.CODIFICA, ELEMENTO_PROTOCOLLO.TIPO, ELEMENTO_PROTOCOLLO.DESCRI, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE " +
						"FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
						"INNER JOIN PROTOCOLLO WITH (NOLOCK) " +
						"ON ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = PROTOCOLLO.IDPROTOCOLLO " +
						" WHERE (IDCOMANDO = '" + IDComando.ToString() + "' AND TIPOPROTOCOLLO = '" + SqlText( sTipo ) + "') " +
						"ORDER BY ELEMENTO_PROTOCOLLO.NR_STRING, ELEMENTO_PROTOCOLLO.INIZIO" ;
					PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
					dbAdapter.Fill( dtTemp ) ;
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Picks LIMMIN_SEL or LIMMAX_SEL by bIsMin and keeps only parameter variables on the
			/// given protocol and device. The device filter applies to the parameter's own detail
			/// row, not to the linked row. A parameter bound to several elements of the protocol
			/// repeats its pairs once per element.
			/// </summary>
			public System.Data.DataTable DaiLimiti( System.Guid IDDispositivo, System.Guid IDProtocollo, bool bIsMin )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					// The char constant is concatenated as its single character, so P_PARAMETRO
					// produces the literal VARIABILI.TIPO = 'P'.
					strSqlCmd = ( ( bIsMin ) ? LIMMIN_SEL : LIMMAX_SEL ) +
						" WHERE ((VARIABILI.TIPO = '" + dtComando.P_PARAMETRO + "') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') " +
						"AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) " ;

					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Variant without a protocol. It filters the parameter's own detail row by TIPO = 'P'
			/// and by device, so each pair is listed without regard to protocol elements.
			/// </summary>
			public System.Data.DataTable DaiLimiti( System.Guid IDDispositivo, bool bIsMin )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					strSqlCmd = ( ( bIsMin ) ? LIMMIN_MB_SEL : LIMMAX_MB_SEL ) +
						" WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = '" + dtComando.P_PARAMETRO + "') " +
						"AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) " ;

					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Returns ID, TIPO, FORM_MIN and FORM_MAX of the device's parameter detail rows on the
			/// given protocol that have at least one formula set. The joins through protocol
			/// elements can repeat a detail row, and the GROUP BY over all four selected columns
			/// collapses the copies. For example, a parameter bound to two elements of the protocol
			/// gives two joined rows but one result row.
			/// </summary>
			public System.Data.DataTable DaiFormule( System.Guid IDDispositivo, System.Guid IDProtocollo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					strSqlCmd = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) " +
													  "  AND (VARIABILI.TIPO = 'P') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') " +
													  "AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "') " +
													  "GROUP BY DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX" ;

					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Same four columns as DaiFormule, but without protocol elements. It returns the
			/// device's parameter rows that have FORM_MIN or FORM_MAX set and whose FROMSTRUM
			/// equals 'N'.
			/// </summary>
			public System.Data.DataTable DaiFormuleParametriAlnoTia( System.Guid IDDispositivo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					strSqlCmd = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
													  "DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) " +
													  "AND (DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM = 'N') " +
													  "AND (VARIABILI.TIPO = 'P') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')" ;

					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Reads only DISPOSITIVI_CORRENTI_DETTAGLIO, so the parameter test uses the detail
			/// row's own TIPO instead of VARIABILI.TIPO. Neither the protocol nor FROMSTRUM
			/// restricts the result.
			/// </summary>
			public System.Data.DataTable DaiFormuleModBus( System.Guid IDDispositivo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					strSqlCmd = "SELECT ID, TIPO, FORM_MIN, FORM_MAX " +
													  "FROM DISPOSITIVI_CORRENTI_DETTAGLIO " +
													  "WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) " +
													  " AND (TIPO = 'P') AND (IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')" ;

					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Works like the three-argument DaiLimiti, but the linked detail row is the one whose
			/// ID_OFFSET references the parameter's row. The result has the same PARAMETRO, ID and
			/// TIPO columns, with one row per parameter, linked row and matching protocol element.
			/// </summary>
			public System.Data.DataTable DaiOffset( System.Guid IDDispositivo, System.Guid IDProtocollo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					strSqlCmd = "SELECT VARIABILI.IDVAR AS PARAMETRO, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, " +
														  "DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO " +
													  "FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) " +
													  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO " +
													  "INNER JOIN VARIABILI WITH (NOLOCK) " +
														  "ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO " +
														  "ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
													  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 " +
														  "ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET " +
													  " WHERE ((VARIABILI.TIPO = '" + dtComando.P_PARAMETRO + "') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') " +
														  "AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) " ;
					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
						return dtTemp ;
					}
					return null ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Chooses the query by the variable code. 'M' and 'P' read scaled values with their
			/// coefficient and element start; 'B', 'A', 'I' and 'O' read bit positions. Any other
			/// code builds no query and returns an empty table with no columns rather than null, so
			/// null still signals only a failure.
			/// </summary>
			public System.Data.DataTable DaiAlgoritmo( System.Guid IDDispositivo, System.Guid IDProtocollo, char sTipoAlgoritmo )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = string.Empty ;

					switch( sTipoAlgoritmo )
					{
						case dtComando.P_MISURA :
						case dtComando.P_PARAMETRO :
							// The code is written into the TIPO literal, so 'M' gives
							// VARIABILI.TIPO = 'M'. Ordering by IDVAR keeps together the rows of a
							// variable bound to several elements.
							strSqlCmd = "SELECT VARIABILI.IDVAR, " +
										  "VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
										  "DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, " +
										  "DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, ELEMENTI_VARIABILI.COEFF_MOLT, " +
										  "ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE " +
										  "FROM VARIABILI WITH (NOLOCK) " +
										  "INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON VARIABILI.IDVAR = ELEMENTI_VARIABILI.IDVAR " +
										  "INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO " +
										  "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
										  " WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString( ) + "') AND (IDPROTOCOLLO = '" + 
										  IDProtocollo.ToString( ) + "') AND (VARIABILI.TIPO = '" + sTipoAlgoritmo.ToString( ) + "') " +
										  "ORDER BY VARIABILI.IDVAR" ;
							break ;
						// Boolean parameters are parameter variables that also have CODIFICA_STATO
						// rows, so this case filters on P_PARAMETRO rather than 'B' and uses the
						// bit-position query. A 'P' variable without a CODIFICA_STATO row is
						// dropped by the inner join.
						case dtComando.P_PARAMETRO_BOOL :
							strSqlCmd = "SELECT VARIABILI.IDVAR, VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, " +
								"DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.AS_ALARM, " +
								"CODIFICA_STATO.[BIT] AS POSBIT, ELEMENTO_PROTOCOLLO.INIZIO " +
								"FROM VARIABILI WITH (NOLOCK) " +
								"INNER JOIN CODIFICA_STATO WITH (NOLOCK) ON VARIABILI.IDVAR = CODIFICA_STATO.IDVAR " +
								"INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON CODIFICA_STATO.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO " +
								"INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
								" WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString( ) + "') AND (IDPROTOCOLLO = '" + 
										  IDProtocollo.ToString( ) + "') AND (VARIABILI.TIPO = '" + dtComando.P_PARAMETRO.ToString() + "') " +
								"ORDER BY ELEMENTO_PROTOCOLLO.INIZIO" ;
							break ;
						// Alarms and input and output states share one bit query, filtered on the
						// code passed in. Each row gives the variable, its element start INIZIO
						// and its bit POSBIT, ordered by element start.
						case dtComando.P_ALLARME :
						case dtComando.P_STATO_I :
						case dtComando.P_STATO_O :
							strSqlCmd = "SELECT VARIABILI.IDVAR, VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, " +
								"DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.AS_ALARM, " +
								"CODIFICA_STATO.[BIT] AS POSBIT, ELEMENTO_PROTOCOLLO.INIZIO " +
								"FROM VARIABILI WITH (NOLOCK) " +
								"INNER JOIN CODIFICA_STATO WITH (NOLOCK) ON VARIABILI.IDVAR = CODIFICA_STATO.IDVAR " +
								"INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON CODIFICA_STATO.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO " +
								"INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
								" WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString( ) + "') AND (IDPROTOCOLLO = '" + 
										  IDProtocollo.ToString( ) + "') AND (VARIABILI.TIPO = '" + sTipoAlgoritmo.ToString( ) + "') " +
								"ORDER BY ELEMENTO_PROTOCOLLO.INIZIO" ;
							break ;
					}
					// Holds a query only when the switch matched a case; otherwise dtTemp is
					// returned unfilled.
					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
					}
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Returns IDVAR and COEFF_MOLT for every variable linked to one protocol element. An
			/// element shared by several variables gives one row per variable.
			/// </summary>
			public System.Data.DataTable DaiAlgoritmo( System.Guid IDElemento )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = "SELECT ELEMENTI_VARIABILI.IDVAR, ELEMENTI_VARIABILI.COEFF_MOLT " +
						"FROM ELEMENTI_VARIABILI WITH (NOLOCK) " +
						" WHERE (IDElemento = '" + IDElemento.ToString( ) + "') " ;
					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
					}
					return dtTemp ;
				}
				catch
				{
					return null ;
				}
			}

			/// <summary>
			/// Reads VALCOSTANTE of one variable and returns it as a double, using 0 for every case
			/// it cannot read.
			/// </summary>
			public double Costante( System.Guid id )
			{
				try
				{
					DataTable dtTemp = new DataTable( ) ;
					string strSqlCmd = "SELECT VALCOSTANTE FROM VARIABILI WITH (NOLOCK) WHERE (IDVAR = '" + id.ToString( ) + "') " ;
					if( strSqlCmd != string.Empty )
					{
						PeltaDex.WTDataAdapter dbAdapter = new PeltaDex.WTDataAdapter( strSqlCmd, this._conn ) ;
						dbAdapter.Fill( dtTemp ) ;
					}
					// Exactly one row is required: an unknown id (zero rows) or several rows give
					// 0. The cast unboxes, so it succeeds only when the value arrives as a double.
					// A NULL value or another numeric type throws, and the catch returns 0, so a
					// caller cannot tell a missing constant from a stored 0.
					if( dtTemp.Rows.Count == 1 )
						return ( double )dtTemp.Rows[ 0 ][ "VALCOSTANTE" ] ;
					return 0 ;
				}
				catch
				{
					return 0 ;
				}
			}
		}
	}
