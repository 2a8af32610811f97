/*
 * Holds one station's settings as the single row of the NODO table inside a DataSet, loaded from
 * and written back to Configurazione.xml in a caller-supplied folder. A caller first runs Open on
 * an existing file, or Default to create one from Configurazione.xsd. It then uses the Dai getters
 * and Setta setters, which all act on row 0, and finally calls Save to persist. Setters change
 * only memory until Save, or Default, writes the file. Getters return a built-in fallback whenever
 * the table, the row or the column is missing. SettaConnstring and DaiConnstring turn the server,
 * login and offline-card fields into a connection string.
 */
using System;
using System.Data;
using System.IO;

namespace AlnoTia.XML
{
    /// <summary>
    /// Every getter and setter reads or writes only Rows[0] of the NODO table; any further rows are
    /// carried along but never consulted.
    /// </summary>
    public class XMLConfig
    {
        // dati pubblici
        private const string IDNODO = "IDNODO", LINGUA = "LINGUA", CONNSTRING = "ConnString", SRVNAME = "Server", USR = "USRID",
                             PWD = "USRPWD", TMR = "TIMER", TIMEOUT = "TIMEOUT", BUZZER = "BUZZER", SINOTTICO_ENABLE_DEFAULT = "N", SINOTTICO_ENABLE = "SINOTTICO_ABILITATO", SINOTTICO_MODE = "SINOTTICO_MODE", SINOTTICO_PANEL_DEFAULT = "SINOTTICO_PANEL_DEFAULT", SDCARDONLY = "SDCARDONLY", 
         POLLING_WARNINGMAIL = "POLLING_WARNINGMAIL", POLLING_WARNINGHOUR = "POLLING_WARNINGHOUR",POLLING_WARNINGDEST = "POLLING_WARNINGDEST",POLLING_WARNINGMSG="POLLING_WARNINGMSG",POLLING_WARNINGSUBJECT="POLLING_WARNINGSUBJECT",
        POLLING_WARNINGWEEKDAYS="POLLING_WARNINGWEEKDAYS", TABELLA = "NODO", DEEPLOG_ENABLE= "DEEP_LOG_ABILITATO", LAB_ENABLE = "LAB_ABILITATO";
        // dati riservati
        private const string LINGUA_DEFAULT = "EN", CONNSTRING_DEFAULT = @"Initial Catalog=ALNOTIA;Data Source={0};", SRV_DEFAULT = @"{0}\ALNOTIA_PEGOWISE", USR_DEFAULT = "SA", PWD_DEFAULT = "YOUR_DB_PASSWORD";
        private const int TIMEOUT_DEFAULT = 30, TMR_DEFAULT = 10;
        /// <summary>
        /// SDCARDONLY_DB is the marker string that SettaConnstring stores in offline-card mode;
        /// DaiConnstring recognises its "SDLocalData" prefix and extracts the path after the first
        /// '='.
        /// </summary>
        private const string BUZZER_DEFAULT = "S", SDCARDONLY_DEFAULT="N", SDCARDONLY_DB = @"SDLocalData Source=.\SDdb\SDAlnotia.tnet;";
        /// <summary>
        /// Full path of Configurazione.xml, set by Open or Default; Save writes here, so it stays
        /// empty until one of them has run.
        /// </summary>
        private string _sPathFile = string.Empty;
        /// <summary>
        /// Holds the whole file in memory; all members share this one DataSet.
        /// </summary>
        private DataSet _ds = new DataSet();

        public XMLConfig() { }

