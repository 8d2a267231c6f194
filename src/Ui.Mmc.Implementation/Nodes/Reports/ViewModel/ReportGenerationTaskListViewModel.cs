/*
 * Shows the scheduled report tasks of all servers in TaskSettingsCollection as one sorted list and
 * runs the add, edit, delete and launch commands on it. RefreshTaskList rebuilds Tasks when the
 * object is built, on each change to that collection and on each SettingsUpdated event. Add, edit
 * and delete write to the remote configuration of the server involved, through Modify inside an
 * async operation that ends by calling RefreshingManager.AsyncRefresh. Edit, Delete and Launch can
 * run only while SelectedTask is not null, and setting SelectedTask makes the UI check them again.
 */
namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Input;
    using global::Configuration.SecurityForExchange.Statistics;
    using Enterprise.Common;
    using Enterprise.Common.Collections;
    using Enterprise.Common.Localizing;
    using Enterprise.Common.Services;
    using Enterprise.Configuration;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Enterprise.Ui.Mmc.Presentation.Commands;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;
    using Enterprise.Statistics;
    using Enterprise.Statistics.Reports;
    using Model;
    using Common.Configuration;
    using Common.Statistics;

    public sealed class ReportGenerationTaskListViewModel : ViewModelBase
    {
        public ReportGenerationTaskListViewModel(ReportGenerationTaskListViewModelArguments parameters)
        {
            _parameters = parameters;
            Tasks = new ObservableCollection<ReportGenerationTaskViewModel>();
            _settingsFactory = new ReportGenerationTaskSettingsFactory(_parameters.ObjectCreator,
                _parameters.CommonServices.CurrentTimeProvider,
                _parameters.CommonServices.ResourceProvider);

            _parameters.TaskSettingsCollection.CollectionChanged +=
                Weak.Action<object, NotifyCollectionChangedEventArgs>(
                    ReportGenerationTaskSettingsCollectionChangedEventHandler).Invoke;

            parameters.SettingsContainer.SettingsUpdated += Weak.Action(RefreshTaskList);
            
            AddTaskCommand = new CommandSkeleton(AddTask);

            EditTaskCommand = new CommandSkeleton(
                EditTask,
                () => SelectedTask != null);

            DeleteTaskCommand = new CommandSkeleton(
                DeleteTask,
                () => SelectedTask != null);

            LaunchTaskCommand = new CommandSkeleton(
                LaunchTask,
                () => SelectedTask != null);

            // This runs last because RefreshTaskList calls RefreshCommandsAvailability, which uses
            // the three command properties; before they are created those properties are null.
            RefreshTaskList();
        }

        public ObservableCollection<ReportGenerationTaskViewModel> Tasks { get; private set; }

        public ReportGenerationTaskViewModel SelectedTask
        {
            [return: NullIsOk]
            get { return _selectedTask; }
            [param: NullIsOk]
            set
            {
                // The check compares references, so assigning the same instance raises no
                // PropertyChanged and does not refresh the commands.
                if (ReferenceEquals(_selectedTask, value))
                {
                    return;
                }

                _selectedTask = value;
                InvokePropertyChanged(() => SelectedTask);
                RefreshCommandsAvailability();
            }
        }

        public ICommand AddTaskCommand { get; private set; }
        
        public CommandSkeleton EditTaskCommand { get; private set; }

        public CommandSkeleton DeleteTaskCommand { get; private set; }

        public CommandSkeleton LaunchTaskCommand { get; private set; }

        /// <summary>
        /// AddTask passes this method to TaskSettingsRequester as its callback. The new settings go
        /// into the server's own task list inside the remote subset, and the list view refreshes
        /// only after the async operation finishes.
        /// </summary>
        public void AddTaskToList(ReportGenerationTaskSettings newTaskSettings)
        {
            // launch task with configuration download has the potential to hang ui thread
            ExecuteTaskMaintenanceAction(
                () => GetRemoteConfigurationManagerToSupportInTimeSubsetUpdate(newTaskSettings.ServerIdentifier).Modify<IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset>(
                    subset => subset.GetServerTaskListSubset(newTaskSettings.ServerIdentifier, _parameters.ObjectCreator).Items.Add(newTaskSettings.Settings)),
                _parameters.CommonServices.ResourceProvider.GetString_Report_TaskSavingCaption(),
                newTaskSettings.ServerIdentifier);
        }

        public void ReplaceCurrentTaskWith(ReportGenerationTaskSettings editedSettings)
        {
            // The selection is read now because the lambda runs later inside the operation; by
            // then SelectedTask may point at another task.
            var selectedTask = SelectedTask;
            // launch task with configuration download has the potential to hang ui thread
            ExecuteTaskMaintenanceAction(
                () => GetRemoteConfigurationManagerToSupportInTimeSubsetUpdate(editedSettings.ServerIdentifier).Modify<IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset>(
                    subset =>
                        {
                            // The old entry is looked up in the list of the server the task was on
                            // before the edit. The Id match ignores case. If no entry matches,
                            // nothing is removed, but the edited settings are still added.
                            var oldServerTaskList =
                                subset.GetServerTaskListSubset(selectedTask.ReportGeneratingServer, _parameters.ObjectCreator);

                            var oldSettings =
                                oldServerTaskList
                                      .Items.FirstOrDefault(
                                          taskSettings => string.Equals(taskSettings.Id, editedSettings.Id,
                                              StringComparison.OrdinalIgnoreCase));

                            if (oldSettings != null)
                            {
                                oldServerTaskList
                                    .Items.Remove(oldSettings);
                            }

                            // The server may have changed during the edit, so the settings are
                            // added to the list of editedSettings.ServerIdentifier. If the server
                            // is the same, the result is a replace within one list.
                            subset.GetServerTaskListSubset(editedSettings.ServerIdentifier, _parameters.ObjectCreator)
                                  .Items.Add(editedSettings.Settings);
                        }),
                _parameters.CommonServices.ResourceProvider.GetString_Report_TaskSavingCaption(),
                editedSettings.ServerIdentifier);
        }

        /// <summary>
        /// The factory is asked again on every save, delete and add, so each change goes through a
        /// manager for the server it targets.
        /// </summary>
        private IConfigurationManager GetRemoteConfigurationManagerToSupportInTimeSubsetUpdate(string remoteServer)
        {
            // need in time configuration update
            return _parameters.RemoteConfigurationManagerFactory.GetConfigurationManager(remoteServer);
        }

        private void RefreshCommandsAvailability()
        {
            // CommandSkeleton checks its predicate again after this; the predicates depend only on
            // whether SelectedTask is null.
            EditTaskCommand.RaiseCanExecuteChanged();
            DeleteTaskCommand.RaiseCanExecuteChanged();
            LaunchTaskCommand.RaiseCanExecuteChanged();
        }

        private void AddTask()
        {
            // The factory fills in defaults using the current time provider and the resources it
            // was built with.
            var newTaskSettings = _settingsFactory.Create();
            _parameters.TaskSettingsRequester.Request(AddTaskToList, newTaskSettings);
        }
        
        private void EditTask()
        {
            // The dialog gets a separate settings object built from CloneObject of the selected
            // task's settings, paired with the task's current server.
            var initialTaskSettingsCopy = new ReportGenerationTaskSettings(
                    _parameters.ObjectCreator.CloneObject(SelectedTask.TaskSettings),
                    SelectedTask.ReportGeneratingServer);
            
            // The callback ignores its argument and saves initialTaskSettingsCopy. An edit is
            // saved only if the requester changed that same object.
            _parameters.TaskSettingsRequester.Request((_) => ReplaceCurrentTaskWith(initialTaskSettingsCopy), initialTaskSettingsCopy);
        }
        
        private void DeleteTask()
        {
            var resourceProvider = _parameters.CommonServices.ResourceProvider;
            // The selected task is read before the confirmation so the deletion, which runs later,
            // targets the task the user confirmed.
            var selectedTask = SelectedTask;
            _parameters.ConfirmationRequester.RequestConfirmation(
                resourceProvider.GetString_Report_DeleteScheduledTaskConfirmation(),
                () =>
                    {
                        // launch task with configuration download has the potential to hang ui thread
                        ExecuteTaskMaintenanceAction(
                            () => GetRemoteConfigurationManagerToSupportInTimeSubsetUpdate(selectedTask.ReportGeneratingServer).Modify<IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset>(
                                globalTaskSettingsSubset =>
                                {
                                    // Single throws unless exactly one local subset matches the
                                    // server Id, which is compared without regard to case.
                                    var localSubset = globalTaskSettingsSubset.LocalSubsets.Single(
                                        settingsSubset => string.Equals(settingsSubset.Id, selectedTask.ReportGeneratingServer, StringComparison.OrdinalIgnoreCase));

                                    // Task Ids are compared with == here, so the match is
                                    // case-sensitive. Single throws if no task, or more than one
                                    // task, has that Id.
                                    localSubset.Items.Remove(
                                        localSubset.Items.Single(
                                            task => task.Id == selectedTask.TaskSettings.Id));
                                }),
                            resourceProvider.GetString_Report_TaskDeletingCaption(),
                            selectedTask.ReportGeneratingServer);
                    },
                ConfirmationDefaultMessageBoxButton.Button1);
        }

        /// <summary>
        /// This wraps a configuration change in an AsyncOperation with the given caption. A
        /// ConnectionEstablishFailedException becomes a HumanReadableException that names the
        /// server, and any other exception passes through unchanged.
        /// </summary>
        private void ExecuteTaskMaintenanceAction(Action action, string caption, string serverIdentifier)
        {
            _parameters.OperationPerformer.Execute(new AsyncOperation(
                caption,
                (_) =>
                    {
                        try
                        {
                            action();
                        }
                        catch (ConnectionEstablishFailedException exception)
                        {
                            throw new HumanReadableException(_parameters.CommonServices.ResourceProvider.GetString_Reports_CannotConnectToTargetServer(serverIdentifier), exception);
                        }

                        // This line is reached only when the action did not throw. The delegate it
                        // returns calls AsyncRefresh, so a failed change triggers no refresh from
                        // here.
                        return () => _parameters.RefreshingManager.AsyncRefresh();
                    })
                {
                    CancellationMode = OperationCancellationMode.ShowCancellingPrompt
                });
        }

        private void LaunchTask()
        {
            // The report factory reads SelectedTask each time it runs instead of storing it first.
            // It asks the task's server to run the task by Id and wraps the returned XML in a
            // Report named after the task.
            _parameters.ReportPresenter.TryPresentReport(
                () =>
                    {
                        var reportXml = _parameters.ServiceProviderFactory.GetProvider(SelectedTask.ReportGeneratingServer)
                                                   .GetService<IReportGenerationTaskRunner>()
                                                   .Run(SelectedTask.TaskSettings.Id);

                        return new Report(SelectedTask.TaskSettings.Name, reportXml);
                    });
            // This is called right after TryPresentReport returns, without waiting for the report
            // to be produced.
            _parameters.RefreshingManager.AsyncRefresh();
        }

        /// <summary>
        /// This flattens the task lists of all servers into one list. The let before the inner from
        /// creates one server time provider per server, so each task's next launch is computed in
        /// the time of its own server. For example, tasks (B, "x"), (A, "z") and (A, "y") come out
        /// in the order A/y, A/z, B/x.
        /// </summary>
        private void RefreshTaskList()
        {
            Tasks.ReplaceContentWithRange(
                from singleServerReportTasksSettings in _parameters.TaskSettingsCollection
                let serverTimeProvider = _parameters.ServerTimeProviderFactory.CreateServerTimeProvider(singleServerReportTasksSettings.Id)
                from taskSettings in singleServerReportTasksSettings.Items
                let taskViewModel = CreateTaskViewModel(taskSettings, singleServerReportTasksSettings.Id, serverTimeProvider)
                orderby taskViewModel.ReportGeneratingServer, taskViewModel.Name
                select taskViewModel);

            // The command availability is checked again because the list contents were replaced.
            RefreshCommandsAvailability();

            foreach (var taskViewModel in Tasks)
            {
                // One load event is logged per task, so each refresh logs again every task still
                // in the list.
                _parameters.ReportViewModelEventsLogger.Write(
                    taskViewModel.TaskSettings.Id, ReportViewModelEvents.ReportGenerationTaskLoaded);
            }
        }

        /// <summary>
        /// This turns one settings entry into a display row. Each enum value is localized through
        /// its attributes, IsEnabled picks one of two fixed texts, and the modification time is
        /// formatted as UTC.
        /// </summary>
        private ReportGenerationTaskViewModel CreateTaskViewModel(IRenviliaReportGenerationTaskScheduleSettings taskSettings, string reportGeneratingServer,
            ICurrentTimeProvider serverTimeProvider)
        {
            IResourceProvider resourceProvider = _parameters.CommonServices.ResourceProvider;
            string launchAutomatically = taskSettings.IsEnabled
                ? resourceProvider.GetString_Report_LaunchedAutomatically()
                : resourceProvider.GetString_Report_NotLaunchedAutomatically();

            return new ReportGenerationTaskViewModel(
                    taskSettings.Name,
                    AttributeBasedEnumValueLocalizer<ReportType>.GetLocalizedValue(taskSettings.ReportType, resourceProvider),
                    AttributeBasedEnumValueLocalizer<ReportArea>.GetLocalizedValue(taskSettings.ReportArea, resourceProvider),
                    AttributeBasedEnumValueLocalizer<ReportDetalization>.GetLocalizedValue(taskSettings.ReportDetalization, resourceProvider),
                    AttributeBasedEnumValueLocalizer<Enterprise.Configuration.Subsets.Statistics.ReportGenerationTaskScheduleType>.GetLocalizedValue(taskSettings.ReportGenerationTaskScheduleSettings.ScheduleType, resourceProvider),
                    GetFormattedNextLaunchTime(taskSettings, serverTimeProvider),
                    _parameters.ReportDateTimeFormatter.FormatUtcDateTime(taskSettings.ReportGenerationTaskScheduleSettings.ModificationTime),
                    launchAutomatically,
                    reportGeneratingServer,
                    taskSettings);
        }

        private string GetFormattedNextLaunchTime(Enterprise.Configuration.Subsets.Statistics.IReportGenerationTaskSettingsBase taskSettings, ICurrentTimeProvider serverTimeProvider)
        {
            // The next-time calculator depends on the task's schedule settings. Both it and the
            // model use the server's time provider instead of the local clock.
            var nextStartTimeModel = new NextStartTimeModel(
                serverTimeProvider,
                new NextTimeCalculatorFactory(serverTimeProvider).CreateNextTimeCalculator(taskSettings),
                _parameters.CommonServices);

            return nextStartTimeModel.FormattedTime;
        }

        /// <summary>
        /// The event arguments are ignored; any change at all rebuilds the whole list.
        /// </summary>
        private void ReportGenerationTaskSettingsCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs args)
        {
            RefreshTaskList();
        }

        private ReportGenerationTaskViewModel _selectedTask;

        /// <summary>
        /// This holds every service and collection the view model uses; it is set once in the
        /// constructor.
        /// </summary>
        private readonly ReportGenerationTaskListViewModelArguments _parameters;

        /// <summary>
        /// Creates the default settings for new tasks; it is built from the object creator, current
        /// time provider and resource provider.
        /// </summary>
        private readonly ReportGenerationTaskSettingsFactory _settingsFactory;
    }
}
