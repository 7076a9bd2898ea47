/*
 * Gives the provider access to per-list tracking cookies, through Utilities and the current HTTP
 * request, and to MSDynamicsSettings records kept in the Dynamic Data Store. Cookie names come
 * from formatting MSConstants.CookieName with a list id, so a read and a write for the same id
 * meet the same cookie.
 */
using System.Linq;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Framework
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[ServiceConfiguration(typeof(IProviderRepository))]
	public class ProviderRepository : IProviderRepository
	{
		public string GetTrackingCookie(int listId)
		{
			return Utilities.GetTrackingCookie(string.Format(MSConstants.CookieName, listId));
		}

		/// <summary>
		/// Upserts the tracking cookie.
		/// </summary>
		/// <param name="cookie">The cookie.</param>
		/// <param name="value">The value.</param>
		public void UpsertTrackingCookie(string cookie, object value)
		{
			Utilities.UpsertTrackingCookie(cookie, value); 
		}

		/// <summary>
		/// Gets the provider settings.
		/// </summary>
		/// <returns></returns>
		public IProviderSettings GetProviderSettings()
		{
			// The stored records are sorted by LastUpdated ascending and the first with a non-null
			// UserName is returned, so of two such records the earlier-updated one wins. The
			// result is null when no record has a UserName.
			return DynamicDataStoreFactory.Instance.GetStore(typeof(MSDynamicsSettings)).LoadAll<MSDynamicsSettings>().OrderBy(x => x.LastUpdated).FirstOrDefault(x =>( x.UserName != null));
		}

		public void DeleteProviderSettings(Identity id)
		{
			DynamicDataStoreFactory.Instance.GetStore(typeof(MSDynamicsSettings)).Delete(id);
		}
	}
}
