/*
 * Reloads the current device readings and device lists of every node other than IDNodo into one
 * DataSet held by the instance, making up to 30 attempts, and hands out views over it.
 * RinfrescaLetture needs a connection string and a non-empty IDNodo set first. It clears and
 * refills six named tables. DaiLetture then picks one of those tables by message type, or filters
 * the readings table by its TIPO column. Views are built on the live tables, so each refresh
 * changes what earlier views show, and before the first refresh DaiLetture returns null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using DBLibrary.Connessione;

using DBLibrary.Stumenti;

namespace DBLibrary.Dati
{
    /// <summary>
    /// Summary description for dtPolling.
    /// </summary>
    public class dtPolling
    {
        #region Costanti
        /// <summary>
        /// Same SELECT and joins as POLLING but with no table hints, so the read takes SQL Server's
        /// normal shared locks.
        /// </summary>
        private const string POLLING_WITHOUT_NOLOCK =
            "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM, " +
            " DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO," +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
            "FROM DISPOSITIVI_CORRENTI_DETTAGLIO   " +
            "INNER JOIN DISPOSITIVI_CORRENTI   " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
            "INNER JOIN DETTAGLIO_DESCRI   " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
            "INNER JOIN VARIABILI   " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR ";

        /// <summary>
        /// Same device query as POLLING_INACTIVE without the NOLOCK hints.
        /// </summary>
        private const string POLLING_INACTIVE_WITHOUT_NOLOCK =
            "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI   " +
            "LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI  " +
            "ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

        /// <summary>
        /// Same text as POLLING_INACTIVE_WITHOUT_NOLOCK.
        /// </summary>
        private const string POLLING_CMD_WITHOUT_NOLOCK =
            "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI   " +
            "LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI  " +
            "ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

        /// <summary>
        /// Readings query: one row per detail row of a current device, with the device's node, port
        /// and address and the language description returned as NOME. The inner joins drop any
        /// detail row whose IDDESCRI or IDVAR has no match. WITH (NOLOCK) reads without waiting on
        /// writers' locks, at the cost of possibly seeing uncommitted rows. Callers append a WHERE
        /// clause, hence the trailing space.
        /// </summary>
        private const string POLLING =
            "SELECT DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.FROMSTRUM, DISPOSITIVI_CORRENTI_DETTAGLIO.TOSTRUM, " +
            " DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR, DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONI, DISPOSITIVI_CORRENTI_DETTAGLIO.STEP, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI, DISPOSITIVI_CORRENTI_DETTAGLIO.UDM, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.DECIMALI, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA, DISPOSITIVI_CORRENTI_DETTAGLIO.PRINCIPALE, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.ID_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.VAL_OFFSET, DISPOSITIVI_CORRENTI_DETTAGLIO.RITARDO_ALLARME, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.STATO," +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.TIMER, DISPOSITIVI_CORRENTI_DETTAGLIO.NOME AS DESCRIUTENTE, DETTAGLIO_DESCRI.DESCRI AS NOME, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.IMPOSTAZIONE, DISPOSITIVI_CORRENTI_DETTAGLIO.INVERTI, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.AUT_CICLI, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONANR, " +
            "DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR, VARIABILI.TIPO_VAR, DISPOSITIVI_CORRENTI_DETTAGLIO.SHARED_DATA, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MIN, DISPOSITIVI_CORRENTI_DETTAGLIO.FORM_MAX, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
            "FROM DISPOSITIVI_CORRENTI_DETTAGLIO  WITH (NOLOCK) " +
            "INNER JOIN DISPOSITIVI_CORRENTI  WITH (NOLOCK) " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
            "INNER JOIN DETTAGLIO_DESCRI  WITH (NOLOCK) " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI " +
            "INNER JOIN VARIABILI  WITH (NOLOCK) " +
            "ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = VARIABILI.IDVAR ";

        /// <summary>
        /// Every column of each current device plus AVVIATO from its planned cycles. The left join
        /// keeps devices with no planned cycle, where AVVIATO is then null, and repeats a device
        /// once per matching cycle row. Callers append the WHERE clause.
        /// </summary>
        private const string POLLING_INACTIVE =
            "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI  WITH (NOLOCK) " +
            "LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WITH (NOLOCK) " +
            "ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

        /// <summary>
        /// Same text as POLLING_INACTIVE; RinfrescaLetture uses it for the state-filtered device
        /// lists.
        /// </summary>
        private const string POLLING_CMD =
            "SELECT DISPOSITIVI_CORRENTI.*, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO FROM DISPOSITIVI_CORRENTI  WITH (NOLOCK) " +
            "LEFT OUTER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI WITH (NOLOCK) " +
            "ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO ";

        /// <summary>
        /// Names of the DataSet tables; RinfrescaLetture fills them and DaiLetture reads them, so
        /// both sides must use these same constants.
        /// </summary>
        private const string TAB_MON = "MON";
        private const string TAB_INA = "INA";
        private const string TAB_NOLINK = "NOL";
        private const string TAB_ERRMODE = "ERRMODE";
        private const string TAB_ERRRANGEMODE = "ERRRANGEMODE";
        private const string TAB_ERRSERIALE = "ERRSERIALE";
        #endregion

        //CAMPI PRIVATI
        private Guid _idNodo = Guid.Empty;
        /// <summary>
        /// Empty until set by the constructor or by OLDConnection; RinfrescaLetture returns false
        /// while it is empty.
        /// </summary>
        private string _sConn = string.Empty;
        /// <summary>
        /// Holds the six tables between calls; it lives as long as the instance and is only cleared
        /// and refilled, never replaced.
        /// </summary>
        private DataSet _ds = new DataSet();

        /// <summary>
        /// COSTRUTTORE
        /// </summary>
        public dtPolling()
        {
        }

        /// <summary>
        /// Stores the connection string used by every refresh; IDNodo must still be set before
        /// RinfrescaLetture does any work.
        /// </summary>
        public dtPolling(string sConn)
        {
            _sConn = sConn;
        }

        #region Properties

        /// <summary>
        /// Each get builds a new DBConnection from the stored string; set only copies its
        /// connection string, and a null value leaves the current one in place.
        /// </summary>
        public DBConnection OLDConnection
        {
            get { return new DBConnection(_sConn); }
            set
            {
                if (value != null)
                    _sConn = value.connectionString;
            }
        }

        /// <summary>
        /// The node whose devices are left out of every query; while it is Guid.Empty,
        /// RinfrescaLetture returns false.
        /// </summary>
        public Guid IDNodo
        {
            get { return _idNodo; }
            set { _idNodo = value; }
        }

        #endregion

        #region FUNZIONI PUBBLICHE

        /// <summary>
        /// Ricaricare i DATASET
        /// 
        /// uso SqlDataAdapter perchè mi permette di usare delle scanzoni non trasessionali quali la lettura dei dati
        /// cosa su cui ho riscontrato anomalie pesanti di lentezza, è stato da poco scoperto che al posto di nolock ho bisogno
        /// di usare l'istruzione query with(nolock)
        /// </summary>
        public bool RinfrescaLetture(string sIDLingua)
        {
            // Becomes true only after all six fills succeed within one attempt.
            bool _bRiesco = false;
            int _iTentativo = 0;
            // The first attempt uses this connection; the finally block disposes it after every
            // attempt, and the null check at the top of the loop builds a fresh one for the next
            // attempt.
            WTConnection _conn = new WTConnection(_sConn);

            // Without a connection string or a node there is nothing to query, so the method
            // returns false at once.
            if (!string.IsNullOrEmpty(_sConn) && _idNodo != Guid.Empty)
            {
                try
                {
                    // At most 30 attempts, and each failed one but the last waits two seconds, so
                    // a run that never succeeds lasts roughly a minute plus query time.
                    while (!_bRiesco && _iTentativo < 30)
                    {
                        _iTentativo++;

                        if (_conn == null) _conn = new WTConnection(_sConn);
                        // An exception from Open is outside the inner try, so it is not retried:
                        // the outer catch ends the loop and the method returns false.
                        if (_conn.State != ConnectionState.Open) _conn.Open();

                        try
                        {
                            //PRENDI LE LETTURE, LINK INATTIVITà, MODALITA E NUOVA MODALITA IN VERSIONE NUOVA CON NUOVA STRUTTURA UDM
                            string sQ = POLLING + " WHERE( "
                                + "(dbo.DISPOSITIVI_CORRENTI.ABILITATO = 'S') "
                                + "AND (dbo.DISPOSITIVI_CORRENTI.MONITORAGGIO = 'S') "
                                + "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '0') "
                                + "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '1') "
                                + "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> '4') "
                                + "AND (dbo.DISPOSITIVI_CORRENTI.STATO <> 'EM') "
                                + "AND (dbo.DETTAGLIO_DESCRI.IDLINGUA = '" + (sIDLingua ?? string.Empty).Replace("'", "''") + "') "
                                + "AND (IDNODO <> '" + _idNodo.ToString() + "'))";

                            // Readings of enabled, monitored devices of the other nodes, skipping
                            // states '0', '1', '4' and 'EM', with descriptions in the requested
                            // language only. State 'ER' is not skipped, so such devices appear
                            // both here and in ERRRANGEMODE. Single quotes in sIDLingua are
                            // doubled, so a'b is written as a''b inside the literal, and null
                            // becomes an empty string.
                            WTDataAdapter daLetture = new WTDataAdapter(sQ, _conn);

                            //intanto mi prendo anche le ina e le no-link che mi servono dopo
                            sQ = POLLING_INACTIVE + " WHERE (IDNODO <> '" + _idNodo.ToString() + "')";
                            // All devices of the other nodes, whatever their state or monitoring
                            // flag.
                            WTDataAdapter daInatt = new WTDataAdapter(sQ, _conn);

                            //ATTIVITA'
                            sQ = POLLING_CMD + " WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + _idNodo.ToString() + "') AND (STATO = '1'))";
                            // Monitored devices of the other nodes in state '1'; DaiLetture
                            // returns them for NOLINK.
                            WTDataAdapter daNoLink = new WTDataAdapter(sQ, _conn);

                            //ERRORE MODE
                            sQ = POLLING_CMD + " WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + _idNodo.ToString() + "') AND (STATO = 'EM'))";
                            // Monitored devices in state 'EM', returned by DaiLetture for
                            // MODEERROR.
                            WTDataAdapter daErrMode = new WTDataAdapter(sQ, _conn);

                            //ERRORE RANGE MODE
                            sQ = POLLING_CMD + " WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + _idNodo.ToString() + "') AND (STATO = 'ER'))";
                            // Monitored devices in state 'ER', returned by DaiLetture for
                            // RANGEMODEERROR.
                            WTDataAdapter daErrRangeMode = new WTDataAdapter(sQ, _conn);

                            //ERRORE SERIALE PUO' ESSERE UNA MODALITA' DIVERSA
                            sQ = "SELECT IDDISPOSITIVO FROM DISPOSITIVI_CORRENTI WITH(NOLOCK) WHERE ((MONITORAGGIO = 'S') AND (IDNODO <> '" + _idNodo.ToString() + "') AND (STATO = '4'))";
                            // Monitored devices in state '4'; only their IDDISPOSITIVO is read,
                            // without the planned-cycle join.
                            WTDataAdapter daErrSeriale = new WTDataAdapter(sQ, _conn);

                            //CASO PROBLEMATICO RINFRESCO I DATI
                            if (_ds.Tables.Contains(TAB_INA)) _ds.Tables[TAB_INA].Clear();
                            // Each existing table is emptied before the fills so that it holds
                            // only this attempt's rows. A failed attempt may already have filled
                            // some tables, and a retry starts them all over.
                            if (_ds.Tables.Contains(TAB_MON)) _ds.Tables[TAB_MON].Clear();
                            if (_ds.Tables.Contains(TAB_NOLINK)) _ds.Tables[TAB_NOLINK].Clear();
                            if (_ds.Tables.Contains(TAB_ERRSERIALE)) _ds.Tables[TAB_ERRSERIALE].Clear();
                            if (_ds.Tables.Contains(TAB_ERRMODE)) _ds.Tables[TAB_ERRMODE].Clear();
                            if (_ds.Tables.Contains(TAB_ERRRANGEMODE)) _ds.Tables[TAB_ERRRANGEMODE].Clear();

                            // Fills run in the order INA, MON, NOLINK, ERRSERIALE, ERRMODE,
                            // ERRRANGEMODE. If one throws, the tables after it stay empty from the
                            // clear above until a retry fills them.
                            daInatt.Fill(_ds, TAB_INA);
                            daLetture.Fill(_ds, TAB_MON);
                            daNoLink.Fill(_ds, TAB_NOLINK);
                            daErrSeriale.Fill(_ds, TAB_ERRSERIALE);
                            daErrMode.Fill(_ds, TAB_ERRMODE);
                            daErrRangeMode.Fill(_ds, TAB_ERRRANGEMODE);

                            // Reached only when every fill above returned, which ends the loop.
                            _bRiesco = true;
                        }
                        catch (SqlException)
                        {
                            //evento un po trascurabile riprovo, attendo qualche secondo e riprovo
                            if (_iTentativo < 30)
                            {
                                // Waits two seconds before the next attempt; the event is never
                                // set, so WaitOne simply times out.
                                AutoResetEvent anEvent = new AutoResetEvent(false);
                                TimeSpan aSpan = new TimeSpan(0, 0, 0, 2, 0);
                                anEvent.WaitOne(aSpan);
                                anEvent.Close();
                            }
                            else
                            {
                                _bRiesco = false;
                            }
                        }
                        catch (Exception)
                        {
                            //evento un po trascurabile riprovo, attendo qualche secondo e riprovo
                            if (_iTentativo < 30)
                            {
                                // Same two-second pause for any other exception, such as one
                                // raised while filling the tables.
                                AutoResetEvent anEvent = new AutoResetEvent(false);
                                TimeSpan aSpan = new TimeSpan(0, 0, 0, 2, 0);
                                anEvent.WaitOne(aSpan);
                                anEvent.Close();
                            }
                            else
                            {
                                _bRiesco = false;
                            }
                        }
                        finally
                        {
                            // Runs after every attempt, success included, so the connection is not
                            // left open between calls. Setting it to null makes the loop build a
                            // new one.
                            if (_conn.State == ConnectionState.Open) _conn.Close();
                            _conn.Dispose();
                            _conn = null;
                        }
                    }
                }
                catch (SqlException)
                {
                    // Reached when creating or opening a connection throws; the tables keep
                    // whatever the last fills put in them.
                    _bRiesco = false;
                }
                catch (Exception)
                {
                    _bRiesco = false;
                }
                finally
                {
                    // A connection whose Open threw skipped the inner finally.
                    if (_conn != null) _conn.Dispose();
                }
            }
            else
            {
                _bRiesco = false;
            }

            // True only if one attempt filled all six tables.
            return _bRiesco;
        }

        /// <summary>
        /// DaiLetture
        /// </summary>
        /// <param name="iTipoLettura"></param>
        /// <returns></returns>
        public DataView DaiLetture(int iTipoLettura)
        {
            DataView _dv = null;

            // Each special type returns an unfiltered, unsorted view of its own table. If that
            // table does not exist yet, the type falls through to the readings branch below.
            if (iTipoLettura == (int)DispTipoMessaggio.INATTESE && _ds.Tables.Contains(TAB_INA))
            {
                _dv = new DataView(_ds.Tables[TAB_INA], "", "", DataViewRowState.CurrentRows);
            }
            else if (iTipoLettura == (int)DispTipoMessaggio.NOLINK && _ds.Tables.Contains(TAB_NOLINK))
            {
                _dv = new DataView(_ds.Tables[TAB_NOLINK], "", "", DataViewRowState.CurrentRows);
            }
            else if (iTipoLettura == (int)DispTipoMessaggio.MODEERROR && _ds.Tables.Contains(TAB_ERRMODE))
            {
                _dv = new DataView(_ds.Tables[TAB_ERRMODE], "", "", DataViewRowState.CurrentRows);
            }
            else if (iTipoLettura == (int)DispTipoMessaggio.RANGEMODEERROR && _ds.Tables.Contains(TAB_ERRRANGEMODE))
            {
                _dv = new DataView(_ds.Tables[TAB_ERRRANGEMODE], "", "", DataViewRowState.CurrentRows);
            }
            else if (iTipoLettura == (int)DispTipoMessaggio.SERIALE && _ds.Tables.Contains(TAB_ERRSERIALE))
            {
                _dv = new DataView(_ds.Tables[TAB_ERRSERIALE], "", "", DataViewRowState.CurrentRows);
            }
            else
            {
                // Readings branch, also reached by a special type whose table is missing.
                if (_ds.Tables.Contains(TAB_MON))
                {
                    try
                    {
                        // The switch below completes the filter; MONITORIZZAZIONE, for example,
                        // gives TIPO = 'M'. Any other value leaves the filter as "TIPO = " with
                        // nothing after it, which the DataView constructor rejects, and the catch
                        // then returns null.
                        string _sFiltro = "TIPO = ";
                        // Rows come back grouped by node, then device, then display order.
                        string _sSort = "IDNODO, IDDISPOSITIVO, ORDINE_VIS";

                        switch (iTipoLettura)
                        {
                            case (int)DispTipoMessaggio.MONITORIZZAZIONE:
                                _sFiltro += "'M'";
                                break;
                            case (int)DispTipoMessaggio.DIGITALE_ING:
                                _sFiltro += "'I'";
                                break;
                            case (int)DispTipoMessaggio.DIGITALE_OUT:
                                _sFiltro += "'O'";
                                break;
                            case (int)DispTipoMessaggio.GENERICA:
                                _sFiltro += "'A'";
                                break;
                            case (int)DispTipoMessaggio.TEMPORIZZATORE:
                                _sFiltro += "'P'";
                                break;
                        }

                        // The view reads the live MON table, so a later refresh that clears and
                        // refills the table changes the rows this view shows.
                        _dv = new DataView(_ds.Tables[TAB_MON], _sFiltro, _sSort, DataViewRowState.CurrentRows);
                    }
                    catch
                    {
                        // Any failure while building the view gives the caller null rather than an
                        // exception.
                        if (_dv != null) _dv.Dispose();
                        _dv = null;
                    }
                }
            }

            // Null when the requested table does not exist yet.
            return _dv;
        }

        #endregion
    }
}
