namespace AlnoTia.Dati
{
    /// <summary>
    /// Contains a list of constant values, used in order to replace so many hardcoded columns
    /// </summary>
    public class CostantiWS
    {
        /// <summary>
        /// Each value repeats its own name exactly, so the stored or compared text changes only if
        /// the string itself is edited.
        /// </summary>
        public const string WSLOG_PARAMETRICOERENTI = "WSLOG_PARAMETRICOERENTI";
        public const string WSLOG_INATTESA = "WSLOG_INATTESA";
        public const string WSLOG_INVIATO = "WSLOG_INVIATO";
        public const string WSLOG_MSGNONCREATO = "WSLOG_MSGNONCREATO";
        public const string WSLOG_MSGNONCREATO_ERR = "WSLOG_MSGNONCREATO_ERR";
        public const string WSLOG_NONINVIATO = "WSLOG_NONINVIATO";
    }
}
