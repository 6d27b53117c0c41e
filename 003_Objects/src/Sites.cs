using System;

/// <summary>The web sites the game links to.</summary>
public static class Sites
{
    /// <summary>
    /// The game server's and the payment and web sites' addresses, from settings of the same
    /// names (SITES_GAMESERVER_CROSS_PROD_URL...); each points at this machine by default.
    /// </summary>
    public static class Links
    {
        public static string GAMESERVER_CROSS_PROD_URL => Setting("SITES_GAMESERVER_CROSS_PROD_URL", "http://localhost:8080/prod");
        public static string PAYMENT_PROD_URL => Setting("SITES_PAYMENT_PROD_URL", "http://localhost:8081");
        public static string PAYMENT_QA_URL => Setting("SITES_PAYMENT_QA_URL", "http://localhost:8082");
        public static string WEB_PROD_URL => Setting("SITES_WEB_PROD_URL", "http://localhost:8083");
        public static string WEB_QA_URL => Setting("SITES_WEB_QA_URL", "http://localhost:8084");

        private static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    }
}
