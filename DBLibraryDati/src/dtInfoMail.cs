/*
 * Loads the mail server settings, the alert recipients and their excluded time slots from SQL
 * Server into one shared DataSet, and writes edits back to the database. Load builds one adapter
 * per table on a short-lived connection and fills the tables INFO, DESTI and FASCE. When bOnlyRead
 * is false, Load also gives each adapter its insert, update and delete commands. Save then writes
 * all three tables in one transaction on a fresh connection and retries the whole batch after a
 * pause when it deadlocks. Undo discards pending edits. Load must run before Save, and Load(false)
 * must run before any edits are to be written.
 */
using System;
using System.Data;
using System.Threading;
using System.Data.SqlClient;

using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Keeps the DataSet and the three adapters between calls, so one instance serves a Load, then
    /// edits made through Dati, then Save or Undo.
    /// </summary>
    public class dtInfoMail
	{
        public const string MAIL_OAUT_SERVICE_GMAIL = "GMail";

        //STRINGHE TABELLA MAIL_INFO
        private const string SEL = "SELECT * FROM MAIL_INFO ";
        private const string INS = "INSERT INTO MAIL_INFO (IDMail, Mittente, Path_Log, ServerName, Aut, Usr, Pwd, IDNODO_SERVER, Porta, SSLEnable, OAuthEnable, OAuthService, OAuthTimeOut) VALUES (@IDMail, @Mittente, @Path_Log, @ServerName, @Aut, @Usr, @Pwd, @IDNODO_SERVER, @Porta, @SSLEnable, @OAuthEnable, @OAuthService, @OAuthTimeOut)";
        private const string UPD = "UPDATE MAIL_INFO SET Mittente=@Mittente, Path_Log=@Path_Log, ServerName=@ServerName, Aut=@Aut, Usr=@Usr, Pwd=@Pwd, IDNODO_SERVER=@IDNODO_SERVER, Porta=@Porta, SSLEnable=@SSLEnable, OAuthEnable=@OAuthEnable, OAuthService=@OAuthService, OAuthTimeOut=@OAuthTimeOut WHERE IDMail=@IDMail";
        /// <summary>
        /// This command has no WHERE clause and no parameter, so deleting any row of the INFO table
        /// removes every row of MAIL_INFO.
        /// </summary>
        private const string DEL = "DELETE FROM MAIL_INFO";
        public const string MAIL_IDMail = "IDMail";
		public const string MAIL_Mittente = "Mittente";
		public const string MAIL_Path_Log = "Path_Log";
		public const string MAIL_ServerName = "ServerName";
		public const string MAIL_Aut = "Aut";
		public const string MAIL_Usr = "Usr";
		public const string MAIL_Pwd = "Pwd";
        public const string MAIL_NODO = "IDNODO_SERVER";
        public const string MAIL_PORTA = "Porta";
        public const string MAIL_SSLENABLED = "SSLEnable";
        public const string MAIL_OAUTHENABLED = "OAuthEnable";
        public const string MAIL_OAUTHSERVICE = "OAuthService";
        public const string MAIL_OAUTHSERVICE_TIMEOUT = "OAuthTimeOut";

		//STRINGHE TABELLA MAIL_DESTINATARI
        private const string SEL_DESTI = "SELECT * FROM MAIL_DESTINATARI ";
        /// <summary>
        /// Read-write loads use this query. It returns each weekday flag as 1 XOR the stored bit,
        /// so the DataSet holds the opposite of the stored value, and INS_DESTI and UPD_DESTI apply
        /// the same XOR when writing. Example: a stored Lunedì of 0 is loaded as 1, and if it is
        /// left unchanged it is saved as 1 ^ 1 = 0. Read-only loads use SEL_DESTI and see the
        /// stored bits unchanged.
        /// </summary>
        private const string SEL_DESTI1 = "SELECT IDDesti, Destinatario, AbilitoAllarmi, RientroAllarmi, RitardoRientro, OraInizioEsclusione, OraFineEsclusione, CAST(1 ^ Lunedì AS BIT) AS Lunedì, CAST(1 ^ Martedì AS BIT) AS Martedì, CAST(1 ^ Mercoledì AS BIT) AS Mercoledì, CAST(1 ^ Giovedì AS BIT) AS Giovedì, CAST(1 ^ Venerdì AS BIT) AS Venerdì, CAST(1 ^ Sabato AS BIT) AS Sabato, CAST(1 ^ Domenica AS BIT) AS Domenica, FasceOrarieEsclusione, FasceGiornaliere FROM MAIL_DESTINATARI ";	
		private const string INS_DESTI = "INSERT INTO MAIL_DESTINATARI (IDDesti, Destinatario, AbilitoAllarmi, RientroAllarmi, RitardoRientro, OraInizioEsclusione, OraFineEsclusione, Lunedì, Martedì,	Mercoledì, Giovedì, Venerdì, Sabato, Domenica, FasceOrarieEsclusione, FasceGiornaliere) VALUES (@IDDesti, @Destinatario, @AbilitoAllarmi, @RientroAllarmi, @RitardoRientro, @OraInizioEsclusione, @OraFineEsclusione, 1 ^ @Lunedì, 1 ^ @Martedì, 1 ^ @Mercoledì, 1 ^ @Giovedì, 1 ^ @Venerdì, 1 ^ @Sabato, 1 ^ @Domenica, @FasceOrarieEsclusione, @FasceGiornaliere)";
        private const string UPD_DESTI = "UPDATE MAIL_DESTINATARI SET Destinatario=@Destinatario, AbilitoAllarmi=@AbilitoAllarmi, RientroAllarmi=@RientroAllarmi, RitardoRientro=@RitardoRientro, OraInizioEsclusione=@OraInizioEsclusione, OraFineEsclusione=@OraFineEsclusione, Lunedì=1 ^ @Lunedì, Martedì=1 ^ @Martedì,	Mercoledì=1 ^ @Mercoledì, Giovedì=1 ^ @Giovedì, Venerdì=1 ^ @Venerdì, Sabato=1 ^ @Sabato, Domenica=1 ^ @Domenica, FasceOrarieEsclusione=@FasceOrarieEsclusione, FasceGiornaliere=@FasceGiornaliere WHERE IDDesti=@IDDesti";
		private const string DEL_DESTI = "DELETE FROM MAIL_DESTINATARI WHERE IDDesti=@IDDesti";
        public const string MAIL_DESTI_IDDesti = "IDDesti";
        public const string MAIL_DESTI_DESTI = "Destinatario";
        public const string MAIL_DESTI_AbilitoAllarmi = "AbilitoAllarmi";
        public const string MAIL_DESTI_RientroAllarmi = "RientroAllarmi";
        public const string MAIL_DESTI_RitardoRientro = "RitardoRientro";
        public const string MAIL_DESTI_DIS_INI = "OraInizioEsclusione";
        public const string MAIL_DESTI_DIS_END = "OraFineEsclusione";
        public const string MAIL_DESTI_DIS_LUN = "Lunedì";
        public const string MAIL_DESTI_DIS_MAR = "Martedì";
        public const string MAIL_DESTI_DIS_MER = "Mercoledì";
        public const string MAIL_DESTI_DIS_GIO = "Giovedì";
        public const string MAIL_DESTI_DIS_VEN = "Venerdì";
        public const string MAIL_DESTI_DIS_SAB = "Sabato";
        public const string MAIL_DESTI_DIS_DOM = "Domenica";
		public const string MAIL_DESTI_DIS_HOURS = "FasceOrarieEsclusione";
		public const string MAIL_DESTI_DIS_GIORNO = "FasceGiornaliere";

        //STRINGHE TABELLA MAIL_DESTINATARI_FASCEORARIE_ESCLUSE
        private const string SEL_FASCE = "SELECT * FROM MAIL_DESTINATARI_FASCEORARIE_ESCLUSE ";
		private const string INS_FASCE = "INSERT INTO MAIL_DESTINATARI_FASCEORARIE_ESCLUSE (IDDestiDisable, IDDesti, OraInizioEsclusione, OraFineEsclusione, GiornoSettimana) VALUES (@IDDestiDisable, @IDDesti, @OraInizioEsclusione, @OraFineEsclusione, @GiornoSettimana)";
        /// <summary>
        /// Changes only the times and the day. IDDesti is not in the SET list, so an update cannot
        /// move a slot to another recipient.
        /// </summary>
        private const string UPD_FASCE = "UPDATE MAIL_DESTINATARI_FASCEORARIE_ESCLUSE SET OraInizioEsclusione=@OraInizioEsclusione, OraFineEsclusione=@OraFineEsclusione, GiornoSettimana=@GiornoSettimana WHERE IDDestiDisable=@IDDestiDisable";
		private const string DEL_FASCE = "DELETE FROM MAIL_DESTINATARI_FASCEORARIE_ESCLUSE WHERE IDDestiDisable=@IDDestiDisable";
		public const string MAIL_FASCE_ID = "IDDestiDisable";
		public const string MAIL_FASCE_IDDESTI = "IDDesti";
		public const string MAIL_FASCE_INI = "OraInizioEsclusione";
		public const string MAIL_FASCE_END = "OraFineEsclusione";
		public const string MAIL_FASCE_DAY = "GiornoSettimana";

		/// <summary>
		/// Names of the DataSet tables that Load fills and Save writes back, in this order.
		/// </summary>
		public const string TAB_INFO = "INFO";
		public const string TAB_DESTI = "DESTI";
		public const string TAB_FASCE = "FASCE";

		/// <summary>
		/// Only its connection string is used; Load and Save open connections of their own from it.
		/// </summary>
		private DBConnection _conn;
		/// <summary>
		/// Created once and reused by every Load, so references obtained through Dati or from a
		/// Load return stay valid across reloads.
		/// </summary>
		private DataSet _ds = new DataSet();

		/// <summary>
		/// Null until Load runs. Save calls DataBackup_Backup on this adapter first, so calling
		/// Save before Load ends in the outer catch and returns false.
		/// </summary>
		private WTDataAdapter _da;
		private WTDataAdapter _daDesti;
		private WTDataAdapter _daFasce;


		public dtInfoMail(DBConnection conn)
		{
			this._conn = conn;
		}

		public DataSet Dati
		{
			get
			{
				return this._ds;
			}
		}

		/// <summary>
		/// Returns the filled shared DataSet, or null when opening the connection, building the
		/// adapters or any Fill fails; in that case some tables may already be filled. Passing
		/// false switches the recipient query to SEL_DESTI1 and adds the write commands.
		/// </summary>
		public DataSet Load(bool bOnlyRead = true)
		{
			DataSet dsToRet = null;
			try
			{
				WTConnection cn = null;
				try
				{
					cn = new WTConnection(this._conn.connectionString);
					if (cn.State != ConnectionState.Open)
					{
						cn.Open();
					}

					// Clearing first keeps rows from an earlier Load out of the refreshed INFO,
					// DESTI and FASCE tables.
					if (this._ds.Tables.Contains(dtInfoMail.TAB_INFO))
					{
						this._ds.Tables[dtInfoMail.TAB_INFO].Clear();
					}
					if (this._ds.Tables.Contains(dtInfoMail.TAB_DESTI))
					{
						this._ds.Tables[dtInfoMail.TAB_DESTI].Clear();
					}
					if (this._ds.Tables.Contains(dtInfoMail.TAB_FASCE))
					{
						this._ds.Tables[dtInfoMail.TAB_FASCE].Clear();
					}

                    string sSelect = dtInfoMail.SEL;
                    // The adapter keeps this connection, which the finally block closes and
                    // disposes. Save rebinds each adapter to a new connection before writing.
                    this._da = new WTDataAdapter(sSelect, cn);

					if (bOnlyRead == false)
					{
						sSelect = dtInfoMail.INS;
						WTCommand ins = new WTCommand(sSelect, cn);
						ins.AddParameter("@IDMail", SqlDbType.Int, 4, dtInfoMail.MAIL_IDMail);
                        ins.AddParameter("@Mittente", SqlDbType.VarChar, 100, dtInfoMail.MAIL_Mittente);
                        ins.AddParameter("@Path_Log", SqlDbType.VarChar, 1000, dtInfoMail.MAIL_Path_Log);
						ins.AddParameter("@ServerName", SqlDbType.VarChar, 250, dtInfoMail.MAIL_ServerName);
						ins.AddParameter("@Aut", SqlDbType.Bit, 1, dtInfoMail.MAIL_Aut);
						ins.AddParameter("@Usr", SqlDbType.VarChar, 50, dtInfoMail.MAIL_Usr);
						ins.AddParameter("@Pwd", SqlDbType.VarChar, 50, dtInfoMail.MAIL_Pwd);
                        ins.AddParameter("@IDNODO_SERVER", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_NODO);
                        ins.AddParameter("@Porta", SqlDbType.Int, 4, dtInfoMail.MAIL_PORTA);
                        ins.AddParameter("@SSLEnable", SqlDbType.Bit, 1, dtInfoMail.MAIL_SSLENABLED);
                        ins.AddParameter("@OAuthEnable", SqlDbType.Bit, 1, dtInfoMail.MAIL_OAUTHENABLED);
                        ins.AddParameter("@OAuthService", SqlDbType.VarChar, 100, dtInfoMail.MAIL_OAUTHSERVICE);
                        ins.AddParameter("@OAuthTimeOut", SqlDbType.Int, 4, dtInfoMail.MAIL_OAUTHSERVICE_TIMEOUT);
                        this._da.SetInsertCommand(ins);

						sSelect = dtInfoMail.UPD;
						WTCommand upd = new WTCommand(sSelect, cn);
						upd.AddParameter("@IDMail", SqlDbType.Int, 4, dtInfoMail.MAIL_IDMail);
                        upd.AddParameter("@Mittente", SqlDbType.VarChar, 100, dtInfoMail.MAIL_Mittente);
                        upd.AddParameter("@Path_Log", SqlDbType.VarChar, 1000, dtInfoMail.MAIL_Path_Log);
                        upd.AddParameter("@ServerName", SqlDbType.VarChar, 250, dtInfoMail.MAIL_ServerName);
						upd.AddParameter("@Aut", SqlDbType.Bit, 1, dtInfoMail.MAIL_Aut);
						upd.AddParameter("@Usr", SqlDbType.VarChar, 50, dtInfoMail.MAIL_Usr);
						upd.AddParameter("@Pwd", SqlDbType.VarChar, 50, dtInfoMail.MAIL_Pwd);
                        upd.AddParameter("@IDNODO_SERVER", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_NODO);
                        upd.AddParameter("@Porta", SqlDbType.Int, 4, dtInfoMail.MAIL_PORTA);
                        upd.AddParameter("@SSLEnable", SqlDbType.Bit, 1, dtInfoMail.MAIL_SSLENABLED);
                        upd.AddParameter("@OAuthEnable", SqlDbType.Bit, 1, dtInfoMail.MAIL_OAUTHENABLED);
                        upd.AddParameter("@OAuthService", SqlDbType.VarChar, 100, dtInfoMail.MAIL_OAUTHSERVICE);
                        upd.AddParameter("@OAuthTimeOut", SqlDbType.Int, 4, dtInfoMail.MAIL_OAUTHSERVICE_TIMEOUT);
                        this._da.SetUpdateCommand(upd);

						sSelect = dtInfoMail.DEL;
						WTCommand del = new WTCommand(sSelect, cn);
						this._da.SetDeleteCommand(del);
					}


					// The query differs by mode, so the weekday columns mean opposite things after
					// Load(true) and after Load(false) (see SEL_DESTI1).
					sSelect = bOnlyRead ? dtInfoMail.SEL_DESTI : dtInfoMail.SEL_DESTI1;
					this._daDesti = new WTDataAdapter(sSelect, cn);

					if (bOnlyRead == false)
					{
						sSelect = dtInfoMail.INS_DESTI;
						WTCommand ins = new WTCommand(sSelect, cn);
						ins.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_DESTI_IDDesti);
                        ins.AddParameter("@Destinatario", SqlDbType.VarChar, 100, dtInfoMail.MAIL_DESTI_DESTI);
						ins.AddParameter("@AbilitoAllarmi", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_AbilitoAllarmi);
                        ins.AddParameter("@RientroAllarmi", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_RientroAllarmi);
                        ins.AddParameter("@RitardoRientro", SqlDbType.Int, 4, dtInfoMail.MAIL_DESTI_RitardoRientro);
                        ins.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_DESTI_DIS_INI);
                        ins.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_DESTI_DIS_END);
                        ins.AddParameter("@Lunedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_LUN);
                        ins.AddParameter("@Martedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_MAR);
                        ins.AddParameter("@Mercoledì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_MER);
                        ins.AddParameter("@Giovedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_GIO);
                        ins.AddParameter("@Venerdì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_VEN);
                        ins.AddParameter("@Sabato", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_SAB);
                        ins.AddParameter("@Domenica", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_DOM);
						ins.AddParameter("@FasceOrarieEsclusione", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_HOURS);
						ins.AddParameter("@FasceGiornaliere", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_GIORNO);
						this._daDesti.SetInsertCommand(ins);

						sSelect = dtInfoMail.UPD_DESTI;
						WTCommand upd = new WTCommand(sSelect, cn);
						upd.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_DESTI_IDDesti);
                        upd.AddParameter("@Destinatario", SqlDbType.VarChar, 100, dtInfoMail.MAIL_DESTI_DESTI);
						upd.AddParameter("@AbilitoAllarmi", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_AbilitoAllarmi);
                        upd.AddParameter("@RientroAllarmi", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_RientroAllarmi);
                        upd.AddParameter("@RitardoRientro", SqlDbType.Int, 4, dtInfoMail.MAIL_DESTI_RitardoRientro);
                        upd.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_DESTI_DIS_INI);
                        upd.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_DESTI_DIS_END);
                        upd.AddParameter("@Lunedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_LUN);
                        upd.AddParameter("@Martedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_MAR);
                        upd.AddParameter("@Mercoledì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_MER);
                        upd.AddParameter("@Giovedì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_GIO);
                        upd.AddParameter("@Venerdì", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_VEN);
                        upd.AddParameter("@Sabato", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_SAB);
                        upd.AddParameter("@Domenica", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_DOM);
						upd.AddParameter("@FasceOrarieEsclusione", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_HOURS);
						upd.AddParameter("@FasceGiornaliere", SqlDbType.Bit, 1, dtInfoMail.MAIL_DESTI_DIS_GIORNO);
						this._daDesti.SetUpdateCommand(upd);

						sSelect = dtInfoMail.DEL_DESTI;
						WTCommand del = new WTCommand(sSelect, cn);
						del.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_DESTI_IDDesti);
						this._daDesti.SetDeleteCommand(del);
					}

					sSelect = SEL_FASCE;
					this._daFasce = new WTDataAdapter(sSelect, cn);

					if (bOnlyRead == false)
					{
						sSelect = dtInfoMail.INS_FASCE;
						WTCommand ins = new WTCommand(sSelect, cn);
						ins.AddParameter("@IDDestiDisable", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_FASCE_ID);
						ins.AddParameter("@IDDesti", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_FASCE_IDDESTI);
						ins.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_INI);
						ins.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_END);
                        ins.AddParameter("@GiornoSettimana", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_DAY);
                        this._daFasce.SetInsertCommand(ins);

						sSelect = dtInfoMail.UPD_FASCE;
						WTCommand upd = new WTCommand(sSelect, cn);
						upd.AddParameter("@IDDestiDisable", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_FASCE_ID);
						upd.AddParameter("@OraInizioEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_INI);
						upd.AddParameter("@OraFineEsclusione", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_END);
                        upd.AddParameter("@GiornoSettimana", SqlDbType.VarChar, 10, dtInfoMail.MAIL_FASCE_DAY);
                        this._daFasce.SetUpdateCommand(upd);

						sSelect = dtInfoMail.DEL_FASCE;
						WTCommand del = new WTCommand(sSelect, cn);
						del.AddParameter("@IDDestiDisable", SqlDbType.UniqueIdentifier, 16, dtInfoMail.MAIL_FASCE_ID);
						this._daFasce.SetDeleteCommand(del);
					}

					// The three fills run in this order on the one open connection. An exception
					// in any of them skips the remaining fills and leaves dsToRet null.
					this._da.Fill(this._ds, dtInfoMail.TAB_INFO);
					this._daDesti.Fill(this._ds, dtInfoMail.TAB_DESTI);
					this._daFasce.Fill(this._ds, dtInfoMail.TAB_FASCE);

					dsToRet = this._ds;
				}
				catch
				{
				}
				finally
				{
					// The connection is closed in every case, so after Load returns the adapters
					// hold only a closed connection.
					if (cn != null)
					{
						cn.Close();
						cn.Dispose();
						cn = null;
					}
				}
			}
			catch
			{
				dsToRet = null;
			}
			return dsToRet;
		}

		/// <summary>
		/// Writes INFO, then DESTI, then FASCE inside one transaction and returns true only after a
		/// commit. Any exception during an attempt rolls the transaction back; a deadlock, while num
		/// is below 300, waits before the next attempt, and any other error ends the loop. The loop
		/// allows attempts for num 0 through 300, which gives at most 301 attempts and 300 pauses.
		/// </summary>
		public bool Save()
		{
			try
			{
				WTTransaction trans = null;
				int num = 0;
				bool done = false;

				// The backup is taken once, before the loop. DataBackup_Restore is applied to _ds
				// before each retry, and DataBackup_Reset runs after the loop whether or not the
				// save succeeded.
				this._da.DataBackup_Backup(this._ds);

				while (done == false && num <= 300)
				{
					// Opening the connection and beginning the transaction happen outside the
					// inner try. A failure there is not retried, and Save returns false through
					// the outer catch.
					WTConnection cn = new WTConnection(this._conn.connectionString);
					if (cn.State != ConnectionState.Open)
					{
						cn.Open();
					}

					trans = cn.BeginTrans();

					try
					{
						// Skipped on the first attempt; every later attempt restores _ds first.
						if (num > 0)
						{
							this._da.DataBackup_Restore(ref this._ds);
						}
						if (this._da != null)
						{
							this._da.SetConnection(cn);
							this._da.SetTransaction(trans);
							this._da.update(this._ds.Tables[dtInfoMail.TAB_INFO]);
						}
						if (this._daDesti != null)
						{
							this._daDesti.SetConnection(cn);
							this._daDesti.SetTransaction(trans);
							this._daDesti.update(this._ds.Tables[dtInfoMail.TAB_DESTI]);
						}
						if (this._daFasce != null)
						{
							this._daFasce.SetConnection(cn);
							this._daFasce.SetTransaction(trans);
							this._daFasce.update(this._ds.Tables[dtInfoMail.TAB_FASCE]);
						}
						trans.Commit();
						done = true;
					}
					catch (SqlException ex)
					{
						if (trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						// only a deadlock clears on its own; any other SQL error is not tried again
						if (ex.Number != 1205) num = 300;
						if (num < 300)
						{
							AutoResetEvent reset = new AutoResetEvent(false);
							// 0 days, 0 h, 0 min, 2 s and 10 ms give a pause of 2,010 ms. The
							// event is never signalled, so WaitOne simply waits out the timeout.
							// 300 pauses add up to about 603 s, roughly ten minutes, before Save
							// gives up.
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							reset.Dispose();
							num++;
						}
						else
						{
							num++;
						}
					}
					catch (DBConcurrencyException)
					{
						if (trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						// a row changed or removed by someone else stays so, so no further attempt is made
						num = 300;
						if (num < 300)
						{
							AutoResetEvent reset = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							reset.Dispose();
							num++;
						}
						else
						{
							num++;
						}
					}
					catch (Exception)
					{
						if (trans != null)
						{
							try
							{
								trans.Rollback();
							}
							catch
							{
							}
						}
						// a non-SQL error does not clear on its own, so no further attempt is made
						num = 300;
						if (num < 300)
						{
							AutoResetEvent reset = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
							reset.WaitOne(ts, false);
							reset.Dispose();
							num++;
						}
						else
						{
							num++;
						}
					}
					finally
					{
						// trans is always set here, because BeginTrans runs before the try;
						// disposing it ends the attempt after Commit or Rollback.
						trans.Dispose();
						trans = null;

						if (cn.State == ConnectionState.Open)
						{
							cn.Close();
						}
						cn.Dispose();
						cn = null;
					}
				}
				// Reached both after a commit and after the last failed attempt.
				if (done == false)
				{
					this._da.DataBackup_Restore(ref this._ds);
				}
				this._da.DataBackup_Reset();

				return done;
			}
			catch 
			{
				return false;
			}
		}

		/// <summary>
		/// Reverts every table of the shared DataSet to the state of its last AcceptChanges, such
		/// as the one a Fill makes, and returns the same instance. Returns null only if
		/// RejectChanges throws.
		/// </summary>
		public DataSet Undo()
		{
			try
			{
				this._ds.RejectChanges();
				return this._ds;
			}
			catch 
			{
				return null;
			}
		}
	}
}
