/*
 * Exercises the CRM connector end to end through a Host that joins the framework's and the
 * connector's services into one provider. It covers container registration, the three data sources
 * and their field lists, creating, updating and reading records, and refusal of bad credentials.
 * Records the connector writes are read back with a separate CRM client from Host.Crm, and records
 * placed with that client are read through the connector. xUnit makes a new class instance per
 * test, so each test gets its own Host, provider and CRM organization address and shares no
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.MSDynamics.Services;
using EPiServer.Shell.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Xunit;

namespace Episerver.Marketing.Connector.MSDynamics.Tests
{
    public class ConnectorTests
    {
        /// <summary>
        /// Built per test; each Host.Connector call saves fresh credentials under a new instance
        /// id, so connectors made in one test don't share settings.
        /// </summary>
        private readonly Host _host = new Host();

        /// <summary>
        /// Looks a data source up by name; Single throws if the connector gives none or more than
        /// one with that name.
        /// </summary>
        private ConnectorDataSource Source(MSDynamicsConnector connector, string name)
        {
            return connector.GetDataSources().Single(d => d.Name == name);
        }

        [Fact]
        public void ConfigureContainer_RegistersRepositoryServiceAndProtectedModule()
        {
            Assert.IsType<MSDynamicsRepository>(_host.Services.GetService<IMSDynamicsRepository>());
            Assert.IsType<MSDynamicsService>(_host.Services.GetService<IMSDynamicsService>());
            var modules = _host.Services.GetRequiredService<IOptions<ProtectedModuleOptions>>().Value.Items;
            // Exactly one protected module with the connector's name must be registered; a
            // duplicate registration fails Single too.
            Assert.Single(modules, m => m.Name == "Episerver.Marketing.Connector.MSDynamics");
        }

        [Fact]
        public void GetDataSources_GivesLeadAccountContact()
        {
            var sources = _host.Connector().GetDataSources().ToList();
            // Order and ids matter: lead is 0, account 1 and contact 2, and the other tests pass
            // these ids to GetDataSourceFields.
            Assert.Equal(new[] { "lead", "account", "contact" }, sources.Select(s => s.Name));
            Assert.Equal(new long[] { 0, 1, 2 }, sources.Select(s => s.Id));
        }

        [Fact]
        public void GetDataSourceFields_GivesUpdatableAttributesSorted()
        {
            var fields = _host.Connector().GetDataSourceFields(0).Select(f => f.Name).ToList();
            // Names come back in alphabetical order, e.g. DoNotEMail before EMailAddress1 because
            // D sorts before E.
            Assert.Equal(new[] { "CompanyName", "Description", "DoNotEMail", "EMailAddress1", "EstimatedCloseDate", "EstimatedValue", "FirstName",
                "LastName", "LeadQualityCode", "NumberOfEmployees", "ParentAccountId", "Revenue", "Subject", "Telephone1" }, fields);
        }

        [Fact]
        public void GetDataSourceFields_OfUnknownDataSourceGivesEntityNotFound()
        {
            // Only ids 0 to 2 exist, so 9 must throw rather than give an empty list.
            Assert.Throws<EntityNotFoundException>(() => _host.Connector().GetDataSourceFields(9));
        }

        [Fact] // the originating lead and attributes not valid for update are left out
        public void GetDataSourceFields_LeavesOutOriginatingLeadAndReadOnlyAttributes()
        {
            var fields = _host.Connector().GetDataSourceFields(1).Select(f => f.Name).ToList();
            Assert.Equal(new[] { "EMailAddress1", "Name", "NumberOfEmployees", "PrimaryContactId", "Revenue", "Telephone1" }, fields);
        }

        [Fact]
        public void CreateEntity_SavesTheSubmissionAsNewRecord()
        {
            var connector = _host.Connector();
            var id = connector.CreateEntity(Source(connector, "lead"), new Dictionary<string, string>
            {
                { "FirstName", "Ada" }, { "LastName", "Lovelace" }, { "Revenue", "1200.50" }, { "NumberOfEmployees", "12" }, { "Description", "From the web" }
            });

            // CreateEntity returns the new record's id as a string, which must parse as a Guid for
            // the CRM client to read it back.
            var lead = _host.Crm().Retrieve("lead", Guid.Parse(id), new ColumnSet(true));
            // fullname was never submitted; the CRM is expected to compose it from the first and
            // last names.
            Assert.Equal("Ada Lovelace", lead["fullname"]);
            // The text 1200.50 must arrive as a Money of 1200.50 and the text 12 as an int, so
            // each field is converted to its attribute's type.
            Assert.Equal(1200.50m, lead.GetAttributeValue<Money>("revenue").Value);
            Assert.Equal(12, lead["numberofemployees"]);
            Assert.Equal("From the web", lead["description"]);
        }

        [Fact] // fields named by their logical names only, and a blank optional field
        public void CreateEntity_KeepsFieldsWithoutTypedPropertyAndLeavesBlankFieldsEmpty()
        {
            var connector = _host.Connector();
            var lead = Source(connector, "lead");

            var id = connector.CreateEntity(lead, new Dictionary<string, string> { { "firstname", "Grace" }, { "lastname", "Hopper" } });
            // Lowercase keys that match only the attributes' logical names must still reach the
            // record.
            Assert.Equal("Grace Hopper", _host.Crm().Retrieve("lead", Guid.Parse(id), new ColumnSet(true))["fullname"]);

            id = connector.CreateEntity(lead, new Dictionary<string, string> { { "FirstName", "Ada" }, { "NumberOfEmployees", "" } });
            var record = _host.Crm().Retrieve("lead", Guid.Parse(id), new ColumnSet(true));
            Assert.Equal("Ada", record["firstname"]);
            // An empty string must become neither a value nor a parse error: the attribute stays
            // unset, so reading it as int? gives null.
            Assert.Null(record.GetAttributeValue<int?>("numberofemployees"));
        }

        [Fact] // update setting on
        public void UpdateEntity_UpdatesTheRecordWhenTheSettingIsOn()
        {
            var connector = _host.Connector(updateEntity: true);
            var contact = Source(connector, "contact");
            var id = connector.CreateEntity(contact, new Dictionary<string, string> { { "FirstName", "Ada" }, { "JobTitle", "Analyst" } });

            var updated = connector.UpdateEntity(id, contact, new Dictionary<string, string> { { "JobTitle", "Engineer" } });

            // With updating on, the same id comes back and the record is changed in place.
            Assert.Equal(id, updated);
            var record = _host.Crm().Retrieve("contact", Guid.Parse(id), new ColumnSet(true));
            Assert.Equal("Engineer", record["jobtitle"]);
            // The first name keeps its earlier value, so the update writes only the submitted
            // fields.
            Assert.Equal("Ada", record["firstname"]);
        }

        [Fact] // update setting off
        public void UpdateEntity_CreatesAnotherRecordWhenTheSettingIsOff()
        {
            var connector = _host.Connector(updateEntity: false);
            var contact = Source(connector, "contact");
            var id = connector.CreateEntity(contact, new Dictionary<string, string> { { "FirstName", "Ada" }, { "JobTitle", "Analyst" } });

            var other = connector.UpdateEntity(id, contact, new Dictionary<string, string> { { "FirstName", "Ada" }, { "JobTitle", "Engineer" } });

            // With updating off, UpdateEntity gives another record's id and the first record keeps
            // its old job title.
            Assert.NotEqual(id, other);
            Assert.Equal("Analyst", _host.Crm().Retrieve("contact", Guid.Parse(id), new ColumnSet(true))["jobtitle"]);
        }

        [Fact]
        public void GetEntity_GivesFieldsWithMoneyValuesAndLookupNames()
        {
            var connector = _host.Connector();
            var contactId = connector.CreateEntity(Source(connector, "contact"), new Dictionary<string, string> { { "FirstName", "Grace" }, { "LastName", "Hopper" } });
            var accountId = connector.CreateEntity(Source(connector, "account"), new Dictionary<string, string> { { "Name", "Contoso" }, { "Revenue", "5000" } });
            var crm = _host.Crm();
            var account = new Entity("account", Guid.Parse(accountId));
            account["primarycontactid"] = new EntityReference("contact", Guid.Parse(contactId));
            // The lookup is set directly through a CRM client, then read back through the
            // connector.
            crm.Update(account);

            var profile = connector.GetEntity(Source(connector, "account"), accountId);

            Assert.Equal(accountId, profile.Id);
            Assert.Equal("Contoso", profile.Fields["Name"]);
            // Money comes back as its plain number text, 5000 with no decimals.
            Assert.Equal("5000", profile.Fields["Revenue"]);
            // A lookup field gives the referenced contact's composed name, not its id.
            Assert.Equal("Grace Hopper", profile.Fields["PrimaryContactId"]);
        }

        [Fact] // an option set gives its value
        public void GetEntity_GivesOptionSetValues()
        {
            var connector = _host.Connector();
            var lead = new Entity("lead") { ["firstname"] = "Ada", ["leadqualitycode"] = new OptionSetValue(2) };
            // Created through the CRM client with option value 2, so the connector's own
            // conversion plays no part.
            var id = _host.Crm().Create(lead).ToString();

            var profile = connector.GetEntity(Source(connector, "lead"), id);

            // The option set is reported as the text of its numeric value, not a label.
            Assert.Equal("2", profile.Fields["LeadQualityCode"]);
        }

        [Fact] // a missing record gives an empty profile
        public void GetEntity_OfMissingRecordGivesEmptyProfile()
        {
            var connector = _host.Connector();
            var id = Guid.NewGuid().ToString();

            // A random Guid names no record, and GetEntity must not throw for it.
            var profile = connector.GetEntity(Source(connector, "lead"), id);

            Assert.Equal(id, profile.Id);
            Assert.Empty(profile.Fields);
        }

        [Fact]
        public void Authenticate_RefusesCrmAddressNotOnDynamicsCom()
        {
            var service = _host.Services.GetRequiredService<IMSDynamicsService>();
            var credentials = _host.Credentials(crmAddress: "https://crm.contoso.local");
            // The overload taking a credentials object refuses an unsupported CRM address with
            // this exact message.
            var ex = Assert.Throws<ConfigurationInvalidException>(() => service.Authenticate(credentials));
            Assert.Equal("Unsupported or invalid CRM installation", ex.Message);

            _host.Manager.SaveConnectorCredentials(credentials);
            // Saved first so the overload taking an instance id can find the credentials; it
            // refuses them the same way.
            Assert.Throws<ConfigurationInvalidException>(() => service.Authenticate(credentials.ConnectorInstanceId));
        }

        [Fact]
        public void Authenticate_RefusesUnknownInstance()
        {
            var connector = _host.Connector();
            // No credentials were saved under this new id, so the connector has nothing to
            // authenticate with.
            connector.InstanceId = Guid.NewGuid();

            var ex = Assert.Throws<ConfigurationInvalidException>(() => connector.GetDataSourceFields(0));
            // The failure surfaces from GetDataSourceFields as a configuration error whose message
            // starts with this text.
            Assert.StartsWith("Error authenticating with CRM", ex.Message);
            // A failed attempt must leave that instance unauthenticated.
            Assert.False(_host.Services.GetRequiredService<IMSDynamicsService>().IsAuthenticated(connector.InstanceId));
        }

        [Fact]
        public void AuthenticationService_RefusesUnsupportedAddress()
        {
            // Built directly, outside the container.
            var service = new MSDynamicsAuthenticationService(new MSDynamicsServiceHelper());

            var ex = Assert.Throws<ConfigurationInvalidException>(() => service.Authenticate("editor", "secret", "https://crm.contoso.local", "app"));
            Assert.Equal("Unsupported or invalid CRM installation", ex.Message);
            // A refused address must not leave the service signed in.
            Assert.False(service.IsAuthenticated());
        }
    }
}
