namespace Microsoft.Crm.Sdk.Messages
{
	
	
	/// <summary>
	/// 'IncidentContractServiceLevelCode'.<br />
	/// Customer SLA
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum IncidentContractServiceLevelCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Gold = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Silver = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Bronze = 3,
	}
}
