/*
 * Registered as the MSDynamics program service and declares no members of its own.
 */
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
	[ServiceConfiguration(typeof(IProgramService))]
    public class ProgramService : IProgramService
	{
    }
}
