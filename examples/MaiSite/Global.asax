<%@ Application Language="C#" %>
<script runat="server">
    // What the CMS and the Marketing Automation Integration framework do at start: the service container, the
    // provider's Init, the provider made the active one; and the site's XForms, one per CRM object type.
    void Application_Start(object sender, EventArgs e)
    {
        var context = EPiServer.ServiceLocation.ServiceLocator.Initialize(typeof(EPiServer.MarketingAutomationIntegration.MSDynamicsProvider).Assembly);
        var provider = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<EPiServer.MarketingAutomationIntegration.Core.IProvider>();
        provider.Init(context);
        EPiServer.MarketingAutomationIntegration.Core.WorkingContext.Current.ActiveProvider = provider;
        foreach (var type in new[] { "lead", "account", "contact" })
        {
            new EPiServer.XForms.XForm
            {
                FormName = type,
                Folder = new EPiServer.XForms.XFormFolder { Name = "[MSDynamics] " + type },
                MarketingAutomationData = "MSDynamics/" + type
            }.Save();
        }
    }
</script>
