/*
 * Loads the installation's configuration XML into a DataSet and returns single field values from
 * it. Open must succeed before GetKey finds anything: the reader turns repeated elements into
 * tables and their child elements into columns. Failures give false or an empty string, never an
 * exception.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Xml;

namespace Restore.Dati
{
    public class XMLConfig
    {
        DataSet _ds = new DataSet();
        string _sPath = string.Empty;
        /// <summary>
        /// initialize a new instance of XMLConfig
        /// </summary>
        public XMLConfig()
        {
        }
        /// <summary>
        /// Return the configuration path
        /// </summary>
        public string ConfigPath
        {
            get
            {
                return _sPath;
            }
        }
        /// <summary>
        /// return the passed keys value from passed table value
        /// </summary>
        /// <param name="sKey">field name</param>
        /// <param name="sTable">table name</param>
        /// <returns>field value</returns>
        public string GetKey(string sKey, string sTable)
        {
            string sRes = string.Empty;

            try
            {
                // Only row 0 is read; a missing table or column gives an empty string, and a table
                // with no rows throws on Rows[0], which the catch also turns into an empty string.
                if (_ds.Tables.Contains(sTable) && _ds.Tables[sTable].Columns.Contains(sKey))
                    sRes = _ds.Tables[sTable].Rows[0][sKey].ToString();
            }
            catch
            {
                sRes = string.Empty;
            }

            return sRes;
        }
        /// <summary>
        /// open the configuration file
        /// </summary>
        /// <param name="sPath">file path</param>
        /// <returns>true if read is success else false</returns>
        public bool Open(string sPath)
        {
            bool bRes = true;

            try
            {
                if (File.Exists(sPath))
                {
                    XmlReaderSettings oSettings = new XmlReaderSettings();
                    // A file containing a DTD makes reading throw, which the catch reports as
                    // false; with no resolver no external resource is fetched.
                    oSettings.DtdProcessing = DtdProcessing.Prohibit;
                    oSettings.XmlResolver = null;
                    using (XmlReader oReader = XmlReader.Create(sPath, oSettings))
                        _ds.ReadXml(oReader);
                    _sPath = sPath;
                }
                else
                    bRes = false;
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }
    }
}
