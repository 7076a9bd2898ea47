/*
 * Connects the site's XForms to Microsoft Dynamics CRM as a marketing-automation provider
 * registered as a singleton. Init wires the MSDynamics service implementations into StructureMap,
 * while Settings, IsReady and GetDashboardUrl read the stored settings through the manager.
 * SaveSettings validates, protects and stores them. A form post flows through ProcessXFormData,
 * which maps the instance fields to attributes and picks an entity type from the form's folder
 * name. It hands both to PushDataToConnector, which saves the object and writes the returned id
 * into that list's tracking cookie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Framework;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Services;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using log4net;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
using StructureMap;
using EPiServer.XForms;
using EPiServer.XForms.Util;

namespace EPiServer.MarketingAutomationIntegration
{
	/// <summary>
	/// MSDynamics Provider
	/// </summary>
	[ServiceConfiguration(typeof(IProvider), Lifecycle = ServiceInstanceScope.Singleton)]
	public class MSDynamicsProvider : ProviderBase
	{
		#region variables

		private const string ProviderName = "MSDynamics";

		private ILog _log;
		private IMSDynamicsManager _msDynamicsManager;
		private IProviderRepository _providerRepository;

		/// <summary>
		/// Initializes a new instance of the <see cref="MSDynamicsProvider"/> class.
		/// </summary>
		public MSDynamicsProvider()
		{
		}

		/// <summary>
		/// Injects collaborators; the public constructor leaves all three null, so the lazy
		/// properties below create defaults on first use.
		/// </summary>
		internal MSDynamicsProvider(ILog logMock, IProviderRepository providerRepositoryMock, IMSDynamicsManager msDynamicsManagerMock)
		{
			_log = logMock;
			_providerRepository = providerRepositoryMock;
			_msDynamicsManager = msDynamicsManagerMock;
		}

		private ILog Log
		{
			get { return _log ?? (_log = LogManager.GetLogger(typeof(MSDynamicsProvider))); }
		}

		/// <summary>
		/// Because the provider is a singleton, the manager and repository cached by these
		/// properties are shared by every caller after first use.
		/// </summary>
		private IMSDynamicsManager MSDynamicsManager
		{
			get { return _msDynamicsManager ?? (_msDynamicsManager = new MSDynamicsManager()); }
		}

		private IProviderRepository ProviderRepository
		{
			get { return _providerRepository ?? (_providerRepository = new ProviderRepository()); }
		}

		/// <summary>
		/// Gets the dashboard URL.
		/// </summary>
		/// <returns></returns>
		public override string GetDashboardUrl()
		{
			var msd = Settings as MSDynamicsSettings;

			// A non-empty UserName marks the CRM as configured, so the dashboard is the CRM
			// address; otherwise it is this module's connector settings page on the current
			// request's host, which needs a current HTTP request.
			if (msd != null && !string.IsNullOrEmpty(msd.UserName))
			{
				return msd.CrmAddress;
			}

			Uri uri = HttpContext.Current.Request.Url;
			string baseUri = string.Empty;
			if (uri.Port != 80)
			{
				baseUri = ":" + uri.Port;
			}
			var result = uri.Scheme + "://" + uri.Host + baseUri;
			string url = ModuleHelper.GetConnectorSettingsUrlString();
			return string.Format("{0}{1}", result, url);
		}

		#endregion

	

		/// <summary>
		/// Init MSDynamics provider with its Context and Services
		/// </summary>
		/// <param name="serviceConfigurationContext">The provider service configuration context.</param>
		public override void Init(ServiceConfigurationContext serviceConfigurationContext)
		{
			Log.InfoFormat("Init MSDynamics provider with its Context and Services");
			// Registers the MSDynamics implementation behind each shared service interface, so
			// resolving IProviderServices yields a MSDynamicsProviderService built from these same
			// registrations.
			serviceConfigurationContext.StructureMap().Configure(sp =>
			{
				sp.For<IListService>().Use<ListService>();
				sp.For<IProfileService>().Use<ProfileService>();
				sp.For<IProgramService>().Use<ProgramService>();
				sp.For<IScoringService>().Use<ScoringService>();
				sp.For<IAuthenticationService>().Use<AuthenticationService>();
				sp.For<IProviderServices>().Use<MSDynamicsProviderService>();
				sp.For<IProviderRepository>().Use<ProviderRepository>();
			});

			var ms = this.Settings;
		}

		/// <summary>
		/// Determines whether is ready.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is ready; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsReady()
		{
			var settings = Settings as MSDynamicsSettings;

			// All five connection fields must hold non-whitespace text; a missing settings record
			// or any blank field makes the provider not ready.
			return settings != null && !string.IsNullOrWhiteSpace(settings.UserName) 
				&& !string.IsNullOrWhiteSpace(settings.Password) 
				&& !string.IsNullOrWhiteSpace(settings.CrmAddress) 
				&& !string.IsNullOrWhiteSpace(settings.Domain) 
				&& !string.IsNullOrWhiteSpace(settings.Organization);
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public override string Name
		{
			get { return EPiServer.Framework.Localization.LocalizationService.Current.GetString(string.Format("/EPiServer/{0}/providername", ProviderName)); }
		}
		/// <summary>
		/// Processes the XForm data.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="XFormDataEventArgs" /> instance containing the event data.</param>
		public override void ProcessXFormData(object sender, XFormDataEventArgs e)
		{
			var formsubmittedData = e.FormData;
			var automationData = GetAutomationData(formsubmittedData);
			// Posts without automation data, or whose value has no '/' after its first character,
			// belong to another provider and are ignored.
			if (string.IsNullOrEmpty(automationData) || automationData.IndexOf('/') <= 0)
			{
				Log.Debug("Current XForm post does not belong to MSDynamics, do nothing");
				return;
			}
			var email = string.Empty;
			var attributes = new Dictionary<string, string>();
			
			var contentNode = ((XmlNode)formsubmittedData.Data).SelectSingleNode("//instance");
			if (contentNode != null)
			{
				foreach (XmlNode node in contentNode.ChildNodes)
				{
					// Turns XForm element names back into field names. A double underscore becomes
					// a single underscore and a single one becomes a space, e.g. first__name gives
					// first_name and Email_Address gives Email Address.
					var attributeName = node.Name.Replace("__", "~").Replace("_", " ").Replace("~", "_");
					// Dictionary.Add throws if two elements map to the same name.
					attributes.Add(attributeName, node.InnerText);
				}
			}
			var emailForm = attributes.FirstOrDefault(kv => kv.Key.Equals("email address", StringComparison.InvariantCultureIgnoreCase));

			// A default pair means no field matched "email address". An empty match is dropped
			// from the attributes, a malformed one aborts the post with ArgumentException, and a
			// valid one is kept and also passed on.
			if (!Equals(emailForm, default(KeyValuePair<string, string>)))
			{
				if (string.IsNullOrEmpty(emailForm.Value))
				{
					attributes.Remove(emailForm.Key);
				}
				else
				{
					if (!StringHelper.IsValidEmail(emailForm.Value))
					{
						throw new ArgumentException("Could not submit form, email of profile is invalid.", "email");
					}
					email = emailForm.Value;
				}
			}
			// The entity type number chosen from the form's folder serves as the list id both for
			// saving and for the cookie name.
			int formType = GetObjectType(formsubmittedData);
			PushDataToConnector(attributes, formType, email);
		}

		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <value>
		/// The settings.
		/// </value>
		public override IProviderSettings Settings
		{
			get
			{
				// Fetched from the manager on every access, not cached here.
				return MSDynamicsManager.GetMSDynamicsSettings();
			}
		}

		/// <summary>
		/// Saves the settings.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public override IProviderSettings SaveSettings(IProviderSettings settings)
		{
			Log.InfoFormat("MSDynamics settings has been submitted by user.");

			var msd = settings as MSDynamicsSettings;
			if (msd == null)
			{
				throw new NullReferenceException(string.Format("Invalid settings type for {0} settings", Name));
			}

			// Credentials are checked while still in plain form. Only afterwards is each of the
			// five fields protected, with the provider's localized name as the first argument, and
			// the record stored through the base class.
			ValidateProviderSettings(msd);
			msd.LastUpdated = DateTime.Now;

			msd.UserName = SecurityHelper.Protect(this.Name, msd.UserName);
			msd.Password = SecurityHelper.Protect(this.Name, msd.Password);
			msd.Organization = SecurityHelper.Protect(this.Name, msd.Organization);
			msd.CrmAddress = SecurityHelper.Protect(this.Name, msd.CrmAddress);
			msd.Domain = SecurityHelper.Protect(this.Name, msd.Domain);
		
			Log.InfoFormat("MSDynamics settings have been passed to SaveSettings method in the base class");
			return SaveProviderSettings(msd);
		}

		/// <summary>
		/// Gets the automation data.
		/// </summary>
		/// <param name="formData">The form data.</param>
		/// <returns></returns>
		public virtual string GetAutomationData(XFormData formData)
		{
			return GetMarketingAutomationDataFromXForm(formData);
		}

		/// <summary>
		/// Pushes the data to connector.
		/// </summary>
		/// <param name="profileAttributes">The profile attributes.</param>
		/// <param name="listId">The list id.</param>
		/// <param name="cookieValue">The cookie value.</param>
		public virtual void PushDataToConnector(Dictionary<string, string> profileAttributes, int listId, string cookieValue = null)
		{
			// Zero and positive ids are saved; negative ids skip both the save and the cookie.
			if (listId > -1)
			{

				var id = MSDynamicsManager.SaveObject(listId, profileAttributes);

				// An empty Guid from the manager means nothing was saved, so no cookie is written.
				// Otherwise the list's cookie holds the new id, which ProfileService later uses to
				// look the entity up.
				if (id != Guid.Empty)
					ProviderRepository.UpsertTrackingCookie(string.Format(MSConstants.CookieName, listId), id);
			}
		}

		/// <summary>
		/// Validates the provider settings.
		/// </summary>
		/// <param name="settings">The settings.</param>
		public virtual void ValidateProviderSettings(IProviderSettings settings)
		{
			var msdSettings = settings as MSDynamicsSettings;
			MSDynamicsManager.ValidateCredentials(msdSettings);
			
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public virtual IProviderSettings SaveProviderSettings(IProviderSettings settings)
		{
			// Stores through the base class implementation, bypassing the SaveSettings override
			// above.
			return base.SaveSettings(settings);
		}

		public override string GetWebTrackingCode()
		{
			return String.Empty;
		}

		public override object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 0, string formName = "")
		{
			// Use the object type for MSD
			var id = !string.IsNullOrWhiteSpace(objectType) ? Convert.ToInt32(objectType) : 0;

			// A blank object type saves to id 0; a non-numeric one makes Convert.ToInt32 throw
			// FormatException before anything is saved.
			return MSDynamicsManager.SaveObject(id, profileAttributes);
		}

		public override void UpsertTrackingCookie(string cookieValue, string objectType = "")
		{
			// The cookie name is built from the object type string, so a value written for type
			// "2" is the one the repository's GetTrackingCookie(2) reads.
			ProviderRepository.UpsertTrackingCookie(string.Format(MSConstants.CookieName, objectType), cookieValue);
		}

		private int GetObjectType(XFormData formsubmittedData)
		{
			var objectType = 0;

			try
			{
				// Get all the forms and find the form selected by the user.
				var allForms = XForm.GetForms();
				if (allForms != null && allForms.Any())
				{
					var forms = allForms.ToList();

					var formConfig = forms.FirstOrDefault(p => p.Id.Equals(formsubmittedData.FormId));

					if (formConfig != null)
					{
						// Get the folder name
						var folderName = formConfig.Folder.Name.Split(']').LastOrDefault();
						if (folderName != null)
						{
							try
							{
								var entityObjectType =
									(EntityObjectType)
										Enum.Parse(typeof(EntityObjectType), folderName.Trim().ToLower(), true);

								// Set the object type
								objectType = (int)entityObjectType;
							}
							catch (Exception)
							{
								// Use default that is lead
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// Use default that is lead
			}
			
			return objectType;
		}
	}
}
