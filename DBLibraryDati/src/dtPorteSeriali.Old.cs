using System;
using System.Data;
using System.Collections;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Summary description for dtPorteSeriali.
	/// </summary>
	public class dtPorteSeriali
	{
        public const string ID = "PORTA";
        public const string ISMODBUS = "ISMODBUS";

        private DataTable _dt = new DataTable();

		/// <summary>
		/// PORTA is the primary key, so a duplicate port name in the list passed to SettaPorte
		/// makes Rows.Add throw.
		/// </summary>
		public dtPorteSeriali()
		{
			//Struttura datatable
			_dt.Columns.Add(ID,Type.GetType("System.String"));
			_dt.Columns.Add(ISMODBUS,Type.GetType("System.Boolean"));
			DataColumn[] key = new DataColumn[1];
			key[0]=_dt.Columns[ID];
			_dt.PrimaryKey = key;
		}

        /// <summary>
        /// Torna il DataTable conente le porte seriali e il tipo associato
        /// </summary>
        public DataTable Porte
        {
            get { return _dt; }
        }

        /// <summary>
        /// Setta le porte.
        /// L'elenco delle porte generali viene ottenuto attraverso potswindows, il data table viene
        /// passato quello che risulta gia inserito dall'utente (in tal caso ci versione precedenti
        /// la porta potrebbe non esistere o trovarsi in stato diverso (non puo' mai succedere fatto per
        /// maggior sicurezza))
        /// </summary>
        /// <param name="elenco"></param>
        /// <param name="dtSetupPorte"></param>
        public void SettaPorte(ArrayList elenco, DataTable dtSetupPorte)
        {
            _dt.Clear();
            for (int i=0; i<elenco.Count; i++)
            {
                DataRow dr = _dt.NewRow();
                dr[ID] = elenco[i].ToString();
                if (dtSetupPorte == null || dtSetupPorte.Rows.Count == 0)
                {
                    dr[ISMODBUS] = false;
                }
                else
                {
                    // The port name is put inside quotes in the filter, so a name that contains a
                    // quote breaks the expression.
                    DataRow[] v = dtSetupPorte.Select(ID + " = '" + dr[ID] + "'");
                    if (v.Length == 0)
                    {
                        dr[ISMODBUS] = false;
                    }
                    else
                    {
                        dr[ISMODBUS] = Convert.ToBoolean(v[0][ISMODBUS]);
                    }
                }
                _dt.Rows.Add(dr);
            }
        }
    }
}
