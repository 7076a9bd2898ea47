/*
 * Internal enum of three lowercase entity kinds: account, contact, lead.
 */
namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses
{
    internal enum EntityObjectType
    {
        account,
        contact,
        lead
    }
}
