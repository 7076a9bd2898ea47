// Stand-in for the Episerver Marketing Automation Integration framework: the provider contract and base, the
// working context, the data classes, the helpers and the service interfaces. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core.DataClasses;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.ServiceLocation;
using EPiServer.XForms;
using EPiServer.XForms.Util;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    public interface IProviderSettings
    {
    }

    /// <summary>A marketing automation provider, as the framework calls it.</summary>
    public interface IProvider
    {
        string Name { get; }
        IProviderSettings Settings { get; }
        void Init(ServiceConfigurationContext serviceConfigurationContext);
        bool IsReady();
        IProviderSettings SaveSettings(IProviderSettings settings);
        string GetDashboardUrl();
        void ProcessXFormData(object sender, XFormDataEventArgs e);
        object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 0, string formName = "");
        void UpsertTrackingCookie(string cookieValue, string objectType = "");
    }

    public abstract class ProviderBase : IProvider
    {
        public abstract string Name { get; }
        public abstract IProviderSettings Settings { get; }
        public abstract void Init(ServiceConfigurationContext serviceConfigurationContext);
        public abstract bool IsReady();
        public abstract string GetDashboardUrl();
        public abstract string GetWebTrackingCode();
        public abstract void ProcessXFormData(object sender, XFormDataEventArgs e);
        public abstract object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 0, string formName = "");
        public abstract void UpsertTrackingCookie(string cookieValue, string objectType = "");

        /// <summary>Stores the settings in the Dynamic Data Store of their type.</summary>
        public virtual IProviderSettings SaveSettings(IProviderSettings settings)
        {
            DynamicDataStoreFactory.Instance.GetStore(settings.GetType()).Save(settings);
            return settings;
        }

        /// <summary>The form's Marketing Automation mapping ("provider/list"), or null for a form that has none.</summary>
        protected string GetMarketingAutomationDataFromXForm(XFormData formData)
        {
            return XForm.GetForms().FirstOrDefault(f => f.Id == formData.FormId)?.MarketingAutomationData;
        }
    }

    public interface IWorkingContext
    {
        IProvider ActiveProvider { get; }
    }

    public class WorkingContext : IWorkingContext
    {
        public static WorkingContext Current { get; } = new WorkingContext();

        /// <summary>The provider the site's editors chose.</summary>
        public IProvider ActiveProvider { get; set; }
    }
}

namespace EPiServer.MarketingAutomationIntegration.Core.Enums
{
    // Imported by the provider and its services; none of the framework's enums in it is called there.
    internal static class NamespaceImported
    {
    }
}

namespace EPiServer.MarketingAutomationIntegration.Core.DataClasses
{
    public class Profile
    {
        public long Id { get; set; }
        public string Email { get; set; }
        public Dictionary<string, object> Columns { get; set; }
    }
}

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface IDataList
    {
        int Id { get; }
        string Name { get; }
    }

    public class FeatureSupport
    {
        public bool IsSupportedInVisitorGroups { get; set; }
        public bool IsSupportedInDynamicContent { get; set; }
    }
}

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IListService
    {
        IEnumerable<IDataList> GetContactLists();
        IEnumerable<IDataList> GetDatabaseLists();
        IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId);
        IEnumerable<string> GetListColumns(int listId);
    }

    public interface IProfileService
    {
        Profile GetCurrentProfile(int listId);
    }

    public interface IProgramService
    {
    }

    public interface IScoringService
    {
    }

    public interface IAuthenticationService
    {
    }

    public interface IProviderServices
    {
        IListService ListService { get; }
        IProfileService ProfileService { get; }
    }
}

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    /// <summary>Protects the providers' stored settings: AES with a key of the purpose and the site's secret.</summary>
    public static class SecurityHelper
    {
        private const string Marker = "protected:";
        private static readonly byte[] SiteSecret = NewSecret();

        public static string Protect(string purpose, string value)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key(purpose);
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return Marker + Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        public static string Unprotect(string purpose, string value)
        {
            var data = Convert.FromBase64String(value.Substring(Marker.Length));
            using (var aes = Aes.Create())
            {
                aes.Key = Key(purpose);
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        public static bool IsEncrypted(string value)
        {
            return value != null && value.StartsWith(Marker, StringComparison.Ordinal);
        }

        private static byte[] Key(string purpose)
        {
            using (var hmac = new HMACSHA256(SiteSecret))
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(purpose ?? string.Empty));
        }

        private static byte[] NewSecret()
        {
            var secret = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(secret);
            return secret;
        }
    }

    public static class StringHelper
    {
        private static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool IsValidEmail(string email)
        {
            return email != null && Email.IsMatch(email.Trim());
        }
    }

    public static class ModuleHelper
    {
        /// <summary>The path of the framework's settings page, where the editors choose and set up a provider.</summary>
        public static string GetConnectorSettingsUrlString()
        {
            return "/MarketingAutomationIntegration/Settings.aspx";
        }
    }
}

namespace EPiServer.XForms
{
    public class XFormFolder
    {
        public string Name { get; set; }
    }

    /// <summary>An XForm definition: the site's forms, kept in memory.</summary>
    public class XForm
    {
        private static readonly List<XForm> Forms = new List<XForm>();

        public Guid Id { get; set; } = Guid.NewGuid();
        public string FormName { get; set; }
        public XFormFolder Folder { get; set; }

        /// <summary>The form's Marketing Automation mapping, "provider/list", as its MAI settings set it.</summary>
        public string MarketingAutomationData { get; set; }

        public static IEnumerable<XForm> GetForms()
        {
            lock (Forms)
                return Forms.ToList();
        }

        public void Save()
        {
            lock (Forms)
            {
                Forms.RemoveAll(f => f.Id == Id);
                Forms.Add(this);
            }
        }
    }

    /// <summary>A posted form: its XML, whose instance node holds a child element per field.</summary>
    public class XFormData
    {
        public Guid FormId { get; set; }
        public System.Xml.XmlDocument Data { get; set; }
    }
}

namespace EPiServer.XForms.Util
{
    public class XFormDataEventArgs : EventArgs
    {
        public XFormDataEventArgs(XFormData formData)
        {
            FormData = formData;
        }

        public XFormData FormData { get; }
    }
}
