/*
 * Declares an empty internal class, dtComandiLog, with no members.
 */
using System.Data.SqlClient;
using DBLibrary.Connessione;

namespace DBLibrary.Dati {
    internal class dtComandiLog {
    }
}
