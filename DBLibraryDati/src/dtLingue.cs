/*
 * Builds a fixed, in-memory table of the selectable interface languages, with a code column ID and
 * a display-name column Descri; nothing is read from the database.
 */
using System;

namespace DBLibrary.Dati
{
	public class dtLingue
	{
		public const string ID = "ID";
		public const string DESCRI = "Descri";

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

        private System.Data.DataTable _dt = new System.Data.DataTable();


		/// <summary>
		/// Adds both columns as strings, then six rows in the order the constants are declared.
		/// Each row pairs a language code with its display name.
		/// </summary>
		public dtLingue()
		{
			this._dt.Columns.Add(dtLingue.ID, System.Type.GetType("System.String"));
			this._dt.Columns.Add(dtLingue.DESCRI, System.Type.GetType("System.String"));
			System.Data.DataRow myRow = this._dt.NewRow();
			myRow[dtLingue.ID] = dtLingue.IT;
			myRow[dtLingue.DESCRI] = dtLingue.ITALIANO;
			this._dt.Rows.Add(myRow);
			myRow = this._dt.NewRow();
			myRow[dtLingue.ID] = dtLingue.DE;
			myRow[dtLingue.DESCRI] = dtLingue.TEDESCO;
			this._dt.Rows.Add(myRow);
			myRow = this._dt.NewRow();
			myRow[dtLingue.ID] = dtLingue.EN;
			myRow[dtLingue.DESCRI] = dtLingue.INGLESE;
			this._dt.Rows.Add(myRow);
            myRow = this._dt.NewRow();
            myRow[dtLingue.ID] = dtLingue.FR;
            myRow[dtLingue.DESCRI] = dtLingue.FRANCESE;
            this._dt.Rows.Add(myRow);
            myRow = this._dt.NewRow();
            myRow[dtLingue.ID] = dtLingue.CR;
            myRow[dtLingue.DESCRI] = dtLingue.CROATO;
            this._dt.Rows.Add(myRow);
            myRow = this._dt.NewRow();
            myRow[dtLingue.ID] = dtLingue.ES;
            myRow[dtLingue.DESCRI] = dtLingue.SPAGNOLO;
            this._dt.Rows.Add(myRow);
        }

		/// <summary>
		/// Returns the same DataTable on every call, so a change made by one caller, such as an
		/// added or removed row, is seen by all later callers of this instance.
		/// </summary>
		public System.Data.DataTable Lingue
		{
			get
			{
				return this._dt;
			}
		}
	}
}
