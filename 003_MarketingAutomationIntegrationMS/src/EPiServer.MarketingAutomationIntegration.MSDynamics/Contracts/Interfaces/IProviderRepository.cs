using EPiServer.MarketingAutomationIntegration.Core;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces
{
    /// <summary>
    /// Interface for Provider Repository Interactions needed by Dynamics
    /// </summary>
    public interface IProviderRepository
    {
        #region MACSettings Interactions

        string GetTrackingCookie(int listId);

        void UpsertTrackingCookie(string cookie, object value);

        IProviderSettings GetProviderSettings();

        #endregion MACSettings Interactions
    }
}
