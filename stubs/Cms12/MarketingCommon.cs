// Stand-in for Episerver Marketing Common: its exceptions and extensions. Called members only.
using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Common.Exceptions
{
    public class ConfigurationInvalidException : Exception
    {
        public ConfigurationInvalidException(string message) : base(message)
        {
        }

        public ConfigurationInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException(string message) : base(message)
        {
        }
    }
}

namespace Episerver.Marketing.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>The value of a key, or null where the key is missing.</summary>
        public static TValue ValueOf<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
        {
            return dictionary.TryGetValue(key, out var value) ? value : null;
        }
    }
}
