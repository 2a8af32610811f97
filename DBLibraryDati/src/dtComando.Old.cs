/*
 * Reads command, protocol, variable, limit, formula and constant definitions from a SQL database
 * and returns each result as a DataTable. Every query method joins a fixed SELECT constant with a
 * WHERE clause built from its arguments. It passes that text and the stored connection to a
 * WTDataAdapter and fills a new DataTable. Any exception inside a query method is swallowed:
 * table-returning methods give null and Costante gives 0. The public char and string constants let
 * callers choose protocol element kinds and read result columns by name.
 */
using System;
using DBLibrary.Connessione;

namespace DBLibrary
{
	namespace Dati
	{
		/// <summary>
		/// Each query method stands alone and reads no state left by another, so calls may come in
		/// any order. The only shared state is _conn.
		/// </summary>
		public class dtComando
		{
            public const char MON = 'L';
            public const char PAR = 'P';
            public const char COM = 'C';
            public const char DOM = 'D';
            public const char RIS = 'R';

            /// <summary>
            /// Codes for the role of a protocol element. Several share a value with another
            /// constant: P_INDIRIZZO and P_STATO_I are both 'I', P_CODICECOM and COM are both 'C',
            /// P_CHECKSUMCOM and DOM are both 'D', and P_MASCHERA and RIS are both 'R'. A char on
            /// its own therefore does not say which meaning is meant, and DaiAlgoritmo treats 'I'
            /// as P_STATO_I.
            /// </summary>
            public const char P_CODICECOM       = 'C';
            public const char P_HEADER			= 'H';
			public const char P_END				= 'E';
			public const char P_INDIRIZZO		= 'I';
			public const char P_LUNGHEZZA		= 'L';
            public const char P_CHECKSUM        = 'S';
            public const char P_CHECKSUMCOM     = 'D';
			public const char P_MISURA			= 'M';
			public const char P_PARAMETRO		= 'P';
            /// <summary>
            /// P_PARAMETRO_BOOL never reaches SQL as 'B'. DaiAlgoritmo maps it to the bit-level
            /// state query filtered on VARIABILI.TIPO 'P'.
            /// </summary>
            public const char P_PARAMETRO_BOOL  = 'B';
			public const char P_STATO_I			= 'I';
			public const char P_STATO_O			= 'O';
			public const char P_ALLARME			= 'A';
			public const char P_MASCHERA		= 'R';
			public const char P_ALTRO	        = 'Z';
			//tipo info
			public const char ASCII             = 'A';
            /// <summary>
            /// ASCII is 'A', the same value as P_ALLARME, so these encoding codes are told apart
            /// from element roles only by the field they are compared with.
            /// </summary>
            public const char ESADECIMALE       = 'H';
            public const char DECIMALE          = 'D';


            /// <summary>
            /// The joins lead from MODULI to its series and from the series to its commands through
            /// COMANDI_SERIE, so one module yields every command of its series. DaiComandi appends
            /// the WHERE clause.
            /// </summary>
            const string COM_MODULO_SEL = "SELECT COMANDI.* FROM COMANDI WITH(NOLOCK) INNER JOIN COMANDI_SERIE WITH(NOLOCK) ON COMANDI.IDCOMANDO = COMANDI_SERIE.IDCOMANDO INNER JOIN MODULI WITH(NOLOCK) ON COMANDI_SERIE.IDSERIE = MODULI.IDSERIE ";
            const string COM_SEL        = "SELECT COMANDI.* FROM COMANDI WITH(NOLOCK) ";
			/// <summary>
			/// Callers read the rows of DaiComandi and DaiComando by these column names, since both
			/// queries select COMANDI.*.
			/// </summary>
			public const string COM_ID  = "IDCOMANDO";
            public const string COM_COD = "CODICE";
            public const string COM_TIPO = "TIPOAPP";
            public const string COM_DESCRI = "DESCRI";
            public const string COM_ACR = "ACRONIMO";
            public const string COM_TCOM = "TIPOCOM";
            public const string COM_SEQ = "NRSEQ";
            const string COM_IDMOD = "IDMODULO";
			
