/*
 * Supplies a fixed list of six interface languages as an in-memory DataTable with string columns
 * ID and Descri, built in the constructor and exposed through the Lingue property. No database is
 * involved; every instance builds its own table, with rows in the order IT, DE, EN, FR, CA, ES.
 */
using System;
using System.Data;

namespace DBLibrary.Dati
{
    public class dtLingue
    {
        public const string ID = "ID";
        public const string DESCRI = "Descri";

        DataTable _dt = new DataTable();

        private const string IT = "IT";
        private const string ITALIANO = "Italiano";

        private const string DE = "DE";
        private const string TEDESCO = "Deutsch";

        private const string EN = "EN";
        private const string INGLESE = "English";

        private const string FR = "FR";
        private const string FRANCESE = "Française";

        private const string CR = "CA";
        private const string CROATO = "hrvatski";

        private const string ES = "ES";
        private const string SPAGNOLO = "Español";

        public dtLingue()
        {
            // Type.GetType("System.String") resolves to typeof(string), so both columns hold
            // strings.
            this._dt.Columns.Add(ID, Type.GetType("System.String"));
            this._dt.Columns.Add(DESCRI, Type.GetType("System.String"));

            DataRow dr;
            dr = this._dt.NewRow();
            dr[ID] = IT;
            dr[DESCRI] = ITALIANO;
            this._dt.Rows.Add(dr);

            dr = this._dt.NewRow();
            dr[ID] = DE;
            dr[DESCRI] = TEDESCO;
            this._dt.Rows.Add(dr);

            dr = this._dt.NewRow();
            dr[ID] = EN;
            dr[DESCRI] = INGLESE;
            this._dt.Rows.Add(dr);

            dr = this._dt.NewRow();
            dr[ID] = FR;
            dr[DESCRI] = FRANCESE;
            this._dt.Rows.Add(dr);

            dr = this._dt.NewRow();
            dr[ID] = CR;
            dr[DESCRI] = CROATO;
            this._dt.Rows.Add(dr);

            dr = this._dt.NewRow();
            dr[ID] = ES;
            dr[DESCRI] = SPAGNOLO;
            this._dt.Rows.Add(dr);
        }

        /// <summary>
        /// Returns the same table object on every call, not a copy, so rows a caller adds or edits
        /// stay in this instance's list.
        /// </summary>
        public DataTable Lingue
        {
            get { return this._dt; }
        }

    }
}
