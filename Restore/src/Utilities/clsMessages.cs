/*
 * Holds the restore tool's display texts in Italian and English and looks them up by key. The
 * constructor fills one Hashtable per language, each holding every text under its key string.
 * GetMessage picks the table from the current language, so one instance serves the caption,
 * labels, tooltips and progress messages, and CurrLang can switch language later. An unknown key
 * returns a readable placeholder instead of throwing.
 */
using System.Collections;
using System.Windows.Forms;

namespace Restore.Utilities
{
    /// <summary>
    /// Classe che racchiude tutti i messaggi del Restore
    /// </summary>
    public class clsMessages
    {
        public const string MAIN_APP            = "Tele.NET";
        /// <summary>
        /// Keys of the window caption and the path label texts; lookups match the string value, so
        /// LAB_PATH finds its text under "MainApplicationPath".
        /// </summary>
        public const string LAB_CAPTION         = "Titolo";
        public const string LAB_PATH            = "MainApplicationPath";

        /// <summary>
        /// Keys of the button tooltip texts, shared by both tables.
        /// </summary>
        public const string TT_BTN_CLOSE        = "CLOSE";
        public const string TT_BTN_COPY         = "COPY";
        public const string TT_BTN_UPDATE       = "UPDATE";
        public const string TT_BTN_SEARCH       = "SEARCH";

        /// <summary>
        /// Keys of the progress and error messages. The table key is the field's value, not its
        /// name: MSG_RESTORE_DB is stored and looked up as "MSG_RES_DB". These are instance fields
        /// read once by the constructor, so a value assigned after construction is not a key in
        /// either table.
        /// </summary>
        public string MSG_START                 = "MSG_START";
        public string MSG_NO_FIND               = "MSG_NO_FIND";
        public string MSG_OK_FIND               = "MSG_OK_FIND";
        public string MSG_FIND                  = "MSG_FIND";
        public string MSG_NO_CONFIG             = "MSG_NO_CONFIG";
        public string MSG_RESTORE_DB            = "MSG_RES_DB";
        public string MSG_RESTORE_EXE           = "MSG_RES_EXE";
        public string MSG_END_OK                = "MSG_END_OK";
        public string MSG_END_NO                = "MSG_END_NO";
        public string MSG_ERR                   = "MSG_ERR";
        public string MSG_ABORT                 = "MSG_ABORT";
        public string MSG_APPSTART              = "MSG_APPSTART";
        public string MSG_TRYDOWN               = "MSG_TRYDOWN";
        public string MSG_INI                   = "MSG_INI";
        public string MSG_NOBAKCUP              = "MSG_NOBAKCUP";

        /// <summary>
        /// Italian texts copied into htMessage_IT by the constructor.
        /// </summary>
        public string IT_LAB_CAPTION            = "Tele.NET Restore";
        public string IT_LAB_PATH               = "Path Tele.NET";

        /// <summary>
        /// Tooltip texts, stored under the TT_BTN_ keys.
        /// </summary>
        public string IT_TT_BTN_CLOSE           = "Chiudi";
        public string IT_TT_BTN_COPY            = "Copia";
        public string IT_TT_BTN_UPDATE          = "Avvia ripristino";
        public string IT_TT_BTN_SEARCH          = "Sfoglia";

        public string IT_MSG_APPSTART           = "AlnoTia risulta in esecuzione, per eseguire il ripristino, AlnoTia deve essere chiuso";
        public string IT_MSG_START              = "Avvio ripristino ...";
        public string IT_MSG_FIND               = "Ricerca della directory di installazione di Tele.NET ... ";
        public string IT_MSG_NO_FIND            = "Directory di installazione di Tele.NET non trovata! \n Per procedere occorre indicare la directory di installazione.";
        public string IT_MSG_OK_FIND            = "directory di installazione di Tele.NET trovata: ";
        public string IT_MSG_ATT_DB             = "Collego DB aggiornamento";
        public string IT_MSG_DET_DB             = "Scollego DB aggiornamento";
        public string IT_MSG_RESTORE_DB         = "Eseguo il rispristino del database";
        public string IT_MSG_RESTORE_EXE        = "Eseguo il rispristino degli eseguibili";
        public string IT_MSG_SINCRO_STR         = "Eseguo sincronizzazione della struttura delle tabelle";
        public string IT_MSG_SINCRO_CONT        = "Eseguo sincronizzazione del contenuto delle tabelle";
        public string IT_MSG_UPDATE_CLIENT      = "Eseguo aggiornamento del client";
        public string IT_MSG_END_OK             = "Ripristino eseguito correttamente";
        public string IT_MSG_END_NO             = "ATTENZIONE: Ripristino NON eseguito correttamente";
        public string IT_MSG_ERR                = "ERRORE: ";
        public string IT_MSG_ABORT              = "ATTENZIONE: Ripristino abortito!";
        public string IT_MSG_ALREADYUPD         = "ATTENZIONE: DB già aggiornato!";
        public string IT_MSG_TRYDOWN            = "ATTENZIONE: il client risulta già aggiornato!";
        public string IT_MSG_INI                = "Ripristino della versione di AlnoTia precedente all'ultimo aggiornamento eseguito";
        public string IT_MSG_NOBAKCUP           = "Tele.NET Restore: non esiste la directory di backup del sistema creata dall'updater. Non è possibile effettuare l'operazione di ripristino!";
        public string IT_MSG_NO_CONFIG          = "File di configurazione non trovato. Verificare che nella directory di installazione sia presente il file Configurazione.xml.";

