/*
 * Tests the provider as a whole: service registration and readiness, how settings are stored and
 * validated, how XForm posts and SaveObject become CRM records, and the tracking cookie and
 * dashboard URL. Each test gets a fresh Mai, and most save settings first, since the provider is
 * not ready until then. Records are checked through the separate CRM client, using the id the
 * provider writes into the response's tracking cookie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Services;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using EPiServer.XForms;
using EPiServer.XForms.Util;
using Microsoft.Xrm.Sdk.Query;
using Xunit;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Tests
{
    public class ProviderTests
    {
        private readonly Mai _mai = new Mai();

        [Fact]
        public void Init_RegistersTheProvidersServices_AndIsReadyOnceSet()
        {
            var services = ServiceLocator.Current.GetInstance<IProviderServices>();
            Assert.IsType<MSDynamicsProviderService>(services);
            Assert.IsType<ListService>(services.ListService);
            Assert.IsType<ProfileService>(services.ProfileService);
            Assert.Equal("MSDynamics", _mai.Provider.Name);
            Assert.False(_mai.Provider.IsReady());

            _mai.WithSettings();

            Assert.True(_mai.Provider.IsReady());
        }

        [Fact]
        public void SaveSettings_ProtectsAndStores_SettingsUnprotects()
        {
            _mai.WithSettings();

            // The stored copy keeps the password and the CRM address protected, while
            // Provider.Settings gives them back unprotected.
            var stored = DynamicDataStoreFactory.Instance.GetStore(typeof(MSDynamicsSettings)).LoadAll<MSDynamicsSettings>().Single();
            Assert.True(SecurityHelper.IsEncrypted(stored.Password));
            Assert.True(SecurityHelper.IsEncrypted(stored.CrmAddress));
            Assert.DoesNotContain("secret", stored.Password);
            var settings = Assert.IsType<MSDynamicsSettings>(_mai.Provider.Settings);
            Assert.Equal("crmadmin", settings.UserName);
            Assert.Equal("secret", settings.Password);
            Assert.Equal(_mai.CrmAddress, settings.CrmAddress);
            Assert.Equal("CONTOSO", settings.Domain);
            Assert.Equal("Sales", settings.Organization);
        }

        [Theory] // ValidateCredentials refuses a missing field and an address that is not http
        [InlineData(null, "", " Domain is required. ")]
        [InlineData("crm.contoso.local", "CONTOSO", " CrmAddress is not a valid URL.")]
        public void SaveSettings_RefusesInvalidSettings(string crmAddress, string domain, string message)
        {
            // The first case falls back to the instance's address but has an empty domain; the
            // second has an address with no http scheme. Both expected messages keep their spaces.
            var ex = Assert.ThrowsAny<Exception>(() => _mai.Provider.SaveSettings(_mai.Settings(crmAddress, domain)));

            Assert.Equal(message, ex.Message);
            // A refused save leaves no settings behind.
            Assert.Null(_mai.Provider.Settings);
        }

        /// <summary>
        /// Saves a form in the named folder, tied to this provider by its marketing automation
        /// data, and wraps the given field elements in root and instance elements.
        /// </summary>
        private XFormData Post(string folder, string fields)
        {
            var form = new XForm { Folder = new XFormFolder { Name = folder }, MarketingAutomationData = "MSDynamics/" + folder };
            form.Save();
            var xml = new XmlDocument();
            xml.LoadXml($"<root><instance>{fields}</instance></root>");
            return new XFormData { FormId = form.Id, Data = xml };
        }

        [Fact]
        public void ProcessXFormData_SendsTheFieldsAsTheFoldersObjectType_AndSetsTheTrackingCookie()
        {
            _mai.WithSettings();
            // The folder name gives the object type, so this post creates a contact, list id 2,
            // and the cookie _msdmai_trk_2 carries its id.
            var data = Post("[MSDynamics] contact", "<First_Name>Ada</First_Name><Last_Name>Lovelace</Last_Name><Email_Address>ada@example.com</Email_Address>");

            _mai.Provider.ProcessXFormData(this, new XFormDataEventArgs(data));

            var cookie = HttpContext.Current.Response.Cookies["_msdmai_trk_2"];
            var contact = _mai.Crm().Retrieve("contact", Guid.Parse(cookie.Value), new ColumnSet(true));
            // fullname is the two posted names joined by a space.
            Assert.Equal("Ada Lovelace", contact["fullname"]);
            Assert.Equal("ada@example.com", contact["emailaddress1"]);
        }

        [Fact] // a form whose folder names no object type goes to lead
        public void ProcessXFormData_OfFormInOtherFolder_CreatesLead()
        {
            _mai.WithSettings();

            _mai.Provider.ProcessXFormData(this, new XFormDataEventArgs(Post("Newsletter", "<Last_Name>Hopper</Last_Name>")));

            var id = Guid.Parse(HttpContext.Current.Response.Cookies["_msdmai_trk_0"].Value);
            Assert.Equal("Hopper", _mai.Crm().Retrieve("lead", id, new ColumnSet(true))["lastname"]);
        }

        [Fact] // an invalid e-mail is refused
        public void ProcessXFormData_RefusesInvalidEmail()
        {
            _mai.WithSettings();
            var data = Post("[MSDynamics] lead", "<Last_Name>Hopper</Last_Name><Email_Address>not-an-address</Email_Address>");

            Assert.Throws<ArgumentException>(() => _mai.Provider.ProcessXFormData(this, new XFormDataEventArgs(data)));
            // The refused post writes no tracking cookie for the lead list.
            Assert.DoesNotContain("_msdmai_trk_0", HttpContext.Current.Response.Cookies.AllKeys);
        }

        [Fact]
        public void SaveObject_CreatesTheObjectType_UpsertTrackingCookieSetsItsCookie()
        {
            _mai.WithSettings();

            // List "1" is account; keys may be a display name, mapped here to name, or a logical
            // name used as it stands.
            var id = (Guid)_mai.Provider.SaveObject(new Dictionary<string, string> { { "Account Name", "Contoso" }, { "telephone1", "555-0100" } }, "1");
            _mai.Provider.UpsertTrackingCookie(id.ToString(), "1");

            var account = _mai.Crm().Retrieve("account", id, new ColumnSet(true));
            Assert.Equal("Contoso", account["name"]);
            Assert.Equal("555-0100", account["telephone1"]);
            Assert.Equal(id.ToString(), HttpContext.Current.Response.Cookies["_msdmai_trk_1"].Value);

            // a visitor who holds the cookie keeps it for a year
            Mai.Request("http://localhost/", new HttpCookie("_msdmai_trk_1", Guid.NewGuid().ToString()));
            // The request now holds a cookie for the list with a different id.
            _mai.Provider.UpsertTrackingCookie(id.ToString(), "1");
            // An expiry more than 300 days ahead shows the cookie is renewed for about a year
            // rather than left as it was.
            Assert.True(HttpContext.Current.Response.Cookies["_msdmai_trk_1"].Expires > DateTime.Now.AddDays(300));
        }

        [Fact]
        public void GetDashboardUrl_GivesTheCrmAddress_OrTheSettingsPage()
        {
            Mai.Request("http://localhost:8080/page");
            // Without settings, the URL points to the site's settings page, built from the
            // request's scheme, host and port.
            Assert.Equal("http://localhost:8080/MarketingAutomationIntegration/Settings.aspx", _mai.Provider.GetDashboardUrl());

            _mai.WithSettings();

            Assert.Equal(_mai.CrmAddress, _mai.Provider.GetDashboardUrl());
        }
    }
}
