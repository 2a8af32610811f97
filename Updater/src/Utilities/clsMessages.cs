/*
 * Turns label, tooltip and status-message keys into Italian or English text for the updater's
 * interface. The constructor fills two hashtables, one per language, each mapping a key string to
 * its translated text. GetMessage chooses a table from the current language code and looks the key
 * up there. CurrLang can be changed at any time, and later lookups then use the other table
 * without rebuilding anything.
 */
using System.Windows.Forms;

namespace Updater.Utilities
{
	/// <summary>
	/// Callers hold an instance rather than static members, because the key and text fields below
	/// are instance fields and the chosen language is per instance.
	/// </summary>
	public class clsMessages
	{
		public const string MAIN_APP = "Tele.NET";		
		public const string LAB_CAPTION="Titolo";
		public const string LAB_PATH="MainApplicationPath";


		/// <summary>
		/// These constants are lookup keys. The text each one maps to comes from the IT_ and EN_
		/// fields of the same suffix.
		/// </summary>
		public const string TT_BTN_CLOSE = "CLOSE";
		public const string TT_BTN_COPY = "COPY";
		public const string TT_BTN_UPDATE = "UPDATE";
		public const string TT_BTN_SEARCH = "SEARCH";
	
		/// <summary>
		/// Lookups go by each field's string value, not its name. For example, MSG_RESTORE_DB must
		/// be looked up as "MSG_RES_DB". The tables keep the values the fields held when the
		/// constructor ran, so changing a field afterwards does not change any key.
		/// </summary>
		public string MSG_START="MSG_START";
		public string MSG_NO_FIND="MSG_NO_FIND";
		public string MSG_NO_CONFIG="MSG_NO_CONFIG";
		public string MSG_OK_FIND="MSG_OK_FIND";
		public string MSG_FIND="MSG_FIND";
		public string MSG_ATT_DB="MSG_ATT_DB";
		public string MSG_DET_DB="MSG_DET_DB";
		public string MSG_BACKUP = "MSG_BACKUP";
		public string MSG_ALREADYUPD = "MSG_ALREADYUPD";
		public string MSG_ALREADYBACK = "MSG_ALREADYBACK";
		public string MSG_SINCRO_STR="MSG_SINCRO_STR";
		public string MSG_SINCRO_CONT="MSG_SINCRO_CONT";
		public string MSG_SINCRO_INDEX="MSG_SINCRO_INDEX";
		public string MSG_UPDATE_CLIENT="MSG_UPDATE_CLIENT";
		public string MSG_END_OK="MSG_END_OK";
		public string MSG_END_NO="MSG_END_NO";
		public string MSG_ERR="MSG_ERR";
		public string MSG_ABORT="MSG_ABORT";
		public string MSG_APPSTART="MSG_APPSTART";
		public string MSG_TRYDOWN="MSG_TRYDOWN";
		public string MSG_RESTORE_DB = "MSG_RES_DB";
		public string MSG_RESTORE_EXE = "MSG_RES_EXE";

		/// <summary>
		/// Italian texts, stored under the matching key in the constructor.
		/// </summary>
		public string IT_LAB_CAPTION="Tele.NET Updater";
		public string IT_LAB_PATH="Path Tele.NET";

		public string IT_TT_BTN_CLOSE = "Chiudi";
		public string IT_TT_BTN_COPY = "Copia";
		public string IT_TT_BTN_UPDATE = "Avvia aggiornamento";
		public string IT_TT_BTN_SEARCH = "Sfoglia";

