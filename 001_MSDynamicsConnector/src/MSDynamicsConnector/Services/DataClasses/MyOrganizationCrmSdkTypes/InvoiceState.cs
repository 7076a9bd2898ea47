namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum InvoiceState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Active,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Closed,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paid,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Canceled,
    }
}
