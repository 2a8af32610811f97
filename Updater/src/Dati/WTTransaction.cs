using System.Data.SqlClient;
using System.Data.OleDb;

namespace Updater.Dati
{
	/// <summary>
	/// Gestisce le transazione su connessioni di tipo sql o di tipo ole db
	/// </summary>
	public class WTTransaction
	{
		/// <summary>
		/// Exactly one of the two fields is set, depending on the constructor used. Each method
		/// calls the SQL one if present, otherwise the OLE DB one.
		/// </summary>
		private SqlTransaction _sqlTrans;
		private OleDbTransaction _oleDbTrans;
		public WTTransaction (SqlTransaction sql)
		{
			_sqlTrans = sql;
		}
		public WTTransaction(OleDbTransaction oledb){
			_oleDbTrans = oledb;
		}

		/// <summary>
		/// viene eseguita la commit della transazione, entra in azione la transazione sulla connessione
		/// </summary>
		public void Commit(){
			if (_sqlTrans != null){
				_sqlTrans.Commit();
			}
			else{
				_oleDbTrans.Commit();
			}
		}

		/// <summary>
		/// annulla la transazione di una connessione comportando il ripristino alla situazione precedente l'inizio della transazione
		/// </summary>
		public void Rollback(){
			if (_sqlTrans != null){
				_sqlTrans.Rollback();
			}
			else{
				_oleDbTrans.Rollback();
			}
		}

		/// <summary>
		/// Libera la memoria dove occupata dalla transazione
		/// </summary>
		public void Dispose(){
			if (_sqlTrans != null){
				_sqlTrans.Dispose();
			}
			else{
				_oleDbTrans.Dispose();
			}
		}

		/// <summary>
		/// Propriet per il recupero dell'oggetto di tipo SqlTransaction
		/// </summary>
		public SqlTransaction sql{
			get{
				return _sqlTrans;   
			}
		}
		/// <summary>
		/// Propriet per il recupero dell'oggetto di tipo OleDbTransaction
		/// </summary>
		public OleDbTransaction  oleDb{
			get{
				return _oleDbTrans;
			}
		}
	}
}