			/// <summary>
			/// Selects the layout fields of every element of a protocol. DaiElementiProtocollo
			/// filters on PROTOCOLLO columns brought in by the join and then appends
			/// ELPROT_COM_ORD.
			/// </summary>
			const string ELPROT_COM_SEL = "SELECT ELEMENTO_PROTOCOLLO.IDELEMENTO, ELEMENTO_PROTOCOLLO.NR_STRING, ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.LUNGHEZZA, ELEMENTO_PROTOCOLLO.CODIFICA, ELEMENTO_PROTOCOLLO.TIPO, ELEMENTO_PROTOCOLLO.DESCRI, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) INNER JOIN PROTOCOLLO WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = PROTOCOLLO.IDPROTOCOLLO ";
			/// <summary>
			/// Sorting by NR_STRING and then INIZIO groups the elements per string and keeps them
			/// in start order within each string, for example (1,0), (1,4), (2,0).
			/// </summary>
			const string ELPROT_COM_ORD = "ORDER BY ELEMENTO_PROTOCOLLO.NR_STRING, ELEMENTO_PROTOCOLLO.INIZIO";
			public const string ELPROT_ID = "IDELEMENTO";
            public const string ELPROT_NRSTRINGA = "NR_STRING";
			public const string ELPROT_INIZIO = "INIZIO";
			public const string ELPROT_LEN = "LUNGHEZZA";
			public const string ELPROT_CODIFICA = "CODIFICA";
			public const string ELPROT_TIPOINFO = "TIPO";
			public const string ELPROT_DESCRI = "DESCRI";
			public const string ELPROT_VALORE = "DEFAULT_VALUE";
			
            /// <summary>
            /// SELECT * returns every PROTOCOLLO column, and the PROT_ constants below name the
            /// ones callers read.
            /// </summary>
            const string PROT_COM_SEL = "SELECT * FROM PROTOCOLLO WITH (NOLOCK) ";
		public const string PROT_ID = "IDPROTOCOLLO";
            public const string PROT_TIPO = "TIPOPROTOCOLLO";
            public const string PROT_LEN = "LUNGHEZZA";
            public const string PROT_INICHK = "INIZIOCHKSUM";
            public const string PROT_LENCHK = "LUNGHCHKSUM";
            public const string PROT_IDDISP = "IDDISPOSITIVO";
		
			/// <summary>
			/// Returns one row per link between a variable and a protocol element, with display and
			/// save flags from DISPOSITIVI_CORRENTI_DETTAGLIO plus the element's start position and
			/// default value. A variable tied to two elements appears twice, and VAR_ORD keeps such
			/// rows next to each other by IDVAR.
			/// </summary>
			const string VAR_SEL = "SELECT VARIABILI.IDVAR, VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, ELEMENTI_VARIABILI.COEFF_MOLT, ELEMENTO_PROTOCOLLO.INIZIO, ELEMENTO_PROTOCOLLO.DEFAULT_VALUE FROM VARIABILI WITH (NOLOCK) INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON VARIABILI.IDVAR = ELEMENTI_VARIABILI.IDVAR INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR ";
            /// <summary>
            /// A lighter query used by DaiAlgoritmo(Guid) that returns only the variable ids and
            /// coefficients linked to one element.
            /// </summary>
            const string VAR_SEL_ALG = "SELECT ELEMENTI_VARIABILI.IDVAR, ELEMENTI_VARIABILI.COEFF_MOLT FROM ELEMENTI_VARIABILI WITH (NOLOCK) ";
            const string VAR_ORD = "ORDER BY VARIABILI.IDVAR";
            public const string VAR_ID = "IDVAR";
            public const string VAR_NOME = "NOME";
            public const string VAR_POSEL = "INIZIO";
            public const string VAR_DEFVALUE = "DEFAULT_VALUE";
            public const string VAR_COEFFEL = "COEFF_MOLT";
            public const string VAR_IDEL = "ELEMENTI_VARIABILI.IDELEMENTO";
            public const string VAR_UDM = "UDM";
            public const string VAR_PRI = "PRINCIPALE";
            public const string VAR_SAV = "SALVA";
            public const string VAR_VIS = "VISUALIZZA";
            public const string VAR_TIP = "VARIABILI.TIPO";
            public const string VAR_LINGUA = "IDLINGUA";
			
