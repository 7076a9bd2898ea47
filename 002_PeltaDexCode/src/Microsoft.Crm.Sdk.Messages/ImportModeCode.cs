namespace Microsoft.Crm.Sdk.Messages
{
	
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum ImportModeCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Create = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Update = 1,
	}
}
