/*
 * Connection settings read from one instance's credential fields; the repository uses them to
 * build the Dynamics service client.
 */
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses
{
    [ExcludeFromCodeCoverage]
    public class DynamicsConfiguration
    {
        public string ServerAddress { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string RedirectUrl { get; set; }

        public string ApplicationId { get; set; }

        internal short AuthFailureCount { get; set; }
    }
}
