/*
 * Shared constants: progress icon indices, the main executable and process names, the
 * configuration file name with the element and field names read from it, the database type and
 * name, and extensions excluded from local backup.
 */
using System.Collections;


namespace Restore.Dati
{
    public class COSTANTI
    {
        //Costanti che definiscono la lista delle icone caricate per la visualizzazione dell' avanzamento
        public const int ICON_START = 0;
        /// <summary>
        /// Positions in the loaded icon list, so they follow that list's order, not declaration
        /// order.
        /// </summary>
        public const int ICON_SEARCH = 3;
        public const int ICON_UPDATE = 2;
        public const int ICON_OK = 1;
        public const int ICON_ERR = 4;
        public const int ICON_LICENZE = 5;

        public const string MAIN_APP = "AlnoTia.exe";
        public const string MAIN_Process = "AlnoTia";
        //Configurazione XML
        public const string CONFIG = "Configurazione.xml";

        /// <summary>
        /// Element whose first record XMLConfig.GetKey reads; the KEY_ values below are its field
        /// names.
        /// </summary>
        public const string CONFIG_TABLE = "NODO";

        public const string KEY_CONN = "ConnString";
        public const string KEY_LANG = "LINGUA";
        public const string KEY_SRVNAME = "Server";
        public const string KEY_USR = "USRID";
        public const string KEY_PWD = "USRPWD";

        public const DBTipo DBTYPE = DBTipo.MSSQL; // enum di quello che c'è qui sotto
        public enum DBTipo { Access, MSSQL }

        public const string DBName = "ALNOTIA";
        /// <summary>
        /// Folder of the installation where Updater saved it and ALNOTIA (DBName + ".dat_bak")
        /// before the last update.
        /// </summary>
        public const string BACKUP_FOLDER = "Backup";
        
        /// <summary>
        /// return an arraylist with the file extensions not to "backup"
        /// when we engage backup on local machine
        /// </summary>
        /// <returns></returns>
        public static ArrayList EstensioniNoBackup()
        {
            ArrayList oRes = new ArrayList();
            // Each casing is listed separately because string equality is case-sensitive; ".Mdf"
            // is not matched.
            oRes.Add(".mdf");
            oRes.Add(".ldf");
            oRes.Add(".MDF");
            oRes.Add(".LDF");
            oRes.Add(".mdf_OLD");
            oRes.Add(".ldf_OLD");
            oRes.Add(".MDF_OLD");
            oRes.Add(".LDF_OLD");
            oRes.Add(".dat_bak");

            return oRes;
        }
    }
}
