/*
 * Bundles the services, settings and pane state that a filtered backup data view model needs into
 * one object, so a derived view model can pass a single argument to its base constructor. The
 * constructor stores each argument as given, without checks, and the private setters mean the
 * values are fixed once it returns. The derived view models then read what they need from it, such
 * as the pane model's filters and reader-change event.
 */
using System;
using Common.Logging;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;
using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class FilteredBackupDataViewModelArguments
    {
        /// <summary>
        /// Arguments are stored one-to-one in their matching properties; null is not rejected here,
        /// so a missing service only fails later when a consumer uses it.
        /// </summary>
        public FilteredBackupDataViewModelArguments(BackupPaneModel paneModel,
            ISynchronizationContext synchronizationContext, ColumnDefinitions columnDefinitions,
            IResourceProvider resourceProvider, IObjectCreator objectFactory, Func<IBackupCleanerDialog> backupCleanerDialog, IFormatProvider regionalSettingsProvider, IComponentLogger<BackupNodeEvent> logger, IJobExecuter jobExecutor, FiltersViewModel filtersViewModel)
        {
            PaneModel = paneModel;
            SynchronizationContext = synchronizationContext;
            ColumnDefinitions = columnDefinitions;
            ResourceProvider = resourceProvider;
            ObjectFactory = objectFactory;
            BackupCleanerDialog = backupCleanerDialog;
            RegionalSettingsProvider = regionalSettingsProvider;
            Logger = logger;
            JobExecutor = jobExecutor;
            FiltersViewModel = filtersViewModel;
        }

        public FiltersViewModel FiltersViewModel { get; private set; }

        public BackupPaneModel PaneModel { get; private set; }

        public ISynchronizationContext SynchronizationContext { get; private set; }

        public ColumnDefinitions ColumnDefinitions { get; private set; }

        public IResourceProvider ResourceProvider { get; private set; }

        public IObjectCreator ObjectFactory { get; private set; }
        /// <summary>
        /// Held as a delegate, so the cleaner dialog is obtained only when a caller invokes it, not
        /// when the arguments are built.
        /// </summary>
        public Func<IBackupCleanerDialog> BackupCleanerDialog { get; private set; }

        public IFormatProvider RegionalSettingsProvider { get; private set; }

        public IComponentLogger<BackupNodeEvent> Logger { get; private set; }

        public IJobExecuter JobExecutor { get; private set; }
    }
}
