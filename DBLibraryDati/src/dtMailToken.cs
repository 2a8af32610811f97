/*
 * Reads, writes and deletes token strings in MAIL_TOKEN, one row per IDTOKEN key. Load and Save
 * work on the shared DBConnection and open it when needed without closing it. Delete opens and
 * closes a connection of its own from the connection string. DeleteAll empties the table inside a
 * transaction on the shared connection. Exceptions are caught inside each method, and a failed
 * Load returns an empty string.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtMailToken
    {
        //QUERIES
        private const string SEL_ALL = "SELECT * FROM MAIL_TOKEN ";
        private const string SEL_SINGLE = "SELECT * FROM MAIL_TOKEN WHERE (IDTOKEN=@IDTOKEN)";
        private const string INS = "INSERT INTO MAIL_TOKEN (IDTOKEN,TOKEN) VALUES (@IDTOKEN,@TOKEN)";
        private const string DEL = "DELETE FROM MAIL_TOKEN WHERE (IDTOKEN=@IDTOKEN)";
        private const string DEL_ALL = "DELETE FROM MAIL_TOKEN ";
        private const string UP = "UPDATE MAIL_TOKEN SET TOKEN=@TOKEN WHERE (IDTOKEN=@IDTOKEN)";
        //CAMPI TABELLA
        public const string ID = "IDTOKEN";
        public const string TOKEN = "TOKEN";

        /// <summary>
        /// This connection is shared with the caller; Load, Save and DeleteAll may leave it open.
        /// </summary>
        private DBConnection _conn;

        public dtMailToken(DBConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// Returns the TOKEN of the first row that matches sIDToken, as text. Returns an empty
        /// string when no row matches, when there is no connection, or when the query fails.
        /// </summary>
        public string Load(string sIDToken)
        {
            string myToken = string.Empty;
            try
            {
                if (_conn != null)
                {
                    try
                    {
                        if (_conn.State != ConnectionState.Open)
                        {
                            _conn.Open();
                        }

                        string sSelect = dtMailToken.SEL_SINGLE;
                        DataTable tb = new DataTable();

                        WTDataAdapter da = new WTDataAdapter(sSelect, _conn);
                        da.AddSelectParameter("@IDTOKEN", SqlDbType.NVarChar, sIDToken);

                        da.Fill(tb);
                        if (tb.Rows.Count > 0)
                        {
                            myToken = tb.Rows[0][dtMailToken.TOKEN].ToString();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return myToken;
        }

        /// <summary>
        /// Works as insert-or-update. It first reads the row for sIDToken, then runs UPDATE when a
        /// row exists and INSERT otherwise. Example: saving key A twice inserts a row on the first
        /// call and updates its TOKEN on the second.
        /// </summary>
        public bool Save(string sIDToken, string sToken)
        {
            bool blnToRet = true;
            try
            {
                if (_conn != null)
                {
                    try
                    {
                        if (_conn.State != ConnectionState.Open)
                        {
                            _conn.Open();
                        }

                        string sSelect = dtMailToken.SEL_SINGLE;
                        DataTable tb = new DataTable();

                        WTDataAdapter da = new WTDataAdapter(sSelect, _conn);
                        da.AddSelectParameter("@IDTOKEN", SqlDbType.NVarChar, sIDToken);

                        da.Fill(tb);

                        WTCommand cm;
                        if (tb.Rows.Count > 0)
                        {
                            cm = new WTCommand(dtMailToken.UP, _conn);
                        }
                        else
                        {
                            cm = new WTCommand(dtMailToken.INS, _conn);
                        }
                        cm.AddParameter("@IDTOKEN", SqlDbType.NVarChar, 250, (object)sIDToken);
                        cm.AddParameter("@TOKEN", SqlDbType.NVarChar, 50000, (object)sToken);

                        cm.ExecuteNonQuery();
                    }
                    catch
                    {
                        blnToRet = false;
                    }
                }
            }
            catch
            {
                blnToRet = false;
            }
            return blnToRet;
        }

        /// <summary>
        /// Deletes the row for sIDToken on a new connection, which the finally block always closes.
        /// Deleting a key that has no row changes nothing.
        /// </summary>
        public bool Delete(string sIDToken)
        {
            bool blnToRet = true;
            try
            {
                if (_conn != null)
                {
                    WTConnection cn = null;
                    cn = new WTConnection(_conn.connectionString);
                    try
                    {
                        if (cn.State != ConnectionState.Open)
                        {
                            cn.Open();
                        }
                        string sSelect = dtMailToken.DEL;
                        DataTable tb = new DataTable();

                        WTCommand cm = new WTCommand(sSelect, cn);
                        cm.AddParameter("@IDTOKEN", SqlDbType.NVarChar, 250, (object)sIDToken);

                        cm.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                        blnToRet = false;
                    }
                    finally
                    {
                        if (cn != null)
                        {
                            cn.Close();
                            cn.Dispose();
                            cn = null;
                        }
                    }
                }
            }
            catch
            {
                blnToRet = false;
            }
            return blnToRet;
        }

        /// <summary>
        /// Removes every row of MAIL_TOKEN. The transaction is committed after the delete and
        /// rolled back if the delete throws. With a null connection, nothing happens and the result
        /// stays true.
        /// </summary>
        public bool DeleteAll()
        {
            bool blnToRet = true;
            try
            {
                if (_conn != null)
                {
                    if (_conn.State != ConnectionState.Open)
                    {
                        _conn.Open();
                    }

                    WTTransaction trans = _conn.BeginTrans();
                    try
                    {
                        string sSelect = dtMailToken.DEL_ALL;
                        DataTable tb = new DataTable();
                        WTCommand cm = new WTCommand(sSelect, _conn, trans);
                        cm.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        blnToRet = false;
                    }
                }
            }
            catch
            {
                blnToRet = false;
            }

            return blnToRet;
        }
    }
}
