/*
 * Asks the configured AlnotiaDataService web service for its version string. It returns "NULL"
 * when no address is configured and "ERR" when reading the address or calling the service throws;
 * otherwise it returns the service's answer.
 */
namespace AlnoTia.WSConfiguration
{
    public class clsWSVersion
    {
        public const string WSVERSIONE_NULL = "NULL";
        public const string WSVERSIONE_ERR = "ERR";
        //---------------------------------------------------------
        public static string GetWSVersion()
        {
            string Result;

            Result = WSVERSIONE_NULL;
            try
            {
                //LEGGO VERSIONE WS:
                if (clsWSConfiguration.AlnotiaDataService.Trim() != "")
                {
                    AlnoTia.AlnotiaDataService.AlnotiaDataService myws;
                    myws = new AlnoTia.AlnotiaDataService.AlnotiaDataService();
                    // The inner try maps a failed Version call to "ERR", while finally disposes
                    // the proxy whether or not the call succeeded.
                    try
                    {
                        Result = myws.Version();
                    }
                    catch { Result = WSVERSIONE_ERR; }
                    finally { myws.Dispose(); }
                }
            }
            catch { Result = WSVERSIONE_ERR; }

            return Result;
        }
    }
}
