// Stand-in for Microsoft.PowerPlatform.Dataverse.Client.ServiceClient: Dynamics CRM and its sign-in (Azure AD or
// on-premises AD) can't be reached here. It signs in any user with a password and works on an in-memory
// organization, shared by every client of the same address (see Organization.cs).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security;
using System.ServiceModel;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.PowerPlatform.Dataverse.Client.Auth;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;

namespace Microsoft.PowerPlatform.Dataverse.Client.Auth
{
    public enum PromptBehavior
    {
        Auto,
        Always,
        Never,
        RefreshSession,
        SelectAccount
    }
}

namespace Microsoft.PowerPlatform.Dataverse.Client
{
    public class ServiceClient : IOrganizationService, IDisposable
    {
        private readonly Organization _organization;
        private readonly Guid _userId;

        /// <summary>Connects with a connection string: Url, Username and Password (AuthType OAuth or AD).</summary>
        public ServiceClient(string dataverseConnectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = dataverseConnectionString };
            // Only Url, Username, Password and Domain are read, so AuthType and every other key
            // are ignored, unlike the real client, which picks its sign-in from AuthType.
            var parts = builder.Keys.Cast<string>().ToDictionary(k => k, k => builder[k].ToString(), StringComparer.OrdinalIgnoreCase);
            parts.TryGetValue("Url", out var url);
            parts.TryGetValue("Username", out var userName);
            parts.TryGetValue("Password", out var password);
            if (parts.TryGetValue("Domain", out var domain) && !string.IsNullOrEmpty(domain))
                userName = domain + "\\" + userName;
            (_organization, _userId) = SignIn(url, userName, password);
        }

        /// <summary>
        /// The clientId, redirectUri, promptBehavior, useUniqueInstance and useDefaultCreds
        /// arguments are ignored in this stub, while the real client uses them to run its OAuth
        /// sign-in.
        /// </summary>
        public ServiceClient(string userId, SecureString password, Uri hostUri, bool useUniqueInstance, string clientId,
            Uri redirectUri, PromptBehavior promptBehavior, bool useDefaultCreds = false)
        {
            (_organization, _userId) = SignIn(hostUri?.ToString(), userId, new System.Net.NetworkCredential(string.Empty, password).Password);
        }

        public bool IsReady => _userId != Guid.Empty;

        public string LastError { get; private set; }

        public static SecureString MakeSecureString(string pass)
        {
            var secure = new SecureString();
            foreach (var c in pass ?? string.Empty)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        private (Organization, Guid) SignIn(string url, string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(url) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                LastError = "Unable to login to Dynamics CRM: the address, user name and password are required";
                return (null, Guid.Empty);
            }
            var organization = Organization.At(url);
            return (organization, organization.UserId(userName));
        }

        private Organization Connected
        {
            get
            {
                if (!IsReady)
                    throw new InvalidOperationException(LastError);
                return _organization;
            }
        }

        public Guid Create(Entity entity)
        {
            return Connected.Create(entity);
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            return Connected.Retrieve(entityName, id, columnSet);
        }

        public void Update(Entity entity)
        {
            Connected.Update(entity);
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            var organization = Connected;
            OrganizationResponse response;
            switch (request)
            {
                case WhoAmIRequest _:
                    response = new WhoAmIResponse();
                    response.Results["UserId"] = _userId;
                    response.Results["OrganizationId"] = organization.Id;
                    break;
                case RetrieveEntityRequest entityRequest:
                    response = new RetrieveEntityResponse();
                    response.Results["EntityMetadata"] = organization.Metadata(entityRequest.LogicalName);
                    break;
                case RetrieveAttributeRequest attributeRequest:
                    response = new RetrieveAttributeResponse();
                    response.Results["AttributeMetadata"] = organization.Metadata(attributeRequest.EntityLogicalName).Attributes
                        .FirstOrDefault(a => a.LogicalName == attributeRequest.LogicalName)
                        ?? throw Organization.Fault($"Could not find attribute {attributeRequest.LogicalName} for entity {attributeRequest.EntityLogicalName}");
                    break;
                case RetrieveVersionRequest _:
                    response = new RetrieveVersionResponse();
                    response.Results["Version"] = Organization.Version;
                    break;
                // Any other request throws a fault in this stub, while the real client sends every
                // request to the service.
                default:
                    throw Organization.Fault($"The request {request.RequestName} is not supported here");
            }
            response.ResponseName = request.RequestName;
            return response;
        }

        /// <summary>
        /// Delete, Associate, Disassociate and RetrieveMultiple throw NotSupportedException in this
        /// stub, unlike the real client, which sends them to the service.
        /// </summary>
        public void Delete(string entityName, Guid id)
        {
            throw new NotSupportedException();
        }

        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw new NotSupportedException();
        }

        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw new NotSupportedException();
        }

        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does nothing here, while the real client releases its connection.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
