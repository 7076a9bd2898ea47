using System;
using System.Collections.Generic;

using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    /// <summary>
    /// Interface for the service proxy to the MSDynamics XRM Service
    /// </summary>
    public interface IMSDynamicsServiceHelper
    {
        /// <summary>
        /// Get the proxy object using the user credentials.
        /// </summary>
        /// <param name="userName">Username for MSDynamics CRM</param>
        /// <param name="password">Password for MSDynamics CRM</param>
        /// <param name="crmAddress">CRM address for MSDynamics CRM</param>
        /// <param name="appId">Application Id for MSDynamics CRM</param>
        /// <returns>true/false</returns>
        bool SetCrmServiceClient(string userName, string password, string crmAddress, string appId);

        /// <summary>
        /// Retrieve the MS Dynamics Entity using the Id
        /// </summary>
        /// <param name="entitytype">Type of entity to retrieve</param>
        /// <param name="id">The Id of the entity</param>
        /// <returns>Returns the Entity</returns>
        Entity GetEntity(string entitytype, Guid id);

        /// <summary>
        /// Create an MS Dynamics entity instance
        /// </summary>
        /// <param name="entity">MSDynamics entity instance to be created</param>
        /// <returns>Returns the entity id/Guid</returns>
        Guid CreateEntity(Entity entity);

        /// <summary>
        /// Update an MS Dynamics entity instance
        /// </summary>
        /// <param name="entity">MS Dynamics update entity</param>
        /// <returns>Returns the entity id/Guid</returns>
        Guid UpdateEntity(Entity entity);

        /// <summary>
        /// Gets the user associated with the currently
        /// authenticated credentials
        /// </summary>
        /// <returns>The userId Guid.  If there are no valid credentials 
        /// or the proxy is not set up properly, an empty guid is returned.</returns>
        Guid GetUser();

        /// <summary>
        /// Get the available fields
        /// </summary>
        /// <param name="entityName">Logical name of the entity for which all
        /// attributes need to be retrieved.</param>
        /// <returns>Dictionary of the schema names of the updatable fields.</returns>
        Dictionary<string, string> GetFields(string entityName);
        
        /// <summary>
        /// Retrieves attribute metadata that describes a single
        /// attribute of an entity. This request message retrieves
        /// details about the attribute, including the attribute type.
        /// </summary>
        /// <param name="attrRequest">Request message that retrieves attribute metadata that describes a single
        /// attribute of an entity and the attribute type.</param>
        /// <returns>Custom type of RetrieveAttributeResponse</returns>
        RetrieveAttributeResponse Execute(RetrieveAttributeRequest attrRequest);

        /// <summary>
        /// Retrieves all metadata that is associated with an entity.
        /// </summary>
        /// <param name="entityRequest">Request message that retrieves all metadata that is associated with
        /// an entity. The metadata that is returned depends on whether it is requested for the
        /// latest version of the metadata or the published version of the metadata.</param>
        /// <returns>Custom type of RetrieveEntityResponse</returns>
        RetrieveEntityResponse Execute(RetrieveEntityRequest entityRequest);
    }
}
