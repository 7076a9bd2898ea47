/*
 * Caches one Dynamics organization client per connector instance id and runs the raw retrieve,
 * create, update, metadata, WhoAmI and version calls through it. Clients are created as a side
 * effect of reading configuration: GetConfigurationFromCredential builds the settings and calls
 * AddServiceClient, which keeps any existing client. New credentials therefore take effect only
 * after RemoveServiceClient, which the credential-based Authenticate and IsAuthenticated call
 * first. Data calls throw ConfigurationInvalidException until a client is cached for the instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.PowerPlatform.Dataverse.Client;
using Microsoft.PowerPlatform.Dataverse.Client.Auth;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Crm.Sdk.Messages;
using Episerver.Marketing.Connector.MSDynamics.Services.DataClasses;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Common.Extensions;
using System.Diagnostics.CodeAnalysis;
using Episerver.Marketing.Connector.Framework.Helpers;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    public class MSDynamicsRepository : IMSDynamicsRepository
    {
        #region Members
        private readonly IMarketingConnectorManager _marketingConnectorManager;
        private readonly ILoggingHelper _loggingHelper;

        /// <summary>
        /// Keys of the stored credential fields; if reading any of the five connection keys fails,
        /// GetConfigurationFromCredential logs it and returns null.
        /// </summary>
        internal const string Username = "UserName";
        internal const string Password = "Password";
        internal const string ApplicationId = "ApplicationId";
        internal const string CrmAddress = "CrmAddress";
        internal const string RedirectUrl = "RedirectUrl";
        internal const string UpdateEntityField = "UpdateEntity";
        /// <summary>
        /// Not cached: every access asks the connector manager again, so ShouldUpdateEntity and
        /// GetConfiguration each fetch fresh credentials.
        /// </summary>
        public Dictionary<Guid, ConnectorCredentials> Credentials => 
            _marketingConnectorManager.GetActiveConnectorCredentials(Constants.MSDynamicsConnectorId);

        /// <summary>
        /// Shared by all callers of the singleton repository; filled by AddServiceClient and
        /// emptied per instance by RemoveServiceClient.
        /// </summary>
        internal Dictionary<Guid, IOrganizationService> ServiceClients { get; } = new Dictionary<Guid, IOrganizationService>();

        #endregion

        #region Constructors
        public MSDynamicsRepository(IMarketingConnectorManager marketingConnectorManager, ILoggingHelper loggingHelper)
        {
            _marketingConnectorManager = marketingConnectorManager;
            _loggingHelper = loggingHelper;
        }


        #endregion
        #region Methods

        /// <summary>
        /// An instance with no active credentials throws KeyNotFoundException from the dictionary
        /// lookup; otherwise false is passed as the default for a missing flag.
        /// </summary>
        public bool ShouldUpdateEntity(Guid instanceId)
        {
            return Credentials[instanceId].GetBoolValue(UpdateEntityField, false);
        }

        #endregion

        public bool IsAuthenticated(Guid instanceId)
        {
            return ServiceClients.TryGetValue(instanceId, out var client) && client != null;
        }

        /// <summary>
        /// Full credential test: drops the cached client, rebuilds it, checks the host, then runs
        /// WhoAmI. Any exception yields false, and a Guid.Empty user id also counts as failure. The
        /// client built here stays cached.
        /// </summary>
        public bool IsAuthenticated(ConnectorCredentials credentials)
        {
            try
            {
                RemoveServiceClient(credentials.ConnectorInstanceId);
                var config = GetConfigurationFromCredential(credentials);
                if (config == null)
                    throw new ConfigurationInvalidException($"Error authenticating with CRM instacne - {credentials.ConnectorInstanceId}");

                // Compared without case after GetDynamicsConfiguration has trimmed trailing
                // slashes, so a value like "Org.Dynamics.com/" passes.
                if (!config.ServerAddress.EndsWith(".dynamics.com", StringComparison.InvariantCultureIgnoreCase))
                    throw new ConfigurationInvalidException($"Unsupported or invalid CRM installation");

                AddServiceClient(credentials.ConnectorInstanceId, config);
                return GetUser(credentials.ConnectorInstanceId) != default(Guid);
            }
            catch
            {
                return false;
            }
        }

        public Entity GetEntity(Guid instanceId, string entityType, Guid id)
        {
            var client = GetClient(instanceId);
            // Requests all columns; the service maps a not-found error to an empty entity.
            return client.Retrieve(entityType, id, new ColumnSet { AllColumns = true });
        }

        public Guid CreateEntity(Guid instanceId, Entity entity)
        {
            var client = GetClient(instanceId);
            return client.Create(entity);
        }

        /// <summary>
        /// The SDK Update returns nothing, so the passed entity's Id is returned to match Create's
        /// return shape.
        /// </summary>
        public Guid UpdateEntity(Guid instanceId, Entity entity)
        {
            var client = GetClient(instanceId);
            client.Update(entity);
            return entity.Id;
        }

        public RetrieveEntityResponse Execute(Guid instanceId, RetrieveEntityRequest entityRequest)
        {
            var client = GetClient(instanceId);

            return (RetrieveEntityResponse)client.Execute(entityRequest);
        }

        /// <summary>
        /// Caches a client if none exists and validates the settings; an existing client is reused
        /// without being compared to the current credentials. Throws ConfigurationInvalidException
        /// when the instance has no active credentials, a field cannot be read, the client cannot
        /// be built, or the host is not under .dynamics.com.
        /// </summary>
        public void Authenticate(Guid instanceId)
        {
            var config = GetConfiguration(instanceId);
            if (config == null)
                throw new ConfigurationInvalidException($"Error authenticating with CRM instacne - {instanceId}");

            if (!config.ServerAddress.EndsWith(".dynamics.com", StringComparison.InvariantCultureIgnoreCase))
                throw new ConfigurationInvalidException($"Unsupported or invalid CRM installation");
        }

        /// <summary>
        /// Checks the raw CrmAddress before anything is cached and without
        /// GetDynamicsConfiguration's trimming, so a trailing slash, e.g. "org.dynamics.com/", is
        /// rejected here. It then replaces any cached client with one built from these credentials.
        /// </summary>
        public void Authenticate(ConnectorCredentials credentials)
        {
            if (credentials == null)
                throw new NullReferenceException(nameof(credentials));

            if (!credentials.CredentialFields[CrmAddress].ToString().EndsWith(".dynamics.com", StringComparison.InvariantCultureIgnoreCase))
                throw new ConfigurationInvalidException($"Unsupported or invalid CRM installation");

            RemoveServiceClient(credentials.ConnectorInstanceId);
            if (GetConfigurationFromCredential(credentials) == null)
                throw new ConfigurationInvalidException($"Error authenticating with CRM instacne - {credentials.ConnectorInstanceId}");
        }

        /// <summary>
        /// Requires a cached client; returns the id of the user the client signs in as.
        /// </summary>
        public Guid GetUser(Guid instanceId)
        {
            if (!ServiceClients.ContainsKey(instanceId))
                throw new ConfigurationInvalidException($"Error setting organization proxy for instance {instanceId}");
            WhoAmIRequest systemUserRequest = new WhoAmIRequest();
            var response = ServiceClients[instanceId].Execute(systemUserRequest) as WhoAmIResponse;
            return response.UserId;
        }

        public string GetVersion(Guid instanceId)
        {
            if (!ServiceClients.ContainsKey(instanceId))
                throw new ConfigurationInvalidException($"Error setting organization proxy for instance {instanceId}");
            return ((RetrieveVersionResponse)ServiceClients[instanceId].Execute(new RetrieveVersionRequest())).Version;
        }

        #region Privates
        /// <summary>
        /// A blank address becomes "crm.dynamics.com"; otherwise it is lowercased with trailing
        /// spaces, then slashes, removed, e.g. "Org.Dynamics.COM/ " becomes "org.dynamics.com".
        /// Leading spaces stay.
        /// </summary>
        private DynamicsConfiguration GetDynamicsConfiguration(string crmAddress, string applicationId, string username, string password, string redirectUrl)
        {
            if (string.IsNullOrWhiteSpace(crmAddress))
                crmAddress = "crm.dynamics.com";

            var retConfig = new DynamicsConfiguration
            {
                ServerAddress = crmAddress.ToLower().TrimEnd(' ').TrimEnd('/'),
                ApplicationId = applicationId,
                Username = username,
                Password = password,
                RedirectUrl = redirectUrl
            };

            return retConfig;
        }

        private DynamicsConfiguration GetConfiguration(Guid instanceId)
        {
            if (!Credentials.ContainsKey(instanceId))
                return null;

            return GetConfigurationFromCredential(Credentials[instanceId]);
        }

        /// <summary>
        /// Also caches a client for the credential's instance as a side effect. Any failure, such
        /// as a missing field or a client that cannot be built, is logged and returned as null,
        /// which callers turn into ConfigurationInvalidException.
        /// </summary>
        private DynamicsConfiguration GetConfigurationFromCredential(ConnectorCredentials credential)
        {
            try
            {
                var username = credential.CredentialFields[Username].ToString();
                var password = credential.CredentialFields[Password].ToString();
                var crmAddress = credential.CredentialFields[CrmAddress].ToString();
                var applicationId = credential.CredentialFields[ApplicationId].ToString();
                var redirectUrl = credential.CredentialFields[RedirectUrl].ToString();

                var config = GetDynamicsConfiguration(crmAddress, applicationId, username, password, redirectUrl);
                AddServiceClient(credential.ConnectorInstanceId, config);
                return config;
            }
            catch (Exception ex)
            {
                _loggingHelper.Error(ex.Message, ex);
                return null;
            }
        }

        private IOrganizationService GetClient(Guid instanceId)
        {
            if (!ServiceClients.ContainsKey(instanceId))
                throw new ConfigurationInvalidException($"Error setting organization proxy for instance {instanceId}");
            
            return ServiceClients[instanceId];
        }

        private void RemoveServiceClient(Guid instanceId)
        {
            if (ServiceClients.Remove(instanceId, out var previous))
                (previous as IDisposable)?.Dispose();
        }

        private void AddServiceClient(Guid instanceId, DynamicsConfiguration config)
        {
            try
            {
                // An existing client wins, so changed credentials need RemoveServiceClient first.
                if (ServiceClients.ContainsKey(instanceId)) return;

                // Username and password sign-in with the application id and redirect URI. An
                // invalid address or redirect URI makes the Uri constructor throw, which is
                // rewrapped below as ConfigurationInvalidException.
                var svcClient = new ServiceClient(
                    config.Username,
                    ServiceClient.MakeSecureString(config.Password),
                    new Uri(config.ServerAddress),
                    true,
                    config.ApplicationId,
                    new Uri(config.RedirectUrl),
                    PromptBehavior.SelectAccount,
                    false);

                ServiceClients.Add(instanceId, svcClient);
            }
            catch (Exception ex)
            {
                throw new ConfigurationInvalidException("Error setting organization proxy", ex);
            }
        }
        #endregion

        
    }
}
