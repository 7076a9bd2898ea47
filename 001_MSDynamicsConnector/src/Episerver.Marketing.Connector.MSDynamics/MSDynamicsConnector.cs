/*
 * Adapts the marketing connector contract to a Dynamics organization. It offers three fixed data
 * sources (lead, account, contact) and their updatable fields, reads one record into a name/value
 * map, and creates or updates records. Each entity and field operation first calls Authenticate
 * for InstanceId, which caches the client that later service calls look up by the same id, so
 * InstanceId must be set beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Episerver.Marketing.Connector.Internal;
using Episerver.Marketing.Connector.MSDynamics.Services;
using Microsoft.Xrm.Sdk.Messages;
using System.Diagnostics.CodeAnalysis;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.MSDynamics
{
    [ConnectorDefinition(FormUrl = "Episerver.Marketing.Connector.MSDynamics/MSDynamicsConnector/getconnectorform")]
    public class MSDynamicsConnector : IMarketingConnector
    {
        /// <summary>
        /// Dynamics logical entity names; they are also the data source names, which the service
        /// maps to typed entities.
        /// </summary>
        private const string LeadName = "lead";
        private const string AccountName = "account";
        private const string ContactName = "contact";

        private readonly IMSDynamicsService _msDynamicsService;
        private readonly IMSDynamicsRepository _msDynamicsRepository;
        public string Name { get; set; } = "Microsoft Dynamics CRM";

        public MSDynamicsConnector(IMSDynamicsService msDynamicsService, IMSDynamicsRepository msDynamicsRepository)
        {
            _msDynamicsService = msDynamicsService;
            _msDynamicsRepository = msDynamicsRepository;
        }

        public Guid Id => Constants.MSDynamicsConnectorId;

        public Guid InstanceId { get; set; }

        /// <summary>
        /// The data source name is passed as the entity type; SaveEntity picks create or update and
        /// returns the record GUID as text.
        /// </summary>
        public string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> entityFields)
        {
            _msDynamicsService.Authenticate(InstanceId);

            return _msDynamicsService.SaveEntity(InstanceId, dataSource.Name, entityFields);
        }
        [ExcludeFromCodeCoverage]//notImplemented
        public string CreateEntity(SubmissionTarget submissionTarget, Dictionary<string, string> entityFields)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The source is found by Id, then its fields are numbered in the service's sorted order;
        /// e.g. Id 1 selects account, and its fields get Ids 0, 1, 2 in name order. An unknown Id
        /// throws EntityNotFoundException.
        /// </summary>
        public IEnumerable<Field> GetDataSourceFields(long id)
        {
            _msDynamicsService.Authenticate(InstanceId);

            var dataSource = GetDataSources().FirstOrDefault(ds => ds.Id.Equals(id))
                ?? throw new EntityNotFoundException($"Data source {id} not found", null);
            var fields = _msDynamicsService.GetEntityDefinition(InstanceId, dataSource.Name);
            int count = 0;
            return fields.Select(def => new Field { Id = count++, Name = def.Value }).ToList();
        }

        /// <summary>
        /// Built anew on each call; Ids 0 to 2 must stay paired with these names because lookups go
        /// by Id.
        /// </summary>
        public IEnumerable<ConnectorDataSource> GetDataSources()
        {
            return new List<ConnectorDataSource>
            {
                new ConnectorDataSource()
                {
                    Id = 0,
                    Name = LeadName,
                    SubmissionTargets = new List<SubmissionTarget>()
                },
                new ConnectorDataSource()
                {
                    Id = 1,
                    Name = AccountName,
                    SubmissionTargets = new List<SubmissionTarget>()
                },
                new ConnectorDataSource()
                {
                    Id = 2,
                    Name = ContactName,
                    SubmissionTargets = new List<SubmissionTarget>()
                }
            };

        }

        /// <summary>
        /// A non-GUID entityId parses to Guid.Empty and is still queried, and a record reported as
        /// not existing yields empty Fields. Any exception becomes EntityNotFoundException. Only
        /// fields that are both in the source's field list and on the record are returned, keyed by
        /// the metadata spelling.
        /// </summary>
        public EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId)
        {
            _msDynamicsService.Authenticate(InstanceId);

            var retVal = new EntityProfile() { Id = entityId };
            Guid.TryParse(entityId, out Guid entityGuid);
            try
            {
                var fields = _msDynamicsService.GetEntity(InstanceId, dataSource.Name, entityGuid);
                var info = new Dictionary<string, string>();
                // This authenticates again and re-reads the metadata; the inner loop stops at the
                // first case-insensitive match.
                var dataFields = GetDataSourceFields(dataSource.Id).Select(f => f.Name);

                foreach (var dataField in dataFields)
                {
                    foreach (var field in fields.Attributes)
                    {
                        if (string.Compare(dataField, field.Key, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            string value = string.Empty;
                            var type = field.Value.GetType();

                            // SDK types are unwrapped: Money and OptionSetValue give their Value,
                            // EntityReference gives its Name, and other SDK types are stored as an
                            // empty string.
                            if (type.FullName.ToLower().StartsWith("microsoft.xrm"))
                            {
                                if (type.Equals(typeof(Money)) || type.Equals(typeof(OptionSetValue)))
                                    value = type.GetProperty("Value").GetValue(field.Value).ToString();
                                else if (type.Equals(typeof(EntityReference)))
                                    value = type.GetProperty("Name").GetValue(field.Value).ToString();

                                info.Add(dataField, value);
                                break;
                            }

                            info.Add(dataField, field.Value.ToString());
                            break;
                        }
                    }
                }

                retVal.Fields = info;
            }
            catch (Exception ex)
            {
                throw new EntityNotFoundException(ex.Message, ex);
            }

            return retVal;
        }

        /// <summary>
        /// With the instance's UpdateEntity setting on, the target id is added to the caller's map
        /// as "Id" unless already present; the service turns it into the entity's Id and updates.
        /// An unparsable id becomes Guid.Empty, which leads to a create. With the setting off, a
        /// new record is created.
        /// </summary>
        public string UpdateEntity(string entityId, ConnectorDataSource dataSource, Dictionary<string, string> entityFields)
        {
            _msDynamicsService.Authenticate(InstanceId);

            var shouldUpdate = _msDynamicsRepository.ShouldUpdateEntity(InstanceId);
            if (shouldUpdate && !entityFields.ContainsKey("Id"))
            {
                Guid.TryParse(entityId, out Guid entityGuid);
                entityFields.Add("Id", entityGuid.ToString());
            }
            return _msDynamicsService.SaveEntity(InstanceId, dataSource.Name, entityFields);
        }

        [ExcludeFromCodeCoverage]//notImplemented
        public string UpdateEntity(string entityId, SubmissionTarget submissionTarget, Dictionary<string, string> entityFields)
        {
            throw new NotImplementedException();
        }
    }
}
