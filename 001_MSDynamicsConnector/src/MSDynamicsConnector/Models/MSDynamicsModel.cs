/*
 * Form model for connector settings, bound by the controller below and copied to and from stored
 * credential fields.
 */
namespace Episerver.Marketing.Connector.MSDynamics.Internal
{
    public class MSDynamicsModel : BaseConnectorModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ApplicationId { get; set; }
        public string CrmAddress { get; set; }
        public string RedirectUrl { get; set; }
        public bool UpdateEntity { get; set; }
    }
}