		public string IT_MSG_APPSTART="AlnoTia risulta in esecuzione, per eseguire l'aggiornamento AlnoTia deve essere chiuso";
		public string IT_MSG_START="Avvio aggiornamento ...";
		public string IT_MSG_FIND="Ricerca della directory di installazione di Tele.NET ... ";
		public string IT_MSG_NO_FIND="Directory di installazione di Tele.NET non trovata! \n Per procedere occorre indicare la directory di installazione.";
		public string IT_MSG_NO_CONFIG="File di configurazione non trovato. Verificare che nella directory di installazione sia presente il file Configurazione.xml.";
		public string IT_MSG_OK_FIND="directory di installazione di Tele.NET trovata: ";
		public string IT_MSG_ATT_DB="Collego DB aggiornamento";
		public string IT_MSG_DET_DB="Scollego DB aggiornamento";
		public string IT_MSG_BACKUP= "Eseguo backup di sistema";
		public string IT_MSG_ALREADYBACK = "Files già in backup. Eseguo un nuovo backup?";
		public string IT_MSG_SINCRO_STR="Eseguo sincronizzazione della struttura delle tabelle";
		public string IT_MSG_SINCRO_CONT="Eseguo sincronizzazione del contenuto delle tabelle";
		public string IT_MSG_SINCRO_INDEX="Eseguo la ricostruzione degli indici del database. Non interrompere l'operazione, occorre attendere alcuni minuti.";
		public string IT_MSG_UPDATE_CLIENT="Eseguo aggiornamento del client";
		public string IT_MSG_END_OK="Aggiornamento eseguito correttamente";
		public string IT_MSG_END_NO="ATTENZIONE: Aggiornamento NON eseguito correttamente";
		public string IT_MSG_ERR="ERRORE: ";
		public string IT_MSG_ABORT="ATTENZIONE: Aggiornamento abortito!";
		public string IT_MSG_ALREADYUPD = "ATTENZIONE: DB già aggiornato!";
		public string IT_MSG_TRYDOWN = "ATTENZIONE: il client risulta già aggiornato!";
		public string IT_MSG_RESTORE_DB = "Eseguo il rispristino del database";
		public string IT_MSG_RESTORE_EXE = "Eseguo il rispristino degli eseguibili";
		
		/// <summary>
		/// English texts, paired with the same keys as the Italian ones, so both tables cover the
		/// same key set.
		/// </summary>
		public string EN_LAB_CAPTION="Tele.NET Updater";
		public string EN_LAB_PATH="Path Tele.NET";

		public string EN_TT_BTN_CLOSE = "Close";
		public string EN_TT_BTN_COPY = "Copy";
		public string EN_TT_BTN_UPDATE = "Start updating";
		public string EN_TT_BTN_SEARCH = "To page through";


		public string EN_MSG_APPSTART="Alnotia is working, for starting recovery Alnotia has to be closed";
		public string EN_MSG_START="Starting updating ...";
		public string EN_MSG_FIND="Search of Tele.NET installation directory ...";
		public string EN_MSG_NO_CONFIG="Configuration file not found! You must verify that into installation directory there is a file called Configurazione.xml.";
		public string EN_MSG_NO_FIND="Tele.NET installation directory not found! For going on to indicate installation directory";
		public string EN_MSG_OK_FIND="Tele.NET installation directory found: ";
		public string EN_MSG_ATT_DB="Connecting updating DB";
		public string EN_MSG_DET_DB="Disonnecting updating DB";
		public string EN_MSG_BACKUP="Executing system backup";
		public string EN_MSG_ALREADYBACK = "Files already in backup. Do I run a new backup?";
		public string EN_MSG_SINCRO_STR="Executing table structure synchronization";
		public string EN_MSG_SINCRO_CONT="Executing table contents synchronization";
		public string EN_MSG_SINCRO_INDEX="Executing database index reconstruction. Do not interrupt the operation, it takes to wait for some minutes.";
		public string EN_MSG_UPDATE_CLIENT="Client updating in process";
		public string EN_MSG_END_OK="Updating correctly done";
		public string EN_MSG_END_NO="WARNING: Updating NOT correctly done";
		public string EN_MSG_ERR="ERROR: ";
		public string EN_MSG_ABORT="WARNING: Updating aborted!";
		public string EN_MSG_ALREADYUPD="WARNING: the DB has been already updated!";
		public string EN_MSG_TRYDOWN ="WARNING: the client has been already updated!";
		public string EN_MSG_RESTORE_DB = "Database recovery in process";
		public string EN_MSG_RESTORE_EXE = "Executables recovery in process";

