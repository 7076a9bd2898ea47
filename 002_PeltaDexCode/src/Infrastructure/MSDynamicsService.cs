namespace EPiServer.MarketingAutomation.MSDynamicsService.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;

    using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
    using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.Interfaces;

    using log4net;

    using Microsoft.Crm.Sdk.Messages;
    using Microsoft.PowerPlatform.Dataverse.Client;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Messages;
    using Microsoft.Xrm.Sdk.Metadata;
    using Microsoft.Xrm.Sdk.Query;

    /// <summary>
    /// The Microsoft dynamics CRM 2011 and later service.
    /// </summary>
    public class MSDynamicsService : IMSDynamicsService
    {
        #region Static Fields

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MSDynamicsService));

        #endregion Static Fields
        #region Fields

        /// <summary>
        /// The organization service.
        /// </summary>
        private IOrganizationService organizationService = null;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MSDynamicsService"/> class.
        /// </summary>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="crmAddress">
        /// The crm address.
        /// </param>
        /// <param name="domain">
        /// The domain.
        /// </param>
        /// <param name="orgname">
        /// The organisation name.
        /// </param>
        public MSDynamicsService(string userName, string password, string crmAddress, string domain, string orgname)
        {
            // The result of Authenticate is ignored here, so an instance is still built when logon
            // fails; call IsLoggedOn to check.
            this.Authenticate(userName, password, crmAddress, domain, orgname);
        }

        public MSDynamicsService()
        {

        }

        #endregion Constructors and Destructors

        #region Properties

        public string Organisation { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CrmAddress { get; set; }
        public string Domain { get; set; }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Authenticates the specified user name against the organization of an on-premises CRM.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="crmAddress">The crm url.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="orgname">The organisation name.</param>
        /// <returns>
        /// True if the authentictaion suceeded
        /// </returns>
        public bool Authenticate(string userName, string password, string crmAddress, string domain, string orgname)
        {
            this.UserName = userName;
            this.Password = password;
            this.CrmAddress = crmAddress;
            this.Domain = domain;
            this.Organisation = orgname;

            var organizationUrl = string.Format("{0}/{1}", crmAddress.TrimEnd('/'), orgname);
            (this.organizationService as IDisposable)?.Dispose();
            // The builder quotes values holding ';' or '=', so such characters in the password
            // cannot break the connection string. Any previous client has just been released, so
            // repeated calls do not pile up open clients.
            this.organizationService = new ServiceClient(new DbConnectionStringBuilder {
                { "AuthType", "AD" }, { "Url", organizationUrl }, { "Domain", domain }, { "Username", userName }, { "Password", password } }.ConnectionString);

            return this.IsLoggedOn();
        }

        /// <summary>
        /// Issues a WhoAmIRequest to the CRM service to determine if log on has occurred.
        /// </summary>
        /// <returns>
        /// True if logged on otherwise false
        /// </returns>
        public bool IsLoggedOn()
        {
            try
            {
                // A failing call, or a service never set by the parameterless constructor, throws
                // and ends in the catch below. A response of another type becomes null and also
                // ends there.
                var response = this.organizationService.Execute(new WhoAmIRequest()) as WhoAmIResponse;
                return response.UserId != Guid.Empty;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("IsLoggedIn failed : {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Checks the log on state against the CRM service, then releases the service client
        /// </summary>
        public void Logout()
        {
            // The check runs before the release; a failure is only logged, and the client is
            // released either way.
            var data = this.IsLoggedOn();
            (this.organizationService as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Describes the attributes of an entity.
        /// </summary>
        /// <param name="type">The entity.</param>
        /// <returns>Each attribute's display label (or logical name where it has none) and logical name.</returns>
        public List<EntityAttribute> Describe(EntityObjectType type)
        {
            // Attributes with no user-localized label fall back to their logical name.
            return this.RequestEntity(type.ToString()).Attributes
                .Select(a => new EntityAttribute { DisplayName = DisplayLabel(a) ?? a.LogicalName, Value = a.LogicalName })
                .ToList();
        }

        /// <summary>
        /// Saves the fields as a new entity, each converted to its attribute's type.
        /// </summary>
        /// <param name="type">The entity.</param>
        /// <param name="entity">The fields, by attribute logical name or display label.</param>
        /// <returns>The id of the created entity.</returns>
        public Guid SaveEntity(EntityObjectType type, Dictionary<string, string> entity)
        {
            // Metadata is fetched on every save, one extra service round trip per entity.
            var metadata = this.RequestEntity(type.ToString());
            var target = new Entity(metadata.LogicalName);
            // Fields that match no attribute or fail conversion are left out without error. If two
            // fields resolve to the same attribute, the later one wins in the indexer.
            foreach (var property in this.CreateProperties(entity, metadata))
            {
                target[property.Key] = property.Value;
            }

            return this.SaveEntity(target);
        }

        /// <summary>
        /// Creates the entity, or updates it where it has an id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The id of the entity.</returns>
        public Guid SaveEntity(Entity entity)
        {
            // An empty id means create. Entities built from a field dictionary never have an id,
            // so they are always created.
            if (entity.Id == Guid.Empty)
            {
                return this.organizationService.Create(entity);
            }

            this.organizationService.Update(entity);
            return entity.Id;
        }

        /// <summary>
        /// Retrieves all columns of an entity of a list.
        /// </summary>
        /// <param name="listId">The list id, an <see cref="EntityObjectType"/>.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>The entity.</returns>
        public Entity Retrieve(int listId, Guid id)
        {
            // An int with no named member turns into its digits, e.g. 999 gives "999" as the
            // entity name.
            return this.Retrieve(((EntityObjectType)listId).ToString(), id, new ColumnSet(true));
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            return this.organizationService.Retrieve(entityName, id, columnSet);
        }

        public RetrieveAttributeResponse Execute(RetrieveAttributeRequest attrRequest)
        {
            // The cast throws if the service answers with another response type.
            return (RetrieveAttributeResponse)this.organizationService.Execute(attrRequest);
        }

        #endregion Public Methods and Operators

        #region Private Methods

        private EntityMetadata RequestEntity(string name)
        {
            // Unpublished customizations are included, so the metadata can differ from what users
            // see.
            var request = new RetrieveEntityRequest
            {
                EntityFilters = EntityFilters.Attributes,
                LogicalName = name,
                RetrieveAsIfPublished = true
            };

            return ((RetrieveEntityResponse)this.organizationService.Execute(request)).EntityMetadata;
        }

        private static string DisplayLabel(AttributeMetadata attribute)
        {
            return attribute.DisplayName != null && attribute.DisplayName.UserLocalizedLabel != null
                ? attribute.DisplayName.UserLocalizedLabel.Label
                : null;
        }

        private IEnumerable<KeyValuePair<string, object>> CreateProperties(Dictionary<string, string> instance, EntityMetadata metadata)
        {
            var rtnList = new List<KeyValuePair<string, object>>();

            // Null values are skipped, but an empty string passes through: it is stored for String
            // and Memo fields and fails the parse for the other types.
            foreach (var field in instance.Where(f => f.Value != null))
            {
                // The match is case-insensitive on either logical name or display label; the first
                // attribute in metadata order wins.
                var attributeMetadata = metadata.Attributes.FirstOrDefault(a =>
                    string.Equals(a.LogicalName, field.Key, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(DisplayLabel(a), field.Key, StringComparison.OrdinalIgnoreCase));
                if (attributeMetadata == null || attributeMetadata.AttributeType == null)
                {
                    continue;
                }

                object output = null;
                int intval;
                decimal decval;
                Guid gdval;
                // Attribute types not listed here leave output null, so the field is dropped.
                switch (attributeMetadata.AttributeType.Value)
                {
                    case AttributeTypeCode.String:
                    case AttributeTypeCode.Memo:
                        output = field.Value;
                        break;
                    case AttributeTypeCode.Integer:
                        // Integer parsing uses the current culture, unlike Decimal, Double and
                        // Money below.
                        if (int.TryParse(field.Value, out intval))
                        {
                            output = intval;
                        }
                        break;
                    case AttributeTypeCode.BigInt:
                        long longval;
                        if (long.TryParse(field.Value, out longval))
                        {
                            output = longval;
                        }
                        break;
                    case AttributeTypeCode.Decimal:
                        // NumberStyles.Number allows thousands separators: "1,000.5" gives 1000.5.
                        if (decimal.TryParse(field.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decval))
                        {
                            output = decval;
                        }
                        break;
                    case AttributeTypeCode.Double:
                        double dblval;
                        // NumberStyles.Float has no thousands separator: "1,000" fails and the
                        // field is dropped.
                        if (double.TryParse(field.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dblval))
                        {
                            output = dblval;
                        }
                        break;
                    case AttributeTypeCode.Money:
                        // Currency style accepts parentheses for negatives: "(5.00)" gives -5.
                        if (decimal.TryParse(field.Value, NumberStyles.Currency, CultureInfo.InvariantCulture, out decval))
                        {
                            output = new Money(decval);
                        }
                        break;
                    case AttributeTypeCode.Boolean:
                        bool boolval;
                        // Only "true" or "false", in any case, is accepted; "1" and "0" fail.
                        if (bool.TryParse(field.Value, out boolval))
                        {
                            output = boolval;
                        }
                        break;
                    case AttributeTypeCode.DateTime:
                        DateTime dtval;
                        // Without an offset in the text, the value has Kind Unspecified.
                        if (DateTime.TryParse(field.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtval))
                        {
                            output = dtval;
                        }
                        break;
                    case AttributeTypeCode.Picklist:
                    case AttributeTypeCode.State:
                    case AttributeTypeCode.Status:
                        if (int.TryParse(field.Value, out intval))
                        {
                            output = new OptionSetValue(intval);
                        }
                        break;
                    case AttributeTypeCode.Lookup:
                    case AttributeTypeCode.Customer:
                    case AttributeTypeCode.Owner:
                        var targets = ((LookupAttributeMetadata)attributeMetadata).Targets;
                        if (Guid.TryParse(field.Value, out gdval) && targets != null && targets.Any())
                        {
                            // Only the first target entity is used, so a lookup with several
                            // targets always references the first.
                            output = new EntityReference(targets.First(), gdval);
                        }
                        break;
                    case AttributeTypeCode.Uniqueidentifier:
                        if (Guid.TryParse(field.Value, out gdval))
                        {
                            output = gdval;
                        }
                        break;
                }

                // A null output means no parse or an unhandled type, so the field is dropped.
                if (output != null)
                {
                    rtnList.Add(new KeyValuePair<string, object>(attributeMetadata.LogicalName, output));
                }
            }

            return rtnList;
        }

        #endregion Private Methods
    }
}
