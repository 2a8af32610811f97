using System;
using System.Data;

namespace AlnoTia.Utilities
{
    /// <summary>
    /// Questa classe rappresenta funzioni applicative utilizzate in diverse pagine per la gestione di utenti
    /// </summary>
    public class clsUsers
    {
        private DataTable _dtUsers;
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="conn">connessione ad oggetto da utilizzare</param>
        /// <param name="bAll">flag che specicfica se l'elenco deve contenere anche gli utenti disabilitati</param>
        public clsUsers(DBLibrary.Connessione.DBConnection conn, bool bAll)
        {
            _conn = conn;

            this.RefreshContents(bAll);
            
        }
        /// <summary>
        /// Questo metodo resetta il contenuto della tabella _dtUsers
        /// </summary>
        /// <param name="bAll">true legge tutti gli utenti, false ignora quelli disabilitati</param>
        public void RefreshContents(bool bAll)
        {
            DBLibrary.Dati.dtUser dtu = new DBLibrary.Dati.dtUser(_conn);
            _dtUsers = dtu.DaiElenco(bAll);            
        }

        /// <summary>
        /// Questo metodo decodifica lo username dato l'id
        /// </summary>
        public string decodeUser(string idUser)
        {
            string sText="?";

            string sWhere = "ID='" + (idUser == null ? null : idUser.Replace("'", "''")) + "'";

            DataRow[] drRows = _dtUsers.Select(sWhere);

            if (drRows.Length == 1)
            {
                sText = drRows[0][1].ToString();
            }

            if (drRows.Length == 0) // forse mi è arrivato un utente nuovo, refreshiamo e riproviamo
            {
                this.RefreshContents(true);
                DataRow[] drRows2 = _dtUsers.Select(sWhere);
                if (drRows2.Length == 1)
                {
                    sText = drRows2[0][1].ToString();
                }
            }

            return sText;
        }
        /// <summary>
        /// la tabella degli utenti
        /// </summary>
        public DataTable ElencoUtenti
        {
            get { return _dtUsers; }
        }
    }
}
