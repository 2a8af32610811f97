/*
 * Reads device module data from a SQL database and returns it as DataTables: the modules usable on
 * a device, their self-recognition entries, their detail variables, their variant (VAL_MOD) values
 * and the variables that can be written to a device. Instance methods use the shared connection
 * and language set on the object, and CaricaModuli also keeps its result in a table that the
 * Moduli property exposes. Static methods open their own connection from a connection string and
 * close it before returning. Failures never throw out of these methods: each maps an exception to
 * 1, -1, false, null, Guid.Empty or true, depending on the method.
 */
using System;
using System.Threading;
using System.Data;
using DBLibrary.Connessione;


namespace DBLibrary.Dati
{
    /// <summary>
    /// The public constants give the column names callers use to read the returned tables; the
    /// private constants hold query text.
    /// </summary>
    public class dtModuli
    {
        //select 
        private const string SEL_NOLOCK = "SELECT MODULI.IDMODULO, MODULI.IDSERIE, MODULI.ACRONIMO, MODULI.INUSO, MODULI_DESCRI.DESCRI, MODULI.ALLARME, MODULI.INDIRIZZO32, MODULI.SETUP, MODULI.HAVE_MOD, MODULI.MODPOS_CODCOM, MODULI.MODPOS_TIPOAPP, MODULI.MODPOS_INIZIO, MODULI.ORA_COMCOM_LETT, MODULI.ORA_CODCOM_IMP, MODULI.HACCP_CONSENTITO, MODULI.HAVE_TNET, MODULI.HAVE_MODBUS, MODULI.IDMODBUS FROM MODULI WITH (NOLOCK) INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI.IDMODULO = MODULI_DESCRI.IDMODULO ";
        /// <summary>
        /// Lists the same columns as SEL_NOLOCK but without IDSERIE and without table hints;
        /// CaricaModuli uses it when the connection reports isOleDb, so rows loaded that way have
        /// no IDSERIE column.
        /// </summary>
        private const string SEL = "SELECT MODULI.IDMODULO, MODULI.ACRONIMO, MODULI.INUSO, MODULI_DESCRI.DESCRI, MODULI.ALLARME, MODULI.INDIRIZZO32, MODULI.SETUP, MODULI.HAVE_MOD, MODULI.MODPOS_CODCOM, MODULI.MODPOS_TIPOAPP, MODULI.MODPOS_INIZIO, MODULI.ORA_COMCOM_LETT, MODULI.ORA_CODCOM_IMP, MODULI.HACCP_CONSENTITO, MODULI.HAVE_TNET, MODULI.HAVE_MODBUS, MODULI.IDMODBUS FROM MODULI INNER JOIN MODULI_DESCRI ON MODULI.IDMODULO = MODULI_DESCRI.IDMODULO ";
        /// <summary>
        /// Joins each self-recognition entry to its module description; this text has no language
        /// filter or WHERE clause.
        /// </summary>
        private const string SEL_AUTO = "SELECT MODULI_AUTORICONOSCIMENTO.IDAUTO, MODULI_AUTORICONOSCIMENTO.IDMODULO, MODULI_AUTORICONOSCIMENTO.TIPO_APP, MODULI_AUTORICONOSCIMENTO.REL_SW, MODULI_DESCRI.DESCRI  FROM MODULI_AUTORICONOSCIMENTO WITH (NOLOCK)  INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI_AUTORICONOSCIMENTO.IDMODULO = MODULI_DESCRI.IDMODULO ";
        /// <summary>
        /// Sorts by description; CaricaModuli writes the same ORDER BY text inline.
        /// </summary>
        private const string ORDER = " ORDER BY MODULI_DESCRI.DESCRI";

