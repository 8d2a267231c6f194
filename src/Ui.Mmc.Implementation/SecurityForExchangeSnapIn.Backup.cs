/*
 * Sets up the backup result pane for either one server or a profile of servers: both entry points
 * build a pane model and a context loader, then share SetUpBackupPane. That method creates the
 * backup actions, context actions and filters up front and stores them in the node's Tag, but
 * defers the backup data view model until the node is first shown. Loading refreshes the pane
 * model, filters and context, and re-adjusts and refreshes the data view only once it exists;
 * saving does nothing. For profiles, the chosen backup source is also written to local settings
 * whenever it changes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

using BackupServices.ClientFacade;

using Common.Logging;

using Configuration.SecurityForExchange.Backup;

using Enterprise.Common;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;

using Ui.Mmc.Implementation.Controls.Backup.MVVM.View;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.ActionPane;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils;
using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        partial void AddBackupPanes(ServerNodes server)
        {
            // The server name keys the pane model and, through it, the stored filters for this
            // server.
            var paneModel = new BackupPaneModel(server.Name);
            var presentation = _providerFactory.GetProvider(server.Name).GetService<IServerBackupPresentation>();
            // The presentation is resolved once, so the delegate returns that same object each
            // time; a server pane passes no profile provider and uses the presentation itself as
            // the settings entry of the Tag.
            SetUpBackupPane(server.Backup, paneModel, new BackupContextLoader(new ServerBackupPresentationProvider(presentation), paneModel, _uiThread), () => presentation, null, presentation);
        }

        partial void AddProfileBackupPanes(ProfileNodes profile)
        {
            // The profile name takes the place of a server name in the pane model, so filters and
            // the kept backup source are stored under it.
            var paneModel = new BackupPaneModel(profile.Profile.Name);
            var provider = new ProfileBackupPresentationProvider(_providerFactory, _resourceProvider, _activeDirectoryConfiguration, _localConfiguration, _objectCreator, profile.Profile.Name, _helpExecuter, _dialogPresenter);
            // The provider plays three roles here: presentation source, profile provider that
            // selects the profile view model, and settings entry; its GetBackupPresentation runs
            // each time the cleaner dialog is created.
            SetUpBackupPane(profile.Backup, paneModel, new ProfileBackupContextLoader(provider, paneModel, _uiThread), provider.GetBackupPresentation, provider, provider);
        }

        private void SetUpBackupPane(ResultPaneNode node, BackupPaneModel paneModel, BackupContextLoader contextLoader, Func<IBackupPresentation> presentation,
            ProfileBackupPresentationProvider profileProvider, object settings)
        {
            // A background performer using the job executer and UI thread, and a synchronous one;
            // both report errors through the message box presenter.
            var operationPerformer = new TrackableAsyncOperationPerformer(_jobExecuter, _uiThread, _messageBoxErrorPresenter);
            var dialogOperationPerformer = new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter);
            var executer = new BackupedObjectActionsExecuter(new BackupConnector(_providerFactory));
            var localLoader = new BatchLoader(_localConfiguration, _uiThread);
            // Stays null until the node is first shown; reload and the load callback check it, so
            // nothing touches the data view before then.
            object viewModel = null;
            // holds the state manager, which follows the view model through a weak subscription, for the pane's lifetime
            object uiStateManager = null;
            // Assigned together with viewModel, so it is non-null whenever viewModel is.
            ILoader postLoadAdjuster = null;
            // Refreshes the data view after an action completes or after loading; before the first
            // show it does nothing.
            System.Action reload = () =>
            {
                if (viewModel != null)
                {
                    RefreshBackupData(viewModel);
                }
            };
            // Kept apart from the other actions because the context actions provider takes delete
            // as a separate argument.
            var deleteAction = new DeleteObjectFromBackupAction(_resourceProvider, operationPerformer, _confirmationRequester, executer);
            var actions = new UserActivatableBackupActionBase[]
            {
                new SaveObjectToDiskFromBackupAction(_resourceProvider, dialogOperationPerformer, _confirmationRequester, executer, _dialogPresenter, operationPerformer),
                new SendObjectToRecipientsFromBackupAction(_resourceProvider, operationPerformer, _confirmationRequester, executer),
                new SendToCustomAddressesBackupAction(_resourceProvider, CultureInfo.CurrentCulture, dialogOperationPerformer, _confirmationRequester, executer,
                    new DeferredEntityRequester<SendToCustomAddressesRequestEditingObject>(() => new SendToCustomAddressesDataRequester(_resourceProvider, null, _dataEditDialogPresenter)), operationPerformer, reload),
                new SendObjectForAnalysisBackupAction(_resourceProvider, operationPerformer, _confirmationRequester, executer),
                new SendClaimNotSpamMessageFromBackupAction(_resourceProvider, dialogOperationPerformer, _confirmationRequester, executer,
                    new DeferredEntityRequester<ClaimNotSpamRequestEditingObject>(() => new SendClaimNotSpamSenderAddressRequester(_resourceProvider, _dataEditDialogPresenter, null)), _localConfiguration, operationPerformer, reload)
            };
            // Every action, delete included, refreshes the view when it reports completion; the
            // two request-based send actions also receive reload directly.
            foreach (var action in actions.Concat(new[] { deleteAction }))
            {
                action.BackupActionCompleted += reload;
            }
            var contextActions = new ContextActionsProvider(actions, new BackupActionExecuterFactory(_resourceProvider), _dialogPresenter, deleteAction, _resourceProvider, CultureInfo.CurrentCulture);
            var filterFactory = new TypedQuarantineMetadataFilterExpressionFactory(_resourceProvider, _timeProvider);
            var filters = new FiltersViewModel(filterFactory, new BackupFilterSerializer(_localConfiguration, _objectCreator, filterFactory, paneModel.ServerName));
            // The Tag holds settings, pane model, filters and context actions in that order.
            node.Tag = new[] { settings, paneModel, filters, contextActions };
            // The data view is built only on the first Showing; later Showing events reuse it.
            node.Showing += () =>
            {
                if (viewModel == null)
                {
                    // The cleaner dialog factory calls presentation() each time it runs, so a
                    // profile pane asks its provider for the current presentation at that point.
                    var arguments = new FilteredBackupDataViewModelArguments(paneModel, _uiThread,
                        new ColumnDefinitions(new BackupObjectsPermanentColumnSettingsFactory(_resourceProvider).Create(), new BackupViewAspectSubsetDefaultValuesProvider(_objectCreator, new ColumnDefinitionsSubsetFactory(_objectCreator)).Build()),
                        _resourceProvider, _objectCreator, () => new BackupCleanerDialog(operationPerformer, presentation(), executer, _resourceProvider),
                        CultureInfo.CurrentCulture, new ComponentLogger<BackupNodeEvent>(_logger), _jobExecuter, filters);
                    viewModel = CreateBackupDataView(arguments, profileProvider, contextActions, out uiStateManager, out postLoadAdjuster);
                    node.PaneViewModel = viewModel;
                }
            };
            // Only profile panes persist a changed source; there paneModel.ServerName holds the
            // profile name.
            if (profileProvider != null)
            {
                profileProvider.SourceChanged += () => KeepChosenBackupSource(paneModel.ServerName, profileProvider.SavedConfiguration);
            }
            // The load callback runs in order: local settings for the pane model, saved filters,
            // backup context, then, only if the view exists, the post-load adjustment and a
            // refresh.
            SetUpPane(node, null, () =>
            {
                localLoader.Load(paneModel);
                filters.LoadFilters();
                contextLoader.Load();
                if (viewModel != null)
                {
                    postLoadAdjuster.Load();
                    // The refresh is handed to the UI thread with Post after the adjuster has run.
                    _uiThread.Post(reload);
                }
            }, Actions.DoNothing);
        }

        /// <summary>
        /// Creates the per-name filter entry if it is missing, then records the chosen backup and
        /// watchdog names; a null choice stores empty strings in both.
        /// </summary>
        private void KeepChosenBackupSource(string profileName, ProfileBackupSourceViewModel chosen)
        {
            _localConfiguration.Modify<IUserFiltersListsForAllServersSubset>(subset =>
            {
                var kept = new ServerNameToUserFiltersMap(_objectCreator, subset.ServerUserFilters).EnsureSubsetForServerExists(profileName);
                kept.BackupSource = chosen == null ? string.Empty : chosen.BackupName;
                kept.SelectedWatchdogName = chosen == null ? string.Empty : chosen.SelectedWatchdogName;
            });
        }

        /// <summary>
        /// Picks the profile view model when a profile provider is given, otherwise the plain one,
        /// and returns the state manager and post-load adjuster built around it through out
        /// parameters. NoInlining keeps this body, and the view model types it names, out of its
        /// callers' compiled code; callers hold the result only as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object CreateBackupDataView(FilteredBackupDataViewModelArguments arguments, ProfileBackupPresentationProvider profileProvider, IContextActionsProvider contextActions,
            out object uiStateManager, out ILoader postLoadAdjuster)
        {
            var viewModel = profileProvider == null ? new FilteredBackupDataViewModel(arguments) : new FilteredProfileBackupDataViewModel(arguments, profileProvider);
            uiStateManager = new BackupAspectUiStateManager(viewModel, _resourceProvider);
            postLoadAdjuster = new PostLoadViewModelAdjuster(viewModel, _uiThread, contextActions);
            return viewModel;
        }

        /// <summary>
        /// Casts the object that CreateBackupDataView produced and refreshes its data; like the
        /// method above, it is never inlined into a caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RefreshBackupData(object viewModel)
        {
            ((FilteredBackupDataViewModel)viewModel).RefreshData();
        }
    }
}
