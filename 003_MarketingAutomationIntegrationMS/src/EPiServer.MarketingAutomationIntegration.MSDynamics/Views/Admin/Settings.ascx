<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Settings.ascx.cs" Inherits="EPiServer.MarketingAutomationIntegration.MSDynamics.Views.Admin.Settings" %>
<asp:PlaceHolder ID="uxSettings" runat="server" Visible="false">
    <p id="pErrorMessage" runat="server" class="error" visible="false"></p>
    <p id="pStatusMessage" runat="server" class="status" visible="false"><%= Translate("/EPiServer/MSDynamics/admin/savedsettings") %></p>
    <p>
        <asp:Label ID="lblUserName" runat="server" AssociatedControlID="uxUserName" />
        <asp:TextBox ID="uxUserName" runat="server" />
        <asp:RequiredFieldValidator ID="userNamerequired" runat="server" ControlToValidate="uxUserName" ErrorMessage="The user name is required." EnableClientScript="false" />
    </p>
    <p>
        <asp:Label ID="lblPassword" runat="server" AssociatedControlID="uxPassword" />
        <asp:TextBox ID="uxPassword" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="passwordRequired" runat="server" ControlToValidate="uxPassword" ErrorMessage="The password is required." EnableClientScript="false" />
    </p>
    <p>
        <asp:Label ID="lblDomain" runat="server" AssociatedControlID="uxDomain" />
        <asp:TextBox ID="uxDomain" runat="server" />
        <asp:RequiredFieldValidator ID="domainRequired" runat="server" ControlToValidate="uxDomain" ErrorMessage="The domain is required." EnableClientScript="false" />
    </p>
    <p>
        <asp:Label ID="lblOrganization" runat="server" AssociatedControlID="uxOrganization" />
        <asp:TextBox ID="uxOrganization" runat="server" />
        <asp:RequiredFieldValidator ID="organizationRequired" runat="server" ControlToValidate="uxOrganization" ErrorMessage="The organization is required." EnableClientScript="false" />
    </p>
    <p>
        <asp:Label ID="lblCrmAddress" runat="server" AssociatedControlID="uxCrmAddress" />
        <asp:TextBox ID="uxCrmAddress" runat="server" />
        <asp:RequiredFieldValidator ID="crmAddressRequired" runat="server" ControlToValidate="uxCrmAddress" ErrorMessage="The CRM address is required." EnableClientScript="false" />
    </p>
    <asp:Button ID="uxSave" runat="server" OnClick="uxSave_OnClick" />
</asp:PlaceHolder>