        #region Modelli
        public const string IDMODULO = "IDMODULO";
        public const string IDSERIE = "IDSERIE";
        public const string ACRONIMO = "ACRONIMO";
        public const string INUSO = "INUSO";
        public const string DESCRI = "DESCRI";
        public const string ALLARME = "ALLARME";
        public const string SETUP = "SETUP";
        /// <summary>
        /// The constant name differs from the column text; read the column through the constant.
        /// </summary>
        public const string INDIRIZZO = "INDIRIZZO32";
        /// <summary>
        /// HAVE_PROT and HAVE_SDCARD appear only in WHERE clauses of the module queries, so they
        /// show up as columns only in tables filled by the static CaricaModuli, which selects every
        /// column.
        /// </summary>
        public const string HAVE_PROT = "HAVE_PROT";
        public const string HAVE_SDCARD = "HAVE_SDCARD";
        public const string HAVE_MOD = "HAVE_MOD";
        public const string MODPOS_CODCOM = "MODPOS_CODCOM";
        public const string MODPOS_TIPOAPP = "MODPOS_TIPOAPP";
        public const string MODPOS_INIZIO = "MODPOS_INIZIO";
        public const string HACCP_CONSENTITO = "HACCP_CONSENTITO";
        /// <summary>
        /// The constant names for the time columns differ from the column texts they hold; use the
        /// constants, not the column texts, when indexing rows.
        /// </summary>
        public const string ORA_LETT_CODCOM = "ORA_COMCOM_LETT";
        public const string ORA_CONFIG_CODCOM = "ORA_CODCOM_IMP";
        /// <summary>
        /// These three constants map to HAVE_TNET, HAVE_MODBUS and IDMODBUS, which SEL and
        /// SEL_NOLOCK both return.
        /// </summary>
        public const string TNET_CONSENTITO = "HAVE_TNET";
        public const string MODBUS_CONSENTITO = "HAVE_MODBUS";
        public const string IDPROTOCOLLOMODBUS = "IDMODBUS";
        public const string TIPO_APP = "TIPO_APP";
        public const string REL_SW = "REL_SW";

        #endregion

