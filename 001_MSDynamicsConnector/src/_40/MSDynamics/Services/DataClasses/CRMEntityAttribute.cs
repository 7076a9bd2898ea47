using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses
{
    [ExcludeFromCodeCoverage]
    public class EntityAttribute
    {
        public string DisplayName { get; set; }

        public string Value { get; set; }
    }
}
