<%@ Page Language="C#" %>
<%@ Register TagPrefix="msd" TagName="Settings" Src="~/Views/Admin/Settings.ascx" %>
<%-- The MAI admin's part: its settings page hosts the active provider's settings control. --%>
<!DOCTYPE html>
<html>
<head><title>Marketing Automation settings</title></head>
<body>
    <form id="settingsForm" runat="server">
        <msd:Settings ID="providerSettings" runat="server" />
    </form>
</body>
</html>
