// Stand-in for EPiServer CMS 7 to 11: service location over the real StructureMap container, the Dynamic Data
// Store (in memory), the object cache, logging (handed on to log4net) and UserControlBase. Called members only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Caching;
using EPiServer.Framework.Localization;
using StructureMap;
using StructureMap.Pipeline;

namespace EPiServer.ServiceLocation
{
    public enum ServiceInstanceScope
    {
        Transient,
        Singleton
    }

    /// <summary>Registers the class as the service type when the CMS scans the assemblies at start.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }

        public ServiceInstanceScope Lifecycle { get; set; }
    }

    public interface IServiceLocator
    {
        T GetInstance<T>();
    }

    public class ServiceConfigurationContext
    {
        internal ServiceConfigurationContext(IContainer container)
        {
            Container = container;
        }

        internal IContainer Container { get; }
    }

    public static class ServiceConfigurationContextExtensions
    {
        public static IContainer StructureMap(this ServiceConfigurationContext context)
        {
            return context.Container;
        }
    }

    public static class ServiceLocator
    {
        public static IServiceLocator Current { get; private set; }

        /// <summary>
        /// The CMS's part at start: a container with every [ServiceConfiguration] class of the assemblies, set as
        /// <see cref="Current"/>; its context is the one the modules (and the MAI providers' Init) configure.
        /// </summary>
        public static ServiceConfigurationContext Initialize(params Assembly[] assemblies)
        {
            var container = new Container();
            container.Configure(registry =>
            {
                foreach (var type in assemblies.SelectMany(a => a.GetTypes()))
                {
                    foreach (var service in type.GetCustomAttributes<ServiceConfigurationAttribute>())
                        registry.For(service.ServiceType, service.Lifecycle == ServiceInstanceScope.Singleton ? Lifecycles.Singleton : null).Use(type);
                }
            });
            Current = new StructureMapLocator(container);
            return new ServiceConfigurationContext(container);
        }

        private class StructureMapLocator : IServiceLocator
        {
            private readonly IContainer _container;

            public StructureMapLocator(IContainer container)
            {
                _container = container;
            }

            public T GetInstance<T>()
            {
                return _container.GetInstance<T>();
            }
        }
    }
}

namespace EPiServer.Data
{
    public class Identity
    {
        public Guid ExternalId { get; private set; }

        public static Identity NewIdentity()
        {
            return new Identity { ExternalId = Guid.NewGuid() };
        }
    }
}

namespace EPiServer.Data.Dynamic
{
    public interface IDynamicData
    {
        Identity Id { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EPiServerDataStoreAttribute : Attribute
    {
        public bool AutomaticallyCreateStore { get; set; }
        public bool AutomaticallyRemapStore { get; set; }
    }

    public class DynamicDataStoreFactory
    {
        private readonly Dictionary<Type, DynamicDataStore> _stores = new Dictionary<Type, DynamicDataStore>();

        public static DynamicDataStoreFactory Instance { get; } = new DynamicDataStoreFactory();

        /// <summary>The store of a type, created at first use.</summary>
        public DynamicDataStore GetStore(Type type)
        {
            lock (_stores)
            {
                // A store that does not exist yet is created here. In the CMS, GetStore gives null
                // for such a type, and a store comes from CreateStore or the EPiServerDataStore
                // attribute.
                if (!_stores.TryGetValue(type, out var store))
                    _stores[type] = store = new DynamicDataStore();
                return store;
            }
        }
    }

    /// <summary>Keeps what is saved, by identity, and gives copies back.</summary>
    public class DynamicDataStore
    {
        private static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly Dictionary<Guid, object> _items = new Dictionary<Guid, object>();

        public Identity Save(object value)
        {
            var data = value as IDynamicData;
            var id = data?.Id ?? Identity.NewIdentity();
            if (data != null)
                data.Id = id;
            lock (_items)
                _items[id.ExternalId] = Clone.Invoke(value, null);
            return id;
        }

        public IEnumerable<T> LoadAll<T>()
        {
            lock (_items)
                return _items.Values.OfType<T>().Select(i => (T)Clone.Invoke(i, null)).ToList();
        }

        public void Delete(Identity id)
        {
            lock (_items)
                _items.Remove(id.ExternalId);
        }
    }
}

namespace EPiServer.Framework.Cache
{
    public enum CacheTimeoutType
    {
        Undefined,
        Sliding,
        Absolute
    }

    public class CacheEvictionPolicy
    {
        public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType)
        {
            Expiration = expiration;
            TimeoutType = timeoutType;
        }

        public TimeSpan Expiration { get; }
        public CacheTimeoutType TimeoutType { get; }
    }

    /// <summary>The object cache, over the framework's memory cache.</summary>
    public static class CacheManager
    {
        public static void Insert(string key, object value, CacheEvictionPolicy evictionPolicy)
        {
            var policy = evictionPolicy.TimeoutType == CacheTimeoutType.Sliding
                ? new CacheItemPolicy { SlidingExpiration = evictionPolicy.Expiration }
                : new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.Add(evictionPolicy.Expiration) };
            MemoryCache.Default.Set(key, value, policy);
        }

        public static object Get(string key)
        {
            return MemoryCache.Default.Get(key);
        }
    }
}

namespace EPiServer.Logging
{
    public interface ILogger
    {
        void Debug(string format, params object[] args);
    }

    /// <summary>Loggers named after the calling class, handed on to log4net.</summary>
    public static class LogManager
    {
        public static ILogger GetLogger()
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(new StackFrame(1).GetMethod().DeclaringType));
        }

        private class Log4NetLogger : ILogger
        {
            private readonly log4net.ILog _log;

            public Log4NetLogger(log4net.ILog log)
            {
                _log = log;
            }

            public void Debug(string format, params object[] args)
            {
                _log.DebugFormat(format, args);
            }
        }
    }
}

namespace EPiServer.Security
{
    // Imported by the provider's ProfileService; none of the CMS's types in it is called there.
    internal static class NamespaceImported
    {
    }
}

namespace EPiServer
{
    /// <summary>A user control of the CMS's admin and edit screens, with the CMS's texts.</summary>
    public class UserControlBase : System.Web.UI.UserControl
    {
        protected string Translate(string resourceKey)
        {
            return LocalizationService.Current.GetString(resourceKey);
        }
    }
}
