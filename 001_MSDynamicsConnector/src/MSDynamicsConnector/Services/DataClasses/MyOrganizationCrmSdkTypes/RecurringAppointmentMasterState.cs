using System.Runtime.Serialization;

namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{
    [DataContract]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum RecurringAppointmentMasterState
    {
        [EnumMember]
        Open,

        [EnumMember]
        Completed,

        [EnumMember]
        Canceled,

        [EnumMember]
        Scheduled,
    }
}
