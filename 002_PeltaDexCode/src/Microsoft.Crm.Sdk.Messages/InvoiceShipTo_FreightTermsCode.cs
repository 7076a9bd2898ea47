namespace Microsoft.Crm.Sdk.Messages
{
	using System.Runtime.Serialization;
	
	
	/// <summary>
	/// 'InvoiceShipTo_FreightTermsCode'.<br />
	/// Shows the freight or shipping terms for the invoice.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum InvoiceShipTo_FreightTermsCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DefaultValue = 1,
	}
}
