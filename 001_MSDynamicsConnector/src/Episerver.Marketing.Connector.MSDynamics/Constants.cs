/*
 * Fixed connector GUID, returned as the connector's Id and used to fetch its active credentials.
 */
using System;

namespace Episerver.Marketing.Connector.MSDynamics
{
    public static class Constants
    {
        public static Guid MSDynamicsConnectorId
        {
            get
            {
                return new Guid("d6e4d762-247f-4c51-9abe-75f6fbd39969");
            }
        }
    }
}
