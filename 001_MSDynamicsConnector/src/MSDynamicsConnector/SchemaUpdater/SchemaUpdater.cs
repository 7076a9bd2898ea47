/*
 * Registers a database schema updater for this connector with the service container. All upgrade
 * logic lives in SchemaUpdaterBase; this class only supplies the embedded upgrade script resource,
 * the target schema version and a connector instance. The explicit interface methods pass
 * GetStatus and Update straight to the base implementation, so the platform's schema-update
 * mechanism reaches the shared logic through this registration.
 */
using Microsoft.Extensions.DependencyInjection;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.ServiceLocation;
using Episerver.Marketing.Connector.MSDynamics;
using Episerver.Marketing.Connector.Framework.SchemaUpdater;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Helpers;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.MSDynamics.SchemaUpdater
{
    [ExcludeFromCodeCoverage]
    [ServiceConfiguration(typeof(EPiServer.Data.SchemaUpdates.ISchemaUpdater))]
    public class SchemaUpdater : SchemaUpdaterBase, EPiServer.Data.SchemaUpdates.ISchemaUpdater
    {
        protected override string UpgradeScriptResource => "Episerver.Marketing.Connector.MSDynamics.SchemaUpdater.UpgradeScript.zip";
        protected override string Version => "4.1.0";
        /// <summary>
        /// Each read builds a new connector through ActivatorUtilities, resolving its constructor
        /// dependencies from the current service locator.
        /// </summary>
        protected override IMarketingConnector _marketingConnector => ActivatorUtilities.CreateInstance<MSDynamicsConnector>(ServiceLocator.Current);
        public SchemaUpdater(
            IDatabaseExecutor databaseHandler,
            EPiServer.Data.SchemaUpdates.ScriptExecutor scriptExecutor) : base(databaseHandler, scriptExecutor)
        {
        }

        EPiServer.Data.SchemaUpdates.SchemaStatus EPiServer.Data.SchemaUpdates.ISchemaUpdater.GetStatus(System.Collections.Generic.IEnumerable<EPiServer.Data.ConnectionStringOptions> connectionStringOptions)
        {
            return base.GetStatus(connectionStringOptions);
        }

        void EPiServer.Data.SchemaUpdates.ISchemaUpdater.Update(EPiServer.Data.ConnectionStringOptions connectionStringOptions)
        {
            base.Update(connectionStringOptions);
        }

    }
}
