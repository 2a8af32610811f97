/*
 * Loads, edits and saves one cycle with its phases and phase details from the CICLI, CICLI_FASI
 * and CICLI_FASI_DETTAGLIO tables, and lists cycles either by module language or by device.
 * CaricaCiclo must run first: it builds the three adapters with their insert, update and delete
 * commands, fills the header table into _ds and the phases and details into _dsDett, and links
 * those two by IDFASE. Callers then edit the rows through Ciclo and Dettaglio. Salva writes every
 * pending change in one transaction, and Undo discards them. DeleteCiclo removes details, phases
 * and header in that order inside a transaction and retries when deadlocked.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PeltaDex;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
/// <summary>
/// Summary description for dtCicli.
/// </summary>
public class dtCicli
{
    //Elenco cicli di un modulo
    private const string SEL_ELENCO = "SELECT " +
                                        "CICLI.IDCICLO, CICLI.IDMODULO, CICLI.NOME, CICLI.DESCRI, CASE CICLI.INUSO WHEN 'S' THEN  1 ELSE 0 END as INUSO, MODULI_DESCRI.DESCRI AS STRUMENTO " +
                                      "FROM CICLI INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON CICLI.IDMODULO = MODULI_DESCRI.IDMODULO ";

    //Elenco cicli di un dispositivo
    private const string SEL_ELENCO_DISPOSITIVO = "SELECT IDCICLO, NOME, INUSO FROM " +
                                                    "(SELECT CICLI.IDCICLO, CICLI.NOME, CICLI.INUSO " +
                                                        "FROM CICLI INNER JOIN DISPOSITIVI_CORRENTI ON CICLI.IDMODULO = DISPOSITIVI_CORRENTI.IDMODULO " +
                                                            "WHERE (DISPOSITIVI_CORRENTI.VAL_MOD IS NULL) AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO = @IDDISP) " +
                                                        "UNION " +
                                                        "SELECT CICLI_1.IDCICLO, CICLI_1.NOME, CICLI_1.INUSO " +
                                                            "FROM CICLI AS CICLI_1 INNER JOIN DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 ON CICLI_1.IDMODULO = DISPOSITIVI_CORRENTI_1.IDMODULO AND CICLI_1.MOD = DISPOSITIVI_CORRENTI_1.VAL_MOD " +
                                                            "WHERE (DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO = @IDDISP)) AS InfoCiclo ";

    /// <summary>
    /// Appended after any WHERE filter, so both list queries sort by NOME; in the device query this
    /// sorts the derived table InfoCiclo.
    /// </summary>
    private const string SEL_ORDER = " ORDER BY NOME ";
    /// <summary>
    /// Returns one row for each planned entry of the cycle marked AVVIATO = 'S'; Avviato only
    /// checks whether any row comes back.
    /// </summary>
    private const string SEL_CICLI_AVVIATI = "SELECT CICLI.IDCICLO FROM CICLI INNER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO WHERE (CICLI.IDCICLO = @IDCICLO) AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO = 'S')";

    //Testata ciclo
    public const string CIC_IDCICLO   = "IDCICLO";
    /// <summary>
    /// Column names shared by the header queries, by the source columns of the parameters in
    /// CaricaCiclo and by the row indexer in Nuovo.
    /// </summary>
    public const string CIC_IDMODULO  = "IDMODULO";
    public const string CIC_NOME      = "NOME";
    public const string CIC_DESCRI    = "DESCRI";
    public const string CIC_INUSO     = "INUSO";
    public const string CIC_STRUMENTO = "STRUMENTO";
    public const string CIC_MOD       = "MOD";

    /// <summary>
    /// CaricaCiclo appends its own WHERE on IDCICLO to this select.
    /// </summary>
    private const string CIC_SEL    = "SELECT * FROM CICLI ";
    private const string CIC_INS    = "INSERT INTO CICLI (IDCICLO, IDMODULO, NOME, DESCRI, INUSO, MOD) "  +
                                                  "VALUES (@IDCICLO, @IDMODULO, @NOME, @DESCRI, @INUSO, @MOD)";
    /// <summary>
    /// Used only by DeleteCiclo, after the details and phases of the same cycle are gone.
    /// </summary>
    private const string CIC_DEL    = "DELETE FROM CICLI WHERE (IDCICLO=@IDCICLO) ";
    /// <summary>
    /// IDMODULO is not in the SET list, so a saved cycle keeps the module it was inserted with.
    /// </summary>
    private const string CIC_UP     = "UPDATE CICLI SET NOME=@NOME, DESCRI=@DESCRI, INUSO=@INUSO, MOD=@MOD WHERE (IDCICLO=@IDCICLO)";
    //Dati fase
    public const string FASE_IDFASE   = "IDFASE";
    /// <summary>
    /// Same column name as CIC_IDCICLO; a phase row points to its cycle through it.
    /// </summary>
    public const string FASE_IDCICLO  = "IDCICLO";
    public const string FASE_FASE     = "FASE";
    public const string FASE_DESCRI   = "DESCRI";
    public const string FASE_DURATA   = "DURATA";

    private const string FASI_SEL    = "SELECT * FROM CICLI_FASI ";
    private const string FASI_SEL_GROUP = " ORDER BY FASE ";
    /// <summary>
    /// Paired with the parameters built for _daFasi in CaricaCiclo.
    /// </summary>
    private const string FASI_INS    = "INSERT INTO CICLI_FASI (IDFASE, IDCICLO, FASE, DESCRI, DURATA) " +
                                                     "VALUES (@IDFASE, @IDCICLO, @FASE, @DESCRI, @DURATA)";
    private const string FASI_DEL    = "DELETE FROM CICLI_FASI WHERE (IDFASE=@IDFASE) ";
    /// <summary>
    /// DeleteCiclo runs this after DETT_DELALL, so no detail row is left pointing at a phase that
    /// was removed.
    /// </summary>
    private const string FASI_DELALL = "DELETE FROM CICLI_FASI WHERE (IDCICLO=@IDCICLO) ";
    /// <summary>
    /// IDCICLO is not updated, so a phase stays with the cycle it was inserted under.
    /// </summary>
    private const string FASI_UP     = "UPDATE CICLI_FASI SET FASE=@FASE, DESCRI=@DESCRI, DURATA=@DURATA WHERE (IDFASE=@IDFASE)";
    //Dettaglio Fase
    public const string DETT_ID         = "IDDETT";
    /// <summary>
    /// Detail column names, used as parameter source columns in CaricaCiclo.
    /// </summary>
    public const string DETT_IDFASE     = "IDFASE";
    public const string DETT_IDVAR      = "IDVAR";
    public const string DETT_TIPO       = "TIPO";
    public const string DETT_VALORE     = "VALORE";
    public const string DETT_DECIMALI   = "DECIMALI";
    public const string DETT_STEP       = "STEP";
    public const string DETT_UDM        = "UDM";
    public const string DETT_VAL_MAX    = "VAL_MAX";
    public const string DETT_VAL_MIN    = "VAL_MIN";
    public const string DETT_ID_MAX     = "IDMAX";
    public const string DETT_ID_MIN     = "IDMIN";
    public const string DETT_FORM_MAX   = "FORM_MAX";
    public const string DETT_FORM_MIN   = "FORM_MIN";

    /// <summary>
    /// Selects only detail columns; the join brings in CICLI_FASI so the WHERE that CaricaCiclo
    /// appends can filter by the cycle id held on the phase.
    /// </summary>
    private const string DETT_SEL       = "SELECT CICLI_FASI_DETTAGLIO.* FROM CICLI_FASI_DETTAGLIO INNER JOIN CICLI_FASI ON CICLI_FASI_DETTAGLIO.IDFASE = CICLI_FASI.IDFASE ";

    /// <summary>
    /// Paired with the insert parameters built for _daDettaglio in CaricaCiclo.
    /// </summary>
    private const string DETT_INS       = "INSERT INTO CICLI_FASI_DETTAGLIO (IDDETT, IDFASE, IDVAR, TIPO, DECIMALI, VALORE, STEP, UDM, VAL_MAX, VAL_MIN, IDMIN, IDMAX, FORM_MIN, FORM_MAX) " +
                                                      "VALUES (@IDDETT, @IDFASE, @IDVAR, @TIPO, @DECIMALI, @VALORE, @STEP, @UDM, @VAL_MAX, @VAL_MIN, @IDMIN, @IDMAX, @FORM_MIN, @FORM_MAX)";
    private const string DETT_DEL       = "DELETE FROM CICLI_FASI_DETTAGLIO WHERE (IDDETT=@IDDETT) ";
    /// <summary>
    /// Uses the SQL Server DELETE ... FROM join form to remove every detail of every phase of the
    /// cycle; it has to run before FASI_DELALL, because once the phases are gone the join matches
    /// nothing.
    /// </summary>
    private const string DETT_DELALL    = "DELETE CICLI_FASI_DETTAGLIO FROM CICLI_FASI_DETTAGLIO INNER JOIN CICLI_FASI ON CICLI_FASI_DETTAGLIO.IDFASE = CICLI_FASI.IDFASE WHERE (CICLI_FASI.IDCICLO = @IDCICLO)";
    /// <summary>
    /// IDFASE is not updated, so a detail stays under the phase it was inserted with.
    /// </summary>
    private const string DETT_UP        = "UPDATE CICLI_FASI_DETTAGLIO SET IDVAR=@IDVAR, TIPO=@TIPO, DECIMALI=@DECIMALI, VALORE=@VALORE, STEP=@STEP, UDM=@UDM, VAL_MAX=@VAL_MAX, VAL_MIN=@VAL_MIN, IDMIN=@IDMIN,IDMAX =@IDMAX, FORM_MIN=@FORM_MIN, FORM_MAX=@FORM_MAX WHERE (IDDETT=@IDDETT)";

    // Nomi tabelle nel DataSet
    private const string ELENCO       = "ELENCO";
    /// <summary>
    /// Table names inside the DataSets: ELENCO and CICLO live in _ds, FASI and DETTAGLIO in
    /// _dsDett; the last two are public so callers can index the DataSet returned by Dettaglio.
    /// </summary>
    private const string CICLO        = "CICLO";
    public const string FASI          = "FASI";
    public const string DETTAGLIO     = "DETTAGLI";

    // Tentativi di salvataggio
    private const int TRYAGAIN = 300;
    /// <summary>
    /// The pause between attempts is TRYSEC seconds plus TRYMSEC milliseconds, 2.01 s. The loops
    /// run while the counter is at most TRYAGAIN, so a run of deadlocks gets 301 attempts and 300
    /// pauses, about 603 s in all.
    /// </summary>
    private const int TRYSEC   = 2;
    private const int TRYMSEC  = 10;

    //Variabili della classe
    private DBConnection            _conn               = null;
    private string                  _lingua             = "IT";
    /// <summary>
    /// Holds the cycle list and the cycle header; _dsDett holds phases, details and the relation
    /// between them.
    /// </summary>
    private DataSet                 _ds                 = new DataSet();
    private DataSet                 _dsDett             = new DataSet();
    /// <summary>
    /// Created by CaricaCiclo and reused by Salva; null until a load has built them.
    /// </summary>
    private WTDataAdapter _daCiclo            = null;
    private WTDataAdapter _daFasi             = null;
    private WTDataAdapter _daDettaglio        = null;
    /// <summary>
    /// Leaves _conn null, so Connection must be set before any database call.
    /// </summary>
    public dtCicli()
    {
    }
    public dtCicli(DBConnection conn)
    {
        this._conn = conn;
    }

    /// <summary>
    /// Salva reads the connection string on every attempt, so a new value applies to the next save
    /// even for adapters that are already built.
    /// </summary>
    public DBConnection Connection
    {
        get {return _conn;}
        set {_conn = value;}
    }

    /// <summary>
    /// Null until a DaiElencoCicli call has filled the list.
    /// </summary>
    public DataTable Elenco
    {
        get 
        {
            if (_ds.Tables.Contains(ELENCO))
            {
                return _ds.Tables[ELENCO];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Null until CaricaCiclo has filled the header or Nuovo has created the table.
    /// </summary>
    public DataTable Ciclo
    {
        get 
        {
            if (_ds.Tables.Contains(CICLO))
            {
                return _ds.Tables[CICLO];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the whole phases and details DataSet, with its relation, only once both tables
    /// exist; otherwise null.
    /// </summary>
    public DataSet Dettaglio
    {
        get 
        {
            if (_dsDett.Tables.Contains(DETTAGLIO) && _dsDett.Tables.Contains(FASI))
            {
                return _dsDett;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Read when the query runs, and only by the DaiElencoCicli overload that takes no device.
    /// </summary>
    public string Lingua
    {
        get 
        {
            return _lingua;
        }
        set 
        {
            _lingua = value;
        }
    }


    /// <summary>
    /// Torna il Data Table con l'elenco dei Cicli
    /// </summary>
    /// <returns></returns>
    public DataTable DaiElencoCicli(bool bInUso)
    {
        // Any failure returns null. With bInUso only cycles marked 'S' are listed, and the INUSO
        // column comes back as 1 or 0 instead of the stored character.
        DataTable dt = null;

        try
        {
            // Dropping the old table makes Fill build a fresh one for this query instead of adding
            // rows to the previous result.
            if (_ds.Tables.Contains(ELENCO))
            {
                _ds.Tables.Remove(ELENCO);
            }

            WTConnection conn = null;
            WTDataAdapter da = null;

            try
            {
                conn = new WTConnection(_conn.connectionString);
                // A newly made connection is normally closed, so it is opened here; a connection
                // that reports Broken is closed and opened again.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                if (conn.State == ConnectionState.Broken)
                {
                    conn.Close();
                    conn.Open();
                }
                // For example, bInUso = true gives " WHERE INUSO = 'S' AND  MODULI_DESCRI.IDLINGUA
                // = @IDLINGUA"; false keeps only the language condition.
                string filtro = " WHERE " + (bInUso ? "INUSO = 'S' AND " : "")+" MODULI_DESCRI.IDLINGUA = @IDLINGUA";
                da = new WTDataAdapter(SEL_ELENCO + filtro + SEL_ORDER, conn);
                da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, _lingua);
                da.Fill(_ds, ELENCO);

                dt = _ds.Tables[ELENCO];
            }
            catch
            {
                // The finally below still disposes the adapter and closes the connection before
                // the null is returned.
                return null;
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                    da = null;
                }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }
        catch(Exception ex)
        {
            // Reached only by failures outside the inner try, such as removing the old table.
            string msg = ex.Message;
            return null;
        }

        return dt;
    }

    /// <summary>
    /// Torna il Data Table con l'elenco dei Cicli tramite il
    /// dispositivo selezionato
    /// </summary>
    /// <returns></returns>
    public DataTable DaiElencoCicli(Guid idDispositivo, bool bInUso)
    {
        // Lists the cycles of the device's module. Any failure returns null.
        DataTable dt = null;
        try
        {
            if (_ds.Tables.Contains(ELENCO))
            {
                _ds.Tables.Remove(ELENCO);
            }

            WTConnection conn = null;
            WTDataAdapter da = null;
            try
            {
                conn = new WTConnection(_conn.connectionString);
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                if (conn.State == ConnectionState.Broken)
                {
                    conn.Close();
                    conn.Open();
                }

                // The filter applies to the derived table, where INUSO is still the raw character,
                // unlike the 1/0 column of the module-level list.
                string filtro = bInUso ? " WHERE INUSO = 'S'" : "";
                // The inner UNION takes the module's cycles when the device has no VAL_MOD, plus
                // those whose MOD equals the device's VAL_MOD; UNION also drops duplicate rows.
                da = new WTDataAdapter(SEL_ELENCO_DISPOSITIVO + filtro + SEL_ORDER, conn);
                // The same @IDDISP value serves both halves of the UNION.
                da.AddSelectParameter("@IDDISP", SqlDbType.UniqueIdentifier, idDispositivo);
                da.Fill(_ds, ELENCO);

                dt = _ds.Tables[ELENCO];
            }
            catch
            {
                return null;
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                    da = null;
                }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }
        catch(Exception ex)
        {
            string msg = ex.Message;
            return null;
        }

        return dt;
    }

    /// <summary>
    /// Carica un ciclo
    /// </summary>
    /// <param name="idCiclo"></param>
    /// <returns></returns>
    public bool CaricaCiclo(Guid idCiclo)
    {
        // Returns false, with the tables left cleared or partly filled, if any step fails.
        bool bRit = true;
        // With no connection the tables are left untouched.
        if (_conn == null)
        {
            bRit = false;
        }
        else
        {
            try
            {
                WTConnection conn = null;

                try
                {
                    conn = new WTConnection(_conn.connectionString);
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    // Rows are cleared instead of tables removed, so the existing schemas and the
                    // relation in _dsDett survive and Fill adds only the new cycle's rows.
                    if (_ds.Tables.Contains(CICLO))
                    {
                        _ds.Tables[CICLO].Rows.Clear();
                    }

                    if (_dsDett.Tables.Contains(DETTAGLIO))
                    {
                        _dsDett.Tables[DETTAGLIO].Rows.Clear();
                    }

                    if (_dsDett.Tables.Contains(FASI))
                    {
                        _dsDett.Tables[FASI].Rows.Clear();
                    }

                    // For a real id this gives " WHERE (IDCICLO = 'xxxxxxxx-...') "; for
                    // Guid.Empty it gives " WHERE (IDCICLO is null ) ", which keeps only rows with
                    // no cycle id.
                    string strSel = CIC_SEL + " WHERE (IDCICLO" + (idCiclo.CompareTo(Guid.Empty) == 0 ? " is null " : " = '" + idCiclo + "'") + ") ";

                    //Testata Ciclo
                    _daCiclo = new WTDataAdapter(strSel, conn);

                    // Each parameter names its source column, so on save the adapter takes the
                    // value of every added row from that column.
                    string sql = CIC_INS;
                    WTCommand cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                    cmd.AddParameter("@IDMODULO", SqlDbType.UniqueIdentifier, 1, CIC_IDMODULO);
                    cmd.AddParameter("@NOME", SqlDbType.VarChar, 50, CIC_NOME);
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 200, CIC_DESCRI);
                    cmd.AddParameter("@INUSO", SqlDbType.Char, 1, CIC_INUSO);
                    cmd.AddParameter("@MOD", SqlDbType.Int, 4, CIC_MOD);
                    _daCiclo.SetInsertCommand(cmd);

                    // Has no @IDMODULO, matching CIC_UP.
                    sql = CIC_UP;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, CIC_IDCICLO);
                    cmd.AddParameter("@NOME", SqlDbType.VarChar, 50, CIC_NOME);
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 200, CIC_DESCRI);
                    cmd.AddParameter("@INUSO", SqlDbType.Char, 1, CIC_INUSO);
                    cmd.AddParameter("@MOD", SqlDbType.Int, 4, CIC_MOD);
                    _daCiclo.SetUpdateCommand(cmd);

                    //Lista Fasi
                    strSel = FASI_SEL +
                                " WHERE (IDCICLO" + (idCiclo.CompareTo(Guid.Empty) == 0 ? " is null " : " = '" + idCiclo + "'") + ") " +
                                " ORDER BY FASE ";

                    // Phases are read ordered by FASE.
                    _daFasi = new WTDataAdapter(strSel, conn);

                    sql = FASI_INS;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, FASE_IDFASE);
                    cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, FASE_IDCICLO);
                    cmd.AddParameter("@FASE", SqlDbType.Int, 4, FASE_FASE);
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 200, FASE_DESCRI);
                    cmd.AddParameter("@DURATA", SqlDbType.Int, 4, FASE_DURATA);
                    _daFasi.SetInsertCommand(cmd);

                    sql = FASI_UP;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, FASE_IDFASE);
                    cmd.AddParameter("@FASE", SqlDbType.Int, 4, FASE_FASE);
                    cmd.AddParameter("@DESCRI", SqlDbType.VarChar, 200, FASE_DESCRI);
                    cmd.AddParameter("@DURATA", SqlDbType.Int, 4, FASE_DURATA);
                    _daFasi.SetUpdateCommand(cmd);

                    // Phases and details get a delete command; the header adapter gets only insert
                    // and update.
                    sql = FASI_DEL;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, FASE_IDFASE);
                    _daFasi.SetDeleteCommand(cmd);

                    //Lista Dettagli di fase
                    strSel = DETT_SEL +
                                " WHERE (IDCICLO" + (idCiclo.CompareTo(Guid.Empty) == 0 ? " is null " : " = '" + idCiclo + "'") + ") ";

                    // The details select uses the same cycle condition as the header and phases.
                    _daDettaglio = new WTDataAdapter(strSel, conn);

                    sql = DETT_INS;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDFASE", SqlDbType.UniqueIdentifier, 16, DETT_IDFASE);
                    cmd.AddParameter("@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID);
                    cmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    cmd.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    cmd.AddParameter("@VALORE", SqlDbType.Float, 8, DETT_VALORE);
                    cmd.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    cmd.AddParameter("@UDM", SqlDbType.VarChar, 10, DETT_UDM);
                    cmd.AddParameter("@VAL_MAX", SqlDbType.Float, 8, DETT_VAL_MAX);
                    cmd.AddParameter("@VAL_MIN", SqlDbType.Float, 8, DETT_VAL_MIN);
                    cmd.AddParameter("@IDMIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    cmd.AddParameter("@IDMAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    cmd.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    cmd.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    _daDettaglio.SetInsertCommand(cmd);

                    sql = DETT_UP;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID);
                    cmd.AddParameter("@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR);
                    cmd.AddParameter("@TIPO", SqlDbType.Char, 1, DETT_TIPO);
                    cmd.AddParameter("@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI);
                    cmd.AddParameter("@VALORE", SqlDbType.Float, 8, DETT_VALORE);
                    cmd.AddParameter("@STEP", SqlDbType.Float, 8, DETT_STEP);
                    cmd.AddParameter("@UDM", SqlDbType.VarChar, 10, DETT_UDM);
                    cmd.AddParameter("@VAL_MAX", SqlDbType.Float, 8, DETT_VAL_MAX);
                    cmd.AddParameter("@VAL_MIN", SqlDbType.Float, 8, DETT_VAL_MIN);
                    cmd.AddParameter("@IDMIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN);
                    cmd.AddParameter("@IDMAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX);
                    cmd.AddParameter("@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX);
                    cmd.AddParameter("@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN);
                    _daDettaglio.SetUpdateCommand(cmd);

                    sql = DETT_DEL;
                    cmd = new WTCommand(sql, conn);
                    cmd.AddParameter("@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID);
                    _daDettaglio.SetDeleteCommand(cmd);


                    // The header, phases and details are filled in this order, and the relation
                    // below needs both phases and details tables to exist.
                    _daCiclo.Fill(_ds, CICLO);
                    _daFasi.Fill(_dsDett, FASI);
                    _daDettaglio.Fill(_dsDett, DETTAGLIO);

                    // _dsDett lives as long as this object, so the relation made on the first load
                    // is reused on later ones. It also puts a unique constraint on the phase
                    // IDFASE and requires each detail's IDFASE to match an existing phase row.
                    if (_dsDett.Relations.Count == 0)
                    {
                        _dsDett.Relations.Add(_dsDett.Tables[FASI].Columns[FASE_IDFASE],
                            _dsDett.Tables[DETTAGLIO].Columns[FASE_IDFASE]);
                    }
                }
                catch
                {
                    // Any load failure, including a failed Fill or relation, ends here.
                    bRit = false;
                }
                finally
                {
                    // The adapters keep commands bound to this connection after it closes; Salva
                    // binds them to a new connection before each attempt.
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                        conn = null;
                    }
                }
            }
            catch
            {
                bRit = false;
            }
        }
        return bRit;
    }

    /// <summary>
    /// Cancella il ciclo
    /// </summary>
    /// <param name="idCiclo"></param>
    /// <returns></returns>
    public bool DeleteCiclo(Guid idCiclo)
    {
        // Returns true only when all three deletes commit. A deadlock (error 1205) or a
        // concurrency error is retried; any other error ends the loop.
        bool bRit = true;

        WTTransaction trans = null;
        int iRip = 0;
        bool bSalvato = false;
        while (bSalvato == false && iRip <= TRYAGAIN)
        {
            // Each attempt gets its own connection, closed and disposed in the finally.
            WTConnection conn = new WTConnection(_conn.connectionString);

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                // One transaction, so details, phases and header are removed together or not at
                // all.
                trans = conn.BeginTrans();

                // Children go first: details, then phases, then the header.
                string sql = DETT_DELALL;
                WTCommand cmd = new WTCommand(sql, conn, trans);
                cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo);
                cmd.ExecuteNonQuery();

                sql = FASI_DELALL;
                WTCommand cmd2 = new WTCommand(sql, conn, trans);
                cmd2.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo);
                cmd2.ExecuteNonQuery();

                sql = CIC_DEL;
                WTCommand cmd3 = new WTCommand(sql, conn, trans);
                cmd3.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo);
                cmd3.ExecuteNonQuery();

                trans.Commit();
                bSalvato = true;
            }
            catch (SqlException ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                // only a deadlock clears on its own; any other SQL error is not tried again
                if (ex.Number != 1205) iRip = TRYAGAIN;
                if (iRip < TRYAGAIN)
                {
                    // The event is never signalled, so WaitOne simply blocks for the whole pause.
                    AutoResetEvent wait = new AutoResetEvent(false);
                    TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                    wait.WaitOne(time, false);
                    iRip++;
                }
                else
                {
                    iRip++;
                }
            }
            catch (DBConcurrencyException)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                if (iRip < TRYAGAIN)
                {
                    AutoResetEvent wait = new AutoResetEvent(false);
                    TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                    wait.WaitOne(time, false);
                    iRip++;
                }
                else
                {
                    iRip++;
                }
            }
            catch (System.Exception)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                // a non-SQL error does not clear on its own, so no further attempt is made
                iRip = TRYAGAIN;
                if (iRip < TRYAGAIN)
                {
                    AutoResetEvent wait = new AutoResetEvent(false);
                    TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                    wait.WaitOne(time, false);
                    iRip++;
                }
                else
                {
                    iRip++;
                }
            }
            finally
            {
                // Runs after every attempt, committed or not.
                if (trans != null)
                {
                    trans.Dispose();
                }
                trans = null;
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                conn = null;
            }
        }
        // False after the retries run out or after an error that ends the loop.
        bRit = bSalvato;
        return bRit;
    }

    /// <summary>
    /// Salva il ciclo
    /// </summary>
    /// <returns></returns>
    public bool Salva()
    {
        // Saves the header, phases and details loaded by CaricaCiclo in one transaction. If
        // CaricaCiclo has not run, _daCiclo is null, the backup call throws and the outer catch
        // returns false.
        bool bRit = true;
        try
        {
            // Without a header table there is nothing to save.
            if (!_ds.Tables.Contains(CICLO))
            {
                bRit = false;
            }
            else
            {
                WTTransaction trans = null;
                int iRip = 0;
                bool bSalvato = false;

                // Backup dataset in caso di concorrenza (vedere tre righe sottostanti)
                _daCiclo.DataBackup_Backup(_ds);
                // The phases adapter backs up the whole _dsDett, so the details table is included
                // too.
                _daFasi.DataBackup_Backup(_dsDett);

                // Deadlocks are retried as in DeleteCiclo; concurrency and other errors end the
                // loop at once.
                while (bSalvato == false && iRip <= TRYAGAIN)
                {
                    // The connection is opened outside the inner try, so a failure to open is not
                    // retried and leaves through the outer catch with false.
                    WTConnection conn = new WTConnection(_conn.connectionString);
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    trans = conn.BeginTrans();

                    try
                    {
                        // Contrariamente alla politica del progetto, in questo caso
                        // il restore dei dataset viene fatto all'interno del try/catch,
                        // poichè il dataset è preservato da un backup effettuato prima
                        // del while e quindi non è passato per riferimento.
                        // Lasciandolo fuori dal ciclo, nel caso di concorrenza
                        // non ci sarebbero state più repliche del comando andato
                        // in esecuzione
                        if (iRip > 0)
                            //Tanto per starci, ci assicuriamo che dopo la prima esecuzione,
                            //ci sia stato un errore.
                        {
                            // A failed attempt may already have changed row states in the
                            // DataSets, so the saved copies are put back before trying again.
                            _daCiclo.DataBackup_Restore(ref _ds);
                            _daFasi.DataBackup_Restore(ref _dsDett);
                        }

                        // Every attempt has a new connection and transaction, so all three
                        // adapters are pointed at them before any update.
                        if (_daCiclo != null)
                        {
                            _daCiclo.SetConnection(conn);
                            _daCiclo.SetTransaction(trans);
                        }
                        if (_daFasi != null)
                        {
                            _daFasi.SetConnection(conn);
                            _daFasi.SetTransaction(trans);
                        }
                        if (_daDettaglio != null)
                        {
                            _daDettaglio.SetConnection(conn);
                            _daDettaglio.SetTransaction(trans);
                        }

                        // The header is written before phases and phases before details, so parent
                        // rows are inserted before the rows that point to them.
                        if (_daCiclo != null)
                        {
                        	_daCiclo.update(_ds.Tables[CICLO]);
                        }

                        if (_daFasi != null)
                        {
                        	_daFasi.update(_dsDett.Tables[FASI]);
                        }

                        if (_daDettaglio != null)
                        {
                        	_daDettaglio.update(_dsDett.Tables[DETTAGLIO]);
                        }

                        // Commit only after all three tables are written; an error in any of them
                        // rolls back all three.
                        trans.Commit();
                        bSalvato = true;
                    }
                    catch (SqlException ex)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // only a deadlock clears on its own; any other SQL error is not tried again
                        if (ex.Number != 1205) iRip = TRYAGAIN;
                        if (iRip < TRYAGAIN)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                            wait.WaitOne(time, false);
                            iRip++;
                        }
                        else
                        {
                            iRip++;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // a row changed or removed by someone else stays so, so no further attempt is made
                        iRip = TRYAGAIN;
                        if (iRip < TRYAGAIN)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                            wait.WaitOne(time, false);
                            iRip++;
                        }
                        else
                        {
                            iRip++;
                        }
                    }
                    catch (System.Exception)
                    {
                        if (trans != null)
                        {
                            trans.Rollback();
                        }
                        // a non-SQL error does not clear on its own, so no further attempt is made
                        iRip = TRYAGAIN;
                        if (iRip < TRYAGAIN)
                        {
                            AutoResetEvent wait = new AutoResetEvent(false);
                            TimeSpan time = new TimeSpan(0, 0, 0, TRYSEC, TRYMSEC);
                            wait.WaitOne(time, false);
                            iRip++;
                        }
                        else
                        {
                            iRip++;
                        }
                    }
                    finally
                    {
                        // trans is never null here, because BeginTrans ran before the try.
                        trans.Dispose();
                        trans = null;
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                        conn.Dispose();
                        conn = null;
                    }
                }

                // The backups are dropped whatever the outcome.
                _daCiclo.DataBackup_Reset();
                _daFasi.DataBackup_Reset();

                bRit = bSalvato;
            }
        }
        catch
        {
            bRit = false;
        }
        return bRit;
    }

    /// <summary>
    /// Nuovo Ciclo
    /// </summary>
    /// <returns></returns>
    public bool Nuovo()
    {
        // Needs a CICLO table that already has an IDCICLO column, as after CaricaCiclo. A table
        // just added here has no columns, so the assignment throws and the method returns false.
        bool bRit = true;
        try
        {
            if (!_ds.Tables.Contains(CICLO))
            {
                _ds.Tables.Add(CICLO);
            }

            DataRow dr = _ds.Tables[CICLO].NewRow();
            // The id is made here; the row stays in Added state until Salva inserts it with
            // CIC_INS.
            dr[CIC_IDCICLO] = Guid.NewGuid();
            _ds.Tables[CICLO].Rows.Add(dr);
        }
        catch
        {
            bRit = false;
        }

        return bRit;
    }

    /// <summary>
    /// Undo delle modifiche
    /// </summary>
    /// <returns></returns>
    public bool Undo()
    {
        // RejectChanges brings each table back to its last accepted state, so rows added since
        // then are removed and edited or deleted rows are restored.
        bool bRit = true;

        try
        {
            if (_ds.Tables.Contains(CICLO))
            {
                _ds.Tables[CICLO].RejectChanges();
            }
            if (_dsDett.Tables.Contains(FASI))
            {
                _dsDett.Tables[FASI].RejectChanges();
            }
            if (_dsDett.Tables.Contains(DETTAGLIO))
            {
                _dsDett.Tables[DETTAGLIO].RejectChanges();
            }
        }
        catch
        {
            bRit = false;
        }

        return bRit;
    }

    /// <summary>
    /// Torna il flag se il ciclo è stato avviato
    /// </summary>
    /// <param name="idCiclo"></param>
    /// <returns></returns>
    public bool Avviato(Guid idCiclo)
    {
        // Uses the stored DBConnection directly instead of opening its own connection; any failure
        // is reported as started (true).
        bool bRit = true;
        try
        {
            // The select given here is replaced at once by the parameterised command set below.
            WTDataAdapter da = new WTDataAdapter(SEL_CICLI_AVVIATI, _conn);

            string sql = SEL_CICLI_AVVIATI;
            WTCommand cmd = new WTCommand(sql, _conn);
            cmd.AddParameter("@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo);
            da.SetSelectCommand(cmd);
            DataTable d = new DataTable();
            da.Fill(d);
            // For example, two planned entries marked AVVIATO = 'S' give two rows and true; none
            // gives false.
            bRit = d.Rows.Count > 0;
        }
        catch
        {
            bRit = true;
        }

        return bRit;
    }
}
}