        /// <summary>
        /// English texts copied into htMessage_EN; both tables end up with the same set of keys, so
        /// switching language never turns a found key into a missing one.
        /// </summary>
        public string EN_LAB_CAPTION            = "Tele.NET Restore";
        public string EN_LAB_PATH               = "Path Tele.NET";

        public string EN_TT_BTN_CLOSE           = "Close";
        public string EN_TT_BTN_COPY            = "Copy";
        public string EN_TT_BTN_UPDATE          = "Start recovery";
        public string EN_TT_BTN_SEARCH          = "To page through";

        public string EN_MSG_APPSTART           = "Alnotia is working, for starting recovery Alnotia has to be closed";
        public string EN_MSG_START              = "Starting recovery ...";
        public string EN_MSG_FIND               = "Search of Tele.NET installation directory ...";
        public string EN_MSG_NO_FIND            = "Tele.NET installation directory not found! For going on to indicate installation directory.";
        public string EN_MSG_OK_FIND            = "Tele.NET installation directory found: ";
        public string EN_MSG_NO_CONFIG          = "Configuration file not found! You must verify that into installation directory there is a file called Configurazione.xml.";
        public string EN_MSG_RESTORE_DB         = "Database recovery in process";
        public string EN_MSG_RESTORE_EXE        = "Executables recovery in process";
        public string EN_MSG_END_OK             = "Recovery correctly done";
        public string EN_MSG_END_NO             = "WARNING: Recovery NOT correctly done";
        public string EN_MSG_ERR                = "ERROR: ";
        public string EN_MSG_ABORT              = "WARNING: Recovery aborted!";
        public string EN_MSG_TRYDOWN            = "WARNING: the client has been already updated!";
        public string EN_MSG_INI                = "Recovery of AlnoTia release previous the last update executed";
        public string EN_MSG_NOBAKCUP           = "Tele.NET Restore: the system backup directory created by updater does not exist. Recovery operation cannot be done! ";

        /// <summary>
        /// One table per language, mapping key string to text; filled only in the constructor.
        /// </summary>
        Hashtable htMessage_IT = new Hashtable(); //italiano
        Hashtable htMessage_EN = new Hashtable(); //english
        /// <summary>
        /// Overwritten by the constructor, so this default never reaches GetMessage; any language
        /// other than exactly "IT" reads the English table.
        /// </summary>
        string _sLang = "EN"; //Default message will be returned

