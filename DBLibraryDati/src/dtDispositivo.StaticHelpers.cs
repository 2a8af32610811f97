/*
 * Reads and writes device data for a monitoring node on SQL Server. Each method either opens its
 * own connection from a connection string or uses an open WTConnection that the caller passes in.
 * On any error the reads fall back to null, an empty table, false or DateTime.MinValue instead of
 * throwing. AddEventi is the only method that writes inside a transaction: it stores one status
 * event as numbered rows, one per line of the detail text, and retries the whole transaction after
 * a pause when it fails. Instance methods use the _sConn field, while static ones take the
 * connection string or connection as a parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public partial class dtDispositivo
    {
        // Restituisce la versione del SQL-SERVER
        // 8 per 2000, 9 per 2005 (ecc), -1 di N/D
        private int VersioneSQL()
        {
            // Starts at 9, so a major number of 9 or more and an empty result both report 9; only
            // a parsed major number below 9 lowers the result to 8.
            int iVersione = 9;
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                // @@version yields a single row holding the server's full version banner as text.
                string strSql = "SELECT @@version AS Version;";
                WTDataAdapter wtdaVersione = new WTDataAdapter(strSql, conn);
                DataTable dtVersione = new DataTable();
                wtdaVersione.Fill(dtVersione);
                if (dtVersione.Rows.Count > 0)
                {
                    string strVers = dtVersione.Rows[0][0].ToString();
                    // The major number is read from just after " - " up to the next "."; the +3
                    // skips the three characters of the separator, so a banner containing " -
                    // 8.00.2039" yields "8" and the method returns 8.
                    int primoSpazio = strVers.IndexOf(" - ");
                    int primoPunto = strVers.IndexOf(".", primoSpazio + 3);
                    // If the banner does not have this shape, Substring or Int32.Parse can throw,
                    // and the catch then reports -1.
                    int versFin = Int32.Parse(strVers.Substring(primoSpazio + 3, primoPunto - (primoSpazio + 3)).Trim());
                    if (versFin < 9) { iVersione = 8; };
                }
            }
            catch
            {
                // Any failure to connect, query or parse ends here, so -1 means the version could
                // not be read.
                iVersione = -1;
            }
            finally
            {
                // conn is created before the try and so is never null here; it is closed and
                // disposed whether or not the query succeeded.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return iVersione;
        }

        /// <summary>
        /// Returns the network details of the node's devices in the requested language, keyed on
        /// IDDISPOSITIVO so that callers can look rows up with Rows.Find. On any failure the partly
        /// filled table is disposed and null is returned.
        /// </summary>
        public static DataTable GetInfoNetNodo(string sConn, Guid idNodo, string sLingua)
        {
            DataTable dtResult = null;
            WTConnection conn = null;
            try
            {
                dtResult = new DataTable();
                conn = new WTConnection(sConn);
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                WTDataAdapter wtdaLeggi = new WTDataAdapter(SEL_INFONET, conn);
                wtdaLeggi.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, sLingua);
                wtdaLeggi.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                wtdaLeggi.Fill(dtResult);
                // Setting the primary key needs unique IDDISPOSITIVO values in the result; a
                // duplicate id throws here and sends the method into the catch, which returns
                // null.
                DataColumn[] pk = new DataColumn[1];
                pk[0] = dtResult.Columns["IDDISPOSITIVO"];
                dtResult.PrimaryKey = pk;
                conn.Close();
            }
            catch
            {
                if (conn != null)
                    conn.Dispose();
                dtResult.Dispose();
                dtResult = null;
            }
            return dtResult;
        }

        /// <summary>
        /// Stores one device status event inside a transaction and retries after failures; the
        /// return value is true only when the transaction committed, and false when every try
        /// failed or the node id could not be parsed.
        /// </summary>
        public static bool AddEventi(string sConn, string sidNodo, string sPorta, Guid idModulo, Guid idDisp, int iInd, string sDettStato, string sStato, DateTime dataStato, bool bSendMail)
        {
            bool bResult = false;

            try
            {
                WTTransaction tran = null;
                int iContaTentativi = 0;
                bool bInserito = false;

                Guid idNodo;
                // A node id longer than 36 characters keeps only its first 36, the length of a
                // Guid in hyphenated form. A string that is still not a valid Guid throws here,
                // outside the retry loop, and the outer catch returns false.
                if (sidNodo.Length > 36)
                    idNodo = new Guid(sidNodo.Substring(0, 36));
                else
                    idNodo = new Guid(sidNodo);

                // The counter allows attempts 0 through 300, so at most 301 tries. Every failure
                // but the last waits 2.01 seconds, which keeps the thread busy for about 300 ×
                // 2.01 ≈ 603 seconds, roughly ten minutes, when the failure persists.
                while (!bInserito && iContaTentativi <= 300)
                {
                    // Each attempt opens a fresh connection and transaction, and the finally below
                    // disposes both, so no state carries over from a failed try.
                    WTConnection conn = new WTConnection(sConn);

                    // All rows of one event share this transaction. A failure on any row rolls
                    // back the rows already written, and the next attempt starts again from NR 0.
                    try
                    {
                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();
                        tran = conn.BeginTrans();
                        string strSql = LOG_DISP_INS;
                        WTCommand daLog = new WTCommand(strSql, conn, tran);
                        daLog.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDisp);
                        daLog.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, idModulo);
                        // @NR and @DESCRI are created here without values and are set for each row
                        // below; every other parameter keeps the same value for all rows of the
                        // event.
                        daLog.AddParameter("@NR", SqlDbType.SmallInt, 2);

                        daLog.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                        daLog.AddParameter("@PORTA", SqlDbType.VarChar, 10);
                        daLog.SetParameter("@PORTA", sPorta);

                        daLog.AddParameter("@DESCRI", SqlDbType.VarChar, 500);
                        daLog.AddParameter("@DATA", SqlDbType.DateTime, 8, dataStato);

                        daLog.AddParameter("@STATO", SqlDbType.VarChar, 10);
                        daLog.SetParameter("@STATO", sStato);

                        daLog.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, iInd);
                        daLog.AddParameter("@MAILSEND", SqlDbType.Bit, 1, bSendMail);
                        // An empty detail, or one with no line feed, is stored as a single row
                        // with NR 0.
                        if ((sDettStato == string.Empty) || (!sDettStato.Contains("\n")))
                        {
                            daLog.SetParameter("@DESCRI", sDettStato);
                            daLog.SetParameter("@NR", 0);
                            int iRis = daLog.ExecuteNonQuery();
                            bResult = (iRis == 1);
                        }
                        else
                        {
                            // iNr numbers the rows and iOk counts the inserts that affected
                            // exactly one row. iPos is the position of the line feed that ends the
                            // current segment, or -1 once the last one has been passed.
                            int iNr = 0;
                            int iOk = 0;
                            int iPos = sDettStato.IndexOf("\n");
                            string sDettValore = sDettStato.Substring(0, iPos);

                            // The loop runs while a line feed remains or the current segment is
                            // not empty. For "x\ny" it writes "x" as NR 0, finds no further line
                            // feed, takes "y" and writes it as NR 1, then stops. For "x\n" the
                            // text after the final line feed is empty, so only NR 0 is written.
                            while ((iPos >= 0) || (sDettValore != string.Empty))
                            {
                                daLog.SetParameter("@DESCRI", sDettValore);
                                daLog.SetParameter("@NR", iNr);
                                if (daLog.ExecuteNonQuery() == 1)
                                {
                                    iOk++;
                                }
                                iNr++;
                                // Once iPos is -1 the last segment has just been written, so
                                // clearing sDettValore ends the loop.
                                if (iPos >= 0)
                                {
                                    int iPos2 = sDettStato.IndexOf("\n", iPos + 1);
                                    if (iPos2 == -1)
                                    {
                                        sDettValore = sDettStato.Substring(iPos + 1);
                                    }
                                    else
                                    {
                                        sDettValore = sDettStato.Substring(iPos + 1, iPos2 - (iPos + 1));
                                    }
                                    iPos = iPos2;
                                }
                                else
                                {
                                    sDettValore = string.Empty;
                                }
                            }
                            // This per-row result is replaced after the loop by bInserito, so the
                            // caller sees only whether the transaction committed.
                            bResult = (iOk == iNr);
                        }
                        // The commit comes only after every row has been written; setting
                        // bInserito then ends the retry loop.
                        tran.Commit();
                        bInserito = true;
                    }
                    catch (SqlException ex)
                    {
                        // The three catches behave the same for SQL errors, concurrency errors and
                        // any other exception: roll back, wait while fewer than 300 attempts have
                        // been counted, then count the attempt.
                        if (tran != null)
                            tran.Rollback();
                        if (iContaTentativi < 300)
                        {                            
                            // Nothing ever signals this event, so WaitOne just times out after 2
                            // seconds and 10 milliseconds and serves as a pause before the next
                            // try.
                            AutoResetEvent attesa = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            attesa.WaitOne(ts, false);
                            attesa.Close();
                            iContaTentativi++;
                        }
                        else
                            iContaTentativi++;
                    }
                    catch (DBConcurrencyException ex)
                    {
                        if (tran != null)
                            tran.Rollback();
                        if (iContaTentativi < 300)
                        {
                            AutoResetEvent attesa = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            attesa.WaitOne(ts, false);
                            attesa.Close();
                            iContaTentativi++;
                        }
                        else
                            iContaTentativi++;
                    }
                    catch (Exception ex)
                    {
                        if (tran != null)
                            tran.Rollback();
                        if (iContaTentativi < 300)
                        {
                            AutoResetEvent attesa = new AutoResetEvent(false);
                            TimeSpan ts = new TimeSpan(0, 0, 0, 2, 10);
                            attesa.WaitOne(ts, false);
                            attesa.Close();
                            iContaTentativi++;
                        }
                        else
                            iContaTentativi++;
                    }
                    finally
                    {
                        // The transaction and connection are disposed after every attempt, whether
                        // it succeeded or failed; the next pass creates new ones.
                        if (tran != null)
                            tran.Dispose();
                        tran = null;
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
                // The result becomes the commit flag: true after a commit, false after 301 failed
                // tries.
                bResult = bInserito;
            }
            catch (Exception ex)
            {

            }
            return bResult;
        }

        /// <summary>
        /// Returns every column of the node's devices whose ABILITATO flag is 'S'. On error the
        /// table is cleared and returned empty rather than null, so an empty table can mean either
        /// a failure or a node with no enabled devices.
        /// </summary>
        public static DataTable DaiStrumentiAbilitati(string sConn, Guid idNodo)
        {
            DataTable dt = new DataTable();

            // The connection is not opened here before Fill; the finally closes and disposes it in
            // every case.
            WTConnection conn = new WTConnection(sConn);
            try
            {
                string strSQL = "SELECT * FROM DISPOSITIVI_CORRENTI  WHERE (IDNODO=@IDNODO) AND (ABILITATO = 'S')";
                WTDataAdapter wtda = new WTDataAdapter(strSQL, conn);
                wtda.AddSelectParameter("@IDNODO", SqlDbType.UniqueIdentifier, idNodo);
                wtda.Fill(dt);
                wtda.Dispose();
            }
            catch (Exception)
            {
                dt.Clear();
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Uses a connection that belongs to the caller and neither opens nor closes it. Returns
        /// true only when MONITORAGGIO equals "S". A missing row gives null and a NULL column gives
        /// DBNull, whose text is empty, so both yield false, as does any error.
        /// </summary>
        public static bool IsMonitoraggio(Guid id, WTConnection conn)
        {
            bool bResult = false;

            try
            {
                string strDati = "SELECT MONITORAGGIO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
                WTCommand cmdDati = new WTCommand(strDati, conn);
                cmdDati.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
                Object obj = cmdDati.ExecuteScalar();
                if (obj != null && obj.ToString() == "S")
                    bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Restituisce un valore booleano eclarativo della inclusione 
        /// del dispositivo in monitoraggio o meno.
        /// </summary>
        /// <param name="id">Identificativo del dispositivo</param>
        /// <returns>(bool) TRUE se è abilitato, FALSE se non è abilitato o in caso di errore</returns>
        public bool IsMonitoraggio(Guid id)
        {
            bool bResult = false;
            // Runs the same lookup as the static overload, but on its own connection built from
            // _sConn, which the finally closes and disposes.
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                string strDati = "SELECT MONITORAGGIO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
                WTCommand cmdDati = new WTCommand(strDati, conn);
                cmdDati.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
                Object obj = cmdDati.ExecuteScalar();
                if (obj != null && obj.ToString() == "S")
                    bResult = true;
            }
            catch
            {
                bResult = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Legge l'ultimo log di interrogazione completa di un dispositivo dalla tabella del log completo
        /// </summary>
        /// <param name="id">id del dispositivo</param>
        /// <param name="conn">connessione da utilizzare</param>
        /// <returns>Data Ultimo Log, se non trovato MinDate</returns>
        public static DateTime DaiUltimoLog(Guid id, WTConnection conn)
        {
            DateTime dtDataLog = DateTime.MinValue;
            try
            {
                WTCommand cmdDati = new WTCommand(@"SELECT TOP (1) DATA FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO) ORDER BY DATA DESC", conn);
                cmdDati.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
                Object obj = cmdDati.ExecuteScalar();
                // With no row ExecuteScalar returns null and the result stays MinValue. A stored
                // MinValue is ignored as well, so MinValue always means no log. A NULL DATA cannot
                // be converted, throws, and the catch also returns MinValue.
                if (obj != null && Convert.ToDateTime(obj) != DateTime.MinValue)
                    dtDataLog = Convert.ToDateTime(obj);
            }
            catch
            {
                dtDataLog = DateTime.MinValue;
            }

            return dtDataLog;
        }

        /// <summary>
        /// Legge l'ultimo log di interrogazione completa di un dispositivo dalla tabella del log completo usando la stringa di connessione dell'istanza
        /// </summary>
        /// <param name="id">id del dispositivo</param>
        /// <returns>Data Ultimo Log, se non trovato MinDate</returns>
        public DateTime DaiUltimoLog(Guid id)
        {
            DateTime dtDataLog = DateTime.MinValue;

            // Runs the same query as the static overload, but on its own connection from _sConn,
            // which is closed and disposed in the finally.
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                WTCommand cmdDati = new WTCommand(@"SELECT TOP (1) DATA FROM LOG_DISPOSITIVI_DETTAGLIO WHERE (IDDISPOSITIVO = @IDDISPOSITIVO) ORDER BY DATA DESC", conn);
                cmdDati.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, id);
                Object obj = cmdDati.ExecuteScalar();
                if (obj != null && Convert.ToDateTime(obj) != DateTime.MinValue)
                    dtDataLog = Convert.ToDateTime(obj);
            }
            catch
            {
                dtDataLog = DateTime.MinValue;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            return dtDataLog;
        }

        /// <summary>
        /// Dice le icone da utilizzare nelle pulsantiere
        /// </summary>
        public static DataTable DaiIcone(Guid id, string sConnString, string sLingua)
        {
            DataTable dt = new DataTable();
            WTConnection conn = null;
            try
            {
                // Joins each detail row to its description in the requested language. It keeps
                // only rows of TIPO 'O', 'I' or 'A' that are visible (VISUALIZZA = 'S') and have
                // an ICONATPCNR value, and orders them by TIPO and then ORDINE_VIS so that each
                // type's entries come together in display order. WITH(NOLOCK) reads
                // DETTAGLIO_DESCRI without shared locks, so the read does not wait on writers but
                // can see uncommitted changes.
                string sLeggi = "SELECT DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE " +
                                "FROM DETTAGLIO_DESCRI WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI " +
                                "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A') AND " +
                                "(DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) AND (DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = @IDDISPOSITIVO) " +
                                "ORDER BY DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";
                conn = new WTConnection(sConnString);
                if (conn.State != ConnectionState.Open) conn.Open();
                WTDataAdapter da = new WTDataAdapter(sLeggi, conn);
                da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, sLingua);
                da.AddSelectParameter("IDDISPOSITIVO", SqlDbType.UniqueIdentifier, id);
                da.Fill(dt);
                conn.Close();
            }
            catch
            {
                if (conn != null)
                    conn.Dispose();
                dt = null;
            }
            return dt;
        }
        
        /// <summary>
        /// Ottiene le date di aggiornamento alle quale ogni dispositivo ha cambiato gli stati dei valori.
        /// </summary>
        /// <param name="sConn">Stringa di connessione</param>
        /// <param name="idNodo">Id del nodo</param>
        /// <returns>(DateTime) Data Ultimo Aggiornamento</returns>
        public static DateTime DaiUltimoAggiornamento(string sConn, Guid idNodo)
        {
            DateTime dtResult = DateTime.MinValue;

            try
            {
                string strSql = "SELECT MAX(DISPOSITIVI_CORRENTI_DETTAGLIO.DATA) AS maxData " +
                                "FROM DISPOSITIVI_CORRENTI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO " +
                                "WHERE (DISPOSITIVI_CORRENTI.IDNODO = @ID) AND (DISPOSITIVI_CORRENTI.ABILITATO = 'S')";
                WTConnection conn = new WTConnection(sConn);
                WTDataAdapter wtda = new WTDataAdapter(strSql, conn);
                wtda.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, idNodo);
                DataTable dtMaxData = new DataTable();
                wtda.Fill(dtMaxData);
                // MAX always returns one row; when no enabled device of the node has detail rows,
                // its value is DBNull and the result stays MinValue.
                if (dtMaxData.Rows.Count > 0 && dtMaxData.Rows[0][0] != DBNull.Value)
                {
                    dtResult = (DateTime)dtMaxData.Rows[0][0];
                }
                conn.Close();
            }
            catch (Exception)
            {
                dtResult = DateTime.MinValue;
            }

            return dtResult;
        }

        /// <summary>
        /// Pulisce la pulsantiera in funzione dei dettagli del dispositivo
        /// nella funzione di gestione dei log massivi effettua una semplice valorizzazione con zero e valori di stato minimo
        /// </summary>
        /// <param name="idDispositivo">Id del dispositivo</param>
        public void Reset(Guid idDispositivo)
        {
            WTConnection conn = new WTConnection(_sConn);
            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                string strSql = "UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET VALORE = 0, STATO = 10 WHERE ((TIPO='O' OR TIPO = 'I' OR TIPO = 'A') AND (IDDISPOSITIVO = @IDDISP))";
                WTCommand cmdSql = new WTCommand(strSql, conn);
                cmdSql.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idDispositivo);
                cmdSql.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
            finally
            {
                // conn is created before the try, so this always closes and disposes it, even
                // after a failed update.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }
    }
}
