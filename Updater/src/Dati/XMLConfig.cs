/*
 * Loads an XML file into a DataSet and returns single values from it by table and column name.
 * Open must succeed before GetKey can return anything; both methods swallow exceptions and report
 * failure as false or an empty string.
 */
using System;
using System.Data;
using System.Xml;

namespace Updater.Dati
{
    public class XMLConfig
    {
        #region Variabili
        private DataSet _ds = new DataSet();
        private string _sPath = string.Empty;
        #endregion

        #region Costruttori
        public XMLConfig()
        {

        }
        #endregion

        #region Proprieta
        public string ConfigPath
        {
            get { return _sPath; }
        }
        #endregion

        #region Metodi
        public string GetKey(string sKey, string sTable)
        {
            string sRet = string.Empty;
            try
            {
                if (_ds.Tables.Contains(sTable) && _ds.Tables[sTable].Columns.Contains(sKey))
                {
                    // Only the first row is read; a table with no rows throws here and yields an
                    // empty string.
                    sRet = _ds.Tables[sTable].Rows[0][sKey].ToString();
                }
            }
            catch
            {
                sRet = string.Empty;
            }
            return sRet;
        }

        public bool Open(string sPath)
        {
            bool bRet = true;
            try
            {
                if (System.IO.File.Exists(sPath))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // The DTD is skipped and no resolver is set, so no external resources are
                    // fetched.
                    settings.DtdProcessing = DtdProcessing.Ignore;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(sPath, settings))
                    {
                        _ds.ReadXml(reader);
                        // ConfigPath changes only after ReadXml completes without throwing.
                        _sPath = sPath;
                    }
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
            return bRet;
        }
        #endregion
    }
}