			/// <summary>
			/// The second, aliased copy of DISPOSITIVI_CORRENTI_DETTAGLIO holds the limit rows: a
			/// detail row whose ID_MAX equals the ID of a parameter's detail row is that
			/// parameter's maximum. If row X has ID_MAX equal to the ID of parameter row P, the
			/// result gives P.IDVAR as PARAMETRO together with X.ID and X.TIPO.
			/// </summary>
			const string LIMMAX_SEL = "SELECT VARIABILI.IDVAR AS PARAMETRO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX ";
			/// <summary>
			/// Same shape as LIMMAX_SEL, but the limit row is matched through ID_MIN.
			/// </summary>
			const string LIMMIN_SEL = "SELECT VARIABILI.IDVAR AS PARAMETRO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN ";
			/// <summary>
			/// These variants use only the self-join of DISPOSITIVI_CORRENTI_DETTAGLIO, with no
			/// protocol tables, so DaiLimiti(Guid, bool) can filter by device alone.
			/// </summary>
			const string LIMMIN_MB_SEL = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR AS PARAMETRO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH (NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MIN ";
			const string LIMMAX_MB_SEL = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR AS PARAMETRO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO FROM DISPOSITIVI_CORRENTI_DETTAGLIO WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO AS DISPOSITIVI_CORRENTI_DETTAGLIO_1 WITH (NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_MAX ";
			/// <summary>
			/// Uses the same self-join as the limit queries but matches through ID_OFFSET, so each
			/// row pairs a parameter with the detail row that serves as its offset.
			/// </summary>
			const string OFFSET_SEL = "SELECT VARIABILI.IDVAR AS PARAMETRO, DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID, DISPOSITIVI_CORRENTI_DETTAGLIO_1.TIPO FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO DISPOSITIVI_CORRENTI_DETTAGLIO_1 ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = DISPOSITIVI_CORRENTI_DETTAGLIO_1.ID_OFFSET ";
			/// <summary>
			/// Keeps only detail rows that have FORM_MIN or FORM_MAX set. The WHERE clause is
			/// already open, so DaiFormule appends its other conditions with AND.
			/// </summary>
			const string FORMULE_SEL = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX FROM ELEMENTO_PROTOCOLLO WITH (NOLOCK) INNER JOIN ELEMENTI_VARIABILI WITH (NOLOCK) ON ELEMENTO_PROTOCOLLO.IDELEMENTO = ELEMENTI_VARIABILI.IDELEMENTO INNER JOIN VARIABILI WITH (NOLOCK) ON ELEMENTI_VARIABILI.IDVAR = VARIABILI.IDVAR INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL)))  ";
			/// <summary>
			/// Reaches VARIABILI straight from the detail row, with no protocol tables, and also
			/// requires FROMSTRUM = 'N'. Callers extend it with AND.
			/// </summary>
			const string FORMULE_ALNOTIA = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN VARIABILI WITH (NOLOCK) ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) AND (DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM = 'N')";
			/// <summary>
			/// Reads the detail table alone. DaiFormuleModBus appends its device and TIPO filters
			/// with AND.
			/// </summary>
			const string FORMULE_MODBUS = "SELECT ID, TIPO, FORM_MIN, FORM_MAX FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ((NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN IS NULL)) OR (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX IS NULL))) ";
			const string LIM_GROUP = " ";

			/// <summary>
			/// Column names shared by the limit and offset results: PARAMETRO is the parameter's
			/// IDVAR, while ID and TIPO belong to the linked limit or offset row.
			/// </summary>
			public const string LIM_PAR = "PARAMETRO";
			public const string LIM_VAR = "ID";
			public const string LIM_VARTIPO = "TIPO";

