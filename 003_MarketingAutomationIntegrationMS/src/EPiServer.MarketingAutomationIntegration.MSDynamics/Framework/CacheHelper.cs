/*
 * Wraps the framework cache for the Dynamics integration, logging each key at debug level before
 * inserting or reading.
 */
using EPiServer.Framework.Cache;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.ServiceLocation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Framework
{
    [ServiceConfiguration(typeof(ICacheHelper), Lifecycle = ServiceInstanceScope.Singleton)]
    [ExcludeFromCodeCoverage]
    public class CacheHelper : ICacheHelper
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        public virtual void Insert(string key, object value, double absoluteCacheMinutes)
        {
            _logger.Debug("Insert into cache, cache key: {0}", key);
            // The timeout is absolute, so a value of 10 expires the entry 10 minutes after
            // insertion however often it is read.
            CacheManager.Insert(key, value, new CacheEvictionPolicy(TimeSpan.FromMinutes(absoluteCacheMinutes), CacheTimeoutType.Absolute));
        }

        public virtual T Get<T>(string key)
        {
            _logger.Debug("Get item from cache, cache key: {0}", key);
            // The cached object is cast straight to T, so T must match the type that was inserted
            // under this key.
            return (T)CacheManager.Get(key);
        }
    }
}
