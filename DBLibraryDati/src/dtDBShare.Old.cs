/*
 * Keeps an in-memory copy of the SHARED_DATA table, writes a caller's view of device values into
 * it, and offers static helpers that create that table in a new SQL Server or Access database.
 * Load builds the adapter with its insert, update and delete commands and fills the table. It must
 * run before Save or Undo, which use the table and adapter it leaves in the shared fields. Save
 * matches source rows by ID, adds rows for unknown IDs using node details from dtDispositivo,
 * deletes the rest and pushes the changes back. CreateDBSQL calls DeleteDBSQL and DetachDBSQL to
 * clear an existing database of the same name before creating it.
 */
using System;
using PeltaDex;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Summary description for dtDBShare.
	/// </summary>
	public class dtDBShare
	{
		//variabili privte
		private string _sLingua;
		/// <summary>
		/// Connection string passed to dtDispositivo.GetInfoNetNodo when Save needs node and device
		/// details for a new row.
		/// </summary>
		private string _sConnAlnoTiaDB;
		/// <summary>
		/// Load builds a fresh connection from this on every call, so changing ConnString affects
		/// only later Load calls.
		/// </summary>
		private string _sConn;

		/// <summary>
		/// Load replaces this on every call; the adapter commands built there and the opens and
		/// closes in Save all use that instance.
		/// </summary>
		private DBLibrary.Connessione.DBConnection _conn;
		private WTDataAdapter _da;
		/// <summary>
		/// Created once and reused, so a second Load fills the same table rather than a new one.
		/// </summary>
		private System.Data.DataTable _dt;

		public const string COL_ID="ID";
		public const string COL_NodeName="NodeName";
		public const string COL_COM="COM";
		public const string COL_Address="Address";
		public const string COL_InstrumentType="InstrumentType";
		public const string COL_InstrumentDescri="InstrumentDescri";
		public const string COL_ParName="ParName";
		public const string COL_UoM="UoM";
		public const string COL_Value="Val";

		/// <summary>
		/// Matches only rows whose ID is null, so Fill brings the table's columns and few or no
		/// rows; Save then fills the table from the caller's view.
		/// </summary>
		private const string SEL = "SELECT * FROM SHARED_DATA WHERE (ID IS NULL)";
		private const string INS = "INSERT INTO SHARED_DATA (ID, NodeName, COM, Address, InstrumentType, InstrumentDescri, ParName, UoM, Val) " +
		                                             "VALUES (@ID, @NodeName, @COM, @Address, @InstrumentType, @InstrumentDescri, @ParName, @UoM, @Val)";
		/// <summary>
		/// An update writes back only Val; the other columns of an existing row stay as inserted.
		/// </summary>
		private const string UPD = "UPDATE SHARED_DATA SET Val=@Val WHERE (ID=@ID)";
		private const string DEL = "DELETE FROM SHARED_DATA WHERE (ID=@ID)";

		public dtDBShare(string sConn, string sConnAlnoTiaDB, string sLingua)
		{
			_sConnAlnoTiaDB = sConnAlnoTiaDB;
			_sLingua = sLingua;
			_sConn = sConn;

			// The connection is closed if it came back open; Load builds its own connection
			// anyway.
			_conn = new DBLibrary.Connessione.DBConnection(sConn);
			if(_conn.State == System.Data.ConnectionState.Open)
				_conn.Close();
		}
		
		//--------------------------------------------------
		public string ConnString
		{
			get{return _sConn;}
			set{_sConn=value;}
		}

		/// <summary>
		/// Returns true once the table is filled and keyed on ID; any exception closes the
		/// connection if it is open and returns false.
		/// </summary>
		public bool Load()
		{
			_conn = new DBLibrary.Connessione.DBConnection(_sConn);
			bool bRes=false;
			
			try
			{
				if(_dt == null)
					_dt = new System.Data.DataTable();
				
				// The previous adapter is disposed before a new one replaces it, so repeated Load
				// calls don't keep earlier adapters.
				if(_da!=null)
					_da.Dispose();
				
				_da=new WTDataAdapter(SEL, _conn);
				WTCommand cmd=new WTCommand(INS, _conn);
				
				// Each parameter is bound to the column named by its last argument, so its value
				// comes from that column of the row being written.
				cmd.AddParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, COL_ID);
				cmd.AddParameter("@NodeName", System.Data.SqlDbType.VarChar, 255, COL_NodeName);
				cmd.AddParameter("@COM", System.Data.SqlDbType.VarChar, 10, COL_COM);
				cmd.AddParameter("@Address", System.Data.SqlDbType.Int, 4, COL_Address);
				cmd.AddParameter("@InstrumentType", System.Data.SqlDbType.VarChar, 100, COL_InstrumentType);
				cmd.AddParameter("@InstrumentDescri", System.Data.SqlDbType.VarChar, 500, COL_InstrumentDescri);
				cmd.AddParameter("@ParName", System.Data.SqlDbType.VarChar, 100, COL_ParName);
				cmd.AddParameter("@UoM", System.Data.SqlDbType.VarChar, 10, COL_UoM);
				cmd.AddParameter("@Val", System.Data.SqlDbType.Float, 8, COL_Value);

				_da.SetInsertCommand(cmd);

				cmd=new WTCommand(UPD, _conn);
				// Parameters are added in the order @Val, @ID, the order they appear in UPD.
				cmd.AddParameter("@Val", System.Data.SqlDbType.Float, 8, COL_Value);
				cmd.AddParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, COL_ID);
				_da.SetUpdateCommand(cmd);

				cmd=new WTCommand(DEL, _conn);
				cmd.AddParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16, COL_ID);					
				_da.SetDeleteCommand(cmd);

				if(_conn.State!=System.Data.ConnectionState.Open)
					_conn.Open();
				
				_da.Fill(_dt);
				_conn.Close();

				// The primary key on ID lets Save look rows up with Rows.Find; without it Find
				// throws and Save returns false.
				System.Data.DataColumn[] keys=new System.Data.DataColumn[1];
				keys[0]=_dt.Columns[COL_ID];
				_dt.PrimaryKey =keys;

				bRes=true;
			}
			catch
			{
				if(_conn!=null && _conn.State == System.Data.ConnectionState.Open)
					_conn.Close();
			}

			return bRes;
		}

		/// <summary>
		/// Reverts every change made to the table since it was last filled or accepted, such as the
		/// edits and deletions of a Save whose update failed. Returns false if Load never created
		/// the table.
		/// </summary>
		public bool Undo()
		{
			bool bRes=false;
				
			try
			{
				_dt.RejectChanges();
				bRes=true;
			}
			catch
			{
			}

			return bRes;
		}

		/// <summary>
		/// Expects dvSource to carry ID, STATO, VALORE, IDNODO, IDDISPOSITIVO, PORTA, INDIRIZZO_NR,
		/// NOME and UDM columns. Returns false on any exception, including when Load has not run,
		/// and may leave the table partly edited until Undo.
		/// </summary>
		public bool Save(System.Data.DataView dvSource)
		{
			bool bRes=false;

			try
			{
				foreach(System.Data.DataRowView drv in dvSource)
				{
					object[] keys = new object[1];
					keys[0]=drv[COL_ID];

					System.Data.DataRow dr = _dt.Rows.Find(keys);
					if(dr != null)
					{
						dr.BeginEdit();
						// A STATO of "1" stores null; any other STATO, for example "0", stores
						// VALORE.
						dr[COL_Value] = (drv["STATO"].ToString() != "1") ? drv["VALORE"] : System.DBNull.Value;
						dr.EndEdit();
					}
					else
					{
						// Rows.Find needs the returned table to have a primary key. A source row
						// whose device is not found there is skipped and never inserted.
						System.Data.DataTable info = dtDispositivo.GetInfoNetNodo(_sConnAlnoTiaDB, (System.Guid)drv["IDNODO"], _sLingua);
						// The same one-slot key array is reused, now holding the device ID instead
						// of the row ID.
						keys[0] = drv["IDDISPOSITIVO"];
						System.Data.DataRow dr2 = info.Rows.Find(keys);
						if(dr2 != null)
						{
							dr = _dt.NewRow();
							dr[COL_ID] = drv[COL_ID];
							dr[COL_COM] = drv["PORTA"];
							dr[COL_Address] = drv["INDIRIZZO_NR"];
							dr[COL_ParName] = drv["NOME"];
							dr[COL_UoM] = drv["UDM"];
							dr[COL_Value] = (drv["STATO"].ToString() != "1") ? drv["VALORE"] : System.DBNull.Value;
							dr[COL_NodeName] = dr2["INFO_NODO"];
							dr[COL_InstrumentType] = dr2["DESCRI"];
							dr[COL_InstrumentDescri] = dr2["INFO_DISP"];
							
							_dt.Rows.Add(dr);
						}
					}
				}
				// Rows still Unchanged here include every loaded row whose ID was absent from
				// dvSource; deleting them makes the table follow the view. The loop runs from the
				// end because each deletion drops the row from this view and shifts the later
				// indexes.
				System.Data.DataView dvDel = new System.Data.DataView(_dt, "", "", System.Data.DataViewRowState.Unchanged);
				for(int i=dvDel.Count-1; i>=0; i--)
					dvDel.Delete(i);

				if(_conn.State!=System.Data.ConnectionState.Open)
					_conn.Open();
				
				// The adapter receives the table with its added, modified and deleted rows, along
				// with the INS, UPD and DEL commands set up in Load.
				_da.update(_dt);
				
				_conn.Close();

				bRes=true;
			}
			catch(System.Exception)
			{
				if(_conn!=null && _conn.State == System.Data.ConnectionState.Open)
					_conn.Close();
			}

			return bRes;
		}

		/*
		 * Create a new DBSQl
		 */
		public static bool CreateDBSQL(string sSourceFile, string sDBPath, string sDBName, string sServerName, string sUsr, string sPwd, out string sConnString, out string sMSGErr)
		{
			// Connects with Windows authentication or else the given SQL login, removes any
			// same-named database and files, creates the database, then reconnects with the SQL
			// login and creates SHARED_DATA. On success sConnString holds that SQL-login string.
			// An exception escaping the inner handlers returns false with whatever message was
			// last set.
			bool bRes		= false;
			sConnString		= sMSGErr = string.Empty;
			
			try
			{
				// Stops only when all four values are empty; any one non-empty value lets the
				// method go on.
				if ((sSourceFile.Length == 0) && (sServerName.Length==0)  && (sDBName.Length==0)  && (sDBPath.Length==0)) 
					return false;

				bool bOpen=false;
				System.Data.SqlClient.SqlConnection myConnection=new System.Data.SqlClient.SqlConnection();

				myConnection.ConnectionString = "Persist Security Info=False;Integrated Security=SSPI;server=" + sServerName + ";";
				try
				{
					myConnection.Open();
					bOpen=true;
				}
				catch(System.Exception ex)
				{
					sMSGErr= "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
				}
			
				if(!bOpen)
				{
					try
					{
						myConnection.ConnectionString = "server=" + sServerName + ";User ID=" + sUsr + ";password=" + sPwd + ";";
						myConnection.Open();
					}
					catch(System.Exception)
					{
						sMSGErr+="\r\nDB Connection Error: I can't  " ;
						return false;
					}
				}

				// DeleteDBSQL overwrites sMSGErr and clears it once connected. A failed detach
				// after a good connection therefore continues here, and only a connection failure
				// stops creation.
				if(!DeleteDBSQL(sDBName,  sServerName, sUsr, sPwd, out sMSGErr ) && sMSGErr!=string.Empty)
					return false;
				

				// Delete database files if alrwdy exist

				try
				{
					// File.Delete does nothing when a file is missing; a permission or other error
					// is only recorded in sMSGErr, and creation still proceeds.
					System.IO.File.Delete(sDBPath + "\\" + sDBName + ".mdf");
					System.IO.File.Delete(sDBPath + "\\" + sDBName + "_log.ldf");
				}
				catch(System.UnauthorizedAccessException exIO)
				{
					sMSGErr="DB Creation Error: I can't delete db files. Please verify that you have the correct permission on '"+sDBPath+"'. Err.Message: "+exIO.Message;
				}
				catch(System.Exception exGen)
				{
					sMSGErr="DB Creation Generic Error: I can't delete db files. "+exGen.Message;
				}

				// Create database
				string sNameId = sDBName.Replace("]", "]]");
				// The name is escaped once for the bracketed identifier and, together with the
				// path, once for the quoted literals, so a name such as Plant'A appears as
				// N'Plant''A' in the statement.
				string sNameLit = sDBName.Replace("'", "''");
				string sPathLit = sDBPath.Replace("'", "''");
				string sSql="USE [master];   CREATE DATABASE [" + sNameId + 
												"]  ON  PRIMARY ( NAME = N'" + sNameLit + "', FILENAME = N'" + sPathLit + "\\" + sNameLit + ".mdf', SIZE = 5120KB , MAXSIZE = UNLIMITED, FILEGROWTH = 1024KB  ) " 
												+          "LOG ON ( NAME = N'" + sNameLit + "_log', FILENAME = N'" + sPathLit + "\\" + sNameLit + "_log.ldf' , SIZE = 1024KB , MAXSIZE = 2048GB , FILEGROWTH = 10%); ";
				
				// Each pass runs CREATE DATABASE once. Error 1801 detaches the existing database
				// and retries only if the detach succeeded; error 1802 removes the data and log
				// files and retries only if any of them existed. Any other error ends the method.
				bool bSQLCycle=true;
				while(bSQLCycle)
				{
					try
					{
						// The flag is cleared first so a successful run ends the loop; only the
						// 1801 and 1802 handlers can set it again.
						bSQLCycle=false;
						
						System.Data.SqlClient.SqlCommand SqlC= new System.Data.SqlClient.SqlCommand(sSql, myConnection);
						SqlC.ExecuteNonQuery();
					}
					catch(System.Data.SqlClient.SqlException sqlexCreating)
					{
						if(sqlexCreating.Number==1801)
						{
							bSQLCycle= DetachDBSQL(sDBName, myConnection);
						}
						else if(sqlexCreating.Number==1802)	// Remove the old file
						{
							// The flag is computed before the deletes, so the retry depends on
							// whether a file was present, not on whether deleting it worked. A
							// Delete that throws reaches the outermost handler and returns false.
							bSQLCycle = System.IO.File.Exists(sDBPath + "\\" + sDBName + ".mdf") || System.IO.File.Exists(sDBPath + "\\" + sDBName + "_log.ldf") || System.IO.File.Exists(sDBPath + "\\" + sDBName + ".ldf");
              System.IO.File.Delete(sDBPath + "\\" + sDBName + ".mdf");
              System.IO.File.Delete(sDBPath + "\\" + sDBName + "_log.ldf");
              System.IO.File.Delete(sDBPath + "\\" + sDBName + ".ldf");
						}

						if(!bSQLCycle)
						{
							sMSGErr = "DB Create Error: " + sqlexCreating.Message;
							myConnection.Close();
							return false;
						}
						
					}
					catch(System.Exception exGen)
					{
            sMSGErr = "DB Create Error: " + exGen.Message;
						myConnection.Close();
						return false;
					}
				}

				// The returned string names the new database and uses the SQL login, even when the
				// earlier connection used Windows authentication.
				sConnString="Initial Catalog=" + sDBName + ";Data Source=" + sServerName + ";User ID=" + sUsr + ";pwd=" + sPwd;
				myConnection.Close();
				myConnection.ConnectionString = sConnString;
				try
				{
					myConnection.Open();
				}
				catch(System.Exception ex)
				{
					sMSGErr= "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
					myConnection.Close();
					return false;
				}


				// First database connection sometime fails		
				bSQLCycle=false;
				// Counts retries. Each SqlException reopens the connection and tries again, up to
				// three times, so a fourth failure in a row returns false; an error while
				// reopening also ends the method with false.
				int iCont=0;
				while(!bSQLCycle)
				{
					string strSQL ="CREATE TABLE [SHARED_DATA]( [ID] [uniqueidentifier] NULL, [NodeName] [varchar](255) COLLATE Latin1_General_CI_AS NULL, [COM] [varchar](10) COLLATE Latin1_General_CI_AS NULL, [Address] [int] NULL, [InstrumentType] [varchar](100) COLLATE Latin1_General_CI_AS NULL, [InstrumentDescri] [varchar](500) COLLATE Latin1_General_CI_AS NULL, [ParName] [varchar](100) COLLATE Latin1_General_CI_AS NULL, [UoM] [varchar](10) COLLATE Latin1_General_CI_AS NULL, [Val] [float] NULL ) ON [PRIMARY] ";
					
					try
					{
						System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(strSQL, myConnection);
						myCommand.ExecuteNonQuery();
						bSQLCycle=true;
					}
					catch(System.Data.SqlClient.SqlException sqlex)
					{
						if(iCont<3)
						{
							iCont++;
							myConnection.Close();
							myConnection.Open();
						}
						else
						{
							sMSGErr = "DB Create Table Error: " + sqlex.ErrorCode + "" + sqlex.Message;
							myConnection.Close();
							return false;
						}

					}
					catch(System.Exception ex)
					{
						sMSGErr = "DB Create Table Error: " + ex.Message;
						myConnection.Close();
						return false;
					}
  			}
			
				myConnection.Close();

				bRes = true;
			}
			catch
			{
				bRes = false;
			}

			return bRes;
		}

		// Create a new DB and return connectiion string
		public static bool CreateDBACCESS(string sDBPath, string sDBName, string sSourceFile, out string  sConnString, out string sMSGErr)
		{
			// Copies the template to sDBPath\sDBName.mdb, overwriting any existing copy, opens it
			// through Jet and creates SHARED_DATA. sConnString is set as soon as the copy
			// succeeds, even if later steps fail.
			bool bRes		= false;
			sConnString		= sMSGErr = string.Empty;
			
			try
			{
				// Stops only when both the name and the path are empty.
				if((sDBName.Length==0) && (sDBPath.Length==0)) 
					return false;

				bool bCopy=false;
				if(!System.IO.File.Exists(sSourceFile))	// Original DB not exist
				{
					sMSGErr = "DB Error: I can't find db access template!";
					return false;
				}
				try
				{
					System.IO.File.Copy(sSourceFile, sDBPath + "\\" + sDBName + ".mdb", true);
					bCopy=true;
				}
				catch(System.UnauthorizedAccessException ioEx)
				{
					sMSGErr="DB Creation Error: Please verify that you have the correct permission on '"+sDBPath+"'. Err.Message: "+ioEx.Message;
				}
				catch(System.IO.FileNotFoundException fnfIoEx)
				{
					sMSGErr="DB Creation Error: I can't find the file '"+sSourceFile+"'. Err.Message: "+fnfIoEx.Message;
				}
				catch(System.Exception ex)
				{
					sMSGErr="DB Creation Generic Error: "+ex.Message;
				}

				// A failed copy leaves bCopy false and the message from the matching handler, so
				// the method returns false.
				if(bCopy)
				{
					sConnString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + sDBPath + "\\" + sDBName + ".mdb";

					System.Data.OleDb.OleDbConnection myConnection;
					myConnection = new System.Data.OleDb.OleDbConnection(sConnString);

					try
					{
						myConnection.Open();
					}
					catch(System.Exception ex)
					{
						sMSGErr= "DB Connection Error: DB instance not found. Please verify that access DB (" + sDBPath + "\\" +  sDBName + ".mdb) exist. Err.Message: " + ex.Message;
						myConnection.Close();
						return false;
					}

					// Create Table database
					string sSql="CREATE TABLE SHARED_DATA( ID uniqueidentifier NULL, NodeName varchar(255) NULL, COM varchar(10) NULL, Address int NULL, InstrumentType varchar(100) NULL, InstrumentDescri varchar(255) NULL, ParName varchar(100) NULL, UoM varchar(10) NULL, Val float NULL )";

					// The statement above declares InstrumentDescri as 255 characters wide,
					// against 500 in the SQL Server table; the other column widths match.
					try
					{
						System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand( sSql, myConnection );
						myCommand.ExecuteNonQuery();
					}
					catch(System.Exception ex)
					{
						sMSGErr = "DB Create Table Error: " + ex.Message;
						myConnection.Close();
						return false;
					}

					myConnection.Close();
					bRes = true;

				}
			}
			catch
			{
				bRes = false;
			}

			return bRes;
		}

		/// <summary>
		/// Connects the same way as CreateDBSQL and detaches sDBName. Returns false with a message
		/// only when neither connection opens. Once connected the message is cleared, so a false
		/// result with an empty message means the detach failed.
		/// </summary>
		public static bool DeleteDBSQL(string sDBName, string sServerName, string sUsr, string sPwd, out string sMSGErr)
		{
			bool bRes		= false;
			sMSGErr			= string.Empty;

			try
			{
				
				// Stops only when both the server and the database name are empty.
				if ((sServerName.Length==0)  && (sDBName.Length==0)) 
					return false;

				System.Data.SqlClient.SqlConnection myConnection=new System.Data.SqlClient.SqlConnection();
				
				bool bOpen=false;
				myConnection.ConnectionString = "Persist Security Info=False;Integrated Security=SSPI;server=" + sServerName + ";";
				try
				{
					myConnection.Open();
					bOpen=true;
				}
				catch(System.Exception ex)
				{
					sMSGErr= "DB Connection Error: SQL instance not found. Please verify that MSDE (or SQL Express) is installed and service is active or, if not, install them. Err.Message: " + ex.Message;
				}

				if(!bOpen)
				{
					try
					{
						myConnection.ConnectionString = "server=" + sServerName + ";User ID=" + sUsr + ";password=" + sPwd + ";";
						myConnection.Open();
					}
					catch(System.Exception)
					{
						sMSGErr+="\r\nDB Connection Error: I can't  " ;
						return false;
					}
				}

				sMSGErr = string.Empty;
				bRes = DetachDBSQL(sDBName, myConnection);
				myConnection.Close();
			}
			catch
			{}

			return bRes;
		}

		private static bool DetachDBSQL(string sDBName, System.Data.SqlClient.SqlConnection myConnection)
		{
			bool bRes		= false;
			
			try
			{
				// Get the id of all process using database
				System.Data.DataTable dtProcess = new System.Data.DataTable();
				// Session IDs come from master..sysprocesses joined to master..sysdatabases on
				// database ID, filtered by the name passed as a parameter.
				System.Data.SqlClient.SqlDataAdapter daSpId=new System.Data.SqlClient.SqlDataAdapter("SELECT spid FROM master..sysprocesses pr INNER JOIN master..sysdatabases db ON pr.dbid = db.dbid WHERE db.name = @name", myConnection);
				daSpId.SelectCommand.Parameters.AddWithValue("@name", sDBName);
				daSpId.Fill(dtProcess);
			
				// Kill all spid process
				System.Data.SqlClient.SqlCommand myCommand;
				foreach(System.Data.DataRow dr in dtProcess.Rows)
				{
					try
					{
						// Each KILL runs on its own and its failure is ignored, so a session that
						// cannot be ended stops neither the others nor the detach.
						myCommand = new System.Data.SqlClient.SqlCommand("KILL " + dr[0].ToString() + ";", myConnection);
						myCommand.ExecuteNonQuery();
					}
					catch{}
				}

    
				// Detach DB
				myCommand = new System.Data.SqlClient.SqlCommand("EXEC master..sp_detach_db @dbname = @name,  @skipchecks = 'true' ", myConnection);
				myCommand.Parameters.AddWithValue("@name", sDBName);
				myCommand.ExecuteNonQuery();

				bRes = true;
			}
			catch(System.Data.SqlClient.SqlException sqlex)
			{
				// Any other SQL error number leaves the result false.
				if(sqlex.Number==15010)
					bRes=true;

			}
			catch
			{}

			return bRes;
		}

	}
}