			/// <summary>
			/// Returns one row per bit mapping in CODIFICA_STATO: the variable, its flags, the bit
			/// position renamed POSBIT, and the start of the protocol element that holds the bit.
			/// STATO_ORD sorts by that start, so the bits of one element come together.
			/// </summary>
			const string STATO_SEL = "SELECT VARIABILI.IDVAR, VARIABILI.NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.AS_ALARM, CODIFICA_STATO.[BIT] AS POSBIT, ELEMENTO_PROTOCOLLO.INIZIO FROM VARIABILI WITH (NOLOCK) INNER JOIN CODIFICA_STATO WITH (NOLOCK) ON VARIABILI.IDVAR = CODIFICA_STATO.IDVAR INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON CODIFICA_STATO.IDELEMENTO = ELEMENTO_PROTOCOLLO.IDELEMENTO INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON VARIABILI.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR ";
			const string STATO_ORD = "ORDER BY ELEMENTO_PROTOCOLLO.INIZIO";
			public const string STATO_IDVAR = "IDVAR";
			public const string STATO_NOME = "NOME";
			public const string STATO_SAV = "SALVA";
			public const string STATO_VIS = "VISUALIZZA";
			public const string STATO_POSEL = "INIZIO";
			public const string STATO_BIT = "POSBIT";

			public const string STATO_IDEL = "ELEMENTI_VARIABILI.IDELEMENTO";
		
			/// <summary>
			/// The connection handed to every adapter. Only the one-argument constructor sets it.
			/// </summary>
			DBConnection _conn;
			
            /// <summary>
            /// Leaves _conn null, and nothing in the class assigns it later.
            /// </summary>
            public dtComando()
            {
            }

			public dtComando(DBConnection conn)
			{
				_conn = conn;
			}

            /// <summary>
            /// Doubles each single quote so a value can sit inside a '...' SQL literal; for
            /// example, a'b becomes a''b. Null stays null, and a null concatenated into the query
            /// text becomes the empty literal ''.
            /// </summary>
            private static string Quota(string valore)
            {
                return valore == null ? null : valore.Replace("'", "''");
            }

            /// <summary>
            /// Returns every command of the series the module belongs to, or null if the query
            /// throws.
            /// </summary>
            public System.Data.DataTable DaiComandi(Guid idModulo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    // Guid.ToString() gives the 36-character hyphenated form, which holds no quote
                    // and needs no Quota.
                    string sqlText = COM_MODULO_SEL
                        + " WHERE (" + COM_IDMOD + " = '" + idModulo.ToString() + "')";
                  
                    
                    PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);
                    
                    da.Fill(data);
                    
                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Looks up commands by code, optionally narrowed to one application type.
            /// </summary>
            public System.Data.DataTable DaiComando(String CodCMD,string TipoApp)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    // The TIPOAPP condition is added only when TipoApp is not string.Empty. A null
                    // TipoApp does not equal string.Empty, so it still adds the condition, and it
                    // becomes TIPOAPP = '' because Quota returns null.
                    string sqlText = COM_SEL  +" WHERE (" + COM_COD + " = '" + Quota(CodCMD) + "')" + (TipoApp != string.Empty ? " AND ( TIPOAPP = '" + Quota(TipoApp) + "')" : "");
                    
