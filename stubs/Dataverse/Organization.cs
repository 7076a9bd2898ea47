// Stand-in for a Dynamics CRM organization: records and users kept in memory, one organization per address,
// with the metadata of lead, account and contact as its data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;

namespace Microsoft.PowerPlatform.Dataverse.Client
{
    internal class Organization
    {
        internal const string Version = "9.2.0.0";

        private static readonly Dictionary<string, Organization> Organizations = new Dictionary<string, Organization>();
        /// <summary>
        /// Only these three entities and their listed attributes exist here, so any other entity
        /// name fails in Metadata; a real organization has many more entities and attributes.
        /// </summary>
        private static readonly Dictionary<string, EntityMetadata> Entities = new[]
        {
            Entity("lead", "fullname",
                Attr(new UniqueIdentifierAttributeMetadata(), "LeadId", "Lead", create: true, update: false),
                Attr(new StringAttributeMetadata(), "FirstName", "First Name"),
                Attr(new StringAttributeMetadata(), "LastName", "Last Name"),
                Attr(new StringAttributeMetadata(), "FullName", "Name", create: false, update: false),
                Attr(new StringAttributeMetadata(), "EMailAddress1", "Email Address"),
                Attr(new StringAttributeMetadata(), "Telephone1", "Business Phone"),
                Attr(new StringAttributeMetadata(), "CompanyName", "Company Name"),
                Attr(new StringAttributeMetadata(), "Subject", "Topic"),
                Attr(new MemoAttributeMetadata(), "Description", "Description"),
                Attr(new MoneyAttributeMetadata(), "Revenue", "Annual Revenue"),
                Attr(new IntegerAttributeMetadata(), "NumberOfEmployees", "No. of Employees"),
                Attr(new DoubleAttributeMetadata(), "EstimatedValue", "Est. Value"),
                Attr(new PicklistAttributeMetadata { OptionSet = Options("Hot", "Warm", "Cold") }, "LeadQualityCode", "Rating"),
                Attr(new BooleanAttributeMetadata(), "DoNotEMail", "Do not allow Emails"),
                Attr(new DateTimeAttributeMetadata(), "EstimatedCloseDate", "Est. Close Date"),
                Attr(new LookupAttributeMetadata { Targets = new[] { "account" } }, "ParentAccountId", "Parent Account for lead"),
                Attr(new DateTimeAttributeMetadata(), "CreatedOn", "Created On", create: false, update: false)),
            Entity("account", "name",
                Attr(new UniqueIdentifierAttributeMetadata(), "AccountId", "Account", create: true, update: false),
                Attr(new StringAttributeMetadata(), "Name", "Account Name"),
                Attr(new StringAttributeMetadata(), "EMailAddress1", "Email Address"),
                Attr(new StringAttributeMetadata(), "Telephone1", "Main Phone"),
                Attr(new MoneyAttributeMetadata(), "Revenue", "Annual Revenue"),
                Attr(new IntegerAttributeMetadata(), "NumberOfEmployees", "Number of Employees"),
                Attr(new LookupAttributeMetadata { Targets = new[] { "contact" } }, "PrimaryContactId", "Primary Contact"),
                Attr(new LookupAttributeMetadata { Targets = new[] { "lead" } }, "account_originating_lead", "Originating Lead"),
                Attr(new DateTimeAttributeMetadata(), "CreatedOn", "Created On", create: false, update: false)),
            Entity("contact", "fullname",
                Attr(new UniqueIdentifierAttributeMetadata(), "ContactId", "Contact", create: true, update: false),
                Attr(new StringAttributeMetadata(), "FirstName", "First Name"),
                Attr(new StringAttributeMetadata(), "LastName", "Last Name"),
                Attr(new StringAttributeMetadata(), "FullName", "Full Name", create: false, update: false),
                Attr(new StringAttributeMetadata(), "EMailAddress1", "Email Address"),
                Attr(new StringAttributeMetadata(), "Telephone1", "Business Phone"),
                Attr(new StringAttributeMetadata(), "JobTitle", "Job Title"),
                Attr(new PicklistAttributeMetadata { OptionSet = Options("Male", "Female") }, "GenderCode", "Gender"),
                Attr(new BooleanAttributeMetadata(), "DoNotEMail", "Do not allow Emails"),
                Attr(new DateTimeAttributeMetadata(), "BirthDate", "Birthday"),
                Attr(new LookupAttributeMetadata { Targets = new[] { "account" } }, "ParentCustomerId", "Company Name"),
                Attr(new DateTimeAttributeMetadata(), "CreatedOn", "Created On", create: false, update: false)),
        }.ToDictionary(e => e.LogicalName);

