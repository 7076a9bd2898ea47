/*
 * Registers the partial ScoringService class as the IScoringService implementation through the
 * service locator and fixes its single scoring model name and id.
 */
using System.Diagnostics.CodeAnalysis;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
    [ServiceConfiguration(typeof(IScoringService))]
    [ExcludeFromCodeCoverage]
    public partial class ScoringService : IScoringService
    {
        /// constants
        const string ScoringModelName = "Default";
        const int ScoringModelId = 1;
    }
}
