using EPiServer.PlugIn;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Hosting;
using Episerver.Marketing.Connector.Framework.UI;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.MSDynamics;
using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.MSDynamics.Views.Admin
{
    /// <summary>
    /// MSDynamics Settings class
    /// </summary>
    [GuiPlugIn(
        Area = PlugInArea.AdminMenu | PlugInArea.AdminConfigMenu,
        DisplayName = "MSDynamics Connector",
        UrlFromModuleFolder = "Views/Admin/Settings.aspx",
        LanguagePath = "/episerver/msdynamics/admin")]
    public class Settings : MarketingConnectorWebFormBase<SettingsControl, MSDynamicsConnector>
    {
    }
}
