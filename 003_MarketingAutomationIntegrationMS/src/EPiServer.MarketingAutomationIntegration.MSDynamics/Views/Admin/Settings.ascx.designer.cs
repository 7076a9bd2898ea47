namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Views.Admin
{
    public partial class Settings
    {
        protected global::System.Web.UI.WebControls.PlaceHolder uxSettings;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pErrorMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pStatusMessage;
        protected global::System.Web.UI.WebControls.Label lblUserName;
        protected global::System.Web.UI.WebControls.TextBox uxUserName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator userNamerequired;
        protected global::System.Web.UI.WebControls.Label lblPassword;
        protected global::System.Web.UI.WebControls.TextBox uxPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator passwordRequired;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::System.Web.UI.WebControls.TextBox uxDomain;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator domainRequired;
        protected global::System.Web.UI.WebControls.Label lblOrganization;
        protected global::System.Web.UI.WebControls.TextBox uxOrganization;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator organizationRequired;
        protected global::System.Web.UI.WebControls.Label lblCrmAddress;
        protected global::System.Web.UI.WebControls.TextBox uxCrmAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator crmAddressRequired;
        protected global::System.Web.UI.WebControls.Button uxSave;
    }
}
