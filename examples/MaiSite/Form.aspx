<%@ Page Language="C#" %>
<%@ Import Namespace="System.Linq" %>
<%-- XForms' part: a posted form (form=lead, account or contact, and its fields) raises ProcessXFormData. --%>
<script runat="server">
    protected string Result = "Post the form's fields, with form=lead, account or contact.";

    void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod != "POST")
            return;
        var form = EPiServer.XForms.XForm.GetForms().First(f => f.FormName == Request.Form["form"]);
        var xml = new System.Xml.XmlDocument();
        var instance = xml.AppendChild(xml.CreateElement("root")).AppendChild(xml.CreateElement("instance"));
        foreach (var field in Request.Form.AllKeys.Where(k => k != "form"))
            instance.AppendChild(xml.CreateElement(field)).InnerText = Request.Form[field];
        try
        {
            var data = new EPiServer.XForms.XFormData { FormId = form.Id, Data = xml };
            EPiServer.MarketingAutomationIntegration.Core.WorkingContext.Current.ActiveProvider.ProcessXFormData(this, new EPiServer.XForms.Util.XFormDataEventArgs(data));
            Result = "The form was sent to " + form.Folder.Name + ".";
        }
        catch (ArgumentException ex)
        {
            Response.StatusCode = 400;
            Result = ex.Message;
        }
    }
</script>
<!DOCTYPE html>
<html><body><p><%: Result %></p></body></html>
