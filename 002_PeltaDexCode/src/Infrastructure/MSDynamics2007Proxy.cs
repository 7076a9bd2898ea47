/*
 * Wraps the Dynamics CRM 2007 SOAP web services behind IMSDynamics2007Service, using one
 * CrmService client for data requests and one MetadataService client for schema requests. Each
 * client is created lazily and reused for the life of the proxy. Authenticate must run before any
 * request, and the five-argument constructor calls it, because it sets both clients' URLs, tokens
 * and network credentials. Record creation turns each string dictionary into a DynamicEntity by
 * fetching that entity's metadata and converting each value to the typed property its attribute
 * needs, then sends a CreateRequest and reports the outcome as a Message. The Find overloads page
 * through records, list all entities, or fetch metadata for several entities in parallel.
 */
namespace EPiServer.CRMConnector.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses;
    using EPiServer.MarketingAutomation.MSDynamicsService.Contracts.Interfaces;

    using log4net;

    using MSDynamic = MSCRMConnector.ek_CrmService;

    using MSDynamicsMetadata = MSCRMConnector.ek_MetadataService;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The Microsoft dynamics CRM2007 service.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MSDynamics2007Proxy : IMSDynamics2007Service
    {
        #region Static Fields

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MSDynamics2007Proxy));

        #endregion Static Fields
        #region Fields

        /// <summary>
        /// The dynamics token.
        /// </summary>
        private MSDynamic.CrmAuthenticationToken dynamicsToken = null;

        /// <summary>
        /// The metadata token.
        /// </summary>
        private MSDynamicsMetadata.CrmAuthenticationToken metadataToken = null;

        /// <summary>
        /// The service url.
        /// </summary>
        private string serviceUrl = string.Empty;

        /// <summary>
        /// The metadata url.
        /// </summary>
        private string metadataUrl = string.Empty;

        /// <summary>
        /// The _dynamics service.
        /// </summary>
        private MSDynamic.ICrmService _dynamicsService = null;

        /// <summary>
        /// The _metadata service.
        /// </summary>
        private MSDynamicsMetadata.IMetadataService _metadataService = null;

        /// <summary>
        /// The dynamics service lock object.
        /// </summary>
        private readonly object dynamicsServiceLockObject = new object();

        /// <summary>
        /// The meta service lock object.
        /// </summary>
        private readonly object metaServiceLockObject = new object();

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MSDynamics2007Proxy"/> class.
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
        public MSDynamics2007Proxy(string userName, string password, string crmAddress, string domain, string orgname)
        {
            // Keeps the connection settings on the instance before authenticating; the result of
            // Authenticate is not kept, so a failed log-on does not stop construction.
            this.UserName = userName;
            this.Password = password;
            this.CrmAddress = crmAddress;
            this.Domain = domain;
            this.Organisation = orgname;

            this.Authenticate(userName, password, crmAddress, domain, orgname);
        }

        /// <summary>
        /// Leaves both clients without the URL, token and credentials that Authenticate assigns, so
        /// Authenticate has to be called before any request is made.
        /// </summary>
        public MSDynamics2007Proxy()
        {

        }

        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        /// Gets the dynamics service.
        /// </summary>
        private MSDynamic.ICrmService dynamicsService
        {
            get
            {
                // The lock makes concurrent callers, such as the parallel Find and Create paths,
                // share one CrmService instance instead of each creating its own; only creation is
                // guarded, not the calls made on the returned client.
                lock (this.dynamicsServiceLockObject)
                {
                    this._dynamicsService = this._dynamicsService ?? new MSDynamic.CrmService();

                    return this._dynamicsService;
                }
            }
        }

        /// <summary>
        /// Gets the metadata service.
        /// </summary>
        private MSDynamicsMetadata.IMetadataService metadataService
        {
            get
            {
                // Same lazy, locked creation as the data client, with a separate lock so the two
                // clients never wait on each other.
                lock (this.metaServiceLockObject)
                {
                    this._metadataService = this._metadataService ?? new MSDynamicsMetadata.MetadataService();

                    return this._metadataService;
                }
            }
        }

        public string Organisation { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CrmAddress { get; set; }
        public string Domain { get; set; }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Authenticates the specified user name.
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
            // Builds the data service token naming the organisation; AuthenticationType is set
            // here and set again after the token is attached to the client.
            this.dynamicsToken = new MSDynamic.CrmAuthenticationToken();
            this.dynamicsToken.AuthenticationType = 0;
            this.dynamicsToken.OrganizationName = orgname;
            // The CRM 2007 endpoint path is appended to the given address as is, so a trailing
            // slash on crmAddress would give a double slash in the URL.
            this.serviceUrl = string.Format("{0}/mscrmservices/2007/crmservice.asmx", crmAddress);

            if (this.serviceUrl.IndexOf("http://") != 0 && this.serviceUrl.IndexOf("https://") != 0)
            {
                this.serviceUrl = string.Format("http://{0}", this.serviceUrl);
            }

            // Reading dynamicsService here creates the shared client on first use. The Credentials
            // are set through the SoapHttpClientProtocol base type, so the client must derive from
            // it or the cast throws InvalidCastException.
            this.dynamicsService.Url = this.serviceUrl;
            this.dynamicsService.CrmAuthenticationTokenValue = this.dynamicsToken;
            ((System.Web.Services.Protocols.SoapHttpClientProtocol)this.dynamicsService).Credentials =
                new System.Net.NetworkCredential(userName, password, domain);

            this.dynamicsService.CrmAuthenticationTokenValue.AuthenticationType = 0;

            // Repeats the same setup for the metadata service, with its own token type and
            // endpoint path but the same scheme rule and the same domain credentials.
            this.metadataToken = new MSDynamicsMetadata.CrmAuthenticationToken();
            this.metadataToken.AuthenticationType = 0;
            this.metadataToken.OrganizationName = orgname;
            this.metadataUrl = string.Format("{0}/MSCRMServices/2007/MetadataService.asmx", crmAddress);

            if (this.metadataUrl.IndexOf("http://") != 0 && this.metadataUrl.IndexOf("https://") != 0)
            {
                this.metadataUrl = string.Format("http://{0}", this.metadataUrl);
            }

            this.metadataService.Url = this.metadataUrl;
            this.metadataService.CrmAuthenticationTokenValue = this.metadataToken;
            ((System.Web.Services.Protocols.SoapHttpClientProtocol)this.metadataService).Credentials =
                new System.Net.NetworkCredential(userName, password, domain);

            this.metadataService.CrmAuthenticationTokenValue.AuthenticationType = 0;

            // Success is decided by a live WhoAmI call rather than by the setup above, so an
            // unreachable server or rejected credentials make this return false instead of
            // throwing.
            return this.IsLoggedOn();
        }

        public void SaveObject(System.Collections.Generic.Dictionary<string, string> entity)
        {
            throw new System.NotImplementedException();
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
                // Create the request object.
                var request = new MSDynamic.WhoAmIRequest();
                // The as-cast yields null for any other response type; the NullReferenceException
                // that then occurs on UserId is caught below, so that case also returns false.
                var response = this.dynamicsService.Execute(request) as MSDynamic.WhoAmIResponse;
                // A logged-on user comes back with a non-empty id, and Guid.Empty is read as not
                // logged on.
                if (response.UserId != System.Guid.Empty)
                {
                    return true;
                }
                
                return false;
            }
            catch(System.Exception ex)
            {
                // Any failure, whether network, SOAP fault or authentication, is logged and
                // reported as false rather than rethrown.
                log.Error(string.Format("IsLoggedIn failed : {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Checks the log on state against the CRM service
        /// </summary>
        public void Logout()
        {
            this.IsLoggedOn();
        }

        /// <summary>
        /// Finds the specified filter expression.
        /// </summary>
        /// <param name="filterExpression">
        /// The filter expression.
        /// </param>
        /// <param name="id">
        /// The identifier.
        /// </param>
        /// <param name="pageNumber">
        /// The page number.
        /// </param>
        /// <param name="recordsPerPage">
        /// The records per page.
        /// </param>
        /// <returns>
        /// The <see cref="MSDynamic.RetrieveMultipleResponse"/>.
        /// </returns>
        public MSDynamic.RetrieveMultipleResponse Find(MSDynamic.FilterExpression filterExpression, string id, int pageNumber, int recordsPerPage)
        {
            // Requests every column of entity type id for one page of recordsPerPage rows at
            // pageNumber, and asks the server for the total record count so callers can work out
            // how many pages exist; for example, page 2 with 50 per page asks for the second block
            // of 50.
            var qry = new MSDynamic.QueryExpression
            {
                ColumnSet = new MSDynamic.AllColumns(),
                EntityName = id,
                Criteria = filterExpression,
                PageInfo = new MSDynamic.PagingInfo
                {
                    Count = recordsPerPage,
                    PageNumber = pageNumber,
                    ReturnTotalRecordCount = true
                }
            };

            var req = new MSDynamic.RetrieveMultipleRequest();
            req.Query = qry;
            // Asks for DynamicEntity results so records can be read without compiled entity
            // classes. Service exceptions are not caught here and reach the caller, and a response
            // of another type becomes null through the as-cast.
            req.ReturnDynamicEntities = true;

            return this.dynamicsService.Execute(req) as MSDynamic.RetrieveMultipleResponse;
        }

        public MSDynamicsMetadata.RetrieveAllEntitiesResponse Find()
        {
            // Stays null when the SOAP call fails, so callers must handle a null result.
            MSDynamicsMetadata.RetrieveAllEntitiesResponse rtnVal = null;
            // Asks only for entity-level metadata in its published state, not for attribute
            // details.
            var req = new MSDynamicsMetadata.RetrieveAllEntitiesRequest
            {
                RetrieveAsIfPublished = false,
                MetadataItems = MSDynamicsMetadata.MetadataItems.EntitiesOnly
            };

            try
            {
                rtnVal = this.metadataService.Execute(req) as MSDynamicsMetadata.RetrieveAllEntitiesResponse;
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                // The request to MS Dynamics gets this error, we need to swallow it.
                // Error Description: This action cannot be called while the server is still initializing.Please try again later. Fault Code: 100001
            }

            return rtnVal;
        }

        public System.Collections.Concurrent.ConcurrentBag<MSCRMConnector.ek_MetadataService.RetrieveEntityResponse> Find(System.Collections.Generic.IEnumerable<string> entityNames)
        {
            // Responses arrive from several worker threads at once, which is why a thread-safe bag
            // is used; its order does not follow entityNames.
            var listOfResponses = new System.Collections.Concurrent.ConcurrentBag<MSCRMConnector.ek_MetadataService.RetrieveEntityResponse>();

            // Serialises the Debug output of the parallel workers so that each write runs one at a
            // time.
            var logLock = new System.Object();

            try
            {
                // Each name becomes its own RetrieveEntity request with all entity items, run in
                // parallel through PLINQ; all workers share the one metadata client.
                entityNames.AsParallel().ForAll(entity =>
                {
                    MSDynamicsMetadata.RetrieveEntityRequest entityRetrievalRequest = new MSDynamicsMetadata.RetrieveEntityRequest
                    {
                        LogicalName = entity,
                        EntityItems = MSDynamicsMetadata.EntityItems.All
                    };

                    MSDynamicsMetadata.RetrieveEntityResponse response = null;
                    lock (logLock)
                    {
                        System.Diagnostics.Debug.WriteLine(entity);
                    }
                    try
                    {
                        response = this.metadataService.Execute(entityRetrievalRequest) as MSDynamicsMetadata.RetrieveEntityResponse;
                        // A null response, which comes from an unexpected response type, is
                        // skipped rather than added.
                        if (response != null)
                        {
                            listOfResponses.Add(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        lock (logLock)
                        {
                            System.Diagnostics.Debug.WriteLine(ex.Message);
                        }
                        // A failure for one entity is logged and ends only that entity's work. The
                        // other names still run, and the failing name is simply absent from the
                        // result.
                        log.Error(string.Format("Find failed for {0} : {1}", entity, ex.Message));
                        return;
                    }

                    lock (logLock)
                    {
                        System.Diagnostics.Debug.WriteLine("Complete");
                    }
                });
            }
            catch (AggregateException ae)
            {
                // Only exceptions that escape the per-entity handler reach here. Their messages
                // are joined into one log line, for example Errors occurred: a,b, with a trailing
                // comma, and whatever was collected so far is still returned.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("Errors occurred: ");
                ae.InnerExceptions.ToList().ForEach(exc =>
                {
                    sb.Append(exc.Message);
                    sb.Append(",");
                });
                log.Error(sb.ToString());
            }

            return listOfResponses;
        }

        public System.Collections.Generic.List<Message> Create(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> Objs)
        {
            // Since each Create makes a web service call, parallelising is improving speed.
            System.Collections.Concurrent.ConcurrentBag<Message> listOfMessages = new System.Collections.Concurrent.ConcurrentBag<Message>();

            try
            {
                // have benchmarked where breakpoint is where time becomes optimal for parallelism.
                // for anything less than 10 records - optimal for debugging.
                if (Objs.Count <= 10)
                {
                    // In this path, an exception thrown outside InvokeCreateRequest's own
                    // handlers, such as a missing id key, stops the loop, so later records are not
                    // sent.
                    foreach (var instance in Objs)
                    {
                        this.InvokeCreateRequest(listOfMessages, instance);
                    }
                }
                else
                {
                    // Exceptions from parallel workers arrive wrapped in an AggregateException and
                    // are caught below as a single error message.
                    Objs.AsParallel().ForAll(instance =>
                    {
                        this.InvokeCreateRequest(listOfMessages, instance);
                    });
                }
            }
            catch (System.Exception ex)
            {
                // Adds one message prefixed error: next to the per-record messages already
                // collected, so the caller gets the partial results plus the failure.
                listOfMessages.Add(new Message { Record = "error:" + ex.Message });
            }

            return listOfMessages.ToList();
        }

        /// <summary>
        /// Adds one Message to rtnVal for each record whose entity could be built: an error:
        /// message when the service call throws, and otherwise a success message or an
        /// unknown-issue message.
        /// </summary>
        private void InvokeCreateRequest(System.Collections.Concurrent.ConcurrentBag<Message> rtnVal, System.Collections.Generic.Dictionary<string, string> instance)
        {
            var lockObject = new object();
            lock (lockObject)
            {
                // Building the entity happens outside the try below, so a missing id key or a
                // failed metadata lookup propagates to the list-based Create method rather than
                // producing a per-record message.
                var target = this.Create<MSDynamic.DynamicEntity>(instance);
                var dynamicTarget = new MSDynamic.TargetCreateDynamic() { Entity = target };
                var req = new MSDynamic.CreateRequest { Target = dynamicTarget };
                MSCRMConnector.ek_CrmService.CreateResponse response = null;
                try
                {
                    // On a SOAP fault the text of the fault's Detail element is reported instead
                    // of the exception message; any other exception reports its Message.
                    response = this.dynamicsService.Execute(req) as MSCRMConnector.ek_CrmService.CreateResponse;
                }
                catch (System.Web.Services.Protocols.SoapException soap)
                {
                    lock (lockObject)
                    {
                        rtnVal.Add(new Message { Record = "error:" + soap.Detail.InnerText });
                    }
                    return;
                }
                catch (System.Exception e)
                {
                    lock (lockObject)
                    {
                        rtnVal.Add(new Message { Record = "error:" + e.Message });
                    }
                    return;
                }

                lock (lockObject)
                {
                    var msg = new Message();
                    // An empty id returned with no exception is treated as a failed save and
                    // reported with a fixed message instead of an id.
                    if (response.id == System.Guid.Empty)
                    {
                        msg.Record = "An unknown issue occured on MS Dynamics endpoint, resulting in no entity being saved.";
                    }
                    else
                    {
                        // For example, an entity named contact yields Created entity type:
                        // contact, with an id of, followed by the new Guid in its default
                        // hyphenated form.
                        msg.Record = string.Format("Created entity type: {0}, with an id of {1}",
                            target.Name, response.id.ToString());
                    }
                    rtnVal.Add(msg);
                }
            }
        }

        public T Create<T>(System.Collections.Generic.Dictionary<string, string> instance) where T : class
        {
            // Only DynamicEntity is accepted as T; any other type throws ArgumentException before
            // the dictionary is read.
            if (typeof(T) != (typeof(MSDynamic.DynamicEntity)))
            {
                throw new ArgumentException(string.Format("This type: {0}, only supports {1}",
                    typeof(T).FullName, typeof(MSDynamic.DynamicEntity).FullName));
            }

            // The dictionary's id entry holds the entity's logical name, not a record id, and the
            // indexer throws KeyNotFoundException when that entry is absent.
            var name = instance["id"];
            var rtnVal = new MSDynamic.DynamicEntity();
            rtnVal.Name = name;

            if (instance.Any())
            {
                // Each call fetches the entity's full metadata from the server, so creating many
                // records of one type repeats this lookup once per record.
                var response = RequestEntity(name);
                // Without metadata or attributes, the entity is returned with its name but no
                // properties, and the create request is still sent.
                if (response != null && response.EntityMetadata != null && response.EntityMetadata.Attributes != null)
                {
                    IEnumerable<MSDynamic.Property> lstProps = CreateProperties(instance, response);
                    rtnVal.Properties = lstProps.ToArray();
                }
            }

            return rtnVal as T;
        }

        private MSCRMConnector.ek_MetadataService.RetrieveEntityResponse RequestEntity(string name)
        {
            // RetrieveAsIfPublished true returns the latest unpublished customisations, so newly
            // added attributes can be matched before they are published.
            var request = new MSCRMConnector.ek_MetadataService.RetrieveEntityRequest
            {
                EntityItems = MSCRMConnector.ek_MetadataService.EntityItems.All,
                LogicalName = name,
                RetrieveAsIfPublished = true
            };

            return this.metadataService.Execute(request) as MSCRMConnector.ek_MetadataService.RetrieveEntityResponse;
        }

        private System.Collections.Generic.IEnumerable<MSCRMConnector.ek_CrmService.Property> CreateProperties(System.Collections.Generic.Dictionary<string, string> instance, MSCRMConnector.ek_MetadataService.RetrieveEntityResponse response)
        {
            System.Collections.Generic.List<MSCRMConnector.ek_CrmService.Property> rtnList = new System.Collections.Generic.List<MSCRMConnector.ek_CrmService.Property>();

            // Entries with null values are dropped before matching, so a null never reaches the
            // conversions below.
            var instanceValues = instance.Where(f => f.Value != null);
            foreach (var field in instanceValues)
            {
                MSCRMConnector.ek_CrmService.Property output = null;
                // Keys are matched to attribute logical names by exact, case-sensitive comparison.
                // A key with no matching attribute, including id unless the entity has such an
                // attribute, produces no property.
                var attributeMetadata = response.EntityMetadata.Attributes.FirstOrDefault(a => a.LogicalName == field.Key);
                if (attributeMetadata != null)
                {
                    // Based on our Test CRM with all standard fields they had the following attribute types,
                    //  Boolean, DateTime, Integer, Lookup, Picklist, PrimaryKey, State, Status, String
                    switch(attributeMetadata.AttributeType.Value)
                    {
                        // Each case converts the string to the CRM type of that attribute. A value
                        // that fails to parse leaves output null and the field is dropped without
                        // notice: for example, 42 becomes CrmNumber 42 while 4x is skipped.
                        // Attribute types not listed here are dropped the same way.
                        case MSCRMConnector.ek_MetadataService.AttributeType.Integer:
                            int intval = 0;
                            // Parsing uses the current culture's number rules and rejects values
                            // outside the Int32 range.
                            if (int.TryParse(field.Value.ToString(), out intval))
                            {
                                output = new MSCRMConnector.ek_CrmService.CrmNumberProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.CrmNumber
                                    {
                                        Value = intval
                                    }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.String:
                            var stringProperty = new MSCRMConnector.ek_CrmService.StringProperty
                            {
                                Value = field.Value.ToString()
                            };
                            output = stringProperty;
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.Picklist:
                            // Picklist and Status options are sent as integer values, so the
                            // dictionary must hold the option number rather than its label.
                            if (int.TryParse(field.Value.ToString(), out intval))
                            {
                                output = new MSCRMConnector.ek_CrmService.PicklistProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.Picklist
                                    {
                                        Value = intval
                                    }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.Status:
                            if (int.TryParse(field.Value.ToString(), out intval))
                            {
                                output = new MSCRMConnector.ek_CrmService.StatusProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.Status
                                    {
                                        Value = intval
                                    }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.DateTime:
                            DateTime dtval;
                            // The date is parsed with the current culture, then written in the
                            // invariant sortable pattern yyyy-MM-ddTHH:mm:ss with no time zone
                            // offset.
                            if (DateTime.TryParse(field.Value.ToString(), out dtval))
                            {
                                output = new MSCRMConnector.ek_CrmService.CrmDateTimeProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.CrmDateTime
                                    {
                                        Value = dtval.ToString("s", System.Globalization.CultureInfo.InvariantCulture),
                                    }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.PrimaryKey:
                            System.Guid gdval;
                            if (System.Guid.TryParse(field.Value.ToString(), out gdval))
                            {
                                output = new MSCRMConnector.ek_CrmService.UniqueIdentifierProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.UniqueIdentifier { Value = gdval }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.State:
                            // State is passed through as the raw string, unlike Status, which must
                            // be numeric.
                            var stateProperty = new MSCRMConnector.ek_CrmService.StateProperty
                            {
                                Value = field.Value.ToString()
                            };
                            output = stateProperty;
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.Boolean:
                            bool boolval;
                            // bool.TryParse accepts only true or false in any letter case, so
                            // values such as 1 or yes are dropped.
                            if (bool.TryParse(field.Value.ToString(), out boolval))
                            {
                                output = new MSCRMConnector.ek_CrmService.CrmBooleanProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.CrmBoolean
                                    {
                                        Value = boolval
                                    }
                                };
                            }
                            break;
                        case MSCRMConnector.ek_MetadataService.AttributeType.Lookup:
                            // The Lookup is given only the target Guid; no target entity type is
                            // set on it.
                            if (System.Guid.TryParse(field.Value.ToString(), out gdval))
                            {
                                output = new MSCRMConnector.ek_CrmService.LookupProperty
                                {
                                    Value = new MSCRMConnector.ek_CrmService.Lookup(){Value = gdval}
                                };
                            }
                            break;
                    }

                    // Only a field that converted successfully gets its name set to the dictionary
                    // key and is added to the list.
                    if (output != null)
                    {
                        output.Name = field.Key;
                        rtnList.Add(output);
                    }
                }
            }
            return rtnList;
        }

        #endregion Public Methods and Operators
    }
}
