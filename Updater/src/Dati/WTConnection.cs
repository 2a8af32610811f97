using System;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Updater.Dati
{
	/// <summary>
	/// Classe di gestione della connessione al database sia per Sql Native sia per provider ole db, contiene quindi i metodi necessari alla gestione completa di connessione, transazione ed esecuzione comandi
	/// attraverso la connessione stessa
	/// </summary>
	public class WTConnection
	{
		#region Variabili locali
		/// <summary>
		/// Oggetto per la gestione della connessione
		/// </summary>
		private SqlConnection _sqlConn;
		/// <summary>
		/// Oggetto per la gestione della connessione
		/// </summary>
		private OleDbConnection _oleDbConn;
		private String _cnn;
		#endregion
		/// <summary>
		/// Costruttore della classe che crea l'oggetto connessione di Sql Native o Ole Db in base alla stringa di connessione inserita
		/// </summary>
		/// <param name="connString">Stringa di connessione</param>
		public WTConnection(string connString)
		{
			_cnn = connString;
			// The check is case-sensitive. Any string containing "Provider" goes to OLE DB,
			// everything else to SqlClient. So "provider=" in lower case would be handed to
			// SqlClient.
			if (connString.IndexOf("Provider") >=0){
				_oleDbConn = new OleDbConnection(_cnn);
			} 
			else{
				_sqlConn = new SqlConnection(connString);
			}
		}

		/// <summary>
		/// Propriet di sola lettura per il recupero della stringa di connessione
		/// </summary>
		public string connectionString{
			get{
				return _cnn;
			}
		}

		/// <summary>
		/// Propriet per il recupero dell'oggetto di tipo SqlConnection
		/// </summary>
		public SqlConnection sql{
			get{
				return _sqlConn;
			}
		}

		/// <summary>
		/// Propriet per la verifica che la connessione sia di tipo Sql Native
		/// </summary>
		public bool isSql{
			get{
				return _sqlConn != null ;
			}
		}

		/// <summary>
		/// Propriet per il recupero dell'oggetto di tipo OleDbConnection
		/// </summary>
		public OleDbConnection oleDb{
			get{
				return _oleDbConn;
			}
		}
		
		/// <summary>
		/// Propriet per la verifica che la connessione sia di tipo Ole Db
		/// </summary>
		public bool isOleDb{
			get{
				return _oleDbConn != null;
			}
		}
		
		/// <summary>
		/// Metodo che chiama il metodo close della connessione utilizzata
		/// </summary>
		public void Close(){
			if (_sqlConn != null){
				_sqlConn.Close();
			}else if (_oleDbConn != null){
				_oleDbConn.Close();
			}
		}
		
		/// <summary>
		/// Metodo che richiama il metodo dispose della connessione utilizzata
		/// </summary>
		public void Dispose(){
			if (_sqlConn != null){
				_sqlConn.Dispose();
			}else if (_oleDbConn != null){
				_oleDbConn.Dispose();
			}
		}
		
		/// <summary>
		/// Metodo che inizializza un oggetto transazione appoggiandosi alla connessione precedentemente aperta
		/// </summary>
		/// <returns></returns>
		public WTTransaction BeginTrans(){
			if (_sqlConn != null){
				SqlTransaction sqlTrans;
				try{
					// BeginTransaction needs an open connection. Any failure returns null instead
					// of throwing, so the caller must check for null.
					sqlTrans = _sqlConn.BeginTransaction();
					return new WTTransaction(sqlTrans);
				}
				catch(Exception exc){
					string _message = exc.Message;
					return null;
				}
			}else if (_oleDbConn != null){
				OleDbTransaction oleDBtrans;
				try{
					oleDBtrans = _oleDbConn.BeginTransaction();
					return new WTTransaction(oleDBtrans);
				}
				catch(Exception exc){
					string _message = exc.Message;
					return null;
				}

			}else{
				return null;
			}

		}

		/// <summary>
		/// Propriet per il recupero dello stato della Connessione
		/// </summary>
		public System.Data.ConnectionState State{
			get{
				if (_sqlConn != null){
					return _sqlConn.State;
				}else if (oleDb != null){
					return _oleDbConn.State;
				}else{
					return System.Data.ConnectionState.Closed;
				}
			}
		}

		/// <summary>
		/// Metodo di apertura della connessinoe, se chiusa ne fa l'esecuzione
		/// </summary>
		public void Open(){
			if (_sqlConn != null){
				if (_sqlConn.State == System.Data.ConnectionState.Closed){
					_sqlConn.Open();
				}
			}else{
				if (_oleDbConn != null){
					if (_oleDbConn.State == System.Data.ConnectionState.Closed){
						_oleDbConn.Open();
					}
				}
			}
		}
	}
}
