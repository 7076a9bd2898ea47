/*
 * Higher-level contract the controller depends on. It covers authentication by stored instance or
 * by unsaved credentials, reading an entity definition as a string dictionary, and saving or
 * fetching records by entity name.
 */
using Episerver.Marketing.Connector.Framework.Data;
using System;
using System.Collections.Generic;
using Microsoft.Xrm.Sdk;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    public interface IMSDynamicsService
    {
        void Authenticate(Guid instanceId);
        void Authenticate(ConnectorCredentials connectorCredentials);
        Dictionary<string, string> GetEntityDefinition(Guid instanceId, string entityname);
        string SaveEntity(Guid instanceId, string entityname, Dictionary<string, string> fields);
        Entity GetEntity(Guid instanceId, string entitytype, Guid id);
        bool IsAuthenticated(Guid instanceId);
    }
}
