/*
 * Admin MVC controller for creating and editing connector settings. GetConnectorForm fills a model
 * from stored credentials, or returns a blank one with a new instance id. CreateOrUpdate trims the
 * CRM address and packs the form into credentials. It then validates them, authenticates with them
 * unsaved, and saves them. Any exception becomes a 400 response with a localised message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Exceptions;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.MSDynamics.Services;
using Episerver.Marketing.Connector.MSDynamics.Services.DataClasses;
using System;
using System.Collections.Generic;
using Episerver.Marketing.Connector.Internal;
using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.MSDynamics.Internal
{
    [ValidateAntiForgeryReleaseToken]
    public class MSDynamicsConnectorController : BaseConnectorFormController
    {
        /// <summary>
        /// Used only to authenticate candidate credentials before they are saved.
        /// </summary>
        private readonly IMSDynamicsService _msDynamicsService;

        public MSDynamicsConnectorController(IMarketingConnectorManager marketingConnectorManager,
            IMSDynamicsService msDynamicsService, LocalizationService localizationService) : base(marketingConnectorManager,
            localizationService)
        {
            _msDynamicsService = msDynamicsService;
        }

        [HttpGet]
        public override IActionResult GetConnectorForm([FromQuery] Guid connectorId, [FromQuery] Guid instanceId = default(Guid))
        {
            // These defaults stay unless stored credentials overwrite them below, so a new
            // connector gets a freshly generated instance id.
            MSDynamicsModel model = new MSDynamicsModel
            {
                ConnectorId = Constants.MSDynamicsConnectorId,
                ConnectorInstanceId = Guid.NewGuid()
            };
            if (instanceId != default(Guid))
            {
                // The lookup uses the connectorId from the query, but the model keeps the constant
                // ConnectorId set above.
                ConnectorCredentials connectorCredentials = GetConnectorCredentials(connectorId, instanceId);
                if (connectorCredentials != null)
                {
                    model.ApplicationId = connectorCredentials.GetStringValue("ApplicationId");
                    model.CrmAddress = connectorCredentials.GetStringValue("CrmAddress");
                    model.Password = connectorCredentials.GetStringValue("Password");
                    model.ConnectorInstanceId = connectorCredentials.ConnectorInstanceId;
                    model.ConnectorName = connectorCredentials.ConnectorName;
                    model.RedirectUrl = connectorCredentials.GetStringValue("RedirectUrl");
                    model.UpdateEntity = connectorCredentials.GetBoolValue("UpdateEntity");                    
                    // The key is "UserName", the same one CreateOrUpdate writes, even though the
                    // model property is Username.
                    model.Username = connectorCredentials.GetStringValue("UserName");
                }
            }
            return View(model);
        }

        [HttpPost]
        public ActionResult CreateOrUpdate([FromForm] MSDynamicsModel model)
        {
            try
            {
                string msg = "";

                //Handle the domain url with trailing /
                if (model.CrmAddress.EndsWith("/"))
                {
                    // Only one trailing slash is removed: "abc/" becomes "abc", "abc//" becomes
                    // "abc/". A null CrmAddress throws here and ends in the catch block.
                    model.CrmAddress = model.CrmAddress.Substring(0, model.CrmAddress.Length - 1);
                }
                // These keys must match the ones GetConnectorForm reads and HasValidFields
                // indexes.
                ConnectorCredentials credentials = new ConnectorCredentials
                {
                    ConnectorId = model.ConnectorId,
                    ConnectorInstanceId = model.ConnectorInstanceId,
                    ConnectorName = model.ConnectorName,
                    CredentialFields = new Dictionary<string, object>
                    {
                        {"UserName", model.Username},
                        {"Password", model.Password},
                        {"ApplicationId", model.ApplicationId},
                        {"CrmAddress", model.CrmAddress},
                        {"UpdateEntity", model.UpdateEntity},
                        {"RedirectUrl", model.RedirectUrl }
                    }
                };
                // Validation runs first, then authentication, then saving. Because TestCredentials
                // returns nothing, only an exception it throws stops the save, and the catch turns
                // that into BadRequest.
                if (HasValidFields(credentials, ref msg))
                {
                    TestCredentials(credentials);
                    _marketingConnectorManager.SaveConnectorCredentials(credentials);
                    return Ok();
                }
                return BadRequest(msg);
            }
            catch (Exception ex)
            {
                return BadRequest(_localizationService.GetString("/episerver/msdynamics/admin/error_saving_config", ex.Message));
            }
        }
        private void TestCredentials(ConnectorCredentials credentials)
        {
            _msDynamicsService.Authenticate(credentials);
        }

        private bool HasValidFields(ConnectorCredentials credentials, ref string errorString)
        {
            // Preset to the generic message; IsConnectorNameValid also receives errorString by
            // ref.
            errorString = _localizationService.GetString("/episerver/msdynamics/admin/error_saving_config");

            // Values are trimmed, so whitespace-only fields fail. UpdateEntity is a bool whose
            // text is never empty, so it always passes. The name check runs only when every field
            // is present, because || short-circuits.
            if (string.IsNullOrEmpty(credentials.ConnectorName.Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["UserName"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["Password"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["ApplicationId"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["CrmAddress"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["UpdateEntity"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["RedirectUrl"]?.ToString().Trim()) ||
                !IsConnectorNameValid(credentials, ref errorString))
            {
                return false;
            }
            return true;
        }
    }
}
