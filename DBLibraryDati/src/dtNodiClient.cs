/*
 * Reads and writes the NODI_CLIENT table, which holds one IDNODO per client node. Add and Delete
 * each run their statement inside a transaction on a new connection built from the caller's
 * connection string, and Exist runs its select the same way; all three retry on any exception with
 * a 2.01 s pause, up to 301 attempts, and report failure as false instead of throwing. List and
 * ListClient use the caller's connection directly, make a single attempt and return null on any
 * error. No state is kept between calls, and every member except the empty constructor is static.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using DBLibrary.Connessione;


namespace DBLibrary.Dati
{
	/// <summary>
	/// Accesso ai dati della tabella NODI_CLIENT.
	/// </summary>
	public class dtNodiClient
	{



#region COLONNE



        /// <summary>
        /// Colonna IDNODO
        /// Tipo: uniqueidentifier NOT NULL
        /// </summary>
        public const string COL_ID = "IDNODO";





#endregion



#region SQL


        /// <summary>INSERIMENTO TAB
        /// </summary>
        private const string INS = "INSERT INTO NODI_CLIENT " +
                                                        "(IDNODO) " +
                                                        "VALUES " +
                                                        "(" +
                                                        "@IDNODO)";



        /// <summary>CANCELLAZIONE TAB
        /// </summary>
        private const string DEL = "DELETE FROM NODI_CLIENT " +
                                                    "WHERE " +
                                                    "IDNODO=@IDNODO";

        /// <summary>SELEZIONE ESISTENZA TAB
        /// </summary>
        private const string EXIST = "SELECT * FROM NODI_CLIENT " +
                                                    "WHERE " +
                                                    "IDNODO=@IDNODO";

        /// <summary> SELEZIONE TAB
        /// </summary>
        private const string SEL =	"SELECT NODI.NOME " +
                                                    "FROM NODI " +
                                                    "INNER JOIN NODI_CLIENT ON NODI.IDNODO = NODI_CLIENT.IDNODO " +
                                                    "WHERE NODI_CLIENT.IDNODO<>@IDNODO";
#endregion





#region METODI STATICI



        /// <summary>Aggiunta di una nuova riga alla tabella Code.Nodi_Client
		/// </summary>
		/// <param name="conn">Connessione attiva con il Database</param>
		/// <param name="id">Id nodo</param>
		/// <returns>True se l'operazione ha avuto successso</returns>
		public static bool Add(WTConnection conn, Guid id)
		{
			
			// Stays false unless the loop ends because an attempt committed; exhausting all
			// attempts leaves it false.
			bool ok=false;
			
			// Anything that escapes the loop, such as an error from Open (outside the inner try),
			// ends here and is swallowed, so the caller gets false instead of an exception.
			try
			{
				// disponibilità transazione
				WTTransaction tr=null;

				// variabile conteggio ripetizioni
				int vCount=0;

				// variabile controllo ciclo
				bool vStop=false;

				// corpo ciclo
				while(!vStop && vCount<=300)
				{
					// apertura nuova connessione e transazione
                    WTConnection connection = new WTConnection(conn.connectionString);

                    // Each attempt builds its own connection from conn.connectionString, so a
                    // connection left broken by a failed attempt is never reused; the caller's
                    // conn is only read for its string.
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    // The transaction is opened before the inner try, so every catch below can
                    // roll back the insert before the next attempt. BeginTrans returns null when
                    // it fails; the connection is then closed and the attempts end with false.
                    tr = connection.BeginTrans();
                    if (tr == null)
                    {
                        if (connection.State == ConnectionState.Open) connection.Close();
                        connection.Dispose();
                        break;
                    }

                    // ADO.NET requires a command on a connection with an open transaction to carry
                    // that transaction, hence both are passed in.
                    WTCommand com = new WTCommand(dtNodiClient.INS, connection, tr);
					try
					{
						// inserimento trasparente
						com.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
						// The Guid goes in as a 16-byte uniqueidentifier parameter, never
						// concatenated into the SQL text.
						com.SetParameter("@IDNODO", id);

						// esecuzione query
						com.ExecuteNonQuery();
				
						// approvazione e chiusura transazione
						tr.Commit();

						// verifica possibilità ripetizione
						vStop=true;
					}
					catch(SqlException sqlE)
					{
						// rollback
						if(tr!=null) tr.Rollback();

						// an id already present fails the same way on every attempt
						if (sqlE.Number == 2627 || sqlE.Number == 2601) break;

						// verifica ripetizioni
                        if (vCount < 300)
                        {
                            // The event is never signalled, so WaitOne always runs to its timeout
                            // and simply pauses the thread before the next attempt.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            // Arguments are days, hours, minutes, seconds, milliseconds, giving
                            // 2.01 s; 300 pauses come to 603 s, about ten minutes.
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            // Trace: failures at vCount 0..299 each pause and increment; a failure
                            // at 300 increments to 301 without pausing, the loop test vCount<=300
                            // fails, and the method returns false after 301 attempts.
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
					}
                    catch (DBConcurrencyException)
                    {
                        // rollback
                        if (tr != null) tr.Rollback();

                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            // DBConcurrencyException is handled exactly like SqlException:
                            // rollback, pause, count.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }
                    catch (Exception)
                    {
                        // rollback
                        if (tr != null) tr.Rollback();

                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            // The general catch gives every other exception the same retry, so an
                            // insert the database rejects every time still takes all 301 attempts
                            // before false is returned.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }
                    finally
                    {
                        // fine transazione
                        tr.Dispose();
                        tr = null;

                        // chiusura connessione
                        if (connection.State == ConnectionState.Open) connection.Close();

                        // dealloca oggetto connessione
                        connection.Dispose();
                        // The finally runs after both success and failure, so each attempt closes
                        // and disposes its own connection before the loop tests vStop.
                        connection = null;
                    }
				}
			
				// stato di conferma
				ok=vStop;
			}
			catch
			{
				// nothing to do
			}
			
			// ritorno conferma
			return ok;
		}





        /// <summary>Cancellazione di una riga dalla tabella Code.Nodi_Client.
		/// </summary>
		/// <param name="conn">Connessione attiva con il Database</param>
		/// <param name="id">Id nodo da cancellare</param>
		/// <returns>True se l'operazione ha avuto successso</returns>
		public static bool Delete(WTConnection conn, Guid id)
		{
			
			// Set true only when a delete has committed; an id with no matching row still deletes
			// zero rows, commits and yields true.
			bool ok=false;
			
			// As in Add, an error raised while opening the connection lands in the outer catch,
			// and a transaction that cannot begin ends the attempts; neither is retried.
			try
			{
				// disponibilità transazione
				WTTransaction tr=null;

				// variabile conteggio ripetizioni
				int vCount=0;

				// variabile controllo ciclo
				bool vStop=false;

				// corpo ciclo
				while(!vStop && vCount<=300)
				{
					// apertura nuova connessione e transazione
                    WTConnection connection = new WTConnection(conn.connectionString);

                    // A fresh connection per attempt, built from the caller's connection string,
                    // keeps each retry independent of the previous one.
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    tr = connection.BeginTrans();
                    if (tr == null)
                    {
                        if (connection.State == ConnectionState.Open) connection.Close();
                        connection.Dispose();
                        break;
                    }
                    try
					{
						// The command is created inside the try, so a failure while building it is
						// also rolled back and retried.
						WTCommand com=new WTCommand(dtNodiClient.DEL, connection, tr);
							
						// cancellazione
						com.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
						// The id is bound as a uniqueidentifier parameter, matching the IDNODO
						// column type.
						com.SetParameter("@IDNODO", id);
				
						// esecuzione query
						com.ExecuteNonQuery();
				
						// approvazione e chiusura transazione
						tr.Commit();

						// verifica possibilità ripetizione
						vStop=true;
					}
					catch(SqlException)
					{
						// rollback
						if(tr!=null) tr.Rollback();

						// verifica ripetizioni
                        if (vCount < 300)
                        {
                            // Same 2.01 s pause and counting as in Add: at most 301 attempts and
                            // 300 pauses.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
					}
                    catch (DBConcurrencyException)
                    {
                        // rollback
                        if (tr != null) tr.Rollback();

                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }
                    catch (Exception)
                    {
                        // rollback
                        if (tr != null) tr.Rollback();

                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            // Every exception type is retried, so a delete that can never succeed
                            // blocks the caller for about ten minutes.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }
                    finally
                    {
                        // fine transazione
                        tr.Dispose();
                        // The transaction is disposed after commit or rollback so each attempt
                        // starts with a new one.
                        tr = null;

                        // chiusura connessione
                        if (connection.State == ConnectionState.Open) connection.Close();

                        // dealloca oggetto connessione
                        connection.Dispose();
                        connection = null;
                    }
				}

				// stato di conferma
				ok=vStop;
			}
			catch
			{
				// nothing to do
			}
			
			// ritorno conferma
			return ok;
		}


		
		/// <summary>Verifica dell'esistenza di una riga nella tabella dei Nodi_Client.
		/// </summary>
		/// <param name="conn">Connessione attiva con il Database</param>
		/// <param name="id">Id nodo da controllare</param>
		/// <returns>True se la riga esiste</returns>
		public static bool Exist(WTConnection conn, Guid id)
		{
			
			// Derived from rq below, so a row count of zero and a run where every attempt failed
			// both return false.
			bool ok=false;
			
			// Only the loop itself sits in this try; the outer catch turns any escaping error into
			// false.
			try
			{
				// variabile result
				int rq=0;

				// variabile conteggio ripetizioni
				int vCount=0;

				// variabile controllo ciclo
				bool vStop=false;

				// corpo ciclo
				while(!vStop && vCount<=300)
				{
					// apertura nuova connessione

                    WTConnection connection = new WTConnection(conn.connectionString);

                    // A new connection is opened for each attempt and closed in the finally.
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    try
					{
						// result
						DataTable dt=new DataTable();
						// EXIST selects every column of rows with the given IDNODO; only how many
						// rows come back is used.
						WTDataAdapter rm=new WTDataAdapter(dtNodiClient.EXIST, connection);
                        // The id is bound as a uniqueidentifier select parameter.
                        rm.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, id);

						// load
						rm.Fill(dt);
						// rq keeps the count of the last successful fill; failed attempts leave it
						// at 0 until one succeeds.
						rq=dt.Rows.Count;

						// verifica possibilità ripetizione
						vStop=true;
					}
					catch(SqlException)
					{
						// verifica ripetizioni
                        if (vCount < 300)
                        {
                            // No transaction here, so failures just pause 2.01 s and count toward
                            // the same 301-attempt limit.
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
					}
                    catch (DBConcurrencyException)
                    {
                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }					
                    catch (Exception)
                    {
                        // verifica ripetizioni
                        if (vCount < 300)
                        {
                            AutoResetEvent ev = new AutoResetEvent(false);
                            TimeSpan ti = new TimeSpan(0, 0, 0, 2, 10);
                            ev.WaitOne(ti, false);
                            ev.Close();
                            vCount++;
                        }
                        else
                            // errore irreversibile
                            vCount++;
                    }
                    finally
                    {
                        // chiusura connessione
                        if (connection.State == ConnectionState.Open) connection.Close();

                        // dealloca oggetto connessione
                        connection.Dispose();
                        // The connection is always released, whether the fill succeeded or not.
                        connection = null;
                    }
				}

				// stato di conferma
                ok = rq > 0;
			}
			catch
			{
				// nothing to do
			}
			
			// ritorno conferma
			return ok;
		}



		
		/// <summary>Recupero dei nomi degli altri nodi presenti nella tabella Nodi_Client.
		/// </summary>
		/// <param name="conn">Connessione attiva con il Database</param>
		/// <param name="id">Id nodo da escludere</param>
		/// <returns>Tabella contenente i dati</returns>
		public static DataTable List(WTConnection conn, Guid id)
		{			
			// result
			DataTable dt=new DataTable();
			
			// Unlike Add, Delete and Exist there is no retry: a single attempt, and any error
			// yields null.
			try
			{		
				// Works on the caller's connection, opening it if needed and leaving it open
				// afterwards.
				if (conn.State!=ConnectionState.Open) conn.Open();
				
				// select
				WTDataAdapter rm=new WTDataAdapter(dtNodiClient.SEL, conn);
				// The inner join keeps only client ids that also have a row in NODI, and the row
				// for the given id is excluded; the result has the single column NOME.
				rm.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, id);

				// recupero
				rm.Fill(dt);
			}
			catch
			{
				// nothing to do and safety reset
				dt=null;
			}
			
			// ritorno tabella result
			return dt;
		}


        /// <summary>
        /// Returns all NODI_CLIENT columns for every row except the given id, with no join to NODI,
        /// so ids without a NODI row are included; an empty table means no other clients, while
        /// null means the query failed.
        /// </summary>
        public static DataTable ListClient(WTConnection conn, Guid id)
        {
            // result
            DataTable dt = new DataTable();

            // Any failure resets the result to null, so callers must check for null before reading
            // rows.
            try
            {
                // The caller's connection is opened when needed and left open afterwards.
                if (conn.State != ConnectionState.Open) conn.Open();

                // select
                WTDataAdapter rm = new WTDataAdapter("SELECT * FROM NODI_CLIENT WHERE IDNODO<>@IDNODO", conn);
                // The id is bound as a parameter of the inline query, which excludes only that
                // node's row.
                rm.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, id);

                // recupero
                rm.Fill(dt);
            }
            catch
            {
                // nothing to do and safety reset
                dt = null;
            }

            // ritorno tabella result
            return dt;
        }



        #endregion



        /// <summary>
        /// All behaviour is static, so an instance holds no state and this constructor does
        /// nothing.
        /// </summary>
        public dtNodiClient()
		{
  
		}




	}
}
