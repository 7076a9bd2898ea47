/*
 * Plain data holder for one Dynamics list entry, carrying its numeric id, name, parent name and
 * feature flags.
 */
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses
{
    public class MSDynamicsDataList : IDataList
    {
        public int Id { get; set; }

        public string Name { get; set; }      

        public string ParentName { get; set; }

        public FeatureSupport FeatureSupport { get; set; }
    }
}
