/*
 * Drives MSDynamicsService directly against a CRM address unique to each test, covering sign-in
 * and the turning of string values into the typed attributes of a record.
 */
using System;
using System.Collections.Generic;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
using EPiServer.MarketingAutomation.MSDynamicsService.Infrastructure;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Xunit;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Tests
{
    /// <summary>Part 002's service where 003's jobs don't take its paths.</summary>
    public class ServiceTests
    {
        private readonly string _crmAddress = $"http://crm{Guid.NewGuid():N}.contoso.local";

        [Fact]
        public void IsLoggedOn_IsFalseWhenTheSignInFails()
        {
            // The empty password makes the constructor's sign-in fail; Authenticate then succeeds
            // on the same instance when given a password.
            var service = new MSDynamicsService("crmadmin", "", _crmAddress, "CONTOSO", "Sales");

            Assert.False(service.IsLoggedOn());
            Assert.True(service.Authenticate("crmadmin", "secret", _crmAddress, "CONTOSO", "Sales"));
        }

        [Fact]
        public void SaveEntity_ConvertsEachAttributeType()
        {
            var service = new MSDynamicsService("crmadmin", "secret", _crmAddress, "CONTOSO", "Sales");
            var accountId = service.SaveEntity(EntityObjectType.account, new Dictionary<string, string> { { "name", "Contoso" } });

            // Keys may be display names or logical names. Unknown keys are skipped, and the
            // unparsable second value for the employee count neither throws nor ends up stored in
            // place of 12.
            var id = service.SaveEntity(EntityObjectType.lead, new Dictionary<string, string>
            {
                { "Last Name", "Hopper" },
                { "description", "From the web" },
                { "No. of Employees", "12" },
                { "estimatedvalue", "99.5" },
                { "Annual Revenue", "2500.75" },
                { "donotemail", "true" },
                { "estimatedclosedate", "2027-01-31" },
                { "leadqualitycode", "1" },
                { "parentaccountid", accountId.ToString() },
                { "unknown field", "ignored" },
                { "numberofemployees", "not a number" }
            });

            var lead = service.Retrieve((int)EntityObjectType.lead, id);
            Assert.Equal("Hopper", lead["lastname"]);
            Assert.Equal("From the web", lead["description"]);
            // Each string becomes its attribute's type: integer, double, Money, boolean, date,
            // option set value and lookup.
            Assert.Equal(12, lead["numberofemployees"]);
            Assert.Equal(99.5, lead["estimatedvalue"]);
            Assert.Equal(2500.75m, lead.GetAttributeValue<Money>("revenue").Value);
            Assert.Equal(true, lead["donotemail"]);
            Assert.Equal(new DateTime(2027, 1, 31), lead["estimatedclosedate"]);
            Assert.Equal(1, lead.GetAttributeValue<OptionSetValue>("leadqualitycode").Value);
            // The lookup built from the account's id comes back carrying the account's name.
            Assert.Equal("Contoso", lead.GetAttributeValue<EntityReference>("parentaccountid").Name);

            // This overload takes a whole Entity with an id and updates that record.
            service.SaveEntity(new Entity("lead", id) { ["subject"] = "Webinar" });
            Assert.Equal("Webinar", service.Retrieve("lead", id, new ColumnSet("subject"))["subject"]);
        }
    }
}
