/*
 * Maintains the NODI_CLIENT table of registered node ids: adding and removing an id, testing
 * whether it is present, and listing the other registered nodes. Add, Delete and Exist take only
 * the connection string from the caller, open a fresh connection for each attempt, and retry after
 * an error, up to 301 attempts spaced about two seconds apart; Add and Delete also wrap each
 * attempt in its own transaction. List and ListClient run once on the caller's connection, opening
 * it when needed and leaving it open. No state is kept between calls, as every member is static.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PeltaDex;
using System.Threading;

namespace DBLibrary.Dati
{
    public class dtNodiClient
    {
        public const string COL_ID = "IDNODO";

        #region QUERY
        const string INS =
          "INSERT INTO NODI_CLIENT (IDNODO) VALUES (@IDNODO)";

        const string DEL =
          "DELETE FROM NODI_CLIENT WHERE IDNODO=@IDNODO";

        const string EXIST =
          "SELECT * FROM NODI_CLIENT WHERE IDNODO=@IDNODO";

        /// <summary>
        /// Joins to NODI to return only the NOME of each registered node other than the given one;
        /// registered ids with no NODI row are left out by the inner join.
        /// </summary>
        const string SEL =
          "SELECT NODI.NOME FROM NODI INNER JOIN NODI_CLIENT ON NODI.IDNODO = NODI_CLIENT.IDNODO WHERE NODI_CLIENT.IDNODO<>@IDNODO";
    

        #endregion

       
        /// <summary>
        /// Inserts the node id, retrying on any failure except an id already present; returns true only if a commit succeeded,
        /// false once the attempts run out.
        /// </summary>
        public static bool Add(WTConnection conn, Guid id)
        {
            bool bRet = false;
            try
            {
                // Declared outside the loop so the catch blocks can roll back, and the finally can
                // dispose, the transaction of the current attempt.
                WTTransaction trans = null;
                int retry = 0;
                bool ok = false;
                // retry runs from 0 to 300, giving at most 301 attempts; each failed attempt
                // before the last waits 2.01 s, so an unbroken run of failures takes about 300 ×
                // 2.01 = 603 s, roughly ten minutes, before returning false.
                while (ok == false && retry <= 300)
                {
                    
                    // A new connection per attempt means each retry starts on its own connection
                    // and transaction; the caller's conn is used only for its connection string.
                    WTConnection connAll = new WTConnection(conn.connectionString);
                    // Open and BeginTrans run outside the inner try, so an error from either skips
                    // the retries and reaches the outer catch, which returns false.
                    if (connAll.State != ConnectionState.Open)
                    {
                        connAll.Open();
                    }
                    trans = connAll.BeginTrans();
                    WTCommand cmd = new WTCommand(INS, connAll, trans);
                    try
                    {
                        cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                        cmd.SetParameter("@IDNODO", id);

                        cmd.ExecuteNonQuery();
                        // ok is set only after Commit succeeds, so an error from ExecuteNonQuery
                        // or Commit leaves it false and the loop tries again.
                        trans.Commit();
                        ok = true;
                    }
                    catch (SqlException sqlE)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // 2627 and 2601 are SQL Server's duplicate-key errors for a primary key or
                        // unique index; the loop stops at once, the finally still releases the
                        // attempt, and Add returns false.
                        if (sqlE.Number == 2627 || sqlE.Number == 2601)
                        {
                            break;
                        }
                        if (retry < 300)
                        {
                            // The event is created unsignaled and nothing sets it, so WaitOne
                            // blocks for the full timeout of 2 seconds and 10 milliseconds, acting
                            // as a pause before the next attempt.
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            // On the last attempt no pause is taken; the increment alone lifts
                            // retry to 301 and ends the loop.
                            retry++;
                        }

                    }
                    catch (DBConcurrencyException dce1)
                    {
                        // Concurrency errors and any other exception follow the same rollback,
                        // pause and retry path as a SQL error, but without the duplicate-key exit.
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            retry++;
                        }

                    }
                    catch (Exception e1)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;
                            
                        }
                        else
                        {
                            retry++;
                        }

                    }
                    finally
                    {
                        // Runs after every attempt, including the duplicate-key break, so each
                        // attempt's transaction and connection are released before the next ones
                        // are created.
                        trans.Dispose();
                        trans = null;
                        if (connAll.State == ConnectionState.Open)
                        {
                            connAll.Close();
                        }
                        connAll.Dispose();
                        connAll = null;
                    }
                }
                // ok is true only when an insert committed; running out of attempts and hitting a
                // duplicate key both give false.
                bRet = ok;
            }
            catch
            {

            }
            return bRet;
        }

        public static bool Delete(WTConnection conn, Guid id)
        {
            bool bRet = false;
            try
            {
                WTTransaction trans = null;
                int retry = 0;
                bool ok = false;
                // Same retry scheme as Add, with up to 301 attempts on new connections and
                // transactions and a 2.01 s pause between failures; unlike Add, no SQL error
                // number ends the loop early, so every failure is retried.
                while (ok == false && retry <= 300)
                {
                    
                    WTConnection connAll = new WTConnection(conn.connectionString);
                    if (connAll.State != ConnectionState.Open)
                    {
                        connAll.Open();
                    }
                    trans = connAll.BeginTrans();
                    try
                    {
                        WTCommand cmd = new WTCommand(DEL, connAll, trans);
                        cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16);
                        cmd.SetParameter("@IDNODO", id);

                        cmd.ExecuteNonQuery();
                        // Commit must succeed before ok is set; an error here or in the delete
                        // rolls back and goes round again.
                        trans.Commit();
                        ok = true;
                    }
                    catch (SqlException sqlE)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            retry++;
                        }

                    }
                    catch (DBConcurrencyException dce1)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            retry++;
                        }

                    }
                    catch (Exception e1)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;
                            
                        }
                        else
                        {
                            retry++;
                        }

                    }
                    finally
                    {
                        trans.Dispose();
                        trans = null;
                        if (connAll.State == ConnectionState.Open)
                        {
                            connAll.Close();
                        }
                        connAll.Dispose();
                        connAll = null;
                    }
                }
                // True only if a delete committed; the count of affected rows is not read, so the
                // result does not say whether a row matched the id.
                bRet = ok;
            }
            catch
            {

            }
            return bRet;
        }

        public static bool Exist(WTConnection conn, Guid id)
        {
            bool bRet = false;
            int iCount = 0;
            try
            {
                int retry = 0;
                bool ok = false;
                // Retries a failing read with the same limits as Add, with no transaction since
                // nothing is written.
                while (ok == false && retry <= 300)
                {
                    
                    WTConnection connAll = new WTConnection(conn.connectionString);
                    if (connAll.State != ConnectionState.Open)
                    {
                        connAll.Open();
                    }
                    try
                    {
                        DataTable dttemp = new DataTable();
                        // connAll is opened and closed around each attempt, while this adapter is
                        // built on the caller's conn.
                        WTDataAdapter da = new WTDataAdapter(EXIST, conn);
                        da.AddSelectParameter("@IDNODO",SqlDbType.UniqueIdentifier,id);

                        da.Fill(dttemp);
                        // Counts matching rows rather than reading a value; any count above zero
                        // means the id is registered.
                        iCount = dttemp.Rows.Count;
                        ok = true;
                    }
                    catch (SqlException sqlE)
                    {
                        
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            retry++;
                        }

                    }
                    catch (DBConcurrencyException dce1)
                    {
                        
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;

                        }
                        else
                        {
                            retry++;
                        }

                    }
                    catch (Exception e1)
                    {
                        
                        if (retry < 300)
                        {
                            AutoResetEvent asw = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            asw.WaitOne(ts, false);
                            asw.Dispose();
                            retry++;
                            
                        }
                        else
                        {
                            retry++;
                        }

                    }
                    finally
                    {
                        if (connAll.State == ConnectionState.Open)
                        {
                            connAll.Close();
                        }
                        connAll.Dispose();
                        connAll = null;
                    }
                }
                // If every attempt fails iCount stays 0, so an unreachable database reports the id
                // as absent, the same as a missing row.
                bRet = iCount > 0;
            }
            catch
            {

            }
            return bRet;
        }
        public static DataTable List(WTConnection conn,Guid id)
        {
            DataTable dttemp = new DataTable();

            try
            {
                
                // Runs once with no retry; the caller's connection is opened if needed and left
                // open afterwards.
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }

                WTDataAdapter da = new WTDataAdapter(SEL, conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, id);

                da.Fill(dttemp);
                
            }
            catch
            {
                // A failure returns null rather than an empty table, so callers must tell null, an
                // error, from zero rows, no other nodes.
                dttemp = null;
            }
            return dttemp;
        }

        public static DataTable ListClient(WTConnection conn, Guid id)
        {
            DataTable dttemp = new DataTable();

            try
            {

                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }

                // Unlike List, reads every column straight from NODI_CLIENT without the join, so
                // it returns ids rather than names and includes ids that have no NODI row.
                WTDataAdapter da = new WTDataAdapter("SELECT * FROM NODI_CLIENT WHERE IDNODO<>@IDNODO", conn);
                da.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, id);

                da.Fill(dttemp);

            }
            catch
            {
                // Null on failure, as in List.
                dttemp = null;
            }
            return dttemp;
        }
    }
}
