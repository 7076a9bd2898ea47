/*
 * Drives the connector's settings form through its controller, and checks the schema updater
 * against an in-memory database. Each test uses its own Host, so saved credentials start empty;
 * form tests save through the controller and read back through the framework's connector manager.
 * One test then builds a connector on the saved instance to prove the edited address is the one
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Episerver.Marketing.Connector.MSDynamics.Internal;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Xrm.Sdk.Query;
using Xunit;

namespace Episerver.Marketing.Connector.MSDynamics.Tests
{
    public class FormTests
    {
        private readonly Host _host = new Host();

        private MSDynamicsConnectorController Controller()
        {
            // Made from the host's provider, so the controller gets the same manager the tests
            // read from.
            return ActivatorUtilities.CreateInstance<MSDynamicsConnectorController>(_host.Services);
        }

        /// <summary>
        /// Each call makes a new instance id, so a model from here creates a new instance unless
        /// the test reuses that model.
        /// </summary>
        private MSDynamicsModel Model(string crmAddress, string password = "secret")
        {
            return new MSDynamicsModel
            {
                ConnectorId = Constants.MSDynamicsConnectorId,
                ConnectorInstanceId = Guid.NewGuid(),
                ConnectorName = "Sales",
                Username = "editor@contoso.onmicrosoft.com",
                Password = password,
                ApplicationId = "51f81489-12ee-4a9e-aaae-a2591f45987d",
                CrmAddress = crmAddress,
                RedirectUrl = "https://localhost/signin",
                UpdateEntity = true
            };
        }

        [Fact]
        public void GetConnectorForm_HoldsTheStoredInstancesValues()
        {
            var credentials = _host.Credentials(updateEntity: true);
            _host.Manager.SaveConnectorCredentials(credentials);

            var view = Assert.IsType<ViewResult>(Controller().GetConnectorForm(Constants.MSDynamicsConnectorId, credentials.ConnectorInstanceId));

            var model = Assert.IsType<MSDynamicsModel>(view.Model);
            Assert.Equal(credentials.ConnectorInstanceId, model.ConnectorInstanceId);
            Assert.Equal(credentials.ConnectorName, model.ConnectorName);
            Assert.Equal("editor@contoso.onmicrosoft.com", model.Username);
            // The stored password is put back into the form model as it was saved.
            Assert.Equal("secret", model.Password);
            Assert.Equal(_host.CrmAddress, model.CrmAddress);
            Assert.True(model.UpdateEntity);
        }

        [Fact]
        public void CreateOrUpdate_SavesGoodCredentials()
        {
            // The trailing slash is deliberate: the saved address, checked below, must equal the
            // host's address without it.
            var model = Model(_host.CrmAddress + "/");

            Assert.IsType<OkResult>(Controller().CreateOrUpdate(model));

            // Credentials are keyed by instance id; the indexer throws if nothing was saved.
            var saved = _host.Manager.GetActiveConnectorCredentials(Constants.MSDynamicsConnectorId)[model.ConnectorInstanceId];
            Assert.Equal("Sales", saved.ConnectorName);
            Assert.Equal(_host.CrmAddress, saved.GetStringValue("CrmAddress"));
            Assert.True(saved.GetBoolValue("UpdateEntity"));
        }

        [Theory] // an empty field, an unsupported CRM address, an address no client can be made for
        [InlineData("https://contoso.crm.dynamics.com", "")]
        [InlineData("https://crm.contoso.local", "secret")]
        [InlineData("contoso.crm.dynamics.com", "secret")]
        public void CreateOrUpdate_RefusesWithMessageAndSavesNothing(string crmAddress, string password)
        {
            var result = Assert.IsType<BadRequestObjectResult>(Controller().CreateOrUpdate(Model(crmAddress, password)));

            Assert.Equal("The settings could not be saved. Check the fields and the CRM credentials.", result.Value);
            // A refused model must leave no active instance behind.
            Assert.Empty(_host.Manager.GetActiveConnectorCredentials(Constants.MSDynamicsConnectorId));
        }

        [Fact] // an edited instance's credentials are tested again, then used
        public void CreateOrUpdate_TestsAndUsesEditedCredentials()
        {
            var model = Model(_host.CrmAddress);
            // The first save creates the instance; the same model is then edited, keeping its
            // instance id.
            Assert.IsType<OkResult>(Controller().CreateOrUpdate(model));

            model.CrmAddress = "contoso.crm.dynamics.com";
            // An address without a scheme is refused for an existing instance too.
            Assert.IsType<BadRequestObjectResult>(Controller().CreateOrUpdate(model));
            var other = $"https://org{Guid.NewGuid():N}.crm4.dynamics.com";
            model.CrmAddress = other;
            // A valid new address is accepted and replaces the stored one.
            Assert.IsType<OkResult>(Controller().CreateOrUpdate(model));

            var connector = ActivatorUtilities.CreateInstance<MSDynamicsConnector>(_host.Services);
            connector.InstanceId = model.ConnectorInstanceId;
            var id = connector.CreateEntity(connector.GetDataSources().First(), new Dictionary<string, string> { { "FirstName", "Ada" } });
            // The record is read from the new address's organization, so the connector used the
            // edited credentials.
            Assert.Equal("Ada", _host.Crm(other).Retrieve("lead", Guid.Parse(id), new ColumnSet(true))["firstname"]);
        }

        [Fact]
        public void SchemaUpdater_ReportsItsStatusAndRunsItsUpgradeScript()
        {
            // Points the global service locator at this test's provider before the updater is
            // built.
            ServiceLocator.Current = _host.Services;
            var database = new InMemoryDatabaseExecutor();
            ISchemaUpdater updater = new SchemaUpdater.SchemaUpdater(database, new ScriptExecutor(database));
            var options = new[] { new ConnectionStringOptions { Name = "EPiServerDB" } };

            // A fresh in-memory database has no schema yet, so an update is required.
            Assert.Equal(SchemaStatusType.UpdateRequired, updater.GetStatus(options).Type);
            updater.Update(options[0]);

            var status = updater.GetStatus(options);
            Assert.Equal(SchemaStatusType.UpToDate, status.Type);
            Assert.Equal(new Version(4, 1, 0), status.DatabaseSchemaVersion);
            // Exactly one script must have run, and it must name schema 4.1.0; Single throws
            // otherwise.
            Assert.Contains("schema 4.1.0", database.ExecutedScripts.Single());
        }
    }
}
