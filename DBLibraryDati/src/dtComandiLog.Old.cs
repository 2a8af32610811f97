/*
 * Declares an internal class that has only an empty constructor and no members.
 */
namespace DBLibrary.Dati
{
    internal class dtComandiLog
    {
        public dtComandiLog()
        {
        }
    }
}
