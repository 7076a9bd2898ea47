/*
 * Declares the operations of a CRM connection: settable credentials and server address, a log-on
 * check and logout, and reading, saving and looking up attribute metadata for records given either
 * as SDK entities or as string maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;

namespace EPiServer.MarketingAutomation.MSDynamicsService.Contracts.Interfaces
{
    public interface IMSDynamicsService
    {
        string UserName { get; set; }
        string Password { get; set; }
        string Organisation { get; set; }
        string CrmAddress { get; set; }
        string Domain { get; set; }
        bool Authenticate(string userName, string password, string crmAddress, string domain, string orgname);
        List<EntityAttribute> Describe(EntityObjectType type);
        Guid SaveEntity(Microsoft.Xrm.Sdk.Entity entity);
        /// <summary>
        /// Takes the fields as name-to-string pairs plus a record kind, instead of a ready-built
        /// SDK entity.
        /// </summary>
        Guid SaveEntity(EntityObjectType type, Dictionary<string, string> entity);
        Microsoft.Xrm.Sdk.Entity Retrieve(int listId, Guid id);
        Microsoft.Xrm.Sdk.Entity Retrieve(string entityName, Guid id, Microsoft.Xrm.Sdk.Query.ColumnSet columnSet);
        bool IsLoggedOn();
        void Logout();
        Microsoft.Xrm.Sdk.Messages.RetrieveAttributeResponse Execute(Microsoft.Xrm.Sdk.Messages.RetrieveAttributeRequest attrRequest);
    }
}