        /// <summary>
        /// Creates a fresh configuration: loads the table layout from Configurazione.xsd in sPath,
        /// fills one new row with defaults and writes Configurazione.xml at once, without the
        /// schema. Each call generates a new node GUID and adds another row, while the getters only
        /// ever read the first one.
        /// </summary>
        public void Default(string sPath)
        {
            _ds.ReadXmlSchema(sPath + @"\Configurazione.xsd");
            _sPathFile = sPath + @"\Configurazione.xml";

            // NewRow starts with the schema's default values where the xsd gives them and DBNull
            // elsewhere; the IsNullOrEmpty checks below rely on DBNull.ToString() returning an
            // empty string.
            DataRow r = _ds.Tables[TABELLA].NewRow();
            r[LINGUA] = LINGUA_DEFAULT;
            r[IDNODO] = Guid.NewGuid().ToString();            
            // A file named IsClient.TNET in the current directory marks a client install: there,
            // any schema default is kept or the connection string is left empty. Otherwise it
            // points at the local instance, e.g. on machine PC1 "Initial Catalog=ALNOTIA;Data
            // Source=PC1\ALNOTIA_PEGOWISE;User ID=SA;pwd=…".
            if (!File.Exists(Environment.CurrentDirectory + @"\IsClient.TNET"))
                r[CONNSTRING] = string.Format(CONNSTRING_DEFAULT, string.Format(SRV_DEFAULT,
                    Environment.MachineName)) + @"User ID=SA;pwd=YOUR_DB_PASSWORD";
            else
                if (string.IsNullOrEmpty(r[CONNSTRING].ToString()))
                    r[CONNSTRING] = string.Empty;
            // The server field is filled with the same machine-based name in both cases, so
            // SettaConnstring can later build a string from it.
            r[SRVNAME] = string.Format(SRV_DEFAULT, Environment.MachineName);
            r[USR] = USR_DEFAULT;
            r[PWD] = PWD_DEFAULT;
            r[TMR] = TMR_DEFAULT;
            r[TIMEOUT] = TIMEOUT_DEFAULT;
            r[BUZZER] = BUZZER_DEFAULT;
            // Only sets the offline-card flag to "N" if the schema did not already give the new
            // row a value.
            if (string.IsNullOrEmpty(r[SDCARDONLY].ToString()))
                r[SDCARDONLY] = SDCARDONLY_DEFAULT;
            _ds.Tables[TABELLA].Rows.Add(r);
            // IgnoreSchema writes data only, so the file stays readable by Open, which calls
            // ReadXml without loading the xsd.
            _ds.WriteXml(_sPathFile, XmlWriteMode.IgnoreSchema);   
        }

        #region INTERFACE
        /// <summary>
        /// Like every setter here, it does nothing when no table or row is loaded and does not
        /// persist; Save must follow.
        /// </summary>
        public void SettaLingua(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][LINGUA] = sVal;
        }

        public string DaiLingua()
        {
            // Falls back to "IT" when nothing is loaded, although Default writes "EN" into new
            // files.
            string sRes = "IT";

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][LINGUA].ToString();

