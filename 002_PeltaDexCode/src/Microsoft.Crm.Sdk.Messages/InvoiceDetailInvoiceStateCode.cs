namespace Microsoft.Crm.Sdk.Messages
{
	using System.Runtime.Serialization;
	
	
	/// <summary>
	/// 'InvoiceDetailInvoiceStateCode'.<br />
	/// Invoice state values.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum InvoiceDetailInvoiceStateCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Closed_deprecated = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Paid = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Canceled = 3,
	}
}
