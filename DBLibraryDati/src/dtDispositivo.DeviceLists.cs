/*
 * Reads and updates the device records of the monitoring database, for one node or for all nodes.
 * Every call opens its own WTConnection from the stored connection string and closes it in a
 * finally block. The query methods build SQL text by joining GUIDs and flags into it, fill a
 * DataTable, and return null or an empty table instead of throwing. Elenco and StatoMonitoraggi
 * keep their result in the shared DataSet _ds, and the table properties only hand back tables
 * already present there. The two state-change methods run their database changes and one log
 * insert per device in a single transaction, retrying for about ten minutes on any failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DBLibrary.Connessione;
using System.Data;
using System.Linq.Expressions;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Classe DAO per la gestione dei dispositivi
    /// </summary>
    /// 
    public partial class dtDispositivo
    {
        #region Variabili private

        /// <summary>
        /// A serial port is a distinct PORTA value of a device that has no matching
        /// NODI_INDIRIZZIIP row. The left join to NODI_PORTE supplies ISMODBUS, which is NULL when
        /// the node has no port row for that PORTA. ISTCPIP is fixed at 0, and the port code
        /// doubles as its display name.
        /// </summary>
        private string SEL_PORTE_SERIALI = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.PORTA AS NOMEPORTA, DISPOSITIVI_CORRENTI.IDNODO,NODI_PORTE.ISMODBUS, "
                          + "0 AS ISTCPIP "
                          + "FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID "
                          + "LEFT OUTER JOIN NODI_PORTE ON DISPOSITIVI_CORRENTI.IDNODO = NODI_PORTE.IDNODO AND DISPOSITIVI_CORRENTI.PORTA = NODI_PORTE.PORTA ";

        /// <summary>
        /// Keeps only the rows where the left join found no IP address, which are the devices that
        /// are not on TCP/IP. DaiPorteSeriali appends either an AND clause or the GROUP BY directly
        /// after it.
        /// </summary>
        private string WHERE_PORTE_SERIALI = "WHERE (NODI_INDIRIZZIIP.ID IS NULL)";

        /// <summary>
        /// Groups by every selected column that is not a constant, so each port of each node
        /// appears once however many devices sit on it.
        /// </summary>
        private string GRUP_PORTE_SERIALI = "GROUP BY DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, NODI_PORTE.ISMODBUS";

        /// <summary>
        /// A TCP/IP port is a device whose PORTA matches a NODI_INDIRIZZIIP.ID. The display name
        /// comes from the address row, and ISMODBUS and ISTCPIP are both forced to 1. This gives
        /// the same column layout as the serial query, so the two can be joined with UNION.
        /// </summary>
        private string SEL_PORTE_TCPIP = "SELECT DISPOSITIVI_CORRENTI.PORTA, NODI_INDIRIZZIIP.NOME AS NOMEPORTA, DISPOSITIVI_CORRENTI.IDNODO, 1 AS ISMODBUS, 1 AS ISTCPIP "
                          + "FROM DISPOSITIVI_CORRENTI INNER JOIN NODI_INDIRIZZIIP ON DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID ";

        /// <summary>
        /// Also groups on the address name, because it is a selected column that is not aggregated.
        /// </summary>
        private string GRUP_PORTE_TCPIP = "GROUP BY DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO, NODI_INDIRIZZIIP.NOME";

        private Guid _idNodo = Guid.Empty;
        private string _sLingua = "IT";

        /// <summary>
        /// Shared cache of named tables. Elenco and StatoMonitoraggi replace their own table here
        /// on refresh, and the table properties below return only tables already present in it.
        /// </summary>
        private DataSet _ds = new DataSet();
        private string _sConn = string.Empty;
        private DateTime _dtLASTRefresh = DateTime.MinValue;

        #endregion


        /// <summary>
        /// Leaves the connection string empty, so ConnectionString must be set before any query:
        /// every method builds its WTConnection from _sConn.
        /// </summary>
        public dtDispositivo()
        {

        }


        public dtDispositivo(string sconn)
        {
            this._sConn = sconn;
        }

        /// <summary>
        /// Proprietà stringa di connessione al database
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return _sConn;
            }
            set
            {
                _sConn = value;
            }
        }


        /// <summary>
        /// Proprietà GUID del nodo a cui appartengono i dispositivi da monitorare
        /// </summary>
        public Guid IDNodo
        {
            get
            {
                return _idNodo;
            }
            set
            {
                _idNodo = value;
            }
        }



        /// <summary>
        /// Proprietà lingua per i titoli delle colonne del dettaglio dispositivo
        /// </summary>
        public string Lingua
        {
            get
            {
                return _sLingua;
            }
            set
            {
                _sLingua = value;
            }
        }


        /// <summary>
        /// Proprietà di una tabella con i dati del dettaglio del dispositivo corrente
        /// </summary>
        public DataTable Strumento
        {
            get
            {
                // Returns null instead of throwing while no table of this name is in _ds. The same
                // holds for the three table properties that follow, so callers must check for
                // null.
                if (_ds.Tables.Contains(DISP_TABDETTAGLIO))
                {
                    return _ds.Tables[DISP_TABDETTAGLIO];
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Proprietà di una tabella con i dati dell'offset del dispositivo corrente
        /// </summary>
        public DataTable Strumento_Offset
        {
            get
            {
                if (_ds.Tables.Contains(DISP_TABOFFSET))
                {
                    return _ds.Tables[DISP_TABOFFSET];
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Proprietà di una tabella con i dati di configurazione del dispositivo corrente
        /// </summary>
        public DataTable Strumento_Configurazione
        {
            get
            {
                if (_ds.Tables.Contains(DISP_TABCONFIG))
                {
                    return _ds.Tables[DISP_TABCONFIG];
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// Proprietà di una tabella con i dati di configurazione e parametri del dispositivo con stato modificato nel ciclo corrente
        /// </summary>
        public DataTable Strumento_Ciclo
        {
            get
            {
                if (_ds.Tables.Contains(DISP_TABCICLO))
                {
                    return _ds.Tables[DISP_TABCICLO];
                }
                else
                {
                    return null;
                }
            }
        }





        /// <summary>
        /// Ricava tutte le porte seriali per aggiornamento dati
        /// </summary>
        /// <returns></returns>
        /// 
        public DataTable DaiPorteSeriali(Guid idNodo)
        {
            // Failures are handled at two levels. Errors while opening or filling are swallowed by
            // the inner catch, so the caller gets the table as it stands, usually empty. Only an
            // error while building the SQL text or the connection object reaches the outer catch,
            // which returns null.
            try
            {
                string sSQL = "";
                DataTable dt = new DataTable();
                WTConnection oCn = null;
                // dispositivi su porta seriale;
                if (idNodo != Guid.Empty)
                {
                    sSQL = SEL_PORTE_SERIALI + WHERE_PORTE_SERIALI + " AND (DISPOSITIVI_CORRENTI.IDNODO = '" + idNodo + "') "
                           + GRUP_PORTE_SERIALI;
                }
                else
                {
                    sSQL = SEL_PORTE_SERIALI + WHERE_PORTE_SERIALI + GRUP_PORTE_SERIALI;
                }

                sSQL = sSQL + " UNION "; // unisce per non riaggiornare le porte tcpip

                // Applies the same node filter to the TCP/IP half. It starts its own WHERE clause
                // here because SEL_PORTE_TCPIP has none.
                if (idNodo != Guid.Empty)
                {
                    sSQL = sSQL + SEL_PORTE_TCPIP + " WHERE (DISPOSITIVI_CORRENTI.IDNODO = '" + idNodo + "') " + GRUP_PORTE_TCPIP;
                }
                else
                {
                    sSQL = sSQL + SEL_PORTE_TCPIP + GRUP_PORTE_TCPIP;
                }
                oCn = new WTConnection(_sConn);
                try
                {
                    if (oCn.State != ConnectionState.Open)
                    {
                        oCn.Open();
                    }
                    WTDataAdapter da = new WTDataAdapter(sSQL, oCn);
                    da.Fill(dt);
                }
                catch
                {
                }
                finally
                {
                    if (oCn != null)
                    {
                        oCn.Close();
                        oCn.Dispose();
                        oCn = null;
                    }
                }
                // An empty table can mean either that there are no ports or that a connection or
                // query error was swallowed above.
                return dt;
            }
            catch
            {
                return null;
            }
        }




        /// <summary>
        /// Cambia lo stato di attivazione del monitoraggio per un dato nodo e fornisce l'esito effettivo su database al termine dell'operazione
        /// </summary>
        /// <param name="idNodo">Il GUID del nodo</param>
        /// <param name="bStato"> TRUE/FALSE se attivare o disattivare il monitoraggio</param>
        /// <returns>TRUE/FALSE se l'operazione riuscita o meno</returns>
        public bool CambiaStatoMonitoraggio(Guid idNodo, bool bStato)
        {
            bool bReturn = true;
            // Enabling touches only the node's enabled devices (ABILITATO = 'S'), while disabling
            // touches every device of the node. Both reset TIMER and STATO to NULL. For example,
            // bStato true gives MONITORAGGIO = 'S' plus the ABILITATO filter, and bStato false
            // gives 'N' with no ABILITATO filter.
            string sqlUpd = "UPDATE DISPOSITIVI_CORRENTI SET TIMER = null, STATO = null, MONITORAGGIO = '" + (bStato ? "S" : "N") + "' WHERE ((IDNODO = '" + idNodo.ToString() + "')" + (bStato ? " AND (ABILITATO = 'S')" : string.Empty) + ")";
            // Added to the same command text, so it runs in the same batch and transaction as the
            // update and is rolled back with it.
            sqlUpd += RESET_DETT_FORNODE;
            string sqlIns = LOG_DISP_INS;
            try
            {
                WTTransaction trans = null;
                // tentativi counts failed attempts. The loop allows up to 301 attempts (0 through
                // 300) and pauses 2.01 s after each of the first 300 failures. A database that
                // keeps failing therefore blocks the caller for about 300 × 2.01 ≈ 603 s, roughly
                // ten minutes, before false is returned.
                int tentativi = 0;
                bool bAtt = false;
                while (!bAtt && tentativi <= 300)
                {
                    // Each attempt uses a new connection and a new transaction. Open and
                    // BeginTrans sit outside the inner try, so if either throws, control leaves
                    // through the outer catch and the method returns false without retrying.
                    WTConnection oCn = new WTConnection(_sConn);
                    if (oCn.State != ConnectionState.Open)
                    {
                        oCn.Open();
                    }
                    trans = oCn.BeginTrans();
                    try
                    {
                        WTCommand cmd = new WTCommand(sqlUpd, oCn, trans);
                        cmd.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, idNodo);
                        cmd.ExecuteNonQuery();
                        // Reads the enabled devices after the update, on the same connection and
                        // inside the transaction (the adapter gets it before Fill), so it sees the
                        // rows just changed. Log rows are written only for enabled devices, even
                        // when monitoring is switched off for all of them.
                        string sqlSel = "SELECT * FROM DISPOSITIVI_CORRENTI "
                                      + " WHERE ((IDNODO = '" + idNodo.ToString() + "') AND (ABILITATO = 'S'))";
                        WTDataAdapter daSel = new WTDataAdapter(sqlSel, oCn);
                        // The log insert serves as the adapter's update command. Every parameter
                        // except @NR is given the name of a tblSel column that supplies its value;
                        // @NR is always 0.
                        WTCommand cmdIns = new WTCommand(sqlIns, oCn, trans);
                        cmdIns.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                        cmdIns.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                        cmdIns.AddParameter("@NR", SqlDbType.SmallInt, 2, 0);
                        cmdIns.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                        cmdIns.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                        cmdIns.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                        cmdIns.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                        cmdIns.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                        cmdIns.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                        cmdIns.AddParameter("@MAILSEND", SqlDbType.Bit, 4, "MAILSEND");
                        daSel.SetUpdateCommand(cmdIns);
                        daSel.SetTransaction(trans);
                        DataTable tblSel = new DataTable();
                        daSel.Fill(tblSel);
                        // Editing these columns marks each fetched row as modified, which lets the
                        // update call below pass every row to the insert command, one log row per
                        // device. STATO follows bStato ('I' or 'F'), and MAILSEND is always
                        // cleared here.
                        foreach (DataRow rowD in tblSel.Rows)
                        {
                            rowD["DESCRI"] = string.Empty;
                            rowD["STATO"] = (bStato ? "I" : "F");
                            rowD["MAILSEND"] = false;
                            rowD["DATA"] = DateTime.Now;
                        }
                        // If the node has no enabled device, there are no modified rows and no log
                        // is written, but the commit still succeeds and the method returns true.
                        daSel.update(tblSel);
                        // Commit is reached only after the state update and all log inserts have
                        // succeeded, so the flag change and its log are kept or undone together.
                        trans.Commit();
                        bAtt = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (tentativi < 300)
                        {
                            // The event is never signalled, so WaitOne always runs its full
                            // timeout of 2 seconds and 10 milliseconds and acts as a pause before
                            // the next attempt.
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            // After the 301st failure no pause is taken: the count reaches 301,
                            // which ends the loop with bAtt still false.
                            tentativi++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (tentativi < 300)
                        {
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            tentativi++;
                        }
                    }
                    catch (Exception)
                    {

                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (tentativi < 300)
                        {
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            tentativi++;
                        }
                    }
                    finally
                    {
                        // Runs after either commit or rollback on every attempt, so each pass
                        // releases its own transaction and connection before the next pass opens
                        // new ones.
                        if (trans != null) trans.Dispose();
                        trans = null;
                        if (oCn.State == ConnectionState.Open)
                        {
                            oCn.Close();
                        }
                        oCn.Dispose();
                        oCn = null;
                    }
                }
                // True only if some attempt committed; after 301 failed attempts it is false.
                bReturn = bAtt;
            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }



        /// <summary>
        /// Registra nel log dei dispositivi abilitati di un dato nodo lo stato di invio mail e fornisce l'esito effettivo su database al termine dell'operazione
        /// </summary>
        /// <param name="idNodo">Il GUID del nodo</param>
        /// <param name="bStato"> TRUE/FALSE se attivare o disattivare l'invio mail</param>
        /// <param name="bMail">Valore da registrare come mail inviata</param>
        /// <returns>TRUE/FALSE se l'operazione riuscita o meno</returns>
        public bool CambiaStatoInvioMail(Guid idNodo, bool bStato, bool bMail)
        {
            bool bReturn = true;

            // Unlike CambiaStatoMonitoraggio, this changes nothing in DISPOSITIVI_CORRENTI and
            // only inserts log rows. It uses the same insert text, retry loop and timing: up to
            // 301 attempts, 2.01 s apart.
            string sqlIns = LOG_DISP_INS;
            try
            {
                WTTransaction trans = null;
                int tentativi = 0;
                bool bAtt = false;
                while (!bAtt && tentativi <= 300)
                {
                    WTConnection oCn = new WTConnection(_sConn);
                    if (oCn.State != ConnectionState.Open)
                    {
                        oCn.Open();
                    }
                    trans = oCn.BeginTrans();
                    try
                    {

                        // Only the node's enabled devices are logged. The select runs inside the
                        // transaction, which is set on the adapter before Fill.
                        string sqlSel = "SELECT * FROM DISPOSITIVI_CORRENTI "
                                      + " WHERE ((IDNODO = '" + idNodo.ToString() + "') AND (ABILITATO = 'S'))";
                        WTDataAdapter daSel = new WTDataAdapter(sqlSel, oCn);
                        WTCommand cmdIns = new WTCommand(sqlIns, oCn, trans);
                        cmdIns.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO");
                        cmdIns.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO");
                        cmdIns.AddParameter("@NR", SqlDbType.SmallInt, 2, 0);
                        cmdIns.AddParameter("@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO");
                        cmdIns.AddParameter("@PORTA", SqlDbType.VarChar, 36, "PORTA");
                        cmdIns.AddParameter("@DESCRI", SqlDbType.VarChar, 500, "DESCRI");
                        cmdIns.AddParameter("@DATA", SqlDbType.DateTime, 8, "DATA");
                        cmdIns.AddParameter("@STATO", SqlDbType.VarChar, 10, "STATO");
                        cmdIns.AddParameter("@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR");
                        cmdIns.AddParameter("@MAILSEND", SqlDbType.Bit, 4, "MAILSEND");
                        daSel.SetUpdateCommand(cmdIns);
                        daSel.SetTransaction(trans);
                        DataTable tblSel = new DataTable();
                        daSel.Fill(tblSel);
                        // bStato picks STATO 'IM' or 'FM', while MAILSEND stores bMail as given,
                        // so the two flags are independent. For example, bStato true with bMail
                        // false logs 'IM' with MAILSEND false.
                        foreach (DataRow rowD in tblSel.Rows)
                        {
                            rowD["DESCRI"] = string.Empty;
                            rowD["STATO"] = (bStato ? "IM" : "FM");
                            rowD["MAILSEND"] = bMail;
                            rowD["DATA"] = DateTime.Now;
                        }
                        // If there are no enabled devices, nothing is inserted and the method
                        // still returns true after the commit.
                        daSel.update(tblSel);
                        trans.Commit();
                        bAtt = true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // Same retry rule as in CambiaStatoMonitoraggio: each of the first 300
                        // failures is followed by a 2.01 s pause, and the 301st failure ends the
                        // loop.
                        if (tentativi < 300)
                        {
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            tentativi++;
                        }
                    }
                    catch (System.Data.DBConcurrencyException)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (tentativi < 300)
                        {
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            tentativi++;
                        }
                    }
                    catch (Exception)
                    {

                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        if (tentativi < 300)
                        {
                            System.Threading.AutoResetEvent Wait = new System.Threading.AutoResetEvent(false);
                            System.TimeSpan timeout = new System.TimeSpan(0, 0, 0, 2, 10);
                            Wait.WaitOne(timeout, false);
                            Wait.Close();
                            tentativi++;
                        }
                        else
                        {
                            tentativi++;
                        }
                    }
                    finally
                    {
                        if (trans != null) trans.Dispose();
                        trans = null;
                        if (oCn.State == ConnectionState.Open)
                        {
                            oCn.Close();
                        }
                        oCn.Dispose();
                        oCn = null;
                    }
                }
                bReturn = bAtt;
            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Ricava l'elenco dei dispositivi di un determinato nodo
        /// </summary>
        /// <param name="idNodo">Il GUID del nodo </param>
        /// <param name="bDett">Richiesta dei dettagli completi o solo degli IDDispositivo</param>
        /// <returns>Il datatable coi dispositivi</returns>
        public DataTable ElencoNodo(Guid idNodo, bool bDett)
        {
            // Returns an empty table when the node has no devices and null when connecting or
            // querying fails, so callers must tell the two apart.
            DataTable dt = new DataTable();
            WTConnection oCn = new WTConnection(_sConn);
            try
            {
                if (oCn.State != ConnectionState.Open)
                {
                    oCn.Open();
                }
                try
                {
                    string sqlSel;
                    // The detailed form inner-joins MODULI and SERIE to add the series ACRONIMO. A
                    // device whose module or series row is missing is therefore left out here but
                    // still appears in the id-only form. Rows are ordered by port, then device
                    // address, then description.
                    if (bDett)
                    {
                        sqlSel = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE " +
                                 " WHERE (IDNODO = '" + idNodo.ToString() + "') ORDER BY PORTA, INDIRIZZO_NR,DESCRI";

                    }
                    else
                    {
                        sqlSel = "SELECT IDDISPOSITIVO "
                              + "FROM DISPOSITIVI_CORRENTI "
                              + " WHERE (IDNODO = '" + idNodo.ToString() + "')";
                    }
                    WTDataAdapter da = new WTDataAdapter(sqlSel, oCn);
                    da.Fill(dt);
                }
                catch
                {
                    dt = null;
                }
            }
            catch
            {
                dt = null;
            }
            finally
            {
                if (oCn != null)
                {
                    oCn.Close();
                    oCn.Dispose();
                    oCn = null;
                }
            }
            return dt;
        }

        /// <summary>
        /// Ricava l'elenco del dettaglio dei dispositivi di un determinato nodo che necessitano di informazioni aggiuntive per la mail di allarme (infomail == 1)
        /// </summary>
        /// <param name="idNodo">Il GUID del nodo </param>
        /// <param name="bEqual">True se nodo uguale richiesto, false se differente o nessuno selzionato</param>
        /// <returns>Il datatable con i dati dispositivi</returns>
        public DataTable ElencoExtraInfoMail(Guid idNodo, bool bEqual = true)
        {
            // Returns only DISPOSITIVI_CORRENTI_DETTAGLIO columns, never device columns, even
            // though the node filter needs the join to DISPOSITIVI_CORRENTI. An empty table means
            // no match; null means a connection or query error.
            DataTable dt = new DataTable();
            WTConnection oCn = new WTConnection(_sConn);
            try
            {
                if (oCn.State != ConnectionState.Open)
                {
                    oCn.Open();
                }
                try
                {
                    string sqlSel = "";
                    // With Guid.Empty, the node filter is dropped and bEqual has no effect: every
                    // detail row flagged EXTRAINFOMAIL_ABILITATO = 1 is returned. Otherwise,
                    // bEqual true keeps the given node's rows and false keeps the rows of all
                    // other nodes.
                    if (idNodo != Guid.Empty)
                    {
                        sqlSel = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.* FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO ";

                        if (bEqual)
                        {
                            sqlSel += " WHERE (IDNODO = '" + idNodo.ToString() + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.EXTRAINFOMAIL_ABILITATO = 1)";

                        }
                        else
                        {
                            sqlSel += " WHERE (IDNODO <> '" + idNodo.ToString() + "') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.EXTRAINFOMAIL_ABILITATO = 1)";

                        }
                    }
                    else
                    {
                        sqlSel = "SELECT * FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (EXTRAINFOMAIL_ABILITATO = 1)";
                    }

                    // Added after whichever WHERE was built, so all three variants come back in
                    // ORDINE_VIS order.
                    sqlSel += " ORDER BY ORDINE_VIS";

                    WTDataAdapter da = new WTDataAdapter(sqlSel, oCn);
                    da.Fill(dt);
                }
                catch
                {
                    dt = null;
                }
            }
            catch
            {
                dt = null;
            }
            finally
            {
                if (oCn != null)
                {
                    oCn.Close();
                    oCn.Dispose();
                    oCn = null;
                }
            }
            return dt;
        }

        /// <summary>
        /// Ricava l'elenco dei dispositivi di tutti i nodi escluso il nodo richiesto
        /// </summary>
        /// <param name="idNodo">IL GUID del nodo escluso</param>
        /// <param name="bDett">Richiesta dei dettagli completi o solo degli IDDispositivo</param>
        /// <returns>Il datatable coi dispositivi</returns>
        /// 
        public DataTable ElencoRemoti(Guid idNodo, bool bDett)
        {
            // ElencoNodo with the node test inverted. Devices whose IDNODO is NULL are never
            // returned, because a NULL compared with <> is not true. With Guid.Empty, every device
            // that has a node id is returned.
            DataTable dt = new DataTable();
            WTConnection oCn = new WTConnection(_sConn);
            try
            {
                if (oCn.State != ConnectionState.Open)
                {
                    oCn.Open();
                }
                try
                {
                    string sqlSel;
                    if (bDett)
                    {
                        sqlSel = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE " +
                                 " WHERE (IDNODO <> '" + idNodo.ToString() + "') ORDER BY PORTA, INDIRIZZO_NR,DESCRI";

                    }
                    else
                    {
                        sqlSel = "SELECT IDDISPOSITIVO "
                              + "FROM DISPOSITIVI_CORRENTI "
                              + " WHERE (IDNODO <> '" + idNodo.ToString() + "')";
                    }
                    WTDataAdapter da = new WTDataAdapter(sqlSel, oCn);
                    da.Fill(dt);
                }
                catch
                {
                    dt = null;
                }
            }
            catch
            {
                dt = null;
            }
            finally
            {
                if (oCn != null)
                {
                    oCn.Close();
                    oCn.Dispose();
                    oCn = null;
                }
            }
            return dt;
        }

        /// <summary>
        /// Recupera la lista dei dispositivi da monitorare del nodo
        /// </summary>
        /// <param name="bRefresh">Se aggiornare i dati dal database o usare i dati già in memoria</param>
        /// <returns>DataTable con dispositivi</returns>
        public DataTable Elenco(bool bRefresh)
        {
            // With bRefresh false, the database is never touched: the method returns the table
            // cached in _ds by an earlier refresh, or null if there has been none.
            if (bRefresh)
            {
                DataTable dt = null;
                WTConnection oCn = new WTConnection(_sConn);
                try
                {
                    if (oCn.State != ConnectionState.Open)
                    {
                        // The connection is opened before the cached table is removed, so a
                        // failure to connect leaves the previous list available to later
                        // Elenco(false) calls.
                        oCn.Open();
                    }
                    if (_ds.Tables.Contains(DISP_TABELENCO))
                    {
                        // Removing and refilling creates a new DataTable. A table returned by an
                        // earlier call keeps its old rows in the caller's hands but is no longer
                        // part of _ds.
                        _ds.Tables.Remove(DISP_TABELENCO);
                    }
                    // SEL_ELENCO is used as it stands; no node filter is added here.
                    WTDataAdapter da = new WTDataAdapter(SEL_ELENCO, oCn);
                    da.Fill(_ds, DISP_TABELENCO);
                    dt = _ds.Tables[DISP_TABELENCO];
                }
                catch (Exception)
                {
                    // On any error the method returns null. If the failure came after the removal
                    // above, Elenco(false) may also return null until a refresh succeeds.
                    dt = null;
                }
                finally
                {
                    if (oCn != null)
                    {
                        oCn.Close();
                        oCn.Dispose();
                        oCn = null;
                    }
                }
                return dt;
            }
            else
            {
                if (_ds.Tables.Contains(DISP_TABELENCO))
                {
                    return _ds.Tables[DISP_TABELENCO];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Recupera la lista dei dispositivi da monitorare con stato attivo dal nodo
        /// </summary>
        /// <param name="bRefresh">Se aggiornare i dati dal database o usare i dati già in memoria</param>
        /// <param name="bAll">Richiede o escude i dispositivi non abilitati</param>
        /// <param name="bStato">Richiede lo stato "S" o "N" dei dispositivi</param>
        /// <returns>DataTable con dispositivi</returns>
        public DataTable StatoMonitoraggi(bool bRefresh, bool bAll, bool bStato)
        {
            // Caches the result as Elenco does, under DISP_TABMONI. The flags only matter when
            // bRefresh is true; with false, the cached table reflects whatever flags the last
            // refresh used.
            if (bRefresh)
            {
                DataTable dt = null;
                WTConnection oCn = new WTConnection(_sConn);
                try
                {
                    if (oCn.State != ConnectionState.Open)
                    {
                        oCn.Open();
                    }
                    if (_ds.Tables.Contains(DISP_TABMONI))
                    {
                        _ds.Tables.Remove(DISP_TABMONI);
                    }
                    // Builds the filter from the flags. bAll false and bStato true give WHERE
                    // (ABILITATO = 'S') AND ( MONITORAGGIO = 'S'); bAll true and bStato false give
                    // WHERE ( MONITORAGGIO = 'N'). The bAll-false branch adds no leading space, so
                    // SEL_MON must end with whitespace.
                    string sSQL = SEL_MON + (!bAll ? "WHERE (ABILITATO = 'S') AND " : " WHERE " ) + " ( MONITORAGGIO = '" + (bStato ? "S" : "N") + "')";
                    WTDataAdapter da = new WTDataAdapter(sSQL, oCn);
                    da.Fill(_ds, DISP_TABMONI);
                    dt = _ds.Tables[DISP_TABMONI];
                }
                catch
                {
                    dt = null;
                }
                finally
                {
                    if (oCn != null)
                    {
                        oCn.Close();
                        oCn.Dispose();
                        oCn = null;
                    }
                }
                return dt;
            }
            else
            {
                if (_ds.Tables.Contains(DISP_TABMONI))
                {
                    return _ds.Tables[DISP_TABMONI];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Ricava i dettagli del dispositivo corrente
        /// </summary>
        /// <param name="IDDisp">il GUID del dispositivo</param>
        /// <returns>Il datatable col dettaglio</returns>
        public DataTable LeggiDettaglio(Guid IDDisp)
        {
            // Unlike the table properties, the result is returned directly and not stored in _ds.
            // An unknown device id, or a device whose module or series row is missing (inner
            // joins), yields an empty table; connection or query errors yield null.
            DataTable dt = new DataTable();
            WTConnection oCn = new WTConnection(_sConn);

            try
            {
                if (oCn.State != ConnectionState.Open)
                {
                    oCn.Open();
                }
                string sqlSel = "SELECT DISPOSITIVI_CORRENTI.*, SERIE.ACRONIMO FROM (DISPOSITIVI_CORRENTI INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO) INNER JOIN SERIE WITH(NOLOCK) ON MODULI.IDSERIE = SERIE.IDSERIE " +
                                 "WHERE IDDISPOSITIVO = '" + IDDisp + "'";
                WTDataAdapter da = new WTDataAdapter(sqlSel, oCn);
                da.Fill(dt);
            }
            catch
            {
                dt = null;
            }
            finally
            {
                if (oCn != null)
                {
                    oCn.Close();
                    oCn.Dispose();
                    oCn = null;
                }
            }
            return dt;
        }





        /// <summary>
        /// Modifica il nome mostrato nel monitoraggio del dispositivo in base al dettaglio selezionato
        /// </summary>
        /// <param name="idDett">Il GUID del dispositivo in esame</param>
        /// <param name="sNome">Il nuovo nome da usare</param>
        public void ModificaNomeDettaglio(Guid idDett, string sNome)
        {
            // Any exception inside is swallowed, so the caller gets no sign that the rename did
            // not happen.
            try
            {
                // Changes only the in-memory table MON of _ds, and only when exactly one row has
                // that ID. No match, or duplicate IDs, leave everything unchanged, and nothing is
                // written to the database here.
                string sFiltro = "ID = '" + idDett.ToString() + "'";
                DataView dv = new DataView(_ds.Tables[MON], sFiltro, "", DataViewRowState.CurrentRows);
                if (dv.Count == 1)
                {
                    dv[0][DETT_DESCRIUTENTE] = sNome;
                }
            }
            catch
            {
            }
        }




    }


}
