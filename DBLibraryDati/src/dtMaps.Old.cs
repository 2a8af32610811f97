/*
 * Loads one map, with its image, the devices placed on it and their visible measure details, into
 * a DataSet. It writes edits back to the database, and it also lists which devices are or are not
 * on the map as a node, port and device tree. Load builds the data adapters and must run before
 * Save or Strumenti, which reuse the adapters, map ID, language and read-only flag it stores. Each
 * operation opens its own short-lived connection from the stored connection string. The static
 * helpers remove or repoint map placements inside a caller's transaction, or in their own
 * transaction with retries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Xml.Serialization;
using DBLibrary.Connessione;
using PeltaDex;
namespace DBLibrary.Dati
{
    public class dtMaps
    {
        public static Guid IDMAP_NET = Guid.Empty;
        /// <summary>
        /// Column names of the MAP DataSet table; MAP_ID and DEVICE_IDMAP hold the same text
        /// because both tables share the IDMAP column.
        /// </summary>
        public const string MAP_ID = "IDMAP";
        public const string MAP_IMAGE = "MAPIMAGE";

        /// <summary>
        /// Column names of the DEVICE DataSet table as returned by DEVICES_SEL; DEVICE_PATH is the
        /// computed DispPath alias, not a stored column.
        /// </summary>
        public const string DEVICE_IDMAPDEVICE = "IDMAPDEVICE";
        public const string DEVICE_IDMAP = "IDMAP";
        public const string DEVICE_TPC_ROW_ID = "TPC_ROW_ID";
        public const string DEVICE_TOP_LOCATION = "TOP_LOCATION";
        public const string DEVICE_LEFT_LOCATION = "LEFT_LOCATION";
        public const string DEVICE_IDDISPOSITIVO = "IDDISPOSITIVO";
        public const string DEVICE_DESCRI = "DESCRI";
        public const string DEVICE_PATH = "DispPath";

        /// <summary>
        /// Names of tables inside the DataSet, not database tables: the database table is MAPS
        /// while its DataSet table is MAP. NODO, COM and STR are filled only by AccediInfoStr.
        /// </summary>
        public const string TABLE_MAPS = "MAP";
        public const string TABLE_DEVICES = "DEVICE";
        public const string TABLE_MISURE_TPC = "MISURE_TPC";
        public const string TABLE_NODO = "NODO";
        public const string TABLE_COM = "COM";
        public const string TABLE_STR = "STR";
        public const string TABLE_MIS = "MIS";


        /// <summary>
        /// Map image CRUD on MAPS; MAP_UP writes only MAPIMAGE, so an edited IDMAP in a row is
        /// never sent as a new value.
        /// </summary>
        private const string MAP_SEL_ALL = "SELECT * FROM MAPS ";
        private const string MAP_SEL_SINGLE = "SELECT * FROM MAPS WHERE (IDMAP=@IDMAP)";
        private const string MAP_INS = "INSERT INTO MAPS (IDMAP, MAPIMAGE) VALUES (@IDMAP, @MAPIMAGE)";
        private const string MAP_DEL = "DELETE FROM MAPS WHERE (IDMAP=@IDMAP)";
        private const string MAP_UP = "UPDATE MAPS SET MAPIMAGE=@MAPIMAGE WHERE (IDMAP=@IDMAP)";

        /// <summary>
        /// Inner joins mean a placement is loaded only if its TPC row, current device and node all
        /// exist. DispPath joins node name, port and address number with backslashes, e.g. node N1,
        /// port COM3, address 5 gives N1\COM3\5, and rows are sorted by it.
        /// </summary>
        private const string DEVICES_SEL = "SELECT MAPS_DEVICES.IDMAPDEVICE, MAPS_DEVICES.IDMAP, MAPS_DEVICES.TPC_ROW_ID, TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI, NODI.NOME + '\\' + DISPOSITIVI_CORRENTI.PORTA + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS VarChar(30)) AS DispPath, MAPS_DEVICES.TOP_LOCATION, MAPS_DEVICES.LEFT_LOCATION FROM TPC_ROW INNER JOIN DISPOSITIVI_CORRENTI ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN MAPS_DEVICES ON TPC_ROW.TPC_ROW_ID = MAPS_DEVICES.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @IDMAP) ORDER BY DispPath";
        private const string DEVICES_INS = "INSERT INTO MAPS_DEVICES (IDMAPDEVICE,IDMAP,TPC_ROW_ID, TOP_LOCATION,LEFT_LOCATION) VALUES (@IDMAPDEVICE,@IDMAP,@TPC_ROW_ID,@TOP_LOCATION,@LEFT_LOCATION)";
        private const string DEVICES_DEL = "DELETE FROM MAPS_DEVICES WHERE (IDMAPDEVICE=@IDMAPDEVICE)";
        /// <summary>
        /// Only the screen position of a placement is updated; changing its TPC_ROW_ID in the
        /// DataSet is not written back.
        /// </summary>
        private const string DEVICES_UP = "UPDATE MAPS_DEVICES SET TOP_LOCATION=@TOP_LOCATION, LEFT_LOCATION=@LEFT_LOCATION WHERE (IDMAPDEVICE=@IDMAPDEVICE)";

        /// <summary>
        /// Counts placements on one map with NOLOCK, so the count may include uncommitted rows.
        /// </summary>
        private const string DEVICES_COUNT = "SELECT COUNT(IDMAPDEVICE) AS NR_ELEMENT FROM MAPS_DEVICES(NOLOCK) WHERE (IDMAP=@IDMAP) ";

        /// <summary>
        /// Not filtered by map: the MISURE_TPC table gets every visible measure of every TPC row,
        /// with descriptions in the requested language, plus unit and decimals.
        /// </summary>
        private const string DETAIL_SEL_FORTPC = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI,  DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW_DETAILS.MIS_VISIBLE=1))";

        /// <summary>
        /// Only its connection string is used; every method opens and closes its own WTConnection.
        /// </summary>
        private DBConnection _conn = null;
        /// <summary>
        /// Adapters created by Load and reused by Save, which rebinds them to a fresh connection
        /// and transaction.
        /// </summary>
        private WTDataAdapter _daMaps = null;
        private WTDataAdapter _daDevices = null;
        private WTDataAdapter _daDetail = null;

        /// <summary>
        /// The DataSet returned by Load; it is set to null when Load fails, and Load recreates it
        /// on the next call.
        /// </summary>
        private DataSet _ds = new DataSet();

        /// <summary>
        /// Map of the last Load, set at the start of Load even when loading then fails;
        /// AccediInfoStr filters by it.
        /// </summary>
        private Guid _sIDMap = Guid.Empty;

        /// <summary>
        /// Starts true and becomes false only after a successful editable Load, so Save refuses to
        /// write until then.
        /// </summary>
        private bool _bReadOnly = true;

        /// <summary>
        /// Language for measure descriptions; replaced only by a successful Load and reused by
        /// Strumenti.
        /// </summary>
        private string _sLingua = "IT";
        public dtMaps(DBConnection conn)
        {
            _conn = conn;
        }
        /// <summary>
        /// Returns the shared DataSet with MAP, DEVICE and MISURE_TPC filled for sIDMap, or null on
        /// any failure or when no connection was given. With bOnlyRead false it also attaches
        /// insert, update and delete commands so Save can write.
        /// </summary>
        public DataSet Load(Guid sIDMap, bool bOnlyRead, string sLingua)
        {
            _sIDMap = sIDMap;
            // Forced read-only until loading succeeds, so a failed Load cannot leave Save enabled
            // on stale adapters.
            _bReadOnly = true;
            try
            {
                if (_conn != null)
                {
                    WTConnection conn = null;
                    try
                    {
                        conn = new WTConnection(_conn.connectionString);
                        if (conn.State != ConnectionState.Open)
                        {
                            conn.Open();
                        }
                        // An existing set is emptied and its relations removed before refilling,
                        // so rows from a previous map do not remain.
                        if (_ds == null)
                        {
                            _ds = new DataSet();
                        }
                        else
                        {
                            _ds.Relations.Clear();
                            _ds.Clear();
                        }

                        string strSQL = MAP_SEL_SINGLE;
                        _daMaps = new WTDataAdapter(strSQL, conn);
                        _daMaps.AddSelectParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, sIDMap);

                        strSQL = DEVICES_SEL;
                        _daDevices = new WTDataAdapter(strSQL, conn);
                        _daDevices.AddSelectParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, sIDMap);

                        strSQL = DETAIL_SEL_FORTPC;
                        _daDetail = new WTDataAdapter(strSQL, conn);
                        // Descriptions are chosen by this language code through DETAIL_SEL_FORTPC.
                        _daDetail.AddSelectParameter("IDLingua", SqlDbType.VarChar, sLingua);

                        // A read-only load leaves the adapters with select commands only.
                        if (!bOnlyRead)
                        { // ho le funzioni solo se posso modificare qualcosa
                            // maps
                            strSQL = MAP_INS;
                            WTCommand cInsMap = new WTCommand(strSQL, conn);
                            // Uniqueidentifier parameters use size 16, BigInt uses 8 and VarBinary
                            // 0; the string arguments match the column names of the filled MAP and
                            // DEVICE tables.
                            cInsMap.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, Convert.ToInt32(16), "IDMAP");
                            cInsMap.AddParameter("@MAPIMAGE", System.Data.SqlDbType.VarBinary, 0, MAP_IMAGE);
                            _daMaps.SetInsertCommand(cInsMap);

                            strSQL = MAP_UP;
                            WTCommand cUpMap = new WTCommand(strSQL, conn);
                            cUpMap.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, Convert.ToInt32(16), "IDMAP");
                            cUpMap.AddParameter("@MAPIMAGE", System.Data.SqlDbType.VarBinary, 0, MAP_IMAGE);
                            _daMaps.SetUpdateCommand(cUpMap);

                            strSQL = MAP_DEL;
                            WTCommand cDeleteMap = new WTCommand(strSQL, conn);
                            cDeleteMap.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, "IDMAP");
                            _daMaps.SetDeleteCommand(cDeleteMap);

                            // devices
                            strSQL = DEVICES_INS;
                            WTCommand cInsDevice = new WTCommand(strSQL, conn);
                            cInsDevice.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_IDMAPDEVICE);
                            cInsDevice.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_IDMAP);
                            cInsDevice.AddParameter("@TPC_ROW_ID", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_TPC_ROW_ID);
                            cInsDevice.AddParameter("@TOP_LOCATION", System.Data.SqlDbType.BigInt, 8, DEVICE_TOP_LOCATION);
                            cInsDevice.AddParameter("@LEFT_LOCATION", System.Data.SqlDbType.BigInt, 8, DEVICE_LEFT_LOCATION);
                            _daDevices.SetInsertCommand(cInsDevice);

                            strSQL = DEVICES_UP;
                            WTCommand cUpDevice = new WTCommand(strSQL, conn);
                            cUpDevice.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_IDMAPDEVICE);
                            cUpDevice.AddParameter("@TOP_LOCATION", System.Data.SqlDbType.BigInt, 8, DEVICE_TOP_LOCATION);
                            cUpDevice.AddParameter("@LEFT_LOCATION", System.Data.SqlDbType.BigInt, 8, DEVICE_LEFT_LOCATION);
                            _daDevices.SetUpdateCommand(cUpDevice);

                            strSQL = DEVICES_DEL;
                            WTCommand cDeleteDevice = new WTCommand(strSQL, conn);
                            cDeleteDevice.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_IDMAPDEVICE);
                            _daDevices.SetDeleteCommand(cDeleteDevice);

                        }

                        // The three fills run on the connection opened above, before it is closed
                        // in finally.
                        _daMaps.Fill(_ds, TABLE_MAPS);
                        _daDevices.Fill(_ds, TABLE_DEVICES);
                        _daDetail.Fill(_ds, TABLE_MISURE_TPC);
                        // Keying DEVICE by IDDISPOSITIVO requires each device to appear once on
                        // the map; the same device placed twice makes this assignment throw, and
                        // Load then returns null.
                        DataColumn[] keys = new DataColumn[1];
                        keys[0] = _ds.Tables[TABLE_DEVICES].Columns[DEVICE_IDDISPOSITIVO];
                        _ds.Tables[TABLE_DEVICES].PrimaryKey = keys;

                        // aggiorno i dati
                        _bReadOnly = bOnlyRead;
                        _sIDMap = sIDMap;
                        _sLingua = sLingua;
                    }
                    catch
                    {
                        // Any failure discards the set, so the caller gets null rather than a
                        // partly filled set.
                        if (_ds != null)
                        {
                            _ds.Clear();
                            _ds.Dispose();
                            _ds = null;
                        }
                    }
                    finally
                    {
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
                    // Without a connection nothing can be loaded, and the previous set is dropped
                    // too.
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
            // Same object as the _ds field, so later Save calls write whatever the caller changed
            // in it.
            return _ds;
        }
        /// <summary>
        /// salva i dati
        /// </summary>
        /// <returns>false se errore</returns>
        public bool Save()
        {
            bool bRet = true;
            if (!_bReadOnly)
            {
                try
                {
                    // A set without the MAP table means Load never filled it.
                    if (!_ds.Tables.Contains(TABLE_MAPS))
                    {
                        bRet = false;
                    }
                    else
                    {
                        WTTransaction tr = null;
                        int nErr = 0; bool bEnd = false;
                        // Snapshot of the whole DataSet taken once before the first attempt, so a
                        // retry starts from the pre-save state even if a rolled-back attempt
                        // already changed row states.
                        _daMaps.DataBackup_Backup(_ds);
                        // Up to 301 attempts (nErr 0 to 300); each of the first 300 failures waits
                        // about 2.01 seconds, so a save that keeps failing returns false after
                        // roughly ten minutes.
                        while ((!bEnd) && (nErr <= 300))
                        {
                            // apro una nuova connessione
                            WTConnection cLocal = new WTConnection(_conn.connectionString);
                            if (cLocal.State != ConnectionState.Open) cLocal.Open();
                            tr = cLocal.BeginTrans();
                            try
                            {
                                if (nErr > 0)
                                {
                                    // Only retries restore the snapshot; the first attempt uses
                                    // the DataSet as the caller left it.
                                    _daMaps.DataBackup_Restore(ref _ds);
                                }
                                if (_daDevices != null)
                                {
                                    // The adapters still point at Load's closed connection, so
                                    // each attempt binds both to the new connection and
                                    // transaction.
                                    _daDevices.SetConnection(cLocal);
                                    _daDevices.SetTransaction(tr);
                                }
                                if (_daMaps != null)
                                {
                                    _daMaps.SetConnection(cLocal);
                                    _daMaps.SetTransaction(tr);
                                }
                                // lanciamo i comandi di scrittura uno dopo l'ltro
                                if (_daMaps != null)
                                {
                                    // The map row is written before its devices, and both run in
                                    // one transaction so they commit or roll back together.
                                    _daMaps.update(_ds.Tables[TABLE_MAPS]);
                                }
                                if (_daDevices != null)
                                {
                                    _daDevices.update(_ds.Tables[TABLE_DEVICES]);
                                }

                                tr.Commit();
                                bEnd = true;
                            }
                            catch (SqlException)
                            {
                                if (tr != null) tr.Rollback();
                                if (nErr < 300)
                                {
                                    AutoResetEvent wait = new AutoResetEvent(false);
                                    // Two seconds and ten milliseconds between attempts.
                                    TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                    wait.WaitOne(span, false);
                                    wait.Close();
                                    ++nErr;
                                }
                                else
                                {
                                    ++nErr;
                                }
                            }
                            catch (DBConcurrencyException)
                            {
                                if (tr != null) tr.Rollback();
                                if (nErr < 300)
                                {
                                    AutoResetEvent wait = new AutoResetEvent(false);
                                    TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                    wait.WaitOne(span, false);
                                    wait.Close();
                                    ++nErr;
                                }
                                else
                                {
                                    ++nErr;
                                }
                            }

                            catch (Exception)
                            {
                                if (tr != null) tr.Rollback();
                                if (nErr < 300)
                                {
                                    AutoResetEvent wait = new AutoResetEvent(false);
                                    TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                    wait.WaitOne(span, false);
                                    wait.Close();
                                    ++nErr;
                                }
                                else
                                {
                                    ++nErr;
                                }
                            }
                            finally
                            {
                                if (tr != null)
                                {
                                    tr.Dispose();
                                    tr = null;
                                }
                                if (cLocal != null)
                                {
                                    if (cLocal.State == ConnectionState.Open) cLocal.Close();
                                    cLocal.Dispose();
                                    cLocal = null;
                                }
                            }
                        }
                        // The snapshot is released whether the save succeeded or gave up.
                        _daMaps.DataBackup_Reset();
                        bRet = bEnd;
                    }
                }
                catch
                {
                    bRet = false;
                }
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }
        public bool Undo()
        {
            bool bRet = true;

            return bRet;
        }
        /// <summary>
        /// Returns two tree DataSets for the loaded map: index 0 lists devices not placed on it and
        /// index 1 those placed on it. The list is empty when there is no connection or an
        /// exception escapes.
        /// </summary>
        public ArrayList Strumenti()
        {
            ArrayList alRet = new ArrayList();
            try
            {
                if (_conn != null)
                {
                    DataSet dsIn = new DataSet();
                    // AccediInfoStr swallows its own errors, so a returned set may be empty or
                    // lack relations.
                    this.AccediInfoStr(dsIn, true, _sLingua);
                    DataSet dsOut = new DataSet();
                    this.AccediInfoStr(dsOut, false, _sLingua);
                    alRet.Add(dsOut);
                    alRet.Add(dsIn);
                }
            }
            catch
            {
                alRet.Clear();
            }
            return alRet;
        }
        /// <summary>
        /// Removes placements inside the caller's transaction; a null transaction returns false at
        /// once, and commit or rollback stay with the caller.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null) return false;
            try
            {
                // AND binds tighter than OR: rows go if their TPC row no longer exists or their
                // TPC row belongs to the given device, on every map, not only the loaded one.
                string strSQL = "DELETE MAPS_DEVICES FROM MAPS_DEVICES " +
                    " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                    " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                    " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                WTCommand c = new WTCommand(strSQL, conn, t);
                c.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                c.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Same delete as the Guid overload, with the device ID sent as BigInt.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null) return false;
            try
            {
                string strSQL = "DELETE MAPS_DEVICES FROM MAPS_DEVICES " +
                    " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                    " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                    " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                WTCommand c = new WTCommand(strSQL, conn, t);
                c.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.BigInt, 8, idStr);
                c.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Repoints every placement, on every map, from TPC row idOld to idNew inside the caller's
        /// transaction; returns false on a null transaction or any error.
        /// </summary>
        public static bool SostituisciIDRowTPC(Guid idOld, Guid idNew, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null) return false;
            try
            {
                string strSQL = "UPDATE MAPS_DEVICES SET [TPC_ROW_ID] = @IDNEW WHERE [TPC_ROW_ID] = @IDOLD";
                WTCommand c = new WTCommand(strSQL, conn, t);
                c.AddParameter("@IDNEW", SqlDbType.UniqueIdentifier, 16, idNew);
                c.AddParameter("@IDOLD", SqlDbType.UniqueIdentifier, 16, idOld);
                c.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Runs the placement delete in its own transaction on a new connection built from
        /// connGlobal's connection string, using the same 301-attempt, 2.01-second retry scheme as
        /// Save.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection connGlobal)
        {
            bool bRet = true;
            try
            {
                WTTransaction tr = null;
                int nErr = 0; bool bEnd = false;
                while ((!bEnd) && (nErr <= 300))
                {
                    // apro una nuova connessione
                    WTConnection cLocal = new WTConnection(connGlobal.connectionString);
                    if (cLocal.State != ConnectionState.Open) cLocal.Open();
                    tr = cLocal.BeginTrans();
                    try
                    {
                        string strSQL = "DELETE MAPS_DEVICES FROM MAPS_DEVICES " +
                            " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                            " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                            " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                        WTCommand c = new WTCommand(strSQL, cLocal, tr);
                        c.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                        // Orphaned placements are removed along with the device's own, as in the
                        // transactional overload.
                        c.ExecuteNonQuery();
                        tr.Commit();
                        bEnd = true;
                    }
                    catch (SqlException)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }

                    catch (Exception)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }
                    finally
                    {
                        if (tr != null)
                        {
                            tr.Dispose();
                            tr = null;
                        }
                        if (cLocal != null)
                        {
                            if (cLocal.State == ConnectionState.Open) cLocal.Close();
                            cLocal.Dispose();
                            cLocal = null;
                        }
                    }
                }
                bRet = bEnd;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// BigInt variant of the self-contained delete; retry and return rules are identical.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection connGlobal)
        {
            bool bRet = true;
            try
            {
                WTTransaction tr = null;
                int nErr = 0; bool bEnd = false;
                while ((!bEnd) && (nErr <= 300))
                {
                    // apro una nuova connessione
                    WTConnection cLocal = new WTConnection(connGlobal.connectionString);
                    if (cLocal.State != ConnectionState.Open) cLocal.Open();
                    tr = cLocal.BeginTrans();
                    try
                    {
                        string strSQL = "DELETE MAPS_DEVICES FROM MAPS_DEVICES " +
                            " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                            " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                            " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                        WTCommand c = new WTCommand(strSQL, cLocal, tr);
                        c.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.BigInt, 8, idStr);
                        c.ExecuteNonQuery();
                        tr.Commit();
                        bEnd = true;
                    }
                    catch (SqlException)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }

                    catch (Exception)
                    {
                        if (tr != null) tr.Rollback();
                        if (nErr < 300)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            wait.WaitOne(span, false);
                            ++nErr;
                        }
                        else
                        {
                            ++nErr;
                        }
                    }
                    finally
                    {
                        if (tr != null)
                        {
                            tr.Dispose();
                            tr = null;
                        }
                        if (cLocal != null)
                        {
                            if (cLocal.State == ConnectionState.Open) cLocal.Close();
                            cLocal.Dispose();
                            cLocal = null;
                        }
                    }
                }
                bRet = bEnd;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Returns the number of placements on idmap using the caller's connection; any error
        /// yields 0, so 0 means either an empty map or a failed query.
        /// </summary>
        public static int ContaStrumenti(WTConnection conn, Guid idmap)
        {
            int nRet = 0;
            try
            {
                WTCommand c = new WTCommand(DEVICES_COUNT, conn);
                c.AddParameter("@IDMAP", SqlDbType.UniqueIdentifier, 16, idmap);
                // COUNT returns an int, which the cast relies on.
                nRet = (int)c.ExecuteScalar();
            }
            catch
            {
                nRet = 0;
            }
            return nRet;
        }
        public static bool Load(string sConn, ref string sID, ref DataSet ds, ref WTDataAdapter daHead, ref WTDataAdapter daRow, ref WTDataAdapter daDetail)
        {
            bool bRet = false;
            sID = String.Empty;
            WTConnection conn = null;
            try
            {
                bRet = true;
            }
            catch
            {
                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                    ds = null;
                }
                bRet = false;
            }

            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Fills ds with a three-level tree for the loaded map: NODO nodes, COM ports per node, STR
        /// devices per port. With bIN true it lists devices placed on the map; otherwise devices
        /// with a TPC row that are not on it.
        /// </summary>
        private void AccediInfoStr(DataSet ds, bool bIN, string idLingua)
        {
            // Old relations are dropped first so adding NP and PS below does not collide with
            // existing ones.
            if (ds.Relations.Count > 0) ds.Relations.Clear();
            WTConnection conn = null;
            try
            {
                conn = new WTConnection(_conn.connectionString);
                if (conn.State != ConnectionState.Open) conn.Open();
                string strSQL;
                if (!bIN)
                {
                    // The outer join keeps only devices absent from the map (MAP.IDDISPOSITIVO IS
                    // NULL). With a map set, devices are further limited to the node whose IDNODO
                    // equals the map ID; with no map, only a fixed node ID is excluded.
                    strSQL = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON " +
                    " DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN TPC_ROW ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                    " = TPC_ROW.IDDISPOSITIVO LEFT OUTER JOIN (SELECT TPC_ROW_1.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN " +
                    " TPC_ROW AS TPC_ROW_1 ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) " +
                    " AS MAP ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO WHERE (MAP.IDDISPOSITIVO IS NULL) " +
                    " AND (DISPOSITIVI_CORRENTI.IDNODO " + ((_sIDMap == Guid.Empty) ? " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") GROUP BY dbo.NODI.NOME, " +
                    " dbo.DISPOSITIVI_CORRENTI.IDNODO";
                }
                else
                {
                    // Inner join with the map's placements, so only nodes having at least one
                    // placed device appear; no node filter applies here.
                    strSQL = " SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON " +
                   " DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN (SELECT TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES " +
                   " INNER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP " +
                   " ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }
                // The same map ID serves both as the placement filter and, in the out queries, as
                // the node filter.
                WTDataAdapter da = new WTDataAdapter(strSQL, conn);
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, _sIDMap);
                da.Fill(ds, TABLE_NODO);
                if (!bIN)
                {
                    // Ports are grouped per node with the same in or out rule as the nodes, so
                    // every port's node is also in NODO.
                    strSQL = "SELECT DISPOSITIVI_CORRENTI.PORTA, dbo.DISPOSITIVI_CORRENTI.IDNODO " +
                    " FROM DISPOSITIVI_CORRENTI INNER JOIN TPC_ROW ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO " +
                    " LEFT OUTER JOIN (SELECT TPC_ROW_1.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW AS TPC_ROW_1 ON " +
                    " MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON " +
                    " DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO WHERE (MAP.IDDISPOSITIVO IS NULL) AND " +
                    " (DISPOSITIVI_CORRENTI.IDNODO " + ((_sIDMap == Guid.Empty) ? " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") " +
                    " GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA";
                }
                else
                {
                    strSQL = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO FROM DISPOSITIVI_CORRENTI INNER JOIN " +
                    " (SELECT TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID " +
                    " = TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                    " = MAP.IDDISPOSITIVO GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA";
                }
                da = new WTDataAdapter(strSQL, conn);
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, _sIDMap);
                da.Fill(ds, TABLE_COM);
                if (!bIN)
                {
                    // The out list takes the lowest TPC row ID per device as its representative
                    // row.
                    strSQL = "SELECT TPC_ROW.IDDISPOSITIVO, MIN(TPC_ROW.TPC_ROW_ID) AS TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI FROM DISPOSITIVI_CORRENTI INNER JOIN " +
                    " TPC_ROW ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO LEFT OUTER JOIN (SELECT TPC_ROW_1.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW AS TPC_ROW_1 ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO WHERE (MAP.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO " + ((_sIDMap == Guid.Empty) ? " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") GROUP BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, " +
                    " DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI";
                }
                else
                {
                    strSQL = "SELECT MAP.IDDISPOSITIVO, MAP.TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI FROM DISPOSITIVI_CORRENTI INNER JOIN " +
                    " (SELECT TPC_ROW.TPC_ROW_ID, TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO GROUP BY MAP.IDDISPOSITIVO,MAP.TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI";
                }
                da = new WTDataAdapter(strSQL, conn);
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, _sIDMap);
                da.Fill(ds, TABLE_STR);
                DataColumn[] keys = new DataColumn[1];
                // NODO rows are keyed by IDNODO, COM rows by (IDNODO, PORTA), and STR rows by
                // IDDISPOSITIVO; STR takes the lowest of a device's TPC rows, so a device on two
                // TPCs is listed once. A device still listed twice makes its key assignment throw.
                // That leaves the set without relations, and the error is swallowed.
                keys[0] = ds.Tables[TABLE_NODO].Columns["IDNODO"];
                ds.Tables[TABLE_NODO].PrimaryKey = keys;
                DataColumn[] keyscom = new DataColumn[2];
                keyscom[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                keyscom[1] = ds.Tables[TABLE_COM].Columns["PORTA"];
                ds.Tables[TABLE_COM].PrimaryKey = keyscom;
                DataColumn[] keystr = new DataColumn[1];
                keystr[0] = ds.Tables[TABLE_STR].Columns[DEVICE_IDDISPOSITIVO];
                ds.Tables[TABLE_STR].PrimaryKey = keystr;

                // NP links each node to its ports and PS each port to its devices; adding them
                // checks that every child has a parent, so any mismatch between the three queries
                // throws and leaves the tree without relations.
                ds.Relations.Add("NP", ds.Tables[TABLE_NODO].Columns["IDNODO"], ds.Tables[TABLE_COM].Columns["IDNODO"]);
                DataColumn[] keyscom1 = new DataColumn[2];
                DataColumn[] keysstr = new DataColumn[2];
                keyscom1[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                keyscom1[1] = ds.Tables[TABLE_COM].Columns["PORTA"];
                keysstr[0] = ds.Tables[TABLE_STR].Columns["IDNODO"];
                keysstr[1] = ds.Tables[TABLE_STR].Columns["PORTA"];
                ds.Relations.Add("PS", keyscom1, keysstr);
            }
            catch
            {

            }
            finally
            {
                // The connection is closed even when building the tree failed.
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
