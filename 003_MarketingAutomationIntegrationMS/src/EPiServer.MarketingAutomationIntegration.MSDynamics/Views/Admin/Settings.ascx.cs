/*
 * Admin user control for viewing and editing the CRM connection settings held by the active
 * provider. Page_Load fetches the settings from the provider on every request and sets the
 * translated labels. On first load it prefills the user name, domain, organization and address
 * boxes, but only when all four are stored. The save handler compares the stored settings with the
 * form, copies the form values over and persists them through the provider when something differs.
 * It then shows a status message, or the exception message on failure.
 */
using System;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.DataClasses;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Views.Admin
{
    public partial class Settings : UserControlBase
    {
        /// <summary>
        /// Yields null when the active provider is not an MSDynamicsProvider.
        /// </summary>
        private MSDynamicsProvider CurrentProvider => WorkingContext.Current.ActiveProvider as MSDynamicsProvider;

        public MSDynamicsSettings MSDynamicsSettings
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so the save handler works on the settings object the provider
            // currently holds; the cast gives null when Settings is another type.
            MSDynamicsSettings = CurrentProvider.Settings as MSDynamicsSettings;
            // Prefill only on first load so posted values are not replaced; the password box is
            // never prefilled.
            if (!IsPostBack
                && MSDynamicsSettings != null
                && !string.IsNullOrEmpty(MSDynamicsSettings.UserName)
                && !string.IsNullOrEmpty(MSDynamicsSettings.CrmAddress)
                && !string.IsNullOrEmpty(MSDynamicsSettings.Organization)
                && !string.IsNullOrEmpty(MSDynamicsSettings.Domain))
            {
                uxUserName.Text = MSDynamicsSettings.UserName;
                uxDomain.Text = MSDynamicsSettings.Domain;
                uxOrganization.Text = MSDynamicsSettings.Organization;
                uxCrmAddress.Text = MSDynamicsSettings.CrmAddress;
            }

            // Fill the text 
            lblUserName.Text = Translate("/EPiServer/MSDynamics/admin/lblUserName");
            lblPassword.Text = Translate("/EPiServer/MSDynamics/admin/lblPassword");
            lblDomain.Text = Translate("/EPiServer/MSDynamics/admin/lblDomain");
            lblOrganization.Text = Translate("/EPiServer/MSDynamics/admin/lblOrganization");
            lblCrmAddress.Text = Translate("/EPiServer/MSDynamics/admin/lblCrmAddress");

            uxSave.Text = Translate("/EPiServer/MSDynamics/admin/savebtn");

            uxSettings.Visible = true;
        }

        protected void uxSave_OnClick(object sender, EventArgs e)
        {
            pErrorMessage.Visible = false;
            pStatusMessage.Visible = false;

            // Nothing is saved or shown when page validation fails.
            if (Page.IsValid)
            {
                try
                {
                    var reloadSettings = false;
                    var saveSettings = false;

                    // No stored settings yet, so start from empty values and force a save below.
                    if (MSDynamicsSettings == null)
                    {
                        MSDynamicsSettings = new MSDynamicsSettings
                        {
                            UserName = string.Empty,
                            Password = string.Empty,
                            Domain = string.Empty,
                            Organization = string.Empty,
                            CrmAddress = string.Empty
                        };

                        reloadSettings = true;
                    }

                    // Saves when the settings are new, any stored field is empty, or any form
                    // value differs. The empty checks come first, so ToLower is never reached on
                    // an empty stored value. User name, domain, organization and address compare
                    // case-insensitively, and the password case-sensitively. Example: with a
                    // stored domain CORP, a typed corp and all else equal, nothing is saved.
                    if (reloadSettings || 
                        (string.IsNullOrEmpty(MSDynamicsSettings.UserName) || string.IsNullOrEmpty(MSDynamicsSettings.Password) ||
                        string.IsNullOrEmpty(MSDynamicsSettings.Domain) || string.IsNullOrEmpty(MSDynamicsSettings.Organization) ||
                        string.IsNullOrEmpty(MSDynamicsSettings.CrmAddress)) ||
                        (
                            (MSDynamicsSettings.UserName.ToLower() != uxUserName.Text.ToLower()) ||
                            (MSDynamicsSettings.Password != uxPassword.Text) ||
                            (MSDynamicsSettings.Domain.ToLower() != uxDomain.Text.ToLower()) ||
                            (MSDynamicsSettings.Organization.ToLower() != uxOrganization.Text.ToLower()) ||
                            (MSDynamicsSettings.CrmAddress.ToLower() != uxCrmAddress.Text.ToLower())
                        )
                      )
                    {
                        MSDynamicsSettings.UserName = uxUserName.Text;
                        MSDynamicsSettings.Password = uxPassword.Text;
                        MSDynamicsSettings.Domain = uxDomain.Text;
                        MSDynamicsSettings.CrmAddress = uxCrmAddress.Text;
                        MSDynamicsSettings.Organization = uxOrganization.Text;
                        MSDynamicsSettings.LastUpdated = DateTime.Now;
                        saveSettings = true;
                    }

                    // Unchanged settings skip the provider call, yet the status message below
                    // still shows.
                    if (saveSettings)
                    {
                        CurrentProvider.SaveSettings(MSDynamicsSettings);
                    }
                    
                    uxSettings.Visible = true;
                    pStatusMessage.Visible = true;
                    pErrorMessage.Visible = false;
                }
                catch (Exception ex)
                {
                    // Any failure from the provider surfaces as its message, and the status
                    // message stays hidden because it was cleared at the start.
                    pErrorMessage.Visible = true;
                    pErrorMessage.InnerText = ex.Message;
                }
            }
        }
    }
}
