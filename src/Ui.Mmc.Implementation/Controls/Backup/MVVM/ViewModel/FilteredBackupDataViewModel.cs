/*
 * Drives a paged, filtered and sorted quarantine grid: filter, sort, page and visible-row changes
 * all lead to RefreshCommand, an AsyncCommandExecuter wrapped around FetchDataForPage. Its start
 * event sets CurrentState to WaitingForData. Its completion event runs BackupDataIsReady, which
 * copies the fetched page, item count and summaries into the child view models and returns to
 * Ready. Its failure event stores the exception in the state. The backup reader starts as a
 * NullBackupReader and is replaced whenever the pane model reports a new one. Applying filters or
 * choosing a new sort resets to page 1 before refreshing.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common;
    using Enterprise.Common.Localizing;
    using Enterprise.Common.Logging;
    using Enterprise.Common.Threading;
    using Common.Logging;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
    using Enterprise.Ui.Mmc.Presentation.Commands;
    using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;
    using Services;
    using Utils;
    using ColumnDefinition = Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.ColumnDefinition;
    using QuarantineBackupMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata;

    public class FilteredBackupDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed value passed to every page fetch as the summary rows count.
        /// </summary>
        private const int SummaryRowsCount = 2;

        /// <summary>
        /// Holds the last fetch's objects and summaries; FetchDataForPage fills it and
        /// BackupDataIsReady reads it after completion.
        /// </summary>
        private readonly BackupPageDataFetcher _pageDataFetcher = new BackupPageDataFetcher();
        /// <summary>
        /// Starts empty so the grid has an array before any fetch finishes.
        /// </summary>
        private QuarantineBackupMetadata.TypedQuarantineMetadata[] _quarantineMetadataObjects;
        /// <summary>
        /// Until BackupReaderChanged fires, fetches go through the NullBackupReader.
        /// </summary>
        private IBackupReader _backupReader;
        private BackupAspectViewState _currentState = BackupAspectViewState.Ready;
        private bool _isMainGridVisible;

        public FilteredBackupDataViewModel(FilteredBackupDataViewModelArguments filteredBackupDataViewModelArguments)
        {
            _backupReader = new NullBackupReader();
            _quarantineMetadataObjects = new QuarantineBackupMetadata.TypedQuarantineMetadata[0];
            FilteredBackupDataViewModelArguments = filteredBackupDataViewModelArguments;
            FiltersViewModel = FilteredBackupDataViewModelArguments.FiltersViewModel;
            // Applying filters resets to page 1 and refreshes; the handler ignores the passed
            // expression because each fetch rebuilds it from FiltersViewModel.
            FiltersViewModel.FiltersApplied += Weak.Action<MetadataFilteringExpression>(SaveFiltersAndShowData);
            // Commands and child view models exist before the pane model event handlers are
            // attached.
            SetupProperties();
            SetupModelChangedReactions();
        }

        /// <summary>
        /// Starts as a no-op delegate, so raising it needs no null check.
        /// </summary>
        public event Action UserFiltersChanged = Actions.DoNothing;

        public ViewModelWrapper<QuarantineGridViewModel> CurrentPageData { get; private set; }

        public WrappableContextActionList ContextActions { get; private set; }

        public PageNavigatorViewModel PageNavigator { get; private set; }

        public ConsolidatedPropertiesViewModel ConsolidatedProperties { get; private set; }

        public ErrorDetailsViewModel ErrorDetails { get; private set; }

        public IEnumerable<ColumnDefinition> ColumnDefinitions { get; private set; }

        public CommandSkeleton<DataGridSortingEventArgs> ApplySortingCommand { get; private set; }

        public bool IsMainGridVisible
        {
            get
            {
                return _isMainGridVisible;
            }

            set
            {
                // Unchanged values raise no notification.
                if (value == _isMainGridVisible) return;

                _isMainGridVisible = value;
                InvokePropertyChanged(() => IsMainGridVisible);
            }
        }

        public BackupAspectViewState CurrentState
        {
            get
            {
                return _currentState;
            }

            private set
            {
                if (value == _currentState) return;

                _currentState = value;
                InvokePropertyChanged(() => CurrentState);
                // Bound commands re-check CanExecute after every state change.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand RefreshCommand { get; private set; }

        public FiltersViewModel FiltersViewModel { get; set; }
        
        public ICommand DeleteEverythingCommand { get; private set; }
        
        public void RefreshData()
        {
            // Every refresh path in this class goes through here to the async executer.
            RefreshCommand.Execute(null);
        }

        public void DeleteEverythingConfirmed()
        {
            try
            {
                // The cleaner dialog comes from the factory delegate and receives the current
                // filter expression and sorting rule.
                FilteredBackupDataViewModelArguments.BackupCleanerDialog.Invoke().ShowBackupCleanerDialog(FiltersViewModel.CreateFilteringExpression(), CurrentSortingRule);
            }
            finally
            {
                // The refresh is in finally so the grid reloads even when the dialog or its
                // factory throws; the exception still propagates.
                RefreshData();
            }
        }

        protected FilteredBackupDataViewModelArguments FilteredBackupDataViewModelArguments { get; private set; }

        private SortingRule CurrentSortingRule { get; set; }

        internal void SetContextActionsProvider(IContextActionsProvider contextActionsProvider)
        {
            CurrentPageData.ViewModel.SetContextActionsProvider(contextActionsProvider);
        }

        private void WaitingForBackupDataFailed(Exception exception)
        {
            // The state is marked not ready and carries the exception.
            CurrentState = new BackupAspectViewState(false, exception);
        }

        private  void BackupDataIsReady()
        {
            // Uses the filtered count when a filtered summary exists, otherwise the whole
            // collection's count. For example, 500 stored objects with 40 matching gives ItemCount
            // 40.
            PageNavigator.ItemCount = _pageDataFetcher.FilteredSummary.HasValue ? _pageDataFetcher.FilteredSummary.Value.ObjectCount : _pageDataFetcher.CollectionSummary.ObjectCount;
            // The wrapped objects of the fetched page replace the previous page's items.
            CurrentPageData.ViewModel.Items
                   = _quarantineMetadataObjects.Select(it => new QuarantineGridItemViewModel(it, FilteredBackupDataViewModelArguments.ResourceProvider, FilteredBackupDataViewModelArguments.RegionalSettingsProvider)).ToArray();
            // Swaps in a cloned wrapper and raises a change notification, so bindings see a new
            // CurrentPageData.
            UpdateQuarantineGridDataContext();
            ConsolidatedProperties.SetData(_pageDataFetcher.CollectionSummary, _pageDataFetcher.FilteredSummary);
            CurrentState = BackupAspectViewState.Ready;
            // Logged only on success; failures go to WaitingForBackupDataFailed instead.
            FilteredBackupDataViewModelArguments.Logger.Write(BackupNodeEvent.PageDataFetched);
        }

        private void SetupProperties()
        {
            // The default sort is TimeReceived descending, so the newest objects come first.
            CurrentSortingRule = new SortingRule { ColumnName = "TimeReceived", SortDirection = ListSortDirection.Descending };

            // CreateCommands must run first, because CreateViewModels passes RefreshCommand to
            // ErrorDetailsViewModel.
            CreateCommands();
            CreateViewModels();
            PageNavigator.ActualPageSize = CurrentPageData.ViewModel.VisibleRowsCount;
            ContextActions = new WrappableContextActionList(CurrentPageData.ViewModel, FilteredBackupDataViewModelArguments.ResourceProvider);
            // The grid and this view model expose the same column definitions from the arguments.
            CurrentPageData.ViewModel.ColumnDefinitions = ColumnDefinitions = FilteredBackupDataViewModelArguments.ColumnDefinitions;
            UpdateQuarantineGridDataContext();
            ApplySortingCommand = new CommandSkeleton<DataGridSortingEventArgs>(argument =>
                        {
                            CurrentSortingRule = new SortingRule { ColumnName = argument.Column.SortMemberPath, SortDirection = GetSortingDirection(argument) };
                            // Marking the event handled stops the DataGrid from sorting the loaded
                            // rows itself. The header arrow is therefore set by hand, and sorting
                            // happens in the next fetch.
                            argument.Handled = true;
                            argument.Column.SortDirection = CurrentSortingRule.SortDirection;
                            // A new sort starts again from page 1.
                            ResetSelectedPageAndRefreshData();
                        });
        }

        private ListSortDirection GetSortingDirection(DataGridSortingEventArgs sortingArgument)
        {
            // Case-insensitive column match. For example, with TimeReceived descending, clicking
            // Subject gives Subject ascending, while clicking TimeReceived flips it to ascending.
            if (!CurrentSortingRule.ColumnName.Equals(sortingArgument.Column.SortMemberPath, StringComparison.OrdinalIgnoreCase))
            {
                return ListSortDirection.Ascending;
            }

            return InvertSortingDirection(CurrentSortingRule.SortDirection);
        }

        private ListSortDirection InvertSortingDirection(ListSortDirection directionToInvert)
        {
            return directionToInvert == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
        }

        private void CreateViewModels()
        {
            ErrorDetails = new ErrorDetailsViewModel(RefreshCommand);
            CreateConsolidatedPropertiesViewModel();
            // The navigator is created before the grid view model, which takes it as a constructor
            // argument.
            CreatePageNavigatorViewModel();
            CreatePageDataViewModel();
            // The page size follows the grid's visible rows count.
            PageNavigator.ActualPageSize = CurrentPageData.ViewModel.VisibleRowsCount;
        }

        private void CreateConsolidatedPropertiesViewModel()
        {
            ConsolidatedProperties = new ConsolidatedPropertiesViewModel(
                new BytesSizeToStringFormatter(FilteredBackupDataViewModelArguments.ResourceProvider, FilteredBackupDataViewModelArguments.RegionalSettingsProvider), 
                FilteredBackupDataViewModelArguments.ResourceProvider, 
                FilteredBackupDataViewModelArguments.RegionalSettingsProvider);
        }

        private void CreateCommands()
        {
            RefreshCommand = GetRefreshCommandExecutor(BackupDataIsReady);
            DeleteEverythingCommand = new RelayCommand(
                FilteredBackupDataViewModelArguments.ResourceProvider.GetString_Backup_DeleteEverything(),
                _ =>
                {
                    // Deletion runs only after the user answers Yes.
                    if (MessageBox.Show(FilteredBackupDataViewModelArguments.ResourceProvider.GetString_Backup_ConfirmDeletingAllObjectsMessage(), FilteredBackupDataViewModelArguments.ResourceProvider.GetString_Backup_ConfirmDeletingObjectCaption(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        DeleteEverythingConfirmed();
                });
        }

        private void SaveFiltersAndShowData(MetadataFilteringExpression expression)
        {
            // Listeners are told about the filter change before the data is refetched.
            UserFiltersChanged();
            ResetSelectedPageAndRefreshData();
        }

        private IAsyncCommandExecuter GetRefreshCommandExecutor(Action onDataReady)
        {
            // Wraps FetchDataForPage in a command run through the job executor, with a job
            // executer bound to the arguments' synchronization context.
            var executer = new AsyncCommandExecuter(new JobExecuterWithSynchronizationContext(FilteredBackupDataViewModelArguments.SynchronizationContext), new CommandSkeleton(FetchDataForPage), FilteredBackupDataViewModelArguments.JobExecutor);

            executer.OperationStarted += Weak.Action(StartWaitingForData);
            executer.OperationCompleted += Weak.Action(onDataReady);
            executer.OperationFailed += Weak.Action<Exception>(WaitingForBackupDataFailed);

            return executer;
        }

        private void SetupModelChangedReactions()
        {
            // Only swaps the reader; no refresh starts here, so the new reader is used by the next
            // fetch.
            FilteredBackupDataViewModelArguments.PaneModel.BackupReaderChanged += () => { _backupReader = Guard.GetNotNull(FilteredBackupDataViewModelArguments.PaneModel.BackupReader, "FilteredBackupDataViewModelArguments.PaneModel.BackupReader"); };
            FilteredBackupDataViewModelArguments.PaneModel.FiltersSubsetChanged += 
                () =>
                {
                    // Each change builds a new map over the server user filters, forwards its list
                    // changes to UserFiltersChanged, and makes sure the current server has a
                    // subset.
                    var serverNameToUserFiltersMap = new ServerNameToUserFiltersMap(FilteredBackupDataViewModelArguments.ObjectFactory, FilteredBackupDataViewModelArguments.PaneModel.Filters.ServerUserFilters);
                    serverNameToUserFiltersMap.UserFiltersListsChanged += () => UserFiltersChanged();
                    serverNameToUserFiltersMap.EnsureSubsetForServerExists(FilteredBackupDataViewModelArguments.PaneModel.ServerName);
                };
        }

        private void CreatePageDataViewModel()
        {
            var gridViewModel = new QuarantineGridViewModel(PageNavigator);
            CurrentPageData = new ViewModelWrapper<QuarantineGridViewModel>(gridViewModel);
            gridViewModel.VisibleRowsCountChanged += visibleRows =>
                {
                    PageNavigator.ActualPageSize = visibleRows;
                    // Refetches when the grid can show at least as many rows as are loaded; null
                    // Items count as 0. For example, with 20 items loaded, growing to 25 visible
                    // rows refreshes, but shrinking to 15 does not.
                    if (visibleRows >= (gridViewModel.Items?.Length ?? 0))
                    {
                        RefreshData();
                    }
                };
        }

        private void CreatePageNavigatorViewModel()
        {
            PageNavigator = new PageNavigatorViewModel(FilteredBackupDataViewModelArguments.ResourceProvider);
            // Every page change refetches with the current filters and sort.
            PageNavigator.CurrentPageChanged += Weak.Action(RefreshData);
        }

        private void FetchDataForPage()
        {
            // The navigator's CurrentPage minus one is passed, so page 1 becomes index 0. The last
            // argument tells whether any filters are applied.
            _pageDataFetcher.Fetch(_backupReader, PageNavigator.CurrentPage - 1, PageNavigator.ActualPageSize, SummaryRowsCount, FiltersViewModel.CreateFilteringExpression(), CurrentSortingRule, FiltersViewModel.AppliedFilters.Any());
            // Only fields are written here; the view models are updated in BackupDataIsReady once
            // the executer reports completion.
            _quarantineMetadataObjects = _pageDataFetcher.MetadataObjects;
        }

        private void StartWaitingForData()
        {
            CurrentState = BackupAspectViewState.WaitingForData;
        }

        private void UpdateQuarantineGridDataContext()
        {
            CurrentPageData = CurrentPageData.Clone();
            InvokePropertyChanged(() => CurrentPageData);
        }

        private void ResetSelectedPageAndRefreshData()
        {
            // Page 1 is set first, so the refresh loads the first page of the new filter or
            // ordering.
            PageNavigator.CurrentPage = 1;
            RefreshData();
        }
    }
}