        #region Dettagli
        //select 
        private const string SEL_DETT_NOLOCK = "SELECT * FROM MODULI_DETTAGLIO WITH (NOLOCK) ";
        /// <summary>
        /// DaiDettagli uses this form when the connection does not report isSql, and the NOLOCK
        /// form when it does.
        /// </summary>
        private const string SEL_DETT = "SELECT * FROM MODULI_DETTAGLIO ";
        private const string SEL_DETT_X_MOD = "SELECT MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO.NOME, MODULI_DETTAGLIO.IDMODULO, MODULI_DETTAGLIO.IDDESCRI, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO.IMPOSTAZIONI, MODULI_DETTAGLIO.STEP, MODULI_DETTAGLIO.FROMSTRUM, MODULI_DETTAGLIO.TOSTRUM, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.UDM, MODULI_DETTAGLIO.DECIMALI, MODULI_DETTAGLIO.VISUALIZZA, MODULI_DETTAGLIO.SALVA, MODULI_DETTAGLIO.PRINCIPALE, MODULI_DETTAGLIO.ID_MIN, MODULI_DETTAGLIO.ID_MAX, MODULI_DETTAGLIO.VAL_MAX, MODULI_DETTAGLIO.VAL_MIN, MODULI_DETTAGLIO.ID_OFFSET, MODULI_DETTAGLIO.VAL_OFFSET, MODULI_DETTAGLIO.ID_RITARDOALLARME, MODULI_DETTAGLIO.RITARDO_ALLARME, MODULI_DETTAGLIO.VAL_DEFAULT, MODULI_DETTAGLIO.INVERTI, MODULI_DETTAGLIO.AUT_CICLI, MODULI_DETTAGLIO.ORDINE_VIS, MODULI_DETTAGLIO.ICONANR, MODULI_DETTAGLIO.ICONATPCNR, MODULI_DETTAGLIO.DISPLAYNR, MODULI_DETTAGLIO.EVENTO_PER, MODULI_DETTAGLIO.FORM_MIN, MODULI_DETTAGLIO.FORM_MAX, MODULI_DETTAGLIO.SALVA_LOG, MODULI_DETTAGLIO.ICONAPR, MODULI_DETTAGLIO.HACCP_CONSENTITO, MODULI_DETTAGLIO.HACCP_DEFAULT, MODULI_DETTAGLIO.AS_ALARM FROM MODULI_DETTAGLIO WITH (NOLOCK) LEFT OUTER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID WHERE (MODULI_DETTAGLIO_MOD.ID IS NULL) AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO) UNION SELECT MODULI_DETTAGLIO_MOD_1.ID, MODULI_DETTAGLIO_MOD_1.NOME, MODULI_DETTAGLIO_1.IDMODULO, MODULI_DETTAGLIO_MOD_1.IDDESCRI, MODULI_DETTAGLIO_1.TIPO, MODULI_DETTAGLIO_1.IMPOSTAZIONI, CASE WHEN MODULI_DETTAGLIO_MOD_1.STEP IS NULL THEN MODULI_DETTAGLIO_1.STEP ELSE MODULI_DETTAGLIO_MOD_1.STEP END AS STEP, MODULI_DETTAGLIO_1.FROMSTRUM, MODULI_DETTAGLIO_1.TOSTRUM, MODULI_DETTAGLIO_1.IDVAR, MODULI_DETTAGLIO_MOD_1.UDM, CASE WHEN MODULI_DETTAGLIO_MOD_1.DECIMALI IS NULL THEN MODULI_DETTAGLIO_1.DECIMALI ELSE MODULI_DETTAGLIO_MOD_1.DECIMALI END AS Expr1, MODULI_DETTAGLIO_MOD_1.VISUALIZZA, MODULI_DETTAGLIO_1.SALVA, MODULI_DETTAGLIO_1.PRINCIPALE, MODULI_DETTAGLIO_MOD_1.ID_MIN, MODULI_DETTAGLIO_MOD_1.ID_MAX, MODULI_DETTAGLIO_MOD_1.VAL_MAX, MODULI_DETTAGLIO_MOD_1.VAL_MIN, MODULI_DETTAGLIO_1.ID_OFFSET, MODULI_DETTAGLIO_1.VAL_OFFSET, MODULI_DETTAGLIO_1.ID_RITARDOALLARME, MODULI_DETTAGLIO_1.RITARDO_ALLARME, MODULI_DETTAGLIO_MOD_1.VAL_DEFAULT, MODULI_DETTAGLIO_1.INVERTI, MODULI_DETTAGLIO_1.AUT_CICLI, MODULI_DETTAGLIO_1.ORDINE_VIS, MODULI_DETTAGLIO_MOD_1.ICONANR, MODULI_DETTAGLIO_MOD_1.ICONATPCNR, MODULI_DETTAGLIO_1.DISPLAYNR, MODULI_DETTAGLIO_1.EVENTO_PER, MODULI_DETTAGLIO_MOD_1.FORM_MIN, MODULI_DETTAGLIO_MOD_1.FORM_MAX, MODULI_DETTAGLIO_1.SALVA_LOG, MODULI_DETTAGLIO_MOD_1.ICONAPR, MODULI_DETTAGLIO_MOD_1.HACCP_CONSENTITO, MODULI_DETTAGLIO_MOD_1.HACCP_DEFAULT, MODULI_DETTAGLIO_1.AS_ALARM FROM MODULI_DETTAGLIO AS MODULI_DETTAGLIO_1 WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD AS MODULI_DETTAGLIO_MOD_1 WITH (NOLOCK) ON MODULI_DETTAGLIO_1.ID = MODULI_DETTAGLIO_MOD_1.ID WHERE (MODULI_DETTAGLIO_1.IDMODULO = @IDMODULO) AND (MODULI_DETTAGLIO_MOD_1.VAL_MOD = @VAL_MOD)";		// query per i dettagli e la descrizione non la devo invece ritornare vupo
        /// <summary>
        /// GROUP BY returns one row per distinct VAL_MOD among the module's variant rows; a module
        /// with no variant rows returns no rows.
        /// </summary>
        private const string SEL_MOD = "SELECT MODULI_DETTAGLIO_MOD.VAL_MOD FROM MODULI WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO WITH (NOLOCK) ON MODULI.IDMODULO = MODULI_DETTAGLIO.IDMODULO INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID WHERE (MODULI.IDMODULO = @IDMODULO) GROUP BY dbo.MODULI_DETTAGLIO_MOD.VAL_MOD";		// query per i dettagli e la descrizione
        /// <summary>
        /// Base variable columns with their descriptions, without a WHERE clause; callers append
        /// the filter.
        /// </summary>
        private const string SEL_VARIABILI = "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO.DECIMALI, MODULI_DETTAGLIO.UDM, MODULI_DETTAGLIO.VAL_MIN, MODULI_DETTAGLIO.VAL_MAX, MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO.ID_MIN, MODULI_DETTAGLIO.ID_MAX, MODULI_DETTAGLIO.VAL_DEFAULT, MODULI_DETTAGLIO.STEP, MODULI_DETTAGLIO.FORM_MIN, MODULI_DETTAGLIO.FORM_MAX FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";
        /// <summary>
        /// Same column list as SEL_VARIABILI, but with values taken from the variant table and with
        /// no WHERE clause.
        /// </summary>
        private const string _SEL_VARIABILI_MOD = "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO_MOD.DECIMALI, MODULI_DETTAGLIO_MOD.UDM, MODULI_DETTAGLIO_MOD.VAL_MIN, MODULI_DETTAGLIO_MOD.VAL_MAX, MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO_MOD.ID_MIN, MODULI_DETTAGLIO_MOD.ID_MAX, MODULI_DETTAGLIO_MOD.VAL_DEFAULT, MODULI_DETTAGLIO_MOD.STEP, MODULI_DETTAGLIO_MOD.FORM_MIN, MODULI_DETTAGLIO_MOD.FORM_MAX FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO_MOD.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";
        private const string SEL_VARIABILI_MOD = "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO_MOD.DECIMALI, MODULI_DETTAGLIO_MOD.UDM, MODULI_DETTAGLIO_MOD.VAL_MIN, MODULI_DETTAGLIO_MOD.VAL_MAX, MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO_MOD.ID_MIN, MODULI_DETTAGLIO_MOD.ID_MAX, MODULI_DETTAGLIO_MOD.VAL_DEFAULT, MODULI_DETTAGLIO_MOD.STEP, MODULI_DETTAGLIO_MOD.FORM_MIN, MODULI_DETTAGLIO_MOD.FORM_MAX FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO_MOD.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI WHERE (MODULI_DETTAGLIO_MOD.VAL_MOD = @VALMOD) AND (MODULI_DETTAGLIO_MOD.VISUALIZZA = 'S') AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO) AND (MODULI_DETTAGLIO.TOSTRUM = 'S') AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) UNION SELECT DETTAGLIO_DESCRI_1.DESCRI, MODULI_DETTAGLIO_1.IDVAR, MODULI_DETTAGLIO_1.TIPO, MODULI_DETTAGLIO_1.DECIMALI, MODULI_DETTAGLIO_1.UDM, MODULI_DETTAGLIO_1.VAL_MIN, MODULI_DETTAGLIO_1.VAL_MAX, MODULI_DETTAGLIO_1.ID, MODULI_DETTAGLIO_1.ID_MIN, MODULI_DETTAGLIO_1.ID_MAX, MODULI_DETTAGLIO_1.VAL_DEFAULT, MODULI_DETTAGLIO_1.STEP, MODULI_DETTAGLIO_1.FORM_MIN, MODULI_DETTAGLIO_1.FORM_MAX FROM MODULI_DETTAGLIO AS MODULI_DETTAGLIO_1 INNER JOIN DETTAGLIO_DESCRI AS DETTAGLIO_DESCRI_1 ON MODULI_DETTAGLIO_1.IDDESCRI = DETTAGLIO_DESCRI_1.IDDESCRI LEFT OUTER JOIN MODULI_DETTAGLIO_MOD AS MODULI_DETTAGLIO_MOD_1 ON MODULI_DETTAGLIO_1.ID = MODULI_DETTAGLIO_MOD_1.ID WHERE (MODULI_DETTAGLIO_1.IDMODULO = @IDMODULO) AND (MODULI_DETTAGLIO_1.TOSTRUM = 'S') AND (DETTAGLIO_DESCRI_1.IDLINGUA = @IDLINGUA) AND (MODULI_DETTAGLIO_MOD_1.ID IS NULL)";