        public clsMessages(string sLanguage)
        {
            // Stored as given without checks; "it", "ITA" or null all select English in
            // GetMessage.
            _sLang = sLanguage;

            // Hashtable.Add throws ArgumentException on a duplicate key, so the key values must
            // stay distinct; they are, so construction succeeds. The order of the Add calls does
            // not matter.
            htMessage_IT.Add(LAB_CAPTION, IT_LAB_CAPTION);
            htMessage_IT.Add(LAB_PATH, IT_LAB_PATH);
            htMessage_IT.Add(TT_BTN_CLOSE, IT_TT_BTN_CLOSE);
            htMessage_IT.Add(TT_BTN_COPY, IT_TT_BTN_COPY);
            htMessage_IT.Add(TT_BTN_UPDATE, IT_TT_BTN_UPDATE);
            htMessage_IT.Add(TT_BTN_SEARCH, IT_TT_BTN_SEARCH);
            htMessage_IT.Add(MSG_RESTORE_DB, IT_MSG_RESTORE_DB);
            htMessage_IT.Add(MSG_RESTORE_EXE, IT_MSG_RESTORE_EXE);
            htMessage_IT.Add(MSG_START, IT_MSG_START);
            htMessage_IT.Add(MSG_NO_FIND, IT_MSG_NO_FIND);
            htMessage_IT.Add(MSG_OK_FIND, IT_MSG_OK_FIND);
            htMessage_IT.Add(MSG_FIND, IT_MSG_FIND);
            htMessage_IT.Add(MSG_NO_CONFIG, IT_MSG_NO_CONFIG);
            htMessage_IT.Add(MSG_END_OK, IT_MSG_END_OK);
            htMessage_IT.Add(MSG_END_NO, IT_MSG_END_NO);
            htMessage_IT.Add(MSG_ERR, IT_MSG_ERR);
            htMessage_IT.Add(MSG_ABORT, IT_MSG_ABORT);
            htMessage_IT.Add(MSG_APPSTART, IT_MSG_APPSTART);
            htMessage_IT.Add(MSG_TRYDOWN, IT_MSG_TRYDOWN);
            htMessage_IT.Add(MSG_INI, IT_MSG_INI);
            htMessage_IT.Add(MSG_NOBAKCUP, IT_MSG_NOBAKCUP);

            // The English table gets the same 21 keys in a different order.
            htMessage_EN.Add(LAB_CAPTION, EN_LAB_CAPTION);
            htMessage_EN.Add(LAB_PATH, EN_LAB_PATH);
            htMessage_EN.Add(TT_BTN_CLOSE, EN_TT_BTN_CLOSE);
            htMessage_EN.Add(TT_BTN_COPY, EN_TT_BTN_COPY);
            htMessage_EN.Add(TT_BTN_UPDATE, EN_TT_BTN_UPDATE);
            htMessage_EN.Add(TT_BTN_SEARCH, EN_TT_BTN_SEARCH);
            htMessage_EN.Add(MSG_RESTORE_DB, EN_MSG_RESTORE_DB);
            htMessage_EN.Add(MSG_RESTORE_EXE, EN_MSG_RESTORE_EXE);
            htMessage_EN.Add(MSG_START, EN_MSG_START);
            htMessage_EN.Add(MSG_NO_FIND, EN_MSG_NO_FIND);
            htMessage_EN.Add(MSG_OK_FIND, EN_MSG_OK_FIND);
            htMessage_EN.Add(MSG_FIND, EN_MSG_FIND);
            htMessage_EN.Add(MSG_END_OK, EN_MSG_END_OK);
            htMessage_EN.Add(MSG_END_NO, EN_MSG_END_NO);
            htMessage_EN.Add(MSG_ERR, EN_MSG_ERR);
            htMessage_EN.Add(MSG_ABORT, EN_MSG_ABORT);
            htMessage_EN.Add(MSG_APPSTART, EN_MSG_APPSTART);
            htMessage_EN.Add(MSG_NO_CONFIG, EN_MSG_NO_CONFIG);
            htMessage_EN.Add(MSG_TRYDOWN, EN_MSG_TRYDOWN);
            htMessage_EN.Add(MSG_INI, EN_MSG_INI);
            htMessage_EN.Add(MSG_NOBAKCUP, EN_MSG_NOBAKCUP);
        }
        /// <summary>
        /// return or set the message language
        /// </summary>
        public string CurrLang
        {
            get
            {
                return _sLang;
            }
            // Takes effect on the next GetMessage call, since both tables already exist and
            // nothing is rebuilt.
            set
            {
                _sLang = value;
            }
        }
        /// <summary>
        /// return a message from specifing the message key
        /// </summary>
        /// <param name="sKey">message identify key</param>
        /// <returns>message at the specified key</returns>
        public string GetMessage(string sKey)
        {
            // Every branch below assigns sRes, so this initial empty string is never what is
            // returned.
            string sRes = string.Empty;

            // Case-sensitive comparison: only "IT" selects Italian; every other value, including
            // null, falls to the English branch.
            if (_sLang == "IT")
            {
                try
                {
                    // A missing key yields a placeholder naming the key instead of throwing, e.g.
                    // GetMessage("MSG_X") in Italian returns Impossibile trovare la chiave
                    // 'MSG_X'!.
                    if (htMessage_IT.ContainsKey(sKey))
                        sRes = htMessage_IT[sKey].ToString();
                    else
                        sRes = "Impossibile trovare la chiave '" + sKey + "'!";
                }
                catch
                {
                    // Reached when the lookup throws, as ContainsKey does for a null key; the null
                    // concatenates as empty, so the text ends with ''!.
                    sRes = "Errore nella risoluzione della chiave '" + sKey + "'!";
                }
            }
            else
            {
                // The English branch mirrors the Italian one with English placeholders, so a
                // missing key still gives readable text.
                try
                {
                    // Example: GetMessage("MSG_RES_DB") with CurrLang "EN" returns "Database
                    // recovery in process", while with "IT" it returns "Eseguo il rispristino del
                    // database".
                    if (htMessage_EN.ContainsKey(sKey))
                        sRes = htMessage_EN[sKey].ToString();
                    else
                        sRes = "Not find translation of '" + sKey + "'!";
                }
                catch
                {
                    sRes = "Error in translation '" + sKey + "'!";
                }
            }

            // The caller always gets a string to show, either the text or a placeholder, never
            // null or an exception.
            return sRes;
        }

    }
}
