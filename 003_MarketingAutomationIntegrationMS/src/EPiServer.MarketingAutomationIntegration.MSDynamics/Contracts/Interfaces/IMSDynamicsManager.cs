/*
 * Contract for reading the CRM settings, entity definitions and lists, looking up an entity by
 * criteria, saving field values under a list id with a Guid returned, and checking credentials.
 */
using System;
using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces
{
    public interface IMSDynamicsManager
    {
        MSDynamicsSettings GetMSDynamicsSettings();
        Guid SaveObject(int listId, Dictionary<string, string> entity);
        List<KeyValuePair<string, string>> GetEntityDefinition(int listId);
        List<KeyValuePair<string, string>> GetEntity(Dictionary<string, object> lookupCriteria);
        IEnumerable<IDataList> GetDatabaseLists();
        IEnumerable<IDataList> GetContactLists();
        void ValidateCredentials(MSDynamicsSettings settings);
    }
}
