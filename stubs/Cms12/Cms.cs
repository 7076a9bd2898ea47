// Stand-in for EPiServer CMS 12: initialization modules, service location, Shell modules and the namespaces
// that the connector's views import. Called members only.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializableModuleAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(params Type[] dependencies)
        {
            Dependencies = dependencies;
        }

        public Type[] Dependencies { get; }
    }
}

namespace EPiServer.Framework.Initialization
{
    public class InitializationEngine
    {
    }

    public interface IInitializableModule
    {
        void Initialize(InitializationEngine context);
        void Uninitialize(InitializationEngine context);
    }
}

namespace EPiServer.ServiceLocation
{
    public interface IConfigurableModule : EPiServer.Framework.Initialization.IInitializableModule
    {
        void ConfigureContainer(ServiceConfigurationContext context);
    }

    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    /// <summary>The host sets the application's services here when it starts.</summary>
    public static class ServiceLocator
    {
        public static IServiceProvider Current { get; set; }
    }

    /// <summary>Registers the class as the service type; the host reads it when it scans the plug-ins.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }
}

namespace EPiServer.Shell.Modules
{
    public class ModuleDetails
    {
        public string Name { get; set; }
    }

    /// <summary>The protected (admin) modules the Shell serves, under their module path.</summary>
    public class ProtectedModuleOptions
    {
        public IList<ModuleDetails> Items { get; } = new List<ModuleDetails>();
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

// Namespaces that the connector's _ViewImports.cshtml imports; none of the CMS's types in them is called there.
namespace EPiServer.Core
{
    internal static class NamespaceImported
    {
    }
}

namespace EPiServer.Web.Mvc.Html
{
    internal static class NamespaceImported
    {
    }
}

namespace EPiServer.Web.Routing
{
    internal static class NamespaceImported
    {
    }
}
