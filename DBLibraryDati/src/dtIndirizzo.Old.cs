/*
 * Collects four separate lists of addresses, each held as a single-column string table, for
 * callers that bind or read them as `DataTable`s. Each `Setta` method appends the items of one
 * list to its matching table, and a property hands that same table out. The tables are created
 * once per instance and never cleared, so every call adds to what earlier calls stored, and
 * holders of a returned table see later additions.
 */
namespace DBLibrary.Dati
{
    using System;
    using System.Collections;
    using System.Data;

    public class dtIndirizzo
    {
        public const string ID = "INDIRIZZO";
        private DataTable _dt = new DataTable();
        private DataTable _dtMB = new DataTable();
        private DataTable _dtOver = new DataTable();
        private DataTable _dtAllarme = new DataTable();

        /// <summary>
        /// Every table gets exactly one string column, `INDIRIZZO`, which the `Setta` methods fill
        /// by name.
        /// </summary>
        public dtIndirizzo()
        {
            this._dt.Columns.Add("INDIRIZZO", Type.GetType("System.String"));
            this._dtOver.Columns.Add("INDIRIZZO", Type.GetType("System.String"));
            this._dtAllarme.Columns.Add("INDIRIZZO", Type.GetType("System.String"));
            this._dtMB.Columns.Add("INDIRIZZO", Type.GetType("System.String"));
        }

        public DataTable Indirizzi
        {
            get
            {
                return this._dt;
            }
        }

        public DataTable IndirizziOver
        {
            get
            {
                return this._dtOver;
            }
        }

        public DataTable IndirizziModbus
        {
            get
            {
                return this._dtMB;
            }
        }

        public DataTable IndirizziAllarme
        {
            get
            {
                return this._dtAllarme;
            }
        }

        /// <summary>
        /// Appends one row per list element, storing its `ToString()` text, so {5, "A1"} adds rows
        /// "5" and "A1". No key is set, so duplicates are kept. A null list or a null element
        /// throws partway through, and rows added before that stay.
        /// </summary>
        public void SettaIndirizzi(ArrayList elenco)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow row = this._dt.NewRow();
                row["INDIRIZZO"] = elenco[i].ToString();
                this._dt.Rows.Add(row);
            }
        }

        public void SettaIndirizziMB(ArrayList elenco)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow row = this._dtMB.NewRow();
                row["INDIRIZZO"] = elenco[i].ToString();
                this._dtMB.Rows.Add(row);
            }
        }

        public void SettaIndirizziOver(ArrayList elenco)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow row = this._dtOver.NewRow();
                row["INDIRIZZO"] = elenco[i].ToString();
                this._dtOver.Rows.Add(row);
            }
        }

        public void SettaIndirizziAllarme(ArrayList elenco)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow row = this._dtAllarme.NewRow();
                row["INDIRIZZO"] = elenco[i].ToString();
                this._dtAllarme.Rows.Add(row);
            }
        }
    }
}
