/*
 * Connects the marketing automation layer to a Dynamics CRM service: it loads stored provider
 * settings, decrypting protected fields, and uses them to build the service client, either in the
 * public constructor or later on first use. Entity reads go through a ten-minute absolute cache
 * keyed by list id and record GUID, and Xrm-typed attribute values are turned into display text
 * with a metadata request per attribute. Saves, entity descriptions and credential checks pass
 * straight to the service, while the Lead, Account and Contact lists are built in code with ids 0
 * to 2. Most public methods log their start and end, and log then rethrow any error.
 */
using EPiServer.Framework.Localization;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.Interfaces;
using EPiServer.MarketingAutomation.MSDynamicsService.Infrastructure;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.ServiceLocation;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk.Metadata;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Framework
{
    public class MSDynamicsManager : IMSDynamicsManager
    {
        /// <summary>
        /// Passed to the cache helper as absolute minutes, so a cached entity is refetched at most
        /// 10 minutes after it was stored.
        /// </summary>
        private double _cacheDuration = 10;//in minutes
        //after variable name there is cachekey guid returned from the API for the mapped list id.
        private string _cacheKeyEntity = "MAI_MSDynamics_Entities_ListId_{0}_Id_{1}";

        private ILog _log;

        private ILog Log
        {
            get
            {
                // Created on first use unless the internal constructor already supplied a logger.
                return _log ?? (_log = LogManager.GetLogger(typeof(MSDynamicsManager)));
            }
        }

        private IProviderRepository _providerRepository;
        private IProviderRepository ProviderRepository
        {
            get
            {
                // Falls back to a new ProviderRepository only when nothing was injected.
                return _providerRepository ?? (_providerRepository = new ProviderRepository());
            }
        }

        private IMSDynamicsService _msDynamicsService;
        private IMSDynamicsService MSDynamicsService
        {
            get
            {
                // Runs on every access, so while the current client has no user name each use
                // rereads the stored settings and tries to build a configured client.
                ValidateService();

                // Reached with a null field only when no usable settings exist; the parameterless
                // client is then kept and replaced by a later ValidateService call once it reports
                // no user name.
                return _msDynamicsService ?? (_msDynamicsService = new MSDynamicsService());
            }
        }

        private ICacheHelper _cache;

        public MSDynamicsManager()
        {
            // The cache is resolved here, before the settings lookup, so it is set even when
            // creating the client fails.
            this._cache = ServiceLocator.Current.GetInstance<ICacheHelper>();
            var credentials = this.GetMSDynamicsSettings();
            // Without a stored user name no client is built, and the MSDynamicsService property
            // builds one lazily later.
            if (credentials != null && !string.IsNullOrEmpty(credentials.UserName))
            {
                try
                {
                    this._msDynamicsService = new MSDynamicsService(credentials.UserName, credentials.Password, credentials.CrmAddress, credentials.Domain, credentials.Organization);
                }
                catch (Exception ex)
                {
                    // Construction errors are logged and swallowed, leaving the field null so a
                    // later call through MSDynamicsService can retry.
                    Log.Error("MSDynamicsManager constructor: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Takes every collaborator from the caller and skips reading settings, so the supplied
        /// service is used as it is.
        /// </summary>
        internal MSDynamicsManager(ILog logMock, IProviderRepository providerRepositoryMock, IMSDynamicsService msDynamicsServiceMock,
            ICacheHelper cacheMock)
        {
            this._log = logMock;
            this._providerRepository = providerRepositoryMock;
            this._msDynamicsService = msDynamicsServiceMock;
            this._cache = cacheMock;
        }

        private string ProviderName
        {
            // This localized text is passed as the first argument to every Unprotect call in
            // GetMSDynamicsSettings.
            get { return LocalizationService.Current.GetString("/EPiServer/MSDynamics/providername"); }
        }

        public MSDynamicsSettings GetMSDynamicsSettings()
        {
            try
            {
                Log.Info(" MSDynamicsSettings started.");
                // The "as" cast yields null when the stored settings are missing or of another
                // provider type, and null is returned to the caller.
                var providerSettings = ProviderRepository.GetProviderSettings() as MSDynamicsSettings;

                if (providerSettings != null)
                {
                    // Each field is decrypted on its own and only when it is marked encrypted, so
                    // plain-text values pass through unchanged; the returned object itself is
                    // updated in place.
                    if (SecurityHelper.IsEncrypted(providerSettings.UserName))
                    {
                        providerSettings.UserName = SecurityHelper.Unprotect(ProviderName, providerSettings.UserName);
                    }
                    if (SecurityHelper.IsEncrypted(providerSettings.Password))
                    {
                        providerSettings.Password = SecurityHelper.Unprotect(ProviderName, providerSettings.Password);
                    }
                    if (SecurityHelper.IsEncrypted(providerSettings.Organization))
                    {
                        providerSettings.Organization = SecurityHelper.Unprotect(ProviderName, providerSettings.Organization);
                    }
                    if (SecurityHelper.IsEncrypted(providerSettings.CrmAddress))
                    {
                        providerSettings.CrmAddress = SecurityHelper.Unprotect(ProviderName, providerSettings.CrmAddress);
                    }
                    if (SecurityHelper.IsEncrypted(providerSettings.Domain))
                    {
                        providerSettings.Domain = SecurityHelper.Unprotect(ProviderName, providerSettings.Domain);
                    }
                }

                return providerSettings;
            }
            catch (Exception ex)
            {
                var message = string.Format("MSDynamicsSettings - {0}", ex.Message);
                Log.Error(message);
                // Rethrowing keeps the original exception for the caller after the message is
                // logged.
                throw;
            }
            finally
            {
                Log.Info(" MSDynamicsSettings Ended.");
            }
        }

        public Guid SaveObject(int listId, Dictionary<string, string> entity)
        {
            try
            {
                Log.Info(" Save Entity started.");
                // The list id is cast directly to EntityObjectType, so ids 0, 1 and 2 from the
                // list methods are used as entity types; the returned GUID comes from the service.
                return MSDynamicsService.SaveEntity((EntityObjectType)listId, entity);
            }
            catch (Exception ex)
            {
                var message = string.Format("SaveLead - {0}", ex.Message);
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" Save Entity Ended.");
            }
        }       

        public List<KeyValuePair<string, string>> GetEntity(Dictionary<string, object> lookupCriteria)
        {
            try
            {
                Log.Info(" Get Entity started.");

                // An empty criteria dictionary skips the lookup and yields an empty list; a
                // non-empty one must contain both "listId" and "id", or the indexer throws and the
                // error is logged and rethrown.
                if(lookupCriteria.Count > 0)
                {
                    //check cache for entity            
                    int listId = 0;
                    // If "listId" is not an integer, TryParse leaves listId at 0.
                    int.TryParse(lookupCriteria["listId"].ToString(), out listId);
                    // Guid.Parse throws on a malformed id, and parsing normalizes the GUID's
                    // format so differently written ids for the same record share one cache key.
                    string key = string.Format(_cacheKeyEntity, listId, Guid.Parse(lookupCriteria["id"].ToString()));
                    var cachedEntity = _cache.Get<List<KeyValuePair<string, string>>>(key);

                    // On a cache miss the record is fetched from Dynamics; a hit returns the
                    // cached list without any service call.
                    if (cachedEntity == null)
                    {
                        var retrievedEntity = MSDynamicsService.Retrieve(listId, Guid.Parse(lookupCriteria["id"].ToString()));

                        // A missing record or one without attributes leaves cachedEntity null;
                        // null is returned and nothing is cached, so the next call asks the
                        // service again.
                        if (retrievedEntity != null && retrievedEntity.Attributes != null && retrievedEntity.Attributes.Any())
                        {
                            cachedEntity = new List<KeyValuePair<string, string>>();

                            foreach (var attribute in retrievedEntity.Attributes)
                            {
                                // Attributes whose value is null or prints as empty are dropped
                                // from the result.
                                if (attribute.Value != null && !string.IsNullOrEmpty(attribute.Value.ToString()))
                                {
                                    //we need to retrieve text for get attributes that map in the following microsoft.xrm assemblies:
                                    //microsoft.xrm.sdk.money
                                    //microsoft.xrm.sdk.optionsetvalue
                                    //microsoft.xrm.sdk.entityreference
                                    if(attribute.Value.GetType().FullName.ToLower().StartsWith("microsoft.xrm"))
                                    { 
                                        // Each Xrm-typed attribute costs one extra Execute round
                                        // trip to fetch its metadata, which GetMetadataValue needs
                                        // to turn option set numbers into labels.
                                        var attRequest = new Microsoft.Xrm.Sdk.Messages.RetrieveAttributeRequest();
                                        attRequest.EntityLogicalName = retrievedEntity.LogicalName;
                                        attRequest.LogicalName = attribute.Key;
                                        attRequest.RetrieveAsIfPublished = true;

                                        var attResponse = MSDynamicsService.Execute(attRequest);

                                        var value = GetMetadataValue(attribute.Value, attResponse);

                                        cachedEntity.Add(new KeyValuePair<string, string>(attribute.Key, value));
                                    }
                                    else
                                    {
                                        // Any other value is stored using its ToString text.
                                        cachedEntity.Add(new KeyValuePair<string, string>(attribute.Key, attribute.Value.ToString()));
                                    }
                                }
                            }

                            // The whole converted list is cached, so later reads within the cache
                            // duration see these string values, not live data.
                            _cache.Insert(key, cachedEntity, _cacheDuration);
                        }
                    }

                    return cachedEntity;
                }
                else
                {
                    Log.Error("Cannot retrieve entity because lookup criteria was not provided.");
                    // Returns a new empty list rather than null, unlike a lookup that finds no
                    // attributes.
                    return Enumerable.Empty<KeyValuePair<string, string>>().ToList();
                }                
            }
            catch (Exception ex)
            {
                var message = string.Format("Get Entity - {0}", ex.Message);
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" Get Entity Ended.");
            }
        }

        public IEnumerable<IDataList> GetDatabaseLists()
        {
            try
            {
                Log.Info(" GetDatabaseLists started.");      

                // Ids 0, 1 and 2 are the values that other methods cast to EntityObjectType, and
                // each list is its own parent and is marked usable in visitor groups and dynamic
                // content.
                return new List<MSDynamicsDataList>
                {
                    new MSDynamicsDataList{Id = 0,                    
                        Name = MSConstants.DatabaseLead,
                        ParentName = MSConstants.DatabaseLead,
                        FeatureSupport = new FeatureSupport
                        {
                            IsSupportedInVisitorGroups = true,
                            IsSupportedInDynamicContent = true
                        }} ,
                        new MSDynamicsDataList{Id = 1,                    
                        Name = MSConstants.DatabaseAccount,
                        ParentName = MSConstants.DatabaseAccount,
                        FeatureSupport = new FeatureSupport
                        {
                            IsSupportedInVisitorGroups = true,
                            IsSupportedInDynamicContent = true
                        }},
                         new MSDynamicsDataList{Id = 2,                    
                        Name = MSConstants.DatabaseContact,
                        ParentName = MSConstants.DatabaseContact,
                        FeatureSupport = new FeatureSupport
                        {
                            IsSupportedInVisitorGroups = true,
                            IsSupportedInDynamicContent = true
                        }}
                };
            }
            catch (Exception ex)
            {
                var message = string.Format("GetDatabaseLists - {0}", ex.Message);
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" GetDatabaseLists Ended.");
            }
        }

        public IEnumerable<IDataList> GetContactLists()
        {
            try
            {
                Log.Info(" GetContactLists started.");

                // Same ids and names as GetDatabaseLists, but without parent names or feature
                // flags.
                return new List<IDataList>
                {
                    new MSDynamicsDataList{Id = 0, Name = MSConstants.DatabaseLead} ,
                    new MSDynamicsDataList{Id = 1, Name = MSConstants.DatabaseAccount} ,
                    new MSDynamicsDataList{Id = 2, Name = MSConstants.DatabaseContact}
                };
            }
            catch (Exception ex)
            {
                var message = string.Format("GetContactLists - {0}", ex.Message);
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" GetContactLists Ended.");
            }
        }

        public void ValidateCredentials(MSDynamicsSettings settings)
        {
            // Thrown before the try block, so a null settings object is neither logged nor wrapped
            // by the start and end log lines.
            if (settings == null)
            {
                throw new NullReferenceException(" Invalid MSDynamics Settings. ");
            }

            try
            {
                Log.Info(" ValidateCredentials started.");
                // The checks run in order and the first missing field decides the message; all of
                // them must pass before any network call.
                if (string.IsNullOrEmpty(settings.UserName))
                {
                    throw new Exception(" Username is required. ");
                }

                if (string.IsNullOrEmpty(settings.Password))
                {
                    throw new Exception(" Password is required. ");
                }

                if (string.IsNullOrEmpty(settings.Domain))
                {
                    throw new Exception(" Domain is required. ");
                }

                if (string.IsNullOrEmpty(settings.CrmAddress))
                {
                    throw new Exception(" CrmAddress is required. ");
                }

                if (!string.IsNullOrEmpty(settings.CrmAddress))
                {
                    if(!settings.CrmAddress.ToLower().StartsWith("http"))
                    {
                        throw new Exception(" CrmAddress is not a valid URL.");
                    }
                }

                if (string.IsNullOrEmpty(settings.Organization))
                {
                    throw new Exception(" Organization is required. ");
                }

                // Builds a client from these settings only when no client exists yet or the
                // current one has no user name; otherwise the existing client stays, and
                // Authenticate still receives the new credentials explicitly.
                ValidateService(settings);
                if (!MSDynamicsService.Authenticate(settings.UserName, settings.Password, settings.CrmAddress, settings.Domain, settings.Organization))
                {
                    // A false result from Authenticate is reported as an unauthorized error, and
                    // like the checks above it is logged and rethrown.
                    throw new Exception(" Could not connect to MSDynamics. (Error 401 - Unauthorized). ");
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" ValidateCredentials Ended.");
            }
        }

        public List<KeyValuePair<string, string>> GetEntityDefinition(int listId)//in MSDynamics, it is Entity (Lead, Contact, Account) - When we saw it for Lead for example, it was named as LeadDefinition.
        {
            try
            {
                Log.Info(" GetLeadDefinition started.");

                var entityDefinition = new List<KeyValuePair<string, string>>();
                // The list id is cast to EntityObjectType as in SaveObject; each described
                // attribute becomes a display name to value pair, and a list is used so repeated
                // display names are all kept.
                var listOfAttributes = MSDynamicsService.Describe((EntityObjectType)listId);

                if (listOfAttributes.Count > 0)
                {
                    entityDefinition.AddRange(listOfAttributes.Select(t =>
                {
                    return new KeyValuePair<string, string>(t.DisplayName, t.Value);
                }));
                }

                return entityDefinition;
            }
            catch (Exception ex)
            {
                var message = string.Format("GetLeadDefinition - {0}", ex.Message);
                Log.Error(message);
                throw;
            }
            finally
            {
                Log.Info(" GetLeadDefinition Ended.");
            }
        }

        private void ValidateService(MSDynamicsSettings credentials = null)
        {
            // Replaces the client when it is missing or has an empty user name, for example after
            // the constructor failed or ran without stored settings.
            if (_msDynamicsService == null || (_msDynamicsService != null && string.IsNullOrEmpty(_msDynamicsService.UserName)))
            {
                // Explicit credentials take precedence, so ValidateCredentials can test new
                // settings before they are saved.
                var newSettings = credentials == null ? this.GetMSDynamicsSettings() : credentials;

                // Without a user name the current client, possibly null, is left unchanged.
                if (newSettings != null && !string.IsNullOrEmpty(newSettings.UserName))
                {
                    this._msDynamicsService = new MSDynamicsService(newSettings.UserName, newSettings.Password, newSettings.CrmAddress, newSettings.Domain, newSettings.Organization);
                }
            }
        }

        private string GetMetadataValue(object oAttribute, Microsoft.Xrm.Sdk.Messages.RetrieveAttributeResponse attMetadata)
        {
            var value = string.Empty;
            var oType = oAttribute.GetType();

            //https://msdn.microsoft.com/en-us/library/mt790384.aspx
            if (oType.Equals(typeof(Microsoft.Xrm.Sdk.OptionSetValue)))
            {         
                 OptionMetadata[] optionList = null;

                // The metadata class is chosen by type name, checking picklist first, then status,
                // then state.
                string stype = attMetadata.AttributeMetadata.GetType().FullName;

                // Different types of pick lists but they all have same set of properties and values
                if (stype.Contains("PicklistAttributeMetadata"))
                {
                    var retrievedPicklistAttributeMetadata = (PicklistAttributeMetadata)attMetadata.AttributeMetadata;
                    optionList = retrievedPicklistAttributeMetadata.OptionSet.Options.ToArray();//industry type
                }
                else if (stype.Contains("StatusAttributeMetadata"))
                {
                    var retrievedStatusAttributeMetadata = (StatusAttributeMetadata)attMetadata.AttributeMetadata;
                    optionList = retrievedStatusAttributeMetadata.OptionSet.Options.ToArray();//account status
                }
                else if (stype.Contains("StateAttributeMetadata"))
                {
                    var retrievedStateAttributeMetadata = (StateAttributeMetadata)attMetadata.AttributeMetadata;
                    optionList = retrievedStateAttributeMetadata.OptionSet.Options.ToArray();//account state
                }
                else
                {
                    // Any other metadata type returns the empty string directly, bypassing the "No
                    // Value" substitution below.
                    return string.Empty;
                }

                //cast the original value as Microsoft.Xrm.Sdk.OptionSetValue to compare
                int picklistSelectedValue = (oAttribute as Microsoft.Xrm.Sdk.OptionSetValue).Value;

                // The selected numeric option is matched against each option's value, for example
                // a stored value of 2 returns the user-localized label of the option whose Value
                // is 2; no match leaves the value empty.
                for (int i = 0; i < optionList.Length; i++)
                {
                    var optionMetadata = optionList[i];
                    if (optionMetadata.Value == picklistSelectedValue)
                    {
                        value = optionMetadata.Label.UserLocalizedLabel.Label;
                        break;
                    }
                }
            }
            else if (oType.Equals(typeof(Microsoft.Xrm.Sdk.Money)))
            {
                // A money attribute is rendered as its decimal amount.
                value = (oAttribute as Microsoft.Xrm.Sdk.Money).Value.ToString();
            }
            else if (oType.Equals(typeof(Microsoft.Xrm.Sdk.EntityReference)))
            {
                // A reference to another record is shown by its Name.
                value = (oAttribute as Microsoft.Xrm.Sdk.EntityReference).Name;
            }
            else
            {
                value = oAttribute.ToString();
            }

            if (value == null || value.Length == 0)
            {
                // Empty results, including an unmatched option or a reference without a name, are
                // reported as "No Value" so every kept attribute has display text.
                value = "No Value";
            }

            return value;
        }
    }
}
