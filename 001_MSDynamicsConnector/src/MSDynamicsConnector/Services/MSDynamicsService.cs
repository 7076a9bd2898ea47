/*
 * Turns connector requests into repository calls: it builds typed lead, account or contact
 * entities from string field maps, chooses between create and update, lists updatable fields from
 * metadata and maps retrieval errors. It keeps no state of its own. The repository must already
 * hold a client for the instance, which the connector ensures by calling Authenticate first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Episerver.Marketing.Connector.MSDynamics.Services.DataClasses;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes;
using Episerver.Marketing.Connector.Framework.Data;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    public class MSDynamicsService : IMSDynamicsService
    {
        private readonly IMSDynamicsRepository _msDynamicsRepository;
        public MSDynamicsService(IMSDynamicsRepository msDynamicsRepository)
        {
            _msDynamicsRepository = msDynamicsRepository;
        }

        /// <summary>
        /// An error whose message contains "Does Not Exist" yields an empty Entity, so callers see
        /// no fields; any other failure becomes ServiceUnavailableException without the inner
        /// exception.
        /// </summary>
        public Entity GetEntity(Guid instanceId, string entitytype, Guid id)
        {
            try
            {
                return _msDynamicsRepository.GetEntity(instanceId, entitytype, id);
            }
            catch (Exception ex) when (ex.Message.Contains("Does Not Exist"))
            {
                return new Entity();
            }
            catch (Exception)
            {
                throw new ServiceUnavailableException("Error retrieving entity");
            }
        }

        /// <summary>
        /// Keeps attributes whose IsValidForUpdate is true (null counts as false), drops
        /// account_originating_lead and sorts by schema name ignoring case. Each schema name is
        /// both key and value, and null metadata gives an empty map.
        /// </summary>
        public Dictionary<string, string> GetEntityDefinition(Guid instanceId, string entityName)
        {
            var retVal = new Dictionary<string, string>();

            RetrieveEntityRequest entityRequest = new RetrieveEntityRequest
            {
                EntityFilters = EntityFilters.Attributes,
                LogicalName = entityName
            };

            var entityResponse = _msDynamicsRepository.Execute(instanceId, entityRequest);

            var entityMeta = entityResponse.EntityMetadata;

            if (entityMeta != null)
            {
                foreach (var attr in entityMeta.Attributes.Where(a => a.SchemaName.ToLower() != "account_originating_lead" && a.IsValidForUpdate == true).OrderBy(a => a.SchemaName, StringComparer.InvariantCultureIgnoreCase))
                {
                    retVal.Add(attr.SchemaName, attr.SchemaName);
                }
            }

            return retVal;
        }

        public void Authenticate(Guid instanceId)
        {
            _msDynamicsRepository.Authenticate(instanceId);
        }

        public void Authenticate(ConnectorCredentials connectorCredentials)
        {
            _msDynamicsRepository.Authenticate(connectorCredentials);
        }

        /// <summary>
        /// Typed properties are set first by exact name. Then each key whose lowercase form is not
        /// yet an attribute is stored as a raw string attribute, except "id"; e.g. a key
        /// "new_Score" with no matching property becomes attribute "new_score" holding the string
        /// value.
        /// </summary>
        public string SaveEntity(Guid instanceId, string entityname, Dictionary<string, string> fields)
        {
            var retVal = Guid.Empty;
            var entity = GetEntityObject(entityname, fields);

            if (fields.Any())
            {
                var attributes = fields.Where(f => !entity.Attributes.ContainsKey(f.Key.ToLower()));
                if (attributes.Any())
                {
                    foreach (var attr in attributes)
                    {
                        var name = attr.Key.ToLower();
                        if (name != "id")
                            entity[name] = attr.Value;
                    }
                }
            }

            // Update runs only with the setting on and a non-empty Id. Otherwise Create runs: with
            // the setting off, a new GUID replaces any supplied Id first; with it on but no Id,
            // Guid.Empty is sent and the server assigns one. The result is the GUID in standard
            // hyphenated text.
            var shouldUpdate = _msDynamicsRepository.ShouldUpdateEntity(instanceId);
            if (shouldUpdate && entity.Id != Guid.Empty)
            {
                retVal = _msDynamicsRepository.UpdateEntity(instanceId, entity);
            }
            else
            {
                if (!shouldUpdate)
                    entity.Id = Guid.NewGuid();
                
                retVal = _msDynamicsRepository.CreateEntity(instanceId, entity);
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Case-sensitive match; any other name, including "lead", builds a Lead.
        /// </summary>
        private Entity GetEntityObject(string type, Dictionary<string, string> fields)
        {

            switch (type)
            {
                case "account":
                    return GetObject<Account>(fields);
                case "contact":
                    return GetObject<Contact>(fields);
                default:
                    return GetObject<Lead>(fields);
            }
        }

        public bool IsAuthenticated(Guid instanceId)
        {
            return _msDynamicsRepository.IsAuthenticated(instanceId);
        }

        public bool IsAuthenticated(ConnectorCredentials connectorCredentials)
        {
            return _msDynamicsRepository.IsAuthenticated(connectorCredentials);
        }

        /// <summary>
        /// Reflection sets public properties whose names equal the keys exactly, and unmatched keys
        /// are skipped. Money takes the decimal parsed in the current culture, or 0; Guid and
        /// OptionSetValue parse strictly; anything else goes through Convert.ChangeType. A failed
        /// conversion, e.g. "abc" for an int property, swallows the FormatException and assigns
        /// null. An OverflowException, e.g. from int.Parse, is not caught.
        /// </summary>
        private T GetObject<T>(IEnumerable<KeyValuePair<string, string>> dict)
        {
            Type type = typeof(T);
            var obj = Activator.CreateInstance(type);

            foreach (var kv in dict)
            {
                var prop = type.GetProperty(kv.Key);
                object value = null;
                if (prop != null)
                {
                    try
                    {
                        var t = IsNullableType(prop.PropertyType) ? Nullable.GetUnderlyingType(prop.PropertyType) : prop.PropertyType;
                        if (t == typeof(Money))
						{
							value = new Money { Value = Decimal.TryParse(kv.Value, out Decimal amount) ? amount : Decimal.Zero };
						}
                        else if (t == typeof(Guid))
						{
							value = Guid.Parse(kv.Value);
						}
                        else if (t == typeof(OptionSetValue))
						{
							value = new OptionSetValue(int.Parse(kv.Value));
						}
                        else
						{
							value = Convert.ChangeType(kv.Value, t);

						}
					}
                    catch (InvalidCastException) { }
                    catch (FormatException) { }

                    prop.SetValue(obj, value);
                }
            }

            return (T)obj;
        }

        /// <summary>
        /// True for Nullable&lt;T&gt; such as int?, so conversion targets the underlying type.
        /// </summary>
        private static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }

    }
}
