using System;
using System.Collections;

namespace AlnoTia.Utilities
{
    public class clsActualUser
    {
        private string _userId;
        private string _userName;
        private DateTime _enteringTime;
        private ArrayList _autorizzazioni;
        public enum autorizzazioni
        { Amministratore = 0, Configura = 1, Monitoraggio = 3, Comando = 4, EliminaNodo = 5 };
        public clsActualUser(string userID, string userName, ArrayList auto)
        {
            _userId = userID;
            _userName = userName;
            _autorizzazioni = auto;
            _enteringTime = DateTime.Now;
        }

    
        /// <summary>
        /// Confronta le autorizzazioni dell'utente con il tipo passato come argomento
        /// </summary>
        public bool IsAuthorized(autorizzazioni iVal)
        {
            bool bAut = false;

            for (int i = 0; i < _autorizzazioni.Count && !bAut; i++)
                bAut = (autorizzazioni)_autorizzazioni[i] == iVal;

            return bAut;
        }
        /// <summary>
        /// ID dell'utente
        /// </summary>
        public string UserId
        {
            get { return _userId; }
        }
        /// <summary>
        /// Nome dell'utente
        /// </summary>
        public string userName
        {
            get { return _userName; }
        }

        /// <summary>
        /// Stringa da visualizzare nella toolbar che contiene nome dell'utente corrente e ora di accesso
        /// </summary>
        public string toolBarUserDescription()
        {
            return _userName + " -- " + _enteringTime.ToLongDateString() + " "+_enteringTime.ToShortTimeString();
        }
    }
}
