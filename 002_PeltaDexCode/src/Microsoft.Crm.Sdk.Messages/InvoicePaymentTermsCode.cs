namespace Microsoft.Crm.Sdk.Messages
{
	using System.Runtime.Serialization;
	
	
	/// <summary>
	/// 'InvoicePaymentTermsCode'.<br />
	/// Shows the terms agreed upon between the customer and buyer for payment on this invoice.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum InvoicePaymentTermsCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Net30 = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		_210Net30 = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Net45 = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Net60 = 4,
	}
}
