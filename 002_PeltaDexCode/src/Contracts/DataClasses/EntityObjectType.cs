/*
 * Names the three record kinds that the service's Describe and SaveEntity calls accept.
 */
namespace EPiServer.MarketingAutomation.MSDynamicsService.Contracts.DataClasses
{

	public enum EntityObjectType
	{
		lead,
		account,
		contact
	}
}
