/*
 * Contract for the lower-level CRM access layer. Every call is keyed by a connector instance id,
 * except the Authenticate and IsAuthenticated overloads that take a ConnectorCredentials object.
 */
using Episerver.Marketing.Connector.Framework.Data;
using System;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    public interface IMSDynamicsRepository
    {
        /// <summary>
        /// Per-instance flag; the controller saves a matching UpdateEntity credential field.
        /// </summary>
        bool ShouldUpdateEntity(Guid instanceId);
        void Authenticate(Guid instanceId);
        bool IsAuthenticated(Guid instanceId);
        void Authenticate(ConnectorCredentials credentials);
        bool IsAuthenticated(ConnectorCredentials credentials);
        Entity GetEntity(Guid instanceId, string entityType, Guid id);
        Guid CreateEntity(Guid instanceId, Entity entity);
        Guid UpdateEntity(Guid instanceId, Entity entity);
        RetrieveEntityResponse Execute(Guid instanceId, RetrieveEntityRequest entityRequest);
        Guid GetUser(Guid instanceId);
    }
}