        // nomi colonne 
        public const string DETT_ID = "ID";														// chiave primaria della tabella
        public const string DETT_NOME = "NOME";													// nome variabile es "TP1"
        public const string DETT_IDMODULO = "IDMODULO";											// chiave del modulo Guid
        public const string DETT_IDDESCRI = "IDDESCRI";											// chiave descrizione
        public const string DETT_TIPO = "TIPO";													// tipo int compreso in TIPOVAR
        public const string DETT_IMPOSTAZIONI = "IMPOSTAZIONI";									// descrizione dettagliate dettagli
        public const string DETT_FROMSTRUM = "FROMSTRUM";										// carichiamo dallo strumento
        public const string DETT_TOSTRUM = "TOSTRUM";											// scarichiamo verso lo strumento
        public const string DETT_IDVAR = "IDVAR";												// codicizzazione della variabile
        public const string DETT_UDM = "UDM";													// unita di misura
        public const string DETT_DECIMALI = "DECIMALI";											// decimali, 0, 1, 2
        public const string DETT_VISUALIZZA = "VISUALIZZA";										// visualizza la variabile da parte del dataLogger
        public const string DETT_SALVA = "SALVA";												// salva da parte del dataLogger
        public const string DETT_PRINCIPALE = "PRINCIPALE";										// variabile principale
        public const string DETT_VAL_DEFAULT = "VAL_DEFAULT";									// valore di default
        public const string DETT_ID_MIN = "ID_MIN";												// id da cercare nell'elenco dei dettagli, per vedere il valore minimo
        public const string DETT_ID_MAX = "ID_MAX";												// id da cercare nell'elenco dei dettagli, per vedere il valore massimo
        public const string DETT_VAL_MAX = "VAL_MAX";											// valore massimo
        public const string DETT_VAL_MIN = "VAL_MIN";											// valore minimo
        public const string DETT_ID_OFFSET = "ID_OFFSET";										// id  da cercare nell'elenco dei dettagli, per vedere l'offset di misura
        public const string DETT_VAL_OFFSET = "VAL_OFFSET";										// valore da sommare alla misura
        public const string DETT_IDRITARDO_ALLARME = "ID_RITARDOALLARME";						// id  da cercare nell'elenco dei dettagli, per vedere il ritardo allarme
        public const string DETT_RITARDO_ALLARME = "RITARDO_ALLARME";							// ritardo in minuti di un allarme, 0, 5, 15, 30, 60 e oltre...
        public const string DETT_STEP = "STEP";													// valore da sommare o sottrarre premendo + e -
        public const string DETT_INVERTI = "INVERTI";											// inverti se e una logica a 1 bit
        public const string DETT_NRORDER = "ORDINE_VIS";										// ordine di visualizzazione
        public const string DETT_AUTCICLO = "AUT_CICLI";										// visualizza autonomamente sul display principale quando iniziano i cicli
        public const string DETT_NRICONA = "ICONANR";											// numero di icona per urgenza allarmi
        public const string DETT_NRICONATPC = "ICONATPCNR";										// numero di icona per ATP
        public const string DETT_NRDISPLAY = "DISPLAYNR";										// index del display sul display principale
        public const string DETT_EVENT_FOR = "EVENTO_PER";										// quando visualizza l'evento su display principale
        public const string DETT_PRIORITA_ICONA = "ICONAPR";									// stabilisce la priorita per la determinazione dell'icona
        public const string DETT_FORM_MIN = "FORM_MIN";											// formattazioe minima della variabile
        public const string DETT_FORM_MAX = "FORM_MAX";											// formattazione massima della variabile
        public const string DETT_SALVALOG = "SALVA_LOG";										// la variabile viene salvata sul dettaglio giornaliero, SALVATO a parte
        public const string DETT_DESCRI = "DESCRI";												// descrizione per il dettaglio variabile
        public const string DETT_HACCP_CONSENTITO = "HACCP_CONSENTITO";							// 'N' | 'S'
        public const string DETT_HACCP_DEFAULT = "HACCP_DEFAULT";								// se inserita nel dettaglio
        public const string DETT_AS_ALARM = "AS_ALARM";											// la variabile è un allarme a tutti gli effetti, impostando il valore di VAL_MAX maggiore di 2.
        public const string DETT_CAN_DESCRI_CUSTOM = "CAN_CUSTOM_DESCRI";						// definisce se la variabile può essere personalizzata nella descrizione
        public const string DETT_PROTOCOL = "PROTOCOL";											// 'M' modbus oppure 'T' alnotiaweb
        public const string DETT_MODBUS_RW = "MODBUS_RW";											// definisce se la variabile è di sola lettura o se la variabile è soltanto di scrittura
        #endregion

