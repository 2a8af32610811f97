/*
 * Mirrors a view of instrument readings into the SHARED_DATA table of a shared database. It can
 * also create that database on SQL Server or as an Access file, or detach it from SQL Server. An
 * instance holds the shared database's connection string for its adapter. It also holds a second
 * one, passed to dtDispositivo.GetInfoNetNodo to describe readings that have no row yet. Load must
 * run before Save, because it binds the commands and sets the primary key that Save's lookups
 * need. CreateDBSQL calls DeleteDBSQL and DetachDBSQL to clear a same-named database before
 * creating it.
 */
using System;
using System.Data;
using System.IO;
using DBLibrary.Connessione;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Classe che gestisce i dati della tabella SHARED_DATA 
    /// </summary>
    public class dtDBShare
    {
        public const string COL_ID = "ID";
        public const string COL_NodeName = "NodeName";
        public const string COL_COM = "COM";
        public const string COL_Address = "Address";
        public const string COL_InstrumentType = "InstrumentType";
        public const string COL_InstrumentDescri = "InstrumentDescri";
        public const string COL_ParName = "ParName";
        public const string COL_UoM = "UoM";
        public const string COL_Value = "Val";


        /// <summary>
        /// Selects only rows whose ID is NULL, so Fill brings in the table's columns but none of
        /// the rows keyed by ID; the first Save after a Load therefore finds no match and inserts
        /// each source row. An instance owns only the rows it inserted (other nodes keep theirs in
        /// the same table); Strumenti takes them out with an empty Save when monitoring stops.
        /// </summary>
        private const string SEL = "SELECT * FROM SHARED_DATA WHERE (ID IS NULL)";
        private const string INS = "INSERT INTO SHARED_DATA (ID, NodeName, COM, Address, InstrumentType, InstrumentDescri, ParName, UoM, Val) VALUES (@ID, @NodeName, @COM, @Address, @InstrumentType, @InstrumentDescri, @ParName, @UoM, @Val)";
        /// <summary>
        /// Only Val is rewritten on update; the descriptive columns keep the values they were
        /// inserted with.
        /// </summary>
        private const string UPD = "UPDATE SHARED_DATA SET Val=@Val WHERE (ID=@ID)";
        private const string DEL = "DELETE FROM SHARED_DATA WHERE (ID=@ID)";

        private string _sLingua;
        /// <summary>
        /// Passed with _sLingua to dtDispositivo.GetInfoNetNodo when Save needs descriptions for a
        /// new row.
        /// </summary>
        private string _sConnAlnoTiaDB;
        /// <summary>
        /// Load builds a new DBConnection from this string, so a change made through ConnString
        /// takes effect at the next Load.
        /// </summary>
        private string _sConn;

        private DBConnection _conn;
        private WTDataAdapter _da;
        private DataTable _dt;

        /// <summary>
        /// Stores both connection strings and the _sLingua value and creates a first connection,
        /// which Load later replaces with a new one.
        /// </summary>
        public dtDBShare(string sConn, string sConnAlnoTiaDB, string sLingua)
        {
            _sConnAlnoTiaDB = sConnAlnoTiaDB;
            _sLingua = sLingua;
            _sConn = sConn;
            _conn = new DBConnection(sConn);


            if (_conn.State == System.Data.ConnectionState.Open) _conn.Close();
        }
        public string ConnString
        {
            get { return _sConn; }
            set { _sConn = value; }
        }
        public bool Load()
        {
            // A new connection on every Load picks up the current _sConn; the adapter and all
            // three commands built below are bound to it.
            _conn = new DBConnection(_sConn);
            bool bRet = false;
            try
            {
                // The table is created once and never cleared here, so a later Load fills into the
                // same table.
                if (_dt == null) _dt = new DataTable();
                if (_da != null) _da.Dispose();

                _da = new WTDataAdapter(SEL, _conn);
                WTCommand cmd = new WTCommand(INS, _conn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, dtDBShare.COL_ID);
                cmd.AddParameter("@NodeName", SqlDbType.VarChar, 255, dtDBShare.COL_NodeName);
                cmd.AddParameter("@COM", SqlDbType.VarChar, 10, dtDBShare.COL_COM);
                cmd.AddParameter("@Address", SqlDbType.Int, 4, dtDBShare.COL_Address);
                cmd.AddParameter("@InstrumentType", SqlDbType.VarChar, 100, dtDBShare.COL_InstrumentType);
                cmd.AddParameter("@InstrumentDescri", SqlDbType.VarChar, 500, dtDBShare.COL_InstrumentDescri);
                cmd.AddParameter("@ParName", SqlDbType.VarChar, 100, dtDBShare.COL_ParName);
                cmd.AddParameter("@UoM", SqlDbType.VarChar, 10, dtDBShare.COL_UoM);
                cmd.AddParameter("@Val", SqlDbType.Float, 8, dtDBShare.COL_Value);
                _da.SetInsertCommand(cmd);

                // Binds only Val and ID, matching UPD, so the row keyed by ID gets its new
                // reading.
                cmd = new WTCommand(UPD, _conn);
                cmd.AddParameter("@Val", SqlDbType.Float, 8, dtDBShare.COL_Value);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, dtDBShare.COL_ID);
                _da.SetUpdateCommand(cmd);

                cmd = new WTCommand(DEL, _conn);
                cmd.AddParameter("@ID", SqlDbType.UniqueIdentifier, 16, dtDBShare.COL_ID);
                _da.SetDeleteCommand(cmd);


                // The connection is open only around Fill and is closed straight after; Save opens
                // it again around its update.
                if (_conn.State != System.Data.ConnectionState.Open) _conn.Open();
                _da.Fill(_dt);
                _conn.Close();

                // ID becomes the primary key after Fill, because Save's Rows.Find calls need a key
                // to search on.
                DataColumn[] PKC = new DataColumn[1];
                PKC[0] = _dt.Columns[dtDBShare.COL_ID];
                _dt.PrimaryKey = PKC;

                bRet = true;
            }
            catch
            {
                // Any failure leaves bRet false, and the connection is closed if it was open at
                // that point.
                if (_conn != null && _conn.State == System.Data.ConnectionState.Open) _conn.Close();
            }
            return bRet;
        }
        /// <summary>
        /// Azzera tutte le modifiche
        /// </summary>
        /// <returns></returns>
        public bool Undo()
        {
            bool bRet = false;
            try
            {
                // Throws, and so returns false, when Load never created the table.
                _dt.RejectChanges();
                bRet = true;
            }
            catch { }
            return bRet;
        }
        /// <summary>
        /// salva le modifiche su DataBase
        /// </summary>
        /// <returns></returns>
        public bool Save(System.Data.DataView dvSource)
        {
            bool bRet = false;
            try
            {
                DataTable dtTEMP;
                DataRow rw, rwNew, rwFind;
                object[] oKey = new object[1];
                // Each source row must carry ID, STATO and VALORE; rows without a match also need
                // IDNODO, IDDISPOSITIVO, PORTA, INDIRIZZO_NR, NOME and UDM. A missing column
                // throws, and Save returns false.
                foreach (DataRowView rwV in dvSource)
                {
                    oKey[0] = rwV[dtDBShare.COL_ID];
                    // oKey is reused for both lookups but is reset to the row's ID at the start of
                    // each pass, so the IDDISPOSITIVO value set below never reaches the next Find
                    // on _dt.
                    rw = _dt.Rows.Find(oKey);
                    if (rw != null)
                    {
                        rw.BeginEdit();
                        // A STATO of "1" stores NULL instead of the reading, and any other STATO
                        // stores VALORE: STATO "0" with VALORE 12.5 gives Val 12.5, while STATO
                        // "1" gives NULL. The edit marks the row modified, which keeps it out of
                        // the deletion pass below.
                        rw[dtDBShare.COL_Value] = rwV["STATO"].ToString() != "1" ? rwV["VALORE"] : DBNull.Value;
                        rw.EndEdit();
                    }
                    else
                    {
                        // Called once for each source row without a match, looking up the node by
                        // IDNODO with _sLingua.
                        dtTEMP = dtDispositivo.GetInfoNetNodo(_sConnAlnoTiaDB, (Guid)rwV["IDNODO"], _sLingua);
                        oKey[0] = rwV["IDDISPOSITIVO"];
                        // Find requires the returned table to have a primary key; the device is
                        // looked up by IDDISPOSITIVO.
                        rwFind = dtTEMP.Rows.Find(oKey);
                        // When the device is not found, the source row is skipped and no shared
                        // row is written for it.
                        if (rwFind != null)
                        {
                            rwNew = _dt.NewRow();
                            rwNew[dtDBShare.COL_ID] = rwV[dtDBShare.COL_ID];
                            rwNew[dtDBShare.COL_COM] = rwV["PORTA"];
                            rwNew[dtDBShare.COL_Address] = rwV["INDIRIZZO_NR"];
                            rwNew[dtDBShare.COL_ParName] = rwV["NOME"];
                            rwNew[dtDBShare.COL_UoM] = rwV["UDM"];
                            rwNew[dtDBShare.COL_Value] = rwV["STATO"].ToString() != "1" ? rwV["VALORE"] : DBNull.Value;
                            rwNew[dtDBShare.COL_NodeName] = rwFind["INFO_NODO"];
                            rwNew[dtDBShare.COL_InstrumentType] = rwFind["DESCRI"];
                            rwNew[dtDBShare.COL_InstrumentDescri] = rwFind["INFO_DISP"];
                            _dt.Rows.Add(rwNew);
                        }
                    }
                }

                // Rows still Unchanged were neither edited nor added in this pass, so their IDs
                // are absent from dvSource; deleting them makes the shared table mirror the source
                // view.
                DataView dvDELETED = new DataView(_dt, "", "", DataViewRowState.Unchanged);
                // Walks backwards because each Delete removes the row from this Unchanged-filtered
                // view and shifts the later indexes; walking forwards would skip rows.
                for (int i = dvDELETED.Count - 1; i >= 0; i--)
                {
                    dvDELETED.Delete(i);
                }

                // A single update sends the inserts, the Val updates and the deletes through the
                // commands bound in Load.
                if(_conn.State!=System.Data.ConnectionState.Open) _conn.Open();
                _da.update(_dt);
                _conn.Close();

                bRet = true;
            }
            catch (Exception) 
            {
                if (_conn != null && _conn.State == System.Data.ConnectionState.Open) _conn.Close();
            }
            return bRet;
        }


        #region Metodi Statici
        /// <summary>
        /// Crea il DB di sharing
        /// </summary>
        /// <param name="sSourceFile">file da cui copiare il template</param>
        /// <param name="sDBPath">Percorso del database</param>
        /// <param name="sDBName">Nome del database</param>
        /// <param name="sServerName">Nome del server</param>
        /// <param name="sConnString">Ritorno della stringa di connessione</param>
        /// <returns>true all'OK</returns>
        public static bool CreateDBSQL(string sSourceFile, string sDBPath, string sDBName, string sServerName, string sUsr, string sPwd, ref string sConnString, ref string sMSGErr)
        {
            bool bRet = false;
            sConnString = sMSGErr = string.Empty;
            SqlConnection myConnection = null;
            try
            {
                // Stops early only when all four strings are empty; if any one is given, creation
                // goes on. A null argument throws into the outer catch, which returns false.
                if (sSourceFile.Length == 0 && sServerName.Length == 0 && sDBName.Length == 0 && sDBPath.Length == 0) return false;
                bool bFile = false;

                myConnection = new SqlConnection();

                // Tries Windows authentication first and keeps its error text, so the SQL-login
                // attempt below can append to it.
                myConnection.ConnectionString = "Persist Security Info=False;Integrated Security=SSPI;server=" + sServerName + ";";
                try
                {
                    myConnection.Open();
                    bFile = true;
                }
                catch (System.Exception ex)
                {
                    sMSGErr = "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
                }
                if (!bFile)
                {
                    try
                    {
                        // Falls back to the supplied SQL login; if that also fails, the method
                        // returns false with both messages.
                        myConnection.ConnectionString = "server=" + sServerName + ";User ID=" + sUsr + ";password=" + sPwd + ";";
                        myConnection.Open();
                    }
                    catch (Exception) { sMSGErr += "\r\nDB Connection Error: I can't  "; return false; }
                }

                // DeleteDBSQL clears sMSGErr just before detaching. A false result with an empty
                // message therefore only means no detach happened, and creation continues. A
                // message means a connection failure, which stops the method here.
                if (!DeleteDBSQL(sDBName, sServerName, sUsr, sPwd, ref sMSGErr))
                    if (sMSGErr != string.Empty) return false;

                try
                {
                    // A failure to delete these leftover files records a message but does not stop
                    // creation, and that message stays in sMSGErr even if creation later succeeds.
                    File.Delete(sDBPath + "\\" + sDBName + ".mdf");
                    File.Delete(sDBPath + "\\" + sDBName + "_log.ldf");
                }
                catch (UnauthorizedAccessException err) { sMSGErr = "DB Creation Error: I can't delete db files. Please verify that you have the correct permission on '" + sDBPath + "'. Err.Message: " + err.Message; }
                catch (Exception err) { sMSGErr = "DB Creation Generic Error: I can't delete db files. " + err.Message; }

                // Doubling ] lets the name sit inside a bracketed identifier, and doubling ' lets
                // the name and path sit inside the quoted file literals.
                string sDBNameId = (sDBName ?? string.Empty).Replace("]", "]]");
                string sDBNameLit = (sDBName ?? string.Empty).Replace("'", "''");
                string sDBPathLit = (sDBPath ?? string.Empty).Replace("'", "''");

                string StrCreatDB;
                StrCreatDB = "USE [master];   ";
                StrCreatDB += "CREATE DATABASE [" + sDBNameId + "]  ON  ";
                // For path D:\Data and name Shared, the files are D:\Data\Shared.mdf and
                // D:\Data\Shared_log.ldf, with a 5120 KB data file that grows by 1024 KB.
                StrCreatDB += "PRIMARY ( NAME = N'" + sDBNameLit + "', FILENAME = N'" + sDBPathLit + "\\" + sDBNameLit + ".mdf', SIZE = 5120KB , MAXSIZE = UNLIMITED, FILEGROWTH = 1024KB  ) ";
                StrCreatDB += "LOG ON ( NAME = N'" + sDBNameLit + "_log', FILENAME = N'" + sDBPathLit + "\\" + sDBNameLit + "_log.ldf' , SIZE = 1024KB , MAXSIZE = 2048GB , FILEGROWTH = 10%); ";

                // bFile now serves as the retry flag: it is cleared before each attempt and set
                // again only by an error case that may succeed on another try.
                bFile = true;
                while (bFile)
                {
                    try
                    {
                        bFile = false;
                        SqlCommand myCommand = new SqlCommand(StrCreatDB, myConnection);
                        myCommand.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // Error 1801 detaches the named database and retries only if the detach
                        // succeeded. Error 1802 deletes the .mdf and both log file names, then
                        // retries only if any of them existed. A File.Delete failure there is thrown from inside the
                        // catch, so it reaches the outer catch and the method returns false.
                        if (ex.Number == 1801) { bFile = DetachDBSQL(sDBName, myConnection); }
                        else if (ex.Number == 1802) { bFile = File.Exists(sDBPath + "\\" + sDBName + ".mdf") || File.Exists(sDBPath + "\\" + sDBName + "_log.ldf") || File.Exists(sDBPath + "\\" + sDBName + ".ldf"); File.Delete(sDBPath + "\\" + sDBName + ".mdf"); File.Delete(sDBPath + "\\" + sDBName + "_log.ldf"); File.Delete(sDBPath + "\\" + sDBName + ".ldf"); }
                        // Any other SQL error, or a failed detach, returns false with the message
                        // followed by the CREATE statement.
                        if (!bFile)
                        {
                            sMSGErr = "DB Create SQL Exception: " + ex.Message + " (error nr: " + ex.Number.ToString() + ")" + Environment.NewLine;
                            sMSGErr += StrCreatDB;
                            myConnection.Close();
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        sMSGErr = "DB Create Error: " + ex.Message;
                        myConnection.Close();
                        return false;
                    }
                }
                // The returned connection string always uses the SQL login and password, even when
                // the server was reached through Windows authentication above.
                sConnString = "Initial Catalog=" + sDBName + ";Data Source=" + sServerName + ";User ID=" + sUsr + ";pwd=" + sPwd;


                myConnection.Close();
                // Reconnects straight to the new database, so the CREATE TABLE below runs there
                // rather than in master.
                myConnection.ConnectionString = sConnString;
                try
                {
                    myConnection.Open();
                }
                catch (System.Exception ex)
                {
                    sMSGErr = "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
                    myConnection.Close();
                    return false;
                }

                string StrCreatTbl;
                bFile = false;
                int iAttempt = 0;
                // SqlException failures are retried after reopening the connection while iAttempt
                // is 0, 1 or 2, so CREATE TABLE is tried at most four times; the fourth failure
                // returns false. Any other exception fails at once.
                while (!bFile)
                {
                    StrCreatTbl = "CREATE TABLE [SHARED_DATA]( ";
                    StrCreatTbl +=  "[ID] [uniqueidentifier] NULL, ";
                    StrCreatTbl +=  "[NodeName] [varchar](255) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[COM] [varchar](10) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[Address] [int] NULL, ";
                    StrCreatTbl +=  "[InstrumentType] [varchar](100) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[InstrumentDescri] [varchar](500) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[ParName] [varchar](100) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[UoM] [varchar](10) COLLATE Latin1_General_CI_AS NULL, ";
                    StrCreatTbl +=  "[Val] [float] NULL ) ON [PRIMARY] ";

                    try
                    {
                        SqlCommand myCommand = new SqlCommand(StrCreatTbl, myConnection);
                        myCommand.ExecuteNonQuery();
                        bFile = true;
                    }
                    catch (SqlException err) 
                    {
                        if (iAttempt < 3)
                        {
                            iAttempt++;
                            myConnection.Close();
                            myConnection.Open();
                        }
                        else
                        {
                            sMSGErr = "DB Create Table Error: " + err.ErrorCode.ToString() + err.Message;
                            myConnection.Close();
                            return false;
                        }
                    }
                    catch (Exception ex) { sMSGErr = "DB Create Table Error: " + ex.Message; myConnection.Close(); return false; }
                }

                myConnection.Close();
                bRet = true;
            }
            catch
            {
                if (myConnection != null) myConnection.Close();
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Crea il DB di sharing
        /// </summary>
        /// <param name="sDBPath">Percorso del database</param>
        /// <param name="sDBName">Nome del database</param>
        /// <param name="sSourceFile">file da cui copiare il template</param>
        /// <param name="sConnString">Ritorno della stringa di connessione</param>
        /// <returns>true all'OK</returns>
        public static bool CreateDBACCESS(string sDBPath, string sDBName, string sSourceFile, ref string sConnString, ref string sMSGErr)
        {
            bool bRet = false;
            sConnString = sMSGErr = string.Empty;
            try
            {
                // Stops early only when both name and path are empty; a single empty value still
                // goes on to build the file path.
                if (sDBName.Length == 0 && sDBPath.Length == 0) return false;
                bool bFile = false;
                if (!File.Exists(sSourceFile))
                {
                    sMSGErr = "DB Error: I can't find db access template!";
                    return false;
                }

                try
                {
                    // The copy overwrites any existing file of that name. Each failure type leaves
                    // bFile false with its own message, so the method then returns false.
                    File.Copy(sSourceFile, sDBPath + "\\" + sDBName + ".mdb", true);
                    bFile = true;
                }
                catch (UnauthorizedAccessException err) { sMSGErr = "DB Creation Error: Please verify that you have the correct permission on '" + sDBPath + "'. Err.Message: " + err.Message; }
                catch (FileNotFoundException err) { sMSGErr = "DB Creation Error: I can't find the file '" + sSourceFile + "'. Err.Message: " + err.Message; }
                catch (Exception err) { sMSGErr = "DB Creation Generic Error: " + err.Message; }



                if (bFile)
                {
                    // The copied file is opened through the Jet 4.0 OLE DB provider, and this same
                    // string is returned to the caller.
                    sConnString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sDBPath + "\\" + sDBName + ".mdb";
                    OleDbConnection myConnection = new OleDbConnection(sConnString);

                    try
                    {
                        myConnection.Open();
                    }
                    catch (Exception ex) { sMSGErr = "DB Connection Error: DB instance not found. Please verify that access DB (" + sDBPath + "\\" + sDBName + ".mdb) exist. Err.Message: " + ex.Message; myConnection.Close(); return false; }

                    string StrCreatTbl;
                    StrCreatTbl = "CREATE TABLE SHARED_DATA( ";
                    StrCreatTbl += "ID uniqueidentifier NULL, ";
                    StrCreatTbl += "NodeName varchar(255) NULL, ";
                    StrCreatTbl += "COM varchar(10) NULL, ";
                    StrCreatTbl += "Address int NULL, ";
                    StrCreatTbl += "InstrumentType varchar(100) NULL, ";
                    // InstrumentDescri is limited to 255 characters here, against 500 in the SQL
                    // Server table.
                    StrCreatTbl += "InstrumentDescri varchar(255) NULL, ";
                    StrCreatTbl += "ParName varchar(100) NULL, ";
                    StrCreatTbl += "UoM varchar(10) NULL, ";
                    StrCreatTbl += "Val float NULL )";

                    try
                    {
                        OleDbCommand myCommand = new OleDbCommand(StrCreatTbl, myConnection);
                        myCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex) { sMSGErr = "DB Create Table Error: " + ex.Message; myConnection.Close(); return false; }
                    myConnection.Close();
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Elimina il DB di sharing
        /// </summary>
        /// <param name="sDBName">Nome del database</param>
        /// <param name="sServerName">Nome del server</param>
        /// <returns>true all'OK</returns>
        public static bool DeleteDBSQL(string sDBName, string sServerName, string sUsr, string sPwd, ref string sMSGErr)
        {
            bool bRet = false;
            sMSGErr = string.Empty;
            try
            {
                // Returns false at once only when both the server and the database name are empty.
                if (sServerName.Length == 0 && sDBName.Length == 0) return false;

                bool bFile = false;
                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = "Persist Security Info=False;Integrated Security=SSPI;server=" + sServerName + ";";
                try
                {
                    myConnection.Open();
                    bFile = true;
                }
                catch (System.Exception ex)
                {
                    sMSGErr = "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
                }
                if (!bFile)
                {
                    try
                    {
                        myConnection.ConnectionString = "server=" + sServerName + ";User ID=" + sUsr + ";password=" + sPwd + ";";
                        myConnection.Open();
                    }
                    catch (Exception) { sMSGErr += "\r\nDB Connection Error: I can't  "; return false; }
                }

                // Drops any message left by the Windows-authentication attempt once a connection
                // exists. CreateDBSQL can then tell a detach failure, which has no message, from a
                // connection failure.
                sMSGErr = string.Empty;
                bRet = DetachDBSQL(sDBName, myConnection);
                myConnection.Close();
            }
            catch
            {
            }
            return bRet;
        }

        private static bool DetachDBSQL(string sDBName, SqlConnection myConnection)
        {
            bool bRet = false;
            try
            {
                DataTable dtPro = new DataTable();
                // Finds every session attached to the database through master..sysprocesses,
                // matching the name through a parameter.
                SqlDataAdapter dataAdapter = new SqlDataAdapter("SELECT spid FROM master..sysprocesses pr INNER JOIN master..sysdatabases db ON pr.dbid = db.dbid WHERE db.name = @dbname", myConnection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@dbname", sDBName ?? string.Empty);
                dataAdapter.Fill(dtPro);
                SqlCommand myCommand;
                foreach (DataRow rwPro in dtPro.Rows)
                {
                    try
                    {
                        // Ends each such session and ignores any that cannot be killed, since
                        // sp_detach_db cannot detach a database that is still in use.
                        myCommand = new SqlCommand("KILL " + rwPro[0].ToString() + ";", myConnection);
                        myCommand.ExecuteNonQuery();
                    }
                    catch { }
                }
                // Detaches with skipchecks set; the .mdf and .ldf files stay on disk, which is why
                // CreateDBSQL deletes or retries around them.
                myCommand = new SqlCommand("EXEC master..sp_detach_db @dbname = @dbname,  @skipchecks = 'true' ", myConnection);
                myCommand.Parameters.AddWithValue("@dbname", sDBName ?? string.Empty);
                myCommand.ExecuteNonQuery();
                bRet = true;
            }
            catch (SqlException err)
            { if (err.Number == 15010) bRet = true; }
            catch (Exception) { }
            return bRet;
        }
        #endregion


    }
}
