using Microsoft.Xrm.Sdk;

namespace Episerver.Marketing.Connector.MSDynamics.Services
{
    /// <summary>
    /// Interface for the MSDynamics authentication service
    /// </summary>
    public interface IMSDynamicsAuthenticationService
    {
        /// <summary>
        /// Authenticate with the CRM site using the passed in user name and password
        /// </summary>
        /// <param name="userName">The user name credential</param>
        /// <param name="password">The password credential</param>
        /// <param name="crmAddress">CRM Address credential</param>
        /// <param name="applicationId">CRM applicationId credential</param>
        void Authenticate(string userName, string password, string crmAddress, string applicationId);

        /// <summary>
        /// Check whether the proxy is authenticated
        /// </summary>
        /// <returns>Returns true if authenticated, otherwise false</returns>
        bool IsAuthenticated();
    }
}