        /// <summary>
        /// CaricaModuli does nothing and returns 0 when this is null; the other instance methods
        /// use it only inside their try blocks, so a null or failing connection turns into a null
        /// result.
        /// </summary>
        private DBConnection _conn;
        private string _lingua = "IT";
        /// <summary>
        /// The single result table of the instance CaricaModuli; it is reused on every call rather
        /// than replaced.
        /// </summary>
        private DataTable _dt = new DataTable();

        /// <summary>
        /// With this constructor, set Connection before calling any query method.
        /// </summary>
        public dtModuli()
        {
        }

        public dtModuli(DBConnection conn)
        {
            this._conn = conn;
        }

        public DBConnection Connection
        {
            get
            {
                return _conn;
            }
            set
            {
                _conn = value;
            }
        }

        public string Lingua
        {
            get
            {
                return _lingua;
            }
            set
            {
                _lingua = value;
            }
        }

        /// <summary>
        /// Returns the field itself, so a caller holding this reference sees it emptied and
        /// refilled by each CaricaModuli call.
        /// </summary>
        public DataTable Moduli
        {
            get
            {
                return _dt;
            }
        }

        /// <summary>
        /// Returns 0 on success, and also when no connection is set (the table is left untouched in
        /// that case); returns 1 on any failure. It opens a separate WTConnection from the stored
        /// connection string and always closes it. The rows kept are: SD-card or protocol modules,
        /// optionally only those allowed to run cycles, in use, not alarm modules, with
        /// descriptions in the current language, sorted by description. Example: bISSDCard true and
        /// bCanBeWithCycle false gives WHERE (MODULI.HAVE_SDCARD = 'S') AND (MODULI.INUSO = 'S')
        /// AND (MODULI.ALLARME &lt;&gt; 'S') AND the language test.
        /// </summary>
        public int CaricaModuli(bool bISSDCard, bool bCanBeWithCycle)
        {
            int iRit = 0;
            if (_conn != null)
            {
                WTDataAdapter adD = null;
                WTConnection con = null;

                try
                {
                    con = new WTConnection(_conn.connectionString);

                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }

                    // Rows are cleared but columns are kept; if the fill below fails, the table
                    // stays empty and 1 is returned.
                    _dt.Rows.Clear();
                    // A null language becomes an empty string, and each single quote is doubled so
                    // the value stays one SQL literal; for example, O'X becomes O''X.
                    string sLingua = (_lingua ?? "").Replace("'", "''");
					// With bCanBeWithCycle, a NULL CICLI counts as allowed, the same rule
					// AllowCycle applies. ALLARME <> 'S' also drops rows whose ALLARME is NULL,
					// because a comparison with NULL is not true.
					string sSel = (Connection.isOleDb ? SEL : SEL_NOLOCK) + " WHERE (" + (bISSDCard ? "MODULI.HAVE_SDCARD = 'S'" : "MODULI.HAVE_PROT = 'S'") + ")" + (bCanBeWithCycle ? " AND ( (MODULI.CICLI = 'S') OR (MODULI.CICLI IS NULL))" : "") + @" AND (MODULI.INUSO = 'S') AND (MODULI.ALLARME <> 'S') AND (MODULI_DESCRI.IDLINGUA = '" + sLingua + @"') ORDER BY MODULI_DESCRI.DESCRI";
                    adD = new WTDataAdapter(sSel, con);
                    adD.Fill(_dt);
                }
                catch
                {
                    // The exception itself is discarded; callers only see the code 1.
                    iRit = 1;
                }
                finally
                {
                    // Runs on every path, so the adapter is released and the private connection is
                    // closed even after a failure.
                    if (adD != null)
                    {
                        adD.Dispose();
                        adD = null;
                    }
                    if (con != null)
                    {
                        con.Close();
                        con.Dispose();
                        con = null;
                    }
                }
            }
            return iRit;
        }

