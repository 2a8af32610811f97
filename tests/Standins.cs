namespace AlnoTia.Tests
{
    /// <summary>Where the stand-in services that stubs/start.sh starts listen (all on this machine).</summary>
    public static class Standins
    {
        public const string SqlConn = "Data Source=127.0.0.1,1433;Initial Catalog=ALNOTIA;User ID=SA;Password=test;";
        public const string InstrumentHost = "127.0.0.1";
        public const int InstrumentPort = 5020;
        public const string WebServiceUrl = "http://127.0.0.1:63879/AlnotiaDataService.asmx";
        public const string FtpHost = "127.0.0.1";
        public const int FtpPort = 2121;
        public const string SmtpHost = "127.0.0.1";
        public const int SmtpPort = 2525;
        /// <summary>The node of the seed and of the example Configurazione.xml.</summary>
        public const string SeedNodeId = "a1a1a1a1-0000-4000-8000-000000000001";
    }
}