        private readonly Dictionary<string, Dictionary<Guid, Entity>> _records = new Dictionary<string, Dictionary<Guid, Entity>>();
        private readonly Dictionary<string, Guid> _users = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);

        internal Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Any address gives an organization, after trimming spaces and a trailing slash and
        /// lowercasing, and it is made on first use and kept for the process; a real service
        /// refuses an address it does not serve.
        /// </summary>
        internal static Organization At(string url)
        {
            var address = url.Trim().TrimEnd('/').ToLowerInvariant();
            lock (Organizations)
            {
                if (!Organizations.TryGetValue(address, out var organization))
                    Organizations[address] = organization = new Organization();
                return organization;
            }
        }

        /// <summary>
        /// Any user name gets an id, which is made on first ask and matched without regard to case,
        /// whereas a real organization knows only the users that exist in it.
        /// </summary>
        internal Guid UserId(string userName)
        {
            lock (_users)
            {
                if (!_users.TryGetValue(userName, out var id))
                    _users[userName] = id = Guid.NewGuid();
                return id;
            }
        }

        internal EntityMetadata Metadata(string logicalName)
        {
            if (logicalName == null || !Entities.TryGetValue(logicalName, out var metadata))
                throw Fault($"Could not find entity with name {logicalName}");
            return metadata;
        }

        internal Guid Create(Entity entity)
        {
            var metadata = Metadata(entity.LogicalName);
            var record = Copy(entity, null);
            if (record.Id == Guid.Empty)
                record.Id = Guid.NewGuid();
            record[metadata.PrimaryIdAttribute] = record.Id;
            // The stub sets only the primary id and createdon, whereas a real organization also
            // fills fields such as modifiedon, ownerid and statecode.
            record["createdon"] = DateTime.UtcNow;
            lock (_records)
            {
                var table = Table(entity.LogicalName);
                if (table.ContainsKey(record.Id))
                    throw Fault("Cannot insert duplicate key.");
                Validate(metadata, entity);
                table[record.Id] = Named(metadata, record);
            }
            return record.Id;
        }

        internal void Update(Entity entity)
        {
            var metadata = Metadata(entity.LogicalName);
            lock (_records)
            {
                Validate(metadata, entity);
                var record = Find(entity.LogicalName, entity.Id);
                foreach (var attribute in Copy(entity, null).Attributes)
                    record[attribute.Key] = attribute.Value;
                Named(metadata, record);
            }
        }

