/*
 * Loads the AUTORIZZAZIONI table, ordered by DESCRI, into one cached DataTable and writes edits
 * back to it. CaricaTabella builds the adapter and command builder that Save later reuses.
 * DaiElenco fills through a throwaway adapter, so only a table loaded by CaricaTabella can be
 * saved. On SQL connections the read uses NOLOCK, and all load errors are swallowed.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtAut
    {
        /// <summary>
        /// Shared cache: both load paths fill it, and Save writes it back.
        /// </summary>
        private DataTable _dt;
        private DBConnection _conn;
        /// <summary>
        /// Set only by CaricaTabella, which is why Save depends on CaricaTabella having run.
        /// </summary>
        private WTDataAdapter _da;
        private WTCommandBuilder _comm;

        //Querys
        private const string ELENCO_NOLOCK = "SELECT * FROM AUTORIZZAZIONI WITH(NOLOCK) ORDER BY DESCRI";
        private const string ELENCO = "SELECT * FROM AUTORIZZAZIONI ORDER BY DESCRI";
        public const string IDAUT = "IDAUTORIZZAZIONE";
        public const string DESCRI = "Descri";

        private const string TABLE = "AUT";

        public dtAut()
        {
        }

        public dtAut(DBConnection conn)
        {
            this._conn = conn;
        }

        public DBConnection Connection
        {
            get { return this._conn; }
            set { this._conn = value; }
        }
        /// <summary>
        /// Null until one of the load paths creates the table.
        /// </summary>
        public DataTable AUT
        {
            get
            {
                if (_dt != null)
                    return _dt;

                return null;
            }
        }
        

        /// <summary>
        /// Pushes row changes through the adapter kept by CaricaTabella. Any exception, including a
        /// missing adapter, gives false with no further detail.
        /// </summary>
        public Boolean Save()
        {
            Boolean ret = true;
            try
            {
                _da.update(_dt);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// With bRefresh true, makes sure an empty table exists before delegating, so the overload
        /// below always fills it. With false, returns whatever is cached, which may be null.
        /// </summary>
        public DataTable DaiElenco(Boolean bRefresh)
        {
            if (_conn == null)
                return null;
            if (bRefresh)
            {
                if (_dt == null)
                    _dt = new DataTable(TABLE);
                else
                    _dt.Rows.Clear();
                this.DaiElenco();
            }

            return _dt;
        }

        public DataTable DaiElenco()
        {
            if (_conn == null)
                return null;

            // Fills only a table that exists and is empty. A null table stays null and a populated
            // one is returned as is, which is why the refresh overload creates or clears it first.
            if (_dt == null || _dt.Rows.Count > 0)
                return _dt;

            WTDataAdapter da = null;
            try
            {
                da = new WTDataAdapter((_conn.isSql ? ELENCO_NOLOCK : ELENCO), _conn);
                da.Fill(_dt);
            }
            catch
            {
            }
            finally
            {
                if (da != null)
                    da.Dispose();
            }

            return _dt;
        }

        public void CaricaTabella()
        {
            if (_conn != null)
            {
                try
                {
                    string comm = _conn.isSql ? ELENCO_NOLOCK : ELENCO;
                    if (_dt != null)
                    {
                        _dt.Rows.Clear();
                        // Rows are cleared so Fill does not append duplicates, and the old adapter
                        // is released before a new one replaces it.
                        if (_da != null)
                            _da.Dispose();
                    }
                    else
                        _dt = new DataTable(TABLE);

                    _da = new WTDataAdapter(comm, _conn);
                    _comm = new WTCommandBuilder(_da);
                    _da.Fill(_dt);
                }
                catch
                {
                }
            }
        }
    }
}