		/// <summary>
		/// One table per language. Both are filled only in the constructor and only read
		/// afterwards.
		/// </summary>
		private System.Collections.Hashtable htMessage_IT = new System.Collections.Hashtable();
		private System.Collections.Hashtable htMessage_EN = new System.Collections.Hashtable();
		/// <summary>
		/// The constructor always overwrites this default. Only the exact, case-sensitive value
		/// "IT" selects Italian; "it", "EN", null or any other value selects English.
		/// </summary>
		private string _sLang = "EN";

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a duplicate key. Every key value added here
		/// must therefore be distinct, or construction fails. New messages need an entry in both
		/// tables; otherwise the missing language returns the not-found text instead.
		/// </summary>
		public clsMessages(string sLanguage)
		{
			_sLang = sLanguage;
			// Italian table: caption and path labels first, then button tooltips, then status
			// messages.
			htMessage_IT.Add(LAB_CAPTION,IT_LAB_CAPTION);			
			htMessage_IT.Add(LAB_PATH,IT_LAB_PATH);
		
			htMessage_IT.Add(TT_BTN_CLOSE,IT_TT_BTN_CLOSE);
			htMessage_IT.Add(TT_BTN_COPY,IT_TT_BTN_COPY);
			htMessage_IT.Add(TT_BTN_UPDATE,IT_TT_BTN_UPDATE);
			htMessage_IT.Add(TT_BTN_SEARCH,IT_TT_BTN_SEARCH);
	
		
			htMessage_IT.Add(MSG_START,IT_MSG_START);
			htMessage_IT.Add(MSG_NO_FIND,IT_MSG_NO_FIND);
			htMessage_IT.Add(MSG_NO_CONFIG,IT_MSG_NO_CONFIG);
			htMessage_IT.Add(MSG_OK_FIND,IT_MSG_OK_FIND);
			htMessage_IT.Add(MSG_FIND,IT_MSG_FIND);
			htMessage_IT.Add(MSG_ATT_DB,IT_MSG_ATT_DB);
			htMessage_IT.Add(MSG_DET_DB,IT_MSG_DET_DB);
			htMessage_IT.Add(MSG_BACKUP, IT_MSG_BACKUP);
			htMessage_IT.Add(MSG_SINCRO_STR,IT_MSG_SINCRO_STR);
			htMessage_IT.Add(MSG_SINCRO_CONT,IT_MSG_SINCRO_CONT);
			htMessage_IT.Add(MSG_UPDATE_CLIENT,IT_MSG_UPDATE_CLIENT);
			htMessage_IT.Add(MSG_END_OK,IT_MSG_END_OK);
			htMessage_IT.Add(MSG_END_NO,IT_MSG_END_NO);
			htMessage_IT.Add(MSG_ERR,IT_MSG_ERR);
			htMessage_IT.Add(MSG_ABORT,IT_MSG_ABORT);
			htMessage_IT.Add(MSG_APPSTART,IT_MSG_APPSTART);
			htMessage_IT.Add(MSG_ALREADYUPD,IT_MSG_ALREADYUPD);
			htMessage_IT.Add(MSG_TRYDOWN,IT_MSG_TRYDOWN);
			htMessage_IT.Add(MSG_SINCRO_INDEX, IT_MSG_SINCRO_INDEX);
			htMessage_IT.Add(MSG_ALREADYBACK,IT_MSG_ALREADYBACK);
			htMessage_IT.Add(MSG_RESTORE_DB,IT_MSG_RESTORE_DB);
			htMessage_IT.Add(MSG_RESTORE_EXE,IT_MSG_RESTORE_EXE);
		

			// English table, holding the same keys as the Italian one.
			htMessage_EN.Add(LAB_CAPTION,EN_LAB_CAPTION);			
			htMessage_EN.Add(LAB_PATH,EN_LAB_PATH);

			htMessage_EN.Add(TT_BTN_CLOSE,EN_TT_BTN_CLOSE);
			htMessage_EN.Add(TT_BTN_COPY,EN_TT_BTN_COPY);
			htMessage_EN.Add(TT_BTN_UPDATE,EN_TT_BTN_UPDATE);
			htMessage_EN.Add(TT_BTN_SEARCH,EN_TT_BTN_SEARCH);

			htMessage_EN.Add(MSG_START,EN_MSG_START);
			htMessage_EN.Add(MSG_NO_FIND,EN_MSG_NO_FIND);
			htMessage_EN.Add(MSG_NO_CONFIG,EN_MSG_NO_CONFIG);
			htMessage_EN.Add(MSG_OK_FIND,EN_MSG_OK_FIND);
			htMessage_EN.Add(MSG_FIND,EN_MSG_FIND);
			htMessage_EN.Add(MSG_ATT_DB,EN_MSG_ATT_DB);
			htMessage_EN.Add(MSG_DET_DB,EN_MSG_DET_DB);
			htMessage_EN.Add(MSG_BACKUP, EN_MSG_BACKUP);
			htMessage_EN.Add(MSG_SINCRO_STR,EN_MSG_SINCRO_STR);
			htMessage_EN.Add(MSG_SINCRO_CONT,EN_MSG_SINCRO_CONT);
			htMessage_EN.Add(MSG_UPDATE_CLIENT,EN_MSG_UPDATE_CLIENT);
			htMessage_EN.Add(MSG_END_OK,EN_MSG_END_OK);
			htMessage_EN.Add(MSG_END_NO,EN_MSG_END_NO);
			htMessage_EN.Add(MSG_ERR,EN_MSG_ERR);
			htMessage_EN.Add(MSG_ABORT,EN_MSG_ABORT);
			htMessage_EN.Add(MSG_APPSTART,EN_MSG_APPSTART);
			htMessage_EN.Add(MSG_ALREADYUPD,EN_MSG_ALREADYUPD);
			htMessage_EN.Add(MSG_TRYDOWN,EN_MSG_TRYDOWN);
			htMessage_EN.Add(MSG_SINCRO_INDEX, EN_MSG_SINCRO_INDEX);
			htMessage_EN.Add(MSG_ALREADYBACK,EN_MSG_ALREADYBACK);
			htMessage_EN.Add(MSG_RESTORE_DB,EN_MSG_RESTORE_DB);
			htMessage_EN.Add(MSG_RESTORE_EXE,EN_MSG_RESTORE_EXE);

		
		}
		/// <summary>
		/// Setting this switches the language for every later GetMessage call on this instance. It
		/// is not checked, so an unknown code simply means English.
		/// </summary>
		public string CurrLang{
			get { return _sLang; }
			set { _sLang= value; }
		}
		/// <summary>
		/// Never throws and never returns null: a missing or unreadable key produces a message that
		/// embeds the key. With the language set to "IT", GetMessage("X") returns "Impossibile
		/// trovare la chiave 'X'!". With any other language, the same call returns "Not find
		/// translation of 'X'!".
		/// </summary>
		public string GetMessage(string sKey){
			string sMessage= string.Empty;

			// Both branches apply the same pattern to different tables. Any change to the lookup
			// rules has to be made in both branches.
			if (_sLang == "IT"){
				try{
					if (htMessage_IT.ContainsKey(sKey)){
						// Values are stored as strings, so ToString returns the stored text
						// unchanged.
						sMessage =         htMessage_IT[sKey].ToString();
					}
					else{
						sMessage="Impossibile trovare la chiave '"+ sKey +"'!";
					}
				}
				catch{
					sMessage = "Errore nella risoluzione della chiave '"+ sKey +"'!";
				}
			} else{	
				try{
					if (htMessage_EN.ContainsKey(sKey)){
						sMessage = htMessage_EN[sKey].ToString();
					}
					else{
						sMessage="Not find translation of '"+ sKey +"'!";
					}
				}
				catch{
					// The English counterpart of the Italian catch. A null key here yields "Error
					// in translation ''!".
					sMessage = "Error in translation '"+ sKey +"'!";
				}
			}

			// Only one of the two branches assigns a value, so the string.Empty start value is
			// never the result that gets returned.
			return sMessage;
		}


	}
}
