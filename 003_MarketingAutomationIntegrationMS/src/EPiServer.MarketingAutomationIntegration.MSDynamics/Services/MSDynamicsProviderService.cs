/*
 * Bundles the five MSDynamics service implementations into the single IProviderServices object the
 * framework asks for. The container fills the constructor from the registrations made in
 * MSDynamicsProvider.Init. Each property is set only there, so the set of services is fixed once
 * the object is built.
 */
using System.Diagnostics.CodeAnalysis;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
	[ServiceConfiguration(typeof(IProviderServices))]
	public class MSDynamicsProviderService : IProviderServices
	{
		public IListService ListService { get; private set; }

		public IProfileService ProfileService { get; private set; }

		public IProgramService ProgramService { get; private set; }

		public IScoringService ScoringService { get; private set; }

		public IAuthenticationService AuthenticationService { get; private set; }

		public MSDynamicsProviderService(IListService listService,
			IProfileService profileService,
			IProgramService programService,
			IScoringService scoringService,
			IAuthenticationService authenticationService)
		{
			this.ListService = listService;
			this.ProfileService = profileService;
			this.ProgramService = programService;
			this.ScoringService = scoringService;
			this.AuthenticationService = authenticationService;
		}
	}
}
