namespace Microsoft.Crm.Sdk.Messages
{
	
	
	/// <summary>
	/// 'InvoiceDetailShipTo_FreightTermsCode'.<br />
	/// Shows the freight or shipping terms for the invoice.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
	public enum InvoiceDetailShipTo_FreightTermsCode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FOB = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NoCharge = 2,
	}
}
