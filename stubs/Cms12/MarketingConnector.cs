// Stand-in for the Episerver Marketing Connector framework: the connector contract, the connector credentials
// store, the base connector form controller and model, and the schema updater base. Called members only.
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Common.Extensions;
using Episerver.Marketing.Connector.Framework.Helpers;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Initialization;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;

namespace Episerver.Marketing.Connector
{
    /// <summary>The fields every connector form posts.</summary>
    public class BaseConnectorModel
    {
        public Guid ConnectorId { get; set; }
        public Guid ConnectorInstanceId { get; set; }
        public string ConnectorName { get; set; }
    }
}

namespace Episerver.Marketing.Connector.Framework
{
    public interface IMarketingConnector
    {
        Guid Id { get; }
        Guid InstanceId { get; set; }
        string Name { get; set; }
        string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> entityFields);
        string CreateEntity(SubmissionTarget submissionTarget, Dictionary<string, string> entityFields);
        IEnumerable<Field> GetDataSourceFields(long id);
        IEnumerable<ConnectorDataSource> GetDataSources();
        EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId);
        string UpdateEntity(string entityId, ConnectorDataSource dataSource, Dictionary<string, string> entityFields);
        string UpdateEntity(string entityId, SubmissionTarget submissionTarget, Dictionary<string, string> entityFields);
    }

    /// <summary>Where the framework's connector settings screen loads the connector's form from.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConnectorDefinitionAttribute : Attribute
    {
        public string FormUrl { get; set; }
    }

    public interface IMarketingConnectorManager
    {
        /// <summary>The stored instances of a connector, by instance id.</summary>
        Dictionary<Guid, ConnectorCredentials> GetActiveConnectorCredentials(Guid connectorId);
        void SaveConnectorCredentials(ConnectorCredentials credentials);
    }

    /// <summary>Registers the framework's services; connectors depend on it.</summary>
    public class MarketingConnectorInitialization : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddLogging();
            context.Services.TryAddSingleton(LocalizationService.Current);
            context.Services.TryAddSingleton<IMarketingConnectorManager, Internal.MarketingConnectorManager>();
            context.Services.TryAddSingleton<ILoggingHelper, Internal.LoggingHelper>();
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }

    /// <summary>Checks the anti-forgery token of posts in release builds; the host's filter, not run here.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ValidateAntiForgeryReleaseTokenAttribute : Attribute
    {
    }

    public abstract class BaseConnectorFormController : Controller
    {
        protected readonly IMarketingConnectorManager _marketingConnectorManager;
        protected readonly LocalizationService _localizationService;

        protected BaseConnectorFormController(IMarketingConnectorManager marketingConnectorManager, LocalizationService localizationService)
        {
            _marketingConnectorManager = marketingConnectorManager;
            _localizationService = localizationService;
        }

        public abstract IActionResult GetConnectorForm(Guid connectorId, Guid instanceId = default(Guid));

        protected ConnectorCredentials GetConnectorCredentials(Guid connectorId, Guid instanceId)
        {
            return _marketingConnectorManager.GetActiveConnectorCredentials(connectorId).TryGetValue(instanceId, out var credentials) ? credentials : null;
        }

        /// <summary>A connector name is taken once among a connector's instances.</summary>
        protected bool IsConnectorNameValid(ConnectorCredentials credentials, ref string errorString)
        {
            var taken = _marketingConnectorManager.GetActiveConnectorCredentials(credentials.ConnectorId).Values
                .Any(c => c.ConnectorInstanceId != credentials.ConnectorInstanceId
                          && string.Equals(c.ConnectorName?.Trim(), credentials.ConnectorName.Trim(), StringComparison.OrdinalIgnoreCase));
            if (taken)
                errorString = $"A connector named '{credentials.ConnectorName.Trim()}' already exists";
            return !taken;
        }
    }
}

namespace Episerver.Marketing.Connector.Framework.Data
{
    public class ConnectorCredentials
    {
        public Guid ConnectorId { get; set; }
        public Guid ConnectorInstanceId { get; set; }
        public string ConnectorName { get; set; }
        public Dictionary<string, object> CredentialFields { get; set; } = new Dictionary<string, object>();

