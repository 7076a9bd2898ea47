using System;
using System.Collections.Generic;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.PowerPlatform.Dataverse.Client;

namespace Episerver.Marketing.Connector.MSDynamics.Tests
{
    /// <summary>The services as the CMS joins them: the framework's module, then the connector's.</summary>
    internal class Host
    {
        public Host()
        {
            var services = new ServiceCollection();
            var context = new ServiceConfigurationContext(services);
            // Both modules write to the same collection, and the provider is built only after
            // both, so each module's registrations can be resolved.
            new MarketingConnectorInitialization().ConfigureContainer(context);
            new Initialize().ConfigureContainer(context);
            Services = services.BuildServiceProvider();
        }

        public IServiceProvider Services { get; }

        public IMarketingConnectorManager Manager => Services.GetRequiredService<IMarketingConnectorManager>();

        /// <summary>A CRM organization of its own, so that tests don't share records.</summary>
        public string CrmAddress { get; } = $"https://org{Guid.NewGuid():N}.crm4.dynamics.com";

        /// <summary>
        /// Each call makes a new instance id and a random six-character name. Leaving crmAddress
        /// null points it at this host's organization. The keys must match the field names the
        /// repository reads.
        /// </summary>
        public ConnectorCredentials Credentials(bool updateEntity = false, string crmAddress = null)
        {
            return new ConnectorCredentials
            {
                ConnectorId = Constants.MSDynamicsConnectorId,
                ConnectorInstanceId = Guid.NewGuid(),
                ConnectorName = "CRM " + Guid.NewGuid().ToString("N").Substring(0, 6),
                CredentialFields = new Dictionary<string, object>
                {
                    { "UserName", "editor@contoso.onmicrosoft.com" },
                    { "Password", "secret" },
                    { "ApplicationId", "51f81489-12ee-4a9e-aaae-a2591f45987d" },
                    { "CrmAddress", crmAddress ?? CrmAddress },
                    { "UpdateEntity", updateEntity },
                    { "RedirectUrl", "https://localhost/signin" }
                }
            };
        }

        /// <summary>Saves an instance and creates the connector for it, as the framework does.</summary>
        public MSDynamicsConnector Connector(bool updateEntity = false)
        {
            var credentials = Credentials(updateEntity);
            // Saved before the connector is made, because the connector finds its credentials
            // through the manager by InstanceId.
            Manager.SaveConnectorCredentials(credentials);
            var connector = ActivatorUtilities.CreateInstance<MSDynamicsConnector>(Services);
            connector.InstanceId = credentials.ConnectorInstanceId;
            return connector;
        }

        /// <summary>Another client of the same CRM organization, or of the one at the address given.</summary>
        public ServiceClient Crm(string crmAddress = null)
        {
            // A client separate from the repository's cached one, so reads show what the CRM
            // actually stored.
            return new ServiceClient($"AuthType=OAuth;Url={crmAddress ?? CrmAddress};Username=admin@contoso.onmicrosoft.com;Password=secret");
        }
    }
}
