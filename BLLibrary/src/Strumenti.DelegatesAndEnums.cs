/*
 * Declares the delegate signatures and enums that the instrument classes use to report alarms,
 * command sending state, cycle and variable updates, progress panels, localized text, mail sending
 * and formulas. It also holds the kinds of reading and the error codes.
 */
using System;
using System.Collections;
using COMLibrary;
using System.Data;



using DBLibrary.Dati;

namespace BLLibrary
{
    /// <summary>
    /// Classe che definisce un generico strumento
    /// </summary>
    public partial class Strumenti
    {
        #region Attributi
        public delegate void EccitaReleAllarme();
        public delegate void DiseccitaReleAllarme();
        public delegate void EccitaAllarmeSonoro();
        /// <summary>
        /// Carries the sending state together with an integer panel value.
        /// </summary>
        public delegate void StatoInvioComando(DBLibrary.Dati.Costanti.STATO_INVIO stato, int iPNL);
        public delegate void AggiornaStatoCiclo(string sIDDisp, bool bInCorso);
        public delegate void DisabilitaStrumento(Guid IDStr);
        public delegate void ComunicazioneClosed();
        public delegate void FinalizeCloseMonitoring();

        public delegate void ShowMessage(String msg, Boolean bShow);
        public delegate void ShowPercentageAdvancementPanel(int iPerc);
        public delegate void ShowAdvancementPanel(Boolean bShow);
        public delegate void ShowTitleAdvancementPanel(string sTitleCod, string sInfo, string sCaption);

        public delegate void AggiornaVariabili(Hashtable ht);
        public delegate void CicliAggiornati();
        public delegate void AggiornamentoTPCEvent();

        public delegate string GetMessage(String msgid, String msgDef);
        public delegate string GetLocaleDescri(string IDDescri);

        public delegate string GetLocaleDescriAlarm(Guid IDDisp, ArrayList Alarm);

        public delegate void RestartMonitoring();
        /// <summary>
        /// Returns whether sending succeeded and gives back the alarm detail text through
        /// sDettAlarms.
        /// </summary>
        public delegate Boolean SendMail(Guid IDDisp, ArrayList Alarm, ArrayList ids, out string sDettAlarms);


        /// <summary>
        /// Passes the kind of reading, the data read as a DataView and the instrument's Guid.
        /// </summary>
        public delegate void Comunicazione(TIPO_LETTURA lett, DataView dv, Guid IDStr);

        /// <summary>
        /// MISURA is 0 and each following member counts up, ending with TUTTO at 8.
        /// ERR_PORTA_SERIALE restarts the numbering at 10, so 9 is unused, and ERROR_MODE and
        /// ERROR_RANGEMODE follow as 11 and 12.
        /// </summary>
        public enum TIPO_LETTURA : int
        {
            MISURA = 0,
            STATO_INPUT = 1,
            STATO_OUTPUT,
            ALLARME,
            PARAMETRI,
            CICLO,
            STATO_NOLINK,
            TERMINE,
            TUTTO,
            ERR_PORTA_SERIALE = 10,
            ERROR_MODE,
            ERROR_RANGEMODE
        };


        public delegate void AddFormula(Guid IDDisp, Guid var, Formula form, bool bIsMin);
        public delegate void AddRiferimentoFormula(Guid IDDisp, Guid rif, Guid rifDi, bool bIsMin);

        /// <summary>
        /// Nessuno is 0 and means no error; the other two codes follow as 1 and 2.
        /// </summary>
        public enum ERR : int
        {
            Nessuno = 0,
            ErroreGenerico,
            ErroreComunicazione
        }
        #endregion
    }
}
