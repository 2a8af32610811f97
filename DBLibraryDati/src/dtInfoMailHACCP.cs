/*
 * Loads and saves HACCP e-mail report settings held in three database tables: the general
 * settings, the recipients with their send time and weekday flags, and the devices assigned to
 * each recipient. Load opens a connection, clears the tables of the shared DataSet, builds one
 * adapter per table with its insert, update and delete commands, and fills the tables named INFO,
 * DESTI and DEVICE. Callers edit those tables through Dati. Save then writes all three in one
 * transaction and retries on a deadlock, while Undo discards the pending edits. Save relies on the
 * adapters built by Load, so Load must run first.
 */
using System;
using System.Data;
using DBLibrary.Connessione;
using System.Data.SqlClient;
using System.Threading;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Descrizione di riepilogo per dtInfoMailHACCP.
	/// </summary>
	public class dtInfoMailHACCP
	{
		#region MAIL_HACCP
		/// <summary>
		/// The update and delete statements carry no WHERE clause, so each applies to every row of
		/// MAIL_HACCP.
		/// </summary>
		const string SEL	= "SELECT * FROM MAIL_HACCP ";
		const string INS	= "INSERT INTO MAIL_HACCP (Mail_Enable, Mail_Subject, Mail_Text, Mail_FolderDesti, Mail_FolderSource) VALUES (@Mail_Enable, @Mail_Subject, @Mail_Text, @Mail_FolderDesti, @Mail_FolderSource)";
		const string UPD	= "UPDATE MAIL_HACCP SET Mail_Enable=@Mail_Enable, Mail_Subject=@Mail_Subject, Mail_Text=@Mail_Text, Mail_FolderDesti=@Mail_FolderDesti, Mail_FolderSource=@Mail_FolderSource ";
		const string DEL	= "DELETE FROM MAIL_HACCP";
		
		/// <summary>
		/// These names serve both as database column names and as DataTable column names, because
		/// the tables are filled with SELECT * and each command parameter is paired with one of
		/// them.
		/// </summary>
		public const string MAIL_Abilitato			= "Mail_Enable";
		public const string MAIL_Oggetto			= "Mail_Subject";
		public const string MAIL_Testo				= "Mail_Text";
		public const string MAIL_FolderDesti		= "Mail_FolderDesti";
		public const string MAIL_FolderSource		= "Mail_FolderSource";
		#endregion

		#region MAIL_HACCP_DESTINATARI
		const string SEL_DESTI	= "SELECT * FROM MAIL_HACCP_DESTINATARI ";
		const string INS_DESTI	= "INSERT INTO MAIL_HACCP_DESTINATARI (IDDesti, Destinatario, OraInvio, Lunedì, Martedì,	Mercoledì, Giovedì, Venerdì, Sabato, Domenica, Tutti, Ritenta) VALUES (@IDDesti, @Destinatario, @OraInvio, @Lunedì, @Martedì,	@Mercoledì, @Giovedì, @Venerdì, @Sabato, @Domenica, @Tutti, @Ritenta)";
		/// <summary>
		/// Recipient rows are matched by IDDesti, which the update leaves unchanged and the delete
		/// uses alone.
		/// </summary>
		const string UPD_DESTI	= "UPDATE MAIL_HACCP_DESTINATARI SET Destinatario=@Destinatario, OraInvio=@OraInvio, Lunedì=@Lunedì, Martedì=@Martedì,	Mercoledì=@Mercoledì, Giovedì=@Giovedì, Venerdì=@Venerdì, Sabato=@Sabato, Domenica=@Domenica, Tutti=@Tutti, Ritenta=@Ritenta WHERE IDDesti=@IDDesti";
		const string DEL_DESTI	= "DELETE FROM MAIL_HACCP_DESTINATARI WHERE IDDesti=@IDDesti";
		
		public const string MAIL_DESTI_IDDesti		= "IDDesti";
		public const string MAIL_DESTI_DESTI		= "Destinatario";
		public const string MAIL_DESTI_ORA			= "OraInvio";
		public const string MAIL_DESTI_LUN			= "Lunedì";
		public const string MAIL_DESTI_MAR			= "Martedì";
		public const string MAIL_DESTI_MER			= "Mercoledì";
		public const string MAIL_DESTI_GIO			= "Giovedì";
		public const string MAIL_DESTI_VEN			= "Venerdì";
		public const string MAIL_DESTI_SAB			= "Sabato";
		public const string MAIL_DESTI_DOM			= "Domenica";
		public const string MAIL_DESTI_TUTTI		= "Tutti";
		public const string MAIL_DESTI_RITENTA		= "Ritenta";
		#endregion

		#region MAIL_HACCP_DISPOSITIVI_DESTINATARIO
		const string SEL_DEVICE	= "SELECT * FROM MAIL_HACCP_DISPOSITIVI_DESTINATARIO ";
		const string INS_DEVICE	= "INSERT INTO MAIL_HACCP_DISPOSITIVI_DESTINATARIO (IDDestiDispositivo, IDDesti, IDDISPOSITIVO) VALUES (@IDDestiDispositivo, @IDDesti, @IDDISPOSITIVO)";
		/// <summary>
		/// A device assignment row links one recipient IDDesti to one IDDISPOSITIVO, and it is
		/// updated or deleted by its own IDDestiDispositivo.
		/// </summary>
		const string UPD_DEVICE	= "UPDATE MAIL_HACCP_DISPOSITIVI_DESTINATARIO SET IDDesti=@IDDesti, IDDISPOSITIVO=@IDDISPOSITIVO WHERE IDDestiDispositivo=@IDDestiDispositivo";
		const string DEL_DEVICE	= "DELETE FROM MAIL_HACCP_DISPOSITIVI_DESTINATARIO WHERE IDDestiDispositivo=@IDDestiDispositivo";
		
		public const string MAIL_DEVICE_ID			= "IDDestiDispositivo";
		public const string MAIL_DEVICE_IDesti		= "IDDesti";
		public const string MAIL_DEVICE_IDISPOSITIVO	= "IDDISPOSITIVO";
		#endregion

		/// <summary>
		/// Names of the DataSet tables that Load fills and Save writes back, one per database
		/// table.
		/// </summary>
		public const string TAB_INFO	= "INFO";
		public const string TAB_DESTI	= "DESTI";
		public const string TAB_DEVICE	= "DEVICE";
		private DBConnection _conn;
		private WTDataAdapter _da;
		private WTDataAdapter _daDesti;
		private WTDataAdapter _daDevice;
		/// <summary>
		/// A single DataSet shared by Load, Save, Undo and Dati for the life of the object; its
		/// tables persist across reloads.
		/// </summary>
		private DataSet _ds = new DataSet();

		#region Constructor
		public dtInfoMailHACCP(DBConnection conn)
		{
			_conn = conn;
		}
		#endregion

		#region Properties
		public DataSet Dati
		{
			get { return _ds;}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Returns the shared DataSet on success and null on any failure, because every exception
		/// is swallowed; a failure can leave the tables cleared or only partly filled.
		/// </summary>
		public DataSet Load()
		{
			DataSet ds = null;
			try
			{
				using(WTConnection wtconn = new WTConnection(_conn.connectionString))
				{
					if(wtconn.State != ConnectionState.Open)
						wtconn.Open();
					// Clearing first keeps a reload from stacking the fetched rows on top of the
					// ones already held.
					if(_ds.Tables.Contains(TAB_INFO))
						_ds.Tables[TAB_INFO].Clear();
					if(_ds.Tables.Contains(TAB_DESTI))
						_ds.Tables[TAB_DESTI].Clear();
					if(_ds.Tables.Contains(TAB_DEVICE))
						_ds.Tables[TAB_DEVICE].Clear();
                    String sel=SEL;
					// The adapters are rebuilt on every call and bound to this connection, which
					// is disposed when the using block ends; Save later points them at its own
					// connection.
					_da = new WTDataAdapter(sel, wtconn);
					String ins=INS;
					WTCommand cmd = new WTCommand(ins, wtconn);
					cmd.AddParameter("@Mail_Enable" , SqlDbType.Bit, 1, MAIL_Abilitato);
					cmd.AddParameter("@Mail_Subject" , SqlDbType.VarChar, 100, MAIL_Oggetto);
					cmd.AddParameter("@Mail_Text" , SqlDbType.VarChar, 250, MAIL_Testo);
					cmd.AddParameter("@Mail_FolderDesti" , SqlDbType.VarChar, 1250, MAIL_FolderDesti);
					cmd.AddParameter("@Mail_FolderSource" , SqlDbType.VarChar, 1250, MAIL_FolderSource);
					_da.SetInsertCommand(cmd);
					
					String upd=UPD;
					cmd = new WTCommand(upd, wtconn);
					cmd.AddParameter("@Mail_Enable" , SqlDbType.Bit, 1, MAIL_Abilitato);
					cmd.AddParameter("@Mail_Subject" , SqlDbType.VarChar, 100, MAIL_Oggetto);
					cmd.AddParameter("@Mail_Text" , SqlDbType.VarChar, 250, MAIL_Testo);
					cmd.AddParameter("@Mail_FolderDesti" , SqlDbType.VarChar, 1250, MAIL_FolderDesti);
					cmd.AddParameter("@Mail_FolderSource" , SqlDbType.VarChar, 1250, MAIL_FolderSource);
					_da.SetUpdateCommand(cmd);
					String del=DEL;
					// The delete command takes no parameter, matching DEL, which removes every
					// settings row.
					cmd = new WTCommand(del, wtconn);
					_da.SetDeleteCommand(cmd);
					
					#region MAIL_HACCP_DESTINATARI
					sel=SEL_DESTI;
					_daDesti = new WTDataAdapter(sel, wtconn);
					ins=INS_DESTI;
					cmd = new WTCommand(ins, wtconn);
					cmd.AddParameter("@IDDesti" , SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);
					cmd.AddParameter("@Destinatario" , SqlDbType.VarChar, 100, MAIL_DESTI_DESTI);
					cmd.AddParameter("@OraInvio" , SqlDbType.VarChar, 10, MAIL_DESTI_ORA);
					cmd.AddParameter("@Lunedì" , SqlDbType.Bit, 1, MAIL_DESTI_LUN);
					cmd.AddParameter("@Martedì" , SqlDbType.Bit, 1, MAIL_DESTI_MAR);
					cmd.AddParameter("@Mercoledì" , SqlDbType.Bit, 1, MAIL_DESTI_MER);
					cmd.AddParameter("@Giovedì" , SqlDbType.Bit, 1, MAIL_DESTI_GIO);
					cmd.AddParameter("@Venerdì" , SqlDbType.Bit, 1, MAIL_DESTI_VEN);
					cmd.AddParameter("@Sabato" , SqlDbType.Bit, 1, MAIL_DESTI_SAB);
					cmd.AddParameter("@Domenica" , SqlDbType.Bit, 1, MAIL_DESTI_DOM);
					cmd.AddParameter("@Tutti" , SqlDbType.Bit, 1, MAIL_DESTI_TUTTI);
					cmd.AddParameter("@Ritenta" , SqlDbType.Int, 4, MAIL_DESTI_RITENTA);
					_daDesti.SetInsertCommand(cmd);
					
					upd=UPD_DESTI;
					cmd = new WTCommand(upd, wtconn);
					cmd.AddParameter("@IDDesti" , SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);
					cmd.AddParameter("@Destinatario" , SqlDbType.VarChar, 100, MAIL_DESTI_DESTI);
					cmd.AddParameter("@OraInvio" , SqlDbType.VarChar, 10, MAIL_DESTI_ORA);
					cmd.AddParameter("@Lunedì" , SqlDbType.Bit, 1, MAIL_DESTI_LUN);
					cmd.AddParameter("@Martedì" , SqlDbType.Bit, 1, MAIL_DESTI_MAR);
					cmd.AddParameter("@Mercoledì" , SqlDbType.Bit, 1, MAIL_DESTI_MER);
					cmd.AddParameter("@Giovedì" , SqlDbType.Bit, 1, MAIL_DESTI_GIO);
					cmd.AddParameter("@Venerdì" , SqlDbType.Bit, 1, MAIL_DESTI_VEN);
					cmd.AddParameter("@Sabato" , SqlDbType.Bit, 1, MAIL_DESTI_SAB);
					cmd.AddParameter("@Domenica" , SqlDbType.Bit, 1, MAIL_DESTI_DOM);
					cmd.AddParameter("@Tutti" , SqlDbType.Bit, 1, MAIL_DESTI_TUTTI);
					cmd.AddParameter("@Ritenta" , SqlDbType.Int, 4, MAIL_DESTI_RITENTA);
					_daDesti.SetUpdateCommand(cmd);
					
					del=DEL_DESTI;
					cmd = new WTCommand(del, wtconn);
					cmd.AddParameter("@IDDesti" , SqlDbType.UniqueIdentifier, 16, MAIL_DESTI_IDDesti);
					_daDesti.SetDeleteCommand(cmd);
					#endregion
					
					#region MAIL_HACCP_DISPOSITIVI_DESTINATARIO
					sel=SEL_DEVICE;
					_daDevice = new WTDataAdapter(sel, wtconn);
					ins=INS_DEVICE;
					cmd = new WTCommand(ins, wtconn);
					cmd.AddParameter("@IDDestiDispositivo" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_ID);
					cmd.AddParameter("@IDDesti" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_IDesti);
					cmd.AddParameter("@IDDISPOSITIVO" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_IDISPOSITIVO);
					_daDevice.SetInsertCommand(cmd);
					
					upd=UPD_DEVICE;
					cmd = new WTCommand(upd, wtconn);
					cmd.AddParameter("@IDDestiDispositivo" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_ID);
					cmd.AddParameter("@IDDesti" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_IDesti);
					cmd.AddParameter("@IDDISPOSITIVO" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_IDISPOSITIVO);
					_daDevice.SetUpdateCommand(cmd);
					
					del=DEL_DEVICE;
					cmd = new WTCommand(del, wtconn);
					cmd.AddParameter("@IDDestiDispositivo" , SqlDbType.UniqueIdentifier, 16, MAIL_DEVICE_ID);
					_daDevice.SetDeleteCommand(cmd);
					#endregion
					
					// Filling happens only after all three adapters are built, so an exception
					// while building commands leaves the tables empty and returns null.
					_da.Fill(_ds,TAB_INFO);
					_daDesti.Fill(_ds,TAB_DESTI);
					_daDevice.Fill(_ds,TAB_DEVICE);
					ds=_ds;
				}
			}
			catch
			{
			}
			return ds;
		}

		/// <summary>
		/// Writes the pending changes of all three tables in one transaction per attempt and
		/// returns true once an attempt commits. The loop allows iCount from 0 to 300, so up to 301
		/// attempts are made, and a lasting deadlock returns false after 300 waits of 2.01 s, about
		/// 603 s; any other error returns false at once.
		/// </summary>
		public bool Save()
		{
			try
			{
				WTTransaction trans = null;
				int iCount = 0;
				bool bOk= false;

				// _ds is passed to DataBackup_Backup once before any attempt, and every retry
				// passes it to DataBackup_Restore before updating again; if Load never ran, _da is
				// null here and the outer catch returns false.
				_da.DataBackup_Backup(_ds);
				while (bOk == false && iCount <= 300)
				{
					// A new connection and transaction are opened for each attempt; an exception
					// from Open or BeginTrans happens outside the inner try, so it is not retried
					// and Save returns false.
					WTConnection wtconn= new WTConnection(_conn.connectionString);
					if(wtconn.State != ConnectionState.Open)
						wtconn.Open();
					trans = wtconn.BeginTrans();
					try
					{
						if(iCount > 0)
						{
							_da.DataBackup_Restore(ref _ds);
						}
						// The tables are written in order (settings, recipients, then device
						// assignments), all under the same transaction, so a rollback undoes the
						// three tables together.
						if(_da != null)
						{
							_da.SetConnection(wtconn);
							_da.SetTransaction(trans);
							_da.update(_ds.Tables[TAB_INFO]);
						}
						if(_daDesti != null)
						{
							_daDesti.SetConnection(wtconn);
							_daDesti.SetTransaction(trans);
							_daDesti.update(_ds.Tables[TAB_DESTI]);
						}
						if(_daDevice != null)
						{
							_daDevice.SetConnection(wtconn);
							_daDevice.SetTransaction(trans);
							_daDevice.update(_ds.Tables[TAB_DEVICE]);
						}
						trans.Commit();
						bOk  = true;
					}
					catch(SqlException ex)
					{
						// Every failure type rolls back, then waits and counts; only a deadlock clears
						// on its own, so any other error is not tried again.
						if(trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						if(ex.Number != 1205) iCount = 300;
						// On the 301st failure iCount is 300, so no wait is made; the increment to
						// 301 ends the loop with bOk still false.
						if(iCount < 300)
						{
							AutoResetEvent ev = new AutoResetEvent(false);
							// The TimeSpan arguments are days, hours, minutes, seconds and
							// milliseconds.
							TimeSpan ts = new TimeSpan(0,0,0,2,10);
							ev.WaitOne(ts ,false); //sleep 2,010 sec
							ev.Close();
							iCount ++;
						}
						else
						{			
							iCount ++;
						}
					}
					catch(DBConcurrencyException)
					{
						if(trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						iCount = 300;
						if(iCount < 300)
						{
							AutoResetEvent ev = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0,0,0,2,10);
							ev.WaitOne(ts ,false); //sleep 2,010 sec
							ev.Close();
							iCount ++;
						}
						else
						{			
							iCount ++;
						}
					}
					catch(Exception)
					{
						if(trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						iCount = 300;
						if(iCount < 300)
						{
							AutoResetEvent ev = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0,0,0,2,10);
							ev.WaitOne(ts ,false); //sleep 2,010 sec
							ev.Close();
							iCount ++;
						}
						else
						{			
							iCount ++;
						}
					}
					finally
					{
						// Runs after every attempt, success or failure, so each transaction and
						// connection is released before the next try or before returning.
						trans.Dispose();
						trans = null;
						if(wtconn.State == ConnectionState.Open)
							wtconn.Close();
						wtconn.Dispose();
						wtconn = null;
					}
				}
				// Runs whether the save committed or gave up after the last attempt.
				if(bOk == false)
				{
					_da.DataBackup_Restore(ref _ds);
				}
				_da.DataBackup_Reset();
				return bOk ;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// RejectChanges returns every table of the shared DataSet to its last accepted state,
		/// dropping unsaved adds, edits and deletes. The method returns that same DataSet, or null
		/// if RejectChanges throws.
		/// </summary>
		public DataSet Undo()
		{
			try
			{
				_ds.RejectChanges();
				return _ds;
			}
			catch
			{
				return null;
			}
		}
		#endregion
	}
}
