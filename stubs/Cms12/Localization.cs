// Stand-in for EPiServer CMS localization (CMS 12, and CMS 7 to 11 through stubs/Cms11): the texts of the lang XML
// files under the application's lang folder (or bin/lang in a web site).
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

        private static LocalizationService _current;

        public static LocalizationService Current => _current ?? (_current = new LocalizationService());

        public LocalizationService()
        {
            var files = new[] { "lang", "bin/lang" }.Select(f => Path.Combine(AppContext.BaseDirectory, f)).Where(Directory.Exists)
                .SelectMany(f => Directory.GetFiles(f, "*.xml"));
            // All languages go into one table, with a later file overwriting the same key, so the
            // current culture plays no part, unlike EPiServer, which picks texts by culture.
            foreach (var language in files.SelectMany(f => XDocument.Load(f).Root.Elements("language")))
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
