/*
 * Stores the Dynamics connection settings (user, password, organization, CRM address, domain) as a
 * dynamic data store record; the attribute creates and remaps the store automatically when the
 * class's shape changes.
 */
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using System;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses
{
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class MSDynamicsSettings : IProviderSettings, IDynamicData
    {
        public Identity Id { get; set; }
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Organization { get; set; }

        public string CrmAddress { get; set; }

        public string Domain { get; set; }  
        
        public DateTime LastUpdated { get; set; }
    }
}
