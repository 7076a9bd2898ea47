/*
 * Checks Settings.ascx against the Settings control. Its server-side control ids must match the
 * control fields the class declares, and the markup must wire the save handler and mask the
 * password box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Views.Admin;
using Xunit;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Tests
{
    public class SettingsMarkupTests
    {
        [Fact] // the markup holds exactly the controls its code-behind declares, and posts to uxSave_OnClick
        public void SettingsAscx_DeclaresTheDesignersControls()
        {
            var markup = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ascx"));
            // Matches, without regard to case, an id attribute followed in the same tag by
            // runat="server"; sorting both lists makes the comparison ignore order but not
            // duplicates.
            var ids = Regex.Matches(markup, "(?i)\\bid=\"(\\w+)\"[^>]*runat=\"server\"").Cast<Match>().Select(m => m.Groups[1].Value);
            var fields = typeof(Settings).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => typeof(Control).IsAssignableFrom(f.FieldType)).Select(f => f.Name);

            Assert.Equal(fields.OrderBy(f => f), ids.OrderBy(i => i));
            Assert.Contains("OnClick=\"uxSave_OnClick\"", markup);
            Assert.Matches("ID=\"uxPassword\"[^>]*TextMode=\"Password\"", markup);
        }
    }
}
