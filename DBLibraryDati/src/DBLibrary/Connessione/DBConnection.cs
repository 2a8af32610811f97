/*
 * Wraps a connection string in a DBConnection, which DBClass holds and can build or replace. Login
 * runs its checks in a fixed order: a non-empty login name, then an existing connection, then
 * opening the connection. The first check that fails decides the ErrorCode it returns.
 */
using System.Collections;
using System.Data;

namespace DBLibrary.Connessione
{
	/// <summary>
	/// Intefaccia con la connessione del database.
	/// </summary>
	public class DBConnection : WTConnection
	{
		// Costruttore.
		public DBConnection(string connString) : base(connString) {}
	}

	/// <summary>
	/// Classe di database.
	/// </summary>
	public class DBClass
	{
		private DBConnection _conn;              // Connessione del database.
    private ArrayList _autorizzazioni = new ArrayList();
		// Costruttore.
		public DBClass()
    {
      _conn = null;
    }

		public DBClass(string connString)
		{
			_conn = new DBConnection(connString);
		}

	  public DBClass(DBConnection conn)
	  {
      _conn = conn;
	  }

    /// <summary>
    /// Crea la connessione
    /// </summary>
    /// <param name="connString">Stringa di connessione</param>
    /// <returns></returns>
	  public bool CreateConnection(string connString)
    {
      // The result is false only when the DBConnection constructor throws; then _conn keeps its
      // earlier value, because the assignment never runs.
      bool result = true;
      try
      {
        _conn = new DBConnection(connString);
      }
      catch
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// restituisce la connessione
    /// </summary>
    /// <returns>la connessione</returns>
    public DBConnection GetConnection()
    {
      return _conn;
    }

    public enum ErrorCode
    {
        Nessuno,                        // Nessun errore.
	      ConnessioneNonInizializzata,    // Connessione non inizializzata.
        LoginNonIndicato,               // Login non indicato.
        ConnessioneNonAperta,           // Connessione database non aperta.
        ErroreGenerico,                 // Errore generico.
    }


    /// <summary>
    /// Effettua la login al database
    /// </summary>
    /// <param name="sLoginName">
    /// nome utente
    /// </param>
    /// <param name="sLoginPsw">
    /// password
    /// </param>
    /// <returns></returns>
    public ErrorCode Login(string sLoginName, string sLoginPsw)
    {
      // The name is checked before the connection, so an empty name with a null connection still
      // gives LoginNonIndicato.
      if (sLoginName == "")
        return ErrorCode.LoginNonIndicato;

      if (_conn == null)
        return ErrorCode.ConnessioneNonInizializzata;

      try
      {
        // Open is called only when the connection is not already open, so a repeated login reuses
        // it; any exception from Open becomes ConnessioneNonAperta.
        if (_conn.State != ConnectionState.Open)
          _conn.Open();
      }
      catch
      {
        return ErrorCode.ConnessioneNonAperta;
      }

      try
      {
        return ErrorCode.Nessuno;
      }
      catch
      {
        return ErrorCode.ErroreGenerico;
      }
    }
	}
}
