/*
 * Shared constants for the updater: image-list icon indices, the main application's file, process
 * and config names, configuration keys, the fixed database type, an OLE DB type enum, database and
 * backup names, and the file extensions kept out of backups.
 */
using System;

namespace Updater.Dati
{
    public class COSTANTI
    {
        //ICONE IN IMAGE LIST
        public const int ICON_START = 0;
        public const int ICON_LICENZE = 1;
        public const int ICON_SEARCH = 4;
        public const int ICON_UPDATE = 3;
        public const int ICON_OK = 2;
        public const int ICON_ERR = 5;

        public const string MAIN_APP = "AlnoTia.exe";
        /// <summary>
        /// The same name as the executable but without ".exe".
        /// </summary>
        public const string MAIN_Process = "AlnoTia";
        public const string MAIN_WSCONFIG = "AlnoTia.exe.config";
        public const string CONFIG = "Configurazione.xml";
        public const string CONFIG_TABLE = "NODO";        
        public const string KEY_CONN = "ConnString";
        public const string KEY_LANG = "LINGUA";
        public const string KEY_SRVNAME = "Server";
        public const string KEY_USR = "USRID";
        public const string KEY_PWD = "USRPWD";
        public const string KEY_SDCARDONLY = "SDCARDONLY";

        /// <summary>
        /// The database type is fixed at compile time to MSSQL.
        /// </summary>
        public const clsSincro.DBTipo DBTYPE = clsSincro.DBTipo.MSSQL;

        /// <summary>
        /// The numeric values follow the OLE DB/ADO data type codes, so they are not contiguous.
        /// For example, BSTR is 8 and VarChar is 200.
        /// </summary>
        public enum OleDbType
        { 
            Empty = 0,
            SmallInt = 2,
            Integer = 3,
            Single = 4,
            Double = 5,
            Currency = 6,
            Date = 7,
            BSTR = 8,
            IDispatch = 9,
            Error = 10,
            Boolean = 11,
            Variant = 12,
            IUnknown = 13,
            Decimal = 14,
            TinyInt = 16,
            UnsignedTinyInt = 17,
            UnsignedSmallInt = 18,
            UnsignedInt = 19,
            BigInt = 20,
            UnsignedBigInt = 21,
            Filetime = 64,
            Guid = 72,
            Binary = 128,
            Char = 129,
            WChar = 130,
            Numeric = 131,
            DBDate = 133,
            DBTime = 134,
            DBTimeStamp = 135,
            PropVariant = 138,
            VarNumeric = 139,
            VarChar = 200,
            LongVarChar = 201,
            VarWChar = 202,
            LongVarWChar = 203,
            VarBinary = 204,
            LongVarBinary = 205
        };
        
        public const string DBName_MASTER = "ALNOTIA_MASTER";
        public const string DBName = "ALNOTIA";
        public const string DBREL_TableName = "DBREL";
        /// <summary>
        /// Folder of the installation where the updater saves it and ALNOTIA (DBName + ".dat_bak")
        /// before updating; Restore restores from it.
        /// </summary>
        public const string BACKUP_FOLDER = "Backup";

        public const string DBAccess_FOLDER = "SDDb";
        public const string DBAccess_NAMEMASTER = "SDAlnotiaMASTER.tnet";
        public const string DBAccess_NAMESLAVE = "SDAlnotia.tnet";

        /// <summary>
        /// Builds a new list on each call. Both lower-case and upper-case spellings are listed,
        /// because a case-sensitive match would otherwise miss one of them. A mixed spelling such
        /// as ".Mdf" is still not in the list.
        /// </summary>
        public static System.Collections.ArrayList EstensioniNoBackup() {
            System.Collections.ArrayList aRet = new System.Collections.ArrayList();
            aRet.Add(".mdf"); aRet.Add(".ldf");
            aRet.Add(".MDF"); aRet.Add(".LDF");
            return aRet;
        }
    }
}