                    PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);
                    
                    da.Fill(data);
                    
                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// For the module's commands, lists the start position of protocol elements with TIPO
            /// 'i' inside protocols of type 'D', together with each command's code, application
            /// type and sequence number.
            /// </summary>
            public System.Data.DataTable DaiPosIndirizzo(Guid idModulo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    // The joins lead from module to current device, module to series, series to
                    // commands, command to protocols and protocol to elements. A command with
                    // several matching elements or device rows yields one row for each
                    // combination.
                    string sqlText = "SELECT COMANDI.CODICE, COMANDI.TIPOAPP, COMANDI.NrSeq, ELEMENTO_PROTOCOLLO.INIZIO " +
                        " FROM MODULI WITH (NOLOCK) INNER JOIN  DISPOSITIVI_CORRENTI ON MODULI.IDMODULO = DISPOSITIVI_CORRENTI.IDMODULO INNER JOIN SERIE WITH (NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE " +
                        " INNER JOIN COMANDI_SERIE WITH (NOLOCK) ON SERIE.IDSERIE = COMANDI_SERIE.IDSERIE " +
                        " INNER JOIN COMANDI WITH (NOLOCK) ON COMANDI_SERIE.IDCOMANDO = COMANDI.IDCOMANDO INNER JOIN PROTOCOLLO WITH (NOLOCK) ON COMANDI.IDCOMANDO = PROTOCOLLO.IDCOMANDO " +
                        " INNER JOIN ELEMENTO_PROTOCOLLO WITH (NOLOCK) ON PROTOCOLLO.IDPROTOCOLLO = ELEMENTO_PROTOCOLLO.IDPROTOCOLLO ";

                    sqlText = sqlText + " WHERE (DISPOSITIVI_CORRENTI.IDModulo = '" + idModulo.ToString() + "') AND (PROTOCOLLO.TIPOPROTOCOLLO = 'D') AND (ELEMENTO_PROTOCOLLO.TIPO = 'i')";

                    PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                    da.Fill(data);

                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns the PROTOCOLLO rows for one command and protocol type. sTipo passes through
            /// Quota before it is embedded.
            /// </summary>
            public System.Data.DataTable DaiInfoProtocollo(Guid IDComando, string sTipo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = PROT_COM_SEL+
                        " WHERE (IDCOMANDO = '" + IDComando.ToString() + "' AND TIPOPROTOCOLLO = '" + Quota(sTipo) + "')";
                    
                    PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);
                    
                    da.Fill(data);
                    
                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns the ordered element layout of a command's protocol of the given type.
            /// </summary>
            public System.Data.DataTable DaiElementiProtocollo(Guid IDComando, string sTipo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();
                    
                    // The WHERE clause has to come before ELPROT_COM_ORD, because ORDER BY ends
                    // the statement.
                    string sqlText = ELPROT_COM_SEL + " WHERE (IDCOMANDO = '" + IDComando.ToString() + "' AND TIPOPROTOCOLLO = '" + Quota(sTipo) + "') " + ELPROT_COM_ORD;
                    
                    PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                    da.Fill(data);
                    
                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns the minimum limit rows when bIsMin is true and the maximum ones otherwise,
            /// for the parameters (VARIABILI.TIPO 'P') of one device within one protocol. Read the
            /// results through LIM_PAR, LIM_VAR and LIM_VARTIPO.
            /// </summary>
            public System.Data.DataTable DaiLimiti(Guid IDDispositivo, Guid IDProtocollo, bool bIsMin)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();
                    string sqlText = string.Empty;

                    sqlText = ((bIsMin) ? LIMMIN_SEL : LIMMAX_SEL)
                    + " WHERE ((VARIABILI.TIPO = 'P') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) ";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }



            /// <summary>
            /// This overload takes no protocol. It uses only the detail-table self-join and filters
            /// on the detail row's own TIPO 'P', so parameters that are not linked to any protocol
            /// element are included too.
            /// </summary>
            public System.Data.DataTable DaiLimiti(Guid IDDispositivo, bool bIsMin)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = string.Empty;

                    sqlText = ((bIsMin) ? LIMMIN_MB_SEL : LIMMAX_MB_SEL)
                         + " WHERE ((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'P') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) ";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns formula rows (ID, TIPO, FORM_MIN, FORM_MAX) for the device's parameters in
            /// one protocol.
            /// </summary>
            public System.Data.DataTable DaiFormule(Guid IDDispositivo, Guid IDProtocollo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();
                    string sqlText = string.Empty;

                    // GROUP BY over all four selected columns collapses the duplicates the joins
                    // create when one detail row links to several protocol elements; a row linked
                    // to three elements comes back once.
                    sqlText = FORMULE_SEL
                    + " AND (VARIABILI.TIPO = 'P') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "') GROUP BY DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns formula rows for every parameter of a device, with no protocol filter,
            /// limited to rows whose FROMSTRUM is 'N'.
            /// </summary>
            public System.Data.DataTable DaiFormuleParametriAlnoTia(Guid IDDispositivo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = string.Empty;

                    sqlText = FORMULE_ALNOTIA
                    + " AND (VARIABILI.TIPO = 'P') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns formula rows for one device from the detail table alone. No join can repeat
            /// a row here, so unlike DaiFormule no GROUP BY is used.
            /// </summary>
            public System.Data.DataTable DaiFormuleModBus(Guid IDDispositivo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = string.Empty;

                    // TIPO and IDDISPOSITIVO are unqualified because the query names only one
                    // table.
                    sqlText = FORMULE_MODBUS
                    + " AND (TIPO = 'P') AND (IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns, for each parameter of the device in the protocol, the detail row that
            /// serves as its offset, with the same columns as the limit queries.
            /// </summary>
            public System.Data.DataTable DaiOffset(Guid IDDispositivo, Guid IDProtocollo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();
                    
                  string sqlText = OFFSET_SEL
                    + " WHERE ((VARIABILI.TIPO = 'P') AND (ELEMENTO_PROTOCOLLO.IDPROTOCOLLO = '" + IDProtocollo.ToString() + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = '" + IDDispositivo.ToString() + "')) ";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);

                        return data;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }
            /// <summary>
            /// Selects the variables to decode for one kind of protocol content, chosen by
            /// sTipoAlgoritmo.
            /// </summary>
            public System.Data.DataTable DaiAlgoritmo(Guid IDDispositivo, Guid IDProtocollo, char sTipoAlgoritmo)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = string.Empty;

                    // 'M' and 'P' read variables with coefficients from VAR_SEL, while 'B', 'I',
                    // 'O' and 'A' read bit mappings from STATO_SEL. Any other code leaves sqlText
                    // empty, and the method then returns an empty table with no columns rather
                    // than null.
                    switch (sTipoAlgoritmo)
                    {
                        case dtComando.P_MISURA:
                        case dtComando.P_PARAMETRO:

                            sqlText = VAR_SEL
                                + " WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString()
                                        + "') AND (IDPROTOCOLLO = '" + IDProtocollo.ToString()
                                        + "') AND (VARIABILI.TIPO = '" + sTipoAlgoritmo + "') " + VAR_ORD;
                            break;

                        // Boolean parameters are stored with TIPO 'P', so the filter uses
                        // P_PARAMETRO. Only the bit-level STATO_SEL query separates them from the
                        // plain 'P' result of VAR_SEL.
                        case dtComando.P_PARAMETRO_BOOL:
                            sqlText = STATO_SEL
                                + " WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString()
                                        + "') AND (IDPROTOCOLLO = '" + IDProtocollo.ToString()
                                        + "') AND (VARIABILI.TIPO = '" + dtComando.P_PARAMETRO + "') " + STATO_ORD;
                            break;

                        // For these codes the char itself goes into the filter; for example, 'O'
                        // becomes VARIABILI.TIPO = 'O'.
                        case dtComando.P_STATO_I:
                        case dtComando.P_STATO_O:
                        case dtComando.P_ALLARME:
                            sqlText = STATO_SEL
                                + " WHERE (IDDISPOSITIVO  = '" + IDDispositivo.ToString()
                                        + "') AND (IDPROTOCOLLO = '" + IDProtocollo.ToString()
                                        + "') AND (VARIABILI.TIPO = '" + sTipoAlgoritmo + "') " + STATO_ORD;
                            break;

                    }

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);
                    }

                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns IDVAR and COEFF_MOLT for every variable linked to one protocol element. An
            /// element with no links gives an empty table.
            /// </summary>
            public System.Data.DataTable DaiAlgoritmo(Guid IDElemento)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = VAR_SEL_ALG
                    + " WHERE (IDElemento = '" + IDElemento.ToString() + "') ";

                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);
                    }

                    return data;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Reads VALCOSTANTE for one variable and returns 0 when no row or more than one row
            /// matches, or when the query fails. A returned 0 therefore cannot be told apart from a
            /// stored zero.
            /// </summary>
            public double Costante(Guid id)
            {
                try
                {
                    System.Data.DataTable data = new System.Data.DataTable();

                    string sqlText = "SELECT VALCOSTANTE" 
                        +" FROM VARIABILI WITH (NOLOCK) WHERE (IDVAR = '" + id.ToString() + "') "; 
                    if (sqlText != string.Empty)
                    {
                        PeltaDex.WTDataAdapter da = new PeltaDex.WTDataAdapter(sqlText, _conn);

                        da.Fill(data);
                    }

                    if ( data.Rows.Count == 1 )
                    {
                        // This cast is an unboxing, so it succeeds only when the field holds a
                        // boxed double. A DBNull or a decimal value throws, and the catch turns it
                        // into 0.
                        return (double)data.Rows[0]["VALCOSTANTE"];
                    }

                    return (double)0;
                }
                catch
                {
                    return (double)0;
                }
            }	
		}
	}
}
