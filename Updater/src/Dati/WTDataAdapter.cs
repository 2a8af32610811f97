using System;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Updater.Dati
{
	
	/// <summary>
	/// gestisce gli adapter per le tabelle di riferimento, a seconda della connessione l'adapter  sia instanziato tra Sql Native o Ole Db attraverso la connessione, supporta transazioni e comandi
	/// </summary>
	public class WTDataAdapter
	{
		
		private SqlDataAdapter _da;
		private OleDbDataAdapter _daOleDb;

		/// <summary>
		/// Costruttore della classe che attraverso la connessione sceglie il data adapter da utilizzare
		/// </summary>
		/// <param name="queryString">query di selezione da utilizzare per la selezione delle informazioni</param>
		/// <param name="xConn">connessione al database</param>
		public WTDataAdapter(string queryString,WTConnection xConn)
		{
			if (xConn.sql != null){
				_da = new SqlDataAdapter (queryString,xConn.sql);
				// A timeout of 0 means no limit, so long queries are not cut off at the default 30
				// seconds. The OLE DB branch keeps the default timeout.
				_da.SelectCommand.CommandTimeout = 0;
			}else{
				_daOleDb = new OleDbDataAdapter(queryString,xConn.oleDb);
			}
		}

		/// <summary>
		/// Propriet per concedere il SqlDataAdapter
		/// </summary>
		public SqlDataAdapter sqlAdapter { 
			get { return _da; }
		}
		
		/// <summary>
		/// Propriet per concedere il OleDbDataAdapter
		/// </summary>
		public OleDbDataAdapter oleDbDataAdapter{
			get {return _daOleDb;}
		}
		
		/// <summary>
		/// Assegna un comando di inserimento a seconda dell'adapter utilizzato
		/// </summary>
		/// <param name="comm">comando di inserimento</param>
		public void SetInsertCommand(WTCommand comm){
			if (_da!=null){
				_da.InsertCommand = comm.sqlCommand;
			}else if(_daOleDb != null){
				_daOleDb.InsertCommand = comm.oledbCommand;
			}
			

		}
		
		/// <summary>
		/// assegna un comando di cancellazione a seconda dell'adapter utilizzato
		/// </summary>
		/// <param name="comm">comando di cancellazione</param>
		public void SetDeleteCommand(WTCommand comm){
			if (_da!=null){
				_da.DeleteCommand = comm.sqlCommand;
			}else if(_daOleDb != null){
				_daOleDb.DeleteCommand = comm.oledbCommand;
			}
		}
		
		/// <summary>
		/// assegna il comando di aggiornamento a seconda dell'adapter utilizzato
		/// </summary>
		/// <param name="comm">comando di aggiornamento</param>
		public void SetUpdateCommand(WTCommand comm){
			if (_da!=null){
				_da.UpdateCommand = comm.sqlCommand;
			}else if(_daOleDb != null){
				_daOleDb.UpdateCommand = comm.oledbCommand;
			}
		}

		/// <summary>
		/// assegna il comando di selezione per gli adpater utilizzati
		/// </summary>
		/// <param name="comm">comando di selezione</param>
		public void SetSelectCommand(WTCommand comm){
			if (_da!=null){
				
				//Imposto il timeout a zero in modo da eliminare il timeout di 30 Secondi
				//di default quando si eseguono alcune interrogazioni complesse
				comm.sqlCommand.CommandTimeout = 0;
				_da.SelectCommand = comm.sqlCommand;
			}else if(_daOleDb != null){
				_daOleDb.SelectCommand = comm.oledbCommand;
			}
		}

		/// <summary>
		/// Risolve il comando, quindi riempie il datatable
		/// </summary>
		/// <param name="dt">Datatable da riempire</param>
		public void Fill(System.Data.DataTable dt){
			// Fill on a DataTable lets exceptions through, as the DataSet overloads do, so a
			// caller can tell a failure from an empty result.
			try{
				if (_da !=null){
					_da.Fill(dt);				
				}
				else{
					_daOleDb.Fill(dt);
				}
			}
			catch(Exception exc){
				string _message = exc.Message;
				throw;
			}
		}
		
		/// <summary>
		/// Risolve il comando, quindi riempie il dataSet
		/// </summary>
		/// <param name="ds">DataSet da riempire</param>
		public void Fill(System.Data.DataSet ds){
			if (_da!=null){
				_da.Fill(ds);
			}else{
				_daOleDb.Fill(ds);
			}
		}
		
		/// <summary>
		/// Risolve il comando, quindi riempie il dataSet nel datatable specificato
		/// </summary>
		/// <param name="ds">DataSet da riempire</param>
		/// <param name="sNameDataTable">Datatable di destinazione</param>
		public void Fill(System.Data.DataSet ds, string sNameDataTable){
			if (_da!=null){
				_da.Fill(ds,sNameDataTable);
			}else{
				_daOleDb.Fill(ds,sNameDataTable);
			}
		}

		/// <summary>
		/// Libera la memoria occupata dall'adapter utilizzato
		/// </summary>
		public void Dispose(){
			if (_da!=null){
				_da.Dispose();
			}else{
				_daOleDb.Dispose();
			}
		}

		/// <summary>
		/// Viene eseguito l'aggiornamento del dataset
		/// </summary>
		/// <param name="ds">dataset da aggiornare</param>
		/// <returns>numero di righe aggiornate</returns>
		public int update(System.Data.DataSet ds){
			if (_da!=null){
				return _da.Update(ds);
			}else{
				return _daOleDb.Update(ds);
			}
		}
		
		/// <summary>
		/// Viene eseguito l'aggiornamento del datatable
		/// </summary>
		/// <param name="dt">datatable da aggiornare</param>
		/// <returns>numero di righe aggiornate</returns>
		public int update(System.Data.DataTable dt){
			if (_da!=null){
				return _da.Update(dt);
			}else{
				return _daOleDb.Update(dt);
			}
		}

		/// <summary>
		/// Metodo che imposta il testo del comando di selezione direttamente sul command
		/// </summary>
		/// <param name="cmd">testo da settare sul command</param>
		public void SetCommandText(string cmd){
			if (_da !=null){
				_da.SelectCommand.CommandText = cmd;
			}else{
				_daOleDb.SelectCommand.CommandText= cmd;
			}
		}
		
		/// <summary>
		/// Metodo per l'inserimento di parametri
		/// </summary>
		/// <param name="name">nome del parametro</param>
		/// <param name="type">tipo del parametro</param>
		/// <param name="v">valore del parametro</param>
		public void AddSelectParameter(string name, System.Data.SqlDbType type, object v){
			if (_da !=null){
				_da.SelectCommand.Parameters.Add(name,type);
				_da.SelectCommand.Parameters[name].Value = v;
				}
			else{
				// SQL types with no case below, or with an empty case (Binary, Float, Image), fall
				// back to VarChar for OLE DB. OLE DB binds parameters by position, so the order in
				// which they are added matters.
				System.Data.OleDb.OleDbType t = System.Data.OleDb.OleDbType.VarChar;
				switch (type){
					case System.Data.SqlDbType.Binary:break;
					case System.Data.SqlDbType.Bit :t= System.Data.OleDb.OleDbType.Boolean;break;
					case System.Data.SqlDbType.Char : t = System.Data.OleDb.OleDbType.VarChar;break;
					case System.Data.SqlDbType.DateTime:t= System.Data.OleDb.OleDbType.Date;break;
					case System.Data.SqlDbType.Decimal:t= System.Data.OleDb.OleDbType.Decimal;break;
					case System.Data.SqlDbType.Float:break;
					case System.Data.SqlDbType.Image:break;
					case System.Data.SqlDbType.Int:t= System.Data.OleDb.OleDbType.Integer;break;
					case System.Data.SqlDbType.UniqueIdentifier:t= System.Data.OleDb.OleDbType.Guid;break;
					case System.Data.SqlDbType.VarChar:t= System.Data.OleDb.OleDbType.VarChar;break;
				}
				_daOleDb.SelectCommand.Parameters.Add(name,t);
				_daOleDb.SelectCommand.Parameters[name].Value = v;
			}
		}

		/// <summary>
		/// Metodo per il settaggio di una transazione
		/// </summary>
		/// <param name="t">transazione da settare</param>
		public void SetTransaction(WTTransaction t){			
			// Only commands already set are bound. Commands assigned later through
			// SetInsertCommand and similar methods must be bound again. The transaction must
			// belong to the same provider and the same connection.
			if (_da !=null){
				_da.SelectCommand.Transaction = t.sql;
				if (_da.InsertCommand != null){
					_da.InsertCommand.Transaction = t.sql;
				}
				if (_da.UpdateCommand != null){
					_da.UpdateCommand.Transaction = t.sql;
				}
				if (_da.DeleteCommand != null){
					_da.DeleteCommand.Transaction = t.sql;
				}
			}else{
				
				
				_daOleDb.SelectCommand.Transaction = t.oleDb;
				if (_daOleDb.InsertCommand != null){
					_daOleDb.InsertCommand.Transaction = t.oleDb;
				}
				if (_daOleDb.UpdateCommand != null){
					_daOleDb.UpdateCommand.Transaction = t.oleDb;
				}
				if (_daOleDb.DeleteCommand != null){
					_daOleDb.DeleteCommand.Transaction = t.oleDb;
				}
			}

		}

		/// <summary>
		/// Metodo per settare la connessione, generalmente utilizzato se non si conosce il tipo di connessione durante la creazione
		/// </summary>
		/// <param name="conn">connessione da utilizzare</param>
		public void SetConnection(WTConnection conn){
			if (_da !=null){
				_da.SelectCommand.Connection = conn.sql;
				if (_da.InsertCommand != null){
					_da.InsertCommand.Connection = conn.sql;
				}
				if (_da.UpdateCommand != null){
					_da.UpdateCommand.Connection = conn.sql;
				}
				if (_da.DeleteCommand != null){
					_da.DeleteCommand.Connection = conn.sql;
				}
			}else{
				_daOleDb.SelectCommand.Connection = conn.oleDb;
				if (_daOleDb.InsertCommand != null){
					_daOleDb.InsertCommand.Connection = conn.oleDb;
				}
				if (_daOleDb.UpdateCommand != null){
					_daOleDb.UpdateCommand.Connection = conn.oleDb;
				}
				if (_daOleDb.DeleteCommand != null){
					_daOleDb.DeleteCommand.Connection = conn.oleDb;
				}
			}
		}
	}
}
