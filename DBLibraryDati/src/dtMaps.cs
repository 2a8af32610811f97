/*
 * Loads one map and its placed devices into a single reusable DataSet and writes position changes
 * back from it. Static helpers remove or re-link placements and count them. Load fills the MAP,
 * DEVICE and MISURE_TPC tables. In write mode it also attaches insert, update and delete commands
 * to the adapters, and Save later sends the pending row changes from that same DataSet in one
 * retried transaction. The map id and language kept by the last successful Load drive Strumenti,
 * which builds two more DataSets of nodes, ports and devices: those not yet placed on the map and
 * those already on it. Load must therefore run before Save or Strumenti can give useful results.
 */
namespace DBLibrary.Dati
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading;
    using DBLibrary.Connessione;

    /// <summary>
    /// Each instance holds one map at a time. Load replaces whatever the instance held before, and
    /// the adapters it creates are kept for Save.
    /// </summary>
    public class dtMaps
    {
        private const string MAP_SEL_ALL = "SELECT * FROM MAPS ";
        private const string MAP_SEL_SINGLE = "SELECT * FROM MAPS WHERE (IDMAP=@IDMAP)";
        /// <summary>
        /// Map commands read IDMAP and MAPIMAGE from the row being saved, bound through the
        /// source-column names declared below.
        /// </summary>
        private const string MAP_INS = "INSERT INTO MAPS (IDMAP, MAPIMAGE) VALUES (@IDMAP, @MAPIMAGE)";
        private const string MAP_DEL = "DELETE FROM MAPS WHERE (IDMAP=@IDMAP)";
        private const string MAP_UP = "UPDATE MAPS SET MAPIMAGE=@MAPIMAGE WHERE (IDMAP=@IDMAP)";

        /// <summary>
        /// Returns one row per placement on the given map, joined to its TPC row, current device
        /// and node. DispPath is the node name, then the NODI_INDIRIZZIIP name when the device port
        /// matches an id there or the raw port value otherwise, then the address number, joined by
        /// single backslashes (the C# escape yields one backslash in SQL). Rows are sorted by that
        /// path.
        /// </summary>
        private const string DEVICES_SEL = "SELECT MAPS_DEVICES.IDMAPDEVICE, MAPS_DEVICES.IDMAP, MAPS_DEVICES.TPC_ROW_ID, TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.DESCRI, NODI.NOME + '\\' + CASE WHEN NODI_INDIRIZZIIP.NOME IS NULL THEN DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS VarChar(20)) AS DispPath, MAPS_DEVICES.TOP_LOCATION, MAPS_DEVICES.LEFT_LOCATION " +
                                            "FROM TPC_ROW INNER JOIN DISPOSITIVI_CORRENTI ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN MAPS_DEVICES ON TPC_ROW.TPC_ROW_ID = MAPS_DEVICES.TPC_ROW_ID " +
                                            "LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID " +
                                            "WHERE (MAPS_DEVICES.IDMAP = @IDMAP) ORDER BY DispPath";
        /// <summary>
        /// Inserts set every placement column, while the update statement below changes only the
        /// two coordinates, so Save can never move a placement to another map or TPC row.
        /// </summary>
        private const string DEVICES_INS = "INSERT INTO MAPS_DEVICES (IDMAPDEVICE,IDMAP,TPC_ROW_ID, TOP_LOCATION,LEFT_LOCATION) VALUES (@IDMAPDEVICE,@IDMAP,@TPC_ROW_ID,@TOP_LOCATION,@LEFT_LOCATION)";
        private const string DEVICES_DEL = "DELETE FROM MAPS_DEVICES WHERE (IDMAPDEVICE=@IDMAPDEVICE)";
        private const string DEVICES_UP = "UPDATE MAPS_DEVICES SET TOP_LOCATION=@TOP_LOCATION, LEFT_LOCATION=@LEFT_LOCATION WHERE (IDMAPDEVICE=@IDMAPDEVICE)";
        /// <summary>
        /// The NOLOCK hint lets the count read without waiting on locks held by a concurrent save,
        /// so it may include rows from a transaction not yet committed.
        /// </summary>
        private const string DEVICES_COUNT = "SELECT COUNT(IDMAPDEVICE) AS NR_ELEMENT FROM MAPS_DEVICES(NOLOCK) WHERE (IDMAP=@IDMAP) ";

        /// <summary>
        /// Loads every visible measurement (MIS_VISIBLE=1) of every TPC row, with its description
        /// in the requested language, its unit and its decimals. No map filter applies, so
        /// MISURE_TPC also holds measurements of rows that are not on the loaded map.
        /// </summary>
        private const string DETAIL_SEL_FORTPC = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI, " +
                                                 " DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI " +
                                                 "FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON " +
                                                 "DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON " +
                                                 "TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID " +
                                                 "WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW_DETAILS.MIS_VISIBLE=1))";

        /// <summary>
        /// These column names are used both as source columns for command parameters and to reach
        /// columns in the loaded tables, so they must match the names the select statements return.
        /// </summary>
        public const string MAP_ID = "IDMAP";
        public const string MAP_IMAGE = "MAPIMAGE";

        public const string DEVICE_IDMAPDEVICE = "IDMAPDEVICE";
        /// <summary>
        /// DEVICE_IDMAP has the same text as MAP_ID, so either one binds the IDMAP column.
        /// </summary>
        public const string DEVICE_IDMAP = "IDMAP";
        public const string DEVICE_TPC_ROW_ID = "TPC_ROW_ID";
        public const string DEVICE_TOP_LOCATION = "TOP_LOCATION";
        public const string DEVICE_LEFT_LOCATION = "LEFT_LOCATION";
        public const string DEVICE_IDDISPOSITIVO = "IDDISPOSITIVO";
        public const string DEVICE_DESCRI = "DESCRI";
        public const string DEVICE_PATH = "DispPath";

        /// <summary>
        /// These are names of tables inside the DataSet, not database tables. MAP, DEVICE and
        /// MISURE_TPC are filled by Load.
        /// </summary>
        public const string TABLE_MAPS = "MAP";
        public const string TABLE_DEVICES = "DEVICE";
        public const string TABLE_MISURE_TPC = "MISURE_TPC";

        /// <summary>
        /// These tables are built by AccediInfoStr for Strumenti: nodes, node ports and devices,
        /// linked by data relations.
        /// </summary>
        public const string TABLE_NODO = "NODO";
        public const string TABLE_COM = "COM";
        public const string TABLE_STR = "STR";
        public const string TABLE_MIS = "MIS";

        /// <summary>
        /// Only its connection string is used. Every operation opens its own WTConnection from it
        /// and closes that connection before returning.
        /// </summary>
        DBConnection _conn;

        /// <summary>
        /// Adapters created by the last Load. In write mode they also carry the commands Save runs.
        /// They stay null until a Load has reached them.
        /// </summary>
        WTDataAdapter _daMaps;
        WTDataAdapter _daDevices;
        WTDataAdapter _daDetail;
        /// <summary>
        /// Shared DataSet returned by Load and written by Save. Callers edit this same instance, so
        /// their edits are what Save sends. A failed Load disposes it and sets it to null.
        /// </summary>
        DataSet _ds = new DataSet();
        Guid _sIDMap = Guid.Empty;
        /// <summary>
        /// Starts true and is cleared only by a write-mode Load that got through every fill. Save
        /// therefore refuses to write after a failed or read-only Load.
        /// </summary>
        bool _bReadOnly = true;

        public static Guid IDMAP_NET = Guid.Empty;

        /// <summary>
        /// Language code for the measurement query and for Strumenti. Only a successful Load
        /// replaces it.
        /// </summary>
        string _sLingua = "IT";

        #region Costruttore
        /// <summary>
        /// Stores the connection holder without opening anything. With a null holder, Load returns
        /// null and Strumenti returns an empty list.
        /// </summary>
        public dtMaps(DBConnection conn)
        {
            _conn = conn;
        }
        #endregion

        #region Metodi

        #region Load
        /// <summary>
        /// Fills the shared DataSet for one map and returns it, or returns null on any failure.
        /// Every exception is caught and ends with the DataSet cleared and disposed. bOnlyRead
        /// decides whether the adapters get write commands, and sLingua selects the measurement
        /// descriptions.
        /// </summary>
        public DataSet Load(Guid sIDMap,bool bOnlyRead,string sLingua)
        {
            Guid sIDMapPrev = _sIDMap;
            _sIDMap = sIDMap;
            // Forced to true until the whole load succeeds, so an exception partway through leaves
            // the instance read-only and Save returns false.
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
                            conn.Open();

                        // A DataSet kept from an earlier load is emptied rather than replaced, so
                        // callers holding the reference see the new rows. Its relations and rows
                        // are removed, while the table schemas stay and are refilled.
                        if (_ds == null)
                            _ds = new DataSet();
                        else
                        {
                            _ds.Relations.Clear();
                            _ds.Clear();
                        }

                        // Each select binds its map id or language now, and the adapters are kept
                        // so Save can reuse them after the connection closes.
                        string sSel = dtMaps.MAP_SEL_SINGLE;
                        _daMaps = new WTDataAdapter(sSel, conn);
                        _daMaps.AddSelectParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, sIDMap);

                        sSel = dtMaps.DEVICES_SEL;
                        _daDevices = new WTDataAdapter(sSel, conn);
                        _daDevices.AddSelectParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, sIDMap);

                        sSel = dtMaps.DETAIL_SEL_FORTPC;
                        _daDetail = new WTDataAdapter(sSel, conn);
                        _daDetail.AddSelectParameter("IDLingua", SqlDbType.VarChar, sLingua);

                        string sIns, sUp, sDel;
                        // Write commands are attached only in write mode. A read-only load also
                        // leaves _bReadOnly set, so Save never reaches adapters without commands.
                        if (!bOnlyRead)
                        {
                            sIns = dtMaps.MAP_INS;
                            WTCommand cmd = new WTCommand(sIns, conn);
                            // Each parameter names a source column, so the adapter takes the value
                            // from the row being saved rather than from a fixed value.
                            cmd.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.MAP_ID);
                            cmd.AddParameter("@MAPIMAGE", System.Data.SqlDbType.VarBinary, 0, dtMaps.MAP_IMAGE);
                            _daMaps.SetInsertCommand(cmd);

                            sUp = dtMaps.MAP_UP;
                            cmd = new WTCommand(sUp, conn);
                            cmd.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.MAP_ID);
                            cmd.AddParameter("@MAPIMAGE", System.Data.SqlDbType.VarBinary, 0, dtMaps.MAP_IMAGE);
                            _daMaps.SetUpdateCommand(cmd);

                            sDel = dtMaps.MAP_DEL;
                            cmd = new WTCommand(sDel, conn);
                            cmd.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.MAP_ID);
                            _daMaps.SetDeleteCommand(cmd);

                            // The device insert takes IDMAPDEVICE, IDMAP and TPC_ROW_ID from the
                            // DEVICE row itself, so a caller adding a placement must fill all
                            // three, plus both coordinates, in the new row.
                            sIns = dtMaps.DEVICES_INS;
                            cmd = new WTCommand(sIns, conn);
                            cmd.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.DEVICE_IDMAPDEVICE);
                            cmd.AddParameter("@IDMAP", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.MAP_ID);
                            cmd.AddParameter("@TPC_ROW_ID", System.Data.SqlDbType.UniqueIdentifier, 16, DEVICE_TPC_ROW_ID);
                            cmd.AddParameter("@TOP_LOCATION",System.Data.SqlDbType.BigInt,8, dtMaps.DEVICE_TOP_LOCATION);
                            cmd.AddParameter("@LEFT_LOCATION",System.Data.SqlDbType.BigInt,8, dtMaps.DEVICE_LEFT_LOCATION);
                            _daDevices.SetInsertCommand(cmd);

                            sUp = dtMaps.DEVICES_UP;
                            cmd = new WTCommand(sUp, conn);
                            // Updates locate the placement by IDMAPDEVICE alone and rewrite only
                            // its position.
                            cmd.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.DEVICE_IDMAPDEVICE);
                            cmd.AddParameter("@TOP_LOCATION", System.Data.SqlDbType.BigInt, 8, dtMaps.DEVICE_TOP_LOCATION);
                            cmd.AddParameter("@LEFT_LOCATION", System.Data.SqlDbType.BigInt, 8, dtMaps.DEVICE_LEFT_LOCATION);
                            _daDevices.SetUpdateCommand(cmd);

                            sDel = dtMaps.DEVICES_DEL;
                            cmd = new WTCommand(sDel, conn);
                            cmd.AddParameter("@IDMAPDEVICE", System.Data.SqlDbType.UniqueIdentifier, 16, dtMaps.DEVICE_IDMAPDEVICE);
                            _daDevices.SetDeleteCommand(cmd);
                        }

                        // Each Fill creates its table on the first load and refills the emptied
                        // table on later loads.
                        _daMaps.Fill(_ds, dtMaps.TABLE_MAPS);
                        _daDevices.Fill(_ds, dtMaps.TABLE_DEVICES);
                        _daDetail.Fill(_ds, dtMaps.TABLE_MISURE_TPC);

                        DataColumn[] dcKey;

                        // The DEVICE table is keyed on IDDISPOSITIVO, not on IDMAPDEVICE, so
                        // callers can find a placement by device. If the map holds two placements
                        // of the same device, setting the key throws and the catch below discards
                        // the whole DataSet.
                        dcKey = new DataColumn[] { _ds.Tables[dtMaps.TABLE_DEVICES].Columns[dtMaps.DEVICE_IDDISPOSITIVO] };
                        _ds.Tables[dtMaps.TABLE_DEVICES].PrimaryKey = dcKey;

                        // The mode and language are recorded only now, after every fill and the
                        // key have succeeded.
                        _bReadOnly = bOnlyRead;
                        _sIDMap = sIDMap;
                        _sLingua = sLingua;
                    }
                    catch
                    {
                        // Any failure while loading leaves no partial data behind: the DataSet is
                        // disposed, and null is returned.
                        _sIDMap = sIDMapPrev;
                        if(_ds!=null)
                        {
                            _ds.Clear();_ds.Dispose(); _ds=null;
                        }
                    }
                    finally
                    {
                        // The connection is closed even on success. The adapters still refer to
                        // it, so Save hands them a fresh one before writing.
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
                    // Without a connection holder there is nothing to load, so the method returns
                    // null.
                    if (_ds != null)
                    {
                        _ds.Clear(); _ds.Dispose(); _ds = null;
                    }
                }
            }
            catch
            {
                if (_ds != null)
                {
                    _ds.Clear(); _ds.Dispose(); _ds = null;
                }
            }
            return _ds;
        }
        #endregion
        #region Save
        /// <summary>
        /// Writes the pending changes of the MAP and DEVICE tables in one transaction and returns
        /// true only when that transaction commits. It returns false at once when the instance is
        /// read-only or the DataSet has no MAP table. It also returns false, without retrying, when
        /// opening the connection or starting the transaction throws, because those steps run
        /// outside the retried block.
        /// </summary>
        public bool Save()
        {
            bool bRet = true;
            if (!_bReadOnly)
            {
                try
                {
                    if (_ds.Tables.Contains(dtMaps.TABLE_MAPS))
                    {
                        WTTransaction t = null;
                        int iCount = 0;
                        bool bUploaded = false;
                        // A copy of the DataSet is taken before any attempt. An adapter that marks
                        // rows as unchanged while writing them, as the ADO.NET DataAdapter does by
                        // default, would otherwise lose those changes after a rolled-back attempt.
                        _daMaps.DataBackup_Backup(_ds);
                        // The loop runs for iCount 0 through 300, so at most 301 attempts. Each of
                        // the first 300 failures waits about 2.01 seconds, so an unbroken run of
                        // failures takes over ten minutes before false comes back.
                        while ((!bUploaded) && (iCount <= 300))
                        {
                            // Each attempt uses a new connection and transaction, so a deadlocked
                            // or broken connection is never reused.
                            WTConnection conn = new WTConnection(_conn.connectionString);
                            if (conn.State != ConnectionState.Open)
                                conn.Open();
                            t = conn.BeginTrans();
                            try
                            {
                                // Only retries restore the copy. On the first attempt the DataSet
                                // still holds every pending change.
                                if (iCount > 0)
                                {
                                    _daMaps.DataBackup_Restore(ref _ds);
                                }
                                // Both adapters are pointed at this attempt's connection and
                                // transaction so that their commands take part in it. The
                                // connection used by Load is already closed.
                                if (_daDevices != null)
                                {
                                    _daDevices.SetConnection(conn);
                                    _daDevices.SetTransaction(t);
                                }
                                if (_daMaps != null)
                                {
                                    _daMaps.SetConnection(conn);
                                    _daMaps.SetTransaction(t);
                                }

                                // MAP is written before DEVICE, so a new map row is in place
                                // before placement rows carrying its IDMAP are inserted. The
                                // commit then covers both tables or neither.
                                if (_daMaps != null)
                                {
                                    _daMaps.update(_ds.Tables[dtMaps.TABLE_MAPS]);
                                }
                                if (_daDevices != null)
                                {
                                    _daDevices.update(_ds.Tables[dtMaps.TABLE_DEVICES]);
                                }
                                // bUploaded is set only after Commit returns, so a commit that
                                // throws counts as a failed attempt and is retried.
                                t.Commit();
                                bUploaded = true;
                            }
                            catch (System.Data.SqlClient.SqlException)
                            {
                                // All three branches behave the same way: roll back, wait unless
                                // this was the last allowed attempt, and count the attempt. They
                                // differ only in the exception type they catch.
                                if (t != null)
                                {
                                    t.Rollback();
                                }
                                //se andata in DeadLock riprovo
                                if (iCount < 300)
                                {
                                    // The event is never signalled, so WaitOne just blocks for the
                                    // full 2 s 10 ms before the next attempt.
                                    AutoResetEvent ev = new AutoResetEvent(false);
                                    TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                    ev.WaitOne(ts, false);
                                    ev.Close();
                                    iCount++;
                                }
                                else
                                {
                                    // The last allowed failure skips the wait and raises iCount to
                                    // 301, which ends the loop with bUploaded still false.
                                    iCount++;
                                }
                            }
                            catch (System.Data.DBConcurrencyException)
                            {
                                if (t != null)
                                {
                                    t.Rollback();
                                }
                                //se andata in Concurrency Error riprovo
                                if (iCount < 300)
                                {
                                    AutoResetEvent ev = new AutoResetEvent(false);
                                    TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                    ev.WaitOne(ts, false);
                                    ev.Close();
                                    iCount++;
                                }
                                else
                                {
                                    iCount++;
                                }

                            }
                            catch (Exception)
                            {
                                if (t != null)
                                {
                                    t.Rollback();
                                }
                                // Exceptions of every other type are retried the same way as SQL
                                // and concurrency errors.
                                if (iCount < 300)
                                {
                                    AutoResetEvent ev = new AutoResetEvent(false);
                                    TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                                    ev.WaitOne(ts, false);
                                    ev.Close();
                                    iCount++;
                                }
                                else
                                {
                                    iCount++;
                                }
                            }
                            finally
                            {
                                // The transaction and connection are released after every attempt,
                                // whether it succeeded or not.
                                t.Dispose();
                                t = null;
                                if (conn.State == ConnectionState.Open)
                                    conn.Close();
                                conn.Dispose();
                                conn = null;
                            }
                        }
                        // The copy is dropped whether or not the save succeeded.
                        _daMaps.DataBackup_Reset();
                        bRet = bUploaded;
                    }
                    else
                    {
                        bRet = false;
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
        #endregion

        #region Undo functions
        public bool Undo()
        {
            bool bRet = true;

            return bRet;
        }
        #endregion

        /// <summary>
        /// Returns two DataSets for the map id of the last Load. Index 0 holds the nodes, ports and
        /// devices that have a TPC row but are not yet on the map, and index 1 holds those already
        /// placed; callers rely on that order. AccediInfoStr swallows its own errors, so a DataSet
        /// in the list may be only partly filled.
        /// </summary>
        public ArrayList Strumenti()
        {
            ArrayList al = new ArrayList();
            try
            {
                if (_conn != null)
                {
                    DataSet dsIN = new DataSet();
                    // Both sets use the same map id and language, taken from the last Load.
                    this.AccediInfoStr(dsIN, true, this._sLingua);
                    DataSet dsOUT = new DataSet();
                    this.AccediInfoStr(dsOUT, false, this._sLingua);
                    al.Add(dsOUT);
                    al.Add(dsIN);
                }
            }
            catch
            {
                al.Clear();
            }
            return al;
        }

        /// <summary>
        /// Inside the caller's transaction, deletes every placement of the device on every map,
        /// together with every placement whose TPC row no longer exists. Because AND binds tighter
        /// than OR in the filter, those orphan rows are deleted whatever device id is given.
        /// Nothing is committed or rolled back here, and the method returns false when no
        /// transaction is given or when the statement throws.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null)
            {
                return false;
            }
            try
            {
                string sSql = "DELETE MAPS_DEVICES " +
                              "FROM MAPS_DEVICES " +
                              " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                              " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                              " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                WTCommand cmd = new WTCommand(sSql, conn, t);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                cmd.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Runs the same delete as the Guid overload for callers whose device id is a bigint,
        /// sending the parameter as BigInt.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null)
            {
                return false;
            }
            try
            {
                string sSql = "DELETE MAPS_DEVICES " +
                              "FROM MAPS_DEVICES " +
                              " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                              " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                              " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                WTCommand cmd = new WTCommand(sSql, conn, t);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, idStr);
                cmd.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Re-points every placement, on all maps, from idOld to idNew within the caller's
        /// transaction, keeping the placement ids and positions. When no rows match, the method
        /// still reports success. Nothing is committed here, and a missing transaction gives false
        /// without running the update.
        /// </summary>
        public static bool SostituisciIDRowTPC(Guid idOld, Guid idNew, WTConnection conn, WTTransaction t)
        {
            bool bRet = true;
            if (t == null)
            {
                return false;
            }
            try
            {
                string sSql = "UPDATE MAPS_DEVICES SET [TPC_ROW_ID] = @IDNEW WHERE [TPC_ROW_ID] = @IDOLD";
                WTCommand cmd = new WTCommand(sSql, conn, t);
                cmd.AddParameter("@IDNEW", SqlDbType.UniqueIdentifier, 16, idNew);
                cmd.AddParameter("@IDOLD", SqlDbType.UniqueIdentifier, 16, idOld);
                cmd.ExecuteNonQuery();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Runs the same delete as the transactional overload, but commits it on its own
        /// connection, built from connGlobal's connection string alone. Like Save, it makes up to
        /// 301 attempts about 2.01 seconds apart and returns whether a commit happened.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection connGlobal)
        {
            bool bRet = true;
            try
            {
                WTTransaction t = null;
                int iCount = 0;
                bool bUploaded = false;
                while ((!bUploaded) && (iCount <= 300))
                {
                    // A failure opening the connection or starting the transaction is not retried:
                    // it reaches the outer catch, and the method returns false.
                    WTConnection conn = new WTConnection(connGlobal.connectionString);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    t = conn.BeginTrans();
                    try
                    {
                        string sSql = "DELETE MAPS_DEVICES " +
                              "FROM MAPS_DEVICES " +
                              " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                              " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                              " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                        WTCommand cmd = new WTCommand(sSql, conn, t);
                        cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                        cmd.ExecuteNonQuery();

                        // The commit sits inside the retried block, so a failing commit also leads
                        // to another attempt.
                        t.Commit();
                        bUploaded = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        //se andata in DeadLock riprovo
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        //se andata in Concurrency Error riprovo
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }

                    }
                    catch (Exception)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    finally
                    {
                        t.Dispose();
                        t = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                bRet = bUploaded;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Does the same as the Guid overload with retries; only the parameter type, BigInt,
        /// differs.
        /// </summary>
        public static bool EliminaStrumento(long idStr, WTConnection connGlobal)
        {
            bool bRet = true;
            try
            {
                WTTransaction t = null;
                int iCount = 0;
                bool bUploaded = false;
                // The loop bounds match Save: attempts run with iCount from 0 to 300.
                while ((!bUploaded) && (iCount <= 300))
                {
                    WTConnection conn = new WTConnection(connGlobal.connectionString);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    t = conn.BeginTrans();
                    try
                    {
                        string sSql = "DELETE MAPS_DEVICES " +
                              "FROM MAPS_DEVICES " +
                              " LEFT OUTER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                              " WHERE (TPC_ROW.TPC_ROW_ID IS NULL) OR " +
                              " (NOT (TPC_ROW.TPC_ROW_ID IS NULL)) AND (TPC_ROW.IDDISPOSITIVO = @IDDISPOSITIVO)";
                        WTCommand cmd = new WTCommand(sSql, conn, t);
                        cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.BigInt, 8, idStr);
                        cmd.ExecuteNonQuery();

                        t.Commit();
                        bUploaded = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        //se andata in DeadLock riprovo
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        //se andata in Concurrency Error riprovo
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }

                    }
                    catch (Exception)
                    {
                        if (t != null)
                        {
                            t.Rollback();
                        }
                        if (iCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ts, false);
                            ev.Close();
                            iCount++;
                        }
                        else
                        {
                            iCount++;
                        }
                    }
                    finally
                    {
                        t.Dispose();
                        t = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                bRet = bUploaded;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Counts the placements on one map using the caller's connection as given, without opening
        /// or closing it. A map with no placements gives 0, and so does any error, so a 0 alone
        /// does not tell the two apart.
        /// </summary>
        public static int ContaStrumenti(WTConnection conn, Guid idmap)
        {
            int iRet = 0;
            try
            {
                WTCommand cmd = new WTCommand(dtMaps.DEVICES_COUNT, conn);
                cmd.AddParameter("@IDMAP", SqlDbType.UniqueIdentifier, 16, idmap);
                // COUNT returns int in SQL Server, which is the type the unboxing cast expects.
                iRet = (int)cmd.ExecuteScalar();
            }
            catch
            {
                iRet = 0;
            }
            return iRet;

        }
        public static bool Load(string sConn, ref string sID, ref DataSet ds, ref WTDataAdapter daHead, ref WTDataAdapter daRow, ref WTDataAdapter daDetail)
        {
            bool bRet = false;
            sID = string.Empty;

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
        #region _AccediInfoStr
        /// <summary>
        /// Fills ds with three related tables for the map in _sIDMap. NODO has one row per node
        /// name and id. COM has one row per node and port, with NOME_PORTA taken from
        /// NODI_INDIRIZZIIP when the port matches an id there, or the port itself otherwise. STR
        /// has one row per device. With bIN true the rows come from devices placed on the map, and
        /// with bIN false from devices that have a TPC row but no placement on it.
        /// </summary>
        private void AccediInfoStr(DataSet ds, bool bIN, string idLingua)
        {

            // Relations are dropped first so that a DataSet already filled can get NP and PS again
            // without a duplicate-name error.
            if (ds.Relations.Count > 0)
            {
                ds.Relations.Clear();
            }

            PeltaDex.WTConnection conn = null;
            try
            {
                conn = new WTConnection(_conn.connectionString);
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                string sSql = string.Empty;

                // The not-placed queries left-join the device ids already on the map and keep only
                // rows without a match. GROUP BY collapses the duplicates produced by devices with
                // several TPC rows.
                if (bIN == false)
                {
                    // When _sIDMap is Guid.Empty, the node filter compares against a fixed GUID
                    // literal instead of @ID. Otherwise only devices whose IDNODO equals the map
                    // id are listed.
                    sSql = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO " +
                            "FROM DISPOSITIVI_CORRENTI " +
                            "INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN " +
                            "TPC_ROW ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO LEFT OUTER JOIN " +
                            "(SELECT TPC_ROW_1.IDDISPOSITIVO " +
                            "FROM MAPS_DEVICES INNER JOIN TPC_ROW as TPC_ROW_1 ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID " +
                            "WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO " +
                            "WHERE (MAP.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO " + (this._sIDMap == Guid.Empty ? 
                            " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") " +
                            "GROUP BY dbo.NODI.NOME, dbo.DISPOSITIVI_CORRENTI.IDNODO";
                }
                else
                {
                    // The placed query inner-joins the device ids on the map, so only placed
                    // devices appear, from any node; no node filter applies.
                    sSql = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO " +
                            "FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN " +
                            "(SELECT TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID " +
                            "= TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                            "= MAP.IDDISPOSITIVO " +
                            "GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }
                WTDataAdapter cmd = new WTDataAdapter(sSql, conn);
                cmd.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, this._sIDMap);
                // The tables must exist before the keys and relations set at the end, which look
                // them up by name.
                cmd.Fill(ds, dtMaps.TABLE_NODO);

                if (bIN == false)
                {
                    // As with nodes, ports are limited to devices not on the map and, unless the
                    // map id is empty, to the node sharing the map id.
                    sSql = "SELECT DISPOSITIVI_CORRENTI.PORTA, dbo.DISPOSITIVI_CORRENTI.IDNODO, CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN " +
                            "DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END AS NOME_PORTA " +
                            "FROM DISPOSITIVI_CORRENTI INNER JOIN TPC_ROW ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO " +
                            "LEFT OUTER JOIN " +
                            "(SELECT TPC_ROW_1.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW AS TPC_ROW_1 ON " +
                            "MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON " +
                            "DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO LEFT OUTER JOIN NODI_INDIRIZZIIP ON " +
                            "DISPOSITIVI_CORRENTI.PORTA = dbo.NODI_INDIRIZZIIP.ID " +
                            "WHERE (MAP.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO " + 
                            (this._sIDMap == Guid.Empty ? " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") " +
                            "GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";
                }
                else
                {
                    sSql = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, CASE WHEN NODI_INDIRIZZIIP.ID IS NULL THEN " +
                            "DISPOSITIVI_CORRENTI.PORTA ELSE NODI_INDIRIZZIIP.NOME END AS NOME_PORTA " +
                            "FROM DISPOSITIVI_CORRENTI INNER JOIN " +
                            "(SELECT TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = " +
                            "TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) AS MAP ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = " +
                            "MAP.IDDISPOSITIVO LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = " +
                            "dbo.NODI_INDIRIZZIIP.ID " +
                            "GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, NODI_INDIRIZZIIP.NOME, NODI_INDIRIZZIIP.ID";
                }
                cmd = new WTDataAdapter(sSql, conn);
                cmd.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, this._sIDMap);
                cmd.Fill(ds, TABLE_COM);

                if (bIN == false)
                {
                    // Device rows carry IDNODO and PORTA so that the PS relation can place them
                    // under their port. TPC_ROW_ID, the lowest of the device's TPC rows, keeps a
                    // device with several TPC rows to one row and is the row a new placement
                    // would reference.
                    sSql = "SELECT TPC_ROW.IDDISPOSITIVO, MIN(TPC_ROW.TPC_ROW_ID) AS TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, " +
                           "DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI FROM DISPOSITIVI_CORRENTI INNER " +
                           "JOIN TPC_ROW ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = " +
                           "TPC_ROW.IDDISPOSITIVO LEFT OUTER JOIN (SELECT TPC_ROW_1.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN " +
                           "TPC_ROW AS TPC_ROW_1 ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW_1.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP " +
                           "= @ID)) AS MAP ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO WHERE " +
                           "(MAP.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO " + 
                           (this._sIDMap == Guid.Empty ? " <> '00000000-0000-0000-0000-000000000000'" : " = @ID") + ") " +
                           "GROUP BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, " +
                           "DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI";
                }
                else
                {
                    // For placed devices, IDDISPOSITIVO and TPC_ROW_ID come from the placement's
                    // own TPC row, so TPC_ROW_ID is the row the placement actually references.
                    sSql = "SELECT MAP.IDDISPOSITIVO,MAP.TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, " +
                           "DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI " +
                           "FROM DISPOSITIVI_CORRENTI INNER JOIN " +
                            "(SELECT TPC_ROW.TPC_ROW_ID,TPC_ROW.IDDISPOSITIVO FROM MAPS_DEVICES INNER JOIN " +
                            "TPC_ROW ON MAPS_DEVICES.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID WHERE (MAPS_DEVICES.IDMAP = @ID)) " +
                            "AS MAP ON dbo.DISPOSITIVI_CORRENTI.IDDISPOSITIVO = MAP.IDDISPOSITIVO " +
                            "GROUP BY MAP.IDDISPOSITIVO,MAP.TPC_ROW_ID, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, " +
                            "DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI";
                }
                    
                cmd = new WTDataAdapter(sSql, conn);
                cmd.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, this._sIDMap);
                cmd.Fill(ds, TABLE_STR);

                // Setting a key throws if a fill returned duplicates. The empty catch swallows
                // that, and the later keys and relations stay unset.
                DataColumn[] dcKey = { ds.Tables[TABLE_NODO].Columns["IDNODO"] };
                ds.Tables[TABLE_NODO].PrimaryKey = dcKey;

                DataColumn[] dcKeyCOM = { ds.Tables[TABLE_COM].Columns["IDNODO"], ds.Tables[TABLE_COM].Columns["PORTA"] };
                ds.Tables[TABLE_COM].PrimaryKey = dcKeyCOM;

                DataColumn[] dcKeySTR = { ds.Tables[TABLE_STR].Columns[dtMaps.DEVICE_IDDISPOSITIVO] };
                ds.Tables[TABLE_STR].PrimaryKey = dcKeySTR;

                // NP links each port to its node. By default, adding a relation also adds a unique
                // constraint on the parent column and a foreign key on the child column, so every
                // COM row needs its node in NODO.
                ds.Relations.Add("NP", ds.Tables[TABLE_NODO].Columns["IDNODO"], ds.Tables[TABLE_COM].Columns["IDNODO"]);

                DataColumn masterCOM = ds.Tables[TABLE_COM].Columns["IDNODO"];
                DataColumn detailMIS = ds.Tables[TABLE_STR].Columns["IDNODO"];
                DataColumn masterPOR = ds.Tables[TABLE_COM].Columns["PORTA"];
                DataColumn detailPOR = ds.Tables[TABLE_STR].Columns["PORTA"];

                // PS links each device to its port through the IDNODO and PORTA pair. For example,
                // an STR row with IDNODO n and PORTA p becomes a child of the COM row (n, p), and
                // the COM key on the same pair keeps that parent unique.
                ds.Relations.Add("PS", new DataColumn[] { masterCOM, masterPOR }, new DataColumn[] { detailMIS, detailPOR });
            }
            catch
            {
            }
            finally
            {
                // The connection is always closed, even after a swallowed error, so no open
                // connection outlives the call.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

        }
        #endregion

        #endregion

    }
}
