/*
 * Stores and restores one server's filter list inside a configuration subset that holds filter
 * lists for all servers. Serialize works inside a Modify callback: it finds the entry whose
 * ServerName matches, creates and appends one if none exists, then fills it with settings objects
 * that each item's view model writes into. Deserialize loads the same subset, finds the matching
 * entry and turns each stored setting back into a descriptor plus a view model that loads it. A
 * server with no entry deserializes to an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.Backup;
using Enterprise.Common.Collections;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Ui.Mmc.Filters;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    // Serializes specific to one server
    public sealed class BackupFilterSerializer : IFiltersSerializer
    {
        private readonly IObjectCreator _objectCreator;
        private readonly IFilterExpressionFactory _filterExpressionFactory;
        private readonly IConfigurationManager _configurationManager;
        /// <summary>
        /// Selects this instance's entry among ServerUserFilters; both directions match it with
        /// case-sensitive string Equals.
        /// </summary>
        private readonly string _serverName;

        public BackupFilterSerializer(IConfigurationManager configurationManager
            , IObjectCreator objectCreator
            , IFilterExpressionFactory filterExpressionFactory
            , string serverName)
        {
            _configurationManager = configurationManager;
            _serverName = serverName;
            _objectCreator = objectCreator;
            _filterExpressionFactory = filterExpressionFactory;
        }

        public void Serialize(IEnumerable<FiltersSerializingItem> filters)
        {
            _configurationManager.Modify<IUserFiltersListsForAllServersSubset>(subset =>
            {
                // FirstOrDefault takes the first match, so if several entries share the name, only
                // the first is ever updated or read.
                var entityExisted = subset.ServerUserFilters.FirstOrDefault(item => item.ServerName.Equals(_serverName));
                if (entityExisted == null)
                {
                    entityExisted = GetEmptyFilterForServer();
                    subset.ServerUserFilters.Add(entityExisted);
                }

                // The entry's filters are replaced with the converted settings in the order given,
                // one settings object per item.
                entityExisted.Filters.ReplaceContentWithRange(filters.Select(CreateFilterItemSettings));
            });
        }

        public IEnumerable<FiltersSerializingItem> Deserialize()
        {
            var filter = _configurationManager.Load<IUserFiltersListsForAllServersSubset>();

            var suitableFilter = filter.ServerUserFilters.FirstOrDefault(item => item.ServerName.Equals(_serverName));

            // Select is deferred: descriptors are looked up and view models created only when the
            // caller enumerates the result, and again on each enumeration.
            var filterExpressionViewModels = suitableFilter?.Filters.Select(CreateFilterExpressionViewModel);

            // With no entry for the server, the ?. operator yields null and an empty list is
            // returned instead.
            return filterExpressionViewModels ?? new List<FiltersSerializingItem>();
        }

        /// <summary>
        /// Creates a blank settings object and has the item's view model write its state into it,
        /// the inverse of CreateFilterExpressionViewModel.
        /// </summary>
        private IBackupFilterSettings CreateFilterItemSettings(FiltersSerializingItem serializingItem)
        {
            var itemSettings = _objectCreator.CreateObject<IBackupFilterSettings>();
            serializingItem.ViewModel.SaveSettings(itemSettings);
            return itemSettings;
        }

        private IUserFiltersListSubset GetEmptyFilterForServer()
        {
            var filter = _objectCreator.CreateObject<IUserFiltersListSubset>();
            filter.ServerName = _serverName;
            return filter;
        }

        private FiltersSerializingItem CreateFilterExpressionViewModel(IFilterItemSettings settings)
        {
            // Single throws when no descriptor, or more than one, has the stored FieldName, so a
            // saved filter whose field the factory doesn't list makes enumeration of the
            // Deserialize result fail.
            var filterDescriptor = _filterExpressionFactory.FilterDescriptors.Single(
                    descriptor => descriptor.FieldName == settings.FieldName);

            var viewModel = _filterExpressionFactory.CreateFilterExpressionViewModel(filterDescriptor);
            viewModel.LoadSettings(settings);
            return new FiltersSerializingItem(filterDescriptor, viewModel);
        }
    }
}
