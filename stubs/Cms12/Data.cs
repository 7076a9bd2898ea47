// Stand-in for EPiServer CMS 12 Data: the database the schema updaters work on, kept in memory, and the
// Dynamic Data Store. Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EPiServer.Data
{
    public class ConnectionStringOptions
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
    }

    /// <summary>Runs commands on the site's database; here, a database kept in memory.</summary>
    public interface IDatabaseExecutor
    {
        /// <summary>The version of a schema (by its name) the database holds; null where none is installed.</summary>
        string GetSchemaVersion(string schemaName);
        void SetSchemaVersion(string schemaName, string version);
        /// <summary>The SQL scripts that were run, in order.</summary>
        IList<string> ExecutedScripts { get; }
    }

    public class InMemoryDatabaseExecutor : IDatabaseExecutor
    {
        private readonly Dictionary<string, string> _versions = new Dictionary<string, string>();

        public IList<string> ExecutedScripts { get; } = new List<string>();

        public string GetSchemaVersion(string schemaName)
        {
            return _versions.TryGetValue(schemaName, out var version) ? version : null;
        }

        public void SetSchemaVersion(string schemaName, string version)
        {
            _versions[schemaName] = version;
        }
    }
}

namespace EPiServer.Data.SchemaUpdates
{
    public interface ISchemaUpdater
    {
        SchemaStatus GetStatus(IEnumerable<ConnectionStringOptions> connectionStringOptions);
        void Update(ConnectionStringOptions connectionStringOptions);
    }

    public enum SchemaStatusType
    {
        UpToDate,
        UpdateRequired
    }

    public class SchemaStatus
    {
        public string ConnectionStringName { get; set; }
        public Version DatabaseSchemaVersion { get; set; }
        public Version ApplicationRequiredVersion { get; set; }
        public SchemaStatusType Type { get; set; }
    }

    public class ScriptExecutor
    {
        private readonly IDatabaseExecutor _databaseExecutor;

        public ScriptExecutor(IDatabaseExecutor databaseExecutor)
        {
            _databaseExecutor = databaseExecutor;
        }

        public void ExecuteScript(ConnectionStringOptions connectionStringOptions, Stream script)
        {
            using (var reader = new StreamReader(script))
                _databaseExecutor.ExecutedScripts.Add(reader.ReadToEnd());
        }
    }
}

namespace EPiServer.Data.Dynamic
{
    /// <summary>Keeps objects by id and gives copies back (through <paramref name="copy"/>).</summary>
    public class DynamicDataStore<T>
    {
        private readonly Dictionary<Guid, T> _items = new Dictionary<Guid, T>();
        private readonly Func<T, T> _copy;

        public DynamicDataStore(Func<T, T> copy)
        {
            _copy = copy;
        }

        public void Save(Guid id, T item)
        {
            lock (_items)
                _items[id] = _copy(item);
        }

        public IList<T> Items()
        {
            lock (_items)
                return _items.Values.Select(_copy).ToList();
        }
    }
}
