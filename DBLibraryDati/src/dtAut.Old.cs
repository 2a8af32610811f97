/*
 * Loads the AUTORIZZAZIONI table, sorted by DESCRI, into one cached DataTable named AUT, and
 * writes edits back to the database. CaricaTabella keeps the adapter and command builder that Save
 * reuses, while DaiElenco fills the table through an adapter it disposes at once, so a table
 * loaded only by DaiElenco cannot be saved. Reads use NOLOCK when the connection is SQL Server.
 * Load errors are swallowed.
 */
namespace DBLibrary.Dati
{
    using DBLibrary.Connessione;
    using System.Data;
    using PeltaDex;

    public class dtAut
    {
        private const string ELENCO_NOLOCK = "SELECT * FROM AUTORIZZAZIONI WITH(NOLOCK) ORDER BY DESCRI";
        private const string ELENCO = "SELECT * FROM AUTORIZZAZIONI ORDER BY DESCRI";
        public const string IDAUT = "IDAUTORIZZAZIONE";
        public const string DESCRI = "Descri";
        private const string TABLE = "AUT";
        private DataTable _dt;
        private DBConnection _conn;
        private PeltaDex.WTDataAdapter _da;
        private PeltaDex.WTCommandBuilder _comm;

        public dtAut()
        {
        }

        public dtAut(DBConnection conn)
        {
            this._conn = conn;
        }

        public DBConnection Connection
        {
            get
            {
                return this._conn;
            }
            set
            {
                this._conn = value;
            }
        }

        public DataTable AUT
        {
            get
            {
                if (this._dt != null)
                {
                    return this._dt;
                }
                return null;
            }
        }

        /// <summary>
        /// Any exception gives false with no detail, including a null adapter when CaricaTabella
        /// has not yet run.
        /// </summary>
        public bool Save()
        {
            bool ret = true;
            try
            {
                this._da.update(this._dt);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// With bRefresh true, an empty table is created or cleared first so the overload below
        /// always fills it; its return value is ignored, so a failed fill still returns the empty
        /// table. With false, whatever is cached is returned, possibly null.
        /// </summary>
        public DataTable DaiElenco(bool bRefresh)
        {
            if (this._conn == null)
            {
                return null;
            }
            if (bRefresh)
            {
                if (this._dt == null)
                {
                    this._dt = new DataTable("AUT");
                }
                else
                {
                    this._dt.Rows.Clear();
                }
                this.DaiElenco();
            }
            return this._dt;
        }

        public DataTable DaiElenco()
        {
            if (this._conn == null)
            {
                return null;
            }
            // Fills only a table that exists and is empty: a null table stays null and a populated
            // one is returned unchanged.
            if ((this._dt == null) || (this._dt.Rows.Count > 0))
            {
                return this._dt;
            }
            WTDataAdapter adapter = null;
            try
            {
                adapter = new WTDataAdapter(this._conn.isSql ? ELENCO_NOLOCK : ELENCO, this._conn);
                adapter.Fill(this._dt);
            }
            catch
            {
                // A failed fill returns null here, although _dt stays set and keeps any rows
                // already read.
                return null;
            }
            finally
            {
                if (adapter != null)
                {
                    adapter.Dispose();
                }
            }
            return this._dt;
        }

        public void CaricaTabella()
        {
            if (this._conn != null)
            {
                try
                {
                    string sSel = this._conn.isSql ? ELENCO_NOLOCK : ELENCO;
                    if (this._dt != null)
                    {
                        // Rows are cleared so Fill does not append duplicates, and the old adapter
                        // is disposed before a new one replaces it.
                        this._dt.Rows.Clear();
                        if (this._da != null)
                        {
                            this._da.Dispose();
                        }
                    }
                    else
                    {
                        this._dt = new DataTable("AUT");
                    }
                    this._da = new WTDataAdapter(sSel, this._conn);
                    this._comm = new WTCommandBuilder(this._da);
                    this._da.Fill(this._dt);
                }
                catch
                {
                }
            }
        }
    }
}
