/*
 * Declares a CRM client whose connection details sit in settable properties, next to an
 * Authenticate call that takes the same values and reports success, and calls to save, find and
 * log out.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
using MSCRMConnector.ek_CrmService;
using MSCRMConnector.ek_MetadataService;

namespace EPiServer.MarketingAutomation.MSDynamicsService.Contracts.Interfaces
{
    public interface IMSDynamics2007Service
    {
        string UserName { get; set; }
        string Password { get; set; }
        string Organisation { get; set; }
        string CrmAddress { get; set; }
        string Domain { get; set; }
        bool Authenticate(string userName, string password, string crmAddress, string domain, string orgname);
        void SaveObject(Dictionary<string, string> entity);
        bool IsLoggedOn();
        RetrieveMultipleResponse Find(FilterExpression filterExpression, string id, int pageNumber, int recordsPerPage);
        RetrieveAllEntitiesResponse Find();
        /// <summary>
        /// A ConcurrentBag has no set order, so callers must not match its responses to entityNames
        /// by position.
        /// </summary>
        ConcurrentBag<RetrieveEntityResponse> Find(IEnumerable<string> entityNames);
        void Logout();
    }
}
