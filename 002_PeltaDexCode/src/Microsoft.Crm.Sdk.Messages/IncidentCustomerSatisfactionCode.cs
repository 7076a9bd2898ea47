namespace Microsoft.Crm.Sdk.Messages
{
	
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum IncidentCustomerSatisfactionCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VerySatisfied = 5,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Satisfied = 4,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Neutral = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Dissatisfied = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VeryDissatisfied = 1,
	}
}