            return sRes;
        }

        public void SettaServer(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][SRVNAME] = sVal;
        }

        public string DaiServer()
        {
            // Fallback is the machine-based instance name, e.g. "PC1\ALNOTIA_PEGOWISE" on machine
            // PC1.
            string sRes = string.Format(SRV_DEFAULT, Environment.MachineName);  

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][SRVNAME].ToString();

            return sRes;
        }

        public void SettaUser(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][USR] = sVal;
        }

        public string DaiUser()
        {
            string sRes = USR_DEFAULT;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][USR].ToString();

            return sRes;
        }

        public void SettaPwd(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][PWD] = sVal;
        }

        public string DaiPwd()
        {
            string sRes = PWD_DEFAULT;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][PWD].ToString();

            return sRes;
        }

        public void SettaTimer(int iVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][TMR] = iVal;
        }

        public int DaiTimer()
        {
            int iVal = TMR_DEFAULT;

            // Goes through ToString so it works whether the column is typed int (schema or Open)
            // or inferred as string by ReadXml; an empty or non-numeric value makes int.Parse
            // throw, and nothing here catches it.
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    iVal = int.Parse(_ds.Tables[TABELLA].Rows[0][TMR].ToString());

            return iVal;
        }

        public void SettaTimeout(int iVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][TIMEOUT] = iVal;
        }

        public int DaiTimeout()
        {
            // When nothing is loaded the fallback is TIMEOUT_DEFAULT (30).
            int iVal = TIMEOUT_DEFAULT;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    if (_ds.Tables[TABELLA].Rows[0][TIMEOUT] != DBNull.Value)
                        iVal = int.Parse(_ds.Tables[TABELLA].Rows[0][TIMEOUT].ToString());

            return iVal;
        }

        /// <summary>
        /// Rebuilds the stored connection string from the current fields. Call it after the server,
        /// user, password, timeout or offline-card setters and before Save and DaiConnstring.
        /// </summary>
        public void SettaConnstring()
        {
            // With offline-card mode "S" it stores the SDLocalData marker. Otherwise it
            // concatenates the fields, e.g. server "PC1\X", user "SA", password "p", timeout 30
            // gives "Initial Catalog=ALNOTIA;Data Source=PC1\X;User ID=SA;pwd=p;timeout=30". A
            // DBNull timeout becomes 30.
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    if (_ds.Tables[TABELLA].Columns.Contains(SDCARDONLY) && (_ds.Tables[TABELLA].Rows[0][SDCARDONLY] != DBNull.Value) && _ds.Tables[TABELLA].Rows[0][SDCARDONLY].ToString() == "S")
                        _ds.Tables[TABELLA].Rows[0][CONNSTRING] = SDCARDONLY_DB;
                    else
                        _ds.Tables[TABELLA].Rows[0][CONNSTRING] =
                            @"Initial Catalog=ALNOTIA;Data Source=" +
                            _ds.Tables[TABELLA].Rows[0][SRVNAME] + ";User ID=" + _ds.Tables[TABELLA].Rows[0][USR] +
                            ";pwd=" + _ds.Tables[TABELLA].Rows[0][PWD] + ";timeout=" +
                            (_ds.Tables[TABELLA].Rows[0][TIMEOUT] != DBNull.Value
                                 ? _ds.Tables[TABELLA].Rows[0][TIMEOUT]
                                 : TIMEOUT_DEFAULT);
        }

        /// <summary>
        /// Returns the connection string to use, translating the stored form. A non-empty SQL
        /// string without "timeout" gets ";timeout=30" appended. The SDLocalData marker becomes a
        /// Jet OLE DB string for the local card database. With no table loaded, a client install
        /// gets an empty string and any other install gets the built-in local default.
        /// </summary>
        public string DaiConnstring()
        {
            // The fallback already contains "timeout", so if the table exists but has no rows it
            // passes through the checks below unchanged.
            string sRes = string.Format(CONNSTRING_DEFAULT, string.Format(SRV_DEFAULT, Environment.MachineName)) + @"User ID=SA;pwd=YOUR_DB_PASSWORD" + ";timeout=" + TIMEOUT_DEFAULT;
            if (_ds.Tables.Contains(TABELLA))
            {
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][CONNSTRING].ToString();
                // The test is case-sensitive, so a stored "Timeout=" would still get a second
                // timeout appended. An empty stored value is returned empty.
                if (sRes != string.Empty && !(sRes.Contains("SDLocalData")) && !(sRes.Contains("timeout")))
                    sRes = sRes + ";timeout=" + TIMEOUT_DEFAULT;
                else if (sRes.Contains("SDLocalData"))
                {
                    // Takes the text between the first '=' and the last character, dropping the
                    // trailing ';'. For example, "SDLocalData Source=.\SDdb\SDAlnotia.tnet;"
                    // yields ".\SDdb\SDAlnotia.tnet".
                    string sPath = sRes.Substring(sRes.IndexOf(@"=") + 1, sRes.Length - (sRes.IndexOf(@"=") + 1)-1);
                    sRes = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sPath + ";Jet OLEDB:Database Password=YOUR_SDCARD_DB_PASSWORD";
                }
            }
            else if (File.Exists(Environment.CurrentDirectory + @"\IsClient.TNET"))
                sRes = string.Empty;
            return sRes;
        }

        /// <summary>
        /// Returns an empty string when nothing is loaded.
        /// </summary>
        public string DaiIDNodo()
        {
            string sRes = string.Empty;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    sRes = _ds.Tables[TABELLA].Rows[0][IDNODO].ToString();

            return sRes;
        }

        /// <summary>
        /// True only when the DEEP_LOG_ABILITATO column exists and holds exactly "S". Any other
        /// value, a missing column or an exception gives false.
        /// </summary>
        public bool DaiDeepLog()
        {
            bool bDeepLog = false;
            try
            {
                if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Columns.Contains(DEEPLOG_ENABLE) && _ds.Tables[TABELLA].Rows.Count > 0)
                    bDeepLog = _ds.Tables[TABELLA].Rows[0][DEEPLOG_ENABLE].ToString() == "S";
            }
            catch { bDeepLog = false; }
            return bDeepLog;
        }

        /// <summary>
        /// Same rule as DaiDeepLog, applied to LAB_ABILITATO.
        /// </summary>
        public bool DaiIsLab()
        {
            bool bLab = false;
            try
            {
                if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Columns.Contains(LAB_ENABLE) && _ds.Tables[TABELLA].Rows.Count > 0)
                    bLab = _ds.Tables[TABELLA].Rows[0][LAB_ENABLE].ToString() == "S";
            }
            catch { bLab = false; }
            return bLab;
        }

        public void SettaIDNodo(string id)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][IDNODO] = id;
        }

        public void SettaBuzzer(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][BUZZER] = sVal;
        }

        public string DaiBuzzer()
        {
            string sRes = BUZZER_DEFAULT;

            // A DBNull buzzer value, possible in files opened before the column existed in them,
            // falls back to "S".
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    if (_ds.Tables[TABELLA].Rows[0][BUZZER] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][BUZZER].ToString();

            return sRes;
        }

        public void SettaSDCardOnly(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                    _ds.Tables[TABELLA].Rows[0][SDCARDONLY] = sVal;
        }

        public string DaiSDCardOnly()
        {
            string sRes = SDCARDONLY_DEFAULT;

            // The column check avoids an exception when the flag is missing; the result is then
            // "N".
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(SDCARDONLY))
                    if (_ds.Tables[TABELLA].Rows[0][SDCARDONLY] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][SDCARDONLY].ToString();

            return sRes;
        }

        /// <summary>
        /// The mail-warning setters add their column on demand, since Open only guarantees TIMEOUT,
        /// BUZZER and SDCARDONLY; the new column is then written by Save.
        /// </summary>
        public void SettaWarningPolling(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMAIL))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGMAIL, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL] = sVal;
                }
        }

        public void SettaWarningPollingMsg(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMSG))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGMSG, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG] = sVal;
                }
        }

        public void SettaWarningPollingSubject(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGSUBJECT))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGSUBJECT, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT] = sVal;
                }
        }

        /// <summary>
        /// Expects recipients joined by ';', the format DaiWarningPollingDest splits.
        /// </summary>
        public void SettaWarningPollingDest(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGDEST))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGDEST, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST] = sVal;
                }
        }

        public void SettaWarningPollingHours(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGHOUR))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGHOUR, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR] = sVal;
                }
        }

        public void SettaWarningPollingWeekDays(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGWEEKDAYS))
                        _ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGWEEKDAYS, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS] = sVal;
                }
        }

        /// <summary>
        /// Returns "N" when the column is absent or DBNull, otherwise the stored text unchanged.
        /// </summary>
        public string DaiWarningPolling()
        {
            string sRes = "N";

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMAIL))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL].ToString();

            return sRes;
        }

        public string DaiWarningPollingMsg()
        {
            string sRes = string.Empty;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMSG))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG].ToString();

            return sRes;
        }

        public string DaiWarningPollingSubject()
        {
            string sRes = string.Empty;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGSUBJECT))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT].ToString();

            return sRes;
        }

        /// <summary>
        /// Splits the stored recipients on ';', keeping empty pieces. For example, "a;b;c" gives
        /// "a","b","c"; "a;;b" gives "a","","b"; "" gives a single "". A missing or DBNull value
        /// gives an empty list.
        /// </summary>
        public System.Collections.ArrayList DaiWarningPollingDest()
        {
            System.Collections.ArrayList arResult = new System.Collections.ArrayList();

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGDEST))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST] != DBNull.Value)
                    {
                        string sVal = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST].ToString();
                        int iFirst = sVal.IndexOf(';', 0);
                        if (iFirst == -1)
                            arResult.Add(sVal);
                        else
                        {
                            // Adds the piece before the first separator; the loop then adds each
                            // piece between consecutive separators, and the last line adds
                            // whatever follows the final one.
                            arResult.Add(sVal.Substring(0, iFirst));
                            int iSecond = sVal.IndexOf(';', iFirst + 1);
                            while (iSecond != -1)
                            {
                                // Trace for "a;b;c": iFirst=1 and iSecond=3 add "b"; then
                                // iFirst=3, iSecond=-1 ends the loop, and Substring(4) adds "c".
                                arResult.Add(sVal.Substring(iFirst + 1, iSecond - iFirst - 1));
                                iFirst = iSecond;
                                iSecond = sVal.IndexOf(';', iFirst + 1);
                            }
                            arResult.Add(sVal.Substring(iFirst + 1));
                        }
                    }
            return arResult;
        }

        /// <summary>
        /// Same splitting as DaiWarningPollingDest; the pieces stay strings, with no conversion to
        /// hours.
        /// </summary>
        public System.Collections.ArrayList DaiWarningPollingHours()
        {
            System.Collections.ArrayList arResult = new System.Collections.ArrayList();

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGHOUR))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR] != DBNull.Value)
                    {
                        string sVal = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR].ToString();
                        int iFirst = sVal.IndexOf(';', 0);
                        if (iFirst == -1)
                            arResult.Add(sVal);
                        else
                        {
                            arResult.Add(sVal.Substring(0, iFirst));
                            int iSecond = sVal.IndexOf(';', iFirst + 1);
                            while (iSecond != -1)
                            {
                                arResult.Add(sVal.Substring(iFirst + 1, iSecond - iFirst - 1));
                                iFirst = iSecond;
                                iSecond = sVal.IndexOf(';', iFirst + 1);
                            }
                            arResult.Add(sVal.Substring(iFirst + 1));
                        }
                    }
            return arResult;
        }

        /// <summary>
        /// Same splitting again, applied to the week-days field.
        /// </summary>
        public System.Collections.ArrayList DaiWarningPollingWeekDays()
        {
            System.Collections.ArrayList arResult = new System.Collections.ArrayList();

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGWEEKDAYS))
                    if (_ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS] != DBNull.Value)
                    {
                        string sVal = _ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS].ToString();
                        int iFirst = sVal.IndexOf(';', 0);
                        if (iFirst == -1)
                            arResult.Add(sVal);
                        else
                        {
                            arResult.Add(sVal.Substring(0, iFirst));
                            int iSecond = sVal.IndexOf(';', iFirst + 1);
                            while (iSecond != -1)
                            {
                                arResult.Add(sVal.Substring(iFirst + 1, iSecond - iFirst - 1));
                                iFirst = iSecond;
                                iSecond = sVal.IndexOf(';', iFirst + 1);
                            }
                            arResult.Add(sVal.Substring(iFirst + 1));
                        }
                    }
            return arResult;
        }

        /// <summary>
        /// Adds the column when absent; DaiSinotticoEnable reports "N" until a value is set.
        /// </summary>
        public void SettaSinotticoEnable(string sVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(SINOTTICO_ENABLE))
                        _ds.Tables[TABELLA].Columns.Add(SINOTTICO_ENABLE, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE] = sVal;
                }
        }

        public string DaiSinotticoEnable()
        {
            string sRes = "N";

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(SINOTTICO_ENABLE))
                    if (_ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE] != DBNull.Value)
                        sRes = _ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE].ToString();

            return sRes;
        }

        public void SettaSinotticoMode(short iVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(SINOTTICO_MODE))
                        _ds.Tables[TABELLA].Columns.Add(SINOTTICO_MODE, typeof(string));
                    // Stored as text so the column type matches one inferred by ReadXml.
                    _ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE] = iVal.ToString();
                }
        }

        public short DaiSinotticoMode()
        {
            short iRes = 1;

            // Falls back to 1 when the column or value is missing. A non-numeric or out-of-range
            // text makes Convert.ToInt16 throw, and nothing here catches it.
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(SINOTTICO_MODE))
                    if (_ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE] != DBNull.Value)
                        iRes = Convert.ToInt16(_ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE].ToString());

            return iRes;
        }

        public void SettaSinotticoPanelDefault(short iVal)
        {
            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0)
                {
                    if (!_ds.Tables[TABELLA].Columns.Contains(SINOTTICO_PANEL_DEFAULT))
                        _ds.Tables[TABELLA].Columns.Add(SINOTTICO_PANEL_DEFAULT, typeof(string));
                    _ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT] = iVal.ToString();
                }
        }

        /// <summary>
        /// Same parsing and fallback of 1 as DaiSinotticoMode.
        /// </summary>
        public short DaiSinotticoPanelDefault()
        {
            short iRes = 1;

            if (_ds.Tables.Contains(TABELLA))
                if (_ds.Tables[TABELLA].Rows.Count > 0 && _ds.Tables[TABELLA].Columns.Contains(SINOTTICO_PANEL_DEFAULT))
                    if (_ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT] != DBNull.Value)
                        iRes = Convert.ToInt16(_ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT].ToString());

            return iRes;
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Loads Configurazione.xml from sPath into the DataSet and remembers its path for Save. It
        /// returns false, leaving everything untouched, when the file does not exist, so the caller
        /// then runs Default.
        /// </summary>
        public bool Open(string sPath)
        {
            bool bRes = true;

            if (File.Exists(sPath + @"\Configurazione.xml"))
            {
                // Without a schema, ReadXml infers the columns from the file's elements as
                // strings; this is why the getters parse values through ToString.
                _ds.ReadXml(sPath + @"\Configurazione.xml");
                _sPathFile = sPath + @"\Configurazione.xml";

                // Adds TIMEOUT, BUZZER and SDCARDONLY when the file lacks them, so their setters
                // and Save can write them; existing rows get DBNull there, which the getters map
                // to defaults.
                if (_ds.Tables.Contains(TABELLA) && !_ds.Tables[TABELLA].Columns.Contains(TIMEOUT))
                    _ds.Tables[TABELLA].Columns.Add(TIMEOUT, typeof(int));

                if (_ds.Tables.Contains(TABELLA) && !_ds.Tables[TABELLA].Columns.Contains(BUZZER))
                    _ds.Tables[TABELLA].Columns.Add(BUZZER, typeof(string));

                if (_ds.Tables.Contains(TABELLA) && !_ds.Tables[TABELLA].Columns.Contains(SDCARDONLY))
                    _ds.Tables[TABELLA].Columns.Add(SDCARDONLY, typeof(string));
            }
            else
                bRes = false;

            return bRes;
        }

        /// <summary>
        /// Writes the in-memory row back to the path recorded by Open or Default. It needs the NODO
        /// table with at least one row, or the indexer throws. It always returns true when it
        /// returns at all.
        /// </summary>
        public bool Save()
        {
            bool bRes = true;

            // Fills a DBNull timeout with 30, which gives the column added by Open a value before
            // writing.
            if (_ds.Tables[TABELLA].Rows[0][TIMEOUT] == DBNull.Value)
                _ds.Tables[TABELLA].Rows[0][TIMEOUT] = TIMEOUT_DEFAULT;
            
            _ds.WriteXml(_sPathFile, XmlWriteMode.IgnoreSchema);

            return bRes;
        }
        #endregion
    }
}
