/*
 * Starts the provider for a test as the MAI framework would: it clears saved settings, builds a
 * new container from the provider's assembly, runs Init and makes the provider the active one,
 * then sets a plain request. Tests then save settings with WithSettings, reach the CRM through Crm
 * and replace the request with Request. Parallel runs are off because the settings store, the
 * service locator and HttpContext.Current are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;
using EPiServer.ServiceLocation;
using Microsoft.PowerPlatform.Dataverse.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Tests
{
    /// <summary>The provider as the MAI framework starts it: the CMS's container, Init, the active provider.</summary>
    internal class Mai
    {
        public Mai()
        {
            // The store is one per type for the whole process, so settings saved by an earlier
            // test would otherwise make the provider ready.
            var store = DynamicDataStoreFactory.Instance.GetStore(typeof(MSDynamicsSettings));
            foreach (var stored in store.LoadAll<MSDynamicsSettings>())
                store.Delete(stored.Id);

            var context = ServiceLocator.Initialize(typeof(MSDynamicsProvider).Assembly);
            Provider = ServiceLocator.Current.GetInstance<IProvider>();
            Provider.Init(context);
            WorkingContext.Current.ActiveProvider = Provider;
            Request("http://localhost/");
        }

        public IProvider Provider { get; }

        /// <summary>An on-premises CRM of its own, so that tests don't share records.</summary>
        public string CrmAddress { get; } = $"http://crm{Guid.NewGuid():N}.contoso.local";

        /// <summary>
        /// A null address falls back to this instance's own CRM; tests pass other values to reach
        /// the validation errors.
        /// </summary>
        public MSDynamicsSettings Settings(string crmAddress = null, string domain = "CONTOSO")
        {
            return new MSDynamicsSettings
            {
                UserName = "crmadmin",
                Password = "secret",
                Domain = domain,
                Organization = "Sales",
                CrmAddress = crmAddress ?? CrmAddress
            };
        }

        public Mai WithSettings()
        {
            Provider.SaveSettings(Settings());
            return this;
        }

        /// <summary>Another client of the same CRM organization.</summary>
        public ServiceClient Crm()
        {
            // Connects as another user to the same organization that Settings names, so tests can
            // create and read records apart from the provider.
            return new ServiceClient($"AuthType=AD;Url={CrmAddress}/Sales;Domain=CONTOSO;Username=reader;Password=secret");
        }

        public static HttpContext Request(string url, params HttpCookie[] cookies)
        {
            // Gives the app domain an application virtual path of "/" before the request and
            // context are built.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new HttpRequest("", url, ""), new HttpResponse(new StringWriter()));
            foreach (var cookie in cookies)
                HttpContext.Current.Request.Cookies.Add(cookie);
            return HttpContext.Current;
        }
    }
}
