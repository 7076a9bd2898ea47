/*
 * Stores values under a string key with an absolute expiry in minutes, and reads them back typed.
 */
namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces
{
    public interface ICacheHelper
    {
        void Insert(string key, object value, double absoluteCacheMinutes);
        T Get<T>(string key);
    }
}
