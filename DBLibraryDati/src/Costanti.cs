/*
 * Constants shared by the data layer and its callers: the progress states of a command sent to an
 * instrument, raised by BLLibrary.Strumenti and shown by the command panels.
 */
namespace DBLibrary.Dati
{
    public class Costanti
    {
        public enum STATO_INVIO
        {
            INIZIO,
            ATTENDI_RISORSE,
            INVIO_COMANDO,
            ATTENDI_RISPOSTA,
            REINVIO_COMANDO,
            ADC_STATE_COMMAND_DONE,
            ADC_STATE_COMMAND_ERROR
        }
    }
}
