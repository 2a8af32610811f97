/*
 * A small ID/Descri list built in memory for combo boxes (ValueMember "ID", DisplayMember
 * "Descri"). The ID column is an int.
 */
using System;
using System.Data;

namespace DBLibrary.Dati
{
    public class dtGenericList
    {
        private DataTable _dt = new DataTable("LIST");

        public dtGenericList(bool bIntID)
        {
            _dt.Columns.Add("ID", typeof(int));
            _dt.Columns.Add("Descri", typeof(string));
        }

        public void AddRow(object id, string sDescri)
        {
            _dt.Rows.Add(new object[] { id, sDescri });
        }

        public DataTable Table
        {
            get { return _dt; }
        }
    }
}
