namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum OrderCloseState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Open,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Completed,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Canceled,
    }
}
