/*
 * Shows and saves the admin settings form for one MSDynamics connector instance. On every
 * prerender, SetData rebuilds the create/update dropdown and sets the localized labels; when the
 * connector has a non-empty instance id it loads the stored credentials and fills the form,
 * keeping values the user typed on a postback. SaveClick checks the inputs with HasValidFields and
 * copies the form into a credentials dictionary. It saves only when the connector's
 * TestCredentials returns true and reports the outcome in pStatusMessage. The currentCredentials
 * field links the two paths within a request, and any exception from SetData appears as a warning
 * instead of failing the page.
 */
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Tooling.Connector;

using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.UI;
using Episerver.Marketing.Connector.MSDynamics;
using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.MSDynamics.Views.Admin
{
    /// <summary>
    /// SettingsControl for MSDynamicsConnector admin settings
    /// </summary>
    public class SettingsControl : MarketingConnectorSettingsControl
    {
        /// <summary>
        /// Lives for one request only: SaveClick creates it when it is null, and SetData replaces
        /// it with the stored record when the instance id is not empty.
        /// </summary>
        ConnectorCredentials currentCredentials;
        /// <summary>
        /// These keys are used both to write CredentialFields in SaveClick and to read them in
        /// SetData, so changing a value leaves earlier stored records without the key the indexers
        /// in SetData look up.
        /// </summary>
        const string UserName = "UserName";
        const string Password = "Password";
        const string ApplicationId = "ApplicationId";
        const string CrmAddress = "CrmAddress";
        const string UpdateEntity = "UpdateEntity";

        protected HtmlGenericControl controlDescription;
        protected Label lblConnectorName;
        protected Label lblConnectorNameRequired;
        protected Label lblUserName;
        protected TextBox uxUserName;
        protected Label uxUserNameRequired;
        protected Label lblPassword;
        protected TextBox uxPassword;
        protected Label uxPasswordRequired;
        protected Label lblApplicationId;
        protected TextBox uxApplicationId;
        protected Label uxApplicationIdRequired;
        protected Label lblCrmAddress;
        protected TextBox uxCrmAddress;
        protected Label uxCrmAddressRequired;
        protected Label lblUpdateEntity;
        protected DropDownList uxUpdateEntity;

        /// <summary>
        /// SetData runs here, after postback events such as SaveClick, so the form shows the state
        /// after any save made in this request.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            try
            {
                SetData(Connector as MSDynamicsConnector);
            }
            catch (Exception ex)
            {
                // The raw exception message becomes the visible warning, for example when a stored
                // record lacks the UserName, Password or CrmAddress key and the indexer in SetData
                // throws.
                pStatusMessage.InnerText = ex.Message;
                pStatusMessage.Attributes["class"] = "EP-systemMessage EP-systemMessage-Warning";
                pStatusMessage.Style["display"] = "block";
                pStatusMessage.Visible = true;
            }
        }

        protected void SaveClick(object sender, System.EventArgs e)
        {
            // Both messages are hidden first, so only the result of this click is shown.
            pErrorMessage.Visible = false;
            pStatusMessage.Visible = false;

           

            // On invalid input nothing is saved or shown here except the per-field markers that
            // HasValidFields sets.
            if (HasValidFields())
            {
                MarketingConnectorManager _connectorManager = new MarketingConnectorManager();

                // Postback events run before OnPreRender, so SetData has not filled this field yet
                // in this request and a new record is built from the form and the connector ids.
                if (currentCredentials == null)
                {
                    currentCredentials = new ConnectorCredentials()
                    {
                        ConnectorName = uxConnectorName.Text,
                        ConnectorId = Connector.Id,
                        ConnectorInstanceId = Connector.InstanceId,
                        CredentialFields = new Dictionary<string, object>()
                    };
                }

                // Dictionary.Add throws on a duplicate key, so each of the five keys must be added
                // only once to a given dictionary.
                currentCredentials.CredentialFields.Add(UserName, uxUserName.Text);
                currentCredentials.CredentialFields.Add(Password, uxPassword.Text);
                currentCredentials.CredentialFields.Add(ApplicationId, uxApplicationId.Text);
                currentCredentials.CredentialFields.Add(CrmAddress, uxCrmAddress.Text);
                currentCredentials.CredentialFields.Add(UpdateEntity, uxUpdateEntity.SelectedValue);

                try
                {
                    // Saving happens only when the test returns true; an exception from the test
                    // or the save is reported as the localized error prefix followed by the
                    // exception message.
                    if (((MSDynamicsConnector)Connector).TestCredentials(currentCredentials))
                    {
                        _connectorManager.SaveConnectorCredentials(currentCredentials);

                        pStatusMessage.Visible = true;
                        pStatusMessage.InnerText = LocalizationService.Current
                            .GetString("/episerver/msdynamics/admin/savesuccessfully");
                        pStatusMessage.Attributes["class"] = "EP-systemMessage";
                        pStatusMessage.Style["display"] = "block";
                        controlDescription.InnerText = LocalizationService.Current
                            .GetString("/episerver/msdynamics/admin/controldescription") + " " + uxConnectorName.Text;
                        // Runs only after a successful save, once the status and description texts
                        // are set.
                        base.SaveClick();
                    }
                }
                catch (Exception ex)
                {
                    string error_saving_msg = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/error_saving_config");
                    pStatusMessage.InnerText = error_saving_msg + ex.Message;
                    pStatusMessage.Attributes["class"] = "EP-systemMessage EP-systemMessage-Warning";
                }

                // The status paragraph is shown whether the test passed, failed or threw.
                pStatusMessage.Style["display"] = "block";
                pStatusMessage.Visible = true;
            }
        }
        /// <summary>
        /// All six inputs are switched together; a new input added to the form needs a line here to
        /// follow the same state.
        /// </summary>
        public override void EnableForm(bool enabled)
        {
            uxConnectorName.Enabled = enabled;
            uxUserName.Enabled = enabled;
            uxPassword.Enabled = enabled;
            uxCrmAddress.Enabled = enabled;
            uxApplicationId.Enabled = enabled;
            uxUpdateEntity.Enabled = enabled;
        }

        /// <summary>
        /// Validate the text in the editable fields
        /// </summary>
        private bool HasValidFields()
        {
            // Check the ConnectorName
            bool isValid = true;

            // A missing field gets "* " plus the localized word, so a "Required" string shows as
            // "* Required".
            string strRequired = LocalizationService.Current
                .GetString("/episerver/marketing/connectors/common/required");
            string fieldRequiredMessage = "* " + strRequired;

            // Markers are reset to a bare "*" on each check so an error from an earlier attempt
            // does not remain after the field is filled.
            lblConnectorNameRequired.Text = "*";
            uxUserNameRequired.Text = "*";
            uxPasswordRequired.Text = "*";
            uxCrmAddressRequired.Text = "*";
            uxApplicationIdRequired.Text = "*";

            // Every field is checked without stopping early, so all missing fields are marked in
            // one pass.
            if (string.IsNullOrWhiteSpace(uxConnectorName.Text.Trim()))
            {
                lblConnectorNameRequired.Text = fieldRequiredMessage;
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(uxUserName.Text.Trim()))
            {
                uxUserNameRequired.Text = fieldRequiredMessage;
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(uxPassword.Text.Trim()))
            {
                uxPasswordRequired.Text = fieldRequiredMessage;
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(uxCrmAddress.Text.Trim()))
            {
                uxCrmAddressRequired.Text = fieldRequiredMessage;
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(uxApplicationId.Text.Trim()))
            {
                uxApplicationIdRequired.Text = fieldRequiredMessage;
                isValid = false;
            }

            string connectorNameFailureReason;
            // isValid goes in by ref, so the name check can clear it too. When the check fails,
            // its reason replaces the connector name marker.
            if (!IsConnectorNameValid(uxConnectorName.Text, ref isValid, out connectorNameFailureReason))
            {
                lblConnectorNameRequired.Text = connectorNameFailureReason;
            }

            return isValid;
        }

        /// <summary>
        /// Set the data fields
        /// </summary>
        /// <param name="connector">
        /// The connector whose stored credentials are shown in the form.
        /// </param>
        private void SetData(MSDynamicsConnector connector)
        {
            // The value strings "false" (create new) and "true" (update existing) are what
            // SaveClick stores under UpdateEntity and what is matched again below.
            ListItem[] ddLiItems = new ListItem[] { new ListItem { Text = LocalizationService.Current
                .GetString("/EPiServer/msdynamics/admin/liCreateNewEntity"), Value = "false" },
                new ListItem { Text = LocalizationService.Current
                .GetString("/EPiServer/msdynamics/admin/liUpdateExistingEntity"), Value = "true" } };

            // The list is cleared before the items are added because this runs on every prerender.
            // Because the items are new, the selection falls back to the first item unless it is
            // set below.
            uxUpdateEntity.Items.Clear();
            uxUpdateEntity.Items.AddRange(ddLiItems);

            MarketingConnectorManager _connectorManager = new MarketingConnectorManager();

            // An empty instance id skips the lookup, so currentCredentials keeps whatever
            // SaveClick built in this request, or stays null.
            if (connector.InstanceId != Guid.Empty)
            {
                currentCredentials = _connectorManager.GetConnectorCredentials(
                    connector.Id.ToString(), 
                    connector.InstanceId.ToString());
            }

            if (currentCredentials != null)
            {
                object updateEntity;
                if (IsPostBack)
                {
                    // On a postback a box is refilled from the stored value only when it is blank
                    // or already equal to it, so user edits survive. For example, a user name
                    // typed as "new" over a stored "old" stays "new", while a blank box becomes
                    // "old".
                    if (string.IsNullOrWhiteSpace(uxConnectorName.Text) || uxConnectorName.Text == connector.Name)
                    {
                        uxConnectorName.Text = connector.Name;
                    }

                    if (string.IsNullOrWhiteSpace(uxUserName.Text) ||
                        uxUserName.Text == currentCredentials.CredentialFields[UserName].ToString())
                    {
                        uxUserName.Text = currentCredentials.CredentialFields[UserName].ToString();
                    }

                    if (string.IsNullOrWhiteSpace(uxPassword.Text) ||
                        uxPassword.Text == currentCredentials.CredentialFields[Password].ToString())
                    {
                        uxPassword.Text = currentCredentials.CredentialFields[Password].ToString();
                    }

                    if (string.IsNullOrWhiteSpace(uxCrmAddress.Text) ||
                        uxCrmAddress.Text == currentCredentials.CredentialFields[CrmAddress].ToString())
                    {
                        uxCrmAddress.Text = currentCredentials.CredentialFields[CrmAddress].ToString();
                    }

                    // ApplicationId uses TryGetValue and a null check, so a missing or null entry
                    // leaves the box blank instead of throwing like the indexers above.
                    if (string.IsNullOrWhiteSpace(uxApplicationId.Text))
                    {
                        object applicationId;
                        if (currentCredentials.CredentialFields.TryGetValue(ApplicationId, out applicationId))
                        {
                            if (applicationId != null)
                            {
                                uxApplicationId.Text = applicationId.ToString();
                            }
                        }
                    }

                    // The description follows the name typed in the box and falls back to the
                    // connector's own name when the box is blank.
                    if (!string.IsNullOrWhiteSpace(uxConnectorName.Text))
                    {
                        controlDescription.InnerText = LocalizationService.Current
                            .GetString("/episerver/msdynamics/admin/controldescription") + " " + uxConnectorName.Text;
                    }
                    else
                    {
                        controlDescription.InnerText = LocalizationService.Current
                            .GetString("/episerver/msdynamics/admin/controldescription") + " " + connector.Name;
                    }
                }
                else
                {
                    // On first load the name comes from the stored record, while the description
                    // still uses connector.Name.
                    uxConnectorName.Text = currentCredentials.ConnectorName;
                    controlDescription.InnerText = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/controldescription") + " " + connector.Name;

                    // The fields are filled only when the stored user name is not blank, and the
                    // password box is not filled on first load.
                    if (currentCredentials != null && !string.IsNullOrWhiteSpace(currentCredentials.CredentialFields[UserName].ToString()))
                    {
                        uxUserName.Text = currentCredentials.CredentialFields[UserName].ToString();
                        object applicationId;
                        uxApplicationId.Text = currentCredentials.CredentialFields.TryGetValue(ApplicationId, out applicationId) ? applicationId.ToString() : string.Empty;
                        uxCrmAddress.Text = currentCredentials.CredentialFields[CrmAddress].ToString();
                    }
                }

                // A stored value is selected when present; otherwise "true" (update existing) is
                // the default. A value that matches neither list item makes the assignment throw,
                // and OnPreRender shows that as a warning.
                if (currentCredentials.CredentialFields.TryGetValue(UpdateEntity, out updateEntity))
                {
                    uxUpdateEntity.SelectedValue = updateEntity.ToString();
                }
                else
                {
                    uxUpdateEntity.SelectedValue = "true";
                }
            }
            else
            {
                // With no stored record, the description ends with the literal text "New
                // Connector".
                controlDescription.InnerText = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/controldescription") + " New Connector";
            }

            
            // The labels are localized again on every render, whether or not credentials were
            // found.
            lblConnectorName.Text = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/lblConnectorname");
            lblUserName.Text = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/lblUserName");
            lblPassword.Text = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/lblPassword");
            lblApplicationId.Text = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/lblApplicationId");
            lblCrmAddress.Text = LocalizationService.Current
                        .GetString("/episerver/msdynamics/admin/lblCrmAddress");
            lblUpdateEntity.Text = LocalizationService.Current
                        .GetString("/EPiServer/msdynamics/admin/lblUpdateEntity");
        }
    }
}
