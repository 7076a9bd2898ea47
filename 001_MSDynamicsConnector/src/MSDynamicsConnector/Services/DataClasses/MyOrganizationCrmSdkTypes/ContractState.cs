namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum ContractState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Draft,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoiced,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Active,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OnHold,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Canceled,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Expired,
    }
}
