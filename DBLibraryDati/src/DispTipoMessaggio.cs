/*
 * Kinds of message that dtPolling.DaiLetture hands out. The numbers are those that
 * BLLibrary.Database passes for each TIPO_LETTURA it raises.
 */
namespace DBLibrary.Stumenti
{
    public enum DispTipoMessaggio
    {
        MONITORIZZAZIONE = 0,   // misure (TIPO 'M')
        DIGITALE_ING = 1,       // stati degli ingressi (TIPO 'I')
        DIGITALE_OUT = 2,       // stati delle uscite (TIPO 'O')
        GENERICA = 3,           // allarmi (TIPO 'A')
        TEMPORIZZATORE = 4,     // parametri (TIPO 'P')
        INATTESE = 5,           // strumenti non attivi
        NOLINK = 6,
        SERIALE = 10,
        MODEERROR = 11,
        RANGEMODEERROR = 12,
    }
}
