/*
 * Tests the provider's list and profile services as resolved from the service locator. Each test
 * starts from a fresh Mai, so settings stay unset until WithSettings saves them. List ids follow
 * the order of the database lists: lead 0, account 1 and contact 2. The same id ends the tracking
 * cookie name, so _msdmai_trk_0 tracks a lead. Profile tests write records through a second CRM
 * client, then put a cookie with the record id on the current request for the profile service to
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Framework;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using Microsoft.Xrm.Sdk;
using Xunit;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Tests
{
    public class ListAndProfileTests
    {
        private readonly Mai _mai = new Mai();

        private IListService Lists => ServiceLocator.Current.GetInstance<IProviderServices>().ListService;

        [Fact]
        public void ListService_GivesContactListsOnlyWhenReady_AndDatabaseLists()
        {
            // With no settings saved, contact lists are empty, while the database lists are given
            // anyway.
            Assert.Empty(Lists.GetContactLists());
            Assert.Equal(new[] { "lead", "account", "contact" }, Lists.GetDatabaseLists().Select(l => l.Name));

            _mai.WithSettings();

            Assert.Equal(new[] { 0, 1, 2 }, Lists.GetContactLists().Select(l => l.Id));
        }

        [Fact]
        public void ListService_GivesColumnsAndColumnRecordsFromTheEntityDefinition()
        {
            _mai.WithSettings();

            var columns = Lists.GetListColumns(1).ToList();
            var records = Lists.GetListColumnRecords(1).ToList();

            Assert.Contains("Account Name", columns);
            Assert.Contains("Annual Revenue", columns);
            Assert.Contains(new KeyValuePair<string, string>("Primary Contact", "primarycontactid"), records);
            // Records pair each display name with the attribute's logical name, in the same order
            // as the columns, so their keys equal the column list.
            Assert.Equal(columns, records.Select(r => r.Key));
        }

        [Fact]
        public void GetCurrentProfile_GivesTheTrackedRecordsFields_ThenFromTheCache()
        {
            _mai.WithSettings();
            var crm = _mai.Crm();
            var account = new Entity("account") { ["name"] = "Contoso" };
            var accountId = crm.Create(account);
            var lead = new Entity("lead")
            {
                ["lastname"] = "Hopper",
                ["revenue"] = new Money(2500m),
                ["leadqualitycode"] = new OptionSetValue(2),
                ["parentaccountid"] = new EntityReference("account", accountId)
            };
            var leadId = crm.Create(lead);
            Mai.Request("http://localhost/", new HttpCookie("_msdmai_trk_0", leadId.ToString()));
            var profiles = ServiceLocator.Current.GetInstance<IProviderServices>().ProfileService;

            var columns = profiles.GetCurrentProfile(0).Columns;

            Assert.Equal("Hopper", columns["lastname"]);
            // An option set comes back as its label and not as its number 2, a lookup as the
            // referenced record's name, and money as the text of its decimal value.
            Assert.Equal("Warm", columns["leadqualitycode"]);
            Assert.Equal(2500m.ToString(), columns["revenue"]);
            Assert.Equal("Contoso", columns["parentaccountid"]);

            crm.Update(new Entity("lead", leadId) { ["lastname"] = "Hopper-Murray" });
            // The changed name is not seen, because the second read comes from the cache that the
            // first read filled.
            Assert.Equal("Hopper", ServiceLocator.Current.GetInstance<IProviderServices>().ProfileService.GetCurrentProfile(0).Columns["lastname"]);
        }

        [Fact] // a manager made before the settings are saved
        public void GetEntity_OnceTheSettingsAreSaved()
        {
            // GetEntity must read the settings when it is called, not when the manager was built,
            // for this lookup to succeed.
            var manager = new MSDynamicsManager();
            _mai.WithSettings();
            var leadId = _mai.Crm().Create(new Entity("lead") { ["lastname"] = "Hopper" });

            var entity = manager.GetEntity(new Dictionary<string, object> { { "id", leadId }, { "listId", 0 } });

            Assert.Contains(new KeyValuePair<string, string>("lastname", "Hopper"), entity);
        }

        [Fact] // an entry expires at its time, however often it is read
        public void Cache_ExpiresEntriesAtTheirTime()
        {
            var cache = ServiceLocator.Current.GetInstance<ICacheHelper>();
            var key = Guid.NewGuid().ToString();
            cache.Insert(key, "value", 0.05);

            string value = null;
            // There are four reads a second apart; if each read extended the entry's life, as
            // sliding expiry does, the last read would still find it.
            for (var second = 0; second < 4; second++)
            {
                Thread.Sleep(1000);
                value = cache.Get<string>(key);
            }

            Assert.Null(value);
        }

        [Fact] // no tracking cookie, no profile
        public void GetCurrentProfile_WithoutTrackingCookieGivesNone()
        {
            _mai.WithSettings();

            Assert.Null(ServiceLocator.Current.GetInstance<IProviderServices>().ProfileService.GetCurrentProfile(0));
        }
    }
}
