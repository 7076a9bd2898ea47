using System;

using Microsoft.Xrm.Sdk;

using Episerver.Marketing.Common.Exceptions;

using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    /// <summary>
    /// Service to manage the MSDynamics authentication
    /// </summary>
    public class MSDynamicsAuthenticationService : IMSDynamicsAuthenticationService
    {
        private readonly IMSDynamicsServiceHelper _serviceHelper;

        /// <summary>
        /// Constructs the MSDynamicsAuthenticationService
        /// using dependency injection to inject the helper instance
        /// </summary>
        /// <param name="serviceHelper">
        /// The service helper instance used to reach the CRM
        /// </param>
        public MSDynamicsAuthenticationService(IMSDynamicsServiceHelper serviceHelper)
        {
            _serviceHelper = serviceHelper;
        }

        /// <summary>
        /// Check whether the proxy is authenticated
        /// </summary>
        /// <returns>true/false</returns>
        public bool IsAuthenticated()
        {
            try
            {
                // An empty Guid means there are no valid credentials or the proxy is not set up,
                // so it counts as not authenticated.
                Guid user = _serviceHelper.GetUser();
                return user != Guid.Empty;
            }
            catch
            {
                // Swallow exception as this is used only to check status
                return false;
            }
        }

        /// <summary>
        /// Authenticate with the CRM site using the passed in UserName/Password
        /// </summary>
        /// <param name="userName">The user name credential</param>
        /// <param name="password">The password credential</param>
        /// <param name="crmAddress">CRM Address credential</param>
        /// <param name="appId">Application Id credential</param>
        public void Authenticate(string userName, string password, string crmAddress, string appId)
        {
            if (crmAddress.ToLower().EndsWith(".dynamics.com", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    _serviceHelper.SetCrmServiceClient(userName, password, crmAddress, appId);
                }
                catch (Exception ex)
                {
                    // The inner exception is preferred when present, giving a message such as
                    // "Error authenticating with CRM - " followed by the inner message.
                    if (ex.InnerException != null)
                    {
                        throw new ConfigurationInvalidException(
                            "Error authenticating with CRM - " +
                            ex.InnerException.Message,
                            ex.InnerException);
                    }
                    throw new ConfigurationInvalidException(
                        "Error authenticating with CRM - " +
                        ex.Message,
                        ex);
                }
            }
            else
            {
                throw new ConfigurationInvalidException("Unsupported or invalid CRM installation");
            }
        }
    }
}