        internal Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            Metadata(entityName);
            lock (_records)
            {
                return Copy(Find(entityName, id), columnSet);
            }
        }

        internal static FaultException<OrganizationServiceFault> Fault(string message)
        {
            return new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = message }, new FaultReason(message));
        }

        private Dictionary<Guid, Entity> Table(string logicalName)
        {
            if (!_records.TryGetValue(logicalName, out var table))
                _records[logicalName] = table = new Dictionary<Guid, Entity>();
            return table;
        }

        private Entity Find(string logicalName, Guid id)
        {
            if (!Table(logicalName).TryGetValue(id, out var record))
                throw Fault($"{logicalName} With Id = {id} Does Not Exist");
            return record;
        }

        /// <summary>
        /// Checks only that each attribute name exists in the metadata, not the type of its value,
        /// which a real organization also checks.
        /// </summary>
        private static void Validate(EntityMetadata metadata, Entity entity)
        {
            var unknown = entity.Attributes.Keys.FirstOrDefault(k => metadata.Attributes.All(a => a.LogicalName != k));
            if (unknown != null)
                throw Fault($"'{metadata.LogicalName}' entity doesn't contain attribute with Name = '{unknown}'.");
        }

        // A person's full name is made from the first and last names, as CRM does.
        private static Entity Named(EntityMetadata metadata, Entity record)
        {
            if (metadata.PrimaryNameAttribute == "fullname")
                record["fullname"] = string.Join(" ", new[] { record.GetAttributeValue<string>("firstname"), record.GetAttributeValue<string>("lastname") }
                    .Where(n => !string.IsNullOrEmpty(n)));
            return record;
        }

        private Entity Copy(Entity entity, ColumnSet columnSet)
        {
            var copy = new Entity(entity.LogicalName) { Id = entity.Id };
            foreach (var attribute in entity.Attributes.Where(a => columnSet == null || columnSet.AllColumns || columnSet.Columns.Contains(a.Key)))
            {
                switch (attribute.Value)
                {
                    case EntityReference reference:
                        var referenced = columnSet != null && Table(reference.LogicalName).TryGetValue(reference.Id, out var target) ? target : null;
                        copy[attribute.Key] = new EntityReference(reference.LogicalName, reference.Id)
                        {
                            Name = referenced?.GetAttributeValue<string>(Metadata(reference.LogicalName).PrimaryNameAttribute) ?? reference.Name
                        };
                        break;
                    case Money money:
                        copy[attribute.Key] = new Money(money.Value);
                        break;
                    case OptionSetValue option:
                        copy[attribute.Key] = new OptionSetValue(option.Value);
                        break;
                    default:
                        copy[attribute.Key] = attribute.Value;
                        break;
                }
            }
            return copy;
        }

        private static EntityMetadata Entity(string logicalName, string primaryName, params AttributeMetadata[] attributes)
        {
            var metadata = new EntityMetadata { LogicalName = logicalName, SchemaName = char.ToUpperInvariant(logicalName[0]) + logicalName.Substring(1) };
            foreach (var attribute in attributes)
                Set(attribute, nameof(AttributeMetadata.EntityLogicalName), logicalName);
            Set(metadata, nameof(EntityMetadata.Attributes), attributes);
            Set(metadata, nameof(EntityMetadata.PrimaryIdAttribute), logicalName + "id");
            Set(metadata, nameof(EntityMetadata.PrimaryNameAttribute), primaryName);
            return metadata;
        }

        private static AttributeMetadata Attr(AttributeMetadata attribute, string schemaName, string label, bool create = true, bool update = true)
        {
            attribute.SchemaName = schemaName;
            attribute.LogicalName = schemaName.ToLowerInvariant();
            attribute.DisplayName = Label(label);
            Set(attribute, nameof(AttributeMetadata.IsValidForCreate), (bool?)create);
            Set(attribute, nameof(AttributeMetadata.IsValidForUpdate), (bool?)update);
            return attribute;
        }

        private static OptionSetMetadata Options(params string[] labels)
        {
            var options = new OptionSetMetadata();
            for (var i = 0; i < labels.Length; i++)
                options.Options.Add(new OptionMetadata(Label(labels[i]), i + 1));
            return options;
        }

        // A label in the user's language, as CRM gives it.
        private static Label Label(string text)
        {
            // Every label is in locale 1033 whatever the user's language, unlike CRM, which gives
            // the label in the user's language where one exists.
            return new Label(new LocalizedLabel(text, 1033), new[] { new LocalizedLabel(text, 1033) });
        }

        // The SDK's metadata classes set these only when they are read from CRM.
        private static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }
    }
}
