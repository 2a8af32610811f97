/*
 * Builds one table of ports, keyed by ID, listing serial ports from a list of names and TCP/IP
 * entries from a setup table, each with a Modbus flag and a TCP/IP flag. SettaPorte clears the
 * table and refills it, serial ports first, and Porte returns the same table instance every time.
 */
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
        public const string ID = "ID";
        public const string NAME = "PORTA";
        public const string ISMODBUS = "ISMODBUS";
        public const string ISTCPIP = "ISTCPIP";
        /// <summary>
        /// Created once; SettaPorte clears and refills it, so a table taken from Porte earlier sees
        /// the new rows.
        /// </summary>
        private DataTable _dt = new DataTable();

        /// <summary>
        /// COSTRUTTORE
        /// </summary>
        public dtPorteSeriali()
        {
            _dt.Columns.Add(ID, System.Type.GetType("System.String"));
            _dt.Columns.Add(NAME, System.Type.GetType("System.String"));
            _dt.Columns.Add(ISMODBUS, System.Type.GetType("System.Boolean"));
            _dt.Columns.Add(ISTCPIP, System.Type.GetType("System.Boolean"));

            DataColumn[] keys = new DataColumn[1];
            keys[0] = _dt.Columns[ID];
            // ID is the primary key, so a serial name and a TCP/IP ID that are equal cannot both
            // be added.
            _dt.PrimaryKey = keys;
        }


        #region FUNZIONI PUBBLICHE
        public DataTable Porte
        {
            get { return _dt; }
        }

        public void SettaPorte(ArrayList elenco, DataTable dtSetupPorte, System.Data.DataTable dtSetupTCPIPAdd)
        {
            try
            {
                // Any exception, such as a duplicate ID or a null list, is swallowed, and the rows
                // added before it stay in place.
                _dt.Clear();
                SettaPorteSeriali(elenco, dtSetupPorte);
                SettaPorteTCPIP(dtSetupTCPIPAdd);
            }
            catch
            {
            }
        }

        private void SettaPorteSeriali(System.Collections.ArrayList elenco, System.Data.DataTable dtSetupPorte)
        {
            for (int i = 0; i < elenco.Count; i++)
            {
                DataRow nuova = _dt.NewRow();
                nuova[ID] = elenco[i].ToString();
                nuova[NAME] = elenco[i].ToString();
                nuova[ISTCPIP] = false;

                // A port with no setup table or no setup row is not Modbus. For a port COM1 the
                // lookup is PORTA = 'COM1', and the first match's ISMODBUS decides.
                if (dtSetupPorte == null || dtSetupPorte.Rows.Count == 0)
                {
                    nuova[ISMODBUS] = false;
                }
                else
                {
                    DataRow[] righe = dtSetupPorte.Select("PORTA = '" + nuova[ID] + "'");

                    if (righe.Length == 0)
                    {
                        nuova[ISMODBUS] = false;
                    }
                    else
                    {
                        nuova[ISMODBUS] = Convert.ToBoolean(righe[0][ISMODBUS]);
                    }
                }

                _dt.Rows.Add(nuova);
            }

        }

        private void SettaPorteTCPIP(System.Data.DataTable dtSetupTCPIPAdd)
        {
            foreach (DataRow row in dtSetupTCPIPAdd.Rows)
            {
                DataRow nuova = _dt.NewRow();
                nuova[ID] = row[ID].ToString();
                nuova[NAME] = row["NOME"].ToString();
                // TCP/IP entries are always marked as Modbus; their ID comes from the ID column
                // and the shown name from NOME.
                nuova[ISMODBUS] = true;
                nuova[ISTCPIP] = true;
                _dt.Rows.Add(nuova);
            }
        }

        #endregion
    }

}
