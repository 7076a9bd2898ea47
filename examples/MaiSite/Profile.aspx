<%@ Page Language="C#" %>
<%@ Import Namespace="System.Linq" %>
<%-- The visitor groups' part: the contact lists, a list's columns (list=0, 1 or 2) and the current profile. --%>
<script runat="server">
    protected EPiServer.MarketingAutomationIntegration.Services.IProviderServices Services =
        EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<EPiServer.MarketingAutomationIntegration.Services.IProviderServices>();
    protected int ListId;
    protected EPiServer.MarketingAutomationIntegration.Core.DataClasses.Profile CurrentProfile;
    protected bool Ready = EPiServer.MarketingAutomationIntegration.Core.WorkingContext.Current.ActiveProvider.IsReady();

    void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Request["list"], out ListId);
        if (Ready)
            CurrentProfile = Services.ProfileService.GetCurrentProfile(ListId);
    }
</script>
<!DOCTYPE html>
<html>
<body>
    <h2>Contact lists</h2>
    <ul><% foreach (var list in Services.ListService.GetContactLists()) { %><li><%: list.Id %>: <%: list.Name %></li><% } %></ul>
    <% if (!Ready) { %><p>The provider is not set up yet.</p><% } else { %>
    <h2>Columns of list <%: ListId %></h2>
    <ul><% foreach (var column in Services.ListService.GetListColumns(ListId)) { %><li><%: column %></li><% } %></ul>
    <h2>Current profile</h2>
    <% if (CurrentProfile == null) { %><p>No tracked profile.</p><% } else { %>
    <dl><% foreach (var column in CurrentProfile.Columns) { %><dt><%: column.Key %></dt><dd><%: column.Value %></dd><% } %></dl>
    <% } %>
    <% } %>
</body>
</html>
