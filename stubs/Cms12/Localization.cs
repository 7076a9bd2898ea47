// Stand-in for EPiServer CMS 12 localization: the texts of the lang XML files under the application's lang folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EPiServer.Framework.Localization
{
    public class LocalizationService
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public LocalizationService()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "lang");
            if (!Directory.Exists(folder))
                return;
            foreach (var language in Directory.GetFiles(folder, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("language")))
            {
                foreach (var text in language.Descendants().Where(e => !e.HasElements))
                    _texts["/" + string.Join("/", text.AncestorsAndSelf().TakeWhile(e => e != language).Reverse().Select(e => e.Name.LocalName))] = text.Value;
            }
        }

        public string GetString(string resourceKey)
        {
            return GetString(resourceKey, $"[Missing text '{resourceKey}' for 'English']");
        }

        public string GetString(string resourceKey, string fallback)
        {
            return _texts.TryGetValue(resourceKey, out var text) ? text : fallback;
        }
    }
}

namespace EPiServer.Framework.Web.Mvc.Html
{
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.Extensions.DependencyInjection;

    public static class TranslateExtensions
    {
        /// <summary>The text of a lang file key, HTML-encoded.</summary>
        public static IHtmlContent Translate(this IHtmlHelper html, string resourceKey)
        {
            return new HtmlString(System.Net.WebUtility.HtmlEncode(html.ViewContext.HttpContext.RequestServices.GetRequiredService<Localization.LocalizationService>().GetString(resourceKey)));
        }
    }
}
