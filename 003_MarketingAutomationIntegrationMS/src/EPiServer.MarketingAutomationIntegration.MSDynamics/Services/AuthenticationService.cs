/*
 * Registered as the MSDynamics authentication service and declares no members of its own.
 */
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
	[ServiceConfiguration(typeof(IAuthenticationService))]
	public class AuthenticationService : IAuthenticationService
	{
	}
}
