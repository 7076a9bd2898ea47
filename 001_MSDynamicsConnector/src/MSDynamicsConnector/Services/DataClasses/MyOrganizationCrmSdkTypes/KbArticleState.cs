namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public enum KbArticleState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Draft = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unapproved = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Published = 3,
    }
}
