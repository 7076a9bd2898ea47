namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum ContractDetailState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Existing,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Renewed,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Canceled,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Expired,
    }
}
