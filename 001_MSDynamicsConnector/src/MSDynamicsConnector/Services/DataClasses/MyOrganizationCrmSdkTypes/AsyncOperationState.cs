namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum AsyncOperationState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ready,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Suspended,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Locked,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Completed,
    }
}
