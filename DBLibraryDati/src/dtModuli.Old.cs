/*
 * Loads module definitions and their detail rows (the per-module variables) from the database into
 * DataTables, filtered by a language code and, where asked, by a variant number. Instance methods
 * use the DBConnection given to the constructor or the Connection property, plus the Lingua code.
 * The static methods open their own DBConnection from a connection string. The instance
 * CaricaModuli refills the one table exposed by Moduli, while the other loaders return a new table
 * on each call. The variant-aware queries use a UNION: a detail row with override rows in
 * MODULI_DETTAGLIO_MOD is replaced by its override for the requested VAL_MOD, and a detail row
 * with no override rows is returned as it is. Failures are not thrown: they come back as 1, -1,
 * null, false, Guid.Empty or true, depending on the method.
 */
using System;
using System.Data;
using DBLibrary.Connessione;
using System.Data.SqlClient;
using PeltaDex;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Holds a connection, a language code (default "IT") and one reusable result table. Before
    /// calling the instance loaders, set Connection, either through the constructor or the
    /// property.
    /// </summary>
    public class dtModuli
    {
        #region Query

        /// <summary>
        /// Has the same columns as SEL plus IDSERIE, with NOLOCK table hints. The instance
        /// CaricaModuli uses it on every provider except SQLite and OleDb, so the Moduli table has
        /// an IDSERIE column only on those other connections.
        /// </summary>
        private const string SEL_NOLOCK = "SELECT MODULI.IDMODULO, MODULI.IDSERIE, MODULI.ACRONIMO, MODULI.INUSO, MODULI_DESCRI.DESCRI, MODULI.ALLARME, MODULI.INDIRIZZO32, " +
                                                "MODULI.SETUP, MODULI.HAVE_MOD, MODULI.MODPOS_CODCOM, MODULI.MODPOS_TIPOAPP, MODULI.MODPOS_INIZIO, MODULI.ORA_COMCOM_LETT, MODULI.ORA_CODCOM_IMP, " +
                                                "MODULI.HACCP_CONSENTITO, MODULI.HAVE_TNET, MODULI.HAVE_MODBUS, MODULI.IDMODBUS " +
                                            "FROM MODULI WITH (NOLOCK) INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI.IDMODULO = MODULI_DESCRI.IDMODULO ";
        /// <summary>
        /// Has no table hints, because the SQLite and OleDb paths of CaricaModuli use this text.
        /// Like SEL_NOLOCK, it ends with a space so that a WHERE clause can be appended.
        /// </summary>
        private const string SEL = "SELECT MODULI.IDMODULO, MODULI.ACRONIMO, MODULI.INUSO, MODULI_DESCRI.DESCRI, MODULI.ALLARME, MODULI.INDIRIZZO32, " +
                                    "MODULI.SETUP, MODULI.HAVE_MOD, MODULI.MODPOS_CODCOM, MODULI.MODPOS_TIPOAPP, MODULI.MODPOS_INIZIO, MODULI.ORA_COMCOM_LETT, MODULI.ORA_CODCOM_IMP, " +
                                    "MODULI.HACCP_CONSENTITO, MODULI.HAVE_TNET, MODULI.HAVE_MODBUS, MODULI.IDMODBUS " +
                                "FROM MODULI INNER JOIN MODULI_DESCRI ON MODULI.IDMODULO = MODULI_DESCRI.IDMODULO ";
        /// <summary>
        /// Is the same select that CaricaAutoriconoscimento builds inline, but without that
        /// method's IDLINGUA filter.
        /// </summary>
        private const string SEL_AUTO = "SELECT MODULI_AUTORICONOSCIMENTO.IDAUTO, MODULI_AUTORICONOSCIMENTO.IDMODULO, MODULI_AUTORICONOSCIMENTO.TIPO_APP, MODULI_AUTORICONOSCIMENTO.REL_SW, MODULI_DESCRI.DESCRI " +
                                        " FROM MODULI_AUTORICONOSCIMENTO WITH (NOLOCK) " +
                                        " INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI_AUTORICONOSCIMENTO.IDMODULO = MODULI_DESCRI.IDMODULO ";
        
        private const string ORDER = " ORDER BY MODULI_DESCRI.DESCRI";

        /// <summary>
        /// Column names used to read module rows. Some constant names differ from the column they
        /// hold: INDIRIZZO holds INDIRIZZO32, ORA_LETT_CODCOM holds ORA_COMCOM_LETT, and
        /// TNET_CONSENTITO holds HAVE_TNET.
        /// </summary>
        public const string IDMODULO = "IDMODULO";
        public const string IDSERIE = "IDSERIE";
        public const string ACRONIMO = "ACRONIMO";
        public const string INUSO = "INUSO";
        public const string DESCRI = "DESCRI";
        public const string ALLARME = "ALLARME";
        public const string SETUP = "SETUP";
        public const string INDIRIZZO = "INDIRIZZO32";
        /// <summary>
        /// HAVE_PROT and HAVE_SDCARD appear only in the WHERE clauses built by CaricaModuli;
        /// neither select constant lists them as result columns.
        /// </summary>
        public const string HAVE_PROT = "HAVE_PROT";
        public const string HAVE_SDCARD = "HAVE_SDCARD";
        public const string HAVE_MOD = "HAVE_MOD";
        public const string MODPOS_CODCOM = "MODPOS_CODCOM";
        public const string MODPOS_TIPOAPP = "MODPOS_TIPOAPP";
        public const string MODPOS_INIZIO = "MODPOS_INIZIO";
        public const string HACCP_CONSENTITO = "HACCP_CONSENTITO";
        public const string ORA_LETT_CODCOM = "ORA_COMCOM_LETT";
        public const string ORA_CONFIG_CODCOM = "ORA_CODCOM_IMP";
        public const string TNET_CONSENTITO = "HAVE_TNET";
        public const string MODBUS_CONSENTITO = "HAVE_MODBUS";
        public const string IDPROTOCOLLOMODBUS = "IDMODBUS";
        /// <summary>
        /// TIPO_APP and REL_SW are result columns of the auto-recognition query in
        /// CaricaAutoriconoscimento.
        /// </summary>
        public const string TIPO_APP = "TIPO_APP";
        public const string REL_SW = "REL_SW";

        /// <summary>
        /// DaiDettagli picks this text or SEL_DETT depending on _conn.isSql, then appends its own
        /// WHERE clause.
        /// </summary>
        private const string SEL_DETT_NOLOCK = "SELECT * FROM MODULI_DETTAGLIO WITH (NOLOCK) ";
        private const string SEL_DETT = "SELECT * FROM MODULI_DETTAGLIO ";

        private const string SEL_DETT_X_MOD =
            "SELECT MODULI_DETTAGLIO.ID, MODULI_DETTAGLIO.NOME, MODULI_DETTAGLIO.IDMODULO, MODULI_DETTAGLIO.IDDESCRI, MODULI_DETTAGLIO.TIPO, " +
                "MODULI_DETTAGLIO.IMPOSTAZIONI, MODULI_DETTAGLIO.STEP, MODULI_DETTAGLIO.FROMSTRUM, MODULI_DETTAGLIO.TOSTRUM, MODULI_DETTAGLIO.IDVAR, " +
                "MODULI_DETTAGLIO.UDM, MODULI_DETTAGLIO.DECIMALI, MODULI_DETTAGLIO.VISUALIZZA, MODULI_DETTAGLIO.SALVA, MODULI_DETTAGLIO.PRINCIPALE, " +
                "MODULI_DETTAGLIO.ID_MIN, MODULI_DETTAGLIO.ID_MAX, MODULI_DETTAGLIO.VAL_MAX, MODULI_DETTAGLIO.VAL_MIN, MODULI_DETTAGLIO.ID_OFFSET, " +
                "MODULI_DETTAGLIO.VAL_OFFSET, MODULI_DETTAGLIO.ID_RITARDOALLARME, MODULI_DETTAGLIO.RITARDO_ALLARME, MODULI_DETTAGLIO.VAL_DEFAULT, " +
                "MODULI_DETTAGLIO.INVERTI, MODULI_DETTAGLIO.AUT_CICLI, MODULI_DETTAGLIO.ORDINE_VIS, MODULI_DETTAGLIO.ICONANR, MODULI_DETTAGLIO.ICONATPCNR, " +
                "MODULI_DETTAGLIO.DISPLAYNR, MODULI_DETTAGLIO.EVENTO_PER, MODULI_DETTAGLIO.FORM_MIN, MODULI_DETTAGLIO.FORM_MAX, MODULI_DETTAGLIO.SALVA_LOG, " +
                "MODULI_DETTAGLIO.ICONAPR, MODULI_DETTAGLIO.HACCP_CONSENTITO, MODULI_DETTAGLIO.HACCP_DEFAULT, MODULI_DETTAGLIO.AS_ALARM " + 

            "FROM MODULI_DETTAGLIO WITH (NOLOCK) LEFT OUTER JOIN " + 
                "MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID " + 
            "WHERE (MODULI_DETTAGLIO_MOD.ID IS NULL) AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO) " + 
                "UNION " + 
            "SELECT MODULI_DETTAGLIO_MOD_1.ID, MODULI_DETTAGLIO_MOD_1.NOME, " + 
                    "MODULI_DETTAGLIO_1.IDMODULO, MODULI_DETTAGLIO_MOD_1.IDDESCRI, MODULI_DETTAGLIO_1.TIPO, " + 
                    "MODULI_DETTAGLIO_1.IMPOSTAZIONI, CASE WHEN MODULI_DETTAGLIO_MOD_1.STEP IS NULL THEN MODULI_DETTAGLIO_1.STEP " + 
                "ELSE MODULI_DETTAGLIO_MOD_1.STEP END AS STEP, MODULI_DETTAGLIO_1.FROMSTRUM, " + 
                "MODULI_DETTAGLIO_1.TOSTRUM, MODULI_DETTAGLIO_1.IDVAR, MODULI_DETTAGLIO_MOD_1.UDM, " +                     
                "CASE WHEN MODULI_DETTAGLIO_MOD_1.DECIMALI IS NULL THEN MODULI_DETTAGLIO_1.DECIMALI " + 
                "ELSE MODULI_DETTAGLIO_MOD_1.DECIMALI END AS Expr1, " + 
                "MODULI_DETTAGLIO_MOD_1.VISUALIZZA, MODULI_DETTAGLIO_1.SALVA, MODULI_DETTAGLIO_1.PRINCIPALE, " + 
                "MODULI_DETTAGLIO_MOD_1.ID_MIN, MODULI_DETTAGLIO_MOD_1.ID_MAX, MODULI_DETTAGLIO_MOD_1.VAL_MAX, " +
                "MODULI_DETTAGLIO_MOD_1.VAL_MIN, MODULI_DETTAGLIO_1.ID_OFFSET, MODULI_DETTAGLIO_1.VAL_OFFSET, " + 
                "MODULI_DETTAGLIO_1.ID_RITARDOALLARME, MODULI_DETTAGLIO_1.RITARDO_ALLARME, MODULI_DETTAGLIO_MOD_1.VAL_DEFAULT, " + 
                "MODULI_DETTAGLIO_1.INVERTI, MODULI_DETTAGLIO_1.AUT_CICLI, MODULI_DETTAGLIO_1.ORDINE_VIS, " + 
                "MODULI_DETTAGLIO_MOD_1.ICONANR, MODULI_DETTAGLIO_MOD_1.ICONATPCNR, MODULI_DETTAGLIO_1.DISPLAYNR, " + 
                "MODULI_DETTAGLIO_1.EVENTO_PER, MODULI_DETTAGLIO_MOD_1.FORM_MIN, MODULI_DETTAGLIO_MOD_1.FORM_MAX, " + 
                "MODULI_DETTAGLIO_1.SALVA_LOG, MODULI_DETTAGLIO_MOD_1.ICONAPR, MODULI_DETTAGLIO_MOD_1.HACCP_CONSENTITO, " +
                "MODULI_DETTAGLIO_MOD_1.HACCP_DEFAULT, MODULI_DETTAGLIO_1.AS_ALARM " + 
            "FROM MODULI_DETTAGLIO AS MODULI_DETTAGLIO_1 WITH (NOLOCK) INNER JOIN " + 
                "MODULI_DETTAGLIO_MOD AS MODULI_DETTAGLIO_MOD_1 WITH (NOLOCK) ON " + 
                "MODULI_DETTAGLIO_1.ID = MODULI_DETTAGLIO_MOD_1.ID " + 
            "WHERE (MODULI_DETTAGLIO_1.IDMODULO = @IDMODULO) AND (MODULI_DETTAGLIO_MOD_1.VAL_MOD = @VAL_MOD)";
        /// <summary>
        /// Lists each distinct VAL_MOD that appears in the overrides of the module's details. GROUP
        /// BY collapses repeated values, so details overridden at VAL_MOD 1 and 3 give two rows, 1
        /// and 3. A module without overrides gives no rows.
        /// </summary>
        private const string SEL_MOD = "SELECT MODULI_DETTAGLIO_MOD.VAL_MOD " +
                                        "FROM MODULI WITH (NOLOCK) INNER JOIN " +
                                        "MODULI_DETTAGLIO WITH (NOLOCK) ON MODULI.IDMODULO = MODULI_DETTAGLIO.IDMODULO INNER JOIN " +
                                        "MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID " +
                                        "WHERE (MODULI.IDMODULO = @IDMODULO) " +
                                        "GROUP BY dbo.MODULI_DETTAGLIO_MOD.VAL_MOD";

        /// <summary>
        /// Base detail rows joined to their descriptions. The caller adds the WHERE clause and the
        /// ordering.
        /// </summary>
        private const string SEL_VARIABILI =
            "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO.DECIMALI, " +
                "MODULI_DETTAGLIO.UDM, MODULI_DETTAGLIO.VAL_MIN, MODULI_DETTAGLIO.VAL_MAX, MODULI_DETTAGLIO.ID, " +
                "MODULI_DETTAGLIO.ID_MIN, MODULI_DETTAGLIO.ID_MAX, MODULI_DETTAGLIO.VAL_DEFAULT, " +
                "MODULI_DETTAGLIO.STEP, MODULI_DETTAGLIO.FORM_MIN, MODULI_DETTAGLIO.FORM_MAX " +
                "FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";

        /// <summary>
        /// Matches the first branch of SEL_VARIABILI_MOD with no WHERE clause.
        /// </summary>
        private const string _SEL_VARIABILI_MOD =
            "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO_MOD.DECIMALI, " +
                "MODULI_DETTAGLIO_MOD.UDM, MODULI_DETTAGLIO_MOD.VAL_MIN, MODULI_DETTAGLIO_MOD.VAL_MAX, MODULI_DETTAGLIO.ID, " +
                "MODULI_DETTAGLIO_MOD.ID_MIN, MODULI_DETTAGLIO_MOD.ID_MAX, MODULI_DETTAGLIO_MOD.VAL_DEFAULT, " +
                "MODULI_DETTAGLIO_MOD.STEP, MODULI_DETTAGLIO_MOD.FORM_MIN, MODULI_DETTAGLIO_MOD.FORM_MAX " +
                "FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID " +
                    "INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO_MOD.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI ";

        private const string SEL_VARIABILI_MOD =
            "SELECT DETTAGLIO_DESCRI.DESCRI, MODULI_DETTAGLIO.IDVAR, MODULI_DETTAGLIO.TIPO, MODULI_DETTAGLIO_MOD.DECIMALI, " +
                "MODULI_DETTAGLIO_MOD.UDM, MODULI_DETTAGLIO_MOD.VAL_MIN, MODULI_DETTAGLIO_MOD.VAL_MAX, MODULI_DETTAGLIO.ID, " +
                "MODULI_DETTAGLIO_MOD.ID_MIN, MODULI_DETTAGLIO_MOD.ID_MAX, MODULI_DETTAGLIO_MOD.VAL_DEFAULT, " +
                "MODULI_DETTAGLIO_MOD.STEP, MODULI_DETTAGLIO_MOD.FORM_MIN, MODULI_DETTAGLIO_MOD.FORM_MAX " +
                "FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID " +
                    "INNER JOIN DETTAGLIO_DESCRI WITH (NOLOCK) ON MODULI_DETTAGLIO_MOD.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
                "WHERE (MODULI_DETTAGLIO_MOD.VAL_MOD = @VALMOD) AND (MODULI_DETTAGLIO_MOD.VISUALIZZA = 'S') AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO) " +
                    "AND (MODULI_DETTAGLIO.TOSTRUM = 'S') AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) " +
                "UNION " +
                "SELECT DETTAGLIO_DESCRI_1.DESCRI, MODULI_DETTAGLIO_1.IDVAR, MODULI_DETTAGLIO_1.TIPO, MODULI_DETTAGLIO_1.DECIMALI, " +
                    "MODULI_DETTAGLIO_1.UDM, MODULI_DETTAGLIO_1.VAL_MIN, MODULI_DETTAGLIO_1.VAL_MAX, MODULI_DETTAGLIO_1.ID, " +
                    "MODULI_DETTAGLIO_1.ID_MIN, MODULI_DETTAGLIO_1.ID_MAX, MODULI_DETTAGLIO_1.VAL_DEFAULT, " +
                    "MODULI_DETTAGLIO_1.STEP, MODULI_DETTAGLIO_1.FORM_MIN, MODULI_DETTAGLIO_1.FORM_MAX " +
                "FROM MODULI_DETTAGLIO AS MODULI_DETTAGLIO_1 INNER JOIN DETTAGLIO_DESCRI AS DETTAGLIO_DESCRI_1 ON MODULI_DETTAGLIO_1.IDDESCRI = DETTAGLIO_DESCRI_1.IDDESCRI " +
                    "LEFT OUTER JOIN MODULI_DETTAGLIO_MOD AS MODULI_DETTAGLIO_MOD_1 ON MODULI_DETTAGLIO_1.ID = MODULI_DETTAGLIO_MOD_1.ID " +
                "WHERE (MODULI_DETTAGLIO_1.IDMODULO = @IDMODULO) AND (MODULI_DETTAGLIO_1.TOSTRUM = 'S') AND (DETTAGLIO_DESCRI_1.IDLINGUA = @IDLINGUA) " +
                    "AND (MODULI_DETTAGLIO_MOD_1.ID IS NULL)";

        #endregion

        #region Declare

        //Nomi tabella e colonne
        public const string DETT_ID = "ID";
        public const string DETT_NOME = "NOME";
        public const string DETT_IDMODULO = "IDMODULO";
        public const string DETT_IDDESCRI = "IDDESCRI";
        public const string DETT_TIPO = "TIPO";
        public const string DETT_IMPOSTAZIONI = "IMPOSTAZIONI";
        public const string DETT_FROMSTRUM = "FROMSTRUM";
        public const string DETT_TOSTRUM = "TOSTRUM";
        public const string DETT_IDVAR = "IDVAR";
        public const string DETT_UDM = "UDM";
        public const string DETT_DECIMALI = "DECIMALI";
        public const string DETT_VISUALIZZA = "VISUALIZZA";
        public const string DETT_SALVA = "SALVA";
        public const string DETT_PRINCIPALE = "PRINCIPALE";
        public const string DETT_VAL_DEFAULT = "VAL_DEFAULT";
        public const string DETT_ID_MIN = "ID_MIN";
        public const string DETT_ID_MAX = "ID_MAX";

        public const string DETT_VAL_MAX = "VAL_MAX";
        public const string DETT_VAL_MIN = "VAL_MIN";

        public const string DETT_ID_OFFSET = "ID_OFFSET";
        public const string DETT_VAL_OFFSET = "VAL_OFFSET";

        public const string DETT_IDRITARDO_ALLARME = "ID_RITARDOALLARME";
        public const string DETT_RITARDO_ALLARME = "RITARDO_ALLARME";

        public const string DETT_STEP = "STEP";
        public const string DETT_INVERTI = "INVERTI";
        /// <summary>
        /// DETT_NRORDER holds the display-order column ORDINE_VIS, not a column named after the
        /// constant.
        /// </summary>
        public const string DETT_NRORDER = "ORDINE_VIS";
        public const string DETT_AUTCICLO = "AUT_CICLI";

        public const string DETT_NRICONA = "ICONANR";

        public const string DETT_NRICONATPC = "ICONATPCNR";

        public const string DETT_NRDISPLAY = "DISPLAYNR";

        public const string DETT_EVENT_FOR = "EVENTO_PER";
        public const string DETT_PRIORITA_ICONA = "ICONAPR";

        public const string DETT_FORM_MIN = "FORM_MIN";
        public const string DETT_FORM_MAX = "FORM_MAX";

        public const string DETT_SALVALOG = "SALVA_LOG";

        public const string DETT_DESCRI = "DESCRI";

        public const string DETT_HACCP_CONSENTITO = "HACCP_CONSENTITO";
        public const string DETT_HACCP_DEFAULT = "HACCP_DEFAULT";

        public const string DETT_AS_ALARM = "AS_ALARM";
        /// <summary>
        /// None of the explicit column lists in this class name these columns; only the SELECT *
        /// detail queries can return them.
        /// </summary>
        public const string DETT_CAN_DESCRI_CUSTOM = "CAN_CUSTOM_DESCRI";

        public const string DETT_PROTOCOL = "PROTOCOL";
        public const string DETT_MODBUS_RW = "MODBUS_RW";

        //valore default di lingua
        private string _lingua = "IT";
        //Connessione al db
        private DBConnection _conn = null;

        /// <summary>
        /// Created once and shared through Moduli. CaricaModuli clears its rows before each load
        /// but keeps its columns, so callers holding the reference see the new contents.
        /// </summary>
        private DataTable _dt = new DataTable();
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the connection null. With a null connection, the instance CaricaModuli returns 0
        /// without loading anything.
        /// </summary>
        public dtModuli()
        {
        }

        /// <summary>
        /// Keeps the caller's DBConnection object. The instance CaricaModuli reads only its
        /// connectionString and provider flags, while the other instance loaders pass the object
        /// itself to the adapters and commands.
        /// </summary>
        public dtModuli(DBConnection conn)
        {
            _conn = conn;
        }

        #endregion

        #region Properties

        public DBConnection Connection
        {
            get { return _conn; }
            set { _conn = value; }
        }

        /// <summary>
        /// Used as the IDLINGUA filter by CaricaModuli, CaricaAutoriconoscimento and both
        /// DaiVariabiliProgrammabili overloads. Most callers turn a null value into an empty
        /// string, but DaiVariabiliProgrammabili(Guid, int) passes it as it is.
        /// </summary>
        public string Lingua
        {
            get { return _lingua; }
            set { _lingua = value; }
        }

        /// <summary>
        /// Returns the same DataTable instance every time; only CaricaModuli changes its contents.
        /// </summary>
        public DataTable Moduli
        {
            get { return _dt; }
        }

        #endregion

        #region Function

        /// <summary>
        /// Returns 0 after a successful load or when no connection is set, and 1 after any
        /// exception. It opens a separate WTConnection from _conn.connectionString instead of using
        /// _conn, and closes that connection before returning. Example: bISSDCard = false,
        /// bCanBeWithCycle = true and Lingua "IT" give WHERE (MODULI.HAVE_PROT = 'S') AND
        /// ((MODULI.CICLI = 'S') OR (MODULI.CICLI IS NULL)) AND (MODULI.INUSO = 'S') AND
        /// (MODULI.ALLARME &lt;&gt; 'S') AND (MODULI_DESCRI.IDLINGUA = 'IT') ORDER BY
        /// MODULI_DESCRI.DESCRI.
        /// </summary>
        public int CaricaModuli(bool bISSDCard, bool bCanBeWithCycle)
        {
            //0: Carica Ok
            //1: Errore
            int iReturn = 0;
            if (_conn != null)
            {
                WTDataAdapter da = null;
                WTConnection cn = null;
                try
                {
                    cn = new WTConnection(_conn.connectionString);
                    if (cn.State != ConnectionState.Open)
                    {
                        cn.Open();
                    }
                    // The table is cleared only after the connection opens. If Open fails, the
                    // previous rows stay; if Fill fails, the table is left empty or partly filled.
                    _dt.Rows.Clear();
                    // Chooses the hinted select unless the connection reports SQLite or OleDb.
                    string sSel = (Connection.isSQLite || Connection.isOleDb) ? SEL : SEL_NOLOCK;
                    // With the flag set, modules whose CICLI is 'S' or NULL pass. With it cleared,
                    // CICLI is not checked.
                    string sParCiclo = (bCanBeWithCycle) ? " AND ( (MODULI.CICLI = 'S') OR (MODULI.CICLI IS NULL))" : "";
                    // Under SQL comparison rules, ALLARME <> 'S' is not true for a NULL ALLARME,
                    // so those modules are excluded as well. Lingua is written into the text as a
                    // literal with single quotes doubled, so O'X becomes 'O''X', and a null Lingua
                    // becomes ''.
                    sSel += " WHERE (" + ((!bISSDCard) ? "MODULI.HAVE_PROT = 'S'" : "MODULI.HAVE_SDCARD = 'S'") + ")" + sParCiclo +
                                " AND (MODULI.INUSO = 'S') AND (MODULI.ALLARME <> 'S') AND (MODULI_DESCRI.IDLINGUA = '" + (this._lingua ?? "").Replace("'", "''") + "') ORDER BY MODULI_DESCRI.DESCRI";
                    da = new WTDataAdapter(sSel, cn);
                    da.Fill(_dt);
                }
                catch
                {
                    // Every exception gives the same code, and its details are not kept.
                    iReturn = 1;
                }
                finally
                {
                    // Runs on every path, so the adapter is disposed and the private connection is
                    // closed even when the load fails.
                    if (da != null)
                    {
                        da.Dispose();
                        da = null;
                    }
                    if (cn != null)
                    {
                        cn.Close();
                        cn.Dispose();
                        cn = null;
                    }
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Returns the auto-recognition rows joined to the module description in the current
        /// language, as a new table, or null on any exception. It runs the query through _conn
        /// directly.
        /// </summary>
        public DataTable CaricaAutoriconoscimento()
        {
            DataTable dt = new DataTable();
            try
            {
                string sSel = "SELECT MODULI_AUTORICONOSCIMENTO.IDAUTO, MODULI_AUTORICONOSCIMENTO.IDMODULO, MODULI_AUTORICONOSCIMENTO.TIPO_APP, MODULI_AUTORICONOSCIMENTO.REL_SW, MODULI_DESCRI.DESCRI " +
                              " FROM MODULI_AUTORICONOSCIMENTO WITH (NOLOCK) " +
                              " INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON MODULI_AUTORICONOSCIMENTO.IDMODULO = MODULI_DESCRI.IDMODULO " +
                              " WHERE (MODULI_DESCRI.IDLINGUA = @IDLINGUA)";

                WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                // A null Lingua is sent as an empty string, which matches only descriptions stored
                // with an empty language code.
                da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, (object)(_lingua ?? ""));
                da.Fill(dt);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ResetAbort cancels the pending thread abort, so the method goes on to return
                // null instead of the abort continuing up the stack.
                System.Threading.Thread.ResetAbort();
                dt = null;
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Restituisce i dettagli del modulo
        /// </summary>
        public DataTable DaiDettagli(Guid ID)
        {
            try
            {
                DataTable dt = new DataTable();
                // With Guid.Empty, the method returns an empty table without columns and runs no
                // query.
                if (ID != Guid.Empty)
                {
                    // This overload picks the hints by isSql, while the instance CaricaModuli
                    // decides by isSQLite and isOleDb.
                    string sSel = (_conn.isSql) ? SEL_DETT_NOLOCK : SEL_DETT;
                    // The Guid is written in its default hyphenated 36-character form inside
                    // quotes, and the database converts that text when comparing it with IDMODULO.
                    sSel += " WHERE (IDMODULO = '" + ID + "') ";
                    WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                    da.Fill(dt);
                }
                return dt;
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the Guid overload, but without the empty-value check. The number is put in
        /// quotes, so 42 becomes IDMODULO = '42' and the database has to convert that text to the
        /// column's type.
        /// </summary>
        public DataTable DaiDettagli(long ID)
        {
            try
            {
                DataTable dt = new DataTable();
                string sSel = (_conn.isSql) ? SEL_DETT_NOLOCK : SEL_DETT;
                sSel += " WHERE (IDMODULO = '" + ID + "') ";
                WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                da.Fill(dt);
                return dt;
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the effective details of the module for variant iVALMOD, built by the UNION in
        /// SEL_DETT_X_MOD. It returns an empty table for Guid.Empty and null on any exception.
        /// </summary>
        public DataTable DaiDettagli(Guid ID, int iVALMOD)
        {
            try
            {
                DataTable dt = new DataTable();
                if (ID != Guid.Empty)
                {
                    string sSel = SEL_DETT_X_MOD;
                    WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                    // The parameters are added to cmd, which then becomes the adapter's select
                    // command, so Fill runs with @IDMODULO and @VAL_MOD bound. One @IDMODULO
                    // parameter is used in both UNION branches.
                    WTCommand cmd = new WTCommand(sSel, _conn);
                    cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, ID);
                    cmd.AddParameter("@VAL_MOD", SqlDbType.Int, 4, iVALMOD);
                    da.SetSelectCommand(cmd);
                    da.Fill(dt);
                }
                return dt;
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the distinct variant numbers defined for the module's details, one per row in
        /// the VAL_MOD column. It returns an empty table with no columns for Guid.Empty and null on
        /// error.
        /// </summary>
        public DataTable DaiMOD(Guid ID)
        {
            DataTable dt = new DataTable();
            try
            {
                if (ID != Guid.Empty)
                {
                    string sSel = SEL_MOD;
                    WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                    WTCommand cmd = new WTCommand(sSel, _conn);
                    cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, ID);
                    da.SetSelectCommand(cmd);
                    da.Fill(dt);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
                dt = null;
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Restituisce il valore massimo di VAL_MOD dei dettagli del modulo
        /// </summary>
        /// <param name="sConn">Stringa di connessione</param>
        /// <param name="idModulo">ID Modulo sul quale estrapolare il valore maggiore</param>
        /// <returns>valore più alto del modulo, -1 se non trovato o in caso di errore</returns>
        public static int DaiMaxMOD(string sConn, Guid idModulo)
        {
            int iReturn = -1;
            DBConnection conn = null;
            try
            {
                // Opens its own connection from sConn, and the finally block closes it. No
                // instance state is used.
                conn = new DBConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                // Grouping by module, and filtering in HAVING to the requested module with a
                // non-null maximum, leaves at most one row. For a module whose overrides have
                // VAL_MOD 1 and 3, the result is 3.
                string sSel = "SELECT MAX(VAL_MOD) AS MaxMOD " +
                              "FROM MODULI_DETTAGLIO WITH (NOLOCK) INNER JOIN " +
                              "MODULI_DETTAGLIO_MOD WITH (NOLOCK) ON MODULI_DETTAGLIO.ID = MODULI_DETTAGLIO_MOD.ID " +
                              "GROUP BY MODULI_DETTAGLIO.IDMODULO " +
                              "HAVING (NOT (MAX(MODULI_DETTAGLIO_MOD.VAL_MOD) IS NULL)) " +
                              "AND (MODULI_DETTAGLIO.IDMODULO = @IDMODULO)";
                WTCommand cmd = new WTCommand(sSel, conn);
                cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
                // The cast accepts only a boxed Int32. No row, or a VAL_MOD column of another
                // numeric type, makes it throw, and the catch then returns -1.
                iReturn = (int)cmd.ExecuteScalar();
            }
            catch
            {
                iReturn = -1;
            }
            finally
            {
                // Closes the connection only when it is open, so a failed Open does not lead to a
                // second exception here.
                if ((conn != null) && (conn.State == ConnectionState.Open))
                    conn.Close();
            }
            return iReturn;
        }

        /// <summary>
        /// Returns the module's details that have TOSTRUM = 'S', with their description in the
        /// current language, ordered by description. ID is set as the primary key so that callers
        /// can look up rows with Rows.Find. It returns an empty table for Guid.Empty and null on
        /// any exception.
        /// </summary>
        public DataTable DaiVariabiliProgrammabili(Guid ID)
        {
            try
            {
                DataTable dt = new DataTable();
                if (ID != Guid.Empty)
                {
                    // The module ID is written into the text as a quoted Guid, while the language
                    // is bound as a parameter.
                    string sSel = SEL_VARIABILI +
                                    " WHERE ((IDMODULO = '" + ID + "') AND (TOSTRUM = 'S') AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA)) " +
                                    "ORDER BY DESCRI";

                    WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                    da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, (object)(this._lingua ?? ""));
                    da.Fill(dt);
                    DataColumn[] pk = new DataColumn[1];
                    pk[0] = dt.Columns[DETT_ID];
                    // If the description join returns the same ID twice, for example because a
                    // detail has two descriptions in one language, setting the key throws and the
                    // method returns null.
                    dt.PrimaryKey = pk;
                }
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Variant-aware form of the overload above, built on the UNION in SEL_VARIABILI_MOD. It
        /// has no ORDER BY, so rows come back in whatever order the database returns them. The ID
        /// key gets the same duplicate rule as above.
        /// </summary>
        public DataTable DaiVariabiliProgrammabili(Guid ID, int iMOD)
        {
            try
            {
                DataTable dt = new DataTable();
                if (ID != Guid.Empty)
                {
                    string sSel = SEL_VARIABILI_MOD;
                    WTDataAdapter da = new WTDataAdapter(sSel, _conn);
                    da.AddSelectParameter("@VALMOD", SqlDbType.Int, iMOD);
                    da.AddSelectParameter("@IDMODULO", SqlDbType.UniqueIdentifier, ID);
                    da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, this._lingua);
                    da.Fill(dt);
                    DataColumn[] pk = new DataColumn[1];
                    pk[0] = dt.Columns[DETT_ID];
                    dt.PrimaryKey = pk;
                }
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the IDVAR of one detail row. It returns Guid.Empty when the row does not exist,
        /// when IDVAR is NULL (the Guid cast fails), or when the query throws.
        /// </summary>
        public Guid getIDVar(Guid idDett)
        {
            Guid idVar = Guid.Empty;
            try
            {
                string sSql = "SELECT IDVAR FROM MODULI_DETTAGLIO WITH (NOLOCK) WHERE ID=@ID";
                WTCommand cmd = new WTCommand(sSql, _conn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, idDett);
                object res = cmd.ExecuteScalar();
                if (res != null)
                {
                    idVar = (Guid)res;
                }
            }
            catch
            {
            }
            return idVar;
        }

        /// <summary>
        /// Returns false only when the module's CICLI value is neither NULL nor 'S', for example
        /// 'N', which the CASE turns into 0. A missing module gives a null scalar, which is treated
        /// as 1, and any exception also gives true.
        /// </summary>
        public static bool AllowCycle(string sConn, Guid idModulo)
        {
            bool bReturn = true;
            DBConnection conn = null;
            try
            {
                conn = new DBConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                string sSel = "SELECT CASE WHEN CICLI IS NULL THEN 1 WHEN CICLI = 'S' THEN 1 ELSE 0 END AS OKCICLO FROM MODULI WITH (NOLOCK) WHERE (IDMODULO = @IDMODULO)";
                WTCommand cmd = new WTCommand(sSel, conn);
                cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
                object val = cmd.ExecuteScalar();
                if (val == null)
                {
                    val = 1;
                }
                // The SQL CASE yields integer values, so the scalar unboxes as an int here.
                bReturn = ((int)val == 0) ? false : true;
            }
            catch
            {
                bReturn = true;
            }
            finally
            {
                if ((conn != null) && (conn.State == ConnectionState.Open))
                    conn.Close();
            }
            return bReturn;
        }

        /// <summary>
        /// Carica moduli e dettagli usando una stringa di connessione
        /// </summary>
        /// <param name="sConn">Stringa di connessione</param>
        public static bool CaricaModuli(string sConn, bool bISSDCard, bool bCanBeWithCycle, ref DataTable dtModuli, ref DataTable dtDettaglio)
        {
            // Returns true only when both fills complete. If the detail fill fails, dtModuli is
            // already filled but the result is false.
            bool bReturn = false;
            DBConnection conn = null;
            try
            {
                conn = new DBConnection(sConn);
                // Selects every MODULI column, with the same SD-card, cycle, in-use and alarm
                // filters as the instance loader, but with no description join and no language
                // filter.
                string sSel = "SELECT * FROM MODULI WITH (NOLOCK) WHERE (" + ((!bISSDCard) ? "MODULI.HAVE_PROT = 'S'" : "MODULI.HAVE_SDCARD = 'S'") + ")" +
                              ((bCanBeWithCycle) ? " AND ( (MODULI.CICLI = 'S') OR (MODULI.CICLI IS NULL))" : "") +
                              " AND (MODULI.INUSO = 'S') AND (MODULI.ALLARME <> 'S')";
                WTDataAdapter da = new WTDataAdapter(sSel, conn);
                da.Fill(dtModuli);
                da.Dispose();
                // Loads the detail rows of all modules, not only those that passed the module
                // filter above, so callers have to match them through IDMODULO.
                sSel = SEL_DETT_NOLOCK;
                da = new WTDataAdapter(sSel, conn);
                da.Fill(dtDettaglio);
                bReturn = true;
            }
            catch
            {
                bReturn = false;
            }
            finally
            {
                if ((conn != null) && (conn.State == ConnectionState.Open))
                    conn.Close();
            }
            return bReturn;
        }

        #endregion
    }
}
