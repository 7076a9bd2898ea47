/*
 * Registers the repository and service as container singletons, so all consumers share one
 * repository and its client cache, and lists this module under the protected modules. It depends
 * on the marketing connector initialization, and its initialize and uninitialize hooks are empty.
 */
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.MSDynamics.Services;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;

namespace Episerver.Marketing.Connector.MSDynamics
{
    [InitializableModule]
    [ModuleDependency(typeof(MarketingConnectorInitialization))]
    public class Initialize : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IMSDynamicsRepository, MSDynamicsRepository>();
            context.Services.AddSingleton<IMSDynamicsService, MSDynamicsService>();
            context.Services.Configure<EPiServer.Shell.Modules.ProtectedModuleOptions>(options =>
            {
                // The name check keeps a second entry out of the options list if the module is
                // already listed.
                if (!options.Items.Any(x => x.Name.Equals("Episerver.Marketing.Connector.MSDynamics")))
                {
                    var moduleDetails = new EPiServer.Shell.Modules.ModuleDetails { Name = "Episerver.Marketing.Connector.MSDynamics" };
                    options.Items.Add(moduleDetails);
                }
            });

        }

        public void Uninitialize(InitializationEngine context)
        {
        }

        void IInitializableModule.Initialize(InitializationEngine context)
        {
        }
    }

}
