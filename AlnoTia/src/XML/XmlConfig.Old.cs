/*
 * Keeps one node's settings in the first row of a table named NODO, held in a DataSet that is
 * loaded from and written to Configurazione.xml in a given folder. Open reads an existing file and
 * adds the TIMEOUT, BUZZER and SDCARDONLY columns when the file lacks them, while Default builds a
 * new row from Configurazione.xsd and writes it at once. The Dai getters read row 0 and return a
 * fixed fallback when the table or row is missing, and the Setta setters change row 0 in memory
 * and do nothing when there is no row. Changes reach disk only through Save, which writes to the
 * path remembered by Open or Default, so one of those must run first.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;

namespace AlnoTia.XML
{
	/// <summary>
	/// Each instance owns its own DataSet, so two instances opened on the same folder hold separate
	/// copies until one of them saves.
	/// </summary>
	public class XMLConfig
	{
		/// <summary>
		/// Column names inside the NODO table; getters and setters index row 0 by these strings.
		/// </summary>
		private const string IDNODO = "IDNODO";
		private const string LINGUA  = "LINGUA";
		private const string CONNSTRING  = "ConnString";
		private const string SRVNAME = "Server";
		private const string USR = "USRID";
		private const string PWD = "USRPWD";
		private const string TMR  = "TIMER";
		private const string TIMEOUT = "TIMEOUT";
        private const string BUZZER = "BUZZER";
        private const string SINOTTICO_ENABLE_DEFAULT = "N";
        private const string SINOTTICO_ENABLE = "SINOTTICO_ABILITATO";
        private const string SINOTTICO_MODE = "SINOTTICO_MODE";
        private const string SINOTTICO_PANEL_DEFAULT = "SINOTTICO_PANEL_DEFAULT";
        private const string SDCARDONLY = "SDCARDONLY";
        private const string POLLING_WARNINGMAIL = "POLLING_WARNINGMAIL";
        private const string POLLING_WARNINGHOUR = "POLLING_WARNINGHOUR";
        private const string POLLING_WARNINGDEST = "POLLING_WARNINGDEST";
        private const string POLLING_WARNINGMSG = "POLLING_WARNINGMSG";
        private const string POLLING_WARNINGSUBJECT = "POLLING_WARNINGSUBJECT";
        private const string POLLING_WARNINGWEEKDAYS = "POLLING_WARNINGWEEKDAYS";
		/// <summary>
		/// Name of the table holding the single settings row; every accessor checks that it exists
		/// before touching it.
		/// </summary>
		private const string TABELLA = "NODO";
		private const string DEEPLOG_ENABLE = "DEEP_LOG_ABILITATO";
		private const string LAB_ENABLE = "LAB_ABILITATO";
		private const string LINGUA_DEFAULT = "EN";
		/// <summary>
		/// The {0} placeholder receives the server name that SRV_DEFAULT produces, so the two
		/// formats are nested.
		/// </summary>
		private const string CONNSTRING_DEFAULT = "Initial Catalog=ALNOTIA;Data Source={0};";
		/// <summary>
		/// The {0} placeholder receives Environment.MachineName; for machine PC01 this gives
		/// PC01\ALNOTIA_PEGOWISE.
		/// </summary>
		private const string SRV_DEFAULT = @"{0}\ALNOTIA_PEGOWISE";
		private const string USR_DEFAULT = "SA";
		private const string PWD_DEFAULT = "<DB_PASSWORD>";
		private const int    TIMEOUT_DEFAULT = 30;
		private const int TMR_DEFAULT = 10;
        private const string BUZZER_DEFAULT = "S";
        private const string SDCARDONLY_DEFAULT = "N";
        /// <summary>
        /// The "SDLocalData" prefix is the marker DaiConnstring looks for to switch to a Jet OLEDB
        /// connection string.
        /// </summary>
        private const string SDCARDONLY_DB = @"SDLocalData Source=.\SDdb\SDAlnotia.tnet;";
        /// <summary>
        /// Stays empty until Default or Open sets it; Save writes to whatever path is held here.
        /// </summary>
        private string _sPathFile = string.Empty;
		/// <summary>
		/// Shared state behind every accessor; only row 0 of table NODO is ever read or written.
		/// </summary>
		private DataSet _ds = new DataSet();

		public XMLConfig()
		{
		}
		
		/// <summary>
		/// Reading the schema first creates table NODO with its columns, so NewRow below has every
		/// column the assignments need. The row gets default values and a fresh GUID as node id, is
		/// added as the only row when the DataSet was empty, and is written to disk straight away.
		/// Open is not needed after this call.
		/// </summary>
		public void Default(string sPath)
		{
			this._ds.ReadXmlSchema(sPath + "\\Configurazione.xsd");
			this._sPathFile = sPath + "\\Configurazione.xml";

			DataRow r = this._ds.Tables[TABELLA].NewRow();
			r[LINGUA] = LINGUA_DEFAULT;
			r[IDNODO] = System.Guid.NewGuid().ToString();
			// The marker file is looked for in the process's current working directory, not in
			// sPath. Without it the row gets a full connection string for the local server; with
			// it the client path below runs.
			if(!File.Exists(Directory.GetCurrentDirectory() + "\\IsClient.TNET"))
			{
				// Example: on machine PC01 this gives "Initial Catalog=ALNOTIA;Data
				// Source=PC01\ALNOTIA_PEGOWISE;" followed by the user and password.
				r[CONNSTRING] = string.Format(CONNSTRING_DEFAULT, string.Format(SRV_DEFAULT, System.Environment.MachineName)) + "User ID=SA;pwd=<DB_PASSWORD>";
			}
			else
			{
				// If the schema gives this column no default, NewRow leaves it DBNull, whose
				// ToString is empty, so the column then holds an empty string instead of staying
				// null.
				if(r[CONNSTRING].ToString() == string.Empty)
				{
					r[CONNSTRING] = string.Empty;
				}
			}

			r[SRVNAME] = string.Format(SRV_DEFAULT, System.Environment.MachineName);
			r[USR] = USR_DEFAULT;
			r[PWD] = PWD_DEFAULT;
			r[TMR] = TMR_DEFAULT;
			r[TIMEOUT] = TIMEOUT_DEFAULT;
            r[BUZZER] = BUZZER_DEFAULT;
            // A value already supplied by a schema default is kept; only an empty or null
            // SDCARDONLY falls back to "N".
            if (r[SDCARDONLY].ToString() == string.Empty)
            {
                r[SDCARDONLY] = SDCARDONLY_DEFAULT;
            }
			this._ds.Tables[TABELLA].Rows.Add(r);
			// IgnoreSchema writes data only. Open later reads the file without the .xsd, so its
			// columns are inferred from the XML as strings, which is why numeric getters parse
			// ToString() rather than casting.
			this._ds.WriteXml(this._sPathFile, XmlWriteMode.IgnoreSchema);
		}

		/// <summary>
		/// Like every setter here, this writes only to row 0 in memory and silently does nothing
		/// when the table or row is absent; Save must follow to persist it.
		/// </summary>
		public void SettaLingua(string sVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][LINGUA] = sVal;
			}
		}

		/// <summary>
		/// The "IT" fallback applies only when there is no row, and it differs from the "EN" that
		/// Default stores; a null cell gives an empty string.
		/// </summary>
		public string DaiLingua()
		{
			string sVal = "IT";
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = this._ds.Tables[TABELLA].Rows[0][LINGUA].ToString();
			}
			return sVal;
		}
		
		public void SettaServer(string sVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][SRVNAME] = sVal;
			}
		}

		/// <summary>
		/// The fallback matches the server name Default would store for this machine.
		/// </summary>
		public string DaiServer()
		{
			string sVal = string.Format(SRV_DEFAULT, System.Environment.MachineName);
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = this._ds.Tables[TABELLA].Rows[0][SRVNAME].ToString();
			}
			return sVal;
		}

		public void SettaUser(string sVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][USR] = sVal;
			}
		}

		public string DaiUser()
		{
			string sVal = USR_DEFAULT;
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = this._ds.Tables[TABELLA].Rows[0][USR].ToString();
			}
			return sVal;
		}
		
		public void SettaPwd(string sVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][PWD] = sVal;
			}
		}

		/// <summary>
		/// Without a row this returns PWD_DEFAULT; with a row the stored value is returned even
		/// when it is empty.
		/// </summary>
		public string DaiPwd()
		{
			string sVal = PWD_DEFAULT;
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = this._ds.Tables[TABELLA].Rows[0][PWD].ToString();
			}
			return sVal;
		}

		public void SettaTimer(int iVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][TMR] = iVal;
			}
		}

		/// <summary>
		/// Parses the text form of the cell because the column may be an inferred string column.
		/// Unlike DaiTimeout there is no DBNull check, so a null cell gives an empty string and
		/// int.Parse throws FormatException.
		/// </summary>
		public int DaiTimer()
		{
			int sVal = TMR_DEFAULT;
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = int.Parse(this._ds.Tables[TABELLA].Rows[0][TMR].ToString());
			}
			return sVal;
		}

		public void SettaTimeout(int iVal)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][TIMEOUT] = iVal;
			}
		}

		public int DaiTimeout()
		{
			// When there is no row or its timeout is null, this falls back to TIMEOUT_DEFAULT (30).
			int iVal = TIMEOUT_DEFAULT;
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Rows[0][TIMEOUT] != DBNull.Value)
			{
				// Parsing ToString works for both the int column added by Open and a string column
				// inferred from the file.
				iVal = int.Parse(this._ds.Tables[TABELLA].Rows[0][TIMEOUT].ToString());
			}
			return iVal;
		}

		/// <summary>
		/// Rebuilds ConnString from the current server, user, password and timeout cells, so
		/// callers set those first and call Save afterwards to keep the result. Example: server
		/// PC01\X, user SA, password p and timeout 30 give "Initial Catalog=ALNOTIA;Data
		/// Source=PC01\X;User ID=SA;pwd=p;timeout=30", with no trailing ';'.
		/// </summary>
		public void SettaConnstring()
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
                // The column check comes first so that an old file without SDCARDONLY falls to the
                // server branch instead of throwing. Only the exact text "S" selects the SD-card
                // value; "s" or "Y" do not.
                if (this._ds.Tables[TABELLA].Columns.Contains(SDCARDONLY) && this._ds.Tables[TABELLA].Rows[0][SDCARDONLY] != DBNull.Value && this._ds.Tables[TABELLA].Rows[0][SDCARDONLY].ToString() == "S")
                {
                    this._ds.Tables[TABELLA].Rows[0][CONNSTRING] = SDCARDONLY_DB;
                }
                else
                {
                    // A null timeout cell is written as 30 here but left null in the row itself;
                    // Save fills the cell later.
                    this._ds.Tables[TABELLA].Rows[0][CONNSTRING] = "Initial Catalog=ALNOTIA;Data Source=" +
                        this._ds.Tables[TABELLA].Rows[0][SRVNAME] +
                        ";User ID=" + this._ds.Tables[TABELLA].Rows[0][USR] +
                        ";pwd=" + this._ds.Tables[TABELLA].Rows[0][PWD] +
                        ";timeout=" + (this._ds.Tables[TABELLA].Rows[0][TIMEOUT] != DBNull.Value ? this._ds.Tables[TABELLA].Rows[0][TIMEOUT] : TIMEOUT_DEFAULT);
                }
			}
		}

        /// <summary>
        /// The fallback already carries ";timeout=30", so when the table exists but has no row it
        /// passes the checks below unchanged. A stored server-style value gets a timeout appended
        /// if it lacks one, and a stored SD-card value is rewritten as a Jet OLEDB string.
        /// </summary>
        public string DaiConnstring()
        {
            string sVal = string.Format(CONNSTRING_DEFAULT, string.Format(SRV_DEFAULT, System.Environment.MachineName)) +
                "User ID=SA;pwd=<DB_PASSWORD>" +
                ";timeout=" + TIMEOUT_DEFAULT;
            if(this._ds.Tables.Contains(TABELLA))
            {
                if (this._ds.Tables[TABELLA].Rows.Count > 0)
                {
                    sVal = this._ds.Tables[TABELLA].Rows[0][CONNSTRING].ToString();
                }
                // An empty stored value, as written for clients by Default, is returned empty
                // without any timeout being added.
                if (!string.IsNullOrEmpty(sVal))
                {
                    if (!sVal.Contains("SDLocalData"))
                    {
                        // The test is case-sensitive. Example: "...;pwd=x" becomes
                        // "...;pwd=x;timeout=30", while a value that already contains "timeout=15"
                        // is left untouched.
                        if (!sVal.Contains("timeout"))
                        {
                            sVal = sVal + ";timeout=" + TIMEOUT_DEFAULT;
                        }
                    }
                    else
                    {
                        // An SD-card value has the form "SDLocalData Source=<path>;": the path is
                        // taken from after the first '=' up to, but not including, the last
                        // character, so the trailing ';' is dropped. Example: "SDLocalData
                        // Source=.\SDdb\SDAlnotia.tnet;" gives ".\SDdb\SDAlnotia.tnet", which then
                        // becomes the Jet OLEDB data source.
                        string sPath = sVal.Substring(sVal.IndexOf("=") + 1, sVal.Length - (sVal.IndexOf("=") + 1) - 1);
                        sVal = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sPath + @";Jet OLEDB:Database Password=<JET_DB_PASSWORD>";
                    }
                }
            }
            else
            {
                // Reached when nothing has been loaded. A client machine, marked by the file in
                // the current directory, gets an empty string; otherwise the local-server fallback
                // stands.
                if (File.Exists(Directory.GetCurrentDirectory() + "\\IsClient.TNET"))
                {
                    sVal = string.Empty;
                }
            }


            return sVal;
        }

		/// <summary>
		/// Returns empty when there is no row; Default stores a new GUID here, and SettaIDNodo can
		/// replace it.
		/// </summary>
		public string DaiIDNodo()
		{
			string sVal = string.Empty;
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				sVal = this._ds.Tables[TABELLA].Rows[0][IDNODO].ToString();
			}
			return sVal;
		}
		
		/// <summary>
		/// The column check lets files without this column give false instead of throwing. Only the
		/// exact text "S" counts as enabled, and any exception is swallowed into false.
		/// </summary>
		public bool DaiDeepLog()
		{
			bool bVal = false;
			try
			{
				if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Columns.Contains(DEEPLOG_ENABLE) && this._ds.Tables[TABELLA].Rows.Count > 0)
				{
					bVal = (this._ds.Tables[TABELLA].Rows[0][DEEPLOG_ENABLE].ToString() == "S");
				}
			}
			catch
			{
				bVal = false;//In caso di errore lo file xml e sicuramente vecchio
			}
			return bVal;
		}

		/// <summary>
		/// Follows the same rules as DaiDeepLog: a missing column, a missing row, any value other
		/// than "S" or an exception all give false.
		/// </summary>
		public bool DaiIsLab()
		{
			bool bVal = false;
			try
			{
				if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Columns.Contains(LAB_ENABLE) && this._ds.Tables[TABELLA].Rows.Count > 0)
				{
					bVal = (this._ds.Tables[TABELLA].Rows[0][LAB_ENABLE].ToString() == "S");
				}
			}
			catch
			{
				bVal = false;//In caso di errore lo file xml e sicuramente vecchio
			}
			return bVal;
		}

		/// <summary>
		/// Overwrites the GUID created by Default. Other code that keys data by node id will see
		/// the new value only after Save.
		/// </summary>
		public void SettaIDNodo(string id)
		{
			if(this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
			{
				this._ds.Tables[TABELLA].Rows[0][IDNODO] = id;
			}
		}
        public void SettaBuzzer(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                this._ds.Tables[TABELLA].Rows[0][BUZZER] = sVal;
            }
        }

        /// <summary>
        /// Open adds the BUZZER column to older files, leaving the cell DBNull, so such files read
        /// as "S" until a value is set.
        /// </summary>
        public string DaiBuzzer()
        {
            string sVal = BUZZER_DEFAULT;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Rows[0][BUZZER] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][BUZZER].ToString();
            }
            return sVal;
        }


        public void SettaSDCardOnly(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                this._ds.Tables[TABELLA].Rows[0][SDCARDONLY] = sVal;
            }
        }

        /// <summary>
        /// Falls back to "N" when the column is missing or null. SettaConnstring reads the same
        /// cell to choose between the SD-card and server strings.
        /// </summary>
        public string DaiSDCardOnly()
        {
            string sVal = SDCARDONLY_DEFAULT;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(SDCARDONLY) && this._ds.Tables[TABELLA].Rows[0][SDCARDONLY] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][SDCARDONLY].ToString();
            }
            return sVal;
        }

        #region Warning polling
        /// <summary>
        /// Open does not add the polling columns, so each polling setter adds its column as a
        /// string the first time it writes. Save then writes it to the file, and later Opens infer
        /// it back.
        /// </summary>
        public void SettaWarningPolling(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMAIL))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGMAIL, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL] = sVal;
            }
        }

        /// <summary>
        /// Like the other polling setters, this adds the column on first use and is a no-op without
        /// a row.
        /// </summary>
        public void SettaWarningPollingMsg(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMSG))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGMSG, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG] = sVal;
            }
        }

        public void SettaWarningPollingSubject(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGSUBJECT))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGSUBJECT, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT] = sVal;
            }
        }

        public void SettaWarningPollingDest(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGDEST))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGDEST, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST] = sVal;
            }
        }

        public void SettaWarningPollingHours(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGHOUR))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGHOUR, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR] = sVal;
            }
        }

        public void SettaWarningPollingWeekDays(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGWEEKDAYS))
                {
                    this._ds.Tables[TABELLA].Columns.Add(POLLING_WARNINGWEEKDAYS, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS] = sVal;
            }
        }

        /// <summary>
        /// "N" is returned when the column was never created or its cell is null.
        /// </summary>
        public string DaiWarningPolling()
        {
            string sVal = "N";
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMAIL) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMAIL].ToString();
            }

            return sVal;
        }

        public string DaiWarningPollingMsg()
        {
            string sVal = string.Empty;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGMSG) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGMSG].ToString();
            }

            return sVal;
        }

        public string DaiWarningPollingSubject()
        {
            string sVal = string.Empty;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGSUBJECT) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGSUBJECT].ToString();
            }

            return sVal;
        }


        /// <summary>
        /// Splits the stored text on ';' into an ArrayList of strings, with the same result as
        /// string.Split(';'). Example: "a@x;b@y;" gives "a@x", "b@y" and a trailing empty entry,
        /// and an empty cell gives one empty entry. A missing column or null cell gives an empty
        /// list.
        /// </summary>
        public ArrayList DaiWarningPollingDest()
        {
            ArrayList arlVal = new ArrayList();
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGDEST) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST] != DBNull.Value)
            {
                string sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGDEST].ToString();
                int iPos = sVal.IndexOf(';',0);
                if (iPos == -1)
                {
                    arlVal.Add(sVal);
                }
                else
                {
                    arlVal.Add(sVal.Substring(0, iPos));
                    // iPos marks the previous ';'. Each loop pass takes the text between it and
                    // the next ';', and the Add after the loop takes everything after the last
                    // one.
                    int nextPos = sVal.IndexOf(';', iPos + 1);

                    while (nextPos != -1)
                    {
                        arlVal.Add(sVal.Substring(iPos + 1, nextPos - iPos - 1));
                        iPos = nextPos;
                        nextPos = sVal.IndexOf(';', iPos + 1);
                    }
                    arlVal.Add(sVal.Substring(iPos + 1));
                }
            }

            return arlVal;
        }

        /// <summary>
        /// Uses the same ';' splitting as DaiWarningPollingDest. The entries stay strings, and no
        /// hour format is checked.
        /// </summary>
        public ArrayList DaiWarningPollingHours()
        {
            ArrayList arlVal = new ArrayList();
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGHOUR) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR] != DBNull.Value)
            {
                string sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGHOUR].ToString();
                int iPos = sVal.IndexOf(';', 0);
                if (iPos == -1)
                {
                    arlVal.Add(sVal);
                }
                else
                {
                    arlVal.Add(sVal.Substring(0, iPos));
                    int nextPos = sVal.IndexOf(';', iPos + 1);

                    while (nextPos != -1)
                    {
                        arlVal.Add(sVal.Substring(iPos + 1, nextPos - iPos - 1));
                        iPos = nextPos;
                        nextPos = sVal.IndexOf(';', iPos + 1);
                    }
                    arlVal.Add(sVal.Substring(iPos + 1));
                }
            }

            return arlVal;
        }

        /// <summary>
        /// Uses the same ';' splitting as DaiWarningPollingDest, so "1;3;5" gives "1", "3" and "5"
        /// as strings.
        /// </summary>
        public ArrayList DaiWarningPollingWeekDays()
        {
            ArrayList arlVal = new ArrayList();
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(POLLING_WARNINGWEEKDAYS) && this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS] != DBNull.Value)
            {
                string sVal = this._ds.Tables[TABELLA].Rows[0][POLLING_WARNINGWEEKDAYS].ToString();
                int iPos = sVal.IndexOf(';', 0);
                if (iPos == -1)
                {
                    arlVal.Add(sVal);
                }
                else
                {
                    arlVal.Add(sVal.Substring(0, iPos));
                    int nextPos = sVal.IndexOf(';', iPos + 1);

                    while (nextPos != -1)
                    {
                        arlVal.Add(sVal.Substring(iPos + 1, nextPos - iPos - 1));
                        iPos = nextPos;
                        nextPos = sVal.IndexOf(';', iPos + 1);
                    }
                    arlVal.Add(sVal.Substring(iPos + 1));
                }
            }

            return arlVal;
        }
        #endregion //Warning polling

        #region Sinottico mapoper
        /// <summary>
        /// Adds the column as a string if needed. The getter treats a missing column or null cell
        /// as "N".
        /// </summary>
        public void SettaSinotticoEnable(string sVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_ENABLE))
                {
                    this._ds.Tables[TABELLA].Columns.Add(SINOTTICO_ENABLE, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE] = sVal;
            }
        }

        public string DaiSinotticoEnable()
        {
            string sVal = "N";
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_ENABLE) && this._ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE] != DBNull.Value)
            {
                sVal = this._ds.Tables[TABELLA].Rows[0][SINOTTICO_ENABLE].ToString();
            }

            return sVal;
        }

        /// <summary>
        /// The short is stored as text so it fits string columns inferred from the file.
        /// DaiSinotticoMode converts it back.
        /// </summary>
        public void SettaSinotticoMode(short iVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_MODE))
                {
                    this._ds.Tables[TABELLA].Columns.Add(SINOTTICO_MODE, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE] = iVal.ToString();
            }
        }

        public short DaiSinotticoMode()
        {
            // Falls back to 1 when the column or value is missing. Convert.ToInt16 throws on
            // non-numeric text or values outside the short range.
            short iVal = 1;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_MODE) && this._ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE] != DBNull.Value)
            {
                iVal = Convert.ToInt16(this._ds.Tables[TABELLA].Rows[0][SINOTTICO_MODE].ToString());
            }

            return iVal;
        }

        public void SettaSinotticoPanelDefault(short iVal)
        {
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0)
            {
                if (!this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_PANEL_DEFAULT))
                {
                    this._ds.Tables[TABELLA].Columns.Add(SINOTTICO_PANEL_DEFAULT, typeof(string));
                }
                this._ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT] = iVal.ToString();
            }
        }

        /// <summary>
        /// Uses the same storage as the mode: written as text, read back with Convert.ToInt16, with
        /// a fallback of 1.
        /// </summary>
        public short DaiSinotticoPanelDefault()
        {
            short iVal = 1;
            if (this._ds.Tables.Contains(TABELLA) && this._ds.Tables[TABELLA].Rows.Count > 0 && this._ds.Tables[TABELLA].Columns.Contains(SINOTTICO_PANEL_DEFAULT) && this._ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT] != DBNull.Value)
            {
                iVal = Convert.ToInt16(this._ds.Tables[TABELLA].Rows[0][SINOTTICO_PANEL_DEFAULT].ToString());
            }

            return iVal;
        }
        #endregion //Sinottico mapoper
		
		/// <summary>
		/// Returns false and leaves the DataSet and saved path unchanged when the file does not
		/// exist. ReadXml without a schema infers the columns from the file, so only columns
		/// present in the XML exist before the additions below.
		/// </summary>
		public bool Open(string sPath)
		{
			bool bOk = true;
			if(File.Exists(sPath + "\\Configurazione.xml"))
			{
				this._ds.ReadXml(sPath + "\\Configurazione.xml");
				this._sPathFile = sPath + "\\Configurazione.xml";
				if(this._ds.Tables.Contains(TABELLA))
				{
					// TIMEOUT is added with type int, and existing rows get DBNull in it.
					// DaiTimeout, SettaConnstring and Save all treat that null as 30.
					if(!this._ds.Tables[TABELLA].Columns.Contains(TIMEOUT))
					{
						this._ds.Tables[TABELLA].Columns.Add(TIMEOUT, typeof(int));
					}
				}
                if (this._ds.Tables.Contains(TABELLA))
                {
                    // Added as a string column for files written before buzzer support, so
                    // DaiBuzzer finds the column and SettaBuzzer can write to it.
                    if (!this._ds.Tables[TABELLA].Columns.Contains(BUZZER))
                    {
                        this._ds.Tables[TABELLA].Columns.Add(BUZZER, typeof(string));
                    }
                }
                if (this._ds.Tables.Contains(TABELLA))
                {
                    // Added here so that SettaSDCardOnly can write to older files; its cells start
                    // as DBNull, which the getter reads as "N".
                    if (!this._ds.Tables[TABELLA].Columns.Contains(SDCARDONLY))
                    {
                        this._ds.Tables[TABELLA].Columns.Add(SDCARDONLY, typeof(string));
                    }
                }
            }
			else
			{
				bOk = false;
			}
			return bOk;
		}

		/// <summary>
		/// Expects Open or Default to have run: table NODO and row 0 are indexed without checks, so
		/// a missing table or row throws. Returns true whenever it returns, because failures
		/// surface only as exceptions.
		/// </summary>
		public bool Save()
		{
			bool bOk = true;
			// Filling a null timeout before writing means the saved file always carries a timeout
			// element, since WriteXml omits null cells.
			if(this._ds.Tables[TABELLA].Rows[0][TIMEOUT] == DBNull.Value)
			{
				this._ds.Tables[TABELLA].Rows[0][TIMEOUT] = TIMEOUT_DEFAULT;
			}
			// Columns added at runtime, such as the polling and sinottico ones, are written as
			// ordinary elements and come back as inferred string columns on the next Open.
			this._ds.WriteXml(this._sPathFile, XmlWriteMode.IgnoreSchema);
			return bOk;
		}
    }
}
