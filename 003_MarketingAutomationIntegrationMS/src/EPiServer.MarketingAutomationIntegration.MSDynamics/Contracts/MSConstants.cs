/*
 * Holds the CRM entity names lead, account and contact, each defined under two names, and a cookie
 * name format string with a {0} placeholder.
 */
namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts
{
    public static class MSConstants
    {
        public const string DatabaseName = "lead";
        public const string DatabaseName1 = "account";
        public const string DatabaseName2 = "contact";
        public const string DatabaseLead = "lead";
        public const string DatabaseAccount = "account";
        public const string DatabaseContact = "contact";
        public const string CookieName = "_msdmai_trk_{0}";

    }
}
