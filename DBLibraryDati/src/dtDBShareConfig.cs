/*
 * Manages the SHDATA_CONFIG rows that say whether shared data is enabled and where the shared
 * database lives, plus static helpers that read that table or test a connection string. An
 * instance copies the caller's connection string into its own DBConnection, so its opening and
 * closing never affect the caller's connection. Load builds the adapter and fills the table that
 * GetData returns. AddEmptyRow and edits change that table, and Save writes it back, so Load must
 * come first. Each static helper opens its own connection and turns any failure into false or an
 * empty string.
 */
using System;
using System.Data;
using DBLibrary.Connessione;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace DBLibrary.Dati
{
	public class dtDBShareConfig
	{
		public const string DB_ACCESS="A";
		public const string DB_SQL="S";

		public const string COL_IDSHDATA = "IDSHDATA";
		public const string COL_SHDATA_ENAB = "SHDATA_ENAB";
		public const string COL_SHDATA_TIPO = "SHDATA_TIPO";
		public const string COL_SHDATA_CONN = "SHDATA_CONN";
		public const string COL_SHDATA_DBPATH = "SHDATA_DBPATH";
		public const string COL_SHDATA_DBNAME = "SHDATA_DBNAME";


		private const string SEL = "SELECT * FROM SHDATA_CONFIG;";
		private const string INS = "INSERT INTO SHDATA_CONFIG (IDSHDATA,SHDATA_ENAB,SHDATA_TIPO,SHDATA_CONN,SHDATA_DBPATH,SHDATA_DBNAME) VALUES(@IDSHDATA,@SHDATA_ENAB,@SHDATA_TIPO,@SHDATA_CONN,@SHDATA_DBPATH,@SHDATA_DBNAME)";
		private const string UPD = "UPDATE SHDATA_CONFIG SET SHDATA_ENAB=@SHDATA_ENAB,SHDATA_TIPO = @SHDATA_TIPO, SHDATA_CONN = @SHDATA_CONN, SHDATA_DBPATH = @SHDATA_DBPATH, SHDATA_DBNAME = @SHDATA_DBNAME WHERE IDSHDATA = @IDSHDATA ";
		private const string DEL = "DELETE FROM SHDATA_CONFIG WHERE IDSHDATA = @IDSHDATA ";
		

		private DBConnection _conn;
		private WTDataAdapter _da;
		private DataTable _dt;

		public dtDBShareConfig(DBConnection conn)
		{
			_conn= new DBConnection(conn.connectionString);
		}

		public DataTable GetData
		{
			get{return _dt;}
		}

		#region Load-Save

		/// <summary>
		/// Carica i dati dal Database
		/// </summary>
		/// <returns></returns>
		public bool Load(bool bReadOnly)
		{
			bool bRet=false;
			if(_conn != null)
			{
				// The open happens outside the try, so a connection failure here reaches the
				// caller instead of returning false.
				if(_conn.State!=System.Data.ConnectionState.Open) _conn.Open();
				try
				{
					// The same DataTable object is kept across reloads and only cleared, so a
					// reference taken from GetData still points at the current data.
					if(_dt==null) _dt=new DataTable();
					else _dt.Clear();
					_da=new WTDataAdapter(SEL,_conn);
					// With bReadOnly set, the adapter gets only its SELECT, and no insert or
					// update command is attached for Save to use.
					if(!bReadOnly)
					{
                        WTCommand cmd = new WTCommand(INS, _conn);
						cmd.AddParameter("@IDSHDATA",SqlDbType.UniqueIdentifier,16,dtDBShareConfig.COL_IDSHDATA);
						cmd.AddParameter("@SHDATA_ENAB",SqlDbType.Bit,1,dtDBShareConfig.COL_SHDATA_ENAB);
						cmd.AddParameter("@SHDATA_TIPO",SqlDbType.VarChar,1,dtDBShareConfig.COL_SHDATA_TIPO);
						cmd.AddParameter("@SHDATA_DBNAME",SqlDbType.VarChar,50,dtDBShareConfig.COL_SHDATA_DBNAME);
						cmd.AddParameter("@SHDATA_DBPATH",SqlDbType.VarChar,500,dtDBShareConfig.COL_SHDATA_DBPATH);
						cmd.AddParameter("@SHDATA_CONN",SqlDbType.VarChar,500,dtDBShareConfig.COL_SHDATA_CONN);
						_da.SetInsertCommand(cmd);
                        cmd = new WTCommand(UPD, _conn);
						cmd.AddParameter("@IDSHDATA",SqlDbType.UniqueIdentifier,16,dtDBShareConfig.COL_IDSHDATA);
						cmd.AddParameter("@SHDATA_ENAB",SqlDbType.Bit,1,dtDBShareConfig.COL_SHDATA_ENAB);
						cmd.AddParameter("@SHDATA_TIPO",SqlDbType.VarChar,1,dtDBShareConfig.COL_SHDATA_TIPO);
						cmd.AddParameter("@SHDATA_DBNAME",SqlDbType.VarChar,50,dtDBShareConfig.COL_SHDATA_DBNAME);
						cmd.AddParameter("@SHDATA_DBPATH",SqlDbType.VarChar,500,dtDBShareConfig.COL_SHDATA_DBPATH);
						cmd.AddParameter("@SHDATA_CONN",SqlDbType.VarChar,500,dtDBShareConfig.COL_SHDATA_CONN);
						_da.SetUpdateCommand(cmd);
					}
					// Fills the in-memory table from the adapter; its rows are the ones Save later
					// writes back and AddEmptyRow adds to.
					_da.Fill(_dt);
					bRet=true;
				}
				catch
				{
					bRet=false;
				}
				// Closed after both success and failure; Save reopens it when needed.
				_conn.Close();
			}
			return bRet;
		}
        /// <summary>
        /// Azzera tutte le modifiche
        /// </summary>
        /// <returns></returns>
		public bool Undo()
		{
			bool bRet=false;
			try
			{
				if(_dt!=null)
				{
					_dt.RejectChanges();
					bRet=true;
				}
			}
			catch
			{
				bRet=false;
			}
			return bRet;
		}
        /// <summary>
        /// salva le modifiche effettuate
        /// </summary>
        /// <returns></returns>
		public bool Save()
		{
			bool bRet=false;
			if(_conn != null)
			{
				// Follows the same pattern as Load: the open is outside the try, so an open
				// failure throws to the caller.
				if(_conn.State!=System.Data.ConnectionState.Open) _conn.Open();
				try
				{
					// Before any Load, _da is null; the resulting exception is caught and Save
					// returns false.
					_da.update(_dt);
					bRet=true;
				}
				catch
				{
					bRet=false;
				}
				_conn.Close();
			}
			return bRet;
		}
		#endregion


		#region local methods
		public bool AddEmptyRow(string sPath,string sName, string sTipo)
		{
			bool bRet=false;
			try
			{
				if(_dt!=null)
				{
					// Builds a disabled row with a new GUID key and an empty connection string.
					// The row exists only in memory, as an added row, until Save inserts it.
					// Returns false when Load has not created the table.
					DataRow rw=_dt.NewRow();
					rw.BeginEdit();
					rw[dtDBShareConfig.COL_IDSHDATA] = Guid.NewGuid();
					rw[dtDBShareConfig.COL_SHDATA_ENAB]=false;
					rw[dtDBShareConfig.COL_SHDATA_CONN]  = string.Empty;
					rw[dtDBShareConfig.COL_SHDATA_DBNAME]= sName;
					rw[dtDBShareConfig.COL_SHDATA_DBPATH]= sPath;
					rw[dtDBShareConfig.COL_SHDATA_TIPO] = sTipo;
					rw.EndEdit();
					_dt.Rows.Add(rw);
					bRet=true;
				}
			}
			catch
			{
				bRet=false;
			}
			return bRet;
		}

		#endregion

		#region Config Helper Methods
		/// <summary>
		/// TOP 1 without ORDER BY reads the column from whichever row the server returns first.
		/// </summary>
		private const string SEL_ENABLE="SELECT TOP 1 SHDATA_ENAB FROM SHDATA_CONFIG;";
		public static bool GetEnabledDBSharing(string sConn)
		{
			bool bRet=false;
			DBConnection conn = null;
			try
			{
				conn = new DBConnection(sConn);
				if(conn.State!=ConnectionState.Open) conn.Open();
                WTCommand cmd = new WTCommand(SEL_ENABLE, conn);

				object oRes=cmd.ExecuteScalar();
				// An empty table gives null, so the result stays false; a NULL column value makes
				// the bool cast fail, and the catch also turns that into false.
				if(oRes!=null)
				{
					bRet=(bool)oRes;
				}
				conn.Close();
			}
			catch
			{
				// Errori nella connessione
			}
			finally
			{
				if(conn!=null && conn.State==ConnectionState.Open) conn.Close();
			}
			return bRet;
		}
		private const string SEL_CONNSTRING="SELECT TOP 1 SHDATA_CONN FROM SHDATA_CONFIG;";
		public static string GetConnstringDBSharing(string sConn)
		{
			string sRet=string.Empty;
			DBConnection conn = null;
			try
			{
				conn = new DBConnection(sConn);
				if(conn.State!=ConnectionState.Open) conn.Open();
                WTCommand cmd = new WTCommand(SEL_CONNSTRING, conn);

				object oRes=cmd.ExecuteScalar();
				if(oRes!=null)
				{
					// A NULL column arrives as DBNull, whose ToString is empty, so both an empty
					// table and a NULL value give an empty string.
					sRet=oRes.ToString();
				}
				conn.Close();
			}
			catch
			{
				// Errori nella connessione
			}
			finally
			{
				if(conn!=null && conn.State==ConnectionState.Open) conn.Close();
			}
			return sRet;
		}

		
		/// <summary>
		/// Only tests the connection string by opening and closing it; any failure, whatever its
		/// cause, gives false.
		/// </summary>
		public static bool ConnToDBSharing(string sConn)
		{
			bool bConn=false;
			try
			{
				DBConnection conn = new DBConnection(sConn);
				if(conn.State!=ConnectionState.Open) conn.Open();
				conn.Close();
				bConn=true;
			}
			catch
			{
				// Errori nella connessione
			}
			return bConn;
		}
		#endregion
	}
}
