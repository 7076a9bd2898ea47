using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security;

using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.PowerPlatform.Dataverse.Client;

using Episerver.Marketing.Common.Exceptions;

using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    /// <summary>
    /// Proxy to hold operations with IOrganizationService in MS Dynamics
    /// </summary>
    public class MSDynamicsServiceHelper : IMSDynamicsServiceHelper
    {
        // Client object to MS Dynamics
        private IOrganizationService crmServiceClient = null;

        /// <summary>
        /// Create the CrmServiceClient object using the user credentials.
        /// </summary>
        /// <param name="userName">Username for MS Dynamics CRM</param>
        /// <param name="password">Password for MS Dynamics CRM</param>
        /// <param name="crmAddress">CRM address for MS Dynamics CRM</param>
        /// <param name="appId">Application Id for MS Dynamics CRM</param>
        /// <returns>true/false if proxy is obtained for MS Dynamics CRM</returns>
        public bool SetCrmServiceClient(string userName, string password, string crmAddress, string appId)
        {
            try
            {
                // DbConnectionStringBuilder quotes each value, so a password containing ';' or '='
                // does not split the connection string.
                string crmConnString = new DbConnectionStringBuilder { { "AuthType", "OAuth" }, { "Url", crmAddress }, { "Username", userName },
                                       { "Password", password }, { "AppId", appId },
                                       { "RedirectUri", "http://google.com" }, { "LoginPrompt", "Auto" } }.ConnectionString;

                (crmServiceClient as IDisposable)?.Dispose();
                // The previous client is disposed just above, so each reconnect releases the prior
                // connection before replacing it.
                crmServiceClient = new ServiceClient(crmConnString);
            }
            catch (Exception ex)
            {
                // Any exception from building the string or the client is rethrown as
                // ConfigurationInvalidException with the cause attached.
                throw new ConfigurationInvalidException("Error setting organization proxy", ex);
            }

            // Always returns true. Failure is reported only by exception.
            return true;
        }

        /// <summary>
        /// Retrieve the MS Dynamics Entity using the Id
        /// </summary>
        /// <param name="entitytype">Type of entity to retrieve</param>
        /// <param name="id">The Id of the entity</param>
        /// <returns>Returns the Entity</returns>
        public Entity GetEntity(string entitytype, Guid id)
        {
            // Requires SetCrmServiceClient to have run first, since the field starts null.
            // ColumnSet(true) requests every column.
            return crmServiceClient.Retrieve(entitytype, id, new ColumnSet(true));
        }

        /// <summary>
        /// Create a MS Dynamics entity instance
        /// </summary>
        /// <param name="entity">MSDynamics entity instance to be built</param>
        /// <returns>Returns the entity id/Guid</returns>
        public Guid CreateEntity(Entity entity)
        {
            return crmServiceClient.Create(entity);
        }

        /// <summary>
        /// This method is used to update the entity fields to Dynamics CRM.
        /// </summary>
        /// <param name="entity">Entity to be updated in Dynamics CRM.</param>
        /// <returns>Id of the entity that got updated.</returns>
        public Guid UpdateEntity(Entity entity)
        {
            crmServiceClient.Update(entity);
            // Update returns nothing, so the id already on the entity is returned. It must be set
            // for Update to find the record.
            return entity.Id;
        }

        /// <summary>
        ///  Retrieves the list of updatable fields of an entity in Dynamics CRM.
        /// </summary>
        /// <param name="entityName"> Logical name of the entity for which all
        /// attributes need to be retrieved.</param>
        /// <returns>Dictionary of the schema names of the updatable CRM attributes.</returns>
        public Dictionary<string, string> GetFields(string entityName)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();

            RetrieveEntityRequest retrieveEntityRequest = new RetrieveEntityRequest
            {
                LogicalName = entityName,
                EntityFilters = EntityFilters.Attributes
            };

            RetrieveEntityResponse retrieveEntityResponse = Execute(retrieveEntityRequest);

            EntityMetadata metadata = retrieveEntityResponse.EntityMetadata;

            // Same filter and order as MSDynamicsService.GetEntityDefinition: updatable attributes
            // only, account_originating_lead excluded, case-insensitive by schema name.
            var sortedFields = metadata.Attributes
                               .Where(a => a.SchemaName.ToLower() != "account_originating_lead"
                                           && a.IsValidForUpdate == true)
                               .OrderBy(a => a.SchemaName, StringComparer.InvariantCultureIgnoreCase);

            foreach (var field in sortedFields)
            {
                fields.Add(field.SchemaName, field.SchemaName);
            }

            return fields;
        }

        /// <summary>
        /// Retrieves attribute metadata that describes a single
        /// attribute of an entity. This request message retrieves
        /// details about the attribute, including the attribute type.
        /// </summary>
        /// <param name="attrRequest">Request message that retrieves attribute metadata that describes a single
        /// attribute of an entity and the attribute type.</param>
        /// <returns>Custom type of RetrieveAttributeResponse</returns>
        public RetrieveAttributeResponse Execute(RetrieveAttributeRequest attrRequest)
        {
            // The direct cast throws InvalidCastException if the service answers with another
            // response type.
            return (RetrieveAttributeResponse)crmServiceClient.Execute(attrRequest);
        }

        /// <summary>
        /// Retrieves all metadata that is associated with an entity.
        /// </summary>
        /// <param name="entityRequest">Request message that retrieves all metadata that is associated with
        /// an entity. The metadata that is returned depends on whether it is requested for the
        /// latest version of the metadata or the published version of the metadata.</param>
        /// <returns>Custom type of RetrieveEntityResponse</returns>
        public RetrieveEntityResponse Execute(RetrieveEntityRequest entityRequest)
        {
            return (RetrieveEntityResponse)crmServiceClient.Execute(entityRequest);
        }

        /// <summary>
        /// Gets the user associated with the currently
        /// authenticated credentials
        /// </summary>
        /// <returns>The userId Guid.  If there are no valid credentials 
        /// or the proxy is not set up properly, an empty guid is returned.</returns>
        public Guid GetUser()
        {
            // Unlike the other members, this one tolerates an unset client and returns Guid.Empty
            // in that case.
            Guid userId = Guid.Empty;

            if (crmServiceClient != null)
            {
                Microsoft.Crm.Sdk.Messages.WhoAmIResponse myResponse = crmServiceClient.Execute(
                                   new Microsoft.Crm.Sdk.Messages.WhoAmIRequest()) as Microsoft.Crm.Sdk.Messages.WhoAmIResponse;
                userId = myResponse.UserId;
            }

            return userId;
        }
    }
}
