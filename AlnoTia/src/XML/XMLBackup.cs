/*
 * Keeps backup settings (enabled flag, start value, path) as one row of the BACKUP table in a
 * DataSet, saved as Backup.xml in a given folder. Default or Open must run first: each sets the
 * file path Save writes to and loads the row that the getters and setters use. Each getter and
 * setter works only on row 0, and does nothing or returns false, 0 or an empty string while the
 * table is missing or empty.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Data.SqlClient;
using System.Data;

namespace AlnoTia.XML
{
    public class XMLBackup
    {
		private const String TABELLA	= "BACKUP";

		private const String ABILITATO	= "ABILITATO";
		private const String INIZIO		= "INIZIO";
		private const String PATH		= "PATH";

		private const bool ABILITATO_DEFAULT = false;

		private string _sPathFile = String.Empty;

		private System.Data.DataSet		_ds = new System.Data.DataSet();

		public XMLBackup()
		{
		}

		#region Default Values
		public void Default(string sPath)
		{
			// The schema defines the BACKUP table and its columns, so NewRow below depends on it.
			_ds.ReadXmlSchema( sPath + @"\Backup.xsd");

			_sPathFile = sPath + @"\Backup.xml";

            DataRow dr = _ds.Tables[TABELLA].NewRow();
			dr[ABILITATO]	= false;
			dr[INIZIO]		= 0;
			dr[PATH]		= String.Empty;
			
			_ds.Tables[TABELLA].Rows.Add(dr);
			// IgnoreSchema writes data only, so a later Open infers every column as a string.
			_ds.WriteXml(_sPathFile,XmlWriteMode.IgnoreSchema);
		}
		#endregion

		#region Abilitazione
		public void SettaAbilitato(bool bval)
		{
			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				_ds.Tables[TABELLA].Rows[0][ABILITATO] = bval;
			}
		}

		public bool DaiAbilitato()
		{
			bool bRis = false;

			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				// Parsing the text form handles both a typed bool from Default and the string
				// column that Open's inferred schema yields.
				bRis = bool.Parse( _ds.Tables[TABELLA].Rows[0][ABILITATO].ToString() );
			}
			return bRis;
		}
		#endregion

		#region Inizio
		public void SettaInizio(int ts)
		{
			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				_ds.Tables[TABELLA].Rows[0][INIZIO] = ts;
			}
		}

		public int DaiInizio()
		{
			int iRis = 0;

			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				iRis = int.Parse( _ds.Tables[TABELLA].Rows[0][INIZIO].ToString() );
			}
			return iRis;
		}
		#endregion

		#region Path Backup
		public void SettaPath(string sVal)
		{
			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				_ds.Tables[TABELLA].Rows[0][PATH] = sVal;
			}
		}

		public string DaiPath()
		{
			string sRis = String.Empty;

			if (_ds.Tables.Contains(TABELLA) && _ds.Tables[TABELLA].Rows.Count > 0)
			{
				sRis = _ds.Tables[TABELLA].Rows[0][PATH].ToString();
			}
			return sRis;
		}
		#endregion

		#region Funzioni di base X I File
		public bool Open(string sPath)
		{
			bool bRis = true;

			// A missing file leaves the DataSet and saved path unchanged and returns false.
			if (File.Exists(sPath + @"\Backup.xml"))
			{
				_ds.ReadXml(sPath + @"\Backup.xml");

				_sPathFile = sPath + @"\Backup.xml";
			}
			else
			{
				bRis = false;
			}

			return bRis;
		}

		public bool Save()
		{
			bool bRis = true;

			// An existing Backup.xml is overwritten with the current row.
			_ds.WriteXml(_sPathFile,XmlWriteMode.IgnoreSchema);

			return bRis;
		}
		#endregion
    }
}
