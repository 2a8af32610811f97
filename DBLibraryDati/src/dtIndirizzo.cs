/*
 * Holds four separate one-column address tables (general, Modbus, overflow and alarm). Each table
 * is filled by its own append method and exposed live through a property.
 */
using System.Collections;
using System.Data;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Descrizione di riepilogo per dtIndirizzo.
	/// </summary>
	public class dtIndirizzo
	{

		public const string ID		= "INDIRIZZO";
		/// <summary>
		/// The field initializers have already created the tables, so here each one gets its single
		/// string column before any row can be added.
		/// </summary>
		public dtIndirizzo()
		{
			_dt.Columns.Add(ID, typeof(string));
			_dtOver.Columns.Add(ID, typeof(string));
			_dtAllarme.Columns.Add(ID, typeof(string));
			_dtMB.Columns.Add(ID, typeof(string));
		}

		#region properties
		/// <summary>
		/// Returns the table itself, so callers see later appends, and their own edits change this
		/// object's data.
		/// </summary>
		public DataTable Indirizzi
		{
			get
			{
				return _dt;
			}
		}

		public DataTable IndirizziOver
		{
			get
			{
				return _dtOver;
			}
		}

		public DataTable IndirizziModbus
		{
			get
			{
				return _dtMB;
			}
		}

		public DataTable IndirizziAllarme
		{
			get
			{
				return _dtAllarme;
			}
		}
		#endregion

		#region set method
		/// <summary>
		/// Appends one row per list element, using its ToString() text, without clearing earlier
		/// rows, so two calls with three items each give six rows; a null list or a null element
		/// throws.
		/// </summary>
		public void SettaIndirizzi(ArrayList elenco)
		{
			for(int i = 0; i < elenco.Count; i ++)
			{
				DataRow newRow = _dt.NewRow();
				newRow[ID] = elenco[i].ToString();
				_dt.Rows.Add(newRow);
			}
		}
        public void SettaIndirizziMB(ArrayList elenco)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow newRow = _dtMB.NewRow();
                newRow[ID] = elenco[i].ToString();
                _dtMB.Rows.Add(newRow);
            }
        }
		public void SettaIndirizziOver(ArrayList elenco)
		{
			for(int i = 0; i < elenco.Count; i ++)
			{
				DataRow newRow = _dtOver.NewRow();
				newRow[ID] = elenco[i].ToString();
				_dtOver.Rows.Add(newRow);
			}
		}
		public void SettaIndirizziAllarme(ArrayList elenco)
		{
			for(int i = 0; i < elenco.Count; i ++)
			{
				DataRow newRow = _dtAllarme.NewRow();
				newRow[ID] = elenco[i].ToString();
				_dtAllarme.Rows.Add(newRow);
			}
		}
		#endregion

		#region private member
		private DataTable _dt			= new DataTable();
        private DataTable _dtMB = new DataTable();
        private DataTable _dtOver		= new DataTable();
		private DataTable _dtAllarme	= new DataTable();
		#endregion
	}
}