        /// <summary>
        /// Returns a new table of self-recognition entries with descriptions in the current
        /// language, or null on any failure. The language is passed as a parameter, not written
        /// into the SQL text.
        /// </summary>
        public DataTable CaricaAutoriconoscimento()
        {
            DataTable dt = new DataTable();
            try
            {
				string sSel =
					"SELECT MODULI_AUTORICONOSCIMENTO.IDAUTO, MODULI_AUTORICONOSCIMENTO.IDMODULO, MODULI_AUTORICONOSCIMENTO.TIPO_APP, MODULI_AUTORICONOSCIMENTO.REL_SW, MODULI_DESCRI.DESCRI " +
					" FROM MODULI_AUTORICONOSCIMENTO WITH (NOLOCK) " +
					" INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI_AUTORICONOSCIMENTO.IDMODULO = MODULI_DESCRI.IDMODULO " +
					" WHERE (MODULI_DESCRI.IDLINGUA = @IDLINGUA)";
				WTDataAdapter adD = new WTDataAdapter(sSel, this._conn);
                adD.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, this._lingua);
                adD.Fill(dt);
            }
            catch (ThreadAbortException)
            {
                // Without ResetAbort, the runtime re-raises ThreadAbortException at the end of
                // this catch; here the abort is cancelled and the caller gets null.
                Thread.ResetAbort();
                dt = null;
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Selects every detail column of one module, with NOLOCK hints when the connection reports
        /// isSql. Guid.Empty skips the query and returns an empty table with no columns; a failure
        /// returns null. The Guid is written in its standard hyphenated text form inside quotes.
        /// </summary>
        public DataTable DaiDettagli(Guid ID)
        {
            try
            {
                string sSel;
                DataTable dt = new DataTable();
                if (!ID.Equals(Guid.Empty))
                {
                    sSel = (_conn.isSql ? SEL_DETT_NOLOCK : SEL_DETT) + " WHERE (IDMODULO = '" + ID.ToString() + "') ";
                    WTDataAdapter adD = new WTDataAdapter(sSel, _conn);
                    adD.Fill(dt);
                }
                return dt;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the Guid overload, this one has no empty-value check. The number is written as a
        /// quoted string, so 42 becomes IDMODULO = '42'.
        /// </summary>
        public DataTable DaiDettagli(long ID)
        {
            try
            {
                string sSel;
                DataTable dt = new DataTable();
                sSel = (_conn.isSql ? SEL_DETT_NOLOCK : SEL_DETT) + " WHERE (IDMODULO = '" + ID.ToString() + "') ";
                WTDataAdapter adD = new WTDataAdapter(sSel, _conn);
                adD.Fill(dt);
                return dt;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Loads a module's details as seen under variant iVALMOD, using SEL_DETT_X_MOD. Guid.Empty
        /// returns an empty table with no columns, and a failure returns null.
        /// </summary>
        public DataTable DaiDettagli(Guid ID, int iVALMOD)
        {
            try
            {
                string sSel;
                DataTable dt = new DataTable();
                if (!ID.Equals(Guid.Empty))
                {
                    sSel = SEL_DETT_X_MOD;
                    WTDataAdapter adD = new WTDataAdapter(sSel, _conn);
                    // The connection is cast to WTConnection to build a command carrying @IDMODULO
                    // and @VAL_MOD; SetSelectCommand replaces the query the adapter was built
                    // with, so the values are sent as parameters.
                    WTCommand cmdSel = new WTCommand(sSel, _conn);
                    cmdSel.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, ID);
                    cmdSel.AddParameter("@VAL_MOD", SqlDbType.Int, 4, iVALMOD);
                    adD.SetSelectCommand(cmdSel);
                    adD.Fill(dt);
                }
                return dt;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns one VAL_MOD column with one row per distinct variant value of the module. The
        /// table is empty with no columns for Guid.Empty, has no rows when the module has no
        /// variants, and is null on failure.
        /// </summary>
        public DataTable DaiMOD(Guid ID)
        {
            DataTable dt = new DataTable();
            try
            {
                if (!ID.Equals(Guid.Empty))
                {
                    string sSel = SEL_MOD;
                    WTDataAdapter ad = new WTDataAdapter(sSel, _conn);
                    WTCommand cmdSel = new WTCommand(sSel, _conn);
                    cmdSel.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, ID);
                    ad.SetSelectCommand(cmdSel);
                    ad.Fill(dt);
                }
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                dt = null;
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Opens its own connection and returns the highest VAL_MOD among the module's variant
        /// rows, or -1 on failure. Example: variant values 1, 2 and 3 give 3. When no group passes
        /// HAVING, the scalar is not an int, the unboxing cast throws, and the catch returns -1. So
        /// -1 also means the module has no numbered variants.
        /// </summary>
        public static int DaiMaxMOD(string sConn, Guid idModulo)
        {
            int i = -1;
            DBConnection con = null;
            try
            {
                con = new DBConnection(sConn);
                if (con.State != System.Data.ConnectionState.Open)
                {
                    con.Open();
                }
                string sSel = @"SELECT MAX(VAL_MOD) AS MaxMOD FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID GROUP BY MODULI_DETTAGLIO.IDMODULO HAVING (NOT (MAX(MODULI_DETTAGLIO_MOD.VAL_MOD) IS NULL)) AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO)";
                WTCommand cmdSel = new WTCommand(sSel, con);
                cmdSel.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
                i = (int)cmdSel.ExecuteScalar();
            }
            catch
            {
                i = -1;
            }
            finally
            {
                // Closes the connection only if it ended up open, so a failed Open leaves nothing
                // to close.
                if (con != null)
                {
                    if (con.State == System.Data.ConnectionState.Open)
                    {
                        con.Close();
                    }
                }

            }
            return i;
        }

        /// <summary>
        /// Returns the variables of a module that can be written to the device (TOSTRUM = 'S'),
        /// with descriptions in the current language, sorted by description. Making ID the primary
        /// key lets callers look rows up with Rows.Find; if two rows share an ID, setting the key
        /// throws and the method returns null. Guid.Empty returns an empty table with no key. This
        /// method has no ResetAbort, so a thread abort still propagates after the catch.
        /// </summary>
        public DataTable DaiVariabiliProgrammabili(Guid ID)
        {
            try
            {
                string sSel;
                DataTable dt = new DataTable();
                if (!ID.Equals(Guid.Empty))
                {
                    sSel = @"SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO.DECIMALI, MODULI_DETTAGLIO.UDM, MODULI_DETTAGLIO.VAL_MIN, MODULI_DETTAGLIO.VAL_MAX, MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO.ID_MIN, MODULI_DETTAGLIO.ID_MAX, MODULI_DETTAGLIO.VAL_DEFAULT, MODULI_DETTAGLIO.STEP, MODULI_DETTAGLIO.FORM_MIN, MODULI_DETTAGLIO.FORM_MAX FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                        " WHERE ((IDMODULO = '" + ID.ToString() + "') AND (TOSTRUM = 'S') AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA)) ORDER BY DESCRI";
                    WTDataAdapter adD = new WTDataAdapter(sSel, _conn);
                    adD.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, _lingua);
                    adD.Fill(dt);
                    DataColumn[] key = new DataColumn[1];
                    key[0] = dt.Columns[DETT_ID];
                    dt.PrimaryKey = key;
                }
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same result shape as the one-argument overload, but built from SEL_VARIABILI_MOD for
        /// variant iMOD, with the values passed as parameters. The query has no ORDER BY, so row
        /// order is not fixed. ID is still set as the primary key, so a duplicate ID turns the
        /// result into null.
        /// </summary>
        public DataTable DaiVariabiliProgrammabili(Guid ID, int iMOD)
        {
            try
            {
                string sSel;
                DataTable dt = new DataTable();
                if (!ID.Equals(Guid.Empty))
                {
                    sSel = SEL_VARIABILI_MOD;
                    WTDataAdapter adD = new WTDataAdapter(sSel, _conn);
                    adD.AddSelectParameter("@VALMOD", SqlDbType.Int, iMOD);
                    adD.AddSelectParameter("@IDMODULO", SqlDbType.UniqueIdentifier, ID);
                    adD.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, _lingua);
                    adD.Fill(dt);
                    DataColumn[] key = new DataColumn[1];
                    key[0] = dt.Columns[DETT_ID];
                    dt.PrimaryKey = key;
                }
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the IDVAR of one detail row, using the shared connection. It returns Guid.Empty
        /// when no row matches (null scalar), and also when the cast to Guid throws, for example on
        /// a DBNull value, because the empty catch swallows the error.
        /// </summary>
        public Guid getIDVar(Guid idDett)
        {
            Guid id = Guid.Empty;
            try
            {
                string sSel =
                  "  SELECT IDVAR FROM MODULI_DETTAGLIO WITH (NOLOCK) WHERE ID=@ID";
                WTCommand cmdSel = new WTCommand(sSel, _conn);
                cmdSel.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
                object oRes = cmdSel.ExecuteScalar();
                if (oRes != null)
                {
                    id = (Guid)oRes;
                }
            }
            catch
            {
            }
            return id;
        }

        /// <summary>
        /// Returns whether a module may run cycles. The CASE makes a NULL or 'S' CICLI give 1 and
        /// any other value give 0; for example, 'N' gives 0 and so false. A missing module gives a
        /// null scalar, which is treated as 1, and any exception also yields true, so only a stored
        /// non-'S' value returns false.
        /// </summary>
        public static bool AllowCycle(string sConn, Guid idModulo)
        {
            bool bRit = true;
            DBConnection con = null;
            try
            {
                con = new DBConnection(sConn);
                if (con.State != System.Data.ConnectionState.Open)
                {
                    con.Open();
                }
                string sSel = @"SELECT CASE WHEN CICLI IS NULL THEN 1 WHEN CICLI = 'S' THEN 1 ELSE 0 END AS OKCICLO FROM MODULI WITH (NOLOCK) WHERE (IDMODULO = @IDMODULO)";
                WTCommand cmdSel = new WTCommand(sSel, con);
                cmdSel.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
                object oRes = cmdSel.ExecuteScalar();
                if (oRes == null)
                {
                    oRes = 1;
                }
                bRit = ((int)oRes != 0);
            }
            catch
            {
                bRit = true;
            }
            finally
            {
                if (con != null)
                {
                    if (con.State == System.Data.ConnectionState.Open)
                    {
                        con.Close();
                    }
                }
            }
            return bRit;
        }

        /// <summary>
        /// Fills both caller-supplied tables, without clearing them first: dtModuli with every
        /// column of the modules matching the same filters as the instance CaricaModuli (but with
        /// no language join and no ordering), and dtDettaglio with every detail row of every
        /// module. Returns true only when both fills complete. On false, dtModuli may already hold
        /// rows from the first fill.
        /// </summary>
        public static bool CaricaModuli(string sConn, bool bISSDCard, bool bCanBeWithCycle, ref DataTable dtModuli, ref DataTable dtDettaglio)
        {
            bool bRit = false;
            DBConnection con = null;
            try
            {
                con = new DBConnection(sConn);
				string sSel = "SELECT * FROM MODULI WITH (NOLOCK) WHERE (" + (bISSDCard ? "MODULI.HAVE_SDCARD = 'S'" : "MODULI.HAVE_PROT = 'S'") + ")" + (bCanBeWithCycle ? " AND ( (MODULI.CICLI = 'S') OR (MODULI.CICLI IS NULL))" : "") + @" AND (MODULI.INUSO = 'S') AND (MODULI.ALLARME <> 'S')";
                WTDataAdapter adD = new WTDataAdapter(sSel, con);
                adD.Fill(dtModuli);
                adD.Dispose();
                sSel = SEL_DETT_NOLOCK;
                adD = new WTDataAdapter(sSel, con);
                adD.Fill(dtDettaglio);
                bRit = true;
            }
            catch
            {
                bRit = false;
            }
            finally
            {
                // Closes only a connection left open; this method never calls Open itself.
                if (con != null)
                {
                    if (con.State == System.Data.ConnectionState.Open)
                    {
                        con.Close();
                    }
                }
            }
            return bRit;
        }
    }
}
