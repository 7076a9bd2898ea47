/*
 * Resolves the visitor's CRM profile from the tracking cookie that MSDynamicsProvider writes after
 * saving a form submission. The cookie for a list holds the saved entity's id; GetCurrentProfile
 * sends it with the list id to the manager and copies the returned fields into a Profile. The
 * parameterless overload uses list 0, and GetCurrentProfileFromSource treats its source id as the
 * list id.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.DataClasses;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Framework;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using log4net;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
	[ServiceConfiguration(typeof(IProfileService))]
    public class ProfileService : IProfileService
	{
	    private ILog _log;
	    private IProviderRepository _providerRepository;
	    private IMSDynamicsManager _msDynamicsManager;
	 
		#region IProfileService Members

		/// <summary>
		/// Initializes a new instance of the <see cref="ProfileService"/> class.
		/// </summary>
		public ProfileService()
		{
		}

		internal ProfileService(ILog logMock, IProviderRepository providerRepositoryMock, IMSDynamicsManager msDynamicsManagerMock)
		{
			_log = logMock;			
			_providerRepository = providerRepositoryMock;
			_msDynamicsManager = msDynamicsManagerMock;
		}

		private ILog Log
	    {
		    get { return _log ?? (_log = LogManager.GetLogger(typeof(ProfileService))); }
	    }
		
		private IProviderRepository ProviderRepository
	    {
		    get { return _providerRepository ?? (_providerRepository = new ProviderRepository()); }
	    }

		private IMSDynamicsManager MSDynamicsManager
		{
			get { return _msDynamicsManager ?? (_msDynamicsManager = new MSDynamicsManager()); }
		}

		/// <summary>
		/// Gets the current profile.
		/// </summary>
		/// <returns></returns>
		public Profile GetCurrentProfile()
		{
			return GetCurrentProfile(0);
		}

		public Profile GetCurrentProfile(int listId)
		{
			var cookie = ProviderRepository.GetTrackingCookie(listId);
			// No cookie for this list, or one with an empty value, means no known visitor, so the
			// CRM is not queried.
			if (cookie == null)
				return null;

			var selectCols = new Dictionary<string, object>
							{
								{ "id", cookie },
								{ "listId", listId }
							};

			var profile = MSDynamicsManager.GetEntity(selectCols);

			if (profile != null && profile.Any())
			{
				var retVal = new Dictionary<string, object>();
				string email = string.Empty;
				long profileId = 0;
				// Every field is kept in Columns; the keys emailaddress and id, matched
				// case-insensitively, also fill Email and Id. An id that does not parse as a long
				// leaves Id at 0.
				foreach (var field in profile)
				{
					
					retVal.Add(field.Key, field.Value);
					if(field.Key.ToLower() == "emailaddress")
					{ email = field.Value; }
					if (field.Key.ToLower() == "id")
					{ long.TryParse(field.Value, out profileId); }
				}

				return new Profile() { Id = profileId, Email = email, Columns = retVal };
			}
			// A null or empty result from the manager also gives null.
			return null;
		}
		/// <summary>
        /// Gets the current profile. Expects a current context
        /// </summary>
        /// <returns></returns>
		public Profile GetCurrentProfileFromSource(int sourceId)
		{
		    return GetCurrentProfile(sourceId);
		}
		#endregion
	}
}
