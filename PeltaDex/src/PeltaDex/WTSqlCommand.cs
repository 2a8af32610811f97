/*
 * Wraps three ADO.NET providers (SqlClient, System.Data.SQLite and OleDb) behind one command and
 * reader API so callers can run the same code against any of them. WTCommand picks its provider
 * once, in its constructor, from whichever member of the WTConnection is non-null, and every later
 * call dispatches with the same null checks in the same order: SQL Server, then SQLite, else
 * OleDb. Callers describe parameters with SqlDbType, which is translated to DbType for SQLite or
 * OleDbType for OleDb. The usual order is construct, add parameters, set values, then execute;
 * ExecuteReader returns a WTDataReader that is read with Read and the typed getters and then
 * closed. cryptSupport separately turns strings into Base64 TripleDES ciphertext and back.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;

namespace PeltaDex
{
    /// <summary>
    /// Holds exactly one provider reader, the one passed to the constructor; every member forwards
    /// to it, testing the SQL field first, then SQLite, and otherwise using the OleDb field. A
    /// wrapper built around a null reader leaves all three fields null, so every call reaches the
    /// OleDb branch and throws NullReferenceException.
    /// </summary>
    public class WTDataReader
    {
        /// <summary>
        /// Only one of these three fields is ever non-null; which one decides the branch that every
        /// method takes.
        /// </summary>
        private System.Data.SqlClient.SqlDataReader _sqlDr;
        private System.Data.SQLite.SQLiteDataReader _sqliteDr;
        private System.Data.OleDb.OleDbDataReader _oledbDr;
        /// <summary>
        /// Each constructor sets just its own field, so an instance is bound to one provider for
        /// its whole life.
        /// </summary>
        public WTDataReader(System.Data.SqlClient.SqlDataReader dr)
        {
            _sqlDr = dr;
        }
		public WTDataReader(System.Data.SQLite.SQLiteDataReader dr)
		{
			_sqliteDr = dr;
		}
        public WTDataReader(System.Data.OleDb.OleDbDataReader dr)
        {
            _oledbDr = dr;
        }
        /// <summary>
        /// Advances to the next row and returns false once the rows are exhausted, as the
        /// provider's Read does; call it before the first getter.
        /// </summary>
        public bool Read()
        {
            if (_sqlDr != null)
            {              
                return _sqlDr.Read();
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.Read();
			}            
			else
            {              
                return _oledbDr.Read();
            }
        }
        /// <summary>
        /// Closes only the reader; the command opens it with the default behaviour, so the
        /// underlying connection stays open afterwards.
        /// </summary>
        public void Close()
        {
            if (_sqlDr != null)
            {                
                _sqlDr.Close();
            }
			else if (_sqliteDr != null)
			{
			  _sqliteDr.Close();
			}            
			else
            {
                _oledbDr.Close();
            }
        }
        /// <summary>
        /// Column access is by zero-based ordinal; the provider throws if the column's value is not
        /// a string or is DBNull.
        /// </summary>
        public string GetString(int i)
        {
            if (_sqlDr != null)
            {
                return _sqlDr.GetString(i);               
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.GetString(i);
			}            
			else
            {               
                return _oledbDr.GetString(i);
            }
        }
        /// <summary>
        /// For the OleDb branch the column must already hold a Guid value, since the provider's
        /// GetGuid does no parsing.
        /// </summary>
        public Guid GetGuid(int i)
        {
            if (_sqlDr != null)
            {
                return _sqlDr.GetGuid(i);               
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.GetGuid(i);
			}            
			else
            {               
                return _oledbDr.GetGuid(i);
            }
        }
        /// <summary>
        /// Maps to each provider's GetInt32, so a stored value must fit in 32 bits.
        /// </summary>
        public int GetInt(int i)
        {
            if (_sqlDr != null)
            {
                return _sqlDr.GetInt32(i);                
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.GetInt32(i);
			}            
			else
            {                
                return _oledbDr.GetInt32(i);
            }
        }
        /// <summary>
        /// Forwards to the provider's GetDouble; a DBNull column throws rather than returning zero.
        /// </summary>
        public double GetDouble(int i)
        {
            if (_sqlDr != null)
            {
                return _sqlDr.GetDouble(i);               
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.GetDouble(i);
			}            
			else
            {                
                return _oledbDr.GetDouble(i);
            }
        }
        /// <summary>
        /// Forwards to the provider's GetDecimal for the active reader.
        /// </summary>
        public decimal GetDecimal(int i)
        {
            if (_sqlDr != null)
            {
                return _sqlDr.GetDecimal(i);                
            }
			else if (_sqliteDr != null)
			{
			  return _sqliteDr.GetDecimal(i);
			}            
			else
            {               
                return _oledbDr.GetDecimal(i);
            }
        }
    }
    /// <summary>
    /// Wraps one provider command chosen at construction; parameter, type and execute calls all
    /// dispatch on which of the three command fields is non-null.
    /// </summary>
    public class WTCommand
    {
        /// <summary>
        /// Exactly one of these fields is set by the constructors; the other two stay null for the
        /// life of the instance.
        /// </summary>
        private System.Data.SqlClient.SqlCommand _sqlCmd;
		private System.Data.SQLite.SQLiteCommand _sqliteCmd;
		private System.Data.OleDb.OleDbCommand _oleDbCmd;
        /// <summary>
        /// Exposes the raw provider command for code that needs provider-specific features; it
        /// returns null unless SQL Server is the active provider.
        /// </summary>
        public System.Data.SqlClient.SqlCommand sqlCommand
        {
            get
            {
                return _sqlCmd;               
            }
        }
		public System.Data.SQLite.SQLiteCommand sqliteCommand
		{
			get
			{
				return _sqliteCmd;
			}
		}
        public System.Data.OleDb.OleDbCommand oledbCommand
        {
            get
            {
                return _oleDbCmd;                
            }
        }
        /// <summary>
        /// Forwards to the active command, so setting StoredProcedure or Text affects only the
        /// provider chosen at construction.
        /// </summary>
        public CommandType CommandType
        {
            set
            {
                if (_sqlCmd != null)
                {                    
                    _sqlCmd.CommandType=value;
                }
				else if (_sqliteCmd != null)
				{
				  _sqliteCmd.CommandType = value;
				}
				else
                {                  
                    _oleDbCmd.CommandType=value;
                }
            }
            get
            {
                if (_sqlCmd != null)
                {                   
                    return _sqlCmd.CommandType;
                }
				else if (_sqliteCmd != null)
				{
				  return _sqliteCmd.CommandType;
				}				
				else
                {                    
                    return _oleDbCmd.CommandType;
                }
            }
        }
        /// <summary>
        /// Adds a parameter bound to a source column, for adapter-style updates; SQL Server takes
        /// the SqlDbType as is, while the other providers get a translated type.
        /// </summary>
        public void AddParameter(string parameterName, System.Data.SqlDbType sqlDbType, int size, string sourceColumn)
        {
            if (_sqlCmd != null)
            {                
                _sqlCmd.Parameters.Add(parameterName, sqlDbType, size, sourceColumn);
            }
			else if (_sqliteCmd != null)
			{
			  // SQLite translation: Char and VarChar become String, DateTime becomes Date, Int
			  // becomes Int64 and UniqueIdentifier becomes Guid.
			  System.Data.DbType par;
			  par=DbType.String;
			  // Any SqlDbType without a case keeps the String default set just above; for example
			  // SqlDbType.Bit reaches SQLite as a String parameter.
			  switch (sqlDbType) 
			  {
				  case SqlDbType.Char: 
					  par=DbType.String;
					  break;
				  case SqlDbType.DateTime:
					  par=DbType.Date;
					  break;
				  case SqlDbType.Int:
					  par=DbType.Int64;
					  break;
				  case SqlDbType.UniqueIdentifier:
					  par=DbType.Guid;
					  break;				
				  case SqlDbType.VarChar:
					  par=DbType.String;
					  break;
			  }             
			  _sqliteCmd.Parameters.Add(parameterName, par, size, sourceColumn);
			}
			else
            {
                // OleDb translation starts from VarChar, which every SqlDbType without a case
                // keeps, for example SqlDbType.Money.
                OleDbType par;
                par=OleDbType.VarChar;
                // Int maps to BigInt just like BigInt does, so a 32-bit SQL parameter is declared
                // as a 64-bit OleDb one.
                switch (sqlDbType) 
                { 
                    case SqlDbType.Bit:
                        par=OleDbType.Boolean;
                        break;                   
                    case SqlDbType.Int:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.BigInt:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.Float:
                        par=OleDbType.Double;
                        break;
                    case SqlDbType.Real:
                        par=OleDbType.Single;
                        break;
                    case SqlDbType.Decimal:
                        par=OleDbType.Decimal;
                        break;
                    case SqlDbType.Char:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.VarChar:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.UniqueIdentifier:
						par = OleDbType.Guid;
                        break;
                    case SqlDbType.DateTime:
                        par=OleDbType.Date;
                        break;
                }             
                _oleDbCmd.Parameters.Add(parameterName, par, size, sourceColumn);
            }
        }
        /// <summary>
        /// Adds a parameter and assigns its value in one call, using the same type translation as
        /// the source-column overload.
        /// </summary>
        public void AddParameter(string parameterName, System.Data.SqlDbType sqlDbType, int size, object valore)
        {
            if (_sqlCmd != null)
            {               
                // This Add overload takes no source column, so the parameter is not bound to any
                // DataTable column.
                _sqlCmd.Parameters.Add(parameterName, sqlDbType, size);
                // The value is set by looking the parameter up by name right after adding it, so
                // the name passed here must match exactly.
                _sqlCmd.Parameters[parameterName].Value=valore;
            }
			else if (_sqliteCmd != null)
			{
			  // Same SQLite mapping as the other overloads: UniqueIdentifier to Guid, Char and
			  // VarChar to String, DateTime to Date, Int to Int64, and String for anything else.
			  System.Data.DbType par;
			  par=DbType.String;
			  switch (sqlDbType) 
			  {
				  case SqlDbType.UniqueIdentifier:
					  par=DbType.Guid;
					  break;
				  case SqlDbType.Char: 
					  par=DbType.String;
					  break;
				  case SqlDbType.DateTime:
					  par=DbType.Date;
					  break;
				  case SqlDbType.Int:
					  par=DbType.Int64;
					  break;
				  case SqlDbType.VarChar:
					  par=DbType.String;
					  break;
			  }              
			  _sqliteCmd.Parameters.Add(parameterName, par, size);
			  _sqliteCmd.Parameters[parameterName].Value = valore;
			}
			else
            {                
                // Same OleDb mapping as the source-column overload; here UniqueIdentifier is sent
                // as OleDbType.Guid with the caller's size.
                OleDbType par;
                par=OleDbType.VarChar;
                switch (sqlDbType) 
                {
                    case SqlDbType.Bit:
                        par=OleDbType.Boolean;
                        break;                   
                    case SqlDbType.Int:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.BigInt:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.Float:
                        par=OleDbType.Double;
                        break;
                    case SqlDbType.Real:
                        par=OleDbType.Single;
                        break;
                    case SqlDbType.Decimal:
                        par=OleDbType.Decimal;
                        break;
                    case SqlDbType.Char:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.VarChar:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.UniqueIdentifier:
						par = OleDbType.Guid;
                        break;
                    case SqlDbType.DateTime:
                        par=OleDbType.Date;
                        break;
                }               
                // Add then indexer assignment mirrors the SQL Server branch, so the value lands on
                // the parameter just created.
                _oleDbCmd.Parameters.Add(parameterName, par, size);              
                _oleDbCmd.Parameters[parameterName].Value=valore;
            }
        }
        /// <summary>
        /// Declares a parameter with no value; set it later through SetParameter before executing.
        /// </summary>
        public void AddParameter(string parameterName, System.Data.SqlDbType sqlDbType, int size)
        {
            if (_sqlCmd != null)
            {
                _sqlCmd.Parameters.Add(parameterName, sqlDbType, size);
            }
			else if (_sqliteCmd != null)
			{
			  System.Data.DbType par;
			  par=DbType.String;
			  switch (sqlDbType) 
			  {
				  case SqlDbType.UniqueIdentifier:
					par=DbType.Guid;
					  break;
				  case SqlDbType.Char: 
					  par=DbType.String;
					  break;
				  case SqlDbType.DateTime:
					  par=DbType.Date;
					  break;
				  case SqlDbType.Int:
					  par=DbType.Int64;
					  break;
				  case SqlDbType.VarChar:
					  par=DbType.String;
					  break;
			  }              
			  _sqliteCmd.Parameters.Add(parameterName, par, size);
			}
			else
            {                
                OleDbType par;
                par=OleDbType.VarChar;
                switch (sqlDbType) 
                {
                    case SqlDbType.Bit:
                        par=OleDbType.Boolean;
                        break;                    
                    case SqlDbType.Int:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.BigInt:
                        par=OleDbType.BigInt;
                        break;
                    case SqlDbType.Float:
                        par=OleDbType.Double;
                        break;
                    case SqlDbType.Real:
                        par=OleDbType.Single;
                        break;
                    case SqlDbType.Decimal:
                        par=OleDbType.Decimal;
                        break;
                    case SqlDbType.Char:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.VarChar:
                        par=OleDbType.VarChar;
                        break;
                    case SqlDbType.UniqueIdentifier:
						// Unlike the other two overloads, this one declares UniqueIdentifier for
						// OleDb as VarChar rather than Guid.
						par = OleDbType.VarChar;
						// Overwrites the caller's size, so on OleDb a UniqueIdentifier parameter
						// is always 36 characters long whatever size was passed.
						size = 36;
                        break;
                    case SqlDbType.DateTime:
                        par=OleDbType.Date;
                        break;
                }               
                _oleDbCmd.Parameters.Add(parameterName, par, size);
            }
        }
        /// <summary>
        /// Assigns a value to a parameter that must already have been added under exactly this name
        /// through one of the AddParameter overloads; the provider's collection throws if the name
        /// is unknown.
        /// </summary>
        public void SetParameter(string parameterName, object valore)
        {
            if (_sqlCmd != null)
            {
                _sqlCmd.Parameters[parameterName].Value = valore;
            }
			else if (_sqliteCmd != null)
			{
			  _sqliteCmd.Parameters[parameterName].Value = valore;
			}
			else
            {                
                _oleDbCmd.Parameters[parameterName].Value=valore;
            }
        }
        /// <summary>
        /// Chooses the provider by testing the connection's sql member, then sqlite, and otherwise
        /// using oleDb, so a WTConnection should have just one of them set.
        /// </summary>
        public WTCommand(string queryString, WTConnection xConn)
        {
            if (xConn.sql != null)
            {
                _sqlCmd = new System.Data.SqlClient.SqlCommand(queryString, xConn.sql);
            }
			else if (xConn.sqlite != null)
			{
			  _sqliteCmd = new System.Data.SQLite.SQLiteCommand(queryString, xConn.sqlite);
			}
			else
            {                
                _oleDbCmd = new System.Data.OleDb.OleDbCommand(queryString, xConn.oleDb);				
			}
        } 
        /// <summary>
        /// Builds a command enlisted in the given transaction; the transaction's member for the
        /// same provider must be set, since only that one is read.
        /// </summary>
        public WTCommand(string queryString, WTConnection xConn, WTTransaction xTrans)
        {
            if (xConn.sql != null)
            {
                _sqlCmd= new System.Data.SqlClient.SqlCommand(queryString, xConn.sql, xTrans.sql);
				// A CommandTimeout of zero lets SqlCommand wait with no time limit, so long
				// transactional statements are not cut off.
				_sqlCmd.CommandTimeout=0;				
            }
			else if (xConn.sqlite != null)
			{
			  _sqliteCmd = new System.Data.SQLite.SQLiteCommand(queryString, xConn.sqlite, xTrans.sqlite);
			  // The SQLite command gets the same zero timeout; the OleDb branch below leaves its
			  // provider default unchanged.
			  _sqliteCmd.CommandTimeout = 0;
			}
			else
            {              
                _oleDbCmd = new System.Data.OleDb.OleDbCommand(queryString, xConn.oleDb, xTrans.oleDb);
            }
        }        
        /// <summary>
        /// Opens the connection if it is not already open and returns a wrapped reader; it returns
        /// null only when the connection is still not open after Open returns without throwing.
        /// </summary>
        public WTDataReader ExecuteReader()
        {
            if (_sqlCmd != null)
            {
                // Any state other than Open, including Broken or Connecting, leads to a call to
                // Open, which may throw.
                if (_sqlCmd.Connection.State != ConnectionState.Open)
                {
                    _sqlCmd.Connection.Open();
                }
                // Re-checked after Open so the method returns null instead of calling
                // ExecuteReader on a connection that did not open.
                if (_sqlCmd.Connection.State == ConnectionState.Open)
                {
                    return new WTDataReader(_sqlCmd.ExecuteReader());
                }
                else
                {
                    return null;
                }
            }
			else if (_sqliteCmd != null)
			{
			  // SQLite follows the same open-then-check sequence as SQL Server.
			  if (_sqliteCmd.Connection.State != ConnectionState.Open)
			  {
				_sqliteCmd.Connection.Open();
			  }
			  if (_sqliteCmd.Connection.State == ConnectionState.Open)
			  {
				return new WTDataReader(_sqliteCmd.ExecuteReader());
			  }
			  else
			  {
				return null;
			  }
			}
			else
            {               
                // OleDb also opens on demand here, unlike ExecuteNonQuery, whose OleDb branch
                // expects the connection to be open already.
                if (_oleDbCmd.Connection.State != ConnectionState.Open)
                {
                    _oleDbCmd.Connection.Open();
                }
                if (_oleDbCmd.Connection.State == ConnectionState.Open)
                {
                    return new WTDataReader(_oleDbCmd.ExecuteReader());
                }
                else
                {
                    return null;
                }                
            }            
        }
        /// <summary>
        /// Returns the affected row count; SQL Server and SQLite retry when the command is not in a
        /// transaction, while transactional and OleDb commands run once.
        /// </summary>
        public int ExecuteNonQuery()
        {
            int result;
            if (_sqlCmd != null)
            {
                // Commands inside a transaction run once and any exception goes straight to the
                // caller with no retry or wait.
                if (_sqlCmd.Transaction != null)
                {
                    if (_sqlCmd.Connection.State != ConnectionState.Open)
                    {
                        _sqlCmd.Connection.Open();
                    }
                    if (_sqlCmd.Connection.State == ConnectionState.Open)
                    {
                        return _sqlCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // result stays 0 if the loop never runs, for example when the attempt limit is
                    // zero or less, or when the connection fails to open.
                    result = 0;
                    int nTentativi = 0;
                    bool fineLoop = false;
                    // Loops until one attempt finishes without an exception or the attempt counter
                    // reaches the limit held in WTCostanti.
                    while (!fineLoop && nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            // Opening happens inside the try, so a failure to open counts as a
                            // failed attempt and is retried like a failed statement.
                            if (_sqlCmd.Connection.State != ConnectionState.Open)
                            {
                                _sqlCmd.Connection.Open();
                            }
                            if (_sqlCmd.Connection.State == ConnectionState.Open)
                            {
                                result = _sqlCmd.ExecuteNonQuery();
                            }
                            else
                            {
                                result = 0;
                            }
                            // Set only after ExecuteNonQuery returns, so any exception leaves the
                            // loop running for another attempt.
                            fineLoop = true;
                        }
                        catch (SqlException ex)
                        {
                            // All three catch blocks do the same thing; every exception type
                            // counts one attempt. With a limit of 3, failures 1 and 2 each wait
                            // and retry, and failure 3 rethrows.
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                // The event is never signalled, so WaitOne simply blocks this
                                // thread for the full TimeSpan of 2 seconds and 10 milliseconds
                                // before the next attempt.
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                // A bare throw rethrows the last exception with its original stack
                                // trace once all attempts are used up.
                                throw;
                            }
                        }
                        catch (DBConcurrencyException ex)
                        {
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                throw;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches every remaining exception type, so even errors unrelated to
                            // the database are retried with the same wait.
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    return result;
                }
            }
			else if (_sqliteCmd != null)
			{
			  // SQLite uses the same rules as SQL Server: a single run inside a transaction, and a
			  // retry loop otherwise.
			  if (_sqliteCmd.Transaction != null)
			  {
				if (_sqliteCmd.Connection.State != ConnectionState.Open)
				{
				  _sqliteCmd.Connection.Open();
				}
				if (_sqliteCmd.Connection.State == ConnectionState.Open)
				{
				  return _sqliteCmd.ExecuteNonQuery();
				}
				else
				{
				  return 0;
				}
			  }
			  else
			  {
				// As in the SQL Server branch, 0 is returned if no attempt executes the statement.
				result = 0;
				int nTentativi = 0;
				bool fineLoop = false;
				// Same limit and wait as the SQL Server loop; SQLiteException takes the place of
				// SqlException in the first catch.
				while (!fineLoop && nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
				{
				  try
				  {
					if (_sqliteCmd.Connection.State != ConnectionState.Open)
					{
					  _sqliteCmd.Connection.Open();
					}
					if (_sqliteCmd.Connection.State == ConnectionState.Open)
					{
					  result = _sqliteCmd.ExecuteNonQuery();
					}
					else
					{
					  result = 0;
					}
					fineLoop = true;
				  }
				  catch (SQLiteException ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				  catch (DBConcurrencyException ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				  catch (Exception ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				}
				return result;
			  }
			}
			else
            {               
                // OleDb runs once with no retry and does not open the connection, so the caller
                // must have opened it beforehand.
                return _oleDbCmd.ExecuteNonQuery();             
            }           
        }
        /// <summary>
        /// Returns the first column of the first row; it follows the same transaction and retry
        /// rules as ExecuteNonQuery, but OleDb opens its connection on demand.
        /// </summary>
        public object ExecuteScalar()
        {
            if (_sqlCmd != null)
            {
                // Inside a transaction the scalar runs once; if the connection does not reach
                // Open, control falls through to the final return null.
                if (_sqlCmd.Transaction != null)
                {
                    if (_sqlCmd.Connection.State != ConnectionState.Open)
                    {
                        _sqlCmd.Connection.Open();
                    }
                    if (_sqlCmd.Connection.State == ConnectionState.Open)
                    {
                        return _sqlCmd.ExecuteScalar();
                    }
                }
                else
                {
                    // Stays null if the connection never opens, and becomes whatever the provider
                    // returns otherwise, which may itself be null or DBNull.
                    object result = null;
                    int nTentativi = 0;
                    bool fineLoop = false;
                    while (!fineLoop && nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                    {
                        try
                        {
                            if (_sqlCmd.Connection.State != ConnectionState.Open)
                            {
                                _sqlCmd.Connection.Open();
                            }
                            if (_sqlCmd.Connection.State == ConnectionState.Open)
                            {
                                result = _sqlCmd.ExecuteScalar();
                            }
                            // Ends the loop even when the connection did not open, so null is
                            // returned without a retry in that case.
                            fineLoop = true;
                        }
                        catch (SqlException ex)
                        {
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                throw;
                            }
                        }
                        catch (DBConcurrencyException ex)
                        {
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                throw;
                            }
                        }
                        catch (Exception ex)
                        {
                            nTentativi = nTentativi + 1;
                            if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
                            {
                                System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
                                System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
                                oSignalEvent.WaitOne(myTs, false);
                                oSignalEvent.Close();
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    // A null result here can mean that the query returned nothing or that the
                    // connection did not open; the caller cannot tell these apart.
                    return result;
                }
            }
			else if (_sqliteCmd != null)
			{
			  // SQLite repeats the SQL Server scalar logic: a single run in a transaction, and the
			  // retry loop with the same wait otherwise.
			  if (_sqliteCmd.Transaction != null)
			  {
				if (_sqliteCmd.Connection.State != ConnectionState.Open)
				{
				  _sqliteCmd.Connection.Open();
				}
				if (_sqliteCmd.Connection.State == ConnectionState.Open)
				{
				  return _sqliteCmd.ExecuteScalar();
				}
			  }
			  else
			  {
				// The three catch blocks below count attempts and pause exactly as in the SQL
				// Server scalar loop.
				object result = null;
				int nTentativi = 0;
				bool fineLoop = false;
				while (!fineLoop && nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
				{
				  try
				  {
					if (_sqliteCmd.Connection.State != ConnectionState.Open)
					{
					  _sqliteCmd.Connection.Open();
					}
					if (_sqliteCmd.Connection.State == ConnectionState.Open)
					{
					  result = _sqliteCmd.ExecuteScalar();
					}
					fineLoop = true;
				  }
				  catch (SQLiteException ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				  catch (DBConcurrencyException ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				  catch (Exception ex)
				  {
					nTentativi = nTentativi + 1;
					if (nTentativi < WTCostanti.DB_MAXNR_ATTEMPTS)
					{
					  System.Threading.AutoResetEvent oSignalEvent = new System.Threading.AutoResetEvent(false);
					  System.TimeSpan myTs = new System.TimeSpan(0, 0, 0, 2, 10);
					  oSignalEvent.WaitOne(myTs, false);
					  oSignalEvent.Close();
					}
					else
					{
					  throw;
					}
				  }
				}
				return result;
			  }
			}
			else
            {                
                // OleDb runs the scalar once with no retry, after opening the connection if
                // needed.
                if (_oleDbCmd.Connection.State != ConnectionState.Open)
                {
                    _oleDbCmd.Connection.Open();
                }
                if (_oleDbCmd.Connection.State == ConnectionState.Open)
                {
                    return _oleDbCmd.ExecuteScalar();
                }                
            }
            // Reached when a transactional or OleDb command finds its connection still not open
            // after Open.
            return null;
        }
    }
    /// <summary>
    /// Offers a symmetric pair of methods: text encrypted by encrypt can be restored by decript,
    /// since both derive the same key the same way.
    /// </summary>
    public class cryptSupport
    {        
        /// <summary>
        /// Returns Base64 text; an empty input returns empty, while a null input is not equal to
        /// the empty string and is passed on to UTF8 encoding, which throws.
        /// </summary>
        public static string encrypt(string readableValue)
        {
            if (readableValue == "")
            {
                return "";
            }
            System.Security.Cryptography.TripleDESCryptoServiceProvider cryptoProvider = null;
            System.Security.Cryptography.MD5CryptoServiceProvider hashMD5Provider = null;
            string internatKey = "";
            internatKey = "YOUR_ENCRYPTION_KEY";
            cryptoProvider = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            hashMD5Provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The key is the 16-byte MD5 hash of the ASCII bytes of the key string, a valid
            // TripleDES key length; the same derivation in decript is what makes decryption
            // succeed.
            cryptoProvider.Key = hashMD5Provider.ComputeHash(System.Text.Encoding.ASCII.GetBytes(internatKey));
            // ECB mode uses no IV, so equal plaintexts always give equal ciphertexts, and decript
            // needs no IV to reverse the result.
            cryptoProvider.Mode = System.Security.Cryptography.CipherMode.ECB;
            System.Security.Cryptography.ICryptoTransform objEncryptor = cryptoProvider.CreateEncryptor();
            // UTF8 keeps non-ASCII characters; the provider's default PKCS7 padding extends the
            // bytes to a multiple of 8, so a 5-byte input yields 8 bytes of ciphertext and 12
            // Base64 characters.
            byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(readableValue);
            // TransformFinalBlock processes the whole buffer and its padding in one call, so no
            // stream is needed.
            return Convert.ToBase64String(objEncryptor.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length));
        }
        /// <summary>
        /// Reverses encrypt: Base64-decodes, decrypts with the same MD5-derived key in ECB mode,
        /// and reads the bytes as UTF8.
        /// </summary>
        public static string decript(string cryptedValue)
        {
            if (cryptedValue == "")
            {
                return "";
            }
            System.Security.Cryptography.TripleDESCryptoServiceProvider cryptoProvider = null;
            System.Security.Cryptography.MD5CryptoServiceProvider hashMD5Provider = null;
            string internatKey = "";
            internatKey = "YOUR_ENCRYPTION_KEY";
            cryptoProvider = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            hashMD5Provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            cryptoProvider.Key = hashMD5Provider.ComputeHash(System.Text.Encoding.ASCII.GetBytes(internatKey));
            cryptoProvider.Mode = System.Security.Cryptography.CipherMode.ECB;
            System.Security.Cryptography.ICryptoTransform objDecryptor = cryptoProvider.CreateDecryptor();
            // Throws FormatException if the input is not valid Base64.
            byte[] inputByteArray = Convert.FromBase64String(cryptedValue);
            // Padding is stripped by the decryptor; ciphertext made with another key or truncated
            // usually fails here with a CryptographicException.
            return System.Text.Encoding.UTF8.GetString(objDecryptor.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length));
        }
    }
}