        public string GetStringValue(string key)
        {
            return CredentialFields.ValueOf(key)?.ToString();
        }

        public bool GetBoolValue(string key, bool defaultValue = false)
        {
            return bool.TryParse(GetStringValue(key), out var value) ? value : defaultValue;
        }
    }

    public class SubmissionTarget
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class ConnectorDataSource
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public IList<SubmissionTarget> SubmissionTargets { get; set; }
    }

    public class Field
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class EntityProfile
    {
        public string Id { get; set; }
        public Dictionary<string, string> Fields { get; set; }
    }
}

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    public interface ILoggingHelper
    {
        void Error(string message, Exception exception);
    }
}

namespace Episerver.Marketing.Connector.Framework.Exceptions
{
    // Imported by the connector form controller; none of the host's exceptions in it is called there.
    internal static class NamespaceImported
    {
    }
}

namespace Episerver.Marketing.Connector.Framework.SchemaUpdater
{
    /// <summary>Brings a connector's database schema to its <see cref="Version"/> with the scripts of its embedded zip.</summary>
    public abstract class SchemaUpdaterBase
    {
        private readonly IDatabaseExecutor _databaseHandler;
        private readonly ScriptExecutor _scriptExecutor;

        protected SchemaUpdaterBase(IDatabaseExecutor databaseHandler, ScriptExecutor scriptExecutor)
        {
            _databaseHandler = databaseHandler;
            _scriptExecutor = scriptExecutor;
        }

        protected abstract string UpgradeScriptResource { get; }
        protected abstract string Version { get; }
        protected abstract IMarketingConnector _marketingConnector { get; }

        private string SchemaName => _marketingConnector.Id.ToString();

        public SchemaStatus GetStatus(IEnumerable<ConnectionStringOptions> connectionStringOptions)
        {
            var installed = _databaseHandler.GetSchemaVersion(SchemaName);
            var databaseVersion = installed == null ? new Version(0, 0, 0) : new Version(installed);
            var required = new Version(Version);
            return new SchemaStatus
            {
                ConnectionStringName = connectionStringOptions.FirstOrDefault()?.Name,
                DatabaseSchemaVersion = databaseVersion,
                ApplicationRequiredVersion = required,
                Type = databaseVersion < required ? SchemaStatusType.UpdateRequired : SchemaStatusType.UpToDate
            };
        }

        public void Update(ConnectionStringOptions connectionStringOptions)
        {
            using (var zip = new ZipArchive(GetType().Assembly.GetManifestResourceStream(UpgradeScriptResource)))
            {
                foreach (var script in zip.Entries.OrderBy(e => e.FullName, StringComparer.Ordinal))
                {
                    using (var stream = script.Open())
                        _scriptExecutor.ExecuteScript(connectionStringOptions, stream);
                }
            }
            _databaseHandler.SetSchemaVersion(SchemaName, Version);
        }
    }
}

namespace Episerver.Marketing.Connector.Internal
{
    /// <summary>The connector credentials store, over the Dynamic Data Store.</summary>
    public class MarketingConnectorManager : IMarketingConnectorManager
    {
        private readonly DynamicDataStore<ConnectorCredentials> _store = new DynamicDataStore<ConnectorCredentials>(c => new ConnectorCredentials
        {
            ConnectorId = c.ConnectorId,
            ConnectorInstanceId = c.ConnectorInstanceId,
            ConnectorName = c.ConnectorName,
            CredentialFields = new Dictionary<string, object>(c.CredentialFields)
        });

        public Dictionary<Guid, ConnectorCredentials> GetActiveConnectorCredentials(Guid connectorId)
        {
            return _store.Items().Where(c => c.ConnectorId == connectorId).ToDictionary(c => c.ConnectorInstanceId);
        }

        public void SaveConnectorCredentials(ConnectorCredentials credentials)
        {
            _store.Save(credentials.ConnectorInstanceId, credentials);
        }
    }

    public class LoggingHelper : ILoggingHelper
    {
        private readonly ILogger<LoggingHelper> _logger;

        public LoggingHelper(ILogger<LoggingHelper> logger)
        {
            _logger = logger;
        }

        public void Error(string message, Exception exception)
        {
            _logger.LogError(exception, message);
        }
    }
}
