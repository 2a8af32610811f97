using System.Data.SqlClient;
using System.Data.OleDb;

namespace Updater.Dati
{
	/// <summary>
	/// Classe di gestione dei comandi, sia per connessioni di tipo Sql Native che per connessioni di tipo Ole Db
	/// </summary>
	public class WTCommandBuilder
	{
		private SqlCommandBuilder _cmd;
		private OleDbCommandBuilder _cmdOleDb;

		/// <summary>
		/// Costruttore della classe che attraverso la connessione inizializza gli oggetti di esecuzione
		/// </summary>
		/// <param name="da"></param>
		public WTCommandBuilder(WTDataAdapter da){
			// The builder is kept only in a field. It generates the insert, update and delete
			// commands from the adapter's select query.
			if (da.sqlAdapter != null){
				_cmd = new SqlCommandBuilder(da.sqlAdapter);
			}
			else{
				_cmdOleDb = new OleDbCommandBuilder(da.oleDbDataAdapter);
			}
		}

		/// <summary>
		/// Costruttore della classe che attraverso la connessione inizializza gli oggetti di esecuzione e gli assegna dei comandi
		/// </summary>
		/// <param name="da"></param>
		/// <param name="sqlInsertCommand"></param>
		/// <param name="sqlDeleteCommand"></param>
		/// <param name="sqlUpdateCommand"></param>
		public WTCommandBuilder(WTDataAdapter da,WTCommand sqlInsertCommand,WTCommand sqlDeleteCommand,WTCommand sqlUpdateCommand)
		{
			if (da.sqlAdapter != null){
				da.sqlAdapter.InsertCommand = sqlInsertCommand.sqlCommand;
				da.sqlAdapter.DeleteCommand = sqlDeleteCommand.sqlCommand;
				da.sqlAdapter.UpdateCommand = sqlUpdateCommand.sqlCommand;				
			}
			else{
				da.oleDbDataAdapter.InsertCommand = sqlInsertCommand.oledbCommand;
				da.oleDbDataAdapter.DeleteCommand = sqlDeleteCommand.oledbCommand;
				da.oleDbDataAdapter.UpdateCommand = sqlUpdateCommand.oledbCommand;	
			}
		}
	}
}
