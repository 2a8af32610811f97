/*
 * Loads, edits and saves one monitoring panel: its header in TPC_HEAD, its ordered device rows in
 * TPC_ROW and each row's chosen measurements in TPC_ROW_DETAILS. Instances are used in order:
 * Load(sID, ...) fills the shared _ds and builds three adapters with their write commands, callers
 * edit _ds, then Save writes header, rows and details in one transaction, or Undo throws the edits
 * away. Static methods work straight on the database: they append a device to the end of a panel
 * with its first measurements, or delete a device and close the gap in the POS numbering. Most
 * write paths open a fresh connection for each attempt and retry a failed attempt up to 300 times,
 * pausing just over two seconds between tries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using DBLibrary.Connessione;
using System.Threading;
using System.Security.Cryptography;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Keeps one panel's state between calls: the connection settings, the adapters built by the
	/// last Load, the dataset they fill, and which panel and language were loaded. Nothing here
	/// locks that state, so one instance should be driven by one caller at a time.
	/// </summary>
	public class dtTPC
	{
        #region STRINGHE

        /// <summary>
        /// Ends with a space because Load(bool) appends an optional WHERE clause and an ORDER BY
        /// straight after it.
        /// </summary>
        private const string HEAD_SEL_ALL = "SELECT * FROM TPC_HEAD ";
        private const string HEAD_SEL_SINGLE = "SELECT * FROM TPC_HEAD WHERE (TPC_ID=@TPC_ID)";
        /// <summary>
        /// The insert, update and delete header commands are bound by Load to the TPC_ID,
        /// TPC_DESCRI and TPC_ATTIVA columns of the HEAD table, so a DataRow's values become the
        /// parameters.
        /// </summary>
        private const string HEAD_INS = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, @TPC_DESCRI, @TPC_ATTIVA)";
        private const string HEAD_DEL = "DELETE FROM TPC_HEAD WHERE (TPC_ID=@TPC_ID)";
        private const string HEAD_UP = "UPDATE TPC_HEAD SET TPC_DESCRI=@TPC_DESCRI, TPC_ATTIVA=@TPC_ATTIVA WHERE (TPC_ID=@TPC_ID)";

        /// <summary>
        /// Builds DispPath as node name, backslash, connection name, backslash, device address. The
        /// connection name is the NODI_INDIRIZZIIP name when PORTA matches an IP entry, else PORTA
        /// itself. For example, node N1 on port COM3 with no IP entry and address 7 gives
        /// N1\COM3\7. The left join on the planned-cycles table leaves AVVIATO null for devices
        /// that have no row there. Rows come back sorted by POS, the panel's display order.
        /// </summary>
        private const string ROW_SEL = "SELECT TPC_ROW.TPC_ROW_ID, TPC_ROW.TPC_ID, TPC_ROW.IDDISPOSITIVO, TPC_ROW.POS, " +
                                       "DISPOSITIVI_CORRENTI.DESCRI, NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS VarChar(20)) AS DispPath, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, DISPOSITIVI_CORRENTI.Is_IO " +
                                       "FROM TPC_ROW INNER JOIN DISPOSITIVI_CORRENTI ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " + 
                                       "INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO " +
                                       "LEFT OUTER JOIN dbo.DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON dbo.TPC_ROW.IDDISPOSITIVO = dbo.DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO " +
                                       "LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID " +
                                       "WHERE (TPC_ID=@TPC_ID) "+
                                       "ORDER BY POS";
        /// <summary>
        /// Update and delete find a device row only by TPC_ROW_ID, so every row written through
        /// these commands needs that id filled in, whatever panel it belongs to.
        /// </summary>
        private const string ROW_INS = "INSERT INTO TPC_ROW (TPC_ROW_ID, TPC_ID, IDDISPOSITIVO, POS) VALUES (@TPC_ROW_ID, @TPC_ID, @IDDISPOSITIVO, @POS)";
        private const string ROW_DEL = "DELETE FROM TPC_ROW WHERE (TPC_ROW_ID=@TPC_ROW_ID)";
        private const string ROW_UP = "UPDATE TPC_ROW SET TPC_ID=@TPC_ID, IDDISPOSITIVO=@IDDISPOSITIVO, POS=@POS WHERE (TPC_ROW_ID=@TPC_ROW_ID)";
        /// <summary>
        /// Counts device rows across every panel, not just one, and only those whose IDDISPOSITIVO
        /// still matches a row in DISPOSITIVI_CORRENTI. The NOLOCK hints let it read uncommitted
        /// data, so the count may include rows that another transaction later rolls back.
        /// </summary>
        private const string ROW_COUNT = "SELECT COUNT(POS) AS NR_ELEMENT FROM TPC_ROW WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI WITH (NOLOCK) ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO ";

        /// <summary>
        /// Used for read-only loads: it returns only measurements with MIS_VISIBLE = 1, it adds the
        /// unit of measure UDM, and it takes the description in the requested language. It does not
        /// return MIS_VISIBLE, since every row it returns is visible.
        /// </summary>
        private const string DETAIL_SEL_FORTPC = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI,  DISPOSITIVI_CORRENTI_DETTAGLIO.UDM " +
                                                 "FROM DETTAGLIO_DESCRI WITH (NOLOCK) " +
                                                 "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
                                                 "INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID " +
                                                 "WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID=@TPC_ID) AND (TPC_ROW_DETAILS.MIS_VISIBLE=1))";

        /// <summary>
        /// Used for editable loads: it returns every measurement of the panel, visible or not,
        /// together with MIS_VISIBLE, so an editor can switch visibility. The language filter
        /// decides which DESCRI text comes back.
        /// </summary>
        private const string DETAIL_SEL = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI, TPC_ROW_DETAILS.MIS_VISIBLE " +
                                          "FROM DETTAGLIO_DESCRI WITH (NOLOCK) " +
                                          "INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
                                          "INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID " +
                                          "WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID=@TPC_ID))";
        /// <summary>
        /// A detail row is identified by the pair TPC_ROW_ID plus MIS_ID. The update and delete
        /// below both match on that pair, and the relation built in Load ties TPC_ROW_ID back to
        /// the device row.
        /// </summary>
        private const string DETAIL_INS = "INSERT INTO TPC_ROW_DETAILS (TPC_ROW_ID, MIS_POS, MIS_ID, MIS_VISIBLE) VALUES (@TPC_ROW_ID, @MIS_POS, @MIS_ID, @MIS_VISIBLE)";
        private const string DETAIL_DEL = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID=@TPC_ROW_ID AND MIS_ID=@MIS_ID)";
        private const string DETAIL_UP = "UPDATE TPC_ROW_DETAILS SET MIS_POS=@MIS_POS, MIS_ID=@MIS_ID, MIS_VISIBLE=@MIS_VISIBLE WHERE (TPC_ROW_ID=@TPC_ROW_ID AND MIS_ID=@MIS_ID)";

        //SELEZIONA TUTTE LE MISURE E GLI STATI DI INPUT DI TUTTI I DISPOSITIVI ASSOCIATI AL TPC
        private const string SEL_ICONS = "SELECT TPC_ROW.TPC_ROW_ID, CASE DISPOSITIVI_CORRENTI.IS_IO WHEN 'N' THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.Nome END AS DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
                                  "DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
                                  "FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO " +
                                  "INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                                  "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID = @TPC_ID) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I') OR (DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A' AND DISPOSITIVI_CORRENTI.IS_IO = 'S'))" +
                                                    " AND (DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) " +
                                  "ORDER BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";

        //SELEZIONA SOLO LE MISURE E GLI STATI DI INPUT DI UN DISPOSITIVO ASSOCIATO AL TPC
        private const string SEL_ICONS_DISP = "SELECT TPC_ROW.TPC_ROW_ID, CASE DISPOSITIVI_CORRENTI.IS_IO WHEN 'N' THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.Nome END AS DESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, " +
                                      "DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
                                      "FROM DETTAGLIO_DESCRI WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO " +
                                      "INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                                      "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID = @TPC_ID) AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO = @IDDISPOSITIVO) AND ((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I') OR (DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A' AND DISPOSITIVI_CORRENTI.IS_IO = 'S'))" +
                                                        " AND (DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) " +
                                      "ORDER BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";

        #endregion
        
        #region COSTANTI

        /// <summary>
        /// Column names shared by three users: the queries above, the parameter bindings that copy
        /// DataRow values into commands, and the callers that read the returned tables. Renaming a
        /// column in SQL means changing the matching constant as well.
        /// </summary>
        public const string TPC_HEAD_ID = "TPC_ID";
        public const string TPC_HEAD_DESCRI = "TPC_DESCRI";
        public const string TPC_HEAD_ATTIVA = "TPC_ATTIVA";

        /// <summary>
        /// TPC_ROW_ID and TPC_ROW_DETAILS_ID hold the same text, so either can name the column
        /// shared by the ROW and DET tables. Load uses TPC_ROW_ID on both sides of the relation
        /// between them.
        /// </summary>
        public const string TPC_ROW_ID = "TPC_ROW_ID";
        /// <summary>
        /// Holds the same text as TPC_HEAD_ID, because device rows point to their header through a
        /// column with the same name.
        /// </summary>
        public const string TPC_ROW_HEADID = "TPC_ID";
        public const string TPC_ROW_IDDISP = "IDDISPOSITIVO";
        public const string TPC_ROW_POS = "POS";
        /// <summary>
        /// Must match the DispPath alias computed in ROW_SEL.
        /// </summary>
        public const string TPC_ROW_PATH = "DispPath";
        /// <summary>
        /// DESCRI is the column name for device names in ROW and for measurement names in DET, so
        /// TPC_ROW_NOME and TPC_ROW_DETAILS_NOME have the same value.
        /// </summary>
        public const string TPC_ROW_NOME = "DESCRI";
        public const string TPC_ROW_AVVIATO = "AVVIATO";
        public const string TPC_ROW_ISIO = "Is_IO";

        public const string TPC_ROW_DETAILS_ID = "TPC_ROW_ID";
        public const string TPC_ROW_DETAILS_POS = "MIS_POS";
        public const string TPC_ROW_DETAILS_MIS = "MIS_ID";
        public const string TPC_ROW_DETAILS_VIS = "MIS_VISIBLE";
        public const string TPC_ROW_DETAILS_NOME = "DESCRI";
        public const string TPC_ROW_DETAILS_UDM = "UDM";

        /// <summary>
        /// Names of the tables inside the DataSet that Load returns. ICONE exists only after a
        /// read-only load, and the other three after every successful load.
        /// </summary>
        public const string TABLE_HEAD = "HEAD";
        public const string TABLE_ROW = "ROW";
        public const string TABLE_DETAIL = "DET";
        public const string TABLE_ICONE = "ICONE";

        /// <summary>
        /// Names of the tables that AccediInfoStr fills for Strumenti: NODO (nodes), COM (ports per
        /// node), STR (devices) and MIS (measurements). They are linked by the relations built at
        /// the end of that method.
        /// </summary>
        public const string TABLE_NODO = "NODO";
        public const string TABLE_COM = "COM";
        public const string TABLE_STR = "STR";
        public const string TABLE_MIS = "MIS";

        #endregion

        /// <summary>
        /// Only its connectionString is used. Every operation opens its own WTConnection from it
        /// and closes that connection when done.
        /// </summary>
        private DBConnection _conn;
        /// <summary>
        /// Built by Load(sID, ...) and reused by Save, which binds it to a new connection and
        /// transaction on each attempt. It stays null until the first Load.
        /// </summary>
        private WTDataAdapter _daHead;
        private WTDataAdapter _daRow;
        private WTDataAdapter _daDetail;

        /// <summary>
        /// Reused across Loads; it is cleared, not replaced, unless a failed Load has already
        /// disposed it and set it to null.
        /// </summary>
        private DataSet _ds = new DataSet();
        private string _sID = string.Empty;
        /// <summary>
        /// Starts true and is set to false only by a successful editable Load, so Save returns
        /// false until that has happened.
        /// </summary>
        private bool _bReadOnly = true;
        /// <summary>
        /// Language code remembered from the last successful Load. Strumenti uses it when it fills
        /// the measurement tables.
        /// </summary>
        private string _sLingua = "IT";
        public dtTPC(DBConnection conn)
        {
            _conn = conn;
        }

        public static bool Add(string idStrumento, DBConnection conn)
        {
            bool blnRes = true;


            return blnRes;

        }

        /// <summary>
        /// Lists panel headers ordered by description, either all of them or only those whose
        /// TPC_ATTIVA is 'S'. Returns an empty table when none match, and null when there is no
        /// connection or the query fails, so callers must check for both.
        /// </summary>
        public DataTable Load(bool bOnlyActive)
        {
            DataTable dtb = new DataTable();

            try
            {
                if (_conn != null)
                {
                    // With bOnlyActive true the text becomes SELECT * FROM TPC_HEAD  WHERE (
                    // TPC_ATTIVA = 'S') ORDER BY TPC_DESCRI. With false the WHERE part is dropped
                    // and only the ORDER BY is appended.
                    string sConsulta = HEAD_SEL_ALL + (bOnlyActive ? " WHERE ( TPC_ATTIVA = 'S')" : "") + " ORDER BY TPC_DESCRI";
                    WTDataAdapter da = new WTDataAdapter(sConsulta, _conn);
                    da.Fill(dtb);
                }
                else
                {
                    dtb = null;
                }
            }
            catch
            {
                dtb = null;
            }

            return dtb;
        }

        /// <summary>
        /// Returns the icon rows of one device on one panel in the given language, or null if the
        /// query fails. Unlike the other loaders it does not check _conn for null first; a null
        /// _conn fails inside the try and also ends in null.
        /// </summary>
        public DataTable LoadIcone(Guid idTPC,Guid ID, string sLingua)
        {
            DataTable dtb = new DataTable();

            try
            {
                string sConsulta = SEL_ICONS_DISP;

                WTDataAdapter da = new WTDataAdapter(sConsulta, _conn);
                da.AddSelectParameter("@TPC_ID",SqlDbType.UniqueIdentifier, idTPC);
                da.AddSelectParameter("@IDDISPOSITIVO",SqlDbType.UniqueIdentifier, ID);
                da.AddSelectParameter("@IDLingua", SqlDbType.VarChar, sLingua);
                da.Fill(dtb);

            }
            catch
            {
                dtb = null;
            }

            return dtb;
        }

        /// <summary>
        /// Fills _ds with one panel and returns it, or null on any failure, in which case _ds
        /// itself is disposed and set to null. With bOnlyRead false it also prepares the adapters'
        /// insert, update and delete commands so Save can write the edits back. With true it adds
        /// the ICONE table and leaves the object read-only.
        /// </summary>
        public DataSet Load(string sID, bool bOnlyRead, string sLingua)
        {
            // Cleared first so that a failed load leaves the object with no panel and read-only:
            // Save then returns false and Strumenti returns an empty list, and neither acts on a
            // half-loaded panel.
            _sID = string.Empty;
            _bReadOnly = true;

            try
            {
                if (_conn != null)
                {
                    WTConnection conn = null;
                    try
                    {
                        // A private connection is used only for the fills and is closed in the
                        // finally block below. The adapters keep a reference to it, which is why
                        // Save later gives them a new connection.
                        conn = new WTConnection(_conn.connectionString);

                        if (conn.State != ConnectionState.Open)
                        {
                            conn.Open();
                        }

                        if (_ds == null)
                        {
                            _ds = new DataSet();
                        }
                        else
                        {
                            // Relations are removed before Clear because Clear deletes rows but
                            // keeps tables, keys and relations, and Load adds the ROW-to-DET
                            // relation again after the fill.
                            _ds.Relations.Clear();
                            _ds.Clear();
                        }
                        string sConsulta = HEAD_SEL_SINGLE;
                        _daHead = new WTDataAdapter(sConsulta, conn);
                        // new Guid(sID) throws on text that is not a valid GUID. The catch below
                        // turns that into a null result.
                        _daHead.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));

                        sConsulta = ROW_SEL;
                        _daRow = new WTDataAdapter(sConsulta, conn);
                        _daRow.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));

                        // Read-only panels load only visible measurements with their units
                        // (DETAIL_SEL_FORTPC). Editable ones load every measurement with its
                        // MIS_VISIBLE flag (DETAIL_SEL).
                        sConsulta = bOnlyRead ? DETAIL_SEL_FORTPC : DETAIL_SEL;
                        _daDetail = new WTDataAdapter(sConsulta, conn);
                        _daDetail.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));
                        _daDetail.AddSelectParameter("IDLingua",SqlDbType.VarChar, sLingua);

                        if (!bOnlyRead)
                        {
                            sConsulta = HEAD_INS;
                            WTCommand cmd = new WTCommand(sConsulta, conn);
                            // Here the last argument is a column name, not a value: it ties the
                            // parameter to that column of the row being written. Compare the
                            // (object) cast in the long EliminaStrumento overload, which picks the
                            // value overload instead.
                            cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_HEAD_ID);
                            cmd.AddParameter("@TPC_DESCRI",SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                            cmd.AddParameter("@TPC_ATTIVA",SqlDbType.VarChar, 1,TPC_HEAD_ATTIVA);

                            _daHead.SetInsertCommand(cmd);

                            sConsulta = HEAD_UP;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16,TPC_HEAD_ID);
                            cmd.AddParameter("@TPC_DESCRI",SqlDbType.VarChar,1000, TPC_HEAD_DESCRI);
                            cmd.AddParameter("@TPC_ATTIVA",SqlDbType.VarChar,1, TPC_HEAD_ATTIVA);

                            _daHead.SetUpdateCommand(cmd);

                            sConsulta = HEAD_DEL;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16,TPC_HEAD_ID);

                            _daHead.SetDeleteCommand(cmd);



                            // The row commands write TPC_ID from each DataRow, so rows added to
                            // ROW in memory must carry the panel's TPC_ID before Save.
                            sConsulta = ROW_INS;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                            cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16,TPC_ROW_HEADID);
                            cmd.AddParameter("@IDDISPOSITIVO",SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                            cmd.AddParameter("@POS",SqlDbType.Int, 4, TPC_ROW_POS);

                            _daRow.SetInsertCommand(cmd);

                            sConsulta = ROW_UP;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                            cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16,  TPC_ROW_HEADID);
                            cmd.AddParameter("@IDDISPOSITIVO",SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                            cmd.AddParameter("@POS",SqlDbType.Int, 4, TPC_ROW_POS);

                            _daRow.SetUpdateCommand(cmd);

                            sConsulta = ROW_DEL;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);

                            _daRow.SetDeleteCommand(cmd);


                            // All three detail commands need both TPC_ROW_ID and MIS_ID, because a
                            // detail row is found by that pair.
                            sConsulta = DETAIL_INS;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                            cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                            cmd.AddParameter("@MIS_POS",SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                            cmd.AddParameter("@MIS_VISIBLE",SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);

                            _daDetail.SetInsertCommand(cmd);

                            sConsulta = DETAIL_UP;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                            cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                            cmd.AddParameter("@MIS_POS",SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                            cmd.AddParameter("@MIS_VISIBLE",SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);

                            _daDetail.SetUpdateCommand(cmd);

                            sConsulta = DETAIL_DEL;
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                            cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16,TPC_ROW_DETAILS_MIS);

                            _daDetail.SetDeleteCommand(cmd);

                        }
                        else
                        {
                            // Alarms icons
                            sConsulta = SEL_ICONS;

                            // SEL_ICONS is the panel-wide form of SEL_ICONS_DISP: the same type,
                            // visibility and icon filters, for every device on the panel. It is
                            // loaded only for read-only views.
                            WTDataAdapter daIcone = new WTDataAdapter(sConsulta, conn);
                            daIcone.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));
                            daIcone.AddSelectParameter("IDLingua",SqlDbType.VarChar, sLingua);

                            daIcone.Fill(_ds, TABLE_ICONE);
                        }

                        // Rows and details are filled before the key and relation are added, so
                        // the constraints are checked against complete tables in one go.
                        _daRow.Fill(_ds, TABLE_ROW);
                        _daDetail.Fill(_ds, TABLE_DETAIL);
                        _daHead.Fill(_ds, TABLE_HEAD);

                        // IDDISPOSITIVO is the key of ROW, so a device may appear only once on a
                        // panel. If a duplicate comes back from the database, setting the key
                        // throws and the whole load returns null.
                        DataColumn[] key = new DataColumn[1];
                        key[0] = _ds.Tables[TABLE_ROW].Columns[TPC_ROW_IDDISP];
                        _ds.Tables[TABLE_ROW].PrimaryKey = key;

                        // Adding the relation also puts a unique constraint on ROW.TPC_ROW_ID and
                        // a foreign key on DET.TPC_ROW_ID. Every detail row must therefore point
                        // to a loaded device row, which the TPC_ID filter in the detail queries
                        // ensures.
                        _ds.Relations.Add(_ds.Tables[TABLE_ROW].Columns[TPC_ROW_ID], _ds.Tables[TABLE_DETAIL].Columns[TPC_ROW_ID]);

                        // The loaded state is recorded only after every fill and constraint has
                        // succeeded; any earlier exception skips these three lines.
                        _bReadOnly = bOnlyRead;
                        _sID = sID;
                        _sLingua = sLingua;

                    }
                    catch
                    {
                        // A failure of any step drops the whole dataset, so callers never receive
                        // a partly filled one. Because the method returns _ds, they get null.
                        if (_ds != null)
                        {
                            _ds.Clear();
                            _ds.Dispose();
                            _ds = null;
                        }
                    }
                    finally
                    {
                        // Runs on success and on failure alike, so no connection is left open.
                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                            conn = null;
                        }
                    }
                }
                else
                {
                    // With no connection the dataset is dropped, and the method returns null.
                    if (_ds != null)
                    {
                        _ds.Clear();
                        _ds.Dispose();
                        _ds = null;
                    }
                }
            }
            catch
            {
                if (_ds != null)
                {
                    _ds.Clear();
                    _ds.Dispose();
                    _ds = null;
                }
            }

            return _ds;
        }

        /// <summary>
        /// Writes the edits made to _ds after an editable Load in one transaction. On failure it
        /// retries, and it returns true only if an attempt was committed. It returns false straight
        /// away for read-only or unloaded objects, or when the HEAD table is missing.
        /// </summary>
        public bool Save()
        {
            bool blnRes = true;

            if (!_bReadOnly)
            {
				try
                {
                    // A dataset from a read-only or failed load has no HEAD table, so there is
                    // nothing to save.
                    if (!_ds.Tables.Contains(TABLE_HEAD))
                    {
                        blnRes = false;
                    }
                    else
                    {
                        WTTransaction tr = null;
                        int j = 0;
                        bool blnDone = false;


                        // Takes a snapshot of _ds before the first attempt. DataBackup_Reset after
                        // the loop is its matching call.
                        _daDetail.DataBackup_Backup(_ds);

                        // j counts failed attempts. Each failure while j is below 300 waits 2.01
                        // seconds before retrying, and the failure at j = 300 pushes j to 301 and
                        // ends the loop. That allows at most 301 attempts and about 603 seconds of
                        // waiting in total.
                        while (!blnDone && j <= 300)
                        {
                            // A new connection for each attempt. If opening it or starting the
                            // transaction throws, that happens outside the inner try, so the outer
                            // catch returns false with no retry.
                            WTConnection conn = new WTConnection(_conn.connectionString);
                            if (conn.State != ConnectionState.Open)
                            {
                                conn.Open();
                            }

                            tr = conn.BeginTrans();

                            try
                            {
                                // Each retry puts _ds back, through the ref argument, to the
                                // snapshot taken before the loop. The next attempt then starts
                                // from the same pending edits, not from whatever the rolled-back
                                // attempt left in memory.
                                if (j > 0)
                                {
                                    _daDetail.DataBackup_Restore(ref _ds);
                                }
                                // The adapters were built on the connection used by Load, which is
                                // now closed. They must be pointed at this attempt's connection
                                // and transaction before any update.
                                if (_daDetail != null)
                                {
                                    _daDetail.SetConnection(conn);
                                    _daDetail.SetTransaction(tr);
                                }

                                if (_daRow != null)
                                {
                                    _daRow.SetConnection(conn);
                                    _daRow.SetTransaction(tr);
                                }

                                if (_daHead != null)
                                {
                                    _daHead.SetConnection(conn);
                                    _daHead.SetTransaction(tr);
                                }

                                // The header is written first, then the rows, then the details, so
                                // parent records are in place before the child records that refer
                                // to them.
                                if (_daHead != null)
                                {
                                    _daHead.update(_ds.Tables[TABLE_HEAD]);
                                }

                                if (_daRow != null)
                                {
                                    _daRow.update(_ds.Tables[TABLE_ROW]);
                                }

                                if (_daDetail != null)
                                {
                                    _daDetail.update(_ds.Tables[TABLE_DETAIL]);
                                }


                                // Whether the transaction commits depends on the boolean returned
                                // by dtMaps.EliminaStrumento, run in the same transaction after
                                // the three updates. A false result rolls back everything this
                                // attempt wrote.
                                blnDone = dtMaps.EliminaStrumento(Guid.Empty, conn, tr);

                                if (blnDone)
                                {
                                    tr.Commit();
                                }
                                else
                                {
                                    tr.Rollback();
                                }

                            }
                            catch (SqlException)
                            {
                                // Every failure is handled the same way whatever its type: roll
                                // back, then wait 2 seconds 10 milliseconds before trying again
                                // while j is below 300.
                                if (tr != null)
                                {
                                    tr.Rollback();
                                }

                                if (j < 300)
                                {
                                    // The event is never signalled, so WaitOne simply blocks this
                                    // thread for the whole period.
                                    AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                    TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                    myWaitPeriod.WaitOne(nPeriod, false);
                                    myWaitPeriod.Close();
                                    j++;
                                }
                                else
                                {
                                    j++;
                                }



                            }
                            catch (System.Data.DBConcurrencyException)
                            {
                                // Concurrency failures from the adapters' updates get the same
                                // rollback and timed retry as SQL errors.
                                if (tr != null)
                                {
                                    tr.Rollback();
                                }
                                if (j < 300)
                                {
                                    AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                    TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                    myWaitPeriod.WaitOne(nPeriod, false);
                                    myWaitPeriod.Close();
                                    j++;
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            catch (System.Exception)
                            {
                                if (tr != null)
                                {
                                    tr.Rollback();
                                }

                                if (j < 300)
                                {
                                    AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                    TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                    myWaitPeriod.WaitOne(nPeriod, false);
                                    myWaitPeriod.Close();
                                    j++;
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            finally
                            {
                                // Runs after every attempt, so each attempt's transaction and
                                // connection are released before the next one opens its own.
                                tr.Dispose();
                                tr = null;
                                if (conn.State == ConnectionState.Open) {
                                    conn.Close();
                                }
                                conn.Dispose();
                                conn = null;
                            }
                        }
                        // Releases the snapshot taken before the loop, whether or not an attempt
                        // was committed.
                        _daDetail.DataBackup_Reset();

                        blnRes = blnDone;
                    }
				}
                catch
                {
                    blnRes = false;
                }
            }
            else
            {
                blnRes = false;
            }

			return blnRes;
        }

        /// <summary>
        /// Throws away the in-memory edits in the HEAD, ROW and DET tables, putting back the values
        /// from the last Load or successful save. Tables that do not exist are skipped. Returns
        /// false only if something throws, for example when _ds is null after a failed Load.
        /// </summary>
        public bool Undo()
        {
            bool blnRes = true;

            try
            {
                if (_ds.Tables.Contains(TABLE_HEAD))
                {
                    _ds.Tables[TABLE_HEAD].RejectChanges();
                }

                if (_ds.Tables.Contains(TABLE_ROW))
                {
                    _ds.Tables[TABLE_ROW].RejectChanges();
                }

                if (_ds.Tables.Contains(TABLE_DETAIL))
                {
                    _ds.Tables[TABLE_DETAIL].RejectChanges();
                }

            }
            catch
            {
                blnRes = false;
            }

            return blnRes;

        }

        /// <summary>
        /// Returns two datasets built by AccediInfoStr for the loaded panel: index 0 holds the
        /// devices not on the panel, index 1 those already on it. Each has NODO, COM, STR and MIS
        /// tables. The list is empty if no panel is loaded, there is no connection, or something
        /// throws.
        /// </summary>
        public ArrayList Strumenti()
        {
            ArrayList arrDs = new ArrayList();
            try
            {

                if (_sID != string.Empty && _conn != null)
                {
                    System.Data.DataSet ds = new DataSet();
                    AccediInfoStr(ds, true, _sLingua);

                    System.Data.DataSet ds2 = new DataSet();
                    AccediInfoStr(ds2, false, _sLingua);

                    // The order of adding is what callers rely on: first the devices not on the
                    // panel (bIN false), then those on it (bIN true).
                    arrDs.Add(ds2);
                    arrDs.Add(ds);
                }
                else
                {
                    arrDs.Clear();
                }

            }
            catch
            {
                arrDs.Clear();
            }


            return arrDs;
        }

        /// <summary>
        /// Appends a device to the end of a panel and gives it a detail row for each measurement
        /// that has a DISPLAYNR. The first three measurements are visible. The device row and its
        /// details are written in one transaction on a fresh connection, retried like Save. The
        /// lookups and any default header insert run on the given connection, outside that
        /// transaction.
        /// </summary>
        public static bool AccodaNuovoStrumento( Guid idStr, WTConnection conn)
        {
            bool blnRes = true;

            try
            {
                DataTable dtTPC = new DataTable();
                DataTable dtTPCDetails = new DataTable();
                

                // Groups rows by panel and keeps each panel's highest POS. Only the first group
                // returned is used below, and with several panels the query sets no order among
                // the groups.
                string sConsulta = "SELECT TPC_ID, MAX(POS) AS LastPos FROM TPC_ROW GROUP BY TPC_ID";
                WTDataAdapter da = new WTDataAdapter(sConsulta, conn);
                da.Fill(dtTPC);
                

                // The device's measurements that have a DISPLAYNR, in DISPLAYNR order. That order
                // becomes MIS_POS 0, 1, 2 and so on below.
                sConsulta = "SELECT ID FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ((IDDISPOSITIVO = @IDDISP) AND (NOT(DISPLAYNR IS NULL))) ORDER BY DISPLAYNR";
                WTDataAdapter daDet = new WTDataAdapter(sConsulta, conn);
                daDet.AddSelectParameter("@IDDISP", SqlDbType.UniqueIdentifier, idStr);
                daDet.Fill(dtTPCDetails);

                Guid idTPCRow = System.Guid.NewGuid();
                Guid idTPCID = (dtTPC.Rows.Count == 0 ? System.Guid.NewGuid() : (System.Guid) dtTPC.Rows[0]["TPC_ID"]);
                // The new row goes after the last one. If LastPos is 4, iPos becomes 5. If there
                // are no rows at all, -1 + 1 gives position 0.
                int iPos = (dtTPC.Rows.Count == 0 ? -1 : (System.Int32)dtTPC.Rows[0]["LastPos"]) + 1;

                // With no device rows anywhere, the panel is taken from TPC_HEAD. The GUID picked
                // above is replaced in both branches.
                if (dtTPC.Rows.Count == 0) {
                    WTDataAdapter dab = new WTDataAdapter("SELECT * FROM TPC_HEAD",conn);
                    DataTable dtb = new DataTable();
                    dab.Fill(dtb);

                    if (dtb.Rows.Count == 0) {
                        idTPCID = Guid.NewGuid();
                        // Creates an active header named 'default' when none exists. It runs on
                        // conn right away, outside the retried transaction below, so it stays even
                        // if adding the device fails.
                        sConsulta = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, 'default', 'S')";
                        WTCommand cmdb = new WTCommand(sConsulta,conn);
                        cmdb.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier,16,idTPCID);
                        cmdb.ExecuteNonQuery();
                    } else {
                        idTPCID = (System.Guid)dtb.Rows[0]["TPC_ID"];
                    }
                } 
                
                WTTransaction tr = null;
                int j = 0;
                bool blnDone = false;
                int iRowPos = iPos;

                // Same retry budget as Save: up to 301 attempts with 2.01 seconds between
                // failures.
                while (!blnDone && j <= 300)
                {
                    WTConnection conn1 = new WTConnection(conn.connectionString);
                    if (conn1.State != ConnectionState.Open)
                    {
                        conn1.Open();
                    }

                    tr = conn1.BeginTrans();
                    try
                    {
                        sConsulta = ROW_INS;
                        // Built with this attempt's connection and transaction, so the row insert
                        // and all detail inserts commit or roll back together.
                        WTCommand cmd = new WTCommand(sConsulta, conn1, tr);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idTPCRow);
                        cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idTPCID);
                        cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                        cmd.AddParameter("@POS", SqlDbType.Int, 4, iRowPos);

                        sConsulta = DETAIL_INS;
                        WTCommand cmdDet = new WTCommand(sConsulta, conn1, tr);
                        cmdDet.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idTPCRow);
                        // These three parameters are created without values and set on each pass
                        // of the loop, so a single command is reused for every measurement.
                        cmdDet.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16);
                        cmdDet.AddParameter("@MIS_POS", SqlDbType.Int, 4);
                        cmdDet.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1);

                        // The device row is inserted before its details, so each detail's
                        // TPC_ROW_ID already exists when it is written.
                        cmd.ExecuteNonQuery();

                        // iPos is reused here as the measurement counter, starting again at 0. It
                        // no longer holds the row position.
                        iPos = 0;
                        for (int i = 0; i < dtTPCDetails.Rows.Count; i++)
                        {
                            cmdDet.SetParameter("@MIS_ID", (System.Guid)dtTPCDetails.Rows[i]["ID"]);
                            cmdDet.SetParameter("@MIS_POS", iPos);
                            // Only positions 0, 1 and 2 start visible. With five measurements,
                            // MIS_POS runs from 0 to 4 and MIS_VISIBLE is true for the first
                            // three.
                            cmdDet.SetParameter("@MIS_VISIBLE", (iPos < 3));
                            cmdDet.ExecuteNonQuery();

                            iPos++;
                        }
                        tr.Commit();
                        blnDone = true;
                    }
                    catch (SqlException)
                    {

                        if (tr != null)
                        {
                            tr.Rollback();
                        }

                        if (j < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            j++;
                        }
                        else
                        {
                            j++;
                        }

                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (tr != null)
                        {
                            tr.Rollback();
                        }
                        if (j < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            j++;
                        }
                        else
                        {
                            j++;
                        }
                    }

                    catch (System.Exception)
                    {

                        if (tr != null)
                        {
                            tr.Rollback();
                        }
                        if (j < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            j++;
                        }
                        else
                        {
                            j++;
                        }

                    }
                    finally
                    {
                        tr.Dispose();
                        tr = null;

                        if (conn1.State == ConnectionState.Open)
                        {
                            conn1.Close();
                        }
                        conn1.Dispose();
                        conn1 = null;
                    }
                }
                blnRes = blnDone;

            }
            catch
            {
                blnRes = false;
            }

            return blnRes;

        }

        /// <summary>
        /// The same append, done inside a transaction the caller owns, on the caller's connection:
        /// no new connection, no retry, no commit or rollback here. It returns false on any
        /// exception and leaves the rollback to the caller.
        /// </summary>
        public static bool AccodaNuovoStrumento( Guid idStr, WTConnection conn, WTTransaction t)
        {
            bool blnRes = true;

            try
            {
                DataTable dtTPC = new DataTable();
                DataTable dtTPCDetails = new DataTable();

                string sConsulta = "SELECT TPC_ID, MAX(POS) AS LastPos FROM TPC_ROW GROUP BY TPC_ID";
                WTDataAdapter da = new WTDataAdapter(sConsulta, conn);
                // Every read is given the caller's transaction so that it runs inside that
                // transaction on the shared connection.
                da.SetTransaction(t);
                da.Fill(dtTPC);

                sConsulta = "SELECT ID FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE ((IDDISPOSITIVO = @IDDISP) AND (NOT(DISPLAYNR IS NULL))) ORDER BY DISPLAYNR";
                WTDataAdapter daDet = new WTDataAdapter(sConsulta, conn);
                daDet.AddSelectParameter("@IDDISP", SqlDbType.UniqueIdentifier, idStr);
                daDet.SetTransaction(t);
                daDet.Fill(dtTPCDetails);

                Guid idTPCRow = System.Guid.NewGuid();
                Guid idTPCID = (dtTPC.Rows.Count == 0 ? System.Guid.NewGuid() : (System.Guid)dtTPC.Rows[0]["TPC_ID"]);
                int iPos = (dtTPC.Rows.Count == 0 ? -1 : (System.Int32)dtTPC.Rows[0]["LastPos"]) + 1;

                if (dtTPC.Rows.Count == 0) {
                    WTDataAdapter dab = new WTDataAdapter("SELECT * FROM TPC_HEAD",conn);
                    dab.SetTransaction(t);
                    DataTable dtb = new DataTable();
                    dab.Fill(dtb);

                    if (dtb.Rows.Count == 0) {
                        idTPCID = Guid.NewGuid();
                        sConsulta = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, 'default', 'S')";
                        // The default header is created inside t here, so a rollback by the caller
                        // removes it together with the device row.
                        WTCommand cmdb = new WTCommand(sConsulta,conn,t);
                        cmdb.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier,16,idTPCID);
                        cmdb.ExecuteNonQuery();
                    } else {
                        idTPCID = (System.Guid)dtb.Rows[0]["TPC_ID"];
                    }
                } 
                
                sConsulta = ROW_INS;
                WTCommand cmdRow = new WTCommand(sConsulta, conn,t);
                cmdRow.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idTPCRow);
                cmdRow.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idTPCID);
                cmdRow.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                cmdRow.AddParameter("@POS", SqlDbType.Int, 4, iPos);

                sConsulta = DETAIL_INS;
                WTCommand cmdDet = new WTCommand(sConsulta, conn,t);
                cmdDet.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idTPCRow);
                cmdDet.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16);
                cmdDet.AddParameter("@MIS_POS", SqlDbType.Int, 4);
                cmdDet.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1);

                // Row first, then details, all inside t. Nothing is visible to others until the
                // caller commits.
                cmdRow.ExecuteNonQuery();

                iPos = 0;
                for (int i = 0; i < dtTPCDetails.Rows.Count; i++)
                {
                    cmdDet.SetParameter("@MIS_ID", (System.Guid)dtTPCDetails.Rows[i]["ID"]);
                    cmdDet.SetParameter("@MIS_POS", iPos);
                    cmdDet.SetParameter("@MIS_VISIBLE", (iPos < 3));
                    cmdDet.ExecuteNonQuery();

                    iPos++;
                }

                blnRes = true;

            }
            catch
            {
                // Any failure, including part-way through the detail loop, only returns false.
                // Inserts already made stay pending in t until the caller rolls back or commits.
                blnRes = false;
            }

            return blnRes;

        }

        /// <summary>
        /// Looks up the TPC_ROW_ID of a device's row, searching every panel, inside the caller's
        /// transaction. Returns false without querying when t is null. Returns true with sIDTPCRow
        /// left as Guid.Empty when no row matches, and false when the query fails.
        /// </summary>
        public static bool GetIDTPCROW(Guid idStr, WTConnection conn, WTTransaction t, out Guid sIDTPCRow) {
            sIDTPCRow = Guid.Empty;

            if (t == null) {
                return false;
            }

            bool blnRes = true;

            try {
                string sConsulta = "SELECT TPC_ROW_ID FROM TPC_ROW WHERE IDDISPOSITIVO = @IDDISP";
                WTCommand cmd = new WTCommand(sConsulta,conn,t);
                cmd.AddParameter("@IDDISP",SqlDbType.UniqueIdentifier,16,idStr);
                Object ob = cmd.ExecuteScalar();
                // ExecuteScalar gives null when no row matches, and the out value then stays as
                // set at the top of the method.
                if (ob != null) {
                    sIDTPCRow = (System.Guid)ob;
                }
            } catch {
                blnRes = false;
                sIDTPCRow = Guid.Empty;
            }


            return blnRes;

        }

        /// <summary>
        /// Inside the caller's transaction, deletes a device's row and its details and renumbers
        /// POS for the rows that remain. It reports the deleted row's id through outIDRow, which is
        /// left untouched when no row matches. It returns false only when t is null; other failures
        /// throw to the caller, which owns the transaction.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection conn, WTTransaction t, ref System.Guid outIDRow) {
            bool blnRes = true;

            if (t == null) {
                return false;
            }

            DataTable dtTPC = new DataTable();

            string sConsulta = ROW_DEL;
            // Reads every device row of every panel, not just one panel, ordered by POS. The
            // renumbering below therefore runs over that single combined list.
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS",conn);
            WTCommand cmd = new WTCommand(sConsulta, conn);
            // Bound to the TPC_ROW_ID column, so the adapter's delete and update take the id from
            // each changed DataRow.
            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier,16,"TPC_ROW_ID");
            da.SetDeleteCommand(cmd);

            sConsulta = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
            cmd = new WTCommand(sConsulta,conn);
            cmd.AddParameter("@POS",SqlDbType.Int,4,TPC_ROW_POS);
            cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier,16,"TPC_ROW_ID");

            da.SetUpdateCommand(cmd);

            // Set after both commands are in place, so the fill and the later update both run
            // inside t.
            da.SetTransaction(t);

            da.Fill(dtTPC);

            bool blnFound = false;
            string temp = string.Empty;

            int i = 0;
            // Rows before the match get their index as POS, the match is deleted, and rows after
            // it get index minus one. Positions 0,1,2,3 with the device at index 1 become 0,
            // (deleted), 1, 2. A gap such as 0,2,5 is also rewritten as 0,1,2.
            while (i < dtTPC.Rows.Count)
            {
                if (blnFound)
                {
                    dtTPC.Rows[i][TPC_ROW_POS] = i - 1;
                    i++;
                }
                else
                {
                    // The device id is compared as text, since the column's value is boxed as
                    // object. Only the first matching row is removed.
                    if (dtTPC.Rows[i][TPC_ROW_IDDISP].ToString() == idStr.ToString())
                    {
                        blnFound = true;
                        temp = dtTPC.Rows[i]["TPC_ROW_ID"].ToString();
                        outIDRow = (System.Guid)dtTPC.Rows[i]["TPC_ROW_ID"];
                        dtTPC.Rows[i].Delete();
                        i++;
                    }
                    else
                    {
                        dtTPC.Rows[i][TPC_ROW_POS] = i;
                        i++;
                    }
                }
            }

            if (blnFound)
            {
                // The device's details are deleted before the adapter deletes the device row, so
                // no detail is left pointing to a row that no longer exists.
                sConsulta = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                cmd = new WTCommand(sConsulta, conn, t);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, new Guid(temp));
                cmd.ExecuteNonQuery();

                // Sends the deleted row and the new POS values in one pass. When no row matched,
                // nothing is written, even though POS values may have been changed in memory.
                da.update(dtTPC);
            }

            return blnRes;

        }

        /// <summary>
        /// Same as the Guid overload, but matches devices through a numeric id converted with
        /// Convert.ToInt64. On OleDb connections it sends TPC_ROW_ID as text instead of a
        /// uniqueidentifier.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection conn, WTTransaction t, ref System.Guid outIDRow) {
            bool blnRes = true;

            if (t == null) {
                return false;
            }

            DataTable dtTPC = new DataTable();

            string sConsulta = ROW_DEL;
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);
            WTCommand cmd = new WTCommand(sConsulta, conn);
            if (conn.isOleDb)
            {
                // On OleDb the row id goes as a 36-character string, the length of a GUID in its
                // usual hyphenated form: 32 hex digits and 4 hyphens.
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar,36, "TPC_ROW_ID");
            }
            else
            {
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            }
            da.SetDeleteCommand(cmd);

            sConsulta = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
            cmd = new WTCommand(sConsulta, conn);
            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
            if (conn.isOleDb)
            {
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar, 36, "TPC_ROW_ID");
            }
            else
            {
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            }
            da.SetUpdateCommand(cmd);

            da.SetTransaction(t);

            da.Fill(dtTPC);

            bool blnFound = false;
            string temp = string.Empty;

            int i = 0;
            while (i < dtTPC.Rows.Count)
            {
                if (blnFound)
                {
                    dtTPC.Rows[i][TPC_ROW_POS] = i - 1;
                    i++;
                }
                else
                {
                    // Convert.ToInt64 throws when the column value is DBNull or not numeric. There
                    // is no try here, so that exception goes to the caller.
                    if (Convert.ToInt64(dtTPC.Rows[i][TPC_ROW_IDDISP]) == idStr)
                    {
                        blnFound = true;
                        temp = dtTPC.Rows[i]["TPC_ROW_ID"].ToString();
                        outIDRow = (System.Guid)dtTPC.Rows[i]["TPC_ROW_ID"];
                        dtTPC.Rows[i].Delete();
                        i++;
                    }
                    else {
                        dtTPC.Rows[i][TPC_ROW_POS] = i;
                        i++;
                    }
                }
            }

            if (blnFound)
            {

                sConsulta = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                cmd = new WTCommand(sConsulta, conn, t);
                if (conn.isOleDb)
                {
                    // The (object) cast picks the overload that takes a value. Without it the
                    // string would be read as a source-column name, as in the adapter commands
                    // above.
                    cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar, 36, (object)temp);
                }
                else
                {
                    cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, new Guid(temp));
                }
                cmd.ExecuteNonQuery();

                da.update(dtTPC);
            }

            return blnRes;

        }

        /// <summary>
        /// Deletes a device and renumbers the rows like the transactional overload, but opens its
        /// own connection and transaction for each attempt and commits them itself, retrying like
        /// Save. It does not report the deleted row's id. It returns true once an attempt commits,
        /// including when no row matched.
        /// </summary>
        public static bool EliminaStrumento( Guid idStr, WTConnection connGlobal)
        {
            bool blnRes = true;

            try
            {

                DataTable dtTPC = new DataTable();

                    WTTransaction tr = null;
                    int j = 0;
                    bool blnDone = false;

                    while (!blnDone && j <= 300)
                    {
                        // Only the connection string of connGlobal is used; connGlobal itself is
                        // never opened or written to here.
                        WTConnection conn = new WTConnection(connGlobal.connectionString);
                        if (conn.State != ConnectionState.Open)
                        {
                            conn.Open();
                        }

                        tr = conn.BeginTrans();
                        try
                        {
                            string sConsulta = ROW_DEL;

                            // The adapter and its commands are rebuilt on every attempt, so each
                            // one is bound to that attempt's connection.
                            WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);
                            WTCommand cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            da.SetDeleteCommand(cmd);

                            sConsulta = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
                            cmd = new WTCommand(sConsulta, conn);
                            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            da.SetUpdateCommand(cmd);

                            // Set after both commands, so the fill, the details delete and the
                            // adapter update all run inside tr.
                            da.SetTransaction(tr);

                            dtTPC = new DataTable();
                            da.Fill(dtTPC);

                            bool blnFound = false;
                            string temp = string.Empty;

                            int i = 0;
                            while (i < dtTPC.Rows.Count)
                            {
                                if (blnFound)
                                {
                                    dtTPC.Rows[i][TPC_ROW_POS] = i - 1;
                                    i++;
                                }
                                else
                                {
                                    if (dtTPC.Rows[i][TPC_ROW_IDDISP].ToString() == idStr.ToString())
                                    {
                                        blnFound = true;
                                        temp = dtTPC.Rows[i]["TPC_ROW_ID"].ToString();
                                        dtTPC.Rows[i].Delete();
                                        i++;
                                    }
                                    else {
                                        dtTPC.Rows[i][TPC_ROW_POS] = i;
                                        i++;
                                    }
                                }
                            }

                            if (blnFound)
                            {
                                sConsulta = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                                cmd = new WTCommand(sConsulta, conn, tr);
                                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, new Guid(temp));
                                
                                // The details go first, then the row delete and renumbering, and
                                // all of it commits or rolls back together below.
                                cmd.ExecuteNonQuery();

                                da.update(dtTPC);
                            }

                            // Commits even when the device was not found, in which case nothing
                            // was written. blnDone then stops the loop.
                            tr.Commit();
                            blnDone = true;

                        }
                        catch (SqlException)
                        {
                            if (tr != null)
                            {
                                tr.Rollback();
                            }

                            if (j < 300)
                            {
                                AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                myWaitPeriod.WaitOne(nPeriod, false);
                                myWaitPeriod.Close();
                                j++;
                            }
                            else
                            {
                                j++;
                            }

                        }
                        catch (System.Data.DBConcurrencyException)
                        {
                            if (tr != null)
                            {
                                tr.Rollback();
                            }
                            if (j < 300)
                            {
                                AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                myWaitPeriod.WaitOne(nPeriod, false);
                                myWaitPeriod.Close();
                                j++;
                            }
                            else
                            {
                                j++;
                            }
                        }

                        catch (System.Exception)
                        {

                            if (tr != null)
                            {
                                tr.Rollback();
                            }
                            if (j < 300)
                            {
                                AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                                TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                                myWaitPeriod.WaitOne(nPeriod, false);
                                myWaitPeriod.Close();
                                j++;
                            }
                            else
                            {
                                j++;
                            }

                        }
                        finally
                        {
                            tr.Dispose();
                            tr = null;

                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }
                            conn.Dispose();
                            conn = null;
                        }
                    }
                    blnRes = blnDone;

            }
            catch
            {
                blnRes=false;
            }

            return blnRes;

        }
        /// <summary>
        /// Numeric-id version of the retrying delete. Unlike the transactional long overload it has
        /// no OleDb branch and always sends TPC_ROW_ID as a uniqueidentifier.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection connGlobal)
        {
            bool blnRes = true;

            try
            {
                DataTable dtTPC = new DataTable();

                
                WTTransaction tr = null;
                // Same budget as the other retry loops: up to 301 attempts, with 2.01 seconds
                // between failures.
                int iRetries = 0;
                bool blnDone = false;

                while (!blnDone && iRetries <= 300)
                {
                    WTConnection conn = new WTConnection(connGlobal.connectionString);
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    tr = conn.BeginTrans();
                    try
                    {
                        string sConsulta = ROW_DEL;

                        WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);
                        WTCommand cmd = new WTCommand(sConsulta, conn);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetDeleteCommand(cmd);

                        sConsulta = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
                        cmd = new WTCommand(sConsulta, conn);
                        cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetUpdateCommand(cmd);

                        da.SetTransaction(tr);

                        dtTPC = new DataTable();
                        da.Fill(dtTPC);

                        bool blnFound = false;
                        string temp = string.Empty;

                        int i = 0;
                        while (i < dtTPC.Rows.Count)
                        {
                            if (blnFound)
                            {
                                dtTPC.Rows[i][TPC_ROW_POS] = i - 1;
                                i++;
                            }
                            else
                            {
                                // A value that cannot be converted to Int64 throws here, which
                                // counts as a failed attempt and is retried like a lock.
                                if (Convert.ToInt64(dtTPC.Rows[i][TPC_ROW_IDDISP]) == idStr)
                                {
                                    blnFound = true;
                                    temp = dtTPC.Rows[i]["TPC_ROW_ID"].ToString();
                                    dtTPC.Rows[i].Delete();
                                    i++;
                                }
                                else {
                                    dtTPC.Rows[i][TPC_ROW_POS] = i;
                                    i++;
                                }
                            }
                        }

                        if (blnFound)
                        {

                            sConsulta = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                            cmd = new WTCommand(sConsulta, conn, tr);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, new Guid(temp));
                            cmd.ExecuteNonQuery();

                            da.update(dtTPC);
                        }

                        tr.Commit();
                        blnDone = true;

                    }
                    catch (SqlException)
                    {
                        if (tr != null)
                        {
                            tr.Rollback();
                        }

                        if (iRetries < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            iRetries++;
                        }
                        else
                        {
                            iRetries++;
                        }

                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (tr != null)
                        {
                            tr.Rollback();
                        }
                        if (iRetries < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            iRetries++;
                        }
                        else
                        {
                            iRetries++;
                        }
                    }

                    catch (System.Exception)
                    {

                        if (tr != null)
                        {
                            tr.Rollback();
                        }
                        if (iRetries < 300)
                        {
                            AutoResetEvent myWaitPeriod = new AutoResetEvent(false);
                            TimeSpan nPeriod = new TimeSpan(0, 0, 0, 2, 10); // 2 sec 10 ms
                            myWaitPeriod.WaitOne(nPeriod, false);
                            myWaitPeriod.Close();
                            iRetries++;
                        }
                        else
                        {
                            iRetries++;
                        }

                    }
                    finally
                    {
                        tr.Dispose();
                        tr = null;

                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }
                blnRes = blnDone;

            }
            catch
            {
                blnRes = false;
            }

            return blnRes;

        }

        /// <summary>
        /// Returns how many device rows exist across all panels for devices that still exist, or 0
        /// when the query fails. A result of 0 therefore means either no rows or an error.
        /// </summary>
        public static int ContaStrumenti(WTConnection conn) {
            int iRes = 0;
            try {
                WTCommand cmd = new WTCommand(ROW_COUNT,conn);
                // COUNT returns an SQL int, which arrives as a boxed Int32, so the direct cast
                // works.
                iRes = (System.Int32)cmd.ExecuteScalar();
            } catch {
                iRes = 0;
            }


            return iRes;
        }

        /// <summary>
        /// Static version of the editable load. It picks the panel, builds the three adapters with
        /// their write commands, and fills ds. It returns true on success. On failure it disposes
        /// ds, sets it to null through the ref argument and returns false.
        /// </summary>
        public static bool Load(string sConn, ref string sID, ref DataSet ds, ref WTDataAdapter daHead, ref WTDataAdapter daRow, ref WTDataAdapter daDetail, string sLingua)
        {
            bool blnRes = false;
            sID = string.Empty;

            WTConnection conn = null;
            try
            {
                conn = new WTConnection(sConn);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                DataTable dtbHead = new DataTable();
                string sConsulta = "SELECT * FROM TPC_HEAD  ORDER BY TPC_DESCRI";
                WTDataAdapter da = new WTDataAdapter(sConsulta, conn);
                da.Fill(dtbHead);
                
                // The one header is used only when exactly one exists. With none or several, a new
                // GUID is made, no header matches it, and the HEAD, ROW and DET tables load empty.
                if (dtbHead.Rows.Count == 1) {
                    sID = dtbHead.Rows[0]["TPC_ID"].ToString();
                } else {
                    sID = System.Guid.NewGuid().ToString();
                }
                
                
                
                
                sConsulta = HEAD_SEL_SINGLE;
                daHead = new WTDataAdapter(sConsulta, conn);
                // sID is already set at this point, so it can hold a value even when the method
                // later returns false.
                daHead.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));

                sConsulta = HEAD_INS;
                WTCommand cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_HEAD_ID);
                cmd.AddParameter("@TPC_DESCRI",SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                cmd.AddParameter("@TPC_ATTIVA",SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);

                daHead.SetInsertCommand(cmd);

                sConsulta = HEAD_UP;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_HEAD_ID);
                cmd.AddParameter("@TPC_DESCRI",SqlDbType.VarChar,1000, TPC_HEAD_DESCRI);
                cmd.AddParameter("@TPC_ATTIVA",SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);

                daHead.SetUpdateCommand(cmd);

                sConsulta = HEAD_DEL;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_HEAD_ID);

                daHead.SetDeleteCommand(cmd);



                sConsulta = ROW_SEL;
                daRow = new WTDataAdapter(sConsulta, conn);
                daRow.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));

                sConsulta = ROW_INS;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16,TPC_ROW_ID);
                cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_HEADID);
                cmd.AddParameter("@IDDISPOSITIVO",SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                cmd.AddParameter("@POS",SqlDbType.Int, 4, TPC_ROW_POS);

                daRow.SetInsertCommand(cmd);

                sConsulta = ROW_UP;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                cmd.AddParameter("@TPC_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_HEADID);
                cmd.AddParameter("@IDDISPOSITIVO",SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                cmd.AddParameter("@POS",SqlDbType.Int, 4, TPC_ROW_POS);

                daRow.SetUpdateCommand(cmd);


                sConsulta = ROW_DEL;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);

                daRow.SetDeleteCommand(cmd);



                // Uses the editable load's detail query, so each measure comes once, with its
                // description in sLingua.
                sConsulta = DETAIL_SEL;
                daDetail = new WTDataAdapter(sConsulta, conn);
                daDetail.AddSelectParameter("TPC_ID",SqlDbType.UniqueIdentifier, new Guid(sID));
                daDetail.AddSelectParameter("IDLingua",SqlDbType.VarChar, sLingua);

                sConsulta = DETAIL_INS;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                cmd.AddParameter("@MIS_POS",SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                cmd.AddParameter("@MIS_VISIBLE",SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);

                daDetail.SetInsertCommand(cmd);

                sConsulta = DETAIL_UP;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                cmd.AddParameter("@MIS_POS",SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                cmd.AddParameter("@MIS_VISIBLE",SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);


                daDetail.SetUpdateCommand(cmd);

                sConsulta = DETAIL_DEL;
                cmd = new WTCommand(sConsulta, conn);
                cmd.AddParameter("@TPC_ROW_ID",SqlDbType.UniqueIdentifier, 16, TPC_ROW_ID);
                cmd.AddParameter("@MIS_ID",SqlDbType.UniqueIdentifier, 16,TPC_ROW_DETAILS_MIS);

                daDetail.SetDeleteCommand(cmd);


                // A dataset passed in is cleared and reused; its existing relations are removed
                // first, so the one added below can be added again.
                if (ds == null)
                {
                    ds = new DataSet();
                }
                else
                {
                    ds.Relations.Clear();
                    ds.Clear();
                }
                daRow.Fill(ds, TABLE_ROW);
                daDetail.Fill(ds, TABLE_DETAIL);
                daHead.Fill(ds, TABLE_HEAD);

                DataColumn[] key = new DataColumn[1];
                // Same key rule as the instance Load: a device may appear only once in ROW.
                key[0] = ds.Tables[TABLE_ROW].Columns[TPC_ROW_IDDISP];
                ds.Tables[TABLE_ROW].PrimaryKey = key;

                ds.Relations.Add(ds.Tables[TABLE_ROW].Columns[TPC_ROW_ID], ds.Tables[TABLE_DETAIL].Columns[TPC_ROW_ID]);

                blnRes = true;

            }
            catch
            {
                // Any failure disposes the caller's dataset and nulls it through the ref argument,
                // so callers must check for null, not only the result.
                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                    ds = null;
                }
                blnRes = false;
            }
            finally
            {
                // Closes the fill connection even on success. The adapters returned by ref still
                // point to it, so a caller that writes through them must give them a live
                // connection, as Save does with SetConnection.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            return blnRes;
        }

        // Accedo alle informazioni sullo strumento
        private void AccediInfoStr(DataSet ds, bool bIN, string idLingua)
        {
            // Fills ds with four linked tables for the loaded panel. With bIN true they hold the
            // devices on the panel; with false, the devices not on it. Nodes in NODO lead to their
            // ports in COM, then to the devices in STR, then to each device's measurements in MIS.
            // Relations left from an earlier fill are removed first so the three added at the end
            // can be added again. Any error is passed on to the caller.
            if (ds.Relations.Count > 0)
            {
                ds.Relations.Clear();
            }

            WTConnection conn = null;
            try
            {
                // A private connection built from _conn's settings, closed in finally.
                conn = new WTConnection(_conn.connectionString);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                string sConsulta;

                // With bIN false, the left join on the panel's rows, followed by the IS NULL test,
                // keeps only devices that are not on the panel. The bIN true branch uses an inner
                // join instead, which keeps only devices on it.
                if (!bIN)
                {
                    sConsulta = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO " +
                                                                                  "LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                                "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000') GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }
                else
                {
                    sConsulta = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO " +
                                                                                  "INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                                " GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }




                

                WTDataAdapter da = new WTDataAdapter(sConsulta, conn);

                // _sID comes from the last successful Load. Strumenti calls this method only when
                // _sID is not empty, so the conversion has a value to work on.
                da.AddSelectParameter("@ID",SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_NODO);

                if (!bIN)
                {
                    // NOME_PORTA shows the IP entry's name when PORTA matches a NODI_INDIRIZZIIP
                    // id, and the raw PORTA text otherwise, the same rule ROW_SEL uses for
                    // DispPath.
                    sConsulta = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END AS NOME_PORTA " + 
                "FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " + 
                "LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = dbo.NODI_INDIRIZZIIP.ID " + 
                "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000') "+
                "GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";
                }
                else
                {
                    sConsulta = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END AS NOME_PORTA " +
                "FROM DISPOSITIVI_CORRENTI INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                "LEFT OUTER JOIN dbo.NODI_INDIRIZZIIP ON dbo.DISPOSITIVI_CORRENTI.PORTA = dbo.NODI_INDIRIZZIIP.ID " +
                "GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";
                }

                da = new WTDataAdapter(sConsulta, conn);

                da.AddSelectParameter("@ID",SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_COM);


                if (!bIN)
                {
                    // One row per device. INDIRIZZO_NR and DESCRI are returned so the caller can
                    // show each device, and IDNODO with PORTA link it to its port.
                    sConsulta = "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI " +
                                "FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                                      "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000')";
                }
                else
                {
                    sConsulta = "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI " +
                                      "FROM DISPOSITIVI_CORRENTI INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO";
                }

                da = new WTDataAdapter(sConsulta, conn);

                da.AddSelectParameter("@ID",SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_STR);




                if (!bIN)
                {
                    // The constant columns (NULL TPC_ROW_ID, MIS_POS 0, MIS_VISIBLE true) give
                    // this branch the same columns as the bIN true branch. Only measurements that
                    // have a DISPLAYNR are listed, matching what AccodaNuovoStrumento would add.
                    sConsulta = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID as MIS_ID, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, NULL AS TPC_ROW_ID, 0 AS MIS_POS, CAST(1 AS bit) AS MIS_VISIBLE " +
"FROM DISPOSITIVI_CORRENTI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
"LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
"WHERE ((TPC.IDDISPOSITIVO IS NULL) AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR IS NULL))" +
"  AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000'))";

                    da = new WTDataAdapter(sConsulta, conn);
                    da.AddSelectParameter("@ID",SqlDbType.UniqueIdentifier, new Guid(_sID));
                    da.AddSelectParameter("@IDLINGUA",SqlDbType.VarChar, idLingua);
                    da.Fill(ds, TABLE_MIS);
                }
                else
                {
                    
                    // This branch reads the stored details of the loaded panel's rows,
                    // filtered by panel and language.
                    sConsulta = "SELECT TPC_ROW_DETAILS.MIS_ID, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_POS, TPC_ROW_DETAILS.MIS_VISIBLE " +
                      "FROM DETTAGLIO_DESCRI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
                      "INNER JOIN TPC_ROW_DETAILS ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID INNER JOIN TPC_ROW ON TPC_ROW_DETAILS.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (TPC_ROW.TPC_ID = @ID)";

                    da = new WTDataAdapter(sConsulta, conn);
                    da.AddSelectParameter("@ID",SqlDbType.UniqueIdentifier, new Guid(_sID));
                    da.AddSelectParameter("@IDLINGUA",SqlDbType.VarChar, idLingua);
                    da.Fill(ds, TABLE_MIS);
                }



                // The keys must exist before the relations: NODO by IDNODO, COM by IDNODO plus
                // PORTA, STR by IDDISPOSITIVO, MIS by MIS_ID. A duplicate value throws here, and
                // the error then goes to the caller.
                DataColumn[] key = new DataColumn[1];
                key[0] = ds.Tables[TABLE_NODO].Columns["IDNODO"];
                ds.Tables[TABLE_NODO].PrimaryKey = key;

                DataColumn[] key1 = new DataColumn[2];
                key1[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                key1[1] = ds.Tables[TABLE_COM].Columns["PORTA"];
                ds.Tables[TABLE_COM].PrimaryKey = key1;

                DataColumn[] key2 = new DataColumn[1];
                key2[0] = ds.Tables[TABLE_STR].Columns[TPC_ROW_IDDISP];
                ds.Tables[TABLE_STR].PrimaryKey = key2;

                DataColumn[] key3 = new DataColumn[1];
                key3[0] = ds.Tables[TABLE_MIS].Columns[TPC_ROW_DETAILS_MIS];
                ds.Tables[TABLE_MIS].PrimaryKey = key3;



                // NP links nodes to ports, PS links ports to devices through the pair IDNODO and
                // PORTA, and SM links devices to measurements. Each relation also adds
                // constraints, so a child row with no matching parent stops the remaining
                // relations from being added.
                ds.Relations.Add("NP", ds.Tables[TABLE_NODO].Columns["IDNODO"],
                    ds.Tables[TABLE_COM].Columns["IDNODO"]);

                DataColumn[] cp = new DataColumn[2];
                cp[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                cp[1] = ds.Tables[TABLE_COM].Columns["PORTA"];

                DataColumn[] cs = new DataColumn[2];
                cs[0] = ds.Tables[TABLE_STR].Columns["IDNODO"];
                cs[1] = ds.Tables[TABLE_STR].Columns["PORTA"];

                ds.Relations.Add("PS", cp, cs);

                ds.Relations.Add("SM", ds.Tables[TABLE_STR].Columns[TPC_ROW_IDDISP],
                     ds.Tables[TABLE_MIS].Columns[TPC_ROW_IDDISP]);

            }
            finally
            {
                // The connection is closed even after an error, so a failed fill never
                // leaves it open.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }
    }
}
