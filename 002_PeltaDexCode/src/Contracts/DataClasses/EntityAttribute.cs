/*
 * Holds a display name paired with a value for one attribute, without any behavior.
 */
using System.Diagnostics.CodeAnalysis;

namespace EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses
{
    [ExcludeFromCodeCoverage]
    public class EntityAttribute
    {
        public string DisplayName { get; set; }

        public string Value { get; set; }
    }
}
