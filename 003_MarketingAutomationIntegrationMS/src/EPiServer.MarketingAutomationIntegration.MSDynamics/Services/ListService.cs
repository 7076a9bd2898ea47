/*
 * Serves the CRM's lists, databases and column definitions to the integration framework,
 * delegating each query to the MSDynamics manager. Contact lists are fetched only when the working
 * context's active provider is a ready MSDynamicsProvider, so an unconfigured connector shows an
 * empty list. Several members are aliases: GetDatabases matches GetDatabaseLists, GetLists returns
 * GetContactLists, and GetFilteredListColumns returns GetListColumns unfiltered.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Contracts.Interfaces;
using EPiServer.MarketingAutomationIntegration.MSDynamics.Framework;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using log4net;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Services
{
	[ServiceConfiguration(typeof(IListService))]
    public class ListService : IListService
    {
	    private ILog _log;
	    private IMSDynamicsManager _msdManager;
	    private IWorkingContext _workingContext;
	    private ILog Log
	    {
		    get { return _log ?? (_log = LogManager.GetLogger(typeof(ListService))); }
	    }

	    private IMSDynamicsManager MSDynamicsManager
	    {
		    get { return _msdManager ?? (_msdManager = new MSDynamicsManager()); }
	    }

	    private IWorkingContext workingContext
	    {
		    get { return _workingContext ?? (_workingContext = WorkingContext.Current); }
	    } 

	    #region IListService Members
	    
	    /// <summary>
	    /// Initializes a new instance of the <see cref="ListService"/> class.
	    /// </summary>
	    public ListService()
		{
		}

		/// <summary>
		/// Injects collaborators; with the public constructor each one is created, or taken from
		/// WorkingContext.Current, on first use and then kept.
		/// </summary>
		internal ListService(ILog log, IMSDynamicsManager msDynamicsManager, IWorkingContext workingContext)
		{
			_log = log;
			_msdManager = msDynamicsManager;
			_workingContext = workingContext;
		}
	    /// <summary>
        /// Return a collection of contact lists from the underlining provider
        /// </summary>
        /// <returns>A collection of lists</returns>
        public IEnumerable<IDataList> GetContactLists()
        {
			var dataLists = new List<IDataList>();

	        var provider = workingContext.ActiveProvider;
			// If either check fails, the empty list is returned rather than null.
			if (provider is MSDynamicsProvider && provider.IsReady())
			{
				dataLists = MSDynamicsManager.GetContactLists().ToList();
			}
			return dataLists;
        }

        public IEnumerable<IDataList> GetDatabaseLists()
        {
            return MSDynamicsManager.GetDatabaseLists();
        }

        /// <summary>
        /// Return a collection of columns and datatypes as an keyValueCollection
        /// </summary>
        /// <returns>A collection of lists</returns>
        public IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId)
        {
            // Returns the manager's key/value pairs for the entity identified by listId unchanged.
            return MSDynamicsManager.GetEntityDefinition(listId);
        }

	    /// <summary>
		/// Return a collection of Columns for the specified list
		/// </summary>
		/// <param name="listId"></param>
		/// <returns>A collection of columns</returns>
		public IEnumerable<string> GetListColumns(int listId)
		{
			// Only the keys of the entity definition are kept, in order, e.g. pairs keyed
			// firstname and emailaddress give the columns firstname and emailaddress. A null or
			// empty definition yields an empty list.
			var columns = MSDynamicsManager.GetEntityDefinition(listId);

            IList<string> listColumnCollection = new List<string>();
            if (columns != null && columns.Any()) 
            {
                columns.ToList().ForEach(field =>
                {
                    listColumnCollection.Add(field.Key);
                });
            }
            return listColumnCollection;
		}

        public IEnumerable<IDataList> GetDatabases()
        {
            return MSDynamicsManager.GetDatabaseLists();
        }

        public IEnumerable<string> GetFilteredListColumns(int listId)
        {
            return GetListColumns(listId);
        }

        public IEnumerable<IDataList> GetLists()
        {
            return GetContactLists();
        }

        #endregion
    }
}
